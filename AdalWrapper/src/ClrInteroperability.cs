/*
 * Copies native records, reached through pointers, into managed wrapper objects. The CopyFrom
 * methods read a native struct or buffer and keep their own copy, either in managed fields or in
 * memory taken from MemAlloc. The getters then turn that copy into strings, bytes, decimals or
 * dates. MCDALContactDB holds the native driver manager, driver and database pointers and forwards
 * open, lock and status queries to native calls. MTable drives a native list cursor: Init stores
 * the database and list pointers, the DB setter loads the schema chosen by the subclass's
 * SchemaType, and the Move methods keep a 1-based index plus BOF/EOF flags.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using static Module;

namespace AdalWrapper
{
	public partial class MCLocalTime {
  public int Year;
  public int Month;
  public int Day;
  public int DayOfWeek;
  public int Hours;
  public int Minutes;
  public int Seconds;
  public int Milliseconds;
  public bool IsTimeless;
  public bool IsDefined;

  public MCLocalTime() {
	Year = 0;
	Month = 0;
	Day = 0;
	DayOfWeek = 0;
	Hours = 0;
	Minutes = 0;
	Seconds = 0;
	IsTimeless = false;
	IsDefined = false;
  }
  /// <summary>
  /// A null pointer leaves the current values untouched. The native flags are integers, so any
  /// nonzero value becomes true.
  /// </summary>
  public unsafe void CopyFrom(CLocalTime* ptr)
  {
	  if (ptr==null)
		return;

	  Year = ptr->Year;
	  Month = ptr->Month;
	  Day = ptr->Day;
	  DayOfWeek = ptr->DayOfWeek;
	  Hours = ptr->Hours;
	  Minutes = ptr->Minutes;
	  Seconds = ptr->Seconds;
	  IsTimeless = (ptr->IsTimeless !=0)?true:false;
	  IsDefined = (ptr->IsDefined !=0)?true:false;
  }

  /// <summary>
  /// Only stops finalization of this object; it frees nothing.
  /// </summary>
  public void __dtor() {
	GC.SuppressFinalize(this);
  }
}; // class MCLocalTime

public partial class MCPhoneNumber {
	/// <summary>
	/// Buffers from the constructor are 20 bytes for the local part and 5 each for the area and
	/// country codes. m_pszNumber is instead resized by every CopyFrom.
	/// </summary>
	private unsafe sbyte* m_pszLocal;  /* really only the 19 visible chars*/
	private unsafe sbyte* m_pszAreaCode;
	private unsafe sbyte* m_pszCountryCode;
	private unsafe sbyte* m_pszNumber;
	private int   m_nFormattingIndex;

	public unsafe MCPhoneNumber() {
		m_pszLocal = null;
		m_pszAreaCode = null;
		m_pszCountryCode = null;
		m_pszNumber = null;
		m_nFormattingIndex = 0;

		m_pszLocal = (sbyte*)MemAlloc(20);
		m_pszAreaCode = (sbyte*)MemAlloc(5);
		m_pszCountryCode = (sbyte*)MemAlloc(5);
	} //	MCPhoneNumber
	public unsafe void CopyFrom(CPhoneNumber* ptr) {
		int strSize;
		if (ptr==null)
		  return;

		// Sizes the whole-number buffer from the source: a 12-character number gets 13 zeroed
		// bytes, so the copy ends with a terminator. Any earlier buffer is freed first.
		strSize = (int)strlen(ptr->GetWhole(0));
		if (m_pszNumber != null)
		  MemFree(m_pszNumber);
		m_pszNumber = (sbyte*)MemAlloc((uint)(strSize+1));
		memset (m_pszNumber, 0, (uint)(strSize+1));
		strcpy (m_pszNumber, ptr->GetWhole(0));
		// The copy counts 19, 4 and 4 are one less than the buffer sizes 20, 5 and 5, so no copy
		// reaches a buffer's last byte.
		strncpy (m_pszLocal, ptr->GetLocal(0), 19);
		strncpy (m_pszAreaCode, ptr->GetAreaCode(1), 4);
		strncpy (m_pszCountryCode, ptr->GetCountryCode(1), 4);
		m_nFormattingIndex = ptr->GetFormattingIndex();
	}
	public unsafe string LocalPhone {
	  get {
		// Validation rewrites the stored buffer in place before it is read, so this read and every
		// later one return only ASCII letters and digits.
		ValidateAlphaNumeric(m_pszLocal, 20);
		unsafe {
		  return Marshal.PtrToStringAnsi((IntPtr)m_pszLocal);
		}
	  }
	}

	public unsafe string AreaCode {
		get {
		  ValidateAlphaNumeric(m_pszAreaCode, 5);
		  unsafe {
			return Marshal.PtrToStringAnsi((IntPtr)m_pszAreaCode);
		  }
		}
	}

	public unsafe string CountryCode {
		get {
		  ValidateAlphaNumeric(m_pszCountryCode, 5);
		  unsafe {
			return Marshal.PtrToStringAnsi((IntPtr)m_pszCountryCode);
		  }
		}
	}

	public int FormattingIndex {
		get {
		  return m_nFormattingIndex;
		}
	}

 	/// <summary>
 	/// Returns the whole number exactly as copied, without the filtering applied to the parts.
 	/// </summary>
 	public override unsafe string ToString() {
		return Marshal.PtrToStringAnsi((IntPtr)m_pszNumber);
	} // ToString

  /// <summary>
  /// Looks at no more than nMaxLen characters. It copies them to a scratch buffer, zeroes them in
  /// the original, then writes the kept characters back from the start. For example, "555-1234" has
  /// length 8: the seven digits land at positions 0–6 and position 7 stays zero, giving "5551234".
  /// </summary>
  protected unsafe void ValidateAlphaNumeric(sbyte* bufferToValidate, int nMaxLen)
  {
	int count, dstLength;
	sbyte* pchBuf;

	if (bufferToValidate==null)
	{
	  return;
	}
	unsafe {
	  dstLength = (int)strlen(bufferToValidate);
	}
	if (dstLength > nMaxLen)
	  dstLength = nMaxLen;

	unsafe {
	  pchBuf = (sbyte*)MemAlloc((uint)(dstLength+1));
	  memset(pchBuf, 0, (uint)(dstLength+1));
	  strncpy(pchBuf, bufferToValidate, (uint)dstLength);

	  memset(bufferToValidate, 0, (uint)dstLength);

	  int j = 0;
	  for (count = 0; count < dstLength; count++)
	  {
		if ((pchBuf[count] >= '0' && pchBuf[count] <= '9') || 
			(pchBuf[count] >= 'A' && pchBuf[count] <= 'Z') || 
			(pchBuf[count] >= 'a' && pchBuf[count] <= 'z') )	
		{
		  bufferToValidate[j] = pchBuf[count];
		  j++;
		}
	  }
	  MemFree(pchBuf);
	}
  } // ValidateAlphaNumeric

  public void __dtor() {
	GC.SuppressFinalize(this);
  }
}; // class MCPhoneNumber

