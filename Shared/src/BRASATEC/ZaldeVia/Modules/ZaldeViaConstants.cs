using System;

namespace BRASATEC.ZaldeVia.Modules
{
    //--------------------------------------------------
    //  SHARED.DLL Constants
    /// <summary>
    /// ZaldeViaConstants (Shared)
    /// </summary>
    // These constants are contained in the shared.dll
    public static class ZaldeViaConstants
    {
        /// <summary>
        /// Company Name
        /// </summary>
        public const string CompanyName = "Northwind Labs";

        /// <summary>
        /// Program Name
        /// </summary>
        public const string ProgramName = "Lighthouse Studio";

        public const string CompanyPhoneNumber = "+1 555 010 0000";
        public const string CompanySupportEmailAddress = "support@northwindlabs.example";

        /// <summary>
        /// Maximum study name length (limited because it becomes part of many file path and emails)
        /// </summary>
        public const int MaxStudyNameLength = 24;

        public const string VersionSuffix = "";

        /// <summary>
        /// Must change in .dat translator, util module, and web upload server.
        /// </summary>
        public const int LegacyDatCurrentVersion = 4;

        public const int MaxDemoResps = 10;
        public const int MaxLabResps = 250;

        // Limits the decimals that columns in excel and field widths in old field layouts, etc. can hold
        /// <summary>
        /// Maximum number of whole number digits
        /// </summary>
        public const int MaxWholeNumberWidth = 9;

        /// <summary>
        /// Maximum decimals
        /// </summary>
        public const int MaxDecimals = 15;

        /// <summary>
        /// MaxDecimalsIncludingDecimal
        /// </summary>
        public const int MaxDecimalsIncludingDecimal = MaxDecimals + 1;
        /// <summary>
        /// Nine digits keep a value at or below 999,999,999, which fits in an Int32 (maximum
        /// 2,147,483,647).
        /// </summary>
        public const int MaxNumLen = 9;

        // Response Record Field Names
        public const string RespRecChecksum = "sys_CheckSum";
        /// <summary>
        /// Record Name
        /// </summary>
        public const string RespRecShowPrev = "sys_ShowPrev";
        public const string RespRecDataSource = "sys_DataSource";
        public const string RespRecDataFileVersion = "sys_DataFileVersion";
        public const string RespRecSequentialRespNum = "sys_SequentialRespNum";
        public const string RespRecUserName = "sys_UserName";
        public const string RespRecPassword = "sys_Password";
        public const string RespRecAlphaRespNum = "sys_AlphaRespNum";
        public const string RespRecRespNum = "sys_RespNum";
        public const string RespRecDispositionCode = "sys_DispositionCode";
        public const string RespRecRespStatus = "sys_RespStatus";
        public const string RespRecEndTime = "sys_EndTime";
        public const string RespRecEndTimeStamp = "sys_EndTimeStamp";
        public const string RespRecPasswordChecksum = "sys_PasswordChecksum";
        public const string RespRecStartTime = "sys_StartTime";
        public const string RespRecStartTimeStamp = "sys_StartTimeStamp";
        public const string RespRecElapsedTime = "sys_ElapsedTime";
        public const string RespRecSumPageTimes = "sys_SumPageTimes";
        public const string RespRecNumResponses = "sys_NumResponses";
        public const string RespRecRestartQuestion = "sys_RestartQuestion";
        public const string RespRecLastQuestion = "sys_LastQuestion";
        /// <summary>
        /// These six end in an underscore and are prefixes, not whole field names.
        /// </summary>
        public const string RespRecCbcVersionSeenPrefix = "sys_CBCVersion_";
        public const string RespRecCbcDesignIdPrefix = "sys_CBCDesignID_";
        public const string RespRecCvaVersionSeenPrefix = "sys_CVAVersion_";
        public const string RespRecCvaDesignIdPrefix = "sys_CVADesignID_";
        public const string RespRecMxdVersionSeenPrefix = "sys_MXDVersion_";
        public const string RespRecMxdDesignIdPrefix = "sys_MXDDesignID_";
        public const string RespRecOriginalRespNum = "sys_OriginalRespondentNumber";
        public const string RespRecOriginalRespSig = "sys_OriginalRespondentSignature";
        public const string RespRecOriginalFile = "sys_OriginalFile";
        /// <summary>
        /// Manages string ID (points to ManagerEval row)
        /// </summary>
        public const string EventManagerIdAcaManager = "AcaManager";
        /// <summary>
        /// Each value must stay distinct, since two types sharing an ID could not be told apart by
        /// it.
        /// </summary>
        public const string EventManagerIdAcbcManager = "AcbcManager";
        public const string EventManagerIdCbcManager = "CbcManager";
        public const string EventManagerIdCvaManager = "CvaManager";
        public const string EventManagerIdConditionalRelationshipManager = "ConditionalRelationshipManager";
        public const string EventManagerIdFreeFormatQuestion = "FreeFormatQuestion";
        public const string EventManagerIdIlBinaryExpression = "ILBinaryExpression";
        public const string EventManagerIdIlExpression = "ILExpression";
        public const string EventManagerIdIlFunctionCall = "ILFunctionCall";
        public const string EventManagerIdIlNumber = "ILNumber";
        public const string EventManagerIdIlOperator = "ILOperator";
        public const string EventManagerIdIlString = "ILString";
        public const string EventManagerIdIlSymbol = "ILSymbol";
        public const string EventManagerIdIlUnaryExpression = "ILUnaryExpression";
        public const string EventManagerIdIlUnverifiedBlock = "ILUnverifiedBlock";
        public const string EventManagerIdListManager = "ListManager";
        public const string EventManagerIdMaxdiffManager = "MaxDiffManager";
        public const string EventManagerIdNameManager = "NameManager";
        public const string EventManagerIdPasswordManager = "PasswordManager";
        public const string EventManagerIdMergedFieldManager = "MergedFieldManager";
        public const string EventManagerIdPassInFieldManager = "PassInFieldManager";
        public const string EventManagerIdQuestionManager = "QuestionManager";
        public const string EventManagerIdQuestion = "Question";
        public const string EventManagerIdStudy = "Study";

