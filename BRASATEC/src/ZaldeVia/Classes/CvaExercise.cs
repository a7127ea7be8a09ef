/*
 * Models one conjoint value-analysis exercise. It holds an attribute manager, design settings, a
 * task template and four print-settings objects, and Save and Load persist them in a fixed order.
 * Attribute and level edits arrive in ProcessMessage as message events. A "Can" event may veto the
 * edit after AllowInvalidateDesignFile prompts the user and deletes dependent files. The matching
 * completed event applies the edit to AttManager and then calls DesignParams.NewDesignID, which
 * changes the design file name. SetQuestions keeps the project's task questions, named with the
 * prefix Name_ plus a number, in line with a requested count. StudyVerify, IsLicenseExceeded,
 * PrintToFile and LoadUploadSymbols read this same state to report errors, check license limits,
 * write a survey listing and declare data fields.
 */
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Archive;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Files.Writers.Conjoint.LegacyHbu;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Core;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
using CvaTaskType = BRASATEC.Data.Cva.Abstractions.CvaTaskType;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames;

namespace BRASATEC.ZaldeVia.Classes
{
  /// <summary>
  /// Besides its exercise role, the class serves as a print-tree node, an export-symbol owner, a
  /// persisted project item and a study-tree node whose only child is AttManager.
  /// </summary>
  public class CvaExercise : ExerciseBase, ICloneable<CvaExercise>, ICloneable, ISupportExerciseDesignFiles, IPrintSurvey, IManageExportSymbols, IDataOwner, IPersistProjectData, IStudyNode
  {
    protected override bool SupportsConditionalPrice => true;

    /// <summary>
    /// Every member object is created here, even empty, because Load calls Load on these existing
    /// instances rather than creating them, and Clone replaces them through its initializer.
    /// </summary>
    public CvaExercise(ILighthouseProject lighthouseProject) : base(lighthouseProject, global::LighthouseStudio.Core.Abstractions.ExerciseType.Cva)
    {
      AttManager = new AttributeManager();
      DesignParams = new CvaDesignSettings();
      TaskTemplate = new CvaTaskTemplate();
      CvaSectionPS = new PrintSettings();
      DesignSettingsPS = new PrintSettings();
      AttributesPS = new PrintSettings();
      ProhibitionsPS = new PrintSettings();
    }

    #region Public properties

    public PrintSettings AttributesPS { get; set; }

    public PrintSettings CvaSectionPS { get; set; }

    public CvaDesignSettings DesignParams { get; set; }

    public PrintSettings DesignSettingsPS { get; set; }

    /// <summary>
    /// Returns 1 for single-concept tasks and 2 for any other task type. StudyVerify uses it as the
    /// upper bound for a prohibition's concept count.
    /// </summary>
    public int NumConcepts
    {
      get
      {
        if (DesignParams.TaskType == CvaTaskType.SingleConcept)
          return 1;
        return 2;
      }
    }

    public PrintSettings ProhibitionsPS { get; set; }

    public CvaTaskTemplate TaskTemplate { get; set; }

    #endregion

    /// <summary>
    /// Returns the cached model when AttributeInfo has already built one. Otherwise it builds a new
    /// model from AttManager on each call, without storing it.
    /// </summary>
    public IAttributeModel GetAttributeModel()
    {
      if (_attributeModel != null)
        return _attributeModel;

      AttributeModel oAttributeModel = new AttributeModel();
      // The a priori ranking of each attribute is copied into the model so that the attribute
      // carries its level ordering.
      AttributeRankOrder order = AttributeRankOrder.None;

      for (int i = 0; i < AttManager.Count; i++)
      {//attributes
        var att = AttManager[i];
        switch (att.APrioriRanking)
        {
          case AttributeRankOrder.None:
            order = AttributeRankOrder.None;
            break;
          case AttributeRankOrder.WorstToBest:
            order = AttributeRankOrder.WorstToBest;
            break;
          case AttributeRankOrder.BestToWorst:
            order = AttributeRankOrder.BestToWorst;
            break;
        }
        // The attribute is named by its internal label, or by its display text when there is no
        // label.
        oAttributeModel.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(att.GetInternalLabelOrDisplayText(), order, false));
        for (int j = 0; j < att.Count; j++)
        {//levels
          // Level codes are 1-based positions within the attribute. For example, an attribute with
          // three levels gets codes 1, 2 and 3. ReplaceBlankLevelText is applied to the level text
          // first.
          oAttributeModel[i].Add(new AttributeLevel(att[j].GetInternalLabelOrDisplayText().ReplaceBlankLevelText(), j + 1));
        }
        // Index i matches the attribute that was just added in this same loop, so every attribute
        // in the model is coded as part-worth.
        oAttributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
      }
      return oAttributeModel;
    }

    #region Public methods

    /// <summary>
    /// Design settings that compare equal pass without a prompt. Different settings need the user's
    /// consent through AllowInvalidateDesignFile, which can also delete the design file and related
    /// items before returning true.
    /// </summary>
    public bool AllowSetDesignParams(CvaDesignSettings oDesignParams)
    {
      if (!DesignParams.Equals(oDesignParams))
      {
        if (!AllowInvalidateDesignFile())
          return false;
      }
      return true;
    }
    /// <summary>
    /// A numeric single-concept task takes its bounds straight from the template. Every other case
    /// spans 1 to the anchor count. For example, seven pairwise anchors give a scale from 1 to 7.
    /// CreateAnalysisModel copies these bounds.
    /// </summary>
    public void GetScaleMinMax(out double dMin, out double dMax)
    {
      if (DesignParams.TaskType == CvaTaskType.SingleConcept)
      {
        if (TaskTemplate.SingleInputType == InputType.NUMERIC)
        {
          dMin = TaskTemplate.SingleMin;
          dMax = TaskTemplate.SingleMax;
        }
        else
        {
          //we admit configuration in the anchor text that might have N anchors but only N-1 intervals!
          dMin = 1;
          dMax = TaskTemplate.SingleAnchors.Count;
        }
      }
      else
      {
        dMin = 1;
        dMax = TaskTemplate.PairwiseAnchors.Count;
      }
    }

