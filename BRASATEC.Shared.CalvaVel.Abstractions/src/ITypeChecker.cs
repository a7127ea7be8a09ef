namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    public interface ITypeChecker
    {
        /// <summary>
        /// Parses and type checks a script and gives the types of its last statement.
        /// </summary>
        ExpressionTypeCheckResult TypeCheck(string script);

        int LongestStatementPathSize { get; }
    }

    public interface ITranslator
    {
        string Translate(string script);
    }
}
