/*
 * A list of WeightSettings that persists itself as a version line, a count line, then each item's
 * own study-file block in list order. Load reads the same layout and appends the new items to
 * whatever the list already holds. Clone deep-copies by cloning each item, and as a study node it
 * exposes its items as children.
 */
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class Weights: List<WeightSettings>, ICloneable<Weights>, ICloneable, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// List-level format version, separate from each item's own version line; Load throws on
        /// any other value.
        /// </summary>
        private const int PersistSettingsVersion = 1;

        #region Constructors

        public Weights() : base() { }

        #endregion Constructors

        #region ICloneable

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public Weights Clone()
        {
            Weights clone = new Weights();
            clone.AddRange(this.Select((ws) => ws.Clone()));
            return clone;
        }
        #endregion ICloneable

        /// <summary>
        /// The dependency dictionary is forwarded as a single element of the params array.
        /// </summary>
        void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, dependencies);
        }

        void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, dependencies);
        }

        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] dependencies)
        {
            int version = studyFile.Stream.ReadLineInt32();
            if (version != PersistSettingsVersion)
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));

            int iCount = studyFile.Stream.ReadLineInt32();

            // Each item reads its own version line and fields from the shared stream, so items
            // load back in the order Save wrote them.
            for (int i = 0; i < iCount; i++)
            {
                WeightSettings ws = new WeightSettings();
                ws.Load(studyFile, projectConversion);

                this.Add(ws);
            }
        }

        public void Save(StudyFile studyFile, params object[] dependencies)
        {
            studyFile.Stream.WriteLine(PersistSettingsVersion);
            studyFile.Stream.WriteLine(this.Count);

            // Items are saved without dependencies, matching the item Load call that passes none.
            foreach (WeightSettings ws in this)
                ws.Save(studyFile);
        }

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (WeightSettings item in this)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Visits only this list; its items are reached separately through GetStudyNodeChildren.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
