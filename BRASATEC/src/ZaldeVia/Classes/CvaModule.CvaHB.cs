/*
 * Holds the hierarchical Bayes settings of a CVA analysis: burn-in and draw counts, prior degrees
 * of freedom and variance, random seed, and three lists of output file options. It persists in two
 * ways: a line-based study file that starts with a version number, and the serialization pair
 * GetObjectData and the SerializationInfo constructor. Load picks a reader by version; version 1
 * files lack the option lists and load only once the study file agrees to convert. Clone, Equals
 * and GetHashCode all work on the same eight values, and GetAnalysisSettingsSummary turns them
 * into labelled rows for display.
 */
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Linq;
using System.Runtime.Serialization;
using WPF.Core;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.ObjectModel;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Classes
{
    [Serializable]
    public class CCvaHbSettings : StorableModel<CCvaHbSettings>
    {
        /// <summary>
        /// Save always writes this number; Load accepts it and the older version 1.
        /// </summary>
        private const int CurrentVersion = 2;

        public override void Load(StudyFile studyFile)
        {
            // The version line comes first; any other version throws with the current stream line
            // in the message.
            int iVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> action;
            bool isConvert = true;
            switch (iVersion)
            {
                case 1:
                    action = ReadStudyFileVersion1;
                    break;
                case 2:
                    action = ReadStudyFileCurrentVersion;
                    isConvert = false;
                    break;
                default:
                    throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Refusing conversion throws before anything is read, so the settings keep their prior
            // values.
            if (isConvert && !studyFile.ShouldConvert()) { throw new StudyConversionCancelException("The study load has been canceled."); }

            action(studyFile);
        }

        public override void Save(StudyFile studyFile)
        {
            // The write order must match ReadStudyFileCurrentVersion line for line, or later
            // fields will be read into the wrong properties.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(this.PriorVariance);
            studyFile.Stream.WriteLine(this.NumBurnInIters);
            studyFile.Stream.WriteLine(this.NumDraws);
            studyFile.Stream.WriteLine(this.PriorDegreesOfFreedom);
            studyFile.Stream.WriteLine(this.RandomStartingSeed);
            // Each option list is one line of enum values written as integer strings.
            studyFile.Stream.WriteLineList(this.SelectedFileWriteReportOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(this.SelectedFileWriteUtilityOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(this.SelectedFileWriteMiscOptions.Select(v => ((int)v).ToString()).ToList());
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match those read by the serialization constructor; renaming one on
            // either side breaks deserialization.
            info.AddValue("PriorVariance", this.PriorVariance);
            info.AddValue("NumBurnInIters", this.NumBurnInIters);
            info.AddValue("NumDraws", this.NumDraws);
            info.AddValue("PriorDegreesOfFreedom", this.PriorDegreesOfFreedom);
            info.AddValue("RandomStartingSeed", this.RandomStartingSeed);
            info.AddValue("SelectedFileWriteUtilityOptions", this.SelectedFileWriteUtilityOptions);
            info.AddValue("SelectedFileWriteMiscOptions", this.SelectedFileWriteMiscOptions);
            info.AddValue("SelectedFileWriteReportOptions", this.SelectedFileWriteReportOptions);
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            PriorVariance = oStudyFile.Stream.ReadLineDouble();
            NumBurnInIters = oStudyFile.Stream.ReadLineInt32();
            NumDraws = oStudyFile.Stream.ReadLineInt32();
            PriorDegreesOfFreedom = oStudyFile.Stream.ReadLineInt32();
            RandomStartingSeed = oStudyFile.Stream.ReadLineInt32();
            // Each stored string is parsed with Convert.ToInt32 and cast, so non-numeric text
            // throws, while an unknown integer still becomes an enum value.
            SelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            SelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            SelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
        }

        /// <summary>
        /// Version 1 holds only the five scalar fields; the option lists keep whatever this
        /// instance already held, which is empty lists on a newly constructed instance.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            PriorVariance = oStudyFile.Stream.ReadLineDouble();
            NumBurnInIters = oStudyFile.Stream.ReadLineInt32();
            NumDraws = oStudyFile.Stream.ReadLineInt32();
            PriorDegreesOfFreedom = oStudyFile.Stream.ReadLineInt32();
            RandomStartingSeed = oStudyFile.Stream.ReadLineInt32();
        }

        #region Constructors

        /// <summary>
        /// Defaults: 10000 burn-in iterations and 10000 draws, prior variance 2, 5 degrees of
        /// freedom, seed 1, and no output files selected.
        /// </summary>
        public CCvaHbSettings()
        {
            PriorVariance = 2.0f;
            NumBurnInIters = 10000;
            NumDraws = 10000;
            PriorDegreesOfFreedom = 5;
            RandomStartingSeed = 1;
            SelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            SelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
            SelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
        }

        /// <summary>
        /// A missing key makes SerializationInfo throw a SerializationException, so data saved
        /// without the option lists cannot be read here.
        /// </summary>
        public CCvaHbSettings(SerializationInfo info, StreamingContext context)
        {
            PriorVariance = info.GetDouble("PriorVariance");
            NumBurnInIters = info.GetInt32("NumBurnInIters");
            NumDraws = info.GetInt32("NumDraws");
            PriorDegreesOfFreedom = info.GetInt32("PriorDegreesOfFreedom");
            RandomStartingSeed = info.GetInt32("RandomStartingSeed");
            SelectedFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("SelectedFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
            SelectedFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("SelectedFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
            SelectedFileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("SelectedFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
        }
        #endregion

        public int NumBurnInIters {get;set;}
        public int NumDraws { get; set;}
        public int PriorDegreesOfFreedom { get; set;}
        public double PriorVariance {get;set;}
        public int RandomStartingSeed {get;set;}
        public ObservableCollection<ReportFileOptions> SelectedFileWriteReportOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> SelectedFileWriteUtilityOptions {get;set;}
        public ObservableCollection<MiscFileOptions> SelectedFileWriteMiscOptions {get;set;}

        /// <summary>
        /// The lists are copied into new collections, so adding to or removing from the clone's
        /// options leaves the original unchanged.
        /// </summary>
        public override CCvaHbSettings Clone()
        {
            return new CCvaHbSettings
            {
                NumBurnInIters = this.NumBurnInIters,
                NumDraws = this.NumDraws,
                PriorDegreesOfFreedom = this.PriorDegreesOfFreedom,
                PriorVariance = this.PriorVariance,
                RandomStartingSeed = this.RandomStartingSeed,
                SelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(this.SelectedFileWriteMiscOptions),
                SelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(this.SelectedFileWriteReportOptions),
                SelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedFileWriteUtilityOptions)
            };

        }

        /// <summary>
        /// Always returns four rows; the seed gets a fifth row only when it differs from the
        /// default of 1.
        /// </summary>
        public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            var rtn = new ObservableCollection<BasicSettingViewModel>();

            rtn.Add(new BasicSettingViewModel()
            {
                Label = "Number of burn in iterations",

                Value = NumBurnInIters.ToString()
            });

            rtn.Add(new BasicSettingViewModel()
            {
                Label = "Number of draws",

                Value = NumDraws.ToString()
            });

            rtn.Add(new BasicSettingViewModel()
            {
                Label = "Prior degrees of freedom",

                Value = PriorDegreesOfFreedom.ToString()
            });

            rtn.Add(new BasicSettingViewModel()
            {
                Label = "Prior variance",

                Value = PriorVariance.ToString()
            });

            if (this.RandomStartingSeed != 1)
            {
                rtn.Add(new BasicSettingViewModel()
                {
                    Label = "Random seed",

                    Value = RandomStartingSeed.ToString()
                });
            }
            
            return rtn;

        }

        #region Overrides

        /// <summary>
        /// Lists are compared in order, so options {A, B} and {B, A} make two settings unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var oCvaHBSettings = (CCvaHbSettings)obj;

            return PriorVariance == oCvaHBSettings.PriorVariance &&                                  
                   NumBurnInIters == oCvaHBSettings.NumBurnInIters &&
                   NumDraws == oCvaHBSettings.NumDraws && 
                   PriorDegreesOfFreedom == oCvaHBSettings.PriorDegreesOfFreedom &&
                   RandomStartingSeed == oCvaHBSettings.RandomStartingSeed &&
                   SelectedFileWriteUtilityOptions.SequenceEqual(oCvaHBSettings.SelectedFileWriteUtilityOptions) &&
                   SelectedFileWriteMiscOptions.SequenceEqual(oCvaHBSettings.SelectedFileWriteMiscOptions) &&
                   SelectedFileWriteReportOptions.SequenceEqual(oCvaHBSettings.SelectedFileWriteReportOptions);
        }

        /// <summary>
        /// Multiplies the parts together, so a zero hash from any field makes the whole result
        /// zero; the lists hash by their contents in order.
        /// </summary>
        public override int GetHashCode()
        {
            // An empty list hashes to 17 and a one-item list to 17 * 31 + the item's hash; the
            // products wrap on overflow in the default unchecked context.
            return 71 * PriorVariance.GetHashCode() * NumBurnInIters.GetHashCode() * NumDraws.GetHashCode() *
                   PriorDegreesOfFreedom.GetHashCode() * RandomStartingSeed.GetHashCode()*
                   SelectedFileWriteUtilityOptions.Aggregate(17, (h, v) => h * 31 + v.GetHashCode()) * SelectedFileWriteMiscOptions.Aggregate(17, (h, v) => h * 31 + v.GetHashCode())
                   * SelectedFileWriteReportOptions.Aggregate(17, (h, v) => h * 31 + v.GetHashCode());
        }

        #endregion
    }
}
