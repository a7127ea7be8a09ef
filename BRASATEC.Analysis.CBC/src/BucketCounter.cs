/*
 * Counts, across respondents, how often each concept position in their choice tasks was chosen,
 * and renders the totals as a text table or into a report grid. Create fixes the response type,
 * none handling, task filter and build options once. Tally is then called per respondent; for each
 * included task it strips none, worst or best answers as the options ask, and passes the task to
 * one of three tally routines chosen by the none option. Those routines grow shared per-slot lists
 * on demand, so each list ends up as long as the largest task seen. Report and ReportToGrid read
 * the lists afterwards and lay out the same table in two forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC
{
    public class BucketCounter
    {
        /// <summary>
        /// Set at creation and fixed for the object's life; it decides between single-choice
        /// tallies and best/worst tallies in every tally routine and report.
        /// </summary>
        private ChoiceTaskResponseType _responseType;
        /// <summary>
        /// Picks the tally routine Tally uses and the table the reports print; Create replaces it
        /// with None whenever RemoveNoneOption is set.
        /// </summary>
        private ChoiceTaskNoneOption _noneOption;
        /// <summary>
        /// Null means every task is counted; otherwise it is asked once per task position.
        /// </summary>
        private IChoiceTaskListInfo _taskFilterInfo;
        /// <summary>
        /// A flags value, tested bit by bit with masks throughout the class.
        /// </summary>
        private BuildRespondentOptions _buildOptions;

        /// <summary>
        /// Each getter builds a new array from its list, so callers get a snapshot and cannot alter
        /// the running tallies. In the three concept lists slot 0 is the none slot and slot i is
        /// concept i; the dual response arrays are indexed from 0 by concept.
        /// </summary>
        public double[] ConceptChosen { get { return _conceptChosen.ToArray(); } }
        public double[] ConceptChosenBest { get { return _conceptChosenBest.ToArray(); } }
        public double[] ConceptChosenWorst { get { return _conceptChosenWorst.ToArray(); } }
        public int[] DualResponseWouldChoose { get { return _dualResponseWouldChoose.ToArray(); } }
        public int[] DualResponseWouldNotChoose { get { return _dualResponseWouldNotChoose.ToArray(); } }
        public int[] DualResponseMissing { get { return _dualResponseMissing.ToArray(); } }
        /// <summary>
        /// TallyDualResponse always extends the three dual lists together, so they share one
        /// length. Each entry is the sum of the three counts, e.g. 5 would choose, 2 would not and
        /// 1 missing give 8.
        /// </summary>
        public int[] DualResponseTotal
        {
            get
            {
                int[] retval = new int[_dualResponseWouldChoose.Count];

                for (int i = 0; i < retval.Length; i++)
                {
                    retval[i] = _dualResponseWouldChoose[i] + _dualResponseWouldNotChoose[i] + _dualResponseMissing[i];
                }

                return retval;
            }
        }

        /// <summary>
        /// Fractional choice shares for non-best/worst tasks: each counted task adds 1 in total,
        /// spread over its slots, so a slot holds an expected number of choices rather than a whole
        /// count.
        /// </summary>
        private List<double> _conceptChosen = new List<double>();
        /// <summary>
        /// Whole counts of best and worst picks per slot; only TallyBestWorst fills these.
        /// </summary>
        private List<double> _conceptChosenBest = new List<double>();
        private List<double> _conceptChosenWorst = new List<double>();

        /// <summary>
        /// Whole counts per concept, indexed from 0, split by the task's dual response answer.
        /// </summary>
        private List<int> _dualResponseWouldChoose = new List<int>();
        private List<int> _dualResponseWouldNotChoose = new List<int>();
        private List<int> _dualResponseMissing = new List<int>();

        /// <summary>
        /// Private, so every instance comes from Create, which applies the RemoveNoneOption rule.
        /// </summary>
        private BucketCounter()
        {

        }

        /// <summary>
        /// Returns a counter with empty tallies. When options carries RemoveNoneOption, the none
        /// option is stored as None whatever was passed, so the none-free tally path is used and no
        /// none row is printed.
        /// </summary>
        public static BucketCounter Create(ChoiceTaskResponseType response, ChoiceTaskNoneOption none, IChoiceTaskListInfo taskfilters, BuildRespondentOptions options = BuildRespondentOptions.Reserved)
        {
            if((options & BuildRespondentOptions.RemoveNoneOption) == BuildRespondentOptions.RemoveNoneOption)
            {
                none = ChoiceTaskNoneOption.None;
            }
            return new BucketCounter()
            {
                _responseType = response,
                _noneOption = none,
                _taskFilterInfo = taskfilters,
                _buildOptions = options
            };
        }

        public void Tally(CBCRespondent resp)
        {
            // The same index i is given to the filter, so the filter must be laid out by task
            // position.
            for (int i = 0; i < resp.TaskCount; i++)
            {
                if (_taskFilterInfo == null || _taskFilterInfo.GetIncludeTask(i))
                {
                    ChoiceTask task = resp.Tasks[i];

                    // With RemoveNoneOption set, Create has already forced _noneOption to None, so
                    // the task's own none concept index decides whether there is a none to strip.
                    if ((task.NoneConceptIndex > -1) && ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) == BuildRespondentOptions.RemoveNoneOption))
                    {
                        // Each step replaces task with a stripped copy, so the later steps and the
                        // tally routine all see the reduced task.
                        task = task.CopyWithoutNone();
                    }
                    // Worst and best removal apply only to best/worst studies; with both flags
                    // set, both kinds of answer are stripped before tallying.
                    if((_responseType == ChoiceTaskResponseType.BestWorst) && (_buildOptions & BuildRespondentOptions.RemoveWorstResponses) == BuildRespondentOptions.RemoveWorstResponses)
                    {
                        task = task.CopyWithoutWorst();
                    }
                    if ((_responseType == ChoiceTaskResponseType.BestWorst) && (_buildOptions & BuildRespondentOptions.RemoveBestResponses) == BuildRespondentOptions.RemoveBestResponses)
                    {
                        task = task.CopyWithoutBest();
                    }

                    // A none option other than these three leaves the task uncounted.
                    switch (_noneOption)
                    {
                        case ChoiceTaskNoneOption.None: TallyNoNone(task); break;
                        case ChoiceTaskNoneOption.Explicit: TallyNone(task); break;
                        case ChoiceTaskNoneOption.DualResponse: TallyDualResponse(task); break;
                    }
                }
            }
        }

        public string Report
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // The dual response table replaces the choice tables entirely; it has one row per
                // concept and no none row.
                if (_noneOption == ChoiceTaskNoneOption.DualResponse && ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption))
                {
                    sb.AppendLine("Total number of dual response choices in each response category:\nConcept      'Would Choose' 'Would Not Choose'       'Missing'           Total");
                    sb.AppendLine("------------------------------------------------------------------------");

                    for (int i = 0; i < DualResponseTotal.Length; i++)
                    {
                        int resp1 = _dualResponseWouldChoose[i];
                        int resp2 = _dualResponseWouldNotChoose[i];
                        int resp3 = _dualResponseMissing[i];
                        // Concepts are shown numbered from 1, although the dual lists are indexed
                        // from 0.
                        sb.AppendLine("{0,8} {1,15} {2,15} {3,15} {4,15}", (i + 1), resp1, resp2, resp3, DualResponseTotal[i]);
                    }
                }
                else
                {
                    if (_responseType == ChoiceTaskResponseType.BestWorst)
                    {
                        //total avoid div by 0
                        double bestTotal = double.Epsilon + _conceptChosenBest.Sum();
                        // Adding the smallest positive double keeps a list that sums to zero from
                        // giving NaN: each slot is then 0, and 0 / Epsilon is 0, so those rows
                        // print 0.00%. For non-zero sums the shift is far below the printed
                        // precision, e.g. best counts 3 and 7 still print 30.00% and 70.00%.
                        double worstTotal = double.Epsilon + _conceptChosenWorst.Sum();

                        sb.AppendLine("Total number of choices in each response category:");
                        sb.AppendLine("Concept     Number  Percent   Number  Percent");
                        sb.AppendLine("                 Best             Worst");
                        sb.AppendLine("-----------------------------------------------------");

                        // In this branch the Best columns are written as fixed zeros.
                        if ((_buildOptions & BuildRespondentOptions.RemoveBestResponses) == BuildRespondentOptions.RemoveBestResponses)
                        {

                            // Rows start at slot 1; slot 0 holds the none tally and, when shown,
                            // is printed last as the NONE row.
                            for (int i = 1; i < _conceptChosenBest.Count; i++)
                            {
                                sb.AppendLine("{0,9}{1,9:F1}{2,8:F2}%{3,9:F1}{4,8:F2}%", i, 0.0d, 0.0d, _conceptChosenBest[i], (_conceptChosenBest[i] / bestTotal) * 100);
                            }

                            // The NONE row appears only for an explicit none; under the other none
                            // options no tally routine writes slot 0.
                            if ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption && _noneOption == ChoiceTaskNoneOption.Explicit)
                            {
                                sb.AppendLine("     NONE{0,9:F1}{1,8:F2}%{2,9:F1}{3,8:F2}%", 0.0d, 0.0d, _conceptChosenBest[0], (_conceptChosenBest[0] / bestTotal) * 100);
                            }
                        }
                        else
                        {

                            for (int i = 1; i < _conceptChosenBest.Count; i++)
                            {
                                sb.AppendLine("{0,9}{1,9:F1}{2,8:F2}%{3,9:F1}{4,8:F2}%", i, _conceptChosenBest[i], (_conceptChosenBest[i] / bestTotal) * 100, _conceptChosenWorst[i], (_conceptChosenWorst[i] / worstTotal) * 100);
                            }
                            if ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption && _noneOption == ChoiceTaskNoneOption.Explicit)
                            {
                                sb.AppendLine("     NONE{0,9:F1}{1,8:F2}%{2,9:F1}{3,8:F2}%", _conceptChosenBest[0], (_conceptChosenBest[0] / bestTotal) * 100, _conceptChosenWorst[0], (_conceptChosenWorst[0] / worstTotal) * 100);
                            }
                        }
                    }
                    else
                    {
                        // Each counted task adds 1 in total, so this sum is the number of tasks
                        // with a non-zero response total. For example, 40 such tasks with 10
                        // shares going to concept 2 print 25.00% for it.
                        double total = double.Epsilon + _conceptChosen.Sum();

                        sb.AppendLine("Total number of choices in each response category:");
                        sb.AppendLine("Concept     Number  Percent");
                        sb.AppendLine("-----------------------------------------------------");

                        for (int i = 1; i < _conceptChosen.Count; i++)
                        {
                            sb.AppendLine("{0,9}{1,9:F1}{2,8:F2}%", i, _conceptChosen[i], (_conceptChosen[i] / total) * 100);
                        }
                        if ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption && _noneOption == ChoiceTaskNoneOption.Explicit)
                        {
                            sb.AppendLine("     NONE{0,9:F1}{1,8:F2}%", _conceptChosen[0], (_conceptChosen[0] / total) * 100);
                        }


                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Follows the same three layouts, branch conditions and Epsilon-guarded percentages as
        /// Report, but writes cell by cell into grid; each LineFeed ends a row, so a row's cells
        /// must all be written before it.
        /// </summary>
        public void ReportToGrid(IReportGrid grid)
        {
            if (_noneOption == ChoiceTaskNoneOption.DualResponse && ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption))
            {
                grid.Write("Total number of dual response choices in each response category:", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Title);
                grid.LineFeed();

                grid.Write("Concept", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                grid.Write("'Would Choose'", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                grid.Write("'Would Not Choose'", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                grid.Write("'Missing'", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                grid.Write("Total", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                grid.LineFeed();

                for (int i = 0; i < DualResponseTotal.Length; i++)
                {
                    int resp1 = _dualResponseWouldChoose[i];
                    int resp2 = _dualResponseWouldNotChoose[i];
                    int resp3 = _dualResponseMissing[i];
                    grid.Write(i + 1);
                    grid.Write(resp1);
                    grid.Write(resp2);
                    grid.Write(resp3);
                    grid.Write(DualResponseTotal[i]);
                    grid.LineFeed();
                }
            }
            else
            {
                if (_responseType == ChoiceTaskResponseType.BestWorst)
                {
                    //total avoid div by 0
                    double bestTotal = double.Epsilon + _conceptChosenBest.Sum();
                    double worstTotal = double.Epsilon + _conceptChosenWorst.Sum();

                    grid.Write("Total number of choices in each response category:", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Title);
                    grid.LineFeed();

                    grid.Write("Concept", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.Write("Number Best", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.Write("Percent Best", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.Write("Number Worst", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.Write("Percent Worst", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.LineFeed();

                    // Mirrors the text report: the Best cells are zeros in this branch.
                    if ((_buildOptions & BuildRespondentOptions.RemoveBestResponses) == BuildRespondentOptions.RemoveBestResponses)
                    {

                        for (int i = 1; i < _conceptChosenBest.Count; i++)
                        {
                            grid.Write(i);
                            grid.Write(0.0d);
                            grid.Write(0.0d);
                            grid.Write(_conceptChosenBest[i]);
                            grid.Write((_conceptChosenBest[i] / bestTotal) * 100);
                            grid.LineFeed();
                        }

                        if ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption && _noneOption == ChoiceTaskNoneOption.Explicit)
                        {
                            // The none row is labelled with text instead of a concept number in
                            // its first cell.
                            grid.Write("NONE");
                            grid.Write(0.0d);
                            grid.Write(0.0d);
                            grid.Write(_conceptChosenBest[0]);
                            grid.Write((_conceptChosenBest[0] / bestTotal) * 100);
                            grid.LineFeed();
                        }
                    }
                    else
                    {
                        for (int i = 1; i < _conceptChosenBest.Count; i++)
                        {
                            grid.Write(i);
                            grid.Write(_conceptChosenBest[i]);
                            grid.Write((_conceptChosenBest[i] / bestTotal) * 100);
                            grid.Write(_conceptChosenWorst[i]);
                            grid.Write((_conceptChosenWorst[i] / worstTotal) * 100);
                            grid.LineFeed();
                        }
                        if ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption && _noneOption == ChoiceTaskNoneOption.Explicit)
                        {
                            grid.Write("NONE");
                            grid.Write(_conceptChosenBest[0]);
                            grid.Write((_conceptChosenBest[0] / bestTotal) * 100);
                            grid.Write(_conceptChosenWorst[0]);
                            grid.Write((_conceptChosenWorst[0] / worstTotal) * 100);
                            grid.LineFeed();
                        }
                    }
                }
                else
                {
                    double total = double.Epsilon + _conceptChosen.Sum();

                    grid.Write("Total number of choices in each response category:", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Title);
                    grid.LineFeed();

                    grid.Write("Concept", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.Write("Number", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.Write("Percent", ReportGridAlignment.Center, ReportGridFontStyle.Regular, ReportGridCellStyles.BorderBottom);
                    grid.LineFeed();

                    for (int i = 1; i < _conceptChosen.Count; i++)
                    {
                        grid.Write(i);
                        grid.Write(_conceptChosen[i]);
                        grid.Write((_conceptChosen[i] / total) * 100);
                        grid.LineFeed();
                    }
                    if ((_buildOptions & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption && _noneOption == ChoiceTaskNoneOption.Explicit)
                    {
                        grid.Write("NONE");
                        grid.Write(_conceptChosen[0]);
                        grid.Write((_conceptChosen[0] / total) * 100);
                        grid.LineFeed();
                    }
                }
            }
        }

        //Choose All
        private void TallyNoNone(ChoiceTask task)
        {
            // Best/worst studies keep whole best and worst counts; every other response type goes
            // through the share split below.
            if (_responseType == ChoiceTaskResponseType.BestWorst)
            {
                TallyBestWorst(task);
            }
            else
            {
                if (task.HasResponse)
                {
                    int numConcepts = task.NumConcepts;
                    // Slot 0 is kept for the none tally, so concept i lands in slot i + 1 and the
                    // list needs numConcepts + 1 entries.
                    ExtendLength(ref _conceptChosen, numConcepts + 1);

                    //total avoid div by 0
                    double total = task.Responses.Sum();

                    // A task whose responses sum to zero adds nothing. Otherwise each concept gets
                    // its part of the task, e.g. responses 2, 1, 1 add 0.5, 0.25 and 0.25 to slots
                    // 1 to 3.
                    if (total != 0)
                    {
                        for (int i = 0; i < numConcepts; i++)
                        {
                            _conceptChosen[i + 1] += task.Responses[i] / total;
                        }
                    }

                }
            }
        }

        //Choose One
        private void TallyNone(ChoiceTask task)
        {
            // Same share split as TallyNoNone, except that the task's none concept is pulled out
            // into slot 0 and the other concepts are packed into slots 1 upward.
            if (_responseType == ChoiceTaskResponseType.BestWorst)
            {
                TallyBestWorst(task);
            }
            else
            {
                if (task.HasResponse)
                {
                    int numConcepts = task.NumConcepts;
                    // A task without a none concept needs a slot for each concept after slot 0.
                    ExtendLength(ref _conceptChosen, task.NoneConceptIndex > -1 ? numConcepts : numConcepts + 1);

                    //total avoid div by 0
                    double total = task.Responses.Sum();

                    if (total != 0)
                    {
                        // j1 walks only the non-none slots, so concepts after the none move down
                        // one place. With four concepts and the none at index 1, concepts 0, 2 and
                        // 3 go to slots 1, 2 and 3, and the none's share goes to slot 0.
                        int j1 = 1;

                        for (int i = 0; i < numConcepts; i++)
                        {
                            if (i != task.NoneConceptIndex)
                            {
                                _conceptChosen[j1++] += task.Responses[i] / total;
                            }
                        }

                        //add the none
                        if (task.NoneConceptIndex > -1)
                        {
                            _conceptChosen[0] += task.Responses[task.NoneConceptIndex] / total;
                        }
                    }
                }
            }
        }

        //Dual Response
        private void TallyDualResponse(ChoiceTask task)
        {
            // For best/worst studies the best and worst counts are tallied here as well, and the
            // dual response counts below are still updated for the same task.
            if (_responseType == ChoiceTaskResponseType.BestWorst)
            {
                TallyBestWorst(task);
            }

            // Dual counts have no none slot, so concept i maps straight to index i.
            int numConcepts = task.NumConcepts;
            ExtendLength(ref _dualResponseWouldChoose, numConcepts);
            ExtendLength(ref _dualResponseWouldNotChoose, numConcepts);
            ExtendLength(ref _dualResponseMissing, numConcepts);

            // A concept counts only where its response is exactly 1, and it counts under the
            // task's dual answer. Any other answer value leaves all three lists unchanged,
            // although they have already been grown.
            switch (task.DualResponseChoice)
            {

                case DualNoneResponse.WouldChoose:
                    for (int i = 0; i < numConcepts; i++)
                    {
                        if (task.Responses[i] == 1)
                        {
                            _dualResponseWouldChoose[i]++;
                        }
                    }
                    break;

                case DualNoneResponse.WouldNotChoose:
                    for (int i = 0; i < numConcepts; i++)
                    {
                        if (task.Responses[i] == 1)
                        {
                            _dualResponseWouldNotChoose[i]++;
                        }
                    }
                    break;
                case DualNoneResponse.Missing:
                    for (int i = 0; i < numConcepts; i++)
                    {
                        if (task.Responses[i] == 1)
                        {
                            _dualResponseMissing[i]++;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void TallyBestWorst(ChoiceTask task)
        {
            // With an explicit none, the none goes to slot 0 and the other concepts go to index +
            // 1, those after the none to their index, so the list fits within numConcepts slots;
            // a task without a none concept needs numConcepts + 1.
            if (_noneOption == ChoiceTaskNoneOption.Explicit)
            {
                int numConcepts = task.NumConcepts;

                // Only the first concept answered 1 counts as best, and only the first answered -1
                // counts as worst, so each task adds at most one of each.
                ExtendLength(ref _conceptChosenBest, task.NoneConceptIndex > -1 ? numConcepts : numConcepts + 1);

                //this for best response
                int index = task.Responses.IndexOf(r => r == 1);
                //this means someone did the best response
                if (index != -1)
                {
                    //test for none
                    if (index == task.NoneConceptIndex)
                    {
                        _conceptChosenBest[0]++;
                    }
                    else
                    {
                        // Concepts before the none shift up one to make room for slot 0, and those
                        // after it keep their index: with four concepts and the none at index 2,
                        // concepts 0, 1 and 3 go to slots 1, 2 and 3. With no none concept, every
                        // index shifts up one.
                        _conceptChosenBest[task.NoneConceptIndex > -1 && index > task.NoneConceptIndex ? index : index + 1]++;
                    }
                }

                //the first index is the none 
                ExtendLength(ref _conceptChosenWorst, task.NoneConceptIndex > -1 ? numConcepts : numConcepts + 1);

                //this for worst response
                int index1 = task.Responses.IndexOf(r => r == -1);
                //this means someone did the worst response
                if (index1 != -1)
                {
                    if (index1 == task.NoneConceptIndex)
                    {
                        _conceptChosenWorst[0]++;
                    }
                    else
                    {
                        _conceptChosenWorst[task.NoneConceptIndex > -1 && index1 > task.NoneConceptIndex ? index1 : index1 + 1]++;
                    }
                }
            }
            else
            {
                // Without an explicit none, slot 0 is never written and concept i always goes to
                // slot i + 1.
                int numConcepts = task.NumConcepts;

                ExtendLength(ref _conceptChosenBest, numConcepts + 1);

                //this for best response
                int index = task.Responses.IndexOf(r => r == 1);
                //this means someone did the best response
                if (index != -1)
                {
                    _conceptChosenBest[index + 1]++;
                }

                //test and make sure it's the right size
                ExtendLength(ref _conceptChosenWorst, numConcepts + 1);

                //this for worst response
                int index1 = task.Responses.IndexOf(r => r == -1);
                //this means someone did the worst response
                if (index1 != -1)
                {
                    _conceptChosenWorst[index1 + 1]++;
                }
            }
        }

        /// <summary>
        /// Pads with zeros up to length and never shrinks, so tallies from an earlier, larger task
        /// are kept when a smaller task follows.
        /// </summary>
        private void ExtendLength(ref List<double> lst, int length)
        {
            while (lst.Count < length)
            {
                lst.Add(0.0);
            }
        }

        /// <summary>
        /// Integer twin of the overload above, used for the dual response counts.
        /// </summary>
        private void ExtendLength(ref List<int> lst, int length)
        {
            while (lst.Count < length)
            {
                lst.Add(0);
            }
        }
    }

}
