/*
 * Keeps a survey's link variables as a list of LinkVariable items, stores them in the project text
 * stream, and turns each into an upload symbol whose callbacks later build export columns from
 * respondent data. LinkVariableList.Load reads a count and creates one LinkVariable per entry, and
 * each item reads its own version header and body, so the list format and the item format are
 * versioned independently. Save writes the list version and the count, then lets each item write
 * itself in its newest, dictionary-based form. For export, each variable's UploadSymbol carries a
 * ToExportSymbols delegate that creates an ExportSymbol whose DataCallback reads and length-checks
 * the respondent's value.
 */
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LinkVariableList : List<LinkVariable>, IDataOwner, IManageExportSymbols, IPersistProjectData
    {
        /// <summary>
        /// Version written by Save and accepted by Load; files with version 1 go through
        /// conversion.
        /// </summary>
        private const int CurrentFileVersion = 2;

        #region Constructors
        public LinkVariableList()
        { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds a new list and fills it with each item's Clone, so changing a variable in the
        /// copy does not change the original item.
        /// </summary>
        public LinkVariableList Clone()
        {
            LinkVariableList oLinkVariableListClone = new LinkVariableList();
            oLinkVariableListClone.AddRange(this.Select(x => x.Clone()));

            return oLinkVariableListClone;
        }
        #endregion Public Methods

        public DataCategory Category { get { return DataCategory.LinkVariable; } }

        /// <summary>
        /// Uses the first variable whose Name equals exportName and returns null when none matches;
        /// with duplicate names, later entries are never consulted.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        => this.Where(x => x.Name == exportName).Select(x => x.GetValueLabels(lighthouseProject, exportName)).FirstOrDefault();

        /// <summary>
        /// Delegates to the first variable with a matching name, or returns null when no name
        /// matches.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName,
            ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        => this.Where(x => x.Name == strExportName).Select(x => x.GetExportSymbol(lighthouseProject, strExportName, oProfile, oRecodeMap)).FirstOrDefault();

        #region Methods
        public IEnumerable<string> FriendlyItems => this.Select(x => x.Name);

        public IEnumerable<string> AllSymbolNames => this.Select(x => x.Name);

        /// <summary>
        /// Builds the whole result eagerly, one symbol per variable in list order, rather than
        /// yielding lazily.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject,
            SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var exportSymbols = new List<UploadSymbol>();
            foreach (var userVariable in this)
            {
                // Cancellation is checked before each variable, so a cancel takes effect between
                // items, and symbols built up to that point are discarded.
                cancellationToken.ThrowIfCancellationRequested();
                // Each report carries 0.0 as its value and differs only in the variable name;
                // progress may be null.
                progress?.Report(
                    new ProgressUpdate(0.0, $"Loading upload symbol {userVariable.Name}"));
                exportSymbols.Add(userVariable.LoadUploadSymbols(lighthouseProject, enumType));
            }

            return exportSymbols;
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            // A version-1 list is read only when the reader agrees to convert it; versions other
            // than 1 and 2 reach the default branch and throw.
            if (fileVersion < CurrentFileVersion && reader.ShouldConvert() == false)
                throw new ProjectConversionCanceledException();

            switch (fileVersion)
            {
                case 1:
                    load_1();
                    break;
                case 2:
                    load_2();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            void load_1()
            {
                // Both readers clear the list first, so loading into a list that already holds
                // items replaces them instead of appending to them.
                Clear();
                var numVariables = reader.ReadLineInt32();
                for (var i = 0; i < numVariables; ++i)
                {
                    // Version-1 lists store an extra integer before each variable; it is read and
                    // discarded to keep the reader aligned with the next variable's version line.
                    reader.ReadLineInt32();
                    var lv = new LinkVariable();
                    lv.Load(reader, projectConversion, dependencies);
                    Add(lv);
                }
            }

            void load_2()
            {
                Clear();
                var numVariables = reader.ReadLineInt32();
                for (var i = 0; i < numVariables; ++i)
                {
                    var lv = new LinkVariable();
                    lv.Load(reader, projectConversion, dependencies);
                    Add(lv);
                }
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Layout: version line, count line, then each variable's own block. load_2 reads back
            // exactly this layout.
            writer.WriteLine(CurrentFileVersion.ToString());
            writer.WriteLine(Count.ToString());
            foreach (var userVar in this)
                userVar.Save(writer, dependencies);
        }
        #endregion
    }

    /// <summary>
    /// A single link variable: a name, a legacy data type and a comment, with its own versioned
    /// persistence and its upload and export symbol building.
    /// </summary>
    public class LinkVariable : IPersistProjectData, IDataOwner
    {
        /// <summary>
        /// Version 3 stores the fields as a settings dictionary; versions 1 and 2 are line-based.
        /// </summary>
        private const int CurrentFileVersion = 3;

        #region Constructors
        /// <summary>
        /// A new variable starts with an Undefined type and empty strings, which are the values
        /// kept when a version-3 file has no settings dictionary.
        /// </summary>
        public LinkVariable()
        {
            DataType = LegacyDataType.Undefined;
            Name = string.Empty;
            Comment = string.Empty;
        }
        #endregion

        public LinkVariable Clone()
        => new LinkVariable {
            DataType = this.DataType,
            Name     = this.Name,
            Comment  = this.Comment
        };

        #region Properties
        public LegacyDataType DataType { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        #endregion

        /// <summary>
        /// Produces a "Data" dictionary holding the name and a type string; Numeric and Integer
        /// both map to "numeric".
        /// </summary>
        public IQstItem GetQstObject()
        {
            var qstObject = new QstItemDictionary("Data", true)
            {
                { "name", new QstString(Name) }
            };
            switch (DataType)
            {
                case LegacyDataType.Text:
                    qstObject.Add("type", new QstString("text"));
                    break;
                case LegacyDataType.Numeric:
                case LegacyDataType.Integer:
                    qstObject.Add("type", new QstString("numeric"));
                    break;
                default:
                    throw new System.NotImplementedException();
            }
            return qstObject;
        }

        /// <summary>
        /// Each typed branch sets an upload type, a verifier and a ToExportSymbols delegate.
        /// ToExportSymbolArgs holds Name, which the delegate reads back as oValues[0] to name the
        /// export column and its data tag.
        /// </summary>
        public UploadSymbol LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType)
        {
            var symbol = new UploadSymbol()
            {
                SymbolUse     = enumType,
                Name          = Name,
                IsGeneratable = true,
                Owner         = this
            };
            switch (DataType)
            {
                case LegacyDataType.Numeric:
                    symbol.UploadType = "double";
                    symbol.ToExportSymbolArgs = new object[] { Name };
                    symbol.Verifier = new EmptyVerifier
                    {
                        FieldType = $"Link Variable {DataType.ToDescription()}"
                    };
                    // Numeric values export as a numeric column with 15 decimal places and a width
                    // of 25.
                    symbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var strSymbolName = (string)oValues[0];
                        var oFlatNumberSymbol = new ExportSymbol()
                        {
                            Name          = strSymbolName,
                            DataCallback = oRespRec => getData(oRespRec, strSymbolName),
                            ExportType   = ExportFieldType.Numeric,
                            NumDecimalPlaces = 15
                        };
                        if (oJob.FixedWidths)
                            oFlatNumberSymbol.Width = 25;
                        else
                            oFlatNumberSymbol.Width = 25;
                        oFlatNumberSymbol.DataTags.Add(strSymbolName);

                        return new[] { oFlatNumberSymbol }.ToList();
                    };
                    break;

                // Integer values export as numeric without decimal places set; the width is 25 for
                // fixed-width jobs and 16 otherwise.
                case LegacyDataType.Integer:
                    symbol.UploadType = "int";
                    symbol.Verifier = new EmptyVerifier
                    {
                        FieldType = $"Link Variable {DataType.ToDescription()}"
                    };
                    symbol.ToExportSymbolArgs = new object[] { Name };
                    symbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var strSymbolName = (string)oValues[0];
                        var oFlatNumberSymbol = new ExportSymbol()
                        {
                            Name = strSymbolName,
                            DataCallback = oRespRec => getData(oRespRec, strSymbolName),
                            ExportType = ExportFieldType.Numeric
                        };
                        if (oJob.FixedWidths)
                            oFlatNumberSymbol.Width = 25;
                        else
                            oFlatNumberSymbol.Width = 16;
                        oFlatNumberSymbol.DataTags.Add(strSymbolName);

                        return new[] { oFlatNumberSymbol }.ToList();
                    };
                    break;

                // Text exports as a string column, and a width of 999 is set only for fixed-width
                // jobs.
                case LegacyDataType.Text:
                    symbol.UploadType = "text";
                    symbol.Verifier = new EmptyVerifier
                    {
                        FieldType = $"Link Variable {DataType.ToDescription()}"
                    };
                    symbol.ToExportSymbolArgs = new object[] { Name };
                    symbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var strSymbolName = (string)oValues[0];
                        var oFlatNumberSymbol = new ExportSymbol()
                        {
                            Name = strSymbolName,
                            DataCallback = oRespRec => getData(oRespRec, strSymbolName),
                            ExportType = ExportFieldType.String
                        };
                        if (oJob.FixedWidths)
                            oFlatNumberSymbol.Width = 999;
                        oFlatNumberSymbol.DataTags.Add(strSymbolName);

                        return new[] { oFlatNumberSymbol }.ToList();
                    };
                    break;
            }

            return symbol;

            // Returns the value as a string plus a flag that is true when the respondent has no
            // value, in which case the string is empty, for example ("", true). DataType is read
            // when the callback runs, not when the symbol is built.
            Tuple<string, bool> getData(RespondentRecord oRespRec, string strSymbolName)
            {
                string strDataValue = "";
                var wasNotAnswered = false;
                if (oRespRec.NotEmpty(strSymbolName))
                {
                    strDataValue = oRespRec[strSymbolName].ToString();
                    // Numeric and integer values longer than 25 characters stop the export; a
                    // 26-character numeric string throws, while a text value of any length passes.
                    if ((DataType == LegacyDataType.Integer || DataType == LegacyDataType.Numeric) && strDataValue.Length > 25)
                    {
                        var strErrorMessage = "An invalid link variable value was encountered in the data.  The value is too long.";
                        strErrorMessage += "\n\n";
                        // The respondent is identified by sys_SequentialRespNum if that column
                        // exists, otherwise by sys_RespNum, otherwise by the first column's name
                        // and value.
                        if (lighthouseProject.DataManager.Schema.Columns.Contains("sys_SequentialRespNum"))
                            strErrorMessage += $"Sequential Respondent Number:  {oRespRec["sys_SequentialRespNum"]}";
                        else if (lighthouseProject.DataManager.Schema.Columns.Contains("sys_RespNum"))
                            strErrorMessage += $"Internal Respondent Number:  {oRespRec["sys_RespNum"]}";
                        else
                            strErrorMessage += $"{lighthouseProject.DataManager.Schema.Columns[0].ColumnName}:  {oRespRec.GetString(0)}";
                        strErrorMessage += $"\nLink Variable Name:  {strSymbolName}\nLink Variable Value:  {strDataValue}";

                        throw new Exception(strErrorMessage);
                    }
                }
                else
                    wasNotAnswered = true;

                return Tuple.Create(strDataValue, wasNotAnswered);
            }
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();
            // Older item versions need the reader's consent to convert; a version above 3 or below
            // 1 reaches the default branch and throws.
            if (fileVersion < CurrentFileVersion && reader.ShouldConvert() == false)
                throw new ProjectConversionCanceledException();

            switch (fileVersion)
            {
                case 1:
                    load_1();
                    break;
                case 2:
                    load_2();
                    break;
                case 3:
                    load_3();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
            // The type codes differ by version: in version 1, code 1 is Text and 2 is Numeric,
            // while in version 2, code 2 is Text, 3 is Numeric and 4 is Integer. A stored 2
            // therefore reads as Numeric in a version-1 file but as Text in a version-2 file.
            void load_1()
            {
                Name = reader.ReadLine();
                var iDataType = reader.ReadLineInt32();
                switch (iDataType)
                {
                    case 1:
                        DataType = LegacyDataType.Text;
                        break;
                    case 2:
                        DataType = LegacyDataType.Numeric;
                        break;
                    default:
                        throw new NotImplementedException("Invalid variable type");
                }
                Comment = reader.ReadLine();
            }

            void load_2()
            {
                Name = reader.ReadLine();
                var iDataType = reader.ReadLineInt32();
                switch (iDataType)
                {
                    case 2:
                        DataType = LegacyDataType.Text;
                        break;
                    case 3:
                        DataType = LegacyDataType.Numeric;
                        break;
                    case 4:
                        DataType = LegacyDataType.Integer;
                        break;
                    default:
                        throw new NotImplementedException("Invalid variable type");
                }
                Comment = reader.ReadLine();
            }

            void load_3()
            {
                // Use the dictionary reader's extention object to read the settings dict
                var dict = reader.ReadSettingsDictionary();
                // When no dictionary is read, every field keeps its current value.
                if (dict != null)
                {
                    // The constant patterns compare exactly, so only the upper-case strings match
                    // them; the enum names that Save writes, such as "Text", fall to FromString. A
                    // missing DataType key defaults to Text's name.
                    DataType = dict.GetValueAsType("DataType", LegacyDataType.Text.ToString()) switch
                    {
                        "TEXT"       => LegacyDataType.Text,   
                        "NUMERIC"    => LegacyDataType.Numeric,
                        "INTEGER"    => LegacyDataType.Integer,
                        var dataType => dataType.FromString<LegacyDataType>()
                    };
                    Name    = dict.GetValueAsType("Name",    string.Empty); 
                    Comment = dict.GetValueAsType("Comment", string.Empty);
                }
            }
        }

        /// <summary>
        /// Always writes version 3: a version line followed by a settings dictionary of DataType,
        /// Name and Comment, with a null Name or Comment written as an empty string so load_3 reads
        /// strings back.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            // Create and populate a dictionary object to be written to file
            var saveDict = new Dictionary<string, string> { ["DataType"] = DataType.ToString(),
                                                            ["Name"]     = Name    ?? string.Empty,
                                                            ["Comment"]  = Comment ?? string.Empty};

            // Then use the dictionary writer's extension method
            writer.WriteSettingsDictionary(saveDict);
        }

        public DataCategory Category { get { return DataCategory.LinkVariable; } }

        /// <summary>
        /// A single variable supplies no value labels.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        => null;

        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName,
            ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        => throw new NotImplementedException();
    }
}
