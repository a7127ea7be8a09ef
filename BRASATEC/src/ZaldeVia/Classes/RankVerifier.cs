namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// RankVerifier
    /// </summary>
    public class RankVerifier : RangeVerifier<long>
    {
        /// <summary>
        /// Rank all
        /// </summary>
        public bool RankAll { get; set; }

        /// <summary>
        /// Min Rank
        /// </summary>
        public string MinRank { get; set; }

        /// <summary>
        /// Max Rank
        /// </summary>
        public string MaxRank { get; set; }

        /// <summary>
        /// Defined valid string
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                string sb = base.DefinedValidString;
                if (!RankAll)
                {
                    // Rank limits are shown only when not every item must be ranked, and script
                    // limits appear as a placeholder.
                    sb += "\r\nMin Rank: " + UnknownOrValue(MinRank) +
                        "\r\nMax Rank: " + UnknownOrValue(MaxRank);
                }
                return sb;
            }
        }

        /// <summary>
        /// Verify
        /// </summary>
        public override bool Verify(object value)
        {
            // Ignore text input
            if (value is string)
            {
                return true;
            }
            return base.Verify(value);
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override object Clone()
        {
            // No complex properties, we are safe
            return MemberwiseClone();
        }
    }
}
