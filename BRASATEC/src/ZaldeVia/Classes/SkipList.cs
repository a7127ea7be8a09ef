/*
 * Keeps skips as an ordered List<Skip> and fans each operation out to its members. Clipboard XML
 * and project files wrap the per-skip forms with a version and, for files, a count. Cloning,
 * verification, printing and script output call the same-named Skip method on each item. Filters
 * pick skips by type or source question, and messages are forwarded to the skips in turn until one
 * fails.
 */
namespace BRASATEC.ZaldeVia.Classes;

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
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Modules;

/// <summary>
/// A list of Skip Objects.
/// </summary>
public class SkipList : List<Skip>, IMessageEventListener, IClipboardXml, IPersistProjectData
{
    #region IClipboardXml implementation...
    private const string ClipboardXmlCurrentVersion = "1";
    public const string ClipboardXmlElementName = "skips";
    public string ElementName => ClipboardXmlElementName;

    /// <summary>
    /// Wraps each skip's own element, in list order, under one versioned "skips" element.
    /// </summary>
    public XElement GetElement()
    {
        var xml = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion));
        foreach (var skip in this)
        {
            xml.Add(skip.GetElement());
        }

        return xml;
    }

    /// <summary>
    /// Appends to the current contents rather than replacing them. Every child node is cast to
    /// XElement, so the content must hold only skip elements. A wrong name or version adds nothing.
    /// </summary>
    public void SetElement(XElement xml)
    {
        if (xml.Name == ClipboardXmlElementName)
        {
            if (xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                foreach (var skipEle in xml.Nodes())
                {
                    var skip = new Skip();
                    skip.SetElement((XElement)skipEle);
                    this.Add(skip);
                }
            }
        }
    }
    #endregion

    #region IPersistProjectData implementation...
    private const int CurrentFileVersion = 1;

    /// <summary>
    /// Accepts only version 1. The list is cleared, a count line is read, then that many Skip
    /// blocks, each with its own version line. A declined conversion throws before the list is
    /// touched.
    /// </summary>
    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        int fileVersion = reader.ReadLineInt32();
        if (fileVersion < CurrentFileVersion)
        {
            if (!reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
        }

        if (fileVersion == 1)
        {
            this.Clear();
            var count = reader.ReadLineInt32();

            for (int i = 0; i < count; i++)
            {
                var skip = new Skip();
                skip.Load(reader, projectConversion, dependencies);
                this.Add(skip);
            }
        }
        else
        {
            throw new InvalidFileVersionException(reader.Line);
        }
    }

    /// <summary>
    /// Layout: version 1, the count, then each skip's block; e.g. two skips give "1", "2", then two
    /// blocks each starting with Skip's version line "2".
    /// </summary>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(this.Count);
        foreach (var item in this)
        {
            item.Save(writer, dependencies);
        }
    }
    #endregion

    public SkipList()
    {
    }

    public SkipList(IEnumerable<Skip> skips)
        : base(skips)
    {
    }

    /// <summary>
    /// Deep copy: each skip is cloned, so editing the copy leaves this list's skips unchanged.
    /// </summary>
    public SkipList Clone()
    {
        var ret = new SkipList();
        ret.AddRange(this.Select(x => x.Clone()));
        return ret;
    }

    /// <summary>
    /// Skip.GetQstObject returns a QstItemDictionary, so the as cast keeps each item; order follows
    /// the list.
    /// </summary>
    public IQstItem GetQstObject(ICalvaVelManager scriptManager)
    {
        var skipItems = new QstItemList();

        foreach (var skip in this)
        {
            skipItems.Add(skip.GetQstObject(scriptManager) as QstItemDictionary);
        }

        return skipItems;
    }

    /// <summary>
    /// Prints only skips of enumType. The label appears when requested and at least one skip
    /// matches, and any type other than PRE_SKIP is labelled "Post-Skips".
    /// </summary>
    public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce, SkipType enumType, bool bPrintLabel = true)
    {
        // filter for the specified skip type
        var skipList = new SkipList(this.Where(x => x.SkipType == enumType));

        int lCount = skipList.Count;
        if (bPrintLabel)
        {
            if (lCount > 0)
            {
                oFile.Label1(enumType == SkipType.PRE_SKIP ? "Pre-Skips" : "Post-Skips");
            }
        }

        for (int i = 0; i < lCount; i++)
        {
            skipList[i].PrintToFile(oFile, dictSettings, bForce);
        }
    }

    public void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList oResults, string strPrefix)
    {
        foreach (var skip in this)
        {
            skip.StudyVerify(lighthouseProject, lQuestionIdx, lPage, oResults, strPrefix);
        }
    }

    /// <summary>
    /// Returns a new list holding the same Skip instances, not copies, so edits through it change
    /// this list's skips.
    /// </summary>
    public SkipList GetSkips(SkipType enumType)
    {
        var skips = new SkipList();
        foreach (var skip in this)
        {
            if (skip.SkipType == enumType)
            {
                skips.Add(skip);
            }
        }

        return skips;
    }

    /// <summary>
    /// Source match ignores case. Pre-skips come first and post-skips after, each group in list
    /// order, and skips of other types are left out.
    /// </summary>
    public SkipList GetSkipsFrom(string strQuestion)
    {
        var skips = new SkipList();
        foreach (var skip in this)
        {
            if (string.Compare(skip.SkipFrom, strQuestion, System.StringComparison.OrdinalIgnoreCase) == 0 && skip.SkipType == SkipType.PRE_SKIP)
            {
                skips.Add(skip);
            }
        }

        foreach (var skip in this)
        {
            if (string.Compare(skip.SkipFrom, strQuestion, System.StringComparison.OrdinalIgnoreCase) == 0 && skip.SkipType == SkipType.POST_SKIP)
            {
                skips.Add(skip);
            }
        }

        return skips;
    }

    /// <summary>
    /// Overwrites SkipFrom on every skip with strQuestion; the other fields stay as they are.
    /// </summary>
    public void SetSkipsFrom(string strQuestion)
    {
        foreach (var skip in this)
        {
            skip.SkipFrom = strQuestion;
        }
    }

    #region IMessageEventListener implementation...
    string IMessageEventListener.Id => GetType().Name;

    /// <summary>
    /// Forwards the message to each skip in order through the explicit interface. It stops at and
    /// returns the first response whose Success is false; otherwise a new response is returned.
    /// </summary>
    public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
    {
        foreach (var skip in this)
        {
            var response = ((IMessageEventListener)skip).ProcessMessage(messageEvent, dependencies);
            if (!response.Success)
            {
                return response;
            }
        }

        return new MessageEventResponse();
    }
    #endregion
}
