/*
 * Builds a plain-text report in memory from a series of formatting calls and writes it to a single
 * file at the end. StartPrint records the target file name and fills the header buffer. Each
 * writing method then appends to the body buffer, and Header1 also adds an entry to the
 * table-of-contents buffer. EndPrint writes the header, the optional index and the body in that
 * order, so StartPrint has to run first. Nothing clears the buffers, so one instance serves one
 * document.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Classes
{
	public class PrintToTextFile : BRASATEC.ZaldeVia.Interfaces.IPrintToFile
	{
		/// <summary>
		/// Header rule widths derive from this value by integer division: 80, 40 and 26 characters.
		/// </summary>
		private const int MaxLineLength = 80;
		private const int MaxBlankLines = 2;
		private static readonly string _longHeaderLine = new string('=', MaxLineLength);
		private static readonly string _halfHeaderLine = new string('=', MaxLineLength / 2);
		private static readonly string _shortHeaderLine = new string('=', MaxLineLength / 3);
		private static readonly string _shortDashedLine = new string('-', MaxLineLength / 3);

		private readonly StringBuilder _header;
		private readonly StringBuilder _index;
		private readonly StringBuilder _body;
		/// <summary>
		/// Stays empty until StartPrint sets it; a StreamWriter opened on an empty path throws.
		/// </summary>
		private string _fileName = "";

		public string Extension { get; } = ".txt";
		public string Filter { get; } = "Text Files (*.txt)|*.txt";
		public string ShellOperation { get; } = "Edit|Open";

		public PrintToTextFile()
		{
			RemoveHtml = false;
			ShowIndex = true;
			_header = new StringBuilder();
			// The index starts with its title, so it prints a heading even when Header1 is never
			// called.
			_index = new StringBuilder("\nTABLE OF CONTENTS:\n\n");
			_body = new StringBuilder();
		}

		public bool ShowIndex { get; set; }

		public bool RemoveHtml { get; set; }

		public void StartPrint(string fileName, string projectName)
		{
			_fileName = fileName;
			var now = DateTime.Now;
			_header.AppendLine(_longHeaderLine);
			_header.AppendLine("Study Name: " + projectName);
			// D and T give the long date and long time patterns of the current culture.
			_header.AppendLine(string.Format("Date: {0:D} - {1:T}", now, now));
			_header.AppendLine(_longHeaderLine);
		}

		public void WriteText(string text)
		{
			_body.Append(FormatText(text));
		}

		public void WriteTab()
		{
			_body.Append("\t");
		}

		public void WriteLine()
		{
			_body.AppendLine();
		}

		public void NewLine()
		{
			_body.AppendLine();
		}

		public void WriteLine(string text)
		{
			_body.AppendLine(FormatText(text));
		}

		public void Header1(string text)
		{
			// Only top-level headers go into the table of contents, which is written between the
			// header and the body.
			_index.AppendLine("\t* " + text.ToUpper());
			_body.AppendLine();
			_body.AppendLine();
			_body.AppendLine(_longHeaderLine);
			_body.AppendLine(text.ToUpper());
			_body.AppendLine(_longHeaderLine);
		}

		public void Header2(string text)
		{
			_body.AppendLine();
			_body.AppendLine(_halfHeaderLine);
			_body.AppendLine(text);
			_body.AppendLine(_halfHeaderLine);
		}

		public void Header3(string text)
		{
			_body.AppendLine();
			_body.AppendLine(_shortHeaderLine);
			_body.AppendLine(text);
			_body.AppendLine(_shortHeaderLine);
		}

		public void Label1(string text)
		{
			_body.AppendLine();
			_body.AppendLine("[" + text + "]:");
		}

		public void Label2(string text)
		{
			// A null or empty label appends nothing, and the label text skips FormatText.
			if (!string.IsNullOrEmpty(text))
				text += ": ";
			_body.Append(text);
		}

		public void NumberedList(List<string> items)
		{
			_body.AppendLine();
			for (var i = 0; i < items.Count; i++)
			{
				// Continuation lines are tab-indented so they line up under the text after the
				// item number.
				_body.AppendLine(string.Format("{0}\t{1}", 
					i + 1, 
					FormatText(items[i].Replace("\n", "\n\t"))));
			}
		}

		public void SeparatorWithText(string text)
		{
			// The two brackets take 2 of the 80 columns; for example, a 9-character text leaves
			// 69, split into 34 dashes before and 35 after.
			var availableLength = MaxLineLength - text.Length - 2;
			var largeHalf = availableLength / 2;
			var smallHalf = largeHalf;
			if (availableLength % 2 == 1)
				smallHalf++;
			// No line break is appended, so the caller ends the line.
			_body.Append(
				new string('-', largeHalf) +
				"<" +
				text.ToUpper() +
				">" +
				new string('-', smallHalf));
		}

		public void ShortSeparator()
		{
			_body.AppendLine(_shortDashedLine);
		}

		/// <summary>
		/// Script text is appended as is and skips FormatText, so it keeps any markup even when
		/// RemoveHtml is set.
		/// </summary>
		public void BRASATECScript(string text)
		{
			_body.Append(text);
		}

		public void TabbedText(string text)
		{
			_body.AppendLine("\t" + FormatText(text.Replace("\n", "\n\t")));
		}

		public void TabbedErrorText(string text)
		{
			// Error text is upper-cased and wrapped in braces, and never passes through
			// FormatText.
			_body.AppendLine("\t{" + text.Replace("\n", "\n\t").ToUpper() + "}");
		}

		public void ErrorText(string text)
		{
			_body.Append("{" + text.ToUpper() + "}");
		}

		public void EndPrint()
		{
			// Nothing reaches the disk until this point; the whole document is kept in memory and
			// the file is overwritten as UTF-8.
			using (var writer = new StreamWriter(_fileName, false, Encoding.UTF8))
			{
				// Header, index and body are written in this order regardless of the order in
				// which the calls were made.
				writer.Write(_header.ToString());
				if(ShowIndex)
					writer.Write(_index.ToString());
				writer.Write(_body.ToString());
				writer.Close();
			}
		}

		private string FormatText(string text)
		{
			if(RemoveHtml)
			{
				text = text.StripHtml(true);
				// After HTML is stripped, runs of MaxBlankLines or more blank lines collapse to
				// exactly that many newlines.
				var pattern = @"(\s*\r\n){" + MaxBlankLines + ",}";
				var replacement = String.Concat(Enumerable.Repeat("\n", MaxBlankLines));
				// With MaxBlankLines at 2, "a\r\n\r\n\r\nb" becomes "a\n\nb", while a single
				// "\r\n" is left unchanged.
				text = Regex.Replace(text, pattern, replacement, RegexOptions.Singleline);
			}
			return text;
		}
	}
}
