// Types of the C runtime, Win32, MFC, ATL and the C++ library that Module.cs only names: just enough
// for it to compile. The wrapper calls none of their members.
namespace std
{
	/// <summary>
	/// The namespace is called std so these types read as std._Lockit and so on, as the C++ names
	/// do. Each is an empty struct, so it can only be named, not used for data.
	/// </summary>
	public struct _Lockit { }
	public struct _String_base { }
	public struct _DebugHeapTag_t { }
	public struct _DebugHeapString { }
	public struct _Timevec { }
	public struct locale { }
	public struct Allocator { }
	public struct DebugHeapAllocator { }
	public struct DebugString { }
	public struct CharAllocator { }
	public struct ReboundDebugHeapAllocator { }
	public struct ReboundAllocator { }
	public struct String { }
}

namespace ATL
{
	public struct IAtlStringMgr { }
	public struct CStringData { }
	/// <summary>
	/// The fields keep their C layout names; int and uint stand for the Win32 BOOL and DWORD.
	/// </summary>
	public struct CTrace { public int m_fInit; }
	public struct CTraceCategory { public uint m_dwMask; }
	/// <summary>
	/// sbyte* is the C# form of a C char pointer.
	/// </summary>
	public unsafe struct CTraceFileAndLineInfo { public sbyte* m_pszFileName; public int m_nLineNo; }
	public struct CSimpleString { }
	public unsafe struct CW2A { public sbyte* m_psz; }
	public unsafe struct CTempBuffer { public sbyte* m_pszBuffer; }
	public struct CStringT { }
	/// <summary>
	/// This is a class so that the buffer manager can nest under it and be named as
	/// _ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.
	/// </summary>
	public class _ATL_SAFE_ALLOCA_IMPL
	{
		public unsafe struct CAtlSafeAllocBufferManager
		{
			public CAtlSafeAllocBufferNode* m_head;
			/// <summary>
			/// The node type is nested in the manager so that m_head's type resolves inside it.
			/// </summary>
			public struct CAtlSafeAllocBufferNode { }
		}
	}
}

/// <summary>
/// These are in the global namespace so they can be named without a qualifier.
/// </summary>
public struct _OSVERSIONINFOA { }
public struct _s__ThrowInfo { }
public struct HKEY__ { }
public struct CObject { }
public struct CObArray { }
public struct CPtrArray { }
public struct CDWordArray { }
public struct CStringArray { }
public struct CArray { }
public struct CDALAlarmPtrArray { }
public struct CDALContactBuffer { }
public struct CDALEmailAddressBuffer { }
public struct CDALDirectoryBuffer { }
public struct CDALAlarm { }
public struct CDALAlarmArray { }
public struct CDALQueryData { }
public struct CDALEmailAddress { }
public struct CDALEmailAddressList { }
public struct CDALBaseBuffer { }
public struct CDALFieldIdArray { }
public struct CDALInitialFieldsArray { }
public struct CDALContact { }
public struct CDALGroup { }
public struct CDALDirectory { }
public struct IDALSecurity { }
public struct IDALAppCallback { public int m_bManualLogon; }
public unsafe struct CDALAppCallback { public void* pvData; }

// Helpers of the C++ library, ATL and MFC that Module.cs names; nothing calls them.
internal unsafe partial class Module
{
	static bool isWin9x;
	static uint platformCheckFlags;
	static uint stringNpos;
	static uint debugStringNpos;
	/// <summary>
	/// These are declared extern with no body here, so they exist to be named, not called.
	/// </summary>
	static extern void AtlThrow(int hr);
	static extern void LocaleIncref(int id);
	static extern uint AtlGetConversionACP();
	static extern void StringDataRelease(ATL.CStringData* data);
	static extern ATL.CStringData* SimpleStringCloneData(ATL.CStringData* data);
	static extern void BitArrayAssign(CBitArray* bits, CBitArray* initialBits);
	static extern void DebugStringAssignAll(std.DebugString* left, std.DebugString* right);
	static extern sbyte* TempBufferAllocateBytes(ATL.CTempBuffer* buffer, uint elements);
	static extern void SimpleStringConstruct(ATL.CSimpleString* text, ATL.IAtlStringMgr* manager);
	static extern void DebugStringSetSize(std.DebugString* text, uint size);
	static extern void StringSetSize(std.String* text, uint size);
	static extern void DebugStringReallocate(std.DebugString* text, uint size, uint oldSize);
	static extern void StringReallocate(std.String* text, uint size, uint oldSize);
	static extern CDALEmailAddress* EmailAddressBufferElementAt(CDALEmailAddressBuffer* buffer, int index);
	static extern CDALContact* ContactBufferElementAt(CDALContactBuffer* buffer, int index);
	static extern CDALDirectory* DirectoryBufferElementAt(CDALDirectoryBuffer* buffer, int index);
	static extern void MercuryCallbackDestruct(AdalWrapper.MercuryCallback* callback);
}
