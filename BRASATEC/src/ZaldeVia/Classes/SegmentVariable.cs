using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Linq;
using System.Xml.Linq;
using IClonable_Of_SegmentVariable = BRASATEC.Extensions.Core.ICloneable<BRASATEC.ZaldeVia.Classes.SegmentVariable>;
using System;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class represents a segment variable, which is a segment definition for use in MaxDiff and Conjoint
    /// </summary>
    public class SegmentVariable : AnalysisVariable, IEquatable<SegmentVariable>, IClonable_Of_SegmentVariable
    {
        /// <summary>
        /// Indicates whether or not this variable is a weight
        /// </summary>
        public bool IsWeight { get; set; } = false;

        /// <summary>
        /// Written as the version attribute by GetElement; SetElement ignores any element whose
        /// version differs from this value.
        /// </summary>
        const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "segmentvariable";

        /// <summary>
        /// Default constructor
        /// </summary>
        public SegmentVariable()
        {
            Name = "";
            DataType = typeof(double);
            Categories = new List<KeyValuePair<string, ValueType>>();
            ExtendedProperties = new Dictionary<string, object>();
        }

        #region AnalysisVariable crud

        /// <summary>
        /// Clones this variable
        /// </summary>
        /// <returns>A cloned copy of this variable</returns>
        public override AnalysisVariable Clone()
        {
            // Categories and ExtendedProperties are copied into new containers, so adding or
            // removing entries on the clone leaves this instance unchanged. The objects stored in
            // ExtendedProperties are shared, not copied.
            var WorkingVar = new SegmentVariable
            {
                Categories = new List<KeyValuePair<string, ValueType>>(Categories),
                IsWeight = IsWeight,
                DataType = DataType,
                Name = Name,
                ExtendedProperties = new Dictionary<string, object>(ExtendedProperties)
            };
            return WorkingVar;
        }

        SegmentVariable IClonable_Of_SegmentVariable.Clone()
        {
            return (SegmentVariable)Clone();
        }

        /// <summary>
        /// Indicates whether or not this variable is equal to oVar
        /// </summary>
        /// <param name="oVar">The variable to compare to</param>
        /// <returns>True if these variables are equal, and false otherwise</returns>
        public bool Equals(SegmentVariable oVar)
        {
            // Category order matters: two variables with the same categories in a different order
            // are not equal. ExtendedProperties are not compared.
            if (oVar != null && Name == oVar.Name && IsWeight == oVar.IsWeight && DataType == oVar.DataType && Categories.Count == oVar.Categories.Count)
            {
                for (var i = 0; i < Categories.Count; i++)
                {
                    if (Categories[i].Key != oVar.Categories[i].Key)
                    {
                        return false;
                    }
                    // Values are compared as doubles, so a long 3 and a double 3.0 count as equal.
                    // This lets a variable restored from XML, where whole numbers come back as
                    // long, match the original.
                    if (Convert.ToDouble(Categories[i].Value) != Convert.ToDouble(oVar.Categories[i].Value))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates whether or not this variable is equal to obj
        /// </summary>
        /// <param name="obj">The variable to compare to</param>
        /// <returns>True if these variables are equal, and false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (obj is SegmentVariable WorkingSeg)
            {
                return Equals(WorkingSeg);
            }
            else
            {
                return false;
            }
        }

        public override bool Equals(AnalysisVariable other)
        {
            return Equals(other as SegmentVariable);
        }

        /// <summary>
        /// Only category names are hashed, not values, because equality compares values across
        /// numeric types (3 and 3.0) and their own hashes would differ.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 17;
            hash = (hash * 31) + (Name?.GetHashCode() ?? 0);
            hash = (hash * 31) + IsWeight.GetHashCode();
            hash = (hash * 31) + (DataType?.GetHashCode() ?? 0);
            foreach (var cat in Categories)
            {
                hash = (hash * 31) + (cat.Key?.GetHashCode() ?? 0);
            }
            return hash;
        }
        #endregion

        /// <summary>
        /// Returns what sort of data category this symbol is used for, in terms of exporting, manipulating, and generic recognition
        /// </summary>
        public override global::LighthouseStudio.Core.Abstractions.DataCategory Category => global::LighthouseStudio.Core.Abstractions.DataCategory.SegmentVariable;

        /// <summary>
        /// Gets the value labels for export
        /// </summary>
        /// <param name="project"></param>
        /// <param name="exportName">The name that the variable is exported as</param>
        /// <returns>An IList of value labels for export</returns>
        public override IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject project, string exportName)
        {
            // Keyed by value, so several categories sharing one value become a single label. For
            // example "A"=1 and "B"=1 give one entry with label "A; B". The output is sorted by
            // value. The keys must all be the same numeric type, or the comparison throws.
            var WorkingDict = new SortedDictionary<ValueType, ExportSymbol.ValueLabel>();
            foreach (var KVP in Categories)
            {
                if (WorkingDict.ContainsKey(KVP.Value))
                {
                    // This edits the stored label in place. That only works if ValueLabel is a
                    // reference type; a struct copy would lose the change.
                    var vl = WorkingDict[KVP.Value];
                    vl.Label += "; " + KVP.Key;
                }
                else
                {
                    WorkingDict[KVP.Value] = new ExportSymbol.ValueLabel { Label = KVP.Key, Value = KVP.Value };
                }
            }
            ExportSymbol.ValueLabel[] RetVal = WorkingDict.Values.ToArray();
            return RetVal;
        }
        
        /// <summary>
        /// Gets an analysis symbol for use with exporting
        /// </summary>
        /// <param name="lighthouseProject"></param>
        /// <param name="strSymbolName">The name of the segment variable we are exporting</param>
        /// <param name="oExportType">An object implementing write analyze file, used for determining how this variable will be written out</param>
        /// <param name="oRecodeMap">A mapping of an exportname to a symbol to export. Also known as a "Smart Variable". This is an optional parameter, and should be left null unless WriteAnalyzeFile is being called with one</param>
        /// <returns>An analysis symbol</returns>
        public override ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strSymbolName, ICreateExportSymbols oExportType, RecodeMap oRecodeMap)
        {
            var RetVal = new ExportSymbol
            {
                Name = strSymbolName
            };
            // The export type comes from the first category's runtime type, not DataType. Empty
            // Categories makes First throw. A type other than long or double leaves ExportType and
            // the widths unset.
            switch (Categories.First().Value.GetType().Name.ToLower())
            {
                case "int64":
                    RetVal.ExportType = ExportFieldType.Numeric;
                    if (oExportType.FixedWidths)
                    {
                        RetVal.Width = 9;
                    }
                    break;
                case "double":
                    RetVal.ExportType = ExportFieldType.Numeric;
                    // The fixed width of 16 leaves room for 15 decimal places plus the decimal
                    // point.
                    RetVal.NumDecimalPlaces = 15;
                    if (oExportType.FixedWidths)
                    {
                        RetVal.Width = 16;
                    }
                    break;
            }
            RetVal.DataTags.Add(strSymbolName);
            return RetVal;
        }

        /// <summary>
        /// Returns the name of the XML element to export
        /// </summary>
        public override string ElementName { get => ClipboardXmlElementName; }

        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", Name),
                new XElement("isweight", IsWeight),
                new XElement("datatype", DataType.FullName),
                new XElement("extendedproperties",
                    from kvp in ExtendedProperties
                    select new XElement("pair", new XElement("key", kvp.Key), new XElement("value", kvp.Value))
                    ),
                new XElement("categories",
                    from kvp in Categories
                    select new XElement("category", new XElement("name", kvp.Key), new XElement("value", kvp.Value))
                    )
                );
        }

        public override void SetElement(XElement xml)
        {
            // XML with another element name or version is ignored, and the current state is kept.
            // A missing version attribute throws.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine() ?? "";
                IsWeight = (bool)xml.Element("isweight");
                // Type.GetType returns null if the name cannot be resolved. Names like
                // System.Double resolve without an assembly qualifier.
                DataType = Type.GetType((string)xml.Element("datatype"));
                ExtendedProperties.Clear();
                foreach (var elt in xml.Elements("extendedproperties").Elements("pair"))
                {
                    var pName = elt.Element("key").ToPCNewLine();
                    var pValue = elt.Element("value").ToPCNewLine();
                    // Values are written with ToString, so their type is lost. Digit-only text
                    // comes back as long, and anything else stays a string.
                    if (long.TryParse(pValue, out var lval))
                    {
                        ExtendedProperties.Add(pName, lval);
                    }
                    else
                    {
                        ExtendedProperties.Add(pName, pValue);
                    }
                }
                Categories.Clear();
                foreach (var elt in xml.Elements("categories").Elements("category"))
                {
                    var catName = elt.Element("name").ToPCNewLine();
                    var catValueStr = elt.Element("value").ToPCNewLine();
                    ValueType catValue;

                    // Perhaps this was exported as a long, and there's no decimal point, so let's check that
                    if (DataType != typeof(double) && long.TryParse(catValueStr, out var lresult))
                    {
                        catValue = lresult;
                    }
                    else //otherwise, we'll treat it as a double
                    {
                        catValue = NumericHelpers.ToDouble(catValueStr, false);
                    }

                    Categories.Add(new KeyValuePair<string, ValueType>(catName, catValue));
                }
            }
        }
    }
}
