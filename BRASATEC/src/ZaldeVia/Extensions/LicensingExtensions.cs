/*
 * Answers licensing questions by comparing limits and product flags from an ILicenseManager with
 * what a project contains. The CIW limit is treated as a ladder of tiers, 50, 100, 500, 1000 and
 * int.MaxValue for unlimited, and IsCiwUnlimited, GetNextCiwSize, IsCiwLicenseExceeded and
 * AllowAddQuestions all read that same limit. IsLicenseExceeded checks the CIW field count first,
 * then asks each exercise in the project's managers in turn and stops at the first one that
 * reports a problem. The remaining methods map an analysis type, an exercise type or a project's
 * exercise counts onto IsProductLicensed calls.
 */
using System;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Extension methods for <see cref="ILicenseManager"/>
    /// </summary>
    public static class LicensingExtensions
    {
        /// <summary>
        /// A general CBC limit at or above this value is what HasCbcAdm treats as allowing ADM.
        /// </summary>
        private const int CbcAdmMaxAttributes = 250;

        /// <summary>
        /// CIW size tiers as returned by GetLicenseLimit; GetNextCiwSize steps from each tier to
        /// the one above it.
        /// </summary>
        private const int CiwSize50 = 50;
        private const int CiwSize100 = 100;
        private const int CiwSize500 = 500;
        private const int CiwSize1000 = 1000;
        /// <summary>
        /// int.MaxValue marks an unlimited CIW license in both IsCiwUnlimited and GetNextCiwSize.
        /// </summary>
        private const int CiwSizeUnlimited = int.MaxValue;

        /// <summary>
        /// True if license allows for ADM
        /// </summary>
        /// <param name="licenseManager">The license manager.</param>
        /// <returns></returns>
        public static bool HasCbcAdm(this ILicenseManager licenseManager)
        {
            // Uses >=, so a general CBC limit of 250 or more counts and a limit of 249 does not.
            return licenseManager.GetLicenseLimit(ProductCode.Cbc, LicenseComponent.General) >= CbcAdmMaxAttributes;
        }

        /// <summary>
        /// Only the exact value int.MaxValue counts as unlimited; 1000 or any other value is a
        /// finite limit here.
        /// </summary>
        public static bool IsCiwUnlimited(this ILicenseManager licenseManager)
        {
            return licenseManager.GetLicenseLimit(ProductCode.Ciw, LicenseComponent.General) == CiwSizeUnlimited;
        }

        /// <summary>
        /// Gets the next CIW size based on license.
        /// Returns the size tier following the current one.
        /// </summary>
        /// <param name="licenseManager">The license manager.</param>
        /// <returns></returns>
        public static int GetNextCiwSize(this ILicenseManager licenseManager)
        {
            // Demo mode always offers the smallest tier, whatever limit is stored.
            if (licenseManager.CurrentLicensingMode == LicensingMode.Demo)
                return CiwSize50;

            // Example: a current limit of 100 yields 500; 1000 and unlimited both yield unlimited,
            // since no tier lies above 1000.
            switch (licenseManager.GetLicenseLimit(ProductCode.Ciw, LicenseComponent.General))
            {
                case CiwSize50:
                    return CiwSize100;
                case CiwSize100:
                    return CiwSize500;
                case CiwSize500:
                    return CiwSize1000;
                case CiwSize1000:
                case CiwSizeUnlimited:
                    return CiwSizeUnlimited;
                default:
                    // A limit that matches no tier, such as 0 or 250, falls back to the 50 tier.
                    return CiwSize50;
            }
        }

        public static bool IsCiwLicenseExceeded(this ILicenseManager licenseManager,
            ILighthouseProject lighthouseProject)
        {
            // An unlimited license returns before the project's CIW field count is computed.
            if(licenseManager.IsCiwUnlimited())
                return false;

            var ciwCount = lighthouseProject.QuestionManager.GetCiwFieldCount(lighthouseProject);
            var currentLimit = licenseManager.GetLicenseLimit(ProductCode.Ciw, LicenseComponent.General);
            // A field count of -1 from GetCiwFieldCount also counts as exceeded; otherwise 101
            // fields against a limit of 100 exceeds it, while exactly 100 does not.
            if (ciwCount > currentLimit || ciwCount == -1)
            {
                return true;
            }

            return false;
        }

        #region Actional License Warnings

        /// <summary>
        ///     Returns true if the given project exceeds the license limits.
        /// </summary>
        /// <param name="licenseManager">The license manager.</param>
        /// <param name="lighthouseProject"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static bool IsLicenseExceeded(this ILicenseManager licenseManager,
            ILighthouseProject lighthouseProject,
            out string strError)
        {
            // The out parameter is set before any check because it must be assigned on every path;
            // when the CIW check is what fails, the message stays empty.
            strError = "";
            if (IsCiwLicenseExceeded(licenseManager, lighthouseProject))
            {
                return true;
            }

            // Managers are checked in the order ACA, ACBC, CBC, CVA, MaxDiff, and the first
            // exercise that reports an excess supplies strError and ends the search.
            for (var i = 0; i < lighthouseProject.AcaManager.Count; i++)
            {
                if (lighthouseProject.AcaManager[i].IsLicenseExceeded(out strError))
                {
                    return true;
                }
            }
            for (var i = 0; i < lighthouseProject.AcbcManager.Count; i++)
            {
                if (lighthouseProject.AcbcManager[i].IsLicenseExceeded(out strError))
                {
                    return true;
                }
            }
            for (var i = 0; i < lighthouseProject.CbcManager.Count; i++)
            {
                if (lighthouseProject.CbcManager[i].IsLicenseExceeded(out strError))
                {
                    return true;
                }
            }
            for (var i = 0; i < lighthouseProject.CvaManager.Count; i++)
            {
                if (lighthouseProject.CvaManager[i].IsLicenseExceeded(out strError))
                {
                    return true;
                }
            }
            for (var i = 0; i < lighthouseProject.MaxDiffManager.Count; i++)
            {
                if (lighthouseProject.MaxDiffManager[i].IsLicenseExceeded(out strError))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps an analysis type to the product whose license it needs, with several analysis types
        /// sharing one product; any type not listed in the switch returns false.
        /// </summary>
        public static bool CheckDataAndLimits(this ILicenseManager licenseManager, AnalysisType enumSettingsUI)
        {
            bool isLicensed = false;

            switch (enumSettingsUI)
            {
                case AnalysisType.CvaOls:
                case AnalysisType.CvaMonotoneRegression:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.Cva);
                    break;
                case AnalysisType.CvaHb:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.CvaHb);
                    break;
                case AnalysisType.AcaOls:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.Aca);
                    break;
                case AnalysisType.AcaHb:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.AcaHb);
                    break;
                case AnalysisType.CbcCounts:
                case AnalysisType.CbcLogit:
                case AnalysisType.CbcInteractionSearch:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.Cbc);
                    break;
                case AnalysisType.CbcLatentClass:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.CbcLatentClass);
                    break;
                case AnalysisType.CbcHb:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.CbcHb);
                    break;
                case AnalysisType.MaxDiffHb:
                case AnalysisType.MaxDiffCounts:
                case AnalysisType.MaxDiffLogit:
                case AnalysisType.MaxDiffLatentClass:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.MaxDiff);
                    break;
                case AnalysisType.AcbcHb:
                case AnalysisType.AcbcMonotoneRegression:
                case AnalysisType.AcbcNoneThreshold:
                case AnalysisType.AcbcCounts:
                case AnalysisType.AcbcInteractionSearch:
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.Acbc);
                    break;
                case AnalysisType.KeyDriverAnalysis:
                case AnalysisType.StackedKeyDriverAnalysis:
                case AnalysisType.EnsembleClustering:
                case AnalysisType.HierarchicalClustering:
                case AnalysisType.KMeansClustering:
                case AnalysisType.LatentClassClustering:
                case AnalysisType.HdbscanClustering:
                case AnalysisType.HierarchicalBayesRegression:
                case AnalysisType.LogisticRegression:
                case AnalysisType.OlsRegression:
                case AnalysisType.CrossTabulation:
                    // Key driver, clustering, regression and cross-tabulation analyses are all
                    // covered by the CIW product license.
                    isLicensed = licenseManager.IsProductLicensed(ProductCode.Ciw);
                    break;

            }
            return isLicensed;
        }

        /// <summary>
        /// Check to see if user has a license for specific Exercise.
        /// </summary>
        public static void CheckDataAndLimitsByExerciseType(
            this ILicenseManager licenseManager,
            ILighthouseProject lighthouseProject,
            ExerciseType exerciseType,
            out bool bIsDemo, out bool bIsSample)
        {
            // Both flags start false and stay false when the exercise's product is licensed.
            bIsSample = false;
            bIsDemo = false;

            bool bLicensed;

            switch (exerciseType)
            {
                case ExerciseType.Aca:
                    bLicensed = licenseManager.IsProductLicensed(ProductCode.Aca);
                    break;
                case ExerciseType.Acbc:
                    bLicensed = licenseManager.IsProductLicensed(ProductCode.Acbc);
                    break;
                case ExerciseType.Cbc:
                    bLicensed = licenseManager.IsProductLicensed(ProductCode.Cbc);
                    break;
                case ExerciseType.Cva:
                    bLicensed = licenseManager.IsProductLicensed(ProductCode.Cva);
                    break;
                case ExerciseType.MaxDiff:
                    bLicensed = licenseManager.IsProductLicensed(ProductCode.MaxDiff);
                    break;
                default:
                    // An exercise type with no product mapping throws here instead of being
                    // reported as unlicensed.
                    throw new ArgumentOutOfRangeException(nameof(exerciseType), exerciseType, null);
            }

            // An unlicensed product marks the exercise as demo, and the project's CheckForSample
            // decides whether it is a sample.
            if (!bLicensed)
            {
                bIsSample = lighthouseProject.CheckForSample(exerciseType);
                bIsDemo = true;
            }

        }

        /// <summary>
        /// Returns false if a product has been invalidated b/c of a license.
        /// </summary>
        public static bool IsLicensed(this ILicenseManager licenseManager, ILighthouseProject lighthouseProject)
        {
            // A null project counts as unlicensed and does not throw.
            if (lighthouseProject == null) return false;

            // Evaluation mode is never licensed
            if (licenseManager.CurrentLicensingMode == LicensingMode.Demo)
            {
                return false;
            }

            // Not licensed if the project holds exercises of an unlicensed product.
            if (licenseManager.IsProductLicensed(ProductCode.Aca) == false && lighthouseProject.AcaManager.Count > 0)
            {
                return false;
            }
            if (licenseManager.IsProductLicensed(ProductCode.Acbc) == false && lighthouseProject.AcbcManager.Count > 0)
            {
                return false;
            }
            if (licenseManager.IsProductLicensed(ProductCode.Cbc) == false && lighthouseProject.CbcManager.Count > 0)
            {
                return false;
            }
            // For example, with no CVA license the project still passes this check when
            // CvaManager.Count is zero.
            if (licenseManager.IsProductLicensed(ProductCode.Cva) == false && lighthouseProject.CvaManager.Count > 0)
            {
                return false;
            }
            if (licenseManager.IsProductLicensed(ProductCode.MaxDiff) == false && lighthouseProject.MaxDiffManager.Count > 0)
            {
                return false;
            }

            // Reached when none of the five checks found an unlicensed product that has exercises
            // in the project.
            return true;
        }
        #endregion

        /// <summary>
        /// Decides whether currentQuestionCount more CIW fields may be added by comparing the new
        /// total with the next tier from GetNextCiwSize, not with the current limit. Example: with
        /// a 50 license and 40 fields, adding 60 gives 100, which is allowed because the next tier
        /// is 100, while adding 61 is refused.
        /// </summary>
        public static bool AllowAddQuestions(this ILicenseManager licenseManager, ILighthouseProject lighthouseProject, int currentQuestionCount)
        {
            var allow = true;
            var currentCiwFieldCount = lighthouseProject.QuestionManager.GetCiwFieldCount(lighthouseProject);

            // A count of -1 blocks adding even under an unlimited license, because it is checked
            // before IsCiwUnlimited.
            if (currentCiwFieldCount == -1)
            {
                allow = false;
            }
            else if (!licenseManager.IsCiwUnlimited() && (currentCiwFieldCount + currentQuestionCount) > licenseManager.GetNextCiwSize())
            {
                allow = false;
            }
            return allow;
        }
    }
}
