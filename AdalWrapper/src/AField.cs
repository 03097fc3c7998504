/*
 * Holds a pointer to one field's native schema info. Init asks a Fields object for the info of a
 * field id, and IsValid reports whether that lookup left a non-null pointer.
 */
using System;
namespace AdalWrapper
{ 
	public partial class AField
    {
		public int bUserSpecified;
		public int bVolatile;
		unsafe CDALFieldInfo * m_pFInfo;
		
		public enum Validation { None , Required, RequiredFromPopup, Protected};
        public enum PopupFlags {
                 AllowAdd= 0x0001,
                 ShowRemarks = 0x0002,
                 AutoPopulate = 0x0004,
                 Shared = 0x0008,
                 CanBeEmpty = 0x0010,
        };
               

		public unsafe AField()
		{
			m_pFInfo = null;
		}
		
		public unsafe void Init(Fields pFields, Int16 nId)
		{
			// A null Fields leaves any earlier pointer unchanged rather than clearing it.
			if (pFields == null)
				return;

			m_pFInfo=pFields.GetValidFieldInfo(nId);
		}

		public override string  ToString()
        {
		    return this.GetName();
		}
	
		/// <summary>
		/// Compares the raw validation code with Required only, so RequiredFromPopup and Protected
		/// fields report false.
		/// </summary>
		public bool IsRequired {get { return (this.get_Validation() == (int) AField.Validation.Required); }}
		public unsafe bool IsValid {get {return ( m_pFInfo != null);}}
        
    }
}
