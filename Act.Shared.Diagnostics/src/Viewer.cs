/*
 * Shows an XML log file from the user's application-data folder as a details list, with the
 * selected entry repeated in a lower pane as an icon, a message text and a timestamp. Construction
 * builds the controls, calls ValidateLog to append any missing closing tags to the log, and then
 * calls populateGrid to read every Message element into one list row. Printing shares one
 * PrintDocument. Its PrintPage handler draws the list a page at a time and keeps curline and
 * curPage between calls. PrintPane swaps in a one-page handler for the selected entry and restores
 * the list handler afterwards. The toolbar reloads the list or turns the log into HTML through an
 * embedded XSL stylesheet and opens the result.
 */
namespace Act.Shared.Diagnostics {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Xml;
	using System.IO;
	using System.Resources;
	using System.Reflection;
	using System.Xml.Xsl;
	using System.Security.Policy;
	using System.Diagnostics;
	using Act.Shared.Data;
	using System.Drawing.Printing;
	using System.Text;
	using System.Globalization;

	public sealed class Viewer: Form {
		/// <summary>
		/// Folder beneath the roaming application-data folder; GetAppDataPath wraps it in
		/// separators so callers append a bare file name.
		/// </summary>
		const string APPDATAPATH = @"ACT\ACT For Windows 8";
		const string filename = "ACTLOG.XML";
		/// <summary>
		/// Both values are "Message". ACTMESSAGE is matched against the element name and the Type
		/// attribute, while MESSAGE is matched against the child element that holds the text.
		/// </summary>
		const string ACTMESSAGE = "Message";
		const string TIMESTAMP = "Timestamp";
		const string TYPE = "Type";
		const string EXCEPTION = "Exception";
		const string MESSAGE = "Message";
		const string CAT = "Category";
		const string LVL = "Level";
		const string SEV = "Severity";
		const string ERRORTYPE = "ErrorType";
		const string STACKTRACE = "StackTrace";
		const string INFO = "Info";
		const string WARNING = "Warning";
		const string ERROR = "Error";
		/// <summary>
		/// Standard .NET format strings: "d" gives the short date and "T" the long time in the
		/// current culture.
		/// </summary>
		const string DATEFORMAT = "d";
		const string TIMEFORMAT = "T";

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolBarButton tlbbutHTML;
		private MenuItem menuItemPrintPane;
		private ContextMenu contextMenuPrintPane;
		PageSetupDialog pageSetupDialog;
		MenuItem menuItemPageSetup;
		MenuItem menuItemPrint;
		MenuItem menuItemPrintPreview;
		MenuItem menuItem2;
		MenuItem menuItemPrinting;
		ContextMenu contextMenu;
		PrintPreviewDialog printPreviewDialog;
		PrintDialog printDialog;
		System.Windows.Forms.ToolBarButton tlbbutprint;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.Panel panelsub;
		private System.Windows.Forms.Splitter split;
		private System.Drawing.Printing.PrintDocument pd = new PrintDocument();
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView lstview;
		private System.Windows.Forms.StatusBar statbar;
		private System.Windows.Forms.ImageList imglst;
		private System.Windows.Forms.ToolBarButton tlbbutrefresh;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Xml.XmlTextReader reader;
		private System.IO.FileStream fs;
		private System.Resources.ResourceManager ResMan;
		/// <summary>
		/// State carried between PrintPage calls: curline is the index of the next list row to
		/// print, and curPage is the number of the last page drawn.
		/// </summary>
		private int curline = 0;
		private int curPage = 0;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox txtMsg;
		private System.Windows.Forms.Label lblWhen;
		private System.Drawing.Printing.PrinterSettings settings;

		public Viewer() {
			InitializeComponent();

			ResMan = new ResourceManager("Act.Shared.Diagnostics.LogViewer.locres", GetType().Module.Assembly); //resource name is default namespace + filename w/o extension
			
			toolBar.Appearance = ToolBarAppearance.Flat;
			// Image 1 is the same index getSeverity gives for Info, so the pane starts with that
			// icon before any row is selected.
			pic.Image = imglst.Images[1];
			
			pd.DocumentName = ResMan.GetString("docname");
			// Prints and previews of pd draw the list; PrintPane draws the pane with its own handler.
			pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPages);
			
			// Runs the resize logic once before the form is shown, so the panel height is checked
			// and the message column width is fitted.
			frmViewer_Resize(null, null);
			// Must come before populateGrid; a log without its closing tags would otherwise stop
			// the reader partway through.
			this.ValidateLog();
			this.populateGrid();
		}
		
