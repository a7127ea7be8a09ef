/*
 * Holds one respondent's ID, weight, optional demographics and tasks, where each task is a matrix
 * X with a vector Y, and copies or serializes them. GetSerializedSize, both Serialize overloads
 * and Deserialize share one layout: a length-prefixed UTF-8 ID, the weight, a count-prefixed
 * demographics array, then a task count followed by each task's row count, column count, X row by
 * row, and Y. Y's length is not written; Deserialize reads back as many Y values as X has rows, so
 * a round trip needs Y.Length to equal X's row count.
 */
using System.Linq;
using System.Text;
using System.IO.MemoryMappedFiles;
using System.IO;

using BRASATEC;
using BRASATEC.Application;

namespace BRASATEC.Analysis.CBC
{
    public class BuildRespondent : IMemoryMappedFileSerialization
    {
#region  Classes
        /// <summary>
        /// Serialization reads X by rows and columns, and Deserialize ties Y's length to X's row
        /// count.
        /// </summary>
        public class Task
        {
            public double[,] X;
            public double[] Y;

            /// <summary>
            /// Returns a new Task; Y gets a new array from Array.Clone, and for doubles that leaves
            /// nothing shared.
            /// </summary>
            public Task Clone()
            {
                return new Task()
                {
                    X = this.X.Copy(),
                    Y = (double[]) this.Y.Clone()
                };
            }
        }
#endregion  

#region  Properties
        public string ID { get; set; }
        public double Weight { get; set; }
        public double[] Demographics { get; set; }
        public Task[] Tasks { get; set; }
#endregion

#region  Constructor
        public BuildRespondent()
        {
            // Weight stays 1 until it is set or read back by Deserialize.
            Weight = 1;
        }
#endregion

#region  Methods
        /// <summary>
        /// Demographics and Tasks stay null when they are null; otherwise each task is cloned on
        /// its own.
        /// </summary>
        public BuildRespondent Clone()
        {
            //copy the demographics, if any
            double[] demos = null;
            if(Demographics != null)
            {
                demos = (double[])Demographics.Clone();
            }

            return new BuildRespondent()
            {
                ID = this.ID.Copy(),
                Weight = this.Weight,
                Demographics = demos,
                Tasks = this.Tasks == null ? null : this.Tasks.Select(t => t.Clone()).ToArray()
            };
        }
#endregion

#region IMemoryMappedFileSerialization Members
        public int GetSerializedSize(bool includeid)
        {
            //ID
            //    <byte length of the utf8 string>        [int] Bytes
            //    <bytes of the utf8 string>              [string.Length]Bytes
            //Weight                                      [double] 8 Bytes
            //Demographics
            //    <length of the demographics array>      [int] 4 Bytes
            //    <array of the demographics items>       [double.Length] * 8 Bytes
            //Tasks
            //    <length of the tasks array>             [int] 4 Bytes
            //    For Each Task
            //        X   
            //           <num rows>                       [int] 4 Bytes
            //           <num columns>                    [int] 4 Bytes
            //           <array values>                   [X.Length] * 8 Bytes
            //        Y                                   
            //           <array values>                   [Y.Length] * 8 Bytes

            int size = 4;

            // GetByteCount throws on a null ID, so ID must be set before sizing, and the same
            // holds for both Serialize overloads.
            size += Encoding.UTF8.GetByteCount(ID);
            size += 8;
            size += 4;
            
            // A null array costs only its 4-byte count, which is written as 0.
            if (Demographics != null) 
            {
                size += Demographics.Length * 8;
            }
            
            size += 4;
            if (Tasks != null)
            {
                foreach (Task task in Tasks)
                {
                    size += 4;
                    size += 4;
                    size += (task.X.RowCount() * task.X.ColumnCount()) * 8;
                    size += task.Y.Length * 8;
                }
            }
            // Example: an ID of 2 UTF-8 bytes, 3 demographics and one task with a 4 by 5 X and 4 Y
            // values give 4 + 2 + 8 + 4 + 24 + 4 + (4 + 4 + 160 + 32) = 246 bytes.
            return size;
        }