        // Constant used by webupload.mod translation code, several modules
        public const string WebUploadFolderName = "Web Upload";
        public const string AutoWebUploadFolderName = "Auto Web Upload";
        public const string CapiPackageFolder = "CAPI Package Files";

        // Study File Suffixes.
        public const string FileSuffixLegacyDatFile = "dat.dat";
        // Used in Prep.msi, Util.exe, Fileio.mod, Create.mod, Webupload.mod translation code
        public const string FileSuffixChoFile = ".cho";
        public const string FileSuffixChsFile = ".chs";
        public const string FileSuffixAttFile = ".att";
        public const string FileSuffixEffFile = ".eff";
        public const string FileSuffixValFile = ".val";
        public const string FileSuffixMtrxFile = ".mtrx";
        public const string FileSuffixHbuFile = ".hbu";
        public const string FileSuffixAcbcCalFile = ".acbccal";
        public const string FileSuffixRestartFile = ".restart";
        public const string FileSuffixResFile = ".res";
        public const string FileSuffixUtlFile = ".utl";
        public const string FileSuffixSqliteFile = ".sqlite";
        public const string FileSuffixAccumDataFile = ".db3";
        // Used by webupload.mod translation code
        public const string FileSuffixLoginFile = "login.html";
        public const string FileSuffixAdminFile = "admin.html";
        /// <summary>
        /// These suffixes have no leading dot. Path.ChangeExtension("s", "_config.cgi") would give
        /// "s._config.cgi", so plain concatenation is needed to get "s_config.cgi".
        /// </summary>
        public const string FileSuffixAdminConfigFile = "_config.cgi";
        public const string FileSuffixPasswordIndexFile = "pidx.cgi";
        public const string FileSuffixQstFile = "_qst.cgi";
        public const string FileSuffixQstBackupFile = "_qst.bak";
        // Used in Prep.msi, Util.exe, Study.cs translation code
        public const string FileSuffixStudyFile = ".brasatec";
        public const string FileSuffixStudyFileBackup = ".bak";
        // Used on bootstrap
        public const string FileSuffixPathFile = "_path.cgi";
        // Used in Prep.msi, Util.exe, Datstudy.cs, Fileio.cs translation code
        public const string FileSuffixAcaFile = ".aca";
        // Used in Prep.msi, Util.exe
        public const string FileSuffixAcdFile = ".acd";
        public const string FileSuffixCsvFile = ".csv";
        public const string FileSuffixLayoutFile = ".lay";
        // Used in Prep.msi, Util.exe, Rptmgr.mod
        public const string FileSuffixTabExportFile = ".tab";
        public const string FileSuffixSpssExportFile = ".sav";
        public const string FileSuffixExcelLegacy = ".xls";
        public const string FileSuffixExcel = ".xlsx";
        public const string FileSuffixLabelsFile = ".labels";
        // Used in Prep.msi, Util.exe
        public const string FileSuffixCapiPackageFile = ".capi";
        public const string FileSuffixPasswordsFile = "_pwds.csv";
        /// <summary>
        /// This is a legacy pwd file
        /// </summary>
        public const string FileSuffixLegacyPasswordsFile = ".pwds";
        /// <summary>
        /// The are the files that we generate on the server
        /// </summary>
        public const string FileSuffixServerPasswordsFile = "_pwds.cgi";
        public const string FileSuffixServerLayoutFile = "_layout.cgi";
        public const string FileSuffixServerQuestionnaireFile = "_questionnaire.cgi";


