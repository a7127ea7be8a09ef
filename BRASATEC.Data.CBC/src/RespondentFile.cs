/*
 * Reads a CSV respondent file where each row holds an ID, an integer version and any number of
 * response values. Numbers are parsed with the given locale. Open detects and skips a header row,
 * SeekToBegin repeats that detection, and ReadNextRespondent returns one row per call until the
 * data ends.
 */
using System;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    public class RespondentFile : IDisposable
    {
        private string strFileName = string.Empty;

        private CSVFileReader filData = null;

        private System.Globalization.CultureInfo locale = null;

        private RespondentFile()
        {
        }

        ~RespondentFile()
        {
            this.Close();
        }

        /// <summary>
        /// The header check runs at once, so an empty file throws from Open.
        /// </summary>
        public static RespondentFile Open(string strFileName, System.Globalization.CultureInfo locale)
        {
            RespondentFile thisFile = new RespondentFile();
            thisFile.strFileName = strFileName;
            thisFile.locale = locale;

            thisFile.filData = CSVFileReader.Open(strFileName, locale);

            thisFile.ReadHeader();

            return thisFile;
        }

        #region internal functions

        public void Close()
        {
            if (filData != null)
            {
                filData.Close();
                filData = null;
            }
        }

        /// <summary>
        /// The header check is repeated after rewinding, so a header row is skipped again.
        /// </summary>
        public void SeekToBegin()
        {
            filData.SeekToBegin();
            ReadHeader();
        }

        /// <summary>
        /// For example, the row "R7,3,1,,2" gives ID R7, version 3 and responses 1, 0, 2. Returns
        /// false at end of data or when the ID cell is empty. Any parse error is rethrown with the
        /// file name and line.
        /// </summary>
        public bool ReadNextRespondent(out string strRespondent, out int iVersion, out double[] adResponses)
        {

            strRespondent = string.Empty;
            iVersion = -1;
            adResponses = null;

            if (filData == null)
            {
                throw new Exception("The file has not been opened.");
            }

            String[] tokens;
            try
            {
                tokens = filData.ReadLine();
                if ((tokens == null) || (tokens.Length == 0))
                {
                    return false;
                }

                int iIndex = 0;
                strRespondent = tokens[iIndex++];
                iVersion = int.Parse(tokens[iIndex++], this.locale);
                adResponses = new double[tokens.Length - 2];

                for (int i = 0; i < adResponses.Length; i++)
                {
                    adResponses[i] = 0.0;
                    // A blank cell becomes 0.0 instead of a parse error.
                    if (tokens[iIndex].Trim().Length > 0)
                    {
                        adResponses[i] = double.Parse(tokens[iIndex], this.locale);
                    }
                    iIndex++;
                }

                if (iIndex != tokens.Length)
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error in '{0}' on line {1}:\n{2}", this.strFileName, this.filData.Line, ex.Message));
            }

            if (strRespondent.Length == 0)
            {
                return false; //Really no respondent, must have gotten to end of file...
            }
            else
            {
                return true;
            }
        }

        #endregion

        #region internal

        /// <summary>
        /// The first row counts as a header if any cell fails to parse as a number under the
        /// locale. Otherwise the reader rewinds so that row is read as data.
        /// </summary>
        private void ReadHeader()
        {
            try
            {
                string[] tokens = filData.ReadLine();
                if (tokens == null)
                {
                    throw new Exception();
                }

                bool bIsHeader = false;
                foreach (string token in tokens)
                {                    
                    double d;
                    if (!double.TryParse(token, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, this.locale, out d))
                    {
                        bIsHeader = true;
                        break;
                    }
                }

                if (!bIsHeader)
                {
                    filData.SeekToBegin();
                }
            }
            catch
            {
                throw new Exception("There was an error attempting to read the header line.");
            }
        }

        #endregion

        public void Dispose()
        {
            this.Close();
        }
    }
}
