/*
 * Holds the settings of one normal ACBC attribute (level-list name, sequence and preference order,
 * BYO and must-have/unacceptable inclusion flags, one price text per level) and reads and writes
 * them as line-based text. Load reads layout versions 3 to 5, while older versions 1 and 2 are
 * read only through ReadStudyFilePriorVersion, which the owning list calls for its own version 1
 * data. Save always writes the version 5 layout and then hands the rest of the stream to the base
 * class, so the field order in Save and in Load's version 5 case must stay identical.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

public class AcbcAttribute : AcbcListAttribute
{
    #region Construction/Destruction

    /// <summary>
    /// Written first by Save; Load treats any lower number as an older layout that needs the
    /// reader's permission to convert.
    /// </summary>
    private const int CurrentFileVersion = 5;

    /// <summary>
    /// A new attribute is included in BYO and in the must-have/unacceptable rules, has no ordering,
    /// and has no level prices, so Save writes a price count of zero.
    /// </summary>
    public AcbcAttribute()
    {
        IncludeInByo = true;
        IncludeInMustHavesUnacceptables = true;
        SequenceOrder = AcbcPurchaseIntentOrder.None;
        PreferenceOrder = AttributeRankOrder.None;
        LevelPrices = new List<string>();
        MissingLevelText = string.Empty;
    }

    #endregion

    #region Properties

    public bool IncludeInByo { get; set; }

    public bool IncludeInMustHavesUnacceptables { get; set; }

    public List<string> LevelPrices { get; set; }

    public AttributeRankOrder PreferenceOrder { get; set; }

    public AcbcPurchaseIntentOrder SequenceOrder { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Returns true as soon as one level price is either a number other than zero or non-blank text
    /// that does not parse as a number; for example {"", " 0 ", "0.0"} gives false, while {"0",
    /// "abc"} or {"12.5"} gives true, and an empty list gives false.
    /// </summary>
    public bool HasNonZeroLevelPrices()
    {
        foreach (string s in LevelPrices)
        {
            string trimmed = s.Trim();
            if (NumericHelpers.IsDouble(trimmed, out double value, false))
            {
                if (value != 0.0)
                {
                    return true;
                }
            }
            else if (!string.IsNullOrEmpty(trimmed))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads its own version line before the fields, so the reader must sit at the start of this
    /// attribute's block. Only versions 1 and 2 are handled, and any other version throws
    /// InvalidFileVersionException.
    /// </summary>
    public void ReadStudyFilePriorVersion(TextStreamReader reader)
    {
        switch (reader.ReadLineInt32())
        {
            case 1:
                ReadVersion1();
                break;
            case 2:
                ReadVersion2();
                break;
            default:
                throw new InvalidFileVersionException(reader.Line);
        }

        return;

        void ReadVersion1()
        {
            // An integer comes before the list name in these layouts and is read only to move past
            // it.
            reader.ReadLineInt32();
            LevelListName = reader.ReadLine();
            SequenceOrder = (AcbcPurchaseIntentOrder) reader.ReadLineInt32();
            PreferenceOrder = AttributeRankOrderExtensions.LegacyIndexToAttributeRankOrder(reader.ReadLineInt32());

            int n = reader.ReadLineInt32();
            LevelPrices.Clear();

            //
            // Clear out the level match attribute reference, since it could point to the wrong match attribute.
            // The user will need to re-specify the reference if the AltSpec combination has been changed.
            //

            AltSpecDesigns.Clear();

            for (var i = 0; i < n; i++)
            {
                LevelPrices.Add(reader.ReadTextBlock());
            }
        }

        // Differs from version 1 only by the IncludeInByo line after the preference order;
        // IncludeInMustHavesUnacceptables keeps its constructor default of true.
        void ReadVersion2()
        {
            reader.ReadLineInt32();
            LevelListName = reader.ReadLine();
            SequenceOrder = (AcbcPurchaseIntentOrder) reader.ReadLineInt32();
            PreferenceOrder = AttributeRankOrderExtensions.LegacyIndexToAttributeRankOrder(reader.ReadLineInt32());
            IncludeInByo = reader.ReadLineBoolean();

            int n = reader.ReadLineInt32();
            LevelPrices.Clear();

            //
            // Clear out the level match attribute reference, since it could point to the wrong match attribute.
            // The user will need to re-specify the reference if the AltSpec combination has been changed.
            //

            AltSpecDesigns.Clear();

            for (var i = 0; i < n; i++)
            {
                LevelPrices.Add(reader.ReadTextBlock());
            }
        }
    }

    #endregion

    #region AcbcListAttribute Overrides

    /// <summary>
    /// The copy gets its own LevelPrices list, so inserting or removing prices on the clone leaves
    /// the original's list unchanged.
    /// </summary>
    public override AcbcListAttribute Clone() {
        return new AcbcAttribute {
            IncludeInByo = IncludeInByo,
            IncludeInMustHavesUnacceptables = IncludeInMustHavesUnacceptables,
            SequenceOrder = SequenceOrder,
            PreferenceOrder = PreferenceOrder,
            LevelListName = LevelListName,
            LevelPrices = LevelPrices.Select(x => x).ToList(),
            MissingLevelText = MissingLevelText
        };
    }

    public override void Load(
        TextStreamReader reader,
        IProjectConversion projectConversion,
        IDictionary<string, object> dependencies) {
        // File version of this attribute's block; for example, 4 is below CurrentFileVersion, so
        // the load stops with ProjectConversionCanceledException unless reader.ShouldConvert()
        // agrees.
        int n = reader.ReadLineInt32();

        if (n < CurrentFileVersion && !reader.ShouldConvert()) {
            throw new ProjectConversionCanceledException();
        }

        switch (n) {
            case 5:
                LevelListName = reader.ReadLine();
                SequenceOrder = (AcbcPurchaseIntentOrder) reader.ReadLineInt32();
                PreferenceOrder = AttributeRankOrderExtensions.LegacyIndexToAttributeRankOrder(reader.ReadLineInt32());
                IncludeInByo = reader.ReadLineBoolean();
                IncludeInMustHavesUnacceptables = reader.ReadLineBoolean();
                int count = reader.ReadLineInt32();

                LevelPrices.Clear();

                for (var i = 0; i < count; i++) {
                    LevelPrices.Add(reader.ReadTextBlock());
                }

                // Only the version 5 layout carries base-class data after the prices; versions 3
                // and 4 end once the prices are read.
                base.Load(reader, projectConversion, dependencies);
                break;
            case 4:
                LevelListName = reader.ReadLine();
                SequenceOrder = (AcbcPurchaseIntentOrder) reader.ReadLineInt32();
                PreferenceOrder = AttributeRankOrderExtensions.LegacyIndexToAttributeRankOrder(reader.ReadLineInt32());
                IncludeInByo = reader.ReadLineBoolean();
                IncludeInMustHavesUnacceptables = reader.ReadLineBoolean();
                int n1 = reader.ReadLineInt32();

                LevelPrices.Clear();

                for (var i = 0; i < n1; i++) {
                    LevelPrices.Add(reader.ReadTextBlock());
                }

                break;
            // Version 3 has no IncludeInMustHavesUnacceptables line, so that flag keeps its
            // current value.
            case 3:
                LevelListName = reader.ReadLine();
                SequenceOrder = (AcbcPurchaseIntentOrder) reader.ReadLineInt32();
                PreferenceOrder = AttributeRankOrderExtensions.LegacyIndexToAttributeRankOrder(reader.ReadLineInt32());
                IncludeInByo = reader.ReadLineBoolean();
                var n2 = reader.ReadLineInt32();

                LevelPrices.Clear();

                for (var i = 0; i < n2; i++) {
                    LevelPrices.Add(reader.ReadTextBlock());
                }

                break;
            // Versions 1 and 2 have to be read through ReadStudyFilePriorVersion instead, and
            // reaching this method with them throws.
            case 2:
                throw new NotSupportedException($"outer class should call {nameof(ReadStudyFilePriorVersion)}() and handle conversion to 6.5.4");
            case 1:
                throw new NotSupportedException($"outer class should call {nameof(ReadStudyFilePriorVersion)}() and handle conversion to 6.5.4");
            default:
                throw new InvalidFileVersionException(reader.Line);
        }
    }

    /// <summary>
    /// Writes fields in exactly the order Load's version 5 case reads them: list name, sequence
    /// order as an integer, legacy preference index, the two flags, the price count, one text block
    /// per price, then the base-class data.
    /// </summary>
    public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(LevelListName);
        writer.WriteLine((int) SequenceOrder);
        writer.WriteLine(PreferenceOrder.AttributeRankOrderToLegacyIndex());
        writer.WriteLine(IncludeInByo);
        writer.WriteLine(IncludeInMustHavesUnacceptables);
        writer.WriteLine(LevelPrices.Count);

        for (var i = 0; i < LevelPrices.Count; i++) {
            writer.WriteTextBlock(LevelPrices[i]);
        }

        base.Save(writer, dependencies);
    }

    /// <summary>
    /// Always reports Normal and ignores assignments, which is how the owning list's Save tags it
    /// and its Load knows to construct an AcbcAttribute.
    /// </summary>
    public override AcbcAttributeType AttributeType
    {
        get => AcbcAttributeType.Normal;
        set { }
    }

    #endregion
}
