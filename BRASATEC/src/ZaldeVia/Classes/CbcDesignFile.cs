/*
 * Holds a CBC choice-task design as versions × flattened task/concept/attribute levels and moves
 * it between a versioned binary design file, the design generator and CSV. Designs enter through
 * ReadDesignFile, WriteDesignFile (copying from a CbcDesignerAdapter), WritePreviewDesignFile or
 * ImportFromCsv, and every write of the binary file goes through the private WriteFile, which
 * writes the CurrentVersion format. The count properties and _design are shared state: reading or
 * importing overwrites them, and the export and GetVersion methods index _design with those
 * counts, so a file must be read or written before they are used. Levels are 0-based in memory,
 * with -1 for a hidden attribute, and 1-based in CSV and ConjointDesignVersion output.
 */
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Cbc.Design;
using BRASATEC.Files.Writers;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
  // Designs within a single file all have the same number of tasks, concepts per tasks, and attributes.
  public class CbcDesignFile : IProvideCbcVersion
  {
    /// <summary>
    /// Stored as an int32 in the file header and cast straight back when read, so a number that
    /// matches no member still yields a DesignOriginEnum value; IsGenerated, IsImported and
    /// IsDemoPreview compare against it.
    /// </summary>
    public enum DesignOriginEnum
    {
      Undefined,
      // Design created within Lighthouse Studio
      Generated,
      // Design created outside of Lighthouse Studio and imported
      Imported,
      // Design is a dummy design used in the Demo and previewing a CBC study
      DemoPreview
    };

    private readonly ILighthouseProject _lighthouseProject;
    /// <summary>
    /// One row per version; each row holds NumTasks * NumConceptsPerTask * NumAttributes levels
    /// laid out task by task, then concept, then attribute. Levels are 0-based and HiddenValue
    /// marks an attribute not shown. It is null until a design is read, written or generated, and
    /// ReadDesignFile leaves it untouched when any count in the header is zero.
    /// </summary>
    private int[,] _design;
    private DesignOriginEnum _designOrigin;
    /// <summary>
    /// Set only from format-3 files; reading an older file leaves the previous values, which after
    /// construction are DateTime.MinValue and "Not recorded".
    /// </summary>
    private DateTime _designDate;
    private string _designUser;

    /// <summary>
    /// Starts with every count at zero and no design, so GetVersion rejects any index until a file
    /// is read or a design written; the project is kept for counting task questions and for the
    /// export overwrite check.
    /// </summary>
    public CbcDesignFile(ILighthouseProject lighthouseProject)
    {
      _lighthouseProject = lighthouseProject;
      this.NumVersions = 0;
      this.NumTasks = 0;
      this.NumConceptsPerTask = 0;
      this.NumAttributes = 0;
      this.ExerciseId = null;
      this.DesignerVersion = 0;
      this.DesignId = 0;
      this._designOrigin = DesignOriginEnum.Undefined;
      this._designDate = DateTime.MinValue;
      this._designUser = "Not recorded";
    }

    /// <summary>
    /// Format number written by WriteFile; ReadDesignFile and ReadHeader also accept 1 and 2, which
    /// lack the date and user fields, and format 1 stores the exercise id as an int32 instead of a
    /// string.
    /// </summary>
    private const int CurrentVersion = 3;
    /// <summary>
    /// In memory a hidden attribute is -1; on disk it is the byte 255, since every level is stored
    /// as one unsigned byte. ReadDesignFile and WriteFile convert between the two.
    /// </summary>
    private const int HiddenValue = -1;
    private const byte HiddenValueInFile = 255;
    private const byte DesignerVersionNotApplicable = 0;

    /// <summary>
    /// Written as an int32 in the header; WriteDesignFile and ImportFromCsv take it from the
    /// exercise's DesignId.
    /// </summary>
    public int DesignId
    {
      get; private set;
    }

    public int DesignerVersion
    {
      get; private set;
    }

    /// <summary>
    /// A fixed-length ASCII string in formats 2 and 3; format 1 files hold an int32 that is turned
    /// into its decimal text.
    /// </summary>
    public string ExerciseId
    {
      get; private set;
    }

    /// <summary>
    /// The four counts come from the file header, the exercise, the project or the import, and
    /// together define the row length of _design; ReadDesignFile and the export methods overwrite
    /// them.
    /// </summary>
    public int NumAttributes
    {
      get; private set;
    }

    public int NumConceptsPerTask
    {
      get; private set;
    }

    public int NumTasks
    {
      get; private set;
    }

    public int NumVersions
    {
      get; private set;
    }

    /// <summary>
    /// Replaces this object's header fields and design with the file's contents, dispatching on the
    /// leading int32 format number; any other number throws. The three branches read the same
    /// counts and the same level bytes, differing only in the header fields before them.
    /// </summary>
    public void ReadDesignFile(string designFileName)
    {
      using (var reader = new BinaryReader(File.Open(designFileName, FileMode.Open, FileAccess.Read, FileShare.Read)))
      {
        try
        {
          var version = reader.ReadInt32();
          if (version == CurrentVersion)
          {
            ExerciseId = reader.ReadFixedLengthString(Encoding.ASCII);

            DesignId = reader.ReadInt32();
            _designOrigin = (DesignOriginEnum)reader.ReadInt32();
            _designDate = DateTime.FromBinary(reader.ReadInt64());
            _designUser = reader.ReadFixedLengthString();
            DesignerVersion = reader.ReadByte();
            // Counts are int16 in the file and widened here; they set the loop bounds for the
            // level bytes that follow.
            NumVersions = (int)reader.ReadInt16();
            NumTasks = (int)reader.ReadInt16();
            NumConceptsPerTask = (int)reader.ReadInt16();
            NumAttributes = (int)reader.ReadInt16();
            // A header with any zero count has no level bytes to read, and _design keeps whatever
            // it held before.
            if (NumVersions != 0 && NumTasks != 0 && NumConceptsPerTask != 0 && NumAttributes != 0)
            {
              var designSize = NumTasks * NumConceptsPerTask * NumAttributes;

              _design = new int[NumVersions, designSize];
              for (var v = 0; v < NumVersions; ++v)
              {
                for (var t = 0; t < NumTasks; ++t)
                {
                  for (var c = 0; c < NumConceptsPerTask; ++c)
                  {
                    for (var a = 0; a < NumAttributes; ++a)
                    {
                      // Flat index of task t, concept c, attribute a. With 3 concepts and 4
                      // attributes, task 1 concept 2 attribute 0 lands at 1*12 + 2*4 + 0 = 20, the
                      // same layout WriteFile and the export methods use.
                      var i = t * NumConceptsPerTask * NumAttributes + c * NumAttributes + a;
                      var value = reader.ReadByte();
                      // Byte 255 marks a hidden attribute and becomes -1; every other byte is a
                      // 0-based level.
                      if (value == HiddenValueInFile)
                      {
                        _design[v, i] = HiddenValue;
                      }
                      else
                      {
                        _design[v, i] = value;
                      }
                    }
                  }
                }
              }
            }
          }
          else if (version == 2)
          {
            // Format 2 has no date or user name, so _designDate and _designUser are not changed by
            // this branch.
            ExerciseId = reader.ReadFixedLengthString(Encoding.ASCII);
            DesignId = reader.ReadInt32();
            _designOrigin = (DesignOriginEnum)reader.ReadInt32();
            DesignerVersion = reader.ReadByte();
            NumVersions = (int)reader.ReadInt16();
            NumTasks = (int)reader.ReadInt16();
            NumConceptsPerTask = (int)reader.ReadInt16();
            NumAttributes = (int)reader.ReadInt16();
            if (NumVersions != 0 && NumTasks != 0 && NumConceptsPerTask != 0 && NumAttributes != 0)
            {
              var designSize = NumTasks * NumConceptsPerTask * NumAttributes;

              _design = new int[NumVersions, designSize];
              for (var v = 0; v < NumVersions; ++v)
              {
                for (var t = 0; t < NumTasks; ++t)
                {
                  for (var c = 0; c < NumConceptsPerTask; ++c)
                  {
                    for (var a = 0; a < NumAttributes; ++a)
                    {
                      var i = t * NumConceptsPerTask * NumAttributes + c * NumAttributes + a;
                      var value = reader.ReadByte();
                      if (value == HiddenValueInFile)
                      {
                        _design[v, i] = HiddenValue;
                      }
                      else
                      {
                        _design[v, i] = value;
                      }
                    }
                  }
                }
              }
            }
          }
          else if (version == 1)
          {
            // Format 1 keeps the exercise id as a number; it is converted to text so ExerciseId is
            // a string for every format.
            ExerciseId = $"{reader.ReadInt32()}";
            DesignId = reader.ReadInt32();
            _designOrigin = (DesignOriginEnum)reader.ReadInt32();
            DesignerVersion = reader.ReadByte();
            NumVersions = (int)reader.ReadInt16();
            NumTasks = (int)reader.ReadInt16();
            NumConceptsPerTask = (int)reader.ReadInt16();
            NumAttributes = (int)reader.ReadInt16();
            if (NumVersions != 0 && NumTasks != 0 && NumConceptsPerTask != 0 && NumAttributes != 0)
            {
              var designSize = NumTasks * NumConceptsPerTask * NumAttributes;

              _design = new int[NumVersions, designSize];
              for (var v = 0; v < NumVersions; ++v)
              {
                for (var t = 0; t < NumTasks; ++t)
                {
                  for (var c = 0; c < NumConceptsPerTask; ++c)
                  {
                    for (var a = 0; a < NumAttributes; ++a)
                    {
                      var i = t * NumConceptsPerTask * NumAttributes + c * NumAttributes + a;
                      var value = reader.ReadByte();
                      if (value == HiddenValueInFile)
                      {
                        _design[v, i] = HiddenValue;
                      }
                      else
                      {
                        _design[v, i] = value;
                      }
                    }
                  }
                }
              }
            }
          }
          else
          {
            // Thrown inside the try, so the finally still closes the reader.
            throw new Exception($"Invalid CBC design file version.");
          }
        }
        finally
        {
          reader.Close();
        }
      }
    }

    /// <summary>
    /// Takes counts from the exercise and project, copies every generated version out of the
    /// designer adapter into _design, builds a readable parameter summary and writes both through
    /// WriteFile with origin Generated and the adapter's designer version.
    /// </summary>
    public void WriteDesignFile(string designFileName, CbcDesignerAdapter cbcDesignerWrapper, CbcExercise cbcExercise)
    {
      var attrManager = cbcExercise.AttManager;

      ExerciseId = cbcExercise.ExerciseId;
      DesignId = (int)cbcExercise.DesignId;
      _designOrigin = DesignOriginEnum.Generated;
      NumVersions = cbcExercise.NumDesigns;
      // The task count is the number of project questions whose name carries the exercise's
      // random-task prefix, not a value stored on the exercise.
      NumTasks = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcRandom.GetQuestionPrefix(cbcExercise.Name));
      NumConceptsPerTask = cbcExercise.ConceptsPerTask;
      NumAttributes = attrManager.Count;
      var design = new int[NumVersions, NumTasks * NumConceptsPerTask * NumAttributes];
      for (var v = 0; v < NumVersions; ++v)
      {
        // Each version from the adapter is copied in order into the flat row, so it must list
        // levels in the task, concept, attribute order used everywhere else; an array longer than
        // the row makes the copy throw IndexOutOfRangeException.
        cbcDesignerWrapper.GetVersion(v, out var version);
        var k = 0;
        foreach (var iValue in version)
        {
          design[v, k] = iValue;
          ++k;
        }
      }
      _design = design;

      // This summary text is appended after the level bytes by WriteFile; the readers stop after
      // the levels and never parse it.
      var sb = new StringBuilder();

      // Fixed task parameters.
      sb.AppendLine(string.Format("Number of Random Choice Tasks: {0}", this.NumTasks));
      sb.AppendLine(string.Format("Number of Concepts per Choice Task (excluding None option): {0}", this.NumConceptsPerTask));
      sb.AppendLine($"Random Task Generation Method: {cbcExercise.TaskGenerationMethod.ToDescription()}");
      sb.AppendLine(string.Format("Number of Questionnaire Versions: {0}", this.NumVersions));
      sb.AppendLine(string.Format("Design Seed: {0}", cbcExercise.DesignSeed));
      sb.Append("Concept Sorting within Task: ");
      // For any setting other than none, the sort attribute index is printed 1-based, so a stored
      // 0 prints as 1.
      if (cbcExercise.ConceptSort == CbcConceptSortingMethod.SORT_NONE)
      {
        sb.AppendLine("None");
      }
      else
      {
        if (cbcExercise.ConceptSort == CbcConceptSortingMethod.SORT_RANDOM)
        {
          sb.AppendLine("Randomized Level Order");
        }
        else if (cbcExercise.ConceptSort == CbcConceptSortingMethod.SORT_FIXED)
        {
          sb.AppendLine("Natural Level Order");
        }
        sb.AppendLine(string.Format("Attribute to Sort Concepts by: {0}", cbcExercise.ConceptSortAttribute + 1));
      }

      // Advance design parameters.
      if (cbcExercise.DesignType == CbcDesignType.AlternativeSpecific)
      {
        sb.AppendLine("Alternative-Specific CBC Design");
      }
      if (cbcExercise.DesignType == CbcDesignType.PartialProfile)
      {
        sb.AppendLine("Partial-Profile CBC Design");
        // The partial-profile attribute range is stored 0-based and printed 1-based.
        sb.AppendLine($@"Rotate Attributes into Concepts Starting with Attribute {cbcExercise.PartialProfileFirstAtt + 1} and Ending with Attribute {cbcExercise.PartialProfileLastAtt + 1}");
        sb.AppendLine($"Number of Attributes Shown in Each Concept: {cbcExercise.PartialProfileNumAtts}");
      }

      // Attribute parameters.
      sb.AppendLine(string.Format("Number of Attributes: {0}", this.NumAttributes));
      sb.Append("Number of Levels per Attribute:");
      for (var a = 0; a < this.NumAttributes; ++a)
      {
        sb.Append(string.Format(" {0}", attrManager[a].Count));
      }
      sb.AppendLine();

      // Prohibition strings.
      ProhibitionManager counterBalancedTaskProhibitions =
        AlternativeSpecificConversionHelper.CombineCbcAlternativeSpecificWithProhibitions(cbcExercise.AttManager.ProhibitionManager, cbcExercise.AlternativeSpecificManager);

      // The listed prohibitions are the exercise's own merged with those implied by the
      // alternative-specific settings, each printed as 1-based attribute/level pairs, such as A2
      // L3 for attribute index 1, level index 2.
      if (counterBalancedTaskProhibitions.Count == 0)
      {
        sb.AppendLine("Prohibitions:  None");
      }
      else
      {
        sb.AppendLine();
        sb.AppendLine("Prohibitions:");
        foreach (Prohibition prohibition in counterBalancedTaskProhibitions)
        {
          sb.Append("\t");
          for (int i = 0; i < prohibition.Count; i++)
          {
            prohibition.GetAttributeLevelPair(i, out int attIndex, out int attLvlIndex);
            sb.Append($"A{attIndex + 1} L{attLvlIndex + 1} ");
          }
          sb.AppendLine();
        }
      }

      // Null level strings.
      if (cbcExercise.AttManager.ProhibitionManager.UseNullLevels)
      {
        sb.AppendLine();
        sb.AppendLine($"Minimum Null Levels Per Concept: {cbcExercise.AttManager.ProhibitionManager.MinNullLevels}");
        sb.AppendLine($"Maximum Null Levels Per Concept: {cbcExercise.AttManager.ProhibitionManager.MaxNullLevels}");
        sb.AppendLine("Null Levels:");
        // Only attributes that have a null level are listed, each with its 1-based level number.
        for (var a = 0; a < this.NumAttributes; ++a)
        {
          if (cbcExercise.AttManager[a].HasNullLevel())
          {
            sb.AppendLine(string.Format("\tA{0} L{1}", a + 1, cbcExercise.AttManager[a].GetNullLevel() + 1));
          }
        }
      }

      // Passes the local design rather than _design; both refer to the same array at this point.
      WriteFile(designFileName, DesignOriginEnum.Generated, cbcDesignerWrapper.DesignerVersion, design, sb.ToString());
    }

    /// <summary>
    /// Generates a single-version random design for demos or previews with its own
    /// CbcDesignerAdapter, applying the exercise's partial-profile, no-overlap, prohibition and
    /// null-level settings, and writes it with origin DemoPreview and designer version 0. It does
    /// not change this object's counts or _design, since every header value is passed straight to
    /// WriteFile.
    /// </summary>
    public void WritePreviewDesignFile(string designFileName, CbcExercise cbcExercise, int taskCount)
    {
      if (cbcExercise == null)
      {
        throw new ArgumentNullException(nameof(cbcExercise));
      }
      if (taskCount <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(taskCount));
      }

      var attrManager = cbcExercise.AttManager;
      var conceptsPerTask = cbcExercise.ConceptsPerTask;
      var attributeCount = attrManager.Count;

      var ctd = new CbcDesignerAdapter(attrManager.ToAttributeTable());
      // The task count comes from the caller rather than from the project's questions, and
      // generation uses Random whatever the exercise's TaskGenerationMethod is.
      ctd.SetDesignParameters(1, 1, taskCount, cbcExercise.ConceptsPerTask, cbcExercise.DesignType, CbcDesignGenerationMethod.Random);
      if (cbcExercise.DesignType == CbcDesignType.PartialProfile)
      {
        ctd.SetPartialProfileParameters(cbcExercise.PartialProfileFirstAtt, cbcExercise.PartialProfileLastAtt, cbcExercise.PartialProfileNumAtts);
      }
      // Attribute 0 is set as the no-overlap attribute only for the complete enumeration and shortcut methods
      // when prohibitions exist and no-overlap is enforced. In every other case -1 is passed.
      var noOverlapAttribute = -1;
      if (cbcExercise.TaskGenerationMethod.IsOneOf(CbcDesignGenerationMethod.CompleteEnumeration, CbcDesignGenerationMethod.Shortcut) &&
        attrManager.ProhibitionManager.Count > 0 && cbcExercise.EnforceNoOverlap)
      {
        noOverlapAttribute = 0;
      }
      ctd.SetNoOverlapAttribute(noOverlapAttribute);

      // Add alternative-specific prohibition
      var counterBalancedTaskProhibitions = AlternativeSpecificConversionHelper.CombineCbcAlternativeSpecificWithProhibitions(cbcExercise.AttManager.ProhibitionManager, cbcExercise.AlternativeSpecificManager);
      // Each prohibition is handed to the designer as a flat array together with its attribute and
      // concept counts.
      foreach (var prohibition in counterBalancedTaskProhibitions)
      {
        var ary = prohibition.ToFlatArray();
        ctd.AddProhibition(prohibition.AttributeCount, prohibition.ConceptCount, ref ary);
      }

      // Nulls
      if (attrManager.ProhibitionManager.UseNullLevels)
      {
        ctd.AddNullLevelProhibitions(attrManager.ProhibitionManager.MinNullLevels, attrManager.ProhibitionManager.MaxNullLevels, attrManager.GetAttributeNullLevelPairs());
      }

      // Passes null and CancellationToken.None, so this generation cannot be cancelled; only
      // version 0 is read back afterwards.
      ctd.CreateDesign(null, CancellationToken.None);
      ctd.GetVersion(0, out var version);
      // The version array becomes the single row of a 1 × length design; WriteFile reads taskCount
      // × conceptsPerTask × attributeCount entries from it.
      var design = new int[1, version.Length];
      for (var i = 0; i < version.Length; ++i)
      {
        design[0, i] = version[i];
      }
      WriteFile(designFileName, cbcExercise.ExerciseId, (int)cbcExercise.DesignId, DesignOriginEnum.DemoPreview, 0, 1, taskCount, conceptsPerTask, attributeCount, design, "Demo/Preview design");
    }

    /// <summary>
    /// Reads a CSV design, checks its shape against the exercise and project, asks the user to
    /// accept a different version count, validates every level, then writes random tasks to the
    /// binary design file and copies fixed tasks into the exercise's fixed-task manager.
    /// fixedTaskCount stays 0 unless fixed tasks are imported. A failed check throws before either
    /// is written, except that an accepted version count is already stored on the exercise.
    /// </summary>
    public void ImportFromCsv(
      string importFileName, bool importRandomTasks, bool importFixedTasks,
      string designFileName, CbcExercise cbcExercise, out int fixedTaskCount)
    {
      NumConceptsPerTask = cbcExercise.ConceptsPerTask;
      NumAttributes = cbcExercise.AttributeCount;

      fixedTaskCount = 0;

      var importFile = new FileInfo(importFileName);
      // Fully qualified to tell the CSV reader apart from this class of the same name; parsing
      // uses the invariant culture.
      using (var reader = new BRASATEC.Files.Readers.Cbc.Design.CbcDesignFile(importFileName, System.Globalization.CultureInfo.InvariantCulture, false))
      {
        var importedDesign = new List<ConjointDesignVersion>();
        // Concept counts of all fixed tasks and of every task in every version are gathered in one
        // set, so exactly one distinct value means all tasks agree.
        var conceptsPerTask = new HashSet<int>(reader.FixedDesign.Select(t => t.ConceptCount));
        ConjointDesignVersion previousVersion = default;
        // Versions are read until the reader reports none left; NumVersions becomes however many
        // were found.
        while (reader.ReadNextVersion(out previousVersion))
        {
          importedDesign.Add(previousVersion);
          conceptsPerTask.AddRange(previousVersion.Select(t => t.ConceptCount));
        }
        NumVersions = importedDesign.Count;

        // Verify that design file params match those of study
        if (reader.AttributeCount != NumAttributes)
        {
          throw new Exception($"The import file should have {NumAttributes} attribute columns (actual {reader.AttributeCount}).");
        }
        // With no tasks at all the set is empty, this test passes and Single below throws
        // InvalidOperationException.
        if (conceptsPerTask.Count > 1)
        {
          throw new Exception($"All tasks in the import file should have {NumConceptsPerTask} concepts per task.");
        }
        else if (conceptsPerTask.Single() != NumConceptsPerTask)
        {
          throw new Exception($"The import file should have {NumConceptsPerTask} concepts per task (actual {conceptsPerTask.Single()}).");
        }
        if (importRandomTasks)
        {
          // Every version must have exactly as many tasks as the project has random-task
          // questions.
          NumTasks = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcRandom.GetQuestionPrefix(cbcExercise.Name));
          var prevNumTasks = NumTasks;
          if (importedDesign.Any(v => v.Count != prevNumTasks))
          {
            throw new Exception($"All versions in the import file should have {NumTasks} random tasks.");
          }
        }
        if (importFixedTasks)
        {
          fixedTaskCount = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcFixed.GetQuestionPrefix(cbcExercise.Name));
          if (fixedTaskCount != reader.FixedTaskCount)
          {
            throw new Exception($"The import file should have {fixedTaskCount} tasks (actual {reader.FixedTaskCount}).");
          }
        }

        // Verify actual versions
        if (cbcExercise.NumDesigns != NumVersions)
        {
          // Declining throws OperationCanceledException rather than a plain Exception; accepting
          // overwrites the exercise's NumDesigns before the levels are validated.
          var resultMessage = $"Import expected {cbcExercise.NumDesigns} versions, but found {NumVersions} versions in the file. Continue with this new number of versions?";
          var dlgResult = LighthouseApplicationSingleton.Instance.DialogService.Present(resultMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None);
          if (dlgResult != UserInteractionResult.Yes)
          {
            throw new OperationCanceledException();
          }
          cbcExercise.NumDesigns = NumVersions;
        }
        for (var v = 0; v < NumVersions; ++v)
        {
          VerifyDesignVersion(importedDesign[v], v + 1);
        }

        // check versions validity

        void VerifyDesignVersion(ConjointDesignVersion version, int versionIndex)
        {
          // CSV levels are 1-based; 0 is accepted only for non-Standard designs, where it means
          // the attribute is not shown. With a 4-level attribute a Standard design allows 1 to 4
          // and other types 0 to 4.
          var minAttributeLevel = cbcExercise.DesignType == CbcDesignType.Standard ? 1 : 0;
          for (var t = 0; t < version.TaskCount; ++t)
          {
            for (var c = 0; c < version[t].ConceptCount; ++c)
            {
              for (var a = 0; a < cbcExercise.AttManager.Count; ++a)
              {
                var attributeLevel = Convert.ToInt32(version[t][c][a]);
                var maxAttributeLevel = cbcExercise.AttManager[a].Count;
                if (attributeLevel < minAttributeLevel || attributeLevel > maxAttributeLevel)
                {
                  var message = $"The level for version {versionIndex}, task {t + 1}, concept {c + 1}, attribute {a + 1} is {attributeLevel}. The value must be between {minAttributeLevel} and {maxAttributeLevel}.";
                  // The hint about advanced designs is added only when the license has the
                  // advanced design module and the exercise is still Standard.
                  if (LighthouseApplicationSingleton.Instance.LicenseManager.HasCbcAdm() && cbcExercise.DesignType == CbcDesignType.Standard)
                  {
                    message += " If you would like to specify an Advanced Design (Alternative-Specific or Partial-Profile), this must first be specified in the Advanced Design Module settings on the dialog. You may then use a 0 in the import file to indicate attributes that are not shown.";
                  }
                  throw new Exception(message);
                }
              }
            }
          }

          if (cbcExercise.DesignType == CbcDesignType.PartialProfile)
          {
            for (var t = 0; t < version.TaskCount; ++t)
            {
              // Concept 0 decides which attributes are hidden for the whole task. If concept 0 is
              // 2,0,3 and concept 1 is 1,2,3, attribute 2 is shown in concept 1 while hidden in
              // concept 0, so the import fails.
              var attributeHidden = version[t][0].Select(ex => ex == 0).ToArray();
              for (var c = 0; c < version[t].ConceptCount; ++c)
              {
                var shownAtributes = 0;
                for (var a = 0; a < cbcExercise.AttManager.Count; ++a)
                {
                  if (Convert.ToInt32(version[t][c][a]) > 0)
                  {
                    shownAtributes++;
                    if (attributeHidden[a])
                    {
                      throw new Exception($"Version {versionIndex}, task {t + 1}, concept {c + 1} is not consistent with other concepts in the partial profile task. An attribute that is specified as not shown (as indicated with a 0) must be specified as not shown for all concepts in the task. Attribute {a + 1} violates this rule.");
                    }
                  }
                  else
                  {
                    // A hidden attribute must lie inside the 0-based rotation range
                    // PartialProfileFirstAtt to PartialProfileLastAtt; attributes outside it must
                    // be shown.
                    if (a < cbcExercise.PartialProfileFirstAtt || a > cbcExercise.PartialProfileLastAtt)
                    {
                      throw new Exception($"Version {versionIndex}, task {t + 1}, concept {c + 1} designates attribute {a + 1} as not shown in the partial profile design. The design settings specify that attributes outside the range {cbcExercise.PartialProfileFirstAtt + 1} to {cbcExercise.PartialProfileLastAtt + 1} are shown.");
                    }
                  }
                }
                // Each concept must show exactly PartialProfileNumAtts attributes, counting every
                // nonzero level.
                if (shownAtributes != cbcExercise.PartialProfileNumAtts)
                {
                  throw new Exception($"Version {versionIndex}, task {t + 1}, concept {c + 1} designates {shownAtributes} attributes be shown in the partial profile design. The expected number is {cbcExercise.PartialProfileNumAtts}.");
                }
              }
            }
          }
        }

        // The binary file is written only when random tasks are imported and the project has at
        // least one random-task question.
        if (importRandomTasks && NumTasks > 0)
        {
          var sb = new StringBuilder();

          // Import message
          sb.AppendLine($"Imported from the file {importFileName}");
          // The import file's last write time goes into the summary text appended to the design
          // file.
          sb.AppendLine($"Imported file date (at time of import): {importFile.LastWriteTime.ToShortDateString()}");

          // Fixed task parameters.
          sb.AppendLine($"Number of Random Choice Tasks: {NumTasks}");
          sb.AppendLine($"Number of Concepts per Choice Task (excluding None option): {NumConceptsPerTask}");
          sb.AppendLine($"Number of Questionnaire Versions: {NumVersions}");

          // Attribute parameters.
          sb.AppendLine($"Number of Attributes: {NumAttributes}");

          // Versions, data
          var design = new int[importedDesign.Count, NumTasks * NumConceptsPerTask * NumAttributes];

          for (var v = 0; v < importedDesign.Count; ++v)
          {
            var taskIndex = 0;
            var designIndex = 0;
            // The task loop uses each version's own task count, which the check above has made
            // equal to NumTasks.
            for (; taskIndex < importedDesign[v].Count; ++taskIndex)
            {
              for (var conceptIndex = 0; conceptIndex < NumConceptsPerTask; ++conceptIndex)
              {
                for (var attributeIndex = 0; attributeIndex < NumAttributes; ++attributeIndex)
                {
                  // CSV levels are shifted to 0-based, so level 3 becomes 2 and a 0 for a hidden
                  // attribute becomes -1, which is HiddenValue and is stored as byte 255.
                  design[v, designIndex] = Convert.ToInt32(importedDesign[v][taskIndex][conceptIndex][attributeIndex]) - 1;
                  ++designIndex;
                }
              }
            }
          }

          // Header ids come from the exercise; WriteFile then writes origin Imported and designer
          // version 0.
          ExerciseId = cbcExercise.ExerciseId;
          DesignId = (int)cbcExercise.DesignId;

          WriteFile(designFileName, DesignOriginEnum.Imported, 0, design, sb.ToString());
        }

        if (importFixedTasks && fixedTaskCount > 0)
        {
          // Import the data.
          var fixedTaskDesignManager = cbcExercise.CbcFixedTaskDesignManager;
          for (var t = 0; t < fixedTaskCount; ++t)
          {
            for (var c = 0; c < cbcExercise.ConceptsPerTask; ++c)
            {
              for (var a = 0; a < cbcExercise.AttributeCount; ++a)
              {
                // Same shift as for random tasks; -1 hides the attribute in the fixed-task manager
                // instead of storing a level. Tasks, concepts and attributes are indexed with the
                // counts that the checks above matched against the file.
                var value = Convert.ToInt32(reader.FixedDesign[t][c][a]) - 1;
                if (value == -1)
                {
                  fixedTaskDesignManager[t][c].HideAttribute(a);
                }
                else
                {
                  fixedTaskDesignManager[t][c][a] = value;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Writes a header row of Version, Task, Concept and one column per attribute label, then
    /// optionally the exercise's fixed tasks as version 0, then every random-task row read from the
    /// binary design file. Levels are written 1-based with 0 for hidden.
    /// </summary>
    public void ExportToCsv(CbcExercise cbcExercise, string designFileName, bool exportRandomTasks, bool exportFixedTasks, string exportFileName)
    {
      using (var writer = new CsvFileWriter(exportFileName))
      {
        var columnNames = new List<string>
        {
          exportFixedTasks ? "Version (0 = Fixed Task)" : "Version",
          "Task",
          "Concept"
        };
        columnNames.AddRange(cbcExercise.AttManager.Select(a => a.GetInternalLabelOrDisplayText()));
        writer.WriteRecord(columnNames);

        if (exportFixedTasks)
        {
          for (var t = 0; t < cbcExercise.CbcFixedTaskDesignManager.Count; ++t)
          {
            var task = cbcExercise.CbcFixedTaskDesignManager[t];
            for (var c = 0; c < task.Count; ++c)
            {
              var concept = task[c];
              var columns = new List<string> { "0", $"{t + 1}", $"{c + 1}" };
              for (var a = 0; a < concept.Count; ++a)
              {
                // An attribute with no level set in a fixed task leaves an empty cell.
                if (concept.IsUninitializedAttribute(a))
                {
                  columns.Add(string.Empty);
                }
                else
                {
                  columns.Add(concept.IsHiddenAttribute(a) ? "0" : $"{concept[a] + 1}");
                }
              }
              writer.WriteRecord(columns);
            }
          }
        }

        if (exportRandomTasks)
        {
          // Reading the file replaces this object's counts and _design, so the loops below follow
          // the file, not the exercise.
          ReadDesignFile(designFileName);

          for (var v = 0; v < NumVersions; ++v)
          {
            for (var t = 0; t < NumTasks; ++t)
            {
              for (var c = 0; c < NumConceptsPerTask; ++c)
              {
                var columns = new List<string> { $"{v + 1}", $"{t + 1}", $"{c + 1}" };
                for (var a = 0; a < NumAttributes; ++a)
                {
                  // Adds 1 to the stored level, so a hidden -1 prints as 0 and level 0 prints as
                  // 1.
                  columns.Add($"{_design[v, t * NumConceptsPerTask * NumAttributes + c * NumAttributes + a] + 1}");
                }
                writer.WriteRecord(columns);
              }
            }
          }
        }
        writer.Close();
      }
    }

    /// <summary>
    /// Writes only the tasks whose question names appear in the filter lists: fixed tasks through
    /// ExportFixedTasks as version 0, then random tasks read from the design file. Throws with the
    /// export manager's message when the file may not be overwritten, before the file is opened.
    /// </summary>
    public void ExportDesignFileWithFilters(
      CbcExercise cbcExercise, string designFileName,
      IEnumerable<string> includedRandomTasks, IEnumerable<string> includedFixedTasks, CbcDesignExportType exportType,
      string exportFileName)
    {
      if (!_lighthouseProject.ExportManager.ShouldOverwriteFile(exportFileName, out var errMsg))
      {
        throw new Exception(errMsg);
      }

      using (var writer = new CsvFileWriter(exportFileName))
      {
        ExportFixedTasks(cbcExercise, 0, includedFixedTasks, exportType, writer);

        if (includedRandomTasks.Any())
        {
          ReadDesignFile(designFileName);

          for (var v = 0; v < NumVersions; ++v)
          {
            for (var t = 0; t < NumTasks; ++t)
            {
              // A random task is included when its question name, the random-task prefix followed
              // by the 1-based task number, is in the list; task index 2 matches the prefix plus
              // 3.
              if (includedRandomTasks.Contains($"{QuestionType.CbcRandom.GetQuestionPrefix(cbcExercise.Name)}{t + 1}"))
              {
                for (var c = 0; c < NumConceptsPerTask; ++c)
                {
                  var columns = new List<string> { $"{v + 1}", $"{t + 1}", $"{c + 1}" };
                  // The column count follows the exercise's attribute count while the flat index
                  // uses NumAttributes from the file; the two are expected to match.
                  for (var a = 0; a < cbcExercise.AttributeCount; ++a)
                  {
                    columns.Add($"{_design[v, t * NumConceptsPerTask * NumAttributes + c * NumAttributes + a] + 1}");
                  }
                  writer.WriteRecord(columns);
                }

                // With a none option, each included task gets an extra row numbered one past the
                // last concept, with every attribute 0.
                if (cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
                {
                  var columns = new List<string> { $"{v + 1}", $"{t + 1}", $"{cbcExercise.ConceptsPerTask + 1}" };
                  for (var a = 0; a < cbcExercise.AttributeCount; ++a)
                  {
                    columns.Add("0");
                  }
                  writer.WriteRecord(columns);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Uses no instance state and writes to the CsvStreamWriter passed in; it always writes the
    /// header row and, for fixed tasks named in the filter, one row per concept plus an optional
    /// none row, all tagged with fixedVersion as the version number.
    /// </summary>
    public static void ExportFixedTasks(CbcExercise cbcExercise, int fixedVersion, IEnumerable<string> includedFixedTasks, CbcDesignExportType exportType, CsvStreamWriter writer)
    {
      var columnNames = new List<string>
        {
          includedFixedTasks.Any() ? "Version (0 = Fixed Task)" : "Version",
          "Task",
          "Concept"
        };
      columnNames.AddRange(cbcExercise.AttManager.Select(a => a.GetInternalLabelOrDisplayText()));
      writer.WriteRecord(columnNames);

      if (includedFixedTasks.Any())
      {
        for (var t = 0; t < cbcExercise.CbcFixedTaskDesignManager.Count; ++t)
        {
          var name = $"{QuestionType.CbcFixed.GetQuestionPrefix(cbcExercise.Name)}{t + 1}";
          if (includedFixedTasks.Contains(name))
          {
            var task = cbcExercise.CbcFixedTaskDesignManager[t];
            for (var c = 0; c < task.Count; ++c)
            {
              var concept = task[c];
              var columns = new List<string> { $"{fixedVersion}", $"{t + 1}", $"{c + 1}" };
              for (var a = 0; a < cbcExercise.AttributeCount; ++a)
              {
                // An attribute with no design stops Analysis and Export with a message telling the
                // user which filter to change; Authoring writes an empty cell instead.
                if (concept.IsUninitializedAttribute(a))
                {
                  switch (exportType)
                  {
                    case CbcDesignExportType.Analysis:
                      throw new Exception($"Could not find a design for '{name}'. Please uncheck this field in the Task Filter.");
                    case CbcDesignExportType.Export:
                      throw new Exception($"Could not find a design for '{name}'. Please remove this field from the Export Fields list.");
                    case CbcDesignExportType.Authoring:
                      columns.Add(string.Empty);
                      break;
                  }
                }
                else
                {
                  columns.Add(concept.IsHiddenAttribute(a) ? "0" : $"{concept[a] + 1}");
                }
              }
              writer.WriteRecord(columns);
            }
            if (cbcExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
            {
              var columns = new List<string> { $"{fixedVersion}", $"{t + 1}", $"{cbcExercise.ConceptsPerTask + 1}" };
              for (var a = 0; a < cbcExercise.AttributeCount; ++a)
              {
                columns.Add("0");
              }
              writer.WriteRecord(columns);
            }
          }
        }
      }
    }

    /// <summary>
    /// These three check the origin loaded by ReadDesignFile or set by WriteDesignFile; the static
    /// variants below read only a file's header.
    /// </summary>
    public bool IsGenerated()
    {
      return _designOrigin == DesignOriginEnum.Generated;
    }

    public bool IsImported()
    {
      return _designOrigin == DesignOriginEnum.Imported;
    }

    public bool IsDemoPreview()
    {
      return _designOrigin == DesignOriginEnum.DemoPreview;
    }

    public DesignOriginEnum DesignOrigin
    {
      get { return _designOrigin; }
    }

    public DateTime DesignDate
    {
      get { return _designDate; }
    }

    public string DesignUserName
    {
      get { return _designUser; }
    }

    /// <summary>
    /// Parses only the header, so no level bytes are read; an unknown format number throws.
    /// </summary>
    public static bool IsImportedDesignFile(string designFileName)
    {
      var (_, _, designOrigin, _, _, _, _, _) = ReadHeader(designFileName);
      return designOrigin == DesignOriginEnum.Imported;
    }

    public static bool IsDemoPreviewDesignFile(string designFileName)
    {
      var (_, _, designOrigin, _, _, _, _, _) = ReadHeader(designFileName);
      return designOrigin == DesignOriginEnum.DemoPreview;
    }

    /// <summary>
    /// Copies one version's flat row; the error message reports the index 1-based, so index 5 with
    /// 5 versions reads "found '6'" and "between 1 and 5".
    /// </summary>
    public void GetVersion(int index, out int[] version)
    {
      if (index < 0 || index >= NumVersions)
      {
        throw new Exception($"Invalid version number found '{index + 1}'.  Expected a version number between 1 and {NumVersions}.");
      }

      var verLen = NumTasks * NumConceptsPerTask * NumAttributes;
      version = new int[verLen];
      for (int i = 0; i < verLen; ++i)
      {
        version[i] = _design[index, i];
      }
    }

    /// <summary>
    /// Builds a ConjointDesignVersion from one flat row, walking it in task, concept, attribute
    /// order; levels are shifted to 1-based, so a hidden -1 becomes 0.
    /// </summary>
    public ConjointDesignVersion GetVersion(int index)
    {
      if (index < 0 || index >= NumVersions)
      {
        throw new Exception($"Invalid version number found '{index + 1}'.  Expected a version number between 1 and {NumVersions}.");
      }

      // Version keeps the 0-based index passed in.
      var version = new ConjointDesignVersion { Version = index };
      var i = 0;
      var designIndex = 0;
      for (i = 0; i < NumTasks; ++i)
      {
        var task = new ConjointTask(NumConceptsPerTask, NumAttributes);
        for (var c = 0; c < NumConceptsPerTask; ++c)
        {
          for (var a = 0; a < NumAttributes; ++a)
          {
            task[c][a] = _design[index, designIndex] + 1;
            ++designIndex;
          }
        }
        version.Add(task);
      }
      return version;
    }

    /// <summary>
    /// Parses only the header fields, in the same order as ReadDesignFile, and returns them as a
    /// tuple ending with (tasks, concepts, attributes). Older formats get DateTime.MinValue and
    /// "User Not Recorded", which differs from the constructor's "Not recorded".
    /// </summary>
    private static (string, int, DesignOriginEnum, DateTime, string, int, int, (int A, int B, int C)) ReadHeader(string designFileName)
    {
      using (var reader = new BinaryReader(File.Open(designFileName, FileMode.Open, FileAccess.Read, FileShare.Read)))
      {
        try
        {
          var version = reader.ReadInt32();
          if (version == CurrentVersion)
          {
            var exerciseId = reader.ReadFixedLengthString(Encoding.ASCII);
            var designId = reader.ReadInt32();
            var origin = (DesignOriginEnum)reader.ReadInt32();
            var date = DateTime.FromBinary(reader.ReadInt64());
            var username = reader.ReadFixedLengthString();
            var dvers = reader.ReadByte();
            var v = (int)reader.ReadInt16();
            var t = (int)reader.ReadInt16();
            var c = (int)reader.ReadInt16();
            var a = (int)reader.ReadInt16();
            return (exerciseId, designId, origin, date, username, dvers, v, (t, c, a));
          }
          else if (version == 2)
          {
            var exerciseId = reader.ReadFixedLengthString(Encoding.ASCII);
            var designId = reader.ReadInt32();
            var origin = (DesignOriginEnum)reader.ReadInt32();
            var dvers = reader.ReadByte();
            var v = (int)reader.ReadInt16();
            var t = (int)reader.ReadInt16();
            var c = (int)reader.ReadInt16();
            var a = (int)reader.ReadInt16();
            var date = DateTime.MinValue;
            var username = "User Not Recorded";
            return (exerciseId, designId, origin, date, username, dvers, v, (t, c, a));
          }
          else if (version == 1)
          {
            var exerciseId = reader.ReadInt32();
            var designId = reader.ReadInt32();
            var origin = (DesignOriginEnum)reader.ReadInt32();
            var dvers = reader.ReadByte();
            var v = (int)reader.ReadInt16();
            var t = (int)reader.ReadInt16();
            var c = (int)reader.ReadInt16();
            var a = (int)reader.ReadInt16();
            var date = DateTime.MinValue;
            var username = "User Not Recorded";
            return ($"{exerciseId}", designId, origin, date, username, dvers, v, (t, c, a));
          }
          else
          {
            throw new Exception($"Invalid CBC design file version.");
          }
        }
        finally
        {
          reader.Close();
        }
      }
    }


    /// <summary>
    /// Writes with the header values this object currently holds.
    /// </summary>
    private void WriteFile(string designFileName, DesignOriginEnum designOrigin, int designerVersion, int[,] design, string description)
    {
      WriteFile(designFileName, this.ExerciseId, this.DesignId, designOrigin, designerVersion, NumVersions, NumTasks, NumConceptsPerTask, NumAttributes, design, description);
    }

    /// <summary>
    /// Creates or truncates the file and writes format CurrentVersion: int32 format, ASCII exercise
    /// id, int32 design id, int32 origin, int64 date, user name, one byte designer version, four
    /// int16 counts, then one byte per level, then the description text.
    /// </summary>
    private void WriteFile(string designFileName, string exerciseId, int designId, DesignOriginEnum designOrigin, int designerVersion, int versionCount, int taskCount, int conceptCount, int attributeCount, int[,] design, string description)
    {
      using (var writer = new BinaryWriter(File.Open(designFileName, FileMode.Create)))
      {
        try
        {
          // Header
          writer.Write(CurrentVersion);
          writer.WriteFixedLengthString(exerciseId, Encoding.ASCII);
          writer.Write(designId);
          writer.Write((int)designOrigin);
          // Date and user name are those at the time of writing, taken from the clock and the
          // license manager, not carried over from a file that was read.
          writer.Write(DateTime.Now.ToBinary());
          writer.WriteFixedLengthString(LighthouseApplicationSingleton.Instance.LicenseManager.UserName);
          writer.Write((byte)designerVersion);
          writer.Write((short)versionCount);
          writer.Write((short)taskCount);
          writer.Write((short)conceptCount);
          writer.Write((short)attributeCount);

          // Versions
          for (var v = 0; v < versionCount; ++v)
          {
            for (var t = 0; t < taskCount; ++t)
            {
              for (var c = 0; c < conceptCount; ++c)
              {
                for (var a = 0; a < attributeCount; ++a)
                {
                  // Same flat index as ReadDesignFile; -1 becomes 255, and every other level is
                  // cast to a single byte.
                  var value = design[v, t * conceptCount * attributeCount + c * attributeCount + a];
                  if (value == HiddenValue)
                  {
                    writer.Write((byte)HiddenValueInFile);
                  }
                  else
                  {
                    writer.Write((byte)value);
                  }
                }
              }
            }
          }

          // The description follows the level bytes, where ReadDesignFile and ReadHeader never
          // reach it.
          writer.WriteFixedLengthString("\n\nThis CBC design file was created with the following parameters:\n\n" + description);
        }
        finally
        {
          writer.Close();
        }
      }
    }
  }
}
