using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.Models
{
    public class CCbcCountsReportSettings : StorableModel<CCbcCountsReportSettings>
    {
        #region Private Fields
        /// <summary>
        /// Must stay equal to the case in Load that skips conversion and reads with
        /// ReadStudyFileCurrentVersion.
        /// </summary>
        private const int CurrentVersion = 4;
        private List<int> _levelsOfAnalysis;
        #endregion Private Fields

        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CCbcCountsReportSettings"/> class.
        /// </summary>
        public CCbcCountsReportSettings()
        {
            BestWorstTaskType = CbcBestWorstBuildOptions.None;
            Banners = new List<string>();
            // By default, main effects (1) and two-way (2) are analysed.
            LevelsOfAnalysis = new List<int> { 1, 2 };
            Precision = 3;
            SelectedReportFileOptions = new ObservableCollection<ReportFileOptions>();
            SelectedUtilityFileOptions = new ObservableCollection<UtilityFileOptions>();
            SelectedMiscFileOptions = new ObservableCollection<MiscFileOptions>();
        }
        #endregion Public Constructors

        #region Public Properties
        /// <summary>
        /// Gets or sets the banners.
        /// </summary>
        public List<string> Banners { get; set; }
        /// <summary>
        /// Gets or sets the type of the best worst task.
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
        /// <summary>
        /// Gets or sets the levels of analysis.
        /// </summary>
        public List<int> LevelsOfAnalysis
        {
            get
            {
                // Sorts the stored list in place on every read, so callers, Save, Clone and Equals
                // always see the levels in ascending order. For example, {2, 1} is returned as {1,
                // 2}.
                _levelsOfAnalysis.Sort();
                return _levelsOfAnalysis;
            }
            set { _levelsOfAnalysis = value; }
        }
        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        public int Precision { get; set; }
        /// <summary>
        /// Gets or sets the selected report file options.
        /// </summary>
        public ObservableCollection<ReportFileOptions> SelectedReportFileOptions { get; set; }
        /// <summary>
        /// Gets or sets the selected utility file options.
        /// </summary>
        public ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions { get; set; }
        /// <summary>
        /// Gets or sets the selected misc file options.
        /// </summary>
        public ObservableCollection<MiscFileOptions> SelectedMiscFileOptions { get; set; }
        #endregion Public Properties

        /// <summary>
        /// Gets the analysis settings summary.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            var settings = new List<BasicSettingViewModel>();
            var levelsOfAnalysisPrint = new List<string>();
            // Levels 1, 2 and 3 are the only ones given a label. Any other value in the list is
            // left out of the summary text.
            if (LevelsOfAnalysis.ToArray().Contains(1)) levelsOfAnalysisPrint.Add("Main effects");
            if (LevelsOfAnalysis.ToArray().Contains(2)) levelsOfAnalysisPrint.Add("Two-way");
            if (LevelsOfAnalysis.ToArray().Contains(3)) levelsOfAnalysisPrint.Add("Three-way");
            settings.Add(new BasicSettingViewModel
            {
                Label = "Levels of analysis",
                Value = string.Join(", ", levelsOfAnalysisPrint)
            });

            // The banners row is omitted when there are no banners.
            if (Banners != null && Banners.Count > 0)
            {
                settings.Add(new BasicSettingViewModel
                {
                    Label = "Banners",
                    Value = string.Join(", ", Banners)
                });
            }

            // A best/worst type of None adds no row to the summary.
            if (BestWorstTaskType != CbcBestWorstBuildOptions.None)
                settings.Add(new BasicSettingViewModel
			    {
				    Label = "Best worst task type",
				    Value = BestWorstTaskType.ToString()
			    });
                                                                            
            return settings;
        }
        #region Public Methods
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override CCbcCountsReportSettings Clone()
        {
            // New collections are built so that editing the clone's lists does not change this
            // instance, and the reverse.
            var oClone = new CCbcCountsReportSettings()
            {
                Banners = new List<string>(Banners),
                LevelsOfAnalysis = new List<int>(LevelsOfAnalysis),
                BestWorstTaskType = BestWorstTaskType,
                Precision = Precision,
                SelectedReportFileOptions = new ObservableCollection<ReportFileOptions>(SelectedReportFileOptions),                    
                SelectedUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(SelectedUtilityFileOptions),                                                          
                SelectedMiscFileOptions = new ObservableCollection<MiscFileOptions>(SelectedMiscFileOptions),
            };
            return oClone;
        }
        /// <summary>
        /// Loads from study file.
        /// </summary>
        /// <param name="studyFile">The study file.</param>
        /// <param name="projectConversion">The command.</param>
        /// <exception cref="Exception">Invalid study file version on line {0}.</exception>
        /// <exception cref="StudyConversionCancelException">The study load has been canceled.</exception>
        public override void Load(StudyFile studyFile, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, params object[] misc)
        {
            // The version line comes first in the block and decides which reader parses the lines
            // that follow. Any value outside 1 to 4 stops the load.
            var version = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> loadAction;
            bool shouldStudyConvert = true;
            switch (version)
            {
                case 4:
                    loadAction = ReadStudyFileCurrentVersion;
                    shouldStudyConvert = false;
                    break;
                case 3:
                    loadAction = ReadStudyFileVersion3;
                    break;
                case 2:
                    loadAction = ReadStudyFileVersion2;
                    break;
                case 1:
                    loadAction = ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
            // Only versions older than the current one need the user's consent to convert. Version
            // 4 loads without asking. A refusal throws before any field is read, so the instance
            // keeps its prior values.
            if (shouldStudyConvert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
            loadAction(studyFile);
        }

        /// <summary>
        /// Saves to study file.
        /// </summary>
        /// <param name="studyFile">The study file.</param>
        public override void Save(StudyFile studyFile, params object[] misc)
        {
            //This function writes 'Banners', 'LevelOfAnalysis', 'Precision' and 'BestWorstTaskType' to the study file.

            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLineList(Banners);

            studyFile.Stream.WriteLineInt32Array(LevelsOfAnalysis.ToArray());
            // The best/worst type is stored as its integer value, so the numeric values of
            // CbcBestWorstBuildOptions must stay stable for saved studies to reload.
            studyFile.Stream.WriteLine((Int32)BestWorstTaskType);
            studyFile.Stream.WriteLine(Precision);

           //Write out selected reports, utilities and miscelaneous

            studyFile.Stream.WriteLineList(SelectedReportFileOptions.Select(v => v.ToDescription()).ToList());
            studyFile.Stream.WriteLineList(SelectedUtilityFileOptions.Select(v => v.ToDescription()).ToList());
            studyFile.Stream.WriteLineList(SelectedMiscFileOptions.Select(v => v.ToDescription()).ToList());
        }
        #endregion Public Methods

        #region Private Methods
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            Banners = oStudyFile.Stream.ReadLineList();
            LevelsOfAnalysis = oStudyFile.Stream.ReadLineInt32Array().ToList();
            BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
            Precision = oStudyFile.Stream.ReadLineInt32();
            // Each option list is read back through its description, in the same order Save wrote
            // it.
            SelectedReportFileOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(EnumerationExtensions.FromDescription<ReportFileOptions>));
            SelectedUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(EnumerationExtensions.FromDescription<UtilityFileOptions>));
            SelectedMiscFileOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(EnumerationExtensions.FromDescription<MiscFileOptions>));
        }

        private void ReadStudyFileVersion3(StudyFile oStudyFile)
        {
            Banners = oStudyFile.Stream.ReadLineList();
            // Version 3 has one extra integer line between banners and levels. It is read and
            // discarded; otherwise the layout matches version 4.
            oStudyFile.Stream.ReadLineInt32();
            LevelsOfAnalysis = oStudyFile.Stream.ReadLineInt32Array().ToList();
            BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
            Precision = oStudyFile.Stream.ReadLineInt32();
            SelectedReportFileOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(EnumerationExtensions.FromDescription<ReportFileOptions>));
            SelectedUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(EnumerationExtensions.FromDescription<UtilityFileOptions>));
            SelectedMiscFileOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(EnumerationExtensions.FromDescription<MiscFileOptions>));
            
        }

        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            //Read Banners
            Banners = oStudyFile.Stream.ReadLineList();
            // Version 2 has no file-option lists. Those three collections keep whatever values
            // they held before the load.
            oStudyFile.Stream.ReadLineInt32(); //(obsolete) hasOutliers
            LevelsOfAnalysis = oStudyFile.Stream.ReadLineInt32Array().ToList();
            BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
            Precision = oStudyFile.Stream.ReadLineInt32();
        }

        /// <summary>
        /// Reads the study file of version 1 and assigns it to current version
        /// </summary>
        /// <param name="oStudyFile">The study file.</param>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            //Read Banner
            var sBanner = oStudyFile.Stream.ReadLine();
            // Version 1 held a single banner line. A blank or whitespace line means no banner.
            if (!string.IsNullOrWhiteSpace(sBanner))
            {
                // Appends to the list already held rather than replacing it. This relies on the
                // list created in the constructor.
                Banners.Add(sBanner);
            }

            //Read hasOutliers (obsolete)
            oStudyFile.Stream.ReadLineInt32();

            //Read LevelsOfAnalysis
            LevelsOfAnalysis = oStudyFile.Stream.ReadLineInt32Array().ToList();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var input = obj as CCbcCountsReportSettings;
            if (input == null) return false;
            // Banners and the three file-option collections are compared in order, so the same
            // items in a different order are not equal. Levels are compared after the getter sorts
            // them.
            return Banners.SequenceEqual(input.Banners) &&
                LevelsOfAnalysis.SequenceEqual(input.LevelsOfAnalysis) &&
                BestWorstTaskType == input.BestWorstTaskType &&
                Precision == input.Precision &&
                SelectedReportFileOptions.SequenceEqual(input.SelectedReportFileOptions) &&
                SelectedUtilityFileOptions.SequenceEqual(input.SelectedUtilityFileOptions) &&
                SelectedMiscFileOptions.SequenceEqual(input.SelectedMiscFileOptions);  

        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return 71 * SequenceHash(Banners) * SequenceHash(LevelsOfAnalysis) * BestWorstTaskType.GetHashCode() * Precision.GetHashCode() * SequenceHash(SelectedReportFileOptions) * SequenceHash(SelectedUtilityFileOptions) * SequenceHash(SelectedMiscFileOptions);
        }

        private static int SequenceHash<T>(IEnumerable<T> items)
        {
            unchecked
            {
                return items.Aggregate(17, (h, v) => h * 31 + EqualityComparer<T>.Default.GetHashCode(v));
            }
        }
        #endregion Private Methods
    }
}
