/*
 * Object whose state is read from and written to a named XML element.
 */
using System.Xml.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    public interface IClipboardXml
    {
        string ElementName { get; }

        XElement GetElement();

        void SetElement(XElement xml);
    }
}
