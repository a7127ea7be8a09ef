/*
 * Helpers for a project object: reading its label and folder, finding exercises across the five
 * exercise managers, warning about missing design files, gathering the lists in use, building
 * trimmed clones, and checking or adjusting names. The clone builders copy the project, then
 * broadcast exercise and question deletion request events on the copy, so the removal itself
 * happens wherever those events are handled. After that they clear randomization and loop
 * definitions on the copy and refresh its CalvaVelManager cache from the source project. Both name
 * checks rely on IsWindowsDeviceName, and MangleName picks a free name by raising a numeric
 * suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using QuestionsDeletionRequestedEvent = BRASATEC.LighthouseStudio.Core.Classes.MessageEvents.QuestionsDeletionRequestedEvent;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ProjectExtensions
    {
        public static string GetProjectLabel(this ILighthouseProject lighthouseProject)
        {
            // The original file path, when set, wins over the current one, so a project opened
            // from a copy still reports the name it started with.
            if (!string.IsNullOrEmpty(lighthouseProject.OriginalProjectFilePath))
            {
                return Path.GetFileNameWithoutExtension(lighthouseProject.OriginalProjectFilePath);
            }
            return Path.GetFileNameWithoutExtension(lighthouseProject.ProjectFilePath);
        }

        public static string GetProjectFolder(this ILighthouseProject lighthouseProject, bool getOriginal = false)
        {
            // The original path is used only when the caller asks for it and it is set; otherwise
            // the folder of the current project file is returned.
            if (getOriginal && !string.IsNullOrEmpty(lighthouseProject.OriginalProjectFilePath))
            {
                return Path.GetDirectoryName(lighthouseProject.OriginalProjectFilePath);
            }
            return Path.GetDirectoryName(lighthouseProject.ProjectFilePath);
        }

        public static IEnumerable<string> GetAllExerciseNames(this ILighthouseProject lighthouseProject, bool includeMaxDiff = true)
        {
            // Names are gathered in the order CBC, ACBC, CVA, ACA, MaxDiff, and duplicates across
            // managers are kept.
            var result = new List<string>();
            result.AddRange(lighthouseProject.CbcManager?.Select(x => x.Name));
            result.AddRange(lighthouseProject.AcbcManager?.Select(x => x.Name));
            result.AddRange(lighthouseProject.CvaManager?.Select(x => x.Name));
            result.AddRange(lighthouseProject.AcaManager?.Select(x => x.Name));
            // When includeMaxDiff is false, MaxDiff exercise names are left out of the result.
            if (includeMaxDiff)
            {
                result.AddRange(lighthouseProject.MaxDiffManager?.Select(x => x.Name));
            }
            return result;
        }

        public static IExercise GetExerciseByName(this ILighthouseProject lighthouseProject, string exerciseName)
        {
            // Managers are searched in the order ACA, ACBC, CBC, CVA, MaxDiff, so if two exercise
            // types share a name, the earlier type wins. A null manager makes the comparison false
            // and moves on to the next manager.
            if (lighthouseProject.AcaManager?.Select(x => x.Name)?.Contains(exerciseName) == true)
            {
                return lighthouseProject.AcaManager.ExerciseByName(exerciseName);
            }
            if (lighthouseProject.AcbcManager?.Select(x => x.Name)?.Contains(exerciseName) == true)
            {
                return lighthouseProject.AcbcManager.ExerciseByName(exerciseName);
            }
            if (lighthouseProject.CbcManager?.Select(x => x.Name)?.Contains(exerciseName) == true)
            {
                return lighthouseProject.CbcManager.ExerciseByName(exerciseName);
            }
            if (lighthouseProject.CvaManager?.Select(x => x.Name)?.Contains(exerciseName) == true)
            {
                return lighthouseProject.CvaManager.ExerciseByName(exerciseName);
            }
            if (lighthouseProject.MaxDiffManager?.Select(x => x.Name)?.Contains(exerciseName) == true)
            {
                return lighthouseProject.MaxDiffManager.ExerciseByName(exerciseName);
            }

            // No manager holds the name: the miss is written to the trace output and the caller
            // gets null.
            Trace.WriteLine("No exercise found by the name: " + exerciseName);
            return null;
        }

        public static IExercise GetExerciseById(this ILighthouseProject lighthouseProject, ExerciseType exerciseType, string id)
        {
            // Each type maps to exactly one manager; a null manager yields null rather than an
            // exception.
            switch (exerciseType)
            {
                case ExerciseType.Aca:
                {
                    return lighthouseProject.AcaManager?.ExerciseById(id);
                }
                case ExerciseType.Acbc:
                {
                    return lighthouseProject.AcbcManager?.ExerciseById(id);
                }
                case ExerciseType.Cbc:
                {
                    return lighthouseProject.CbcManager?.ExerciseById(id);
                }
                case ExerciseType.Cva:
                {
                    return lighthouseProject.CvaManager?.ExerciseById(id);
                }
                case ExerciseType.MaxDiff:
                {
                    return lighthouseProject.MaxDiffManager?.ExerciseById(id);
                }
                default:
                {
                    // An exercise type with no case here throws, so adding a new exercise type
                    // means adding a case.
                    throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Warnings are added to the list passed in; nothing is removed from it. CBC exercises are
        /// checked only when questions using their random prefix exist, every CVA exercise is
        /// checked, and MaxDiff exercises are checked only in the cases noted below.
        /// </summary>
        public static void CheckDesignFileExists(this ILighthouseProject lighthouseProject, ref ErrorQueryResultList errorQueryList)
        {
            for (var i = 0; i < lighthouseProject.CbcManager.Count; i++)
            {
                var cbcExercise = lighthouseProject.CbcManager[i];
                // REM: Only add the error message if the paths will be used
                if (lighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcRandom.GetQuestionPrefix(cbcExercise.Name)) > 0)
                {
                    // The warning is raised only when the path returned by GetDesignFilePath has
                    // no file on disk.
                    if (!File.Exists(cbcExercise.GetDesignFilePath()))
                    {
                        var errorMessage = "The CBC design file for the exercise named '" + cbcExercise.Name +
                                           "' does not yet exist. Please generate this file by clicking the 'Generate Design' button on the 'Design' tab of the CBC exercise window.";
                        errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.WarningPrompt, errorMessage));
                    }
                }
            }

            for (var i = 0; i < lighthouseProject.CvaManager.Count; i++)
            {
                var cvaExercise = lighthouseProject.CvaManager[i];
                // CVA exercises have no usage condition, so every CVA exercise without a design
                // file produces a warning.
                if (!File.Exists(lighthouseProject.CvaManager[i].GetDesignFilePath()))
                {
                    var errorMessage = "The CVA design file for the exercise named '" + cvaExercise.Name +
                                       "' does not yet exist. Please generate this file by clicking the 'Generate Design' button on the 'Design' tab of the CVA exercise window.";
                    errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.WarningPrompt, errorMessage));
                }
            }

            for (var i = 0; i < lighthouseProject.MaxDiffManager.Count; i++)
            {
                var mdExercise = lighthouseProject.MaxDiffManager[i];
                // FirstOrDefault returns null when no list matches the exercise's ListName; such a
                // list counts as not predefined. A design file is needed only for a predefined list
                // source or a pregenerated design.
                if (lighthouseProject.ListManager.FirstOrDefault(x => x.Name == mdExercise.ListName)?.ListType == QListType.Predefined || (mdExercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.Pregenerated))
                {
                    if (!File.Exists(mdExercise.GetDesignFilePath()))
                    {
                        var errorMessage = "The MaxDiff design file for the exercise named '" + mdExercise.Name +
                                           "' does not yet exist. Please generate this file by clicking the 'Generate Design' button on the 'Design' tab of the MaxDiff exercise window.";
                        errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.WarningPrompt, errorMessage));
                    }
                }
            }
        }

        public static IListManager GetUsedListManager(this ILighthouseProject lighthouseProject, Hashtable usedLists)
        {
            // Returns a new manager holding clones of the lists whose names appear as values in
            // usedLists. For a constructed list, its parent list is added too.
            var usedListManager = new ListManager();
            // Keys are lowercased names, so a list is added once even if usedLists names it with
            // different casing, while the lookup below still matches names exactly.
            var alreadyAdded = new Hashtable();

            foreach (string strListName in usedLists.Values)
            {
                // An unknown name gives null and is skipped without an error.
                IQList listToBeAdded = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == strListName);

                if (listToBeAdded != null && !(alreadyAdded.ContainsKey(strListName.ToLower())))
                {
                    usedListManager.Add(listToBeAdded.Clone());
                    alreadyAdded.Add(strListName.ToLower(), null);

                    // Only one parent level is added. The parent is skipped when it is missing or
                    // already present, for example when usedLists also names it directly.
                    if (listToBeAdded.ListType == QListType.Constructed)
                    {
                        listToBeAdded = lighthouseProject.ListManager.GetParentListByNameOrDefault(listToBeAdded.Name);
                        if (listToBeAdded != null && !(alreadyAdded.ContainsKey(listToBeAdded.Name.ToLower())))
                        {
                            usedListManager.Add(listToBeAdded.Clone());
                            alreadyAdded.Add(listToBeAdded.Name.ToLower(), null);
                        }
                    }
                }
            }

            return usedListManager;
        }

        public static ILighthouseProject GetCloneWithOnlyExercise(this ILighthouseProject lighthouseProject, IExercise exercise, bool clearQuestionList = false)
        {
            // Wraps the single exercise in an array and reuses the multi-exercise version.
            return GetCloneWithOnlyExercises(lighthouseProject, new[] { exercise }, clearQuestionList);
        }

        public static ILighthouseProject GetCloneWithOnlyExercises(this ILighthouseProject lighthouseProject, IEnumerable<IExercise> includedExercises, bool clearQuestionList = false)
        {
            // All changes below apply to the clone; the source project is read only by the cache
            // refresh at the end.
            var clonedLightHouseProject = lighthouseProject.Clone();
            // This is a deferred query, so it is evaluated again on each Contains check inside
            // RemoveExercisesFromManager.
            var includedExerciseIds = includedExercises.Select(x => x.GetExerciseIdWithType());

            // Clear exercises except exercise
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.AcaManager, includedExerciseIds);
            // Each manager is handled separately. Any exercise whose type-qualified id is not in
            // the included set gets a deletion request.
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.AcbcManager, includedExerciseIds);
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.CbcManager, includedExerciseIds);
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.CvaManager, includedExerciseIds);
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.MaxDiffManager, includedExerciseIds);

            // Pages left empty by the exercise removal are dropped here, and
            // RemoveEmptiesRandomsAndLoops drops them again once questions are gone.
            clonedLightHouseProject.QuestionManager.RemoveEmptyPages();

            // Remove everything unrelated to the exercise
            if (clearQuestionList)
            {
                // The loop reads index 0 again on each pass, so it ends only when handling the
                // deletion event actually removes that question from the manager.
                while (clonedLightHouseProject.QuestionManager.Count > 0)
                {
                    var question = clonedLightHouseProject.QuestionManager[0];
                    clonedLightHouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = new[] { (question.Name, question.QuestionType) } });
                }
            }
            else
            {
                // Only removable questions are deleted here: conjoint questions, page breaks and
                // terminations stay, keeping the page layout around the kept exercises. The search
                // restarts from the start after each deletion because indexes shift.
                var questionIndex = clonedLightHouseProject.QuestionManager.IndexOf(q => IsRemovableQuestionType(q.QuestionType));
                while (questionIndex != -1)
                {
                    var question = clonedLightHouseProject.QuestionManager[questionIndex];
                    clonedLightHouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = new[] { (question.Name, question.QuestionType) } });
                    questionIndex = clonedLightHouseProject.QuestionManager.IndexOf(q => IsRemovableQuestionType(q.QuestionType));
                }
            }
            // Randomization and loop definitions are cleared, since they may point at questions
            // that were just removed.
            RemoveEmptiesRandomsAndLoops(clonedLightHouseProject);

            // The source project, not the clone, is passed to the refresh.
            clonedLightHouseProject.CalvaVelManager.RefreshCache(lighthouseProject);

            return clonedLightHouseProject;
        }

        /// <summary>
        /// Gets a clone of a lighthouse project without anything related to questions
        /// </summary>
        public static ILighthouseProject GetCloneWithEmptyQuestionList(this ILighthouseProject lighthouseProject)
        {
            // Every exercise in all five managers gets a deletion request, because no include list
            // is passed.
            var clonedLightHouseProject = lighthouseProject.Clone();

            // Clear all exercises
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.AcaManager);
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.AcbcManager);
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.CbcManager);
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.CvaManager);
            RemoveExercisesFromManager(clonedLightHouseProject, clonedLightHouseProject.MaxDiffManager);

            // Remove everything
            while (clonedLightHouseProject.QuestionManager.Count > 0)
            {
                // As in the exercise-filtered clone, the loop depends on the broadcast removing
                // the first question each time.
                var question = clonedLightHouseProject.QuestionManager[0];
                clonedLightHouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent { Questions = new[] { (question.Name, question.QuestionType) } });
            }
            RemoveEmptiesRandomsAndLoops(clonedLightHouseProject);
            clonedLightHouseProject.CalvaVelManager.RefreshCache(lighthouseProject);

            return clonedLightHouseProject;
        }

        /// <summary>
        /// Clears the clone in place and returns the same instance so calls can be chained.
        /// </summary>
        internal static ILighthouseProject RemoveEmptiesRandomsAndLoops(this ILighthouseProject clone)
        {
            clone.QuestionManager.RemoveEmptyPages();
            clone.QuestionManager.RandomQuestions.Clear();
            clone.QuestionManager.RandomPages.Clear();
            clone.QuestionManager.RandomBlocks.Clear();
            clone.QuestionManager.Loops.Clear();
            return clone;
        }

        /// <summary>
        /// The checks run in order and the first failure sets the message; the method returns true
        /// only when no message was set.
        /// </summary>
        public static bool IsValidProjectName(string projectName, out string error)
        {
            error = null;

            if (string.IsNullOrWhiteSpace(projectName))
            {
                error = "Project name cannot be blank.";
            }
            else if (projectName.Length > 24)
            {
                // A 25-character name fails here, before any character checks run.
                error = $"Project name cannot be longer than {24} characters.";
            }
            else if (String.Compare(projectName, "temp", StringComparison.OrdinalIgnoreCase) == 0)
            {
                error = "Project name '" + projectName + "' is not allowed.";
            }
            else if (!Regex.IsMatch(projectName, "[^a-zA-Z0-9_]") && IsWindowsDeviceName(projectName))
            {
                error = "Project name '" + projectName + "' is a reserved device name.";
            }
            else if (projectName.IndexOf(@"err", StringComparison.OrdinalIgnoreCase) + 1 == 1)
            {
                error = "Project name cannot begin with 'err'.";
            }
            else if (Regex.IsMatch(projectName, "[^a-zA-Z0-9_]"))
            {
                error = "Project name can only contain letters, numbers and \"_\".";
            }
            return string.IsNullOrEmpty(error);
        }

        public static bool HasValidWindowsName(this string strName, out string strError)
        {
            strError = null;
            // A null name counts as valid and leaves the error null.
            if (strName == null)
            {
                return true;
            }

            if (strName.IndexOfAny(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }) != -1)
            {
                strError = "Name cannot contain any of the following characters:\r\n\r\n< > : \" / \\ | ? *";
            }
            else if (strName.Any(c => c < 32))
            {
                strError = "Name contains an illegal character.";
            }
            else if (strName.EndsWith("."))
            {
                strError = "Name cannot end with a period.";
            }
            else if (strName.TrimEnd(Array.Empty<char>()).Length < strName.Length)
            {
                strError = "Name cannot end with spaces.";
            }
            else if (IsWindowsDeviceName(strName))
            {
                strError = "Name cannot be a reserved device name.";
            }

            return null == strError;
        }

        /// <summary>
        /// Returns proposedName unchanged when it is not in oUsedNames; otherwise it keeps changing
        /// the trailing number until the name is free.
        /// </summary>
        public static string MangleName(this string proposedName, ISet<string> oUsedNames)
        {
            var strRetVal = proposedName;
            var iSuffix = 1;
            // The lazy prefix needs at least one character, so a name made only of digits, such as
            // "5", never matches and takes the else branch ("51").
            var r = new Regex(@"(?<prefix>.+?)(?<suffix>\d+)$");

            while (oUsedNames.Contains(strRetVal))
            {
                var m = r.Match(strRetVal);
                if (m.Success)
                {
                    // Example: "Item5" is taken, so the suffix 5 becomes 6 and "Item6" is tried. A
                    // digit run beyond int range makes int.Parse throw.
                    iSuffix = int.Parse(m.Groups["suffix"].Value) + 1;
                    strRetVal = m.Groups["prefix"].Value + iSuffix.ToString();
                }
                else
                {
                    // Example: "Q" is taken, so "Q1" is tried. If "Q1" is also taken, the regex
                    // branch turns it into "Q2".
                    strRetVal = proposedName + iSuffix.ToString();
                    iSuffix++;
                }
            }

            return strRetVal;
        }

        internal static bool IsWindowsDeviceName(string strName)
        {
            // The set compares names ignoring case, so "CON" and "con" are both treated as
            // reserved.
            var deviceNames = new HashSet<string>(
                [
                    "con", "aux", "nul", "prn", "cdfs", "udf", "vdef", "vfat", "lpt0", "lpt1", "lpt2", "lpt3", "lpt4", "lpt5", "lpt6", "lpt7", "lpt8", "lpt9", "com0",
                    "com1", "com2", "com3", "com4", "com5", "com6", "com7", "com8", "com9", "con", "true", "false", "clock"
                ],
                StringComparer.OrdinalIgnoreCase);

            // Matches either the whole name or the name without its extension, so "con.txt" counts
            // as reserved.
            return deviceNames.Contains(Path.GetFileNameWithoutExtension(strName)) || deviceNames.Contains(strName);
        }

        internal static void RemoveExercisesFromManager<T>(ILighthouseProject lighthouseProject, ExerciseManager<T> exerciseManager, IEnumerable<string> includedExerciseIds = null) where T : IExercise
        {
            // Ids are collected first and deletions are broadcast afterwards, so the manager is
            // not being enumerated while the deletion requests are handled.
            var toBeRemoved = new List<(ExerciseType exerciseTypeId, string exerciseId)>();
            foreach (var exercise in exerciseManager)
            {
                // With a null include list, every exercise in the manager is marked for removal.
                if (includedExerciseIds == null || !includedExerciseIds.Contains(exercise.GetExerciseIdWithType()))
                {
                    toBeRemoved.Add((exercise.ExerciseType, exercise.ExerciseId));
                }
            }

            foreach (var (exerciseTypeId, exerciseId) in toBeRemoved)
            {
                lighthouseProject.BroadcastMessage(new ExerciseDeletionRequestedEvent { ExerciseType = exerciseTypeId, ExerciseId = exerciseId });
            }
        }

        internal static bool IsRemovableQuestionType(QuestionType questionType)
        {
            // Conjoint questions, page breaks and terminations count as not removable; every other
            // question type is removable.
            return !questionType.IsConjointType() && !questionType.IsOneOf(QuestionType.PageBreak, QuestionType.Termination);
        }
    }
}
