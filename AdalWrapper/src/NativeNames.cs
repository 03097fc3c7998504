// Types of the C runtime, Win32, MFC, ATL and the C++ library that Module.cs only names: just enough
// for it to compile. The wrapper calls none of their members.
namespace std
{
	public struct _Lockit { }
	public struct _String_base { }
	public struct _DebugHeapTag_t { }
	public struct _DebugHeapString { }
	public struct _Timevec { }
	public struct locale { }
	public struct a { }
	public struct bb { }
	public struct bc { }
	public struct bd { }
	public struct bk { }
	public struct bl { }
	public struct c { }
}

namespace ATL
{
	public struct IAtlStringMgr { }
	public struct CStringData { }
	public struct CTrace { public int m_fInit; }
	public struct CTraceCategory { public uint m_dwMask; }
	public unsafe struct CTraceFileAndLineInfo { public sbyte* m_pszFileName; public int m_nLineNo; }
	public struct be { }
	public unsafe struct x { public sbyte* m_psz; }
	public unsafe struct y { public sbyte* m_pszBuffer; }
	public struct z { }
	public class _ATL_SAFE_ALLOCA_IMPL
	{
		public unsafe struct q
		{
			public CAtlSafeAllocBufferNode* m_head;
			public struct CAtlSafeAllocBufferNode { }
		}
	}
}

public struct _OSVERSIONINFOA { }
public struct _s__ThrowInfo { }
public struct HKEY__ { }
public struct CObject { }
public struct CObArray { }
public struct CPtrArray { }
public struct CDWordArray { }
public struct CStringArray { }
public struct cb { }
public struct bj { }
public struct cg { }
public struct ct { }
public struct cz { }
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
	static bool aah;
	static uint aai;
	static uint yi;
	static uint yj;
	static extern void kqs(int hr);
	static extern void kqg(int id);
	static extern uint kqo();
	static extern void kqx(ATL.CStringData* data);
	static extern ATL.CStringData* kvj(ATL.CStringData* data);
	static extern void krp(CBitArray* bits, CBitArray* initialBits);
	static extern void ktr(std.bc* left, std.bc* right);
	static extern sbyte* kur(ATL.y* buffer, uint elements);
	static extern void kuu(ATL.be* text, ATL.IAtlStringMgr* manager);
	static extern void kvb(std.bc* text, uint size);
	static extern void kvg(std.c* text, uint size);
	static extern void kvl(std.bc* text, uint size, uint oldSize);
	static extern void kvn(std.c* text, uint size, uint oldSize);
	static extern CDALEmailAddress* kwe(ct* buffer, int index);
	static extern CDALContact* kwq(cg* buffer, int index);
	static extern CDALDirectory* kwz(cz* buffer, int index);
	static extern void kwv(AdalWrapper.MercuryCallback* callback);
}
