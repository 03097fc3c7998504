using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;

namespace Infragistics.Win.UltraWinSchedule
{
	public partial class UltraCalendarCombo
	{
		/// <summary>Creates a calendar combo with no date, a Today button and its own calendar info.</summary>
		public UltraCalendarCombo()
		{
			this.BuildExactFormatsNoSymbols();
			this.embeddableOwner = new CalendarComboEmbeddableOwner( this );
			this.BackColor = SystemColors.Window;

			// The editor's keys come to the control (its key mappings, the Tab key) and its changes are checked.
			EmbeddableEditorBase editor = this.Editor;
			editor.ValueChanged += this.EditorValueChangedEventHandler;
			editor.KeyDown += this.EditorKeyDownEventHandler;
			editor.KeyPress += this.EditorKeyPressEventHandler;
			editor.KeyUp += this.EditorKeyUpEventHandler;
		}

		internal override MetricInfo CreateMonthSizeInfo()
		{
			return new ComboMetricsClass( this );
		}

		internal partial class ComboMetricsClass
		{
			/// <summary>Measures the date button area again when the metrics changed.</summary>
			internal void UpdateComboSizeCache()
			{
				if ( this.isUpdatingCache || this.comboMetricsVersion == this.Version )
					return;
				this.isUpdatingCache = true;
				try
				{
					this.comboMetricsVersion = this.Version;
					this.dateButtonSize = this.GetButtonSize();
					this.dateButtonSizeActual = this.dateButtonSize;
					this.interButtonSpacing = 6;
					this.interButtonSpacingExtra = 0;
					this.dateButtonAreaPadding = new Size( 4, 4 );
					this.dateButtonAreaSpacing = new Size( 4, 4 );
					int count = this.visibleDateButtonCount;
					this.dateButtonAreaSize = count == 0 ? Size.Empty
						: new Size( count * this.dateButtonSize.Width + ( count - 1 ) * this.interButtonSpacing, this.dateButtonSize.Height );
					this.totalButtonAreaSize = count == 0 ? Size.Empty
						: new Size( this.dateButtonAreaSize.Width + 2 * this.dateButtonAreaPadding.Width, this.dateButtonAreaSize.Height + 2 * this.dateButtonAreaSpacing.Height );
					this.totalCalendarSize = this.MonthSize;
					this.isDateButtonAreaTooSmall = this.totalButtonAreaSize.Width > this.totalCalendarSize.Width;
				}
				finally
				{
					this.isUpdatingCache = false;
				}
			}
		}
	}
}
