/*
 * Holds the design settings for a study, with default values, a copy method and a text format that
 * stores one value per line. Save writes a version number of 3 and then twelve values in a fixed
 * order. Load reads the version line first and hands the rest of the stream to the reader for that
 * layout. For versions 1 and 2, Load first asks whether to convert the study. The older readers
 * leave any property they don't read at the value the instance already holds.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Models
{
		public class CAcbcDesignParams : StorableModel<CAcbcDesignParams>
		{
			private const int CurrentVersion = 3;

			public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
			{
				// The version line must be read before anything else, because it decides how many
				// of the following lines belong to this model and in what order.
				int versionNumber = studyFile.Stream.ReadLineInt32();
				switch(versionNumber)
				{
					case 3:
						this.ReadStudyFileCurrentVersion(studyFile);
						break;

					case 2:
						// If conversion is declined, the load stops with a cancel exception before
						// any value is read, so the instance is not changed.
						if(studyFile.ShouldConvert(projectConversion) == false)
						{
							throw new StudyConversionCancelException("The study load has been canceled.");
						}
						this.ReadVersion2(studyFile);
						break;

					case 1:
						if(studyFile.ShouldConvert(projectConversion) == false)
						{
							throw new StudyConversionCancelException("The study load has been canceled.");
						}
						this.ReadVersion1(studyFile);
						break;

					default:
						// Any other number, for example 0 or 4, stops the load and reports the
						// stream's current line.
						throw new System.Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
				}
			}

			public override void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
			{
				// This number must match the case 3 branch in Load, and the write order below must
				// match ReadStudyFileCurrentVersion line for line.
				studyFile.Stream.WriteLine(3);
				studyFile.Stream.WriteLine(this.AvoidDominatedConcepts);
				studyFile.Stream.WriteLine(this.IncludeBYOInTournament);
				studyFile.Stream.WriteLine(this.NumScreeners);
				studyFile.Stream.WriteLine(this.NumMustHaves);
				studyFile.Stream.WriteLine(this.NumUnacceptables);
				studyFile.Stream.WriteLine(this.MaxProdsIntoChoiceSets);
				studyFile.Stream.WriteLine(this.NumCalibs);
				studyFile.Stream.WriteLine(this.NumConceptsPerScreeningTask);
				studyFile.Stream.WriteLine(this.MinAttsToVary);
				studyFile.Stream.WriteLine(this.MaxAttsToVary);
				// The enum is stored as its integer value, so reordering or renumbering its
				// members would change what existing files mean.
				studyFile.Stream.WriteLine((int)this.AcbcDesignMethod);
				studyFile.Stream.WriteLine(this.NumConceptsPerChoiceTask);
			}

			private void ReadStudyFileCurrentVersion(StudyFile studyFile)
			{
				this.AvoidDominatedConcepts = studyFile.Stream.ReadLineBoolean();
				this.IncludeBYOInTournament = studyFile.Stream.ReadLineBoolean();
				this.NumScreeners = studyFile.Stream.ReadLineInt32();
				this.NumMustHaves = studyFile.Stream.ReadLineInt32();
				this.NumUnacceptables = studyFile.Stream.ReadLineInt32();
				this.MaxProdsIntoChoiceSets = studyFile.Stream.ReadLineInt32();
				this.NumCalibs = studyFile.Stream.ReadLineInt32();
				this.NumConceptsPerScreeningTask = studyFile.Stream.ReadLineInt32();
				this.MinAttsToVary = studyFile.Stream.ReadLineInt32();
				this.MaxAttsToVary = studyFile.Stream.ReadLineInt32();
				// The cast does not check its input, so an integer with no matching member still
				// loads as an undefined enum value.
				this.AcbcDesignMethod = (EAcbcDesignMethod.Enum)studyFile.Stream.ReadLineInt32();
				this.NumConceptsPerChoiceTask = studyFile.Stream.ReadLineInt32();
			}

			/// <summary>
			/// Version 2 files lack the two leading booleans, so AvoidDominatedConcepts and
			/// IncludeBYOInTournament keep their current values.
			/// </summary>
			private void ReadVersion2(StudyFile studyFile)
			{
				this.NumScreeners = studyFile.Stream.ReadLineInt32();
				this.NumMustHaves = studyFile.Stream.ReadLineInt32();
				this.NumUnacceptables = studyFile.Stream.ReadLineInt32();
				this.MaxProdsIntoChoiceSets = studyFile.Stream.ReadLineInt32();
				this.NumCalibs = studyFile.Stream.ReadLineInt32();
				this.NumConceptsPerScreeningTask = studyFile.Stream.ReadLineInt32();
				this.MinAttsToVary = studyFile.Stream.ReadLineInt32();
				this.MaxAttsToVary = studyFile.Stream.ReadLineInt32();
				this.AcbcDesignMethod = (EAcbcDesignMethod.Enum)studyFile.Stream.ReadLineInt32();
				this.NumConceptsPerChoiceTask = studyFile.Stream.ReadLineInt32();
			}

			/// <summary>
			/// Version 1 files also lack NumConceptsPerChoiceTask, which therefore keeps its
			/// current value, 3 on a new instance.
			/// </summary>
			private void ReadVersion1(StudyFile studyFile)
			{
				this.NumScreeners = studyFile.Stream.ReadLineInt32();
				this.NumMustHaves = studyFile.Stream.ReadLineInt32();
				this.NumUnacceptables = studyFile.Stream.ReadLineInt32();
				this.MaxProdsIntoChoiceSets = studyFile.Stream.ReadLineInt32();
				this.NumCalibs = studyFile.Stream.ReadLineInt32();
				this.NumConceptsPerScreeningTask = studyFile.Stream.ReadLineInt32();
				this.MinAttsToVary = studyFile.Stream.ReadLineInt32();
				this.MaxAttsToVary = studyFile.Stream.ReadLineInt32();
				this.AcbcDesignMethod = (EAcbcDesignMethod.Enum)studyFile.Stream.ReadLineInt32();
			}

			public EAcbcDesignMethod.Enum AcbcDesignMethod { get; set; }

			public bool AvoidDominatedConcepts { get; set; }
			public bool IncludeBYOInTournament { get; set; }

			public int NumScreeners { get; set; }
			public int NumMustHaves { get; set; }
			public int NumUnacceptables { get; set; }
			public int MaxProdsIntoChoiceSets { get; set; }
			public int NumCalibs { get; set; }
			public int NumConceptsPerChoiceTask { get; set; }
			public int NumConceptsPerScreeningTask { get; set; }

			public int MinAttsToVary { get; set; }
			public int MaxAttsToVary { get; set; }
			

			/// <summary>
			/// Every property is copied one by one. A new property must be added here and in Save,
			/// the readers and the constructor.
			/// </summary>
			public override CAcbcDesignParams Clone()
			{
				return new CAcbcDesignParams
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
					NumConceptsPerChoiceTask = this.NumConceptsPerChoiceTask,
				};
			}

			/// <summary>
			/// These defaults also fill the fields that older files don't contain when such a file
			/// is loaded into a new instance. For example, a version 1 file leaves
			/// AvoidDominatedConcepts true.
			/// </summary>
			public CAcbcDesignParams()
			{
				this.AcbcDesignMethod = EAcbcDesignMethod.Enum.MIXED;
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
		}
}
