/*
 * Holds one coded respondent (ID, weight, demographic values and tasks) and turns it into a flat
 * binary record and back. The record holds a 4-byte ID length and the UTF-8 ID bytes, then an
 * 8-byte weight, a demographics count and the doubles, and a task count. Each task then gives its
 * item count, the items, best and worst. GetSerializedSize counts exactly the bytes Serialize
 * writes, and Deserialize reads the same layout back from offset 0 of a view.
 */
using BRASATEC.Shared.SpecializedCollections;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;

namespace BRASATEC.Analysis.Build.MaxDiff.Uncoded
{
    public class MaxDiffUncodedBuildRespondent : ISupportMemoryMappedFileSerialization
    {
        public string ID { get; set; }

        public double Weight { get; set; }

        public double[] Demographics { get; set; }

        public Task[] Tasks { get; set; }
        

        /// <summary>
        /// Weight starts at 1.0, so a respondent whose weight is never set counts once.
        /// </summary>
        public MaxDiffUncodedBuildRespondent()
        {
            Weight = 1.0;
        }

        /// <summary>
        /// Sums the same fields that Serialize writes. For ID "R1", three demographics and two
        /// four-item tasks: 4 + 2 + 8 + 4 + 24 + 4 + 2 × (4 + 16 + 4 + 4) = 102 bytes.
        /// </summary>
        public long GetSerializedSize()
        {
            long size = 4;
            // Counts UTF-8 bytes rather than characters, matching what Serialize writes; a null ID
            // throws here.
            size += Encoding.UTF8.GetByteCount(ID);
            size += 8;
            size += 4;
            if (Demographics != null)
            {
                size += (8 * Demographics.Length);
            }
            size += 4;
            if (Tasks != null)
            {
                foreach (Task t in Tasks)
                {
                    size += 4;
                    size += (t.Items.Count() * 4);
                    size += 4;
                    size += 4;
                }
            }
            return size;
        }

        public void Serialize(BinaryWriter writer)
        {
            byte[] IDBytes = Encoding.UTF8.GetBytes(ID);
            writer.Write(IDBytes.Length);
            writer.Write(IDBytes);
            writer.Write(Weight);
            if (Demographics != null)
            {
                writer.Write(Demographics.Length);
                foreach (double d in Demographics)
                {
                    writer.Write(d);
                }
            }
            else
            {
                // A zero count keeps the field present. Deserialize turns a zero count back into
                // null, so an empty array comes back as null.
                writer.Write(0);
            }
            if (Tasks != null)
            {
                writer.Write(Tasks.Length);
                foreach (Task t in Tasks)
                {
                    int n = t.Items.Count();
                    writer.Write(n);
                    for (int i=0; i < n; i++)
                    {
                        writer.Write(t.Items[i]);
                    }
                    writer.Write(t.Best);
                    writer.Write(t.Worst);
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// Reads from position 0 of the accessor, so the view must begin at this record. The
        /// returned position is the record's length, equal to GetSerializedSize for the same data,
        /// which lets a caller step to the next record.
        /// </summary>
        public long Deserialize(MemoryMappedViewAccessor va)
        {
            long pos = 0;
            int IDBytesLength = va.ReadInt32(pos);
            pos += 4;
            byte[] IDBytes = new byte[IDBytesLength];
            va.ReadArray(pos, IDBytes, 0, IDBytesLength);
            pos += IDBytesLength;
            ID = Encoding.UTF8.GetString(IDBytes);
            Weight = va.ReadDouble(pos);
            pos += 8;
            int c = va.ReadInt32(pos);
            pos += 4;
            if (c > 0)
            {
                Demographics = new double[c];
                va.ReadArray(pos, Demographics, 0, c);
                pos += (Demographics.Length * 8);
            }
            else
            {
                Demographics = null;
            }
            int l = va.ReadInt32(pos);
            pos += 4;
            if (l > 0)
            {
                Tasks = new Task[l];
                for (int i = 0; i < l; ++i)
                {
                    Tasks[i] = new Task();
                    int n = va.ReadInt32(pos);
                    pos += 4;
                    Tasks[i].Items = new int[n];
                    va.ReadArray(pos, Tasks[i].Items, 0, n);
                    pos += (4 * n);
                    Tasks[i].Best = va.ReadInt32(pos);
                    pos += 4;
                    Tasks[i].Worst = va.ReadInt32(pos);
                    pos += 4;
                }
            }
            else
            {
                Tasks = null;
            }

            return pos;
        }

        public class Task
        {
            public int[] Items { get; set; }

            /// <summary>
            /// -1 means no choice; CodeAsync drops tasks where both Best and Worst stay -1.
            /// </summary>
            public int Best { get; set; } = -1;

            public int Worst { get; set; } = -1;
        }
    }
}
