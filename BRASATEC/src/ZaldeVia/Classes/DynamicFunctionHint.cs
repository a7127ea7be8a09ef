/*
 * Models script functions as a declaration holding overloads, each holding named parameters, and
 * renders them as HTML-like markup for editor popups. GetMemberListInfo yields one string per
 * overload with the first parameter emphasised. GetParameterListInfo yields, per overload, one
 * string per parameter with that parameter emphasised. Both build the coloured function name with
 * MarkupFunc and the signature with GetMarkupParamsString.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Stores the declarations for all of dgScript functions.
    /// </summary>
    class DynamicFunctionDeclaration
    {
        /// <summary>
        /// Gets the name of the function.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the display info for the function.
        /// </summary>
        public string QuickInfo { get; set; }

        /// <summary>
        /// Gets the method signature overloads.
        /// </summary>
        public DynamicFunctionOverload[] Overloads { get; set; }

        public DynamicFunctionDeclaration() { }

        /// <summary>
        /// Overloads is stored as passed; the parameterless constructor leaves it null, and both
        /// info methods then throw on Overloads.Length.
        /// </summary>
        public DynamicFunctionDeclaration(string strName, string strQuickInfo, params DynamicFunctionOverload[] overloads)
        {
            Name = strName;
            QuickInfo = strQuickInfo;
            Overloads = overloads;
        }

        /// <summary>
        /// Returns one string per overload. An overload with no parameters gets "()" and its
        /// description. Otherwise the first parameter is bolded in the signature, in the overload
        /// description and in its own description. Example: function sum, parameter x, description
        /// "adds x" gives the coloured "sum", then "(&lt;strong&gt;x&lt;/strong&gt;)&lt;br/&gt;adds
        /// &lt;strong&gt;x&lt;/strong&gt;", then the parameter line.
        /// </summary>
        public string[] GetMemberListInfo()
        {
            string[] infos = new string[Overloads.Length];
            for (int i = 0; i < Overloads.Length; ++i)
            {
                infos[i] = MarkupFunc();
                if (Overloads[i].Parameters.Length == 0)
                {
                    infos[i] += "()<br/>" + Overloads[i].Description;
                }
                else
                {
                    infos[i] += Overloads[i].GetMarkupParamsString(0) + "<br/>";
                    // Regex.Escape makes the parameter name match literally, and the \b anchors
                    // limit bolding to whole words, so x inside "max" stays plain.
                    infos[i] += Regex.Replace(Overloads[i].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[0].Name) + @"\b", "<strong>" + Overloads[i].Parameters[0].Name + "</strong>");
                    infos[i] += "<br/><strong>" + Overloads[i].Parameters[0].Name + "</strong> <em>";
                    infos[i] += Regex.Replace(Overloads[i].Parameters[0].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[0].Name) + @"\b", "<strong>" + Overloads[i].Parameters[0].Name + "</strong>") + "</em>";
                }
            }
            return infos;
        }

        /// <summary>
        /// Result is jagged: info[i][p] is overload i rendered with parameter p emphasised, so the
        /// outer index follows overloads and the inner index follows parameter position. An
        /// overload with no parameters still gets a single entry, so no inner array is empty.
        /// </summary>
        public string[][] GetParameterListInfo()
        {
            string[][] info = new string[Overloads.Length][];
            for (int i = 0; i < Overloads.Length; ++i)
            {
                if (Overloads[i].Parameters.Length == 0)
                {
                    info[i] = new string[] { MarkupFunc() + "()<br/>" + Overloads[i].Description };
                }
                else
                {
                    string[] paramsInfo = new string[Overloads[i].Parameters.Length];
                    info[i] = paramsInfo;
                    for (int paramIdx = 0; paramIdx < paramsInfo.Length; ++paramIdx)
                    {
                        paramsInfo[paramIdx] = MarkupFunc();
                        paramsInfo[paramIdx] += Overloads[i].GetMarkupParamsString(paramIdx) + "<br/>"
                            + Regex.Replace(Overloads[i].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[paramIdx].Name) + @"\b", "<strong>" + Overloads[i].Parameters[paramIdx].Name + "</strong>");
                        paramsInfo[paramIdx] += "<br/><strong>" + Overloads[i].Parameters[paramIdx].Name + "</strong> <em>"
                            + Regex.Replace(Overloads[i].Parameters[paramIdx].Description, @"\b" + Regex.Escape(Overloads[i].Parameters[paramIdx].Name) + @"\b", "<strong>" + Overloads[i].Parameters[paramIdx].Name + "</strong>") + "</em>";
                    }
                }
            }
            return info;
        }

        private string MarkupFunc()
        {
            return "<span style=\"color:#009FFF;font-weight:bold;\">" + Name + "</span>";
        }
    }

    /// <summary>
    /// Stores a specific method signature for a dgScript function.
    /// </summary>
    class DynamicFunctionOverload
    {
        public string Description { get; }
        public DynamicFunctionParameter[] Parameters { get; }

        public DynamicFunctionOverload(string funcDescription, params DynamicFunctionParameter[] funcParameters)
        {
            Description = funcDescription;
            Parameters = funcParameters;
        }

        /// <summary>
        /// iBoldIdx picks the parameter to bold. Example: parameters a, b, c with iBoldIdx 1 give
        /// "(a, &lt;strong&gt;b&lt;/strong&gt;, c)". With several parameters, an index outside the
        /// range bolds none. With zero parameters the loop never runs and "()" is returned.
        /// </summary>
        public string GetMarkupParamsString(int iBoldIdx)
        {
            // The one-parameter branch indexes Parameters[iBoldIdx] directly, so any index other
            // than 0 throws IndexOutOfRangeException.
            if (Parameters.Length == 1)
            {
                return "(<strong>" + Parameters[iBoldIdx].Name + "</strong>)";
            }
            else
            {
                // The delimiter starts empty and becomes ", " after the first name, so separators
                // appear only between names.
                string strDelim = "";
                StringBuilder sbParams = new StringBuilder("(");
                for (int i = 0; i < Parameters.Length; ++i)
                {
                    sbParams.Append(strDelim);
                    if (i == iBoldIdx)
                    {
                        sbParams.Append("<strong>" + Parameters[i].Name + "</strong>");
                    }
                    else
                    {
                        sbParams.Append(Parameters[i].Name);
                    }
                    strDelim = ", ";
                }
                sbParams.Append(")");
                return sbParams.ToString();
            }
        }
    }

    /// <summary>
    /// Stores a specific paramater for a specific overload of a dgScript function.
    /// </summary>
    class DynamicFunctionParameter
    {
        public string Name { get; }
        public string Description { get; }

        public DynamicFunctionParameter(string name, string description)
        {
            Name = name;
            Description = description;
        }
    }
}
