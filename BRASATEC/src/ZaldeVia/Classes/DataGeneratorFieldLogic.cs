/*
 * Holds generation logic for each field as a list of alternative expressions and evaluates one of
 * them through a Perl tools API provider, while the static side checks and translates user-written
 * logic. User text first goes through VerifyParenthesesAndCleanupWhiteSpace, which drops
 * whitespace outside unverified blocks and rejects unbalanced parentheses.
 * RemoveExtraParenthesesAndMarkUnverified then swaps each unverified Perl block for a numbered
 * placeholder and strips grouping parentheses. The result is split on the separator regex, and
 * each piece, with a placeholder piece replaced by its stored block, is type checked by
 * VerifyValueLogic or translated by ValuesToLogic into the lists Compute later draws from. Each
 * static path creates one SyntaxEditor and shares it with both helpers, each of which overwrites
 * its document text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.SqlTranslator;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataGeneratorFieldLogic
    {
        public DataGeneratorFieldLogic(Dictionary<string, List<string>> logic)
        {
            // The dictionary is stored as given, not copied, so later changes by the caller show
            // up here; Clone gives an independent copy.
            Logic = logic;
            SubmittedAnswers = new Dictionary<string, string>();
        }

        public DataGeneratorFieldLogic Clone()
        {
            // The empty dictionary passed to the constructor is replaced at once by the
            // initializer, which can use the private setters because it runs inside the class;
            // lists are copied per key, so changing alternatives on the clone leaves the source
            // untouched.
            return new DataGeneratorFieldLogic(new Dictionary<string, List<string>>())
            {
                SubmittedAnswers = new Dictionary<string, string>(SubmittedAnswers),
                Logic = new Dictionary<string, List<string>>(Logic.ToDictionary(kvp => kvp.Key, kvp => new List<string>(kvp.Value)))
            };
        }

        /// <summary>
        /// Split uses this to break a logic string into its comma-separated alternatives; the
        /// lookahead decides which commas count as separators by looking at the parentheses, double
        /// quotes and newlines that follow them.
        /// </summary>
        private static readonly Regex _regexValidSeparator =
            new Regex(@",(?=(?:[^()""]*(?:\(|""|\n)[^)""|\n]*(?:\)|""))*(?![^(""]*(?:\)|""|\n)))");

        /// <summary>
        /// Matches an opening parenthesis that does not directly follow a word character, so a
        /// grouping parenthesis matches but a call like f(x) does not; the lookahead requires an
        /// even number of double quotes after it, placing the parenthesis outside any quoted
        /// string.
        /// </summary>
        private static readonly Regex _regexInvalidParentheses = new Regex(@"(?<!\w+)\((?=(?:[^""]*""[^""]*"")*(?![^""]*""))");

        /// <summary>
        /// Maps a field name to its alternative expressions, as built by ValuesToLogic; Compute
        /// picks one entry per call.
        /// </summary>
        public Dictionary<string, List<string>> Logic { get; private set; }
        /// <summary>
        /// Passed unchanged to the provider on every ComputeLogic call, and copied by Clone.
        /// </summary>
        public Dictionary<string, string> SubmittedAnswers { get; private set; }

        public bool Compute(
            IPerlToolsApiProvider perlToolsApiProvider,
            int portNumber,
            XElement xml,
            Random random,
            string fieldName,
            int respondentNumber, int pageNumber,
            out string result, out bool ignore, out bool stop)
        {
            result = null;
            ignore = false;
            stop = false;

            // A field without logic is not an error: the method returns true with a null result
            // and both flags false.
            if (Logic.TryGetValue(fieldName, out var lstLogic))
            {
                var logic = lstLogic[0];
                // Random is only consumed here when there are several alternatives, e.g. three
                // entries give random.Next(3), an index from 0 to 2; because the seed passed to
                // ComputeLogic also draws from it, a seeded Random repeats its choices only if the
                // same fields are computed in the same order.
                if (lstLogic.Count > 1) logic = lstLogic[random.Next(lstLogic.Count)];

                // IGNORE() and STOP() act only when the chosen alternative is exactly that text;
                // they set the out flags instead of calling the provider and the method still
                // returns true.
                if (logic == "IGNORE()")
                    ignore = true;
                else if (logic == "STOP()")
                    stop = true;
                else
                {
                    // The provider gets a fresh seed from the same Random, and the return value
                    // reports whether evaluation succeeded.
                    return ComputeLogic(perlToolsApiProvider, portNumber, xml, fieldName, respondentNumber, pageNumber, logic, random.Next(), out result);
                }
            }

            return true;
        }

        public bool ComputeLogic(
            IPerlToolsApiProvider perlToolsApiProvider, int portNumber,
            XElement xml, string fieldName,
            int respondentNumber,
            int pageNumber,
            string logic, int seed, out string result)
        {
            try
            {
                // Blocks on the asynchronous provider call with GetAwaiter().GetResult(), so
                // evaluation runs synchronously on the caller's thread, and the page XML is sent
                // as serialized text.
                var logicResult =
                    perlToolsApiProvider.GetDataGeneratorLogicValue(portNumber, xml.ToString(), fieldName, respondentNumber, pageNumber, logic, seed, SubmittedAnswers).GetAwaiter().GetResult();
                result = logicResult.LogicValue;
            }
            catch (Exception e)
            {
                // Any failure becomes the result text with false returned, so callers must check
                // the return value before treating the result as a generated value.
                result = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 1. Verify Data Generator Language Syntax.
        /// 2. Verify Data Generator Value Logic.
        /// </summary>
        public static bool VerifyValueLogic(
            ICalvaVelSymbolTable symbolTable,
            ICalvaVelConfiguration configuration,
            string logic,
            out string error)
        {
            error = null;
            // Null or empty logic counts as valid; whitespace-only text is not caught here and
            // goes through the checks.
            if (string.IsNullOrEmpty(logic)) return true;

            // For an activated language service a SyntaxEditor must be instantiated
            var oTempSyntaxEditor = new SyntaxEditor
            {
                Document = { Language = LanguageSyntaxSingletons.DataGeneratorLanguage },
            };

            // Parenthesis and unverified-block errors are reported before any type checking, with
            // the error text giving a 1-based line and column.
            if (!VerifyParenthesesAndCleanupWhiteSpace(oTempSyntaxEditor, ref logic, out error))
                return false;

            logic = RemoveExtraParenthesesAndMarkUnverified(logic, oTempSyntaxEditor, out var placeHolders);
            var split = _regexValidSeparator.Split(logic);
            foreach (var value in split)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    var valueToCheck = value;
                    // Only the first placeholder in a piece is looked up, and the whole piece is
                    // replaced by the stored block, so the block is type checked in its original
                    // begin/end form.
                    var match = Regex.Match(value, @"_____PLACEHOLDER\d+_____");
                    if (match.Success)
                        valueToCheck = placeHolders[match.Value];
                        
                    // A new translator is built for each piece; the first failure stops the loop
                    // and its message becomes the error.
                    try
                    {
                        ((BRASATEC.Shared.CalvaVel.Core.TypeChecker)new SqlTranslator(symbolTable, configuration, CultureInfo.CurrentCulture)).TypeCheck(valueToCheck);
                    }
                    catch (CalvaVelException e)
                    {
                        error = e.Message;
                        return false;
                    }
                    catch (AggregateException aggregateException) when (aggregateException.InnerExceptions.All(e => e is CalvaVelException))
                    {
                        // An AggregateException counts as a verification error only when every
                        // inner exception is a CalvaVelException; any other exception propagates
                        // to the caller.
                        error = aggregateException.Message;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each field gets the translated form of each non-blank piece of its text, and fields
        /// whose text is blank or yields no pieces are left out.
        /// </summary>
        public static Dictionary<string, List<string>> ValuesToLogic(
            Dictionary<string, string> definedValues, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            var logic = new Dictionary<string, List<string>>();

            // For an activated language service a SyntaxEditor must be instantiated
            var oTempSyntaxEditor = new SyntaxEditor
            {
                Document = { Language = LanguageSyntaxSingletons.DataGeneratorLanguage },
            };
            foreach (var kvp in definedValues)
            {
                if (kvp.Value.Trim().Length > 0)
                {
                    var value = kvp.Value;

                    // The verification result is discarded: when parentheses do not match, value
                    // keeps its original text, whitespace included, and translation proceeds on
                    // it.
                    VerifyParenthesesAndCleanupWhiteSpace(oTempSyntaxEditor, ref value, out var _);

                    value = RemoveExtraParenthesesAndMarkUnverified(value, oTempSyntaxEditor, out var placeHolders);
                    var lstValues = new List<string>();
                    foreach (var str in _regexValidSeparator.Split(value))
                    {
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            var strToTranslate = str;
                            var match = Regex.Match(str, @"_____PLACEHOLDER\d+_____");
                            if (match.Success)
                                strToTranslate = placeHolders[match.Value];

                            // Exceptions from Translate are not caught here and propagate out of
                            // the whole conversion.
                            var translater = new SqlTranslator(symbolTable, configuration, CultureInfo.CurrentCulture);
                            lstValues.Add(translater.Translate(strToTranslate));
                        }
                    }
                    if (lstValues.Count > 0)
                        logic.Add(kvp.Key, lstValues);
                }
            }
            return logic;
        }

        /// <summary>
        /// Rebuilds the logic from the editor's tokens, dropping whitespace tokens and checking
        /// that every parenthesis has a partner and every begin-unverified token has its end token,
        /// so text such as "a , ( b )" comes back as "a,(b)".
        /// </summary>
        private static bool VerifyParenthesesAndCleanupWhiteSpace(SyntaxEditor editor, ref string logic,
            out string error)
        {
            error = null;

            editor.Document.Text = logic;
            var textStream = editor.Document.GetTextStream(0);
            // Start offsets of tokens whose partner has already been found; when the walk reaches
            // such a token it is appended but not matched again.
            var hashSet = new HashSet<int>();
            var stringBuilder = new StringBuilder();

            while (!textStream.IsAtDocumentEnd)
            {
                if (textStream.Token.IsWhitespace)
                {
                    textStream.ReadToken();
                    continue;
                }

                stringBuilder.Append(textStream.TokenText);

                if (!hashSet.Add(textStream.Token.StartOffset))
                {
                    textStream.ReadToken();
                    continue;
                }

                if (textStream.TokenText == "(")
                {
                    var tokenIndex = textStream.TokenIndex;
                    // Jumping to the matching closer proves the parenthesis is closed; the
                    // closer's offset is recorded and the stream seeks back by the relative token
                    // distance, so the walk resumes right after the opener.
                    if (!textStream.GoToNextMatchingToken(textStream.Token, 504/*endToken*/))
                    {
                        // The reported position is where the stream stopped after the failed
                        // search, converted from a zero-based offset to a 1-based line and column.
                        var documentPosition = textStream.Document.OffsetToPosition(textStream.Offset);
                        error = string.Format("Mismatched parenthesis at Line {0} Column {1}.", documentPosition.Line + 1, documentPosition.Character + 1);
                        return false;
                    }

                    hashSet.Add(textStream.Token.StartOffset);
                    textStream.SeekToken(tokenIndex - textStream.TokenIndex);
                }
                else if (textStream.TokenText == ")")
                {
                    var tokenIndex = textStream.TokenIndex;
                    // A closer only gets here if no opener visited earlier has already claimed it,
                    // so the backward search catches a stray closing parenthesis.
                    if (!textStream.GoToPreviousMatchingToken(textStream.Token, 503/*startToken*/))
                    {
                        var documentPosition = textStream.Document.OffsetToPosition(textStream.Offset);
                        error = string.Format("Mismatched parenthesis at Line {0} Column {1}.", documentPosition.Line + 1, documentPosition.Character + 1);
                        return false;
                    }

                    hashSet.Add(textStream.Token.StartOffset);
                    textStream.SeekToken(tokenIndex - textStream.TokenIndex);
                }
                else if (textStream.Token.ID == 514) //begin_unverified_keyword
                {
                    // For a begin-unverified token, the whole block up to its end token is copied
                    // verbatim, whitespace included, and parentheses inside it are not checked.
                    var tokenIndex = textStream.TokenIndex;
                    if (!textStream.GoToNextTokenWithID(515 /*endUnverifiedToken*/))
                    {
                        var documentPosition = textStream.Document.OffsetToPosition(textStream.Offset);
                        error = string.Format("Missing end unverified at Line {0} Column {1}.", documentPosition.Line + 1, documentPosition.Character + 1);
                        return false;
                    }
                    var tokenIndexEnd = textStream.TokenIndex;

                    hashSet.Add(textStream.Token.StartOffset);
                    textStream.SeekToken(tokenIndex - textStream.TokenIndex);
                    // Seeking back lands on the begin token, which is already appended, so one
                    // read moves to the first token inside the block.
                    textStream.ReadToken();

                    tokenIndex = textStream.TokenIndex;
                    while (tokenIndex < tokenIndexEnd)
                    {
                        stringBuilder.Append(textStream.TokenText);
                        textStream.ReadToken();
                        tokenIndex = textStream.TokenIndex;
                    }
                    // Appends the end token; the outer ReadToken then moves past it, so the walk
                    // continues after the block.
                    stringBuilder.Append(textStream.TokenText);
                }
                textStream.ReadToken();
            }
            // The cleaned text is assigned only on success; on an error return the caller's string
            // is unchanged.
            logic = stringBuilder.ToString();
            return true;
        }

        private static readonly Regex _regexBeginUnv = new Regex(@"\bbegin\s+unverified\s+perl\b",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex _regexEndUnv = new Regex(@"\bend\s+unverified\b",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Returns the text with each unverified Perl block swapped for a placeholder key and
        /// grouping parentheses removed, and places the original blocks in placeHolders keyed by
        /// placeholder.
        /// </summary>
        private static string RemoveExtraParenthesesAndMarkUnverified(string logic, SyntaxEditor editor, out Dictionary<string, string> placeHolders)
        {
            placeHolders = new Dictionary<string, string>();

            var match = _regexBeginUnv.Match(logic);
            while(match.Success)
            {
                // The end marker is searched from the begin marker's index, so an earlier end is
                // ignored; a begin with no later end stops the replacement, leaving it and
                // everything after it in place.
                var endMatch = _regexEndUnv.Match(logic, match.Index);
                if (endMatch.Success)
                {
                    // this token is stored and the original logic is replaced with an expression that can be validated.
                    placeHolders.Add("_____PLACEHOLDER" + placeHolders.Count + "_____", logic.Substring(match.Index, endMatch.Index + endMatch.Length - match.Index));
                    logic = logic.Substring(0, match.Index) + "_____PLACEHOLDER" + (placeHolders.Count - 1) +
                            "_____" + logic.Substring(endMatch.Index + endMatch.Length);
                    match = _regexBeginUnv.Match(logic);
                }
                else
                    break;
            }

            // Parentheses are stripped only after the blocks are replaced, so parentheses inside
            // Perl code are not touched.
            editor.Document.Text = logic;
            match = _regexInvalidParentheses.Match(editor.Document.Text);
            while (match.Success)
            {
                var textStream = editor.Document.GetTextStream(match.Index);
                // If an opener has no matching closer, stripping stops and the remaining
                // parentheses stay.
                if (!textStream.GoToNextMatchingToken(textStream.Token, 504/*endToken*/))
                    break;

                var i = textStream.Offset;

                // The closer is deleted first because it lies later in the text, so match.Index
                // still points at the opener; for example (1+2) becomes 1+2 while f(1) keeps its
                // parentheses.
                editor.Document.DeleteText(DocumentModificationType.Delete, i, 1,
                    DocumentModificationOptions.None);
                editor.Document.DeleteText(DocumentModificationType.Delete, match.Index, 1,
                    DocumentModificationOptions.None);
                // Matching restarts on the edited text each time, so nested groups like ((x)) lose
                // one layer per pass.
                match = _regexInvalidParentheses.Match(editor.Document.Text);
            }
            return editor.Document.Text;
        }
    }
}
