/*
 * Data holder pairing the sequence of URL strings attempted with the one URL string recorded as
 * working.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class FindReachableUrlResult
    {
        public IEnumerable<string> UrlsTried { get; set; }
        public string WorkingUrlFound { get; set; }
    }
}
