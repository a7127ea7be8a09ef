/*
 * Holds the settings for a hierarchical Bayes run and converts them to and from three formats: a
 * versioned line-by-line project stream (Save/Load), a clipboard XML element
 * (GetElement/SetElement), and a flat key/value settings dictionary
 * (ToSettingsDictionary/LoadFromSettingsDictionary). Each format handles the scalar settings and
 * then hands off to PopulationModelSettings for its own part. The project stream and the settings
 * dictionary also carry the per-file output selections. The readers mostly assign into the setting
 * objects the constructor created, so a new instance must be constructed first. Equals,
 * GetHashCode and Clone cover the same fields, and QueryErrors reports integer settings outside
 * their allowed range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Every interface member is implemented directly in this class, and several members serve more
	/// than one interface.
	/// </summary>
	public class AcbcHbSettings : ISupportHbPopulationModelSettings, ISupportAdditionalOutputFiles, ICloneable<AcbcHbSettings>, IClipboardXml, IPersistProjectData, ISupportErrorQueries, ISerializeSettings
	{
		/// <summary>
		/// SetElement only accepts an element whose version attribute equals this string; any other
		/// version is silently ignored.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "1";
		public const string ClipboardXmlElementName = "acbchbsettings";

		/// <summary>
		/// Save always writes this number first, and Load treats any lower number as an older
		/// format that needs the user's consent to convert.
		/// </summary>
		private const int CurrentFileVersion = 3;
     
		// <summary>
		// Dictionary containing available output options. Key = file extension, value = description.
		// </summary>
		readonly ReadOnlyDictionary<string, string> _availableOutputOptions = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>
		{
			{ "LOG", "Estimation history (LOG)" },
			{ "ALP", "Successive estimates of alpha (CSV)" },
			{ "COV", "Successive variance-covariance matrix of mean part-worths (CSV)" },
			{ "BET", "Successive mean part-worth estimates (CSV)" },
			{ "PRC", "Prior covariance matrix (CSV)" },
			{ "STD", "Standard deviations of random draws (CSV)" },
			{ "SUM", "Summary estimates of population (TXT)" }
		});

		/// <summary>
		/// The readers below write into these instances through Value instead of replacing them, so
		/// the limits set here stay in force after loading. QueryErrors reports the Min and Max of
		/// these objects.
		/// </summary>
		public AcbcHbSettings()
		{
			OttersMethod = new BooleanSetting(false);
			SaveDraws = new BooleanSetting(false);
			GraphOption = GraphData.PopulationAverages;
			BurnInIterations = new IntegerSetting(20000, 0, 1000000); //default 20000 for all Lighthouse modules and the GUI. 
			SavedDraws = new IntegerSetting(20000, 1, 1000000);
			SkipGraph = new IntegerSetting(5, 1, 1000);
			SkipDraws = new IntegerSetting(5, 1, 100);
			SkipLog = new IntegerSetting(100, 1, 100000);
			RandomSeed = new IntegerSetting(1, 0, 10000);
			PopulationModelSettings = new HbPopulationModelSettings();
			// The output keys are fixed to those of _availableOutputOptions, all initially false.
			// Clone and LoadFromSettingsDictionary walk only this key set.
			SelectedOutputOptions = _availableOutputOptions.ToDictionary(kv => kv.Key, kv => false);
		}

		/// <summary>
		/// Settings are compared by their Value, not by object identity. Output selections are
		/// compared as value sequences in sorted-key order, for example ALP, BET, COV, LOG, PRC,
		/// STD, SUM.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is AcbcHbSettings other)
			{
				return OttersMethod.Value == other.OttersMethod.Value
					&& SaveDraws.Value == other.SaveDraws.Value
					&& GraphOption == other.GraphOption
					&& BurnInIterations.Value == other.BurnInIterations.Value
					&& SavedDraws.Value == other.SavedDraws.Value
					&& SkipGraph.Value == other.SkipGraph.Value
					&& SkipDraws.Value == other.SkipDraws.Value
					&& SkipLog.Value == other.SkipLog.Value
					&& RandomSeed.Value == other.RandomSeed.Value
					&& PopulationModelSettings.Equals(other.PopulationModelSettings)
					&& SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value).SequenceEqual(other.SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value));
			}
			return false;
		}

		/// <summary>
		/// Uses the same fields and the same sorted-key order of output flags as Equals, so two
		/// equal instances always produce the same hash.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;

			hash = hash * 31 + OttersMethod.Value.GetHashCode();
			hash = hash * 31 + SaveDraws.Value.GetHashCode();
			hash = hash * 31 + GraphOption.GetHashCode();
			hash = hash * 31 + BurnInIterations.Value.GetHashCode();
			hash = hash * 31 + SavedDraws.Value.GetHashCode();
			hash = hash * 31 + SkipGraph.Value.GetHashCode();
			hash = hash * 31 + SkipDraws.Value.GetHashCode();
			hash = hash * 31 + SkipLog.Value.GetHashCode();
			hash = hash * 31 + RandomSeed.Value.GetHashCode();
			hash = hash * 31 + PopulationModelSettings.GetHashCode();

			foreach (var view in SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value))
			{
				hash = hash * 31 + view.GetHashCode();
			}

			return hash;
		}

		public IntegerSetting BurnInIterations { get; set; }
		public IntegerSetting SavedDraws { get; set; }
		public IntegerSetting SkipDraws { get; set; }
		public IntegerSetting SkipGraph { get; set; }
		public IntegerSetting SkipLog { get; set; }
		public BooleanSetting SaveDraws { get; set; }
		public IntegerSetting RandomSeed { get; set; }
		public BooleanSetting OttersMethod { get; set; }
		public GraphData GraphOption { get; set; }

		/// <summary>
		/// Burn-in, draw count, seed and graph option always appear in the summary. "Save random
		/// draws" appears only when it is true, and Otter's method appears only when it differs
		/// from its default.
		/// </summary>
		public IDictionary<string, string> GetAnalysisSettingsSummary()
		{
			var analysisSettingsSummary = new Dictionary<string, string>
            {
                {"Number of burn in iterations", BurnInIterations.Value.ToString()},
                {"Number of draws", SavedDraws.Value.ToString()}
            };

			// BooleanSetting is used directly as a condition here, which relies on its conversion
			// to bool.
			if (SaveDraws)
			{
				analysisSettingsSummary["Save random draws"] = "Yes";
			}

			analysisSettingsSummary["Random seed"] = RandomSeed.Value.ToString();

			if (OttersMethod.Value != OttersMethod.Default)
			{
				analysisSettingsSummary["Use otter's method"] = OttersMethod.Value.ToString();
			}

			analysisSettingsSummary["Graph option"] = GraphOption.ToDescription();

			// The population model's entries are added last, so any key they share with an entry
			// above replaces that earlier value.
			foreach (var covariatesSummary in PopulationModelSettings.GetAnalysisSettingsSummary())
			{
				analysisSettingsSummary[covariatesSummary.Key] = covariatesSummary.Value;
			}

			return analysisSettingsSummary;
		}

		public HbPopulationModelSettings PopulationModelSettings { get; set; }

		/// <summary>
		/// Gets the available output options.
		/// </summary>
		/// <value>
		/// The dictionary optins including a key (the name of the file)
		/// and a description of the file.
		/// </value>
		public IReadOnlyDictionary<string, string> AvailableOutputOptions
		{
			get { return _availableOutputOptions; }
		}

		public string UserInterfaceHeaderText => "Advanced information for HB runs is not automatically saved for each run. The files below may be useful for statistical testing and advanced convergence tests.";

		/// <summary>
		/// The key is the option, while the value is true or false determining
		/// whether then option is selected.
		/// </summary>
		/// <value>
		/// The dictionary of selected options.
		/// </value>
		public IDictionary<string, bool> SelectedOutputOptions { get; }

		/// <summary>
		/// Returns a deep copy of the current object.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public AcbcHbSettings Clone()
		{
			// The nested initializers, such as OttersMethod = { Value = ... }, set Value on the
			// objects the constructor just created instead of assigning new ones. This keeps the
			// clone's limits the same as the constructor defaults.
			var clone = new AcbcHbSettings
			{
				OttersMethod = { Value = OttersMethod.Value },
				SaveDraws = { Value = SaveDraws.Value },
				BurnInIterations = { Value = BurnInIterations.Value },
				SavedDraws = { Value = SavedDraws.Value },
				SkipGraph = { Value = SkipGraph.Value },
				SkipDraws = { Value = SkipDraws.Value },
				SkipLog = { Value = SkipLog.Value },
				RandomSeed = { Value = RandomSeed.Value },
				GraphOption = GraphOption,
				PopulationModelSettings = PopulationModelSettings.Clone()
			};
			// Only the available output keys are copied. Because the constructor created every one
			// of them in both dictionaries, the indexer read cannot miss.
			foreach (string key in AvailableOutputOptions.Keys)
			{
				clone.SelectedOutputOptions[key] = SelectedOutputOptions[key];
			}
			return clone;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		#region IClipboardXml Members

		/// <summary>
		/// The element name for this object.
		/// </summary>
		/// <value>The element name.</value>
		public string ElementName => ClipboardXmlElementName;

		/// <summary>
		/// Gets the xml element to add to clipboard.
		/// </summary>
		/// <returns>
		/// The xml element for this object.
		/// </returns>
		public XElement GetElement()
		{
			// The graph option is written as its legacy index, as in Save. Most settings are
			// passed as setting objects and rely on their text form, while the population model is
			// embedded as an XML string.
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("graphoption", GraphOption.HbGraphDataToLegacyIndex()),
				new XElement("numburniniters", BurnInIterations),
				new XElement("numdraws", SavedDraws),
				new XElement("ottersmethod", OttersMethod),
				new XElement("randomstartingseed", RandomSeed),
				new XElement("saverandomdraws", SaveDraws),
				new XElement("skipgraph", SkipGraph.Value),
				new XElement("skipfactordraws", SkipDraws),
				new XElement("skipfactorlogfile", SkipLog),
				new XElement("covariatessettings", XmlSerializer<HbPopulationModelSettings>.WriteToString(PopulationModelSettings)));
		}

		/// <summary>
		/// Sets the xml element.
		/// </summary>
		/// <param name="xml">The xml.</param>
		public void SetElement(XElement xml)
		{
			// If the name or version does not match, nothing is changed. A matching element must
			// also carry a version attribute.
			if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				// The explicit XElement casts throw if a child element is absent, which can leave
				// the settings partly updated.
				GraphOption = ((int) xml.Element("graphoption")).LegacyIndexToHbGraphData();
				BurnInIterations.Value = (int) xml.Element("numburniniters");
				SavedDraws.Value = (int) xml.Element("numdraws");
				OttersMethod.Value = (bool) xml.Element("ottersmethod");
				RandomSeed.Value = (int) xml.Element("randomstartingseed");
				SaveDraws.Value = (bool) xml.Element("saverandomdraws");
				SkipDraws.Value = (int) xml.Element("skipfactordraws");
				SkipLog.Value = (int) xml.Element("skipfactorlogfile");
				SkipGraph.Value = (int) xml.Element("skipgraph");
                // Unlike the scalar settings, this replaces the PopulationModelSettings object
                // itself.
                PopulationModelSettings = XmlSerializer<HbPopulationModelSettings>.ReadFromString((string)xml.Element("covariatessettings"));
			}
		}
		#endregion

		/// <summary>
		/// The version line is read first and picks the reader. An older version proceeds only if
		/// reader.ShouldConvert() agrees; otherwise the conversion is canceled. An unknown version,
		/// including anything above 3, throws.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int version = reader.ReadLineInt32();

			if (version < CurrentFileVersion && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			switch (version)
			{
				case 3:
					Read_Version_3(reader, projectConversion, dependencies);
					break;
				case 2:
					Read_Version_2(reader, projectConversion, dependencies);
					break;
				case 1:
					Read_Version_1(reader);
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// The read order must match Save exactly, because every value is taken from the next line
		/// of the stream.
		/// </summary>
		private void Read_Version_3(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			OttersMethod.Value = reader.ReadLineBoolean();
			SaveDraws.Value = reader.ReadLineBoolean();
			BurnInIterations.Value = reader.ReadLineInt32();
			SavedDraws.Value = reader.ReadLineInt32();
			SkipGraph.Value = reader.ReadLineInt32();
			SkipDraws.Value = reader.ReadLineInt32();
			SkipLog.Value = reader.ReadLineInt32();
			RandomSeed.Value = reader.ReadLineInt32();
			GraphOption = reader.ReadLineInt32().LegacyIndexToHbGraphData();

			PopulationModelSettings.Load(reader, projectConversion, dependencies);

			// Only the keys present in the stored dictionary are updated. Any key that is absent
			// keeps its current value, which is false on a new instance.
			var additionalFilesDictionary = reader.ReadSettingsDictionary();

			foreach (string key in additionalFilesDictionary.Keys)
			{
				// A key not in the available list is still added here, and it then takes part in
				// Equals, GetHashCode, Save and ToSettingsDictionary.
				SelectedOutputOptions[key] = additionalFilesDictionary.GetValueAsType(key, false);
			}
		}

		/// <summary>
		/// Version 2 stored the prior variance after SaveDraws and the degrees of freedom after
		/// SkipLog, followed by the prior covariance flag and XML. These values are held in locals
		/// and applied after PopulationModelSettings.Load, so they replace whatever that call
		/// loaded. This format has no output selections.
		/// </summary>
		private void Read_Version_2(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			OttersMethod.Value = reader.ReadLineBoolean();
			SaveDraws.Value = reader.ReadLineBoolean();
			double varianceVal = reader.ReadLineDouble();
			BurnInIterations.Value = reader.ReadLineInt32();
			SavedDraws.Value = reader.ReadLineInt32();
			SkipGraph.Value = reader.ReadLineInt32();
			SkipDraws.Value = reader.ReadLineInt32();
			SkipLog.Value = reader.ReadLineInt32();
			int degreesOfFreedom = reader.ReadLineInt32();
            RandomSeed.Value = reader.ReadLineInt32();
            GraphOption = reader.ReadLineInt32().LegacyIndexToHbGraphData();
			bool UsePriorCovarianceMatrix = reader.ReadLineBoolean();

			// Older files name the element PriorCovarianceMatrix; rename it so it reads as PriorCovarianceMatrixInfo.
			string priorCovarianceMatrixInfoXml = Regex.Replace(reader.ReadTextBlock(), @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", "$1Info$2");
			PriorCovarianceMatrixInfo priorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString(priorCovarianceMatrixInfoXml);

			PopulationModelSettings.Load(reader, projectConversion, dependencies);

			PopulationModelSettings.PriorDegreesOfFreedom.Value = degreesOfFreedom;
			PopulationModelSettings.PriorVariance.Value = varianceVal;

			// The deserialized object is attached first and its Enabled flag is then set from the
			// separate boolean line read above.
			PopulationModelSettings.PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
			PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = UsePriorCovarianceMatrix;
		}

		/// <summary>
		/// Version 1 has no skip-graph line, so SkipGraph keeps its current value (5 on a new
		/// instance). It also stores no population model block, so only the prior degrees of
		/// freedom and variance are set on it.
		/// </summary>
		private void Read_Version_1(TextStreamReader reader)
		{
			OttersMethod.Value = reader.ReadLineBoolean();
			SaveDraws.Value = reader.ReadLineBoolean();
			double varianceVal = reader.ReadLineDouble();
			BurnInIterations.Value = reader.ReadLineInt32();
			SavedDraws.Value = reader.ReadLineInt32();
			SkipDraws.Value = reader.ReadLineInt32();
			SkipLog.Value = reader.ReadLineInt32();
			int degreesOfFreedom = reader.ReadLineInt32();
			RandomSeed.Value = reader.ReadLineInt32();
			GraphOption = reader.ReadLineInt32().LegacyIndexToHbGraphData();

			PopulationModelSettings.PriorDegreesOfFreedom.Value = degreesOfFreedom;
			PopulationModelSettings.PriorVariance.Value = varianceVal;
		}

		/// <summary>
		/// This writes the version 3 layout that Read_Version_3 expects, line for line.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(OttersMethod);
			writer.WriteLine(SaveDraws);
			writer.WriteLine(BurnInIterations);
			writer.WriteLine(SavedDraws);
			// SkipGraph is written through its Value, while the other settings are passed as
			// setting objects.
			writer.WriteLine(SkipGraph.Value);
			writer.WriteLine(SkipDraws);
			writer.WriteLine(SkipLog);
			writer.WriteLine(RandomSeed);
			writer.WriteLine(GraphOption.HbGraphDataToLegacyIndex());

			PopulationModelSettings.Save(writer, dependencies);

			// Flags are stored as bool text in the invariant culture, that is "True" or "False".
			writer.WriteSettingsDictionary(SelectedOutputOptions.ToDictionary(
				kv => kv.Key,
				kv => kv.Value.ToString(CultureInfo.InvariantCulture)
			));
		}

		/// <summary>
		/// Only the integer settings are checked, and each one out of range adds one error naming
		/// its Min and Max. When every setting is valid, an empty list is returned.
		/// </summary>
		public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies = null)
		{
			var errors = new ErrorQueryResultList();

			if (!SkipGraph.IsValid)
			{
				errors.Add(ErrorQueryResultType.Error, $"Error: The 'Skip factor for displaying in graph' ({SkipGraph.Value}) must be between {SkipGraph.Min} and {SkipGraph.Max}.");
			}

			if (!BurnInIterations.IsValid)
			{
				errors.Add(ErrorQueryResultType.Error, $"Error: The 'Number of iterations before using results' ({BurnInIterations.Value}) must be between {BurnInIterations.Min} and {BurnInIterations.Max}.");
			}

			if (!SavedDraws.IsValid)
			{
				errors.Add(ErrorQueryResultType.Error, $"Error: The 'Number of draws to be used for each respondent' ({SavedDraws.Value}) must be between {SavedDraws.Min} and {SavedDraws.Max}.");
			}

			if (!SkipDraws.IsValid)
			{
				errors.Add(ErrorQueryResultType.Error, $"Error: The 'Skip factor for saving random draws' ({SkipDraws.Value}) must be between {SkipDraws.Min} and {SkipDraws.Max}.");
			}

			if (!SkipLog.IsValid)
			{
				errors.Add(ErrorQueryResultType.Error, $"Error: The 'Skip factor for printing in log file' ({SkipLog.Value}) must be between {SkipLog.Min} and {SkipLog.Max}.");
			}

			if (!RandomSeed.IsValid)
			{
				errors.Add(ErrorQueryResultType.Error, $"Error: The 'Starting Seed' ({RandomSeed.Value}) must be between {RandomSeed.Min} and {RandomSeed.Max}.");
			}

			return errors;
		}

		public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
		{
			var result = new Dictionary<string, string>();

			// Every key is built from the caller's prefix with CreateKey, so several instances can
			// share one dictionary under different prefixes. This version number is separate from
			// CurrentFileVersion.
			string versionKey = SerializationSettingHelpers.CreateKey(key, "Version");

			result[versionKey] = "1";

			string burnInIterationsKey = SerializationSettingHelpers.CreateKey(key, "BurnInIterations");
			result[burnInIterationsKey] = SerializationSettingHelpers.Serialize(BurnInIterations);

			string savedDrawsKey = SerializationSettingHelpers.CreateKey(key, "SavedDraws");
			result[savedDrawsKey] = SerializationSettingHelpers.Serialize(SavedDraws);

			string skipDrawsKey = SerializationSettingHelpers.CreateKey(key, "SkipDraws");
			result[skipDrawsKey] = SerializationSettingHelpers.Serialize(SkipDraws);

			string skipGraphKey = SerializationSettingHelpers.CreateKey(key, "SkipGraph");
			result[skipGraphKey] = SerializationSettingHelpers.Serialize(SkipGraph);

			string skipLogKey = SerializationSettingHelpers.CreateKey(key, "SkipLog");
			result[skipLogKey] = SerializationSettingHelpers.Serialize(SkipLog);

			string saveDrawsKey = SerializationSettingHelpers.CreateKey(key, "SaveDraws");
			result[saveDrawsKey] = SerializationSettingHelpers.Serialize(SaveDraws);

			string randomSeedKey = SerializationSettingHelpers.CreateKey(key, "RandomSeed");
			result[randomSeedKey] = SerializationSettingHelpers.Serialize(RandomSeed);

			string ottersMethodKey = SerializationSettingHelpers.CreateKey(key, "OttersMethod");
			result[ottersMethodKey] = SerializationSettingHelpers.Serialize(OttersMethod);

			string graphOptionKey = SerializationSettingHelpers.CreateKey(key, "GraphOption");
			result[graphOptionKey] = SerializationSettingHelpers.Serialize(GraphOption);

			// The population model writes its own entries under a nested "PopulationModelSettings"
			// prefix, the same prefix LoadFromSettingsDictionary passes back.
			result.AddRange(PopulationModelSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "PopulationModelSettings"), dependencies));

			foreach (var kvp in SelectedOutputOptions)
			{
				string option = kvp.Key;

				// Each output flag gets its own key, made from the prefix, "SelectedOutputOptions"
				// and the file extension.
				string selectedOutputOptionKey = SerializationSettingHelpers.CreateKey(key, "SelectedOutputOptions", option);
				string selectedOutputOptionValue = SerializationSettingHelpers.Serialize(kvp.Value);

				result[selectedOutputOptionKey] = selectedOutputOptionValue;
			}

			return result;
		}

		public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
		{
			// Except for the output flags below, each of these keys is read without checking that
			// it exists.
			BurnInIterations.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "BurnInIterations"));
			SavedDraws.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "SavedDraws"));
			SkipDraws.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "SkipDraws"));
			SkipGraph.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "SkipGraph"));
			SkipLog.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "SkipLog"));
			SaveDraws.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "SaveDraws"));
			RandomSeed.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "RandomSeed"));
            // OttersMethod is read with the dictionary indexer and Convert.ToBoolean, so a missing
            // key throws KeyNotFoundException and any text other than "True" or "False", in any
            // case, throws FormatException.
            OttersMethod.Value = Convert.ToBoolean(settings[SerializationSettingHelpers.CreateKey(key, "OttersMethod")], CultureInfo.InvariantCulture);
            GraphOption = settings[SerializationSettingHelpers.CreateKey(key, "GraphOption")].FromString<GraphData>();

			PopulationModelSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "PopulationModelSettings"), settings, dependencies);

			// The keys are copied to an array because assigning through the indexer while
			// enumerating Keys would invalidate the enumerator. Options missing from the settings
			// keep their current value.
			foreach (string option in SelectedOutputOptions.Keys.ToArray())
			{
				string selectedOutputOptionKey = SerializationSettingHelpers.CreateKey(key, "SelectedOutputOptions", option);

				if (settings.ContainsKey(selectedOutputOptionKey))
				{
					SelectedOutputOptions[option] = SerializationSettingHelpers.GetBoolean(settings, selectedOutputOptionKey);
				}
			}
		}
	}
}
