using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using LanguageResourcesFunctionInfoType = BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro.LanguageResourcesFunctionInfoType;

namespace LighthouseStudio.Core.Classes.Scripting
{
    internal class ConstructedListCheckerLogic : IConstructedListCheckerLogic
    {
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// A set of allowed functions.
        /// </summary>
        private readonly ISet<string> _allowedFunctions;
        
        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="lighthouseProject">The Lighthouse project.</param>
        public ConstructedListCheckerLogic(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            // Lookups ignore case, so "mirror" and "MIRROR" both match an allowed function.
            _allowedFunctions = new HashSet<string>(DynamicLanguageResources.GetFunctionNames(LanguageResourcesFunctionInfoType.List), StringComparer.OrdinalIgnoreCase);
        }

        public string ParentListNameFunctionName => "ParentListName";

        public string MirrorFunctionName => "Mirror";

        /// <summary>
        /// Returns the number of answer choices of the list.
        /// </summary>
        /// <param name="listName">The name of the list.</param>
        /// <returns>The number of answer choices of the list.</returns>
        public int GetListCount(string listName)
        {
            // Names are compared with ordinal, case-sensitive equality, which is unlike the loop
            // lookup below that ignores case.
            var matchingList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == listName);

            if (matchingList is PredefinedList predefinedList)
            {
                return predefinedList.Count;
            }
            else if (matchingList != null)
            {
                // A constructed or other non-predefined list has no fixed count, so it is rejected
                // here instead of returning a number.
                throw new ArgumentException(listName + " is not a predefined list.");
            }

            // There is a race condition where the list does not exist because we 
            // are typing the name of the list. We tend to notice this when renaming a construct/list.
            // 
            // for now, return a list count of 0.
            return 0;
        }

        /// <summary>
        /// Returns the name of the list associated with loop (e.g. _#Loop).
        /// </summary>
        /// <param name="symbol">The symbol (e.g. _#Loop).</param>
        /// <returns>The name of the list.</returns>
        public string GetListNameFromLoopSymbol(string symbol)
        {
            // If no loop matches, IndexOf gives whatever the extension returns for "not found",
            // and the indexer below will then fail.
            var index = _lighthouseProject.QuestionManager.Loops.IndexOf(x => x.Name.Equals(symbol, StringComparison.OrdinalIgnoreCase));
            var loop = _lighthouseProject.QuestionManager.Loops[index];
            return loop.ListName;
        }

        /// <summary>
        /// Returns the name of the list associated with a question (e.g. q1).
        /// </summary>
        /// <param name="symbol">The symbol (e.g. q1).</param>
        /// <returns>The name of the list.</returns>
        public string GetListNameFromQuestionSymbol(string symbol)
        {
            string listName = "";

            // A missing question, or one that is not a list question, returns "".
            var question = _lighthouseProject.QuestionManager.GetQuestionFromSymbol(_lighthouseProject, symbol) as IQListQuestion;

            if (question != null)
            {
                listName = question.GetListName(_lighthouseProject, symbol);
            }

            return listName;
        }

        /// <summary>
        /// Gets a loop symbol if the argument is specified as a string index (e.g. 'q1[%q1$0%]' returns 'q1').
        /// </summary>
        /// <param name="argument">The argument name.</param>
        /// <returns>The argument name if the argument was not specified as a string index or the symbol if it was.</returns>
        public string GetLoopSymbol(string argument)
        {
            string symbol = argument;
            var match = LoopingVariableConstants.LoopingVariable.Match(symbol);
            if (match.Success)
            {
                // Group 1 holds the base symbol, so in the given form 'q1[%q1$0%]' the result is
                // 'q1'. Input that does not match is returned unchanged.
                symbol = match.Groups[1].Value;
            }
            return symbol;
        }

        /// <summary>
        /// Returns the name of the parent of the list. Returns null if the list
        /// is not a constructed list.
        /// </summary>
        /// <param name="list">The list name.</param>
        /// <returns>The name of the parent of the list.</returns>
        public string GetParentListNameFromListName(string list)
        {
            return _lighthouseProject.ListManager.GetParentListByNameOrDefault(list)?.Name;
        }

        public bool IsAllowedFunction(string function)
        {
            return _allowedFunctions.Contains(function);
        }

        /// <summary>
        /// Returns true if the function name ends with "LOOPLIST" (e.g. SIZEOFLOOPLIST).
        /// 
        /// note this is essentially  a method of a function evaluator.
        /// </summary>
        /// <param name="functionName">The name of the function.</param>
        /// <returns>True if the function name ends with "LOOPLIST".</returns>
        public bool IsLoopFunction(string functionName)
        {
            // The comparison mode comes from TokenUtilities, so whether case matters follows that
            // shared setting.
            return functionName.EndsWith("LOOPLIST", TokenUtilities.StringComparison);
        }
    }
}
