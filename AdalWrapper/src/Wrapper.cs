using System;
using System.Runtime.InteropServices;
using static Module;

namespace AdalWrapper
{
public partial class MCDALUserInfo {
	public unsafe void CopyFrom(CDALUserInfo* ptr) {
		// A null pointer leaves every field as it was.
		if (ptr == null)
			return;

		// PtrToStringAnsi gives null for a null pointer, so a record without a name or password
		// yields null.
		m_psName = Marshal.PtrToStringAnsi((IntPtr)ptr->m_pszName);
		m_psPass = Marshal.PtrToStringAnsi((IntPtr)ptr->m_pszPassword);
		// This always copies 12 bytes, so m_pszId must hold at least that many.
		memcpy(m_pszId, ptr->m_id.GetId(), 12);
		m_nPriv = ptr->m_nPrivilege;
		// Any nonzero C BOOL counts as true.
		m_bLocalAccess = (ptr->m_bLogonEnabled != 0) ? true : false;
	}
}; // class MCDALUserInfo

public partial class MCDALContactDB {
	public unsafe MCDALContactDB() {
		m_bLocked = 0;
		m_pDALDriverMgr = CDALDriverMgr.Create();
		// The block is freed in Dispose. Open passes it to the database as its app callback, so it
		// must outlive every open database.
		m_pcoCallback = (MercuryCallback*)MemAlloc((uint)sizeof(MercuryCallback));
	}

	public unsafe void SetName(string dbfFile) {
		if (m_pcszDBFile != null)
			MemFree(m_pcszDBFile);
		// The previous name is freed first, so calling SetName again does not keep the old copy.
		m_pcszDBFile = (sbyte*)Marshal.StringToHGlobalAnsi(dbfFile);
	}

