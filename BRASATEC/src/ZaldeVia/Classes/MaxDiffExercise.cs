/*
 * Models one MaxDiff exercise in a survey project, including its on-screen text, layout strings,
 * item list, design parameters, print settings and export settings. The exercise's tasks are
 * ordinary questions named with the exercise name plus "_" and a number, so most methods find them
 * by asking the project's question manager for that prefix. Any change that would alter the
 * design, such as the task count, design parameters, list items or list order, first goes through
 * AllowInvalidateDesignFile, which can delete the design file and related data. GetQstObject turns
 * the exercise into a nested QstItemDictionary for the survey engine, and ProcessMessage keeps the
 * exercise in step with list and question events broadcast by the project. Load and Save stream
 * the fields in one fixed order, with a parser for each file version from 1 to 5.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.MaxDiff.Design.Abstractions;
using BRASATEC.Files.Readers.MaxDiff.Design.Binary;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.Core.Classes.Extensions;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Most behaviour depends on three pieces of state: the LighthouseProject from the base class,
    /// ListName, which ties the exercise to a list, and DesignParams, whose prohibitions hold
    /// zero-based item indexes into that list and whose DesignId is part of the design file name.
    /// Event handlers and the verification, printing and export methods all read these values, so
    /// changing how one is stored affects all of them.
    /// </summary>
    public class MaxDiffExercise : ExerciseBase,
        ICloneable<MaxDiffExercise>,
        ICloneable,
        ISupportExerciseDesignFiles,
        IPrintSurvey,
        IManageExportSymbols,
        IDataOwner,
        IPersistProjectData,
        IStudyNode
    {
        #region Members

        /// <summary>
        /// Load stores the loaded ExerciseId in the project conversion cache under this key.
        /// </summary>
        public const string KeyLastMaxDiffExerciseId = "LatestMaxDiffExerciseId";
        public const string KeyMaxDiffNumberOfItems = "MaxDiffNumberOfItems";
        /// <summary>
        /// Save writes this number as the first line. Load reads that line and picks a parser by
        /// it, so a value with no matching case in Load makes the saved project unreadable, and
        /// Load throws InvalidFileVersionException.
        /// </summary>
        private const int CurrentFileVersion = 5;

        // ===================================================================
        // Public Properties
        // ===================================================================
        public FormattedText Header1Text { get; set; }
        /// <summary>
        /// Header and footer texts go to the engine through GetQstObjectTextFormat, and StudyVerify
        /// checks their embedded script.
        /// </summary>
        public FormattedText Header2Text { get; set; }
        public FormattedText FooterText { get; set; }
        public FormattedText BestText { get; set; }
        public FormattedText WorstText { get; set; }
        public FormattedText ItemsHeaderText { get; set; }
        /// <summary>
        /// Saved and sent to the engine as its integer value, so the enum's numeric values are part
        /// of the file and engine formats.
        /// </summary>
        public MaxDiffLayoutStyle MaxDiffStyle { get; set; }
        /// <summary>
        /// GetQstObject adds "best_only" only for BestOnly. StudyVerify skips the worst text unless
        /// this is BestAndWorst. Load and Save convert the value through its legacy index, not its
        /// enum number.
        /// </summary>
        public MaxDiffIncludedResponses MaxDiffResponseType { get; set; }
        /// <summary>
        /// The colour and size strings use "" for "not set". GetQstObject leaves the empty width,
        /// border and padding values out of the engine dictionary. The colours are passed on even
        /// when empty.
        /// </summary>
        public string AltColor1 { get; set; }
        public string AltColor2 { get; set; }
        public string BestBGColor { get; set; }
        public string WorstBGColor { get; set; }
        public string QuestWidth { get; set; }
        public string ItemsColWidth { get; set; }
        public string TaskBorder { get; set; }
        public string TaskWidth { get; set; }
        public string CellPadding { get; set; }
        /// <summary>
        /// ElementAlignment.DEFAULT means "not set", and GetQstObject sends "task_align" only for
        /// other values.
        /// </summary>
        public ElementAlignment TaskAlign { get; set; }
        public override int AttributeCount => -1;
        public FormattedText ItemFormat { get; set; }
        /// <summary>
        /// Name of the list whose items the exercise shows. Event handlers match it against list
        /// names ignoring case, but the lookups in StudyVerify, PrintToFile, IsLicenseExceeded and
        /// UsesOnTheFlyDesign use an exact, case-sensitive comparison. An empty value means no list
        /// is chosen.
        /// </summary>
        public string ListName { get; set; }
        /// <summary>
        /// Holds design settings and item prohibitions. Its DesignId is part of the design file
        /// name built by GetDesignFilePath, so a new ID points the exercise at a different file.
        /// </summary>
        public MaxDiffDesignParams DesignParams { get; set; }
        /// <summary>
        /// Four print settings back the four nodes of the print tree: the exercise node and its
        /// Design Settings, Items and Prohibitions children.
        /// </summary>
        public PrintSettings DesignSettingsPS { get; set; }
        public string ErrorText { get; set; }
        public PrintSettings ExercisePS { get; set; }
        public PrintSettings ItemsPS { get; set; }
        public PrintSettings ProhibitionsPS { get; set; }
        /// <summary>
        /// When true, GetQstObject adds the "dual_response_anchor" block and PrintToFile prints the
        /// anchored scaling text and responses.
        /// </summary>
        public bool UseIndirectScaling { get; set; }
        public FormattedText IndirectQuestionText { get; set; }
        /// <summary>
        /// Each entry pairs the numeric value sent to the engine with the response text.
        /// PrintToFile labels keys 1, 2 and 3 as All, Some and None and prints nothing for other
        /// keys.
        /// </summary>
        public List<KeyValuePair<int, string>> IndirectResponses { get; set; }
        public FormattedText ResponsesFormatting { get; set; }
        public MaxDiffDataExportSettings ExportSettings { get; set; }
        /// <summary>
        /// Cache for AttributeInfo. It stays null until the first read, and assigning AttributeInfo
        /// sets it back to null.
        /// </summary>
        private IAttributeModel _attributeModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets every property to a default. Load overwrites these values, but older file versions
        /// leave some defaults in place, so changing a default here also changes how old projects
        /// convert.
        /// </summary>
        public MaxDiffExercise(ILighthouseProject lighthouseProject)
            : base(lighthouseProject, ExerciseType.MaxDiff)
        {
            Header1Text = new FormattedText
            {
                Text =
                    "Please consider how important different features are when selecting a XXXXXXX to purchase.<br>" +
                    "Considering only these X features, which is the <u>Most Important</u> and which is the <u>Least Important</u>?"
            };
            // The text holds embedded script markers. StudyVerify checks it with VerifyScript and
            // GetQstObject converts it through the project's script manager.
            Header2Text = new FormattedText { Text = "([% MaxDiffCurrentSet() %] of [% MaxDiffTotalSets() %])" };
            FooterText = new FormattedText { Text = "Click the 'Next' button to continue..." };
            BestText = new FormattedText { Text = "Most<br>Important" };
            WorstText = new FormattedText { Text = "Least<br>Important" };
            ItemsHeaderText = new FormattedText();
            MaxDiffStyle = MaxDiffLayoutStyle.Split;
            // These empty strings mean "use the engine's default", and GetQstObject relies on that
            // when it leaves width, border and padding values out.
            AltColor1 = "";
            AltColor2 = "";
            BestBGColor = "";
            WorstBGColor = "";
            QuestWidth = "";
            ItemsColWidth = "";
            TaskBorder = "";
            TaskWidth = "";
            CellPadding = "";
            TaskAlign = ElementAlignment.DEFAULT;
            ItemFormat = new FormattedText();
            // No list is chosen yet. StudyVerify reports "A list must be specified" until one is
            // set.
            ListName = "";
            DesignParams = new MaxDiffDesignParams();
            MaxDiffResponseType = MaxDiffIncludedResponses.BestAndWorst;
            ErrorText = "";
            ExercisePS = new PrintSettings();
            DesignSettingsPS = new PrintSettings();
            ItemsPS = new PrintSettings();
            ProhibitionsPS = new PrintSettings();
            UseIndirectScaling = false;
            IndirectQuestionText = new FormattedText { Text = "Considering only the items above..." };
            // Keys 3, 2 and 1 go to the engine as the response values. Save writes the entries in
            // this order, and Load clears the list before it reads the saved entries.
            IndirectResponses = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(3, "None of these are important to me"),
                new KeyValuePair<int, string>(2, "Some of these are important to me"),
                new KeyValuePair<int, string>(1, "All of these are important to me")
            };
            ResponsesFormatting = new FormattedText { Text = "" };
            ExportSettings = new MaxDiffDataExportSettings();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines if this MaxDiff exercise uses the specified list name
        /// in its questions.
        /// </summary>
        /// <param name="listName">The list name.</param>
        /// <returns><c>true</c> if the specified list is used, otherwise <c>false</c>.</returns>
        public bool DependsOnList(string listName)
        {
            // A match on the exercise's own list or on that list's parent both count. Comparison
            // with the exercise's own list ignores case, but comparison with the parent's name is
            // case-sensitive.
            bool result = false;
            // An empty or null ListName never depends on any list, so no lookup is made.
            if (!String.IsNullOrEmpty(ListName))
            {
                // The exercise's own list matches ignoring case, so "Brands" and "brands" both
                // match here.
                if (String.Compare(listName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result = true;
                }
                else
                {
                    // If the exercise's list has a parent list, a change to that parent also
                    // affects this exercise. The parent lookup starts from the exercise's own
                    // ListName, not from the name passed in.
                    PredefinedList parentList = LighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
                    if (parentList != null)
                    {
                        if (parentList.Name == listName)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Any difference in design parameters invalidates the design file. With no design file on
        /// disk this always returns true.
        /// </summary>
        public bool AllowSetDesignParams(MaxDiffDesignParams designParams)
        {
            // Identical parameters never trigger the design-file prompt, so re-applying unchanged
            // settings is always allowed.
            if (!DesignParams.Equals(designParams))
            {
                // A declined prompt keeps the current parameters and returns false. When there is
                // no design file, AllowInvalidateDesignFile returns true without asking.
                if (!AllowInvalidateDesignFile())
                {
                    return false;
                }
            }
            return true;
        }

        public bool AllowSetNumQuestions(int newNumQuestions)
        {
            // The tasks are the questions named "<exercise name>_". Changing how many there are
            // invalidates the design file, so the user is asked first. Returns false when they
            // decline.
            if (LighthouseProject.QuestionManager.CountQuestionsWithPrefix(Name + "_") != newNumQuestions)
            {
                if (!AllowInvalidateDesignFile())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Counts the tasks through the question manager using the prefix Name + "_". StudyVerify,
        /// PrintToFile and the non-stub branch of GetQstObject use this count as the number of
        /// sets.
        /// </summary>
        public int GetNumQuestions()
        {
            return LighthouseProject.QuestionManager.CountQuestionsWithPrefix(Name + "_");
        }

        /// <summary>
        /// Adds or removes tasks so the count equals numQuestions. New tasks go right after the
        /// highest-numbered existing task. When there are none, they go at preferredInsertIndex.
        /// </summary>
        public void SetQuestions(int numQuestions, int preferredInsertIndex)
        {
            // When numQuestions equals the current count, neither branch runs and the
            // questionnaire is left unchanged.
            int numMaxDiffQuestions = LighthouseProject.QuestionManager.CountQuestionsWithPrefix(Name + "_");
            if (numQuestions > numMaxDiffQuestions)
            {
                // A value of 0 from GetMaxQuestionNumWithPrefix means there are no numbered tasks,
                // and insertion starts at preferredInsertIndex.
                int maxDiffId = LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(Name + "_");
                // maxDiffId is the highest existing suffix. It is incremented below, so new tasks
                // continue the numbering, for example after "_4" come "_5", "_6" and so on.
                int idxInsert = maxDiffId > 0 ? LighthouseProject.QuestionManager.IndexOf<IQuestion>(q => q.Name == String.Format("{0}_{1}", Name, maxDiffId)) + 1 : preferredInsertIndex;

                int todo = numQuestions - numMaxDiffQuestions;
                maxDiffId++;
                for (int j = 0; j < todo; j++)
                {
                    // Each task must start on its own page, so a page break goes in front unless
                    // the previous entry already is one or the task is at the very top.
                    if (idxInsert != 0 && LighthouseProject.QuestionManager[idxInsert - 1].QuestionType != QuestionType.PageBreak)
                    {
                        // need to insert a page break
                        string pbName, pbLabel;
                        // AddUnique registers a new question name based on "PageBreak" and returns
                        // its label, which becomes the page break's Name so names stay unique in
                        // the project.
                        LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out pbName, out pbLabel, false);
                        PageBreak newPB = new PageBreak { Name = pbLabel };
                        // idxInsert moves past the new page break so the task is placed after it
                        // and not in front of it.
                        LighthouseProject.QuestionManager.Insert(idxInsert, newPB);
                        idxInsert++;
                    }

                    // The task number is maxDiffId + j. The names must keep the "<exercise
                    // name>_<number>" form, because counting, deletion and renaming all find tasks
                    // by that prefix.
                    MaxDiffQuestion newMD = new MaxDiffQuestion
                    {
                        Name = String.Format("{0}_{1}", Name, maxDiffId + j),
                        QuestionType = QuestionType.MaxDiff
                    };
                    // Each insert shifts the following questions down by one, so idxInsert always
                    // points just past the last inserted entry.
                    LighthouseProject.QuestionManager.Insert(idxInsert, newMD);
                    idxInsert++;
                }

                // This closes the last page after the tasks so the following question does not
                // share their page.
                if (idxInsert < LighthouseProject.QuestionManager.Count && LighthouseProject.QuestionManager[idxInsert].QuestionType != QuestionType.PageBreak)
                {
                    // need to insert a page break
                    string pbName, pbLabel;
                    LighthouseProject.NameManager.AddUnique("PageBreak", NameType.Question, out pbName, out pbLabel, false);
                    PageBreak newPB = new PageBreak { Name = pbLabel };
                    LighthouseProject.QuestionManager.Insert(idxInsert, newPB);
                }
            }
            else if (numQuestions < numMaxDiffQuestions)
            {
                // Tasks are removed from the highest number down. Each removal goes through a
                // deletion event, so the count is read again after every event. If a handler
                // refuses, the count never drops and the loop keeps going.
                while (LighthouseProject.QuestionManager.CountQuestionsWithPrefix(Name + "_") > numQuestions)
                {
                    // The highest-numbered task is removed first. For tasks "MD_1" to "MD_5" and
                    // numQuestions 3, "MD_5" and then "MD_4" are requested.
                    string qName = String.Format("{0}_{1}", Name, LighthouseProject.QuestionManager.GetMaxQuestionNumWithPrefix(Name + "_"));
                    List<(string Name, QuestionType QType)> qnames = new List<(string Name, QuestionType QType)> { (qName, QuestionType.MaxDiff) };

                    // The deletion is asked for through a broadcast event instead of by editing
                    // the question manager directly, so the handlers in the project do the removal
                    // and clean up empty pages. The null argument passes no shared objects.
                    LighthouseProject.BroadcastMessage(
                        new QuestionsDeletionRequestedEvent
                        {
                            Questions = qnames,
                            RemoveEmptyPages = true
                        },
                        null);
                }
            }
        }
        #endregion

        #region ISupportQstItem Implementation

        /// <summary>
        /// A new AttributeManager is built on every read from the cached AttributeInfo, so changes
        /// made to a returned instance are not kept.
        /// </summary>
        public override AttributeManager AttManager => CreateAttributeManager();

        protected override bool SupportsConditionalPrice { get; }

        /// <summary>
        /// Builds the analysis model that carries this exercise's ID and whether dual-response
        /// anchored scaling takes part in the analysis.
        /// </summary>
        public override IConjointAnalysisModel CreateAnalysisModel()
        {
            MaxDiffExerciseAnalysisModel analysisModel = new MaxDiffExerciseAnalysisModel(LighthouseProject)
            {
                ExerciseId = ExerciseId,
                UseIndirectInAnalysis = UseIndirectScaling
            };
            // Any response type other than BestOnly is analysed as best-and-worst.
            MaxDiffIncludedResponses includedResponses = MaxDiffResponseType == MaxDiffIncludedResponses.BestOnly
                ? MaxDiffIncludedResponses.BestOnly
                : MaxDiffIncludedResponses.BestAndWorst;
            // HB, latent class and logit settings all receive the same response setting, so the
            // three methods analyse the same choices.
            analysisModel.HbSettings.IncludedResponses = includedResponses;
            analysisModel.LatentClassSettings.IncludedResponses = includedResponses;
            analysisModel.LogitSettings.IncludedResponses = includedResponses;
            return analysisModel;
        }

        /// <summary>
        /// Builds the engine dictionary in a fixed key order. It starts with the design source,
        /// either on-the-fly parameters or a design file, then adds the list, layout, set count,
        /// optional formatting, headers and the optional dual-response block.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            // The root dictionary is named "MaxDiff". Every exercise-specific setting goes under
            // it, starting with the exercise ID.
            QstItemDictionary dict = new QstItemDictionary("MaxDiff", true)
            {
                { "exercise_id", new QstString(ExerciseId) }
            };

            // Only an exercise whose list is constructed and set to on-the-fly generation gets
            // "create_design". Every other exercise refers to a design file by ID and size.
            if (UsesOnTheFlyDesign())
            {
                // on-the-fly generation
                QstItemDictionary qsiDesign = new QstItemDictionary("", true)
                {
                    { "items_per_set", new QstInteger(DesignParams.NumItemsPerSet) },
                    { "item_order", new QstInteger(DesignParams.ItemOrder == global::LighthouseStudio.Core.Classes.MaxDiff.MaxDiffDesignItemOrder.ListOrder ? 1 : 2) },
                    { "iteration_count", new QstInteger(50) },
                    { "max_times_each_item", new QstInteger(DesignParams.MaxAppearances) },
                    { "permit_indeterminate", new QstInteger(DesignParams.AllowLackingConnectivity ? 1 : 0) },
                    { "max_design_time", new QstInteger(2) },
                    { "allow_early_breakout", new QstInteger(1) }
                };

                // Prohibitions are stored as numbered pairs of item indexes, read out one at a
                // time through GetProhibition.
                MaxDiffDesignProhibitionList prohibitions = DesignParams.Prohibitions;
                if (prohibitions.Count > 0)
                {
                    // Keys are item numbers, and the sets hold the items each key may not be shown
                    // with.
                    IDictionary<int, ISet<int>> itemProhibitions = new Dictionary<int, ISet<int>>();
                    for (int i = 0; i < prohibitions.Count; i++)
                    {
                        prohibitions.GetProhibition(i, out int item1, out int item2);
                        // The survey engine numbers items from 1, while the prohibition list
                        // stores them from 0. For example, stored pair (0, 4) is sent as items 1
                        // and 5.
                        item1++; // change to Perl indexing
                        item2++; // change to Perl indexing
                        // Prohibitions are made symmetric, so each item lists every item it may
                        // not appear with. The pair (0, 4) yields "1" -> {5} and "5" -> {1}. The
                        // sets drop duplicate pairs.
                        if (itemProhibitions.TryGetValue(item1, out ISet<int> prohibitedItems))
                        {
                            prohibitedItems.Add(item2);
                        }
                        else
                        {
                            itemProhibitions.Add(item1, new HashSet<int> { item2 });
                        }
                        if (itemProhibitions.TryGetValue(item2, out prohibitedItems))
                        {
                            prohibitedItems.Add(item1);
                        }
                        else
                        {
                            itemProhibitions.Add(item2, new HashSet<int> { item1 });
                        }
                    }
                    // The engine receives item numbers as string keys, for example "5", each
                    // mapped to a list of integers.
                    QstItemDictionary qsiProhibitions = new QstItemDictionary("", false);
                    foreach (var kvp in itemProhibitions)
                    {
                        QstItemList qsiItems = new QstItemList();
                        foreach (var prohibitedItem in kvp.Value)
                        {
                            qsiItems.Add(new QstInteger(prohibitedItem));
                        }
                        qsiProhibitions.Add(kvp.Key.ToString(), qsiItems);
                    }
                    // The "prohibitions" key is added only when there is at least one prohibition,
                    // so an exercise without prohibitions sends none.
                    qsiDesign.Add("prohibitions", qsiProhibitions);
                }

                dict.Add("create_design", qsiDesign);

                // Skip To: Last Question In Group
                string skipto = "";
                // skip_to stays empty when the exercise has no tasks or nothing follows the last
                // task.
                int idxLastQInGroup = lighthouseProject.QuestionManager.GetLastIdxWithPrefix(Name + "_");
                // GetLastIdxWithPrefix returns -1 when the exercise has no tasks in the
                // questionnaire.
                if (idxLastQInGroup > -1)
                {
                    // GetNextQuestionIdx returns -1 when nothing follows the last task, and
                    // skip_to then stays empty.
                    int idxNext = lighthouseProject.QuestionManager.GetNextQuestionIdx(idxLastQInGroup);
                    if (idxNext > -1)
                    {
                        // The question after the last MaxDiff question...
                        skipto = lighthouseProject.QuestionManager[idxNext].Name;

                        // The skip target only changes when the last task sits in a randomized
                        // block set. If the following question falls outside that task's block,
                        // "-2" is sent in place of a question name.
                        if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(idxLastQInGroup) != -1)
                        {
                            if (!lighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(idxLastQInGroup, idxNext))
                            {
                                // Questions are not in the same block!
                                skipto = "-2";
                            }
                        }
                    }
                }
                // skip_to is always added in the on-the-fly branch, even when it is empty.
                dict.Add("skip_to", new QstString(skipto));
            }
            else
            {
                // using a design file
                dict.Add("design_id", new QstString(DesignParams.DesignId.ToString()));

                // Stub projects never read the design file, so design_bytes is 0 for them. It is
                // also 0 when the file does not exist. Convert.ToInt32 throws on files of 2 GB or
                // more.
                int fileSize = 0;
                // Stub projects skip the file-system check completely.
                if (lighthouseProject.StudyMode != ProjectMode.Stub)
                {
                    // The current project folder is used here, not the original one.
                    string designPath = GetDesignFilePath(getOriginal: false);
                    if (File.Exists(designPath))
                    {
                        fileSize = Convert.ToInt32(new FileInfo(designPath).Length);
                    }
                }
                dict.Add("design_bytes", new QstInteger(fileSize));
            }

            // The list name is sent exactly as stored, with no check that the list exists.
            // StudyVerify reports a missing list.
            dict.Add("list_name", new QstString(ListName));

            // The layout is sent as the enum's integer value.
            dict.Add("layout", new QstInteger((int)MaxDiffStyle));

            // Stub projects count sets from the task names, because the design of a stub study is
            // not read from disk.
            if (lighthouseProject.StudyMode == ProjectMode.Stub)
            {
                // In stub mode the set count is the highest numeric suffix among questions named
                // with the exercise prefix, not a count of them. For tasks "MD_1" and "MD_3" it
                // gives 3. A suffix that does not parse counts as 0, and no match gives 0.
                int maxDiffCount;
                try
                {
                    maxDiffCount = LighthouseProject.QuestionManager
                        .Where(q => q.Name.StartsWith(Name + "_"))
                        .Select(q => q.Name.Replace(Name + "_", string.Empty))
                        .Select(q => int.TryParse(q, out var setNumber) ? setNumber : 0)
                        .DefaultIfEmpty(0)
                        .Max();
                    // The set count is added inside the try, so a failure while counting stops the
                    // whole dictionary build with the general exception below.
                    dict.Add("total_sets", new QstInteger(maxDiffCount));
                }
                catch
                {
                    // Any failure here is replaced by a general exception, and the original
                    // exception is not kept as the inner exception.
                    throw new Exception("There was an error trying to get the MaxDiff tasks from the survey.");
                }
            }
            else
            {
                // Outside stub mode the set count is the number of tasks, not their highest
                // suffix. Tasks "MD_1" and "MD_3" give 2 here but 3 in stub mode.
                dict.Add("total_sets", new QstInteger(GetNumQuestions()));
            }

            // These formatting values should only be added if they are not set to their default values.
            if (QuestWidth != "")
            {
                dict.Add("quest_width", new QstString(QuestWidth));
            }
            if (ItemsColWidth != "")
            {
                dict.Add("label_width", new QstString(ItemsColWidth));
            }
            if (TaskWidth != "")
            {
                dict.Add("task_width", new QstString(TaskWidth));
            }
            if (TaskAlign != ElementAlignment.DEFAULT)
            {
                // The alignment goes to the engine as its description in lower case.
                dict.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
            }
            if (TaskBorder != "")
            {
                dict.Add("border", new QstString(TaskBorder));
            }
            if (CellPadding != "")
            {
                dict.Add("cellpadding", new QstString(CellPadding));
            }

            // The colour entries are always added, unlike the width and border values above, so
            // the colour helpers receive empty strings when no colour is set.
            dict.Add("alt_colors", QstItemExtensions.GetNewAltColors(AltColor1, AltColor2));
            dict.Add("best_bgcolor", QstItemExtensions.GetNewColor(BestBGColor));
            dict.Add("worst_bgcolor", QstItemExtensions.GetNewColor(WorstBGColor));

            if (ErrorText != "")
            {
                // The error text is converted from embedded script into the engine's script form
                // with the authoring symbol table and configuration. It is sent only when set.
                dict.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // Only BestOnly adds a key. With BestAndWorst, or any other value, "best_only" is
            // absent and the engine gets no response-type key.
            switch (MaxDiffResponseType)
            {
                case MaxDiffIncludedResponses.BestAndWorst:
                    break;
                case MaxDiffIncludedResponses.BestOnly:
                    dict.Add("best_only", new QstInteger(1));
                    break;
            }

            // Each header goes through the project's script manager. items_format uses
            // GetQstObjectPostFormat, which takes no script manager.
            dict.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            dict.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            dict.Add("best_header", BestText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            dict.Add("worst_header", WorstText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            dict.Add("items_header", ItemsHeaderText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            dict.Add("items_format", ItemFormat.GetQstObjectPostFormat());
            dict.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            //Indirect Scaling
            if (UseIndirectScaling)
            {
                // The dual-response block is named "dual_response_anchor" and holds the question
                // text, the response formatting and the list of responses.
                QstItemDictionary qsiIndirect = new QstItemDictionary("dual_response_anchor", true)
                {
                    { "header_text", IndirectQuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager) },
                    { "response_formatting", ResponsesFormatting.GetQstObjectPostFormat() }
                };

                QstItemList qsiIndirectResponses = new QstItemList();
                foreach (KeyValuePair<int, string> kvp in IndirectResponses)
                {
                    // Each response is sent as a dictionary with its converted text and its
                    // numeric value. The order follows IndirectResponses.
                    qsiIndirectResponses.Add(new QstItemDictionary("", true)
                        {
                            { "text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(kvp.Value, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)) },
                            { "value", new QstInteger(kvp.Key) }
                        }
                    );
                }
                qsiIndirect.Add("response_items", qsiIndirectResponses);
                
                dict.Add("dual_response_anchor", qsiIndirect);
            }


            // Keys appear in the order they were added, and optional formatting keys are missing
            // when their values are not set.
            return dict;
        }

        /// <summary>
        /// Adds findings to errorQueryResults instead of throwing. The checks cover the demo design
        /// file, the embedded script in each text, the list and its parent, the license limit,
        /// constructed-list instructions, random blocks and loops.
        /// </summary>
        public void StudyVerify(ErrorQueryResultList errorQueryResults)
        {
            // Every message added here starts with this prefix, so the user can tell which
            // exercise it refers to.
            var errorPrefix = $"MaxDiff Exercise '{Name}' - ";

            // The demo-design warning only appears on licensed installations, and only when the
            // design file exists.
            var listLicensed = LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(LighthouseProject);
            if (listLicensed)
            {
                var designFilePath = GetDesignFilePath(getOriginal: false);
                if (File.Exists(designFilePath))
                {
                    // The design type is read from the binary design file. A Preview type means a
                    // demo design.
                    var designType = new MaxDiffDesignBinaryFileReader().GetDesignType(designFilePath);
                    if (designType == DesignGenerationType.Preview)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                            $"{errorPrefix}The design file was generated with a demo version of MaxDiff and should be regenerated."));
                    }
                }
            }

            //verify the script used
            errorQueryResults.AddRange(LighthouseProject.VerifyScript(Header1Text.Text, $"{errorPrefix}Header 1 - ", true));
            // Each text is checked as embedded script, and each finding is labelled with the part
            // of the exercise it came from.
            errorQueryResults.AddRange(LighthouseProject.VerifyScript(Header2Text.Text, $"{errorPrefix}Header 2 - ", true));
            errorQueryResults.AddRange(LighthouseProject.VerifyScript(FooterText.Text, $"{errorPrefix}Footer - ", true));
            errorQueryResults.AddRange(LighthouseProject.VerifyScript(BestText.Text, $"{errorPrefix}Best Text - ", true));
            // In BestOnly mode the worst text is never shown, so its script is not checked.
            if (MaxDiffResponseType == MaxDiffIncludedResponses.BestAndWorst)
            {
                errorQueryResults.AddRange(LighthouseProject.VerifyScript(WorstText.Text, $"{errorPrefix}Worst Text - ", true));
            }
            errorQueryResults.AddRange(LighthouseProject.VerifyScript(ItemsHeaderText.Text, $"{errorPrefix}Items Header Text - ", true));
            errorQueryResults.AddRange(LighthouseProject.VerifyScript(ErrorText, $"{errorPrefix}Error Text - ", true));
            var qListManager = LighthouseProject.ListManager;
            // A case-sensitive name lookup. A list whose name differs only in case counts as
            // missing and gives the "A list must be specified" error.
            var qList = qListManager.FirstOrDefault(x => x.Name == ListName);
            // The license and constructed-list checks run only when the list exists and has a
            // parent list.
            var checkConstructedList = true;
            if (qList != null)
            {
                var parentList = qListManager.GetParentListByNameOrDefault(qList.Name);
                // The list is checked for emptiness before its parent, so an empty constructed
                // list and an empty parent both get reported.
                errorQueryResults.AddRange(qList.CheckEmptyQuestionList(Name, qListManager));

                if (parentList == null)
                {
                    checkConstructedList = false;
                }
                else
                {
                    errorQueryResults.AddRange(parentList.CheckEmptyQuestionList(Name, qListManager));
                }
            }
            else
            {
                checkConstructedList = false;
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                    $"{errorPrefix}A list must be specified."));
            }

            // Only here are both qList and its parent known to exist, which the license check and
            // the cast below rely on.
            if (checkConstructedList)
            {
                // IsLicenseExceeded repeats the list lookup itself and returns the full message
                // with the exercise prefix.
                if (IsLicenseExceeded(out var errorMessage))
                {
                    var err = new ErrorQueryResult(ErrorQueryResultType.Error, errorMessage);
                    errorQueryResults.Add(err);
                }

                // Constructed-list scripts are verified only for on-the-fly designs, where the
                // engine builds the item set at run time.
                if (qList.ListType == QListType.Constructed)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                        $"{errorPrefix}This exercise uses a constructed list, an advanced feature that can lead to erroneous results if not used properly.  Please read the documentation and ensure you fully understand the analysis implications."));

                    // The cast matches the ListType checked above and gives access to the list's
                    // script.
                    var constructedList = (ConstructedList)qList;

                    if (DesignParams.GenerationType == MaxDiffDesignGenerationType.OnTheFly)
                    {
                        CalvaVelResult[] instrResults;
                        // The verifier may fill in the item count through the ref argument. It is
                        // not used after the call.
                        int? verifiedItemCount = null;
                        // The verifier receives the list name, the authoring symbol table and
                        // configuration, and a null last argument.
                        var maxDiffConstructedListVerifier = new MaxDiffConstructedListVerifier(
                            ListName,
                            LighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                            LighthouseProject.CalvaVelManager.AuthoringConfiguration,
                            null);
                        try
                        {
                            // Verify checks the constructed list's script and returns one result
                            // per finding.
                            instrResults = maxDiffConstructedListVerifier.Verify(constructedList.Script, out verifiedItemCount);
                            // Successful results are dropped. The remaining severities are
                            // converted to error query types and keep the verifier's message text.
                            errorQueryResults.AddRange(instrResults
                                .Where(r => r.Severity != CalvaVelResultStatus.Success)
                                .Select(
                                    r =>
                                        new ErrorQueryResult(r.Severity.ToErrorQueryResultType(),
                                            errorPrefix + r.Message)));
                        }
                        catch (CalvaVelException e)
                        {
                            errorQueryResults.Add(
                                new ErrorQueryResult(ErrorQueryResultType.Error,
                                    errorPrefix + "List Instructions - " + e.Message));
                        }
                        catch (AggregateException e) when (e.InnerExceptions.All(ex => ex is CalvaVelException))
                        {
                            errorQueryResults.AddRange(e.InnerExceptions.Select(ex =>
                                new ErrorQueryResult(ErrorQueryResultType.Error,
                                    errorPrefix + "List Instructions - " + ex.Message)));
                        }
                    }
                }
            }
            // The two local checks run last, after the list checks, and add to the same result
            // list.
            CheckPartiallyInRandomBlock();
            CheckQuestionsNotInLoop();

            void CheckPartiallyInRandomBlock()
            {
                // IsPrefixPartiallyInRandomBlock fills idxPartial only when it returns true.
                int idxPartial = 0;
                // idxPartial is zero-based, so the message adds 1 to name the randomized block set
                // as the user sees it.
                if (LighthouseProject.QuestionManager.IsPrefixPartiallyInRandomBlock($"{Name}_", ref idxPartial))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                        $"{errorPrefix}" +
                        $"{string.Format("The exercise is partially in a random block of Randomized Blocks Set {0}.  The entire exercise must be contained in a single block.", idxPartial + 1)}"));
                }
            }

            void CheckQuestionsNotInLoop()
            {
                // Every MaxDiff question in the project is checked, including those of other
                // exercises, and each result carries this exercise's prefix.
                var questions = LighthouseProject.QuestionManager.Where(t => t.QuestionType == QuestionType.MaxDiff);
                foreach (var question in questions)
                {
                    // The message template takes the question type and name through {0} and {1}.
                    if (!question.VerifyQuestionNotInLoop(LighthouseProject, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.",
                        out var errorQueryResult))
                    {
                        errorQueryResults.Add(new ErrorQueryResult(errorQueryResult.Type, $"{errorPrefix}{errorQueryResult.Message}"));
                    }
                }
            }
        }

        /// <summary>
        /// Checks the list size against the licensed number of MaxDiff items. Sample MaxDiff studies
        /// are not checked when the MaxDiff product is not licensed.
        /// </summary>
        public override bool IsLicenseExceeded(out string errorMessage)
        {
            // A sample MaxDiff study is exempt from the item limit unless the MaxDiff
            // product is licensed. In that exempt case errorMessage is null rather than empty.
            if (LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(Desktop.Licensing.LicenseManager.ProductCode.MaxDiff) ||
                !LighthouseProject.IsSampleMaxDiffStudy())
            {
                // The message starts as "" on this path and is replaced only when the limit is
                // exceeded or the list is missing.
                errorMessage = "";
                var errorPrefix = $"MaxDiff Exercise '{Name}' - ";

                // The limit is the general MaxDiff component of the license, read each time the
                // method runs.
                var licenseCount = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(
                    Desktop.Licensing.LicenseManager.ProductCode.MaxDiff,
                    Desktop.Licensing.LicenseManager.LicenseComponent.General);
                // This lookup finds the exercise's own list and is used only to choose the message
                // wording. The count itself comes from the parent list below.
                var exerciseList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == ListName);
                // The limit is checked against the parent list, so a constructed list counts every
                // item of the list it is built from.
                var qList = LighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
                if (qList == null)
                {
                    // A missing list is reported through errorMessage, but the method returns
                    // false, so callers that look only at the return value do not see it as an
                    // exceeded license.
                    errorMessage = $"{errorPrefix}The list (or parent list) that was associated with this MaxDiff exercise no longer exists.";
                    return false;
                }
                // The check is strict. With a limit of 30, a list of 30 items passes and 31 fails.
                if (qList.Count > licenseCount)
                {
                    // exerciseList is looked up with a case-sensitive name match and is not
                    // checked for null here.
                    var type = exerciseList.ListType;
                    switch (type)
                    {
                        case QListType.Predefined:
                            errorMessage = $"{errorPrefix}" +
                                           $"{string.Format("The number of items in the exercise ({0}) exceeds the licensed number of MaxDiff items ({1}).  Please reduce the number of items or contact Brightwave Analytics to upgrade the MaxDiff size.", qList.Count, licenseCount)}";
                            break;
                        case QListType.Constructed:
                            errorMessage = $"{errorPrefix}" +
                                           $"{string.Format("The number of parent list items in the exercise ({0}) exceeds the licensed number of MaxDiff items ({1}).  Please reduce the number of items or contact Brightwave Analytics to upgrade the MaxDiff size.", qList.Count, licenseCount)}";
                            break;
                    }

                    // A list type other than Predefined or Constructed also returns true here,
                    // with the message still "".
                    return true;
                }

                return false;
            }

            errorMessage = null;

            return false;
        }
        #endregion

        /// <summary>
        /// MaxDiff exercises pass this check for every analysis type, and strError is left
        /// unchanged.
        /// </summary>
        public override bool VerifyForAnalysis(AnalysisType analysisType, IConjointAnalysisModel oExerciseAna, ref string strError)
        {
            return true;
        }

        #region IAttributeDataSource Implementation

        /// <summary>
        /// Presents the list as one attribute with one level per item, which CreateAttributeManager
        /// and the analysis code read.
        /// </summary>
        public override IAttributeTable AttributeInfo
        {
            get
            {
                IAttributeModel GetAttributeModel()
                {
                    // The levels come from the parent list, so a constructed list gets every item
                    // of the list it is built from.
                    PredefinedList qList = LighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
                    // The single attribute is named after the exercise and has no rank order.
                    AttributeModel am = new AttributeModel
                    {
                        new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(Name, AttributeRankOrder.None, false)
                    };

                    // am.Count - 1 is the index of the only attribute, so it is coded part-worth.
                    am.AttributeCodingMethods[am.Count - 1] = AttributeCodingMethod.PartWorth;

                    // Level codes run from 1 in list order. For example, the third list item gets
                    // code 3.
                    for (int i = 0; i < qList.Count; i++)
                    {
                        // Level labels use each item's internal label or, if it has none, its
                        // display text.
                        am[0].Add(new AttributeLevel(qList[i].GetInternalLabelOrDisplayText(), i + 1));
                    }

                    return am;
                }

                // The attribute model is built once from the parent list and cached. Assigning any
                // value only clears the cache, so the next read rebuilds it.
                return _attributeModel ??= GetAttributeModel();
            }
            set
            {
                // The assigned value is ignored. Any assignment only clears the cache so the next
                // read rebuilds the model from the current list.
                _attributeModel = null;
            }
        }

        public override bool NoneParameter { get; set; }

        #endregion

        #region Message Event Handling

        /// <summary>
        /// The Id is the type name, so every MaxDiffExercise in a project reports the same Id.
        /// </summary>
        public override string Id => GetType().Name;

        /// <summary>
        /// Returning a response built with false vetoes the event. The final default response lets
        /// it go ahead. "Can" events ask for permission before a change, and the matching
        /// past-tense events update the exercise afterwards.
        /// </summary>
        public override MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> sharedObjects)
        {
            // Only the exercise whose type and ID match the event reacts. Other exercises let the
            // deletion go ahead.
            if (messageEvent is ExerciseCanDeleteEvent)
            {
                // Deleting the exercise first needs permission to drop the design file. After
                // that, only Cancel stops it; Yes and No both let the deletion go ahead.
                if (ExerciseType == ((ExerciseCanDeleteEvent)messageEvent).ExerciseType &&
                    ExerciseId == ((ExerciseCanDeleteEvent)messageEvent).ExerciseId)
                {
                    if (!AllowInvalidateDesignFile())
                    {
                        return new MessageEventResponse("Cannot remove MaxDiff questions without removing the design", this, false);
                    }

                    // Inform the user and return negative response so that the Exercise deletion is not performed...
                    string message = "MaxDiff questions should be removed by editing the exercise settings. " +
                                     "If you delete one question in an MaxDiff exercise you must delete the entire exercise. " +
                                     "Are you sure you want to continue and delete the exercise '" + Name + "'?";
                    // The reply is taken from a Yes/No/Cancel dialog shown with a warning icon.
                    var reply = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio",
                                                                                               UserInteractionOption.YesNoCancel, UserInteractionIcon.Exclamation);
                    if (reply == UserInteractionResult.Cancel)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }
            }
            else if (messageEvent is ExerciseDeletionRequestedEvent)
            {
                if (ExerciseType == ((ExerciseDeletionRequestedEvent)messageEvent).ExerciseType &&
                    ExerciseId == ((ExerciseDeletionRequestedEvent)messageEvent).ExerciseId)
                {
                    // Deleting the exercise removes all its tasks through SetQuestions, which
                    // broadcasts a deletion event for each task from the highest number down. The
                    // insert index is not used on that path.
                    SetQuestions(0, -1);
                }
            }
            else if (messageEvent is ListItemsCanAddEvent)
            {
                // Adding items to the exercise's list changes the design, so the design file
                // prompt must be accepted first. Other lists pass without a prompt.
                if (string.Compare(((ListItemsCanAddEvent)messageEvent).ListName, ListName, StringComparison.OrdinalIgnoreCase) == 0 &&
                    !AllowInvalidateDesignFile())
                {
                    return new MessageEventResponse("canceled", this, false);
                }
            }
            else if (messageEvent is ListItemsAddedEvent)
            {
                // The "Can" event has already asked for permission, so this event only updates the
                // design parameters.
                ListItemsAddedEvent addedEvent = (ListItemsAddedEvent)messageEvent;

                if (string.Compare(addedEvent.ListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Prohibitions keep item indexes, so they are shifted to match inserts in the
                    // exercise's list.
                    DesignParams.HandleAddItems(addedEvent.InsertIndex, addedEvent.InsertCount);
                }
            }
            else if (messageEvent is ListItemsCanDeleteEvent)
            {
                // Deleting list items needs two confirmations: the design-file prompt, and, when
                // prohibitions use the deleted items, a second prompt in which only Cancel stops
                // it.
                if (string.Compare(((ListItemsCanDeleteEvent)messageEvent).ListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!AllowInvalidateDesignFile())
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }

                    var prohibitions = DesignParams.Prohibitions;
                    if (prohibitions.Count > 0)
                    {
                        var deleteEvent = ((ListItemsCanDeleteEvent)messageEvent);
                        // HasProhibitedItems is applied to each item about to be deleted, and the
                        // prompt appears if any of them is used in a prohibition.
                        if (deleteEvent.Items.Any(prohibitions.HasProhibitedItems))
                        {
                            var message = String.Format("The MaxDiff exercise '{0}' contains prohibitions using one or more " +
                                                        "of the list members that are about to be deleted. The related prohibitions " +
                                                        "will also be deleted. Are you sure you want to delete the specified list members?", Name);
                            var reply = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio",
                                                                                                      UserInteractionOption.YesNoCancel, UserInteractionIcon.Exclamation);
                            if (reply == UserInteractionResult.Cancel)
                            {
                                return new MessageEventResponse("canceled", this, false);
                            }
                        }
                    }
                }
            }
            else if (messageEvent is ListItemsDeletedEvent)
            {
                // Prohibitions are updated only for the exercise's own list. The deleted items are
                // handed to DesignParams one at a time.
                ListItemsDeletedEvent deletedEvent = (ListItemsDeletedEvent)messageEvent;

                if (string.Compare(deletedEvent.ListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Deleting from the highest index down keeps the lower indexes valid while
                    // each removal shifts the items after it.
                    foreach (var item in deletedEvent.Items.OrderByDescending(x => x))
                    {
                        DesignParams.HandleDeleteItem(item);
                    }
                }
            }
            else if (messageEvent is ListItemsCanMoveEvent)
            {
                if (string.Compare(((ListItemsCanMoveEvent)messageEvent).ListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!AllowInvalidateDesignFile())
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }
            }
            else if (messageEvent is ListItemsMovedEvent)
            {
                // Moves only shift prohibition indexes. The design-file prompt was handled by
                // ListItemsCanMoveEvent.
                ListItemsMovedEvent movedEvent = (ListItemsMovedEvent)messageEvent;

                if (string.Compare(movedEvent.ListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (movedEvent.Direction == MoveDirection.Up)
                    {
                        // Items moving up are handled lowest index first, and items moving down
                        // highest first. This way a moved item never steps over one still waiting
                        // to move.
                        foreach (var item in movedEvent.Items.OrderBy(x => x))
                        {
                            // Each call moves the prohibitions of one item up by one position.
                            DesignParams.HandleMoveItemUp(item);
                        }
                    }
                    else if (movedEvent.Direction == MoveDirection.Down)
                    {
                        foreach (var item in movedEvent.Items.OrderByDescending(x => x))
                        {
                            DesignParams.HandleMoveItemDown(item);
                        }
                    }
                }
            }
            else if (messageEvent is ListNameChangedEvent)
            {
                // Renaming the exercise's list carries the new name over, so the exercise keeps
                // using the same list.
                if (String.Compare(((ListNameChangedEvent)messageEvent).OldListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ListName = ((ListNameChangedEvent)messageEvent).NewListName;
                }
            }
            else if (messageEvent is ListsCanDeleteEvent)
            {
                // The prompt text is gathered first, and the user is only asked when at least one
                // warning applies.
                MaxDiffDesignProhibitionList prohibitions = DesignParams.Prohibitions;
                var sb = new StringBuilder();
                // The exercise has something to say only when its own list is among those being
                // deleted.
                if (((ListsCanDeleteEvent)messageEvent).Items.Any(t => string.Compare(t, ListName, StringComparison.OrdinalIgnoreCase) == 0))
                {
                    if (prohibitions.Count > 0)
                    {
                        sb.Append("The MaxDiff exercise '" + Name + "' is using the list '" + ListName + "'. The exercise contains prohibitions that will also be deleted.  ");
                    }
                    // This check uses the original project folder's design path, while other
                    // checks here use the current folder.
                    if (File.Exists(GetDesignFilePath(getOriginal: true)))
                    {
                        sb.Append("Deleting the list '" + ListName + "' will invalidate the current Design File for the MaxDiff Exercise '" + Name +
                                  "'." + Environment.NewLine + Environment.NewLine +
                                  "- All Data collected with the existing Design will be Invalid." + Environment.NewLine +
                                  "- The Design File will be deleted.");
                    }
                }
                // When the exercise's list has neither prohibitions nor a design file, nothing is
                // added and no prompt is shown.
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine + Environment.NewLine + "Are you sure you want to delete the specified lists?");
                    var msg = sb.ToString();
                    var reply = LighthouseApplicationSingleton.Instance.DialogService.Present(msg, "Lighthouse Studio",
                                                                                              UserInteractionOption.YesNoCancel, UserInteractionIcon.Exclamation);
                    // Here only Yes lets the deletion go ahead. No and Cancel both veto it.
                    if (reply != UserInteractionResult.Yes)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }
            }
            else if (messageEvent is ListsDeletedEvent)
            {
                // It is assumed at this point that if the user confirmed the deletion of the list, that
                // the MaxDiff was allowed to delete the design file.  Additionally, the warning above
                // informed the user that the prohibitions would also be removed.
                if (((ListsDeletedEvent)messageEvent).Items.Any(listName => String.Compare(listName, ListName, StringComparison.OrdinalIgnoreCase) == 0))
                {
                    // The list is gone, so its prohibitions can no longer hold. A new design ID
                    // makes sure a fresh design file name is used.
                    DesignParams.Prohibitions.Clear();
                    ListName = ""; // force user to select a list for the exercise...
                    // A new design ID gives a new file name in GetDesignFilePath, so an existing
                    // design file for the old ID is no longer used.
                    DesignParams.NewDesignID();
                }
            }
            else if (messageEvent is QuestionRenamedEvent)
            {
                // The exercise name must match the old name exactly, while the task rename below
                // ignores case.
                if (Name == ((QuestionRenamedEvent)messageEvent).OldName)
                {
                    string oldName = ((QuestionRenamedEvent)messageEvent).OldName;
                    string newName = ((QuestionRenamedEvent)messageEvent).NewName;

                    // Update the Exercise Name
                    Name = newName;

                    // Change the name of the associated MaxDiff questions to match the exercise...
                    var qm = LighthouseProject.QuestionManager;
                    var prefix = oldName + "_";
                    for (int i = 0; i < qm.Count; i++)
                    {
                        // Questions with the old prefix are renamed ignoring case, so "md_1" also
                        // becomes "<new name>_1".
                        if (qm[i].Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                        {
                            // Only the part after the old prefix is kept. With old name "MD" and
                            // new name "MX", "MD_3" becomes "MX_3".
                            qm[i].Name = newName + "_" + qm[i].Name.Substring(prefix.Length);
                        }
                    }
                }
            }

            // Every event that is not vetoed above, including events of other types, gets the
            // default response.
            return new MessageEventResponse();
        }

        #endregion

        #region ICloneable Implementation

        public override void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // The preview copy shows no custom error text.
            ErrorText = string.Empty;
        }

        /// <summary>
        /// Copies every property into a new instance built for the same project. Texts, print
        /// settings, design parameters, export settings and the item format go through their own
        /// Clone.
        /// </summary>
        public MaxDiffExercise Clone()
        {
            // IndirectQuestionText and IndirectResponses are assigned by reference, so the clone
            // shares them with this instance.
            return new MaxDiffExercise(LighthouseProject)
            {
                ExerciseId = ExerciseId,
                Name = Name,
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                FooterText = FooterText.Clone(),
                BestText = BestText.Clone(),
                WorstText = WorstText.Clone(),
                ItemsHeaderText = ItemsHeaderText.Clone(),
                MaxDiffStyle = MaxDiffStyle,
                AltColor1 = AltColor1,
                AltColor2 = AltColor2,
                BestBGColor = BestBGColor,
                WorstBGColor = WorstBGColor,
                QuestWidth = QuestWidth,
                ItemsColWidth = ItemsColWidth,
                TaskBorder = TaskBorder,
                TaskWidth = TaskWidth,
                CellPadding = CellPadding,
                TaskAlign = TaskAlign,
                ItemFormat = ItemFormat.Clone(),
                ListName = ListName,
                DesignParams = DesignParams.Clone(),
                MaxDiffResponseType = MaxDiffResponseType,
                ErrorText = ErrorText,
                ExercisePS = ExercisePS.Clone(),
                DesignSettingsPS = DesignSettingsPS.Clone(),
                ItemsPS = ItemsPS.Clone(),
                ProhibitionsPS = ProhibitionsPS.Clone(),
                UseIndirectScaling = UseIndirectScaling,
                IndirectQuestionText = IndirectQuestionText,
                IndirectResponses = IndirectResponses,
                ResponsesFormatting = ResponsesFormatting.Clone(),
                ExportSettings = ExportSettings.Clone()
            };
        }

        /// <summary>
        /// The non-generic ICloneable.Clone returns the same copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region Design File Handling

        /// <summary>
        /// Returns true with no prompt when no design file exists. Otherwise the user is shown what
        /// will be removed. On confirmation the file, runs, simulations and paper-and-pencil files
        /// are deleted.
        /// </summary>
        public bool AllowInvalidateDesignFile()
        {
            // The design file is looked up in the current project folder. With no file there, the
            // method returns true without prompting and deletes nothing.
            string designFilePath = GetDesignFilePath(getOriginal: false);
            if (File.Exists(designFilePath))
            {
                //We always have these
                var fileChanges = new List<string> { "The design file will be deleted" };
                // The actions are collected first and run only after the user agrees, so
                // cancelling leaves every file and run in place.
                var actions = new List<Action> { () => File.Delete(designFilePath) };

                // Existing data is listed as a consequence but has no matching action, so data is
                // not deleted.
                if (LighthouseProject.DataManager.HasData)
                {
                    fileChanges.Add("Previously collected data will be unusable");
                }
                if (LighthouseProject.DataManager.HasRunsForExercise(Name))
                {
                    fileChanges.Add("Analysis runs for this exercise will be deleted");
                    // These async lambdas become async void Actions, so the deletion is not
                    // awaited and true can return before it finishes.
                    actions.Add(async () => await LighthouseProject.DataManager.DeleteRunsForExercise(Name).ConfigureAwait(false));
                }

                if (LighthouseProject.DataManager.HasMaxDiffSimulations(Name))
                {
                    fileChanges.Add("Searches or simulations related to this exercise will be deleted");
                    actions.Add(async () => await LighthouseProject.DataManager.DeleteSimulations(Name).ConfigureAwait(false));
                }

                // Paper-and-pencil files are deleted by a direct project call, without the async
                // data manager.
                if (LighthouseProject.PaperAndPencilFilesExist(Name))
                {
                    fileChanges.Add("Paper-and-Pencil files for this exercise will be deleted");
                    actions.Add(() => LighthouseProject.DeletePaperAndPencilFiles(Name));
                }

                // The prompt's wording depends on whether data has been collected. The list of
                // consequences is passed separately to the dialog.
                StringBuilder promptSB = new StringBuilder("Making this change will invalidate the current design file for the exercise '" + Name + "'.");
                if (LighthouseProject.DataManager.HasData)
                {
                    promptSB.Append(" You have already collected data using this design. We recommend that you NOT make this change.");
                }
                else
                {
                    promptSB.Append(" If you are currently fielding your survey we recommend that you NOT make this change.");
                }
                // fileChanges always holds at least the design-file entry at this point, so both
                // conditions here are true.
                if (fileChanges != null && fileChanges.Any())
                {
                    promptSB.Append(" If you continue, the following will happen:");
                }

                var continueAndDelete = "Would you like to continue";
                if (fileChanges != null && fileChanges.Any())
                {
                    continueAndDelete += " and delete the above items";
                }
                continueAndDelete += "?";

                // The view model carries the prompt text, the list of consequences and the closing
                // question. The window shows it modally.
                var deletePromptVM = new PromptDeleteDesignViewModel(promptSB.ToString(), fileChanges, continueAndDelete);
                var dialog = new PromptDeleteDesignWindow() { DataContext = deletePromptVM };
                // Show returns a nullable bool, and only an explicit true counts as agreement. A
                // dialog closed without a choice declines.
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true) == true)
                {
                    // The actions run in the order they were added, so the design file is deleted
                    // before runs, simulations and paper-and-pencil files.
                    foreach (var action in actions)
                    {
                        action();
                    }
                    return true;
                }

                return false;
            }

            // no change to the design
            return true;
        }

        /// <summary>
        /// The design file's name after the project label, e.g. "_MXD2_7.cgi".
        /// </summary>
        public string DesignFileNameSuffix => Path.GetFileName(GetDesignFilePath(false, string.Empty, string.Empty));

        /// <summary>
        /// A null folder or label is replaced by the project's value, but an empty string is kept.
        /// DesignFileNameSuffix passes empty strings to get just the file name part.
        /// </summary>
        public string GetDesignFilePath(bool getOriginal = false, string projectFolder = null, string projectLabel = null)
        {
            if (projectFolder == null)
            {
                projectFolder = LighthouseProject.GetProjectFolder(getOriginal);
            }
            if (projectLabel == null)
            {
                projectLabel = LighthouseProject.GetProjectLabel();
            }

            // A numeric exercise ID gets the "MXD" tag, for example label "P", ID "2" and design 7
            // give "P_MXD2_7.cgi". Any other ID is used as written.
            if (ExerciseId.IsInteger())
            {
                // IsInteger decides which name pattern is used. For label "Study", ID "3" and
                // design 12, this gives "Study_MXD3_12.cgi" in the project folder.
                return Path.Combine(projectFolder, String.Format("{0}_MXD{1}_{2}.cgi", projectLabel, ExerciseId, DesignParams.DesignId));
            }

            // For an ID such as "A", this gives "Study_A_12.cgi".
            return Path.Combine(projectFolder, String.Format("{0}_{1}_{2}.cgi", projectLabel, ExerciseId, DesignParams.DesignId));
        }

        #endregion

        #region Study Node and Visitor Implementation

        /// <summary>
        /// The exercise is a leaf in the study tree and has no child nodes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() => Enumerable.Empty<IStudyNode>();

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for MaxDiffExercise handles this node.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);

        #endregion

        #region IPrintSurvey Implementation

        /// <summary>
        /// Yields one exercise node with three children for the Text method and nothing for any
        /// other method. As an iterator, the nodes are built only when the sequence is enumerated.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            if (enumMethod == PrintSurveyMethod.Text)
            {
                // Each node is created from its print settings. The exercise node is named after
                // the exercise and the children get fixed names.
                CheckTreeViewNode node1 = ExercisePS.GetCheckTreeViewNode();
                node1.Name = Name;

                CheckTreeViewNode cNode = DesignSettingsPS.GetCheckTreeViewNode();
                cNode.Name = "Design Settings";
                node1.Children.Add(cNode);

                cNode = ItemsPS.GetCheckTreeViewNode();
                cNode.Name = "Items";
                node1.Children.Add(cNode);

                cNode = ProhibitionsPS.GetCheckTreeViewNode();
                cNode.Name = "Prohibitions";
                node1.Children.Add(cNode);

                yield return node1;
            }
        }

        /// <summary>
        /// Nodes are consumed in the order GetTreeViewNodes yields them: the exercise node, then
        /// Design Settings, Items and Prohibitions. Changing one order without the other mismatches
        /// the settings.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool result = false;
            if (enumMethod == PrintSurveyMethod.Text)
            {
                // The first node is removed from the shared list, so the next owner in the print
                // tree finds its own node at index 0.
                CheckTreeViewNode node1 = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                // The return value is true if any of the four print settings changed.
                result |= ExercisePS.SetCheckTreeViewNode(node1);

                // The children are consumed from the front in the same way, so each print setting
                // receives the node made from it.
                CheckTreeViewNode cNode = node1.Children[0];
                node1.Children.RemoveAt(0);
                result |= DesignSettingsPS.SetCheckTreeViewNode(cNode);

                cNode = node1.Children[0];
                node1.Children.RemoveAt(0);
                result |= ItemsPS.SetCheckTreeViewNode(cNode);

                cNode = node1.Children[0];
                node1.Children.RemoveAt(0);
                result |= ProhibitionsPS.SetCheckTreeViewNode(cNode);
            }
            return result;
        }

        /// <summary>
        /// Writes the exercise section of a printed survey. bForce prints it even when the exercise
        /// node is unchecked, while the three subsections still follow their own Checked flags.
        /// </summary>
        public void PrintToFile(
            IPrintToFile oFile,
            IDictionary<string, object> dependencies,
            bool bForce,
            ref Hashtable dictSettings)
        {
            if (ExercisePS.Checked || bForce)
            {
                oFile.Header2($"{Name} Exercise");

                // The list is looked up by exact name. A missing list prints "Undefined" in the
                // design and items sections.
                IQList qList = LighthouseProject.ListManager.FirstOrDefault(x => x.Name == ListName);
                if (DesignSettingsPS.Checked)
                {
                    oFile.Label2("Question Style");
                    switch (MaxDiffResponseType)
                    {
                        case MaxDiffIncludedResponses.BestAndWorst:
                            oFile.WriteLine("Best and Worst");
                            break;
                        case MaxDiffIncludedResponses.BestOnly:
                            oFile.WriteLine("Best Only");
                            break;
                    }

                    oFile.Label2("Number of Items");
                    if (qList == null)
                    {
                        oFile.ErrorText("Undefined");
                        oFile.WriteLine("");
                    }
                    else
                    {
                        // A predefined list reports its own count. Any other list type reports its
                        // parent list's count, or "Undefined" if it has none.
                        if (qList is PredefinedList asList)
                        {
                            oFile.WriteLine(asList.Count.ToString());
                        }
                        else
                        {
                            PredefinedList parentList = LighthouseProject.ListManager.GetParentListByNameOrDefault(qList.Name);
                            if (parentList == null)
                            {
                                oFile.ErrorText("Undefined");
                                oFile.WriteLine("");
                            }
                            else
                            {
                                oFile.WriteLine(parentList.Count.ToString());
                            }
                        }
                    }

                    oFile.Label2("Number of Items per Set (Question)");
                    oFile.WriteLine(DesignParams.NumItemsPerSet.ToString());

                    oFile.Label2("Number of Sets (Questions) per Respondent");
                    // The number of sets is the current task count from the questionnaire, not a
                    // stored setting.
                    oFile.WriteLine(GetNumQuestions().ToString());

                    oFile.Label2("Number of Versions");
                    oFile.WriteLine(DesignParams.NumVersions.ToString());

                    oFile.Label2("Number of Iterations");
                    oFile.WriteLine(DesignParams.NumIterations.ToString());

                    oFile.Label2("Design Seed");
                    oFile.WriteLine(DesignParams.DesignSeed.ToString());

                    oFile.Label2("Allow Individual Designs Lacking Connectivity");
                    oFile.WriteLine(DesignParams.AllowLackingConnectivity ? "YES" : "NO");

                    if (UseIndirectScaling)
                    {
                        oFile.Label2("Dual-Response Anchored Scaling Text");
                        oFile.WriteLine(IndirectQuestionText.Text);
                        oFile.WriteLine();

                        oFile.Label2("Dual-Response Anchored Scaling Responses");
                        // Responses print in list order, each labelled by its key.
                        foreach (KeyValuePair<int, string> kvp in IndirectResponses)
                        {
                            switch (kvp.Key)
                            {
                                case 1:
                                    oFile.WriteLine($"All Text: {kvp.Value}");
                                    break;
                                case 2:
                                    oFile.WriteLine($"Some Text: {kvp.Value}");
                                    break;
                                case 3:
                                    oFile.WriteLine($"None Text: {kvp.Value}");
                                    break;
                            }
                        }
                    }

                }
                if (ItemsPS.Checked)
                {
                    oFile.Label1("Items");
                    if (qList == null)
                    {
                        oFile.ErrorText("Undefined");
                        oFile.WriteLine("");
                    }
                    else
                    {
                        // This key is set only while the list prints itself and is removed
                        // afterwards. Add throws if the key is already present.
                        dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                        ((IPrintSurvey)qList).PrintToFile(oFile, dependencies, true, ref dictSettings);
                        dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
                    }
                }
                if (ProhibitionsPS.Checked)
                {
                    // The Prohibitions heading is printed only when at least one prohibition
                    // exists.
                    MaxDiffDesignProhibitionList prohibitions = DesignParams.Prohibitions;
                    if (prohibitions.Count > 0)
                    {
                        oFile.Label1("Prohibitions");
                        PredefinedList pList = null;
                        // pList stays null for a constructed or missing list, so the label lookup below
                        // only has items for ordinary lists; other items print with an empty label.
                        switch (qList?.ListType)
                        {
                            case QListType.Predefined:
                                pList = (PredefinedList)qList;
                                break;
                            case QListType.Constructed:
                                break;
                        }
                        for (int i = 0; i < prohibitions.Count; i++)
                        {
                            // Stored indexes are zero-based, so stored pair (0, 4) prints as items
                            // 1 and 5, each followed by its label when the list is predefined.
                            prohibitions.GetProhibition(i, out int item1, out int item2);
                            // Item numbers are printed from 1 to match the list the user sees.
                            oFile.WriteText((item1 + 1).ToString());
                            oFile.TabbedText(pList?[item1].GetInternalLabelOrDisplayText() ?? "");
                            oFile.WriteText((item2 + 1).ToString());
                            oFile.TabbedText(pList?[item2].GetInternalLabelOrDisplayText() ?? "");
                            oFile.WriteLine("");
                        }

                    }
                }
            }
        }

        #endregion // IPrintSurvey

        #region SII_IManageExportSymbols Implementation

        /// <summary>
        /// The exercise offers no friendly items or symbol names of its own. Its symbols come only
        /// from LoadUploadSymbols.
        /// </summary>
        public IEnumerable<string> FriendlyItems => Array.Empty<string>();

        public IEnumerable<string> AllSymbolNames => Array.Empty<string>();

        /// <summary>
        /// Builds all symbols at once and returns them as a list. Each symbol stores its own name
        /// in ToExportSymbolArgs, and its ToExportSymbols delegate receives that name back as
        /// values[0] when export runs.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(
            ILighthouseProject lighthouseProject,
            SymbolUsageContext symbolUse,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken)
        {
            // version
            var exerciseSymbols = new List<UploadSymbol>();
            // The version symbol is named "sys_MXDVersion_" plus the exercise name and is uploaded
            // as an integer.
            var s = new UploadSymbol
            {
                SymbolUse = symbolUse,
                Name = $"sys_MXDVersion_{Name}",
                UploadType = "int",
                Owner = this
            };
            // Progress is reported only if a progress sink was given, always with 0 as the value
            // and the symbol name in the text.
            progress?.Report(new ProgressUpdate(0, $"Loading upload symbols {s.Name}"));
            // The args array is handed back to the delegate as values, so values[0] below is this
            // symbol's name.
            s.ToExportSymbolArgs = new object[] { s.Name };
            // The delegate ignores the job's recode map and always returns one numeric export
            // symbol tagged with its own name.
            s.ToExportSymbols = (job, recodeMap, values) =>
            {
                string symbolName = (string)values[0];
                var e = new ExportSymbol
                {
                    Name = symbolName,
                    ExportType = ExportFieldType.Numeric,
                    VariableLabel = Name + " MaxDiff Version seen"
                };
                if (job.FixedWidths)
                {
                    // The width of the text "999" is 3 characters.
                    e.Width = 999.ToString().Length;
                }

                e.DataTags.Add(symbolName);
                return new List<ExportSymbol> { e };
            };
            exerciseSymbols.Add(s);

            // design_id
            s = new UploadSymbol
            {
                SymbolUse = symbolUse,
                Name = $"sys_MXDDesignID_{Name}",
                UploadType = "text",
                Owner = this
            };
            progress?.Report(new ProgressUpdate(0, $"Loading upload symbols {s.Name}"));
            s.ToExportSymbolArgs = new object[] { s.Name };
            s.ToExportSymbols = (job, recodeMap, values) =>
            {
                string symVername = (string)values[0];
                var e = new ExportSymbol
                {
                    Name = symVername,
                    ExportType = ExportFieldType.String,
                    VariableLabel = Name + " MaxDiff Design Id"
                };
                if (job.FixedWidths)
                {
                    // The fixed width is 24 characters plus the length of the "sys_MXDDesignID_"
                    // prefix, which gives 40.
                    e.Width = 24 + "sys_MXDDesignID_".Length;
                }

                e.DataTags.Add(symVername);
                return new List<ExportSymbol> { e };
            };
            exerciseSymbols.Add(s);

            // Design and design-info symbols exist only for on-the-fly designs, so file-based
            // exercises export just the version and design ID.
            if (UsesOnTheFlyDesign())
            {
                // design
                s = new UploadSymbol
                {
                    SymbolUse = symbolUse,
                    Name = $"sys_MaxDiff_{Name}_design",
                    UploadType = "text",
                    Owner = this
                };
                progress?.Report(new ProgressUpdate(0, $"Loading upload symbols {s.Name}"));
                s.ToExportSymbolArgs = new object[] { s.Name };
                s.ToExportSymbols = (job, recodeMap, values) =>
                {
                    string symVername = (string)values[0];
                    var e = new ExportSymbol
                    {
                        Name = symVername,
                        ExportType = ExportFieldType.String,
                        VariableLabel = Name + " MaxDiff On-the-fly Design"
                    };
                    if (job.FixedWidths)
                    {
                        // On-the-fly design fields get a fixed width of 999 characters when the
                        // job uses fixed widths.
                        e.Width = 999;
                    }
                    e.DataTags.Add(symVername);
                    return new List<ExportSymbol> { e };
                };
                exerciseSymbols.Add(s);

                // design_info
                s = new UploadSymbol
                {
                    SymbolUse = symbolUse,
                    Name = $"sys_MaxDiff_{Name}_design_info",
                    UploadType = "text",
                    Owner = this
                };
                progress?.Report(new ProgressUpdate(0, $"Loading upload symbols {s.Name}"));
                s.ToExportSymbolArgs = new object[] { s.Name };
                s.ToExportSymbols = (job, recodeMap, values) =>
                {
                    string symVername = (string)values[0];
                    var e = new ExportSymbol
                    {
                        Name = symVername,
                        ExportType = ExportFieldType.String,
                        VariableLabel = Name + " MaxDiff On-the-fly Design Info"
                    };
                    if (job.FixedWidths)
                    {
                        e.Width = 999;
                    }
                    e.DataTags.Add(symVername);
                    return new List<ExportSymbol> { e };
                };
                exerciseSymbols.Add(s);
            }

            // Two symbols are returned for design-file exercises and four for on-the-fly
            // exercises.
            return exerciseSymbols;
        }

        /// <summary>
        /// Gets the category that the symbol falls into.
        /// </summary>
        public DataCategory Category => DataCategory.MaxDiffSystem;

        /// <summary>
        /// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            // Any call throws NotSupportedException. Export goes through the upload symbols
            // instead.
            throw new NotSupportedException();
        }

        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            // Returns null, meaning no value labels are supplied for any export name.
            return null;
        }

        #endregion // SII_IManageExportSymbols

        #region Reading and Writing

        /// <summary>
        /// Reads the fields written by Save for the version found on the first line. Older versions
        /// leave the fields they do not contain at their constructor defaults.
        /// </summary>
        public void Load(
            TextStreamReader reader,
            IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            const int maxDiffExerciseFileVersion = 5;

            // The version line is read first, and the matching parser reads the rest of the
            // record.
            int fileVersion = reader.ReadLineInt32();
            // Older file versions load only when the user agrees to convert the project. Otherwise
            // loading is cancelled.
            if (fileVersion < maxDiffExerciseFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
            switch (fileVersion)
            {
                case 5:
                    parseFileVersion5();
                    break;
                case 4:
                    parseFileVersion4();
                    break;
                case 3:
                    parseFileVersion3();
                    break;
                case 2:
                    parseFileVersion2();
                    break;
                case 1:
                    parseFileVersion1();
                    break;
                default:
                    // A version above 5, or below 1, is rejected with the reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }

            void parseFileVersion5()
            {
                // Fields are read in exactly the order Save writes them, and each text or settings
                // object reads its own lines.
                Name = reader.ReadLine();
                ExerciseId = reader.ReadLine();
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                FooterText.Load(reader, projectConversion, dependencies);
                BestText.Load(reader, projectConversion, dependencies);
                WorstText.Load(reader, projectConversion, dependencies);
                ItemsHeaderText.Load(reader, projectConversion, dependencies);
                // The layout and alignment are stored as integers and cast back to their enums
                // without a range check.
                MaxDiffStyle = (MaxDiffLayoutStyle)reader.ReadLineInt32();
                AltColor1 = reader.ReadLine();
                AltColor2 = reader.ReadLine();
                BestBGColor = reader.ReadLine();
                WorstBGColor = reader.ReadLine();
                QuestWidth = reader.ReadLine();
                TaskWidth = reader.ReadLine();
                ItemsColWidth = reader.ReadLine();
                TaskBorder = reader.ReadLine();
                CellPadding = reader.ReadLine();
                TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                ItemFormat.Load(reader, projectConversion, dependencies);
                ListName = reader.ReadLine();
                // The conversion cache records this exercise's ID under the latest-exercise key.
                // Each later exercise that loads overwrites it.
                projectConversion.AddConversionCacheItem(KeyLastMaxDiffExerciseId, ExerciseId);
                DesignParams.Load(reader, projectConversion, dependencies);
                // The response type is stored as a legacy index and converted back with
                // FromLegacyIndex, the counterpart of ToLegacyIndex in Save.
                MaxDiffResponseType = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());
                ErrorText = reader.ReadLine();
                ExercisePS.Load(reader, projectConversion, dependencies);
                DesignSettingsPS.Load(reader, projectConversion, dependencies);
                ItemsPS.Load(reader, projectConversion, dependencies);
                ProhibitionsPS.Load(reader, projectConversion, dependencies);
                IndirectQuestionText.Load(reader, projectConversion, dependencies);
                // The list is cleared first so the three default responses from the constructor
                // are replaced, not added to.
                IndirectResponses.Clear();
                // The saved count tells how many value and text line pairs follow.
                int numResponses = reader.ReadLineInt32();
                for (int i = 0; i < numResponses; i++)
                {
                    // C# evaluates arguments left to right, so the value line is read before the
                    // text line, matching the write order in Save.
                    IndirectResponses.Add(new KeyValuePair<int, string>(reader.ReadLineInt32(), reader.ReadLine()));
                }
                // The flag comes after the responses in the file, even though it controls whether
                // they are used.
                UseIndirectScaling = reader.ReadLineBoolean();
                ResponsesFormatting.Load(reader, projectConversion, dependencies);
                // Export settings exist only from version 5 on.
                ExportSettings.Load(reader, projectConversion, dependencies);
            }

            // Version 4 is version 5 without the export settings, so those keep their defaults.
            void parseFileVersion4()
            {
                // Identical to version 5 up to the response formatting.
                Name = reader.ReadLine();
                ExerciseId = reader.ReadLine();
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                FooterText.Load(reader, projectConversion, dependencies);
                BestText.Load(reader, projectConversion, dependencies);
                WorstText.Load(reader, projectConversion, dependencies);
                ItemsHeaderText.Load(reader, projectConversion, dependencies);
                MaxDiffStyle = (MaxDiffLayoutStyle)reader.ReadLineInt32();
                AltColor1 = reader.ReadLine();
                AltColor2 = reader.ReadLine();
                BestBGColor = reader.ReadLine();
                WorstBGColor = reader.ReadLine();
                QuestWidth = reader.ReadLine();
                TaskWidth = reader.ReadLine();
                ItemsColWidth = reader.ReadLine();
                TaskBorder = reader.ReadLine();
                CellPadding = reader.ReadLine();
                TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                ItemFormat.Load(reader, projectConversion, dependencies);
                ListName = reader.ReadLine();
                projectConversion.AddConversionCacheItem(KeyLastMaxDiffExerciseId, ExerciseId);
                DesignParams.Load(reader, projectConversion, dependencies);
                MaxDiffResponseType = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());
                ErrorText = reader.ReadLine();
                ExercisePS.Load(reader, projectConversion, dependencies);
                DesignSettingsPS.Load(reader, projectConversion, dependencies);
                ItemsPS.Load(reader, projectConversion, dependencies);
                ProhibitionsPS.Load(reader, projectConversion, dependencies);
                IndirectQuestionText.Load(reader, projectConversion, dependencies);
                IndirectResponses.Clear();
                int numResponses = reader.ReadLineInt32();
                for (int i = 0; i < numResponses; i++)
                {
                    IndirectResponses.Add(new KeyValuePair<int, string>(reader.ReadLineInt32(), reader.ReadLine()));
                }
                UseIndirectScaling = reader.ReadLineBoolean();
                ResponsesFormatting.Load(reader, projectConversion, dependencies);
            }

            // Version 3 has no dual-response anchored scaling data, so the defaults from the
            // constructor stay in place.
            void parseFileVersion3()
            {
                // Identical to version 4 up to the prohibition print settings.
                Name = reader.ReadLine();
                ExerciseId = reader.ReadLine();
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                FooterText.Load(reader, projectConversion, dependencies);
                BestText.Load(reader, projectConversion, dependencies);
                WorstText.Load(reader, projectConversion, dependencies);
                ItemsHeaderText.Load(reader, projectConversion, dependencies);
                MaxDiffStyle = (MaxDiffLayoutStyle)reader.ReadLineInt32();
                AltColor1 = reader.ReadLine();
                AltColor2 = reader.ReadLine();
                BestBGColor = reader.ReadLine();
                WorstBGColor = reader.ReadLine();
                QuestWidth = reader.ReadLine();
                TaskWidth = reader.ReadLine();
                ItemsColWidth = reader.ReadLine();
                TaskBorder = reader.ReadLine();
                CellPadding = reader.ReadLine();
                TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                ItemFormat.Load(reader, projectConversion, dependencies);
                ListName = reader.ReadLine();
                projectConversion.AddConversionCacheItem(KeyLastMaxDiffExerciseId, ExerciseId);
                DesignParams.Load(reader, projectConversion, dependencies);
                MaxDiffResponseType = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());
                ErrorText = reader.ReadLine();
                ExercisePS.Load(reader, projectConversion, dependencies);
                DesignSettingsPS.Load(reader, projectConversion, dependencies);
                ItemsPS.Load(reader, projectConversion, dependencies);
                ProhibitionsPS.Load(reader, projectConversion, dependencies);
            }

            void parseFileVersion2()
            {
                // Versions 1 and 2 match version 3 in the header texts, the layout style and
                // everything from the item format onward.
                Name = reader.ReadLine();
                ExerciseId = reader.ReadLine();
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                FooterText.Load(reader, projectConversion, dependencies);
                BestText.Load(reader, projectConversion, dependencies);
                WorstText.Load(reader, projectConversion, dependencies);
                ItemsHeaderText.Load(reader, projectConversion, dependencies);
                MaxDiffStyle = (MaxDiffLayoutStyle)reader.ReadLineInt32();
                // Versions 1 and 2 kept layout values in a different form. These lines are read
                // only to move past them, and the defaults stay in place.
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                // The skipped numeric and boolean values must still be read with their typed
                // readers so the stream stays aligned with the next field.
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineBoolean();
                ItemFormat.Load(reader, projectConversion, dependencies);
                ListName = reader.ReadLine();
                projectConversion.AddConversionCacheItem(KeyLastMaxDiffExerciseId, ExerciseId);
                DesignParams.Load(reader, projectConversion, dependencies);
                MaxDiffResponseType = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());
                ErrorText = reader.ReadLine();
                ExercisePS.Load(reader, projectConversion, dependencies);
                DesignSettingsPS.Load(reader, projectConversion, dependencies);
                ItemsPS.Load(reader, projectConversion, dependencies);
                ProhibitionsPS.Load(reader, projectConversion, dependencies);
            }

            // Version 1 is version 2 without the four print settings, so those keep their
            // defaults.
            void parseFileVersion1()
            {
                Name = reader.ReadLine();
                ExerciseId = reader.ReadLine();
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                FooterText.Load(reader, projectConversion, dependencies);
                BestText.Load(reader, projectConversion, dependencies);
                WorstText.Load(reader, projectConversion, dependencies);
                ItemsHeaderText.Load(reader, projectConversion, dependencies);
                MaxDiffStyle = (MaxDiffLayoutStyle)reader.ReadLineInt32();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineBoolean();
                ItemFormat.Load(reader, projectConversion, dependencies);
                ListName = reader.ReadLine();
                projectConversion.AddConversionCacheItem(KeyLastMaxDiffExerciseId, ExerciseId);
                DesignParams.Load(reader, projectConversion, dependencies);
                MaxDiffResponseType = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());
                ErrorText = reader.ReadLine();
            }
        }

        /// <summary>
        /// The write order must match the reading order of parseFileVersion5. Adding a field means
        /// raising CurrentFileVersion and adding a new parser.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Writes the current version first, then every field in the order parseFileVersion5
            // reads them.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            writer.WriteLine(ExerciseId);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            FooterText.Save(writer, dependencies);
            BestText.Save(writer, dependencies);
            WorstText.Save(writer, dependencies);
            ItemsHeaderText.Save(writer, dependencies);
            // The enum is written as its integer value, and Load casts it back.
            writer.WriteLine((int)MaxDiffStyle);
            writer.WriteLine(AltColor1);
            writer.WriteLine(AltColor2);
            writer.WriteLine(BestBGColor);
            writer.WriteLine(WorstBGColor);
            writer.WriteLine(QuestWidth);
            writer.WriteLine(TaskWidth);
            writer.WriteLine(ItemsColWidth);
            writer.WriteLine(TaskBorder);
            writer.WriteLine(CellPadding);
            writer.WriteLine((int)TaskAlign);
            ItemFormat.Save(writer, dependencies);
            writer.WriteLine(ListName);
            DesignParams.Save(writer, dependencies);
            // The response type is written as its legacy index, which FromLegacyIndex turns back
            // into the enum on load.
            writer.WriteLine(MaxDiffResponseType.ToLegacyIndex());
            writer.WriteLine(ErrorText);
            ExercisePS.Save(writer, dependencies);
            DesignSettingsPS.Save(writer, dependencies);
            ItemsPS.Save(writer, dependencies);
            // IndirectResponses is written as a count followed by a value line and a text line for
            // each entry.
            ProhibitionsPS.Save(writer, dependencies);
            IndirectQuestionText.Save(writer, dependencies);
            // The count is written first so Load knows how many pairs to read.
            writer.WriteLine(IndirectResponses.Count);
            foreach (KeyValuePair<int, string> kvp in IndirectResponses)
            {
                writer.WriteLine(kvp.Key);
                writer.WriteLine(kvp.Value);
            }
            // The flag is written as a boolean line, which Load reads with ReadLineBoolean.
            writer.WriteLine(UseIndirectScaling);

            ResponsesFormatting.Save(writer, dependencies);

            // Export settings come last, matching the field version 5 added to the end of the
            // record.
            ExportSettings.Save(writer, dependencies);
        }

        #endregion

        #region Others

        /// <summary>
        /// On-the-fly generation applies only when the exercise's list is a constructed list and
        /// the generation type is OnTheFly. A predefined list with OnTheFly still goes down the
        /// design-file path in GetQstObject and gets no design export symbols.
        /// </summary>
        private bool UsesOnTheFlyDesign()
        {
            // The list is looked up by exact name. A missing list or a predefined list means the
            // design comes from a design file.
            return LighthouseProject.ListManager.FirstOrDefault(x => x.Name == ListName) is ConstructedList &&
                   DesignParams.GenerationType == MaxDiffDesignGenerationType.OnTheFly;
        }

        /// <summary>
        /// Builds the attribute manager that AttManager returns on each read, with one attribute
        /// and one level per item of the parent list.
        /// </summary>
        private AttributeManager CreateAttributeManager()
        {
            var attributeManager = new AttributeManager();

            // Reading AttributeInfo may build and cache the attribute model from the parent list.
            // It has to exist for index 0 to be valid.
            int levelCount = AttributeInfo[0].Count;

            // The single conjoint attribute is always labelled "Attribute", whatever the exercise
            // is called.
            attributeManager.Add(new LhsConjointAttribute
            {
                DisplayText = "Attribute"
            });

            for (var i = 0; i < levelCount; ++i)
            {
                var level = new LhsConjointLevel
                {
                    DisplayText = AttributeTableExtensions.ReplaceBlankLevelText(AttributeInfo[0][i].Label)
                };

                // Each level is added to attribute 0, the only attribute, in list order, so level
                // i matches the level coded i + 1 in AttributeInfo.
                attributeManager.AddLevel(level, 0);
            }

            return attributeManager;
        }

        #endregion
    }
}
