// Reads a dBase III table (.DBF): the header, the field descriptors, then fixed-width records of
// text, each led by a deletion flag ('*' marks a deleted record).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class CDbfFile
{
	// Every record that is not deleted, as its fields' text without padding, by field name.
	public static List<Dictionary<string, string>> Read(string path)
	{
		byte[] file = File.ReadAllBytes(path);
		Encoding ansi = Encoding.GetEncoding(1252);
		int nRecords = BitConverter.ToInt32(file, 4);
		int nHeaderLength = BitConverter.ToInt16(file, 8);
		int nRecordLength = BitConverter.ToInt16(file, 10);

		List<string> names = new List<string>();
		List<int> widths = new List<int>();
		for (int pos = 32; pos + 32 <= nHeaderLength && file[pos] != 0x0D; pos += 32)
		{
			names.Add(ansi.GetString(file, pos, 11).TrimEnd('\0'));
			widths.Add(file[pos + 16]);
		}

		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		for (int r = 0; r < nRecords; r++)
		{
			int pos = nHeaderLength + r * nRecordLength;
			if (file[pos] == '*')
				continue;
			Dictionary<string, string> row = new Dictionary<string, string>();
			pos++;
			for (int f = 0; f < names.Count; f++)
			{
				row[names[f]] = ansi.GetString(file, pos, widths[f]).Trim();
				pos += widths[f];
			}
			rows.Add(row);
		}
		return rows;
	}
}
