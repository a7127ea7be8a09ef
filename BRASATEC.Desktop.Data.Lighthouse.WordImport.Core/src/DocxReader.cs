using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Core
{
    public partial class DocxReader
    {
        // Contains each question read from the document.
        private readonly List<QuestionnaireItem> _questionnaireItems = new List<QuestionnaireItem>();

        // Contains each list read from the document.
        private readonly List<BrasatecList> _brasatecLists = new List<BrasatecList>();

        // Contains all alerts produced while reading a document.
        private readonly List<ErrorQueryResult> _alerts = new List<ErrorQueryResult>();

        // Contains every question name read from the document.
        private readonly HashSet<string> _uniqueNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Contains the definitions of the sequence of lists in the document.
        private Numbering _numbering;

        // Contains any processable elements awaiting interpretation as a sequence.
        private readonly List<DocxProcessable> _processablesQueue = new List<DocxProcessable>();

        // Contains the regex string containing a sequence of characters that are neither open nor close brackets.
        private static readonly string _nonBracketRegex = @"(?:[^\[\]]|\[%.*?%\])*?";

        // Contains the regex string to match groups of open brackets whose count is even.
        private static readonly string _evenOpenBracketsRegex = $@"([^\[]|^)(\[\[)*";

        // Contains the regex string to match groups of close brackets whose count is even.
        private static readonly string _evenCloseBracketsRegex = $@"(\]\])*([^\]]|$)";

        // Contains the regex string to match a character that is neither an open bracket nor a percent.
        private static readonly string _nonOpenBracketOrPercentRegex = @"[^\[%]|$";

        // Contains the regex string to match a character that is neither a close bracket nor a percent.
        private static readonly string _nonCloseBracketOrPercentRegex = @"[^\]%]|(?<=%)\]|^";

        // Contains the regex the matches an open bracket starting a token.
        private static readonly string _tokenStartRegex = $@"(?<={_evenOpenBracketsRegex})\[(?={_nonOpenBracketOrPercentRegex})";

        // Contains the regex the matches a close bracket ending a token.
        private static readonly string _tokenEndRegex = $@"(?<={_nonCloseBracketOrPercentRegex})\](?={_evenCloseBracketsRegex})";

        // Contains the regex the matches the contents of a token.
        private static readonly string _tokenContentsRegex = $@"\s*({_nonBracketRegex})\s*(:\s*({_nonBracketRegex})\s*)?";

        // Contains the regex the matches a non-piped token.
        private static readonly string _tokenUnpipedRegex = $@"{ _tokenStartRegex }{ _tokenContentsRegex }{ _tokenEndRegex }";

        // Contains the regex that matches a piped token.
        private static readonly string _tokenPipedRegex = $@"{ _tokenStartRegex }({ _tokenContentsRegex })\|({ _tokenContentsRegex }){ _tokenEndRegex }";

        // Contains the regex that matches the borders of a token.
        private static readonly string _tokenSplitterRegex = $@"(?<=({ _tokenUnpipedRegex }))|(?=({ _tokenUnpipedRegex }))";

        // Contains the regex that matches a comment.
        private static readonly string _tokenCommentRegex = $@"{ _tokenStartRegex }\s*-.*?-\s*{ _tokenEndRegex }";

        // Contains the number of capturing groups in the token start regex.
        private const int TokenStartRegexCapturingGroups = 2;

        // Contains the number of capturing groups in the token contents regex.
        private const int TokenContentsRegexCapturingGroups = 3;

        // Contains the number of capturing groups in the token end regex.
        private const int TokenEndRegexCapturingGroups = 2;

        // Contains the calvavel start regex.
        private static string CalvaVelStartRegex(string htmlTagsCharacterSet)
            => $@"\[(?=(<\/?[{ htmlTagsCharacterSet }]>)*%)";

        // Contains the calvavel end regex.
        private static string CalvaVelEndRegex(string htmlTagsCharacterSet)
            => $@"(?<=%(<\/?[{ htmlTagsCharacterSet }]>)*)\]";

        // Contains the index of the key group of the token contents regex.
        private const int TokenContentsRegexKeyGroup = 1;

        // Contains the index of the value group of the of the token contents regex.
        private const int TokenContentsRegexValueGroup = 3;

        // Contains the regex string that matches a question list name.
        private static readonly string _questionListNameRegex = @"^(.*?)(\d*)$";

        // Contains the number of capturing groups in the calvavel start regex.
        private const int CalvaVelStartRegexCapturingGroups = 1;

        // Contains the index of the group of the question list name regex that matches the part of the name which
        // will stay the same if there are collisions.
        private const int QuestionListNameRegexPrefixGroup = 1;

        // Contains the index of the group of the question list name regex that matches the part of the name which
        // needs to be incremented if there are collisions.
        private const int QuestionListNameRegexSuffixGroup = 2;

        /// <summary>
        /// Reading only happens between a start survey tag and an end survey tag, and the state
        /// moves forward only: NotStarted, then Started, then Ended.
        /// </summary>
        enum DocumentReadingState
        {
            NotStarted = 0,
            Started = 1,
            Ended = 2
        }

        // Contains the current state of reading the document.
        private DocumentReadingState _readingState;

        /// <summary>
        /// Reads the document at the given path and returns the questionnaire together with every
        /// alert that was raised. The returned collections are this reader's own fields, so a
        /// second call on the same instance adds to what the first call produced.
        /// </summary>
        public (Questionnaire Questionnaire, List<ErrorQueryResult> Alerts) Read(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                ReadDocument(stream);

                return (new Questionnaire { Items = _questionnaireItems, Lists = _brasatecLists }, _alerts);
            }
        }

        /// <summary>
        ///     Reads all of the questions from a Word document.
        /// </summary>
        /// 
        /// <param name="stream">The stream from which to read the document.</param>
        private void ReadDocument(Stream stream)
        {
            // The package is opened read-only, and the stream stays open until the questionnaire
            // has been built.
            using (var document = WordprocessingDocument.Open(stream, false))
            {
                // The numbering definitions must be loaded before any paragraph is read, because
                // turning a list into HTML looks up its number format in them.
                ReadMetaDocumentInfo(document);

                // Only top-level body paragraphs are read, so paragraphs inside tables are never
                // seen.
                foreach (var paragraph in document.MainDocumentPart.Document.Body.Elements<Paragraph>())
                {
                    foreach (var processable in ReadProcessables(paragraph))
                    {
                        ProcessProcessable(processable);
                    }
                }

                // Process the tokens on the queue one last time in case there were any leftover.
                ProcessQueue();

                // The checks here need the finished set of items, so this call must come after the
                // last queue flush.
                FinalVerify();
            }
        }

        /// <summary>
        ///     Reads extra document-level information from the document.
        /// </summary>
        /// 
        /// <param name="document">The document from which to read.</param>
        private void ReadMetaDocumentInfo(WordprocessingDocument document)
        {
            // This can be null when the document has no numbering part. Converting a list inside
            // question text would then fail, and that failure is reported as a fatal alert by
            // ProcessQueue.
            _numbering = document.MainDocumentPart?.NumberingDefinitionsPart?.Numbering;
        }

        /// <summary>
        ///     Handles processing a single instance of a processable element.
        /// </summary>
        /// 
        /// <param name="processable">The processable element.</param>
        private void ProcessProcessable(DocxProcessable processable)
        {
            // Start and end survey tags are handled inside AreReading and never reach the queue.
            if (!AreReading(processable))
            {
                return;
            }

            if (processable is DocxToken token)
            {
                // A page break ends the question that is being built, and the break is added as
                // its own item after that question, so the items stay in document order.
                if (IsPageBreakToken(token))
                {
                    ProcessQueue();

                    _questionnaireItems.Add(new PageBreak());

                    return;
                }

                // A new question tag flushes the queue before the tag is queued. The queue
                // therefore always holds at most one question, and its question token comes first.
                if (IsQuestionToken(token))
                {
                    ProcessQueue();
                }
            }

            // Elements read before the survey starts are queued too. When the start tag arrives
            // the queue is cleared, so anything before it is dropped.
            _processablesQueue.Add(processable);
        }

        /// <summary>
        ///     Handles determining if a processable element should be processed, and changing the state of the document
        ///     reader if needed.
        /// </summary>
        /// 
        /// <param name="processable">The processable element.</param>
        /// 
        /// <returns>Whether or not the element should be processed.</returns>
        private bool AreReading(DocxProcessable processable)
        {
            if (processable is DocxToken token)
            {
                // If the element is a token.
                if (IsStartSurveyToken(token))
                {
                    switch (_readingState)
                    {
                        // If the document reader has not started reading and it encounters a start survey token, it should
                        // be intepreted as the start of processing the document.
                        case DocumentReadingState.NotStarted:
                            // Everything read before the first start tag is thrown away, along
                            // with alerts raised so far, so the questionnaire holds only content
                            // inside the survey.
                            _questionnaireItems.Clear();
                            _brasatecLists.Clear();
                            _alerts.Clear();
                            _uniqueNames.Clear();
                            _processablesQueue.Clear();
                            _readingState = DocumentReadingState.Started;

                            break;

                        // If the document reader is still processing the document and it encounters a start survey token,
                        // it should be reported.
                        case DocumentReadingState.Started:
                            AddAlert(ErrorQueryResultType.Warning, "Start survey tag found after survey has started.");

                            break;

                        // If the document reader has finished processing the document and it encounters a start survey
                        // token, it should be reported.
                        case DocumentReadingState.Ended:
                            // This is fatal, unlike the other misplaced-tag alerts, because
                            // content after this tag is ignored.
                            AddAlert(ErrorQueryResultType.Error, "Start survey tag found after survey has ended.");

                            break;
                    }

                    // Do not process start survey tokens.
                    return false;
                }

                // Otherwise if the element is an end survey token.
                if (IsEndSurveyToken(token))
                {
                    switch (_readingState)
                    {
                        // If the document reader has not started reading and it encounters an end survey token, it should be reported.
                        case DocumentReadingState.NotStarted:
                            AddAlert(ErrorQueryResultType.Warning, "End survey tag found before survey started.");

                            break;

                        // If the document reader is still processing the document and it encounters an end survey token, it should
                        // be interpreted as the end of processing the document.
                        case DocumentReadingState.Started:
                            _readingState = DocumentReadingState.Ended;

                            break;

                        // If the document reader has finished processing the document and it encounters an end survey token, it 
                        // should be reported.
                        case DocumentReadingState.Ended:
                            AddAlert(ErrorQueryResultType.Warning, "End survey tag found after survey has ended.");

                            break;
                    }

                    // Do not process end survey tokens.
                    return false;
                }
            }

            // Otherwise process the element if the document reader is currently reading.
            return _readingState != DocumentReadingState.Ended;
        }

        /// <summary>
        /// Every alert goes through this method. The empty-document check counts these alerts, so
        /// an alert of any kind means that check will not fire.
        /// </summary>
        private void AddAlert(ErrorQueryResultType severity, string message)
        {
            _alerts.Add(new ErrorQueryResult(severity, message));
        }

        /// <summary>
        ///     Processes one question from the processables queue.
        /// </summary>
        private void ProcessQueue()
        {
            // A queue that is already empty is left alone. This lets page breaks, question tags
            // and the final flush all call this method without creating an empty question.
            if (_processablesQueue.Count == 0)
            {
                return;
            }

            // A question that cannot be built becomes a single fatal alert. Its queued elements
            // are still cleared and reading goes on with the next question.
            try
            {
                // The question token has to be removed from the queue before ProcessQuestion runs,
                // because that method treats every remaining element as a setting.
                var questionName = ProcessQuestionToken();

                // Interpret the tokens on the queue as a question.
                var question = ProcessQuestion(questionName);

                _questionnaireItems.Add(question);
            }
            catch (Exception e)
            {
                AddAlert(ErrorQueryResultType.Error, e.Message);
            }

            // Clear the queue for another possible question.
            _processablesQueue.Clear();
        }

        /// <summary>
        ///     Consumes and processes the question token at the front of the processables queue. 
        /// </summary>
        /// 
        /// <returns>The name associated with the question token.</returns>
        private string ProcessQuestionToken()
        {
            // The queue is never empty here, because ProcessQueue checks its size first.
            var next = _processablesQueue[0];

            _processablesQueue.RemoveAt(0);

            switch (next)
            {
                // If the element does not start with a question token.
                case DocxToken token when !IsQuestionToken(token):
                    // A setting tag with no question tag before it is reported by its key.
                    throw new Exception(DocxReaderAlertMessages.TokenOutOfQuestion(token.Key));

                // If the element does not start with a token in general.
                case DocxText text:
                    throw new Exception(DocxReaderAlertMessages.NonTokenOutOfQuestion(text.Text));
                case DocxListItem listItem:
                    throw new Exception(DocxReaderAlertMessages.NonTokenOutOfQuestion(listItem.Text));
            }

            // Otherwise the element is either a question token, which will have a non-null name,
            // or an element of an unknown kind.
            if (!(next is DocxToken token2))
            {
                // An element of any other kind gives no name, and the question is then built with
                // a null name.
                return null;
            }

            // A tag written with no value after a colon, such as a bare question tag, gives an
            // empty value and lands here.
            if (string.IsNullOrWhiteSpace(token2.Value))
            {
                throw new Exception("Question found with no question name.");
            }

            // The name must start with a letter, contain only ASCII letters and digits, and be at
            // most 24 characters long.
            if (!IsValidName(token2.Value))
            {
                throw new Exception(DocxReaderAlertMessages.InvalidQuestionName(token2.Value));
            }

            // Names are compared without regard to case, so Q1 and q1 count as the same name.
            return GetUniqueQuestionName(token2.Value);
        }

        /// <summary>
        ///     Determines if a name is a valid question or list name.
        /// </summary>
        /// 
        /// <param name="name">The name to check.</param>
        /// 
        /// <returns>Whether or not the name is a valid question or list name.</returns>
        private bool IsValidName(string name)
        {
            // For example, Q1 and Age2024 pass, while 1Q, Q_1, and a name of 25 characters fail.
            return Regex.IsMatch(name, @"^[A-Za-z][A-Za-z0-9]{0,23}$", RegexOptions.Compiled);
        }

        /// <summary>
        ///     Gives a name, and checks sit against previous names given, ensuring each name is unique.
        ///     If the name given is not unique, it adds a number suffix to it until it is, and adds a
        ///     warning alert saying the name was changed to ensure uniqueness.
        /// </summary>
        /// 
        /// <param name="name">The name to give.</param>
        /// 
        /// <returns>The given name if it is unique, or a unique variation of the given name.</returns>
        private string GetUniqueQuestionName(string name)
        {
            // A name is recorded only the first time it is given. A repeat gets a changed name,
            // and the warning shows both the old name and the new one.
            if (_uniqueNames.Contains(name))
            {
                var uniqueName = GetValidAndUniqueName(name);

                AddAlert(ErrorQueryResultType.Warning, DocxReaderAlertMessages.RepeatQuestionName(name, uniqueName));

                return uniqueName;
            }

            _uniqueNames.Add(name);

            return name;
        }

        /// <summary>
        ///     Gives a name, and checks it against previous names given, ensuring it is valid and unique.
        /// </summary>
        /// 
        /// <param name="name">The name to give.</param>
        /// 
        /// <returns>The given name if it is unique, or a unique variation of the given name.</returns>
        private string GetValidAndUniqueName(string name)
        {
            // The result never exceeds 24 characters. The name is cut to 24 first, and to 20 if a
            // number has to be added, which leaves room for a suffix of up to 4 digits.
            if (name.Length > 24)
            {
                name = name.Substring(0, 24);
            }

            var uniqueName = name;

            // Question names and list names share one set of used names, so a list can never take
            // a question's name, and the other way around.
            if (_uniqueNames.Contains(uniqueName))
            {
                if (name.Length > 20)
                {
                    name = name.Substring(0, Math.Min(name.Length, 20));
                }

                // The regex splits off any trailing digits. For example, Q10 gives the prefix Q
                // and the suffix 10, so a duplicate Q10 becomes Q10, then Q11, and so on until one
                // is free.
                var nameMatch = Regex.Match(name, _questionListNameRegex, RegexOptions.Compiled);
                var prefix = nameMatch.Groups[QuestionListNameRegexPrefixGroup].Value;

                // When there are no trailing digits, the suffix is empty and numbering starts at
                // 1. For example, a duplicate Age becomes Age1.
                if (!int.TryParse(nameMatch.Groups[QuestionListNameRegexSuffixGroup].Value, out var i))
                {
                    i = 1;
                }

                // If the name was a duplicate, try to add a suffix and check if that's unique.
                do
                {
                    // Because the counter starts at the existing suffix, the first candidate can
                    // be the name itself. If that name is taken, the loop moves on to the next
                    // number.
                    uniqueName = $"{ prefix }{ i }";

                    i++;
                }
                while (_uniqueNames.Contains(uniqueName));
            }

            // The returned name is reserved here, so a later call can never be given the same
            // name.
            _uniqueNames.Add(uniqueName);

            return uniqueName;
        }
    }
}
