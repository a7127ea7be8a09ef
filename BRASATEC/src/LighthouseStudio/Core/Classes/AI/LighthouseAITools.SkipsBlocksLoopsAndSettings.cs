/*
 * Implements the survey-editing tools that the Lighthouse AI chat can call. The tools add and
 * delete skips on a question, list, add and delete randomized block sets and loops, and read or
 * update the survey, progress bar and questionnaire access settings. Each handler reads its
 * arguments from a parsed JObject, finds or changes objects reached through the shared _project,
 * and returns a plain text message for the model. Expected failures such as an unknown name, a bad
 * index or invalid logic come back as returned text, not as exceptions. The delete tools take the
 * zero-based indexes printed by the list tools, and those indexes shift after every delete, so
 * callers should list again before deleting a second time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using Action = System.Action;
using System.Text;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    /// <summary>
    /// Pure data-layer tool execution for the in-app Lighthouse AI chat. Each
    /// Execute* method corresponds to one <see cref="LighthouseAITool"/> and
    /// returns a text string fed back to the model as the tool result.
    /// </summary>
    public partial class LighthouseAITools
    {
        #region Tool: add/delete a skip (AddSkip)

        /// <summary>
        /// Checks the question first, then turns the skipType and skipToType strings into enum
        /// values and builds the Skip. Logic is validated before the question is touched, so
        /// rejected logic leaves the question's skip list unchanged.
        /// </summary>
        private string ExecuteAddSkip(JObject args)
        {
            string questionName = args.Value<string>("questionName");
            IQuestion question = FindQuestion(questionName);
            if (question == null)
            {
                return $"Question '{questionName}' not found.";
            }

            // A missing skipType defaults to a post-skip. Any text other than "PreSkip" (in any
            // letter case) also becomes POST_SKIP, so "pre" or a typo gives a post-skip rather
            // than an error.
            string skipTypeText = args.Value<string>("skipType") ?? "PostSkip";
            SkipType skipType = skipTypeText.Equals("PreSkip", StringComparison.OrdinalIgnoreCase)
                ? SkipType.PRE_SKIP
                : SkipType.POST_SKIP;

            SkipToType skipToType;
            // The value is lowercased before matching, so "EndOfLoop" becomes "endofloop" and maps
            // to END_OF_LOOP. A missing or unrecognized value, including "NamedQuestion" itself,
            // falls through to NAMED_QUESTION.
            switch ((args.Value<string>("skipToType") ?? "NamedQuestion").ToLowerInvariant())
            {
                case "nextquestion": skipToType = SkipToType.NEXT_QUESTION; break;
                case "endofblock": skipToType = SkipToType.END_OF_BLOCK; break;
                case "nextloopiteration": skipToType = SkipToType.NEXT_LOOP_ITERATION; break;
                case "endofloop": skipToType = SkipToType.END_OF_LOOP; break;
                default: skipToType = SkipToType.NAMED_QUESTION; break;
            }

            // SkipFrom takes the name from the found question rather than the raw argument.
            // SkipTo, Logic and Comment default to empty strings, and this method does not check
            // SkipTo against existing questions.
            Skip skip = new Skip
            {
                SkipType = skipType,
                SkipFrom = question.Name,
                SkipToType = skipToType,
                SkipTo = args.Value<string>("skipTo") ?? "",
                Logic = args.Value<string>("logic") ?? "",
                AlwaysSkip = args.Value<bool?>("alwaysSkip") ?? false,
                Comment = args.Value<string>("comment") ?? ""
            };

            // An always-skip bypasses validation entirely, so its Logic may be any text, including
            // empty.
            if (!skip.AlwaysSkip)
            {
                // The logic must parse as a boolean expression against the authoring symbol table.
                // If it reports one or more errors, they are joined into the reply and nothing is
                // added.
                ErrorQueryResultList errors = _project.VerifyBooleanExpression(skip.Logic, SymbolTableType.Authoring, string.Empty, true);
                if (errors.GetErrorCount() > 0)
                {
                    return "Invalid skip logic; skip not added. " + errors.AggregateMessages();
                }
            }

            // Creates the list on first use, so a question that has never had a skip can still
            // receive one.
            if (question.Skips == null)
            {
                question.Skips = new SkipList();
            }

            question.Skips.Add(skip);
            // The message shows the enum member name, for example "Added POST_SKIP to question
            // 'Q1'."
            return $"Added {skipType} to question '{questionName}'.";
        }

        /// <summary>
        /// Removes one skip by its zero-based position in the question's skip list. Later skips
        /// move down one place, so an index taken before this call is stale afterwards.
        /// </summary>
        private string ExecuteDeleteSkip(JObject args)
        {
            string questionName = args.Value<string>("questionName");
            IQuestion question = FindQuestion(questionName);
            if (question == null)
            {
                return $"Question '{questionName}' not found.";
            }

            int index = args.Value<int>("index");
            // The null test comes first in the condition, so Skips is never dereferenced when it
            // is null. The message uses ?. for the same reason and reports 0 skips in that case.
            // For example, with 2 skips, index 2 is rejected as "(question has 2 skips)".
            if (question.Skips == null || index < 0 || index >= question.Skips.Count)
            {
                return $"Skip index {index} is out of range (question has {question.Skips?.Count ?? 0} skips).";
            }

            question.Skips.RemoveAt(index);
            return $"Deleted skip [{index}] from question '{questionName}'.";
        }

        #endregion

        #region Tool: randomized block sets and loops

        /// <summary>
        /// Prints each block set with its bracketed index, which is the value ExecuteDeleteBlock
        /// expects. The blocks inside each set are printed indented, with their start and end
        /// question names.
        /// </summary>
        private string ExecuteListBlocks()
        {
            RandomizedBlockList blocks = _project.QuestionManager.RandomBlocks;
            if (blocks == null || blocks.Count == 0)
            {
                return "No randomized block sets in the survey.";
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < blocks.Count; i++)
            {
                RandomizedBlock block = blocks[i];
                // An empty or null ConstructedList prints as "(none)", so an unset list still
                // appears in the output.
                sb.AppendLine($"[{i}] Randomize: {block.Randomize}, ConstructedList: {(string.IsNullOrEmpty(block.ConstructedList) ? "(none)" : block.ConstructedList)}, Blocks: {block.Blocks.Count}");
                for (int j = 0; j < block.Blocks.Count; j++)
                {
                    RandomSequence sequence = block.Blocks[j];
                    sb.AppendLine($"    Block {j}: {sequence.Question1} -> {sequence.Question2}");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Randomization defaults to true and the constructed list defaults to empty. Each element
        /// of the "blocks" argument supplies startQuestion and endQuestion. A missing key becomes
        /// an empty string, and the question names are not checked here.
        /// </summary>
        private string ExecuteAddBlock(JObject args)
        {
            bool randomize = args.Value<bool?>("randomize") ?? true;
            string constructedList = args.Value<string>("constructedList") ?? "";

            RandomizedBlock block = new RandomizedBlock(_project)
            {
                Randomize = randomize,
                ConstructedList = constructedList
            };

            // If "blocks" is absent, the set is still added, with zero blocks.
            JToken blocksToken = args["blocks"];
            if (blocksToken != null)
            {
                foreach (JToken blockToken in blocksToken)
                {
                    block.Blocks.Add(new RandomSequence
                    {
                        Question1 = blockToken.Value<string>("startQuestion") ?? "",
                        Question2 = blockToken.Value<string>("endQuestion") ?? ""
                    });
                }
            }

            // The new set goes at the end, so its list index equals the number of sets that
            // existed before the call.
            _project.QuestionManager.RandomBlocks.Add(block);
            return $"Added randomized block set with {block.Blocks.Count} block(s).";
        }

        /// <summary>
        /// The index is the bracketed number printed by ExecuteListBlocks. Deleting shifts later
        /// sets down: removing [0] from three sets turns the old [2] into [1].
        /// </summary>
        private string ExecuteDeleteBlock(JObject args)
        {
            int index = args.Value<int>("index");
            RandomizedBlockList blocks = _project.QuestionManager.RandomBlocks;
            if (blocks == null || index < 0 || index >= blocks.Count)
            {
                // Uses ?. so that a null list reports 0 block sets instead of throwing.
                return $"Block set index {index} is out of range ({blocks?.Count ?? 0} block sets exist).";
            }

            blocks.RemoveAt(index);
            return $"Deleted randomized block set [{index}].";
        }

        /// <summary>
        /// Prints one line per loop with its index, name, list and anchor range.
        /// </summary>
        private string ExecuteListLoops()
        {
            LoopList loops = _project.QuestionManager.Loops;
            if (loops == null || loops.Count == 0)
            {
                return "No loops in the survey.";
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < loops.Count; i++)
            {
                Loop loop = loops[i];
                // An example line is "[0] L1: list=Brands, range=Q5 -> Q9", where the range runs
                // from AnchorQuestions.Question1 to Question2.
                sb.AppendLine($"[{i}] {loop.Name}: list={loop.ListName}, range={loop.AnchorQuestions.Question1} -> {loop.AnchorQuestions.Question2}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Validates the name first and only then builds and appends the loop. The list name and
        /// anchor questions are stored exactly as given and are not checked here.
        /// </summary>
        private string ExecuteAddLoop(JObject args)
        {
            string name = args.Value<string>("name");
            // Loop names share the project's name registry — validate before adding.
            string nameError = ValidateNewName(name, NameType.Loop);
            if (nameError != null)
            {
                return nameError;
            }

            string listName = args.Value<string>("listName");
            string startQuestion = args.Value<string>("startQuestion");
            string endQuestion = args.Value<string>("endQuestion");

            Loop loop = new Loop
            {
                Name = name,
                ListName = listName,
                AnchorQuestions = new RandomSequence { Question1 = startQuestion, Question2 = endQuestion }
            };

            // The loop is added before its name is registered, so both steps must run together to
            // keep the loop list and the name registry in step.
            _project.QuestionManager.Loops.Add(loop);

            // Register the name so other items can't collide with it afterwards.
            string registeredName;
            // The out value is not used, so the reply always echoes the requested name.
            _project.NameManager.TryAdd(name, NameType.Loop, out registeredName, true);

            return $"Added loop '{name}' over list '{listName}' from '{startQuestion}' to '{endQuestion}'.";
        }

        /// <summary>
        /// Finds the first loop whose name matches, ignoring case. Its name is removed from the
        /// registry before the loop itself is removed. The stored loop.Name is what gets
        /// unregistered, not the argument's casing.
        /// </summary>
        private string ExecuteDeleteLoop(JObject args)
        {
            string name = args.Value<string>("name");
            LoopList loops = _project.QuestionManager.Loops;
            // With a null loop list, ?. yields null and the method returns "not found", so
            // loops.Remove below is never reached with a null list.
            Loop loop = loops?.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
            if (loop == null)
            {
                return $"Loop '{name}' not found.";
            }

            _project.NameManager.Remove(loop.Name);
            loops.Remove(loop);
            return $"Deleted loop '{name}'.";
        }

        #endregion

        #region Tool: survey settings (get/update the survey-settings dialog's fields)

        /// <summary>
        /// Writes every survey setting grouped under bracketed section headings. Each key name
        /// matches the corresponding update argument except for the case of its first letter; for
        /// example, QuestionBackgroundColor is read from QuestBackgroundColor and set through
        /// "questionBackgroundColor".
        /// </summary>
        private string ExecuteGetSurveySettings()
        {
            FormatSettings settings = _project.FormatSettings;
            if (settings == null)
            {
                return "The project has no survey settings.";
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[Style]");
            sb.AppendLine($"SurveyStyle: {settings.SurveyStyle}");
            sb.AppendLine($"CustomStyle: {settings.CustomStyle}");
            // Color values go through FormatColor, which gives the same text form that the color
            // update arguments are compared against when the model echoes them back.
            sb.AppendLine($"SurveyColor: {FormatColor(settings.SurveyColor)}");
            sb.AppendLine($"Logo: {settings.Logo}");
            sb.AppendLine($"BrowserTitle: {settings.BrowserTitle}");
            sb.AppendLine("[Colors]");
            sb.AppendLine($"ScreenBackgroundColor: {FormatColor(settings.ScreenBackgroundColor)}");
            sb.AppendLine($"PageBackgroundColor: {FormatColor(settings.PageBackgroundColor)}");
            sb.AppendLine($"QuestionBackgroundColor: {FormatColor(settings.QuestBackgroundColor)}");
            sb.AppendLine($"AltColor1: {FormatColor(settings.AltColor1)}");
            sb.AppendLine($"AltColor2: {FormatColor(settings.AltColor2)}");
            sb.AppendLine("[Layout]");
            sb.AppendLine($"FontFace: {settings.FontFace}");
            sb.AppendLine($"PageWidth: {settings.PageWidth}");
            sb.AppendLine($"PageBorder: {settings.PageBorder}");
            sb.AppendLine($"PageAlign: {settings.PageAlign}");
            sb.AppendLine($"QuestionWidth: {settings.QuestWidth}");
            sb.AppendLine($"QuestionIndentWidth: {settings.QuestIndentWidth}");
            sb.AppendLine($"QuestionAlign: {settings.QuestAlign}");
            sb.AppendLine($"SpaceBetweenQuestions: {settings.SpaceBetweenQuestions}");
            sb.AppendLine("[Navigation]");
            sb.AppendLine($"NavButtonStyle: {settings.NavButtonStyle}");
            sb.AppendLine($"SubmitButtonText: {settings.SubmitButtonText}");
            sb.AppendLine($"UsePreviousButtonText: {settings.UsePreviousButtonText}");
            sb.AppendLine($"PreviousButtonText: {settings.PreviousButtonText}");
            sb.AppendLine($"SubmitButtonGraphic: {settings.SubmitButtonGraphic}");
            sb.AppendLine($"UsePreviousButtonGraphic: {settings.UsePreviousButtonGraphic}");
            sb.AppendLine($"PreviousButtonGraphic: {settings.PreviousButtonGraphic}");
            sb.AppendLine($"NavGraphicWidth: {settings.NavGraphicWidth}");
            sb.AppendLine($"NavGraphicHeight: {settings.NavGraphicHeight}");
            sb.AppendLine($"SubmitAlign: {settings.SubmitAlign}");
            sb.AppendLine("[Graphical Select]");
            sb.AppendLine($"UseGraphicalSelect: {settings.UseGraphicalSelect}");
            sb.AppendLine($"UseSelectionHighlight: {settings.UseSelectionHighlight}");
            sb.AppendLine($"SelectionHighlightColor: {settings.SelectionHighlightColor}");
            sb.AppendLine("[Global Content]");
            // The ?. prints an empty value when there is no header or footer object, instead of
            // throwing.
            sb.AppendLine($"PageHeader: {settings.PageHeader?.Text}");
            sb.AppendLine($"PageFooter: {settings.PageFooter?.Text}");
            sb.AppendLine($"HtmlHead: {settings.HtmlHead}");
            sb.AppendLine($"UseCustomHtmlDocType: {settings.UseCustomHtmlDocType}");
            sb.AppendLine($"CustomDocType: {settings.CustomDocType}");
            sb.AppendLine($"RemoveMetaTags: {settings.RemoveMetaTags}");
            sb.AppendLine("[Behavior]");
            sb.AppendLine($"AllowCommaAsDecimal: {settings.AllowCommaAsDecimal}");
            sb.AppendLine($"RequireModernBrowsers: {settings.RequireModernBrowsers}");
            sb.AppendLine($"DisableBrowserBackButton: {settings.DisableBrowserBackButton}");
            sb.AppendLine("[Privacy]");
            sb.AppendLine($"SaveUserAgent: {settings.SaveUserAgent}");
            sb.AppendLine($"SaveIpAddress: {settings.SaveIpAddress}");
            sb.AppendLine($"SaveTimePerPage: {settings.SaveTimePerPage}");
            sb.AppendLine($"TimeZoneId: {settings.TimeZoneId}");
            sb.AppendLine("[Security]");
            // An empty or missing security dictionary gets a note in place of an empty section.
            // Otherwise each pair prints as "key: value".
            if (settings.SecuritySettings == null || settings.SecuritySettings.Count == 0)
            {
                sb.AppendLine("(none set; survey defaults apply)");
            }
            else
            {
                foreach (System.Collections.Generic.KeyValuePair<string, string> setting in settings.SecuritySettings)
                {
                    sb.AppendLine($"{setting.Key}: {setting.Value}");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Sends each supported argument key to a setter lambda on the settings object. Enum and
        /// color helpers receive both the applied and ignored lists, while string and bool helpers
        /// receive only applied. FormatUpdateResult then turns both lists into the reply.
        /// </summary>
        private string ExecuteUpdateSurveySettings(JObject args)
        {
            FormatSettings settings = _project.FormatSettings;
            if (settings == null)
            {
                return "The project has no survey settings.";
            }

            // applied collects what was set and ignored collects rejection notes. Both lists feed
            // the final summary.
            List<string> applied = new List<string>();
            List<string> ignored = new List<string>();

            // Style.
            ApplyEnum(args, "surveyStyle", (SurveyStyle v) => settings.SurveyStyle = v, applied, ignored);
            ApplyString(args, "customStyle", v => settings.CustomStyle = v, applied);
            ApplyColor(args, "surveyColor", v => settings.SurveyColor = v, applied, ignored);
            ApplyString(args, "logo", v => settings.Logo = v, applied);
            ApplyString(args, "browserTitle", v => settings.BrowserTitle = v, applied);

            // Colors.
            ApplyColor(args, "screenBackgroundColor", v => settings.ScreenBackgroundColor = v, applied, ignored);
            ApplyColor(args, "pageBackgroundColor", v => settings.PageBackgroundColor = v, applied, ignored);
            ApplyColor(args, "questionBackgroundColor", v => settings.QuestBackgroundColor = v, applied, ignored);
            ApplyColor(args, "altColor1", v => settings.AltColor1 = v, applied, ignored);
            ApplyColor(args, "altColor2", v => settings.AltColor2 = v, applied, ignored);

            // Layout.
            ApplyString(args, "fontFace", v => settings.FontFace = v, applied);
            ApplyString(args, "pageWidth", v => settings.PageWidth = v, applied);
            ApplyString(args, "pageBorder", v => settings.PageBorder = v, applied);
            ApplyEnum(args, "pageAlign", (ElementAlignment v) => settings.PageAlign = v, applied, ignored);
            ApplyString(args, "questionWidth", v => settings.QuestWidth = v, applied);
            ApplyString(args, "questionIndentWidth", v => settings.QuestIndentWidth = v, applied);
            ApplyEnum(args, "questionAlign", (ElementAlignment v) => settings.QuestAlign = v, applied, ignored);
            ApplyString(args, "spaceBetweenQuestions", v => settings.SpaceBetweenQuestions = v, applied);

            // Navigation.
            ApplyEnum(args, "navButtonStyle", (SurveySubmitButtonStyle v) => settings.NavButtonStyle = v, applied, ignored);
            ApplyString(args, "submitButtonText", v => settings.SubmitButtonText = v, applied);
            ApplyBool(args, "usePreviousButtonText", v => settings.UsePreviousButtonText = v, applied);
            ApplyString(args, "previousButtonText", v => settings.PreviousButtonText = v, applied);
            ApplyString(args, "submitButtonGraphic", v => settings.SubmitButtonGraphic = v, applied);
            ApplyBool(args, "usePreviousButtonGraphic", v => settings.UsePreviousButtonGraphic = v, applied);
            ApplyString(args, "previousButtonGraphic", v => settings.PreviousButtonGraphic = v, applied);
            ApplyString(args, "navGraphicWidth", v => settings.NavGraphicWidth = v, applied);
            ApplyString(args, "navGraphicHeight", v => settings.NavGraphicHeight = v, applied);
            ApplyEnum(args, "submitAlign", (ElementAlignment v) => settings.SubmitAlign = v, applied, ignored);

            // Graphical Select.
            ApplyBool(args, "useGraphicalSelect", v => settings.UseGraphicalSelect = v, applied);
            ApplyBool(args, "useSelectionHighlight", v => settings.UseSelectionHighlight = v, applied);
            ApplyString(args, "selectionHighlightColor", v => settings.SelectionHighlightColor = v, applied);

            // Global Content.
            if (settings.PageHeader != null)
            {
                ApplyString(args, "pageHeader", v => settings.PageHeader.Text = v, applied);
            }
            if (settings.PageFooter != null)
            {
                ApplyString(args, "pageFooter", v => settings.PageFooter.Text = v, applied);
            }
            ApplyString(args, "htmlHead", v => settings.HtmlHead = v, applied);
            ApplyBool(args, "useCustomHtmlDocType", v => settings.UseCustomHtmlDocType = v, applied);
            ApplyString(args, "customDocType", v => settings.CustomDocType = v, applied);
            ApplyBool(args, "removeMetaTags", v => settings.RemoveMetaTags = v, applied);

            // Behavior.
            ApplyBool(args, "allowCommaAsDecimal", v => settings.AllowCommaAsDecimal = v, applied);
            ApplyBool(args, "requireModernBrowsers", v => settings.RequireModernBrowsers = v, applied);
            ApplyBool(args, "disableBrowserBackButton", v => settings.DisableBrowserBackButton = v, applied);

            // Privacy.
            ApplyBool(args, "saveUserAgent", v => settings.SaveUserAgent = v, applied);
            ApplyBool(args, "saveIpAddress", v => settings.SaveIpAddress = v, applied);
            ApplyBool(args, "saveTimePerPage", v => settings.SaveTimePerPage = v, applied);
            // A time zone is handled inline rather than through a helper because it needs checking
            // against the system list. Only a present, non-null value is considered.
            string timeZoneId = args.Value<string>("timeZoneId");
            if (timeZoneId != null)
            {
                try
                {
                    // FindSystemTimeZoneById throws when the id is unknown. The setting is
                    // assigned only after the lookup succeeds, so an invalid id keeps the previous
                    // value.
                    System.TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
                    settings.TimeZoneId = timeZoneId;
                    applied.Add("timeZoneId");
                }
                catch (Exception ex)
                {
                    // The exception text is included so the model can see why the id was rejected
                    // and try a Windows id instead.
                    ignored.Add($"Unknown timeZoneId '{timeZoneId}'. Use a Windows time zone id such as 'Mountain Standard Time'. ({ex.Message})");
                }
            }

            // Security: copy every key of a passed "securitySettings" object.
            JObject securityArgs = args["securitySettings"] as JObject;
            // A securitySettings value that is not a JSON object makes the as-cast yield null, so
            // it is skipped without a note. The merge overwrites keys it names and keeps all other
            // existing keys; none are removed. For example, {"a":"1"} applied to {a:0, b:x} gives
            // {a:1, b:x} and the note "securitySettings (1 key(s))".
            if (securityArgs != null)
            {
                // Creates the dictionary on first use so that the key assignments below always
                // have a target.
                if (settings.SecuritySettings == null)
                {
                    settings.SecuritySettings = new System.Collections.Generic.Dictionary<string, string>();
                }

                foreach (JProperty setting in securityArgs.Properties())
                {
                    // Values are stored as text, so a JSON number 5 is stored as "5".
                    settings.SecuritySettings[setting.Name] = setting.Value?.ToString() ?? string.Empty;
                }
                applied.Add($"securitySettings ({securityArgs.Count} key(s))");
            }

            return FormatUpdateResult("survey settings", applied, ignored);
        }

        #endregion

        #region Tool: progress bar settings (get/update)

        /// <summary>
        /// The ?. covers both a missing FormatSettings and a missing progress bar, and either case
        /// gives the same reply.
        /// </summary>
        private string ExecuteGetProgressBarSettings()
        {
            ProgressBarSettings progressBar = _project.FormatSettings?.ProgressBarSettings;
            if (progressBar == null)
            {
                return "The project has no progress bar settings.";
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"Position: {progressBar.Position}");
            sb.AppendLine($"Align: {progressBar.Align}");
            sb.AppendLine($"StartPercent: {progressBar.StartPercent}");
            sb.AppendLine($"EndPercent: {progressBar.EndPercent}");
            sb.AppendLine($"Width: {progressBar.Width}");
            // The property is spelled BackGroundColor on the settings object, but it is shown as
            // BackgroundColor to match the update argument key.
            sb.AppendLine($"BackgroundColor: {FormatColor(progressBar.BackGroundColor)}");
            sb.AppendLine($"BarBackgroundColor: {FormatColor(progressBar.BarBackGroundColor)}");
            sb.AppendLine($"BarColor: {FormatColor(progressBar.BarColor)}");
            sb.AppendLine($"TextColor: {FormatColor(progressBar.TextColor)}");
            sb.AppendLine($"UsePercentToSee: {progressBar.UsePercentToSee}");
            sb.AppendLine($"PercentToSee: {progressBar.PercentToSee}");
            return sb.ToString();
        }

        /// <summary>
        /// Uses the same applied and ignored pattern as the survey settings update. The argument
        /// keys match the labels printed by ExecuteGetProgressBarSettings, with a lowercase first
        /// letter.
        /// </summary>
        private string ExecuteUpdateProgressBarSettings(JObject args)
        {
            ProgressBarSettings progressBar = _project.FormatSettings?.ProgressBarSettings;
            if (progressBar == null)
            {
                return "The project has no progress bar settings.";
            }

            List<string> applied = new List<string>();
            List<string> ignored = new List<string>();

            ApplyEnum(args, "position", (SurveyProgressBarPosition v) => progressBar.Position = v, applied, ignored);
            ApplyEnum(args, "align", (ElementAlignment v) => progressBar.Align = v, applied, ignored);
            ApplyString(args, "startPercent", v => progressBar.StartPercent = v, applied);
            ApplyString(args, "endPercent", v => progressBar.EndPercent = v, applied);
            ApplyString(args, "width", v => progressBar.Width = v, applied);
            ApplyColor(args, "backgroundColor", v => progressBar.BackGroundColor = v, applied, ignored);
            ApplyColor(args, "barBackgroundColor", v => progressBar.BarBackGroundColor = v, applied, ignored);
            ApplyColor(args, "barColor", v => progressBar.BarColor = v, applied, ignored);
            ApplyColor(args, "textColor", v => progressBar.TextColor = v, applied, ignored);
            ApplyBool(args, "usePercentToSee", v => progressBar.UsePercentToSee = v, applied);
            ApplyString(args, "percentToSee", v => progressBar.PercentToSee = v, applied);

            return FormatUpdateResult("progress bar settings", applied, ignored);
        }

        #endregion

        #region Tool: questionnaire access settings (get/update)

        /// <summary>
        /// Prints the two access flags, then the respondent identifiers, link variables and merged
        /// fields, each section headed by its item count.
        /// </summary>
        private string ExecuteGetSurveyAccess()
        {
            SurveyAccessManager access = _project.SurveyAccessManager;
            if (access == null)
            {
                return "The project has no questionnaire access settings.";
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"AllowExternalRespondentIds: {access.AllowExternalRespondentIds}");
            sb.AppendLine($"AllowCookieRestart: {access.AllowCookieRestart}");

            sb.AppendLine($"Identifiers ({access.RespondentIdentifiers.Count}):");
            foreach (RespondentIdentifier id in access.RespondentIdentifiers)
            {
                // Flags and label are added to one line in a fixed order: label, then [masked],
                // then [case-sensitive], then the comment, and the line is closed by AppendLine
                // below.
                sb.Append($"  {id.Name} ({id.DataType})");
                if (!string.IsNullOrEmpty(id.DisplayLabel))
                {
                    sb.Append($" label: {id.DisplayLabel}");
                }

                if (id.IsMasked)
                {
                    sb.Append(" [masked]");
                }

                if (id.IsCaseSensitive)
                {
                    sb.Append(" [case-sensitive]");
                }

                if (!string.IsNullOrEmpty(id.Comment))
                {
                    sb.Append($" // {id.Comment}");
                }

                sb.AppendLine();
            }

            // Link variables and merged fields get their optional comment through FormatComment,
            // so an item without a comment gets no trailing text.
            sb.AppendLine($"LinkVariables ({access.LinkVariables.Count}):");
            foreach (LinkVariable linkVariable in access.LinkVariables)
            {
                sb.AppendLine($"  {linkVariable.Name} ({linkVariable.DataType}){FormatComment(linkVariable.Comment)}");
            }

            sb.AppendLine($"MergedFields ({access.MergedFields.Count}):");
            foreach (MergedField mergedField in access.MergedFields)
            {
                sb.AppendLine($"  {mergedField.Name} ({mergedField.DataType}){FormatComment(mergedField.Comment)}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only the two boolean flags can be changed; identifiers, link variables and merged fields
        /// are left alone. An empty ignored list is passed because ApplyBool is not given one here.
        /// </summary>
        private string ExecuteUpdateSurveyAccess(JObject args)
        {
            SurveyAccessManager access = _project.SurveyAccessManager;
            if (access == null)
            {
                return "The project has no questionnaire access settings.";
            }

            List<string> applied = new List<string>();
            ApplyBool(args, "allowExternalRespondentIds", v => access.AllowExternalRespondentIds = v, applied);
            ApplyBool(args, "allowCookieRestart", v => access.AllowCookieRestart = v, applied);

            return FormatUpdateResult("questionnaire access settings", applied, new List<string>());
        }

        #endregion
    }
}
