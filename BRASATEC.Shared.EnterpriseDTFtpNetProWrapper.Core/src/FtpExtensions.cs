using System;
using System.Collections.Generic;
using System.Linq;
using EnterpriseDT.Net.Ftp;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core
{
    internal static class FtpExtensions
    {
        /// <summary>
        /// Keeps the entries that are plain files, dropping folders and links.
        /// </summary>
        public static IEnumerable<FTPFile> WhereIsFile(this IEnumerable<FTPFile> files)
        {
            return files.Where(f => f.IsFile);
        }

        public static bool EqualsOrdinalIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}
