/*
 * Gives an AI assistant tool access to the open survey project. ExecuteTool turns one tool call
 * into a JSON argument object, sends it by tool name to a matching Execute* method, and returns
 * that method's plain-text reply. Every handler reports success or failure as a string rather than
 * throwing. The read handlers here look up questions through FindQuestion and GetQuestionText.
 * Each question-adding handler checks its names first, then builds import models and hands them to
 * RunImport along with an optional insert position. For select, constant sum and ranking
 * questions, a response list named after the question is imported in the same call.
 */
using System;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using Newtonsoft.Json.Linq;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    public partial class LighthouseAITools
    {
        /// <summary>
        /// Entry point for one tool call. Its reply is always a string the model can read: an
        /// unknown name gives "Unknown tool: &lt;name&gt;", and any exception raised inside, such
        /// as malformed argument JSON, a failed conversion in a handler, or an import failure, is
        /// caught and becomes "Error executing &lt;name&gt;: &lt;message&gt;".
        /// </summary>
        public string ExecuteTool(AIToolCall toolCall)
        {
            try
            {
                // A null or empty argument string becomes an empty object, so tools that take no
                // arguments can be called without any. Inside a handler, a missing key then reads
                // as null and falls back to that handler's default.
                var args = string.IsNullOrEmpty(toolCall.ArgumentsJson)
                    ? new JObject()
                    : JObject.Parse(toolCall.ArgumentsJson);

                // Names are matched exactly and case-sensitively. A new tool needs its own case
                // here, or it falls through to the "Unknown tool" reply.
                switch (toolCall.Name)
                {
                    // Read-only
                    case "list_questions":
                        return ExecuteListQuestions();
                    case "get_question":
                        return ExecuteGetQuestion(args);
                    case "get_question_definition":
                        return ExecuteGetQuestionDefinition(args);
                    // Question writes
                    case "add_select_question":
                        return ExecuteAddSelectQuestion(args);
                    case "add_open_end_question":
                        return ExecuteAddOpenEndQuestion(args);
                    case "add_numeric_question":
                        return ExecuteAddNumericQuestion(args);
                    case "add_constant_sum_question":
                        return ExecuteAddConstantSumQuestion(args);
                    case "add_ranking_question":
                        return ExecuteAddRankingQuestion(args);
                    case "add_grid_question":
                        return ExecuteAddGridQuestion(args);
                    case "add_semantic_differential_question":
                        return ExecuteAddSemanticDifferentialQuestion(args);
                    case "add_termination_question":
                        return ExecuteAddTerminationQuestion(args);
                    case "add_text_question":
                        return ExecuteAddTextQuestion(args);
                    case "add_page_break":
                        return ExecuteAddPageBreak(args);
                    case "delete_page_break":
                        return ExecuteDeletePageBreak(args);
                    case "paginate_survey":
                        return ExecutePaginateSurvey(args);
                    case "verify_survey":
                        return ExecuteVerifySurvey();
                    case "finalize_survey":
                        return ExecuteFinalizeSurvey();
                    case "generate_test_data":
                        return ExecuteGenerateTestData(args);
                    case "upload_to_hosting":
                        return ExecuteUploadToHosting(args);
                    case "add_free_format_question":
                        return ExecuteAddFreeFormatQuestion(args);
                    case "add_quota_question":
                        return ExecuteAddQuotaQuestion(args);
                    case "add_graphic":
                        return ExecuteAddGraphic(args);
                    case "list_graphics":
                        return ExecuteListGraphics();
                    case "update_question":
                        return ExecuteUpdateQuestion(args);
                    case "move_question":
                        return ExecuteMoveQuestion(args);
                    case "delete_question":
                        return ExecuteDeleteQuestion(args);
                    case "list_lists":
                        return ExecuteListLists();
                    case "get_list":
                        return ExecuteGetList(args);
                    case "add_list":
                        return ExecuteAddList(args);
                    case "update_list":
                        return ExecuteUpdateList(args);
                    case "delete_list":
                        return ExecuteDeleteList(args);
                    case "add_list_item":
                        return ExecuteAddListItem(args);
                    case "update_list_item":
                        return ExecuteUpdateListItem(args);
                    case "move_list_item":
                        return ExecuteMoveListItem(args);
                    case "delete_list_item":
                        return ExecuteDeleteListItem(args);
                    case "add_constructed_list":
                        return ExecuteAddConstructedList(args);
                    case "update_constructed_list":
                        return ExecuteUpdateConstructedList(args);
                    case "list_exercises":
                        return ExecuteListExercises();
                    case "add_conjoint_exercise":
                        return ExecuteAddConjointExercise(args);
                    case "add_maxdiff_exercise":
                        return ExecuteAddMaxDiffExercise(args);
                    case "delete_exercise":
                        return ExecuteDeleteExercise(args);
                    case "get_skips":
                        return ExecuteGetSkips(args);
                    case "add_skip":
                        return ExecuteAddSkip(args);
                    case "delete_skip":
                        return ExecuteDeleteSkip(args);
                    case "list_blocks":
                        return ExecuteListBlocks();
                    case "add_block":
                        return ExecuteAddBlock(args);
                    case "delete_block":
                        return ExecuteDeleteBlock(args);
                    case "list_loops":
                        return ExecuteListLoops();
                    case "add_loop":
                        return ExecuteAddLoop(args);
                    case "delete_loop":
                        return ExecuteDeleteLoop(args);
                    case "get_survey_settings":
                        return ExecuteGetSurveySettings();
                    case "update_survey_settings":
                        return ExecuteUpdateSurveySettings(args);
                    case "get_progress_bar_settings":
                        return ExecuteGetProgressBarSettings();
                    case "update_progress_bar_settings":
                        return ExecuteUpdateProgressBarSettings(args);
                    case "get_survey_access":
                        return ExecuteGetSurveyAccess();
                    case "update_survey_access":
                        return ExecuteUpdateSurveyAccess(args);
                    case "add_survey_access_field":
                        return ExecuteAddSurveyAccessField(args);
                    case "update_survey_access_field":
                        return ExecuteUpdateSurveyAccessField(args);
                    case "delete_survey_access_field":
                        return ExecuteDeleteSurveyAccessField(args);
                    case "get_version":
                        return ExecuteGetVersion();
                    case "get_project_info":
                        return ExecuteGetProjectInfo();
                    case "save_project":
                        return ExecuteSaveProject();
                    // The model gets this text as an ordinary result, not as an exception, so it
                    // can try again under a correct name.
                    default:
                        return "Unknown tool: " + toolCall.Name;
                }
            }
            catch (Exception ex)
            {
                return "Error executing " + toolCall.Name + ": " + ex.Message;
            }
        }

        /// <summary>
        /// Lists the questions in the order QuestionManager yields them, one line each. The
        /// bracketed number is a zero-based position, so the third question reads "[2] Q3
        /// (NumericQuestion): How many…". The part in parentheses is the runtime class name.
        /// </summary>
        private string ExecuteListQuestions()
        {
            var sb = new StringBuilder();
            int index = 0;
            foreach (IQuestion question in _project.QuestionManager)
            {
                sb.AppendLine(string.Format("[{0}] {1} ({2}): {3}",
                    index, question.Name, question.GetType().Name, GetQuestionText(question)));
                index++;
            }

            // An empty builder means the survey has no questions, so a readable message replaces
            // the empty string.
            return sb.Length != 0 ? sb.ToString() : "No questions in the survey.";
        }

        /// <summary>
        /// Describes one question by name. Every question gets name, runtime type and text. After
        /// that, the first matching type test adds a few type-specific fields. Types with no branch
        /// here get only the common lines.
        /// </summary>
        private string ExecuteGetQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            // A missing "name" argument reads as null, and the reply below then shows empty
            // quotes: "Question '' not found.".
            var question = FindQuestion(name);
            if (question == null)
                return "Question '" + name + "' not found.";

            var sb = new StringBuilder();
            sb.AppendLine("Name: " + question.Name);
            sb.AppendLine("Type: " + question.GetType().Name);
            sb.AppendLine("QuestionText: " + GetQuestionText(question));

            // Select, constant sum and ranking questions each report their response list and
            // randomize flag. Grids report row and column lists instead, and open-end, numeric and
            // semantic differential questions report only whether a response is required.
            if (question is SelectQuestion select)
            {
                sb.AppendLine(string.Format("SelectType: {0}", select.SelectType));
                sb.AppendLine("ListName: " + select.ListName);
                sb.AppendLine(string.Format("Randomize: {0}", select.RandomizeRespOpts));
                sb.AppendLine(string.Format("Required: {0}", select.RequireResponse));
            }
            else if (question is OpenEndQuestion openEnd)
            {
                sb.AppendLine(string.Format("Required: {0}", openEnd.Required));
            }
            else if (question is NumericQuestion numeric)
            {
                sb.AppendLine(string.Format("Required: {0}", numeric.RequireResponse));
            }
            else if (question is ConstantSumQuestion constantSum)
            {
                sb.AppendLine("ListName: " + constantSum.RespOptsListName);
                sb.AppendLine(string.Format("Randomize: {0}", constantSum.RandomizeRespOpts));
                sb.AppendLine(string.Format("Required: {0}", constantSum.RequireResponse));
            }
            else if (question is RankingQuestion ranking)
            {
                sb.AppendLine("ListName: " + ranking.RespOptsListName);
                sb.AppendLine(string.Format("Randomize: {0}", ranking.RandomizeRespOpts));
                sb.AppendLine(string.Format("Required: {0}", ranking.RequireResponse));
            }
            else if (question is GridQuestion grid)
            {
                sb.AppendLine("RowListName: " + grid.RowListName);
                sb.AppendLine("ColumnListName: " + grid.ColListName);
            }
            else if (question is SemanticDiffQuestion semanticDiff)
            {
                sb.AppendLine(string.Format("Required: {0}", semanticDiff.RequireResponse));
            }

            // A skip count appears only when skips exist, so a question with a null or empty skip
            // collection gets no Skips line.
            if (question.Skips != null && question.Skips.Count > 0)
                sb.AppendLine(string.Format("Skips: {0}", question.Skips.Count));

            return sb.ToString();
        }

        /// <summary>
        /// Returns the text that GetQstObject produces for the survey engine. The model can use it
        /// to inspect exactly what a question turns into at runtime.
        /// </summary>
        private string ExecuteGetQuestionDefinition(JObject args)
        {
            var name = args.Value<string>("name");
            var question = FindQuestion(name);
            if (question == null)
                return "Question '" + name + "' not found.";

            // GetQstObject is only called when HasQstObject is true. Questions without one, and
            // those whose call returns null, both take the "generates no runtime definition"
            // reply.
            IQstItem qstItem = question.HasQstObject ? question.GetQstObject(_project) : null;
            if (qstItem == null)
                return "Question '" + question.Name + "' (" + question.GetType().Name + ") generates no runtime definition.";

            // GetText is given the key set read from QstWriter. The reply is a short heading line
            // followed by the raw definition text.
            return "Runtime definition of '" + question.Name + "' (" + question.GetType().Name
                + "), as generated for the survey engine:\n" + qstItem.GetText(QstWriter.ReadUnobfuscatedKeys());
        }

        /// <summary>
        /// Adds a select question and its response list in one import. For a name of "Q5", the list
        /// is named "Q5List", and its items come from the "items" argument.
        /// </summary>
        private string ExecuteAddSelectQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var listName = name + "List";
            // The ?? chain stops at the first error. The derived list name is checked only when
            // the question name itself passes, so the caller sees one problem at a time.
            var error = ValidateNewName(name, NameType.Question) ?? ValidateDerivedListNames(name, new[] { listName });
            if (error != null)
                return error;

            var list = BuildList(listName, args["items"]);
            // Input type parsing ignores case, and "RadioButton" is used when "type" is absent. If
            // TryParse fails on an unrecognised string, its result is ignored and inputType keeps
            // the enum's default value, so no error is reported.
            Enum.TryParse(args.Value<string>("type") ?? "RadioButton", true, out SelectQuestionInputTypeImportModel inputType);

            // Headers and footer are always empty. Randomize defaults to false and Required
            // defaults to true. Minimum and maximum stay null when not given, which leaves those
            // limits to whatever the importer does with null.
            var model = new SelectQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = "",
                QuestionText = args.Value<string>("questionText") ?? "",
                Footer = "",
                Type = inputType,
                List = new QListImportModel { Name = listName },
                Randomize = args.Value<bool?>("randomize") ?? false,
                Minimum = args.Value<int?>("minimum"),
                Maximum = args.Value<int?>("maximum"),
                Required = args.Value<bool?>("required") ?? true,
                Skips = new SkipImportModel[0]
            };

            // A null insertAt is passed through unchanged, so where the question lands is then up
            // to RunImport.
            RunImport(new QListImportModel[] { list }, new SurveyItemImportModel[] { model }, args.Value<int?>("insertAt"));
            // The option count comes from the list that BuildList built, not from the raw "items"
            // argument.
            return string.Format("Added select question '{0}' with {1} response options.", name, list.Items.Length);
        }

        /// <summary>
        /// Adds an open-end question, which needs no response list. An empty list array is
        /// therefore passed to RunImport.
        /// </summary>
        private string ExecuteAddOpenEndQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var error = ValidateNewName(name, NameType.Question);
            if (error != null)
                return error;

            // MultipleLines is left nullable rather than given a default, so an absent value
            // reaches the import model as null. Minimum and maximum are integers here.
            var model = new OpenEndQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = "",
                QuestionText = args.Value<string>("questionText") ?? "",
                Footer = "",
                MultipleLines = args.Value<bool?>("multipleLines"),
                Minimum = args.Value<int?>("minimum"),
                Maximum = args.Value<int?>("maximum"),
                Required = args.Value<bool?>("required") ?? true,
                Skips = new SkipImportModel[0]
            };

            RunImport(new QListImportModel[0], new SurveyItemImportModel[] { model }, args.Value<int?>("insertAt"));
            return "Added open-end question '" + name + "'.";
        }

        /// <summary>
        /// Adds a numeric question. Unlike the integer limits used by the other question types,
        /// minimum, maximum and the "don't know" value are read as doubles, so fractional bounds
        /// such as 0.5 are kept.
        /// </summary>
        private string ExecuteAddNumericQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var error = ValidateNewName(name, NameType.Question);
            if (error != null)
                return error;

            // AllowDecimals defaults to false, so a question built with no arguments accepts whole
            // numbers only, as far as the importer enforces it. DontKnow stays null unless it is
            // given.
            var model = new NumericQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = "",
                QuestionText = args.Value<string>("questionText") ?? "",
                Footer = "",
                Minimum = args.Value<double?>("minimum"),
                Maximum = args.Value<double?>("maximum"),
                AllowDecimals = args.Value<bool?>("allowDecimals") ?? false,
                DontKnow = args.Value<double?>("dontKnow"),
                Required = args.Value<bool?>("required") ?? true,
                Skips = new SkipImportModel[0]
            };

            RunImport(new QListImportModel[0], new SurveyItemImportModel[] { model }, args.Value<int?>("insertAt"));
            return "Added numeric question '" + name + "'.";
        }

        /// <summary>
        /// Adds a constant sum question and its list, following the same pattern as select
        /// questions. For a name of "Budget", the derived list is "BudgetList".
        /// </summary>
        private string ExecuteAddConstantSumQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var listName = name + "List";
            var error = ValidateNewName(name, NameType.Question) ?? ValidateDerivedListNames(name, new[] { listName });
            if (error != null)
                return error;

            var list = BuildList(listName, args["items"]);

            // Total is nullable and has no default. A call without "total" leaves the required sum
            // for the importer to decide.
            var model = new ConstantSumQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = "",
                QuestionText = args.Value<string>("questionText") ?? "",
                Footer = "",
                List = new QListImportModel { Name = listName },
                Randomize = args.Value<bool?>("randomize") ?? false,
                Total = args.Value<double?>("total"),
                AllowDecimals = args.Value<bool?>("allowDecimals") ?? false,
                Required = args.Value<bool?>("required") ?? true,
                Skips = new SkipImportModel[0]
            };

            // The list and the question are imported together, because the question refers to the
            // list only by name.
            RunImport(new QListImportModel[] { list }, new SurveyItemImportModel[] { model }, args.Value<int?>("insertAt"));
            return string.Format("Added constant sum question '{0}' with {1} items.", name, list.Items.Length);
        }

        /// <summary>
        /// Adds a ranking question and its list, following the same naming and validation steps as
        /// select questions.
        /// </summary>
        private string ExecuteAddRankingQuestion(JObject args)
        {
            var name = args.Value<string>("name");
            var listName = name + "List";
            var error = ValidateNewName(name, NameType.Question) ?? ValidateDerivedListNames(name, new[] { listName });
            if (error != null)
                return error;

            var list = BuildList(listName, args["items"]);
            // The input type defaults to "DragToContainer" and is parsed ignoring case. An
            // unparseable value leaves the enum's default without reporting an error.
            Enum.TryParse(args.Value<string>("type") ?? "DragToContainer", true, out RankingQuestionInputTypeImportModel inputType);

            // Partial, minimum and maximum are nullable integers passed through unchanged.
            // Randomize defaults to false and Required to true, as in the other adding handlers.
            var model = new RankingQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = "",
                QuestionText = args.Value<string>("questionText") ?? "",
                Footer = "",
                Type = inputType,
                List = new QListImportModel { Name = listName },
                Randomize = args.Value<bool?>("randomize") ?? false,
                Partial = args.Value<int?>("partial"),
                Minimum = args.Value<int?>("minimum"),
                Maximum = args.Value<int?>("maximum"),
                Required = args.Value<bool?>("required") ?? true,
                Skips = new SkipImportModel[0]
            };

            // A null insertAt is passed to RunImport as is, the same as in the other adding
            // handlers.
            RunImport(new QListImportModel[] { list }, new SurveyItemImportModel[] { model }, args.Value<int?>("insertAt"));
            // The item count is read from the built list, so it matches what was actually
            // imported.
            return string.Format("Added ranking question '{0}' with {1} items.", name, list.Items.Length);
        }
    }
}
