/*
 * Writes respondents in the legacy choice format that LegacyChoiceFileReader parses. Create fixes
 * the target file, layout and none option. Each AddRespondent call then appends one respondent's
 * header line, demographics and tasks, and Close or Dispose flushes and releases the file. The
 * attribute count is taken from the first respondent with tasks and enforced on later ones.
 */
using System;
using System.Text;

namespace BRASATEC.Data.CBC
{
    public class LegacyChoiceFileWriter : IDisposable
    {
        private System.IO.StreamWriter _writer = null;
        private bool _constantSum = false;
        private int _numAttributes = 0;
        /// <summary>
        /// Numbers are formatted with en-US, so decimals use a period regardless of the machine's
        /// culture.
        /// </summary>
        private readonly System.Globalization.CultureInfo _locale = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
        private ChoiceTaskNoneOption _noneoption;

        public static readonly string FileFilter = BRASATEC.Data.CBC.LegacyChoiceFileReader.FileFilter;
        public static readonly string ChoFileFilter = BRASATEC.Data.CBC.LegacyChoiceFileReader.ChoFileFilter;
        public static readonly string ChoFileExtension = BRASATEC.Data.CBC.LegacyChoiceFileReader.ChoFileExtension;
        public static readonly string ChsFileExtension = BRASATEC.Data.CBC.LegacyChoiceFileReader.ChsFileExtension;

        private LegacyChoiceFileWriter()
        {
        }

        /// <summary>
        /// Overwrites any existing file and writes ASCII; a .chs name, in any case, selects the
        /// per-concept layout.
        /// </summary>
        public static LegacyChoiceFileWriter Create(string strFile, ChoiceTaskNoneOption none)
        {
            return new LegacyChoiceFileWriter
            {
                _writer = new System.IO.StreamWriter(strFile, false, Encoding.ASCII),
                _constantSum = strFile.EndsWith(".chs", true, null),
                _noneoption = none
            };
        }

        /// <summary>
        /// The header line carries the same five values in the order the reader expects. A
        /// respondent with no tasks before the first one that has tasks writes an attribute count
        /// of 0.
        /// </summary>
        public void AddRespondent(CBCRespondent resp)
        {
            if (resp.TaskCount > 0)
            {
                if (_numAttributes == 0)
                {
                    _numAttributes = resp.Tasks[0].NumAttributes;
                }
                else
                {
                    if (resp.Tasks[0].NumAttributes != _numAttributes)
                    {
                        throw new Exception(String.Format("The number of attributes {0} for respondent {1} does not match the previous respondents.", resp.Tasks[0].NumAttributes, resp.ID));
                    }
                }
            }

            int intNone = 0;
            switch (_noneoption)
            {
                case ChoiceTaskNoneOption.NotPresent: intNone = 0; break;
                case ChoiceTaskNoneOption.Present: intNone = 1; break;
                case ChoiceTaskNoneOption.DualResponse:
                    intNone = 2;
                    // This throws before anything is written for the respondent, so the file keeps
                    // only complete earlier respondents.
                    if (_constantSum)
                    {
                        throw new Exception("A .chs file is not compatible with dual-response none.");
                    }
                    break;
            }

            _writer.WriteLine("{0} {1} {2} {3} {4}", resp.ID, resp.DemographicCount, _numAttributes, resp.TaskCount, intNone);

            if (resp.DemographicCount > 0)
            {
                for (int i = 0; i < resp.DemographicCount; i++)
                {
                    _writer.Write("{0} ", resp.Demographics[i].ToString(_locale));
                }
                _writer.WriteLine();
            }

            if (_constantSum)
            {
                for (int i = 0; i < resp.TaskCount; i++)
                {
                    _writer.WriteLine("{0}", resp.Tasks[i].NumConcepts);

                    for (int j = 0; j < resp.Tasks[i].NumConcepts; j++)
                    {
                        for (int k = 0; k < resp.Tasks[i].NumAttributes; k++)
                        {
                            _writer.Write("{0} ", resp.Tasks[i][j, k].ToString(_locale));
                        }
                        _writer.WriteLine("{0}",resp.Tasks[i].Responses[j].ToString(_locale));
                    }
                }
            }
            else
            {
                for (int i = 0; i < resp.TaskCount; i++)
                {
                    int numConcepts = resp.Tasks[i].NumConcepts;
                    if (_noneoption == ChoiceTaskNoneOption.Present)
                    {
                        // The none concept is not written as a row; the reader recreates it as the
                        // extra row. For example, 4 stored concepts are written as 3.
                        numConcepts--;
                    }
                    _writer.WriteLine("{0} 1", numConcepts);
                    for (int j = 0; j < resp.Tasks[i].NumConcepts; j++)
                    {
                        if (_noneoption != ChoiceTaskNoneOption.Present || j != resp.Tasks[i].NoneConceptIndex)
                        {
                            for (int k = 0; k < resp.Tasks[i].NumAttributes; k++)
                            {
                                _writer.Write("{0} ", resp.Tasks[i][j, k].ToString(_locale));
                            }
                            _writer.WriteLine();
                        }
                    }

                    // The index is found over the full Responses array, including the none row,
                    // then made 1-based to match the reader's response index.
                    _writer.Write("{0} {1}", resp.Tasks[i].Responses.IndexOf(d => d == 1.0) + 1, resp.Tasks[i].ResponseTime);


                    if (_noneoption == ChoiceTaskNoneOption.DualResponse)
                    {
                        // Codes match the reader's mapping: 0 Missing, 1 WouldChoose, 2
                        // WouldNotChoose, each followed by the dual response time.
                        switch (resp.Tasks[i].DualResponseChoice)
                        {
                            case DualNoneResponse.Missing: _writer.Write(" 0 {0}", resp.Tasks[i].DualResponseTime); break;
                            case DualNoneResponse.WouldChoose: _writer.Write(" 1 {0}", resp.Tasks[i].DualResponseTime); break;
                            case DualNoneResponse.WouldNotChoose: _writer.Write(" 2 {0}", resp.Tasks[i].DualResponseTime); break;
                        }
                    }

                    _writer.WriteLine();
                }
            }
        }

        public void Close()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
