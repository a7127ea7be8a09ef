/*
 * Wraps a ten-character symbolic permission string such as -rwxr-xr-x. Index 0 is the type
 * character, and indexes 1 to 9 are the owner, group and world read, write and execute slots. The
 * flag properties read single characters from that string. Two static helpers convert between the
 * symbolic form and three-digit octal, one triplet or digit at a time.
 */
using System;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    /// <summary>
    /// Converts between ordinal- and octal-notated file permissions.
    /// </summary>
    public class UnixFilePermissions
    {
        private readonly string symbolicPermissions;

        public UnixFilePermissions(string symbolicPermissions)
        {
            // Only the length is checked, not the content; a null string throws
            // NullReferenceException on .Length instead of reaching this ArgumentException.
            if (symbolicPermissions.Length != 10)
                throw new ArgumentException("Permissions string must be 10 characters long.", "symbolicPermissions");

            this.symbolicPermissions = symbolicPermissions;
        }

        public bool OwnerRead { get { return symbolicPermissions[1] == 'r'; } }
        public bool OwnerWrite { get { return symbolicPermissions[2] == 'w'; } }
        /// <summary>
        /// Each flag is true only for the exact letter, so special bits such as s or t in an
        /// execute slot read as false.
        /// </summary>
        public bool OwnerExecute { get { return symbolicPermissions[3] == 'x'; } }
        public bool GroupRead { get { return symbolicPermissions[4] == 'r'; } }
        public bool GroupWrite { get { return symbolicPermissions[5] == 'w'; } }
        public bool GroupExecute { get { return symbolicPermissions[6] == 'x'; } }
        public bool WorldRead { get { return symbolicPermissions[7] == 'r'; } }
        public bool WorldWrite { get { return symbolicPermissions[8] == 'w'; } }
        public bool WorldExecute { get { return symbolicPermissions[9] == 'x'; } }

        public override string ToString()
        {
            return symbolicPermissions;
        }

        /// <summary>
        /// Returns the permissions in octal notation.
        /// </summary>
        /// <returns>An octal string, describing the permissions of the file.</returns>
        public string ToOctalString()
        {
            return ToOctalString(symbolicPermissions);
        }

        /// <summary>
        /// Returns the supplied ordinal-notated permissions string in octal notation.
        /// </summary>
        /// <param name="ordinalString">Ordinal-notated permissions string, such as "rw-rw-rw-".</param>
        /// <returns>The octal representation of the given ordinal string, i.e. 666.</returns>
        public static string ToOctalString(string ordinalString)
        {
            // Requires at least ten characters with the type character first; a shorter string
            // makes Substring throw ArgumentOutOfRangeException.
            string[] ordinalStringChunks = new[]
            {
                ordinalString.Substring(1, 3), //user
                ordinalString.Substring(4, 3), //group
                ordinalString.Substring(7, 3) //other
            };

            var result = "";

            foreach (var chunk in ordinalStringChunks)
            {
                // Example: -rw-r--r-- splits into rw-, r-- and r--, giving 644. A chunk matching
                // no case, such as rws, adds no digit, so the result can be shorter than three
                // characters.
                switch (chunk)
                {
                    case "rwx":
                        result += "7";
                        break;
                    case "rw-":
                        result += "6";
                        break;
                    case "r-x":
                        result += "5";
                        break;
                    case "r--":
                        result += "4";
                        break;
                    case "-wx":
                        result += "3";
                        break;
                    case "-w-":
                        result += "2";
                        break;
                    case "--x":
                        result += "1";
                        break;
                    case "---":
                        result += "0";
                        break;
                }
            }

            return result;
        }

        public static string ToSymbolicString(string octalString)
        {
            // The type character is always written as '-', so converting a directory's permissions
            // to octal and back yields a leading '-' rather than 'd'.
            var sb = "-";
            var octalStringSplit = octalString;

            // Each digit becomes one triplet and any other character is skipped. For example, 755
            // gives -rwxr-xr-x, while a two-digit input gives seven characters, which the
            // constructor would reject.
            foreach (var t in octalStringSplit)
                switch (t)
                {
                    case '7':
                        sb += "rwx";
                        break;
                    case '6':
                        sb += "rw-";
                        break;
                    case '5':
                        sb += "r-x";
                        break;
                    case '4':
                        sb += "r--";
                        break;
                    case '3':
                        sb += "-wx";
                        break;
                    case '2':
                        sb += "-w-";
                        break;
                    case '1':
                        sb += "--x";
                        break;
                    case '0':
                        sb += "---";
                        break;
                }

            return sb;
        }
    }
}
