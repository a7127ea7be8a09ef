/*
 * Checks the text that PerlTranslator and SqlTranslator produce for short scripts. Each translator
 * is built on a fresh TestScripts symbol table with the full configuration. The SQL translator is
 * also given the invariant culture.
 */
using System;
using System.Globalization;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.SqlTranslator;
using Xunit;

namespace CalvaVel.Tests
{
    public class TranslationTests
    {
        private static string Perl(string script) =>
            new PerlTranslator(TestScripts.SymbolTable(), new FullConfiguration()).Translate(script);

        private static string Sql(string script) =>
            new SqlTranslator(TestScripts.SymbolTable(), new FullConfiguration(), CultureInfo.InvariantCulture).Translate(script);

        [Fact]
        public void ExpressionsTranslateToPerl()
        {
            // Lower-case q1 resolves to the declared Q1, and ^ becomes Perl's **.
            Assert.Equal("(VALUE(\"Q1\") + (2 ** 3));", Perl("q1 + 2 ^ 3"));
            // = becomes eq for a string and == for a number.
            Assert.Equal("(VALUE(\"Name\") eq \"Bob\");", Perl("Name = \"Bob\""));
            Assert.Equal("(VALUE(\"Q1\") == 2);", Perl("Q1 = 2"));
            Assert.Equal("(abs(VALUE(\"Q1\")) >= 1);", Perl("Abs(Q1) >= 1"));
            Assert.Equal("LISTLENGTH(\"ListA\");", Perl("ListLength(ListA)"));
        }

        [Fact]
        public void StringLiteralsKeepAtSignsAndQuotesInPerl()
        {
            // An @ is escaped so Perl does not interpolate an array in the double-quoted string. A
            // doubled quote in the script becomes \".
            Assert.Equal("(VALUE(\"Name\") eq \"a\\@b.com\");", Perl("Name = \"a@b.com\""));
            Assert.Equal("(VALUE(\"Name\") eq \"say \\\"hi\\\"\");", Perl("Name = \"say \"\"hi\"\"\""));
        }

        [Fact]
        public void BranchesAndUnverifiedPerlTranslate()
        {
            var perl = Perl("if (Q1 > 1) {\nQ1\n}\nelse {\nBegin Unverified Perl\nreturn 1;\nEnd Unverified\n}");

            Assert.Equal("if (!!(VALUE(\"Q1\") > 1))\n{\nVALUE(\"Q1\");\n}\nelse\n{\nreturn 1;\n}", perl);
        }

        [Fact]
        public void HtmlBlockPrintsItsTextAndScripts()
        {
            // Text between %] and [% is printed literally, and each [% ... %] script is printed
            // through a do block.
            Assert.Equal("\nPRINT('Hi ');\nPRINT(do{\nVALUE(\"Name\");\n});\nPRINT('!');", Perl("%]Hi [% Name %]![%"));
        }

        [Fact]
        public void ExpressionsTranslateToSql()
        {
            // 1-5 becomes a RANGE rather than a subtraction, and numbers are quoted.
            Assert.Equal("RANGE('1', '5')", Sql("1-5"));
            Assert.Equal("(-'3')", Sql("-3"));
            Assert.Equal("'Q1'", Sql("q1"));
            Assert.Equal("'it''s'", Sql("\"it's\""));
        }

        [Fact]
        public void SqlHasNoFunctionCalls()
        {
            // Function calls throw in SQL even though the full configuration enables them.
            Assert.Throws<NotSupportedException>(() => Sql("Abs(Q1)"));
        }
    }
}
