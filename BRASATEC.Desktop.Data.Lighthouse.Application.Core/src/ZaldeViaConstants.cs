using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    /// <summary>
    /// The sys_ names are variable names stored in .res data files. Renaming one stops existing
    /// files from matching. The Prefix names get a number or section name appended, for example
    /// "sys_CBCVersion_" followed by 3 gives "sys_CBCVersion_3". The study mask length of 24 is
    /// written as a literal and must stay equal to MaxStudyNameLength. Unlike the identifier mask,
    /// it has no leading "?" and also allows "_".
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ZaldeViaConstants
    {

        #region BRASATEC Web: Overall constraints

        /// <summary>
        /// Constrains the length of the study name. BRASATEC Web adds on to this length, 
        /// but we are constraining ourselves for internal reasons to make it simpler 
        /// to specify datafile names, etc.
        /// </summary>
        public const int MaxStudyNameLength = 24;

        /// <summary>
        /// Maximum number of demonstration respondents. This constant is also kept strictly in synch with MaxDemoResps in the Data Generator.
        /// </summary>
        public const int MaxDemoResps = 10;

        /// <summary>
        /// Maximum number of lab respondents (it used to be 150). This constant is also kept strictly in synch with MaxLabResps in the Data Generator.
        /// </summary>
        public const int MaxLabResps = 250;

        /// <summary>
        /// Maximum allowed digits for a whole number.
        /// </summary>
        public const int MaxWholeNumberWidth = 9;

        /// <summary>
        /// Maximum number of allowed decimals.
        /// </summary>
        public const int MaxDecimals = 15;

        /// <summary>
        /// A constant used in our WPF User Interface to indicate the decimal mask for AutoFormattingTextbox
        /// </summary>
        public const int MaxDecimalsIncludingDecimal = 16;

        /// <summary>
        /// a constant used in our WPF User Interface to indicate a maximum whole numbers of 9 for the masked 
        /// edittextbox Whole Number Mask.
        /// </summary>
        public const int MaxNumLen = 9;

        #endregion


        #region .res file internal variable names

        /// <summary>
        /// pointer to the section, based on seed and process ID, used in previous close of the project (used for debugging)
        /// </summary>
        public const string RespRecChecksum = "sys_CheckSum";

        /// <summary>
        /// shows the previous button
        /// </summary>
        public const string RespRecShowPrev = "sys_ShowPrev";

        /// <summary>
        /// Source for the given data remove (“offline” means file, otherwise “Web_”).
        /// </summary>
        public const string RespRecDataSource = "sys_DataSource";

        /// <summary>
        /// Data file version (for instance, 2.0).
        /// </summary>
        public const string RespRecDataFileVersion = "sys_DataFileVersion";

        /// <summary>
        /// Sequential respondent number assigned by data generator.
        /// </summary>
        public const string RespRecSequentialRespNum = "sys_SequentialRespNum";

        /// <summary>
        /// User name (string identifier) assigned to respondent
        /// </summary>
        public const string RespRecUserName = "sys_UserName";

        /// <summary>
        /// Password field used historically in web surveys.
        /// </summary>
        public const string RespRecPassword = "sys_Password";

        /// <summary>
        /// Alpha-numeric respondent identifier (useful for importing/exporting with other databases). 
        /// Populated with UserName or Password if UserName is unavailable.
        /// </summary>
        public const string RespRecAlphaRespNum = "sys_AlphaRespNum";

        /// <summary>
        /// Numeric respondent identifier
        /// </summary>
        public const string RespRecRespNum = "sys_RespNum";

        /// <summary>
        /// 0 (finished normally), 1 (screened out, terminated, ended interview), 
        /// or 2 (quota bucket closed, interview ended). Optional, ignored in export.
        /// </summary>
        public const string RespRecDispositionCode = "sys_DispositionCode";

        /// <summary>
        /// 0 (no status) 1 to 20 (study-specific reasons), 21 (Test respondent), 22 (Screen out), 23 (Over quota). Ignored on export.
        /// </summary>
        public const string RespRecRespStatus = "sys_RespStatus";

        /// <summary>
        /// Marked as removed by the user (1 true, 0 false).
        /// </summary>
        public const string RespRecRespRemoved = "sys_RespRemoved";

        /// <summary>
        /// The ending datetime (including seconds) of the interview (file+open format).
        /// </summary>
        public const string RespRecEndTime = "sys_EndTime";

        /// <summary>
        /// Ending time of interview in 24-hour format (Ignored in export)
        /// </summary>
        public const string RespRecEndTimeStamp = "sys_EndTimeStamp";

        /// <summary>
        /// The password represented as an integer (for BRASATEC Web demo surveys). For studies using CHO or CHS 
        /// files (input or output), this provides a correct integer record 
        /// identifier. In export operations to external programs, this variable might not be 1:1 with passwords. (NOTE: THIS IS NOT A CHECKSUM).
        /// </summary>
        public const string RespRecIdentifierChecksum = "sys_PasswordChecksum";

        /// <summary>
        /// The start date/time of the interview (file+open format).
        /// </summary>
        public const string RespRecStartTime = "sys_StartTime";

        /// <summary>
        /// Start time of interview in (24-hour) format (Ignored in export)
        /// </summary>
        public const string RespRecStartTimeStamp = "sys_StartTimeStamp";

        /// <summary>
        /// Total duration for interview (in seconds).
        /// </summary>
        public const string RespRecElapsedTime = "sys_ElapsedTime";

        /// <summary>
        /// Total time (seconds) of all pages. Ideally this approximates sys_ElapsedTime.
        /// </summary>
        public const string RespRecSumPageTimes = "sys_SumPageTimes";

        /// <summary>
        /// The number of responses expected (based on layout) for questions in given questionnaire section.
        /// </summary>
        public const string RespRecNumResponses = "sys_NumResponses";

        /// <summary>
        /// 1 if the question was asked again due to restart.
        /// </summary>
        public const string RespRecRestartQuestion = "sys_RestartQuestion";

        /// <summary>
        /// 1 if the question was the last question asked.
        /// </summary>
        public const string RespRecLastQuestion = "sys_LastQuestion";


        /// <summary>
        /// CBC questionnaire version (a unique numeric ID for the the interview instance). Stored for section, cbcnum.
        /// </summary>
        public const string RespRecCbcVersionSeenPrefix = "sys_CBCVersion_";

        /// <summary>
        /// If the topspecified CBC designs come from writing to a design library, the design number written to the library is recorded here. (cbcnum).
        /// </summary>
        public const string RespRecCbcDesignIdPrefix = "sys_CBCDesignID_";


        /// <summary>
        /// CVA questionnaire version (a unique numeric ID for the the interview instance). Stored for section, cvanum.
        /// </summary>
        public const string RespRecCvaVersionSeenPrefix = "sys_CVAVersion_";

        /// <summary>
        /// If the topspecified CVA designs come from writing to a design library, the design number written to the library is recorded here. (cvanum).
        /// </summary>
        public const string RespRecCvaDesignIdPrefix = "sys_CVADesignID_";


        /// <summary>
        /// MaxDiff questionnaire version (a unique numeric ID for the the interview instance). Stored for sections with ids matching MaxDiffProject.Name.
        /// </summary>
        public const string RespRecMxdVersionSeenPrefix = "sys_MXDVersion_";

        /// <summary>
        /// If the topspecified MaxDiff designs come from writing to a design library, the design number written to the library is recorded here. Prefixes SectionName.
        /// </summary>
        public const string RespRecMxdDesignIdPrefix = "sys_MXDDesignID_";


        /// <summary>
        /// The original respondent number (in the form of a string) from the .cho data file the data generator read from.
        /// </summary>
        public const string RespRecOriginalRespNum = "sys_OriginalRespondentNumber";

        /// <summary>
        /// A copy of the first line of original respondent data from the .cho data file the data generator read from.
        /// </summary>
        public const string RespRecOriginalRespSig = "sys_OriginalRespondentSignature";

        /// <summary>
        /// The original data file name the data generator read from. This is sometimes different than ChoFilename, 
        /// which is the name of the current CHO file attached to the data file version. Example: interviewing based 
        /// on Respondents.chs, when Respondents.cho is also present.
        /// </summary>
        public const string RespRecOriginalFile = "sys_OriginalFile";

        #endregion

        #region folders and Perl web interface

        /// <summary>
        /// A folder name, not a path; combine it with a study folder.
        /// </summary>
        public const string WebUploadFolderName = "Web Upload";

        /// <summary>
        /// A folder name, not a path, like WebUploadFolderName.
        /// </summary>
        public const string CapiPackageFolder = "CAPI Package Files";

        #endregion

        #region file suffixes

        // authoring file suffixes

        /// <summary>
        /// Respondent Records file
        /// </summary>
        public const string FileSuffixChoFile = ".cho";

        /// <summary>
        /// Respondent Statuses file
        /// </summary>
        public const string FileSuffixChsFile = ".chs";

        /// <summary>
        /// ACBC Interview Calibration File
        /// </summary>
        public const string FileSuffixAcbcCalFile = ".acbccal";

        /// <summary>
        /// Restart history files
        /// </summary>
        public const string FileSuffixRestartFile = ".restart";

        /// <summary>
        /// Binary data files (also used by BRASATEC Web surveys)
        /// </summary>
        public const string FileSuffixResFile = ".res";

        /// <summary>
        /// Binary data files on Web survey server
        /// </summary>
        public const string FileSuffixSqliteFile = ".sqlite";

        /// <summary>
        /// Online accumulated data file (also uses a "Supplemental" file ending in suffix .ddiklsdclda.sqlite)
        /// </summary>
        public const string FileSuffixAccumDataFile = ".db3";

        // administrative files

        /// <summary>
        /// login.html file for web interview login (authoring)
        /// </summary>
        public const string FileSuffixLoginFile = "login.html";

        /// <summary>
        /// admin.html file used as a backup file to admin.cgi in the admin folder (authoring)
        /// </summary>
        public const string FileSuffixAdminFile = "admin.html";

        /// <summary>
        /// Despite the FileSuffix name, this and the following .cgi values are file name tails, not
        /// bare extensions.
        /// </summary>
        public const string FileSuffixAdminConfigFile = "_config.cgi";

        public const string FileSuffixAdminUserAccessFile = "_access.cgi";

        public const string FileSuffixQstFile = "_qst.cgi";



        // exported files
        /// <summary>
        /// Studies file
        /// </summary>
        public const string FileSuffixStudyFile = ".brasatec";

        /// <summary>
        /// Last backup copy of the BRASATEC file
        /// </summary>
        public const string FileSuffixStudyFileBackup = ".bak";

        /// <summary>
        /// A file name tail ending in .cgi, not a bare extension.
        /// </summary>
        public const string FileSuffixPathFile = "_path.cgi";

        /// <summary>
        /// ACA data file
        /// </summary>
        public const string FileSuffixAcaFile = ".aca";

        /// <summary>
        /// ACA companion data file (union of choice tasks and holdouts)
        /// </summary>
        public const string FileSuffixAcdFile = ".acd";

        /// <summary>
        /// Comma-separated value respondent data file
        /// </summary>
        public const string FileSuffixCsvFile = ".csv";

        /// <summary>
        /// Layout of fields in the data file
        /// </summary>
        public const string FileSuffixLayoutFile = ".lay";

        /// <summary>
        /// Tab-separated value respondent data file
        /// </summary>
        public const string FileSuffixTabExportFile = ".tab";

        /// <summary>
        /// SPSS file containing the data with value and variable labels
        /// </summary>
        public const string FileSuffixSpssExportFile = ".sav";

        /// <summary>
        /// Includes the leading dot, like the other extension constants.
        /// </summary>
        public const string FileSuffixExcel = ".xlsx";

        public const string FileSuffixLabelsFile = ".labels";

        /// <summary>
        /// CAPI package files
        /// </summary>
        public const string FileSuffixCapiPackageFile = ".capi";

        /// <summary>
        /// The csv and cgi forms share the "_pwds" stem.
        /// </summary>
        public const string FileSuffixIdentifiersFile = "_pwds.csv";

        public const string FileSuffixServerIdentifiersFile = "_pwds.cgi";

        public const string FileSuffixServerLayoutFile = "_layout.cgi";

        public const string FileSuffixServerQuestionnaireFile = "_questionnaire.cgi";

        #endregion

        #region default paths

        /// <summary>
        /// Relative paths ending in "/" so a file name can be appended directly.
        /// </summary>
        public const string DefaultAdminPath = "../admin/";

        public const string DefaultCgiBinPath = "cgi-bin/";

        /// <summary>
        /// Currently equal to LocalWebPerlGraphicsPath. They are separate constants, so changing
        /// one does not change the other.
        /// </summary>
        public const string DefaultPerlGraphicsPath = "../graphics/";

        public const string LocalWebPerlGraphicsPath = "../graphics/";

        #endregion

        #region general constraints

        /// <summary>
        /// Upper limit on free-format variables.
        /// </summary>
        public const int MaxFreeFormatVariables = 850;

        #endregion

        #region general CBC constraints

        /// <summary>
        /// Lower bounds: at least 2 attributes, each with at least 2 levels.
        /// </summary>
        public const int MinAttributes = 2;
        public const int MinLevels = 2;
        /// <summary>
        /// A warning threshold, not a hard limit; AnalysisMaxLevels is the hard cap.
        /// </summary>
        public const int WarnManyLevels = 16;
        public const int AnalysisMaxLevels = 1000;
        public const int MinCbcSuggestedDesigns = 80;

        public const int MinCbcPaperAndPencilStartAttribute = 1;
        public const int MinCbcPaperAndPencilParticipatingAttributes = 2;
        public const int MinCbcPaperAndPencilNumAttributes = 3;

        /// <summary>
        /// Each Default/Min/Max group must keep Min &lt;= Default &lt;= Max. Here 0 &lt;= 12 &lt;=
        /// 150.
        /// </summary>
        public const int CbcDefaultRandomTasks = 12;
        public const int CbcMinRandomTasks = 0;
        public const int CbcMaxRandomTasks = 150;

        /// <summary>
        /// The default equals the minimum, so fixed tasks are off unless requested.
        /// </summary>
        public const int CbcDefaultFixedTasks = 0;
        public const int CbcMinFixedTasks = 0;
        public const int CbcMaxFixedTasks = 150;

        /// <summary>
        /// 2 &lt;= 4 &lt;= 16 for the regular concept range.
        /// </summary>
        public const int CbcDefaultConceptsPerTask = 4;
        public const int CbcMinConceptsPerTask = 2;
        public const int CbcMaxConceptsPerTask = 16;
        public const int CbcMaxConceptsPerTaskAdm = 251;

        /// <summary>
        /// 1 &lt;= 300 &lt;= 999; 999 is the largest three-digit value.
        /// </summary>
        public const int CbcDefaultVersions = 300;
        public const int CbcMinVersions = 1;
        public const int CbcMaxVersions = 999;

        /// <summary>
        /// The default seed equals the minimum. 999999999 is the largest nine-digit value and fits
        /// in an int.
        /// </summary>
        public const int CbcDefaultSeed = 1;
        public const int CbcMinSeed = 1;
        public const int CbcMaxSeed = 999999999;

        #endregion

        #region general ACBC constraints

        /// <summary>
        /// The ACBC minimum levels is 1, lower than the CBC MinLevels of 2.
        /// </summary>
        public const int MinAcbcAttributes = 2;
        public const int MinAcbcLevels = 1;

        /// <summary>
        /// A warning, raised when the level count exceeds 7.
        /// </summary>
        public const int WarnAcbcManyLevelsGreaterThan = 7;

        /// <summary>
        /// Screeners, must-haves and unacceptables share the same 0 to 500 range.
        /// </summary>
        public const int MinAcbcScreeners = 0;
        public const int MaxAcbcScreeners = 500;

        public const int MinAcbcMustHaves = 0;
        public const int MaxAcbcMustHaves = 500;

        public const int MinAcbcUnacceptables = 0;
        public const int MaxAcbcUnacceptables = 500;

        public const int MinAcbcConceptsPerScreeningTask = 0;
        public const int MaxAcbcConceptsPerScreeningTask = 12;

        public const int MaxAcbcMaxProdsBroughtIntoChoiceSets = 500;

        /// <summary>
        /// Choice tasks hold 2 or 3 concepts.
        /// </summary>
        public const int MinAcbcConceptsPerChoiceTask = 2;
        public const int MaxAcbcConceptsPerChoiceTask = 3;

        /// <summary>
        /// Setup requires 4 to 10 calibrations; analysis accepts as few as 3.
        /// </summary>
        public const int MinAcbcCalibrations = 4;
        public const int MaxAcbcCalibrations = 10;
        public const int MinAcbcCalibrationsAnalysis = 3;

        public const int MinAcbcAttsToVaryMin = 0;
        public const int MinAcbcAttsToVaryMax = 1;
        public const int MaxAcbcAttsToVary = 100;



        /// <summary>
        /// The calibration scale runs from 3 to 9 points.
        /// </summary>
        public const int AcbcCalibScaleMin = 3;
        public const int AcbcCalibScaleMax = 9;

        /// <summary>
        /// A double, compared as a warning threshold rather than a hard limit.
        /// </summary>
        public const double WarnAcbcSummedPriceVarLessThan = 50.0;

        #endregion

        #region CVA design constraints

        public const int MaxCvaDesigns = 10;

        #endregion

        #region ACA constraints

        /// <summary>
        /// Priors use 3 per page; the other default is 1.
        /// </summary>
        public const int AcasPerPagePriors = 3;
        public const int AcasPerPageDefault = 1;
        public const int MaxAcaRecommendedAttsInPairs = 20;
        /// <summary>
        /// Recommended pairs must stay ordered: 10 &lt;= 15 &lt;= 30.
        /// </summary>
        public const int MinAcaRecommendedPairs = 10;
        public const int MidAcaRecommendedPairs = 15;
        public const int MaxAcaRecommendedPairs = 30;

        #endregion

        #region MBD Constraints

        /// <summary>
        /// At least 3 items, shown at least 2 per set.
        /// </summary>
        public const int MinMaxdiffItems = 3;

        public const int MinMaxdiffItemsPerSet = 2;

        /// <summary>
        /// Same three-digit ceiling as CbcMaxVersions.
        /// </summary>
        public const int MaxMaxdiffDesigns = 999;
        #endregion

        #region JQM Constraints

        /// <summary>
        /// 1 to 999999999, the nine-digit ceiling used by other limits.
        /// </summary>
        public const int MinQuotaCellValue = 1;
        public const int MaxQuotaCellValue = 999999999;

        #endregion

        #region CAT Password Constraints


        ///<summary>
        /// Upper number of characters allowed in passwords (there is a test in Postback.cs to assert checking this value)
        ///</summary>
        public const int MaxPasswordLength = 255;

        public const int MaxPasswordDbFields = 1800;

        /// <summary>
        /// A digit count: nine digits allow values up to MaxMaxResps.
        /// </summary>
        public const int MaxMaxRespsLength = 9;

        /// <summary>
        /// The largest value with MaxMaxRespsLength (9) digits.
        /// </summary>
        public const int MaxMaxResps = 999999999;

        #endregion

        #region XamMaskedInput MaskNames

        /// <summary>
        /// XamMaskedInput is throwing an error when we use the predefined MaskName 
        /// for "BRASATEC Identifier" - Character set of length 23 - "?{char:23:a-zA-Z0-9}"
        /// The predefined MaskName for this is "BRASATEC Identifier(23)". 
        /// We have overridden the MaskName with the one defined below to fix the error
        /// </summary>
        public const string XamMaskedInputMaskName = "?{" + "char" + ":" + "23" + ":" + "a-zA-Z0-9" + "}";

        /// <summary>
        /// XamMaskedInput is throwing an error when we use the predefined MaskName 
        /// for "BRASATEC Study" - Character set of length 24 - "?{char:24:a-zA-Z0-9}"
        /// The predefined MaskName for this is "BRASATEC Study(24)". 
        /// We have overridden the MaskName with the one defined below to fix the error
        /// </summary>
        public const string XamMaskedInputStudyMaskName = "{" + "char" + ":" + "24" + ":" + "a-zA-Z0-9_" + "}";

        #endregion

        #region Default Names

        /// <summary>
        /// Base names for newly created items.
        /// </summary>
        public const string DefaultListName = "NewList";
        public const string DefaultFreeFormatVariableName = "NewVar";
        public const string DefaultPageBreakName = "PageBreak";
        public const string DefaultQuotaCellName = "NewQuotaCell";

        #endregion

        #region Default Min | Max String Values

        /// <summary>
        /// The same 1 to 999999999 range as quota cells.
        /// </summary>
        public const int MinRespNum = 1;
        public const int MaxRespNum = 999999999;

        #endregion

        #region Data Generator Response File Constants

        public const string DatageneratorPagewait = "BrowserPageWait";

        /// <summary>
        /// This is static readonly rather than const because string.Format is evaluated at run
        /// time. With current values it reads "...1 to 24 characters ... followed by the
        /// ".brasatec" file extension."
        /// </summary>
        public static readonly string BadStudyNameMessage = string.Format("Please rename it to a name of 1 to {0} characters (letters, numbers, and \"_\" only) followed by the \"{1}\" file extension.",
                                                                            MaxStudyNameLength, FileSuffixStudyFile);
        #endregion
    }
}
