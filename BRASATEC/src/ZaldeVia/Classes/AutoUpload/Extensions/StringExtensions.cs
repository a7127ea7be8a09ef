/*
 * Provides two string helpers. One pulls the first run of three underscore-joined digit groups out
 * of a file name, and the other puts a default in place of null or empty text.
 */
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions
{
    static class StringExtensions
    {
        public static string ExtractLighthouseStudioVersionFromFileName(this string fileName)
        {
            string retVal = null;
            // Only the first match is used; e.g. "setup_9_2_1.exe" gives "9_2_1", and a name with
            // no such run gives null.
            var match = Regex.Match(fileName, @"\d+_\d+_\d+");
            if(match.Success)
                retVal = match.Value;
            return retVal;
        }

        public static string DefaultIfNullOrEmpty(this string originalString, string defaultString)
        {
            string retVal = originalString;
            if (string.IsNullOrEmpty(retVal))
                retVal = defaultString;
            return retVal;
        }
    }
}
