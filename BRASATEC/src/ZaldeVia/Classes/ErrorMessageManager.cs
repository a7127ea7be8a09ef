/*
 * Keeps the survey's error messages in a dictionary keyed by message id, seeded with a built-in
 * default for each known id, together with a shared display format and print settings. Save always
 * writes the current id-keyed layout. Load also reads older layouts that stored messages by
 * position or by integer legacy id, and maps those to string ids. Loading only overwrites the text
 * of ids already present, so defaults survive for anything the file lacks. The same collection
 * feeds script verification, QST output, survey printing, the study tree and preview preparation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using ScriptMethods = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The list of error messages.
    /// </summary>
    public class ErrorMessageManager : Dictionary<string, ErrorMessage>,
                                       ICloneable<ErrorMessageManager>,
                                       IPersistProjectData,
                                       IStudyNode,
                                       IPrintSurvey,
                                       ISupportSurveyPreviewMode
    {
        /// <summary>
        /// Version stamp that Save writes. Load treats smaller values as older layouts needing
        /// conversion, and it rejects any value its switch does not list, including larger ones.
        /// </summary>
        private const int CurrentFileVersion = 10;
        #region Legacy Error Ids

        /// <summary>
        /// Maps a legacy integer error id to its string key. It returns null for ids with no entry,
        /// such as 14, negatives or anything above 22.
        /// </summary>
        internal static string LegacyErrorIdToName(int id)
        {
            switch (id)
            {
                case 0: return "missing";
                case 1: return "chk_min";
                case 2: return "chk_max";
                case 3: return "num_range";
                case 4: return "not_numeric";
                case 5: return "chr_min";
                case 6: return "chr_max";
                case 7: return "password_closed";
                case 8: return "finished";
                case 9: return "invalid_pass";
                case 10: return "rank_unique";
                case 11: return "rank_count";
                case 12: return "none_above";
                case 13: return "cons_sum";
                case 15: return "maxdiff_unique";
                case 16: return "acbc_prohibited";
                case 17: return "acbc_cond_price";
                case 18: return "page_error";
                case 19: return "survey_paused";
                case 20: return "cbc_unique";
                case 21: return "javascript_required";
                case 22: return "unsupported_browser";
            }

            return null;
        }
        #endregion

        #region - Default Error Messages -
        /// <summary>
        /// Templates that are copied into every new manager. The bracketed [%...%] parts stay in
        /// the text and pass through the script conversion in GetQstObject and the script check in
        /// StudyVerify.
        /// </summary>
        private static readonly ErrorMessage[] _defaultErrorMessages =
        {
            new ErrorMessage("page_error", "Page Error", "An error has occurred on this page. Please fix this error and try again."),
            new ErrorMessage("missing", "Missing Answer", "A response is required. [%ErrText()%]"),
            new ErrorMessage("chk_min", "Minimum Checks", "The minimum number of checks is [%ErrMin()%]. [%ErrText()%]"),
            new ErrorMessage("chk_max", "Maximum Checks", "The maximum number of checks is [%ErrMax()%]. [%ErrText()%]"),
            new ErrorMessage("num_range", "Out of Range (Numeric)", "The response must be between [%ErrMin()%] and [%ErrMax()%]. [%ErrText()%]"),
            new ErrorMessage("not_numeric", "Invalid Input (Numeric)", "The response must be a number. [%ErrText()%]"),
            new ErrorMessage("chr_min", "Minimum Characters", "The response must contain at least [%ErrMin()%] characters. [%ErrText()%]"),
            new ErrorMessage("chr_max", "Maximum Characters", "The response must contain no more than [%ErrMax()%] characters. [%ErrText()%]"),
            new ErrorMessage("password_closed", "Identifier Closed", "No additional interviewing permitted using this identifier."),
            new ErrorMessage("finished", "Finished", "Your survey has already been submitted. Thank you."),
            new ErrorMessage("invalid_pass", "Invalid Login", "Invalid login. Access denied."),
            new ErrorMessage("rank_unique", "Rank", "Each response needs to be unique. [%ErrText()%]"),
            new ErrorMessage("rank_count", "Rank Count", "Please rank [%ErrTotal()%] items. [%ErrText()%]"),
            new ErrorMessage("none_above", "None of the Above", "\"None of the Above\" and another option cannot both be selected. [%ErrText()%]"),
            new ErrorMessage("cons_sum", "Constant Sum", "The responses need to sum to [%ErrTotal()%]. The current sum is [%ErrCurSum()%]. [%ErrText()%]"),
            new ErrorMessage("maxdiff_unique", "MaxDiff Unique Answers", "The same item cannot be selected twice. [%ErrText()%]"),
            new ErrorMessage("acbc_prohibited", "ACBC Prohibited", "You've chosen some features that together are not feasible. The prohibited combinations are highlighted. Please reconsider. [%ErrText()%]"),
            new ErrorMessage("acbc_cond_price", "ACBC Price Adjustment", "The price has changed on one or more of the items that you selected. Please review the price."),
            new ErrorMessage("survey_paused", "Survey Paused", "The survey is currently being updated. Please try again in a few seconds."),
            new ErrorMessage("cbc_unique", "CBC Best-Worst Unique Answers", "Product cannot be chosen as both Best and Worst."),
            new ErrorMessage("javascript_required", "Require JavaScript", "This survey requires a JavaScript-enabled browser. Please enable JavaScript for your browser and then enter the survey again."),
            new ErrorMessage("unsupported_browser", "Unsupported Browser", "You are using a web browser that is not supported by this survey. Please update your web browser (or use a different one) and try again.")
        };
        #endregion

        public ErrorMessageManager()
        {
            // Each default is cloned so that editing a Message in this manager cannot change the
            // shared static templates, and with them every manager created later. ToDictionary
            // would throw if two defaults shared an id.
            this.AddRange(_defaultErrorMessages.ToDictionary(em => em.Id, em => em.Clone()));
            // Starts with empty format text and fresh print settings. Load or the Clone
            // initializer may replace these afterwards.
            Format = new FormattedText(string.Empty);
            PrintSettings = new PrintSettings();
        }

        #region - Properties -
        public FormattedText Format { get; set; }

        public PrintSettings PrintSettings { get; set; }
        #endregion

        #region - IStudyVerifier Members -  
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            // Each message text is checked as script. The prefix carries the message label, so
            // every reported problem points to the setting it came from.
            foreach (var errorMessage in Values)
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(errorMessage.Message, $"Survey Settings - '{errorMessage.Label}' Error Message - ", true));
        }
        #endregion

        #region - Output (QST) Support -

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            // The output is an HTMLLine dictionary. It holds the format under
            // error_messages_format and a nested messages dictionary that maps each id to its
            // text, converted through the script manager's authoring symbol table and
            // configuration.
            var errorMessages = new QstItemDictionary("HTMLLine", true) { { "error_messages_format", Format.GetQstObjectPostFormat() } };

            var messages = new QstItemDictionary(string.Empty, true);
            foreach (var errorMessage in Values)
            {
                messages.Add(errorMessage.Id, new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(errorMessage.Message, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            errorMessages.Add("messages", messages);

            return errorMessages;
        }
        #endregion
        #region - ICloneable<ErrorMessageManager> Members -
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Starts from a fresh manager already holding defaults, then overwrites every key with a
        /// copy of this manager's message. Edits to the clone's messages therefore do not reach the
        /// source.
        /// </summary>
        public ErrorMessageManager Clone()
        {
            var clone = new ErrorMessageManager { Format = Format.Clone(), PrintSettings = PrintSettings.Clone() };

            foreach (var kvp in this)
                clone[kvp.Key] = kvp.Value.Clone();

            return clone;
        }

        #endregion

        #region - Save and Load to Project File -
        public void Load(TextStreamReader reader,
                         IProjectConversion projectConversion,
                         IDictionary<string, object> dependencies)
        {
            // The version on the first line picks the layout. Older versions are read only when
            // the reader agrees to convert; otherwise loading is cancelled.
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // The argument's meaning depends on the layout. For versions 6 and 9 it is the exact
            // message count the file must state, and 0 (versions 7 and 8) turns that check off.
            // For versions 1 to 5 it is how many positional text blocks to read; for example,
            // version 4 reads 17 blocks, for legacy ids 0 to 16.
            switch (fileVersion)
            {
                case CurrentFileVersion: ReadVersion10(); break;
                case 9: ReadVersions6Through9(22); break; //added unsupported browser error
                case 7: case 8: ReadVersions6Through9(0); break;
                case 6: ReadVersions6Through9(18); break;
                case 5: ReadVersions3Through5(18); break;
                case 4: ReadVersions3Through5(17); break;
                case 3: ReadVersions3Through5(16); break;
                case 2: ReadVersions1Through2(16); break;
                case 1: ReadVersions1Through2(15); break;
                default: throw new InvalidFileVersionException(reader.Line);
            }

            // Current layout: the format and print settings come first, then a count and one
            // string id plus text block per message, mirroring Save.
            void ReadVersion10()
            {
                Format.Load(reader, projectConversion, dependencies);
                PrintSettings.Load(reader, projectConversion, dependencies);
                var messageCount = reader.ReadLineInt32();
                for (int i = 0; i < messageCount; ++i)
                {
                    var messageId = reader.ReadLine();
                    var messageText = reader.ReadTextBlock();
                    // Unknown ids are still read, which keeps the reader in step with the file,
                    // but their text is dropped.
                    if (ContainsKey(messageId))
                    {
                        this[messageId].Message = messageText;
                    }
                }
            }

            void ReadVersions6Through9(int expectedCount)
            {
                Format.Load(reader, projectConversion, dependencies);
                PrintSettings.Load(reader, projectConversion, dependencies);
                var messageCount = reader.ReadLineInt32();
                // A count that differs from the expected one means the file does not match this
                // layout, so reading stops with an error naming the current line.
                if (expectedCount > 0 && messageCount != expectedCount)
                {
                    throw new Exception($"Unexpected value found in study file on line {reader.Line}.");
                }
                for (int i = 0; i < messageCount; ++i)
                {
                    // These versions stored the legacy integer id, which is mapped to the current
                    // string key before matching.
                    var messageId = reader.ReadLineInt32();
                    var messageText = reader.ReadTextBlock();
                    var name = LegacyIdToString(messageId);
                    if (ContainsKey(name))
                    {
                        this[name].Message = messageText;
                    }
                }
            }

            void ReadVersions3Through5(int expectedCount)
            {
                Format.Load(reader, projectConversion, dependencies);
                PrintSettings.Load(reader, projectConversion, dependencies);
                // The position in the file is the legacy id: block i belongs to legacy id i. For
                // example, in version 3 block 14 has no mapping, so the null check skips its text
                // after reading it.
                for (int i = 0; i < expectedCount; ++i)
                {
                    var messageText = reader.ReadTextBlock();
                    var messageId = LegacyIdToString(i);
                    if (messageId != null && ContainsKey(messageId))
                    {
                        this[messageId].Message = messageText;
                    }

                    // Each message here was followed by its own print settings. They are loaded
                    // into a throwaway object only to move the reader past them, since the manager
                    // keeps a single PrintSettings.
                    var printSettings = new PrintSettings();
                    printSettings.Load(reader, projectConversion, dependencies);
                }
                // Layouts up to version 5 always add this note, so the user is asked to review the
                // converted texts.
                projectConversion.AddConversionNote("A change has been made to the way error messages work. "
                                                  + "Error messages now appear on the browser page instead of in a JavaScript popup box. "
                                                  + "Please review your error messages.");

            }

            void ReadVersions1Through2(int expectedCount)
            {
                // The reading is positional as in versions 3 to 5, but this layout holds no print
                // settings at all, so PrintSettings is left as it was.
                Format.Load(reader, projectConversion, dependencies);
                for (int i = 0; i < expectedCount; ++i)
                {
                    var messageText = reader.ReadTextBlock();
                    var messageId = LegacyIdToString(i);
                    if (messageId != null && ContainsKey(messageId))
                    {
                        this[messageId].Message = messageText;
                    }
                }
                projectConversion.AddConversionNote("A change has been made to the way error messages work. "
                                                  + "Error messages now appear on the browser page instead of in a JavaScript popup box. "
                                                  + "Please review your error messages.");
            }

            // Same table as LegacyErrorIdToName, local to the loader. Any unmapped id gives null.
            string LegacyIdToString(int id)
            {
                switch (id)
                {
                    case 0: return "missing";
                    case 1: return "chk_min";
                    case 2: return "chk_max";
                    case 3: return "num_range";
                    case 4: return "not_numeric";
                    case 5: return "chr_min";
                    case 6: return "chr_max";
                    case 7: return "password_closed";
                    case 8: return "finished";
                    case 9: return "invalid_pass";
                    case 10: return "rank_unique";
                    case 11: return "rank_count";
                    case 12: return "none_above";
                    case 13: return "cons_sum";
                    case 15: return "maxdiff_unique";
                    case 16: return "acbc_prohibited";
                    case 17: return "acbc_cond_price";
                    case 18: return "page_error";
                    case 19: return "survey_paused";
                    case 20: return "cbc_unique";
                    case 21: return "javascript_required";
                    case 22: return "unsupported_browser";
                    default: return null;
                }
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Writes the version 10 layout in exactly the order ReadVersion10 reads it. Any change
            // to this order needs a new version number and a matching reader.
            writer.WriteLine(CurrentFileVersion);
            Format.Save(writer, dependencies);
            PrintSettings.Save(writer, dependencies);
            // The count must equal the number of id and text pairs that follow, because the reader
            // loops on it.
            writer.WriteLine(Count);
            foreach (var errorMessage in Values)
            {
                writer.WriteLine(errorMessage.Id);
                writer.WriteTextBlock(errorMessage.Message);
            }
        }
        #endregion
        #region - IStudyNode Members -

        /// <summary>
        /// Yields the live message objects, not copies, so visitors that walk the tree see and can
        /// change this manager's texts.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (var errorMessage in Values)
            {
                yield return errorMessage;
            }
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion
        #region - IPrintSurvey Members -

        #region General

        /// <summary>
        /// Only the text method shows a node; the other methods yield nothing.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod method)
        {
            if (method == PrintSurveyMethod.Text)
            {
                var node = PrintSettings.GetCheckTreeViewNode();
                // The node built by PrintSettings is renamed so it appears as Error Messages in
                // the print tree.
                node.Name = "Error Messages";
                yield return node;
            }
        }

        public bool SetTreeViewNodes(IList<CheckTreeViewNode> treeViewNodes, PrintSurveyMethod method)
        {
            var changed = false;
            if (method == PrintSurveyMethod.Text)
            {
                // Takes the one node that GetTreeViewNodes yielded for the text method and removes
                // it, so the remaining nodes start again at index 0. The list must arrive in the
                // same order the nodes were produced. For other methods the list is left
                // untouched, since nothing was yielded.
                var printSettings = treeViewNodes[0];
                treeViewNodes.RemoveAt(0);

                if (PrintSettings.SetCheckTreeViewNode(printSettings))
                    changed = true;
            }

            return changed;
        }

        public void PrintToFile(IPrintToFile file, IDictionary<string, object> dependencies, bool force, ref System.Collections.Hashtable settings)
        {
            // Unless forced, the section is skipped when its print setting is unchecked.
            if (!PrintSettings.Checked && !force)
                return;

            file.Header2("Error Messages");
            // Each message prints its label followed by its raw text, with embedded script left
            // unconverted.
            foreach (var errorMessage in Values)
            {
                file.Label1(errorMessage.Label);
                file.WriteLine(errorMessage.Message);
            }
        }
        #endregion

        #region - ISupportSurveyPreviewMode Members -
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            foreach (var kvp in this)
            {
                // Preview blanks every message text in this instance in place; the original texts
                // are not kept.
                kvp.Value.Message = string.Empty;
            }
        }
        #endregion
        #endregion
    }
}
