using System;
using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
	/// <summary>
	/// Looks designer texts up in the tables that DesignerStrings fills for the current culture. The
	/// tables are filled again when the culture changes. A text with no entry gives null.
	/// </summary>
	class StringLocalizer
	{
		static readonly object sync = new object();
		static string cultureName;
		static Hashtable descriptions, categories;

		static void Load()
		{
			string name = CultureInfo.CurrentCulture.Name;
			if (descriptions != null && name == cultureName) return;
			descriptions = new Hashtable();
			categories = new Hashtable();
			DesignerStrings.AddResources(descriptions, categories, new Hashtable(), new Hashtable());
			cultureName = name;
		}

		internal static string GetDescription(string key)
		{
			lock (sync) { Load(); return (string)descriptions[key]; }
		}

		internal static string GetCategory(string name)
		{
			lock (sync) { Load(); return (string)categories[name]; }
		}

		// Hidden-string decoder: returns its argument unchanged.
		internal static string fh(string s)
		{
			return s;
		}
	}
}
