using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("COleDBSecurity DLL")]
[assembly: AssemblyDescription("IOleDBSecurity DLL, also known as COleDBSecurity.DLL has OpenPAD and HashString methods for accessing PAD files.")]
[assembly: AssemblyConfiguration("COleDBSecurity DLL, IOleDBSecurity DLL")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("IOleDBSecurity DLL, COleDBSecurity DLL")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("Act, IOleDBSecurity DLL, COleDBSecurity DLL")]
[assembly: AssemblyCulture("")]		

[assembly: AssemblyVersion("0.0.0.0")]

[assembly: AssemblyDelaySign(false)]
[assembly: AssemblyKeyFile("")]
[assembly: AssemblyKeyName("")]