public partial class MCDALUniqueId {
  /// <summary>
  /// 13 bytes: a 12-byte identifier plus the terminator that CopyFrom writes.
  /// </summary>
  private unsafe sbyte* m_pszId;

  public unsafe MCDALUniqueId() {
    m_pszId = (sbyte*)MemAlloc(13);
  }
  public unsafe void CopyFrom(CDALUniqueId* ptr) {
	sbyte *cptr;
    if (ptr==null)
		return;

	// Exactly 12 bytes are copied, whatever they hold. A null id leaves the previous contents in
	// place.
	cptr = ptr->GetId();
	  if (cptr!=null)
	  {
		memcpy (m_pszId, cptr, 12);
		m_pszId[12] = (sbyte)'\0';
	  }
  }
  public override unsafe string ToString() {
		if (m_pszId!=null)
		{
		  // Reads a fixed 12 bytes rather than stopping at a terminator.
		  return Marshal.PtrToStringAnsi((IntPtr)m_pszId, 12);
		}
		return null;
  } // ToString

  public unsafe byte[] ToByteArray() {
		byte[] btyeRef=null;
		if (m_pszId!=null)
		{
		  btyeRef = new byte[12];
		  btyeRef.Initialize();
		  for (sbyte i =0 ; i<12;i++)
			btyeRef[i] = (byte)m_pszId[i];
		  return btyeRef;
		}
		return null;
  } // ToByteArray

