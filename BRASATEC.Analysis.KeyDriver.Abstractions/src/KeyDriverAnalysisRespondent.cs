using System.IO.MemoryMappedFiles;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.KeyDriver.Abstractions
{
    /// <summary>
    /// This class represents a single respondent, and will be given
    /// to the underlying analysis engine asynchronously as it's queried
    /// from the data provider
    /// </summary>
    public class KeyDriverAnalysisRespondent : ISupportMemoryMappedFileSerialization
    {
        /// <summary>
        /// Sentinel for a missing value: the smallest positive double, so it sits apart from a real
        /// zero.
        /// </summary>
        public const double DataMissingValue = double.Epsilon;

        /// <summary>
        /// Any identifier that will help you be able to track this ID back
        /// to a single data source's respondent (ie database..for instance)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// This is the list of segments that the respondent should be associated with
        /// </summary>
        public bool[] Segments { get; set; }
        public double Weight { get; set; } = 1d;

        /// <summary>
        /// The main dependent variable
        /// </summary>
        public double DependentVariable { get; set; }

        /// <summary>
        /// A collection of the individual data points this respondet has for IVs
        /// </summary>
        public double[] IndependentVariables { get; set; }

        /// <summary>
        /// Must match the bytes Serialize writes, field for field, or callers sizing the mapped
        /// file will be off.
        /// </summary>
        public long GetSerializedSize()
        {
            // 4 bytes UTF8 length of string
            // + length of UTF8 bytes
            // + weight (double)
            // + 4 bytes for messaging # of bools for segments
            // + # of bytes
            // + 8 bytes for Dependent variable
            // + 4 bytes for messaging # of IV's
            // + proper # of doubles

            long ret = 4; // for serialized string length indicator
            // Throws on a null ID; Serialize does the same, so ID must be set before either call.
            ret += Encoding.UTF8.GetByteCount(ID);
            ret += 8; // for the weight
            ret += 4; // for the # of bools
            if (Segments?.Length > 0)
                ret += Segments.Length; // for the bytes
            ret += 8; // for dependent variable
            ret += 4; // for # of IV's
            if (IndependentVariables?.Length > 0)
                ret += 8 * IndependentVariables.Length; // for all the IV double's

            return ret;
        }
        public void Serialize(BinaryWriter writer)
        {
            byte[] idBytes = Encoding.UTF8.GetBytes(ID);
            writer.Write(idBytes.Length);
            writer.Write(idBytes);
            writer.Write(Weight);
            // A null array and an empty one both go out as count 0 and both come back as null.
            writer.Write(Segments?.Length ?? 0);
            if (Segments?.Length > 0)
                foreach (bool b in Segments)
                    writer.Write(b);
            writer.Write(DependentVariable);
            writer.Write(IndependentVariables?.Length ?? 0);
            if (IndependentVariables?.Length > 0)
                foreach (double d in IndependentVariables)
                    writer.Write(d);
        }
        /// <summary>
        /// Reads from offset 0 of the view, in the same order Serialize writes, and returns the
        /// bytes consumed. Example: ID "ab", 3 segments, 2 IVs gives 4+2+8+4+3+8+4+16 = 49.
        /// </summary>
        public long Deserialize(MemoryMappedViewAccessor va)
        {
            // Read ID
            long offset = 0;
            int idLen = va.ReadInt32(offset);
            offset += 4;

            byte[] byteData = new byte[idLen];
            va.ReadArray(offset, byteData, 0, idLen);
            offset += idLen;
            ID = Encoding.UTF8.GetString(byteData);

            // Read Weight
            Weight = va.ReadDouble(offset);
            offset += 8;

            // Read Segments
            int segLen = va.ReadInt32(offset);
            offset += 4;
            if (segLen > 0)
            {
                Segments = new bool[segLen];
                // Reads one byte per bool, matching the single byte BinaryWriter writes per bool.
                va.ReadArray(offset, Segments, 0, segLen);
                offset += segLen;
            }
            else
                Segments = null;

            // Read Dependent Variable
            DependentVariable = va.ReadDouble(offset);
            offset += 8;

            // Read Independent Variables
            int ivLen = va.ReadInt32(offset);
            offset += 4;
            if (ivLen > 0)
            {
                IndependentVariables = new double[ivLen];
                va.ReadArray(offset, IndependentVariables, 0, ivLen);
                // ReadArray takes an element count, but the offset moves by bytes, hence 8 per
                // double.
                offset += 8 * ivLen;
            }
            else
                IndependentVariables = null;

            return offset;
        }
    }
}
