/*
 * Input types returned by IGridVariable.VariableType, implicitly numbered from Undefined at 0 to
 * Ranking at 5.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum GridVariableInputType
    {
        Undefined,
        Select,
        Numeric,
        OPEN_END,
        CONSTANT_SUM,
        Ranking
    }
}