    public void __dtor()
    {
        GC.SuppressFinalize(this);
    }
}; // class MCDALUniqueId

public partial class MCurrency {
  private decimal m_decData;
  private bool m_bValid;

  /// <summary>
  /// Skips one leading '$' and parses with the fixed culture LCID 1033, so the result does not
  /// depend on the machine's locale. Text that fails to parse sets the value to 0 and the valid
  /// flag to false, which IsNull then reports. Only FormatException is caught, so an
  /// OverflowException from Decimal.Parse reaches the caller. Null input keeps the previous state.
  /// </summary>
  public unsafe void CopyFrom(sbyte* ptr) {
    CultureInfo culture;

    if (ptr==null)
      return;

    if (*ptr=='$')
      ptr++;
    try
    {
      culture = new CultureInfo(1033);
      m_decData = Decimal.Parse(new string(ptr), culture);
      m_bValid = true;
    }
    catch(FormatException)
    {
      m_decData = 0;
      m_bValid = false;
    }
  } // CopyFrom

  public override String ToString() {
    // Formats with the current culture, unlike the fixed culture used in parsing.
    return m_decData.ToString();
  } // ToString

  public decimal ToDecimal() {
    return m_decData;
  } //ToDecimal

  /**
  * IsNull
  * Logical NULL value test.
  *
  * @return TRUE if NULL.
  */
  public bool IsNull {
	// U1 marshals the bool as a single byte.
	[return: MarshalAs(UnmanagedType.U1)]
	get {return !m_bValid ? true : false;}
  }

	public void __dtor() {
		GC.SuppressFinalize(this);
	}
}; // class MCurrency

public partial class MCBlob {
  private unsafe sbyte* m_pszData;
  private int m_nLen;

	public unsafe MCBlob() {
		m_pszData = null;
		m_nLen = 0;
	} //	MCBlob
	/// <summary>
	/// The old buffer is freed and the length reset before reading. A source with a null base
	/// buffer therefore leaves the blob empty, with null data and zero length. m_nLen is set only
	/// when allocation succeeds.
	/// </summary>
	public unsafe void CopyFrom(CBlob* ptr) {
	  byte*     pBin;
	  if (ptr == null)
		return;

		if (m_pszData != null)
		{
		MemFree(m_pszData);
			m_pszData = null;
			m_nLen = 0;
		}
	  pBin = ptr->GetBaseBuffer();
	  int sizeofData = ptr->GetLength();

		if (pBin != null)
		{
		  m_pszData = (sbyte*)MemAlloc((uint)sizeofData);
		  if (m_pszData != null)
		  {
			m_nLen = sizeofData;
			memcpy (m_pszData, pBin, (uint)sizeofData);
		  }
		}
	}

 	public override unsafe string ToString() {
		if (m_pszData!=null)
		{
		  // Reads exactly m_nLen bytes as ANSI text.
		  return Marshal.PtrToStringAnsi((IntPtr)m_pszData, m_nLen);
		}
		return null;
	} // ToString


  public void __dtor() {
	GC.SuppressFinalize(this);
  }
}; // class MCBlob

public partial class MCPopupInfo {
  private int m_nOrd;
  private string m_psName;
  private string m_psDesc;

  public MCPopupInfo() {
	// -1 marks an ordinal that has not been copied.
	m_nOrd = -1;
	m_psName = null;
	m_psDesc = null;
  } //	MCPopupInfo

  public unsafe void CopyFrom(SPopupInfo* ptr) {
	// Reads the native struct by byte offset rather than by field. If IsBadReadPtr reports the 304
	// bytes at ptr unreadable, the fields stay unchanged. Otherwise the int at offset 0 becomes
	// the ordinal, and the ANSI strings at offsets 4 and 45 become the name and description.
	if (IsBadReadPtr(ptr, 304) != 0)
	  return;

	m_nOrd =  *(int*)ptr;

	IntPtr ptrTemp;
	ptrTemp = (IntPtr)((byte*)ptr + 4);
	m_psName = Marshal.PtrToStringAnsi(ptrTemp);
	ptrTemp = (IntPtr)((byte*)ptr + 45);
	m_psDesc = Marshal.PtrToStringAnsi(ptrTemp);
  }

