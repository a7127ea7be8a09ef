/*
 * Checks the loaded study and the requested analyses against the license manager.
 * IsLicenseExceeded reads the global study: it first tests the CIW field count through
 * IsCiwLicenseExceeded, then every exercise of each type, and stops at the first limit exceeded.
 * CheckDataAndLimits maps an analysis setting to the product that must be licensed.
 * CheckDataAndLimitsByExerciseType does the same for each exercise type, falling back to demo mode
 * and a sample-data check when the product is not licensed.
 */
using System;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class StudyLicensingHelpers
    {
        public static bool IsCiwLicenseExceeded(ILicenseManager licenseManager)
        {
            // With an unlimited CIW license the field count is not computed.
            if (!licenseManager.IsCiwUnlimited())
            {
                var iCiwSize = GlobalVariablesSingleton.Study.QuestionManager.GetCiwFieldCount(GlobalVariablesSingleton.Study);
                var iLicLimit = licenseManager.GetLicenseLimit(ProductCode.Ciw, LicenseComponent.General);
                // A field count of -1 counts as exceeding the limit, as does any count above it,
                // for example 51 fields against a limit of 50.
                if (iCiwSize > iLicLimit || iCiwSize == -1)
                    return true;
            }
            return false;
        }

        public static bool IsLicenseExceeded(ILicenseManager licenseManager, out string strError)
        {
            // When the CIW limit is exceeded, this empty string is what the caller receives.
            // Otherwise strError ends up holding the value set by the last exercise checked.
            strError = "";

            // Check CIW question limit.
            if (IsCiwLicenseExceeded(licenseManager))
            {
                return true;
            }

            // Exercises are checked in the order ACA, ACBC, CBC, CVA, MaxDiff, and the first
            // exceeded one returns its own message.
            for (var i = 0; i < GlobalVariablesSingleton.Study.AcaManager.Count; i++)
            {
                if (GlobalVariablesSingleton.Study.AcaManager[i].IsLicenseExceeded(out strError))
                    return true;
            }

            // Next check acbc exercise
            for (var i = 0; i < GlobalVariablesSingleton.Study.AcbcManager.Count; i++)
            {
                if (GlobalVariablesSingleton.Study.AcbcManager.GetExercise(i).IsLicenseExceeded(out strError))
                    return true;
            }

            for (var i = 0; i < GlobalVariablesSingleton.Study.CbcManager.Count; i++)
            {
                if (GlobalVariablesSingleton.Study.CbcManager.GetExercise(i).IsLicenseExceeded(out strError))
                    return true;
            }

            for (var i = 0; i < GlobalVariablesSingleton.Study.CvaManager.Count; i++)
            {
                if (GlobalVariablesSingleton.Study.CvaManager.GetExercise(i).IsLicenseExceeded(out strError))
                    return true;
            }

            for (var i = 0; i < GlobalVariablesSingleton.Study.MaxDiffManager.Count; i++)
            {
                if (GlobalVariablesSingleton.Study.MaxDiffManager.GetExercise(i).IsLicenseExceeded(out strError))
                    return true;
            }

            return false;
        }

        public static bool CheckDataAndLimits(ILicenseManager licenseManager, AnalysisSettingsEnum enumSettingsUI)
        {
            bool bIsLicensed = false;

            // Only the license is queried here. Any setting not listed, and any unlicensed
            // product, gives false. Several settings share one product; for example, all four
            // MaxDiff analyses need MaxDiff.
            switch (enumSettingsUI)
            {
                case AnalysisSettingsEnum.CVA_OLS:
                case AnalysisSettingsEnum.CVA_MONOREG:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Cva);
                    break;
                case AnalysisSettingsEnum.CVA_HB:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.CvaHb);
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Aca);
                    break;
                case AnalysisSettingsEnum.ACA_HB:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.AcaHb);
                    break;
                case AnalysisSettingsEnum.CBC_COUNTS:
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Cbc);
                    break;
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.CbcLatentClass);
                    break;
                case AnalysisSettingsEnum.CBC_HB:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.CbcHb);
                    break;
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.MaxDiff);
                    break;
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Acbc);
                    break;
            }
            return bIsLicensed;
        }

        public static void CheckDataAndLimitsByExerciseType(EExerciseType.Enum anaType, out bool bIsDemo, out bool bIsSample, IDialogService dialogService, ILicenseManager licenseManager, DataManager dataManager)
        {
            bIsSample = false;
            bIsDemo = false;
            // Both flags start false, so a licensed product returns with neither demo nor sample
            // set.
            bool bIsLicensed = false;

            switch (anaType)
            {
                case EExerciseType.Enum.CVA:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Cva);
                    // Each known type sets bIsLicensed and then jumps to the UNDEFINED case, which
                    // holds the shared demo handling.
                    goto case EExerciseType.Enum.UNDEFINED;
                case EExerciseType.Enum.ACA:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Aca);
                    goto case EExerciseType.Enum.UNDEFINED;
                case EExerciseType.Enum.CBC:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Cbc);
                    goto case EExerciseType.Enum.UNDEFINED;
                case EExerciseType.Enum.MXD:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.MaxDiff);
                    goto case EExerciseType.Enum.UNDEFINED;
                case EExerciseType.Enum.ACBC:
                    bIsLicensed = licenseManager.IsProductLicensed(ProductCode.Acbc);
                    goto case EExerciseType.Enum.UNDEFINED;
                // UNDEFINED itself arrives here with bIsLicensed still false, so an undefined type
                // always ends in demo mode.
                case EExerciseType.Enum.UNDEFINED:    
                    if (!bIsLicensed)
                    {
                        // An unlicensed type turns on demo mode, and bIsSample is taken from
                        // SampleChecker.CheckForSample.
                        SampleChecker.CheckForSample(anaType, out bIsSample, dialogService, licenseManager, dataManager);
                        bIsDemo = true;
                    }
                    break;
                default:
                    // Any other enum value throws ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(anaType), anaType, null);
            }
        }
    }
}
