/*
 * Holds the options for a latent-class MaxDiff analysis as range-checked setting objects and
 * converts them to and from several forms: an XML clipboard element, versioned line-by-line
 * project text, a flat string dictionary under a key prefix, a readable summary and a validation
 * report. Each form carries the same ten values. The constructor sets every starting value, so a
 * loader that skips a value leaves the one already held, which for a fresh instance is the
 * constructor's. The values fall into a basic group and an advanced group, and each group has its
 * own IsDefault and Reset method.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
	public class MaxDiffLatentClassSettings : ICloneable<MaxDiffLatentClassSettings>, IClipboardXml, IPersistProjectData, ISupportErrorQueries, ISerializeSettings
	{
		/// <summary>
		/// GetElement and SetElement write and compare the literal "2" rather than this constant,
		/// so a change to the clipboard version must be made in all three places.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "2";

		/// <summary>
		/// ElementName, GetElement and SetElement repeat this text as literals, so they must stay
		/// identical to it.
		/// </summary>
		public const string ClipboardXmlElementName = "maxdifflatentclasssettings";

		/// <summary>
		/// Save writes this as the first line. Load reads files of versions 1 to 5 and needs user
		/// consent through ShouldConvert for anything older than this.
		/// </summary>
		private const int CurrentVersion = 5;

		public IntegerSetting MinGroups { get; set; }

		public IntegerSetting MaxGroups { get; set; }

		public IntegerSetting ReplicationCount { get; set; }

		public IntegerSetting MaxIterations { get; set; }

		public DoubleSetting ConvergenceLimit { get; set; }

		public BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses IncludedResponses { get; set; }

		public BooleanSetting TabulateSolutions { get; set; }

		public BooleanSetting DisplayRescaledUtilities { get; set; }

		public BooleanSetting UseScaleConstraints { get; set; }

		public IntegerSetting RandomSeed { get; set; }

		/// <summary>
		/// Every setting gets its starting numbers here. The Reset methods, IsDefault,
		/// IsAdvancedDefault and the summary all compare against each setting's Default, so
		/// changing a number here changes what counts as default.
		/// </summary>
		public MaxDiffLatentClassSettings()
		{
			MinGroups = new IntegerSetting(1, 1, 100);
			MaxGroups = new IntegerSetting(5, 1, 100);
			ReplicationCount = new IntegerSetting(5, 1, 1000);
			MaxIterations = new IntegerSetting(100, 1, 10000);
			ConvergenceLimit = new DoubleSetting(0.001, 1E-10, 0.1);
			IncludedResponses = BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestAndWorst;
			TabulateSolutions = new BooleanSetting(bDefault: false);
			DisplayRescaledUtilities = new BooleanSetting(bDefault: true);
			RandomSeed = new IntegerSetting(1, 0, 10000);
			UseScaleConstraints = new BooleanSetting(bDefault: false);
		}

		/// <summary>
		/// Compares the Value of each of the ten settings rather than the setting objects, so two
		/// separately built instances with the same values are equal. The direct cast means obj
		/// must be a non-null MaxDiffLatentClassSettings, and ConvergenceLimit uses exact double
		/// equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			MaxDiffLatentClassSettings other = (MaxDiffLatentClassSettings)obj;
			return MinGroups.Value == other.MinGroups.Value && MaxGroups.Value == other.MaxGroups.Value && ReplicationCount.Value == other.ReplicationCount.Value && MaxIterations.Value == other.MaxIterations.Value && ConvergenceLimit.Value == other.ConvergenceLimit.Value && IncludedResponses == other.IncludedResponses && TabulateSolutions.Value == other.TabulateSolutions.Value && DisplayRescaledUtilities.Value == other.DisplayRescaledUtilities.Value && RandomSeed.Value == other.RandomSeed.Value && UseScaleConstraints.Value == other.UseScaleConstraints.Value;
		}

		/// <summary>
		/// Folds the same ten values as Equals, which keeps the hash consistent with equality. With
		/// defaults: 17*31+1 = 528 for MinGroups, then 528*31+5 = 16373 after MaxGroups. Int
		/// arithmetic wraps silently on overflow in the default unchecked context.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 31 + MinGroups.Value.GetHashCode();
			hash = hash * 31 + MaxGroups.Value.GetHashCode();
			hash = hash * 31 + ReplicationCount.Value.GetHashCode();
			hash = hash * 31 + MaxIterations.Value.GetHashCode();
			hash = hash * 31 + ConvergenceLimit.Value.GetHashCode();
			hash = hash * 31 + IncludedResponses.GetHashCode();
			hash = hash * 31 + TabulateSolutions.Value.GetHashCode();
			hash = hash * 31 + DisplayRescaledUtilities.Value.GetHashCode();
			hash = hash * 31 + RandomSeed.Value.GetHashCode();
			return hash * 31 + UseScaleConstraints.Value.GetHashCode();
		}

		/// <summary>
		/// Builds the text through reflection over every public property. Properties whose
		/// description ends in "Default" are skipped. Where a property's value has a Value
		/// property, that inner value is printed, for example "MinGroups=1". Otherwise the value's
		/// own ToString is used, which covers the enum and the ElementName string. Every property
		/// must be non-null, because GetType is called on each value.
		/// </summary>
		public override string ToString()
		{
			return "MaxDiffLatentClassSettings(" + string.Join(", ", from p in GetType().GetProperties()
				where !p.ToString().EndsWith("Default")
				select p.Name + "=" + ((p.GetValue(this, null).GetType().GetProperty("Value")?.GetValue(p.GetValue(this, null), null)?.ToString() ?? p.GetValue(this, null)?.ToString()))) + ")";
		}

		/// <summary>
		/// The four group and iteration counts always appear. The convergence limit, scale
		/// constraints and random seed are added only when they differ from their defaults, so a
		/// fresh instance yields exactly four entries. The convergence limit is formatted with the
		/// current culture.
		/// </summary>
		public IDictionary<string, string> GetAnalysisSettingsSummary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>
			{
				["Minimum number of groups"] = MinGroups.Value.ToString(),
				["Maximum number of groups"] = MaxGroups.Value.ToString(),
				["Number of replications"] = ReplicationCount.Value.ToString(),
				["Maximum number of iterations"] = MaxIterations.Value.ToString()
			};
			if (ConvergenceLimit.Value != ConvergenceLimit.Default)
			{
				dictionary["Convergence limit"] = ConvergenceLimit.Value.ToString();
			}
			if (UseScaleConstraints.Value != UseScaleConstraints.Default)
			{
				dictionary["Use scale constraints"] = (UseScaleConstraints.Value ? "Yes" : "No");
			}
			if (RandomSeed.Value != RandomSeed.Default)
			{
				dictionary["Random seed"] = RandomSeed.Value.ToString();
			}
			return dictionary;
		}

		/// <summary>
		/// Checks only the basic group and stops at the first value that differs from its default.
		/// </summary>
		public bool IsDefault()
		{
			if (MinGroups == MinGroups.Default && MaxGroups == MaxGroups.Default && ReplicationCount == ReplicationCount.Default && MaxIterations == MaxIterations.Default)
			{
				return ConvergenceLimit == ConvergenceLimit.Default;
			}
			return false;
		}

		/// <summary>
		/// IncludedResponses is a plain enum with no Default member, so it is compared with
		/// BestAndWorst, the value the constructor and ResetAdvancedToDefault also use.
		/// </summary>
		public bool IsAdvancedDefault()
		{
			if (IncludedResponses == BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestAndWorst && TabulateSolutions == TabulateSolutions.Default && DisplayRescaledUtilities == DisplayRescaledUtilities.Default)
			{
				return RandomSeed == RandomSeed.Default;
			}
			return false;
		}

		/// <summary>
		/// Restores the same five values that IsDefault checks, so IsDefault returns true
		/// afterwards.
		/// </summary>
		public void ResetToDefault()
		{
			MinGroups.Value = MinGroups.Default;
			MaxGroups.Value = MaxGroups.Default;
			ReplicationCount.Value = ReplicationCount.Default;
			MaxIterations.Value = MaxIterations.Default;
			ConvergenceLimit.Value = ConvergenceLimit.Default;
		}

		/// <summary>
		/// Mirrors IsAdvancedDefault: after this call that method returns true.
		/// </summary>
		public void ResetAdvancedToDefault()
		{
			IncludedResponses = BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestAndWorst;
			TabulateSolutions.Value = TabulateSolutions.Default;
			DisplayRescaledUtilities.Value = DisplayRescaledUtilities.Default;
			RandomSeed.Value = RandomSeed.Default;
		}

		/// <summary>
		/// Copies values into the fresh instance's own setting objects instead of sharing the
		/// source's, so later edits to either instance do not affect the other. Defaults and bounds
		/// come from the constructor, not from the source.
		/// </summary>
		public MaxDiffLatentClassSettings Clone()
		{
			MaxDiffLatentClassSettings maxDiffLatentClassSettings = new MaxDiffLatentClassSettings();
			maxDiffLatentClassSettings.MinGroups.Value = MinGroups.Value;
			maxDiffLatentClassSettings.MaxGroups.Value = MaxGroups.Value;
			maxDiffLatentClassSettings.ReplicationCount.Value = ReplicationCount.Value;
			maxDiffLatentClassSettings.MaxIterations.Value = MaxIterations.Value;
			maxDiffLatentClassSettings.ConvergenceLimit.Value = ConvergenceLimit.Value;
			maxDiffLatentClassSettings.IncludedResponses = IncludedResponses;
			maxDiffLatentClassSettings.TabulateSolutions.Value = TabulateSolutions.Value;
			maxDiffLatentClassSettings.DisplayRescaledUtilities.Value = DisplayRescaledUtilities.Value;
			maxDiffLatentClassSettings.RandomSeed.Value = RandomSeed.Value;
			maxDiffLatentClassSettings.UseScaleConstraints.Value = UseScaleConstraints.Value;
			return maxDiffLatentClassSettings;
		}

		/// <summary>
		/// Lets non-generic callers get the same deep copy as the typed Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		public string ElementName => "maxdifflatentclasssettings";

		/// <summary>
		/// Writes one child element per value under version "2". The enum is stored as its integer
		/// so SetElement can cast it back.
		/// </summary>
		public XElement GetElement()
		{
			return new XElement("maxdifflatentclasssettings", new XAttribute("version", "2"), new XElement("mingroups", MinGroups.Value), new XElement("maxgroups", MaxGroups.Value), new XElement("numreplications", ReplicationCount.Value), new XElement("maxiterations", MaxIterations.Value), new XElement("convergencelimit", ConvergenceLimit.Value), new XElement("includedresponses", (int)IncludedResponses), new XElement("tabulatesolutions", TabulateSolutions.Value), new XElement("displayrescaledutils", DisplayRescaledUtilities.Value), new XElement("randomseed", RandomSeed.Value), new XElement("usescaleconstraints", UseScaleConstraints.Value));
		}

		/// <summary>
		/// Does nothing when the element name differs or the version is above 2, so a newer or
		/// foreign element is silently ignored. A missing version attribute causes a
		/// NullReferenceException, and a missing child makes the explicit XElement cast throw
		/// ArgumentNullException. The double and bool casts parse culture-independently.
		/// </summary>
		public void SetElement(XElement xml)
		{
			if (!(xml.Name != "maxdifflatentclasssettings") && Convert.ToInt32(xml.Attribute("version").Value) <= Convert.ToInt32("2"))
			{
				MinGroups.Value = (int)xml.Element("mingroups");
				MaxGroups.Value = (int)xml.Element("maxgroups");
				ReplicationCount.Value = (int)xml.Element("numreplications");
				MaxIterations.Value = (int)xml.Element("maxiterations");
				ConvergenceLimit.Value = (double)xml.Element("convergencelimit");
				IncludedResponses = (BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses)(int)xml.Element("includedresponses");
				TabulateSolutions.Value = (bool)xml.Element("tabulatesolutions");
				DisplayRescaledUtilities.Value = (bool)xml.Element("displayrescaledutils");
				RandomSeed.Value = (int)xml.Element("randomseed");
				// Version 1 elements have no usescaleconstraints child, so for them the current
				// value is kept, which is false on an instance from FromXml.
				if (Convert.ToInt32(xml.Attribute("version").Value) == Convert.ToInt32("2"))
				{
					UseScaleConstraints.Value = (bool)xml.Element("usescaleconstraints");
				}
			}
		}

		/// <summary>
		/// Because SetElement returns silently on a wrong name or a newer version, such input gives
		/// an instance with all defaults rather than an error.
		/// </summary>
		public static MaxDiffLatentClassSettings FromXml(XElement xml)
		{
			MaxDiffLatentClassSettings maxDiffLatentClassSettings = new MaxDiffLatentClassSettings();
			maxDiffLatentClassSettings.SetElement(xml);
			return maxDiffLatentClassSettings;
		}

		/// <summary>
		/// The file is one value per line and is read strictly in order, so each version branch
		/// must consume every line that version wrote. Otherwise every later field in the project
		/// would be misaligned.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int version = reader.ReadLineInt32();
			// Older files need user consent to convert, and refusal aborts the whole load. A
			// version above 5 skips this check and fails in the default branch instead.
			if (version < CurrentVersion && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}
			switch (version)
			{
			// The layout here must match Save exactly, line for line.
			case 5:
			{
				MinGroups.Value = reader.ReadLineInt32();
				MaxGroups.Value = reader.ReadLineInt32();
				ReplicationCount.Value = reader.ReadLineInt32();
				MaxIterations.Value = reader.ReadLineInt32();
				ConvergenceLimit.Value = reader.ReadLineDouble();
				IncludedResponses = (BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses)reader.ReadLineInt32();
				TabulateSolutions.Value = reader.ReadLineBoolean();
				DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
				RandomSeed.Value = reader.ReadLineInt32();
				UseScaleConstraints.Value = reader.ReadLineBoolean();
				break;
			}
			// The two lines after ConvergenceLimit and the three arrays at the end are read and
			// discarded only to keep the reader positioned for the next value.
			case 4:
			{
				MinGroups.Value = reader.ReadLineInt32();
				MaxGroups.Value = reader.ReadLineInt32();
				ReplicationCount.Value = reader.ReadLineInt32();
				MaxIterations.Value = reader.ReadLineInt32();
				ConvergenceLimit.Value = reader.ReadLineDouble();
				reader.ReadLineDouble();
				reader.ReadLineBoolean();
				IncludedResponses = (BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses)reader.ReadLineInt32();
				TabulateSolutions.Value = reader.ReadLineBoolean();
				DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
				RandomSeed.Value = reader.ReadLineInt32();
				UseScaleConstraints.Value = reader.ReadLineBoolean();
				reader.ReadLineInt32Array();
				reader.ReadLineInt32Array();
				reader.ReadLineInt32Array();
				break;
			}
			// Same as version 4 plus one more discarded boolean right after IncludedResponses.
			case 3:
			{
				MinGroups.Value = reader.ReadLineInt32();
				MaxGroups.Value = reader.ReadLineInt32();
				ReplicationCount.Value = reader.ReadLineInt32();
				MaxIterations.Value = reader.ReadLineInt32();
				ConvergenceLimit.Value = reader.ReadLineDouble();
				reader.ReadLineDouble();
				reader.ReadLineBoolean();
				IncludedResponses = (BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses)reader.ReadLineInt32();
				reader.ReadLineBoolean();
				TabulateSolutions.Value = reader.ReadLineBoolean();
				DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
				RandomSeed.Value = reader.ReadLineInt32();
				UseScaleConstraints.Value = reader.ReadLineBoolean();
				reader.ReadLineInt32Array();
				reader.ReadLineInt32Array();
				reader.ReadLineInt32Array();
				break;
			}
			// Same layout as version 3 without the three trailing arrays.
			case 2:
			{
				MinGroups.Value = reader.ReadLineInt32();
				MaxGroups.Value = reader.ReadLineInt32();
				ReplicationCount.Value = reader.ReadLineInt32();
				MaxIterations.Value = reader.ReadLineInt32();
				ConvergenceLimit.Value = reader.ReadLineDouble();
				reader.ReadLineDouble();
				reader.ReadLineBoolean();
				IncludedResponses = (BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses)reader.ReadLineInt32();
				reader.ReadLineBoolean();
				TabulateSolutions.Value = reader.ReadLineBoolean();
				DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
				RandomSeed.Value = reader.ReadLineInt32();
				UseScaleConstraints.Value = reader.ReadLineBoolean();
				break;
			}
			// Version 1 files have no scale-constraint line, so UseScaleConstraints keeps its
			// current value.
			case 1:
			{
				MinGroups.Value = reader.ReadLineInt32();
				MaxGroups.Value = reader.ReadLineInt32();
				ReplicationCount.Value = reader.ReadLineInt32();
				MaxIterations.Value = reader.ReadLineInt32();
				ConvergenceLimit.Value = reader.ReadLineDouble();
				reader.ReadLineDouble();
				reader.ReadLineBoolean();
				IncludedResponses = (BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses)reader.ReadLineInt32();
				reader.ReadLineBoolean();
				TabulateSolutions.Value = reader.ReadLineBoolean();
				DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
				RandomSeed.Value = reader.ReadLineInt32();
				break;
			}
			default:
				// Reached for any version outside 1 to 5, including 0, negatives and newer files
				// such as 7. The current line is reported.
				throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// The write order defines the version 5 layout that Load reads. Adding a value means
		/// adding a line here, raising CurrentVersion and adding a matching Load branch.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentVersion);
			writer.WriteLine(MinGroups);
			writer.WriteLine(MaxGroups);
			writer.WriteLine(ReplicationCount);
			writer.WriteLine(MaxIterations);
			// Written with the invariant culture so the file reads back the same on machines with
			// a comma decimal separator.
			writer.WriteLine(ConvergenceLimit.Value.ToFriendlyString(10, CultureInfo.InvariantCulture));
			writer.WriteLine((int)IncludedResponses);
			writer.WriteLine(TabulateSolutions);
			writer.WriteLine(DisplayRescaledUtilities);
			writer.WriteLine(RandomSeed);
			writer.WriteLine(UseScaleConstraints);
		}

		/// <summary>
		/// Gathers every problem instead of stopping at the first, and marks each one Fatal.
		/// IncludedResponses and the three Boolean settings are not checked.
		/// </summary>
		public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> a = null)
		{
			ErrorQueryResultList errorQueryResultList = new ErrorQueryResultList();
			if (!MinGroups.IsValid)
			{
				errorQueryResultList.Add(ErrorQueryResultType.Fatal, string.Format("Error: The 'Minimum number of groups' ({0}) must be between {1} and {2}.", MinGroups.Value, MinGroups.Min, MinGroups.Max));
			}
			if (!MaxGroups.IsValid)
			{
				errorQueryResultList.Add(ErrorQueryResultType.Fatal, string.Format("Error: The 'Maximum number of groups' ({0}) must be between {1} and {2}.", MaxGroups.Value, MaxGroups.Min, MaxGroups.Max));
			}
			// This check is separate from the range checks, so Min=10 with Max=3 gives exactly one
			// error even though both values lie within their own ranges.
			if (MaxGroups.Value < MinGroups.Value)
			{
				errorQueryResultList.Add(ErrorQueryResultType.Fatal, string.Format("Error: The 'Maximum number of groups' ({0}) must be greater than or equal to the 'Minimum number of groups' ({1}).", MaxGroups.Value, MinGroups.Value));
			}
			if (!ReplicationCount.IsValid)
			{
				errorQueryResultList.Add(ErrorQueryResultType.Fatal, string.Format("Error: The 'Number of replications for each solution' ({0}) must be between {1} and {2}.", ReplicationCount.Value, ReplicationCount.Min, ReplicationCount.Max));
			}
			if (!MaxIterations.IsValid)
			{
				errorQueryResultList.Add(ErrorQueryResultType.Fatal, string.Format("Error: The 'Maximum number of iterations' ({0}) must be between {1} and {2}.", MaxIterations.Value, MaxIterations.Min, MaxIterations.Max));
			}
			if (!ConvergenceLimit.IsValid)
			{
				errorQueryResultList.Add(ErrorQueryResultType.Fatal, string.Format("Error: The 'Convergence limit for log likelihood' ({0}) must be between {1} and {2}.", ConvergenceLimit.Value, ConvergenceLimit.Min, ConvergenceLimit.Max));
			}
			if (!RandomSeed.IsValid)
			{
				errorQueryResultList.Add(ErrorQueryResultType.Fatal, string.Format("Error: The 'Random seed' ({0}) must be between {1} and {2}.", RandomSeed.Value, RandomSeed.Min, RandomSeed.Max));
			}
			return errorQueryResultList;
		}

		/// <summary>
		/// Each key is the caller's prefix joined to the value's name by CreateKey, so several
		/// instances can share one dictionary under different prefixes.
		/// </summary>
		public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string key2 = SerializationSettingHelpers.CreateKey(key, "Version");
			// LoadFromSettingsDictionary does not read this key back.
			dictionary[key2] = "1";
			string key3 = SerializationSettingHelpers.CreateKey(key, "MinGroups");
			dictionary[key3] = SerializationSettingHelpers.Serialize(MinGroups.Value);
			string key4 = SerializationSettingHelpers.CreateKey(key, "MaxGroups");
			dictionary[key4] = SerializationSettingHelpers.Serialize(MaxGroups.Value);
			string key5 = SerializationSettingHelpers.CreateKey(key, "ReplicationCount");
			dictionary[key5] = SerializationSettingHelpers.Serialize(ReplicationCount.Value);
			string key6 = SerializationSettingHelpers.CreateKey(key, "MaxIterations");
			dictionary[key6] = SerializationSettingHelpers.Serialize(MaxIterations.Value);
			string key7 = SerializationSettingHelpers.CreateKey(key, "ConvergenceLimit");
			dictionary[key7] = SerializationSettingHelpers.Serialize(ConvergenceLimit.Value);
			string key8 = SerializationSettingHelpers.CreateKey(key, "IncludedResponses");
			dictionary[key8] = SerializationSettingHelpers.Serialize(IncludedResponses);
			string key9 = SerializationSettingHelpers.CreateKey(key, "TabulateSolutions");
			dictionary[key9] = SerializationSettingHelpers.Serialize(TabulateSolutions);
			string key10 = SerializationSettingHelpers.CreateKey(key, "DisplayRescaledUtilities");
			dictionary[key10] = SerializationSettingHelpers.Serialize(DisplayRescaledUtilities);
			string key11 = SerializationSettingHelpers.CreateKey(key, "UseScaleConstraints");
			dictionary[key11] = SerializationSettingHelpers.Serialize(UseScaleConstraints);
			string key12 = SerializationSettingHelpers.CreateKey(key, "RandomSeed");
			dictionary[key12] = SerializationSettingHelpers.Serialize(RandomSeed.Value);
			return dictionary;
		}

		/// <summary>
		/// A missing integer key yields int.MinValue, which is below every lower bound set in the
		/// constructor, so QueryErrors reports it instead of accepting a silent default. The
		/// entry's Version key is not consulted.
		/// </summary>
		public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
		{
			MinGroups.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "MinGroups"), int.MinValue);
			MaxGroups.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "MaxGroups"), int.MinValue);
			ReplicationCount.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "ReplicationCount"), int.MinValue);
			MaxIterations.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "MaxIterations"), int.MinValue);
			ConvergenceLimit.Value = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "ConvergenceLimit"), double.NaN);
			IncludedResponses = SerializationSettingHelpers.Get<BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses>(settings, SerializationSettingHelpers.CreateKey(key, "IncludedResponses"));
			TabulateSolutions.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "TabulateSolutions"), defaultValue: false);
			// A missing key gives false here, although the constructor's default for this setting
			// is true.
			DisplayRescaledUtilities.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "DisplayRescaledUtilities"), defaultValue: false);
			UseScaleConstraints.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseScaleConstraints"), defaultValue: false);
			RandomSeed.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "RandomSeed"), int.MinValue);
		}
	}
}
