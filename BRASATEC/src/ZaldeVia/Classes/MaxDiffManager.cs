/*
 * Holds a project's MaxDiff exercises and hands each study operation on to them in collection
 * order: verification, print-tree building and printing, upload-symbol loading and message
 * handling. List-change events are screened first: when an exercise depends on the affected list,
 * the user is asked to confirm, and a No answer cancels the event before any exercise sees it.
 * Save writes the version, the count, each exercise, the print settings and the flag in that
 * order, and Load reads them back in the same order. After loading, every exercise name is
 * registered with the project's NameManager, and removing an exercise releases its name there
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Classes;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffManager : ExerciseManager<MaxDiffExercise>, ICloneable<MaxDiffManager>, IMessageEventListener, IPrintSurvey, IManageExportSymbols, IStudyNode
    {
        /// <summary>
        /// Save always writes this value. Load accepts versions 1 through 4, but anything below 4
        /// needs the reader's consent to convert first.
        /// </summary>
        private const int CurrentFileVersion = 4;

        public MaxDiffManager()
        {
            // Load only overwrites this for files of version 3 or later, so it is the one field
            // not taken from older files.
            AccumulateByItemNumbers = false;
        }

        /// <summary>
        /// Persisted as the last line written by Save and copied by Clone.
        /// </summary>
        public bool AccumulateByItemNumbers { get; set; }

        /// <summary>
        /// Studies the verify.
        /// </summary>
        public void StudyVerify(ErrorQueryResultList results)
        {
            // An empty manager leaves results untouched.
            if (Count == 0)
            {
                return;
            }

            foreach (MaxDiffExercise exercise in this)
            {
                exercise.StudyVerify(results);
            }
        }

        #region ICloneable<MaxDiffManager> members
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        public MaxDiffManager Clone()
        {
            // Print settings and the flag are copied, and each exercise is added as the result of
            // its own Clone call rather than by reference.
            var cloned = new MaxDiffManager { PrintSettings = PrintSettings.Clone(), AccumulateByItemNumbers = AccumulateByItemNumbers };
            cloned.AddRange(this.Select(x => x.Clone()));
            return cloned;
        }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region IMessageEventListener Members

        /// <summary>
        /// Gets the id.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Processes the message.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // The lookup runs for every event, so dependencies must always hold an entry keyed by
            // this interface name, even for events that never use the project.
            var project = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];
            // This switch only performs user confirmation checks. Every case except
            // ParentListCanChangeEvent then falls through to the per-exercise dispatch below.
            switch (messageEvent)
            {
                case MaxDiffNumberOfItemsConversionEvent conversionEvent:
                    AddNumberOfItemsConversionEvent(conversionEvent.Project, conversionEvent.ProjectConversion);
                    break;
                case ListItemsCanAddEvent listItemsCanAddEvent:
                    {
                        var exercises = this.Where(e => e.DependsOnList(listItemsCanAddEvent.ListName));
                        // The prompt is skipped only when every dependent exercise is the one that
                        // owns the event's question. For example, if A and B use the list and the
                        // question belongs to A, B triggers the prompt, and both names are listed.
                        // If no exercise owns the question, any dependent exercise triggers it.
                        if (exercises.Any(e => ExerciseByQuestionName(listItemsCanAddEvent.QuestionName)?.Name != e.Name))
                        {
                            var result = QueryMessage("The following MaxDiff exercises are using the list to which the item will be added:", "Are you sure you want to add the list member(s)?",
                                     exercises.Select(e => e.Name));
                            // A No answer returns an unsuccessful response, so no exercise
                            // receives the event.
                            if (result.Cancel) return new MessageEventResponse("canceled", this, false);
                        }
                    }
                    break;
                case ListItemsCanDeleteEvent listItemsCanDeleteEvent:
                    {
                        var exercises = this.Where(e => e.DependsOnList(listItemsCanDeleteEvent.ListName));
                        if (exercises.Any(e => ExerciseByQuestionName(listItemsCanDeleteEvent.QuestionName)?.Name != e.Name))
                        {
                            var result = QueryMessage("The following MaxDiff exercises are using one or more of the list members that are about to be deleted:",
                                     "Are you sure you want to delete the specified list members?", exercises.Select(e => e.Name));
                            if (result.Cancel) return new MessageEventResponse("canceled", this, false);
                        }
                    }
                    break;
                case ListItemsCanMoveEvent listItemsCanMoveEvent:
                    {
                        var exercises = this.Where(e => e.DependsOnList(listItemsCanMoveEvent.ListName));
                        if (exercises.Any(e => ExerciseByQuestionName(listItemsCanMoveEvent.QuestionName)?.Name != e.Name))
                        {
                            var result = QueryMessage("The following MaxDiff exercises are using one or more of the list members that are about to be moved:",
                                     "Are you sure you want to move the specified list members?", exercises.Select(e => e.Name));
                            if (result.Cancel) return new MessageEventResponse("canceled", this, false);
                        }
                    }
                    break;
                case ListsCanDeleteEvent listsCanDeleteEvent:
                    {
                        // query if any exercises are using any of the lists
                        var exercises = this.Where(e => listsCanDeleteEvent.Items.Any(x => e.DependsOnList(x))).Select(e => e.Name);
                        if (exercises.Any())
                        {
                            var result = QueryMessage("The following MaxDiff exercises are using one or more of the lists that are about to be deleted:",
                                     "Are you sure you want to delete the specified lists?", exercises);
                            if (result.Cancel) return new MessageEventResponse("canceled", this, false);
                        }
                    }
                    break;
                case ParentListCanChangeEvent parentListCanChangeEvent:
                    {
                        System.Collections.Generic.IEnumerable<string> exercises = this.Where(e => e.DependsOnList(parentListCanChangeEvent.ListName)).Select(e => e.Name);
                        if (exercises.Any())
                        {
                            var result = QueryMessage("The following MaxDiff exercises use the constructed list whose parent is about to be changed:",
                                     "Are you sure you want to change the parent list?", exercises);
                            if (result.Cancel) return new MessageEventResponse("canceled", this, false);
                        }

                        // Returns early, so exercises never receive this event and the deletion
                        // handling below is skipped.
                        return new MessageEventResponse();
                    }
            }

            // Each exercise gets the event in order, and the first unsuccessful response is
            // returned as is, leaving later exercises unprocessed.
            foreach (MaxDiffExercise exercise in this)
            {
                var response = ((IMessageEventListener)exercise).ProcessMessage(messageEvent, dependencies);
                if (!response.Success)
                    return response;
            }

            // Deletion happens only after every exercise accepted the event. The name is released
            // before removal, and the deleted event is broadcast with null dependencies. An
            // unknown id is ignored.
            if (messageEvent is ExerciseDeletionRequestedEvent requestedEvent && requestedEvent.ExerciseType == ExerciseType.MaxDiff)
            {
                var exercise = ExerciseById(requestedEvent.ExerciseId);
                if (exercise != null)
                {
                    project.NameManager.Remove(exercise.Name);
                    RemoveById(requestedEvent.ExerciseId);
                    project.BroadcastMessage(new ExerciseDeletedEvent { ExerciseId = requestedEvent.ExerciseId }, null);
                }
            }

            return new MessageEventResponse();
        }
        #endregion

        #region IPrintSurvey Members
        /// <summary>
        /// GetTreeViewNodes
        /// </summary>
        /// <param name="printMethod"></param>
        /// <returns></returns>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod printMethod)
        {
            // A section is produced only for the text method, and only when at least one
            // exercise exists. SetTreeViewNodes relies on that same condition.
            if (printMethod == PrintSurveyMethod.Text)
                if ((Count > 0))
                {
                    // The section node comes from the manager's print settings, and its children
                    // come from each exercise in order.
                    CheckTreeViewNode section = PrintSettings.GetCheckTreeViewNode();
                    section.Name = "MaxDiff Section";

                    foreach (MaxDiffExercise exercise in this)
                        section.Children.AddRange(exercise.GetTreeViewNodes(printMethod));

                    yield return section;
                }
        }

        /// <summary>
        /// Consumes the first node of colTreeViewNodes, expected to be the section GetTreeViewNodes
        /// produced under the same Text and non-empty condition. An empty list would make the
        /// indexer throw. The result is true if the print settings or any exercise returned true,
        /// and all exercises are still visited after one returns true.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod printMethod)
        {
            bool result = false;
            if (printMethod == PrintSurveyMethod.Text)
                if (this.Count > 0)
                {
                    CheckTreeViewNode treeViewNode = colTreeViewNodes[0];
                    colTreeViewNodes.RemoveAt(0);

                    if (PrintSettings.SetCheckTreeViewNode(treeViewNode))
                        result = true;

                    foreach (MaxDiffExercise exercise in this)
                        if (exercise.SetTreeViewNodes(treeViewNode.Children, printMethod))
                            result = true;
                }

            return result;
        }

        #endregion

        #region IPrintToFile Members
        /// <summary>
        /// PrintToFile
        /// </summary>
        /// <param name="printToFile"></param>
        /// <param name="dependencies"></param>
        /// <param name="force"></param>
        /// <param name="dictSettings"></param>
        public void PrintToFile(IPrintToFile printToFile, IDictionary<string, object> dependencies, bool force, ref Hashtable dictSettings)
        {
            // Nothing is printed when the section is unchecked, unless force is set. An empty
            // manager prints no header either.
            if (!PrintSettings.Checked && !force)
                return;

            if ((Count > 0))
            {
                printToFile.Header1("MaxDiff Section");
                foreach (MaxDiffExercise exercise in this)
                    exercise.PrintToFile(printToFile, dependencies, force, ref dictSettings);
            }
        }
        #endregion

        #region IManageExportSymbols
        /// <summary>
        /// Friendlies the items.
        /// </summary>
        public IEnumerable<string> FriendlyItems
        {
            // Returns an empty sequence here, as does AllSymbolNames.
            get { return Array.Empty<string>(); }
        }

        /// <summary>
        /// Gets all symbol names used in this instance.
        /// </summary>
        public IEnumerable<string> AllSymbolNames
        {
            get { return Array.Empty<string>(); }
        }

        /// <summary>
        /// Loads the upload symbols.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext symbolUse, IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
        {
            // Symbols are gathered eagerly in exercise order, so every exercise's loading
            // completes before the list is returned.
            var symbols = new List<UploadSymbol>();
            foreach (MaxDiffExercise exercise in this)
            {
                symbols.AddRange(exercise.LoadUploadSymbols(lighthouseProject, symbolUse, progress, cancellationToken));
            }

            return symbols;
        }
        #endregion

        #region IPersistProjectData Members
        /// <summary>
        /// Loads the specified reader.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var project = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];
            // The first line is the version. For example, 0 first asks ShouldConvert and then
            // throws InvalidFileVersionException, while 5 throws it directly.
            int version = reader.ReadLineInt32();
            if (version < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();
            }

            // All accepted versions share readFields, which branches on version internally.
            switch (version)
            {
                case 4:
                    readFields();
                    break;
                case 3:
                    readFields();
                    break;
                case 2:
                    readFields();
                    break;
                case 1:
                    readFields();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            void readFields()
            {
                // Clearing first makes a load replace the current exercises rather than append to
                // them.
                Clear();
                int exerciseCount = reader.ReadLineInt32();
                for (int i = 0; i < exerciseCount; i++)
                {
                    MaxDiffExercise exercise = new MaxDiffExercise(project);
                    exercise.Load(reader, projectConversion, dependencies);
                    Add(exercise);
                }
                // Files older than version 4 hold an extra integer after the exercises, and it is
                // read and discarded. For example, version 2 reads the exercises, the discarded
                // integer and the print settings, but no flag.
                if (version < CurrentFileVersion)
                    reader.ReadLineInt32();
                if (version >= 2)
                    PrintSettings.Load(reader, projectConversion, dependencies);
                if (version >= 3)
                    AccumulateByItemNumbers = reader.ReadLineBoolean();
                // Names are registered only after all exercises are read. A rejected name throws,
                // leaving the loaded exercises in the collection and the earlier names registered.
                foreach (MaxDiffExercise exercise in this)
                {
                    if (!project.NameManager.TryAdd(exercise.Name, NameType.Question, out var reasonCannot, false))
                        throw new Exception($"The MaxDiff exercise name '{exercise.Name}' is invalid for the following reason: {reasonCannot}");
                }
            }
        }

        private void AddNumberOfItemsConversionEvent(ILighthouseProject project, IProjectConversion projectConversion)
        {
            // Runs only when the conversion cache holds a non-empty list of exercise id and
            // item-count pairs.
            if (projectConversion.TryGetConversionCacheItem<IList<(string exerciseId, int numberOfItems)>>("MaxDiffNumberOfItems", out var cacheItem) && cacheItem.Count > 0)
            {
                // The authoring symbol table is refreshed before the verifiers below read it.
                project.CalvaVelManager.RefreshCache(SymbolTableType.Authoring);
                // There were constructed MaxDiffs in this project that have the Number of Items field set. Need to update the CL's with SetListLength if not present.
                foreach (var (exerciseId, numberOfItems) in cacheItem)
                {
                    // First throws if no loaded exercise has the cached id.
                    var exercise = this.Where(e => e.ExerciseId == exerciseId).First();
                    // Lists that are missing or not constructed lists are skipped.
                    var iList = project.ListManager.FirstOrDefault(x => x.Name == exercise.ListName);
                    if (iList != null)
                    {
                        if (iList is ConstructedList cl)
                        {
                            var verifier = new MaxDiffConstructedListVerifier(exercise.ListName, project.CalvaVelManager.AuthoringSymbolTable, project.CalvaVelManager.AuthoringConfiguration);
                            int? setListLength = null;
                            var verifierResults = verifier.Verify(cl.Script, out setListLength);
                            // A note is added only when the first verifier result is an error, a
                            // SetListLength was found, and it differs from the cached count. A
                            // count of -1 is shown as undefined. For example, a cached 12 against
                            // SetListLength 10 adds a note, while 10 against 10 adds nothing.
                            if (verifierResults.First().Severity == CalvaVelResultStatus.Error && setListLength.HasValue && setListLength != numberOfItems)
                                projectConversion.AddConversionNote($"MaxDiff '{exercise.Name}' Number of Items ({(numberOfItems == -1 ? "undefined" : numberOfItems.ToString())}) was inconsistent with the constructed list's SetListLength value ({setListLength}). This version now has no Number of Items field for MaxDiffs with constructed lists, but the constructed list still has a SetListLength value ({setListLength}).");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the description, a blank line, one exercise name per line and then the query
        /// body. Only a No answer sets Cancel, and any other dialog result lets the change proceed.
        /// </summary>
        internal static QueryMessageResult QueryMessage(string description, string queryBody, IEnumerable<string> exerciseNames)
        {
            bool isCancel = false;
            var sb = new StringBuilder(description + "\n\n");
            foreach (var exerciseName in exerciseNames)
                sb.AppendLine(exerciseName);
            sb.Append("\n" + queryBody);
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(sb.ToString(), "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.No)
            {
                isCancel = true;
            }

            return new QueryMessageResult { Cancel = isCancel };
        }
        /// <summary>
        /// Saves the specified writer.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The write order must match readFields. Since version 4 is written, no discarded
            // integer follows the exercises.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            foreach (MaxDiffExercise exercise in this)
                exercise.Save(writer, dependencies);
            PrintSettings.Save(writer, dependencies);
            writer.WriteLine(AccumulateByItemNumbers);
        }
        #endregion

        #region IStudyNode members
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Returns the manager itself, so callers enumerate the live exercise collection rather
            // than a copy.
            return this;
        }
        #endregion

        #region IStudyNodeVisitor members
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Only this node is passed to the visitor, and descending into children is left to the
            // visitor.
            visitor.Visit(this);
        }
        #endregion
    }
}
