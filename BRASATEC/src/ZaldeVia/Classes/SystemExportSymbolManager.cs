/*
 * Builds the sys_ variables of an export: upload symbols that name each respondent-level or
 * generated field, plus the export columns and value labels they map to. LoadUploadSymbols returns
 * a set sequence of single fields, some gated by the project's format settings.
 * LoadRandomizationSymbols and LoadPageTimeSymbols generate one symbol per randomized block set,
 * page group, question group or page, repeated for each loop iteration through
 * LoadLoopedUploadSymbol. Each UploadSymbol carries a ToExportSymbols delegate that runs with an
 * export job, so a column's width depends on that job's FixedWidths flag. GetExportSymbol and
 * GetValueLabels rebuild columns and labels from a name alone, and FriendlyItems lists display
 * names under the same setting checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    using ValueLabel = ExportSymbol.ValueLabel;
    /// <summary>
    /// Every UploadSymbol built here sets Owner to this instance, and Category reports System for
    /// all of them. The only state is the project given to the constructor, so each call builds its
    /// lists afresh and calls can be repeated in any order.
    /// </summary>
    public class SystemExportSymbolManager : IManageExportSymbols, IDataOwner
    {
        /// <summary>
        /// Upload names of single system fields. The four constants ending in an underscore are
        /// prefixes: a number follows, then a loop suffix inside loops. For example, page 3 in loop
        /// trace [1] gives sys_pagetime_3.1.
        /// </summary>
        private const string SysElapsedTime = "sys_ElapsedTime";
        private const string SysInternalRespNum = "sys_InternalRespNum";
        private const string SysUserAgent = "sys_UserAgent";
        private const string SysBrowser = "sys_Browser";
        private const string SysOperatingSystem = "sys_OperatingSystem";
        private const string SysIPAddress = "sys_IPAddress";
        private const string SysScreenWidth = "sys_ScreenWidth";
        private const string SysJavaScript = "sys_UserJavaScript";
        private const string SysCapiDeviceId = "sys_CAPIDeviceID";
        private const string SysRespRemoved = "sys_RespRemoved";
        /// <summary>
        /// GetExportSymbol recognises generated names by these prefixes with StartsWith, testing
        /// them in a chain. A new prefix must not begin with an earlier one in that chain, or the
        /// earlier test would claim its names.
        /// </summary>
        private const string SysPageTime = "sys_pagetime_";
        private const string SysRandPage = "sys_randpage_";
        private const string SysRandQuestion = "sys_randquestion_";
        private const string SysRandBlocks = "sys_block_set_";

        // Evaluable X symbol names
        private const string SequentialRespNum = "* Sequential Respondent #";
        /// <summary>
        /// Display names returned by FriendlyItems. Being private, they are read only in this class
        /// and never serve as upload or export names, all of which start with sys_.
        /// </summary>
        private const string StartTime = "* Start Date/Time";
        private const string EndTime = "* End Date/Time";
        private const string ElapsedTime = "* Elapsed Time (seconds)";
        private const string InternalRespNum = "* Internal Respondent #";
        private const string RespStatus = "* Respondent Status";
        private const string DispCode = "* Disposition Code";
        private const string UserAgent = "* User Agent";
        private const string Browser = "* Browser";
        private const string OperatingSystem = "* Operating System";
        private const string IPAddress = "* IP Address";
        private const string ScreenWidth = "* Screen Width";
        private const string JavaScript = "* JavaScript";
        private const string PageTime = "* Page Time (seconds)";
        private const string RandBlocks = "* Randomized Blocks";
        private const string RandPages = "* Randomized Pages";
        private const string RandQuestions = "* Randomized Questions";
        private const string LastQuestion = "* Last Question";
        private const string RespRemoved = "* Respondent Removed";

        // field widths
        private const int DateTimeWidth = 50;
        /// <summary>
        /// Widths used mainly for fixed-width jobs. DateTimeWidth is also set when FixedWidths is
        /// false: on the time and time-stamp symbols of LoadUploadSymbols, on page times from
        /// LoadPageTimeSymbols, and on sys_StartTime and sys_EndTime in GetExportSymbol.
        /// </summary>
        private const int DispositionCodeWidth = 3;
        private const int ElapsedTimeWidth = 8;
        private const int InternalRespNumWidth = 9;
        private const int RespStatusWidth = 1;
        private const int SequentialRespNumWidth = 7;

        /// <summary>
        /// Every loader and GetExportSymbol read QuestionManager and FormatSettings from this
        /// project when they are called, not when this instance is built. Settings changed between
        /// calls therefore change what the next call returns.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        public SystemExportSymbolManager(ILighthouseProject lighthouseProject)
        {
            // No null check is made here; a null project makes the first member that reads it
            // throw NullReferenceException.
            _lighthouseProject = lighthouseProject;
        }

        /// <summary>
        /// Adds text upload symbols in three sections: one per randomized block set, one per
        /// randomized page group and one per randomized question group, each repeated for every
        /// loop trace around it. A section whose source list is empty adds nothing, so a project
        /// without randomization gets an empty list. Cancellation is checked once per set or group,
        /// before its loop expansion.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadRandomizationSymbols(SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // Filled only by the callbacks passed to LoadLoopedUploadSymbol. Those callbacks run
            // before that method returns, so the list is complete when it is returned below.
            var symbolTable = new List<UploadSymbol>();
            if (_lighthouseProject.QuestionManager.RandomBlocks.Count > 0)
            {
                var oQuestionManager = _lighthouseProject.QuestionManager;
                // Digit count of the highest page number: 9 pages give 1, and 120 pages give 3. It
                // sizes each block-set column below and is captured by that delegate.
                var iPageNumWidth = oQuestionManager.GetPageCount().ToString().Length;
                for (var iBlockSet = 0; iBlockSet < oQuestionManager.RandomBlocks.Count; iBlockSet++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // If the loop list for this set is null, LoadLoopedUploadSymbol makes one
                    // callback with an empty suffix, giving a bare name such as sys_block_set_1.
                    LoadLoopedUploadSymbol(oQuestionManager.GetLoopsGivenRandomBlockSet(iBlockSet), strLoopSuffix =>
                    {
                        // Names look like sys_block_set_2 for the second set, or
                        // sys_block_set_2.1.3 inside loops. The set number is based on 1, while iBlockSet
                        // is based on 0.
                        progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {SysRandBlocks}{(iBlockSet + 1)}{strLoopSuffix}"));
                        // The values the delegate needs are fixed in ToExportSymbolArgs: the name
                        // first, then the block count, and the delegate casts oValues[0] and
                        // oValues[1] in that order. Reading iBlockSet inside the delegate instead
                        // would depend on when it runs, because a for loop variable is one
                        // variable shared by all iterations.
                        symbolTable.Add(new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = $"{SysRandBlocks}{(iBlockSet + 1)}{strLoopSuffix}",
                            UploadType = "text",
                            Owner = this,
                            Verifier = new EmptyVerifier() { FieldType = $"{SysRandBlocks}{(iBlockSet + 1)}{strLoopSuffix}" },
                            ToExportSymbolArgs = new object[] { $"{SysRandBlocks}{(iBlockSet + 1)}{strLoopSuffix}", oQuestionManager.RandomBlocks[iBlockSet].Blocks.Count },
                            ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                            {
                                // The column name is the full generated name, including set number
                                // and loop suffix, so every loop iteration gets its own column.
                                var oExportSymbol = new ExportSymbol
                                {
                                    Name = (string)oValues[0],
                                    ExportType = ExportFieldType.String,
                                    VariableLabel = "Randomized Block Numbers"
                                };
                                if (oJob.FixedWidths)
                                {
                                    // Each block takes the page-number width plus one character.
                                    // With 120 pages (width 3) and 5 blocks in the set, the width
                                    // is 4 × 5 = 20.
                                    oExportSymbol.Width = (iPageNumWidth + 1) * (int)oValues[1];
                                }
                                // Every export symbol in this class is tagged with its own name.
                                oExportSymbol.DataTags.Add(oExportSymbol.Name);
                                return new List<ExportSymbol> { oExportSymbol };
                            }
                        });
                    });
                }
            }

            // Page groups are first turned into lists of page numbers. Each group's symbol is
            // named after the first number in its list, so a group starting at page 7 gives
            // sys_randpage_7.
            if (_lighthouseProject.QuestionManager.RandomPages.Count > 0)
            {
                var oQuestionManager = _lighthouseProject.QuestionManager;
                var oPages = oQuestionManager.RandomSequenceArrayToPageNums(oQuestionManager.RandomPages, false);
                // The page numbers are raised by one only for the Dp context and only when no
                // question is a login question. LoadPageTimeSymbols numbers pages after putting a
                // login question and page break in front when none exists, and this shift matches
                // that: a group [3, 4] becomes [4, 5] and is named sys_randpage_4.
                if (enumType == SymbolUsageContext.Dp)
                {
                    var blnHasLoginQuestion = oQuestionManager.Any(q => q.QuestionType == QuestionType.Login);
                    if (!blnHasLoginQuestion)
                    {
                        // ReSharper disable once ForCanBeConvertedToForeach (the inner loop modifies oPages, so can't use foreach for inner loop)
                        for (var i = 0; i < oPages.Count; i++)
                        {
                            for (var j = 0; j < oPages[i].Count; j++)
                            {
                                // The values are changed inside oPages itself, so the names and
                                // ToExportSymbolArgs built below use the shifted numbers.
                                oPages[i][j]++;
                            }
                        }
                    }
                }
                // The loop runs over oPages, the converted list, rather than RandomPages; it
                // relies on both having one entry per group, because GetLoopsGivenRandomPagesGroup
                // is indexed with the same iPageGroup.
                for (var iPageGroup = 0; iPageGroup < oPages.Count; iPageGroup++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    LoadLoopedUploadSymbol(oQuestionManager.GetLoopsGivenRandomPagesGroup(iPageGroup), (strLoopSuffix) =>
                    {
                        // iPageGroup and oPages are read while the callback runs, which happens
                        // before LoadLoopedUploadSymbol returns, so both still refer to this
                        // group.
                        progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {SysRandPage}{oPages[iPageGroup][0]}{strLoopSuffix}"));
                        // The whole oPages list is stored as the second argument, not only this
                        // group. The fixed width below therefore follows the number of entries in
                        // oPages, not this group's size.
                        symbolTable.Add(new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = $"{SysRandPage}{oPages[iPageGroup][0]}{strLoopSuffix}",
                            UploadType = "text",
                            Owner = this,
                            Verifier = new EmptyVerifier { FieldType = $"{SysRandPage}{oPages[iPageGroup][0]}{strLoopSuffix}" },
                            ToExportSymbolArgs = new object[] { $"{SysRandPage}{oPages[iPageGroup][0]}{strLoopSuffix}", oPages },
                            ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                            {
                                var oExportSymbol = new ExportSymbol
                                {
                                    Name = (string)oValues[0],
                                    ExportType = ExportFieldType.String,
                                    VariableLabel = "Randomized Pages"
                                };
                                if (oJob.FixedWidths)
                                {
                                    // new string(' ', n).Length is just n, so the width is five
                                    // times oPages.Count: 3 entries give 15.
                                    oExportSymbol.Width = new string(' ', ((IntegerTupleList)oValues[1]).Count * 5).Length;      // given 135 pages, a string for all pages takes 675 characters
                                }
                                oExportSymbol.DataTags.Add(oExportSymbol.Name);
                                return new List<ExportSymbol> { oExportSymbol };
                            }
                        });
                    });
                }
            }

            if (_lighthouseProject.QuestionManager.RandomQuestions.Count > 0)
            {
                var oQuestionManager = _lighthouseProject.QuestionManager;
                // Question groups are used as stored: there is no conversion to page numbers and
                // no Dp shift, unlike page groups above.
                for (var iQuestionGroup = 0; iQuestionGroup < oQuestionManager.RandomQuestions.Count; iQuestionGroup++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    LoadLoopedUploadSymbol(oQuestionManager.GetLoopsGivenRandomQuestionsGroup(iQuestionGroup), strLoopSuffix =>
                    {
                        // The group is named by the Question1 value of its first question.
                        // RandomQuestions[iQuestionGroup] is read while the callback runs synchronously, so iQuestionGroup
                        // still points at this group.
                        progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {SysRandQuestion}{oQuestionManager.RandomQuestions[iQuestionGroup].Question1}{strLoopSuffix}"));
                        symbolTable.Add(new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = $"{SysRandQuestion}{oQuestionManager.RandomQuestions[iQuestionGroup].Question1}{strLoopSuffix}",
                            UploadType = "text",
                            Owner = this,
                            Verifier = new EmptyVerifier() { FieldType = $"{SysRandQuestion}{oQuestionManager.RandomQuestions[iQuestionGroup].Question1}{strLoopSuffix}" },
                            ToExportSymbolArgs = new object[] { $"{SysRandQuestion}{oQuestionManager.RandomQuestions[iQuestionGroup].Question1}{strLoopSuffix}" },
                            ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                            {
                                var oExportSymbol = new ExportSymbol
                                {
                                    Name = (string)oValues[0],
                                    ExportType = ExportFieldType.String,
                                    VariableLabel = "Randomized Questions"
                                };
                                if (oJob.FixedWidths)
                                {
                                    // Question group columns get 250 characters whatever the group
                                    // size, the same value the sys_randquestion_ branch of
                                    // GetExportSymbol uses.
                                    oExportSymbol.Width = 250;
                                }
                                oExportSymbol.DataTags.Add(oExportSymbol.Name);
                                return new List<ExportSymbol>() { oExportSymbol };
                            }
                        });
                    });
                }
            }
            
            // Callers that enumerate the result see block sets first, then page groups, then
            // question groups, each in index order.
            return symbolTable;
        }

        /// <summary>
        /// When FormatSettings.SaveTimePerPage is on, adds one int upload symbol per page, named
        /// sys_pagetime_ plus the page number from 1 and any loop suffix; otherwise it returns an
        /// empty list. Pages holding a termination question are skipped, so the numbers can have
        /// gaps: with four pages and a termination on page 3, only 1, 2 and 4 appear.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadPageTimeSymbols(SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var symbolTable = new List<UploadSymbol>();
            if (_lighthouseProject.FormatSettings.SaveTimePerPage)
            {
                // The inserts below are made on the object returned by Clone rather than on the
                // project's QuestionManager, which is read elsewhere in this class.
                var oQuestionManager = _lighthouseProject.QuestionManager.Clone();
                var blnHasLoginQuestion = oQuestionManager.Any(q => q.QuestionType == QuestionType.Login);
                if (!blnHasLoginQuestion)
                {
                    // A login question goes to index 0 and a page break to index 1, ahead of all
                    // existing questions, so the page count read below is taken after both
                    // inserts. The Dp branch of LoadRandomizationSymbols raises random page
                    // numbers by one for the same case.
                    oQuestionManager.Insert(0, new LoginQuestion());
                    // Program will fail if this page break has a name and also has the same name as another page break
                    var pageBreakName = Guid.NewGuid().ToString("N").Substring(0, 24);
                    oQuestionManager.Insert(1, new PageBreak { Name = pageBreakName });
                }
                // Page count is read once, after the inserts, and pages are numbered from 1, so
                // the loop runs from 1 to the count inclusive.
                for (int i = 1, iPageCount = oQuestionManager.GetPageCount(); i <= iPageCount; i++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // skip termination pages
                    if (oQuestionManager.GetQuestionsOnPage(i).Any(x => x.QuestionType == QuestionType.Termination))
                        continue;

                    // The base name is fixed per page and only the loop suffix varies between
                    // callbacks. A null loop list gives sys_pagetime_5 for page 5, and a trace [2]
                    // gives sys_pagetime_5.2.
                    var strUploadSymbolName = SysPageTime + i;
                    LoadLoopedUploadSymbol(oQuestionManager.GetLoopsGivenPageNum(i), (strLoopSuffix) =>
                    {
                        progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {strUploadSymbolName}{strLoopSuffix}"));
                        // Like sys_CheckSum, page-time symbols carry no Verifier. Their column
                        // always gets DateTimeWidth, with or without FixedWidths.
                        symbolTable.Add(new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = $"{strUploadSymbolName}{strLoopSuffix}",
                            UploadType = "int",
                            Owner = this,
                            ToExportSymbolArgs = new object[] { $"{strUploadSymbolName}{strLoopSuffix}" },
                            ToExportSymbols = (oJob, oRecodeMap, oValues) => new List<ExportSymbol>
                            {
                                new ExportSymbol
                                {
                                    // The column is named from oValues[0], the only item in
                                    // ToExportSymbolArgs, and the same string is added as its data
                                    // tag.
                                    Name = (string)oValues[0],
                                    ExportType = ExportFieldType.Numeric,
                                    VariableLabel = "Page Time",
                                    Width = DateTimeWidth
                                }.Also(x => x.DataTags.Add((string)oValues[0]))
                            }
                        });
                    });
                }
            }
            return symbolTable;
        }

        /// <summary>
        /// Calls oCreateUploadSymbols once per iteration trace of the given loops, or exactly once
        /// with an empty string when oLoops is null. The loops are reversed before IterateLoops
        /// expands them with the project's ListManager. Because every call happens before this
        /// method returns, callers may fill a local list from the callback and return it right
        /// after.
        /// </summary>
        private void LoadLoopedUploadSymbol(IEnumerable<Loop> oLoops, Action<string> oCreateUploadSymbols)
        {
            if (oLoops != null)
            {
                // iterating from last -> first loop, eg loops [0, 1, 2] will return [2, 1, 0]
                foreach (var aiLoopTrace in oLoops.Reverse().IterateLoops(_lighthouseProject.ListManager))
                {
                    // create one upload symbol per sublooper
                    // reformat suffix from being a loop trace to being a string
                    // looper sample = [0] becomes .0 and [1, 2, 3] becomes .1.2.3
                    var strLoopSuffix = "." +
                                        string.Join(".", aiLoopTrace);
                    // The callback runs right away inside this loop, not later. That is why the
                    // callers' lambdas can read their loop counter directly here.
                    oCreateUploadSymbols(strLoopSuffix);
                }
            }
            else
            {
                // With no loop list, one callback gets "", so the name carries no suffix, for
                // example sys_block_set_2.
                oCreateUploadSymbols("");
            }
        }

        /// <summary>
        /// Display names for the system fields, built afresh on each get. The user agent, IP
        /// address, page time and randomization entries use the same conditions that
        /// LoadUploadSymbols, LoadPageTimeSymbols and LoadRandomizationSymbols test before creating
        /// those symbols.
        /// </summary>
        public IEnumerable<string> FriendlyItems
        {
            get
            {
                var evaluableSymbols = new List<string>
                {
                    SequentialRespNum,
                    StartTime,
                    EndTime,
                    ElapsedTime,
                    InternalRespNum,
                    RespStatus,
                    DispCode,
                    LastQuestion,
                    JavaScript
                };
                // User agent, operating system and browser depend on one setting, just as the
                // three matching symbols do in LoadUploadSymbols.
                if (_lighthouseProject.FormatSettings.SaveUserAgent)
                {
                    evaluableSymbols.Add(UserAgent);
                    evaluableSymbols.Add(OperatingSystem);
                    evaluableSymbols.Add(Browser);
                }
                if (_lighthouseProject.FormatSettings.SaveIpAddress)
                {
                    evaluableSymbols.Add(IPAddress);
                }

                // Screen Width and Respondent Removed are added whatever the settings, with
                // Respondent Removed always last.
                evaluableSymbols.Add(ScreenWidth);
                if (_lighthouseProject.FormatSettings.SaveTimePerPage)
                {
                    evaluableSymbols.Add(PageTime);
                }
                if (_lighthouseProject.QuestionManager.RandomBlocks.Count > 0)
                {
                    evaluableSymbols.Add(RandBlocks);
                }
                if (_lighthouseProject.QuestionManager.RandomPages.Count > 0)
                {
                    evaluableSymbols.Add(RandPages);
                }
                if (_lighthouseProject.QuestionManager.RandomQuestions.Count > 0)
                {
                    evaluableSymbols.Add(RandQuestions);
                }
                evaluableSymbols.Add(RespRemoved);
                // A new list is returned each time, so a caller that changes it does not affect
                // later reads.
                return evaluableSymbols;
            }
        }

        /// <summary>
        /// Always an empty array: this class lists no names through this property.
        /// </summary>
        public IEnumerable<string> AllSymbolNames => Array.Empty<string>();

        /// <summary>
        /// Load the upload symbol table for the DP mode export
        /// </summary>
        /// <param name="lighthouseProject">The collection of all Items, Respondents, and Context for the to-be-exported Project</param>
        /// <param name="enumType">The usage context to load upload symbols for</param>
        /// <param name="progress">An object to keep track of and report progress to the UI</param>
        /// <param name="cancellationToken">The token that signals when the background task is supposed to be canceled</param>
        /// <returns>The table of system upload symbols you would expect to see in a DP mode export</returns>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(
            ILighthouseProject lighthouseProject,
            SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken)
        {
            // Symbols are added in a set order: respondent number, start and end times, elapsed
            // time, summed page times, time stamps, data source, status, removed flag, disposition
            // code, last question, JavaScript, then the user agent trio and IP address when
            // enabled, and finally screen width, previous-shown flag, checksum and device ID. The
            // settings for the optional ones come from the project held by this instance.
            var symbolTable = new List<UploadSymbol>();

            // A cancellation check comes before each symbol, so a cancel stops between symbols
            // with OperationCanceledException and the partly filled local list is dropped.
            cancellationToken.ThrowIfCancellationRequested();
            // Every progress report in this class passes 0 as the first argument; only the message
            // changes.
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_RespNum"));
            // Accepted values run from 1 to 999999999, at most nine digits, which fits the
            // nine-character InternalRespNumWidth used for fixed widths.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_RespNum",
                UploadType = "int",
                Verifier = new RangeVerifier<long> { FieldType = SysInternalRespNum, Min = 1, Max = 999999999 },
                Owner = this,
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_RespNum",
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "Internal Respondent Number"
                    };
                    if (oJob.FixedWidths)
                    {
                        oExportSymbol.Width = InternalRespNumWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_StartTime"));
            // UploadType is null while AccumulateType is text. The export column is a string with
            // DateTimeWidth set whatever FixedWidths says.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_StartTime",
                UploadType = null,
                AccumulateType = "text",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = "sys_StartTime" },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_StartTime",
                        ExportType = ExportFieldType.String,
                        VariableLabel = "Start Time",
                        Width = DateTimeWidth
                    };
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_EndTime"));
            // Built the same way as sys_StartTime; the two differ only in name and label.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_EndTime",
                UploadType = null,
                AccumulateType = "text",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = "sys_EndTime" },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_EndTime",
                        ExportType = ExportFieldType.String,
                        VariableLabel = "End Time",
                        Width = DateTimeWidth
                    };
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_ElapsedTime"));
            // Both AccumulateType and UploadType are set here, as for sys_SumPageTimes below.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = SysElapsedTime,
                AccumulateType = "text",
                UploadType = "int",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = SysElapsedTime },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = SysElapsedTime,
                        ExportType = ExportFieldType.String,
                        VariableLabel = "Elapsed Time",
                        Width = DateTimeWidth
                    };
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_SumPageTimes"));
            // sys_SumPageTimes has no name constant, display name or GetExportSymbol case. A
            // lookup of it by name reaches the fallback branch there and becomes a string column
            // labelled with its own name.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_SumPageTimes",
                AccumulateType = "text",
                UploadType = "int",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = "sys_SumPageTimes" },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_SumPageTimes",
                        ExportType = ExportFieldType.String,
                        VariableLabel = "Summed Page Times",
                        Width = DateTimeWidth
                    };
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_StartTimeStamp"));
            // The time stamps are numeric columns, unlike the string start and end times above,
            // but they get the same DateTimeWidth.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_StartTimeStamp",
                UploadType = "int",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = "sys_StartTimeStamp" },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_StartTimeStamp",
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "Start Time Stamp",
                        Width = DateTimeWidth
                    };
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_EndTimeStamp"));
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_EndTimeStamp",
                UploadType = "int",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = "sys_EndTimeStamp" },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_EndTimeStamp",
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "End Time Stamp",
                        Width = DateTimeWidth
                    };
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_DataSource"));
            // CategoryVerifier takes the field name and pairs of label and integer code. Each
            // AccumulateDataSource member supplies its ToDescription text as label and its enum
            // value as code.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_DataSource",
                UploadType = "int",
                Owner = this,
                Verifier = new CategoryVerifier(
                    "sys_DataSource",
                    new KeyValuePair<string, int>(AccumulateDataSource.Web.ToDescription(), (int)AccumulateDataSource.Web),
                    new KeyValuePair<string, int>(AccumulateDataSource.Capi.ToDescription(), (int)AccumulateDataSource.Capi),
                    new KeyValuePair<string, int>(AccumulateDataSource.PaperAndPencil.ToDescription(), (int)AccumulateDataSource.PaperAndPencil),
                    new KeyValuePair<string, int>(AccumulateDataSource.LocalTest.ToDescription(), (int)AccumulateDataSource.LocalTest),
                    new KeyValuePair<string, int>(AccumulateDataSource.AdminModuleTestMode.ToDescription(), (int)AccumulateDataSource.AdminModuleTestMode),
                    new KeyValuePair<string, int>(AccumulateDataSource.DataGenerator.ToDescription(), (int)AccumulateDataSource.DataGenerator)
                ),
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    // No width is set on this column, in either width mode.
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_DataSource",
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "Data collection source",
                    };
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                },
                ToValueLabels = (job, map, values) =>
                {
                    // These six labels match what GetValueLabels returns for sys_DataSource.
                    // Changing one list without the other gives different labels depending on
                    // which path labels the column.
                    return new List<ValueLabel>
                    {
                        new ValueLabel { Value = (int)AccumulateDataSource.Web, Label = AccumulateDataSource.Web.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.Capi, Label = AccumulateDataSource.Capi.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.PaperAndPencil, Label = AccumulateDataSource.PaperAndPencil.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.LocalTest, Label = AccumulateDataSource.LocalTest.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.AdminModuleTestMode, Label = AccumulateDataSource.AdminModuleTestMode.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.DataGenerator, Label = AccumulateDataSource.DataGenerator.ToDescription() },
                    };
                },
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_RespStatus"));
            // Only codes 2, 4 and 5 are listed; each is a single digit, which fits the
            // one-character RespStatusWidth.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_RespStatus",
                UploadType = "int",
                Owner = this,
                Verifier = new CategoryVerifier("sys_RespStatus", new KeyValuePair<string, int>("Incomplete", 2), new KeyValuePair<string, int>("Disqualified", 4), new KeyValuePair<string, int>("Qualified / Complete", 5)),
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_RespStatus",
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "Respondent Status"
                    };
                    if (oJob.FixedWidths)
                    {
                        oExportSymbol.Width = RespStatusWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                },
                ToValueLabels = (job, map, values) =>
                {
                    return new List<ValueLabel>
                    {
                        new ValueLabel { Value = 2, Label = "Incomplete" },
                        new ValueLabel { Value = 4, Label = "Disqualified" },
                        new ValueLabel { Value = 5, Label = "Qualified / Complete" }
                    };
                },
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_RespRemoved"));
            // Stored as bool with codes 1 for Yes and 0 for No; the fixed width of 1 holds either
            // digit.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = SysRespRemoved,
                UploadType = "bool",
                Owner = this,
                Verifier = new CategoryVerifier(SysRespRemoved, new KeyValuePair<string, int>("Yes", 1), new KeyValuePair<string, int>("No", 0)),
                ToExportSymbols = (job, recodeMap, values) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = SysRespRemoved,
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "RespRemoved"
                    };
                    if (job.FixedWidths)
                    {
                        oExportSymbol.Width = 1;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                },
                ToValueLabels = (job, map, values) =>
                {
                    return new List<ValueLabel>
                    {
                        new ValueLabel { Value = 1, Label = "Yes" },
                        new ValueLabel { Value = 0, Label = "No" },
                    };
                },
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_DispositionCode"));
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_DispositionCode",
                UploadType = "int",
                Owner = this,
                //Instantiate Verifier to only accept digits between 1 and 999999999.
                Verifier = new RangeVerifier<long> { FieldType = "sys_DispositionCode", Min = 1, Max = 999999999 },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_DispositionCode",
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "Disposition Code"
                    };
                    if (oJob.FixedWidths)
                    {
                        oExportSymbol.Width = DispositionCodeWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_LastQuestion"));
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_LastQuestion",
                UploadType = "text",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = "sys_LastQuestion" },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    // The lambda given to Also sets width 24 only when FixedWidths is on, the same
                    // value GetExportSymbol uses for this name.
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_LastQuestion",
                        ExportType = ExportFieldType.String,
                        VariableLabel = "Last Question",
                    }
                    .Also(x => { if (oJob.FixedWidths) x.Width = 24; });
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_UserJavaScript"));
            // 1 means On and 0 means Off. GetValueLabels returns the same pairs for this name,
            // with 0 listed first.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = SysJavaScript,
                UploadType = "bool",
                Owner = this,
                Verifier = new CategoryVerifier(SysJavaScript, new KeyValuePair<string, int>("On", 1), new KeyValuePair<string, int>("Off", 0)),
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = SysJavaScript,
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "JavaScript"
                    };
                    if (oJob.FixedWidths)
                    {
                        oExportSymbol.Width = 1;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                },
                ToValueLabels = (job, map, values) =>
                {
                    return new List<ValueLabel>
                    {
                        new ValueLabel { Value = 0, Label = "Off" },
                        new ValueLabel { Value = 1, Label = "On" },
                    };
                },
            });

            // The three user agent fields are added only when SaveUserAgent is on. FriendlyItems
            // tests the same setting, and each field uses a 250-character fixed width.
            if (_lighthouseProject.FormatSettings.SaveUserAgent)
            {
                cancellationToken.ThrowIfCancellationRequested();
                progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_UserAgent"));
                symbolTable.Add(new UploadSymbol
                {
                    SymbolUse = enumType,
                    Name = SysUserAgent,
                    UploadType = "text",
                    Owner = this,
                    Verifier = new EmptyVerifier { FieldType = SysUserAgent },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var oExportSymbol = new ExportSymbol
                        {
                            Name = SysUserAgent,
                            ExportType = ExportFieldType.String,
                            VariableLabel = "User Agent",
                        }
                        .Also(x => { if (oJob.FixedWidths) x.Width = 250; });
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                        return new List<ExportSymbol> { oExportSymbol };
                    }
                });
                cancellationToken.ThrowIfCancellationRequested();
                progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_OperatingSystem"));
                symbolTable.Add(new UploadSymbol
                {
                    SymbolUse = enumType,
                    Name = SysOperatingSystem,
                    UploadType = "text",
                    Owner = this,
                    Verifier = new EmptyVerifier { FieldType = SysOperatingSystem },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var oExportSymbol = new ExportSymbol
                        {
                            Name = SysOperatingSystem,
                            ExportType = ExportFieldType.String,
                            VariableLabel = "Operating System",
                        }
                        .Also(x => { if (oJob.FixedWidths) x.Width = 250; });
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                        return new List<ExportSymbol> { oExportSymbol };
                    }
                });
                cancellationToken.ThrowIfCancellationRequested();
                progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_Browser"));
                symbolTable.Add(new UploadSymbol
                {
                    SymbolUse = enumType,
                    Name = SysBrowser,
                    UploadType = "text",
                    Owner = this,
                    Verifier = new EmptyVerifier { FieldType = SysBrowser },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var oExportSymbol = new ExportSymbol
                        {
                            Name = SysBrowser,
                            ExportType = ExportFieldType.String,
                            VariableLabel = "Browser",
                        }
                        .Also(x => { if (oJob.FixedWidths) x.Width = 250; });
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                        return new List<ExportSymbol> { oExportSymbol };
                    }
                });
            }

            // The IP address symbol depends on SaveIpAddress alone, matching the IP Address entry
            // of FriendlyItems.
            if (_lighthouseProject.FormatSettings.SaveIpAddress)
            {
                cancellationToken.ThrowIfCancellationRequested();
                progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_IPAddress"));
                symbolTable.Add(new UploadSymbol
                {
                    SymbolUse = enumType,
                    Name = SysIPAddress,
                    UploadType = "text",
                    Owner = this,
                    Verifier = new EmptyVerifier { FieldType = SysIPAddress },
                    ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var oExportSymbol = new ExportSymbol
                        {
                            Name = SysIPAddress,
                            ExportType = ExportFieldType.String,
                            VariableLabel = "IP Address",
                        }
                        .Also(x => { if (oJob.FixedWidths) x.Width = 250; });
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                        return new List<ExportSymbol> { oExportSymbol };
                    }
                });
            }

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_ScreenWidth"));
            // Screen width uses four characters in fixed-width jobs, the same width
            // GetExportSymbol gives this name.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = SysScreenWidth,
                UploadType = "int",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = SysScreenWidth },
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = SysScreenWidth,
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "Screen Width"
                    };
                    if (oJob.FixedWidths)
                    {
                        oExportSymbol.Width = 4;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                },
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_ShowPrev"));
            // 1 means Yes and 0 means No. GetValueLabels returns these labels under the literal
            // name sys_ShowPrev.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_ShowPrev",
                UploadType = "bool",
                Owner = this,
                Verifier = new CategoryVerifier(SysJavaScript, new KeyValuePair<string, int>("Yes", 1), new KeyValuePair<string, int>("No", 0)),
                ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = "sys_ShowPrev",
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = "Previous Shown",
                    };
                    if (oJob.FixedWidths)
                    {
                        oExportSymbol.Width = 1;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    return new List<ExportSymbol> { oExportSymbol };
                },
                ToValueLabels = (job, map, values) =>
                {
                    return new List<ValueLabel>
                    {
                        new ValueLabel { Value = 0, Label = "No" },
                        new ValueLabel { Value = 1, Label = "Yes" },
                    };
                },
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_CheckSum"));
            // Only context, name, type and owner are set: this symbol has no Verifier,
            // ToExportSymbols or ToValueLabels delegate.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = "sys_CheckSum",
                UploadType = "int",
                Owner = this
            });

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, "Loading upload symbol sys_CAPIDeviceID"));
            // The device ID is a string column, 36 characters wide in fixed-width jobs. Its data
            // tag is added from the constant, which is the same string as Name.
            symbolTable.Add(new UploadSymbol
            {
                SymbolUse = enumType,
                Name = SysCapiDeviceId,
                UploadType = "text",
                Owner = this,
                Verifier = new EmptyVerifier { FieldType = SysCapiDeviceId },
                ToExportSymbols = (oJob, oMap, oValues) =>
                {
                    var oExportSymbol = new ExportSymbol
                    {
                        Name = SysCapiDeviceId,
                        ExportType = ExportFieldType.String,
                        VariableLabel = "CAPI Device ID",
                    }
                    .Also(x => { if (oJob.FixedWidths) x.Width = 36; });
                    oExportSymbol.DataTags.Add(SysCapiDeviceId);
                    return new List<ExportSymbol> { oExportSymbol };
                }
            });

            return symbolTable;
        }
        /// <summary>
        /// Reported as System for every symbol this class owns.
        /// </summary>
        public DataCategory Category => DataCategory.System;
        /// <summary>
        /// Returns value labels for four names only: sys_RespStatus, sys_UserJavaScript,
        /// sys_ShowPrev and sys_DataSource. Any other name, including null, reaches default and
        /// gets null rather than an empty list, so callers must test for null.
        /// </summary>
        public IList<ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            switch (exportName)
            {
                case "sys_RespStatus":
                    // A new array is built on each call. As an array it has a fixed size, so Add
                    // or Remove on the returned IList throws NotSupportedException.
                    return new[]
                    {
                        new ValueLabel { Value = 2, Label = "Incomplete" },
                        new ValueLabel { Value = 4, Label = "Disqualified" },
                        new ValueLabel { Value = 5, Label = "Qualified / Complete" }
                    };
                case SysJavaScript:
                    return new[]
                    {
                        new ValueLabel { Value = 0, Label = "Off" },
                        new ValueLabel { Value = 1, Label = "On" },
                    };
                case "sys_ShowPrev":
                    return new[]
                    {
                        new ValueLabel { Value = 0, Label = "No" },
                        new ValueLabel { Value = 1, Label = "Yes" },
                    };
                case "sys_DataSource":
                    return new[]
                    {
                        new ValueLabel { Value = (int)AccumulateDataSource.Web, Label = AccumulateDataSource.Web.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.Capi, Label = AccumulateDataSource.Capi.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.PaperAndPencil, Label = AccumulateDataSource.PaperAndPencil.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.LocalTest, Label = AccumulateDataSource.LocalTest.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.AdminModuleTestMode, Label = AccumulateDataSource.AdminModuleTestMode.ToDescription() },
                        new ValueLabel { Value = (int)AccumulateDataSource.DataGenerator, Label = AccumulateDataSource.DataGenerator.ToDescription() },
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds one export column from a name alone. Exact names are matched first. In default,
        /// generated names are matched by prefix, and any other name becomes a string column
        /// labelled with itself. sys_StartTimeStamp, sys_EndTimeStamp, sys_SumPageTimes,
        /// sys_DataSource, sys_RespRemoved, sys_ShowPrev, sys_CheckSum and sys_CAPIDeviceID have no
        /// case and reach that fallback.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string symbolName, ICreateExportSymbols exportType, RecodeMap recodeMap)
        {
            // The exact-name cases fill in this instance; the default branch replaces it with a
            // new one.
            var oExportSymbol = new ExportSymbol();

            switch (symbolName)
            {
                // sys_SequentialRespNum has a case here but is not among the symbols
                // LoadUploadSymbols creates.
                case "sys_SequentialRespNum":
                    oExportSymbol.Name = "sys_SequentialRespNum";
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "Sequential Respondent Number";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = SequentialRespNumWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                // Start and end times are DateTime columns here and always get DateTimeWidth,
                // whatever FixedWidths says.
                case "sys_StartTime":
                    oExportSymbol.Name = "sys_StartTime";
                    oExportSymbol.ExportType = ExportFieldType.DateTime;
                    oExportSymbol.VariableLabel = "Start Time";
                    oExportSymbol.Width = DateTimeWidth;
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_EndTime":
                    oExportSymbol.Name = "sys_EndTime";
                    oExportSymbol.ExportType = ExportFieldType.DateTime;
                    oExportSymbol.VariableLabel = "End Time";
                    oExportSymbol.Width = DateTimeWidth;
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                // Elapsed time gets the eight-character ElapsedTimeWidth, and only in fixed-width
                // jobs.
                case SysElapsedTime:
                    oExportSymbol.Name = SysElapsedTime;
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "Elapsed Time (seconds)";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = ElapsedTimeWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_RespNum":
                    oExportSymbol.Name = "sys_RespNum";
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "Internal Respondent Number";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = InternalRespNumWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_RespStatus":
                    oExportSymbol.Name = "sys_RespStatus";
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "Respondent Status";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = RespStatusWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_DispositionCode":
                    oExportSymbol.Name = "sys_DispositionCode";
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "Disposition Code";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = DispositionCodeWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_LastQuestion":
                    oExportSymbol.Name = "sys_LastQuestion";
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "Last Question";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 24;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_AlphaRespNum":
                    oExportSymbol.Name = symbolName;
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "Alpha numeric respondent number";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 4; //the alpha resp num is limited to four characters
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                // User agent, browser, operating system and IP address all take 250 characters in
                // fixed-width jobs, the same width LoadUploadSymbols gives them.
                case SysUserAgent:
                    oExportSymbol.Name = SysUserAgent;
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "User Agent";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 250;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case SysBrowser:
                    oExportSymbol.Name = SysBrowser;
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "Browser";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 250;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case SysOperatingSystem:
                    oExportSymbol.Name = SysOperatingSystem;
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "Operating System";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 250;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case SysIPAddress:
                    oExportSymbol.Name = SysIPAddress;
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "IP Address";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 250;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case SysScreenWidth:
                    oExportSymbol.Name = SysScreenWidth;
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "Screen Width";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 4;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case SysJavaScript:
                    oExportSymbol.Name = SysJavaScript;
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "JavaScript";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 1;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_OriginalRespondentNumber":
                    oExportSymbol.Name = "sys_OriginalRespondentNumber";
                    oExportSymbol.ExportType = ExportFieldType.Numeric;
                    oExportSymbol.VariableLabel = "Original Respondent Number";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = InternalRespNumWidth;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_OriginalFile":
                    oExportSymbol.Name = "sys_OriginalFile";
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "Original Respondent Data File";
                    if (exportType.FixedWidths)
                    {
                        oExportSymbol.Width = 256;
                    }
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                case "sys_OriginalRespondentSignature":
                    oExportSymbol.Name = "sys_OriginalRespondentSignature";
                    oExportSymbol.ExportType = ExportFieldType.String;
                    oExportSymbol.VariableLabel = "Original Respondent Data Hash";
                    oExportSymbol.Width = 64; // 64 = length of a sha256 hex string (since a byte is 2 hex digits)
                    oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    break;
                // symbolName must not be null: a null name reaches this branch, and the first
                // StartsWith call throws NullReferenceException.
                default:
                    // Page-time names carry their page number and loop suffix after the prefix,
                    // for example sys_pagetime_5.2. Here the width is DateTimeWidth only in
                    // fixed-width jobs.
                    if (symbolName.StartsWith(SysPageTime))
                    {
                        oExportSymbol = new ExportSymbol
                        {
                            Name = symbolName,
                            ExportType = ExportFieldType.Numeric,
                            VariableLabel = "Page Time (milliseconds)"
                        };
                        if (exportType.FixedWidths)
                        {
                            oExportSymbol.Width = DateTimeWidth;
                        }
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    }
                    else if (symbolName.StartsWith(SysRandBlocks))
                    {
                        oExportSymbol = new ExportSymbol
                        {
                            Name = symbolName,
                            ExportType = ExportFieldType.String,
                            VariableLabel = "Randomized Blocks",
                        };
                        if (exportType.FixedWidths)
                        {
                            oExportSymbol.Width = 999;
                        }
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    }
                    else if (symbolName.StartsWith(SysRandPage))
                    {
                        oExportSymbol = new ExportSymbol
                        {
                            Name = symbolName,
                            ExportType = ExportFieldType.String,
                            VariableLabel = "Randomized Pages",
                        };
                        if (exportType.FixedWidths)
                        {
                            var oQuestionManager = _lighthouseProject.QuestionManager;
                            var oPages = oQuestionManager.RandomSequenceArrayToPageNums(oQuestionManager.RandomPages, false);
                            var intWidth = new string(' ', oPages.Count * 5).Length; // add 5 spaces per page
                            oExportSymbol.Width = intWidth;
                        }
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    }
                    else if (symbolName.StartsWith(SysRandQuestion))
                    {
                        oExportSymbol = new ExportSymbol
                        {
                            Name = symbolName,
                            ExportType = ExportFieldType.String,
                            VariableLabel = "Randomized Questions",
                        };
                        if (exportType.FixedWidths)
                        {
                            oExportSymbol.Width = 250;
                        }
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    }
                    else
                    {
                        oExportSymbol = new ExportSymbol
                        {
                            Name = symbolName,
                            ExportType = ExportFieldType.String,
                            VariableLabel = symbolName,
                        };
                        if (exportType.FixedWidths)
                        {
                            oExportSymbol.Width = 999;
                        }
                        oExportSymbol.DataTags.Add(oExportSymbol.Name);
                    }
                    break;
            }
            // Never null: unknown names still yield a string column, and only a null name stops
            // the method by throwing.
            return oExportSymbol;
        }
    }
}
