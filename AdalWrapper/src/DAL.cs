// The data layer under the wrapper: a contact database in dBase (.DBF) files, its tables, schemas,
// popups and users, held in unmanaged memory laid out as the wrapper's pointer code reads it.
//
// Files of a database named X.DBF (all in the folder of X.DBF):
//   X.DBF            contacts            X_ACTIVITY.DBF   activities        X_GROUP.DBF   groups
//   X_NOTE.DBF       notes and history   X_SALES.DBF      sales             X_DIRECTORY.DBF directory
//   X_FIELDS.DBF     field dictionary: SCHEMA, ID, NAME, TYPE (letter of CDALData.DataType), VALID
//   X_POPUP.DBF      popup entries: SCHEMA, FIELD, ORD, NAME, DESC
//   X_USERS.DBF      users: ID (12 chars), NAME, PASSWORD, PRIVILEGE, LOGON (logical)
//   X_PREFS.DBF      one record: EDITHIST, CHECKDUP (logicals)
// A table's column for field n is named Fn. Text forms: date "YYYYMMDD" (timeless) or
// "YYYYMMDDhhmmss", time "hhmmss", phone "+1 (555) 123-4567", currency "$1,250.00",
// recurrence "type,frequency,days,weeks" (days and weeks as the wrapper's bit flags).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

public struct CLocalTime {
	public int Year;
	public int Month;
	public int Day;
	public int DayOfWeek;
	public int Hours;
	public int Minutes;
	public int Seconds;
	public int Milliseconds;
	public int IsTimeless;
	public int IsDefined;
}

public unsafe struct CPhoneNumber {
	public sbyte* m_pszWhole;
	public sbyte* m_pszCountryCode;
	public sbyte* m_pszAreaCode;
	public sbyte* m_pszLocal;
	public int m_nFormattingIndex;	// 1 when the number carries a country code, else 0

	// This layer keeps one form of each part (digits of the codes, local number as written), so
	// the format argument does not change the text.
	public sbyte* GetWhole(int nFormat) { return m_pszWhole; }
	public sbyte* GetCountryCode(int nFormat) { return m_pszCountryCode; }
	public sbyte* GetAreaCode(int nFormat) { return m_pszAreaCode; }
	public sbyte* GetLocal(int nFormat) { return m_pszLocal; }
	public int GetFormattingIndex() { return m_nFormattingIndex; }
}

public unsafe struct CBlob {
	public byte* m_pData;
	public int m_nLength;

	public byte* GetBaseBuffer() { return m_pData; }
	public byte* GetBuffer() { return m_pData; }
	public int GetLength() { return m_nLength; }
	public int GetSize() { return m_nLength; }
}

public unsafe struct CDALUniqueId {
	public sbyte* m_pszId;	// 12 characters and a NUL

	public sbyte* GetId() { return m_pszId; }
}

// Laid out as MCPopupInfo reads it: ordinal at 0, name at 4, description at 45, 304 bytes.
[StructLayout(LayoutKind.Sequential)]
public unsafe struct SPopupInfo {
	public int nOrd;
	public fixed sbyte szName[41];
	public fixed sbyte szDesc[259];
}

public unsafe struct CBitArray {
	public uint* pvBits;
	public int numBits;

	public int GetAt(int nBit) { return (nBit < numBits && (pvBits[nBit / 32] & (1u << (nBit % 32))) != 0) ? 1 : 0; }
}

public unsafe struct CFileSpec {
	public sbyte* m_pszPath;

	public string GetPath() { return Marshal.PtrToStringAnsi((IntPtr)m_pszPath); }
	public int Exists() { return File.Exists(GetPath()) ? 1 : 0; }
}

public unsafe struct CDALRecurringData {
	public int m_nType;
	public uint m_nFrequency;
	public CBitArray m_days;	// bit 0 Sunday .. bit 6 Saturday
	public CBitArray m_weeks;	// bit 0 first week .. bit 4 fifth week

	public int GetRecurType() { return m_nType; }
	public uint GetFrequency() { return m_nFrequency; }
	public int GetDays() { return Mask(m_days); }
	public int GetWeeks() { return Mask(m_weeks); }

	// A monthly recurrence on more than one week of the month is a custom one.
	public int IsCustom() {
		int nWeeks = GetWeeks();
		return (m_nType == 3 && (nWeeks & (nWeeks - 1)) != 0) ? 1 : 0;
	}

