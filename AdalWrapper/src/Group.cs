namespace AdalWrapper
{
	/// <summary>
	/// Group table wrapper; it adds nothing beyond the table and schema ids and list access.
	/// </summary>
	public partial class Group : MTable 
    {
		unsafe CDALGroupList * m_pList;

        protected Group()
        {
        }

		public override int TableType
		{
		    // Returns type of underlying dbb table
		    get { return 103;   }
		}
	
		public override int SchemaType 
		{ 
		    // Returns type of underlying dbb schema
	        get { return 16;   }
	    }
		
		protected override unsafe CDALBaseList*    GetBaseList()
		{
			return (CDALBaseList*)m_pList;
		}
	}
}
