/*
 * Holds the settings for one design generation run and stamps them with a design id taken from the
 * clock. Each design setter that really changes its value first calls NewDesignID, so the id moves
 * whenever the inputs change; ShowAdvanced never touches it. Save writes a version number and then
 * each field on its own line. Load checks the version and hands off to
 * ReadStudyFileCurrentVersion, which must read the fields back in the same order Save wrote them.
 */
using System;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Models
{
    public class CCVADesignParams : StorableModel<CCVADesignParams>, IEquatable<CCVADesignParams>
    {
        #region Private Constants

        /// <summary>
        /// Save writes this first, and it is the only version Load accepts, so raising it needs a
        /// new case in Load and a reader for the new layout.
        /// </summary>
        private const int CurrentVersion = 1;

        #endregion


        #region Private Members

        private bool m_bThrowOutObviousTasks;

        private ECvaWebTaskType.Enum m_enumTaskType;

        /// <summary>
        /// Timestamp behind DesignId; it is kept as a DateTime but exposed and saved as whole
        /// seconds, so anything below a second is lost after a save and load.
        /// </summary>
        private DateTime m_dtmDesignId = DateTime.Now;

        private int m_lDesignSeed;

        private int m_lNumTasks;

        private int m_lNumVersions;

        private int m_lTaskPoolMultiplier;

        private int m_lVersionPoolMultiplier;

        #endregion


        #region Constructors

        /// <summary>
        /// The defaults are pairwise tasks, seed 1, NumTasks -1, ten versions and both pool
        /// multipliers at ten, with the design stamped at construction time.
        /// </summary>
        public CCVADesignParams()
        {
            m_bThrowOutObviousTasks = true;
            m_enumTaskType = ECvaWebTaskType.Enum.PAIRWISE;
            m_lDesignSeed = 1;
            m_lNumTasks = -1;
            m_lNumVersions = 10;
            m_lTaskPoolMultiplier = 10;
            m_lVersionPoolMultiplier = 10;
            ShowAdvanced = false;
            m_dtmDesignId = DateTime.Now;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Whole seconds between the stored timestamp and DateTimeConstants.PerlEpoch; the cast
        /// truncates, so a timestamp 90.7 seconds after that epoch reads as 90, and setting 90
        /// stores exactly epoch plus 90 seconds.
        /// </summary>
        public long DesignId
        {
            get => (long) m_dtmDesignId.Subtract(DateTimeConstants.PerlEpoch).TotalSeconds;

            set => m_dtmDesignId = DateTimeConstants.PerlEpoch.AddSeconds(value);
        }

        public int DesignSeed
        {
            get => m_lDesignSeed;

            set
            {
                // Assigning the current value returns early so the design id is not renewed for no
                // change.
                if (m_lDesignSeed == value)
                    return;

                // The id is renewed before the new value is stored, so any real change gives a new
                // design id; the other design setters below follow the same pattern.
                NewDesignID();

                m_lDesignSeed = value;
            }
        }

        public int NumTasks
        {
            get => m_lNumTasks;

            set
            {
                if (m_lNumTasks == value)
                    return;

                NewDesignID();

                m_lNumTasks = value;
            }
        }

        public int NumVersions
        {
            get => m_lNumVersions;

            set
            {
                if (m_lNumVersions == value)
                    return;

                NewDesignID();

                m_lNumVersions = value;
            }
        }

        /// <summary>
        /// Display setting only: unlike the others it does not renew the design id, and Equals
        /// ignores it.
        /// </summary>
        public bool ShowAdvanced { get; set; }

        public int TaskPoolMultiplier
        {
            get => m_lTaskPoolMultiplier;

            set
            {
                if (m_lTaskPoolMultiplier == value)
                    return;

                NewDesignID();

                m_lTaskPoolMultiplier = value;
            }
        }

        public ECvaWebTaskType.Enum TaskType
        {
            get => m_enumTaskType;

            set
            {
                if (m_enumTaskType == value)
                    return;

                NewDesignID();

                m_enumTaskType = value;
            }
        }

        public bool ThrowOutObviousTasks
        {
            get => m_bThrowOutObviousTasks;

            set
            {
                if (m_bThrowOutObviousTasks == value)
                    return;

                NewDesignID();

                m_bThrowOutObviousTasks = value;
            }
        }

        public int VersionPoolMultiplier
        {
            get => m_lVersionPoolMultiplier;

            set
            {
                if (m_lVersionPoolMultiplier == value)
                    return;

                NewDesignID();

                m_lVersionPoolMultiplier = value;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// The initializer runs after the constructor and writes the backing fields directly,
        /// bypassing the setters, so the copy keeps this object's design id instead of a fresh
        /// timestamp.
        /// </summary>
        public override CCVADesignParams Clone() =>
            new CCVADesignParams
            {
                m_lDesignSeed = m_lDesignSeed,
                m_lNumTasks = m_lNumTasks,
                m_lNumVersions = m_lNumVersions,
                m_lTaskPoolMultiplier = m_lTaskPoolMultiplier,
                m_enumTaskType = m_enumTaskType,
                m_bThrowOutObviousTasks = m_bThrowOutObviousTasks,
                m_lVersionPoolMultiplier = m_lVersionPoolMultiplier,
                ShowAdvanced = ShowAdvanced,
                m_dtmDesignId = m_dtmDesignId
            };

        /// <summary>
        /// Compares only the seven design inputs and leaves out ShowAdvanced and the design id, so
        /// two objects built at different times with the same settings count as equal.
        /// </summary>
        public bool Equals(CCVADesignParams oParams) =>
            oParams != null && oParams.DesignSeed == DesignSeed && oParams.NumTasks == NumTasks &&
            oParams.NumVersions == NumVersions && oParams.TaskPoolMultiplier == TaskPoolMultiplier &&
            oParams.TaskType == TaskType && oParams.ThrowOutObviousTasks == ThrowOutObviousTasks &&
            oParams.VersionPoolMultiplier == VersionPoolMultiplier;

        public void NewDesignID()
        {
            m_dtmDesignId = DateTime.Now;
        }

        public override void Load(
            StudyFile studyFile,
            IProjectConversion projectConversion,
            params object[] a)
        {
            // The first line is the layout version; any value other than CurrentVersion throws and
            // reports the stream's current line.
            int iVersion = studyFile.Stream.ReadLineInt32();

            Action<StudyFile> fLoad;
            // Stays true only for layouts that would need conversion; the current version clears
            // it, so ShouldConvert is not asked.
            bool bConvert = true;

            switch (iVersion)
            {
                case CurrentVersion:
                    fLoad = ReadStudyFileCurrentVersion;
                    bConvert = false;
                    break;
                default:
                    throw new Exception(
                        $"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            //This should always be checked after the switch otherwise the switch error will never catch.
            if (bConvert && !studyFile.ShouldConvert(projectConversion))
                throw new StudyConversionCancelException("The study load has been canceled.");

            fLoad(studyFile);
        }

        public override void Save(StudyFile studyFile, params object[] a)
        {
            // One value per line in a fixed order that ReadStudyFileCurrentVersion mirrors; the
            // task type is written as its integer and the design id as whole seconds.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(m_bThrowOutObviousTasks);
            studyFile.Stream.WriteLine((int) m_enumTaskType);
            studyFile.Stream.WriteLine(m_lDesignSeed);
            studyFile.Stream.WriteLine(m_lNumTasks);
            studyFile.Stream.WriteLine(m_lNumVersions);
            studyFile.Stream.WriteLine(m_lTaskPoolMultiplier);
            studyFile.Stream.WriteLine(m_lVersionPoolMultiplier);
            studyFile.Stream.WriteLine(ShowAdvanced);
            studyFile.Stream.WriteLine(DesignId.ToString());
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Reads straight into the fields so no setter renews the design id, then restores the
        /// saved id through DesignId; long.Parse throws if the last line is not a whole number.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            m_bThrowOutObviousTasks = oStudyFile.Stream.ReadLineBoolean();
            m_enumTaskType = (ECvaWebTaskType.Enum) oStudyFile.Stream.ReadLineInt32();
            m_lDesignSeed = oStudyFile.Stream.ReadLineInt32();
            m_lNumTasks = oStudyFile.Stream.ReadLineInt32();
            m_lNumVersions = oStudyFile.Stream.ReadLineInt32();
            m_lTaskPoolMultiplier = oStudyFile.Stream.ReadLineInt32();
            m_lVersionPoolMultiplier = oStudyFile.Stream.ReadLineInt32();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            DesignId = long.Parse(oStudyFile.Stream.ReadLine());
        }

        #endregion
    }
}
