namespace BRASATEC.Analysis.KeyDriver
{
    using BRASATEC.Shared.SpecializedCollections;
    using System.IO;

    /// <summary>
    /// Represents a respondent for Key Driver analysis.
    /// </summary>
    public class KeyDriverAnalysisRespondent : ISupportMemoryMappedFileSerialization
    {
        // This is the value we use as "missing" for the dependent vars' coerced double value.
        public const double DataMissingValue = double.Epsilon;

        /// <summary>
        /// Gets or sets the respondent's ID.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the respondent's given weight (or 1 if analysis is non-weighted.)
        /// </summary>
        public double Weight { get; set; } = 1; // avoid NaN whining from ESS function for non-weighted cases

        /// <summary>
        /// Gets or sets whether the respondent participates in each segment.
        /// </summary>
        public bool[] Segments { get; set; }

        /// <summary>
        /// Gets or sets the respondent's dependent variable value.
        /// </summary>
        public double DependentVariable { get; set; }

        /// <summary>
        /// Gets or sets the respondent's independent variable values.
        /// </summary>
        public double[] IndependentVariables { get; set; }

        /// <inheritdoc/>
        public long GetSerializedSize()
        {
            // The size must match exactly what Serialize writes: a 4-byte length prefix, then the
            // UTF-8 bytes. For example, ID "r12" with 3 segments and 2 predictors gives
            // 4+3+8+4+3+8+4+16 = 50 bytes.
            long size = sizeof(int) + System.Text.Encoding.UTF8.GetByteCount(this.ID); // string
            size += sizeof(double); // weight
            // An empty or null array still costs its 4-byte length prefix. Each bool is one byte
            // here, which matches what BinaryWriter writes per bool.
            size += sizeof(int) + ((this.Segments?.Length > 0) ? this.Segments.Length * sizeof(bool) : 0); // bool array
            size += sizeof(double); // dependent variable
            size += sizeof(int) + ((this.IndependentVariables?.Length > 0) ? this.IndependentVariables.Length * sizeof(double) : 0); // double array
            return size;
        }

        /// <inheritdoc/>
        public void Serialize(BinaryWriter writer)
        {
            // ID
            var userIdBytes = System.Text.Encoding.UTF8.GetBytes(this.ID);
            // The length is written in bytes, not characters, so Deserialize can read a fixed
            // count of bytes back.
            writer.Write(userIdBytes.Length);
            writer.Write(userIdBytes);

            // Weight
            writer.Write(this.Weight);

            // Segments
            writer.Write(this.Segments?.Length ?? 0);
            // A null array and an empty array both serialize as length 0. Both come back as null
            // after deserialization.
            if (this.Segments?.Length > 0)
            {
                foreach (bool curr in this.Segments)
                {
                    writer.Write(curr);
                }
            }

            // DependentVariable
            writer.Write(this.DependentVariable);

            // IndependentVariables
            writer.Write(this.IndependentVariables?.Length ?? 0);
            if (this.IndependentVariables?.Length > 0)
            {
                foreach (double curr in this.IndependentVariables)
                {
                    writer.Write(curr);
                }
            }
        }

        /// <inheritdoc/>
        public long Deserialize(System.IO.MemoryMappedFiles.MemoryMappedViewAccessor va)
        {
            // Fields are read back in the same order and at the same widths that Serialize wrote
            // them. Any change here must be mirrored there and in GetSerializedSize.
            long idx = 0;

            // ID
            int userIdLen = va.ReadInt32(idx);
            idx += sizeof(int);
            var userIdBytes = new byte[userIdLen];
            va.ReadArray(idx, userIdBytes, 0, userIdLen);
            idx += userIdLen;
            this.ID = System.Text.Encoding.UTF8.GetString(userIdBytes);

            // Weight
            this.Weight = va.ReadDouble(idx);
            idx += sizeof(double);

            // Segments
            int segmentsLen = va.ReadInt32(idx);
            idx += sizeof(int);
            if (segmentsLen > 0)
            {
                this.Segments = new bool[segmentsLen];
                va.ReadArray(idx, this.Segments, 0, segmentsLen);
                // Each bool takes one byte, so the offset advances by the element count.
                idx += segmentsLen;
            }
            else
            {
                this.Segments = null;
            }

            // DependentVariable
            this.DependentVariable = va.ReadDouble(idx);
            idx += sizeof(double);

            // IndependentVariables
            int ivLen = va.ReadInt32(idx);
            idx += sizeof(int);
            if (ivLen > 0)
            {
                this.IndependentVariables = new double[ivLen];
                va.ReadArray(idx, this.IndependentVariables, 0, ivLen);
                // Each double is 8 bytes, so a count of 3 advances the offset by 24.
                idx += ivLen * sizeof(double);
            }
            else
            {
                this.IndependentVariables = null;
            }

            // This is the number of bytes consumed, which lets the caller find where the next
            // record starts.
            return idx;
        }
    }
}
