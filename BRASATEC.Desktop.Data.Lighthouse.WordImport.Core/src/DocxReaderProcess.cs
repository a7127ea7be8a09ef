using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions;
using DocumentFormat.OpenXml.Wordprocessing;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Core
{
    public partial class DocxReader
    {
        /// <summary>
        ///     Reads all of the paragraph elements from a Word document paragraph.
        /// </summary>
        /// 
        /// <param name="paragraph">The paragraph from which to read.</param>
        /// 
        /// <returns>All of the elements linearly present in the Word document paragraph.</returns>
        private IEnumerable<DocxProcessable> ReadProcessables(Paragraph paragraph)
        {
            // The order matters. Formatting tags are added and repaired first, so the token
            // regexes see tags only outside tokens. Comments are removed before piped tokens are
            // split, so a comment is never broken apart.
            var html = AddParagraphRunHtml(paragraph);
            html = FixHtmlTags(html);
            html = RemoveCommentTokens(html);
            html = SplitPipedTokens(html);

            if (IsListParagraph(paragraph))
            {
                // Numbering properties can be present without an id or a level reference; a
                // missing one counts as 0.
                var numberingId = paragraph.ParagraphProperties.NumberingProperties.NumberingId?.Val?.Value ?? 0;
                var levelIndex = paragraph.ParagraphProperties.NumberingProperties.NumberingLevelReference?.Val?.Value ?? 0;

                // If the paragraph was a numbered list, then yield a list tag processable element.
                yield return new DocxListItem(html, numberingId, levelIndex);
            }
            else
            {
                // If the paragraph was not a numbered list, then split the paragraph as a text string into processable
                // elements and then yield each resulting element.
                foreach (var element in SplitTextToProcessables(html))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        ///     Determines if a Word document paragraph is representative of a numbered list.
        /// </summary>
        ///
        /// <param name="paragraph">The paragraph to check.</param>
        /// 
        /// <returns>Whether or not the paragraph is representative of a numbered list.</returns>
        private bool IsListParagraph(Paragraph paragraph)
        {
            // Any paragraph with numbering properties counts as a list item, whatever its style.
            return paragraph.ParagraphProperties?.NumberingProperties != null;
        }

        /// <summary>
        ///     Adds the opening and closing HTML tags for each run of text within a Word document
        ///     paragraph according to the run's whether or not it is styled as bold, italic, or underlined. Also properly
        ///     cascades these tags in order to preserve nested format properly.
        /// </summary>
        /// 
        /// <param name="paragraph">The paragraph from which to read.</param>
        /// 
        /// <returns>An HTML-formatted string representing the content of the paragraph.</returns>
        private string AddParagraphRunHtml(Paragraph paragraph)
        {
            var builder = new StringBuilder();

            // Contains whether or not the last run was bolded, italicized, and/or underlined.
            var bolded = false;
            var italicized = false;
            var underlined = false;

            // For each run in the paragraph.
            foreach (var run in paragraph.Descendants<Run>())
            {
                // Contains whether or not the current run is to be bolded, italicized, and/or underlined.
                var runBolded = run.RunProperties?.Bold != null;
                var runItalicized = run.RunProperties?.Italic != null;
                var runUnderlined = run.RunProperties?.Underline != null;

                // End any tags that were not over by changing styles.
                // For example, pull the end of an underline over
                // the start of a bold tag to fix nested styles.
                if (underlined && !runUnderlined)
                {
                    builder.Append( "</u>");
                }

                if (italicized && !runItalicized)
                {
                    builder.Append("</i>");
                }

                if (bolded && !runBolded)
                {
                    builder.Append("</b>");
                }

                // Add any new tags in the opposite order.
                if (runBolded && !bolded)
                {
                    builder.Append("<b>");
                }

                if (runItalicized && !italicized)
                {
                    builder.Append("<i>");
                }

                if (runUnderlined && !underlined)
                {
                    builder.Append("<u>");
                }

                bolded = runBolded;
                italicized = runItalicized;
                underlined = runUnderlined;

                // Add the current run's text.
                builder.Append(run.InnerText);
            }

            // Close any opened tags.
            if (underlined)
            {
                builder.Append("</u>");
            }

            if (italicized)
            {
                builder.Append("</i>");
            }

            if (bolded)
            {
                builder.Append("</b>");
            }

            return builder.ToString();
        }

        /// <summary>
        ///     Finds and fixes any improperly nested tags in an HTML string.
        /// </summary>
        /// 
        /// <param name="html">The HTML to check.</param>
        /// 
        /// <returns>The HTML without improperly nested tags.</returns>
        private string FixHtmlTags(string html)
        {
            // Each tag is repaired in its own pass, with the full set biu passed so tags of the
            // other two kinds are recognised inside Word script brackets.
            html = FixHtmlTag(html, "biu", "b");
            html = FixHtmlTag(html, "biu", "i");
            html = FixHtmlTag(html, "biu", "u");

            return html;
        }

        /// <summary>
        ///     Given a character set of tags to check for, finds and fixes any improperly nested tags for a specific tag
        ///     in an HTML string.
        /// </summary>
        /// 
        /// <param name="html">The HTML to check.</param>
        /// <param name="tags">The set of tags to check against.</param>
        /// <param name="tag">The specific tag to check and fix for.</param>
        /// 
        /// <returns>The HTML without improperly nested tags.</returns>
        private string FixHtmlTag(string html, string tags, string tag)
        {
            // The order matters. Tag pairs fully inside a token are removed first. Then tags
            // wrapped around whole tokens are split so the tokens sit outside them. Then single
            // tags left inside tokens are moved out. Last, tag pairs that were left empty are
            // removed.
            html = RemoveMatchedHtmlTagsInTokens(html, tags, tag);
            html = FixMatchedHtmlTagsSurroundingTokens(html, tag);
            html = PullMismatchedHtmlTagsOutOfTokens(html, tags, tag);
            html = RemoveUnnecessaryHtmlTags(html, tags, tag);

            return html;
        }

        /// <summary>
        ///     Removes bold, italic, and underline tags within tokens to prevent tag
        ///     and script conflicts.
        /// </summary>
        /// 
        /// <param name="html">The HTML to fix.</param>
        /// <param name="tags">The set of tags to remove.</param>
        /// <param name="tag">The specific tag to remove.</param>
        /// 
        /// <returns>The HTML without improperly nested tags within tokens.</returns>
        private string RemoveMatchedHtmlTagsInTokens(string html, string tags, string tag)
        {
            // Contains the regex to match a pair of bold, italic, or underline tags around nested text
            // within an open/close token.
            var fullMatchRegex =
                $"({ _tokenStartRegex }|{ CalvaVelStartRegex(tags) })" +
                $"({ _nonBracketRegex })<{ tag }>({ _nonBracketRegex })</{ tag }>({ _nonBracketRegex })" +
                $"({ _tokenEndRegex }|{ CalvaVelEndRegex(tags) })";

            // Group numbers follow the order of capture groups: 2 in the token start regex, 1 in
            // the script start regex, and then 2 for the outer and inner wrapping groups. So the
            // text before the tag is group 5, the text inside it is 6, and the text after it is 7.
            var nonBracketsBeforeGroup = TokenStartRegexCapturingGroups + CalvaVelStartRegexCapturingGroups + 2;
            var nonBracketsInsideGroup = (nonBracketsBeforeGroup + 1);
            var nonBracketsAfterGroup = (nonBracketsInsideGroup + 1);

            // The brackets are written again with the tag pair removed and the text kept. For
            // example, a token wrapped as [Min<b>imum</b>] becomes [Minimum].
            var fullMatchRegexReplacementString =
                $"[${ nonBracketsBeforeGroup }${ nonBracketsInsideGroup }${ nonBracketsAfterGroup }]";

            // Find and remove the bold, italic, and underline tags until all are removed.
            while (Regex.IsMatch(html, fullMatchRegex, RegexOptions.Compiled))
            {
                html = Regex.Replace(html, fullMatchRegex, fullMatchRegexReplacementString, RegexOptions.Compiled);
            }

            return html;
        }
            
        /// <summary>
        ///     Fixes incongruent bold, italic, and underline tags around tokens to prevent tag
        ///     and script conflicts.
        /// </summary>
        /// 
        /// <param name="html">The HTML to fix.</param>
        /// <param name="tag">The specific tag to fix.</param>
        /// 
        /// <returns>The HTML without improperly nested tags within tokens.</returns>
        private string FixMatchedHtmlTagsSurroundingTokens(string html, string tag)
        {
            // Contains the regex to match a pair of bold, italic, or underline tags around a string of
            // consecutive tokens.
            var groupedMatchRegex =
                $@"<{ tag }>(?!{ _nonBracketRegex }</{ tag }>)({ _nonBracketRegex })" +
                $"(({ _tokenStartRegex }{ _tokenContentsRegex }{ _tokenEndRegex })*)" +
                $@"({ _nonBracketRegex })(?<!<{ tag }>{ _nonBracketRegex }){ @"</" }{ tag }>";

            // The groups count as: 1 for the text before the tokens, 1 for the group of all
            // tokens, 1 for each repeated token, then 2, 3 and 2 inside the token regexes, then
            // the text after them. That gives 2 + 2 + 3 + 4 = 11, the text after the tokens.
            var groupedMatchRegexGroup = TokenStartRegexCapturingGroups + TokenEndRegexCapturingGroups +
                TokenContentsRegexCapturingGroups + 4;

            // For example, a bold tag around text, a token and more text becomes bold text, then
            // the token without any tag, then bold text. The token brackets are left free of
            // formatting.
            var groupedMatchRegexReplacementString = $@"<{ tag }>$1</{ tag }>$2<{ tag }>${ groupedMatchRegexGroup }</{ tag }>";

            // Find and fix the bold, italic, and underline tags until all are fixed.
            while (Regex.IsMatch(html, groupedMatchRegex, RegexOptions.Compiled))
            {
                html = Regex.Replace(html, groupedMatchRegex, groupedMatchRegexReplacementString, RegexOptions.Compiled);
            }

            return html;
        }
        
        /// <summary>
        ///     Pulls mismatched bold, italic, and underline tags out of tokens to prevent tag
        ///     and script conflicts.
        /// </summary>
        /// 
        /// <param name="html">The HTML to fix.</param>
        /// <param name="tags">The set of tags to remove.</param>
        /// <param name="tag">The specific tag to remove.</param>
        /// 
        /// <returns>The HTML without improperly nested tags within tokens.</returns>
        private string PullMismatchedHtmlTagsOutOfTokens(string html, string tags, string tag)
        {
            // Make normalized numbers to reference the token text before and after the tag.
            var tokenStartGroup = TokenStartRegexCapturingGroups + CalvaVelStartRegexCapturingGroups + 2;
            var tokenEndGroup = tokenStartGroup + 1;

            // Contains the regex to match bold, italic, and underline tags with text within opening tokens.
            var startTagRegex =
                $"({ _tokenStartRegex }|{ CalvaVelStartRegex(tags) })" +
                $@"({ _nonBracketRegex })<{ tag }>({ _nonBracketRegex })" +
                $"({ _tokenEndRegex }|{ CalvaVelEndRegex(tags) })";

            // An opening tag inside a token is moved to just after the token's closing bracket.
            var startTagInTokenReplacementString = $@"[${ tokenStartGroup }${ tokenEndGroup }]<{ tag }>";

            // Find and pull bold, italic, and underline tags out of the opening tokens.
            html = Regex.Replace(html, startTagRegex, startTagInTokenReplacementString, RegexOptions.Compiled);

            // Contains the regex to match bold, italic, and underline tags with text within closing tokens.
            var endTagRegex =
                $"({ _tokenStartRegex }|{ CalvaVelStartRegex(tags) })" +
                $@"({ _nonBracketRegex })</{ tag }>({ _nonBracketRegex })" +
                $"({ _tokenEndRegex }|{ CalvaVelEndRegex(tags) })";

            // A closing tag inside a token is moved to just before the token's opening bracket.
            var endTagInTokenReplacementString = $@"</{ tag }>[${ tokenStartGroup }${ tokenEndGroup }]";

            // Find and pull bold, italic, and underline tags out of the closing tokens.
            html = Regex.Replace(html, endTagRegex, endTagInTokenReplacementString, RegexOptions.Compiled);

            return html;
        }

        /// <summary>
        ///     Finds and removes any bold, italic, and underlined tags with only empty space in between their brackets.
        /// </summary>
        /// 
        /// <param name="html">The HTML to check.</param>
        /// <param name="tags">The character set of tags to check for.</param>
        /// <param name="tag">The specific tag to check for.</param>
        /// 
        /// <returns>The HTML without unnecessary tags.</returns>
        private string RemoveUnnecessaryHtmlTags(string html, string tags, string tag)
        {
            // Contains the string to match a pair of tags with empty space in between.
            var unnecessaryTagsRegex = $"<{ tag }>((\\s|</?[${ tags }]>)*)</{ tag }>";

            // Pairs holding only whitespace or other formatting tags are removed, and what was
            // inside them is kept.
            return Regex.Replace(html, unnecessaryTagsRegex, @"$1");
        }

        /// <summary>
        ///     Finds and removes any bold, italic, and underlined tags in a string.
        /// </summary>
        /// 
        /// <param name="text">The text to check.</param>
        /// 
        /// <returns>The HTML without any bold, italic, or underlined tags.</returns>
        private string RemoveHtmlTagsInText(string html)
        {
            html = RemoveHtmlTagInText(html, "b");
            html = RemoveHtmlTagInText(html, "i");
            html = RemoveHtmlTagInText(html, "u");

            return html;
        }

        /// <summary>
        ///     Finds and removes any open or close specific tags in a string.
        /// </summary>
        /// 
        /// <param name="text">The text to check.</param>
        /// <param name="tag">The specific tag to check for.</param>
        /// 
        /// <returns>The HTML without any bold, italic, or underlined tags.</returns>
        private string RemoveHtmlTagInText(string html, string tag)
        {
            var htmlTagRegex = @"</?" + tag + ">";

            // Only b, i and u tags are removed. Any other HTML in the text is kept.
            return Regex.Replace(html, htmlTagRegex, string.Empty, RegexOptions.Compiled);
        }

        /// <summary>
        ///     Finds and removes comment tokens.
        /// </summary>
        /// 
        /// <param name="text">The text to check.</param>
        /// 
        /// <returns>The HTML without any comment tokens.</returns>
        private string RemoveCommentTokens(string text)
        {
            // A comment is a token whose content starts and ends with a dash, such as [- note -].
            // It is removed entirely, and this is done before the text is split into tokens.
            return Regex.Replace(text, _tokenCommentRegex, string.Empty, RegexOptions.Compiled);
        }

        /// <summary>
        ///     Finds and splits any piped tokens.
        /// </summary>
        /// 
        /// <param name="text">The text to check.</param>
        /// 
        /// <returns>The HTML without any piped tokens.</returns>
        private string SplitPipedTokens(string text)
        {
            // Group 3 is the first piece of content and group 7 is the second, counted as 2 start
            // groups, then the wrapping group, then 3 content groups, then the second wrapping
            // group. So [A|B] becomes [A][B].
            var regexReplacementString = $"[${ TokenStartRegexCapturingGroups + 1 }][${ TokenStartRegexCapturingGroups + TokenContentsRegexCapturingGroups + 2 }]";

            // The loop repeats because one pass splits off only one pipe per token. For example,
            // [A|B|C] takes two passes.
            while (Regex.IsMatch(text, _tokenPipedRegex))
            {
                text = Regex.Replace(text, _tokenPipedRegex, regexReplacementString, RegexOptions.Compiled);
            }
            
            return text;
        }

        /// <summary>
        ///     Splits a string with matches of the token regex, and capture all the split pieces as processable elements.
        /// </summary>
        /// 
        /// <param name="text">The text to split.</param>
        /// 
        /// <returns>The split pieces of the text as processable elements.</returns>
        private IEnumerable<DocxProcessable> SplitTextToProcessables(string text)
        {
            // For every split piece of the text.
            foreach (var line in Regex.Split(text, _tokenSplitterRegex, RegexOptions.ExplicitCapture).Where(s => s != string.Empty))
            {
                // See if the piece is a token.
                var tokenMatch = Regex.Match(line, _tokenUnpipedRegex);

                if (tokenMatch.Success)
                {
                    yield return SplitTextToProcessableToken(tokenMatch);
                }
                else
                {
                    // If the piece is non-whitespace text, capture it as a processable text element.
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        yield return SplitTextToProcessableText(line);
                    }
                }
            }
        }

        /// <summary>
        ///     Captures a token regex match as a processable token element.
        /// </summary>
        /// 
        /// <param name="match">The token regex match.</param>
        /// 
        /// <returns>The token regex match as a processable element.</returns>
        private DocxToken SplitTextToProcessableToken(Match match)
        {
            // Key and value indexes are offset by the 2 capture groups in the start regex, giving
            // group 3 for the key and group 5 for the value. The value is empty when there is no
            // colon.
            var key = match.Groups[TokenStartRegexCapturingGroups + TokenContentsRegexKeyGroup].Value;
            var value = match.Groups[TokenStartRegexCapturingGroups + TokenContentsRegexValueGroup].Value;

            return new DocxToken(ReplaceWordSpecialCharacters(key), ReplaceWordSpecialCharacters(value));
        }

        /// <summary>
        ///     Replaces fancy apostrophes and quotation marks that MS Word sometimes uses with normal ones.
        /// </summary>
        /// 
        /// <param name="text">The text future processable token to fix.</param>
        /// 
        /// <returns>The fixed string.</returns>
        private string ReplaceWordSpecialCharacters(string text) {
            // Curly quotes that Word adds automatically are made plain, so typed values such as
            // don't know still match their patterns.
            text = Regex.Replace(text, @"[‘’‚]", "'");
            text = Regex.Replace(text, @"[“”„]", "\"");

            return text;
        }

        /// <summary>
        ///     Captures a regex split as a processable text element.
        /// </summary>
        /// 
        /// <param name="text">The text to capture.</param>
        /// 
        /// <returns>The captured element.</returns>
        private DocxText SplitTextToProcessableText(string text)
        {
            // Doubled brackets are how the document writes literal brackets in text. They are
            // turned back into single brackets only after tokens have been found.
            return new DocxText(text.Replace("[[", "[").Replace("]]", "]"));
        }

        /// <summary>
        ///     Determines if a token matches the start survey format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsStartSurveyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Start ?(Survey)?$");
        }

        /// <summary>
        ///     Determines if a token matches the end survey format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsEndSurveyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^End ?(Survey)?$");
        }

        /// <summary>
        ///     Determines if a token matches the page break format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsPageBreakToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Page ?(Break)?$");
        }

        /// <summary>
        ///     Determines if a token matches the question format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Question$");
        }

        /// <summary>
        ///     Determines if a token matches the question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeToken(DocxToken token)
        {
            // This matches type, question type and questiontype, but not the plain question tag,
            // because the type word is required.
            return DoesTokenMatch(token.Key, @"^(Question)? ?Type$");
        }

        /// <summary>
        ///     Determines if a token matches the select question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenSelect(DocxToken token)
        {
            // Type names are matched against the token value, not the key.
            return DoesTokenMatch(token.Value, @"^Select$");
        }

        /// <summary>
        ///     Determines if a token matches the numeric question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenNumeric(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Numeric$");
        }

        /// <summary>
        ///     Determines if a token matches the open-end question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenOpenEnd(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Open[- ]?End$");
        }

        /// <summary>
        ///     Determines if a token matches the constant sum question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenConstantSum(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Constant ?Sum$");
        }

        /// <summary>
        ///     Determines if a token matches the ranking question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenRanking(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Rank(ing)?$");
        }

        /// <summary>
        ///     Determines if a token matches the semantic differential question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenSemanticDiff(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Sem(antic)? ?Diff(erential)?$");
        }

        /// <summary>
        ///     Determines if a token matches the grid question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenGrid(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Grid$");
        }

        /// <summary>
        ///     Determines if a token matches the text question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenText(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Text$");
        }

        /// <summary>
        ///     Determines if a token matches the terminate question type format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTypeTokenTerminate(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Terminate$");
        }

        /// <summary>
        ///     Determines if a token matches the header 1 format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsHeader1Token(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Header ?1$");
        }

        /// <summary>
        ///     Determines if a token matches the header 2 format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsHeader2Token(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Header ?2$");
        }

        /// <summary>
        ///     Determines if a token matches the question text format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQuestionTextToken(DocxToken token)
        {
            // The question word and the space are both optional, so a bare text or body tag also
            // matches.
            return DoesTokenMatch(token.Key, @"^(Question)? ?(Text|Body)$");
        }

        /// <summary>
        ///     Determines if a token matches the footer format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsFooterToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Footer$");
        }

        /// <summary>
        ///     Determines if a token matches the code format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsCodeToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Code$");
        }

        /// <summary>
        ///     Determines if a token matches the end code format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsEndCodeToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^End ?Code$");
        }

        /// <summary>
        ///     Determines if a token matches the list format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^List$");
        }

        /// <summary>
        ///     Determines if a token matches the left side list format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsLeftListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Left([- ]?Side)? ?List$");
        }

        /// <summary>
        ///     Determines if a token matches the right side list format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRightListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Right([- ]?Side)? ?List$");
        }

        /// <summary>
        ///     Determines if a token matches the scale list format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsScaleListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Scale ?List$");
        }

        /// <summary>
        ///     Determines if a token matches the row list format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRowListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Rows? ?List$");
        }

        /// <summary>
        ///     Determines if a token matches the column list format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsColumnListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Columns? ?List$");
        }

        /// <summary>
        ///     Finds and removes any 'other specify' tokens in a string.
        /// </summary>
        /// 
        /// <param name="text">The text to check.</param>
        /// 
        /// <returns>Whether or not the text had the token.</returns>
        private bool HasOtherSpecifyToken(ref string line)
        {
            // This runs on list items, which are not split into tokens, so the markers are still
            // plain bracketed text here.
            var matcher = new Regex(@"\[\s*Other( ?Specify)?\s*\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            var contains = matcher.IsMatch(line);
            line = matcher.Replace(line, string.Empty);

            return contains;
        }

        /// <summary>
        ///     Finds and removes any 'exclusive' tokens in a string.
        /// </summary>
        /// 
        /// <param name="text">The text to check.</param>
        /// 
        /// <returns>Whether or not the text had the token.</returns>
        private bool HasExclusiveToken(ref string line)
        {
            var matcher = new Regex(@"\[\s*Exclusive\s*\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            var contains = matcher.IsMatch(line);
            line = matcher.Replace(line, string.Empty);

            return contains;
        }

        /// <summary>
        ///     Determines if a token matches the skip or post skip format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsSkipToken(DocxToken token)
        {
            // The post part is optional, so skip, skip to, post skip and post-skip all count as
            // post skips.
            return DoesTokenMatch(token.Key, @"^(Post[- ]?)?Skip ?(To)?$");
        }

        /// <summary>
        ///     Determines if a token matches the pre skip format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsPreSkipToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Pre[- ]?Skip ?(To)?$");
        }

        /// <summary>
        ///     Finds and returns a skip in a string. The string should contain either the keyword
        ///     phrase 'Next Question', 'End Block', or the name of another question.
        /// </summary>
        /// 
        /// <param name="type">The format of the Skip.</param>
        /// <param name="skip">The string to check for the skip.</param>
        /// 
        /// <returns>The skip found in the string, or null if it didn't contain one.</returns>
        private Skip GetSkip(SkipType type, string skip)
        {
            // The condition after if is optional. The skip is unconditional exactly when no
            // condition was captured.
            var nextQuestionMatch = Regex.Match(skip, @"^Next Question(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (nextQuestionMatch.Success)
            {
                var condition = nextQuestionMatch.Groups[2].Value;

                // The group number for the condition depends on the optional groups in each
                // pattern. Here it is group 2, and in the other patterns it is group 3.
                return new Skip(type, SkipToType.NextQuestion, null, string.IsNullOrEmpty(condition), condition);
            }

            var endBlockMatch = Regex.Match(skip, @"^End (Of )?Block(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (endBlockMatch.Success)
            {
                var condition = endBlockMatch.Groups[3].Value;

                return new Skip(type, SkipToType.EndOfBlock, null, string.IsNullOrEmpty(condition), condition);
            }

            var nextLoopMatch = Regex.Match(skip, @"^Next Loop( Iteration)?(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (nextLoopMatch.Success)
            {
                var condition = nextLoopMatch.Groups[3].Value;

                return new Skip(type, SkipToType.NextLoopIteration, null, string.IsNullOrEmpty(condition), condition);
            }

            var endLoopMatch = Regex.Match(skip, @"^End (Of )?Loop(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (endLoopMatch.Success)
            {
                var condition = endLoopMatch.Groups[3].Value;

                return new Skip(type, SkipToType.EndOfLoop, null, string.IsNullOrEmpty(condition), condition);
            }

            // Make sure the tag matches the formatting of a question name, then check for a corresponding
            // question name on the questions list.
            var reMatch = Regex.Match(skip, @"^([A-Z][A-Z0-9]{1,23})(\s*if\s(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (reMatch.Success)
            {
                var questionName = reMatch.Groups[1].Value;
                var condition = reMatch.Groups[3].Value;

                return new Skip(type, SkipToType.NamedQuestion, questionName, string.IsNullOrEmpty(condition), condition);
            }

            return null;
        }

        /// <summary>
        ///     Determines if a token matches the required format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRequiredToken(DocxToken token)
        {
            // The final e is optional, so both require and required match.
            return DoesTokenMatch(token.Key, @"^Required?$");
        }

        /// <summary>
        ///     Determines if a token matches the not required format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsNotRequiredToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Not ?Required?$");
        }

        /// <summary>
        ///     Determines if a token matches the randomize format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRandomizeToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Random(ized?)?$");
        }

        /// <summary>
        ///     Determines if a token matches the randomize rows format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRandomizeRowsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Random(ized?)? ?Rows?$");
        }

        /// <summary>
        ///     Determines if a token matches the randomize columns format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRandomizeColumnsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Random(ized?)? ?Columns?$");
        }

        /// <summary>
        ///     Determines if a token matches the randomize items format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRandomizeItemsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Random(ized?)? ?Items?$");
        }

        /// <summary>
        ///     Determines if a token matches the radio format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRadioToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Radio ?(Buttons?)?$");
        }

        /// <summary>
        ///     Determines if a token matches the checkbox format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsCheckboxToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Check ?(Box(e?s)?)?$");
        }

        /// <summary>
        ///     Determines if a token matches the dropdown format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDropdownToken(DocxToken token)
        {
            // Combo box spellings are accepted as dropdowns.
            return DoesTokenMatch(token.Key, @"^(Drop[- ]?downs?|Combo ?(Box(e?s)?)?)$");
        }

        /// <summary>
        ///     Determines if a token matches the numeric format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsNumericToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Numeric$");
        }

        /// <summary>
        ///     Determines if a token matches the drag to container format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDragToContainerToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Drag[- ]?To[- ]?Container$");
        }

        /// <summary>
        ///     Determines if a token matches the vertical sortable format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsSortVerticallyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Sort ?Vertical(ly)?$");
        }

        /// <summary>
        ///     Determines if a token matches the horizontal sortable format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsSortHorizontallyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Sort ?Horizontal(ly)?$");
        }

        /// <summary>
        ///     Determines if a token matches the slider format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsSliderToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Sliders?$");
        }

        /// <summary>
        ///     Determines if a token matches the open-end format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsOpenEndToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Open[- ]?End$");
        }

        /// <summary>
        ///     Determines if a token matches the direction format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDirectionToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Direction$");
        }

        /// <summary>
        ///     Determines if a token matches the rows direction format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDirectionTokenRows(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Rows?$");
        }

        /// <summary>
        ///     Determines if a token matches the columns direction format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDirectionTokenColumns(DocxToken token)
        {
            return DoesTokenMatch(token.Value, @"^Columns?$");
        }

        /// <summary>
        ///     Determines if a token matches the minimum format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsMinimumToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Min(imum)?$");
        }

        /// <summary>
        ///     Determines if a token matches the maximum format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsMaximumToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Max(imum)?$");
        }

        /// <summary>
        ///     Determines if a token matches the don't know format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDontKnowToken(DocxToken token)
        {
            // Any kind of apostrophe, or none, is accepted, and DK is accepted too.
            return DoesTokenMatch(token.Key, @"^(Don['""`]?t ?Know|DK)$");
        }

        /// <summary>
        ///     Determines if a token matches the total format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsTotalToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Total$");
        }

        /// <summary>
        ///     Determines if a token matches the partial format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsPartialToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Partial$");
        }

        /// <summary>
        ///     Determines if a token matches the left format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsLeftToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Left([- ]?Side)? ?(Value)?$");
        }

        /// <summary>
        ///     Determines if a token matches the right format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsRightToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Right([- ]?Side)? ?(Value)?$");
        }

        /// <summary>
        ///     Determines if a token matches the decimals format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDecimalsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^(Allow)? ?Decimals?$");
        }

        /// <summary>
        ///     Determines if a token matches the single line format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsSingleLineToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Single ?Lines?$");
        }

        /// <summary>
        ///     Determines if a token matches the multiple lines format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsMultipleLinesToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Multi(ple)? ?Lines?$");
        }

        /// <summary>
        ///     Determines if a token matches the qualified format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsQualifiedToken(DocxToken token)
        {
            // The complete spellings count as qualified.
            return DoesTokenMatch(token.Key, @"^(Qualif(y|ied)|Completed?)$");
        }

        /// <summary>
        ///     Determines if a token matches the disqualified format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsDisqualifiedToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Disqualif(y|ied)$");
        }

        /// <summary>
        ///     Determines if a token matches the link format and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="token">The token to check.</param>
        /// 
        /// <returns>Whether or not the token matched.</returns>
        private bool IsLinkToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, @"^Link$");
        }

        /// <summary>
        ///     Checks if a string of text matches a regex string and is not case sensitive.
        /// </summary>
        /// 
        /// <param name="input">The string of text to check.</param>
        /// <param name="pattern">The regex string to use.</param>
        /// 
        /// <returns>Whether or not the string matched.</returns>
        private bool DoesTokenMatch(string input, string pattern)
        {
            // Every tag match ignores case, so Select, SELECT and select are all the same.
            return Regex.IsMatch(input, pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }
    }
}
