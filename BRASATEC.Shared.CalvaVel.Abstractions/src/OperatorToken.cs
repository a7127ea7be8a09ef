using System;

namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    /// <summary>
    /// The script operators, one flag each, so a configuration can enable a set of them. The
    /// other names are the same operators as the visitors call them.
    /// </summary>
    [Flags]
    public enum OperatorToken
    {
        Invalid = 0,
        Add = 1,
        Not = 2,
        Subtract = 4,
        Mult = 8,
        Division = 16,
        Mod = 32,
        Power = 64,
        Concat = 128,
        And = 256,
        Or = 512,
        LessThan = 1024,
        GreaterThan = 2048,
        LessThanEqual = 4096,
        GreaterThanEqual = 8192,
        EqualTo = 16384,
        NotEqualTo = 32768,

        Plus = Add,
        PlusSign = Add,
        UnaryPlusOp = Add,
        Minus = Subtract,
        MinusSign = Subtract,
        UnaryMinusOp = Subtract,
        /// <summary>
        /// A minus between two values is a closed range (1-5) where a script lists values.
        /// </summary>
        ClosedRangeToken = Subtract,
        Range = Subtract,
        LogicalNotOp = Not,
        ModOp = Mod,
        Modulo = Mod,
        PowerOp = Power,
        Exponent = Power,
        ConcatOp = Concat,
        Concatenate = Concat,
        AndOp = And,
        OrOp = Or,
        LessThanOp = LessThan,
        GreaterThanOp = GreaterThan,
        LessEqualsOp = LessThanEqual,
        LessThanEquals = LessThanEqual,
        GreaterEqualsOp = GreaterThanEqual,
        GreaterThanEquals = GreaterThanEqual,
        EqualsOp = EqualTo,
        EqualsEquals = EqualTo,
        NotEqualsOp = NotEqualTo,
        NotEquals = NotEqualTo
    }
}
