/*
 * Holds one ordering rule: within an attribute, the utility at Level1 must not fall below Level2.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cva.Constraints
{
    [ExcludeFromCodeCoverage]
    public class CvaConstraint
    {
        public int Attribute { get; set; }
        public int Level1 { get; set; }
        public int Level2 { get; set; }
    }
}