		/// <summary>
		/// With showLast, selects the last row and scrolls it into view; selecting it raises
		/// SelectedIndexChanged, which fills the lower pane. An empty list is left as is.
		/// </summary>
		public Viewer(Boolean showLast): this() {
			if (showLast) {
				int numItems = this.lstview.Items.Count;
				if (numItems > 0) {
					ListViewItem item = this.lstview.Items[numItems - 1];
					item.Selected = true;
					item.EnsureVisible();
				}
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Viewer));
			this.contextMenuPrintPane = new System.Windows.Forms.ContextMenu();
			this.menuItemPrintPane = new System.Windows.Forms.MenuItem();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.imglst = new System.Windows.Forms.ImageList(this.components);
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemPrinting = new System.Windows.Forms.MenuItem();
			this.menuItemPrintPreview = new System.Windows.Forms.MenuItem();
			this.menuItemPrint = new System.Windows.Forms.MenuItem();
			this.menuItemPageSetup = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.tlbbutrefresh = new System.Windows.Forms.ToolBarButton();
			this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.tlbbutHTML = new System.Windows.Forms.ToolBarButton();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.split = new System.Windows.Forms.Splitter();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.panelsub = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.txtMsg = new System.Windows.Forms.TextBox();
			this.lblWhen = new System.Windows.Forms.Label();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.pic = new System.Windows.Forms.PictureBox();
			this.statbar = new System.Windows.Forms.StatusBar();
			this.lstview = new System.Windows.Forms.ListView();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.tlbbutprint = new System.Windows.Forms.ToolBarButton();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.panelsub.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuPrintPane
			// 
			this.contextMenuPrintPane.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemPrintPane});
			this.contextMenuPrintPane.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuPrintPane.RightToLeft")));
			// 
			// menuItemPrintPane
			// 
			this.menuItemPrintPane.Enabled = ((bool)(resources.GetObject("menuItemPrintPane.Enabled")));
			this.menuItemPrintPane.Index = 0;
			this.menuItemPrintPane.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemPrintPane.Shortcut")));
			this.menuItemPrintPane.ShowShortcut = ((bool)(resources.GetObject("menuItemPrintPane.ShowShortcut")));
			this.menuItemPrintPane.Text = resources.GetString("menuItemPrintPane.Text");
			this.menuItemPrintPane.Visible = ((bool)(resources.GetObject("menuItemPrintPane.Visible")));
			this.menuItemPrintPane.Click += new System.EventHandler(this.menuItemPrintPane_Click);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = resources.GetString("columnHeader3.Text");
			this.columnHeader3.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader3.TextAlign")));
			this.columnHeader3.Width = ((int)(resources.GetObject("columnHeader3.Width")));
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = resources.GetString("columnHeader2.Text");
			this.columnHeader2.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader2.TextAlign")));
			this.columnHeader2.Width = ((int)(resources.GetObject("columnHeader2.Width")));
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = resources.GetString("columnHeader1.Text");
			this.columnHeader1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader1.TextAlign")));
			this.columnHeader1.Width = ((int)(resources.GetObject("columnHeader1.Width")));
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = resources.GetString("columnHeader5.Text");
			this.columnHeader5.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader5.TextAlign")));
			this.columnHeader5.Width = ((int)(resources.GetObject("columnHeader5.Width")));
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = resources.GetString("columnHeader4.Text");
			this.columnHeader4.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader4.TextAlign")));
			this.columnHeader4.Width = ((int)(resources.GetObject("columnHeader4.Width")));
			// 
			// imglst
			// 
			this.imglst.ImageSize = ((System.Drawing.Size)(resources.GetObject("imglst.ImageSize")));
			this.imglst.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglst.ImageStream")));
			this.imglst.TransparentColor = System.Drawing.Color.Silver;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = resources.GetString("columnHeader8.Text");
			this.columnHeader8.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader8.TextAlign")));
			this.columnHeader8.Width = ((int)(resources.GetObject("columnHeader8.Width")));
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemPrinting,
																						this.menuItem2});
			this.contextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu.RightToLeft")));
			// 
			// menuItemPrinting
			// 
			this.menuItemPrinting.Enabled = ((bool)(resources.GetObject("menuItemPrinting.Enabled")));
			this.menuItemPrinting.Index = 0;
			this.menuItemPrinting.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuItemPrintPreview,
																							 this.menuItemPrint,
																							 this.menuItemPageSetup});
			this.menuItemPrinting.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemPrinting.Shortcut")));
			this.menuItemPrinting.ShowShortcut = ((bool)(resources.GetObject("menuItemPrinting.ShowShortcut")));
			this.menuItemPrinting.Text = resources.GetString("menuItemPrinting.Text");
			this.menuItemPrinting.Visible = ((bool)(resources.GetObject("menuItemPrinting.Visible")));
			// 
			// menuItemPrintPreview
			// 
			this.menuItemPrintPreview.Enabled = ((bool)(resources.GetObject("menuItemPrintPreview.Enabled")));
			this.menuItemPrintPreview.Index = 0;
			this.menuItemPrintPreview.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemPrintPreview.Shortcut")));
			this.menuItemPrintPreview.ShowShortcut = ((bool)(resources.GetObject("menuItemPrintPreview.ShowShortcut")));
			this.menuItemPrintPreview.Text = resources.GetString("menuItemPrintPreview.Text");
			this.menuItemPrintPreview.Visible = ((bool)(resources.GetObject("menuItemPrintPreview.Visible")));
			this.menuItemPrintPreview.Click += new System.EventHandler(this.menuItemPrintPreview_Click);
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Enabled = ((bool)(resources.GetObject("menuItemPrint.Enabled")));
			this.menuItemPrint.Index = 1;
			this.menuItemPrint.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemPrint.Shortcut")));
			this.menuItemPrint.ShowShortcut = ((bool)(resources.GetObject("menuItemPrint.ShowShortcut")));
			this.menuItemPrint.Text = resources.GetString("menuItemPrint.Text");
			this.menuItemPrint.Visible = ((bool)(resources.GetObject("menuItemPrint.Visible")));
			this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
			// 
			// menuItemPageSetup
			// 
			this.menuItemPageSetup.Enabled = ((bool)(resources.GetObject("menuItemPageSetup.Enabled")));
			this.menuItemPageSetup.Index = 2;
			this.menuItemPageSetup.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemPageSetup.Shortcut")));
			this.menuItemPageSetup.ShowShortcut = ((bool)(resources.GetObject("menuItemPageSetup.ShowShortcut")));
			this.menuItemPageSetup.Text = resources.GetString("menuItemPageSetup.Text");
			this.menuItemPageSetup.Visible = ((bool)(resources.GetObject("menuItemPageSetup.Visible")));
			this.menuItemPageSetup.Click += new System.EventHandler(this.menuItemPageSetup_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Enabled = ((bool)(resources.GetObject("menuItem2.Enabled")));
			this.menuItem2.Index = 1;
			this.menuItem2.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem2.Shortcut")));
			this.menuItem2.ShowShortcut = ((bool)(resources.GetObject("menuItem2.ShowShortcut")));
			this.menuItem2.Text = resources.GetString("menuItem2.Text");
			this.menuItem2.Visible = ((bool)(resources.GetObject("menuItem2.Visible")));
			// 
			// tlbbutrefresh
			// 
			this.tlbbutrefresh.Enabled = ((bool)(resources.GetObject("tlbbutrefresh.Enabled")));
			this.tlbbutrefresh.ImageIndex = ((int)(resources.GetObject("tlbbutrefresh.ImageIndex")));
			this.tlbbutrefresh.Text = resources.GetString("tlbbutrefresh.Text");
			this.tlbbutrefresh.ToolTipText = resources.GetString("tlbbutrefresh.ToolTipText");
			this.tlbbutrefresh.Visible = ((bool)(resources.GetObject("tlbbutrefresh.Visible")));
			// 
			// tlbbutHTML
			// 
			this.tlbbutHTML.Enabled = ((bool)(resources.GetObject("tlbbutHTML.Enabled")));
			this.tlbbutHTML.ImageIndex = ((int)(resources.GetObject("tlbbutHTML.ImageIndex")));
			this.tlbbutHTML.Text = resources.GetString("tlbbutHTML.Text");
			this.tlbbutHTML.ToolTipText = resources.GetString("tlbbutHTML.ToolTipText");
			this.tlbbutHTML.Visible = ((bool)(resources.GetObject("tlbbutHTML.Visible")));
			// 
			// printPreviewDialog
			// 
			this.printPreviewDialog.AccessibleDescription = resources.GetString("printPreviewDialog.AccessibleDescription");
			this.printPreviewDialog.AccessibleName = resources.GetString("printPreviewDialog.AccessibleName");
			this.printPreviewDialog.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("printPreviewDialog.Anchor")));
			this.printPreviewDialog.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("printPreviewDialog.AutoScaleBaseSize")));
			this.printPreviewDialog.AutoScroll = ((bool)(resources.GetObject("printPreviewDialog.AutoScroll")));
			this.printPreviewDialog.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("printPreviewDialog.AutoScrollMargin")));
			this.printPreviewDialog.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("printPreviewDialog.AutoScrollMinSize")));
			this.printPreviewDialog.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("printPreviewDialog.BackgroundImage")));
			this.printPreviewDialog.ClientSize = ((System.Drawing.Size)(resources.GetObject("printPreviewDialog.ClientSize")));
			this.printPreviewDialog.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("printPreviewDialog.Dock")));
			this.printPreviewDialog.Enabled = ((bool)(resources.GetObject("printPreviewDialog.Enabled")));
			this.printPreviewDialog.Font = ((System.Drawing.Font)(resources.GetObject("printPreviewDialog.Font")));
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("printPreviewDialog.ImeMode")));
			this.printPreviewDialog.Location = ((System.Drawing.Point)(resources.GetObject("printPreviewDialog.Location1")));
			this.printPreviewDialog.MaximumSize = ((System.Drawing.Size)(resources.GetObject("printPreviewDialog.MaximumSize")));
			this.printPreviewDialog.MinimumSize = ((System.Drawing.Size)(resources.GetObject("printPreviewDialog.MinimumSize")));
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("printPreviewDialog.RightToLeft")));
			this.printPreviewDialog.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("printPreviewDialog.StartPosition")));
			this.printPreviewDialog.Text = resources.GetString("printPreviewDialog.Text");
			this.printPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog.Visible = ((bool)(resources.GetObject("printPreviewDialog.Visible")));
			this.printPreviewDialog.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			// 
			// split
			// 
			this.split.AccessibleDescription = resources.GetString("split.AccessibleDescription");
			this.split.AccessibleName = resources.GetString("split.AccessibleName");
			this.split.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("split.Anchor")));
			this.split.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("split.BackgroundImage")));
			this.split.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.split.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("split.Dock")));
			this.split.Enabled = ((bool)(resources.GetObject("split.Enabled")));
			this.split.Font = ((System.Drawing.Font)(resources.GetObject("split.Font")));
			this.split.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("split.ImeMode")));
			this.split.Location = ((System.Drawing.Point)(resources.GetObject("split.Location")));
			this.split.MinExtra = ((int)(resources.GetObject("split.MinExtra")));
			this.split.MinSize = ((int)(resources.GetObject("split.MinSize")));
			this.split.Name = "split";
			this.split.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("split.RightToLeft")));
			this.split.Size = ((System.Drawing.Size)(resources.GetObject("split.Size")));
			this.split.TabIndex = ((int)(resources.GetObject("split.TabIndex")));
			this.split.TabStop = false;
			this.split.Visible = ((bool)(resources.GetObject("split.Visible")));
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = resources.GetString("columnHeader7.Text");
			this.columnHeader7.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader7.TextAlign")));
			this.columnHeader7.Width = ((int)(resources.GetObject("columnHeader7.Width")));
			// 
			// panelsub
			// 
			this.panelsub.AccessibleDescription = resources.GetString("panelsub.AccessibleDescription");
			this.panelsub.AccessibleName = resources.GetString("panelsub.AccessibleName");
			this.panelsub.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelsub.Anchor")));
			this.panelsub.AutoScroll = ((bool)(resources.GetObject("panelsub.AutoScroll")));
			this.panelsub.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelsub.AutoScrollMargin")));
			this.panelsub.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelsub.AutoScrollMinSize")));
			this.panelsub.BackColor = System.Drawing.Color.White;
			this.panelsub.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelsub.BackgroundImage")));
			this.panelsub.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelsub.Controls.Add(this.panel1);
			this.panelsub.Controls.Add(this.panelLeft);
			this.panelsub.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelsub.Dock")));
			this.panelsub.Enabled = ((bool)(resources.GetObject("panelsub.Enabled")));
			this.panelsub.Font = ((System.Drawing.Font)(resources.GetObject("panelsub.Font")));
			this.panelsub.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelsub.ImeMode")));
			this.panelsub.Location = ((System.Drawing.Point)(resources.GetObject("panelsub.Location")));
			this.panelsub.Name = "panelsub";
			this.panelsub.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelsub.RightToLeft")));
			this.panelsub.Size = ((System.Drawing.Size)(resources.GetObject("panelsub.Size")));
			this.panelsub.TabIndex = ((int)(resources.GetObject("panelsub.TabIndex")));
			this.panelsub.Text = resources.GetString("panelsub.Text");
			this.panelsub.Visible = ((bool)(resources.GetObject("panelsub.Visible")));
			this.panelsub.Resize += new System.EventHandler(this.panelsub_Resize);
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
			this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
			this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
			this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
			this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.txtMsg);
			this.panel1.Controls.Add(this.lblWhen);
			this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
			this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
			this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
			this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
			this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
			this.panel1.Name = "panel1";
			this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
			this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
			this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
			this.panel1.Text = resources.GetString("panel1.Text");
			this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
			// 
			// txtMsg
			// 
			this.txtMsg.AccessibleDescription = resources.GetString("txtMsg.AccessibleDescription");
			this.txtMsg.AccessibleName = resources.GetString("txtMsg.AccessibleName");
			this.txtMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtMsg.Anchor")));
			this.txtMsg.AutoSize = ((bool)(resources.GetObject("txtMsg.AutoSize")));
			this.txtMsg.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtMsg.BackgroundImage")));
			this.txtMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMsg.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtMsg.Dock")));
			this.txtMsg.Enabled = ((bool)(resources.GetObject("txtMsg.Enabled")));
			this.txtMsg.Font = ((System.Drawing.Font)(resources.GetObject("txtMsg.Font")));
			this.txtMsg.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtMsg.ImeMode")));
			this.txtMsg.Location = ((System.Drawing.Point)(resources.GetObject("txtMsg.Location")));
			this.txtMsg.MaxLength = ((int)(resources.GetObject("txtMsg.MaxLength")));
			this.txtMsg.Multiline = ((bool)(resources.GetObject("txtMsg.Multiline")));
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.PasswordChar = ((char)(resources.GetObject("txtMsg.PasswordChar")));
			this.txtMsg.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtMsg.RightToLeft")));
			this.txtMsg.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtMsg.ScrollBars")));
			this.txtMsg.Size = ((System.Drawing.Size)(resources.GetObject("txtMsg.Size")));
			this.txtMsg.TabIndex = ((int)(resources.GetObject("txtMsg.TabIndex")));
			this.txtMsg.Text = resources.GetString("txtMsg.Text");
			this.txtMsg.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtMsg.TextAlign")));
			this.txtMsg.Visible = ((bool)(resources.GetObject("txtMsg.Visible")));
			this.txtMsg.WordWrap = ((bool)(resources.GetObject("txtMsg.WordWrap")));
			// 
			// lblWhen
			// 
			this.lblWhen.AccessibleDescription = resources.GetString("lblWhen.AccessibleDescription");
			this.lblWhen.AccessibleName = resources.GetString("lblWhen.AccessibleName");
			this.lblWhen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblWhen.Anchor")));
			this.lblWhen.AutoSize = ((bool)(resources.GetObject("lblWhen.AutoSize")));
			this.lblWhen.BackColor = System.Drawing.Color.White;
			this.lblWhen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblWhen.Dock")));
			this.lblWhen.Enabled = ((bool)(resources.GetObject("lblWhen.Enabled")));
			this.lblWhen.Font = ((System.Drawing.Font)(resources.GetObject("lblWhen.Font")));
			this.lblWhen.Image = ((System.Drawing.Image)(resources.GetObject("lblWhen.Image")));
			this.lblWhen.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblWhen.ImageAlign")));
			this.lblWhen.ImageIndex = ((int)(resources.GetObject("lblWhen.ImageIndex")));
			this.lblWhen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblWhen.ImeMode")));
			this.lblWhen.Location = ((System.Drawing.Point)(resources.GetObject("lblWhen.Location")));
			this.lblWhen.Name = "lblWhen";
			this.lblWhen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblWhen.RightToLeft")));
			this.lblWhen.Size = ((System.Drawing.Size)(resources.GetObject("lblWhen.Size")));
			this.lblWhen.TabIndex = ((int)(resources.GetObject("lblWhen.TabIndex")));
			this.lblWhen.Text = resources.GetString("lblWhen.Text");
			this.lblWhen.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblWhen.TextAlign")));
			this.lblWhen.Visible = ((bool)(resources.GetObject("lblWhen.Visible")));
			// 
			// panelLeft
			// 
			this.panelLeft.AccessibleDescription = resources.GetString("panelLeft.AccessibleDescription");
			this.panelLeft.AccessibleName = resources.GetString("panelLeft.AccessibleName");
			this.panelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelLeft.Anchor")));
			this.panelLeft.AutoScroll = ((bool)(resources.GetObject("panelLeft.AutoScroll")));
			this.panelLeft.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelLeft.AutoScrollMargin")));
			this.panelLeft.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelLeft.AutoScrollMinSize")));
			this.panelLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelLeft.BackgroundImage")));
			this.panelLeft.Controls.Add(this.pic);
			this.panelLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelLeft.Dock")));
			this.panelLeft.Enabled = ((bool)(resources.GetObject("panelLeft.Enabled")));
			this.panelLeft.Font = ((System.Drawing.Font)(resources.GetObject("panelLeft.Font")));
			this.panelLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelLeft.ImeMode")));
			this.panelLeft.Location = ((System.Drawing.Point)(resources.GetObject("panelLeft.Location")));
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelLeft.RightToLeft")));
			this.panelLeft.Size = ((System.Drawing.Size)(resources.GetObject("panelLeft.Size")));
			this.panelLeft.TabIndex = ((int)(resources.GetObject("panelLeft.TabIndex")));
			this.panelLeft.Text = resources.GetString("panelLeft.Text");
			this.panelLeft.Visible = ((bool)(resources.GetObject("panelLeft.Visible")));
			// 
			// pic
			// 
			this.pic.AccessibleDescription = resources.GetString("pic.AccessibleDescription");
			this.pic.AccessibleName = resources.GetString("pic.AccessibleName");
			this.pic.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pic.Anchor")));
			this.pic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pic.BackgroundImage")));
			this.pic.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pic.Dock")));
			this.pic.Enabled = ((bool)(resources.GetObject("pic.Enabled")));
			this.pic.Font = ((System.Drawing.Font)(resources.GetObject("pic.Font")));
			this.pic.Image = ((System.Drawing.Image)(resources.GetObject("pic.Image")));
			this.pic.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pic.ImeMode")));
			this.pic.Location = ((System.Drawing.Point)(resources.GetObject("pic.Location")));
			this.pic.Name = "pic";
			this.pic.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pic.RightToLeft")));
			this.pic.Size = ((System.Drawing.Size)(resources.GetObject("pic.Size")));
			this.pic.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pic.SizeMode")));
			this.pic.TabIndex = ((int)(resources.GetObject("pic.TabIndex")));
			this.pic.TabStop = false;
			this.pic.Text = resources.GetString("pic.Text");
			this.pic.Visible = ((bool)(resources.GetObject("pic.Visible")));
			// 
			// statbar
			// 
			this.statbar.AccessibleDescription = resources.GetString("statbar.AccessibleDescription");
			this.statbar.AccessibleName = resources.GetString("statbar.AccessibleName");
			this.statbar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("statbar.Anchor")));
			this.statbar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statbar.BackgroundImage")));
			this.statbar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("statbar.Dock")));
			this.statbar.Enabled = ((bool)(resources.GetObject("statbar.Enabled")));
			this.statbar.Font = ((System.Drawing.Font)(resources.GetObject("statbar.Font")));
			this.statbar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("statbar.ImeMode")));
			this.statbar.Location = ((System.Drawing.Point)(resources.GetObject("statbar.Location")));
			this.statbar.Name = "statbar";
			this.statbar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("statbar.RightToLeft")));
			this.statbar.Size = ((System.Drawing.Size)(resources.GetObject("statbar.Size")));
			this.statbar.TabIndex = ((int)(resources.GetObject("statbar.TabIndex")));
			this.statbar.Text = resources.GetString("statbar.Text");
			this.statbar.Visible = ((bool)(resources.GetObject("statbar.Visible")));
			// 
			// lstview
			// 
			this.lstview.AccessibleDescription = resources.GetString("lstview.AccessibleDescription");
			this.lstview.AccessibleName = resources.GetString("lstview.AccessibleName");
			this.lstview.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("lstview.Alignment")));
			this.lstview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstview.Anchor")));
			this.lstview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstview.BackgroundImage")));
			this.lstview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2,
																					  this.columnHeader3,
																					  this.columnHeader4,
																					  this.columnHeader5,
																					  this.columnHeader7,
																					  this.columnHeader8});
			this.lstview.ContextMenu = this.contextMenuPrintPane;
			this.lstview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstview.Dock")));
			this.lstview.Enabled = ((bool)(resources.GetObject("lstview.Enabled")));
			this.lstview.Font = ((System.Drawing.Font)(resources.GetObject("lstview.Font")));
			this.lstview.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstview.FullRowSelect = true;
			this.lstview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstview.ImeMode")));
			this.lstview.LabelWrap = ((bool)(resources.GetObject("lstview.LabelWrap")));
			this.lstview.Location = ((System.Drawing.Point)(resources.GetObject("lstview.Location")));
			this.lstview.MultiSelect = false;
			this.lstview.Name = "lstview";
			this.lstview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstview.RightToLeft")));
			this.lstview.Size = ((System.Drawing.Size)(resources.GetObject("lstview.Size")));
			this.lstview.SmallImageList = this.imglst;
			this.lstview.TabIndex = ((int)(resources.GetObject("lstview.TabIndex")));
			this.lstview.Text = resources.GetString("lstview.Text");
			this.lstview.View = System.Windows.Forms.View.Details;
			this.lstview.Visible = ((bool)(resources.GetObject("lstview.Visible")));
			this.lstview.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstview_ColumnClick);
			this.lstview.SelectedIndexChanged += new System.EventHandler(this.lstview_SelectedIndexChanged);
			// 
			// toolBar
			// 
			this.toolBar.AccessibleDescription = resources.GetString("toolBar.AccessibleDescription");
			this.toolBar.AccessibleName = resources.GetString("toolBar.AccessibleName");
			this.toolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar.Anchor")));
			this.toolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar.Appearance")));
			this.toolBar.AutoSize = ((bool)(resources.GetObject("toolBar.AutoSize")));
			this.toolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar.BackgroundImage")));
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.tlbbutrefresh,
																					   this.tlbbutprint,
																					   this.tlbbutHTML});
			this.toolBar.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBar.ButtonSize")));
			this.toolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar.Dock")));
			this.toolBar.DropDownArrows = ((bool)(resources.GetObject("toolBar.DropDownArrows")));
			this.toolBar.Enabled = ((bool)(resources.GetObject("toolBar.Enabled")));
			this.toolBar.Font = ((System.Drawing.Font)(resources.GetObject("toolBar.Font")));
			this.toolBar.ImageList = this.imglst;
			this.toolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar.ImeMode")));
			this.toolBar.Location = ((System.Drawing.Point)(resources.GetObject("toolBar.Location")));
			this.toolBar.Name = "toolBar";
			this.toolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar.RightToLeft")));
			this.toolBar.ShowToolTips = ((bool)(resources.GetObject("toolBar.ShowToolTips")));
			this.toolBar.Size = ((System.Drawing.Size)(resources.GetObject("toolBar.Size")));
			this.toolBar.TabIndex = ((int)(resources.GetObject("toolBar.TabIndex")));
			this.toolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar.TextAlign")));
			this.toolBar.Visible = ((bool)(resources.GetObject("toolBar.Visible")));
			this.toolBar.Wrappable = ((bool)(resources.GetObject("toolBar.Wrappable")));
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// tlbbutprint
			// 
			this.tlbbutprint.DropDownMenu = this.contextMenu;
			this.tlbbutprint.Enabled = ((bool)(resources.GetObject("tlbbutprint.Enabled")));
			this.tlbbutprint.ImageIndex = ((int)(resources.GetObject("tlbbutprint.ImageIndex")));
			this.tlbbutprint.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tlbbutprint.Text = resources.GetString("tlbbutprint.Text");
			this.tlbbutprint.ToolTipText = resources.GetString("tlbbutprint.ToolTipText");
			this.tlbbutprint.Visible = ((bool)(resources.GetObject("tlbbutprint.Visible")));
			// 
			// printDialog
			// 
			this.printDialog.AllowSelection = true;
			this.printDialog.AllowSomePages = true;
			// 
			// Viewer
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.lstview);
			this.Controls.Add(this.split);
			this.Controls.Add(this.panelsub);
			this.Controls.Add(this.statbar);
			this.Controls.Add(this.toolBar);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "Viewer";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Resize += new System.EventHandler(this.frmViewer_Resize);
			this.panelsub.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region EventHandlers
		/// <summary>
		/// The pane printout uses txtMsg and lblWhen, which only hold an entry's text once a row is
		/// selected.
		/// </summary>
		private void menuItemPrintPane_Click(object sender, System.EventArgs e) 
		{
			if (lstview.SelectedItems.Count > 0) 
			{
				this.PrintPane();
			}
		}
		
		private void menuItemPageSetup_Click(object sender, System.EventArgs e) {
			this.PageSetup();
		}

		private void menuItemPrint_Click(object sender, System.EventArgs e) {
			this.PrintAll();
		}

		private void menuItemPrintPreview_Click(object sender, System.EventArgs e) {
			this.PrintPreview();
		}

		private void lstview_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
		}

		private void AutoFillColumn(int i){
		}

		private void panelsub_Resize(object sender, System.EventArgs e) {
			this.resizeStackTrace();
		}
		
		/// <summary>
		/// Rebuilds the lower pane from the selected row's cells, using the column order
		/// populateGrid gives each row.
		/// </summary>
		private void lstview_SelectedIndexChanged(object sender, System.EventArgs e) {
			try {
				if (lstview.SelectedItems.Count == 0)
					return;

				ListViewItem item = lstview.SelectedItems[0];
				// ImageIndex comes from getSeverity, so the pane shows the same icon as the row.
				pic.Image = imglst.Images[item.ImageIndex];
				StringBuilder message = new StringBuilder();
				// FORMAT_MSG receives severity (cell 0), type (cell 1) and message (cell 5); the
				// stack trace in cell 6 is appended after the formatted text.
				message.AppendFormat(ResMan.GetString("FORMAT_MSG"), item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[5].Text);
				txtMsg.Text = message + item.SubItems[6].Text;

				message = new StringBuilder();
				message.AppendFormat(ResMan.GetString("FORMAT_DATETIME"), item.SubItems[2].Text, item.SubItems[3].Text);
				lblWhen.Text = message.ToString();						
			}	catch	{
				//ignore
			}
		}

		/// <summary>
		/// Buttons are told apart by comparing their display text, so the refresh and export
		/// buttons need distinct localized texts. A click on the print button matches neither
		/// branch; its actions come from its drop-down menu.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
			string toolBarClicked = e.Button.Text;
			if (toolBarClicked == tlbbutrefresh.Text) {
				this.populateGrid();
			} else if (toolBarClicked == tlbbutHTML.Text) {
				this.ExportToHTML();
			}
		}

		private void frmViewer_Resize(object sender, System.EventArgs e) {
			// In the Normal window state, a panel taller than the space between toolbar and status
			// bar is cut to a third of the form height and the check runs again. For example,
			// Height 600 with bars 28 and 22 and a panel of 560: 560 > 550, so the panel becomes
			// 200, and the second pass goes on to size the column.
			if (  WindowState == FormWindowState.Normal && panelsub.Height > (this.Height - (toolBar.Height + statbar.Height)) ){
				panelsub.Height = Height / 3;
				frmViewer_Resize(null, null);
			} else {
				// Column index 5 (columnHeader7, the message column) takes the width left after
				// the first five columns plus 12. For example, Width 800 with columns
				// 60+80+70+70+90 gives 800-382 = 418.
				lstview.Columns[5].Width = this.Width - (columnHeader1.Width + columnHeader2.Width + columnHeader3.Width + columnHeader4.Width + columnHeader5.Width+ 12);
			}
		}
		#endregion

		#region Private Worker Methods

		private void resizeStackTrace() {
		}

		private string GetAppDataPath() {
			return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + APPDATAPATH + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Opens log and loads it into the ListView
		/// </summary>
		private void populateGrid() {
			// Clears the status bar, list and pane first, so a reload that fails partway leaves
			// only the rows read before the failure.
			try {
				this.statbar.Text = string.Empty; 
				this.lstview.Items.Clear();
				txtMsg.Text = string.Empty;
				lblWhen.Text = string.Empty;
				fs = new FileStream(this.GetAppDataPath() + filename, FileMode.Open, FileAccess.Read);
				reader = new XmlTextReader(fs);
				// A null resolver keeps the reader from fetching any external entity or DTD the
				// log names.
				reader.XmlResolver = null;
				LogMessage msg;
				int count = 0;

				// Walks every node. Each Message element that has attributes becomes exactly one
				// list row; one without attributes is skipped.
				while (this.reader.Read()) {
					if (reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals(ACTMESSAGE)) {
						msg = new LogMessage();
						if (reader.AttributeCount > 0) {
							msg.type = reader.GetAttribute(TYPE);
							msg.loctype = TraceFormatter.FormatMsg(msg.type);
							// DateTime.Parse uses the current culture. A timestamp it cannot parse
							// throws, and the outer catch ends loading at that element.
							DateTime ts = DateTime.Parse(reader.GetAttribute(TIMESTAMP));
							msg.date = ts.ToString(DATEFORMAT, DateTimeFormatInfo.CurrentInfo);
							msg.time = ts.ToString(TIMEFORMAT, DateTimeFormatInfo.CurrentInfo);
							msg.severity = reader.GetAttribute(SEV);
							msg.category = reader.GetAttribute(CAT);
							// Severity and Category must be names in TraceLevel and TraceCategory;
							// any other value makes Enum.Parse throw and loading stops there.
							msg.locsev = TraceFormatter.FormatEnum(typeof(TraceLevel), Enum.Parse(typeof(TraceLevel), msg.severity));
							msg.loccat = TraceFormatter.FormatEnum(typeof(TraceCategory), Enum.Parse(typeof(TraceCategory), msg.category));
							// Returns the reader from the attribute nodes to the element, so the
							// following Read calls move into its children.
							reader.MoveToElement();
							switch (msg.type) {
								// A plain message reads forward to the first node named Message
								// and takes its text as the message.
								case ACTMESSAGE:
									while (reader.Read()) {
										if (reader.LocalName.Equals(MESSAGE)) {
											msg.message = reader.ReadElementString();
											break;
										}
									}
									break;
								case EXCEPTION:
									count = 0;
									// Reads until ErrorType, Message and StackTrace have all been
									// found (three hits) or the document ends. Read runs before
									// the count test, so one extra node is used up after the third
									// hit.
									while (reader.Read() && count < 3) {
										if (reader.LocalName.Equals(ERRORTYPE)) {
											msg.errortype = reader.ReadElementString();
											count++;
										}
										if (reader.LocalName.Equals(MESSAGE)) {
											msg.message = reader.ReadElementString();
											count++;
										}
										if (reader.LocalName.Equals(STACKTRACE)) {
											msg.stacktrace = reader.ReadElementString();
											count++;
										}
									}
									break;
							}
							// Row cells in order: severity, type, date, time, category, message,
							// stack trace. The pane and the print code address cells by these
							// positions.
							string[] message = {msg.locsev, msg.loctype, msg.date, msg.time, msg.loccat, msg.message, msg.stacktrace};
							lstview.Items.Add(new ListViewItem(message, this.getSeverity(msg.severity)));
						}
					}
				}
				if( fs != null ){
					fs.Close();
				}
				showNumMsgs();
			}	catch	{ //couldn't show for whatever reason, so can't refresh.
				if( fs != null ){
					fs.Close();
				}	
				showNumMsgs();
			}
		}

		/// <summary>
		/// Shows number of log messages on the status bar.
		/// </summary>
		private void showNumMsgs() {
			try {
				int num = this.lstview.Items.Count;
				StringBuilder msg = new StringBuilder();
				// FORMAT_LOGMSGS receives the row count and the "logmsgs" label. The text goes to
				// both the status bar and the message box, so the pane shows the count until a row
				// is selected.
				msg.AppendFormat(ResMan.GetString("FORMAT_LOGMSGS"), num.ToString(), ResMan.GetString("logmsgs"));
				this.statbar.Text = msg.ToString();
				txtMsg.Text = msg.ToString();
			}	catch	{
				//ignore
			}
		}

		/// <summary>
		/// Takes an log message severity string and returns an integer to represent the icon to display
		/// </summary>
		/// <param name="severity"></param>
		/// <returns></returns>
		private int getSeverity(string severity) { 
			// Maps severity to an image list index: Warning is 2, Error is 3, and Info or any
			// other value is 1.
			int image = 1; //Info icon
			switch (severity)	{
				case INFO:
					image = 1;
					break;
				case WARNING:
					image = 2;
					break;
				case ERROR:
					image = 3;
					break;
			}
			return image;
		}
		
		/// <summary>
		/// Presents dialog box to set paper size and orientation
		/// </summary>
		private void PageSetup() {
			// The dialog edits pd's own page and printer settings, so later prints and previews of
			// pd use them.
			try	{
				pageSetupDialog.Document = this.pd;
				pageSetupDialog.ShowDialog();
				this.settings = this.pd.PrinterSettings;
			}	catch	{
				MessageBox.Show(ResMan.GetString("ERR_PRINT"),ResMan.GetString("ERR_PRINT_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Presents dialog box to print.  Gets setting from dialog box.
		/// </summary>
		private void PrintAll() {
			// Resetting both counters makes the printout begin at the first row and page 1.
			// pd.Print then calls pd_PrintPages again for each page while HasMorePages is true.
			try	{
				curline = 0;
				curPage = 0;
				printDialog.Document = this.pd;
				if (printDialog.ShowDialog() == DialogResult.OK) {
					pd.Print();
				}
			}	catch	{
				MessageBox.Show(ResMan.GetString("ERR_PRINT"),ResMan.GetString("ERR_PRINT_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Shows Dialog with print preview
		/// </summary>
		private void PrintPreview() {
			// The preview renders through the same pd_PrintPages handler, so it needs the same
			// reset as PrintAll.
			try	{
				this.curPage = 0;
				this.curline = 0;
				printPreviewDialog.Document = pd;
				printPreviewDialog.FormBorderStyle = FormBorderStyle.Fixed3D;
				printPreviewDialog.ShowDialog();
			}	catch	{
				MessageBox.Show(ResMan.GetString("ERR_PRINT"),ResMan.GetString("ERR_PRINT_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Prints the currently selected message
		/// </summary>
		private void PrintPane() {
			// Exactly one PrintPage handler is attached at a time. The finally block puts the list
			// handler back even if printing fails, so later list prints still draw the list.
			pd.PrintPage -= new PrintPageEventHandler(this.pd_PrintPages);
			pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPane);
			try	{			
				this.pd.Print();
			}	catch	{
				MessageBox.Show(ResMan.GetString("ERR_PRINT"),ResMan.GetString("ERR_PRINT_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}	finally	{
				pd.PrintPage -= new PrintPageEventHandler(this.pd_PrintPane);
				pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPages);
			}
		}
		
		/// <summary>
		/// Returns true and shortens curItem to fit between curwidth and the right margin, ending
		/// it with the CHOP_CHARS marker. Characters are removed from the end until text width plus
		/// marker width is no more than the space. For example, with 300 available and a marker 12
		/// wide, text 340 wide is cut until it measures 288 or less. Widths are truncated to int
		/// before comparing.
		/// </summary>
		private bool ChopString(PrintPageEventArgs ev, ref string curItem, Font printFont, float curwidth){
			bool chopped = false;
			string chop = ResMan.GetString("CHOP_CHARS");
			int availableWidth = ev.MarginBounds.Width - (int) curwidth;
			Graphics g = ev.Graphics;
			int chopwidth = (int) g.MeasureString(chop, printFont).Width;
			/*
			 * HACK: Sometimes this if statement fails and the curitem gets trimmed one character
			 * before reaching the end of the page.  This is a rounding issue, most likely.  
			 */
			if ( (int) g.MeasureString(curItem, printFont).Width - availableWidth > 0) {
				int count = curItem.Length - 1;
				StringBuilder item = new StringBuilder(curItem, curItem.Length);
				int width = chopwidth - availableWidth;
				while ( (int) g.MeasureString(item.ToString(), printFont).Width + width > 0){
					item.Remove(count--, 1);
				}
				item.Append(chop); //add chop characters to denote truncation of the string
				curItem = item.ToString();
				chopped = true;
			}
			return chopped;
		}
		/// <summary>
		/// Prints the currently selected messageS
		/// </summary>
		private void pd_PrintPane(object sender, System.Drawing.Printing.PrintPageEventArgs ev) {
			// Draws a single page: the logo header, the pane icon at the top margin, the txtMsg
			// text on the same row to the right of the icon, the lblWhen text on the next row, and
			// the footer numbered 1. HasMorePages stays false, so one page is printed.
			try {
				float Y = 0;
				int item = 0;
				float left = ev.MarginBounds.Left;
				float top = ev.MarginBounds.Top;
				Font printFont = new Font(ResMan.GetString("PRINTFONT"), 10);
				Font bigFont = new System.Drawing.Font(ResMan.GetString("BIGFONT"), 14, FontStyle.Underline);
				float linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
				Graphics g = ev.Graphics;
				StringFormat sf = new StringFormat();
				this.DrawHeader(ev, ResMan.GetString("paneheader"));
				// item is 0 here, so Y is the top margin; the icon and the first line of text
				// share this row.
				Y = top + item * printFont.GetHeight(ev.Graphics);
				g.DrawImage(pic.Image, left, Y, pic.Image.Size.Width, pic.Image.Size.Height);
				item++;
				//draw item 1 - severity & type , and error type if necessary
				string curItem = txtMsg.Text;
				float width = ev.Graphics.MeasureString(curItem, printFont).Width;
				int iconWidth = pic.Image.Size.Width;
				int pagewidth = ev.MarginBounds.Width;
				ChopString(ev, ref curItem, printFont, 0);
				g.DrawString( curItem, printFont, Brushes.Black, left + (pic.Image.Size.Width), Y, sf);	
				item++;
				//second item - date/time
				Y = top + item * printFont.GetHeight(ev.Graphics);
				curItem = lblWhen.Text;
				width = ev.Graphics.MeasureString(curItem, printFont).Width;
				pagewidth = ev.MarginBounds.Width;
				ChopString(ev, ref curItem, printFont, 0);
				g.DrawString( curItem, printFont, Brushes.Black, left , Y, sf);					
				item++;
				DrawFooter(ev, 1);
			}	catch	{
				MessageBox.Show(ResMan.GetString("ERR_PRINT"),ResMan.GetString("ERR_PRINT_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Prints all of the pages.
		/// </summary>
		private void pd_PrintPages(object sender, System.Drawing.Printing.PrintPageEventArgs ev) {
			// Draws one page per call and stores its progress in curline and curPage, so the print
			// system calls it again while HasMorePages is true.
			try {
				float linesPerPage = 0;
				float ypos = 0;
				int item = 0;
				float left = ev.MarginBounds.Left;
				float top = ev.MarginBounds.Top;
				Font printFont = new Font(ResMan.GetString("PRINTFONT"), 10);
				Font bigFont = new System.Drawing.Font(ResMan.GetString("PRINTFONT"), 10, FontStyle.Regular);
				int itemcount = this.lstview.Columns.Count;
				StringFormat sf = new StringFormat();
				// The number of text lines that fit, e.g. a margin height of 900 with a 15-unit
				// line gives 60 lines per page.
				linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

				//if first page, draw grid header and increment line offset(item) accordingly
				if( curline == 0 ){
					curPage = 0;
					this.DrawHeader(ev, ResMan.GetString("logheader"));
					item++;
					}
				//if first page, draw column headers and increment line offset(item) accordingly, else shift Y offset
				if (itemcount > 0 && curline == 0) {
					int i = 0;
					float X = 0;
					string curItem = this.lstview.Columns[i].Text;
					ypos = top + item * bigFont.GetHeight(ev.Graphics);
					// Titles are drawn left to right, stepping by column width plus 10. Drawing
					// stops before the last column, or at the first title that would pass the
					// right margin.
					while (i < itemcount-1 && X + ev.Graphics.MeasureString(curItem, bigFont).Width < ev.MarginBounds.Width) {
						ev.Graphics.DrawString( curItem, bigFont, Brushes.Black, left + X , ypos, sf);
						X += lstview.Columns[i].Width + 10;
						i++;
						if (i < itemcount)
							curItem = lstview.Columns[i].Text;
					}
					item++;
				}
				float chopwidth = ev.Graphics.MeasureString("i", printFont).Width;
				//draw a page of grid contents
				while (item < linesPerPage && curline < lstview.Items.Count) {
					ListViewItem curitem = lstview.Items[curline];
					ypos = top + item * printFont.GetHeight(ev.Graphics);
					ev.Graphics.DrawImage(imglst.Images[curitem.ImageIndex], left, ypos, pic.Image.Size.Width, pic.Image.Size.Height);
					float X = 0;
					string curItem = curitem.Text;
					// i = -1 draws the row's first cell after the icon; i = 0 up to itemcount-3
					// draws cells 1 to itemcount-2. With 7 columns that is cells 1 to 5, so the
					// stack trace cell is not printed. A truncated cell ends the row, because
					// nothing more fits on the line.
					for (int i = -1; i < itemcount - 2; i++) {
						if (i >= 0) {
							X += lstview.Columns[i].Width + 10;
							curItem = curitem.SubItems[i+1].Text;
						}
						bool chopped = ChopString(ev, ref curItem, printFont, X );
						ev.Graphics.DrawString( curItem, printFont, Brushes.Black, left + (i < 0 ? (pic.Image.Size.Width) : X), ypos, sf);
						if (chopped)
							break;
					}
					item++;
					curline++;
				}
				//draw footer and page number				
				this.DrawFooter(ev, ++curPage);

				//check if last page
				if (curline < lstview.Items.Count)
					ev.HasMorePages = true;
				else {
					// Resetting curline here means a later print of pd starts again at the first
					// row, as the earlier comment states.
					ev.HasMorePages = false;
					// The next print of pd (the preview's Print button) starts again at the first line.
					curline = 0;
				}
			}	catch	{
				MessageBox.Show(ResMan.GetString("ERR_PRINT"),ResMan.GetString("ERR_PRINT_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Draws page header with Logo and header information
		/// </summary>
		/// <param name="ev">PrintPageEventArgs object</param>
		/// <param name="header">header value from resources</param>
		private void DrawHeader(PrintPageEventArgs ev, String header){
			// The logo comes from an embedded resource and is drawn 10 units from the top of the
			// page; the header text sits to its right at half the logo's height.
			Font bigFont = new System.Drawing.Font(ResMan.GetString("BIGFONT"), 12, FontStyle.Regular);
			Bitmap logo = new System.Drawing.Bitmap(this.GetType().Module.Assembly.GetManifestResourceStream("Act.Shared.Diagnostics.LogViewer.logo.bmp"));
			ev.Graphics.DrawImage(logo,ev.MarginBounds.Left,10, logo.Width, logo.Height);
			ev.Graphics.DrawString( header, bigFont, Brushes.Black, ev.MarginBounds.Left + logo.Width + 20, logo.Height / 2 );					
		}

		/// <summary>
		/// Draws page footer with page number
		/// </summary>
		/// <param name="ev">PrintPageEventArgs object</param>
		/// <param name="page">page number</param>
		private void DrawFooter(PrintPageEventArgs ev, int page){
			Font bigFont = new System.Drawing.Font(ResMan.GetString("BIGFONT"), 6);
			// Footer row 60 units above the page bottom: the current time at x 50, the page number
			// with its right edge at the page centre, and the footer text ending 50 units from the
			// right edge.
			float ypos = ev.PageBounds.Height - 60;
			ev.Graphics.DrawString( DateTime.Now.ToString(), bigFont, Brushes.Black, 50, ypos);
			ev.Graphics.DrawString( page.ToString(), bigFont, Brushes.Black, 
				(ev.PageBounds.Width / 2) - ev.Graphics.MeasureString(page.ToString(), bigFont).Width, ypos);		
			string footer = ResMan.GetString("footer");
			ev.Graphics.DrawString( footer, bigFont, Brushes.Black, 
				ev.PageBounds.Width - (ev.Graphics.MeasureString(footer, bigFont).Width
				+ 50), ypos);					
		}

		/// <summary>
		/// Generates HTML file using XSL stylesheet
		/// </summary>
		private void ExportToHTML() {
			// Both paths come from resource file names in the application-data folder, so the
			// input file here is named by a resource string rather than the filename constant.
			string XMLpath = this.GetAppDataPath() + ResMan.GetString("XMLfilename");
			
			string HTMLpath = this.GetAppDataPath() + ResMan.GetString("HTMLfilename");
			
			try {
				// Closes any unterminated log first; XmlDocument.Load would otherwise throw on the
				// missing end tags.
				this.ValidateLog();

				reader = new XmlTextReader(this.GetType().Module.Assembly.GetManifestResourceStream("Act.Shared.Diagnostics.LogViewer.LOG.xsl"));
				XslTransform transform = new XslTransform();
				transform.Load(reader, null, null);

				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(XMLpath);

				XmlTextWriter writer = new XmlTextWriter(HTMLpath, null);
				transform.Transform(doc, null, writer, null);
				writer.Close();

				// Opens the generated file with whatever program the shell associates with it.
				System.Diagnostics.Process.Start(HTMLpath);
			}	catch (Exception ex) {				
				// Any failure in loading, transforming or opening is shown as the full exception
				// text.
				MessageBox.Show(ex.ToString());
				//catch any exceptions--typically due to XML not being in proper format (i. e. no closing tags)
			}
		}
		
		/// <summary>
		/// Reads the whole log and appends any closing tag whose text does not appear anywhere in
		/// it, &lt;/Session&gt; before &lt;/L:LOG&gt;. If both are missing,
		/// "&lt;/Session&gt;&lt;/L:LOG&gt;" and a newline are appended. A missing or unreadable
		/// file is ignored and nothing is written.
		/// </summary>
		private void ValidateLog() {
			/* ensure log is well-formed.  If not(because the app crashed and left the XML file open), 
			 * add closing tags so that we can still read the file.
			 */

			string XMLpath = this.GetAppDataPath() + ResMan.GetString("XMLfilename");			

			string closingTags = null;
			try {
				using ( StreamReader sr = new StreamReader(XMLpath)) {
					string line = sr.ReadToEnd();
					if (line != null) {
						if (line.IndexOf("</Session>") == -1) {
							closingTags = "</Session>";
						}
						if (line.IndexOf("</L:LOG>") == -1) {
							closingTags += "</L:LOG>";
						}
					}
				}

				if (closingTags != null) {
					// The writer is opened in append mode, so the existing content is kept and the
					// tags go after it.
					using (StreamWriter sw = new StreamWriter(XMLpath, true)) {
						sw.BaseStream.Seek(0, SeekOrigin.End);
						sw.WriteLine(closingTags);
					}
				}
			}	catch	{
				//ignore
			}
		}
		#endregion
	}
}
