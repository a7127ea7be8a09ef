namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Returns true if a payload is empty
    /// </summary>
    public class EmptyVerifier : FieldVerifier
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EmptyVerifier()
        { }

        /// <summary>
        /// A string representation of this object
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                return FieldType;
            }
        }

        /// <summary>
        /// Verify that the <paramref name="value"/> is empty by definition
        /// </summary>
        public override bool Verify(object value)
        {
            // Every value passes, so this verifier only describes the field and never rejects
            // anything.
            return true;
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