	static int Mask(CBitArray bits) {
		int nMask = 0;
		for (int i = 0; i < bits.numBits; i++)
			nMask |= bits.GetAt(i) << i;
		return nMask;
	}
}

public unsafe struct CDALData {
	public enum DataType { String = 'C', Integer = 'N', Date = 'D', Time = 'H', Phone = 'P', Currency = 'Y', UniqueId = 'U', Blob = 'B', Recurring = 'R' }

	public int m_nFieldId;
	public int m_nType;
	public int m_nValue;
	public void* m_pValue;

	public DataType GetDataType() { return (DataType)m_nType; }
	public int GetInteger() { return m_nValue; }
	public sbyte* GetString() { return (sbyte*)m_pValue; }
	public CLocalTime* GetDate() { return (CLocalTime*)m_pValue; }
	public CPhoneNumber* GetPhoneNumber() { return (CPhoneNumber*)m_pValue; }
	public CDALUniqueId* GetUniqueId() { return (CDALUniqueId*)m_pValue; }
	public CBlob* GetBlob() { return (CBlob*)m_pValue; }
	public CDALRecurringData* GetRecurringData() { return (CDALRecurringData*)m_pValue; }
}

// One record: its values, one per field of the table's schema.
public unsafe struct CDALBaseData {
	public int m_nFields;
	public CDALData* m_pFields;

	public CDALData* Find(int nFieldId) {
		for (int i = 0; i < m_nFields; i++)
			if (m_pFields[i].m_nFieldId == nFieldId)
				return &m_pFields[i];
		return null;
	}

	public static int GetInteger(CDALBaseData* pData, int nFieldId) {
		CDALData* pField = pData->Find(nFieldId);
		return pField == null ? 0 : pField->m_nValue;
	}
}

public unsafe struct CDALActivity {
	public const int FLD_TYPE = 40, FLD_PRIORITY = 41, FLD_START = 42, FLD_RECUR = 44;
	public CDALBaseData m_data;

	public static int GetActivityType(CDALActivity* p) { return CDALBaseData.GetInteger(&p->m_data, FLD_TYPE); }
	public static int GetActivityPriority(CDALActivity* p) { return CDALBaseData.GetInteger(&p->m_data, FLD_PRIORITY); }

	public static int GetIsRecurring(CDALActivity* p) {
		CDALData* pField = p->m_data.Find(FLD_RECUR);
		return (pField != null && pField->m_pValue != null && pField->GetRecurringData()->m_nType != 0) ? 1 : 0;
	}

	// An activity is timeless when its start carries a date and no time.
	public static int GetTimeless(CDALActivity* p) {
		CDALData* pField = p->m_data.Find(FLD_START);
		return pField == null ? 0 : pField->GetDate()->IsTimeless;
	}
}

public unsafe struct CDALSales {
	public const int FLD_STATUS = 35;
	public enum StatusType { SALE = 0, WON = 1, LOST = 2 }
	public CDALBaseData m_data;

	public static int GetStatusNum(CDALSales* p) { return CDALBaseData.GetInteger(&p->m_data, FLD_STATUS); }
}

public unsafe struct CDALNoteHistory {
	public const int FLD_TYPE = 27;
	public CDALBaseData m_data;

	public static int GetNHType(CDALNoteHistory* p) { return CDALBaseData.GetInteger(&p->m_data, FLD_TYPE); }
}

// A table's records with a cursor; Get(i) is the record i places after the current one, so
// Get(0) is the current record and GetCount() the records left from it.
public unsafe struct CDALBaseList {
	public int m_nTable;
	public int m_nCount;
	public int m_nPos;
	public CDALBaseData** m_ppRecords;

	public struct CDALBuildData { }

	public CDALBaseData* Get(int nIndex) { return (nIndex >= 0 && m_nPos + nIndex < m_nCount) ? m_ppRecords[m_nPos + nIndex] : null; }
	public int GetCount() { return m_nCount - m_nPos; }
	public void HitTop() { m_nPos = 0; }
	public void HitBottom() { m_nPos = m_nCount > 0 ? m_nCount - 1 : 0; }

	// Moves the cursor n records down; 1 when it could.
	public int Down(int n) {
		if (m_nPos + n >= m_nCount)
			return 0;
		m_nPos += n;
		return 1;
	}

