/*
 * Holds a Unix permission set as a ten-character symbolic string, such as "-rwxr-x---", and
 * converts between that form and three-digit octal, such as "750". The constructor accepts either
 * form and validates it with the static checks. It normalises octal input to symbolic with a '-'
 * file type, so the nine flag properties and ToOctalString can read fixed positions of one stored
 * string. The static helpers also work on raw strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.Ftp.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class UnixFilePermissions
    {
        /// <summary>
        /// Always ten characters once construction succeeds: index 0 is the file type, 1-3 owner,
        /// 4-6 group and 7-9 world.
        /// </summary>
        private readonly string _symbolicPermissions;

        public UnixFilePermissions(string permissions)
        {
            if (string.IsNullOrWhiteSpace(permissions))
            {
                throw new ArgumentException("Permissions cannot be null or empty.", nameof(permissions));
            }

            // Symbolic form is checked first; since it needs length 10 and octal needs length 3,
            // at most one check can match.
            if (IsValidSymbolicPermissions(permissions))
            {
                _symbolicPermissions = permissions;
                return;
            }

            if (IsValidOctalPermissions(permissions))
            {
                _symbolicPermissions = ToSymbolicString(permissions);
                return;
            }

            throw new ArgumentException("Permissions string must be either 3 (octal) or 10 (symbolic) characters.", nameof(permissions));
        }

        /// <summary>
        /// The execute properties test only for 'x', so a position holding 's' or 't' reads as
        /// false.
        /// </summary>
        public bool OwnerRead => _symbolicPermissions[1] == 'r';
        public bool OwnerWrite => _symbolicPermissions[2] == 'w';
        public bool OwnerExecute => _symbolicPermissions[3] == 'x';
        public bool GroupRead => _symbolicPermissions[4] == 'r';
        public bool GroupWrite => _symbolicPermissions[5] == 'w';
        public bool GroupExecute => _symbolicPermissions[6] == 'x';
        public bool WorldRead => _symbolicPermissions[7] == 'r';
        public bool WorldWrite => _symbolicPermissions[8] == 'w';
        public bool WorldExecute => _symbolicPermissions[9] == 'x';

        public override string ToString() {
            return _symbolicPermissions;
        }

        public string ToOctalString() {
            return ToOctalString(_symbolicPermissions);
        }

        /// <summary>
        /// Needs exactly three digits from 0 to 7; no fourth special-bit digit is accepted.
        /// </summary>
        public static bool IsValidOctalPermissions(string permissions) {
            if (permissions.Length != 3) {
                return false;
            }

            foreach (var c in permissions) {
                if (c < '0' || c > '7') {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the three triples after the file-type character and maps each to one digit; e.g.
        /// "-rwxr-x---" gives "rwx", "r-x" and "---", so "750". A triple outside the eight listed
        /// cases adds no digit. A string shorter than ten characters makes Substring throw.
        /// </summary>
        public static string ToOctalString(string ordinalString) {
            var permissionSets = new[] {
                    ordinalString.Substring(1,3),
                    ordinalString.Substring(4,3),
                    ordinalString.Substring(7,3)
                };

            String permissions = "";

            foreach (var set in permissionSets) {
                switch (set) {
                    case "rwx":
                    permissions += "7";
                    break;

                    case "rw-":
                    permissions += "6";
                    break;

                    case "r-x":
                    permissions += "5";
                    break;

                    case "r--":
                    permissions += "4";
                    break;

                    case "-wx":
                    permissions += "3";
                    break;

                    case "-w-":
                    permissions += "2";
                    break;

                    case "--x":
                    permissions += "1";
                    break;

                    case "---":
                    permissions += "0";
                    break;
                }
            }

            return permissions;
        }

        public static bool IsValidSymbolicPermissions(string permissions) {
            if (permissions.Length != 10) {
                return false;
            }

            // file type
            switch (permissions[0]) {
                case '-':
                case 'd':
                case 'l':
                case 'c':
                case 'b':
                case 'p':
                case 's':
                    break;
                default:
                    return false;
            }

            // (i - 1) % 3 gives the slot within each triple: 0 is read, 1 is write and 2 is
            // execute; e.g. i = 6 is group execute, which may also hold 's' or 't'.
            for (int i = 1; i < 10; ++i) {
                char c = permissions[i];
                var groupDigit = (i - 1) % 3;
                if (groupDigit == 0) {
                    if (c != 'r' && c != '-') {
                        return false;
                    }
                } else if (groupDigit == 1) {
                    if (c != 'w' && c != '-') {
                        return false;
                    }
                } else if (groupDigit == 2) {
                    if (c != 'x' && c != 's' && c != 't' && c != '-') {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Starts with '-' as the file type, because octal carries none, then appends one triple
        /// per digit; e.g. "644" becomes "-rw-r--r--". Characters other than 0-7 add nothing, which
        /// is why the constructor validates first.
        /// </summary>
        public static string ToSymbolicString(string octalString) {
            string permissions = "-";

            foreach (char digit in octalString) {
                switch (digit) {
                    case '7':
                        permissions += "rwx";
                        break;

                    case '6':
                        permissions += "rw-";
                        break;

                    case '5':
                        permissions += "r-x";
                        break;

                    case '4':
                        permissions += "r--";
                        break;

                    case '3':
                        permissions += "-wx";
                        break;

                    case '2':
                        permissions += "-w-";
                        break;

                    case '1':
                        permissions += "--x";
                        break;

                    case '0':
                        permissions += "---";
                        break;
                }
            }

            return permissions;
        }

    }
}
