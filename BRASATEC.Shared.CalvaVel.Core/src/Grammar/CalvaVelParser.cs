using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    public partial class CalvaVelParser
    {
        /// <summary>
        /// The type checker writes the types of each expression here, for the visitors that run
        /// after it.
        /// </summary>
        public partial class ExpressionContext
        {
            /// <summary>
            /// The first of AllTypes.
            /// </summary>
            public CalvaVelType ValueType { get; set; } = CalvaVelType.Undefined;

            public ExpressionTypeCheckResult AllTypes { get; set; } = new ExpressionTypeCheckResult();
        }
    }
}
