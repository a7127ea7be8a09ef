/*
 * Holds one respondent's build data and turns it into a flat binary record and back. Serialize
 * writes, in order, the ID, the weight, the pair tasks, the prior utilities, the prior information
 * entries and the unacceptable levels, with each array preceded by an int count. GetSerializedSize
 * predicts that record's length, and Deserialize reads it back from a memory-mapped view starting
 * at byte 0 of the accessor. The three must stay in step: a field added to one has to be added to
 * the other two in the same position.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Build.Aca.Legacy
{
    public class AcaBuildRespondent : ISupportMemoryMappedFileSerialization
    {
        public AcaBuildRespondent()
        {
            // The default weight is 1; AcaBuildFileWriter overwrites it with the weight passed to
            // AddRespondent.
            Weight = 1;
        }

        public int ID { get; set; }
        public double Weight { get; set; }
        public BuildPairTask[] PairTasks { get; set; }
        public double[] PriorUtilities { get; set; }
        public BuildPriorInformation[] Priors { get; set; }
        public int[] UnacceptableLevels { get; set; }

        /// <summary>
        /// Deep copy: tasks and prior entries are rebuilt through their own Clone, so edits to the
        /// copy don't reach the source objects. Select throws on a null PairTasks or Priors, so
        /// both must be set first.
        /// </summary>
        public AcaBuildRespondent Clone()
        {
            return new AcaBuildRespondent
            {
                ID = ID,
                Weight = Weight,
                PairTasks = PairTasks.Select(x => x.Clone()).ToArray(),
                PriorUtilities = PriorUtilities.Copy(),
                Priors = Priors.Select(x => x.Clone()).ToArray(),
                UnacceptableLevels = UnacceptableLevels.Copy()
            };
        }

        public class BuildPairTask
        {
            public int[] LeftConcept { get; set; }
            /// <summary>
            /// Must have the same length as LeftConcept: only the left length is written, and
            /// Deserialize reads both arrays with it.
            /// </summary>
            public int[] RightConcept { get; set; }
            public double Y { get; set; }

            public BuildPairTask Clone()
            {
                return new BuildPairTask
                {
                    LeftConcept = LeftConcept.Copy(),
                    RightConcept = RightConcept.Copy(),
                    Y = Y
                };
            }
        }

        public class BuildPriorInformation
        {
            public int MostImportantLevel { get; set; }
            public int LeastImportantLevel { get; set; }
            public double PriorRange { get; set; }

            public BuildPriorInformation Clone()
            {
                return new BuildPriorInformation
                {
                    MostImportantLevel = MostImportantLevel,
                    LeastImportantLevel = LeastImportantLevel,
                    PriorRange = PriorRange
                };
            }
        }

        /// <summary>
        /// Mirrors Serialize byte for byte. Example: one task with three-element concepts and all
        /// other arrays empty gives 4+8+4 + (4+12+12+8) + 4+4+4 = 64 bytes. Unlike Serialize, it
        /// reads Length on every array, so none may be null.
        /// </summary>
        public long GetSerializedSize()
        {
            long totalBytes = sizeof(int);      // ID
            totalBytes += sizeof(double);       // Weight
            totalBytes += sizeof(int);          // Number of tasks

            // Tasks
            foreach (BuildPairTask task in PairTasks)
            {
                // Length prefix for the concepts; the right concept gets no prefix of its own.
                totalBytes += sizeof(int);
                totalBytes += sizeof(int) * task.LeftConcept.Length;
                totalBytes += sizeof(int) * task.RightConcept.Length;
                totalBytes += sizeof(double);   // Y
            }

            // Priors
            totalBytes += sizeof(int);
            totalBytes += sizeof(double) * PriorUtilities.Length;

            // Prior information
            totalBytes += sizeof(int);
            // Each entry is two ints and a double, 16 bytes.
            foreach (AcaBuildRespondent.BuildPriorInformation piInfo in Priors)
            {
                totalBytes += sizeof(int);
                totalBytes += sizeof(int);
                totalBytes += sizeof(double);
            }

            // Unacceptable levels
            totalBytes += sizeof(int);
            totalBytes += sizeof(int) * UnacceptableLevels.Length;

            return totalBytes;
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(ID);
            writer.Write(Weight);

            // A null array is written as count 0, which Deserialize reads back as an empty array,
            // so null comes back as empty after a round trip.
            if (PairTasks != null)
            {
                writer.Write(PairTasks.Length);
                foreach (BuildPairTask task in PairTasks)
                {
                    // One length serves both concepts; the right array is written straight after
                    // the left with no prefix.
                    writer.Write(task.LeftConcept.Length);
                    foreach (int idx in task.LeftConcept)
                    {
                        writer.Write(idx);
                    }

                    foreach (int idx in task.RightConcept)
                    {
                        writer.Write(idx);
                    }

                    writer.Write(task.Y);
                }
            }
            else
            {
                writer.Write(0);
            }

            if (PriorUtilities != null)
            {
                writer.Write(PriorUtilities.Length);
                foreach (double util in PriorUtilities)
                {
                    writer.Write(util);
                }
            }
            else
            {
                writer.Write(0);
            }

            if (Priors != null)
            {
                writer.Write(Priors.Length);
                foreach (BuildPriorInformation pi in Priors)
                {
                    writer.Write(pi.MostImportantLevel);
                    writer.Write(pi.LeastImportantLevel);
                    writer.Write(pi.PriorRange);
                }
            }
            else
            {
                writer.Write(0);
            }

            if (UnacceptableLevels != null)
            {
                writer.Write(UnacceptableLevels.Length);
                foreach (int index in UnacceptableLevels)
                {
                    writer.Write(index);
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// Reads a record laid out by Serialize, starting at byte 0 of the accessor. It returns the
        /// number of bytes consumed, which equals GetSerializedSize for the same data and lets a
        /// caller find where the next record begins. The accessor has no cursor, so position is
        /// advanced by hand after every read.
        /// </summary>
        public long Deserialize(MemoryMappedViewAccessor va)
        {
            long position = 0;
            ID = va.ReadInt32(position);
            position += sizeof(int);

            Weight = va.ReadDouble(position);
            position += sizeof(double);

            int taskCount = va.ReadInt32(position);
            position += sizeof(int);
            // A count of zero or less yields an empty array instead of null, so later code can
            // loop over PairTasks without a null check.
            if (taskCount > 0)
            {
                PairTasks = new BuildPairTask[taskCount];
                for (int i = 0; i < taskCount; i++)
                {
                    PairTasks[i] = new BuildPairTask();
                    int conceptCount = va.ReadInt32(position);
                    position += sizeof(int);
                    PairTasks[i].LeftConcept = new int[conceptCount];
                    // ReadArray copies conceptCount ints starting at position into the new array.
                    va.ReadArray(position, PairTasks[i].LeftConcept, 0, conceptCount);
                    position += sizeof(int) * conceptCount;
                    PairTasks[i].RightConcept = new int[conceptCount];
                    va.ReadArray(position, PairTasks[i].RightConcept, 0, conceptCount);
                    position += sizeof(int) * conceptCount;
                    PairTasks[i].Y = va.ReadDouble(position);
                    position += sizeof(double);
                }
            }
            else
            {
                PairTasks = Array.Empty<BuildPairTask>();
            }

            // Priors
            int priorCount = va.ReadInt32(position);
            position += sizeof(int);

            // The PriorUtilities doubles are read as one block of priorCount × 8 bytes.
            if (priorCount > 0)
            {
                PriorUtilities = new double[priorCount];
                va.ReadArray(position, PriorUtilities, 0, priorCount);
                position += sizeof(double) * priorCount;
            }
            else
            {
                PriorUtilities = Array.Empty<double>();
            }

            // Prior Information
            int piCount = va.ReadInt32(position);
            position += sizeof(int);

            if (piCount > 0)
            {
                // Each entry takes 16 bytes, in the order most-important level, least-important
                // level, range.
                Priors = new BuildPriorInformation[piCount];
                for (int i = 0; i < piCount; i++)
                {
                    Priors[i] = new BuildPriorInformation();
                    Priors[i].MostImportantLevel = va.ReadInt32(position);
                    position += sizeof(int);

                    Priors[i].LeastImportantLevel = va.ReadInt32(position);
                    position += sizeof(int);

                    Priors[i].PriorRange = va.ReadDouble(position);
                    position += sizeof(double);
                }
            }
            else
            {
                Priors = Array.Empty<BuildPriorInformation>();
            }

            int unaceptableLevelCount = va.ReadInt32(position);
            position += sizeof(int);

            if (unaceptableLevelCount > 0)
            {
                UnacceptableLevels = new int[unaceptableLevelCount];
                va.ReadArray(position, UnacceptableLevels, 0, unaceptableLevelCount);
                position += sizeof(int) * unaceptableLevelCount;
            }
            else
            {
                UnacceptableLevels = Array.Empty<int>();
            }

            // For the 64-byte example in GetSerializedSize this returns 64.
            return position;
        }
    }
}