        // Legacy paths (shared with webupload.mod, this is assuming that
        // the cgi-bin directory is sibling with the data and bin directories
        public const string DefaultAdminPath = "../admin/";
        /// <summary>
        /// Unlike the other paths here, this one is relative to the current folder, not its parent.
        /// </summary>
        public const string DefaultCgiBinPath = "cgi-bin/";

        /// <summary>
        /// Three constants hold the same value; each can be changed without affecting the others.
        /// </summary>
        public const string DefaultPerlGraphicsPath = "../graphics/";
        public const string PreviewGraphicsPath = "../graphics/";
        public const string LocalWebPerlGraphicsPath = "../graphics/";

        #region These are some constants that might need to be moved to the appropriate low-listed module (i.e., generator/analyzer)
        // Free Format Maximums
        public const int MaxFreeFormatVariables = 850;

        // Generic grid maximums
        public const int MaxGridSize = 99;

        // CBC Minimums
        public const int MinAttributes = 2;
        /// <summary>
        /// Both minimums are 2: at least two attributes, each with at least two levels.
        /// </summary>
        public const int MinLevels = 2;
        /// <summary>
        /// Sixteen levels only warrants a warning. The hard caps are SmrtMaxLevels (100) and
        /// AnalysisMaxLevels (1000).
        /// </summary>
        public const int WarnManyLevels = 16;
        public const int SmrtMaxAttributes = 30;
        public const int SmrtMaxLevels = 100;
        public const int AnalysisMaxLevels = 1000;

        // CBC Suggests
        public const int MinCbcSuggestedDesigns = 80;
        public const int MaxCbcSuggestedDesigns = 5000;

        // Minimums for CBC designs (if changed, also change in the app code)
        public const int MinCbcPaperAndPencilStartAttribute = 1;
        public const int MinCbcPaperAndPencilParticipatingAttributes = 2;
        public const int MinCbcPaperAndPencilNumAttributes = 3;

        // Att file limitatios, remember tot change the attfileio.cs file as well!
        // TIP: Do not use tabs in the ATT file!
        public const int MaxAttFileLineLength = 256;
        public const string AttFileMissingText = ":";

        // Random responding guess rate values
        // CBC
        public const int CbcDefaultRandomTasks = 12;
        /// <summary>
        /// Zero is a valid minimum, so a study may have no random tasks at all.
        /// </summary>
        public const int CbcMinRandomTasks = 0;
        public const int CbcMaxRandomTasks = 150; // 100 earlier, move to 150 at S8.

        // CBC
        public const int CbcDefaultFixedTasks = 2;
        public const int CbcMinFixedTasks = 0;
        public const int CbcMaxFixedTasks = 150; // 100 earlier, move to 150 at S8.

        /// <summary>
        /// The default of 4 lies inside 2..16. The analysis and ADM maxima (101 and 251) exceed the
        /// design maximum of 16.
        /// </summary>
        public const int CbcDefaultConceptsPerTask = 4;
        public const int CbcMinConceptsPerTask = 2;
        public const int CbcMaxConceptsPerTask = 16;
        public const int CbcMaxConceptsPerTaskAnalysis = 101;
        public const int CbcMaxConceptsPerTaskAdm = 251;

