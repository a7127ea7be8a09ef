/*
 * Declares the question manager, an IList of IQuestion that also clones, listens for messages and
 * events, manages export symbols, prints, persists and prepares for preview. On top of the list it
 * offers queries by name prefix, page, loop and random block, page or question sequence, plus
 * QST-object builders, skip get and set, and verification into a caller's result list. Questions
 * are addressed both by int index and by name.
 */
using System;
using System.Collections.Generic;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

public interface IQuestionManager :
    IList<IQuestion>,
    ICloneable<IQuestionManager>,
    ICloneable,
    IMessageEventListener,
    IEventListener,
    IManageExportSymbols,
    IPrintSurvey,
    IPersistProjectData,
    IStudyNode,
    ISupportSurveyPreviewMode
{
    int LoopQstOffset { get; set; }

    LoopList Loops { get; set; }

    PrintSettings LoopsPS { get; set; }

    PrintSettings QuestionListPS { get; set; }

    PrintSettings QuestionsPS { get; set; }

    int QuotaQstOffset { get; set; }

    RandomizedBlockList RandomBlocks { get; set; }

    int RandomBlocksQstOffset { get; set; }

    PrintSettings RandomizationPS { get; set; }

    RandomSequenceList RandomPages { get; set; }

    RandomSequenceList RandomQuestions { get; set; }

    PrintSettings SettingPS { get; set; }

    PrintSettings SettingsDetailsPS { get; set; }

    PrintSettings SettingsErrorTextPS { get; set; }

    PrintSettings SettingsHeadPS { get; set; }

    PrintSettings SettingsJavaScriptPS { get; set; }

    PrintSettings SettingsLabelsPS { get; set; }

    PrintSettings SettingsListLogicPS { get; set; }

    PrintSettings SettingsSkipsPS { get; set; }

    PrintSettings ShowQuestionNamesGPS { get; set; }

    PrintSettings ShowVariableNamesGPS { get; set; }

    PrintSettings SkipsPS { get; set; }

    /// <summary>
    /// Defaults differ here: this count leaves page breaks out unless asked, while GetQuestionNames
    /// and GetQuestionTypes include them by default, so with defaults the count may not match the
    /// length of those sequences.
    /// </summary>
    int GetQuestionCount(bool includePageBreaks = false);

    IEnumerable<string> GetQuestionNames(bool includePageBreaks = true);

    IEnumerable<QuestionType> GetQuestionTypes(bool includePageBreaks = true);

    QuestionNameToIndexDictionary MapQuestionNamesToIndices();

    /// <summary>
    /// questionType is nullable and defaults to null, so a call can leave the type out entirely.
    /// </summary>
    int GetNextQuestionIdx(int questionIndex, QuestionType? questionType = null);

    IQuestion GetQuestionFromSymbol(ILighthouseProject lighthouseProject, string symbol);

    int CountQuestionsWithPrefix(string prefix);

    IEnumerable<string> GetQuestionNamesWithPrefix(string prefix);

    int GetFirstIdxWithPrefix(string prefix);

    int GetNextIdxWithPrefix(string prefix, int idx);

    int GetLastIdxWithPrefix(string prefix);

    int GetQuestionNumWithPrefix(string questionName, string prefix);

    int GetMaxQuestionNumWithPrefix(string prefix);

    /// <summary>
    /// The names the older forms use for CountQuestionsWithPrefix, GetFirstIdxWithPrefix,
    /// GetNextIdxWithPrefix and GetMaxQuestionNumWithPrefix.
    /// </summary>
    int GetNumQuestionsWithPrefix(string prefix);

    int GetFirstIdxOfPrefix(string prefix);

    int GetNextQuestionWithPrefix(string prefix, int idx);

    int GetMaxQuestionNumFromPrefix(string prefix);

    /// <summary>
    /// Unlike GetNextQuestionIdx, this takes the nested EQuestionType.Enum type instead of a
    /// nullable QuestionType, and puts the index second instead of first.
    /// </summary>
    int GetNextQuestionOfType(EQuestionType.Enum questionType, int questionIndex);

    /// <summary>
    /// By the parameter names both bounds are exclusive, so for bounds 2 and 5 only indices 3 and 4
    /// lie between.
    /// </summary>
    bool HasPrefixBetween(string prefix, int firstIndexExclusive, int lastIndexExclusive);

    bool IsPrefixInQuestionNumOrder(string prefix);

    IList<IQuestion> GetPrintedQuestions(PrintSurveyMethod enumPrintMethod, bool force = false);

    IEnumerable<string> GetAllUsedLists(ILighthouseProject lighthouseProject);

    int GetCiwFieldCount(ILighthouseProject lighthouseProject);

    int GetPageCount();

    int GetPageIndex(int questionIndex);

    bool IsFirstQuestionOnPage(int questionIndex);

    bool OnSamePage(int firstQuestionIndex, int secondQuestionIndex);

    bool OnSamePage(string firstQuestionName, string secondQuestionName);

    IEnumerable<IQuestion> GetQuestionsOnPage(int pageIndex);

    QuestionNameToIndexDictionary MapQuestionNamesToPageIndices();

    int CountPagesWithPrefix(string prefix);

    int GetFirstPageOfPrefix(string prefix);

    int GetLastPageOfPrefix(string prefix);

    SkipList GetSkips();

    void SetSkips(SkipList skips);

    int GetMaximumLoopDepth();

    /// <summary>
    /// Six lookups return loops for a question index, page index, question name, block set, or
    /// random page or question group, each as a list, so more than one loop can come back.
    /// </summary>
    IList<Loop> GetLoopsGivenIndex(int questionIdx);

    IList<Loop> GetLoopsGivenPageNum(int pageIdx);

    IList<Loop> GetLoopsGivenQuestionName(string questionName);

    IList<Loop> GetLoopsGivenRandomBlockSet(int blockSetIdx);

    IList<Loop> GetLoopsGivenRandomPagesGroup(int randomPagesGroupIdx);

    IList<Loop> GetLoopsGivenRandomQuestionsGroup(int randomQuestionsGroupIdx);

    IList<string> GetQuestionNamesWithLoopSuffixes(ILighthouseProject lighthouseProject);

    bool IsQuestionInvolvedInLoop(string questionName);

    bool IsQuestionInvolvedInLoop(int idx);

    bool AreQuestionsInSameRandomBlock(int lIdx1, int lIdx2);

    bool AreQuestionsInvolvedInSamePageRandomizationByIdx(int lIdx1, int lIdx2);

    int FindBlockSetForQuestion(int lQIdx);

    bool IsFirstQuestionOfFirstBlockInRandomBlockSet(int lIdx);

    /// <summary>
    /// lBadSetIdx is passed by ref, so the method can write a block set index into the caller's
    /// variable, and C# requires the caller to assign it before the call.
    /// </summary>
    bool IsPrefixPartiallyInRandomBlock(string strPrefix, ref int lBadSetIdx);

    bool IsQuestionInvolvedInPageRandomization(string strQuestion);

    bool IsQuestionInvolvedInPageRandomization(int lIdx);

    bool IsQuestionInvolvedInPageRandomizationExceptFirstByIdx(int lIdx);

    bool IsQuestionInvolvedInQuestionRandomization(string strQuestion);

    bool IsQuestionInvolvedInQuestionRandomization(int lIdx);

    bool IsQuestionInvolvedInQuestionRandomizationExceptFirstByIdx(int lIdx);

    void OrderRandomSequences();

    IntegerTupleList RandomSequenceArrayToPageNums(RandomSequenceList oSequenceArray, bool bRemoveMissing);

    /// <summary>
    /// Only this builder takes a script manager; the loop, quota and random-blocks builders take no
    /// arguments.
    /// </summary>
    IQstItem GetQstObject(ICalvaVelManager scriptManager);

    IQstItem GetLoopQstObject();

    IQstItem GetQuotaQstObject();

    IQstItem GetRandomBlocksQstObject();

    /// <summary>
    /// Sits beside the RemoveAt(int) inherited from IList; includePageBreak defaults to true when
    /// it is left out.
    /// </summary>
    void RemoveAt(int index, bool includePageBreak = true);

    void RemoveEmptyPages();

    void Reset();

    /// <summary>
    /// As with the list manager, results go into the passed errorQueryList instead of a return
    /// value.
    /// </summary>
    void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryList);
}
