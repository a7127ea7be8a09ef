/*
 * Holds one respondent's coded tasks and writes them to, or reads them from, a flat binary record
 * kept in a memory-mapped list. The record holds an int32 ID byte length and the UTF-8 ID, a
 * double weight, an int32 demographics count with its doubles, and an int32 task count. Each task
 * then adds int32 rows, int32 columns, the X values row by row, and the Y values.
 * GetSerializedSize must equal what Serialize writes, and Deserialize reads the fields back in the
 * same order and returns the bytes it consumed.
 */
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Build.MaxDiff.Legacy
{
    public class MaxDiffCodedBuildRespondent : ISupportMemoryMappedFileSerialization
    {
        /// <summary>
        /// X has one row per alternative and one column per coded parameter; Y has one entry per
        /// row, and the chosen alternative holds 1.0.
        /// </summary>
        public class Task
        {
            public double[][] X;
            public double[] Y;
        }

        public string ID { get; set; }

        public double Weight { get; set; }

        public double[] Demographics { get; set; }

        public Task[] Tasks { get; set; }

        public MaxDiffCodedBuildRespondent()
        {
            // Defaults to 1, so a respondent built without a weight counts once.
            this.Weight = 1;
        }

        /// <summary>
        /// Example: ID "R1" (2 bytes), no demographics, and one 2×3 task with 2 Y values gives
        /// 4+2+8+4+4+(8+48+16) = 94 bytes. ID must be set, because its byte count is taken
        /// directly.
        /// </summary>
        public long GetSerializedSize()
        {
            long size = 4;
            size += Encoding.UTF8.GetByteCount(this.ID);

            size += 8;

            size += 4;
            if (this.Demographics != null)
                size += 8 * this.Demographics.Length;

            size += 4;

            if (this.Tasks != null)
            {
                foreach (var task in this.Tasks)
                {
                    // The 8 covers the two int32 dimensions written for each task.
                    size += 8;
                    size += task.X.RowCount() * task.X.ColumnCount() * 8;
                    size += task.Y.Length * 8;
                }
            }

            return size;
        }

        public void Serialize(BinaryWriter writer)
        {
            byte[] idBytes = Encoding.UTF8.GetBytes(this.ID);
            writer.Write(idBytes.Length);
            writer.Write(idBytes);

            writer.Write(this.Weight);

            if (this.Demographics != null)
            {
                writer.Write(this.Demographics.Length);
                foreach (var elem in this.Demographics)
                    writer.Write(elem);
            }
            else
            {
                // Null and empty demographics both write 0, and Deserialize turns a count of 0
                // back into null; Tasks follow the same rule.
                writer.Write(0);
            }

            if (this.Tasks != null)
            {
                writer.Write(this.Tasks.Length);
                foreach (var task in this.Tasks)
                {
                    int rows = task.X.RowCount();
                    writer.Write(rows);
                    int cols = task.X.ColumnCount();
                    writer.Write(cols);

                    for (int i = 0; i < rows; ++i)
                        for (int j = 0; j < cols; ++j)
                            writer.Write(task.X[i][j]);

                    foreach (var y in task.Y)
                        writer.Write(y);
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        public long Deserialize(MemoryMappedViewAccessor va)
        {
            long offset = 0;

            // Offsets count from the start of the accessor's view, so the view must begin at this
            // record.
            int idLength = va.ReadInt32(offset);
            offset += 4;

            byte[] idBytes = new byte[idLength];
            va.ReadArray(offset, idBytes, 0, idLength);
            offset += idLength;

            this.ID = Encoding.UTF8.GetString(idBytes);

            this.Weight = va.ReadDouble(offset);
            offset += 8;

            int demoLength = va.ReadInt32(offset);
            offset += 4;

            if (demoLength > 0)
            {
                Demographics = new double[demoLength];
                va.ReadArray(offset, this.Demographics, 0, demoLength);

                offset += 8 * this.Demographics.Length;
            }
            else
            {
                this.Demographics = null;
            }

            int taskLength = va.ReadInt32(offset);
            offset += 4;

            if (taskLength > 0)
            {
                this.Tasks = new Task[taskLength];
                for (int i = 0; i < taskLength; ++i)
                {
                    this.Tasks[i] = new Task();
                    int rows = va.ReadInt32(offset);
                    offset += 4;
                    int cols = va.ReadInt32(offset);
                    offset += 4;

                    this.Tasks[i].X = MatrixExtensions.AllocateMatrix<double>(rows, cols);
                    // Y is sized from the row count, not from a stored length, so a round trip
                    // holds only when Y.Length equals X's row count, as it does for every task
                    // MaxDiffCodedBuild produces.
                    this.Tasks[i].Y = new double[rows];

                    for (int j = 0; j < rows; ++j)
                    {
                        // X is jagged, so it is read one row at a time.
                        va.ReadArray(offset, this.Tasks[i].X[j], 0, cols);
                        offset += 8 * cols;
                    }

                    va.ReadArray(offset, this.Tasks[i].Y, 0, rows);
                    offset += 8 * this.Tasks[i].Y.Length;
                }
            }
            else
            {
                this.Tasks = null;
            }

            // The number of bytes consumed, which matches GetSerializedSize when every task's Y
            // length equals its row count.
            return offset;
        }
    }
}
