using System;
using System.Collections.Generic;

using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class is used to manage password files.
    /// Created by Lighthouse Studio in a binary format.
    /// </summary>
    public class PasswordFilesReader
    {
        #region Properties

        /// <summary>
        /// The max respondents allowed for each password.
        /// </summary>
        private readonly List<int> m_oMaxResps;

        /// <summary>
        /// The passwords.
        /// </summary>
        private readonly List<string> m_oPasswords;

        /// <summary>
        /// The passwords' "user names."
        /// </summary>
        private readonly List<string> m_oUserNames;

        /// <summary>
        /// True for case sensitivity on lookup.
        /// </summary>
        private bool m_bCaseSensitive;

        /// <summary>
        /// Gets a value indicating whether passwords are CaseSensitive.
        /// </summary>
        public bool CaseSensitive
        {
            get { return m_bCaseSensitive; }
        }

        /// <summary>
        /// The iterator for NextRecord().
        /// </summary>
        private int m_lIterator;

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordFilesReader"/> class.
        /// The assigned CaseSensitive variable is set to False.
        /// </summary>
        public PasswordFilesReader()
        {
            m_bCaseSensitive = false;
            m_lIterator = 0;
            m_oPasswords = new List<string>();
            m_oUserNames = new List<string>();
            m_oMaxResps = new List<int>();
        }

        #endregion
        #region Destruction

        /// <summary>
        /// Deletes password files (pidx.cgi and pNNN.cgi).
        /// </summary>
        /// <param name="strStudyPath">The file path to the password files.</param>
        /// <param name="strStudyName">The root file name of the password files.</param>
        public void DeleteFiles(string strStudyPath, string strStudyName)
        {
            int lNumPwdFiles = 0;
            Utf8File idxfile = null;
            string strFileName = "";

            try
            {
                // Files are named <study>pidx.cgi, with data files <study>p001.cgi and onward
                // using three-digit numbering. No index file means there is nothing to delete.
                strFileName = strStudyPath + "\\" + strStudyName + "pidx.cgi";
                if (!File.Exists(strFileName))
                {
                    return;
                }

                // Open password file and validate header
                idxfile = new Utf8File();
                idxfile.OpenForRead(strFileName);
                // The first 8 characters of the index hold the number of data files. Anything
                // non-numeric is treated as corruption.
                string strVerInfo = idxfile.Read(8).Trim();
                if (!strVerInfo.IsDouble(false))
                {
                    throw new Exception("Corrupt password index file.");
                }

                // Delete index file - materials are only needed at start of project.
                idxfile.Close();
                // The index is deleted before the data files. If a later delete fails, the
                // remaining data files can no longer be found by this method.
                File.Delete(strFileName);

                // Delete data files - if it exists
                lNumPwdFiles = Convert.ToInt32(strVerInfo);

                // A data file that is listed but absent is skipped here, whereas ReadFiles throws
                // for it.
                for (int lFile = 1; lFile <= lNumPwdFiles; lFile++)
                {
                    strFileName = strStudyPath + "\\" + strStudyName + "p" + lFile.ToString("000") + ".cgi";
                    if (File.Exists(strFileName))
                    {
                        File.Delete(strFileName);
                    }
                }
            }
            catch (Exception k)
            {
                // Only the message is rethrown, so the original exception type and stack trace are
                // lost.
                string strErrMsg = k.Message;
                if (idxfile != null)
                {
                    idxfile.Close();
                }
                throw new Exception(strErrMsg);
            }
        }

        /// <summary>
        /// Return the information for the next record and increment 
        /// the iterator.
        /// </summary>
        /// <param name="strUserName">String version of the user name for a password file.</param>
        /// <param name="strPassword">String version of a password entry.</param>
        /// <param name="lMaxResps">The Max responses the file is allowed to accept.</param>
        /// <returns>Pass-by-reference the next password file information in the list.</returns>
        public bool GetNext(ref string strUserName, ref string strPassword, ref int lMaxResps)
        {
            // Iteration continues from where the last ReadFiles left it. ReadFiles resets it to
            // the first record.
            if (m_lIterator >= m_oUserNames.Count)
            {
                return false;
            }

            strUserName = m_oUserNames[m_lIterator];
            strPassword = m_oPasswords[m_lIterator];
            lMaxResps = m_oMaxResps[m_lIterator];
            m_lIterator++;

            return true;
        }
        #endregion
        #region Modifications

        /// <summary>
        /// Read the information from the password files.
        /// </summary>
        /// <param name="strStudyPath">The path to the password files.</param>
        /// <param name="strStudyName">The root file name to the password files.</param>
        public void ReadFiles(string strStudyPath, string strStudyName)
        {
            int lNumPwdFiles = 0;
            int lNumRecords = 0;
            Utf8File utfFile = null;
            string strFileName = "";
            string strVerInfo = "";
            string strCase = "";
            string strPassword = "";
            string strUserName = "";
            string strMaxResps = "";

            // Earlier results are cleared first, so a missing index file leaves the reader empty
            // rather than stale.
            m_oPasswords.Clear();
            m_oUserNames.Clear();
            m_oMaxResps.Clear();
            m_lIterator = 0;

            try
            {

                strFileName = strStudyPath + "\\" + strStudyName + "pidx.cgi";
                if (!File.Exists(strFileName))
                {
                    return;
                }

                // Open password file and validate header
                utfFile = new Utf8File();
                utfFile.OpenForRead(strFileName);
                // Index layout: 8 characters for the file count, 1 skipped character, then a
                // 1-character case flag where only "1" means case-sensitive.
                strVerInfo = utfFile.Read(8).Trim();
                if (!strVerInfo.IsDouble(false))
                {
                    throw new Exception("Corrupt password index file.");
                }

                // IsDouble accepts values that Int32.Parse rejects, such as "1.5". Such a value
                // throws here with a parse message rather than the corrupt-index message.
                lNumPwdFiles = Int32.Parse(strVerInfo);
                utfFile.Read(1);

                // Read case flag.
                strCase = utfFile.Read(1).Trim();
                m_bCaseSensitive = (strCase == "1");
                utfFile.Close(); // And close it!


                for (int lFile = 1; lFile <= lNumPwdFiles; lFile++)
                {
                    strFileName = strStudyPath + "\\" + strStudyName + "p" + lFile.ToString("000") + ".cgi";

                    // Open password file and validate header
                    if (!File.Exists(strFileName))
                    {
                        throw new Exception("Missing password file.");
                    }
                    utfFile = new Utf8File();
                    utfFile.OpenForRead(strFileName);

                    // Material left over.
                    utfFile.Read(12);

                    strVerInfo = utfFile.Read(4);
                    if (!strVerInfo.IsDouble(false))
                    {
                        throw new Exception("Corrupt password file.");
                    }

                    lNumRecords = Convert.ToInt32(strVerInfo);

                    for (int lRecord = 1; lRecord <= lNumRecords; lRecord++)
                    {
                        // Each record is 48 characters wide: password 8, user name 12, 12 skipped,
                        // max respondents 6, then 10 skipped. Every Read must advance exactly this
                        // much, or later records shift.
                        strPassword = utfFile.Read(8).Trim();
                        strUserName = utfFile.Read(12).Trim();
                        utfFile.Read(12);
                        strMaxResps = utfFile.Read(6).Trim();

                        int parsedMaxResps;
                        if (!int.TryParse(strMaxResps, out parsedMaxResps))
                        {
                            throw new Exception("Corrupt password file.");
                        }

                        utfFile.Read(10);

                        m_oPasswords.Add(strPassword);
                        m_oUserNames.Add(strUserName);
                        // The max-respondents value was already validated by TryParse above, so
                        // this conversion does not throw.
                        m_oMaxResps.Add(Convert.ToInt32(strMaxResps));
                    }

                    utfFile.Close();
                }
            }
            catch (Exception k)
            {
                string strErrMsg = k.Message;
                {
                    // The same variable is reused for the index file and the data files. Closing
                    // whichever one is current covers both, though a file that was already closed
                    // is closed again.
                    var currentFile = utfFile;
                    if (currentFile != null)
                    {
                        currentFile.Close();
                    }
                }
                throw new Exception(strErrMsg);
            }
        }
        #endregion
    }
}
