/*
 * A list of quota cells that passes verification, Qst output, clipboard XML and project-file
 * persistence to each cell in list order, and adds lookups by name. The XML form wraps the cell
 * elements in one versioned element. The text form writes a version line, a count line, then each
 * cell's own block, and Load reads that count back to know how many cell blocks follow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

public class QuotaCellList : List<QuotaCell>, IClipboardXml, IPersistProjectData
{
    public const string ClipboardXmlElementName = "quotaCells";

    private const string ClipboardXmlCurrentVersion = "1";
    private const int CurrentFileVersion = 1;

    public QuotaCellList()
    {
    }

    /// <summary>
    /// The index of the cell of that name (matched with case), -1 when absent.
    /// </summary>
    public int NameToIdx(string strName) => FindIndex(x => x.Name == strName);

    /// <summary>
    /// Returns the first cell with that name, or null when none matches, using the same
    /// case-sensitive comparison as NameToIdx.
    /// </summary>
    public QuotaCell GetQuotaCellByName(string strName) => Find(x => x.Name == strName);

    /// <summary>
    /// The name must exist: an absent name gives index -1, and RemoveAt(-1) throws
    /// ArgumentOutOfRangeException. With duplicate names only the first is removed.
    /// </summary>
    public void RemoveByName(string strName) => RemoveAt(NameToIdx(strName));

    /// <summary>
    /// Each cell is cloned, so edits to the copy leave this list's cells untouched.
    /// </summary>
    public QuotaCellList Clone()
    {
        var clone = new QuotaCellList();
        clone.AddRange(this.Select(x => x.Clone()));
        return clone;
    }

    /// <summary>
    /// Items come out in list order.
    /// </summary>
    public IQstItem GetQstObject(ICalvaVelManager scriptManager)
    {
        var itemList = new QstItemList();

        foreach (var quotaCell in this)
        {
            itemList.Add(quotaCell.GetQstObject(scriptManager));
        }

        return itemList;
    }

    /// <summary>
    /// Every cell appends to the same result list with the same prefix, and each adds its own name
    /// to it.
    /// </summary>
    public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
    {
        foreach (var quotaCell in this)
        {
            quotaCell.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);
        }
    }

    #region IClipboardXml Members

    public string ElementName => ClipboardXmlElementName;

    public XElement GetElement()
    {
        var element = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion));

        foreach (var cell in this)
        {
            element.Add(cell.GetElement());
        }

        return element;
    }

    /// <summary>
    /// Cells are appended to whatever the list already holds; unlike Load, nothing is cleared
    /// first. Every child node must be an element, since each one is cast to XElement.
    /// </summary>
    public void SetElement(XElement xml)
    {
        if (xml.Name == ClipboardXmlElementName)
        {
            if (xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                foreach (var node in xml.Nodes())
                {
                    var cell = new QuotaCell();
                    cell.SetElement((XElement)node);
                    Add(cell);
                }
            }
        }
    }

    #endregion

    #region IPersistProjectData Members

    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        // Same version rule as QuotaCell.Load: below 1 prompts for conversion, and anything other
        // than 1 throws.
        int ver = reader.ReadLineInt32();
        if (ver < 1 && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }

        Action nestedAction;
        if (ver == 1)
        {
            nestedAction = doNext;
        }
        else
        {
            throw new InvalidFileVersionException(reader.Line);
        }

        nestedAction();

        void doNext()
        {
            // Clearing first makes a load into a used list replace its contents rather than extend
            // them.
            Clear();

            int count = reader.ReadLineInt32();

            for (int i = 0; i < count; i++)
            {
                var quotaCell = new QuotaCell();
                quotaCell.Load(reader, projectConversion, dependencies);
                Add(quotaCell);
            }
        }
    }

    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        writer.WriteLine(CurrentFileVersion);
        // Count precedes the cells so Load knows how many cell blocks to read.
        writer.WriteLine(Count);

        foreach (var cell in this)
        {
            cell.Save(writer, dependencies);
        }
    }

    #endregion
}
