using System;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    /// <summary>
    /// Parses one line of an FTP LIST reply in either Windows or Unix style.
    /// </summary>
    class FileMatcher
    {
        private readonly Predicate<string> m_oComparer;
        private readonly Regex m_rxFileMatcher;

        public bool IsDirectory(string strFile)
        {
            return m_oComparer(strFile);
        }

        public string ExtractFileName(string strFile)
        {
            return m_rxFileMatcher.Match(strFile).Groups["filename"].Value;
        }

        public string ExtractLinkName(string strFile)
        {
            var rxMatch = m_rxFileMatcher.Match(strFile);
            // Groups never returns null, so an unmatched link gives an empty string, not null.
            if (rxMatch.Groups["linkname"] != null)
                return rxMatch.Groups["linkname"].Value;
            return null;
        }

        public FileMatcher(bool bUseWindowsListings)
        {
            if (bUseWindowsListings)
            {
                /* Sample Windows Format Lines
                    05-14-07  11:57AM <DIR> folder
                    1999/05/25 03:31 PM           174,212 radiogroup.js

                    Some symlink variations
                    05-27-07  12:17AM            <JUNCTION> folder [\\Path]
                    05-27-07  12:17PM            <SYMLINK> folder [\\Path] */

                m_rxFileMatcher = new Regex(@"^(?:\d+[/-]?){3,3}\s+[0-9:]+\s*[AaPp][Mm]\s+(?>[\d,]+|\<(?:dir|junction|symlink)>)\s+(?:(?<filename>.*?)\s+\[(?<linkname>[^\]]+)\]|(?<filename>.*))$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                // Symbolic links are not treated as directories here, but junctions are.
                m_oComparer = (s) => Regex.IsMatch(s, @"<(?:DIR|JUNCTION)>");
            }
            else
            {
                /* Sample Linux Format Lines 
                    drwxrwxr-x    5 test   test      32768 Mar 23 18:07 src
                    drwx------    9 admin  admin      1024 Aug 11  2006 imagedatabase
                    -rw-------    1 test   test     40951 Apr 13 18:20 FOV_v0.1_050413_cpp.rar

                    Some Unix Symlink Samples
                    lrwxrwxrwx    1 user   user          9 May 30 21:13 link1 -> target1 */

                m_rxFileMatcher = new Regex(@"^.{10,10}\s+\d+\s+(?:[\w-.!()?`~\[\]]+\s+){1,2}\d+\s+(?>[0-9\-]+|\w+\s+\d{1,2}(?:\s+\d{4,4})?)(?:\s+[0-9:]+)?\s+(?:(?<filename>.*?)\s+->(?<linkname>.*)|(?<filename>.*))$", RegexOptions.Compiled);
                // In Unix listings, the first permission character is 'd' for a directory. Links
                // start with 'l' and so count as files.
                m_oComparer = (s) => s.Length > 0 && s[0] == 'd';
            }
        }
    }
}
