/*
 * Provides attributes that swap a key for a localized description or category name from
 * StringLocalizer on first read. When no translation comes back, they fall back to the key or the
 * given text, and they keep the result for later reads.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Localization {
	[AttributeUsage(AttributeTargets.All)]
	class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute {
		private string m_key = null;

		public LocalizedDescriptionAttribute(string key)	{
            m_key = key;
            DescriptionValue = key;
        }

        public LocalizedDescriptionAttribute(string key, string description) {
			m_key = key;
			DescriptionValue = description;
		}

		/// <summary>
		/// Clearing m_key makes the lookup run at most once; a null result leaves the constructor's
		/// text in place.
		/// </summary>
		public override string Description {
			get {
				if (m_key != null ) {
					string s = StringLocalizer.GetDescription( m_key );
					if (s != null ) {
						base.DescriptionValue = s;
					}
					m_key = null;
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute {
		private string m_value = null;

		public LocalizedCategoryAttribute(string name) : base(name) {}

        /// <summary>
        /// The first result, or the name itself when the lookup gives null, is cached in m_value.
        /// </summary>
        protected override string GetLocalizedString(string value) {
			if (m_value != null ) {
				return m_value;
			}
			m_value  = StringLocalizer.GetCategory(value);
			if (m_value == null) {
				m_value = value;
			}
			return m_value;
        }
	}
}
