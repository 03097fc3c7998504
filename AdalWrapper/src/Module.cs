internal partial class Module
{
    /// <summary>
    /// Every extern below binds to a native entry point by signature alone, so parameter order,
    /// pointer depth and integer widths must match the native declaration exactly. PreserveSig
    /// hands back raw return codes instead of turning failures into exceptions.
    /// SuppressUnmanagedCodeSecurity skips the per-call stack walk.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LockitDestruct(std._Lockit* lockit);
    /// <summary>
    /// Builds a lock object in storage the caller supplies, with the kind chosen by the int
    /// argument. Give the same storage to LockitDestruct afterwards. Because binding is by
    /// signature, kind must stay a 32-bit int.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std._Lockit* LockitConstruct(std._Lockit* lockit, int kind);
    /// <summary>
    /// Fills an OSVERSIONINFOA. Win32 requires the structure's size member to hold the structure's
    /// byte size before the call, or the call fails. Nonzero means success, and with PreserveSig a
    /// failure shows up only as 0, never as an exception.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetVersionExA(_OSVERSIONINFOA* versionInfo);
    /// <summary>
    /// Works on a 32-bit slot. InterlockedExchangePointer below relies on this, so pointers must
    /// fit in an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedExchange(int* target, int value);
    /// <summary>
    /// Returns the identifier of the system-wide ANSI code page, whichever thread calls it.
    /// W2AConstruct does not use it: it takes its page from AtlGetConversionACP.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint GetACP();
    /// <summary>
    /// Writes at most dataLength bytes, terminator included, into data and returns the count
    /// written, or 0 on failure. A dataLength of 0 makes it return the size needed without writing,
    /// so a caller can size the buffer first.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetLocaleInfoA(uint locale, uint lcType, sbyte* data, int dataLength);
    /// <summary>
    /// Returns the calling thread's locale identifier, the kind of value GetLocaleInfoA,
    /// CompareStringA and GetStringTypeExA take as their locale argument.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();
    /// <summary>
    /// Packs the version into one uint: the low byte holds the major version and the next byte the
    /// minor version. InitializeThunk tests only bit 31 and caches the answer in isWin9x, so on
    /// that path it is read once per process.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint GetVersion();
    /// <summary>
    /// The lengths are in characters for the wide side and bytes for the narrow side. Passing -1
    /// makes the call measure up to the terminator.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MultiByteToWideChar(uint codePage, uint flags, sbyte* multiByteStr, int multiByteLength, ushort* wideCharStr, int wideCharLength);
    /// <summary>
    /// Size counts bytes including the terminator. On success the return is the value's length
    /// without the terminator. If the buffer is too small, it is the size needed including the
    /// terminator. If the variable is absent, it is 0. So a return greater than size means nothing
    /// usable was written.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetEnvironmentVariableA(sbyte* name, sbyte* buffer, uint size);
    /// <summary>
    /// Returns 1, 2 or 3 for less, equal or greater, and 0 on failure. Subtracting 2 gives a
    /// C-style negative, zero or positive result. A length of -1 compares each string up to its
    /// terminator.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CompareStringA(uint locale, uint flags, sbyte* string1, int length1, sbyte* string2, int length2);
    /// <summary>
    /// Counts 16-bit units before the terminator and returns 0 for a null pointer. W2AInit adds 1
    /// so the terminator is converted too: "hi" gives 2, so 3 units are converted into 6 bytes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrlenW(ushort* text);
    /// <summary>
    /// C runtime call that restores the stack guard page after a stack overflow has been handled.
    /// It returns nonzero on success and 0 on failure.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int _resetstkoflw();
    /// <summary>
    /// Returns 0 on failure. W2AInit turns that 0 into an exception through ThrowLastWin32.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WideCharToMultiByte(uint codePage, uint flags, ushort* wideCharStr, int wideCharLength, sbyte* multiByteStr, int multiByteLength, sbyte* defaultChar, int* usedDefaultChar);
    /// <summary>
    /// MFC helper that throws a COleException carrying hr. It does not return normally, so
    /// statements after a call to it are not reached.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowOleException(int hr);
    /// <summary>
    /// MFC helper that throws a CMemoryException and does not return normally. The managed
    /// out-of-memory paths in this class throw through AtlThrow with 0x8007000E instead.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowMemoryException();
    /// <summary>
    /// Takes the module value, source file, line, category, level, a printf-style format and the
    /// packed argument list, in that order. TraceVA is the managed entry point that fills the
    /// module argument from the trace object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AtlTraceVA(uint module, sbyte* fileName, int line, uint category, uint level, sbyte* format, sbyte* args);
    /// <summary>
    /// Writes one 16-bit classification word per source byte, so charType must have room for
    /// sourceLength entries.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetStringTypeExA(uint locale, uint infoType, sbyte* source, int sourceLength, ushort* charType);
    /// <summary>
    /// Compares two terminated ANSI strings without regard to case, using the user's locale. It
    /// returns a negative, zero or positive int, not the 1, 2 or 3 of CompareStringA.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrcmpiA(sbyte* string1, sbyte* string2);
    /// <summary>
    /// Copies source including its terminator and returns destination. Destination must hold
    /// wcslen(source) + 1 units, and the two ranges must not overlap.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* wcscpy(ushort* destination, ushort* source);
    /// <summary>
    /// Returns the byte count before the terminator as an int. A null pointer yields 0.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrlenA(sbyte* text);
    /// <summary>
    /// Lowers the characters in place in the buffer passed in and returns that buffer. The buffer
    /// must therefore be writable.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* CharLowerA(sbyte* text);
    /// <summary>
    /// Uppercases in place and returns the same buffer, with the same writable-buffer requirement
    /// as CharLowerA.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* CharUpperA(sbyte* text);
    /// <summary>
    /// Debug allocation overload that records file and line. Memory from it must go back through
    /// the matching delete or FreeObject, not free.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewObject(uint size, sbyte* fileName, int line);
    /// <summary>
    /// Single-object release. BitArrayDestruct, MercuryCallbackDelete and AllocatorDeallocate send
    /// their blocks here. Blocks from NewArray belong to DeleteArray, and blocks from malloc belong
    /// to free.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* memory);
    /// <summary>
    /// Takes only the pointer, with no size and no file or line, unlike the NewObject overload that
    /// records them.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreeObject(void* memory);
    /// <summary>
    /// Takes the list through its CDALBaseList base. The typed lists built by the various list
    /// constructors are cast to CDALBaseList* before being passed, as they are for BaseListMoveTo,
    /// BaseListGetCount and the other base-list calls.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BaseListSelect(CDALBaseList* list, int index);
    /// <summary>
    /// MFC assertion report for a file name and line. A nonzero result tells the caller to break
    /// into the debugger.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AfxAssertFailedLine(sbyte* fileName, int line);
    /// <summary>
    /// The security object can come from ContactDbGetSecurity, which returns its stored pointer
    /// without checking it. Test that pointer for null before passing it here. area and rights are
    /// plain 32-bit ints.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SecurityCheckRights(CDALSecurity* security, int area, int rights);
    /// <summary>
    /// Teardown for a CDALData built by DataConstruct. Run it once on the same storage. After that,
    /// no DataGet* call may use the pointer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DataDestruct(CDALData* data);
    /// <summary>
    /// Returns a CDALBaseData pointer for the item at index. BaseDataGetUniqueId and
    /// BaseDataCopyUniqueId take such a pointer to read the item's id.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALBaseData* BaseListGetItem(CDALBaseList* list, int index);
    /// <summary>
    /// Follows the constructor shape used throughout this class: caller storage goes in first and a
    /// typed pointer comes back. The DataGet* calls, such as DataGetType, DataGetString and
    /// DataGetInteger, read from the object once it is built.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALData* DataConstruct(CDALData* data);
    /// <summary>
    /// Returns an int code read from the recurring data.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RecurringDataGetType(CDALRecurringData* recurring);
    /// <summary>
    /// Teardown counterpart of RecurringDataConstruct, run on the same storage.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RecurringDataDestruct(CDALRecurringData* recurring);
    /// <summary>
    /// Pass a CDALRecurringData that RecurringDataConstruct has built, and give it to
    /// RecurringDataDestruct once finished. The int result is returned as-is, because PreserveSig
    /// stops it from becoming an exception.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityGetRecurringData(CDALActivity* activity, CDALRecurringData* recurring);
    /// <summary>
    /// In-place constructor for the recurring data that the RecurringDataGet* calls read.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALRecurringData* RecurringDataConstruct(CDALRecurringData* recurring);
    /// <summary>
    /// The interval goes through a uint pointer and the day set through a CBitArray.
    /// BitArrayDestruct frees a CBitArray's bit storage with delete, and BitArrayGetNumBits reports
    /// its size.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RecurringDataGetDays(CDALRecurringData* recurring, uint* interval, CBitArray* days);
    /// <summary>
    /// Takes two CBitArray pointers of the same type, weeks first and days second. Swapping them
    /// still compiles, so keep this order at every call.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RecurringDataGetWeeks(CDALRecurringData* recurring, uint* interval, CBitArray* weeks, CBitArray* days);
    /// <summary>
    /// Month variant: a single CBitArray follows the interval pointer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RecurringDataGetMonths(CDALRecurringData* recurring, uint* interval, CBitArray* months);
    /// <summary>
    /// Returns the frequency as a uint, whereas RecurringDataGetType returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint RecurringDataGetFrequency(CDALRecurringData* recurring);
    /// <summary>
    /// Teardown for ids from either UniqueIdConstruct overload. Ids filled by BaseDataCopyUniqueId
    /// and ContactDbGetUniqueId stay with the caller, who runs this on them.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void UniqueIdDestruct(CDALUniqueId* id);
    /// <summary>
    /// Takes a CLocalTime from the caller and returns a CLocalTime pointer. Build that CLocalTime
    /// with LocalTimeConstruct first.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CLocalTime* AlarmGetTime(CDALAlarm* alarm, CLocalTime* time);
    /// <summary>
    /// Returns the element count of an MFC pointer array as an int. Valid indexes for
    /// PtrArrayElementAt and AlarmArrayElementAt run from 0 to this count minus 1.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PtrArrayGetSize(CPtrArray* array);
    /// <summary>
    /// Takes an alarm array built by AlarmArrayConstruct against a database, together with a user
    /// id, and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AlarmArrayLoad(CDALAlarmArray* alarms, CDALUniqueId* userId);
    /// <summary>
    /// Takes caller storage for the id and returns an id pointer. BaseDataCopyUniqueId ignores this
    /// return value and hands back its own result argument.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALUniqueId* BaseDataGetUniqueId(CDALBaseData* data, CDALUniqueId* id);
    /// <summary>
    /// In-place constructor that also receives the CDALContactDB the alarm array works against.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALAlarmArray* AlarmArrayConstruct(CDALAlarmArray* alarms, CDALContactDB* database);
    /// <summary>
    /// Array-new counterpart. Release its blocks with DeleteArray, not delete.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewArray(uint size);
    /// <summary>
    /// Returns the activity's kind as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityGetType(CDALActivity* activity);
    /// <summary>
    /// Takes four CLocalTime pointers in the order range start, range end, occurrence start,
    /// occurrence end. All four have the same type, so a swapped pair still compiles.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RecurringDataGetOccurrences(CDALRecurringData* recurring, CLocalTime* rangeStart, CLocalTime* rangeEnd, CLocalTime* occurrenceStart, CLocalTime* occurrenceEnd);
    /// <summary>
    /// Assigns from an int. A literal 0 binds to this overload, not to the CLocalTime* one, because
    /// C# has no implicit conversion from 0 to a pointer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CLocalTime* LocalTimeAssign(CLocalTime* time, int value);
    /// <summary>
    /// Adjusts the time in place by an int day count and returns nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LocalTimeAddDays(CLocalTime* time, int days);
    /// <summary>
    /// Nonzero means the time is valid. Emptiness is a separate test, done by LocalTimeIsEmpty.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeIsValid(CLocalTime* time);
    /// <summary>
    /// Copy-assignment overload that takes another CLocalTime and returns the target pointer.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CLocalTime* LocalTimeAssign(CLocalTime* time, CLocalTime* source);
    /// <summary>
    /// Takes caller-built CLocalTime storage for the start time and returns an int, like
    /// ActivityGetEndTime.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityGetStartTime(CDALActivity* activity, CLocalTime* time);
    /// <summary>
    /// End-time counterpart of ActivityGetStartTime, with the same argument order.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityGetEndTime(CDALActivity* activity, CLocalTime* time);
    /// <summary>
    /// In-place constructor. A CLocalTime must be built here before it is passed to AlarmGetTime,
    /// ActivityGetStartTime or RecurringDataGetOccurrences.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CLocalTime* LocalTimeConstruct(CLocalTime* time);
    /// <summary>
    /// Assigns source to id and returns an id pointer, in the same shape as the LocalTimeAssign
    /// overloads.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALUniqueId* UniqueIdAssign(CDALUniqueId* id, CDALUniqueId* source);
    /// <summary>
    /// Int overload. The text overload is the one ContactDbGetUniqueId uses, with the characters
    /// stored inside the database object.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALUniqueId* UniqueIdConstruct(CDALUniqueId* id, int value);
    /// <summary>
    /// List constructor with a database and three int options. ContactListConstruct and
    /// GroupListConstruct take five options instead.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALActivityList* ActivityListConstruct(CDALActivityList* list, CDALContactDB* database, int option1, int option2, int option3);
    /// <summary>
    /// Resets a CDALQueryData. BuildDataGetQueryData supplies the query data embedded 8 bytes into
    /// a build-data object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void QueryDataReset(CDALQueryData* query);
    /// <summary>
    /// Returns the activity's priority as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityGetPriority(CDALActivity* activity);
    /// <summary>
    /// Returns the activity's duration as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityGetDuration(CDALActivity* activity);
    /// <summary>
    /// Teardown counterpart of BlobConstruct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void BlobDestruct(CBlob* blob);
    /// <summary>
    /// Returns the raw bytes as sbyte*. Pair it with BlobGetLength to know how many bytes may be
    /// read.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* BlobGetData(CBlob* blob);
    /// <summary>
    /// Returns the blob's length as an int, for use with BlobGetData.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BlobGetLength(CBlob* blob);
    /// <summary>
    /// In-place constructor for the blob read by BlobGetData, BlobGetText and BlobGetString.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CBlob* BlobConstruct(CBlob* blob);
    /// <summary>
    /// Size-only overload of NewObject. Blocks from it go back through delete.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewObject(uint size);
    /// <summary>
    /// Takes an id, a uint kind pointer and, last, the int index. The pointer arguments come before
    /// the index.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityGetAssociation(CDALActivity* activity, CDALUniqueId* id, uint* kind, int index);
    /// <summary>
    /// Returns an id pointer directly, whereas BaseDataGetUniqueId writes into storage the caller
    /// supplies.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALUniqueId* DataGetUniqueId(CDALData* data);
    /// <summary>
    /// Returns a nonzero int when the flag is set; it is not a bool.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ActivityIsCleared(CDALActivity* activity);
    /// <summary>
    /// Text view of a blob as sbyte*. BlobGetString and BlobGetData are the other two views.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* BlobGetText(CBlob* blob);
    /// <summary>
    /// malloc and free form one pair. Blocks from them must never reach delete or DeleteArray.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint size);
    /// <summary>
    /// Releases blocks from malloc, AllocateBytes and W2AInit. The C standard makes free of null a
    /// no-op, although FreeIfNotNull still checks before calling.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* memory);
    /// <summary>
    /// Returns the address of the slot, not the element, so a caller can read or replace the
    /// pointer in place. AlarmArrayElementAt reinterprets that slot as CDALAlarm**.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void** PtrArrayElementAt(CPtrArray* array, int index);
    /// <summary>
    /// StringAssign, StringErase and their debug twins call this when an offset exceeds the size.
    /// Right after the call they subtract the offset from the size, so they depend on it throwing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringThrowOutOfRange(std._String_base* text);
    /// <summary>
    /// Returns destination, which CharCopy passes back to its caller. count is a uint byte count,
    /// and CharCopyChars casts its int to it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc"), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* destination, void* source, uint count);
    /// <summary>
    /// Reads the calling thread's last Win32 error. Another API call can overwrite it, which is why
    /// ThrowLastWin32 reads it first.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();
    /// <summary>
    /// Atomically subtracts 1 from the 32-bit target and returns the new value.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedDecrement(int* target);
    /// <summary>
    /// Returns destination and copies overlapping ranges correctly, which CharMove relies on when
    /// the erase routines shift a tail left.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memmove(void* destination, void* source, uint count);
    /// <summary>
    /// StringGrow and DebugStringGrow call this when a requested size exceeds the maximum, before
    /// any allocation happens.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringThrowLength(std._String_base* text);
    /// <summary>
    /// Atomically adds 1 to the 32-bit target and returns the new value.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedIncrement(int* target);
    /// <summary>
    /// Takes the same storage block that __CxxRegisterExceptionObject filled. rethrow tells this
    /// step whether the exception is being rethrown.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* storage, int rethrow);
    /// <summary>
    /// Raises a C++ exception from the object and its throw description. It does not return.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);
    /// <summary>
    /// Records the exception pointers into storage, whose size __CxxQueryExceptionSize reports.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);
    /// <summary>
    /// Reports how many bytes the storage block for the register and unregister calls must have.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    /// <summary>
    /// Returns nonzero when the exception pointers describe a rethrow.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);
    /// <summary>
    /// C++ exception filter that compares the exception with the given type and adjectives. It
    /// returns an int that serves as the filter's result.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);
    /// <summary>
    /// Debug-heap overload of NewObject that takes a heap tag in addition to the file and line.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewObject(uint size, std._DebugHeapTag_t* tag, sbyte* fileName, int line);
    /// <summary>
    /// Plain operator new. AllocateChars uses it, so strings built that way are released with
    /// delete in AllocatorDeallocate.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);
    /// <summary>
    /// Fills count bytes with the low byte of value and returns destination. For example, a value
    /// of 0x1FF writes bytes of 0xFF.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc"), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* destination, int value, uint count);
    /// <summary>
    /// Returns MFC's global string manager. GetStringManager forwards it, and CStringConstruct uses
    /// it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();
    /// <summary>
    /// Takes a database and five int options, all plain ints, so their order is not checked by
    /// type.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALContactList* ContactListConstruct(CDALContactList* list, CDALContactDB* database, int option1, int option2, int option3, int option4, int option5);
    /// <summary>
    /// Teardown counterpart of EmailAddressListConstruct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EmailAddressListDestruct(CDALEmailAddressList* list);
    /// <summary>
    /// Takes the list through its CDALBaseList base and an int index.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BaseListMoveTo(CDALBaseList* list, int index);
    /// <summary>
    /// Returns a nonzero int when the list is empty.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BaseListIsEmpty(CDALBaseList* list);
    /// <summary>
    /// E-mail address list constructor with a database and three int options.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALEmailAddressList* EmailAddressListConstruct(CDALEmailAddressList* list, CDALContactDB* database, int option1, int option2, int option3);
    /// <summary>
    /// Takes the list, a contact id and one int option, and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int EmailAddressListLoad(CDALEmailAddressList* list, CDALUniqueId* contactId, int option);
    /// <summary>
    /// Takes a buffer from BaseListGetBuffer. That buffer is null when BaseListHasBuffer returns 0,
    /// so check that first.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALBaseData* BaseBufferGetItem(CDALBaseBuffer* buffer, int index);
    /// <summary>
    /// Teardown counterpart of DriverMgrConstruct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DriverMgrDestruct(CDALDriverMgr* manager);
    /// <summary>
    /// Takes a directory CFileSpec and a terminated name. DriverMgrGetDriverCount counts the
    /// drivers in the manager's array at offset 4.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALDriverMgr* DriverMgrConstruct(CDALDriverMgr* manager, CFileSpec* directory, sbyte* name);
    /// <summary>
    /// Builds a CFileSpec from a terminated path. FileSpecGetPath reads the path back.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CFileSpec* FileSpecConstruct(CFileSpec* fileSpec, sbyte* path);
    /// <summary>
    /// Teardown for a CObject built by ObjectConstruct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ObjectDestruct(CObject* obj);
    /// <summary>
    /// Single-pointer release for blocks from NewArray(uint). The overload that takes file and line
    /// pairs with the debug NewArray.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* memory);
    /// <summary>
    /// Returns an int from closing the database.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbClose(CDALContactDB* database);
    /// <summary>
    /// Native open test. ContactDbGetOpenState instead reads the int at offset 116 directly.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbIsOpen(CDALContactDB* database);
    /// <summary>
    /// Logoff counterpart of ContactDbLogon. ContactDbGetLogonState reads the logon state at offset
    /// 120.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbLogoff(CDALContactDB* database);
    /// <summary>
    /// Takes two CFileSpec pointers of the same type, database file first and data directory
    /// second. Swapping them still compiles.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbOpen(CDALContactDB* database, CFileSpec* databaseFile, CFileSpec* dataDirectory);
    /// <summary>
    /// Closes a handle from RegOpenKeyA. It returns ERROR_SUCCESS, which is 0, on success.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegCloseKey(HKEY__* key);
    /// <summary>
    /// reserved must be null. dataLength holds the buffer size in bytes on input and the size of
    /// the data on output. A too-small buffer yields ERROR_MORE_DATA (234), and string data is not
    /// guaranteed to end in a terminator.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegQueryValueExA(HKEY__* key, sbyte* valueName, uint* reserved, uint* type, byte* data, uint* dataLength);
    /// <summary>
    /// Opens subKey under key and writes the handle to *result. A return of 0 means success, and
    /// the handle must then be closed with RegCloseKey.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegOpenKeyA(HKEY__* key, sbyte* subKey, HKEY__** result);
    /// <summary>
    /// Copies at most count bytes. A shorter source is padded with zeros, and a source of count
    /// bytes or more leaves destination without a terminator.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc"), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strncpy(sbyte* destination, sbyte* source, uint count);
    /// <summary>
    /// Text overload. ContactDbGetUniqueId passes the characters stored inline at offset 100 of the
    /// database object.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALUniqueId* UniqueIdConstruct(CDALUniqueId* id, sbyte* text);
    /// <summary>
    /// Returns the database version as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbGetVersion(CDALContactDB* database);
    /// <summary>
    /// Takes user name, an int option, password and application, all sbyte* except the option, then
    /// the id. Because the three text arguments share a type, a swapped pair still compiles.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbLogon(CDALContactDB* database, sbyte* userName, int option, sbyte* password, sbyte* application, CDALUniqueId* userId);
    /// <summary>
    /// Takes the option as an int and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbSetOption(CDALContactDB* database, int option);
    /// <summary>
    /// Reads one option, selected by an int, and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbGetOption(CDALContactDB* database, int option);
    /// <summary>
    /// Takes a caller-built CFileSpec for the database's file specification.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactDbGetFileSpec(CDALContactDB* database, CFileSpec* fileSpec);
    /// <summary>
    /// Takes a driver and a callback as CDALAppCallback. MercuryCallbackAssign treats a
    /// MercuryCallback as beginning with a CDALAppCallback, so a Mercury callback can be passed
    /// here after a cast.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALContactDB* ContactDbConstruct(CDALContactDB* database, CDALDriver* driver, CDALAppCallback* callback);
    /// <summary>
    /// Copy-constructs a driver into new storage from source.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALDriver* DriverCopyConstruct(CDALDriver* driver, CDALDriver* source);
    /// <summary>
    /// Takes a caller-built CFileSpec for the driver's file specification.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DriverGetFileSpec(CDALDriver* driver, CFileSpec* fileSpec);
    /// <summary>
    /// Returns the element count of an MFC object array. DriverMgrGetDriverCount uses it on the
    /// array embedded in the manager.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ObArrayGetSize(CObArray* array);
    /// <summary>
    /// Returns the address of the slot at index, so the stored CObject pointer can be read or
    /// replaced.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CObject** ObArrayElementAt(CObArray* array, int index);
    /// <summary>
    /// Both pointer probes return nonzero when the range is not accessible.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "munlock"), System.Security.SuppressUnmanagedCodeSecurity] // munlock fails (nonzero) on an unmapped range
    public static extern unsafe int IsBadReadPtr(void* pointer, uint size);
    /// <summary>
    /// Directory list constructor with a database and three int options. DirectoryListLoad then
    /// takes two more options.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALDirectoryList* DirectoryListConstruct(CDALDirectoryList* list, CDALContactDB* database, int option1, int option2, int option3);
    /// <summary>
    /// Probes size bytes starting at pointer for write access.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int IsBadWritePtr(void* pointer, uint size);
    /// <summary>
    /// Looks up field information by uint field id. SchemaGetFieldId turns an index into such an
    /// id.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALFieldInfo* SchemaGetFieldInfo(CDALSchema* schema, uint fieldId);
    /// <summary>
    /// Takes a terminated field name and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SchemaFindField(CDALSchema* schema, sbyte* fieldName);
    /// <summary>
    /// Converts using the current C locale and returns the bytes written without the terminator. It
    /// returns 0xFFFFFFFF when a character cannot be converted, since the size_t result arrives
    /// here as uint.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint wcstombs(sbyte* destination, ushort* source, uint count);
    /// <summary>
    /// Returns the count of 16-bit units before the terminator as a uint, where lstrlenW returns an
    /// int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint wcslen(ushort* text);
    /// <summary>
    /// Teardown counterpart of ContactListConstruct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ContactListDestruct(CDALContactList* list);
    /// <summary>
    /// Returns a group's member count as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GroupGetMemberCount(CDALGroup* group);
    /// <summary>
    /// Takes the list, an id and one int option, and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ContactListLoad(CDALContactList* list, CDALUniqueId* id, int option);
    /// <summary>
    /// Group list constructor with a database and five int options.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALGroupList* GroupListConstruct(CDALGroupList* list, CDALContactDB* database, int option1, int option2, int option3, int option4, int option5);
    /// <summary>
    /// Each LocalTimeGet* call below reads one component of the time and returns it as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetYear(CLocalTime* time);
    /// <summary>
    /// Month component of the time as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetMonth(CLocalTime* time);
    /// <summary>
    /// Day component of the time as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetDay(CLocalTime* time);
    /// <summary>
    /// Hour component of the time as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetHour(CLocalTime* time);
    /// <summary>
    /// Minute component of the time as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetMinute(CLocalTime* time);
    /// <summary>
    /// Second component of the time as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetSecond(CLocalTime* time);
    /// <summary>
    /// Day-of-week component of the time as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetDayOfWeek(CLocalTime* time);
    /// <summary>
    /// Day-of-year component of the time as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeGetDayOfYear(CLocalTime* time);
    /// <summary>
    /// Returns a nonzero int when the time is empty, a test separate from LocalTimeIsValid.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LocalTimeIsEmpty(CLocalTime* time);
    /// <summary>
    /// Returns the phone number's kind as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PhoneNumberGetType(CPhoneNumber* phone);
    /// <summary>
    /// Each phone-number part comes back as sbyte* for an int format. The area code, number and
    /// extension calls take the same arguments.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* PhoneNumberGetCountryCode(CPhoneNumber* phone, int format);
    /// <summary>
    /// Area-code part, with the same argument shape as PhoneNumberGetCountryCode.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* PhoneNumberGetAreaCode(CPhoneNumber* phone, int format);
    /// <summary>
    /// Number part, with the same argument shape as PhoneNumberGetCountryCode.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* PhoneNumberGetNumber(CPhoneNumber* phone, int format);
    /// <summary>
    /// Copies source including its terminator and returns destination. Destination needs
    /// strlen(source) + 1 bytes.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc"), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strcpy(sbyte* destination, sbyte* source);
    /// <summary>
    /// Extension part, with the same argument shape as PhoneNumberGetCountryCode.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* PhoneNumberGetExtension(CPhoneNumber* phone, int format);
    /// <summary>
    /// Returns the byte count before the terminator as a uint.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc"), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* text);
    /// <summary>
    /// Returns an id's text as sbyte*. UniqueIdGetText takes the same argument.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* UniqueIdGetString(CDALUniqueId* id);
    /// <summary>
    /// Returns the blob's text as sbyte*.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* BlobGetString(CBlob* blob);
    /// <summary>
    /// Returns a nonzero int when the id is empty.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int UniqueIdIsEmpty(CDALUniqueId* id);
    /// <summary>
    /// Returns the user's id as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int UserInfoGetId(CDALUserInfo* user);
    /// <summary>
    /// Returns the user's name as sbyte*, for the user from SecurityGetUserInfo or
    /// SecurityGetCurrentUser.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* UserInfoGetName(CDALUserInfo* user);
    /// <summary>
    /// Returns the user's full name as sbyte*.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* UserInfoGetFullName(CDALUserInfo* user);
    /// <summary>
    /// Returns the user's rights as an int. SecurityGetUserInfo reports rights through a uint
    /// pointer instead.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int UserInfoGetRights(CDALUserInfo* user);
    /// <summary>
    /// Returns the item count of any list passed through its CDALBaseList base.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BaseListGetCount(CDALBaseList* list);
    /// <summary>
    /// Takes an int option and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BaseListRefresh(CDALBaseList* list, int option);
    /// <summary>
    /// Maps an int index to a uint field id. SchemaGetFieldCount gives the number of fields.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SchemaGetFieldId(CDALSchema* schema, int index);
    /// <summary>
    /// Returns the list's current index as an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BaseListGetCurrentIndex(CDALBaseList* list);
    /// <summary>
    /// Returns a nonzero int when the buffer item at index is loaded.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int BaseBufferIsLoaded(CDALBaseBuffer* buffer, int index);
    /// <summary>
    /// Returns a CLocalTime pointer from a CDALData.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CLocalTime* DataGetDate(CDALData* data);
    /// <summary>
    /// Returns a CBlob pointer from a CDALData.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CBlob* DataGetBlob(CDALData* data);
    /// <summary>
    /// Returns a CPhoneNumber pointer from a CDALData.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPhoneNumber* DataGetPhoneNumber(CDALData* data);
    /// <summary>
    /// Skips leading whitespace, reads an optional sign and then digits. "12ab" gives 12 and "ab"
    /// gives 0. Out-of-range input is undefined behaviour under the C standard.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int atoi(sbyte* text);
    /// <summary>
    /// Returns a pointer to the first occurrence of the character, or null. Searching for 0 finds
    /// the terminator.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strchr(sbyte* text, int character);
    /// <summary>
    /// Returns a CDALData's text as sbyte*.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* DataGetString(CDALData* data);
    /// <summary>
    /// Returns the data's type code as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DataGetType(CDALData* data);
    /// <summary>
    /// Teardown counterpart of FieldIdArrayConstruct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FieldIdArrayDestruct(CDALFieldIdArray* fieldIds);
    /// <summary>
    /// Returns the address of a uint slot, so the value can be read or changed in place.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint* DWordArrayElementAt(CDWordArray* array, int index);
    /// <summary>
    /// Returns the element count of an MFC DWORD array. Valid indexes for DWordArrayElementAt run
    /// from 0 to this count minus 1.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DWordArrayGetSize(CDWordArray* array);
    /// <summary>
    /// Takes a CDALFieldIdArray built by FieldIdArrayConstruct and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SchemaGetFieldIds(CDALSchema* schema, CDALFieldIdArray* fieldIds);
    /// <summary>
    /// In-place constructor for the field id array that SchemaGetFieldIds takes.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALFieldIdArray* FieldIdArrayConstruct(CDALFieldIdArray* fieldIds);
    /// <summary>
    /// Note history list constructor with a database and three int options.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALNoteHistoryList* NoteHistoryListConstruct(CDALNoteHistoryList* list, CDALContactDB* database, int option1, int option2, int option3);
    /// <summary>
    /// Debug overload of NewArray that records file and line. Release its blocks with the
    /// DeleteArray overload that also takes file and line.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* NewArray(uint size, sbyte* fileName, int line);
    /// <summary>
    /// Debug release matching the NewArray overload that takes file and line.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* memory, sbyte* fileName, int line);
    /// <summary>
    /// Returns the path stored in a CFileSpec as sbyte*.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* FileSpecGetPath(CFileSpec* fileSpec);
    /// <summary>
    /// Returns a nonzero int when the file named by the specification exists.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FileSpecExists(CFileSpec* fileSpec);
    /// <summary>
    /// Takes a caller-built CFileSpec for the attachment.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int NoteHistoryGetAttachment(CDALNoteHistory* note, CFileSpec* fileSpec);
    /// <summary>
    /// In-place constructor for a CObject. ObjectDestruct is its teardown.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CObject* ObjectConstruct(CObject* obj);
    /// <summary>
    /// Returns the data's value as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DataGetInteger(CDALData* data);
    /// <summary>
    /// Returns the sales stage as a plain int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SalesGetStage(CDALSales* sales);
    /// <summary>
    /// Sales list constructor with a database and three int options.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALSalesList* SalesListConstruct(CDALSalesList* list, CDALContactDB* database, int option1, int option2, int option3);
    /// <summary>
    /// Takes two int options after the list and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DirectoryListLoad(CDALDirectoryList* list, int option1, int option2);
    /// <summary>
    /// Returns a pointer to the CStringT at index. SimpleStringGetString and SimpleStringGetLength
    /// can read it after a cast to CSimpleString.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringT* StringArrayElementAt(CStringArray* array, int index);
    /// <summary>
    /// Returns the element count of a CStringArray.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StringArrayGetSize(CStringArray* array);
    /// <summary>
    /// Teardown counterpart of StringArrayConstruct.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringArrayDestruct(CStringArray* array);
    /// <summary>
    /// Takes a CStringArray built by StringArrayConstruct and two int options.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SecurityGetUserNames(CDALSecurity* security, CStringArray* names, int option1, int option2);
    /// <summary>
    /// In-place constructor for the string array that SecurityGetUserNames takes.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName, System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CStringArray* StringArrayConstruct(CStringArray* array);
    /// <summary>
    /// Rights come back through a uint pointer. mask is a uint and the option an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SecurityGetUserInfo(CDALSecurity* security, CDALUserInfo* user, uint* rights, uint mask, int option);
    /// <summary>
    /// Returns an id's text as sbyte*, with the same argument as UniqueIdGetString.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* UniqueIdGetText(CDALUniqueId* id);
    /// <summary>
    /// Returns a CDALUserInfo pointer, which the UserInfoGet* calls read.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDALUserInfo* SecurityGetCurrentUser(CDALSecurity* security);
    /// <summary>
    /// Takes a function pointer, a uint argument and a context pointer, and returns an int.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InvokeNative(void* function, uint argument, void* context);
    /// <summary>
    /// Copies a single character.
    /// </summary>
    public static unsafe void CharAssign(sbyte* _Left, sbyte* _Right) { *_Left = *_Right; }
    /// <summary>
    /// Uses memcpy, so the ranges must not overlap. Use CharMove when they can.
    /// </summary>
    public static unsafe sbyte* CharCopy(sbyte* _First1, sbyte* _First2, uint _Count) { return (sbyte*)memcpy(_First1, _First2, _Count); }
    /// <summary>
    /// Uses memmove, so it is correct for overlapping ranges. The erase routines depend on this
    /// because they shift a string's tail left inside its own buffer.
    /// </summary>
    public static unsafe sbyte* CharMove(sbyte* _First1, sbyte* _First2, uint _Count) { return (sbyte*)memmove(_First1, _First2, _Count); }
    /// <summary>
    /// The allocator has no state, so assignment copies nothing and returns the target.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std.Allocator* AllocatorAssign(std.Allocator* _Left, std.Allocator* source) { return _Left; }
    /// <summary>
    /// Reinterprets both strings as DebugString and forwards to DebugStringAssignAll.
    /// _DebugHeapString must therefore share the DebugString layout: buffer at 4, size at 20,
    /// capacity at 24. Returns _Left.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std._DebugHeapString* DebugHeapStringAssign(std._DebugHeapString* _Left, std._DebugHeapString* _Right) { DebugStringAssignAll((std.DebugString*)_Left, (std.DebugString*)_Right); return _Left; }
    /// <summary>
    /// Forwards to TimevecTransfer, so this assignment moves the handle. Example: _Left holding 0
    /// and _Right holding 7 end as 7 and 0.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std._Timevec* TimevecAssign(std._Timevec* _Left, std._Timevec* _Right) { TimevecTransfer(_Left, _Right); return _Left; }
    /// <summary>
    /// Moves the single int handle from _Right to _Left and zeroes the source. Afterwards only
    /// _Left owns the handle, so it is not released twice.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std._Timevec* TimevecTransfer(std._Timevec* _Left, std._Timevec* _Right) { *(int*)_Left = *(int*)_Right; *(int*)_Right = 0; return _Left; }
    /// <summary>
    /// Copies the handle first and then passes the copied value to LocaleIncref. Keep that order so LocaleIncref sees
    /// the new value held by _Left.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std.locale* LocaleAssign(std.locale* _Left, std.locale* _Right) { *(int*)_Left = *(int*)_Right; LocaleIncref(*(int*)_Left); return _Left; }
    /// <summary>
    /// Thin malloc wrapper. Memory from it must be released with FreeBytes, as TempBufferFreeHeap
    /// does.
    /// </summary>
    public static unsafe void* AllocateBytes(uint nBytes) { return malloc(nBytes); }
    /// <summary>
    /// Release half of AllocateBytes. free ignores null under the C standard, so TempBufferFreeHeap
    /// needs no check.
    /// </summary>
    public static unsafe void FreeBytes(void* p) { free(p); }
    /// <summary>
    /// Narrows both pointers to int for the 32-bit exchange. This is only correct where pointers
    /// are 32 bits wide. The previous pointer is returned.
    /// </summary>
    public static unsafe void* InterlockedExchangePointer(void** pp, void* pNew) { return (void*)InterlockedExchange((int*)pp, unchecked((int)pNew)); }
    /// <summary>
    /// Always returns code page 3, the thread's ANSI code page (CP_THREAD_ACP). Conversions
    /// therefore follow the calling thread's locale rather than the system default.
    /// </summary>
    public static uint GetConversionCodePage() { return 3; }
    /// <summary>
    /// The trace object's m_fInit field is passed through as the module argument.
    /// </summary>
    public static unsafe void TraceVA(ATL.CTrace* pThis, sbyte* pszFileName, int nLine, uint dwCategory, uint nLevel, sbyte* pszFmt, sbyte* args) { AtlTraceVA((uint)pThis->m_fInit, pszFileName, nLine, dwCategory, nLevel, pszFmt, args); }
    /// <summary>
    /// Keeps the file-name pointer, not a copy of the text, so that text must outlive the info
    /// object. The line number is stored by value.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe ATL.CTraceFileAndLineInfo* TraceFileAndLineInfoConstruct(ATL.CTraceFileAndLineInfo* pThis, sbyte* pszFileName, int nLineNo) { pThis->m_pszFileName = pszFileName; pThis->m_nLineNo = nLineNo; return pThis; }
    /// <summary>
    /// Returns the stored mask unchanged, with no masking or defaults applied.
    /// </summary>
    public static unsafe uint TraceCategoryGetMask(ATL.CTraceCategory* pThis) { return pThis->m_dwMask; }
    /// <summary>
    /// Converts the last Win32 error into an HRESULT before throwing. A value that is already zero
    /// or negative, read as an int, is passed through unchanged. Any other value keeps its low 16
    /// bits and gains facility 7 and the failure bit. Example: error 5 becomes 0x80070005.
    /// </summary>
    public static void ThrowLastWin32() { uint dwErrCode = GetLastError(); AtlThrow((int)((int)dwErrCode <= 0 ? dwErrCode : (dwErrCode & 65535u | 458752u | 2147483648u))); }
    /// <summary>
    /// String data carries a 16-byte header, and the characters start right after it.
    /// SimpleStringAttach and SimpleStringGetData depend on this same 16-byte offset in both
    /// directions.
    /// </summary>
    public static unsafe void* StringDataGetData(ATL.CStringData* pThis) { return (void*)((nint)pThis + 16); }
    /// <summary>
    /// A negative count at header offset 12 marks the buffer as locked.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public static unsafe bool StringDataIsLocked(ATL.CStringData* pThis) { return *(int*)((nint)pThis + 12) < 0; }
    /// <summary>
    /// Bit 0 of platformCheckFlags records that the platform check has been done, so GetVersion runs at most once
    /// per process. A set high bit in GetVersion selects pfnWin9x, otherwise pfnNT is used. The
    /// chosen pointer is then published into *ppThunk with an interlocked exchange.
    /// </summary>
    public static unsafe void InitializeThunk(void** ppThunk, void* pfnWin9x, void* pfnNT) { if ((platformCheckFlags & 1u) == 0u) { platformCheckFlags |= 1u; isWin9x = (GetVersion() & 2147483648u) != 0u; } InterlockedExchangePointer(ppThunk, isWin9x ? pfnWin9x : pfnNT); }
    /// <summary>
    /// Frees only the bit storage and leaves numBits as it was.
    /// </summary>
    public static unsafe void BitArrayDestruct(CBitArray* pThis) { delete(pThis->pvBits); }
    /// <summary>
    /// Returns the stored bit count. BitArrayGetWordCount computes its word count from the same
    /// field.
    /// </summary>
    public static unsafe int BitArrayGetNumBits(CBitArray* pThis) { return pThis->numBits; }
    /// <summary>
    /// Rounds up to whole 32-bit words. Examples: 33 bits need 2 words, 32 bits need 1, and 0 bits
    /// need 0.
    /// </summary>
    public static unsafe int BitArrayGetWordCount(CBitArray* pThis) { uint result = (uint)(pThis->numBits + 32 - 1) / 32u; return (int)result; }
    /// <summary>
    /// Clears the count and pointer before calling BitArrayAssign. BitArrayAssign therefore starts from an empty array
    /// and never frees an uninitialised pointer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe CBitArray* BitArrayConstruct(CBitArray* pThis, CBitArray* initialBits) { pThis->numBits = 0; pThis->pvBits = null; BitArrayAssign(pThis, initialBits); return pThis; }
    /// <summary>
    /// Default host callback: upgrades are always accepted.
    /// </summary>
    public static unsafe int IAppCallbackOnDatabaseUpgrade(IDALAppCallback* pThis, uint uOriginalVersion, uint uNewVersion) { return 1; }
    /// <summary>
    /// Returns 1 whatever pThis holds, matching IAppCallbackOnDatabaseUpgrade.
    /// </summary>
    public static unsafe int IAppCallbackAllowUpgrade(IDALAppCallback* pThis) { return 1; }
    /// <summary>
    /// The progress callbacks return 0 and show nothing, so a caller gets no progress display and
    /// no way to cancel through them.
    /// </summary>
    public static unsafe int IAppCallbackBeginProgress(IDALAppCallback* pThis, int startPos, int endPos, sbyte* pMsg, int fCanCancel, int eType, int idAviResource) { return 0; }
    /// <summary>
    /// Ignores the position and message and returns 0.
    /// </summary>
    public static unsafe int IAppCallbackUpdateProgress(IDALAppCallback* pThis, int newPos, sbyte* pMsg) { return 0; }
    /// <summary>
    /// Returns 0. The begin call keeps no state, so there is nothing to close.
    /// </summary>
    public static unsafe int IAppCallbackEndProgress(IDALAppCallback* pThis) { return 0; }
    /// <summary>
    /// Always reports 0 for a lock, whatever is locked or by whom.
    /// </summary>
    public static unsafe int IAppCallbackOnLocked(IDALAppCallback* pThis, int whatsLocked, ATL.CStringT* whoLocked) { return 0; }
    /// <summary>
    /// Empty body: the logoff message, minutes remaining and first-notification flag are all
    /// dropped.
    /// </summary>
    public static unsafe void IAppCallbackOnLogoffNotify(IDALAppCallback* pThis, sbyte* pLogoffMessage, int minutesRemaining, int fFirstNotification) { }
    /// <summary>
    /// Shows nothing and returns 0 for every message and flag combination.
    /// </summary>
    public static unsafe int IAppCallbackShowMessage(IDALAppCallback* pThis, sbyte* pMsg, int flags) { return 0; }
    /// <summary>
    /// Returns all bits set (0xFFFFFFFF) regardless of the arguments.
    /// </summary>
    public static unsafe uint IAppCallbackOnRestore(IDALAppCallback* pThis, sbyte* lpcszDatabase, uint version, CFileSpec* fsBackupDir, CFileSpec* fsMoveDir) { return unchecked((uint)-1); }
    /// <summary>
    /// The query data lives 8 bytes into the build data. This offset must match the native layout.
    /// </summary>
    public static unsafe CDALQueryData* BuildDataGetQueryData(CDALBaseList.CDALBuildData* pThis) { return (CDALQueryData*)((nint)pThis + 8); }
    /// <summary>
    /// The logon mode is fixed at 2. ChangePassword, SelectDatabase and SelectContact return the
    /// same constant 2.
    /// </summary>
    public static unsafe int AppCallbackGetLogonMode(CDALAppCallback* pThis) { return 2; }
    /// <summary>
    /// Neither the user nor the password string is read or written, whatever status holds.
    /// </summary>
    public static unsafe int AppCallbackChangePassword(CDALAppCallback* pThis, ATL.CStringT* user, ATL.CStringT* currPassword, int status) { return 2; }
    /// <summary>
    /// No selection takes place. The constant comes back at once.
    /// </summary>
    public static unsafe int AppCallbackSelectDatabase(CDALAppCallback* pThis) { return 2; }
    /// <summary>
    /// The contact is not touched and fAllowSelect is ignored.
    /// </summary>
    public static unsafe int AppCallbackSelectContact(CDALAppCallback* pThis, CDALContact* contact, int fAllowSelect) { return 2; }
    /// <summary>
    /// Empty body, so change notices are discarded.
    /// </summary>
    public static unsafe void AppCallbackContactChanged(CDALAppCallback* pThis, CDALContact* contact) { }
    /// <summary>
    /// Non-interactive defaults: the host never reports that it is quitting or interactive, but
    /// always allows cancel.
    /// </summary>
    public static unsafe int AppCallbackIsQuitting(CDALAppCallback* pThis) { return 0; }
    /// <summary>
    /// Returns 0 for any pThis, like MercuryIsInteractive.
    /// </summary>
    public static unsafe int AppCallbackIsInteractive(CDALAppCallback* pThis) { return 0; }
    /// <summary>
    /// Returns 1 for any pThis, like MercuryAllowCancel.
    /// </summary>
    public static unsafe int AppCallbackAllowCancel(CDALAppCallback* pThis) { return 1; }
    /// <summary>
    /// Reads the field count from the array embedded at offset 12 of the schema. ArrayGetSize in
    /// turn reads that array's count at its own offset 12.
    /// </summary>
    public static unsafe int SchemaGetFieldCount(CDALSchema* pThis) { return ArrayGetSize((CArray*)((nint)pThis + 12)); }
    /// <summary>
    /// The Mercury callback defaults differ from the CDALAppCallback ones. Here ChangePassword,
    /// SelectDatabase and SelectContact return 1 rather than 2.
    /// </summary>
    public static unsafe int MercuryFormatData(AdalWrapper.MercuryCallback* pThis, CDALData* data, AdalWrapper.CString* formatted) { return 0; }
    /// <summary>
    /// Returns 0 without reading the range, the message CString or the cancel flag.
    /// </summary>
    public static unsafe int MercuryBeginProgress(AdalWrapper.MercuryCallback* pThis, int startPos, int endPos, AdalWrapper.CString* msg, int fCanCancel) { return 0; }
    /// <summary>
    /// Returns 0 and leaves msg untouched.
    /// </summary>
    public static unsafe int MercuryUpdateProgress(AdalWrapper.MercuryCallback* pThis, int newPos, AdalWrapper.CString* msg) { return 0; }
    /// <summary>
    /// Returns 0. No state is kept between the begin and end calls.
    /// </summary>
    public static unsafe int MercuryEndProgress(AdalWrapper.MercuryCallback* pThis) { return 0; }
    /// <summary>
    /// Sets the byte at offset 16 and reports success. MercuryIsQuitSignaled reads bQuitSignal, so
    /// that field must sit at offset 16 for a request to be seen.
    /// </summary>
    public static unsafe int MercuryRequestQuit(AdalWrapper.MercuryCallback* pThis) { *(sbyte*)((nint)pThis + 16) = 1; return 1; }
    /// <summary>
    /// Logon always returns 0 and never touches the security object.
    /// </summary>
    public static unsafe int MercuryLogon(AdalWrapper.MercuryCallback* pThis, IDALSecurity* secur) { return 0; }
    /// <summary>
    /// The user and password CStrings stay untouched and st is ignored.
    /// </summary>
    public static unsafe int MercuryChangePassword(AdalWrapper.MercuryCallback* pThis, AdalWrapper.CString* user, AdalWrapper.CString* currPassword, int st) { return 1; }
    /// <summary>
    /// Returns at once. No database is chosen.
    /// </summary>
    public static unsafe int MercurySelectDatabase(AdalWrapper.MercuryCallback* pThis) { return 1; }
    /// <summary>
    /// The contact is unchanged and fAllowSelect is ignored.
    /// </summary>
    public static unsafe int MercurySelectContact(AdalWrapper.MercuryCallback* pThis, CDALContact* contact, int fAllowSelect) { return 1; }
    /// <summary>
    /// Empty body, so change notices are discarded.
    /// </summary>
    public static unsafe void MercuryContactChanged(AdalWrapper.MercuryCallback* pThis, CDALContact* contact) { }
    /// <summary>
    /// Returns 0, the same as AppCallbackIsInteractive.
    /// </summary>
    public static unsafe int MercuryIsInteractive(AdalWrapper.MercuryCallback* pThis) { return 0; }
    /// <summary>
    /// Returns 0 and shows nothing, the same as IAppCallbackShowMessage.
    /// </summary>
    public static unsafe int MercuryShowMessage(AdalWrapper.MercuryCallback* pThis, sbyte* pMsg, int flags) { return 0; }
    /// <summary>
    /// Empty body. Idle time does no work here, and bQuitSignal is not consulted.
    /// </summary>
    public static unsafe void MercuryOnIdle(AdalWrapper.MercuryCallback* pThis) { }
    /// <summary>
    /// Leaves both outputs untouched, so callers must initialise them beforehand.
    /// </summary>
    public static unsafe void MercuryGetInitialFields(AdalWrapper.MercuryCallback* pThis, int* schemaType, CDALInitialFieldsArray* initialField) { }
    /// <summary>
    /// Returns 1, the same as IAppCallbackAllowUpgrade.
    /// </summary>
    public static unsafe int MercuryAllowUpgrade(AdalWrapper.MercuryCallback* pThis) { return 1; }
    /// <summary>
    /// Returns 1 for any pThis.
    /// </summary>
    public static unsafe int MercuryAllowCancel(AdalWrapper.MercuryCallback* pThis) { return 1; }
    /// <summary>
    /// Empty body. Logoff changes no field, bQuitSignal included.
    /// </summary>
    public static unsafe void MercuryOnLogoff(AdalWrapper.MercuryCallback* pThis) { }
    /// <summary>
    /// Empty body, the same as IAppCallbackOnLogoffNotify.
    /// </summary>
    public static unsafe void MercuryOnLogoffNotify(AdalWrapper.MercuryCallback* pThis, sbyte* pLogoffMessage, int minutesRemaining, int fFirstNotification) { }
    /// <summary>
    /// Any nonzero value in bQuitSignal counts as set.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public static unsafe bool MercuryIsQuitSignaled(AdalWrapper.MercuryCallback* pThis) { return pThis->bQuitSignal != 0; }
    /// <summary>
    /// Assigns the base part first, then the two Mercury fields. pCString is copied as a pointer,
    /// so both objects refer to the same string afterwards.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe AdalWrapper.MercuryCallback* MercuryCallbackAssign(AdalWrapper.MercuryCallback* _Left, AdalWrapper.MercuryCallback* _Right) { AppCallbackAssign((CDALAppCallback*)_Left, (CDALAppCallback*)_Right); _Left->pCString = _Right->pCString; _Left->bQuitSignal = _Right->bQuitSignal; return _Left; }
    /// <summary>
    /// Deleting-destructor pattern: MercuryCallbackDestruct always runs, and the memory is freed only when bit 0 of
    /// flags is set. The pointer is returned even after it has been freed, so callers must not use
    /// it.
    /// </summary>
    public static unsafe void* MercuryCallbackDelete(AdalWrapper.MercuryCallback* pThis, uint flags) { MercuryCallbackDestruct(pThis); if ((flags & 1u) != 0u) { delete(pThis); } return pThis; }
    /// <summary>
    /// Copies the interface part first, then the pvData pointer. No ownership is transferred.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe CDALAppCallback* AppCallbackAssign(CDALAppCallback* _Left, CDALAppCallback* _Right) { IAppCallbackAssign((IDALAppCallback*)_Left, (IDALAppCallback*)_Right); _Left->pvData = _Right->pvData; return _Left; }
    /// <summary>
    /// m_bManualLogon is the only interface field copied.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe IDALAppCallback* IAppCallbackAssign(IDALAppCallback* _Left, IDALAppCallback* _Right) { _Left->m_bManualLogon = _Right->m_bManualLogon; return _Left; }
    /// <summary>
    /// Frees any heap buffer and leaves the string empty, with the inline capacity of 15.
    /// </summary>
    public static unsafe void DebugStringDestroy(std.DebugString* pThis) { DebugStringTidy(pThis, true, 0u); }
    /// <summary>
    /// Size is at offset 20 and capacity at offset 24. For capacity 16 and above, offset 4 holds a
    /// heap pointer. Below that, offset 4 is the start of a 16-byte inline buffer.
    /// </summary>
    public static unsafe uint StringSize(std.String* pThis) { return (uint)*(int*)((nint)pThis + 20); }
    /// <summary>
    /// A null m_head marks an empty chain of nodes. Each node's payload starts 8 bytes in, as
    /// SafeAllocBufferNodeGetData shows.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* SafeAllocaConstruct(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* pThis) { pThis->m_head = null; return pThis; }
    /// <summary>
    /// A null buffer here means nothing is allocated yet.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe ATL.CTempBuffer* TempBufferConstruct(ATL.CTempBuffer* pThis) { pThis->m_pszBuffer = null; return pThis; }
    /// <summary>
    /// The inline storage starts at offset 4. Only a buffer outside it came from the heap, so only
    /// that one is released.
    /// </summary>
    public static unsafe void TempBufferDestruct(ATL.CTempBuffer* pThis) { if (!(pThis->m_pszBuffer == (sbyte*)((nint)pThis + 4))) { TempBufferFreeHeap(pThis); } }
    /// <summary>
    /// Null until an allocation succeeds, because TempBufferConstruct starts it at null. After
    /// TempBufferAllocateHeap it is the malloc block.
    /// </summary>
    public static unsafe sbyte* TempBufferGetBuffer(ATL.CTempBuffer* pThis) { return pThis->m_pszBuffer; }
    /// <summary>
    /// The element count passes straight through as the byte count. Elements are sbyte, so 20
    /// elements become 20 bytes.
    /// </summary>
    public static unsafe sbyte* TempBufferAllocate(ATL.CTempBuffer* pThis, uint nElements) { return TempBufferAllocateBytes(pThis, nElements); }
    /// <summary>
    /// Points at the inline buffer before conversion. W2AInit replaces it with a heap block when
    /// the text is too long.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe ATL.CW2A* W2AConstruct(ATL.CW2A* pThis, ushort* psz) { pThis->m_psz = (sbyte*)((nint)pThis + 4); W2AInit(pThis, psz, AtlGetConversionACP()); return pThis; }
    /// <summary>
    /// Frees only a heap block, with free, matching the malloc in W2AInit.
    /// </summary>
    public static unsafe void W2ADestruct(ATL.CW2A* pThis) { if (!(pThis->m_psz == (sbyte*)((nint)pThis + 4))) { free(pThis->m_psz); } }
    /// <summary>
    /// The result is null for null input, the inline buffer at offset 4 for text of 128 bytes or
    /// fewer, or a malloc block otherwise. In every case it is invalid after W2ADestruct.
    /// </summary>
    public static unsafe sbyte* W2AGetString(ATL.CW2A* pThis) { return pThis->m_psz; }
    /// <summary>
    /// Reinterprets both CStringT objects as CSimpleString, so a CStringT must begin with the
    /// CSimpleString data pointer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe ATL.CStringT* CStringCopyConstruct(ATL.CStringT* pThis, ATL.CStringT* strSrc) { SimpleStringCopyConstruct((ATL.CSimpleString*)pThis, (ATL.CSimpleString*)strSrc); return pThis; }
    /// <summary>
    /// The alarm array is treated as a pointer array, so each element is a CDALAlarm pointer.
    /// </summary>
    public static unsafe CDALAlarm** AlarmArrayElementAt(CDALAlarmPtrArray* pThis, int nIndex) { return (CDALAlarm**)PtrArrayElementAt((CPtrArray*)pThis, nIndex); }
    /// <summary>
    /// Forwards to AllocatorCopy, which copies nothing, and returns _Left.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std.DebugHeapAllocator* DebugHeapAllocatorCopy(std.DebugHeapAllocator* _Left, std.DebugHeapAllocator* _Right) { AllocatorCopy((std.CharAllocator*)_Left, (std.CharAllocator*)_Right); return _Left; }
    /// <summary>
    /// Assigns _Count characters of _Right starting at _Roff. An offset past the end throws, and
    /// the count is clamped to what remains. Example: size 10, offset 3, count 100 copies 7
    /// characters.
    /// </summary>
    public static unsafe std.DebugString* DebugStringAssign(std.DebugString* pThis, std.DebugString* _Right, uint _Roff, uint _Count) { uint _Size = DebugStringSize(_Right); if (_Size < _Roff) { StringThrowOutOfRange((std._String_base*)pThis); } uint _Num = _Size - _Roff; if (_Count < _Num) { _Num = _Count; } if (pThis == _Right) { DebugStringErase(pThis, _Roff + _Num, debugStringNpos); DebugStringErase(pThis, 0u, _Roff); return pThis; } if (DebugStringGrow(pThis, _Num, false)) { CharCopy(DebugStringGetPtr(pThis), (sbyte*)((nint)DebugStringGetConstPtr(_Right) + (int)_Roff), _Num); DebugStringSetSize(pThis, _Num); } return pThis; }
    /// <summary>
    /// When the string uses a heap buffer (capacity 16 or more), the first _Newsize characters are
    /// moved back into the inline buffer before the heap block is freed. Capacity is then reset to
    /// the inline 15 and the size set to _Newsize. _Newsize must be 15 or less when a heap buffer
    /// is in use.
    /// </summary>
    public static unsafe void DebugStringTidy(std.DebugString* pThis, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Built, uint _Newsize) { if (!_Built) { } else if (16u <= (uint)(*(int*)((nint)pThis + 24))) { sbyte* _Ptr = *(sbyte**)((nint)pThis + 4); if (0u < _Newsize) { CharCopy((sbyte*)((nint)pThis + 4), _Ptr, _Newsize); } DebugAllocatorDeallocate((std.DebugHeapAllocator*)pThis, _Ptr, (uint)(*(int*)((nint)pThis + 24) + 1)); } *(int*)((nint)pThis + 24) = 15; DebugStringSetSize(pThis, _Newsize); }
    /// <summary>
    /// Capacity 16 or more means heap storage, reached through the pointer at offset 4. Otherwise
    /// the characters sit inline at offset 4.
    /// </summary>
    public static unsafe sbyte* DebugStringGetConstPtr(std.DebugString* pThis) { nint result; if (16u <= (uint)(*(int*)((nint)pThis + 24))) result = *(nint*)((nint)pThis + 4); else result = (nint)pThis + 4; return (sbyte*)result; }
    /// <summary>
    /// Forwards to DebugHeapAllocatorCopy. No allocator state moves across the conversion.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std.ReboundDebugHeapAllocator* DebugHeapAllocatorConvert(std.ReboundDebugHeapAllocator* _Left, std.DebugHeapAllocator* _Right) { DebugHeapAllocatorCopy((std.DebugHeapAllocator*)_Left, _Right); return _Left; }
    /// <summary>
    /// The allocator is stateless, so copying it is a no-op.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std.CharAllocator* AllocatorCopy(std.CharAllocator* _Left, std.CharAllocator* source) { return _Left; }
    /// <summary>
    /// Same rules as DebugStringAssign: out-of-range offsets throw, the count is clamped,
    /// self-assignment erases the tail then the head, and an empty result skips the copy.
    /// </summary>
    public static unsafe std.String* StringAssign(std.String* pThis, std.String* _Right, uint _Roff, uint _Count) { uint _Size = StringSize(_Right); if (_Size < _Roff) { StringThrowOutOfRange((std._String_base*)pThis); } uint _Num = _Size - _Roff; if (_Count < _Num) { _Num = _Count; } if (pThis == _Right) { StringErase(pThis, _Roff + _Num, stringNpos); StringErase(pThis, 0u, _Roff); return pThis; } if (StringGrow(pThis, _Num, false)) { CharCopy(StringGetPtr(pThis), (sbyte*)((nint)StringGetConstPtr(_Right) + (int)_Roff), _Num); StringSetSize(pThis, _Num); } return pThis; }
    /// <summary>
    /// Same shrink-to-inline logic as DebugStringTidy, but the heap block is released with delete,
    /// matching AllocateChars.
    /// </summary>
    public static unsafe void StringTidy(std.String* pThis, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Built, uint _Newsize) { if (!_Built) { } else if (16u <= (uint)(*(int*)((nint)pThis + 24))) { sbyte* _Ptr = *(sbyte**)((nint)pThis + 4); if (0u < _Newsize) { CharCopy((sbyte*)((nint)pThis + 4), _Ptr, _Newsize); } AllocatorDeallocate((std.CharAllocator*)pThis, _Ptr, (uint)(*(int*)((nint)pThis + 24) + 1)); } *(int*)((nint)pThis + 24) = 15; StringSetSize(pThis, _Newsize); }
    /// <summary>
    /// Same capacity test as DebugStringGetConstPtr. Example: capacity 15 gives pThis + 4, while
    /// capacity 31 returns the heap pointer stored at pThis + 4.
    /// </summary>
    public static unsafe sbyte* StringGetConstPtr(std.String* pThis) { nint result; if (16u <= (uint)(*(int*)((nint)pThis + 24))) result = *(nint*)((nint)pThis + 4); else result = (nint)pThis + 4; return (sbyte*)result; }
    /// <summary>
    /// Forwards to AllocatorCopy, so converting between allocator types carries no state.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe std.ReboundAllocator* AllocatorConvert(std.ReboundAllocator* _Left, std.CharAllocator* _Right) { AllocatorCopy((std.CharAllocator*)_Left, _Right); return _Left; }
    /// <summary>
    /// Pairs with AllocateBytes in TempBufferAllocateHeap, so both must stay on malloc/free.
    /// </summary>
    public static unsafe void TempBufferFreeHeap(ATL.CTempBuffer* pThis) { FreeBytes(pThis->m_pszBuffer); }
    /// <summary>
    /// A null input yields a null result, and nothing is converted or allocated.
    /// </summary>
    public static unsafe void W2AInit(ATL.CW2A* pThis, ushort* psz, uint nCodePage) { if (psz == null) { pThis->m_psz = null; } else { int _nBytes; int nLength = lstrlenW(psz) + 1; _nBytes = (nLength * 2); if (_nBytes > 128) { pThis->m_psz = (sbyte*)malloc((uint)_nBytes); if (pThis->m_psz == null) { AtlThrow(-2147024882); } } if (WideCharToMultiByte(nCodePage, 0u, psz, nLength, pThis->m_psz, _nBytes, null, null) == 0) { ThrowLastWin32(); } } }
    /// <summary>
    /// The new string attaches to whatever data block SimpleStringCloneData returns for the source's data.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe ATL.CSimpleString* SimpleStringCopyConstruct(ATL.CSimpleString* pThis, ATL.CSimpleString* strSrc) { ATL.CStringData* pSrcData = SimpleStringGetData(strSrc); ATL.CStringData* pNewData = SimpleStringCloneData(pSrcData); SimpleStringAttach(pThis, pNewData); return pThis; }
    /// <summary>
    /// Steps back to the 16-byte header and passes it to StringDataRelease. The object's pointer is
    /// left as it was, so the string must not be used afterwards.
    /// </summary>
    public static unsafe void SimpleStringDestruct(ATL.CSimpleString* pThis) { ATL.CStringData* pData = SimpleStringGetData(pThis); StringDataRelease(pData); }
    /// <summary>
    /// Stores a pointer to the characters, not the header. Every accessor subtracts 16 to get back
    /// to the header.
    /// </summary>
    public static unsafe void SimpleStringAttach(ATL.CSimpleString* pThis, ATL.CStringData* pData) { *(void**)pThis = StringDataGetData(pData); }
    /// <summary>
    /// Inverse of StringDataGetData: it steps back over the 16-byte header.
    /// </summary>
    public static unsafe ATL.CStringData* SimpleStringGetData(ATL.CSimpleString* pThis) { return (ATL.CStringData*)(*(nint*)pThis - 16); }
    /// <summary>
    /// Node payload starts 8 bytes after the node header.
    /// </summary>
    public static unsafe void* SafeAllocBufferNodeGetData(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode* pThis) { return (void*)((nint)pThis + 8); }
    /// <summary>
    /// An offset past the end throws. The count is clamped to the characters after _Off. The tail
    /// is shifted left with an overlapping move, then the size is reduced. Example: "abcdef" with
    /// offset 1 and count 2 becomes "adef".
    /// </summary>
    public static unsafe std.DebugString* DebugStringErase(std.DebugString* pThis, uint _Off, uint _Count) { if (DebugStringSize(pThis) < _Off) { StringThrowOutOfRange((std._String_base*)pThis); } if (DebugStringSize(pThis) - _Off < _Count) { _Count = DebugStringSize(pThis) - _Off; } if (0u < _Count) { sbyte* _Ptr = DebugStringGetPtr(pThis); CharMove(_Ptr + _Off, _Ptr + _Off + _Count, DebugStringSize(pThis) - _Off - _Count); uint _Newsize = DebugStringSize(pThis) - _Count; DebugStringSetSize(pThis, _Newsize); } return pThis; }
    /// <summary>
    /// Reads the int at offset 20 as a uint, the same slot StringSize uses.
    /// </summary>
    public static unsafe uint DebugStringSize(std.DebugString* pThis) { return (uint)*(int*)((nint)pThis + 20); }
    /// <summary>
    /// A size above the maximum throws a length error before any allocation. If capacity is too
    /// small, DebugStringReallocate reallocates and keeps the current contents.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public static unsafe bool DebugStringGrow(std.DebugString* pThis, uint _Newsize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Trim) { if (DebugStringMaxSize(pThis) < _Newsize) { StringThrowLength((std._String_base*)pThis); } uint _Capacity = (uint)(*(int*)((nint)pThis + 24)); if (_Capacity < _Newsize) { DebugStringReallocate(pThis, _Newsize, DebugStringSize(pThis)); } else if (_Trim && _Newsize < 16u) { uint _Size = DebugStringSize(pThis); DebugStringTidy(pThis, true, _Newsize < _Size ? _Newsize : _Size); } else if (_Newsize == 0u) { DebugStringSetSize(pThis, 0u); } return 0u < _Newsize; }
    /// <summary>
    /// Writable twin of DebugStringGetConstPtr with the same capacity test. DebugStringErase and
    /// DebugStringAssign write through it.
    /// </summary>
    public static unsafe sbyte* DebugStringGetPtr(std.DebugString* pThis) { nint result; if (16u <= (uint)(*(int*)((nint)pThis + 24))) result = *(nint*)((nint)pThis + 4); else result = (nint)pThis + 4; return (sbyte*)result; }
    /// <summary>
    /// The count is ignored. free releases the whole block, and a null pointer is skipped.
    /// </summary>
    public static unsafe void DebugAllocatorDeallocate(std.DebugHeapAllocator* pThis, sbyte* _Ptr, uint count) { FreeIfNotNull(_Ptr); }
    /// <summary>
    /// The count is ignored. Memory must have come from AllocateChars, which uses new.
    /// </summary>
    public static unsafe void AllocatorDeallocate(std.CharAllocator* pThis, sbyte* _Ptr, uint count) { delete(_Ptr); }
    /// <summary>
    /// Same rules as DebugStringErase: out-of-range offsets throw, the count is clamped, and the
    /// tail moves left before the size shrinks.
    /// </summary>
    public static unsafe std.String* StringErase(std.String* pThis, uint _Off, uint _Count) { if (StringSize(pThis) < _Off) { StringThrowOutOfRange((std._String_base*)pThis); } if (StringSize(pThis) - _Off < _Count) { _Count = StringSize(pThis) - _Off; } if (0u < _Count) { sbyte* _Ptr = StringGetPtr(pThis); CharMove(_Ptr + _Off, _Ptr + _Off + _Count, StringSize(pThis) - _Off - _Count); uint _Newsize = StringSize(pThis) - _Count; StringSetSize(pThis, _Newsize); } return pThis; }
    /// <summary>
    /// Same rules as DebugStringGrow: reallocation goes through StringReallocate, and the size is reset through
    /// StringSetSize.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public static unsafe bool StringGrow(std.String* pThis, uint _Newsize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Trim) { if (StringMaxSize(pThis) < _Newsize) { StringThrowLength((std._String_base*)pThis); } uint _Capacity = (uint)(*(int*)((nint)pThis + 24)); if (_Capacity < _Newsize) { StringReallocate(pThis, _Newsize, StringSize(pThis)); } else if (_Trim && _Newsize < 16u) { uint _Size = StringSize(pThis); StringTidy(pThis, true, _Newsize < _Size ? _Newsize : _Size); } else if (_Newsize == 0u) { StringSetSize(pThis, 0u); } return 0u < _Newsize; }
    /// <summary>
    /// Writable twin of StringGetConstPtr. StringErase and StringAssign write through it.
    /// </summary>
    public static unsafe sbyte* StringGetPtr(std.String* pThis) { nint result; if (16u <= (uint)(*(int*)((nint)pThis + 24))) result = *(nint*)((nint)pThis + 4); else result = (nint)pThis + 4; return (sbyte*)result; }
    /// <summary>
    /// Throws E_OUTOFMEMORY rather than storing a null buffer, so m_pszBuffer is never left null
    /// after a successful call.
    /// </summary>
    public static unsafe void TempBufferAllocateHeap(ATL.CTempBuffer* pThis, uint nBytes) { sbyte* buffer = (sbyte*)AllocateBytes(nBytes); if (buffer == null) { AtlThrow(-2147024882); } pThis->m_pszBuffer = buffer; }
    /// <summary>
    /// One slot is reserved for the terminator, and the result is never below 1. With the
    /// allocator's maximum of 0xFFFFFFFF this gives 0xFFFFFFFE.
    /// </summary>
    public static unsafe uint DebugStringMaxSize(std.DebugString* pThis) { uint _Num = AllocatorMaxSize((std.CharAllocator*)pThis); return _Num <= 1u ? 1u : _Num - 1u; }
    /// <summary>
    /// Same formula as DebugStringMaxSize, giving 0xFFFFFFFE with the current allocator maximum.
    /// </summary>
    public static unsafe uint StringMaxSize(std.String* pThis) { uint _Num = AllocatorMaxSize((std.CharAllocator*)pThis); return _Num <= 1u ? 1u : _Num - 1u; }
    /// <summary>
    /// A negative count turns into a huge unsigned size, so nChars must not be negative.
    /// </summary>
    public static unsafe void CharCopyChars(sbyte* pchDest, sbyte* pchSrc, int nChars) { memcpy(pchDest, pchSrc, (uint)nChars); }
    /// <summary>
    /// 0x8007000E, E_OUTOFMEMORY.
    /// </summary>
    public static void ThrowOutOfMemory() { AtlThrow(-2147024882); }
    /// <summary>
    /// Passes _Count as a byte count to AllocateChars with no hint. The block must go back through
    /// AllocatorDeallocate, which uses delete.
    /// </summary>
    public static unsafe sbyte* AllocatorAllocate(std.CharAllocator* pThis, uint _Count) { return AllocateChars(_Count, null); }
    /// <summary>
    /// Always uint.MaxValue. The zero check can never pick 1.
    /// </summary>
    public static unsafe uint AllocatorMaxSize(std.CharAllocator* pThis) { uint _Count = uint.MaxValue; return 0u < _Count ? _Count : 1u; }
    /// <summary>
    /// Reads the element count stored at offset 12 of the array object. SchemaGetFieldCount relies
    /// on this slot.
    /// </summary>
    public static unsafe int ArrayGetSize(CArray* pThis) { return *(int*)((nint)pThis + 12); }
    /// <summary>
    /// A null pointer is skipped, so callers do not need to check for it.
    /// </summary>
    public static unsafe void FreeIfNotNull(void* _Ptr) { if (_Ptr != null) { free(_Ptr); } }
    /// <summary>
    /// The hint is ignored. Memory from this must be released with delete, as AllocatorDeallocate
    /// does.
    /// </summary>
    public static unsafe sbyte* AllocateChars(uint _Count, sbyte* hint) { return (sbyte*)@new(_Count); }
    /// <summary>
    /// SimpleStringConstruct sets up the string with the MFC string manager.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public static unsafe ATL.CStringT* CStringConstruct(ATL.CStringT* pThis) { SimpleStringConstruct((ATL.CSimpleString*)pThis, GetStringManager()); return pThis; }
    /// <summary>
    /// Forwards to SimpleStringDestruct, which releases the data through its header.
    /// </summary>
    public static unsafe void CStringDestruct(ATL.CStringT* pThis) { SimpleStringDestruct((ATL.CSimpleString*)pThis); }
    /// <summary>
    /// Returns the stored pointer, which SimpleStringAttach set to the characters just past the
    /// 16-byte header.
    /// </summary>
    public static unsafe sbyte* SimpleStringGetString(ATL.CSimpleString* pThis) { return *(sbyte**)pThis; }
    /// <summary>
    /// The length sits at offset 4 of the data header.
    /// </summary>
    public static unsafe int SimpleStringGetLength(ATL.CSimpleString* pThis) { return *(int*)((nint)SimpleStringGetData(pThis) + 4); }
    /// <summary>
    /// Returns AfxGetStringManager's result unchanged. CStringConstruct calls it for each new
    /// string.
    /// </summary>
    public static unsafe ATL.IAtlStringMgr* GetStringManager() { return AfxGetStringManager(); }
    /// <summary>
    /// Fills the caller-supplied id and returns it, so the caller owns and destroys it.
    /// </summary>
    public static unsafe CDALUniqueId* BaseDataCopyUniqueId(CDALBaseData* pThis, CDALUniqueId* result) { BaseDataGetUniqueId(pThis, result); return result; }
    /// <summary>
    /// The buffer pointer at offset 128 decides whether list items come from a buffer.
    /// BaseListGetBuffer reads the same slot.
    /// </summary>
    public static unsafe int BaseListHasBuffer(CDALBaseList* pThis) { return *(int*)((nint)pThis + 128) == 0 ? 0 : 1; }
    /// <summary>
    /// Passes the index unchanged to EmailAddressBufferElementAt.
    /// </summary>
    public static unsafe CDALEmailAddress* EmailAddressBufferGetAt(CDALEmailAddressBuffer* pThis, int bufIndex) { return EmailAddressBufferElementAt(pThis, bufIndex); }
    /// <summary>
    /// Counts the drivers in the CObArray embedded at offset 4 of the manager, using
    /// ObArrayGetSize.
    /// </summary>
    public static unsafe int DriverMgrGetDriverCount(CDALDriverMgr* pThis) { return ObArrayGetSize((CObArray*)((nint)pThis + 4)); }
    /// <summary>
    /// Open state at offset 116 and logon state at offset 120. Both must match the native
    /// CDALContactDB layout.
    /// </summary>
    public static unsafe int ContactDbGetOpenState(CDALContactDB* pThis) { return *(int*)((nint)pThis + 116); }
    /// <summary>
    /// Returns the raw int at offset 120 without turning it into 0 or 1.
    /// </summary>
    public static unsafe int ContactDbGetLogonState(CDALContactDB* pThis) { return *(int*)((nint)pThis + 120); }
    /// <summary>
    /// Builds a new id from the text stored inline at offset 100. The caller must destroy result.
    /// </summary>
    public static unsafe CDALUniqueId* ContactDbGetUniqueId(CDALContactDB* pThis, CDALUniqueId* result) { UniqueIdConstruct(result, (sbyte*)((nint)pThis + 100)); return result; }
    /// <summary>
    /// Default formatting and name parsing return 0 and leave every output string untouched.
    /// </summary>
    public static unsafe int AppCallbackFormatData(CDALAppCallback* pThis, CDALData* data, ATL.CStringT* formattedStr) { return 0; }
    /// <summary>
    /// fullName is ignored as well, so none of the name parts are produced.
    /// </summary>
    public static unsafe int AppCallbackParseName(CDALAppCallback* pThis, ATL.CStringT* fullName, ATL.CStringT* pFirstName, ATL.CStringT* pLastName, ATL.CStringT* pFirstNamePrefix, ATL.CStringT* pLastNamePrefix, ATL.CStringT* pLastNameSuffix) { return 0; }
    /// <summary>
    /// Passes the index unchanged to ContactBufferElementAt.
    /// </summary>
    public static unsafe CDALContact* ContactBufferGetAt(CDALContactBuffer* pThis, int bufIndex) { return ContactBufferElementAt(pThis, bufIndex); }
    /// <summary>
    /// Stores the flags as given and always reports success.
    /// </summary>
    public static unsafe int IAppCallbackSetManualLogon(IDALAppCallback* pThis, int flags) { pThis->m_bManualLogon = flags; return 1; }
    /// <summary>
    /// Reads the same slot at offset 128 that BaseListHasBuffer tests. Call that first, because the
    /// pointer here is null when no buffer exists.
    /// </summary>
    public static unsafe CDALBaseBuffer* BaseListGetBuffer(CDALBaseList* pThis) { return *(CDALBaseBuffer**)((nint)pThis + 128); }
    /// <summary>
    /// Passes the index unchanged to DirectoryBufferElementAt.
    /// </summary>
    public static unsafe CDALDirectory* DirectoryBufferGetAt(CDALDirectoryBuffer* pThis, int bufIndex) { return DirectoryBufferElementAt(pThis, bufIndex); }
    /// <summary>
    /// Returns the stored pointer without checking it, so it may be null before logon.
    /// </summary>
    public static unsafe CDALSecurity* ContactDbGetSecurity(CDALContactDB* pThis) { return *(CDALSecurity**)((nint)pThis + 156); }
}
