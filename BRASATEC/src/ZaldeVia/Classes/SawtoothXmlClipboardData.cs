/*
 * Implements ISawtoothClipboardData without the system clipboard: GetClipboardData does nothing,
 * SourceStudy is never set, and TextAsList throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    //only used for testing, so don't count for code coverage
    [ExcludeFromCodeCoverage]
    public class SawtoothXmlClipboardData : ISawtoothClipboardData
    {
        public string SourceStudy { get; }
        public string Text { get; set; }
        public XElement Xml { get; private set; }
        public void GetClipboardData()
        {
            
        }

        public bool SetClipboardData(XElement xmlToSet = null)
        {
            // Xml is replaced even by null, unlike SawtoothClipboardData, which keeps its old
            // value.
            Xml = xmlToSet;
            return true;
        }

        public IEnumerable<string> TextAsList()
        {
            throw new NotSupportedException();
        }
    }
}
