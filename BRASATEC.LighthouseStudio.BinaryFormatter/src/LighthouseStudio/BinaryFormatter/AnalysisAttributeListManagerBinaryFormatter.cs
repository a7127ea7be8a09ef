using System;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Specifies which attributes are included in the analysis, the value for unavailable part worths, and whether constraints and interactions are used. 
    /// </summary>    
    [Serializable()]
    public class AnalysisAttributeListManagerBinaryFormatter : ISerializable
    {
        /// <summary>
        /// This class writes no "version" entry. Adding a field later needs a versioning scheme
        /// first, or older files will fail to load.
        /// </summary>
        public AnalysisAttributeListManagerBinaryFormatter()
        {
        }

        /// <summary>
        /// Does not chain to this(). The property initializers still run, but every property is
        /// overwritten from the stream, and every entry is required.
        /// </summary>
        public AnalysisAttributeListManagerBinaryFormatter(SerializationInfo info, StreamingContext context)
        {
                UnavailPartWorthValue = info.GetDouble("UnavailPartWorthValue");
                AttListMemberAna = (AnalysisAttributeListMemberArrayBinaryFormatter)info.GetValue("AttListMemberAna", typeof(AnalysisAttributeListMemberArrayBinaryFormatter));
                UseConstraints = info.GetBoolean("UseConstraints");
                UseInteractions = info.GetBoolean("UseInteractions");
                // The Interactions object is restored even when UseInteractions is false.
                Interactions = (EffectsBinaryFormatter)info.GetValue("Interactions", typeof(EffectsBinaryFormatter));
        }

        /// <summary>
        /// Gets or sets the unavail part worth value.
        /// </summary>
        /// <value>
        /// The unavail part worth value.
        /// </value>
        public double UnavailPartWorthValue { get; set; }

        /// <summary>
        /// Gets or sets the att list member ana.
        /// </summary>
        /// <value>
        /// The att list member ana.
        /// </value>
        public AnalysisAttributeListMemberArrayBinaryFormatter AttListMemberAna { get; set; } = new AnalysisAttributeListMemberArrayBinaryFormatter();

        /// <summary>
        /// Gets or sets a value indicating whether [use constraints].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use constraints]; otherwise, <c>false</c>.
        /// </value>
        public bool UseConstraints { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use interactions].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use interactions]; otherwise, <c>false</c>.
        /// </value>
        public bool UseInteractions { get; set; }

        /// <summary>
        /// Gets or sets the interactions.
        /// </summary>
        /// <value>
        /// The interactions.
        /// </value>
        public EffectsBinaryFormatter Interactions { get; set; } = new EffectsBinaryFormatter();

        /// <summary>
        /// The entry names here are also the only format contract, since no version is written.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("UnavailPartWorthValue", UnavailPartWorthValue);
            info.AddValue("AttListMemberAna", AttListMemberAna);
            info.AddValue("UseConstraints", UseConstraints);
            info.AddValue("UseInteractions", UseInteractions);
            info.AddValue("Interactions", Interactions);
        }
    }
}
