using System;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// MaxDiff scores settings
    /// </summary>
    [Serializable]
    public class CMaxDiffScoresSettings : ISerializable
    {
        /// <summary>
        /// Written as the first line of the settings block by Save; Load rejects any other value.
        /// Bump it when the field layout written by Save changes.
        /// </summary>
        private const int m_lCurrentVersion = 1;

        /// <summary>
        /// Number of burn in iters.
        /// </summary>
        public int NumBurnInItersDefault = 20000;
        /// <summary>
        /// Number of analysis draws per respondent.
        /// </summary>
        public int NumDrawsDefault = 10000;
        /// <summary>
        /// Dirichlet prior's degrees of freedom.
        /// </summary>
        public int PriorDegreesOfFreedomDefault = 5;
        /// <summary>
        /// Dirichlet prior's variance.
        /// </summary>
        public double PriorVarianceDefault = 1;
        /// <summary>
        /// For computing reproducible random sequences.
        /// </summary>
        public int RandomStartingSeedDefault = 1;
        /// <summary>
        /// Constructs a CMaxDiffScoresSettings object using default settings.
        /// </summary>
        public CMaxDiffScoresSettings()
        {
            // The constructor takes its values from RestoreDefaults, not from the *Default fields.
            // IsDefaults compares against those fields, so the literals there and the field
            // initialisers must stay equal.
            RestoreDefaults();
        }

        #region CPS File I/O

        /// <summary>
        /// Loads study settings from a study file.
        /// </summary>
        /// <param name="oStudyFile"></param>
        /// <exception cref="System.Exception"></exception>
        /// <exception cref="StudyConversionCancelException"></exception>
        public void Load(StudyFile oStudyFile)
        {
            // The version line comes before any settings, matching the order Save writes.
            int lVersion = oStudyFile.Stream.ReadLineInt32();
            Action<StudyFile> fnRead = null;
            bool bReadSuccessful = true;

            switch (lVersion)
            {
                case m_lCurrentVersion:
                    fnRead = ReadStudyFileCurrentVersion;
                    // The current version needs no conversion, so the flag is cleared and the user
                    // is not asked through ShouldConvert.
                    bReadSuccessful = false;
                    break;
                default:
                    // An unknown version stops the load, and the stream line is reported so the
                    // bad entry can be found.
                    throw new Exception(string.Format("Invalid study file version on line {0}.", oStudyFile.Stream.Line));
            }

            // A declined conversion surfaces as StudyConversionCancelException, which callers can
            // tell apart from a format error.
            if (bReadSuccessful && !oStudyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
            if (fnRead != null)
            {
                fnRead(oStudyFile);
            }
        }

        /// <summary>
        /// Saves study settings to a study file.
        /// </summary>
        /// <param name="oStudyFile"></param>
        public void Save(StudyFile oStudyFile)
        {
            oStudyFile.Stream.WriteLine(m_lCurrentVersion.ToString());

            // Order is variance, burn-in, draws, degrees of freedom, seed, then constraints.
            // ReadStudyFileCurrentVersion reads in exactly this order, so change both together.
            oStudyFile.Stream.WriteLine(PriorVariance);
            oStudyFile.Stream.WriteLine(NumBurnInIters);
            oStudyFile.Stream.WriteLine(NumDraws);
            oStudyFile.Stream.WriteLine(PriorDegreesOfFreedom);
            oStudyFile.Stream.WriteLine(RandomStartingSeed);

            Constraints.Save(oStudyFile);
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            // Must mirror the write order in Save field for field; a mismatch shifts every later
            // value.
            PriorVariance = oStudyFile.Stream.ReadLineDouble();
            NumBurnInIters = oStudyFile.Stream.ReadLineInt32();
            NumDraws = oStudyFile.Stream.ReadLineInt32();
            PriorDegreesOfFreedom = oStudyFile.Stream.ReadLineInt32();
            RandomStartingSeed = oStudyFile.Stream.ReadLineInt32();

            Constraints.Load(oStudyFile);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Constraints array.
        /// </summary>
        public CTupleArray Constraints { get; set; }

        /// <summary>
        /// Number of burn in iters.
        /// </summary>
        public int NumBurnInIters { get; set; }

        /// <summary>
        /// Number of analysis draws per respondent.
        /// </summary>
        public int NumDraws { get; set; }

        /// <summary>
        /// Dirichlet prior's degrees of freedom.
        /// </summary>
        public int PriorDegreesOfFreedom { get; set; }

        /// <summary>
        /// Dirichlet prior's variance.
        /// </summary>
        public double PriorVariance { get; set; }

        /// <summary>
        /// For computing reproducible random sequences.
        /// </summary>
        public int RandomStartingSeed { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Makes a deep copy of this object.
        /// </summary>
        /// <returns>The new MaxDiffScoresObject</returns>
        public CMaxDiffScoresSettings Clone()
        {
            // Constraints is cloned rather than assigned, so the copy does not hold the same array
            // reference.
            return new CMaxDiffScoresSettings
            {
                PriorVariance = PriorVariance,
                NumBurnInIters = NumBurnInIters,
                NumDraws = NumDraws,
                PriorDegreesOfFreedom = PriorDegreesOfFreedom,
                RandomStartingSeed = RandomStartingSeed,
                Constraints = Constraints.Clone()
            };
        }

        /// <summary>
        /// Tests for equality between this object and an input object.
        /// </summary>
        /// <param name="obj">The input object</param>
        /// <returns>true if the objects are equal in value, and false otherwise</returns>
        public override bool Equals(object obj)
        {
            CMaxDiffScoresSettings obj2 = (CMaxDiffScoresSettings)obj;
            return PriorVariance == obj2.PriorVariance
                && NumBurnInIters == obj2.NumBurnInIters
                && NumDraws == obj2.NumDraws
                && PriorDegreesOfFreedom == obj2.PriorDegreesOfFreedom
                && RandomStartingSeed == obj2.RandomStartingSeed
                && Constraints.Equals(obj2.Constraints);
        }

        /// <summary>
        /// Returns the hash code for this object.
        /// </summary>
        /// <returns>The hash code integer</returns>
        public override int GetHashCode()
        {
            // Uses the same six fields as Equals, so settings that compare equal also hash equal.
            // Keep the two lists in step.
            return 71 * PriorVariance.GetHashCode() * NumBurnInIters.GetHashCode() * NumDraws.GetHashCode()
                * PriorDegreesOfFreedom.GetHashCode() * RandomStartingSeed.GetHashCode()
                * Constraints.GetHashCode();
        }

        /// <summary>
        /// Tests if all the settings match the defaults.
        /// </summary>
        /// <returns>True or false</returns>
        public bool IsDefaults()
        {
            // Any constraint at all makes the settings non-default, whatever the numeric values
            // are.
            return (Constraints.Count == 0) && (NumBurnInIters == NumBurnInItersDefault)
                && (NumDraws == NumDrawsDefault) && (PriorDegreesOfFreedom == PriorDegreesOfFreedomDefault)
                && (PriorVariance == PriorVarianceDefault) && (RandomStartingSeed == RandomStartingSeedDefault);
        }

        /// <summary>
        /// Restores all settings to the defaults.
        /// </summary>
        public void RestoreDefaults()
        {
            // These literals duplicate the *Default field initialisers, e.g. 20000 burn-in
            // iterations and 10000 draws.
            PriorVariance = 1.0;
            NumBurnInIters = 20000;
            NumDraws = 10000;
            PriorDegreesOfFreedom = 5;
            RandomStartingSeed = 1;

            // A new empty array, so IsDefaults sees Count == 0 straight after a restore.
            Constraints = new CTupleArray();
        }

        #endregion

        #region Settings summary

        /// <summary>
        /// Gets an observable collection to display particular settings
        /// </summary>
        public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            var settings = new ObservableCollection<BasicSettingViewModel>();

            settings.Add(new BasicSettingViewModel { Label = "Number of iterations before using results", Value = this.NumBurnInIters.ToString() });
            settings.Add(new BasicSettingViewModel { Label = "Number of draws used for each respondent", Value = this.NumDraws.ToString() });
            settings.Add(new BasicSettingViewModel { Label = "Prior degrees of freedom", Value = this.PriorDegreesOfFreedom.ToString() });
            settings.Add(new BasicSettingViewModel { Label = "Prior variance", Value = this.PriorVariance.ToString() });
            // The seed appears only when it differs from its default, and constraints only when
            // there is at least one. Default runs therefore show four rows.
            if (this.RandomStartingSeed != RandomStartingSeedDefault)
            {
                settings.Add(new BasicSettingViewModel { Label = "Random seed", Value = this.RandomStartingSeed.ToString() });
            }
            if (this.Constraints.Count > 0)
            {

                settings.Add(new BasicSettingViewModel { Label = "Number of Constraints", Value = this.Constraints.Count.ToString() });
            }

            return settings;

        }

        #endregion

        #region Methods from ISerializable

        /// <summary>
        /// Allows deserialization of a CMaxDiffScoresSettings object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public CMaxDiffScoresSettings(SerializationInfo info, StreamingContext context)
        {
            // Key names must match those written in GetObjectData exactly; a missing key throws
            // during deserialization.
            PriorVariance = info.GetDouble("PriorVariance");
            NumBurnInIters = info.GetInt32("NumBurnInIters");
            NumDraws = info.GetInt32("NumDraws");
            PriorDegreesOfFreedom = info.GetInt32("PriorDegreesOfFreedom");
            RandomStartingSeed = info.GetInt32("RandomStartingSeed");

            Constraints = (CTupleArray)info.GetValue("Constraints", typeof(CTupleArray));
        }

        /// <summary>
        /// Allows serialization of the current CMaxDiffScoresSettings object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys are read back by the serialization constructor, so renaming one breaks
            // previously serialized data.
            info.AddValue("PriorVariance", PriorVariance);
            info.AddValue("NumBurnInIters", NumBurnInIters);
            info.AddValue("NumDraws", NumDraws);
            info.AddValue("PriorDegreesOfFreedom", PriorDegreesOfFreedom);
            info.AddValue("RandomStartingSeed", RandomStartingSeed);

            info.AddValue("Constraints", Constraints);
        }

        #endregion
    }
}
