/*
 * Walks a type-checked parse tree and, for each statement that starts with a function call, checks
 * two things: that the call is one allowed in a constructed-list script, and that every argument
 * referring to a list resolves to the same parent list as the constructed list. The rules come
 * from the injected IConstructedListCheckerLogic: which functions are allowed or loop functions,
 * how symbols map to list names, parent lookup and item counts. Findings accumulate in one list
 * that callers read through Results once the walk ends.
 */
using System.Collections.Generic;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Verifier
{
	class ConstructedListCheckListener : CalvaVelParserBaseListener
	{
		private const string FunctionDoesntModifyListFormat = "Function '{0}' does not add, remove, or sort items in the constructed list.";
		private const string UndefinedReferencedParentListFormat = "The referenced symbol '{0}' does not use the same source list.";
		private const string MirrorListArgCountDiffersFormat = "The constructed list '{0}' is using MIRROR on a list ('{1}'), but their parents ('{2}' and '{3}') do not have the same number of items.";
		private const string DifferentParentListFormat = "The referenced symbol '{0}' does not use the same source list.";
		
		private readonly IConstructedListCheckerLogic _listCheckerLogic;
		private readonly string _constructedListName;
		private readonly string _parentListName;
		/// <summary>
		/// Grows across every statement visited and is never cleared, so one listener instance
		/// serves a single walk.
		/// </summary>
		private readonly List<CalvaVelResult> _results;

		public ConstructedListCheckListener(IConstructedListCheckerLogic listCheckerLogic, string constructedListName, string parentListName)
		{
			_listCheckerLogic = listCheckerLogic;
			_constructedListName = constructedListName;
			_parentListName = parentListName;
			_results = new List<CalvaVelResult>();
		}

		/// <summary>
		/// Script-level and block-level statements share the same check, so calls nested inside
		/// blocks are inspected like top-level ones.
		/// </summary>
		public override void EnterScriptStatement([NotNull]CalvaVelParser.ScriptStatementContext context)
		{
			StatementLogic(context);
		}

		public override void EnterBlockStatement([NotNull]CalvaVelParser.BlockStatementContext context)
		{
			StatementLogic(context);
		}

		public IList<CalvaVelResult> Results => _results;

		private void StatementLogic(IParseTree context)
		{
			// Only a function call as the statement's first child is checked. Other statements,
			// and calls nested inside argument expressions, add no results.
			if (context.GetChild(0) is CalvaVelParser.FunctionCallExpressionContext functionCall)
			{
				CheckTopLevelFunctionCall(functionCall);
			}
		}

		private void CheckTopLevelFunctionCall(CalvaVelParser.FunctionCallExpressionContext functionCall)
		{
			string functionName = functionCall.Symbol().GetText();
			// A disallowed function is reported but its arguments are still checked below, so one
			// call can yield several results.
			if (!_listCheckerLogic.IsAllowedFunction(functionName))
			{
				_results.Add(new CalvaVelResult(CalvaVelResultStatus.Inconsistent, functionCall, string.Format(FunctionDoesntModifyListFormat, functionName)));
			}

			// Loop functions resolve their arguments through loop symbols instead of question or
			// list symbols.
			bool isLoopFunction = _listCheckerLogic.IsLoopFunction(functionName);
			foreach (CalvaVelParser.ExpressionContext expression in functionCall.expression())
			{
				string referencedSymbol = expression.GetText();
				
				// Stays empty when the argument is not list-related, and such arguments are
				// skipped at the check below.
				string listName = "";
				if (isLoopFunction)
				{
					// The loop symbol is always derived, but a list name is taken from it only
					// when the argument is typed as List.
					string loopSymbol = _listCheckerLogic.GetLoopSymbol(referencedSymbol);
					if (expression.AllTypes.Contains(CalvaVelType.List))
					{
						listName = _listCheckerLogic.GetListNameFromLoopSymbol(loopSymbol);
					}
				}
				else if (expression.AllTypes.Contains(CalvaVelType.ListSymbol) || expression.AllTypes.Contains(CalvaVelType.QuestionSymbol) ||
				         expression.AllTypes.Contains(CalvaVelType.SequenceSymbol) || expression.AllTypes.Contains(CalvaVelType.SetSymbol))
				{
					listName = _listCheckerLogic.GetListNameFromQuestionSymbol(referencedSymbol);
				}
				else if (expression.AllTypes.Contains(CalvaVelType.ListName))
				{
					// A call to the parent-list-name function stands for the parent list itself.
					// Any other ListName-typed expression uses its own text as the list name.
					if (expression is CalvaVelParser.FunctionCallExpressionContext callExpr && TokenUtilities.StringComparer.Compare(_listCheckerLogic.ParentListNameFunctionName, callExpr.Symbol().GetText()) == 0 )
					{
						listName = _parentListName;
					}
					else
					{
						listName = referencedSymbol;
					}
				}

				if (!string.IsNullOrEmpty(listName))
				{
					string parentName = _listCheckerLogic.GetParentListNameFromListName(listName);
					// A list with no known parent is reported as Undefined, and the MIRROR and
					// same-parent checks are skipped.
					if (string.IsNullOrEmpty(parentName))
					{
						_results.Add(new CalvaVelResult(CalvaVelResultStatus.Undefined, expression, string.Format(UndefinedReferencedParentListFormat, referencedSymbol)));
					}
					else if (string.Compare(functionName, _listCheckerLogic.MirrorFunctionName, TokenUtilities.StringComparison) == 0)
					{
						// MIRROR may use a list from another parent, but both parents must hold
						// the same item count. For example, parents with 5 and 6 items give an
						// Inconsistent result.
						if (_listCheckerLogic.GetListCount(parentName) != _listCheckerLogic.GetListCount(_parentListName))
						{
							_results.Add(new CalvaVelResult(CalvaVelResultStatus.Inconsistent, expression, string.Format(MirrorListArgCountDiffersFormat, _constructedListName, listName, parentName, _parentListName)));
						}
					}
					else if (_parentListName != parentName)
					{
						// Every other function needs the exact same parent name. This uses an
						// ordinal, case-sensitive comparison, unlike the function-name
						// comparisons, which use TokenUtilities.
						_results.Add(new CalvaVelResult(CalvaVelResultStatus.Undefined, expression, string.Format(DifferentParentListFormat, referencedSymbol)));
					}
				}
			}
		}
	}
}
