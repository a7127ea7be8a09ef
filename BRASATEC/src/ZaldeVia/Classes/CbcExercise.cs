/*
 * Holds the settings of one choice-based conjoint exercise and keeps the project's question list,
 * design file and attribute-dependent data in step with them. Many design properties only forward
 * to CBCDesignParams, and its DesignId is part of the design file path, so changing the ID changes
 * which file the exercise looks for. SetTaskCount adds task questions and page breaks to the
 * project's question list, or removes them by broadcasting deletion requests. ProcessMessage
 * answers attribute, level and exercise events for this ExerciseId: "Can" events may veto, most of
 * them after AllowInvalidateDesignFile has prompted and deleted dependent files, and the matching
 * completed events re-index every structure that stores attribute or level positions. Save writes
 * the version-9 line layout, and Load reads that layout or any of eight older ones before
 * registering the exercise in the conversion cache.
 */
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Extensions;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// One CBC exercise of a project. It combines design parameters, the task template,
	/// none-option, constant-sum and shelf-facing settings, fixed-task designs and print flags.
	/// Attribute-dependent parts are re-indexed together by the Handle* methods whenever attributes
	/// or levels change.
	/// </summary>
	public class CbcExercise : ExerciseBase,
		BRASATEC.Extensions.Core.ICloneable<CbcExercise>, ICloneable, ISupportExerciseDesignFiles, IPrintSurvey, IManageExportSymbols, IDataOwner, IPersistProjectData, IStudyNode
	{
		/// <summary>
		/// Load registers the exercise under this prefix followed by ExerciseId. For example, an
		/// ExerciseId of "2" gives the key "CbcExercise_2".
		/// </summary>
		public const string KeyCbcExercisePrefix = "CbcExercise_";

        /// <summary>
        /// Conversion note that Read1 through Read6 add when older project formats are loaded.
        /// Read7, Read8 and Read9 do not add it.
        /// </summary>
        private const string Version940MobileCbcChanges = 
            "The visual display of CBC has changed. Some CBC visual display settings have been removed or modified. Make sure to test CBC exercises.";

        /// <summary>
        /// Save writes this number as the first line. Load asks the reader for permission before it
        /// reads any lower version. A change to Save's field order needs a new number and a
        /// matching ReadN case in Load, or files saved earlier become unreadable.
        /// </summary>
        private const int CurrentFileVersion = 9;

        /// <summary>
        /// Format for a conversion note. {0} and {1} are 1-based attribute numbers taken from the
        /// invalid pairs that the prohibition-to-alternative-specific conversion returns, and {2}
        /// is the exercise name.
        /// </summary>
        private const string Version970InvalidAltSpec = "A prohibition between all levels of attribute {0} and attribute {1} has been removed from the CBC exercise '{2}'.";

        #region Public Properties

        public CbcConstantSumSettings ConstantSumSettings { get; set; } = new CbcConstantSumSettings();

        public CbcNoneOptionSettings NoneOptionSettings { get; set; } = new CbcNoneOptionSettings();

        public CbcShelfFacingDisplaySettings ShelfFacingDisplaySettings { get; set; } = new CbcShelfFacingDisplaySettings();
        #endregion

        /// <summary>
        /// Tells the base class that this exercise type supports conditional prices.
        /// </summary>
        protected override bool SupportsConditionalPrice => true;

		#region Constructor

		/// <summary>
		/// Sets the defaults for a new exercise. CBCDesignParams must be assigned before
		/// CBCTaskTemplate, because ConceptsPerTask reads CBCDesignParams when the concept label
		/// list is sized. Load and Clone later overwrite most of these values.
		/// </summary>
		public CbcExercise(ILighthouseProject lighthouseProject) : base(lighthouseProject, ExerciseType.Cbc)
		{
			//general
			AlternativeSpecificAlign = true;
			// Differential shelf facing is off by default. StudyVerify treats it like a
			// non-standard design and requires the advanced design licence when it is on.
			UseDifferentialShelfFacing = false;
			// Import and export of both fixed and random tasks start enabled. Save and every ReadN
			// from version 2 upward keep these four flags in this order.
			ExportFixedTasks = true;
			ExportRandomTasks = true;
			ImportFixedTasks = true;
			ImportRandomTasks = true;

			//cbc settings
			ConceptSort = CbcConceptSortingMethod.SORT_NONE;
			// RandomizationType.Range uses FirstRandomAttribute and LastRandomAttribute. The two
			// values below are only defaults for that range.
			RandomizeAttributes = RandomizationType.None;

            // New, empty managers. Clone replaces both of them with copies, and the ReadN methods
            // fill them from the file.
            AttManager = new AttributeManager();
            // Stores the alternative-specific rules. Its attribute rule count decides whether
            // DesignType reports AlternativeSpecific.
            AlternativeSpecificManager = new AlternativeSpecificManager();

			// design settings
			CBCDesignParams = new CbcDesignParams(LighthouseProject, this);
			// The list gets a starting capacity only. Its Count is still 0. Example: 3 concepts
			// per task and a traditional none option give a capacity of 4.
			CBCTaskTemplate = new CbcTaskTemplate
				{
					ConceptLabels = new List<string>(ConceptsPerTask + (NoneOptionSettings.NoneOptTrad ? 1 : 0))
				};

			// Discrete choice, one answer per task. Save stores this value through ToLegacyIndex,
			// and ReadN turns it back through FromLegacyIndex.
			ResponseType = CbcChoiceTaskResponseType.PerTask;

			// task settings
			ConceptSortAttribute = -1;
			// Zero-based attribute indices. PrintToFile prints them 1-based when
			// RandomizeAttributes is Range, so 0 and 3 are printed as "1 to 4".
			FirstRandomAttribute = 0;
			LastRandomAttribute = 0;
			// Fixed-task designs store attribute and level positions, so every attribute or level
			// handler below re-indexes this manager too.
			CbcFixedTaskDesignManager = new CbcFixedTaskDesignManager();

			// test design settings
			TestDesignSettings = new CbcTestDesignSettings();

			// printing settings
			ExercisePS = new PrintSettings();
			DesignSettingsPS = new PrintSettings();
			AttributesPS = new PrintSettings();
			ProhibitionsPS = new PrintSettings();
			// Flag for the merged-rows section of PrintToFile and of the print tree.
			MergedRowPS = new PrintSettings();
			
		}
		#endregion
		
		#region Public Members

		/// <summary>
		/// Whether common attributes share a row in alternative-specific designs. When null levels
		/// are in use, StudyVerify requires this to equal the prohibition manager's
		/// NullLevelsAlignCommonAttribs.
		/// </summary>
		public bool AlternativeSpecificAlign { get; set; }

		/// <summary>
		/// Printing settings: attributes
		/// </summary>
		public PrintSettings AttributesPS { get; set; }

		/// <summary>
		/// Backing store for ConceptsPerTask, DesignSeed, NumDesigns, EnforceNoOverlap,
		/// TaskGenerationMethod, DesignId and the partial-profile properties. Replacing this object
		/// changes all of them at once.
		/// </summary>
		public CbcDesignParams CBCDesignParams { get; set; }

		///<summary>
		/// Printing settings: exercise
		///</summary>
		public PrintSettings ExercisePS { get; set; }

		/// <summary>
		/// Header 1, Header 2 and Footer are script-checked in StudyVerify. One of them must
		/// contain "CBCNone" when the none option is placed outside the concepts.
		/// </summary>
		public CbcTaskTemplate CBCTaskTemplate { get; set; }

		/// <summary>
		/// Any value whose integer form is not 0 makes StudyVerify check ConceptSortAttribute.
		/// PrintToFile names the random and fixed sorting methods.
		/// </summary>
		public CbcConceptSortingMethod ConceptSort { get; set; }

		/// <summary>
		/// Zero-based index of the attribute used to sort concepts, or -1 for none.
		/// HandleAddAttributes, HandleDeleteAttributes and the attribute move handlers keep it
		/// pointing at the same attribute when positions change.
		/// </summary>
		public int ConceptSortAttribute { get; set; }

		/// <summary>
		/// The number of concepts per task
		/// </summary>
		public int ConceptsPerTask
		{
			// Number of concepts shown per task, not counting a none option. It is stored in
			// CBCDesignParams.
			get => CBCDesignParams.ConceptsPerTask;
			set => CBCDesignParams.ConceptsPerTask = value;
		}
		
        /// <summary>
        /// Read-only here. It is changed through CBCDesignParams.GenerateNewDesignID and is
        /// embedded in the design file name by GetDesignFilePath.
        /// </summary>
        public long DesignId
        {
            get
            {
                // Every change of attributes, levels or random task count calls
                // GenerateNewDesignID. After such a change this value no longer matches a design
                // file written before it.
                return CBCDesignParams.DesignId;
            }
        }

		/// <summary>
		/// the random seed for creating the fixed designs
		/// </summary>
		public int DesignSeed
		{
			get => CBCDesignParams.RandomSeed;
			set => CBCDesignParams.RandomSeed = value;
		}

		public PrintSettings DesignSettingsPS { get; set; }

        /// <summary>
        /// Classifies the design for verification and printing.
        /// </summary>
        public CbcDesignType DesignType
        {
            get
            {
                // Partial profile is tested first. An exercise with partial profile on and
                // alternative-specific rules present is reported as PartialProfile.
                if (CBCDesignParams.ApplyPartialProfile)
                {
                    return CbcDesignType.PartialProfile;
                }
                else if (AlternativeSpecificManager.Rules.AttributeRules.Count > 0)
                {
                    return CbcDesignType.AlternativeSpecific;
                }
                else
                {
                    return CbcDesignType.Standard;
                }
            }
        }

		public bool EnforceNoOverlap
		{
			// When on, StudyVerify checks that attribute 1 has at least as many levels as there
			// are concepts per task. This check runs only under certain generation methods and
			// only when prohibitions exist.
			get => CBCDesignParams.EnforceNoOverlap;
			set => CBCDesignParams.EnforceNoOverlap = value;
		}

		/// <summary>
		/// Saved and cloned flags. This class only stores and copies them.
		/// </summary>
		public bool ExportFixedTasks { get; set; }

		public bool ExportRandomTasks { get; set; }

		/// <summary>
		/// Zero-based start of the randomized attribute range. It is used only when
		/// RandomizeAttributes is Range.
		/// </summary>
		public int FirstRandomAttribute { get; set; }

		public CbcFixedTaskDesignManager CbcFixedTaskDesignManager { get; set; }

		public bool ImportFixedTasks { get; set; }

		public bool ImportRandomTasks { get; set; }

		/// <summary>
		/// Zero-based inclusive end of the randomized attribute range.
		/// </summary>
		public int LastRandomAttribute { get; set; }

		public int NumDesigns
		{
			// Number of questionnaire versions. StudyVerify warns when this times the random task
			// count is below 80.
			get => CBCDesignParams.DesignVersionCount;
			set => CBCDesignParams.DesignVersionCount = value;
		}

        /// <summary>
        /// Whether partial profiles are on or not for the design.
        /// </summary>
        public bool ApplyPartialProfile
        {
            // When on, DesignType is PartialProfile, whatever alternative-specific rules exist.
            get => CBCDesignParams.ApplyPartialProfile;
            set => CBCDesignParams.ApplyPartialProfile = value;
        }

        /// <summary>
        /// For partial profile, the index of the first attribute rotated in the design
        /// </summary>
        public int PartialProfileFirstAtt
        {
            // Both ends of the range are inclusive in IsAltSpecOrPartialProfileAttribute. Example:
            // first 2 and last 5 mark attributes 2, 3, 4 and 5.
            get => CBCDesignParams.PartialProfileFirstAttribute;
            set => CBCDesignParams.PartialProfileFirstAttribute = value;
        }

        /// <summary>
        /// For partial profile, the index of the last attribute rotated in the design
        /// </summary>
        public int PartialProfileLastAtt
        {
            get => this.CBCDesignParams.PartialProfileLastAttribute;
            set => this.CBCDesignParams.PartialProfileLastAttribute = value;
        }

        /// <summary>
        /// For partial profile, the number of attributes which will appear in each concept
        /// </summary>
        public int PartialProfileNumAtts
        {
            // StudyVerify requires this count to be at least the attribute count minus (last −
            // first).
            get => this.CBCDesignParams.PartialProfileAttributeCount;
            set => this.CBCDesignParams.PartialProfileAttributeCount = value;
        }

        /// <summary>
        /// Prohibition settings
        /// </summary>
        public PrintSettings ProhibitionsPS { get; set; }

        /// <summary>
        /// None, All or Range. PrintToFile prints each of these three values differently.
        /// </summary>
        public RandomizationType RandomizeAttributes { get; set; }

		#region ConstantSumSettings 

		/// <summary>
		/// Response type for the questions
		///	0: Discrete Choice
		///	1: Constant sum
		/// </summary>
		public CbcChoiceTaskResponseType ResponseType { get; set; }

		#endregion

		/// <summary>
		/// StudyVerify runs the no-overlap check only for CompleteEnumeration and Shortcut.
		/// PrintToFile prints the method through its description.
		/// </summary>
		public CbcDesignGenerationMethod TaskGenerationMethod
		{
			get => CBCDesignParams.TaskGenerationMethod;
			set => CBCDesignParams.TaskGenerationMethod = value;
		}

		public CbcTestDesignSettings TestDesignSettings { get; set; }

		/// <summary>
		/// Counts as an advanced-design feature in StudyVerify, even when DesignType is Standard.
		/// </summary>
		public bool UseDifferentialShelfFacing { get; set; }

		#endregion
		
		#region Public Data Members: Printing Settings - Merged Rows

		/// <summary>
		/// Unlike the other print flags, PrintToFile reads this one without bForce.
		/// </summary>
		public PrintSettings MergedRowPS { get; set; }

		#endregion

		#region Public Member Functions

		/// <summary>
		/// This function gets the number of fixed or random tasks in an exercise
		/// </summary>
		/// <param name="taskType">QuestionType.CbcFixed or QuestionType.CbcRandom</param>
		public int GetTaskCount(QuestionType taskType)
		{
			// Only the two CBC task types are accepted. Any other type throws before the question
			// list is touched.
			if (!taskType.IsOneOf(QuestionType.CbcFixed, QuestionType.CbcRandom))
			{
				throw new ArgumentException("taskType must be CbcFixed or CbcRandom");
			}
			// Counts the project's questions whose names start with this exercise's prefix for the
			// type. The count comes from the names, so a renamed task question is no longer
			// counted.
			return LighthouseProject.QuestionManager.CountQuestionsWithPrefix(taskType.GetQuestionPrefix(Name));
		}

		/// <summary>
		/// The number of random or fixed tasks (EQuestionType numbers the question types as
		/// QuestionType does).
		/// </summary>
		public int GetNumChoiceTasks(EQuestionType.Enum taskType)
		{
			// Any value that does not map to CbcFixed or CbcRandom throws ArgumentException inside
			// GetTaskCount.
			return GetTaskCount((QuestionType)(int)taskType);
		}

		/// <summary>
		/// The name prefix of this exercise's random or fixed task questions, e.g. "CBC1_Random".
		/// </summary>
		public string GetCbcQTypePrefix(EQuestionType.Enum taskType)
		{
			// Unlike GetTaskCount, this does not check the type and returns a prefix for any
			// value.
			return ((QuestionType)(int)taskType).GetQuestionPrefix(Name);
		}

		/// <summary>
		/// This function sets the number of fixed or random tasks in an exercise
		/// </summary>
		/// <param name="taskType">QuestionType.CbcFixed or QuestionType.CbcRandom</param>
		public void SetTaskCount(QuestionType taskType, int taskCount, int preferredIdx = -1)
		{
			//validate input
			if (!taskType.IsOneOf(QuestionType.CbcFixed, QuestionType.CbcRandom))
			{
				// Rejects other types before anything changes, so the question list and DesignId
				// stay as they were.
				throw new ArgumentException("taskType must be CbcFixed or CbcRandom");
			}

			// Changing the number of random tasks makes the existing design invalid, so a new
			// DesignId is generated. Changing fixed tasks, or passing the current count, keeps the
			// ID.
			if (taskType == QuestionType.CbcRandom && taskCount != GetTaskCount(taskType))
			{
				CBCDesignParams.GenerateNewDesignID();
			}

			// grow
			if (taskCount > GetTaskCount(taskType))
			{

				// Numbering continues after the highest existing number, not after the count, so
				// gaps are not filled. Example: Random1, Random2 and Random5 exist (count 3), and
				// growing to 5 creates Random6 and Random7.
				int intQuestionNum = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(taskType.GetQuestionPrefix(Name)) + 1;
				// The questions are only built here. Where they go in the project's question list
				// depends on the branch below.
				int i = GetTaskCount(taskType);
				List<IQuestion> questionList = new List<IQuestion>();
				while (i < taskCount)
				{
					questionList.Add(new CbcQuestion
					{
						Name = $"{taskType.GetQuestionPrefix(Name)}{intQuestionNum}",
						QuestionType = taskType
					});
					intQuestionNum++;
					i++;
				}

				// Special case: the exercise has random tasks but its first fixed tasks are being
				// added. These are spread among the random-task pages instead of being grouped in
				// one place.
				if (taskType == QuestionType.CbcFixed && GetTaskCount(QuestionType.CbcFixed) == 0 && GetTaskCount(QuestionType.CbcRandom) > 0)
				{
					//we're adding fixed blocks, but there isn't any already. We need to add a page break after every specified number of cbc pages.
					int fixedPagesPerBlock = Convert.ToInt32(Math.Floor(LighthouseProject.QuestionManager.CountPagesWithPrefix(BRASATEC.ZaldeVia.Modules.QuestionType.CbcRandom.GetQuestionPrefix(this.Name)) / (taskCount + 1.0)));

					// With fewer random pages than groups, the result rounds down to 0. A value of
					// 1 puts a fixed task after every random page until all are placed.
					if (fixedPagesPerBlock < 1)
						fixedPagesPerBlock = 1;

					int added = 0;
					int randomPages = 0;
					int pageNum = 1;

					// The loop variable is a position in the question list, not a page count. The
					// scan stops at the end of the list or once every new task has been placed.
					// Anything left over is added after the loop.
					for (; randomPages < LighthouseProject.QuestionManager.Count && added < questionList.Count; randomPages++)
					{
						// A page starts at a page break. Only those positions are checked for
						// whether the page that follows holds a random task of this exercise.
						if (LighthouseProject.QuestionManager[randomPages].QuestionType == QuestionType.PageBreak)
						{
							int nextPageBreakIdx = LighthouseProject.QuestionManager.GetNextQuestionIdx(randomPages, BRASATEC.ZaldeVia.Modules.QuestionType.PageBreak);
							bool insertPageBreak;

							// -1 means no later page break exists. The page then runs to the end
							// of the list, and any later random task of this exercise means the
							// page counts.
							if (nextPageBreakIdx != -1)
							{
								insertPageBreak = LighthouseProject.QuestionManager.HasPrefixBetween(BRASATEC.ZaldeVia.Modules.QuestionType.CbcRandom.GetQuestionPrefix(this.Name), randomPages, nextPageBreakIdx);
							}
							else
							{
								//no more PageBreaks
								nextPageBreakIdx = LighthouseProject.QuestionManager.Count;
								insertPageBreak = LighthouseProject.QuestionManager.GetNextIdxWithPrefix(BRASATEC.ZaldeVia.Modules.QuestionType.CbcRandom.GetQuestionPrefix(this.Name), randomPages) != -1;
							}

							// Counts the random-task pages. On the fixedPagesPerBlock-th one, a
							// new page break and the fixed task go just before the next page
							// break, so the fixed task sits on its own page.
							if (insertPageBreak)
							{
								//we're last in a block, so end the block after inserting the numbered task.
								if (pageNum == fixedPagesPerBlock)
								{
									// Reserves a question name built from "PageBreak" that is
									// unique in the project, and returns it in strUnique.
									LighthouseProject.NameManager.AddUnique("PageBreak", BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.NameType.Question, out _, out string strUnique, false);

									LighthouseProject.QuestionManager.Insert(nextPageBreakIdx,  new PageBreak{ Name = strUnique });

									// Each insertion shifts later questions down by one. Advancing
									// the scan position here and after the task insert keeps the
									// loop from visiting the inserted items again.
									randomPages++;

									LighthouseProject.QuestionManager.Insert(nextPageBreakIdx + 1, questionList[added]);

									randomPages++;

									added++;

									// Restarts the count so that the next fixed task comes after
									// another fixedPagesPerBlock random pages.
									pageNum = 1;
								}
								else
								{
									pageNum++;
								}
							}
						}
					}

					int fixedStartIdx = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(BRASATEC.ZaldeVia.Modules.QuestionType.CbcFixed.GetQuestionPrefix(this.Name)) + 1; // we take + 1 on purpose, because this will go at the end - don't worry about it for inserting the first CBC Fixed question because GetLastIdxWithPrefix = -1 when there are none; + 0 = 0.

					// Places tasks the loop could not fit, one after another. Each task gets a
					// page break in front of it, and the index moves by two per task. Example:
					// starting at 20 with two tasks left gives PageBreak at 20, task at 21,
					// PageBreak at 22, task at 23.
					for (; added < questionList.Count; added++)
					{
						LighthouseProject.NameManager.AddUnique("PageBreak", BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.NameType.Question, out _, out string strUnique, false);

						LighthouseProject.QuestionManager.Insert(fixedStartIdx, new PageBreak{ Name = strUnique });

						fixedStartIdx++;

						LighthouseProject.QuestionManager.Insert(fixedStartIdx, questionList[added]);

						fixedStartIdx++;
                    }

					// fixedStartIdx equal to Count means the tasks end the question list, so no
					// closing page break is added.
					if (fixedStartIdx < LighthouseProject.QuestionManager.Count)
					{
						if (LighthouseProject.QuestionManager[fixedStartIdx].QuestionType != QuestionType.PageBreak)
						{
							//we want to surround the fixed cbcs w/ newpages.
							LighthouseProject.NameManager.AddUnique("PageBreak", BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.NameType.Question, out _, out string strUnique, false);

							LighthouseProject.QuestionManager.Insert(fixedStartIdx, new PageBreak { Name = strUnique });

							fixedStartIdx++;
						}
					}
				}
				else
				{
					//either we're adding a fixed block where some already exist, or we're adding any number of random blocks.
					//so, we want to add all of our pages where they specify.

					int insertIdx;
					// Only a positive preferredIdx is used. Both 0 and the default -1 fall through
					// to the position after this exercise's last question.
					if (preferredIdx > 0)
					{
						insertIdx = preferredIdx;
					}
					else
					{
						// Matches any question of this exercise, random or fixed, because both
						// prefixes start with the exercise name followed by "_".
						int lastExerciseIdx = LighthouseProject.QuestionManager.GetLastIdxWithPrefix(Name + "_");
						if (lastExerciseIdx != -1)
						{
							insertIdx = lastExerciseIdx + 1;
						}
						else
						{
							// The exercise has no questions yet, so the tasks are appended at the
							// end of the list.
							insertIdx = LighthouseProject.QuestionManager.Count;
						}
					}

					for (int questionIdx = 0; questionIdx < questionList.Count; questionIdx++)
					{

						// At index 0 there is no previous question, so the first task is inserted
						// without a page break in front of it.
						if (insertIdx != 0)
						{
							// A page break is added only when the previous item is not one
							// already. Example: inserting two tasks after an ordinary question Q
							// gives Q, PageBreak, Task1, PageBreak, Task2.
							if (LighthouseProject.QuestionManager[insertIdx - 1].QuestionType != QuestionType.PageBreak)
							{
								//put a pagebreak, because we are right after something...that probably isn't a cbc.
								LighthouseProject.NameManager.AddUnique("PageBreak", BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.NameType.Question, out _, out string strUnique, false);

								LighthouseProject.QuestionManager.Insert(insertIdx, 
									new PageBreak
									{
										Name = strUnique
									});
								
								insertIdx++;
							}
						}
						LighthouseProject.QuestionManager.Insert(insertIdx, questionList[questionIdx]);

						insertIdx++;
					}

					// Closes the last inserted task's page when the next item is not already a
					// page break. At the end of the list nothing is added.
					if (insertIdx < LighthouseProject.QuestionManager.Count && LighthouseProject.QuestionManager[insertIdx].QuestionType != QuestionType.PageBreak)
					{
						//this is actually a problem, because we need a pagebreak. We can fix this for the user.
						LighthouseProject.NameManager.AddUnique("PageBreak", BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.NameType.Question, out _, out string strUnique, false);

						LighthouseProject.QuestionManager.Insert(insertIdx, new PageBreak { Name = strUnique });
					}		
				}
			}
			// shrink
			else if (taskCount < GetTaskCount(taskType))
			{
				// Each pass deletes the highest-numbered task of the type. The count is read again
				// each time, so the loop ends only once the listeners have actually removed the
				// question named in the request.
				while (GetTaskCount(taskType) > taskCount)
				{
					// This is the highest question number in the names, not a list index. Example:
					// Random1 to Random4 give 4, and Random4 is requested for deletion.
					int lastIdx = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(taskType.GetQuestionPrefix(Name));

					string questionName = $"{taskType.GetQuestionPrefix(Name)}{lastIdx}";
					var names = new List<(string, QuestionType)> { (questionName, taskType) };

					// Deletion is left to the listeners of this event. RemoveEmptyPages asks them
					// to drop pages that the removal leaves empty.
					LighthouseProject.BroadcastMessage(new QuestionsDeletionRequestedEvent
					{ 
						Questions = names, 
						RemoveEmptyPages = true
					});
				}
			}
		}

		/// <summary>
		/// Asks for confirmation only when a design file exists for the current DesignId. It
		/// returns true when there is no file or when the user answers Yes. Unlike
		/// AllowInvalidateDesignFile, it deletes nothing and keeps the DesignId.
		/// </summary>
		public bool WarnInvalidateData()
		{
			// If this is a CBC exercise and a CBC cgi file exists prompt the user in certain cases to decide whether it is OK to change the CBC settings.
			if (File.Exists(GetDesignFilePath(false)))
			{
				// Create Prompt
				string strPrompt = "Although making this change does not require you to generate a new CBC design, it may invalidate data already collected prior to the change.  If you are currently fielding your survey, we recommend that you NOT make this change.  If you must make this change, press the Help button for more instructions.  If you proceed with this change you will still need to update your survey files in the field (web-based, Offline Surveys, and/or paper-and-pencil).";
				// Both parts of the prompt are joined with a blank line between them.
				strPrompt += "\n\nWould you like to continue and make this change that may invalidate data already collected?";

				string strTitle = "Lighthouse Studio";

				UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present(strPrompt, strTitle, UserInteractionOption.YesNo, UserInteractionIcon.Question);

				// Any result other than Yes, including a dismissed dialog, counts as a refusal.
				if (result != UserInteractionResult.Yes)
				{
					return false;
				}
			}
			return true;
		}


        /// <summary>
        /// Adds this exercise's errors and warnings to the given list. Each message starts with the
        /// exercise name. Checks that only make sense for random tasks are skipped when there are
        /// none.
        /// </summary>
        public void StudyVerify(ErrorQueryResultList errorQueryResults)
		{
			// Every message below starts with this prefix, for example "CBC Exercise 'CBC1' - ".
			string strErrPrefix = "CBC Exercise '" + this.Name + "' - ";

			// Determine the number of Random and Fixed Tasks in this CBC Exercise
			int numRandomTasks = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcRandom.GetQuestionPrefix(this.Name));
			int numFixedTasks = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcFixed.GetQuestionPrefix(this.Name));

			//P Validate Script
			errorQueryResults.AddRange(LighthouseProject.VerifyScript(this.CBCTaskTemplate.Header1.Text, strErrPrefix + "Header 1 - ", true));
			errorQueryResults.AddRange(LighthouseProject.VerifyScript(this.CBCTaskTemplate.Header2.Text, strErrPrefix + "Header 2 - ", true));
			errorQueryResults.AddRange(LighthouseProject.VerifyScript(this.CBCTaskTemplate.Footer.Text, strErrPrefix + "Footer - ", true));

			// License limits for attributes and levels are passed to the attribute manager, which
			// reports any that are exceeded.
			int maxAttributes = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Cbc, LicenseManager.LicenseComponent.Attributes);
			int maxLevels = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Cbc, LicenseManager.LicenseComponent.Levels);

			// Sample studies are passed on to the attribute manager's check as a separate flag.
			bool isSampleStudy = LighthouseProject.IsSampleCbcStudy();


			//P Attributes -  
			AttManager.StudyVerify(LighthouseProject, maxAttributes, maxLevels, errorQueryResults, strErrPrefix, isSampleStudy);

            // Fixed-task designs are checked only when the exercise actually has fixed tasks.
            if (numFixedTasks > 0)
			    this.CbcFixedTaskDesignManager.StudyVerify(errorQueryResults, this, strErrPrefix + "CBC Fixed Task Designs - ");

			//P Cbc Scales
			if (this.ResponseType == CbcChoiceTaskResponseType.PerConcept)
            {
				// Constant-sum settings matter only for the PerConcept response type.
				this.ConstantSumSettings.StudyVerify(LighthouseProject, errorQueryResults, strErrPrefix);
			}

			//P None Option
			this.NoneOptionSettings.StudyVerify(LighthouseProject, errorQueryResults, strErrPrefix);

			#region validate none option
			// A traditional none option placed outside the concepts must be rendered by a
			// "CBCNone" script call in Header 1, Header 2 or Footer. The test is a case-sensitive
			// substring search in the three texts.
			if (this.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && this.NoneOptionSettings.NoneLocation == CbcNoneOptionLocation.OutsideConcept && !(this.CBCTaskTemplate.Header1.Text.Contains("CBCNone") || this.CBCTaskTemplate.Header2.Text.Contains("CBCNone") || this.CBCTaskTemplate.Footer.Text.Contains("CBCNone")))
            {
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + $"The CBC settings specify that the none option will be in one of the header or footer fields of the CBC Choice Task.  Please include the Northwind Script '[%CBCNone( )%]' in one of the header or footer fields, or change the none position setting to be the last concept in the task."));
			}
			#endregion

			// The alternative-specific rules are checked against the current attribute labels. A
			// null attribute gives a null label instead of throwing.
			AlternativeSpecificManager.StudyVerify(errorQueryResults, this.AttManager.Select(a => a?.GetInternalLabelOrDisplayText()).ToList(), strErrPrefix);

			if ((int)this.ConceptSort != 0)
			{
				// Sorting is on but no attribute was chosen. This is an error, and the level-count
				// comparison is skipped.
				if (this.ConceptSortAttribute == -1)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + $"The attribute used to sort the concept order is not set."));
				}
				else
				{
					// Compares the sort attribute's level count with the concept count. Example: 4
					// levels and 3 concepts per task give a warning, and 3 and 3 pass.
					int numLev = AttManager[ConceptSortAttribute].Count;
					if (numLev != this.CBCDesignParams.ConceptsPerTask)
					{
						errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, strErrPrefix + $"The number of levels in the attribute used to sort the concept order is not equal to the number of concepts shown in the tasks (not including the 'None').  This will NOT result in each level always being shown in the same concept position across tasks, which is usually the desired effect if choosing this option."));
					}
				}
			}			
			
			//P Verify no overlaps & acceptable design type- errors
			if (numRandomTasks > 0 && this.CBCDesignParams.TaskGenerationMethod.IsOneOf(CbcDesignGenerationMethod.CompleteEnumeration, CbcDesignGenerationMethod.Shortcut) && AttManager.ProhibitionManager.Count > 0 && CBCDesignParams.EnforceNoOverlap)
			{
				// Attribute 1's level count is the most concepts that can show distinct levels of
				// it. Example: 3 levels and 4 concepts per task give the error below.
				int maxNonOverlappingConcepts = (AttManager[0].Count);
				if (CBCDesignParams.ConceptsPerTask > maxNonOverlappingConcepts)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + $"Your study settings indicate that the levels of attribute #1 should only be shown once per task.  In order for this setting to have effect, the number of levels in attribute 1 ({maxNonOverlappingConcepts}) must be greater than or equal to the number of concepts per task ({CBCDesignParams.ConceptsPerTask}).  Please fix this error by adding more levels, reducing the number of concepts per task, or by unchecking the \"Show Levels of First Attribute no More than Once per Task\" check box on the \"Design\" tab of the \"CBC Settings\" dialog."));
				}
			}

			if (numRandomTasks > 0 && DesignType == CbcDesignType.PartialProfile)
            {
				// Example: 8 attributes with rotation from 2 to 5 give 8 − (5 − 2) = 5, so showing
				// 4 attributes per concept is reported as an error.
				int partialProfileMinimum = this.AttManager.Count - (this.CBCDesignParams.PartialProfileLastAttribute - this.CBCDesignParams.PartialProfileFirstAttribute);

				if (CBCDesignParams.PartialProfileAttributeCount < partialProfileMinimum)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + $"Partial-Profile Design - " + $"The number of attributes shown in each concept must be greater than or equal to {partialProfileMinimum}."));
				}
            }

			#region validate number of versions
			// Validate the number of versions ( errors & warnings )
			if (numRandomTasks > 0 && numRandomTasks * (CBCDesignParams.DesignVersionCount) < 80)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, strErrPrefix + $"The number of questionnaire versions you have selected ({CBCDesignParams.DesignVersionCount}) is potentially too low.  If using standard computer interviewing, you may want to generate many more versions.  If you plan to use paper-and-pencil interviewing, you should carefully consider the tradeoff between the benefits of more questionnaire versions and the extra work of managing many versions in the field.  Depending on your study design, few versions may actually be needed to estimate main effects efficiently.  In any case, we recommend you test the design to ensure at a minimum that you can estimate main effect part worths efficiently.  To test the ability of the design to estimate interaction effects, you may want to use the advanced test procedure to generate \"dummy\" data, run logit, and examine the standard errors of the interaction effects.  (Please look in the help documentation for more guidance on testing designs and paper-and-pencil design strategies.)"));
			}
			#endregion

			#region validate ADM-only design methods
			//P Validate no alt spec unless licensed, or if there is an alt spec design, there are no prohibitions
			if (this.DesignType != CbcDesignType.Standard || this.UseDifferentialShelfFacing)
			{
				if (!LighthouseApplicationSingleton.Instance.LicenseManager.HasCbcAdm())
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + "This design requires the Advanced Design Module.  Please email support@northwind.example for more information."));
				}
			}

			//P Validate no non-pairwise prohibitions unless licensed
			if (AttManager.ProhibitionManager.UseNullLevels || AttManager.ProhibitionManager.AnyNonPairwiseProhibitions())
			{
				if (!LighthouseApplicationSingleton.Instance.LicenseManager.HasCbcAdm())
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + "Advanced Prohibitions require the Advanced Design Module.   " +
						" Please email support@northwind.example for more information."));
				}
			}
			#endregion

			#region Simulor ADM-validations
			//checking for ADM-only features - if they're present but not licensed, it's an error, if they are present but the inverses aren't, it's a warning.

			if (AlternativeSpecificManager.Rules.AttributeRules.Count > 0)
			{
				if (AttManager.ProhibitionManager.Count > 0)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, strErrPrefix + "Using prohibitions with an alternative-specific design might fail or result in a poor quality design.  Please run the appropriate design test and review your survey prior to data collection."));
				}

				// Attribute labels shown outside the concepts need the common attributes to be
				// aligned on one row. The combination of unaligned rows and outside labels is
				// reported as an error.
				if (!AlternativeSpecificAlign && CBCTaskTemplate.IncludeAttLabels && CBCTaskTemplate.AttributeLabelLocation != CbcAttributeLabelLocation.Inside)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + "The CBC question template indicates attribute labels should be shown, yet the CBC Settings indicate common attributes will not be aligned on the same row.  This is not possible to display.  To prevent attribute labels from being shown, edit a CBC question, select the \"Format\" tab, and uncheck \"Include Attribute Labels in Tasks\".  Alternatively, common attributes may be aligned on the same row by editing the CBC Settings, opening the \"Alternative Specific\" window, and checking \"Align Common Attributes on the Same Row.\""));
				}
				// When null levels are used, the two separate "align common attributes" settings
				// must agree.
				if (AttManager.ProhibitionManager.UseNullLevels && AlternativeSpecificAlign != AttManager.ProhibitionManager.NullLevelsAlignCommonAttribs)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + $"\"Align Common Attributes on the Same Row\" differs between the Alternative Specific dialog and the Prohibitions dialog (Null Levels tab).  The setting must be the same on both dialogs."));
				}
			}
			// The same label-placement rule as above, applied to the null-level setting. It runs
			// whether or not alternative-specific rules exist.
			if (AttManager.ProhibitionManager.UseNullLevels && !this.AttManager.ProhibitionManager.NullLevelsAlignCommonAttribs && CBCTaskTemplate.IncludeAttLabels && CBCTaskTemplate.AttributeLabelLocation != CbcAttributeLabelLocation.Inside)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + "The CBC question template indicates attribute labels should be shown, yet the Null Level Prohibition Settings indicate common attributes will not be aligned on the same row.  This is not possible to display.  To prevent attribute labels from being shown, edit a CBC question, select the \"Format\" tab, and uncheck \"Include Attribute Labels in Tasks\".  Alternatively, common attributes may be aligned on the same row.  To do this, edit the Prohibitions, select the \"Null Levels\" tab, and check \"Align Common Attributes on the Same Row.\""));
			}
			#endregion

			//P Prohibitions
			if (AttManager.ProhibitionManager.Any())
			{
				// A between-concept prohibition that spans more concepts than a task shows cannot
				// be applied, so it is reported as an error.
				if (AttManager.ProhibitionManager.Max(x => x.ConceptCount) > this.CBCDesignParams.ConceptsPerTask)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrPrefix + $"Prohibitions - A between-concept prohibition exists with more concepts than exist in this exercise.  Please modify or delete this prohibition."));
				}
			}
			#region validate concepts per task
			// More than 16 concepts per task gives a warning. Exactly 16 passes.
			if (CBCDesignParams.ConceptsPerTask > 16)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, strErrPrefix + "Your study settings indicate that you have more than 16 concepts in your choice tasks.  Evaluating a large number of concepts can be problematic in some situations."));
			}
			#endregion
			#region validate error text
			// The template's error text may contain script and is checked the same way as the
			// headers.
			errorQueryResults.AddRange(LighthouseProject.VerifyScript(this.CBCTaskTemplate.ErrorString, strErrPrefix + "Error Text - ", true));
			#endregion

			#region validate best-worst conditions
			// Only the traditional none option (Present) gives this warning with best-worst. A
			// dual-response none does not.
			if (ResponseType == CbcChoiceTaskResponseType.BestWorst && NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, strErrPrefix + $"It is not advised to choose best-worst response type with a traditional none option."));
			}
			#endregion

			#region Check Merged Rows
			// Merged-row rules are checked against the current attribute labels, and only when at
			// least one attribute exists.
			if (AttManager.Count > 0)
			{
				errorQueryResults.AddRange(MergedRowManager.Verify(AttManager.Select(v => v.GetInternalLabelOrDisplayText()).ToList(), strErrPrefix));
			}
			#endregion

			// Reports an error when this exercise's questions are only partly inside a random
			// block. The block set number in the message is converted from zero-based to 1-based.
			void VerifyBlockRandomization(ILighthouseProject oStudy, ICollection<ErrorQueryResult> oResults, string strPrefix)
			{
				int blockNumber = 0;
				if (oStudy.QuestionManager.IsPrefixPartiallyInRandomBlock(this.Name + "_", ref blockNumber))
				{
					oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + $"The exercise is partially in a random block of Randomized Blocks Set {blockNumber + 1}.  The entire exercise must be contained in a single block."));
				}
			}

			// Checks every random and fixed CBC question in the project, whatever exercise it
			// belongs to. Any error is reported with this exercise's prefix.
			void VerifyNoLoop(ILighthouseProject oStudy, ICollection<ErrorQueryResult> oResults, string strPrefix)
			{
				foreach (IQuestion question in oStudy.QuestionManager)
				{
					ErrorQueryResult error;
					switch (question.QuestionType)
					{
						case QuestionType.CbcRandom:
						case QuestionType.CbcFixed:
							// The check returns false when the question is part of a loop. Its
							// error type and message are copied into the results.
							if (!question.VerifyQuestionNotInLoop(oStudy, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out error))
								oResults.Add(new ErrorQueryResult(error.Type, strPrefix + error.Message));
							break;
						default:
							//do nothing for other questions
							break;
					}
				}
			}

			// The two local checks run last, after all settings checks above.
			VerifyBlockRandomization(LighthouseProject, errorQueryResults, strErrPrefix);

			VerifyNoLoop(LighthouseProject, errorQueryResults, strErrPrefix);
		}

		#endregion Public Member Functions

		#region Implements Members

		/// <summary>
		/// Builds a new attribute table on every read. Attributes are coded as part-worths, and
		/// levels are numbered from 1. Example: an attribute with levels "Low" and "High" gives
		/// levels 1 and 2. Changes to the returned table do not reach AttManager.
		/// </summary>
		public override IAttributeTable AttributeInfo
		{
			get
			{
		            var info = new AttributeModel();
					for (int i = 0; i < this.AttManager.Count; i++)
					{
						info.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(AttManager[i].GetInternalLabelOrDisplayText(), AttManager[i].APrioriRanking, false));

						info.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;

						for (int j = 0; j < this.AttManager[i].Count; j++)
						{
							info[i].Add(new AttributeLevel(AttManager[i][j].GetInternalLabelOrDisplayText(), j + 1));
						}
					}
					return info;
			}
		}

		public override bool NoneParameter
		{
			// True for any none option other than NotPresent, which includes the dual-response
			// none.
			get { return this.NoneOptionSettings.NoneOption != CbcChoiceTaskNoneOption.NotPresent; }
		}

		#region AnalysisModel Creation
		/// <summary>
		/// Each call creates a new analysis model and initializes it from this exercise's current
		/// state.
		/// </summary>
		public override IConjointAnalysisModel CreateAnalysisModel()
		{
			var cbcEam = new CbcExerciseAnalysisModel(LighthouseProject);
			cbcEam.Initialize(this);
			return cbcEam;
		}
		#endregion

		#region License Checks

		/// <summary>
		/// This function determines if the attributes or levels exceed the license
		/// </summary>
		public override bool IsLicenseExceeded(out string strError)
		{
			// sample studies are exempt
			if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cbc)
				&& LighthouseProject.IsSampleCbcStudy())
			{
				// Sample studies are exempt only when CBC is not licensed. In that case strError
				// is null, whereas the other paths set it to an empty string or a message.
				strError = null;
				return false;
			}

			int attCount = AttManager.Count;

            int maxAttributes = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(
				LicenseManager.ProductCode.Cbc,
				LicenseManager.LicenseComponent.Attributes);

            bool LicenseExceeded = false;
			strError = "";
			if (attCount > maxAttributes)
			{
				LicenseExceeded = true;
				strError = "CBC excercise '" + Name + "' - " +
					$"The number of attributes ({attCount}) in the exercise exceeds the licensed number of attributes " +
									   $"({maxAttributes}).  Please reduce the number of attributes or contact Northwind Software to upgrade the system size.";
			}

			return LicenseExceeded;
		}
		#endregion

		#region verify functions for analyis
		/// <summary>
		/// Accepts every analysis type and leaves strError unchanged.
		/// </summary>
		public override bool VerifyForAnalysis(AnalysisType analysisType, IConjointAnalysisModel oExerciseAna, ref string strError)
		{
			return true;
		}

		/// <summary>
		/// Number of attributes, read from AttManager.
		/// </summary>
		public override int AttributeCount => AttManager.Count;

		#endregion

		#endregion

		#region Constant Sum Operations
		#endregion

		#region Handle Attributes

		#region Attribute/Level Query Functions

		/// <summary>
		/// True for an attribute inside the inclusive partial-profile range while partial profile
		/// is on. Otherwise true only if the alternative-specific manager lists the attribute as
		/// conditional.
		/// </summary>
		public override bool IsAltSpecOrPartialProfileAttribute(int attributeIndex)
        {
            if (CBCDesignParams.ApplyPartialProfile &&
                attributeIndex >= CBCDesignParams.PartialProfileFirstAttribute &&
                attributeIndex <= CBCDesignParams.PartialProfileLastAttribute)
            {
                return true;
            }
            return AlternativeSpecificManager.ContainsConditionalAttribute(attributeIndex);
        }

		/// <summary>
		/// CBCDesignParams was built with the project reference, so it has to be redirected
		/// together with the base class.
		/// </summary>
		public override void UpdateProjectReference(ILighthouseProject lighthouseProject)
		{
			base.UpdateProjectReference(lighthouseProject);

			CBCDesignParams.UpdateProjectReference(lighthouseProject);
		}
        #endregion

        #region IMessageEventListener Implementation
        /// <summary>
        /// Uses the runtime type name, so all instances of this class report the same Id.
        /// </summary>
        public override string Id => GetType().Name;

        /// <summary>
        /// Handles each event only when its ExerciseId (and, for exercise events, its type) matches
        /// this exercise. Vetoes return "canceled" with false, and limit breaches and caught
        /// exceptions return a message with true. All other cases return a default response.
        /// </summary>
        public override MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            try
            {
                //handle adding of addtl attributes

                if (messageEvent is AttributeLevelsCanAddEvent cae)
                {
                    if (cae.ExerciseId == this.ExerciseId)
                    {
                        // The design-file prompt comes first. If accepted, its deletions and the
                        // new DesignId happen before the level limit and the attribute manager's
                        // own veto are checked below.
                        if (!this.AllowInvalidateDesignFile())
                            return new MessageEventResponse("canceled", this, false);

                        int maxLevels = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(
                            LicenseManager.ProductCode.Cbc,
                            LicenseManager.LicenseComponent.Levels);

                        // Existing plus new levels may not exceed the licensed levels per
                        // attribute. Example: 5 existing levels, 3 new ones and a limit of 7 give
                        // a refusal.
                        if (this.AttManager[cae.AttributeIndex].Count + cae.Levels.Count > maxLevels)
                        {
                            return new MessageEventResponse(
                                $"The number of levels would exceed the maximum number of levels per attribute. (The maximum number of levels permitted per attribute by the CBC license size is {maxLevels}.)", this, true);

                        }

                        if (this.AttManager.QueryCancelAddLevels(cae.AttributeIndex))
                        {
                            return new MessageEventResponse("canceled", this, false);
                        }
                    }
                }
                else if (messageEvent is AttributeLevelsAddedEvent aae)
                {
                    if (aae.ExerciseId == this.ExerciseId)
                    {
                        // Attribute-level structures are updated first. Then the
                        // alternative-specific rules are shifted by the number of new levels at
                        // the same insert position.
                        this.HandleAddLevels(aae.AttributeIndex, aae.InsertIndex, aae.Levels);
                        this.AlternativeSpecificManager.InsertNewLevels(aae.AttributeIndex, aae.InsertIndex, aae.Levels.Count);
                    }
                }
                else if (messageEvent is AttributeLevelsCanDeleteEvent cde)
                {
                    if (cde.ExerciseId == this.ExerciseId)
                    {
                        var canceled = this.AttManager.QueryCancelDeleteLevels(cde.AttributeIndex, cde.Levels);

                        // The attribute manager is asked first. If it cancels, short-circuiting
                        // means the design-file prompt is never shown.
                        if (canceled || !AllowInvalidateDesignFile())
                            return new MessageEventResponse("canceled", this, false);
                    }
                }
                else if (messageEvent is AttributeLevelsDeletedEvent ade)
                {
                    if (ade.ExerciseId == this.ExerciseId)
                    {
                        this.HandleDeleteLevels(ade.AttributeIndex, ade.Levels);
                        this.AlternativeSpecificManager.RemoveLevels(ade.AttributeIndex, ade.Levels);
                    }
                }
                else if (messageEvent is AttributeLevelsCanMoveEvent cme)
                {
                    if (cme.ExerciseId == this.ExerciseId)
                    {
                        if (!this.AllowInvalidateDesignFile())
                            return new MessageEventResponse("canceled", this, false);
                    }
                }
                else if (messageEvent is AttributeLevelsMovedEvent ame)
                {
                    if (ame.ExerciseId == this.ExerciseId)
                    {
                        // Only Up and Down are acted on. Any other direction changes nothing.
                        if (ame.Direction == MoveDirection.Up)
                        {
                            this.HandleMoveLevsUp(ame.AttributeIndex, ame.Levels);
                            this.AlternativeSpecificManager.SwapLevelsUpOne(ame.AttributeIndex, ame.Levels);
                        }
                        else if (ame.Direction == MoveDirection.Down)
                        {
                            this.HandleMoveLevsDown(ame.AttributeIndex, ame.Levels);
                            this.AlternativeSpecificManager.SwapLevelsDownOne(ame.AttributeIndex, ame.Levels);
                        }
                    }
                }
                else if (messageEvent is AttributesCanAddEvent atce)
                {
                    if (atce.ExerciseId == this.ExerciseId)
                    {
                        if (!this.AllowInvalidateDesignFile())
                            return new MessageEventResponse("canceled", this, false);

                        int maxAttributes = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(
                            LicenseManager.ProductCode.Cbc,
                            LicenseManager.LicenseComponent.Attributes);

                        // Example: 9 existing attributes, 2 new ones and a limit of 10 give a
                        // refusal before anything is inserted.
                        if (AttManager.Count + atce.Attributes.Count > maxAttributes)
                        {
                            return new MessageEventResponse(
                                $"The number of attributes would exceed the maximum number of attributes. (The maximum number of attributes permitted by the CBC license size is {maxAttributes}.)", this, true);
                        }
                    }
                }
                else if (messageEvent is AttributesAddedEvent atae)
                {
                    if (atae.ExerciseId == this.ExerciseId)
                    {
                        // Only attribute add, delete and move events are also passed on to
                        // MergedRowManager, because merged-row rules refer to attribute positions.
                        this.HandleAddAttributes(atae.InsertIndex, atae.Attributes);
                        this.AlternativeSpecificManager.ShiftAttributesDown(atae.InsertIndex, atae.Attributes.Count);
                        MergedRowManager.ProcessMessage(messageEvent, dependencies);
                    }
                }
                else if (messageEvent is AttributesCanDeleteEvent atde)
                {
                    if (atde.ExerciseId == this.ExerciseId)
                    {
                        bool canceled = this.AttManager.QueryCancelDeleteAttributes(atde.Attributes);
                        // The attribute manager's veto is checked first, and the prompt appears
                        // only if it does not cancel.
                        if (canceled || !AllowInvalidateDesignFile())
                            return new MessageEventResponse("canceled", this, false);
                    }
                }
                else if (messageEvent is AttributesDeletedEvent atte)
                {
                    if (atte.ExerciseId == this.ExerciseId)
                    {
                        this.HandleDeleteAttributes(atte.Attributes);
                        // The alternative-specific rules for the deleted attributes are removed
                        // after the other structures have been re-indexed.
                        this.AlternativeSpecificManager.RemoveAttributes(atte.Attributes, true);
                        MergedRowManager.ProcessMessage(messageEvent, dependencies);
                    }
                }
                else if (messageEvent is AttributesCanMoveEvent atme)
                {
                    if (atme.ExerciseId == this.ExerciseId)
                    {
                        if (!this.AllowInvalidateDesignFile())
                            return new MessageEventResponse("canceled", this, false);
                    }
                }
                else if (messageEvent is AttributesMovedEvent amte)
                {
                    if (amte.ExerciseId == this.ExerciseId)
                    {
                        if (amte.Direction == MoveDirection.Up)
                        {
                            this.HandleMoveAttsUp(amte.Attributes);
                            this.AlternativeSpecificManager.SwapAttributesUpOne(amte.Attributes);
                        }
                        else if (amte.Direction == MoveDirection.Down)
                        {
                            this.HandleMoveAttsDown(amte.Attributes);
                            this.AlternativeSpecificManager.SwapAttributesDownOne(amte.Attributes);
                        }
                        MergedRowManager.ProcessMessage(messageEvent, dependencies);
                    }
                }
                else if (messageEvent is ExerciseCanDeleteEvent ece)
                {
                    // Exercise events are matched on both type and ID, so an exercise of another
                    // type with the same ID is ignored.
                    if (ExerciseType == ece.ExerciseType && ExerciseId == ece.ExerciseId)
                    {
                        if (!this.AllowInvalidateDesignFile())
                            return new MessageEventResponse("Cannot remove CBC questions without removing the design", this, false);

                        string strMessage = $"CBC questions should be removed by editing the " +
                                            $"exercise settings. If you delete one question in an CBC exercise " +
                                            $"you must delete the entire exercise. " +
                                            $"Are you sure you want to continue and delete the exercise '{Name}'?";

                        // Only an explicit No cancels. Any other result lets the deletion go
                        // ahead.
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                            return new MessageEventResponse("canceled", this, false);
                    }
                }
                else if (messageEvent is ExerciseDeletionRequestedEvent ede)
                {
                    if (ExerciseType == ede.ExerciseType && ExerciseId == ede.ExerciseId)
                    {
                        // Removes all task questions. Random tasks go first, which also generates
                        // a new DesignId, then the fixed tasks.
                        SetTaskCount(QuestionType.CbcRandom, 0);
                        SetTaskCount(QuestionType.CbcFixed, 0);
                    }
                }
                else if (messageEvent is QuestionRenamedEvent qre && Name == qre.OldName)
                {
                    //change exercise name
                    Name = qre.NewName;

                    //automatically handle scripting
                    IQuestionManager qMgr = LighthouseProject.QuestionManager;
                    // Question names are matched on "OldName_" without regard to case. The rest of
                    // each name is kept. Example: "CBC1_Random3" with new name "Shoes" becomes
                    // "Shoes_Random3".
                    string strSearch = qre.OldName + "_";
                    for (int i = 0; i < qMgr.Count; i++)
                    {
                        if (qMgr[i].Name.StartsWith(strSearch, StringComparison.OrdinalIgnoreCase))
                        {
                            var nextEvent = new QuestionRenamedEvent
                            {
                                OldName = qMgr[i].Name,
                                NewName = qre.NewName + "_" + qMgr[i].Name.Substring(strSearch.Length)
                            };

                            var result = LighthouseProject.BroadcastMessage(nextEvent);
                            // Stops at the first failed rename and returns that response.
                            // Questions already renamed keep their new names.
                            if (!result.Success) return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the handlers above becomes a response carrying its message,
                // so it does not reach the broadcaster as an exception.
                return new MessageEventResponse(ex.Message, this, true);
            }

            return new MessageEventResponse();
        }

        #region Question Logic
        /// <summary>
        /// Handles the addition of one or more attributes
        /// NOTE: This function has input validation
        /// </summary>
        internal void HandleAddAttributes(int insertIndex, IList<LhsConjointAttribute> attributes)
        {
            // The insert position is validated once. The new attributes then take consecutive
            // positions starting there.
            this.AttManager.ValidateInsertAttributeIndex(insertIndex);

            for (int i = 0; i < attributes.Count; i++)
            {
                var insertInd = insertIndex + i;
                this.AttManager.HandleInsertAtt(attributes[i], insertInd);
                // Keeps ConceptSortAttribute on the same attribute. Example: sort attribute 2 and
                // two attributes inserted at 1 give 3 after the first insert and 4 after the
                // second.
                if (ConceptSortAttribute != -1 && insertInd <= ConceptSortAttribute)
                    ConceptSortAttribute++;

                // Test-design effects and fixed-task designs are shifted one position at a time,
                // in step with the attribute manager.
                this.TestDesignSettings.AttributeEffects.HandleInsertAtt(insertInd);
                this.CbcFixedTaskDesignManager.HandleInsertAtt(insertInd);
            }

            // Any change to attributes makes the existing design invalid, so a new DesignId is
            // generated.
            CBCDesignParams.GenerateNewDesignID();
        }

        /// <summary>
        /// Handles the addition of one or more levels
        /// NOTE: This function has input validation
        /// </summary>
        internal void HandleAddLevels(int attributeIdx, int insertIdx, IList<LhsConjointLevel> levels)
        {
            // Only the start position is validated. Levels go to consecutive positions from there.
            this.AttManager.ValidateInsertLevelIndex(attributeIdx, insertIdx);

            for (int i = 0; i < levels.Count; i++)
            {
                this.AttManager.HandleInsertLev(levels[i], attributeIdx, insertIdx + i);
                // Level changes update only the attribute manager and the fixed-task designs.
                // Test-design effects and ConceptSortAttribute are attribute-level and stay as
                // they are.
                this.CbcFixedTaskDesignManager.HandleInsertLev(attributeIdx, insertIdx + i);
            }

            CBCDesignParams.GenerateNewDesignID();
        }

        /// <summary>
        /// Handles the deletion of one or more attributes
        /// NOTE: This function has input validation
        /// </summary>
        internal void HandleDeleteAttributes(IList<int> attIndices)
        {
            int attIndex;

            // Removes from the last listed index to the first. With indices in ascending order,
            // removing a higher index first leaves the lower ones still to be removed at their
            // positions. Example: [1, 3] removes 3, then 1.
            for (int i = attIndices.Count - 1; i >= 0; i--)
            {
                attIndex = attIndices[i];
                this.AttManager.ValidateExistingAttributeIndex(attIndex);
                this.AttManager.HandleRemoveAtt(attIndex);

                this.TestDesignSettings.AttributeEffects.HandleRemoveAtt(attIndex);
                this.CbcFixedTaskDesignManager.HandleRemoveAtt(attIndex);
            }

            if (ConceptSortAttribute != -1)
            {
                // Walks the same indices from highest to lowest and decrements the sort attribute
                // once for each deleted attribute before it. Example: sort attribute 4 and
                // deletion of [1, 3] give 3, then 2, which matches the remaining order 0, 2, 4, 5.
                for (int i = attIndices.Count - 1; i >= 0; i--)
                {
                    attIndex = attIndices[i];
                    if (attIndex == ConceptSortAttribute)
                    {
                        // The sort attribute itself was deleted, so sorting no longer has an
                        // attribute, and StudyVerify will report that if sorting is still on.
                        ConceptSortAttribute = -1;
                        break; // we can break, because all other positions from here are already correct... we deleted this attribute w/e
                    }
                    else if (attIndex < ConceptSortAttribute)
                    {
                        ConceptSortAttribute--;
                    }
                }
            }

            CBCDesignParams.GenerateNewDesignID();//this changes the validity of the design, it wasn't valid before.
        }

        /// <summary>
        /// Handles the deletion of one or more levels
        /// NOTE: this function has input validation
        /// </summary>
        internal void HandleDeleteLevels(int attributeIndex, IList<int> levelIndices)
        {
            // Removed from last to first, as with attributes, so lower level indices are still
            // valid when their turn comes.
            for (int i = levelIndices.Count - 1; i >= 0; i--)
            {
                var levelIndex = levelIndices[i];
                this.AttManager.ValidateExistingLevelIndex(attributeIndex, levelIndex);
                this.AttManager.HandleRemoveLev(attributeIndex, levelIndex);
                this.CbcFixedTaskDesignManager.HandleRemoveLev(attributeIndex, levelIndex);
            }

            CBCDesignParams.GenerateNewDesignID();//this changes the validity of the design, it wasn't valid before.
        }

        /// <summary>
        /// Handles movement of attributes down one
        /// NOTE: this function has input validation
        /// </summary>
        internal void HandleMoveAttsDown(IList<int> attributeIndices)
        {
            int attIndex;

            // Moves from the last listed index to the first, so a block moves down together.
            // Example: [1, 2] moves 2 past 3 first, then 1 past the attribute that is now at 2,
            // turning 0, 1, 2, 3 into 0, 3, 1, 2.
            for (int i = attributeIndices.Count - 1; i >= 0; i--)
            {
                attIndex = attributeIndices[i];
                this.AttManager.ValidateExistingAttributeIndex(attIndex);
                this.AttManager.HandleMoveAttDown(attIndex);
                this.TestDesignSettings.AttributeEffects.HandleMoveAttDown(attIndex);
                this.CbcFixedTaskDesignManager.HandleMoveAttDown(attIndex);
            }

            if (ConceptSortAttribute != -1)
            {
                // Follows the same swaps in the same order. Example: sort attribute 3 and a move
                // of [1, 2] down give 2, then 1, which matches where attribute 3 ends up.
                for (int i = attributeIndices.Count - 1; i >= 0; i--)
                {
                    attIndex = attributeIndices[i];
                    if (ConceptSortAttribute == attIndex)
                    {
                        ConceptSortAttribute = attIndex + 1;
                    }
                    else if (ConceptSortAttribute == attIndex + 1)
                    {
                        ConceptSortAttribute = attIndex;
                    }
                }
            }

            CBCDesignParams.GenerateNewDesignID();//this changes the validity of the design, it wasn't valid before.
        }

        /// <summary>
        /// Handles movement of attributes up one
        /// NOTE: this function has input validation
        /// </summary>
        internal void HandleMoveAttsUp(IList<int> attributeIndices)
        {
            // Moves in list order, so a block moves up together. Example: [1, 2] turns 0, 1, 2
            // into 1, 0, 2 and then into 1, 2, 0.
            foreach (int attIndex in attributeIndices)
            {
                this.AttManager.ValidateExistingAttributeIndex(attIndex);
                this.AttManager.HandleMoveAttUp(attIndex);

                this.TestDesignSettings.AttributeEffects.HandleMoveAttUp(attIndex);
                this.CbcFixedTaskDesignManager.HandleMoveAttUp(attIndex);
            }

            if (ConceptSortAttribute != -1)
            {
                // Follows the same swaps. Example: sort attribute 0 and a move of [1, 2] up give
                // 1, then 2, which matches where attribute 0 ends up.
                foreach (int attIndex in attributeIndices)
                {
                    if (ConceptSortAttribute == attIndex)
                    {
                        ConceptSortAttribute = attIndex - 1;
                    }
                    else if (ConceptSortAttribute == attIndex - 1)
                    {
                        ConceptSortAttribute = attIndex;
                    }
                }
            }

            CBCDesignParams.GenerateNewDesignID();//this changes the validity of the design, it wasn't valid before.
        }

        /// <summary>
        /// Handles movement of levels down
        /// NOTE:  This function has input validation
        /// </summary>
        internal void HandleMoveLevsDown(int attributeIndex, IList<int> levelIndices)
        {
            // Levels moved down are handled from last to first, for the same reason as attributes,
            // so a block of adjacent levels keeps its order.
            for (int i = levelIndices.Count - 1; i >= 0; i--)
            {
                var levelIndex = levelIndices[i];
                this.AttManager.ValidateExistingLevelIndex(attributeIndex, levelIndex);
                this.AttManager.HandleMoveLevDown(attributeIndex, levelIndex);
                this.CbcFixedTaskDesignManager.HandleMoveLevDown(attributeIndex, levelIndex);
            }

            CBCDesignParams.GenerateNewDesignID();//this changes the validity of the design, it wasn't valid before.

        }

        /// <summary>
        /// Handles movement of levels up
        /// NOTE:  This function has input validation
        /// </summary>
        internal void HandleMoveLevsUp(int attributeIndex, IEnumerable<int> levelIndices)
        {
            // Levels moved up are handled in the order given, so a block of adjacent levels keeps
            // its order.
            foreach (var levelIndex in levelIndices)
            {
                this.AttManager.ValidateExistingLevelIndex(attributeIndex, levelIndex);
                this.AttManager.HandleMoveLevUp(attributeIndex, levelIndex);
                this.CbcFixedTaskDesignManager.HandleMoveLevUp(attributeIndex, levelIndex);
            }

            CBCDesignParams.GenerateNewDesignID();//this changes the validity of the design, it wasn't valid before.

        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Clears the template's error text on this instance before a preview is built.
        /// </summary>
        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            CBCTaskTemplate.ErrorString = string.Empty;
        }

        /// <summary>
        /// Builds a new exercise on the same project and replaces the constructor defaults with
        /// copies of every component. Name, ExerciseLabel and ExerciseId are copied as they are,
        /// and the DesignId comes along inside the cloned CBCDesignParams. So the clone resolves to
        /// the same design file path as the original.
        /// </summary>
        public CbcExercise Clone()
		{
			return new CbcExercise(LighthouseProject)
			{
				Name = Name,

				ExerciseLabel = ExerciseLabel,

				ExerciseId = ExerciseId,

				AlternativeSpecificAlign = AlternativeSpecificAlign,

				AttManager = AttManager.Clone(),

				AlternativeSpecificManager = AlternativeSpecificManager.Clone(),

				
				CBCDesignParams = CBCDesignParams.Clone(),
				
				CBCTaskTemplate = CBCTaskTemplate.Clone(),

				ConstantSumSettings = ConstantSumSettings.Clone(),

				ShelfFacingDisplaySettings = ShelfFacingDisplaySettings.Clone(),

				NoneOptionSettings = NoneOptionSettings.Clone(),

				ConceptSort = ConceptSort,

				ConceptSortAttribute = ConceptSortAttribute,

				ExportFixedTasks = ExportFixedTasks,

				ExportRandomTasks = ExportRandomTasks,

				FirstRandomAttribute = FirstRandomAttribute,

				CbcFixedTaskDesignManager = CbcFixedTaskDesignManager.Clone(),

				ImportFixedTasks = ImportFixedTasks,

				ImportRandomTasks = ImportRandomTasks,

				LastRandomAttribute = LastRandomAttribute,

				ResponseType = ResponseType,

				RandomizeAttributes = RandomizeAttributes,

				TestDesignSettings = TestDesignSettings.Clone(),

				UseDifferentialShelfFacing = UseDifferentialShelfFacing,

				MergedRowManager = MergedRowManager.Clone(),

				MergedRowPS = MergedRowPS.Clone(),

				ExercisePS = ExercisePS.Clone(),

				DesignSettingsPS = DesignSettingsPS.Clone(),

				AttributesPS = AttributesPS.Clone(),
				
				ProhibitionsPS = ProhibitionsPS.Clone()
			};
		}

		/// <summary>
		/// Non-generic ICloneable, routed to the typed Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Returns true when no design file exists for the current DesignId, and then changes
		/// nothing. If a file exists, it shows the consequences. On acceptance it runs the
		/// deletions and generates a new DesignId. On refusal it returns false and leaves
		/// everything as it was.
		/// </summary>
		public bool AllowInvalidateDesignFile()
		{
			// Amend CBC design file if attributes or levels modified
			var designFilePath = this.GetDesignFilePath(false);
			var isDirty = false;
			if (File.Exists(designFilePath))
			{
				// The two lists run side by side: text for the dialog and actions to run. They can
				// differ in length, because some entries only warn.
				var (impacted, impact) = BuildOutcomeMessage();

				var message = new StringBuilder("Making this change will invalidate the current design file for the exercise '" + Name + "'.");
				// The warning is stronger once data has been collected with this design.
				if (this.LighthouseProject.DataManager.HasData)
					message.Append(" You have already collected data using this design. We recommend that you NOT make this change.");
				else
					message.Append(" If you are currently fielding your survey we recommend that you NOT make this change.");

				bool hasImpacts = impacted != null && impacted.Any();
				if (hasImpacts)
					message.Append(" If you continue, the following will happen:");

				// Example: with items listed, the question reads "Would you like to continue and
				// delete the above items?".
				string question = "Would you like to continue" + (hasImpacts ? " and delete the above items" : "") + "?";

				bool? promptPassed = LighthouseApplicationSingleton.Instance.DialogService.Show(new PromptDeleteDesignWindow
				{
					DataContext = new PromptDeleteDesignViewModel(message.ToString(), impacted, question)
				});

				// A null result, such as a dialog closed without choosing, is treated like a
				// refusal.
				if (promptPassed != null && (bool)promptPassed)
				{
					// The actions run in the order BuildOutcomeMessage added them, and the design
					// file deletion comes first.
					foreach (var action in impact)
						action();

					isDirty = true;
				}
				else
				{
					return false;
				}
			}

			// The old file is gone, so a new DesignId makes the exercise point to a new file name
			// for the next design.
			if (isDirty)
				CBCDesignParams.GenerateNewDesignID();

			return true;
		}

		private ValueTuple<List<string>, List<Action>> BuildOutcomeMessage()
		{
			// The path is taken now, before any new DesignId, so the delete action removes the
			// file that the dialog refers to.
			var designFilePath = this.GetDesignFilePath(false);
            List<string> impacted = new List<string>() { $"The design file will be deleted"};
            List<Action> impact = new List<Action>() { () => File.Delete(designFilePath) };

			// Collected data gets a warning line only. No action is added for it.
			if (this.LighthouseProject.DataManager.HasData)
				impacted.Add("Previously collected data will be unusable");

			// Runs, simulations and paper-and-pencil files each add a message and an action only
			// when they exist for this exercise name.
			if (this.LighthouseProject.DataManager.HasRunsForExercise(this.Name))
            {
                impacted.Add("Analysis runs for this exercise will be deleted");
				impact.Add(async () => await this.LighthouseProject.DataManager.DeleteRunsForExercise(this.Name).ConfigureAwait(false));
            }
			if (this.LighthouseProject.DataManager.HasChoiceSimulations(this.Name))
            {
                impacted.Add("Searches or simulations related to this exercise will be deleted");
				impact.Add(async () => await this.LighthouseProject.DataManager.DeleteSimulations(this.Name).ConfigureAwait(false));
            }
			if (this.LighthouseProject.PaperAndPencilFilesExist(this.Name))
            {
                impacted.Add("Paper-and-Pencil files for this exercise will be deleted");
				impact.Add(() => this.LighthouseProject.DeletePaperAndPencilFiles(this.Name));
            }

            return ValueTuple.Create(impacted, impact);
		}

		/// <summary>
		/// The design file's name after the project label, e.g. "_CBC2_7.cgi".
		/// </summary>
		public string DesignFileNameSuffix => Path.GetFileName(GetDesignFilePath(false, string.Empty, string.Empty));

		/// <summary>
		/// Builds the design file path from the project folder, the project label, the ExerciseId
		/// and the DesignId. Only null arguments are looked up, so empty strings are used as they
		/// are.
		/// </summary>
		public string GetDesignFilePath(bool getOriginal = false, string projectFolder = null, string projectLabel = null)
		{
			if (projectFolder == null)
				projectFolder = this.LighthouseProject.GetProjectFolder(getOriginal);

			if (projectLabel == null)
				projectLabel = this.LighthouseProject.GetProjectLabel();

			// An integer ExerciseId gets "CBC" in front of it. Example: label "Study", ID "3" and
			// DesignId 7 give "Study_CBC3_7.cgi", while ID "abc" gives "Study_abc_7.cgi".
			if (this.ExerciseId.IsInteger())
				return Path.Combine(projectFolder, $"{projectLabel}_CBC{this.ExerciseId}_{this.CBCDesignParams.DesignId}.cgi");

			return Path.Combine(projectFolder, $"{projectLabel}_{this.ExerciseId}_{this.CBCDesignParams.DesignId}.cgi");
		}

        /// <summary>
        /// Produces nothing except for the text print method. SetTreeViewNodes reads the children
        /// back by position, so the order built here must match it.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
		{
			// Iterator method: nothing below runs until the result is enumerated.
			if (enumMethod != PrintSurveyMethod.Text) yield break;

			CheckTreeViewNode n;

			var exerciseNode = this.ExercisePS.GetCheckTreeViewNode();
			exerciseNode.Name = this.Name;

			n = DesignSettingsPS.GetCheckTreeViewNode();
			n.Name = "Design Settings";
			exerciseNode.Children.Add(n);

			n = AttributesPS.GetCheckTreeViewNode();
			n.Name = "Attributes and Levels";
			exerciseNode.Children.Add(n);

			n = NoneOptionSettings.NoneOptionPS.GetCheckTreeViewNode();
			n.Name = "None Option";
			exerciseNode.Children.Add(n);

			n = ProhibitionsPS.GetCheckTreeViewNode();
			n.Name = "Prohibitions";
			exerciseNode.Children.Add(n);

			n = MergedRowPS.GetCheckTreeViewNode();
			n.Name = "Merged Rows";
			exerciseNode.Children.Add(n);

            // The conditional-relationship nodes are added after the five fixed children.
            // SetTreeViewNodes passes every child left after the fifth to this manager.
            var condNode = AttManager.CondRelManager as IPrintSurvey;
            exerciseNode.Children.AddRange(condNode.GetTreeViewNodes(enumMethod));

            yield return exerciseNode;
		}

		/// <summary>
		/// Reads the user's choices back from nodes built by GetTreeViewNodes. It takes the first
		/// node off the given list and then its children one by one, in the same order. It returns
		/// true if any print flag changed.
		/// </summary>
		public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
		{
			bool printChange = false;

			// For other print methods the node list is left untouched.
			if (enumMethod != PrintSurveyMethod.Text) return false;

			// TXT FILE STYLE
			CheckTreeViewNode n;
			CheckTreeViewNode cbcNode;
			cbcNode = colTreeViewNodes[0];
			// Removing the node consumes it, so the caller's list shrinks and the next print item
			// can read from index 0.
			colTreeViewNodes.RemoveAt(0);
			if (ExercisePS.SetCheckTreeViewNode(cbcNode))
				printChange = true;

			// Each step takes child 0 and removes it, so the five reads follow the order Design
			// Settings, Attributes, None Option, Prohibitions, Merged Rows.
			n = cbcNode.Children[0];
			cbcNode.Children.RemoveAt(0);
			if (DesignSettingsPS.SetCheckTreeViewNode(n))
				printChange = true;

			n = cbcNode.Children[0];
			cbcNode.Children.RemoveAt(0);
			if (AttributesPS.SetCheckTreeViewNode(n))
				printChange = true;

			n = cbcNode.Children[0];
			cbcNode.Children.RemoveAt(0);
			if (NoneOptionSettings.NoneOptionPS.SetCheckTreeViewNode(n))
				printChange = true;

			n = cbcNode.Children[0];
			cbcNode.Children.RemoveAt(0);
			if (ProhibitionsPS.SetCheckTreeViewNode(n))
				printChange = true;

			n = cbcNode.Children[0];
			cbcNode.Children.RemoveAt(0);
			if (MergedRowPS.SetCheckTreeViewNode(n))
				printChange = true;

			// What remains under the exercise node belongs to the conditional-relationship
			// manager.
			if (((IPrintSurvey)AttManager.CondRelManager).SetTreeViewNodes(cbcNode.Children, enumMethod))
				printChange = true;

			return printChange;
		}

		/// <summary>
		/// Writes a text summary of the exercise. Each section is written when its print flag is
		/// set or bForce is true. Nothing is written unless ExercisePS is checked or output is
		/// forced. Temporary entries in dictSettings pass extra settings to the managers that print
		/// their own sections.
		/// </summary>
		public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
		{
			if (!ExercisePS.Checked && !bForce)
				return;

			oFile.Header1(Name + " Exercise");

			//print design settings
			if (DesignSettingsPS.Checked | bForce)
			{
				oFile.Header2("Design Settings");

				oFile.Label2("Number of Random Choice Tasks");
				// Task counts come from question names at print time, not from a stored value.
				oFile.WriteLine(LighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcRandom.GetQuestionPrefix(Name)).ToString());

				oFile.Label2("Number of Fixed Choice Tasks");
				oFile.WriteLine(LighthouseProject.QuestionManager.CountQuestionsWithPrefix(QuestionType.CbcFixed.GetQuestionPrefix(Name)).ToString());

				oFile.Label2("Number of Concepts per Choice Task");
				oFile.WriteLine(CBCDesignParams.ConceptsPerTask.ToString());

				oFile.WriteLine();

				oFile.Label2("Response Method");
				// Each of the three response types has its own label, and other values print
				// nothing after the label.
				switch (ResponseType)
				{
					case CbcChoiceTaskResponseType.PerConcept:
						oFile.WriteLine("Constant Sum / Allocation");
						break;
					case CbcChoiceTaskResponseType.PerTask:
						oFile.WriteLine("Discrete Choice");
						break;
					case CbcChoiceTaskResponseType.BestWorst:
						oFile.WriteLine("Best - Worst");
						break;
				}
				// Constant-sum details are printed only for the PerConcept response type.
				if (ResponseType == CbcChoiceTaskResponseType.PerConcept)
				{
					oFile.WriteLine();
					oFile.Label2("Response Method");
					oFile.WriteLine("Constant Sum");

					oFile.Label2("Require Response to Each Concept");
					oFile.WriteLine(this.ConstantSumSettings.RequireSubResponse ? "Yes" : "No");
					oFile.Label2("Total");
					oFile.WriteLine(this.ConstantSumSettings.Total);

					oFile.Label2("Amount below the Total Value Allowable");
					oFile.WriteLine(this.ConstantSumSettings.ErrorUnder);
					oFile.Label2("Amount above the Total Value Allowable");
					oFile.WriteLine(this.ConstantSumSettings.ErrorOver);

					oFile.Label2("Total Label");
					oFile.WriteLine(this.ConstantSumSettings.LeftTotalLabel);
					oFile.Label2("Input Label");
					oFile.WriteLine(this.ConstantSumSettings.LeftInputLabel);
					
				}
				oFile.Label2("Task Labels");
				// Corner labels appear only when their text is not empty.
				if (this.CBCTaskTemplate.TopCornerLabel.Text != "")
				{
					oFile.Label1("Top Corner Label");
					oFile.WriteLine(this.CBCTaskTemplate.TopCornerLabel.Text);
				}
				if (this.CBCTaskTemplate.BottomCornerLabel.Text != "")
				{
					oFile.Label1("Bottom Corner Label");
					oFile.WriteLine(this.CBCTaskTemplate.BottomCornerLabel.Text);
				}
				// Concept labels appear only when they are turned on and at least one exists. Each
				// label goes on its own line after a tab.
				if (this.CBCTaskTemplate.ShowConceptLabelsChecked && this.CBCTaskTemplate.ConceptLabels.Count > 0)
				{
					oFile.Label1("Concept Labels");
					foreach (string conceptLabel in CBCTaskTemplate.ConceptLabels)
					{
						oFile.WriteTab();
						oFile.WriteLine(conceptLabel);
					}
				}

				oFile.WriteLine();

				//print random task info

				oFile.Label2("Random Task Generation Method");
				oFile.WriteLine(CBCDesignParams.TaskGenerationMethod.ToDescription());

				oFile.Label2("Number of Questionnaire Versions");
				oFile.WriteLine(CBCDesignParams.DesignVersionCount.ToString());

				oFile.Label2("Design Seed");
				oFile.WriteLine(CBCDesignParams.RandomSeed.ToString());

				oFile.WriteLine();

				oFile.Label2("Attribute Randomization");
				switch (RandomizeAttributes)
				{
					case RandomizationType.None:
						oFile.WriteLine("Not Randomized");
						break;
					case RandomizationType.All:
						oFile.WriteLine("All Randomized");
						break;
					case RandomizationType.Range:
						// Printed 1-based. Example: first 0 and last 3 give "1 to 4".
						oFile.WriteLine((this.FirstRandomAttribute + 1) + " to " + (this.LastRandomAttribute + 1));
						break;
				}

				oFile.Label2("Concept Sorting");

				switch (ConceptSort)
				{
					case CbcConceptSortingMethod.SORT_NONE:
						oFile.WriteLine("No Sorting");
						break;
					case CbcConceptSortingMethod.SORT_RANDOM:
						// The sort attribute is printed 1-based. With ConceptSortAttribute at -1
						// this gives "#0".
						oFile.WriteLine("Sort Using Randomized Levels for Attribute #" + (ConceptSortAttribute + 1));
						break;
					case CbcConceptSortingMethod.SORT_FIXED:
						oFile.WriteLine("Sort Concepts Using the Natural Level Order for Attribute #" + (ConceptSortAttribute + 1));
						break;
				}
				oFile.WriteLine();
				oFile.Label2("Show Levels of First Attribute no More than Once per Task");
				oFile.WriteLine(CBCDesignParams.EnforceNoOverlap? "Yes" : "No");
				oFile.WriteLine();

				//print design type
				oFile.Label2("Advanced Design Module");
				switch (DesignType)
				{
					case CbcDesignType.Standard:
						oFile.WriteLine("Traditional Full-Profile");
                        break;
					case CbcDesignType.AlternativeSpecific:
						oFile.WriteText("Alternative-Specific");
						if (AlternativeSpecificAlign)
						{
							oFile.WriteText(" - Align Common Attributes");
						}
						oFile.WriteLine();
						break;
					case CbcDesignType.PartialProfile:
						oFile.WriteText("Partial-Profile");
						// Example: first 2, last 5 and count 3 give "Partial-Profile - Rotate
						// Attributes 3 to 6 - Show 3 in Each Concept".
						oFile.WriteText(" - Rotate Attributes " + (CBCDesignParams.PartialProfileFirstAttribute + 1).ToString() + " to " + (CBCDesignParams.PartialProfileLastAttribute + 1).ToString());
						oFile.WriteLine(" - Show " + CBCDesignParams.PartialProfileAttributeCount.ToString() + " in Each Concept");
						break;
				}
			}

			//print none option text
			if (NoneOptionSettings.NoneOptionPS.Checked | bForce)
			{
				oFile.Header2("None Option");

				switch (this.NoneOptionSettings.NoneOption)
				{
					case CbcChoiceTaskNoneOption.NotPresent:
						oFile.Label1("None Option");
						oFile.WriteLine("Do not include a None Option");
						break;
					case CbcChoiceTaskNoneOption.Present:
						oFile.Label1("None Option");
						oFile.WriteLine("Traditional None Option");
						oFile.Label1("Text");
						oFile.WriteLine(this.NoneOptionSettings.NoneOptTradText);
						break;
					case CbcChoiceTaskNoneOption.DualResponse:
						oFile.Label1("None Option");
						oFile.WriteLine("Dual-Response None");
						oFile.Label1("Text");
						oFile.WriteLine(this.NoneOptionSettings.NoneOptDualText.Text);
						oFile.Label1("\"Would Buy\" Text");
						oFile.WriteLine(this.NoneOptionSettings.NoneOptDualYesText);
						oFile.Label1("\"Would Not Buy\" Text");
						oFile.WriteLine(this.NoneOptionSettings.NoneOptDualNoText);
						// The dual-response error text is printed only when it is not empty.
						if (this.NoneOptionSettings.NoneOptDualErrorString != "")
						{
							oFile.Label1("Error Text");
							oFile.WriteLine(this.NoneOptionSettings.NoneOptDualErrorString);
						}
						break;
				}
			}

			//print attributes and levels
			if (AttributesPS.Checked | bForce)
			{
				oFile.Header2("Attributes and Levels");

				oFile.Header3("Display Text");
				// The attribute list is printed twice. The second pass runs with the labels key
				// present, and its value is null, so only the key's presence matters.
				this.AttManager.PrintToFile(oFile, dictSettings);

				oFile.Header3("Internal Labels");
				// Hashtable.Add throws if the key is already there, so each key added here must be
				// removed before it is added again later.
				dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS, null);
				this.AttManager.PrintToFile(oFile, dictSettings);
				dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS);
			}

			//print prohibitions
			if (ProhibitionsPS.Checked | bForce)
			{
				// PS_ATTRIBUTE_MANAGER is removed after the prohibitions, which lets the
				// conditional section below add it again.
				dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE, 2);
				dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, AttManager);
				this.AttManager.ProhibitionManager.PrintToFile(oFile, dictSettings, bForce);
				dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
				dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE);
			}

			//print conditionals
			var condNode = AttManager.CondRelManager as IPrintSurvey;
			// This section runs whenever the exercise passes the first check. Whether anything is
			// written is left to the conditional-relationship manager, which gets bForce.
			dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 2);
			dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, AttManager);
			dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ALTERNATIVE_SPECIFIC_MANAGER, this.AlternativeSpecificManager);
			// Plain string keys tell the printer about alternative-specific and partial-profile
			// designs, including the zero-based rotation range.
			dictSettings.Add("IsCBCAltSpec", this.AlternativeSpecificManager.Rules.AttributeRules.Count > 0);
            dictSettings.Add("IsCBCPartialProfile", this.DesignType == CbcDesignType.PartialProfile);
            dictSettings.Add("CBCPartialProfileStartIdx", this.CBCDesignParams.PartialProfileFirstAttribute);
            dictSettings.Add("CBCPartialProfileEndIdx", this.CBCDesignParams.PartialProfileLastAttribute);
            condNode.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
			// Every key added for the conditional section is removed again, so dictSettings is the
			// same as before for the caller.
			dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ALTERNATIVE_SPECIFIC_MANAGER);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);
            dictSettings.Remove("IsCBCAltSpec");
            dictSettings.Remove("IsCBCPartialProfile");
            dictSettings.Remove("CBCPartialProfileStartIdx");
            dictSettings.Remove("CBCPartialProfileEndIdx");

            //print merged rows
            if (MergedRowPS.Checked)
			{
				oFile.Header3("Merged Rows");

				if (MergedRowManager.Count > 0)
				{
					foreach (var rule in MergedRowManager)
					{
						oFile.Label2("Merged Row Rule");
						oFile.Label1("Attributes to Merge");
						// Lists the merged attributes by label, separated by commas. Each rule's
						// attribute indices must be valid positions in AttManager.
						oFile.WriteLine(string.Join(",", rule.AttributesInvolved.Select(v => this.AttManager[v].GetInternalLabelOrDisplayText())));
						oFile.Label1("Merged Row Label");
						oFile.WriteLine(rule.MergedRowLabel);
						oFile.Label1("Row to Replace");
						oFile.WriteLine(AttManager[rule.MergedDestination].GetInternalLabelOrDisplayText());
						oFile.Label1("Merged Row Format Style");
						oFile.WriteLine(rule.MultipleItemStyle.ToDescription());
						oFile.WriteLine("");
					}
				}
			}
		}

		/// <summary>
		/// This owner offers no friendly items and no symbol names.
		/// </summary>
		public IEnumerable<string> FriendlyItems   => Array.Empty<string>();
		public IEnumerable<string> AllSymbolNames => Array.Empty<string>();


		/// <summary>
		/// Returns the Upload Symbols handled by this object
		/// </summary>
		/// <param name="enumType">Upload or Holdout</param>
		public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
		{
			var retval = new List<UploadSymbol>();
			// Progress is reported as 0 throughout, only to show a status message.
			progress?.Report(new ProgressUpdate(0, $"Loading upload symbols CBC Version Seen {this.Name}"));

			//Version seen (int)
			UploadSymbol symbol = new UploadSymbol { SymbolUse = enumType, Name = "sys_CBCVersion_" + Name, UploadType = "int", Owner = this };
			progress?.Report(new ProgressUpdate(0, $"Loading upload symbols {symbol.Name}"));

			symbol.ToExportSymbolArgs = new object[] { symbol.Name };
			// The name is read from oValues[0] rather than captured directly, so each call uses
			// whatever arguments the caller passes in.
			symbol.ToExportSymbols = (ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues) =>
			{
				var exportName = (string)oValues[0];
				var exportSymbol = new ExportSymbol() { Name = exportName, ExportType = ExportFieldType.Numeric, VariableLabel = $"{this.Name} CBC Version seen"};

				if (oJob.FixedWidths)
				{
					// The fixed width is the length of "999", which is 3 characters.
					exportSymbol.Width = 999.ToString().Length;
				}

				exportSymbol.DataTags.Add(exportName);

				return new List<ExportSymbol> { exportSymbol };
			};
			retval.Add(symbol);

			//DesignId - this is technically text, but can be given int treatment later.
			symbol = new UploadSymbol { SymbolUse = enumType, Name ="sys_CBCDesignID_" + this.Name, UploadType = "text", Owner = this };
			progress?.Report(new ProgressUpdate(0, $"Loading upload symbols {symbol.Name}"));

			symbol.ToExportSymbolArgs = new object[] { symbol.Name};
			symbol.ToExportSymbols = (ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues) =>
			{
				var exportName = (string)oValues[0];
				var exportSymbol = new ExportSymbol() { Name = exportName, ExportType = ExportFieldType.String, VariableLabel = $"{this.Name} CBC Design Id"};

				if (oJob.FixedWidths)
				{
					// The fixed width is 24 plus the 16 characters of "sys_CBCDesignID_", which is
					// 40.
					exportSymbol.Width = 24 + "sys_CBCDesignID_".Length;
				}

				exportSymbol.DataTags.Add(exportName);

				return new List<ExportSymbol> { exportSymbol };
			};
			retval.Add(symbol);

			return retval;
		}


		public DataCategory Category
		{
			// Data from this owner belongs to the CBC system category.
			get { return DataCategory.CbcSystem; }
		}
		/// <summary>
		/// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
		/// </summary>
		public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
		{
			// Always throws NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>
		/// These symbols have no value labels, so null is returned.
		/// </summary>
		public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject a, string exportName) => null;

		/// <summary>
		/// Yields five child nodes in a fixed order, starting with the attribute manager.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			yield return AttManager;
			yield return CBCTaskTemplate;
			yield return NoneOptionSettings;
			yield return ConstantSumSettings;
			yield return ShelfFacingDisplaySettings;
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			// Passes only this exercise to the visitor. It does not go into the children itself.
			visitor.Visit(this);
		}

		#region legacy Read/Write with file support

		/// <summary>
		/// Reads an exercise saved in any of versions 1 to 9 and then registers it for conversion
		/// lookups. Exceptions from a ReadN method skip that registration.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion;
            // A caller that has already read the version line passes it as "fileVersion".
            // Otherwise the first line is read here as the version.
            if (dependencies?.ContainsKey("fileVersion") ?? false)
                fileVersion = (int)dependencies["fileVersion"];
            else
                fileVersion = reader.ReadLineInt32();

            // Any version below 9 needs the reader's permission to convert. Without it, conversion
            // is cancelled before any field is read.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (fileVersion)
            {
                case 9:
                    this.Read9(reader, projectConversion, dependencies);
                    break;
                case 8:
                    this.Read8(reader, projectConversion, dependencies);
                    break;
                case 7:
                    this.Read7(reader, projectConversion, dependencies);
                    break;
                case 6:
                    this.Read6(reader, projectConversion, dependencies);
                    break;
                case 5:
                    this.Read5(reader, projectConversion, dependencies);
                    break;
                case 4:
                    this.Read4(reader, projectConversion, dependencies);
                    break;
                case 3:
                    this.Read3(reader, projectConversion, dependencies);
                    break;
                case 2:
                    this.Read2(reader, projectConversion, dependencies);
                    break;
                case 1:
                    this.Read1(reader, projectConversion, dependencies);
                    break;
                default:
                    // Versions outside 1 to 9 are rejected, and the reader's current line is
                    // reported.
                    throw new InvalidFileVersionException(reader.Line);
            }

            // The cache key is the prefix plus the ExerciseId that was just read. Versions 1 and 2
            // do not read an ID, so the current ExerciseId is used for them.
            projectConversion.AddConversionCacheItem(KeyCbcExercisePrefix + ExerciseId, this);
        }

		/// <summary>
		/// Writes the version-9 layout. Read9 reads the same fields in the same order, so any
		/// change here must be matched there and needs a new CurrentFileVersion.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);		// <-------- FILE VERSION - SAVED FILE FORMAT IS AT THIS VERSION - OLDER BACK COMPATIBLE

			writer.WriteLine(Name);
			writer.WriteLine(ExerciseId);
			// Scalar settings come first, in the same order Read7 to Read9 read them.
			writer.WriteLine(UseDifferentialShelfFacing);
			writer.WriteLine((int)RandomizeAttributes);
			writer.WriteLine(FirstRandomAttribute);
			writer.WriteLine(LastRandomAttribute);
			writer.WriteLine(AlternativeSpecificAlign);
			writer.WriteLine((int)ConceptSort);
			writer.WriteLine(ConceptSortAttribute);

			// Other object write
			CBCDesignParams.Save(writer, dependencies);
			CBCTaskTemplate.Save(writer, dependencies);

			ConstantSumSettings.Save(writer, dependencies);
			ShelfFacingDisplaySettings.Save(writer, dependencies);
			NoneOptionSettings.Save(writer, dependencies);
			CbcFixedTaskDesignManager.Save(writer, dependencies);

			AttManager.Save(writer, dependencies);

			this.AlternativeSpecificManager.Save(writer, dependencies);

			this.MergedRowManager.Save(writer, dependencies);

			// Version 9 writes the four task flags without the extra boolean that versions 2 to 8
			// keep between the export and import flags.
			writer.WriteLine(ExportFixedTasks);
			writer.WriteLine(ExportRandomTasks);

			writer.WriteLine(ImportFixedTasks);
			writer.WriteLine(ImportRandomTasks);

            //we're legacy indexing 0: discrete, 1: constant-sum, 2: best-worst
			writer.WriteLine(this.ResponseType.ToLegacyIndex());

			TestDesignSettings.Save(writer, dependencies);

			//Printing Settings

			// Exercise Printing Settings
			ExercisePS.Save(writer, dependencies);
			DesignSettingsPS.Save(writer, dependencies);
			AttributesPS.Save(writer, dependencies);
			ProhibitionsPS.Save(writer, dependencies);
			MergedRowPS.Save(writer, dependencies);
		}

        /// <summary>
        /// Version-1 layout. Many values are read only to move past them. Name and ExerciseId are
        /// not stored in this version, so they keep their current values.
        /// </summary>
        private void Read1(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            reader.ReadLineInt32();
            bool conceptSpacing = reader.ReadLineBoolean();
            reader.ReadLineInt32();
            reader.ReadLineInt32();
            string conceptSpacingValue = reader.ReadLine();
            reader.ReadLine();
            reader.ReadLine();
            reader.ReadLine();
            reader.ReadLineInt32();
            reader.ReadLineInt32();

            UseDifferentialShelfFacing = reader.ReadLineBoolean();
            reader.ReadLineInt32();
            reader.ReadLineBoolean();

            int numRows = reader.ReadLineInt32();
            // The array has at least one entry. Example: 0 rows give NumRows 0 with one zero
            // entry, and 2 rows with 3 and 4 give [3, 4].
            int[] arrNumColumns = new int[numRows > 0 ? numRows : 1];
            for (int i = 0; i < numRows; i++)
            {
                arrNumColumns[i] = reader.ReadLineInt32();
            }
            ShelfFacingDisplaySettings.NumRows = numRows;
            ShelfFacingDisplaySettings.NumberOfConceptsPerRow = arrNumColumns;

            bool useNoneOption = reader.ReadLineBoolean();
            // Version 1 stored the none option as a boolean, which is turned into Present or
            // NotPresent.
            NoneOptionSettings.NoneOption = useNoneOption ? CbcChoiceTaskNoneOption.Present : CbcChoiceTaskNoneOption.NotPresent;
            NoneOptionSettings.NoneOptTradText = reader.ReadTextBlock();
            reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            reader.ReadLineInt32();
            reader.ReadLineInt32();
            reader.ReadLineInt32();
            reader.ReadLine();
            reader.ReadLine();

            this.ReadLegacyExerciseSettings(reader);

            CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.SetCbcTaskTemplateProperties(conceptSpacing: conceptSpacing,
                                         conceptSpacingValue: conceptSpacingValue);

            CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);

            this.ReadLegacyConditionalRelationships(reader, projectConversion, dependencies);

            // Version 1 has no response type field, so discrete choice is assumed.
            ResponseType = CbcChoiceTaskResponseType.PerTask;

            projectConversion.AddConversionNote(Version940MobileCbcChanges);
        }

        /// <summary>
        /// Reads the nested settings block of versions 1 and 2. It begins with its own version
        /// number, which must be 1.
        /// </summary>
        private void ReadLegacyExerciseSettings(TextStreamReader reader)
        {
            if (reader.ReadLineInt32() != 1)
                throw new InvalidFileVersionException(reader.Line);

            CBCDesignParams.ConceptsPerTask = reader.ReadLineInt32();
            var designId = reader.ReadLineInt32();

            RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            FirstRandomAttribute = reader.ReadLineInt32();
            LastRandomAttribute = reader.ReadLineInt32();
            AlternativeSpecificAlign = reader.ReadLineBoolean();
            reader.ReadLineInt32();// PrintFixedTasks
            ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            CBCDesignParams.TaskGenerationMethod = (CbcDesignGenerationMethod)reader.ReadLineInt32();
            ConceptSortAttribute = reader.ReadLineInt32();
            CBCDesignParams.RandomSeed = reader.ReadLineInt32();
            CBCDesignParams.DesignVersionCount = reader.ReadLineInt32();
            CBCDesignParams.PartialProfileFirstAttribute = reader.ReadLineInt32();
            CBCDesignParams.PartialProfileLastAttribute = reader.ReadLineInt32();
            CBCDesignParams.PartialProfileAttributeCount = reader.ReadLineInt32();

            // The design ID read earlier is assigned last, so it is the final value written to
            // DesignId after the other design parameters are set.
            CBCDesignParams.DesignId = designId;
        }

        /// <summary>
        /// Loads legacy conditional relationships. The attribute and alternative-specific managers
        /// are passed in through dependencies for that call. The entries are removed afterwards so
        /// later loads do not see them.
        /// </summary>
        private void ReadLegacyConditionalRelationships(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var condRelManager = new ConditionalRelationshipManager(null);
            dependencies["AttributeManager"] = AttManager;
            dependencies["AlternativeSpecificManager"] = AlternativeSpecificManager;
            condRelManager.Load(reader, projectConversion, dependencies);
            dependencies.Remove("AttributeManager");
            dependencies.Remove("AlternativeSpecificManager");
        }

        /// <summary>
        /// Version-2 layout: like version 1, but the design parameters use their own Load, the none
        /// option is an int, and response type, constant-sum, dual-none, test-design and print
        /// settings follow.
        /// </summary>
        private void Read2(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            reader.ReadLineInt32();
            bool conceptSpacing = reader.ReadLineBoolean();
            reader.ReadLineInt32();
            reader.ReadLineInt32();
            string columnsPerTask = reader.ReadLine();
            reader.ReadLine();
            reader.ReadLine();
            reader.ReadLine();
            reader.ReadLineInt32();
            reader.ReadLineInt32();

            UseDifferentialShelfFacing = reader.ReadLineBoolean();
            reader.ReadLineInt32();
            reader.ReadLineBoolean();

            int numRows = reader.ReadLineInt32();
            int[] arrNumColumns = new int[numRows > 0 ? numRows : 1];
            for (int i = 0; i < numRows; i++)
            {
                arrNumColumns[i] = reader.ReadLineInt32();
            }
            ShelfFacingDisplaySettings.NumRows = numRows;
            ShelfFacingDisplaySettings.NumberOfConceptsPerRow = arrNumColumns;

            // From version 2 on, the none option is stored as its enum value.
            NoneOptionSettings.NoneOption = (CbcChoiceTaskNoneOption)reader.ReadLineInt32();
            NoneOptionSettings.NoneOptTradText = reader.ReadTextBlock();
            reader.ReadLineBoolean();
            reader.ReadLineInt32();
            reader.ReadLineInt32();
            reader.ReadLineInt32();
            reader.ReadLine();
            reader.ReadLine();

            RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            FirstRandomAttribute = reader.ReadLineInt32();
            LastRandomAttribute = reader.ReadLineInt32();
            AlternativeSpecificAlign = reader.ReadLineBoolean();
            ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            ConceptSortAttribute = reader.ReadLineInt32();

            CBCDesignParams.Load(reader, projectConversion, dependencies);
            CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.SetCbcTaskTemplateProperties(conceptSpacing: conceptSpacing,
                                         columnsPerTask: columnsPerTask);

            CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);

            this.ReadLegacyConditionalRelationships(reader, projectConversion, dependencies);

            // The boolean between the export and import flags is read and discarded.
            ExportFixedTasks = reader.ReadLineBoolean();
            ExportRandomTasks = reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            ImportFixedTasks = reader.ReadLineBoolean();
            ImportRandomTasks = reader.ReadLineBoolean();

            ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            ConstantSumSettings.Total = reader.ReadTextBlock();
            string inputLabel = reader.ReadTextBlock();
            // A side code of 2 puts the input label on the right. Any other value puts it on the
            // left and clears the right one.
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftInputLabel = "";
                ConstantSumSettings.RightInputLabel = inputLabel;
            }
            else
            {
                ConstantSumSettings.LeftInputLabel = inputLabel;
                ConstantSumSettings.RightInputLabel = "";
            }
            ConstantSumSettings.AllowDecimals = reader.ReadLineBoolean();
            ConstantSumSettings.RequireSubResponse = reader.ReadLineBoolean();
            ConstantSumSettings.IncludeTotal = reader.ReadLineBoolean();
            ConstantSumSettings.LeftTotalLabel = reader.ReadTextBlock();
            reader.ReadLineInt32();
            ConstantSumSettings.ErrorOver = reader.ReadTextBlock();
            ConstantSumSettings.ErrorUnder = reader.ReadTextBlock();
            ConstantSumSettings.InputBoxWidth = reader.ReadTextBlock();

            NoneOptionSettings.NoneOptDualText.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualYesNoFormat.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualErrorString = reader.ReadLine();
            NoneOptionSettings.NoneOptDualNoText = reader.ReadLine();
            NoneOptionSettings.NoneOptDualYesText = reader.ReadLine();

            TestDesignSettings.Load(reader, projectConversion, dependencies);

			// Exercise Printing Settings
			ExercisePS.Load(reader, projectConversion, dependencies);
			DesignSettingsPS.Load(reader, projectConversion, dependencies);
			AttributesPS.Load(reader, projectConversion, dependencies);
			// Versions 2 to 6 stored the none-option print flag in this position, between the
			// attribute and prohibition flags.
			NoneOptionSettings.NoneOptionPS.Load(reader, projectConversion, dependencies);
			ProhibitionsPS.Load(reader, projectConversion, dependencies);

            projectConversion.AddConversionNote(Version940MobileCbcChanges);
        }

        /// <summary>
        /// Version-3 layout. It adds name, ID, template layout strings, none alignment, shelf
        /// colours and the attribute manager. Alternative-specific rules are derived from
        /// prohibitions, and pairs that cannot be converted become conversion notes.
        /// </summary>
        private void Read3(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Name = reader.ReadLine();
            ExerciseId = reader.ReadLine();
            reader.ReadLineInt32();// Concepts per task

            bool conceptSpacing = reader.ReadLineBoolean();
            string cellPadding = reader.ReadLine();
            string questWidth = reader.ReadLine();
            string taskWidth = reader.ReadLine();
            string columnsPerTask = reader.ReadLine();
            string color1 = reader.ReadLine();
            string color2 = reader.ReadLine();
            string levelBorder = reader.ReadLine();

            ElementAlignment noneAlignment = (ElementAlignment)reader.ReadLineInt32();
            // A DEFAULT alignment from these versions is stored as MIDDLE.
            if (noneAlignment == ElementAlignment.DEFAULT)
                noneAlignment = ElementAlignment.MIDDLE;
            NoneOptionSettings.NoneOptTradAlign = noneAlignment;

            UseDifferentialShelfFacing = reader.ReadLineBoolean();
            reader.ReadLineBoolean();

            int numRows = reader.ReadLineInt32();
            int[] arrNumColumns = new int[numRows > 0 ? numRows : 1];
            for (int i = 0; i < numRows; i++)
            {
                arrNumColumns[i] = reader.ReadLineInt32();
            }
            ShelfFacingDisplaySettings.NumRows = numRows;
            ShelfFacingDisplaySettings.NumberOfConceptsPerRow = arrNumColumns;

            NoneOptionSettings.NoneOption = (CbcChoiceTaskNoneOption)reader.ReadLineInt32();
            NoneOptionSettings.NoneOptTradText = reader.ReadTextBlock();
            reader.ReadLineInt32();
            reader.ReadLine();
            reader.ReadLine();
            ShelfFacingDisplaySettings.FrontColor = reader.ReadLine();
            ShelfFacingDisplaySettings.TopColor = reader.ReadLine();

            RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            FirstRandomAttribute = reader.ReadLineInt32();
            LastRandomAttribute = reader.ReadLineInt32();
            AlternativeSpecificAlign = reader.ReadLineBoolean();
            ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            ConceptSortAttribute = reader.ReadLineInt32();

            CBCDesignParams.Load(reader, projectConversion, dependencies);
            CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            // Version 3 has no spacing values, so the row spacing flag has no effect.
            // SetCbcTaskTemplateProperties needs a value before it sets SpaceBetweenRows.
            this.SetCbcTaskTemplateProperties(conceptSpacing: conceptSpacing,
                                         rowSpacing: conceptSpacing,
                                         cellPadding: cellPadding,
                                         questWidth: questWidth,
                                         taskWidth: taskWidth,
                                         columnsPerTask: columnsPerTask,
                                         color1: color1,
                                         color2: color2,
                                         levelBorder: levelBorder);

            CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);
            AttManager.Load(reader, projectConversion, dependencies);

            IList<(int, int)> invalidRules;
            // Converts the loaded prohibitions into alternative-specific rules, using the level
            // count of each attribute. Pairs that could not be converted are kept for the notes at
            // the end.
            this.AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.CbcProhibitionsToAlternativeSpecificRules(
                this.AttManager.ProhibitionManager, this.AttManager.GetLevelCounts(), out invalidRules);

            ExportFixedTasks = reader.ReadLineBoolean();
            ExportRandomTasks = reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            ImportFixedTasks = reader.ReadLineBoolean();
            ImportRandomTasks = reader.ReadLineBoolean();

            ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            ConstantSumSettings.Total = reader.ReadTextBlock();
            string inputLabel = reader.ReadTextBlock();
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftInputLabel = "";
                ConstantSumSettings.RightInputLabel = inputLabel;
            }
            else
            {
                ConstantSumSettings.LeftInputLabel = inputLabel;
                ConstantSumSettings.RightInputLabel = "";
            }
            ConstantSumSettings.AllowDecimals = reader.ReadLineBoolean();
            ConstantSumSettings.RequireSubResponse = reader.ReadLineBoolean();
            ConstantSumSettings.IncludeTotal = reader.ReadLineBoolean();
            string totalLabel = reader.ReadTextBlock();
            // The total label uses the same side code as the input label: 2 means right, anything
            // else means left.
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftTotalLabel = "";
                ConstantSumSettings.RightTotalLabel = totalLabel;
            }
            else
            {
                ConstantSumSettings.LeftTotalLabel = totalLabel;
                ConstantSumSettings.RightTotalLabel = "";
            }
            ConstantSumSettings.TotalAlignment = (ElementAlignment)reader.ReadLineInt32();
            ConstantSumSettings.ErrorOver = reader.ReadTextBlock();
            ConstantSumSettings.ErrorUnder = reader.ReadTextBlock();
            ConstantSumSettings.InputBoxWidth = reader.ReadTextBlock();

            NoneOptionSettings.NoneOptDualText.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualYesNoFormat.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualErrorString = reader.ReadLine();
            NoneOptionSettings.NoneOptDualNoText = reader.ReadLine();
            NoneOptionSettings.NoneOptDualYesText = reader.ReadLine();

            TestDesignSettings.Load(reader, projectConversion, dependencies);

            #region AnalysisModel
            // A stored analysis model is read so that the reader moves past it. It is not attached
            // to the exercise.
            if (reader.ReadLineBoolean())
            {
                var cbcEam = new CbcExerciseAnalysisModel(LighthouseProject);
                cbcEam.Load(reader, projectConversion, dependencies);
            }
            #endregion

			// Exercise Printing Settings
			ExercisePS.Load(reader, projectConversion, dependencies);
			DesignSettingsPS.Load(reader, projectConversion, dependencies);
			AttributesPS.Load(reader, projectConversion, dependencies);
			NoneOptionSettings.NoneOptionPS.Load(reader, projectConversion, dependencies);
			ProhibitionsPS.Load(reader, projectConversion, dependencies);

            projectConversion.AddConversionNote(Version940MobileCbcChanges);
            // Each invalid pair becomes a note with 1-based attribute numbers.
            foreach (var (attIndex1, attIndex2) in invalidRules)
            {
                projectConversion.AddConversionNote(String.Format(Version970InvalidAltSpec, attIndex1 + 1, attIndex2 + 1, this.Name));
            }
        }

        /// <summary>
        /// Version-4 layout. Compared with version 3 it adds concept spacing value, row spacing
        /// flag and value, and concept border. It drops the boolean after
        /// UseDifferentialShelfFacing.
        /// </summary>
        private void Read4(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Name = reader.ReadLine();
            ExerciseId = reader.ReadLine();
            reader.ReadLineInt32();// Concepts per task

            bool conceptSpacing = reader.ReadLineBoolean();
            string conceptSpacingValue = reader.ReadLine();
            bool rowSpacing = reader.ReadLineBoolean();
            string rowSpacingValue = reader.ReadLine();
            string cellPadding = reader.ReadLine();
            string questWidth = reader.ReadLine();
            string taskWidth = reader.ReadLine();
            string columnsPerTask = reader.ReadLine();
            string color1 = reader.ReadLine();
            string color2 = reader.ReadLine();
            string levelBorder = reader.ReadLine();
            string conceptBorder = reader.ReadLine();

            ElementAlignment noneAlignment = (ElementAlignment)reader.ReadLineInt32();
            if (noneAlignment == ElementAlignment.DEFAULT)
                noneAlignment = ElementAlignment.MIDDLE;
            NoneOptionSettings.NoneOptTradAlign = noneAlignment;

            UseDifferentialShelfFacing = reader.ReadLineBoolean();

            int numRows = reader.ReadLineInt32();
            int[] arrNumColumns = new int[numRows > 0 ? numRows : 1];
            for (int i = 0; i < numRows; i++)
            {
                arrNumColumns[i] = reader.ReadLineInt32();
            }
            ShelfFacingDisplaySettings.NumRows = numRows;
            ShelfFacingDisplaySettings.NumberOfConceptsPerRow = arrNumColumns;

            NoneOptionSettings.NoneOption = (CbcChoiceTaskNoneOption)reader.ReadLineInt32();
            NoneOptionSettings.NoneOptTradText = reader.ReadTextBlock();
            reader.ReadLineInt32();
            reader.ReadLine();
            reader.ReadLine();
            ShelfFacingDisplaySettings.FrontColor = reader.ReadLine();
            ShelfFacingDisplaySettings.TopColor = reader.ReadLine();

            RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            FirstRandomAttribute = reader.ReadLineInt32();
            LastRandomAttribute = reader.ReadLineInt32();
            AlternativeSpecificAlign = reader.ReadLineBoolean();
            ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            ConceptSortAttribute = reader.ReadLineInt32();

            CBCDesignParams.Load(reader, projectConversion, dependencies);
            CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.SetCbcTaskTemplateProperties(conceptSpacing: conceptSpacing,
                                         conceptSpacingValue: conceptSpacingValue,
                                         rowSpacing: rowSpacing,
                                         rowSpacingValue: rowSpacingValue,
                                         cellPadding: cellPadding,
                                         questWidth: questWidth,
                                         taskWidth: taskWidth,
                                         columnsPerTask: columnsPerTask,
                                         color1: color1,
                                         color2: color2,
                                         levelBorder: levelBorder,
                                         conceptBorder: conceptBorder);

            CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);
            AttManager.Load(reader, projectConversion, dependencies);

            IList<(int, int)> invalidRules;
            this.AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.CbcProhibitionsToAlternativeSpecificRules(
                this.AttManager.ProhibitionManager, this.AttManager.GetLevelCounts(), out invalidRules);

            ExportFixedTasks = reader.ReadLineBoolean();
            ExportRandomTasks = reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            ImportFixedTasks = reader.ReadLineBoolean();
            ImportRandomTasks = reader.ReadLineBoolean();

            ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            ConstantSumSettings.Total = reader.ReadTextBlock();
            string inputLabel = reader.ReadTextBlock();
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftInputLabel = "";
                ConstantSumSettings.RightInputLabel = inputLabel;
            }
            else
            {
                ConstantSumSettings.LeftInputLabel = inputLabel;
                ConstantSumSettings.RightInputLabel = "";
            }
            ConstantSumSettings.AllowDecimals = reader.ReadLineBoolean();
            ConstantSumSettings.RequireSubResponse = reader.ReadLineBoolean();
            ConstantSumSettings.IncludeTotal = reader.ReadLineBoolean();
            string totalLabel = reader.ReadTextBlock();
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftTotalLabel = "";
                ConstantSumSettings.RightTotalLabel = totalLabel;
            }
            else
            {
                ConstantSumSettings.LeftTotalLabel = totalLabel;
                ConstantSumSettings.RightTotalLabel = "";
            }
            ConstantSumSettings.TotalAlignment = (ElementAlignment)reader.ReadLineInt32();
            ConstantSumSettings.ErrorOver = reader.ReadTextBlock();
            ConstantSumSettings.ErrorUnder = reader.ReadTextBlock();
            ConstantSumSettings.InputBoxWidth = reader.ReadTextBlock();

            NoneOptionSettings.NoneOptDualText.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualYesNoFormat.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualErrorString = reader.ReadLine();
            NoneOptionSettings.NoneOptDualNoText = reader.ReadLine();
            NoneOptionSettings.NoneOptDualYesText = reader.ReadLine();

            TestDesignSettings.Load(reader, projectConversion, dependencies);

            #region AnalysisModel
            if (reader.ReadLineBoolean())
            {
                var cbcEam = new CbcExerciseAnalysisModel(LighthouseProject);
                cbcEam.Load(reader, projectConversion, dependencies);
            }
            #endregion

			// Exercise Printing Settings
			ExercisePS.Load(reader, projectConversion, dependencies);
			DesignSettingsPS.Load(reader, projectConversion, dependencies);
			AttributesPS.Load(reader, projectConversion, dependencies);
			NoneOptionSettings.NoneOptionPS.Load(reader, projectConversion, dependencies);
			ProhibitionsPS.Load(reader, projectConversion, dependencies);

            projectConversion.AddConversionNote(Version940MobileCbcChanges);
            foreach (var (attIndex1, attIndex2) in invalidRules)
            {
                projectConversion.AddConversionNote(String.Format(Version970InvalidAltSpec, attIndex1 + 1, attIndex2 + 1, this.Name));
            }
        }

        /// <summary>
        /// Version-5 layout: the same as version 4, but without the stored analysis model block.
        /// </summary>
        private void Read5(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Name = reader.ReadLine();
            ExerciseId = reader.ReadLine();
            reader.ReadLineInt32();// Concepts per task

            bool conceptSpacing = reader.ReadLineBoolean();
            string conceptSpacingValue = reader.ReadLine();
            bool rowSpacing = reader.ReadLineBoolean();
            string rowSpacingValue = reader.ReadLine();
            string cellPadding = reader.ReadLine();
            string questWidth = reader.ReadLine();
            string taskWidth = reader.ReadLine();
            string columnsPerTask = reader.ReadLine();
            string color1 = reader.ReadLine();
            string color2 = reader.ReadLine();
            string levelBorder = reader.ReadLine();
            string conceptBorder = reader.ReadLine();

            ElementAlignment noneAlignment = (ElementAlignment)reader.ReadLineInt32();
            if (noneAlignment == ElementAlignment.DEFAULT)
                noneAlignment = ElementAlignment.MIDDLE;
            NoneOptionSettings.NoneOptTradAlign = noneAlignment;

            UseDifferentialShelfFacing = reader.ReadLineBoolean();

            int numRows = reader.ReadLineInt32();
            int[] arrNumColumns = new int[numRows > 0 ? numRows : 1];
            for (int i = 0; i < numRows; i++)
            {
                arrNumColumns[i] = reader.ReadLineInt32();
            }
            ShelfFacingDisplaySettings.NumRows = numRows;
            ShelfFacingDisplaySettings.NumberOfConceptsPerRow = arrNumColumns;

            NoneOptionSettings.NoneOption = (CbcChoiceTaskNoneOption)reader.ReadLineInt32();
            NoneOptionSettings.NoneOptTradText = reader.ReadTextBlock();
            reader.ReadLineInt32();
            reader.ReadLine();
            reader.ReadLine();
            ShelfFacingDisplaySettings.FrontColor = reader.ReadLine();
            ShelfFacingDisplaySettings.TopColor = reader.ReadLine();

            RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            FirstRandomAttribute = reader.ReadLineInt32();
            LastRandomAttribute = reader.ReadLineInt32();
            AlternativeSpecificAlign = reader.ReadLineBoolean();
            ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            ConceptSortAttribute = reader.ReadLineInt32();

            CBCDesignParams.Load(reader, projectConversion, dependencies);
            CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.SetCbcTaskTemplateProperties(conceptSpacing: conceptSpacing,
                                         conceptSpacingValue: conceptSpacingValue,
                                         rowSpacing: rowSpacing,
                                         rowSpacingValue: rowSpacingValue,
                                         cellPadding: cellPadding,
                                         questWidth: questWidth,
                                         taskWidth: taskWidth,
                                         columnsPerTask: columnsPerTask,
                                         color1: color1,
                                         color2: color2,
                                         levelBorder: levelBorder,
                                         conceptBorder: conceptBorder);

            CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);
            AttManager.Load(reader, projectConversion, dependencies);

            IList<(int, int)> invalidRules;
            this.AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.CbcProhibitionsToAlternativeSpecificRules(
                this.AttManager.ProhibitionManager, this.AttManager.GetLevelCounts(), out invalidRules);

            ExportFixedTasks = reader.ReadLineBoolean();
            ExportRandomTasks = reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            ImportFixedTasks = reader.ReadLineBoolean();
            ImportRandomTasks = reader.ReadLineBoolean();

            ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            ConstantSumSettings.Total = reader.ReadTextBlock();
            string inputLabel = reader.ReadTextBlock();
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftInputLabel = "";
                ConstantSumSettings.RightInputLabel = inputLabel;
            }
            else
            {
                ConstantSumSettings.LeftInputLabel = inputLabel;
                ConstantSumSettings.RightInputLabel = "";
            }
            ConstantSumSettings.AllowDecimals = reader.ReadLineBoolean();
            ConstantSumSettings.RequireSubResponse = reader.ReadLineBoolean();
            ConstantSumSettings.IncludeTotal = reader.ReadLineBoolean();
            string totalLabel = reader.ReadTextBlock();
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftTotalLabel = "";
                ConstantSumSettings.RightTotalLabel = totalLabel;
            }
            else
            {
                ConstantSumSettings.LeftTotalLabel = totalLabel;
                ConstantSumSettings.RightTotalLabel = "";
            }
            ConstantSumSettings.TotalAlignment = (ElementAlignment)reader.ReadLineInt32();
            ConstantSumSettings.ErrorOver = reader.ReadTextBlock();
            ConstantSumSettings.ErrorUnder = reader.ReadTextBlock();
            ConstantSumSettings.InputBoxWidth = reader.ReadTextBlock();

            NoneOptionSettings.NoneOptDualText.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualYesNoFormat.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualErrorString = reader.ReadLine();
            NoneOptionSettings.NoneOptDualNoText = reader.ReadLine();
            NoneOptionSettings.NoneOptDualYesText = reader.ReadLine();

            TestDesignSettings.Load(reader, projectConversion, dependencies);

			// Exercise Printing Settings
			ExercisePS.Load(reader, projectConversion, dependencies);
			DesignSettingsPS.Load(reader, projectConversion, dependencies);
			AttributesPS.Load(reader, projectConversion, dependencies);
			NoneOptionSettings.NoneOptionPS.Load(reader, projectConversion, dependencies);
			ProhibitionsPS.Load(reader, projectConversion, dependencies);

            projectConversion.AddConversionNote(Version940MobileCbcChanges);
            foreach (var (attIndex1, attIndex2) in invalidRules)
            {
                projectConversion.AddConversionNote(String.Format(Version970InvalidAltSpec, attIndex1 + 1, attIndex2 + 1, this.Name));
            }
        }

        /// <summary>
        /// Version-6 layout: version 5 plus merged-row rules after the attribute manager and a
        /// merged-row print flag at the end.
        /// </summary>
        private void Read6(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Name = reader.ReadLine();
            ExerciseId = reader.ReadLine();
            reader.ReadLineInt32();// Concepts per task

            bool conceptSpacing = reader.ReadLineBoolean();
            string conceptSpacingValue = reader.ReadLine();
            bool rowSpacing = reader.ReadLineBoolean();
            string rowSpacingValue = reader.ReadLine();
            string cellPadding = reader.ReadLine();
            string questWidth = reader.ReadLine();
            string taskWidth = reader.ReadLine();
            string columnsPerTask = reader.ReadLine();
            string color1 = reader.ReadLine();
            string color2 = reader.ReadLine();
            string levelBorder = reader.ReadLine();
            string conceptBorder = reader.ReadLine();

            ElementAlignment noneAlignment = (ElementAlignment)reader.ReadLineInt32();
            if (noneAlignment == ElementAlignment.DEFAULT)
                noneAlignment = ElementAlignment.MIDDLE;
            NoneOptionSettings.NoneOptTradAlign = noneAlignment;

            UseDifferentialShelfFacing = reader.ReadLineBoolean();

            int numRows = reader.ReadLineInt32();
            int[] arrNumColumns = new int[numRows > 0 ? numRows : 1];
            for (int i = 0; i < numRows; i++)
            {
                arrNumColumns[i] = reader.ReadLineInt32();
            }
            ShelfFacingDisplaySettings.NumRows = numRows;
            ShelfFacingDisplaySettings.NumberOfConceptsPerRow = arrNumColumns;

            NoneOptionSettings.NoneOption = (CbcChoiceTaskNoneOption)reader.ReadLineInt32();
            NoneOptionSettings.NoneOptTradText = reader.ReadTextBlock();
            reader.ReadLineInt32();
            reader.ReadLine();
            reader.ReadLine();
            ShelfFacingDisplaySettings.FrontColor = reader.ReadLine();
            ShelfFacingDisplaySettings.TopColor = reader.ReadLine();

            RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            FirstRandomAttribute = reader.ReadLineInt32();
            LastRandomAttribute = reader.ReadLineInt32();
            AlternativeSpecificAlign = reader.ReadLineBoolean();
            ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            ConceptSortAttribute = reader.ReadLineInt32();

            CBCDesignParams.Load(reader, projectConversion, dependencies);
            CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.SetCbcTaskTemplateProperties(conceptSpacing: conceptSpacing,
                                         conceptSpacingValue: conceptSpacingValue,
                                         rowSpacing: rowSpacing,
                                         rowSpacingValue: rowSpacingValue,
                                         cellPadding: cellPadding,
                                         questWidth: questWidth,
                                         taskWidth: taskWidth,
                                         columnsPerTask: columnsPerTask,
                                         color1: color1,
                                         color2: color2,
                                         levelBorder: levelBorder,
                                         conceptBorder: conceptBorder);

            CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);
            AttManager.Load(reader, projectConversion, dependencies);

            IList<(int, int)> invalidRules;
            this.AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.CbcProhibitionsToAlternativeSpecificRules(
                this.AttManager.ProhibitionManager, this.AttManager.GetLevelCounts(), out invalidRules);

            MergedRowManager.Load(reader, projectConversion, dependencies);

            ExportFixedTasks = reader.ReadLineBoolean();
            ExportRandomTasks = reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            ImportFixedTasks = reader.ReadLineBoolean();
            ImportRandomTasks = reader.ReadLineBoolean();

            ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            ConstantSumSettings.Total = reader.ReadTextBlock();
            string inputLabel = reader.ReadTextBlock();
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftInputLabel = "";
                ConstantSumSettings.RightInputLabel = inputLabel;
            }
            else
            {
                ConstantSumSettings.LeftInputLabel = inputLabel;
                ConstantSumSettings.RightInputLabel = "";
            }
            ConstantSumSettings.AllowDecimals = reader.ReadLineBoolean();
            ConstantSumSettings.RequireSubResponse = reader.ReadLineBoolean();
            ConstantSumSettings.IncludeTotal = reader.ReadLineBoolean();
            string totalLabel = reader.ReadTextBlock();
            if (reader.ReadLineInt32() == 2)
            {
                ConstantSumSettings.LeftTotalLabel = "";
                ConstantSumSettings.RightTotalLabel = totalLabel;
            }
            else
            {
                ConstantSumSettings.LeftTotalLabel = totalLabel;
                ConstantSumSettings.RightTotalLabel = "";
            }
            ConstantSumSettings.TotalAlignment = (ElementAlignment)reader.ReadLineInt32();
            ConstantSumSettings.ErrorOver = reader.ReadTextBlock();
            ConstantSumSettings.ErrorUnder = reader.ReadTextBlock();
            ConstantSumSettings.InputBoxWidth = reader.ReadTextBlock();

            NoneOptionSettings.NoneOptDualText.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualYesNoFormat.Load(reader, projectConversion, dependencies);
            NoneOptionSettings.NoneOptDualErrorString = reader.ReadLine();
            NoneOptionSettings.NoneOptDualNoText = reader.ReadLine();
            NoneOptionSettings.NoneOptDualYesText = reader.ReadLine();

            TestDesignSettings.Load(reader, projectConversion, dependencies);

			// Exercise Printing Settings
			ExercisePS.Load(reader, projectConversion, dependencies);
			DesignSettingsPS.Load(reader, projectConversion, dependencies);
			AttributesPS.Load(reader, projectConversion, dependencies);
			NoneOptionSettings.NoneOptionPS.Load(reader, projectConversion, dependencies);
			ProhibitionsPS.Load(reader, projectConversion, dependencies);
			MergedRowPS.Load(reader, projectConversion, dependencies);

            projectConversion.AddConversionNote(Version940MobileCbcChanges);
            foreach (var (attIndex1, attIndex2) in invalidRules)
            {
                projectConversion.AddConversionNote(String.Format(Version970InvalidAltSpec, attIndex1 + 1, attIndex2 + 1, this.Name));
            }
        }

        /// <summary>
        /// Version-7 layout. Constant-sum, shelf-facing and none-option settings load their own
        /// blocks, and template layout strings are no longer stored here. Alternative-specific
        /// rules are still derived from prohibitions.
        /// </summary>
        private void Read7(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            this.Name = reader.ReadLine();
            this.ExerciseId = reader.ReadLine();

            this.UseDifferentialShelfFacing = reader.ReadLineBoolean();
            this.RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            this.FirstRandomAttribute = reader.ReadLineInt32();
            this.LastRandomAttribute = reader.ReadLineInt32();
            this.AlternativeSpecificAlign = reader.ReadLineBoolean();
            this.ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            this.ConceptSortAttribute = reader.ReadLineInt32();

            this.CBCDesignParams.Load(reader, projectConversion, dependencies);
            this.CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.ConstantSumSettings.Load(reader, projectConversion, dependencies);
            this.ShelfFacingDisplaySettings.Load(reader, projectConversion, dependencies);
            this.NoneOptionSettings.Load(reader, projectConversion, dependencies);
            this.CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);
            this.AttManager.Load(reader, projectConversion, dependencies);

            IList<(int, int)> invalidRules;
            this.AlternativeSpecificManager.Rules = AlternativeSpecificConversionHelper.CbcProhibitionsToAlternativeSpecificRules(
                this.AttManager.ProhibitionManager, this.AttManager.GetLevelCounts(), out invalidRules);

            this.MergedRowManager.Load(reader, projectConversion, dependencies);

            this.ExportFixedTasks = reader.ReadLineBoolean();
            this.ExportRandomTasks = reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            this.ImportFixedTasks = reader.ReadLineBoolean();
            this.ImportRandomTasks = reader.ReadLineBoolean();

            this.ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            this.TestDesignSettings.Load(reader, projectConversion, dependencies);

            this.ExercisePS.Load(reader, projectConversion, dependencies);
            this.DesignSettingsPS.Load(reader, projectConversion, dependencies);
            this.AttributesPS.Load(reader, projectConversion, dependencies);
            this.ProhibitionsPS.Load(reader, projectConversion, dependencies);
            this.MergedRowPS.Load(reader, projectConversion, dependencies);

            // Only the prohibition conversion note remains in version 7. The note about the visual
            // display changes is not added.
            foreach (var (attIndex1, attIndex2) in invalidRules)
            {
                projectConversion.AddConversionNote(String.Format(Version970InvalidAltSpec, attIndex1 + 1, attIndex2 + 1, this.Name));
            }
        }

        /// <summary>
        /// Version-8 layout. Alternative-specific rules are loaded directly instead of derived, so
        /// no conversion notes are added.
        /// </summary>
        private void Read8(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            this.Name = reader.ReadLine();
            this.ExerciseId = reader.ReadLine();

            this.UseDifferentialShelfFacing = reader.ReadLineBoolean();
            this.RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            this.FirstRandomAttribute = reader.ReadLineInt32();
            this.LastRandomAttribute = reader.ReadLineInt32();
            this.AlternativeSpecificAlign = reader.ReadLineBoolean();
            this.ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            this.ConceptSortAttribute = reader.ReadLineInt32();

            this.CBCDesignParams.Load(reader, projectConversion, dependencies);
            this.CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.ConstantSumSettings.Load(reader, projectConversion, dependencies);
            this.ShelfFacingDisplaySettings.Load(reader, projectConversion, dependencies);
            this.NoneOptionSettings.Load(reader, projectConversion, dependencies);
            this.CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);
            this.AttManager.Load(reader, projectConversion, dependencies);

            this.AlternativeSpecificManager.Load(reader, projectConversion, dependencies);
            this.MergedRowManager.Load(reader, projectConversion, dependencies);

            this.ExportFixedTasks = reader.ReadLineBoolean();
            this.ExportRandomTasks = reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            this.ImportFixedTasks = reader.ReadLineBoolean();
            this.ImportRandomTasks = reader.ReadLineBoolean();

            this.ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            this.TestDesignSettings.Load(reader, projectConversion, dependencies);

            this.ExercisePS.Load(reader, projectConversion, dependencies);
            this.DesignSettingsPS.Load(reader, projectConversion, dependencies);
            this.AttributesPS.Load(reader, projectConversion, dependencies);
            this.ProhibitionsPS.Load(reader, projectConversion, dependencies);
            this.MergedRowPS.Load(reader, projectConversion, dependencies);
        }

        /// <summary>
        /// Current layout. It mirrors Save field for field and has no discarded boolean among the
        /// task flags.
        /// </summary>
        private void Read9(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            this.Name = reader.ReadLine();
            this.ExerciseId = reader.ReadLine();

            this.UseDifferentialShelfFacing = reader.ReadLineBoolean();
            this.RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
            this.FirstRandomAttribute = reader.ReadLineInt32();
            this.LastRandomAttribute = reader.ReadLineInt32();
            this.AlternativeSpecificAlign = reader.ReadLineBoolean();
            this.ConceptSort = (CbcConceptSortingMethod)reader.ReadLineInt32();
            this.ConceptSortAttribute = reader.ReadLineInt32();

            this.CBCDesignParams.Load(reader, projectConversion, dependencies);
            this.CBCTaskTemplate.Load(reader, projectConversion, dependencies);
            this.ConstantSumSettings.Load(reader, projectConversion, dependencies);
            this.ShelfFacingDisplaySettings.Load(reader, projectConversion, dependencies);
            this.NoneOptionSettings.Load(reader, projectConversion, dependencies);
            this.CbcFixedTaskDesignManager.Load(reader, projectConversion, dependencies);
            this.AttManager.Load(reader, projectConversion, dependencies);

            this.AlternativeSpecificManager.Load(reader, projectConversion, dependencies);
            this.MergedRowManager.Load(reader, projectConversion, dependencies);

            this.ExportFixedTasks = reader.ReadLineBoolean();
            this.ExportRandomTasks = reader.ReadLineBoolean();
            this.ImportFixedTasks = reader.ReadLineBoolean();
            this.ImportRandomTasks = reader.ReadLineBoolean();

            this.ResponseType = CbcChoiceTaskResponseTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());

            this.TestDesignSettings.Load(reader, projectConversion, dependencies);

            this.ExercisePS.Load(reader, projectConversion, dependencies);
            this.DesignSettingsPS.Load(reader, projectConversion, dependencies);
            this.AttributesPS.Load(reader, projectConversion, dependencies);
            this.ProhibitionsPS.Load(reader, projectConversion, dependencies);
            this.MergedRowPS.Load(reader, projectConversion, dependencies);
        }

        /// <summary>
        /// Copies legacy layout values into the task template. Each value is applied only when it
        /// is not null, so older versions that lack a field keep the template's loaded or default
        /// value.
        /// </summary>
        private void SetCbcTaskTemplateProperties(bool conceptSpacing = false, string conceptSpacingValue = null, bool rowSpacing = false, string rowSpacingValue = null, string cellPadding = null, string questWidth = null, string taskWidth = null, string columnsPerTask = null, string color1 = null, string color2 = null, string levelBorder = null, string conceptBorder = null)
        {
            // Row spacing is set only when the flag is on and a value was read. Version 3 passes
            // the flag without a value, so nothing changes for it.
            if (rowSpacing && rowSpacingValue != null)
                CBCTaskTemplate.SpaceBetweenRows = rowSpacingValue;

            if (cellPadding != null)
                CBCTaskTemplate.CellPadding = cellPadding;

            if (questWidth != null)
                CBCTaskTemplate.QuestionWidth = questWidth;

            if (taskWidth != null)
                CBCTaskTemplate.TaskWidth = taskWidth;

            if (columnsPerTask != null)
                CBCTaskTemplate.MaxConceptsPerRow = columnsPerTask;

            // Both colours are stored even when empty. Alternating backgrounds are turned on if at
            // least one colour is not empty, and this method never turns them off.
            bool useAlternatingColors = false;
            if (color1 != null)
            {
                CBCTaskTemplate.AlternatingColor1 = color1;
                if (color1 != "")
                    useAlternatingColors = true;
            }
            if (color2 != null)
            {
                CBCTaskTemplate.AlternatingColor2 = color2;
                if (color2 != "")
                    useAlternatingColors = true;
            }
            if (useAlternatingColors)
                CBCTaskTemplate.UseAlternatingBackgroundColors = true;

            if (conceptBorder != null)
                CBCTaskTemplate.ConceptBorder = conceptBorder;

            if (levelBorder != null)
                CBCTaskTemplate.LevelBorder = levelBorder;
        }
		#endregion
	}
}
