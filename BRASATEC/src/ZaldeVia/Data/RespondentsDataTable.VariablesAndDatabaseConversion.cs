/*
 * Reads and rewrites variable metadata in a SQLite-backed respondent table, and migrates older
 * respondent database files to the current layout. Variable definitions live in column_map and
 * segment_and_category_values. Edits are mirrored on the in-memory m_schema columns, followed by
 * recompiling segment functions into m_compiledSegments and clearing m_respondentcache. Segment
 * compilation reports problems through LastError, which callers gather after each compiled
 * segment. GetDataInfo gives each column an owner by trying a fixed, ordered list of matchers. The
 * static Convert method chains the format steps in order: .sqlite to 8.4, 8.3 to 8.4, 8.4 to
 * property-based versioning, and finally Upgrade.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Caching;
using BRASATEC.Extensions.Caching;
using System.Text;
using System.Text.RegularExpressions;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using FarPoint.Win.Spread.Model;
using HtmlAgilityPack;
using ZalmeRex.Core;
using Shared.Classes;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using Newtonsoft.Json;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Data
{
	public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
	{
		#region Schema Management	

		/// <summary>
		/// Creates a SegmentVariable from its column map entry and loads its categories.
		/// </summary>
		/// <param name="columnId">The column_id for the variable.</param>
		/// <param name="name">The name of the variable.</param>
		/// <param name="ordinal">The ordinal of the variable.</param>
		/// <param name="datatype">It's SQLite data type (INTEGER, REAL, BOOLEAN, TEXT, BLOB)</param>
		/// <param name="variabletype">Its SQLite variabletype (NONE, MERGEVARIABLE, SEGMENTVARIABLE, WEIGHTVARIABLE)</param>
		public SegmentVariable GetSegmentVariable(long columnId, string name,
			long ordinal, long datatype, long variabletype)
		{
			// LastError is cleared at the start of each call, so any message left afterwards comes
			// from this call.
			LastError = "";
			// IsWeight is true only when variabletype equals VariableType.Weight; every other
			// variable type gives a non-weight variable.
			SegmentVariable variable = new SegmentVariable()
			{
				Name = name,
				DataType = DataType.ToType(datatype),
				IsWeight = variabletype == VariableType.Weight
			};
			// The column map values are kept in ExtendedProperties because later edits locate the
			// row by them. UpdateVariableCategories casts "column_id" back to long, which matches
			// the long stored here.
			variable.ExtendedProperties.Add("column_id", columnId);
			variable.ExtendedProperties.Add("column_name", name);
			variable.ExtendedProperties.Add("ordinal", ordinal);
			variable.ExtendedProperties.Add("data_type", datatype);
			variable.ExtendedProperties.Add("variable_type", variabletype);
			using (SQLiteCommand command = m_connection.CreateCommand())
			{
				// columnId is a long, so the concatenation produces a plain numeric literal. ORDER
				// BY ROWID returns the categories in the order they were inserted.
				command.CommandText =
					"SELECT label,value FROM segment_and_category_values WHERE column_id=" + columnId
					+ " ORDER BY ROWID";
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						string label = reader.GetString(0);
						// The value column is read as text and parsed into a double before it is
						// stored as the category value.
						double value = NumericHelpers.StringToDouble(reader.GetString(1), false);
						variable.Categories.Add(new KeyValuePair<string, ValueType>(label, value));
					}
				}

				// The return sits inside the using block, so the command is disposed after the
				// variable is handed back.
				return variable;
			}
		}

		/// <summary>
		/// Updates or insert a MergedVariable.
		/// </summary>
		/// <param name="oldvariable">An old variable to compare to an updated one.</param>
		/// <param name="newvariable">This updated variable contains either changes or can be a new one.</param>
		/// <exception cref="System.Exception">Throws exception if old variable does not exist.</exception>
		public void UpdateMergedVariable(MergedVariable oldvariable, MergedVariable newvariable)
		{
			LastError = "";

			// When the two variables are equal, nothing is written to the database or to m_schema.
			if (oldvariable.Equals(newvariable))
			{
				return;
			}

			// This compares enum values, so the respondent data rewrite below runs only when the
			// new VariableType is lower than the old one.
			bool shapeChanged = newvariable.VariableType < oldvariable.VariableType;
			bool typeSameAsOld = oldvariable.DataType == newvariable.DataType;
			// ReSharper disable once PossibleUnintendedLinearSearchInSet
			bool categoriesSame = oldvariable.Categories.Equals(newvariable.Categories);
			bool nameSameAsOld = oldvariable.Name == newvariable.Name;

			using (SQLiteCommand command = m_connection.CreateCommand())
			{
				if (m_transaction != null)
				{
					command.Transaction = m_transaction;
				}

				// The statement is built piece by piece, with prefix adding a comma only after a
				// first assignment. With both a rename and a type change the result is "UPDATE
				// column_map SET column_name=?,data_type=? WHERE column_id=?". The positional
				// parameters are added in that same order.
				command.CommandText = "UPDATE column_map SET ";
				string prefix = "";
				// The column is looked up by the old name before any rename. The DataColumn is
				// then changed alongside the database row, so m_schema and column_map stay in
				// step.
				DataColumn column = m_schema.Columns[oldvariable.Name];

				if (!nameSameAsOld)
				{
					command.CommandText += "column_name=?";
					command.Parameters.AddWithValue(null, newvariable.Name);
					prefix = ",";

					column.ColumnName = newvariable.Name;
					column.ExtendedProperties["column_name"] = newvariable.Name;
				}

				if (!typeSameAsOld)
				{
					command.CommandText += prefix + "data_type=?";
					command.Parameters.AddWithValue(null, DataType.ToValue(newvariable.DataType));
					column.DataType = newvariable.DataType;
					column.ExtendedProperties["data_type"] = DataType.ToValue(newvariable.DataType);
				}

				// The UPDATE runs only when at least one SET assignment was appended. Without one,
				// the text would be "UPDATE column_map SET  WHERE ...", which is not valid SQL.
				if (!nameSameAsOld || !typeSameAsOld)
				{
					command.CommandText += " WHERE column_id=?";
					command.Parameters.AddWithValue(null, oldvariable.ExtendedProperties["column_id"]);
					command.ExecuteNonQuery();
				}

				// UpdateVariableCategories replaces every stored category row for this column and
				// also recompiles segments and clears the respondent cache.
				if (!categoriesSame)
				{
					UpdateVariableCategories(newvariable);
				}

				// A lower VariableType invalidates the stored values of this variable, so every
				// respondent row is rewritten with the value cleared. An empty table skips the
				// whole pass.
				if (shapeChanged && RowCount > 0)
				{
					// Clear Respondent Cache
					m_respondentcache.Clear();

					// Perform Conversion
					command.Parameters.Clear();
					// The update command is reused with fresh parameters in the order data, then
					// sys_RespNum. This matches the values assigned in the loop below.
					command.CommandText = "UPDATE field_data SET data=? WHERE sys_RespNum=?";
					command.Parameters.Add(null, DbType.Binary);
					command.Parameters.Add(null, DbType.Int64);

					using (SQLiteCommand readCommand = m_connection.CreateCommand())
					{
						readCommand.CommandText = "SELECT * FROM field_data";
						using (SQLiteDataReader reader = readCommand.ExecuteReader())
						{
							// One record and its Data array, sized to ColumnCount, are reused for
							// every row. FillRespondentFieldData overwrites the array from each
							// row's compressed blob.
							var record = new RespondentRecord(this) {Data = new string[ColumnCount]};
							int count = 0;
							while (reader.Read())
							{
								// count is only incremented while a Reporter is attached, because
								// it is used solely to compute progress.
								if (Reporter != null)
								{
									count++;
									Reporter.SendProgress(NumericHelpers.ToPercentage(count, RowCount, 100.0));
								}

								// This relies on SELECT * returning sys_RespNum first and the
								// compressed field data second.
								long respNum = reader.GetInt64(0);
								var compressedData = (byte[]) reader[1];
								FillRespondentFieldData(record.Data, compressedData);
								// column.ColumnName already holds the new name when a rename
								// happened above, so the value is cleared under the current name
								// before the data is re-zipped.
								record.PutValue(column.ColumnName, null);
								command.Parameters[0].Value = ZipFieldData(record.Data);
								command.Parameters[1].Value = respNum;
								command.ExecuteNonQuery();
							}
						}
					}
				}
			}	
		}

		/// <summary>
		/// For each variable, all of its category rows are deleted and its current categories are
		/// inserted. Segment variables among them are then recompiled. Both commands join
		/// m_transaction when one is open, so the delete and the inserts commit together.
		/// </summary>
		public void UpdateVariableCategories(params AnalysisVariable[] oVariables)
		{
			LastError = "";

			using (var deleteCmd = m_connection.CreateCommand())
			using (var addCmd = m_connection.CreateCommand())
			{
				if (m_transaction != null)
				{
					deleteCmd.Transaction = m_transaction;
					addCmd.Transaction = m_transaction;
				}

				deleteCmd.CommandText = "DELETE FROM segment_and_category_values WHERE column_id=?";
				deleteCmd.Parameters.Add(null, DbType.Int64);

				addCmd.CommandText = "INSERT INTO segment_and_category_values (column_id, label, value) VALUES(?, ?, ?)";
				addCmd.Parameters.Add(null, DbType.Int64);
				addCmd.Parameters.Add(null, DbType.String);
				// This parameter is declared Int64, but ResetDbType before each insert clears that
				// declared type. The provider then types the parameter from the category value
				// itself, which may be a double.
				addCmd.Parameters.Add(null, DbType.Int64);

				var segments = new List<DataColumn>();

				for (int iVar = 0; iVar < oVariables.Length; iVar++)
				{
					AnalysisVariable oVar = oVariables[iVar];

					if (Reporter != null)
					{
						Reporter.SendProgress(NumericHelpers.ToPercentage(iVar,oVariables.Length, 100));
					}

					// The cast requires "column_id" to be stored as a boxed long, as
					// GetSegmentVariable stores it; any other boxed type throws
					// InvalidCastException.
					long columnID = (long) oVar.ExtendedProperties["column_id"];
					deleteCmd.Parameters[0].Value = columnID;
					deleteCmd.ExecuteNonQuery();

					addCmd.Parameters[0].Value = columnID;
					foreach (KeyValuePair<string, ValueType> item in oVar.Categories)
					{
						addCmd.Parameters[1].Value = item.Key;
						addCmd.Parameters[2].ResetDbType();
						addCmd.Parameters[2].Value = item.Value;
						addCmd.ExecuteNonQuery();
					}

					// Only segment variables have compiled functions, so only their columns are
					// gathered for recompiling.
					if (oVar.Category == DataCategory.SegmentVariable)
					{
						segments.Add(m_schema.Columns[oVar.Name]);
					}
				}

				// An empty argument list performs no recompile and leaves the respondent cache
				// untouched.
				if (oVariables.Length > 0)
				{

					int segmentIndex = 0;
					var errorBuilder = new StringBuilder();
					// Compiled functions are paired with columns by position. This relies on
					// CompileSegments yielding one function per column, in the order of segments.
					foreach (Func<RespondentRecord, string> compiledSegment in CompileSegments(segments.ToArray()))
					{
						// LastError is checked after each yielded function. Any message is
						// appended and then reset, so it is not counted again for the next
						// segment.
						if (LastError.Length > 0)
						{
							errorBuilder.AppendLine(LastError);
							LastError = "";
						}
						m_compiledSegments[segments[segmentIndex].ColumnName] = compiledSegment;
						segmentIndex++;
					}

					// The cache is cleared after recompiling, so records built with the earlier
					// segment functions are not reused.
					m_respondentcache.Clear();

					// All collected messages are restored into LastError, one per line, so the
					// caller sees every failed segment and not just the last one.
					if (errorBuilder.Length > 0)
					{
						LastError = errorBuilder.ToString();
					}

				}

			}
		}

		/// <summary>
		/// Recompiles every current segment variable from scratch. m_compiledSegments is cleared
		/// first, so names that are no longer segment variables lose their compiled function.
		/// Errors are collected the same way as in UpdateVariableCategories.
		/// </summary>
		public void RefreshSegments()
		{
			int segmentIndex = 0;
			var errorBuilder = new StringBuilder();
			var columns = SegmentVariableNames.Select(s => m_schema.Columns[s]).ToArray();
			m_compiledSegments.Clear();
			foreach (Func<RespondentRecord, string> compiledSegment in CompileSegments(columns))
			{
				if (LastError.Length > 0)
				{
					errorBuilder.AppendLine(LastError);
					LastError = "";
				}
				m_compiledSegments[columns[segmentIndex].ColumnName] = compiledSegment;
				segmentIndex++;
			}
			m_respondentcache.Clear();
			if (errorBuilder.Length > 0)
			{
				LastError = errorBuilder.ToString();
			}
		}

		/// <summary>
		/// Retrieves information about fields available for export, relationships and upload symbols.
		/// </summary>
		/// <param name="oSymbols">The symbols to use; null loads them through the export symbol manager.</param>
		/// <param name="columns">The columns to retrieve the export symbols for; null uses all columns.</param>
		/// <returns>Returns a dictionary of DataInfo corresponding to the fields.</returns>
		public Dictionary<string, DataInfo> GetDataInfo(
			IEnumerable<UploadSymbol> oSymbols = null, IEnumerable<DataColumn> columns = null)
		{
            IDictionary<string, UploadSymbol> oUploadSymbols;
            var oFieldList = new Dictionary<string, DataInfo>(StringComparer.OrdinalIgnoreCase);

			var oListMgr = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            var oPwdMgr = GlobalVariablesSingleton.Study.SurveyAccessManager.RespondentIdentifiers;
            var oMergeFieldMgr = GlobalVariablesSingleton.Study.SurveyAccessManager.MergedFields;
            var oPassMgr = GlobalVariablesSingleton.Study.SurveyAccessManager.LinkVariables;
			var oSystemMgr = new SystemExportSymbolManager(GlobalVariablesSingleton.Study);

			// The columns are copied into a new list, so removing claimed columns during
			// categorizing never touches the caller's sequence or m_schema. A
			// sys_SequentialRespNum column that is not in the schema is appended, so it is
			// reported too.
			var remainingColumns = new List<DataColumn>(columns ?? m_schema.Columns.Cast<DataColumn>());
			remainingColumns.AddRange(new[]
			{
				new DataColumn("sys_SequentialRespNum", typeof(long)),
			});
			var oMergedVars = MergedVariables.ToDictionary(v => v.Name, StringComparer.OrdinalIgnoreCase);

			// Every name lookup in this method ignores case, matching the comparer of the returned
			// dictionary.
			var oSegVars = new HashSet<string>(SegmentVariableNames, StringComparer.OrdinalIgnoreCase);

			var oListVars = new HashSet<string>(((IManageExportSymbols)oListMgr).FriendlyItems, StringComparer.OrdinalIgnoreCase);
			var oPassVars = new HashSet<string>(oPwdMgr.FriendlyItems, StringComparer.OrdinalIgnoreCase);
			var oMergedFieldVars = new HashSet<string>(oMergeFieldMgr.FriendlyItems, StringComparer.OrdinalIgnoreCase);
			var oPassinVars = new HashSet<string>(oPassMgr.FriendlyItems, StringComparer.OrdinalIgnoreCase);

			// Passing null loads the upload symbols in the Analysis context. ToDictionary throws
			// if two symbols share a name that differs only by case.
			if (oSymbols == null)
			{
				oUploadSymbols = new ExportSymbolManager(GlobalVariablesSingleton.Study)
					.LoadUploadSymbols(SymbolUsageContext.Analysis, null, System.Threading.CancellationToken.None)
					.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);
			}
			else
			{
				oUploadSymbols = oSymbols.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);
			}

			// Regular expression for all system fields except MaxDiff and conjoint data
			var rSystemFields = new Regex("^sys_(?!MXD|CBC|ACBC|CVA|ACA)", RegexOptions.Compiled);

			// matchers and converters are parallel arrays, with converter i building the owner for
			// columns that matcher i claims. Their order sets priority, so a column that is both
			// an upload symbol and a segment variable gets the upload symbol's owner.
			Predicate<DataColumn>[] matchers =
			{
				c => oUploadSymbols.ContainsKey(c.ColumnName),
				c => oMergedVars.ContainsKey(c.ColumnName),
				c => oSegVars.Contains(c.ColumnName),
				c => IsConstructedList(c, oListVars),
				c => oPassVars.Contains(c.ColumnName),
				c => oMergedFieldVars.Contains(c.ColumnName),
				c => oPassinVars.Contains(c.ColumnName),
				c => rSystemFields.IsMatch(c.ColumnName),
			};

			Converter<DataColumn, IDataOwner>[] converters =
			{
				c => oUploadSymbols[c.ColumnName].Owner,
				c => oMergedVars[c.ColumnName],
				GetSegmentVariable,
				c => oListMgr,
				c => oPwdMgr,
				c => oMergeFieldMgr,
				c => oPassMgr,
				c => oSystemMgr,
			};

			// Matchers are tried in order, and the loop stops early once no columns remain.
			// Whatever is still in remainingColumns afterwards falls to the null-owner mapping
			// below.
			for (int i = 0; i < matchers.Length && remainingColumns.Count > 0; i++)
			{
				CategorizeFields(remainingColumns, oFieldList, matchers[i], converters[i]);
			}

			// Columns no matcher claimed are listed with a null Owner. Their type is mapped from
			// the .NET type: String becomes Text, Double becomes Numeric, and anything else
			// becomes Integer.
			foreach (DataColumn oDBField in remainingColumns.Where(c => c != null))
			{
				LegacyDataType dataType;
				switch (oDBField.DataType.Name)
				{
				case "String":
					dataType = LegacyDataType.Text;
					break;
				case "Double":
					dataType = LegacyDataType.Numeric;
					break;
				default:
					dataType = LegacyDataType.Integer;
					break;
				}

				var oFieldMap = new DataInfo
				{
					DataType = dataType,
					DBInfo = oDBField,
					Name = oDBField.ColumnName,
					Owner = null
				};
				// Add throws if a column name already exists in oFieldList, compared
				// case-insensitively.
				oFieldList.Add(oDBField.ColumnName, oFieldMap);
			}

			return oFieldList;
		}

				/// <summary>
		/// Tell the Respondent Data Table to clear out the current LastError.
		/// </summary>
		public void ClearLastError()
		{
			LastError = "";
		}


		#endregion

		#region Conversion

		/// <summary>
		/// Converts the specified database to the latest format.
		/// </summary>
		public static void Convert(Study oStudy, ILicenseManager licenseManager, IDialogService dialogService)
		{
			// The current data file name is preferred, with the old name as a fallback. When
			// neither file exists, Convert returns without doing anything.
			var databaseFilename = GetDataTableFileName();
			if (!File.Exists(databaseFilename))
			{
				databaseFilename = GetOldDatabaseFilename();
				if (!File.Exists(databaseFilename))
				{
					return;
				}
			}

			// Path.GetExtension includes the dot, and the switch compares case-sensitively. A file
			// ending in ".SQLITE" therefore falls to default and is left unconverted.
			var extension = Path.GetExtension(databaseFilename);
			switch (extension)
			{
				case ".sqlite":
					// After this step the remaining conversions work on the file at
					// GetDataTableFileName, so the name is read again.
					ConvertSqliteExtensionTo8Dot4(licenseManager, databaseFilename, dialogService);
					databaseFilename = GetDataTableFileName();
					break;
				case ".db3":
					break;
				default:
					return;
			}

			// The steps run in sequence, so an 8.3 file becomes 8.4, then moves to property
			// versioning, and then gets Upgrade. Each step checks the format first, so a current
			// file skips the earlier ones.
			if (Is8Dot3RespondentDatabaseFormat(databaseFilename))
			{
				Convert8Dot3RespondentDatabaseFormatTo8Dot4(licenseManager, databaseFilename, dialogService);
			}

			if (Is8Dot4RespondentDatabaseFormat(licenseManager, databaseFilename, dialogService))
			{
				Convert8Dot4RespondentDatabaseFormatToNewVersioning(licenseManager, databaseFilename, dialogService);
			}

			// An exception from opening or upgrading is only written to Trace, so Convert still
			// returns normally to its caller.
			try
			{
				using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
				{
					datatable.OpenCreateIfNotExist(databaseFilename, false, true);
					datatable.Upgrade();
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine($"{DateTime.Now} - Exception occurred during upgrade database:\n\n {e}");
			}
		}

		/// <summary>
		/// Determines whether the specified database needs to be converted.
		/// </summary>
		/// <param name="licenseManager">The license manager object.</param>
		/// <param name="databaseFilename">Name of the database file.</param>
		/// <param name="dialogService">The dialog service object.</param>
		/// <returns>Returns true if the database should be converted, otherwise false.</returns>
		public static bool ShouldConvertDatabaseFormat(
			ILicenseManager licenseManager, string databaseFilename, IDialogService dialogService)
		{
			// A null name means there is nothing to convert.
			if (databaseFilename == null)
			{
				return false;
			}

			// A .sqlite file always needs converting. A .db3 file is checked for 8.3, then 8.4,
			// and finally opened so ShouldConvert can decide. Any other extension returns false.
			var extension = Path.GetExtension(databaseFilename);
			switch (extension)
			{
				case ".sqlite":
					return true;
				case ".db3":
					if (Is8Dot3RespondentDatabaseFormat(databaseFilename))
					{
						return true;
					}
					break;
				default:
					return false;
			}

			if (Is8Dot4RespondentDatabaseFormat(licenseManager, databaseFilename, dialogService))
			{
				return true;
			}

			using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
			{
				datatable.OpenCreateIfNotExist(databaseFilename, true, true);
				return datatable.ShouldConvert();
			}
		}

		private static void Convert8Dot3RespondentDatabaseFormatTo8Dot4(
			ILicenseManager licenseManager, string databaseFileName, IDialogService dialogService)
		{
			// Move the old database aside to a temporary file.
			var tempFileName = Path.GetTempFileName();
			// File.Move does not overwrite an existing target, so any file already at the
			// temporary name is removed first.
			if (File.Exists(tempFileName))
			{
				File.Delete(tempFileName);
			}
			File.Move(databaseFileName, tempFileName);

			// The old file is read from its temporary location, while the new 8.4 file is created
			// under the original name.
			using (var connection = SQLiteConnectionHelpers.GetSqliteConnection(tempFileName, false))
			{
				connection.Open();
				using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
				{
					CreateFile8Dot4(databaseFileName);

					datatable.OpenCreateIfNotExist(databaseFileName, false, false);
					// The whole migration runs inside one transaction, which is committed near the
					// end and followed by Vacuum.
					datatable.BeginTransaction();

					long dataTableCount = 0;
					using (SQLiteCommand command = connection.CreateCommand())
					{
						// number_of_datatables is the count N of the tables data1 to dataN that
						// hold respondent values. A missing row leaves it at 0, in which case only
						// the schema is migrated.
						command.CommandText = "SELECT number_of_datatables FROM info";
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							if (reader.Read())
							{
								dataTableCount = System.Convert.ToInt64(reader[0]);
							}
						}

						// Each kept column gets the next row position under its physical name
						// "var" plus its id. For example, ids 2, 5 and 7 map var2 to 0, var5 to 1
						// and var7 to 2. The column_map_id 1 entry gets no position.
						command.CommandText =
							"SELECT column_map_id,name,variable_type,data_type FROM columnmap ORDER BY ordinal";
						var rowIndexByColumnName = new Dictionary<string, int>();
						int nextRowIndex = 0;
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								long id = System.Convert.ToInt64(reader[0]);
								if (id != 1)
								{
									string columnName = reader.GetString(1);
									Byte variableType = reader.GetByte(2);
									Byte dataType = reader.GetByte(3);

									rowIndexByColumnName["var" + id] = nextRowIndex++;

									MergedVariableType mergedVariableType = MergedVariableType.Text;
									Type type;
									// Codes 0 to 7 and 12 become categorical columns, 9 to 11
									// become continuous doubles, and every other code becomes
									// text.
									switch (dataType)
									{
										case 0:
										case 1:
										case 2:
										case 3:
										case 4:
										case 5:
										case 6:
										case 7:
											type = typeof(Int64);
											mergedVariableType = MergedVariableType.Categorical;
											break;
										case 12: // Boolean
											mergedVariableType = MergedVariableType.Categorical;
											type = typeof(bool);
											break;
										case 8: // Case-insensitive Text
										case 13: // Case-sensitive Text 
										case 14: // Fixed-Length String
											type = typeof(string);
											break;
										case 9: // 8-byte (double) floating-point number
										case 10: // 4-byte (float) floating-point number
										case 11: // 2-byte integer)
											mergedVariableType = MergedVariableType.Continuous;
											type = typeof(double);
											break;
										default:
											type = typeof(string);
											break;
									}

									int index = 0;

									switch (variableType)
									{
										case 0: // DB_VARTYPE_NONE
											if (columnName == "sys_RespNum")
											{
												index = 1;
											}
											break;
										case 1: // DB_VARTYPE_MERGEVARIABLE
											var mergedVariable = new MergedVariable
											{
												Name = columnName,
												DataType = type,
												VariableType = mergedVariableType
											};
											// Merged variables load categories only when
											// categorical, while segment and weight variables
											// below always load them.
											if (mergedVariableType == MergedVariableType.Categorical)
											{
												using (SQLiteCommand categoryCommand = connection.CreateCommand()
													)
												{
													categoryCommand.CommandText =
														"SELECT label,value FROM segment_and_category_values WHERE column_map_id=" +
														id;
													using (SQLiteDataReader categoryReader = categoryCommand.ExecuteReader()
														)
													{
														while (categoryReader.Read())
														{
															mergedVariable.Categories.Add(
																new KeyValuePair<string, ValueType>(
																	categoryReader.GetString(0), categoryReader.GetDouble(1)));
														}
													}
												}
											}
											datatable.AddMergedVariable(mergedVariable);
											continue; // no need for AddColumn below
										case 2: // DB_VARTYPE_SEGMENTVARIABLE
										case 3: // DB_VARTYPE_WEIGHTVARIABLE
											var segmentVariable = new SegmentVariable
											{
												Name = columnName,
												DataType = type,
												IsWeight = variableType == 3
											};
											using (SQLiteCommand categoryCommand = connection.CreateCommand()
												)
											{
												categoryCommand.CommandText =
													"SELECT label,value FROM segment_and_category_values WHERE column_map_id=" +
													id;
												using (SQLiteDataReader categoryReader = categoryCommand.ExecuteReader()
													)
												{
													while (categoryReader.Read())
													{
														segmentVariable.Categories.Add
														(
															new KeyValuePair<string, ValueType>(
																categoryReader.GetString(0), categoryReader.GetDouble(1)
															)
														);
													}
												}
											}
											datatable.AddSegmentVariable(segmentVariable);
											continue; // no need for AddColumn below
									}
									datatable.AddColumn(new DataColumn(columnName, type), index);
								}
							}
						}

						// Convert respondent data from data1 - dataN into individual data columns in one table.
						if (dataTableCount > 0)
						{
							// The row buffer is sized to the new schema and reused for every
							// respondent.
							string[] row = new string[datatable.Schema.Columns.Count];
							command.CommandText = "SELECT * FROM data1";
							datatable.BeginBulkInsertRespondent();
							using (SQLiteCommand tableCommand = connection.CreateCommand())
							using (SQLiteDataReader reader = command.ExecuteReader())
							{
								while (reader.Read())
								{
									// The first column of data1 is the respondent number. Every
									// later column is mapped by name, and a name missing from
									// rowIndexByColumnName throws KeyNotFoundException.
									long respNum = System.Convert.ToInt64(reader[0]);
									for (int i = 1; i < reader.FieldCount; i++)
									{
										int index = rowIndexByColumnName[reader.GetName(i)];
										row[index] = GetValueToConvert(reader, i);
									}

									// For each respondent, data2 to dataN are queried by
									// sys_SequentialRespNum. With N = 3 that means two extra
									// queries per respondent, one on data2 and one on data3.
									for (long i = 2; i <= dataTableCount; i++)
									{
										tableCommand.CommandText = "SELECT * FROM data" + i
										                       + " WHERE sys_SequentialRespNum=" + respNum;
										using (SQLiteDataReader tableReader =
											tableCommand.ExecuteReader())
										{
											while (tableReader.Read())
											{
												for (int j = 1; j < tableReader.FieldCount;
												     j++)
												{
													int index = rowIndexByColumnName[tableReader.GetName(j)];
													row[index] = GetValueToConvert(tableReader, j);
												}
											}
										}
									}
									// row[0] must hold a value long.Parse accepts, or the
									// migration throws.
									datatable.AddRespondent(long.Parse(row[0]), row);
								}
							}
							datatable.EndBulkInsertRespondent();
						}
					}
					datatable.Commit();
					datatable.Vacuum();
				}
			}
		}

		/// <summary>
		/// The two 8.4 version properties are removed and replaced with versions recorded through
		/// InsertPropertyVersions, using zeros and ZaldeViaConstants.FullVersionUnderscores.
		/// </summary>
		private static void Convert8Dot4RespondentDatabaseFormatToNewVersioning(
			ILicenseManager licenseManager, string databaseFilename, IDialogService dialogService)
		{
			using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
			{
				datatable.OpenCreateIfNotExist(databaseFilename, false, true);
				datatable.RemoveProperty(SchemaVersion8Dot4Key);
				datatable.RemoveProperty(DataSchemaVersion8Dot4Key);
				datatable.InsertPropertyVersions(0, 0, ZaldeViaConstants.FullVersionUnderscores);
			}
		}
		#endregion
	}
}
