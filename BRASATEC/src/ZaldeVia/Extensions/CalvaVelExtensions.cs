/*
 * Type checks CalvaVel expressions with a PerlTranslator built from the project's symbol tables
 * and configuration. When the type check reports a Perl result and checking is enabled, it sends
 * the unverified Perl to the local test server's syntax checker through a process-wide cache.
 * VerifyScript scans every [% ... %] tag and folds all messages into one Critical entry.
 * VerifyNumericExpression and VerifyBooleanExpression require a single statement of one type, and
 * VerifyConstructedListLogic adds a ConstructedListVerifier pass. CalvaVelException messages,
 * thrown directly or inside an AggregateException, become Critical results, while other inner
 * exceptions are rethrown with their original stack trace.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl.Models;
using BRASATEC.LighthouseStudio.Core.Classes.Extensions;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Verifier;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Type checks CalvaVel held in project text and checks any unverified Perl it contains
    /// against the local test server.
    /// </summary>
    internal static class CalvaVelExtensions
    {
        /// <summary>
        /// Built on first use and then shared by every call in the process; Lazy&lt;T&gt; with this
        /// constructor allows only one thread to run the factory.
        /// </summary>
        private static readonly Lazy<PerlToolsApiProvider> _perlToolsApiProvider = new Lazy<PerlToolsApiProvider>(
            () => new PerlToolsApiProvider(new Desktop.LocalServer.LighthouseStudio.RestHandler()));

        /// <summary>
        /// Shared by all verify methods and keyed by the exact Perl text, so checking the same
        /// snippet again can reuse an earlier response instead of calling the server.
        /// </summary>
        private static readonly PerlSyntaxCheckCache _perlSyntaxCheckCache = new PerlSyntaxCheckCache(5000);

        /// <summary>
        /// The factory blocks on the asynchronous CheckPerlSyntax with GetAwaiter().GetResult(), so
        /// every verify method stays synchronous. A failed call surfaces as its original exception
        /// rather than an AggregateException. The port is read from the local test server each time
        /// the factory runs.
        /// </summary>
        private static ApiResponse CheckPerlSyntaxCached(ILighthouseProject lighthouseProject, string unverifiedPerl)
        {
            return _perlSyntaxCheckCache.GetOrAdd(unverifiedPerl,
                perlCode => _perlToolsApiProvider.Value
                    .CheckPerlSyntax(LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, perlCode).GetAwaiter().GetResult());
        }

        /// <summary>
        /// Extracts the unverified Perl code within Begin/End markers, or falls back
        /// to stripping the markers if they are not present.
        /// </summary>
        private static string ExtractUnverifiedPerl(string scriptText)
        {
            var beginMarker = "Begin Unverified Perl";
            var endMarker = "End Unverified";
            // The end marker is searched for only after the begin marker, so an "End Unverified"
            // that appears earlier in the text is not paired with it.
            var startIndex = scriptText.IndexOf(beginMarker);
            var endIndex = startIndex >= 0 ? scriptText.IndexOf(endMarker, startIndex + beginMarker.Length) : -1;

            if (startIndex >= 0 && endIndex >= 0)
            {
                // Example: for "Begin Unverified Perl x End Unverified", startIndex is 0 and the
                // marker length is 21, so endIndex is 24. Substring(21, 24 - 0 - 21) gives " x ",
                // which trims to "x".
                return scriptText.Substring(startIndex + beginMarker.Length, endIndex - startIndex - beginMarker.Length).Trim();
            }

            // Reached when either marker is missing or the end marker comes only before the begin
            // marker. Every occurrence of both markers is removed and the whole remaining text is
            // returned.
            return scriptText.Replace(beginMarker, "").Replace(endMarker, "").Trim();
        }

        /// <summary>
        /// Only text inside [% ... %] tags is type checked; everything outside them is ignored. The
        /// result holds at most one Critical entry covering all tags, plus an optional warning for
        /// an old library signature.
        /// </summary>
        public static ErrorQueryResultList VerifyScript(this ILighthouseProject lighthouseProject, string scriptText, string errorPrefix, bool checkPerlSyntax = true) 
        {
            // Keeps the first message and counts the rest. Example: ["Bad token.", "A", "B"]
            // becomes "Bad token (plus 2 more errors).", and two messages give "(plus one more
            // error)". It returns null for an empty list, but the caller calls it only when there
            // is at least one message.
            string FormatErrorTexts(List<string> errorTexts)
            {
                if (errorTexts.Count == 1)
                {
                    return errorTexts.First();
                }

                if (errorTexts.Count > 1) 
                {
                    var postfix = "(plus one more error)";

                    if (errorTexts.Count > 2)
                    {
                        postfix = $"(plus {errorTexts.Count - 1} more errors)";
                    }

                    // The trailing period is moved after the postfix. TrimEnd strips every
                    // trailing dot, so "Stop..." becomes "Stop (plus one more error).".
                    if (errorTexts.First().EndsWith("."))
                    {
                        return $"{errorTexts.First().TrimEnd('.')} {postfix}.";
                    }

                    return $"{errorTexts.First()} {postfix}";
                }

                return null;
            }

            ErrorQueryResultList results = new ErrorQueryResultList();
            // Filled both by the loop and from inside the local VerifyScript, which adds Perl
            // syntax errors here directly while returning type errors. Messages therefore stay in
            // tag order.
            var errorTexts = new List<string>();

            // Calls below that pass a single string resolve to this local function, which hides
            // the enclosing extension method. It returns an error message, or null when the type
            // check succeeds; a Perl syntax failure still returns null because it is recorded in
            // errorTexts directly.
            string VerifyScript(string expressionText)
            {
                try
                {
                    var translator = new PerlTranslator(
                        lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                        lighthouseProject.CalvaVelManager.AuthoringConfiguration);
                    var result = translator.TypeCheck(expressionText);

                    // Verify unverified Perl code via syntax check
                    if (checkPerlSyntax && result.Types.Any(x => x == CalvaVelType.Perl))
                    {
                        // Markers are looked for in this tag's text only, not in the whole script.
                        ApiResponse response = CheckPerlSyntaxCached(lighthouseProject, ExtractUnverifiedPerl(expressionText));
                        if (!response.IsSuccess)
                        {
                            errorTexts.Add($"Perl Syntax Error: {response.Error}");
                        }
                    }
                }
                catch (CalvaVelException ex)
                {
                    return ex.Message;
                }
                catch (AggregateException ex)
                {
                    // Every CalvaVelException message is joined with newlines into one entry.
                    var errors = new List<string>();
                    foreach (var inner in ex.InnerExceptions)
                    {
                        if (inner is CalvaVelException)
                        {
                            errors.Add(inner.Message);
                        }
                        else
                        {
                            // Rethrows the first inner exception that is not a CalvaVelException
                            // with its original stack trace, which discards any messages already
                            // collected from this aggregate.
                            ExceptionDispatchInfo.Capture(inner).Throw();
                            throw;
                        }
                    }
                    return string.Join("\n", errors);
                }

                return null;
            }

            // Example: "a [% x %] b [% y" checks "x" and then stops at the unterminated second
            // tag. The end search starts after each "[%", so "[% a [% b %]" yields the single
            // expression "a [% b".
            var offset = scriptText.IndexOf("[%");
            while (offset >= 0)
            {
                // Advance past tag
                offset += 2;
                // go to end
                var endOfScript = scriptText.IndexOf("%]", offset);

                if (endOfScript == -1)
                {
                    // Breaking here means nothing after an unterminated tag is checked.
                    errorTexts.Add("Missing %]. CalvaVel must begin with [% and end with %].");
                    break;
                }

                var expression = scriptText.Substring(offset, endOfScript - offset).Trim();

                var verifyScriptResult = VerifyScript(expression);

                if (!string.IsNullOrEmpty(verifyScriptResult))
                {
                    errorTexts.Add(verifyScriptResult);
                }

                // Find the next tag - start search after end %]
                offset = scriptText.IndexOf("[%", endOfScript + 2);
            }

            // All tag messages collapse into one Critical result carrying the caller's prefix.
            if (errorTexts.Count > 0)
            {
                var errorText = FormatErrorTexts(errorTexts);

                results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                    errorPrefix + errorText));
            }

            // Runs on the whole text whether or not errors were found, and adds a Warning rather
            // than a Critical result.
            if (ScriptMethods.ContainsBLLSignature(scriptText))
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, 
                    errorPrefix + "This appears to contain an old version of the Better Lighthouse Library. Please see the documentation about using the Better Lighthouse Library in this version."));
            }

            return results;
        }

        /// <summary>
        /// Branches are tried in order: empty, more than one statement, Perl-only, then not
        /// Decimal. With checkPerlSyntax false, a Perl-only result falls through to the last branch
        /// and is reported as not numeric.
        /// </summary>
        public static ErrorQueryResultList VerifyNumericExpression(this ILighthouseProject lighthouseProject, string expression, string errorPrefix, bool checkPerlSyntax = true)
        {
            ErrorQueryResultList results = new ErrorQueryResultList();

            // 1) Perform Type Verification
            try
            {
                var translator = new PerlTranslator(
                    lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                    lighthouseProject.CalvaVelManager.AuthoringConfiguration);
                // Only the type check sees the untagged text; the Perl extraction below is given
                // the original expression.
                var expressionLanguageResult = translator.TypeCheck(ScriptMethods.UnTagScript(expression));

                // LongestStatementPathSize is read from this same translator after TypeCheck; 0 is
                // reported as empty and anything above 1 as more than one line.
                if (translator.LongestStatementPathSize == 0)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        errorPrefix + "Does not evaluate to a numeric expression (it is empty)."));
                }
                else if (translator.LongestStatementPathSize > 1)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        errorPrefix + "Does not evaluate to a numeric expression (it contains more than one line)."));
                }
                else if (expressionLanguageResult.Types.Count == 1 && expressionLanguageResult.Contains(CalvaVelType.Perl) && checkPerlSyntax)
                {
                    // Verify unverified Perl code via syntax check
                    ApiResponse response = CheckPerlSyntaxCached(lighthouseProject, ExtractUnverifiedPerl(expression));
                    if (!response.IsSuccess)
                    {
                        results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                            errorPrefix + $"Perl Syntax Error: {response.Error}"));
                    }
                }
                else if (!expressionLanguageResult.Contains(CalvaVelType.Decimal))
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        errorPrefix + "Does not evaluate to a numeric expression."));
                }
            }
            catch (CalvaVelException ex)
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                    errorPrefix + ex.Message));
            }
            catch (AggregateException ex)
            {
                // Filter just the CalvaVelException from the aggregate
                foreach (var inner in ex.InnerExceptions)
                {
                    if (inner is CalvaVelException)
                    {
                        results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                            errorPrefix + inner.Message));
                    }
                    else
                    {
                        ExceptionDispatchInfo.Capture(inner).Throw();
                        throw;
                    }
                }
            }

            return results;
        }

        public static ErrorQueryResultList VerifyBooleanExpression(this ILighthouseProject lighthouseProject,
            string expression, SymbolTableType symbolTableType, string errorPrefix, bool checkPerlSyntax = true)
        {
            ErrorQueryResultList results = new ErrorQueryResultList();

            // 1) Perform Type Verification
            ICalvaVelSymbolTable st;
            ICalvaVelConfiguration cfg;
            // An unsupported value throws before the try block, so that exception reaches the
            // caller instead of becoming a result.
            switch (symbolTableType)
            {
                case SymbolTableType.Authoring:
                    (st, cfg) = (lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                        lighthouseProject.CalvaVelManager.AuthoringConfiguration);
                    break;
                case SymbolTableType.DataManager:
                    (st, cfg) = (lighthouseProject.CalvaVelManager.DataManagerSymbolTable,
                        lighthouseProject.CalvaVelManager.DataManagerConfiguration);
                    break;
                case SymbolTableType.DataGenerator:
                    (st, cfg) = (lighthouseProject.CalvaVelManager.DataGeneratorSymbolTable,
                        lighthouseProject.CalvaVelManager.DataGeneratorConfiguration);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(symbolTableType), $"Unsupported symbol table type: {symbolTableType}");
            }

            try
            {
                var translator = new PerlTranslator(st, cfg);
                // Unlike VerifyNumericExpression, the text is type checked as given, without
                // UnTagScript.
                var expressionLanguageResult = translator.TypeCheck(expression);

                if (translator.LongestStatementPathSize == 0)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        errorPrefix + "The logic is empty."));
                }
                else if (translator.LongestStatementPathSize > 1)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        errorPrefix + "The logic must be a single line."));
                }
                else if (expressionLanguageResult.Types.Count == 1 && expressionLanguageResult.Contains(CalvaVelType.Perl) && checkPerlSyntax)
                {
                    // Verify unverified Perl code via syntax check
                    if (symbolTableType == SymbolTableType.Authoring)
                    {
                        ApiResponse response = CheckPerlSyntaxCached(lighthouseProject, ExtractUnverifiedPerl(expression));
                        if (!response.IsSuccess)
                        {
                            results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                                errorPrefix + $"Perl Syntax Error: {response.Error}"));
                        }
                    }
                    else
                    {
                        // Caught by the general handler at the end of this method and reported as
                        // a Critical result with this message.
                        throw new Exception("Unverified Perl is not allowed in this context.");
                    }
                }
                else if (!expressionLanguageResult.Contains(CalvaVelType.Boolean))
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        errorPrefix + "The logic must evaluate to true or false."));
                }

            }
            catch (CalvaVelException ex)
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                    errorPrefix + ex.Message));
            }
            catch (AggregateException ex)
            {
                // Filter just the CalvaVelException from the aggregate
                foreach (var inner in ex.InnerExceptions)
                {
                    if (inner is CalvaVelException)
                    {
                        results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                            errorPrefix + inner.Message));
                    }
                    else
                    {
                        ExceptionDispatchInfo.Capture(inner).Throw();
                        throw;
                    }
                }
            }
            catch(Exception ex)
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                    errorPrefix + ex.Message));
            }

            return results;
        }

        /// <summary>
        /// Verifies the constructed list script will work in CalvaVel. It will compile CalvaVel.
        /// It will give errors if this condition is not met.
        /// </summary>
        /// <returns>Returns List Errors or throws exception.</returns>
        public static ErrorQueryResultList VerifyConstructedListLogic(this ILighthouseProject lighthouseProject, string script, string name, string parent, bool checkPerlSyntax = true)
        {
            ErrorQueryResultList results = new ErrorQueryResultList();

            // Both name and parent are validated before any checking, and null or empty values
            // throw instead of producing results.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentOutOfRangeException(nameof(name));
            }

            if (string.IsNullOrEmpty(parent))
            {
                throw new ArgumentOutOfRangeException(nameof(parent));
            }

            try
            {
                // first verify that the CalvaVel is errorless.
                var translator = new PerlTranslator(
                    lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                    lighthouseProject.CalvaVelManager.AuthoringConfiguration);
                var result = translator.TypeCheck(script);

                // An empty result does not stop the method; the Perl check and the
                // constructed-list verifier still run on the same script.
                if (translator.LongestStatementPathSize == 0)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                        "The constructed list instructions cannot be empty."));
                }

                // Verify unverified Perl code via syntax check
                if (checkPerlSyntax && result.Types.Any(x => x == CalvaVelType.Perl))
                {
                    ApiResponse response = CheckPerlSyntaxCached(lighthouseProject, ExtractUnverifiedPerl(script));
                    if (!response.IsSuccess)
                    {
                        // Only this message and the verifier's messages carry the "List 'name' - "
                        // prefix; type-check exceptions below are reported bare.
                        results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                            "List '" + name + "' - " + $"Perl Syntax Error: {response.Error}"));
                    }
                }

                // Next verify that this script will work in other compilers the application uses.
                var constructedListVerifier = new ConstructedListVerifier(
                    lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                    lighthouseProject.CalvaVelManager.AuthoringConfiguration);
                IConstructedListCheckerLogic clcLogic = new ConstructedListCheckerLogic(lighthouseProject);
                // Only entries whose severity is not Success are kept, and each is mapped to an
                // ErrorQueryResultType through ToErrorQueryResultType.
                var clcResults = constructedListVerifier.Verify(script, clcLogic, name, parent).
                    Where(r => r.Severity != CalvaVelResultStatus.Success).ToList();

                if (clcResults.Count > 0)
                {
                    results.AddRange(clcResults.Select(x => new ErrorQueryResult(x.Severity.ToErrorQueryResultType(),
                        $"List '{name}' - List Instructions - {x.Message}")));
                }
            }
            catch (CalvaVelException ex)
            {
                results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical,
                    ex.Message));
            }
            catch (AggregateException ex)
            {
                // Filter just the CalvaVelException from the aggregate
                foreach (var inner in ex.InnerExceptions)
                {
                    // CalvaVelException messages are added unprefixed; the first other inner
                    // exception is rethrown to the caller.
                    if (inner is CalvaVelException)
                    {
                        results.Add(new ErrorQueryResult(ErrorQueryResultType.Critical, inner.Message));
                    }
                    else
                    {
                        ExceptionDispatchInfo.Capture(inner).Throw();
                        throw;
                    }
                }
            }

            return results;
        }
    }
}
