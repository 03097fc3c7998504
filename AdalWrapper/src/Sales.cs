/*
 * Wraps the sales table on top of MTable. GetStatusNum reads the status from the unsaved new
 * record in add mode, or from the first record in the native list otherwise. Reasons and Stages
 * return the popup lists of fields 38 and 39.
 */
using System;
namespace AdalWrapper
{	
	public partial class Sales : MTable 
    {
		unsafe CDALSalesList *	m_pList;

		/// <summary>
		/// Values mirror the native status codes, so a number from GetStatusNum that equals one of
		/// them can be cast to Status.
		/// </summary>
		public enum Status {
		    Opportunity = (int)CDALSales.StatusType.SALE,
			WonSale = (int)CDALSales.StatusType.WON,
			LostSale = (int)CDALSales.StatusType.LOST
		}
		       
        public Object GetCreateTime()
        {
			return GetData(500);
        }     
         
		public unsafe short GetStatusNum()
		{
			short nStat =0;
			
			if (IsModeAdd)
			{
				// Narrowing to short keeps the low 16 bits in an unchecked context, so 65537
				// becomes 1.
				nStat =(short) CDALSales.GetStatusNum( (CDALSales*)m_pNewRecord );
			}
			else
			{
				nStat =(short) CDALSales.GetStatusNum( (CDALSales*)m_pList->Get(0) );
			}
			return nStat;
		}

       
         public Array  Reasons
        {
            get
            {
				// return array of string Reason names
                return GetPopupList(38);
            }
        }
        
         public Array  Stages
        {
            get
            {
				// return array of string stage names
                return GetPopupList(39);
            }
        }
       
        public override int TableType
		{
		    // Returns type of underlying dbb table
		    get { return 106;  }
		}
	
		public override int SchemaType 
		{ 
		    // Returns type of underlying dbb schema
	        get { return 32;   }
	    }
		
		protected override unsafe CDALBaseList*  GetBaseList()
		{
			return (CDALBaseList*)m_pList;
		}
	}
}
