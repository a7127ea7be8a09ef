/*
 * Keeps an ordered set of anchor labels, each with text and alignment, in an array that is resized
 * by hand and whose used length is Count. It turns the anchors into two parallel Qst lists, one of
 * Perl-converted text and one of lowercase alignment names. The study file format is a version
 * line, a count line, then each anchor's own saved data, and Load accepts only the current version
 * before rebuilding the array from the stream. StudyVerify checks the script in each label's text
 * and reports problems under a 1-based "Label n" prefix. The constructor, RemoveAll and loading
 * allocate one slot when empty, so the array can be longer than Count.
 */
using System;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AnchorCollection : IPersistProjectData,ICloneable<AnchorCollection>, ICloneable
    {
        /// <summary>
        /// Written first by Save and the only version Load accepts.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// Each anchor's text is run, in index order, through the embedded-script-to-embedded-Perl
        /// conversion, so entry i of this list matches entry i of GetQstObjectAlign.
        /// </summary>
        public IQstItem GetQstObjectText(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            var oQstFactory = new QstItemFactory();

            var oList = new QstItemList();
            for (int i = 0; i < Count; i++)
                oList.AddItem(oQstFactory.GetNewString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(m_aoAnchors[i].Text, symbolTable, configuration)));

            return oList;
        }

        /// <summary>
        /// DEFAULT alignment becomes an empty string. Any other value is emitted as its description
        /// text in lowercase.
        /// </summary>
        public IQstItem GetQstObjectAlign()
        {
            var oQstFactory = new QstItemFactory();

            var oList = new QstItemList();
            for (int i = 0; i <= Count - 1; i++)
                oList.AddItem(m_aoAnchors[i].Align == ElementAlignment.DEFAULT ? oQstFactory.GetNewString("") : oQstFactory.GetNewString(m_aoAnchors[i].Align.ToDescription().ToLower()));

            return oList;
        }

        /// <summary>
        /// Both explicit interface members forward to the public overloads, which receive the
        /// dependencies dictionary as their single params element.
        /// </summary>
        void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, dependencies);
        }

        void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, dependencies);
        }

        /// <summary>
        /// Only CurrentVersion gets past the version check. Any other value throws with the stream
        /// line, so the conversion prompt below is never reached for this type.
        /// </summary>
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            int versionNum = studyFile.Stream.ReadLineInt32();

            // We have to do this here because at the invoke, the
            // study crashes. Need to do this to determine if the user
            // cancels or continues after the conversion warning
            bool shouldConvert = true;
            Action<StudyFile, IProjectConversion> loadMethod;
            if (versionNum == CurrentVersion)
            {
                loadMethod = ReadStudyFileCurrentVersion;
                shouldConvert = false;
            }
            else
            {
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");            }

            if (shouldConvert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            loadMethod(studyFile, projectConversion);
        }

        public void Save(StudyFile studyFile, params object[] a)
        {
            // The order must match ReadStudyFileCurrentVersion: version, count, then each anchor
            // in index order.
            studyFile.Stream.WriteLine(CurrentVersion.ToString());

            studyFile.Stream.WriteLine(Count.ToString());
            for (int idx = 0; idx < Count; ++idx)
                m_aoAnchors[idx].Save(studyFile, new System.Collections.Generic.Dictionary<string, object>());
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // Count is set before the array so the loop bound and the allocated size agree. A
            // stored 0 still allocates one slot, matching the constructor.
            Count = oStudyFile.Stream.ReadLineInt32();

            m_aoAnchors = (Count > 0)
                ? new Anchor[Count]
                : new Anchor[1];
            for (int i = 0; i < Count; i++)
            {
                m_aoAnchors[i] = new Anchor();
                m_aoAnchors[i].Load(oStudyFile, projectConversion, new System.Collections.Generic.Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Example: with strPrefix "Q2: ", problems in the first anchor are reported with the
        /// prefix "Q2: Label 1 - ".
        /// </summary>
        public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults, string strPrefix)
        {
            for (int i = 0; i < Count; i++)
                ScriptMethods.VerifyScriptInText(m_aoAnchors[i].Text, symbolTable, configuration, oResults, strPrefix + "Label " + (i + 1) + " - ");
        }

        public int Count { get; private set; }

        /// <summary>
        /// The index is bounded only by the array length, not by Count.
        /// </summary>
        public Anchor this[int lIndex]
        {
            get => m_aoAnchors[lIndex];
            set => m_aoAnchors[lIndex] = value;
        }

        /// <summary>
        /// An lIndex of -1 appends; otherwise lIndex must be between 0 and the old Count. Example:
        /// [A,B,C] with Add(X,1) grows to four slots, copies C into slot 3 and B into slot 2, then
        /// writes X at 1, giving [A,X,B,C].
        /// </summary>
        public void Add(Anchor oAnchor, int lIndex)
        {
            if (lIndex == -1)
                lIndex = Count;

            // -- Step #1 : Increment count and resize array
            ++Count;
            Array.Resize(ref m_aoAnchors, Count);

            // -- Step #2 : Shift array values down
            for (int i = Count - 1; i >= lIndex + 1; --i)
                m_aoAnchors[i] = m_aoAnchors[i - 1];

            // -- Step #3 : Set position
            m_aoAnchors[lIndex] = oAnchor;
        }

        public void Add(Anchor oAnchor)
        { Add(oAnchor, -1); }

        /// <summary>
        /// The EAlign value is cast straight to ElementAlignment, so the numeric values of the two
        /// enums must line up.
        /// </summary>
        public void AddNewAnchor(string strAnchorText, EAlign.Enum lAnchorAlign)
        {
            // -- Step #1 : Increment count and resize array
            ++Count;
            Array.Resize(ref m_aoAnchors, Count);

            // -- Step #2 : Set position
            m_aoAnchors[Count - 1] =  new Anchor{ Text = strAnchorText, Align = (ElementAlignment)lAnchorAlign };
        }

        /// <summary>
        /// New Anchor objects are built from the source's Text and Align only. Later changes to the
        /// source anchors therefore do not reach these entries.
        /// </summary>
        public void Append(AnchorCollection oAnchors)
        {
            int lOldCount = Count;

            Count += oAnchors.Count;
            Array.Resize(ref m_aoAnchors, Count);

            for (int i = 0; i < oAnchors.Count; ++i)
                m_aoAnchors[lOldCount + i] = new Anchor{ Text = oAnchors[i].Text , Align = oAnchors[i].Align};
        }

        /// <summary>
        /// Each anchor is copied with its own Clone and appended in order, so the clone shares no
        /// Anchor instances with this collection.
        /// </summary>
        public AnchorCollection Clone()
        {
            var clone = new AnchorCollection();
            for (int i=0; i < Count; i++)
            {
                clone.Add(m_aoAnchors[i].Clone());
            }
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Resets to the same state the constructor creates: a zero count with a single empty slot.
        /// </summary>
        public void RemoveAll()
        {
            Count = 0;
            m_aoAnchors = new Anchor[1];
        }

        public AnchorCollection()
        {
            Count = 0;
            m_aoAnchors = new Anchor[1];
        }
        /// <summary>
        /// Backing store; only the first Count slots hold anchors.
        /// </summary>
        private Anchor[] m_aoAnchors;
    }
}
