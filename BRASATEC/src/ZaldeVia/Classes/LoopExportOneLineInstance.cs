/*
 * Spreads one record across several CSV rows, one for each combination of loop counts of the
 * chosen loop and the loops that enclose its anchor question. WriteLoopHeader must run first. It
 * writes the header, builds an empty template DataTable with one row per loop-count combination,
 * and fills m_oLoopCntToRowIdx and m_iOuterLoopCnt. WriteLoopRecord then copies that template for
 * each record, puts every looping symbol into the row keyed by its leading loop counts, and writes
 * the rows out. The first symbol is never parsed as looping and is repeated in column 0 of every
 * row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Exports Loops where only 1 loop instance is contained per line.
    /// </summary>
    /// <seealso cref="LoopExporter" />
    public class LoopExportOneLineInstance : LoopExporter
    {
        #region Members
        /// <summary>
        /// Template table: column 0 holds the first symbol, then one int column per loop level,
        /// then one string column per distinct trimmed variable name. It holds loop counts only,
        /// never answers.
        /// </summary>
        private DataTable m_oOutputTable;
        /// <summary>The loop count to data table row index dictionary</summary>
        private Dictionary<string, int> m_oLoopCntToRowIdx;
        /// <summary>The outer most loop count</summary>
        private int m_iOuterLoopCnt;

        /// <summary>
        /// Used to find the loop by name and to supply the list manager that drives the loop-count
        /// combinations.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        #endregion

        #region Constructor
        public LoopExportOneLineInstance(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the loop to export.
        /// </summary>
        public string Loop { get; set; }
        #endregion

        #region Overrides
        protected override string FileExt => "_oneloopitemperline.csv";

        protected override void WriteLoopHeader(IList<ExportSymbol> oSymbolTable, IProgress<ProgressUpdate> progress)
        {
            // Rebuilt on every header, so a reused exporter starts with no columns or row keys
            // from an earlier export.
            m_oOutputTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            m_oLoopCntToRowIdx = new Dictionary<string, int>();



            // The first symbol gets its own string column. An empty symbol table makes this index
            // throw, and the Write wrapper then closes the file.
            m_oOutputTable.Columns.Add(oSymbolTable[0].Name, typeof(string));
            Writer.Write(FormatCsvValueHelpers.FormatCsvString(oSymbolTable[0].Name));

            progress?.Report(new ProgressUpdate(double.NaN, "Writing Loop One Line Instance Header "
                                                            + oSymbolTable[0].Name));

            // First throws if no loop has the name in Loop. The Write wrapper then closes the file
            // before the exception propagates.
            var oLoop = _lighthouseProject.QuestionManager.Loops.First(x => x.Name == Loop);
            var oLoops = _lighthouseProject.QuestionManager.GetLoopsGivenQuestionName(oLoop.AnchorQuestions.Question1).ToList();
            // After reversal, every loop ahead of the target in this list counts as an outer
            // level. TakeWhile stops at the target, so loops after it get no column.
            oLoops.Reverse();
            m_iOuterLoopCnt = 0;
            foreach (var oInnerLoop in oLoops.TakeWhile(l => !Equals(l, oLoop)))
            {
                m_iOuterLoopCnt++;
                m_oOutputTable.Columns.Add(oInnerLoop.Name, typeof(int));
                Writer.Write("," + FormatCsvValueHelpers.FormatCsvString(oInnerLoop.Name));
            }
            // This increment adds the target loop itself, so m_iOuterLoopCnt equals the number of
            // loop-count columns. For example, one outer loop plus the target gives 2.
            m_iOuterLoopCnt++;
            m_oOutputTable.Columns.Add(Loop, typeof(int));
            Writer.Write("," + FormatCsvValueHelpers.FormatCsvString(Loop));

            // Create the output table
            foreach (var strSymbol in oSymbolTable.Skip(1))
            {
                progress?.Report(new ProgressUpdate(double.NaN, "Processing Symbol '" + strSymbol.Name + "'"));

                var oMatch = LoopingVariableConstants.LoopingVariable.Match(strSymbol.Name);
                // Just take the name minus the looping extension part
                var strVarName = oMatch.Groups[1].Value;
                var strLoopInstances = string.Join(".", oMatch.Groups[2].Value.Split('.').Skip(m_iOuterLoopCnt + 1));
                if (strLoopInstances != "")
                {
                    strLoopInstances = "." + strLoopInstances;
                }
                strVarName += strLoopInstances;

                // Symbols that differ only in their loop-level counts map to the same name, so
                // each column is added once, in first-seen order.
                if (!m_oOutputTable.Columns.Contains(strVarName))
                {
                    progress?.Report(new ProgressUpdate(double.NaN, "Writing Loop One Line Instance Header "
                                                                    + strVarName));

                    m_oOutputTable.Columns.Add(strVarName, typeof(string));
                    Writer.Write("," + FormatCsvValueHelpers.FormatCsvString(strVarName));
                }
            }

            Writer.WriteLine();

            progress?.Report(new ProgressUpdate(double.NaN, "Calculating loop instances"));
            // These are the same loops as the count columns, outer levels then the target, so each
            // yielded array lines up with columns 1 onward.
            var vLoops = oLoops.Take(m_iOuterLoopCnt);
            foreach (var iLoopCounts in vLoops.IterateLoops(_lighthouseProject.ListManager))
            {
                // The key is a leading dot plus the counts joined by dots, for example '.2.3',
                // which matches how WriteLoopRecord rebuilds it from a symbol suffix. A repeated
                // combination makes Add throw.
                m_oLoopCntToRowIdx.Add("." + string.Join(".", iLoopCounts), m_oOutputTable.Rows.Count);
                var oRow = m_oOutputTable.NewRow();

                for (var i = 0; i < iLoopCounts.Length; i++)
                {
                    // The index is offset by one because column 0 belongs to the first symbol.
                    oRow.SetField(i + 1, iLoopCounts[i]);
                }
                m_oOutputTable.Rows.Add(oRow);
            }
        }

        /// <summary>
        /// Works on a copy of the template so answers from one record never carry into the next.
        /// Each call writes as many lines as the template has rows.
        /// </summary>
        protected override void WriteLoopRecord(IList<ExportSymbol> oSymbolTable)
        {
            // A copy of the output table so we don't break alter the orignal
            DataTable oSetOutputTable = m_oOutputTable.Copy();

            // BeginLoadData suspends notifications, index maintenance and constraints during the
            // many SetField calls below. EndLoadData restores them.
            oSetOutputTable.BeginLoadData();

            // This Row is the same for all rows
            for (var i = 0; i < oSetOutputTable.Rows.Count; i++)
            {
                // Cells store the FormatAns output as is, so they are already CSV-formatted when
                // the rows are joined below.
                oSetOutputTable.Rows[i].SetField(0, FormatAns(oSymbolTable[0]));
            }

            // set more variables to the copy
            foreach (var strSymbol in oSymbolTable.Skip(1))
            {
                var oMatch = LoopingVariableConstants.LoopingVariable.Match(strSymbol.Name);

                var strVarName = oMatch.Groups[1].Value;
                var strLoopInstances = oMatch.Groups[2].Value.Split('.');
                // Seq1.0.1.1.1.1
                // _Seq1aux.0.1.1_
                // [Seq1aux.0.1.1].0.1.1
                // Seq1aux.0.1_.1.1]_.1
                string strLoopCnts = string.Join(".", strLoopInstances.Take(m_iOuterLoopCnt + 1));
                string strExtraLoopCnts = string.Join(".", strLoopInstances.Skip(m_iOuterLoopCnt + 1));
                if (strExtraLoopCnts != "")
                {
                    strExtraLoopCnts = "." + strExtraLoopCnts;
                }
                strVarName += strExtraLoopCnts;

                // A key absent from m_oLoopCntToRowIdx makes the indexer throw
                // KeyNotFoundException, and a column name absent from the template makes SetField
                // throw. Either way, Write closes the file and rethrows.
                oSetOutputTable.Rows[m_oLoopCntToRowIdx[strLoopCnts]].SetField(strVarName,
                                                                               FormatAns(strSymbol));
            }

            oSetOutputTable.EndLoadData();
            foreach (var r in oSetOutputTable.AsEnumerable())
            {
                // Cells are joined without further quoting, and loop-count columns print as plain
                // integers.
                Writer.WriteLine(string.Join(",", r.ItemArray));
            }
        }
        #endregion
    }
}
