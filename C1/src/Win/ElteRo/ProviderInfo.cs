using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.ElteRo
{
	/// <summary>
	/// Product information behind the designer's About verb.
	/// </summary>
	internal static class ProviderInfo
	{
		internal static void ShowAboutBox(object component)
		{
			AssemblyName an = component.GetType().Assembly.GetName();
			MessageBox.Show(an.Name + " " + an.Version, an.Name);
		}
	}
}
