/*
 * Wraps a DAO database file that holds a single password table. OpenFile opens or creates the file
 * and makes sure the table has a long-integer max-respondents column; it must run before any other
 * method, because they all use m_db. BeginRead opens a cursor on the table, each GetNextRecord
 * call copies one row and advances, and EndRead closes the cursor. CloseFile releases the cursors
 * and database, then compacts the file through a temporary copy when m_bNeedsCompact is set.
 */
using Alphaleonis.Win32.Filesystem;
using DAO;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class PasswordDatabase
    {
        #region Constants
        private const string m_strTable = "tblPasswords";
        /// <summary>
        /// Column-name prefixes that IsSystemColumn matches case-insensitively at the start of a
        /// name, hiding those columns from GetColumnNames.
        /// </summary>
        private const string m_strModifiedPrefix = "MOD ";
        private const string m_strSortFieldPrefix = "SORT ";
        #endregion

        #region Members
        private string m_strFilename = "";
        /// <summary>
        /// When true, CloseFile compacts the file once and then clears the flag.
        /// </summary>
        private bool m_bNeedsCompact;
        private Recordset m_rstPwds;
        private Database m_db;
        /// <summary>
        /// Read cursor opened by BeginRead, advanced by GetNextRecord, and closed by EndRead or
        /// CloseFile.
        /// </summary>
        private Recordset m_rst;
        #endregion

        #region Init
        public PasswordDatabase()
        {
            m_bNeedsCompact = false;
        }

        /// <summary>
        /// EndRead runs before CloseFile, and both check for null, so an earlier explicit close
        /// leaves nothing more to release here.
        /// </summary>
        ~PasswordDatabase()
        {
            EndRead();
            CloseFile();
        }
        #endregion

        #region Properties
        public string MaxRespsName { get { return ("Max Respondents"); } }
        #endregion

        #region Events
        #endregion

        #region Methods
        public void BeginRead()
        {
            // On an empty table EOF is already true, so MoveFirst is skipped and the first
            // GetNextRecord returns false.
            m_rst = m_db.OpenRecordset(m_strTable);
            if (m_rst.EOF == false)
            {
                m_rst.MoveFirst();
            }
        }

        public void CloseFile()
        {
            string strTempFile = "";

            if (m_rstPwds != null)
            {
                m_rstPwds.Close();
                m_rstPwds = null;
            }

            if (m_rst != null)
            {
                m_rst.Close();
                m_rst = null;
            }

            if (m_db != null)
            {
                m_db.Close();
                m_db = null;
            }

            if (m_bNeedsCompact == true)
            {
                DBEngine oEngine = new DBEngine();

                // GetTempFileName creates an empty file, which is deleted because CompactDatabase
                // needs a destination that does not yet exist.
                strTempFile = Path.GetTempFileName();
                if (File.Exists(strTempFile) == true)
                    { File.Delete(strTempFile); }

                // The compacted copy then overwrites the original file, and the temporary file is
                // removed.
                oEngine.CompactDatabase(m_strFilename, strTempFile);
                File.Copy(strTempFile, m_strFilename, true);
                File.Delete(strTempFile);

                m_bNeedsCompact = false;
            }
        }
 
        public void EndRead()
        {
            if (m_rst != null)
            {
                m_rst.Close();
                m_rst = null;
            }
        }

        /// <summary>
        /// Returns user columns in table order, leaving out system columns; the list is empty if
        /// the table is missing.
        /// </summary>
        public List<string> GetColumnNames()
        {
            string strName = "";
            List<string> colList = new List<string>();
            TableDef oTableDef = GetTable();

            if (oTableDef != null)
            {
                foreach (Field oField in oTableDef.Fields)
                {
                    strName = oField.Name;
                    if (IsSystemColumn(strName) == false)
                        { colList.Add(strName); }
                }
            }

            return colList;
        }
 
        /// <summary>
        /// Requires BeginRead first. Non-null fields of the current row go into dictRecord,
        /// including system columns; for example, Name="a", Max Respondents=1 and Code=null give
        /// two entries. At EOF the dictionary is left empty and false is returned.
        /// </summary>
        public bool GetNextRecord(Hashtable dictRecord)
        {
            dictRecord.Clear();

            if (m_rst.EOF == true)
            {
                return false;
            }

            foreach (Field oField in m_rst.Fields)
            {
                if (Convert.IsDBNull(oField.Value) == false)
                    { dictRecord.Add(oField.Name, oField.Value); }
            }

            m_rst.MoveNext();

            return true;
        }
    
        public void OpenFile(string strFilename)
        {
            Field f = null;
            DBEngine oEngine = new DBEngine();

            if (File.Exists(strFilename) == true)
            {
                m_db = oEngine.OpenDatabase(strFilename);
            }
            else
            {
                // A missing file is created with a fixed locale and code-page connect string.
                m_db = oEngine.CreateDatabase(strFilename, ";LANGID=0x0409;CP=1252;COUNTRY=0");
            }
 
            // Look for the column that stores the ideal # of respondents
            bool bHasMaxResps = false;
 
            // Look for the column that stores the ideal # of respondents
            TableDef oTableDef = GetTable();
            bool bAddTable = false;

            // A new table def is appended only after the column is added, because DAO needs at
            // least one field on a table before it can be appended.
            if (oTableDef == null)
            {
                bAddTable = true;
                oTableDef = m_db.CreateTableDef(m_strTable);
            }
 
            //Locate the column
            foreach (Field oField in oTableDef.Fields)
            {
                f = oField;

                if (f.Name == MaxRespsName)
                {
                    bHasMaxResps = true;
                    break;
                }
            }
 
            // Add a ideal resp column if it hasn't been created.
            f = null;
            if (!bHasMaxResps)
            {
                f = oTableDef.CreateField(MaxRespsName, DataTypeEnum.dbLong);
                // Rows added without a value for this column get 1.
                f.DefaultValue = 1;
                oTableDef.Fields.Append(f);
            }

            if (bAddTable == true)
            {
                m_db.TableDefs.Append(oTableDef);
            }

            // Kept so CloseFile knows which file to compact.
            m_strFilename = strFilename;
        }
        #endregion

        #region Internals
        /// <summary>
        /// Returns null when no table named m_strTable exists.
        /// </summary>
        private TableDef GetTable()
        {
            TableDef oTheTable = null;

            //Locate the table
            oTheTable = null;
            foreach (TableDef oTable in m_db.TableDefs)
            {
                if (oTable.Name == m_strTable)
                {
                    oTheTable = oTable;
                    break;
                }
            }
 
            return (oTheTable);
        }

        /// <summary>
        /// Example: "Max Respondents" (exact case) and "mod Score" are system columns; "Score" is
        /// not.
        /// </summary>
        private bool IsSystemColumn(string strColumnName)
        {
            bool bResult = false;

            if (strColumnName == MaxRespsName
                || strColumnName.StartsWith(m_strModifiedPrefix, StringComparison.OrdinalIgnoreCase) == true
                || strColumnName.StartsWith(m_strSortFieldPrefix, StringComparison.OrdinalIgnoreCase) == true)
                { bResult = true; }

            return (bResult);
        }
        #endregion
    }
}
