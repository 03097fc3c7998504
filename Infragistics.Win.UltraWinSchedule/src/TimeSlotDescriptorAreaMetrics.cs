using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule
{
	using Infragistics.Win;
	using Infragistics.Win.UltraWinSchedule.DayView;

	/// <summary>
	/// This class maintains metrics about the TimeSlotArea. 
	/// </summary>
	internal class TimeSlotDescriptorAreaMetrics
	{
		#region Private Variables

		/// <summary>
		/// The space between the edge of a time slot and the short and long divider lines.
		/// </summary>
		internal static readonly int DIVIDER_LINE_EDGE_PADDING = 5;

		private UltraDayView dayView = null;

		private bool heightDirty = true;
		private bool widthDirty = true;

		#region Primitives for size info.

		private int width = 0;
		private int height = 0;

		#endregion // Primitives for size info.

		#region Primitives for gutter padding calcualations.

		private int shortDividerLineLength = 0; 

		private Size hourSize;
		private Size minuteSize;

		#endregion // Primitives for gutter padding calcualations.

		#endregion // Private Variables

		#region Constructor

		/// <summary>
		/// Initializes a new TimeSlotDescriptorAreaMetrics instance.
		/// </summary>
		internal TimeSlotDescriptorAreaMetrics( UltraDayView dayView )
		{
			this.dayView = dayView;
		}

		#endregion // Constructor

		#region Public Properties
		#region VerifyHeight

		/// <summary>
		/// Verifies the cached height and recalculates if necessary.
		/// </summary>
		void VerifyHeight()
		{
			if ( heightDirty )
			{
				heightDirty = false;
				// The area fills the control below the heading, clamped at zero when the control
				// is shorter than the heading.
				this.height = Math.Max( this.dayView.UIElement.RectInsideBorders.Height - this.dayView.HeadingAreaHeight, 0 );
			}
		}

		#endregion // VerifyHeight
		#region DividerLineEdgePadding

		/// <summary>
		/// Returns the space between the edges of time slots and the short and long divider line.
		/// </summary>
		internal int DividerLineEdgePadding
		{
			get
			{
				return DIVIDER_LINE_EDGE_PADDING;
			}
		}

		#endregion // DividerLineEdgePadding
		#region Height

		/// <summary>
		/// Returns the height of the TimeSlotDescriptor area.
		/// </summary>
		internal int Height
		{
			get
			{
				this.VerifyHeight();
				return this.height;
			}
		}

		#endregion // Height
		#region HeightDirty

		/// <summary>
		/// Gets/sets the dirty state of the height.
		/// </summary>
		internal bool HeightDirty
		{
			get
			{
				return this.heightDirty;
			}
			set
			{
				this.heightDirty = value;
			}
		}

		#endregion // HeightDirty
		#region HourSize

		/// <summary>
		/// Returns the size of the area occupied by the hour descriptor text.
		/// </summary>
		internal System.Drawing.Size HourSize
		{
			get
			{
				this.VerifyWidth();
				this.VerifyHeight();

				return this.hourSize;
			}
		}

		#endregion // HourSize
		#region MinuteSize

		/// <summary>
		/// Returns the size of the area occupied by the minute descriptor text.
		/// </summary>
		internal System.Drawing.Size MinuteSize
		{
			get
			{
				this.VerifyWidth();
				this.VerifyHeight();

				return this.minuteSize;
			}
		}

		#endregion // MinuteSize
		#region ShortDividerLineLength

		/// <summary>
		/// Returns the length of the short divider line.
		/// </summary>
		internal int ShortDividerLineLength
		{
			get
			{
				this.VerifyWidth();

				return this.shortDividerLineLength;
			}
		}

		#endregion // ShortDividerLineLength
		#region VerifyWidth

		/// <summary>
		/// Verifies the cached width and recalculates if necessary.
		/// </summary>
		void VerifyWidth()
		{
			if ( this.widthDirty )
			{
				this.widthDirty = false;

				// The descriptor font is resolved as the descriptor area resolves it; the area need
				// not exist yet, since the layout asks for this width before creating it.
				AppearanceData appData = new AppearanceData();
				AppearancePropFlags appFlags = AppearancePropFlags.FontData;

				this.dayView.ResolveTimeSlotDescriptorAppearance( ref appData, ref appFlags );

				// The height is measured with horizontal text, then the width is measured with the
				// configured rotation.
				appData.FontData.Rotation = TextOrientation.Horizontal;			

				Size tmpSize = this.dayView.MeasureString( appData, this.dayView.TimeSlotDescriptorFormats[this.dayView.Hour1Format].Format );
				appData.FontData.Rotation = this.dayView.Hour1TextOrientation;


				// Width comes from the rotated measure limited to the horizontal width; height
				// comes from the horizontal measure.
				this.hourSize = new Size( this.dayView.MeasureString( appData, this.dayView.TimeSlotDescriptorFormats[this.dayView.Hour1Format].Format, tmpSize.Width, false ).Width,
					tmpSize.Height );
			
				appData.FontData.Rotation = TextOrientation.Horizontal;			

				tmpSize = this.dayView.MeasureString( appData, this.dayView.TimeSlotDescriptorFormats[this.dayView.Minute1Format].Format );
				appData.FontData.Rotation = this.dayView.Minute1TextOrientation;

				this.minuteSize = new Size( this.dayView.MeasureString( appData, this.dayView.TimeSlotDescriptorFormats[this.dayView.Minute1Format].Format, tmpSize.Width, false ).Width,
					tmpSize.Height );

				this.shortDividerLineLength = 5;

				// Padding 5, line 5, hour 30, minute 20 and descriptor padding p give 5 + 5 + 30 +
				// p = 40 + p.
				this.width = Math.Max( DIVIDER_LINE_EDGE_PADDING, shortDividerLineLength ) + 
					DIVIDER_LINE_EDGE_PADDING + 
					Math.Max( this.hourSize.Width, minuteSize.Width ) + 
					DayView.DescriptorUIElementBase.DESCRIPTOR_HORIZONTAL_PADDING;
			}
		}

		#endregion // VerifyWidth
		#region Width

		/// <summary>
		/// Returns the width of the TimeSlotDescriptor area.
		/// </summary>
		internal int Width
		{
			get
			{
				this.VerifyWidth();
				return this.width;
			}
		}

		#endregion // Width
		#region WidthDirty

		/// <summary>
		/// Gets/sets the dirty state of the width.
		/// </summary>
		internal bool WidthDirty
		{
			get
			{
				return this.widthDirty;
			}
			set
			{
				this.widthDirty = value;
			}
		}

		#endregion // WidthDirty
		#endregion // Public Properties
	}
}
