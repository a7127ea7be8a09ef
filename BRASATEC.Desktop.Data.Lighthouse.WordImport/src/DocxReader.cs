/*
 * Reads a Word document laid out as a survey script and turns it into a ProjectImportModel, plus a
 * list of warnings and errors. Each top-level body paragraph is flattened to text with b/i/u HTML
 * tags, and the tags are moved so that no bracket token is split by formatting. The text is then
 * split into tokens such as [Key: Value], plain text pieces and list items. These processables are
 * queued per question: a [Question] or [Page Break] token flushes the queue, which is then parsed
 * into a typed question by consuming the queue from its head. The instance fields hold the shared
 * state (items, named lists, the case-insensitive set of used names, alerts, reading state), so
 * numbering must be loaded before paragraphs are walked, the last queue flushed after them, and
 * the final checks run last. Problems in the content are mostly reported as alerts, and a question
 * that throws while being built is dropped with an error alert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions;
using ListItem = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.ListItem;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    /// <summary>
    /// Holds all parsing state in instance fields, and Read does not reset them. The collections
    /// and alerts are cleared only when a start-survey token arrives in the NotStarted state, and
    /// _readingState is never set back, so a second Read on one instance continues from the state
    /// the first left.
    /// </summary>
    public class DocxReader
    {
        /// <summary>
        /// Top-level survey items in document order: the questions that were built and PageBreak
        /// markers. A question whose building threw never reaches this list.
        /// </summary>
        private readonly List<QuestionnaireItem> _questionnaireItems = new List<QuestionnaireItem>();
        /// <summary>
        /// Every finalized list, each registered once. A later question can reuse an entry by
        /// naming it in a list token that has no items (see FinalizeList).
        /// </summary>
        private readonly List<BrasatecList> _brasatecLists = new List<BrasatecList>();
        /// <summary>
        /// Alerts from every stage. Read returns this same instance, and FinalVerifyEmptyDocument
        /// reads its count.
        /// </summary>
        private readonly ErrorQueryResultList _alerts = new ErrorQueryResultList();
        /// <summary>
        /// Names already taken by questions and lists together, compared ignoring case. So "Q1" and
        /// "q1" collide, and a list named like a question gets a numbered name.
        /// </summary>
        private readonly HashSet<string> _uniqueNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Processables of the question being gathered. When flushed it starts with the question
        /// token, and every handler consumes from index 0, so order in this list is document order.
        /// </summary>
        private readonly List<DocxProcessable> _processablesQueue = new List<DocxProcessable>();

        /// <summary>
        /// Lazily matches any run of text holding no square bracket, except complete script
        /// segments written as [% ... %]. This lets a token's key or value embed a script:
        /// "a[%x%]b" is one run.
        /// </summary>
        private static readonly string _nonBracketRegex = @"(?:[^\[\]]|\[%.*?%\])*?";
        /// <summary>
        /// Used inside a lookbehind. The character before a token's "[" must be a non-"[" (or the
        /// start) followed by whole "[[" pairs, so only an even count of doubled brackets may
        /// precede it. Its two capturing groups are what TokenStartRegexCapturingGroups counts.
        /// </summary>
        private static readonly string _evenOpenBracketsRegex = @"([^\[]|^)(\[\[)*";
        /// <summary>
        /// Mirror of the open-bracket rule, for the lookahead after a closing "]": whole "]]"
        /// pairs, then a non-"]" or the end. Its two groups are counted by
        /// TokenEndRegexCapturingGroups.
        /// </summary>
        private static readonly string _evenCloseBracketsRegex = @"(\]\])*([^\]]|$)";
        /// <summary>
        /// What may follow a token's "[": anything but "[" (a doubled bracket is literal text) or
        /// "%" (a script opener), or the end of input.
        /// </summary>
        private static readonly string _nonOpenBracketOrPercentRegex = @"[^\[%]|$";
        /// <summary>
        /// What may precede a token's "]": anything but "]" or "%", or a "]" that closes a "%]"
        /// script end, or the start. So "[Value: [%x%]]" ends at its last bracket, while a bare
        /// "%]" never closes a token.
        /// </summary>
        private static readonly string _nonCloseBracketOrPercentRegex = @"[^\]%]|(?<=%)\]|^";
        /// <summary>
        /// A single "[" that opens a token. In "[[Note]] [Required]" neither of the first two
        /// brackets qualifies: the first is followed by "[", and the second is preceded by an odd
        /// run. The bracket before "Required" is preceded by a space and qualifies.
        /// </summary>
        private static readonly string _tokenStartRegex = $@"(?<={_evenOpenBracketsRegex})\[(?={_nonOpenBracketOrPercentRegex})";
        /// <summary>
        /// A single "]" that closes a token, neither part of a doubled "]]" nor the end of a
        /// script's "%]". It carries the two groups of the even-close lookahead.
        /// </summary>
        private static readonly string _tokenEndRegex = $@"(?<={_nonCloseBracketOrPercentRegex})\](?={_evenCloseBracketsRegex})";
        /// <summary>
        /// Trims whitespace and captures a key in group 1 and an optional value in group 3, after
        /// the first colon; group 2 is the colon part. "[ Min : 5 ]" gives key "Min" and value "5".
        /// In "[Required]" group 3 is unmatched, so its Value reads as an empty string.
        /// </summary>
        private static readonly string _tokenContentsRegex = $@"\s*({_nonBracketRegex})\s*(:\s*({_nonBracketRegex})\s*)?";
        /// <summary>
        /// A whole token without a pipe. Groups 1-2 come from the start lookbehind, 3-5 from the
        /// contents and 6-7 from the end lookahead, which is why SplitTextToProcessableToken adds
        /// TokenStartRegexCapturingGroups to the contents group numbers.
        /// </summary>
        private static readonly string _tokenUnpipedRegex = $@"{_tokenStartRegex}{_tokenContentsRegex}{_tokenEndRegex}";
        /// <summary>
        /// Two token contents joined by "|" inside one pair of brackets. Groups: 1-2 start, 3 the
        /// whole first contents (4-6 inside it), 7 the whole second contents (8-10 inside it),
        /// 11-12 end. The contents are lazy, so "[A|B|C]" splits as "A" and "B|C".
        /// </summary>
        private static readonly string _tokenPipedRegex = $@"{_tokenStartRegex}({_tokenContentsRegex})\|({_tokenContentsRegex}){_tokenEndRegex}";
        /// <summary>
        /// Zero-width split points just after and just before every token, so Regex.Split yields
        /// each token and the text between tokens as separate pieces.
        /// </summary>
        private static readonly string _tokenSplitterRegex = $@"(?<=({_tokenUnpipedRegex}))|(?=({_tokenUnpipedRegex}))";
        /// <summary>
        /// A token whose contents start and end with "-", such as "[- note -]", counts as a comment
        /// and is deleted before splitting.
        /// </summary>
        private static readonly string _tokenCommentRegex = $@"{_tokenStartRegex}\s*-.*?-\s*{_tokenEndRegex}";
        /// <summary>
        /// Splits a name into a prefix and its trailing digits. The prefix is lazy and the digit
        /// run greedy, so "Q12" gives "Q" and "12", and "Brand" gives "Brand" and an empty suffix.
        /// </summary>
        private static readonly string _questionListNameRegex = @"^(.*?)(\d*)$";

        // Scripts match as tokens if immediately preceded by a '[' or followed by a '%]' only considering HTML tags of the given types (including '/' at the start of HTML closing tags)
        private static string ScriptStartRegex(string htmlTagsCharacterSet) => $@"\[(?=(<\/?[{htmlTagsCharacterSet}]>)*%)";
        /// <summary>
        /// Counterpart of ScriptStartRegex: a "]" whose preceding "%" may be separated from it only
        /// by tags of the given letters. Like the start pattern, it has one capturing group.
        /// </summary>
        private static string ScriptEndRegex(string htmlTagsCharacterSet) => $@"(?<=%(<\/?[{htmlTagsCharacterSet}]>)*)\]";

        /// <summary>
        /// Capturing-group counts of the patterns above. Group numbers in composed patterns and
        /// replacement strings are computed from these, so a base pattern that gains or loses a
        /// capturing group must be matched here, or the numbered replacements pick the wrong text.
        /// </summary>
        private const int TokenStartRegexCapturingGroups = 2;
        private const int TokenContentsRegexCapturingGroups = 3;
        private const int TokenEndRegexCapturingGroups = 2;
        /// <summary>
        /// Positions of key and value inside the contents pattern; group 2 is the optional colon
        /// part that wraps the value.
        /// </summary>
        private const int TokenContentsRegexKeyGroup = 1;
        private const int TokenContentsRegexValueGroup = 3;
        private const int ScriptStartRegexCapturingGroups = 1;
        /// <summary>
        /// Prefix and digit-suffix groups of _questionListNameRegex, used by GetValidAndUniqueName
        /// to continue numbering.
        /// </summary>
        private const int QuestionListNameRegexPrefixGroup = 1;
        private const int QuestionListNameRegexSuffixGroup = 2;

        /// <summary>
        /// Numbering definitions of the document, loaded before the paragraphs are walked.
        /// ProcessListItemInQuestionText reads them to choose between ordered and unordered HTML
        /// lists. Stays null when the document has no numbering part.
        /// </summary>
        private Numbering _numbering;
        /// <summary>
        /// Starts as NotStarted, the enum's first value, and only moves forward: to Started on a
        /// start tag, then to Ended on an end tag.
        /// </summary>
        private DocumentReadingState _readingState;

        /// <summary>
        /// Reads the file at path, then wraps the collected items and lists in a Questionnaire and
        /// converts it to the import model. The stream stays open until the model is built.
        /// </summary>
        public (ProjectImportModel importModel, ErrorQueryResultList alerts) Read(string path)
        {
            using (Stream stream = File.OpenRead(path))
            {
                // Must run before building the model, because it fills _questionnaireItems and
                // _brasatecLists.
                ReadDocument(stream);
                var importModel = new Questionnaire
                {
                    Items = _questionnaireItems,
                    Lists = _brasatecLists
                }.ToImportModel();
                // The alert list returned is the reader's own field. It holds every warning and
                // error from parsing, building and the final checks.
                return (importModel, _alerts);
            }
        }

        private void ReadDocument(Stream stream)
        {
            // The package is opened read-only (second argument false) over the caller's stream,
            // and is disposed before that stream.
            using (WordprocessingDocument word = WordprocessingDocument.Open(stream, false))
            {
                // Must precede the paragraph loop, because list items inside explicit text
                // sections are rendered during flushes inside that loop and need _numbering.
                ReadMetaDocumentInfo(word);
                // Elements<Paragraph> returns only direct children of the body, so paragraphs
                // nested in tables or other containers are not read.
                IEnumerable<Paragraph> paragraphs = word.MainDocumentPart.Document.Body.Elements<Paragraph>();
                
                foreach (Paragraph paragraph in paragraphs)
                {
                    // ReadProcessables is a lazy iterator, so each paragraph's processables are
                    // routed one at a time. The queue may be flushed partway through a paragraph
                    // when a question or page-break token appears.
                    foreach (DocxProcessable processable in ReadProcessables(paragraph))
                    {
                        ProcessProcessable(processable);
                    }
                }

                // Flushes the question still queued when the paragraphs run out. That includes a
                // question that preceded an end-survey tag, since that tag does not flush the
                // queue.
                ProcessQueue();
                // Runs after the last flush so the empty-list and empty-document checks see every
                // question.
                FinalVerify();
            }
        }

        private void ReadMetaDocumentInfo(WordprocessingDocument document)
        {
            // Null-conditional access leaves _numbering null when the main part or its numbering
            // part is missing.
            _numbering = document.MainDocumentPart?.NumberingDefinitionsPart?.Numbering;
        }

        /// <summary>
        /// Routes one processable. Start and end tags, and anything after the end tag, are dropped.
        /// A page-break token flushes the pending question and adds a PageBreak item directly. A
        /// question token flushes before starting a new queue, and everything else is appended to
        /// the queue.
        /// </summary>
        private void ProcessProcessable(DocxProcessable processable)
        {
            if (!AreReading(processable))
            {
                return;
            }

            if (processable is DocxToken token)
            {
                // The page-break token itself is never queued, so it cannot reach
                // ProcessQuestionSettingsToken, where it would be an unknown key.
                if (IsPageBreakToken(token))
                {
                    ProcessQueue();
                    _questionnaireItems.Add(new PageBreak());
                    return;
                }

                // ProcessQuestionToken expects the question token at the head of the queue.
                // Flushing first keeps the previous question's processables out of the new one.
                if (IsQuestionToken(token))
                {
                    ProcessQueue();
                }
            }

            // Text, list items and setting tokens gather behind the question token until the next
            // flush. Processables that arrive before any question token also land here, and they
            // make the next flush fail with an out-of-question error that drops the whole queue.
            _processablesQueue.Add(processable);
        }

        /// <summary>
        /// Adds alerts for erroneous [Start Survey] and [End Survey] tokens. Used to assert if the
        /// reader is in the correct reading state.
        /// </summary>
        private bool AreReading(DocxProcessable processable)
        {
            // Only start and end tokens change the state; every other processable just tests it. A
            // true result means the processable should be handled.
            if (processable is DocxToken token)
            {
                if (IsStartSurveyToken(token))
                {
                    switch (_readingState)
                    {
                        // The first start tag discards everything gathered so far, including
                        // alerts, used names and the pending queue, so content above the start tag
                        // never reaches the result.
                        case DocumentReadingState.NotStarted:
                            _questionnaireItems.Clear();
                            _brasatecLists.Clear();
                            _alerts.Clear();
                            _uniqueNames.Clear();
                            _processablesQueue.Clear();
                            _readingState = DocumentReadingState.Started;
                            break;
                        case DocumentReadingState.Started:
                            AddAlert(ErrorQueryResultType.Warning, "Start survey tag found after survey has started.");
                            break;
                        case DocumentReadingState.Ended:
                            AddAlert(ErrorQueryResultType.Error, "Start survey tag found after survey has ended.");
                            break;
                    }

                    // Start and end tags are consumed here and never queued.
                    return false;
                }

                if (IsEndSurveyToken(token))
                {
                    switch (_readingState)
                    {
                        case DocumentReadingState.NotStarted:
                            AddAlert(ErrorQueryResultType.Warning, "End survey tag found before survey started.");
                            break;
                        case DocumentReadingState.Started:
                            _readingState = DocumentReadingState.Ended;
                            break;
                        case DocumentReadingState.Ended:
                            AddAlert(ErrorQueryResultType.Warning, "End survey tag found after survey has ended.");
                            break;
                    }

                    return false;
                }
            }

            // With no start tag the state stays NotStarted and the whole document is read. Once an
            // end tag has been seen, every later processable is ignored.
            return _readingState != DocumentReadingState.Ended;
        }

        private void AddAlert(ErrorQueryResultType severity, string message)
        {
            _alerts.Add(severity, message);
        }

        /// <summary>
        /// Builds one question from the queued processables and adds it to the items. Any exception
        /// while building, whether a validation throw or a failed lookup, becomes one error alert
        /// carrying its message, and that question is left out entirely.
        /// </summary>
        private void ProcessQueue()
        {
            // An empty queue adds nothing. This happens on the first question token, or on a page
            // break that directly follows another flush.
            if (_processablesQueue.Count == 0)
            {
                return;
            }

            try
            {
                // The name is registered in _uniqueNames before the body is built. It stays taken
                // even when ProcessQuestion then throws, so a later question with the same name is
                // renamed.
                string questionName = ProcessQuestionToken();
                Question question = ProcessQuestion(questionName);
                _questionnaireItems.Add(question);
            }
            catch (Exception e)
            {
                AddAlert(ErrorQueryResultType.Error, e.Message);
            }

            // Clearing after success and failure alike keeps leftovers of a failed question from
            // being read as part of the next one.
            _processablesQueue.Clear();
        }

        /// <summary>
        /// Validates the first processable in the queue is a Question token. Performs validation
        /// of the token's name, and validates that there is not an overlapping name of an existing
        /// question. If the name is invalid an error is raised; if it repeats another question, a
        /// new name is generated.
        /// </summary>
        private string ProcessQuestionToken()
        {
            // The head is removed before its kind is checked, so in every branch the queue
            // afterwards holds only the body of the question.
            DocxProcessable processable = _processablesQueue[0];
            _processablesQueue.RemoveAt(0);
            switch (processable)
            {
                case DocxToken token when IsQuestionToken(token):
                    // The token value holds the name: "[Question: Q1]" gives "Q1", while
                    // "[Question]" leaves the value empty and fails here. An invalid name throws
                    // before it is registered.
                    if (string.IsNullOrWhiteSpace(token.Value))
                    {
                        throw new Exception("Question found with no question name.");
                    }

                    if (!IsValidName(token.Value))
                    {
                        throw new Exception(DocxReaderAlertMessages.InvalidQuestionName(token.Value));
                    }

                    return GetUniqueQuestionName(token.Value);
                // Any other token at the head means setting tokens came before the first question
                // token, for example right after the start tag. The key is reported and the queue
                // is dropped.
                case DocxToken token:
                    throw new Exception(DocxReaderAlertMessages.TokenOutOfQuestion(token.Key));
                case DocxText text:
                    throw new Exception(DocxReaderAlertMessages.NonTokenOutOfQuestion(text.Text));
                case DocxListItem listItem:
                    throw new Exception(DocxReaderAlertMessages.NonTokenOutOfQuestion(listItem.Text));
            }

            return null;
        }

        /// <summary>
        /// A question name must start with an alphabetic character and contain only up to 24 alphanumeric
        /// characters.
        /// </summary>
        private bool IsValidName(string name)
        {
            // Examples: "Q1" and "Brand" pass. "1Q", "Q 1" and "Q_1" fail, as does any name longer
            // than 24 characters.
            return Regex.IsMatch(name, @"^[A-Za-z][A-Za-z0-9]{0,23}$");
        }

        /// <summary>
        /// If a question has a repeated name, we will automatically generate a new name which
        /// does not overlap with any existing questions. New names have a shortened prefix of
        /// the repeated name and a number suffix.
        /// </summary>
        private string GetUniqueQuestionName(string name)
        {
            // The lookup ignores case, so a later "q1" counts as a repeat of "Q1". A second "Q3"
            // becomes "Q4" if that is free, with a warning naming both.
            if (_uniqueNames.Contains(name))
            {
                string validAndUniqueName = GetValidAndUniqueName(name);
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.RepeatQuestionName(name, validAndUniqueName));
                return validAndUniqueName;
            }

            _uniqueNames.Add(name);
            return name;
        }

        /// <summary>
        /// Truncates a name to at most 24 characters. If the name repeats an existing name, it is
        /// truncated and renamed with a number suffix that makes the name unique. The resulting
        /// name is registered as used.
        /// </summary>
        private string GetValidAndUniqueName(string name)
        {
            // Question names reaching here are at most 24 characters, but list names and default
            // list names can be longer. "CustomerSatisfactionQ" plus "List" has 25 characters and
            // is cut to "CustomerSatisfactionQLis".
            if (name.Length > 24)
            {
                name = name.Substring(0, 24);
            }

            string validAndUniqueName = name;
            if (_uniqueNames.Contains(validAndUniqueName))
            {
                // Cutting to 20 leaves room for a suffix of up to four digits within 24
                // characters. A taken "CustomerSatisfactionQLis" becomes "CustomerSatisfaction",
                // which has no trailing digits, so the first candidate is "CustomerSatisfaction1".
                if (name.Length > 20)
                {
                    name = name.Substring(0, Math.Min(name.Length, 20));
                }

                // Trailing digits are split off so that numbering continues from them: "Q3" gives
                // prefix "Q" and suffix 3.
                Match match = Regex.Match(name, _questionListNameRegex);
                string nameWithoutSuffix = match.Groups[QuestionListNameRegexPrefixGroup].Value;
                // No trailing digits, or more digits than an int holds, starts the count at 1.
                // "Brand" tries "Brand1" first, and "Q" followed by nineteen digits tries "Q1".
                if (!int.TryParse(match.Groups[QuestionListNameRegexSuffixGroup].Value, out int suffix))
                {
                    suffix = 1;
                }
                
                // The first candidate reuses the parsed suffix, which rebuilds the taken name when
                // nothing was cut. The loop then counts up until the case-insensitive set has no
                // match: with "Q3" and "Q4" taken, it tries Q3, then Q4, and returns Q5.
                do
                {
                    validAndUniqueName = $"{nameWithoutSuffix}{suffix}";
                    suffix++;
                }
                while (_uniqueNames.Contains(validAndUniqueName));
            }

            // Registers whichever name is returned, whether or not it was changed, so every later
            // question and list sees it as used.
            _uniqueNames.Add(validAndUniqueName);
            return validAndUniqueName;
        }

        /// <summary>
        /// Builds the question object for the queue body. For list-based types, the lists are
        /// finalized after the settings, which fill them, and before the type's finalizer, which
        /// checks limits against their item counts.
        /// </summary>
        private Question ProcessQuestion(string name)
        {
            // The type token may sit anywhere in the body. Every one is collected and removed
            // first, so the remaining processables can be consumed strictly in order.
            List<DocxProcessable> questionTypeTokenQueue = _processablesQueue.Where(p => p is DocxToken token && IsQuestionTypeToken(token)).ToList();
            _processablesQueue.RemoveAll(p => p is DocxToken token && IsQuestionTypeToken(token));

            // Zero or several type tokens throw, and ProcessQueue turns that into an error alert
            // that drops the question.
            if (questionTypeTokenQueue.Count == 0)
            {
                throw new Exception(DocxReaderAlertMessages.MissingQuestionType(name));
            }

            if (questionTypeTokenQueue.Count > 1)
            {
                throw new Exception(DocxReaderAlertMessages.MultipleQuestionType(name));
            }

            // The cast holds because the filter kept only DocxToken instances. The type comes from
            // the token's value, matched ignoring case, such as "[Type: Semantic Differential]" or
            // "[Type: SemDiff]".
            var questionTypeToken = (DocxToken) questionTypeTokenQueue[0];
            if (IsQuestionTypeTokenSelect(questionTypeToken))
            {
                var selectQuestionImportSettings = new SelectQuestion
                {
                    Name = name
                };
                ProcessQuestionSettings(selectQuestionImportSettings);
                // The default list name is the question name plus "List", such as "Q1List". It is
                // used when the document gave no name or an invalid one.
                selectQuestionImportSettings.List = FinalizeList(selectQuestionImportSettings.List, $"{selectQuestionImportSettings.Name}List");
                FinalizeSelectQuestionSettings(selectQuestionImportSettings);
                return selectQuestionImportSettings;
            }

            if (IsQuestionTypeTokenNumeric(questionTypeToken))
            {
                var numericQuestionImportSettings = new NumericQuestion
                {
                    Name = name
                };
                ProcessQuestionSettings(numericQuestionImportSettings);
                FinalizeNumericQuestionSettings(numericQuestionImportSettings);
                return numericQuestionImportSettings;
            }

            if (IsQuestionTypeTokenOpenEnd(questionTypeToken))
            {
                var openEndQuestionImportSettings = new OpenEndQuestion
                {
                    Name = name
                };
                ProcessQuestionSettings(openEndQuestionImportSettings);
                FinalizeOpenEndSettings(openEndQuestionImportSettings);
                return openEndQuestionImportSettings;
            }

            if (IsQuestionTypeTokenConstantSum(questionTypeToken))
            {
                var constantSumQuestionImportSettings = new ConstantSumQuestion
                {
                    Name = name
                };
                ProcessQuestionSettings(constantSumQuestionImportSettings);
                constantSumQuestionImportSettings.List = FinalizeList(constantSumQuestionImportSettings.List, $"{constantSumQuestionImportSettings.Name}List");
                FinalizeConstantSumSettings(constantSumQuestionImportSettings);
                return constantSumQuestionImportSettings;
            }

            if (IsQuestionTypeTokenRanking(questionTypeToken))
            {
                var rankingQuestionImportSettings = new RankingQuestion
                {
                    Name = name
                };
                ProcessQuestionSettings(rankingQuestionImportSettings);
                rankingQuestionImportSettings.List = FinalizeList(rankingQuestionImportSettings.List, $"{rankingQuestionImportSettings.Name}List");
                FinalizeRankingSettings(rankingQuestionImportSettings);
                return rankingQuestionImportSettings;
            }

            if (IsQuestionTypeTokenSemanticDiff(questionTypeToken))
            {
                var semanticDiffQuestionImportSettings = new SemanticDifferentialQuestion
                {
                    Name = name
                };
                ProcessQuestionSettings(semanticDiffQuestionImportSettings);
                semanticDiffQuestionImportSettings.LeftSideList = FinalizeList(semanticDiffQuestionImportSettings.LeftSideList, $"{semanticDiffQuestionImportSettings.Name}LeftList");
                semanticDiffQuestionImportSettings.RightSideList = FinalizeList(semanticDiffQuestionImportSettings.RightSideList, $"{semanticDiffQuestionImportSettings.Name}RightList");
                // The scale list exists only if a scale-list token created it. A missing scale
                // list stays null so FinalizeSemanticDiffSettings can report absent scaling.
                if (semanticDiffQuestionImportSettings.ScaleList != null)
                {
                    semanticDiffQuestionImportSettings.ScaleList = FinalizeList(semanticDiffQuestionImportSettings.ScaleList, $"{semanticDiffQuestionImportSettings.Name}ScaleList");
                }

                FinalizeSemanticDiffSettings(semanticDiffQuestionImportSettings);
                return semanticDiffQuestionImportSettings;
            }

            if (IsQuestionTypeTokenGrid(questionTypeToken))
            {
                var gridQuestionImportSettings = new GridQuestion
                {
                    Name = name
                };

                ProcessQuestionSettings(gridQuestionImportSettings);
                gridQuestionImportSettings.RowList = FinalizeList(gridQuestionImportSettings.RowList, $"{gridQuestionImportSettings.Name}RowList");
                // Grid defaults are "<name>RowList" and "<name>ColList". For a 24-character
                // question name these exceed 24 characters and are cut by GetValidAndUniqueName.
                gridQuestionImportSettings.ColumnList = FinalizeList(gridQuestionImportSettings.ColumnList, $"{gridQuestionImportSettings.Name}ColList");
                FinalizeGridSettings(gridQuestionImportSettings);
                return gridQuestionImportSettings;
            }

            // Text questions only collect their settings. No finalizer runs, so Required and the
            // other settings stay as the tokens left them.
            if (IsQuestionTypeTokenText(questionTypeToken))
            {
                var textQuestionImportSettings = new TextQuestion
                {
                    Name = name
                };
                ProcessQuestionSettings(textQuestionImportSettings);
                return textQuestionImportSettings;
            }

            if (IsQuestionTypeTokenTerminate(questionTypeToken))
            {
                var terminationQuestionImportSettings = new TerminationQuestionImportSettings
                {
                    Name = name
                };
                ProcessQuestionSettings(terminationQuestionImportSettings);
                FinalizeTerminateSettings(terminationQuestionImportSettings);
                return terminationQuestionImportSettings;
            }

            // A type value matching none of the patterns drops the question with an error alert.
            throw new Exception(DocxReaderAlertMessages.InvalidQuestionType(name));
        }

        /// <summary>
        /// Consumes the queue from its head until it is empty. Every branch removes at least the
        /// head element: text handlers stop only after consuming text, list items are always
        /// removed, and token handlers remove or throw. That is what keeps this loop from spinning.
        /// </summary>
        private void ProcessQuestionSettings(Question question)
        {
            while (_processablesQueue.Count > 0)
            {
                DocxProcessable firstProcessable = _processablesQueue[0];
                switch (firstProcessable)
                {
                    case DocxToken token:
                        ProcessQuestionSettingsToken(question, token);
                        break;
                    case DocxText text:
                        // Untagged text before any heading token goes to Header1, because
                        // ProcessQuestionText falls back to it when no builder is given.
                        ProcessQuestionText(question);
                        break;
                    case DocxListItem listItem:
                        ProcessQuestionSettingsListItem(question, listItem);
                        break;
                }
            }
        }

        /// <summary>
        /// Dispatches on the key in a fixed order, and the first matching predicate wins. A key
        /// that matches none throws, which makes ProcessQueue drop the whole question with an error
        /// alert.
        /// </summary>
        private void ProcessQuestionSettingsToken(Question question, DocxToken token)
        {
            if (IsHeader1Token(token))
            {
                ProcessHeader1Token(question);
            }
            else if (IsHeader2Token(token))
            {
                ProcessHeader2Token(question);
            }
            else if (IsQuestionTextToken(token))
            {
                ProcessQuestionTextToken(question);
            }
            else if (IsFooterToken(token))
            {
                ProcessFooterToken(question);
            }
            else if (IsCodeToken(token))
            {
                // A code block met outside a text section is appended to Header1, the same
                // fallback as untagged text.
                ProcessQuestionText(question, null);
            }
            else if (IsEndCodeToken(token))
            {
                // An end-code tag with no open code block is removed and reported, and the
                // question goes on being read.
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.EndCodeBeforeStart(question.Name));
                _processablesQueue.RemoveAt(0);
            }
            else if (IsListToken(token))
            {
                ProcessListToken(question, token);
            }
            else if (IsLeftListToken(token))
            {
                ProcessLeftListToken(question, token);
            }
            else if (IsRightListToken(token))
            {
                ProcessRightListToken(question, token);
            }
            else if (IsScaleListToken(token))
            {
                ProcessScaleListToken(question, token);
            }
            else if (IsRowListToken(token))
            {
                ProcessRowListToken(question, token);
            }
            else if (IsColumnListToken(token))
            {
                ProcessColumnListToken(question, token);
            }
            else if (IsSkipToken(token))
            {
                ProcessSkipToken(question, token);
            }
            else if (IsPreSkipToken(token))
            {
                ProcessPreSkipToken(question, token);
            }
            else if (IsRequiredToken(token))
            {
                ProcessRequiredToken(question);
            }
            else if (IsNotRequiredToken(token))
            {
                ProcessNotRequiredToken(question);
            }
            else if (IsRandomizeToken(token))
            {
                ProcessRandomizeToken(question);
            }
            else if (IsRandomizeRowsToken(token))
            {
                ProcessRandomizeRowsToken(question);
            }
            else if (IsRandomizeColumnsToken(token))
            {
                ProcessRandomizeColumnsToken(question);
            }
            else if (IsRandomizeItemsToken(token))
            {
                ProcessRandomizeItemsToken(question);
            }
            else if (IsRadioToken(token))
            {
                ProcessRadioToken(question);
            }
            else if (IsCheckboxToken(token))
            {
                ProcessCheckboxToken(question);
            }
            else if (IsDropdownToken(token))
            {
                ProcessDropdownToken(question);
            }
            else if (IsNumericToken(token))
            {
                ProcessNumericToken(question);
            }
            else if (IsDragToContainerToken(token))
            {
                ProcessDragToContainerToken(question);
            }
            else if (IsSortVerticallyToken(token))
            {
                ProcessSortVerticallyToken(question);
            }
            else if (IsSortHorizontallyToken(token))
            {
                ProcessSortHorizontallyToken(question);
            }
            else if (IsSliderToken(token))
            {
                ProcessSliderToken(question);
            }
            else if (IsOpenEndToken(token))
            {
                ProcessOpenEndToken(question);
            }
            else if (IsMinimumToken(token))
            {
                ProcessMinimumToken(question, token);
            }
            else if (IsMaximumToken(token))
            {
                ProcessMaximumToken(question, token);
            }
            else if (IsDontKnowToken(token))
            {
                ProcessDontKnowToken(question, token);
            }
            else if (IsTotalToken(token))
            {
                ProcessTotalToken(question, token);
            }
            else if (IsPartialToken(token))
            {
                ProcessPartialToken(question, token);
            }
            else if (IsLeftToken(token))
            {
                ProcessLeftToken(question, token);
            }
            else if (IsRightToken(token))
            {
                ProcessRightToken(question, token);
            }
            else if (IsDecimalsToken(token))
            {
                ProcessDecimalsToken(question);
            }
            else if (IsSingleLineToken(token))
            {
                ProcessSingleLineToken(question);
            }
            else if (IsMultipleLinesToken(token))
            {
                ProcessMultipleLinesToken(question);
            }
            else if (IsDirectionToken(token))
            {
                ProcessDirectionToken(question, token);
            }
            else if (IsQualifiedToken(token))
            {
                ProcessQualifiedToken(question);
            }
            else if (IsDisqualifiedToken(token))
            {
                ProcessDisqualifiedToken(question);
            }
            else if (IsLinkToken(token))
            {
                ProcessLinkToken(question, token);
            }
            else
            {
                throw new Exception(DocxReaderAlertMessages.BadToken(question.Name, token.Key));
            }
        }

        /// <summary>
        /// A list item that does not follow a list token. For single-list types it joins the
        /// question's list; for types with several lists or none, it is reported and dropped.
        /// </summary>
        private void ProcessQuestionSettingsListItem(Question question, DocxListItem listItem)
        {
            switch (question)
            {
                case SelectQuestion selectQuestion:
                    AddBrasatecListItem(selectQuestion.List, listItem.Text);
                    break;
                case ConstantSumQuestion constantSumQuestion:
                    AddBrasatecListItem(constantSumQuestion.List, listItem.Text);
                    break;
                case RankingQuestion rankingQuestion:
                    AddBrasatecListItem(rankingQuestion.List, listItem.Text);
                    break;
                case SemanticDifferentialQuestion semanticDifferentialQuestion:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DefaultedListItemInSemanticDiff(question.Name));
                    break;
                case GridQuestion gridQuestionImportSettings:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DefaultedListItemInGrid(question.Name));
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DefaultedListItemInListlessQuestion(question.Name));
                    break;
            }

            // The item is removed whether it was used or not.
            _processablesQueue.RemoveAt(0);
        }

        /// <summary>
        /// The heading token is removed first, so ProcessQuestionText starts at the text after it.
        /// Text keeps being appended to that builder until a token other than a code marker stops
        /// it.
        /// </summary>
        private void ProcessHeader1Token(Question question)
        {
            _processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Header1);
        }

        private void ProcessHeader2Token(Question question)
        {
            _processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Header2);
        }

        /// <summary>
        /// Semantic differential and grid questions have no question text, so their body text goes
        /// to Header1 with a warning.
        /// </summary>
        private void ProcessQuestionTextToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is SemanticDifferentialQuestion || question is GridQuestion)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportQuestionText(question.Name));
                ProcessQuestionText(question, question.Header1);
            }
            else
            {
                ProcessQuestionText(question, question.QuestionText);
            }
        }

        private void ProcessFooterToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Footer);
        }

        /// <summary>
        /// Processes the processable queue as plain question text until relinquishing control
        /// to the processor.
        /// </summary>
        private void ProcessQuestionText(Question question, StringBuilder stringBuilder = null)
        {
            // implicitText marks text that had no heading token. There, a list item ends the text
            // so the item can be read as an answer option; under an explicit heading, lists are
            // rendered into the text as HTML.
            bool implicitText = stringBuilder == null;
            if (stringBuilder == null)
            {
                stringBuilder = question.Header1;
            }

            bool finished = false;
            // Stops at an empty queue or when a handler sets finished. Only text, list items and
            // code blocks are consumed here.
            while (_processablesQueue.Count > 0 && !finished)
            {
                DocxProcessable processable = _processablesQueue[0];
                switch (processable)
                {
                    case DocxToken token:
                        ProcessTokenInQuestionText(question, stringBuilder, token, ref finished);
                        break;
                    case DocxText _:
                        ProcessTextInQuestionText(stringBuilder);
                        break;
                    case DocxListItem listItem:
                        ProcessListItemInQuestionText(stringBuilder, listItem, implicitText, ref finished);
                        break;
                }
            }
        }

        /// <summary>
        /// A code token opens a block whose texts are appended with their b/i/u tags removed, and
        /// which should close with an end-code token. Any other token ends the text section without
        /// being consumed, so ProcessQuestionSettings handles it next.
        /// </summary>
        private void ProcessTokenInQuestionText(Question question, StringBuilder stringBuilder, DocxToken token, ref bool finished)
        {
            if (IsCodeToken(token))
            {
                _processablesQueue.RemoveAt(0);
                ProcessTextInQuestionText(stringBuilder, true);
                // If no end-code token follows the block, the code text is kept, a warning is
                // raised, and the next processable is left for the caller.
                if (_processablesQueue.Count != 0 && _processablesQueue[0] is DocxToken endCodeToken && IsEndCodeToken(endCodeToken))
                {
                    _processablesQueue.RemoveAt(0);
                }
                else
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.StartCodeWithoutEnd(question.Name));
                }
            }
            else
            {
                finished = true;
            }
        }

        /// <summary>
        /// Appends each text processable that follows. A single paragraph is kept plain; once a
        /// second non-blank one arrives, the section switches to one &lt;p&gt; element per
        /// paragraph, separated by blank lines. "Hello" then "World" give
        /// "&lt;p&gt;Hello&lt;/p&gt;", an empty line and "&lt;p&gt;World&lt;/p&gt;", each followed
        /// by a line break.
        /// </summary>
        private void ProcessTextInQuestionText(StringBuilder stringBuilder, bool unformatted = false)
        {
            // Both flags are read from the builder's current content. A later call on the same
            // section, after a code block or a list, continues in the format already chosen.
            bool firstText = stringBuilder.Length == 0;
            bool htmlFormatted = stringBuilder.ToString().StartsWith("<p>");
            while (_processablesQueue.Count > 0 && _processablesQueue[0] is DocxText text)
            {
                if (!string.IsNullOrWhiteSpace(text.Text))
                {
                    // The switch wraps the whole existing content, trimmed at the end, in one <p>.
                    // This also happens before code-block text is appended.
                    if (!firstText && !htmlFormatted)
                    {
                        string beginning = stringBuilder.ToString().TrimEnd();
                        stringBuilder.Clear();
                        stringBuilder.AppendLine($"<p>{beginning}</p>");
                        htmlFormatted = true;
                    }

                    if (!unformatted)
                    {
                        if (!firstText)
                        {
                            stringBuilder.AppendLine();
                        }

                        if (htmlFormatted)
                        {
                            stringBuilder.AppendLine($"<p>{text.Text}</p>");
                        }
                        else
                        {
                            stringBuilder.AppendLine(text.Text);
                        }
                    }
                    else
                    {
                        // Code text gets neither <p> wrapping nor a blank separator line; only its
                        // formatting tags are stripped.
                        stringBuilder.AppendLine(RemoveHtmlTagsInText(text.Text));
                    }

                    firstText = false;
                }

                // Whitespace-only texts are consumed without output and leave firstText unchanged.
                _processablesQueue.RemoveAt(0);
            }
        }

        /// <summary>
        /// Renders a run of list items that share a numbering id as an HTML list inside an explicit
        /// text section.
        /// </summary>
        private void ProcessListItemInQuestionText(StringBuilder stringBuilder, DocxListItem listItem, bool implicitText, ref bool finished)
        {
            if (implicitText)
            {
                finished = true;
                return;
            }

            // Finds the numbering instance by the item's numbering id, then its abstract
            // definition, then the level of the first item. _numbering and each lookup must find
            // an entry; a missing one is dereferenced as null, and the resulting exception makes
            // ProcessQueue drop the question with an error alert.
            int abstractId = (int)_numbering.Elements<NumberingInstance>().SingleOrDefault(i => i.NumberID == listItem.NumberingId).AbstractNumId.Val;
            NumberFormatValues numberFormatValue = _numbering.Elements<AbstractNum>().SingleOrDefault(i => i.AbstractNumberId == abstractId).Elements<Level>().Where(l => l.LevelIndex == listItem.LevelIndex).FirstOrDefault().NumberingFormat.Val;
            // A decimal numbering format opens an ordered list, and any other format an unordered
            // one. The choice is made once, from the first item.
            stringBuilder.AppendLine(numberFormatValue == NumberFormatValues.Decimal ? "<ol>" : "<ul>");

            // Items are grouped by numbering id only, so items at deeper levels of the same list
            // are flattened into one list element. The first item is the head of the queue, so it
            // is always consumed here.
            while (_processablesQueue.Count != 0 && _processablesQueue[0] is DocxListItem item && item.NumberingId == listItem.NumberingId)
            {
                stringBuilder.AppendLine($"\t<li>{item.Text}</li>");
                _processablesQueue.RemoveAt(0);
            }

            stringBuilder.AppendLine(numberFormatValue == NumberFormatValues.Decimal ? "</ol>" : "</ul>");
        }

        /// <summary>
        /// Fills the question's list from the list token. For types without a single list, the
        /// items that follow are still consumed into a discarded list so they are not read as
        /// anything else, and an error alert is added.
        /// </summary>
        private void ProcessListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case SelectQuestion selectQuestion:
                    ProcessListItems(selectQuestion.List , token.Value);
                    break;
                case ConstantSumQuestion constantSumQuestion:
                    ProcessListItems(constantSumQuestion.List, token.Value);
                    break;
                case RankingQuestion rankingQuestion:
                    ProcessListItems(rankingQuestion.List , token.Value);
                    break;
                case SemanticDifferentialQuestion _:
                    ProcessListItems(new BrasatecList() , null);
                    AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.SemanticDiffDoesNotSupportList(question.Name));
                    break;
                case GridQuestion _:
                    ProcessListItems(new BrasatecList() , null);
                    AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.GridDoesNotSupportList(question.Name));
                    break;
                default:
                    ProcessListItems(new BrasatecList() , null);
                    AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportList(question.Name));
                    break;
            }
        }

        private void ProcessLeftListToken(Question question, DocxToken token)
        {
            if (question is SemanticDifferentialQuestion semanticDifferentialQuestion)
            {
                ProcessListItems(semanticDifferentialQuestion.LeftSideList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList() , null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportLeftList(question.Name));
            }
        }

        private void ProcessRightListToken(Question question, DocxToken token)
        {
            if (question is SemanticDifferentialQuestion semanticDifferentialQuestion)
            {
                ProcessListItems(semanticDifferentialQuestion.RightSideList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList() , null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportRightList(question.Name));
            }
        }

        /// <summary>
        /// The scale list is created on first use, so its presence later tells the finalizer that
        /// scaling was given.
        /// </summary>
        private void ProcessScaleListToken(Question question, DocxToken token)
        {
            if (question is SemanticDifferentialQuestion semanticDifferentialQuestion)
            {
                if (semanticDifferentialQuestion.ScaleList == null)
                {
                    semanticDifferentialQuestion.ScaleList = new BrasatecList();
                }

                ProcessListItems(semanticDifferentialQuestion.ScaleList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList() , null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportScaleList(question.Name));
            }
        }

        private void ProcessRowListToken(Question question, DocxToken token)
        {
            if (question is GridQuestion gridQuestionImportSettings)
            {
                ProcessListItems(gridQuestionImportSettings.RowList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList() , null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportRowList(question.Name));
            }
        }

        private void ProcessColumnListToken(Question question, DocxToken token)
        {
            if (question is GridQuestion gridQuestionImportSettings)
            {
                ProcessListItems(gridQuestionImportSettings.ColumnList, token.Value);
            }
            else
            {
                ProcessListItems(new BrasatecList() , null);
                AddAlert(ErrorQueryResultType.Error, DocxReaderAlertMessages.DoesNotSupportColumnList(question.Name));
            }
        }

        /// <summary>
        /// Removes the list token at the head and names the list from its value, null for discarded
        /// lists. It then moves every list item that directly follows into the list; the first
        /// token or text ends the list and stays queued.
        /// </summary>
        private void ProcessListItems(BrasatecList list, string name)
        {
            _processablesQueue.RemoveAt(0);
            // An existing name is replaced, so a second list token for the same list renames it
            // and appends more items to it.
            list.Name = name;

            bool finished = false;
            while (_processablesQueue.Count > 0 && !finished)
            {
                switch (_processablesQueue[0])
                {
                    case DocxListItem listItem:
                        AddBrasatecListItem(list, listItem.Text);
                        _processablesQueue.RemoveAt(0);
                        break;
                    case DocxToken _:
                    case DocxText _:
                        // A token or implicit text ends the list
                        finished = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Strips the option markers from the item text and records them as flags. "None of these
        /// [Exclusive]" yields "None of these " (the space before the marker remains) with only the
        /// exclusive flag. "Other [Other|Exclusive]" was split earlier into two tokens, so it sets
        /// both flags.
        /// </summary>
        private void AddBrasatecListItem(BrasatecList list, string text)
        {
            bool hasOtherSpecifyToken = HasOtherSpecifyToken(ref text);
            bool hasExclusiveToken = HasExclusiveToken(ref text);
            list.Items.Add(new ListItem(text, hasOtherSpecifyToken, hasExclusiveToken));
        }

        /// <summary>
        /// Registers a question's list under a unique name and returns the list the question should
        /// use, which may be an earlier list.
        /// </summary>
        private BrasatecList FinalizeList(BrasatecList list, string defaultName)
        {
            bool missingName = string.IsNullOrEmpty(list.Name);
            if (!missingName)
            {
                // Same list ids reference the same list
                bool sameIds = _brasatecLists.Where(l => l == list).Count() > 0;

                // Same list names with no items substitute as alias for list with item
                bool aliasForList = _brasatecLists.Where(l => l.Name == list.Name).Count() > 0 && list.Items.Count == 0;

                // A list already registered, or a named list with no items whose name matches a
                // registered list, is replaced by the first registered list of that name; this
                // name test uses ordinal, case-sensitive ==. If Q1 has [List: Brands] with items
                // and Q2 has [List: Brands] with none, Q2 shares Q1's list. If Q2's list had
                // items, it would be renamed instead.
                if (sameIds || aliasForList)
                {
                    list = _brasatecLists.Where(l => l.Name == list.Name).FirstOrDefault();
                    return list;
                }
            }

            string potentialNewName = list.Name;
            // A missing name, or one that is not a letter followed by up to 23 letters or digits,
            // falls back to the default, such as "Q1List".
            bool invalidName = missingName || !IsValidName(list.Name);
            if (invalidName)
            {
                potentialNewName = defaultName;
            }

            // Lists draw on the same name set as questions, so a list named like an existing
            // question or list gets a numbered name.
            string validAndUniqueName = GetValidAndUniqueName(potentialNewName);
            // Warns only when the document gave a name and it had to change. "My List" becomes the
            // default name, and a second "Brands" that has items becomes "Brands1".
            if (!missingName && list.Name != validAndUniqueName)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.InvalidOrRepeatListName(list.Name, validAndUniqueName));
            }

            list.Name = validAndUniqueName;
            // Registered after naming, so later questions can find it by name.
            _brasatecLists.Add(list);
            return list;
        }

        private void ProcessSkipToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            // Termination questions ignore skips with a warning; every other type accepts any
            // number of them.
            if (question is TerminationQuestionImportSettings)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSkip(question.Name));
            }
            else
            {
                ProcessSkip(question, SkipType.PostSkip, token.Value);
            }
        }

        private void ProcessPreSkipToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            if (question is TerminationQuestionImportSettings)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSkip(question.Name));
            }
            else
            {
                ProcessSkip(question, SkipType.PreSkip, token.Value);
            }
        }

        /// <summary>
        /// An unrecognized target or condition is reported as a warning and no skip is added. Valid
        /// skips accumulate in document order.
        /// </summary>
        private void ProcessSkip(Question question, SkipType type, string tokenValue)
        {
            Skip skip = GetSkip(type, tokenValue);
            if (skip != null)
            {
                question.Skips.Add(skip);
            }
            else
            {
                string alertMessage = type == SkipType.PostSkip ? DocxReaderAlertMessages.InvalidSkip(question.Name, tokenValue) : DocxReaderAlertMessages.InvalidPreSkip(question.Name, tokenValue);
                AddAlert(ErrorQueryResultType.Warning, alertMessage);
            }
        }
        private void ProcessRequiredToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            // Required and not-required apply to these seven types. Other types warn and keep
            // their value.
            if (question is SelectQuestion 
                || question is NumericQuestion 
                || question is OpenEndQuestion 
                || question is ConstantSumQuestion 
                || question is RankingQuestion 
                || question is SemanticDifferentialQuestion
                || question is GridQuestion)
            {
                // Warns when a different value was already set, for example [Required] followed by
                // [Not Required]. The later token wins.
                CheckForOverwriting(question.Required, true, DocxReaderAlertMessages.OverwrittenRequired(question.Name));
                question.Required = true;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRequire(question.Name));
            }
        }

        private void ProcessNotRequiredToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is SelectQuestion 
                || question is NumericQuestion 
                || question is OpenEndQuestion 
                || question is ConstantSumQuestion 
                || question is RankingQuestion 
                || question is SemanticDifferentialQuestion
                || question is GridQuestion)
            {
                CheckForOverwriting(question.Required, false, DocxReaderAlertMessages.OverwrittenRequired(question.Name));
                question.Required = false;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportNotRequire(question.Name));
            }
        }

        private void ProcessRandomizeToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion selectQuestionImportSettings:
                    selectQuestionImportSettings.Randomize = true;
                    break;
                case ConstantSumQuestion constantSumQuestionImportSettings:
                    constantSumQuestionImportSettings.Randomize = true;
                    break;
                case RankingQuestion rankingQuestionImportSettings :
                    rankingQuestionImportSettings .Randomize = true;
                    break;
                // A plain randomize token on a semantic differential is applied as row
                // randomization, with a warning that the plain form is not supported.
                case SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings :
                    semanticDifferentialQuestionImportSettings.RandomizeRows = true;
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.SemanticDiffDoesNotSupportRandomize(question.Name));
                    break;
                case GridQuestion gridQuestionImportSettings:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.GridDoesNotSupportRandomize(question.Name));
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomize(question.Name));
                    break;
            }
        }

        private void ProcessRandomizeRowsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings:
                    semanticDifferentialQuestionImportSettings.RandomizeRows = true;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    gridQuestionImportSettings.RandomizeRows = true;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeRows(question.Name));
                    break;
            }
        }

        private void ProcessRandomizeColumnsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings:
                    // Column and item randomization share one field on semantic differentials,
                    // with None as the unset value. A switch from Columns to IndividualItems
                    // warns, and the later token wins.
                    CheckForOverwriting(semanticDifferentialQuestionImportSettings.RandomizeColumns, SemanticDifferentialColumnRandomization.Columns, DocxReaderAlertMessages.OverwrittenRandomizationSemanticDiff(question.Name), SemanticDifferentialColumnRandomization.None);
                    semanticDifferentialQuestionImportSettings.RandomizeColumns = SemanticDifferentialColumnRandomization.Columns;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    gridQuestionImportSettings.RandomizeColumns = true;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeColumns(question.Name));
                    break;
            }
        }

        private void ProcessRandomizeItemsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings)
            {
                CheckForOverwriting(semanticDifferentialQuestionImportSettings.RandomizeColumns, SemanticDifferentialColumnRandomization.IndividualItems, DocxReaderAlertMessages.OverwrittenRandomizationSemanticDiff(question.Name), SemanticDifferentialColumnRandomization.None);
                semanticDifferentialQuestionImportSettings.RandomizeColumns = SemanticDifferentialColumnRandomization.IndividualItems;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeItems(question.Name));
            }
        }

        private void ProcessRadioToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion selectQuestionImportSettings:
                    // Each input-type token passes the type's Undefined value as the unset
                    // default, so only a change between two explicit input types warns.
                    CheckForOverwriting(selectQuestionImportSettings.Type, SelectInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name), SelectInputType.Undefined);
                    selectQuestionImportSettings.Type = SelectInputType.RadioButton;
                    break;
                case SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings:
                    CheckForOverwriting(semanticDifferentialQuestionImportSettings.Type, SemanticDifferentialInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeSemanticDiff(question.Name), SemanticDifferentialInputType.Undefined);
                    semanticDifferentialQuestionImportSettings.Type = SemanticDifferentialInputType.RadioButton;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    CheckForOverwriting(gridQuestionImportSettings.Type, GridInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name), GridInputType.Undefined);
                    gridQuestionImportSettings.Type = GridInputType.RadioButton;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name));
                    break;
            }
        }

        private void ProcessCheckboxToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion selectQuestionImportSettings:
                    CheckForOverwriting(selectQuestionImportSettings.Type, SelectInputType.Checkbox, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name), SelectInputType.Undefined);
                    selectQuestionImportSettings.Type = SelectInputType.Checkbox;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    CheckForOverwriting(gridQuestionImportSettings.Type, GridInputType.Checkbox, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name), GridInputType.Undefined);
                    gridQuestionImportSettings.Type = GridInputType.Checkbox;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name));
                    break;
            }
        }

        private void ProcessDropdownToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch(question)
            {
                case SelectQuestion selectQuestionImportSettings:
                    CheckForOverwriting(selectQuestionImportSettings.Type, SelectInputType.Dropdown, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name), SelectInputType.Undefined);
                    selectQuestionImportSettings.Type = SelectInputType.Dropdown;
                    break;
                case RankingQuestion rankingQuestionImportSettings :
                    CheckForOverwriting(rankingQuestionImportSettings.Type, RankingInputType.Dropdown, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name), RankingInputType.Undefined);
                    rankingQuestionImportSettings.Type = RankingInputType.Dropdown;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name));
                    break;
            }
        }

        /// <summary>
        /// This is the Numeric input-type key for ranking and grid questions, not the Numeric
        /// question type, which is a value of the type token.
        /// </summary>
        private void ProcessNumericToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case RankingQuestion rankingQuestionImportSettings:
                    CheckForOverwriting(rankingQuestionImportSettings.Type, RankingInputType.Numeric, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name), RankingInputType.Undefined);
                    rankingQuestionImportSettings.Type = RankingInputType.Numeric;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    CheckForOverwriting(gridQuestionImportSettings.Type, GridInputType.Numeric, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name), GridInputType.Undefined);
                    gridQuestionImportSettings.Type = GridInputType.Numeric;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportNumeric(question.Name));
                    break;
            }
        }

        private void ProcessDragToContainerToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is RankingQuestion rankingQuestionImportSettings)
            {
                CheckForOverwriting(rankingQuestionImportSettings.Type, RankingInputType.DragToContainer, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name), RankingInputType.Undefined);
                rankingQuestionImportSettings.Type = RankingInputType.DragToContainer;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDragToContainer(question.Name));
            }
        }

        private void ProcessSortVerticallyToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is RankingQuestion rankingQuestionImportSettings)
            {
                CheckForOverwriting(rankingQuestionImportSettings.Type, RankingInputType.SortVertically, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name), RankingInputType.Undefined);
                rankingQuestionImportSettings.Type = RankingInputType.SortVertically;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSortVertically(question.Name));
            }
        }

        private void ProcessSortHorizontallyToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is RankingQuestion rankingQuestionImportSettings)
            {
                CheckForOverwriting(rankingQuestionImportSettings.Type, RankingInputType.SortHorizontally, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name), RankingInputType.Undefined);
                rankingQuestionImportSettings.Type = RankingInputType.SortHorizontally;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSortHorizontally(question.Name));
            }
        }

        private void ProcessSliderToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings)
            {
                CheckForOverwriting(semanticDifferentialQuestionImportSettings.Type, SemanticDifferentialInputType.Slider, DocxReaderAlertMessages.OverwrittenInputTypeSemanticDiff(question.Name), SemanticDifferentialInputType.Undefined);
                semanticDifferentialQuestionImportSettings.Type = SemanticDifferentialInputType.Slider;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSlider(question.Name));
            }
        }

        private void ProcessOpenEndToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is GridQuestion gridQuestionImportSettings)
            {
                CheckForOverwriting(gridQuestionImportSettings.Type, GridInputType.OpenEnd, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name), GridInputType.Undefined);
                gridQuestionImportSettings.Type = GridInputType.OpenEnd;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportOpenEnd(question.Name));
            }
        }

        private void ProcessDirectionToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            if (question is GridQuestion gridQuestionImportSettings)
            {
                // Accepts "Row", "Rows", "Column" or "Columns", ignoring case. Anything else is
                // reported, and the direction stays unset for the finalizer to default to rows.
                if (IsDirectionTokenRows(token))
                {
                    CheckForOverwriting(gridQuestionImportSettings.Direction, GridDirection.Rows, DocxReaderAlertMessages.OverwrittenDirection(question.Name), GridDirection.Undefined);
                    gridQuestionImportSettings.Direction = GridDirection.Rows;
                }
                else if (IsDirectionTokenColumns(token))
                {
                    CheckForOverwriting(gridQuestionImportSettings.Direction, GridDirection.Columns, DocxReaderAlertMessages.OverwrittenDirection(question.Name), GridDirection.Undefined);
                    gridQuestionImportSettings.Direction = GridDirection.Columns;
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

        private void ProcessMinimumToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            // Select, open-end and ranking limits are parsed as integers; numeric and grid limits
            // are parsed as doubles.
            switch (question)
            {
                case SelectQuestion selectQuestionImportSettings:
                    selectQuestionImportSettings.Minimum = ProcessMinimumTokenIntegerHelper(question, token, selectQuestionImportSettings.Minimum);
                    break;
                case NumericQuestion numericQuestionImportSettings:
                    numericQuestionImportSettings.Minimum = ProcessMinimumTokenDoubleHelper(question, token, numericQuestionImportSettings.Minimum);
                    break;
                case OpenEndQuestion openEndQuestionImportSettings:
                    openEndQuestionImportSettings.Minimum = ProcessMinimumTokenIntegerHelper(question, token, openEndQuestionImportSettings.Minimum);
                    break;
                case RankingQuestion rankingQuestionImportSettings:
                    rankingQuestionImportSettings.Minimum = ProcessMinimumTokenIntegerHelper(question, token, rankingQuestionImportSettings.Minimum);
                    break;
                case GridQuestion gridQuestionImportSettings:
                    gridQuestionImportSettings.Minimum = ProcessMinimumTokenDoubleHelper(question, token, gridQuestionImportSettings.Minimum);
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportMinimum(question.Name));
                    break;
            }
        }

        private int? ProcessMinimumTokenIntegerHelper(Question question, DocxToken token, int? currentValue)
        {
            // A value that fails to parse yields null, so the previous value is kept.
            int? minimum = ProcessIntegerFromTokenValue(token, DocxReaderAlertMessages.MinimumNotInteger(question.Name), DocxReaderAlertMessages.MinimumVeryLow(question.Name), DocxReaderAlertMessages.MinimumVeryHigh(question.Name));
            CheckForOverwriting(currentValue, minimum, DocxReaderAlertMessages.OverwrittenMinimum(question.Name));
            return minimum ?? currentValue;
        }

        private double? ProcessMinimumTokenDoubleHelper(Question question, DocxToken token, double? currentValue)
        {
            double? minimum = ProcessDoubleFromTokenValue(token, DocxReaderAlertMessages.MinimumNotNumber(question.Name), DocxReaderAlertMessages.MinimumVeryLow(question.Name), DocxReaderAlertMessages.MinimumVeryHigh(question.Name));
            CheckForOverwriting(currentValue, minimum, DocxReaderAlertMessages.OverwrittenMinimum(question.Name));
            return minimum ?? currentValue;
        }

        private void ProcessMaximumToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion selectQuestionImportSettings:
                    selectQuestionImportSettings.Maximum = ProcessMaximumTokenIntegerHelper(question, token, selectQuestionImportSettings.Maximum);
                    break;
                case NumericQuestion numericQuestionImportSettings:
                    numericQuestionImportSettings.Maximum = ProcessMaximumTokenDoubleHelper(question, token, numericQuestionImportSettings.Maximum);
                    break;
                case OpenEndQuestion openEndQuestionImportSettings:
                    openEndQuestionImportSettings.Maximum = ProcessMaximumTokenIntegerHelper(question, token, openEndQuestionImportSettings.Maximum);
                    break;
                case RankingQuestion rankingQuestionImportSettings:
                    rankingQuestionImportSettings.Maximum = ProcessMaximumTokenIntegerHelper(question, token, rankingQuestionImportSettings.Maximum);
                    break;
                case GridQuestion gridQuestionImportSettings:
                    gridQuestionImportSettings.Maximum = ProcessMaximumTokenDoubleHelper(question, token, gridQuestionImportSettings.Maximum);
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportMaximum(question.Name));
                    break;
            }
        }

        private int? ProcessMaximumTokenIntegerHelper(Question question, DocxToken token, int? currentValue)
        {
            int? maximum = ProcessIntegerFromTokenValue(token, DocxReaderAlertMessages.MaximumNotInteger(question.Name), DocxReaderAlertMessages.MaximumVeryLow(question.Name), DocxReaderAlertMessages.MaximumVeryHigh(question.Name));
            CheckForOverwriting(currentValue, maximum, DocxReaderAlertMessages.OverwrittenMaximum(question.Name));
            return maximum ?? currentValue;
        }

        private double? ProcessMaximumTokenDoubleHelper(Question question, DocxToken token, double? currentValue)
        {
            double? maximum = ProcessDoubleFromTokenValue(token, DocxReaderAlertMessages.MaximumNotNumber(question.Name), DocxReaderAlertMessages.MaximumVeryLow(question.Name), DocxReaderAlertMessages.MaximumVeryHigh(question.Name));
            CheckForOverwriting(currentValue, maximum, DocxReaderAlertMessages.OverwrittenMaximum(question.Name));
            return maximum ?? currentValue;
        }

        private void ProcessDontKnowToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case NumericQuestion numericQuestionImportSettings:
                    numericQuestionImportSettings.DontKnow = ProcessDontKnowTokenHelper(question, token, numericQuestionImportSettings.DontKnow);
                    break;
                case GridQuestion gridQuestionImportSettings:
                    gridQuestionImportSettings.DontKnow = ProcessDontKnowTokenHelper(question, token, gridQuestionImportSettings.DontKnow);
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDontKnow(question.Name));
                    break;
            }
        }

        private double? ProcessDontKnowTokenHelper(Question question, DocxToken token, double? currentValue)
        {
            double? dontKnow = ProcessDoubleFromTokenValue(token, DocxReaderAlertMessages.DontKnowNotNumber(question.Name), DocxReaderAlertMessages.DontKnowVeryLow(question.Name), DocxReaderAlertMessages.DontKnowVeryHigh(question.Name));
            CheckForOverwriting(currentValue, dontKnow, DocxReaderAlertMessages.OverwrittenDontKnow(question.Name));
            return dontKnow ?? currentValue;
        }

        private void ProcessTotalToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            if (question is ConstantSumQuestion constantSumQuestionImportSettings)
            {
                double? total = ProcessDoubleFromTokenValue(token, DocxReaderAlertMessages.TotalNotNumber(question.Name), DocxReaderAlertMessages.TotalVeryLow(question.Name), DocxReaderAlertMessages.TotalVeryHigh(question.Name));
                CheckForOverwriting(constantSumQuestionImportSettings.Total, total, DocxReaderAlertMessages.OverwrittenTotal(question.Name));
                constantSumQuestionImportSettings.Total = total ?? constantSumQuestionImportSettings.Total;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportTotal(question.Name));
            }
        }

        private void ProcessPartialToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            if (question is RankingQuestion rankingQuestionImportSettings)
            {
                int? partial = ProcessIntegerFromTokenValue(token, DocxReaderAlertMessages.PartialNotInteger(question.Name), DocxReaderAlertMessages.PartialVeryLow(question.Name), DocxReaderAlertMessages.PartialVeryHigh(question.Name));
                CheckForOverwriting(rankingQuestionImportSettings.Partial, partial, DocxReaderAlertMessages.OverwrittenPartial(question.Name));
                rankingQuestionImportSettings.Partial = partial ?? rankingQuestionImportSettings.Partial;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportPartial(question.Name));
            }
        }

        private void ProcessLeftToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            if (question is SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings)
            {
                int? left = ProcessIntegerFromTokenValue(token, DocxReaderAlertMessages.LeftNotInteger(question.Name), DocxReaderAlertMessages.LeftVeryLow(question.Name), DocxReaderAlertMessages.LeftVeryHigh(question.Name));
                CheckForOverwriting(semanticDifferentialQuestionImportSettings.Left, left, DocxReaderAlertMessages.OverwrittenLeft(question.Name));
                semanticDifferentialQuestionImportSettings.Left = left ?? semanticDifferentialQuestionImportSettings.Left;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportLeft(question.Name));
            }
        }

        private void ProcessRightToken(Question question, DocxToken token)
        {
            _processablesQueue.RemoveAt(0);
            if (question is SemanticDifferentialQuestion semanticDifferentialQuestionImportSettings)
            {
                int? right = ProcessIntegerFromTokenValue(token, DocxReaderAlertMessages.RightNotInteger(question.Name), DocxReaderAlertMessages.RightVeryLow(question.Name), DocxReaderAlertMessages.RightVeryHigh(question.Name));
                CheckForOverwriting(semanticDifferentialQuestionImportSettings.Right, right, DocxReaderAlertMessages.OverwrittenRight(question.Name));
                semanticDifferentialQuestionImportSettings.Right = right ?? semanticDifferentialQuestionImportSettings.Right;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportRight(question.Name));
            }
        }

        /// <summary>
        /// Parses the value as an int and clamps it to -99999999..999999999 with a warning. Values
        /// beyond the int range fail TryParse: "[Max: 5000000000]" gives the unparseable warning
        /// and null.
        /// </summary>
        private int? ProcessIntegerFromTokenValue(DocxToken token, string unparseableAlert, string veryLowAlert, string veryHighAlert)
        {
            if (int.TryParse(token.Value, out int value))
            {
                if (value < -99999999)
                {
                    AddAlert(ErrorQueryResultType.Warning, veryLowAlert);
                    value = -99999999;
                }
                else if (value > 999999999)
                {
                    AddAlert(ErrorQueryResultType.Warning, veryHighAlert);
                    value = 999999999;
                }
                
                return value;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, unparseableAlert);
                return null;
            }
        }

        /// <summary>
        /// Same as the integer parser, for doubles. double.TryParse uses the current culture, so
        /// the decimal separator depends on it. The upper bound sits below int.MaxValue, so the
        /// finalizers can cast rounded values to int without overflow.
        /// </summary>
        private double? ProcessDoubleFromTokenValue(DocxToken token, string unparseableAlert, string veryLowAlert, string veryHighAlert)
        {
            if (double.TryParse(token.Value, out double value))
            {
                if (value < -99999999.0)
                {
                    AddAlert(ErrorQueryResultType.Warning, veryLowAlert);
                    value = -99999999.0;
                }
                else if (value > 999999999.0)
                {
                    AddAlert(ErrorQueryResultType.Warning, veryHighAlert);
                    value = 999999999.0;
                }
                
                return value;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, unparseableAlert);
                return null;
            }
        }

        /// <summary>
        /// Only sets the flag. Rounding happens later in the finalizers, which read this flag.
        /// </summary>
        private void ProcessDecimalsToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case NumericQuestion numericQuestionImportSettings:
                    numericQuestionImportSettings.AllowDecimals = true;
                    break;
                case ConstantSumQuestion constantSumQuestionImportSettings:
                    constantSumQuestionImportSettings.AllowDecimals = true;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    gridQuestionImportSettings.AllowDecimals = true;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDecimals(question.Name));
                    break;
            }
        }

        private void ProcessSingleLineToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case OpenEndQuestion openEndQuestionImportSettings:
                    CheckForOverwriting(openEndQuestionImportSettings.MultipleLines, false, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));
                    openEndQuestionImportSettings.MultipleLines = false;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    CheckForOverwriting(gridQuestionImportSettings.MultipleLines, false,  DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));
                    gridQuestionImportSettings.MultipleLines = false;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportSingleLine(question.Name));
                    break;
            }
        }

        private void ProcessMultipleLinesToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            switch (question)
            {
                case OpenEndQuestion openEndQuestionImportSettings:
                    CheckForOverwriting(openEndQuestionImportSettings.MultipleLines, true, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));
                    openEndQuestionImportSettings.MultipleLines = true;
                    break;
                case GridQuestion gridQuestionImportSettings:
                    CheckForOverwriting(gridQuestionImportSettings.MultipleLines, true, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));
                    gridQuestionImportSettings.MultipleLines = true;
                    break;
                default:
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportMultipleLines(question.Name));
                    break;
            }
        }

        /// <summary>
        /// Qualified and disqualified tokens write the same field, so the later one wins, with an
        /// overwrite warning when they disagree.
        /// </summary>
        private void ProcessQualifiedToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is TerminationQuestionImportSettings terminationQuestionImportSettings)
            {
                CheckForOverwriting(terminationQuestionImportSettings.Qualified, true, DocxReaderAlertMessages.OverwrittenQualified(question.Name));
                terminationQuestionImportSettings.Qualified = true;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportQualified(question.Name));
            }
        }

        private void ProcessDisqualifiedToken(Question question)
        {
            _processablesQueue.RemoveAt(0);
            if (question is TerminationQuestionImportSettings terminationQuestionImportSettings)
            {
                CheckForOverwriting(terminationQuestionImportSettings.Qualified, false, DocxReaderAlertMessages.OverwrittenQualified(question.Name));
                terminationQuestionImportSettings.Qualified = false;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportDisqualified(question.Name));
            }
        }

        /// <summary>
        /// Stores the token value verbatim. Only the first colon splits key from value, so a link
        /// containing colons stays whole.
        /// </summary>
        private void ProcessLinkToken(Question question, DocxToken token)
        {
           _processablesQueue.RemoveAt(0);
            if (question is TerminationQuestionImportSettings terminationQuestionImportSettings)
            {
                CheckForOverwriting(terminationQuestionImportSettings.Url, token.Value, DocxReaderAlertMessages.OverwrittenLink(question.Name));
                terminationQuestionImportSettings.Url = token.Value;
            }
            else
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DoesNotSupportLink(question.Name));
            }
        }

        /// <summary>
        /// Warns only when a value was already set (it differs from defaultValue) and the new value
        /// differs from it. With default null: 5 then 7 warns, while 5 then 5, or null then 7, does
        /// not.
        /// </summary>
        private void CheckForOverwriting<T>(T currentValue, T newValue, string alertMessage, T defaultValue = default)
        {
            if (!EqualityComparer<T>.Default.Equals(currentValue, defaultValue) && !EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                AddAlert(ErrorQueryResultType.Warning, alertMessage);
            }
        }

        /// <summary>
        /// Fills in the input type and checks limits against the finalized list. For checkbox
        /// input, limits are checked as counts of selectable items and Required gets no default;
        /// other inputs default Required to true and keep any limits with a warning.
        /// </summary>
        private void FinalizeSelectQuestionSettings(SelectQuestion select)
        {
            if (select.Type == SelectInputType.Undefined)
            {
                select.Type = SelectInputType.RadioButton;
            }

            if (select.Type == SelectInputType.Checkbox)
            {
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

                    // With a 4-item list, a minimum of 5 or of -1 is removed with a warning. A
                    // missing maximum is only reported.
                    if (select.Minimum < 0)
                    {
                        select.Minimum = null;
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumNegative(select.Name));
                    }
                    else if (select.Minimum > select.List.Items.Count)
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

                    if (select.Maximum < 0)
                    {
                        select.Maximum = null;
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumNegative(select.Name));
                    }
                    else if (select.Maximum > select.List.Items.Count)
                    {
                        select.Maximum = null;
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumTooGreat(select.Name));
                    }
                }

                // Runs after the range checks, so only surviving limits are compared: a minimum of
                // 3 with a maximum of 2 removes both.
                if (select.Minimum != null && select.Maximum != null && select.Minimum.Value > select.Maximum.Value)
                {
                    select.Minimum = null;
                    select.Maximum = null;
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(select.Name));
                }
            }
            else
            {
                // Any non-checkbox input defaults Required to true. Limits are reported but left
                // in place.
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
        /// Defaults the range to 0..100 and resets both bounds when they are inverted. Unless
        /// decimals are allowed, it rounds the bounds and the don't-know value to integers, then
        /// drops a don't-know value inside the range.
        /// </summary>
        private void FinalizeNumericQuestionSettings(NumericQuestion numeric)
        {
            SetDefaultRequireResponse(numeric);
            if (numeric.Minimum == null)
            {
                numeric.Minimum = 0.0;
            }

            if (numeric.Maximum == null)
            {
                numeric.Maximum = 100.0;
            }

            if (numeric.Minimum > numeric.Maximum)
            {
                numeric.Minimum = 0.0;
                numeric.Maximum = 100.0;
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(numeric.Name));
            }
            else
            {
                // Math.Round with AwayFromZero turns 2.5 into 3, -2.5 into -3 and 2.4 into 2. The
                // int cast stays in range because parsing clamped every value below one billion.
                int minimumRounded = (int)Math.Round(numeric.Minimum.Value, MidpointRounding.AwayFromZero);
                if (!numeric.AllowDecimals && numeric.Minimum != minimumRounded)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumRounded(numeric.Name, numeric.Minimum.Value, minimumRounded));
                    numeric.Minimum = minimumRounded;
                }

                int maximumRounded = (int)Math.Round(numeric.Maximum.Value, MidpointRounding.AwayFromZero);
                if (!numeric.AllowDecimals && numeric.Maximum != maximumRounded)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumRounded(numeric.Name, numeric.Maximum.Value, maximumRounded));
                    numeric.Maximum = maximumRounded;
                }

                if (numeric.DontKnow != null)
                {
                    int dontKnowRounded = (int)Math.Round(numeric.DontKnow.Value, MidpointRounding.AwayFromZero);
                    if (!numeric.AllowDecimals && numeric.DontKnow.Value != dontKnowRounded)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DontKnowRounded(numeric.Name, numeric.DontKnow.Value, dontKnowRounded));
                        numeric.DontKnow = dontKnowRounded;
                    }
                }
            }

            // The don't-know value must lie outside the answer range, checked against the final,
            // rounded bounds. With 0..100, 99 is cleared with a warning and 999 is kept.
            if (numeric.DontKnow != null && numeric.DontKnow.Value >= numeric.Minimum && numeric.DontKnow.Value <= numeric.Maximum)
            {
                numeric.DontKnow = null;
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DontKnowBetweenMinimumAndMaximum(numeric.Name));
            }
        }

        /// <summary>
        /// Defaults to multiple lines and a length of 1..3000. A negative bound is reset to its
        /// default, and an inverted pair resets both: min 500 and max 100 become 1 and 3000.
        /// </summary>
        private void FinalizeOpenEndSettings(OpenEndQuestion openEnd)
        {
            SetDefaultRequireResponse(openEnd);
            if (openEnd.MultipleLines == null)
            {
                openEnd.MultipleLines = true;
            }

            if (openEnd.Minimum == null)
            {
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

        private void FinalizeConstantSumSettings(ConstantSumQuestion constantSum)
        {
            SetDefaultRequireResponse(constantSum);
            // The total defaults to 100; a zero or negative total is reset to 100 with a warning.
            if (constantSum.Total == null)
            {
                constantSum.Total = 100.0;
            }

            if (constantSum.Total <= 0)
            {
                constantSum.Total = 100.0;
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.TotalNotPositive(constantSum.Name));
            }
            else
            {
                // Totals up to 0.5 map to 1 instead of being rounded, which keeps the total
                // positive: 0.3 and 0.5 give 1, and 12.5 gives 13. The change is applied and
                // reported only when decimals are not allowed.
                int totalRounded = constantSum.Total > 0.5 ? (int)Math.Round(constantSum.Total.Value, MidpointRounding.AwayFromZero) : 1;
                if (!constantSum.AllowDecimals && constantSum.Total != totalRounded)
                {
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.TotalRounded(constantSum.Name, constantSum.Total.Value, totalRounded));
                    constantSum.Total = totalRounded;
                }
            }
        }

        /// <summary>
        /// Defaults the input to DragToContainer. IsDragAndDrop decides which limits apply:
        /// drag-and-drop inputs accept only Partial, which must be 1..item count, while the others
        /// accept Minimum and Maximum checked against the item count.
        /// </summary>
        private void FinalizeRankingSettings(RankingQuestion ranking)
        {
            if (ranking.Type == RankingInputType.Undefined)
            {
                ranking.Type = RankingInputType.DragToContainer;
            }

            SetDefaultRequireResponse(ranking);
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
                    if (ranking.Partial <= 0)
                    {
                        ranking.Partial = null;
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.PartialNotPositive(ranking.Name));
                    }
                    else if (ranking.Partial > ranking.List.Items.Count)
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

                // Keeps a minimum that was just removed as invalid from also triggering the
                // missing-minimum warning.
                bool minimumNulled = false;
                if (ranking.Minimum != null)
                {
                    if (ranking.Maximum == null)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumMissing(ranking.Name));
                    }

                    if (ranking.Minimum < 0)
                    {
                        ranking.Minimum = null;
                        minimumNulled = true;
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumNegative(ranking.Name));
                    }
                    else if (ranking.Minimum > ranking.List.Items.Count)
                    {
                        ranking.Minimum = null;
                        minimumNulled = true;
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumTooGreat(ranking.Name));
                    }
                }

                if (ranking.Maximum != null)
                {
                    if (ranking.Minimum == null && !minimumNulled)
                    {
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumMissing(ranking.Name));
                    }

                    if (ranking.Maximum < 0)
                    {
                        ranking.Maximum = null;
                        AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumNegative(ranking.Name));
                    }
                    else if (ranking.Maximum > ranking.List.Items.Count)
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
        /// Only the input type (Slider) and Required get defaults. The other checks report
        /// inconsistencies without changing values: side lists of different lengths, neither a
        /// scale list nor left/right values, only one of left and right, or left equal to right.
        /// </summary>
        private void FinalizeSemanticDiffSettings(SemanticDifferentialQuestion semanticDiff)
        {
            if (semanticDiff.Type == SemanticDifferentialInputType.Undefined)
            {
                semanticDiff.Type = SemanticDifferentialInputType.Slider;
            }
            
            SetDefaultRequireResponse(semanticDiff);
            if (semanticDiff.LeftSideList.Items.Count != semanticDiff.RightSideList.Items.Count)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.LeftAndRightListsLength(semanticDiff.Name));
            }

            if (semanticDiff.ScaleList == null && semanticDiff.Left == null && semanticDiff.Right == null)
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
        /// Defaults to radio buttons along rows, then applies per-input-type rules: which settings
        /// are incompatible, what the limit defaults are, and whether Required gets a default.
        /// </summary>
        private void FinalizeGridSettings(GridQuestion grid)
        {
            if (grid.Type == GridInputType.Undefined)
            {
                grid.Type = GridInputType.RadioButton;
            }

            if (grid.Direction == GridDirection.Undefined)
            {
                grid.Direction = GridDirection.Rows;
            }

            // Checkbox limits are capped by the number of options across the direction: the column
            // count for Rows, the row count otherwise. Rows direction with 5 columns allows a
            // maximum of up to 5.
            int lengthInDirection = grid.Direction == GridDirection.Rows ? grid.ColumnList.Items.Count : grid.RowList.Items.Count;
            switch (grid.Type)
            {
                // Radio grids take no limits, don't-know, decimals or line setting. Any that are
                // set are reported and left as they are.
                case GridInputType.RadioButton:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, true, true, true, true, true);
                    break;
                // Checkbox grids report Required if it is set. Limits have no default, must be
                // non-negative integers and may be at most lengthInDirection.
                case GridInputType.Checkbox:
                    VerifyGridSettingsRequired(grid);
                    VerifyGridSettingsNull(grid, false, false, true, true, true);
                    VerifyGridSettingsMinimumAndMaximum(grid, null, null, true, lengthInDirection, false);
                    break;
                // Numeric grids default their limits to 0..100. Limits may be negative, have no
                // upper cap, and are rounded unless decimals are allowed.
                case GridInputType.Numeric:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, false, false, false, false, true);
                    // AllowDecimals is nullable here. An unset value counts as false for rounding
                    // and is stored as false at the end.
                    bool allowDecimals = grid.AllowDecimals != null && grid.AllowDecimals.Value;
                    VerifyGridSettingsMinimumAndMaximum(grid, 0, 100, false, null, allowDecimals);
                    if (grid.Minimum == null)
                    {
                        grid.Minimum = 0.0;
                    }

                    if (grid.Maximum == null)
                    {
                        grid.Maximum = 100.0;
                    }

                    // Runs after the limits are filled in, so the don't-know range check compares
                    // against final values.
                    VerifyGridSettingsDontKnow(grid, allowDecimals);
                    
                    if (grid.AllowDecimals == null)
                    {
                        grid.AllowDecimals = false;
                    }

                    break;
                // Open-end grids default their length limits to 1..3000, which must be
                // non-negative integers. A single line is the default here, unlike an
                // OpenEndQuestion.
                case GridInputType.OpenEnd:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, false, false, true, true, false);
                    VerifyGridSettingsMinimumAndMaximum(grid, 1, 3000, true, null, false);
                    if (grid.Minimum == null)
                    {
                        grid.Minimum = 1.0;
                    }

                    if (grid.Maximum == null)
                    {
                        grid.Maximum = 3000.0;
                    }

                    if (grid.MultipleLines == null)
                    {
                        grid.MultipleLines = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Each true flag marks a setting the input type does not support. A value that is set is
        /// reported but not cleared.
        /// </summary>
        private void VerifyGridSettingsNull(GridQuestion grid, bool minimum, bool maximum, bool dontKnow, bool decimals, bool multipleLines)
        {
            if (minimum && grid.Minimum != null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumIncompatible(grid.Name));
            }

            if (maximum && grid.Maximum != null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MaximumIncompatible(grid.Name));
            }

            if (dontKnow && grid.DontKnow != null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DontKnowIncompatible(grid.Name));
            }

            if (decimals && grid.AllowDecimals != null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DecimalsIncompatible(grid.Name));
            }

            if (multipleLines && grid.MultipleLines != null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MultipleLinesIncompatible(grid.Name));
            }
        }

        /// <summary>
        /// Checks both limits with the shared field check, then resets an inverted pair to the
        /// defaults, which are null for checkbox grids.
        /// </summary>
        private void VerifyGridSettingsMinimumAndMaximum(GridQuestion grid, int? defaultMinimum, int? defaultMaximum, bool notNegative, int? maximum, bool decimals)
        {
            // Both calls read the limits as they stood on entry. Each missing-counterpart warning
            // refers to what the document gave, and replacing one limit does not affect the
            // other's check.
            double? minimum = VerifyGridSettingsNumericField(grid, grid.Minimum, grid.Maximum, defaultMinimum, notNegative, maximum, decimals, DocxReaderAlertMessages.MaximumMissing, DocxReaderAlertMessages.MinimumRounded, DocxReaderAlertMessages.MinimumNegative, DocxReaderAlertMessages.MinimumTooGreat);
            double? newMaximum = VerifyGridSettingsNumericField(grid, grid.Maximum, grid.Minimum, defaultMaximum, notNegative, maximum, decimals, DocxReaderAlertMessages.MinimumMissing, DocxReaderAlertMessages.MaximumRounded, DocxReaderAlertMessages.MaximumNegative, DocxReaderAlertMessages.MaximumTooGreat);
            grid.Minimum = minimum;
            grid.Maximum = newMaximum;

            if (grid.Minimum != null && grid.Maximum != null && grid.Minimum.Value > grid.Maximum.Value)
            {
                grid.Minimum = defaultMinimum == null ? null : defaultMinimum;
                grid.Maximum = defaultMaximum == null ? null : defaultMaximum;
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(grid.Name));
            }
        }

        private void VerifyGridSettingsDontKnow(GridQuestion grid, bool decimals)
        {
            if (grid.DontKnow != null)
            {
                // Passing 1 as the other field, and null for the negative and too-great messages,
                // works because notNegative is false and no cap is given. Only the rounding
                // message can be used.
                grid.DontKnow = VerifyGridSettingsNumericField(grid, grid.DontKnow, 1, null, false, null, decimals, null, DocxReaderAlertMessages.DontKnowRounded, null, null);
                // Compared with the final limits: with 0..100, a don't-know of 50 is cleared with
                // a warning.
                if (grid.DontKnow >= grid.Minimum && grid.DontKnow <= grid.Maximum)
                {
                    grid.DontKnow = null;
                    AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.DontKnowBetweenMinimumAndMaximum(grid.Name));
                }
            }
        }

        private void VerifyGridSettingsRequired(GridQuestion grid)
        {
            if (grid.Required != null)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.CheckboxDoesNotSupportRequire(grid.Name));
            }
        }

        /// <summary>
        /// Returns the checked value. Null becomes defaultValue; a set value is rounded to an
        /// integer unless decimals are allowed, and a negative value (when forbidden) or one above
        /// maximum returns defaultValue with a warning. In a checkbox grid with 3 columns, 2.7
        /// becomes 3 with a rounding warning and is kept, 3.6 becomes 4 and falls back to null, and
        /// -0.4 rounds to 0 and passes.
        /// </summary>
        private double? VerifyGridSettingsNumericField(GridQuestion grid, double? field, double? otherField, int? defaultValue, bool notNegative, int? maximum, bool decimals, Func<string, string> otherFieldMissingMessage, Func<string, double, int, string> roundedMessage, Func<string, string> negativeMessage, Func<string, string> tooGreatMessage)
        {
            if (field != null)
            {
                if (otherField == null)
                {
                    AddAlert(ErrorQueryResultType.Warning, otherFieldMissingMessage(grid.Name));
                }

                int roundedValue = (int)Math.Round(field.Value, MidpointRounding.AwayFromZero);
                if (!decimals && field != roundedValue)
                {
                    AddAlert(ErrorQueryResultType.Warning, roundedMessage(grid.Name, field.Value, roundedValue));
                    field = roundedValue;
                }

                if (notNegative && field < 0.0)
                {
                    AddAlert(ErrorQueryResultType.Warning, negativeMessage(grid.Name));
                    return defaultValue;
                }

                if (maximum != null && field > maximum.Value)
                {
                    AddAlert(ErrorQueryResultType.Warning, tooGreatMessage(grid.Name));
                    return defaultValue;
                }
            }
            else
            {
                return defaultValue;
            }

            return field;
        }

        private void FinalizeTerminateSettings(TerminationQuestionImportSettings terminate)
        {
            // Qualified defaults to true, so a termination without either token counts as
            // qualified.
            if (terminate.Qualified == null)
            {
                terminate.Qualified = true;
            }

            // When HasUrl is true, a termination cannot also show text. All four text builders are
            // cleared if any of them holds text.
            if (terminate.HasUrl && (terminate.Header1.Length > 0 || terminate.Header2.Length > 0 || terminate.QuestionText.Length > 0 || terminate.Footer.Length > 0))
            {
                terminate.Header1.Clear();
                terminate.Header2.Clear();
                terminate.QuestionText.Clear();
                terminate.Footer.Clear();
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.LinkAndQuestionText(terminate.Name));
            }
        }

        private void SetDefaultRequireResponse(Question question)
        {
            // Required defaults to true only when no token set it.
            if (question.Required == null)
            {
                question.Required = true;
            }
        }

        private void FinalVerify()
        {
            // Empty lists are checked first, so their warning counts as an alert for the
            // empty-document check.
            FinalVerifyEmptyLists();
            FinalVerifyEmptyDocument();
        }

        /// <summary>
        /// Collects every built question whose lists lack items and reports them all in one
        /// warning. Semantic differentials need both side lists filled, and grids both row and
        /// column lists.
        /// </summary>
        private void FinalVerifyEmptyLists()
        {
            var questionsWithEmptyList = new List<string>();
            foreach (Question question in _questionnaireItems.OfType<Question>())
            {
                switch(question)
                {
                    case SelectQuestion select when select.List.Items.Count == 0:
                    case ConstantSumQuestion constantSum when constantSum.List.Items.Count == 0:
                    case RankingQuestion ranking when ranking.List.Items.Count == 0:
                        questionsWithEmptyList.Add(question.Name);
                        break;
                    case SemanticDifferentialQuestion semanticDiff when semanticDiff.LeftSideList.Items.Count == 0 || semanticDiff.RightSideList.Items.Count == 0:
                    case GridQuestion grid when grid.RowList.Items.Count == 0 || grid.ColumnList.Items.Count == 0:
                        questionsWithEmptyList.Add(question.Name);
                        break;
                }
            }

            if (questionsWithEmptyList.Count > 0)
            {
                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.QuestionsWithEmptyLists(questionsWithEmptyList.ToArray()));
            }
        }

        private void FinalVerifyEmptyDocument()
        {
            // Reports an empty result only when nothing else was reported. A document whose
            // questions all failed already carries error alerts and gets no extra warning.
            if (_questionnaireItems.Count == 0 && _alerts.Count == 0)
            {
                AddAlert(ErrorQueryResultType.Warning, "No content found in document.");
            }
        }

        /// <summary>
        /// Turns one paragraph into processables. The runs are flattened to text with b/i/u tags,
        /// tags are moved so no token is split by formatting, comment tokens are removed, and piped
        /// tokens are split, in that order.
        /// </summary>
        private IEnumerable<DocxProcessable> ReadProcessables(Paragraph paragraph)
        {
            string paragraphText = AddParagraphRunHtml(paragraph);
            paragraphText = FixHtmlTags(paragraphText);
            paragraphText = RemoveCommentTokens(paragraphText);
            paragraphText = SplitPipedTokens(paragraphText);

            if (IsListParagraph(paragraph))
            {
                // Numbering properties can lack an id or a level; a missing one counts as 0.
                int numberingId = paragraph.ParagraphProperties.NumberingProperties.NumberingId?.Val?.Value ?? 0;
                int levelIndex = paragraph.ParagraphProperties.NumberingProperties.NumberingLevelReference?.Val?.Value ?? 0;
                // A list paragraph becomes one list item holding its whole text, tokens included.
                // AddBrasatecListItem later picks out the option markers; other tokens stay in the
                // item text.
                yield return new DocxListItem(paragraphText, numberingId, levelIndex);
            }
            else
            {
                // Non-list paragraphs split into tokens and text. A paragraph with only whitespace
                // yields nothing.
                foreach (DocxProcessable processable in SplitTextToProcessables(paragraphText))
                {
                    yield return processable;
                }
            }
        }

        private bool IsListParagraph(Paragraph paragraph)
        {
            // Any paragraph with numbering properties counts as a list item, whatever its
            // numbering id or level.
            return paragraph.ParagraphProperties?.NumberingProperties != null;
        }

        /// <summary>
        /// Concatenates the text of all runs in the paragraph, wrapping stretches of bold, italic
        /// and underline in &lt;b&gt;, &lt;i&gt; and &lt;u&gt;. A format counts as on when its
        /// element is present, whatever its value attribute says. Runs "Hello " (bold) and "world"
        /// (plain) give "&lt;b&gt;Hello &lt;/b&gt;world".
        /// </summary>
        private string AddParagraphRunHtml(Paragraph paragraph)
        {
            var stringBuilder = new StringBuilder();
            bool boldPrevious = false;
            bool italicsPrevious = false;
            bool underlinePrevious = false;

            foreach (Run run in paragraph.Descendants<Run>())
            {
                bool boldCurrent = run.RunProperties?.Bold != null;
                bool italicsCurrent = run.RunProperties?.Italic != null;
                bool underlineCurrent = run.RunProperties?.Underline != null;

                // Tags are closed in u, i, b order and opened in b, i, u order. A format that
                // stays on across runs is not closed and reopened.
                if (underlinePrevious && !underlineCurrent)
                {
                    stringBuilder.Append("</u>");
                }

                if (italicsPrevious && !italicsCurrent)
                {
                    stringBuilder.Append("</i>");
                }

                if (boldPrevious && !boldCurrent)
                {
                    stringBuilder.Append("</b>");
                }

                if (boldCurrent && !boldPrevious)
                {
                    stringBuilder.Append("<b>");
                }

                if (italicsCurrent && !italicsPrevious)
                {
                    stringBuilder.Append("<i>");
                }

                if (underlineCurrent && !underlinePrevious)
                {
                    stringBuilder.Append("<u>");
                }

                boldPrevious = boldCurrent;
                italicsPrevious = italicsCurrent;
                underlinePrevious = underlineCurrent;

                // InnerText gives the run's text without markup.
                stringBuilder.Append(run.InnerText);
            }

            // Formats still on after the last run are closed in the same u, i, b order.
            if (underlinePrevious)
            {
                stringBuilder.Append("</u>");
            }

            if (italicsPrevious)
            {
                stringBuilder.Append("</i>");
            }

            if (boldPrevious)
            {
                stringBuilder.Append("</b>");
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Runs the four-step tag pass once for each tag. All three letters are passed as the set
        /// of tags that may sit between a script bracket and its "%".
        /// </summary>
        private string FixHtmlTags(string html)
        {
            html = FixHtmlTag(html, "biu", "b");
            html = FixHtmlTag(html, "biu", "i");
            html = FixHtmlTag(html, "biu", "u");
            return html;
        }

        /// <summary>
        /// The order matters. Tag pairs wholly inside a token are removed, pairs that enclose
        /// tokens are split around them, single tags left inside a token are moved out, and finally
        /// empty pairs created along the way are dropped.
        /// </summary>
        private string FixHtmlTag(string html, string tags, string tag)
        {
            html = RemoveMatchedHtmlTagsInTokens(html, tags, tag);
            html = FixMatchedHtmlTagsSurroundingTokens(html, tag);
            html = PullMismatchedHtmlTagsOutOfTokens(html, tags, tag);
            html = RemoveUnnecessaryHtmlTags(html, tags, tag);
            return html;
        }

        // Moves matching HTML tags out of tokens. Token start regex tokens will be matched
        // by the greedy token contents regex (up to the matched html tags) and then the
        // matched HTML tags body will be captured as an unmatched token causing "[TOKEN]</b>"
        // to become "[TOKEN</b>]" as an example. We resolve this by simply removing any
        // matched tags inside of a token which actually works because another call of this
        // method will take care of resolving the newly unmatched tags.
        private string RemoveMatchedHtmlTagsInTokens(string html, string tags, string tag)
        {
            // Start and end each accept a token bracket or a script bracket. Group 1 is the start
            // alternation, 2-3 are the token-start lookbehind groups and 4 is the script-start
            // group, so the text before, between and after the tag pair lands in groups 5, 6 and
            // 7.
            string start = $@"({_tokenStartRegex}|{ScriptStartRegex(tags)})";
            string middle = $@"({_nonBracketRegex})<{tag}>({_nonBracketRegex})</{tag}>({_nonBracketRegex})";
            string end = $@"({_tokenEndRegex}|{ScriptEndRegex(tags)})";
            string pattern = $@"{start}{middle}{end}";
            int firstCapturedGroup = 2 + TokenStartRegexCapturingGroups + ScriptStartRegexCapturingGroups;
            int secondCapturedGroup = firstCapturedGroup + 1;
            int thirdCapturedGroup = secondCapturedGroup + 1;
            // The tag pair is dropped and the brackets are rewritten as "[" and "]":
            // "[<b>Required</b>]" becomes "[Required]".
            string replacement = $"[${firstCapturedGroup}${secondCapturedGroup}${thirdCapturedGroup}]";

            // Repeats while the pattern still matches, since one replacement can expose another
            // pair in the same token.
            while (Regex.IsMatch(html, pattern))
            {
                html = Regex.Replace(html, pattern, replacement);
            }

            return html;
        }

        // Moves HTML tags which match when surrounding tokens. Adds an opening HTML tag after
        // the current beginning and a closing HTML tag before the current ending. If we are
        // matching to the beginning, a $ token can be used which does not leave spaces and
        // allows us to avoid matching in that case. If we are matching to the ending, the $
        // is not used as a capture group and we rely on trimming which will occur later in
        // question text processing.
        private string FixMatchedHtmlTagsSurroundingTokens(string html, string tag)
        {
            // Matches an opening tag and text with no closing tag before the next bracket. It then
            // takes a run of tokens, and text with no opening tag after the last bracket, up to
            // the closing tag.
            string middle = $@"<{tag}>(?!{_nonBracketRegex}</{tag}>)({_nonBracketRegex})(({_tokenStartRegex}{_tokenContentsRegex}{_tokenEndRegex})*)({_nonBracketRegex})(?<!<{tag}>{_nonBracketRegex})</{tag}>";
            // Group 1 is the leading text and 2 the run of tokens. Group 3 is one repetition, 4-5
            // the token start, 6-8 the contents and 9-10 the token end, so the trailing text is
            // group 4 + 2 + 3 + 2 = 11.
            int lastCapturedGroup = 4 + TokenStartRegexCapturingGroups + TokenContentsRegexCapturingGroups + TokenEndRegexCapturingGroups;
            // The tag is closed before the tokens and reopened after them: "<b>Hello [Required]
            // world</b>" becomes "<b>Hello </b>[Required]<b> world</b>". The new pairs hold no
            // bracket, so the negative lookahead stops them from matching again and the loop ends.
            string replacement = $"<{tag}>$1</{tag}>$2<{tag}>${lastCapturedGroup}</{tag}>";
            while (Regex.IsMatch(html, middle))
            {
                html = Regex.Replace(html, middle, replacement);
            }

            return html;
        }

        /// <summary>
        /// Moves a single tag left inside a token out of it: an opening tag goes after the token, a
        /// closing tag before it. "[Required&lt;b&gt;]" becomes "[Required]&lt;b&gt;", and
        /// "[&lt;/b&gt;Required]" becomes "&lt;/b&gt;[Required]". Each direction runs one Replace
        /// pass.
        /// </summary>
        private string PullMismatchedHtmlTagsOutOfTokens(string html, string tags, string tag)
        {
            // Groups follow the same layout as in RemoveMatchedHtmlTagsInTokens: 5 and 6 are the
            // text on each side of the tag.
            int beginningDollarTokenCapturingGroup = 2 + TokenStartRegexCapturingGroups + ScriptStartRegexCapturingGroups;
            int endingDollarTokenCapturingGroup = beginningDollarTokenCapturingGroup + 1;

            string openingCharacterSet = $@"({_tokenStartRegex}|{ScriptStartRegex(tags)})";
            string closingCharacterSet = $@"({_tokenEndRegex}|{ScriptEndRegex(tags)})";
            string insideRegex = $@"({_nonBracketRegex})<{tag}>({_nonBracketRegex})";
            string pattern = $@"{openingCharacterSet}{insideRegex}{closingCharacterSet}";

            string tokenReplacement = $"[${beginningDollarTokenCapturingGroup}${endingDollarTokenCapturingGroup}]<{tag}>";
            html = Regex.Replace(html, pattern, tokenReplacement);

            string outsideRegex = $@"({_nonBracketRegex})</{tag}>({_nonBracketRegex})";
            string htmlPattern = $@"{openingCharacterSet}{outsideRegex}{closingCharacterSet}";
            string htmlReplacement = $"</{tag}>[${beginningDollarTokenCapturingGroup}${endingDollarTokenCapturingGroup}]";
            html = Regex.Replace(html, htmlPattern, htmlReplacement);
            return html;
        }

        private string RemoveUnnecessaryHtmlTags(string html, string tags, string tag)
        {
            // Drops a tag pair holding only whitespace and short tags, built from the tags string,
            // and keeps what is inside: "<b> </b>" becomes " ".
            return Regex.Replace(html, $@"<{tag}>((\s|</?[${tags}]>)*)</{tag}>", "$1");
        }

        /// <summary>
        /// Used for code-block text, which is stored without formatting.
        /// </summary>
        private string RemoveHtmlTagsInText(string html)
        {
            html = RemoveHtmlTagInText(html, "b");
            html = RemoveHtmlTagInText(html, "i");
            html = RemoveHtmlTagInText(html, "u");
            return html;
        }

        private string RemoveHtmlTagInText(string html, string tag)
        {
            return Regex.Replace(html, $"</?{tag}>", string.Empty);
        }

        private string RemoveCommentTokens(string text)
        {
            // Runs before splitting, so comment tokens never become processables.
            return Regex.Replace(text, _tokenCommentRegex, string.Empty);
        }

        /// <summary>
        /// Repeats until no token holds a pipe, since each pass splits off only the first part.
        /// "[Required|Randomize|Radio]" becomes "[Required][Randomize|Radio]" and then
        /// "[Required][Randomize][Radio]". The replacement groups, 3 and 7, are counted from the
        /// group constants.
        /// </summary>
        private string SplitPipedTokens(string text)
        {
            const int firstTokenContentsGroup = TokenStartRegexCapturingGroups + 1;
            const int secondTokenContentsGroup = firstTokenContentsGroup + TokenContentsRegexCapturingGroups + 1;
            string pipedReplacement = $"[${firstTokenContentsGroup}][${secondTokenContentsGroup}]";
            while (Regex.IsMatch(text, _tokenPipedRegex))
            {
                text = Regex.Replace(text, _tokenPipedRegex, pipedReplacement);
            }

            return text;
        }

        private IEnumerable<DocxProcessable> SplitTextToProcessables(string text)
        {
            // ExplicitCapture turns the patterns' numbered groups into non-capturing ones, since
            // Regex.Split would otherwise insert captured text into the result. Empty pieces
            // between adjacent tokens are skipped.
            foreach (string split in Regex.Split(text, _tokenSplitterRegex, RegexOptions.ExplicitCapture).Where(s => s != string.Empty))
            {
                // A piece matching the token pattern is a token, and any other piece with
                // non-whitespace text is a text. Whitespace-only pieces are dropped.
                Match tokenMatch = Regex.Match(split, _tokenUnpipedRegex);
                if (tokenMatch.Success)
                {
                    yield return SplitTextToProcessableToken(tokenMatch);
                }
                else if (!string.IsNullOrWhiteSpace(split))
                {
                    yield return SplitTextToProcessableText(split);
                }
            }
        }

        private DocxToken SplitTextToProcessableToken(Match match)
        {
            // The key is contents group 1 and the value group 3, each shifted by the start
            // pattern's two groups. Curly quotes are straightened in both, so "[Don’t Know: 99]"
            // still matches the don't-know key pattern.
            string key = match.Groups[TokenStartRegexCapturingGroups + TokenContentsRegexKeyGroup].Value;
            string value = match.Groups[TokenStartRegexCapturingGroups + TokenContentsRegexValueGroup].Value;
            return new DocxToken(ReplaceWordSpecialCharacters(key), ReplaceWordSpecialCharacters(value));
        }

        private string ReplaceWordSpecialCharacters(string text)
        {
            text = Regex.Replace(text, "[‘’‚]", "'");
            text = Regex.Replace(text, "[“”„]", "\"");
            return text;
        }

        private DocxText SplitTextToProcessableText(string text)
        {
            // Doubled brackets that stand for literal brackets in text become single ones:
            // "[[note]]" becomes "[note]".
            return new DocxText(text.Replace("[[", "[").Replace("]]", "]"));
        }

        /// <summary>
        /// Accepts "Start", "StartSurvey" or "Start Survey". Like every predicate below, it matches
        /// the trimmed key or value ignoring case.
        /// </summary>
        private bool IsStartSurveyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Start ?(Survey)?$");
        }

        private bool IsEndSurveyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^End ?(Survey)?$");
        }

        private bool IsPageBreakToken(DocxToken token)
        {
            // Accepts "Page", "PageBreak" and "Page Break".
            return DoesTokenMatch(token.Key, "^Page ?(Break)?$");
        }

        private bool IsQuestionToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Question$");
        }

        private bool IsQuestionTypeToken(DocxToken token)
        {
            // Accepts "Type", "Question Type" and "QuestionType"; the question type itself is in
            // the value.
            return DoesTokenMatch(token.Key, "^(Question)? ?Type$");
        }

        private bool IsQuestionTypeTokenSelect(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Select$");
        }

        private bool IsQuestionTypeTokenNumeric(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Numeric$");
        }

        private bool IsQuestionTypeTokenOpenEnd(DocxToken token)
        {
            // Accepts "OpenEnd", "Open End" and "Open-End".
            return DoesTokenMatch(token.Value, "^Open[- ]?End$");
        }

        private bool IsQuestionTypeTokenConstantSum(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Constant ?Sum$");
        }

        private bool IsQuestionTypeTokenRanking(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Rank(ing)?$");
        }

        private bool IsQuestionTypeTokenSemanticDiff(DocxToken token)
        {
            // Accepts any mix of "Sem" or "Semantic" with "Diff" or "Differential", with or
            // without a space.
            return DoesTokenMatch(token.Value, "^Sem(antic)? ?Diff(erential)?$");
        }

        private bool IsQuestionTypeTokenGrid(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Grid$");
        }

        private bool IsQuestionTypeTokenText(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Text$");
        }

        private bool IsQuestionTypeTokenTerminate(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Terminate$");
        }

        private bool IsHeader1Token(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Header ?1$");
        }

        private bool IsHeader2Token(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Header ?2$");
        }

        private bool IsQuestionTextToken(DocxToken token)
        {
            // Also matches a bare "Text" or "Body"; each of these keys selects the question text
            // section.
            return DoesTokenMatch(token.Key, "^(Question)? ?(Text|Body)$");
        }

        private bool IsFooterToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Footer$");
        }

        private bool IsCodeToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Code$");
        }

        private bool IsEndCodeToken(DocxToken token)
        {
            // Kept apart from the end-survey key, whose pattern does not accept "End Code".
            return DoesTokenMatch(token.Key, "^End ?Code$");
        }

        private bool IsListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^List$");
        }
        
        private bool IsLeftListToken(DocxToken token)
        {
            // Accepts "LeftList", "Left List", "Left Side List", "Left-Side List" and similar. The
            // same words without "List" form the left-value key further down.
            return DoesTokenMatch(token.Key, "^Left([- ]?Side)? ?List$");
        }

        private bool IsRightListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Right([- ]?Side)? ?List$");
        }

        private bool IsScaleListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Scale ?List$");
        }

        private bool IsRowListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Rows? ?List$");
        }

        private bool IsColumnListToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Columns? ?List$");
        }

        /// <summary>
        /// Matches "[Other]" or "[Other Specify]" with optional inner spaces, ignoring case, and
        /// removes every occurrence from the line.
        /// </summary>
        private bool HasOtherSpecifyToken(ref string line)
        {
            var regex = new Regex(@"\[\s*Other( ?Specify)?\s*\]", RegexOptions.IgnoreCase);
            bool matches = regex.IsMatch(line);
            line = regex.Replace(line, string.Empty);
            return matches;
        }

        /// <summary>
        /// Matches "[Exclusive]" with optional inner spaces, ignoring case, and removes every
        /// occurrence from the line.
        /// </summary>
        private bool HasExclusiveToken(ref string line)
        {
            var regex = new Regex(@"\[\s*Exclusive\s*\]", RegexOptions.IgnoreCase);
            bool matches = regex.IsMatch(line);
            line = regex.Replace(line, string.Empty);
            return matches;
        }

        private bool IsSkipToken(DocxToken token)
        {
            // "Skip", "Skip To", "PostSkip" and "Post-Skip To" are post-skips; the "Pre" forms
            // below are pre-skips.
            return DoesTokenMatch(token.Key, "^(Post[- ]?)?Skip ?(To)?$");
        }

        private bool IsPreSkipToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Pre[- ]?Skip ?(To)?$");
        }

        /// <summary>
        /// Turns a skip value into a Skip, trying the keywords before a question name. The fourth
        /// argument is true exactly when no condition followed. "Next Question if Q2=1" gives
        /// NextQuestion with condition "Q2=1", "End of Block" an unconditional EndOfBlock, "Q7"
        /// NamedQuestion "Q7", and "Somewhere else" null.
        /// </summary>
        private Skip GetSkip(SkipType type, string skip)
        {
            // Next Question
            Match match = Regex.Match(skip, @"^Next Question(\s*if\s*(.+))?$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                string ifCondition = match.Groups[2].Value;
                return new Skip(type, SkipToType.NextQuestion, null, string.IsNullOrEmpty(ifCondition), ifCondition);
            }

            // End of Block
            match = Regex.Match(skip, @"^End (Of )?Block(\s*if\s*(.+))?$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                string ifCondition = match.Groups[3].Value;
                return new Skip(type, SkipToType.EndOfBlock, null, string.IsNullOrEmpty(ifCondition), ifCondition);
            }

            // Next Loop Iteration
            match = Regex.Match(skip, @"^Next Loop( Iteration)?(\s*if\s*(.+))?$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                string ifCondition = match.Groups[3].Value;
                return new Skip(type, SkipToType.NextLoopIteration, null, string.IsNullOrEmpty(ifCondition), ifCondition);
            }

            // End of Loop
            match = Regex.Match(skip, @"^End (Of )?Loop(\s*if\s*(.+))?$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                string ifCondition = match.Groups[3].Value;
                return new Skip(type, SkipToType.EndOfLoop, null, string.IsNullOrEmpty(ifCondition), ifCondition);
            }

            // Named Question
            match = Regex.Match(skip, @"^([A-Z][A-Z0-9]{1,23})(\s*if\s(.+))?$", RegexOptions.IgnoreCase);
            // Named targets need a letter plus one to 23 more letters or digits, so a
            // one-character name is not accepted here. The condition needs whitespace after "if".
            if (match.Success)
            {
                string skipToNamedQuestion = match.Groups[1].Value;
                string ifCondition = match.Groups[3].Value;
                return new Skip(type, SkipToType.NamedQuestion, skipToNamedQuestion, string.IsNullOrEmpty(ifCondition), ifCondition);
            }

            return null;
        }

        private bool IsRequiredToken(DocxToken token)
        {
            // Accepts "Require" and "Required".
            return DoesTokenMatch(token.Key, "^Required?$");
        }

        private bool IsNotRequiredToken(DocxToken token)
        {
            // Accepts "NotRequired", "Not Required" and "Not Require".
            return DoesTokenMatch(token.Key, "^Not ?Required?$");
        }

        private bool IsRandomizeToken(DocxToken token)
        {
            // Accepts "Random", "Randomize" and "Randomized". Forms followed by Rows, Columns or
            // Items are separate keys.
            return DoesTokenMatch(token.Key, "^Random(ized?)?$");
        }

        private bool IsRandomizeRowsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Random(ized?)? ?Rows?$");
        }

        private bool IsRandomizeColumnsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Random(ized?)? ?Columns?$");
        }

        private bool IsRandomizeItemsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Random(ized?)? ?Items?$");
        }

        private bool IsRadioToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Radio ?(Buttons?)?$");
        }

        private bool IsCheckboxToken(DocxToken token)
        {
            // Accepts "Check", "Checkbox", "Check Boxes" and "Checkboxs".
            return DoesTokenMatch(token.Key, "^Check ?(Box(e?s)?)?$");
        }

        private bool IsDropdownToken(DocxToken token)
        {
            // Accepts "Dropdown", "Drop-down", "Drop downs", "Combo", "Combobox" and "Combo
            // Boxes".
            return DoesTokenMatch(token.Key, "^(Drop[- ]?downs?|Combo ?(Box(e?s)?)?)$");
        }

        private bool IsNumericToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Numeric$");
        }

        private bool IsDragToContainerToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Drag[- ]?To[- ]?Container$");
        }

        private bool IsSortVerticallyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Sort ?Vertical(ly)?$");
        }

        private bool IsSortHorizontallyToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Sort ?Horizontal(ly)?$");
        }

        private bool IsSliderToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Sliders?$");
        }

        private bool IsOpenEndToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Open[- ]?End$");
        }

        private bool IsDirectionToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Direction$");
        }

        private bool IsDirectionTokenRows(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Rows?$");
        }

        private bool IsDirectionTokenColumns(DocxToken token)
        {
            return DoesTokenMatch(token.Value, "^Columns?$");
        }

        private bool IsMinimumToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Min(imum)?$");
        }

        private bool IsMaximumToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Max(imum)?$");
        }

        private bool IsDontKnowToken(DocxToken token)
        {
            // Accepts "Dont Know", "Don't Know" with a straight quote, double quote or backtick,
            // and "DK".
            return DoesTokenMatch(token.Key, "^(Don['\"`]?t ?Know|DK)$");
        }

        private bool IsTotalToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Total$");
        }

        private bool IsPartialToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Partial$");
        }

        private bool IsLeftToken(DocxToken token)
        {
            // Accepts "Left", "LeftSide", "Left-Side Value" and similar. The integer value goes to
            // semantic differentials.
            return DoesTokenMatch(token.Key, "^Left([- ]?Side)? ?(Value)?$");
        }

        private bool IsRightToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Right([- ]?Side)? ?(Value)?$");
        }

        private bool IsDecimalsToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^(Allow)? ?Decimals?$");
        }

        private bool IsSingleLineToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Single ?Lines?$");
        }

        private bool IsMultipleLinesToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Multi(ple)? ?Lines?$");
        }

        private bool IsQualifiedToken(DocxToken token)
        {
            // "Qualified", "Qualify", "Complete" and "Completed" all set Qualified to true.
            return DoesTokenMatch(token.Key, "^(Qualif(y|ied)|Completed?)$");
        }

        private bool IsDisqualifiedToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Disqualif(y|ied)$");
        }

        private bool IsLinkToken(DocxToken token)
        {
            return DoesTokenMatch(token.Key, "^Link$");
        }

        /// <summary>
        /// Every key and value predicate goes through here, so the patterns carry their own anchors
        /// and are matched ignoring case.
        /// </summary>
        private bool DoesTokenMatch(string input, string pattern)
        {
            return Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Forward-only progress through the start and end survey tags; AreReading drives it.
        /// </summary>
        private enum DocumentReadingState
        {
            NotStarted,
            Started,
            Ended,
        }
    }
}
