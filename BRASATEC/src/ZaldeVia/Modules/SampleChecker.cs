using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Decides whether the open study is an unchanged shipped sample. Each IsSample* check runs its
    /// verifiers in stages, and a later stage runs only if every check in the stage before it
    /// passed. In silent mode a mismatch or any exception gives false; otherwise a mismatch throws
    /// with the last failing check's label.
    /// </summary>
    public static class SampleChecker
    {
        /// <summary>
        /// Format slot {0} receives Item1 of the verifier's LastResult, which is the label of the
        /// check that ended verification, such as "Invalid Respondent Count".
        /// </summary>
        private const string m_strSampleStudyModified =
            "\n\nChanges have been detected in this Lighthouse Studio sample study ({0}). " +
            "\n\nThe sample studies are for demonstration purposes only and will not be allowed in the Analysis Manager or the Simulator if they have been modified.";

        /// <summary>
        /// Function to check if study is any of the sample studies
        /// </summary>
        public static bool IsAnySampleStudy(ILicenseManager licenseManager, IDialogService dialogService, DataManager dataManager)
        {
            //Check Number of exercises
            if (Extensions.ProjectExtensions.GetAllExerciseNames(GlobalVariablesSingleton.Study).Count() != 1)
            {
                // Every sample holds exactly one exercise, so a study with zero or several
                // exercises cannot match any sample and is rejected before any per-type check
                // runs.
                return false;
            }

            //Check if ACA Study
            if (GlobalVariablesSingleton.Study.AcaManager.Count > 0 && SampleChecker.IsSampleAcaStudy(licenseManager, dialogService, dataManager, true))
            {
                // Each per-type check runs silently here, so a mismatch or a missing component
                // moves on to the next exercise type instead of throwing.
                return true;
            }

            //Check if ACBC Study
            if (GlobalVariablesSingleton.Study.AcbcManager.Count > 0 && SampleChecker.IsSampleAcbcStudy(licenseManager, dialogService, dataManager, true))
            {
                return true;
            }

            //Check if CBC Study
            if (GlobalVariablesSingleton.Study.CbcManager.Count > 0 && SampleChecker.IsSampleCbcStudy(licenseManager, dialogService, dataManager, true))
            {
                return true;
            }

            //Check if CVA Study
            if (GlobalVariablesSingleton.Study.CvaManager.Count > 0 && SampleChecker.IsSampleCvaStudy(licenseManager, dialogService, dataManager, true))
            {
                return true;
            }

            //Check if MaxDiff Study
            if (GlobalVariablesSingleton.Study.MaxDiffManager.Count > 0 && SampleChecker.IsSampleMaxDiffStudy(licenseManager, dialogService, dataManager, true))
            {
                return true;
            }

            //Otherwise, was no Sample Study
            return false;
        }

        /// <summary>
        /// Function to check if study is ACBC sample study
        /// </summary>
        public static bool IsSampleAcbcStudy(ILicenseManager licenseManager, IDialogService dialogService, DataManager dataManager, bool bSilent = false)
        {
            //Run Verifications to determine if this is ACBC sample study.
            MultiDelegateVerifier sampleChecker = new MultiDelegateVerifier(
                //Check for proper study name
                () => Tuple.Create<string, bool>("Invalid Study Name", GlobalVariablesSingleton.Study.Name == "acbc"),

                //Check Number of exercises
                () => Tuple.Create<string, bool>("Invalid Exercise Count", GlobalVariablesSingleton.Study.AcbcManager.Count == 1),

                 //Check Exercise Name
                () => Tuple.Create<string, bool>("Invalid Exercise Name", GlobalVariablesSingleton.Study.AcbcManager.GetExercise(0).Name == "CarACBC"),

                 //Check ExerciseId
                () => Tuple.Create<string, bool>("Invalid Exercise Id", GlobalVariablesSingleton.Study.AcbcManager.GetExercise(0).ExerciseId == "1"),

                //Check for proper number of Screeners
                () => Tuple.Create<string, bool>("Invalid Number of Screeners", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.AcbcScreening) == 8),

                //Check for proper number of Must Haves
               () => Tuple.Create<string, bool>("Invalid Number of Must Haves", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.AcbcMustHave) == 4),

                //Check for proper number of Unacceptables
                () => Tuple.Create<string, bool>("Invalid Number of Unacceptables", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.AcbcUnacceptable) == 5),

                //Check for proper number of Tournaments
                () => Tuple.Create<string, bool>("Invalid Number of Tournament", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.AcbcChoice) == 10)
            );

            //Study could throw exception is some parameters are missing
            try
            {
                //If passed to here all verifiers passed
                if (sampleChecker.VerifyAll())
                {
                    // This runs only after the first stage has confirmed the study holds exactly
                    // one ACBC exercise, so GetExercise(0) is already known to exist here.
                    AttributeManager oAttMgr = GlobalVariablesSingleton.Study.AcbcManager.GetExercise(0).AttributeListManager.CreateAttributeManager(false);

                    // SetNewVerifiers replaces the earlier stage's checks. LastResult therefore
                    // reports failures from this stage only, so the error names the first failing
                    // stage.
                    sampleChecker.SetNewVerifiers(
                        //Check Number of attributes
                        () => Tuple.Create<string, bool>("Invalid Number of Attributes", oAttMgr.Count == 7),

                        //Check Number of levels
                        () => Tuple.Create<string, bool>("Invalid Number of Levels", oAttMgr.GetTotalLevelCount() == 21),

                        //Check Attribute List Name
                        () => Tuple.Create<string, bool>("Invalid Attribute List Name", GlobalVariablesSingleton.Study.AcbcManager.GetExercise(0).AttributeListManager.AttributeListName == "RandomizeAttributes")
                    );

                    //If passed to here all verifiers passed
                    if (sampleChecker.VerifyAll())
                    {
                        // Row and column counts are read eagerly, outside the lambdas, so a
                        // DataManager failure is raised here and handled by the catch below, just
                        // as a failing check would be.
                        int iRows = dataManager.RowCount;
                        int iColumns = dataManager.ColumnCount;

                        // The data file must match the shipped respondent file exactly: 300 rows
                        // by 240 columns. Adding or removing even one respondent or column breaks
                        // the match.
                        sampleChecker.SetNewVerifiers
                            (
                                //Check Number of Rows
                                () => Tuple.Create<string, bool>("Invalid Respondent Count", iRows == 300), 

                                //Check Number of Columns
                                () => Tuple.Create<string, bool>("Invalid Data File", iColumns == 240)
                            );

                        //If passed to here all verifiers passed
                        if (sampleChecker.VerifyAll())
                        {
                            //Perfect match! Congrats
                            return true;
                        }
                    }
                }
            }
            catch
            {
                //For silent mode 
                if (bSilent)
                {
                    // In silent mode, an exception from any check (for example, a missing exercise
                    // or attribute list) counts as "not the sample" instead of being passed on to
                    // the caller.
                    return false;
                }

                //For normal mode -> rethrow
                throw;
            }

            //For silent mode 
            if (bSilent)
            {
                // Control reaches this point when some stage's VerifyAll returned false.
                // LastResult then holds the label of the failing check.
                return false;
            }

            //For normal mode 
            throw new Exception(string.Format(m_strSampleStudyModified, sampleChecker.LastResult.Item1));
        }

        /// <summary>
        /// Function to check if sample ACA study
        /// </summary>
        public static bool IsSampleAcaStudy(ILicenseManager licenseManager, IDialogService dialogService, DataManager dataManager, bool bSilent = false)
        {
            // The ACA sample is identified by its study name, its exercise name, 6 attributes with
            // 20 levels in total, ParMaxAtts of 6, and a data file of 100 rows by 100 columns.
            MultiDelegateVerifier sampleChecker = new MultiDelegateVerifier(
                //Check for proper study name
                () => Tuple.Create<string, bool>("Invalid Study Name", GlobalVariablesSingleton.Study.Name == "aca"),

                //Check Number of exercises
                () => Tuple.Create<string, bool>("Invalid Exercise Count", GlobalVariablesSingleton.Study.AcaManager.Count == 1),

                 //Check Exercise Name
                () => Tuple.Create<string, bool>("Invalid Exercise Name", GlobalVariablesSingleton.Study.AcaManager[0].Name == "ACAVacation"),

                 //Check number of attributes
                () => Tuple.Create<string, bool>("Invalid Attribute Count", GlobalVariablesSingleton.Study.AcaManager[0].AttManager.Count == 6),

                //Check total number of levels
                () => Tuple.Create<string, bool>("Invalid Design Parameters", GlobalVariablesSingleton.Study.AcaManager[0].AttManager.GetTotalLevelCount() == 20),

                //Check number of attributes for question
                () => Tuple.Create<string, bool>("Invalid Design Parameters", GlobalVariablesSingleton.Study.AcaManager[0].ParMaxAtts == 6)

            );

            //Study could throw exception is some parameters are missing
            try
            {
                //If passed to here all verifiers passed
                if (sampleChecker.VerifyAll())
                {
                    // These reads run only after the structure checks pass, so a study whose
                    // structure differs never touches the data file.
                    int iRows = dataManager.RowCount;
                    int iColumns = dataManager.ColumnCount;

                    sampleChecker.SetNewVerifiers
                    (
                         //Check Number of Rows
                         () => Tuple.Create<string, bool>("Invalid Respondent Count", iRows == 100),

                         //Check Number of Columns
                         () => Tuple.Create<string, bool>("Invalid Data File", iColumns == 100)
                    );

                    //If has passed to here all verification condition means that this is ACA Sample Study
                    if (sampleChecker.VerifyAll())
                    {
                        return true;
                    }
                }
            }
            catch
            {
                //For silent mode 
                if (bSilent)
                {
                    return false;
                }

                //For normal mode -> rethrow
                throw;
            }

            //For silent mode 
            if (bSilent)
            {
                return false;
            }

            // Non-silent callers get the modified-sample message, with the failing check's label
            // filled into slot {0}.
            throw new Exception(string.Format(m_strSampleStudyModified, sampleChecker.LastResult.Item1));
        }

        /// <summary>
        /// Function to check if study is CVA sample study
        /// </summary>
        public static bool IsSampleCvaStudy(ILicenseManager licenseManager, IDialogService dialogService, DataManager dataManager, bool bSilent = false)
        {
            // The CVA sample must match a specific DesignId along with 21 CVA task questions, 3
            // attributes with 9 levels, and data of 50 rows by 38 columns.
            MultiDelegateVerifier sampleChecker = new MultiDelegateVerifier(
                //Check for proper study name
                () => Tuple.Create<string, bool>("Invalid Study Name", GlobalVariablesSingleton.Study.Name == "cva"),

                //Check Number of exercises
                () => Tuple.Create<string, bool>("Invalid Exercise Count", GlobalVariablesSingleton.Study.CvaManager.Count == 1),

                 //Check Exercise Name
                () => Tuple.Create<string, bool>("Invalid Exercise Name", GlobalVariablesSingleton.Study.CvaManager.GetExercise(0).Name == "CVA"),

                 //Check DesignId
                () => Tuple.Create<string, bool>("Invalid Design Id",  (long)GlobalVariablesSingleton.Study.CvaManager.GetExercise(0).DesignParams.DesignId == 1193934747),

                //Check for proper number of Tasks
                () => Tuple.Create<string, bool>("Invalid Number of tasks", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.Cva) == 21),

                //Check number of attributes
                () => Tuple.Create<string, bool>("Invalid Attribute Count", GlobalVariablesSingleton.Study.CvaManager.GetExercise(0).AttManager.Count == 3),

                 //Check total number of levels
                () => Tuple.Create<string, bool>("Invalid Level Count", GlobalVariablesSingleton.Study.CvaManager.GetExercise(0).AttManager.GetTotalLevelCount() == 9)
            );

            //Study could throw exception is some parameters are missing
            try
            {
                //If passed to here all verifiers passed
                if (sampleChecker.VerifyAll())
                {
                    // The counts are read before the lambdas are built, so each lambda compares
                    // fixed values taken at this moment.
                    int iRows = dataManager.RowCount;
                    int iColumns = dataManager.ColumnCount;

                    sampleChecker.SetNewVerifiers
                    (
                        //Check Number of Rows
                        () => Tuple.Create<string, bool>("Invalid Respondent Count", iRows == 50),

                        //Check Number of Columns
                        () => Tuple.Create<string, bool>("Invalid Data File", iColumns == 38)
                    );

                    //If has passed to here all verification condition means that this is CVA Sample Study
                    if (sampleChecker.VerifyAll())
                    {
                        return true;
                    }
                }
            }
            catch
            {
                //For silent mode 
                if (bSilent)
                {
                    // In silent mode, a failure while reading study or data parameters is reported
                    // as "not a sample".
                    return false;
                }

                //For normal mode -> rethrow
                throw;
            }

            //For silent mode 
            if (bSilent)
            {
                // Silent callers, such as IsAnySampleStudy, get false rather than an exception.
                return false;
            }

            // This message differs from the CheckForSample wording. It names the specific check
            // that failed rather than the exercise type.
            throw new Exception(string.Format(m_strSampleStudyModified, sampleChecker.LastResult.Item1));
        }

        /// <summary>
        /// Function to check if study is MaxDiff sample study
        /// </summary>
        public static bool IsSampleMaxDiffStudy(ILicenseManager licenseManager, IDialogService dialogService, DataManager dataManager, bool bSilent = false)
        {
            // The MaxDiff sample is identified by its DesignId, 20 MAXDIFF set questions, the list
            // name "ReenlistList", and data of 250 rows by 52 columns.
            MultiDelegateVerifier sampleChecker = new MultiDelegateVerifier(
                //Check for proper study name
                () => Tuple.Create<string, bool>("Invalid Study Name", GlobalVariablesSingleton.Study.Name == "mxd"),

                //Check Number of exercises
                () => Tuple.Create<string, bool>("Invalid Exercise Count", GlobalVariablesSingleton.Study.MaxDiffManager.Count == 1),

                 //Check Exercise Name
                () => Tuple.Create<string, bool>("Invalid Exercise Name", GlobalVariablesSingleton.Study.MaxDiffManager.GetExercise(0).Name == "Reenlist"),

                 //Check Design Id
                () => Tuple.Create<string, bool>("Invalid Design Id",  (long)GlobalVariablesSingleton.Study.MaxDiffManager.GetExercise(0).DesignParams.DesignId == 1131360822),

                //Check for proper number of Sets
                () => Tuple.Create<string, bool>("Invalid Number of Sets", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.MaxDiff) == 20),

                //Check List Name
                () => Tuple.Create<string, bool>("Invalid List Name", GlobalVariablesSingleton.Study.MaxDiffManager.GetExercise(0).ListName == "ReenlistList")

            );

            //Study could throw exception is some parameters are missing
            try
            {
                //If passed to here all verifiers passed
                if (sampleChecker.VerifyAll())
                {
                    // These are the same data dimensions that the other sample checks compare, but
                    // the MaxDiff sample expects 250 rows and 52 columns.
                    int iRows = dataManager.RowCount;
                    int iColumns = dataManager.ColumnCount;

                    sampleChecker.SetNewVerifiers
                    (
                        //Check Number of Rows
                        () => Tuple.Create<string, bool>("Invalid Respondent Count", iRows == 250),

                        //Check Number of Columns
                        () => Tuple.Create<string, bool>("Invalid Data File", iColumns == 52)
                    );

                    //If has passed to here all verification condition means that this is MaxDiff Sample Study
                    if (sampleChecker.VerifyAll())
                    {
                        // All three stages passed: the structure matched and the data file
                        // dimensions matched.
                        return true;
                    }

                }
            }
            catch
            {
                //For silent mode 
                if (bSilent)
                {
                    // Any exception thrown during verification becomes false in silent mode.
                    return false;
                }

                //For normal mode -> rethrow
                throw;
            }

            //For silent mode 
            if (bSilent)
            {
                return false;
            }

            // Non-silent failure: the caller receives an exception naming the check that failed.
            throw new Exception(string.Format(m_strSampleStudyModified, sampleChecker.LastResult.Item1));
        }

        /// <summary>
        /// Function to check if study is CBC sample study
        /// </summary>
        public static bool IsSampleCbcStudy(ILicenseManager licenseManager, IDialogService dialogService, DataManager dataManager, bool bSilent = false)
        {
            //Array of # levels
            int[] iNumLvls = { 4, 3, 4 };

            // Each CBC check reads GetExercise(0) and relies on the exercise-count check before
            // it. If the exercise is absent, the exception is caught below; in silent mode that
            // gives false, otherwise it is rethrown.
            MultiDelegateVerifier sampleChecker = new MultiDelegateVerifier(
                //Check for proper study name
                () => Tuple.Create<string, bool>("Invalid Study Name", GlobalVariablesSingleton.Study.Name == "cbc"),

                //Check Number of exercises
                () => Tuple.Create<string, bool>("Invalid Exercise Count", GlobalVariablesSingleton.Study.CbcManager.Count == 1),

                 //Check Exercise Name
                () => Tuple.Create<string, bool>("Invalid Exercise Name", GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).Name == "CBCgolfexercise"),

                 //Check Design Id
                () => Tuple.Create<string, bool>("Invalid Design Id",  (long)GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).DesignId == 1484593826),

                //Check Response Type of discrete choice
                () => Tuple.Create<string, bool>("Invalid Response Type", GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).ResponseType == CbcChoiceTaskResponseType.PerTask),

                //Check None Option of traditional
                () => Tuple.Create<string, bool>("Invalid None Option", GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present),

                //Check Design Type of traditional
                () => Tuple.Create<string, bool>("Invalid Design Type", GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).DesignType == CbcDesignType.Standard),

                 //Check Number of attributes
                () => Tuple.Create<string, bool>("Invalid Attribute Count", GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).AttManager.Count == 3),

                 //Check Number of levels per attribute
                () => Tuple.Create<string, bool>("Invalid Level Count", 
                    iNumLvls.Select((t, i) => GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).AttManager[i].LevelCount == t).All(b => b)),

                 //Check Number of concepts per task
                () => Tuple.Create<string, bool>("Invalid Concepts per Task",  GlobalVariablesSingleton.Study.CbcManager.GetExercise(0).ConceptsPerTask == 3),

                //Check for proper number of Random Tasks
                () => Tuple.Create<string, bool>("Invalid Number of Random Tasks", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.CbcRandom) == 12),

                //Check for proper number of Fixed Tasks
                () => Tuple.Create<string, bool>("Invalid Number of Fixed Tasks", GlobalVariablesSingleton.Study.QuestionManager.Count(q => q.QuestionType == QuestionType.CbcFixed) == 2)
            );

            //Study could throw exception is some parameters are missing
            try
            {
                //If passed to here all verifiers passed
                if (sampleChecker.VerifyAll())
                {
                    // The CBC sample data file must be exactly 250 respondents by 23 columns.
                    int iRows = dataManager.RowCount;
                    int iColumns = dataManager.ColumnCount;

                    sampleChecker.SetNewVerifiers
                    (
                        //Check Number of Rows
                        () => Tuple.Create<string, bool>("Invalid Respondent Count", iRows == 250),

                        //Check Number of Columns
                        () => Tuple.Create<string, bool>("Invalid Data File", iColumns == 23)
                    );

                    //If has passed to here all verification condition means that this is CBC Sample Study
                    if (sampleChecker.VerifyAll())
                    {
                        // Reached only after both the structure stage and the data stage passed.
                        return true;
                    }
                }
            }
            catch
            {
                //For silent mode 
                if (bSilent)
                {
                    // In silent mode, missing attributes or exercises count as a mismatch and
                    // return false.
                    return false;
                }

                //For normal mode -> rethrow
                throw;
            }

            //For silent mode 
            if (bSilent)
            {
                // Control reaches this point only after a verifier failed and no exception was
                // thrown.
                return false;
            }

            // The modified-sample message is filled with the label of the last failing check.
            throw new Exception(string.Format(m_strSampleStudyModified, sampleChecker.LastResult.Item1));
        }

        #region internal methods

        /// <summary>
        /// Maps an analysis setting to the exercise type it analyzes and then runs the type-based
        /// check. Any setting not listed here keeps UNDEFINED.
        /// </summary>
        internal static void CheckForSample(AnalysisSettingsEnum enumSettingsUI, out bool bIsSample, 
                                            IDialogService dialogService, ILicenseManager licenseManager, DataManager dataManager)
        {
            // UNDEFINED is the fallback for settings outside the listed switch cases.
            EExerciseType.Enum anaType = EExerciseType.Enum.UNDEFINED;

            // The switch has no default case, so any setting not listed keeps the UNDEFINED value.
            switch (enumSettingsUI)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    {
                        anaType = EExerciseType.Enum.MXD;
                        break;
                    }
                case AnalysisSettingsEnum.ACA_HB:
                case AnalysisSettingsEnum.ACA_OLS:
                    {
                        anaType = EExerciseType.Enum.ACA;
                        break;
                    }
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    {
                        anaType = EExerciseType.Enum.ACBC;
                        break;
                    }
                case AnalysisSettingsEnum.CVA_HB:
                case AnalysisSettingsEnum.CVA_OLS:
                case AnalysisSettingsEnum.CVA_MONOREG:
                    {
                        anaType = EExerciseType.Enum.CVA;
                        break;
                    }

                case AnalysisSettingsEnum.CBC_COUNTS:
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                case AnalysisSettingsEnum.CBC_HB:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    {
                        anaType = EExerciseType.Enum.CBC;
                        break;
                    }
            }

            // An UNDEFINED type leaves strToCheck empty in the overload below.
            CheckForSample(anaType, out bIsSample, dialogService, licenseManager, dataManager);
        }

        /// <summary>
        /// Sets bIsSample from the study name alone. When the name matches, it runs the matching
        /// full sample check in non-silent mode, so a structural mismatch throws with the detailed
        /// message.
        /// </summary>
        internal static void CheckForSample(EExerciseType.Enum anaType, out bool bIsSample,
                                            IDialogService dialogService, ILicenseManager licenseManager, DataManager dataManager)
        {
            string strToCheck = string.Empty;
            Func<bool> doubleCheck = null;
            // Format {0} is the upper-cased sample name and {1} is the name as entered, for
            // example "CBC" and "cbc".
            string strMsg = "This study does not appear to be the {0} Sample study.  This demo of Lighthouse Studio can only analyze a study named '{1}' if it is the same {0} Sample study that comes with Lighthouse Studio.";

            switch (anaType)
            {
                case EExerciseType.Enum.MXD:
                    {
                        strToCheck = "mxd";

                        doubleCheck = () => IsSampleMaxDiffStudy(licenseManager, dialogService, dataManager);

                        // The MaxDiff text replaces {0} with "MaxDiff", because the upper-cased
                        // name "MXD" would not read as the type name.
                        strMsg = "This study does not appear to be the MaxDiff Sample study.  This demo of Lighthouse Studio can only analyze a study named '{1}' if it is the same MaxDiff Sample study that comes with Lighthouse Studio.";
                        break;
                    }
                case EExerciseType.Enum.ACA:
                    {
                        strToCheck = "aca";

                        doubleCheck = () => IsSampleAcaStudy(licenseManager, dialogService, dataManager);
                        break;
                    }
                case EExerciseType.Enum.CVA:
                    {
                        strToCheck = "cva";

                        doubleCheck = () => IsSampleCvaStudy(licenseManager, dialogService, dataManager);
                        break;
                    }
                case EExerciseType.Enum.ACBC:
                    {
                        strToCheck = "acbc";

                        doubleCheck = () => IsSampleAcbcStudy(licenseManager, dialogService, dataManager);
                        break;
                    }
                case EExerciseType.Enum.CBC:
                    {
                        strToCheck = "cbc";

                        doubleCheck = () => IsSampleCbcStudy(licenseManager, dialogService, dataManager);
                        break;
                    }
                case EExerciseType.Enum.UNDEFINED:
                    {
                        break;
                    }
                default:
                    {
                        // Any enum member not listed here is rejected, so a newly added exercise
                        // type must be handled in this switch.
                        throw new ArgumentOutOfRangeException("anaType", anaType, null);
                    }
            }

            // The comparison is case-sensitive, and only studies with an exact sample name reach
            // the structural check.
            if (GlobalVariablesSingleton.Study.Name == strToCheck)
            {
                // bIsSample is set to true before doubleCheck runs, so it stays true even when
                // that check throws.
                bIsSample = true;

                // doubleCheck calls the non-silent IsSample* method, so a mismatch throws that
                // method's detailed message first. This generic message is therefore used only if
                // the method returns false without throwing.
                if (!doubleCheck())
                {
                    throw new Exception(string.Format(strMsg, strToCheck.ToUpper(), strToCheck));
                }
            }
            else
            {
                bIsSample = false;
            }
        }

        #endregion
    }
}