	// Moves the cursor n records up; 1 when it could.
	public int Up(int n) {
		if (m_nPos - n < 0)
			return 0;
		m_nPos -= n;
		return 1;
	}
}

public unsafe struct CDALContactList { public CDALBaseList m_list; public CDALBaseData* Get(int nIndex) { return m_list.Get(nIndex); } }
public unsafe struct CDALActivityList { public CDALBaseList m_list; public CDALBaseData* Get(int nIndex) { return m_list.Get(nIndex); } }
public unsafe struct CDALGroupList { public CDALBaseList m_list; public CDALBaseData* Get(int nIndex) { return m_list.Get(nIndex); } }
public unsafe struct CDALSalesList { public CDALBaseList m_list; public CDALBaseData* Get(int nIndex) { return m_list.Get(nIndex); } }
public unsafe struct CDALDirectoryList { public CDALBaseList m_list; public CDALBaseData* Get(int nIndex) { return m_list.Get(nIndex); } }

public unsafe struct CDALNoteHistoryList {
	public enum EventId { Note = 100, Attachment = 101, EmailAttachment = 102 }
	public CDALBaseList m_list;

	public CDALBaseData* Get(int nIndex) { return m_list.Get(nIndex); }
}

public unsafe struct CDALFieldInfo {
	public int m_nId;
	public int m_nType;
	public int m_nValidation;
	public sbyte* m_pszName;

	public sbyte* GetName() { return m_pszName; }
	public int GetValidation() { return m_nValidation; }
}

public unsafe struct CDALSchema {
	public int m_nSchema;
	public int m_nFields;
	public CDALFieldInfo* m_pFields;

	public int Length() { return m_nFields; }
	public int GetFieldId(int nPos) { return (nPos >= 0 && nPos < m_nFields) ? m_pFields[nPos].m_nId : 0; }

	public CDALFieldInfo* GetFieldInfo(int nFieldId) {
		for (int i = 0; i < m_nFields; i++)
			if (m_pFields[i].m_nId == nFieldId)
				return &m_pFields[i];
		return null;
	}
}

public unsafe struct CDALUserInfo {
	public CDALUniqueId m_id;
	public sbyte* m_pszName;
	public sbyte* m_pszPassword;
	public int m_nPrivilege;
	public int m_bLogonEnabled;
}

public unsafe struct CDALSecurity {
	public enum UsersFilterFlags { AddUser = 1 }
	public enum UserSortOrder { ByName = 1 }

	public int m_nUsers;
	public CDALUserInfo* m_pUsers;
	public CDALUserInfo* m_pCurrentUser;

	public CDALUserInfo* GetCurrentUser() { return m_pCurrentUser; }

	// Every user record of the database is one that was added; the order does not change a count.
	public int GetUsers(int nFilter, int nOrder) { return m_nUsers; }

	// Logs the user on when the name (any case) and the password match and logon is enabled.
	public int Logon(string user, string password) {
		for (int i = 0; i < m_nUsers; i++) {
			CDALUserInfo* pUser = &m_pUsers[i];
			if (string.Compare(Marshal.PtrToStringAnsi((IntPtr)pUser->m_pszName), user, StringComparison.OrdinalIgnoreCase) == 0
				&& Marshal.PtrToStringAnsi((IntPtr)pUser->m_pszPassword) == (password ?? "") && pUser->m_bLogonEnabled != 0) {
				m_pCurrentUser = pUser;
				return 1;
			}
		}
		return 0;
	}
}

public unsafe struct CDALDriver {
	public sbyte* m_pszExtension;
}

// Knows the drivers of the layer; the dBase driver opens .DBF files.
public unsafe struct CDALDriverMgr {
	public CDALDriver m_dbase;

	public static CDALDriverMgr* Create() {
		CDALDriverMgr* p = (CDALDriverMgr*)Module.MemAlloc((uint)sizeof(CDALDriverMgr));
		p->m_dbase.m_pszExtension = (sbyte*)Marshal.StringToHGlobalAnsi(".DBF");
		return p;
	}

	public static void Delete(CDALDriverMgr* p) {
		Marshal.FreeHGlobal((IntPtr)p->m_dbase.m_pszExtension);
		Module.MemFree(p);
	}

