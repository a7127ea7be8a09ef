/*
 * Exposes object state as an XElement: GetElement reads it and SetElement applies it.
 */
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Interfaces
{
  public interface IClipboardXml
  {
    string ElementName { get; }
    XElement GetElement();
    void SetElement(XElement xml);
  }
}
