using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions;
using DocumentFormat.OpenXml.Wordprocessing;
using ListItem = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.ListItem;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Core
{
    public partial class DocxReader
    {
        /// <summary>
        ///     Handles interpreting the processables queue as a question and creates it.
        /// </summary>
        /// 
        /// <param name="name">The name of the question.</param>
        /// 
        /// <returns>The question.</returns>
        private Question ProcessQuestion(string name)
        {
            // Get all the question type tags, possibly if they've intentionally specified multiple.
            var questionTypeTokens = _processablesQueue
                .Where(p => p is DocxToken token && IsQuestionTypeToken(token))
                .ToList();

            // Type tags are removed as soon as they are found, so ProcessQuestionSettings never
            // sees them and they may appear anywhere in the question.
            _processablesQueue.RemoveAll(p => p is DocxToken token && IsQuestionTypeToken(token));

            // If there were none, throw an exception since a question type tag is required.
            if (questionTypeTokens.Count == 0)
            {
                throw new Exception(DocxReaderAlertMessages.MissingQuestionType(name));
            }

            // If there were more than one, throw an exception since each question supports only one question type.
            if (questionTypeTokens.Count > 1)
            {
                throw new Exception(DocxReaderAlertMessages.MultipleQuestionType(name));
            }

            // The type is matched against the tag's value. For example, a tag of type with the
            // value select makes a select question.
            var questionTypeToken = (DocxToken) questionTypeTokens[0];

            // Handle processing whatever type of question that was specified in the type tag.
            if (IsQuestionTypeTokenSelect(questionTypeToken))
            {
                // For each type, settings must be applied before the list is finalized, because
                // list tags set the list name and list items fill the list. The type's own
                // finalize step comes last because it needs the final list counts.
                var select = new SelectQuestion {Name = name};

                ProcessQuestionSettings(select);
                // The list passed in may come back as a different object, an earlier list with the
                // same name that is being reused, so the result must be assigned back.
                select.List = FinalizeList(select.List, $"{ select.Name }List");
                FinalizeSelectQuestionSettings(select);

                return select;
            }

            if (IsQuestionTypeTokenNumeric(questionTypeToken))
            {
                var numeric = new NumericQuestion {Name = name};

                ProcessQuestionSettings(numeric);
                FinalizeNumericQuestionSettings(numeric);

                return numeric;
            }

            if (IsQuestionTypeTokenOpenEnd(questionTypeToken))
            {
                var openEnd = new OpenEndQuestion {Name = name};

                ProcessQuestionSettings(openEnd);
                FinalizeOpenEndSettings(openEnd);

                return openEnd;
            }

            if (IsQuestionTypeTokenConstantSum(questionTypeToken))
            {
                var constantSum = new ConstantSumQuestion {Name = name};

                ProcessQuestionSettings(constantSum);
                constantSum.List = FinalizeList(constantSum.List, $"{ constantSum.Name }List");
                FinalizeConstantSumSettings(constantSum);

                return constantSum;
            }

            if (IsQuestionTypeTokenRanking(questionTypeToken))
            {
                var ranking = new RankingQuestion {Name = name};

                ProcessQuestionSettings(ranking);
                ranking.List = FinalizeList(ranking.List, $"{ ranking.Name }List");
                FinalizeRankingSettings(ranking);

                return ranking;
            }

            if (IsQuestionTypeTokenSemanticDiff(questionTypeToken))
            {
                var semanticDiff = new SemanticDifferentialQuestion {Name = name};

                ProcessQuestionSettings(semanticDiff);
                semanticDiff.LeftSideList = FinalizeList(semanticDiff.LeftSideList, $"{ semanticDiff.Name }LeftList");
                semanticDiff.RightSideList = FinalizeList(semanticDiff.RightSideList, $"{ semanticDiff.Name }RightList");

                // A scale list exists only if a scale list tag was seen, so it is finalized only
                // in that case. This keeps an empty list from being registered for every semantic
                // differential.
                if (semanticDiff.ScaleList != null)
                {
                    semanticDiff.ScaleList = FinalizeList(semanticDiff.ScaleList, $"{ semanticDiff.Name }ScaleList");
                }

                FinalizeSemanticDiffSettings(semanticDiff);

                return semanticDiff;
            }

            if (IsQuestionTypeTokenGrid(questionTypeToken))
            {
                var grid = new GridQuestion {Name = name};

                ProcessQuestionSettings(grid);
                grid.RowList = FinalizeList(grid.RowList, $"{ grid.Name }RowList");
                grid.ColumnList = FinalizeList(grid.ColumnList, $"{ grid.Name }ColList");
                FinalizeGridSettings(grid);

                return grid;
            }

            if (IsQuestionTypeTokenText(questionTypeToken))
            {
                var textQuestion = new TextQuestion {Name = name};

                // Text questions have no finalize step, so Required stays as whatever the tags
                // set, null included.
                ProcessQuestionSettings(textQuestion);

                return textQuestion;
            }

            if (IsQuestionTypeTokenTerminate(questionTypeToken))
            {
                // Like the other types, this one is added to the questionnaire as a question item.
                var terminate = new TerminationQuestionImportSettings {Name = name};

                ProcessQuestionSettings(terminate);
                FinalizeTerminateSettings(terminate);

                return terminate;
            }

            // If there was none, then the question type tag is invalid.
            throw new Exception(DocxReaderAlertMessages.InvalidQuestionType(name));
        }

        /// <summary>
        ///     Handles processing all the tag tokens, text, and lists which sit between question type tags and
        ///     the next question tag, and modifying the question according to them.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessQuestionSettings(Question question)
        {
            // While the current element are tag tokens or lists.
            while (_processablesQueue.Count > 0)
            {
                // Every handler below removes at least the front element. That is what lets this
                // loop end, and a new handler must do the same.
                switch (_processablesQueue[0])
                {
                    // If they are a tag token, modify the question based on the tokens contents.
                    case DocxToken token:
                        ProcessQuestionSettingsToken(question, token);

                        break;

                    // If they are text, add the text onto the end of the question text.
                    case DocxText _:
                        // Plain text that is not inside any text tag goes to the first header by
                        // default.
                        ProcessQuestionText(question);

                        break;

                    // If they are a list, add the list to the end of the question text.
                    case DocxListItem listItem:
                        ProcessQuestionSettingsListItem(question, listItem);

                        break;
                }
            }
        }

        /// <summary>
        ///     Handles processing a single tag token on the queue, and modifying the question according to it.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The token to process.</param>
        private void ProcessQuestionSettingsToken(Question question, DocxToken token)
        {
            if (IsHeader1Token(token))
            {
                ProcessHeader1Token(question);

                return;
            }

            if (IsHeader2Token(token))
            {
                ProcessHeader2Token(question);

                return;
            }

            if (IsQuestionTextToken(token))
            {
                ProcessQuestionTextToken(question);

                return;
            }

            if (IsFooterToken(token))
            {
                ProcessFooterToken(question);

                return;
            }

            if (IsCodeToken(token))
            {
                // A code tag outside any text section is handled as the start of header 1 text in
                // code mode.
                ProcessQuestionText(question);

                return;
            }

            if (IsEndCodeToken(token))
            {
                // An end code tag with no open code tag is dropped with a warning.
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.EndCodeBeforeStart(question.Name));
                _processablesQueue.RemoveAt(0);

                return;
            }

            if (IsListToken(token))
            {
                ProcessListToken(question, token);

                return;
            }

            if (IsLeftListToken(token))
            {
                ProcessLeftListToken(question, token);

                return;
            }

            if (IsRightListToken(token))
            {
                ProcessRightListToken(question, token);

                return;
            }
            
            if (IsScaleListToken(token))
            {
                ProcessScaleListToken(question, token);

                return;
            }

            if (IsRowListToken(token))
            {
                ProcessRowListToken(question, token);

                return;
            }

            if (IsColumnListToken(token))
            {
                ProcessColumnListToken(question, token);

                return;
            }

            if (IsSkipToken(token))
            {
                ProcessSkipToken(question, token);

                return;
            }

            if (IsPreSkipToken(token))
            {
                ProcessPreSkipToken(question, token);

                return;
            }

            if (IsRequiredToken(token))
            {
                ProcessRequiredToken(question);

                return;
            }

            if (IsNotRequiredToken(token))
            {
                ProcessNotRequiredToken(question);

                return;
            }

            if (IsRandomizeToken(token))
            {
                ProcessRandomizeToken(question);

                return;
            }

            if (IsRandomizeRowsToken(token))
            {
                ProcessRandomizeRowsToken(question);

                return;
            }

            if (IsRandomizeColumnsToken(token))
            {
                ProcessRandomizeColumnsToken(question);

                return;
            }

            if (IsRandomizeItemsToken(token))
            {
                ProcessRandomizeItemsToken(question);

                return;
            }

            if (IsRadioToken(token))
            {
                ProcessRadioToken(question);

                return;
            }

            if (IsCheckboxToken(token))
            {
                ProcessCheckboxToken(question);

                return;
            }
            
            if (IsDropdownToken(token))
            {
                ProcessDropdownToken(question);

                return;
            }

            if (IsNumericToken(token))
            {
                ProcessNumericToken(question);

                return;
            }

            if (IsDragToContainerToken(token))
            {
                ProcessDragToContainerToken(question);

                return;
            }

            if (IsSortVerticallyToken(token))
            {
                ProcessSortVerticallyToken(question);

                return;
            }

            if (IsSortHorizontallyToken(token))
            {
                ProcessSortHorizontallyToken(question);

                return;
            }

            if (IsSliderToken(token))
            {
                ProcessSliderToken(question);

                return;
            }

            if (IsOpenEndToken(token))
            {
                ProcessOpenEndToken(question);

                return;
            }

            if (IsMinimumToken(token))
            {
                ProcessMinimumToken(question, token);

                return;
            }
            
            if (IsMaximumToken(token))
            {
                ProcessMaximumToken(question, token);

                return;
            }

            if (IsDontKnowToken(token))
            {
                ProcessDontKnowToken(question, token);

                return;
            }

            if (IsTotalToken(token))
            {
                ProcessTotalToken(question, token);

                return;
            }

            if (IsPartialToken(token))
            {
                ProcessPartialToken(question, token);

                return;
            }

            if (IsLeftToken(token))
            {
                ProcessLeftToken(question, token);

                return;
            }

            if (IsRightToken(token))
            {
                ProcessRightToken(question, token);

                return;
            }

            if (IsDecimalsToken(token))
            {
                ProcessDecimalsToken(question);

                return;
            }

            if (IsSingleLineToken(token))
            {
                ProcessSingleLineToken(question);

                return;
            }

            if (IsMultipleLinesToken(token))
            {
                ProcessMultipleLinesToken(question);

                return;
            }

            if (IsDirectionToken(token))
            {
                ProcessDirectionToken(question, token);

                return;
            }

            if (IsQualifiedToken(token))
            {
                ProcessQualifiedToken(question);

                return;
            }

            if (IsDisqualifiedToken(token))
            {
                ProcessDisqualifiedToken(question);

                return;
            }

            if (IsLinkToken(token))
            {
                ProcessLinkToken(question, token);

                return;
            }

            // An unknown tag makes the whole question fail. ProcessQueue turns this exception into
            // a fatal alert and drops the question.
            throw new Exception(DocxReaderAlertMessages.BadToken(question.Name, token.Key));
        }
        
        /// <summary>
        ///     Handles processing a single list on the queue, and modifying the question according to it.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="listItem">The list to process.</param>
        private void ProcessQuestionSettingsListItem(Question question, DocxListItem listItem)
        {
            // Handle adding the list item to the question's list if it supports lists.
            switch (question)
            {
                case SelectQuestion select:
                    // A list item with no list tag before it is added to the question's main list.
                    AddBrasatecListItem(select.List, listItem.Text);

                    break;

                case ConstantSumQuestion constantSum:
                    AddBrasatecListItem(constantSum.List, listItem.Text);
                    
                    break;

                case RankingQuestion ranking:
                    AddBrasatecListItem(ranking.List, listItem.Text);

                    break;

                case SemanticDifferentialQuestion _:
                    // Semantic differentials and grids have more than one list, so an item outside
                    // a list tag cannot be placed. It is dropped with a warning.
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DefaultedListItemInSemanticDiff(question.Name));

                    break;

                case GridQuestion _:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DefaultedListItemInGrid(question.Name));

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DefaultedListItemInListlessQuestion(question.Name));

                    break;
            }

            // The item is always consumed, whether it was added or dropped.
            _processablesQueue.RemoveAt(0);
        }

        /// <summary>
        ///     Processes a header 1 tag and any text after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessHeader1Token(Question question)
        {
            _processablesQueue.RemoveAt(0);
            // For each text tag, the tag itself is removed first, so the text reader starts on the
            // content that follows it.
            ProcessQuestionText(question, question.Header1);
        }

        /// <summary>
        ///     Processes a header 2 tag and any text after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessHeader2Token(Question question)
        {
            _processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Header2);
        }

        /// <summary>
        ///     Processes a question text tag and any text after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessQuestionTextToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            // Tell the user that question text isn't supported for SD and grid questions
            // and define the question text as the header.
            switch (question)
            {
                // These question types have no question text field, so the text is moved into
                // header 1 rather than dropped.
                case SemanticDifferentialQuestion _:
                case GridQuestion _:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportQuestionText(question.Name));

                    ProcessQuestionText(question, question.Header1);

                    break;

                default:
                    ProcessQuestionText(question, question.QuestionText);

                    break;
            }
        }

        /// <summary>
        ///     Processes a footer tag and any text after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessFooterToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Footer);
        }

        /// <summary>
        ///     Handles processing the question text tokens, text, and lists which come after a question text
        ///     token, and adding them to the question text build of the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="stringBuilder">Which StringBuilder to add the text to. Defaults to the header one.</param>
        private void ProcessQuestionText(Question question, StringBuilder stringBuilder = null)
        {
            // Contains whether or not the loop has reached a tag or text belonging to the next tag.
            var finished = false;
            // Header 1 mode makes a following list item end the text. In the other text sections,
            // a list is written into the text as HTML.
            var headerOneMode = stringBuilder == null;

            // If no specific StringBuilder was given, set it to the header one.
            if (stringBuilder == null)
            {
                stringBuilder = question.Header1;
            }

            // While the current element is still part of question text (a code token or an implicit text
            // element).
            while (_processablesQueue.Count > 0 && !finished)
            {
                switch (_processablesQueue[0])
                {
                    // If it is a code token, process the text after it as explicit code and add it to the question text.
                    // The rest of the question text after that token must then also be explicit code and checked for
                    // alerts.
                    case DocxToken token:
                        // Any tag other than a code tag ends the text section, and that tag is
                        // left on the queue for the settings loop.
                        ProcessTokenInQuestionText(question, stringBuilder, token, ref finished);

                        break;

                    // Otherwise if it is an implicit text element, add it to the question text and check the rest of the
                    // text for alerts.
                    case DocxText _:
                        ProcessTextInQuestionText(stringBuilder);

                        break;

                    // Otherwise if it is a list element and this is the header 1 question text, add a list nested in unordered lists
                    // to the question text and check the rest of the text for alerts.
                    case DocxListItem listItem:
                        ProcessListItemInQuestionText(stringBuilder, listItem, headerOneMode, ref finished);

                        break;
                }
            }
        }

        /// <summary>
        ///     Processes a token in the question text and handles ending the loop if no more question text left.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="stringBuilder">Which StringBuilder to add the code found to.</param>
        /// <param name="token">The token to check.</param>
        /// <param name="finished">Whether or not the loop should end.</param>
        private void ProcessTokenInQuestionText(Question question, StringBuilder stringBuilder, DocxToken token, ref bool finished)
        {
            // If the token is a start code tag, consider all text immediately after the tag as explicit code, and don't
            // check it for alerts until the end tag is found.
            if (IsCodeToken(token))
            {
                // Code text is taken without paragraph tags and without formatting tags. It must
                // end at a matching end code tag, or a warning is raised.
                _processablesQueue.RemoveAt(0);
                ProcessTextInQuestionText(stringBuilder, codeMode: true);

                if (_processablesQueue.Count > 0 &&
                    _processablesQueue[0] is DocxToken token2 &&
                    IsEndCodeToken(token2))
                {
                    _processablesQueue.RemoveAt(0);
                    return;
                }

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.StartCodeWithoutEnd(question.Name));

                return;
            }

            // This element is not removed. The caller's loop stops, and the outer loop handles the
            // tag.
            finished = true;
        }

        /// <summary>
        ///     Handles processing the text elements between nested tokens of the same tag. They are cleared for
        ///     syntax errors and then added to their respective question settings.
        /// </summary>
        /// 
        /// <param name="stringBuilder">The element textual setting to process.</param>
        /// <param name="codeMode">Whether or not the text should be considered explicit HTML.</param>
        private void ProcessTextInQuestionText(StringBuilder stringBuilder, bool codeMode = false)
        {
            // Contains whether or not no paragraphs have yet been added to the StringBuilder.
            var noParagraphs = stringBuilder.Length == 0;
            // Paragraph wrapping depends on what is already in the builder, so text added by a
            // later tag in the same section keeps a consistent style.
            var startsWithP = stringBuilder.ToString().StartsWith("<p>");

            // While the processables queue is still not empty.
            while (_processablesQueue.Count > 0)
            {
                // Peek the element at the front of the queue, and check if it is still part of the question's text.
                if (!(_processablesQueue[0] is DocxText text))
                {
                    break; // If it's no longer text, stop processing the question's text.
                }

                // Blank text elements are consumed but add nothing, and they do not count as a
                // first paragraph.
                if (!string.IsNullOrWhiteSpace(text.Text))
                {
                    // If this is not the first line, make sure the previous has a paragraph.
                    if (!codeMode && !noParagraphs && !startsWithP)
                    {
                        // When a second non-blank line arrives, the earlier plain text is wrapped
                        // in a paragraph tag so that every line ends up in one. For example, the
                        // lines A then B give a paragraph with A followed by a paragraph with B.
                        var stringOfText = stringBuilder.ToString().TrimEnd();

                        stringBuilder.Clear();
                        stringBuilder.AppendLine($"<p>{ stringOfText }</p>");
                        startsWithP = true;
                    }

                    // If the text is not code, add newlines and paragraphs and clean newline code characters.
                    if (!codeMode)
                    {
                        // An empty line is added between paragraphs. It is skipped before the
                        // first line, so there is no leading blank line.
                        if (!noParagraphs)
                        {
                            stringBuilder.AppendLine();
                        }

                        if (startsWithP)
                        {
                            stringBuilder.AppendLine($"<p>{ text.Text }</p>");
                        }
                        else
                        {
                            stringBuilder.AppendLine(text.Text);
                        }
                    }
                    else
                    {
                        // if the text is code (e.g. JavaScript), don't add any newlines or paragraphs and
                        // remove any instances of bold, italic, or underline text.
                        stringBuilder.AppendLine(RemoveHtmlTagsInText(text.Text));
                    }

                    noParagraphs = false;
                }

                // Remove the element from the queue.
                _processablesQueue.RemoveAt(0);
            }
        }

        /// <summary>
        ///     Handles processing the list elements between nested question text tokens. Each list is put
        ///     into a series of list tags cleared for syntax errors and then added to question's text.
        /// </summary>
        /// 
        /// <param name="stringBuilder">The element textual setting to process.</param>
        /// <param name="listItem">The first element in the list.</param>
        /// <param name="implicitText">Contains whether or not the first element in the list was implicit text.</param>
        /// <param name="finished">Whether or not the loop should end.</param>
        private void ProcessListItemInQuestionText(StringBuilder stringBuilder, DocxListItem listItem, bool implicitText, ref bool finished)
        {
            // If it's implicit text.
            if (implicitText)
            {
                // Consider the question to have no more question text.
                finished = true;
            }
            else
            {
                // These lookups assume the numbering part exists and defines this numbering id and
                // level. If one is missing, a null dereference fails the whole question, and
                // ProcessQueue reports it as a fatal alert.
                var abstractId = (int) _numbering.Elements<NumberingInstance>()
                    .SingleOrDefault(i => (int)i.NumberID == listItem.NumberingId)
                    .AbstractNumId.Val;
                
                var numberFormat = (DocumentFormat.OpenXml.Wordprocessing.NumberFormatValues)
                    _numbering.Elements<AbstractNum>()
                        .SingleOrDefault(i => (int)i.AbstractNumberId == abstractId)
                        .Elements<Level>()
                        .Where(l => (int)l.LevelIndex == listItem.LevelIndex)
                        .FirstOrDefault()
                        .NumberingFormat.Val;

                // Start an ordered or unordered list, ordered if the tag value is a decimal number.
                stringBuilder.AppendLine(numberFormat == DocumentFormat.OpenXml.Wordprocessing.NumberFormatValues.Decimal ? "<ol>" : "<ul>");

                // While there are still lists in the probable queue.
                while (_processablesQueue.Count > 0)
                {
                    // Only consecutive items with the same numbering id go in this HTML list. An
                    // item from a different list ends it, and it starts a new list on the next
                    // pass through the loop.
                    if (_processablesQueue[0] is DocxListItem listItem2 && listItem2.NumberingId == listItem.NumberingId)
                    {
                        // Add the list tag as a list item in an HTML list.
                        stringBuilder.AppendLine($"\t<li>{ listItem2.Text }</li>");

                        // Remove the list from the queue.
                        _processablesQueue.RemoveAt(0);
                    }
                    else
                    {
                        break;
                    }
                }

                // End the HTML list.
                stringBuilder.AppendLine(numberFormat == DocumentFormat.OpenXml.Wordprocessing.NumberFormatValues.Decimal ? "</ol>" : "</ul>");
            }
        }

        /// <summary>
        ///     Processes a list tag, any text or lists after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The list tag.</param>
        private void ProcessListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case SelectQuestion select:
                    ProcessListItems(select.List, token.Value);

                    break;

                case ConstantSumQuestion constantSum:
                    ProcessListItems(constantSum.List, token.Value);

                    break;

                case RankingQuestion ranking:
                    ProcessListItems(ranking.List, token.Value);
                    
                    break;

                // Settings loops rely on the tag being consumed, so list tags that do not apply
                // are still run through here. Their items go into a throwaway list and are lost,
                // and a fatal alert is raised.
                case SemanticDifferentialQuestion semanticDiff:
                    ProcessListItems(new BrasatecList(), null);
                    AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.SemanticDiffDoesNotSupportList(semanticDiff.Name));

                    break;

                case GridQuestion grid:
                    ProcessListItems(new BrasatecList(), null);
                    AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.GridDoesNotSupportList(grid.Name));

                    break;

                default:
                    ProcessListItems(new BrasatecList(), null);
                    AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportList(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a left side list tag, any text or lists after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The list tag.</param>
        private void ProcessLeftListToken(Question question, DocxToken token)
        {
            if (question is SemanticDifferentialQuestion semanticDiff)
            {
                ProcessListItems(semanticDiff.LeftSideList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList(), null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportLeftList(question.Name));
            }
        }

        /// <summary>
        ///     Processes a right side list tag, any text or lists after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The list tag.</param>
        private void ProcessRightListToken(Question question, DocxToken token)
        {
            if (question is SemanticDifferentialQuestion semanticDiff)
            {
                ProcessListItems(semanticDiff.RightSideList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList(), null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportRightList(question.Name));
            }
        }

        /// <summary>
        ///     Processes a scale list tag, any text or lists after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The list tag.</param>
        private void ProcessScaleListToken(Question question, DocxToken token)
        {
            if (question is SemanticDifferentialQuestion semanticDiff)
            {
                // The scale list starts out null, and it is created only when a scale list tag
                // appears.
                if (semanticDiff.ScaleList == null)
                {
                    semanticDiff.ScaleList = new BrasatecList();
                }

                ProcessListItems(semanticDiff.ScaleList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList(), null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportScaleList(question.Name));
            }
        }

        /// <summary>
        ///     Processes a list of rows tag, any text or lists after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The list tag.</param>
        private void ProcessRowListToken(Question question, DocxToken token)
        {
            if (question is GridQuestion grid)
            {
                ProcessListItems(grid.RowList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList(), null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportRowList(question.Name));
            }
        }

        /// <summary>
        ///     Processes a list of columns tag, any text or lists after it, and adds it to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The list tag.</param>
        private void ProcessColumnListToken(Question question, DocxToken token)
        {
            if (question is GridQuestion grid)
            {
                ProcessListItems(grid.ColumnList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList(), null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportColumnList(question.Name));
            }
        }

        /// <summary>
        ///     Handles processing the list elements that sit between list tag tokens.
        /// </summary>
        /// 
        /// <param name="list">The list setting to modify.</param>
        private void ProcessListItems(BrasatecList list, string name)
        {
            // Consume the list tag.
            _processablesQueue.RemoveAt(0);
            // The list name comes from the tag's value and may be empty. FinalizeList later
            // replaces an empty or invalid name with a default one.
            list.Name = name;

            // Contains whether or not the loop has reached a tag or text belonging to the next tag.
            var finished = false;

            // While the current element is still part of the list.
            while (_processablesQueue.Count > 0 && !finished)
            {
                switch (_processablesQueue[0])
                {
                    // If the element is a list item, add it to the list.
                    case DocxListItem listItem:
                        AddBrasatecListItem(list, listItem.Text);

                        // Remove the element from the queue.
                        _processablesQueue.RemoveAt(0);

                        break;

                    // Otherwise, consider the question as having reached the end of the current list
                    case DocxToken _:
                    case DocxText _:
                        // Text or a tag ends the list. That element stays on the queue for the
                        // settings loop.
                        finished = true;

                        break;
                }
            }
        }
    
        /// <summary>
        ///     Adds an item to a list, and checks it for 'Other specify' and 'Exclusive'.
        /// </summary>
        /// 
        /// <param name="list">The list in which to add an item to.</param>
        /// <param name="text">The item to add.</param>
        private void AddBrasatecListItem(BrasatecList list, string text)
        {
            // The markers are removed from the item text, so the stored text does not contain
            // them.
            var isOtherSpecify = HasOtherSpecifyToken(ref text);
            var isExclusive = HasExclusiveToken(ref text);

            list.Items.Add(new ListItem(text, isOtherSpecify, isExclusive));
        }

        /// <summary>
        ///     Gives a list a valid and unused name if it doesn't already have one. Also processes whether or not to 
        ///     reuse an existing list.
        /// </summary>
        /// <param name="list">The list to validate name against.</param>
        /// <param name="defaultName">The list to validate name against.</param>
        /// 
        /// <returns>The list reference.</returns>
        private BrasatecList FinalizeList(BrasatecList list, string defaultName)
        {
            if (!string.IsNullOrEmpty(list.Name))
            {
                // A list with a name is reused in two cases: when this exact list object is
                // already registered, or when it has no items and a registered list already has
                // its name. So a named list tag with no items points to a list defined earlier.
                if (_brasatecLists.Where(l => l == list).Count() > 0 || (_brasatecLists.Where(l => l.Name == list.Name).Count() > 0 && list.Items.Count == 0))
                {
                    // When a list name is used twice and both lists have items, the second one
                    // does not reach this branch. It gets a new unique name further down instead.
                    list = _brasatecLists.Where(l => l.Name == list.Name).FirstOrDefault();

                    return list;
                }
            }

            var name = list.Name;

            // An invalid name given in the document is replaced by the default name. For example,
            // Q1 with no list name gets Q1List.
            if (string.IsNullOrEmpty(name) || !IsValidName(list.Name))
            {
                name = defaultName;
            }

            name = GetValidAndUniqueName(name);

            // A warning is raised only when a name given in the document was changed. Default
            // names that get a number added are changed without any warning.
            if (!string.IsNullOrEmpty(list.Name) && list.Name != name)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.InvalidOrRepeatListName(list.Name, name));
            }

            list.Name = name;

            _brasatecLists.Add(list);

            return list;
        }

        /// <summary>
        ///     Processes a post skip tag, and adds the skip it contains to the question's skips list.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The skip tag.</param>
        private void ProcessSkipToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            // Terminate questions take no skips, but the skip tag has already been consumed, so it
            // is simply ignored.
            if (question is TerminationQuestionImportSettings)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSkip(question.Name));

                return;
            }

            ProcessSkip(question, SkipType.PostSkip, token.Value);
        }

        /// <summary>
        ///     Processes a pre skip tag, and adds the skip it contains to the question's skips list.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The skip tag.</param>
        private void ProcessPreSkipToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            if (question is TerminationQuestionImportSettings)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSkip(question.Name));

                return;
            }

            ProcessSkip(question, SkipType.PreSkip, token.Value);
        }
        
        /// <summary>
        ///     Adds a skip to the question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="type">The type of the skip.</param>
        /// <param name="tokenValue">The skip to add.</param>
        private void ProcessSkip(Question question, SkipType type, string tokenValue)
        {
            var skip = GetSkip(type, tokenValue);

            if (skip != null)
            {
                question.Skips.Add(skip);
            }
            else
            {
                // A skip value that does not match any known form is dropped with a warning naming
                // that value.
                var message = type == SkipType.PostSkip ?
                    DocxReaderAlertMessages.InvalidSkip(question.Name, tokenValue) :
                    DocxReaderAlertMessages.InvalidPreSkip(question.Name, tokenValue);

                AddAlert(ErrorQueryResultType.Warning, message);
            }
        }

        /// <summary>
        ///     Processes a required tag and sets the question's required value to true.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessRequiredToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            // Text and terminate questions cannot carry a required setting.
            if (question is SelectQuestion || 
                question is NumericQuestion ||
                question is OpenEndQuestion ||
                question is ConstantSumQuestion ||
                question is RankingQuestion ||
                question is SemanticDifferentialQuestion ||
                question is GridQuestion)
            {
                // When a question is marked both required and not required, the last tag wins, and
                // the conflict is reported.
                CheckForOverwriting(question.Required, true, DocxReaderAlertMessages.OverwrittenRequired(question.Name));
                question.Required = true;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRequire(question.Name));
            }
        }
        
        /// <summary>
        ///     Processes a not required tag and sets the question's required value to false.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessNotRequiredToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            // Check the question type to ensure it's supported.
            if (question is SelectQuestion || 
                question is NumericQuestion ||
                question is OpenEndQuestion ||
                question is ConstantSumQuestion ||
                question is RankingQuestion ||
                question is SemanticDifferentialQuestion ||
                question is GridQuestion)
            {
                // The overwrite check only works because Required is nullable with a default of
                // null. The first tag is therefore never treated as an overwrite, even when it
                // sets false.
                CheckForOverwriting(question.Required, false, DocxReaderAlertMessages.OverwrittenRequired(question.Name));
                question.Required = false;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportNotRequire(question.Name));
            }
        }
        
        /// <summary>
        ///     Processes a randomize tag and sets the question's randomization value to true.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessRandomizeToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case SelectQuestion select:
                    select.Randomize = true;
                    
                    break;

                case ConstantSumQuestion constantSum:
                    constantSum.Randomize = true;

                    break;
                
                case RankingQuestion ranking:
                    ranking.Randomize = true;
                    
                    break;
                
                case SemanticDifferentialQuestion semanticDiff:
                    // On a semantic differential, a plain randomize tag is applied to the rows,
                    // with a warning saying so.
                    semanticDiff.RandomizeRows = true;
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.SemanticDiffDoesNotSupportRandomize(question.Name));

                    break;
                
                case GridQuestion _:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.GridDoesNotSupportRandomize(question.Name));

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomize(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a randomize rows tag and sets the question's randomization value to true.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessRandomizeRowsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff:
                    semanticDiff.RandomizeRows = true;
                    
                    break;

                case GridQuestion grid:
                    grid.RandomizeRows = true;

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeRows(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a randomize columns tag and sets the question's randomization value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessRandomizeColumnsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff:
                    // None is the default for columns, so only a second randomize column or
                    // item tag that differs from the first is reported.
                    CheckForOverwriting(semanticDiff.RandomizeColumns,
                        SemanticDifferentialColumnRandomization.Columns,
                        DocxReaderAlertMessages.OverwrittenRandomizationSemanticDiff(question.Name),
                        SemanticDifferentialColumnRandomization.None);

                    semanticDiff.RandomizeColumns = SemanticDifferentialColumnRandomization.Columns;

                    break;

                case GridQuestion grid:
                    grid.RandomizeColumns = true;

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeColumns(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a randomize items tag and sets the question's randomization value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessRandomizeItemsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            if (question is SemanticDifferentialQuestion semanticDiff)
            {
                CheckForOverwriting(semanticDiff.RandomizeColumns,
                    SemanticDifferentialColumnRandomization.IndividualItems,
                    DocxReaderAlertMessages.OverwrittenRandomizationSemanticDiff(question.Name),
                    SemanticDifferentialColumnRandomization.None);

                semanticDiff.RandomizeColumns = SemanticDifferentialColumnRandomization.IndividualItems;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeItems(question.Name));
            }
        }

        /// <summary>
        ///     Processes a radio button tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessRadioToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case SelectQuestion select:
                    CheckForOverwriting(select.Type, SelectInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name));

                    select.Type = SelectInputType.RadioButton;

                    break;

                case SemanticDifferentialQuestion semanticDifferential:
                    CheckForOverwriting(semanticDifferential.Type,
                        SemanticDifferentialInputType.RadioButton,
                        DocxReaderAlertMessages.OverwrittenInputTypeSemanticDiff(question.Name));

                    semanticDifferential.Type = SemanticDifferentialInputType.RadioButton;

                    break;

                case GridQuestion grid:
                    CheckForOverwriting(grid.Type, GridInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name));

                    grid.Type = GridInputType.RadioButton;

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a checkbox tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessCheckboxToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case SelectQuestion select:
                    CheckForOverwriting(select.Type, SelectInputType.Checkbox, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name));

                    select.Type = SelectInputType.Checkbox;

                    break;

                case GridQuestion grid:
                    CheckForOverwriting(grid.Type, GridInputType.Checkbox, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name));

                    grid.Type = GridInputType.Checkbox;

                    break;

                default:
                    // This uses the radio message for any question type that is not supported.
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a dropdown tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessDropdownToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case SelectQuestion select:
                    CheckForOverwriting(select.Type, SelectInputType.Dropdown, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name));

                    select.Type = SelectInputType.Dropdown;

                    break;

                case RankingQuestion ranking:
                    CheckForOverwriting(ranking.Type,
                        RankingInputType.Dropdown,
                        DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name));

                    ranking.Type = RankingInputType.Dropdown;

                    break;

                default:
                    // Dropdown tags on unsupported types also report using the radio message.
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a numeric element tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessNumericToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case RankingQuestion ranking:
                    CheckForOverwriting(ranking.Type, RankingInputType.Numeric, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name));

                    ranking.Type = RankingInputType.Numeric;

                    break;

                case GridQuestion grid:
                    CheckForOverwriting(grid.Type, GridInputType.Numeric, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name));

                    grid.Type = GridInputType.Numeric;

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportNumeric(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a drag to container tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessDragToContainerToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            if (question is RankingQuestion rankingQuestion)
            {
                CheckForOverwriting(rankingQuestion.Type, RankingInputType.DragToContainer, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name));

                rankingQuestion.Type = RankingInputType.DragToContainer;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDragToContainer(question.Name));
            }
        }
        
        /// <summary>
        ///     Processes a vertical sortable tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessSortVerticallyToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            if (question is RankingQuestion rankingQuestion)
            {
                CheckForOverwriting(rankingQuestion.Type, RankingInputType.SortVertically, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name));

                rankingQuestion.Type = RankingInputType.SortVertically;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSortVertically(question.Name));
            }
        }

        /// <summary>
        ///     Processes a horizontal sortable tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessSortHorizontallyToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            if (question is RankingQuestion rankingQuestion)
            {
                CheckForOverwriting(rankingQuestion.Type, RankingInputType.SortHorizontally, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name));

                rankingQuestion.Type = RankingInputType.SortHorizontally;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSortHorizontally(question.Name));
            }
        }
        
        /// <summary>
        ///     Processes a slider tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessSliderToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            if (question is SemanticDifferentialQuestion semanticDifferential)
            {
                CheckForOverwriting(semanticDifferential.Type, SemanticDifferentialInputType.Slider, DocxReaderAlertMessages.OverwrittenInputTypeSemanticDiff(question.Name));
                
                semanticDifferential.Type = SemanticDifferentialInputType.Slider;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSlider(question.Name));
            }
        }
        
        /// <summary>
        ///     Processes an open-end tag and sets the question's input type value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessOpenEndToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            
            if (question is GridQuestion grid)
            {
                CheckForOverwriting(grid.Type, GridInputType.OpenEnd, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name));

                grid.Type = GridInputType.OpenEnd;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportOpenEnd(question.Name));
            }
        }

        /// <summary>
        ///     Processes a direction tag and sets the question's direction value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The direction tag.</param>
        private void ProcessDirectionToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            if (question is GridQuestion grid)
            {
                if (IsDirectionTokenRows(token))
                {
                    CheckForOverwriting(grid.Direction, GridDirection.Rows, DocxReaderAlertMessages.OverwrittenDirection(question.Name));

                    grid.Direction = GridDirection.Rows;
                }
                else if (IsDirectionTokenColumns(token))
                {
                    CheckForOverwriting(grid.Direction, GridDirection.Columns, DocxReaderAlertMessages.OverwrittenDirection(question.Name));

                    grid.Direction = GridDirection.Columns;
                }
                else
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.InvalidDirection(question.Name));
                }
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDirection(question.Name));
            }
        }

        /// <summary>
        ///     Processes a minimum tag and sets the questions minimum value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The minimum tag.</param>
        private void ProcessMinimumToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case SelectQuestion select:
                    // Select, open-end and ranking questions store whole-number bounds. Numeric
                    // and grid questions store decimal bounds.
                    select.Minimum = ProcessMinimumTokenIntegerHelper(question, token, select.Minimum);

                    break;

                case NumericQuestion numeric:
                    numeric.Minimum = ProcessMinimumTokenDoubleHelper(question, token, numeric.Minimum);
                    
                    break;

                case OpenEndQuestion openEnd:
                    openEnd.Minimum = ProcessMinimumTokenIntegerHelper(question, token, openEnd.Minimum);

                    break;

                case RankingQuestion ranking:
                    ranking.Minimum = ProcessMinimumTokenIntegerHelper(question, token, ranking.Minimum);

                    break;

                case GridQuestion grid:
                    grid.Minimum = ProcessMinimumTokenDoubleHelper(question, token, grid.Minimum);

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportMinimum(question.Name));

                    break;
            }
        }

        /// <summary>
        ///     Handles processing a minimum tag in a question that stores minimum as whole numbers.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The minimum tag.</param>
        /// <param name="currentValue">The question's current minimum value.</param>
        /// 
        /// <returns>The question's new minimum value.</returns>
        private int? ProcessMinimumTokenIntegerHelper(Question question, DocxToken token, int? currentValue)
        {
            var minimum = ProcessIntegerFromTokenValue(token,
                DocxReaderAlertMessages.MinimumNotInteger(question.Name),
                DocxReaderAlertMessages.MinimumVeryLow(question.Name),
                DocxReaderAlertMessages.MinimumVeryHigh(question.Name));

            // If the value cannot be parsed it comes back null. The value already set is then
            // kept, though the overwrite check may still warn.
            CheckForOverwriting(currentValue, minimum, DocxReaderAlertMessages.OverwrittenMinimum(question.Name));

            // A value that cannot be parsed keeps the value already set, and a warning has already
            // been raised for it.
            return minimum ?? currentValue;
        }

        /// <summary>
        ///     Handles processing a minimum tag in a question that stores minimum as decimal numbers.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The minimum tag.</param>
        /// <param name="currentValue">The question's current minimum value.</param>
        /// 
        /// <returns>The question's new minimum value.</returns>
        private double? ProcessMinimumTokenDoubleHelper(Question question, DocxToken token, double? currentValue)
        {
            var minimum = ProcessDoubleFromTokenValue(token,
                DocxReaderAlertMessages.MinimumNotNumber(question.Name),
                DocxReaderAlertMessages.MinimumVeryLow(question.Name),
                DocxReaderAlertMessages.MinimumVeryHigh(question.Name));

            CheckForOverwriting(currentValue, minimum, DocxReaderAlertMessages.OverwrittenMinimum(question.Name));

            return minimum ?? currentValue;
        }
        
        /// <summary>
        ///     Processes a maximum tag and sets the questions maximum value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The maximum tag.</param>
        private void ProcessMaximumToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            
            switch (question)
            {
                case SelectQuestion select:
                    select.Maximum = ProcessMaximumTokenIntegerHelper(question, token, select.Maximum);

                    break;

                case NumericQuestion numeric:
                    numeric.Maximum = ProcessMaximumTokenDoubleHelper(question, token, numeric.Maximum);

                    break;

                case OpenEndQuestion openEnd:
                    openEnd.Maximum = ProcessMaximumTokenIntegerHelper(question, token, openEnd.Maximum);

                    break;

                case RankingQuestion ranking:
                    ranking.Maximum = ProcessMaximumTokenIntegerHelper(question, token, ranking.Maximum);

                    break;

                case GridQuestion grid:
                    grid.Maximum = ProcessMaximumTokenDoubleHelper(question, token, grid.Maximum);
                    
                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportMaximum(question.Name));

                    break;
            }
        }

        /// <summary>
        ///     Handles processing a maximum tag in a question that stores maximum as whole numbers.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The maximum tag.</param>
        /// <param name="currentValue">The question's current maximum value.</param>
        /// 
        /// <returns>The question's new maximum value.</returns>
        private int? ProcessMaximumTokenIntegerHelper(Question question, DocxToken token, int? currentValue)
        {
            var maximum = ProcessIntegerFromTokenValue(token,
                DocxReaderAlertMessages.MaximumNotInteger(question.Name),
                DocxReaderAlertMessages.MaximumVeryLow(question.Name),
                DocxReaderAlertMessages.MaximumVeryHigh(question.Name));

            CheckForOverwriting(currentValue, maximum, DocxReaderAlertMessages.OverwrittenMaximum(question.Name));

            return maximum ?? currentValue;
        }

        /// <summary>
        ///     Handles processing a maximum tag in a question that stores maximum as decimal numbers.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The maximum tag.</param>
        /// <param name="currentValue">The question's current maximum value.</param>
        /// 
        /// <returns>The question's new maximum value.</returns>
        private double? ProcessMaximumTokenDoubleHelper(Question question, DocxToken token, double? currentValue)
        {
            var maximum = ProcessDoubleFromTokenValue(token,
                DocxReaderAlertMessages.MaximumNotNumber(question.Name),
                DocxReaderAlertMessages.MaximumVeryLow(question.Name),
                DocxReaderAlertMessages.MaximumVeryHigh(question.Name));

            CheckForOverwriting(currentValue, maximum, DocxReaderAlertMessages.OverwrittenMaximum(question.Name));

            return maximum ?? currentValue;
        }

        /// <summary>
        ///     Processes a don't know tag and sets the questions don't know value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The don't know tag.</param>
        private void ProcessDontKnowToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case NumericQuestion numeric:
                    numeric.DontKnow = ProcessDontKnowTokenHelper(question, token, numeric.DontKnow);
                    
                    break;

                case GridQuestion grid:
                    grid.DontKnow = ProcessDontKnowTokenHelper(question, token, grid.DontKnow);

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDontKnow(question.Name));

                    break;
            }
        }

        /// <summary>
        ///     Handles processing a don't know value in a specific question.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The don't know tag.</param>
        /// <param name="currentValue">The question's current don't know value.</param>
        /// 
        /// <returns>The question's new don't know value.</returns>
        private double? ProcessDontKnowTokenHelper(Question question, DocxToken token, double? currentValue)
        {
            var dontKnow = ProcessDoubleFromTokenValue(token,
                DocxReaderAlertMessages.DontKnowNotNumber(question.Name),
                DocxReaderAlertMessages.DontKnowVeryLow(question.Name),
                DocxReaderAlertMessages.DontKnowVeryHigh(question.Name));

            CheckForOverwriting(currentValue, dontKnow, DocxReaderAlertMessages.OverwrittenDontKnow(question.Name));

            return dontKnow ?? currentValue;
        }
        
        /// <summary>
        ///     Processes a total tag and sets the questions total value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The total tag.</param>
        private void ProcessTotalToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            if (question is ConstantSumQuestion constantSum)
            {
                var total = ProcessDoubleFromTokenValue(token,
                    DocxReaderAlertMessages.TotalNotNumber(question.Name),
                    DocxReaderAlertMessages.TotalVeryLow(question.Name),
                    DocxReaderAlertMessages.TotalVeryHigh(question.Name));

                CheckForOverwriting(constantSum.Total, total, DocxReaderAlertMessages.OverwrittenTotal(question.Name));

                constantSum.Total = total ?? constantSum.Total;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportTotal(question.Name));
            }
        }

        /// <summary>
        ///     Processes a partial tag and sets the questions partial value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The partial tag.</param>
        private void ProcessPartialToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            // Processes the partial tag based on sub-question type.
            if (question is RankingQuestion ranking)
            {
                var partial = ProcessIntegerFromTokenValue(token,
                    DocxReaderAlertMessages.PartialNotInteger(question.Name),
                    DocxReaderAlertMessages.PartialVeryLow(question.Name),
                    DocxReaderAlertMessages.PartialVeryHigh(question.Name));

                CheckForOverwriting(ranking.Partial, partial, DocxReaderAlertMessages.OverwrittenPartial(question.Name));

                ranking.Partial = partial ?? ranking.Partial;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportPartial(question.Name));
            }
        }

        /// <summary>
        ///     Processes a left tag and sets the questions left value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The left tag.</param>
        private void ProcessLeftToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            if (question is SemanticDifferentialQuestion semanticDiff)
            {
                var left = ProcessIntegerFromTokenValue(token,
                    DocxReaderAlertMessages.LeftNotInteger(question.Name),
                    DocxReaderAlertMessages.LeftVeryLow(question.Name),
                    DocxReaderAlertMessages.LeftVeryHigh(question.Name));

                CheckForOverwriting(semanticDiff.Left, left, DocxReaderAlertMessages.OverwrittenLeft(question.Name));

                semanticDiff.Left = left ?? semanticDiff.Left;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportLeft(question.Name));
            }
        }

        /// <summary>
        ///     Processes a right tag and sets the questions right value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The right tag.</param>
        private void ProcessRightToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            if (question is SemanticDifferentialQuestion semanticDifferential)
            {
                var right = ProcessIntegerFromTokenValue(token,
                    DocxReaderAlertMessages.RightNotInteger(question.Name),
                    DocxReaderAlertMessages.RightVeryLow(question.Name),
                    DocxReaderAlertMessages.RightVeryHigh(question.Name));

                CheckForOverwriting(semanticDifferential.Right, right, DocxReaderAlertMessages.OverwrittenRight(question.Name));

                semanticDifferential.Right = right ?? semanticDifferential.Right;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRight(question.Name));
            }
        }

        /// <summary>
        ///     Attempts to parse an integer from a token value, and reports warning alerts indicating it was not a valid integer and
        ///     limits it to valid values if it is outside valid range.
        /// </summary>
        /// 
        /// <param name="token">The token containing the value.</param>
        /// <param name="unparseableAlert">The warning message if the value is unparsable.</param>
        /// <param name="veryLowAlert">The warning message if the value is too low.</param>
        /// <param name="veryHighAlert">The warning message if the value is too high.</param>
        /// 
        /// <returns>The parsed minimum value, or null if it was not a valid minimum.</returns>
        private int? ProcessIntegerFromTokenValue(DocxToken token, string unparseableAlert, string veryLowAlert, string veryHighAlert)
        {
            // Parsing uses the current culture. A value such as 1,5 may therefore be read
            // differently on different machines.
            if (!int.TryParse(token.Value, out var valueNumber))
            {
                AddAlert(ErrorQueryResultType.Warning, unparseableAlert);

                return null;
            }

            // Values are limited to the range from -99,999,999 to 999,999,999. For example,
            // 2,000,000,000 becomes 999,999,999 and a warning is raised.
            if (valueNumber < -99_999_999)
            {
                AddAlert(ErrorQueryResultType.Warning, veryLowAlert);

                valueNumber = -99_999_999;
            }
            else if (valueNumber > 999_999_999)
            {
                AddAlert(ErrorQueryResultType.Warning, veryHighAlert);

                valueNumber = 999_999_999;
            }

            return valueNumber;
        }

        /// <summary>
        ///     Attempts to parse a double from a token value, and reports warning alerts indicating it was not a valid number and
        ///     limits it to valid values if it is outside valid range.
        /// </summary>
        /// 
        /// <param name="token">The token containing the value.</param>
        /// <param name="unparseableAlert">The warning message if the value is unparsable.</param>
        /// <param name="veryLowAlert">The warning message if the value is too low.</param>
        /// <param name="veryHighAlert">The warning message if the value is too high.</param>
        /// 
        /// <returns>The parsed minimum value, or null if it was not a valid minimum.</returns>
        private double? ProcessDoubleFromTokenValue(DocxToken token, string unparseableAlert, string veryLowAlert, string veryHighAlert)
        {
            // The same range limits apply to doubles. Fractions are kept here, and rounding is
            // left to the finalize step for each question type.
            if (!double.TryParse(token.Value, out var valueNumber))
            {
                AddAlert(ErrorQueryResultType.Warning, unparseableAlert);

                return null;
            }

            if (valueNumber < -99_999_999)
            {
                AddAlert(ErrorQueryResultType.Warning, veryLowAlert);

                valueNumber = -99_999_999;
            }
            else if (valueNumber > 999_999_999)
            {
                AddAlert(ErrorQueryResultType.Warning, veryHighAlert);

                valueNumber = 999_999_999;
            }

            return valueNumber;
        }
        
        /// <summary>
        ///     Processes a decimals tag and sets the question's decimal setting value to true.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessDecimalsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case NumericQuestion numeric:
                    numeric.AllowDecimals = true;

                    break;

                case ConstantSumQuestion constantSum:
                    constantSum.AllowDecimals = true;

                    break;

                case GridQuestion grid:
                    grid.AllowDecimals = true;

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDecimals(question.Name));

                    break;
            }
        }

        /// <summary>
        ///     Processes a single line tag and sets the question's multiple lines setting value to false.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessSingleLineToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case OpenEndQuestion openEnd:
                    // This tag shares the open-end input type overwrite message with grids.
                    CheckForOverwriting(openEnd.MultipleLines, false, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));

                    openEnd.MultipleLines = false;

                    break;

                case GridQuestion grid:
                    CheckForOverwriting(grid.MultipleLines, false, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));

                    grid.MultipleLines = false;

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSingleLine(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a multiple lines tag and sets the question's multiple lines setting value to true.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessMultipleLinesToken(Question question)
        {
            _processablesQueue.RemoveAt(0);

            switch (question)
            {
                case OpenEndQuestion openEnd:
                    CheckForOverwriting(openEnd.MultipleLines, true, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));

                    openEnd.MultipleLines = true;

                    break;

                case GridQuestion grid:
                    CheckForOverwriting(grid.MultipleLines, true, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));

                    grid.MultipleLines = true;

                    break;

                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportMultipleLines(question.Name));

                    break;
            }
        }
        
        /// <summary>
        ///     Processes a qualified tag and sets the question's qualified value to true.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessQualifiedToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            
            // Processes the qualified tag based on the question type.
            if (question is TerminationQuestionImportSettings terminateQuestion)
            {
                CheckForOverwriting(terminateQuestion.Qualified, true, DocxReaderAlertMessages.OverwrittenQualified(question.Name));

                terminateQuestion.Qualified = true;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportQualified(question.Name));
            }
        }
        
        /// <summary>
        ///     Processes a disqualified tag and sets the question's qualified value to false.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        private void ProcessDisqualifiedToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            
            // Processes the qualified tag based on the question type.
            if (question is TerminationQuestionImportSettings terminateQuestion)
            {
                CheckForOverwriting(terminateQuestion.Qualified, false, DocxReaderAlertMessages.OverwrittenQualified(question.Name));

                terminateQuestion.Qualified = false;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDisqualified(question.Name));
            }
        }

        /// <summary>
        ///     Processes a link tag and sets the question's url setting value.
        /// </summary>
        /// 
        /// <param name="question">The question to modify.</param>
        /// <param name="token">The link token.</param>
        private void ProcessLinkToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);

            // Process the link tag based on the question type.
            if (question is TerminationQuestionImportSettings terminateQuestion)
            {
                // The overwrite check compares against a null default, so only a second link with
                // a different value is reported.
                CheckForOverwriting(terminateQuestion.Url, token.Value, DocxReaderAlertMessages.OverwrittenLink(question.Name));

                terminateQuestion.Url = token.Value;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportLink(question.Name));
            }
        }

        /// <summary>
        ///     Checks if the current value of a question's specific setting represents
        ///     an overwriting of the default value, and reports an alert if appropriate.
        /// </summary>
        /// 
        /// <param name="currentValue">The current value provided for the setting.</param>
        /// <param name="newValue">The new value provided for the setting.</param>
        /// <param name="alertMessage">The warning message if an overwriting occurred.</param>
        /// <param name="defaultValue">The initial value.</param>
        private void CheckForOverwriting<T>(T currentValue, T newValue, string alertMessage, T defaultValue = default)
        {
            // A warning is raised only when a value other than the default was already set and the
            // new value is different. Repeating the same tag, or replacing the default, is not
            // reported.
            if (!EqualityComparer<T>.Default.Equals(currentValue, defaultValue) &&
                !EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                AddAlert(ErrorQueryResultType.Warning, alertMessage);
            }
        }

        /// <summary>
        ///     Applies settings defaults to a select question and reports erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="select">The select question to finalize.</param>
        private void FinalizeSelectQuestionSettings(SelectQuestion select)
        {
            if (select.Type == SelectInputType.Undefined)
            {
                // Select questions default to radio buttons.
                select.Type = SelectInputType.RadioButton;
            }

            // Only checkbox selects accept bounds, and they must lie between 0 and the number of
            // items. For example, with 5 items, a minimum of 6 is dropped.
            if (select.Type == SelectInputType.Checkbox)
            {
                // Required is not defaulted for checkbox selects. If it was set, a warning is
                // raised, but the value is kept.
                if (select.Required != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.CheckboxDoesNotSupportRequire(select.Name));
                }

                if (select.Minimum != null)
                {
                    if (select.Maximum == null)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumMissing(select.Name));
                    }

                    if (select.Minimum.Value < 0)
                    {
                        select.Minimum = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumNegative(select.Name));
                    }
                    else if (select.Minimum.Value > select.List.Items.Count)
                    {
                        select.Minimum = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumTooGreat(select.Name));
                    }
                }

                if (select.Maximum != null)
                {
                    if (select.Minimum == null)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumMissing(select.Name));
                    }

                    if (select.Maximum.Value < 0)
                    {
                        select.Maximum = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumNegative(select.Name));
                    }
                    else if (select.Maximum.Value > select.List.Items.Count)
                    {
                        select.Maximum = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumTooGreat(select.Name));
                    }
                }
                
                // If the minimum is greater than the maximum after the checks above, both are
                // dropped together.
                if (select.Minimum != null && select.Maximum != null && select.Minimum.Value > select.Maximum.Value)
                {
                    select.Minimum = null;
                    select.Maximum = null;

                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(select.Name));
                }
            }
            else
            {
                // Radio and dropdown selects default to required, and their bounds are reported as
                // unused but kept.
                SetDefaultRequireResponse(select);

                if (select.Minimum != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumIncompatible(select.Name));
                }

                if (select.Maximum != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumIncompatible(select.Name));
                }
            }
        }
        
        /// <summary>
        ///     Applies settings defaults to a numeric question and reports erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="numeric">The numeric question to finalize.</param>
        private void FinalizeNumericQuestionSettings(NumericQuestion numeric)
        {
            SetDefaultRequireResponse(numeric);

            if (numeric.Minimum == null)
            {
                // Numeric bounds default to 0 and 100.
                numeric.Minimum = 0;
            }

            if (numeric.Maximum == null)
            {
                numeric.Maximum = 100;
            }

            // A minimum greater than the maximum resets both bounds to 0 and 100. Rounding is
            // skipped in that case, because those default values are whole numbers.
            if (numeric.Minimum > numeric.Maximum)
            {
                numeric.Minimum = 0;
                numeric.Maximum = 100;

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(numeric.Name));
            }
            else
            {
                // Without decimals allowed, bounds are rounded half away from zero. For example,
                // 2.5 becomes 3, and -2.5 becomes -3. The result is cast to int, which relies on
                // the range limits applied at parse time.
                var roundedMinimum = (int) Math.Round(numeric.Minimum.Value, MidpointRounding.AwayFromZero);
                
                if (!numeric.AllowDecimals && numeric.Minimum != roundedMinimum)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumRounded(numeric.Name, numeric.Minimum.Value, roundedMinimum));

                    numeric.Minimum = roundedMinimum;
                }

                var roundedMaximum = (int)Math.Round(numeric.Maximum.Value, MidpointRounding.AwayFromZero);

                if (!numeric.AllowDecimals && numeric.Maximum != roundedMaximum)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumRounded(numeric.Name, numeric.Maximum.Value, roundedMaximum));

                    numeric.Maximum = roundedMaximum;
                }
                
                if (numeric.DontKnow != null)
                {
                    var doneKnowRounded = (int)Math.Round(numeric.DontKnow.Value, MidpointRounding.AwayFromZero);

                    if (!numeric.AllowDecimals && numeric.DontKnow.Value != doneKnowRounded)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DontKnowRounded(numeric.Name, numeric.DontKnow.Value, doneKnowRounded));

                        numeric.DontKnow = doneKnowRounded;
                    }
                }
            }

            // A don't know code must lie outside the answer range. For example, with bounds 0 to
            // 100, a code of 99 is dropped while a code of 999 is kept.
            if (numeric.DontKnow != null && 
                numeric.DontKnow.Value >= numeric.Minimum &&
                numeric.DontKnow.Value <= numeric.Maximum)
            {
                numeric.DontKnow = null;

                AddAlert(ErrorQueryResultType.Warning,
                    DocxReaderAlertMessages.DontKnowBetweenMinimumAndMaximum(numeric.Name));
            }
        }
        
        /// <summary>
        ///     Applies settings defaults to an open-end question and reports erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="openEnd">The open-end question to finalize.</param>
        private void FinalizeOpenEndSettings(OpenEndQuestion openEnd)
        {
            SetDefaultRequireResponse(openEnd);

            if (openEnd.MultipleLines == null)
            {
                // Open-end questions default to multiple lines.
                openEnd.MultipleLines = true;
            }

            if (openEnd.Minimum == null)
            {
                // The length bounds default to 1 and 3000. A negative value or a reversed pair is
                // reset to these defaults.
                openEnd.Minimum = 1;
            }

            if (openEnd.Maximum == null)
            {
                openEnd.Maximum = 3000;
            }

            if (openEnd.Minimum < 0)
            {
                openEnd.Minimum = 1;

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumNegative(openEnd.Name));
            }

            if (openEnd.Maximum < 0)
            {
                openEnd.Maximum = 3000;

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumNegative(openEnd.Name));
            }

            if (openEnd.Minimum > openEnd.Maximum)
            {
                openEnd.Minimum = 1;
                openEnd.Maximum = 3000;

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(openEnd.Name));
            }
        }
        
        /// <summary>
        ///     Applies settings defaults to a constant sum question and reports erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="constantSum">The constant sum question to finalize.</param>
        private void FinalizeConstantSumSettings(ConstantSumQuestion constantSum)
        {
            SetDefaultRequireResponse(constantSum);

            if (constantSum.Total == null)
            {
                // The total defaults to 100, and a total of zero or below is reset to 100.
                constantSum.Total = 100;
            }

            if (constantSum.Total <= 0)
            {
                constantSum.Total = 100;

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.TotalNotPositive(constantSum.Name));
            }
            else
            {
                // A positive total below 0.5 would round to 0, so it is raised to 1. For example,
                // 0.3 becomes 1, and 12.5 becomes 13 unless decimals are allowed.
                var totalRounded = constantSum.Total > 0.5 ? (int)Math.Round(constantSum.Total.Value, MidpointRounding.AwayFromZero) : 1;

                if (!constantSum.AllowDecimals && constantSum.Total != totalRounded)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.TotalRounded(constantSum.Name, constantSum.Total.Value, totalRounded));

                    constantSum.Total = totalRounded;
                }
            }
        }

        /// <summary>
        ///     Applies settings defaults to a ranking question and reports erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="ranking">The ranking question to finalize.</param>
        private void FinalizeRankingSettings(RankingQuestion ranking)
        {
            // If there was no type specified, default to DragToContainer.
            if (ranking.Type == RankingInputType.Undefined)
            {
                // Ranking questions default to drag to container, and that default must be set
                // before IsDragAndDrop is checked below.
                ranking.Type = RankingInputType.DragToContainer;
            }

            SetDefaultRequireResponse(ranking);

            // Drag-and-drop rankings use only a partial count, which must be from 1 up to the
            // number of items. Other input types use only the minimum and maximum.
            if (ranking.IsDragAndDrop)
            {
                if (ranking.Minimum != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumIncompatibleRanking(ranking.Name));
                }

                if (ranking.Maximum != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumIncompatibleRanking(ranking.Name));
                }

                if (ranking.Partial != null)
                {
                    if (ranking.Partial.Value <= 0)
                    {
                        ranking.Partial = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.PartialNotPositive(ranking.Name));
                    }
                    else if (ranking.Partial.Value > ranking.List.Items.Count)
                    {
                        ranking.Partial = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.PartialTooGreat(ranking.Name));
                    }
                }
            }
            else
            {
                if (ranking.Partial != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.PartialIncompatible(ranking.Name));
                }

                // This flag keeps a minimum that was just dropped for being out of range from also
                // causing a missing minimum warning.
                var minimumOutOfBounds = false;

                if (ranking.Minimum != null) 
                {
                    if (ranking.Maximum == null)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumMissing(ranking.Name));
                    }

                    if (ranking.Minimum.Value < 0)
                    {
                        ranking.Minimum = null;

                        minimumOutOfBounds = true;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumNegative(ranking.Name));
                    }
                    else if (ranking.Minimum.Value > ranking.List.Items.Count)
                    {
                        ranking.Minimum = null;

                        minimumOutOfBounds = true;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumTooGreat(ranking.Name));
                    }
                }

                if (ranking.Maximum != null)
                {
                    if (ranking.Minimum == null && !minimumOutOfBounds)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumMissing(ranking.Name));
                    }

                    if (ranking.Maximum.Value < 0)
                    {
                        ranking.Maximum = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumNegative(ranking.Name));
                    }
                    else if (ranking.Maximum.Value > ranking.List.Items.Count)
                    {
                        ranking.Maximum = null;

                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumTooGreat(ranking.Name));
                    }
                }

                if (ranking.Minimum != null && ranking.Maximum != null && ranking.Minimum.Value > ranking.Maximum.Value)
                {
                    ranking.Minimum = null;
                    ranking.Maximum = null;

                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(ranking.Name));
                }
            }
        }
        
        /// <summary>
        ///     Applies settings defaults to a semantic diff question and reports erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="semanticDiff">The semantic diff question to finalize.</param>
        private void FinalizeSemanticDiffSettings(SemanticDifferentialQuestion semanticDiff)
        {
            // If there was no type specified, default to Slider.
            if (semanticDiff.Type == SemanticDifferentialInputType.Undefined)
            {
                // Semantic differentials default to a slider.
                semanticDiff.Type = SemanticDifferentialInputType.Slider;
            }

            SetDefaultRequireResponse(semanticDiff);

            // Items are paired left to right, so lists of different lengths are reported. They are
            // not trimmed.
            if (semanticDiff.LeftSideList.Items.Count != semanticDiff.RightSideList.Items.Count)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.LeftAndRightListsLength(semanticDiff.Name));
            }

            // A scale needs either a scale list or both left and right values.
            if (semanticDiff.ScaleList == null && 
                semanticDiff.Left == null && 
                semanticDiff.Right == null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MissingScaling(semanticDiff.Name));
            }

            if (semanticDiff.Left != null && semanticDiff.Right == null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.RightMissing(semanticDiff.Name));
            }
            else if (semanticDiff.Right != null && semanticDiff.Left == null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.LeftMissing(semanticDiff.Name));
            }

            if (semanticDiff.Left != null && semanticDiff.Right != null && semanticDiff.Left == semanticDiff.Right)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.LeftEqualToRight(semanticDiff.Name));
            }
        }
        
        /// <summary>
        ///     Applies settings defaults to a grid question and checks for erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="grid">The grid question to finalize.</param>
        private void FinalizeGridSettings(GridQuestion grid)
        {
            // If there was no type specified, default to Radio.
            if (grid.Type == GridInputType.Undefined)
            {
                grid.Type = GridInputType.RadioButton;
            }

            // If there was no direction specified, default to Rows.
            if (grid.Direction == GridDirection.Undefined)
            {
                grid.Direction = GridDirection.Rows;
            }

            // The checkbox limit depends on direction. With rows, the maximum is the number of
            // columns, and with columns it is the number of rows.
            var directionMaximum = grid.Direction == GridDirection.Rows ?
                grid.ColumnList.Items.Count :
                grid.RowList.Items.Count;

            // Each input type first warns about settings it does not use, then checks and defaults
            // the ones it does. The five flags passed to VerifyGridSettingsNull are minimum,
            // maximum, don't know, decimals and multiple lines.
            switch (grid.Type)
            {
                case GridInputType.RadioButton:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, true, true, true, true, true);

                    break;

                case GridInputType.Checkbox:
                    // Checkbox grids are not given a required default, the same as checkbox
                    // selects.
                    VerifyGridSettingsRequired(grid);
                    VerifyGridSettingsNull(grid, false, false, true, true, true);
                    VerifyGridSettingsMinimumAndMaximum(grid, null, null, true, directionMaximum, false);

                    break;

                case GridInputType.Numeric:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, false, false, false, false, true);

                    // A null decimals setting counts as false here. It is only stored as false
                    // after the don't know check, which reads the same flag.
                    var allowDecimals = grid.AllowDecimals != null && grid.AllowDecimals.Value;
                    
                    VerifyGridSettingsMinimumAndMaximum(grid, 0, 100, false, null, allowDecimals);
                    
                    if (grid.Minimum == null)
                    {
                        grid.Minimum = 0;
                    }

                    if (grid.Maximum == null)
                    {
                        grid.Maximum = 100;
                    }

                    VerifyGridSettingsDontKnow(grid, allowDecimals);

                    if (grid.AllowDecimals == null)
                    {
                        grid.AllowDecimals = false;
                    }

                    break;

                case GridInputType.OpenEnd:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, false, false, true, true, false);
                    VerifyGridSettingsMinimumAndMaximum(grid, 1, 3000, true, null, false);

                    if (grid.Minimum == null)
                    {
                        grid.Minimum = 1;
                    }

                    if (grid.Maximum == null)
                    {
                        grid.Maximum = 3000;
                    }

                    if (grid.MultipleLines == null)
                    {
                        grid.MultipleLines = false;
                    }

                    break;
            }
        }

        /// <summary>
        ///     Reports warning alerts for any of a grid question's settings which are not null.
        /// </summary>
        /// 
        /// <param name="grid">The grid question to check.</param>
        /// <param name="minimum">Whether or not to check for numeric minimum.</param>
        /// <param name="maximum">Whether or not to check for numeric maximum.</param>
        /// <param name="dontKnow">Whether or not to check for numeric don't know.</param>
        /// <param name="decimals">Whether or not to check for numeric decimals.</param>
        /// <param name="multipleLines">Whether or not to check for open-end multiple lines.</param>
        private void VerifyGridSettingsNull(GridQuestion grid, bool minimum, bool maximum, bool dontKnow, bool decimals, bool multipleLines)
        {
            if (minimum)
            {
                // Report an alert if the question contains a minimum value but does not support it.
                if (grid.Minimum != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumIncompatible(grid.Name));
                }
            }

            if (maximum)
            {
                // Report an alert if the question contains a maximum value but does not support it.
                if (grid.Maximum != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumIncompatible(grid.Name));
                }
            }

            if (dontKnow)
            {
                // Report an alert if the question contains a don't know value but does not support it.
                if (grid.DontKnow != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DontKnowIncompatible(grid.Name));
                }
            }

            if (decimals)
            {
                // Report an alert if the question contains a decimals value but does not support it.
                if (grid.AllowDecimals != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DecimalsIncompatible(grid.Name));
                }
            }

            if (multipleLines)
            {
                // Report an alert if the question contains a multiple lines value but does not support it.
                if (grid.MultipleLines != null)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MultipleLinesIncompatible(grid.Name));
                }
            }
        }

        /// <summary>
        ///     Determines, reports warning alerts for, and returns an appropriate minimum and maximum for a numeric question.
        /// </summary>
        /// 
        /// <param name="grid">The question to check.</param>
        /// <param name="defaultMinimum">The default minimum value for this question.</param>
        /// <param name="defaultMaximum">The default maximum value for this question.</param>
        /// <param name="notNegative">If true, throws an alert if either the minimum or maximum is negative.</param>
        /// <param name="maximum">If not null, throws an alert if either the minimum or maximum is greater than the value.</param>
        /// <param name="decimals">If false, throws an alert if either the minimum or maximum is not an integer.</param>
        private void VerifyGridSettingsMinimumAndMaximum(GridQuestion grid, int? defaultMinimum, int? defaultMaximum, bool notNegative, int? maximum, bool decimals)
        {
            // Both bounds are checked against the values as they were before either one changes. A
            // bound that is reset therefore does not affect the missing-other-bound check for its
            // pair.
            var verifiedMinimum = VerifyGridSettingsNumericField(grid,
                grid.Minimum,
                grid.Maximum,
                defaultMinimum,
                notNegative,
                maximum,
                decimals,
                DocxReaderAlertMessages.MaximumMissing,
                DocxReaderAlertMessages.MinimumRounded,
                DocxReaderAlertMessages.MinimumNegative,
                DocxReaderAlertMessages.MinimumTooGreat);

            var verifiedMaximum = VerifyGridSettingsNumericField(grid,
                grid.Maximum,
                grid.Minimum,
                defaultMaximum,
                notNegative,
                maximum,
                decimals,
                DocxReaderAlertMessages.MinimumMissing,
                DocxReaderAlertMessages.MaximumRounded,
                DocxReaderAlertMessages.MaximumNegative,
                DocxReaderAlertMessages.MaximumTooGreat);

            grid.Minimum = verifiedMinimum;
            grid.Maximum = verifiedMaximum;

            // If the bounds are reversed, both fall back to the defaults for the type. For
            // checkbox grids, which have no defaults, both become null.
            if (grid.Minimum != null && grid.Maximum != null && grid.Minimum.Value > grid.Maximum.Value)
            {
                grid.Minimum = defaultMinimum == null ? (double?) null : defaultMinimum.Value;
                grid.Maximum = defaultMaximum == null ? (double?) null : defaultMaximum.Value;

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(grid.Name));
            }
        }
        
        /// <summary>
        ///     Determines and returns an appropriate don't know value for a numeric question.
        /// </summary>
        /// 
        /// <param name="grid">The question to check.</param>
        /// <param name="decimals">If false, throws an alert if the don't know value is not an integer.</param>
        private void VerifyGridSettingsDontKnow(GridQuestion grid, bool decimals)
        {
            if (grid.DontKnow != null)
            {
                // Passing 1 as the other field means the missing-other-field message is never
                // needed, so it can be null. Negative and too-large checks are off, so their
                // messages can be null too.
                grid.DontKnow = VerifyGridSettingsNumericField(grid,
                    grid.DontKnow,
                    1,
                    null,
                    false,
                    null,
                    decimals,
                    null,
                    DocxReaderAlertMessages.DontKnowRounded,
                    null,
                    null);

                // Minimum and maximum have been filled in by this point, so the comparison uses
                // their final values.
                if (grid.DontKnow >= grid.Minimum &&
                    grid.DontKnow <= grid.Maximum)
                {
                    grid.DontKnow = null;

                    AddAlert(ErrorQueryResultType.Warning,
                        DocxReaderAlertMessages.DontKnowBetweenMinimumAndMaximum(grid.Name));
                }
            }
        }

        /// <summary>
        ///     Reports a warning alert if a grid question contains a required element it cannot support.
        /// </summary>
        /// 
        /// <param name="grid">The grid question to check.</param>
        private void VerifyGridSettingsRequired(GridQuestion grid)
        {
            if (grid.Required != null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.CheckboxDoesNotSupportRequire(grid.Name));
            }
        }

        /// <summary>
        ///     Handles finalizing a single minimum/maximum/dont know value for a specific numeric grid question. Ensures that it is a whole or
        ///     decimal number and within min and max bounds.
        /// </summary>
        /// 
        /// <param name="grid">The question to check.</param>
        /// <param name="field">The value to finalize.</param>
        /// <param name="otherField">If the 'field' param is minimum or maximum, this must contain the opposite. If 'field' is don't know, this must be set to one.</param>
        /// <param name="defaultValue">The value to use if the user did not specify one and otherField is not null, or if the field is negative and notNegative is true. Can be null.</param>
        /// <param name="notNegative">Whether or not to throw an alert if the field is a negative value.</param>
        /// <param name="maximum">If not null, throws an alert if the field is greater than the value. If the field is maximum, otherField must be set.</param>
        /// <param name="decimals">Whether or not to allow a decimal number.</param>
        /// <param name="otherFieldMissingMessage">The function that takes in a question's name and returns an alert string indicating otherField was missing. The parameter 'field' must be set or this must still be null</param>
        /// <param name="roundedMessage">The function that takes in a question's name, a decimal number, and a whole number, and returns an alert string indicating the decimal number was rounded to the whole number. If decimals is set, this must still be null</param>
        /// <param name="negativeMessage">The function that takes in a question's name and returns an alert string indicating field was negative. If notNegative is not set, this must still be null</param>
        /// <param name="tooGreatMessage">The function that takes in a question name and returns an alert string indicating field was over maximum. If maximum is not set, this must still be null.</param>
        /// 
        /// <returns>The finalized value.</returns>
        private double? VerifyGridSettingsNumericField(GridQuestion grid, double? field, double? otherField, int? defaultValue, bool notNegative, int? maximum, bool decimals, Func<string, string> otherFieldMissingMessage, Func<string, double, int, string> roundedMessage, Func<string, string> negativeMessage, Func<string, string> tooGreatMessage)
        {
            // The notes on each parameter explain which messages may be null. A message that is
            // null while its check is reachable throws when it is called.
            if (field != null)
            {
                if (otherField == null)
                {
                    AddAlert(ErrorQueryResultType.Warning, otherFieldMissingMessage(grid.Name));
                }

                // The cast to int is safe because values were limited at parse time to about plus
                // or minus one billion.
                var rounded = (int) Math.Round(field.Value, MidpointRounding.AwayFromZero);

                if (!decimals && field.Value != rounded)
                {
                    AddAlert(ErrorQueryResultType.Warning, roundedMessage(grid.Name, field.Value, rounded));

                    field = rounded;
                }

                if (notNegative && field.Value < 0)
                {
                    AddAlert(ErrorQueryResultType.Warning, negativeMessage(grid.Name));

                    // A value that fails the negative check or the maximum check is replaced by
                    // the default, not limited to the bound.
                    return defaultValue == null ? (double?) null : defaultValue.Value;
                }

                if (maximum != null && field.Value > maximum.Value)
                {
                    AddAlert(ErrorQueryResultType.Warning, tooGreatMessage(grid.Name));

                    return defaultValue == null ? (double?) null : defaultValue.Value;
                }
            }
            else
            {
                return defaultValue == null ? (double?) null : defaultValue.Value;
            }

            return field;
        }

        /// <summary>
        ///     Applies settings defaults to a terminate question and reports erroneous values for settings.
        /// </summary>
        /// 
        /// <param name="terminate">The terminate question to finalize.</param>
        private void FinalizeTerminateSettings(TerminationQuestionImportSettings terminate)
        {
            if (terminate.Qualified == null)
            {
                // Terminate questions default to qualified.
                terminate.Qualified = true;
            }

            if (terminate.HasUrl)
            {
                // A termination with a link shows no text, so any text given with it is removed
                // and a warning is raised.
                if (terminate.Header1.Length > 0 ||
                    terminate.Header2.Length > 0 ||
                    terminate.QuestionText.Length > 0 ||
                    terminate.Footer.Length > 0)
                {
                    // Remove the question text, headers and footer if there is a link.
                    terminate.Header1.Clear();
                    terminate.Header2.Clear();
                    terminate.QuestionText.Clear();
                    terminate.Footer.Clear();

                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.LinkAndQuestionText(terminate.Name));
                }
            }
        }

        /// <summary>
        ///     Sets a question's required to the default if it was not specified.
        /// </summary>
        /// <param name="question">The question with the require value to finalize.</param>
        private void SetDefaultRequireResponse(Question question)
        {
            if (question.Required == null)
            {
                question.Required = true;
            }
        }

        /// <summary>
        ///     Performs the last checks over the whole questionnaire once the document has been read.
        /// </summary>
        private void FinalVerify()
        {
            // Empty lists are checked before the empty-document check, because a warning about
            // empty lists counts as an alert and stops the empty-document warning.
            FinalVerifyEmptyLists();
            FinalVerifyEmptyDocument();
        }

        /// <summary>
        ///     Reports a warning alert naming every question whose lists have no items.
        /// </summary>
        private void FinalVerifyEmptyLists()
        {
            var questionNames = new List<string>();

            // Page breaks are not questions and are skipped.
            foreach (var question in _questionnaireItems.OfType<Question>())
            {
                switch (question)
                {
                    case SelectQuestion select:
                        if (select.List.Items.Count == 0)
                        {
                            questionNames.Add(question.Name);
                        }

                        break;

                    case ConstantSumQuestion constantSum:
                        if (constantSum.List.Items.Count == 0)
                        {
                            questionNames.Add(question.Name);
                        }

                        break;

                    case RankingQuestion ranking:
                        if (ranking.List.Items.Count == 0)
                        {
                            questionNames.Add(question.Name);
                        }

                        break;

                    case SemanticDifferentialQuestion semanticDiff:
                        // A semantic differential is reported when either side list is empty, and
                        // a grid when either its row list or its column list is empty.
                        if (semanticDiff.LeftSideList.Items.Count == 0 || semanticDiff.RightSideList.Items.Count == 0)
                        {
                            questionNames.Add(question.Name);
                        }

                        break;

                    case GridQuestion grid:
                        if (grid.RowList.Items.Count == 0 || grid.ColumnList.Items.Count == 0)
                        {
                            questionNames.Add(question.Name);
                        }

                        break;
                }
            }

            if (questionNames.Count > 0)
            {
                // All offending question names are collected into one alert, not one alert for
                // each question.
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.QuestionsWithEmptyLists(questionNames.ToArray()));
            }
        }

        /// <summary>
        ///     Reports a warning alert if nothing at all was read from the document.
        /// </summary>
        private void FinalVerifyEmptyDocument()
        {
            // An empty document is reported only when nothing else, not even an alert, was
            // produced.
            if (_questionnaireItems.Count == 0 && _alerts.Count == 0)
            {
                AddAlert(ErrorQueryResultType.Warning, "No content found in document.");
            }
        }
    }
}