    /// <summary>
    /// Compares the requested task count with the number of questions that start with Name_, then
    /// either inserts new tasks or removes the highest-numbered ones. Any change in count calls
    /// NewDesignID. An equal count changes nothing.
    /// </summary>
    public void SetQuestions(int lNumQuestions, int lPreferredIdx)
    {

      int lCVATaskNum;

      //If the current file version is higher than one, this method will be unnecessary because names are preserved in the exercise's definition.
      string strDummy = "";
      string strTemp = "";

      // The prefix ties task questions to this exercise, so renaming the exercise must also rename
      // its questions (see the QuestionRenamedEvent case).
      string strPrefix = Name + "_";
      int iNumQuestions = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(strPrefix);

      IQuestion oQuestion;
      int lQuestionIdx;

      if (lNumQuestions > iNumQuestions)
      {
        //question indexes may have changed since question was renamed, so look for highest existing task # for conjoint questions.
        lCVATaskNum = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(strPrefix);

        //start to insert at top of next exercise question set
        if (lCVATaskNum > 0) //so we know there are some question tasks for this exercise
        {
          // New tasks go immediately after the highest-numbered existing task. For example, with
          // Ex_1 to Ex_3 present, inserting starts just after Ex_3, and the new tasks are named
          // Ex_4, Ex_5 and so on.
          lQuestionIdx = LighthouseProject.QuestionManager.IndexOf(q => q.Name == strPrefix + lCVATaskNum.ToString()) + 1;
        }
        else
        {
          // With no existing tasks, the caller's index is used when it is zero or more. A negative
          // index appends the tasks at the end of the question list.
          if (lPreferredIdx >= 0)
          {
            lQuestionIdx = lPreferredIdx;
          }
          else
          {
            lQuestionIdx = LighthouseProject.QuestionManager.Count;
          }
        }

        //new tasks are numbered after the highest existing task
        lCVATaskNum++;

        //Add questions
        int numToAdd = lNumQuestions - iNumQuestions; //This is how many additional choice questions we want.

        for (int i = 0; i < numToAdd; i++)
        { //have to account for possibility that there may already be some SOTruckHelmet questions and should start to create the next highest question
          // Before each task, a page break is inserted unless the question just before it is
          // already a page break. As a result, consecutive tasks end up on separate pages. The
          // zero check avoids reading index -1 when inserting at the top.
          if (lQuestionIdx != 0 &&
              LighthouseProject.QuestionManager[lQuestionIdx - 1].QuestionType != QuestionType.PageBreak)
          {
            // AddUnique yields a unique name for the page break in strTemp. strDummy is not used
            // afterwards.
            LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strDummy, out strTemp, false);
            oQuestion = new PageBreak
            {
              Name = strTemp
            };

            LighthouseProject.QuestionManager.Insert(lQuestionIdx, oQuestion);
            lQuestionIdx++;
          }

          // With lCVATaskNum already incremented past the highest existing number, the i-th new
          // task gets that number plus i.
          oQuestion = new CvaQuestion
          {
            Name = strPrefix + (lCVATaskNum + i).ToString(),
            QuestionType = QuestionType.Cva
          };
          LighthouseProject.QuestionManager.Insert(lQuestionIdx, oQuestion);
          lQuestionIdx++;
        }

        // A closing page break follows the last inserted task, unless the tasks ended the list or
        // a page break already follows them.
        if (lQuestionIdx < LighthouseProject.QuestionManager.Count && //we may have inserted at end of question list
            LighthouseProject.QuestionManager[lQuestionIdx].QuestionType != QuestionType.PageBreak)
        {
          LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out strDummy, out strTemp, false);
          oQuestion = new PageBreak
          {
            Name = strTemp
          };

          LighthouseProject.QuestionManager.Insert(lQuestionIdx, oQuestion);
        }
        DesignParams.NewDesignID();
      }
      else if (lNumQuestions < iNumQuestions)
      {
        // The count is re-read on every pass, so each pass depends on the deletion handlers
        // actually removing the requested question before the loop can end.
        while (LighthouseProject.QuestionManager.CountQuestionsWithPrefix(strPrefix) > lNumQuestions)
        {
          // The highest-numbered task is deleted first, so the remaining tasks keep their lower
          // numbers. For example, reducing Ex_1 to Ex_5 to three tasks deletes Ex_5 and then Ex_4.
          string qnameToDelete = string.Format("{0}{1}", strPrefix, LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(strPrefix ?? ""));
          var questions = new List<(string questionName, QuestionType questionType)>()
                          {
                            new (qnameToDelete, QuestionType.Cva),
                          };
          // RemoveEmptyPages asks the handlers to also drop pages that the deletion leaves empty.
          LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent()
          {
            Questions = questions,
            RemoveEmptyPages = true,
          });
        }
        DesignParams.NewDesignID();
      }
      //Otherwise equal, do nothing.
    }

    /// <summary>
    /// The getter builds the model lazily and caches it. Assigning any value only clears the cache,
    /// whatever the value, so the next read rebuilds the model from AttManager.
    /// </summary>
    public override BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeTable AttributeInfo
    {
      get
      {
        if (_attributeModel == null)
        {
          _attributeModel = GetAttributeModel();
        }
        return _attributeModel;
      }
      set
      {
        _attributeModel = null;
      }
    }

    /// <summary>
    /// cva exercise does not support None parameter for now
    /// </summary>
    public override bool NoneParameter { get; set; }

    /// <summary>
    /// The user is prompted only when a design file exists at the current path. Any answer other
    /// than Yes returns false. Unlike AllowInvalidateDesignFile, this method deletes nothing and
    /// keeps the design ID.
    /// </summary>
    public bool WarnInvalidateData()
    {
      string prompt;
      string filePath = GetDesignFilePath(false);
      if (File.Exists(filePath))
      {
        prompt = "Although making this change does not require you to generate a new CVA design, it may invalidate data already collected prior to the change.  " +
          "If you are currently fielding your survey, we recommend that you NOT make this change.  " +
          "If you must make this change, press the Help button for more instructions.  " +
          "If you proceed with this change you will still need to update your survey files in the field (web-based, Offline Surveys, and/or paper-and-pencil).\n\n" +
          "Would you like to continue and make this change that may invalidate data already collected?";

        if (LighthouseApplicationSingleton.Instance.DialogService.Present(prompt, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) != UserInteractionResult.Yes)
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Appends errors in this order: template texts, then attribute and license checks,
    /// prohibitions, conditional relationships, the input settings for the task type, the error
    /// text, random-block placement and loops. Every message starts with the exercise label.
    /// </summary>
    public void StudyVerify(BRASATEC.Desktop.Application.Abstractions.ErrorQueryResultList errorQueryResults)
    {
      string label = "CVA Exercise '" + Name + "' - ";
      errorQueryResults.AddRange(LighthouseProject.VerifyScript(TaskTemplate.Header1.Text, label + "Header 1 - ", true));
      errorQueryResults.AddRange(LighthouseProject.VerifyScript(TaskTemplate.Header2.Text, label + "Header 2 - ", true));
      errorQueryResults.AddRange(LighthouseProject.VerifyScript(TaskTemplate.OrText.Text, label + "Or Text - ", true));
      errorQueryResults.AddRange(LighthouseProject.VerifyScript(TaskTemplate.Footer.Text, label + "Footer - ", true));

      // The license limits for attributes and levels, and whether this is the sample study, are
      // passed to AttManager.StudyVerify, which does the per-attribute checks.
      int licenseMaxAttributes = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Cva, LicenseManager.LicenseComponent.Attributes);
      int licenseMaxLevels = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Cva, LicenseManager.LicenseComponent.Levels);
      bool isSample = LighthouseProject.IsSampleCvaStudy();

      AttManager.StudyVerify(LighthouseProject, licenseMaxAttributes, licenseMaxLevels, errorQueryResults, label, isSample);

      ErrorQueryResult oError;
      foreach (Prohibition pro in AttManager.ProhibitionManager)
      {
        for (int i = 0; i < pro.Count; i++)
        {
          pro.GetAttributeLevelPair(i, out int lAttIdx, out int lLevIdx);
          // A level index of -1 stands for every level of the attribute, which a CVA exercise does
          // not allow. The message shows a 1-based attribute number, so lAttIdx 0 prints as
          // attribute 1.
          if (lLevIdx == -1) //this level is the "any" level for the attribute only possible in across exercise and across alt prohibitions
          {
            oError = new ErrorQueryResult(ErrorQueryResultType.Error,
                label + "Prohibitions - " + string.Format("It is not valid to prohibit all levels of an attribute in a CVA exercise.  All levels of attribute {0} are involved in a prohibition.  Please modify or delete this prohibition.", lAttIdx + 1));
            errorQueryResults.Add(oError);
          }
        }
      }

      // The Any check comes before Max because Max throws InvalidOperationException on an empty
      // sequence. For example, a pairwise exercise (two concepts) with a three-concept prohibition
      // gets this error, and so does a single-concept exercise with any two-concept prohibition.
      if (AttManager.ProhibitionManager.Any())
        if (AttManager.ProhibitionManager.Max(x => x.ConceptCount) > NumConcepts)
        {
          oError = new ErrorQueryResult(ErrorQueryResultType.Error,
              label +
              "Prohibitions - A between-concept prohibition exists with more concepts than exist in this exercise.  Please modify or delete this prohibition.");
          errorQueryResults.Add(oError);
        }

      AttManager.CondRelManager.StudyVerify(LighthouseProject, errorQueryResults, label);

      // Only the input settings that apply to the chosen task type are verified: a numeric label
      // or single-concept anchors, or else pairwise anchors.
      if (DesignParams.TaskType == CvaTaskType.SingleConcept)
      {
        if (TaskTemplate.SingleInputType == InputType.NUMERIC)
        {
          errorQueryResults.AddRange(LighthouseProject.VerifyScript(TaskTemplate.SingleInputLabel, label + "Single Concept Numeric Input Label - ", true));
        }
        else
        {
          TaskTemplate.SingleAnchors.StudyVerify(LighthouseProject, errorQueryResults, label + "Single Concept Anchor Text - ");
        }
      }
      else
      {
        TaskTemplate.PairwiseAnchors.StudyVerify(LighthouseProject, errorQueryResults, label + "Pairwise Comparison Anchor Text - ");
      }
      errorQueryResults.AddRange(LighthouseProject.VerifyScript(TaskTemplate.ErrorString, label + "Error Text - ", true));

      //Ensure CVA is not partially in a random block
      int randomBlockSet = 0;
      // randomBlockSet receives a zero-based set index, so the message shows randomBlockSet + 1.
      if (LighthouseProject.QuestionManager.IsPrefixPartiallyInRandomBlock(Name + "_", ref randomBlockSet))
      {
        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
          label + string.Format("The exercise is partially in a random block of Randomized Blocks Set {0}.  The entire exercise must be contained in a single block.", randomBlockSet + 1)));
      }

      //Ensure no loops between questions
      foreach (IQuestion oQuestion in LighthouseProject.QuestionManager)
      {
        // Every CVA-type question in the project is checked, not only this exercise's tasks. Each
        // loop error is re-issued with this exercise's label added in front.
        if (oQuestion.QuestionType == QuestionType.Cva &&
            !oQuestion.VerifyQuestionNotInLoop(LighthouseProject, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out oError))
        {
          errorQueryResults.Add(new ErrorQueryResult(oError.Type, label + oError.Message));
        }
      }
    }

    /// <summary>
    /// The analysis model is linked by ExerciseId and gets its scale bounds from GetScaleMinMax.
    /// </summary>
    public override BRASATEC.ZaldeVia.Interfaces.IConjointAnalysisModel CreateAnalysisModel()
    {
      CvaExerciseAnalysisModel analysisModel = new CvaExerciseAnalysisModel(LighthouseProject)
      {
        ExerciseId = ExerciseId
      };
      GetScaleMinMax(out double scaleMin, out double scaleMax);
      analysisModel.ScaleMin = scaleMin;
      analysisModel.ScaleMax = scaleMax;
      return analysisModel;
    }

    public override bool IsLicenseExceeded(out string strError)
    {
      // A sample study opened without a CVA license is never reported as exceeding the limit. In
      // that case strError is null rather than empty.
      if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cva) && LighthouseProject.IsSampleCvaStudy())
      {
        strError = null;
        return false;
      }

      // Only the attribute count is compared with the license here. For example, a limit of 6 with
      // 7 attributes returns true along with the message. Level limits are enforced when levels
      // are added, in ProcessMessage.
      int cvaAttributeCount = AttManager.Count;

      int licenseMaxAttributes = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Cva, LicenseManager.LicenseComponent.Attributes);

      bool fError = false;
      strError = "";

      if (cvaAttributeCount > licenseMaxAttributes)
      {
        fError = true;
        strError = "CVA excercise '" + Name + "' - " + string.Format("The number of attributes ({0}) in the exercise exceeds the licensed number of attributes ({1}).  Please reduce the number of attributes or contact Northwind Analytics to upgrade the system size.", cvaAttributeCount, licenseMaxAttributes);
      }

      return fError;
    }

    /// <summary>
    /// Always reports the exercise as ready for analysis and leaves strError unchanged.
    /// </summary>
    public override bool VerifyForAnalysis(AnalysisType analysisType, BRASATEC.ZaldeVia.Interfaces.IConjointAnalysisModel oExerciseAna, ref string strError)
    {
      return true;
    }

    public override int AttributeCount
    {
      get { return AttManager.Count; }
    }

    public override string Id
    {
      // The runtime type name is used, so a derived type would report its own name.
      get { return GetType().Name; }
    }

    /// <summary>
    /// Handles only events whose ExerciseId matches this exercise. A "Can" event vetoes an edit by
    /// returning an unsuccessful "canceled" response, while license refusals carry a message with
    /// true as the third argument. A completed event applies the edit. Anything unmatched falls
    /// through to a default response.
    /// </summary>
    public override MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
    {
      switch (messageEvent)
      {
        case AttributeLevelsCanAddEvent levelsCanAddEvent:
          if (levelsCanAddEvent.ExerciseId == ExerciseId)
          {
            // The prompt, and any deletions the user accepts, happen before the level limit is
            // checked.
            if (!AllowInvalidateDesignFile())
              return new MessageEventResponse("canceled", this, false);

            int licenseMaxLevels = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Cva, LicenseManager.LicenseComponent.Levels);
            // For example, an attribute with 5 levels, 2 levels being added and a limit of 6 gives
            // 7, which exceeds 6, so the addition is refused.
            if (AttManager[levelsCanAddEvent.AttributeIndex].Count + levelsCanAddEvent.Levels.Count > licenseMaxLevels)
            {
              return new MessageEventResponse(string.Format("The number of levels would exceed the maximum number of levels per attribute. (The maximum number of levels permitted per attribute by the CVA license size is {0}.)", licenseMaxLevels), this, true);
            }
            if (AttManager.QueryCancelAddLevels(levelsCanAddEvent.AttributeIndex))
              return new MessageEventResponse("canceled", this, false);
          }
          break;

        case AttributeLevelsAddedEvent levelsAddedEvent:
          if (levelsAddedEvent.ExerciseId == ExerciseId)
            HandleAddLevels(levelsAddedEvent.AttributeIndex, levelsAddedEvent.InsertIndex, levelsAddedEvent.Levels);
          break;

        case AttributeLevelsCanDeleteEvent levelsCanDeleteEvent:
          if (levelsCanDeleteEvent.ExerciseId == ExerciseId)
          {
            // AttManager gets the first chance to cancel. The design prompt appears only if
            // AttManager did not cancel.
            bool cancel = AttManager.QueryCancelDeleteLevels(levelsCanDeleteEvent.AttributeIndex, levelsCanDeleteEvent.Levels);
            if (!cancel && !AllowInvalidateDesignFile())
              cancel = true;
            if (cancel)
              return new MessageEventResponse("canceled", this, false);
          }
          break;

        case AttributeLevelsDeletedEvent levelsDeletedEvent:
          if (levelsDeletedEvent.ExerciseId == ExerciseId)
            HandleDeleteLevels(levelsDeletedEvent.AttributeIndex, levelsDeletedEvent.Levels);
          break;

        case AttributeLevelsCanMoveEvent levelsCanMoveEvent:
          // Moves need only the user's consent to invalidate the design. No other check applies.
          if (levelsCanMoveEvent.ExerciseId == ExerciseId && !AllowInvalidateDesignFile())
            return new MessageEventResponse("canceled", this, false);
          break;

        case AttributeLevelsMovedEvent levelsMovedEvent:
          if (levelsMovedEvent.ExerciseId == ExerciseId)
          {
            // A direction that is neither Up nor Down is ignored.
            if (levelsMovedEvent.Direction == MoveDirection.Up)
              HandleMoveLevsUp(levelsMovedEvent.AttributeIndex, levelsMovedEvent.Levels);
            else if (levelsMovedEvent.Direction == MoveDirection.Down)
              HandleMoveLevsDown(levelsMovedEvent.AttributeIndex, levelsMovedEvent.Levels);
          }
          break;

        case AttributeRankOrdersCanChangeEvent rankOrdersCanChangeEvent:
          // Rank-order changes require consent only when ThrowOutObviousTasks is set. Otherwise
          // the change passes and the design ID stays the same.
          if (rankOrdersCanChangeEvent.ExerciseId == ExerciseId && DesignParams.ThrowOutObviousTasks && !AllowInvalidateDesignFile())
            return new MessageEventResponse("canceled", this, false);
          break;

        case AttributeRankOrdersChangedEvent rankOrdersChangedEvent:
          // Same condition as the "can change" case: the design ID is renewed only when
          // ThrowOutObviousTasks is set.
          if (rankOrdersChangedEvent.ExerciseId == ExerciseId && DesignParams.ThrowOutObviousTasks)
            DesignParams.NewDesignID();
          break;

        case AttributesCanAddEvent attributesCanAddEvent:
          if (attributesCanAddEvent.ExerciseId == ExerciseId)
          {
            if (!AllowInvalidateDesignFile())
              return new MessageEventResponse("canceled", this, false);

            int licenseMaxAttributes = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Cva, LicenseManager.LicenseComponent.Attributes);
            // For example, 8 existing attributes plus 2 new ones against a limit of 10 pass,
            // because 10 is not greater than 10. One more attribute would be refused.
            if (AttManager.Count + attributesCanAddEvent.Attributes.Count > licenseMaxAttributes)
            {
              return new MessageEventResponse(string.Format("The number of attributes would exceed the maximum number of attributes. (The maximum number of attributes permitted by the CVA license size is {0}.)", licenseMaxAttributes), this, true);
            }
          }
          break;

        case AttributesAddedEvent attributesAddedEvent:
          if (attributesAddedEvent.ExerciseId == ExerciseId)
            HandleAddAttributes(attributesAddedEvent.InsertIndex, attributesAddedEvent.Attributes);
          break;

        case AttributesCanDeleteEvent attributesCanDeleteEvent:
          if (attributesCanDeleteEvent.ExerciseId == ExerciseId)
          {
            bool cancel = AttManager.QueryCancelDeleteAttributes(attributesCanDeleteEvent.Attributes);
            if (!cancel && !AllowInvalidateDesignFile())
              cancel = true;
            if (cancel)
              return new MessageEventResponse("canceled", this, false);
          }
          break;

        case AttributesDeletedEvent attributesDeletedEvent:
          if (attributesDeletedEvent.ExerciseId == ExerciseId)
            HandleDeleteAttributes(attributesDeletedEvent.Attributes);
          break;

        case AttributesCanMoveEvent attributesCanMoveEvent:
          if (attributesCanMoveEvent.ExerciseId == ExerciseId && !AllowInvalidateDesignFile())
            return new MessageEventResponse("canceled", this, false);
          break;

        case AttributesMovedEvent attributesMovedEvent:
          if (attributesMovedEvent.ExerciseId == ExerciseId)
          {
            if (attributesMovedEvent.Direction == MoveDirection.Up)
              HandleMoveAttsUp(attributesMovedEvent.Attributes);
            else if (attributesMovedEvent.Direction == MoveDirection.Down)
              HandleMoveAttsDown(attributesMovedEvent.Attributes);
          }
          break;

        case ExerciseCanDeleteEvent exerciseCanDeleteEvent:
          // Both type and ID must match, because different exercise types could share an ID value.
          if (ExerciseType == exerciseCanDeleteEvent.ExerciseType && ExerciseId == exerciseCanDeleteEvent.ExerciseId)
          {
            if (!AllowInvalidateDesignFile())
              return new MessageEventResponse("Cannot remove CVA questions without removing the design", this, false);

            string prompt = "CVA questions should be removed by editing the exercise settings. If you delete one question in an CVA exercise you must delete the entire exercise. Are you sure you want to continue and delete the exercise '" + Name + "'?";
            // Only an explicit No cancels. Any other dialog result continues with the deletion.
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(prompt, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
              return new MessageEventResponse("canceled", this, false);
          }
          break;

        case ExerciseDeletionRequestedEvent exerciseDeletionRequestedEvent:
          if (ExerciseType == exerciseDeletionRequestedEvent.ExerciseType && ExerciseId == exerciseDeletionRequestedEvent.ExerciseId)
            SetQuestions(0, -1);
          break;

        // Name changes before the loop, so the task-rename events broadcast below do not match
        // this case again. For example, renaming "Car" to "Auto" renames Car_3 to Auto_3, matching
        // the prefix without regard to case. The first failed broadcast stops the loop and is
        // returned.
        case QuestionRenamedEvent questionRenamedEvent when Name == questionRenamedEvent.OldName:
          Name = questionRenamedEvent.NewName;
          var questionManager = LighthouseProject.QuestionManager;
          string oldPrefix = questionRenamedEvent.OldName + "_";
          for (int i = 0; i < questionManager.Count; i++)
          {
            if (questionManager[i].Name.StartsWith(oldPrefix, StringComparison.OrdinalIgnoreCase))
            {
              var taskRenamedEvent = new QuestionRenamedEvent
              {
                OldName = questionManager[i].Name,
                NewName = questionRenamedEvent.NewName + "_" + questionManager[i].Name.Substring(oldPrefix.Length)
              };
              MessageEventResponse response = LighthouseProject.BroadcastMessage(taskRenamedEvent, null);
              if (!response.Success)
                return response;
            }
          }
          break;
      }
      return new MessageEventResponse();
    }

    public override void PrepareForPreview(IDictionary<string, object> dependencies)
    {
      // The template's error text is cleared before a preview is generated.
      TaskTemplate.ErrorString = string.Empty;
    }

    private void HandleAddAttributes(int insertIdx, IList<LhsConjointAttribute> attributes)
    {
      for (int i = 0; i < attributes.Count; i++)
      {
        // Attributes are inserted one after another starting at insertIdx, so they keep the order
        // in which they were given.
        AttManager.HandleInsertAtt(attributes[i], insertIdx + i);
      }
      DesignParams.NewDesignID();
    }

    private void HandleAddLevels(int lAttributeIdx, int lInsertIdx, IList<LhsConjointLevel> aoLevels)
    {
      for (int i = 0; i < aoLevels.Count; i++)
      {
        AttManager.HandleInsertLev(aoLevels[i], lAttributeIdx, lInsertIdx + i);
      }
      DesignParams.NewDesignID();
    }

    private void HandleDeleteAttributes(IList<int> oAttIndices)
    {
      // Removal runs from the last index to the first, so earlier removals do not shift the
      // indices still to be removed. This assumes the indices are ascending. For example, for {1,
      // 3}, index 3 is removed first; removing 1 first would turn the old 3 into 2.
      for (int i = oAttIndices.Count - 1; i >= 0; i--)
      {
        AttManager.HandleRemoveAtt(oAttIndices[i]);
      }
      DesignParams.NewDesignID();
    }

    private void HandleDeleteLevels(int lAttIdx, IList<int> oLevIndices)
    {
      for (int i = oLevIndices.Count - 1; i >= 0; i--)
      {
        // Same reverse order as attribute deletion, for the same reason: later level indices stay
        // valid.
        AttManager.HandleRemoveLev(lAttIdx, oLevIndices[i]);
      }
      DesignParams.NewDesignID();
    }

    private void HandleMoveAttsDown(IList<int> oAttIndices)
    {
      // Moving down starts with the lowest item, so each item moves into a free slot and the block
      // stays together. For example, {2, 3} becomes 3 to 4 and then 2 to 3.
      for (int i = oAttIndices.Count - 1; i >= 0; i--)
      {
        AttManager.HandleMoveAttDown(oAttIndices[i]);
      }
      DesignParams.NewDesignID();
    }

    private void HandleMoveAttsUp(IEnumerable<int> oAttIndices)
    {
      // Moving up runs in order, so {2, 3} becomes 2 to 1 and then 3 to 2, and the block keeps its
      // relative order.
      foreach (int attIdx in oAttIndices)
      {
        AttManager.HandleMoveAttUp(attIdx);
      }
      DesignParams.NewDesignID();
    }

    private void HandleMoveLevsDown(int lAttIdx, IList<int> oLevIndices)
    {
      for (int i = oLevIndices.Count - 1; i >= 0; i--)
      {
        // Same last-to-first order as moving attributes down, applied to the levels of one
        // attribute.
        AttManager.HandleMoveLevDown(lAttIdx, oLevIndices[i]);
      }
      DesignParams.NewDesignID();
    }

    private void HandleMoveLevsUp(int lAttIdx, IEnumerable<int> oLevIndices)
    {
      foreach (int levIdx in oLevIndices)
      {
        // Same first-to-last order as moving attributes up, applied to the levels of one
        // attribute.
        AttManager.HandleMoveLevUp(lAttIdx, levIdx);
      }
      DesignParams.NewDesignID();
    }

    #region IPersistProjectData Members

    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
      int fileVersion;
      // A caller that has already read the version passes it as "fileVersion". Otherwise the
      // version is the first line of the stream.
      if (dependencies?.ContainsKey("fileVersion") == true)
        fileVersion = (int)dependencies["fileVersion"];
      else
        fileVersion = reader.ReadLineInt32();

      // Any older version needs the reader's conversion consent. Without it, loading stops with
      // ProjectConversionCanceledException.
      if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
      {
        throw new ProjectConversionCanceledException();
      }

      switch (fileVersion)
      {
        case 1:
          readVersion1();
          break;
        case 2:
          readVersion2();
          break;
        case CurrentFileVersion:
          readCurrentVersion();
          break;
        default:
          // An unknown version number throws, reporting the reader's current line.
          throw new InvalidFileVersionException(reader.Line);
      }

      void readCurrentVersion()
      {
        // The read order must match Save exactly, because the stream has no field markers.
        Name = reader.ReadLine();
        ExerciseId = reader.ReadLine();
        DesignParams.Load(reader, projectConversion, dependencies);
        TaskTemplate.Load(reader, projectConversion, dependencies);
        AttManager.Load(reader, projectConversion, dependencies);
        CvaSectionPS.Load(reader, projectConversion, dependencies);
        DesignSettingsPS.Load(reader, projectConversion, dependencies);
        AttributesPS.Load(reader, projectConversion, dependencies);
        ProhibitionsPS.Load(reader, projectConversion, dependencies);
      }

      // Version 2 also stored an optional analysis model after the ID lines.
      void readVersion2()
      {
        //load parameters for exercise
        Name = reader.ReadLine();
        ExerciseId = reader.ReadLine();

        //read boolean if CvaExerciseAnalysisMoel exists, if so create one and pass load to it
        if (reader.ReadLineBoolean())
        {
          // The analysis model is loaded only so the reader moves past its lines. The object is
          // not kept.
          CvaExerciseAnalysisModel analysisModel = new(LighthouseProject);
          ((IPersistProjectData)analysisModel).Load(reader, projectConversion, dependencies);
        }

        DesignParams.Load(reader, projectConversion, dependencies);
        TaskTemplate.Load(reader, projectConversion, dependencies);

        //load attribute manager, including settings in attribute table
        AttManager.Load(reader, projectConversion, dependencies);

        CvaSectionPS.Load(reader, projectConversion, dependencies);
        DesignSettingsPS.Load(reader, projectConversion, dependencies);
        AttributesPS.Load(reader, projectConversion, dependencies);
        ProhibitionsPS.Load(reader, projectConversion, dependencies);
      }

      void readVersion1()
      {
        // Version 1 holds neither Name nor ExerciseId, and it stores conditional relationships
        // separately, between the template and the print settings.
        DesignParams.Load(reader, projectConversion, dependencies);
        TaskTemplate.Load(reader, projectConversion, dependencies);

        var condRelManager = new ConditionalRelationshipManager(null);
        // The loader gets AttManager through dependencies, so dependencies must not be null for
        // version 1. The keys are removed afterwards so they do not reach later loaders.
        dependencies["AttributeManager"] = AttManager;
        dependencies["AlternativeSpecificManager"] = null; // In the old world, alternative sets don't have their own conditional relationships.
        condRelManager.Load(reader, projectConversion, dependencies);
        dependencies.Remove("AttributeManager");
        dependencies.Remove("AlternativeSpecificManager");

        CvaSectionPS.Load(reader, projectConversion, dependencies);
        DesignSettingsPS.Load(reader, projectConversion, dependencies);
        AttributesPS.Load(reader, projectConversion, dependencies);
        ProhibitionsPS.Load(reader, projectConversion, dependencies);
      }
    }

    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
      // The version line comes first, followed by the same sequence that readCurrentVersion reads.
      writer.WriteLine(CurrentFileVersion);
      writer.WriteLine(Name);
      writer.WriteLine(ExerciseId);
      DesignParams.Save(writer, dependencies);
      TaskTemplate.Save(writer, dependencies);
      AttManager.Save(writer, dependencies);
      CvaSectionPS.Save(writer, dependencies);
      DesignSettingsPS.Save(writer, dependencies);
      AttributesPS.Save(writer, dependencies);
      ProhibitionsPS.Save(writer, dependencies);
    }

    #endregion

    /// <summary>
    /// Determines whether the exercise is allowed to invalidate the current design file
    ///</summary>
    public bool AllowInvalidateDesignFile()
    {
      // With no design file at the current path, the method returns true without a prompt and
      // keeps the design ID. Otherwise the user sees the consequences. Declining returns false;
      // accepting runs every delete action and renews the design ID.
      bool designInvalidated = false;
      string designFilePath = GetDesignFilePath(false);
      if (File.Exists(designFilePath))
      {
        (List<string> deleteMessages, List<Action> actionsOnDelete) = getDeleteMessagesAndActions(designFilePath);

        StringBuilder stringBuilder = new StringBuilder($"Making this change will invalidate the current design file for the exercise '{Name}'.");
        // The warning is stronger when the project already has any collected data.
        if (LighthouseProject.DataManager.HasData)
        {
          stringBuilder.Append(" You have already collected data using this design. We recommend that you NOT make this change.");
        }
        else
        {
          stringBuilder.Append(" If you are currently fielding your survey we recommend that you NOT make this change.");
        }
        if (deleteMessages != null && deleteMessages.Any())
        {
          stringBuilder.Append(" If you continue, the following will happen:");

        }
        // getDeleteMessagesAndActions always lists the design file, so in practice the prompt
        // reads "Would you like to continue and delete the above items?".
        string prompt = $"Would you like to continue{((deleteMessages != null && deleteMessages.Any()) ? " and delete the above items" : "")}?";

        PromptDeleteDesignWindow window = new()
        {
          DataContext = new PromptDeleteDesignViewModel(
            stringBuilder.ToString(),
            deleteMessages,
            prompt)
        };

        var result = LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
        // A null result, such as a closed window, counts as declining.
        if (!result.GetValueOrDefault())
        {
          return false;
        }
        // Actions run in list order, starting with the design file. The run and simulation
        // deletions are async void, so they may still be running when this method returns.
        foreach (var action in actionsOnDelete)
        {
          action();
        }
        designInvalidated = true;
      }
      if (designInvalidated)
      {
        // A new design ID changes the name that GetDesignFilePath produces, so the next design is
        // written to a fresh file.
        DesignParams.NewDesignID();
      }
      return true;
    }

    /// <summary>
    /// The design file's name after the project label.
    /// </summary>
    public string DesignFileNameSuffix => Path.GetFileName(GetDesignFilePath(false, string.Empty, string.Empty));

    /// <summary>
    /// Gets the design file path
    /// </summary>
    /// <param name="getOriginal">
    /// A value indicating whether to get the original path
    /// </param>
    /// <param name="projectFolder">
    /// An override parameter for the project folder
    /// </param>
    /// <param name="projectLabel">
    /// An override parameter for the project label
    /// </param>
    /// <returns>
    /// The design file path
    /// </returns>
    public string GetDesignFilePath(bool getOriginal = false, string? projectFolder = null, string? projectLabel = null)
    {
      // ??= replaces only null arguments. DesignFileNameSuffix passes empty strings, so
      // Path.Combine returns just the file name.
      projectFolder ??= LighthouseProject.GetProjectFolder(getOriginal);
      projectLabel ??= LighthouseProject.GetProjectLabel();

      // For example, label "Study", ID "2" and design ID "d1" give Study_CVA2_d1.cgi. A
      // non-integer ID "cvaX" gives Study_cvaX_d1.cgi.
      if (ExerciseId.IsInteger())
      {
        return Path.Combine(projectFolder, string.Format("{0}_CVA{1}_{2}.cgi", projectLabel, ExerciseId, DesignParams.DesignId));
      }
      return Path.Combine(projectFolder, string.Format("{0}_{1}_{2}.cgi", projectLabel, ExerciseId, DesignParams.DesignId));
    }

    /// <summary>
    /// This method computes the print settings tree of the receiver
    /// </summary>
    /// <param name="enumMethod"></param>
    /// <returns></returns>
    public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
    {
      // Other print methods yield nothing. For text, the root node is followed by three child
      // nodes in a fixed order and then the conditional-rule nodes, which is the order
      // SetTreeViewNodes reads them back in.
      if (enumMethod == PrintSurveyMethod.Text)
      {
        CheckTreeViewNode rootnode = CvaSectionPS.GetCheckTreeViewNode();
        rootnode.Name = Name;

        //design
        CheckTreeViewNode node = DesignSettingsPS.GetCheckTreeViewNode();
        node.Name = "Design Settings";
        rootnode.Children.Add(node);

        //attributes
        node = AttributesPS.GetCheckTreeViewNode();
        node.Name = "Attributes and Levels";
        rootnode.Children.Add(node);

        //prohibitions
        node = ProhibitionsPS.GetCheckTreeViewNode();
        node.Name = "Prohibitions";
        rootnode.Children.Add(node);

        //custom rules
        IPrintSurvey oPrintSurveyNode = AttManager.CondRelManager;
        rootnode.Children.AddRange(oPrintSurveyNode.GetTreeViewNodes(enumMethod));

        yield return rootnode;
      }
    }

    /// <summary>
    /// This method updates the print settings of the reciever
    /// </summary>
    /// <param name="colTreeViewNodes"></param>
    /// <param name="enumMethod"></param>
    /// <returns></returns>
    public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
    {
      // Consumes nodes by position, removing each one it reads. The caller's list therefore moves
      // on to the next item, and whatever children remain go to the conditional-rule manager. The
      // result is true if any setting reported true.
      bool bReturn = false;
      if (enumMethod == PrintSurveyMethod.Text)
      {
        //cvasection
        CheckTreeViewNode rootnode = colTreeViewNodes[0];
        colTreeViewNodes.RemoveAt(0);
        bReturn |= CvaSectionPS.SetCheckTreeViewNode(rootnode);

        //stack
        CheckTreeViewNode node;

        //design
        node = rootnode.Children[0];
        rootnode.Children.RemoveAt(0);
        bReturn |= DesignSettingsPS.SetCheckTreeViewNode(node);

        //attributes
        node = rootnode.Children[0];
        rootnode.Children.RemoveAt(0);
        bReturn |= AttributesPS.SetCheckTreeViewNode(node);

        //prohibitions
        node = rootnode.Children[0];
        rootnode.Children.RemoveAt(0);
        bReturn |= ProhibitionsPS.SetCheckTreeViewNode(node);

        //custom rules
        IPrintSurvey oPrintSurveyNode = AttManager.CondRelManager;
        bReturn |= oPrintSurveyNode.SetTreeViewNodes(rootnode.Children, enumMethod);
      }
      return bReturn;
    }

    /// <summary>
    /// Writes the exercise to the specified file.
    /// </summary>
    /// <param name="oFile">IPrintToFile of the paper file to be written</param>
    /// <param name="dependencies">Helpful objects</param>
    /// <param name="bForce">Ignore print settings (for preview)</param>
    /// <param name="dictSettings">Print settings shared with the printed child items</param>
    public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
    {
      // An unchecked exercise section skips everything, including the conditional rules, unless
      // bForce is set.
      if (!CvaSectionPS.Checked && !bForce)
        return;

      //Exercise Section
      oFile.Header2(Name + " Exercise");

      //Design Settings
      if (DesignSettingsPS.Checked || bForce)
      {
        oFile.Header2("Design Settings");

        //Number of exercises
        oFile.Label2("Number of Tasks");
        // The task count comes from the current questions, not from the design settings.
        oFile.WriteLine(LighthouseProject.QuestionManager.CountQuestionsWithPrefix(Name + "_").ToString());
        //Task Type
        oFile.Label2("Task Type");
        if (DesignParams.TaskType == CvaTaskType.PairwiseComparison)
        {
          oFile.WriteLine("Pairwise Comparison Tasks");
        }
        else
        {
          oFile.WriteLine("Single Concept Tasks");
        }

        oFile.WriteLine();

        //Version count
        oFile.Label2("Number of Questionnaire Versions");
        oFile.WriteLine(DesignParams.VersionCount.ToString());

        //Design Seed
        oFile.Label2("Design Seed");
        oFile.WriteLine(DesignParams.DesignSeed.ToString());

        oFile.WriteLine();

        //Attribute Randomization
        oFile.Label2("Attribute Randomization");
        if (TaskTemplate.RandomizeAttributes == RandomizationType.None)
        {
          oFile.WriteLine("Not Randomized");
        }
        else if (TaskTemplate.RandomizeAttributes == RandomizationType.All)
        {
          oFile.WriteLine("All Randomized");
        }
        else if (TaskTemplate.RandomizeAttributes == RandomizationType.Range)
        {
          // A range shows its first and last randomized attributes.
          oFile.WriteLine($"{TaskTemplate.FirstRandomAttribute} to {TaskTemplate.LastRandomAttribute}");
        }
      }

      //Print Attributes and Levels
      if (AttributesPS.Checked || bForce)
      {
        oFile.Header2("Attributes and Levels");
        oFile.Header3("Display Text");
        // The attributes are printed twice. The second pass adds the labels key, which switches
        // the output to internal labels.
        AttManager.PrintToFile(oFile, dictSettings);
        oFile.Header3("Internal Labels");
        dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS, null);
        AttManager.PrintToFile(oFile, dictSettings);
        // The key must be removed, because Hashtable.Add throws ArgumentException on a duplicate
        // key when the same dictionary is used again.
        dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS);
      }

      //Print Prohibitions
      if (ProhibitionsPS.Checked || bForce)
      {
        // Prohibitions are printed with a header size of 2, under the exercise heading.
        dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE, 2);
        AttManager.ProhibitionManager.PrintToFile(oFile, dictSettings, bForce);
        dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE);
      }

      //Continue on with condRelManager
      dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 2);
      // The conditional rules are always handed over for printing, with their own settings
      // deciding what appears. AttManager is passed to them through the shared settings.
      dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, AttManager);
      ((IPrintSurvey)AttManager.CondRelManager).PrintToFile(oFile, dependencies, bForce, ref dictSettings);
      dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
      dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);
    }
    #endregion


    #region Upload Symbols

    /// <summary>
    /// The exercise exposes no friendly items and no symbol names of its own.
    /// </summary>
    public IEnumerable<string> FriendlyItems { get { return Array.Empty<string>(); } }

    public IEnumerable<string> AllSymbolNames { get { return Array.Empty<string>(); } }

    /// <summary>
    /// Declares two upload symbols, an integer version and a text design ID, both owned by this
    /// exercise. Each symbol carries a delegate that produces exactly one export symbol named after
    /// it. Progress is reported as 0 for both.
    /// </summary>
    public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> progress, CancellationToken cancellationToken)
    {
      List<UploadSymbol> colUploadSymbols = new List<UploadSymbol>();

      //version
      UploadSymbol oUploadSymbol = new UploadSymbol();
      oUploadSymbol.SymbolUse = enumType;
      oUploadSymbol.Name = "sys_CVAVersion_" + Name;
      oUploadSymbol.UploadType = "int";
      oUploadSymbol.Owner = this;

      progress?.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(0d, $"Loading upload symbols {oUploadSymbol.Name}"));

      // The args hold the symbol name, and the delegate reads it back from oValues[0].
      oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name };
      oUploadSymbol.ToExportSymbols = delegate (ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
      {
        string strFieldName = (string)oValues[0];

        ExportSymbol expsym = new ExportSymbol();

        expsym.Name = strFieldName;
        expsym.ExportType = ExportFieldType.Numeric;
        expsym.VariableLabel = Name + " CVA Version seen";
        // Fixed width is used only when the export job asks for fixed widths.
        int fixedWidth = 10;//show space for up to 9,999,999,999 versions
        if (oJob.FixedWidths)
        {
          expsym.Width = fixedWidth;
        }

        expsym.DataTags.Add(strFieldName);
        return new List<ExportSymbol> { expsym };
      };
      colUploadSymbols.Add(oUploadSymbol);

      //design ID - a number suffix appended when the version is incremented (i.e. jan2_1)
      oUploadSymbol = new UploadSymbol();
      oUploadSymbol.SymbolUse = enumType;
      oUploadSymbol.Name = "sys_CVADesignID_" + Name;
      oUploadSymbol.UploadType = "text";
      oUploadSymbol.Owner = this;

      progress?.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(0d, $"Loading upload symbols {oUploadSymbol.Name}"));

      oUploadSymbol.ToExportSymbolArgs = new object[] { oUploadSymbol.Name };
      oUploadSymbol.ToExportSymbols = delegate (ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
      {
        string strFieldName = (string)oValues[0];

        ExportSymbol expsym = new ExportSymbol();

        expsym.Name = strFieldName;
        expsym.ExportType = ExportFieldType.String;
        expsym.VariableLabel = Name + " CVA Design Id";
        // "sys_CVAVersion_" has 15 characters, so the fixed width is 24 + 15 = 39.
        int fixedWidth = 24 + "sys_CVAVersion_".Length;//4 word nouns concatenated, plus attribute name
        if (oJob.FixedWidths)
        {
          expsym.Width = fixedWidth;
        }

        expsym.DataTags.Add(strFieldName);
        return new List<ExportSymbol> { expsym };
      };
      colUploadSymbols.Add(oUploadSymbol);

      return colUploadSymbols;
    }
    #endregion

    #region IManageExportSymbols Members

    public global::LighthouseStudio.Core.Abstractions.DataCategory Category
    {
      get { return global::LighthouseStudio.Core.Abstractions.DataCategory.CvaSystem; }
    }

    /// <summary>
    /// No value labels are provided; callers receive null.
    /// </summary>
    public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject,
        string exportName)
    {
      return null;
    }

    /// <summary>
    /// Any call throws NotSupportedException; this exercise's export symbols come from the
    /// delegates in LoadUploadSymbols.
    /// </summary>
    public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
    {
      throw new NotSupportedException();
    }


    #endregion

    /// <summary>
    /// Method enumerating the child study nodes
    /// </summary>
    public IEnumerable<IStudyNode> GetStudyNodeChildren()
    {
      // AttManager is the only child study node.
      yield return AttManager;
    }

    /// <summary>
    /// Method accepting the visitor by calling "Visit" for the visitor
    /// </summary>
    /// <param name="visitor"></param>
    public void AcceptVisitor(IStudyNodeVisitor visitor)
    {
      // Only this node is visited. Visiting its children is left to the visitor.
      visitor.Visit(this);
    }

    /// <summary>
    /// deep clone, but same project reference
    /// </summary>
    /// <returns></returns>
    public CvaExercise Clone()
    {
      // Uses the same project and copies every member through its own Clone. The objects made by
      // the constructor are replaced. The cached attribute model is not copied, so the clone
      // rebuilds it on its first AttributeInfo read.
      return new CvaExercise(LighthouseProject)
      {
        Name = Name,
        ExerciseLabel = ExerciseLabel,
        ExerciseId = ExerciseId,
        AttManager = AttManager.Clone(),
        DesignParams = DesignParams.Clone(),
        TaskTemplate = TaskTemplate.Clone(),
        CvaSectionPS = CvaSectionPS.Clone(),
        DesignSettingsPS = DesignSettingsPS.Clone(),
        AttributesPS = AttributesPS.Clone(),
        ProhibitionsPS = ProhibitionsPS.Clone(),
      };
    }

    #region ICloneable Members
    object System.ICloneable.Clone()
    {
      return Clone();
    }
    #endregion

    /// <summary>
    /// Save writes this value, and Load's switch matches it. Raising it requires a reader for the
    /// old layout.
    /// </summary>
    const int CurrentFileVersion = 3;
    /// <summary>
    /// Filled only by the AttributeInfo getter and cleared by its setter.
    /// </summary>
    private BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel? _attributeModel;

    /// <summary>
    /// Being async void lets it be added to the action list. The caller does not wait for the
    /// deletion to finish.
    /// </summary>
    [ExcludeFromCodeCoverage]
    private async void deleteRunsForExercise() => await LighthouseProject.DataManager.DeleteRunsForExercise(Name).ConfigureAwait(false);

    [ExcludeFromCodeCoverage]
    private async void deleteSimulations() => await LighthouseProject.DataManager.DeleteSimulations(Name).ConfigureAwait(false);

    [ExcludeFromCodeCoverage]
    private void deleteDesignFile(string designFilePath) => File.Delete(designFilePath);

    [ExcludeFromCodeCoverage]
    private void deletePaperAndPencilFiles() => LighthouseProject.DeletePaperAndPencilFiles(Name);

    /// <summary>
    /// Returns the messages and the actions separately, and they do not pair one to one. The design
    /// file entry is always first, and the collected-data message has no action. Runs, simulations
    /// and paper-and-pencil files add both a message and an action, but only when they exist.
    /// </summary>
    ValueTuple<List<string>, List<Action>> getDeleteMessagesAndActions(string designFilePath)
    {
      var removalReason = new List<string>()
      {
        "The design file will be deleted",
      };
      var actionsOnDelete = new List<Action>()
      {
        () => deleteDesignFile(designFilePath),
      };
      if (LighthouseProject.DataManager.HasData)
      {
        removalReason.Add("Previously collected data will be unusable");
      }
      if (LighthouseProject.DataManager.HasRunsForExercise(Name))
      {
        removalReason.Add("Analysis runs for this exercise will be deleted");
        actionsOnDelete.Add(deleteRunsForExercise);
      }
      if (LighthouseProject.DataManager.HasChoiceSimulations(Name))
      {
        removalReason.Add("Searches or simulations related to this exercise will be deleted");
        actionsOnDelete.Add(deleteSimulations);
      }
      if (LighthouseProject.PaperAndPencilFilesExist(Name))
      {
        removalReason.Add("Paper-and-Pencil files for this exercise will be deleted");
        actionsOnDelete.Add(deletePaperAndPencilFiles);
      }
      return (removalReason, actionsOnDelete);
    }
  }
}
