namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The 0 based position of an attribute and its level a within containing collection whether that be the entire study or within a row (e.g.: ACBC and CBC screens)
    /// </summary>
    public class AttributeAndLevelPosition
    {
        public int Attribute { get; set; }
        public int Level { get; set; }
        public AttributeAndLevelPosition(int attribute, int level)
        {
            Attribute = attribute;
            Level = level;
        }
        /// <summary>
        /// Example: Attribute 0 and Level 2 format as "A1 L3".
        /// </summary>
        public override string ToString()
        {
            return string.Format("A{0} L{1}", Attribute + 1, Level + 1);
        }
    }
}
