/*
 * Reads a respondent data file, one respondent per GetNext call. Each respondent is a header line
 * followed by as many "name,value" response lines as the header gives. Version 4 also expects a
 * blank line after each respondent. Each header is fixed width; a 64-character header is the
 * unversioned layout, and any other header starts with a four-digit version that chooses a parser.
 * The parsers and AccumulateResponseLines add entries to one AccumulateRespondentRecord.
 * _lineNumber counts every line read so that corruption messages can point at the line. Open must
 * come before GetNext, and Close or Dispose releases the reader.
 */
using System;
using BRASATEC.Extensions.Core;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Keeps an open StreamReader between calls, so it must be disposed or closed when reading
    /// ends.
    /// </summary>
    public class DatFileReader : IDisposable
    {
        private System.IO.StreamReader _reader;
        /// <summary>
        /// Counts lines read since Open, including headers, response lines and blank separator
        /// lines; used only in error messages.
        /// </summary>
        private int _lineNumber;
        /// <summary>
        /// Numbers respondents 1, 2, 3 in file order, whatever respondent number the header itself
        /// contains.
        /// </summary>
        private int _sequentialRespondentNumber;
        /// <summary>
        /// The unversioned field widths add up to this: 12 + 8 + 4 + 4 + 12 + 4 + 8 + 12 = 64.
        /// </summary>
        private const int UnversionedHeaderLength = 64;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatFileReader"/> class.
        /// </summary>
        public DatFileReader()
        {
            _reader = null;
            _lineNumber = 0;
            _sequentialRespondentNumber = 0;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DatFileReader"/> class.
        /// </summary>
        ~DatFileReader()
        {
            // Releases the reader when the owner never called Dispose; Close tolerates a reader
            // that is already null.
            Dispose();
        }

        /// <summary>
        /// Opens the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void Open(string fileName)
        {
            // Reopening resets both counters, so line numbers and sequential numbers start over
            // for each file.
            _reader = new System.IO.StreamReader(fileName);
            _lineNumber = 0;
            _sequentialRespondentNumber = 0;
        }

        /// <summary>
        /// Gets the next.
        /// </summary>
        /// <param name="respondentRecord">The respondent record.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// Thrown when a respondent header or response line in the data file is corrupt.
        /// </exception>
        public bool GetNext(ref AccumulateRespondentRecord respondentRecord)
        {
            // Reaching end of stream is the normal end of the file: the record is set to null and
            // false is returned.
            if (_reader.EndOfStream)
            {
                respondentRecord = null;
                return false;
            }

            _sequentialRespondentNumber++;
            // The sequential number is the first entry in the record, added before anything is
            // parsed.
            respondentRecord = new AccumulateRespondentRecord
            {
                { "sys_SequentialRespNum", _sequentialRespondentNumber.ToString() }
            };

            string headerLine = _reader.ReadLine();
            _lineNumber++;

            int fileVersion = 0;
            int responseCount;
            bool endOfRespondentMarkerExists = false;

            // Length alone selects the unversioned layout, so a 64-character line is never checked
            // for a version prefix.
            if (headerLine.Length == UnversionedHeaderLength)
            {
                responseCount = ParseUnversionedHeader(ref respondentRecord, ref headerLine);
                respondentRecord.Add("sys_DataFileVersion", "0");
            }
            else
            {
                fileVersion = GetFileVersion(ref headerLine);

                respondentRecord.Add("sys_DataFileVersion", fileVersion.ToString());

                switch (fileVersion)
                {
                    // Only version 4 has the blank line after each respondent, so the marker check
                    // is enabled only here.
                    case 4:
                        endOfRespondentMarkerExists = true;
                        responseCount = ParseV4Header(ref respondentRecord, ref headerLine);
                        break;

                    case 3:
                        responseCount = ParseV3Header(ref respondentRecord, ref headerLine);
                        break;

                    case 2:
                        responseCount = ParseV2Header(ref respondentRecord, ref headerLine);
                        break;

                    case 1:
                        responseCount = ParseV1Header(ref respondentRecord, ref headerLine);
                        break;

                    // Versions other than 1 to 4, including 0 written as "0000", are rejected as
                    // corrupt.
                    default:
                        throw new Exception(String.Format("The data file is corrupt. The following respondent header on line {0} contains an invalid version number:\n\n{1}", _lineNumber, headerLine));
                }
            }

            // fileVersion stays 0 for unversioned headers, which makes them use the legacy
            // variable renaming below.
            AccumulateResponseLines(respondentRecord, ref responseCount, ref fileVersion);
            if (endOfRespondentMarkerExists)
            {
                VerifyEndOfRespondentMarkerIsValid();
            }

            return true;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            _reader?.Close();
            _reader = null;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Converts the base36 respondent number to a numeric value.
        /// </summary>
        /// <param name="respondentNumber">The respondent number.</param>
        /// <returns></returns>
        internal static int ConvertAlphaRespNumToInt(string respondentNumber)
        {
            // Reads a trimmed, upper-cased base-36 number with digits 0-9 then A-Z; for example
            // "1Z" gives 1*36 + 35 = 71. Any other character counts as digit 0.
            respondentNumber = respondentNumber.Trim().ToUpper();

            int value = 0;
            for (int i = 0; i < respondentNumber.Length; i++)
            {
                int current = respondentNumber[i];
                if (current >= '0' && current <= '9')
                    current -= '0';
                else if (current >= 'A' && current <= 'Z')
                    current = (current - 'A') + 10;
                else current = 0;
                // Runs in the default unchecked context, so values beyond int.MaxValue, reachable
                // from six or more characters, wrap instead of throwing.
                value = (value * 36) + current;
            }
            return value;
        }

        private int GetFileVersion(ref string headerLine)
        {
            // Determine the DataFileVersion
            if (headerLine.Length < 4)
            {
                // Lines shorter than four characters cannot hold a version field.
                throw new Exception(String.Format("The data file is corrupt. The following respondent header on line {0} is invalid:\n\n{1}", _lineNumber, headerLine));
            }

            // The version is the first four characters, for example "0004" gives 4.
            if (!int.TryParse(headerLine.Substring(0, 4), out int fileVersion))
            {
                throw new Exception(String.Format("The data file is corrupt. The following respondent header on line {0} contains a non-numeric version number:\n\n{1}", _lineNumber, headerLine));
            }

            return fileVersion;
        }

        private int ParseUnversionedHeader(ref AccumulateRespondentRecord respondentRecord,
                                           ref string headerLine)
        {
            // Unversioned layout: user name 0-11, password 12-19, respondent number 20-23, status
            // 24-27, end time 28-39, response count 40-43, checksum 44-51, start time 52-63.
            respondentRecord.Add("sys_UserName", headerLine.Substring(0, 12).Trim());
            respondentRecord.Add("sys_Password", headerLine.Substring(12, 8).Trim());
            string respNum = headerLine.Substring(20, 4).Trim();
            respondentRecord.Add("sys_AlphaRespNum", respNum);
            respondentRecord.Add("sys_RespNum", ConvertAlphaRespNumToInt(respNum).ToString());
            string respStatus = headerLine.Substring(24, 4);
            string dispositionCode, status;
            // A status field with a blank fourth character holds only a status, for example "1   "
            // gives status "1" and no disposition code; otherwise the first three characters are
            // the disposition code and the fourth is the status, so "0055" gives "005" and "5".
            if (respStatus.Substring(3) == " ")
            {
                status = respStatus.Trim(); dispositionCode = "";
            }
            else
            {
                status = respStatus[3].ToString();
                dispositionCode = respStatus.Substring(0, 3);
            }
            respondentRecord.Add("sys_DispositionCode", dispositionCode.Trim());
            respondentRecord.Add("sys_RespStatus", status.Trim());
            respondentRecord.Add("sys_EndTime", headerLine.Substring(28, 12).Trim());
            string newStr = headerLine.Substring(40, 4).Trim();
            // The response count decides how many following lines belong to this respondent, so it
            // must be numeric.
            if (!int.TryParse(newStr, out int responseCount))
            {
                throw new Exception(String.Format("The data file is corrupt.  The following respondent header on line {0} contains a non-numeric value for the number of responses field.", _lineNumber));
            }
            respondentRecord.Add("sys_NumResponses", newStr);
            respondentRecord.Add("sys_PasswordChecksum", headerLine.Substring(44, 8).Trim());
            respondentRecord.Add("sys_StartTime", headerLine.Substring(52, 12).Trim());
            return responseCount;
        }

        private int ParseV4Header(ref AccumulateRespondentRecord respondentRecord,
                                  ref string headerLine)
        {
            // Version 4 stores the respondent number as a 9-character field and keeps it as text,
            // with no base-36 conversion and no sys_AlphaRespNum entry.
            respondentRecord.Add("sys_RespNum", headerLine.Substring(4, 9).Trim());
            respondentRecord.Add("sys_DispositionCode", headerLine.Substring(13, 3).Trim());
            respondentRecord.Add("sys_RespStatus", headerLine[16].ToString().Trim());
            respondentRecord.Add("sys_EndTime", headerLine.Substring(17, 12).Trim());
            string newStr = headerLine.Substring(29, 8).Trim();
            if (!int.TryParse(newStr, out int responseCount))
            {
                throw new Exception("The data file is corrupt.  The following respondent header on line " + _lineNumber.ToString() + " contains a non-numeric value for the number of responses field.");
            }
            respondentRecord.Add("sys_NumResponses", newStr);
            respondentRecord.Add("sys_PasswordChecksum", headerLine.Substring(37, 8).Trim());
            respondentRecord.Add("sys_StartTime", headerLine.Substring(45, 12).Trim());
            // Every version 4 field sits one column to the right of the version 3 layout because
            // of the wider respondent number; a header too short for these offsets makes Substring
            // throw ArgumentOutOfRangeException instead of the corrupt-file message.
            respondentRecord.Add("sys_RestartQuestion", headerLine.Substring(57, 40).Trim());
            return responseCount;
        }

        /// <summary>
        /// Versions 2 and 3 share the same offsets; the only difference is the restart question
        /// width, 40 here and 28 in version 2.
        /// </summary>
        private int ParseV3Header(ref AccumulateRespondentRecord respondentRecord,
                                  ref string headerLine)
        {
            string respNum = headerLine.Substring(4, 8).Trim();
            respondentRecord.Add("sys_AlphaRespNum", respNum);
            respondentRecord.Add("sys_RespNum", ConvertAlphaRespNumToInt(respNum).ToString());
            respondentRecord.Add("sys_DispositionCode", headerLine.Substring(12, 3).Trim());
            respondentRecord.Add("sys_RespStatus", headerLine[15].ToString().Trim());
            respondentRecord.Add("sys_EndTime", headerLine.Substring(16, 12).Trim());
            string newStr = headerLine.Substring(28, 8).Trim();
            if (!int.TryParse(newStr, out int responseCount))
            {
                throw new Exception(String.Format("The data file is corrupt. The following respondent header on line {0} contains a non-numeric value for the number of responses field.", _lineNumber));
            }
            respondentRecord.Add("sys_NumResponses", newStr);
            respondentRecord.Add("sys_PasswordChecksum", headerLine.Substring(36, 8).Trim());
            respondentRecord.Add("sys_StartTime", headerLine.Substring(44, 12).Trim());
            respondentRecord.Add("sys_RestartQuestion", headerLine.Substring(56, 40).Trim());
            return responseCount;
        }

        private int ParseV2Header(ref AccumulateRespondentRecord respondentRecord,
                                  ref string headerLine)
        {
            string respNum = headerLine.Substring(4, 8).Trim();
            respondentRecord.Add("sys_AlphaRespNum", respNum);
            respondentRecord.Add("sys_RespNum", ConvertAlphaRespNumToInt(respNum).ToString());
            respondentRecord.Add("sys_DispositionCode", headerLine.Substring(12, 3).Trim());
            respondentRecord.Add("sys_RespStatus", headerLine[15].ToString().Trim());
            respondentRecord.Add("sys_EndTime", headerLine.Substring(16, 12).Trim());
            string newStr = headerLine.Substring(28, 8).Trim();
            if (!int.TryParse(newStr, out int responseCount))
            {
                throw new Exception(String.Format("The data file is corrupt. The following respondent header on line {0} contains a non-numeric value for the number of responses field.", _lineNumber));
            }
            respondentRecord.Add("sys_NumResponses", newStr);
            respondentRecord.Add("sys_PasswordChecksum", headerLine.Substring(36, 8).Trim());
            respondentRecord.Add("sys_StartTime", headerLine.Substring(44, 12).Trim());
            respondentRecord.Add("sys_RestartQuestion", headerLine.Substring(56, 28).Trim());
            return responseCount;
        }

        private int ParseV1Header(ref AccumulateRespondentRecord respondentRecord,
                                  ref string headerLine)
        {
            // Version 1 puts the user name and password before the respondent number, so every
            // later field is shifted 20 columns from version 2.
            respondentRecord.Add("sys_UserName", headerLine.Substring(4, 12).Trim());
            respondentRecord.Add("sys_Password", headerLine.Substring(16, 8).Trim());
            string respNum = headerLine.Substring(24, 8).Trim();
            respondentRecord.Add("sys_AlphaRespNum", respNum);
            respondentRecord.Add("sys_RespNum", ConvertAlphaRespNumToInt(respNum).ToString());
            respondentRecord.Add("sys_DispositionCode", headerLine.Substring(32, 3).Trim());
            respondentRecord.Add("sys_RespStatus", headerLine[35].ToString().Trim());
            respondentRecord.Add("sys_EndTime", headerLine.Substring(36, 12).Trim());
            string newStr = headerLine.Substring(48, 8).Trim();
            if (!int.TryParse(newStr, out int responseCount))
            {
                throw new Exception(String.Format("The data file is corrupt. The following respondent header on line {0} contains a non-numeric value for the number of responses field.", _lineNumber));
            }
            respondentRecord.Add("sys_NumResponses", newStr);
            respondentRecord.Add("sys_PasswordChecksum", headerLine.Substring(56, 8).Trim());
            respondentRecord.Add("sys_StartTime", headerLine.Substring(64, 12).Trim());
            respondentRecord.Add("sys_RestartQuestion", headerLine.Substring(76, 28).Trim());
            return responseCount;
        }

        /// <summary>
        /// Reads exactly responseCount lines and adds each one as a name and value pair; the value
        /// is the text after the first comma, so later commas stay part of the value.
        /// </summary>
        private void AccumulateResponseLines(
            AccumulateRespondentRecord respondentRecord,
            ref int responseCount,
            ref int fileVersion)
        {
            // Read all the Response lines for this respondent
            for (int i = 0; i < responseCount; i++)
            {
                string nameValueString = _reader.ReadLine().Trim();
                _lineNumber++;
                // Break out the name-value pair available
                int charPos = nameValueString.IndexOf(',') + 1;
                if (charPos == 0)
                {
                    throw new Exception(string.Format("The data file is corrupt. Line {0} is missing a comma (,).", _lineNumber));
                }
                // When the comma is the last character after trimming, as in "Q1," or "Q1, ", the
                // line is used up but nothing is added.
                if (charPos < nameValueString.Length)
                {
                    string varName = nameValueString.Substring(0, charPos - 1).Trim();
                    string strValue = nameValueString.Substring(charPos).Trim();
                    // Remove null char padding from WBSIZ and XML structured variables:
                    if (strValue.IndexOf('\0') >= 0)
                    {
                        // Everything from the first null character on is cut off, for example
                        // "abc\0\0" becomes "abc".
                        strValue = strValue.Substring(0, strValue.IndexOf('\0'));
                    }
                    // The duplicate check uses the name as read, before renaming, and also catches
                    // names that match the sys_ entries added from the header.
                    if (respondentRecord.ContainsKey(varName))
                    {
                        throw new Exception(String.Format("The data file is corrupt. Line {0} contains a duplicate response. Please email support@vendor.example for assistance.", _lineNumber));
                    }

                    //old style variable names with no suffixes
                    if (fileVersion < 4)
                    {
                        // Only the prefix is rewritten, for example "CBCRAN1_2" becomes
                        // "CBC_Random1_2" and "CVA3" becomes "CVA_3".
                        if (varName.StartsWith("CBCRAN"))
                            varName = "CBC_Random" + varName.Substring(6);
                        else if (varName.StartsWith("CBCFIX"))
                            varName = "CBC_Fixed" + varName.Substring(6);
                        else if (varName.StartsWith("ACARAT"))
                            varName = "ACA_Rating" + varName.Substring(6);
                        else if (varName.StartsWith("ACAIMP"))
                            varName = "ACA_Importance" + varName.Substring(6);
                        else if (varName.StartsWith("ACAPAR"))
                            varName = "ACA_Pair" + varName.Substring(6);
                        else if (varName.StartsWith("ACACAL"))
                            varName = "ACA_Calibration" + varName.Substring(6);
                        else if (varName.StartsWith("CVA"))
                            varName = "CVA_" + varName.Substring(3);
                    }

                    respondentRecord.Add(varName, strValue);
                }
            }
        }

        private void VerifyEndOfRespondentMarkerIsValid()
        {
            // Read the End Response terminator, which is a blank line
            if (_reader.EndOfStream) return;

            string emptyLine = _reader.ReadLine();
            _lineNumber++;
            // A line that has only spaces is not empty, so it counts as corrupt too.
            if (!string.IsNullOrEmpty(emptyLine))
            {
                throw new Exception(String.Format("The data file is corrupt. Line {0} should be a blank line between respondents.", _lineNumber));
            }
        }
    }
}
