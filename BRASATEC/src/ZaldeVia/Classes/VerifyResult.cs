using System.Linq;
using System.Collections.Generic;
using Shared;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class contains the specific details about a result
    /// from a File.Verify() call on a specific file/question.
    /// </summary>
    public class VerifyResult : IVerifyResult
    {
        /// <summary>
        /// 1 is read as a warning and 2 as an error. Any other level, including the default 0, gets
        /// no prefix and is counted by neither.
        /// </summary>
        private int m_lErrorLevel = 0;
        // string used to output error messages.
        private string m_strErrorMessage = "";

        /// <summary>
        /// Constructor for the object that implements the IVerifyResult object.
        /// </summary>
        public VerifyResult()
        {
        }

        /// <summary>
        /// Constructor for the object that implements the IVerifyResult object.
        /// </summary>
        public VerifyResult(int iErrorLevel, string strErrorMessage)
        {
            this.ErrorLevel = iErrorLevel;
            this.ErrorMessage = strErrorMessage;
        }

        /// <summary>
        /// The error level of the result.
        /// </summary>
        public int ErrorLevel
        {
            get
            {
                return m_lErrorLevel;
            }
            set
            {
                m_lErrorLevel = value;
            }
        }

        /// <summary>
        /// A specific error message associated with the result.
        /// </summary>
        public string ErrorMessage
        {
            // The prefix is added on read, so setting "x" at level 2 reads back as "Error: x". The
            // stored text never carries the prefix.
            get
            {
                string iMessage = "";

                if (m_lErrorLevel == 2)
                {
                    iMessage = "Error: ";
                }
                else if (m_lErrorLevel == 1)
                {
                    iMessage = "Warning: ";
                }
                return iMessage + m_strErrorMessage;
            }
            set
            {
                m_strErrorMessage = value;
            }
        }
    }

    /// <summary>
    /// Counts and message strings re-scan the whole list on every call.
    /// </summary>
    public class VerifyResultCollection : List<VerifyResult>
    {
        public int ErrorCount
        {
            get { return this.Count(x => x.ErrorLevel == 2); }
        }

        public int WarningCount
        {
            get { return this.Count(x => x.ErrorLevel == 1); }
        }

        public string MessagesToString()
        {
            // Messages are joined by CRLF with their prefixes; an empty collection gives an empty
            // string.
            return string.Join("\r\n", this.Select(x => x.ErrorMessage));
        }

        public string WarningMessagesToString()
        {
            return string.Join("\r\n", this.Where(x => x.ErrorLevel == 1).Select(x => x.ErrorMessage));
        }

        public string ErrorMessagesToString()
        {
            return string.Join("\r\n", this.Where(x => x.ErrorLevel == 2).Select(x => x.ErrorMessage));
        }
    }
}
