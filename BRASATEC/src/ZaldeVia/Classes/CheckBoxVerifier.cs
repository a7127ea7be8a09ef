using System.Collections.Generic;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload is either checked (1) or unchecked (0) exclusively
    /// </summary>
    public class CheckBoxVerifier : CategoryVerifier
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CheckBoxVerifier()
        {
            // The only valid codes are 0 and 1. MinChecks and MaxChecks are shown in the
            // description but are not checked in Verify.
            Categories = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("Unchecked", 0), new KeyValuePair<string, int>("Checked", 1) };
        }

        /// <summary>
        /// String representation of this Check Box verifier
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                StringBuilder sb = new StringBuilder(base.DefinedValidString);
                // Check limits given as script are shown as a placeholder instead of the raw text.
                sb.AppendFormat("\r\nMin Checks: {0}\r\nMax Checks: {1}", UnknownOrValue(MinChecks), UnknownOrValue(MaxChecks));
                return sb.ToString();
            }
        }

        /// <summary>
        /// The minimum checks constraint
        /// </summary>
        public string MinChecks { get; set; }

        /// <summary>
        /// The maximum checks constraint
        /// </summary>
        public string MaxChecks { get; set; }
    }
}
