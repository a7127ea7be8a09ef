/*
 * Holds a respondent's tasks as raw item numbers with best and worst picks, not coded matrices,
 * and moves them to and from a flat binary layout. GetSerializedSize, both Serialize overloads and
 * Deserialize share one order: ID byte length and UTF-8 bytes, weight as a double, demographics
 * count and doubles, then task count and, for each task, item count, item numbers, best and worst
 * as 32-bit integers. Deserialize reads that layout from offset 0 of the view and returns the
 * bytes it consumed.
 */
using BRASATEC.Application;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using System.IO;

namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Represents a respondent coded using the new score-building method.
    /// </summary>
    public class NewBuildRespondent : IMemoryMappedFileSerialization
    {
        public class Task
        {
            public int[] Items { get; set; }
            /// <summary>
            /// -1 means no pick, the same value Build skips when coding a task.
            /// </summary>
            public int Best { get; set; } = -1;
            public int Worst { get; set; } = -1;
        }

        /// <summary>
        /// Gets or sets the ID for this respondent.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the weight for this respondent.
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// Gets or sets demographic information for this respondent, which is permitted for use in score building.
        /// </summary>
        public double[] Demographics { get; set; }

        /// <summary>
        /// Gets or set the tasks that this respondent was presented with.
        /// </summary>
        public Task[] Tasks { get; set; }

        /// <summary>
        /// Creates a new <see cref="NewBuildRespondent"/>.
        /// </summary>
        public NewBuildRespondent()
        {
            Weight = 1;
        }

        /// <summary>
        /// Has to match what Serialize writes byte for byte. ID "R1", three demographics and two
        /// four-item tasks give 4+2+8+4+24+4+2*(4+16+4+4) = 102 bytes. ID must be non-null, since
        /// the UTF-8 byte count throws on null.
        /// </summary>
        public int GetSerializedSize(bool includeid)
        {
            int size = 4; // ID length
            size += Encoding.UTF8.GetByteCount(ID); // ID
            size += 8; // Weight
            size += 4; // Demographics length
            if (Demographics != null)
            {
                size += 8 * Demographics.Length; // Demographics
            }
            size += 4; // Tasks length
            // A null task or demographics array still costs its 4-byte zero count.
            if (Tasks != null)
            {
                foreach (var task in Tasks)
                {
                    size += 4; // task->Items length
                    size += task.Items.Count() * 4; // task->Items
                    size += 4; // task->Best
                    size += 4; // task->Worst
                }
            }
            return size;
        }

        /// <summary>
        /// Writes from offset 0 of the view, which must therefore start at this record and hold at
        /// least GetSerializedSize bytes.
        /// </summary>
        public void Serialize(MemoryMappedViewAccessor va, bool includeid)
        {
            long offset = 0;

            // ID
            byte[] id = Encoding.UTF8.GetBytes(ID);
            va.Write(offset, id.Length);
            offset += 4;
            va.WriteArray(offset, id, 0, id.Length);
            // The ID bytes carry no terminator; the length prefix is what lets Deserialize find
            // the weight.
            offset += id.Length;

            // Weight
            va.Write(offset, Weight);
            offset += 8;

            // Demographics
            if(Demographics != null)
            {
                va.Write(offset, Demographics.Length);
                offset += 4;
                va.WriteArray(offset, Demographics, 0, Demographics.Length);
                offset += Demographics.Length * 8;
            }
            else
            {
                // A null array is written as a zero count, and an empty array writes the same, so
                // both read back as null.
                va.Write(offset, 0);
                offset += 4;
            }

            // Tasks
            if(Tasks != null)
            {
                va.Write(offset, Tasks.Length);
                offset += 4;
                foreach (var task in Tasks)
                {
                    int items = task.Items.Length;
                    va.Write(offset, items);
                    offset += 4;
                    for(int i = 0; i < items; i++)
                    {
                        va.Write(offset, task.Items[i]);
                        offset += 4;
                    }
                    va.Write(offset, task.Best);
                    offset += 4;
                    va.Write(offset, task.Worst);
                    offset += 4;
                }
            }
            else
            {
                va.Write(offset, 0);
                offset += 4;
            }
        }
        /// <summary>
        /// Same bytes as the view overload: BinaryWriter writes int and double as 4 and 8 bytes,
        /// and the ID bytes with no prefix beyond the explicit length.
        /// </summary>
        public void Serialize(BinaryWriter writer, bool includeid)
        {
            // ID
            byte[] id = Encoding.UTF8.GetBytes(ID);
            writer.Write(id.Length);
            writer.Write(id);

            // Weight
            writer.Write(Weight);

            // Demographics
            if (Demographics != null)
            {
                writer.Write(Demographics.Length);
                foreach (var demo in Demographics)
                {
                    writer.Write(demo);
                }
            }
            else
            {
                writer.Write(0);
            }

            // Tasks
            if (Tasks != null)
            {
                writer.Write(Tasks.Length);
                foreach (var task in Tasks)
                {
                    int items = task.Items.Length;
                    writer.Write(items);
                    for (int i = 0; i < items; i++)
                    {
                        writer.Write(task.Items[i]);
                    }
                    writer.Write(task.Best);
                    writer.Write(task.Worst);
                }
            }
            else
            {
                writer.Write(0);
            }
        }
        /// <summary>
        /// Returns the offset just past the last field, equal to GetSerializedSize for the same
        /// record, which gives the start of whatever follows it.
        /// </summary>
        public long Deserialize(MemoryMappedViewAccessor va, bool includeid)
        {
            long offset = 0;

            // ID
            int bytes = va.ReadInt32(offset);
            offset += 4;
            byte[] id = new byte[bytes];
            va.ReadArray(offset, id, 0, bytes);
            offset += bytes;
            ID = Encoding.UTF8.GetString(id);

            // Weight
            Weight = va.ReadDouble(offset);
            offset += 8;

            // Demographics
            int demos = va.ReadInt32(offset);
            offset += 4;
            if (demos > 0)
            {
                Demographics = new double[demos];
                va.ReadArray(offset, Demographics, 0, demos);
                offset += Demographics.Length * 8;
            }
            else
            {
                Demographics = null;
            }

            // Tasks
            int tasks = va.ReadInt32(offset);
            offset += 4;
            if(tasks > 0)
            {
                Tasks = new Task[tasks];
                for (int t = 0; t < tasks; t++)
                {
                    Tasks[t] = new Task();
                    int items = va.ReadInt32(offset);
                    offset += 4;
                    Tasks[t].Items = new int[items];
                    // The item numbers are read as one block of 32-bit integers, matching the
                    // per-item writes in Serialize.
                    va.ReadArray(offset, Tasks[t].Items, 0, items);
                    offset += 4 * items;
                    Tasks[t].Best = va.ReadInt32(offset);
                    offset += 4;
                    Tasks[t].Worst = va.ReadInt32(offset);
                    offset += 4;
                }
            }
            else
            {
                Tasks = null;
            }

            return offset;
        }
    }
}
