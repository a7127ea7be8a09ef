/*
 * A conjoint task is an ordered list of concepts that share one attribute layout. Each Handle
 * method applies the same design edit to every concept, so all concepts stay aligned by attribute
 * position. The queries combine per-concept checks. ToConjointTask turns the concepts into the
 * design library's numeric form. Saving writes version 2, the concept count, then each concept's
 * own block, and loading also accepts version 1.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Data.Conjoint.Design;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LighthouseConjointTask : List<LighthouseConjointConcept>, ICloneable<LighthouseConjointTask>, ICloneable, IEquatable<LighthouseConjointTask>, IPersistProjectData
    {
        private const int CurrentFileVersion = 2;

        public LighthouseConjointTask()
        {
        }

        /// <summary>
        /// This and the following Handle methods pass the edit to each concept in turn, so every
        /// concept changes at the same attribute index.
        /// </summary>
        public void HandleInsertAtt(int lAttIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleInsertAtt(lAttIdx);
        }
        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleInsertLev(lAttIdx, lLevIdx);
        }
        public void HandleRemoveAtt(int lAttIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleRemoveAtt(lAttIdx);
        }
        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleRemoveLev(lAttIdx, lLevIdx);
        }
        public void HandleMoveAttDown(int lAttIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleMoveAttDown(lAttIdx);
        }
        public void HandleMoveAttUp(int lAttIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleMoveAttUp(lAttIdx);
        }
        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleMoveLevDown(lAttIdx, lLevIdx);
        }
        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            for (int j = 0; j < Count; j++)
                this[j].HandleMoveLevUp(lAttIdx, lLevIdx);
        }
        /// <summary>
        /// When this method returns true, one cannot safely copy task together with attribute lists.
        /// This should be checked before replicating tasks within the same task template.
        /// </summary>
        public bool HasPartiallyHiddenAttributesAcrossConcepts()
        {
            // The attribute count is taken from the first concept, and every later concept is
            // compared with it. An uninitialized entry counts as not hidden. If concept 0 hides
            // attribute 2 while concept 1 shows a level there, the result is true. An empty task
            // gives false.
            if (Count > 0)
            {
                for (int lnA = 0, max = this[0].Count; lnA < max; lnA++)
                {
                    bool lbIsHidden = false;
                    if (!this[0].IsUninitializedAttribute(lnA))
                        lbIsHidden = this[0].IsHiddenAttribute(lnA);
                    for (int lnC = 1; lnC < Count; lnC++)
                    {
                        bool lbConceptIsHidden = false;
                        if (!this[lnC].IsUninitializedAttribute(lnA))
                            lbConceptIsHidden = this[lnC].IsHiddenAttribute(lnA);
                        if (lbIsHidden != lbConceptIsHidden)
                            return true;
                    }
                }
            }
            return false;
        }
        public bool HasUninitializedAttributes()
        {
            // True if any concept has an uninitialized entry; an empty task gives false.
            return this.Any(c => c.HasUninitializedAttributes());
        }
        public bool IsCompletelyUninitialized()
        {
            // All on an empty task gives true.
            return this.All(c => c.IsCompletelyUninitialized());
        }
        public bool IsLevelUsed(int lAttIdx, int lLevIdx)
        {
            // A level counts as used if any concept shows it for that attribute.
            return this.Any(c => c.IsLevelUsed(lAttIdx, lLevIdx));
        }
        public void UninitializeHiddenAttributes()
        {
            for (int j = 0; j < Count; j++)
                this[j].UninitializeHiddenAttributes();
        }

        /// <summary>
        /// Extra concepts are dropped from the end. New concepts get lNumAtts uninitialized
        /// entries. Existing concepts are not resized.
        /// </summary>
        public void SetNumConjointConcepts(int lNumConjointConcepts, int lNumAtts)
        {
            while (Count > lNumConjointConcepts)
                RemoveAt(Count - 1);

            while (Count < lNumConjointConcepts)
            {
                Add(new LighthouseConjointConcept());
                this.Last().SetNumAttributes(lNumAtts);
            }
        }
         /// <summary>
         /// Each concept becomes one row of doubles; the -1 and -2 markers pass through as -1.0 and
         /// -2.0.
         /// </summary>
         public ConjointTask ToConjointTask()
        {
            return new ConjointTask
            {
                Concepts = this.Select(c => c.Select(a => (double)a).ToArray()).ToArray()
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Each concept is cloned, so the copy shares no lists with this task.
        /// </summary>
        public LighthouseConjointTask Clone()
        {
            LighthouseConjointTask lTask = new LighthouseConjointTask();
            lTask.AddRange(this.Select(c => c.Clone()));

            return lTask;
        }

        /// <summary>
        /// Compares concepts pairwise in order using the concept's own Equals.
        /// </summary>
        public bool Equals(LighthouseConjointTask task)
        {
            bool result = true;
            if (Count != task.Count)
                result = false;
            else
                for (int j = 0; j < Count; j++)
                    if (!this[j].Equals(task[j]))
                    {
                        result = false;
                        break;
                    }
            return result;
        }

        /// <summary>
        /// Both known versions clear the task and read a concept count, then that many concept
        /// blocks, each of which begins with its own version line. Version 1 carries one extra
        /// leading line.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int lVersion = reader.ReadLineInt32();
            if (lVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (lVersion)
            {
                case 1: /* Version 1 */
                    {
                        Action loadVersion1 = () =>
                        {
                            // Version 1 stored a line before the count; it is read and discarded
                            // so the count lands on the right line.
                            reader.ReadLine(); // Skip a line no longer used
                            Clear();
                            int numConcepts = reader.ReadLineInt32();
                            for (int lnT = 0; lnT < numConcepts; lnT++)
                            {
                                LighthouseConjointConcept lConcept = new LighthouseConjointConcept();
                                lConcept.Load(reader, projectConversion, dependencies);
                                Add(lConcept);
                            }
                        };
                        loadVersion1();
                    }
                    break;

                case CurrentFileVersion: /* Version 2 */
                    {
                        // No conversion
                        Action loadCurrentVersion = () =>
                        {
                            Clear();
                            int numConcepts = reader.ReadLineInt32();
                            for (int lnT = 0; lnT < numConcepts; lnT++)
                            {
                                LighthouseConjointConcept lConcept = new LighthouseConjointConcept();
                                lConcept.Load(reader, projectConversion, dependencies);
                                Add(lConcept);
                            }
                        };
                        loadCurrentVersion();
                    }
                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the version, the count and then the concepts, in the order the version 2 branch
        /// of Load expects.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            foreach (LighthouseConjointConcept task in this)
                task.Save(writer, dependencies);
        }
    }
}
