/*
 * Checks that a constructed-list script ends with a SetListLength call whose single argument is a
 * constant integer, and returns that integer through the out parameter. The verifier parses and
 * type-checks the script, then hands the tree to the visitor, which inspects only the last
 * non-empty statement. A null visit result means the check passed and is turned into Consistent.
 * Every failing path yields one Undefined result.
 */
using System;
using System.Globalization;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Verifier
{
	public interface IMaxDiffConstructedListVerifier
	{
		CalvaVelResult[] Verify(string script, out int? argument);
	}

	public class MaxDiffConstructedListVerifier : TypeChecker, IMaxDiffConstructedListVerifier
	{
		private readonly string _listName;

		public MaxDiffConstructedListVerifier(string listName, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, CultureInfo locale = null)
			: base(symbolTable, configuration, locale)
		{
			_listName = listName;
		}

		public new CalvaVelResult[] Verify(string script, out int? argument)
		{
			// A blank script yields Undefined without a parse context and without a null argument
			// check in the visitor. It is never parsed.
			if (String.IsNullOrWhiteSpace(script))
			{
				argument = null;
				return new[] {new CalvaVelResult(CalvaVelResultStatus.Undefined)};
			}

			IParseTree tree = Parse(script);
			TypeCheck(tree);
			var visitor = new MaxDiffConstructedListVerifierVisitor(_listName);
			// The visitor returns null only after a valid SetListLength is found.
			CalvaVelResult results = visitor.Visit(tree) ?? new CalvaVelResult(CalvaVelResultStatus.Consistent);
			// Read after Visit, because the visitor sets it during the visit. It stays null on
			// every failing path.
			argument = visitor.SetListLengthArgument;

			return new[] { results };
		}
	}

	public class MaxDiffConstructedListVerifierVisitor : CalvaVelParserBaseVisitor<CalvaVelResult>
	{
		public readonly string ConstructedListRequiresSetLength = "The last command in the constructed list '{0}' must be SetListLength.";
		public readonly string IntegerSetLength = "The last {0} command in the constructed list '{1}' must use a constant integer to be used in a MaxDiff exercise.";
		private readonly string _listName;
		private readonly string _setListLengthFunctionName = "SetListLength";

		/// <summary>
		/// Set only when the argument text parses as an int.
		/// </summary>
		public int? SetListLengthArgument { get; private set; }

		public MaxDiffConstructedListVerifierVisitor(string listName)
		{
			_listName = listName;
		}

		public override CalvaVelResult VisitMain([NotNull]CalvaVelParser.MainContext context)
		{
			return Visit(context.script());
		}

		public override CalvaVelResult VisitScript([NotNull]CalvaVelParser.ScriptContext context)
		{
			// Only the last non-empty statement counts; earlier commands are never checked. An
			// all-empty script has no SetListLength either.
			ParserRuleContext lastStatement = (ParserRuleContext) context.scriptStatement().Where(s => s.ChildCount > 0).LastOrDefault()?.children.Last();
			if (lastStatement == null)
			{
				return GetNoSetListLengthCallResult(context);
			}
			if (lastStatement is CalvaVelParser.FunctionCallExpressionContext)
			{
				return Visit(lastStatement);
			}

			// The last statement exists but is not a function call, for example an assignment.
			return GetNoSetListLengthCallResult(lastStatement);
		}

		public override CalvaVelResult VisitFunctionCallExpression([NotNull]CalvaVelParser.FunctionCallExpressionContext context)
		{
			CalvaVelParser.ExpressionContext[] arguments = context.expression();
			// Calls with zero or several arguments fall through to the generic
			// missing-SetListLength result.
			if (arguments.Length == 1)
			{
				var argument = arguments[0];
				// The function name is compared with the TokenUtilities comparer, and the argument
				// must be typed Integer.
				if (TokenUtilities.StringComparer.Compare(context.Symbol().GetText(), _setListLengthFunctionName) == 0 && argument.ValueType == CalvaVelType.Integer)
				{
					// Integer-typed expressions that are not plain literals fail here. For
					// example, "2+3" cannot be parsed, and neither can a literal above
					// int.MaxValue; both give the constant-integer message instead of a length.
					if (int.TryParse(argument.GetText(), out int argumentValue))
					{
						SetListLengthArgument = argumentValue;
						return null;
					}

					return new CalvaVelResult(CalvaVelResultStatus.Undefined, argument, string.Format(IntegerSetLength, _setListLengthFunctionName, _listName));
				}
			}

			return GetNoSetListLengthCallResult(context);
		}

		private CalvaVelResult GetNoSetListLengthCallResult(ParserRuleContext context)
		{
			return new CalvaVelResult(CalvaVelResultStatus.Undefined, context, string.Format(ConstructedListRequiresSetLength, _listName));
		}
	}
}
