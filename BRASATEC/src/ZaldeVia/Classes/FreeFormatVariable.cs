/*
 * Abstract base for one variable inside a free-format question. It holds the shared state, which
 * is the name, input type, qst type string and clipboard element name, and leaves each storage
 * format to subclasses. Clipboard pasting goes through SetElement, which checks the root element
 * and version, reads the name and then hands off to the subclass's SetElementHandler. GetQstObject
 * builds a dictionary holding only the name, and overrides add their own entries to it. The class
 * also supplies helpers for export labels and export widths, and acts as a leaf in the study tree.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    public abstract class FreeFormatVariable<T> : IFreeFormatVariable where T : IFreeFormatVariable
    {
        /// <summary>
        /// Value written to and expected in the clipboard "version" attribute; SetElement does
        /// nothing with XML carrying any other version.
        /// </summary>
        protected const string ClipboardXmlCurrentVersion = "1";

        #region IFreeFormatVariable Members

        /// <summary>
        /// Typed copy; both explicit ICloneable implementations at the end route through it, so a
        /// subclass implements only this one.
        /// </summary>
        public abstract T Clone();

        /// <summary>
        /// Fixed by the constructor from clipboardElementName and compared against the incoming
        /// root name in SetElement.
        /// </summary>
        public string ElementName { get; }

        /// <summary>
        /// A root name or version mismatch returns silently without changing anything. Name is set
        /// before SetElementHandler runs, so handlers already see the pasted name.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();
                SetElementHandler(xml);
            }
        }

        public abstract XElement GetElement();
        protected abstract void SetElementHandler(XElement xml);
        #endregion

        #region IStudyNodeParent Members

        /// <summary>
        /// Leaf node: a variable never has child study nodes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        #endregion

        #region IStudyNode Members

        /// <summary>
        /// Passes itself to the visitor, so the visitor, not this class, decides what to do with a
        /// free-format variable.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        /// <summary>
        /// Default of null means no value labels; the checkbox subclass returns 0/1 labels instead.
        /// </summary>
        public virtual IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            return null;
        }

        /// <summary>
        /// Settable link to the owning question; the checkbox subclass reads its Name when building
        /// upload symbols.
        /// </summary>
        public FreeFormatQuestion FreeFormatQuestion { get; set; }

        /// <summary>
        /// Name starts as an empty string, not null, so symbol names and the qst "name" entry are
        /// empty until a name is assigned.
        /// </summary>
        protected FreeFormatVariable(FreeFormatVariableInputType variableType, string qstType, string clipboardElementName)
        {
            Name = string.Empty;
            VariableType = variableType;
            QstType = qstType;
            ElementName = clipboardElementName;
        }

        #region IQuestion Members

        public string Name { get; set; }

        public FreeFormatVariableInputType VariableType { get; }

        public abstract DataCategory Category { get; }

        /// <summary>
        /// Default is a single symbol equal to Name; variables that span several columns override
        /// this (the checkbox yields Name_1..Name_n).
        /// </summary>
        public virtual IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            yield return Name;
        }

        public abstract ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap);

        public abstract void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies);

        public abstract void Save(TextStreamWriter writer, IDictionary<string, object> dependencies);

        /// <summary>
        /// Becomes the type of the QstItemDictionary built in GetQstObject, for example "CheckVar"
        /// for the checkbox.
        /// </summary>
        protected string QstType { get; }

        /// <summary>
        /// Overrides cast the result back to QstItemDictionary before adding entries, so this must
        /// keep returning that type.
        /// </summary>
        public virtual IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var qstVariable = new QstItemDictionary(QstType, true);

            qstVariable.Add("name", new QstString(Name));

            return qstVariable;
        }

        public abstract void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable);

        /// <summary>
        /// Base verification reports nothing; subclasses add their own checks.
        /// </summary>
        public virtual void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            
        }

        public abstract void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "");

        public abstract void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce);

        public abstract void PrepareForPreview(IDictionary<string, object> dependencies);


        /// <summary>
        /// Builds "Name - " and appends each selected header's text plus a space, then optionally
        /// strips HTML. Example: Name "Q1" with only Header1 set and header text "Age" gives "Q1 -
        /// Age "; with neither flag set it gives "Q1 - ".
        /// </summary>
        protected string GetVariableLabel(ICreateExportSymbols oJob, FreeFormatQuestion parent)
        {
            string strLabel = Name + " - ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
            {
                strLabel += parent.Header1Text.Text + " ";
            }

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
            {
                strLabel += parent.Header2Text.Text + " ";
            }

            if (oJob.StripHtmlFromLabels)
            {
                strLabel = strLabel.StripHtml(true);
            }

            return strLabel;
        }

        /// <summary>
        /// Widths are set only when bFixedWidths is true. Numeric uses 15 decimals and width 25,
        /// Integer uses numeric width 9, and Text uses string width 999. Other data types leave the
        /// symbol untouched.
        /// </summary>
        protected void SetExportSymbolDataSettings(ExportSymbol oSymbol, bool bFixedWidths, LegacyDataType enumDataType)
        {
            switch (enumDataType)
            {
                case LegacyDataType.Numeric:
                    oSymbol.ExportType = ExportFieldType.Numeric;

                    oSymbol.NumDecimalPlaces = 15;

                    if (bFixedWidths)
                    {
                        oSymbol.Width = 25;
                    }
                    break;
                case LegacyDataType.Integer:
                    oSymbol.ExportType = ExportFieldType.Numeric;

                    if (bFixedWidths)
                    {
                        oSymbol.Width = 9;
                    }
                    break;
                case LegacyDataType.Text:
                    oSymbol.ExportType = ExportFieldType.String;

                    if (bFixedWidths)
                    {
                        oSymbol.Width = 999;
                    } break;
            }
        }

        #endregion

        #region ICloneable<IFreeFormatVariable> Members

        /// <summary>
        /// Both explicit interface members return the typed Clone; the cast to IFreeFormatVariable
        /// holds because T is constrained to that interface.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        IFreeFormatVariable ICloneable<IFreeFormatVariable>.Clone()
        {
            return (IFreeFormatVariable)Clone();
        }

        #endregion
    }

}
