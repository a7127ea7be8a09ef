/*
 * Holds the project's respondent identifier settings and turns them into survey-script objects and
 * upload and export symbols. It also keeps the identifier records themselves in a string DataTable
 * and writes them to CSV files. RespondentIdentifier describes one identifier field and reads and
 * writes its own versioned block. RespondentIdentifierList reads and writes a count followed by
 * one such block per item, and forwards lookups and upload-symbol creation to its items.
 * RespondentIdentifierDataManager is independent of both. It keeps a "Max Respondents" column last
 * in the table, and a dirty flag decides whether WriteToFile does anything. A server file starts
 * with a content hash, which lets changed data be spotted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Defines one identifier field: its data type, name, display label, masking, case sensitivity
    /// and a free-text comment.
    /// </summary>
    public class RespondentIdentifier
        : IPersistProjectData,
            IDataOwner
    {
        #region IPersistProjectData

        public DataCategory Category => DataCategory.RespondentIdentifier;

        /// <summary>
        /// Save always writes version 3. Load accepts versions 1 to 3, but it reads an older one
        /// only when the reader agrees to convert it.
        /// </summary>
        private const int CurrentFileVersion = 3;

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The version number must come first, because it selects the layout of every line that
            // follows it in this block.
            var iFileVersion = reader.ReadLineInt32();
            // If an older version is refused, loading stops here with
            // ProjectConversionCanceledException, before any field has been read or changed.
            if (iFileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
            // Each known version maps to a lambda, and the lambda runs only at the deserializer()
            // call below. An unknown version throws InvalidFileVersionException, with reader.Line,
            // while the switch itself is being evaluated.
            Action deserializer = iFileVersion switch
            {
                3 => () =>
                {
                    // If no dictionary comes back, every property keeps the value it had, which
                    // after the constructor means Text, empty strings, false flags and a null
                    // Comment.
                    var settingsDictionary = reader.ReadSettingsDictionary();
                    if (settingsDictionary != null)
                    {
                        // Upper-case TEXT, NUMERIC and INTEGER are mapped directly. Any other
                        // string, including the enum names that Save writes through
                        // DataType.ToString(), goes through FromString<LegacyDataType>. A missing
                        // key falls back to the name of Text.
                        DataType = settingsDictionary.GetValueAsType("DataType", LegacyDataType.Text.ToString()) switch
                        {
                            "TEXT" => LegacyDataType.Text,
                            "NUMERIC" => LegacyDataType.Numeric,
                            "INTEGER" => LegacyDataType.Integer,
                            var val => val.FromString<LegacyDataType>()
                        };
                        Name = settingsDictionary.GetValueAsType("Name", string.Empty);
                        DisplayLabel = settingsDictionary.GetValueAsType("DisplayLabel", string.Empty);
                        // Save writes these flags with invariant-culture bool strings, so they
                        // round-trip as "True" or "False".
                        IsMasked = settingsDictionary.GetValueAsType("IsMasked", false);
                        IsCaseSensitive = settingsDictionary.GetValueAsType("IsCaseSensitive", false);
                        // Only the version 3 dictionary carries Comment; versions 1 and 2 never
                        // set it.
                        Comment = settingsDictionary.GetValueAsType("Comment", string.Empty);
                    }
                },
                2 => () =>
                {
                    // In version 2 the order is fixed: name, type code, label text block,
                    // case-sensitive flag and then masked flag. Reading them in any other order
                    // would shift every later field.
                    Name = reader.ReadLine();
                    var type = reader.ReadLineInt32();
                    // In version 2, codes 2, 3 and 4 stand for Text, Numeric and Integer. Any
                    // other code throws and leaves the object partly filled, with Name already
                    // set.
                    DataType = type switch
                    {
                        2 => LegacyDataType.Text,
                        3 => LegacyDataType.Numeric,
                        4 => LegacyDataType.Integer,
                        _ => throw new NotImplementedException("Invalid variable type")
                    };
                    DisplayLabel = reader.ReadTextBlock();
                    IsCaseSensitive = reader.ReadLineBoolean();
                    IsMasked = reader.ReadLineBoolean();
                },
                1 => () =>
                {
                    Name = reader.ReadLine();
                    var type = reader.ReadLineInt32();
                    // In version 1 the codes are shifted: 1 is Text and 2 is Numeric, with no
                    // Integer. So the same code 2 gives Numeric here but Text in version 2.
                    DataType = type switch
                    {
                        1 => LegacyDataType.Text,
                        2 => LegacyDataType.Numeric,
                        _ => throw new NotImplementedException("Invalid variable type")
                    };
                    DisplayLabel = reader.ReadTextBlock();
                    IsCaseSensitive = reader.ReadLineBoolean();
                    IsMasked = reader.ReadLineBoolean();
                },
                _ => throw new InvalidFileVersionException(reader.Line)
            };
            deserializer();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Null strings are written as empty strings. An identifier saved with a null Comment
            // therefore loads back with an empty Comment.
            writer.WriteLine(CurrentFileVersion);
            var settingsDictionary = new Dictionary<string, string>
            {
                ["DataType"] = DataType.ToString(), ["Name"] = Name ?? string.Empty, ["DisplayLabel"] = DisplayLabel ?? string.Empty,
                ["IsMasked"] = IsMasked.ToString(System.Globalization.CultureInfo.InvariantCulture),
                ["IsCaseSensitive"] = IsCaseSensitive.ToString(System.Globalization.CultureInfo.InvariantCulture), ["Comment"] = Comment ?? string.Empty
            };
            writer.WriteSettingsDictionary(settingsDictionary);
        }

        #endregion

        /// <summary>
        /// Comment is not set here, so a new instance has a null Comment until Load or a caller
        /// sets it.
        /// </summary>
        public RespondentIdentifier()
        {
            DataType = LegacyDataType.Text;
            Name = string.Empty;
            DisplayLabel = string.Empty;
            IsMasked = false;
            IsCaseSensitive = false;
        }

        /// <summary>
        /// The new instance gets DataType, Name, DisplayLabel, IsMasked and IsCaseSensitive from
        /// this one.
        /// </summary>
        public RespondentIdentifier Clone()
        {
            return new RespondentIdentifier
            {
                DataType = DataType,
                Name = Name,
                DisplayLabel = DisplayLabel,
                IsMasked = IsMasked,
                IsCaseSensitive = IsCaseSensitive
            };
        }

        #region Public Properties

        public LegacyDataType DataType
        {
            get;
            set;
        }

        public string Name { get; set; }

        public string DisplayLabel
        {
            get;
            set;
        }

        public bool IsMasked
        {
            get;
            set;
        }

        public bool IsCaseSensitive
        {
            get;
            set;
        }

        public string Comment { get; set; }

        #endregion

        /// <summary>
        /// Builds a "Password" item dictionary. "name" and "type" are always present. Integer and
        /// Numeric both become "numeric", and any other DataType throws NotSupportedException.
        /// "label" is added only for a label that is not blank, and "masked" and "case_sensitive"
        /// are added, as the integer 1, only when their flag is true.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var pwDictionary = new QstItemDictionary("Password", true);

            pwDictionary.Add("name", new QstString(Name));
            var type = DataType switch
            {
                LegacyDataType.Text => "text",
                LegacyDataType.Numeric => "numeric",
                LegacyDataType.Integer => "numeric",
                _ => throw new NotSupportedException()
            };
            pwDictionary.Add("type", new QstString(type));

            if (!string.IsNullOrWhiteSpace(DisplayLabel))
            {
                //  Legacy node label is stored in single brackets, so rather than convert option.DisplayLabel to normalized string (double brackets),
                //  let's just convert it back into single brackets, which it already is.
                pwDictionary.Add("label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(DisplayLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));

            }

            // A false flag adds no key at all rather than a 0 value, so the consumer has to treat
            // a missing key as off.
            if (IsMasked)
            {
                pwDictionary.Add("masked", new QstInteger(1));
            }

            if (IsCaseSensitive)
            {
                pwDictionary.Add("case_sensitive", new QstInteger(1));
            }
            return pwDictionary;
        }

        /// <summary>
        /// Builds one UploadSymbol owned by this identifier. DataType picks the upload type:
        /// "double" for Numeric, "int" for Integer and "text" for Text. The verifier and the export
        /// factory are set only in those three cases.
        /// </summary>
        public UploadSymbol LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, SurveyAccessManager surveyAccessManager)
        {
            var uloadSymbol = new UploadSymbol
            {
                SymbolUse = enumType,
                Name = Name,
                Owner = this,
                IsGeneratable = true
            };

            switch (DataType)
            {
                case LegacyDataType.Numeric:
                    {
                        uloadSymbol.UploadType = "double";
                        // The verifier's field type joins "Password " with the enum description,
                        // for example "Password " plus the description of Numeric.
                        uloadSymbol.Verifier = new EmptyVerifier { FieldType = $"Password {DataType.ToDescription()}" };
                        // The factory is a closure over this instance, so Name and DisplayLabel
                        // are read when an export runs, not when the symbol was built. A rename
                        // made in between shows up in the export.
                        uloadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var exportSymbol = new ExportSymbol
                            {
                                Name = Name,
                                ExportType = ExportFieldType.Numeric,
                                NumDecimalPlaces = 15
                            };

                            if (oJob.FixedWidths)
                                exportSymbol.Width = 25;
                            // Whether HTML is removed from the label depends on the export job's
                            // StripHtmlFromLabels setting, checked each time an export runs.
                            exportSymbol.VariableLabel = oJob.StripHtmlFromLabels ? DisplayLabel.StripHtml() : DisplayLabel;
                            // Respondent values are not copied into the symbol. Each record is
                            // fetched later through the survey access manager, by this
                            // identifier's Name.
                            exportSymbol.DataCallback = respRecord => surveyAccessManager.GetSymbolData(lighthouseProject, respRecord, Name);

                            exportSymbol.DataTags.Add(Name);
                            // Each identifier always gives exactly one export column, returned as
                            // a one-element list.
                            return new[] { exportSymbol }.ToList();
                        };

                        break;
                    }
                case LegacyDataType.Integer:
                    {
                        uloadSymbol.UploadType = "int";
                        uloadSymbol.Verifier = new EmptyVerifier { FieldType = $"Password {DataType.ToDescription()}" };
                        uloadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var exportSymbol = new ExportSymbol
                            {
                                Name = Name,
                                ExportType = ExportFieldType.Numeric
                            };

                            // Unlike Numeric and Text, Integer always gets a width: 25 for
                            // fixed-width jobs and 16 otherwise.
                            if (oJob.FixedWidths)
                                exportSymbol.Width = 25;
                            else
                                exportSymbol.Width = 16;
                            exportSymbol.VariableLabel = oJob.StripHtmlFromLabels ? DisplayLabel.StripHtml() : DisplayLabel;
                            exportSymbol.DataCallback = respRecord => surveyAccessManager.GetSymbolData(lighthouseProject, respRecord, Name);

                            exportSymbol.DataTags.Add(Name);
                            return new[] { exportSymbol }.ToList();
                        };

                        break;
                    }
                case LegacyDataType.Text:
                    {
                        uloadSymbol.UploadType = "text";
                        uloadSymbol.Verifier = new EmptyVerifier { FieldType = $"Password {DataType.ToDescription()}" };
                        uloadSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var exportSymbol = new ExportSymbol
                            {
                                Name = Name,
                                ExportType = ExportFieldType.String
                            };
                            // Text columns get a fixed width of 255 only in fixed-width jobs.
                            if (oJob.FixedWidths)
                                exportSymbol.Width = 255;
                            exportSymbol.VariableLabel = oJob.StripHtmlFromLabels ? DisplayLabel.StripHtml() : DisplayLabel;
                            exportSymbol.DataCallback = respRecord => surveyAccessManager.GetSymbolData(lighthouseProject, respRecord, Name);

                            exportSymbol.DataTags.Add(Name);
                            return new[] { exportSymbol }.ToList();
                        };

                        break;
                    }
            }

            return uloadSymbol;
        }

        /// <summary>
        /// An identifier has no value labels, so callers get null rather than an empty list.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            return null;
        }

        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Keeps identifier records as rows of string cells, one column per identifier field plus "Max
    /// Respondents". The _isDirty flag records changes not yet written by WriteToFile.
    /// </summary>
    public class RespondentIdentifierDataManager
    {
        private readonly DataTable _dataTable;
        private bool _isDirty;
        /// <summary>
        /// "Max Respondents" is the header in the table and in the local file. Only the server file
        /// uses max_respondents, swapped in by WriteHeader.
        /// </summary>
        public const string MaxRespondentsColumnName = "Max Respondents";
        private const string ServerMaxRespondentsColumnName = "max_respondents";
        private static readonly CultureInfo _cultureInfo = CultureInfo.InvariantCulture;

        #region Constructors

        public RespondentIdentifierDataManager()
        {
            // The column is added at construction, so a new manager already has exactly one column
            // and RecordCount is 0.
            _dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            AddColumn(MaxRespondentsColumnName);
        }

        #endregion

        #region IDataManagable

        public IEnumerable<string> ColumnNames {
            get
            {
                // Max Respondents is left out here, so callers see only the identifier field
                // columns, in table order.
                return _dataTable?.Columns.Cast<DataColumn>()
                    .Where(c => c.ColumnName != MaxRespondentsColumnName)
                    .Select(c => c.ColumnName);
            }
        }

        public int RecordCount => _dataTable?.Rows.Count ?? 0;

        public int TotalMaxResps
        {
            get
            {
                // Every row must hold an integer string in Max Respondents, or the cast or the
                // parse throws. For example, rows "10" and "25" give 35, and an empty table gives
                // 0.
                return _dataTable?.AsEnumerable().Select(r => int.Parse((string)r[MaxRespondentsColumnName])).Sum() ?? 0;
            }
        }
        #endregion

        #region New methods

        /// <summary>
        /// A name that already exists is ignored and does not mark the table dirty. After a real
        /// add, Max Respondents is moved back to the last position. For example, adding "ID" to
        /// [Max Respondents] gives [ID, Max Respondents].
        /// </summary>
        public void AddColumn(string columnName)
        {
            if (_dataTable.Columns.Contains(columnName))
            {
                return;
            }

            _isDirty = true;
            _dataTable.Columns.Add(columnName);
            if (_dataTable.Columns.IndexOf(MaxRespondentsColumnName) != -1) _dataTable.Columns[MaxRespondentsColumnName].SetOrdinal(_dataTable.Columns.Count - 1);
        }

        /// <summary>
        /// Only keys that match existing column names are copied. Extra keys are ignored, and
        /// columns with no key stay DBNull.
        /// </summary>
        public void AddRecord(Dictionary<string, string> record)
        {
            var newRow = _dataTable.NewRow();
            foreach (DataColumn dataColumn in _dataTable.Columns)
            {
                if (record.ContainsKey(dataColumn.ColumnName))
                {
                    newRow[dataColumn] = record[dataColumn.ColumnName];
                }
            }
            _dataTable.Rows.Add(newRow);
            _isDirty = true;
        }

        public void ClearRows()
        {
            // Clear removes rows but keeps every column, Max Respondents included.
            _dataTable.Clear();
            _isDirty = true;
        }

        public bool ColumnHasData(string columnName)
        {
            // DBNull cells turn into empty strings through ToString, so null and empty both count
            // as no data. A column name that does not exist throws from the row indexer.
            return _dataTable.AsEnumerable().Count(r => !string.IsNullOrEmpty(r[columnName].ToString())) > 0;
        }

        public string GetHash()
        {
            //  If this contains at least one row of data, we measure changes in the data to determine whether or not we need to update it on the server.
            //  Otherwise, we just set it to a value of 0, and the server-based module will create a default identifier with max resps specified in the LHPROJ file.
            if (_dataTable.Columns.Count > 0 && _dataTable.Rows.Count > 0)
            {
                // The CSV is written to a temporary file first, so the hash is taken over exactly
                // the bytes a local write would produce. That includes the local "Max Respondents"
                // header, so renaming or reordering columns changes the hash.
                var tempFileName = Path.GetTempFileName();

                using (var csvWriter = new CsvFileWriter(tempFileName, new UTF8Encoding(false), null))
                {
                    WriteHeader(csvWriter, false);
                    WriteData(csvWriter, CancellationToken.None);
                    // The writer is closed before hashing so its buffered output is in the file
                    // when SHA256HashFileContents reads it.
                    csvWriter.Close();
                }
                return EncryptionHelpers.SHA256HashFileContents(tempFileName);
            }
            return "0";
        }
        /// <summary>
        /// Returns true if any duplicate respondent identifiers exist.
        /// </summary>
        /// <param name="fieldNames">List of fields to include as identifiers in list of respondent identifiers</param>
        /// <returns></returns>
        public bool DuplicatesExist(IEnumerable<string> fieldNames)
        {
            //  Don't allow duplicates to exist if no fields are specified
            if (fieldNames.Count() == 0)
            {
                // With no fields there is nothing to compare, so every record counts as unique.
                return false;
            }

            //  Transform data table into collection of strings--each string being the aggregate values of each of the columns specified in identifiersMap
            var structureList = _dataTable.AsEnumerable().Select(r =>
           {
               //  Aggregate all strings from all columnNames into a single string.
               var currentRowString = fieldNames.Aggregate("", (currentRowString, fieldName) =>
               {
                   // Each value is lower-cased and put after a space, so the comparison ignores
                   // case. For example, with fields [A, B], the rows ("x", "Y") and ("X", "y")
                   // both become " x y" and count as a duplicate.
                   return currentRowString + " " + r[fieldName].ToString().ToLowerInvariant();
               });
               return currentRowString;
           });

            //  Return whether or not all of the distinct items in structureList is the same count as the number of rows in the data table--which will indicate no duplicates.
            return structureList.Distinct().Count() != _dataTable.Rows.Count;
        }

        public Dictionary<string, string> GetRecord(int index)
        {
            // An index outside 0 to RecordCount - 1 throws from the Rows indexer.
            var row = _dataTable.Rows[index];
            var dictionary = new Dictionary<string, string>();
            foreach (DataColumn column in _dataTable.Columns)
            {
                // The dictionary includes Max Respondents. A DBNull cell is not a string, so it
                // comes out as null.
                dictionary[column.ColumnName] = row[column] as string;
            }
            return dictionary;
        }

        public void RemoveColumns(params string[] columnNames)
        {
            foreach (var columnName in columnNames)
            {
                // Removing a name that is not a column throws, and names earlier in the array stay
                // removed.
                _dataTable.Columns.Remove(columnName);
            }

            //  If there is only one column left, and it's named "Max Respondents", then clear the rows (known limitation of winform datatables)
            if (_dataTable.Columns.Count == 1 && _dataTable.Columns[0].ColumnName == MaxRespondentsColumnName)
            {
                _dataTable.Clear();
            }
            // The table is marked dirty even when the rows were cleared only as a side effect.
            _isDirty = true;
        }

        public void RenameColumn(string oldName, string newName)
        {
            // oldName must exist, or the indexer returns null and the assignment throws. A newName
            // already in use throws too.
            _dataTable.Columns[oldName].ColumnName = newName;
            _isDirty = true;
        }

        public void ReadFromFile(string fileName, CancellationToken cancellationToken)
        {
            // BeginLoadData pauses notifications and constraint checks while many rows are added.
            // It is paired with EndLoadData below.
            _dataTable.BeginLoadData();
            // Reset drops all columns and rows; Max Respondents is added back below even when the
            // file is missing.
            _dataTable.Reset();

            if (File.Exists(fileName))
            {
                using (var csvReader = new CsvFileReader(fileName, true, cultureInfo: null))
                {
                    // File columns are added in header order through AddColumn. Each new one
                    // pushes Max Respondents back to the end, and repeated header names are
                    // dropped.
                    foreach (var col in csvReader.ColumnLabels)
                    {
                        AddColumn(col);
                    }

                    //  Add this column always
                    AddColumn(MaxRespondentsColumnName);

                    string[] row;
                    // Rows are added by position, so each field lands in the table's column order,
                    // with Max Respondents last. This lines up with the file only when its Max
                    // Respondents column is the final one or is missing. A record with more fields
                    // than the table has columns throws.
                    while ((row = csvReader.ReadRecord()) != null)
                    {
                        // Cancelling stops the load between rows and leaves the table partly
                        // filled, still inside BeginLoadData.
                        cancellationToken.ThrowIfCancellationRequested();
                        _dataTable.Rows.Add(row);
                    }
                }
            }
            // When the file is missing, Reset has removed every column, so this line puts Max
            // Respondents back. When the file was read it does nothing.
            AddColumn(MaxRespondentsColumnName);
            _dataTable.EndLoadData();
            // Freshly loaded data is treated as saved, so WriteToFile skips writing until
            // something changes it.
            _dataTable.AcceptChanges();
            _isDirty = false;
        }

        public void WriteToFile(string fileName)
        {
            if (_isDirty)
            {
                // The dirty flag is cleared only after the write succeeds, so if the write throws,
                // the change is written again on the next call.
                _dataTable.AcceptChanges();

                using (var csvWriter = new CsvFileWriter(fileName, new UTF8Encoding(false), null))
                {
                    // With columns but no rows, only the header is written. With no columns, the
                    // file is left empty.
                    if (_dataTable.Columns.Count > 0)
                    {
                        WriteHeader(csvWriter, false);

                        if (_dataTable.Rows.Count > 0)
                        {
                            WriteData(csvWriter, CancellationToken.None);
                        }
                    }
                }
                // Clearing the flag here makes later calls do nothing until a change marks the
                // table dirty again.
                _isDirty = false;
            }
        }

        /// <summary>
        /// With no rows, nothing is written and any existing server file is left as it was. That
        /// lets the server fall back to the behaviour explained in GetHash.
        /// </summary>
        public void WriteToServerFile(string identifiersFileName, CancellationToken cancellationToken)
        {
            if (_dataTable.Rows.Count > 0)
            {
                var myIdentifierFile = new FileInfo(identifiersFileName);
                // A read-only target is rejected before anything is opened for writing.
                if (myIdentifierFile.Exists && myIdentifierFile.IsReadOnly)
                {
                    throw new Exception(identifiersFileName + " is read-only. Unable to create server identifiers file.");
                }

                using (var csvWriter = new CsvFileWriter(identifiersFileName, new UTF8Encoding(false), null))
                {
                    // The first record is the hash from GetHash, which is computed over the
                    // local-header CSV. The header written below uses the server column name
                    // instead.
                    csvWriter.WriteRecord(GetHash());

                    if (_dataTable.Columns.Count > 0)
                    {
                        WriteHeader(csvWriter, true);
                        if (_dataTable.Rows.Count > 0) WriteData(csvWriter, cancellationToken);
                    }
                }
            }
        }

        private void WriteHeader(CsvFileWriter csvWriter, bool isServerFile)
        {
            var headerFields = _dataTable.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList();
            if (isServerFile)
            {
                // In the server file, max_respondents takes the same position that Max Respondents
                // held, so the data columns stay aligned.
                var index = headerFields.IndexOf(MaxRespondentsColumnName);
                if (index >= 0)
                {
                    headerFields.RemoveAt(index);
                    headerFields.Insert(index, ServerMaxRespondentsColumnName);
                }
            }

            csvWriter.WriteRecord(headerFields);
        }

        private void WriteData(CsvFileWriter csvWriter, CancellationToken cancellationToken)
        {
            foreach (DataRow row in _dataTable.Rows)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Cells are written in column order, including any DBNull values, exactly as they
                // sit in the row.
                csvWriter.WriteRecord(row.ItemArray);
            }
        }

        #endregion
    }

    /// <summary>
    /// A persisted, ordered collection of identifier definitions. The survey access manager given
    /// at construction is passed to every item when upload symbols are built.
    /// </summary>
    public class RespondentIdentifierList : List<RespondentIdentifier>, IDataOwner, IManageExportSymbols, IPersistProjectData
    {
        private readonly SurveyAccessManager _surveyAccessManager;

        #region IPersistProjectData

        /// <summary>
        /// This version covers only the list wrapper; each item writes its own version inside its
        /// block.
        /// </summary>
        private const int CurrentFileVersion = 2;

        #endregion

        #region Constructors

        public RespondentIdentifierList(SurveyAccessManager surveyAccessManager)
        {
            _surveyAccessManager = surveyAccessManager;
        }

        #endregion

        public RespondentIdentifierList Clone()
        {
            // The items are copied through RespondentIdentifier.Clone, while the survey access
            // manager is shared with the original list.
            var newList = new RespondentIdentifierList(_surveyAccessManager);
            newList.AddRange(this.Select(x => x.Clone()));
            return newList;
        }

        #region IPersistProjectData

        public DataCategory Category => DataCategory.RespondentIdentifier;

        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            // Names are matched exactly, with case, and the first match wins. If nothing matches,
            // null is returned.
            return this.Where(x => x.Name == exportName).Select(x => x.GetValueLabels(lighthouseProject, exportName)).FirstOrDefault();
        }

        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            return this.Where(x => x.Name == strExportName).Select(x => x.GetExportSymbol(lighthouseProject, strExportName, oProfile, oRecodeMap)).FirstOrDefault();
        }
        #endregion

        #region IManagesData

        /// <summary>
        /// Names are yielded lazily in list order, so a later change to the list shows up in the
        /// enumeration.
        /// </summary>
        public IEnumerable<string> FriendlyItems => this.Select(x => x.Name);

        #endregion
        public IEnumerable<string> AllSymbolNames => this.Select(x => x.Name);

        /// <summary>
        /// The list is built eagerly. Cancellation is checked before each item, and items already
        /// built are thrown away if it fires.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var outSymbols = new List<UploadSymbol>();
            
            foreach (var qst in this)
            {
                cancellationToken.ThrowIfCancellationRequested();
                
                // Every progress report passes 0 as its numeric value and changes only the message
                // text.
                progress?.Report(new ProgressUpdate(0, "Loading upload symbol " + qst.Name));

                outSymbols.Add(qst.LoadUploadSymbols(lighthouseProject, enumType, _surveyAccessManager));
            }

            return outSymbols;
        }

        /// <summary>
        /// In version 2 a count is followed by that many identifier blocks, each with its own
        /// version header. Version 1 adds an extra integer before each block, which is read and
        /// dropped.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var iFileVersion = reader.ReadLineInt32();
            if (iFileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
            Action deserialize = iFileVersion switch
            {
                2 => () =>
                {
                    // The existing items are cleared inside the lambda, so a refused conversion or
                    // an unknown version leaves the list untouched.
                    Clear();

                    var currentRespIDCount = reader.ReadLineInt32();

                    for (var i = 0; i < currentRespIDCount; i++)
                    {
                        var newRespID = new RespondentIdentifier();
                        newRespID.Load(reader, projectConversion, dependencies);
                        Add(newRespID);
                    }
                },
                1 => () =>
                {
                    Clear();

                    var currentRespIDCount = reader.ReadLineInt32();

                    for (var i = 0; i < currentRespIDCount; i++)
                    {
                        // This per-item integer exists only in version 1 files and has to be read
                        // to reach the identifier block that follows.
                        reader.ReadLineInt32();

                        var newRespID = new RespondentIdentifier();
                        newRespID.Load(reader, projectConversion, dependencies);
                        Add(newRespID);
                    }
                },
                _ => throw new InvalidFileVersionException(reader.Line)
            };
            deserialize();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The count must come right after the version, because Load reads exactly that many
            // item blocks next.
            writer.WriteLine(CurrentFileVersion.ToString());
            writer.WriteLine(Count.ToString());

            foreach (var respID in this) respID.Save(writer, dependencies);
        }
    }
}
