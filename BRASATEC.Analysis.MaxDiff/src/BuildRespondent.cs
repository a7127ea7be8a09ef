using BRASATEC.Application;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.IO;

namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Represents a respondent coded using the original score-building method.
    /// </summary>
    public class BuildRespondent : IMemoryMappedFileSerialization
    {
        /// <summary>
        /// One coded choice set: X has one row per concept and Y one indicator per row, so X.Length
        /// and Y.Length must match for serialization to round-trip.
        /// </summary>
        public class Task
        {
            /// <summary>
            /// Gets or sets the coded choice set.
            /// </summary>
            /// <value>Each dimension corresponds to each of the available "concepts" in the choice set; a coded vector represents that concept.</value>
            public double[][] X;

            /// <summary>
            /// Gets or sets the choice indicators corresponding to each of the concepts.
            /// </summary>
            /// <value>There is one indicator for each concept; the chosen concept is marked with 1.</value>
            public double[] Y;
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
        /// Creates a new <see cref="BuildRespondent"/>.
        /// </summary>
        public BuildRespondent()
        {
            // Default weight of 1 so an unweighted respondent counts once.
            Weight = 1;
        }

        /// <summary>
        /// Byte count must match exactly what Serialize writes; a mismatch leaves the view too
        /// small or shifts the next record. Example: ID "ab", no demographics, one 2x3 task gives
        /// 4+2+8+4+4+8+48+16 = 94 bytes.
        /// </summary>
        public int GetSerializedSize(bool includeid)
        {
            int size = 4; // ID length
            // ID must be non-null here and in Serialize; it is counted in UTF-8 bytes, not
            // characters.
            size += Encoding.UTF8.GetByteCount(ID); // ID
            size += 8; // Weight
            size += 4; // Demographics length
            if (Demographics != null)
            {
                size += 8 * Demographics.Length; // Demographics
            }
            size += 4; // Tasks length
            if (Tasks != null)
            {
                foreach (Task task in Tasks)
                {
                    size += 8; // task->X rows, cols
                    size += task.X.RowCount() * task.X.ColumnCount() * 8; // task->X
                    // Y is sized from its own length while Deserialize reads it back with the row
                    // count, so Y must have one entry per row of X.
                    size += task.Y.Length * 8; // task->Y
                }
            }
            return size;
        }

        /// <summary>
        /// Layout: int ID length, UTF-8 ID bytes, double weight, int demographic count and doubles,
        /// int task count, then per task int rows, int cols, X row by row, then Y. includeid is
        /// ignored; the ID is always written.
        /// </summary>
        public void Serialize(MemoryMappedViewAccessor va, bool includeid)
        {
            long offset = 0;

            // ID
            byte[] id = Encoding.UTF8.GetBytes(ID);
            // A null Demographics or Tasks is written as count 0, and Deserialize turns count 0
            // back into null, so an empty array does not survive as empty.
            va.Write(offset, id.Length);
            offset += 4;
            va.WriteArray(offset, id, 0, id.Length);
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
                va.Write(offset, 0);
                offset += 4;
            }

            // Tasks
            if(Tasks != null)
            {
                va.Write(offset, Tasks.Length);
                offset += 4;
                foreach (Task task in Tasks)
                {
                    int rows = task.X.RowCount();
                    va.Write(offset, rows);
                    offset += 4;
                    int cols = task.X.ColumnCount();
                    va.Write(offset, cols);
                    offset += 4;
                    // X is jagged, so cells are written one by one; each row must have at least
                    // cols entries, cols being taken from the matrix as a whole.
                    for (int r = 0; r < rows; r++)
                    {
                        for (int c = 0; c < cols; c++)
                        {
                            va.Write(offset, task.X[r][c]);
                            offset += 8;
                        }
                    }
                    va.WriteArray(offset, task.Y, 0, task.Y.Length);
                    offset += task.Y.Length * 8;
                }
            }
            else
            {
                va.Write(offset, 0);
                offset += 4;
            }
        }
        /// <summary>
        /// Must write the same field order and widths as the view-accessor overload so either
        /// output can be read by Deserialize.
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
                foreach (double demo in Demographics)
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
                foreach (Task task in Tasks)
                {
                    int rows = task.X.RowCount();
                    writer.Write(rows);
                    int cols = task.X.ColumnCount();
                    writer.Write(cols);
                    for (int r = 0; r < rows; r++)
                    {
                        for (int c = 0; c < cols; c++)
                        {
                            writer.Write(task.X[r][c]);
                        }
                    }
                    foreach (double y in task.Y)
                    {
                        writer.Write(y);
                    }
                }
            }
            else
            {
                writer.Write(0);
            }
        }
        /// <summary>
        /// Reads the layout written by Serialize from offset 0 of the view and returns the bytes
        /// consumed, which callers can use to step to the next record.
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
            if(demos > 0)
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
                    int rows = va.ReadInt32(offset);
                    offset += 4;
                    int cols = va.ReadInt32(offset);
                    offset += 4;
                    Tasks[t].X = CollectionExtensions.AllocateMatrix<double>(rows, cols);
                    // Y is sized to the row count, relying on the rule that each concept row has
                    // one indicator.
                    Tasks[t].Y = new double[rows];
                    for (int r = 0; r < rows; r++)
                    {
                        va.ReadArray(offset, Tasks[t].X[r], 0, cols);
                        offset += 8 * cols;
                    }
                    va.ReadArray(offset, Tasks[t].Y, 0, rows);
                    offset += Tasks[t].Y.Length * 8;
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
