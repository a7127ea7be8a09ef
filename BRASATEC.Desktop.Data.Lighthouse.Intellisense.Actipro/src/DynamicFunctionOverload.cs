/*
 * Holds one overload's description and parameters and renders its parameter list as markup with
 * one parameter bolded. DynamicFunctionDeclaration calls it once per parameter to build the popup
 * signatures.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System.Text;

#endregion

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ ExcludeFromCodeCoverage ]
    internal class DynamicFunctionOverload
    {
        public DynamicFunctionOverload(string funcDescription, params DynamicFunctionParameter[] funcParameters)
        {
            Description = funcDescription;
            Parameters = funcParameters;
        }

        public string Description { get; }

        public DynamicFunctionParameter[] Parameters { get; }

        /// <summary>
        /// With parameters a, b, c and index 1 the result is "(a, &lt;strong&gt;b&lt;/strong&gt;,
        /// c)"; no parameters give "()", and an index outside the range bolds nothing.
        /// </summary>
        public string GetMarkupParamsString(int iBoldIdx)
        {
            // A lone parameter is bolded directly through Parameters[iBoldIdx], so the index must
            // be 0 here.
            if (Parameters.Length == 1)
            {
                return "(<strong>" + Parameters[iBoldIdx].Name + "</strong>)";
            }

            string strComma = string.Empty;
            StringBuilder sb = new StringBuilder("(");

            for (int i = 0; i < Parameters.Length; i++)
            {
                sb.Append(strComma);

                if (i == iBoldIdx)
                {
                    sb.Append("<strong>" + Parameters[i].Name + "</strong>");
                }
                else
                {
                    sb.Append(Parameters[i].Name);
                }

                strComma = ", ";
            }

            sb.Append(")");

            return sb.ToString();
        }
    }
}
