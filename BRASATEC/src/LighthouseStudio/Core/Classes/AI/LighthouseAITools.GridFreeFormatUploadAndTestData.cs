/*
 * Implements tool commands that add grid, semantic differential, termination and free format
 * questions, upload the project to its hosted survey, and generate local test data. Each command
 * reads its arguments from a JObject, checks them, and returns a plain-text result; rejected input
 * comes back as a message rather than an exception. The three import-based question commands build
 * import models and pass lists and question together to RunImport. Free format questions are built
 * as project objects and placed through InsertQuestion, which clamps the position and broadcasts a
 * QuestionAddedEvent. Upload and test-data generation both stop while StudyVerify reports errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    public partial class LighthouseAITools
    {
        /// <summary>
        /// Builds a grid question whose rows and columns come from two predefined lists, importing
        /// lists and question together so the question's list references resolve in one step.
        /// </summary>
        private string ExecuteAddGridQuestion(JObject args)
        {
            string name = args.Value<string>("name");
            // The rows and columns are named lists derived deterministically from the question
            // name - never accepted as input.
            string rowListName = name + "Rows";
            string columnListName = name + "Cols";
            // A null from ValidateNewName means the name passed, so ?? only checks the derived
            // list names once the question name is acceptable; for name Q5 those are Q5Rows and
            // Q5Cols, and nothing is built or imported if either check fails.
            string error = ValidateNewName(name, NameType.Question) ?? ValidateDerivedListNames(name, rowListName, columnListName);
            if (error != null)
            {
                return error;
            }
            PredefinedQListImportModel rowListModel = BuildList(rowListName, args["rowItems"]);
            PredefinedQListImportModel columnListModel = BuildList(columnListName, args["columnItems"]);
            // Parsing ignores case; the fallback name only applies when the argument is absent,
            // while text that names no member leaves the out value at the enum's zero value.
            Enum.TryParse(args.Value<string>("type") ?? "RadioButton", true, out GridQuestionInputTypeImportModel inputType);
            Enum.TryParse(args.Value<string>("direction") ?? "Rows", true, out GridQuestionDirectionImportModel direction);
            // The supplied text goes into Header2 while QuestionText stays empty; Required
            // defaults to true, both randomizations default to false, and numeric limits stay null
            // when not given.
            var question = new GridQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = args.Value<string>("questionText") ?? "",
                QuestionText = "",
                Footer = "",
                Type = inputType,
                Direction = direction,
                RowList = rowListModel,
                ColumnList = columnListModel,
                RandomizeRows = args.Value<bool?>("randomizeRows") ?? false,
                RandomizeColumns = args.Value<bool?>("randomizeColumns") ?? false,
                Minimum = args.Value<double?>("minimum"),
                Maximum = args.Value<double?>("maximum"),
                DontKnow = args.Value<double?>("dontKnow"),
                AllowDecimals = args.Value<bool?>("allowDecimals"),
                MultipleLines = args.Value<bool?>("multipleLines"),
                Required = args.Value<bool?>("required") ?? true,
                Skips = Array.Empty<SkipImportModel>()
            };
            // Both lists go into the same RunImport call as the question, together with the
            // optional insert position.
            RunImport(new QListImportModel[] { rowListModel, columnListModel }, new SurveyItemImportModel[] { question }, args.Value<int?>("insertAt"));
            // The counts come from the built lists, so they reflect what BuildList produced from
            // rowItems and columnItems.
            return $"Added grid question '{name}' ({rowListModel.Items.Length} rows x {columnListModel.Items.Length} columns).";
        }

        /// <summary>
        /// Builds a semantic differential question with left and right side lists, plus a scale
        /// list only when scaleItems is supplied.
        /// </summary>
        private string ExecuteAddSemanticDifferentialQuestion(JObject args)
        {
            string name = args.Value<string>("name");
            string leftListName = name + "Left";
            string rightListName = name + "Right";
            // A null scale list name is what marks the scale list as absent for the validation and
            // import steps below.
            string scaleListName = args["scaleItems"] != null ? name + "Scale" : null;
            var derivedListNames = new List<string> { leftListName, rightListName };
            if (scaleListName != null)
            {
                derivedListNames.Add(scaleListName);
            }
            // All derived names are checked together, so for name SD1 with scale items, SD1Left,
            // SD1Right and SD1Scale must all be free before any list is built.
            string error = ValidateNewName(name, NameType.Question) ?? ValidateDerivedListNames(name, derivedListNames.ToArray());
            if (error != null)
            {
                return error;
            }
            PredefinedQListImportModel leftListModel = BuildList(leftListName, args["leftSideItems"]);
            PredefinedQListImportModel rightListModel = BuildList(rightListName, args["rightSideItems"]);
            var listModels = new List<QListImportModel> { leftListModel, rightListModel };
            Enum.TryParse(args.Value<string>("type") ?? "Slider", true, out SemanticDifferentialQuestionInputTypeImportModel inputType);
            // Here randomizeColumns is an enum name given as text, unlike the grid's boolean;
            // without it the value is None.
            Enum.TryParse(args.Value<string>("randomizeColumns") ?? "None", true, out SemanticDifferentialQuestionColumnRandomizationImportModel columnRandomization);
            // The question refers to its side lists through stubs that carry only a name; the full
            // predefined lists travel in listModels to the same RunImport call.
            var question = new SemanticDifferentialQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = args.Value<string>("questionText") ?? "",
                QuestionText = "",
                Footer = "",
                Type = inputType,
                LeftSideList = new QListImportModel { Name = leftListName },
                RightSideList = new QListImportModel { Name = rightListName },
                Left = args.Value<int?>("left"),
                Right = args.Value<int?>("right"),
                RandomizeRows = args.Value<bool?>("randomizeRows") ?? false,
                RandomizeColumns = columnRandomization,
                Required = args.Value<bool?>("required") ?? true,
                Skips = Array.Empty<SkipImportModel>()
            };
            // The scale list and its name-only stub are added after construction, and only when
            // the scale name was derived from scaleItems.
            if (scaleListName != null)
            {
                PredefinedQListImportModel scaleListModel = BuildList(scaleListName, args["scaleItems"]);
                listModels.Add(scaleListModel);
                question.ScaleList = new QListImportModel { Name = scaleListName };
            }
            RunImport(listModels.ToArray(), new SurveyItemImportModel[] { question }, args.Value<int?>("insertAt"));
            // The row count reported is the number of left-side items.
            return $"Added semantic differential question '{name}' with {leftListModel.Items.Length} rows.";
        }

        /// <summary>
        /// Adds a termination question; unlike the other commands it stores the supplied text in
        /// QuestionText, leaves Qualified null when absent, and imports no lists.
        /// </summary>
        private string ExecuteAddTerminationQuestion(JObject args)
        {
            string name = args.Value<string>("name");
            string error = ValidateNewName(name, NameType.Question);
            if (error != null)
            {
                return error;
            }
            var question = new TerminationQuestionImportModel
            {
                Name = name,
                Header1 = "",
                Header2 = "",
                QuestionText = args.Value<string>("questionText") ?? "",
                Footer = "",
                Qualified = args.Value<bool?>("qualified"),
                Url = args.Value<string>("url") ?? "",
                Skips = Array.Empty<SkipImportModel>()
            };
            RunImport(Array.Empty<QListImportModel>(), new SurveyItemImportModel[] { question }, args.Value<int?>("insertAt"));
            return $"Added termination question '{name}'.";
        }

        /// <summary>
        /// Clamps the position into 0..Count, so with 5 questions insertAt 9 becomes 5 (append),
        /// insertAt -3 becomes 0, and a missing insertAt appends.
        /// </summary>
        private void InsertQuestion(IQuestion question, QuestionType questionType, int? insertAt)
        {
            int index = Math.Max(0, Math.Min(insertAt ?? _project.QuestionManager.Count, _project.QuestionManager.Count));
            _project.QuestionManager.Insert(index, question);
            // The added event is broadcast only after the question is already in the question
            // manager.
            _project.BroadcastMessage(new QuestionAddedEvent { Name = question.Name, QuestionType = questionType });
        }

        /// <summary>
        /// Builds a free format question directly as a project object: validates the name, HTML and
        /// variables, attaches each variable under its prefixed name, then inserts the question and
        /// warns about variables the HTML never mentions.
        /// </summary>
        private string ExecuteAddFreeFormatQuestion(JObject args)
        {
            string questionName = args.Value<string>("name");
            string nameError = ValidateNewName(questionName, NameType.Question);
            if (nameError != null)
            {
                return nameError;
            }
            string html = args.Value<string>("html");
            if (String.IsNullOrWhiteSpace(html))
            {
                return "The html argument is required; it is the body of a free format question.";
            }
            // Rejects both a missing or non-array variables argument and an empty array.
            if (!(args["variables"] is JArray variables) || variables.Count == 0)
            {
                return "At least one variable is required; without variables a free format question stores no data (use add_text_question for display-only content).";
            }

            var question = new FreeFormatQuestion
            {
                Name = questionName,
                UserHTML = html
            };
            // The optional question text goes into the Header2 text object, matching where the
            // import-based commands put it.
            question.Header2Text.Text = args.Value<string>("questionText") ?? "";

            var variableNames = new List<string>();
            foreach (JToken variableToken in variables)
            {
                string variableName = variableToken.Value<string>("name") ?? "";
                // A missing name becomes an empty string and fails this pattern, so every variable
                // needs a letter-first alphanumeric name.
                if (!Regex.IsMatch(variableName, @"^[A-Za-z][A-Za-z0-9]*$"))
                {
                    return $"'{variableName}' is not a valid variable name. Variable names must contain only letters and numbers and start with a letter; the question-name prefix is added automatically.";
                }
                // For question Q1 and variable age the full name is Q1_age; the duplicate check
                // ignores case, so a later Age is rejected.
                string fullName = questionName + "_" + variableName;
                if (variableNames.Contains(fullName, StringComparer.OrdinalIgnoreCase))
                {
                    return $"The variable name '{variableName}' is used twice; variable names must be unique within the question.";
                }
                // CreateFreeFormatVariable signals failure with null and a message; returning here
                // abandons the question, which has not been inserted yet.
                IFreeFormatVariable variable = CreateFreeFormatVariable(variableToken, out string variableError);
                if (variable == null)
                {
                    return variableError;
                }
                // The full prefixed name is assigned after creation and replaces whatever name the
                // created variable carried.
                variable.Name = fullName;
                question.InsertVariable(question.VariableCount, variable);
                variableNames.Add(fullName);
            }

            // A case-insensitive substring search of the HTML; missing variables produce only a
            // warning and do not stop the insertion.
            var missingFromHtml = variableNames.Where(fullName => html.IndexOf(fullName, StringComparison.OrdinalIgnoreCase) < 0).ToList();
            InsertQuestion(question, QuestionType.FreeFormat, args.Value<int?>("insertAt"));
            string addedResult = $"Added free format question '{questionName}' with variable(s): " + String.Join(", ", variableNames) + ". Each variable needs a form input in the HTML whose name attribute is the full variable name.";
            if (missingFromHtml.Count > 0)
            {
                addedResult += " WARNING: the HTML does not mention " + String.Join(", ", missingFromHtml) + "; those variables will collect no data until an input is added.";
            }
            return addedResult;
        }

        /// <summary>
        /// Uploads a fresh package of the project to the one hosted survey linked to it, after
        /// explicit confirmation, a usable project id, a clean verification and a deployment status
        /// that accepts uploads.
        /// </summary>
        private string ExecuteUploadToHosting(JObject args)
        {
            bool? confirmed = args.Value<bool?>("confirm");
            if (!confirmed.GetValueOrDefault())
            {
                return "Not uploaded. Replacing the deployed survey files affects live respondents; pass confirm=true once the user has approved it.";
            }
            // The id must parse as a Guid and be non-empty, because hosted surveys are matched to
            // the project by this value.
            if (!Guid.TryParse(_project.ProjectId, out Guid projectId) || projectId == Guid.Empty)
            {
                return "This project has no usable project id, so its hosted survey cannot be identified.";
            }

            // Only results of type Error block the upload; other result types are ignored here.
            List<ErrorQueryResult> blockingErrors = _project.StudyVerify(null, CancellationToken.None, true).Where(r => r.Type == ErrorQueryResultType.Error).ToList();
            if (blockingErrors.Count > 0)
            {
                return "The survey has verification errors; fix them before uploading:\n" + string.Join("\n", blockingErrors.Select(e => e.Message));
            }

            // An injected client is used when present; otherwise the factory supplies one.
            IHostedSurveysApiClient client = _hostedSurveysClient ?? HostedSurveysApiClientFactory.Create();
            try
            {
                // GetAwaiter().GetResult() blocks and rethrows the original exception rather than
                // an AggregateException, so the HostedSurveysApiException catch below still
                // matches.
                HostedSurveyListModel surveys = client.GetAllAsync().GetAwaiter().GetResult();
                // Both owned and collaborated surveys count as linked when their project id equals
                // this project's.
                List<HostedSurveyListItemModel> linked = surveys.OwnedSurveys.Concat(surveys.CollaboratedSurveys)
                    .Where(survey => survey.LighthouseProjectId == projectId)
                    .ToList();
                string requestedName = args.Value<string>("surveyName");
                if (!String.IsNullOrEmpty(requestedName))
                {
                    // The name filter is an exact, case-sensitive comparison.
                    linked = linked.Where(survey => survey.HostedSurveyName == requestedName).ToList();
                }
                if (linked.Count == 0)
                {
                    return String.IsNullOrEmpty(requestedName)
                        ? "This project has not been published to Sawtooth Hosting. Publish it once from the Publishing Manager first; creating a hosted survey is not something this tool does."
                        : "No hosted survey named '" + requestedName + "' came from this project.";
                }
                if (linked.Count > 1)
                {
                    return "Several hosted surveys came from this project; pass surveyName to pick one:\n"
                        + string.Join("\n", linked.Select(survey => $"- {survey.HostedSurveyName} ({survey.Status})"));
                }
                HostedSurveyListItemModel hostedSurvey = linked[0];

                if (hostedSurvey.Status == HostedSurveyDeploymentStatus.DeployFailed)
                {
                    return "Hosted survey '" + hostedSurvey.HostedSurveyName + "' failed to deploy and cannot take an upload. Delete it and publish the project again.";
                }
                // Only NotDeployed and Live accept an upload; any other status means a deployment
                // is in progress or otherwise unavailable.
                if (hostedSurvey.Status != HostedSurveyDeploymentStatus.NotDeployed && hostedSurvey.Status != HostedSurveyDeploymentStatus.Live)
                {
                    return $"Hosted survey '{hostedSurvey.HostedSurveyName}' is currently {hostedSurvey.Status}; uploading is only possible while it is NotDeployed or Live. Try again once the current deployment finishes.";
                }

                IHostedSurveyPackager packager = _hostedSurveyPackager ?? new HostedSurveyPackager();
                // Both using blocks dispose the package and its stream once the upload finishes or
                // throws.
                using (HostedSurveyPackage package = packager.CreateAsync(_project).GetAwaiter().GetResult())
                using (Stream contents = package.OpenRead())
                {
                    client.UploadAsync(hostedSurvey.Id, contents, package.FileName).GetAwaiter().GetResult();
                    // The message depends on the status read before the upload.
                    string deployment = hostedSurvey.Status == HostedSurveyDeploymentStatus.NotDeployed
                        ? "The survey goes live once the server finishes deploying."
                        : "The survey stays live and is now serving the new files.";
                    // Integer division truncates, so 1,500,000 bytes reports 1464 KB and a package
                    // under 1024 bytes reports 0 KB.
                    return $"Uploaded {package.SizeInBytes / 1024} KB to hosted survey '{hostedSurvey.HostedSurveyName}'. {deployment}\n"
                        + "Respondent link: " + HostedSurveyUrls.RespondentUrl(hostedSurvey.Id) + "\n"
                        + "Test link: " + HostedSurveyUrls.TestUrl(hostedSurvey.Id, _project.GetProjectLabel(), _project.ProjectId);
                }
            }
            catch (HostedSurveysApiException ex)
            {
                // Only this exception type becomes a message; any other exception propagates to
                // the caller.
                return "Sawtooth Hosting refused the request: " + ex.Message;
            }
        }

        /// <summary>
        /// Runs the data generator against the local test study using the project's saved settings
        /// with this call's counts and rates overlaid, and returns a summary plus the event log.
        /// </summary>
        private string ExecuteGenerateTestData(JObject args)
        {
            int respondents = args.Value<int?>("numRespondents") ?? 10;
            if (respondents < 1 || respondents > 1000)
            {
                return "numRespondents must be between 1 and 1000.";
            }
            int answerRate = args.Value<int?>("answerRate") ?? 70;
            if (answerRate < 1 || answerRate > 100)
            {
                return "answerRate must be between 1 and 100.";
            }
            int completionRate = args.Value<int?>("completionRate") ?? 100;
            // Unlike answerRate, a completion rate of 0 is accepted.
            if (completionRate < 0 || completionRate > 100)
            {
                return "completionRate must be between 0 and 100.";
            }
            string startQuestion = args.Value<string>("startQuestion");
            // The start question is looked up only when given, so an empty name means no start
            // question.
            if (!String.IsNullOrEmpty(startQuestion) && FindQuestion(startQuestion) == null)
            {
                return "Start question '" + startQuestion + "' not found.";
            }

            List<ErrorQueryResult> blockingErrors = _project.StudyVerify(null, CancellationToken.None, true).Where(r => r.Type == ErrorQueryResultType.Error).ToList();
            if (blockingErrors.Count > 0)
            {
                return "The survey has verification errors; fix them before generating test data:\n" + string.Join("\n", blockingErrors.Select(e => e.Message));
            }

            // Clone the project's configured DataGeneratorSettings and overlay this call over them,
            // leaving every other setting at the user's own configuration.
            DataGeneratorSettings settings = _project.DataGeneratorSettings.Clone();
            settings.TotalRespondents = respondents;
            settings.AnswerRate = answerRate;
            settings.CompletionRate = completionRate;
            // The start question is used only when a name was given; otherwise it is stored as an
            // empty string.
            settings.UseStartQuestion = !String.IsNullOrEmpty(startQuestion);
            settings.StartQuestion = startQuestion ?? String.Empty;
            // Always the local Test Survey, never the deployed survey.
            settings.UseBrowser = false;
            settings.UseDefinedValues = false;
            settings.Url = String.Empty;

            // The test study folder is prepared before the engine is constructed and run.
            ProjectTestExtensions.PrepareTestStudyFolderForDataGenerator(_project, null, CancellationToken.None);

            // The field logic gets an empty map, so no per-field values are supplied to the
            // generator.
            var engine = new DataGeneratorEngine(_project, settings, new DataGeneratorFieldLogic(new Dictionary<string, List<string>>()));
            engine.Run(null, CancellationToken.None);

            var summary = new StringBuilder();
            // Both messages state the requested count, not a count measured from the generated
            // data.
            summary.AppendLine(engine.ContainsErrors
                ? $"Test data generation hit errors (requested {respondents} respondent(s)); see the event log below."
                : $"Generated {respondents} respondent(s) into the project's local Test Survey data.");
            string log = engine.EventLog.Trim();
            // Keep only the tail of a big log.
            const int maxLogCharacters = 4000;
            // For a 10,000-character log the substring starts at 6,000, keeping the last 4,000
            // characters; an empty log adds nothing.
            if (log.Length > maxLogCharacters)
            {
                summary.AppendLine($"Event log (last {maxLogCharacters} of {log.Length} characters):");
                summary.Append(log.Substring(log.Length - maxLogCharacters));
            }
            else if (log.Length > 0)
            {
                summary.AppendLine("Event log:");
                summary.Append(log);
            }
            return summary.ToString();
        }
    }
}
