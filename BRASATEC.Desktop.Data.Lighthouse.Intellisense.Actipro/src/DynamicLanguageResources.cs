/*
 * Builds four DataTables of script-function documentation once, in the static constructor: the
 * scripting language, list building, the data generator and Perl-only data-generator functions.
 * Each table gets its own clones of four template columns (name, summary, member info, parameter
 * info) and a primary key on the name. Each table also gets one row per declaration, loaded from a
 * single list that is cleared between tables. InfoTypeToDataTable maps an enum value to one of
 * these tables or to the authoring-variables table. GetFunctionNames, FindAllRowsWithAll and
 * FindInfo all resolve their table through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.Authoring.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    /// <summary>
    /// Provides function documentation used in language resources.
    /// </summary>
    /// <seealso cref="System.Data.DataTable" />
    /// <seealso cref="System.Data.DataTable" />
    /// <seealso cref="System.Data.DataTable" />
    /// <seealso cref="System.Data.DataTable" />
    [ExcludeFromCodeCoverage]
    public class DynamicLanguageResources
    {

        #region Constants

        /// <summary>
        /// The function name column index.
        /// </summary>
        internal const int FunctionNameColumn = 0;

        /// <summary>
        /// The function information column index.
        /// </summary>
        internal const int FunctionInfoColumn = 1;

        /// <summary>
        /// The member information column index.
        /// </summary>
        internal const int MemberInfoColumn = 2;

        /// <summary>
        /// The parameter information column index.
        /// </summary>
        internal const int ParameterInfoColumn = 3;

        #endregion

        #region Fields

        /// <summary>
        /// The function information of the survey scripting language.
        /// </summary>
        private static readonly DataTable _calvaVelFunctionInfo;

        /// <summary>
        /// The function information of the list building language.
        /// </summary>
        private static readonly DataTable _listScriptFunctionInfo;

        /// <summary>
        /// The function information of the data generator language.
        /// </summary>
        private static readonly DataTable _dataGeneratorScriptFunctionInfo;

        /// <summary>
        /// The function information of the Perl-only data generator language.
        /// </summary>
        private static readonly DataTable _dataGeneratorPerlOnlyScriptFunctionInfo;

        #endregion

        #region  Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="DynamicLanguageResources"/> class.
        /// </summary>
        static DynamicLanguageResources()
        {
            // AuthoringVariables is assigned first so the property already has a value before any
            // table is built. If anything in this static constructor throws, the whole class is
            // unusable: every later access fails with a TypeInitializationException.
            AuthoringVariables = new AuthoringVariables();

            // The name column is both Unique and the primary key of each table. A DataTable
            // compares strings case-insensitively unless CaseSensitive is set, and it is left
            // unset here. As a result "abs" and "Abs" count as the same key, and Rows.Find and
            // LIKE both match regardless of case.
            var functionNameColumn =
                new DataColumn { ColumnName = "function-name", DataType = typeof(string), Unique = true };
            // This column and the ones below are templates. A DataColumn can belong to only one
            // DataTable, so only the scripting table uses these instances; every later table adds
            // Clone() copies of them.
            var functionInfoColumn = new DataColumn("function-info", typeof(string));
            // The member-info column is typed string[] so that it holds exactly what
            // DynamicFunctionDeclaration.GetMemberListInfo returns. Changing the column type means
            // changing that method to match, or LoadDataRow fails when it converts the value.
            var memberInfoColumn = new DataColumn("member-info", typeof(string[]));
            // The parameter-info column is typed as a jagged string[][] to hold
            // GetParameterListInfo's result as is. The column type and that method's return type
            // must stay in step.
            var parameterInfoColumn = new DataColumn("parameter-info", typeof(string[][]));

            // One list is reused for every table. It is cleared before each new table's
            // declarations are added, so no declaration leaks into the next table.
            var declarations = new List<DynamicFunctionDeclaration>();

            // [GenerateLS]
            #region Sawtooth Scripting Functions

            _calvaVelFunctionInfo = new DataTable();
            // The columns are added in the order name, info, member, parameter. The
            // FunctionNameColumn through ParameterInfoColumn constants index into this order, and
            // so do the object[] arrays passed to LoadDataRow.
            _calvaVelFunctionInfo.Columns.AddRange(
                new[] { functionNameColumn, functionInfoColumn, memberInfoColumn, parameterInfoColumn });
            // The primary key is what makes Rows.Find in FindInfo work, and it makes LoadDataRow
            // merge rows that share a name. Without it, Find throws and duplicate names produce
            // extra rows.
            _calvaVelFunctionInfo.PrimaryKey = new[] { functionNameColumn };
            // BeginInit and EndInit bracket the bulk load. AcceptChanges runs only after EndInit,
            // so the finished table reports no pending changes.
            _calvaVelFunctionInfo.BeginInit();

            // Each declaration holds a name, a one-line summary, and one or more overloads. An
            // overload with no parameter array describes a call that takes no arguments.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Abs",
                                 "Returns the absolute value.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the absolute value of Num.",
                                            new[] { new DynamicFunctionParameter("Num", "the number to compute the absolute value. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.") })
                                     }));
            // ACAAttribute has one overload and no arguments. LIKE wraps the input in percent
            // signs, so typing "Attr" finds this row along with CBCAttributeLabel and
            // CBCAttributeValue. The ImpAtt rows do not match, because their names continue "AttL"
            // or "AttV" rather than "Attr".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAAttribute",
                                 "Returns the text for the attribute label within the ACARating or ACAImportance questions.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the text for the attribute label within the ACARating or ACAImportance questions.")
                                     }));
            // ACABest is a prefix of ACABestLevelLabel and ACABestLevelValue, so
            // FindAllRowsWithAll with "ACABest" returns three rows. FindInfo with the same token
            // returns only this one, because Rows.Find compares the whole key, not a substring.
            // Both calls take no account of the summary text.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACABest",
                                 "Within the ACAImportance question, returns the level text for the \"best\" level rated from the previous ACARating question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Within the ACAImportance question, returns the level text for the \"best\" level rated from the previous ACARating question.")
                                     }));
            // Two overloads that differ only by the trailing RankNumber: two arguments in the
            // first, three in the second. Both forms travel in this one row, so FindInfo returns a
            // single DataRow whose member and parameter cells are computed from the whole
            // declaration when the load loop reaches it.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACABestLevelLabel",
                                 "Returns the label for best attribute level of a specified attribute number and an optional rank. Rank number of 2 returns second-best attribute level.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns label for best attribute level of AttributeNumber in ACAExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its best level label.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Returns label for best attribute level of AttributeNumber in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its best level label of the specified rank."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level label.")
                                                })
                                     }));
            // Mirrors ACABestLevelLabel with Value in place of Label. The shared text "BestLevel"
            // also appears in the two ACAPriorsBest rows, so searching "BestLevel" returns four
            // rows: ACABestLevelLabel, ACABestLevelValue, ACAPriorsBestLevelLabel and
            // ACAPriorsBestLevelValue.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACABestLevelValue",
                                 "Returns the value for best attribute level of a specified attribute number and an optional rank. Rank number of 2 returns second-best attribute level.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns value for best attribute level of AttributeNumber in ACAExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its best level value.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Returns value for best attribute level of AttributeNumber in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its best level value of the specified rank."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level value.")
                                                })
                                     }));
            // Searching "Cal" shows how case-insensitive LIKE reaches further than expected. It
            // returns ACACalMax, ACACalMin, ACBCCurrentCalibration, ACBCNumCalibrations and
            // ACBCCalibrationText. It also returns ACALeastImpAttLabel and ACALeastImpAttValue,
            // because "ACALeast" contains "CAL". Searching "CalM" narrows the result to the two
            // ACACal rows.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACACalMax",
                                 "Used in ACACalibration to display maximum ACACalibration value used.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Used in ACACalibration to display maximum ACACalibration value used.")
                                     }));
            // ACACalMin takes no arguments. Searching "Min" returns this row and ErrMin. SysRand
            // and RandNum use Min only as a parameter name, and the LIKE filter reads only the
            // name column, so parameter names never produce matches.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACACalMin",
                                 "Used in ACACalibration to display minimum ACACalibration value used.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Used in ACACalibration to display minimum ACACalibration value used.")
                                     }));
            // Searching "Importance" returns this row and ACAStrictImportance. Both take
            // ACAExercise and AttributeNumber, so their parameter cells hold the same names. Only
            // the summary and overload text tell them apart.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAImportance",
                                 "Returns the importance score for the attribute, as specified by attribute number. May be used after the ACAImportance question section.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the importance score for the attribute, as specified by AttributeNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise.")
                                                })
                                     }));
            // The first overload has one parameter, ACAExercise. The second appends RankNumber.
            // Four rows contain "ImpAtt" (the Least and Most label and value pairs), and searching
            // that text returns all four, since LIKE matches anywhere in the name.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACALeastImpAttLabel",
                                 "Returns label for the least important attribute and an optional rank. Rank number of 2 returns second-least important attribute.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns label for the least important attribute in ACAExercise.",
                                            new[] { new DynamicFunctionParameter("ACAExercise", "name of the ACA exercise.") }),
                                         new DynamicFunctionOverload(
                                            "Returns label for the least important attribute in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level label.")
                                                })
                                     }));
            // Same parameter layout as ACALeastImpAttLabel. "Least" occurs only in the two
            // ACALeast rows of this table. FindInfo with "acaleastimpattvalue" in lower case still
            // returns this row, because the key comparison ignores case.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACALeastImpAttValue",
                                 "Returns value for the least important attribute and an optional rank. Rank number of 2 returns second-least important attribute.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns value for the least important attribute in ACAExercise.",
                                            new[] { new DynamicFunctionParameter("ACAExercise", "name of the ACA exercise.") }),
                                         new DynamicFunctionOverload(
                                            "Returns value for the least important attribute in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level value.")
                                                })
                                     }));
            // Counterpart of the Least pair for the most important attribute. The letters "Most"
            // occur only in ACAMostImpAttLabel and ACAMostImpAttValue, so searching that text
            // returns exactly two rows. ACBCMustHave and its relatives do not match, since they
            // read "Must".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAMostImpAttLabel",
                                 "Returns label for the most important attribute and an optional rank. Rank number of 2 returns second-most important attribute.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns label for the most important attribute in ACAExercise.",
                                            new[] { new DynamicFunctionParameter("ACAExercise", "name of the ACA exercise.") }),
                                         new DynamicFunctionOverload(
                                            "Returns label for the most important attribute in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level label.")
                                                })
                                     }));
            // A one-argument overload with ACAExercise, and a two-argument overload that appends
            // RankNumber. To add a further form, extend this declaration's overload array. A
            // second declaration with the name ACAMostImpAttValue would not add a form; it would
            // take over this row's cells when the load loop reached it.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAMostImpAttValue",
                                 "Returns value for the most important attribute and an optional rank. Rank number of 2 returns second-most important attribute.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns value for the most important attribute in ACAExercise.",
                                            new[] { new DynamicFunctionParameter("ACAExercise", "name of the ACA exercise.") }),
                                         new DynamicFunctionOverload(
                                            "Returns value for the most important attribute in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level value.")
                                                })
                                     }));
            // Unlike ACABestLevelLabel, this declaration has a single overload and no RankNumber
            // form. Searching "Priors" returns the four ACAPriors rows. All of them take exactly
            // ACAExercise and AttributeNumber, so their parameter cells list the same two names.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAPriorsBestLevelLabel",
                                 "Returns the best level label for attribute number, based only on Priors information.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the best level label for AttributeNumber, based only on Priors information.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its best level label.")
                                                })
                                     }));
            // Searching "PriorsBest" narrows the result to this row and ACAPriorsBestLevelLabel.
            // The filter is built as the name column in brackets, LIKE, and the escaped input
            // between percent signs. The match can therefore begin anywhere in the key, not only
            // at its start.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAPriorsBestLevelValue",
                                 "Returns the best level value for attribute number, based only on Priors information.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the best level value for AttributeNumber, based only on Priors information.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its best level value.")
                                                })
                                     }));
            // Searching "Worst" returns five rows: ACAPriorsWorstLevelLabel,
            // ACAPriorsWorstLevelValue, ACAWorst, ACAWorstLevelLabel and ACAWorstLevelValue. All
            // three Label or Value variants for the worst level have a matching Best entry earlier
            // in the list.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAPriorsWorstLevelLabel",
                                 "Returns the worst level label for attribute number, based only on Priors information.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the worst level label for AttributeNumber, based only on Priors information.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its worst level label.")
                                                })
                                     }));
            // Searching "LevelValue" returns five rows: ACABestLevelValue,
            // ACAPriorsBestLevelValue, this row, ACAWorstLevelValue and CBCDesignLevelValue. The
            // last one shows that the substring can cross from one family of names into another.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAPriorsWorstLevelValue",
                                 "Returns the worst level value for attribute number, based only on Priors information.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the worst level value for AttributeNumber, based only on Priors information.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its worst level value.")
                                                })
                                     }));
            // Parameter layout matches ACAImportance. Searching "Strict" returns only this row.
            // FindInfo with "ACAImportance" never returns it, because Find requires the whole key,
            // and this key carries the extra word.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAStrictImportance",
                                 "Returns the strict importance score for the attribute, as specified by attribute number. May be used after the ACAImportance question section.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the strict importance score for the attribute, as specified by AttributeNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise.")
                                                })
                                     }));
            // The only ACA entry whose single overload has three parameters: ACAExercise,
            // AttributeNumber and LevelNumber. Searching "Util" returns only this row. Searching
            // "ACA" also catches every ACBC row? No: "ACBC" does not contain "ACA", so only the
            // ACA-prefixed rows come back.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAUtility",
                                 "Returns the part-worth utility for the attribute and level, as specified by attribute number and level number. May be used after the ACAImportance question section.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the part-worth utility for the attribute and level, as specified by AttributeNumber and LevelNumber in ACAExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise."), new DynamicFunctionParameter(
                                                       "LevelNumber", "level number in the attribute.")
                                                })
                                     }));
            // No arguments, like ACABest. Searching "ACAWorst" returns this row and the two
            // ACAWorstLevel rows. The ACAPriorsWorst rows are not returned, because their names
            // contain "PriorsWorst" and never the contiguous text "ACAWorst".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAWorst",
                                 "Within the ACAImportance question, returns the level text for the \"worst\" level rated from the previous ACARating question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Within the ACAImportance question, returns the level text for the \"worst\" level rated from the previous ACARating question.")
                                     }));
            // Two overloads with two and three arguments, the third being RankNumber. The member
            // and parameter cells for this row are computed by GetMemberListInfo and
            // GetParameterListInfo only when the load loop reaches the declaration, after every
            // scripting declaration has been added to the list.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAWorstLevelLabel",
                                 "Returns the label for worst attribute level of a specified attribute number and an optional rank. Rank number of 2 returns second-worst attribute level.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns label for worst attribute level of AttributeNumber in ACAExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its worst level label.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Returns label for worst attribute level of AttributeNumber in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its worst level label of the specified rank."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level label.")
                                                })
                                     }));
            // Completes the worst-level pair. Searching "LevelLabel" returns ACABestLevelLabel,
            // ACAPriorsBestLevelLabel, ACAPriorsWorstLevelLabel, ACAWorstLevelLabel and
            // CBCDesignLevelText? No: CBCDesignLevelText lacks "Label", so exactly the four ACA
            // level-label rows match, and this row is not among them.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACAWorstLevelValue",
                                 "Returns the value for worst attribute level of a specified attribute number and an optional rank. Rank number of 2 returns second-worst attribute level.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns value for worst attribute level of AttributeNumber in ACAExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its worst level value.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Returns value for worst attribute level of AttributeNumber in ACAExercise based on RankNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACAExercise", "name of the ACA exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACA exercise to retrieve its worst level value of the specified rank."),
                                                    new DynamicFunctionParameter("RankNumber", "the rank value to retrieve for the level value.")
                                                })
                                     }));
            // Searching "BYO" returns ACBCBYOLabel, ACBCBYOValue and BYOCondText. FindInfo with
            // "byocondtext" still finds the last of these, since the key comparison ignores case.
            // This row takes ACBCExercise and AttributeNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCBYOLabel",
                                 "Returns the level label selected in the BYO question for the indicated attribute number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the level label selected in the BYO question for the indicated AttributeNumber in the ACBCExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACBC exercise to retrieve its level label.")
                                                })
                                     }));
            // Takes ACBCExercise and AttributeNumber, the same pair as ACBCBYOLabel,
            // ACBCWinnerLabel and ACBCWinnerValue. Searching "ACBC" returns the eighteen rows
            // whose names start with that prefix, from ACBCBYOLabel through ACBCWinnerValue.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCBYOValue",
                                 "Returns the level value selected in the BYO question for the indicated attribute number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the level value selected in the BYO question for the indicated AttributeNumber in the ACBCExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACBC exercise to retrieve its level value.")
                                                })
                                     }));
            // Searching "Current" returns five rows: ACBCCurrentCalibration,
            // ACBCCurrentChoiceTask, ACBCCurrentScreener, CBCCurrentTask and MaxDiffCurrentSet.
            // All five take no arguments, except CBCCurrentTask, which takes
            // ExerciseName_CBCQuestionName.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCCurrentCalibration",
                                 "Returns the index of the current Calibration Concept. Needs to be used inside of an ACBC Calibration.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the index of the current Calibration Concept. Needs to be used inside of an ACBC Calibration.")
                                     }));
            // No arguments. Searching "ChoiceTask" returns this row and ACBCNumChoiceTasks.
            // Widening the search to "Task" adds CBCCurrentTask and CBCTotalTasks, for four rows
            // in all.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCCurrentChoiceTask",
                                 "Returns the index of the current Choice Task. Needs to be used inside of an ACBC ChoiceTask.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the index of the current Choice Task. Needs to be used inside of an ACBC ChoiceTask.")
                                     }));
            // Searching "Screen" returns four rows: this one, ACBCNumScreenedInConcepts,
            // ACBCNumScreeners and ScreenWidth. ScreenWidth matches because LIKE looks at position
            // zero as readily as the middle of a name.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCCurrentScreener",
                                 "Returns the index of the current Screening Task. Needs to be used inside of an ACBC Screener.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the index of the current Screening Task. Needs to be used inside of an ACBC Screener.")
                                     }));
            // Three parameters: ACBCExercise, AttributeNumber and LevelNumber. Searching
            // "MustHave" returns this row, ACBCMustHaveRules and ACBCMustHaveText. The escaped
            // quotation marks in the summary become plain quote characters in the stored string.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCIsMustHave",
                                 "Determines if the attribute and level specified has been declared a \"Must Have.\"",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns true if the AttributeNumber and LevelNumber has been declared a \"Must Have\" for ACBCExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "LevelNumber", "level number in the attribute of the ACBC exercise.")
                                                })
                                     }));
            // Same three parameters as ACBCIsMustHave. Searching "Unacceptable" returns this row,
            // ACBCUnacceptableText and ACBCUnacceptableRules. The summary contains two spaces
            // after the first sentence, and the column stores the string exactly as written.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCIsUnacceptable",
                                 "Determines if the attribute and level specified has been declared a \"Unacceptable.\"  If referencing a Summed Price attribute, specify a price value rather than the level number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns true if the AttributeNumber and LevelNumber has been declared a \"Unacceptable\" for ACBCExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "LevelNumber", "level number in the attribute of the ACBC exercise.")
                                                })
                                     }));
            // Searching "Num" is broad, because LIKE ignores case and position. It returns
            // fourteen rows: the four ACBCNum rows, BooleanToNumber, FormatNumber, IsNumber,
            // NumberToBoolean, NumberToString, NumChecked, PageNumber, RespNum, RoundToNumber and
            // StringToNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCNumCalibrations",
                                 "Returns the total number of Calibration Concepts. Can use this inside of a ACBCCalibration. If used outside of an ACBCCalibration needs to have the ACBCExerciseName passed as a parameter.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the total number of Calibration Concepts. Can use this inside of a ACBCCalibration. If used outside of an ACBCCalibration needs to have the ACBCExerciseName passed as a parameter.")
                                     }));
            // No arguments. The ACBCNum rows are not contiguous in declaration order:
            // ACBCNumScreeners comes after ACBCCalibrationText. GetFunctionNames yields rows in
            // load order, so this entry and ACBCNumScreeners come out separated by five other
            // names.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCNumChoiceTasks",
                                 "Returns the total number of Choice Tasks. Can use this inside of a ACBCChoiceTask. If used outside of an ACBCChoiceTask needs to have the ACBCExerciseName passed as a parameter.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the total number of Choice Tasks. Can use this inside of a ACBCChoiceTask. If used outside of an ACBCChoiceTask needs to have the ACBCExerciseName passed as a parameter.")
                                     }));
            // The only ACBCNum row with a parameter, ACBCExercise. Searching "Concept" returns
            // this row and CBCDesignConceptValue. That is the only other scripting name containing
            // those letters, and it takes two parameters rather than one.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCNumScreenedInConcepts",
                                 "Returns the total number of Product Concepts marked \"a possibility\" by the respondent.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the total number of Product Concepts marked \"a possibility\" by the respondent in ACBCExercise.",
                                            new[] { new DynamicFunctionParameter("ACBCExercise", "name of the ACBC exercise.") })
                                     }));
            // Declared after ACBCNumScreenedInConcepts, so in GetFunctionNames output the MustHave
            // pair follows the ACBCNum group rather than ACBCIsMustHave. Searching "Rules" returns
            // this row and ACBCUnacceptableRules, both without arguments.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCMustHaveRules",
                                 "Displays all previous \"Must Have\" rules.  Must be used within an ACBC Must Have question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Displays all previous \"Must Have\" rules.  Must be used within an ACBC Must Have question.")
                                     }));
            // Searching "Text" returns seven rows: ACBCMustHaveText, ACBCUnacceptableText,
            // ACBCCalibrationText, BYOCondText, CBCDesignLevelText, ErrText and TextExists. This
            // is a typical wide result for a short common word.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCMustHaveText",
                                 "Displays \"Must Have\" question text from \"No Rules Exist\" and \"Rules Exist\" labels.  Must be used within an ACBC Must Have question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Displays \"Must Have\" question text from \"No Rules Exist\" and \"Rules Exist\" labels.  Must be used within an ACBC Must Have question.")
                                     }));
            // Declared before ACBCUnacceptableRules, the reverse of the MustHave pair, where Rules
            // comes first. GetFunctionNames therefore yields Text before Rules for this pair and
            // Rules before Text for the other.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCUnacceptableText",
                                 "Displays \"Unacceptable\" question text from \"No Rules Exist\" and \"Rules Exist\" labels.  Must be used within an ACBC Unacceptable question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Displays \"Unacceptable\" question text from \"No Rules Exist\" and \"Rules Exist\" labels.  Must be used within an ACBC Unacceptable question.")
                                     }));
            // No arguments. Its key differs from ACBCUnacceptableText only in the suffix. FindInfo
            // needs the full key, so "ACBCUnacceptable" on its own returns null even though three
            // rows begin with it.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCUnacceptableRules",
                                 "Displays all previous \"Unacceptable\" rules.  Must be used within an ACBC Unacceptable question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Displays all previous \"Unacceptable\" rules.  Must be used within an ACBC Unacceptable question.")
                                     }));
            // No arguments. FindInfo with "ACBCCalibration" returns null, because no row has that
            // exact name. Every calibration-related key carries a longer name, such as this one or
            // ACBCCurrentCalibration.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCCalibrationText",
                                 "Displays ACBC Calibration question text from the Concept Text settings area.  Must be used within an ACBC Calibration question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Displays ACBC Calibration question text from the Concept Text settings area.  Must be used within an ACBC Calibration question.")
                                     }));
            // The last ACBCNum entry, declared after ACBCCalibrationText. Searching "Screeners"
            // returns only this row. Searching "Screener" also returns ACBCCurrentScreener,
            // because the shorter text is contained in both names.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCNumScreeners",
                                 "Returns the total number of Screening Tasks. Can use this inside of a ACBCScreener. If used outside of an ACBCScreener needs to have the ACBCExerciseName passed as a parameter.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the total number of Screening Tasks. Can use this inside of a ACBCScreener. If used outside of an ACBCScreener needs to have the ACBCExerciseName passed as a parameter.")
                                     }));
            // Searching "Winner" returns exactly ACBCWinnerLabel and ACBCWinnerValue. Both take
            // ACBCExercise and AttributeNumber and differ only in whether a label or a value is
            // described.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCWinnerLabel",
                                 "Returns the level label for the choice tournament winner for the indicated attribute number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the level label for the choice tournament winner for AttributeNumber in ACBCExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACBC exercise to retrieve its level label.")
                                                })
                                     }));
            // The last ACBC-prefixed entry. The next declaration, Answered, begins the run of
            // names that carry no exercise prefix, so a search for "ACBC" never reaches anything
            // declared after this point.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ACBCWinnerValue",
                                 "Returns the level value for the choice tournament winner for the indicated attribute number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the level value for the choice tournament winner for AttributeNumber in ACBCExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "AttributeNumber", "attribute number of the ACBC exercise to retrieve its level value.")
                                                })
                                     }));
            // Takes one argument, QuestionName. Searching "Answer" returns only this row, since no
            // other scripting name contains those letters. FindInfo with lower-case "answered"
            // also finds it through the case-insensitive key.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Answered",
                                 "Determines if the question was answered by the respondent.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Is true if QuestionName was answered by the respondent, false otherwise.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "the question to be checked if answered.") })
                                     }));
            // No arguments, unlike AreAllQuotaCellsClosed below, which takes the quota name.
            // Searching "Quota" returns eight rows: the three Are...Closed rows, IsQuotaCellOpen
            // and the four QuotaCell rows.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AreAllQuotasClosed",
                                 "Determines if all cells have been closed for all quotas.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns true if all cells have been closed for all quotas. This might be useful if you don't want to show a \"survey closed\" message but would like to skip the respondent to a different survey.")
                                     }));
            // Searching "QuotaCell" returns six rows: this one, IsQuotaCellOpen and the four
            // QuotaCell rows. Searching "AreAll" returns this row and AreAllQuotasClosed, which
            // takes no arguments.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AreAllQuotaCellsClosed",
                                 "Determines if all cells have been closed for the specified quota.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Is true if all cells have been closed in QuestionName.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "the name of the quota.") })
                                     }));
            // No arguments. Searching "Closed" returns the three rows AreAllQuotasClosed,
            // AreAllQuotaCellsClosed and AreAnyQuotasClosed. Searching "AreAny" returns only this
            // one.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AreAnyQuotasClosed",
                                 "Determines if all cells have been closed in any quota.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns true if all cells have been closed in any quota.")
                                     }));
            // No arguments. Searching "Position" returns only this row. Many parameters elsewhere
            // are named with Position, but the filter reads only the name column, so none of them
            // add matches.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "BlockPosition",
                                 "Returns the current block number when used with a Randomized Block sequence.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the current block number when used with a Randomized Block sequence.")
                                     }));
            // One argument, Variable. The four conversion functions, BooleanToNumber,
            // NumberToBoolean, NumberToString and StringToNumber, all contain "To". A two-letter
            // search such as "To" also returns ToLower, ToolTip, ToUpper, TotalPages,
            // CBCTotalTasks, DisplayTotal, ErrTotal and RoundToNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "BooleanToNumber",
                                 "Converts a variable of type \"Boolean\" to type \"Number\" for use in Sawtooth Scripting.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Converts Variable of type \"Boolean\" to type \"Number\".",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Variable", "the Boolean Variable to be converted to a Number Variable.")
                                                })
                                     }));
            // Written on one line because its only overload has no parameters. Searching "Brow"
            // returns only this row, and FindInfo with "browser" in lower case finds it too.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Browser",
                                 "Returns information on respondent's browser.",
                                 new[] { new DynamicFunctionOverload("Returns information on respondent's browser.") }));
            // The second overload adds XPos and YPos, so the argument counts are two and four. The
            // second overload's description contains a <br/> tag, which the row keeps exactly as
            // written.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "BYOCondText",
                                 "Within a BYO question, returns the conditional text/graphic element for the specified conditional text number relationship from the conditional relationship table.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Within a BYO question, returns the conditional text/graphic element for the CondTextNumber relationship from the conditional relationship table for the specified ACBCExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "CondTextNumber", "conditional text number relationship from the conditional relationship table.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Within a BYO question, returns the conditional text/graphic element for the CondTextNumber relationship from the conditional relationship table for the specified ACBCExercise.<br/>Conditional element is shown at position XPos YPos on the screen as a hovering graphic.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ACBCExercise", "name of the ACBC exercise."), new DynamicFunctionParameter(
                                                       "CondTextNumber", "conditional text number relationship from the conditional relationship table."),
                                                    new DynamicFunctionParameter("XPos", "horizontal position for the hovering graphic."),
                                                    new DynamicFunctionParameter("YPos", "vertical position for the hovering graphic.")
                                                })
                                     }));
            // No arguments. Searching "CAPI" returns this row and IsCAPI. FindInfo with
            // "capideviceid" matches through case-insensitive comparison, even though the key
            // mixes capitals and lower-case letters.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CAPIDeviceID",
                                 "Returns the CAPI Device ID of the current respondent",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the CAPI Device ID of the current respondent.  Is blank/empty for non CAPI respondents.")
                                     }));
            // Takes CBCQuestionName and AttributeRowPosition. Searching "CBC" returns twenty-eight
            // rows: the ten CBC-prefixed rows plus all eighteen ACBC rows, because "ACBC" contains
            // "CBC".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCAttributeLabel",
                                 "Returns the attribute label for the given attribute row position. Useful if the attribute position is randomized in the design.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the attribute label for the given AttributeRowPosition for the given CBCQuestionName.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "CBCQuestionName", "name of the CBC question to retrieve the design and items."), new DynamicFunctionParameter(
                                                       "AttributeRowPosition", "position number of the attribute row.")
                                                })
                                     }));
            // Three parameters, and the first is named ExerciseName_CBCQuestionName rather than
            // CBCQuestionName. Only the function name is searchable, so the underscore in that
            // parameter name plays no part in any LIKE filter. Searching "CBCAttribute" returns
            // this row and CBCAttributeLabel.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCAttributeValue",
                                 "Returns the attribute value for the given attribute row position and level position. Useful if the attribute position is randomized in the design.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the attribute value for the given attribute row position and level position. Useful if the attribute position is randomized in the design.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ExerciseName_CBCQuestionName", "name of the CBC question."), new DynamicFunctionParameter(
                                                       "AttributePosition", "position number of the attribute"), new DynamicFunctionParameter(
                                                       "LevelTextPosition", "position of the level text.")
                                                })
                                     }));
            // One parameter, ExerciseName_CBCQuestionName. Searching "Width" returns this row and
            // ScreenWidth. FindInfo with "cbccolumnwidthcss" finds it despite the upper-case
            // suffix in the key.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCColumnWidthCSS",
                                 "Returns the width of a CBC's columns.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the width of a CBC's columns.",
                                            new[] { new DynamicFunctionParameter("ExerciseName_CBCQuestionName", "name of the CBC question.") })
                                     }));
            // Takes ExerciseName_CBCQuestionName, while CBCTotalTasks, declared next, takes no
            // arguments. The two keys share only "CBC" and "Task", so each needs its own exact
            // token for FindInfo.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCCurrentTask",
                                 "Returns the current task number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the current task number.",
                                            new[] { new DynamicFunctionParameter("ExerciseName_CBCQuestionName", "name of the CBC question.") })
                                     }));
            // One-line declaration with no parameters. Searching "Total" returns CBCTotalTasks,
            // DisplayTotal, ErrTotal and TotalPages, four rows spread across different parts of
            // the declaration order.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCTotalTasks",
                                 "Returns the total number of tasks.",
                                 new[] { new DynamicFunctionOverload("Returns the total number of tasks.") }));
            // Takes CBCQuestionName and ConceptPositionNumber. Searching "CBCDesign" returns this
            // row, CBCDesignLevelText and CBCDesignLevelValue. Only this one of the three takes
            // two parameters; the others take three.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCDesignConceptValue",
                                 "Returns the actual concept number from the design that is being displayed to the screen in ConceptPosition#. Position numbers will only differ if concept sorting is in place. This function is used when researchers want to customize the format of their CBC questions.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the actual concept number from the design that is being displayed to the screen in ConceptPositionNumber. Position numbers will only differ if concept sorting is in place.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "CBCQuestionName", "name of the CBC question to retrieve the design and items."), new DynamicFunctionParameter(
                                                       "ConceptPositionNumber", "position number of the concept in the CBC question.")
                                                })
                                     }));
            // Three parameters: CBCQuestionName, ConceptPositionNumber and LevelTextPosition. Its
            // summary is longer than most. The string column is created without a MaxLength, so
            // the full text is stored.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCDesignLevelText",
                                 "Returns the level text for the specified CBC question in the specified concept position and level position within the task. This function is used when researchers want to customize the format of their CBC questions.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the level text for CBCQuestionName in the specified ConceptPositionNumber and level position within the task.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "CBCQuestionName", "name of the CBC question to retrieve the design and items."), new DynamicFunctionParameter(
                                                       "ConceptPositionNumber", "position number of the concept in the CBC question."), new DynamicFunctionParameter(
                                                       "LevelTextPosition", "level position within CBC task.")
                                                })
                                     }));
            // The third parameter is LevelValuePosition, where CBCDesignLevelText uses
            // LevelTextPosition. Each row keeps its own parameter names, so the two tooltips
            // differ in that last name as well as in the summary.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCDesignLevelValue",
                                 "Returns the level value for the specified CBC question in the specified concept position and level position within the task.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the level value for CBCQuestionName in the specified ConceptPositionNumber and LevelTextPosition within the task.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("CBCQuestionName", "name of the CBC question."), new DynamicFunctionParameter(
                                                       "ConceptPositionNumber", "position of the concept"), new DynamicFunctionParameter(
                                                       "LevelValuePosition", "position of the level value.")
                                                })
                                     }));
            // No arguments. FindInfo with "None" returns null, because the key is CBCNone and Find
            // does no substring matching. Searching "None" with FindAllRowsWithAll does return
            // this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCNone",
                                 "Returns the \"None\" text for the CBC question (traditional \"None\" option only) and is only used in Shelf Facing Display CBC questions.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the \"None\" text for the CBC question (traditional \"None\" option only) and is only used in Shelf Facing Display CBC questions.")
                                     }));
            // Searching "Version" returns CBCVersion, CVAVersion and MaxDiffVersion. CBCVersion
            // and MaxDiffVersion carry identical summary and overload text. Their rows differ only
            // in the key, which is enough because the key alone must be unique.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CBCVersion",
                                 "Returns the design version number and question name. This function is useful when creating paper-and-pencil interviews.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the design version number and question name. This function is useful when creating paper-and-pencil interviews.")
                                     }));
            // Takes QuestionName and Value. Searching "Select" returns CheckSelect and
            // RadioSelect, the two free-format input helpers, both with two parameters.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CheckSelect",
                                 "Returns HTML for a checkbox, for use within Free Format questions.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns HTML for a checkbox with QuestionName and a numeric Value associated with the item in the checkbox, for use within Free Format questions.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "the text to give the question."), new DynamicFunctionParameter(
                                                       "Value", "the numeric value to assign to this check box.")
                                                })
                                     }));
            // Declared after CheckSelect although it sorts before it alphabetically.
            // GetFunctionNames keeps the declaration order, so Ceiling follows CheckSelect in its
            // output. One parameter, Num.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Ceiling",
                                 "Rounds up to the closet integer.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Rounds Num up to the closet integer.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to round up. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // No arguments. Searching "CVA" returns only this row. A search for "CBC" does not
            // reach it, since "CVAVersion" contains no "CBC".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "CVAVersion",
                                 "Returns the design version number and question name. Only available within a CVA task.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the design version number and question name. Only available within a CVA task.")
                                     }));
            // No arguments. FindInfo's token parameter is typed object and passed straight to
            // Rows.Find, so a string such as "debug" is compared against the string key and
            // returns this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Debug",
                                 "Returns debug information for assistance with testing the questionnaire.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns debug information for assistance with testing the questionnaire.")
                                     }));
            // Three parameters: ListName, SeparatorText and FinalSeparatorText. Searching
            // "ListLabel" returns four rows: DisplayListLabels, FormatListLabels, ListLabel and
            // ListLabelsArray.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "DisplayListLabels",
                                 "Returns a string with every list member separated by a specified text with a specified final separator text prior to the last list item.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a string with every list member in ListName separated by SeparatorText with FinalSeparatorText prior to the last list item",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "the name of the predefined or constructed list."), new DynamicFunctionParameter(
                                                       "SeparatorText", "the text used to separate each list member."), new DynamicFunctionParameter(
                                                       "FinalSeparatorText", "the text to be inserted prior to the last list member.")
                                                })
                                     }));
            // Three parameters: FirstQuestionName, LastQuestionName and Width. Searching "Display"
            // returns this row and DisplayListLabels, the only two names containing that word.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "DisplayTotal",
                                 "Returns a grayed out box displaying the total of all questions beginning with a specified question and ending with a specified question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a grayed out box displaying the total of all questions beginning with FirstQuestionName and ending with LastQuestionName. Width refers to the width of the box that displays the result",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "FirstQuestionName", "the question name to begin summation."), new DynamicFunctionParameter(
                                                       "LastQuestionName", "the question name to end summation."),
                                                    new DynamicFunctionParameter("Width", "the width of the box displaying the result.")
                                                })
                                     }));
            // One parameter, Text. FindInfo with "ENCODEFORURL" still finds the row, because the
            // key comparison ignores case. Searching "Url" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "EncodeForUrl",
                                 "Converts characters that are not valid for use in URLs to URL-supported strings.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Converts characters in Text that are not valid for use in URLs to URL-supported characters.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Text", "the string to encode non-URL compatible characters.")
                                                })
                                     }));
            // Searching "Err" returns seven rows: ErrCurSum, ErrField, ErrMax, ErrMin, ErrQname,
            // ErrText and ErrTotal. All seven Err entries declare one overload with no parameters.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ErrCurSum",
                                 "Returns the current sum of the constant sum question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the current sum of the constant sum question.")
                                     }));
            // One-line form with no parameters. Searching "Field" returns only this row in the
            // scripting table. FieldName is a key only in the Perl-only table, so it appears only
            // when that table is selected.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ErrField",
                                 "Returns the question number on the page.",
                                 new[] { new DynamicFunctionOverload("Returns the question number on the page.") }));
            // No arguments. Searching "Max" returns ErrMax, ACACalMax and all ten MaxDiff rows,
            // because LIKE ignores case and matches anywhere in the name.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ErrMax",
                                 "Returns the maximum value allowed for the question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload("Returns the maximum value allowed for the question.")
                                     }));
            // No arguments. FindInfo with "errmin", "ERRMIN" or "ErrMin" returns this same row.
            // Under the case-insensitive key these spellings are one value.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ErrMin",
                                 "Returns the minimum value allowed for the question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload("Returns the minimum value allowed for the question.")
                                     }));
            // One-line declaration. Searching "Qname" returns only ErrQname. QuestionName is its
            // own row, and its letters never form "Qname" contiguously, so it is not returned.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ErrQname",
                                 "Returns the question name.",
                                 new[] { new DynamicFunctionOverload("Returns the question name.") }));
            // No arguments. The summary describes a per-question message. The row stores only the
            // name, this text and the computed member and parameter cells; nothing in it is
            // evaluated.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ErrText",
                                 "Returns the question-specific error message that is optionally specified at the question level.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the question-specific error message that is optionally specified at the question level.")
                                     }));
            // No arguments; the last of the Err rows, followed by Exp. Because all seven Err rows
            // take no arguments, their parameter cells are built from overloads that have no
            // parameter array.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ErrTotal",
                                 "Returns the base total amount that the responses to the constant sum question should be added.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the base total amount that the responses to the constant sum question should be added.")
                                     }));
            // Descriptions may contain inline HTML such as <em>, <strong> and <br/>. These strings
            // are stored exactly as written, so the tags reach whatever displays the text.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Exp",
                                 "Returns <em>e (2.71828183) raised to the specified power.</em>.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns <em>e (2.71828183)^Num</em>.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number that specifies a power. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // One parameter, Num, with the same long numeric-expression description used by
            // Ceiling, Abs and others. Each declaration passes its own copy of that text, so
            // changing it in one place does not change the others.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Floor",
                                 "Rounds down to the closest integer.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Rounds Num down to the closest integer.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to round down. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // Three parameters: ListName, BeforeText and AfterText. Searching "Format" returns
            // this row and FormatNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "FormatListLabels",
                                 "Returns a string with all list members joined together with a specified text before each item and a specified text after each item.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a string with all ListName members joined together with BeforeText before each item and AfterText after each item.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "the name of the predefined or constructed list."), new DynamicFunctionParameter(
                                                       "BeforeText", "the text to be inserted before each item"), new DynamicFunctionParameter(
                                                       "AfterText", "the text to be inserted after each item.")
                                                })
                                     }));
            // Four parameters in one overload: Num, ThousandSep, DecimalSep and Decimals. The Num
            // and Decimals descriptions contain <br/> tags, which are stored and passed on exactly
            // as written.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "FormatNumber",
                                 "Formats a number with commas and decimal places.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Formats Num with ThousandSep and DecimalSep and Decimals.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to format. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value."), new DynamicFunctionParameter(
                                                       "ThousandSep", "the string to use as a separator enclosed in double-quotes."), new DynamicFunctionParameter(
                                                       "DecimalSep", "the string to use as a separator enclosed in double-quotes."), new DynamicFunctionParameter(
                                                       "Decimals", "number of decimal places in the return value. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // GetValue and Value share the same summary, the same overload text and the same
            // FieldName parameter. They are separate rows because their keys differ, and searching
            // "Value" returns both, along with every other name containing that word.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "GetValue",
                                 "Returns a value from a data record for the given variable name.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the value from the current data record for FieldName.",
                                            new[] { new DynamicFunctionParameter("FieldName", "the name of the field whose value will be returned.") })
                                     }));
            // No arguments. Searching "Path" returns only this row, and FindInfo with
            // "graphicspath" finds it regardless of case.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "GraphicsPath",
                                 "Returns the system graphics path.",
                                 new[] { new DynamicFunctionOverload("Returns the system graphics path.") }));
            // No arguments. Searching "IP" ignores case and matches anywhere, so it returns
            // IPAddress, JavaScript and ToolTip, since "JavaScript" and "ToolTip" both contain
            // "ip".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "IPAddress",
                                 "Returns respondent's IP Address.",
                                 new[] { new DynamicFunctionOverload("Returns respondent's IP Address.") }));
            // Declared between IPAddress and IsCAPI, outside alphabetical order, so
            // GetFunctionNames yields it at that point. No arguments. Searching "Width" pairs it
            // with CBCColumnWidthCSS.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ScreenWidth",
                                 "Returns respondent's screen width.",
                                 new[] { new DynamicFunctionOverload("Returns respondent's screen width.") }));
            // No arguments. Searching "Is" is broad: it returns IsCAPI, IsNumber, IsQuotaCellOpen
            // and the two ACBCIs rows. It also returns every name containing "List" or "Display",
            // because those words contain "is".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "IsCAPI",
                                 "Returns true if this respondent is collected by CAPI",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns true if this respondent is collected by CAPI and not over the web.")
                                     }));
            // One parameter, String. Searching "Number" returns eight rows: this one,
            // BooleanToNumber, FormatNumber, NumberToBoolean, NumberToString, PageNumber,
            // RoundToNumber and StringToNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "IsNumber",
                                 "Determines if a specified string contains all digits.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Is true if the entire string is all digits, false otherwise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "String", "the string to be tested. Can be any question name that contains a string value<br/>or any string expression (including functions and concatenation operators)<br/>that returns a string value.")
                                                })
                                     }));
            // Two parameters, QuestionName and Value. Searching "Open" returns only this row; the
            // three Closed rows are reached with "Closed" instead.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "IsQuotaCellOpen",
                                 "Determines if the specified quota cell is open.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Is true if QuestionName with Value is open, false otherwise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "the name of the quota."), new DynamicFunctionParameter(
                                                       "Value", "the value in the quota to check for openings.")
                                                })
                                     }));
            // No arguments. Searching "Script" returns only this row in the scripting table.
            // FindInfo with "javascript" in lower case also finds it.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "JavaScript",
                                 "Returns true if the current respondent has JavaScript-enabled, false otherwise.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns true if the current respondent has JavaScript-enabled, false otherwise.")
                                     }));
            // A short key that is also a substring of many names. Searching "Label" returns this
            // row plus ACBCBYOLabel, CBCAttributeLabel, ListLabel, LoopLabel and every other name
            // containing it. FindInfo with "Label" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Label",
                                 "Returns the label that is associated with the answer to a single select response type question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the label that is associated with the answer to QuestionName.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "single select response type question.") })
                                     }));
            // One parameter, String. Searching "Length" returns this row and ListLength. FindInfo
            // with "Length" returns only this one, since it compares the whole key.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Length",
                                 "Returns the number of characters contained in a specified string.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the number of characters contained in String.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "String", "the string to retrieve its length. Can be any question name that contains a string value<br/>or any string expression (including functions and concatenation operators)<br/>that returns a string value.")
                                                })
                                     }));
            // One parameter, URL. Searching "Button" returns only this row. Searching "Link" also
            // returns only this row in the scripting table.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "LinkButton",
                                 "Returns an HTML \"submit\" button (this helps in linking surveys).",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns an HTML \"submit\" button to go to URL (this helps in linking surveys).",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("URL", "the URL to submit the current page when clicked.")
                                                })
                                     }));
            // Two parameters, ListName and ParentMember. Searching "Parent" returns only this row
            // when the scripting table is selected. ParentListName exists only in the list table,
            // so it appears only when the List value is passed.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListHasParentMember",
                                 "Determines if the specified parent member exists in the specified list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Is true if ParentMember exists in ListName",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the constructed list to be checked."), new DynamicFunctionParameter(
                                                       "ParentMember", "the member number to check in ListName. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // Two parameters, ListName and Index. Searching "List" returns every List-prefixed row
            // and also DisplayListLabels and FormatListLabels, whose names contain the text in the
            // middle.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListLabel",
                                 "Returns the label of a specified member in a list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the label of Index in ListName",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list."), new DynamicFunctionParameter(
                                                       "Index", "member position in ListName.")
                                                })
                                     }));
            // One parameter, ListName. Searching "Array" returns this row and ListValuesArray, the
            // only two names ending in Array.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListLabelsArray",
                                 "Returns a comma-separated list of member labels enclosed in quotes",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a comma-separated list of member labels enclosed in quotes from ListName.",
                                            new[] { new DynamicFunctionParameter("ListName", "name of the predefined or constructed list.") })
                                     }));
            // One parameter, ListName. ListLabel and ListValue add an Index, so the three List
            // accessors take one or two arguments depending on whether a single member is
            // addressed.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListLength",
                                 "Returns the number of members in the list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the number of members in ListName.",
                                            new[] { new DynamicFunctionParameter("ListName", "name of the predefined or constructed list.") })
                                     }));
            // Two parameters, ListName and Index. Searching "ListValue" returns this row and
            // ListValuesArray.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListValue",
                                 "Returns the value of a specified member in a list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the value of Index in ListName",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list."), new DynamicFunctionParameter(
                                                       "Index", "member position in ListName.")
                                                })
                                     }));
            // One parameter, ListName. Declared after ListValue, so GetFunctionNames keeps each
            // Array variant directly after its single-member form, as it does for ListLabelsArray.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListValuesArray",
                                 "Returns a comma-separated list of member values enclosed in quotes",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a comma-separated list of member values enclosed in quotes from ListName.",
                                            new[] { new DynamicFunctionParameter("ListName", "name of the predefined or constructed list.") })
                                     }));
            // One parameter, Num. The summary's <strong> tags are stored as written. FindInfo with
            // "LN" returns this row, since the key comparison ignores case.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Ln",
                                 "Returns the natural (base <strong>e</strong>) logarithm of a number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the natural (base <strong>e</strong>) logarithm of Num.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number whose logarithm is to be found. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // The digits are part of the key. Searching "Log" returns this row and WriteLog,
            // because "WriteLog" ends in those letters.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Log10",
                                 "Returns the log base 10 of a number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the base 10 logarithm of Num.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number whose logarithm is to be found. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // The first overload takes no parameters and applies to the current loop. The second
            // takes LoopName, so the same function name covers both the implicit and the explicit
            // form. LoopLabel and LoopValue below follow the same pattern.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "LoopIteration",
                                 "Returns the current iteration count for the list item of a loop.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the current iteration count for the list item for the current loop."),
                                         new DynamicFunctionOverload(
                                            "Returns the current iteration count for the list item for LoopName.",
                                            new[] { new DynamicFunctionParameter("LoopName", "name of the loop.") })
                                     }));
            // Searching "Loop" with the scripting table returns LoopIteration, LoopLabel and
            // LoopValue. The LoopList rows live in the list table and are not returned here.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "LoopLabel",
                                 "Returns the label for the list item for a loop.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the label for the list item for the current loop."),
                                         new DynamicFunctionOverload(
                                            "Returns the label for the list item for LoopName.",
                                            new[] { new DynamicFunctionParameter("LoopName", "name of the loop.") })
                                     }));
            // Zero- and one-argument overloads, like LoopLabel. FindInfo with "loopvalue" finds
            // the row. Searching "Value" returns this row among many others.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "LoopValue",
                                 "Returns the value for the list item for a loop.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the value for the list item for the current loop."),
                                         new DynamicFunctionOverload(
                                            "Returns the value for the list item for LoopName.",
                                            new[] { new DynamicFunctionParameter("LoopName", "name of the loop.") })
                                     }));
            // No arguments. Searching "MaxDiff" returns all ten MaxDiff rows, which run
            // consecutively in declaration order, from MaxDiffCurrentSet to MaxDiffVersion.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffCurrentSet",
                                 "Returns the current set number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the current set number.")
                                     }));
            // Two parameters: MaxDiffQuestionName and PositionNumber. Searching "Design" returns
            // this row, MaxDiffDesignValue and the three CBCDesign rows.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffDesignLabel",
                                 "Returns the item text for the specified MaxDiff question for the specified position number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the item text for MaxDiffQuestionName for the specified PositionNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffQuestionName", "name of the MaxDiff question to retrieve the design and items."),
                                                    new DynamicFunctionParameter("PositionNumber", "the position number in the MaxDiff Set.")
                                                })
                                     }));
            // Same two parameters and descriptions as MaxDiffDesignLabel. The rows differ only in
            // key, summary and overload text, so FindInfo must be given the exact suffix to tell
            // them apart.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffDesignValue",
                                 "Returns the item value for the specified MaxDiff question for the specified position number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the item value for MaxDiffQuestionName for the specified PositionNumber.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffQuestionName", "name of the MaxDiff question to retrieve the design and items."),
                                                    new DynamicFunctionParameter("PositionNumber", "the position number in the MaxDiff Set.")
                                                })
                                     }));
            // Two parameters, MaxDiffExercise and Rank. Searching "Rank" returns this row and
            // MaxDiffRankAttValue.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffRankAttLabel",
                                 "Returns the list item label for the item with the rank specified. So a rank of 1 would return the list item label with the highest MaxDiff Logit score.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the list item label for the item with the Rank specified in the MaxDiffExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffExercise", "name of the MaxDiff exercise to compute the logit scores."), new DynamicFunctionParameter(
                                                       "Rank", "the item label with the Rank to return.")
                                                })
                                     }));
            // Same two parameters as MaxDiffRankAttLabel. Searching "RankAtt" returns exactly
            // these two rows.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffRankAttValue",
                                 "Returns the list item value for the item with the rank specified. So a rank of 1 would return the list item value with the highest MaxDiff Logit score.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the list item value for the item with the Rank specified in the MaxDiffExercise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffExercise", "name of the MaxDiff exercise to compute the logit scores."), new DynamicFunctionParameter(
                                                       "Rank", "the item value with the Rank to return.")
                                                })
                                     }));
            // One parameter, MaxDiffExercise. The key mixes capitals and lower case, and FindInfo
            // with "maxdiffrlh" still returns this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffRLH",
                                 "Returns the Fit statistic (RLH) of the current respondent based on the logit scores.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the Fit statistic (RLH) for the MaxDiffExercise scores.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffExercise", "name of the MaxDiff exercise to compute the Fit statistic (RLH).")
                                                })
                                     }));
            // One parameter. The descriptions contain the superscript-two character. The string
            // column stores it as an ordinary character, so it reaches the display unchanged.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffRSQ",
                                 "Returns the Percent Certainty (R²) of the current respondent based on the logit scores.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the Percent Certainty (R²) for the MaxDiffExercise logit scores.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffExercise", "name of the MaxDiff exercise to compute the Percent Certainty (R²).")
                                                })
                                     }));
            // Two parameters: MaxDiffExercise and ItemIndex. Searching "Score" returns only this
            // row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffScore",
                                 "Returns the MaxDiff Logit score for the item index of the list associated with exercise.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the MaxDiff Logit score for the ItemIndex of the list associated with MaxDiffExercise",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffExercise", "name of the MaxDiff exercise to compute the logit scores."), new DynamicFunctionParameter(
                                                       "ItemIndex", "the index of the item in the MaxDiff exercise list.")
                                                })
                                     }));
            // No arguments. Searching "Sets" returns only this row. Searching "Set" also returns
            // MaxDiffCurrentSet, ProgressBarSet, SetValue and SurveySettingsJSON.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffTotalSets",
                                 "Returns the total number of sets.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload("Returns the total number of sets.")
                                     }));
            // No arguments. Its summary is identical to CBCVersion's. Only the key has to be
            // unique, so identical text in two rows is accepted.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "MaxDiffVersion",
                                 "Returns the design version number and question name. This function is useful when creating paper-and-pencil interviews.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the design version number and question name. This function is useful when creating paper-and-pencil interviews.")
                                     }));
            // Three parameters: String, BeginPosition and Length. "Mid" is not a substring of any
            // other scripting name, so a search and an exact lookup return the same single row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Mid",
                                 "Extracts a substring of a specified string.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Extracts a substring from String starting at BeginPosition and has Length.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "String", "the string to be used to extract a substring. Can be any question name that contains a string value<br/>or any string expression (including functions and concatenation operators)<br/>that returns a string value."), new DynamicFunctionParameter(
                                                       "BeginPosition", "the starting character position of the substring."), new DynamicFunctionParameter(
                                                       "Length", "the number of characters in the substring.")
                                                })
                                     }));
            // One parameter, Variable. Searching "Boolean" returns this row and BooleanToNumber,
            // the two conversions involving that type.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "NumberToBoolean",
                                 "Converts a variable of type \"Number\" to type \"Boolean\" for use in Sawtooth Scripting.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Converts Variable of type \"Number\" to type \"Boolean\".",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Variable", "the Number Variable to be converted to a Boolean Variable.")
                                                })
                                     }));
            // One parameter, Variable. Searching "String" returns this row and StringToNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "NumberToString",
                                 "Converts a variable of type \"Number\" to type \"String\" for use in Sawtooth Scripting.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Converts Variable of type \"Number\" to type \"String\".",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Variable", "the Number Variable to be converted to a String Variable.")
                                                })
                                     }));
            // One parameter, QuestionName. Searching "Checked" returns only this row. "Check" also
            // returns CheckSelect.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "NumChecked",
                                 "Returns the number of response options checked in a specified question.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the number response options checked in QuestionName",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "a select, grid, or freeformat checkbox question.")
                                                })
                                     }));
            // No arguments. Searching "System" returns OperatingSystem and SystemTime.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "OperatingSystem",
                                 "Returns information on the current respondent's operating system.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns information on the current respondent's operating system.")
                                     }));
            // One-line, no arguments. Searching "Page" returns PageNumber, PageTime and
            // TotalPages. In the Perl-only table the similar key is PageNum, a separate entry.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "PageNumber",
                                 "Returns current page number.",
                                 new[] { new DynamicFunctionOverload("Returns current page number.") }));
            // PageTime has two overloads: one page number, or a StartPage and EndPage range that
            // is counted inclusively.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "PageTime",
                                 "Returns the time (in seconds) between StartPage and EndPage (integer values).  EndPage is optional.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the respondent's time on PageNum in seconds.",
                                            new[] { new DynamicFunctionParameter("PageNum", "the page number") }), new DynamicFunctionOverload(
                                            "Returns the total respondent's time spent (in seconds) on pages between StartPage and EndPage inclusively",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("StartPage", "the beginning page number"), new DynamicFunctionParameter(
                                                       "EndPage", "the last page number")
                                                })
                                     }));
            // Four parameters. One parameter is named "File.htm". The dot is part of the name
            // string and is stored as written, and it plays no part in searching, which reads only
            // the function name.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "PopUp",
                                 "Returns the HTML for a JavaScript pop-up.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the HTML for a JavaScript pop-up.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "LinkText", "the text displayed on the web page."), new DynamicFunctionParameter(
                                                       "File.htm", "the HTML file that contains the text to be shown in the popup."), new DynamicFunctionParameter(
                                                       "Width", "the number of pixels for pop up window's width"), new DynamicFunctionParameter(
                                                       "Height", "the number of pixels for the popup window's height")
                                                })
                                     }));
            // Two parameters, Num1 and Num2, each with the long numeric-expression description.
            // Searching "Power" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Power",
                                 "Returns a specified number raised to the specified power.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns Num1^Num2.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num1", "the number to be raised to a power. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value."), new DynamicFunctionParameter(
                                                       "Num2", "the number that specifies a power. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // No arguments. Searching "ProgressBar" returns ProgressBar, ProgressBarOff and
            // ProgressBarSet. FindInfo with "ProgressBar" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ProgressBar",
                                 "Returns the progress bar to the screen.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the progress bar to the screen. Typically placed in the Global Header or Global Footer.")
                                     }));
            // No arguments. Searching "Off" returns only this row, since no other scripting name
            // contains those letters.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ProgressBarOff",
                                 "Turns off the progress bar on the page where it is placed.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Turns off the progress bar on the page where it is placed.")
                                     }));
            // One parameter, Value. It is the only ProgressBar entry that takes an argument.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ProgressBarSet",
                                 "Sets the progress bar to a specified value.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Sets the progress bar to Value.",
                                            new[] { new DynamicFunctionParameter("Value", "the number to be set to the progress bar.") })
                                     }));
            // Four parameters, whose names are lower case with underscores. They are stored as
            // written. Only the function name is searched or used as the key.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "PureTextBuyerAPI",
                                 "Perform response validation using the PureText Buyer API.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Perform response validation using the PureText Buyer API.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "question_id", "the question ID, usually the question name."), new DynamicFunctionParameter(
                                                       "text", "the text to be validated."), new DynamicFunctionParameter(
                                                       "transaction_id", "the transaction ID provided by PureSpectrum."), new DynamicFunctionParameter(
                                                       "access_token", "the secret access token provided by PureSpectrum.")
                                                })
                                     }));
            // Declared before QuestionName, so GetFunctionNames yields it among the Q names rather
            // than with the S names. One parameter, questName.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SurveySettingsJSON",
                                 "Returns the survey settings as a JSON string.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the survey settings as a JSON string.",
                                            new[] { new DynamicFunctionParameter("questName", "the name of the question.") })
                                     }));
            // One-line, no arguments. QuestionName is also a parameter name in many declarations.
            // Parameters are not keys, so FindInfo with "QuestionName" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "QuestionName",
                                 "Returns the name of the current question.",
                                 new[] { new DynamicFunctionOverload("Returns the name of the current question.") }));
            // Two parameters, QuestionName and Value, the same pair as QuotaCellLimit and
            // QuotaCellRemaining.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "QuotaCellCompletes",
                                 "Returns number of completes in the quota cell.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns number of completes in QuestionName.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "the quota to be checked."), new DynamicFunctionParameter(
                                                       "Value", "the value in the quota cell to check.")
                                                })
                                     }));
            // Two parameters, QuestionName and Value. Searching "Limit" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "QuotaCellLimit",
                                 "Returns the quota cell limit.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the limit for QuestionName.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "the quota to be checked."), new DynamicFunctionParameter(
                                                       "Value", "the value in the quota cell to check.")
                                                })
                                     }));
            // The only QuotaCell row with a single parameter, QuestionName. The other three also
            // take Value.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "QuotaCellName",
                                 "Returns the quota cell name to which the respondent has been assigned; returns empty string (nothing) if unassigned.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the quota cell name to which the respondent has been assigned in QuestionName; returns empty string (nothing) if unassigned.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "the quota to be checked.") })
                                     }));
            // Two parameters. Searching "Remaining" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "QuotaCellRemaining",
                                 "Returns the number of completes left to fill the quota cell. Returns 0 if quota cell is full.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the number of completes left to fill the QuestionName. Returns 0 if quota cell is full.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "the quota to be checked."), new DynamicFunctionParameter(
                                                       "Value", "the value in the quota cell to check.")
                                                })
                                     }));
            // Two parameters, QuestionName and Value. Searching "Radio" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RadioSelect",
                                 "Returns HTML for a radio button, for use within Free Format questions.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns HTML for a radio button with QuestionName and a numeric or text Value associated with the item in the radio button, for use within Free Format questions.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "the text to give the question."), new DynamicFunctionParameter(
                                                       "Value", "the numeric or text value to assign to this radio button.")
                                                })
                                     }));
            // The two RandNum overloads document different results: the one-argument form returns
            // a decimal between 0 and 1, and the three-argument form returns an integer from Min,
            // inclusive, to Max, exclusive.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RandNum",
                                 "Returns a random number using a specified seed and optional range.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a uniform random decimal value between 0 and 1 with Seed as the seed value.",
                                            new[] { new DynamicFunctionParameter("Seed", "the number used to calculate a starting value for the random number sequence.") }),
                                         new DynamicFunctionOverload(
                                            "Returns a random integer value from Min to Max with Seed as the seed value.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Seed", "the number used to calculate a starting value for the random number sequence."), new DynamicFunctionParameter(
                                                       "Min", "the inclusive lower bound of the random number returned."),
                                                    new DynamicFunctionParameter("Max", "the exclusive upper bound of the random number returned.")
                                                })
                                     }));
            // No arguments. Searching "Remove" with the scripting table returns only this row. The
            // list table's Remove key is separate and appears only when List is selected.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RemovePrevious",
                                 "Removes the Previous button from the page where it is placed.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Removes the Previous button from the page where it is placed.")
                                     }));
            // No arguments. RespNum is also a key in the Perl-only table, with different text.
            // FindInfo returns the row from whichever table its enum argument selects.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RespNum",
                                 "Returns the internal respondent number, a unique number that identifies the respondent.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the internal respondent number, a unique number that identifies the respondent.")
                                     }));
            // Two overloads with one and two arguments. Searching "Round" returns this row and
            // RoundToNumber. FindInfo with "Round" returns only this one.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Round",
                                 "Rounds parameter to nearest integer or number of decimals.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Rounds Num to the nearest integer.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to be rounded. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Rounds Num to the number of Decimals.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to be rounded. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value."), new DynamicFunctionParameter(
                                                       "Decimals", "number of decimal places in the return value. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // Two overloads with two and three arguments: Num and Integer, then Decimals added.
            // Searching "ToNumber" returns this row, BooleanToNumber and StringToNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RoundToNumber",
                                 "Rounds a number to the nearest specified number and number of decimals.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Rounds Num to the nearest Integer",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to be rounded. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value."), new DynamicFunctionParameter(
                                                       "Integer", "the number to round to nearest. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Rounds Num to the nearest Integer and number of Decimals",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to be rounded. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value."), new DynamicFunctionParameter(
                                                       "Integer", "the number to round to nearest. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value."), new DynamicFunctionParameter(
                                                       "Decimals", "number of decimal places in the return value. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // Two parameters, FieldName and Value. SetValue is also a key in the Perl-only table,
            // with different text and the same two parameter names.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SetValue",
                                 "Stores to the data record the value for the given variable name.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Stores to the data record the Value for FieldName. <em>Warning: will overwrite existing data in the target FieldName</em>",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "FieldName", "the name of the field whose value will be returned."), new DynamicFunctionParameter(
                                                       "Value", "the data to be stored.")
                                                })
                                     }));
            // One parameter, QuestionName. Searching "Shown" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Shown",
                                 "Determines if the question has been seen by the respondent.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Is true if QuestionName has been seen by the respondent, or false if QuestionName was not seen by the respondent.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "the question to be checked if shown.") })
                                     }));
            // One parameter, Num. Searching "Sqrt" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Sqrt",
                                 "Returns the square root of a number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the square root of Num.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Num", "the number to be square rooted. Can be any QuestionName that contains a numeric value<br/>or any numeric expression (including functions and mathematical operators)<br/>that returns a numeric value.")
                                                })
                                     }));
            // One parameter, Variable. It is the reverse of NumberToString, and the two share the
            // word "String" but not the key.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "StringToNumber",
                                 "Converts a variable of type \"String\" to type \"Number\" for use in Sawtooth Scripting.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Converts Variable of type \"String\" to type \"Number\".",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Variable", "the String Variable to be converted to a Number Variable.")
                                                })
                                     }));
            // One-line, no arguments. Searching "Study" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "StudyName",
                                 "Returns the name of a study.",
                                 new[] { new DynamicFunctionOverload("Returns the name of a study.") }));
            // In the SysRand range overload, both Min and Max are documented as inclusive.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SysRand",
                                 "Returns a random number seeded by the system clock (different seed every time instruction is encountered) within an optionally specified range.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a random number seeded by the system clock (different seed every time instruction is encountered)."),
                                         new DynamicFunctionOverload(
                                            "Returns a random number between Min and Max seeded by the system clock (different seed every time instruction is encountered).",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("Min", "the inclusive lower bound of the random number returned."),
                                                    new DynamicFunctionParameter("Max", "the inclusive upper bound of the random number returned.")
                                                })
                                     }));
            // No arguments. Searching "Time" returns this row and PageTime.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SystemTime",
                                 "Returns a number representing the current time (number of non-leap seconds since January 1, 1970).",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a number representing the current time (number of non-leap seconds since January 1, 1970).")
                                     }));
            // Two parameters, QuestionName and TextToLookFor. Searching "Exists" returns only this
            // row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "TextExists",
                                 "Determines if a specified substring exists in a specified string.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Is true if \"TextToLookFor\" is in the answer of \"QuestionName\", false otherwise.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "the string to be searched. Can be any question name that contains a string value<br/>or any string expression (including functions and concatenation operators)<br/>that returns a string value."), new DynamicFunctionParameter(
                                                       "TextToLookFor", "the string to be found.")
                                                })
                                     }));
            // One parameter, String. Searching "ToL" returns ToLower only, while "To" returns many
            // rows, as shown for the conversion functions.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ToLower",
                                 "Returns a lowercased version of the string.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a lowercased version of String.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "String", "the string to be lower cased. Can be any question name that contains a string value<br/>or any string expression (including functions and concatenation operators)<br/>that returns a string value.")
                                                })
                                     }));
            // The four overloads are listed in order of increasing parameter count, from two to
            // five. The overload list keeps this order, so tooltips show the overloads in the
            // order they are declared here.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ToolTip",
                                 "Creates a \"tooltip\" when the mouse is moved over a specified text.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Creates a \"tooltip\" for LinkText. When the respondent moves their mouse over LinkText then a box is displayed with HelpText.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "LinkText", "the text displayed on the web page."), new DynamicFunctionParameter(
                                                       "HelpText", "the text shown when the mouse is over the LinkText")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Creates a \"tooltip\" for LinkText. When the respondent moves their mouse over LinkText then box that is Width in pixels is displayed with HelpText.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "LinkText", "the text displayed on the web page."), new DynamicFunctionParameter(
                                                       "HelpText", "the text shown when the mouse is over the LinkText"), new DynamicFunctionParameter(
                                                       "Width", "the number of pixels for pop up window's width")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Creates a \"tooltip\" for LinkText. When the respondent moves their mouse over LinkText then box Width by Height in pixels is displayed with HelpText.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "LinkText", "the text displayed on the web page."), new DynamicFunctionParameter(
                                                       "HelpText", "the text shown when the mouse is over the LinkText"), new DynamicFunctionParameter(
                                                       "Width", "the number of pixels for pop up window's width"), new DynamicFunctionParameter(
                                                       "Height", "the number of pixels for the popup window's height")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Creates a \"tooltip\" for LinkText. When the respondent moves their mouse over LinkText then box Width by Height in pixels is displayed with HelpText.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "LinkText", "the text displayed on the web page."), new DynamicFunctionParameter(
                                                       "HelpText", "the text shown when the mouse is over the LinkText"), new DynamicFunctionParameter(
                                                       "Width", "the number of pixels for pop up window's width"), new DynamicFunctionParameter(
                                                       "Height", "the number of pixels for the popup window's height"), new DynamicFunctionParameter(
                                                       "UseButton", "instead of hovering, the text is shown when LinkText is clicked")
                                                })
                                     }));
            // The name and summary share one line here. The argument order is the same as every
            // other declaration: name, summary, overload array.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ToUpper", "Returns an uppercased version of the string.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns an uppercased version of String.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "String", "the string to be upper cased. Can be any question name that contains a string value<br/>or any string expression (including functions and concatenation operators)<br/>that returns a string value.")
                                                })
                                     }));
            // One-line, no arguments. Searching "TotalP" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "TotalPages",
                                 "Returns total number of pages in study.",
                                 new[] { new DynamicFunctionOverload("Returns total number of pages in study.") }));
            // One-line, no arguments. Searching "Agent" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "UserAgent",
                                 "Returns respondent's User Agent.",
                                 new[] { new DynamicFunctionOverload("Returns respondent's User Agent.") }));
            // Same summary, overload text and FieldName parameter as GetValue. Value is also a key
            // in the data-generator table. FindInfo with "Value" returns the row from whichever
            // table the enum picks.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Value",
                                 "Returns a value from a data record for the given variable name.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the value from the current data record for FieldName.",
                                            new[] { new DynamicFunctionParameter("FieldName", "the name of the field whose value will be returned.") })
                                     }));
            // The second overload documents Type as an integer code: 1 for an error, 2 for a
            // warning and 3 for a notice.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "WriteLog",
                                 "Writes an error, warning, or notice to the Survey Log.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Writes a notice to the Survey Log.",
                                            new[] { new DynamicFunctionParameter("Message", "the text message to be written to the log.") }),
                                         new DynamicFunctionOverload(
                                            "Writes an error, warning, or notice to the Survey Log.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Message", "the text message to be written to the log."), new DynamicFunctionParameter(
                                                       "Type", "1 for error, 2 for warning, 3 for notice")
                                                })
                                     }));

            // Each declaration becomes one row. The object[] must follow the column order set
            // above: name, summary, member info, parameter info.
            foreach (var declaration in declarations)
            {
                // Because the table has a primary key, LoadDataRow updates an existing row with
                // the same name rather than adding a second one. A duplicate name in the
                // declarations list therefore silently replaces the earlier entry's text, members
                // and parameters; only the last one survives.
                _calvaVelFunctionInfo.LoadDataRow(
                    new object[] { declaration.Name, declaration.QuickInfo, declaration.GetMemberListInfo(), declaration.GetParameterListInfo() }, true);
            }

            // EndInit must come before AcceptChanges. Both must run before any lookup, because
            // callers expect a fully initialised table whose rows are in the Unchanged state.
            _calvaVelFunctionInfo.EndInit();
            // LoadDataRow was already called with fAcceptChanges true. This call makes sure no row
            // is left in an added or modified state after the load.
            _calvaVelFunctionInfo.AcceptChanges();

            #endregion

            // [GenerateLS]
            #region List Scripting Functions

            _listScriptFunctionInfo = new DataTable();

            // Clone the columns because they cannot be added more than once.
            var listFunctionNameColumn = functionNameColumn.Clone();
            // The clones keep the same column names and types as the templates. FindAllRowsWithAll
            // builds its filter from the name column's ColumnName, so every table shares the name
            // "function-name".
            _listScriptFunctionInfo.Columns.AddRange(
                new[] { listFunctionNameColumn, functionInfoColumn.Clone(), memberInfoColumn.Clone(), parameterInfoColumn.Clone() });
            // The key must be the clone that is actually in this table. Using the template column
            // here fails, because that column belongs to the scripting table.
            _listScriptFunctionInfo.PrimaryKey = new[] { listFunctionNameColumn };
            // Opens the list table's own init bracket. The scripting table's EndInit has already
            // run, so the two brackets never overlap.
            _listScriptFunctionInfo.BeginInit();

            // The list still holds the scripting declarations, so it is cleared before this
            // table's declarations are added.
            declarations.Clear();
            // From here on, the declarations describe the list-building language. Names such as
            // "ADD" and "Remove" live only in this table's key space.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ADD",
                                 "Adds members from a specified list to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds all members from ListName to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Adds member at Index from ListName to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members."), new DynamicFunctionParameter(
                                                       "Index", "member position in ListName.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Adds members beginning at StartIndex ending at EndIndex inclusively from ListName to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members."), new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in ListName."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in ListName.")
                                                })
                                     }));
            // Direction is documented as 0 for descending and 1 for ascending. The
            // single-parameter overload is described as descending.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AddSorted",
                                 "Adds members from a question to the end of the constructed list in ascending or descending order.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from QuestionName to the end of the constructed list in descending order.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "rated/ranked within a multi-part radio/rank/numeric question.") }),
                                         new DynamicFunctionOverload(
                                            "Adds members from QuestionName to the end of the constructed list in order based on Direction, where 0 is descending and 1 is ascending.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "rated/ranked within a multi-part radio/rank/numeric question."),
                                                    new DynamicFunctionParameter("Direction", "0 for descending order, 1 for ascending order")
                                                })
                                     }));
            // Three overloads with one, two and three arguments. Searching "AI" returns seven
            // rows: AIC, AIE, AIELoopList, AIG, AIGLoopList, AIL and AILLoopList. A declaration
            // named "aic" would match this key and take over the row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AIC",
                                 "<em>Add If Chosen</em> adds members chosen in a select-type question to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from QuestionName to the end of the constructed list if they were chosen.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "select-type question.") }),
                                         new DynamicFunctionOverload(
                                            "Adds member at Index from QuestionName to the end of the constructed list if Index was chosen.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "select-type question."), new DynamicFunctionParameter(
                                                       "Index", "member position in QuestionName.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Adds members beginning at StartIndex ending at EndIndex inclusively from QuestionName to the end of the constructed list they were chosen.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "select-type question."), new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in QuestionName."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in QuestionName.")
                                                })
                                     }));
            // One overload with two parameters, QuestionName and Value. Searching "AIE" returns
            // this row and AIELoopList.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AIE",
                                 "<em>Add If Equal</em> adds members from a question whose answers are equal to a value to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds list members from QuestionName whose answers equal Value to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "grid numeric, grid constant sum, grid ranking, grid with all radio buttons, constant sum, or ranking question."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Three parameters: Loop, QuestionName and Value. Searching "LoopList" returns
            // AIELoopList, AIGLoopList, AILLoopList and ANELoopList.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AIELoopList",
                                 "<em>Add If Equal</em> adds members from the loop list whose answers to the question is equal to a value<br/>to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from Loop whose answers to QuestionName are equal to Value to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("Loop", "the loop name."), new DynamicFunctionParameter(
                                                       "QuestionName", "a question in Loop."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Same two parameters as AIE. Searching "AIG" returns this row and AIGLoopList.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AIG",
                                 "<em>Add If Greater</em> adds members from a question whose answers are greater than a value to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from QuestionName whose answers are greater than Value to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "grid numeric, grid constant sum, grid ranking, grid with all radio buttons, constant sum, or ranking question."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Three parameters, like the other LoopList rows: Loop, QuestionName and Value.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AIGLoopList",
                                 "<em>Add If Greater</em> adds members from the loop list whose answers to the question are greater than a value<br/>to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from Loop whose answers to QuestionName are greater than Value to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("Loop", "the loop name."), new DynamicFunctionParameter(
                                                       "QuestionName", "a question in Loop."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Two parameters. Searching "AIL" returns this row and AILLoopList, and lower-case
            // "ail" gives the same result.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AIL",
                                 "<em>Add If Less</em> adds members from a question whose answers are less than a value to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from QuestionName whose given answers are less than Value to the end of the constructed.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "grid numeric, grid constant sum, grid ranking, grid with all radio buttons, constant sum, or ranking question."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Three parameters: Loop, QuestionName and Value. It completes the Less pair of the
            // Add-If family.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "AILLoopList",
                                 "<em>Add If Less</em> adds members from the loop list whose answers to the question are less than a value<br/>to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from Loop whose answers to QuestionName are less than Value to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("Loop", "the loop name."), new DynamicFunctionParameter(
                                                       "QuestionName", "a question in Loop."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Three overloads, like AIC. Searching "AN" returns ANC, ANE and ANELoopList. It also
            // returns BanditMaxDiff and Randomize, which contain "an" in the middle.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ANC",
                                 "<em>Add If Not Chosen</em> adds members not chosen in a select-type question to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from QuestionName to the end of the constructed list if they were not chosen.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "select-type question.") }),
                                         new DynamicFunctionOverload(
                                            "Adds member at Index from QuestionName to the end of the constructed list if Index was not chosen.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "select-type question."), new DynamicFunctionParameter(
                                                       "Index", "member position in QuestionName.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Adds members beginning at StartIndex ending at EndIndex inclusively from QuestionName to the end of the constructed list they were not chosen.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "select-type question."), new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in QuestionName."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in QuestionName.")
                                                })
                                     }));
            // Two parameters, QuestionName and Value. Searching "ANE" returns this row and
            // ANELoopList.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ANE",
                                 "<em>Add If Not Equal</em> adds members from a question whose answers are not equal to a value to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from QuestionName whose answers are not equal to Value to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "QuestionName", "grid numeric, grid constant sum, grid ranking, grid with all radio buttons, constant sum, or ranking question."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Three parameters. It is the last of the four LoopList rows.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ANELoopList",
                                 "<em>Add If Not Equal</em> adds members from the loop list whose answers to the question are not equal to a value<br/>to the end of the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members from Loop whose answers to QuestionName are not equal to Value to the end of the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("Loop", "the loop name."), new DynamicFunctionParameter(
                                                       "QuestionName", "a question in Loop."), new DynamicFunctionParameter(
                                                       "Value", "the number to be compared. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // The second overload adds NumThompsonItems. Its text says the remaining members up to
            // Items are drawn from members least viewed by previous respondents.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "BanditMaxDiff",
                                 "Adds members to a bandit MaxDiff exercise through Thompson sampling.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Adds members to a bandit MaxDiff exercise through Thompson sampling.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "MaxDiffExerciseName", "name of the MaxDiff exercise."), new DynamicFunctionParameter(
                                                       "Items", "the number of members to include in the exercise.")
                                                }),
                                         new DynamicFunctionOverload(
                                             "Adds members to a bandit MaxDiff exercise through Thompson sampling.",
                                             new[]
                                             {
                                                    new DynamicFunctionParameter(
                                                        "MaxDiffExerciseName", "name of the MaxDiff exercise."), new DynamicFunctionParameter(
                                                        "Items", "the number of members to include in the exercise."), new DynamicFunctionParameter(
                                                        "NumThompsonItems", "the number of members drawn using Thompson sampling in the exercise; the remainder are drawn among members least viewed by previous respondents.")
                                             })
                                     }));
            // Three overloads with two, three and four parameters. Each overload begins with
            // Target, unlike ADD and Remove, whose overloads begin with ListName.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Insert",
                                 "Inserts members from a specified list to an exact position within a constructed list.<br/>If a member to be inserted already exists on the constructed list, it is first deleted from the constructed list. Then, it is added at the indicated position.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Inserts all members from ListName starting in the Target position into the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Target", "member position in constructed list to begin inserting"), new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Inserts member at Index from ListName starting in the Target position into the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Target", "member position in constructed list to begin inserting"), new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members."), new DynamicFunctionParameter(
                                                       "Index", "member position in ListName.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Inserts members beginning at StartIndex ending at EndIndex inclusively from ListName starting in the Target position into the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Target", "member position in constructed list to begin inserting"), new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members."), new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in ListName."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in ListName.")
                                                })
                                     }));
            // One parameter, Value. Searching "ListM" returns ListMax and ListMin. "List" returns
            // eight rows, including ParentListName, SetListLength and the four LoopList rows.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListMax",
                                 "Ensures the constructed list does not contain more members than a given maximum.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Ensures the constructed list does not contain more than Value. Extra members are removed from the end of the list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Value", "the number to limit the max size of the list. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // One parameter, Value, with the same kind of numeric-expression description as
            // ListMax.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ListMin",
                                 "Ensures the constructed list contains a given minimum number of members.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Ensures the constructed list does not contain less than Value.  Adds members if needed chosen randomly from the parent list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Value", "the number to limit the min size of the list. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // Two overloads: ListName alone, then ListName and Offset. Searching "Mirror" returns
            // only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Mirror",
                                 "Add the same item values contained in another list to this list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Add the same item values from the parent list that are contained in ListName.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to mirror member values.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Add the same item values from the parent list with added Offset that are contained in ListName",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to mirror member values."), new DynamicFunctionParameter(
                                                       "Offset", "the number to add to the mirrored member values. Can be a negative number.")
                                                })
                                     }));
            // No arguments. Searching "Parent" with the List table returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "ParentListName",
                                 "Gets the parent of the current constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Gets the parent of the current constructed list.")
                                     }));
            // The only list function with four overloads, taking zero, one, two and three
            // parameters. The last adds Seed before StartIndex and EndIndex.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Randomize",
                                 "Randomizes the members of a constructed list",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Randomizes all members on the constructed list using the list name as a seed."),
                                         new DynamicFunctionOverload(
                                            "Randomizes all members on the constructed list using Seed as the seed value.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Seed", "the number used to calculate a starting value for the random number sequence. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Randomizes members beginning at StartIndex ending at Target position on the constructed list using the list name as a seed.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in the constructed list."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in the constructed list.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Randomizes members beginning at StartIndex ending at Target position on the constructed list using Seed as the seed value.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Seed", "the number used to calculate a starting value for the random number sequence. Can be any QuestionName that contains a numeric value or any numeric expression<br/>(including functions and mathematical operators) that returns a numeric value."), new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in the constructed list."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in the constructed list.")
                                                })
                                     }));
            // Three overloads, like ADD. Searching "Re" returns ParentListName, Remove and
            // Reverse, because "Parent" contains "re".
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Remove",
                                 "Removes the members in the specified list from the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Removes the members in ListName if they exist from the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Removes member at Index in ListName if it exists from the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members."), new DynamicFunctionParameter(
                                                       "Index", "member position in ListName.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Removes members beginning at StartIndex ending at EndIndex inclusively in ListName if they exist from the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "ListName", "name of the predefined or constructed list to import members."), new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in ListName."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in ListName.")
                                                })
                                     }));
            // One-line, no arguments. Searching "Reverse" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Reverse",
                                 "Reverses the members in a list.",
                                 new[] { new DynamicFunctionOverload("Reverses the members in a list.") }));
            // Three overloads, like AIC. Searching "IC" returns AIC and RIC.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RIC",
                                 "<em>Remove If Chosen</em> removes members chosen in a select-type question if they exist from the constructed list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Removes members in QuestionName if they were chosen from the constructed list.",
                                            new[] { new DynamicFunctionParameter("QuestionName", "select-type question.") }),
                                         new DynamicFunctionOverload(
                                            "Removes member at Index in QuestionName if Index was chosen from the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "select-type question."), new DynamicFunctionParameter(
                                                       "Index", "member position in QuestionName.")
                                                }),
                                         new DynamicFunctionOverload(
                                            "Removes members beginning at StartIndex ending at EndIndex inclusively in QuestionName if they were chosen from the constructed list.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("QuestionName", "select-type question."), new DynamicFunctionParameter(
                                                       "StartIndex", "starting position member in QuestionName."), new DynamicFunctionParameter(
                                                       "EndIndex", "last position member in QuestionName.")
                                                })
                                     }));
            // One parameter, Value. Searching "Length" returns only this row within the list
            // table.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SetListLength",
                                 "Controls the length of a list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Ensures the constructed list does not contain more than Value or less than Value.<br/>Extra members are removed from the end of the list and adds members if needed chosen randomly from the parent list for list to be length Value.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Value", "can be any QuestionName that contains a numeric value or any numeric expression (including functions and mathematical operators) that returns a numeric value.")
                                                })
                                     }));
            // No arguments. Searching "SortBy" returns SortByLabel and SortByValue.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SortByLabel",
                                 "Sorts a list based on list labels. Numbers are sorted below letters.",
                                 new[] { new DynamicFunctionOverload("Sorts a list based on list labels. Numbers are sorted below letters.") }));
            // The last list declaration, so the list now holds twenty-five entries, all with
            // distinct names even under case-insensitive comparison.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SortByValue",
                                 "Sorts the members in a constructed list with respect to their natural order (lowest to highest value) from their parent predefined list.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Sorts the members in a constructed list with respect to their natural order (lowest to highest value) from their parent predefined list.<br/>For example, list members with values 5, 3, 2, 7 would be sorted as 2, 3, 5, 7.")
                                     }));

            // The member and parameter arrays for each list row are computed here, once the full
            // set of twenty-five declarations has been added. The table therefore ends with
            // twenty-five rows.
            foreach (var declaration in declarations)
            {
                // A name already loaded into this table overwrites the earlier row rather than
                // adding another. Names only need to be unique within this table, not across the
                // other tables.
                _listScriptFunctionInfo.LoadDataRow(
                    new object[]
                        {
                            declaration.Name, declaration.QuickInfo, declaration.GetMemberListInfo(), 
                            declaration.GetParameterListInfo()
                        }, true);
            }

            // EndInit closes the bulk load, and AcceptChanges then marks every row as Unchanged.
            _listScriptFunctionInfo.EndInit();
            // After this the list table holds its final rows. The next region reuses both the
            // declarations list and the template columns.
            _listScriptFunctionInfo.AcceptChanges();

            #endregion

            // [GenerateLS]
            #region Data Generator Scripting Functions

            _dataGeneratorScriptFunctionInfo = new DataTable();

            // Clone the columns because they cannot be added more than once.
            var dataGeneratorFunctionNameColumn = functionNameColumn.Clone();
            // The columns are cloned for the same reason as in the list table: each table needs
            // its own DataColumn instances, in the same order the column-index constants assume.
            _dataGeneratorScriptFunctionInfo.Columns.AddRange(
                new[] { dataGeneratorFunctionNameColumn, functionInfoColumn.Clone(), memberInfoColumn.Clone(), parameterInfoColumn.Clone() });
            // This primary key is the name-column clone that belongs to this table, not the
            // template column.
            _dataGeneratorScriptFunctionInfo.PrimaryKey = new[] { dataGeneratorFunctionNameColumn };
            // The data-generator table's bulk load is bracketed by this call and the EndInit after
            // its loop.
            _dataGeneratorScriptFunctionInfo.BeginInit();

            // The list is cleared so that only data-generator declarations are loaded into this
            // table.
            declarations.Clear();
            // From here on, the declarations describe the data-generator language.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Decimal", "Create a random number between a specified range with a specified number of decimal places.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Create a random number between Num1 and Num2 with number of Decimals.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("Num1", "a number"), new DynamicFunctionParameter("Num2", "a number"),
                                                    new DynamicFunctionParameter("Decimals", "number of decimal places in the return value.")
                                                })
                                     }));
            // Takes Num1 and Num2 like Decimal, but has no Decimals parameter. Searching "i"
            // returns Decimal, Integer and Ignore.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Integer", "Create a random number between a specified range.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Create a random number between Num1 and Num2.",
                                            new[] { new DynamicFunctionParameter("Num1", "a number"), new DynamicFunctionParameter("Num2", "a number") })
                                     }));
            // One-line, no arguments. Searching "Ig" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Ignore",
                                 "Do not answer this field unless it is required.",
                                 new[] { new DynamicFunctionOverload("Do not answer this field unless it is required.") }));
            // In C# source the sequence "\\\\" is a single escaped backslash, so the displayed
            // text shows one backslash as the escape character of the mask.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Mask", "Create random input based on a specified mask format.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Create random input based on a specified Pattern format.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter(
                                                       "Pattern", "a formatting mask.<br/><strong>#</strong>  Any number<br/><strong>U</strong>  Any upper case letter<br/><strong>L</strong>  Any lower case letter<br/><strong>A</strong>  Any letter<br/><strong>?</strong>  Any letter or number<br/><strong>*</strong>  Anything<br/><strong>\\</strong>  Escape character, used to escape any of the previous formatting characters.")
                                                })
                                     }));
            // One parameter named Pattern, like Mask, but with its own description. Searching "e"
            // returns Decimal, Integer, Ignore, Regex and Value.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Regex",
                                 "Create random input that matches a specified regular expression.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Create a random input that matches a Pattern.",
                                            new[] { new DynamicFunctionParameter("Pattern", "a regular expression.") })
                                     }));
            // No arguments. Searching "Stop" returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Stop", "Halt data generation for this respondent.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Halt data generation for this respondent when this field is encountered.")
                                     }));
            // One parameter, Field. Value is also a key in the scripting table, with different
            // text.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "Value", "Copy the answer given from another field.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Copy the answer given from another Field.",
                                            new[] { new DynamicFunctionParameter("Field", "field name to duplicate the answer.") })
                                     }));
            
            // Seven declarations reach this loop: Decimal, Integer, Ignore, Mask, Regex, Stop and
            // Value.
            foreach (var declaration in declarations)
            {
                // A repeated name replaces the earlier row in this table. "Value" also exists in
                // the scripting table, but each table has its own key, so the two do not collide.
                _dataGeneratorScriptFunctionInfo.LoadDataRow(
                    new object[]
                        {
                            declaration.Name, declaration.QuickInfo, declaration.GetMemberListInfo(), 
                            declaration.GetParameterListInfo()
                        }, true);
            }

            // EndInit closes the bulk load, and AcceptChanges then marks every row as Unchanged.
            _dataGeneratorScriptFunctionInfo.EndInit();
            // After this the Perl-only section reuses the same list and templates once more.
            _dataGeneratorScriptFunctionInfo.AcceptChanges();

            #endregion

            #region Perl-Only Data Generator Scripting Functions

            // Created after the other three tables are complete. Its columns are clones of the
            // same templates, like the rest.
            _dataGeneratorPerlOnlyScriptFunctionInfo = new DataTable();

            // Clone the columns because they cannot be added more than once.
            var dataGeneratorPerlOnlyFunctionNameColumn = functionNameColumn.Clone();
            // This table uses its own cloned columns, in the standard order of name, info, member,
            // parameter.
            _dataGeneratorPerlOnlyScriptFunctionInfo.Columns.AddRange(
                new[] { dataGeneratorPerlOnlyFunctionNameColumn, functionInfoColumn.Clone(), memberInfoColumn.Clone(), parameterInfoColumn.Clone() });
            // This key uses this table's clone of the name column.
            _dataGeneratorPerlOnlyScriptFunctionInfo.PrimaryKey = new[] { dataGeneratorPerlOnlyFunctionNameColumn };
            // This call and the EndInit after the loop bracket the last table's bulk load.
            _dataGeneratorPerlOnlyScriptFunctionInfo.BeginInit();

            // The list is cleared so that only the Perl-only declarations are loaded into this
            // table.
            declarations.Clear();
            // From here on, the declarations describe the Perl-only data-generator functions,
            // which are kept in a separate table selected by DataGeneratorPerlOnlyScript.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "FieldName",
                                 "Returns the current question field name that will be answered.<br/>For example: If Q1 is a select question with check boxes, then Q1_1 would be a valid fieldname, or Q1_2 and so on.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns the current question field name that will be answered.<br/>For example: If Q1 is a select question with check boxes, then Q1_1 would be a valid fieldname, or Q1_2 and so on.")
                                     }));
            // One parameter, FileName. Searching "CSV" returns only this row, and FindInfo with
            // "loadcsv" finds it through the case-insensitive key.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "LoadCSV",
                                 "Reads a comma separated file and returns the lines as an array.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Reads a comma separated FileName and returns the result as a perl array reference",
                                            new[] { new DynamicFunctionParameter("FileName", "the full path name of the csv file.") })
                                     }));
            // One-line, no arguments. FindInfo with "PageNum" and CalvaVel returns null, because
            // that table only has PageNumber.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "PageNum",
                                 "Returns the current page number.",
                                 new[] { new DynamicFunctionOverload("Returns the current page number.") }));
            // No arguments. Searching "Rand" within this table returns only this row.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RandDouble",
                                 "Returns a pseudo-random decimal number between 0 and 1 seed by the current respondent number.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Returns a pseudo-random decimal number between 0 and 1 seed by the current respondent number.")
                                     }));
            // One-line, no arguments. Searching "Num" in this table returns PageNum and RespNum.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "RespNum",
                                 "Returns the current respondent number.",
                                 new[] { new DynamicFunctionOverload("Returns the current respondent number.") }));
            // Two parameters, FieldName and Value, the same names as the scripting table's
            // SetValue.
            declarations.Add(new DynamicFunctionDeclaration(
                                 "SetValue", "Stores the value for the given variable name in the list of values to be submitted or already submitted.",
                                 new[]
                                     {
                                         new DynamicFunctionOverload(
                                            "Stores Value for FieldName.",
                                            new[]
                                                {
                                                    new DynamicFunctionParameter("FieldName", "the name of the field whose value will be returned."), new DynamicFunctionParameter(
                                                       "Value", "the data to be stored.")
                                                })
                                     }));
            
            // Six declarations reach this loop: FieldName, LoadCSV, PageNum, RandDouble, RespNum
            // and SetValue.
            foreach (var declaration in declarations)
            {
                // A repeated name replaces the earlier row in this table. "RespNum" and "SetValue"
                // also exist in the scripting table, and they are kept apart because every table
                // has its own key.
                _dataGeneratorPerlOnlyScriptFunctionInfo.LoadDataRow(
                    new object[]
                        {
                            declaration.Name, declaration.QuickInfo, declaration.GetMemberListInfo(), 
                            declaration.GetParameterListInfo()
                        }, true);
            }

            // EndInit closes the bulk load, and AcceptChanges then marks every row as Unchanged.
            _dataGeneratorPerlOnlyScriptFunctionInfo.EndInit();
            // This finishes the table-building work. The lookups below reach these four fields
            // only through InfoTypeToDataTable.
            _dataGeneratorPerlOnlyScriptFunctionInfo.AcceptChanges();

            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether list building should be detected.
        /// </summary>
        public static bool IncludeListBuilding { get; set; }

        /// <summary>
        /// Gets the authoring variables.
        /// </summary>
        public static AuthoringVariables AuthoringVariables { get; }

        #endregion

        #region Other Methods

        /// <summary>
        /// Gets an enumerable array of function names contained in the specified syntax delimiter.
        /// </summary>
        /// <param name="infoType">Type of the script.</param>
        /// <returns></returns>
        public static IEnumerable<string> GetFunctionNames(LanguageResourcesFunctionInfoType infoType)
        {
            // This method is an iterator, so nothing in its body runs until the caller starts
            // enumerating. An unknown infoType therefore throws its ArgumentException on the first
            // MoveNext, not at the call to GetFunctionNames.
            var dataTable = InfoTypeToDataTable(infoType);
            // Rows are yielded in the order LoadDataRow added them, which is the order of the
            // declarations list. The names are not sorted here, so any alphabetical order a caller
            // wants must be applied by that caller.
            foreach (DataRow row in dataTable.Rows)
            {
                // The row is cast straight to string. The name column is typed as string, and the
                // unique primary key does not accept null, so every row has a non-null name here.
                // This holds for the four tables built above; the authoring-variables table is
                // built elsewhere.
                yield return (string)row[FunctionNameColumn];
            }
        }

        /// <summary>
        /// Finds all rows in the language resources that contains the specified characters.
        /// This is a non-case sensitive search.
        /// </summary>
        /// <param name="infoType">Type of the info.</param>
        /// <param name="characters">The characters.</param>
        /// <returns>Array of DataRows</returns>
        internal static DataRow[] FindAllRowsWithAll(LanguageResourcesFunctionInfoType infoType, string characters)
        {
            // An unknown infoType throws ArgumentException here, before any search runs.
            var dataTable = InfoTypeToDataTable(infoType);
            // This overload only resolves the table; the filtering rules are in the DataTable
            // overload.
            return FindAllRowsWithAll(dataTable, characters);
        }


        /// <summary>
        /// Finds all rows in the language resources that contains the specified characters.
        /// This is a non-case sensitive search.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        /// <param name="characters">The characters.</param>
        /// <returns>Array of DataRows</returns>
        internal static DataRow[] FindAllRowsWithAll(DataTable dataTable, string characters)
        {
            // FunctionNameColumn is 0, so this picks the first and only key column. The method
            // therefore depends on the table having a primary key whose first column is the name.
            var functionNameColumn = dataTable.PrimaryKey[FunctionNameColumn];
            // The input is escaped before it is wrapped in '%...%', so that characters with a
            // meaning in LIKE are matched literally. For example, "Len" matches "Length" and
            // "ListLength". An empty string gives '%%', which matches every row. Matching is
            // case-insensitive because the tables leave CaseSensitive off.
            return dataTable.Select("[" + functionNameColumn.ColumnName + "] LIKE '%" + characters.EscapeLikeValue() + "%'");
        }

        /// <summary>
        /// Finds the function info row in the specified source table which matches the token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="searchTable">The search table.</param>
        /// <returns><c>null</c> if the info could not be found; otherwise corresponding data row in dynamic language resources</returns>
        internal static DataRow FindInfo(object token, LanguageResourcesFunctionInfoType searchTable)
        {
            // An unknown searchTable value throws ArgumentException here.
            var dataTable = InfoTypeToDataTable(searchTable);
            // Find compares the token against the primary key, case-insensitively for these
            // tables. It returns null when no row matches, so callers must check for null.
            return dataTable.Rows.Find(token);
        }

        /// <summary>
        /// Returns the DataTable that corresponds to each LanguageResourcesFunctionInfoType
        /// </summary>
        /// <param name="infoType">Type of the info.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException"></exception>
        private static DataTable InfoTypeToDataTable(LanguageResourcesFunctionInfoType infoType)
        {
            // Every value of LanguageResourcesFunctionInfoType needs a case in this switch. A new
            // value that is not added here throws on every lookup.
            switch (infoType)
            {
                    // ReSharper disable AccessToStaticMemberViaDerivedType
                case LanguageResourcesFunctionInfoType.CalvaVel:
                    {
                        // The four tables below are assigned only in the static constructor and
                        // are never replaced, so every caller gets the same instance.
                        return _calvaVelFunctionInfo;
                    }
                // List selects the twenty-five-row list-building table, whose keys run from ADD to
                // SortByValue in load order.
                case LanguageResourcesFunctionInfoType.List:
                    {
                        // FindInfo with "add" and List resolves here and returns the ADD row. With
                        // CalvaVel the same token returns null.
                        return _listScriptFunctionInfo;
                    }
                // DataGeneratorScript selects the seven-row table. A Value lookup here returns the
                // copy-field description, not the scripting one.
                case LanguageResourcesFunctionInfoType.DataGeneratorScript:
                    {
                        // FindAllRowsWithAll with DataGeneratorScript and "e" gets this table and
                        // returns Decimal, Integer, Ignore, Regex and Value.
                        return _dataGeneratorScriptFunctionInfo;
                    }
                // DataGeneratorPerlOnlyScript selects the six-row table. It does not include
                // DataGeneratorScript's rows, so a caller that wants both must query each.
                case LanguageResourcesFunctionInfoType.DataGeneratorPerlOnlyScript:
                    {
                        // FindInfo with "respnum" and DataGeneratorPerlOnlyScript lands here and
                        // returns this table's RespNum row and its own summary.
                        return _dataGeneratorPerlOnlyScriptFunctionInfo;
                    }
                // This case reads the AuthoringVariables property, which the static constructor
                // assigns before building any table, so it is set whenever this method runs.
                case LanguageResourcesFunctionInfoType.AuthoringVariables:
                    {
                        // The authoring-variables table is built outside this class. Lookups on it
                        // rely on that table also having a primary key whose first column is the
                        // name.
                        return AuthoringVariables.VariableInfo;
                    }
                    // ReSharper restore AccessToStaticMemberViaDerivedType
                default:
                    {
                        // Any value without a case ends here. This includes integers cast to the
                        // enum that match no named value.
                        throw new ArgumentException("Handle more LanguageResourcesFunctionInfoType types.");
                    }
            }
        }

        #endregion

    }
}
