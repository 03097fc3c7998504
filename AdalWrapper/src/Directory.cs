/*
 * Wraps the directory table: getters read fields by numeric id through GetData inherited from
 * MTable. The TableType and SchemaType codes identify the native table and schema, and GetBaseList
 * passes the native directory list to the base class.
 */
using System;
namespace AdalWrapper
{
	public partial class Directory : MTable 
    {
		unsafe CDALDirectoryList* m_pList;

        /// <summary>
        /// Protected, so instances are created only by this class or classes derived from it.
        /// </summary>
        protected Directory()
        {
        }

		// functions to access fields in directory
        public Object GetCreateTime()
        {
			return GetData(500);
        }
          
        public String GetName()
        {
            Object obj = null;
			
			obj = this.GetData(26);
			// The name is whatever the value in field 26 gives as a string.
			return obj.ToString();
            
        }
        
        public Object GetUserId()
        {
            return GetData(6);
        }
         public enum Type {
		        None=0, 
				Product=1, 
				SaleType=2, 
				Competitor=3
		 };
        public override int TableType
        {
            // Returns type of underlying dbb table
            get { return 107; }
        }

        public override int SchemaType
        {
            // Returns type of underlying dbb schema
            get { return 64; }
        }
        protected override unsafe CDALBaseList* GetBaseList()
        {
            return (CDALBaseList*)m_pList;
        }
   }
}