        /// <summary>
        /// Writes from offset 0 of the view, so the view must start at this respondent and hold at
        /// least GetSerializedSize bytes.
        /// </summary>
        public void Serialize(MemoryMappedViewAccessor va, bool includeid)
        {
            long pos = 0;

            byte[] idbytes = Encoding.UTF8.GetBytes(ID);

            va.Write(pos, idbytes.Length);
            pos += 4;

            va.WriteArray(pos, idbytes, 0, idbytes.Length);
            pos += idbytes.Length;

            va.Write(pos, Weight);
            pos += 8;

            //Demographics
            if (Demographics != null)
            {
                va.Write(pos, Demographics.Length);
                pos += 4;

                // WriteArray places the doubles back to back, 8 bytes each, which matches the step
                // in pos.
                va.WriteArray(pos, Demographics, 0, Demographics.Length);
                pos += (Demographics.Length * 8);
            }
            else
            {
                //the length is 0 for no Demographics
                va.Write(pos, 0);
                pos += 4;
            }

            //Tasks
            if (Tasks != null)
            {
                va.Write(pos, Tasks.Length);
                pos += 4;
                foreach (var task in Tasks)
                {
                    //X
                    int numRows = task.X.RowCount();
                    va.Write(pos, numRows);
                    pos += 4;

                    int numCols = task.X.ColumnCount();
                    va.Write(pos, numCols);
                    pos += 4;

                    // X is written row by row, the order in which Deserialize reads it back.
                    for (int i = 0; i < numRows; i++)
                    {
                        for (int j = 0; j < numCols; j++)
                        {
                            va.Write(pos,task.X[i, j]);
                            pos += 8;
                        }
                    }
                    

                    //Y
                    va.WriteArray(pos, task.Y, 0, task.Y.Length);
                    pos += (task.Y.Length * 8);
                }
            }
            else
            {
                //number of tasks is 0
                va.Write(pos, 0);
                pos += 4;
            }
            
        }

        /// <summary>
        /// Same layout as the view overload, written in sequence. Write(byte[]) adds no length
        /// prefix of its own, so the int written just before the ID bytes is the only one.
        /// </summary>
        public void Serialize(BinaryWriter writer, bool includeid)
        {
            byte[] idbytes = Encoding.UTF8.GetBytes(ID);

            writer.Write(idbytes.Length);
            writer.Write(idbytes);

            writer.Write(Weight);

            //Demographics
            if (Demographics != null)
            {
                writer.Write(Demographics.Length);
                foreach (var item in Demographics)
                {
                    writer.Write(item);
                }
            }
            else
            {
                //array length of 0 means skip deserializing
                writer.Write(0);
            }

            //Tasks
            if (Tasks != null)
            {
                writer.Write(Tasks.Length);
                foreach (var task in Tasks)
                {
                    //X
                    int numRows = task.X.RowCount();
                    writer.Write(numRows);
                    int numCols = task.X.ColumnCount();
                    writer.Write(numCols);
                    for (int i = 0; i < numRows; i++)
                    {
                        for (int j = 0; j < numCols; j++)
                        {
                            writer.Write(task.X[i, j]);
                        }
                    }

                    //Y
                    foreach (var item in task.Y)
                    {
                        writer.Write(item);
                    }
                }
            }
            else
            {
                //array length of 0 means skip deserializing
                writer.Write(0);
            }
        }

        /// <summary>
        /// Reads the layout from offset 0 of the view and returns the number of bytes consumed,
        /// which equals GetSerializedSize for a Y that matches X's rows.
        /// </summary>
        public long Deserialize(MemoryMappedViewAccessor va, bool includeid)
        {
            long pos = 0;

            int idlength = va.ReadInt32(pos);
            pos += 4;
            byte[] idbytes = new byte[idlength];
            va.ReadArray(pos, idbytes, 0, idlength);
            pos += idlength;

            ID = Encoding.UTF8.GetString(idbytes);

            Weight = va.ReadDouble(pos);
            pos += 8;

            //Demographics
            int demogalength = va.ReadInt32(pos);
            pos += 4;
            // A count of zero restores null, so an empty demographics array comes back as null;
            // the same holds for an empty Tasks array below.
            if (demogalength > 0)
            {
                Demographics = new double[demogalength];
                va.ReadArray(pos, Demographics, 0, demogalength);
                pos += (Demographics.Length * 8);
            }
            else
            {
                Demographics = null;
            }

            //Tasks
            int taskslength = va.ReadInt32(pos);
            pos += 4;
            if (taskslength > 0)
            {
                Tasks = new Task[taskslength];
                for (int i = 0; i < taskslength; i++)
                {
                    Tasks[i] = new Task();

                    //X
                    int numRows = va.ReadInt32(pos);
                    pos += 4;
                    int numCols = va.ReadInt32(pos);
                    pos += 4;

                    //now we can allocate the x
                    Tasks[i].X = new double[numRows, numCols];
                    // Y's length comes from X's row count, not from the stream.
                    Tasks[i].Y = new double[numRows];
                    
                    for (int j = 0; j < numRows; j++)
                    {
                        for (int k = 0; k < numCols; k++)
                        {
                            Tasks[i].X[j,k] = va.ReadDouble(pos);
                            pos += 8;
                        }
                    }

                    //Y
                    va.ReadArray(pos, Tasks[i].Y, 0, numRows);
                    pos += (Tasks[i].Y.Length * 8);

                }
            }
            else
            {
                Tasks = null;
            }


            return pos;

        }

        #endregion

    }
}
