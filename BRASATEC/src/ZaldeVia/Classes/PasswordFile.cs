using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using Shared;
using Shared.FileHelpers;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class is used to manage password files created by Lighthouse Studio in CSV format.
    /// </summary>
    public class PasswordFile : IEnumerable<DataRow>
    {
        /// <summary>
        /// The filename of the password file.
        /// </summary>
        private string m_strFilename;

        /// <summary>
        /// The passwords from <see cref="m_strFilename"/>. 
        /// </summary>
        private readonly DataTable m_oPasswords;

        /// <summary>
        /// The name of the Max Respondents column, which is always kept as the last column.
        /// </summary>
        public string MaxRespsName
        {
            get { return "Max Respondents"; }
        }

        /// <summary>
        /// The iterator used in GetNextRecord().
        /// </summary>
        private int m_iIterator;

        /// <summary>
        /// True if passwords on the table have been modified.
        /// </summary>
        private bool m_bHasChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordFile"/> class.
        /// </summary>
        public PasswordFile()
        {
            m_oPasswords = new DataTable { Locale = System.Globalization.CultureInfo.InvariantCulture };
        }

        /// <summary>
        /// Add a column to the Passwords file (DataTable).
        /// </summary>
        /// <param name="strName">The name of the new column.</param>
        public void AddColumn(string strName)
        {
            // Adding an existing name is a no-op and leaves the table unchanged, so the change
            // flag is not set either.
            if (m_oPasswords.Columns.IndexOf(strName) != -1)
            {
                return;
            }

            m_bHasChanged = true;

            m_oPasswords.Columns.Add(strName);

            // Every new column lands at the end, so "Max Respondents" is moved back to the last
            // ordinal each time. WriteHeader depends on this when it swaps the last header name
            // for the server file.
            if (m_oPasswords.Columns.IndexOf(MaxRespsName) != -1)
            {
                m_oPasswords.Columns[MaxRespsName].SetOrdinal(m_oPasswords.Columns.Count - 1);
            }
        }

        /// <summary>
        /// Add a new password with data to the file.
        /// </summary>
        /// <param name="dictRecord">Dictionary that holds the record information to add.</param>
        public void AddRecord(Dictionary<string, string> dictRecord)
        {
            // Columns missing from the dictionary stay DBNull in the new row, and dictionary keys
            // with no matching column are ignored.
            DataRow newRecord = m_oPasswords.NewRow();
            foreach (DataColumn column in m_oPasswords.Columns)
            {
                if (dictRecord.ContainsKey(column.ColumnName))
                {
                    newRecord[column] = dictRecord[column.ColumnName];
                }
            }

            m_oPasswords.Rows.Add(newRecord);
            m_bHasChanged = true;
        }

        /// <summary>
        /// Prepare to read from the passwords file.
        /// </summary>
        public void BeginRead()
        {
            // Starts at -1 because GetNextRecord increments before reading, so the first call
            // reads row 0.
            m_iIterator = -1;
        }

        /// <summary>
        /// Prepare to write to the passwords file.
        /// </summary>
        public void BeginWrite()
        {
            // The file on disk is deleted before the in-memory rows are cleared. If the file is
            // read-only this throws, and the table is left as it was.
            PrepareForWrite();

            // Clear In-Memory File
            m_oPasswords.Clear();
            // Set after clearing so that EndWrite still rewrites the file even when no record is
            // added.
            m_bHasChanged = true;
        }

        /// <summary>
        /// Delete the existing passwords file so that it can be written again.
        /// </summary>
        /// <remarks>
        /// Throws if the file exists and is read-only.
        /// </remarks>
        private void PrepareForWrite()
        {
            var fi = new FileInfo(m_strFilename);
            if (fi.Exists)
            {
                if (fi.IsReadOnly)
                {
                    throw new Exception("Unable to write to " + m_strFilename + ". The file is read-only.");
                }
                fi.Delete();
            }
        }

        /// <summary>
        /// Close the passwords file.
        /// </summary>
        public void CloseFile()
        {
            Update();
        }

        /// <summary>
        /// Determines whether any password record has a value in the given column.
        /// </summary>
        /// <param name="strColumnName">The name of the column to check.</param>
        /// <returns>True if at least one record has a non-empty value in the column.</returns>
        public bool ColumnHasData(string strColumnName)
        {
            // The column must exist, or the indexer throws. DBNull converts to an empty string, so
            // it counts as no data.
            return m_oPasswords.AsEnumerable().Where(row => !string.IsNullOrEmpty(row[strColumnName].ToString())).Count() > 0;
        }

        /// <summary>
        /// Write the server version of the passwords file.
        /// </summary>
        /// <param name="strPwdFile">The server passwords file to create.</param>
        /// <returns>The digest written to the server file, or "0" if there are no passwords.</returns>
        public string CreateServerDatabase(string strPwdFile, List<string> oPwdNames, List<string> oMergedFieldNames)
        {
            // "0" is returned and no server file is written when there are no rows. An older
            // server file at strPwdFile is then left untouched.
            var strDigest = "0";

            if (m_oPasswords.Rows.Count > 0)
            {
                // The digest is of the password file's contents. The parameters oPwdNames and
                // oMergedFieldNames are not read here.
                strDigest = FileMethods.SHA256Hash(m_strFilename);

                var passwordsFile = new FileInfo(strPwdFile);
                if (passwordsFile.Exists)
                {
                    if (passwordsFile.IsReadOnly)
                    {
                        throw new Exception(strPwdFile + " is read-only. Unable to create server passwords file.");
                    }
                    passwordsFile.Delete();
                }

                using (StreamWriter writer = new StreamWriter(strPwdFile))
                {
                    writer.WriteLine(strDigest);

                    // The server file begins with the digest line, then the header with the last
                    // column renamed "max_respondents", then the same data rows as the local CSV.
                    if (m_oPasswords.Columns.Count > 0)
                    {
                        WriteHeader(writer, true);
                        if (m_oPasswords.Rows.Count > 0)
                        {
                            WriteData(writer);
                        }
                    }
                }
            }

            return strDigest;
        }

        /// <summary>
        /// Determines whether duplicates exist in the Passwords structure.
        /// </summary>
        /// <param name="oFieldNames">The field names used to determine uniqueness.</param>
        /// <returns>True if at least one duplicate exists; otherwise, false.</returns>
        public bool DuplicatesExist(List<string> oFieldNames)
        {
            // With no key fields every row would build the same empty key, so an empty list is
            // treated as having no duplicates.
            if (oFieldNames.Count == 0)
            {
                return false;
            }

            // Each key joins the lower-cased fields with a leading space, so matching ignores
            // case. For example, "Ann","X1" and "ann","x1" both become " ann x1". Because of the
            // spaces, fields that themselves contain spaces can produce the same key from
            // different rows.
            return m_oPasswords.AsEnumerable()
                .Select(row => oFieldNames.Aggregate("", (currentRowString, fieldName) => currentRowString + " " + row[fieldName].ToString().ToLowerInvariant()))
                .Distinct()
                .Count() != m_oPasswords.Rows.Count;
        }

        /// <summary>
        /// Finish reading from the passwords file.
        /// </summary>
        public void EndRead()
        {
        }

        /// <summary>
        /// Finish writing and save the passwords file.
        /// </summary>
        public void EndWrite()
        {
            Update();
        }

        /// <summary>
        /// Gets the name headers in the Passwords file.
        /// </summary>
        /// <returns> A list of Headers.</returns>
        public List<string> GetColumnNames()
        {
            // The Max Respondents column is never listed as a password field.
            return m_oPasswords.Columns.Cast<DataColumn>().Where(column => !column.ColumnName.Equals(MaxRespsName)).Select(column => column.ColumnName).ToList();
        }

        /// <summary>
        /// Load next record's information.
        /// </summary>
        /// <param name="dictRecord">Dictionary that holds the record information to add.</param>
        /// <returns>The information was read from the passwords file.</returns>
        public bool GetNextRecord(Dictionary<string, string> dictRecord)
        {
            m_iIterator++;
            // Returns false on every call after the end, until BeginRead is called again. Without
            // BeginRead, the first call reads row 1 instead of row 0.
            if (m_iIterator == m_oPasswords.Rows.Count || m_oPasswords.Rows.Count == 0)
            {
                return false;
            }

            DataRow row = m_oPasswords.Rows[m_iIterator];
            foreach (DataColumn column in m_oPasswords.Columns)
            {
                // DBNull is not a string, so empty cells come back as null values in the
                // dictionary.
                dictRecord[column.ColumnName] = row[column] as string;
            }

            return true;
        }

        /// <summary>
        /// Return the number of records being stored.
        /// </summary>
        /// <returns>The number of records.</returns>
        public int GetNumRecords()
        {
            return m_oPasswords.Rows.Count;
        }

        /// <summary>
        /// Return the total max number of responses in the passwords file.
        /// </summary>
        /// <returns>The total number of responses allowed.</returns>
        public int GetTotalMaxResps()
        {
            // Each cell must hold an integer string. A DBNull cell, such as a row added without a
            // max value, makes the cast throw, and text that is not a number makes Parse throw.
            return m_oPasswords.AsEnumerable().Select(row => Int32.Parse((string)row[MaxRespsName])).Sum();
        }

        /// <summary>
        /// Open and read the passwords file.
        /// </summary>
        /// <param name="strFilename">String version of the name of the password file.</param>
        public void OpenFile(string strFilename)
        {
            m_strFilename = strFilename;
            ReadCsv();
        }

        /// <summary>
        /// Remove a column from the Passwords file.
        /// </summary>
        /// <param name="strCol">The name to be removed.</param>
        public void RemoveColumn(string strCol)
        {
            // Throws if the column does not exist.
            m_oPasswords.Columns.Remove(strCol);

            // When only "Max Respondents" remains, the rows hold no password data, so they are
            // dropped while the column itself is kept.
            if (m_oPasswords.Columns.Count == 1 && m_oPasswords.Columns[0].ColumnName.Equals(MaxRespsName))
            {
                m_oPasswords.Clear();
            }

            m_bHasChanged = true;
        }

        /// <summary>
        /// Remove multiple columns from the Passwords file.
        /// </summary>
        /// <param name="oCols">List of names to be removed.</param>
        public void RemoveColumns(List<string> oCols)
        {
            // Each name must exist. If one is missing, Remove throws partway through: the columns
            // before it are already gone and the change flag is not set.
            foreach (string column in oCols)
            {
                m_oPasswords.Columns.Remove(column);
            }

            if (m_oPasswords.Columns.Count == 1 && m_oPasswords.Columns[0].ColumnName.Equals(MaxRespsName))
            {
                m_oPasswords.Clear();
            }

            m_bHasChanged = true;
        }

        /// <summary>
        /// Rename a column in the passwords (DataTable).
        /// </summary>
        /// <param name="strNameOrig">The name of the column.</param>
        /// <param name="strName">The new name of the column.</param>
        public void RenameColumn(string strNameOrig, string strName)
        {
            // Renaming the last column moves the Max Respondents name; AddColumn and
            // GetColumnNames find it by name only.
            m_oPasswords.Columns[strNameOrig].ColumnName = strName;
            m_bHasChanged = true;
        }

        /// <summary>
        /// Update the passwords file to the file. This only happens when an Add or Edit is done.
        /// </summary>
        public void Update()
        {
            // Nothing is written unless something changed, so closing an unmodified file never
            // rewrites it.
            if (m_bHasChanged)
            {
                m_bHasChanged = false;
                m_oPasswords.AcceptChanges();
                // Opening the writer truncates the file. With no columns the file ends up empty.
                using (StreamWriter writer = new StreamWriter(m_strFilename))
                {
                    if (m_oPasswords.Columns.Count > 0)
                    {
                        WriteHeader(writer);
                        if (m_oPasswords.Rows.Count > 0)
                        {
                            WriteData(writer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read the passwords file into <see cref="m_oPasswords"/>.
        /// </summary>
        private void ReadCsv()
        {
            m_oPasswords.BeginLoadData();
            // Rows and columns are both cleared, so reopening replaces the whole schema with the
            // file's header.
            m_oPasswords.Clear();
            m_oPasswords.Columns.Clear();

            //If the file doesn't exist create an empty file.  Used for projects without a passwords file.
            if (!File.Exists(m_strFilename))
            {
                // An empty file is created so the CSV reader has something to open. It then yields
                // no headers and no rows.
                using (File.Create(m_strFilename))
                {
                }
            }

            // FileShare.ReadWrite lets the file be read while another handle still has it open for
            // writing.
            using (LumenWorks.Framework.IO.Csv.CsvReader csv =
                   new LumenWorks.Framework.IO.Csv.CsvReader(new StreamReader(File.Open(m_strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)), true))
            {
                string[] headers = csv.GetFieldHeaders();
                foreach (string header in headers)
                {
                    m_oPasswords.Columns.Add(header);
                }

                // Always add so the Import command doesn't need to.
                AddColumn(MaxRespsName);

                foreach (string[] line in csv)
                {
                    // A line with more fields than columns makes LoadDataRow throw. Shorter lines
                    // leave the trailing columns empty.
                    m_oPasswords.LoadDataRow(line, true);
                }
            }

            m_oPasswords.EndLoadData();
            m_oPasswords.AcceptChanges();
            // A freshly read file counts as unchanged even if "Max Respondents" was just added, so
            // it is not rewritten until something else changes.
            m_bHasChanged = false;
        }

        #region Output Section

        /// <summary>
        /// Write the Passwords' Header to a CSV file.
        /// </summary>
        /// <param name="writer">The file to write to.</param>
        /// <param name="bServer">Is for the Server version of passwords files.</param>
        private void WriteHeader(StreamWriter writer, bool bServer = false)
        {
            // Assumes there is at least one column; callers check Columns.Count first.
            int iLastIndex = m_oPasswords.Columns.Count - 1;
            for (int i = 0; i < iLastIndex; i++)
            {
                writer.Write(FormatCsvValueHelpers.FormatCsvString(m_oPasswords.Columns[i].ColumnName));
                writer.Write(",");
            }

            // Only the last column is renamed for the server file. That relies on "Max
            // Respondents" being kept last.
            writer.Write(bServer ? FormatCsvValueHelpers.FormatCsvString("max_respondents") : FormatCsvValueHelpers.FormatCsvString(m_oPasswords.Columns[iLastIndex].ColumnName));
            writer.WriteLine();
        }

        /// <summary>
        /// Write the Passwords' data to a CSV file.
        /// </summary>
        /// <param name="writer">The file to write to.</param>
        private void WriteData(StreamWriter writer)
        {
            // Write data lines
            var linesToWrite = m_oPasswords.AsEnumerable().Select(row => row.ItemArray.Select(FormatCsvValueHelpers.FormatForCSV).ToArray());

            foreach (string[] line in linesToWrite)
            {
                writer.WriteLine(string.Join(",", line));
            }
        }
        #endregion

        #region IEnumerable<DataRow> Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"></see> 
        /// object that can be used to iterate through the collection.</returns>
        public IEnumerator<DataRow> GetEnumerator()
        {
            foreach (DataRow row in m_oPasswords.AsEnumerable())
            {
                yield return row;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"></see> 
        /// object that can be used to iterate through the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
