/*
 * Runs tool commands that add, rename, edit and delete lists and exercises in `_project`, and
 * describes a question's skips. Each command reads its arguments from a JObject and finds its
 * target with FindList, FindPredefinedList or FindQuestion. It then either changes the project's
 * managers directly or builds a ProjectImportModel and imports it. Name checks with
 * ValidateNewName come before any change, and several commands register the new name with
 * `_project.NameManager` only after the object exists. Failures come back as message strings
 * rather than exceptions, so every path ends in a readable result for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    public partial class LighthouseAITools
    {
        /// <summary>
        /// Adds a predefined list in two steps: BuildList turns the "items" token into an import
        /// model, and RunImport brings it in with no survey items. The item count in the reply is
        /// read from the built model.
        /// </summary>
        string ExecuteAddList(JObject args)
        {
            string name = args.Value<string>("name");
            // ValidateNewName returns null for a usable name and an error message otherwise; that
            // message becomes the tool's whole result and nothing is imported.
            string error = ValidateNewName(name, NameType.List);
            if (error != null) return error;

            var list = BuildList(name, args["items"]);
            RunImport(new QListImportModel[] { list }, new SurveyItemImportModel[0], null);
            return $"Added list '{name}' with {list.Items.Length} items.";
        }

        /// <summary>
        /// Renames a list. The old name is freed in the name table, the new name is checked and
        /// then registered, and the list object is renamed last.
        /// </summary>
        string ExecuteUpdateList(JObject args)
        {
            string name = args.Value<string>("name");
            string newName = args.Value<string>("newName");
            var list = FindList(name);
            if (list == null) return $"List '{name}' not found.";

            // The current name is released before validation, so a check against registered names
            // will not see the list's own name; the failure branch below puts it back, leaving the
            // table as it was.
            _project.NameManager.Remove(list.Name);
            string renameError = ValidateNewName(newName, NameType.List);
            if (renameError != null)
            {
                // Restores the old name after a rejected rename, so a failed call changes neither
                // the list nor the name table.
                _project.NameManager.TryAdd(list.Name, NameType.List, out _, false);
                return $"{renameError} No changes were made.";
            }

            _project.NameManager.TryAdd(newName, NameType.List, out _, true);
            list.Name = newName;
            return $"Renamed list '{name}' to '{newName}'.";
        }

        string ExecuteDeleteList(JObject args)
        {
            string name = args.Value<string>("name");
            var list = FindList(name);
            if (list == null) return $"List '{name}' not found.";

            // The name stored on the found list is released rather than the raw argument, and the
            // name is freed before the list is removed from ListManager.
            _project.NameManager.Remove(list.Name);
            _project.ListManager.Remove(list);
            return $"Deleted list '{name}'.";
        }

        /// <summary>
        /// Inserts one or more items into a predefined list, keeping the order they arrive in.
        /// </summary>
        string ExecuteAddListItem(JObject args)
        {
            string listName = args.Value<string>("listName");
            var list = FindPredefinedList(listName);
            if (list == null) return $"Predefined list '{listName}' not found.";

            var items = args["items"];
            // A missing "items" token is reported as an error, while an empty array falls through
            // and reports 0 items added.
            if (items == null) return "No items provided.";

            // The insert position is clamped to 0..Count, and a missing insertAt appends. For
            // example, with 4 items, insertAt 10 gives 4, insertAt -2 gives 0, and no insertAt
            // gives 4.
            int? insertAt = args.Value<int?>("insertAt");
            int position = insertAt.HasValue
                ? Math.Max(0, Math.Min(insertAt.Value, list.Count))
                : list.Count;

            int count = 0;
            foreach (var itemToken in items)
            {
                // A missing text becomes an empty string, and missing otherSpecify or exclusive
                // flags become false.
                var item = new ListItem
                {
                    DisplayText = itemToken.Value<string>("text") ?? "",
                    IsRespondentSpecify = itemToken.Value<bool?>("otherSpecify") ?? false,
                    IsExclusive = itemToken.Value<bool?>("exclusive") ?? false
                };
                // Offsetting by count keeps the input order. With insertAt 1 and items A, B, A
                // lands at 1 and B at 2, pushing the old item at 1 to index 3.
                list.Insert(position + count, item);
                count++;
            }

            return $"Added {count} item(s) to list '{listName}' at index {position}.";
        }

        /// <summary>
        /// Partially updates one item: only properties present in the arguments are written. The
        /// names of the changed properties are collected for the reply.
        /// </summary>
        string ExecuteUpdateListItem(JObject args)
        {
            string listName = args.Value<string>("listName");
            var list = FindPredefinedList(listName);
            if (list == null) return $"Predefined list '{listName}' not found.";

            int index = args.Value<int>("index");
            // The index must name an existing item; an index equal to Count is rejected here,
            // unlike the insert position in ExecuteAddListItem.
            if (index < 0 || index >= list.Count)
            {
                return $"Index {index} is out of range (list has {list.Count} items).";
            }

            var item = list[index];
            var changed = new List<string>();

            string text = args.Value<string>("text");
            if (text != null)
            {
                item.DisplayText = text;
                changed.Add("text");
            }

            bool? otherSpecify = args.Value<bool?>("otherSpecify");
            if (otherSpecify.HasValue)
            {
                item.IsRespondentSpecify = otherSpecify.Value;
                changed.Add("otherSpecify");
            }

            bool? exclusive = args.Value<bool?>("exclusive");
            if (exclusive.HasValue)
            {
                item.IsExclusive = exclusive.Value;
                changed.Add("exclusive");
            }

            // When none of text, otherSpecify or exclusive was supplied, the item is left
            // untouched and this message is returned.
            if (changed.Count == 0)
            {
                return $"No properties to update on item [{index}].";
            }

            return $"Updated item [{index}] in list '{listName}': {string.Join(", ", changed)}.";
        }

        /// <summary>
        /// Moves one item within a predefined list. The source index must be valid, while the
        /// target is clamped into range.
        /// </summary>
        string ExecuteMoveListItem(JObject args)
        {
            string listName = args.Value<string>("listName");
            var list = FindPredefinedList(listName);
            if (list == null) return $"Predefined list '{listName}' not found.";

            int fromIndex = args.Value<int>("fromIndex");
            int toIndex = args.Value<int>("toIndex");

            if (fromIndex < 0 || fromIndex >= list.Count)
            {
                return $"fromIndex {fromIndex} is out of range (list has {list.Count} items).";
            }

            // The target is clamped to 0..Count-1. With 5 items, moving from 1 to 99 gives toIndex
            // 4; after the removal leaves 4 items, Insert(4) appends, so the item ends at index 4
            // as reported.
            toIndex = Math.Max(0, Math.Min(toIndex, list.Count - 1));

            if (fromIndex == toIndex)
            {
                return $"Item is already at index {toIndex}.";
            }

            var item = list[fromIndex];
            // Removal comes before insertion, so toIndex is a position in the shortened list, and
            // that position is also the item's final index.
            list.RemoveAt(fromIndex);
            list.Insert(toIndex, item);

            return $"Moved item '{item.DisplayText}' from index {fromIndex} to {toIndex} in list '{listName}'.";
        }

        string ExecuteDeleteListItem(JObject args)
        {
            string listName = args.Value<string>("listName");
            var list = FindPredefinedList(listName);
            if (list == null) return $"Predefined list '{listName}' not found.";

            int index = args.Value<int>("index");
            if (index < 0 || index >= list.Count)
            {
                return $"Index {index} is out of range (list has {list.Count} items).";
            }

            // The text is read before RemoveAt so the reply can still name the deleted item.
            string removedText = list[index].DisplayText;
            list.RemoveAt(index);

            return $"Deleted item [{index}] '{removedText}' from list '{listName}'.";
        }

        /// <summary>
        /// Creates a constructed list by adding it straight to ListManager, not through an import.
        /// It is then registered in the name table.
        /// </summary>
        string ExecuteAddConstructedList(JObject args)
        {
            string name = args.Value<string>("name");
            string error = ValidateNewName(name, NameType.List);
            if (error != null) return error;

            string parentListName = args.Value<string>("parentListName");
            // The parent name is stored exactly as given, and a missing script becomes an empty
            // string.
            string script = args.Value<string>("script") ?? "";

            var constructedList = new ConstructedList(name)
            {
                Parent = parentListName,
                Script = script
            };
            _project.ListManager.Add(constructedList);
            _project.NameManager.TryAdd(name, NameType.List, out _, true);

            return $"Added constructed list '{name}' with parent '{parentListName}'.";
        }

        string ExecuteUpdateConstructedList(JObject args)
        {
            string name = args.Value<string>("name");
            // The pattern match means a list that exists but is not a ConstructedList gets the
            // same "not found" reply as a missing name.
            if (!(FindList(name) is ConstructedList list))
            {
                return $"Constructed list '{name}' not found.";
            }

            // As with list items, only supplied properties are replaced; a null argument leaves
            // the current parent or script as it is.
            var changed = new List<string>();

            string parentListName = args.Value<string>("parentListName");
            if (parentListName != null)
            {
                list.Parent = parentListName;
                changed.Add("parentListName");
            }

            string script = args.Value<string>("script");
            if (script != null)
            {
                list.Script = script;
                changed.Add("script");
            }

            if (changed.Count == 0)
            {
                return $"No properties to update on constructed list '{name}'.";
            }

            return $"Updated constructed list '{name}': {string.Join(", ", changed)}.";
        }

        /// <summary>
        /// Builds one line per exercise, grouped by type in the fixed order ACA, ACBC, CBC, CVA,
        /// MaxDiff, with type-specific details on each line. The typed foreach variables cast each
        /// manager element to its exercise class.
        /// </summary>
        string ExecuteListExercises()
        {
            var sb = new StringBuilder();
            foreach (AcaExercise exercise in _project.AcaManager)
            {
                sb.AppendLine($"- {exercise.Name} (ACA): {exercise.AttManager.Count} attributes");
            }
            foreach (AcbcExercise exercise in _project.AcbcManager)
            {
                sb.AppendLine($"- {exercise.Name} (ACBC)");
            }
            foreach (CbcExercise exercise in _project.CbcManager)
            {
                sb.AppendLine($"- {exercise.Name} (CBC): {exercise.AttManager.Count} attributes, "
                    + $"{exercise.ConceptsPerTask} concepts/task");
            }
            foreach (CvaExercise exercise in _project.CvaManager)
            {
                sb.AppendLine($"- {exercise.Name} (CVA): {exercise.AttManager.Count} attributes");
            }
            foreach (MaxDiffExercise exercise in _project.MaxDiffManager)
            {
                sb.AppendLine($"- {exercise.Name} (MaxDiff): list={exercise.ListName}");
            }

            // An empty builder means every manager had no exercises.
            return sb.Length > 0 ? sb.ToString() : "No exercises in the project.";
        }

        /// <summary>
        /// Adds an ACA, ACBC, CBC or CVA exercise by importing a model that holds only that
        /// exercise. The import's verification summary is appended to the reply.
        /// </summary>
        string ExecuteAddConjointExercise(JObject args)
        {
            string name = args.Value<string>("name");
            string error = ValidateNewName(name, NameType.Exercise);
            if (error != null) return error;

            // The type is upper-cased so "cbc" and "CBC" match the same case; a missing type
            // becomes "" and reaches the unknown-type reply.
            string exerciseType = args.Value<string>("exerciseType")?.ToUpperInvariant() ?? "";

            // Attributes arrive as a JSON object whose keys are attribute names and whose values
            // are arrays of level strings. For example, {"Color":["Red","Blue"]} maps Color to two
            // levels.
            var attributes = new Dictionary<string, string[]>();
            if (args["attributes"] is JObject attributesObject)
            {
                foreach (var attribute in attributesObject)
                {
                    attributes[attribute.Key] = attribute.Value?.Select(v => v.Value<string>())?.ToArray() ?? new string[0];
                }
            }

            // Only ACBC checks the names of the lists derived from the exercise and attribute
            // names, matching the lists reported after import below.
            if (exerciseType == "ACBC" && !TryValidateConjointListNames(name, attributes.Keys, out var listNameErrors))
            {
                // A single problem is returned as-is; several are joined under a header with one
                // "- " line each.
                if (listNameErrors.Count == 1) return listNameErrors[0];

                return $"'{name}' cannot be added; {listNameErrors.Count} of its list names are not usable:"
                    + Environment.NewLine
                    + string.Join(Environment.NewLine, listNameErrors.Select(e => "- " + e));
            }

            ProjectImportModel model;
            string successMessage;
            // Each case fills only its own exercise array and leaves every other section empty.
            // Defaults: ACA uses 3 pairs; CBC uses 3 concepts per task and 0 tasks; CVA uses
            // non-pairwise and 0 tasks.
            switch (exerciseType)
            {
                case "ACA":
                    var aca = new AcaExerciseImportModel
                    {
                        Name = name,
                        Attributes = attributes,
                        NumPairs = args.Value<int?>("numPairs") ?? 3
                    };
                    model = new ProjectImportModel
                    {
                        Lists = new QListImportModel[0],
                        Survey = new SurveyItemImportModel[0],
                        AcaExercises = new[] { aca },
                        AcbcExercises = new AcbcExerciseImportModel[0],
                        CbcExercises = new CbcExerciseImportModel[0],
                        CvaExercises = new CvaExerciseImportModel[0],
                        MaxDiffExercises = new MaxDiffExerciseImportModel[0],
                    };
                    successMessage = $"Added ACA exercise '{name}' with {attributes.Count} attributes.";
                    break;

                case "ACBC":
                    var acbc = new AcbcExerciseImportModel { Name = name, Attributes = attributes };
                    model = new ProjectImportModel
                    {
                        Lists = new QListImportModel[0],
                        Survey = new SurveyItemImportModel[0],
                        AcaExercises = new AcaExerciseImportModel[0],
                        AcbcExercises = new[] { acbc },
                        CbcExercises = new CbcExerciseImportModel[0],
                        CvaExercises = new CvaExerciseImportModel[0],
                        MaxDiffExercises = new MaxDiffExerciseImportModel[0],
                    };
                    successMessage = $"Added ACBC exercise '{name}' with {attributes.Count} attributes.";
                    break;

                case "CBC":
                    var cbc = new CbcExerciseImportModel
                    {
                        Name = name,
                        Attributes = attributes,
                        ConceptsPerTask = args.Value<int?>("conceptsPerTask") ?? 3,
                        NumTasks = args.Value<int?>("numTasks") ?? 0
                    };
                    model = new ProjectImportModel
                    {
                        Lists = new QListImportModel[0],
                        Survey = new SurveyItemImportModel[0],
                        AcaExercises = new AcaExerciseImportModel[0],
                        AcbcExercises = new AcbcExerciseImportModel[0],
                        CbcExercises = new[] { cbc },
                        CvaExercises = new CvaExerciseImportModel[0],
                        MaxDiffExercises = new MaxDiffExerciseImportModel[0],
                    };
                    successMessage = $"Added CBC exercise '{name}' with {attributes.Count} attributes, "
                        + $"{cbc.ConceptsPerTask} concepts per task.";
                    break;

                case "CVA":
                    var cva = new CvaExerciseImportModel
                    {
                        Name = name,
                        Attributes = attributes,
                        Pairwise = args.Value<bool?>("pairwise") ?? false,
                        NumTasks = args.Value<int?>("numTasks") ?? 0
                    };
                    model = new ProjectImportModel
                    {
                        Lists = new QListImportModel[0],
                        Survey = new SurveyItemImportModel[0],
                        AcaExercises = new AcaExerciseImportModel[0],
                        AcbcExercises = new AcbcExerciseImportModel[0],
                        CbcExercises = new CbcExerciseImportModel[0],
                        CvaExercises = new[] { cva },
                        MaxDiffExercises = new MaxDiffExerciseImportModel[0],
                    };
                    successMessage = $"Added CVA exercise '{name}' with {attributes.Count} attributes.";
                    break;

                default:
                    return $"Unknown exercise type: {exerciseType}. Use ACA, ACBC, CBC, or CVA.";
            }

            // The exercise name is registered only after the import has run.
            var importVerification = ModelImporter_Schema_v1.Import(_project, model);
            _project.NameManager.TryAdd(name, NameType.Exercise, out _, true);

            if (exerciseType == "ACBC")
            {
                // The reported list names come from ConjointImportNames.AllListNames for the same
                // exercise name and attribute keys that were checked before import.
                successMessage += " Lists created: "
                    + string.Join(", ", ConjointImportNames.AllListNames(name, attributes.Keys)) + ".";
            }
            return successMessage + DescribeVerification(importVerification);
        }

        /// <summary>
        /// Adds a MaxDiff exercise together with its items list in one import. The list is named
        /// after the exercise plus "Items", so "Brands" yields "BrandsItems".
        /// </summary>
        string ExecuteAddMaxDiffExercise(JObject args)
        {
            string name = args.Value<string>("name");
            string itemsListName = name + "Items";
            // Both the exercise name and the derived list name must pass validation; the ??
            // returns the first error found, checking the exercise name first.
            string error = ValidateNewName(name, NameType.Exercise)
                ?? ValidateDerivedListNames(name, new[] { itemsListName });
            if (error != null) return error;

            // Items per task defaults to 5 when it is not supplied.
            int itemsPerTask = args.Value<int?>("itemsPerTask") ?? 5;

            // Each entry of "items" becomes one list item; a null entry becomes an empty text, and
            // a missing array gives zero items.
            var items = args["items"]?.Select(v => new QListItemImportModel
            {
                Text = v.Value<string>() ?? ""
            })?.ToArray() ?? new QListItemImportModel[0];

            var itemsList = new PredefinedQListImportModel
            {
                Name = itemsListName,
                Items = items
            };

            // The exercise points at its items list only by name, through a model carrying just
            // that name; the list itself comes from the Lists section of the same import.
            var exercise = new MaxDiffExerciseImportModel
            {
                Name = name,
                Items = new QListImportModel { Name = itemsListName },
                ItemsPerTask = itemsPerTask,
                NumTasks = 0
            };

            var model = new ProjectImportModel
            {
                Lists = new[] { itemsList },
                Survey = new SurveyItemImportModel[0],
                AcaExercises = new AcaExerciseImportModel[0],
                AcbcExercises = new AcbcExerciseImportModel[0],
                CbcExercises = new CbcExerciseImportModel[0],
                CvaExercises = new CvaExerciseImportModel[0],
                MaxDiffExercises = new[] { exercise },
            };

            ModelImporter_Schema_v1.Import(_project, model);
            _project.NameManager.TryAdd(name, NameType.Exercise, out _, true);

            return $"Added MaxDiff exercise '{name}' with {items.Length} items, {itemsPerTask} per task.";
        }

        /// <summary>
        /// Deletes an exercise of the given type whose name matches case-insensitively. The stored
        /// name is then used both for removal and for releasing the name.
        /// </summary>
        string ExecuteDeleteExercise(JObject args)
        {
            string name = args.Value<string>("name");
            // The type is upper-cased, so "MaxDiff" reaches the "MAXDIFF" case; a missing type
            // falls to the unknown-type reply.
            string exerciseType = args.Value<string>("exerciseType")?.ToUpperInvariant() ?? "";

            string foundName;
            switch (exerciseType)
            {
                case "ACA":
                    // The first case-insensitive match supplies the exact stored name, because
                    // RemoveByName is given that name rather than the argument.
                    foundName = _project.AcaManager.Cast<AcaExercise>().FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase))?.Name;
                    if (foundName != null) _project.AcaManager.RemoveByName(foundName);
                    break;
                case "ACBC":
                    foundName = _project.AcbcManager.Cast<AcbcExercise>().FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase))?.Name;
                    if (foundName != null) _project.AcbcManager.RemoveByName(foundName);
                    break;
                case "CBC":
                    foundName = _project.CbcManager.Cast<CbcExercise>().FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase))?.Name;
                    if (foundName != null) _project.CbcManager.RemoveByName(foundName);
                    break;
                case "CVA":
                    foundName = _project.CvaManager.Cast<CvaExercise>().FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase))?.Name;
                    if (foundName != null) _project.CvaManager.RemoveByName(foundName);
                    break;
                case "MAXDIFF":
                    foundName = _project.MaxDiffManager.Cast<MaxDiffExercise>().FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase))?.Name;
                    if (foundName != null) _project.MaxDiffManager.RemoveByName(foundName);
                    break;
                default:
                    return $"Unknown exercise type: {exerciseType}. Use ACA, ACBC, CBC, CVA, or MaxDiff.";
            }

            // The name is released only when an exercise of that type with that name was removed.
            if (foundName == null) return $"{exerciseType} exercise '{name}' not found.";
            _project.NameManager.Remove(foundName);
            return $"Deleted {exerciseType} exercise '{name}'.";
        }

        /// <summary>
        /// Describes every skip on a question as one numbered line: skip type, target, then
        /// condition and comment when present.
        /// </summary>
        string ExecuteGetSkips(JObject args)
        {
            string questionName = args.Value<string>("questionName");
            var question = FindQuestion(questionName);
            if (question == null) return $"Question '{questionName}' not found.";
            // A null skip collection and an empty one get the same "no skips" reply.
            if (question.Skips == null || question.Skips.Count == 0)
            {
                return $"Question '{questionName}' has no skips.";
            }

            var sb = new StringBuilder();
            for (int i = 0; i < question.Skips.Count; i++)
            {
                var skip = question.Skips[i];
                // Each line starts with the skip's position in the list, e.g. "[0] <SkipType> ->
                // ".
                sb.Append($"[{i}] {skip.SkipType} -> ");
                // Only named-question targets carry a question name in SkipTo. Other target kinds are
                // described by the enum value itself.
                if (skip.SkipToType == ZaldeVia.Modules.SkipToType.NAMED_QUESTION)
                {
                    sb.Append(skip.SkipTo);
                }
                else
                {
                    sb.Append(skip.SkipToType);
                }

                // An always-skip is labelled "(always)" and its Logic is not printed, even when it
                // has some.
                if (skip.AlwaysSkip)
                {
                    sb.Append(" (always)");
                }
                else if (!string.IsNullOrEmpty(skip.Logic))
                {
                    sb.Append($" if: {skip.Logic}");
                }
                // A non-empty comment is appended after " // " on the same line, so each skip
                // stays on one line.
                if (!string.IsNullOrEmpty(skip.Comment))
                {
                    sb.Append($" // {skip.Comment}");
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
