/*
 * Holds the user-chosen settings for ACBC monotone regression: the fit model, how missing levels
 * are handled, the value for unavailable levels and the extrapolation percentage. It exposes these
 * to the estimator through derived and fixed values. The same four values are saved in three
 * formats: a versioned clipboard XML element, a versioned line-per-value project stream, and a
 * flat settings dictionary keyed from a caller prefix. Equals, GetHashCode and Clone all cover
 * exactly these four properties.
 */
namespace BRASATEC.ZaldeVia.Classes;

using BRASATEC.Analysis.Acbc.MonotoneRegression;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions;

public class AcbcMonotoneRegressionSettings : ICloneable<AcbcMonotoneRegressionSettings>, ICloneable, IAcbcMonotoneRegressionSettings, IClipboardXml, IPersistProjectData, ISerializeSettings
{
    private const string ClipboardXmlCurrentVersion = "1";
    public const string ClipboardXmlElementName = "cacbcmonoregsettings";
    private const int CurrentFileVersion = 1;

    /// <summary>
    /// Defaults: linear fit, no levels omitted, -30 for unavailable levels and 200 percent
    /// extrapolation.
    /// </summary>
    public AcbcMonotoneRegressionSettings()
    {
        FitModel = AcbcMonotoneRegressionFitModel.LinearTheta;
        MissingLevels = AcbcOmittedLevelOption.NoLevelsOmitted;
        UnavailablePartWorthValue = -30;
        InferiorExtrapolationPct = 200;
    }

    public AcbcMonotoneRegressionFitModel FitModel { get; set; }

    public int InferiorExtrapolationPct { get; set; }

    public AcbcOmittedLevelOption MissingLevels { get; set; }

    public double UnavailablePartWorthValue { get; set; }
    
    /// <summary>
    /// The summary adds a setting only when MissingLevels makes it relevant. For example,
    /// WorstLevelsOmitted with 200 gives "Missing levels" = "Inferior", "Inferior extrapolation
    /// percentage" = "200" and "Fit criterion" = "Linear". A MissingLevels value outside the four
    /// handled cases throws.
    /// </summary>
    public IDictionary<string, string> GetAnalysisSettingsSummary()
    {
        var settings = new Dictionary<string, string>
        {
          {
            "Missing levels",
            MissingLevels switch
            {
              AcbcOmittedLevelOption.NoLevelsOmitted => "None",
              AcbcOmittedLevelOption.LevelsOmitted => "Missing",
              AcbcOmittedLevelOption.WorstLevelsOmitted => "Inferior",
              AcbcOmittedLevelOption.NotAvailableOmitted => "Unavailable",
              _ => throw new ArgumentOutOfRangeException(nameof(MissingLevels))
            }
          }
        };
        if (MissingLevels == AcbcOmittedLevelOption.NotAvailableOmitted)
        {
            settings["Unavailable part-worth value"] = UnavailablePartWorthValue.ToString();
        }

        if (MissingLevels == AcbcOmittedLevelOption.WorstLevelsOmitted)
        {
            settings["Inferior extrapolation percentage"] = InferiorExtrapolationPct.ToString();
        }

        // Any fit model other than LinearTheta is shown as "Quadratic".
        settings["Fit criterion"] = FitModel == AcbcMonotoneRegressionFitModel.LinearTheta ? "Linear" : "Quadratic";
        return settings;
    }

    public override bool Equals(object obj)
    {
        return obj is AcbcMonotoneRegressionSettings ms && FitModel == ms.FitModel && MissingLevels == ms.MissingLevels && UnavailablePartWorthValue == ms.UnavailablePartWorthValue && InferiorExtrapolationPct == ms.InferiorExtrapolationPct;
    }

    public override int GetHashCode()
    {
        // Combines the four values Equals compares, using 17 and 31 as multipliers, so equal
        // settings always hash alike.
        return (((((17 * 31) + FitModel.GetHashCode()) * 31) + MissingLevels.GetHashCode()) * 31
          + UnavailablePartWorthValue.GetHashCode()) * 31
          + InferiorExtrapolationPct.GetHashCode();
    }
    
