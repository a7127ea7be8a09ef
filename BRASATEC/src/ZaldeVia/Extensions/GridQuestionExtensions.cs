/*
 * Builds a grid variable name. With Rows direction the variable index is the row, so grid g with 2
 * and 3 gives g_r2_c3; otherwise it gives g_r3_c2.
 */
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class GridQuestionExtensions
    {
        public static string GetGridVarName(this GridQuestionVariableDirection variableDirection, string gridName, int variableIdx, int subVariableIdx)
        {
            var r = variableDirection == GridQuestionVariableDirection.Rows ? $"{gridName}_r{variableIdx}_c{subVariableIdx}" : $"{gridName}_r{subVariableIdx}_c{variableIdx}";
            return r;
        }
    }
}
