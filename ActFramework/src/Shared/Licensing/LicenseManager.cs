using System;
using Microsoft.Win32;

namespace Act.Shared.Licensing
{
	public enum ProductTier
	{
		None,
		Trial,
		Standard,
		Professional
	}

	/// <summary>
	/// Reads the licence installed on this machine (HKLM\SOFTWARE\ACT\License, value ProductTier).
	/// With no licence installed the tier is None.
	/// </summary>
	public class LicenseManager
	{
		private const string LICENSE_KEY = @"SOFTWARE\ACT\License";

		public ProductTier ProductTier
		{
			get
			{
				try
				{
					using (RegistryKey key = Registry.LocalMachine.OpenSubKey(LICENSE_KEY))
					{
						object tier = key == null ? null : key.GetValue("ProductTier");
						if (tier != null)
							return (ProductTier)Enum.Parse(typeof(ProductTier), tier.ToString(), true);
					}
				}
				catch
				{
				}
				return ProductTier.None;
			}
		}
	}
}
