/*
 * Tool handlers that add, update and delete questionnaire access fields (respondent identifiers,
 * link variables and merged fields), report the version and project details, and save the project.
 * Shared helpers validate names, find collisions, suggest free names, read and write question
 * text, and run an import that can move the new questions. Other helpers apply JSON arguments to
 * properties while collecting change and error lists. Handlers read a JObject and return a
 * readable message; invalid input is reported rather than thrown. Registrations in
 * _project.NameManager are kept in step with the access lists: add registers, delete unregisters,
 * and rename removes the old name and then adds the new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Windows.Media;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    public partial class LighthouseAITools
    {
        /// <summary>
        /// Checks run in a fixed order: settings exist, name, fieldType, dataType, the merged-field
        /// prerequisite, the field cap, then name registration. Every check before the final switch
        /// only returns a message. Name registration is the last check, so a name is registered
        /// only when the field is created right after it.
        /// </summary>
        private string ExecuteAddSurveyAccessField(JObject args)
        {
            SurveyAccessManager accessManager = _project.SurveyAccessManager;
            if (accessManager == null)
            {
                return "The project has no questionnaire access settings.";
            }

            string name = args.Value<string>("name");
            if (string.IsNullOrWhiteSpace(name))
            {
                return "A field name is required.";
            }

            // A missing fieldType becomes an empty string, which TryParseAccessFieldType rejects.
            // This makes fieldType effectively required and keeps null away from its Trim call.
            string fieldTypeText = args.Value<string>("fieldType") ?? "";
            if (!TryParseAccessFieldType(fieldTypeText, out NameType nameType))
            {
                return "Unknown fieldType '" + fieldTypeText + "'. Use Identifier, LinkVariable, or MergedField.";
            }

            // An omitted dataType defaults to Text here. The update handler instead treats an
            // omitted dataType as "leave unchanged".
            string dataTypeText = args.Value<string>("dataType") ?? nameof(LegacyDataType.Text);
            if (!TryParseAccessDataType(dataTypeText, out LegacyDataType parsedDataType))
            {
                return "Unknown dataType '" + dataTypeText + "'. Use Text, Integer, or Numeric.";
            }

            // A merged field needs at least one identifier to exist. The delete handler upholds
            // this by refusing to remove the last identifier while merged fields remain.
            if (nameType == NameType.MergedField && accessManager.RespondentIdentifiers.Count == 0)
            {
                return "Merged fields require at least one Identifier field. Add an Identifier field first.";
            }

            // Identifiers and merged fields share one cap of 1800; link variables are neither
            // counted nor limited. Example: with 1200 identifiers and 600 merged fields, the count
            // is 1800, so a new identifier or merged field is refused while a link variable is
            // still added.
            int fieldCount = accessManager.RespondentIdentifiers.Count + accessManager.MergedFields.Count;
            if (nameType != NameType.LinkVariable && fieldCount >= 1800)
            {
                return string.Format("A study may have at most {0} identifier and merged fields combined.", 1800);
            }

            if (!_project.NameManager.TryAdd(name, nameType, out string nameError, fullValidation: true))
            {
                return "The name '" + name + "' is not valid. " + nameError;
            }

            string comment = args.Value<string>("comment") ?? string.Empty;
            // TryParseAccessFieldType yields only the three known types, so the default branch is
            // reached only for MergedField.
            switch (nameType)
            {
                case NameType.RespondentIdentifier:
                    // displayLabel, masked and caseSensitive are read only in this branch. For the
                    // other two kinds, these arguments have no effect and produce no message.
                    accessManager.RespondentIdentifiers.Add(new RespondentIdentifier
                    {
                        Name = name,
                        DataType = parsedDataType,
                        DisplayLabel = args.Value<string>("displayLabel") ?? string.Empty,
                        IsMasked = args.Value<bool?>("masked") ?? false,
                        IsCaseSensitive = args.Value<bool?>("caseSensitive") ?? false,
                        Comment = comment
                    });
                    break;
                case NameType.LinkVariable:
                    accessManager.LinkVariables.Add(new LinkVariable { Name = name, DataType = parsedDataType, Comment = comment });
                    break;
                default:
                    accessManager.MergedFields.Add(new MergedField { Name = name, DataType = parsedDataType, Comment = comment });
                    break;
            }

            return string.Format("Added {0} '{1}' ({2}).", DescribeAccessFieldType(nameType), name, parsedDataType);
        }

        /// <summary>
        /// Applies any mix of optional changes to one field. A failed rename returns before
        /// anything else is touched. The other properties are applied independently: invalid values
        /// go into the error list while valid ones are still set, and both lists end up in the
        /// message.
        /// </summary>
        private string ExecuteUpdateSurveyAccessField(JObject args)
        {
            SurveyAccessManager accessManager = _project.SurveyAccessManager;
            if (accessManager == null)
            {
                return "The project has no questionnaire access settings.";
            }

            string name = args.Value<string>("name");
            RespondentIdentifier identifier = FindAccessField(accessManager.RespondentIdentifiers, r => r.Name, name);
            LinkVariable linkVariable = FindAccessField(accessManager.LinkVariables, v => v.Name, name);
            MergedField mergedField = FindAccessField(accessManager.MergedFields, f => f.Name, name);
            if (identifier == null && linkVariable == null && mergedField == null)
            {
                return "Questionnaire access field '" + name + "' not found.";
            }

            NameType nameType = identifier != null ? NameType.RespondentIdentifier : linkVariable != null ? NameType.LinkVariable : NameType.MergedField;
            List<string> changes = new List<string>();
            List<string> errors = new List<string>();

            string newName = args.Value<string>("newName");
            // The ordinal comparison means a change of case only, such as "id1" to "ID1", still
            // goes through the rename path. The case-insensitive lookup above treats those two as
            // the same field.
            if (newName != null && !string.Equals(newName, name, StringComparison.Ordinal))
            {
                // The old name is taken from the stored field, not from the argument, because the
                // argument may differ in case from the registered name.
                string oldName = identifier?.Name ?? linkVariable?.Name ?? mergedField.Name;
                // The current name is released before TryAdd, so validating the new name is not
                // measured against this field's own registration.
                _project.NameManager.Remove(oldName);
                if (_project.NameManager.TryAdd(newName, nameType, out string nameError, fullValidation: true))
                {
                    if (identifier != null) identifier.Name = newName;
                    else if (linkVariable != null) linkVariable.Name = newName;
                    else mergedField.Name = newName;
                    changes.Add("newName");
                }
                else
                {
                    // On failure the old name is registered again with the same type, so
                    // NameManager matches the unchanged field before the handler returns.
                    _project.NameManager.TryAdd(oldName, nameType, out string restoreError, fullValidation: true);
                    return "The name '" + newName + "' is not valid; no changes made. " + nameError;
                }
            }

            // Unlike the add handler, an absent dataType means no change here. An unparsable one
            // becomes an error but does not stop the remaining updates.
            string dataTypeText = args.Value<string>("dataType");
            if (dataTypeText != null)
            {
                if (TryParseAccessDataType(dataTypeText, out LegacyDataType parsed))
                {
                    if (identifier != null) identifier.DataType = parsed;
                    else if (linkVariable != null) linkVariable.DataType = parsed;
                    else mergedField.DataType = parsed;
                    changes.Add("dataType");
                }
                else
                {
                    errors.Add("Unknown dataType '" + dataTypeText + "'. Use Text, Integer, or Numeric.");
                }
            }

            // Only a missing or null argument is skipped, so an empty string clears the comment.
            // The setter writes to whichever kind matched, in identifier, link variable, merged
            // field order.
            ApplyString(args, "comment", v => { if (identifier != null) identifier.Comment = v; else if (linkVariable != null) linkVariable.Comment = v; else mergedField.Comment = v; }, changes);

            if (identifier != null)
            {
                ApplyString(args, "displayLabel", v => identifier.DisplayLabel = v, changes);
                ApplyBool(args, "masked", v => identifier.IsMasked = v, changes);
                ApplyBool(args, "caseSensitive", v => identifier.IsCaseSensitive = v, changes);
            }
            else
            {
                // Each identifier-only property supplied for another kind adds its own error line.
                // Valid changes in the same call are still applied.
                foreach (string property in new[] { "displayLabel", "masked", "caseSensitive" })
                {
                    if (args[property] != null)
                    {
                        errors.Add("'" + property + "' only applies to Identifier fields; '" + name + "' is a " + DescribeAccessFieldType(nameType) + ".");
                    }
                }
            }

            // The subject uses the name as given. After a successful rename, the message still
            // refers to the old name while "newName" appears among the changes.
            return FormatUpdateResult("questionnaire access field '" + name + "'", changes, errors);
        }

        /// <summary>
        /// Kinds are checked in the order identifier, link variable, merged field. Only the first
        /// match is removed, together with its NameManager registration, using the stored name
        /// rather than the argument.
        /// </summary>
        private string ExecuteDeleteSurveyAccessField(JObject args)
        {
            SurveyAccessManager accessManager = _project.SurveyAccessManager;
            if (accessManager == null)
            {
                return "The project has no questionnaire access settings.";
            }

            string name = args.Value<string>("name");

            RespondentIdentifier identifier = FindAccessField(accessManager.RespondentIdentifiers, r => r.Name, name);
            if (identifier != null)
            {
                // Removing the only identifier while merged fields exist is refused, mirroring the
                // add rule. Example: with one identifier and three merged fields, the message asks
                // to delete the 3 merged fields first.
                if (accessManager.RespondentIdentifiers.Count == 1 && accessManager.MergedFields.Count > 0)
                {
                    return string.Format("'{0}' is the only Identifier field and {1} merged field(s) depend on it. Delete the merged fields first.", name, accessManager.MergedFields.Count);
                }

                accessManager.RespondentIdentifiers.Remove(identifier);
                _project.NameManager.Remove(identifier.Name);
                return "Deleted identifier '" + name + "'.";
            }

            LinkVariable linkVariable = FindAccessField(accessManager.LinkVariables, v => v.Name, name);
            if (linkVariable != null)
            {
                accessManager.LinkVariables.Remove(linkVariable);
                _project.NameManager.Remove(linkVariable.Name);
                return "Deleted link variable '" + name + "'.";
            }

            MergedField mergedField = FindAccessField(accessManager.MergedFields, f => f.Name, name);
            if (mergedField != null)
            {
                accessManager.MergedFields.Remove(mergedField);
                _project.NameManager.Remove(mergedField.Name);
                return "Deleted merged field '" + name + "'.";
            }

            return "Questionnaire access field '" + name + "' not found.";
        }

        private string ExecuteGetVersion()
        {
            return "Lighthouse Studio version: " + LighthouseApplicationSingleton.Instance.Version.FormatAsString('.', true, true, true);
        }

        /// <summary>
        /// ProjectLabel is the project file's name without its folder or extension, taken from
        /// OriginalProjectFilePath.
        /// </summary>
        private string ExecuteGetProjectInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ProjectId: " + _project.ProjectId);
            sb.AppendLine("ProjectLabel: " + Path.GetFileNameWithoutExtension(_project.OriginalProjectFilePath));
            sb.AppendLine("ProjectFilePath: " + _project.OriginalProjectFilePath);
            return sb.ToString();
        }

        private string ExecuteSaveProject()
        {
            _project.Save();
            return "Project saved.";
        }

        /// <summary>
        /// Matching ignores case and returns the first hit, or null when nothing matches.
        /// FindCollision and IsNameTaken build on this.
        /// </summary>
        private IQuestion FindQuestion(string name)
        {
            return _project.QuestionManager.Cast<IQuestion>()
                .FirstOrDefault(q => string.Equals(q.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns null when the name can be used, otherwise a message. Existing questions and
        /// lists are checked first, then NameManager.Validate. The message then states whether the
        /// name is malformed or already taken, and offers a free suggestion either way.
        /// </summary>
        private string ValidateNewName(string name, NameType nameType)
        {
            string kindOfName = nameType.ToDescription().ToLowerInvariant();
            if (string.IsNullOrWhiteSpace(name))
            {
                return "A " + kindOfName + " name is required.";
            }

            string collision = FindCollision(name);
            // The && short-circuits: Validate runs only when no question or list already uses the
            // name. When Validate fails, it overwrites collision with its own reason.
            if (collision == null && _project.NameManager.Validate(name, nameType, out collision, false))
            {
                return null;
            }

            // IsNameTaken also checks NameManager's registered names, so a name held by something
            // other than a question or list is reported as taken, not as malformed. Only the
            // malformed branch appends the reason stored in collision.
            if (!IsNameTaken(name))
            {
                return "'" + name + "' is not a valid " + kindOfName + " name. " + collision + " Names must contain only letters and numbers, " +
                    string.Format("must start with a letter, and must be {0} characters or fewer. ", NameManager.MaxNameLength) +
                    "Use '" + SuggestFreeName(name, nameType) + "' or another valid name.";
            }

            return "The name '" + name + "' already exists in this project. Names must be unique across questions, lists, exercises, and loops; " +
                "use '" + SuggestFreeName(name, nameType) + "' or another unused name.";
        }

        /// <summary>
        /// Each list name is derived from questionName, and the first unusable one is reported. The
        /// suggested limit subtracts the suffix overhead from MaxNameLength. Example: question "Q1"
        /// (2 chars) and list "Q1Items" (7 chars) add 5, so the limit is MaxNameLength - 5.
        /// </summary>
        private string ValidateDerivedListNames(string questionName, params string[] listNames)
        {
            foreach (string listName in listNames)
            {
                string collision = FindCollision(listName);
                if (collision != null || !_project.NameManager.Validate(listName, NameType.List, out collision, false))
                {
                    int maximumQuestionLength = NameManager.MaxNameLength - (listName.Length - questionName.Length);
                    return "'" + questionName + "' needs a list named '" + listName + "', which is not usable. " + collision +
                        " Use a name " + string.Format("of {0} characters or fewer that does not collide with an existing name.", maximumQuestionLength);
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike ValidateDerivedListNames, this collects every problem instead of stopping at the
        /// first. It checks the attribute list and one level list per attribute. It returns true
        /// only when the errors list is empty, and errors is always non-null.
        /// </summary>
        private bool TryValidateConjointListNames(string exerciseName, ICollection<string> attributeNames, out List<string> errors)
        {
            errors = new List<string>();

            string attributeListName = ConjointImportNames.AttributeListName(exerciseName);
            string collision = FindCollision(attributeListName);
            if (collision != null || !_project.NameManager.Validate(attributeListName, NameType.List, out collision, false))
            {
                errors.Add("'" + exerciseName + "' needs a list named '" + attributeListName + "', which is not usable. " + collision +
                    " " + string.Format("Use an exercise name of {0} ", NameManager.MaxNameLength - "Atts".Length) +
                    "characters or fewer that does not collide with an existing name.");
            }

            // This is the room left for the attribute part of a level list name after "Levels" and
            // the sanitized exercise name. Example: an exercise name that sanitizes to 6
            // characters leaves MaxNameLength - 12.
            int levelStemLimit = NameManager.MaxNameLength - "Levels".Length - NameManager.SanitizeNamePart(exerciseName, true).Length;
            // Names are compared ignoring case, so attributes whose sanitized forms differ only in
            // case, or only in dropped characters, are caught as producing the same list.
            Dictionary<string, string> seenLevelListNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string attributeName in attributeNames)
            {
                string levelListName = ConjointImportNames.LevelListName(exerciseName, attributeName);
                if (seenLevelListNames.TryGetValue(levelListName, out string otherAttributeName))
                {
                    errors.Add("Attributes '" + otherAttributeName + "' and '" + attributeName + "' both produce the list name '" + levelListName + "'. " +
                        "Attribute names must differ by more than the characters that are illegal in a name (spaces, punctuation, symbols).");
                    // A duplicate adds one error and skips the collision and validity checks,
                    // which the first attribute with that list name already covers.
                    continue;
                }

                seenLevelListNames.Add(levelListName, attributeName);
                collision = FindCollision(levelListName);
                if (collision != null || !_project.NameManager.Validate(levelListName, NameType.List, out collision, false))
                {
                    errors.Add("Attribute '" + attributeName + "' of '" + exerciseName + "' needs a list named '" + levelListName + "', which " +
                        "is not usable. " + collision + " Shorten the attribute name to " + string.Format("{0} characters or fewer ", levelStemLimit) +
                        "(letters and numbers only), or use a shorter exercise name.");
                }
            }

            return errors.Count == 0;
        }

        /// <summary>
        /// Returns a fragment that starts with a space, to be appended to another message; null
        /// gives an empty string. Errors are listed up to MaxReportedVerificationErrors, while
        /// warnings are only counted. Example: with a cap of 5 and 7 errors, five are shown,
        /// followed by "...and 2 more".
        /// </summary>
        private string DescribeVerification(ErrorQueryResultList verification)
        {
            if (verification == null)
            {
                return string.Empty;
            }

            List<string> errors = verification
                .Where(result => result.Type == ErrorQueryResultType.Error)
                .Select(result => result.Message)
                .ToList();
            int warningCount = verification.Count(result => result.Type == ErrorQueryResultType.Warning);
            if (errors.Count == 0)
            {
                return warningCount == 0
                    ? " Verification found no problems."
                    : string.Format(" Verification found no errors and {0} warning(s); run verify_survey for the detail.", warningCount);
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format(" Verification found {0} error(s) and {1} warning(s):", errors.Count, warningCount));
            foreach (string message in errors.Take(MaxReportedVerificationErrors))
            {
                sb.Append(Environment.NewLine + "[Error] " + message);
            }

            if (errors.Count > MaxReportedVerificationErrors)
            {
                sb.Append(string.Format("{0}...and {1} more; ", Environment.NewLine, errors.Count - MaxReportedVerificationErrors) +
                    "run verify_survey for the full list.");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only questions and lists are checked, in that order, so the message names the first kind
        /// that holds the name. Names registered only in NameManager are caught by IsNameTaken
        /// instead.
        /// </summary>
        private string FindCollision(string name)
        {
            if (FindQuestion(name) != null)
            {
                return "The name is already in use by a question.";
            }

            if (FindList(name) != null)
            {
                return "The name is already in use by a list.";
            }

            return null;
        }

        private bool IsNameTaken(string name)
        {
            return FindCollision(name) != null || _project.NameManager.Names.Any(registered =>
                string.Equals(registered, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Uses NameManager's suggestion when it is free. Otherwise it cuts the suggestion to 21
        /// characters and tries counters 2 to 999. Example: if "Price" is taken and "Price2" is
        /// free, the result is "Price2". If every candidate is taken, the original suggestion is
        /// returned even though it is in use.
        /// </summary>
        private string SuggestFreeName(string name, NameType nameType)
        {
            string suggestion = _project.NameManager.GetSuggestion(name, nameType);
            if (!IsNameTaken(suggestion))
            {
                return suggestion;
            }

            string stem = suggestion.Length > 21 ? suggestion.Substring(0, 21) : suggestion;
            for (int counter = 2; counter < 1000; counter++)
            {
                if (!IsNameTaken(stem + counter))
                {
                    return stem + counter;
                }
            }

            return suggestion;
        }

        private IQList FindList(string name)
        {
            return _project.ListManager.Cast<IQList>()
                .FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns null both when no list has the name and when the list found is not a
        /// PredefinedList.
        /// </summary>
        private PredefinedList FindPredefinedList(string name)
        {
            return FindList(name) as PredefinedList;
        }

        /// <summary>
        /// Grid and semantic-differential questions keep their question text in Header2Text. Any
        /// other type, or a null text object, gives an empty string.
        /// </summary>
        private static string GetQuestionText(IQuestion question)
        {
            if (question is SelectQuestion selectQuestion) return selectQuestion.QuestionText?.Text ?? "";
            if (question is OpenEndQuestion openEndQuestion) return openEndQuestion.QuestionText?.Text ?? "";
            if (question is NumericQuestion numericQuestion) return numericQuestion.QuestionText?.Text ?? "";
            if (question is ConstantSumQuestion constantSumQuestion) return constantSumQuestion.QuestionText?.Text ?? "";
            if (question is RankingQuestion rankingQuestion) return rankingQuestion.QuestionText?.Text ?? "";
            if (question is TextQuestion textQuestion) return textQuestion.QuestionText?.Text ?? "";
            if (question is TerminationQuestion terminationQuestion) return terminationQuestion.QuestionText?.Text ?? "";
            if (question is GridQuestion gridQuestion) return gridQuestion.Header2Text?.Text ?? "";
            if (question is SemanticDiffQuestion semanticDiffQuestion) return semanticDiffQuestion.Header2Text?.Text ?? "";
            return "";
        }

        /// <summary>
        /// Covers the same types and fields as GetQuestionText; other types are left unchanged. The
        /// text object is dereferenced without a null check, so it must already exist.
        /// </summary>
        private static void SetQuestionText(IQuestion question, string text)
        {
            if (question is SelectQuestion selectQuestion) { selectQuestion.QuestionText.Text = text; return; }
            if (question is OpenEndQuestion openEndQuestion) { openEndQuestion.QuestionText.Text = text; return; }
            if (question is NumericQuestion numericQuestion) { numericQuestion.QuestionText.Text = text; return; }
            if (question is ConstantSumQuestion constantSumQuestion) { constantSumQuestion.QuestionText.Text = text; return; }
            if (question is RankingQuestion rankingQuestion) { rankingQuestion.QuestionText.Text = text; return; }
            if (question is TextQuestion textQuestion) { textQuestion.QuestionText.Text = text; return; }
            if (question is TerminationQuestion terminationQuestion) { terminationQuestion.QuestionText.Text = text; return; }
            if (question is GridQuestion gridQuestion) { gridQuestion.Header2Text.Text = text; return; }
            if (question is SemanticDiffQuestion semanticDiffQuestion) { semanticDiffQuestion.Header2Text.Text = text; }
        }

        /// <summary>
        /// Wraps the lists and survey items in a ProjectImportModel with empty exercise arrays, so
        /// only lists and questions are imported. When insertAt is given, the newly added questions
        /// are then moved to that position.
        /// </summary>
        private void RunImport(QListImportModel[] lists, SurveyItemImportModel[] surveyItems, int? insertAt)
        {
            // The count is taken before the import, so the difference afterward gives the number
            // of questions the import added.
            int originalCount = _project.QuestionManager.Count;
            ProjectImportModel projectImportModel = new ProjectImportModel
            {
                Lists = lists,
                Survey = surveyItems,
                AcaExercises = new AcaExerciseImportModel[0],
                AcbcExercises = new AcbcExerciseImportModel[0],
                CbcExercises = new CbcExerciseImportModel[0],
                CvaExercises = new CvaExerciseImportModel[0],
                MaxDiffExercises = new MaxDiffExerciseImportModel[0]
            };
            ModelImporter_Schema_v1.Import(_project, projectImportModel);

            if (insertAt.HasValue)
            {
                // The position is clamped to 0 through the old question count. Example: insertAt
                // 10 with 4 existing questions gives 4, which is where the appended block already
                // starts, so the moves leave the order as it is.
                int index = Math.Max(0, Math.Min(insertAt.Value, originalCount));
                int addedCount = _project.QuestionManager.Count - originalCount;
                // The importer appends new questions at the end. Each pass takes the current last
                // question and inserts it at index, which moves the appended block into
                // place in its original order: with three added questions A, B, C, the passes
                // move C, then B, then A.
                for (int offset = 0; offset < addedCount; offset++)
                {
                    IQuestion question = _project.QuestionManager[_project.QuestionManager.Count - 1];
                    _project.QuestionManager.RemoveAt(_project.QuestionManager.Count - 1, true);
                    _project.QuestionManager.Insert(index, question);
                }
            }
        }

        /// <summary>
        /// ApplyString, ApplyBool, ApplyEnum and ApplyColor share one pattern: a missing or null
        /// argument leaves the property as it is. A property's name is added to changes only after
        /// its setter has run.
        /// </summary>
        private static void ApplyString(JObject args, string argName, Action<string> setter, List<string> changes)
        {
            string value = args.Value<string>(argName);
            if (value == null)
            {
                return;
            }

            setter(value);
            changes.Add(argName);
        }

        private static void ApplyBool(JObject args, string argName, Action<bool> setter, List<string> changes)
        {
            bool? value = args.Value<bool?>(argName);
            if (value == null)
            {
                return;
            }

            setter(value.Value);
            changes.Add(argName);
        }

        /// <summary>
        /// Parsing ignores case. Enum.IsDefined rejects numeric strings such as "42", which
        /// Enum.TryParse accepts even when they match no member. The error lists all member names.
        /// </summary>
        private static void ApplyEnum<T>(JObject args, string argName, Action<T> setter, List<string> changes, List<string> errors) where T : struct
        {
            string value = args.Value<string>(argName);
            if (value == null)
            {
                return;
            }

            T parsed;
            if (Enum.TryParse(value, true, out parsed) && Enum.IsDefined(typeof(T), parsed))
            {
                setter(parsed);
                changes.Add(argName);
                return;
            }

            errors.Add("Unknown " + argName + " '" + value + "'. Valid values: " + string.Join(", ", Enum.GetNames(typeof(T))) + ".");
        }

        /// <summary>
        /// The parsed color can be null, and the setter receives it as is; the error text tells
        /// callers that an empty string clears the color. Input that cannot be parsed only adds an
        /// error.
        /// </summary>
        private static void ApplyColor(JObject args, string argName, Action<Color?> setter, List<string> changes, List<string> errors)
        {
            string value = args.Value<string>(argName);
            if (value == null)
            {
                return;
            }

            if (value.TryHexToNullableColor(out Color? parsed))
            {
                setter(parsed);
                changes.Add(argName);
                return;
            }

            errors.Add("Invalid " + argName + " color '" + value + "'. Use a hex color such as #4472C4, or an empty string to clear it.");
        }

        /// <summary>
        /// The first line is either the list of changes or "No properties to update". Each error
        /// follows on its own line. Example: changes ["dataType"] plus one error gives "Updated X:
        /// dataType." and then the error on the next line.
        /// </summary>
        private static string FormatUpdateResult(string subject, List<string> changes, List<string> errors)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(changes.Count > 0 ? "Updated " + subject + ": " + string.Join(", ", changes) + "." : "No properties to update on " + subject + ".");
            foreach (string error in errors)
            {
                sb.AppendLine();
                sb.Append(error);
            }

            return sb.ToString();
        }

        private static string FormatColor(Color? color)
        {
            return color.NullableColorToHex("(not set)");
        }

        /// <summary>
        /// Gives a " // text" suffix for a listing line, or an empty string when the comment is
        /// null or empty.
        /// </summary>
        private static string FormatComment(string comment)
        {
            return string.IsNullOrEmpty(comment) ? "" : " // " + comment;
        }

        /// <summary>
        /// Input is trimmed and lowercased, so " MergedField " and "identifier" both match. On
        /// failure the out value is set only to satisfy the compiler and carries no meaning.
        /// </summary>
        private static bool TryParseAccessFieldType(string fieldType, out NameType nameType)
        {
            switch (fieldType.Trim().ToLowerInvariant())
            {
                case "identifier":
                    nameType = NameType.RespondentIdentifier;
                    return true;
                case "linkvariable":
                    nameType = NameType.LinkVariable;
                    return true;
                case "mergedfield":
                    nameType = NameType.MergedField;
                    return true;
                default:
                    nameType = NameType.RespondentIdentifier;
                    return false;
            }
        }

        /// <summary>
        /// Only Text, Integer and Numeric are accepted, and parsing ignores case. A numeric string
        /// is accepted when its value equals one of those three members.
        /// </summary>
        private static bool TryParseAccessDataType(string dataType, out LegacyDataType parsed)
        {
            return Enum.TryParse(dataType, true, out parsed)
                && (parsed == LegacyDataType.Text || parsed == LegacyDataType.Integer || parsed == LegacyDataType.Numeric);
        }

        /// <summary>
        /// The default branch covers MergedField and any other NameType value.
        /// </summary>
        private static string DescribeAccessFieldType(NameType nameType)
        {
            switch (nameType)
            {
                case NameType.RespondentIdentifier:
                    return "identifier";
                case NameType.LinkVariable:
                    return "link variable";
                default:
                    return "merged field";
            }
        }

        /// <summary>
        /// Returns the first field whose name matches, ignoring case, or null when none does; the
        /// class constraint makes null a possible result.
        /// </summary>
        private static T FindAccessField<T>(IEnumerable<T> fields, Func<T, string> nameSelector, string name) where T : class
        {
            return fields.FirstOrDefault(field => string.Equals(nameSelector(field), name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
