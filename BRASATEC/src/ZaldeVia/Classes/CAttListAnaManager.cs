/*
 * Holds the settings for a part-worth analysis: the part-worth array, the value used for
 * unavailable items, the constraint and interaction switches, and the conjoint effects. These are
 * saved to a StudyFile as a line-by-line record that starts with a version number. Load reads that
 * number first and picks the reader for that layout; older layouts must be confirmed through
 * ShouldConvert before they are read. Save writes only the newest layout, and Clone, Equals and
 * GetHashCode all work on the same five members.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Files.Design.Binary;
using System;
using System.Collections.Generic;


namespace BRASATEC.ZaldeVia.Classes
{
    public class CAttListAnaManager : BRASATEC.ZaldeVia.Models.StorableModel<CAttListAnaManager>
    {
        /// <summary>
        /// Version number that Save writes, and the only one Load reads without asking to convert;
        /// raising it needs a new reader and a new case in Load.
        /// </summary>
        const int CurrentVersion = 3;

        /// <summary>
        /// Load a StudyFile into the class
        /// </summary>
        /// <param name="studyFile">StudyFile being loaded</param>
        /// <param name="projectConversion">Project Conversion Being Loaded From</param>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // The stream is read in order, so the version line must come before any member data.
            int nFileVersion = studyFile.Stream.ReadLineInt32();

            System.Action<StudyFile, IProjectConversion> loadStudyFile;
            bool prompt = true;
            // A value of 3 uses the current reader with no prompt, 2 and 1 use the older readers
            // and ask first, and any other value throws with the stream's current line number in
            // the message.
            switch (nFileVersion)
            {
                case CurrentVersion:
                    loadStudyFile = ReadStudyFileCurrentVersion;
                    prompt = false;
                    break;
                case 2:
                    loadStudyFile = ReadStudyFileVersion2;
                    break;
                case 1:
                    loadStudyFile = ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Only older layouts reach ShouldConvert; if it returns false the load is cancelled
            // before any member is read, so this object keeps the values it had.
            if (prompt && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            loadStudyFile.Invoke(studyFile, projectConversion);
        }
        /// <summary>
        /// Save the class into a StudyFile
        /// </summary>
        /// <param name="studyFile">StudyFile being saved</param>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            // The write order here must match ReadStudyFileCurrentVersion line for line: version,
            // part-worth array, unavailable value, UseConstraints, UseInteractions, then the
            // effects.
            studyFile.Stream.WriteLine(CurrentVersion.ToString());
            AttListMemberAna.Save(studyFile);
            studyFile.Stream.WriteLine(UnavailPartWorthValue);
            studyFile.Stream.WriteLine(UseConstraints);
            studyFile.Stream.WriteLine(UseInteractions);
            Interactions.Save(studyFile, null);
        }
        /// <summary>
        /// Reads the members in exactly the order that Save writes them.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // read AttListMemberAna Matrix
            AttListMemberAna.Load(oStudyFile, projectConversion);
            UnavailPartWorthValue = oStudyFile.Stream.ReadLineDouble();
            UseConstraints = oStudyFile.Stream.ReadLineBoolean();
            UseInteractions = oStudyFile.Stream.ReadLineBoolean();
            Interactions.Load(oStudyFile, projectConversion, null);
        }
        /// <summary>
        /// The version 1 layout has the array and the unavailable value, then two integer lines
        /// that are read and thrown away; UseConstraints, UseInteractions and Interactions keep
        /// their values from before Load (false, false and empty on a new instance).
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // read AttListMemberAna Matrix
            AttListMemberAna.Load(oStudyFile, projectConversion);
            UnavailPartWorthValue = oStudyFile.Stream.ReadLineDouble();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
        }
        /// <summary>
        /// The version 2 layout differs from the current one only by two integer lines between
        /// UseConstraints and UseInteractions; they are read and thrown away so the stream stays in
        /// line for the effects.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // read AttListMemberAna Matrix
            AttListMemberAna.Load(oStudyFile, projectConversion);
            UnavailPartWorthValue = oStudyFile.Stream.ReadLineDouble();
            UseConstraints = oStudyFile.Stream.ReadLineBoolean();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            UseInteractions = oStudyFile.Stream.ReadLineBoolean();
            Interactions.Load(oStudyFile, projectConversion, null);
        }

        /// <summary>
        /// structure to hold the Part-Worths
        /// </summary>
        public CAttListMemberAnaArray AttListMemberAna { get; set; }

        /// <summary>
        /// List of conjoint effect's
        /// </summary>
        public ConjointEffects Interactions { get; set; }

        /// <summary>
        /// Utility value for Hide item worth
        /// </summary>
        public double UnavailPartWorthValue { get; set; }

        /// <summary>
        /// Are constraints being used?
        /// </summary>
        public bool UseConstraints { get; set; }

        /// <summary>
        /// Are conjoint Effects Being Used?
        /// </summary>
        public bool UseInteractions { get; set; }
        /// <summary>
        /// Clone the class
        /// </summary>
        /// <returns>A copy of the class</returns>
        public override CAttListAnaManager Clone()
        {
            // The array and the effects are copied through their own Clone methods, so changing
            // the copy's collections does not touch this instance; the double and the flags are
            // copied by value.
            return new CAttListAnaManager()
            {
                AttListMemberAna = AttListMemberAna.Clone(),
                UseConstraints = UseConstraints,
                UnavailPartWorthValue = UnavailPartWorthValue,
                UseInteractions = UseInteractions,
                Interactions = Interactions.Clone(),
            };
        }

        /// <summary>
        /// Construct and initialize class members
        /// </summary>
        public CAttListAnaManager()
        {
            // Defaults for a new manager: unavailable items get a part-worth of -10, both switches
            // are off, and the collections start empty.
            UnavailPartWorthValue = -10;
            AttListMemberAna = new CAttListMemberAnaArray();
            UseConstraints = false;
            UseInteractions = false;
            Interactions = new ConjointEffects();
        }

        /// <summary>
        /// Equals members of the class
        /// </summary>
        /// <param name="obj">Object being tested</param>
        /// <returns>Where all properties are equal</returns>
        public override bool Equals(object obj)
        {
            // The doubles are compared with ==, so values must match exactly; -10 and -10.0 match,
            // but -10 and -10.0000001 do not.
            CAttListAnaManager oAttListAnaManagerIn = (CAttListAnaManager)obj;
            return (UnavailPartWorthValue == oAttListAnaManagerIn.UnavailPartWorthValue) &&
                   AttListMemberAna.Equals(oAttListAnaManagerIn.AttListMemberAna) &&
                   UseConstraints == oAttListAnaManagerIn.UseConstraints &&
                   UseInteractions == oAttListAnaManagerIn.UseInteractions &&
                   Interactions.Equals(oAttListAnaManagerIn.Interactions);
        }

        /// <summary>
        /// Get the class's Hash COde
        /// </summary>
        /// <returns>the class's hashcode</returns>
        public override int GetHashCode()
        {
            // The hash multiplies the five member hashes by 71. Boolean.GetHashCode returns 1 for
            // true and 0 for false, so when either switch is false (both are false by default) the
            // product is 0.
            return 71 *
                UnavailPartWorthValue.GetHashCode() *
                AttListMemberAna.GetHashCode() *
                UseConstraints.GetHashCode() *
                UseInteractions.GetHashCode() *
                Interactions.GetHashCode();
        }
    }
}