	public int Ordinal {
	  get {
		return m_nOrd;
	  }
	}

	public string Name {
	  get {
	  return m_psName;
	}
  }

	public string Description {
	  get {
	  return m_psDesc;
	}
  }


  public void __dtor() {
	GC.SuppressFinalize(this);
  }
}; // class MCPopupInfo

public partial class MCDALUserInfo {
  private string m_psName;
  private string m_psPass;
  private unsafe sbyte* m_pszId;
  private int m_nPriv;
  private bool m_bLocalAccess;

	public enum PrivilegeType {
	  Admin = 2,
	  Update = 1,
	  Browse = 0
	}

	public unsafe MCDALUserInfo() : base() {
		m_psName = null;
		m_psPass = null;
		m_pszId = null;
		m_nPriv = 0;
		m_pszId = (sbyte*)MemAlloc(13);
	}

  /// <summary>
  /// Copies the first 12 bytes of the 13-byte id buffer into a new array.
  /// </summary>
  public unsafe byte[] GetRecordID() {
		byte[] btyeRef=null;
		if (m_pszId!=null)
		{
		  btyeRef = new byte[12];
		  btyeRef.Initialize();
		  for (sbyte i =0 ; i<12;i++)
			btyeRef[i] = (byte)m_pszId[i];
		  return btyeRef;
		}
		return null;
  } // GetRecordID

	public string Name {
	  get {
		return m_psName;
	  }
	}

	public string Password {
	  get {
		return m_psPass;
	  }
	}

	public int Privilege {
	  get {
		return m_nPriv;
	  }
	} // Privilege

	public bool IsLogonEnabled {
	  [return: MarshalAs(UnmanagedType.U1)]
	  get {
		return m_bLocalAccess;
	  }
	}

  public void __dtor() {
	GC.SuppressFinalize(this);
  }
}; // class MCDALUserInfo

 // MCDALContactDB
public partial class MCDALContactDB : IDisposable {
	/// <summary>
	/// The raw integer result of the last native Lock call; zero means not locked.
	/// </summary>
	private int m_bLocked;
  private bool m_bMultiUser;
  private unsafe CDALDriverMgr* m_pDALDriverMgr;
  private unsafe CDALDriver* m_pDALDriver;
  private unsafe CDALContactDB* m_pDALContactDB;
  private unsafe sbyte *m_pcszDBFile;
  private string m_psActPath;
  private string m_psUsername;
  private string m_psPasswd;
  private unsafe MercuryCallback *m_pcoCallback;

