using System;
using System.Data;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// One respondent's raw values held as strings, indexed through the "data_index" extended
    /// property of each schema column of the owning DataManager or RespondentsDataTable.
    /// </summary>
    public class RespondentRecord
    {
        private readonly Func<DataTable> _schema;

        internal RespondentRecord(DataManager dataManager)
        {
            _schema = () => dataManager.Schema;
        }

        internal RespondentRecord(RespondentsDataTable respondentsDataTable)
        {
            _schema = () => respondentsDataTable.Schema;
        }

        /// <summary>
        /// The owner's schema: one column per field, with its "data_index" and "data_type".
        /// </summary>
        public DataTable Schema => _schema();

        public RespondentNumberingMethod Numbering { get; set; }

        public string NumberingField { get; set; }

        /// <summary>
        /// Each slot is addressed by a column's "data_index", so the array must be at least as long
        /// as the highest index in the schema.
        /// </summary>
        internal string[] Data { get; set; }

        internal void PutValue(string columnName, int value)
        {
            PutValue(columnName, value.ToString());
        }

        internal void PutValue(string columnName, string value)
        {
            PutValue(Schema.Columns[columnName], value);
        }

        internal void PutValue(int ordinal, string value)
        {
            PutValue(Schema.Columns[ordinal], value);
        }

        /// <summary>
        /// Throws if the column is null, so an unknown column name fails here rather than writing
        /// to a wrong slot.
        /// </summary>
        private void PutValue(System.Data.DataColumn column, string value)
        {
            this.Data[GetDataIndex(column)] = value;
        }

        /// <summary>
        /// Gets the currently selected respondent numbering field value.
        /// </summary>
        public long RespondentNumberingValueInt64
        {
            get 
            {
                // Internal and Sequential need no schema lookup; any other method reads the field
                // named by NumberingField and must find a non-null integer there.
                switch (this.Numbering)
                {
                    case RespondentNumberingMethod.Internal:
                        return this.InternalRespondentNumber;
                    case RespondentNumberingMethod.Sequential:
                        return this.SequentialRespondentNumber;
                    default:
                        if (Schema.Columns.Contains(this.NumberingField) == false)
                        {
                            throw new System.Exception("The field name '" + this.NumberingField + "' does not exist, which has been chosen as the respondent numbering method.");
                        }
                        // Checked before parsing so a missing response gives a message naming the
                        // respondent instead of a parse failure.
                        if (this.IsNull(this.NumberingField))
                        {
                            throw new System.Exception("The respondent with internal respondent number '" + this.GetString("sys_RespNum") + "' does not have a response recorded for the data field (" + this.NumberingField + ") which has been chosen as the respondent numbering method.");
                        }
                        return this.GetInt64(this.NumberingField);
                }
            }
        }

        /// <summary>
        /// Gets the currently selected respondent numbering field value.
        /// </summary>
        public string RespondentNumberingValueString
        {
            get
            {
                // Unlike the Int64 form, a null field value is returned as an empty string instead
                // of throwing.
                switch (this.Numbering)
                {
                    case RespondentNumberingMethod.Internal:
                        return this.GetString("sys_RespNum");
                    case RespondentNumberingMethod.Sequential:
                        return this.SequentialRespondentNumber.ToString();
                    default:
                        // special case for our "sequential respondent number" export:
                        if (NumberingField == "sys_SequentialRespNum")
                        {
                            return this.SequentialRespondentNumber.ToString();
                        }
                        
                        if (Schema.Columns.Contains(this.NumberingField) == false)
                        {
                            throw new System.Exception("The field name '" + this.NumberingField + "' does not exist, which has been chosen as the respondent numbering method.");
                        }

                        return this.GetNonNullString(this.NumberingField);
                }
            }
        }

        public long InternalRespondentNumber
        {
            get
            {
                // Throws if "sys_RespNum" is missing or does not hold an integer.
                return this.GetInt64("sys_RespNum");
            }
        }

        /// <summary>
        /// Assigned while loading, starting at 1 for the first respondent that passes the filters.
        /// </summary>
        public long SequentialRespondentNumber { get; set; }

        /// <summary>
        /// Gets a value indicating whether the specified raw respondent field is null.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        public bool IsNull(string columnName)
        {
            return this.IsNull(Schema.Columns[columnName]);
        }

        /// <summary>
        /// An unknown column counts as null. String columns treat only null as missing, so an empty
        /// string is a real answer; other types also treat an empty string as missing.
        /// </summary>
        private bool IsNull(System.Data.DataColumn column)
        {
            if (column == null)
            {
                return true;
            }

            int dataIndex = GetDataIndex(column);

            if ((RespondentRepositoryDataType)column.ExtendedProperties["data_type"] == RespondentRepositoryDataType.String)
            {
                return this.Data[dataIndex] == null;
            }
            else
            {
                return string.IsNullOrEmpty(this.Data[dataIndex]);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified column is empty (null or empty string).
        /// </summary>
        public bool IsEmpty(string columnName)
        {
            // Any failure, including an unknown column, is rethrown as a message naming the
            // respondent and column; the original exception is dropped.
            try
            {
                return this.IsEmpty(Schema.Columns[columnName]);
            }
            catch
            {
                throw new System.Exception(string.Format("Respondent {0} was missing column \"{1}\".", this.InternalRespondentNumber, columnName));
            }
        }

        private bool IsEmpty(System.Data.DataColumn column)
        {
            return string.IsNullOrEmpty(this.GetString(column));
        }

        /// <summary>
        /// Gets a value indicating whether the specified column is not empty.
        /// </summary>
        public bool NotEmpty(string columnName)
        {
            return !this.IsEmpty(columnName);
        }

        /// <summary>
        /// Gets the value of the specified column (as a Boolean value).
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        public bool GetBoolean(string columnName)
        {
            return GetBoolean(Schema.Columns[columnName]);
        }
        private bool GetBoolean(System.Data.DataColumn column)
        {
            // Only "1" and "0" are valid; null, an empty string or any other text throws, even
            // though the message mentions only null.
            switch (this.Data[GetDataIndex(column)])
            {
                case "1":
                    return true;
                case "0":
                    return false;
                default:
                    throw new System.InvalidCastException("Column '" + column.ColumnName + "' cannot be a Boolean because it contains a null value.");
            }
        }

        /// <summary>
        /// Gets a nullable Boolean.
        /// </summary>
        public bool? GetNullableBoolean(string columnName)
        {
            return this.GetNullableBoolean(Schema.Columns[columnName]);
        }

        public bool? GetNullableBoolean(int ordinal)
        {
            return this.GetNullableBoolean(Schema.Columns[ordinal]);
        }

        private bool? GetNullableBoolean(System.Data.DataColumn column)
        {
            // Any value other than "1" or "0", including text, maps to null rather than throwing.
            switch (this.Data[GetDataIndex(column)])
            {
                case "1":
                    return true;
                case "0":
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets a non-null Boolean (as an object).
        /// </summary>
        public object GetNonNullBoolean(string columnName)
        {
            return GetNonNullBoolean(Schema.Columns[columnName]);
        }

        public object GetNonNullBoolean(int ordinal)
        {
            return GetNonNullBoolean(Schema.Columns[ordinal]);
        }

        /// <summary>
        /// Returns DBNull.Value for anything but "1" or "0" so the result can go straight into a
        /// DataRow.
        /// </summary>
        private object GetNonNullBoolean(System.Data.DataColumn column)
        {
            switch (this.Data[GetDataIndex(column)])
            {
                case "1":
                    return true;
                case "0":
                    return false;
                default:
                    return DBNull.Value;
            }
        }

        /// <summary>
        /// Gets the value of the specified column (as a Int32).
        /// </summary>
        public int GetInt32(string columnName)
        {
            return this.GetInt32(Schema.Columns[columnName]);
        }

        private int GetInt32(System.Data.DataColumn column)
        {
            // int.Parse throws on null, empty or non-integer text, and on values outside the Int32
            // range.
            return int.Parse(this.Data[GetDataIndex(column)]);
        }

        /// <summary>
        /// Gets the non-null Int32 (as an object).
        /// </summary>
        public object GetNonNullInt32(string columnName)
        {
            return GetNonNullInt32(Schema.Columns[columnName]);
        }
        public object GetNonNullInt32(int ordinal)
        {
            return GetNonNullInt32(Schema.Columns[ordinal]);
        }
        /// <summary>
        /// Null, unparsable or out-of-range text all become DBNull.Value; this never throws for a
        /// known column.
        /// </summary>
        private object GetNonNullInt32(System.Data.DataColumn column)
        {
            if (this.Data[GetDataIndex(column)] == null)
            {
                return DBNull.Value;
            }

            int value;
            if (int.TryParse(this.Data[GetDataIndex(column)], out value))
            {
                return value;
            }
            else
            {
                return DBNull.Value;
            }
        }

        /// <summary>
        /// Gets the value of the specified column (as an Int64).
        /// </summary>
        public long GetInt64(string columnName)
        {
            return GetInt64(Schema.Columns[columnName]);
        }
        /// <summary>
        /// Throws on null or non-integer text; use GetNullableInt64 when the field may be missing.
        /// </summary>
        private long GetInt64(System.Data.DataColumn column)
        {
            return long.Parse(this.Data[GetDataIndex(column)]);
        }

        /// <summary>
        /// Gets a nullable Int64.
        /// </summary>
        public long? GetNullableInt64(string columnName)
        {
            return GetNullableInt64(Schema.Columns[columnName]);
        }
        /// <summary>
        /// A value that is present but unparsable also yields null, so null does not only mean "no
        /// response".
        /// </summary>
        private long? GetNullableInt64(System.Data.DataColumn column)
        {
            if (this.Data[GetDataIndex(column)] == null)
            {
                return null;
            }

            long value;
            if (long.TryParse(this.Data[GetDataIndex(column)], out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Gets a non-null Int64 (as an object).
        /// </summary>
        public object GetNonNullInt64(string columnName)
        {
            return GetNonNullInt64(Schema.Columns[columnName]);
        }
        public object GetNonNullInt64(int ordinal)
        {
            return GetNonNullInt64(Schema.Columns[ordinal]);
        }
        private object GetNonNullInt64(System.Data.DataColumn column)
        {
            if (this.Data[GetDataIndex(column)] == null)
            {
                return DBNull.Value;
            }

            long value;
            if (long.TryParse(this.Data[GetDataIndex(column)], out value))
            {
                return value;
            }

            return DBNull.Value;
        }

        /// <summary>
        /// Gets the value of the specified column (as a Double).
        /// </summary>
        public double GetDouble(string columnName)
        {
            return GetDouble(Schema.Columns[columnName]);
        }

        private double GetDouble(System.Data.DataColumn column)
        {
            return this.Data[GetDataIndex(column)].ToDouble(true);
        }

        /// <summary>
        /// Gets a nullable double.
        /// </summary>
        public double? GetNullableDouble(string columnName)
        {
            return GetNullableDouble(Schema.Columns[columnName]);
        }
        private double? GetNullableDouble(System.Data.DataColumn column)
        {
            if (this.Data[GetDataIndex(column)] == null)
            {
                return null;
            }

            double value;
            if (NumericHelpers.IsDouble(this.Data[GetDataIndex(column)], out value, false))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Gets the non-null double (as an object).
        /// </summary>
        public object GetNonNullDouble(string columnName)
        {
            return GetNonNullDouble(Schema.Columns[columnName]);
        }

        public object GetNonNullDouble(int ordinal)
        {
            return GetNonNullDouble(Schema.Columns[ordinal]);
        }


        private object GetNonNullDouble(System.Data.DataColumn column)
        {
            if (this.Data[GetDataIndex(column)] == null)
            {
                return DBNull.Value;
            }

            double value;
            // Passes true to IsDouble, unlike GetNullableDouble, which passes false.
            if (NumericHelpers.IsDouble(this.Data[GetDataIndex(column)], out value, true))
            {
                return value;
            }

            return DBNull.Value;
        }

        /// <summary>
        /// Gets the value of the specified column (as a String). Not for export - may return a localized string which is not suitable for export.
        /// </summary>
        public string GetString(string columnName)
        {
            // Checked before the schema lookup because this name has no column.
            if (columnName == "sys_SequentialRespNum")
            {
                return SequentialRespondentNumber.ToString();
            }

            DataColumn column = Schema.Columns[columnName];
            if (column == null)
            {
                throw new System.Exception("The column '" + columnName + "' does not exist in the data manager.");
            }

            return this.GetString(column);
        }

        /// <summary>
        /// Gets the value of the specified column (as a String). Not for export - may return a localized string which is not suitable for export.
        /// </summary>
        public string GetString(int ordinal)
        {
            return this.GetString(Schema.Columns[ordinal]);
        }

        /// <summary>
        /// May return null; callers that need text should use GetNonNullString.
        /// </summary>
        private string GetString(System.Data.DataColumn column)
        {
            return this.Data[GetDataIndex(column)];
        }

        /// <summary>
        /// Gets the non-null value of the specified column (as a String).
        /// </summary>
        public string GetNonNullString(string columnName)
        {
            return this.GetString(columnName) ?? string.Empty;
        }

        /// <summary>
        /// Gets the non-null value of the specified column (as a String).
        /// </summary>
        public string GetNonNullString(int ordinal)
        {
            return this.GetString(ordinal) ?? string.Empty;
        }

        public object this[string columnName]
        {
            get 
            {
                return this.GetString(columnName);
            }
        }
        
        /// <summary>
        /// "data_index" must be an int in the column's extended properties, or the cast throws.
        /// </summary>
        private static int GetDataIndex(System.Data.DataColumn column)
        {
            if (column == null)
            {
                throw new Exception("The column does not exist in the data manager.");
            }

            return (int)column.ExtendedProperties["data_index"];
        }

        public string GetExportValue(string columnName)
        {
            DataColumn column = Schema.Columns[columnName];
            if (column == null)
            {
                throw new System.Exception("The column '" + columnName + "' does not exist in the data manager.");
            }

            // Double columns are formatted through ToFriendlyString instead of returning the
            // stored text; GetDouble is called here, so an empty double value may throw.
            if ((RespondentRepositoryDataType)column.ExtendedProperties["data_type"] == RespondentRepositoryDataType.Double)
            {
                return this.GetDouble(columnName).ToFriendlyString();
            }

            return this.GetNonNullString(columnName);
        }
    }
}
