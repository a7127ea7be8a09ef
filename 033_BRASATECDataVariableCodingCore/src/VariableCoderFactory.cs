using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Data.VariableCoding.Core
{
    public class VariableCoderFactory : IVariableCoderFactory
    {
        /// <summary>
        /// Each access returns a new factory instance.
        /// </summary>
        public static VariableCoderFactory That => new VariableCoderFactory();
    }
}
