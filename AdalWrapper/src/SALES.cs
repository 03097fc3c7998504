using System;
namespace AdalWrapper
{	
	public partial class Sales : MTable 
    {
		unsafe CDALSalesList *	m_pList;

		public enum Status {
		    Opportunity = (int)CDALSales.StatusType.SALE,
			WonSale = (int)CDALSales.StatusType.WON,
			LostSale = (int)CDALSales.StatusType.LOST
		}
		       
        public Object GetCreateTime()
        {
            Object obj;
         		
			obj = GetData(500);
			return obj;
        }     
         
		public unsafe short GetStatusNum()
		{
			short nStat =0;
			
			if (IsModeAdd)
			{
				// The native status number is narrowed to short.
				nStat =(short) CDALSales.GetStatusNum( (CDALSales*)m_pNewRecord );
			}
			else
			{
				// Uses the first native record, so the list must not be empty outside add mode.
				nStat =(short) CDALSales.GetStatusNum( (CDALSales*)m_pList->Get(0) );
			}
			return nStat;
		}

       
         public Array  Reasons
        {
            get
            {
				// return array of string Reason names
                Array popList = GetPopupList((short)38);
                return popList;
            }
        }
        
         public Array  Stages
        {
            get
            {
				// return array of string stage names
                Array popList = GetPopupList((short)39);
                return popList;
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
