using System;
using System.Collections;

using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Interface to allow import of some text file formats.
    /// </summary>
    public class TextFileReader : Interfaces.ITextFileReader
    {
        /// <summary>
        /// The open text file.
        /// </summary>
        private TextStream m_oTextFile;

        /// <summary>
        /// The number of fields per respondent, or -1 if not yet known.
        /// </summary>
        private int m_lNumFieldsPerRespondent;

        /// <summary>
        /// The number of records read so far.
        /// </summary>
        private int m_lNumRecordsRead;

        /// <summary>
        /// True if each line holds exactly one respondent.
        /// </summary>
        private bool m_bOneLinePerRespondent;

        /// <summary>
        /// The name of the text file.
        /// Used in extraneous text file messages.
        /// </summary>
        private string m_strTextFileName = "";

        /// <summary>
        /// The field delimiter.
        /// </summary>
        private string m_strFieldDelimiter = "";

        /// <summary>
        /// The missing value defined by the file.
        /// </summary>
        private string m_strMissingValue = "";

        /// <summary>
        /// The text field delimiter.
        /// </summary>
        private string m_strTextDelimiter = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFileReader"/> class.
        /// </summary>
        public TextFileReader()
        {
            m_oTextFile = null;
            m_strFieldDelimiter = ",";
            m_strMissingValue = "";
            // -1 means the field count is unknown. In one-line mode the first line then sets it.
            m_lNumFieldsPerRespondent = -1;
            m_lNumRecordsRead = 0;
            m_bOneLinePerRespondent = true;
            m_strTextDelimiter = "\"";
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="TextFileReader"/> class.
        /// </summary>
        ~TextFileReader()
        {
            // The finalizer only closes the stream as a fallback. Callers are expected to call
            // CloseFile.
            if (m_oTextFile != null)
            {
                m_oTextFile.CloseFile();
                m_oTextFile = null;
            }
        }

        /// <summary>
        /// The implied delimiter.
        /// </summary>
        public string FieldDelimiter
        {
            set { m_strFieldDelimiter = value; }
        }

        /// <summary>
        /// The missing value designator.
        /// </summary>
        public string MissingValue
        {
            set { m_strMissingValue = value; }
        }

        /// <summary>
        /// The magic number of fields per line if it is known.
        /// </summary>
        public int NumFieldsPerRespondent
        {
            set { m_lNumFieldsPerRespondent = value; }
        }

        /// <summary>
        /// The count of records read.
        /// </summary>
        public int NumRecordsRead
        {
            get { return m_lNumRecordsRead; }
        }

        /// <summary>
        /// Indicator if there is one line per respondent.
        /// If this field is false then it is assumed that lines will have NumFieldsPerRespondent
        /// fields.  If a CR is encountered before that then the remainder of the fields
        /// will be filled with MissingValue.
        /// </summary>
        public bool OneLinePerRespondent
        {
            set { m_bOneLinePerRespondent = value; }
        }

        /// <summary>
        /// The field delimiter for strings.
        /// </summary>
        public ETextFieldDelimiter.Enum TextFieldDelimiter
        {
            set
            {
                // A value not listed in the switch leaves the previous delimiter unchanged.
                switch (value)
                {
                    case ETextFieldDelimiter.Enum.DOUBLE_QUOTE_DELIMITER:
                        m_strTextDelimiter = "\"";
                        break;
                    case ETextFieldDelimiter.Enum.SINGLE_QUOTE_DELIMITER:
                        m_strTextDelimiter = "'";
                        break;
                    case ETextFieldDelimiter.Enum.NO_DELIMITER:
                        m_strTextDelimiter = "";
                        break;
                }
            }
        }

        /// <summary>
        /// Close the text file.
        /// </summary>
        public void CloseFile()
        {
            if (m_oTextFile != null)
            {
                m_oTextFile.CloseFile();
                m_oTextFile = null;
            }
        }

        /// <summary>
        /// Get the next record as a hashtable.
        /// System.Collections.Hashtable symbol was used to make it easier to tell 
        /// what type this method returns as well as make reading the file easier.
        /// </summary>
        /// <returns>The next record as a hashtable. The user must ensure the object is non-null before accessing.</returns>
        public System.Collections.Hashtable GetNextRecord()
        {
            Hashtable oRecord = null;
            bool bFinished = false;
            string strField = "";
            try
            {
                if (m_oTextFile == null)
                {
                    throw new Exception("GetNextRecord() failed.  Text file is not open.");
                }

                // Hashtable keys are the zero-based field positions, so equal field values are
                // kept and the field order can be recovered from the keys.
                oRecord = new Hashtable();

                // Read through the next n fields for the respondent or until the text file ends
                while (GetNextField(ref bFinished, ref strField))
                {
                    oRecord.Add(oRecord.Count, strField);

                    // In one-line mode the first line fixes the expected field count, and every
                    // later line must match it.
                    if (m_bOneLinePerRespondent && bFinished)
                    {
                        if (m_lNumFieldsPerRespondent == -1)
                        {
                            m_lNumFieldsPerRespondent = oRecord.Count;
                            break;
                        }

                        if (m_lNumFieldsPerRespondent != oRecord.Count)
                        {
                            throw new Exception(String.Format("Error reading text file.  Line {0} has {1} field(s) but {2} field(s) were expected.", m_oTextFile.Line, oRecord.Count, m_lNumFieldsPerRespondent));
                        }

                        break;
                    }

                    // In multi-line mode a record ends after exactly the expected number of
                    // fields, even partway through a line.
                    if (!m_bOneLinePerRespondent && m_lNumFieldsPerRespondent == oRecord.Count) // Right number of fields?
                    {
                        break;
                    }
                }

                // Fill out record with MissingData if necessary
                if (!m_bOneLinePerRespondent && oRecord.Count > 0)
                {
                    // A record cut short by end of file is padded with the missing value.
                    while (oRecord.Count < m_lNumFieldsPerRespondent)
                    {
                        oRecord.Add(oRecord.Count, m_strMissingValue);
                    }
                }

                // Returning an empty table signals end of file, and such a call is not counted as
                // a record read.
                if (oRecord.Count > 0)
                {
                    m_lNumRecordsRead++;
                }

                return oRecord;
            }
            catch (Exception k)
            {
                // All errors are rewrapped with the line and file name. If the file was never
                // opened, m_oTextFile is null here and this line throws a NullReferenceException
                // instead.
                throw new Exception(String.Format("The following error occurred while reading line {0} the file \"{1}\":\n\n{2}", m_oTextFile.Line, m_strTextFileName, k.Message));
            }
        }

        /// <summary>
        /// Open a text file for reading.
        /// </summary>
        /// <example>
        /// <code>
        /// BRASATEC.ZaldeVia.Classes.TextFileReader oFileIn = new BRASATEC.ZaldeVia.Classes.TextFileReader();
        ///
        /// oFileIn.FieldDelimiter = ",";
        ///	oFileIn.MissingValue = ".";
        ///
        /// oFileIn.NumFieldsPerRespondent = oQDB.NumFieldsPerRespondent;
        /// oFileIn.TextFieldDelimiter = oLoadForm.TextFieldDelimiter;
        /// oFileIn.OneLinePerRespondent = oLoadForm.OneLinePerRespondent;
        /// oFileIn.OpenFile(@"C:\myFile.txt");
        /// while (true) {
        ///		System.Collections.Hashtable oRecord = oFileIn.GetNextRecord();
        /// 	if (oRecord.Count == 0) {
        ///			break;
        ///		}
        ///	 // ...
        /// }
        /// oFileIn.CloseFile();
        /// </code>
        /// </example>
        /// <param name="strFileName">The name of the text file.</param>
        public void OpenFile(string strFileName)
        {
            CloseFile();
            if (!File.Exists(strFileName))
            {
                throw new Exception("Cannot open the file \"" + strFileName + "\".  It does not exist.");
            }

            // Multi-line mode cannot work out where a record ends, so the field count must be set
            // before the file is opened.
            if (m_lNumFieldsPerRespondent == -1 && !m_bOneLinePerRespondent)
            {
                throw new Exception("Cannot open the file \"" + strFileName + "\".  Text file reader class not fully initialized.");
            }

            m_oTextFile = new TextStream();
            m_oTextFile.OpenFile(strFileName);

            if (m_bOneLinePerRespondent)
            {
                // In one-line mode the count is reset, so each opened file learns its own count
                // from its first line.
                m_lNumFieldsPerRespondent = -1;
            }
            m_strTextFileName = strFileName;
            m_lNumRecordsRead = 0;
        }

        /// <summary>
        /// Read the next field from the line.  The field may contain spaces.
        /// </summary>
        /// <param name="bFinishedReadingLine">true if reached end of line, otherwise false.</param>
        /// <param name="strField">The next delimited field from the text file.</param>
        /// <returns>True if strField was read; False for end-of-file.</returns>
        private bool GetNextField(ref bool bFinishedReadingLine, ref string strField)
        {
            string strChar = "";

            if (m_oTextFile.EndOfStream)
            {
                return false;
            }

            bool bIsBalanced = false;
            bool bControlfile = false;
            bool bLeadingChar = true;

            bFinishedReadingLine = false;
            strField = "";

            while (!m_oTextFile.EndOfStream)
            {
                strChar = m_oTextFile.Read(1);

                // With no text delimiter, m_strTextDelimiter is "", which never equals a
                // 1-character read, so quoting is off.
                if (strChar == m_strTextDelimiter)
                {
                    // A delimiter only opens a quoted field when it is the very first character of
                    // the field.
                    if (bLeadingChar)
                    {
                        bIsBalanced = true;
                        bLeadingChar = false;
                        continue;
                    }

                    // Inside quotes, two delimiters in a row produce one literal delimiter. For
                    // example, "a""b" is read as a"b.
                    if (bControlfile)
                    {
                        bControlfile = false;
                        strField += m_strTextDelimiter;
                    }
                    else if (bIsBalanced)
                    {
                        // This quote may close the field or start an escaped pair; the next
                        // character decides which.
                        bControlfile = true;
                    }
                    else
                    {
                        throw new Exception("Illegal Text Delimiter Character or Misspecified File Format.");
                    }

                    continue;
                }
                else if (strChar == m_strFieldDelimiter)
                {
                    // With space as the field delimiter, leading spaces are skipped, so runs of
                    // spaces act as one separator.
                    if (m_strFieldDelimiter == " " & bLeadingChar)
                    {
                        continue;
                    }

                    // Inside an open quote, a field delimiter is kept as part of the field text.
                    if (!bIsBalanced || (bIsBalanced && bControlfile))
                    {
                        break;
                    }

                    strField += m_strFieldDelimiter;
                    continue;
                }
                else if (strChar == "\r" || strChar == "\n")
                {
                    // A quoted field that is still open at a line break is an error, so quoted
                    // fields cannot span lines.
                    if (bIsBalanced && !bControlfile)
                    {
                        throw new Exception("Missing the closing Text Delimiter Character or Misspecified File Format.");
                    }

                    if (strChar == "\r")
                    {
                        // Consumes the character after \r, expected to be the \n of a CRLF pair.
                        // After a lone \r, this swallows the first character of the next line.
                        strChar = m_oTextFile.Read(1);
                    }

                    bFinishedReadingLine = true;

                    break;
                }

                bLeadingChar = false;
                strField += strChar;
            }

            // Blank or whitespace-only fields are replaced by the missing value, and so is a
            // quoted field that is empty.
            if (strField.Trim() == "")
            {
                strField = m_strMissingValue;
            }

            return true;
        }
    }
}
