using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Infragistics.Shared
{
	/// <summary>
	/// The licence a licensed component holds. The controls of this program keep no licence (their field
	/// stays null); the type is what their IUltraLicensedComponent.License returns.
	/// </summary>
	public class UltraLicense : License
	{
		private readonly string key;

		public UltraLicense( string key ) { this.key = key; }

		public override string LicenseKey { get { return this.key; } }

		public override void Dispose() { }
	}

	/// <summary>
	/// A component that holds a licence.
	/// </summary>
	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	/// <summary>
	/// The editor of a component's About property in the designer: the property has no value to edit, so
	/// the editor shows nothing and returns the value unchanged.
	/// </summary>
	public class AboutDialogEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.None;
		}
	}
}
