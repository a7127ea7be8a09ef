/*
 * Turns one respondent's choice tasks into the numeric design matrices and response vectors of a
 * BuildRespondent for estimation. ToBuildResp filters the tasks and can strip none, best or worst
 * responses. It then sends each task, by none option and dual-response state, to one of the
 * CodeTask variants. Each variant calls CodeConcept to turn every concept into a row of attribute
 * and interaction columns, plus a trailing none column whenever a none option is in play. One
 * source task can give zero, one or several coded tasks, such as a best task and a negated worst
 * task, and all of them are gathered into one array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC {
    public static class BuildExtensions {
        /// <summary>
        /// The flag options are tested bitwise, so several can be combined. Demographics is copied
        /// with Clone, so the returned builder does not share that array with the source
        /// respondent.
        /// </summary>
        public static BuildRespondent ToBuildResp(this CBCRespondent resp, IAttributeModel model, IChoiceTaskListInfo taskfilters, ChoiceTaskResponseType response, ChoiceTaskNoneOption none, VariableCodingMethod varcoding, BuildRespondentOptions options = BuildRespondentOptions.Reserved) {
            var b = new BuildRespondent() {
                ID = resp.ID.Copy()
            };
            if (resp.Demographics != null)
                b.Demographics = (double[])resp.Demographics.Clone();

            // One source task can contribute several coded tasks, or none at all, so the coded
            // tasks are collected in a list.
            var tasks = new List<BuildRespondent.Task>();
            for (var i = 0; i < resp.TaskCount; ++i) {
                // A null filter keeps every task; otherwise the filter is asked by the task's
                // position in the respondent's list.
                if (taskfilters == null || taskfilters.GetIncludeTask(i)) {
                    var task = resp.Tasks[i];
                    // Stripping the none option only applies when the design has a none option at
                    // all; the copy keeps the respondent's own task unchanged.
                    if (none != ChoiceTaskNoneOption.None
                        && (options & BuildRespondentOptions.RemoveNoneOption) == BuildRespondentOptions.RemoveNoneOption)
                        task = task.CopyWithoutNone();
                    // Worst and best responses can only be removed from best-worst data; other
                    // response types ignore these two options.
                    if (response == ChoiceTaskResponseType.BestWorst
                        && (options & BuildRespondentOptions.RemoveWorstResponses) == BuildRespondentOptions.RemoveWorstResponses)
                        task = task.CopyWithoutWorst();
                    if (response == ChoiceTaskResponseType.BestWorst
                        && (options & BuildRespondentOptions.RemoveBestResponses) == BuildRespondentOptions.RemoveBestResponses)
                        task = task.CopyWithoutBest();

                    // Once the none concept has been copied away, the task is coded as if the
                    // design had no none, so no trailing none column is added by CodeConcept.
                    var noneop = none;
                    if (none != ChoiceTaskNoneOption.None
                        && (options & BuildRespondentOptions.RemoveNoneOption) == BuildRespondentOptions.RemoveNoneOption)
                        noneop = ChoiceTaskNoneOption.None; //may have been removed above

                    // None and explicit-none tasks are coded directly. Tasks with the none shown
                    // outside depend on the dual-response answer. A dual-response value other than
                    // the three handled cases adds nothing for that task.
                    switch (noneop) {
                        case ChoiceTaskNoneOption.None:
                        case ChoiceTaskNoneOption.ExplicitAnOption:
                            AddRange(tasks, CodeTask(task, model, noneop, varcoding));
                            break;
                        case ChoiceTaskNoneOption.NoneOutside:
                            switch (task.DualResponseChoice) {
                                case DualNoneResponse.DualResponseMissing:
                                    AddRange(tasks, CodeTask_DualResponseMissing(task, model, noneop, varcoding));
                                    break;
                                case DualNoneResponse.DualResponseWouldNotChoose:
                                    AddRange(tasks, CodeTask_DualResponseWouldNotChoose(task, model, noneop, varcoding));
                                    break;
                                case DualNoneResponse.Normal:
                                    AddRange(tasks, CodeTask(task, model, noneop, varcoding));
                                    break;
                            }
                            break;
                    }
                }
            }

            // With best responses removed, every coded row has its attribute columns negated. The
            // trailing none column keeps its sign. For example, 7 columns with NoneOutside kept
            // gives attrcount 6, so only columns 0 to 5 flip.
            if (tasks.Count > 0 && (options & BuildRespondentOptions.RemoveBestResponses) == BuildRespondentOptions.RemoveBestResponses) {
                var attrcount = tasks[0].X.ColumnCount();
                // Only NoneOutside still has its none column at this point; an explicit none that
                // was stripped above has already dropped the column in CodeConcept.
                if (none == ChoiceTaskNoneOption.NoneOutside
                    && (options & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption)
                    attrcount--;

                for (var i = 0; i < tasks.Count; ++i)
                    for (var j = 0; j < tasks[i].X.RowCount(); ++j)
                        for (var k = 0; k < attrcount; ++k)
                            tasks[i].X[j, k] *= -1;
            }

            // The surviving coded tasks are stored as an array in the order their source tasks
            // appeared.
            b.Tasks = tasks.Where(t => t != null).ToArray();
            return b;
        }

        /// <summary>
        /// Coders return null for an unanswered task, such as CodeTask without a response; skipping
        /// null means such a task simply adds nothing.
        /// </summary>
        static void AddRange<T>(List<T> lst, IEnumerable<T> col) {
            if (col == null)
                return;
            lst.AddRange(col);
        }

        /// <summary>
        /// Codes one concept, given as one value per attribute, into its design row. The row holds
        /// attribute columns in model order, then one block per interaction, then a single 0
        /// reserving the none column when a none option is used.
        /// </summary>
        static IEnumerable<double> CodeConcept(IEnumerable<double> concept, IAttributeModel model, VariableCodingMethod varcoding, ChoiceTaskNoneOption enumNone) {
            try {
                var coded = new List<double>();
                var c = concept.ToList();
                // The value at position i belongs to attribute i, so the concept must hold at
                // least AttributeCount values.
                for (int i = 0; i < model.AttributeCount; i++) {
                    //for each attribute, go through its levels
                    switch (model.GetAttributeCodingMethod(i)) {
                        // An excluded attribute adds no columns, so the row width depends on how
                        // many attributes are excluded.
                        case AttributeCodingMethod.Exclude:
                            continue;

                        case AttributeCodingMethod.Categorical:
                            // A level of 0 means the attribute is not shown. It gets as many zero
                            // columns as the coding would produce, so every row stays the same
                            // width.
                            if (c[i] == 0) {
                                coded.AddRange(new double[model.GetCodedParameterCount(i, varcoding, false)]);
                                continue;
                            }
                            // Levels are 1-based. Subtracting 0.9 and rounding to the nearest
                            // integer gives the 0-based level, for example level 3 gives 2.1 and
                            // then 2, and level 1 gives 0.1 and then 0.
                            coded.AddRange(VariableCoder.Code(varcoding, model.GetAttributeLevelCount(i), Convert.ToInt32(c[i] - 0.9)).Select(x => (double)x));
                            continue;

                        case AttributeCodingMethod.AVE:
                            throw new NotImplementedException();

                        // Linear coding adds one column holding the level's value from the model,
                        // looked up at the 0-based position iLinear - 1.
                        case AttributeCodingMethod.Linear:
                            //note that 0 here means none.
                            var iLinear = Convert.ToInt32(c[i]);
                            coded.Add(iLinear > 0 ? model.GetAttributeLevelValue(i, iLinear - 1, true) : 0);
                            continue;

                        // Log coding adds one column holding the natural log of the level's value,
                        // or 0 when the level is 0.
                        case AttributeCodingMethod.Log:
                            var iLog = Convert.ToInt32(c[i]);
                            coded.Add(iLog > 0 ? Math.Log(model.GetAttributeLevelValue(i, iLog - 1, false)) : 0);
                            continue;

                        // Continuous attributes carry their raw value into a single column.
                        case AttributeCodingMethod.Continuous:
                            coded.Add(c[i]);
                            continue;
                    }
                }

                // Each interaction codes both of its attributes the same way as above and then
                // adds all pairwise products. If either attribute is excluded, the interaction
                // adds no columns.
                for (var i = 0; i < model.InteractionCount; ++i) {
                    var a1 = -1;
                    var a2 = -1;
                    model.GetInteraction(i, ref a1, ref a2);
                    if (model.GetAttributeCodingMethod(a1) == AttributeCodingMethod.Exclude
                        || model.GetAttributeCodingMethod(a2) == AttributeCodingMethod.Exclude)
                        continue;

                    double[] coda1 = null;
                    switch (model.GetAttributeCodingMethod(a1)) {
                        case AttributeCodingMethod.Categorical:
                            if (c[a1] == 0) {
                                coda1 = new double[model.GetCodedParameterCount(a1, varcoding, false)];
                                break;
                            }
                            coda1 = VariableCoder.Code(varcoding, model.GetAttributeLevelCount(a1), Convert.ToInt32(c[a1] - 0.9)).Select(x => (double)x).ToArray();
                            break;

                        case AttributeCodingMethod.AVE:
                            throw new NotImplementedException();

                        case AttributeCodingMethod.Linear:
                            //note that 0 here means none.
                            var iLinear = Convert.ToInt32(c[a1]);
                            coda1 = new[] { iLinear > 0 ? model.GetAttributeLevelValue(a1, iLinear - 1, true) : 0 };
                            break;

                        case AttributeCodingMethod.Log:
                            var iLog = Convert.ToInt32(c[a1]);
                            coda1 = new[] { iLog > 0 ? Math.Log(model.GetAttributeLevelValue(a1, iLog - 1, false)) : 0 };
                            break;
                        case AttributeCodingMethod.Continuous:
                            coda1 = new[] { c[a1] };
                            break;
                    }

                    double[] coda2 = null;
                    switch (model.GetAttributeCodingMethod(a2)) {
                        case AttributeCodingMethod.Categorical:
                            if (c[a2] == 0) {
                                coda2 = new double[model.GetCodedParameterCount(a2, varcoding, false)];
                                break;
                            }
                            coda2 = VariableCoder.Code(varcoding, model.GetAttributeLevelCount(a2), Convert.ToInt32(c[a2] - 0.9)).Select(x => (double)x).ToArray();
                            break;

                        case AttributeCodingMethod.AVE:
                            throw new NotImplementedException();

                        case AttributeCodingMethod.Linear:
                            //note that 0 here means none.
                            var iLinear = Convert.ToInt32(c[a2]);
                            coda2 = new[] { iLinear > 0 ? model.GetAttributeLevelValue(a2, iLinear - 1, true) : 0 };
                            break;

                        case AttributeCodingMethod.Log:
                            var iLog = Convert.ToInt32(c[a2]);
                            coda2 = new[] { iLog > 0 ? Math.Log(model.GetAttributeLevelValue(a2, iLog - 1, false)) : 0 };
                            break;
                        case AttributeCodingMethod.Continuous:
                            coda2 = new[] { c[a2] };
                            break;
                    }

                    // The products are added in row-major order. For example, a categorical block
                    // of 2 columns times a linear block of 1 gives 2 columns, and a 2-column block
                    // times a 3-column block gives 6 columns ordered a1[0]*a2[0], a1[0]*a2[1],
                    // a1[0]*a2[2], a1[1]*a2[0] and so on.
                    for (var j = 0; j < coda1.Length; ++j)
                        for (var k = 0; k < coda2.Length; ++k)
                            coded.Add(coda1[j] * coda2[k]);
                }

                // Real concepts hold 0 in the last column. The none row built by the task coders
                // holds 1 there, so that column acts as the none constant.
                if (enumNone != ChoiceTaskNoneOption.None)
                    coded.Add(0);
                return coded;
            }
            catch (ArgumentOutOfRangeException) {
                // An index past the end of the concept values, for example a concept with too few
                // entries, raises ArgumentOutOfRangeException. It is rethrown as a general
                // Exception with a data-oriented message; any other exception passes through
                // unchanged.
                throw new Exception("There was a problem coding a concept for a task.  There may be an invalid level or value in the data.");
            }
            catch {
                throw;
            }
        }

        //Codes task when no data was missing
        static IEnumerable<BuildRespondent.Task> CodeTask(ChoiceTask task, IAttributeModel model, ChoiceTaskNoneOption none, VariableCodingMethod varcoding) {
            // Codes a single-response task into one matrix. Each concept is one row, and Y holds
            // each concept's share of the total response. For example, responses 0, 2, 1, 1 sum to
            // 4 and give 0, 0.5, 0.25, 0.25.
            if (task.HasBestWorstResponse)
                return CodeBestWorstTasks(task, model, none, varcoding);

            // A task without a response returns null, which AddRange skips.
            if (!task.HasResponse)
                return null;

            // With an explicit none, the none concept is taken out of its place and re-added as
            // the last row, so its position in X differs from its position in the task.
            var noneindex = none == ChoiceTaskNoneOption.ExplicitAnOption ? task.NoneConceptIndex : -1;

            var x = new List<double[]>();
            var y = new List<double>();
            for (var l = 0; l < task.NumConcepts; ++l) {
                if (noneindex != l) {
                    x.Add(CodeConcept(task[l], model, varcoding, none).ToArray());
                    y.Add(task.Responses[l] / task.Responses.Sum());
                }
            }

            // The none row is all zeros except the last, none column, and it keeps the none
            // concept's response share as its Y.
            if (noneindex > -1) {
                var nonex = new double[model.GetCodedParameterCount(varcoding, false, true)];
                nonex[nonex.Length - 1] = 1;
                x.Add(nonex);
                y.Add(task.Responses[noneindex] / task.Responses.Sum());
            }
            // When the none is outside the concepts, a none row is still added, but with Y 0,
            // because this path is only reached when the dual response is Normal.
            if (none == ChoiceTaskNoneOption.NoneOutside) {
                var nonex = new double[model.GetCodedParameterCount(varcoding, false, true)];
                nonex[nonex.Length - 1] = 1;
                x.Add(nonex);
                y.Add(0);
            }

            // The matrix width is taken from the first row, which works because CodeConcept and
            // the none rows give every row the same column count.
            var output = new BuildRespondent.Task() {
                X = new double[x.Count, x[0].Count()]
            };
            for (var j = 0; j < x.Count; ++j)
                for (var k = 0; k < x[j].Count(); ++k)
                    output.X[j, k] = x[j][k];

            output.Y = y.ToArray();
            return new BuildRespondent.Task[] { output };
        }

        //Coding of best-worst variant
        static IEnumerable<BuildRespondent.Task> CodeBestWorstTasks(ChoiceTask task, IAttributeModel model, ChoiceTaskNoneOption none, VariableCodingMethod varcoding) {
            // Codes a best-worst task into up to two tasks: one where the best concept is chosen,
            // and one where the worst is chosen from negated rows. Negating a row turns picking
            // the worst into picking the highest negated utility.
            var nConcepts = task.NumConcepts;
            var noneIndex = none == ChoiceTaskNoneOption.ExplicitAnOption ? task.NoneConceptIndex : -1;
            var taskX = new List<double[]>();
            for (var i = 0; i < task.NumConcepts; ++i)
                if (noneIndex != i)
                    taskX.Add(CodeConcept(task[i], model, varcoding, none).ToArray());
            // Whether the none is explicit or outside, the none row always ends up as the last row
            // of taskX.
            if (noneIndex > -1 || none == ChoiceTaskNoneOption.NoneOutside) {
                var nonex = new double[model.GetCodedParameterCount(varcoding, false, true)];
                nonex[nonex.Length - 1] = 1;
                taskX.Add(nonex);
            }
            // The best response is marked 1 and the worst -1 in Responses.
            var best = task.Responses.IndexOf(y => y == 1);
            var worst = task.Responses.IndexOf(y => y == -1);

            var output = new List<BuildRespondent.Task>();
            if (best < nConcepts) {
                var p = new BuildRespondent.Task() {
                    X = new double[taskX.Count, taskX[0].Count()]
                };
                for (var j = 0; j < taskX.Count; ++j)
                    for (var k = 0; k < taskX[j].Count(); ++k)
                        p.X[j, k] = taskX[j][k];
                p.Y = new double[taskX.Count];
                // This maps the task's concept index to a row of taskX. A none pick goes to the
                // last row, and an index after an explicit none moves up by one. For example, with
                // 4 concepts, none at 1 and best at 3, the rows are concepts 0, 2, 3 and then
                // none, so Y[2] is set to 1.
                p.Y[best == noneIndex ? taskX.Count - 1 : (noneIndex > -1 && best > noneIndex ? best - 1 : best)] = 1;
                output.Add(p);
            }
            if (worst < nConcepts) {
                // With the none outside, the worst task leaves out the last (none) row, so the
                // none cannot be chosen as worst, and the worst index is used unchanged.
                if (none == ChoiceTaskNoneOption.NoneOutside) {
                    var p = new BuildRespondent.Task() {
                        X = new double[taskX.Count - 1, taskX[0].Count()]
                    };
                    for (var j = 0; j < taskX.Count - 1; ++j)
                        for (var k = 0; k < taskX[j].Count(); ++k)
                            p.X[j, k] = taskX[j][k] * -1;
                    p.Y = new double[taskX.Count - 1];
                    p.Y[worst] = 1;
                    output.Add(p);
                }
                else {
                    var p = new BuildRespondent.Task() {
                        X = new double[taskX.Count, taskX[0].Count()]
                    };
                    for (var j = 0; j < taskX.Count; ++j)
                        for (var k = 0; k < taskX[j].Count(); ++k)
                            p.X[j, k] = taskX[j][k] * -1;
                    p.Y = new double[taskX.Count];
                    // The same index mapping as the best task is used, so an explicit none chosen
                    // as worst points at the last row.
                    p.Y[worst == noneIndex ? taskX.Count - 1 : (noneIndex > -1 && worst > noneIndex ? worst - 1 : worst)] = 1;
                    output.Add(p);
                }
            }
            return output;
        }

        //Codes task when the dual response says the respondent would not choose
        static IEnumerable<BuildRespondent.Task> CodeTask_DualResponseWouldNotChoose(ChoiceTask task, IAttributeModel model, ChoiceTaskNoneOption none, VariableCodingMethod varcoding) {
            // Codes a task whose dual-response answer was "would not choose". It gives up to two
            // tasks: a forced choice among the concepts if anything was picked, and a second task
            // where every concept has Y 0 and an added none row is chosen.
            if (task.HasBestWorstResponse)
                return CodeBestWorstTasks_DualResponseWouldNotChoose(task, model, none, varcoding);

            var tasks = new List<BuildRespondent.Task>();
            var nConcepts = task.NumConcepts;
            // Only the leading concepts are coded; the last concept is left out when the task has
            // a none concept.
            if (task.HasNoneConcept)
                nConcepts--;

            var choicesX = new List<double[]>();
            var choicesY = new List<double>();
            // A zero response sum means no concept was picked, so only the none-chosen task is
            // produced. Here Y keeps the raw responses rather than shares.
            if (task.Responses.Sum() != 0) { //contained a response
                for (var i = 0; i < nConcepts; ++i) {
                    choicesX.Add(CodeConcept(task[i], model, varcoding, none).ToArray());
                    choicesY.Add(task.Responses[i]);
                }

                var p = new BuildRespondent.Task() {
                    X = new double[choicesX.Count, choicesX[0].Count()]
                };
                for (var j = 0; j < choicesX.Count; ++j)
                    for (var k = 0; k < choicesX[j].Count(); ++k)
                        p.X[j, k] = choicesX[j][k];
                p.Y = choicesY.ToArray();
                tasks.Add(p);
            }

            // The same lists are reused for the second task, so they are cleared before the
            // concepts are coded again.
            choicesX.Clear();
            choicesY.Clear();

            for (var i = 0; i < nConcepts; ++i) {
                choicesX.Add(CodeConcept(task[i], model, varcoding, none).ToArray());
                choicesY.Add(0);
            }
            {
                // The extra last row starts as all zeros, and only its last column is set to 1.
                // That makes it the none row, with Y 1 added for it just below.
                var p = new BuildRespondent.Task() {
                    X = new double[choicesX.Count + 1, choicesX[0].Count()]
                };
                for (var j = 0; j < choicesX.Count; ++j)
                    for (var k = 0; k < choicesX[j].Count(); ++k)
                        p.X[j, k] = choicesX[j][k];
                p.X[p.X.RowCount() - 1, p.X.ColumnCount() - 1] = 1;
                choicesY.Add(1);
                p.Y = choicesY.ToArray();
                tasks.Add(p);
            }

            return tasks;
        }

        //Codes task when the dual response says the respondent would not choose, variant with best-worst
        static IEnumerable<BuildRespondent.Task> CodeBestWorstTasks_DualResponseWouldNotChoose(ChoiceTask task, IAttributeModel model, ChoiceTaskNoneOption none, VariableCodingMethod varcoding) {
            // This is the best-worst form of "would not choose". It gives a best task and a
            // negated worst task among the concepts, each only when that response exists and is
            // not the none. It always adds a third task in which the none row, appended last, is
            // chosen.
            var tasks = new List<BuildRespondent.Task>();

            var best = task.Responses.IndexOf(y => y == 1);
            var worst = task.Responses.IndexOf(y => y == -1);
            var noneindex = none == ChoiceTaskNoneOption.ExplicitAnOption ? task.NoneConceptIndex : -1;

            var choiceX = new List<double[]>();
            for (var i = 0; i < task.NumConcepts; ++i)
                if (noneindex != i)
                    choiceX.Add(CodeConcept(task[i], model, varcoding, none).ToArray());

            // A value of -1 from IndexOf means no best response was found, so that task is
            // skipped.
            if (best != noneindex && best != -1) {
                var p = new BuildRespondent.Task() {
                    X = new double[choiceX.Count, choiceX[0].Count()]
                };
                for (var j = 0; j < choiceX.Count; ++j)
                    for (var k = 0; k < choiceX[j].Count(); ++k)
                        p.X[j, k] = choiceX[j][k];
                p.Y = new double[choiceX.Count];
                p.Y[best] = 1;
                tasks.Add(p);
            }
            // The worst task negates every column, like the worst task in CodeBestWorstTasks, so
            // choosing it means the lowest utility.
            if (worst != noneindex && worst != -1) {
                var p = new BuildRespondent.Task() {
                    X = new double[choiceX.Count, choiceX[0].Count()]
                };
                for (var j = 0; j < choiceX.Count; ++j)
                    for (var k = 0; k < choiceX[j].Count(); ++k)
                        p.X[j, k] = choiceX[j][k] * -1;
                p.Y = new double[choiceX.Count];
                p.Y[worst] = 1;
                tasks.Add(p);
            }

            // The none row is added to choiceX only after the best and worst tasks are built, so
            // those two tasks have no none alternative.
            var nonex = new double[model.GetCodedParameterCount(varcoding, false, true)];
            nonex[nonex.Length - 1] = 1;

            choiceX.Add(nonex);
            {
                var p = new BuildRespondent.Task() {
                    X = new double[choiceX.Count, choiceX[0].Count()]
                };
                for (var j = 0; j < choiceX.Count; ++j)
                    for (var k = 0; k < choiceX[j].Count(); ++k)
                        p.X[j, k] = choiceX[j][k];
                p.Y = new double[choiceX.Count];
                p.Y[choiceX.Count - 1] = 1;
                tasks.Add(p);
            }

            return tasks;
        }

        //Codes task when the dual response is missing
        static IEnumerable<BuildRespondent.Task> CodeTask_DualResponseMissing(ChoiceTask task, IAttributeModel model, ChoiceTaskNoneOption none, VariableCodingMethod varcoding) {
            // Codes a task whose dual-response answer is missing. Only the forced choice among the
            // concepts is kept, with raw responses as Y and no none row. A task with no response
            // outside the none yields an empty list.
            if (task.HasBestWorstResponse)
                return CodeBestWorstTasks_DualResponseMissing(task, model, none, varcoding);

            var tasks = new List<BuildRespondent.Task>();
            if (task.HasResponseExcludingNone) {
                var v = task.NumConcepts;
                // As in the would-not-choose case, the last concept is left out when the task has
                // a none concept.
                if (task.HasNoneConcept)
                    v--;
                var x2 = new List<double[]>();
                var y2 = new List<double>();
                for (var i = 0; i < v; ++i) {
                    x2.Add(CodeConcept(task[i], model, varcoding, none).ToArray());
                    y2.Add(task.Responses[i]);
                }
                var p = new BuildRespondent.Task() {
                    X = new double[x2.Count, x2[0].Count()]
                };
                for (var j = 0; j < x2.Count; ++j)
                    for (var k = 0; k < x2[j].Count(); ++k)
                        p.X[j, k] = x2[j][k];
                p.Y = y2.ToArray();
                tasks.Add(p);
            }
            return tasks;
        }

        //Codes task when the dual response is missing, best-worst variant
        static IEnumerable<BuildRespondent.Task> CodeBestWorstTasks_DualResponseMissing(ChoiceTask task, IAttributeModel model, ChoiceTaskNoneOption none, VariableCodingMethod varcoding) {
            // This is the best-worst form for a missing dual response. It builds the best task and
            // the negated worst task from the concepts without any none row, and adds each only
            // when that response was found and is not the none concept. The result can be empty.
            var taskX = new List<BuildRespondent.Task>();

            var best = task.Responses.IndexOf(y => y == 1);
            var worst = task.Responses.IndexOf(y => y == -1);
            var noneindex = none == ChoiceTaskNoneOption.ExplicitAnOption ? task.NoneConceptIndex : -1;

            var x2 = new List<double[]>();
            for (var i = 0; i < task.NumConcepts; ++i)
                if (noneindex != i)
                    x2.Add(CodeConcept(task[i], model, varcoding, none).ToArray());

            // Y is indexed by the raw best position within the rows of x2, which hold the concepts
            // without the none concept.
            if (best != noneindex && best != -1) {
                var p = new BuildRespondent.Task() {
                    X = new double[x2.Count, x2[0].Count()]
                };
                for (var j = 0; j < x2.Count; ++j)
                    for (var k = 0; k < x2[j].Count(); ++k)
                        p.X[j, k] = x2[j][k];
                p.Y = new double[x2.Count];
                p.Y[best] = 1;
                taskX.Add(p);
            }
            // The worst task mirrors the best task but with every column negated, matching the
            // other best-worst coders.
            if (worst != noneindex && worst != -1) {
                var p = new BuildRespondent.Task() {
                    X = new double[x2.Count, x2[0].Count()]
                };
                for (var j = 0; j < x2.Count; ++j)
                    for (var k = 0; k < x2[j].Count(); ++k)
                        p.X[j, k] = x2[j][k] * -1;
                p.Y = new double[x2.Count];
                p.Y[worst] = 1;
                taskX.Add(p);
            }
            return taskX;
        }
    }
}
