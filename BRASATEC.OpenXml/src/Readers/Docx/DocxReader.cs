/*
 * Turns the body paragraphs of a Word package into a questionnaire of questions, page breaks and
 * answer lists, plus alerts. Each paragraph becomes text with b, i and u tags, loses its comment
 * tokens, has tags moved out of tokens and piped tokens split, and is cut into tokens, text and
 * list items. ProcessProcessable filters these by the survey start and end state and queues them.
 * Each Question or page-break token turns the queued items into one question: name token, then the
 * single type token, then settings, text and list entries, then per-type defaults and checks.
 * Results live in instance fields that are cleared only when a start-survey token begins reading.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using BRASATEC.OpenXml.Data;
using BRASATEC.OpenXml.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Each instance keeps its progress in the fields below, so one instance reads one document at
    /// a time, and Alerts describes whichever read ran last. The questionnaire returned by Read
    /// holds the same list objects as these fields.
    /// </summary>
    public class DocxReader : IOpenXmlReader
    {
        #region REGEX

        /// <summary>
        /// Regex to look for text that isn't a bracket.
        /// "Text is [SEX]." -> ["Text is ", "SEX", "."]
        /// </summary>
        private static readonly string NonBracketRegex = @"[^\[\]]*?";

        /// <summary>
        /// Regex for "[[".
        /// "[EMTOP 1] Text is [SEX]." -> "EMTOP 1"
        /// "[[EMTOP 1] Text is [SEX]." -> none
        /// </summary>
        private static readonly string EvenOpenBracketsRegex = @"([^\[]|^)(\[\[)*";

        /// <summary>
        /// Regex for "]]".
        /// "[EMTOP 1] Text is [SEX]." -> "SEX"
        /// "[EMTOP 1] Text is [SEX]]." -> none
        /// </summary>
        private static readonly string EvenCloseBracketsRegex = @"(\]\])*([^\]]|$)";

        /// <summary>
        /// Regex to match anything that isn't "[" or "%", or the end of input (i.e. the end of the string).
        /// </summary>
        private static readonly string NonOpenBracketOrPercentRegex = @"[^\[%]|$";

        /// <summary>
        /// Regex to match anything that isn't "]" or "%", or the start of input (i.e. the start of the string).
        /// </summary>
        private static readonly string NonCloseBracketOrPercentRegex = @"[^\]%]|^";

        /// <summary>
        /// Regex to find any opening brackets in the context of not escaped (i.e. "[[").
        /// </summary>
        private static readonly string TokenStartRegex = @"(?<=" + EvenOpenBracketsRegex + @")\[(?=" + NonOpenBracketOrPercentRegex + @")";

        /// <summary>
        /// Regex to answer any "[Key: Value]" sets while ignoring the brackets.
        /// </summary>
        private static readonly string TokenContentsRegex = @"\s*(" + NonBracketRegex + @")\s*(:\s*(" + NonBracketRegex + @")\s*)?";

        /// <summary>
        /// Regex to find any closing brackets in the context of not escaped (i.e. "]]").
        /// </summary>
        private static readonly string TokenEndRegex = @"(?<=" + NonCloseBracketOrPercentRegex + @")\](?=" + EvenCloseBracketsRegex + @")";

        /// <summary>
        /// Regex to capture an opening bracket, any text plus any "Key: Value" sets, and a closing bracket.
        /// </summary>
        private static readonly string TokenUnpipedRegex = TokenStartRegex + TokenContentsRegex + TokenEndRegex;

        /// <summary>
        /// Also regex to capture an opening bracket, any text plus any "Key: Value" sets, and a closing bracket,
        /// but with the intent of two such captures on either side of a pipe.
        /// </summary>
        private static readonly string TokenPipedRegex = TokenStartRegex + @"(" + TokenContentsRegex + @")\|(" + TokenContentsRegex + @")" + TokenEndRegex;

        /// <summary>
        /// Regex to split entire lines into meaningful SAX items via tokens.
        /// </summary>
        private static readonly string TokenSplitterRegex = @"(?<=(" + TokenUnpipedRegex + @"))|(?=(" + TokenUnpipedRegex + @"))";

        /// <summary>
        /// Regex to remove any comment tokens.
        /// </summary>
        private static readonly string TokenCommentRegex = TokenStartRegex + @"\s*-.*?-\s*" + TokenEndRegex;

        /// <summary>
        /// Capture-group counts of the composed pieces, used to compute group indices in patterns
        /// that embed them. TokenStartRegex gets two groups from EvenOpenBracketsRegex.
        /// TokenContentsRegex has three: the key group, the optional colon-and-value group, and the
        /// value group inside it. TokenEndRegex gets two from EvenCloseBracketsRegex. Adding or
        /// removing a group in any of these strings shifts every index built from these numbers.
        /// </summary>
        private const int TokenStartRegexCapturingGroups = 2;
        private const int TokenContentsRegexCapturingGroups = 3;
        private const int TokenEndRegexCapturingGroups = 2;

        /// <summary>
        /// Group numbers inside TokenContentsRegex alone. For "[Min: 5]", group 1 is "Min", group 2
        /// is ": 5" and group 3 is "5". Because the key is lazy, only the first colon separates key
        /// from value, and later colons stay in the value. Callers add
        /// TokenStartRegexCapturingGroups to reach these groups in a full token match.
        /// </summary>
        private const int TokenContentsRegexKeyGroup = 1;
        private const int TokenContentsRegexValueGroup = 3;

        /// <summary>
        /// Regexes for Calvavel brackets, i.e. "[% ... %]",
        /// allowing formatting tags between the bracket and the percent sign.
        /// </summary>
        private static string CalvaVelStartRegex(string htmlTagsCharacterSet)
            => @"\[(?=(<\/?[" + htmlTagsCharacterSet + @"]>)*%)";
        /// <summary>
        /// The end form mirrors the start form: a "]" counts only when a "%" sits before it, with
        /// zero or more tags from the given set in between, as in "%&lt;/b&gt;]". The tag set is
        /// placed inside a character class, so it must be single tag letters such as "biu".
        /// </summary>
        private static string CalvaVelEndRegex(string htmlTagsCharacterSet)
            => @"(?<=%(<\/?[" + htmlTagsCharacterSet + @"]>)*)\]";
        /// <summary>
        /// Each of these two patterns holds one capture group, the repeated tag inside its
        /// lookaround. .NET numbers groups inside lookarounds too, so embedding either pattern adds
        /// one to the numbering of every group after it.
        /// </summary>
        private const int CalvaVelStartRegexCapturingGroups = 1;
        private const int CalvaVelEndRegexCapturingGroups = 1;

        /// <summary>
        /// Regex to match trailing digits with preceding token base.
        /// "FOO" -> matches "FOO", doesn't match "".
        /// "FOO1" -> matches "FOO", "1".
        /// "FOOBAR1" -> matches "FOOBAR", "1".
        /// "FOOBARBAZ123" -> matches "FOOBARBAZ", "123".
        /// </summary>
        private static readonly string QuestionListNameRegex = @"^(.*?)(\d*)$";
        /// <summary>
        /// Group 1 is the lazy prefix and group 2 the trailing digits. "Q12" splits into "Q" and
        /// "12", and "Color" into "Color" and an empty suffix. GetValidAndUniqueName restarts its
        /// numbering from the parsed suffix.
        /// </summary>
        private const int QuestionListNameRegexPrefixGroup = 1;
        private const int QuestionListNameRegexSuffixGroup = 2;

        #endregion

        #region Reader Production Values

        /// <summary>
        /// Output items in the order their questions and page breaks were completed. Read hands
        /// this same list object to the questionnaire.
        /// </summary>
        private List<QuestionnaireItem> questionnaireItems = new List<QuestionnaireItem>();
        /// <summary>
        /// Named lists, registered by FinalizeList in the order questions were finalized.
        /// FinalizeList also searches this list by name, so a later empty list with the same name
        /// reuses the registered instance.
        /// </summary>
        private List<BrasatecList> brasatecLists = new List<BrasatecList>();
        /// <summary>
        /// Problems found in the document are recorded here instead of being thrown. A
        /// DocxReaderException raised while building a question is caught in ProcessQueue and
        /// turned into an entry.
        /// </summary>
        private List<DocxReaderAlert> alerts = new List<DocxReaderAlert>();

        /// <summary>
        /// List of list names, used to gurantee list name uniqueness.
        /// Global list (i.e. LIST token) names go in this list as well in the same case.
        /// </summary>
        private HashSet<string> uniqueNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Non-production values initialized when reading the OpenXml numbering definitions part.
        /// </summary>
        private Numbering numbering;

        /// <summary>
        /// The document reading state; either not started, started, or ended.
        /// </summary>
        private DocumentReadingState readingState;

        /// <summary>
        /// List of processables that build up to a question, to be processed when a new question is found.
        /// </summary>
        private List<DocxProcessable> processablesQueue = new List<DocxProcessable>();

        #endregion

        /// <summary>
        /// A simple change from our default C# API naming conventions to an available enum.
        /// </summary>
        private enum DocumentReadingState { NotStarted, Started, Ended }

        /// <summary>
        /// A read-only view over the live alert list. It also shows alerts added after it was
        /// obtained, and it empties when a start-survey token begins a new read.
        /// </summary>
        public IEnumerable<DocxReaderAlert> Alerts => alerts.AsReadOnly();

        /// <summary>
        /// Read a OpenXml Docx file from a path and return a questionnaire object.
        /// </summary>
        public Questionnaire Read(string path)
        {
            // The file stream is disposed when Read returns; by then Read(Stream) has built the
            // whole questionnaire.
            using (var stream = File.OpenRead(path))
            {
                return Read(stream);
            }
        }

        /// <summary>
        /// Read a OpenXml Docx file from a stream and return a questionnaire object.
        /// </summary>
        public Questionnaire Read(Stream stream)
        {
            // ReadDocument fills the instance fields and the questionnaire is built from those
            // fields, so this call must come first.
            ReadDocument(stream);
            // Items and Lists are assigned the reader's own list objects, not copies.
            return new Questionnaire()
            {
                Items = questionnaireItems,
                Lists = brasatecLists
            };
        }

        /// <summary>
        /// Opens the main document part and reads document info and document paragraphs.
        /// </summary>
        private void ReadDocument(Stream stream)
        {
            // Opened with isEditable set to false, so the package is only read.
            using (var document = WordprocessingDocument.Open(stream, false))
            {
                // Numbering definitions must be loaded before any paragraph is processed, because
                // ProcessListItemInQuestionText looks up numbering formats while question text is
                // being built.
                ReadMetaDocumentInfo(document);
                var body = document.MainDocumentPart.Document.Body;
                // Elements returns only direct children of the body, so paragraphs nested inside
                // tables or other containers are not read.
                var paragraphs = body.Elements<Paragraph>();
                foreach (var paragraph in paragraphs)
                {
                    // ReadProcessables is an iterator. Each paragraph's items are produced and
                    // handed to ProcessProcessable one at a time, in document order.
                    foreach (var processable in ReadProcessables(paragraph))
                    {
                        ProcessProcessable(processable);
                    }
                }
                // A question is only built when the next Question or page-break token arrives.
                // Without this flush, the last question in the document would never be built.
                ProcessQueue(); // In case there's stray processables, to force verification.
                // Runs once, after the final flush, so its checks see every completed question.
                FinalVerify();
            }
        }

        /// <summary>
        /// Read information about the document itself.
        /// </summary>
        private void ReadMetaDocumentInfo(WordprocessingDocument document)
        {
            // Null when the document has no numbering definitions part. Only list items that end
            // up inside heading or question text read it.
            numbering = document.MainDocumentPart?.NumberingDefinitionsPart?.Numbering;
        }

        #region Question Accumulation

        /// <summary>
        /// The main producer-side function. Tokens will trigger predetermined actions, and all other sax items queue up in processablesQueue.
        /// This implementation forcefully processes the queue when new questions are found, queuing the new question afterwards.
        /// </summary>
        /// <param name="processable">The new processable SAX item.</param>
        private void ProcessProcessable(DocxProcessable processable)
        {
            // Start and end tokens are consumed by AreReading and never queued. Everything else is
            // dropped once reading has ended.
            if (!AreReading(processable))
            {
                return;
            }
            if (processable is DocxToken token)
            {
                // A page break closes the pending question and is stored directly as an output
                // item, never queued. It therefore sits between the two questions in the output.
                if (IsPageBreakToken(token))
                {
                    ProcessQueue();
                    questionnaireItems.Add(new PageBreak());
                    return;
                }
                // A Question token closes the pending question and then falls through to be
                // queued. It becomes the first item of the next queue, which is where
                // ProcessQuestionToken expects it.
                if (IsQuestionToken(token))
                {
                    ProcessQueue();
                }
            }
            // Items seen before the first Question token also queue up. ProcessQuestionToken then
            // rejects that queue with an error, because its first item is not a Question token.
            processablesQueue.Add(processable);
        }

        /// <summary>
        /// Checks whether to start or end reading based on 'Start' and 'End Survey' tokens.
        /// </summary>
        /// <param name="processable">The current processable item to verify against.</param>
        /// <returns>True if reading; false otherwise.</returns>
        private bool AreReading(DocxProcessable processable)
        {
            // Only start and end tokens change the reading state; every other processable just
            // reads it.
            if (processable is DocxToken token)
            {
                if (IsStartSurveyToken(token))
                {
                    switch (readingState)
                    {
                        case DocumentReadingState.NotStarted:
                            // The first start token discards everything gathered so far:
                            // questions, lists, alerts, reserved names and the pending queue.
                            // Content before it was already processed, because reading is active
                            // in the NotStarted state, so this clearing is what leaves only the
                            // content after the token.
                            questionnaireItems.Clear();
                            brasatecLists.Clear();
                            alerts.Clear();
                            uniqueNames.Clear();
                            processablesQueue.Clear();
                            readingState = DocumentReadingState.Started;
                            break;
                        // A repeated start token resets nothing; it only records an alert.
                        case DocumentReadingState.Started:
                            AddAlert(AlertSeverity.Warning, "Start survey tag found after survey has started.");
                            break;
                        case DocumentReadingState.Ended:
                            AddAlert(AlertSeverity.Error, "Start survey tag found after survey has ended.");
                            break;
                    }
                    // Start tokens are always consumed here and never reach the queue, whatever
                    // the state.
                    return false;
                }
                if (IsEndSurveyToken(token))
                {
                    switch (readingState)
                    {
                        case DocumentReadingState.NotStarted:
                            AddAlert(AlertSeverity.Warning, "End survey tag found before survey started.");
                            break;
                        case DocumentReadingState.Started:
                            // After this, every later processable is ignored except start and end
                            // tokens, which still raise alerts.
                            readingState = DocumentReadingState.Ended;
                            break;
                        case DocumentReadingState.Ended:
                            AddAlert(AlertSeverity.Warning, "End survey tag found after survey has ended.");
                            break;
                    }
                    return false;
                }
            }
            // True in both NotStarted and Started, so a document without any start token is read
            // in full. False only after an end token.
            return readingState != DocumentReadingState.Ended;
        }

        /// <summary>
        /// Convinience function for adding an alert.
        /// </summary>
        private void AddAlert(AlertSeverity severity, string message)
        {
            alerts.Add(new DocxReaderAlert(severity, message));
        }

        /// <summary>
        /// Attempts to create a question out of a single processables queue item.
        /// </summary>
        private void ProcessQueue()
        {
            // Also empty on the first Question token of the document, which flushes before
            // anything was queued.
            if (processablesQueue.Count == 0) // Encountered when two tokens follow each other.
            {
                return;
            }
            try
            {
                // The name is taken first because ProcessQuestion relies on the queue holding only
                // the question's body. GetUniqueQuestionName reserves the name at this point, so
                // the name stays taken even if building the question then fails.
                var name = ProcessQuestionToken();
                var question = ProcessQuestion(name);
                // Only a fully built question reaches the output. Any DocxReaderException thrown
                // while checking the name, the type or a setting drops the whole question and
                // becomes one error alert.
                questionnaireItems.Add(question);
            }
            catch (DocxReaderException e)
            {
                AddAlert(AlertSeverity.Error, e.Message);
            }
            // Cleared on success and on failure, so items left over from a rejected question
            // cannot leak into the next one.
            processablesQueue.Clear();
        }

        #endregion

        #region Question Creation

        /// <summary>
        /// Pulls the "Question" token from the start of the processables queue and verifies its integrity as a question name.
        /// </summary>
        private string ProcessQuestionToken()
        {
            // The queue is non-empty here because ProcessQueue returns early when it is empty.
            // Removing the head leaves only the question body for ProcessQuestion.
            var processable = processablesQueue[0];
            processablesQueue.RemoveAt(0); // Processed
            switch (processable)
            {
                case DocxToken token:
                    // A token other than Question at the head means tokens appeared before any
                    // question, for example "[Required]" right after the start token.
                    if (!IsQuestionToken(token))
                    {
                        throw new DocxReaderException(DocxReaderAlertMessages.TokenOutOfQuestion(token.Key));
                    }
                    // A bare "[Question]" has an empty value, because the value group is empty
                    // when no colon is present.
                    if (string.IsNullOrWhiteSpace(token.Value))
                    {
                        throw new DocxReaderException("Question found with no question name.");
                    }
                    // Names are checked before the uniqueness step, so an invalid name rejects the
                    // question rather than being renamed.
                    if (!IsValidName(token.Value))
                    {
                        throw new DocxReaderException(DocxReaderAlertMessages.InvalidQuestionName(token.Value));
                    }
                    return GetUniqueQuestionName(token.Value);
                // Text or a list item at the head means content appeared before the first Question
                // token. The message carries the offending text.
                case DocxText text:
                    throw new DocxReaderException(DocxReaderAlertMessages.NonTokenOutOfQuestion(text.Text));
                case DocxListItem listItem:
                    throw new DocxReaderException(DocxReaderAlertMessages.NonTokenOutOfQuestion(listItem.Text));
            }
            return null; // We should never hit this, because we aren't adding null items to the queue.
        }

        /// <summary>
        /// Accepts ASCII letters and digits only, starting with a letter, one to twenty-four
        /// characters in all. "Q1" and "Age24" pass; "1Q", "Q_1" and "Q 1" fail. The same rule
        /// decides whether FinalizeList keeps a user-given list name.
        /// </summary>
        private bool IsValidName(string name)
            => Regex.IsMatch(name, "^[A-Za-z][A-Za-z0-9]{0,23}$", RegexOptions.Compiled);

        /// <summary>
        /// Ensures that the given name is unique, and returns it if so.
        /// If no, finds a unique alternative name, alerts, and returns that instead.
        /// </summary>
        private string GetUniqueQuestionName(string name)
        {
            // The set compares case-insensitively and holds question names and list names
            // together. So "q1" collides with an earlier "Q1", and also with a list named "Q1".
            if (uniqueNames.Contains(name))
            {
                // For example, a second "Q1" splits into prefix "Q" and suffix 1. The loop tries
                // "Q1", which is taken, then "Q2", which is returned and reported in a warning.
                var uniqueName = GetValidAndUniqueName(name);
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.RepeatQuestionName(name, uniqueName));
                return uniqueName;
            }
            // A first use reserves the name, so later questions and lists see it as taken.
            uniqueNames.Add(name);
            return name;
        }

        /// <summary>
        /// Ensures that the given name is valid (at most 24 characters) and unique, and modifies it otherwise.
        /// </summary>
        /// <returns>The valid and unique name (which may not be the original name).</returns>
        private string GetValidAndUniqueName(string name)
        {
            // Names can come from question tokens, from default list names such as "Q1List", or
            // from user list names, so they can exceed the twenty-four characters IsValidName
            // allows. Cutting here keeps even a free name within that length.
            if (name.Length > 24)
            {
                name = name.Substring(0, 24);
            }
            var uniqueName = name;
            // A free name is returned as it is; numbering starts only on a collision.
            if (uniqueNames.Contains(uniqueName))
            {
                // Cutting to twenty characters leaves room for a suffix of up to four digits
                // within the twenty-four-character limit.
                if (name.Length > 20) // to allow appending four digits.
                {
                    name = name.Substring(0, Math.Min(name.Length, 20));
                }
                // Existing trailing digits set the starting number. A taken "Q7" tries "Q7" and
                // then "Q8"; a taken "Color" has no digits, starts at 1 and becomes "Color1". A
                // run of digits too long for an int fails TryParse and also starts at 1, keeping
                // only the non-digit prefix.
                var match = Regex.Match(name, QuestionListNameRegex, RegexOptions.Compiled);
                var prefix = match.Groups[QuestionListNameRegexPrefixGroup].Value;
                if (!int.TryParse(match.Groups[QuestionListNameRegexSuffixGroup].Value, out int suffix))
                {
                    suffix = 1;
                }
                // The loop re-tests the current candidate before each new attempt. Its first pass
                // therefore rebuilds the original name, which is known to be taken, and moves on.
                while (uniqueNames.Contains(uniqueName))
                {
                    uniqueName = $"{prefix}{suffix}";
                    suffix++;
                }
            }
            // Every path reserves the returned name, so no two calls return the same name until a
            // start token clears the set.
            uniqueNames.Add(uniqueName);
            return uniqueName;
        }

        /// <summary>
        /// Converts a positive number to a lowercase bijective base-26 string.
        /// e.g., 1 -> a, 25 -> y, 26 -> z, 27 -> aa, 51 -> ay, 52 -> az, 53 -> ba, and 54 -> bb.
        /// Assume all params are properly sanitized.
        /// </summary>
        private string ConvertBase10ToBase26(int base10)
        {
            var base26 = new StringBuilder();
            // Tracing 28: the subtraction gives 27, remainder 1 appends "b", and 27 / 26 leaves 1.
            // The next subtraction gives 0, which appends "a", and the one after that goes
            // negative, so the result is "ab". Zero or a negative input returns an empty string.
            while ((base10 = base10 - 1) >= 0)
            {
                // Subtracting 1 before the mod operator removes the offset of A, so
                // we can use the same char value (below).
                base26.Insert(0, (char)('a' + base10 % 26));
                base10 /= 26;
            }
            return base26.ToString();
        }

        private Question ProcessQuestion(string name)
        {
            // Type tokens are collected from anywhere in the queue, not only right after the name.
            // They are removed before the settings loop, so ProcessQuestionSettingsToken never
            // sees them.
            var typeTokens = processablesQueue.Where(p => p is DocxToken t && IsQuestionTypeToken(t)).ToList();
            processablesQueue.RemoveAll(p => p is DocxToken t && IsQuestionTypeToken(t));
            // Exactly one type token is required. None, or more than one, rejects the whole
            // question through the exception caught in ProcessQueue.
            switch (typeTokens.Count)
            {
                case 0:
                    throw new DocxReaderException(DocxReaderAlertMessages.MissingQuestionType(name));
                case 1:
                    break;
                default:
                    throw new DocxReaderException(DocxReaderAlertMessages.MultipleQuestionType(name));
            }
            var typeToken = (DocxToken)typeTokens[0];
            // The value is matched case-insensitively against each type in turn. The anchored
            // patterns do not overlap, so at most one branch applies.
            if (IsQuestionTypeTokenSelect(typeToken))
            {
                var select = new SelectQuestion { Name = name };
                ProcessQuestionSettings(select);
                // Settings are consumed first so the list token and its items are known.
                // FinalizeList then names and registers the list, and may return an earlier
                // registered list of the same name. That is why it runs before
                // FinalizeSelectQuestionSettings, whose range checks count the final list's items.
                // The default name is the question name plus "List", for example "Q1List".
                select.List = FinalizeList(select.List, select.Name + "List");
                FinalizeSelectQuestionSettings(select);
                return select;
            }
            if (IsQuestionTypeTokenNumeric(typeToken))
            {
                var numeric = new NumericQuestion { Name = name };
                ProcessQuestionSettings(numeric);
                FinalizeNumericQuestionSettings(numeric);
                return numeric;
            }
            if (IsQuestionTypeTokenOpenEnd(typeToken))
            {
                var openEnd = new OpenEndQuestion { Name = name };
                ProcessQuestionSettings(openEnd);
                FinalizeOpenEndSettings(openEnd);
                return openEnd;
            }
            if (IsQuestionTypeTokenConstantSum(typeToken))
            {
                var constantSum = new ConstantSumQuestion { Name = name };
                ProcessQuestionSettings(constantSum);
                constantSum.List = FinalizeList(constantSum.List, constantSum.Name + "List");
                FinalizeConstantSumSettings(constantSum);
                return constantSum;
            }
            if (IsQuestionTypeTokenRanking(typeToken))
            {
                var ranking = new RankingQuestion { Name = name };
                ProcessQuestionSettings(ranking);
                ranking.List = FinalizeList(ranking.List, ranking.Name + "List");
                FinalizeRankingSettings(ranking);
                return ranking;
            }
            if (IsQuestionTypeTokenSemanticDiff(typeToken))
            {
                var semanticDiff = new SemanticDifferentialQuestion { Name = name };
                ProcessQuestionSettings(semanticDiff);
                // Left and right lists are always finalized, with defaults such as "Q1LeftList".
                // The scale list exists only when a Scale List token created it.
                semanticDiff.LeftSideList = FinalizeList(semanticDiff.LeftSideList, semanticDiff.Name + "LeftList");
                semanticDiff.RightSideList = FinalizeList(semanticDiff.RightSideList, semanticDiff.Name + "RightList");
                if (semanticDiff.ScaleList != null)
                {
                    semanticDiff.ScaleList = FinalizeList(semanticDiff.ScaleList, semanticDiff.Name + "ScaleList");
                }
                FinalizeSemanticDiffSettings(semanticDiff);
                return semanticDiff;
            }
            if (IsQuestionTypeTokenGrid(typeToken))
            {
                var grid = new GridQuestion { Name = name };
                ProcessQuestionSettings(grid);
                // Row and column lists are finalized before FinalizeGridSettings, because that
                // method measures a list along the answer axis.
                grid.RowList = FinalizeList(grid.RowList, grid.Name + "RowList");
                grid.ColumnList = FinalizeList(grid.ColumnList, grid.Name + "ColList");
                FinalizeGridSettings(grid);
                return grid;
            }
            if (IsQuestionTypeTokenText(typeToken))
            {
                // Text questions take settings and text but have no finalize step, so no defaults
                // are applied to them.
                var textQuestion = new TextQuestion { Name = name };
                ProcessQuestionSettings(textQuestion);
                return textQuestion;
            }
            if (IsQuestionTypeTokenTerminate(typeToken))
            {
                var terminate = new TerminateQuestion { Name = name };
                ProcessQuestionSettings(terminate);
                FinalizeTerminateSettings(terminate);
                return terminate;
            }
            // Reached when the key names a type but the value matches none of the known types, for
            // example "[Type: Matrix]".
            throw new DocxReaderException(DocxReaderAlertMessages.InvalidQuestionType(name));
        }

        /// <summary>
        /// Continues grabbing processable items off the queue, until a new question is found.
        /// This populates the question settings after the question has been initialized.
        /// </summary>
        private void ProcessQuestionSettings(Question question)
        {
            // The loop ends only when the queue is empty. Every handler reached from here must
            // therefore remove at least one item per pass, or the loop never ends.
            while (processablesQueue.Count > 0)
            {   // We need the queue-less for, because question processing is greedy with text and list items.
                var item = processablesQueue[0];

                switch (item)
                {
                    case DocxToken token:
                        ProcessQuestionSettingsToken(question, token);
                        break;

                    // Plain text not introduced by a heading token goes to Header1. Because no
                    // builder is passed, collection also stops at a list item, which this loop
                    // then treats as a list entry.
                    case DocxText text:
                        ProcessQuestionText(question);
                        break;

                    // A list item reaching this point was not claimed by a List token or by text
                    // collection. It becomes an item of the question's main list where one exists.
                    case DocxListItem listItem:
                        ProcessQuestionSettingsListItem(question, listItem);
                        break;
                }
            }
        }

        /// <summary>
        /// Process a single token for a question.
        /// </summary>
        private void ProcessQuestionSettingsToken(Question question, DocxToken token)
        {
            // Keys are tested in this order, and each pattern is anchored and case-insensitive.
            // Question, start, end and page-break keys never arrive here because they are handled
            // before a question is built, and type tokens were already removed.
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
            // A Code token met outside text collection appends its block to Header1, the same
            // default used for bare text.
            if (IsCodeToken(token))
            {
                ProcessQuestionText(question);
                return;
            }
            // A matched End Code is consumed inside ProcessTokenInQuestionText, so one reaching
            // this point had no open Code block.
            if (IsEndCodeToken(token))
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.EndCodeBeforeStart(question.Name));
                processablesQueue.RemoveAt(0); // Can't go to the top of processing loop without it getting stuck.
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
            // Any key not recognized above rejects the whole question, not just the token.
            throw new DocxReaderException(DocxReaderAlertMessages.BadToken(question.Name, token.Key));
        }

        /// <summary>
        /// Process a single listitem for a question.
        /// </summary>
        private void ProcessQuestionSettingsListItem(Question question, DocxListItem listItem)
        {
            switch (question)
            {
                // Bare list items join the question's main list. Question types with several
                // lists, or with none, discard the item and only warn.
                case SelectQuestion select: AddBrasatecListItem(select.List, listItem.Text); break;
                case ConstantSumQuestion constantSum: AddBrasatecListItem(constantSum.List, listItem.Text); break;
                case RankingQuestion ranking: AddBrasatecListItem(ranking.List, listItem.Text); break;
                case SemanticDifferentialQuestion _: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DefaultedListItemInSemanticDiff(question.Name)); break;
                case GridQuestion _: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DefaultedListItemInGrid(question.Name)); break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DefaultedListItemInListlessQuestion(question.Name)); break;
            }
            // The item is removed in every branch, which keeps ProcessQuestionSettings moving.
            processablesQueue.RemoveAt(0);
        }

        private void ProcessHeader1Token(Question question)
        {
            // The heading token is removed first, so text collection starts at the content after
            // it. Because the builder is passed explicitly, list items are rendered into it as
            // HTML lists instead of ending the text.
            processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Header1);
        }

        private void ProcessHeader2Token(Question question)
        {
            processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Header2);
        }

        private void ProcessQuestionTextToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                // These two types have their question text written into Header1, after a warning.
                case SemanticDifferentialQuestion _:
                case GridQuestion _:
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportQuestionText(question.Name));
                    ProcessQuestionText(question, question.Header1);
                    break;
                default:
                    ProcessQuestionText(question, question.QuestionText);
                    break;
            }
        }

        private void ProcessFooterToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            ProcessQuestionText(question, question.Footer);
        }

        /// <summary>
        /// A complex algorithm: finish processing into the StringBuilder until the next token is a questionable one.
        /// </summary>
        private void ProcessQuestionText(Question question, StringBuilder stringBuilder = null)
        {
            // newLine is true only for text not introduced by a heading token.
            // ProcessListItemInQuestionText uses it to stop at list items instead of rendering
            // them.
            var newLine = stringBuilder == null;
            if (stringBuilder == null)
            {
                stringBuilder = question.Header1; // Default
            }
            var finished = false;
            // Collection stops at the end of the queue, at any token other than Code, or, in the
            // implicit case, at a list item. Text runs and Code blocks are absorbed.
            while (processablesQueue.Count > 0 && !finished)
            {
                var processable = processablesQueue[0];
                switch (processable)
                {
                    case DocxToken token:
                        ProcessTokenInQuestionText(question, stringBuilder, token, ref finished);
                        break;
                    
                    case DocxText text:
                        ProcessTextInQuestionText(stringBuilder);
                        break;

                    case DocxListItem listItem:
                        ProcessListItemInQuestionText(stringBuilder, listItem, newLine, ref finished);
                        break;
                }
            }
        }

        private void ProcessTokenInQuestionText(Question question, StringBuilder stringBuilder, DocxToken token, ref bool finished)
        {
            // Handles a Code block. The token is removed, the following text is appended with its
            // b, i and u tags stripped, and an End Code token must come straight after that text.
            if (IsCodeToken(token))
            {
                processablesQueue.RemoveAt(0);
                ProcessTextInQuestionText(stringBuilder, true);
                if (processablesQueue.Count 
                    != 0 
                    && processablesQueue[0] is DocxToken endToken 
                    && IsEndCodeToken(endToken)
                )
                {
                    processablesQueue.RemoveAt(0);
                }
                else
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.StartCodeWithoutEnd(question.Name));
                }
            }
            else
            {
                // Any other token ends the text without being consumed, so ProcessQuestionSettings
                // handles it next.
                finished = true;
            }
        }

        private void ProcessTextInQuestionText(StringBuilder stringBuilder, bool unformatted = false)
        {
            // A single text line is appended as it is. When a second non-blank line arrives, the
            // earlier content is wrapped in one "<p>" element, and that line and every later one
            // get their own "<p>", separated by a blank line. Texts "A" then "B" give "<p>A</p>",
            // an empty line, and "<p>B</p>". Whitespace-only texts are removed without adding
            // anything.
            var noText = stringBuilder.Length == 0;
            // Content counts as already split into paragraphs only when it starts with "<p>".
            // Anything else is wrapped whole the first time another line arrives.
            var paragraph = stringBuilder.ToString().StartsWith("<p>");
            while (processablesQueue.Count > 0
                && processablesQueue[0] is DocxText text)
            {
                if (!string.IsNullOrWhiteSpace(text.Text))
                {
                    if (!noText && !paragraph)
                    {
                        // TrimEnd drops the newline left by AppendLine, so the closing tag ends up
                        // on the same line as the text.
                        var rest = stringBuilder.ToString().TrimEnd();
                        stringBuilder.Clear();
                        stringBuilder.AppendLine("<p>" + rest + "</p>");
                        paragraph = true;
                    }
                    if (!unformatted)
                    {
                        if (!noText)
                        {
                            stringBuilder.AppendLine();
                        }
                        if (paragraph)
                        {
                            stringBuilder.AppendLine("<p>" + text.Text + "</p>");
                        }
                        else
                        {
                            stringBuilder.AppendLine(text.Text);
                        }
                    }
                    else
                    {
                        // Code text is appended without b, i and u tags, without a "<p>" wrapper
                        // and without a separating blank line.
                        stringBuilder.AppendLine(RemoveHtmlTagsInText(text.Text));
                    }
                    noText = false;
                }
                // Every text item is removed, blank or not, so the loop always advances.
                processablesQueue.RemoveAt(0);
            }
        }

        private void ProcessListItemInQuestionText(StringBuilder stringBuilder, DocxListItem listItem, bool implicitText, ref bool finished)
        {
            // In implicit text, the list item ends the text without being consumed.
            // ProcessQuestionSettings then files it into the question's list.
            if (implicitText)
            {
                finished = true;
                return;
            }
            // Looks up the format of the item's level: the numbering instance by NumberID, then
            // its abstract numbering, then the level with the item's index. Decimal numbering
            // renders an ordered list; every other format renders an unordered one.
            var abstractId = numbering.Elements<NumberingInstance>().SingleOrDefault(i => (int)i.NumberID == listItem.NumberingId).AbstractNumId.Val;
            var type = numbering.Elements<AbstractNum>().SingleOrDefault(i => (int)i.AbstractNumberId == abstractId).Elements<Level>().Where(l => (int)l.LevelIndex == listItem.LevelIndex).FirstOrDefault().NumberingFormat.Val;
            stringBuilder.AppendLine(type == NumberFormatValues.Decimal ? "<ol>" : "<ul>");
            // Consecutive items with the same numbering id join one list regardless of their
            // level, so nested levels are rendered flat. An item with a different numbering id
            // ends this list, and the next pass starts a new one with its own lookup.
            while (processablesQueue.Count != 0 && processablesQueue[0] is DocxListItem item && item.NumberingId == listItem.NumberingId)
            {
                // Item text is inserted verbatim, including any b, i and u tags from its runs.
                stringBuilder.AppendLine("\t<li>" + item.Text + "</li>");
                processablesQueue.RemoveAt(0);
            }
            stringBuilder.AppendLine(type == NumberFormatValues.Decimal ? "</ol>" : "</ul>");
        }

        /// <summary>
        /// The token's value is the list name. An empty value leaves the name empty, so
        /// FinalizeList later assigns a default.
        /// </summary>
        private void ProcessListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case SelectQuestion select: ProcessListItems(select.List, token.Value); break;
                case ConstantSumQuestion constantSum: ProcessListItems(constantSum.List, token.Value); break;
                case RankingQuestion ranking: ProcessListItems(ranking.List, token.Value); break;
                // Unsupported types still run ProcessListItems on a throwaway list. That removes
                // the token and swallows the list items after it, so they are not filed again as
                // bare items; the error alert records the loss.
                case SemanticDifferentialQuestion semanticDiff: ProcessListItems(new BrasatecList(), null); AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.SemanticDiffDoesNotSupportList(semanticDiff.Name)); break;
                case GridQuestion grid: ProcessListItems(new BrasatecList(), null); AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.GridDoesNotSupportList(grid.Name)); break;
                default: ProcessListItems(new BrasatecList(), null); AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.DoesNotSupportList(question.Name)); break;
            }
        }

        private void ProcessLeftListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff: ProcessListItems(semanticDiff.LeftSideList, token.Value); break;
                default: ProcessListItems(new BrasatecList(), null); AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.DoesNotSupportLeftList(question.Name)); break;
            }
        }

        private void ProcessRightListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff: ProcessListItems(semanticDiff.RightSideList, token.Value); break;
                default: ProcessListItems(new BrasatecList(), null); AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.DoesNotSupportRightList(question.Name)); break;
            }
        }

        private void ProcessScaleListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff:
                    // The scale list is created on first use. Its existence later tells
                    // ProcessQuestion to finalize it, and tells FinalizeSemanticDiffSettings that
                    // scaling was given.
                    if (semanticDiff.ScaleList == null)
                    {
                        semanticDiff.ScaleList = new BrasatecList();
                    }
                    ProcessListItems(semanticDiff.ScaleList, token.Value);
                    break;
                default:
                    ProcessListItems(new BrasatecList(), null);
                    AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.DoesNotSupportScaleList(question.Name));
                    break;
            }
        }

        private void ProcessRowListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case GridQuestion grid: ProcessListItems(grid.RowList, token.Value); break;
                default: ProcessListItems(new BrasatecList(), null); AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.DoesNotSupportRowList(question.Name)); break;
            }
        }

        private void ProcessColumnListToken(Question question, DocxToken token)
        {
            switch (question)
            {
                case GridQuestion grid: ProcessListItems(grid.ColumnList, token.Value); break;
                default: ProcessListItems(new BrasatecList(), null); AddAlert(AlertSeverity.Error, DocxReaderAlertMessages.DoesNotSupportColumnList(question.Name)); break;
            }
        }

        private void ProcessListItems(BrasatecList list, string name)
        {
            // Removes the list token itself. A second list token for the same list overwrites the
            // name but keeps adding to the same items.
            processablesQueue.RemoveAt(0);
            list.Name = name;
            var finished = false;
            // Takes only the list items directly after the token; the first token or text ends the
            // list.
            while (processablesQueue.Count > 0 && !finished)
            {
                var processable = processablesQueue[0];
                switch (processable)
                {
                    case DocxListItem listItem:
                        AddBrasatecListItem(list, listItem.Text);
                        processablesQueue.RemoveAt(0);
                        break;

                    case DocxToken _:
                    case DocxText _:
                    default:
                        finished = true;
                        break;
                }
            }
        }

        private void AddBrasatecListItem(BrasatecList list, string text)
        {
            // Markers are removed from the item text wherever they appear, and only the bracketed
            // part is removed. "None [Exclusive]" becomes "None " with a trailing space, and the
            // exclusive flag is set.
            var otherSpecify = HasOtherSpecifyToken(ref text);
            var exclusive = HasExclusiveToken(ref text);
            list.Items.Add(new BRASATEC.OpenXml.Data.ListItem(text, otherSpecify, exclusive));
        }

        private BrasatecList FinalizeList(BrasatecList list, string defaultName)
        {
            // A null or empty name means no name was given.
            var defaulted = string.IsNullOrEmpty(list.Name);
            if (!defaulted) // The user expressed a desire to name the list.
            {
                // A named list with no items, or the same object already registered, resolves to
                // the registered list of that name. So "[List: Colors]" with no items after it
                // reuses the items of an earlier "Colors" list. This lookup compares names with
                // ordinal string equality, while the uniqueness set ignores case.
                if (brasatecLists.Where(l => l == list).Count() > 0 // Saw an empty global list; referenced later.
                    || (brasatecLists.Where(l => l.Name == list.Name).Count() > 0 // Similar issue as above.
                        && list.Items.Count == 0)
                )
                {
                    list = brasatecLists.Where(l => l.Name == list.Name).FirstOrDefault();
                    // The question then shares this instance with every other question that refers
                    // to the same name.
                    return list;
                }
            }
            var name = list.Name;
            // An invalid user name such as "My Colors" falls back to the default name. A valid one
            // is only made unique.
            if (defaulted || !IsValidName(list.Name))
            {
                name = defaultName;
            }
            // Uses the same uniqueness set as question names. A taken "Q1List" has no trailing
            // digits and becomes "Q1List1"; a second "Colors" list with items becomes "Colors1".
            name = GetValidAndUniqueName(name);
            // Only user-given names are reported; a renamed default name produces no alert.
            if (!defaulted && list.Name != name)
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.InvalidOrRepeatListName(list.Name, name));
            }
            list.Name = name;
            // Every list not resolved to an earlier one is registered here, empty ones included.
            brasatecLists.Add(list);
            return list;
        }

        private void ProcessSkipToken(Question question, DocxToken token)
        {
            // The token is removed before the type check, so a rejected skip still lets the
            // settings loop advance.
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case TerminateQuestion _:
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportSkip(question.Name));
                    break;

                default:
                    ProcessSkip(question, SkipType.PostSkip, token.Value);
                    break;
            }
        }

        private void ProcessPreSkipToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case TerminateQuestion _:
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportSkip(question.Name));
                    break;
                
                default:
                    ProcessSkip(question, SkipType.PreSkip, token.Value);
                    break;
            }
        }

        /// <summary>
        /// Ajoins a new skip to the local question.
        /// Verifications of the skip token's format occur in this function, and not on the producer side.
        /// </summary>
        private void ProcessSkip(Question question, SkipType type, string tokenValue)
        {
            // GetSkip returns null when the value matches none of its forms. The question is kept,
            // and a warning records the ignored skip.
            var skip = GetSkip(type, tokenValue);
            if (skip != null)
            {
                // Skips accumulate in token order. Whether a named target question exists is not
                // checked here.
                question.Skips.Add(skip);
                return;
            }
            var alert = type == SkipType.PostSkip
                ? DocxReaderAlertMessages.InvalidSkip(question.Name, tokenValue)
                : DocxReaderAlertMessages.InvalidPreSkip(question.Name, tokenValue);
            AddAlert(AlertSeverity.Warning, alert);
        }

        private void ProcessRequiredToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion _:
                case NumericQuestion _:
                case OpenEndQuestion _:
                case ConstantSumQuestion _:
                case RankingQuestion _:
                case SemanticDifferentialQuestion _:
                case GridQuestion _:
                    // Required is nullable. With no earlier token nothing is reported, a repeated
                    // "[Required]" stays silent, and only a change from an earlier opposite
                    // setting raises the overwrite warning. Types outside this list, such as Text
                    // and Terminate, keep Required unset.
                    CheckForOverwriting(question.Required, true, DocxReaderAlertMessages.OverwrittenRequired(question.Name));
                    question.Required = true;
                    break;

                default:
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRequire(question.Name));
                    break;
            }
        }

        private void ProcessNotRequiredToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion _:
                case NumericQuestion _:
                case OpenEndQuestion _:
                case ConstantSumQuestion _:
                case RankingQuestion _:
                case SemanticDifferentialQuestion _:
                case GridQuestion _:
                    CheckForOverwriting(question.Required, false, DocxReaderAlertMessages.OverwrittenRequired(question.Name));
                    question.Required = false;
                    break;

                default:
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportNotRequire(question.Name));
                    break;
            }
        }

        private void ProcessRandomizeToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion select: select.Randomize = true; break;
                case ConstantSumQuestion constantSum: constantSum.Randomize = true; break;
                case RankingQuestion ranking: ranking.Randomize = true; break;
                // Semantic differential questions turn plain randomization into row randomization,
                // and the warning records the substitution.
                case SemanticDifferentialQuestion semanticDiff: semanticDiff.RandomizeRows = true; AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.SemanticDiffDoesNotSupportRandomize(question.Name)); break;
                case GridQuestion _: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.GridDoesNotSupportRandomize(question.Name)); break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRandomize(question.Name)); break;
            }
        }

        private void ProcessRandomizeRowsToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff: semanticDiff.RandomizeRows = true; break;
                case GridQuestion grid: grid.RandomizeRows = true; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeRows(question.Name)); break;
            }
        }

        private void ProcessRandomizeColumnsToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff:
                    // Column randomization and item randomization share one field, so a later
                    // token replaces an earlier one. None is passed as the unset value, so only a
                    // change between the two set values warns.
                    CheckForOverwriting(semanticDiff.RandomizeColumns, SemanticDifferentialColumnRandomization.Columns, DocxReaderAlertMessages.OverwrittenRandomizationSemanticDiff(question.Name), SemanticDifferentialColumnRandomization.None);
                    semanticDiff.RandomizeColumns = SemanticDifferentialColumnRandomization.Columns;
                    break;
                case GridQuestion grid: grid.RandomizeColumns = true; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeColumns(question.Name)); break;
            }
        }

        private void ProcessRandomizeItemsToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff:
                    CheckForOverwriting(semanticDiff.RandomizeColumns, SemanticDifferentialColumnRandomization.IndividualItems, DocxReaderAlertMessages.OverwrittenRandomizationSemanticDiff(question.Name), SemanticDifferentialColumnRandomization.None);
                    semanticDiff.RandomizeColumns = SemanticDifferentialColumnRandomization.IndividualItems;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRandomizeItems(question.Name)); break;
            }
        }

        private void ProcessRadioToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion select:
                    // CheckForOverwriting treats default(T) of the enum as the unset value. The
                    // Finalize methods replace Undefined with each type's default input.
                    CheckForOverwriting(select.Type, SelectInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name));
                    select.Type = SelectInputType.RadioButton;
                    break;
                case SemanticDifferentialQuestion semanticDiff:
                    CheckForOverwriting(semanticDiff.Type, SemanticDifferentialInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeSemanticDiff(question.Name));
                    semanticDiff.Type = SemanticDifferentialInputType.RadioButton;
                    break;
                case GridQuestion grid:
                    CheckForOverwriting(grid.Type, GridInputType.RadioButton, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name));
                    grid.Type = GridInputType.RadioButton;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name)); break;
            }
        }

        private void ProcessCheckboxToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion select: CheckForOverwriting(select.Type, SelectInputType.Checkbox, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name)); select.Type = SelectInputType.Checkbox; break;
                case GridQuestion grid: CheckForOverwriting(grid.Type, GridInputType.Checkbox, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name)); grid.Type = GridInputType.Checkbox; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name)); break;
            }
        }

        private void ProcessDropdownToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                // Dropdown applies to select and ranking questions, each through its own
                // input-type field.
                case SelectQuestion select: CheckForOverwriting(select.Type, SelectInputType.Dropdown, DocxReaderAlertMessages.OverwrittenInputTypeSelect(question.Name)); select.Type = SelectInputType.Dropdown; break;
                case RankingQuestion ranking: CheckForOverwriting(ranking.Type, RankingInputType.Dropdown, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name)); ranking.Type = RankingInputType.Dropdown; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRadio(question.Name)); break;
            }
        }

        private void ProcessNumericToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                // A Numeric key sets the input type of ranking and grid questions. The numeric
                // question type itself comes from a type token's value, which was removed earlier.
                case RankingQuestion ranking: CheckForOverwriting(ranking.Type, RankingInputType.Numeric, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name)); ranking.Type = RankingInputType.Numeric; break;
                case GridQuestion grid: CheckForOverwriting(grid.Type, GridInputType.Numeric, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name)); grid.Type = GridInputType.Numeric; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportNumeric(question.Name)); break;
            }
        }

        private void ProcessDragToContainerToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case RankingQuestion ranking: CheckForOverwriting(ranking.Type, RankingInputType.DragToContainer, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name)); ranking.Type = RankingInputType.DragToContainer; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportDragToContainer(question.Name)); break;
            }
        }

        private void ProcessSortVerticallyToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case RankingQuestion ranking: CheckForOverwriting(ranking.Type, RankingInputType.SortVertically, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name)); ranking.Type = RankingInputType.SortVertically; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportSortVertically(question.Name)); break;
            }
        }

        private void ProcessSortHorizontallyToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case RankingQuestion ranking: CheckForOverwriting(ranking.Type, RankingInputType.SortHorizontally, DocxReaderAlertMessages.OverwrittenInputTypeRanking(question.Name)); ranking.Type = RankingInputType.SortHorizontally; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportSortHorizontally(question.Name)); break;
            }
        }

        private void ProcessSliderToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff: CheckForOverwriting(semanticDiff.Type, SemanticDifferentialInputType.Slider, DocxReaderAlertMessages.OverwrittenInputTypeSemanticDiff(question.Name)); semanticDiff.Type = SemanticDifferentialInputType.Slider; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportSlider(question.Name)); break;
            }
        }

        private void ProcessOpenEndToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                // An Open End key sets a grid's input type. It is separate from the open-end
                // question type chosen by a type token.
                case GridQuestion grid: CheckForOverwriting(grid.Type, GridInputType.OpenEnd, DocxReaderAlertMessages.OverwrittenInputTypeGrid(question.Name)); grid.Type = GridInputType.OpenEnd; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportOpenEnd(question.Name)); break;
            }
        }

        private void ProcessDirectionToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case GridQuestion grid:
                    // The value picks the direction: "Row" or "Rows", "Column" or "Columns", in
                    // any case. Other values leave the direction as it was.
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
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.InvalidDirection(question.Name));
                    }
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportDirection(question.Name)); break;
            }
        }

        private void ProcessMinimumToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                // Select, open-end and ranking limits are parsed as integers. Numeric and grid
                // limits are parsed as doubles, which FinalizeNumericQuestionSettings and
                // FinalizeGridSettings may round later.
                case SelectQuestion select: select.Minimum = ProcessMinimumTokenIntegerHelper(question, token, select.Minimum); break;
                case NumericQuestion numeric: numeric.Minimum = ProcessMinimumTokenDoubleHelper(question, token, numeric.Minimum); break;
                case OpenEndQuestion openEnd: openEnd.Minimum = ProcessMinimumTokenIntegerHelper(question, token, openEnd.Minimum); break;
                case RankingQuestion ranking: ranking.Minimum = ProcessMinimumTokenIntegerHelper(question, token, ranking.Minimum); break;
                case GridQuestion grid: grid.Minimum = ProcessMinimumTokenDoubleHelper(question, token, grid.Minimum); break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportMinimum(question.Name)); break;
            }
        }

        /// <summary>
        /// Helper function for integer minimum values, to not rewrite a lot of code.
        /// </summary>
        private int? ProcessMinimumTokenIntegerHelper(Question question, DocxToken token, int? currentValue)
        {
            // Parses and clamps the value, reports a change from an earlier minimum, and keeps the
            // current minimum when parsing fails.
            var value = ProcessIntegerFromTokenValue(
                token, 
                DocxReaderAlertMessages.MinimumNotInteger(question.Name),
                DocxReaderAlertMessages.MinimumVeryLow(question.Name),
                DocxReaderAlertMessages.MinimumVeryHigh(question.Name)
            );
            CheckForOverwriting(currentValue, value, DocxReaderAlertMessages.OverwrittenMinimum(question.Name));
            return value ?? currentValue;
        }

        /// <summary>
        /// Helper function for double minimum values, to not rewrite a lot of code.
        /// </summary>
        private double? ProcessMinimumTokenDoubleHelper(Question question, DocxToken token, double? currentValue)
        {
            var value = ProcessDoubleFromTokenValue(
                token,
                DocxReaderAlertMessages.MinimumNotNumber(question.Name),
                DocxReaderAlertMessages.MinimumVeryLow(question.Name),
                DocxReaderAlertMessages.MinimumVeryHigh(question.Name)
            );
            CheckForOverwriting(currentValue, value, DocxReaderAlertMessages.OverwrittenMinimum(question.Name));
            return value ?? currentValue;
        }

        private void ProcessMaximumToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SelectQuestion select: select.Maximum = ProcessMaximumTokenIntegerHelper(question, token, select.Maximum); break;
                case NumericQuestion numeric: numeric.Maximum = ProcessMaximumTokenDoubleHelper(question, token, numeric.Maximum); break;
                case OpenEndQuestion openEnd: openEnd.Maximum = ProcessMaximumTokenIntegerHelper(question, token, openEnd.Maximum); break;
                case RankingQuestion ranking: ranking.Maximum = ProcessMaximumTokenIntegerHelper(question, token, ranking.Maximum); break;
                case GridQuestion grid: grid.Maximum = ProcessMaximumTokenDoubleHelper(question, token, grid.Maximum); break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportMaximum(question.Name)); break;
            }
        }

        /// <summary>
        /// Helper function for integer maximum values, to not rewrite a lot of code.
        /// </summary>
        private int? ProcessMaximumTokenIntegerHelper(Question question, DocxToken token, int? currentValue)
        {
            var value = ProcessIntegerFromTokenValue(
                token, 
                DocxReaderAlertMessages.MaximumNotInteger(question.Name),
                DocxReaderAlertMessages.MaximumVeryLow(question.Name),
                DocxReaderAlertMessages.MaximumVeryHigh(question.Name)
            );
            CheckForOverwriting(currentValue, value, DocxReaderAlertMessages.OverwrittenMaximum(question.Name));
            return value ?? currentValue;
        }

        /// <summary>
        /// Helper function for double maximum values, to not rewrite a lot of code.
        /// </summary>
        private double? ProcessMaximumTokenDoubleHelper(Question question, DocxToken token, double? currentValue)
        {
            var value = ProcessDoubleFromTokenValue(
                token, 
                DocxReaderAlertMessages.MaximumNotNumber(question.Name),
                DocxReaderAlertMessages.MaximumVeryLow(question.Name),
                DocxReaderAlertMessages.MaximumVeryHigh(question.Name)
            );
            CheckForOverwriting(currentValue, value, DocxReaderAlertMessages.OverwrittenMaximum(question.Name));
            return value ?? currentValue;
        }

        private void ProcessDontKnowToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case NumericQuestion numeric:
                    // Don't-know values are parsed as doubles for both types.
                    // FinalizeNumericQuestionSettings and VerifyGridSettingsDontKnow later round
                    // them and drop any value inside the minimum-to-maximum range.
                    numeric.DontKnow =
                        ProcessDontKnowTokenHelper(question, token, numeric.DontKnow);
                    break;
                case GridQuestion grid:
                    grid.DontKnow =
                        ProcessDontKnowTokenHelper(question, token, grid.DontKnow);
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportDontKnow(question.Name)); break;
            }
        }

        /// <summary>
        /// Helper function for double dontknow values, to not rewrite a lot of code.
        /// </summary>
        private double? ProcessDontKnowTokenHelper(Question question, DocxToken token, double? currentValue)
        {
            var value = ProcessDoubleFromTokenValue(
                token, 
                DocxReaderAlertMessages.DontKnowNotNumber(question.Name),
                DocxReaderAlertMessages.DontKnowVeryLow(question.Name),
                DocxReaderAlertMessages.DontKnowVeryHigh(question.Name)
            );
            CheckForOverwriting(currentValue, value, DocxReaderAlertMessages.OverwrittenDontKnow(question.Name));
            return value ?? currentValue;
        }

        private void ProcessTotalToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case ConstantSumQuestion constantSum:
                    // The total is parsed as a double even when decimals are off;
                    // FinalizeConstantSumSettings does the rounding.
                    var value = ProcessDoubleFromTokenValue(
                        token, 
                        DocxReaderAlertMessages.TotalNotNumber(question.Name),
                        DocxReaderAlertMessages.TotalVeryLow(question.Name),
                        DocxReaderAlertMessages.TotalVeryHigh(question.Name)
                    );
                    CheckForOverwriting(constantSum.Total, value, DocxReaderAlertMessages.OverwrittenTotal(question.Name));
                    // A failed parse keeps the earlier total.
                    constantSum.Total = value ?? constantSum.Total;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportTotal(question.Name)); break;
            }
        }

        private void ProcessPartialToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case RankingQuestion ranking:
                    // Partial is an integer. FinalizeRankingSettings later bounds it by the list
                    // size for drag-and-drop rankings.
                    var value = ProcessIntegerFromTokenValue(
                        token, 
                        DocxReaderAlertMessages.PartialNotInteger(question.Name),
                        DocxReaderAlertMessages.PartialVeryLow(question.Name),
                        DocxReaderAlertMessages.PartialVeryHigh(question.Name)
                    );
                    CheckForOverwriting(ranking.Partial, value, DocxReaderAlertMessages.OverwrittenPartial(question.Name));
                    ranking.Partial = value ?? ranking.Partial;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportPartial(question.Name)); break;
            }
        }

        private void ProcessLeftToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff:
                    // Left and right scale values are integers. Later they are only checked for
                    // presence and for equality with each other.
                    var value = ProcessIntegerFromTokenValue(
                        token, 
                        DocxReaderAlertMessages.LeftNotInteger(question.Name),
                        DocxReaderAlertMessages.LeftVeryLow(question.Name),
                        DocxReaderAlertMessages.LeftVeryHigh(question.Name)
                    );
                    CheckForOverwriting(semanticDiff.Left, value, DocxReaderAlertMessages.OverwrittenLeft(question.Name));
                    semanticDiff.Left = value ?? semanticDiff.Left;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportLeft(question.Name)); break;
            }
        }

        private void ProcessRightToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case SemanticDifferentialQuestion semanticDiff:
                    var value = ProcessIntegerFromTokenValue(
                        token, 
                        DocxReaderAlertMessages.RightNotInteger(question.Name),
                        DocxReaderAlertMessages.RightVeryLow(question.Name),
                        DocxReaderAlertMessages.RightVeryHigh(question.Name)
                    );
                    CheckForOverwriting(semanticDiff.Right, value, DocxReaderAlertMessages.OverwrittenRight(question.Name));
                    semanticDiff.Right = value ?? semanticDiff.Right;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportRight(question.Name)); break;
            }
        }

        private int? ProcessIntegerFromTokenValue(DocxToken token, string unparseableAlert, string veryLowAlert, string veryHighAlert)
        {
            // int.TryParse rejects decimals, empty values and anything beyond the int range; all
            // of these give the unparseable alert and null. Parsed values are clamped to the
            // asymmetric range -99,999,999 to 999,999,999. "1500000000" parses and becomes
            // 999999999 with a very-high alert, while "3000000000" does not fit an int and is
            // reported as unparseable.
            if (int.TryParse(token.Value, out int integer))
            {
                if (integer < -99999999)
                {
                    AddAlert(AlertSeverity.Warning, veryLowAlert);
                    integer = -99999999;
                }
                else if (integer > 999999999)
                {
                    AddAlert(AlertSeverity.Warning, veryHighAlert);
                    integer = 999999999;
                }
                return integer;
            }
            AddAlert(AlertSeverity.Warning, unparseableAlert);
            return null;
        }

        private double? ProcessDoubleFromTokenValue(DocxToken token, string unparseableAlert, string veryLowAlert, string veryHighAlert)
        {
            // Parsed with the current culture's number format, and clamped to the same bounds as
            // integers. The bounds keep every stored value inside the int range, which the later
            // (int) casts in rounding rely on.
            if (double.TryParse(token.Value, out double number))
            {
                if (number < -99999999.0)
                {
                    AddAlert(AlertSeverity.Warning, veryLowAlert);
                    number = -99999999.0;
                }
                else if (number > 999999999.0)
                {
                    AddAlert(AlertSeverity.Warning, veryHighAlert);
                    number = 999999999.0;
                }
                return number;
            }
            AddAlert(AlertSeverity.Warning, unparseableAlert);
            return null;
        }

        private void ProcessDecimalsToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                // Sets the flag with no overwrite check, so repeating the token is silent.
                case NumericQuestion numeric: numeric.AllowDecimals = true; break;
                case ConstantSumQuestion constantSum: constantSum.AllowDecimals = true; break;
                case GridQuestion grid: grid.AllowDecimals = true; break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportDecimals(question.Name)); break;
            }
        }

        private void ProcessSingleLineToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case OpenEndQuestion openEnd:
                    // Single line and multiple lines share one nullable flag, so a later token
                    // replaces an earlier opposite one with a warning.
                    CheckForOverwriting(openEnd.MultipleLines, false, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));
                    openEnd.MultipleLines = false;
                    break;
                case GridQuestion grid:
                    CheckForOverwriting(grid.MultipleLines, false, DocxReaderAlertMessages.OverwrittenInputTypeOpenEnd(question.Name));
                    grid.MultipleLines = false;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportSingleLine(question.Name)); break;
            }
        }

        private void ProcessMultipleLinesToken(Question question)
        {
            processablesQueue.RemoveAt(0);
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
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportMultipleLines(question.Name)); break;
            }
        }

        private void ProcessQualifiedToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case TerminateQuestion terminate:
                    CheckForOverwriting(terminate.Qualified, true, DocxReaderAlertMessages.OverwrittenQualified(question.Name));
                    terminate.Qualified = true;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportQualified(question.Name)); break;
            }
        }

        private void ProcessDisqualifiedToken(Question question)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case TerminateQuestion terminate:
                    CheckForOverwriting(terminate.Qualified, false, DocxReaderAlertMessages.OverwrittenQualified(question.Name));
                    terminate.Qualified = false;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportDisqualified(question.Name)); break;
            }
        }

        private void ProcessLinkToken(Question question, DocxToken token)
        {
            processablesQueue.RemoveAt(0);
            switch (question)
            {
                case TerminateQuestion terminate:
                    // The URL is the token value as written. Only the first colon split key from
                    // value, so any further colons stay in it. A URL on a terminate question later
                    // causes FinalizeTerminateSettings to clear all of its text.
                    CheckForOverwriting(terminate.Url, token.Value, DocxReaderAlertMessages.OverwrittenLink(question.Name));
                    terminate.Url = token.Value;
                    break;
                default: AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DoesNotSupportLink(question.Name)); break;
            }
        }

        private void CheckForOverwriting<T>(T currentValue, T newValue, string alertMessage, T defaultValue = default)
        {
            // Warns only when the current value differs both from the unset value and from the new
            // one. With the nullable Required: null to true is silent, true to true is silent, and
            // true to false warns.
            if (!EqualityComparer<T>.Default.Equals(currentValue, defaultValue)
                && !EqualityComparer<T>.Default.Equals(currentValue, newValue))
            {
                AddAlert(AlertSeverity.Warning, alertMessage);
            }
        }
        
        /// <summary>
        /// Several verification functions to make a select question make sense.
        /// </summary>
        private void FinalizeSelectQuestionSettings(SelectQuestion select)
        {
            // Undefined becomes radio buttons before the checks, so an untyped select follows the
            // single-choice rules below.
            if (select.Type == SelectInputType.Undefined)
            {
                select.Type = SelectInputType.RadioButton;
            }

            switch (select.Type)
            {
                case SelectInputType.Checkbox:
                    // Checkbox questions keep any Required value but warn about it, and get no
                    // default.
                    if (select.Required.HasValue)
                    {
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.CheckboxDoesNotSupportRequire(select.Name));
                    }
                    // Each limit must lie between 0 and the number of list items, or it is
                    // dropped. With 4 items, a minimum of 2 and a maximum of 6, the maximum is
                    // dropped and the minimum kept.
                    if (select.Minimum != null)
                    {
                        if (select.Maximum == null)
                        {
                            AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumMissing(select.Name));
                        }
                        if (select.Minimum < 0)
                        {
                            select.Minimum = null;
                            AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumNegative(select.Name));
                        }
                        else if (select.Minimum > select.List.Items.Count)
                        {
                            select.Minimum = null;
                            AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumTooGreat(select.Name));
                        }
                    }
                    if (select.Maximum != null)
                    {
                        if (select.Minimum == null)
                        {
                            AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumMissing(select.Name));
                        }
                        if (select.Maximum < 0)
                        {
                            select.Maximum = null;
                            AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumNegative(select.Name));
                        }
                        else if (select.Maximum > select.List.Items.Count)
                        {
                            select.Maximum = null;
                            AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumTooGreat(select.Name));
                        }
                    }
                    // Checked after the range drops, so a pair like 3 and 2 on a 4-item list
                    // clears both limits together.
                    if (select.Minimum != null && select.Maximum != null
                        && select.Minimum > select.Maximum)
                    {
                        select.Minimum = null;
                        select.Maximum = null;
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(select.Name));
                    }
                    break;
                default:
                    // For single-choice input types, Required defaults to true. Any minimum or
                    // maximum is reported as incompatible but left on the question.
                    SetDefaultRequireResponse(select);
                    if (select.Minimum != null)
                    {
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumIncompatible(select.Name));
                    }
                    if (select.Maximum != null)
                    {
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumIncompatible(select.Name));
                    }
                    break;
            }
        }

        /// <summary>
        /// Several verification functions to make a numeric question make sense.
        /// </summary>
        private void FinalizeNumericQuestionSettings(NumericQuestion numeric)
        {
            SetDefaultRequireResponse(numeric);
            if (numeric.Minimum == null)
            {
                // Missing limits default to 0 and 100 before the comparison. A lone minimum of 150
                // therefore exceeds the default maximum, and both reset to 0 and 100.
                numeric.Minimum = 0;
            }
            if (numeric.Maximum == null)
            {
                numeric.Maximum = 100;
            }
            if (numeric.Minimum > numeric.Maximum)
            {
                numeric.Minimum = 0;
                numeric.Maximum = 100;
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(numeric.Name));
            }
            else
            {
                // Without decimals, each limit is rounded half away from zero, so 2.5 becomes 3
                // and -2.5 becomes -3. The int cast cannot overflow because token values were
                // clamped when parsed.
                var roundedMinimum = (int)Math.Round((double)numeric.Minimum, MidpointRounding.AwayFromZero);
                if (!numeric.AllowDecimals && numeric.Minimum != roundedMinimum)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumRounded(numeric.Name, (double)numeric.Minimum, roundedMinimum));
                    numeric.Minimum = roundedMinimum;
                }

                var roundedMaximum = (int)Math.Round((double)numeric.Maximum, MidpointRounding.AwayFromZero);
                if (!numeric.AllowDecimals && numeric.Maximum != roundedMaximum)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumRounded(numeric.Name, (double)numeric.Maximum, roundedMaximum));
                    numeric.Maximum = roundedMaximum;
                }

                // The don't-know code is rounded the same way before the range check below
                // compares it.
                if (numeric.DontKnow != null)
                {
                    var roundedDontKnow = (int)Math.Round((double)numeric.DontKnow, MidpointRounding.AwayFromZero);
                    if (!numeric.AllowDecimals && numeric.DontKnow != roundedDontKnow)
                    {
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DontKnowRounded(numeric.Name, (double)numeric.DontKnow, roundedDontKnow));
                        numeric.DontKnow = roundedDontKnow;
                    }
                }
            }
            if (numeric.DontKnow != null // Yes, on purpose to use formatted items above.
                && numeric.DontKnow >= numeric.Minimum
                && numeric.DontKnow <= numeric.Maximum
            )
            {
                // With limits 0 and 100, a code of 99 is dropped here, while 999 or -1 is kept.
                numeric.DontKnow = null;
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DontKnowBetweenMinimumAndMaximum(numeric.Name));
            }
        }

        /// <summary>
        /// Several verification functions to make an open-end question make sense.
        /// </summary>
        private void FinalizeOpenEndSettings(OpenEndQuestion openEnd)
        {
            SetDefaultRequireResponse(openEnd);
            // Defaults are multiple lines on, minimum 1 and maximum 3000. A minimum of 0 is
            // accepted; only negative values are reset.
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
            // Negative values are reset one at a time. Then a minimum above the maximum resets
            // both, so 50 and 10 become 1 and 3000.
            if (openEnd.Minimum < 0)
            {
                openEnd.Minimum = 1;
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumNegative(openEnd.Name));
            }
            if (openEnd.Maximum < 0)
            {
                openEnd.Maximum = 3000;
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumNegative(openEnd.Name));
            }
            if (openEnd.Minimum > openEnd.Maximum)
            {
                openEnd.Minimum = 1;
                openEnd.Maximum = 3000;
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(openEnd.Name));
            }
        }

        /// <summary>
        /// Several verification functions to make a constant sum question make sense.
        /// </summary>
        private void FinalizeConstantSumSettings(ConstantSumQuestion constantSum)
        {
            SetDefaultRequireResponse(constantSum);
            // A missing total defaults to 100. Zero or a negative total is replaced by 100 with a
            // warning.
            if (constantSum.Total == null)
            {
                constantSum.Total = 100;
            }
            if (constantSum.Total <= 0)
            {
                constantSum.Total = 100;
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.TotalNotPositive(constantSum.Name));
            }
            else
            {
                // Totals at or below 0.5 become 1 rather than 0: 0.3 becomes 1, 2.5 becomes 3, and
                // 7 is unchanged. With decimals allowed, nothing is rounded.
                var rounded = constantSum.Total > 0.5 ? (int)Math.Round((double)constantSum.Total, MidpointRounding.AwayFromZero) : 1;
                if (!constantSum.AllowDecimals && constantSum.Total != rounded)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.TotalRounded(constantSum.Name, (double)constantSum.Total, rounded));
                    constantSum.Total = rounded;
                }
            }
        }

        private void FinalizeRankingSettings(RankingQuestion ranking)
        {
            if (ranking.Type == RankingInputType.Undefined)
            {
                // Undefined becomes drag to container before IsDragAndDrop is consulted.
                ranking.Type = RankingInputType.DragToContainer;
            }
            SetDefaultRequireResponse(ranking);
            // For drag-and-drop types, minimum and maximum are warned about but kept. Partial must
            // lie between 1 and the number of list items, or it is dropped.
            if (ranking.IsDragAndDrop)
            {
                if (ranking.Minimum != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumIncompatibleRanking(ranking.Name));
                }
                if (ranking.Maximum != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumIncompatibleRanking(ranking.Name));
                }
                if (ranking.Partial != null)
                {
                    if (ranking.Partial <= 0)
                    {
                        ranking.Partial = null;
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.PartialNotPositive(ranking.Name));
                    }
                    else if (ranking.Partial > ranking.List.Items.Count)
                    {
                        ranking.Partial = null;
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.PartialTooGreat(ranking.Name));
                    }
                }
            }
            else
            {
                if (ranking.Partial != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.PartialIncompatible(ranking.Name));
                }
                // Set when the minimum was just dropped, so the maximum check below does not also
                // report the minimum as missing. With 5 items, a minimum of 10 and a maximum of 3,
                // only the too-great warning is raised and the maximum of 3 is kept.
                var errorWithMinimum = false;
                if (ranking.Minimum != null)
                {
                    if (ranking.Maximum == null)
                    {
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumMissing(ranking.Name));
                    }
                    if (ranking.Minimum < 0)
                    {
                        ranking.Minimum = null;
                        errorWithMinimum = true;
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumNegative(ranking.Name));
                    }
                    else if (ranking.Minimum > ranking.List.Items.Count)
                    {
                        ranking.Minimum = null;
                        errorWithMinimum = true;
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumTooGreat(ranking.Name));
                    }
                }
                if (ranking.Maximum != null)
                {
                    if (ranking.Minimum == null && !errorWithMinimum)
                    {
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumMissing(ranking.Name));
                    }
                    if (ranking.Maximum < 0)
                    {
                        ranking.Maximum = null;
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumNegative(ranking.Name));
                    }
                    else if (ranking.Maximum > ranking.List.Items.Count)
                    {
                        ranking.Maximum = null;
                        AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumTooGreat(ranking.Name));
                    }
                }
                if (ranking.Minimum != null && ranking.Maximum != null
                    && ranking.Minimum > ranking.Maximum)
                {
                    ranking.Minimum = null;
                    ranking.Maximum = null;
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(ranking.Name));
                }
            }
        }

        private void FinalizeSemanticDiffSettings(SemanticDifferentialQuestion semanticDiff)
        {
            // Undefined becomes a slider. The remaining checks only warn; the lists and the Left
            // and Right values are not changed here.
            if (semanticDiff.Type == SemanticDifferentialInputType.Undefined)
            {
                semanticDiff.Type = SemanticDifferentialInputType.Slider;
            }
            SetDefaultRequireResponse(semanticDiff);
            // Left and right lists pair up item by item, so lists of unequal length are reported.
            if (semanticDiff.LeftSideList.Items.Count != semanticDiff.RightSideList.Items.Count)
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.LeftAndRightListsLength(semanticDiff.Name));
            }
            // Scaling can come from a scale list or from the Left and Right values. With neither,
            // a warning is raised.
            if (semanticDiff.ScaleList == null
                && semanticDiff.Left == null
                && semanticDiff.Right == null
            )
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MissingScaling(semanticDiff.Name));
            }
            if (semanticDiff.Left != null && semanticDiff.Right == null)
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.RightMissing(semanticDiff.Name));
            }
            else if (semanticDiff.Right != null && semanticDiff.Left == null)
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.LeftMissing(semanticDiff.Name));
            }
            if (semanticDiff.Left != null && semanticDiff.Right != null
                && semanticDiff.Left == semanticDiff.Right)
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.LeftEqualToRight(semanticDiff.Name));
            }
        }

        private void FinalizeGridSettings(GridQuestion grid)
        {
            // Type and direction get their defaults first, radio buttons and rows, because the
            // axis size below depends on the direction.
            if (grid.Type == GridInputType.Undefined)
            {
                grid.Type = GridInputType.RadioButton;
            }
            if (grid.Direction == GridDirection.Undefined)
            {
                grid.Direction = GridDirection.Rows;
            }
            // Used to ensure that minimum or maximum values, if defined, are only defined up to the size of the maximum axis.
            var gridCommonAxisSize = grid.Direction == GridDirection.Rows ? grid.ColumnList.Items.Count : grid.RowList.Items.Count;
            // Each input type decides which settings are meaningless, which VerifyGridSettingsNull
            // reports but keeps, and which are checked. Radio grids accept none of minimum,
            // maximum, don't-know, decimals or multiple lines.
            switch (grid.Type)
            {
                case GridInputType.RadioButton:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, true, true, true, true, true);
                    break;

                case GridInputType.Checkbox:
                    // Checkbox limits are bounded by gridCommonAxisSize: the column count for rows
                    // direction, the row count otherwise. With rows direction and 4 columns, a
                    // minimum of 5 is dropped. The limits must not be negative, are rounded to
                    // whole numbers and have no default, and Required gets no default either.
                    VerifyGridSettingsRequired(grid);
                    VerifyGridSettingsNull(grid, false, false, true, true, true);
                    VerifyGridSettingsMinimumAndMaximum(grid, null, null, true, gridCommonAxisSize, false);
                    break;

                case GridInputType.Numeric:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, false, false, false, false, true);
                    // AllowDecimals is nullable for grids. Unset counts as integers, and it is
                    // stored as false at the end.
                    var isInteger = grid.AllowDecimals == null || grid.AllowDecimals == false;
                    // Missing limits come back as the defaults 0 and 100 from
                    // VerifyGridSettingsNumericField, and a minimum above the maximum resets both
                    // to those defaults.
                    VerifyGridSettingsMinimumAndMaximum(grid, 0, 100, false, null, !isInteger);
                    if (grid.Minimum == null)
                    {
                        grid.Minimum = 0;
                    }
                    if (grid.Maximum == null)
                    {
                        grid.Maximum = 100;
                    }
                    // The don't-know check runs after the limits are final, because it compares
                    // against them.
                    VerifyGridSettingsDontKnow(grid, !isInteger);
                    if (grid.AllowDecimals == null)
                    {
                        grid.AllowDecimals = false;
                    }
                    break;

                case GridInputType.OpenEnd:
                    SetDefaultRequireResponse(grid);
                    VerifyGridSettingsNull(grid, false, false, true, true, false);
                    // Open-end limits default to 1 and 3000, must not be negative, and are always
                    // rounded to whole numbers. Multiple lines defaults to off here, unlike on an
                    // open-end question.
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

        private void VerifyGridSettingsNull(GridQuestion grid, bool minimum, bool maximum, bool dontKnow, bool decimals, bool multipleLines)
        {
            // Each flag names a setting that does not apply to the current grid type. A set value
            // only raises a warning and stays on the question.
            if (minimum)
            {
                if (grid.Minimum != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumIncompatible(grid.Name));
                }
            }
            if (maximum)
            {
                if (grid.Maximum != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MaximumIncompatible(grid.Name));
                }
            }
            if (dontKnow)
            {
                if (grid.DontKnow != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DontKnowIncompatible(grid.Name));
                }
            }
            if (decimals)
            {
                if (grid.AllowDecimals != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DecimalsIncompatible(grid.Name));
                }
            }
            if (multipleLines)
            {
                if (grid.MultipleLines != null)
                {
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MultipleLinesIncompatible(grid.Name));
                }
            }
        }

        private void VerifyGridSettingsMinimumAndMaximum(GridQuestion grid, int? defaultMinimum, int? defaultMaximum, bool notNegative, int? maximum, bool decimals)
        {
            // The two fields are checked against each other's original values, because the results
            // are stored only after both calls. Each call warns when its partner is missing, and
            // returns the default when the field is missing, negative where that is forbidden, or
            // above the axis limit.
            var verifiedMinimum = VerifyGridSettingsNumericField(
                grid,
                grid.Minimum,
                grid.Maximum,
                defaultMinimum,
                notNegative,
                maximum,
                decimals,
                DocxReaderAlertMessages.MaximumMissing,
                DocxReaderAlertMessages.MinimumRounded,
                DocxReaderAlertMessages.MinimumNegative,
                DocxReaderAlertMessages.MinimumTooGreat
            );
            var verifiedMaximum = VerifyGridSettingsNumericField(
                grid,
                grid.Maximum,
                grid.Minimum,
                defaultMaximum,
                notNegative,
                maximum,
                decimals,
                DocxReaderAlertMessages.MinimumMissing,
                DocxReaderAlertMessages.MaximumRounded,
                DocxReaderAlertMessages.MaximumNegative,
                DocxReaderAlertMessages.MaximumTooGreat
            );
            grid.Minimum = verifiedMinimum;
            grid.Maximum = verifiedMaximum;
            if (grid.Minimum != null && grid.Maximum != null)
            {
                // A reversed pair resets both limits to the type's defaults, which are null for
                // checkbox grids. A numeric grid with 80 and 20 ends with 0 and 100.
                if (grid.Minimum > grid.Maximum)
                {
                    grid.Minimum = defaultMinimum == null ? null : (double?)defaultMinimum;
                    grid.Maximum = defaultMaximum == null ? null : (double?)defaultMaximum;
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.MinimumGreaterThanMaximum(grid.Name));
                }
            }
        }

        private void VerifyGridSettingsDontKnow(GridQuestion grid, bool decimals)
        {
            if (grid.DontKnow != null)
            {
                // Passing 1 as the partner value and null messages does not affect the outcome.
                // notNegative is false and maximum is null, so only the rounding step can apply,
                // and the partner is never missing.
                grid.DontKnow = VerifyGridSettingsNumericField(
                    grid,
                    grid.DontKnow,
                    1, // We know DontKnow isn't null.
                    null,
                    false,
                    null,
                    decimals,
                    null,
                    DocxReaderAlertMessages.DontKnowRounded,
                    null,
                    null
                );
                // With limits 0 and 100 on an integer grid, a code of 99.6 rounds to 100, falls
                // inside the range and is dropped.
                if (grid.DontKnow >= grid.Minimum && grid.DontKnow <= grid.Maximum)
                {
                    grid.DontKnow = null;
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.DontKnowBetweenMinimumAndMaximum(grid.Name));
                }
            }
        }

        private void VerifyGridSettingsRequired(GridQuestion grid)
        {
            // Checkbox grids warn about any Required value but keep it, and get no default.
            if (grid.Required != null)
            {
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.CheckboxDoesNotSupportRequire(grid.Name));
            }
        }

        private double? VerifyGridSettingsNumericField(GridQuestion grid, double? field, double? otherField, int? defaultValue, bool notNegative, int? maximum, bool decimals, Func<string, string> otherFieldMissingMessage, Func<string, double, int, string> roundedMessage, Func<string, string> negativeMessage, Func<string, string> tooGreatMessage)
        {
            // The steps run in order: partner-missing warning, rounding when decimals are off,
            // then the negative and upper-limit checks. Those checks return the default instead of
            // clamping. With decimals off and a limit of 4, a value of 4.6 is rounded to 5 with a
            // warning and then rejected as too great, so the default is returned.
            if (field != null)
            {
                if (otherField == null)
                {
                    AddAlert(AlertSeverity.Warning, otherFieldMissingMessage(grid.Name));
                }
                var rounded = (int)Math.Round((double)field, MidpointRounding.AwayFromZero);
                if (!decimals && field != rounded)
                {
                    AddAlert(AlertSeverity.Warning, roundedMessage(grid.Name, (double)field, rounded));
                    field = rounded;
                }
                if (notNegative && field < 0)
                {
                    AddAlert(AlertSeverity.Warning, negativeMessage(grid.Name));
                    return defaultValue;
                }
                if (maximum != null && field > maximum)
                {
                    AddAlert(AlertSeverity.Warning, tooGreatMessage(grid.Name));
                    return defaultValue;
                }
                return field;
            }
            // A missing field returns the default, which is how numeric and open-end grids get
            // their default limits.
            return defaultValue;
        }

        private void FinalizeTerminateSettings(TerminateQuestion terminate)
        {
            // Terminate questions count as qualified unless a Disqualify token said otherwise.
            if (terminate.Qualified == null)
            {
                terminate.Qualified = true;
            }
            if (terminate.HasUrl)
            {
                // A link replaces all page text. Any non-empty heading, question text or footer is
                // cleared, with one warning.
                if (terminate.Header1.Length != 0 || terminate.Header2.Length != 0 || terminate.QuestionText.Length != 0 || terminate.Footer.Length != 0)
                {
                    terminate.Header1.Clear();
                    terminate.Header2.Clear();
                    terminate.QuestionText.Clear();
                    terminate.Footer.Clear();
                    AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.LinkAndQuestionText(terminate.Name));
                }
            }
        }
        
        private void SetDefaultRequireResponse(Question question)
        {
            // Only an unset value is filled; an explicit Not Required stays false.
            if (question.Required == null)
            {
                question.Required = true;
            }
        }

        #endregion

        #region Survey-Agnostic Verification

        /// <summary>
        /// Checks global errors like file not properly ending, questions lacking lists or texts, etc.
        /// </summary>
        private void FinalVerify()
        {
            // Both checks read only completed questions and the collected alerts, and neither
            // changes a question.
            FinalVerifyEmptyLists();
            FinalVerifyEmptyDocument();
        }

        /// <summary>
        /// Unused, and possibly inapropriate.
        /// </summary>
        private void FinalVerifyReadingState()
        {
            // Only a survey still in the Started state is reported.
            switch (readingState)
            {
                case DocumentReadingState.Started:
                    AddAlert(AlertSeverity.Warning, "Start survey tag found, but end survey tag is missing.");
                    break;
                case DocumentReadingState.NotStarted:
                    // Don't throw any warning; mismatched starting tags are allowed.
                    break;
                case DocumentReadingState.Ended:
                    // Don't throw any warning; mismatched ending tags are allowed.
                    break;
            }
        }

        /// <summary>
        /// If a single choice, multiple choice, ranking, constant sum, semantic differential, or grid question has no list, it's invalid.
        /// </summary>
        private void FinalVerifyEmptyLists()
        {
            var emptyNames = new List<string>();
            // OfType skips page breaks. Scale lists, and question types without lists, are not
            // checked.
            foreach (var question in questionnaireItems.OfType<Question>())
            {
                switch (question)
                {
                    case SelectQuestion select:
                        if (select.List.Items.Count == 0)
                        {
                            emptyNames.Add(question.Name);
                        }
                        break;

                    case ConstantSumQuestion constantSum:
                        if (constantSum.List.Items.Count == 0)
                        {
                            emptyNames.Add(question.Name);
                        }
                        break;

                    case RankingQuestion ranking:
                        if (ranking.List.Items.Count == 0)
                        {
                            emptyNames.Add(question.Name);
                        }
                        break;

                    case SemanticDifferentialQuestion semanticDiff:
                        if (semanticDiff.LeftSideList.Items.Count == 0 || semanticDiff.RightSideList.Items.Count == 0)
                        {
                            emptyNames.Add(question.Name);
                        }
                        break;

                    case GridQuestion grid:
                        if (grid.RowList.Items.Count == 0 || grid.ColumnList.Items.Count == 0)
                        {
                            emptyNames.Add(question.Name);
                        }
                        break;
                }
            }
            if (emptyNames.Count != 0)
            {
                // All offending questions are named in a single alert.
                AddAlert(AlertSeverity.Warning, DocxReaderAlertMessages.QuestionsWithEmptyLists(emptyNames.ToArray()));
            }
        }

        /// <summary>
        /// Survey starts valid with no question or errors.
        /// </summary>
        private void FinalVerifyEmptyDocument()
        {
            // Warns only when nothing was produced and nothing was reported. A document whose
            // questions were all rejected already has error alerts and gets no extra warning.
            if (questionnaireItems.Count == 0 && alerts.Count == 0)
            {
                AddAlert(AlertSeverity.Warning, "No content found in document.");
            }
        }

        #endregion
        
        #region File Processing

        /// <summary>
        /// Formats a line from a document paragraph, removing useless parts and instances of comments (i.e. a whole question).
        /// </summary>
        private IEnumerable<DocxProcessable> ReadProcessables(Paragraph paragraph)
        {
            // The stages run in a fixed order. First runs become text with b, i and u tags, and
            // tags are moved out of or stripped from tokens. Then comment tokens are removed, and
            // then piped tokens are split. Comments must go before splitting, because "[- a | b
            // -]" would otherwise split into "[- a][b -]", and neither half matches the comment
            // pattern.
            var paragraphText = AddParagraphRunHtml(paragraph);
            paragraphText = FixHtmlTags(paragraphText);
            paragraphText = RemoveCommentTokens(paragraphText);
            paragraphText = SplitPipedTokens(paragraphText);
            // A numbered or bulleted paragraph always becomes one DocxListItem holding its whole
            // text. Tokens in it are not split here; [Other] and [Exclusive] are handled later in
            // AddBrasatecListItem.
            if (IsListParagraph(paragraph))
            {
                // A missing numbering id or level falls back to 0. The id later groups consecutive
                // items and picks ordered or unordered rendering.
                var numberingId = paragraph.ParagraphProperties.NumberingProperties.NumberingId?.Val?.Value ?? 0;
                var levelIndex = paragraph.ParagraphProperties.NumberingProperties.NumberingLevelReference?.Val?.Value ?? 0;
                // Yielded even when the text is empty, so an empty numbered paragraph still
                // becomes a list item.
                yield return new DocxListItem(paragraphText, numberingId, levelIndex);
                yield break;
            }
            foreach (var processable in SplitTextToProcessables(paragraphText))
            {
                yield return processable;
            }
        }

        /// <summary>
        /// A paragraph counts as a list item whenever it carries numbering properties, even if they
        /// hold no numbering id.
        /// </summary>
        private bool IsListParagraph(Paragraph paragraph)
            => paragraph.ParagraphProperties?.NumberingProperties != null;

        /// <summary>
        /// Adds html tags to text: emphasis for bold, italics, and underline.
        /// Doesn't work with Wingdings font.
        /// </summary>
        /// <remarks>
        /// Consider the case text[b]Hi[/b][i]there[/i].
        /// Text has run split at "</b><i>" since they have different attributes. That's okay;
        /// We don't need to wrestle with combining or moving tags, just with following the previous/next run.
        /// We'll just close the b before opening the i, and close the i at the end of the paragraph.
        /// </remarks>
        private string AddParagraphRunHtml(Paragraph paragraph)
        {
            // Walks every run in the paragraph, including runs nested in other elements, and emits
            // tags only where formatting changes between neighbouring runs. Closers come before
            // openers, so a run that drops bold and gains italic writes "</b>" before "<i>". A
            // bold "Hi" followed by a plain " there" gives "<b>Hi</b> there".
            var builder = new StringBuilder();
            var wasBold = false;
            var wasItalic = false;
            var wasUnderline = false;
            foreach (var run in paragraph.Descendants<Run>())
            {
                // Only the presence of the Bold, Italic and Underline elements is checked, not
                // their values.
                bool isBold = run.RunProperties?.Bold != null;
                bool isItalic = run.RunProperties?.Italic != null;
                bool isUnderline = run.RunProperties?.Underline != null;
                if (wasUnderline && !isUnderline) builder.Append("</u>");
                if (wasItalic && !isItalic) builder.Append("</i>");
                if (wasBold && !isBold) builder.Append("</b>");
                if (isBold && !wasBold) builder.Append("<b>");
                if (isItalic && !wasItalic) builder.Append("<i>");
                if (isUnderline && !wasUnderline) builder.Append("<u>");
                wasBold = isBold;
                wasItalic = isItalic;
                wasUnderline = isUnderline;
                builder.Append(run.InnerText);
            }
            // Tags still open after the last run are closed in the reverse of the order a single
            // run opens them.
            if (wasUnderline) builder.Append("</u>");
            if (wasItalic) builder.Append("</i>");
            if (wasBold) builder.Append("</b>");
            return builder.ToString();
        }

        /// <summary>
        /// For example, [ Exclusive] -> <b>[ Exclusive]</b>. Another example: [ <b>Exclusive</b> ] -> [ Exclusive ].
        /// Unfortunately, the blend isn't supported (e.g. [ Exc<b>lus</b>ive ], as a result it isn't fixed.
        /// </summary>
        private string FixHtmlTags(string html)
        {
            // Invalid tag usage
            html = FixHtmlTag(html, "biu", "b");
            // Each tag is handled in turn, with all three tag letters passed so the patterns
            // tolerate the other tags in between.
            html = FixHtmlTag(html, "biu", "i");
            html = FixHtmlTag(html, "biu", "u");
            return html;
        }

        /// <summary>
        /// For example, [ Exclusive] -> <b>[ Exclusive]</b>. Another example: [ <b>Exclusive</b> ] -> [ Exclusive ].
        /// Unfortunately, the blend isn't supported (e.g. [ Exc<b>lus</b>ive ], as a result it isn't fixed.
        /// </summary>
        private string FixHtmlTag(string html, string tags, string tag)
        {
            // The passes run in this order. Pairs wholly inside a token are dropped, a pair
            // spanning tokens is split around them, stray openers and closers left inside tokens
            // are pushed out, and finally empty pairs created by the moves are removed.
            html = RemoveMatchedHtmlTagsInTokens(html, tags, tag);
            html = FixMatchedHtmlTagsSurroundingTokens(html, tag);
            html = PullMismatchedHtmlTagsOutOfTokens(html, tags, tag);
            html = RemoveUnnecessaryHtmlTags(html, tags, tag);
            return html;
        }

        /// <summary>
        /// If a pair of formatting tags sits entirely inside a token, the tags are meaningless and are removed.
        /// e.g. "[<b>Foo</b>]" -> "[Foo]", "[Fo<b>o</b>: Bar]" -> "[Foo: Bar]".
        /// NOTE: Capturing group index tracking done.
        /// </summary>
        private string RemoveMatchedHtmlTagsInTokens(string html, string tags, string tag)
        {
            // A token start is either an unescaped "[" or the "[" of a "[%" opener, and the end is
            // matched the same way. NonBracketRegex excludes only square brackets, so the pieces
            // may contain other tags.
            var tokenStartWithNotOpenBracket = "(" + TokenStartRegex + "|" + CalvaVelStartRegex(tags) + ")";
            var tokenNonBracketsWithMatchedTags = $"({NonBracketRegex})<{tag}>({NonBracketRegex})</{tag}>({NonBracketRegex})";
            var tokenEndWithNotCloseBracketNorPercent = $"({TokenEndRegex}|{CalvaVelEndRegex(tags)})";
            var search = tokenStartWithNotOpenBracket + tokenNonBracketsWithMatchedTags + tokenEndWithNotCloseBracketNorPercent;

            // Group 1 is the start alternation, groups 2 and 3 come from TokenStartRegex, and
            // group 4 comes from CalvaVelStartRegex. That puts the three non-bracket pieces
            // at 5, 6 and 7. Changing the group count of any of these regexes makes this index
            // wrong.
            var startGroupIndex = 5;
            var openerGroupIndex = startGroupIndex + 1;
            var closerGroupIndex = openerGroupIndex + 1;

            // Rebuilds the token from its three pieces, dropping one tag pair. "[<b>Min</b>:
            // <b>5</b>]" becomes "[Min: <b>5</b>]" on the first pass and "[Min: 5]" on the next.
            var replace = string.Format("[${0}${1}${2}]", startGroupIndex, openerGroupIndex, closerGroupIndex);

            // Repeats until no match is left, because each pass removes at most one pair per
            // token.
            while (Regex.IsMatch(html, search, RegexOptions.Compiled))
            {
                html = Regex.Replace(html, search, replace, RegexOptions.Compiled);
            }
            return html;
        }

        /// <summary>
        /// If formatting starts before a token, starts nothing before it, ends nothing after it, then ends after it,
        /// we can move the tag closers so the obvious formatting precedes and follows the token.
        /// NOTE: Capturing group index tracking done.
        /// </summary>
        private string FixMatchedHtmlTagsSurroundingTokens(string html, string tag)
        {
            // Opening <tag> not closed before the tokens, text, tokens, text, then a </tag> not opened after the tokens.
            var search = "<" + tag + ">(?!" + NonBracketRegex + "</" + tag + ">)(" + NonBracketRegex + ")" +
                "((" + TokenStartRegex + TokenContentsRegex + TokenEndRegex + ")*)" +
                "(" + NonBracketRegex + ")(?<!<" + tag + ">" + NonBracketRegex + ")</" + tag + ">";
            // Group 11 is the text after the tokens. Group 1 is the text before them, group 2 the
            // repeated token run and group 3 one token; groups 4 and 5 come from TokenStartRegex,
            // 6 to 8 from TokenContentsRegex, and 9 and 10 from TokenEndRegex. The lookarounds
            // make sure the pair really spans the tokens. "<b>Intro [Required] text</b>" becomes
            // "<b>Intro </b>[Required]<b> text</b>".
            int tokenContainerGroupIndex = 11;
            var replace = string.Format("<{0}>$1</{1}>$2<{2}>${3}</{4}>", tag, tag, tag, tokenContainerGroupIndex, tag);
            // Rewritten text no longer matches, since each new "<b>" is closed before any bracket,
            // so the loop stops once every spanning pair is split. An empty result like "<b></b>"
            // is removed later by RemoveUnnecessaryHtmlTags.
            while (Regex.IsMatch(html, search, RegexOptions.Compiled))
            {
                html = Regex.Replace(html, search, replace, RegexOptions.Compiled);
            }
            return html;
        }
        
        /// <summary>
        /// If formatting opens or closes immediately after a token and not before;
        /// e.g. "[Stuff]</b> blah blah blah..."), move that closer to the end of the line. Same for opening tags.
        /// NOTE: Capturing group index tracking done.
        /// </summary>
        private string PullMismatchedHtmlTagsOutOfTokens(string html, string tags, string tag)
        {
            // Groups 5 and 6 are the text before and after the stray tag, numbered as in
            // RemoveMatchedHtmlTagsInTokens.
            var startGroupIndex = 5;
            var endGroupIndex = startGroupIndex + 1;
            var tokenStartWithNotOpenBracket = "(" + TokenStartRegex + "|" + CalvaVelStartRegex(tags) + ")";
            var tokenEndWithNotCloseBracketNorPercent = "(" + TokenEndRegex + "|" + CalvaVelEndRegex(tags) + ")";
            
            // Pull an opener out of a token.
            var searchOpener = tokenStartWithNotOpenBracket + "(" + NonBracketRegex + ")<" + tag + ">(" + NonBracketRegex + ")" + tokenEndWithNotCloseBracketNorPercent;
            var replaceOpener = string.Format("[${0}${1}]<{2}>", startGroupIndex, endGroupIndex, tag);
            // An opener inside a token moves to just after it, so "[Min<b>: 5]" becomes "[Min:
            // 5]<b>". Each replacement runs once, so only one stray tag of each kind per token is
            // moved per call.
            html = Regex.Replace(html, searchOpener, replaceOpener, RegexOptions.Compiled);
            
            // Pull a closer out of a token.
            var searchCloser = tokenStartWithNotOpenBracket + "(" + NonBracketRegex + ")</" + tag + ">(" + NonBracketRegex + ")" + tokenEndWithNotCloseBracketNorPercent;
            var replaceCloser = string.Format("</{0}>[${1}${2}]", tag, startGroupIndex, endGroupIndex);
            // A closer inside a token moves to just before it, so "[Req</b>uired]" becomes
            // "</b>[Required]".
            html =  Regex.Replace(html, searchCloser, replaceCloser, RegexOptions.Compiled);
            
            return html;
        }

        /// <summary>
        /// By using tags specified, removes any html format tags that are surrounded only by whitespace.
        /// </summary>
        private string RemoveUnnecessaryHtmlTags(string html, string tags, string tag)
        {
            // Drops a pair whose content is only whitespace or other format tags, keeping that
            // content, so "<b> </b>" becomes " ".
            return Regex.Replace(html, "<" + tag + @">((\s|</?[$" + tags + "]>)*)</" + tag + ">", "$1");
        }

        /// <summary>
        /// By using tags specified, removes any html format tags that aren't ignored in text.
        /// </summary>
        private string RemoveHtmlTagsInText(string html)
        {
            // Strips every b, i and u tag. Code blocks use it so their text keeps no formatting.
            html = RemoveHtmlTagInText(html, "b");
            html = RemoveHtmlTagInText(html, "i");
            html = RemoveHtmlTagInText(html, "u");
            return html;
        }

        private string RemoveHtmlTagInText(string html, string tag)
        {
            return Regex.Replace(html, "</?" + tag + ">", string.Empty, RegexOptions.Compiled);
        }

        /// <summary>
        /// Remove any tokens that are meant to be ignored by the reader: [- ... -]
        /// </summary>
        private string RemoveCommentTokens(string text)
            => Regex.Replace(text, TokenCommentRegex, string.Empty, RegexOptions.Compiled);

        /// <summary>
        /// Take pipes (i.e. [A: A|B: B] will split the token into separate tokens before the SAX process.
        /// NOTE: Capturing group index tracking done.
        /// </summary>
        private string SplitPipedTokens(string text)
        {
            // Group 3 wraps the left contents, because TokenStartRegex adds groups 1 and 2. Groups
            // 4 to 6 are inside group 3, so group 7 wraps the right contents. The whole contents
            // are kept, including spaces around them.
            var leftTokenGroupIndex = TokenStartRegexCapturingGroups + 1;
            var rightTokenGroupIndex = leftTokenGroupIndex + TokenContentsRegexCapturingGroups + 1; // TokenContentsRegex is in the match twice due to TokenPipedRegex.
            // For "[Min: 1|Max: 5]" the replacement gives "[Min: 1][Max: 5]".
            var replacement = string.Format(@"[${0}][${1}]", leftTokenGroupIndex, rightTokenGroupIndex);
            // Contents may themselves contain pipes, so the loop splits one pipe per pass:
            // "[A|B|C]" becomes "[A][B|C]" and then "[A][B][C]".
            while (Regex.IsMatch(text, TokenPipedRegex))
            {
                text = Regex.Replace(text, TokenPipedRegex, replacement, RegexOptions.Compiled);
            }
            return text;
        }

        /// <summary>
        /// Split a text line into SAX items under certain conditions.
        /// </summary>
        private IEnumerable<DocxProcessable> SplitTextToProcessables(string text)
        {
            // Splits at the zero-width positions just before and just after each token, so "Age
            // [Min: 5] years" gives "Age ", "[Min: 5]" and " years". ExplicitCapture matters
            // because Regex.Split would otherwise insert every captured group into the result. The
            // empty pieces that adjacent tokens leave are dropped.
            foreach (var line in Regex.Split(text, TokenSplitterRegex, RegexOptions.ExplicitCapture).Where(s => s != string.Empty))
            {
                // The match is not anchored, so a piece counts as a token if it contains one;
                // after splitting, a token piece holds just the token.
                var match = Regex.Match(line, TokenUnpipedRegex);
                if (match.Success)
                {
                    yield return SplitTextToProcessableToken(match);
                }
                else if (!string.IsNullOrWhiteSpace(line))
                {
                    yield return SplitTextToProcessableText(line);
                }
            }
        }

        /// <summary>
        /// When asked to split text, may output a DocxToken if an unpiped token is found.
        /// </summary>
        /// <returns>DocxToken if unpiped token found; DocxText output is for plain and piped tokens.</returns>
        private DocxToken SplitTextToProcessableToken(Match match)
        {
            // Key and value sit at groups 3 and 5 of the full token match. A token without a colon
            // has an empty value.
            string key = match.Groups[TokenStartRegexCapturingGroups + TokenContentsRegexKeyGroup].Value;
            string value = match.Groups[TokenStartRegexCapturingGroups + TokenContentsRegexValueGroup].Value;
            // Both parts are normalized, so a curly apostrophe typed in "Don't Know" still lets
            // the key match its pattern.
            return new DocxToken(ReplaceWordSpecialCharacters(key), ReplaceWordSpecialCharacters(value));
        }

        /// <summary>
        /// OpenXML (or maybe it's Word itself?) can convert plain apostorphes and quotation marks into special characters.
        /// For example, it's -> it?s, "green grass" -> ?green grass?.
        /// Clumsy software!
        /// </summary>
        private string ReplaceWordSpecialCharacters(string text)
        {
            text = Regex.Replace(text, "[\u2018\u2019\u201A]", "'"); // Apostrophes
            text = Regex.Replace(text, "[\u201C\u201D\u201E]", "\""); // Quotation marks
            return text;
        }

        /// <summary>
        /// When asked to split text, will output a DocxText, either to contain plain text or unpiped tokens.
        /// This function doesn't match for tokens because we recursively call SplitTextToProcessables already, so it'll always be text, not a token.
        /// </summary>
        /// <returns>DocxText to contain either plain text or unpiped tokens (pipes split prior either way).</returns>
        private DocxText SplitTextToProcessableText(string text)
        {
            // Remove escapes so that the underlying document text conforms to original output.
            // Everything still works if we don't do this, but sometimes output is mismatched.
            return new DocxText(text.Replace("[[", "[").Replace("]]", "]"));
        }
        #endregion

        #region Token Identification Helper Functions

        /// <summary>
        /// Every key and value test below is anchored and case-insensitive through DoesTokenMatch.
        /// Optional spaces and words allow forms such as "Start", "start survey" and "StartSurvey".
        /// </summary>
        private bool IsStartSurveyToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Start ?(Survey)?$");
        private bool IsEndSurveyToken(DocxToken token) => DoesTokenMatch(token.Key, @"^End ?(Survey)?$");
        private bool IsPageBreakToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Page ?(Break)?$");
        private bool IsQuestionToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Question$");
        /// <summary>
        /// Matches "Type", "Question Type" and "QuestionType"; the type itself is in the value.
        /// </summary>
        private bool IsQuestionTypeToken(DocxToken token) => DoesTokenMatch(token.Key, @"^(Question)? ?Type$");
        
        /// <summary>
        /// These test the value of a type token. "[Type: Open-End]", "[Type: sem diff]" and "[Type:
        /// Ranking]" each select one branch of ProcessQuestion.
        /// </summary>
        private bool IsQuestionTypeTokenSelect(DocxToken token) => DoesTokenMatch(token.Value, @"^Select$");
        private bool IsQuestionTypeTokenNumeric(DocxToken token) => DoesTokenMatch(token.Value, @"^Numeric$");
        private bool IsQuestionTypeTokenOpenEnd(DocxToken token) => DoesTokenMatch(token.Value, @"^Open[- ]?End$");
        private bool IsQuestionTypeTokenConstantSum(DocxToken token) => DoesTokenMatch(token.Value, @"^Constant ?Sum$");
        private bool IsQuestionTypeTokenRanking(DocxToken token) => DoesTokenMatch(token.Value, @"^Rank(ing)?$");
        private bool IsQuestionTypeTokenSemanticDiff(DocxToken token) => DoesTokenMatch(token.Value, @"^Sem(antic)? ?Diff(erential)?$");
        private bool IsQuestionTypeTokenGrid(DocxToken token) => DoesTokenMatch(token.Value, @"^Grid$");
        private bool IsQuestionTypeTokenText(DocxToken token) => DoesTokenMatch(token.Value, @"^Text$");
        private bool IsQuestionTypeTokenTerminate(DocxToken token) => DoesTokenMatch(token.Value, @"^Terminate$");

        private bool IsHeader1Token(DocxToken token) => DoesTokenMatch(token.Key, @"^Header ?1$");
        private bool IsHeader2Token(DocxToken token) => DoesTokenMatch(token.Key, @"^Header ?2$");
        /// <summary>
        /// Accepts "Text", "Body", "Question Text" and "QuestionBody".
        /// </summary>
        private bool IsQuestionTextToken(DocxToken token) => DoesTokenMatch(token.Key, @"^(Question)? ?(Text|Body)$");
        private bool IsFooterToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Footer$");
        private bool IsCodeToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Code$");
        /// <summary>
        /// Accepts "End Code" and "EndCode". It does not collide with the end-survey pattern, which
        /// allows only "Survey" after "End".
        /// </summary>
        private bool IsEndCodeToken(DocxToken token) => DoesTokenMatch(token.Key, @"^End ?Code$");

        private bool IsListToken(DocxToken token) => DoesTokenMatch(token.Key, @"^List$");
        /// <summary>
        /// Accepts forms such as "Left List", "Left-Side List" and "LeftSideList". IsLeftToken,
        /// later in the chain, does not accept the word "List".
        /// </summary>
        private bool IsLeftListToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Left([- ]?Side)? ?List$");
        private bool IsRightListToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Right([- ]?Side)? ?List$");
        private bool IsScaleListToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Scale ?List$");
        /// <summary>
        /// Singular or plural, with or without a space: "Row List", "Rows List", "ColumnsList".
        /// </summary>
        private bool IsRowListToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Rows? ?List$");
        private bool IsColumnListToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Columns? ?List$");

        /// <summary>
        /// Checks for and removes '[Other]' or '[Other Specify]', with any surrounding whitespace inside the brackets.
        /// </summary>
        private bool HasOtherSpecifyToken(ref string line)
        {
            // Matches anywhere in the item text and removes every occurrence. "Something else
            // [other specify]" keeps "Something else " and sets the flag.
            var regex = new Regex(@"\[\s*Other( ?Specify)?\s*\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            var match = regex.IsMatch(line);
            line = regex.Replace(line, string.Empty);
            return match;
        }

        /// <summary>
        /// Depending on tense, checks for and removes either '[ Exclusive]' or '[Exclusive ]'. Format automatically ignored.
        /// </summary>
        private bool HasExclusiveToken(ref string line)
        {
            // Spaces inside the brackets are allowed, so "[ Exclusive ]" also counts.
            var regex = new Regex(@"\[\s*Exclusive\s*\]", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            var match = regex.IsMatch(line);
            line = regex.Replace(line, string.Empty);
            return match;
        }

        /// <summary>
        /// Skip accepts "Skip", "Skip To", "Post-Skip" and "PostSkipTo"; a pre-skip needs the "Pre"
        /// prefix.
        /// </summary>
        private bool IsSkipToken(DocxToken token) => DoesTokenMatch(token.Key, @"^(Post[- ]?)?Skip ?(To)?$");
        private bool IsPreSkipToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Pre[- ]?Skip ?(To)?$");

        private Skip GetSkip(SkipType type, string skip)
        {
            // Fixed targets are tried before a question name. Each form may end with "if" and a
            // condition, which is kept verbatim; a skip without a condition is marked
            // unconditional. Here the condition is group 2; in the later forms it is group 3,
            // because of their optional middle word.
            var match = Regex.Match(skip, @"^Next Question(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (match.Success)
            {
                var condition = match.Groups[2].Value;
                return new Skip(type, SkipToType.NextQuestion, null, string.IsNullOrEmpty(condition), condition);
            }
            match = Regex.Match(skip, @"^End (Of )?Block(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (match.Success)
            {
                var condition = match.Groups[3].Value;
                return new Skip(type, SkipToType.EndOfBlock, null, string.IsNullOrEmpty(condition), condition);
            }
            match = Regex.Match(skip, @"^Next Loop( Iteration)?(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (match.Success)
            {
                var condition = match.Groups[3].Value;
                return new Skip(type, SkipToType.NextLoopIteration, null, string.IsNullOrEmpty(condition), condition);
            }
            match = Regex.Match(skip, @"^End (Of )?Loop(\s*if\s*(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (match.Success)
            {
                var condition = match.Groups[3].Value;
                return new Skip(type, SkipToType.EndOfLoop, null, string.IsNullOrEmpty(condition), condition);
            }
            // A named target is a letter followed by one to twenty-three letters or digits, so two
            // to twenty-four characters. "Q5 if Q1 = 2" skips to "Q5" with the condition "Q1 = 2".
            // A word like "EndBlock", written without the space, also lands here as a question
            // name.
            match = Regex.Match(skip, @"^([A-Z][A-Z0-9]{1,23})(\s*if\s(.+))?$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            if (match.Success)
            {
                var questionName = match.Groups[1].Value;
                var condition = match.Groups[3].Value;
                return new Skip(type, SkipToType.NamedQuestion, questionName, string.IsNullOrEmpty(condition), condition);
            }
            // No form matched, for example a target containing a space such as "Go Home".
            return null;
        }

        /// <summary>
        /// Accepts "Require" and "Required"; "Not", with an optional space, gives the opposite.
        /// </summary>
        private bool IsRequiredToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Required?$");
        private bool IsNotRequiredToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Not ?Required?$");

        /// <summary>
        /// Accepts "Random", "Randomize" and "Randomized", alone or followed by Rows, Columns or
        /// Items in singular or plural.
        /// </summary>
        private bool IsRandomizeToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Random(ized?)?$");
        private bool IsRandomizeRowsToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Random(ized?)? ?Rows?$");
        private bool IsRandomizeColumnsToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Random(ized?)? ?Columns?$");
        private bool IsRandomizeItemsToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Random(ized?)? ?Items?$");

        /// <summary>
        /// Input-type keys allow singular, plural and joined forms, such as "Radio Buttons",
        /// "Checkboxes", "Drop-down" and "Combo Box".
        /// </summary>
        private bool IsRadioToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Radio ?(Buttons?)?$");
        private bool IsCheckboxToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Check ?(Box(e?s)?)?$");
        private bool IsDropdownToken(DocxToken token) => DoesTokenMatch(token.Key, @"^(Drop[- ]?downs?|Combo ?(Box(e?s)?)?)$");
        private bool IsNumericToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Numeric$");
        private bool IsDragToContainerToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Drag[- ]?To[- ]?Container$");
        private bool IsSortVerticallyToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Sort ?Vertical(ly)?$");
        private bool IsSortHorizontallyToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Sort ?Horizontal(ly)?$");
        private bool IsSliderToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Sliders?$");
        private bool IsOpenEndToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Open[- ]?End$");
        private bool IsDirectionToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Direction$");
        private bool IsDirectionTokenRows(DocxToken token) => DoesTokenMatch(token.Value, @"^Rows?$");
        private bool IsDirectionTokenColumns(DocxToken token) => DoesTokenMatch(token.Value, @"^Columns?$");

        /// <summary>
        /// Accepts "Min", "Minimum", "Max" and "Maximum".
        /// </summary>
        private bool IsMinimumToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Min(imum)?$");
        private bool IsMaximumToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Max(imum)?$");
        /// <summary>
        /// Accepts "DK", and "Don't Know" written with a straight apostrophe, a double quote, a
        /// backtick or nothing. Curly apostrophes were already made straight when the token was
        /// read.
        /// </summary>
        private bool IsDontKnowToken(DocxToken token) => DoesTokenMatch(token.Key, @"^(Don['""`]?t ?Know|DK)$");
        private bool IsTotalToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Total$");
        private bool IsPartialToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Partial$");
        /// <summary>
        /// Accepts "Left", "Left Value", "Left-Side" and similar forms. It is checked only after
        /// the list forms in ProcessQuestionSettingsToken.
        /// </summary>
        private bool IsLeftToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Left([- ]?Side)? ?(Value)?$");
        private bool IsRightToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Right([- ]?Side)? ?(Value)?$");

        /// <summary>
        /// Accepts "Decimal", "Decimals" and "Allow Decimals".
        /// </summary>
        private bool IsDecimalsToken(DocxToken token) => DoesTokenMatch(token.Key, @"^(Allow)? ?Decimals?$");
        private bool IsSingleLineToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Single ?Lines?$");
        private bool IsMultipleLinesToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Multi(ple)? ?Lines?$");

        /// <summary>
        /// "Completed" and "Complete" also count as qualified.
        /// </summary>
        private bool IsQualifiedToken(DocxToken token) => DoesTokenMatch(token.Key, @"^(Qualif(y|ied)|Completed?)$");
        private bool IsDisqualifiedToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Disqualif(y|ied)$");
        private bool IsLinkToken(DocxToken token) => DoesTokenMatch(token.Key, @"^Link$");

        /// <summary>
        /// Regex function where case insensitivity and regex compilation is expected by default (since we usually use a pattern once).
        /// </summary>
        private bool DoesTokenMatch(string input, string pattern)
            => Regex.IsMatch(input, pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);

        #endregion
    }
}
