/*
 * Holds the settings for a hierarchical Bayes estimation of MaxDiff responses: iteration and draw
 * counts, skip factors, which responses to include, target acceptance, a random seed and a nested
 * population model settings object. Each tunable value is a setting object carrying its own Value,
 * Default, Min and Max; the constructor fixes those bounds once, and every other path only reads
 * or writes the Value. The same values travel through four formats: clipboard XML (GetElement and
 * SetElement), the line-based project file (Save and Load, which also upgrades versions 1 to 3), a
 * flat key/value dictionary, and a readable summary. Equality, hashing and cloning all compare or
 * copy the same nine values plus the population model settings, so a new value must be added to
 * every one of these paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Shared.Serialization.Dictionary;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Each persistence method hands the nested PopulationModelSettings its part of the work, so
    /// its own format must stay in step with the reads and writes here.
    /// </summary>
    public class MaxDiffHbSettings : ISupportHbPopulationModelSettings, ICloneable<MaxDiffHbSettings>, ICloneable, IEquatable<MaxDiffHbSettings>, IClipboardXml, IPersistProjectData, ISupportErrorQueries, ISerializeSettings
    {
        #region Clipboard Format
        /// <summary>
        /// Written into the clipboard element's version attribute; SetElement ignores any element
        /// whose attribute differs from this text.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// Root element name used both when writing the clipboard XML and when checking it on
        /// paste.
        /// </summary>
        public const string ClipboardXmlElementName = "maxdiffhbsettings";
        #endregion

        /// <summary>
        /// Version of the file format.
        /// </summary>
        private const int CurrentFileVersion = 4;

        #region Constructor
        /// <summary>
        /// Creates every setting object with its fixed default and range; Clone, FromXml and the
        /// Load paths rely on these objects already existing and only assign their Value.
        /// </summary>
        public MaxDiffHbSettings()
        {
            // These range checks are not enforced on assignment here; out-of-range values are
            // reported later by QueryErrors through each setting's IsValid.
            BurnInIterations = new IntegerSetting(20000, 0, 1000000);
            SavedDraws = new IntegerSetting(10000, 1, 1000000);
            SkipDraws = new IntegerSetting(5, 1, 100);
            SkipGraph = new IntegerSetting(1, 1, 1000);
            SkipLog = new IntegerSetting(100, 1, 100000);
            SaveDraws = new BooleanSetting(false);                    
            IncludedResponses = MaxDiffIncludedResponses.BestAndWorst;

            // Advanced.
            TargetAcceptance = new DoubleSetting(0.3, 0.01, 0.99);
            RandomSeed = new IntegerSetting(1, 0, 10000);

            PopulationModelSettings = new HbPopulationModelSettings();
        }
        #endregion

        /// <summary>
        /// Any object that is not a MaxDiffHbSettings, including null, is unequal; otherwise the
        /// typed Equals compares the values.
        /// </summary>
        public override bool Equals (object obj)
        {
            return obj is MaxDiffHbSettings settings && Equals (settings);
        }

        /// <summary>
        /// Hashes the same members that the typed Equals compares, so two equal settings always
        /// give the same hash.
        /// </summary>
        public override int GetHashCode ()
        {
            unchecked
            {
                // Uses the usual seed-17, multiply-by-31 mix; the unchecked block lets the product
                // wrap on overflow instead of throwing.
                var hashCode = 17;
                hashCode = hashCode * 31 + IncludedResponses.GetHashCode();
                hashCode = hashCode * 31 + BurnInIterations.Value.GetHashCode();
                hashCode = hashCode * 31 + SavedDraws.Value.GetHashCode();
                hashCode = hashCode * 31 + SkipDraws.Value.GetHashCode();
                hashCode = hashCode * 31 + SkipGraph.Value.GetHashCode();
                hashCode = hashCode * 31 + SkipLog.Value.GetHashCode();
                hashCode = hashCode * 31 + SaveDraws.Value.GetHashCode();
                hashCode = hashCode * 31 + TargetAcceptance.Value.GetHashCode();
                hashCode = hashCode * 31 + RandomSeed.Value.GetHashCode();
                hashCode = hashCode * 31 + PopulationModelSettings.GetHashCode ();
                return hashCode;
            }
        }

        /// <summary>
        /// Builds a debug string by reflection over all public properties, so new properties appear
        /// in it without editing this method.
        /// </summary>
        public override string ToString ()
        {
            // For a property whose object has a Value property, such as BurnInIterations, it
            // prints that Value (for example BurnInIterations=20000); an enum such as
            // IncludedResponses has no Value property and is printed directly.
            return $"{nameof(MaxDiffHbSettings)}({String.Join (", ", 
                GetType().GetProperties()
                    .Where(p => !p.ToString().EndsWith("Default"))
                    .Select (p => {
                        var setting = p.GetValue (this, null);
                        var settingValue = setting.GetType().GetProperty("Value");
                        return settingValue != null ? $"{p.Name}={settingValue.GetValue(setting, null)}" : $"{p.Name}={p.GetValue(this, null)}";
                    }))})";
        }

        #region Properties
        public IntegerSetting BurnInIterations { get; set; }
        public IntegerSetting SavedDraws { get; set; }
        public IntegerSetting SkipDraws { get; set; }
        public IntegerSetting SkipGraph { get; set; }
        public IntegerSetting SkipLog { get; set; }
        public BooleanSetting SaveDraws { get; set; }
        public MaxDiffIncludedResponses IncludedResponses { get; set; }
        #endregion

        #region Advanced Properties
        public DoubleSetting TargetAcceptance { get; set; }
        public IntegerSetting RandomSeed { get; set; }
        #endregion

        /// <summary>
        /// Returns labelled values for display; keys are human-readable labels rather than member
        /// names.
        /// </summary>
        public IDictionary<string, string> GetAnalysisSettingsSummary ()
        {
            var dict = new Dictionary<string, string>
            {
                ["Number of iterations before using results"] = BurnInIterations.Value.ToString (),
                ["Number of draws used for each respondent"] = SavedDraws.Value.ToString ()
            };

            // Included responses are listed only when they differ from BestAndWorst, so the
            // summary stays short in the default case.
            if (IncludedResponses != MaxDiffIncludedResponses.BestAndWorst)
            {
                dict ["Included responses"] = IncludedResponses.ToDescription();
            }

            // Advanced.
            dict["Target acceptance"] = TargetAcceptance.Value.ToString ();
            dict["Random seed"] = RandomSeed.Value.ToString ();

            // Population model entries are added last; a key equal to one above would overwrite
            // the earlier entry rather than throw, since the indexer is used.
            foreach (var setting in PopulationModelSettings.GetAnalysisSettingsSummary ())
            {
                dict[setting.Key] = setting.Value;
            }

            return dict;
        }

        /// <summary>
        /// Covers all of this class's own values, including target acceptance and the random seed,
        /// but not the population model settings, which IsAdvancedDefault checks instead.
        /// </summary>
        public bool IsEstimationDefault ()
        {
            return BurnInIterations.Value == BurnInIterations.Default &&
                   SavedDraws.Value == SavedDraws.Default &&
                   SkipDraws.Value == SkipDraws.Default &&
                   SkipGraph.Value == SkipGraph.Default &&
                   SkipLog.Value == SkipLog.Default &&
                   SaveDraws.Value == SaveDraws.Default &&
                   IncludedResponses == MaxDiffIncludedResponses.BestAndWorst &&
                   TargetAcceptance.Value == TargetAcceptance.Default &&
                   RandomSeed.Value == RandomSeed.Default;
        }

        /// <summary>
        /// Delegates entirely to the nested population model settings.
        /// </summary>
        public bool IsAdvancedDefault ()
        {
            return PopulationModelSettings.IsDefault ();
        }

        /// <summary>
        /// Resets the same values that IsEstimationDefault checks, so IsEstimationDefault returns
        /// true right after this call; the population model settings are left as they are.
        /// </summary>
        public void ResetEstimationToDefault ()
        {
            BurnInIterations.Value = BurnInIterations.Default;
            SavedDraws.Value = SavedDraws.Default;
            SkipDraws.Value = SkipDraws.Default;
            SkipGraph.Value = SkipGraph.Default;
            SkipLog.Value = SkipLog.Default;
            SaveDraws.Value = SaveDraws.Default;
            IncludedResponses = MaxDiffIncludedResponses.BestAndWorst;
            TargetAcceptance.Value = TargetAcceptance.Default;
            RandomSeed.Value = RandomSeed.Default;
        }

        public HbPopulationModelSettings PopulationModelSettings { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Produces an independent copy: the new instance owns its own setting objects, and the
        /// population model settings are cloned rather than shared.
        /// </summary>
        public MaxDiffHbSettings Clone()
        {
            // The nested initializer form BurnInIterations = {Value = ...} sets Value on the
            // setting object the constructor just created, so ranges and defaults come from the
            // constructor and only the current value is copied.
            var newSettings = new MaxDiffHbSettings
            {
                BurnInIterations = {Value = BurnInIterations.Value},
                SavedDraws = {Value = SavedDraws.Value},
                SkipDraws = {Value = SkipDraws.Value},
                SkipGraph = {Value = SkipGraph.Value},
                SkipLog = {Value = SkipLog.Value},
                SaveDraws = {Value = SaveDraws.Value},
                IncludedResponses = IncludedResponses,
                TargetAcceptance = {Value = TargetAcceptance.Value},
                RandomSeed = {Value = RandomSeed.Value},
                PopulationModelSettings = PopulationModelSettings.Clone()
            };

            return newSettings;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region IEquatable<MaxDiffHbSettings> Members
        /// <summary>
        /// Compares values, not setting object identity, so a clone compares equal to its source
        /// until one of them changes.
        /// </summary>
        public bool Equals (MaxDiffHbSettings other)
        {
            return IncludedResponses == other.IncludedResponses &&
                   BurnInIterations.Value == other.BurnInIterations.Value &&
                   SavedDraws.Value == other.SavedDraws.Value &&
                   SkipDraws.Value == other.SkipDraws.Value &&
                   SkipGraph.Value == other.SkipGraph.Value &&
                   SkipLog.Value == other.SkipLog.Value &&
                   SaveDraws.Value == other.SaveDraws.Value &&
                   TargetAcceptance.Value == other.TargetAcceptance.Value &&
                   RandomSeed.Value == other.RandomSeed.Value &&
                   PopulationModelSettings.Equals (other.PopulationModelSettings);
        }
        #endregion

        #region IClipboardXml Members
        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Builds the clipboard element with one child per value; the population model settings are
        /// first serialized to an XML string and stored as the text of one child element.
        /// </summary>
        public XElement GetElement ()
        {
            // The enum is written as its integer so SetElement can cast it back; the child names
            // here must match those read in SetElement.
            return new XElement (ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("numburniniterations", BurnInIterations.Value),
                new XElement("numsaveddraws", SavedDraws.Value),
                new XElement("skipdraw", SkipDraws.Value),
                new XElement("skipgraph", SkipGraph.Value),
                new XElement("skiplog", SkipLog.Value),
                new XElement("savedraws", SaveDraws.Value),
                new XElement("includedresponses", (int) IncludedResponses),
                new XElement("targetacceptance", TargetAcceptance.Value),
                new XElement("randomseed", RandomSeed.Value),
                new XElement("covariatessettings", XmlSerializer<HbPopulationModelSettings>.WriteToString(PopulationModelSettings))
                );
        }

        /// <summary>
        /// Fills this instance from a clipboard element and leaves it unchanged if the name or
        /// version attribute does not match.
        /// </summary>
        public void SetElement (XElement xml)
        {
            // Both the root name and the version text must match exactly, for example version "1";
            // a different version is ignored rather than converted.
            if (xml.Name != ClipboardXmlElementName || xml.Attribute("version").Value != ClipboardXmlCurrentVersion )
            {
                return;
            }

            // The explicit XElement conversions throw when the element is missing or its text is
            // not a valid number, leaving the values already assigned above in place.
            BurnInIterations.Value = (int) xml.Element("numburniniterations");
            SavedDraws.Value = (int) xml.Element("numsaveddraws");
            SkipDraws.Value = (int) xml.Element("skipdraw");
            SkipGraph.Value = (int) xml.Element("skipgraph");
            SkipLog.Value = (int) xml.Element("skiplog");
            SaveDraws.Value = (bool) xml.Element("savedraws");
            // The integer is cast straight to the enum without a range check, mirroring the
            // integer written by GetElement.
            IncludedResponses = (MaxDiffIncludedResponses) (int) xml.Element("includedresponses");                
            TargetAcceptance.Value = (double) xml.Element("targetacceptance");
            RandomSeed.Value = (int) xml.Element("randomseed");
            // Replaces the population model settings object rather than filling it, so references
            // held to the old one no longer follow this instance.
            PopulationModelSettings = XmlSerializer<HbPopulationModelSettings>.ReadFromString ((string) xml.Element("covariatessettings"));
        }

        /// <summary>
        /// Starts from the constructor's defaults, so an element with the wrong name or version
        /// yields default settings.
        /// </summary>
        public static MaxDiffHbSettings FromXml (XElement xml)
        {
            var settings = new MaxDiffHbSettings();
            settings.SetElement (xml);
            return settings;
        }
        #endregion

        #region IPersist - Project File logic
        /// <summary>
        /// Reads the values in exactly the order the matching version of Save wrote them; each file
        /// version has its own branch because the line layout changed between versions.
        /// </summary>
        public void Load (TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Version
            var fileVersion = reader.ReadLineInt32();

            // If the file is from an older version and conversion is declined, then cancel the conversion.
            if (fileVersion < CurrentFileVersion && reader.ShouldConvert () == false)
            {
                // Raised only for versions below the current one when the reader declines
                // conversion; the current version never asks.
                throw new ProjectConversionCanceledException();
            }

            // Versions above 4 and below 1 fall through to the default branch and fail.
            switch (fileVersion)
            {
                // Current layout: seven estimation lines, target acceptance, random seed, then the
                // population model settings' own block, the same order Save writes.
                case 4:
                {
                    // Estimation.
                    {
                        BurnInIterations.Value = reader.ReadLineInt32();
                        SavedDraws.Value = reader.ReadLineInt32();
                        SkipDraws.Value = reader.ReadLineInt32();
                        SkipGraph.Value = reader.ReadLineInt32();
                        SkipLog.Value = reader.ReadLineInt32();
                        SaveDraws.Value = reader.ReadLineBoolean();
                        IncludedResponses = (MaxDiffIncludedResponses) reader.ReadLineInt32();
                    }
                    
                    // Advanced.
                    {
                        TargetAcceptance.Value = reader.ReadLineDouble();
                        RandomSeed.Value = reader.ReadLineInt32();
                        PopulationModelSettings.Load (reader, projectConversion, dependencies);
                    }
                    
                    break;
                }
                
                // Version 3 has extra lines that are read and discarded to keep the reader
                // aligned, plus a prior covariance matrix block stored beside the population model
                // settings.
                case 3:
                {
                    // Estimation.
                    {
                        BurnInIterations.Value = reader.ReadLineInt32();
                        SavedDraws.Value = reader.ReadLineInt32();
                        SkipDraws.Value = reader.ReadLineInt32();
                        SkipGraph.Value = reader.ReadLineInt32();
                        SkipLog.Value = reader.ReadLineInt32();
                        SaveDraws.Value = reader.ReadLineBoolean();
                        // Read only to step past the line; skipping any of these reads would shift
                        // every later value onto the wrong line.
                        var unused1 = reader.ReadLineDouble();
                        var unusedExcludeIncompleteData = reader.ReadLineBoolean();
                        IncludedResponses = (MaxDiffIncludedResponses) reader.ReadLineInt32();
                        var unused4 = reader.ReadLineInt32();
                    }
                    
                    // Advanced.
                    {
                        TargetAcceptance.Value = reader.ReadLineDouble();
                        RandomSeed.Value = reader.ReadLineInt32();
                        
                        // The enabled flag is kept in a local because the population model
                        // settings are loaded afterwards and the matrix info is attached only
                        // then.
                        var enablePriorCovarianceMatrix = reader.ReadLineBoolean();
                        // The regex renames the stored element tags so they match the current type
                        // name: "<PriorCovarianceMatrix>" becomes "<PriorCovarianceMatrixInfo>"
                        // and "</PriorCovarianceMatrix>" becomes "</PriorCovarianceMatrixInfo>";
                        // the \b keeps a tag already named PriorCovarianceMatrixInfo from being
                        // renamed twice.
                        var priorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString (Regex.Replace (reader.ReadTextBlock(), @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", @"$1Info$2"));
                        // Three integer arrays present only in version 3 are consumed and dropped
                        // before the population model block.
                        var unusedSigmaMatrixValues = reader.ReadLineInt32Array();
                        var unusedCovariatesCombination = reader.ReadLineInt32Array();
                        var unusedAlphaMatrixEnterColumnSums = reader.ReadLineInt32Array();
                        
                        // The matrix info is assigned after Load so the value read above wins over
                        // whatever Load placed there, and Enabled is set last on that object.
                        PopulationModelSettings.Load (reader, projectConversion, dependencies);
                        PopulationModelSettings.PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
                        PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = enablePriorCovarianceMatrix;
                    }
                    
                    break;
                }
                
                // Version 2 matches version 3 except that the three integer arrays are absent, so
                // the population model block follows the matrix text directly.
                case 2:
                {
                    // Estimation.
                    {
                        BurnInIterations.Value = reader.ReadLineInt32();
                        SavedDraws.Value = reader.ReadLineInt32();
                        SkipDraws.Value = reader.ReadLineInt32();
                        SkipGraph.Value = reader.ReadLineInt32();
                        SkipLog.Value = reader.ReadLineInt32();
                        SaveDraws.Value = reader.ReadLineBoolean();
                        var unused1 = reader.ReadLineDouble();
                        var unusedExcludeIncompleteData = reader.ReadLineBoolean();
                        IncludedResponses = (MaxDiffIncludedResponses) reader.ReadLineInt32();
                        var unused4 = reader.ReadLineInt32();
                    }
                    
                    // Advanced.
                    {
                        TargetAcceptance.Value = reader.ReadLineDouble();
                        RandomSeed.Value = reader.ReadLineInt32();
                        
                        var enablePriorCovarianceMatrix = reader.ReadLineBoolean();
                        var priorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString (Regex.Replace (reader.ReadTextBlock(), @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", @"$1Info$2"));
                        
                        PopulationModelSettings.Load (reader, projectConversion, dependencies);
                        PopulationModelSettings.PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
                        PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = enablePriorCovarianceMatrix;
                    }
                    
                    break;
                }
                
                // Version 1 has no population model block of its own; the covariate values are
                // stored inline here and a new population model object is built from them.
                case 1:
                {
                    // Estimation.
                    {
                        BurnInIterations.Value = reader.ReadLineInt32();
                        SavedDraws.Value = reader.ReadLineInt32();
                        SkipDraws.Value = reader.ReadLineInt32();
                        SkipGraph.Value = reader.ReadLineInt32();
                        SkipLog.Value = reader.ReadLineInt32();
                        SaveDraws.Value = reader.ReadLineBoolean();
                        var unused1 = reader.ReadLineDouble();
                        var unusedExcludeIncompleteData = reader.ReadLineBoolean();
                        IncludedResponses = (MaxDiffIncludedResponses) reader.ReadLineInt32();
                        var unused4 = reader.ReadLineInt32();
                    }
                    
                    // Advanced.
                    {
                        TargetAcceptance.Value = reader.ReadLineDouble();
                        RandomSeed.Value = reader.ReadLineInt32();
                        
                        // Covariates.
                        {
                            // A new object is created because these fields are read straight from
                            // the file in this order: prior degrees of freedom, then prior
                            // variance.
                            PopulationModelSettings = new HbPopulationModelSettings
                            {
                                PriorDegreesOfFreedom =
                                {
                                    Value = reader.ReadLineInt32()
                                },
                                PriorVariance =
                                {
                                    Value = reader.ReadLineDouble()
                                }
                            };
                            
                            // As in versions 2 and 3, the matrix text is read before being
                            // attached, but here the alpha matrix text follows it in the file.
                            var enablePriorCovarianceMatrix = reader.ReadLineBoolean();
                            var priorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString (Regex.Replace (reader.ReadTextBlock(), @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", @"$1Info$2"));
                            
                            // Uses the same tag renaming as the covariance matrix, turning
                            // "<AlphaMatrix>" into "<AlphaMatrixInfo>" so it deserializes into the
                            // current type.
                            PopulationModelSettings.AlphaMatrixInfo = XmlSerializer<AlphaMatrixInfo>.ReadFromString (Regex.Replace (reader.ReadTextBlock(), @"(\<\/?AlphaMatrix\b)([^>]*\>)", @"$1Info$2"));
                            
                            PopulationModelSettings.PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
                            PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = enablePriorCovarianceMatrix;
                        }
                    }
                    
                    break;
                }
                
                default:
                {
                    // Carries the reader's current line so the failing position in the project
                    // file can be reported.
                    throw new InvalidFileVersionException(reader.Line);
                }
            }
        }

        /// <summary>
        /// Always writes the current version 4 layout; Load's version 4 branch must read these
        /// lines in the same order.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version line comes first so Load can choose its branch before reading any value.
            writer.WriteLine(CurrentFileVersion);
            {
                writer.WriteLine(BurnInIterations.Value);
                writer.WriteLine(SavedDraws.Value);
                writer.WriteLine(SkipDraws.Value);
                writer.WriteLine(SkipGraph.Value);
                writer.WriteLine(SkipLog.Value);
                writer.WriteLine(SaveDraws.Value);

                // The enum is stored as its integer, matching the integer cast in Load.
                writer.WriteLine((int) IncludedResponses);
            }
            {
                writer.WriteLine(TargetAcceptance.Value);
                writer.WriteLine(RandomSeed.Value);
                // The population model settings write their own block after the seed; Load calls
                // their Load at the same point.
                PopulationModelSettings.Save (writer, dependencies);
            }
        }

        /// <summary>
        /// Checks each ranged setting against its own Min and Max and returns one message per
        /// invalid value, or an empty list when all are in range.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors (IDictionary<string, object> parameters = null)
        {
            var results = new ErrorQueryResultList();

            // Each check reports the current value and its bounds, for example a burn-in of -5
            // would yield a message giving the range 0 to 1000000.
            if (!BurnInIterations.IsValid)
            {
                results.Add (ErrorQueryResultType.OperationNotSupported, $"Error: The 'Number of iterations before using results' ({BurnInIterations.Value}) must be between {BurnInIterations.Min} and {BurnInIterations.Max}.");
            }

            if (!SavedDraws.IsValid)
            {
                results.Add (ErrorQueryResultType.OperationNotSupported, $"Error: The 'Number of draws to be used for each respondent' ({SavedDraws.Value}) must be between {SavedDraws.Min} and {SavedDraws.Max}.");
            }

            if (!SkipDraws.IsValid)
            {
                results.Add (ErrorQueryResultType.OperationNotSupported, $"Error: The 'Skip factor for saving random draws' ({SkipDraws.Value}) must be between {SkipDraws.Min} and {SkipDraws.Max}.");
            }

            if (!SkipGraph.IsValid)
            {
                results.Add (ErrorQueryResultType.OperationNotSupported, $"Error: The 'Skip factor for displaying in graph' ({SkipGraph.Value}) must be between {SkipGraph.Min} and {SkipGraph.Max}.");
            }

            if (!SkipLog.IsValid)
            {
                results.Add (ErrorQueryResultType.OperationNotSupported, $"Error: The 'Skip factor for printing in log file' ({SkipLog.Value}) must be between {SkipLog.Min} and {SkipLog.Max}.");
            }

            if (!TargetAcceptance.IsValid)
            {
                results.Add (ErrorQueryResultType.OperationNotSupported, $"Error: The 'Target acceptance' ({TargetAcceptance.Value}) must be between {TargetAcceptance.Min} and {TargetAcceptance.Max}.");
            }

            if (!RandomSeed.IsValid)
            {
                results.Add (ErrorQueryResultType.OperationNotSupported, $"Error: The 'Random seed' ({RandomSeed.Value}) must be between {RandomSeed.Min} and {RandomSeed.Max}.");
            }

            // SaveDraws, IncludedResponses and the population model settings are not checked here.
            return results;
        }

        /// <summary>
        /// Flattens the settings into string pairs whose keys are built from the caller's key plus
        /// a member name, so several settings objects can share one dictionary under different
        /// prefixes.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary (string key, params object[] dependencies)
        {
            // A Version entry with the text "1" is written alongside the values.
            var dict = new Dictionary<string, string>
            {
                {SerializationSettingHelpers.CreateKey (key, "Version"), "1"},
                {SerializationSettingHelpers.CreateKey (key, "BurnInIterations"), SerializationSettingHelpers.Serialize (BurnInIterations)},
                {SerializationSettingHelpers.CreateKey (key, "SavedDraws"), SerializationSettingHelpers.Serialize (SavedDraws)},
                {SerializationSettingHelpers.CreateKey (key, "SkipDraws"), SerializationSettingHelpers.Serialize (SkipDraws)},
                {SerializationSettingHelpers.CreateKey (key, "SkipGraph"), SerializationSettingHelpers.Serialize (SkipGraph)},
                {SerializationSettingHelpers.CreateKey (key, "SkipLog"), SerializationSettingHelpers.Serialize (SkipLog)},
                {SerializationSettingHelpers.CreateKey (key, "SaveDraws"), SerializationSettingHelpers.Serialize (SaveDraws)},
                {SerializationSettingHelpers.CreateKey (key, "IncludedResponses"), SerializationSettingHelpers.Serialize (IncludedResponses)},
                {SerializationSettingHelpers.CreateKey (key, "TargetAcceptance"), SerializationSettingHelpers.Serialize (TargetAcceptance)},
                {SerializationSettingHelpers.CreateKey (key, "RandomSeed"), SerializationSettingHelpers.Serialize (RandomSeed)},
            };
            // The nested settings get a prefix built from this key plus "PopulationModelSettings",
            // so their keys cannot clash with the ones above.
            dict.AddRange (PopulationModelSettings.ToSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "PopulationModelSettings"), dependencies));
            return dict;
        }

        /// <summary>
        /// Reverses ToSettingsDictionary using the same key names and the same prefix for the
        /// nested settings, so both methods must change together.
        /// </summary>
        public void LoadFromSettingsDictionary (string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // Settings.
            {
                BurnInIterations.Value = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "BurnInIterations"));
                SavedDraws.Value = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "SavedDraws"));
                SkipDraws.Value = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "SkipDraws"));
                SkipGraph.Value = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "SkipGraph"));
                SkipLog.Value = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "SkipLog"));
                SaveDraws.Value = SerializationSettingHelpers.GetBoolean (settings, SerializationSettingHelpers.CreateKey (key, "SaveDraws"));
                // The enum is read through the generic helper, matching the way
                // ToSettingsDictionary serialized it.
                IncludedResponses = SerializationSettingHelpers.Get<MaxDiffIncludedResponses> (settings, SerializationSettingHelpers.CreateKey (key, "IncludedResponses"));
            }

            // AdvancedSettings.
            {
                TargetAcceptance.Value = SerializationSettingHelpers.GetDouble (settings, SerializationSettingHelpers.CreateKey (key, "TargetAcceptance"));
                RandomSeed.Value = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "RandomSeed"));
            }

            // The nested settings are filled in place, unlike SetElement, which replaces the
            // object.
            PopulationModelSettings.LoadFromSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "PopulationModelSettings"), settings, dependencies);
        }
        #endregion
    }
}
