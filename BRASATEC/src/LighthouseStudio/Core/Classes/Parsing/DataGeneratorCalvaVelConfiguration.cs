/*
 * Parser settings for the data generator: unverified Perl and function calls are enabled, while if
 * statements, HTML blocks and expanded variable names are disabled. Unary and binary operators are
 * limited to OperatorToken.Add.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace LighthouseStudio.Core.Classes.Parsing
{
	[ExcludeFromCodeCoverage]
	public class DataGeneratorCalvaVelConfiguration : ICalvaVelConfiguration
	{
		public bool EnableUnverifiedPerl => true;
		public bool EnableFunctionCalls => true;
		public bool EnableIfStatements => false;
		public bool EnableHtmlBlocks => false;
		public bool EnableExpandedVariableNames => false;
		public OperatorToken EnabledUnaryOperators => OperatorToken.Add;
		public OperatorToken EnabledBinaryOperators => OperatorToken.Add;
	}
}
