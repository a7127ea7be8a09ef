/*
 * Abstract base that lexes, parses and type-checks a script against a shared symbol table.
 * TypeCheck(string) goes through Parse, which builds a lexer, scans all its tokens for error
 * characters, rewinds it and parses with a bail-out strategy. Parse then records the longest
 * statement path and walks the tree with a ConfigurationListener before a TypeCheckVisitor visits
 * it. Lexer errors surface as an AggregateException of ParseException, and the first syntax error
 * becomes a single ParseException.
 */
using System;
using System.Globalization;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    public abstract class TypeChecker : ITypeChecker
    {
        protected ICalvaVelSymbolTable SymbolTable { get; }

        /// <summary>
        /// This stays -1 until a Parse call gets past parsing. It is set before the configuration
        /// walk, so a failing walk still leaves the new value in place.
        /// </summary>
        public int LongestStatementPathSize { get; protected set; } = -1;

        private readonly ICalvaVelConfiguration _configuration;
        private readonly CultureInfo _locale;

        protected TypeChecker(ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, CultureInfo locale)
        {
            SymbolTable = symbolTable;
            _configuration = configuration;
            _locale = locale ?? CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// This builds its own visitor rather than calling the protected TypeCheck(IParseTree), so
        /// overriding that overload does not change this path.
        /// </summary>
        public virtual ExpressionTypeCheckResult TypeCheck(string script)
        {
            var typeCheckVisitor = new TypeCheckVisitor(SymbolTable, _configuration.EnableExpandedVariableNames);

            return typeCheckVisitor.Visit(Parse(script));
        }

        protected virtual IParseTree Parse(string script)
        {
            IParseTree parseTree;
            var parser = SetupParser(script);

            try
            {
                parseTree = ParserContext(parser);
            }
            catch (ParseCanceledException exception)
            {
                throw CreateParseException(exception);
            }

            LongestStatementPathSize = new LongestStatementPathVisitor().Visit(parseTree);

            var configurationListener = new ConfigurationListener(_configuration);
            new ParseTreeWalker().Walk(configurationListener, parseTree);
            return parseTree;
        }

        protected virtual IParseTree ParserContext(CalvaVelParser parser)
        {
            return parser.main();
        }

        protected virtual ExpressionTypeCheckResult TypeCheck(IParseTree parseTree)
        {
            var typeCheckVisitor = new TypeCheckVisitor(SymbolTable, _configuration.EnableExpandedVariableNames);
            return typeCheckVisitor.Visit(parseTree);
        }

        private CalvaVelParser SetupParser(string input)
        {
            var antlrInputStream = new AntlrInputStream(input);
            var inputLexer = new CalvaVelLexer(antlrInputStream, _configuration.EnableExpandedVariableNames, _locale);

            CheckInput(inputLexer);

            // GetAllTokens in CheckInput consumed the whole input; without this rewind the parser
            // would start at the end.
            inputLexer.Reset();

            // BailErrorStrategy stops at the first syntax error by throwing
            // ParseCanceledException, which Parse converts.
            var inputParser = new CalvaVelParser(new CommonTokenStream(inputLexer))
            {
                ErrorHandler = new BailErrorStrategy()
            };
            return inputParser;
        }

        private void CheckInput(CalvaVelLexer lexer)
        {
            var errorTokens = lexer.GetAllTokens().Where(TokenUtilities.IsErrorCharacter).ToList();
            if (errorTokens.Count > 0)
            {
                throw new AggregateException(errorTokens.Select(t => new ParseException(t, _locale, null, null)));
            }
        }

        private Exception CreateParseException(ParseCanceledException exception)
        {
            IToken token = null;
            RuleContext ruleContext = null;
            if (exception.InnerException is RecognitionException recognitionException)
            {
                token = recognitionException.OffendingToken;
                ruleContext = recognitionException.Context;
            }

            if (ruleContext is ParserRuleContext parserContext)
            {
                var contextText = parserContext.GetText();
                // The loop climbs to the nearest ancestor that has text, so an error in an empty
                // rule points at something visible. It stops at the root if no ancestor has text.
                while (contextText == string.Empty)
                {
                    if (!(parserContext.Parent is ParserRuleContext parent))
                    {
                        break;
                    }

                    parserContext = parent;
                    contextText = parserContext.GetText();
                }
                return new ParseException(token, _locale, parserContext, exception.InnerException);
            }

            // Without a RecognitionException and its parser context there is no token to point at,
            // so the original exception is returned unchanged.
            return exception;
        }
    }
}
