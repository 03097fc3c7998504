/*
 * Exercises the AdalWrapper database classes against a sample database that SampleDatabase.Create
 * writes into a fresh temporary folder for each test instance. The constructor builds the files,
 * and Dispose closes the shared MCDALContactDB and deletes the folder, so each test starts from
 * untouched files and may delete or lock them freely. Most tests call Open first, then wrap the
 * open database in a table class such as Sales or Contact and read values through GetData with
 * numeric field ids or through typed getters. Walk gives a table's cursor a forward pass and then
 * a backward pass, so one assertion checks order and values in both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdalWrapper;
using AdalWrapperExample;
using Xunit;

// AdalWrapper on the sample database the README example writes (examples/AdalWrapper/SampleDatabase.cs).
public class AdalWrapperTests : IDisposable
{
	/// <summary>
	/// A GUID suffix gives each test instance its own folder, so instances don't share files.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "AdalWrapperTests-" + Guid.NewGuid().ToString("N"));
	readonly string file;
	/// <summary>
	/// One connection per test instance; Dispose releases it before the folder is deleted, so no
	/// handle is held on the files during the delete.
	/// </summary>
	readonly MCDALContactDB db = new MCDALContactDB();

	public AdalWrapperTests() { file = SampleDatabase.Create(folder); }

	public void Dispose()
	{
		db.Dispose();
		System.IO.Directory.Delete(folder, true);
	}

	/// <summary>
	/// Asserts the logon succeeded. Open returns false for a file of another format, and it throws
	/// on a bad logon or on missing files.
	/// </summary>
	void Open() { Assert.True(db.Open(file, SampleDatabase.User, SampleDatabase.Password)); }

	/// <summary>
	/// Collects "record:value" strings for a forward pass from MoveFirst until IsEOF, then a
	/// backward pass from MoveLast until IsBOF. With three records this yields six entries, 1, 2,
	/// 3, 3, 2, 1; callers that use Take(3) check only the forward half.
	/// </summary>
	static List<string> Walk(MTable table, Func<object> value)
	{
		var seen = new List<string>();
		for (table.MoveFirst(); !table.IsEOF; table.MoveNext()) seen.Add(table.Current + ":" + value());
		for (table.MoveLast(); !table.IsBOF; table.MovePrevious()) seen.Add(table.Current + ":" + value());
		return seen;
	}

	[Fact]
	public void OpenLockUnlockClose()
	{
		Open();
		Assert.True(db.IsOpen());
		Assert.True(db.IsEditHistory);
		Assert.False(db.IsCheckDuplicates);
		Assert.True(db.Lock());
		Assert.True(db.IsLocked);
		// A second connection under another user can open the file while db holds the lock but
		// cannot take the lock itself. Disposing it ends that session before db unlocks.
		using (var other = new MCDALContactDB())
		{
			Assert.True(other.Open(file, "Bob", "bob"));
			Assert.False(other.Lock());
		}
		Assert.True(db.Unlock());
		Assert.False(db.IsLocked);
		db.Close();
		Assert.False(db.IsOpen());
	}

	[Fact]
	public void OpenRefusesWrongLogonMissingFileAndOtherFormat()
	{
		// The same object is reused for every failed attempt and is checked to be still closed at
		// the end.
		Assert.Throws<InvalidLoginException>(() => db.Open(file, SampleDatabase.User, "wrong"));
		Assert.Throws<InvalidLoginException>(() => db.Open(file, "Nobody", ""));
		Assert.Throws<MissingFilesException>(() => db.Open(Path.Combine(folder, "NONE.DBF"), SampleDatabase.User, SampleDatabase.Password));
		// Deleting only the note table's file makes the whole database count as missing files, so
		// Open checks companion table files and not just the file it is given.
		File.Delete(Path.Combine(folder, "SAMPLE_NOTE.DBF"));
		Assert.Throws<MissingFilesException>(() => db.Open(file, SampleDatabase.User, SampleDatabase.Password));
		// A file with another extension gives false rather than an exception.
		Assert.False(db.Open(Path.ChangeExtension(file, ".TXT"), SampleDatabase.User, SampleDatabase.Password));
		Assert.False(db.IsOpen());
	}

	[Fact]
	public void CursorMovesFirstToLastAndBack()
	{
		Open();
		var sales = new Sales(db);
		Assert.Equal(3, sales.RecordCount);
		// The backward half must mirror the forward half, so MoveLast lands exactly on record 3.
		Assert.Equal(new[] { "1:Widgets", "2:Gadgets", "3:Service", "3:Service", "2:Gadgets", "1:Widgets" }, Walk(sales, () => sales.GetData(37)));
		sales.MoveFirst();
		// After MoveFirst the cursor reports IsBOF, and MovePrevious from there keeps it on record
		// 1 instead of moving off the table.
		Assert.True(sales.IsBOF);
		sales.MovePrevious();
		Assert.Equal(1, sales.Current);
		Assert.Equal("Widgets", sales.GetData(37));
	}

	[Fact]
	public void TableOfAClosedDatabaseStaysEmpty()
	{
		// db is never opened here. Tables on a closed database report record 0, null data, zero
		// fields and no current user rather than throwing.
		var contacts = new Contact(db);
		contacts.MoveFirst();
		Assert.Equal(0, contacts.Current);
		Assert.Null(contacts.GetData(1));
		Assert.Equal(0, new Fields(contacts).Count);
		Assert.Null(new Users(db).CurrentUser);
	}

	[Fact]
	public void TablesGiveTheirTypedValues()
	{
		Open();
		var activities = new Activity(db);
		// Each line joins type, priority, the recurring flag, the timeless flag and the record
		// status, using the names the typed getters' values give through ToString.
		Assert.Equal(new[] { "1:ActType_Call ActPri_High False False None", "2:ActType_Meeting ActPri_Medium True False ToSaveInAct",
			"3:ActType_Todo ActPri_Low False True SentToOutlook" },
			Walk(activities, () => string.Join(" ", activities.GetActivityType(), activities.GetActivityPriority(), activities.IsRecurring(),
				activities.IsTimeless(), activities.GetRecordStatus())).Take(3));
		activities.MoveFirst();
		activities.MoveNext();
		// Field 44 of the second activity holds its recurrence as an MCRecurData. DaysOfWeek is a
		// bit mask, so Monday and Friday are combined with |.
		var recur = (MCRecurData)activities.GetData(44);
		Assert.Equal(Activity.RecurType.WeekDays, recur.RType);
		Assert.Equal(1, recur.RFreq);
		Assert.Equal((int)(Activity.DayOfWeek.Monday | Activity.DayOfWeek.Friday), recur.DaysOfWeek);

		var sales = new Sales(db);
		// The status number is cast to Sales.Status for its name. Replace removes the double space
		// left when field 38 is empty, as for record 1: "Opportunity  Proposal" becomes
		// "Opportunity Proposal".
		Assert.Equal(new[] { "1:Opportunity Proposal", "2:WonSale Price Closed", "3:LostSale Competitor Negotiation" },
			Walk(sales, () => ((Sales.Status)sales.GetStatusNum() + " " + sales.GetData(38) + " " + sales.GetData(39)).Replace("  ", " ")).Take(3));

		var notes = new NoteHistory(db);
		// The second note has no attachment, so its entry ends with the separating space.
		Assert.Equal(new[] { "1:Note True offer.txt", "2:CallComplete False " },
			Walk(notes, () => notes.GetNHType() + " " + notes.IsNote() + " " + notes.GetAttachment()).Take(2));

		// Fully qualified because System.IO, brought in by the using directives, also has a
		// Directory type.
		var directory = new AdalWrapper.Directory(db);
		Assert.Equal(new[] { "1:Alice Admin USR000000001", "2:Bob Sales USR000000002" },
			Walk(directory, () => directory.GetName() + " " + directory.GetUserId()).Take(2));

		var groups = new Group(db);
		Assert.Equal(new[] { "1:Customers", "2:Prospects" }, Walk(groups, () => groups.GetData(30)).Take(2));

		var users = new Users(db);
		Assert.Equal(2, users.Count);
		// GetRecordID returns the logged-on user's id as bytes, read here as ASCII and matching
		// the id the directory gives for that user.
		Assert.Equal("Alice secret 2 True USR000000001", string.Join(" ", users.CurrentUser.Name, users.CurrentUser.Password,
			users.CurrentUser.Privilege, users.CurrentUser.IsLogonEnabled, System.Text.Encoding.ASCII.GetString(users.CurrentUser.GetRecordID())));

		var fields = new Fields(new Contact(db));
		// Init takes a field id and not a position, so each position is first mapped with
		// GetFieldIdFromPos.
		var named = Enumerable.Range(0, fields.Count).Select(i => { var f = new AField(); f.Init(fields, fields.GetFieldIdFromPos(i)); return f; }).ToList();
		// AField's string form gives the field name. get_Validation returns a raw value, which is
		// cast to AField.Validation for its name.
		Assert.Equal(new[] { "Company None", "Contact Required", "Phone None", "Title RequiredFromPopup", "Create Date Protected" },
			named.Select(f => f + " " + (AField.Validation)f.get_Validation()));
		Assert.True(named[1].IsRequired);
		var unknown = new AField();
		// An id with no field behind it leaves the AField invalid instead of throwing.
		unknown.Init(fields, 99);
		Assert.False(unknown.IsValid);
	}

	[Fact]
	public void PopupEntriesComeBackToTheirOwnFieldWhenInterleavedInTheFile()
	{
		Open();
		var sales = new Sales(db);
		// Reasons and Stages are popup lists whose entries are interleaved in one file. Each list
		// must get only its own entries, in ordinal order.
		Assert.Equal(new[] { "1 Price Best price offered", "2 Service Service and support", "3 Competitor Lost to a competitor" },
			sales.Reasons.Cast<MCPopupInfo>().Select(p => p.Ordinal + " " + p.Name + " " + p.Description));
		Assert.Equal(new[] { "Lead", "Proposal", "Negotiation", "Closed" }, sales.Stages.Cast<MCPopupInfo>().Select(p => p.Name));
	}

	[Fact]
	public void AccentedTextOfTheCodePage1252FileReadsBackEqual()
	{
		Open();
		var contacts = new Contact(db);
		contacts.MoveFirst();
		// The file is in code page 1252, so the umlauts match only if the text is decoded with
		// that code page.
		Assert.Equal("Süd AG|Ann Müller", contacts.GetData(1) + "|" + contacts.GetData(2));
	}

	[Fact]
	public void LocalTimeCurrencyPhoneAndUniqueIdValues()
	{
		Open();
		var contacts = new Contact(db);
		contacts.MoveFirst();
		// The expected DateTime has an unspecified kind, so the stored local time must come back
		// unshifted.
		Assert.Equal(new DateTime(2024, 1, 5, 9, 30, 0), contacts.GetData(500));
		var phone = (MCPhoneNumber)contacts.GetData(3);
		// The number splits into country code 1, area code 555 and local number 1234567. With
		// formatting index 1 it prints as +1 (555) 123-4567.
		Assert.Equal("+1 (555) 123-4567 1 555 1234567 1", string.Join(" ", phone, phone.CountryCode, phone.AreaCode, phone.LocalPhone, phone.FormattingIndex));

		var activities = new Activity(db);
		activities.MoveLast();
		Assert.Equal(new DateTime(2024, 6, 12), activities.GetData(42));
		activities.MoveFirst();
		// Field 43 of the first activity reads as a TimeSpan, here 15 minutes.
		Assert.Equal(TimeSpan.FromMinutes(15), activities.GetData(43));

		var sales = new Sales(db);
		sales.MoveFirst();
		var amount = (MCurrency)sales.GetData(36);
		Assert.False(amount.IsNull);
		// The amount is checked for IsNull before its value is read with ToDecimal.
		Assert.Equal(1250.00m, amount.ToDecimal());

		var directory = new AdalWrapper.Directory(db);
		directory.MoveFirst();
		var id = (MCDALUniqueId)directory.GetUserId();
		Assert.Equal("USR000000001", id.ToString());
		// ToString and ToByteArray must agree: the bytes are the ASCII codes of the same 12
		// characters.
		Assert.Equal("USR000000001", System.Text.Encoding.ASCII.GetString(id.ToByteArray()));
	}

	[Fact]
	public void PhonePartsReadOverAndOverKeepMemory()
	{
		Open();
		var contacts = new Contact(db);
		contacts.MoveFirst();
		var phone = (MCPhoneNumber)contacts.GetData(3);
		var process = System.Diagnostics.Process.GetCurrentProcess();
		// The working set is sampled before a million reads of the phone parts. Growth of more
		// than 32 << 20 bytes, which is 32 MiB, fails the test, so repeated reads must not keep
		// memory.
		long before = process.WorkingSet64;
		for (int i = 0; i < 1000000; i++)
			Assert.Equal("1 555 1234567", phone.CountryCode + " " + phone.AreaCode + " " + phone.LocalPhone);
		// Process caches its counters on first read, so Refresh is needed before WorkingSet64
		// shows the new value.
		process.Refresh();
		Assert.InRange(process.WorkingSet64 - before, long.MinValue, 32 << 20);
	}
}
