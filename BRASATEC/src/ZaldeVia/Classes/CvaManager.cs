using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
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

    /// <summary>
    /// The collection of CvaExercise objects.
    /// </summary>
    public class CvaManager : ExerciseManager<CvaExercise>, ICloneable<CvaManager>, System.ICloneable, IMessageEventListener, IPrintSurvey, IManageExportSymbols, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// The <see cref="TextStreamWriter"/> version to use when saving the object to a file.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="CvaManager"/> class.
        /// </summary>
        public CvaManager()
        {
        }

        /// <summary>
        /// Verifies the settings that affect the study.
        /// </summary>
        /// <param name="oResults">
        /// Results of query.  Verify method will add entry if
        /// verify fails for some reason.
        /// </param>
        public void StudyVerify(ErrorQueryResultList oResults)
        {
            // Each exercise appends its own entries to the shared result list; the manager adds no
            // checks of its own.
            foreach (var exercise in this)
            {
                exercise.StudyVerify(oResults);
            }
        }

        /// <summary>
        /// Performs a deep copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public CvaManager Clone()
        {
            // Print settings and every exercise are cloned, so the copy shares no mutable state
            // with this manager.
            var copy = new CvaManager { PrintSettings = this.PrintSettings.Clone() };
            copy.AddRange(this.Select(x => x.Clone()));
            return copy;
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        object System.ICloneable.Clone() => this.Clone();

        #region IMessageEventListener Members

        /// <summary>
        /// Gets the Id of this listener.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Provides an opportunity to respond to a message.
        /// </summary>
        /// <param name="messageEvent">The message being transmitted.</param>
        /// <param name="dependencies">data dependencies. Recognized entries are: ConjointExperiment, ILighthouseProject, IViewModelFactory</param>
        /// <returns>
        /// A response. If the task was not completed, such as if the task was
        /// paused, the message will be transmitted to the next listener.
        /// </returns>
        /// <inheritdoc/>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Throws KeyNotFoundException if the dependencies lack the project, even for messages
            // unrelated to deletion.
            var lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];

            // Exercises see every message first; the first failed response stops the loop and is
            // returned before the manager acts on a deletion.
            foreach (CvaExercise exercise in this)
            {
                MessageEventResponse response = ((IMessageEventListener)exercise).ProcessMessage(messageEvent, dependencies);
                if (!response.Success)
                {
                    return response;
                }
            }

            if (messageEvent is ExerciseDeletionRequestedEvent deletionRequestedEvent && deletionRequestedEvent.ExerciseType == global::LighthouseStudio.Core.Abstractions.ExerciseType.Cva)
            {
                // An id not found in this manager is ignored, so deletion requests for other
                // managers' exercises are harmless.
                CvaExercise exercise = ExerciseById(deletionRequestedEvent.ExerciseId);
                if (exercise != null)
                {
                    // The name is released before the exercise leaves the list, so a new exercise
                    // can reuse it right away.
                    lighthouseProject.NameManager.Remove(exercise.Name);
                    RemoveById(deletionRequestedEvent.ExerciseId);
                    // The deleted event is broadcast only after removal, so listeners already see
                    // the updated list.
                    lighthouseProject.BroadcastMessage(new ExerciseDeletedEvent { ExerciseId = deletionRequestedEvent.ExerciseId });
                }
            }

            return new MessageEventResponse();
        }

        #endregion

        #region IPrintMethod Members

        /// <summary>
        /// Gets the tree view nodes.
        /// </summary>
        /// <param name="enumMethod">Enum PrintSurveyMethod.</param>
        /// <returns>List&lt;CheckTreeViewNode&gt; node list.</returns>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            // If this method is applied and we have any CVA exercises, return a node
            if (enumMethod == PrintSurveyMethod.Text && this.Count > 0)
            {
                // First add the global settings for the part-worth tab
                CheckTreeViewNode cvaSettingsNode = this.PrintSettings.GetCheckTreeViewNode();
                // Renames the node taken from the print settings so the tree shows one "CVA
                // Section" heading with each exercise's nodes under it.
                cvaSettingsNode.Name = "CVA Section";
                foreach (CvaExercise cvaExercise in this)
                {
                    cvaSettingsNode.Children.AddRange(cvaExercise.GetTreeViewNodes(enumMethod));
                }

                yield return cvaSettingsNode;
            }
        }

        /// <summary>
        /// Sets the tree view nodes.
        /// </summary>
        /// <param name="colTreeViewNodes">List&lt;CheckTreeViewNode&gt; node list.</param>
        /// <param name="enumMethod">Enum PrintSurveyMethod.</param>
        /// <returns>Boolean indicating success.</returns>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool bAsked = false;
            if (enumMethod == PrintSurveyMethod.Text && this.Count > 0)
            {
                // Consumes the first node in the list; this must be the node that GetTreeViewNodes
                // yielded, so callers pass nodes back in the same order.
                CheckTreeViewNode oCvaNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                // Get the global settings first.
                bAsked |= this.PrintSettings.SetCheckTreeViewNode(oCvaNode);

                // Uses non-short-circuit OR so every exercise still reads its nodes after an
                // earlier one has reported true.
                bAsked = this.Aggregate(
                    bAsked, (current, cvaExercise) => current | cvaExercise.SetTreeViewNodes(oCvaNode.Children, enumMethod));
            }

            return bAsked;
        }

        /// <summary>
        /// Prints to a file.
        /// </summary>
        /// <param name="oFile">An object that prints information to a file.</param>
        /// <param name="dependencies">Data dependencies. See PrintUtilities for recognized entries.</param>
        /// <param name="bForce">A bool indicating whether a printing component should be forced to print.</param>
        /// <param name="dictSettings">Note printsetting hashtable.</param>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            // Without the force flag, an unchecked CVA section prints nothing, including its
            // exercises.
            if (!this.PrintSettings.Checked && !bForce)
            {
                return;
            }

            if (this.Count > 0)
            {
                oFile.Header1("CVA Section");
                foreach (CvaExercise cvaExercise in this)
                {
                    cvaExercise.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
                }
            }
        }

        #endregion

        #region IManageExportSymbols Members

        /// <summary>
        /// Gets a list of friendly name identifiers for all objects in the collection.
        /// </summary>
        public IEnumerable<string> FriendlyItems => Array.Empty<string>();

        /// <summary>
        /// Gets a list of all symbol names in use in <see cref="ExerciseBase"/> or its subclasses.
        /// </summary>
        public IEnumerable<string> AllSymbolNames => Array.Empty<string>();

        /// <summary>
        /// Gets a list of <see cref="UploadSymbol"/> defined in this object's items.
        /// </summary>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        /// <param name="enumType">An enum value that indicates which properties to examine.</param>
        /// <param name="progress">A method used to report progress for a long operation. May be null.</param>
        /// <param name="cancellationToken">The cancellation token. May be null.</param>
        /// <returns>A list of <see cref="UploadSymbol"/>.</returns>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress = null, CancellationToken cancellationToken = default)
        {
            var symbols = new List<UploadSymbol>();
            foreach (CvaExercise exercise in this)
            {
                symbols.AddRange(exercise.LoadUploadSymbols(lighthouseProject, enumType, progress, cancellationToken));
            }

            return symbols;
        }

        #endregion

        /// <summary>
        /// Loads an object from a text reader.
        /// </summary>
        /// <param name="reader">The <see cref="TextStreamReader"/> to use for verification, and from which to obtain the object.</param>
        /// <param name="projectConversion">The project conversion. Private data is loaded onto this object.</param>
        /// <param name="dependencies">
        /// Other data dependencies.
        ///
        /// Recognized entries are:
        /// <list type="bullet">
        /// <item><term>ILighthouseProject</term>
        /// <description>The project in which this Exercise will be saved.</description></item>
        /// </list>.
        /// </param>
        /// <exception cref="InvalidFileVersionException">
        /// The file version contained in <paramref name="reader"/> is not valid.
        /// </exception>
        /// <exception cref="LoadException">
        /// The object could not be loaded successfully from <paramref name="reader"/>. The reason is indicated by the
        /// inner exception.
        /// </exception>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The project is fetched before the version check, so a missing entry fails the load
            // at once for every version.
            var lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 3:
                    LoadV3(reader);
                    break;

                case 2:
                    LoadV2(reader);
                    break;

                case 1:
                    LoadV1(reader);
                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Action to do with v3 file format
            void LoadV3(TextStreamReader reader)
            {
                // Clear first so that loading into a manager that is already populated replaces
                // its exercises instead of appending.
                Clear();
                int count = reader.ReadLineInt32();
                for (int i = 0; i < count; i++)
                {
                    var exercise = new CvaExercise(lighthouseProject);
                    exercise.Load(reader, projectConversion, dependencies);
                    Add(exercise);
                }

                PrintSettings.Load(reader, projectConversion, dependencies);
                foreach (var exercise in this)
                {
                    // Names are registered only after all exercises and print settings have been
                    // read; a duplicate or invalid name aborts the whole load.
                    if (!lighthouseProject.NameManager.TryAdd(exercise.Name, NameType.Exercise, out string reason, false))
                    {
                        throw new Exception($"The CVA exercise name '{exercise.Name}' is invalid for the following reason: {reason}");
                    }
                }
            }

            // Action to do with v2 file format
            void LoadV2(TextStreamReader reader)
            {
                Clear();
                int count = reader.ReadLineInt32();
                for (int i = 0; i < count; i++)
                {
                    var exercise = new CvaExercise(lighthouseProject);
                    exercise.Load(reader, projectConversion, dependencies);
                    Add(exercise);
                }

                // Version 2 stored an extra counter at this position; it is read only to keep the
                // following reads aligned.
                _ = reader.ReadLineInt32(); // Was NextItemNumber

                PrintSettings.Load(reader, projectConversion, dependencies);
                foreach (var exercise in this)
                {
                    if (!lighthouseProject.NameManager.TryAdd(exercise.Name, NameType.Exercise, out string reason, false))
                    {
                        throw new Exception($"The CVA exercise name '{exercise.Name}' is invalid for the following reason: {reason}");
                    }
                }
            }

            // Action to do with v1 file format
            void LoadV1(TextStreamReader reader)
            {
                // A version 1 file holds exactly one exercise and no print settings.
                Clear();
                var exercise = new CvaExercise(lighthouseProject);
                // Passes the outer file version to the exercise through dependencies, and removes
                // it afterwards so later loads do not see a stale value.
                dependencies["fileVersion"] = fileVersion;
                exercise.Load(reader, projectConversion, dependencies);
                dependencies.Remove("fileVersion");
                Add(exercise);
                if (!lighthouseProject.NameManager.TryAdd(exercise.Name, NameType.Exercise, out string reason, false))
                {
                    throw new Exception($"The CVA exercise name '{exercise.Name}' is invalid for the following reason: {reason}");
                }
            }
        }

        /// <summary>
        /// Saves this instance to a text writer.
        /// </summary>
        /// <param name="writer">The <see cref="TextStreamWriter"/> to use for saving.</param>
        /// <param name="dependencies">
        /// Other data dependencies.
        /// </param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The writes follow the version 3 layout that LoadV3 reads: version, count, each
            // exercise, then print settings.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(this.Count);
            foreach (var exercise in this)
            {
                exercise.Save(writer, dependencies);
            }

            this.PrintSettings.Save(writer, dependencies);
        }

        #region IStudyNode implementation

        /// <inheritdoc />
        public IEnumerable<IStudyNode> GetStudyNodeChildren() => this;

        /// <inheritdoc />
        public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);

        #endregion
    }
}
