/*
 * Holds the design-generation settings for one choice exercise, seeded from the exercise's
 * existing parameters or from defaults. Each setter for a value that shapes the design checks
 * whether the value really changes and, if so, calls GenerateNewDesignID first; that call asks the
 * project's data manager to delete runs for the exercise and stamps a fresh timestamp ID. The ID
 * is exposed as whole seconds since PerlEpoch. The settings can be turned into
 * CbcDesignGenerationSettings, cloned and compared. They persist as a line-per-value text record:
 * Save always writes version 5, and Load accepts versions 2 to 5.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcDesignParams : BRASATEC.Extensions.Core.ICloneable<CbcDesignParams>, ICloneable, IEquatable<CbcDesignParams>, IPersistProjectData, ILighthouseProjectReference
    {
        /// <summary>
        /// The exercise is dereferenced at once, so it must not be null. The constructor writes
        /// fields directly rather than through the setters, so no runs are deleted here. Without
        /// existing exercise parameters the defaults are BalancedOverlap, 300 versions, 4 concepts
        /// per task, no-overlap off and seed 1. The partial-profile fields always start fresh:
        /// count 5, first attribute 0, and last attribute equal to the licensed attribute limit
        /// minus one (a limit of 10 gives 9). ApplyPartialProfile is not copied and starts false.
        /// </summary>
        public CbcDesignParams(ILighthouseProject lighthouseProject, CbcExercise exercise)
        {
            LighthouseProject = lighthouseProject;

            _exercise = exercise;

            // A new instance gets the current local time as its design ID.
            _designID = DateTime.Now;

            _taskGenerationMethod = exercise.CBCDesignParams?.TaskGenerationMethod
                ?? CbcDesignGenerationMethod.BalancedOverlap;
            _designVersionCount = exercise.CBCDesignParams?.DesignVersionCount ?? 300;
            _conceptsPerTask = exercise.CBCDesignParams?.ConceptsPerTask ?? 4;
            _enforceNoOverlap = exercise.CBCDesignParams?.EnforceNoOverlap ?? false;

            _partialProfileAttributeCount = 5;
            _partialProfileFirstAttribute = 0;
            _partialProfileLastAttribute = LighthouseApplicationSingleton.Instance.LicenseManager
                .GetLicenseLimit(LicenseManager.ProductCode.Cbc, LicenseManager.LicenseComponent.Attributes) - 1;
            _randomSeed = exercise.CBCDesignParams?.RandomSeed ?? 1;
        }

        readonly CbcExercise _exercise;
        private DateTime _designID;
        private CbcDesignGenerationMethod _taskGenerationMethod;
        private int _designVersionCount;
        private int _conceptsPerTask;
        private bool _enforceNoOverlap;
        private int _partialProfileAttributeCount;
        private int _partialProfileFirstAttribute;
        private int _partialProfileLastAttribute;
        private int _randomSeed;

        /// <summary>
        /// The getter casts elapsed seconds to long, which drops the fraction: 90.7 seconds since
        /// PerlEpoch reads as 90. Setting and then getting a whole-second value round-trips
        /// exactly.
        /// </summary>
        public long DesignId
        {
            get { return (long)(_designID.Subtract(DateTimeExtensions.PerlEpoch).TotalSeconds); }
            set { _designID = DateTimeExtensions.PerlEpoch.AddSeconds(value); }
        }

        public CbcDesignGenerationMethod TaskGenerationMethod
        {
            get { return _taskGenerationMethod; }
            set
            {
                // Only a real change regenerates the ID, so assigning the current value leaves the
                // ID and stored runs alone. GenerateNewDesignID runs before the assignment. If it
                // throws, the old value is kept. DesignVersionCount, ConceptsPerTask,
                // EnforceNoOverlap and RandomSeed follow the same pattern.
                if( _taskGenerationMethod != value )
                {
                    GenerateNewDesignID();

                    _taskGenerationMethod = value;
                }
            }
        }

        public int DesignVersionCount
        {
            get { return _designVersionCount; }
            set
            {
                if( _designVersionCount != value )
                {
                    GenerateNewDesignID();

                    _designVersionCount = value;
                }
            }
        }

        public int ConceptsPerTask
        {
            get { return _conceptsPerTask; }
            set
            {
                if( _conceptsPerTask != value )
                {
                    GenerateNewDesignID();

                    _conceptsPerTask = value;
                }
            }
        }

        public bool EnforceNoOverlap
        {
            get { return _enforceNoOverlap; }
            set
            {
                if( _enforceNoOverlap != value )
                {
                    GenerateNewDesignID();

                    _enforceNoOverlap = value;
                }
            }
        }

        /// <summary>
        /// A plain auto-property: changing it never regenerates the ID, and Equals does not compare
        /// it.
        /// </summary>
        public bool ApplyPartialProfile { get; set; }

        public int PartialProfileAttributeCount
        {
            get { return _partialProfileAttributeCount; }
            set
            {
                if( _partialProfileAttributeCount != value )
                {
                    // For the partial-profile fields, a change regenerates the ID only when the
                    // exercise's design type is PartialProfile. For any other design type, the new
                    // value is stored and the ID and runs stay as they are.
                    if( _exercise.DesignType == CbcDesignType.PartialProfile )
                    {
                        GenerateNewDesignID();
                    }

                    _partialProfileAttributeCount = value;
                }
            }
        }

        public int PartialProfileFirstAttribute
        {
            get { return _partialProfileFirstAttribute; }
            set
            {
                if( _partialProfileFirstAttribute != value )
                {
                    if( _exercise.DesignType == CbcDesignType.PartialProfile )
                    {
                        GenerateNewDesignID();
                    }

                    _partialProfileFirstAttribute = value;
                }
            }
        }

        public int PartialProfileLastAttribute
        {
            get { return _partialProfileLastAttribute; }
            set
            {
                if( _partialProfileLastAttribute != value )
                {
                    if( _exercise.DesignType == CbcDesignType.PartialProfile )
                    {
                        GenerateNewDesignID();
                    }

                    _partialProfileLastAttribute = value;
                }
            }
        }

        public int RandomSeed
        {
            get { return _randomSeed; }
            set
            {
                if( _randomSeed != value )
                {
                    GenerateNewDesignID();

                    _randomSeed = value;
                }
            }
        }

        /// <summary>
        /// Called by the setters and also public.
        /// </summary>
        public void GenerateNewDesignID()
        {
            // An exercise with a null or empty name skips the deletion but still gets a new ID.
            if( !string.IsNullOrEmpty(_exercise.Name) )
            {
                // The asynchronous delete is waited on synchronously. The new ID is therefore
                // stamped only after it completes, and an exception from it escapes to the caller
                // before the ID changes.
                LighthouseProject.DataManager.DeleteRunsForExercise(_exercise.Name).GetAwaiter().GetResult();
            }

            _designID = DateTime.Now;
        }

        /// <summary>
        /// Builds the generator's input from the current values. TaskCount is not stored here; it
        /// is the number of project questions carrying the exercise's CbcRandom prefix.
        /// EnforceNoOverlap and the partial-profile fields are not passed on.
        /// </summary>
        public CbcDesignGenerationSettings ToCbcDesignGenerationSettings()
        {
            return new CbcDesignGenerationSettings
            {
                DesignType = _exercise.DesignType,
                GenerationMethod = TaskGenerationMethod,
                VersionCount = DesignVersionCount,
                TaskCount = LighthouseProject.QuestionManager.CountQuestionsWithPrefix( QuestionType.CbcRandom.GetQuestionPrefix( _exercise.Name ) ),
                ConceptsPerTask = ConceptsPerTask,
                RandomSeed = RandomSeed,
            };
        }

        object ICloneable.Clone() => Clone();
        /// <summary>
        /// The constructor stamps a new time and reads the exercise's defaults. The initializer
        /// then overwrites every field with this instance's values, including _designID, so the
        /// clone carries the same ID. The initializer sets fields directly, so no setter fires and
        /// no runs are deleted. The clone shares this instance's project and exercise references.
        /// </summary>
        public CbcDesignParams Clone()
        {
            return new CbcDesignParams( LighthouseProject, _exercise )
            {
                _conceptsPerTask = _conceptsPerTask,
                _randomSeed = _randomSeed,
                _enforceNoOverlap = _enforceNoOverlap,
                ApplyPartialProfile = ApplyPartialProfile,
                _designVersionCount = _designVersionCount,
                _partialProfileAttributeCount = _partialProfileAttributeCount,
                _partialProfileFirstAttribute = _partialProfileFirstAttribute,
                _partialProfileLastAttribute = _partialProfileLastAttribute,
                _taskGenerationMethod = _taskGenerationMethod,
                _designID = _designID,
            };
        }

        /// <summary>
        /// Compares only concepts per task, seed, no-overlap, version count and generation method.
        /// Two instances differing only in design ID or partial-profile settings count as equal.
        /// </summary>
        public bool Equals( CbcDesignParams other )
        {
            return other.ConceptsPerTask == _conceptsPerTask &&
                other.RandomSeed == _randomSeed &&
                other.EnforceNoOverlap == _enforceNoOverlap &&
                other.DesignVersionCount == _designVersionCount &&
                other.TaskGenerationMethod == _taskGenerationMethod;
        }

        #region Save and Load

        /// <summary>
        /// Save always writes this number as the record's first line, and Load treats anything
        /// lower as an older format needing conversion.
        /// </summary>
        private const int CurrentFileVersion = 5;

        public void Load( TextStreamReader reader,
                          IProjectConversion projectConversion,
                          IDictionary<string, object> dependencies )
        {
            int fileVersion = reader.ReadLineInt32();

            // A version older than the current one first asks the reader whether to convert. A
            // refusal aborts the load with ProjectConversionCanceledException.
            if( fileVersion < CurrentFileVersion )
            {
                if( !reader.ShouldConvert() )
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            // Each case must read lines in exactly the order that version was written. Versions
            // above 5 or below 2 reach the default and throw. A version 1 file is first offered
            // for conversion and then throws as well.
            switch( fileVersion )
            {
                case 5:
                {
                    // Fields are assigned directly, so loading never triggers GenerateNewDesignID.
                    Action loadAction = () =>
                    {
                        _conceptsPerTask = reader.ReadLineInt32();
                        // Set through DesignId so the stored seconds are turned back into a time
                        // relative to PerlEpoch.
                        DesignId = long.Parse( reader.ReadLine() );
                        _taskGenerationMethod = (CbcDesignGenerationMethod)reader.ReadLineInt32();
                        _enforceNoOverlap = reader.ReadLineBoolean();
                        _randomSeed = reader.ReadLineInt32();
                        _designVersionCount = reader.ReadLineInt32();
                        // Version 5 is the only format that stores ApplyPartialProfile as its own
                        // boolean line, placed after the version count.
                        ApplyPartialProfile = reader.ReadLineBoolean();
                        _partialProfileFirstAttribute = reader.ReadLineInt32();
                        _partialProfileLastAttribute = reader.ReadLineInt32();
                        _partialProfileAttributeCount = reader.ReadLineInt32();
                    };
                    loadAction();
                    break;
                }
                // Version 4 has no ApplyPartialProfile line, so that property keeps whatever value
                // it already had.
                case 4:
                {
                    Action loadAction = () =>
                    {
                        _conceptsPerTask = reader.ReadLineInt32();
                        DesignId = long.Parse( reader.ReadLine() );
                        _taskGenerationMethod = (CbcDesignGenerationMethod)reader.ReadLineInt32();
                        _enforceNoOverlap = reader.ReadLineBoolean();
                        _randomSeed = reader.ReadLineInt32();
                        _designVersionCount = reader.ReadLineInt32();
                        _partialProfileFirstAttribute = reader.ReadLineInt32();
                        _partialProfileLastAttribute = reader.ReadLineInt32();
                        _partialProfileAttributeCount = reader.ReadLineInt32();
                    };
                    loadAction();
                    break;
                }
                case 3:
                {
                    Action loadAction = () =>
                    {
                        _conceptsPerTask = reader.ReadLineInt32();
                        DesignId = long.Parse( reader.ReadLine() );
                        // Versions 2 and 3 store an integer after the ID. A value of 2 turns
                        // ApplyPartialProfile on, and any other value leaves it unchanged.
                        if( reader.ReadLineInt32() == 2 )
                            ApplyPartialProfile = true;
                        _taskGenerationMethod = (CbcDesignGenerationMethod)reader.ReadLineInt32();
                        _enforceNoOverlap = reader.ReadLineBoolean();
                        _randomSeed = reader.ReadLineInt32();
                        _designVersionCount = reader.ReadLineInt32();
                        _partialProfileFirstAttribute = reader.ReadLineInt32();
                        _partialProfileLastAttribute = reader.ReadLineInt32();
                        _partialProfileAttributeCount = reader.ReadLineInt32();
                    };
                    loadAction();
                    break;
                }
                // Version 2 has no EnforceNoOverlap line, so that field keeps its constructor
                // value.
                case 2:
                {
                    Action loadAction = () =>
                    {
                        _conceptsPerTask = reader.ReadLineInt32();
                        DesignId = long.Parse( reader.ReadLine() );
                        if( reader.ReadLineInt32() == 2 )
                            ApplyPartialProfile = true;
                        _taskGenerationMethod = (CbcDesignGenerationMethod)reader.ReadLineInt32();
                        _randomSeed = reader.ReadLineInt32();
                        _designVersionCount = reader.ReadLineInt32();
                        _partialProfileFirstAttribute = reader.ReadLineInt32();
                        _partialProfileLastAttribute = reader.ReadLineInt32();
                        _partialProfileAttributeCount = reader.ReadLineInt32();
                    };
                    loadAction();
                    break;
                }
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// The write order must match what the version 5 case in Load reads back, line for line.
        /// DesignId is written in whole seconds, so any fraction of a second in the ID is lost on
        /// reload.
        /// </summary>
        public void Save( TextStreamWriter writer,
                          IDictionary<string, object> dependencies )
        {
            writer.WriteLine( CurrentFileVersion );
            writer.WriteLine( _conceptsPerTask );
            writer.WriteLine( DesignId.ToString() );
            writer.WriteLine( (int)_taskGenerationMethod );
            writer.WriteLine( _enforceNoOverlap );
            writer.WriteLine( _randomSeed );
            writer.WriteLine( _designVersionCount );
            writer.WriteLine( ApplyPartialProfile );
            writer.WriteLine( _partialProfileFirstAttribute );
            writer.WriteLine( _partialProfileLastAttribute );
            writer.WriteLine( _partialProfileAttributeCount );
        }
        #endregion

        #region ILighthouseProjectReference Members

        public ILighthouseProject LighthouseProject { get; private set; }

        /// <summary>
        /// Replaces the project used by GenerateNewDesignID and ToCbcDesignGenerationSettings. The
        /// exercise reference is not changed.
        /// </summary>
        public void UpdateProjectReference( ILighthouseProject lighthouseProject )
        {
            LighthouseProject = lighthouseProject;
        }
        #endregion
    }
}
