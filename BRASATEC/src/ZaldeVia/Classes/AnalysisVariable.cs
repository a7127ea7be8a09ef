using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    #region Analysis Variables

    /// <summary>
    /// Analysis Variable.
    /// A base class to move away from such things as "string aVariableNameList". The named thing could be a regrouped variable, category, or scale.
    /// Also, isolate all where Categories are housed and provide some consistency to data typing.
    /// </summary>
    public abstract class AnalysisVariable : IDataOwner, IClipboardXml, ICloneable<AnalysisVariable>, ICloneable, IEquatable<AnalysisVariable>
    {
        public string Name { get; set; }
        public abstract DataCategory Category { get; }
        public abstract IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName);
        public abstract ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strSymbolName, ICreateExportSymbols oExportType, RecodeMap oRecodeMap);

        #region Preference XML
        /// <summary>
        /// DataType, Categories and ExtendedProperties are stored in the preference XML written by
        /// GetElement and read by SetElement.
        /// </summary>
        public Type DataType { get; set; }
        public List<KeyValuePair<string, System.ValueType>> Categories { get; protected set; }
        public Dictionary<string, object> ExtendedProperties { get; protected set; }

        public abstract string ElementName { get; }
        public abstract XElement GetElement();
        public abstract void SetElement(XElement xml);
        /// <summary>
        /// The non-generic ICloneable.Clone forwards to the typed Clone so that both return the
        /// same copy.
        /// </summary>
        object ICloneable.Clone() => this.Clone();
        #endregion

        public abstract AnalysisVariable Clone();
        public abstract bool Equals(AnalysisVariable other);
    }
    #endregion
}
