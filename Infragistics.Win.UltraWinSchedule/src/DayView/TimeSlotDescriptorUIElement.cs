/*
 * Draws one time-slot descriptor in the day view's time column. It shows a label for the hour in
 * which its first slot starts, plus divider lines and minute labels for the other slots it spans.
 * PositionChildElements builds the labels as HourUIElement and MinuteUIElement children, reusing
 * ones found among the previous children. It picks a multi-slot layout (an hour cell plus a minute
 * or AM/PM cell) or a single-slot layout (the full time text). The hour format comes from the
 * current culture's long time pattern through HourPattern and Is24Hour. DrawForeground paints the
 * lines and minute numbers directly, and a left double-click opens the appointment dialog for the
 * slot nearest the cursor.
 */
#region Using directives

using System;
using System.Text.RegularExpressions; 
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Shared;

#endregion

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// TimeSlotDescriptorUIElement
	/// </summary>
	///
	
	public class TimeSlotDescriptorUIElement :	UIElement
	{
		#region Member Variables

		/// <summary>
		/// Index into DayView.TimeSlots of the first slot this descriptor covers; FirstTimeSlot
		/// checks it against the collection's count before using it.
		/// </summary>
		private int firstTimeSlotIndex;
		private int firstVisibleTimeSlotIndex;
		private bool isFirstDescriptor;
		/// <summary>
		/// In 12-hour format, true makes the multi-slot layout show the AM/PM designator instead of
		/// "00", so the topmost fully visible descriptor carries it.
		/// </summary>
		private bool isFirstCompletelyVisibleDescriptor;
		/// <summary>
		/// When true, DrawForeground closes the column with a line along the bottom edge.
		/// </summary>
		private bool isLastDescriptor;
		/// <summary>
		/// Set by OnMouseDown and read by OnDoubleClick, so only a double-click whose mouse down
		/// used the left button opens the appointment dialog.
		/// </summary>
		private MouseButtons lastMouseDownButton = MouseButtons.None;

		#endregion Member Variables
		
		#region Constructor

		public TimeSlotDescriptorUIElement( UIElement parent, int firstTimeSlotIndex, int firstVisibleTimeSlotIndex, bool isFirstDescriptor, bool isFirstCompletelyVisibleDescriptor, bool isLastDescriptor ) : base( parent )
		{
			this.firstTimeSlotIndex = firstTimeSlotIndex;
			this.firstVisibleTimeSlotIndex = firstVisibleTimeSlotIndex;
			this.isFirstDescriptor = isFirstDescriptor;
			this.isFirstCompletelyVisibleDescriptor = isFirstCompletelyVisibleDescriptor;
			this.isLastDescriptor = isLastDescriptor;
		}
		
		#endregion Constructor
		
		#region Methods

		#region Overridden Methods

		/// <summary>
		/// Rebuilds the children on each layout pass. The old collection is set aside and the live
		/// one cleared. Existing hour and minute elements are then pulled out of the old set, so
		/// they are reused rather than recreated. Only elements added back to ChildElements below
		/// remain children.
		/// </summary>
		protected override void PositionChildElements()
		{
			UIElementsCollection oldElements = this.ChildElements;
			
			this.childElementsCollection = null;

			HourUIElement hourElement = (HourUIElement)UIElement.ExtractExistingElement( oldElements, typeof(HourUIElement), true );
			if ( hourElement == null )
			{
				hourElement = new HourUIElement( this );
			}

			DateTimeFormatInfo dtfi = DateTimeFormatInfo.CurrentInfo;
			string hourPattern = TimeSlotDescriptorUIElement.HourPattern;
			bool is24HourFormat = TimeSlotDescriptorUIElement.Is24Hour;
   
			// With several slots per descriptor, a right-aligned hour cell sits left of the short
			// divider lines and a separate minute cell holds "00" or the AM/PM designator. With a
			// single slot, one cell carries the full time text.
			if ( this.DayView.TimeSlotsPerDescriptor > 1 )
			{
				// Hour text only, e.g. "3" for 15:00 with an h pattern or "15" with an H pattern.
				// Trim removes the space HourPattern may append.
				hourElement.Text = this.FirstTimeSlot.StartTime.ToString( hourPattern ).Trim();

				Rectangle rect = this.RectInsideBorders;
	
				// Places the hour cell so it ends near the short divider lines. Starting from the
				// inner right edge, it backs off the edge padding, the short line length and its
				// own width plus 2, then shifts 8 pixels right.
				rect.X = this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding - this.DayView.TimeSlotDescriptorAreaMetrics.ShortDividerLineLength - ( this.DayView.TimeSlotDescriptorAreaMetrics.HourSize.Width + 2 );
				rect.X += 8;
				rect.Width = this.DayView.TimeSlotDescriptorAreaMetrics.HourSize.Width + 2;
				hourElement.Rect = rect;
				hourElement.TextHAlign = Infragistics.Win.HAlign.Right;
				hourElement.TextVAlign = Infragistics.Win.VAlign.Middle;

				this.ChildElements.Add( hourElement );
				
				MinuteUIElement minuteElement = (MinuteUIElement)UIElement.ExtractExistingElement( oldElements, typeof(MinuteUIElement), true );
				if ( minuteElement == null )
				{
					minuteElement = new MinuteUIElement( this );
				}
        
				if ( !is24HourFormat )
				{
					// In 12-hour format, the designator appears on the first completely visible
					// descriptor and on the noon descriptor. Hours 12 to 23 get the PM designator,
					// lowercased with the current culture; every other descriptor reads "00".
					if ( isFirstCompletelyVisibleDescriptor || this.FirstTimeSlot.StartTime.Hour == 12 )
					{
						if ( this.FirstTimeSlot.StartTime.Hour > 11 )
							minuteElement.Text = dtfi.PMDesignator.ToLower( CultureInfo.CurrentCulture );
						else 
							minuteElement.Text = dtfi.AMDesignator.ToLower( CultureInfo.CurrentCulture );
					}
					else
						minuteElement.Text = "00";
				}
				else
					minuteElement.Text = "00";

				minuteElement.TextHAlign = Infragistics.Win.HAlign.Center;
				minuteElement.TextVAlign = Infragistics.Win.VAlign.Middle;


				rect = this.RectInsideBorders;

				// The minute cell starts its minute width plus one pixel left of the divider
				// padding and stretches to the inner right edge. It is one slot tall
				// (TimeSlotHeight - 1, starting 1 pixel down).
				rect.X = this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding - this.DayView.TimeSlotDescriptorAreaMetrics.MinuteSize.Width;
				rect.X -= 1;
				rect.Y += 1;
				rect.Height = this.DayView.TimeSlotHeight - 1;
				rect.Width = this.RectInsideBorders.Right - rect.X;

				minuteElement.Rect = rect;

				this.ChildElements.Add( minuteElement );

			}	
			else
			{
				// 24-hour times, and hours other than 0 and 12, get the time separator and "00";
				// midnight and noon get a designator instead. With an h pattern, 15:00 gives "3"
				// plus separator and "00", 0:00 gives "12" plus the AM designator, and 12:00 gives
				// "12" plus the PM designator.
				string hourText = this.FirstTimeSlot.StartTime.ToString( hourPattern ).Trim();
				
				int hours = this.FirstTimeSlot.StartTime.Hour;
				if ( is24HourFormat || hours % 12 != 0 )
				{
					hourText += DateTimeFormatInfo.CurrentInfo.TimeSeparator;
					hourText += "00";
				}				
				else if ( hours == 0 )
					hourText = string.Format( "{0} {1}", hourText, dtfi.AMDesignator );
				else 
					hourText = string.Format( "{0} {1}", hourText, dtfi.PMDesignator );
				
				hourElement.Text = hourText;

				Rectangle rect = this.RectInsideBorders;

				// Leaves 5 pixels of right margin and, like the minute cell, spans one slot height
				// starting 1 pixel below the top.
				rect.Width -= 5;
				rect.Y += 1;
				rect.Height = this.DayView.TimeSlotHeight - 1;

				hourElement.Rect = rect;
				hourElement.TextHAlign = Infragistics.Win.HAlign.Right;
				hourElement.TextVAlign = Infragistics.Win.VAlign.Middle;

				this.ChildElements.Add( hourElement );
			}
		}

		/// <summary>
		/// Returns the first run of h or H characters in the current culture's long time pattern,
		/// for use as a custom hour format. A single character gets a trailing space, because
		/// DateTime.ToString treats a one-character format string as a standard format specifier;
		/// callers Trim the result. With no h or H in the pattern it falls back to "h ". The regex
		/// is built on first use and kept in the static field.
		/// </summary>
		private static string HourPattern
		{
			get
			{
				if ( regex == null )
				{
					regex = new Regex("(h+|H+)", RegexOptions.None | RegexOptions.Compiled);
				}

				// just use this to extract the pattern...
				Match match = regex.Match(DateTimeFormatInfo.CurrentInfo.LongTimePattern);
				
				if (!match.Success)
					return "h ";

				if (match.Captures[0].Length == 1)
					return match.Captures[0].Value + ' ';

				return match.Captures[0].Value;
			}
		}

		/// <summary>
		/// True when the extracted hour pattern uses H, the 24-hour specifier. Each call rescans
		/// the culture pattern through HourPattern.
		/// </summary>
		private static bool Is24Hour
		{
			get
			{
				string hourPattern = HourPattern;
				return (hourPattern != null && hourPattern.IndexOf('H') >= 0);
			}
		}

		/// <summary>
		/// Empty body, so this element fills no background of its own.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Builds a fixed 8.25-point font from the appearance's font name, applying bold or italic
		/// only when the setting is explicitly True. If building it throws, Arial at the same size
		/// is used instead. The brush and font are created here and disposed at the end, while the
		/// pen is taken from drawParams.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Pen pen = drawParams.GetPen( DrawCache.PenType.Solid, this.DayView.TimeSlotDescriptorAreaDividerLineColor );
			Brush brush = new SolidBrush( this.DayView.TimeSlotDescriptorAppearance.ForeColor );

			bool is_italic = ( this.DayView.TimeSlotDescriptorAppearance.FontData.Italic == Infragistics.Win.DefaultableBoolean.True );
			bool is_bold = ( this.DayView.TimeSlotDescriptorAppearance.FontData.Bold == Infragistics.Win.DefaultableBoolean.True );
			bool is_both = is_italic && is_bold;
			string fontName = this.DayView.TimeSlotDescriptorAppearance.FontData.Name;

			Font font = null;
            
			try
			{
				if (is_both)
					font = new Font(fontName, 8.25f, FontStyle.Bold | FontStyle.Italic);
				else
					if (is_italic)
					font = new Font(fontName, 8.25f, FontStyle.Italic);
				else
					if (is_bold)
					font = new Font(fontName, 8.25f, FontStyle.Bold);
				else
					font = new Font(fontName, 8.25f);
			}
			catch
			{
				font = new Font("Arial", 8.25f);
			}

			// Divider across the top of the descriptor, inset by the edge padding on both sides.
			drawParams.Graphics.DrawLine( pen, new Point( this.RectInsideBorders.X + this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, this.RectInsideBorders.Y ), new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, this.RectInsideBorders.Y ) );
			
			for ( int i = 0; i < this.DayView.TimeSlotsPerDescriptor; i++ )
			{
				// Top of slot i within this descriptor. When it lines up with the top of the whole
				// descriptor area, a full-width line is drawn there as well.
				int y = this.RectInsideBorders.Y + i * this.DayView.TimeSlotHeight;

				if ( y == this.ControlElement.GetDescendant( typeof( TimeSlotDescriptorAreaUIElement ) ).Rect.Top )
					drawParams.Graphics.DrawLine( pen, new Point( this.RectInsideBorders.X + this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, y ), new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, y ) );

				// Each boundary between two slots inside the descriptor gets a short line at the
				// right. The last slot's bottom is left to the next descriptor or to the closing
				// line. In time-selection combo mode the minute label is omitted.
				if ( i != this.DayView.TimeSlotsPerDescriptor - 1 )
				{					
					if ( this.DayView.UseAsTimeSelectionComboControl )
					{
						drawParams.Graphics.DrawLine( pen, new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.ShortDividerLineLength + 10, this.RectInsideBorders.Y + ( i + 1 ) * this.DayView.TimeSlotHeight ), new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, this.RectInsideBorders.Y + ( i + 1 ) * this.DayView.TimeSlotHeight ) );						
					}
					else
					{
						// The minute label sits 3 pixels right of where the short line area begins
						// and 2 pixels below the boundary.
						Point minPoint = new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.ShortDividerLineLength + 3, this.RectInsideBorders.Y + ( i + 1 ) * this.DayView.TimeSlotHeight + 2 );

						string minText = "";

						// Minute value for the slot below the boundary, using integer division
						// before multiplying. 4 slots per descriptor give 15, 30, 45; 12 give 5,
						// 10 and onward. Values under 10 get a leading zero, so 5 shows as "05".
						if ( ( 60 / this.DayView.TimeSlotsPerDescriptor * ( i  + 1 ) ) < 10 )
							minText += "0";

						minText += ( 60 / this.DayView.TimeSlotsPerDescriptor * ( i  + 1 ) ).ToString();
				
						drawParams.Graphics.DrawString( minText, font, brush, minPoint );
				
						drawParams.Graphics.DrawLine( pen, new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.ShortDividerLineLength + 10, this.RectInsideBorders.Y + ( i + 1 ) * this.DayView.TimeSlotHeight ), new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, this.RectInsideBorders.Y + ( i + 1 ) * this.DayView.TimeSlotHeight ) );
					}
				}
			}

			if ( this.IsLastDescriptor )
				drawParams.Graphics.DrawLine( pen, new Point( this.RectInsideBorders.X + this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, this.RectInsideBorders.Bottom ), new Point( this.RectInsideBorders.Right - this.DayView.TimeSlotDescriptorAreaMetrics.DividerLineEdgePadding, this.RectInsideBorders.Bottom ) );

			brush.Dispose();
			font.Dispose();
		}

		/// <summary>
		/// Runs base handling first, then opens the dialog only when AutoAppointmentDialog is on
		/// and the preceding mouse down used the left button. The current in-place edit is ended
		/// before the dialog opens. The dialog starts at the slot nearest the cursor, after
		/// converting the cursor from screen to client coordinates; if no slot is found, nothing
		/// opens.
		/// </summary>
		protected override void OnDoubleClick( bool adjustableArea )
		{
			base.OnDoubleClick( adjustableArea );

			if ( this.DayView.AutoAppointmentDialog == false )
				return;
			
			if ( this.lastMouseDownButton != MouseButtons.Left )
				return;

			// End in-place editing
			this.DayView.InPlaceApptEditManager.EndCurrentEdit( true );

			// Convert screen point to client coordinates
			Point clientPoint = this.DayView.PointToClient( System.Windows.Forms.Cursor.Position );

			// Get the time slot closest to the mouse location
			TimeSlotUIElement timeSlot = this.DayView.TimeSlotNearestPoint( clientPoint, false );

			// Display the appointment dialog if we found a timeslot
			if ( timeSlot != null )
				this.DayView.DisplayAppointmentDialog( false, timeSlot.StartDateTime );
		}

		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			bool retVal = base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			this.lastMouseDownButton = e.Button;
			return retVal;
		}

		#endregion Overridden Methods

		#endregion Methods

		#region Properties
		
		#region Public Properties

		/// <summary>
		/// Gets the item that this element represents
		/// </summary>
		public override Infragistics.Shared.ISelectableItem SelectableItem
		{
			// Resolves the item from the current cursor position rather than from this element,
			// giving the nearest time slot's item, or null when none is found.
			get
			{
				// Convert screen point to client coordinates
				Point ptScreen = Cursor.Position;
				Point ptClient = DayView.PointToClient(ptScreen);

				// Get the time slot closest to the mouse location
				TimeSlotUIElement timeSlot = this.DayView.TimeSlotNearestPoint( ptClient, false );
				if ( timeSlot != null )
					return timeSlot.SelectableItem;

				return null;				
			}
		}

		/// <summary>
		/// Gets the first time slot described by this element
		/// </summary>
		public TimeSlot FirstTimeSlot
		{
			get
			{
				// Throws ArgumentException when the stored index is beyond the last slot in
				// DayView.TimeSlots.
				if ( this.firstTimeSlotIndex > this.DayView.TimeSlots.Count - 1 )
					throw new ArgumentException();

				return this.DayView.TimeSlots[ this.firstTimeSlotIndex ];
			}
		}

		#endregion Public Properties

		#region Private Properties
		
		internal UltraDayView DayView
		{
			get
			{
				// Casts the owning control; a host of any other type throws InvalidCastException
				// here.
				return (UltraDayView)this.Control;
			}
		}

		internal int FirstTimeSlotIndex
		{
			get
			{
				return this.firstTimeSlotIndex;
			}
			set
			{
				this.firstTimeSlotIndex = value;
			}
		}

		internal int FirstVisibleTimeSlotIndex
		{
			get
			{
				return this.firstVisibleTimeSlotIndex;
			}
			set
			{
				this.firstVisibleTimeSlotIndex = value;
			}
		}

		internal bool IsFirstDescriptor
		{
			get
			{
				return this.isFirstDescriptor;
			}
			set
			{
				this.isFirstDescriptor = value;
			}
		}

		internal bool IsFirstCompletelyVisibleDescriptor
		{
			get
			{
				return this.isFirstCompletelyVisibleDescriptor;
			}
			set
			{
				this.isFirstCompletelyVisibleDescriptor = value;
			}
		}

		internal bool IsLastDescriptor
		{
			get
			{
				return this.isLastDescriptor;
			}
			set
			{
				this.isLastDescriptor = value;
			}
		}

		#endregion Private Properties

		#endregion Properties

		internal static readonly string SMALL_FONT_NAME = "Tahoma";
		internal static readonly int SMALL_FONT_SIZE = 8;
		internal static readonly DefaultableBoolean SMALL_FONT_BOLD = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean SMALL_FONT_ITALIC = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean SMALL_FONT_UNDERLINE = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean SMALL_FONT_STRIKEOUT = DefaultableBoolean.False;

		internal static readonly string LARGE_FONT_NAME = "Tahoma";
		internal static readonly int LARGE_FONT_SIZE = 16;
		internal static readonly DefaultableBoolean LARGE_FONT_BOLD = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean LARGE_FONT_ITALIC = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean LARGE_FONT_UNDERLINE = DefaultableBoolean.False;
		internal static readonly DefaultableBoolean LARGE_FONT_STRIKEOUT = DefaultableBoolean.False;

		/// <summary>
		/// Created on first use by HourPattern and shared by every instance.
		/// </summary>
		private static Regex regex = null;
	}	
}
