/*
 * Holds a grid question's row or column variables as an ordered list and moves them through two
 * formats: an XML element for the clipboard and a line-based text stream for project files. Both
 * formats record each variable's kind before its own data, so a reader can build the right class
 * through one of the two NewVariable overloads and then let that object read the rest. Preview
 * preparation, verification, QST building and cloning all walk the list in order, numbering
 * entries from one. A wrong project file version throws, while a clipboard element with a wrong
 * name or version is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// The per-row or per-column answer variables of a grid question, in order. Persisted like the
/// older GridVariableCollection: version, count, then per variable its type code and its own data;
/// the clipboard element holds one child element per variable.
/// </summary>
public class GridVariableList : List<IGridVariable>, IClipboardXml, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData, ISupportSurveyPreviewMode
{
    #region IClipboardXml implementation...
    private const string ClipboardXmlCurrentVersion = "1";
    public const string ClipboardXmlElementName = "gridVariables";
    public string ElementName => ClipboardXmlElementName;

    public XElement GetElement()
    {
        // The version attribute written here is the one SetElement checks before it accepts
        // anything, so raising ClipboardXmlCurrentVersion makes older clipboard content be
        // ignored.
        var xml = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion));
        foreach (var variable in this)
        {
            xml.Add(variable.GetElement());
        }

        return xml;
    }

    /// <summary>
    /// Input with a different element name or version leaves the list unchanged. Otherwise the
    /// variables are replaced by the element's children.
    /// </summary>
    public void SetElement(XElement xml)
    {
        // The existing variables are cleared only after both checks pass, so rejected input never
        // empties the list.
        if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
        {
            this.Clear();
            foreach (var variableXml in xml.Elements())
            {
                // The child's local name picks the class by matching each class's
                // ClipboardXmlElementName, and an unmatched name throws
                // ArgumentOutOfRangeException.
                var variable = NewVariable(variableXml.Name.LocalName);
                variable.SetElement(variableXml);
                this.Add(variable);
            }
        }
    }
    #endregion

    #region IPersistProjectData implementation...
    private const int CurrentFileVersion = 1;

    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        // The version line must be read first, because it decides whether the count and the
        // variable records that follow can be read at all.
        int fileVersion = reader.ReadLineInt32();
        if (fileVersion == CurrentFileVersion)
        {
            this.Clear();
            var count = reader.ReadLineInt32();
            for (int i = 0; i < count; i++)
            {
                // Each record begins with the integer code that Save writes from VariableType, so
                // the two methods must keep this order: code, then the variable's own lines.
                var variable = NewVariable((GridVariableInputType)reader.ReadLineInt32());
                variable.Load(reader, projectConversion, dependencies);
                this.Add(variable);
            }
        }
        else
        {
            // The list has not been cleared at this point, so the earlier contents stay as they
            // were.
            throw new InvalidFileVersionException(reader.Line);
        }
    }

    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        // The order written here is version, count, then code and data for each variable, and it
        // must match what Load reads.
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(this.Count);
        foreach (var variable in this)
        {
            writer.WriteLine((int)variable.VariableType);
            variable.Save(writer, dependencies);
        }
    }
    #endregion

    public void PrepareForPreview(IDictionary<string, object> dependencies)
    {
        foreach (var variable in this)
        {
            variable.PrepareForPreview(dependencies);
        }
    }

    /// <summary>
    /// Verifies each variable with a one-based prefix such as "Row 3 Settings - ".
    /// </summary>
    public void StudyVerify(ILighthouseProject lighthouseProject, string questionName, int page, ErrorQueryResultList errorQueryResults,
        GridQuestionVariableDirection variableDir, QListType subVarListType, int numSubVars, string errorPrefix)
    {
        // The direction picks the word, so entry index 0 with Columns gives errorPrefix + "Column
        // 1 Settings - ".
        string prefix = errorPrefix + (variableDir == GridQuestionVariableDirection.Rows ? "Row " : "Column ");
        for (int i = 0; i < Count; i++)
        {
            this[i].StudyVerify(lighthouseProject, page, errorQueryResults, variableDir, subVarListType, numSubVars, prefix + (i + 1) + " Settings - ", questionName);
        }
    }

    public BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObject(ILighthouseProject lighthouseProject, string questionName, GridQuestionVariableDirection variableDir)
    {
        // Names are numbered from one, so for a question "Q5" with Rows the entries become
        // "Q5_r1", "Q5_r2" and so on.
        string dir = variableDir == GridQuestionVariableDirection.Rows ? "_r" : "_c";
        var variableItems = new BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemList();
        for (int i = 0; i < Count; i++)
        {
            variableItems.Add(this[i].GetQstObject(lighthouseProject, questionName + dir + (i + 1)));
        }
        return variableItems;
    }

    public GridVariableList Clone()
    {
        var ret = new GridVariableList();
        // Each entry in the new list is the result of that variable's own Clone, not a shared
        // reference to the same object.
        ret.AddRange(this.Select(x => x.Clone()));
        return ret;
    }

    /// <summary>
    /// A new variable of the given type; an unknown type throws.
    /// </summary>
    public static IGridVariable NewVariable(GridVariableInputType variableType)
    {
        // The enum codes come from project files, so a code with no case here makes Load throw.
        switch (variableType)
        {
            case GridVariableInputType.Select:
                return new GridVariableSelect();
            case GridVariableInputType.Numeric:
                return new GridVariableNumeric();
            case GridVariableInputType.OPEN_END:
                return new GridVariableOpenEnd();
            case GridVariableInputType.CONSTANT_SUM:
                return new GridVariableConstantSum();
            case GridVariableInputType.Ranking:
                return new GridVariableRanking();
            default:
                throw new System.ArgumentOutOfRangeException(nameof(variableType), variableType, null);
        }
    }

    /// <summary>
    /// This mirrors the enum overload, and the two must list the same five classes so that
    /// clipboard and file round trips create the same kinds.
    /// </summary>
    private static IGridVariable NewVariable(string elementName)
    {
        switch (elementName)
        {
            case GridVariableSelect.ClipboardXmlElementName:
                return new GridVariableSelect();
            case GridVariableNumeric.ClipboardXmlElementName:
                return new GridVariableNumeric();
            case GridVariableOpenEnd.ClipboardXmlElementName:
                return new GridVariableOpenEnd();
            case GridVariableConstantSum.ClipboardXmlElementName:
                return new GridVariableConstantSum();
            case GridVariableRanking.ClipboardXmlElementName:
                return new GridVariableRanking();
            default:
                throw new System.ArgumentOutOfRangeException(nameof(elementName), elementName, null);
        }
    }
}
