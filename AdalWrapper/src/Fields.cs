/*
 * Binds a field collection to a table and to the native schema that the table's database returns
 * for its SchemaType. invariant requires both, and Count reports zero until Init has set them. The
 * parameterless constructor leaves both null.
 */
using System;
namespace AdalWrapper
{
    public partial class Fields
    {
		MTable m_pTable;
		unsafe CDALSchema *	m_pSchema;

		public unsafe Fields(MTable table)
		{
			m_pTable = null;
			m_pSchema = null;
			Init(table);
			
			
		}
	
		public unsafe Fields()
		{
			m_pTable = null;
			m_pSchema = null;
		}

		public unsafe void	Init(MTable table)
		{
			if (table == null)
				return;

			m_pTable = table;
			// A table without a database is still stored, but the schema stays null, so invariant
			// remains false.
			if (table.DB != null)
				m_pSchema = table.DB->GetSchema(m_pTable.SchemaType);
		}
        public int Count
        {
            get 
            {
                if (invariant() == false)
                    return 0;
               
                return m_pTable.FieldCount;

            }

        }

        public Int16 GetFieldIdFromPos(int nPos)
        {
            return m_pTable.GetFieldIdFromPos(nPos);
        }
	
        public unsafe bool invariant()
        {
            return (m_pTable != null && m_pSchema !=null);
        }

    }
}
