using System;

namespace Infragistics.Win
{
	/// <summary>
	/// The appearance properties asked for, or set, when appearances are resolved.
	/// </summary>
	[Flags]
	public enum AppearancePropFlags
	{
		None				= 0,
		BackColor			= 0x1,
		ForeColor			= 0x2,
		BorderColor			= 0x4,
		BorderColor3DBase	= 0x8,
		BackGradientStyle	= 0x10,
		TextHAlign			= 0x20,
		TextVAlign			= 0x40,
		ImageBackground		= 0x80,
		Image				= 0x100,
		ImageHAlign			= 0x200,
		ImageVAlign			= 0x400,
		Cursor				= 0x800,
		AlphaLevel			= 0x1000,
		ThemedElementAlpha	= 0x2000,
		FontName			= 0x4000,
		FontSize			= 0x8000,
		FontSizeDelta		= FontSize,
		FontBold			= 0x10000,
		FontItalic			= 0x20000,
		FontUnderline		= 0x40000,
		FontStrikeout		= 0x80000,
		FontData			= FontName | FontSize | FontBold | FontItalic | FontUnderline | FontStrikeout,
		AllRender			= 0xFFFFF & ~Cursor,
		All					= 0xFFFFF,
	}

	/// <summary>
	/// Ids of the appearance properties in change notifications.
	/// </summary>
	public enum AppearancePropIds
	{
		BackColor, ForeColor, BorderColor, BorderColor3DBase, BackGradientStyle, TextHAlign, TextVAlign,
		ImageBackground, Image, ImageHAlign, ImageVAlign, Cursor, AlphaLevel, FontData,
	}

	/// <summary>
	/// Ids of the font properties in change notifications.
	/// </summary>
	public enum FontDataPropIds
	{
		Name, Size, Bold, Italic, Underline, Strikeout, Rotation,
	}

	/// <summary>
	/// A boolean that can be left to a default.
	/// </summary>
	public enum DefaultableBoolean
	{
		Default,
		True,
		False,
	}

	/// <summary>
	/// Horizontal alignment.
	/// </summary>
	public enum HAlign
	{
		Default,
		Left,
		Center,
		Right,
	}

	/// <summary>
	/// Vertical alignment.
	/// </summary>
	public enum VAlign
	{
		Default,
		Top,
		Middle,
		Bottom,
	}

	/// <summary>
	/// Modifier keys of a key mapping.
	/// </summary>
	[Flags]
	public enum SpecialKeys
	{
		None	= 0,
		Shift	= 1,
		Ctrl	= 2,
		Alt		= 4,
		All		= Shift | Ctrl | Alt,
	}

	/// <summary>
	/// How an element's border is drawn.
	/// </summary>
	public enum UIElementBorderStyle
	{
		Default,
		None,
		Solid,
		Inset,
		InsetSoft,
		Raised,
		RaisedSoft,
		Dotted,
		Dashed,
	}

	/// <summary>
	/// Look of a button element.
	/// </summary>
	public enum UIElementButtonStyle
	{
		Default,
		Button,
		Flat,
		VisualStudioButton,
	}

	/// <summary>
	/// State of a button element.
	/// </summary>
	public enum UIElementButtonState
	{
		Normal,
		Checked,
	}

	/// <summary>
	/// The area of an embeddable element whose appearance is resolved.
	/// </summary>
	public enum EmbeddableEditorArea
	{
		Default,
		Text,
		Value,
		Button,
		Custom,
	}

	/// <summary>
	/// How an embeddable element is displayed.
	/// </summary>
	public enum EmbeddableElementDisplayStyle
	{
		Default,
		Standard,
	}

	/// <summary>
	/// Direction of a background gradient.
	/// </summary>
	public enum GradientStyle
	{
		Default,
		None,
		Vertical,
		Horizontal,
	}

	/// <summary>
	/// Orientation of drawn text.
	/// </summary>
	public enum TextOrientation
	{
		Default,
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// How alpha levels of appearances are used when drawing.
	/// </summary>
	public enum AlphaBlendMode
	{
		Optimized,
		Standard,
		Disabled,
	}
}
