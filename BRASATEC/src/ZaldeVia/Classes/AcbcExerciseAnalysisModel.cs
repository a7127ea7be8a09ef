/*
 * Holds the settings of one ACBC conjoint analysis bound to a Lighthouse project, and turns them
 * into analyzers, attribute models, display summaries and saved forms. The constructor fills
 * defaults. Clone and UpdateFromClone copy settings using fresh lists and cloned nested settings
 * objects, while Equals and GetHashCode compare the settings. Settings persist two ways: as a flat
 * key/value dictionary (ToSettingsDictionary and LoadFromSettingsDictionary), and as a line-based
 * text stream (Save and Load) whose first line is a version number that picks the reader for that
 * layout. The exercise-dependent methods resolve ExerciseId through LighthouseProject, so both
 * must be valid before those methods are called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using ProjectExtensions = BRASATEC.ZaldeVia.Extensions.ProjectExtensions;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using BRASATEC.Shared.Serialization.Dictionary;
using System.Diagnostics;
using BRASATEC.Desktop.Application.Abstractions;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Implements the project-reference, analysis-model, settings-serialization and error-query
	/// contracts. It keeps one nested settings object per analysis kind, so switching AnalysisType
	/// keeps the settings of the other kinds.
	/// </summary>
	public class AcbcExerciseAnalysisModel : ILighthouseProjectReference, IConjointAnalysisModel, ISerializeSettings, ISupportErrorQueries
	{
		/// <summary>
		/// Save writes this number as the first line, and Load compares against it. Any lower
		/// version needs reader.ShouldConvert to agree. If the Save layout changes, raise this
		/// number, add a matching case to Load, and keep the old reader under its old number.
		/// </summary>
		private const int CurrentFileVersion = 8;

		/// <summary>
		/// Sets every setting to a default so a fresh model can be saved, cloned or compared at
		/// once. Lists start empty, all three task kinds are included, the rescale factor is 1, and
		/// each nested settings object is newly created. Id is a new GUID string for each instance,
		/// but Equals ignores Id, so two freshly built models compare equal.
		/// </summary>
		public AcbcExerciseAnalysisModel(ILighthouseProject lighthouseProject)
		{
			LighthouseProject = lighthouseProject;
			ExerciseId = null;
			RespondentNumberingMethod = RespondentNumberingMethod.Internal;
			RespondentNumberingVariable = "sys_RespNum";
			RespondentFilters = new List<string>();
			AnalysisAttributeListManager = new AcbcAnalysisAttributeListManager();
			AttributesExcludedFromByo = new List<int>();
			IncludeByo = true;
			IncludeScreener = true;
			IncludeTournament = true;
			SummedPriceRescale = 1;

			CountsSettings = new AcbcCountsSettings();
			HbSettings = new AcbcHbSettings();
			MonotoneRegressionSettings = new AcbcMonotoneRegressionSettings();
			NoneThresholdSettings = new AcbcNoneThresholdSettings();

			// 0.05 is one of the three values, along with 0.1 and 0.01, that the settings summary
			// turns into a percentage label; this one shows as 95%.
			InteractionSearchConfidenceInterval = 0.05;
			InteractionSearchHbuFile = string.Empty;

			UtilityScalingMethod = ConjointUtilityScalingMethod.FixMeanToZero;
			IncludeImportances = true;

			// A new model starts as a counts analysis. CreateAnalyzer and GetSettingsSummary both
			// branch on this value.
			AnalysisType = AnalysisType.AcbcCounts;

			Id = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Compares settings only. Id, Name, AnalysisType, OrderIndex, LastRun, HasNoneParameter
		/// and LighthouseProject are not compared, so two models that differ only in those are
		/// equal. Lists are compared element by element in order, so excluded attributes [1, 2] and
		/// [2, 1] differ. It expects the nested settings objects and lists on this instance to be
		/// non-null, as the constructor leaves them.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is AcbcExerciseAnalysisModel a 
				&& AnalysisAttributeListManager.Equals(a.AnalysisAttributeListManager)
				&& HbSettings.Equals(a.HbSettings)
				&& CountsSettings.Equals(a.CountsSettings)
				&& MonotoneRegressionSettings.Equals(a.MonotoneRegressionSettings)
				&& NoneThresholdSettings.Equals(a.NoneThresholdSettings)
				&& ExerciseId == a.ExerciseId
				&& RespondentFilters.SequenceEqual(a.RespondentFilters)
				&& RespondentNumberingMethod == a.RespondentNumberingMethod
				&& RespondentNumberingVariable == a.RespondentNumberingVariable
				&& IncludeByo == a.IncludeByo
				&& IncludeScreener == a.IncludeScreener
				&& IncludeTournament == a.IncludeTournament
				&& SummedPriceRescale == a.SummedPriceRescale
				&& InteractionSearchConfidenceInterval == a.InteractionSearchConfidenceInterval
				&& InteractionSearchHbuFile == a.InteractionSearchHbuFile
				&& AttributesExcludedFromByo.SequenceEqual(a.AttributesExcludedFromByo)
				&& UtilityScalingMethod == a.UtilityScalingMethod
				&& IncludeImportances == a.IncludeImportances;
		}
		
		/// <summary>
		/// Combines exactly the fields Equals compares, using the start value 17 and multiplier 31.
		/// If a field is added to Equals, it must also be added here, or equal models could hash
		/// differently. Overflow wraps silently in the default unchecked context.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 31 + AnalysisAttributeListManager.GetHashCode();
			hash = hash * 31 + HbSettings.GetHashCode();
			// A null ExerciseId adds 0. This matches Equals, where two null ids compare equal.
			hash = hash * 31 + (ExerciseId?.GetHashCode() ?? 0);

			// Filters are folded in list order, so the same filters in a different order give a
			// different hash, consistent with SequenceEqual in Equals.
			foreach (string respondentFilter in RespondentFilters)
			{
				hash = hash * 31 + (respondentFilter?.GetHashCode() ?? 0);
			}

			hash = hash * 31 + RespondentNumberingMethod.GetHashCode();
			hash = hash * 31 + (RespondentNumberingVariable?.GetHashCode() ?? 0);
			hash = hash * 31 + CountsSettings.GetHashCode();
			hash = hash * 31 + MonotoneRegressionSettings.GetHashCode();
			hash = hash * 31 + NoneThresholdSettings.GetHashCode();
			hash = hash * 31 + IncludeByo.GetHashCode();
			hash = hash * 31 + IncludeScreener.GetHashCode();
			hash = hash * 31 + IncludeTournament.GetHashCode();
			hash = hash * 31 + SummedPriceRescale.GetHashCode();
			hash = hash * 31 + InteractionSearchConfidenceInterval.GetHashCode();
			hash = hash * 31 + (InteractionSearchHbuFile?.GetHashCode() ?? 0);

			foreach (int value in AttributesExcludedFromByo)
			{
				hash = hash * 31 + value.GetHashCode();
			}

			hash = hash * 31 + UtilityScalingMethod.GetHashCode();
			hash = hash * 31 + IncludeImportances.GetHashCode();

			return hash;
		}

		/// <summary>
		/// Holds the per-attribute coding, level values and interactions. It is indexed by the same
		/// attribute numbers as the exercise's attribute list, so GetAttributeModel and
		/// UpdateAttributeTable rely on the two matching in order.
		/// </summary>
		public AcbcAnalysisAttributeListManager AnalysisAttributeListManager { get; set; }
		/// <summary>
		/// Holds zero-based attribute numbers. The settings summary shows them one-based.
		/// </summary>
		public List<int> AttributesExcludedFromByo { get; set; }
		public bool IncludeByo { get; set; }
		public bool IncludeScreener { get; set; }
		public bool IncludeTournament { get; set; }
		/// <summary>
		/// Defaults to 1. Version 1 files carry no line for it, so loading one keeps the current
		/// value.
		/// </summary>
		public double SummedPriceRescale { get; set; }

		public AcbcCountsSettings CountsSettings { get; set; }
		public AcbcHbSettings HbSettings { get; set; }
		public AcbcMonotoneRegressionSettings MonotoneRegressionSettings { get; set; }
		public AcbcNoneThresholdSettings NoneThresholdSettings { get; set; }

		public double InteractionSearchConfidenceInterval { get; set; }
		public string InteractionSearchHbuFile { get; set; }

		/// <summary>
		/// Only the constructor and UpdateProjectReference set this. Every exercise and list lookup
		/// in this class goes through it.
		/// </summary>
		public ILighthouseProject LighthouseProject { get; private set; }

		/// <summary>
		/// Repoints the model at another project instance. Later lookups by ExerciseId then resolve
		/// against that project.
		/// </summary>
		public void UpdateProjectReference(ILighthouseProject lighthouseProject)
		{
			LighthouseProject = lighthouseProject;
		}

		/// <summary>
		/// Makes a deep copy that also keeps Id, so the copy has the same identity. Filter and
		/// excluded-attribute lists are new lists, and the nested settings objects are cloned, so
		/// editing the copy leaves this model untouched. The project reference is shared, not
		/// copied.
		/// </summary>
		public AcbcExerciseAnalysisModel Clone()
		{
			return new AcbcExerciseAnalysisModel(LighthouseProject)
			{
				Id = Id,
				Name = Name,
				AnalysisType = AnalysisType,
				OrderIndex = OrderIndex,
				LastRun = LastRun,
				ExerciseId = ExerciseId,
				RespondentFilters = RespondentFilters.Select(x => x).ToList(),
				RespondentNumberingMethod = RespondentNumberingMethod,
				RespondentNumberingVariable = RespondentNumberingVariable,
				HasNoneParameter = HasNoneParameter,
				UtilityScalingMethod = UtilityScalingMethod,
				IncludeImportances = IncludeImportances,
				AnalysisAttributeListManager = AnalysisAttributeListManager.Clone(),
				AttributesExcludedFromByo = new List<int>(AttributesExcludedFromByo),
				IncludeByo = IncludeByo,
				IncludeScreener = IncludeScreener,
				IncludeTournament = IncludeTournament,
				SummedPriceRescale = SummedPriceRescale,
				CountsSettings = CountsSettings.Clone(),
				HbSettings = HbSettings.Clone(),
				MonotoneRegressionSettings = MonotoneRegressionSettings.Clone(),
				NoneThresholdSettings = NoneThresholdSettings.Clone(),
				InteractionSearchConfidenceInterval = InteractionSearchConfidenceInterval,
				InteractionSearchHbuFile = InteractionSearchHbuFile
			};
		}

		/// <summary>
		/// Both interface Clone methods forward to the typed Clone, so every clone path gives the
		/// same deep copy.
		/// </summary>
		IAnalysisModel ICloneable<IAnalysisModel>.Clone()
		{
			return Clone();
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Copies the same settings Clone copies, except Id and the project reference, so this
		/// instance keeps its identity. Lists are rebuilt and nested settings are cloned from the
		/// other model. A model of any other type is ignored without error.
		/// </summary>
		public void UpdateFromClone(IAnalysisModel clone, bool persistAllSettings = true)
		{
			if (clone is AcbcExerciseAnalysisModel other)
			{
				Name = other.Name;
				AnalysisType = other.AnalysisType;
				OrderIndex = other.OrderIndex;
				LastRun = other.LastRun;
				ExerciseId = other.ExerciseId;
				RespondentFilters = other.RespondentFilters.Select(x => x).ToList();
				RespondentNumberingMethod = other.RespondentNumberingMethod;
				RespondentNumberingVariable = other.RespondentNumberingVariable;
				HasNoneParameter = other.HasNoneParameter;
				UtilityScalingMethod = other.UtilityScalingMethod;
				IncludeImportances = other.IncludeImportances;
				AnalysisAttributeListManager = other.AnalysisAttributeListManager.Clone();
				AttributesExcludedFromByo = new List<int>(other.AttributesExcludedFromByo);
				IncludeByo = other.IncludeByo;
				IncludeScreener = other.IncludeScreener;
				IncludeTournament = other.IncludeTournament;
				SummedPriceRescale = other.SummedPriceRescale;
				CountsSettings = other.CountsSettings.Clone();
				HbSettings = other.HbSettings.Clone();
				MonotoneRegressionSettings = other.MonotoneRegressionSettings.Clone();
				NoneThresholdSettings = other.NoneThresholdSettings.Clone();
				InteractionSearchConfidenceInterval = other.InteractionSearchConfidenceInterval;
				InteractionSearchHbuFile = other.InteractionSearchHbuFile;
			}
		}

		/// <summary>
		/// Builds every key with CreateKey from the given key and a property name. The Version
		/// entry is the constant "1" and is independent of CurrentFileVersion, which only the text
		/// stream uses.
		/// </summary>
		public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
		{
			Dictionary<string, string> settings = new Dictionary<string, string>()
			{
				[SerializationSettingHelpers.CreateKey(key, nameof(Version))] = "1",
				[SerializationSettingHelpers.CreateKey(key, nameof(ExerciseId))] = SerializationSettingHelpers.Serialize(ExerciseId),
				[SerializationSettingHelpers.CreateKey(key, nameof(RespondentNumberingMethod))] = SerializationSettingHelpers.Serialize(RespondentNumberingMethod),
				[SerializationSettingHelpers.CreateKey(key, nameof(RespondentNumberingVariable))] = SerializationSettingHelpers.Serialize(RespondentNumberingVariable),
				[SerializationSettingHelpers.CreateKey(key, nameof(RespondentFilters))] = SerializationSettingHelpers.Serialize(RespondentFilters),
			};

			// Nested objects write their own entries under a prefix built by CreateKey from this
			// key and the property name. LoadFromSettingsDictionary passes the same prefixes back
			// when reading.
			settings.AddRange(AnalysisAttributeListManager.ToSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(AnalysisAttributeListManager)), dependencies));
			settings[SerializationSettingHelpers.CreateKey(key, nameof(AttributesExcludedFromByo))] = SerializationSettingHelpers.Serialize(AttributesExcludedFromByo);
			settings[SerializationSettingHelpers.CreateKey(key, nameof(IncludeByo))] = SerializationSettingHelpers.Serialize(IncludeByo);
			settings[SerializationSettingHelpers.CreateKey(key, nameof(IncludeScreener))] = SerializationSettingHelpers.Serialize(IncludeScreener);
			settings[SerializationSettingHelpers.CreateKey(key, nameof(IncludeTournament))] = SerializationSettingHelpers.Serialize(IncludeTournament);
			settings[SerializationSettingHelpers.CreateKey(key, nameof(SummedPriceRescale))] = SerializationSettingHelpers.Serialize(SummedPriceRescale);

			settings.AddRange(CountsSettings.ToSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(CountsSettings)), dependencies));
			settings.AddRange(HbSettings.ToSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(HbSettings)), dependencies));
			settings.AddRange(MonotoneRegressionSettings.ToSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(MonotoneRegressionSettings)), dependencies));
			settings.AddRange(NoneThresholdSettings.ToSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(NoneThresholdSettings)), dependencies));

			settings[SerializationSettingHelpers.CreateKey(key, nameof(InteractionSearchConfidenceInterval))] = SerializationSettingHelpers.Serialize(InteractionSearchConfidenceInterval);
			settings[SerializationSettingHelpers.CreateKey(key, nameof(InteractionSearchHbuFile))] = SerializationSettingHelpers.Serialize(InteractionSearchHbuFile);

			// HasNoneParameter is stored in the dictionary form, although the text stream written
			// by Save has no line for it.
			settings[SerializationSettingHelpers.CreateKey(key, nameof(HasNoneParameter))] = SerializationSettingHelpers.Serialize(HasNoneParameter);
			settings[SerializationSettingHelpers.CreateKey(key, nameof(UtilityScalingMethod))] = SerializationSettingHelpers.Serialize(UtilityScalingMethod);
			settings[SerializationSettingHelpers.CreateKey(key, nameof(IncludeImportances))] = SerializationSettingHelpers.Serialize(IncludeImportances);

			return settings;
		}

		/// <summary>
		/// Reads back the keys written by ToSettingsDictionary. Nested settings objects load in
		/// place, so they must already exist; the two integer and string lists are replaced by new
		/// lists.
		/// </summary>
		public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
		{
			ExerciseId = settings.GetString(SerializationSettingHelpers.CreateKey(key, nameof(ExerciseId)), "");
			if (string.IsNullOrEmpty(ExerciseId))
			{
				// Only the first dependency is checked for a project. If no name is stored, or
				// there is no project, ExerciseId stays empty.
				var exerciseName = settings.GetString(SerializationSettingHelpers.CreateKey(key, "ExerciseName"), "");

				if (!string.IsNullOrEmpty(exerciseName))
				{
					// try to fallback to old-style lookup by exercise name
					if (dependencies?.FirstOrDefault() is ILighthouseProject project)
					{
						var exercise = project.GetExerciseByName(exerciseName);
						ExerciseId = exercise.ExerciseId;
					}
				}
			}
			RespondentNumberingMethod = settings.Get<RespondentNumberingMethod>(SerializationSettingHelpers.CreateKey(key, nameof(RespondentNumberingMethod)));
			RespondentNumberingVariable = settings.GetString(SerializationSettingHelpers.CreateKey(key, nameof(RespondentNumberingVariable)), "");
			RespondentFilters = settings.GetStringCollection(SerializationSettingHelpers.CreateKey(key, nameof(RespondentFilters))).ToList();

			AnalysisAttributeListManager.LoadFromSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(AnalysisAttributeListManager)), settings, dependencies);
			AttributesExcludedFromByo = settings.GetInt32Collection(SerializationSettingHelpers.CreateKey(key, nameof(AttributesExcludedFromByo))).ToList();
			IncludeByo = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, nameof(IncludeByo)));
			IncludeScreener = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, nameof(IncludeScreener)));
			IncludeTournament = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, nameof(IncludeTournament)));
			SummedPriceRescale = settings.GetDouble(SerializationSettingHelpers.CreateKey(key, nameof(SummedPriceRescale)));

			CountsSettings.LoadFromSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(CountsSettings)), settings, dependencies);
			HbSettings.LoadFromSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(HbSettings)), settings, dependencies);
			MonotoneRegressionSettings.LoadFromSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(MonotoneRegressionSettings)), settings, dependencies);
			NoneThresholdSettings.LoadFromSettingsDictionary(
				SerializationSettingHelpers.CreateKey(key, nameof(NoneThresholdSettings)), settings, dependencies);

			InteractionSearchConfidenceInterval = settings.GetDouble(SerializationSettingHelpers.CreateKey(key, nameof(InteractionSearchConfidenceInterval)));
			InteractionSearchHbuFile = settings.GetString(SerializationSettingHelpers.CreateKey(key, nameof(InteractionSearchHbuFile)), "");

			HasNoneParameter = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, nameof(HasNoneParameter)));
			UtilityScalingMethod = settings.Get<ConjointUtilityScalingMethod>(SerializationSettingHelpers.CreateKey(key, nameof(UtilityScalingMethod)));
			IncludeImportances = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, nameof(IncludeImportances)));
		}

		/// <summary>
		/// Returns null rather than an empty sequence, so code that enumerates the result must
		/// check for null first.
		/// </summary>
		public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> result = null)
		{
			return null;
		}

		/// <summary>
		/// Forwards to Equals(object), so comparing with a model of another type gives false.
		/// </summary>
		bool IEquatable<IAnalysisModel>.Equals(IAnalysisModel other)
		{
			return Equals(other);
		}

		public string Id { get; set; }
		public string Name { get; set; }
		public AnalysisType AnalysisType { get; set; }
		public int OrderIndex { get; set; }

		public DateTime? LastRun { get; set; }

		/// <summary>
		/// Builds a label-to-text dictionary for display. The branch for AnalysisType decides which
		/// parts are included. Counts summaries get exercise, filter and coding details; HB,
		/// monotone regression and interaction search summaries also get task inclusion;
		/// none-threshold summaries get only their own settings. An unlisted type throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public IDictionary<string, string> GetSettingsSummary()
		{
			Dictionary<string, string> settings = new Dictionary<string, string>();

			void AddFiltersAndCodings()
			{
				settings["Exercise name"] = LighthouseProject.AcbcManager.ExerciseById(ExerciseId).Name;

				// Loads the respondent records with the current numbering and filters on each
				// call, just to count them.
				settings["Filtered respondent count"] = GetRespondentCountMatchingFilter();

				settings["Respondent numbering"] = RespondentNumberingMethod.ToVariableName(RespondentNumberingVariable);

				// The filter entry is added only when at least one filter exists. With no filters,
				// the summary has no "Respondent filter" label.
				if (RespondentFilters.Count > 0)
				{
					settings["Respondent filter"] = string.Join(", ", RespondentFilters);
				}

				// The cast holds because GetAttributeModel builds an AttributeModel. Count and
				// GetAttributeSummary are used from that concrete type.
				AttributeModel model = (AttributeModel)GetAttributeModel();

				// read attribute coding
				StringBuilder attributeSummary = new StringBuilder();
				// The separator starts empty and becomes a newline after the first item, so
				// attributes a, b and c join as "a\nb\nc", with no leading or trailing newline.
				string separator = "";
				for (int i = 0; i < model.Count; i++)
				{
					attributeSummary.Append(separator);
					attributeSummary.Append(model.GetAttributeSummary(i));
					separator = "\n";
				}

				settings["Attribute Coding"] = attributeSummary.ToString();
			}

			// Any exception while loading respondents, such as a filter that fails, is written to
			// Trace and replaced by the text "N/A (Filter errors)", so the rest of the summary
			// still builds.
			string GetRespondentCountMatchingFilter()
			{
				var ret = string.Empty;
				try
				{
					RespondentRecordList respondentRecordList = new RespondentRecordList(LighthouseProject);
					respondentRecordList.Load(RespondentNumberingMethod, RespondentNumberingVariable, RespondentFilters, null, null);
					ret = respondentRecordList.Count.ToString();
				}
				catch (Exception e)
				{
					Trace.WriteLine(e.Message);
					ret = "N/A (Filter errors)";
				}

				return ret;
			}

			// Lists only departures from the defaults: excluded BYO attributes, and screener or
			// tournament tasks that are switched off. IncludeByo itself is not reported, and task
			// kinds that are included leave no entry.
			void AddIncludedTasks()
			{
				if (AttributesExcludedFromByo.Count > 0)
				{
					// Adds 1 to each stored number for display, so stored [0, 2] shows as "1, 3".
					settings["Excluded BYO Attributes"] = string.Join(", ", AttributesExcludedFromByo.Select(v => v + 1).ToArray());
				}

				if (!IncludeScreener)
				{
					settings["Include Screener Tasks"] = IncludeScreener ? "Yes" : "No";
				}

				if (!IncludeTournament)
				{
					settings["Include Tournament Tasks"] = IncludeTournament ? "Yes" : "No";
				}
			}

			// Copies entries from a nested settings summary. A label that already exists is
			// overwritten by the nested value.
			void AddToSettings(IDictionary<string, string> analysisTypeSettings)
			{
				foreach (var kvp in analysisTypeSettings)
				{
					settings[kvp.Key] = kvp.Value;
				}
			}

			// Compares the interval exactly against three literals. Any other value, such as 0.02,
			// yields an empty label, but the "Confidence interval" entry is still added.
			string ConfidenceIntervalAsPercentage()
			{
				var intervalTag = string.Empty;

				if (InteractionSearchConfidenceInterval == 0.1)
				{
					intervalTag = "90%";
				}
				else if (InteractionSearchConfidenceInterval == 0.05)
				{
					intervalTag = "95%";
				}
				else if (InteractionSearchConfidenceInterval == 0.01)
				{
					intervalTag = "99%";
				}

				return intervalTag;
			}

			switch (AnalysisType)
			{
				case AnalysisType.AcbcHb:
					AddFiltersAndCodings();
					AddIncludedTasks();
					AddToSettings(HbSettings.GetAnalysisSettingsSummary());
					break;

				case AnalysisType.AcbcMonotoneRegression:
					AddFiltersAndCodings();
					AddIncludedTasks();
					AddToSettings(MonotoneRegressionSettings.GetAnalysisSettingsSummary());
					break;

				// This branch skips the exercise name, respondent count and attribute coding, so
				// it does no exercise lookup or respondent load.
				case AnalysisType.AcbcNoneThreshold:
					AddToSettings(NoneThresholdSettings.GetAnalysisSettingsSummary());
					break;

				case AnalysisType.AcbcCounts:
					AddFiltersAndCodings();
					AddToSettings(CountsSettings.GetAnalysisSettingsSummary());
					break;

				case AnalysisType.AcbcInteractionSearch:
					AddFiltersAndCodings();
					AddIncludedTasks();
					settings["Confidence interval"] = ConfidenceIntervalAsPercentage();
					// The HBU file entry appears only when a path is set.
					if (!string.IsNullOrEmpty(InteractionSearchHbuFile))
					{
						settings["Hbu file"] = InteractionSearchHbuFile;
					}
					break;

				default:
					throw new ArgumentOutOfRangeException("Invalid analysis type");
			}

			return settings;
		}

		/// <summary>
		/// Returns one analyzer per analysis type. Each analyzer receives the project, the resolved
		/// exercise and this model itself, not a copy.
		/// </summary>
		public IAnalyzer CreateAnalyzer()
		{
			// ExerciseType is always Acbc, so the project result is cast to AcbcExercise.
			AcbcExercise exercise = (AcbcExercise)LighthouseProject.GetExerciseById(ExerciseType, ExerciseId);

			switch (AnalysisType)
			{
				case AnalysisType.AcbcCounts:
					return new AcbcCountsAnalyzer(LighthouseProject, exercise, this);

				case AnalysisType.AcbcHb:
					return new AcbcHbAnalyzer(LighthouseProject, exercise, this);

				case AnalysisType.AcbcInteractionSearch:
					return new AcbcInteractionSearchAnalyzer(LighthouseProject, exercise, this);

				case AnalysisType.AcbcMonotoneRegression:
					return new AcbcMonoRegAnalyzer(LighthouseProject, exercise, this);

				case AnalysisType.AcbcNoneThreshold:
					return new AcbcNoneThresholdAnalyzer(LighthouseProject, exercise, this);

				// Unknown types throw NotImplementedException here, while GetSettingsSummary
				// throws ArgumentOutOfRangeException for the same case.
				default:
					throw new NotImplementedException();
			}
		}

		public string ExerciseId { get; set; }
		/// <summary>
		/// Fixed to Acbc. It is not serialized or compared.
		/// </summary>
		public ExerciseType ExerciseType => ExerciseType.Acbc;
		public RespondentNumberingMethod RespondentNumberingMethod { get; set; }
		public string RespondentNumberingVariable { get; set; }
		public List<string> RespondentFilters { get; set; }

		/// <summary>
		/// Walks the exercise's attributes in order and adds one attribute, with levels and a
		/// coding entry, for each Normal or SummedPrice attribute. Attributes of any other type add
		/// no attribute and no coding entry. When interactions are enabled, interaction pairs are
		/// appended at the end. expandSummedPriceToPartWorth affects only the coding entry recorded
		/// for summed-price attributes.
		/// </summary>
		public IAttributeModel GetAttributeModel(bool expandSummedPriceToPartWorth = false)
		{
			AcbcExercise excercise = LighthouseProject.AcbcManager.ExerciseById(ExerciseId);
			PredefinedList attributeLabelList = LighthouseProject.ListManager.GetParentListByNameOrDefault(excercise.AttributeListManager.AttributeListName);

			AttributeModel attributeModel = new AttributeModel();

			// Declared outside the loop. The Normal and SummedPrice branches each set it from the
			// analysis attribute list before it is stored for that attribute number.
			var attributeCodingMethod = AttributeCodingMethod.Excluded;

			for (int attributeNumber = 0; attributeNumber < excercise.AttributeListManager.Attributes.Count; attributeNumber++)
			{
				bool autoAddLevelListToAttributeModel = false;
				var attributeType = excercise.AttributeListManager.Attributes[attributeNumber].AttributeType;
				switch (attributeType)
				{
					case AcbcAttributeType.Normal:
						// The coding and level values come from AnalysisAttributeListManager at
						// the same attribute number, so that list must line up with the exercise's
						// attributes.
						attributeCodingMethod = AnalysisAttributeListManager.AttributeList[attributeNumber].Coding;
						AcbcAttribute attribute = (AcbcAttribute)excercise.AttributeListManager.Attributes[attributeNumber];
						// The attribute's name comes from the attribute label list at this index,
						// and the exercise's preference order is passed through unchanged.
						attributeModel.Add(new Attribute(attributeLabelList[attributeNumber].GetInternalLabelOrDisplayText(),
							attribute.PreferenceOrder,
							false));
						PredefinedList levelList = LighthouseProject.ListManager.GetParentListByNameOrDefault(
							excercise.AttributeListManager.Attributes[attributeNumber].LevelListName);
						// Exclusive levels are skipped, but values are read at the original level
						// index. For levels [A, X (exclusive), B], A gets Values[0] and B gets
						// Values[2], so Values must have a slot for every level position.
						for (int attributeLevel = 0; attributeLevel < levelList.Count; attributeLevel++)
						{
							if (!levelList[attributeLevel].IsExclusive)
							{
								string labelText =
									levelList[attributeLevel].GetInternalLabelOrDisplayText().ReplaceBlankLevelText();
								attributeModel[attributeNumber].Add(new AttributeLevel(labelText,
									AnalysisAttributeListManager.AttributeList[attributeNumber].Values[attributeLevel]));
							}
						}

						break;

					case AcbcAttributeType.SummedPrice:
						attributeCodingMethod = AnalysisAttributeListManager.AttributeList[attributeNumber].Coding;
						// Summed price becomes a numeric attribute with no rank order. Its levels
						// are price points rather than labelled levels.
						attributeModel.Add(new Attribute(attributeLabelList[attributeNumber].GetInternalLabelOrDisplayText(),
							AttributeRankOrder.None, true, BRASATEC.Data.Abstractions.VariableType.Numeric));
						// With no stored price points, two placeholder levels, Low and High, are
						// added, both with value 0.
						if (AnalysisAttributeListManager.AttributeList[attributeNumber].Values.Count == 0)
						{
							attributeModel[attributeNumber].Add(new AttributeLevel("Low", 0));
							attributeModel[attributeNumber].Add(new AttributeLevel("High", 0));
						}
						else
						{
							for (int attributeLevel = 0;
							     attributeLevel < AnalysisAttributeListManager.AttributeList[attributeNumber].Values.Count;
							     attributeLevel++)
							{
								// Each stored price becomes a level labelled with its value, for
								// example 100 gives "PRICE: 100". string.Format without a provider
								// uses the current culture to format the number.
								attributeModel[attributeNumber].Add(new AttributeLevel(
									string.Format("PRICE: {0}",
										AnalysisAttributeListManager.AttributeList[attributeNumber].Values[attributeLevel]),
									AnalysisAttributeListManager.AttributeList[attributeNumber].Values[attributeLevel]));
							}
						}

						// When part-worth expansion is requested, any summed-price coding other
						// than excluded is reported as part-worth.
						if (expandSummedPriceToPartWorth &&
						    attributeCodingMethod != AttributeCodingMethod.Excluded)
						{
							attributeCodingMethod = AttributeCodingMethod.PartWorth;
						}

						break;

					default:
						autoAddLevelListToAttributeModel = true;
						break;
				}

				// Only Normal and SummedPrice attributes get a coding entry, keyed by their
				// attribute number.
				if (!autoAddLevelListToAttributeModel)
				{
					attributeModel.AttributeCodingMethods.Add(attributeNumber, attributeCodingMethod);
				}
			}

			// Pairs whose two attribute numbers are equal are dropped. All other pairs are added
			// in stored order.
			if (AnalysisAttributeListManager.UseInteractions)
			{
				var interactions = AnalysisAttributeListManager.Interactions.Where(pair => pair.Item1 != pair.Item2);
				foreach (var interactionPair in interactions)
				{
					var leftAttribute = interactionPair.Item1;
					var rightAttribute = interactionPair.Item2;
					attributeModel.Interactions.Add(new AttributeInteraction(leftAttribute, rightAttribute));
				}
			}


			return attributeModel;
		}

		/// <summary>
		/// Writes level values from an edited table back into AnalysisAttributeListManager, by
		/// matching attribute number. When updateLevelValues is false, neither branch changes
		/// anything. Attribute types other than Normal and SummedPrice are left alone.
		/// </summary>
		public void UpdateAttributeTable(IAttributeTable updatedAttributeTable, bool updateLevelValues)
		{
			AcbcExercise excercise = LighthouseProject.AcbcManager.ExerciseById(ExerciseId);
			for (int attributeNumber = 0; attributeNumber < excercise.AttributeListManager.Attributes.Count; attributeNumber++)
			{
				if (excercise.AttributeListManager.Attributes[attributeNumber].AttributeType == AcbcAttributeType.Normal)
				{
					PredefinedList levelList =
						LighthouseProject.ListManager.GetParentListByNameOrDefault(excercise.AttributeListManager.Attributes[attributeNumber].LevelListName);
					for (int attributeLevel = 0; attributeLevel < levelList.Count; attributeLevel++)
					{
						// Exclusive levels keep their stored value. The table is read at the same
						// level index as the level list, not at a compacted index.
						if (!levelList[attributeLevel].IsExclusive && updateLevelValues)
						{
							AnalysisAttributeListManager.AttributeList[attributeNumber].Values[attributeLevel] =
								updatedAttributeTable[attributeNumber][attributeLevel].Value;
						}
					}
				}
				else if (excercise.AttributeListManager.Attributes[attributeNumber].AttributeType == AcbcAttributeType.SummedPrice)
				{
					// GetLevelValues is called even when updateLevelValues is false. The stored
					// list is replaced only if the table yields at least one value; a null or
					// empty result keeps the current prices.
					var levelValues = updatedAttributeTable[attributeNumber].GetLevelValues();
					if (updateLevelValues && levelValues != null && levelValues.Any())
					{
						// Clear followed by AddRange replaces the prices wholesale, so the number
						// of price points follows the table; for example, three table values
						// replace five stored ones.
						AnalysisAttributeListManager.AttributeList[attributeNumber].Values.Clear();
						AnalysisAttributeListManager.AttributeList[attributeNumber].Values.AddRange(levelValues);
					}
				}
			}
		}

		public bool HasNoneParameter { get; set; }
		public ConjointUtilityScalingMethod UtilityScalingMethod { get; set; }
		public bool IncludeImportances { get; set; }

		/// <summary>
		/// Reads the version line and then exactly the lines that version wrote, in that order. The
		/// stream is positional, so each reader must match its layout line for line. Fields a
		/// version did not store keep whatever values the instance already held, which are the
		/// constructor defaults on a freshly built model.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int fileVersion = reader.ReadLineInt32();

			// Older files need the reader's consent. When ShouldConvert refuses, loading stops
			// with ProjectConversionCanceledException before any field is read. The current
			// version skips this check.
			if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			switch (fileVersion)
			{
				case 8:
					LoadDefault();
					break;

				case 7:
					Load_v7();
					break;

				case 6:
					Load_v6();
					break;

				case 5:
					Load_v5();
					break;

				case 4:
					Load_v4();
					break;

				case 3:
					Load_v3();
					break;

				case 2:
					Load_v2();
					break;

				case 1:
					Load_v1();
					break;

				// Any number outside 1 to 8, such as 0 or 9, is rejected with the reader's current
				// line.
				default:
					throw new InvalidFileVersionException(reader.Line);
			}

			// version specific loaders

			void LoadDefault()
			{
				// Mirrors Save field for field and in the same order. One missed or extra read
				// here would shift every later field.
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				RespondentFilters = reader.ReadLineList();
				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);

				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();
				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();
				SummedPriceRescale = reader.ReadLineDouble();

				CountsSettings.Load(reader, projectConversion, dependencies);
				HbSettings.Load(reader, projectConversion, dependencies);
				MonotoneRegressionSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);

				InteractionSearchConfidenceInterval = reader.ReadLineDouble();
				InteractionSearchHbuFile = reader.ReadLine();

				// The scaling method is stored as its enum name and parsed back, so the saved text
				// depends on the member names.
				UtilityScalingMethod = reader.ReadLine().FromString<ConjointUtilityScalingMethod>();
				IncludeImportances = reader.ReadLineBoolean();
			}

			// Version 7 stores the include flags and interaction-search values before the
			// attribute list manager. It loads nested settings in the order HB, NoneThreshold,
			// Counts, MonotoneRegression. It has no lines for UtilityScalingMethod or
			// IncludeImportances.
			void Load_v7()
			{
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				RespondentFilters = reader.ReadLineList();

				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();
				SummedPriceRescale = reader.ReadLineDouble();

				InteractionSearchConfidenceInterval = reader.ReadLineDouble();
				InteractionSearchHbuFile = reader.ReadLine();

				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);

				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();

				HbSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);
				CountsSettings.Load(reader, projectConversion, dependencies);
				MonotoneRegressionSettings.Load(reader, projectConversion, dependencies);
			}

			// Same as version 7, except for one extra integer after the attribute list manager,
			// which is read and discarded.
			void Load_v6()
			{
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				RespondentFilters = reader.ReadLineList();

				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();
				SummedPriceRescale = reader.ReadLineDouble();

				InteractionSearchConfidenceInterval = reader.ReadLineDouble();
				InteractionSearchHbuFile = reader.ReadLine();

				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);
				reader.ReadLineInt32(); // removed AttributeEffectDisplayType from file
				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();

				HbSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);
				CountsSettings.Load(reader, projectConversion, dependencies);
				MonotoneRegressionSettings.Load(reader, projectConversion, dependencies);
			}

			// Version 5 has no interaction-search lines, so InteractionSearchConfidenceInterval
			// and InteractionSearchHbuFile keep their prior values.
			void Load_v5()
			{
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				RespondentFilters = reader.ReadLineList();

				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();
				SummedPriceRescale = reader.ReadLineDouble();

				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);
				reader.ReadLineInt32(); // removed AttributeEffectDisplayType from file
				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();

				HbSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);
				CountsSettings.Load(reader, projectConversion, dependencies);
				MonotoneRegressionSettings.Load(reader, projectConversion, dependencies);
			}

			// Version 4 has no filter list; an integer after the numbering variable is read and
			// discarded instead, and RespondentFilters stays unchanged.
			void Load_v4()
			{
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				reader.ReadLineInt32(); // removed RespondentNumberingType from file

				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();
				SummedPriceRescale = reader.ReadLineDouble();

				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);
				reader.ReadLineInt32(); // removed AttributeEffectDisplayType from file
				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();

				HbSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);
				CountsSettings.Load(reader, projectConversion, dependencies);
				MonotoneRegressionSettings.Load(reader, projectConversion, dependencies);
			}

			// Version 3 ends after CountsSettings, so MonotoneRegressionSettings keeps its prior
			// state.
			void Load_v3()
			{
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				reader.ReadLineInt32(); // removed RespondentNumberingType from file

				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();
				SummedPriceRescale = reader.ReadLineDouble();

				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);
				reader.ReadLineInt32(); // removed AttributeEffectDisplayType from file
				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();

				HbSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);
				CountsSettings.Load(reader, projectConversion, dependencies);
			}

			// Version 2 also lacks CountsSettings.
			void Load_v2()
			{
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				reader.ReadLineInt32(); // removed RespondentNumberingType from file

				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();
				SummedPriceRescale = reader.ReadLineDouble();

				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);
				reader.ReadLineInt32(); // removed AttributeEffectDisplayType from file
				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();

				HbSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);
			}

			// Version 1 also lacks SummedPriceRescale, which keeps its prior value: 1 on a freshly
			// built model.
			void Load_v1()
			{
				ExerciseId = reader.ReadLine();
				RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
				RespondentNumberingVariable = reader.ReadLine();
				reader.ReadLineInt32(); // removed RespondentNumberingType from file

				IncludeByo = reader.ReadLineBoolean();
				IncludeScreener = reader.ReadLineBoolean();
				IncludeTournament = reader.ReadLineBoolean();

				AnalysisAttributeListManager.Load(reader, projectConversion, dependencies);
				reader.ReadLineInt32(); // removed AttributeEffectDisplayType from file
				AttributesExcludedFromByo = reader.ReadLineInt32Array().ToList();

				HbSettings.Load(reader, projectConversion, dependencies);
				NoneThresholdSettings.Load(reader, projectConversion, dependencies);
			}
		}

		/// <summary>
		/// Writes the current layout, which LoadDefault reads back line by line. Id, Name,
		/// AnalysisType, OrderIndex, LastRun and HasNoneParameter are not part of this stream. Any
		/// change here needs the same change in LoadDefault, plus a new version number.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(ExerciseId);
			writer.WriteLine((int)RespondentNumberingMethod);
			writer.WriteLine(RespondentNumberingVariable);
			writer.WriteLineList(RespondentFilters);
			AnalysisAttributeListManager.Save(writer, dependencies);
			writer.WriteLineInt32Array(AttributesExcludedFromByo.ToArray());

			writer.WriteLine(IncludeByo);
			writer.WriteLine(IncludeScreener);
			writer.WriteLine(IncludeTournament);
			writer.WriteLine(SummedPriceRescale);

			CountsSettings.Save(writer, dependencies);
			HbSettings.Save(writer, dependencies);
			MonotoneRegressionSettings.Save(writer, dependencies);
			NoneThresholdSettings.Save(writer, dependencies);

			writer.WriteLine(InteractionSearchConfidenceInterval);
			writer.WriteLine(InteractionSearchHbuFile);

			// Written as the enum name, which LoadDefault parses back with FromString.
			writer.WriteLine(UtilityScalingMethod.ToString());
			writer.WriteLine(IncludeImportances);
		}
	}
}
