using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using System.Collections.Generic;
    using BRASATEC.ZaldeVia.Modules;
    using System;

    /// <summary>
    /// Stores the backend design parameters for Adaptive CBC Design- Basic, Complex, and Tournament Choice Sets
    /// </summary>
    public class AcbcDesignParams : ICloneable<AcbcDesignParams>, IPersistProjectData
    {
        /// <summary>
        /// The current file version
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="AcbcDesignParams"/> class.
        /// </summary>
        public AcbcDesignParams()
        {
            // These defaults stand when a version 1 or 2 file is loaded, since those formats carry
            // no AvoidDominatedConcepts or IncludeBYOInTournament line; version 1 also has no
            // NumConceptsPerChoiceTask line, so that value stays 3.
            this.AcbcDesignMethod = AcbcDesignMethod.Mixed;
            this.AvoidDominatedConcepts = true;
            this.IncludeBYOInTournament = true;
            this.NumScreeners = 8;
            this.NumMustHaves = 4;
            this.NumUnacceptables = 5;
            this.MaxProdsIntoChoiceSets = 20;
            this.NumCalibs = 0;
            this.NumConceptsPerScreeningTask = 4;
            this.MinAttsToVary = 2;
            this.MaxAttsToVary = 4;
            this.NumConceptsPerChoiceTask = 3;
        }

        /// <summary>
        /// Gets or sets the ACBC design method.
        /// </summary>
        /// <value>
        /// The ACBC design method.
        /// </value>
        public AcbcDesignMethod AcbcDesignMethod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to avoid dominated concepts.
        /// </summary>
        /// <value>
        /// Whether or not to avoid dominated concepts..
        /// </value>
        public bool AvoidDominatedConcepts { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not to include BYO in tournament.
        /// </summary>
        /// <value>
        /// Whether or not to include BYO in tournament.
        /// </value>
        public bool IncludeBYOInTournament { get; set; }

        /// <summary>
        /// Gets or sets the number of screeners.
        /// </summary>
        public int NumScreeners { get; set; }

        /// <summary>
        /// Gets or sets the Number Of MustHaves.
        /// </summary>
        public int NumMustHaves { get; set; }

        /// <summary>
        /// Gets or sets the Number Of Unacceptables.
        /// </summary>
        public int NumUnacceptables { get; set; }


        /// <summary>
        /// Gets or sets the Max products into choice sets.
        /// </summary>
        public int MaxProdsIntoChoiceSets { get; set; }

        /// <summary>
        /// Gets or sets the Number of Calibration Concepts
        /// </summary>
        public int NumCalibs { get; set; }

        /// <summary>
        /// Gets or sets the number of concepts per choice task.
        /// </summary>
        /// <value>
        /// The number of concepts per choice task.
        /// </value>
        public int NumConceptsPerChoiceTask { get; set; }
        
        /// <summary>
        /// Gets or sets the number of concepts per screening task.
        /// </summary>
        /// <value>
        /// The number of concepts per screening task.
        /// </value>
        public int NumConceptsPerScreeningTask { get; set; }
        
        /// <summary>
        /// Gets or sets the minimum number of attributes to vary.
        /// </summary>
        /// <value>
        /// The minimum number of attributes to vary.
        /// </value>
        public int MinAttsToVary { get; set; }
        
        /// <summary>
        /// Gets or sets the maximum number of attributes to vary.
        /// </summary>
        /// <value>
        /// The maximum number of attributes to vary.
        /// </value>
        public int MaxAttsToVary { get; set; }

        #region IClonable Implementation Overloads

        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        /// <returns>Returns a clone of the instance.</returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        
        /// <summary>
        /// Creates a copy clone of this instance.
        /// </summary>
        /// <returns>Returns a clone of the instance.</returns>
        public AcbcDesignParams Clone()
        {
            // Every property is a value type or an enum, so a member-by-member copy gives an
            // independent instance.
            return new AcbcDesignParams
                   {
                    AcbcDesignMethod = this.AcbcDesignMethod,
                    AvoidDominatedConcepts = this.AvoidDominatedConcepts,
                    IncludeBYOInTournament = this.IncludeBYOInTournament,
                    NumCalibs = this.NumCalibs,
                    NumMustHaves = this.NumMustHaves,
                    NumScreeners = this.NumScreeners,
                    NumUnacceptables = this.NumUnacceptables,
                    MaxProdsIntoChoiceSets = this.MaxProdsIntoChoiceSets,
                    NumConceptsPerScreeningTask = this.NumConceptsPerScreeningTask,
                    MinAttsToVary = this.MinAttsToVary,
                    MaxAttsToVary = this.MaxAttsToVary,
                    NumConceptsPerChoiceTask = this.NumConceptsPerChoiceTask
            };
        }
        #endregion

        #region IPersistProjectData Implementation Overloads

        /// <summary>
        /// Loads the data from a project file into this instance.
        /// </summary>
        /// <param name="reader">The reader to use to read the project file.</param>
        /// <param name="projectConversion">Provides information about a project conversion.</param>
        /// <param name="dependencies">Dependencies used when loading.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var currentFileVersion = reader.ReadLineInt32();

            // Files older than CurrentFileVersion are loaded only when the reader agrees to
            // convert; otherwise the whole project load is cancelled.
            if (currentFileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action loadAction;

            switch (currentFileVersion)
            {
                case 3:
                    // Field order for version 3 must match Save line for line; the two booleans
                    // come first, ahead of the counts.
                    loadAction = () =>
                    {
                        this.AvoidDominatedConcepts = reader.ReadLineBoolean();
                        this.IncludeBYOInTournament = reader.ReadLineBoolean();
                        this.NumScreeners = reader.ReadLineInt32();
                        this.NumMustHaves = reader.ReadLineInt32();
                        this.NumUnacceptables = reader.ReadLineInt32();
                        this.MaxProdsIntoChoiceSets = reader.ReadLineInt32();
                        this.NumCalibs = reader.ReadLineInt32();
                        this.NumConceptsPerScreeningTask = reader.ReadLineInt32();
                        this.MinAttsToVary = reader.ReadLineInt32();
                        this.MaxAttsToVary = reader.ReadLineInt32();
                        // The design method is cast from a raw int with no range check, so an
                        // unknown number stays as an unnamed enum value.
                        this.AcbcDesignMethod = (AcbcDesignMethod)reader.ReadLineInt32();
                        this.NumConceptsPerChoiceTask = reader.ReadLineInt32();
                    };
                    break;
                // Version 2 matches version 3 minus the two leading booleans, which keep their
                // current values.
                case 2:
                    {
                        loadAction = () =>
                        {
                            this.NumScreeners = reader.ReadLineInt32();
                            this.NumMustHaves = reader.ReadLineInt32();
                            this.NumUnacceptables = reader.ReadLineInt32();
                            this.MaxProdsIntoChoiceSets = reader.ReadLineInt32();
                            this.NumCalibs = reader.ReadLineInt32();
                            this.NumConceptsPerScreeningTask = reader.ReadLineInt32();
                            this.MinAttsToVary = reader.ReadLineInt32();
                            this.MaxAttsToVary = reader.ReadLineInt32();
                            this.AcbcDesignMethod = (AcbcDesignMethod)reader.ReadLineInt32();
                            this.NumConceptsPerChoiceTask = reader.ReadLineInt32();
                        };

                        break;
                    }

                // Version 1 stops after the design method; NumConceptsPerChoiceTask keeps its
                // current value.
                case 1:
                    {
                        loadAction = () =>
                        {
                            this.NumScreeners = reader.ReadLineInt32();
                            this.NumMustHaves = reader.ReadLineInt32();
                            this.NumUnacceptables = reader.ReadLineInt32();
                            this.MaxProdsIntoChoiceSets = reader.ReadLineInt32();
                            this.NumCalibs = reader.ReadLineInt32();
                            this.NumConceptsPerScreeningTask = reader.ReadLineInt32();
                            this.MinAttsToVary = reader.ReadLineInt32();
                            this.MaxAttsToVary = reader.ReadLineInt32();
                            this.AcbcDesignMethod = (AcbcDesignMethod)reader.ReadLineInt32();
                        };

                        break;
                    }

                default:
                    {
                        // Unknown versions, including any newer than 3, are rejected here rather
                        // than read partway.
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }

            loadAction();
        }

        /// <summary>
        /// Saves the data managed by this instance into a project file.
        /// </summary>
        /// <param name="writer">The writer to use to write the project file.</param>
        /// <param name="dependencies">Dependencies used when saving.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version goes first because Load needs it to pick a read sequence; any change to
            // the field order below needs a new version number and a new case in Load.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(this.AvoidDominatedConcepts);
            writer.WriteLine(this.IncludeBYOInTournament);
            writer.WriteLine(this.NumScreeners);
            writer.WriteLine(this.NumMustHaves);
            writer.WriteLine(this.NumUnacceptables);
            writer.WriteLine(this.MaxProdsIntoChoiceSets);
            writer.WriteLine(this.NumCalibs);
            writer.WriteLine(this.NumConceptsPerScreeningTask);
            writer.WriteLine(this.MinAttsToVary);
            writer.WriteLine(this.MaxAttsToVary);
            writer.WriteLine((int)this.AcbcDesignMethod);
            writer.WriteLine(this.NumConceptsPerChoiceTask);
        }
        #endregion
    }
}
