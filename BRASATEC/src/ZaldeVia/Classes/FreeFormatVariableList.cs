using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds a list of <seealso cref="IFreeFormatVariable"/>.
    /// </summary>
    public class FreeFormatVariableList : List<IFreeFormatVariable>, IClipboardXml
    {
        /// <summary>
        /// SetElement only reads an element whose version attribute equals this exact string. Any
        /// other version leaves the list unchanged.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// The name of the xml element that represents this list.
        /// </summary>
        public const string ClipboardXmlElementName = "freeFormatVariables";

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeFormatVariableList"/> class.
        /// </summary>
        public FreeFormatVariableList()
        {
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Gets the xml representation of this object.
        /// </summary>
        /// <returns>The Xml element representation of this object.</returns>
        public XElement GetElement()
        {
            var xml = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion));
            // Each item is cast to IClipboardXml, so an item that does not implement it throws
            // InvalidCastException.
            foreach (IClipboardXml variable in this)
            {
                xml.Add(variable.GetElement());
            }

            return xml;
        }

        /// <summary>
        /// Sets the object from a Xml element representation.
        /// </summary>
        /// <param name="xml">The Xml element representation.</param>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // Every child node must be an element. A text or comment node makes the cast
                // throw.
                foreach (XElement child in xml.Nodes().Cast<XElement>())
                {
                    var variable = child.Name.LocalName.FromClipboardXmlName();
                    // Child elements with unrecognized names are skipped without error.
                    if (variable != null)
                    {
                        variable.SetElement(child);
                        // Items are appended, so loading into a list that is not empty keeps the
                        // existing entries.
                        Add(variable);
                    }
                }
            }
        }
    }
}
