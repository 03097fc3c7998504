using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Embeddable text box that processes dialog keys and simulated mouse messages itself.
	/// </summary>
    [System.ComponentModel.ToolboxItemAttribute(false)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class EmbeddableTextBoxWithUIPermissions : Infragistics.Win.EmbeddableTextBox
	{
		#region Constants

		/// <summary>
		/// These are standard Win32 message numbers. UWM_SIMULATE_LBUTTONDOWN is WM_USER+256, a
		/// private message.
		/// </summary>
		private const int WM_CANCELMODE = 31;
		private const int WM_USER = 1024;
		private const int WM_LBUTTONDOWN = NativeWindowMethods.WM_LBUTTONDOWN;
		private const int WM_LBUTTONDBLCLK = 515;
		private const int PM_REMOVE = 1;
		private const int EM_SETSEL = 177;
		private const int UWM_SIMULATE_LBUTTONDOWN = 1280;

		private const int WM_KEYDOWN = NativeWindowMethods.WM_KEYDOWN;
		private const int WM_KEYUP = NativeWindowMethods.WM_KEYUP;
		private const int WM_CHAR = NativeWindowMethods.WM_CHAR;

		#endregion Constants

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public EmbeddableTextBoxWithUIPermissions( ) : base( )		
		{
			// The handle is created at once, because SendMessage in SimulateLButtonDown and
			// CancelMode needs a valid handle.
			this.CreateHandle();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public EmbeddableTextBoxWithUIPermissions( EditorWithText owningEditor ) : base( owningEditor )
		{
			this.CreateHandle();
		}

		#endregion Constructor

		#region PInvoke and Claases/Structs

		private long ConvertPointToLParam( Point pt )
		{
			// Packs the point as a mouse lParam: X in the low word, Y in the high word. For
			// example, (10,20) gives 20*65536+10=1310730. A negative X keeps to the low word.
			return ( pt.X & 0xFFFF ) | ( pt.Y << 16 );
		}

		[DllImport( "User32.Dll", EntryPoint="SendMessage" )]
		private static extern IntPtr SendMessage( 
			IntPtr hWnd, 
			int msg, 
			int wParam, 
			int lParam );

		private struct PeekMSG
		{
			public IntPtr hwnd;
			public uint message;
			public IntPtr wParam;
			public IntPtr lParam;
			public int time;
			public int x;
			public int y;
		}


		#endregion PInvoke and Claases/Structs

		#region Non-Public Methods/Proeprties/Constructors

		// Added SimulateLButtonDown.
		//
		internal void SimulateLButtonDown( )
		{
			try
			{
				if ( MouseButtons.Left == System.Windows.Forms.Control.MouseButtons )
				{
					System.Drawing.Point pt = System.Windows.Forms.Control.MousePosition;

					// Since we are directly posting the message to the edit, we need to pass in the
					// point in client co-ords.
					// 
					if ( null != this.OwningElement.Editor.ElementBeingEdited )
						pt = this.PointToClient( pt );

					long lParam = this.ConvertPointToLParam( pt );
					EmbeddableTextBoxWithUIPermissions.SendMessage( this.Handle, 
						EmbeddableTextBoxWithUIPermissions.UWM_SIMULATE_LBUTTONDOWN, 0, (int)lParam );
				}
			}
			catch
			{
			}
		}

		// Added CancelMode method.
		//
		internal void CancelMode( )
		{
			try
			{
				EmbeddableTextBoxWithUIPermissions.SendMessage( this.Handle, EmbeddableTextBoxWithUIPermissions.WM_CANCELMODE, 0, 0 );
			}
			catch
			{
			}
		}
		

		#endregion Non-Public Methods/Proeprties/Constructors

		#region Base class overrides

		private char lastProcessedDialogKeyChar = '\0';

		#region ProcessKeyMessage Override

		// Overrode ProcessKeyMessage and made it call the base class's implementation 
		// if ProcessEnterKeyAsChar or ProcessTabKeyAsChar property return true.
		// Enter and Tab keys need to be processed by the edit control and shouldn't be
		// intercepted when in multiline mode.
		//
		protected override bool ProcessKeyMessage( ref Message msg )
		{
			bool handled = false;
			switch ( msg.Msg )
			{
				case WM_KEYDOWN:
				case WM_KEYUP:
				case WM_CHAR:
				{
					// Key-down, char and key-up are handled here and not passed on to the base
					// class, so only this code raises the key events for them.
					if ( WM_KEYDOWN == msg.Msg )
					{
						this.lastProcessedDialogKeyChar = '\0';
		
						// if Enter or Tab key is intercepted then do the base class's thing
						//
						if ( new System.IntPtr( (int)Keys.Enter ) == msg.WParam && this.ProcessEnterKeyAsChar )
							return base.ProcessKeyMessage( ref msg );

						if ( new System.IntPtr( (int)Keys.Tab ) == msg.WParam && this.ProcessTabKeyAsChar )
							return base.ProcessKeyMessage( ref msg );

						Keys keyData = Keys.None;
						if ( !this.GetKeyDataFromIntPtr( msg.WParam, out keyData ) )
							return base.ProcessKeyMessage( ref msg );

						//If the key is mapped to a command then there is no need to let the control process it
						//Most likely the command will take care fo the processing itself
						//
						if ( this.ShouldProcessDialogKey( keyData ) && this.ProcessDialogKey( keyData ) )
						{
							// Remembers the key consumed as a dialog key, so that the WM_CHAR
							// which follows it is swallowed.
							this.lastProcessedDialogKeyChar = (char) (int) msg.WParam;
							return true;
						}

						handled = this.ProcessKeyPreview( ref msg );

						// If not handled by the control, manually raise the keydown event.
						//
						if ( !handled )
							this.OnKeyDown( this.CreateKeyEventArgs( keyData ) );

						return true;
					}

					if ( WM_CHAR == msg.Msg )
					{
						if ( null == this.OwningElement )
							return true;

						if ( new System.IntPtr( (int)Keys.Enter ) == msg.WParam && this.ProcessEnterKeyAsChar )
							return base.ProcessKeyMessage( ref msg );

						if ( new System.IntPtr( (int)Keys.Tab ) == msg.WParam && this.ProcessTabKeyAsChar )
							return base.ProcessKeyMessage( ref msg );

						if ( new System.IntPtr( (int)Keys.Space ) == msg.WParam && this.OwningElement != null )
						{
							// Use the intercept mechanism to determine if space should be consumed.
							// 
							// ------------------------------------------------------------------------------
							Keys keyData = Keys.Space;
							keyData = keyData | Control.ModifierKeys; 
							// A space mapped to an owner command is swallowed here, so it is not
							// typed as text.
							if ( this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement ) )
								return true;
							// ------------------------------------------------------------------------------
						}

						char keyChar = '\0';

						if ( !this.GetCharFromIntPtr( msg.WParam, out keyChar ) )
							return base.ProcessKeyMessage( ref msg );

						// This is the WM_CHAR that follows a key already handled as a dialog key,
						// so it is dropped once.
						if ( this.lastProcessedDialogKeyChar == keyChar )
						{
							this.lastProcessedDialogKeyChar = '\0';
							return true;
						}

						this.lastProcessedDialogKeyChar = '\0';

						handled = this.ProcessKeyPreview( ref msg );

						if ( !handled )
							this.OnKeyPress( new KeyPressEventArgs( keyChar ) );

						// stop all other processing
						return true;
					}

					if ( WM_KEYUP == msg.Msg )
					{
						this.lastProcessedDialogKeyChar = '\0';

						if ( null == this.OwningElement )
							return true;

						if ( new System.IntPtr( (int)Keys.Enter ) == msg.WParam && this.ProcessEnterKeyAsChar )
							return base.ProcessKeyMessage( ref msg );

						if ( new System.IntPtr( (int)Keys.Tab ) == msg.WParam && this.ProcessTabKeyAsChar )
							return base.ProcessKeyMessage( ref msg );

						Keys keyData = Keys.None;

						if ( !this.GetKeyDataFromIntPtr( msg.WParam, out keyData ) )
							return base.ProcessKeyMessage( ref msg );

						handled = this.ProcessKeyPreview( ref msg );

						if ( !handled )
							this.OnKeyUp( this.CreateKeyEventArgs( keyData ) );

						return true;
					}

					break;
				}
			}

			return base.ProcessKeyMessage( ref msg );
		}

		private bool GetKeyDataFromIntPtr( IntPtr val, out Keys keyData )
		{
			if ( null == this.OwningElement )
			{
				keyData = Keys.None;
				return false;
			}


			if ( val == new System.IntPtr( (int)Keys.Tab ) )
			{
				keyData = Keys.Tab;
				keyData = keyData | Control.ModifierKeys; 
				// Only Tab, Escape and Enter are translated, and only when the owner maps them
				// together with the current modifiers. Any other key goes to the base class.
				return this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement );
			}
			else if ( val == new System.IntPtr( (int)Keys.Escape ) )
			{
				keyData = Keys.Escape;
				keyData = keyData | Control.ModifierKeys;
				return this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement );
			}
			else if ( val == new System.IntPtr( (int)Keys.Enter ) )
			{
				keyData = Keys.Enter;
				keyData = keyData | Control.ModifierKeys;
				return this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement );
			}			
			
			keyData = Keys.None;
			return false;
		}

		private bool GetCharFromIntPtr( IntPtr val, out char keyChar )
		{
			if ( val == new System.IntPtr( (int)Keys.Tab ) 
				|| val == new System.IntPtr( (int)Keys.Escape ) 
				|| val == new System.IntPtr( (int)Keys.Enter ) )
			{
				keyChar = (char)(int)val;
				return true;
			}
			else
			{
				keyChar = '\0';
				return false;
			}
		}

		// ShouldProcessDialogKey 
		//
		private bool ShouldProcessDialogKey( Keys keyData )
		{
			if ( null == this.OwningElement )
				return true;

			// If the key is mapped to a command then there is no need to let the control process it
			// Most likely the command will take care fo the processing itself
			//
			return !this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement );
		}

		// CreateKeyEventArgs
		//
		private KeyEventArgs CreateKeyEventArgs( Keys keyData )
		{
			// Only Alt, Control and Shift are added, and each only if it is not already set.
			keyData |= Control.ModifierKeys & Keys.Alt;
			keyData |= Control.ModifierKeys & Keys.Control;
			keyData |= Control.ModifierKeys & Keys.Shift;

			return new KeyEventArgs( keyData );
		}


		// ProcessEnterKeyAsChar
		//
		internal bool ProcessEnterKeyAsChar
		{
			get
			{
				if ( !this.Multiline )
					return false;

				if ( !this.AcceptsReturn )
				{
					return false;
				}

				if ( null == this.OwningElement )
					return false;

				Keys keyData = Keys.Enter;
				keyData = keyData | Control.ModifierKeys;
				
				return !this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement );
			}
		}

		// ProcessTabKeyAsChar
		//
		internal bool ProcessTabKeyAsChar
		{
			get
			{
				if ( !this.Multiline )
					return false;

				if ( !this.AcceptsTab )
				{
					return false;
				}

				if ( null == this.OwningElement )
					return false;

				Keys keyData = Keys.Tab; 
				keyData = keyData | Control.ModifierKeys;

				return !this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement );
			}
		}

		#endregion // ProcessKeyMessage Override
		
		// Added WndProc override and supporting mouseMessageTicks member below.
		//
		private static int mouseMessageTicks = 0; 
		/// <summary>
		/// mouseMessageTicks is static, so it is shared by all instances of this class.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch ( m.Msg )
			{
				case WM_LBUTTONDOWN:
				{
					int tc = System.Environment.TickCount;
					// A real click that comes within the system double-click time of a simulated
					// click is turned into a double-click. The tick count is reset afterwards, so
					// this happens only once per simulated click. The difference is taken unsigned,
					// so it holds when the tick count has wrapped to a negative value.
					uint elapsed = (uint)( tc - EmbeddableTextBoxWithUIPermissions.mouseMessageTicks );

					// If the current mouse message comes within the double click time of the
					// simulated mouse down then change it into a WM_LBUTTONDBLCLK message.
					//
					if ( elapsed <= (uint)System.Windows.Forms.SystemInformation.DoubleClickTime )
						m.Msg = EmbeddableTextBoxWithUIPermissions.WM_LBUTTONDBLCLK;
					
					EmbeddableTextBoxWithUIPermissions.mouseMessageTicks = 0;
					break;
				}
				case UWM_SIMULATE_LBUTTONDOWN:
				{
					// Just save the ticks and change the message to WM_LBUTTONDOWN.
					//
					EmbeddableTextBoxWithUIPermissions.mouseMessageTicks = System.Environment.TickCount;
					m.Msg = EmbeddableTextBoxWithUIPermissions.WM_LBUTTONDOWN;
					break;
				}
			}

			base.WndProc( ref m );
		}
		
		#endregion Base class overrides
    }
}
