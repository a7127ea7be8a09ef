using LighthouseStudio.Core.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using System.Linq;
using System.Threading;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes {
  /// <summary>
  /// Represents a collection of importance question exercises. Provides methods for
  /// adding, removing, and modifying the data, creating a SDIF QST item of the entire imoprtance
  /// question collection, and saving to / loading from a text stream.
  /// </summary>
  public class AcaManager : ExerciseManager<AcaExercise>, ICloneable<AcaManager>, IMessageEventListener, IPrintSurvey, IManageExportSymbols, IPersistProjectData, IStudyNode {
    #region Constants
    /// <summary>
    /// Versions 3 and 4 store a list of exercises, and versions 1 and 2 store one exercise. Any
    /// other version is rejected.
    /// </summary>
    private const int CurrentFileVersion = 4;
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Constructor that initailizes a new instance of the <see cref="AcaManager"/> class.
    /// </summary>
    public AcaManager() {
    }

    #endregion

    #region Public Properties

    public int QstOffset { get; set; }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Returns an object QstItems that represents this instance in a qst file.
    /// </summary>
    /// <returns>An object of type QstItem.</returns>
    public IQstItem GetQstObject() {
      // With no exercises, no lookup item is exported at all.
      if (Count == 0) {
        return null;
      }

      var oQstItem = new QstItemDictionary("ACALookup", false);

      foreach (var exercise in this) {
        // Each exercise name maps to its offset. Names are registered as unique through
        // NameManager on load.
        oQstItem.Add(exercise.Name, new QstOffset(exercise.QstOffset));
      }

      return oQstItem;
    }

    /// <summary>
    /// Verifies that the exercise is correct using CalvaVel.
    /// </summary>
    /// <param name="oResults">The results of the query.</param>
    public void StudyVerify(ErrorQueryResultList oResults) {
      foreach (var exercise in this) {
        exercise.StudyVerify(oResults);
      }
    }

    public AcaManager Clone() {
      var acaManager = new AcaManager { PrintSettings = PrintSettings.Clone() };
      acaManager.AddRange(this.Select(x => x.Clone()));

      return acaManager;
    }

    object ICloneable.Clone() {
      return Clone();
    }

    #endregion

    #region IMessageEventListener Members

    /// <inheritdoc/>
    string IMessageEventListener.Id {
      get { return GetType().Name; }
    }

    /// <inheritdoc/>
    MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies) {
      var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

      // Offload the event to child objects for processing first.
      foreach (var exercise in this) {
        // Children handle the event first, and the first failure is returned without processing
        // the rest or doing the deletion below.
        var exerciseResponse = ((IMessageEventListener)exercise).ProcessMessage(messageEvent, dependencies);

        if (!exerciseResponse.Success) {
          return exerciseResponse;
        }
      }

      var exerciseDeletionEvent = messageEvent as ExerciseDeletionRequestedEvent;
      // Only ACA deletions are handled, and a non-deletion event gives null here.
      if (exerciseDeletionEvent?.ExerciseType == ExerciseType.Aca) {
        var deletedExercise = ExerciseById(exerciseDeletionEvent.ExerciseId);
        if (deletedExercise != null) {
          // The name is released before removal so it can be reused, and listeners are told only
          // after the exercise is actually gone.
          lighthouseProject.NameManager.Remove(deletedExercise.Name);
          RemoveById(exerciseDeletionEvent.ExerciseId);

          ((IMessageEventManager)lighthouseProject).BroadcastMessage(new ExerciseDeletedEvent {ExerciseId = exerciseDeletionEvent.ExerciseId}, null);
        }
      }

      return new MessageEventResponse();
    }
    #endregion

    #region IPrintSurvey
    /// <inheritdoc/>
    public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod) {
      if (enumMethod == PrintSurveyMethod.Text && Count > 0) {
        var colNode = this.PrintSettings.GetCheckTreeViewNode();
        colNode.Name = "ACA Section";

        foreach (var acaExercise in this) {
          colNode.Children.AddRange(acaExercise.GetTreeViewNodes(enumMethod));
        }

        yield return colNode;
      }
    }

    /// <inheritdoc/>
    public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod) {
      var bChanged = false;

      if (enumMethod == PrintSurveyMethod.Text && Count > 0) {
        // This assumes the node list starts with this section's node, which GetTreeViewNodes
        // yields first. The node is consumed so the following sections read their own nodes.
        var oAcaNode = colTreeViewNodes[0];
        colTreeViewNodes.RemoveAt(0);
        bChanged |= PrintSettings.SetCheckTreeViewNode(oAcaNode);

        // Every exercise is called even after a change is found, because the non-short-circuit "|"
        // is used so that each one applies its settings.
        bChanged |= this.Aggregate(bChanged, (current, acaExercise) => current | acaExercise.SetTreeViewNodes(oAcaNode.Children, enumMethod));
      }

      return bChanged;
    }
    #endregion

    #region IPrintToFile
    /// <summary>
    /// Retrieves the ACA settings in a format that can be transfered to a Hashtable for use
    /// in the ACAPrintTable.cgi script.
    /// </summary>
    /// <param name="oFile">The file to be printed to.</param>
    /// <param name="dependencies">Additional needed dependencies.</param>
    /// <param name="bForce">Should the survey be printed even if it is not checked?</param>
    /// <param name="dictSettings">Settings to be printed to files.</param>
    public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings) {
      // An unchecked section is skipped unless printing is forced.
      if (!PrintSettings.Checked && !bForce) return;

      if (Count > 0) {
        oFile.Header1("ACA Section");

        foreach (var exercise in this) {
          exercise.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
        }
      }
    }
    #endregion

    #region IManageExportSymbols Members
    /// <inheritdoc />
    public IEnumerable<string> FriendlyItems {
      get { return Array.Empty<string>(); }
    }
    /// <inheritdoc />
    public IEnumerable<string> AllSymbolNames {
      get { return Array.Empty<string>(); }
    }
    /// <inheritdoc />
    public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken) {
      var uploadSymbols = new List<UploadSymbol>();
      foreach (var acaExercise in this) {
        uploadSymbols.AddRange(acaExercise.LoadUploadSymbols(lighthouseProject, enumType, progress, cancellationToken));
      }
      return uploadSymbols;
    }
    #endregion

    #region IPersistProjectData Members

    /// <summary>
    /// Loads the class from a text stream.
    /// </summary>
    /// <param name="reader">The text reader to read from.</param>
    /// <param name="dependencies"><see cref="T:System.Collections.Generic.IDictionary`2"/> to
    /// <see cref="T:System.Object" /> of the dependencies this type requires. Keys represent the
    /// lower case names of the interfaces, or nouns, the dependencies provide. Values represent the
    /// actual dependency.</param>
    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies) {
      var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

      var fileVersion = reader.ReadLineInt32();
      if (fileVersion < CurrentFileVersion && !reader.ShouldConvert()) {
        throw new ProjectConversionCanceledException();
      }

      Action action;
      switch (fileVersion) {
          case 4:
              action = () =>
              {
                  // Read number of items.
                  Clear();
                  // Each AcaExercise is built with the project and then loaded from the shared
                  // stream, in the order written by Save.
                  var count = reader.ReadLineInt32();
                  for (var x = 0; x < count; x++) {
                      // Load item.
                      var items = new AcaExercise(lighthouseProject);
                      items.Load(reader, projectConversion, dependencies);
                      Add(items);
                  }

                  PrintSettings.Load(reader, projectConversion, dependencies);

                  // Register all names.
                  foreach (var name in this) {
                      // Names are registered only after all items load. A duplicate or invalid
                      // name aborts the load with the reason that was given.
                      if (!lighthouseProject.NameManager.TryAdd(name.Name, NameType.Exercise, out var errorMessage)) {
                          throw new Exception("The ACA exercise name '" + name.Name + "' is invalid for the following reason: " + errorMessage);
                      }
                  }
              };
              break;
          case 3:
              action = () =>
              {
                  // Read number of items.
                  Clear();
                  var count = reader.ReadLineInt32();
                  for (var x = 0; x < count; x++) {
                      // Load item.
                      var items = new AcaExercise(lighthouseProject);
                      items.Load(reader, projectConversion, dependencies);
                      Add(items);
                  }
                  // Version 3 has an extra integer line here, which is read and discarded so the
                  // print settings line up.
                  reader.ReadLineInt32(); // CacheSettings

                  PrintSettings.Load(reader, projectConversion, dependencies);
                  // Register all names.
                  foreach (var name in this) {
                      if (!lighthouseProject.NameManager.TryAdd(name.Name, NameType.Exercise, out var errorMessage)) {
                          throw new Exception("The ACA exercise name '" + name.Name + "' is invalid for the following reason: " + errorMessage);
                      }
                  }
              };
              break;
        case 2:
        case 1:
          // Old files held one exercise. The file version is passed to it through dependencies and
          // removed afterwards so later loads do not see it. The name is not registered on this
          // path.
          action = () => {
            Clear();
            var acaExercise = new AcaExercise(lighthouseProject);
            dependencies["fileVersion"] = fileVersion;
            acaExercise.Load(reader, projectConversion, dependencies);
            dependencies.Remove("fileVersion");
            Add(acaExercise);
          };
          break;
        default:
          throw new InvalidFileVersionException(reader.Line);
      }

      action();
    }

    /// <summary>
    /// Saves the class to a text stream.
    /// </summary>
    /// <param name="writer">The text writer to write to.</param>
    /// <param name="dependencies"><see cref="T:System.Collections.Generic.IDictionary`2"/> to
    /// <see cref="T:System.Object" /> of the dependencies this type requires. Keys represent the
    /// lower case names of the interfaces, or nouns, the dependencies provide. Values represent the
    /// actual dependency.</param>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
      // The layout is version 4: the count, then each exercise, then the print settings, with no
      // cache line.
      writer.WriteLine(CurrentFileVersion);

      // Save number of items.
      writer.WriteLine(Count);
      foreach (var s in this) {
        // Save item.
        s.Save(writer, dependencies);
      }

      this.PrintSettings.Save(writer, dependencies);
    }

    #endregion

    #region Implementation of IStudyNode

    /// <summary>
    /// Gets an enumerator over the children of the node.
    /// </summary>
    /// <returns>
    /// An enumerator over the children of the node.
    /// </returns>
    public IEnumerable<IStudyNode> GetStudyNodeChildren() {
      return this;
    }

    /// <summary>
    /// Accepts a study node visitor.
    /// </summary>
    /// <param name="visitor">The visitor that will visit properties of this study node before its children. Should not visit children.</param>
    public void AcceptVisitor(IStudyNodeVisitor visitor) {
      visitor.Visit(this);
    }

    #endregion
  }
}
