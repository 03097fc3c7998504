// Stand-in for the outside COM component Interop.LinkDataWrapperLib (accounting link data of an old database).
// The link data of a database X.<ext> is the text file X.RDB beside it, one link a line, fields separated by tabs:
//   FrontOfficeId <tab> Driver (CLSID) <tab> BackOfficeType (number) <tab> BackOfficeId (hex bytes) <tab> IsPrimary (1/0)
// Empty lines and lines starting with '#' are skipped.
using System;
using System.Collections.Generic;
using System.IO;

namespace Interop.LinkDataWrapperLib
{
	public class LinkDataClass
	{
		private Links links;

		/// <summary>Reads the link data of the database named (its .RDB file).</summary>
		public void Open(string databaseName)
		{
			List<string[]> rows = new List<string[]>();
			foreach (string line in File.ReadAllLines(Path.ChangeExtension(databaseName, ".RDB")))
			{
				if (line.Trim().Length > 0 && !line.StartsWith("#"))
					rows.Add(line.Split('\t'));
			}
			links = new Links(rows);
		}

		public Links Links
		{
			get { return links; }
		}
	}

	/// <summary>The links of the open link data, read forward from First until EOF.</summary>
	public class Links
	{
		private List<string[]> rows;
		private int pos;

		internal Links(List<string[]> rows)
		{
			this.rows = rows;
		}

		public void First() { pos = 0; }
		public void Next() { pos++; }
		public bool EOF { get { return pos >= rows.Count; } }

		public string FrontOfficeId { get { return rows[pos][0]; } }
		public string Driver { get { return rows[pos][1]; } }
		public int BackOfficeType { get { return int.Parse(rows[pos][2]); } }

		public object BackOfficeId
		{
			get
			{
				string hex = rows[pos][3];
				byte[] bytes = new byte[hex.Length / 2];
				for (int i = 0; i < bytes.Length; i++)
					bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
				return bytes;
			}
		}

		public bool IsPrimary { get { return rows[pos][4].Trim() == "1"; } }
	}
}
