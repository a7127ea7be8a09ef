using System;
using System.Runtime.Serialization;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// this supports Scores calculations -- which are a variant of
    /// counts calcs where responses are used to compute sums of scores
    /// and sums-squared instead of counts for numerator, denominator, and
    /// squared terms in Scores calculations.
    /// </summary>
    [Serializable]
    public class MaxDiffScoresSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Settings for the scores calculations, stored without a version entry, so adding a field
        /// breaks reading older files.
        /// </summary>
        public TupleArrayBinaryFormatter Constraints { get; set; } = new();

        public int NumBurnInIters { get; set; }

        public int NumDraws { get; set; }

        public int PriorDegreesOfFreedom { get; set; }

        public double PriorVariance { get; set; }

        public int RandomStartingSeed { get; set; }

        public MaxDiffScoresSettingsBinaryFormatter() { }

        /// <summary>
        /// Each GetX throws if its entry is absent; all six names must stay as GetObjectData writes
        /// them.
        /// </summary>
        public MaxDiffScoresSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            PriorVariance = info.GetDouble("PriorVariance");
            NumBurnInIters = info.GetInt32("NumBurnInIters");
            NumDraws = info.GetInt32("NumDraws");
            PriorDegreesOfFreedom = info.GetInt32("PriorDegreesOfFreedom");
            RandomStartingSeed = info.GetInt32("RandomStartingSeed");
            Constraints = (TupleArrayBinaryFormatter)info.GetValue("Constraints", typeof(TupleArrayBinaryFormatter))!;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("PriorVariance", PriorVariance);
            info.AddValue("NumBurnInIters", NumBurnInIters);
            info.AddValue("NumDraws", NumDraws);
            info.AddValue("PriorDegreesOfFreedom", PriorDegreesOfFreedom);
            info.AddValue("RandomStartingSeed", RandomStartingSeed);
            info.AddValue("Constraints", Constraints);
        }
    }
}
