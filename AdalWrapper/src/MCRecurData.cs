/*
 * Keeps a managed copy of an activity's recurrence settings. CopyFrom reads the type from native
 * recurrence data, turning a days-and-weeks-of-month rule into Custom when IsCustom says so, then
 * calls GetRecurFrequency and GetRecurDays to fill the rest. DaysOfWeek and WeeksOfMonth are bit
 * masks using the values of Activity's enums.
 */
namespace AdalWrapper
{
	public partial class MCRecurData
	{
		bool bRecur ;
		Activity.RecurType eoRecType ;
		Activity.RecurPeriod eoRecPeriod ;
		int iRecurFreq ;
		int iDaysOfWeek ;     // 1 is for Sunday, 2 is for Monday, 4 is for Tuesday, 8 is for Wednesday etc.
		int iWeeksOfMonth ;   // 1 is for 1st week, 2 is for second (Monthly)

		public MCRecurData()
		{
			bRecur = false ;
			eoRecType = Activity.RecurType.None ;
			eoRecPeriod = Activity.RecurPeriod.None ;
			iRecurFreq = 0 ;
			iDaysOfWeek = 0 ;
		}

		public unsafe void CopyFrom(CDALRecurringData *pData)
		{
			int rectype =pData->GetRecurType();
			// Custom replaces DaysAndWeeksOfMonth only when IsCustom agrees; all other native
			// types pass through unchanged.
			if ( (rectype ==(int) Activity.RecurType.DaysAndWeeksOfMonth) && this.IsCustom(pData)) 
				rectype = (int) AdalWrapper.Activity.RecurType.Custom;
	
			// Only the low 16 bits are kept, so a native value of 0x10003 becomes 3,
			// DaysAndWeeksOfMonth.
			this.eoRecType = (Activity.RecurType) (rectype & 0xFFFF);
	
			this.GetRecurFrequency(pData);
			this.GetRecurDays(pData);  
		}

		public void SetRecurring(bool b)
        {
            this.bRecur = b;
        }

		public bool	IsRecurring{ get{ return bRecur; } }         
	
		public Activity.RecurPeriod	RPeriod{ get{ return eoRecPeriod; } }         
   
		public Activity.RecurType	RType { get{ return eoRecType; } }         

		public int	RFreq { get{ return iRecurFreq; } }         

		/// <summary>
		/// True only when the recurring flag is set and the period is Monthly.
		/// </summary>
		public bool IsRecurringMonthly {get{ return (bRecur && eoRecPeriod == Activity.RecurPeriod.Monthly);  }}

		public int DaysOfWeek { get{ return iDaysOfWeek;} 
			set{ iDaysOfWeek = value; } }
		public int WeeksOfMonth{ get {return iWeeksOfMonth;} 
			set {iWeeksOfMonth = value;} }
	}
}
