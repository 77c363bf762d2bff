// Stand-in for the DopisOnline API server: makes small text PDFs (receipts, delivery slips) and
// counts the pages of the PDFs it receives.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace DopisOnlineServer
{
	public static class MiniPdf
	{
		/// <summary>
		/// A PDF with one page for each text; lines are split on '\n', accents are dropped.
		/// </summary>
		public static byte[] Create(params string[] pages)
		{
			List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
			List<string> kids = new List<string>();
			foreach (string page in pages)
			{
				StringBuilder text = new StringBuilder("BT /F1 12 Tf 50 780 Td 16 TL");
				foreach (string line in Ascii(page).Split('\n'))
				{
					text.Append(" (").Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '");
				}
				text.Append(" ET");
				objects.Add("<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream");
				objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
				kids.Add(objects.Count + " 0 R");
			}
			objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++)
			{
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = pdf.Length;
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets)
			{
				pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			}
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			return Encoding.ASCII.GetBytes(pdf.ToString());
		}

		/// <summary>
		/// The number of page objects in a PDF, or -1 when the data is no PDF.
		/// </summary>
		public static int CountPages(byte[] data)
		{
			string text = Encoding.Latin1.GetString(data);
			return text.StartsWith("%PDF-") ? Regex.Matches(text, @"/Type\s*/Page(?![A-Za-z])").Count : -1;
		}

		static string Ascii(string text)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in text.Normalize(NormalizationForm.FormD))
			{
				if (c < 128)
				{
					result.Append(c);
				}
				else if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
				{
					result.Append('?');
				}
			}
			return result.ToString();
		}
	}
}
