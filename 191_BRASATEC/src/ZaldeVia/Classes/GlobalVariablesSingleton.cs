using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl;
using System;

namespace BRASATEC.ZaldeVia.Classes
{
    [Obsolete("This is bad design that we inherited. In version 10 we expect to only spin up the local web server on the fly, and this should go away.")]
    public static class GlobalVariablesSingleton
    {
        /// <summary>
        /// Holds the most recent local web server failure for the whole process; any caller can
        /// read or replace it.
        /// </summary>
        public static LocalWebServerException LastLocalWebServerException { get; set; }
    }
}
