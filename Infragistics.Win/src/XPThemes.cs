using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Infragistics.Win
{
	/// <summary>
	/// Whether the desktop draws with a visual-style theme, and the theme's color scheme name
	/// ("NormalColor", "HomeStead", "Metallic"...). Where the platform has no visual styles,
	/// no theme is active.
	/// </summary>
	public class XPThemes
	{
		/// <summary>
		/// True when the user has a visual-style theme on.
		/// </summary>
		public static bool IsThemeActive
		{
			get
			{
				try { return VisualStyleInformation.IsSupportedByOS && VisualStyleInformation.IsEnabledByUser; }
				catch { return false; }
			}
		}

		/// <summary>
		/// True when this application draws with the active theme.
		/// </summary>
		public static bool IsAppThemed
		{
			get
			{
				return IsThemeActive && VisualStyleState.NoneEnabled != Application.VisualStyleState;
			}
		}

		/// <summary>
		/// True when the application's controls draw with visual styles.
		/// </summary>
		public static bool AppControlsThemeThemed
		{
			get
			{
				try { return IsAppThemed && Application.RenderWithVisualStyles; }
				catch { return false; }
			}
		}

		/// <summary>
		/// The color scheme of the active theme, null when no theme is active.
		/// </summary>
		public static string CurrentThemeName
		{
			get
			{
				if ( !IsThemeActive )
					return null;

				try { return VisualStyleInformation.ColorScheme; }
				catch { return null; }
			}
		}
	}
}
