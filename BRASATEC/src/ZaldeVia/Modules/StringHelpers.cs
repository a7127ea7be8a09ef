namespace BRASATEC.ZaldeVia.Modules
{
	#region using ...

	using BRASATEC.Extensions.Core;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;

	#endregion using ...

	internal static class StringHelpers
	{
		#region Public Methods

		public static string RemoveLineBreaks(string strBuffer)
		{
			// \r\n has to be handled before lone \r and \n, or a Windows line break would turn
			// into two spaces.
			strBuffer = strBuffer.Replace("\r\n", " ");
			strBuffer = strBuffer.Replace("\r", " ");
			strBuffer = strBuffer.Replace("\n", " ");

			return strBuffer;
		}

		public static string StripHtml(string inputHtml)
		{
			// The whole input is trimmed below and its outer whitespace added back at the end.
			// Only inner whitespace is normalized.
			string originalLeadingWhitespace = "";
			string originalTrailingWhitespace = "";

			// save off leading and trailing whitespace since we are going to trim that out
			Match mt = Regex.Match(inputHtml, "^(\\s+)");
			if (mt.Success)
			{
				originalLeadingWhitespace = mt.Groups[1].Value;
			}
			mt = Regex.Match(inputHtml, "(\\s+)$");
			if (mt.Success)
			{
				originalTrailingWhitespace = mt.Groups[1].Value;
			}

			// Protect tags inside placeholders since they represent script, etc.
			// this gets replaced back in later

			MatchCollection placeholderMatches = Regex.Matches(inputHtml, "\\[%(.*?)%\\]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			foreach (Match placeholderMatch in placeholderMatches)
			{
				string placeholderText = placeholderMatch.Groups[1].Value;
				// Inside each [% %] placeholder, NUL characters are slipped in after "<" so the
				// tag-stripping regexes no longer match. Those NULs are removed near the end.
				placeholderText = Regex.Replace(placeholderText, "<([a-zA-Z\\/])",
					(Match m) => "<\0\0\0" + m.Groups[1].Value, RegexOptions.IgnoreCase | RegexOptions.Singleline);

				// use a once-only regex so that we can do straight replace and not have all the regex escape issues
				Regex once = new Regex("\\[%(.*?)%\\]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				// The count of 1 rewrites only the first [% that has not yet been marked. The
				// [\0\0\0% marker stops it from matching again, so the matches are handled in
				// order. The markers are taken off again right after the loop.
				inputHtml = once.Replace(inputHtml, m => "[\0\0\0%" + placeholderText + "%]", 1);
			}

			inputHtml = Regex.Replace(inputHtml, @"\[\0\0\0%(.*?)%\]",
				 (Match m) => "[%" + m.Groups[1].Value + "%]", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// replace all the images with text "{Graphic: ...}"

			MatchCollection imgMatches = Regex.Matches(inputHtml, "<img(.*?)>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			foreach (Match imgMatch in imgMatches)
			{
				string imgStuff = imgMatch.Groups[1].Value;
				string fileName = "";

				Match srcMatch = Regex.Match(imgStuff, "src\\s*=\\s*\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (srcMatch.Success)
				{
					// reverse the path and take everything up to the last separator
					srcMatch = Regex.Match(new string(srcMatch.Groups[1].Value.Reverse().ToArray()), "(.*?)(?:[\\]\\\\\\/]|\\z)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					if (srcMatch.Success)
					{
						fileName = new string(srcMatch.Groups[1].Value.Reverse().ToArray());
					}
				}

				Regex onceImg = new Regex("<img(.*?)>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				inputHtml = onceImg.Replace(inputHtml, m => "{Graphic: " + fileName + "}", 1);
			}

			// Remove all javascript and style sheets
			inputHtml = Regex.Replace(inputHtml, @"<script(.*?)<\/script>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			inputHtml = Regex.Replace(inputHtml, @"<style(.*?)<\/style>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// Remove remaining tags (i.e. things that start with any alphabetic character or '/' only
			// someone could have actually protected his stray "<" or we could otherwise have hit
			// it, if it is valid HTML
			inputHtml = Regex.Replace(inputHtml, @"<[a-zA-Z\/][^>]*>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// convert escaped non-HTML to <>
			inputHtml = Regex.Replace(inputHtml, @"&lt;", @"<", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// The &lt; and &gt; entities are decoded before the general entity removal, so that
			// step does not blank them out.
			inputHtml = Regex.Replace(inputHtml, @"&gt;", @">", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// remove all remaining HTML entities
			// note this will get any '#...;' phrases, but since the user clicked on "input as html"
			// they knew what they were signing up for

			inputHtml = Regex.Replace(inputHtml, @"&[#\w]+;", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// remove all comments
			inputHtml = Regex.Replace(inputHtml, @"<!--(.*?)-->", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// put back the placeholders
			inputHtml = Regex.Replace(inputHtml, @"<\0\0\0([a-zA-Z\/])",
				(Match m) => "<" + m.Groups[1].Value, RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// collapse all multiple consecutive whitespace
			inputHtml = Regex.Replace(inputHtml, @" +", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// collapse all multiple consecutive returns
			// remove '\n \n \n', etc.:
			inputHtml = Regex.Replace(inputHtml, @"^\s+", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			inputHtml = Regex.Replace(inputHtml, @"\s+$", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			// Whitespace after a newline is dropped, so the breaks stay but blank and indented
			// lines disappear.
			inputHtml = Regex.Replace(inputHtml, @"\n\s+", "\n", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			// restore trailing and leading whitespace
			inputHtml = originalLeadingWhitespace + inputHtml + originalTrailingWhitespace;

			return inputHtml;
		}

		public static string TrimHtml(string str, bool stripHtml)
		{
			if (stripHtml)
				return StripHtml(str);

			return str;
		}

		/// <summary>
		/// Pads the value on the right with spaces to lLength. If the number is already longer, the
		/// negative count throws ArgumentOutOfRangeException.
		/// </summary>
		public static string GetPaddedString(int vntValue, int lLength)
		{
			string strFormatted;

			strFormatted = vntValue.ToString();

			strFormatted += new string(' ', lLength - strFormatted.Length);

			return strFormatted;
		}

		/// <summary>
		/// At least one character is always returned, even when iNumCharacters is 0 or less. A
		/// character set that holds only '0' loops forever, and an empty one throws. Each call
		/// without rnd makes a new Random, which is time-seeded, so calls made close together can
		/// return the same string.
		/// </summary>
		public static string GetRandomString(int iNumCharacters, string strCharSet, Random rnd = null)
		{
			if (rnd == null)
			{
				rnd = new Random();
			}

			var builder = new StringBuilder();

			// the first character must not be a zero
			char firstChar;
			do
			{
				firstChar = strCharSet[rnd.Next(strCharSet.Length)];
			} while (firstChar == '0');
			builder.Append(firstChar);

			for (int i = 1; i < iNumCharacters; i++)
			{
				builder.Append(strCharSet[rnd.Next(strCharSet.Length)]);
			}

			return builder.ToString();
		}

		public static string MultiToSingleLine(this string strText)
		{
			// Convert all Windows-style (\r\n) and Unix-style (\n) EOLs to unicode Paragraph Seps
			return Regex.Replace(strText, "\r?\n", "\u2029");
		}

		public static string SingleToMultiLine(this string strText)
		{
			// Convert all unicode Paragraph Seps to Windows-style EOLs
			return strText.Replace("\u2029", "\r\n");
		}

		public static string ReplaceWhitespaceCharactersWithSpaces(string strText)
		{
			return strText.Replace("\r\n", " ")
				.Replace("\r", " ")
				.Replace("\n", " ")
				.Replace("\t", " ");
		}

		public static string ReplaceBlankLevelText(string levelText)
		{
			if (!string.IsNullOrWhiteSpace(levelText))
			{
				return levelText;
			}

			// Blank or whitespace-only level text becomes ":" so it is never empty.
			return ":";
		}

		/// <summary>
		/// Escapes a value for use inside a quoted LIKE pattern. Wildcard characters and brackets
		/// are wrapped in [ ], and a single quote is doubled. For example, "50%'s" becomes
		/// "50[%]''s".
		/// </summary>
		public static string EscapeLikeValue(string valueWithoutWildcards)
		{
			StringBuilder sb = new StringBuilder(valueWithoutWildcards.Length);
			for (int i = 0; i < valueWithoutWildcards.Length; i++)
			{
				char c = valueWithoutWildcards[i];
				switch (c)
				{
					case ']':
					case '[':
					case '%':
					case '*':
						sb.Append("[").Append(c).Append("]");
						break;

					case '\'':
						sb.Append("''");
						break;

					default:
						sb.Append(c);
						break;
				}
			}

			return sb.ToString();
		}

		public static bool ShouldConsiderInternalLabel(string text)
		{
			bool result = false;

			// Text counts as an internal label when it is longer than 100 characters, contains a
			// [% or %] placeholder, or contains both '<' and '>'.
			if (text.Length > 100)
			{
				result = true;
			}
			else if (text.ContainsAny(new[] { "[%", "%]" }))
			{
				result = true;
			}
			else if (text.ToCharArray().ContainsAll(new List<char> { '<', '>' }))
			{
				result = true;
			}

			return result;
		}

		public static string ExerciseNameFromQuestionName(string questionName)
		{
			// Cuts at the last underscore, so "Ex_A_1" gives "Ex_A". A name with no underscore is
			// returned unchanged.
			int indexOfUnderscore = questionName.LastIndexOf("_");
			if (indexOfUnderscore > -1)
			{
				return questionName.Substring(0, indexOfUnderscore);
			}

			return questionName;
		}

		#endregion Public Methods
	}
}
