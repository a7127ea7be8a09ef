/*
 * Holds the sampling and prior settings for a MaxDiff score estimation, together with a set of
 * constraints. It moves them between memory, a study file and a summary list for display. The
 * constructor calls RestoreDefaults, so a new instance starts at the values that IsDefaults checks
 * for. Save writes a version line and then the values in a fixed order, and
 * ReadStudyFileCurrentVersion reads them back in that same order, with the constraints last.
 * Clone, Equals and GetHashCode all cover the same six values.
 */
using System;
using System.Collections.ObjectModel;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffScoresSettings
    {
        public MaxDiffScoresSettings()
        {
            RestoreDefaults();
        }

        public CTupleArray Constraints { get; set; }

        public int NumBurnInIters { get; set; }

        /// <summary>
        /// These *Default fields are the baseline that IsDefaults compares against. RestoreDefaults
        /// assigns matching literals instead of reading these fields, so the two only agree while
        /// both are kept equal.
        /// </summary>
        public int NumBurnInItersDefault = 20000;

        public int NumDraws { get; set; }

        public int NumDrawsDefault = 10000;

        public int PriorDegreesOfFreedom { get; set; }

        public int PriorDegreesOfFreedomDefault = 5;

        public double PriorVariance { get; set; }

        public double PriorVarianceDefault = 1.0;

        public int RandomStartingSeed { get; set; }

        public int RandomStartingSeedDefault = 1;

        /// <summary>
        /// Version number that Save writes first; Load accepts only this value.
        /// </summary>
        const int m_lCurrentVersion = 1;

        public void Load(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // The first line is the format version. Any value other than 1 throws before a field
            // is read, and the message names the stream's current line.
            var version = oStudyFile.Stream.ReadLineInt32();
            var convert = true;
            switch (version)
            {
                case 1:
                    ReadStudyFileCurrentVersion(oStudyFile, projectConversion);
                    convert = false;
                    break;
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", oStudyFile.Stream.Line));
            }
            if (convert && !oStudyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
        }

        public MaxDiffScoresSettings Clone()
        {
            // The constructor runs RestoreDefaults before this initializer, so every listed
            // property is then overwritten. Constraints gets its own copy through
            // CTupleArray.Clone instead of sharing this instance's object.
            return new MaxDiffScoresSettings
            {
                PriorVariance = PriorVariance,
                NumBurnInIters = NumBurnInIters,
                NumDraws = NumDraws,
                PriorDegreesOfFreedom = PriorDegreesOfFreedom,
                RandomStartingSeed = RandomStartingSeed,
                Constraints = Constraints.Clone()
            };
        }

        public override bool Equals(object obj)
        {
            var mdss = (MaxDiffScoresSettings)obj;
            return PriorVariance == mdss.PriorVariance &&
                NumBurnInIters == mdss.NumBurnInIters &&
                NumDraws == mdss.NumDraws &&
                PriorDegreesOfFreedom == mdss.PriorDegreesOfFreedom &&
                RandomStartingSeed == mdss.RandomStartingSeed &&
                Constraints.Equals(mdss.Constraints);
        }

        public override int GetHashCode()
        {
            // Multiplies 71 by the hash of each value that Equals compares, so two instances that
            // Equals treats as equal give the same code.
            return 71 * PriorVariance.GetHashCode() * NumBurnInIters.GetHashCode() * NumDraws.GetHashCode() *
                PriorDegreesOfFreedom.GetHashCode() * RandomStartingSeed.GetHashCode() * Constraints.GetHashCode();
        }

        /// <summary>
        /// True only when there are no constraints and each of the five values matches its *Default
        /// field.
        /// </summary>
        public bool IsDefaults() => Constraints.Count == 0
                                    && NumBurnInIters == NumBurnInItersDefault
                                    && NumDraws == NumDrawsDefault
                                    && PriorDegreesOfFreedom == PriorDegreesOfFreedomDefault
                                    && PriorVariance == PriorVarianceDefault
                                    && RandomStartingSeed == RandomStartingSeedDefault;

        public void RestoreDefaults()
        {
            PriorVariance = 1.0;
            NumBurnInIters = 20000;
            NumDraws = 10000;
            PriorDegreesOfFreedom = 5;
            RandomStartingSeed = 1;
            Constraints = new CTupleArray();
        }

        /// <summary>
        /// The first four rows always appear. The seed row is added only when the seed differs from
        /// its default, and the constraint row only when there is at least one constraint. So seed
        /// 1 with no constraints gives four rows, and seed 7 with three constraints gives six.
        /// </summary>
        public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            var settings = new ObservableCollection<BasicSettingViewModel>()
            {
                new BasicSettingViewModel
                {
                    Label = "Number of iterations before using results",
                    Value = NumBurnInIters.ToString()
                },
                new BasicSettingViewModel
                {
                    Label = "Number of draws used for each respondent",
                    Value = NumDraws.ToString()
                },
                new BasicSettingViewModel
                {
                    Label = "Prior degrees of freedom",
                    Value = PriorDegreesOfFreedom.ToString()
                },
                new BasicSettingViewModel
                {
                    Label = "Prior variance",
                    Value = PriorVariance.ToString()
                },
            };
            if (RandomStartingSeed != RandomStartingSeedDefault)
            {
                settings.Add(new BasicSettingViewModel
                {
                    Label = "Random seed",
                    Value = RandomStartingSeed.ToString()
                });
            }
            if (Constraints.Count > 0)
            {
                settings.Add(new BasicSettingViewModel
                {
                    Label = "Number of Constraints",
                    Value = Constraints.Count.ToString()
                });
            }
            return settings;
        }

        public void Save(StudyFile oStudyFile)
        {
            // The version goes out as text and the values follow one per line. This order must
            // match ReadStudyFileCurrentVersion exactly, or later values load into the wrong
            // properties.
            oStudyFile.Stream.WriteLine(m_lCurrentVersion.ToString());
            oStudyFile.Stream.WriteLine(PriorVariance);
            oStudyFile.Stream.WriteLine(NumBurnInIters);
            oStudyFile.Stream.WriteLine(NumDraws);
            oStudyFile.Stream.WriteLine(PriorDegreesOfFreedom);
            oStudyFile.Stream.WriteLine(RandomStartingSeed);
            Constraints.Save(oStudyFile);
        }

        /// <summary>
        /// Reads the values in the order Save wrote them, then hands the stream to the constraints,
        /// which read their own lines.
        /// </summary>
        void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            PriorVariance = oStudyFile.Stream.ReadLineDouble();
            NumBurnInIters = oStudyFile.Stream.ReadLineInt32();
            NumDraws = oStudyFile.Stream.ReadLineInt32();
            PriorDegreesOfFreedom = oStudyFile.Stream.ReadLineInt32();
            RandomStartingSeed = oStudyFile.Stream.ReadLineInt32();
            Constraints.Load(oStudyFile, projectConversion);
        }
    }
}
