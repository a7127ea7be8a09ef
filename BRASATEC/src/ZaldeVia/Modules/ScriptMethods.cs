/*
 * Converts and checks CalvaVel script held between "[%" and "%]" delimiters. Tagging helpers add
 * or strip the delimiters, and the translate methods unwrap a script, pass it to a PerlTranslator
 * built from the given symbol table and configuration, then rewrap it or splice the Perl back into
 * the surrounding text. The verify methods build a new translator for each call and type-check
 * with it. They turn a CalvaVelException, or an AggregateException whose inner exceptions are all
 * of that type, into error entries or result lists. Apart from constant strings, no state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Modules
{
	internal static class ScriptMethods
	{
		/// <summary>
		/// Both delimiters are two characters long, and VerifyScriptInText adds 2 directly to step
		/// past them, so changing their length means changing those offsets too.
		/// </summary>
		const string StartTag = "[%";
		const string EndTag = "%]";

		/// <summary>
		/// In the Rows direction lVarIdx becomes the row, and in any other direction the indices
		/// swap; grid "G", var 2, sub 5 gives "G_r2_c5" for Rows and "G_r5_c2" otherwise.
		/// </summary>
		public static string GetGridVarName(GridQuestionVariableDirection enumVariableDirection, string strGridName, int lVarIdx, int lSubVarIdx)
		{
			string strVarName;
			if (enumVariableDirection != GridQuestionVariableDirection.Rows)
				strVarName = strGridName + "_r" + lSubVarIdx + "_c" + lVarIdx;
			else
				strVarName = strGridName + "_r" + lVarIdx + "_c" + lSubVarIdx;

			return strVarName;
		}

		/// <summary>
		/// Checks the raw string without trimming. The length guard keeps Substring from throwing
		/// on short input, so "[%]" returns false while "[%%]" counts as tagged.
		/// </summary>
		public static bool IsTaggedScript(this string str)
		{
			if (str.Length < StartTag.Length + EndTag.Length)
				return false;

			if (str.Substring(0, StartTag.Length) != StartTag)
				return false;

			if (str.Substring(str.Length - EndTag.Length) != EndTag)
				return false;

			return true;
		}

		public static string EmbeddedScriptToEmbeddedPerl(this string strText, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			StringBuilder sbText = new StringBuilder();

			// The lazy ".+?" stops each match at the first "%]", and Singleline lets a script span
			// lines; because the pattern has no capture groups, Split yields one more piece than
			// there are matches.
			Regex regexScript = new Regex(Regex.Escape(StartTag) + ".+?" + Regex.Escape(EndTag), RegexOptions.Compiled | RegexOptions.Singleline);
			string[] astrText = regexScript.Split(strText);
			MatchCollection matchCol = regexScript.Matches(strText);

			// Piece idx is the text before match idx and the last piece is the trailing text, so
			// "a[%x%]b" becomes "a[%" + perl + "%]b"; an unclosed "[%" stays in the plain text.
			for (int idx = 0; idx < matchCol.Count; ++idx)
			{
				// The match still carries its delimiters, which ScriptToPerl strips through
				// UnTagScript before they are added back here.
				sbText.Append(astrText[idx] + StartTag + ScriptToPerl(matchCol[idx].Value, symbolTable, configuration) + EndTag);
			}
			sbText.Append(astrText[astrText.Length - 1]);

			return sbText.ToString();
		}

		public static string ScriptToEmbeddedPerl(this string strScript, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			return TagScript(ScriptToPerl(strScript, symbolTable, configuration));
		}

		public static string ScriptToPerl(string strScript, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			// Untagged input is translated as given, except that UnTagScript trims it.
			return new PerlTranslator(symbolTable, configuration).Translate(UnTagScript(strScript));
		}

		public static string TagScript(string strScript)
		{
			return StartTag + strScript + EndTag;
		}

		public static string UnTagScript(this string strTaggedScript)
		{
			// Trimming first lets padded tags be recognised; " [% a %] " yields " a ", whose inner
			// spaces are kept.
			string script = strTaggedScript.Trim();

			if (IsTaggedScript(script))
			{
				script = script.Substring(StartTag.Length);
				script = script.Substring(0, script.Length - EndTag.Length);
			}
			return script;
		}

		public static void VerifyNumericExpression(string strExpression, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults, string strPrefix)
		{
			string strError = "";

			PerlTranslator perlTranslator = new PerlTranslator(symbolTable, configuration);
			try
			{
				ExpressionTypeCheckResult result = perlTranslator.TypeCheck(UnTagScript(strExpression));
				// A path size of 0 means no statement and more than 1 means several statements;
				// only a single statement can pass.
				if (perlTranslator.LongestStatementPathSize == 0)
					strError = "Does not evaluate to a numeric expression (it is empty).";
				else if (perlTranslator.LongestStatementPathSize > 1)
					strError = "Does not evaluate to a numeric expression (it contains more than one line).";
				else if (result.Types.Count != 1 || !result.Contains(CalvaVelType.Number))
				{
					// A result that includes Any produces no error even if other types are
					// present.
					if (!result.Contains(CalvaVelType.Any))
						strError = "Does not evaluate to a numeric expression.";
				}
			}
			catch (CalvaVelException e)
			{
				strError = e.Message;
			}
			catch (AggregateException ex) when (ex.InnerExceptions.All(e => e is CalvaVelException))
			{
				strError = string.Join("\n", ex.InnerExceptions.Select(e => e.Message));
			}

			// At most one error entry is added, and it carries the caller's prefix.
			if (strError != "")
			{
				ErrorQueryInfo errorQueryInfo = new ErrorQueryInfo(ErrorQueryType.Error, strPrefix + strError);
				oResults.Add(errorQueryInfo);
			}
		}

		public static void VerifyScriptInText(this string scriptText, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList errorQueryList, string errorPrefix)
		{
			// Verify the script.
			string VerifyScript(string scriptToVerify, ICalvaVelSymbolTable symbolTableParam, ICalvaVelConfiguration configurationParam)
			{
				try
				{
					PerlTranslator perlTranslator = new PerlTranslator(symbolTableParam, configurationParam);
					perlTranslator.TypeCheck(scriptToVerify);
				}
				catch (CalvaVelException scriptException)
				{
					return scriptException.Message;
				}
				catch (AggregateException ex) when (ex.InnerExceptions.All(scriptException => scriptException is CalvaVelException))
                {
					return string.Join("\n", ex.InnerExceptions.Select(scriptException => scriptException.Message));
                }
				return null;
			}

			// Turns multiple error texts into a single error text.
			string FormatErrorTexts(List<string> errorTexts)
			{
				if (errorTexts.Count == 1)
					return errorTexts[0];
				else if (errorTexts.Count > 1)
				{
					string extraErrorsText = "(plus one more error)";
					if (errorTexts.Count > 2)
						extraErrorsText = string.Format("(plus {0} more errors)", errorTexts.Count - 1);

					if (errorTexts[0].EndsWith("."))
						return errorTexts[0].TrimEnd('.') + " " + extraErrorsText + ".";
					else
						return errorTexts[0] + " " + extraErrorsText;
				}
				return null;
			}

			// Run the verification.
			var errorTexts = new List<string>();

			int indexStart = scriptText.IndexOf(StartTag);
			while (indexStart >= 0)
			{
				// Moves past "[%" so that the body starts after the delimiter.
				indexStart += 2;
				int indexEnd = scriptText.IndexOf(EndTag, indexStart);
				if (indexEnd == -1)
				{
					// An unclosed tag ends the scan, and errors gathered before it are kept.
					errorTexts.Add("Missing %]. CalvaVel must begin with [% and end with %].");
					break;
				}

				// The body runs to the first "%]", so a "[%" inside it becomes part of the script.
				var script = scriptText.Substring(indexStart, indexEnd - indexStart);
				var errorText = VerifyScript(script, symbolTable, configuration);
				if (!string.IsNullOrEmpty(errorText))
				{
					errorTexts.Add(errorText);
				}

				// Resumes the search after the "%]" just found.
				indexStart = scriptText.IndexOf(StartTag, indexEnd + 2);
			}

			// All collected errors are reported as one combined entry.
			if (errorTexts.Count > 0)
			{
				var errorText = FormatErrorTexts(errorTexts);
				errorQueryList.Add(new ErrorQueryInfo(ErrorQueryType.Error, errorPrefix + errorText));
			}

			// This warning is added independently, even when no script errors were found.
			if (ContainsBLLSignature(scriptText))
			{
				errorQueryList.Add(new ErrorQueryInfo(ErrorQueryType.Warning, errorPrefix + "This appears to contain an old version of the Better Lighthouse Library. Please see the documentation about using the Better Lighthouse Library in this version."));
			}
		}

		/// <summary>
		/// Applies the numeric check's single-statement rule but requires Boolean, and tolerates
		/// Unknown instead of Any; a Success entry is added only when no error was recorded.
		/// </summary>
		public static List<CalvaVelResult> VerifyBooleanLogic(string logic, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			var results = new List<CalvaVelResult>();

			PerlTranslator perlTranslator = new PerlTranslator(symbolTable, configuration);
			try
			{
				ExpressionTypeCheckResult result = perlTranslator.TypeCheck(logic);
				if (perlTranslator.LongestStatementPathSize == 0)
					results.Add(new CalvaVelResult(CalvaVelResultStatus.Error, region: null, "The logic is empty."));
				else if (perlTranslator.LongestStatementPathSize > 1)
					results.Add(new CalvaVelResult(CalvaVelResultStatus.Error, region: null, "The logic must be a single line."));
				else if (result.Types.Count != 1 || !result.Contains(CalvaVelType.Boolean))
				{
					if (!result.Contains(CalvaVelType.Unknown))
						results.Add(new CalvaVelResult(CalvaVelResultStatus.Error, region: null, "The logic must evaluate to true or false."));
				}
			}
			catch (CalvaVelException e)
			{
				// Keeps the exception's region so that callers can locate the error.
				results.Add(new CalvaVelResult(CalvaVelResultStatus.Error, e.Region, e.Message));
			}
			catch (AggregateException ex) when (ex.InnerExceptions.All(e => e is CalvaVelException))
			{
				results.AddRange(ex.InnerExceptions.Select(e =>
				{
					var sse = e as CalvaVelException;
					return new CalvaVelResult(CalvaVelResultStatus.Error, sse?.Region, e.Message);
				}));
			}

			if (results.Count == 0)
				results.Add(new CalvaVelResult(CalvaVelResultStatus.Success, region: null, "The boolean logic was successfully verified."));

			return results;
		}

		public static IList<CalvaVelResult> VerifyConstructedListLogic(string script, string name, string parent, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, ILighthouseProject lighthouseProject)
		{
			// Empty or null name or parent throws before any checking.
			if (string.IsNullOrEmpty(name))
				throw new ArgumentOutOfRangeException("name");
			if (string.IsNullOrEmpty(parent))
				throw new ArgumentOutOfRangeException("parent");

			try
			{
				var perlTranslator = new PerlTranslator(symbolTable, configuration);
				// This type check runs first, so syntax or type errors are thrown before the
				// verifier is built.
				perlTranslator.TypeCheck(script);
				if (perlTranslator.LongestStatementPathSize == 0)
					return new List<CalvaVelResult>{ new CalvaVelResult(CalvaVelResultStatus.Error, region: null, "The constructed list instructions cannot be empty.") };

				var verifier = new ConstructedListVerifier(symbolTable, configuration);
				IConstructedListCheckerLogic checkerLogic = new global::LighthouseStudio.Core.Classes.Parsing.ConstructedListCheckerLogic(lighthouseProject);
				// Success entries from the verifier are dropped; if any warnings or errors remain,
				// only those are returned.
				var result = verifier.Verify(script, checkerLogic, name, parent).Where(r => r.Severity != CalvaVelResultStatus.Success).ToList();
				if (result.Count > 0)
					return result;
			}
			catch (CalvaVelException e)
			{
				return new List<CalvaVelResult>{ new CalvaVelResult(CalvaVelResultStatus.Error, e.Region, e.Message) };
			}
			catch (AggregateException ex)
			{
				IList<CalvaVelResult> output = new List<CalvaVelResult>(ex.InnerExceptions.Count);
				bool inner_handled = true;
				foreach (Exception exception in ex.InnerExceptions)
				{
					var sse = exception as CalvaVelException;
					if (sse != null)
						output.Add(new CalvaVelResult(CalvaVelResultStatus.Error, sse.Region, exception.Message));
					else
						inner_handled = false;
				}
				if (inner_handled)
					return output;
				throw;
			}
			return new List<CalvaVelResult> { new CalvaVelResult(CalvaVelResultStatus.Success, region: null, "The constructed list logic was successfully verified.") };
		}

		const string BLLSignature = "var GLOBAL_BETTERLIGHTHOUSELIBRARY";

		public static bool ContainsBLLSignature(string scriptText)
		{
			// A null script returns false.
			return scriptText?.Contains(BLLSignature) == true;
		}

		public static Classes.SymbolTable GetAnalysisFunctionSymbolTable() => SymbolTables.GetAnalysisFunctionSymbolTable();

		/// <summary>
		/// The data table defaults to null and is passed through to SymbolTables unchanged.
		/// </summary>
		public static Classes.SymbolTable GetAnalysisVariableSymbolTable(Data.RespondentsDataTable respondentsDataTable = null)
			=> SymbolTables.GetAnalysisVariableSymbolTable(respondentsDataTable);
	}
}
