/*
 * Runs a console demonstration of the database wrapper. It builds a sample database in a folder
 * (the first argument, or a temp subfolder), then catches and prints the exceptions expected from
 * opening a missing file and from using a wrong password. It then opens the file with the sample
 * credentials and prints the lock state, the users, and each contact field with its validation.
 * Every record of the contact, activity, group, note/history, sales and directory tables is
 * printed through Walk. The exit code is 1 when that open returns false and 0 after closing and
 * disposing.
 */
using System;
using System.IO;
using AdalWrapper;

namespace AdalWrapperExample
{
	/// <summary>
	/// Writes a sample database, opens it through the wrapper and prints what its getters return,
	/// moving through each table first to last and back.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "AdalWrapperExample");
			string file = SampleDatabase.Create(folder);
			MCDALContactDB db = new MCDALContactDB();

			// Only a MissingFilesException from this call is caught; any other exception ends the
			// program.
			try { db.Open(Path.Combine(folder, "NONE.DBF"), SampleDatabase.User, SampleDatabase.Password); }
			catch (MissingFilesException e) { Console.WriteLine("missing file: " + e.Message); }
			try { db.Open(file, SampleDatabase.User, "wrong"); }
			catch (InvalidLoginException e) { Console.WriteLine("wrong password for: " + e.Message); }

			// A false result exits with code 1 before any table is read.
			if (!db.Open(file, SampleDatabase.User, SampleDatabase.Password))
				return 1;
			Console.WriteLine("open {0}, edit history {1}, check duplicates {2}", db.IsOpen(), db.IsEditHistory, db.IsCheckDuplicates);
			// Arguments are evaluated left to right, so IsLocked is read right after Lock and
			// again right after Unlock, showing the state each call left.
			Console.WriteLine("lock {0}, locked {1}; unlock {2}, locked {3}", db.Lock(), db.IsLocked, db.Unlock(), db.IsLocked);

			Users users = new Users(db);
			MCDALUserInfo me = users.CurrentUser;
			// The record id is a byte array printed as ASCII text; Privilege is cast to the enum
			// so its name is printed.
			Console.WriteLine("users {0}; current {1}, privilege {2}, logon {3}, id {4}", users.Count, me.Name, (MCDALUserInfo.PrivilegeType)me.Privilege,
				me.IsLogonEnabled, System.Text.Encoding.ASCII.GetString(me.GetRecordID()));

			Contact contacts = new Contact(db);
			Fields fields = new Fields(contacts);
			for (int i = 0; i < fields.Count; i++)
			{
				AField field = new AField();
				// Fields are visited by position 0 to Count-1, which GetFieldIdFromPos turns into
				// the field id that Init takes.
				field.Init(fields, fields.GetFieldIdFromPos(i));
				Console.WriteLine("contact field {0} {1}: {2}", fields.GetFieldIdFromPos(i), field, (AField.Validation)field.get_Validation());
			}
			// Walk calls the lambda once per position, so each GetData reads the record the table
			// has just moved to.
			Walk("contacts", contacts, () =>
			{
				MCPhoneNumber phone = (MCPhoneNumber)contacts.GetData(3);
				return string.Format("{0} | {1} | {2} (country {3}, area {4}, local {5}, format {6}) | created {7:yyyy-MM-dd HH:mm:ss}",
					contacts.GetData(1), contacts.GetData(2), phone, phone.CountryCode, phone.AreaCode, phone.LocalPhone, phone.FormattingIndex, contacts.GetData(500));
			});

			Activity activities = new Activity(db);
			Walk("activities", activities, () =>
			{
				// A direct cast: a null value gives null and prints no recurrence details, while
				// another type would throw.
				MCRecurData recur = (MCRecurData)activities.GetData(44);
				return string.Format("{0} | {1} | {2} | start {3:yyyy-MM-dd HH:mm} | duration {4} | recurring {5}{6} | timeless {7} | status {8}",
					activities.GetData(45), activities.GetActivityType(), activities.GetActivityPriority(), activities.GetData(42), activities.GetData(43),
					activities.IsRecurring(), recur == null ? "" : string.Format(" ({0}, every {1}, days {2})", recur.RType, recur.RFreq, (Activity.DayOfWeek)recur.DaysOfWeek),
					activities.IsTimeless(), activities.GetRecordStatus());
			});

			Group groups = new Group(db);
			Walk("groups", groups, () => string.Format("{0} | {1}", groups.GetData(30), groups.GetData(31)));

			NoteHistory notes = new NoteHistory(db);
			Walk("notes/history", notes, () => string.Format("{0} | {1} | note {2} | attachment {3}",
				notes.GetData(29), notes.GetNHType(), notes.IsNote(), notes.GetAttachment() ?? "(none)"));

			Sales sales = new Sales(db);
			foreach (MCPopupInfo reason in sales.Reasons)
				Console.WriteLine("reason {0} {1}: {2}", reason.Ordinal, reason.Name, reason.Description);
			foreach (MCPopupInfo stage in sales.Stages)
				Console.WriteLine("stage {0} {1}: {2}", stage.Ordinal, stage.Name, stage.Description);
			Walk("sales", sales, () => string.Format("{0} | {1} | {2} | reason {3} | stage {4}",
				sales.GetData(37), (Sales.Status)sales.GetStatusNum(), ((MCurrency)sales.GetData(36)).ToDecimal(), sales.GetData(38), sales.GetData(39)));

			AdalWrapper.Directory directory = new AdalWrapper.Directory(db);
			Walk("directory", directory, () => string.Format("{0} | user id {1}", directory.GetName(), directory.GetUserId()));

			// Close comes before Dispose, so IsOpen can still be queried on the closed object.
			db.Close();
			Console.WriteLine("closed, open {0}", db.IsOpen());
			db.Dispose();
			return 0;
		}

		// Prints each record first to last, then last to first.
		static void Walk(string name, MTable table, Func<string> record)
		{
			// The forward loop stops when MoveNext sets IsEOF and the backward loop stops when
			// MovePrevious sets IsBOF, so each record prints once in each order.
			Console.WriteLine("{0}: {1} records", name, table.RecordCount);
			for (table.MoveFirst(); !table.IsEOF; table.MoveNext())
				Console.WriteLine("  {0}. {1}", table.Current, record());
			for (table.MoveLast(); !table.IsBOF; table.MovePrevious())
				Console.WriteLine("  {0}. {1}", table.Current, record());
		}
	}
}
