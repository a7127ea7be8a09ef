/*
 * Runs the Perl translator's type checker over good and bad scripts and checks result types,
 * exception types and exact messages. Checker builds a fresh translator on the shared symbol table
 * and full configuration, with an optional locale. Invalid characters raise an AggregateException,
 * syntax errors a ParseException, name and type errors a TypeCheckException with a region, and
 * disabled features a CalvaVelException.
 */
using System;
using System.Globalization;
using System.Linq;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using Xunit;

namespace CalvaVel.Tests
{
    public class TypeCheckTests
    {
        private static ITypeChecker Checker(CultureInfo locale = null) =>
            new PerlTranslator(TestScripts.SymbolTable(), new FullConfiguration(), locale);

        [Fact]
        public void GoodScriptPassesWithTheTypeOfItsLastStatement()
        {
            // The first statement is a number and the last is a Boolean. The result carries the
            // last statement's type.
            var result = Checker().TypeCheck("Q1 + 1\nMax(Q1, Abs(-2)) > 3 AND Name = \"Bob\"");

            Assert.True(result.Contains(CalvaVelType.Boolean));
        }

        [Fact]
        public void UnknownFunctionIsNamed()
        {
            var exception = Assert.Throws<TypeCheckException>(() => Checker().TypeCheck("Q1 + Foo(1)"));

            Assert.Equal("'Foo' is not a valid function.", exception.Message);
            Assert.Equal(1, exception.Region.StartLine);
            // Columns are 1-based. In "Q1 + Foo(1)" the F is at 0-based index 5, so column 6.
            Assert.Equal(6, exception.Region.StartColumn);
        }

        [Fact]
        public void TypeMismatchIsNamed()
        {
            var exception = Assert.Throws<TypeCheckException>(() => Checker().TypeCheck("Q1 = Name"));

            Assert.Equal("'=' can't compare a number and a string.", exception.Message);
        }

        [Fact]
        public void WrongArgumentTypeIsNamed()
        {
            var exception = Assert.Throws<TypeCheckException>(() => Checker().TypeCheck("Abs(Name)"));

            Assert.Equal("The function 'Abs' is being used with the wrong type or the wrong number of arguments.", exception.Message);
        }

        [Fact]
        public void UnknownIdentifierIsNamed()
        {
            var exception = Assert.Throws<TypeCheckException>(() => Checker().TypeCheck("Q2 + 1"));

            Assert.Equal("'Q2' is not a valid identifier.", exception.Message);
        }

        [Fact]
        public void LoopIndexBeyondTheLoopIsRejected()
        {
            // Index 2 fits the loop's three iterations, while index 4 exceeds them.
            Assert.True(Checker().TypeCheck("Rating.2 > 1").Contains(CalvaVelType.Boolean));

            var exception = Assert.Throws<TypeCheckException>(() => Checker().TypeCheck("Rating.4 > 1"));
            Assert.Equal("Loop index '4' is greater than the number of iterations in the loop (3).", exception.Message);
        }

        [Fact]
        public void IfConditionMustBeBoolean()
        {
            var exception = Assert.Throws<TypeCheckException>(() => Checker().TypeCheck("if (Q1) {\nQ1\n}"));

            Assert.Equal("Q1 is not a Boolean. If Branch expected a Boolean.", exception.Message);
        }

        [Fact]
        public void IncompleteScriptIsAParseError()
        {
            Assert.Throws<ParseException>(() => Checker().TypeCheck("Q1 +"));
        }

        [Fact]
        public void InvalidCharactersAreAllReportedBeforeParsing()
        {
            // Both bad characters are reported together, in order, before any parsing.
            var exception = Assert.Throws<AggregateException>(() => Checker().TypeCheck("Q1 # 2 $"));

            Assert.Equal(new[] { "'#' is not a valid character.", "'$' is not a valid character." },
                exception.InnerExceptions.Select(e => e.Message));
        }

        [Fact]
        public void ArgumentsAreSeparatedByTheLocaleListSeparator()
        {
            // Under de-DE, 1,5 reads as one number and ; separates the arguments. "Max(1, 2)" then
            // fails to parse.
            var german = CultureInfo.GetCultureInfo("de-DE");

            Assert.True(Checker(german).TypeCheck("Max(1,5; 2)").Contains(CalvaVelType.Number));
            Assert.Throws<ParseException>(() => Checker(german).TypeCheck("Max(1, 2)"));
        }

        [Fact]
        public void ConfigurationRejectsDisabledParts()
        {
            // The authoring configuration disallows if statements, as the expected message shows.
            var checker = new PerlTranslator(TestScripts.SymbolTable(), new BRASATEC.Desktop.Data.Lighthouse.Scripting.AuthoringCalvaVelConfiguration());

            var exception = Assert.Throws<CalvaVelException>(() => checker.TypeCheck("if (Q1 > 1) {\nQ1\n}"));
            Assert.Equal("If statements are not allowed in this script.", exception.Message);
        }
    }
}
