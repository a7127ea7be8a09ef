/*
 * Keeps the project's ACBC exercises and passes project-wide work on to each of them in order:
 * cloning, print-survey trees and printing, upload symbols, error queries and saving or loading.
 * As a message listener, it first asks the user to confirm list edits that touch lists an exercise
 * uses. It then forwards the message to every exercise and stops at the first failure. Finally it
 * carries out ACBC exercise deletion requests by freeing the name, removing the exercise and
 * broadcasting the deletion. Load and the message handler need the project under the
 * "ILighthouseProject" key in dependencies. Load also registers every loaded exercise name with
 * the project's name manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using LighthouseStudio.Core;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes {
    public class AcbcManager : ExerciseManager<AcbcExercise>, ICloneable<AcbcManager>, IMessageEventListener,
        IPrintSurvey, IManageExportSymbols, ISupportErrorQueries, IPersistProjectData, IStudyNode {
        /// <summary>
        /// Written first by Save and matched by the first case in Load.
        /// </summary>
        private const int CurrentFileVersion = 3;

        public AcbcManager() {}

        public int QstOffset { get; set; }

        /// <summary>
        /// Returns null when there are no exercises. Otherwise it returns a lookup named
        /// "ACBCLookup" that maps each exercise name to that exercise's QstOffset.
        /// </summary>
        public IQstItem GetQstObject() {
            if (Count == 0) return null;
            var dict = new QstItemDictionary("ACBCLookup", false);

            foreach (AcbcExercise e in this)
                dict.Add(e.Name, new QstOffset(e.QstOffset));

            return dict;
        }

        /// <summary>
        /// Builds a new manager with cloned print settings and a clone of each exercise, in the
        /// same order. QstOffset is not set on the copy.
        /// </summary>
        public AcbcManager Clone() {
            var clone = new AcbcManager {
                PrintSettings = PrintSettings.Clone()
            };

            clone.AddRange(this.Select(x => x.Clone()));

            return clone;
        }

        #region Implementation of ICloneable

        object System.ICloneable.Clone() {
            return Clone();
        }

        #endregion

        #region Implementation of IMessageEventListener

        /// <summary>
        /// Uses the runtime type name, so a derived class reports its own name.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        MessageEventResponse IMessageEventListener.ProcessMessage(
            IMessageEvent messageEvent,
            IDictionary<string, object> dependencies) {
            // The prompt is the description, a blank line, one exercise name per line, and then
            // the question. Answering No sets Cancel; Yes leaves it false.
            QueryMessageResult queryUser(
                string strDescription,
                string strQuestionForUser,
                IEnumerable<string> oExerciseNames) {
                var bCancelBroadcast = false;
                var oQuestion = new StringBuilder(strDescription + "\n\n");
                foreach (string strExerciseName in oExerciseNames)
                    oQuestion.AppendLine(strExerciseName);
                oQuestion.Append("\n" + strQuestionForUser);
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(oQuestion.ToString(),
                        "Lighthouse Studio",
                        UserInteractionOption.YesNo, UserInteractionIcon.Question) ==
                    UserInteractionResult.No) bCancelBroadcast = true;
                return new QueryMessageResult {Cancel = bCancelBroadcast};
            }

            // The cast fails if the entry under this key is not a project.
            var oProject = (ILighthouseProject) dependencies["ILighthouseProject"];

            switch (messageEvent) {
                // The handled cases that return here are never forwarded to the exercises.
                // ListItemsCanMoveEvent breaks instead, so it also reaches the forwarding loop
                // below.
                case ListItemsCanAddEvent event_:
                    {
                        // Check other exercises for use of a the provided list
                        IEnumerable<AcbcExercise> colInUse =
                            from e in this
                            where e.AttributeListManager.IsListUsed(event_.ListName)
                            select e;
                        // Asks only if an exercise other than the one owning the question uses the
                        // list. If no exercise matches the question name, the left side is null
                        // and every user counts. For example, with list users A and B and the
                        // question in A, B differs, so the prompt lists both A and B.
                        if (colInUse.Any(e =>
                                ExerciseByQuestionName(event_.QuestionName)?.Name != e.Name)) {
                            QueryMessageResult oResult = queryUser("The following ACBC exercises are using the list to which the item will be added:", "Are you sure you want to add the list member(s)?",
                                from e in colInUse
                                select e.Name);
                            if (oResult.Cancel)
                                return new MessageEventResponse("canceled", this, false);
                        }
                    }
                    return new MessageEventResponse();
                case ListItemsCanDeleteEvent event_: {
                    // Check other exercises for use of a the provided list members
                    IEnumerable<string> colInUse =
                        from e in this
                        where e.AttributeListManager.IsListUsed(event_.ListName)
                        select e.Name;
                    // Unlike the add case, this asks whenever any exercise uses the list,
                    // including the one being edited.
                    if (colInUse.Any()) {
                        QueryMessageResult oResult = queryUser("The following ACBC exercises are using one or more of the list members that are about to be deleted:", "Are you sure you want to delete the specified list members?", colInUse);
                        if (oResult.Cancel)
                            return new MessageEventResponse("canceled", this, false);
                    }

                    return new MessageEventResponse();
                }
                case ListItemsCanMoveEvent event_: {
                    // Find exercises that use this constructed list.  If none, do nothing
                    IEnumerable<string> colInUse = from e in this
                        where e.AttributeListManager.IsListUsed(event_.ListName)
                        select e.Name;
                    if (colInUse.Any()) {
                        QueryMessageResult oResult = queryUser("The following ACBC exercises are using one or more of the list members that are about to be moved:", "Are you sure you want to move the specified list members?", colInUse);
                        if (oResult.Cancel)
                            return new MessageEventResponse("canceled", this, false);
                    }

                    // After the user confirms, or when no exercise uses the list, the event goes
                    // on to each exercise.
                    break;
                }
                case ParentListCanChangeEvent event_: {
                    // Find exercises that use this constructed list.  If none, do nothing
                    IEnumerable<string> colInUse = from e in this
                        where e.AttributeListManager.IsListUsed(event_.ListName)
                        select e.Name;
                    if (colInUse.Any()) {
                        QueryMessageResult oResult = queryUser("The following ACBC exercises use the constructed list whose parent is about to be changed:", "Are you sure you want to change the parent list?", colInUse);
                        if (oResult.Cancel)
                            return new MessageEventResponse("canceled", this, false);
                    }

                    return new MessageEventResponse();
                }
            }

            // The first exercise that returns a failed response stops the loop. Later exercises
            // and the deletion step below are then skipped.
            foreach (AcbcExercise exercise in this) {
                MessageEventResponse result = ((IMessageEventListener) exercise).ProcessMessage(messageEvent, dependencies);
                if (!result.Success) return result;
            }

            // Deletion runs only after every exercise accepted the message, and only for ACBC
            // requests. An unknown id does nothing.
            if (messageEvent is ExerciseDeletionRequestedEvent event2 &&
                event2.ExerciseType == ExerciseType.Acbc) {
                AcbcExercise exerciseToDelete = ExerciseById(event2.ExerciseId);

                if (exerciseToDelete != null) {
                    // The name is released before the exercise is removed. Listeners then receive
                    // the deletion event after the collection has changed.
                    oProject.NameManager.Remove(exerciseToDelete.Name);
                    RemoveById(event2.ExerciseId);
                    oProject.BroadcastMessage(new ExerciseDeletedEvent {
                        ExerciseId = event2.ExerciseId
                    });
                }
            }

            return new MessageEventResponse();
        }

        #endregion

        #region Implementation of IPrintSurvey

        /// <summary>
        /// Gives a single "ACBC Section" node holding every exercise's nodes, but only for text
        /// printing with at least one exercise. Otherwise it gives nothing. The body runs only when
        /// the result is enumerated.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod) {
            if (enumMethod == PrintSurveyMethod.Text && Count > 0) {
                CheckTreeViewNode node = PrintSettings.GetCheckTreeViewNode();
                node.Name = "ACBC Section";

                foreach (AcbcExercise acbcExercise in this) node.Children.AddRange(acbcExercise.GetTreeViewNodes(enumMethod));

                yield return node;
            }
        }

        /// <summary>
        /// Must be called with nodes in the same order GetTreeViewNodes produced them, because it
        /// takes and removes the first node as the ACBC section. The plain | calls every exercise
        /// even after one returns true. The result is true if any call returned true.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes,
            PrintSurveyMethod enumMethod) {
            var bChecked = false;
            if (enumMethod == PrintSurveyMethod.Text && Count > 0) {
                CheckTreeViewNode oACBCNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                bChecked |= PrintSettings.SetCheckTreeViewNode(oACBCNode);
                bChecked = this.Aggregate(bChecked,
                    (current, acbcExercise) => current | acbcExercise.SetTreeViewNodes(oACBCNode.Children, enumMethod));
            }

            return bChecked;
        }

        public void PrintToFile(IPrintToFile oFile,
            IDictionary<string, object> dependencies,
            bool bForce,
            ref Hashtable dictSettings) {
            // Prints nothing unless the section is checked or bForce is set. The header appears
            // only when exercises exist.
            if (!PrintSettings.Checked && !bForce) return;

            if (Count > 0) {
                oFile.Header1("ACBC Section");
                foreach (AcbcExercise e in this)
                    e.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            }
        }

        #endregion

        #region Implementation of ISupportUploadSymbols

        /// <summary>
        /// The manager itself contributes no friendly items or symbol names.
        /// </summary>
        public IEnumerable<string> FriendlyItems => Array.Empty<string>();

        public IEnumerable<string> AllSymbolNames => Array.Empty<string>();

        /// <summary>
        /// Collects each exercise's symbols into one list before returning. The progress reporter
        /// and cancellation token are handed to each exercise unchanged.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(
            ILighthouseProject lighthouseProject,
            SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken) {
            var results = new List<UploadSymbol>();
            foreach (AcbcExercise exercise in this)
                results.AddRange(exercise.LoadUploadSymbols(lighthouseProject, enumType, progress, cancellationToken));

            return results;
        }

        #endregion

        #region Implementation of ISupportErrorQueries

        /// <summary>
        /// Concatenates the error results of all exercises in collection order.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies) {
            var results = new ErrorQueryResultList();

            foreach (AcbcExercise exercise in this)
                results.AddRange(exercise.QueryErrors(dependencies));

            return results;
        }

        #endregion

        #region Implementation of IPersistProjectData

        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies) {
            var oProject = (ILighthouseProject) dependencies["ILighthouseProject"];

            var nFileVersion = reader.ReadLineInt32();
            // Older layouts are read only if the reader agrees to convert.
            if (nFileVersion < 3 && !reader.ShouldConvert()) throw new ProjectConversionCanceledException();

            switch (nFileVersion) {
                case CurrentFileVersion:
                    readVersion3();

                    void readVersion3() {
                        // Clearing first makes a load replace the current exercises rather than
                        // add to them.
                        Clear();
                        // Each exercise's Load consumes its own section of the stream, so
                        // exercises must be read one after another before the print settings.
                        var nCount = reader.ReadLineInt32();
                        for (var n = 0; n < nCount; ++n) {
                            var oACBC = new AcbcExercise(oProject);
                            oACBC.Load(reader, projectConversion, dependencies);
                            Add(oACBC);
                        }

                        PrintSettings.Load(reader, projectConversion, dependencies);

                        // Names are registered only after every exercise is read. The first
                        // rejected name throws with the name manager's reason.
                        foreach (AcbcExercise oAcbcExercise in this) {
                            if (!oProject.NameManager.TryAdd(oAcbcExercise.Name, NameType.Exercise, out string strReason))
                                throw new Exception("The ACBC exercise name '" + oAcbcExercise.Name +
                                                    "' is invalid for the following reason: " + strReason);
                        }
                    }

                    break;
                case 2:
                    readVersion2();

                    void readVersion2() {
                        Clear();
                        var nCount = reader.ReadLineInt32();
                        for (var n = 0; n < nCount; ++n) {
                            var oACBC = new AcbcExercise(oProject);
                            oACBC.Load(reader, projectConversion, dependencies);
                            Add(oACBC);
                        }

                        // Version 2 stores an extra integer between the exercises and the print
                        // settings; it is read and dropped.
                        reader.ReadLineInt32();
                        PrintSettings.Load(reader, projectConversion, dependencies);

                        foreach (AcbcExercise oAcbcExercise in this) {
                            if (!oProject.NameManager.TryAdd(oAcbcExercise.Name, NameType.Exercise, out string strReason))
                                throw new Exception("The ACBC exercise name '" + oAcbcExercise.Name +
                                                    "' is invalid for the following reason: " + strReason);
                        }
                    }

                    break;
                case 1:
                    readVersion1();

                    void readVersion1() {
                        Clear();
                        var nCount = reader.ReadLineInt32();
                        for (var n = 0; n < nCount; ++n) {
                            var oACBC = new AcbcExercise(oProject);
                            oACBC.Load(reader, projectConversion, dependencies);
                            Add(oACBC);
                        }

                        // Version 1 has the extra integer but no print settings, so PrintSettings
                        // keeps its current values.
                        reader.ReadLineInt32();
                        foreach (AcbcExercise oAcbcExercise in this) {
                            if (!oProject.NameManager.TryAdd(oAcbcExercise.Name, NameType.Exercise, out string strReason))
                                throw new Exception("The ACBC exercise name '" + oAcbcExercise.Name +
                                                    "' is invalid for the following reason: " + strReason);
                        }
                    }

                    break;
                default:
                    // Unknown versions, including ones above 3, fail with the current reader line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the version 3 layout that Load's first case reads: version, exercise count, each
        /// exercise, then the print settings.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            foreach (AcbcExercise oACBC in this)
                oACBC.Save(writer, dependencies);

            PrintSettings.Save(writer, dependencies);
        }

        #endregion

        #region Implementation of IStudyNode

        /// <summary>
        /// The children are the live exercise collection itself, not a snapshot.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() {
            return this;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor) {
            visitor.Visit(this);
        }

        #endregion
    }
}
