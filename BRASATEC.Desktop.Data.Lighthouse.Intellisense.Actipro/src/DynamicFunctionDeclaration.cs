/*
 * Holds one script function's name, quick info text and overloads, and renders the markup strings
 * shown in IntelliPrompt popups. GetMemberListInfo gives one string per overload with the first
 * parameter bolded; GetParameterListInfo gives, per overload, one string per parameter with that
 * parameter bolded. Both build the signature through DynamicFunctionOverload.GetMarkupParamsString
 * and also bold whole-word mentions of the parameter's name in the descriptions. Overloads must be
 * set before either method is called.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

#endregion

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ ExcludeFromCodeCoverage ]
    internal class DynamicFunctionDeclaration
    {
        public DynamicFunctionDeclaration()
        {
        }

        public DynamicFunctionDeclaration(string strName, string strQuickInfo, params DynamicFunctionOverload[] overloads)
        {
            Name = strName;
            QuickInfo = strQuickInfo;
            Overloads = overloads;
        }

        public string Name { get; set; }
        public string QuickInfo { get; set; }

        public DynamicFunctionOverload[] Overloads { get; set; }

        /// <summary>
        /// A parameterless overload renders as the name plus "()&lt;br/&gt;" and its description;
        /// any other shows the signature, the description, and the first parameter's name and
        /// description.
        /// </summary>
        public string[] GetMemberListInfo()
        {
            string[] info = new string[Overloads.Length];
            for (int i = 0; i < Overloads.Length; i++)
            {
                info[i] = MarkupFunc();

                if (Overloads[i].Parameters.Length == 0)
                {
                    info[i] += "()<br/>" + Overloads[i].Description;
                }
                else
                {
                    info[i] += Overloads[i].GetMarkupParamsString(0) + "<br/>";

                    // The \b anchors and Regex.Escape bold only whole-word mentions: for parameter
                    // count, "Repeats count times" becomes "Repeats <strong>count</strong> times",
                    // while "counter" is left alone.
                    info[i] += Regex.Replace(Overloads[i].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[0].Name) + @"\b", "<strong>" + Overloads[i].Parameters[0].Name + "</strong>");

                    info[i] += "<br/><strong>" + Overloads[i].Parameters[0].Name + "</strong> <em>";

                    info[i] += Regex.Replace(Overloads[i].Parameters[0].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[0].Name) + @"\b", "<strong>" + Overloads[i].Parameters[0].Name + "</strong>") + "</em>";
                }
            }

            return info;
        }

        /// <summary>
        /// Overload i gets one string per parameter; a parameterless overload still gets a single
        /// entry so the array is never empty.
        /// </summary>
        public string[][] GetParameterListInfo()
        {
            string[][] info = new string[Overloads.Length][];

            for (int i = 0; i < Overloads.Length; i++)
            {
                if (Overloads[i].Parameters.Length == 0)
                {
                    info[i] = new[] { MarkupFunc() + "()<br/>" + Overloads[i].Description };
                }
                else
                {
                    string[] parmInfo = new string[Overloads[i].Parameters.Length];
                    info[i] = parmInfo;

                    for (int p = 0; p < parmInfo.Length; p++)
                    {
                        parmInfo[p] = MarkupFunc();

                        parmInfo[p] += Overloads[i].GetMarkupParamsString(p) + "<br/>" + Regex.Replace(Overloads[i].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[p].Name) + @"\b", "<strong>" + Overloads[i].Parameters[p].Name + "</strong>");

                        parmInfo[p] += "<br/><strong>" + Overloads[i].Parameters[p].Name + "</strong> <em>" + Regex.Replace(Overloads[i].Parameters[p].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[p].Name) + @"\b", "<strong>" + Overloads[i].Parameters[p].Name + "</strong>") + "</em>";
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Every rendered string starts with the function name in bold blue.
        /// </summary>
        private string MarkupFunc()
        {
            return "<span style=\"color:#009FFF;font-weight:bold;\">" + Name + "</span>";
        }
    }
}
