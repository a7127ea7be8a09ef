/*
 * Holds a list of Skip items and persists them in two forms: a versioned line-based study file and
 * an XML element for the clipboard. It builds a script output item list from the skips, prints
 * them filtered by pre or post type, and passes study verification and action messages on to each
 * skip. It can also filter skips by type or by source question. Order rearranges the list so that
 * skips from the same question sit together, with pre-skips ahead of post-skips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    public class SkipArray : DataClipboardModel<SkipArray>
{
    #region Private

        private const int CurrentVersion = 1;
        private readonly List<Skip> m_aoSkips = new List<Skip>();

        #endregion

        #region Clipboard

        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "skips";

        public override string ElementName => ClipboardXmlElementName;

        public override XElement GetElement()
        {
            // The element carries version "1" and one child per skip, in list order.
            XElement element = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion));
            foreach (Skip skip in m_aoSkips)
            {
                element.Add(skip.GetElement());
            }

            return element;
        }

        public override void SetElement(XElement xml)
        {
            // Input with another element name or version is ignored. Matching children are added
            // after any skips already held, because the list is not cleared first.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                foreach (var childElement in xml.Nodes())
                {
                    var skip = new Skip();
                    skip.SetElement((XElement)childElement);
                    Add(skip);
                }
            }
        }

        #endregion
        public SkipArray()
        {
        }

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var itemList = new QstItemList();
            foreach (Skip skip in m_aoSkips)
            {
                itemList.AddItem(skip.GetQstObject(scriptManager));
            }

            return itemList;
        }

        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var version = studyFile.Stream.ReadLineInt32();
            // Only version 1 is accepted; any other version throws before the conversion prompt is
            // reached.
            Action<StudyFile, IProjectConversion> readFunction;
            var needsConversion = true;
            if (version == CurrentVersion)
            {
                readFunction = ReadStudyFileCurrentVersion;
                needsConversion = false;
            }
            else
            {
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (needsConversion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readFunction(studyFile, projectConversion);
        }

        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(m_aoSkips.Count);
            foreach (Skip skip in m_aoSkips)
            {
                // Each skip is saved with its own empty dictionary, just as
                // ReadStudyFileCurrentVersion passes one on load.
                skip.Save(studyFile, new Dictionary<string, object>());
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // Skips are appended without clearing the list, so a Load on a non-empty array keeps
            // the earlier skips ahead of the loaded ones.
            var skipCount = oStudyFile.Stream.ReadLineInt32();
            for (var index = 0; index < skipCount; ++index)
            {
                var skip = new Skip();
                skip.Load(oStudyFile, projectConversion, new Dictionary<string, object>());
                m_aoSkips.Add(skip);
            }
        }

        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce, SkipType enumType,
            bool bPrintLabel)
        {
            var skips = GetSkips(enumType);
            var count = skips.Count;
            // The heading is written only when asked for and when at least one skip of the type
            // exists. Any type other than PRE_SKIP is labelled Post-Skips.
            if (bPrintLabel && count > 0)
            {
                oFile.Label1(enumType == SkipType.PRE_SKIP ? "Pre-Skips" : "Post-Skips");
            }

            for (var index = 0; index < count; ++index)
            {
                skips[index].PrintToFile(oFile, dictSettings, bForce);
            }
        }

        public void StudyVerify(Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject,
            int lQuestionIdx, int lPage, ErrorQueryResultList oResults, string strPrefix)
        {
            foreach (Skip skip in m_aoSkips)
            {
                skip.StudyVerify(lighthouseProject, lQuestionIdx, lPage, oResults, strPrefix);
            }
        }

        public int Count
        {
            get { return m_aoSkips.Count; }
        }

        public Skip this[int lIndex]
        {
            get { return m_aoSkips[lIndex]; }

            set { m_aoSkips[lIndex] = value; }
        }

        public void Add(Skip oSkip)
        {
            m_aoSkips.Add(oSkip);
        }

        public override SkipArray Clone()
        {
            var skipArray = new SkipArray();
            for (var index = 0; index < m_aoSkips.Count; ++index)
            {
                skipArray.Add(this[index].Clone());
            }

            return skipArray;
        }

        public SkipArray GetSkips(SkipType enumType)
        {
            // The result holds the same Skip objects, not clones, so changing one there also
            // changes it in this array.
            var skipArray = new SkipArray();
            foreach (Skip skip in m_aoSkips)
            {
                if (skip.SkipType == enumType)
                {
                    skipArray.Add(skip);
                }
            }

            return skipArray;
        }

        public SkipArray GetSkipsFrom(string strQuestion)
        {
            var skipArray = new SkipArray();
            // SkipFrom is matched ignoring case, and all pre-skips come before all post-skips,
            // each group in stored order. For example, [A post, B pre, a pre] with "A" gives [a
            // pre, A post].
            foreach (Skip skip in m_aoSkips)
            {
                if (string.Compare(skip.SkipFrom, strQuestion, StringComparison.OrdinalIgnoreCase) == 0 &&
                    skip.SkipType == SkipType.PRE_SKIP)
                {
                    skipArray.Add(skip);
                }
            }

            foreach (Skip skip in m_aoSkips)
            {
                if (string.Compare(skip.SkipFrom, strQuestion, StringComparison.OrdinalIgnoreCase) == 0 &&
                    skip.SkipType == SkipType.POST_SKIP)
                {
                    skipArray.Add(skip);
                }
            }

            return skipArray;
        }

        public void HandleActionMessage(EEventMessage.Enum enumMsg, object[] varArgs)
        {
            foreach (Skip skip in m_aoSkips)
            {
                // Each skip receives the message through EventListenerMessages.ActionMessageAsync,
                // in list order.
                EventListenerMessages.ActionMessageAsync(skip, enumMsg, varArgs);
            }
        }

        public void Insert(Skip oSkip, int lIndex)
        {
            m_aoSkips.Insert(lIndex, oSkip);
        }

        public void MoveUp(int lIndex)
        {
            m_aoSkips.MoveUp(lIndex);
        }

        public void MoveDown(int lIndex)
        {
            m_aoSkips.MoveDown(lIndex);
        }

        public void Order()
        {
            // The first pass groups skips with the same SkipFrom, compared exactly and
            // case-sensitively, by moving each later match to just after the current one. For
            // example, [A1, B1, A2, B2] becomes [A1, A2, B1, B2].
            for (var index1 = 0; index1 < m_aoSkips.Count; ++index1)
            {
                for (var index2 = index1 + 1; index2 < m_aoSkips.Count; ++index2)
                {
                    if (m_aoSkips[index1].SkipFrom == m_aoSkips[index2].SkipFrom)
                    {
                        var oSkip = m_aoSkips[index2];
                        Remove(index2);
                        Insert(oSkip, index1 + 1);
                        // Advancing index1 makes the next match go after the one just moved, so
                        // matches keep the order in which they were found.
                        ++index1;
                    }
                }
            }

            // The second pass relies on those groups: inside a group it moves a pre-skip ahead of
            // an earlier post-skip, so [A post, A pre] becomes [A pre, A post].
            for (var index3 = 0; index3 < m_aoSkips.Count; ++index3)
            {
                for (var index4 = index3 + 1; index4 < m_aoSkips.Count; ++index4)
                {
                    if (m_aoSkips[index3].SkipFrom != m_aoSkips[index4].SkipFrom)
                    {
                        // A group ends at the first different SkipFrom, so this pass only reorders
                        // within a group.
                        break;
                    }

                    if (m_aoSkips[index3].SkipType == SkipType.POST_SKIP &&
                        m_aoSkips[index4].SkipType == SkipType.PRE_SKIP)
                    {
                        var oSkip = m_aoSkips[index4];
                        Remove(index4);
                        Insert(oSkip, index3);
                        ++index3;
                    }
                }
            }
        }

        public void Remove(int lIndex)
        {
            m_aoSkips.RemoveAt(lIndex);
        }

        public void RemoveAll()
        {
            m_aoSkips.Clear();
        }

        public void SetSkipsFrom(string strQuestion)
        {
            // Every skip is pointed at the given question, whatever its type.
            foreach (Skip skip in m_aoSkips)
            {
                skip.SkipFrom = strQuestion;
            }
        }
    }
}