	public static CDALDriver* FindDriver(CDALDriverMgr* pMgr, sbyte* pszFile) {
		string file = Marshal.PtrToStringAnsi((IntPtr)pszFile) ?? "";
		return string.Compare(Path.GetExtension(file), Marshal.PtrToStringAnsi((IntPtr)pMgr->m_dbase.m_pszExtension), StringComparison.OrdinalIgnoreCase) == 0 ? &pMgr->m_dbase : null;
	}
}

public unsafe struct CDALContactDB {
	// table type, schema type, file suffix of each table, in the order of m_pLists and m_pSchemas
	static readonly int[] s_tables = { 100, 101, 103, 104, 106, 107 };
	static readonly int[] s_schemas = { 1, 2, 16, 4, 32, 64 };
	static readonly string[] s_suffixes = { "", "_ACTIVITY", "_GROUP", "_NOTE", "_SALES", "_DIRECTORY" };
	// Text in memory is in the form that Marshal.PtrToStringAnsi reads: UTF-8 under Mono, the ANSI code page on Windows.
	static readonly Encoding s_ansi = Type.GetType("Mono.Runtime") != null ? Encoding.UTF8 : Encoding.Default;

	public CDALDriver* m_pDriver;
	public CDALAppCallback* m_pCallback;
	public CFileSpec m_fsFile;
	public int m_bOpen;
	public int m_bLocked;
	public int m_bEditHistory;
	public int m_bCheckDuplicates;
	public CDALBaseList* m_pLists;
	public CDALSchema* m_pSchemas;
	public CDALSecurity* m_pSecurity;
	public int m_nPopups;
	public SPopupInfo* m_pPopups;
	public int* m_pPopupKeys;	// schema * 65536 + field id of each popup entry
	public void* m_pBlocks;	// every block the open database allocated, chained

	public static CDALContactDB* Create(CDALDriver* pDriver, CDALAppCallback* pCallback) {
		CDALContactDB* p = (CDALContactDB*)Module.MemAlloc((uint)sizeof(CDALContactDB));
		p->m_pDriver = pDriver;
		p->m_pCallback = pCallback;
		return p;
	}

