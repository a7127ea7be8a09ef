using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    /// <summary>
    /// The types an expression may have. A whole number is the one type Integer, which also counts
    /// as a Number (and as a Decimal, the name some callers read a number by).
    /// </summary>
    public class ExpressionTypeCheckResult : IEnumerable<CalvaVelType>
    {
        private readonly List<CalvaVelType> _types = new List<CalvaVelType>();

        public ExpressionTypeCheckResult(IEnumerable<CalvaVelType> types)
        {
            foreach (var type in types)
            {
                if (!_types.Contains(type))
                {
                    _types.Add(type);
                }
            }

            if (_types.Contains(CalvaVelType.Integer))
            {
                _types.Remove(CalvaVelType.Number);
            }
        }

        public ExpressionTypeCheckResult(params CalvaVelType[] types) : this((IEnumerable<CalvaVelType>)types)
        {
        }

        /// <summary>
        /// The first type given; Undefined when there is none.
        /// </summary>
        public CalvaVelType ValueType => _types.Count > 0 ? _types[0] : CalvaVelType.Undefined;

        public IReadOnlyCollection<CalvaVelType> Types => _types;

        public int Count => _types.Count;

        public bool Contains(CalvaVelType type) => _types.Contains(type)
            || ((type == CalvaVelType.Number || type == CalvaVelType.Decimal) && _types.Any(t => t == CalvaVelType.Number || t == CalvaVelType.Decimal || t == CalvaVelType.Integer));

        public bool IsSingle(CalvaVelType type) => _types.Count > 0 && _types.All(t => t == type || (type == CalvaVelType.Number && t == CalvaVelType.Integer));

        public IEnumerator<CalvaVelType> GetEnumerator() => _types.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => string.Join(" or ", _types);
    }
}
