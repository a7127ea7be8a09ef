namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    /// <summary>
    /// Which parts of the language a kind of script may use.
    /// </summary>
    public interface ICalvaVelConfiguration
    {
        bool EnableUnverifiedPerl { get; }
        bool EnableFunctionCalls { get; }
        bool EnableIfStatements { get; }
        bool EnableHtmlBlocks { get; }
        bool EnableExpandedVariableNames { get; }
        OperatorToken EnabledUnaryOperators { get; }
        OperatorToken EnabledBinaryOperators { get; }
    }
}
