using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// Font settings of an appearance: only the set ones (a name, a size above zero, a boolean
	/// other than Default) change the font made from it.
	/// </summary>
	public class FontData : DisposableObject
	{
		private string name;
		private float sizeInPoints;
		private DefaultableBoolean bold, italic, underline, strikeout;
		private TextOrientation rotation;

		public string Name { get { return this.name; } set { if ( value != this.name ) { this.name = value; this.NotifyPropChange( FontDataPropIds.Name ); } } }
		public float SizeInPoints { get { return this.sizeInPoints; } set { if ( value != this.sizeInPoints ) { this.sizeInPoints = value; this.NotifyPropChange( FontDataPropIds.Size ); } } }
		public DefaultableBoolean Bold { get { return this.bold; } set { if ( value != this.bold ) { this.bold = value; this.NotifyPropChange( FontDataPropIds.Bold ); } } }
		public DefaultableBoolean Italic { get { return this.italic; } set { if ( value != this.italic ) { this.italic = value; this.NotifyPropChange( FontDataPropIds.Italic ); } } }
		public DefaultableBoolean Underline { get { return this.underline; } set { if ( value != this.underline ) { this.underline = value; this.NotifyPropChange( FontDataPropIds.Underline ); } } }
		public DefaultableBoolean Strikeout { get { return this.strikeout; } set { if ( value != this.strikeout ) { this.strikeout = value; this.NotifyPropChange( FontDataPropIds.Strikeout ); } } }
		public TextOrientation Rotation { get { return this.rotation; } set { if ( value != this.rotation ) { this.rotation = value; this.NotifyPropChange( FontDataPropIds.Rotation ); } } }

		/// <summary>
		/// The font properties that are set.
		/// </summary>
		internal AppearancePropFlags SetProps
		{
			get
			{
				AppearancePropFlags flags = AppearancePropFlags.None;
				if ( null != this.name && this.name.Length > 0 ) flags |= AppearancePropFlags.FontName;
				if ( this.sizeInPoints > 0 ) flags |= AppearancePropFlags.FontSize;
				if ( this.bold != DefaultableBoolean.Default ) flags |= AppearancePropFlags.FontBold;
				if ( this.italic != DefaultableBoolean.Default ) flags |= AppearancePropFlags.FontItalic;
				if ( this.underline != DefaultableBoolean.Default ) flags |= AppearancePropFlags.FontUnderline;
				if ( this.strikeout != DefaultableBoolean.Default ) flags |= AppearancePropFlags.FontStrikeout;
				return flags;
			}
		}

		/// <summary>
		/// Copies the font properties in flags that are set here and not yet in target.
		/// </summary>
		internal void MergeInto( FontData target, AppearancePropFlags flags )
		{
			AppearancePropFlags mine = this.SetProps & flags & ~target.SetProps;
			if ( 0 != ( mine & AppearancePropFlags.FontName ) ) target.Name = this.name;
			if ( 0 != ( mine & AppearancePropFlags.FontSize ) ) target.SizeInPoints = this.sizeInPoints;
			if ( 0 != ( mine & AppearancePropFlags.FontBold ) ) target.Bold = this.bold;
			if ( 0 != ( mine & AppearancePropFlags.FontItalic ) ) target.Italic = this.italic;
			if ( 0 != ( mine & AppearancePropFlags.FontUnderline ) ) target.Underline = this.underline;
			if ( 0 != ( mine & AppearancePropFlags.FontStrikeout ) ) target.Strikeout = this.strikeout;
			if ( TextOrientation.Default == target.rotation ) target.Rotation = this.rotation;
		}

		/// <summary>
		/// Returns a new font: baseFont with the set properties applied; null when nothing is set.
		/// </summary>
		public Font CreateFont( Font baseFont )
		{
			if ( AppearancePropFlags.None == this.SetProps || null == baseFont )
				return null;

			FontStyle style = baseFont.Style;
			style = Apply( style, FontStyle.Bold, this.bold );
			style = Apply( style, FontStyle.Italic, this.italic );
			style = Apply( style, FontStyle.Underline, this.underline );
			style = Apply( style, FontStyle.Strikeout, this.strikeout );

			string family = null != this.name && this.name.Length > 0 ? this.name : baseFont.Name;
			float size = this.sizeInPoints > 0 ? this.sizeInPoints : baseFont.SizeInPoints;

			return new Font( family, size, style, GraphicsUnit.Point );
		}

		private static FontStyle Apply( FontStyle style, FontStyle flag, DefaultableBoolean value )
		{
			if ( DefaultableBoolean.True == value ) return style | flag;
			if ( DefaultableBoolean.False == value ) return style & ~flag;
			return style;
		}
	}

	/// <summary>
	/// Resolved appearance values: each property counts as set once it was assigned.
	/// </summary>
	public class AppearanceData
	{
		private AppearancePropFlags setProps;
		private Color backColor = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty, borderColor3DBase = Color.Empty;
		private GradientStyle backGradientStyle;
		private HAlign textHAlign, imageHAlign;
		private VAlign textVAlign, imageVAlign;
		private Image imageBackground;
		private object image;
		private Cursor cursor;
		private int alphaLevel;
		private FontData fontData = new FontData();

		public Color BackColor { get { return this.backColor; } set { this.backColor = value; this.setProps |= AppearancePropFlags.BackColor; } }
		public Color ForeColor { get { return this.foreColor; } set { this.foreColor = value; this.setProps |= AppearancePropFlags.ForeColor; } }
		public Color BorderColor { get { return this.borderColor; } set { this.borderColor = value; this.setProps |= AppearancePropFlags.BorderColor; } }
		public Color BorderColor3DBase { get { return this.borderColor3DBase; } set { this.borderColor3DBase = value; this.setProps |= AppearancePropFlags.BorderColor3DBase; } }
		public GradientStyle BackGradientStyle { get { return this.backGradientStyle; } set { this.backGradientStyle = value; this.setProps |= AppearancePropFlags.BackGradientStyle; } }
		public HAlign TextHAlign { get { return this.textHAlign; } set { this.textHAlign = value; this.setProps |= AppearancePropFlags.TextHAlign; } }
		public VAlign TextVAlign { get { return this.textVAlign; } set { this.textVAlign = value; this.setProps |= AppearancePropFlags.TextVAlign; } }
		public HAlign ImageHAlign { get { return this.imageHAlign; } set { this.imageHAlign = value; this.setProps |= AppearancePropFlags.ImageHAlign; } }
		public VAlign ImageVAlign { get { return this.imageVAlign; } set { this.imageVAlign = value; this.setProps |= AppearancePropFlags.ImageVAlign; } }
		public Image ImageBackground { get { return this.imageBackground; } set { this.imageBackground = value; this.setProps |= AppearancePropFlags.ImageBackground; } }
		public object Image { get { return this.image; } set { this.image = value; this.setProps |= AppearancePropFlags.Image; } }
		public Cursor Cursor { get { return this.cursor; } set { this.cursor = value; this.setProps |= AppearancePropFlags.Cursor; } }
		public int AlphaLevel { get { return this.alphaLevel; } set { this.alphaLevel = value; this.setProps |= AppearancePropFlags.AlphaLevel; } }

		/// <summary>
		/// The font settings; set font properties count as set appearance properties.
		/// </summary>
		public FontData FontData { get { return this.fontData; } }

		internal bool IsEmpty { get { return AppearancePropFlags.None == ( this.setProps | this.fontData.SetProps ); } }

		/// <summary>
		/// True when any font property is set.
		/// </summary>
		public bool HasFontData { get { return AppearancePropFlags.None != this.fontData.SetProps; } }

		/// <summary>
		/// True when every property in props has been set.
		/// </summary>
		public bool HasPropertyBeenSet( AppearancePropFlags props )
		{
			return props == ( ( this.setProps | this.fontData.SetProps ) & props );
		}

		/// <summary>
		/// Returns a new font from baseFont and the set font properties, or null when none is set.
		/// </summary>
		public Font CreateFont( Font baseFont )
		{
			return this.fontData.CreateFont( baseFont );
		}

		/// <summary>
		/// Copies into target the properties of requestedProps that are set here and not set in
		/// target, and takes them out of requestedProps.
		/// </summary>
		public void MergeInto( AppearanceData target, ref AppearancePropFlags requestedProps )
		{
			AppearancePropFlags props = requestedProps & ( this.setProps | this.fontData.SetProps );
			if ( 0 != ( props & AppearancePropFlags.BackColor ) ) target.BackColor = this.backColor;
			if ( 0 != ( props & AppearancePropFlags.ForeColor ) ) target.ForeColor = this.foreColor;
			if ( 0 != ( props & AppearancePropFlags.BorderColor ) ) target.BorderColor = this.borderColor;
			if ( 0 != ( props & AppearancePropFlags.BorderColor3DBase ) ) target.BorderColor3DBase = this.borderColor3DBase;
			if ( 0 != ( props & AppearancePropFlags.BackGradientStyle ) ) target.BackGradientStyle = this.backGradientStyle;
			if ( 0 != ( props & AppearancePropFlags.TextHAlign ) ) target.TextHAlign = this.textHAlign;
			if ( 0 != ( props & AppearancePropFlags.TextVAlign ) ) target.TextVAlign = this.textVAlign;
			if ( 0 != ( props & AppearancePropFlags.ImageHAlign ) ) target.ImageHAlign = this.imageHAlign;
			if ( 0 != ( props & AppearancePropFlags.ImageVAlign ) ) target.ImageVAlign = this.imageVAlign;
			if ( 0 != ( props & AppearancePropFlags.ImageBackground ) ) target.ImageBackground = this.imageBackground;
			if ( 0 != ( props & AppearancePropFlags.Image ) ) target.Image = this.image;
			if ( 0 != ( props & AppearancePropFlags.Cursor ) ) target.Cursor = this.cursor;
			if ( 0 != ( props & AppearancePropFlags.AlphaLevel ) ) target.AlphaLevel = this.alphaLevel;
			this.fontData.MergeInto( target.fontData, props );
			requestedProps &= ~props;
		}
	}

	/// <summary>
	/// An appearance: settings merged into resolved AppearanceData, with change notifications.
	/// </summary>
	public abstract class AppearanceBase : DisposableObject
	{
		/// <summary>
		/// The settings this appearance holds.
		/// </summary>
		protected internal abstract AppearanceData Data { get; }

		public FontData FontData { get { return this.Data.FontData; } }
		public bool HasFontData { get { return this.Data.HasFontData; } }
		public Color ForeColor { get { return this.Data.ForeColor; } set { this.Data.ForeColor = value; this.NotifyPropChange( AppearancePropIds.ForeColor ); } }
		public Color BackColor { get { return this.Data.BackColor; } set { this.Data.BackColor = value; this.NotifyPropChange( AppearancePropIds.BackColor ); } }
		public Color BorderColor { get { return this.Data.BorderColor; } set { this.Data.BorderColor = value; this.NotifyPropChange( AppearancePropIds.BorderColor ); } }
		public GradientStyle BackGradientStyle { get { return this.Data.BackGradientStyle; } set { this.Data.BackGradientStyle = value; this.NotifyPropChange( AppearancePropIds.BackGradientStyle ); } }
		public HAlign TextHAlign { get { return this.Data.TextHAlign; } set { this.Data.TextHAlign = value; this.NotifyPropChange( AppearancePropIds.TextHAlign ); } }
		public VAlign TextVAlign { get { return this.Data.TextVAlign; } set { this.Data.TextVAlign = value; this.NotifyPropChange( AppearancePropIds.TextVAlign ); } }
		public Image ImageBackground { get { return this.Data.ImageBackground; } set { this.Data.ImageBackground = value; this.NotifyPropChange( AppearancePropIds.ImageBackground ); } }

		/// <summary>
		/// True when every property in props is set on this appearance.
		/// </summary>
		public bool HasPropertyBeenSet( AppearancePropFlags props )
		{
			return this.Data.HasPropertyBeenSet( props );
		}

		/// <summary>
		/// Merges the requested properties set here into appData (ones already set there stay)
		/// and takes them out of requestedProps.
		/// </summary>
		public virtual void MergeData( ref AppearanceData appData, ref AppearancePropFlags requestedProps )
		{
			this.Data.MergeInto( appData, ref requestedProps );
		}

		/// <summary>
		/// True when any property is set.
		/// </summary>
		public bool ShouldSerialize()
		{
			return !this.Data.IsEmpty;
		}
	}

	/// <summary>
	/// An appearance that holds its own settings.
	/// </summary>
	public class Appearance : AppearanceBase
	{
		private AppearanceData data = new AppearanceData();

		public Appearance()
		{
			this.data.FontData.SubObjectPropChanged += new PropChangeEventHandler( this.OnFontChanged );
		}

		protected internal override AppearanceData Data { get { return this.data; } }

		private void OnFontChanged( object sender, PropChangeInfo propChange )
		{
			this.NotifyPropChange( AppearancePropIds.FontData, propChange );
		}
	}

	/// <summary>
	/// An appearance that stands for another one (its root): every read and write goes there.
	/// </summary>
	public class LinkedAppearance : AppearanceBase
	{
		private AppearanceBase rootAppearance;

		public LinkedAppearance( AppearanceBase rootAppearance )
		{
			this.rootAppearance = rootAppearance;
		}

		public AppearanceBase RootAppearance { get { return this.rootAppearance; } }

		protected internal override AppearanceData Data { get { return this.rootAppearance.Data; } }
	}

	/// <summary>
	/// The appearances a control shares by key.
	/// </summary>
	public class AppearancesCollection : DisposableObject, IEnumerable
	{
		private ArrayList list = new ArrayList();

		public int Count { get { return this.list.Count; } }

		public AppearanceBase this[int index] { get { return (AppearanceBase)this.list[index]; } }

		public int Add( AppearanceBase appearance )
		{
			appearance.SubObjectPropChanged += new PropChangeEventHandler( this.OnItemChanged );
			return this.list.Add( appearance );
		}

		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }

		private void OnItemChanged( object sender, PropChangeInfo propChange )
		{
			this.RaiseSubObjectPropChanged( propChange );
		}
	}

	/// <summary>
	/// Holds a control's appearance property: creates the appearance on first use and passes its
	/// changes on, with the appearance as their source.
	/// </summary>
	public class AppearanceHolder : DisposableObject
	{
		private AppearanceBase appearance;
		private AppearancesCollection collection;

		public AppearancesCollection Collection { get { return this.collection; } set { this.collection = value; } }

		public bool HasAppearance { get { return null != this.appearance; } }

		public AppearanceBase Appearance
		{
			get
			{
				if ( null == this.appearance )
					this.Appearance = new Appearance();

				return this.appearance;
			}
			set
			{
				if ( value == this.appearance )
					return;

				if ( null != this.appearance )
					this.appearance.SubObjectPropChanged -= new PropChangeEventHandler( this.OnAppearanceChanged );

				this.appearance = value;

				if ( null != this.appearance )
					this.appearance.SubObjectPropChanged += new PropChangeEventHandler( this.OnAppearanceChanged );
			}
		}

		/// <summary>
		/// The appearance itself, or the one a linked appearance stands for.
		/// </summary>
		public AppearanceBase RootAppearance
		{
			get
			{
				LinkedAppearance linked = this.appearance as LinkedAppearance;
				return null != linked ? linked.RootAppearance : this.appearance;
			}
		}

		public void Reset()
		{
			this.Appearance = null;
		}

		public bool ShouldSerialize()
		{
			return null != this.appearance && this.appearance.ShouldSerialize();
		}

		private void OnAppearanceChanged( object sender, PropChangeInfo propChange )
		{
			this.RaiseSubObjectPropChanged( propChange );
		}
	}
}