	// Reads every file of the database; 0 when one is missing.
	public int Open(sbyte* pszFile) {
		string file = Marshal.PtrToStringAnsi((IntPtr)pszFile);
		string stem = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), Path.GetFileNameWithoutExtension(file));
		string[] extra = { "_FIELDS", "_POPUP", "_USERS", "_PREFS" };
		foreach (string suffix in s_suffixes.Concat(extra))
			if (!File.Exists(stem + suffix + ".DBF"))
				return 0;
		m_fsFile.m_pszPath = AllocString(file);

		List<Dictionary<string, string>> fields = CDbfFile.Read(stem + "_FIELDS.DBF");
		m_pSchemas = (CDALSchema*)Alloc(sizeof(CDALSchema) * s_schemas.Length);
		m_pLists = (CDALBaseList*)Alloc(sizeof(CDALBaseList) * s_tables.Length);
		for (int t = 0; t < s_tables.Length; t++) {
			CDALSchema* pSchema = &m_pSchemas[t];
			List<Dictionary<string, string>> own = fields.FindAll(f => Int(f["SCHEMA"]) == s_schemas[t]);
			pSchema->m_nSchema = s_schemas[t];
			pSchema->m_nFields = own.Count;
			pSchema->m_pFields = (CDALFieldInfo*)Alloc(sizeof(CDALFieldInfo) * own.Count);
			for (int i = 0; i < own.Count; i++) {
				pSchema->m_pFields[i].m_nId = Int(own[i]["ID"]);
				pSchema->m_pFields[i].m_nType = own[i]["TYPE"].Length > 0 ? own[i]["TYPE"][0] : 'C';
				pSchema->m_pFields[i].m_nValidation = Int(own[i]["VALID"]);
				pSchema->m_pFields[i].m_pszName = AllocString(own[i]["NAME"]);
			}
			LoadList(&m_pLists[t], s_tables[t], pSchema, CDbfFile.Read(stem + s_suffixes[t] + ".DBF"));
		}

		// each field's entries together, in the order of the popup file, as GetPopups hands them out
		List<Dictionary<string, string>> popups = CDbfFile.Read(stem + "_POPUP.DBF").OrderBy(p => Int(p["SCHEMA"]) * 65536 + Int(p["FIELD"])).ToList();
		m_nPopups = popups.Count;
		m_pPopups = (SPopupInfo*)Alloc(sizeof(SPopupInfo) * popups.Count);
		m_pPopupKeys = (int*)Alloc(sizeof(int) * popups.Count);
		for (int i = 0; i < popups.Count; i++) {
			m_pPopupKeys[i] = Int(popups[i]["SCHEMA"]) * 65536 + Int(popups[i]["FIELD"]);
			m_pPopups[i].nOrd = Int(popups[i]["ORD"]);
			CopyText(popups[i]["NAME"], m_pPopups[i].szName, 41);
			CopyText(popups[i]["DESC"], m_pPopups[i].szDesc, 259);
		}

		List<Dictionary<string, string>> users = CDbfFile.Read(stem + "_USERS.DBF");
		m_pSecurity = (CDALSecurity*)Alloc(sizeof(CDALSecurity));
		m_pSecurity->m_nUsers = users.Count;
		m_pSecurity->m_pUsers = (CDALUserInfo*)Alloc(sizeof(CDALUserInfo) * users.Count);
		for (int i = 0; i < users.Count; i++) {
			CDALUserInfo* pUser = &m_pSecurity->m_pUsers[i];
			pUser->m_id.m_pszId = AllocString(users[i]["ID"]);
			pUser->m_pszName = AllocString(users[i]["NAME"]);
			pUser->m_pszPassword = AllocString(users[i]["PASSWORD"]);
			pUser->m_nPrivilege = Int(users[i]["PRIVILEGE"]);
			pUser->m_bLogonEnabled = users[i]["LOGON"] == "T" ? 1 : 0;
		}

		foreach (Dictionary<string, string> prefs in CDbfFile.Read(stem + "_PREFS.DBF")) {
			m_bEditHistory = prefs["EDITHIST"] == "T" ? 1 : 0;
			m_bCheckDuplicates = prefs["CHECKDUP"] == "T" ? 1 : 0;
		}
		m_bOpen = 1;
		return 1;
	}

	public int Logon(string user, string password) { return m_pSecurity->Logon(user, password); }

	// Frees every block of the database and leaves it closed.
	public void Close() {
		Unlock();
		while (m_pBlocks != null) {
			void* pNext = *(void**)m_pBlocks;
			Marshal.FreeHGlobal((IntPtr)m_pBlocks);
			m_pBlocks = pNext;
		}
		m_pLists = null;
		m_pSchemas = null;
		m_pSecurity = null;
		m_nPopups = 0;
		m_bOpen = 0;
	}

	// Takes the database for this user alone through a lock file beside it; 0 when another holds it.
	public int Lock() {
		if (m_bOpen == 0)
			return 0;
		if (m_bLocked != 0)
			return 1;
		try {
			File.Open(LockFile(), FileMode.CreateNew).Dispose();
		}
		catch (IOException) {
			return 0;
		}
		m_bLocked = 1;
		return 1;
	}

	public int Unlock() {
		if (m_bLocked == 0)
			return 0;
		File.Delete(LockFile());
		m_bLocked = 0;
		return 1;
	}

	public int IsOpen() { return m_bOpen; }
	public CDALSecurity* GetSecurity() { return m_pSecurity; }

	public CDALSchema* GetSchema(int nSchemaType) {
		for (int t = 0; m_pSchemas != null && t < s_schemas.Length; t++)
			if (m_pSchemas[t].m_nSchema == nSchemaType)
				return &m_pSchemas[t];
		return null;
	}

	public CDALBaseList* GetList(int nTableType) {
		for (int t = 0; m_pLists != null && t < s_tables.Length; t++)
			if (m_pLists[t].m_nTable == nTableType)
				return &m_pLists[t];
		return null;
	}

	// The popup entries of one field, in the order of the popup file; their count in *pnCount.
	public SPopupInfo* GetPopups(int nSchemaType, int nFieldId, int* pnCount) {
		int nFirst = -1;
		*pnCount = 0;
		for (int i = 0; i < m_nPopups; i++)
			if (m_pPopupKeys[i] == nSchemaType * 65536 + nFieldId) {
				if (nFirst < 0)
					nFirst = i;
				(*pnCount)++;
			}
		return nFirst < 0 ? null : &m_pPopups[nFirst];
	}

	string LockFile() { return Path.ChangeExtension(m_fsFile.GetPath(), ".LCK"); }

	void LoadList(CDALBaseList* pList, int nTable, CDALSchema* pSchema, List<Dictionary<string, string>> rows) {
		pList->m_nTable = nTable;
		pList->m_nCount = rows.Count;
		pList->m_ppRecords = (CDALBaseData**)Alloc(sizeof(CDALBaseData*) * rows.Count);
		for (int r = 0; r < rows.Count; r++) {
			CDALBaseData* pRecord = (CDALBaseData*)Alloc(sizeof(CDALBaseData));
			pRecord->m_nFields = pSchema->m_nFields;
			pRecord->m_pFields = (CDALData*)Alloc(sizeof(CDALData) * pSchema->m_nFields);
			for (int i = 0; i < pSchema->m_nFields; i++) {
				string text;
				rows[r].TryGetValue("F" + pSchema->m_pFields[i].m_nId, out text);
				SetValue(&pRecord->m_pFields[i], pSchema->m_pFields[i].m_nId, pSchema->m_pFields[i].m_nType, text ?? "");
			}
			pList->m_ppRecords[r] = pRecord;
		}
	}

	void SetValue(CDALData* pData, int nFieldId, int nType, string text) {
		pData->m_nFieldId = nFieldId;
		pData->m_nType = nType;
		switch ((CDALData.DataType)nType) {
		case CDALData.DataType.Integer:
			pData->m_nValue = Int(text);
			break;
		case CDALData.DataType.Date:
		case CDALData.DataType.Time:
			CLocalTime* pTime = (CLocalTime*)Alloc(sizeof(CLocalTime));
			ParseTime(pTime, nType == (int)CDALData.DataType.Time ? "00000000" + text : text);
			pData->m_pValue = pTime;
			break;
		case CDALData.DataType.Phone:
			Match m = Regex.Match(text, @"^(?:\+(\d+)\s*)?(?:\((\d+)\)\s*)?(.*)$");
			CPhoneNumber* pPhone = (CPhoneNumber*)Alloc(sizeof(CPhoneNumber));
			pPhone->m_pszWhole = AllocString(text);
			pPhone->m_pszCountryCode = AllocString(m.Groups[1].Value);
			pPhone->m_pszAreaCode = AllocString(m.Groups[2].Value);
			pPhone->m_pszLocal = AllocString(m.Groups[3].Value);
			pPhone->m_nFormattingIndex = m.Groups[1].Success ? 1 : 0;
			pData->m_pValue = pPhone;
			break;
		case CDALData.DataType.UniqueId:
			CDALUniqueId* pId = (CDALUniqueId*)Alloc(sizeof(CDALUniqueId));
			pId->m_pszId = AllocString(text.PadRight(12).Substring(0, 12));
			pData->m_pValue = pId;
			break;
		case CDALData.DataType.Blob:
			CBlob* pBlob = (CBlob*)Alloc(sizeof(CBlob));
			if (text.Length > 0) {
				pBlob->m_pData = (byte*)AllocString(text);
				pBlob->m_nLength = s_ansi.GetByteCount(text);
			}
			pData->m_pValue = pBlob;
			break;
		case CDALData.DataType.Recurring:
			if (text.Length == 0)
				break;
			string[] parts = text.Split(',');
			CDALRecurringData* pRecur = (CDALRecurringData*)Alloc(sizeof(CDALRecurringData));
			pRecur->m_nType = Int(parts[0]);
			pRecur->m_nFrequency = (uint)Int(parts[1]);
			SetBits(&pRecur->m_days, 7, Int(parts[2]));
			SetBits(&pRecur->m_weeks, 5, Int(parts[3]));
			pData->m_pValue = pRecur;
			break;
		default:	// text and currency
			pData->m_pValue = AllocString(text);
			break;
		}
	}

	void SetBits(CBitArray* pBits, int nBits, int nMask) {
		pBits->numBits = nBits;
		pBits->pvBits = (uint*)Alloc(sizeof(uint));
		*pBits->pvBits = (uint)nMask;
	}

	static void ParseTime(CLocalTime* pTime, string text) {
		if (text.Trim('0').Length == 0 && text.Length <= 8)
			return;
		pTime->IsDefined = 1;
		pTime->IsTimeless = text.Length == 8 ? 1 : 0;
		pTime->Year = Int(text.Substring(0, 4));
		pTime->Month = Int(text.Substring(4, 2));
		pTime->Day = Int(text.Substring(6, 2));
		if (pTime->Year > 0)
			pTime->DayOfWeek = (int)new DateTime(pTime->Year, pTime->Month, pTime->Day).DayOfWeek;
		if (text.Length >= 14) {
			pTime->Hours = Int(text.Substring(8, 2));
			pTime->Minutes = Int(text.Substring(10, 2));
			pTime->Seconds = Int(text.Substring(12, 2));
		}
	}

	static int Int(string text) {
		int n;
		int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		return n;
	}

	static void CopyText(string text, sbyte* pDest, int nSize) {
		byte[] bytes = s_ansi.GetBytes(text);
		for (int i = 0; i < bytes.Length && i < nSize - 1; i++)
			pDest[i] = (sbyte)bytes[i];
	}

	sbyte* AllocString(string text) {
		byte[] bytes = s_ansi.GetBytes(text);
		sbyte* p = (sbyte*)Alloc(bytes.Length + 1);
		Marshal.Copy(bytes, 0, (IntPtr)p, bytes.Length);
		return p;
	}

	// A zeroed block chained to the database, freed by Close.
	void* Alloc(int nSize) {
		byte* p = (byte*)Marshal.AllocHGlobal(nSize + 16);
		Module.memset(p, 0, (uint)(nSize + 16));
		*(void**)p = m_pBlocks;
		m_pBlocks = p;
		return p + 16;
	}
}

