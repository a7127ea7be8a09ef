/*
 * Holds the project's CBC exercises and passes each project-level operation on to them in order:
 * study verification, cloning, message handling, survey printing, upload symbol loading and
 * persistence. Save writes a version-4 layout of version, exercise count, each exercise and then
 * the print settings. Load reads versions 1 to 4, clears the collection, rebuilds the exercises,
 * and then registers each exercise name with the project's NameManager. Message handling forwards
 * each event to every exercise first and stops at the first failure. Only then does it process CBC
 * deletion requests, removing the exercise and its name and broadcasting the deletion.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Wrapper class for CBC exercise collections.
    /// </summary>
    public class CbcManager : ExerciseManager<CbcExercise>, ICloneable<CbcManager>, ICloneable, IMessageEventListener, IPrintSurvey, IManageExportSymbols, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Save writes this value, and Load has a case for it. Raising it needs a matching new case
        /// in Load, or files saved at the new version will fail to load.
        /// </summary>
        private const int CurrentFileVersion = 4;
        
        public CbcManager() { }

        /// <summary>
        /// Whether a question type is a CBC choice task (random or fixed).
        /// </summary>
        public static bool IsCBC(QuestionType questionType) => BRASATEC.ZaldeVia.Extensions.QuestionTypeExtensions.IsCbc(questionType);

        #region StudyVerify Method

        public void StudyVerify(ErrorQueryResultList oResults)
        {
            foreach (CbcExercise exercise in this)
            {
                exercise.StudyVerify(oResults);
            }
        }

        #endregion

        #region ICloneable<CbcManager> Members

        /// <summary>
        /// Each exercise is cloned through its own Clone and the print settings are cloned too, so
        /// the copy holds no references to this manager's exercises.
        /// </summary>
        public CbcManager Clone()
        {
            CbcManager oClone = new CbcManager
            {
                PrintSettings = PrintSettings.Clone()
            };
            oClone.AddRange(this.Select(x => x.Clone()));
            return oClone;
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IMessageEventListener Members

        string IMessageEventListener.Id => GetType().Name;

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // The dependencies must contain the "ILighthouseProject" key, or the dictionary
            // indexer throws before any exercise is reached.
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            // Exercises see the event before the deletion handling below. If any exercise fails,
            // its response is returned and a deletion request is not carried out.
            foreach (var exercise in this)
            {
                var messageEventResponse = ((IMessageEventListener)exercise).ProcessMessage(messageEvent, dependencies);

                if (!messageEventResponse.Success)
                {
                    return messageEventResponse;
                }
            }

            // Deletion requests for other exercise types, or for IDs not in this collection, fall
            // through to a default success response.
            if (messageEvent is ExerciseDeletionRequestedEvent exerciseDeletionRequestedEvent &&
                exerciseDeletionRequestedEvent.ExerciseType == ExerciseType.Cbc)
            {
                var exercise = ExerciseById(exerciseDeletionRequestedEvent.ExerciseId);

                if (exercise != null)
                {
                    // The exercise is looked up before removal so its name can be freed in the
                    // NameManager. The deleted event is broadcast only after the exercise is gone.
                    lighthouseProject.NameManager.Remove(exercise.Name);

                    RemoveById(exerciseDeletionRequestedEvent.ExerciseId);

                    lighthouseProject.BroadcastMessage(new ExerciseDeletedEvent
                    {
                        ExerciseType = exerciseDeletionRequestedEvent.ExerciseType,
                        ExerciseId = exerciseDeletionRequestedEvent.ExerciseId
                    }, null);
                }
            }

            return new MessageEventResponse();
        }

        #endregion

        #region PrintSurvey.NodeExporter.IPrintNodeCollection Members

        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            // Produces either nothing or exactly one "CBC Section" node, and only for text
            // printing with at least one exercise. Each exercise's nodes become its children.
            if ((enumMethod == PrintSurveyMethod.Text) && (Count > 0))
            {
                CheckTreeViewNode oCbcNode = PrintSettings.GetCheckTreeViewNode();
                oCbcNode.Name = "CBC Section";

                foreach (var treeViewNodes in from CbcExercise item in this
                                              select item.GetTreeViewNodes(enumMethod) into treeViewNodes
                                              select treeViewNodes)
                {
                    oCbcNode.Children.AddRange(treeViewNodes);
                }

                yield return oCbcNode;
            }
        }

        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool blnReturn;

            if ((enumMethod == PrintSurveyMethod.Text) && (Count > 0))
            {
                // Consumes the first node from the shared list, so it must match the node
                // GetTreeViewNodes yielded; the same text-method and non-empty checks are repeated
                // to stay in step.
                var oCbcNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                blnReturn = PrintSettings.SetCheckTreeViewNode(oCbcNode);

                // The non-short-circuit | makes every exercise's SetTreeViewNodes run on the
                // children even after one returns true. The result is true if the print settings
                // or any exercise reported true.
                blnReturn = this.Aggregate(blnReturn, (current, cbcExercise) => current | cbcExercise.SetTreeViewNodes(oCbcNode.Children, enumMethod));
            }
            else
            {
                blnReturn = false;
            }

            return blnReturn;
        }

        #endregion

        #region IPrintNode Members

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            // Printing is skipped unless it is forced or the CBC print settings are checked.
            if (!bForce && !PrintSettings.Checked)
            {
                return;
            }

            if (Count > 0)
            {
                oFile.Header1("CBC Section");

                foreach (CbcExercise oCbcExercise in this)
                {
                    oCbcExercise.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
                }
            }
        }

        #endregion

        #region IManageExportSymbols Members

        public IEnumerable<string> FriendlyItems { get; } = Array.Empty<string>();

        public IEnumerable<string> AllSymbolNames { get; } = Array.Empty<string>();

        /// <summary>
        /// Concatenates each exercise's symbols in collection order. The same progress and
        /// cancellation token are shared by all of them.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
        {
            var colSymbols = new List<UploadSymbol>();
            foreach (var cbcExercise in this)
            {
                colSymbols.AddRange(cbcExercise.LoadUploadSymbols(lighthouseProject, enumType, progress, cancellationToken));
            }
            return colSymbols;
        }

        #endregion

        #region IPersistData Members

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            int iFileVersion = reader.ReadLineInt32();

            // Files older than the current version load only if the reader agrees to convert them.
            // Versions above 4 reach the default case.
            if (iFileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (iFileVersion)
            {
                case 4:
                    // Version 4 is a count of exercises, each exercise in turn, and then the print
                    // settings, which is the layout Save writes.
                    Clear();
                    var copies = reader.ReadLineInt32();
                    for (var i = 0; i < copies; i++)
                    {
                        var exercise = new CbcExercise(lighthouseProject);
                        exercise.Load(reader, projectConversion, dependencies);
                        Add(exercise);
                    }
                    PrintSettings.Load(reader, projectConversion, dependencies);

                    foreach (var exercise in this)
                    {
                        if (!lighthouseProject.NameManager.TryAdd(exercise.Name, NameType.Exercise, out var reason, false))
                        {
                            throw new Exception($"The CBC exercise name '{exercise.Name}' is invalid for the following reason: {reason}");
                        }
                    }
                    break;
                case 3:
                    Clear();
                    copies = reader.ReadLineInt32();
                    for (var i = 0; i < copies; i++)
                    {
                        var exercise = new CbcExercise(lighthouseProject);
                        exercise.Load(reader, projectConversion, dependencies);
                        Add(exercise);
                    }
                    // Version 3 matches version 4 except for one extra integer between the
                    // exercises and the print settings, which is read and discarded.
                    reader.ReadLineInt32();
                    PrintSettings.Load(reader, projectConversion, dependencies);

                    foreach (var exercise in this)
                    {
                        if (!lighthouseProject.NameManager.TryAdd(exercise.Name, NameType.Exercise, out var reason, false))
                        {
                            throw new Exception($"The CBC exercise name '{exercise.Name}' is invalid for the following reason: {reason}");
                        }
                    }
                    break;
                case 1:
                case 2:
                    // Versions 1 and 2 hold a single exercise with no count and no print settings,
                    // so the print settings keep their current values.
                    Clear();
                    var cbcExercise = new CbcExercise(lighthouseProject);
                    dependencies["fileVersion"] = iFileVersion; // Pass in the file version to load to handle previous versions
                    cbcExercise.Load(reader, projectConversion, dependencies);
                    dependencies.Remove("fileVersion"); //Remove to not leak into Save
                    Add(cbcExercise);

                    // Names are registered only after loading finishes. An invalid name aborts the
                    // load with the NameManager's reason, leaving the collection already
                    // populated.
                    foreach (var exercise in this)
                    {
                        if (!lighthouseProject.NameManager.TryAdd(exercise.Name, NameType.Exercise, out var reason, false))
                        {
                            throw new Exception($"The CBC exercise name '{exercise.Name}' is invalid for the following reason: {reason}");
                        }
                    }
                    break;
                default:
                    // Reached for any version outside 1 to 4, including versions newer than
                    // CurrentFileVersion.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The field order here must stay in step with case 4 of Load.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);

            foreach (CbcExercise item in this)
            {
                item.Save(writer, dependencies);
            }
            PrintSettings.Save(writer, dependencies);
        }

        #endregion

        #region IStudyNode Members

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // The manager is itself the sequence of its exercises, which serve as its study-node
            // children.
            return this;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
