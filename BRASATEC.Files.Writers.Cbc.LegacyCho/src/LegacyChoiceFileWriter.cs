using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Files.Writers.Cbc.LegacyCho
{
    /// This is a class that writes a .cho file and also a .chs file.
    public class LegacyChoiceFileWriter : IDisposable
    {
        #region Constructor
        /// <summary>
        /// [Constructor] Open a cho file so we can write data as it's available.
        /// </summary>
        /// <param name="fileName">the name of the file.</param>
        /// <param name="none">what CbcChoiceTaskNoneOption are we using?</param>
        public LegacyChoiceFileWriter(String fileName, CbcChoiceTaskNoneOption none)
        {
            _writer = new StreamWriter(fileName, false, Encoding.ASCII);
            // The .chs extension check ignores case, so "DATA.CHS" also selects constant-sum
            // output.
            _constantSum = fileName.EndsWith(ChsFileExtension, true, null);
            _noneoption = none;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Add a single respondent to the data.
        /// </summary>
        /// <param name="resp">the respondent to write out to the file.</param>
        public void AddRespondent(CbcRespondent resp)
        {
            if (resp.TaskCount > 0)
            {
                // The first respondent with tasks fixes the attribute count for the whole file.
                // Respondents with no tasks neither set nor check it, so a header written before
                // it is set shows 0 attributes.
                if (_numAttributes == 0)
                {
                    // Only the first task is compared; later tasks of the same respondent are
                    // assumed to have the same attribute count.
                    _numAttributes = resp.Tasks[0].NumAttributes;
                }
                else if (resp.Tasks[0].NumAttributes != _numAttributes)
                {
                    // the number of attributes in this task now has changed.
                    // can't make a CHO/CHS file, since format is fixed length.
                    throw new Exception(String.Format("The number of attributes {0} for respondent {1} does not match the previous respondents.", resp.Tasks[0].NumAttributes, resp.ID));
                }
            }
            // we have initialized everything we need.  Now write the respondent.
            int noneChoice = 0;
            switch (_noneoption)
            {
                case CbcChoiceTaskNoneOption.NotPresent:
                default:
                    break;
                case CbcChoiceTaskNoneOption.Present:
                    noneChoice = 1;
                    break;
                case CbcChoiceTaskNoneOption.DualResponse:
                    noneChoice = 2;
                    // Dual-response none is rejected for constant-sum files. The exception is
                    // thrown before this respondent writes anything, but earlier respondents stay
                    // in the file.
                    if (_constantSum)
                    {
                        throw new Exception("A .chs file is not compatible with dual-response none.");
                    }
                    break;
            }
            // Header layout is ID, demographic count, attribute count, task count, none code. The
            // none code is 0 for none, 1 for single response and 2 for dual response.
            _writer.WriteLine("{0} {1} {2} {3} {4}", resp.ID, resp.DemographicCount, _numAttributes, resp.TaskCount, noneChoice);
            if (resp.DemographicCount > 0)
            {
                // The en-US culture keeps a period as the decimal separator whatever the machine
                // culture is.
                _writer.WriteLine(String.Join(" ", resp.Demographics.Select<double, String>(x => x.ToString(_locale))));
            }
            if (_constantSum)
            {
                for (int tassk = 0; tassk < resp.TaskCount; ++tassk)
                {
                    _writer.WriteLine("{0}", resp.Tasks[tassk].NumConcepts);
                    for (int conceept = 0; conceept < resp.Tasks[tassk].NumConcepts; ++conceept)
                    {
                        // Each constant-sum concept line is its attribute levels followed by that
                        // concept's allocation from Responses.
                        _writer.Write(String.Join(" ", resp.Tasks[tassk][conceept].Select<double, String>(x => x.ToString(_locale))));
                        _writer.WriteLine(" {0}", resp.Tasks[tassk].Responses[conceept].ToString(_locale));
                    }
                }
            }
            else
            {
                for (int tassk = 0; tassk < resp.TaskCount; ++tassk)
                {
                    int numConcepts = resp.Tasks[tassk].NumConcepts;
                    // if the none option is SINGLE_RESPONSE, we can't include the None choice
                    // in the concepts list anymore.
                    if (_noneoption == CbcChoiceTaskNoneOption.Present)
                    {
                        // The header count drops by one so it matches the concept lines written
                        // below, which skip the none concept. A task with 4 concepts including
                        // none is written as "3 1".
                        numConcepts -= 1;
                    }
                    _writer.WriteLine("{0} 1", numConcepts);
                    for (int conceept = 0; conceept < resp.Tasks[tassk].NumConcepts; ++conceept)
                    {
                        // don't include the none concept for SINGLE_RESPONSE.
                        if (_noneoption != CbcChoiceTaskNoneOption.Present || conceept != resp.Tasks[tassk].NoneConceptIndex)
                        {
                            _writer.WriteLine(String.Join(" ", resp.Tasks[tassk][conceept].Select<double, String>(x => x.ToString(_locale))));
                        }
                    }
                    // The chosen concept is the first response equal to exactly 1, written
                    // 1-based, so a task whose third concept holds 1 writes 3. If no response
                    // equals 1, IndexOf's result plus one is written as-is.
                    _writer.Write("{0} {1}", resp.Tasks[tassk].Responses.IndexOf<double>((d) => { return d == 1; }) + 1, resp.Tasks[tassk].ResponseTime);
                    // print the dual response choice and time if we're in dual-response mode.
                    if (_noneoption == CbcChoiceTaskNoneOption.DualResponse)
                    {
                        // The dual-response codes are 0 for not answered, 1 for would choose and 2
                        // for would not choose. Any other value writes nothing, which leaves the line
                        // without these two fields.
                        switch (resp.Tasks[tassk].DualResponseChoice)
                        {
                            case CbcDualNoneResponse.Missing:
                                _writer.Write(" 0 {0}", resp.Tasks[tassk].DualResponseTime);
                                break;
                            case CbcDualNoneResponse.WouldChoose:
                                _writer.Write(" 1 {0}", resp.Tasks[tassk].DualResponseTime);
                                break;
                            case CbcDualNoneResponse.WouldNotChoose:
                                _writer.Write(" 2 {0}", resp.Tasks[tassk].DualResponseTime);
                                break;
                            default:
                                break;
                        }

                    }

                    // Ends the task's response line, whichever fields were written to it.
                    _writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Close the file.
        /// </summary>
        public void Close()
        {
            if (_writer != null)
            {
                _writer.Close();
                // Clearing the field lets Close run again without closing twice, so Dispose after
                // Close is harmless. Calling AddRespondent after closing fails on the null writer.
                _writer = null;
            }
        }

        /// <summary>
        /// [ImplementsInterface:System.IDisposable]
        /// Make sure the file is closed.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

        #region Member Variables
        private StreamWriter _writer;
        private bool _constantSum;
        private int _numAttributes;
        private readonly CultureInfo _locale = CultureInfo.CreateSpecificCulture("en-US");
        private CbcChoiceTaskNoneOption _noneoption = CbcChoiceTaskNoneOption.NotPresent;
        #endregion

        #region Public Constants
        /// <summary>
        /// Control Panel needs a dialog filter straight up, no methods.
        /// </summary>
        public static readonly String FileFilter = "Choice Data (*.cho;*.chs)|*.cho;*.chs";
        public static readonly String ChoFileFilter = "Choice Data (*.cho)|*.cho";
        public static readonly String ChoFileExtension = ".cho";
        public static readonly String ChsFileExtension = ".chs";
        #endregion
    }
}
