/*
 * Represents an analysis variable built from merged data: a name, a data type, a continuous or
 * categorical kind, an ordered list of label/value categories and a bag of extended properties.
 * Equality and hashing compare the name, type, kind and categories but ignore extended properties.
 * For export, a symbol is built whose field type depends on the data type, and categorical
 * variables get their categories as value labels. GetElement and SetElement round-trip the
 * variable through a versioned XML element.
 */
namespace BRASATEC.ZaldeVia.Classes;

using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using global::LighthouseStudio.Core.Abstractions;

public class MergedVariable : AnalysisVariable, IEquatable<MergedVariable>, ICloneable<MergedVariable>
{
    public MergedVariableType VariableType { get; set; }

    /// <summary>
    /// The collections are created here because Equals, GetHashCode, Clone and SetElement all use
    /// Categories and ExtendedProperties without null checks.
    /// </summary>
    public MergedVariable()
    {
        Name = "";
        DataType = typeof(double);
        VariableType = MergedVariableType.Continuous;
        Categories = new List<KeyValuePair<string, ValueType>>();
        ExtendedProperties = new Dictionary<string, object>();
    }

    #region ICloneable, IEquatable implementation

    public override bool Equals(object obj)
    {
        // A null argument, or an object that is not a MergedVariable, gives false.
        var other = obj as MergedVariable;
        return other != null && Equals(other);
    }

    public bool Equals(MergedVariable obj)
    {
        if (obj == null)
            return false;

        if (!Equals(obj.Name, Name))
            return false;

        if (!Equals(obj.DataType, DataType))
            return false;

        if (!Equals(obj.VariableType, VariableType))
            return false;

        // The counts are compared first so that the indexed lookup obj.Categories[i] below stays
        // in range.
        if (!Equals(obj.Categories.Count, Categories.Count))
            return false;

        // Categories are compared pairwise in order: labels exactly, values after Convert.ToInt64.
        // That conversion rounds, so a stored 2.4 and a stored 2 both become 2 and compare equal,
        // while 2.6 becomes 3.
        if (Categories.Where((t, i) => t.Key != obj.Categories[i].Key ||
                Convert.ToInt64(t.Value) != Convert.ToInt64(obj.Categories[i].Value)).Any())
            return false;

        return true;
    }

    public override int GetHashCode()
    {
        var hash = 17;

        // Hashes combine the fields as hash*31 + part, without overflow checks. Only category
        // labels are hashed, not their values, which keeps the hash consistent with Equals because
        // equal variables always have the same labels in the same order.
        hash = unchecked(hash * 31 + (Name?.GetHashCode() ?? 0));
        hash = unchecked(hash * 31 + (DataType?.GetHashCode() ?? 0));
        hash = unchecked(hash * 31 + VariableType.GetHashCode());
        foreach (var pair in Categories)
        {
            hash = unchecked(hash * 31 + (pair.Key?.GetHashCode() ?? 0));
        }

        return hash;
    }

    /// <summary>
    /// Forwards to the virtual Clone and casts its result back to MergedVariable.
    /// </summary>
    MergedVariable ICloneable<MergedVariable>.Clone()
    {
        return (MergedVariable)Clone();
    }

    #endregion ICloneable, IEquatable implementation

    #region AnalysisVariable implementation

    /// <summary>
    /// Gives the copy its own list and dictionary, so adding or removing entries on one variable
    /// does not affect the other; extended property values are still the same objects.
    /// </summary>
    public override AnalysisVariable Clone() => new MergedVariable
        {
            DataType = DataType,
            Name = Name,
            VariableType = VariableType,
            Categories = new List<KeyValuePair<string, ValueType>>(Categories),
            ExtendedProperties = new Dictionary<string, object>(ExtendedProperties)
        };

    /// <summary>
    /// The static object.Equals returns true for the same reference and false if either side is
    /// null; otherwise it calls the Equals(object) override, so a variable that is not a
    /// MergedVariable is never equal.
    /// </summary>
    public override bool Equals(AnalysisVariable other) => Equals(this, other);
    public override DataCategory Category => DataCategory.MergedVariable;

