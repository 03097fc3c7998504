using System;
using System.IO;
using System.Linq;
using System.Text;

namespace AdalWrapperExample
{
	/// <summary>
	/// Writes a small database in the data layer's dBase files (see AdalWrapper/src/DAL.cs):
	/// contacts (accented text, written in code page 1252), activities of each type, groups, notes, sales of
	/// each status with their popups (the two fields' entries interleaved), directory entries and two users.
	/// </summary>
	public static class SampleDatabase
	{
		public const string User = "Alice", Password = "secret";

		/// <summary>Writes the files into the folder; returns the path of the contact table to open.</summary>
		public static string Create(string folder)
		{
			Directory.CreateDirectory(folder);
			string stem = Path.Combine(folder, "SAMPLE");
			Table(stem + "_FIELDS.DBF", new[] { "SCHEMA N 3", "ID N 5", "NAME C 30", "TYPE C 1", "VALID N 1" },
				"1 1 Company C 0", "1 2 Contact C 1", "1 3 Phone P 0", "1 4 Title C 2", "1 500 Create_Date D 3",
				"2 40 Type N 0", "2 41 Priority N 0", "2 42 Start D 1", "2 43 Duration H 0", "2 44 Recurrence R 0",
				"2 45 Regarding C 0", "2 46 Record_Status N 0", "2 500 Create_Date D 3",
				"16 30 Group_Name C 1", "16 31 Description C 0", "16 500 Create_Date D 3",
				"4 27 Type N 0", "4 28 Attachment B 0", "4 29 Regarding C 0", "4 500 Create_Date D 3",
				"32 35 Status N 0", "32 36 Amount Y 0", "32 37 Product C 0", "32 38 Reason C 0", "32 39 Stage C 0", "32 500 Create_Date D 3",
				"64 6 User_ID U 0", "64 26 Name C 0", "64 500 Create_Date D 3");
			Table(stem + ".DBF", new[] { "F1 C 30", "F2 C 30", "F3 C 24", "F4 C 20", "F500 C 14" },
				"Süd_AG Ann_Müller +1_(555)_123-4567 Owner 20240105093000",
				"Bolt_Inc Ben_Brown (555)_987-6543 Buyer 20240212141500",
				"Cole_&_Co Cara_Cole +44_(20)_7946-0018 Director 20240320080000");
			Table(stem + "_ACTIVITY.DBF", new[] { "F40 N 1", "F41 N 1", "F42 C 14", "F43 C 6", "F44 C 20", "F45 C 30", "F46 N 2", "F500 C 14" },
				"0 0 20240610100000 001500 _ Follow_up_call 0 20240601090000",
				"1 1 20240611140000 010000 2,1,34,0 Weekly_review 2 20240602090000",
				"2 2 20240612 _ _ Send_proposal 16 20240603090000");
			Table(stem + "_GROUP.DBF", new[] { "F30 C 20", "F31 C 40", "F500 C 14" },
				"Customers Buying_accounts 20240110120000",
				"Prospects Leads_to_follow 20240111120000");
			Table(stem + "_NOTE.DBF", new[] { "F27 N 3", "F28 C 60", "F29 C 40", "F500 C 14" },
				"100 offer.txt Offer_sent_as_attachment 20240701110000",
				"1 _ Call_completed 20240702110000");
			Table(stem + "_SALES.DBF", new[] { "F35 N 1", "F36 C 14", "F37 C 20", "F38 C 20", "F39 C 20", "F500 C 14" },
				"0 $1,250.00 Widgets _ Proposal 20240801100000",
				"1 $980.50 Gadgets Price Closed 20240802100000",
				"2 $3,000.00 Service Competitor Negotiation 20240803100000");
			Table(stem + "_POPUP.DBF", new[] { "SCHEMA N 3", "FIELD N 5", "ORD N 3", "NAME C 40", "DESC C 254" },
				"32 38 1 Price Best_price_offered", "32 39 1 Lead First_contact", "32 38 2 Service Service_and_support", "32 39 2 Proposal Proposal_sent",
				"32 38 3 Competitor Lost_to_a_competitor", "32 39 3 Negotiation Terms_discussed", "32 39 4 Closed Deal_closed");
			Table(stem + "_DIRECTORY.DBF", new[] { "F6 C 12", "F26 C 40", "F500 C 14" },
				"USR000000001 Alice_Admin 20240101080000",
				"USR000000002 Bob_Sales 20240101080500");
			Table(stem + "_USERS.DBF", new[] { "ID C 12", "NAME C 20", "PASSWORD C 20", "PRIVILEGE N 1", "LOGON L 1" },
				"USR000000001 Alice secret 2 T",
				"USR000000002 Bob bob 1 T");
			Table(stem + "_PREFS.DBF", new[] { "EDITHIST L 1", "CHECKDUP L 1" }, "T F");
			return stem + ".DBF";
		}

		// Writes a dBase III table. A column is "NAME TYPE WIDTH"; a row gives the values in column
		// order, separated by spaces, with '_' for a space inside a value and a lone '_' for empty.
		public static void Table(string path, string[] columns, params string[] rows)
		{
			string[][] cols = columns.Select(c => c.Split(' ')).ToArray();
			int nRecordLength = 1 + cols.Sum(c => int.Parse(c[2]));
			int nHeaderLength = 32 + 32 * cols.Length + 1;
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write((byte)3);
				w.Write(new byte[] { 124, 1, 1 });
				w.Write(rows.Length);
				w.Write((short)nHeaderLength);
				w.Write((short)nRecordLength);
				w.Write(new byte[20]);
				foreach (string[] c in cols)
				{
					byte[] name = new byte[11];
					Encoding.ASCII.GetBytes(c[0]).CopyTo(name, 0);
					w.Write(name);
					w.Write((byte)c[1][0]);
					w.Write(new byte[4]);
					w.Write((byte)int.Parse(c[2]));
					w.Write(new byte[15]);
				}
				w.Write((byte)0x0D);
				foreach (string row in rows)
				{
					string[] values = row.Split(' ').Select(v => v == "_" ? "" : v.Replace('_', ' ')).ToArray();
					w.Write((byte)' ');
					for (int i = 0; i < cols.Length; i++)
					{
						int nWidth = int.Parse(cols[i][2]);
						string text = cols[i][1] == "N" ? values[i].PadLeft(nWidth) : values[i].PadRight(nWidth);
						w.Write(Encoding.GetEncoding(1252).GetBytes(text.Substring(0, nWidth)));
					}
				}
				w.Write((byte)0x1A);
			}
		}
	}
}
