using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Infragistics.Shared
{
	/// <summary>
	/// Localized strings of the calling assembly: its resource "&lt;assembly name&gt;.strings"
	/// (a .resx compiled in with that name). A name with no entry is returned as it is.
	/// </summary>
	public sealed class SR
	{
		private static Hashtable managers = new Hashtable();

		private SR()
		{
		}

		/// <summary>
		/// Returns the string resource named name, formatted with args when given.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public static string GetString( string name, params object[] args )
		{
			return GetString( Assembly.GetCallingAssembly(), name, args );
		}

		/// <summary>
		/// Returns the string resource named name of the given assembly.
		/// </summary>
		public static string GetString( Assembly assembly, string name, params object[] args )
		{
			string value = null;
			ResourceManager rm = GetManager( assembly );

			try
			{
				if ( null != rm )
					value = rm.GetString( name );
			}
			catch ( MissingManifestResourceException )
			{
			}

			if ( null == value )
				value = name;

			if ( null != args && args.Length > 0 )
				value = string.Format( value, args );

			return value;
		}

		private static ResourceManager GetManager( Assembly assembly )
		{
			lock ( managers )
			{
				if ( managers.Contains( assembly ) )
					return (ResourceManager)managers[assembly];

				ResourceManager rm = null;
				string baseName = assembly.GetName().Name + ".strings";

				if ( null != assembly.GetManifestResourceInfo( baseName + ".resources" ) )
					rm = new ResourceManager( baseName, assembly );

				managers[assembly] = rm;
				return rm;
			}
		}
	}
}