namespace AdalWrapper
{
	// The application callback the wrapper hands the database.
	public unsafe struct MercuryCallback {
		public void* m_pVtbl;
		public CString* pCString;
		public sbyte bQuitSignal;
	}

	public struct CString { }
}

internal partial class Module
{
	public static unsafe void* MemAlloc(uint nSize) {
		void* p = (void*)Marshal.AllocHGlobal((int)nSize);
		memset(p, 0, nSize);
		return p;
	}

	public static unsafe void MemFree(void* p) { Marshal.FreeHGlobal((IntPtr)p); }

	public static unsafe int M_DALContactDB_IsOpen(CDALContactDB* pdb) { return pdb == null ? 0 : pdb->IsOpen(); }
	public static unsafe int M_DALContactDB_Lock(CDALContactDB* pdb) { return pdb == null ? 0 : pdb->Lock(); }
	public static unsafe int M_DALContactDB_Unlock(CDALContactDB* pdb) { return pdb == null ? 0 : pdb->Unlock(); }
	public static unsafe int M_DALContactDB_IsEditHistory(CDALContactDB* pdb) { return pdb == null ? 0 : pdb->m_bEditHistory; }
	public static unsafe int M_DALContactDB_IsCheckDuplicates(CDALContactDB* pdb) { return pdb == null ? 0 : pdb->m_bCheckDuplicates; }
	public static unsafe CDALSchema* M_DALContactDB_schema(CDALContactDB* pdb, int nSchemaType) { return pdb->GetSchema(nSchemaType); }
	public static unsafe CDALBaseList* M_DALContactDB_list(CDALContactDB* pdb, int nTableType) { return pdb == null ? null : pdb->GetList(nTableType); }
	public static unsafe SPopupInfo* M_DALContactDB_GetPopups(CDALContactDB* pdb, int nSchemaType, int nFieldId, int* pnCount) { *pnCount = 0; return pdb == null ? null : pdb->GetPopups(nSchemaType, nFieldId, pnCount); }

	public static unsafe int M_DALBaseList_HitTop(CDALBaseList* pList) { pList->HitTop(); return 0; }
	public static unsafe int M_DALBaseList_HitBottom(CDALBaseList* pList) { pList->HitBottom(); return 0; }
	public static unsafe int M_DALBaseList_GetCount(CDALBaseList* pList) { return pList->GetCount(); }
	public static unsafe int M_DALBaseList_SetPos(CDALBaseList* pList, int nDown) { return pList->Down(nDown); }
	public static unsafe int M_DALBaseList_AtTop(CDALBaseList* pList, int nUp) { return pList->Up(nUp); }
	// Status 0 is the number of records of the table.
	public static unsafe int M_DALBaseList_GetPosStatus(CDALBaseList* pList, int nStatus) { return pList->m_nCount; }

	public static unsafe int M_DALSchema_Length(CDALSchema* pSchema) { return pSchema->Length(); }
	public static unsafe int M_DALSchema_GetFieldId(CDALSchema* pSchema, int nPos) { return pSchema->GetFieldId(nPos); }
}
