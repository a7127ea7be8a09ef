/*
 * Gathers help anchor strings as public const members of one static class, so other code can name
 * a help topic by identifier instead of repeating its text. There are no methods or state, and
 * nothing here looks a value up or checks it. Most values are the member name split before each
 * capital, lower-cased and joined with hyphens; the exceptions are marked where they occur. Being
 * const, each value is copied into a calling assembly at compile time, so an edited value reaches
 * callers in other assemblies only once they are rebuilt, and any member can serve as a switch
 * label or attribute argument.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Help section anchors.
    /// </summary>
    public static class HelpIds
    {
        /// <summary>
        /// Worked example of the naming rule: AcaAttributeText splits into Aca, Attribute and Text,
        /// which lower-case to aca, attribute and text and join to aca-attribute-text; a new member
        /// should follow the same rule unless the anchor it must match is spelled differently.
        /// </summary>
        public const string AcaAttributeText = "aca-attribute-text";

        /// <summary>
        /// Calibration here is singular, while the two members below use Calibrations; the values
        /// differ in that letter too, so a value has to be copied exactly rather than inferred from
        /// a neighbouring member.
        /// </summary>
        public const string AcaCalibrationSettings = "aca-calibration-settings";

        public const string AcaCalibrationsFormat = "aca-calibrations-format";

        public const string AcaCalibrationsText = "aca-calibrations-text";

        public const string AcaChoosingPairedComparisonQuestion = "aca-choosing-paired-comparison-question";

        public const string AcaComputingUtilities = "aca-computing-utilities";

        public const string AcaControlParameters = "aca-control-parameters";

        public const string AcaCustomizingImportanceQuestions = "aca-customizing-importance-questions";

        public const string AcaFunctions = "aca-functions";

        /// <summary>
        /// A run such as Hb carries only one capital, so the rule keeps it as a single segment and
        /// gives aca-hb-estimation; written HB it would split into h and b. The same holds for Aca,
        /// Acbc, Cbc and Cva throughout the class.
        /// </summary>
        public const string AcaHbEstimation = "aca-hb-estimation";

        /// <summary>
        /// Importances, Pairs and Ratings each come as three members ending in AnchorText, Format
        /// and Text, and within a set the values differ only in their last segments, for example
        /// aca-importances-anchor-text against aca-importances-text.
        /// </summary>
        public const string AcaImportancesAnchorText = "aca-importances-anchor-text";

        public const string AcaImportancesFormat = "aca-importances-format";

        public const string AcaImportancesText = "aca-importances-text";

        public const string AcaLevelText = "aca-level-text";

        public const string AcaOmittingImportanceQuestions = "aca-omitting-importance-questions";

        public const string AcaPairsAnchorText = "aca-pairs-anchor-text";

        public const string AcaPairsFormat = "aca-pairs-format";

        public const string AcaPairsText = "aca-pairs-text";

        public const string AcaProhibitions = "aca-prohibitions";

        public const string AcaRatingsAnchorText = "aca-ratings-anchor-text";

        public const string AcaRatingsFormat = "aca-ratings-format";

        public const string AcaRatingsText = "aca-ratings-text";

        public const string AcaRealTimeFeedback = "aca-real-time-feedback";

        public const string AcaSectionsAndFlow = "aca-sections-and-flow";

        public const string AcaTutorial = "aca-tutorial";

        public const string AcaUpdatingUtilitiesDuringInterview = "aca-updating-utilities-during-interview";

        public const string AcaUtilityEstimation = "aca-utility-estimation";

        /// <summary>
        /// Utl and Acd each start with a capital, so they become separate segments, giving
        /// aca-utl-acd-file-formats; the rule does not need the chunks to be real words.
        /// </summary>
        public const string AcaUtlAcdFileFormats = "aca-utl-acd-file-formats";

        /// <summary>
        /// The value cbc-alternative-specific-designs of CbcAlternativeSpecificDesigns sits
        /// entirely inside acbc-alternative-specific-designs, so a contains or ends-with test for
        /// the Cbc value also matches this one; only whole-string equality tells the two apart.
        /// Several other Acbc and Cbc twins below share this overlap.
        /// </summary>
        public const string AcbcAlternativeSpecificDesigns = "acbc-alternative-specific-designs";

        public const string AcbcAnalysisSmallSampleSizes = "acbc-analysis-small-sample-sizes";

        public const string AcbcAttributesAndLevels = "acbc-attributes-and-levels";

        public const string AcbcAttributesTab = "acbc-attributes-tab";

        public const string AcbcByoQuestionSettings = "acbc-byo-question-settings";

        public const string AcbcCalibrationQuestionSettings = "acbc-calibration-question-settings";

        public const string AcbcChecklistPriorToFielding = "acbc-checklist-prior-to-fielding";

        public const string AcbcChoiceTaskQuestionSettings = "acbc-choice-task-question-settings";

        public const string AcbcCodingParameterEstimation = "acbc-coding-parameter-estimation";

        /// <summary>
        /// acbc-conditional-display contains cbc-conditional-display, the CbcConditionalDisplay
        /// value, so this pair also needs an exact comparison to be told apart.
        /// </summary>
        public const string AcbcConditionalDisplay = "acbc-conditional-display";

        public const string AcbcCountingAnalysis = "acbc-counting-analysis";

        public const string AcbcCustomizeAttributeAndLevelLists = "acbc-customize-attribute-and-level-lists";

        public const string AcbcDesigns = "acbc-designs";

        public const string AcbcDeviationFromTargetFrequencies = "acbc-deviation-from-target-frequencies";

        public const string AcbcFunctions = "acbc-functions";

        /// <summary>
        /// acbc-hb-advanced-settings ends with cbc-hb-advanced-settings, the CbcHbAdvancedSettings
        /// value, and the two HbEstimationSettings members pair up the same way.
        /// </summary>
        public const string AcbcHbAdvancedSettings = "acbc-hb-advanced-settings";

        public const string AcbcHbAttributesTab = "acbc-hb-attributes-tab";

        /// <summary>
        /// acbc-hb-estimation is the opening of acbc-hb-estimation-settings on the next entry, so a
        /// starts-with test for this value also matches that one.
        /// </summary>
        public const string AcbcHbEstimation = "acbc-hb-estimation";

        public const string AcbcHbEstimationSettings = "acbc-hb-estimation-settings";

        /// <summary>
        /// GeneralTab, TaskFilterTab and, above, AttributesTab are the three AcbcHb members ending
        /// in tab; TaskFilter splits into task and filter, giving acbc-hb-task-filter-tab.
        /// </summary>
        public const string AcbcHbGeneralTab = "acbc-hb-general-tab";

        public const string AcbcHbTaskFilterTab = "acbc-hb-task-filter-tab";

        public const string AcbcHowWellDoesItWork = "acbc-how-well-does-it-work";

        public const string AcbcInteractionEffects = "acbc-interaction-effects";

        public const string AcbcInteractionSearchTool = "acbc-interaction-search-tool";

        public const string AcbcModelingPriceFunction = "acbc-modeling-price-function";

        /// <summary>
        /// MonoReg keeps its short form and yields acbc-mono-reg-settings, while the next member
        /// spells out MonotoneRegression; the rule copies whichever spelling the name uses and
        /// never expands it.
        /// </summary>
        public const string AcbcMonoRegSettings = "acbc-mono-reg-settings";

        public const string AcbcMonotoneRegression = "acbc-monotone-regression";

        public const string AcbcMustHaveQuestionSettings = "acbc-must-have-question-settings";

        public const string AcbcOverview = "acbc-overview";

        public const string AcbcPriceAdjustments = "acbc-price-adjustments";

        public const string AcbcPricingTab = "acbc-pricing-tab";

        /// <summary>
        /// acbc-prohibitions-tab contains cbc-prohibitions, the CbcProhibitions value, so substring
        /// matching would confuse these two as well.
        /// </summary>
        public const string AcbcProhibitionsTab = "acbc-prohibitions-tab";

        public const string AcbcPurchaseLikelihood = "acbc-purchase-likelihood";

        public const string AcbcQuestionText = "acbc-question-text";

        public const string AcbcReferences = "acbc-references";

        public const string AcbcScreenerQuestionSettings = "acbc-screener-question-settings";

        public const string AcbcSharedQuestionSettings = "acbc-shared-question-settings";

        public const string AcbcSpecifications = "acbc-specifications";

        public const string AcbcTestDesign = "acbc-test-design";

        /// <summary>
        /// This and the next two members share the acbc-tutorial- start, and AcbcTutorials begins
        /// with acbc-tutorial as well, so a prefix test on acbc-tutorial matches all four.
        /// </summary>
        public const string AcbcTutorialAlternativeSpecificDesign = "acbc-tutorial-alternative-specific-design";

        public const string AcbcTutorialBeaches = "acbc-tutorial-beaches";

        public const string AcbcTutorialPianos = "acbc-tutorial-pianos";

        /// <summary>
        /// Plural here, unlike the singular AcaTutorial, CbcTutorial, CvaTutorial and
        /// MaxdiffTutorial; acbc-tutorials also contains cbc-tutorial, the CbcTutorial value.
        /// </summary>
        public const string AcbcTutorials = "acbc-tutorials";

        public const string AcbcUtilityConstraints = "acbc-utility-constraints";

        public const string AccessOptions = "access-options";

        public const string AccumulatePaperPencil = "accumulate-paper-pencil";

        public const string AddConstructedLists = "add-constructed-lists";

        public const string AddPredefinedLists = "add-predefined-lists";

        public const string AddingIds = "adding-ids";

        public const string AddingQuestionsToYourSurvey = "adding-questions-to-your-survey";

        public const string AdditionalFunctionDetails = "additional-function-details";

        public const string AdminModule = "admin-module";

        /// <summary>
        /// LogOn has two capitals and becomes log-on, giving admin-module-log-on, whereas
        /// LoginQuestion keeps login as one segment; only the capitals decide where hyphens go.
        /// </summary>
        public const string AdminModuleLogOn = "admin-module-log-on";

        public const string AdminModuleUsers = "admin-module-users";

        public const string AdvancedProhibitions = "advanced-prohibitions";

        public const string AdvancedSettings = "advanced-settings";

        /// <summary>
        /// The three AnalysisManager members here turn that prefix into analysis-manager-, unlike
        /// KeyDriverAnalysis further down, whose value starts with AnalysisManager- kept in mixed
        /// case.
        /// </summary>
        public const string AnalysisManagerConjointExportSettings = "analysis-manager-conjoint-export-settings";

        public const string AnalysisManagerMaxdiffExportSettings = "analysis-manager-maxdiff-export-settings";

        public const string AnalysisManagerWindow = "analysis-manager-window";

        public const string AnalyzingDataOnlineSimulator = "analyzing-data-online-simulator";

        public const string AnalyzingMaxdiff = "analyzing-maxdiff";

        public const string AnchoredMaxdiff = "anchored-maxdiff";

        public const string BackingUpLimboData = "backing-up-limbo-data";

        /// <summary>
        /// Bandit entries are spread by name rather than grouped: besides the four here,
        /// ProgrammingAndFieldingBanditMaxdiff, SampleSizeBanditMaxdiff, SegmentBasedBanditMaxdiff,
        /// TechnicalDetailsBanditMaxdiff and WhenToUseBanditMaxdiff sit under other letters.
        /// </summary>
        public const string BanditMaxdiff = "bandit-maxdiff";

        public const string BanditMaxdiffAnalysis = "bandit-maxdiff-analysis";

        public const string BasicOverviewAdaptiveConjointAnalysis = "basic-overview-adaptive-conjoint-analysis";

        /// <summary>
        /// Each capital after the first adds a hyphen, so five words become
        /// boolean-true-false-function-details.
        /// </summary>
        public const string BooleanTrueFalseFunctionDetails = "boolean-true-false-function-details";

        public const string BoostedBanditMaxdiffAllItems = "boosted-bandit-maxdiff-all-items";

        public const string BoostedBanditMaxdiffSubset = "boosted-bandit-maxdiff-subset";

        public const string CbcAlternativeSpecificDesigns = "cbc-alternative-specific-designs";

        public const string CbcAttributeInteractions = "cbc-attribute-interactions";

        public const string CbcAttributeVisibility = "cbc-attribute-visibility";

        public const string CbcAttributesLevels = "cbc-attributes-levels";

        public const string CbcConditionalDisplay = "cbc-conditional-display";

        public const string CbcConditionalPricing = "cbc-conditional-pricing";

        public const string CbcCountingAnalysis = "cbc-counting-analysis";

        public const string CbcCountsSettings = "cbc-counts-settings";

        public const string CbcDesignSettings = "cbc-design-settings";

        public const string CbcDesignWarning = "cbc-design-warning";

        /// <summary>
        /// This and CbcNoneOption below are separate anchors, cbc-dual-response-none and
        /// cbc-none-option, and neither string contains the other.
        /// </summary>
        public const string CbcDualResponseNone = "cbc-dual-response-none";

        /// <summary>
        /// cbc-fixed-tasks is the opening of cbc-fixed-tasks-settings on the next line, another
        /// starts-with pair.
        /// </summary>
        public const string CbcFixedTasks = "cbc-fixed-tasks";

        public const string CbcFixedTasksSettings = "cbc-fixed-tasks-settings";

        public const string CbcFormatSettings = "cbc-format-settings";

        public const string CbcFunctions = "cbc-functions";

        public const string CbcHbAdvancedSettings = "cbc-hb-advanced-settings";

        public const string CbcHbEstimationSettings = "cbc-hb-estimation-settings";

        public const string CbcLatentClassSettings = "cbc-latent-class-settings";

        public const string CbcLogitSettings = "cbc-logit-settings";

        public const string CbcNoneOption = "cbc-none-option";

        public const string CbcNullLevelProhibitions = "cbc-null-level-prohibitions";

        /// <summary>
        /// Short words such as Of get their own segment: cbc-number-of-attributes-levels-tasks.
        /// </summary>
        public const string CbcNumberOfAttributesLevelsTasks = "cbc-number-of-attributes-levels-tasks";

        public const string CbcOverview = "cbc-overview";

        public const string CbcPaperAndPencil = "cbc-paper-and-pencil";

        public const string CbcPartialProfileDesigns = "cbc-partial-profile-designs";

        public const string CbcProhibitions = "cbc-prohibitions";

        public const string CbcQuestionnairesDesigns = "cbc-questionnaires-designs";

        public const string CbcRandomFixedQuestions = "cbc-random-fixed-questions";

        public const string CbcResponseType = "cbc-response-type";

        public const string CbcShelfFacingDisplay = "cbc-shelf-facing-display";

        public const string CbcSpecifyAttributeText = "cbc-specify-attribute-text";

        public const string CbcSpecifyLevelText = "cbc-specify-level-text";

        public const string CbcTestDesign = "cbc-test-design";

        public const string CbcTutorial = "cbc-tutorial";

        /// <summary>
        /// Cho and Chs differ in one letter, and so do their values cho-file-format and
        /// chs-file-format; each is a single segment because only its first letter is a capital.
        /// </summary>
        public const string ChoFileFormat = "cho-file-format";

        public const string ChsFileFormat = "chs-file-format";

        public const string ComposingSurveys = "composing-surveys";

        public const string ComputeUtilities = "compute-utilities";

        public const string ConditionalRelationships = "conditional-relationships";

        public const string ConfiguringDatabaseEnvironmentVariables = "configuring-database-environment-variables";

        public const string ConfiguringFirewallsAndProxyServers = "configuring-firewalls-and-proxy-servers";

        public const string ConstantSumQuestionSettings = "constant-sum-question-settings";

        public const string ConstantSumQuestions = "constant-sum-questions";

        public const string CreatePaperPencilInterview = "create-paper-pencil-interview";

        public const string CreatingAMaxdiffExperiment = "creating-a-maxdiff-experiment";

        public const string CreatingOpeningStudy = "creating-opening-study";

        public const string CrossTabsData = "cross-tabs-data";

        public const string CustomCss = "custom-css";

        public const string CustomHtml = "custom-html";

        public const string CustomMaxdiff = "custom-maxdiff";

        public const string CustomizeAcbcWithPerl = "customize-acbc-with-perl";

        public const string CustomizeAdminModule = "customize-admin-module";

        public const string CustomizingCbc = "customizing-cbc";

        /// <summary>
        /// The Cva members use the cva- start, which differs from cbc- in its second and third
        /// letters, so Cva and Cbc twins such as the conditional display and pricing members never
        /// contain one another.
        /// </summary>
        public const string CvaAdvantagesAndChallenges = "cva-advantages-and-challenges";

        public const string CvaAttributesAndLevels = "cva-attributes-and-levels";

        public const string CvaAvoidingLinearDependency = "cva-avoiding-linear-dependency";

        public const string CvaCalculateUtilities = "cva-calculate-utilities";

        public const string CvaConditionalDisplay = "cva-conditional-display";

        public const string CvaConditionalPricing = "cva-conditional-pricing";

        public const string CvaDesignStrategy = "cva-design-strategy";

        public const string CvaDesignWarning = "cva-design-warning";

        public const string CvaDesigner = "cva-designer";

        public const string CvaEstimatingPartWorthUtilities = "cva-estimating-part-worth-utilities";

        public const string CvaFunctions = "cva-functions";

        public const string CvaHbConstraints = "cva-hb-constraints";

        public const string CvaHoldoutChoiceTasks = "cva-holdout-choice-tasks";

        public const string CvaInterviewParametersFormat = "cva-interview-parameters-format";

        public const string CvaLevelText = "cva-level-text";

        public const string CvaModelingInteractionEffects = "cva-modeling-interaction-effects";

        /// <summary>
        /// Shares its tail with AcbcMonotoneRegression, yet neither value contains the other, since
        /// the cva- and acbc- starts differ.
        /// </summary>
        public const string CvaMonotoneRegression = "cva-monotone-regression";

        public const string CvaOrdinaryLeastSquares = "cva-ordinary-least-squares";

        /// <summary>
        /// CvaPairsText and AcaPairsText differ only in their first segment, cva-pairs-text against
        /// aca-pairs-text.
        /// </summary>
        public const string CvaPairsText = "cva-pairs-text";

        public const string CvaPaperAndPencilStudies = "cva-paper-and-pencil-studies";

        public const string CvaProhibitions = "cva-prohibitions";

        public const string CvaQuestionTextWindow = "cva-question-text-window";

        public const string CvaSelectingNumberOfTasks = "cva-selecting-number-of-tasks";

        public const string CvaSingleConceptText = "cva-single-concept-text";

        public const string CvaSparseDesignsAndLargeSamples = "cva-sparse-designs-and-large-samples";

        public const string CvaThrowOutObviousTasks = "cva-throw-out-obvious-tasks";

        public const string CvaTutorial = "cva-tutorial";

        public const string DataGenerator = "data-generator";

        public const string DeletingPracticeData = "deleting-practice-data";

        public const string DisplayResponseFromPreviousQuestion = "display-response-from-previous-question";

        public const string DisplayingVideoWithinSurveys = "displaying-video-within-surveys";

        public const string DownloadingIdReport = "downloading-id-report";

        public const string DownloadingSurveyData = "downloading-survey-data";

        public const string EffectsForm = "effects-form";

        public const string EndOfSurvey = "end-of-survey";

        /// <summary>
        /// ErrorFunctions, ErrorMessages and ErrorTextField share the error- start; ErrorTextField
        /// yields error-text-field because Text and Field each begin with a capital.
        /// </summary>
        public const string ErrorFunctions = "error-functions";

        public const string ErrorMessages = "error-messages";

        public const string ErrorTextField = "error-text-field";

        /// <summary>
        /// The three EstimatingUtilitiesWith members differ only in their last part; LatentClass
        /// splits into latent-class, while Hb stays hb.
        /// </summary>
        public const string EstimatingUtilitiesWithHb = "estimating-utilities-with-hb";

        public const string EstimatingUtilitiesWithLatentClass = "estimating-utilities-with-latent-class";

        public const string EstimatingUtilitiesWithLogit = "estimating-utilities-with-logit";

        public const string ExportAcbcDataToCho = "export-acbc-data-to-cho";

        public const string ExportData = "export-data";

        public const string ExportDataSettings = "export-data-settings";

        public const string FilesCreatedLighthouseStudio = "files-created-lighthouse-studio";

        public const string FiltersSegmentsWeights = "filters-segments-weights";

        public const string FindAndReplace = "find-and-replace";

        /// <summary>
        /// The eight FreeFormat members all begin free-format-, including FreeFormatQuestions
        /// itself, so a prefix test on free-format- matches the whole group.
        /// </summary>
        public const string FreeFormatHidden = "free-format-hidden";

        public const string FreeFormatNumeric = "free-format-numeric";

        /// <summary>
        /// Multiline has one capital and stays one segment, while SingleLine on the next member has
        /// two and becomes single-line; so free-format-open-end-multiline and
        /// free-format-open-end-single-line differ in hyphenation as well as wording.
        /// </summary>
        public const string FreeFormatOpenEndMultiline = "free-format-open-end-multiline";

        public const string FreeFormatOpenEndSingleLine = "free-format-open-end-single-line";

        public const string FreeFormatQuestions = "free-format-questions";

        public const string FreeFormatSelectCheckbox = "free-format-select-checkbox";

        public const string FreeFormatSelectCombo = "free-format-select-combo";

        public const string FreeFormatSelectRadio = "free-format-select-radio";

        public const string GeneratingRandomNumbers = "generating-random-numbers";

        public const string GetData = "get-data";

        public const string GettingStartedLighthouseStudio = "getting-started-lighthouse-studio";

        public const string GettingStartedWithAdaptiveConjointAnalysis = "getting-started-with-adaptive-conjoint-analysis";

        public const string GettingStartedWithInterviewing = "getting-started-with-interviewing";

        public const string GraphicsManagement = "graphics-management";

        /// <summary>
        /// Six members start grid-question-; GridQuestions gives grid-questions, which does not
        /// begin with grid-question-, and GridSecondaryCombo gives grid-secondary-combo.
        /// </summary>
        public const string GridQuestionAddRowColumn = "grid-question-add-row-column";

        public const string GridQuestionEditRowColumn = "grid-question-edit-row-column";

        public const string GridQuestionFormatTab = "grid-question-format-tab";

        public const string GridQuestionHeadersFooters = "grid-question-headers-footers";

        public const string GridQuestionMobileLayout = "grid-question-mobile-layout";

        public const string GridQuestionRowColumnTab = "grid-question-row-column-tab";

        public const string GridQuestions = "grid-questions";

        public const string GridSecondaryCombo = "grid-secondary-combo";

        /// <summary>
        /// Distinct from cva-holdout-choice-tasks; this value runs to seven segments,
        /// holdout-choice-tasks-in-conjoint-analysis-studies.
        /// </summary>
        public const string HoldoutChoiceTasksInConjointAnalysisStudies = "holdout-choice-tasks-in-conjoint-analysis-studies";

        public const string HowAcaDataAreStored = "how-aca-data-are-stored";

        public const string HowAcbcConceptsAreChosen = "how-acbc-concepts-are-chosen";

        public const string HowLicensesAreCounted = "how-licenses-are-counted";

        public const string HowRespondentsAccessWebSurvey = "how-respondents-access-web-survey";

        /// <summary>
        /// Html has one capital, so it stays the single segment html rather than splitting letter
        /// by letter.
        /// </summary>
        public const string HtmlCheatSheet = "html-cheat-sheet";

        public const string IdsAndVariables = "ids-and-variables";

        public const string ImportingExportingCbcDesigns = "importing-exporting-cbc-designs";

        public const string ImportingExportingCvaDesigns = "importing-exporting-cva-designs";

        public const string IncludingGraphics = "including-graphics";

        public const string IncompletesReport = "incompletes-report";

        public const string InterpretingConjointAnalysisData = "interpreting-conjoint-analysis-data";

        public const string IntroductionAdaptiveCbc = "introduction-adaptive-cbc";

        /// <summary>
        /// Exception to the rule: the value keeps capitals, Introduction-to-Clustering, so it is
        /// not the lower-cased name, and a lower-cased version would be a different string.
        /// </summary>
        public const string IntroductionToClustering = "Introduction-to-Clustering";

        public const string IntroductionToCva = "introduction-to-cva";

        public const string IntroductionToCvaQuestionnaires = "introduction-to-cva-questionnaires";

        public const string IntroductionToMaxdiff = "introduction-to-maxdiff";

        public const string IntroductionToQuotaControl = "introduction-to-quota-control";

        public const string IsAcaAppropriate = "is-aca-appropriate";

        public const string IsCvaAppropriate = "is-cva-appropriate";

        public const string JavascriptLighthouseStudio = "javascript-lighthouse-studio";

        /// <summary>
        /// Exception to the rule: the value, AnalysisManager-Key-Driver-Analysis, carries a leading
        /// segment absent from the member name, keeps mixed case and leaves AnalysisManager
        /// unhyphenated, so it cannot be derived from KeyDriverAnalysis.
        /// </summary>
        public const string KeyDriverAnalysis = "AnalysisManager-Key-Driver-Analysis";

        public const string LatentClassScaleConstraints = "latent-class-scale-constraints";

        public const string LighthouseApplicationSettings = "lighthouse-application-settings";

        public const string LighthouseStudioInstallerOptions = "lighthouse-studio-installer-options";

        public const string LinkingToSawtoothSoftware = "linking-to-sawtooth-software";

        /// <summary>
        /// ListBuilding, ListFunctions, ListMemberText and ListRecode share list-; ListMemberText
        /// gives list-member-text.
        /// </summary>
        public const string ListBuilding = "list-building";

        public const string ListFunctions = "list-functions";

        public const string ListMemberText = "list-member-text";

        public const string ListRecode = "list-recode";

        public const string LoginQuestion = "login-question";

        public const string LoopFunctions = "loop-functions";

        public const string LoopingWithPerl = "looping-with-perl";

        public const string MakingChangesAfterFieldingBegins = "making-changes-after-fielding-begins";

        public const string ManualUpload = "manual-upload";

        public const string MathFunctions = "math-functions";

        /// <summary>
        /// Maxdiff carries a single capital in every member name here, so it yields the segment
        /// maxdiff; written MaxDiff it would become max-diff under the same rule. The
        /// Maxdiff-prefixed block runs to MaxdiffTutorial.
        /// </summary>
        public const string MaxdiffAggregateLogitAnalysis = "maxdiff-aggregate-logit-analysis";

        public const string MaxdiffAnalysisCbcHb = "maxdiff-analysis-cbc-hb";

        public const string MaxdiffAnalysisLatentClass = "maxdiff-analysis-latent-class";

        /// <summary>
        /// No prefix relation with AnchoredMaxdiff above: anchored-maxdiff and
        /// maxdiff-anchored-scaling-settings put the same words in a different order.
        /// </summary>
        public const string MaxdiffAnchoredScalingSettings = "maxdiff-anchored-scaling-settings";

        public const string MaxdiffChoExport = "maxdiff-cho-export";

        public const string MaxdiffCountingAnalysis = "maxdiff-counting-analysis";

        public const string MaxdiffDesigningStudy = "maxdiff-designing-study";

        public const string MaxdiffFormat = "maxdiff-format";

        public const string MaxdiffFunctions = "maxdiff-functions";

        public const string MaxdiffHowMissingItemsAreTreated = "maxdiff-how-missing-items-are-treated";

        public const string MaxdiffIdentifyingBadRespondents = "maxdiff-identifying-bad-respondents";

        public const string MaxdiffIndividualLevelScoreEstimation = "maxdiff-individual-level-score-estimation";

        /// <summary>
        /// maxdiff-latent-class opens maxdiff-latent-class-settings on the next line, another
        /// starts-with pair.
        /// </summary>
        public const string MaxdiffLatentClass = "maxdiff-latent-class";

        public const string MaxdiffLatentClassSettings = "maxdiff-latent-class-settings";

        public const string MaxdiffListOfItems = "maxdiff-list-of-items";

        public const string MaxdiffLogitSettings = "maxdiff-logit-settings";

        public const string MaxdiffPaperAndPencil = "maxdiff-paper-and-pencil";

        public const string MaxdiffProhibitions = "maxdiff-prohibitions";

        public const string MaxdiffQuestionAndLabelText = "maxdiff-question-and-label-text";

        /// <summary>
        /// maxdiff-robustness-prohibitions and maxdiff-prohibitions share their start and end, but
        /// neither contains the other.
        /// </summary>
        public const string MaxdiffRobustnessProhibitions = "maxdiff-robustness-prohibitions";

        public const string MaxdiffScoresOnTheFly = "maxdiff-scores-on-the-fly";

        public const string MaxdiffTutorial = "maxdiff-tutorial";

        public const string MergedRows = "merged-rows";

        public const string MotivationForAdaptiveCbc = "motivation-for-adaptive-cbc";

        public const string MotivationForMaxdiff = "motivation-for-maxdiff";

        public const string MovingDataFromLighthouseToSmrt = "moving-data-from-lighthouse-to-smrt";

        public const string MultipleLanguages = "multiple-languages";

        public const string MultipleResponseQuestionFormat = "multiple-response-question-format";

        public const string NewLighthouseProject = "new-lighthouse-project";

        public const string NoSkipsPermitted = "no-skips-permitted";

        public const string NumericQuestions = "numeric-questions";

        public const string OfflineSurveys = "offline-surveys";

        public const string OpenEndDataExport = "open-end-data-export";

        public const string OpenEndQuestions = "open-end-questions";

        public const string PaintbrushWindow = "paintbrush-window";

        public const string PreparingConjointDataForAnalysis = "preparing-conjoint-data-for-analysis";

        public const string PrequalificationQuotaControl = "prequalification-quota-control";

        public const string PriceInAdaptiveCbc = "price-in-adaptive-cbc";

        public const string PrintSurvey = "print-survey";

        public const string ProgrammingAndFieldingBanditMaxdiff = "programming-and-fielding-bandit-maxdiff";

        public const string QuestionLibrary = "question-library";

        public const string QuestionnaireAccess = "questionnaire-access";

        /// <summary>
        /// Quota anchors span more than this block: IntroductionToQuotaControl and
        /// PrequalificationQuotaControl sit elsewhere by name, and quota-control-settings below is
        /// not a prefix of quota-control-advanced-settings.
        /// </summary>
        public const string QuotaChangesMidSurvey = "quota-changes-mid-survey";

        public const string QuotaControlAdvancedSettings = "quota-control-advanced-settings";

        public const string QuotaControlFunctions = "quota-control-functions";

        public const string QuotaControlSettings = "quota-control-settings";

        public const string QuotaQuestions = "quota-questions";

        public const string RankingQuestions = "ranking-questions";

        public const string RelevantItemsMaxdiff = "relevant-items-maxdiff";

        public const string RenameQuestionWindow = "rename-question-window";

        public const string ResetWebSurvey = "reset-web-survey";

        public const string RunningCvaHb = "running-cva-hb";

        public const string SampleSizeBanditMaxdiff = "sample-size-bandit-maxdiff";

        public const string SaveLighthouseProjectAs = "save-lighthouse-project-as";

        /// <summary>
        /// Exception to the rule: CalvaVel has two capitals, yet its value is the single segment
        /// calvavel with no hyphen, so it must be copied as written.
        /// </summary>
        public const string CalvaVel = "calvavel";

        public const string ScriptFunctions = "script-functions";

        public const string SearchRecords = "search-records";

        public const string SectionsAndFlowForAdaptiveCbc = "sections-and-flow-for-adaptive-cbc";

        public const string SecurityHeaders = "security-headers";

        public const string SegmentBasedBanditMaxdiff = "segment-based-bandit-maxdiff";

        public const string SelectQuestions = "select-questions";

        public const string SelectingDataToExport = "selecting-data-to-export";

        public const string SemanticDifferentialQuestions = "semantic-differential-questions";

        public const string SettingPageBreaks = "setting-page-breaks";

        public const string SkipLogic = "skip-logic";

        public const string SkippingSectionsInAcbc = "skipping-sections-in-acbc";

        public const string SoftwareRequirements = "software-requirements";

        /// <summary>
        /// The four SpecifyConditionalRelationship members share specify-conditional-relationship-,
        /// singular; ConditionalRelationships gives the plural conditional-relationships, which
        /// none of them contains.
        /// </summary>
        public const string SpecifyConditionalRelationshipAttributes = "specify-conditional-relationship-attributes";

        public const string SpecifyConditionalRelationshipPriceAttribute = "specify-conditional-relationship-price-attribute";

        public const string SpecifyConditionalRelationshipTextDisplay = "specify-conditional-relationship-text-display";

        public const string SpecifyConditionalRelationshipType = "specify-conditional-relationship-type";

        public const string SpellChecker = "spell-checker";

        public const string StayingOutOfTroubleWithAca = "staying-out-of-trouble-with-aca";

        public const string StringFunctions = "string-functions";

        public const string StudyNotes = "study-notes";

        public const string SurveyDatabase = "survey-database";

        public const string SurveyFlow = "survey-flow";

        public const string SurveyLoops = "survey-loops";

        /// <summary>
        /// survey-settings is the opening of survey-settings-head-tag on the next line, so the two
        /// form a starts-with pair.
        /// </summary>
        public const string SurveySettings = "survey-settings";

        public const string SurveySettingsHeadTag = "survey-settings-head-tag";

        public const string SurveyStyle = "survey-style";

        public const string SystemDataFields = "system-data-fields";

        public const string SystemFunctions = "system-functions";

        public const string TechnicalDetailsBanditMaxdiff = "technical-details-bandit-maxdiff";

        public const string TerminateQuestions = "terminate-questions";

        public const string TestSurveyMode = "test-survey-mode";

        public const string TestingSurvey = "testing-survey";

        public const string TestingTheCvaDesign = "testing-the-cva-design";

        public const string TextQuestions = "text-questions";

        public const string TroubleshootingServer = "troubleshooting-server";

        /// <summary>
        /// UnverifiedPerl, CustomizeAcbcWithPerl and LoopingWithPerl each end with the segment perl
        /// rather than sharing a prefix.
        /// </summary>
        public const string UnverifiedPerl = "unverified-perl";

        public const string ViewingEditingData = "viewing-editing-data";

        public const string ViewingSurveyData = "viewing-survey-data";

        public const string VolumetricCbc = "volumetric-cbc";

        public const string WebServerHostingManagement = "web-server-hosting-management";

        public const string WhatIsAdaptiveConjointAnalysis = "what-is-adaptive-conjoint-analysis";

        public const string WhatIsChoiceBasedConjoint = "what-is-choice-based-conjoint";

        public const string WhatIsCvaHb = "what-is-cva-hb";

        public const string WhatIsMaxdiff = "what-is-maxdiff";

        /// <summary>
        /// Identifiers cannot hold an apostrophe, and the value drops it too: whats-new.
        /// </summary>
        public const string WhatsNew = "whats-new";

        public const string WhenToUseBanditMaxdiff = "when-to-use-bandit-maxdiff";

        /// <summary>
        /// Renaming a member changes only its identifier; the string a caller receives is whatever
        /// is assigned here, so a rename touches callers' source while a value edit changes what
        /// they pass on.
        /// </summary>
        public const string WordImport = "word-import";
    }
}
