/*
 * Shows minute text inside the day view; it starts with the text "99", and its appearance comes
 * first from the owning UltraDayView and then from the base text element.
 */
using System.Windows.Forms;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.Win;


namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// UIElement for the 99 in 12:99
	/// </summary>
	public class MinuteUIElement : TextUIElement
	{
		#region Contructor
		public MinuteUIElement( UIElement parent ) 
			: base( parent, "99" )
		{
		}
		#endregion Contructor

		#region InitAppearance
		protected override void InitAppearance( ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps )
		{
			// The day view resolves its minute appearance before the base element gets the same
			// flags.
			this.DayView.ResolveMinuteElementAppearance( ref appearance,
				ref requestedProps );

			base.InitAppearance( ref appearance, ref requestedProps );
		}
		#endregion InitAppearance

		#region DayView

		internal UltraDayView DayView
		{
			get
			{
				// The cast throws InvalidCastException if the owning control is not an
				// UltraDayView.
				return (UltraDayView)this.Control;
			}
		}

		#endregion DayView
	}
}