	private FnValidateUser m_pfnValUser;

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool Open(string dbfFile, string user, string passwd) {
	  if (m_pDALDriverMgr == null)
		return false;

	  unsafe {
		if (m_pDALDriver != null)
		  Close();
	  } // unsafe {

	  SetName(dbfFile);

	  return Open(user, passwd);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool Lock() {
	  m_bLocked = M_DALContactDB_Lock(m_pDALContactDB);
	  return (m_bLocked == 0) ? false : true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool Unlock() {
	  // The lock flag is cleared only when the native unlock reports success.
	  if (M_DALContactDB_Unlock(m_pDALContactDB) == 0)
		return false;
	  m_bLocked = 0;
	  return true;
	}

    public virtual void Dispose() {
      Dispose(true);
    }

	public void SetFnValidateUser(FnValidateUser pfn) {
	  m_pfnValUser = pfn;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual unsafe bool invariant() {
	  if (m_pDALContactDB==null || m_pDALDriverMgr==null)
		return false;
	  else
		return true;
	} // invariant

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsOpen() {
	  if (invariant()==false)
		return false;
	  unsafe {
		return (M_DALContactDB_IsOpen(m_pDALContactDB) == 0) ?  false : true;
	  }
	} // IsOpen


  public unsafe CDALContactDB* GetContactDB()
  {
	return m_pDALContactDB;
  }

	public string ActPath {
	  get {
		return m_psActPath;
	  }

	  set {
		m_psActPath = value;
	  }
	}

	public string Username {
	  get {
		return m_psUsername;
	  }

	  set {
		m_psUsername = value;
	  }
	}
	public string Password {
	  get {
	  return m_psPasswd;
	}

	set {
	  m_psPasswd = value;
	}
  }

	public unsafe bool IsDriverFound {
	  [return: MarshalAs(UnmanagedType.U1)]
	  get {
		// Reports only that a driver pointer is held, not that the database is open.
		return (m_pDALDriver == (CDALDriver*)(0)) ? false : true;
	  }
	}

	public bool IsLocked {
	  [return: MarshalAs(UnmanagedType.U1)]
	  get {
		return m_bLocked == 0 ? false : true;
	  }
	}

	public unsafe bool IsEditHistory {
	  [return: MarshalAs(UnmanagedType.U1)]
	  get {
		return M_DALContactDB_IsEditHistory(m_pDALContactDB) == 0 ? false : true;
	  }
	} // IsEditHistory

	public unsafe bool IsCheckDuplicates {
	  [return: MarshalAs(UnmanagedType.U1)]
	  get {
		return M_DALContactDB_IsCheckDuplicates(m_pDALContactDB) == 0 ? false : true;
	  }
	}

    public void __dtor()
    {
        // Unlike the other wrappers, this also runs Dispose(true).
        GC.SuppressFinalize(this);
        Dispose(true);
    }
}; // class MCDALContactDB

public abstract partial class MTable {
  /// <summary>
  /// m_nIndex is the 1-based current record, and 0 for an empty list. The list pointer here is the
  /// one given to Init, while invariant asks the subclass through GetBaseList.
  /// </summary>
  protected unsafe void* m_pNewRecord;
  private unsafe CDALContactDB* m_pdb;
  private unsafe CDALBaseList* m_pList;
  private unsafe CDALSchema* m_pSchema;
  private int m_nIndex;
  private bool m_bof;
  private bool m_eof;
  private bool m_bModeAdd;
  private bool m_bModeEdit;
  private bool m_bOpen;

  protected abstract unsafe CDALBaseList* GetBaseList();

  public unsafe MTable() : base() {
	  m_pNewRecord	= null;
	  m_pdb		= null;
	  m_pList		= null;
	  m_pSchema	= null;
	  m_nIndex	= 0;
	  m_bof		= false;
	  m_eof		= false;
	  m_bModeAdd		= false;
	  m_bModeEdit		= false;
	  m_bOpen		= false;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual unsafe bool invariant() {
	if (m_pdb==null || GetBaseList()==null)
	  return false;
	else
	  return true;
  }

  /// <summary>
  /// Goes to the top of the list and always sets BOF. An empty list gets index 0 and EOF. A count
  /// of 1 gets index 1, with EOF set only if RecordCount exceeds 1. A negative HitTop result
  /// returns before any flag changes.
  /// </summary>
  public unsafe void MoveFirst() {
  if (invariant()==false)
	return;

	ResetRecord();
	unsafe {
	  if (M_DALBaseList_HitTop(m_pList) < 0)
		return;
	}
	unsafe {
	  switch (M_DALBaseList_GetCount(m_pList))
	  {
	  case 0:
		  m_bof = true;
		  m_nIndex = 0;
		  m_eof = true;
		  break;
	  case 1:
		  m_bof = true;
		  if (RecordCount > 1)
			m_eof = true;
		else 
		  m_eof = false;
			 m_nIndex = 1;
		  break;
	  default:
		m_bof = true;
		m_eof = false;
		m_nIndex = 1;
		break;

	  }
	}
  } // MoveFirst

  /// <summary>
  /// A count of 1 sets EOF and stays put; a count of 0 does nothing. Otherwise SetPos is called
  /// with 1, and only a return of 1 advances the index and clears BOF. A NullReferenceException
  /// leaves ret at 0, so the cursor does not move.
  /// </summary>
  public unsafe void MoveNext() {
	int ret=0;
	ResetRecord();
	unsafe {
	  if (M_DALBaseList_GetCount(m_pList) == 1)
		m_eof = true;
	  if (M_DALBaseList_GetCount(m_pList) <= 1)
		return;    
	  else
	  {
		try
		{
		  ret = M_DALBaseList_SetPos(m_pList, 1);
		}
		catch (System.NullReferenceException)
		{
		}
		if (ret !=1)
		  return;
	  }
	  m_nIndex++;
	  m_bof = false;
	}
  } // MoveNext

  public unsafe void MovePrevious() {
	ResetRecord();
	// At index 0 or 1, CheckBOF settles BOF before any step back is tried.
	if (m_nIndex < 2)
	  CheckBOF();
	unsafe {
	  if (M_DALBaseList_GetCount(m_pList) < 1 || m_bof)
		return ;

	  if (M_DALBaseList_AtTop(m_pList, 1) == 1)
	  {
		m_eof = false;
		m_nIndex--;
	  }
   
	}
  } // MovePrevious

  /// <summary>
  /// Goes to the bottom of the list and calls SetPos with count-1 when the count exceeds 1. It then
  /// sets EOF, takes the index from the position status, and lets CheckBOF settle BOF.
  /// </summary>
  public unsafe void MoveLast() {
  if (invariant() == false)
	return;
	int count;

	ResetRecord();
	unsafe {
	  if (M_DALBaseList_HitBottom(m_pList) < 0)
		return;

	  count = M_DALBaseList_GetCount(m_pList);
	  if (count >  1)
		M_DALBaseList_SetPos(m_pList, count-1); 
	}
		m_eof = true;
	unsafe {
	  m_nIndex = M_DALBaseList_GetPosStatus(m_pList, 0);
	}
		CheckBOF();
  } //MoveLast

  protected void Close() {
	m_bOpen = false;
  } // Close

  /// <summary>
  /// The database is set first so its setter loads the schema. A null list is ignored by the List
  /// setter.
  /// </summary>
  protected unsafe void Init(CDALContactDB* pdb, CDALBaseList* pb) {
	  DB = pdb;
	  List = pb;
  }

  private void Reset() {
	m_nIndex	= 0;
	m_eof		= true;
	m_bof		= true;
	m_bModeEdit		= false;
	m_bModeAdd		= false;
  } // Reset

  [return: MarshalAs(UnmanagedType.U1)]
  private unsafe bool CheckBOF() {
	if (M_DALBaseList_AtTop(m_pList, 1) ==1)
	{
	  M_DALBaseList_SetPos(m_pList, 1);
	  m_bof = false;
	  return false;
	}
	else
	{
	  m_bof = true;
	  m_nIndex = M_DALBaseList_GetCount(m_pList) < 1 ? 0 : 1;
	  return true; 
	}
  } // CheckBOF

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual unsafe bool IsValidRecord() {
	unsafe {
	  // Valid whenever the list is non-empty, whatever the current index.
	  return (M_DALBaseList_GetCount(m_pList) == 0) ? false : true;
	} 
  } // IsValidRecord

  public unsafe short GetFieldIdFromPos(int nPos) {
  unsafe {
	  return m_pSchema == null ? (short)0 : (short)M_DALSchema_GetFieldId(m_pSchema, nPos);
	}
  }

  /// <summary>
  /// Adds each part, minus its base, to 0001-01-01. For example, 2024-03-15 10:30 adds 2023 years,
  /// 2 months, 14 days, 10 hours and 30 minutes. A Year of 1 adds 1900 years, giving 1901. *bEmpty
  /// stays true only if nothing was added, so an all-zero time gives DateTime.MinValue.
  /// </summary>
  public static unsafe DateTime LocalTime2DateTime(CLocalTime* localDateTime, bool* bEmpty) {
	  int     n;
	  DateTime dt = new DateTime();
	  *bEmpty = true;

	  n = localDateTime->Year - 1;
	  if (n==0)
		n = 1900;
	  if (n > 0)
	  {
		dt = dt.AddYears(n);
		*bEmpty = false;
	  }
	  n = localDateTime->Month - 1;
	  if (n > 0)
	  {
		dt = dt.AddMonths(n);
		*bEmpty = false;
	  } 
	  n = localDateTime->Day - 1;
	  if (n > 0)
	  {
		dt = dt.AddDays(n);
		*bEmpty = false;
	  } 
	  n = localDateTime->Hours;
	  if (n > 0)
	  {
		dt = dt.AddHours(localDateTime->Hours);
		*bEmpty = false;
	  } 
	  n = localDateTime->Minutes;
	  if (n > 0)
	  {
		dt = dt.AddMinutes(localDateTime->Minutes);
		*bEmpty = false;
	  }    
	  n = localDateTime->Seconds;
	  if (n > 0)
	  {
		dt = dt.AddSeconds(localDateTime->Seconds);    
		*bEmpty = false;
	  }
	return dt;
  } // LocalTime2DateTime

  /// <summary>
  /// Only positive hours, minutes and seconds count, so 13:05:00 gives a span of 13 hours 5
  /// minutes.
  /// </summary>
  public static unsafe TimeSpan LocalTime2TimeOnly(CLocalTime* localTime) {
  TimeSpan t = new TimeSpan();
		int n;

		n = localTime->Hours;
		if (n > 0) {
			t = t.Add(TimeSpan.FromHours (localTime->Hours));
		}
		n = localTime->Minutes;
		if (n > 0) {
			t = t.Add(TimeSpan.FromMinutes (localTime->Minutes));
		}
		n = localTime->Seconds;
		if (n > 0) {
			t = t.Add(TimeSpan.FromSeconds (localTime->Seconds));
		}

		return t;
  }

  public Array GetPopupList(short nFieldId) {
	return GetPopupList (nFieldId, 0);
  } //GetPopupList

  public unsafe CDALContactDB* DB {
	get {
	  return m_pdb;
	}

	// A non-null database loads the schema numbered by the subclass's SchemaType. Setting null
	// keeps the old schema.
	protected set {
	   m_pdb = value;
	   if (m_pdb != null) {
		 unsafe {
		   m_pSchema = M_DALContactDB_schema(m_pdb, SchemaType);
		 }
	   }
	}
  }

  public virtual int TableType {
	get {
	  return 0;
	}
  }

  public virtual unsafe int RecordCount {
	get {
	  unsafe {
		// The same position status that MoveLast uses as the index; 0 without a list.
		return (m_pList != null) ? M_DALBaseList_GetPosStatus(m_pList, 0) : 0;
	  }
	}
  }

  public virtual unsafe int FieldCount {
	get {
	  unsafe { 
		return (m_pSchema != null) ? M_DALSchema_Length(m_pSchema) : 0;
	  }
	}
  }

  public virtual int SchemaType {
	get {
	  return 0;
	}
  }

  public int Current {
	get {
	  return m_nIndex;
	}
  }

  public bool IsBOF {
	[return: MarshalAs(UnmanagedType.U1)]
	get {
	  return (m_bof == true) ? true : false;
	} 
  }

  public bool IsEOF {
	[return: MarshalAs(UnmanagedType.U1)]
	get {
	  return (m_eof == true) ? true : false;
	}
  }

  public bool IsModeAdd {
	[return: MarshalAs(UnmanagedType.U1)]
	get {
	  return m_bModeAdd;
	}
  } 

  public bool IsModeEdit {
	[return: MarshalAs(UnmanagedType.U1)]
	get {
	  return m_bModeEdit;
	}
  }

  protected bool IsOpen {
	[return: MarshalAs(UnmanagedType.U1)]
	get {
	  return m_bOpen;
	}
  }

  protected unsafe CDALSchema* Schema {
	get {
	  return m_pSchema;
	}
  }

  protected unsafe CDALBaseList* List {
	// Null is ignored, so the pointer can be replaced but never cleared.
	set {
	  if (value != null)
	  {
		m_pList = value;
	  }
	}
  }

  public void __dtor() {
  GC.SuppressFinalize(this);
  }
}; // class MTable

public partial class Contact : MTable {
    /// <summary>
    /// This pointer is separate from MTable's private list pointer: invariant sees this one, while
    /// the Move methods use the pointer given to Init.
    /// </summary>
    private unsafe CDALContactList* m_pList;

	protected override unsafe CDALBaseList* GetBaseList() {
	  return (CDALBaseList *)m_pList;
	}
	
	public override int TableType {
	  get {
		return 100;
	  }
	}

	/// <summary>
	/// The DB setter passes this number to M_DALContactDB_schema when Init gives a Contact its
	/// database.
	/// </summary>
	public override int SchemaType {
	  get {
		return 1;
	  }
	}

  public void __dtor() {
  GC.SuppressFinalize(this);
  }
}; // class Contact
}
