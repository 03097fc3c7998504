/*
 * Handles Tab, Escape and Return in the in-place schedule editor itself, and leaves every other
 * key to the TextBox's default message handling. ProcessKeyMessage converts a message's wParam
 * through GetKeyDataFromIntPtr, which accepts only those three keys and only when UsesInputKey
 * claims them. On key-down the key is first offered to ProcessDialogKey. If that consumes it,
 * lastProcessedDialogKeyChar lets the matching WM_CHAR be dropped. Keys not consumed go through
 * key preview and then to OnKeyDown, OnKeyPress or OnKeyUp.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Used to capture the user input by overlaying a container.
	/// </summary>
	[ToolboxItem( false )]
	internal class InPlaceEditor : InPlaceEditorBase
	{
		/// <summary>
		/// Holds the code of the key that ProcessDialogKey consumed on the latest key-down, or
		/// '\0'. Each key-down and key-up resets it, so it can only suppress the WM_CHAR that
		/// directly follows.
		/// </summary>
		private char lastProcessedDialogKeyChar = '\0';

		public InPlaceEditor( UltraScheduleControlBase control ) : base( control )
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

						// With no owner, Tab skips dialog processing because IsNavigationalKey
						// lists it, while Escape and Return are tried. A true result from
						// ProcessDialogKey consumes the key.
						if ( this.ShouldProcessDialogKey(keyData) && this.ProcessDialogKey( keyData ) )
						{
							// For Tab, Escape and Return the key code equals the character code
							// that WM_CHAR carries (9, 27, 13), so the stored value matches the
							// next WM_CHAR.
							this.lastProcessedDialogKeyChar = (char)(int)msg.WParam;
							return true;
						}
						else
						{
							preview = this.ProcessKeyPreview( ref msg );
							if ( !preview )
								this.OnKeyDown( this.CreateKeyEventArgs( keyData ) );
						}

						// Returns true even when nothing acted on the key, so the base handler is
						// not called for these keys.
						return true;
					}
					else if ( msg.Msg == NativeWindowMethods.WM_CHAR )
					{
						char keyChar;

						// Return if key conversion fails
						if ( this.GetCharFromIntPtr( msg.WParam, out keyChar ) == false )
							break;

						// A match means this keystroke was already handled as a dialog key on
						// key-down.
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
		/// Recognises only the bare codes of Tab, Escape and Return. It returns false for any other
		/// code, or when UsesInputKey declines the key, such as Return in a multiline box that
		/// accepts Return.
		/// </summary>
		private bool GetKeyDataFromIntPtr( IntPtr val, out Keys keyData )
		{
			if ( val == new IntPtr( (int)Keys.Tab ) )
			{
				keyData = Keys.Tab;
				return this.UsesInputKey( keyData );
			}
			else if ( val == new IntPtr( (int)Keys.Escape ) )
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
			if ( val == new IntPtr( (int)Keys.Tab ) ||
				 val == new IntPtr( (int)Keys.Escape ) ||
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

		/// <summary>
		/// Defers to the owning control when it implements ISilentTextBoxOwner. Otherwise every key
		/// except Tab, None, Right and Left may be processed as a dialog key.
		/// </summary>
		private bool ShouldProcessDialogKey( Keys keyData )
		{
			if ( this.owner == null )
				return this.IsNavigationalKey( keyData ) == false;

			return this.owner.ShouldProcessDialogKey( keyData );
		}

		/// <summary>
		/// Example: Tab pressed with Shift held gives Keys.Tab | Keys.Shift. No other bits of
		/// ModifierKeys are copied.
		/// </summary>
		private KeyEventArgs CreateKeyEventArgs( Keys keyData )
		{
			// add control, shift, and alt modifier data to the key passed in
			keyData = keyData | ( Control.ModifierKeys & Keys.Control ) | ( Control.ModifierKeys & Keys.Shift ) | ( Control.ModifierKeys & Keys.Alt );

			return new KeyEventArgs( keyData );
		}
	}
}
