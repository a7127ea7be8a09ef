/*
 * Fills a script symbol table from project data so script expressions can name analysis columns,
 * questions, exercises, lists, respondent fields, loops and quota cells. Each method walks a
 * collection and hands the table one declaration per item, mapping the item's stored data type to
 * one or two script types. AddAuthoringVariables is the broad entry point. It feeds questions
 * through AddQuestionVariables, then runs its local functions for exercises, lists, respondent
 * fields and loops. AddAuthoringConstants adds quota cells on its own. List and question
 * declarations go through a SymbolTableBuilder, whose MaxDotNotation bounds shape how loop-nested
 * names are declared. Most paths raise InvalidOperationException on an unmapped data or list type,
 * after earlier items are already in the table.
 */
namespace LighthouseStudio.Core.Classes.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRASATEC.Desktop.Data.Lighthouse.Scripting;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Shared.CalvaVel.Abstractions;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;

    /// <summary>
    /// Registers project content as script symbols so script expressions can be type-checked
    /// against it.
    /// </summary>
    internal static class SymbolTableExtensions
    {
        /// <summary>
        /// Declares one variable per data column. Integer and Numeric both map to the single
        /// Numeric script type, so scripts cannot tell them apart. An empty sequence adds nothing.
        /// </summary>
        public static void AddAnalysisVariables(
            this ICalvaVelSymbolTable symbolTable, IEnumerable<DataInfo> dataInfos)
        {
            foreach (var dataInfo in dataInfos)
            {
                var legacyDataType = dataInfo.DataType;
                CalvaVelType dataType;

                // Only Text, Integer and Numeric are mapped; any other data type stops the whole
                // registration with an exception.
                switch (legacyDataType)
                {
                    case LegacyDataType.Text:
                        dataType = CalvaVelType.TextNoSizeBox;
                        break;

                    case LegacyDataType.Integer:
                    case LegacyDataType.Numeric:
                        dataType = CalvaVelType.Numeric;
                        break;

                    default:
                        // Items handled before the failing one stay in the table, because each is
                        // added as soon as it is mapped.
                        throw new InvalidOperationException(
                            "Support more CalvaVelTypes for analysis variables.");
                }

                var variableDefinition = new VariableDeclaration(dataInfo.Name, dataType);
                symbolTable.AddVariableSymbol(variableDefinition);
            }
        }

        /// <summary>
        /// Overload for declarations built elsewhere: each is passed to the table unchanged, with
        /// no type mapping and nothing that throws here.
        /// </summary>
        public static void AddAnalysisVariables(
            this ICalvaVelSymbolTable symbolTable, IEnumerable<VariableDeclaration> variables)
        {
            foreach (var variable in variables)
            {
                symbolTable.AddVariableSymbol(variable);
            }
        }

        /// <summary>
        /// Questions go in first, then exercises, lists, respondent fields and loops; every step
        /// skips quietly when the project or its manager is null.
        /// </summary>
        public static void AddAuthoringVariables(
            this ICalvaVelSymbolTable symbolTable, ILighthouseProject lighthouseProject)
        {
            // The always-true filter registers every question.
            symbolTable.AddQuestionVariables(arg => true, lighthouseProject);

            // The local functions capture symbolTable and lighthouseProject and do nothing until
            // the calls at the end of the method. Each manager is checked on its own, so a project
            // with only MaxDiff exercises still registers those.
            void AddExerciseVariables()
            {
                if (lighthouseProject?.AcaManager != null)
                {
                    foreach (var exercise in lighthouseProject.AcaManager)
                    {
                        symbolTable.AddVariableSymbol(
                            new VariableDeclaration(exercise.Name, CalvaVelType.Aca));
                    }
                }

                if (lighthouseProject?.AcbcManager != null)
                {
                    foreach (var exercise in lighthouseProject.AcbcManager)
                    {
                        symbolTable.AddVariableSymbol(
                            new VariableDeclaration(exercise.Name, CalvaVelType.Acbc));
                    }
                }

                if (lighthouseProject?.MaxDiffManager != null)
                {
                    foreach (var exercise in lighthouseProject.MaxDiffManager)
                    {
                        symbolTable.AddVariableSymbol(
                            new VariableDeclaration(exercise.Name, CalvaVelType.MaxDiff));
                    }
                }
            }

            // Predefined lists always get a plain declaration. Constructed lists get a loop
            // declaration when any question in the project sits inside a loop.
            void AddListVariables()
            {
                if (lighthouseProject?.ListManager != null)
                {
                    // One builder serves every list, so MaxDotNotation, once set, applies to each
                    // later constructed list.
                    var symbolTableBuilder = new SymbolTableBuilder(symbolTable);
                    // This flag guards the one-time depth lookup, and hasLoopDepth keeps its
                    // outcome for the remaining lists.
                    var hasLoadedLoadedDepth = false;
                    var hasLoopDepth = false;
                    // The loop depth is looked up once, on the first constructed list, and reused
                    // for all later constructed lists.
                    for (var i = 0; i < lighthouseProject.ListManager.Count; i++)
                    {
                        var projectList = lighthouseProject.ListManager[i];
                        switch (projectList.ListType)
                        {
                            case QListType.Predefined:
                                symbolTableBuilder.AddVarDef(
                                    projectList.Name,
                                    SymbolTableBuilder.VariableDeclarationType.VariableDeclaration,
                                    CalvaVelType.SimpleList, CalvaVelType.ListName);
                                break;

                            case QListType.Constructed:
                                if (!hasLoadedLoadedDepth)
                                {
                                    hasLoadedLoadedDepth = true;
                                    // Constructed lists become arrays only when some question sits
                                    // inside a loop.
                                    var loopDepth = lighthouseProject.QuestionManager.GetMaximumLoopDepth();
                                    // At depth 0 or below, MaxDotNotation stays unset and
                                    // hasLoopDepth stays false, so each constructed list is
                                    // declared as a plain variable.
                                    if (loopDepth > 0)
                                    {
                                        hasLoopDepth = true;
                                        // Each loop level gets the largest predefined list count
                                        // as its bound, e.g. depth 2 with lists of 5 and 8 items
                                        // gives [8, 8]. Max throws if the project has no
                                        // predefined list.
                                        var max = lighthouseProject.ListManager
                                            .Where(x => x.ListType == QListType.Predefined)
                                            .Max(x => ((PredefinedList)x).Count);
                                        symbolTableBuilder.MaxDotNotation = Enumerable
                                            .Repeat(max, loopDepth)
                                            .ToList();
                                    }
                                }

                                // Because the depth is looked up once, every constructed list in
                                // the project gets the same declaration type.
                                var definitionType = hasLoopDepth
                                    ? SymbolTableBuilder.VariableDeclarationType.LoopVariableDeclaration
                                    : SymbolTableBuilder.VariableDeclarationType.VariableDeclaration;

                                symbolTableBuilder.AddVarDef(
                                    projectList.Name, definitionType, CalvaVelType.SimpleList, CalvaVelType.ListName);
                                break;

                            default:
                                // Any list type other than predefined or constructed aborts
                                // registration.
                                throw new InvalidOperationException("support more list types");
                        }
                    }
                }
            }

            // Identifiers, merged fields and link variables are added in that order, each with a
            // plain type and a matching Qas type.
            void AddQasVariables()
            {
                if (lighthouseProject?.SurveyAccessManager != null)
                {
                    symbolTable.AddRespondentIdentifiers(lighthouseProject.SurveyAccessManager.RespondentIdentifiers);
                    symbolTable.AddMergedFields(lighthouseProject.SurveyAccessManager.MergedFields);
                    symbolTable.AddLinkVariables(lighthouseProject.SurveyAccessManager.LinkVariables);
                }
            }

            // Each loop becomes a variable of the Loop type named after the loop itself, not after
            // the list it walks.
            void AddLoopVariables()
            {
                if (lighthouseProject?.QuestionManager != null)
                {
                    foreach (var loop in lighthouseProject.QuestionManager.Loops)
                    {
                        symbolTable.AddVariableSymbol(
                            new VariableDeclaration(loop.Name, CalvaVelType.Loop));
                    }
                }
            }

            // Questions are already in the table by this point, so these four calls add everything
            // else after them.
            AddExerciseVariables();
            AddListVariables();
            AddQasVariables();
            AddLoopVariables();
        }

        /// <summary>
        /// Each quota cell becomes a named constant holding its value; projects without quota
        /// questions add nothing.
        /// </summary>
        public static void AddAuthoringConstants(
            this ICalvaVelSymbolTable symbolTable, ILighthouseProject lighthouseProject)
        {
            // Where plus Cast keeps only QuotaQuestion instances. Each cell's Name and Value go to
            // AddConstant, so two quota questions with 3 cells each give six constants.
            if (lighthouseProject?.QuestionManager != null)
            {
                var quotaQuestions =
                    lighthouseProject.QuestionManager.Where(q => q is QuotaQuestion).Cast<QuotaQuestion>();

                foreach (var quotaQuestion in quotaQuestions)
                {
                    for (var i = 0; i < quotaQuestion.QuotaCells.Count; i++)
                    {
                        var quotaCell = quotaQuestion.QuotaCells[i];
                        symbolTable.AddConstant(quotaCell.Name, quotaCell.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Text maps to TextNoSizeBox plus QasText, and Integer or Numeric map to Numeric plus
        /// QasNumeric. Any other type throws after earlier identifiers have been added.
        /// AddMergedFields and AddLinkVariables use the same mapping.
        /// </summary>
        public static void AddRespondentIdentifiers(
            this ICalvaVelSymbolTable symbolTable, IEnumerable<RespondentIdentifier> identifiers)
        {
            foreach (var respondentIdentifier in identifiers)
            {
                var legacyDataType = respondentIdentifier.DataType;

                switch (legacyDataType)
                {
                    case LegacyDataType.Text:
                        // Text fields carry QasText as a second type alongside TextNoSizeBox.
                        var textdeclare = new VariableDeclaration(
                            respondentIdentifier.Name, CalvaVelType.TextNoSizeBox, CalvaVelType.QasText);
                        symbolTable.AddVariableSymbol(textdeclare);
                        break;

                    case LegacyDataType.Integer:
                    case LegacyDataType.Numeric:
                        // Integer and Numeric share one declaration, so both carry QasNumeric as
                        // the second type.
                        var numDeclare = new VariableDeclaration(
                            respondentIdentifier.Name, CalvaVelType.Numeric, CalvaVelType.QasNumeric);
                        symbolTable.AddVariableSymbol(numDeclare);
                        break;

                    default:
                        throw new InvalidOperationException("Support more data types.");
                }
            }
        }

        /// <summary>
        /// Applies the same two-type mapping as AddRespondentIdentifiers, to merged fields.
        /// </summary>
        public static void AddMergedFields(
            this ICalvaVelSymbolTable symbolTable, IEnumerable<MergedField> mergedFields)
        {
            foreach (var mergedField in mergedFields)
            {
                var legacyDataType = mergedField.DataType;

                switch (legacyDataType)
                {
                    case LegacyDataType.Text:
                        var textDeclaration = new VariableDeclaration(
                            mergedField.Name, CalvaVelType.TextNoSizeBox, CalvaVelType.QasText);
                        symbolTable.AddVariableSymbol(textDeclaration);
                        break;

                    case LegacyDataType.Integer:
                    case LegacyDataType.Numeric:
                        var numericDeclaration = new VariableDeclaration(
                            mergedField.Name,  CalvaVelType.Numeric, CalvaVelType.QasNumeric);
                        symbolTable.AddVariableSymbol(numericDeclaration);
                        break;

                    default:
                        throw new InvalidOperationException("Support more data types.");
                }
            }
        }

        /// <summary>
        /// Applies the same two-type mapping as AddRespondentIdentifiers, to link variables.
        /// </summary>
        public static void AddLinkVariables(
            this ICalvaVelSymbolTable symbolTable, IEnumerable<LinkVariable> linkVariables)
        {
            foreach (var linkVariable in linkVariables)
            {
                var legacyDataType = linkVariable.DataType;

                switch (legacyDataType)
                {
                    case LegacyDataType.Text:
                        var textDeclaration = new VariableDeclaration(
                            linkVariable.Name, CalvaVelType.TextNoSizeBox, CalvaVelType.QasText);
                        symbolTable.AddVariableSymbol(textDeclaration);
                        break;

                    case LegacyDataType.Integer:
                    case LegacyDataType.Numeric:
                        var numericDeclaration = new VariableDeclaration(
                            linkVariable.Name, CalvaVelType.Numeric, CalvaVelType.QasNumeric);
                        symbolTable.AddVariableSymbol(numericDeclaration);
                        break;

                    default:
                        throw new InvalidOperationException("Support more data types.");
                }
            }
        }

        /// <summary>
        /// The filter decides which questions are declared, and each question goes in
        /// question-manager order. The question chooses its own names through
        /// AddVariablesToSymbolTable, using the builder prepared here. A rejected question is
        /// skipped before any loop lookup.
        /// </summary>
        public static void AddQuestionVariables(
            this ICalvaVelSymbolTable symbolTable,
            Predicate<IQuestion> filter,
            ILighthouseProject lighthouseProject)
        {
            // A fresh builder per question keeps one question's loop bounds from leaking into the
            // next.
            if (lighthouseProject?.QuestionManager != null)
            {
                for (var questionIndex = 0; questionIndex < lighthouseProject.QuestionManager.Count; questionIndex++)
                {
                    if (filter(lighthouseProject.QuestionManager[questionIndex]))
                    {
                        // Starts as a plain declaration. It switches to the loop form only when
                        // the question sits in at least one loop.
                        var symbolTableBuilder = new SymbolTableBuilder(symbolTable)
                        {
                            DefaultVarDefType = SymbolTableBuilder.VariableDeclarationType.VariableDeclaration
                        };

                        // A null or empty loop table keeps the plain default and leaves
                        // MaxDotNotation unset.
                        var loopsTable = lighthouseProject.QuestionManager.GetLoopsGivenIndex(questionIndex);
                        if (loopsTable != null && loopsTable.Count > 0)
                        {
                            symbolTableBuilder.DefaultVarDefType = SymbolTableBuilder.VariableDeclarationType.LoopVariableDeclaration;
                            symbolTableBuilder.MaxDotNotation = new List<int>();
                            // Walks loops from last to first, so the bounds list is in reverse
                            // table order. A loop whose list cannot be found adds no bound, which
                            // leaves fewer bounds than loops.
                            for (var loop = loopsTable.Count - 1; loop >= 0; loop--)
                            {
                                // Each bound is the item count of the list found for the loop's
                                // ListName. For example, a loop table over lists of 4 then 6 items
                                // gives bounds [6, 4].
                                var loopParentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(loopsTable[loop].ListName);
                                if (loopParentList != null)
                                {
                                    symbolTableBuilder.MaxDotNotation.Add(loopParentList.Count);
                                }
                            }
                        }

                        // The builder is passed by ref, so the question may replace it. The local
                        // is not read again, because the next question gets a new one.
                        lighthouseProject.QuestionManager[questionIndex].AddVariablesToSymbolTable(
                            lighthouseProject, ref symbolTableBuilder);
                    }
                }
            }
        }
    }
}
