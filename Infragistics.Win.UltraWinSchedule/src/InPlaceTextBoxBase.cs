/*
 * Provides a borderless TextBox that an owning control overlays for in-place text entry and that
 * passes focus and key events to that owner. InPlaceTextBoxBase forwards GotFocus and LostFocus to
 * the IInPlaceTextBoxOwner, which takes them over by returning true. It sends key events to the
 * owner when the owner also implements ISilentTextBoxOwner, and it keeps its own clone of any font
 * assigned to it. InPlaceTextBox offers Escape and Return to ProcessDialogKey first and drops the
 * WM_CHAR that follows. It also turns a primary-button press on the unfocused box into a focus
 * request.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;

using Infragistics.Shared;

using Infragistics.Win.UltraWinSchedule.WeekView;
using Infragistics.Win.UltraWinSchedule.MonthViewSingle;

namespace Infragistics.Win.UltraWinSchedule
{
	#region InPlaceTextBoxBase
	[ToolboxItem( false )]
	internal class InPlaceTextBoxBase : TextBox
	{
		/// <summary>
		/// owningControl is called in the focus handlers without a null check, so it must not be
		/// null. owner is set only when the same object also implements ISilentTextBoxOwner;
		/// otherwise it is null.
		/// </summary>
		public InPlaceTextBoxBase( IInPlaceTextBoxOwner owningControl )
			: base( )
		{
			this.context = null;
			this.selectTextOnGotFocus = true;
			this.overrideFont = null;
			this.owningControl = owningControl;
			this.owner = this.owningControl as ISilentTextBoxOwner;

			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.HideSelection = true;
			this.AutoSize = false;
		}

		/// <summary>
		/// Receives GotFocus and LostFocus first. A true return means it handled the event, and the
		/// base handler is skipped.
		/// </summary>
		private IInPlaceTextBoxOwner owningControl;
		private object context;
		/// <summary>
		/// When true, which is the default, gaining focus selects all text; when false, any
		/// selection is collapsed.
		/// </summary>
		private bool selectTextOnGotFocus;
		/// <summary>
		/// Clone made by the Font setter and owned by this box. The setter disposes it when it is
		/// replaced, and OnDispose disposes it otherwise.
		/// </summary>
		private Font overrideFont;
		protected ISilentTextBoxOwner owner;

		protected override void OnGotFocus( EventArgs e )
		{
			if ( !owningControl.OnGotFocus( ) )
				base.OnGotFocus( e );

			// Runs whether or not the owner handled the focus event. Example: with Text "Lunch",
			// gaining focus sets start 0 and length 5.
			if ( this.selectTextOnGotFocus )
			{
				this.SelectionStart  = 0;
				this.SelectionLength =  this.Text.Length;
			}
			else
			{
				this.SelectionLength = 0;
			}
		}

		protected override void OnLostFocus( EventArgs e )
		{
			if ( !owningControl.OnLostFocus( ) )
				base.OnLostFocus( e );
		}

		/// <summary>
		/// With an ISilentTextBoxOwner, the owner gets the event in place of the TextBox's own
		/// KeyDown handling. KeyPress and KeyUp below work the same way.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if ( this.owner != null )
				this.owner.OnKeyDown( e );
			else
				base.OnKeyDown( e );
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if ( this.owner != null )
				this.owner.OnKeyPress( e );
			else
				base.OnKeyPress( e );
		}
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if ( this.owner != null )
				this.owner.OnKeyUp( e );
			else
				base.OnKeyUp( e);
		}

		/// <summary>
		/// Opaque value kept for callers; nothing here reads it.
		/// </summary>
		public object Context
		{
			get
			{
				return this.context;
			}
			set
			{
				this.context = value;
			}
		}
		public bool SelectTextOnGotFocus
		{
			get
			{
				return this.selectTextOnGotFocus;
			}
			set
			{
				this.selectTextOnGotFocus = value;
			}
		}
		public override Font Font
		{
			set
			{
				// The box owns its font copy: a clone is stored and the previous copy disposed after
				// (the value may be that copy), so the caller keeps ownership of the font passed in;
				// a null value throws.
				Font previousFont = this.overrideFont;

				this.overrideFont = value.Clone( ) as Font;
				base.Font = this.overrideFont;
				if ( null != previousFont )
					previousFont.Dispose( );
			}
			get
			{
				return base.Font;
			}
		}
		/// <summary>
		/// Releases the font clone kept by the Font setter; the box does not call this itself.
		/// </summary>
		public void OnDispose( )
		{
			if ( null != this.overrideFont )
				this.overrideFont.Dispose( );
		}

		protected override bool IsInputKey(Keys keyData)
		{
			if ( this.UsesInputKey( keyData ) )
				return true;

			return base.IsInputKey (keyData);
		}
		/// <summary>
		/// Claims only Enter and Escape, so IsInputKey reports them as input keys and leaves Tab to
		/// the base class.
		/// </summary>
		protected bool UsesInputKey( Keys keyData )
		{
			switch ( keyData )
			{
				case Keys.Enter:
				case Keys.Escape:
					return true;
			}

			return false;
		}

	}
	#endregion // InPlaceTextBoxBase

	#region InPlaceTextBox
	[ToolboxItem( false )]
	internal class InPlaceTextBox : InPlaceTextBoxBase
	{
		/// <summary>
		/// Holds the code of the key consumed by ProcessDialogKey on the latest key-down, used to
		/// drop the WM_CHAR that follows it.
		/// </summary>
		private char lastProcessedDialogKeyChar = '\0';

		public InPlaceTextBox( IInPlaceTextBoxOwner owningControl )
			: base( owningControl )
		{
		}

        protected override bool ProcessKeyMessage( ref Message msg )
        {
			bool preview;

			switch ( msg.Msg )
			{
				case NativeWindowMethods.WM_KEYDOWN:
				case NativeWindowMethods.WM_KEYUP:
				case NativeWindowMethods.WM_CHAR:
					if ( msg.Msg == NativeWindowMethods.WM_KEYDOWN )
					{
						this.lastProcessedDialogKeyChar = '\0';

						Keys keyData;

						// Return if key conversion fails
						if ( this.GetKeyDataFromIntPtr( msg.WParam, out keyData ) == false )
							break;

						// Without an owner, both Escape and Return may go to ProcessDialogKey,
						// since only Tab, None, Right and Left are excluded.
						if ( this.ShouldProcessDialogKey( keyData ) && this.ProcessDialogKey( keyData ) )
						{
							// The Escape and Return key codes equal the characters WM_CHAR carries
							// (27 and 13), so the stored value matches the next WM_CHAR.
							this.lastProcessedDialogKeyChar = (char)(int)msg.WParam;
							return true;
						}
						else
						{
							preview = this.ProcessKeyPreview( ref msg );
							if ( !preview )
								this.OnKeyDown( this.CreateKeyEventArgs( keyData ) );
						}

						return true;
					}
					else if ( msg.Msg == NativeWindowMethods.WM_CHAR )
					{
						char keyChar;

						// Return if key conversion fails
						if ( this.GetCharFromIntPtr( msg.WParam, out keyChar ) == false )
							break;

						if ( this.lastProcessedDialogKeyChar == keyChar )
						{
							this.lastProcessedDialogKeyChar = '\0';
							return true;
						}

						this.lastProcessedDialogKeyChar = '\0';

						preview = this.ProcessKeyPreview( ref msg );
						if ( !preview )
							this.OnKeyPress( new KeyPressEventArgs( keyChar ) );

						return true;
					}
					else if ( msg.Msg == NativeWindowMethods.WM_KEYUP )
					{
						this.lastProcessedDialogKeyChar = '\0';

						Keys keyData;

						// Return if key conversion fails
						if ( this.GetKeyDataFromIntPtr( msg.WParam, out keyData ) == false )
							break;

						preview = this.ProcessKeyPreview( ref msg );
						if ( !preview )
							this.OnKeyUp( this.CreateKeyEventArgs( keyData ) );

						return true;
					}
					break;
			}

            return base.ProcessKeyMessage( ref msg );
        }

		/// <summary>
		/// Converts only bare Escape and Return. Tab, which InPlaceEditor handles in this path,
		/// falls through to base.ProcessKeyMessage here.
		/// </summary>
		private bool GetKeyDataFromIntPtr( IntPtr val, out Keys keyData )
		{			
			if ( val == new IntPtr( (int)Keys.Escape ) )
			{
				keyData = Keys.Escape;
				return this.UsesInputKey( keyData );
			}
			else if ( val == new IntPtr( (int)Keys.Return ) )
			{
				keyData = Keys.Return;
				return this.UsesInputKey( keyData );
			}

			keyData = Keys.None;
			return false;
		}

		private bool GetCharFromIntPtr( IntPtr val, out char keyChar )
		{
			if ( val == new IntPtr( (int)Keys.Escape ) ||
				 val == new IntPtr( (int)Keys.Return ) )
			{
				Keys keyData;

				if ( this.GetKeyDataFromIntPtr( val, out keyData ) == false )
				{
					keyChar = '\0';
					return false;
				}

				keyChar = (char)(int)val;
				return true;
			}

			keyChar = '\0';
			return false;
		}

		private bool IsNavigationalKey( Keys keyData )
		{
			if ( keyData == Keys.Tab || keyData == Keys.None || keyData == Keys.Right || keyData == Keys.Left )
				return true;

			return false;
		}

		private bool ShouldProcessDialogKey( Keys keyData )
		{
			if ( this.owner == null )
				return this.IsNavigationalKey( keyData ) == false;

			return this.owner.ShouldProcessDialogKey( keyData );
		}

		private KeyEventArgs CreateKeyEventArgs( Keys keyData )
		{
			// add control, shift, and alt modifier data to the key passed in
			keyData = keyData | ( Control.ModifierKeys & Keys.Control ) | ( Control.ModifierKeys & Keys.Shift ) | ( Control.ModifierKeys & Keys.Alt );

			return new KeyEventArgs( keyData );
		}

		/// <summary>
		/// A mouse press on the unfocused box becomes a focus request and is not passed on. Once
		/// the box has focus, presses reach the TextBox normally.
		/// </summary>
		protected override void WndProc( ref Message msg )
		{
			if ( msg.Msg == NativeWindowMethods.WM_LBUTTONDOWN && !this.Focused )
			{
				// Failures in the permission assert or in Focus are caught and ignored, and the
				// press is consumed either way.
				try
				{
					UIPermission permission = null;
					// Determine whether we need to override focus control permissions.
					if ( DisposableObject.HasSamePublicKey( this.GetType( ) ) )
					{
						permission = new UIPermission( UIPermissionWindow.SafeTopLevelWindows  );
						permission.Assert( );
					}
					this.Focus( );

				}
				catch
				{
				}
				return;
			}
			else 
				if ( msg.Msg == NativeWindowMethods.WM_RBUTTONDOWN &&
				SystemInformation.MouseButtonsSwapped && !this.Focused )
			{
				// With swapped mouse buttons the right button is the primary one, so it gets the
				// same handling as a left press.
				try
				{
					UIPermission permission = null;
					// Determine whether we need to override focus control permissions.
					if ( DisposableObject.HasSamePublicKey( this.GetType( ) ) )
					{
						permission = new UIPermission( UIPermissionWindow.SafeTopLevelWindows  );
						permission.Assert( );
					}
					this.Focus( );
				}
				catch
				{
				}
				return;
			}

			base.WndProc( ref msg );
		}
	}
	#endregion // InPlaceTextBox
}
