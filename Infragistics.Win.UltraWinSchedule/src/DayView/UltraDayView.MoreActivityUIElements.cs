using System.Windows.Forms;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// UIElement for the more arrow initial display
	/// </summary>
	public class MoreActivityUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// This element only creates itself. It draws and positions nothing of its own.
		/// </summary>
		public MoreActivityUIElement( UIElement parent ) : base( parent )
		{
		}

		#endregion Constructor
	}
}
