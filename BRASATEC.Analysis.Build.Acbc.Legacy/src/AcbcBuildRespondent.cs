/*
 * Converts a survey respondent record, with its weight, demographic values, level flags,
 * constraints and choice tasks, to and from a compact binary form, and makes deep copies of it.
 * Serialize writes the fields in a fixed order with a BinaryWriter, and Deserialize reads them
 * back in the same order from a memory-mapped view, starting 4 bytes into it. GetSerializedSize
 * predicts the total, including those 4 leading bytes, so it matches the offset Deserialize
 * returns for the same data. ID is not part of the binary form.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Build.Acbc.Legacy
{
    /// <summary>
    /// Every array-valued property may be null; in the binary form a null array and an empty one
    /// are both written as count 0, and both come back as null.
    /// </summary>
    public class AcbcBuildRespondent : ISupportMemoryMappedFileSerialization
    {
        public string ID { get; set; }
        public double Weight { get; set; }
        public double[] Demographics { get; set; }
        public bool[] IncludedLevels { get; set; }
        public AcbcConstraint[] Constraints { get; set; }
        public Task[] Tasks { get; set; }

        /// <summary>
        /// Weight starts at 1.0 and ID starts as an empty string.
        /// </summary>
        public AcbcBuildRespondent()
        {
            ID = string.Empty;
            Weight = 1.0;
        }

        /// <summary>
        /// Arrays are cloned and each constraint and task is cloned element by element, so changing
        /// the copy's arrays leaves this instance untouched.
        /// </summary>
        public AcbcBuildRespondent Clone()
        {
            var r = new AcbcBuildRespondent
            {
                ID = ID,
                Weight = Weight
            };
            if (Demographics != null)
            {
                r.Demographics = (double[]) Demographics.Clone();
            }
            if (IncludedLevels != null)
            {
                r.IncludedLevels = (bool[]) IncludedLevels.Clone();
            }
            if (Constraints != null)
            {
                r.Constraints = Constraints.Select(c => c.Clone()).ToArray();
            }
            if (Tasks != null)
            {
                r.Tasks = Tasks.Select(t => t.Clone()).ToArray();
            }

            return r;
        }

        /// <summary>
        /// One choice task: each row of X pairs with the value at the same index in Y, so Y needs
        /// at least as many entries as X has rows.
        /// </summary>
        public class Task
        {
            public AcbcTaskType Type { get; set; }
            public double[][] X; public double[] Y;

            public Task Clone()
            {
                return new Task {Type = Type, X = X.Copy(), Y = (double[]) Y.Clone()};
            }

            public int MemorySize => 1 + 1 + X.RowCount() * X.ColumnCount() * 8 + Y.Length * 8;
            /// <summary>
            /// Ten header bytes, a 2-byte type code plus 4-byte row and column counts, then 8 bytes
            /// per double; 2 rows by 3 columns gives 10 + 48 + 16 = 74.
            /// </summary>
            public int SerializedSize => 2 + 8 + X.RowCount() * X.ColumnCount() * 8 + Y.Length * 8;
        }

        /// <summary>
        /// Example: 2 demographics, 3 levels, one Level constraint and that 2 by 3 task give 16 +
        /// 16 + 4 + 3 + 4 + 8 + 4 + 74 = 129, which is 4 more than the 125 bytes Serialize writes.
        /// </summary>
        public long GetSerializedSize()
        {
            long r = 0;

            // Together with the next two additions this reserves 16 bytes, which covers the 4
            // bytes Deserialize skips at the start, the 8-byte weight and the 4-byte demographics
            // count.
            r += 4; // weight

            r += 8; // demos
            r += 4;
            if (Demographics != null)
            {
                r += 8 * Demographics.Length;
            }

            r += 4; // included levels
            if (IncludedLevels != null)
            {
                r += IncludedLevels.Length;
            }

            r += 4; // constraints
            if (Constraints != null)
            {
                // A Level record holds four shorts (type, attribute, two levels) and any other
                // record holds three (type, attribute, comparator).
                r += Constraints.Sum(c => (c.Type == AcbcConstraintType.Level) ? 8 : 6);
            }

            r += 4; // tasks
            if (Tasks != null)
            {
                foreach (var task in Tasks)
                {
                    r += task.SerializedSize;
                }
            }

            return r;
        }
        /// <summary>
        /// All counts are written as 4-byte ints and all codes as 2-byte shorts, little-endian, in
        /// exactly the order Deserialize reads them.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(Weight);

            if (Demographics != null)
            {
                writer.Write(Demographics.Length);
                foreach (var w in Demographics)
                {
                    writer.Write(w);
                }
            }
            else
            {
                // A null array is written as a count of 0 with no elements after it.
                writer.Write(0);
            }

            if (IncludedLevels != null)
            {
                writer.Write(IncludedLevels.Length);
                foreach (var l in IncludedLevels)
                {
                    // One byte per flag, which is the size ReadArray consumes per bool when
                    // reading back.
                    writer.Write(l ? (byte) 1 : (byte) 0);
                }
            }
            else
            {
                writer.Write(0);
            }

            if (Constraints != null)
            {
                writer.Write(Constraints.Length);
                foreach (var c in Constraints)
                {
                    // Code 0 marks a Level record and code 1 covers every other constraint type;
                    // attribute and level numbers are cast to short, so they must fit in 16 bits
                    // to come back unchanged.
                    if (c.Type == AcbcConstraintType.Level)
                    {
                        writer.Write((short) 0);
                        writer.Write((short) c.Attribute);
                        writer.Write((short) c.Level1);
                        writer.Write((short) c.Level2);
                    }
                    else
                    {
                        writer.Write((short) 1);
                        writer.Write((short) c.Attribute);
                        // Only the comparator is stored for LinearZero constraints; any comparator
                        // other than LessThan is written as 1.
                        if (c.Comparator == AcbcConstraintComparator.LessThan)
                        {
                            writer.Write((short) 0);
                        }
                        else
                        {
                            writer.Write((short) 1);
                        }
                    }
                }
            }
            else
            {
                writer.Write(0);
            }

            if (Tasks != null)
            {
                writer.Write(Tasks.Length);
                foreach (var task in Tasks)
                {
                    // Type codes are 0 for BYO, 1 for Screener and 2 for Standard, which are the
                    // codes Deserialize maps back.
                    switch (task.Type)
                    {
                        case AcbcTaskType.BYO:
                            writer.Write((short) 0);
                            break;
                        case AcbcTaskType.Screener:
                            writer.Write((short) 1);
                            break;
                        case AcbcTaskType.Standard:
                            writer.Write((short) 2);
                            break;
                    }

                    var ncases = task.X.RowCount();
                    writer.Write(ncases);

                    var p = task.X.ColumnCount();
                    writer.Write(p);

                    // Rows are written one after another, each row's p values of X followed
                    // directly by that row's Y value.
                    for (var i = 0; i < ncases; i++)
                    {
                        for (var j = 0; j < p; j++)
                        {
                            writer.Write(task.X[i][j]);
                        }
                        writer.Write(task.Y[i]);
                    }
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// Returns the offset just past the record, measured from the start of the view, which
        /// equals GetSerializedSize for the same data. Any count of 0 or below sets that property
        /// to null.
        /// </summary>
        public long Deserialize(MemoryMappedViewAccessor va)
        {
            // Reading begins 4 bytes into the view; GetSerializedSize counts those 4 bytes.
            var currentLocation = 4L;

            Weight = va.ReadDouble(currentLocation);
            currentLocation += 8;

            var nDemographics = va.ReadInt32(currentLocation);
            currentLocation += 4;
            if (nDemographics > 0)
            {
                Demographics = new double[nDemographics];
                va.ReadArray(currentLocation, Demographics, 0, nDemographics);
                // Each double takes 8 bytes, so 3 demographics move the offset by 24.
                currentLocation += Demographics.Length*8;
            }
            else
            {
                Demographics = null;
            }

            var nIncludedLevels = va.ReadInt32(currentLocation);
            currentLocation += 4;
            if (nIncludedLevels > 0)
            {
                IncludedLevels = new bool[nIncludedLevels];
                va.ReadArray(currentLocation, IncludedLevels, 0, nIncludedLevels);
                // Flags take one byte each, so the offset moves by the number of flags.
                currentLocation += IncludedLevels.Length;
            }
            else
            {
                IncludedLevels = null;
            }

            var nConstraints = va.ReadInt32(currentLocation);
            currentLocation += 4;
            if (nConstraints > 0)
            {
                Constraints = new AcbcConstraint[nConstraints];
                for (var i = 0; i < nConstraints; i++)
                {
                    // A type code of 0 reads a Level record with two more shorts; any other code
                    // reads a LinearZero record with one comparator short.
                    var type = va.ReadInt16(currentLocation);
                    currentLocation += 2;
                    var attribute = (int) va.ReadInt16(currentLocation);
                    currentLocation += 2;
                    if (type == 0)
                    {
                        // Level records carry no comparator, so GreaterThan is set here to give
                        // every Level constraint the same value.
                        Constraints[i] = new AcbcConstraint {Type = AcbcConstraintType.Level, Comparator = AcbcConstraintComparator.GreaterThan, Attribute = attribute};
                        Constraints[i].Level1 = (int) va.ReadInt16(currentLocation);
                        currentLocation += 2;
                        Constraints[i].Level2 = (int) va.ReadInt16(currentLocation);
                        currentLocation += 2;
                    }
                    else
                    {
                        Constraints[i] = new AcbcConstraint {Type = AcbcConstraintType.LinearZero, Attribute = attribute};
                        var comparator = va.ReadInt16(currentLocation);
                        currentLocation += 2;
                        // Any nonzero code maps to GreaterThan, matching the writer, which emits
                        // only 0 or 1.
                        Constraints[i].Comparator = (comparator == 0)
                            ? AcbcConstraintComparator.LessThan
                            : AcbcConstraintComparator.GreaterThan;
                    }
                }
            }
            else
            {
                Constraints = null;
            }

            var nTasks = va.ReadInt32(currentLocation);
            currentLocation += 4;
            if (nTasks > 0)
            {
                Tasks = new Task[nTasks];
                for (var k = 0; k < nTasks; k++)
                {
                    Tasks[k] = new Task();

                    // task.Type
                    var taskType = va.ReadInt16(currentLocation);
                    currentLocation += 2;
                    switch (taskType)
                    {
                        case 0:
                            Tasks[k].Type = AcbcTaskType.BYO;
                            break;
                        case 1:
                            Tasks[k].Type = AcbcTaskType.Screener;
                            break;
                        case 2:
                            Tasks[k].Type = AcbcTaskType.Standard;
                            break;
                    }

                    // task.X
                    var ncases = va.ReadInt32(currentLocation);
                    currentLocation += 4;
                    var p = va.ReadInt32(currentLocation);
                    currentLocation += 4;
                    // Row and column counts are read before any values, so X and Y can be sized
                    // before the row loop fills them.
                    Tasks[k].X = MatrixExtensions.AllocateMatrix<double>(ncases, p);

                    // task.Y
                    Tasks[k].Y = new double[ncases];

                    // Reads each row in the same order Serialize wrote it, p doubles for X and
                    // then one for Y, moving the offset by 8 per value.
                    for (var i = 0; i < ncases; i++)
                    {
                        for (var j = 0; j < p; j++)
                        {
                            Tasks[k].X[i][j] = va.ReadDouble(currentLocation);
                            currentLocation += 8;
                        }

                        Tasks[k].Y[i] = va.ReadDouble(currentLocation);
                        currentLocation += 8;
                    }
                }
            }
            else
            {
                Tasks = null;
            }

            // This offset is relative to the start of the accessor, and it includes the 4 bytes
            // that reading starts past.
            return currentLocation;
        }
    }
}