    public override IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
    {
        // Only categorical variables have value labels; every other kind returns null.
        if (VariableType != MergedVariableType.Categorical) return null;
        return Categories
            .Select(p => new ExportSymbol.ValueLabel { Label = p.Key, Value = p.Value })
            .ToList();
    }
    public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strSymbolName, ICreateExportSymbols oExportType, RecodeMap oRecodeMap)
    {
        var exportSymbol = new ExportSymbol
            {
                Name = strSymbolName
            };

        // Matches on the lower-cased short type name, so typeof(double) gives "double" and
        // typeof(long) gives "int64". Types with no case, such as Single, leave ExportType and
        // Width untouched. A width is set only when the export format asks for fixed widths.
        switch (DataType.Name.ToLower())
        {
            case "int64":
            case "int32":
            case "int":
            case "boolean":
                exportSymbol.ExportType = ExportFieldType.Numeric;
                if (oExportType.FixedWidths)
                    exportSymbol.Width = 9;
                break;

            case "double":
                exportSymbol.ExportType = ExportFieldType.Numeric;
                exportSymbol.NumDecimalPlaces = 15;
                if (oExportType.FixedWidths)
                    exportSymbol.Width = 25;
                break;

            case "string":
                exportSymbol.ExportType = ExportFieldType.String;
                if (oExportType.FixedWidths)
                    exportSymbol.Width = 999;
                break;
        }

        // The symbol name is always added as a data tag, whatever the data type.
        exportSymbol.DataTags.Add(strSymbolName);
        if (VariableType == MergedVariableType.Categorical)
            exportSymbol.ValueLabels = GetValueLabels(lighthouseProject, strSymbolName);

        return exportSymbol;
    }

    #endregion AnalysisVariable implementation

    #region ISerialize Implementation

    public const string ClipboardXmlElementName = "mergedvariable";
    private const string ClipboardXmlCurrentVersion = "1";
    public override string ElementName => ClipboardXmlElementName;
    public override XElement GetElement()
    {
        // The data type is stored by its full name, for example "System.Double", which SetElement
        // resolves with Type.GetType. Extended property values and category values are written as
        // their text content.
        var elm = new XElement(ClipboardXmlElementName,
            new XAttribute("version", ClipboardXmlCurrentVersion),
            new XElement("name", Name),
            new XElement("datatype", DataType.FullName),
            new XElement("variabletype", (int)VariableType),
            new XElement("extendedproperties",
                from kvp in ExtendedProperties
                select new XElement("pair",
                        new XElement("key", kvp.Key),
                        new XElement("value", kvp.Value))),
            new XElement("categories",
                from pair in Categories
                select new XElement("category",
                    new XElement("label", pair.Key),
                    new XElement("value", pair.Value)))

        );

        return elm;
    }

    public override void SetElement(XElement xml)
    {
        // An element with a different name or version is ignored, and the variable keeps its
        // current state.
        if (xml.Name != ClipboardXmlElementName || xml.Attribute("version").Value != ClipboardXmlCurrentVersion)
            return;

        Name = xml.Element("name").ToPCNewLine();
        DataType = Type.GetType((string)xml.Element("datatype"));
        // The explicit cast of the XElement to int parses the element's text.
        VariableType = (MergedVariableType)(int)xml.Element("variabletype");
        // The collections are cleared before filling, so loading replaces the current entries
        // instead of appending to them.
        ExtendedProperties.Clear();
        foreach (var kvp in xml.Elements("extendedproperties").Elements("pair"))
        {
            var val = kvp.Element("value");
            // The stored value is the element's text, so loaded properties hold the saved text
            // rather than the original objects.
            ExtendedProperties.Add(kvp.Element("key").ToPCNewLine(), val.ToPCNewLine());
        }
        Categories.Clear();
        foreach (var pair in xml.Elements("categories").Elements("category"))
        {
            var label = pair.Element("label").ToPCNewLine();
            var valStr = pair.Element("value").ToPCNewLine();
            ValueType valValueType;
            if (long.TryParse(valStr, out long valInt64))
            {
                valValueType = valInt64;
            }
            else
            {
                valValueType = valValueType = valStr.ToDouble();
            }

            Categories.Add(new(label, valValueType));
        }
    }

    #endregion ISerialize Implementation
}
