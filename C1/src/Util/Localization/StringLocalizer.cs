using System;
using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
	/// <summary>
	/// Looks designer texts up in the tables that DesignerStrings fills for the current culture. The
	/// tables are filled again when the culture changes. A description or category with no entry gives null.
	/// </summary>
	class StringLocalizer
	{
		static readonly object sync = new object();
		static string cultureName;
		static Hashtable descriptions, categories, values;

		static void Load()
		{
			string name = CultureInfo.CurrentCulture.Name;
			if (descriptions != null && name == cultureName) return;
			descriptions = new Hashtable();
			categories = new Hashtable();
			values = new Hashtable();
			DesignerStrings.AddResources(descriptions, categories, values, new Hashtable());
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

		// Looks a display text up in the values table; a text with no entry is returned as it is.
		internal static string GetValue(string s)
		{
			lock (sync) { Load(); return (string)values[s] ?? s; }
		}
	}
}