	// Opens the named database and logs the user on: MissingFilesException when one of its files
	// is missing, InvalidLoginException for an unknown user or a wrong password.
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool Open(string user, string passwd) {
		// Without a name, or when no driver accepts the file, Open returns false rather than
		// throwing.
		if (m_pcszDBFile == null)
			return false;
		m_pDALDriver = CDALDriverMgr.FindDriver(m_pDALDriverMgr, m_pcszDBFile);
		if (m_pDALDriver == null)
			return false;

		// These are stored before the logon and stay set even when it fails.
		m_psUsername = user;
		m_psPasswd = passwd;
		m_pDALContactDB = CDALContactDB.Create(m_pDALDriver, (CDALAppCallback*)m_pcoCallback);
		if (m_pDALContactDB->Open(m_pcszDBFile) == 0) {
			string file = Marshal.PtrToStringAnsi((IntPtr)m_pcszDBFile);
			// Close runs before each throw, so a failed Open leaves no database object and no
			// driver behind.
			Close();
			throw new MissingFilesException(file);
		}
		if (m_pDALContactDB->Logon(user, passwd) == 0) {
			Close();
			throw new InvalidLoginException(user);
		}
		// The validation callback is optional. When it is set and returns false, the database is
		// closed and false is returned with no exception.
		if (m_pfnValUser != null && !m_pfnValUser()) {
			Close();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Close can run more than once: later calls only reset the lock flag and the driver.
	/// </summary>
	public unsafe void Close() {
		if (m_pDALContactDB != null) {
			m_pDALContactDB->Close();
			MemFree(m_pDALContactDB);
			m_pDALContactDB = null;
		}
		m_bLocked = 0;
		m_pDALDriver = null;
	}

	protected virtual unsafe void Dispose(bool disposing) {
		// Close runs before the manager is deleted, because the open database came from a driver
		// the manager returned. Native memory is freed whatever the value of disposing.
		Close();
		if (m_pDALDriverMgr != null) {
			CDALDriverMgr.Delete(m_pDALDriverMgr);
			m_pDALDriverMgr = null;
		}
		if (m_pcoCallback != null) {
			MemFree(m_pcoCallback);
			m_pcoCallback = null;
		}
		if (m_pcszDBFile != null) {
			MemFree(m_pcszDBFile);
			m_pcszDBFile = null;
		}
	}
}; // class MCDALContactDB

public abstract partial class MTable {
	// Binds the table to its list in the open database.
	protected unsafe CDALBaseList* Bind(MCDALContactDB database) {
		CDALBaseList* pList = M_DALContactDB_list(database.GetContactDB(), TableType);
		Init(database.GetContactDB(), pList);
		return pList;
	}

	protected unsafe void ResetRecord() {
		m_pNewRecord = null;
		m_bModeAdd = false;
		m_bModeEdit = false;
	}

	// The value of a field of the current record, as the managed type of its data: string, int,
	// DateTime (null when empty), TimeSpan, MCPhoneNumber, MCurrency, MCDALUniqueId, MCBlob or
	// MCRecurData; null for a field the record does not have.
	public unsafe Object GetData(int nFieldId) {
		CDALBaseData* pRecord;
		CDALData* pData;

		// In add mode the unsaved new record is read; otherwise element 0 of the list, the current
		// record.
		if (IsModeAdd)
			pRecord = (CDALBaseData*)m_pNewRecord;
		else
			pRecord = (m_pList == null) ? null : m_pList->Get(0);
		pData = (pRecord == null) ? null : pRecord->Find(nFieldId);
		if (pData == null)
			return null;

		switch (pData->GetDataType()) {
		case CDALData.DataType.Integer:
			return pData->GetInteger();
		case CDALData.DataType.Date:
			bool bEmpty;
			DateTime dt = LocalTime2DateTime(pData->GetDate(), &bEmpty);
			// An empty date comes back as null, not as a default DateTime.
			return bEmpty ? null : (Object)dt;
		case CDALData.DataType.Time:
			return LocalTime2TimeOnly(pData->GetDate());
		case CDALData.DataType.Phone:
			MCPhoneNumber phone = new MCPhoneNumber();
			phone.CopyFrom(pData->GetPhoneNumber());
			return phone;
		case CDALData.DataType.Currency:
			MCurrency currency = new MCurrency();
			currency.CopyFrom(pData->GetString());
			return currency;
		case CDALData.DataType.UniqueId:
			MCDALUniqueId id = new MCDALUniqueId();
			id.CopyFrom(pData->GetUniqueId());
			return id;
		case CDALData.DataType.Blob:
			MCBlob blob = new MCBlob();
			blob.CopyFrom(pData->GetBlob());
			return blob;
		case CDALData.DataType.Recurring:
			// Missing recurrence data gives null rather than an empty MCRecurData.
			if (pData->GetRecurringData() == null)
				return null;
			MCRecurData recur = new MCRecurData();
			recur.CopyFrom(pData->GetRecurringData());
			recur.SetRecurring(true);
			return recur;
		default:
			// Any other type, strings among them, is read as ANSI text.
			return Marshal.PtrToStringAnsi((IntPtr)pData->GetString());
		}
	}

	// The entries of a field's popup list from the entry nFirst on, as MCPopupInfo.
	public unsafe Array GetPopupList(short nFieldId, int nFirst) {
		int nCount;
		SPopupInfo* pInfo = M_DALContactDB_GetPopups(m_pdb, SchemaType, nFieldId, &nCount);
		// An nFirst past the end is clamped, so the array is empty rather than of negative length:
		// nCount 5 with nFirst 7 gives length 0.
		if (nFirst > nCount)
			nFirst = nCount;

		Array list = Array.CreateInstance(typeof(MCPopupInfo), nCount - nFirst);
		for (int i = nFirst; i < nCount; i++) {
			MCPopupInfo info = new MCPopupInfo();
			info.CopyFrom(&pInfo[i]);
			list.SetValue(info, i - nFirst);
		}
		return list;
	}
}; // class MTable

public partial class Contact {
	public unsafe Contact(MCDALContactDB database) { m_pList = (CDALContactList*)Bind(database); }
}

public partial class Activity {
	public unsafe Activity(MCDALContactDB database) { m_pList = (CDALActivityList*)Bind(database); }
}

public partial class Group {
	public unsafe Group(MCDALContactDB database) { m_pList = (CDALGroupList*)Bind(database); }
}

public partial class Sales {
	public unsafe Sales(MCDALContactDB database) { m_pList = (CDALSalesList*)Bind(database); }
}

public partial class Directory {
	public unsafe Directory(MCDALContactDB database) { m_pList = (CDALDirectoryList*)Bind(database); }
}

public partial class NoteHistory {
	public unsafe NoteHistory(MCDALContactDB database) { m_pList = (CDALNoteHistoryList*)Bind(database); }

	public unsafe NoteHistory.Type GetNHType() {
		int nType;

		if (IsModeAdd)
			nType = CDALNoteHistory.GetNHType((CDALNoteHistory*)m_pNewRecord);
		else
			nType = CDALNoteHistory.GetNHType((CDALNoteHistory*)m_pList->Get(0));
		return (NoteHistory.Type)nType;
	}
}

public partial class Fields {
	public unsafe CDALFieldInfo* GetValidFieldInfo(Int16 nId) {
		// This returns null when the invariant fails, and otherwise the schema's info for nId.
		return invariant() ? m_pSchema->GetFieldInfo(nId) : null;
	}
}

public partial class AField {
	public unsafe string GetName() {
		return (m_pFInfo == null) ? null : Marshal.PtrToStringAnsi((IntPtr)m_pFInfo->GetName());
	}

	public unsafe int get_Validation() {
		// A field without info reports Validation.None.
		return (m_pFInfo == null) ? (int)Validation.None : m_pFInfo->GetValidation();
	}
}

public partial class MCRecurData {
	public unsafe bool IsCustom(CDALRecurringData* pData) {
		return pData->IsCustom() != 0;
	}

	public unsafe void GetRecurFrequency(CDALRecurringData* pData) {
		iRecurFreq = (int)pData->GetFrequency();
	}

	public unsafe void GetRecurDays(CDALRecurringData* pData) {
		iDaysOfWeek = pData->GetDays();
		iWeeksOfMonth = pData->GetWeeks();
	}
}
}