    public AcbcMonotoneRegressionSettings Clone()
    {
        return new AcbcMonotoneRegressionSettings
        {
            FitModel = FitModel,
            InferiorExtrapolationPct = InferiorExtrapolationPct,
            MissingLevels = MissingLevels,
            UnavailablePartWorthValue = UnavailablePartWorthValue
        };
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    #region IAcbcMonotoneRegressionSettings Members

    /// <summary>
    /// The members below are fixed values or values derived from the stored properties, not
    /// separately stored settings.
    /// </summary>
    public bool ReportRespondentInfo => false;

    /// <summary>
    /// Converts the stored percentage to a fraction, so the default of 200 becomes 2.0.
    /// </summary>
    public double InferiorExtrapPct => InferiorExtrapolationPct / 100.0;

    public double UnavailableUtility => UnavailablePartWorthValue;

    /// <summary>
    /// True only for QuadraticTheta.
    /// </summary>
    public bool UseQuadraticFit => FitModel == AcbcMonotoneRegressionFitModel.QuadraticTheta;

    public int ReplicationCount => 5;

    public int MaxIterations => 1000;

    public int MaxSteps => 100;

    public double GradientScaleFactor => 10;

    public int RandomSeed => 1;

    #endregion

    #region IClipboardXml Members

    public string ElementName => AcbcMonotoneRegressionSettings.ClipboardXmlElementName;

    /// <summary>
    /// FitModel is written as its enum name and MissingLevels as its ToString text, and SetElement
    /// reads both back from that text. The number values are written with XElement's default
    /// formatting.
    /// </summary>
    public XElement GetElement()
    {
        // FitModel is written by enum name, and SetElement parses it back from that text.
        return new XElement(ClipboardXmlElementName,
          new XAttribute("version", ClipboardXmlCurrentVersion),
          new XElement("fitmodel", FitModel),
          new XElement("inferiorextrapolationpct", InferiorExtrapolationPct),
          new XElement("missinglevels", MissingLevels.ToString()),
          new XElement("unavailpartworthvalue", UnavailablePartWorthValue)
        );
    }

    public void SetElement(XElement xml)
    {
        // An element with another name or version is ignored and leaves the current values as they
        // are. A missing version attribute makes the .Value access throw, because Attribute
        // returns null.
        if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
        {
            FitModel = (AcbcMonotoneRegressionFitModel)Enum.Parse(typeof(AcbcMonotoneRegressionFitModel), (string)xml.Element("fitmodel"));

            // The explicit int and double conversions throw if the child element is missing.
            InferiorExtrapolationPct = (int)xml.Element("inferiorextrapolationpct");

            MissingLevels = EnumerationExtensions.FromString<AcbcOmittedLevelOption>((string)xml.Element("missinglevels"));

            UnavailablePartWorthValue = (double)xml.Element("unavailpartworthvalue");
        }
    }

    #endregion

    #region IPersistProjectData

    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        // Only version 1 is readable. A version below 1 without conversion consent cancels the
        // load, and every other version reaches the default branch and throws.
        var version = reader.ReadLineInt32();
        if (version < 1 && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }

        switch (version)
        {
          case 1:
            // read AcbcOmittedLevelOption as index (silly I know)
            MissingLevels = reader.ReadLineInt32().LegacyIndexToAcbcOmittedLevelOption();
      
            // The values must be read in the same order Save writes them: level option,
            // unavailable value, percentage, then fit model.
            UnavailablePartWorthValue = reader.ReadLineDouble();

            InferiorExtrapolationPct = reader.ReadLineInt32();

            // FitModel is stored as its integer value, so renumbering the enum would change what
            // old project files load as.
            FitModel = (AcbcMonotoneRegressionFitModel)reader.ReadLineInt32();
            break;
          default:
            throw new InvalidFileVersionException(reader.Line);
        }
    }

    /// <summary>
    /// Writes five lines: the version, the legacy index of MissingLevels,
    /// UnavailablePartWorthValue, InferiorExtrapolationPct and the integer FitModel. Load depends
    /// on this order.
    /// </summary>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        // increment version by 1 if any changes have been made
        writer.WriteLine(1.ToString());

        // write AcbcOmittedLevelOption as index (silly I know)
        writer.WriteLine(((AcbcOmittedLevelOption)MissingLevels).AcbcOmittedLevelOptionToLegacyIndex());
    
        writer.WriteLine(UnavailablePartWorthValue);

        writer.WriteLine(InferiorExtrapolationPct);

        writer.WriteLine((int)FitModel);
    }

    #endregion

    #region ISerializeSettings Members

    /// <summary>
    /// Each key combines the caller's key with a property name through CreateKey, so several
    /// settings objects can share one dictionary under different prefixes.
    /// </summary>
    public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
    {
        var settings = new Dictionary<string, string>();

        var keyVersion = SerializationSettingHelpers.CreateKey(key, "Version");
        settings[keyVersion] = 1.ToString();

        var keyFitModel = SerializationSettingHelpers.CreateKey(key, nameof(FitModel));
        settings[keyFitModel] = SerializationSettingHelpers.Serialize(FitModel);

        var keyInferiorExtrapolationPct = SerializationSettingHelpers.CreateKey(key, nameof(InferiorExtrapolationPct));
        settings[keyInferiorExtrapolationPct] = SerializationSettingHelpers.Serialize(InferiorExtrapolationPct);

        var keyMissingLevels = SerializationSettingHelpers.CreateKey(key, nameof(MissingLevels));
        settings[keyMissingLevels] = SerializationSettingHelpers.Serialize(MissingLevels);

        var keyUnavailablePartWorthValue = SerializationSettingHelpers.CreateKey(key, nameof(UnavailablePartWorthValue));
        settings[keyUnavailablePartWorthValue] = SerializationSettingHelpers.Serialize(UnavailablePartWorthValue);

        return settings;
    }

    /// <summary>
    /// Reads each property from the same key ToSettingsDictionary built for it. The Version entry
    /// is written but not read here.
    /// </summary>
    public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
    {
        FitModel = SerializationSettingHelpers.Get<AcbcMonotoneRegressionFitModel>(settings, SerializationSettingHelpers.CreateKey(key, nameof(FitModel)));
        InferiorExtrapolationPct = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, nameof(InferiorExtrapolationPct)), int.MinValue);
        MissingLevels = SerializationSettingHelpers.Get<AcbcOmittedLevelOption>(settings, SerializationSettingHelpers.CreateKey(key, nameof(MissingLevels)));
        UnavailablePartWorthValue = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, nameof(UnavailablePartWorthValue)), double.NaN);
    }

    #endregion
}
