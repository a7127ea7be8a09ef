using System;
using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using CalvaVel.Tools.Parser;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.Verifier.Visitors
{
    /// <summary>
    /// Logic used by <see cref="ConstructedListCheckListener"/> to determine what functions
    /// are used in the script and what lists are the source.
    /// </summary>
    public interface IConstructedListCheckerLogic
    {
        /// <summary>
        /// The name of the ParentListName function for the platform associated with
        /// this logic object.
        /// </summary>
        string ParentListNameFunctionName { get; }

        /// <summary>
        /// The name of the Mirror function for the platform associated with this logic object.
        /// </summary>
        string MirrorFunctionName { get; }

        /// <summary>
        /// Determines whether the specified name is a function that loops through a list
        /// of values.
        /// </summary>
        /// <param name="functionName">The name of the function.</param>
        bool IsLoopFunction(string functionName);

        /// <summary>
        /// Gets the unique identifier used to denote items from the list being looped.
        /// </summary>
        /// <param name="argument">The list to get the loop symbol for.</param>
        string GetLoopSymbol(string argument);

        /// <summary>
        /// Gets the name of the list containing the items described by the loop symbol.
        /// </summary>
        /// <param name="symbol">The loop symbol.</param>
        string GetListNameFromLoopSymbol(string symbol);

        /// <summary>
        /// Gets the name of the list containing the items described by the question symbol.
        /// </summary>
        /// <param name="symbol">The question symbol.</param>
        string GetListNameFromQuestionSymbol(string symbol);

        /// <summary>
        /// Gets the name of the parent list, if one exists, for the specified list.
        /// </summary>
        /// <param name="list">The list to get the parent of.</param>
        string GetParentListNameFromListName(string list);

        /// <summary>
        /// Gets the length of the requested list.
        /// </summary>
        /// <param name="list">The name of the list.</param>
        int GetListCount(string list);

        /// <summary>
        /// Determines whether the specified function is allowed.
        /// </summary>
        /// <param name="function">The function.</param>
        bool IsAllowedFunction(string function);
    }

    /// <summary>
    /// Convenience class for analyzing a constructed list, how lists are used, and what other
    /// items the function calls reference.
    /// </summary>
    /// <seealso cref="ConstructedListCheckListener" />
    public class ConstructedListCheckListener : CalvaVelParserBaseListener
    {
        /// <summary>
        /// The message used when a top-level function doesn't end up adding, removing, or
        /// sorting the items in a constructed list.
        /// </summary>
        public static readonly string FunctionDoesntModifyListFormat =
            "Function '{0}' does not add, remove, or sort items in the constructed list.";

        /// <summary>
        /// The message used when a referenced list has no parent list.
        /// </summary>
        public static readonly string UndefinedReferencedParentListFormat =
            "The referenced symbol '{0}' does not use the same source list.";

        /// <summary>
        /// The message used when a Mirror function uses a list with a different number
        /// of items than the parent.
        /// </summary>
        public static readonly string MirrorListArgCountDiffersFormat =
            "The constructed list '{0}' is using MIRROR on a list ('{1}'), but their parents " +
            "('{2}' and '{3}') do not have the same number of items.";

        /// <summary>
        /// The message used when a referenced list has a different parent list than the
        /// constructed list.
        /// </summary>
        public static readonly string DifferentParentListFormat =
            "The referenced symbol '{0}' does not use the same source list.";

        private readonly IConstructedListCheckerLogic _listCheckerLogic;
        private readonly string _constructedListName;
        private readonly string _parentListName;

        /// <summary>
        /// Gets the collection of verification info that reports any issues/notes in
        /// the scripted used to create a constructed list.
        /// </summary>
        public List<CalvaVelResult> Results { get; private set; } = new List<CalvaVelResult>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstructedListCheckListener" /> class.
        /// </summary>
        /// <param name="listCheckerLogic">
        /// Logic used to understand how constructed lists are defined for the referenced
        /// platform.
        /// </param>
        /// <param name="constructedListName">Name of the constructed list being created.</param>
        /// <param name="parentListName">Name of the parent list for this constructed list.</param>
        public ConstructedListCheckListener(
            IConstructedListCheckerLogic listCheckerLogic,
            string constructedListName,
            string parentListName)
        {
            _listCheckerLogic = listCheckerLogic ?? throw new ArgumentNullException(nameof(listCheckerLogic));

            if (string.IsNullOrEmpty(constructedListName))
            {
                throw new ArgumentNullException(nameof(constructedListName));
            }

            _constructedListName = constructedListName;

            if (string.IsNullOrEmpty(parentListName))
            {
                throw new ArgumentNullException(nameof(parentListName));
            }

            _parentListName = parentListName;
        }

        /// <summary>
        /// Called when a script statement is entered.
        /// </summary>
        /// <param name="context">The script statement context.</param>
        public override void EnterScriptStatement([NotNull]CalvaVelParser.ScriptStatementContext context)
        {
            StatementLogic(context);
        }

        /// <summary>
        /// Called when a block statement is entered.
        /// </summary>
        /// <param name="context">The block statement context.</param>
        public override void EnterBlockStatement([NotNull]CalvaVelParser.BlockStatementContext context)
        {
            StatementLogic(context);
        }

        /// <summary>
        /// Shared by script and block statements, so calls nested inside blocks are checked as well
        /// as those at the top of the script. Only statements whose first child is a function call
        /// are checked; other statements add no results.
        /// </summary>
        private void StatementLogic(IParseTree context)
        {
            // We're only interested in top-level function calls. Which should allow us to weed out
            // parameters and other non-relevant script statements.
            if (context.GetChild(0) is CalvaVelParser.FunctionCallExpressionContext functionCall)
            {
                CheckTopLevelFunctionCall(functionCall);
            }
        }

        private void CheckTopLevelFunctionCall(CalvaVelParser.FunctionCallExpressionContext functionCall)
        {
            var functionName = functionCall.Symbol().GetText();

            // A call that is not allowed is only warned about, and its arguments are still checked
            // below.
            if (!_listCheckerLogic.IsAllowedFunction(functionName))
            {
                var message = string.Format(FunctionDoesntModifyListFormat, functionName);
                Results.Add(new CalvaVelResult(Severity.Warning, functionCall, message));
            }

            var isLoopFunction = _listCheckerLogic.IsLoopFunction(functionName);

            // Each argument is resolved to at most one list name. An argument that matches none of
            // the branches leaves the name empty and is skipped without a result.
            foreach (var arg in functionCall.expression())
            {
                var argText = arg.GetText();

                string listName = "";

                if (isLoopFunction)
                {
                    // Loops can either use the implicit value (which is based on the list)
                    // or a loop symbol that references the list.
                    var loopSymbol = _listCheckerLogic.GetLoopSymbol(argText);

                    // In a loop function, only an argument whose types include an identifier is
                    // mapped back to a list through its loop symbol. Any other loop argument adds
                    // no result.
                    if (arg.AllTypes.Contains(CalvaVelType.Identifier))
                    {
                        listName = _listCheckerLogic.GetListNameFromLoopSymbol(loopSymbol);
                    }
                }
                else if (arg.AllTypes.Contains(CalvaVelType.AlternatingToggleListItem) ||
                    arg.AllTypes.Contains(CalvaVelType.FlickeringListItem) ||
                    arg.AllTypes.Contains(CalvaVelType.RepeatingListItem) ||
                    arg.AllTypes.Contains(CalvaVelType.RepeatingListItems))
                {
                    // List item symbol
                    listName = _listCheckerLogic.GetListNameFromQuestionSymbol(argText);
                }
                else if (arg.AllTypes.Contains(CalvaVelType.List))
                {
                    // A call to the ParentListName function stands for this constructed list's own
                    // parent, so it resolves to that name rather than to its text.
                    if (arg is CalvaVelParser.FunctionCallExpressionContext listFunctionCall &&
                        TokenUtilities.StringComparer.Compare(_listCheckerLogic.ParentListNameFunctionName,
                            listFunctionCall.Symbol().GetText()) == 0)
                    {
                        listName = _parentListName;
                    }
                    else
                    {
                        // Any other list-typed argument is taken to be a list name exactly as
                        // written.
                        listName = argText;
                    }
                }

                if (!string.IsNullOrEmpty(listName))
                {
                    var parentListName = _listCheckerLogic.GetParentListNameFromListName(listName);

                    // Both null and empty from the logic object count as having no parent, which
                    // is reported as an error.
                    if (string.IsNullOrEmpty(parentListName))
                    {
                        var message = string.Format(UndefinedReferencedParentListFormat, argText);
                        Results.Add(new CalvaVelResult(Severity.Error, arg, message));
                    }
                    else if (string.Compare(functionName, _listCheckerLogic.MirrorFunctionName,
                                 TokenUtilities.StringComparison) == 0)
                    {
                        // For example, parents with 10 and 12 items give a warning even when each
                        // list is valid on its own.
                        if (_listCheckerLogic.GetListCount(parentListName) !=
                            _listCheckerLogic.GetListCount(_parentListName))
                        {
                            var message = string.Format(
                                MirrorListArgCountDiffersFormat, _constructedListName, listName, parentListName,
                                _parentListName);

                            Results.Add(new CalvaVelResult(Severity.Warning, arg, message));
                        }
                    }
                    else if (_parentListName != parentListName)
                    {
                        var message = string.Format(DifferentParentListFormat, argText);
                        Results.Add(new CalvaVelResult(Severity.Error, arg, message));
                    }
                }
            }
        }
    }
}
