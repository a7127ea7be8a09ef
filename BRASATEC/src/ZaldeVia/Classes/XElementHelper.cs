/*
 * Extension that returns an element's text value with every LF turned into CRLF.
 */
using System;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class XElementHelper
    {
        public static string Text(this XElement oXElement)
        {
            return oXElement.Value.Replace("\n", "\r\n");
        }
    }
}
