/*
 * Abstract base for storable models that can also move to and from the clipboard as XML, where
 * each subclass names its element and builds or applies an XElement.
 */
using System.Xml.Linq;

using BRASATEC.ZaldeVia.Interfaces;
using IClipboardXml = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IClipboardXml;

namespace BRASATEC.ZaldeVia.Models
{
    public abstract class DataClipboardModel<T> : StorableModel<T>, IClipboardXml
    {
        #region Public Properties

        public abstract string ElementName { get; }

        #endregion


        #region Public Methods

        public abstract XElement GetElement();

        public abstract void SetElement(XElement xml);

        #endregion
    }
}
