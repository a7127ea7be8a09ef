/*
 * Fills a type-checking table, keyed by function name, with the signatures that scripts may call,
 * using one extension method for each kind of script. Each AddFunctionSymbol call gives the name,
 * then the return type, then the argument types in order. A name given more than once declares
 * overloads, which the table's set for each name is there to hold. The authoring method adds the
 * survey functions and then the constructed-list instructions. The data generator method adds its
 * own small set, and the analysis method passes the table to AddDataManagerFunctions.
 */
using System.Collections.Generic;
using BRASATEC.Shared.CalvaVel.Abstractions;
using LighthouseStudio.Core.Classes.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The functions each kind of script may call, as the type checker sees them: a return type
    /// and the argument types of each overload.
    /// </summary>
    public static class ScriptFunctionSymbols
    {
        /// <summary>
        /// The survey script functions, as the script editor's "Scripting Functions" table declares
        /// them (return type and arguments of each overload), then the list-building functions,
        /// since constructed-list instructions are checked against the authoring table as well.
        /// A question, list, loop or exercise is taken by name, in the type its variable carries;
        /// where a text allows a number or a text, each gets an overload. The ACBC counts also take
        /// the exercise (outside its tasks, as their texts say), and CBCCurrentTask also takes
        /// nothing, as the CBC task header calls it.
        /// </summary>
        public static void AddAuthoringFunctions(
            this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable)
        {
            // The first type after the name is the return type, and the rest are the arguments, so
            // Abs takes one Number and returns a Number.
            functionSymbolTable.AddFunctionSymbol("Abs", CalvaVelType.Number, CalvaVelType.Number);
            // ACAAttribute, ACABest, ACACalMax, ACACalMin and ACAWorst have no argument types, so
            // only a call with no arguments matches them.
            functionSymbolTable.AddFunctionSymbol("ACAAttribute", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ACABest", CalvaVelType.String);
            // The two overloads differ only in a third Number. A call with an ACA exercise and one
            // number matches this one, one with two numbers matches the next, and any other
            // argument count matches neither.
            functionSymbolTable.AddFunctionSymbol("ACABestLevelLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACABestLevelLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACABestLevelValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACABestLevelValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACACalMax", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACACalMin", CalvaVelType.Number);
            // ACAImportance and ACAStrictImportance each have a single overload of an ACA exercise
            // and one number, with no shorter or longer form.
            functionSymbolTable.AddFunctionSymbol("ACAImportance", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            // The least and most important attribute functions come in pairs: the exercise alone,
            // or the exercise and a Number. Labels return String and values return Number.
            functionSymbolTable.AddFunctionSymbol("ACALeastImpAttLabel", CalvaVelType.String, CalvaVelType.Aca);
            functionSymbolTable.AddFunctionSymbol("ACALeastImpAttLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACALeastImpAttValue", CalvaVelType.Number, CalvaVelType.Aca);
            functionSymbolTable.AddFunctionSymbol("ACALeastImpAttValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAMostImpAttLabel", CalvaVelType.String, CalvaVelType.Aca);
            functionSymbolTable.AddFunctionSymbol("ACAMostImpAttLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAMostImpAttValue", CalvaVelType.Number, CalvaVelType.Aca);
            functionSymbolTable.AddFunctionSymbol("ACAMostImpAttValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            // The priors functions have only the two-argument form, unlike ACABestLevelLabel and
            // ACAWorstLevelLabel above, which also accept a third Number.
            functionSymbolTable.AddFunctionSymbol("ACAPriorsBestLevelLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAPriorsBestLevelValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAPriorsWorstLevelLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAPriorsWorstLevelValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAStrictImportance", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            // ACAUtility needs exactly three arguments: the ACA exercise and two numbers.
            functionSymbolTable.AddFunctionSymbol("ACAUtility", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAWorst", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ACAWorstLevelLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAWorstLevelLabel", CalvaVelType.String, CalvaVelType.Aca, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAWorstLevelValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACAWorstLevelValue", CalvaVelType.Number, CalvaVelType.Aca, CalvaVelType.Number, CalvaVelType.Number);
            // The ACBC functions that take an exercise use CalvaVelType.Acbc, a different type
            // from the Aca used above, so an ACA exercise name does not match them.
            functionSymbolTable.AddFunctionSymbol("ACBCBYOLabel", CalvaVelType.String, CalvaVelType.Acbc, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCBYOValue", CalvaVelType.Number, CalvaVelType.Acbc, CalvaVelType.Number);
            // The three current-position functions take no arguments at all.
            functionSymbolTable.AddFunctionSymbol("ACBCCurrentCalibration", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCCurrentChoiceTask", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCCurrentScreener", CalvaVelType.Number);
            // ACBCIsMustHave and ACBCIsUnacceptable are the only ACBC functions here that return
            // Boolean.
            functionSymbolTable.AddFunctionSymbol("ACBCIsMustHave", CalvaVelType.Boolean, CalvaVelType.Acbc, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCIsUnacceptable", CalvaVelType.Boolean, CalvaVelType.Acbc, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCNumCalibrations", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCNumCalibrations", CalvaVelType.Number, CalvaVelType.Acbc);
            functionSymbolTable.AddFunctionSymbol("ACBCNumChoiceTasks", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCNumChoiceTasks", CalvaVelType.Number, CalvaVelType.Acbc);
            // Unlike the other ACBC counts, ACBCNumScreenedInConcepts has only the form that takes
            // the exercise, so calling it with no arguments matches no overload.
            functionSymbolTable.AddFunctionSymbol("ACBCNumScreenedInConcepts", CalvaVelType.Number, CalvaVelType.Acbc);
            // The must-have, unacceptable and calibration text functions take no arguments.
            functionSymbolTable.AddFunctionSymbol("ACBCMustHaveRules", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ACBCMustHaveText", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ACBCUnacceptableText", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ACBCUnacceptableRules", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ACBCCalibrationText", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ACBCNumScreeners", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCNumScreeners", CalvaVelType.Number, CalvaVelType.Acbc);
            functionSymbolTable.AddFunctionSymbol("ACBCWinnerLabel", CalvaVelType.String, CalvaVelType.Acbc, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ACBCWinnerValue", CalvaVelType.Number, CalvaVelType.Acbc, CalvaVelType.Number);
            // Answered, Shown, Label and NumChecked each take a question as their only argument,
            // in the QuestionName type.
            functionSymbolTable.AddFunctionSymbol("Answered", CalvaVelType.Boolean, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("AreAllQuotasClosed", CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("AreAllQuotaCellsClosed", CalvaVelType.Boolean, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("AreAnyQuotasClosed", CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("BlockPosition", CalvaVelType.Number);
            // BooleanToNumber and NumberToBoolean, together with NumberToString and StringToNumber
            // further down, are the declared ways to move a value between these types.
            functionSymbolTable.AddFunctionSymbol("BooleanToNumber", CalvaVelType.Number, CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("Browser", CalvaVelType.String);
            // BYOCondText takes two or four arguments. A call with the exercise and two numbers
            // matches neither overload.
            functionSymbolTable.AddFunctionSymbol("BYOCondText", CalvaVelType.String, CalvaVelType.Acbc, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("BYOCondText", CalvaVelType.String, CalvaVelType.Acbc, CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CAPIDeviceID", CalvaVelType.String);
            // The CBC design functions take the CBC question through QuestionName, not through a
            // dedicated exercise type like Aca or Acbc.
            functionSymbolTable.AddFunctionSymbol("CBCAttributeLabel", CalvaVelType.String, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CBCAttributeValue", CalvaVelType.Number, CalvaVelType.QuestionName, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CBCColumnWidthCSS", CalvaVelType.String, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("CBCCurrentTask", CalvaVelType.Number, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("CBCCurrentTask", CalvaVelType.Number);
            // CBCTotalTasks has only the form with no arguments, unlike CBCCurrentTask just above.
            functionSymbolTable.AddFunctionSymbol("CBCTotalTasks", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CBCDesignConceptValue", CalvaVelType.Number, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CBCDesignLevelText", CalvaVelType.String, CalvaVelType.QuestionName, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CBCDesignLevelValue", CalvaVelType.Number, CalvaVelType.QuestionName, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CBCNone", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("CBCVersion", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("CheckSelect", CalvaVelType.String, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Ceiling", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("CVAVersion", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("Debug", CalvaVelType.String);
            // DisplayListLabels and FormatListLabels share one signature: a list name followed by
            // two strings.
            functionSymbolTable.AddFunctionSymbol("DisplayListLabels", CalvaVelType.String, CalvaVelType.ListName, CalvaVelType.String, CalvaVelType.String);
            // DisplayTotal is the only function here that takes two question names.
            functionSymbolTable.AddFunctionSymbol("DisplayTotal", CalvaVelType.String, CalvaVelType.QuestionName, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("EncodeForUrl", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ErrCurSum", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ErrField", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ErrMax", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ErrMin", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ErrQname", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ErrText", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ErrTotal", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Exp", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Floor", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("FormatListLabels", CalvaVelType.String, CalvaVelType.ListName, CalvaVelType.String, CalvaVelType.String);
            // FormatNumber needs all four arguments in order: Number, String, String, Number.
            functionSymbolTable.AddFunctionSymbol("FormatNumber", CalvaVelType.String, CalvaVelType.Number, CalvaVelType.String, CalvaVelType.String, CalvaVelType.Number);
            // The two GetValue overloads take the same single question name and differ only in
            // their return type, Number or String.
            functionSymbolTable.AddFunctionSymbol("GetValue", CalvaVelType.Number, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("GetValue", CalvaVelType.String, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("GraphicsPath", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("IPAddress", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ScreenWidth", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("IsCAPI", CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("IsNumber", CalvaVelType.Boolean, CalvaVelType.String);
            // The quota cell functions that take a Number pair it with the quota question, while
            // QuotaCellName takes the question alone.
            functionSymbolTable.AddFunctionSymbol("IsQuotaCellOpen", CalvaVelType.Boolean, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("JavaScript", CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("Label", CalvaVelType.String, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("Length", CalvaVelType.Number, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("LinkButton", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ListHasParentMember", CalvaVelType.Boolean, CalvaVelType.ListName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ListLabel", CalvaVelType.String, CalvaVelType.ListName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ListLabelsArray", CalvaVelType.String, CalvaVelType.ListName);
            functionSymbolTable.AddFunctionSymbol("ListLength", CalvaVelType.Number, CalvaVelType.ListName);
            functionSymbolTable.AddFunctionSymbol("ListValue", CalvaVelType.Number, CalvaVelType.ListName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ListValuesArray", CalvaVelType.String, CalvaVelType.ListName);
            functionSymbolTable.AddFunctionSymbol("Ln", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Log10", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("LoopIteration", CalvaVelType.Number);
            // Each loop function has two forms, with no argument or with a loop typed Loop, so
            // LoopValue() and LoopValue(a loop name) both match.
            functionSymbolTable.AddFunctionSymbol("LoopIteration", CalvaVelType.Number, CalvaVelType.Loop);
            functionSymbolTable.AddFunctionSymbol("LoopLabel", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("LoopLabel", CalvaVelType.String, CalvaVelType.Loop);
            functionSymbolTable.AddFunctionSymbol("LoopValue", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("LoopValue", CalvaVelType.Number, CalvaVelType.Loop);
            functionSymbolTable.AddFunctionSymbol("MaxDiffCurrentSet", CalvaVelType.Number);
            // MaxDiffDesignLabel and MaxDiffDesignValue take the question through QuestionName,
            // whereas the rank, fit and score functions below take the exercise typed MaxDiff.
            functionSymbolTable.AddFunctionSymbol("MaxDiffDesignLabel", CalvaVelType.String, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("MaxDiffDesignValue", CalvaVelType.Number, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("MaxDiffRankAttLabel", CalvaVelType.String, CalvaVelType.MaxDiff, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("MaxDiffRankAttValue", CalvaVelType.Number, CalvaVelType.MaxDiff, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("MaxDiffRLH", CalvaVelType.Number, CalvaVelType.MaxDiff);
            functionSymbolTable.AddFunctionSymbol("MaxDiffRSQ", CalvaVelType.Number, CalvaVelType.MaxDiff);
            functionSymbolTable.AddFunctionSymbol("MaxDiffScore", CalvaVelType.Number, CalvaVelType.MaxDiff, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("MaxDiffTotalSets", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("MaxDiffVersion", CalvaVelType.String);
            // Mid needs a text and two numbers, and this is its only form.
            functionSymbolTable.AddFunctionSymbol("Mid", CalvaVelType.String, CalvaVelType.String, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("NumberToBoolean", CalvaVelType.Boolean, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("NumberToString", CalvaVelType.String, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("NumChecked", CalvaVelType.Number, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("OperatingSystem", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("PageNumber", CalvaVelType.Number);
            // PageTime takes one or two numbers.
            functionSymbolTable.AddFunctionSymbol("PageTime", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("PageTime", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            // PopUp takes two texts followed by two numbers, with no shorter form.
            functionSymbolTable.AddFunctionSymbol("PopUp", CalvaVelType.String, CalvaVelType.String, CalvaVelType.String, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Power", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ProgressBar", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ProgressBarOff", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ProgressBarSet", CalvaVelType.String, CalvaVelType.Number);
            // PureTextBuyerAPI needs exactly four String arguments.
            functionSymbolTable.AddFunctionSymbol("PureTextBuyerAPI", CalvaVelType.String, CalvaVelType.String, CalvaVelType.String, CalvaVelType.String, CalvaVelType.String);
            // SurveySettingsJSON takes a question name and returns String.
            functionSymbolTable.AddFunctionSymbol("SurveySettingsJSON", CalvaVelType.String, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("QuestionName", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("QuotaCellCompletes", CalvaVelType.Number, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("QuotaCellLimit", CalvaVelType.Number, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("QuotaCellName", CalvaVelType.String, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("QuotaCellRemaining", CalvaVelType.Number, CalvaVelType.QuestionName, CalvaVelType.Number);
            // These two overloads let the second argument be a number or a text, so
            // RadioSelect(Q1, 2) and RadioSelect(Q1, "2") both type-check.
            functionSymbolTable.AddFunctionSymbol("RadioSelect", CalvaVelType.String, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("RadioSelect", CalvaVelType.String, CalvaVelType.QuestionName, CalvaVelType.String);
            // RandNum has one-argument and three-argument forms only, so a call with two numbers
            // matches no overload.
            functionSymbolTable.AddFunctionSymbol("RandNum", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("RandNum", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("RemovePrevious", CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("RespNum", CalvaVelType.Number);
            // Round takes one or two numbers, and RoundToNumber takes two or three, so
            // RoundToNumber with a single argument fails.
            functionSymbolTable.AddFunctionSymbol("Round", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Round", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("RoundToNumber", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("RoundToNumber", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            // SetValue returns Void in all three forms, and the second argument may be a Number, a
            // String or a Boolean.
            functionSymbolTable.AddFunctionSymbol("SetValue", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("SetValue", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("SetValue", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("Shown", CalvaVelType.Boolean, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("Sqrt", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("StringToNumber", CalvaVelType.Number, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("StudyName", CalvaVelType.String);
            // SysRand takes either no arguments or two numbers.
            functionSymbolTable.AddFunctionSymbol("SysRand", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("SysRand", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("SystemTime", CalvaVelType.Number);
            // TextExists is the only text function here that returns Boolean from two strings.
            functionSymbolTable.AddFunctionSymbol("TextExists", CalvaVelType.Boolean, CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ToLower", CalvaVelType.String, CalvaVelType.String);
            // ToolTip grows from two texts to five arguments, one type at a time. The Boolean is
            // accepted only as the fifth argument, after both numbers.
            functionSymbolTable.AddFunctionSymbol("ToolTip", CalvaVelType.String, CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("ToolTip", CalvaVelType.String, CalvaVelType.String, CalvaVelType.String, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ToolTip", CalvaVelType.String, CalvaVelType.String, CalvaVelType.String, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ToolTip", CalvaVelType.String, CalvaVelType.String, CalvaVelType.String, CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Boolean);
            functionSymbolTable.AddFunctionSymbol("ToUpper", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("TotalPages", CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("UserAgent", CalvaVelType.String);
            // Value repeats the GetValue pair: one question name, returning either Number or
            // String.
            functionSymbolTable.AddFunctionSymbol("Value", CalvaVelType.Number, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("Value", CalvaVelType.String, CalvaVelType.QuestionName);
            // WriteLog takes a text, with an optional Number as a second argument, and returns
            // Void.
            functionSymbolTable.AddFunctionSymbol("WriteLog", CalvaVelType.Void, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("WriteLog", CalvaVelType.Void, CalvaVelType.String, CalvaVelType.Number);

            // Constructed-list instructions.
            functionSymbolTable.AddFunctionSymbol("ADD", CalvaVelType.Void, CalvaVelType.ListName);
            // ADD takes a list name followed by zero, one or two numbers, which gives three
            // overloads including the one just above.
            functionSymbolTable.AddFunctionSymbol("ADD", CalvaVelType.Void, CalvaVelType.ListName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ADD", CalvaVelType.Void, CalvaVelType.ListName, CalvaVelType.Number, CalvaVelType.Number);
            // AddSorted takes a question name with an optional Number.
            functionSymbolTable.AddFunctionSymbol("AddSorted", CalvaVelType.Void, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("AddSorted", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            // AIC, ANC and RIC all take a question name followed by zero, one or two numbers.
            functionSymbolTable.AddFunctionSymbol("AIC", CalvaVelType.Void, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("AIC", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("AIC", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number, CalvaVelType.Number);
            // AIE, AIG, AIL and ANE take exactly a question name and a Number.
            functionSymbolTable.AddFunctionSymbol("AIE", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            // Each LoopList variant puts a Loop before the question name and the Number, so it
            // takes three arguments where its plain form takes two.
            functionSymbolTable.AddFunctionSymbol("AIELoopList", CalvaVelType.Void, CalvaVelType.Loop, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("AIG", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("AIGLoopList", CalvaVelType.Void, CalvaVelType.Loop, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("AIL", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("AILLoopList", CalvaVelType.Void, CalvaVelType.Loop, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ANC", CalvaVelType.Void, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("ANC", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ANC", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ANE", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ANELoopList", CalvaVelType.Void, CalvaVelType.Loop, CalvaVelType.QuestionName, CalvaVelType.Number);
            // BanditMaxDiff takes the MaxDiff exercise with one or two numbers.
            functionSymbolTable.AddFunctionSymbol("BanditMaxDiff", CalvaVelType.Void, CalvaVelType.MaxDiff, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("BanditMaxDiff", CalvaVelType.Void, CalvaVelType.MaxDiff, CalvaVelType.Number, CalvaVelType.Number);
            // Insert puts the Number before the list name, the reverse of ADD, and then allows
            // zero, one or two more numbers.
            functionSymbolTable.AddFunctionSymbol("Insert", CalvaVelType.Void, CalvaVelType.Number, CalvaVelType.ListName);
            functionSymbolTable.AddFunctionSymbol("Insert", CalvaVelType.Void, CalvaVelType.Number, CalvaVelType.ListName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Insert", CalvaVelType.Void, CalvaVelType.Number, CalvaVelType.ListName, CalvaVelType.Number, CalvaVelType.Number);
            // ListMax, ListMin and SetListLength each take exactly one Number.
            functionSymbolTable.AddFunctionSymbol("ListMax", CalvaVelType.Void, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("ListMin", CalvaVelType.Void, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Mirror", CalvaVelType.Void, CalvaVelType.ListName);
            functionSymbolTable.AddFunctionSymbol("Mirror", CalvaVelType.Void, CalvaVelType.ListName, CalvaVelType.Number);
            // ParentListName is the only function in this table that returns ListName, and the
            // only constructed-list entry that does not return Void.
            functionSymbolTable.AddFunctionSymbol("ParentListName", CalvaVelType.ListName);
            // Randomize accepts zero to three numbers, which gives four overloads.
            functionSymbolTable.AddFunctionSymbol("Randomize", CalvaVelType.Void);
            functionSymbolTable.AddFunctionSymbol("Randomize", CalvaVelType.Void, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Randomize", CalvaVelType.Void, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Randomize", CalvaVelType.Void, CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            // Remove takes a list name with up to two numbers, the same shape as ADD.
            functionSymbolTable.AddFunctionSymbol("Remove", CalvaVelType.Void, CalvaVelType.ListName);
            functionSymbolTable.AddFunctionSymbol("Remove", CalvaVelType.Void, CalvaVelType.ListName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Remove", CalvaVelType.Void, CalvaVelType.ListName, CalvaVelType.Number, CalvaVelType.Number);
            // Reverse, SortByLabel and SortByValue take no arguments.
            functionSymbolTable.AddFunctionSymbol("Reverse", CalvaVelType.Void);
            functionSymbolTable.AddFunctionSymbol("RIC", CalvaVelType.Void, CalvaVelType.QuestionName);
            functionSymbolTable.AddFunctionSymbol("RIC", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("RIC", CalvaVelType.Void, CalvaVelType.QuestionName, CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("SetListLength", CalvaVelType.Void, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("SortByLabel", CalvaVelType.Void);
            functionSymbolTable.AddFunctionSymbol("SortByValue", CalvaVelType.Void);
        }

        /// <summary>
        /// The data generator's value functions: random numbers in a range, random text from a
        /// mask or a regular expression, the answer of another field (a number or a text), and
        /// Ignore and Stop, which give no value.
        /// </summary>
        public static void AddDataGeneratorFunctions(
            this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable)
        {
            // Decimal and Integer are the only functions in this file that use the Integer type.
            // Decimal takes it as its third argument, and Integer returns it.
            functionSymbolTable.AddFunctionSymbol("Decimal", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Integer);
            functionSymbolTable.AddFunctionSymbol("Integer", CalvaVelType.Integer, CalvaVelType.Number, CalvaVelType.Number);
            // Ignore and Stop take no arguments and return Void.
            functionSymbolTable.AddFunctionSymbol("Ignore", CalvaVelType.Void);
            functionSymbolTable.AddFunctionSymbol("Mask", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("Regex", CalvaVelType.String, CalvaVelType.String);
            functionSymbolTable.AddFunctionSymbol("Stop", CalvaVelType.Void);
            // The return type of each overload follows its argument type: Value with a Number
            // argument returns Number, and with a String argument returns String. This differs
            // from the authoring Value, which takes a question name.
            functionSymbolTable.AddFunctionSymbol("Value", CalvaVelType.Number, CalvaVelType.Number);
            functionSymbolTable.AddFunctionSymbol("Value", CalvaVelType.String, CalvaVelType.String);
        }

        /// <summary>
        /// The analysis (data manager) scripts call the data manager's functions.
        /// </summary>
        public static void AddAnalysisFunctions(
            this IDictionary<string, ISet<TypeCheckFunctionSymbol>> functionSymbolTable)
        {
            // The whole analysis set comes from AddDataManagerFunctions, and nothing is added in
            // this method itself.
            functionSymbolTable.AddDataManagerFunctions();
        }
    }
}
