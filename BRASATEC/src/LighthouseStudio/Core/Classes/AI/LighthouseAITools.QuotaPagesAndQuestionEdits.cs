/*
 * Edits the survey held in _project and reports each outcome as a readable string; validation
 * failures are also returned as strings rather than thrown. The operations build free-format
 * variables from JSON, add quota questions, copy and list files in the graphics folder, add text,
 * termination and page-break items, repaginate, run verification, and update, move, delete or
 * describe questions and lists. Changes go through _project's QuestionManager, NameManager and
 * ListManager. Page-break names are held in NameManager while the break is in the survey, so
 * ExecuteDeletePageBreak and RemoveAllPageBreaks release the name before removing the item. A
 * quota question falls back to the last termination question, which finalize_survey can add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    /// <summary>
    /// Survey declaration, verification, and quota tools for the MCP host.
    /// </summary>
    public partial class LighthouseAITools
    {
        /// <summary>
        /// Maps the token's "type" to a variable class, ignoring case, and returns null with error
        /// set for any other type, so callers must check error. Required defaults to true, but the
        /// hidden and checkbox cases never set it. For example, {"type":"Checkbox","maxChecks":"3"}
        /// gives NumChecks 1, ForceChecks true, MinChecks "" and MaxChecks "3", because forcing is
        /// switched on when either bound is supplied.
        /// </summary>
        private static IFreeFormatVariable CreateFreeFormatVariable(JToken token, out string error)
        {
            error = null;
            // A missing type becomes "" so ToLowerInvariant cannot fail; it then reaches the
            // default case and the message quotes ''.
            var type = token.Value<string>("type") ?? "";
            // An absent or JSON-null "required" counts as true.
            var required = token.Value<bool?>("required") ?? true;

            // Parses dataType case-insensitively; a missing or unparseable value gives the
            // fallback for that variable kind (Integer for radio and combo, Text for hidden).
            LegacyDataType ParseDataType(LegacyDataType fallback) =>
                Enum.TryParse<LegacyDataType>(token.Value<string>("dataType"), true, out var parsedDataType) ? parsedDataType : fallback;

            switch (type.ToLowerInvariant())
            {
                case "radio":
                    return new FreeFormatVariableRadio { Required = required, DataType = ParseDataType(LegacyDataType.Integer) };
                case "combo":
                    return new FreeFormatVariableComboBox { Required = required, DataType = ParseDataType(LegacyDataType.Integer) };
                case "hidden":
                    return new FreeFormatVariableHidden { DataType = ParseDataType(LegacyDataType.Text) };
                case "checkbox":
                    // Bounds are kept as strings; an absent bound is stored as "", and ForceChecks
                    // depends only on whether either bound was present.
                    var minChecks = token.Value<string>("minChecks");
                    var maxChecks = token.Value<string>("maxChecks");
                    return new FreeFormatVariableCheckBox
                    {
                        NumChecks = token.Value<int?>("numChecks") ?? 1,
                        ForceChecks = minChecks != null || maxChecks != null,
                        MinChecks = minChecks ?? "",
                        MaxChecks = maxChecks ?? ""
                    };
                case "text":
                    return new FreeFormatVariableText
                    {
                        Required = required,
                        MinChars = token.Value<string>("minChars") ?? "",
                        MaxChars = token.Value<string>("maxChars") ?? ""
                    };
                case "textarea":
                    return new FreeFormatVariableTextArea
                    {
                        Required = required,
                        MinChars = token.Value<string>("minChars") ?? "",
                        MaxChars = token.Value<string>("maxChars") ?? ""
                    };
                case "numeric":
                    // Decimals are off unless allowDecimals is true, and the range and NA values
                    // are stored as the given strings, or "" when absent.
                    return new FreeFormatVariableNumeric
                    {
                        Required = required,
                        AllowDecimals = token.Value<bool?>("allowDecimals") ?? false,
                        MinValue = token.Value<string>("minValue") ?? "",
                        MaxValue = token.Value<string>("maxValue") ?? "",
                        NAValue = token.Value<string>("naValue") ?? ""
                    };
                default:
                    // The error text lists the accepted names in display case; matching ignores
                    // case, so any casing is accepted.
                    error = $"'{type}' is not a free format variable type. Use Radio, Checkbox, Combo, Text, TextArea, Numeric, or Hidden.";
                    return null;
            }
        }

        /// <summary>
        /// Every input is checked before anything is inserted. If any cell fails validation, the
        /// method returns its error and the survey is left unchanged. Cells get 1-based Value
        /// numbers in request order, and a QuotaCellAddedEvent is sent for each cell only after the
        /// question is in the survey.
        /// </summary>
        private string ExecuteAddQuotaQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var nameError = ValidateNewName(name, NameType.Question);
            if (nameError != null)
            {
                return nameError;
            }

            // The "is not JArray" pattern covers a missing key, a non-array value and an empty
            // array alike.
            if (args["cells"] is not JArray cellArray || cellArray.Count == 0)
            {
                return "At least one quota cell is required.";
            }

            var disqualifiedQuestion = args.Value<string>("disqualifiedQuestion");
            if (string.IsNullOrEmpty(disqualifiedQuestion))
            {
                // With no explicit target, disqualified respondents go to the last termination
                // question in survey order.
                var terminationQuestion = _project.QuestionManager.OfType<TerminationQuestion>().LastOrDefault();
                if (terminationQuestion == null)
                {
                    return "The survey has no termination question to send non-qualifying respondents to. Pass disqualifiedQuestion, or call finalize_survey first.";
                }

                disqualifiedQuestion = terminationQuestion.Name;
            }
            else if (FindQuestion(disqualifiedQuestion) == null)
            {
                return $"Disqualified question '{disqualifiedQuestion}' not found.";
            }

            var question = new QuotaQuestion
            {
                Name = name,
                DisqualifiedQuestion = disqualifiedQuestion
            };
            // countMethod is optional; a missing or unrecognized value leaves the QuotaQuestion's
            // default counting method.
            if (Enum.TryParse<QuotaCellCountMethod>(args.Value<string>("countMethod"), true, out var countMethod))
            {
                question.QuotaCellCountMethod = countMethod;
            }

            foreach (var cell in cellArray)
            {
                var cellName = cell.Value<string>("name");
                // ValidateNewName checks names already in the project, but cells from this request
                // are not registered yet, so duplicates within the request are caught by the next
                // check instead.
                var cellNameError = ValidateNewName(cellName, NameType.QuotaCell);
                if (cellNameError != null)
                {
                    return cellNameError;
                }

                // Cell names are compared without regard to case, so "North" and "north" count as
                // a duplicate.
                if (question.QuotaCells.Any(q => string.Equals(q.Name, cellName, StringComparison.OrdinalIgnoreCase)))
                {
                    return $"The cell name '{cellName}' is used twice; cell names must be unique.";
                }

                // A missing or non-integer-null limit is rejected, while 0 is allowed.
                var limit = cell.Value<int?>("limit");
                if (limit == null || limit < 0)
                {
                    return $"Cell '{cellName}' needs a limit of 0 or more respondents.";
                }

                var alwaysQualify = cell.Value<bool?>("alwaysQualify") ?? false;
                var logic = cell.Value<string>("logic") ?? "";
                // Cells marked alwaysQualify may have empty logic; every other cell needs
                // non-blank logic.
                if (!alwaysQualify && string.IsNullOrWhiteSpace(logic))
                {
                    return $"Cell '{cellName}' needs qualification logic (or alwaysQualify: true).";
                }

                // Value is set from the count before the Add, so the first cell gets 1, the second
                // 2, and so on.
                question.QuotaCells.Add(new QuotaCell
                {
                    Name = cellName,
                    Logic = logic,
                    Limit = limit.Value,
                    AlwaysQualify = alwaysQualify,
                    Value = question.QuotaCells.Count + 1
                });
            }

            // Insertion happens only after all cells validated; a null insertAt is passed on as
            // is.
            InsertQuestion(question, QuestionType.Quota, args.Value<int?>("insertAt"));

            foreach (var cell in question.QuotaCells)
            {
                // Events are sent after insertion, so listeners see cells that already belong to
                // the survey.
                _project.BroadcastMessage(new QuotaCellAddedEvent { Name = cell.Name });
            }

            return $"Added quota question '{name}' with {question.QuotaCells.Count} cell(s); non-qualifying respondents skip to '{disqualifiedQuestion}'. " +
                   $"Run verify_survey to check the cell logic.";
        }

        /// <summary>The survey's shared graphics folder -- included when a survey is built or uploaded.</summary>
        private string GetGraphicsFolder()
        {
            // The graphics folder is a "graphics" subfolder of the project folder, and it may not
            // exist yet.
            return Path.Combine(_project.GetProjectFolder(false), "graphics");
        }

        /// <summary>
        /// Copies a local file into the graphics folder under its own name or under fileName. An
        /// existing target is replaced only when overwrite is true. The reply shows how to
        /// reference the file from survey HTML.
        /// </summary>
        private string ExecuteAddGraphic(JObject args)
        {
            var sourcePath = args.Value<string>("sourcePath");
            // Blank paths and paths to files that do not exist are both rejected before any folder
            // is created.
            if (string.IsNullOrWhiteSpace(sourcePath) || !System.IO.File.Exists(sourcePath))
            {
                return $"Source file '{sourcePath}' was not found.";
            }

            var fileName = args.Value<string>("fileName") ?? Path.GetFileName(sourcePath);
            // Any directory part is rejected: "img/a.png" reduces to "a.png", so the two differ.
            // An empty name passes the first comparison and is caught by the whitespace test.
            if (fileName != Path.GetFileName(fileName) || string.IsNullOrWhiteSpace(fileName))
            {
                return "fileName must be a bare file name without a path.";
            }

            var folder = GetGraphicsFolder();
            // CreateDirectory does nothing if the folder exists, so the first graphic creates it
            // on demand.
            Directory.CreateDirectory(folder);
            var destinationPath = Path.Combine(folder, fileName);

            // overwrite defaults to false, so an existing file with the same name is kept unless
            // the caller opts in.
            if (System.IO.File.Exists(destinationPath) && !(args.Value<bool?>("overwrite") ?? false))
            {
                return $"'{fileName}' already exists in the graphics folder. Pass overwrite=true to replace it.";
            }

            // Copy is called with overwrite true because the existence check above has already
            // decided whether replacing is allowed.
            System.IO.File.Copy(sourcePath, destinationPath, true);
            return $"Copied '{fileName}' into the project's graphics folder; it is included when the survey is built or uploaded. " +
                   $"Reference it in survey HTML as [%GraphicsPath()%]{fileName} -- for example <img src=\"[%GraphicsPath()%]{fileName}\">.";
        }

        /// <summary>
        /// Lists only the files directly in the graphics folder, sorted case-insensitively, with
        /// their sizes in bytes.
        /// </summary>
        private string ExecuteListGraphics()
        {
            var folder = GetGraphicsFolder();
            // A missing folder and an empty folder produce the same reply.
            if (!Directory.Exists(folder))
            {
                return "The project's graphics folder is empty.";
            }

            var files = Directory.GetFiles(folder);
            if (files.Length == 0)
            {
                return "The project's graphics folder is empty.";
            }

            var sb = new System.Text.StringBuilder();
            sb.AppendLine($"{files.Length} file(s) in the graphics folder (reference with [%GraphicsPath()%]<name>):");
            // Every entry shares the same folder prefix, so sorting full paths orders the files by
            // name.
            foreach (var file in files.OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                sb.AppendLine($"- {Path.GetFileName(file)} ({new FileInfo(file).Length} bytes)");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends a qualified termination question unless the last non-page-break item is already
        /// one. This makes the survey end on a termination page, which ExecuteAddQuotaQuestion uses
        /// as its default destination.
        /// </summary>
        private string ExecuteFinalizeSurvey()
        {
            // Trailing page breaks are skipped, so a survey ending in a termination question
            // followed by a break still counts as finalized.
            var lastQuestion = _project.QuestionManager.Cast<IQuestion>().LastOrDefault(q => !(q is PageBreak));
            if (lastQuestion == null)
            {
                return "The survey has no questions yet; add questions before finalizing.";
            }

            if (lastQuestion is TerminationQuestion)
            {
                return "Survey already ends with a termination question; no changes made.";
            }

            // The success flag is discarded; only the unique name derived from "Terminate" is
            // used.
            _project.NameManager.TryGetUnique("Terminate", NameType.Question, out var _, out var uniqueName);
            var terminator = new TerminationQuestionImportModel
            {
                Name = uniqueName,
                Header1 = "",
                Header2 = "",
                QuestionText = "Thank you for completing the survey.",
                Footer = "",
                Qualified = true,
                Url = "",
                Skips = Array.Empty<SkipImportModel>()
            };
            // The position is passed as null, whereas the other add tools pass the caller's
            // insertAt.
            RunImport(Array.Empty<QListImportModel>(), new SurveyItemImportModel[] { terminator }, null);

            return $"Added termination question '{uniqueName}' at the end of the survey.";
        }

        /// <summary>
        /// Adds an explanatory-text item through the import path. Only the name and question text
        /// come from the arguments; headers, footer and skips are empty.
        /// </summary>
        private string ExecuteAddTextQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var validationError = ValidateNewName(name, NameType.Question);
            if (validationError != null)
            {
                return validationError;
            }

            var textModel = new ExplanatoryTextQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = "",
                QuestionText = args.Value<string>("questionText") ?? "",
                Footer = "",
                Skips = Array.Empty<SkipImportModel>()
            };
            var insertAt = args.Value<int?>("insertAt");
            // insertAt is optional and is passed to RunImport unchanged.
            RunImport(Array.Empty<QListImportModel>(), new SurveyItemImportModel[] { textModel }, insertAt);

            return $"Added text question '{name}'.";
        }

        /// <summary>
        /// Adds a page break through the import path at the optional insertAt position; no name is
        /// set on the model here.
        /// </summary>
        private string ExecuteAddPageBreak(JObject args)
        {
            var pageBreakModel = new PageBreakImportModel();
            var insertAt = args.Value<int?>("insertAt");
            RunImport(Array.Empty<QListImportModel>(), new SurveyItemImportModel[] { pageBreakModel }, insertAt);

            return $"Added page break.";
        }

        /// <summary>
        /// Page breaks carry an auto-generated name ("PageBreak0", ...). The name is
        /// registered as unique-but-inert, kept only while the break is actually in
        /// the survey, and freed again the moment it's removed.
        /// </summary>
        private PageBreak CreatePageBreak()
        {
            // The name is registered with NameType.PageBreak, so it stays unique among names without
            // counting as a question name.
            _project.NameManager.AddUnique("PageBreak", NameType.PageBreak, out _, out var pageBreakName, false);
            // The name was already registered by AddUnique, so the caller must put this break into
            // the survey or release the name.
            return new PageBreak { Name = pageBreakName };
        }

        /// <summary>Frees the auto-generated name a page break was briefly registered with (see CreatePageBreak).</summary>
        private void ReleasePageBreakName(IQuestion pageBreak)
        {
            // Breaks without a name are skipped, so Remove is never called with an empty or null
            // name.
            if (!string.IsNullOrEmpty(pageBreak.Name))
            {
                _project.NameManager.Remove(pageBreak.Name);
            }
        }

        /// <summary>
        /// Removes one item by index, but only if it is a page break. A missing index reads as 0
        /// through Newtonsoft's Value&lt;int&gt;.
        /// </summary>
        private string ExecuteDeletePageBreak(JObject args)
        {
            var index = args.Value<int>("index");
            var questionManager = _project.QuestionManager;
            if (index < 0 || index >= questionManager.Count)
            {
                return $"Index {index} is out of range (survey has {questionManager.Count} items).";
            }

            // Any other item type is refused, so this tool cannot delete a question by index.
            if (questionManager[index] is not PageBreak)
            {
                return $"Item at index {index} is a {questionManager[index].GetType().Name}, not a page break. Use list_questions to find page-break indices.";
            }

            ReleasePageBreakName(questionManager[index]);
            questionManager.RemoveAt(index, false);
            return $"Deleted page break at index {index}.";
        }

        /// <summary>
        /// Supports three modes: normalize delegates cleanup to the question manager, remove_all
        /// strips every break, and one_per_page strips every break and then puts one between each
        /// pair of adjacent items. The mode defaults to one_per_page; it is trimmed and compared
        /// case-insensitively.
        /// </summary>
        private string ExecutePaginateSurvey(JObject args)
        {
            var mode = (args.Value<string>("mode") ?? "one_per_page").Trim();
            var questionManager = _project.QuestionManager;

            if (string.Equals(mode, "normalize", StringComparison.OrdinalIgnoreCase))
            {
                questionManager.RemoveEmptyPages();
                return "Normalized pagination: removed leading, trailing, and duplicate page breaks.";
            }

            var onePerPage = string.Equals(mode, "one_per_page", StringComparison.OrdinalIgnoreCase);
            var removeAll = string.Equals(mode, "remove_all", StringComparison.OrdinalIgnoreCase);
            if (!onePerPage && !removeAll)
            {
                return $"Unknown pagination mode '{mode}'. Supported modes: one_per_page, remove_all, normalize.";
            }

            // Both remaining modes strip existing breaks first, so one_per_page never stacks a new
            // break next to an old one.
            var removed = RemoveAllPageBreaks(questionManager);

            if (removeAll)
            {
                return $"Removed all page breaks ({removed} removed).";
            }

            var originalCount = questionManager.Count;
            // Works from the end backwards so each insertion does not shift the positions still to
            // be visited, and stops at 1 so no break comes before the first item. For A,B,C: i=2
            // gives A,B,|,C, then i=1 gives A,|,B,|,C.
            for (var i = questionManager.Count - 1; i >= 1; i--)
            {
                questionManager.Insert(i, CreatePageBreak());
            }

            // This equals the item count minus one, or 0 for a survey with one item or none.
            var added = questionManager.Count - originalCount;
            return $"Paginated survey (one_per_page): {originalCount} item(s) now each on their own page ({removed} old page break(s) removed, {added} added).";
        }

        /// <summary>
        /// Removes every page break in place, releasing each name, and returns how many were
        /// removed.
        /// </summary>
        private int RemoveAllPageBreaks(IQuestionManager manager)
        {
            var removedCount = 0;
            // The index advances only when nothing was removed, because RemoveAt moves the next
            // item into slot i. In A,|,|,B both breaks are removed while i stays at 1.
            for (var i = 0; i < manager.Count;)
            {
                if (manager[i] is PageBreak)
                {
                    ReleasePageBreakName(manager[i]);
                    manager.RemoveAt(i, false);
                    removedCount++;
                    continue;
                }

                i++;
            }

            return removedCount;
        }

        /// <summary>
        /// Runs the project's verification and reports the total count, the error and warning
        /// counts, and each message with its type.
        /// </summary>
        private string ExecuteVerifySurvey()
        {
            var results = _project.StudyVerify(null, default, true);
            if (results.Count == 0)
            {
                return "Survey verification passed with no issues.";
            }

            // Result types other than Error and Warning count only toward the total shown in the
            // summary line.
            var errorCount = results.Count(r => r.Type == ErrorQueryResultType.Error);
            var warningCount = results.Count(r => r.Type == ErrorQueryResultType.Warning);
            var sb = new System.Text.StringBuilder();
            sb.AppendLine($"Verification found {results.Count} message(s): {errorCount} error(s), {warningCount} warning(s).");
            foreach (var result in results)
            {
                sb.AppendLine($"[{result.Type}] {result.Message}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Applies only the properties present in the arguments; absent or null values are left
        /// alone. The reply lists the names of the properties that were supplied.
        /// </summary>
        private string ExecuteUpdateQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var question = FindQuestion(name);
            if (question == null)
            {
                return $"Question '{name}' not found.";
            }

            var changedProperties = new List<string>();

            var questionText = args.Value<string>("questionText");
            if (questionText != null)
            {
                // SetQuestionText handles how the text is stored for each question type.
                SetQuestionText(question, questionText);
                changedProperties.Add("questionText");
            }

            var required = args.Value<bool?>("required");
            if (required != null)
            {
                // Only these question types take the value. For other types nothing is set, but
                // "required" is still added to the reply below.
                switch (question)
                {
                    case SelectQuestion select: select.RequireResponse = required.Value; break;
                    case OpenEndQuestion open: open.Required = required.Value; break;
                    case NumericQuestion numeric: numeric.RequireResponse = required.Value; break;
                    case ConstantSumQuestion constantSum: constantSum.RequireResponse = required.Value; break;
                    case RankingQuestion ranking: ranking.RequireResponse = required.Value; break;
                    case SemanticDiffQuestion semanticDiff: semanticDiff.RequireResponse = required.Value; break;
                }
                changedProperties.Add("required");
            }

            var randomize = args.Value<bool?>("randomize");
            if (randomize != null)
            {
                // Randomization is applied only to select, ranking and constant-sum questions; for
                // other types the reply still lists "randomize".
                switch (question)
                {
                    case SelectQuestion select: select.RandomizeRespOpts = randomize.Value; break;
                    case RankingQuestion ranking: ranking.RandomizeRespOpts = randomize.Value; break;
                    case ConstantSumQuestion constantSum: constantSum.RandomizeRespOpts = randomize.Value; break;
                }
                changedProperties.Add("randomize");
            }

            return changedProperties.Count > 0
                ? $"Updated question '{name}': {string.Join(", ", changedProperties)}."
                : $"No properties to update on question '{name}'.";
        }

        /// <summary>
        /// Finds the first item whose name matches without regard to case, then moves it to
        /// toIndex. toIndex is clamped into range, and a missing toIndex reads as 0.
        /// </summary>
        private string ExecuteMoveQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var targetIndex = args.Value<int>("toIndex");

            var currentIndex = -1;
            for (var i = 0; i < _project.QuestionManager.Count; i++)
            {
                if (string.Equals(_project.QuestionManager[i].Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    currentIndex = i;
                    break;
                }
            }

            if (currentIndex == -1)
            {
                return $"Question '{name}' not found.";
            }

            // Clamped against the count before removal: with 5 items, toIndex 9 becomes 4 and -2
            // becomes 0.
            targetIndex = Math.Max(0, Math.Min(targetIndex, _project.QuestionManager.Count - 1));
            if (currentIndex == targetIndex)
            {
                return $"Question '{name}' is already at index {targetIndex}.";
            }

            var question = _project.QuestionManager[currentIndex];
            // The item is removed before it is inserted, so targetIndex refers to the shortened
            // list. Moving A in A,B,C,D to 2 gives B,C,A,D, leaving A at index 2. A target of
            // count-1 equals the new count, so the item is appended.
            _project.QuestionManager.RemoveAt(currentIndex, true);
            _project.QuestionManager.Insert(targetIndex, question);

            return $"Moved question '{name}' from index {currentIndex} to {targetIndex}.";
        }

        /// <summary>
        /// Deletes a question found by FindQuestion and frees its name so the name can be reused.
        /// </summary>
        private string ExecuteDeleteQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var question = FindQuestion(name);
            if (question == null)
            {
                return $"Question '{name}' not found.";
            }

            // The stored question's own name is released rather than the argument, so any
            // difference in case between the two does not matter.
            _project.NameManager.Remove(question.Name);
            _project.QuestionManager.Remove(question);
            return $"Deleted question '{name}'.";
        }

        /// <summary>
        /// First builds a case-insensitive map from each list name to the questions that use it.
        /// Then it writes one line for every list in the project, with a line under predefined
        /// lists for each item and its exclusive or other-specify flags.
        /// </summary>
        private string ExecuteListLists()
        {
            var usage = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var question in _project.QuestionManager)
            {
                // Only questions that implement IQListQuestion can use lists, so other questions
                // are skipped.
                if (question is IQListQuestion listQuestion)
                {
                    foreach (var listName in listQuestion.GetUsedLists())
                    {
                        if (!usage.TryGetValue(listName, out var users))
                        {
                            users = new List<string>();
                            usage[listName] = users;
                        }
                        users.Add(question.Name);
                    }
                }
            }

            var sb = new System.Text.StringBuilder();
            foreach (var list in _project.ListManager)
            {
                if (list is PredefinedList predefinedList)
                {
                    sb.Append($"- {predefinedList.Name} ({predefinedList.Count} items)");
                    if (usage.TryGetValue(predefinedList.Name, out var users))
                    {
                        sb.Append(" [used by: " + string.Join(", ", users) + "]");
                    }
                    sb.AppendLine();

                    foreach (var item in predefinedList)
                    {
                        var flags = "";
                        if (item.IsExclusive)
                        {
                            flags += " [exclusive]";
                        }
                        if (item.IsRespondentSpecify)
                        {
                            flags += " [other-specify]";
                        }
                        sb.AppendLine($"    {item.DisplayText}{flags}");
                    }
                }
                else
                {
                    // Any list that is not predefined is labelled as constructed; it shows no item
                    // count or users.
                    sb.AppendLine($"- {list.Name} (Constructed list)");
                }
            }

            // An empty builder means the ListManager held no lists.
            return sb.Length == 0 ? "No lists in the project." : sb.ToString();
        }

        /// <summary>
        /// Describes one list found by FindList. Predefined lists show zero-based indexed items
        /// with labels and flags; constructed lists show their parent and script; any other list
        /// type shows only its name.
        /// </summary>
        private string ExecuteGetList(JObject args)
        {
            var name = args.Value<string>("name");
            var list = FindList(name);
            if (list == null)
            {
                return $"List '{name}' not found.";
            }

            var sb = new System.Text.StringBuilder();
            sb.AppendLine($"Name: {list.Name}");
            if (list is PredefinedList predefinedList)
            {
                sb.AppendLine("Type: Predefined");
                sb.AppendLine($"Items ({predefinedList.Count}):");
                for (var i = 0; i < predefinedList.Count; i++)
                {
                    var item = predefinedList[i];
                    sb.Append($"  [{i}] {item.DisplayText}");
                    // A label is shown only when it is non-empty.
                    if (!string.IsNullOrEmpty(item.FriendlyLabel))
                    {
                        sb.Append($" (label: {item.FriendlyLabel})");
                    }
                    if (item.IsExclusive)
                    {
                        sb.Append(" [exclusive]");
                    }
                    if (item.IsRespondentSpecify)
                    {
                        sb.Append(" [other-specify]");
                    }
                    sb.AppendLine();
                }
            }
            else if (list is ConstructedList constructedList)
            {
                sb.AppendLine("Type: Constructed");
                sb.AppendLine("Parent: " + constructedList.Parent);
                sb.AppendLine("Script: " + constructedList.Script);
            }

            return sb.ToString();
        }
    }
}
