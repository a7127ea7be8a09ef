/*
 * Parses the script with the inherited TypeChecker, type-checks the tree, and then walks it with a
 * ConstructedListCheckListener. The listener's accumulated results are returned as the findings
 * for that script.
 */
using System.Collections.Generic;
using System.Globalization;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Verifier
{
	public interface IConstructedListVerifier
	{
		IList<CalvaVelResult> Verify(string script, IConstructedListCheckerLogic listCheckerLogic, string constructedListName, string parentListName);
	}

	public class ConstructedListVerifier : TypeChecker, IConstructedListVerifier
	{
		public ConstructedListVerifier(ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, CultureInfo locale = null)
			: base(symbolTable, configuration, locale)
		{
		}

		public IList<CalvaVelResult> Verify(string script, IConstructedListCheckerLogic listCheckerLogic, string constructedListName, string parentListName)
		{
			IParseTree tree = Parse(script);
			// Type checking runs before the walk; the listener then reads the types on each
			// argument expression.
			TypeCheck(tree);

			var walker = new ParseTreeWalker();
			// A new listener is made on each call, so results from earlier scripts do not carry
			// over.
			var listener = new ConstructedListCheckListener(listCheckerLogic, constructedListName, parentListName);
			walker.Walk(listener, tree);
			return listener.Results;
		}
	}
}
