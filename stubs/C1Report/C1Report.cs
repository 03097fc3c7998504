// Stand-in for the outside report library C1.Win.C1Report: a small report model (sections and
// fields measured in twips) with only the members the report designer (C1.Win.ElteRo) and its example call.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1Report
{
	/// <summary>A report: its page layout and one section of each type.</summary>
	public class C1Report
	{
		public readonly Layout Layout = new Layout();
		public readonly SectionCollection Sections = new SectionCollection();
	}

	public class Layout
	{
		/// <summary>Width of the report area in twips.</summary>
		public double Width = 1440 * 6;
		public int Columns = 1;
	}

	/// <summary>Section types, in the order the sections print; the value is the section's index.</summary>
	public enum SectionTypeEnum { Header, PageHeader, Detail, PageFooter, Footer }

	public class SectionCollection
	{
		readonly List<Section> list = new List<Section>();

		internal SectionCollection()
		{
			foreach (SectionTypeEnum t in Enum.GetValues(typeof(SectionTypeEnum)))
				list.Add(new Section(t));
		}
		public int Count { get { return list.Count; } }
		public Section this[int index] { get { return list[index]; } }
		public Section this[SectionTypeEnum type] { get { return list[(int)type]; } }
	}

	public class Section
	{
		public readonly SectionTypeEnum Type;
		public readonly FieldCollection Fields;
		public string Name;
		/// <summary>Only the detail section shows in a new report.</summary>
		public bool Visible;
		/// <summary>Height in twips.</summary>
		public double Height = 1440;
		public Color BackColor = Color.White;

		internal Section(SectionTypeEnum type)
		{
			Type = type;
			Name = type.ToString();
			Visible = type == SectionTypeEnum.Detail;
			Fields = new FieldCollection(this);
		}
	}

	public class FieldCollection
	{
		readonly Section section;
		readonly List<Field> list = new List<Field>();

		internal FieldCollection(Section section) { this.section = section; }
		public int Count { get { return list.Count; } }
		public Field this[int index] { get { return list[index]; } }

		/// <summary>Adds a field at the given position and size (twips).</summary>
		public Field Add(string name, string text, double left, double top, double width, double height)
		{
			return Add(new Field { Name = name, Text = text, Left = left, Top = top, Width = width, Height = height });
		}
		public Field Add(Field f)
		{
			f.Section = (int)section.Type;
			list.Add(f);
			return f;
		}
		public void Remove(Field f) { list.Remove(f); }
		public void Clear() { list.Clear(); }
	}

	public class Field
	{
		public string Name, Text;
		/// <summary>Position and size in twips, relative to the section.</summary>
		public double Left, Top, Width, Height;
		/// <summary>Index (type) of the section that holds the field.</summary>
		public int Section;
		public Font Font = SystemFonts.DefaultFont;
		public Color ForeColor = Color.Black;
		public Color BackColor = Color.Transparent;
	}
}
