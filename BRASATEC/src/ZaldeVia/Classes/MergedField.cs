/*
 * Holds one merged field's type, name and comment, and turns it into the forms other parts of the
 * project use: a Qst dictionary, an upload symbol whose delegate builds export symbols, and a
 * versioned text block for the project file. Save always writes the version 3 settings-dictionary
 * layout. Load also reads the older line-based versions 1 and 2, but only when the reader agrees
 * to convert them. Export symbols made for a field fetch each respondent's value through dff at
 * export time, keyed by the symbol name.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using QstItemDictionary = BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemDictionary;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// A field stays Undefined until Load or a caller sets DataType. Undefined makes GetQstObject throw
/// and leaves the upload symbol without an upload type, verifier or export delegate.
/// </summary>
public class MergedField : IPersistProjectData, IDataOwner
{
    #region File Persistence Data

    /// <summary>
    /// Version written by Save; Load treats any lower version as needing conversion and rejects
    /// versions it has no case for.
    /// </summary>
    private const int CurrentFileVersion = 3;

    #endregion

    #region Constructors and destructors

    //Default Constructor
    public MergedField()
    {
        // These defaults give an Undefined type and empty strings, which a version 3 Load keeps
        // when the settings dictionary comes back null.
        DataType = LegacyDataType.Undefined;
        Name = string.Empty;
        Comment = string.Empty;
    }

    #endregion

    #region Public Instance Methods

    /// <summary>
    /// Copies the three properties into a new instance; strings are immutable, so editing the copy
    /// leaves the original unchanged.
    /// </summary>
    public MergedField Clone()
    {
        var outputField = new MergedField
        {
            DataType = DataType,
            Name = Name,
            Comment = Comment
        };

        return outputField;
    }

    #region Public Properties

    public LegacyDataType DataType { get; set; }

    public string Name { get; set; }

    public string Comment { get; set; }

    #endregion

    #region CALVAVEL CONVERSION

    /// <summary>
    /// Builds a Qst dictionary named Data with name and type entries. For example, an Integer field
    /// called Age yields name Age and type numeric, because Numeric and Integer share the numeric
    /// type; Undefined throws NotSupportedException.
    /// </summary>
    public IQstItem GetQstObject()
    {
        var d = new QstItemDictionary("Data")
        {
            {"name", new QstString(Name)}
        };

        string type;
        switch (DataType)
        {
            case LegacyDataType.Text:
                type = "text";
                break;
            case LegacyDataType.Numeric:
            case LegacyDataType.Integer:
                type = "numeric";
                break;
            default:
                throw new NotSupportedException();
        }
        d.Add("type", new QstString(type));

        return d;
    }

    #endregion

    /// <summary>
    /// Creates the upload symbol for this field in the given usage context, setting its upload
    /// type, verifier and a delegate that produces one export symbol. Only Text, Numeric and
    /// Integer get these; any other DataType returns a symbol with just SymbolUse, Name and Owner
    /// set.
    /// </summary>
    public UploadSymbol LoadUploadSymbols(SymbolUsageContext enumType)
    {
        //i've got to load the owner, and the uploadType, and make new verifiers for the proper business logic
        UploadSymbol output = new UploadSymbol()
        {
            SymbolUse = enumType,
            Name = Name,
            Owner = this
        };

        switch (DataType)
        {
            case LegacyDataType.Numeric:
                output.UploadType = "double";
                // The delegate reads the symbol name from these arguments when it runs, not from
                // the Name property, so the exported name is whatever sits in
                // ToExportSymbolArgs[0].
                output.ToExportSymbolArgs = new object[] { Name };
                output.Verifier = new EmptyVerifier() { FieldType = "Merged Field " + DataType.ToDescription() };
                output.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    string strSymbolName = (string)oValues[0];

                    // Values are looked up in each respondent record by the symbol name through
                    // dff, and the same name is added to DataTags. Numeric values export with 15
                    // decimal places and a width of 25, whether or not the job uses fixed widths.
                    ExportSymbol oNewSym = new ExportSymbol
                    {
                        Name = strSymbolName,
                        DataCallback = oRespRec => dff(oRespRec, strSymbolName),
                        ExportType = ExportFieldType.Numeric,
                        NumDecimalPlaces = 15
                    };
                    if (oJob.FixedWidths)
                        oNewSym.Width = 25;
                    else
                        oNewSym.Width = 25;
                    oNewSym.DataTags.Add(strSymbolName);

                    return new List<ExportSymbol>() { oNewSym };
                };
                break;
            case LegacyDataType.Integer:
                output.UploadType = "int";
                output.Verifier = new EmptyVerifier() { FieldType = "Merged Field " + DataType.ToDescription() };
                output.ToExportSymbolArgs = new object[] { Name };
                output.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    string strSymbolName = (string)oValues[0];
                    ExportSymbol oNewSym = new ExportSymbol
                    {
                        Name = strSymbolName,
                        DataCallback = oRespRec => dff(oRespRec, strSymbolName),
                        ExportType = ExportFieldType.Numeric
                    };
                    // Integers take width 25 in fixed-width jobs and 16 otherwise, and no decimal
                    // places are set here.
                    if (oJob.FixedWidths)
                        oNewSym.Width = 25;
                    else
                        oNewSym.Width = 16;
                    oNewSym.DataTags.Add(strSymbolName);

                    return new List<ExportSymbol>() { oNewSym };
                };
                break;
            case LegacyDataType.Text:
                output.UploadType = "text";
                output.Verifier = new EmptyVerifier() { FieldType = "Merged Field " + DataType.ToDescription() };
                output.ToExportSymbolArgs = new object[] { Name };
                output.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    string strSymbolName = (string)oValues[0];

                    ExportSymbol oNewSym = new ExportSymbol
                    {
                        Name = strSymbolName,
                        DataCallback = oRespRec => dff(oRespRec, strSymbolName),
                        ExportType = ExportFieldType.String
                    };
                    // Text gets width 255 only in fixed-width jobs; otherwise the width keeps
                    // whatever value ExportSymbol starts with.
                    if (oJob.FixedWidths)
                        oNewSym.Width = 255;
                    oNewSym.DataTags.Add(strSymbolName);

                    return new List<ExportSymbol>() { oNewSym };
                };
                break;
        }

        return output;
    }

    #endregion

    #region Private Helper Methods

    /// <summary>
    /// Returns the record's value for the symbol as a string together with a flag. When the record
    /// reports the symbol empty, the value is an empty string and the flag is true; for example, a
    /// respondent with no Age value gives ("", true).
    /// </summary>
    internal static Tuple<string, bool> dff(RespondentRecord oRespRec, string strSymbolName)
    {
        string strValue = "";
        bool outOfRangeIndex = false;
        if (oRespRec.NotEmpty(strSymbolName))
            strValue = oRespRec[strSymbolName].ToString();
        else outOfRangeIndex = true;
        return Tuple.Create(strValue, outOfRangeIndex);
    }

    #endregion

    #region Implementations

    #region IPersistProjectData

    public global::LighthouseStudio.Core.Abstractions.DataCategory Category => global::LighthouseStudio.Core.Abstractions.DataCategory.MergedField;

    /// <summary>
    /// Reads one field block, starting with its version line. A version with no matching case
    /// throws InvalidFileVersionException, carrying the reader's current line.
    /// </summary>
    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        int fileVersion = reader.ReadLineInt32();

        // This check runs before the version is validated, so an unknown low version such as 0
        // still consults ShouldConvert first and throws ProjectConversionCanceledException if
        // conversion is refused.
        if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }

        switch (fileVersion)
        {
            case 3:
                {
                    Action action = delegate
                    {
                        IDictionary<string, string> dictionary = reader.ReadSettingsDictionary();
                        if (dictionary != null)
                        {
                            // Upper-case type names map directly. Any other text, including the
                            // Text default and the names Save writes through ToString such as
                            // Numeric, goes to FromString.
                            LegacyDataType legacyDataType = DictionaryExtensions.GetValueAsType(dictionary, "DataType", LegacyDataType.Text.ToString()) switch
                            {
                                "TEXT" => LegacyDataType.Text,
                                "NUMERIC" => LegacyDataType.Numeric,
                                "INTEGER" => LegacyDataType.Integer,
                                var dataTypeString => EnumerationExtensions.FromString<LegacyDataType>(dataTypeString),
                            };
                            DataType = legacyDataType;
                            Name = dictionary.GetValueAsType("Name", string.Empty);
                            Comment = dictionary.GetValueAsType("Comment", string.Empty);
                        }
                    };
                    action();
                    break;
                }
            case 2:
                {
                    Action action = delegate
                    {
                        // Version 2 stores name, a type code and comment on three lines in that
                        // order. Codes 2, 3 and 4 map to Text, Numeric and Integer, and any other
                        // code throws.
                        Name = reader.ReadLine();
                        LegacyDataType legacyDataType = reader.ReadLineInt32() switch
                        {
                            2 => LegacyDataType.Text,
                            3 => LegacyDataType.Numeric,
                            4 => LegacyDataType.Integer,
                            _ => throw new NotSupportedException("Invalid variable type"),
                        };
                        DataType = legacyDataType;
                        Comment = reader.ReadLine();
                    };
                    action();
                    break;
                }
            case 1:
                {
                    Action action = delegate
                    {
                        // Version 1 uses the same three-line layout, but with codes 1 and 2 for
                        // Text and Numeric and no Integer code.
                        Name = reader.ReadLine();
                        LegacyDataType legacyDataType = reader.ReadLineInt32() switch
                        {
                            1 => LegacyDataType.Text,
                            2 => LegacyDataType.Numeric,
                            _ => throw new NotSupportedException("Invalid variable type"),
                        };
                        DataType = legacyDataType;
                        Comment = reader.ReadLine();
                    };
                    action();
                    break;
                }
            default:
                throw new InvalidFileVersionException(reader.Line);
        }
    }

    /// <summary>
    /// Writes the version line, then a settings dictionary holding DataType as its enum name and a
    /// null Name or Comment as an empty string. The version 3 branch of Load reads this back.
    /// </summary>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        writer.WriteLine(CurrentFileVersion);

        var data = new Dictionary<string, string>()
        {
            ["DataType"] = DataType.ToString(),
            ["Name"] = Name ?? string.Empty,
            ["Comment"] = Comment ?? string.Empty
        };

        writer.WriteSettingsDictionary(data);
    }

    #endregion

    /// <summary>
    /// Always returns null; MergedFieldList.GetValueLabels passes this result through.
    /// </summary>
    public IList<ExportSymbol.ValueLabel> GetValueLabels(Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, string exportName)
    {
        return null;
    }

    /// <summary>
    /// Throws NotSupportedException on every call, including calls forwarded by
    /// MergedFieldList.GetExportSymbol; this class builds its export symbols through the delegate
    /// set in LoadUploadSymbols.
    /// </summary>
    public ExportSymbol GetExportSymbol(Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
    {
        throw new NotSupportedException();
    }

    #endregion
}