        /// <summary>
        /// The default of 300 lies within 1..999, and 999 is the largest three-digit count.
        /// </summary>
        public const int CbcDefaultVersions = 300;
        public const int CbcMinVersions = 1;
        public const int CbcMaxVersions = 999;

        public const int CbcDefaultSeed = 1;
        public const int CbcMinSeed = 1;
        /// <summary>
        /// A seed of 0 is outside the allowed range, and the maximum is the largest nine-digit
        /// number.
        /// </summary>
        public const int CbcMaxSeed = 999999999;

        /// <summary>
        /// This equals int.MaxValue, so adding 1 in unchecked arithmetic wraps to -2,147,483,648.
        /// </summary>
        public const int MaxInternalRespNum = 2147483647; // ~2billion limit...(C Sharp expects us to use this for response numbers, always 10 digits)

        // ACBC Minimums
        public const int MinAcbcAttributes = 2;
        public const int MinAcbcLevels = 1;
        public const int WarnAcbcManyLevelsGreaterThan = 7; // divides 600 and 12.
        public const int MinAcbcScreeners = 0;
        public const int MaxAcbcScreeners = 500;
        public const int MinAcbcMustHaves = 0;
        public const int MaxAcbcMustHaves = 500;
        public const int MinAcbcUnacceptables = 0;
        public const int MaxAcbcUnacceptables = 500;

        // Screener Tasks have a list of 8-12 concepts; max is 500/12 => 41.67; zero is permissible to skip screening
        public const int MinAcbcConceptsPerScreeningTask = 0;
        public const int MaxAcbcConceptsPerScreeningTask = 12;

        // Screeners, Must-Haves, and Unacceptables all limited to 500 concepts total.
        public const int MaxAcbcMaxProdsBroughtIntoChoiceSets = 500;

        // Choice Sets Have 2-5 tasks per concept
        public const int MinAcbcConceptsPerChoiceTask = 2;
        public const int MaxAcbcConceptsPerChoiceTask = 3;
        /// <summary>
        /// Design requires at least 4 calibrations, but analysis accepts as few as 3.
        /// </summary>
        public const int MinAcbcCalibrations = 4;
        public const int MaxAcbcCalibrations = 10;
        public const int MinAcbcCalibrationsAnalysis = 3;

        /// <summary>
        /// MinAcbcAttsToVaryMin and MinAcbcAttsToVaryMax bound the minimum setting to 0..1, while
        /// MaxAcbcAttsToVary caps the other end at 100.
        /// </summary>
        public const int MinAcbcAttsToVaryMin = 0;
        public const int MinAcbcAttsToVaryMax = 1;
        public const int MaxAcbcAttsToVary = 100;
        /// <summary>
        /// Calibration scales run from 3 to 9 points inclusive.
        /// </summary>
        public const int AcbcCalibScaleMin = 3;
        public const int AcbcCalibScaleMax = 9;
        /// <summary>
        /// This one is a double, unlike its neighbours, so comparisons against it are
        /// floating-point.
        /// </summary>
        public const double WarnAcbcSummedPriceVarLessThan = 50;

        // CVA
        public const int MaxCvaAnchors = 9;
        public const int MaxCvaDesigns = 10;

        // ACA
        public const int AcasPerPagePriors = 3;
        public const int AcasPerPageDefault = 1;
        public const int MaxAcaRecommendedAttsInPairs = 20;
        public const int MinAcaRecommendedPairs = 10;
        public const int MaxAcaRecommendedPairs = 30;

        // MaxDiff.
        public const int MinMaxdiffItems = 3;
        public const int MinMaxdiffItemsPerSet = 2;
        public const int MaxMaxdiffDesigns = 999;
        #endregion

        public const int MinQuotaCellValue = 1;
        /// <summary>
        /// This is the same nine-digit ceiling as MaxRespNum and MaxMaxResps, and all stay well
        /// under int.MaxValue.
        /// </summary>
        public const int MaxQuotaCellValue = 999999999; // 9 Digits

        // QST file offset
        public const int QstOffsetPadLength = 9;

