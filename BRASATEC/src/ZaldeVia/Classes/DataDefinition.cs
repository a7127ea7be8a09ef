/*
 * Describes one named data field, with its text, integer or numeric type and its kind (merged,
 * pass-in, password), and turns it into the forms other code consumes: a Qst object, an upload
 * symbol whose deferred factory builds export symbols, and per-record values read through
 * GetSymbolData. The definition is stored in two ways: line by line through Save and Load on a
 * StudyFile stream, and as serialization key/value pairs through GetObjectData and the matching
 * constructor. Load reads a version number first and hands off to a reader for that layout, so
 * Save and the current-version reader must agree on line order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Collections;

using BRASATEC.ZaldeVia.Modules;

using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using DataTable = System.Data.DataTable;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Marked serializable; GetObjectData and the (SerializationInfo, StreamingContext) constructor
	/// use the same four keys, so adding a property means updating both.
	/// </summary>
	[Serializable]
	public class DataDefinition :StorableModel<DataDefinition>, IDataDef, IDataOwner
	{
		#region Constants

		/// <summary>
		/// Save writes this version number as the first line; Load accepts 1 and 2 and rejects any
		/// other value.
		/// </summary>
		private const int CurrentVersion = 2;

		#endregion

		#region Properties

	    public string Comment { get; set; }

	    public string Name { get; set; }

	    public EDataDefType.Enum DataDefType { get; set; }

	    public EDataType.Enum DataType { get; set; }

		#endregion


		#region ISerializable Members

		/// <summary>
		/// Stores Name, DataDefType, DataType and Comment under fixed keys that the deserializing
		/// constructor reads back by the same names, so renaming a key stops existing serialized
		/// data from loading.
		/// </summary>
		public override void GetObjectData(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("Name", this.Name);
			info.AddValue("DataDefType", this.DataDefType);
			info.AddValue("DataType", this.DataType);
			info.AddValue("Comment", this.Comment);
		}

		/// <summary>
		/// Explicit IDataDef implementation that forwards to the typed Clone, so both paths produce
		/// the same four-property copy.
		/// </summary>
		IDataDef IDataDef.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Builds a Qst object of type "Data" that holds the field name and a symbol type string.
		/// </summary>
		public IQstItem GetQstObject(SymbolTables oSymbolTables)
		{
			string strSymbolType = "";
			QstItemFactory oFactory = new QstItemFactory();

			QstObject oQstObject = new QstObject();

			oQstObject.QstType = "Data";

			oQstObject.AddItem("name",
				oFactory.GetNewString(this.Name));

			// INTEGER and NUMERIC both map to "numeric" and TEXT maps to "text"; any other data
			// type leaves the type item as an empty string.
			switch (this.DataType)
			{
				case EDataType.Enum.TEXT:
					{
						strSymbolType = "text";
						break;
					}
				case EDataType.Enum.INTEGER:
				case EDataType.Enum.NUMERIC:
					{
						strSymbolType = "numeric";
						break;
					}
			}

			oQstObject.AddItem("type",
				oFactory.GetNewString(strSymbolType));

			return oQstObject;
		}

		/// <summary>
		/// Appends one UploadSymbol for this field to oSymbolTable. Export symbols are not built
		/// here: the method stores a delegate and its argument array (the field name), which the
		/// caller invokes later with a job and recode map, and each ExportSymbol produced pulls its
		/// per-record value by calling GetSymbolData.
		/// </summary>
		public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType)
		{
		    var dataType = this.DataType;
			var oUploadSymbol = new UploadSymbol
			{
				SymbolUse = enumType,
				Name = this.Name,
				Owner = this
			};

            // The data type picks the upload type name, an EmptyVerifier labelled with the type
            // description, and the export type and width. A data type that matches no case still
            // adds a symbol, with only SymbolUse, Name and Owner set.
            switch (dataType)
            {
                case EDataType.Enum.NUMERIC:{

                    // typeof(double).Name lowercased gives "double".
                    oUploadSymbol.UploadType = typeof(double).Name.ToLower();
                    oUploadSymbol.ToExportSymbolArgs = new object[]{this.Name};
                    oUploadSymbol.Verifier = new EmptyVerifier
                    {
                        FieldType = $"Pass-In {dataType.ToDescription()}"
                    };
                    // The name is read back from oValues[0] rather than this.Name, so the value
                    // passed in ToExportSymbolArgs decides the export name and the data tag.
                    oUploadSymbol.ToExportSymbol = delegate(ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
                    {
                        var strSymbolName = (string)oValues[0];

                        var oSymbol = new ExportSymbol
                        {
                            Name = strSymbolName,
                            DataCallback = delegate(RespondentRecord oRespRec)
                            {
                                // Invoked once per respondent record during export; returns the
                                // value text and a missing flag.
                                return this.GetSymbolData(oRespRec, oJob, strSymbolName);
                            },
                            ExportType = EExportType.Enum.NUMERIC,
                            NumDecimalPlaces = 15
                        };

                        // Width is 25 whether or not the job uses fixed widths, with 15 decimal
                        // places set above.
                        if (oJob.FixedWidths == false)
                            oSymbol.Width = 25;
                        else
                            oSymbol.Width = 25;

                        oSymbol.DataTags.Add(strSymbolName);

                        return new List<ExportSymbol>(
                            new ExportSymbol[] { oSymbol });
                    };

                    break;
                }

                // Integers export as NUMERIC with no decimal places set, 25 wide for fixed-width
                // jobs and 16 otherwise.
                case EDataType.Enum.INTEGER:{

                    oUploadSymbol.UploadType = "int";

                    oUploadSymbol.Verifier = new EmptyVerifier
                    {
                        FieldType = $"Pass-In {dataType.ToDescription()}"
                    };

                    oUploadSymbol.ToExportSymbolArgs = new object[]{this.Name};
                    oUploadSymbol.ToExportSymbol = delegate(ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
                    {
                        var strSymbolName = (string)oValues[0];

                        var oSymbol = new ExportSymbol
                        {
                            Name = strSymbolName,
                            DataCallback = delegate(RespondentRecord oRespRec)
                            {
                                return this.GetSymbolData(oRespRec, oJob, strSymbolName);
                            },
                            ExportType = EExportType.Enum.NUMERIC
                        };

                        if (oJob.FixedWidths == true)
                            oSymbol.Width = 25;
                        else
                            oSymbol.Width = 16;

                        oSymbol.DataTags.Add(strSymbolName);

                        return new List<ExportSymbol>(
                            new ExportSymbol[] { oSymbol });
                    };

                    break;
                }

                // Text exports as STRING.
                case EDataType.Enum.TEXT:{

                    oUploadSymbol.UploadType = "text";
                    oUploadSymbol.Verifier = new EmptyVerifier
                    {
                        FieldType = $"Pass-In {dataType.ToDescription()}"
                    };
                    oUploadSymbol.ToExportSymbolArgs = new object[]{this.Name};
                    oUploadSymbol.ToExportSymbol = delegate(ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
                    {
                        var strSymbolName = (string)oValues[0];

                        var oSymbol = new ExportSymbol
                        {
                            Name = strSymbolName,
                            DataCallback = delegate(RespondentRecord oRespRec)
                            {
                                return this.GetSymbolData(oRespRec, oJob, strSymbolName);
                            },
                            ExportType = EExportType.Enum.STRING
                        };

                        // Width is assigned only for fixed-width jobs: 255 for merged fields and
                        // 999 for every other kind; otherwise this code leaves Width unset.
                        if (oJob.FixedWidths == true)
                        {
                            if (this.DataDefType == EDataDefType.Enum.MERGED)
                                oSymbol.Width = 255;
                            else
                                oSymbol.Width = 999;
                        }

                        oSymbol.DataTags.Add(strSymbolName);

                        return new List<ExportSymbol>(
                            new ExportSymbol[] { oSymbol });
                    };

                    break;
                }
            }

		    oSymbolTable.Add(oUploadSymbol);
		}

		/// <summary>
		/// Returns the record's value as text plus a missing flag: a value that NotEmpty rejects
		/// gives ("", true), and anything else gives its ToString() with false.
		/// </summary>
		public Tuple<string,bool> GetSymbolData(RespondentRecord oRespRec, ICreateExportSymbols oJob, string strSymbolName)
		{
			string strValue = "";
			bool bMissing = false;
			if (oRespRec.NotEmpty(strSymbolName))
			{
				strValue = oRespRec[strSymbolName].ToString();

				// Only integer or numeric pass-in values are length-checked, and more than 25
				// characters (the width numeric exports use) aborts with an exception. For
				// example, a 30-digit pass-in number throws, while a 30-character text value
				// passes.
				if ((DataType == EDataType.Enum.INTEGER || DataType == EDataType.Enum.NUMERIC) &&
					(DataDefType == EDataDefType.Enum.PASS_IN) &&
					(strValue.Length > 25))
				{
					string strMessage = "An invalid Pass-In field value was encountered in the data.  The value is too long.\n\n";

					// The message identifies the respondent by sys_SequentialRespNum if the schema
					// has it, else by sys_RespNum, else by the first column's name and value.
					if (oRespRec.Schema.Columns.Contains("sys_SequentialRespNum"))
						strMessage += "Sequential Respondent Number:  " +
							oRespRec["sys_SequentialRespNum"];
					else if (oRespRec.Schema.Columns.Contains("sys_RespNum"))
						strMessage += "Internal Respondent Number:  " +
							oRespRec["sys_RespNum"];
					else
						strMessage += oRespRec.Schema.Columns[0].ColumnName +
							":  " + oRespRec.GetString(0);

					strMessage += "\nPass-In Field Name:  " + strSymbolName +
						"\nPass-In Field Value:  " + strValue;

					throw(new Exception(strMessage));
				}
			}
			else  // treat null as missing
			{
				bMissing = true;
			}

			return Tuple.Create(strValue, bMissing);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Reads the version line, picks the matching reader, and lets that reader consume the
		/// rest. For version 1, studyFile.ShouldConvert() is consulted before anything more is
		/// read, and a false answer throws StudyConversionCancelException. Version 2 skips that
		/// prompt, and any other number throws with the current stream line in the message.
		/// </summary>
		public override void Load(StudyFile studyFile)
		{
			Action<StudyFile> oLoadingMethod;
			bool bIsCorrectVersion = true;

			int iVersion = studyFile.Stream.ReadLineInt32();

			switch (iVersion)
			{
				case 1:
					{
						oLoadingMethod = this.ReadStudyFileVersion1;						
						break;
					}

				case 2:
					{
						oLoadingMethod = this.ReadStudyFileCurrentVersion;
                        // Clearing this flag for the current layout means no conversion prompt is
                        // shown for version 2 files.
                        bIsCorrectVersion = false;						
						break;
					}

				default:
					{
						throw(new Exception(string.Format("Invalid study file version on line {0}.",
							studyFile.Stream.Line)));
					}
			}

            if (bIsCorrectVersion && (studyFile.ShouldConvert() == false))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            oLoadingMethod(studyFile);
        }

		/// <summary>
		/// Writes four lines in the order ReadStudyFileCurrentVersion reads them back: version,
		/// name, data type as its integer value, comment. DataDefType is not among them.
		/// </summary>
		public override void Save(StudyFile studyFile)
		{
			studyFile.Stream.WriteLine(DataDefinition.CurrentVersion);
			studyFile.Stream.WriteLine(this.Name);
			studyFile.Stream.WriteLine((int) this.DataType);
			studyFile.Stream.WriteLine(this.Comment);
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Reads the three lines that follow the version line in a version 2 file; DataType is cast
		/// straight from the stored integer.
		/// </summary>
		private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
		{
			this.Name = oStudyFile.Stream.ReadLine();
			this.DataType = (EDataType.Enum)oStudyFile.Stream.ReadLineInt32();
			this.Comment = oStudyFile.Stream.ReadLine();
		}

		/// <summary>
		/// Version 1 stored a symbol type code instead of the enum value: 1 means TEXT, 2 means
		/// NUMERIC, and any other code falls back to TEXT through the initial value.
		/// </summary>
		private void ReadStudyFileVersion1(StudyFile oStudyFile)
		{
			this.Name = oStudyFile.Stream.ReadLine();
			long iSymbolType = oStudyFile.Stream.ReadLineInt32();

			EDataType.Enum enumDataDefType = EDataType.Enum.TEXT;
		    switch (iSymbolType)
		    {
		        case 1:
		            {
		                enumDataDefType = EDataType.Enum.TEXT;
		                break;
		            }

		        case 2:
		            {
		                enumDataDefType = EDataType.Enum.NUMERIC;
		                break;
		            }
		    }

		    this.DataType = enumDataDefType;
		    this.Comment = oStudyFile.Stream.ReadLine();
		}
		#endregion

	    /// <summary>
	    /// Copies the four properties into a new instance; all of them are strings or enums, so the
	    /// copy can be changed without affecting the original.
	    /// </summary>
	    public override DataDefinition Clone()
	    {
	        return new DataDefinition
	        {
	            Name = this.Name,
	            DataDefType = this.DataDefType,
	            DataType = this.DataType,
	            Comment = this.Comment
	        };
        }

	    #region Constructors

		/// <summary>
		/// Starts with empty strings and UNDEFINED types, so Name and Comment are not null unless
		/// later set to null.
		/// </summary>
		public DataDefinition()
		{
			this.Name = "";
			this.DataDefType = EDataDefType.Enum.UNDEFINED;
			this.DataType = EDataType.Enum.UNDEFINED;
			this.Comment = "";
		}

		/// <summary>
		/// Deserializing constructor that reads the keys GetObjectData writes; SerializationInfo
		/// throws if a requested key is missing.
		/// </summary>
		public DataDefinition(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			this.Name = info.GetString("Name");
			this.DataDefType = (EDataDefType.Enum)info.GetValue("DataDefType",
				typeof(EDataDefType.Enum));
			this.DataType = (EDataType.Enum)info.GetValue("DataType",
				typeof(EDataType.Enum));
			this.Comment = info.GetString("Comment");
		}

        #endregion


		/// <summary>
		/// Maps the definition kind to a data category; MERGED, PASS_IN and PASSWORD each map to
		/// their own category.
		/// </summary>
		public EDataCategory.Enum Category
		{
			get
			{
				switch (this.DataDefType)
				{
					case EDataDefType.Enum.MERGED:
						{
							return(EDataCategory.Enum.MERGED_FIELD);
						}

					case EDataDefType.Enum.PASS_IN:
						{
							return(EDataCategory.Enum.PASS_IN_FIELD);
						}

                    case EDataDefType.Enum.PASSWORD:
                        {
                            return(EDataCategory.Enum.PASSWORD_FIELD);
                        }
				}

				// Any other kind, including UNDEFINED, is reported as a pass-in field.
				return (EDataCategory.Enum.PASS_IN_FIELD);
			}
		}

	    /// <summary>
	    /// Returns null for every export name, so callers get no value-label list from a data
	    /// definition.
	    /// </summary>
	    public List<ExportSymbol.SValueLabel> GetValueLabels(string strExportName)
	    {
	        return null;
	    }
	}
}
