/*
 * Holds the settings for generating a choice-based design and stores them in a study file as a
 * versioned record with one value per line. Load reads a version number first. For older layouts
 * it asks for conversion consent and then calls the reader for that layout, while Save always
 * writes the version 5 layout. On a real change, most setters block on NewDesignIDAsync, which
 * asks the project's data manager to delete runs for the exercise and then stamps a new design ID
 * from the clock. ToCbcDesignGenerationSettings turns these settings and some exercise data into
 * the designer's input object.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// Depends on the exercise given at construction for its name, design type and task count, so
    /// one instance belongs to one exercise.
    /// </summary>
    public class CCBCDesignParams : StorableModel<CCBCDesignParams>, IEquatable<CCBCDesignParams>, ILighthouseProjectReference
    {
        private bool m_bEnforceNoOverlap;
        private ETaskGenerationMethod.Enum m_enumTaskGenerationMethod;
        private int m_lDesignSeed;
        private int m_lNumConceptsPerTask;
        private int m_lNumDesigns;
        private int m_lPartFirstAtt;
        private int m_lPartLastAtt;
        private int m_lPartNumAtts;
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        private readonly CbcExercise _exercise;
        /// <summary>
        /// Written as the first line by Save and must match the case in Load that calls
        /// ReadStudyFileCurrentVersion.
        /// </summary>
        private const int CurrentVersion = 5;


        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of the record is the layout version. Version 1 only confirms
            // conversion and reads nothing more, so every field keeps the value the constructor
            // gave it.
            switch (studyFile.Stream.ReadLineInt32())
            {
                //Current Version
                case 5:
                    ReadStudyFileCurrentVersion(studyFile);
                    break;

                //Version 4
                case 4:
                    // Consent is checked before any field is read, so if the user declines, the
                    // exception leaves this object exactly as it was constructed.
                    ConfirmConversion(studyFile, projectConversion);
                    ReadVersion4(studyFile);
                    break;
                //Version 3
                case 3:
                    ConfirmConversion(studyFile, projectConversion);
                    ReadVersion3(studyFile);
                    break;
                //Version 2
                case 2:
                    ConfirmConversion(studyFile, projectConversion);
                    ReadVersion2(studyFile);
                    break;

                //Unknown Version
                default:
                    // The order of case labels does not matter in C#, so version 1 is still
                    // handled even though its label follows default.
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
                case 1:
                    ConfirmConversion(studyFile, projectConversion);
                    break;
            }
        }

        private static void ConfirmConversion(StudyFile studyFile, IProjectConversion projectConversion)
        {
            if (studyFile.ShouldConvert(projectConversion) == false)
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
        }

        public override void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            // The order of these writes must match ReadStudyFileCurrentVersion line for line,
            // because the reader has no field names to go by.
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(m_lNumConceptsPerTask);
            // Saved as whole seconds since PerlEpoch, written as text so that Load can read it
            // back with long.Parse.
            studyFile.Stream.WriteLine(DesignId.ToString());
            // The enum is stored as its integer value, and Load casts it back without checking
            // whether that value is defined.
            studyFile.Stream.WriteLine((int) m_enumTaskGenerationMethod);
            studyFile.Stream.WriteLine(m_bEnforceNoOverlap);
            studyFile.Stream.WriteLine(m_lDesignSeed);
            studyFile.Stream.WriteLine(m_lNumDesigns);
            studyFile.Stream.WriteLine(ApplyPartialProfile);
            studyFile.Stream.WriteLine(m_lPartFirstAtt);
            studyFile.Stream.WriteLine(m_lPartLastAtt);
            studyFile.Stream.WriteLine(m_lPartNumAtts);
        }

        private void ReadStudyFileCurrentVersion(StudyFile studyFile)
        {
            // These fields are assigned directly rather than through the properties. That keeps
            // the setters from replacing the loaded design ID and from calling the run deletion.
            m_lNumConceptsPerTask = studyFile.Stream.ReadLineInt32();
            // A line that is not a whole number makes long.Parse throw FormatException, which
            // aborts the load.
            DesignId = long.Parse(studyFile.Stream.ReadLine());
            m_enumTaskGenerationMethod = (ETaskGenerationMethod.Enum) studyFile.Stream.ReadLineInt32();
            m_bEnforceNoOverlap = studyFile.Stream.ReadLineBoolean();
            m_lDesignSeed = studyFile.Stream.ReadLineInt32();
            m_lNumDesigns = studyFile.Stream.ReadLineInt32();
            ApplyPartialProfile = studyFile.Stream.ReadLineBoolean();
            m_lPartFirstAtt = studyFile.Stream.ReadLineInt32();
            m_lPartLastAtt = studyFile.Stream.ReadLineInt32();
            m_lPartNumAtts = studyFile.Stream.ReadLineInt32();
        }

        /// <summary>
        /// The version 4 layout has no ApplyPartialProfile line, so that flag keeps its current
        /// value (false on a freshly constructed object).
        /// </summary>
        private void ReadVersion4(StudyFile studyFile)
        {
            m_lNumConceptsPerTask = studyFile.Stream.ReadLineInt32();
            DesignId = long.Parse(studyFile.Stream.ReadLine());
            m_enumTaskGenerationMethod = (ETaskGenerationMethod.Enum)studyFile.Stream.ReadLineInt32();
            m_bEnforceNoOverlap = studyFile.Stream.ReadLineBoolean();
            m_lDesignSeed = studyFile.Stream.ReadLineInt32();
            m_lNumDesigns = studyFile.Stream.ReadLineInt32();
            m_lPartFirstAtt = studyFile.Stream.ReadLineInt32();
            m_lPartLastAtt = studyFile.Stream.ReadLineInt32();
            m_lPartNumAtts = studyFile.Stream.ReadLineInt32();
        }

        private void ReadVersion3(StudyFile studyFile)
        {
            m_lNumConceptsPerTask = studyFile.Stream.ReadLineInt32();
            DesignId = long.Parse(studyFile.Stream.ReadLine());
            // In versions 2 and 3 an integer follows the design ID. A value of 2 sets
            // ApplyPartialProfile, and any other value leaves it unchanged.
            if (studyFile.Stream.ReadLineInt32() == 2)
                ApplyPartialProfile = true;
            m_enumTaskGenerationMethod = (ETaskGenerationMethod.Enum)studyFile.Stream.ReadLineInt32();
            m_bEnforceNoOverlap = studyFile.Stream.ReadLineBoolean();
            m_lDesignSeed = studyFile.Stream.ReadLineInt32();
            m_lNumDesigns = studyFile.Stream.ReadLineInt32();
            m_lPartFirstAtt = studyFile.Stream.ReadLineInt32();
            m_lPartLastAtt = studyFile.Stream.ReadLineInt32();
            m_lPartNumAtts = studyFile.Stream.ReadLineInt32();
        }

        /// <summary>
        /// The version 2 layout has no no-overlap line, so m_bEnforceNoOverlap keeps the value the
        /// constructor took from the exercise's existing params, or false if it had none.
        /// </summary>
        private void ReadVersion2(StudyFile studyFile)
        {
            m_lNumConceptsPerTask = studyFile.Stream.ReadLineInt32();
            DesignId = long.Parse(studyFile.Stream.ReadLine());
            if (studyFile.Stream.ReadLineInt32() == 2)
                ApplyPartialProfile = true;
            m_enumTaskGenerationMethod = (ETaskGenerationMethod.Enum)studyFile.Stream.ReadLineInt32();
            m_lDesignSeed = studyFile.Stream.ReadLineInt32();
            m_lNumDesigns = studyFile.Stream.ReadLineInt32();
            m_lPartFirstAtt = studyFile.Stream.ReadLineInt32();
            m_lPartLastAtt = studyFile.Stream.ReadLineInt32();
            m_lPartNumAtts = studyFile.Stream.ReadLineInt32();
        }

        public int ConceptsPerTask
        {
            get => m_lNumConceptsPerTask;
            set
            {
                if (m_lNumConceptsPerTask != value)
                {
                    // Blocks the caller until the run deletion and the ID reset finish. If the
                    // deletion throws, the exception surfaces here and the new value is not
                    // stored.
                    Task.Run(NewDesignIDAsync).GetAwaiter().GetResult();
                    m_lNumConceptsPerTask = value;
                }
            }
        }

        public long DesignId
        {
            // Truncates to whole seconds, so an ID taken 12.7 s after PerlEpoch reads as 12. A
            // Save and Load round trip therefore drops the fraction.
            get => (long) m_dtmDesignID.Subtract(DateTimeExtensions.PerlEpoch).TotalSeconds;
            set => m_dtmDesignID = DateTimeExtensions.PerlEpoch.AddSeconds(value);
        }

        public int DesignSeed
        {
            get => m_lDesignSeed;
            set
            {
                if (m_lDesignSeed != value)
                {
                    Task.Run(NewDesignIDAsync).GetAwaiter().GetResult();
                    m_lDesignSeed = value;
                }
            }
        }

        public bool EnforceNoOverlap
        {
            get => m_bEnforceNoOverlap;
            set
            {
                if (m_bEnforceNoOverlap != value)
                {
                    Task.Run(NewDesignIDAsync).GetAwaiter().GetResult();
                    m_bEnforceNoOverlap = value;
                }
            }
        }

        public int NumDesigns
        {
            get => m_lNumDesigns;
            set
            {
                if (m_lNumDesigns != value)
                {
                    Task.Run(NewDesignIDAsync).GetAwaiter().GetResult();
                    m_lNumDesigns = value;
                }
            }
        }

        /// <summary>
        /// A plain auto-property: changing it does not reset the design ID.
        /// </summary>
        public bool ApplyPartialProfile { get; set; }

        public int PartialProfileFirstAtt
        {
            get => m_lPartFirstAtt;
            set
            {
                if (m_lPartFirstAtt != value)
                {
                    // The ID is reset only when the exercise's design type is PARTIAL_PROFILE. For
                    // other design types the new value is stored without touching the ID or the
                    // runs.
                    GenerateNewDesignIfPartialProfile();
                    m_lPartFirstAtt = value;
                }
            }
        }

        public int PartialProfileLastAtt
        {
            get => m_lPartLastAtt;
            set
            {
                if (m_lPartLastAtt != value)
                {
                    GenerateNewDesignIfPartialProfile();
                    m_lPartLastAtt = value;
                }
            }
        }

        public int PartialProfileNumAtts
        {
            get => m_lPartNumAtts;
            set
            {
                if (m_lPartNumAtts != value)
                {
                    GenerateNewDesignIfPartialProfile();
                    m_lPartNumAtts = value;
                }
            }
        }

        private void GenerateNewDesignIfPartialProfile()
        {
            if (_exercise.DesignType == ECbcDesignType.Enum.PARTIAL_PROFILE)
            {
                Task.Run(NewDesignIDAsync).GetAwaiter().GetResult();
            }
        }

        public ETaskGenerationMethod.Enum TaskGenerationMethod
        {
            get => m_enumTaskGenerationMethod;
            set
            {
                if (m_enumTaskGenerationMethod != value)
                {
                    Task.Run(NewDesignIDAsync).GetAwaiter().GetResult();
                    m_enumTaskGenerationMethod = value;
                }
            }
        }
            
        public string ExerciseName { get; set; }

        public override CCBCDesignParams Clone()
        {
            // The clone shares the same project, dialog service, license manager and exercise. The
            // constructor runs first, including the license lookup, and then the initializer
            // overwrites its fields directly, including the design ID, so the copy keeps the same
            // ID and triggers no setter side effects.
            var oCBCDP = new CCBCDesignParams(LighthouseProject, _dialogService, _licenseManager, _exercise)
            {
                m_lNumConceptsPerTask = m_lNumConceptsPerTask,
                m_lDesignSeed = m_lDesignSeed,
                m_bEnforceNoOverlap = m_bEnforceNoOverlap,
                ApplyPartialProfile = ApplyPartialProfile,
                m_lNumDesigns = m_lNumDesigns,
                m_lPartNumAtts = m_lPartNumAtts,
                m_lPartFirstAtt = m_lPartFirstAtt,
                m_lPartLastAtt = m_lPartLastAtt,
                m_enumTaskGenerationMethod = m_enumTaskGenerationMethod,
                m_dtmDesignID = m_dtmDesignID
            };

            return oCBCDP;
        }

        public bool Equals(CCBCDesignParams oParams)
        {
            // Compares only these five settings: the design ID, ApplyPartialProfile and the
            // partial-profile attribute values play no part. A null argument throws
            // NullReferenceException.
            return oParams.ConceptsPerTask == m_lNumConceptsPerTask &&
                   oParams.DesignSeed == m_lDesignSeed &&
                   oParams.EnforceNoOverlap == m_bEnforceNoOverlap &&
                   oParams.NumDesigns == m_lNumDesigns &&
                   oParams.TaskGenerationMethod == m_enumTaskGenerationMethod;
        }

        public async Task NewDesignIDAsync()
        {
            // With an empty or null exercise name there is nothing to delete, and only the
            // timestamp changes.
            if (!string.IsNullOrEmpty(_exercise.Name))
            {
                // ConfigureAwait(false) lets the rest of the method run without returning to the
                // caller's captured context, which the setters block on through Task.Run.
                await LighthouseProject.DataManager.DeleteRunsForExercise(_exercise.Name).ConfigureAwait(false);
            }

            // Local clock time at whole-second resolution is what DesignId exposes. Two resets
            // within the same second therefore give the same DesignId value.
            m_dtmDesignID = DateTime.Now;
        }

        //The design ID is a constant as long as the params don't change; any change resets it.
        private DateTime m_dtmDesignID = DateTime.Now;

        public CCBCDesignParams(ILighthouseProject lighthouseProject, 
            IDialogService dialogService, 
            ILicenseManager licenseManager, 
            CbcExercise exercise)
        {
            // The exercise is dereferenced just below, so it must not be null.
            LighthouseProject = lighthouseProject;
            _licenseManager = licenseManager;
            _dialogService = dialogService;
            _exercise = exercise;

            // Settings are seeded from the exercise's existing params when it has them. Without
            // them the defaults are no overlap enforcement, balanced overlap, seed 1, 4 concepts
            // per task and 300 designs.
            m_bEnforceNoOverlap = exercise.CBCDesignParams?.EnforceNoOverlap ?? false;
            m_dtmDesignID = DateTime.Now;
            m_enumTaskGenerationMethod = exercise.CBCDesignParams?.TaskGenerationMethod ?? ETaskGenerationMethod.Enum.BALANCED_OVERLAP;
            m_lDesignSeed = exercise.CBCDesignParams?.DesignSeed ?? 1;
            m_lNumConceptsPerTask = exercise.CBCDesignParams?.ConceptsPerTask ?? 4;
            m_lNumDesigns = exercise.CBCDesignParams?.NumDesigns ?? 300;
            m_lPartFirstAtt = 0;
            // A zero-based attribute range that starts at index 0. For example, a license limit of
            // 30 attributes gives first 0 and last 29. These three partial-profile values are
            // never taken from the exercise's existing params.
            m_lPartLastAtt = _licenseManager.GetLicenseLimit(ProductCode.DISCOVER_SERVER, LicenseComponent.ATTRIBUTE) - 1;
            m_lPartNumAtts = 5;
        }

        public CbcDesignGenerationSettings ToCbcDesignGenerationSettings()
        {
            // Any design type or generation method outside the listed cases throws
            // NotImplementedException. The partial-profile values, ApplyPartialProfile and
            // EnforceNoOverlap are not passed on.
            CbcDesignGenerationSettings settings = new CbcDesignGenerationSettings()
            {
                DesignType = _exercise.DesignType switch
                {
                    ECbcDesignType.Enum.TRADITIONAL => CbcDesignType.Traditional,
                    ECbcDesignType.Enum.ALT_SPECIFIC => CbcDesignType.AlternativeSpecific,
                    ECbcDesignType.Enum.PARTIAL_PROFILE => CbcDesignType.PartialProfile,
                    _ => throw new NotImplementedException()
                },
                GenerationMethod = TaskGenerationMethod switch
                {
                    ETaskGenerationMethod.Enum.COMPLETE_ENUMERATION => CbcDesignGenerationMethod.CompleteEnumeration,
                    ETaskGenerationMethod.Enum.SHORTCUT => CbcDesignGenerationMethod.Shortcut,
                    ETaskGenerationMethod.Enum.RANDOM => CbcDesignGenerationMethod.Random,
                    ETaskGenerationMethod.Enum.BALANCED_OVERLAP => CbcDesignGenerationMethod.BalancedOverlap,
                    _ => throw new NotImplementedException()
                },
                VersionCount = NumDesigns,
                TaskCount = _exercise.GetNumChoiceTasks(EQuestionType.Enum.CBC_RANDOM_TASK),
                ConceptsPerTask = ConceptsPerTask,
                RandomSeed = DesignSeed
            };

                return settings;
        }

        public ILighthouseProject LighthouseProject { get; private set; }

        public void UpdateProjectReference(ILighthouseProject lighthouseProject)
        {
            // Replaces the project that NewDesignIDAsync uses to delete runs and that Clone passes
            // to new copies.
            LighthouseProject = lighthouseProject;
        }
    }
}