        // Various Passwords (screeners, prepopulated, authenitaction, etc.)
        public const int MaxPasswordLength = 255; // Also change value in GUI limit to match.
        public const int MinPasswordLength = 1; // If you change this, look for the various login implementations where password boxes are defined in Admin, Setup, Prep, Util, Runtool...
        public const int MaxPasswordDbFields = 1800; // Limits the password database.
        /// <summary>
        /// Nine is the digit count of MaxMaxResps (999,999,999), so change the two together.
        /// </summary>
        public const int MaxMaxRespsLength = 9;
        public const int MaxMaxResps = 999999999; // Changed to 9 characters

        // Study, Field, List, Code, Var, etc. names
        public const int MaxNameLength = 24;
        public const string XamMaskedInputMaskName = "?{char:23:a-zA-Z0-9}";
        /// <summary>
        /// The 24 here matches MaxStudyNameLength, and the allowed set includes "_", as
        /// BadStudyNameMessage states. Keep all three in step.
        /// </summary>
        public const string XamMaskedInputStudyMaskName = "{char:24:a-zA-Z0-9_}";
        public const string DefaultListName = "NewList";
        public const string DefaultFreeFormatVariableName = "NewVar";
        public const string DefaultPageBreakName = "PageBreak";
        public const string DefaultQuotaCellName = "NewQuotaCell";

        // Expression builder operators
        /// <summary>
        /// Power Operator
        /// </summary>
        public const string PowerOperator = "^";
        public const string AddOperator = "+";
        public const string DashOperator = "-";
        public const string MultiplyOperator = "*";
        public const string DivideOperator = "/";
        public const string LeftParenOperator = "(";
        public const string RightParenOperator = ")";
        public const string LessThanOperator = "<";
        public const string GreaterThanOperator = ">";
        public const string EqualOperator = "=";
        /// <summary>
        /// These share a first character with &lt; and &gt;. When matching text, try the
        /// two-character forms first, or "&lt;=" splits into "&lt;" and "=".
        /// </summary>
        public const string LessThanEqualOperator = "<=";
        public const string GreaterThanEqualOperator = ">=";
        public const string NotEqualOperator = "<>";
        public const string AmpersandOperator = "&";
        public const string AndOperator = "and";
        public const string OrOperator = "or";
        public const string NotOperator = "not";
        public const string ModOperator = "mod";
        public const string CommaOperator = ",";
        public const string UnderscoreOperator = "_";

        /// <summary>
        /// Port 61501 lies in the 49152 to 65535 dynamic range, so another program may already hold
        /// it.
        /// </summary>
        public const int DefaultLocalWebPortNumber = 61501;

        // Response Limit
        public const int MinRespNum = 1;
        public const int MaxRespNum = 999999999; // 9 Digits
        public const int LanguageEnglishIndex = 9;
        /// <summary>
        /// Like every const here, this value is copied into each assembly that uses it at compile
        /// time. A change reaches those assemblies only after they are rebuilt.
        /// </summary>
        public const string MessageBoxCaption = ProgramName;
        /// <summary>
        /// This is built once, at type initialization, and reads "...a name of 1 to 24 characters
        /// ... followed by the ".brasatec" file extension."
        /// </summary>
        public static readonly string BadStudyNameMessage = string.Format("Please rename it to a name of 1 to {0} characters (letters, numbers, and \"_\" only) followed by the \"{1}\" file extension.", MaxNameLength, FileSuffixStudyFile);
        /// <summary>
        /// Html page time wait from data generator to start answers
        /// </summary>
        public const string DatageneratorPagewait = "BrowserPageWait";

        /// <summary>
        /// The program's version, set by the start (App.OnStartup) from its assembly version, e.g.
        /// 9.14.2.0 gives "9_14_2", "9_14", "9.14.2"; null before the start runs.
        /// </summary>
        public static string FullVersionUnderscores = null;
        public static string MajorMinorVersionUnderscores = null;
        public static string FullVersionPeriods = null;
        public static System.Version Version = null;

        /// <summary>
        /// The bitness of the running process, shown after the version in the About box.
        /// </summary>
        public static readonly string Platform = System.Environment.Is64BitProcess ? "64-bit" : "32-bit";
    }
}
