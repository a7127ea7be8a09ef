/*
 * Validates study and file names and picks unused names. IsValidStudyName runs a fixed sequence of
 * checks and reports the first one that fails, using HasValidStudynameChars and
 * IsWindowsDeviceName. HasValidWindowsName applies the Windows file naming rules. MangleName
 * appends or increments a numeric suffix until the name is free.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class NamingHelpers
    {
        /// <summary>
        /// Determines whether the given studyname is valid.
        /// </summary>
        /// <param name="studyName">Name of the study.</param>
        /// <param name="error">The error message if invalid.</param>
        public static bool IsValidStudyName(this string studyName, out string error)
        {
            // The checks run in order and only the first failing one sets error; the method
            // returns true exactly when none of them did.
            error = null;
            if (string.IsNullOrWhiteSpace(studyName))
            {
                error = "Study name cannot be blank.";
            }
            else if (studyName.Length > 24)
            {
                error = $"Study name cannot be longer than {24} characters.";
            }
            else if (string.Compare(studyName, "temp", StringComparison.OrdinalIgnoreCase) == 0)
            {
                error = $"Study name '{studyName}' is not allowed.";
            }
            else if (HasValidStudynameChars(studyName) && IsWindowsDeviceName(studyName))
            {
                error = $"Study name '{studyName}' is a reserved device name.";
            }
            else if (studyName.IndexOf("err", StringComparison.OrdinalIgnoreCase) + 1 == 1)
            {
                error = "Study name cannot begin with 'err'.";
            }
            else if (!HasValidStudynameChars(studyName))
            {
                error = "Study name can only contain letters, numbers and \"_\".";
            }
            if (string.IsNullOrEmpty(error))
            {
                return true;
            }
            return false;
        }

        /// <summary>
         /// Checks if the given name only consists of valid characters. (A-Z, a-z, '_' and numbers)
         /// </summary>
        internal static bool HasValidStudynameChars(string strName)
        {
            // Returns true when no character falls outside letters, digits and underscore, which
            // means an empty string passes.
            return !Regex.IsMatch(strName, @"[^a-zA-Z0-9_]");
        }
        
        /// <summary>
        /// Checks if the given name has valid characters to appear in Windows.
        /// </summary>
        internal static bool HasValidWindowsName(string strName, out string strError)
        {
            // http://msdn.microsoft.com/en-us/library/aa365247(VS.85).aspx
            strError = null;
            // A null name counts as valid and leaves strError null.
            if (strName == null)
            {
                return true;
            }
            else if (strName.IndexOfAny(new[] { '<', '>', ':', '\"', '/', '\\', '|', '?', '*' }) != -1)
            {
                strError = "Name cannot contain any of the following characters:\r\n\r\n" + @"< > : "" / \ | ? *";
            }
            else if (strName.Any(c => c < 32))
            {
                strError = @"Name contains an illegal character.";
            }
            else if (strName.EndsWith("."))
            {
                strError = @"Name cannot end with a period.";
            }
            else if (strName.TrimEnd() != strName)
            {
                strError = @"Name cannot end with spaces.";
            }
            else if (IsWindowsDeviceName(strName))
            {
                strError = @"Name cannot be a reserved device name.";
            }
            return strError == null;
        }

        /// <summary>
        /// Checks if the name is one of the Windows device names which are reserved. They cannot be used for filenames or variables.
        /// </summary>
        internal static bool IsWindowsDeviceName(string strName)
        {
            // The comparison ignores case, and the repeated "con" collapses into a single set
            // entry.
            var setReserved = new HashSet<string>(
                new[]
                {
                    // http://msdn.microsoft.com/en-us/library/aa365247(VS.85).aspx
                    // http://web.archive.org/web/20090323134829/http://softwaretest.com/abstraktor-atdd/FAQ/features_of_atdd_filters/filter_construction_restriction_win_reserved_keywords.htm
                    "con", "aux", "nul", "prn", "cdfs", "udf", "vdef", "vfat", "lpt0", "lpt1", "lpt2", "lpt3", "lpt4", "lpt5", "lpt6", "lpt7", "lpt8", "lpt9",
                    "com0", "com1", "com2", "com3", "com4", "com5", "com6", "com7", "com8", "com9", "con", "true", "false", "clock"
                },
                StringComparer.OrdinalIgnoreCase);
            // Both the name without its extension and the whole name are tested, so "CON.txt" and
            // "com1" both count as reserved.
            return setReserved.Contains(Path.GetFileNameWithoutExtension(strName)) || setReserved.Contains(strName);
        }

        /// <summary>
        /// Mangles the given string to avoid it colliding with the name of one of the strings in the Set
        /// </summary>
        internal static string MangleName(string proposedName, ISet<string> oUsedNames)
        {
            var mangledProposedName = proposedName;
            var iSuffix = 1;

            // The lazy prefix needs at least one character and the suffix takes every trailing
            // digit. So "Q10" splits into "Q" and "10", and "123" splits into "1" and "23".
            var reSuffix = new Regex(@"(?<prefix>.+?)(?<suffix>\d+)$", RegexOptions.Compiled);

            // An unused proposedName is returned unchanged; otherwise "Q9" becomes "Q10". A name
            // without trailing digits, such as "Name", first becomes "Name1", and later rounds
            // increment that suffix through the regex branch. A digit run too large for int makes
            // int.Parse throw.
            while (oUsedNames.Contains(mangledProposedName))
            {
                var mSuffix = reSuffix.Match(mangledProposedName);
                if (mSuffix.Success)
                {
                    iSuffix = int.Parse(mSuffix.Groups["suffix"].Value) + 1;
                    mangledProposedName = mSuffix.Groups["prefix"].Value + iSuffix;
                }
                else
                {
                    mangledProposedName = proposedName + iSuffix;
                    iSuffix++;
                }
            }

            return mangledProposedName;
        }
    }
}
