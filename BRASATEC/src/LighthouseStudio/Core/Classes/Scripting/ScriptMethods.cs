using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.PerlWriter;

namespace LighthouseStudio.Core.Classes.Scripting
{
    /// <summary>
    /// This class is used by our server side processes
    /// to help pull out single line ClikScript programs
    /// that need to be run for server-side flow control.
    /// These pre-built functions are contained in the global
    /// BETTERLIGHTHOUSELIBRARY (bll) dependency program.
    /// </summary>
    internal static class ScriptMethods
    {
        /// <summary>
        /// Easy method to check a string to see if it contains our special
        /// tag signatures to help identify it as a doubly embedded program
        /// </summary>
        /// <param name="str">string</param>
        /// <returns>true or false</returns>
        public static bool IsTaggedScript(string str)
        {
            // Anything shorter than the two tags together cannot be tagged. "[%%]", with an empty
            // body, counts as tagged.
            if (str.Length < StartTag.Length+EndTag.Length)
            {
                return false;
            }
            else if (str.Substring(0, StartTag.Length) != StartTag)
            {
                return false;
            }
            else if (str.Substring(str.Length - EndTag.Length) != EndTag)
            {
                return false;
            }
            return true;
        }

        public static string TagScript(string strScript)
        {
            return StartTag + strScript + EndTag;
        }

        public static string UnTagScript(string strTaggedScript)
        {
            // Trimming first lets text with whitespace around the tags still be untagged. Untagged
            // input comes back trimmed but otherwise unchanged.
            string strTmp = strTaggedScript.Trim();
            if (IsTaggedScript(strTmp))
            {
                strTmp = strTmp.Substring(StartTag.Length);
                strTmp = strTmp.Substring(0,strTmp.Length - EndTag.Length);
            }
            return strTmp;
        }

        /// <summary>
        /// A method that will convert a ClikScript embedded data string into
        /// a string of Perl embeded in ClikScript
        /// </summary>
        /// <param name="strText">string that contains ClikScript and the script is signaled by [% ... %]</param>
        /// <param name="symbolTable">symbol table</param>
        /// <returns>string that represents the Perl string nested within the CS script</returns>
        public static string EmbeddedScriptToEmbeddedPerl(string strText, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            var sb = new StringBuilder();
            // The lazy ".+?" with Singleline matches each [% ... %] block up to its first closing
            // tag, across line breaks. An empty "[%%]" is not matched.
            var reg = new Regex(Regex.Escape(StartTag) + ".+?" + Regex.Escape(EndTag), RegexOptions.Singleline);

            // Split yields the text between matches, so the array is always one longer than the
            // match count. The loop interleaves each piece with its translated match, and the
            // final piece is appended last.
            string[] strarrText = reg.Split(strText);
            MatchCollection matches = reg.Matches(strText);
            for(int i=0;i<matches.Count;++i)
            {
                // The matched value still contains its tags, and ScriptToPerl removes them before
                // translating.
                sb.Append(strarrText[i] + StartTag + ScriptToPerl(matches[i].Value, symbolTable, configuration) + EndTag);
            }
            sb.Append(strarrText[strarrText.Length-1]);
            return sb.ToString();
        }

        /// <summary>
        /// A method that will pull a ClikScript embedded program and translate it into Perl.
        /// 
        /// Here we first translate the embedded script to Perl, then tag that script as doubly
        /// embedded.
        /// </summary>
        /// <param name="strScript">string</param>
        /// <param name="symbolTable">symbol table</param>
        /// <returns>string that represents the embedded script translated to Perl and tagged.</returns>
        public static string ScriptToEmbeddedPerl(string strScript, ICalvaVelSymbolTable symbolTable,
            ICalvaVelConfiguration configuration)
        {
            return TagScript(ScriptToPerl(strScript,symbolTable, configuration));
        }

        public static string ScriptToPerl(string strScript, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            // No culture is passed, so the translator uses whatever it does for a null culture.
            return new PerlTranslator(symbolTable, configuration, (CultureInfo)null).Translate(UnTagScript(strScript));
        }

        /// <summary>
        /// BLL (Better Lighthouse Library) signature.  Client programs can include or not include the use of the BLL.
        /// </summary>
        private const string BLLSignature = "var GLOBAL_BETTERLIGHTHOUSELIBRARY";

        /// <summary>
        /// Starting tag ([%) for tagged/doubly embedded script.
        /// </summary>
        public const string StartTag = "[%";

        /// <summary>
        /// Ending tag (%]) for tagged/doubly embedded script.
        /// </summary>
        public const string EndTag = "%]";

        /// <summary>
        /// Indicates if the script text contains the BLL (Better Lighthouse Library) signature.
        /// </summary>
        /// <param name="scriptText">The script text to consider.</param>
        /// <returns>True if the script contains the BLL signatures.</returns>
        public static bool ContainsBLLSignature(string scriptText)
        {
            // Null script text gives false instead of throwing. The match is ordinal and
            // case-sensitive.
            return scriptText?.Contains(BLLSignature) ?? false;
        }
    }
}
