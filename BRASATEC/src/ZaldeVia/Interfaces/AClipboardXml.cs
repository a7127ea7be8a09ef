/*
 * Abstract clipboard-XML base: subclasses supply ElementName and GetElement, while SetElement
 * accepts an element and does nothing with it.
 */
using System.Xml.Linq;
using BRASATEC.ZaldeVia.Classes;
using IClipboardXml = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IClipboardXml;

namespace BRASATEC.ZaldeVia.Interfaces
{
    abstract internal class AClipboardXml : IClipboardXml
    {
        public abstract string ElementName { get; }

        public abstract XElement GetElement();

        void IClipboardXml.SetElement(XElement xml)
        {
        }
    }
}
