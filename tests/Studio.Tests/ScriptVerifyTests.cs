using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Studio.Tests
{
    public class ScriptVerifyTests
    {
        // Study.PopulateSymbolTable sets the WPF busy cursor, which Mono cannot load; this does the
        // rest of its authoring case: the authoring functions, then each question's variables.
        private class AuthoringSymbols : IPopulateSymbolTables
        {
            private readonly Study _study;

            public AuthoringSymbols(Study study) => _study = study;

            public void PopulateSymbolTable(SymbolTableType symbolTableType, ICalvaVelSymbolTable symbolTable)
            {
                symbolTable.FunctionSymbolTable.AddAuthoringFunctions();
                var builder = new SymbolTableBuilder(symbolTable) { DefaultVarDefType = SymbolTableBuilder.VariableDeclarationType.VariableDeclaration };
                foreach (var question in _study.QuestionManager)
                {
                    question.AddVariablesToSymbolTable(_study, ref builder);
                }
            }
        }

        // A new study with two numeric questions. Under Mono a question's constructor cannot run
        // (its texts hold a WPF colour), so each is made bare with only its name, which is all its
        // script variables are declared from.
        private static Study NewStudy()
        {
            var study = new Study { QuestionManager = new QuestionManager(), NameManager = new NameManager() };
            foreach (var name in new[] { "Q1", "Q2" })
            {
                var question = (NumericQuestion)FormatterServices.GetUninitializedObject(typeof(NumericQuestion));
                question.Name = name;
                ((QuestionManager)study.QuestionManager).Add(question);
            }

            study.CalvaVelManager = new CalvaVelManager(new AuthoringSymbols(study));
            return study;
        }

        private static string[] Messages(IEnumerable<ErrorQueryResult> results) => results.Select(r => r.Message).ToArray();

        private static string[] VerifySkip(Skip skip)
        {
            var results = new ErrorQueryResultList();
            skip.StudyVerify(NewStudy(), 2, 2, results, "Question 'Q3' - ");
            return Messages(results);
        }

        [Fact]
        public void ASkipUsingAnsweredAndShownVerifiesAndIsWrittenInPerl()
        {
            var skip = new Skip { SkipType = SkipType.PRE_SKIP, SkipToType = SkipToType.NEXT_QUESTION, Logic = "Answered(Q1) And Not Shown(Q2)" };

            var logic = ((IDictionary<string, IQstItem>)skip.GetQstObject(NewStudy().CalvaVelManager))["logic"];

            Assert.Empty(VerifySkip(skip));
            Assert.Equal("'(ANSWERED(\"Q1\") && (!SHOWN(\"Q2\")));'", logic.GetText(new Dictionary<string, string>()));
        }

        // The numeric question's variable is a String that may be a Number: compared with a number
        // it is written with Perl's numeric operator, compared with a text with the text one.
        [Fact]
        public void ANumericQuestionsSkipComparedWithANumberIsWrittenWithPerlsNumericOperator()
        {
            var manager = NewStudy().CalvaVelManager;
            string Logic(string script) => ((IDictionary<string, IQstItem>)new Skip { SkipToType = SkipToType.NEXT_QUESTION, Logic = script }.GetQstObject(manager))["logic"].GetText(new Dictionary<string, string>());

            Assert.Equal("'(SHOWN(\"Q2\") && (VALUE(\"Q2\") > 3));'", Logic("Shown(Q2) AND Q2 > 3"));
            Assert.Equal("'(VALUE(\"Q2\") eq \"5a\");'", Logic("Q2 = \"5a\""));
        }

        [Fact]
        public void ASkipGivingANumberWhereAQuestionIsTakenIsRefused()
        {
            var skip = new Skip { SkipType = SkipType.PRE_SKIP, SkipToType = SkipToType.NEXT_QUESTION, Logic = "Answered(Q1) And Shown(2)" };

            Assert.Equal(new[] { "Question 'Q3' - Skip Logic - The function 'Shown' is being used with the wrong type or the wrong number of arguments." }, VerifySkip(skip));
        }

        // A dropdown's other-specify text is stored as Q3_2_other, as a radio question's is, so
        // script refers to it by that name.
        [Fact]
        public void ADropdownsOtherSpecifyTextIsReferredToWithTheOtherSuffix()
        {
            var study = NewStudy();
            study.ListManager = new ListManager { new PredefinedList("Colours") { new ListItem(), new ListItem { IsRespondentSpecify = true } } };
            var dropdown = (SelectQuestion)FormatterServices.GetUninitializedObject(typeof(SelectQuestion));
            dropdown.Name = "Q3";
            dropdown.ListName = "Colours";
            dropdown.SelectType = SelectQuestionInputType.COMBO;
            ((QuestionManager)study.QuestionManager).Add(dropdown);
            var results = new ErrorQueryResultList();

            new Skip { SkipType = SkipType.PRE_SKIP, SkipToType = SkipToType.NEXT_QUESTION, Logic = "Answered(Q3_2_other)" }.StudyVerify(study, 3, 3, results, "Question 'Q4' - ");

            Assert.Empty(Messages(results));
            Assert.Equal(new[] { "Q3", "Q3_2_other" }, dropdown.GetVariableSymbolNames(study));
        }

        // Respondent filters (and the skip editor and quotas) check their logic this way: true/false
        // logic passes, a number is refused.
        [Fact]
        public void AFiltersLogicMustEvaluateToTrueOrFalse()
        {
            var manager = NewStudy().CalvaVelManager;
            var filters = new FilterManager(null);
            filters.Filters.Add(new Filter("Passes", "Answered(Q1) And Q2 > 5", ""));
            filters.Filters.Add(new Filter("Number", "Q2 + 5", ""));

            Assert.True(filters.VerifyRespFilterLogic(new List<string> { "Passes" }, manager.AuthoringSymbolTable, manager.AuthoringConfiguration, out var passed));
            Assert.Empty(passed);
            Assert.False(filters.VerifyRespFilterLogic(new List<string> { "Number" }, manager.AuthoringSymbolTable, manager.AuthoringConfiguration, out var refused));
            Assert.Equal("Filter: 'Number' - The logic must evaluate to true or false.", Assert.Single(refused).Text);
        }

        // The numeric question's bounds are verified as a free-format numeric variable's are (the
        // same call; the question and the progress bar settings hold a WPF colour). The error
        // messages are the defaults the manager starts with; its constructor also makes a WPF-bound
        // format, so the manager is filled with the defaults here.
        [Fact]
        public void ANewStudysDefaultErrorMessagesAndANumericVariablesBoundsVerifyWithoutErrors()
        {
            var study = NewStudy();
            var results = new ErrorQueryResultList();
            var errorMessages = (ErrorMessageManager)FormatterServices.GetUninitializedObject(typeof(ErrorMessageManager));
            typeof(Dictionary<string, ErrorMessage>).GetConstructor(Type.EmptyTypes).Invoke(errorMessages, null);
            foreach (var message in (ErrorMessage[])typeof(ErrorMessageManager).GetField("_defaultErrorMessages", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            {
                errorMessages.Add(message.Id, message);
            }

            new FreeFormatVariableNumeric { Name = "Q3_1", MinValue = "0", MaxValue = "10" }.StudyVerify(study, results);
            errorMessages.StudyVerify(study, results);

            Assert.NotEmpty(errorMessages);
            Assert.Empty(Messages(results));
        }
    }
}
