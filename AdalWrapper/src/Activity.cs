/*
 * Wraps the activity table on top of MTable. Most field values are read through GetData with
 * numeric field ids. The type, priority, recurring and timeless getters ask the native activity
 * code, passing either the unsaved new record in add mode or the record at index 0 of the loaded
 * list. TableType and SchemaType give the codes of the underlying native table and schema.
 * GetBaseList hands the native activity list to the base class as a generic list.
 */
using System;
namespace AdalWrapper
{
    public partial class Activity : MTable
    {
		unsafe CDALActivityList* m_pList;

        // functions to access fields in activities
        public Object GetCreateTime()
        {
			return GetData(500);
        }
        
        public unsafe Activity.Type GetActivityType()
        {
            int pType;

            // Add mode reads the record being built; otherwise the first record of the native list
            // is used, so only that record is ever consulted.
            if (IsModeAdd)
            {
                pType = CDALActivity.GetActivityType( (CDALActivity*)m_pNewRecord );
            }
            else
            {
                pType = CDALActivity.GetActivityType( (CDALActivity*)m_pList->Get(0) );
            }

            return (Activity.Type)pType;
        }
        
        public unsafe Activity.Priority GetActivityPriority()
        {
            int pPriority;

            if (IsModeAdd)
            {
                pPriority = CDALActivity.GetActivityPriority( (CDALActivity*)m_pNewRecord );
            }
            else
            {
                pPriority = CDALActivity.GetActivityPriority( (CDALActivity*)m_pList->Get(0) );
            }

            return (Activity.Priority)pPriority;     
        }

        public Activity.RecordStatus GetRecordStatus() 
        {
            Object obj = null;
            
            obj = GetData(46);

            if (obj == null)
                return Activity.RecordStatus.None;

            int nval=System.Convert.ToInt32(obj);

            /*if not defined in enum then either could not convert from enum or are dealing with invalid enum */
            if (!System.Enum.IsDefined(typeof (RecordStatus), obj))
                return Activity.RecordStatus.None;
            
            return (Activity.RecordStatus) nval;
            
		}

        public unsafe bool IsRecurring()
        {
            
			int bRecur=0;
			if (IsModeAdd)
			{
				bRecur = CDALActivity.GetIsRecurring( (CDALActivity*)m_pNewRecord );
			}
			else
			{
				bRecur = CDALActivity.GetIsRecurring( (CDALActivity*)m_pList->Get(0) );
			}
            // Any nonzero native value counts as recurring, not only 1.
            return (bRecur!=0);

        }

        public unsafe bool IsTimeless()
        {
            int bTimeless=0;

            if (IsModeAdd)
            {
                bTimeless = CDALActivity.GetTimeless( (CDALActivity*)m_pNewRecord );
            }
            else
            {
                bTimeless = CDALActivity.GetTimeless( (CDALActivity*)m_pList->Get(0) );
            }
            return (bTimeless!=0);
        }
        /// <summary>
        /// Each status is a distinct power of two, so several could be combined in one native
        /// value.
        /// </summary>
        public enum RecordStatus { 
				SentToOutlook=16, 
				ImportedFromOutlook=8, 
				ExportedToOutlook=4, 
				ToSaveInAct=2, 
				ToSendToOutlook=1, 
				None=0
			}
		
		/// <summary>
		/// Days are bits, so Monday, Wednesday and Friday together are 2 + 8 + 32 = 42, the same
		/// encoding MCRecurData keeps in its days-of-week field.
		/// </summary>
		public enum DayOfWeek{ 
				Saturday=64, 
				Friday= 32, 
				Thursday=16, 
				Wednesday=8, 
				Tuesday=4,
				Monday=2,
				Sunday=1,
				None=0
			};

		/// <summary>
		/// Weeks are bits as well, so the first and third weeks together are 1 + 4 = 5.
		/// </summary>
		public enum WeeksOfMonth {  
				FifthWeek=16,
				FourthWeek=8, 
				ThirdWeek=4, 
				SecondWeek=2, 
				FirstWeek=1, 
				None=0
			};
		
		public enum RecurType {
				Custom=5,
				DaysOfMonth =4,       // for monthly
				DaysAndWeeksOfMonth =3, // for monthly
				WeekDays=2,
				Days=1,
				None=0
			};

		public enum RecurPeriod {
				Custom=5,
				Yearly=4,
				Monthly=3,
				Weekly=2,
				Daily=1,
				None=0
			};

		public enum Type {
			ActType_Todo = 2, 
			ActType_Meeting = 1, 
			ActType_Call = 0 
		}

		/// <summary>
		/// No explicit values are given, so High is 0, Medium 1 and Low 2; GetActivityPriority
		/// casts the native integer straight to these.
		/// </summary>
		public enum Priority {
			ActPri_High, 
            ActPri_Medium,
            ActPri_Low
		}


		public override int TableType
		{
		    // Returns type of underlying dbb table
		    get { return 101;   }
		}
	
		public override int SchemaType 
		{ 
		    // Returns type of underlying dbb schema
	        get { return 2;   }
	    }
		
		protected override unsafe CDALBaseList* GetBaseList()
		{
			return (CDALBaseList*)m_pList;
		}
	
		protected unsafe Array    ProcessBlob(CBlob* pBlob)
		{
			//
			// This function returns an array of int
			//
			int*	  pSource;
			int nArraySize;
	
			System.Array uilist;
	
			// The byte size is divided by 4 and any remainder is dropped, so a 10-byte blob yields
			// 2 ints.
			nArraySize = (int)((uint)pBlob->GetSize() / 4);  // treated as array of ints
	
			uilist = Array.CreateInstance(typeof(int), nArraySize);
				
			pSource = (int*) pBlob->GetBuffer(); 
            for (int i = 0; i < nArraySize; i++)
			{
				// Copies each int in buffer order, advancing the source pointer one int per
				// element.
				uilist.SetValue(*pSource++, i);
			}
			return uilist;
		}
	}
}
