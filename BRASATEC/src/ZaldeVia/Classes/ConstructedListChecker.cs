/*
 * Validates the parsed instructions of a constructed list script and reports the outcome in a
 * single ParseResult. CheckListScript walks each top-level function call and warns when the
 * function is not one of the list-type function names. It then resolves each argument to the
 * parent list that argument draws from, through loop definitions for functions ending in LOOPLIST
 * and through list questions or list names otherwise. Each resolved parent must exist and must
 * match the constructed list's parent, except under Mirror, which only compares item counts.
 */
using System;
using System.Collections;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Data;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ConstructedListChecker
    {
        /// <summary>
        /// strParentListName is the parent of the list being checked, and strConstructedListName
        /// appears only in the Mirror warning. Each error branch leaves the argument loop, and the
        /// outer loop stops once the result reports Failed. Warnings do not break any loop, so a
        /// later warning overwrites the text and position of an earlier one.
        /// </summary>
        public ParseResult CheckListScript(ArrayList oIL, string strParentListName, string strConstructedListName )
        {
            QuestionManager oQuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
            ListManager oListManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            ParseResult oResult = new ParseResult();

            // An empty instruction list is reported as an error rather than passing with nothing
            // to check.
            if (oIL.Count == 0)
            {
                oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_EMPTY_INSTRUCTIONS;
                return oResult;
            }
            // This is a case-insensitive set of the names that count as list functions. A call to
            // any other function gets a warning, but its arguments are still checked below.
            HashSet<string> oFunctionSet = new HashSet<string>(
                DynamicLanguageResources.GetFunctionNames(Desktop.Data.Lighthouse.Intellisense.Actipro.LanguageResourcesFunctionInfoType.List), StringComparer.OrdinalIgnoreCase);

            foreach (object oObj in oIL)
            {
                // The test is on the exact runtime type name, so any instruction that is not an
                // expression statement is skipped.
                if (oObj.GetType().Name != "ILExpression")
                {
                    continue;
                }

                ILExpression oExpr = (ILExpression)oObj;
                // Only function calls are checked; any other kind of expression is passed over.
                if (oExpr.GetIILExpression().GetType().Name != "ILFunctionCall")
                {
                    continue;
                }

                ILFunctionCall oFunctionCall = (ILFunctionCall)oExpr.GetIILExpression();
                if (!oFunctionSet.Contains(oFunctionCall.Token.Value))
                {
                    oResult.Warning = true;
                    oResult.Value = "Function '" + oFunctionCall.Token.Value + "' does not add, remove, or sort items in the constructed list.";
                    oResult.Line = oFunctionCall.Token.Line;
                    oResult.Column = oFunctionCall.Token.Column;
                    oResult.Length = oFunctionCall.Token.Value.Length;
                }

                // For functions ending in LOOPLIST, only LOOP arguments are resolved, through the
                // list their loop runs over. Every other argument leaves the parent name empty and
                // goes unchecked. The suffix test is case-sensitive.
                bool bIsLooplistFunction = oExpr.GetIILExpression().Token.Value.EndsWith("LOOPLIST");
                for (int iArgIndex = 0; iArgIndex < oFunctionCall.NumArgs; ++iArgIndex)
                {
                    IILExpression oArg = oFunctionCall.GetArgument(iArgIndex);

                    string strMatchArgName = oArg.Token.Value;
                    // A looping-variable token is reduced to its first capture group, and that
                    // name drives the loop and question lookups. Any reported position and length
                    // still come from the full token.
                    if (LoopingVariableConstants.LoopingVariable.Match(oArg.Token.Value) is System.Text.RegularExpressions.Match oLoopMatch && oLoopMatch.Success)
                    {
                        strMatchArgName = oLoopMatch.Groups[1].Value;
                    }
                    string strParentListArgName = "";
                    if (bIsLooplistFunction)
                    {
                        if (oArg.ILType == EIlType.Enum.LOOP)
                        {
                            int iLoopIndex = oQuestionManager.Loops.FindIndex(x => x.Name.Equals(strMatchArgName, StringComparison.OrdinalIgnoreCase));
                            strParentListArgName = oQuestionManager.Loops[iLoopIndex].ListName;
                        }
                    }
                    else
                    {
                        switch (oArg.ILType)
                        {
                            case EIlType.Enum.CONSTRUCTED_LIST:
                            case EIlType.Enum.ENUMERATED_LIST:
                            case EIlType.Enum.RANKEDITEM:
                            case EIlType.Enum.GRIDITEM:
                                // A list-question item is mapped through the question that owns
                                // the symbol. When no question matches, the parent name stays
                                // empty and the argument passes unchecked.
                                IListQuestion oListQuestion = (IListQuestion)oQuestionManager.GetQuestionFromSymbol(GlobalVariablesSingleton.Study, strMatchArgName);
                                if (oListQuestion != null)
                                {
                                    strParentListArgName = oListQuestion.GetListName(strMatchArgName);
                                }
                                break;
                            case EIlType.Enum.LIST:
                                // A ParentListName call stands for the parent of the list being
                                // checked, so it resolves to strParentListName. Any other list
                                // argument is taken to be a parent list name itself.
                                if (oArg.Precedence == EExpressionBuilderPrecedence.Enum.FUNCTION_CALL &&
                                    string.Compare(oArg.Token.Value, "ParentListName", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    strParentListArgName = strParentListName;
                                }
                                else
                                {
                                    strParentListArgName = oArg.Token.Value;
                                }
                                break;
                        }
                    }

                    // An empty name means the argument did not resolve to a list, so there is
                    // nothing to verify.
                    if (strParentListArgName != "")
                    {
                        PredefinedList oParentList = oListManager.GetParentListByName(strParentListArgName);
                        if (oParentList == null)
                        {
                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_UNDEFINED_REFERENCED_PARENT_LIST;
                            oResult.Line = oArg.Token.Line;
                            oResult.Column = oArg.Token.Column;
                            oResult.Length = oArg.Token.Value.Length;
                            oResult.Value = oArg.Token.Value;
                            break;
                        }

                        // Mirror skips the same-parent rule and only warns when the two parents
                        // differ in size, for example parents of 10 and 12 items. The break ends
                        // the argument loop after the first argument that resolves to a parent
                        // list.
                        if (string.Compare(oFunctionCall.Token.Value, "Mirror", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (oListManager.GetParentListByName(strParentListName).Count != oParentList.Count)
                            {
                                oResult.Warning = true;
                                oResult.Value = "The constructed list '" + strConstructedListName + "' is using MIRROR on a list whose parent '" + oParentList.Name + "' has a different number of items than parent '" + strParentListName + "'.";
                                oResult.Line = oArg.Token.Line;
                                oResult.Column = oArg.Token.Column;
                                oResult.Length = oArg.Token.Value.Length;
                            }

                            break;
                        }

                        // Every other function must draw from the constructed list's own parent.
                        // This name comparison is case-sensitive, unlike the function-name checks.
                        if (strParentListName != oParentList.Name)
                        {
                            oResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_DIFFERENT_PARENT_LISTS;
                            oResult.Line = oArg.Token.Line;
                            oResult.Column = oArg.Token.Column;
                            oResult.Length = oArg.Token.Value.Length;
                            oResult.Value = oArg.Token.Value;
                            break;
                        }
                    }
                }

                // Once the result reports Failed, later function calls are not examined.
                if (oResult.Failed)
                {
                    break;
                }
            }

            return oResult;
        }
    }
}
