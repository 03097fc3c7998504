using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Report;
using C1.Win.ElteRo;

// The report designer on a report with two sections and three fields. Click a field to select it,
// arrows move it, Shift+arrows resize it, Delete removes it, F2 or typing edits its text (Enter
// commits, Esc cancels), Ctrl+Z undoes. Each change prints the fields to the console.
static class Program
{
	[STAThread]
	static void Main()
	{
		C1Report report = new C1Report();
		report.Sections[SectionTypeEnum.Header].Visible = true;
		report.Sections[SectionTypeEnum.Header].Fields.Add("Title", "Contacts", 0, 0, 2880, 400);
		report.Sections[SectionTypeEnum.Detail].Fields.Add("Name", "Name", 0, 0, 2160, 300);
		report.Sections[SectionTypeEnum.Detail].Fields.Add("Phone", "Phone", 2880, 0, 2160, 300);

		ElteRo designer = new ElteRo { Dock = DockStyle.Fill, Report = report };
		designer.ValuesChanged += delegate
		{
			for (int i = 0; i < report.Sections.Count; i++)
				for (int j = 0; j < report.Sections[i].Fields.Count; j++)
				{
					Field f = report.Sections[i].Fields[j];
					Console.WriteLine("{0}: \"{1}\" at {2},{3} size {4}x{5}", f.Name, f.Text, f.Left, f.Top, f.Width, f.Height);
				}
			Console.WriteLine();
		};
		designer.KeyDown += (s, e) => { if (e.KeyData == (Keys.Control | Keys.Z)) designer.Undo(); };
		Console.OutputEncoding = new System.Text.UTF8Encoding(false);
		Console.WriteLine("Report: " + TypeDescriptor.GetProperties(designer)["Report"].Description);

		Form form = new Form { Text = "Report designer", Width = 640, Height = 400 };
		form.Controls.Add(designer);
		Application.Run(form);
	}
}
