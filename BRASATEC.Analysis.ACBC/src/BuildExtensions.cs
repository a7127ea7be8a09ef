/*
 * Turns one survey Respondent into a BuildRespondent of coded design rows for estimation.
 * ToBuildResp stores the model and coding options in static fields, computes the total parameter
 * count, filters the included-level flags, codes priors into constraints, and then dispatches each
 * task by type to the BYO, screener or standard coder, adding missing-level tasks when needed.
 * Every coder builds rows in one fixed column order: main effects by attribute, interaction
 * products with the lower attribute first, one zero column per extra BYO parameter, then the
 * screener column. CodeBYOBoundary and the screener base row both depend on that order. The
 * helpers read _respondent and append to _warnings, so they only work inside a ToBuildResp call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.ACBC
{
    public static class BuildExtensions
    {
        /// <summary>
        /// _model through _parametercount are overwritten at the start of each ToBuildResp call and
        /// read by every coding helper. Their initial values matter only before the first call.
        /// </summary>
        private static IAttributeModel _model = null;
        private static List<OmittedLevelOption> _omissions = new List<OmittedLevelOption>();
        /// <summary>
        /// Passed to VariableCoder for every Dummy-coded attribute, so it sets both the values and
        /// the width of those column blocks.
        /// </summary>
        private static VariableCodingMethod _variablecoding = VariableCodingMethod.Dummy;
        /// <summary>
        /// -1 means there is no summed attribute. Otherwise it is the index of the attribute whose
        /// value is built from a base plus the increment of the level chosen for another attribute.
        /// </summary>
        private static int _summedattribute = -1;
        /// <summary>
        /// Attribute indices left out of BYO coding. CodeBYOTasks clears their includedatts flags,
        /// and ToBuildResp compares the list's count with the number of counted attributes.
        /// </summary>
        private static List<int> _byoexcludedattributes = new List<int>();
        /// <summary>
        /// The Y value given to the boundary row in each excluded-level pair, in place of 1.
        /// </summary>
        private static double _byoexcludedleveltaskweight = 1;
        private static bool _includescreener = false;
        private static EstimationMethod _estimationmethod = EstimationMethod.HB;
        /// <summary>
        /// The full row width: coded main effects and interactions, plus one column per extra BYO
        /// parameter, plus the screener column. It sizes the screener base row.
        /// </summary>
        private static int _parametercount = 0;

        /// <summary>
        /// The respondent currently being coded. Helpers read its raw IncludedLevels flags and its
        /// ID for warnings.
        /// </summary>
        private static Respondent _respondent = null;
        /// <summary>
        /// Extrapolation warnings collected by the coders during one ToBuildResp call.
        /// </summary>
        private static List<string> _warnings = new List<string>();

        /// <summary>
        /// Returns a new BuildRespondent and sets warnings to the messages raised while coding.
        /// Throws when IncludedLevels is null, when a value cannot be coded, or when a coding is
        /// used somewhere it is not available. Between calls, the static fields keep the last
        /// call's settings.
        /// </summary>
        public static BuildRespondent ToBuildResp(this Respondent resp, IAttributeModel modelinfo, IEnumerable<OmittedLevelOption> omissions, VariableCodingMethod coding, int summedattribute, IEnumerable<int> byoexcludedattributes, double byoexcludedleveltaskweight, bool includescreenerparameter, EstimationMethod estimationmethod, ref string warnings)
        {
            // store some information in static variables to eliminate lots of parameter passing
            _model = modelinfo;
            // These settings are held in static fields that every helper reads, so calls from more
            // than one thread at a time would corrupt each other's coding.
            _omissions = omissions.ToList();
            _variablecoding = coding;
            _summedattribute = summedattribute;
            // A null list clears the previous call's exclusions instead of keeping them.
            if (byoexcludedattributes != null)
                _byoexcludedattributes = byoexcludedattributes.ToList();
            else
                _byoexcludedattributes.Clear();
            _byoexcludedleveltaskweight = byoexcludedleveltaskweight;
            _includescreener = includescreenerparameter;
            _estimationmethod = estimationmethod;

            // determine the number of parameters to estimate
            var paramcount = _model.GetCodedParameterCount(_variablecoding, false, false);
            // The parameter count depends on the options just stored, so this loop must run after
            // they are set.
            for (int att = 0; att < _model.AttributeCount; att++)
            {
                // Each attribute that needs an extra boundary parameter adds one column.
                // CodeBYOBoundary counts the same columns to find its position.
                if (RequiresExtraBYOParameter(att))
                    paramcount += 1;
            }
            if (_includescreener)
                paramcount += 1;
            // For example, 12 coded main-effect and interaction parameters, two attributes that
            // need an extra BYO parameter, and the screener turned on give 12 + 2 + 1 = 15.
            _parametercount = paramcount;

            // create a BuildRespondent using the Respondent object
            _warnings.Clear();
            // Helpers read the unfiltered resp.IncludedLevels, not the filtered array built below,
            // so their offsets count the flags of every attribute, NotCounted ones included.
            _respondent = resp;
            var newbuildresp = new BuildRespondent
            {
                ID = resp.ID.Copy(),
                Weight = resp.Weight
            };
            if (resp.Demographics != null)
            {
                // Demographics is cloned, so later edits to resp's array do not reach the result.
                newbuildresp.Demographics = (double[])resp.Demographics.Clone();
            }
            // IncludedLevels is required because BYO and missing-level coding read it through
            // _respondent.
            if (resp.IncludedLevels == null)
            {
                throw new Exception("The included levels are null");
            }
            else
            {
                // inclusions collects the kept flags in order, and index walks the raw flag array.
                var inclusions = new List<bool>();
                int att = 0;
                int index = 0;
                // IncludedLevels holds one flag per level for every attribute, but a
                // UserSpecified attribute reads only one flag. NotCounted attributes are skipped
                // over and none of their flags are copied.
                for (; att < _model.AttributeCount; att++)
                {
                    if (_model.GetAttributeCodingMethod(att) == AttributeCodingMethod.UserSpecified)
                    {
                        inclusions.Add(resp.IncludedLevels[index]);
                        index++;
                    }
                    else if (_model.GetAttributeCodingMethod(att) == AttributeCodingMethod.NotCounted)
                    {
                        // With a 3-level attribute, a 2-level NotCounted attribute and another
                        // 2-level attribute, the 7 raw flags give 5 inclusions, taken from
                        // positions 0–2 and 5–6.
                        index += _model.GetAttributeLevelCount(att);
                    }
                    else
                    {
                        for (int level = 0; level < _model.GetAttributeLevelCount(att); level++)
                        {
                            inclusions.Add(resp.IncludedLevels[index]);
                            index++;
                        }
                    }
                }
                // The filtered array is shorter than resp.IncludedLevels whenever a NotCounted
                // attribute is present.
                newbuildresp.IncludedLevels = inclusions.ToArray();
            }

            if (resp.Priors != null)
            {
                var conlst = new List<Constraint>();
                // Each row of Priors is coded separately by Constraint.Code against the model and
                // the summed attribute, and the resulting constraints are joined in row order.
                for (int task = 0; task < resp.Priors.RowCount(); task++)
                {
                    conlst.AddRange(Constraint.Code(resp.Priors[task], modelinfo, summedattribute));
                }
                newbuildresp.Constraints = conlst.ToArray();
            }

            var lsttasks = new List<BuildRespondent.Task>();
            // Tasks are coded in the order they appear, so BYO, screener and standard tasks stay
            // interleaved as in the survey. A task type not listed in the switch is dropped
            // without an error.
            foreach (var task in resp.Tasks)
            {
                switch (task.Type)
                {
                    case TaskType.BYO:
                        lsttasks.AddRange(CodeBYOTasks(task, resp.IncrementalLevelValues));
                        break;
                    case TaskType.Screener:
                        lsttasks.AddRange(CodeScreenerTasks(task));
                        break;
                    case TaskType.Standard:
                        lsttasks.AddRange(CodeStandardTasks(task));
                        break;
                }
            }
            int numatts = modelinfo.AttributeCount;
            // The summed attribute is never a BYO attribute, so it is left out of the count
            // compared with the excluded list.
            if (_summedattribute != -1)
                numatts--;
            // Missing-level tasks are added only when there were no BYO tasks, or when every
            // counted attribute was excluded from BYO. Otherwise the boundary pairs come from
            // CodeBYOTasks.
            if (resp.Tasks.Count(t => t.Type == TaskType.BYO) == 0 || _byoexcludedattributes.Count == numatts)
                lsttasks.AddRange(CodeMissingLevelTasks());

            // Remove any junk tasks before assignment
            newbuildresp.Tasks = lsttasks.Where(t => t != null).ToArray();
            // Warnings collected during this call are joined with newlines; _warnings is cleared
            // at the start of each call.
            warnings = string.Join("\n",_warnings.ToArray());
            return newbuildresp;
        }


        /// <summary>
        /// Reports whether the respondent has no included flag for any level of att. A true result
        /// removes att from BYO and missing-level coding. NotCounted counts as missing, and
        /// UserSpecified as never missing.
        /// </summary>
        static bool MissingAllLevels(int att)
        {
            if (_model.GetAttributeCodingMethod(att) == AttributeCodingMethod.NotCounted)
                return true;
            if (_model.GetAttributeCodingMethod(att) == AttributeCodingMethod.UserSpecified)
                return false;
            int pos = 0;
            // This walks the same flag layout as the loop in ToBuildResp to find where att's flags
            // start. Reaching a UserSpecified attribute before att throws.
            for (int i = 0; i < att; i++)
            {
                // Codings not listed in this switch add nothing to pos.
                switch (_model.GetAttributeCodingMethod(i))
                {
                    case AttributeCodingMethod.Dummy:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Piecewise:
                    case AttributeCodingMethod.NotCounted:
                        pos += _model.GetAttributeLevelCount(i);
                        break;
                    case AttributeCodingMethod.UserSpecified:
                        pos++;
                        throw new Exception("This feature is not available.");
                }
            }
            // A single true flag is enough to return false. An attribute with no levels returns
            // true.
            for (int i = 0; i < _model.GetAttributeLevelCount(att); i++)
            {
                if (_respondent.IncludedLevels[pos + i])
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Turns a one-based level number, or a raw total for the summed attribute, into a linear
        /// column value.
        /// </summary>
        static double CodeLinearLevel(int att, double level)
        {
            // A level of 0 means the attribute was not shown; it codes as 0 and raises no range
            // warning.
            if (level == 0d)
                return 0d;
            // The summed attribute's value is already a total and is used as is. Any other
            // attribute looks its value up in the level table, so level 3 reads index
            // Convert.ToInt32(3.1) - 1 = 2.
            double levelvalue = level;
            if (att != _summedattribute)
                levelvalue = _model.GetAttributeLevelValue(att,
                    Convert.ToInt32(level + 0.1) - 1, false);
            int count = _model.GetAttributeLevelCount(att);
            double minvalue = _model.GetAttributeLevelValues(att, false).Min();
            double maxvalue = _model.GetAttributeLevelValues(att, false).Max();
            // Out-of-range values are still coded. Only a warning is recorded, with the attribute
            // numbered from 1.
            if (levelvalue < minvalue || levelvalue > maxvalue)
                _warnings.Add(string.Format("Warning: Respondent '{0}' has an extrapolated value of {1:F2} for attribute {2}.", _respondent.ID, levelvalue, att + 1));
            // Monotone regression rescales to the range 0 to 8, so values 10, 20 and 30 give 0, 4
            // and 8. Otherwise only the summed attribute is rescaled, to the range -1 to 1, so 20
            // gives 2 * 10 / 20 - 1 = 0. Other linear attributes keep their raw values.
            if (_estimationmethod == EstimationMethod.MonotoneRegression)
                levelvalue = 8d * (levelvalue - minvalue) / (maxvalue - minvalue);
            else if (att == _summedattribute)
                levelvalue = 2d * (levelvalue - minvalue) / (maxvalue - minvalue) - 1d;
            return levelvalue;
        }
        static double CodeLogLinearLevel(int att, double level)
        {
            if (level == 0d)
                return 0d;
            double levelvalue = level;
            if (att != _summedattribute)
                levelvalue = _model.GetAttributeLevelValue(att,
                    Convert.ToInt32(level + 0.1) - 1, false);
            int count = _model.GetAttributeLevelCount(att);
            double minvalue = _model.GetAttributeLevelValues(att, false).Min();
            double maxvalue = _model.GetAttributeLevelValues(att, false).Max();
            // Log coding needs strictly positive values, so a level table, or a summed total, at
            // or below zero throws here rather than producing NaN.
            if (levelvalue <= 0 || minvalue <= 0 || maxvalue <= 0)
                throw new Exception("A value specified for a log-linear attribute is less than or equal to zero, which cannot be evaluated.");
            if (levelvalue < minvalue || levelvalue > maxvalue)
                _warnings.Add(string.Format("Warning: Respondent '{0}' has an extrapolated value of {1:F2} for attribute {2}.", _respondent.ID, levelvalue, att + 1));
            // Monotone regression maps log values onto 0 to 8. Otherwise every log-linear
            // attribute, not only the summed one, is centred on the midpoint of log min and log
            // max. With levels from 1 to 100, a value of 10 gives 8 * ln10 / ln100 = 4 in the
            // first case and ln10 - (ln100 + ln1) / 2 = 0 in the second.
            if (_estimationmethod == EstimationMethod.MonotoneRegression)
                levelvalue = 8d * (Math.Log(levelvalue) - Math.Log(minvalue)) / (Math.Log(maxvalue) - Math.Log(minvalue));
            else
                levelvalue = Math.Log(levelvalue) - (Math.Log(maxvalue) + Math.Log(minvalue)) / 2;
            return levelvalue;
        }
        static double RescalePiecewiseTerm(int att, double value)
        {
            // Points are rescaled so that min maps to -n and max to +n, where n is the number of
            // segments. For example, with four levels over 0–30, 0→-3, 10→-1, 20→1 and 30→3.
            double numpiecewise = _model.GetAttributeLevelCount(att) - 1;
            double minvalue = _model.GetAttributeLevelValues(att, false).Min();
            double maxvalue = _model.GetAttributeLevelValues(att, false).Max();
            // When every level value is equal, all points collapse to 0 and the span would divide
            // by zero.
            if (minvalue == maxvalue)
                return 0;
            return 2 * (value - minvalue) * numpiecewise / (maxvalue - minvalue) - numpiecewise;
        }

        /// <summary>
        /// Splits one raw value into one term per segment between consecutive level points. Both
        /// the value and the points are rescaled by RescalePiecewiseTerm first, so they share one
        /// scale.
        /// </summary>
        static IEnumerable<double> CodePiecewiseTerms(int att, double value)
        {
            int count = _model.GetAttributeLevelCount(att);
            // points keeps the order in which the model returns level values, and the segment loop
            // below walks it in that order.
            double[] points = _model.GetAttributeLevelValues(att, false).Select(v => RescalePiecewiseTerm(att, v)).ToArray();
            double rescaled = RescalePiecewiseTerm(att, value);

            // Values below the lowest point cannot be split into segments, so they throw. Values
            // above the highest point are extended along the last segment and only produce a
            // warning.
            if (rescaled < points.Min())
                throw new Exception(string.Format("A value of {0:F2} was specified for a piecewise attribute.  The minimum value is {1:F2}.", value, _model.GetAttributeLevelValues(att, false).Min()));
            if (rescaled > points.Max())
                _warnings.Add(string.Format("Warning: Respondent '{0}' has an extrapolated value of {1:F2} for attribute {2}.", _respondent.ID, value, att + 1));

            // An attribute with n levels yields n - 1 terms. This matches the n - 1 zeros written
            // for it in rows where it is not the coded attribute.
            int numpiecewise = count - 1;
            double[] terms = new double[numpiecewise];
            // Each term holds the length of its segment covered by the value. The first term is
            // the absolute rescaled position, while later terms subtract their segment start. For
            // example, with points -3, -1, 1, 3 and a value of 0, the terms are -1, 1, 0.
            for (int i = 0; i < numpiecewise; i++)
            {
                // Once the value lies below a segment's start, that term and all later ones stay
                // 0. For a value inside the points, the terms add up to its rescaled position, as
                // in -1 + 1 + 0 = 0.
                if (rescaled < points[i])
                    break;
                else
                {
                    terms[i] = Math.Min(rescaled, points[i + 1]);
                    if (i > 0)
                        terms[i] -= points[i];
                }
            }
            return terms;
        }
        /// <summary>
        /// _omissions is indexed by attribute, so it must hold an entry for every attribute in the
        /// model.
        /// </summary>
        static bool RequiresExtraBYOParameter(int att)
        {
            // An extra boundary parameter exists only for counted attributes of variable rank
            // order whose worst levels were omitted. Every row builder must append these columns
            // in this same order so that widths line up.
            return _model.GetAttributeCodingMethod(att) != AttributeCodingMethod.NotCounted && _model.GetAttributeRankOrder(att) == AttributeRankOrder.Variable && _omissions[att] == OmittedLevelOption.WorstLevelsOmitted;
        }
        /// <summary>
        /// Codes one BYO task, reading the built product from concept row 0. Each qualifying
        /// attribute gives a choice among its available levels, with Y=1 on the level that was
        /// built. Attributes with an extra boundary parameter also get two-row pairs that rank the
        /// boundary against each excluded level and each included level.
        /// </summary>
        static IEnumerable<BuildRespondent.Task> CodeBYOTasks(Task task, double[][] aadIncrementalLevelValues)
        {
            var lsttasks = new List<BuildRespondent.Task>();
            var lstincludedlevels = new List<double>();
            var lstexcludedlevels = new List<double>();
            int numatts = _model.AttributeCount;
            var includedatts = new bool[numatts];
            // Array.Initialize does not set bool elements to true; it leaves the array all false.
            // So no attribute passes the includedatts test here or in CodeMissingLevelTasks.
            includedatts.Initialize(true);
            if (_summedattribute != -1)
                includedatts[_summedattribute] = false;
            // An attribute is dropped when it is the summed one, NotCounted, missing all of its
            // levels, or listed in _byoexcludedattributes. An index in that list outside the model
            // throws.
            for (int i = 0; i < numatts; i++)
            {
                if (_model.GetAttributeCodingMethod(i) == AttributeCodingMethod.NotCounted)
                    includedatts[i] = false;
            }
            for (int i = 0; i < numatts; i++)
            {
                if (MissingAllLevels(i))
                    includedatts[i] = false;
            }
            foreach (int i in _byoexcludedattributes)
            {
                includedatts[i] = false;
            }
            // Work through each included attribute, skipping any priced or summed attributes
            for (int att = 0; att < numatts; att++)
            {
                if (includedatts[att])
                {
                    // A value of 0 in the built concept means att was not part of the build, so
                    // nothing is coded for it.
                    if (task[0, att] != 0)
                    {
                        #region First calculate an amount to subtract for summed attribute offset (linear)
                        double decValueSubtraction = 0;
                        // The base is the built total of the summed attribute minus the increment
                        // of the chosen level, so adding any level's increment gives that level's
                        // total. Task values are one-based, so level 3 reads index
                        // Convert.ToInt32(2.1) = 2. For example, a total of 250 and a chosen
                        // increment of 50 give a base of 200, and a level with an increment of 80
                        // is then coded at 280.
                        if (_summedattribute >= 0)
                            decValueSubtraction = task[0, _summedattribute] - aadIncrementalLevelValues[att][Convert.ToInt32(task[0, att] - 0.9)];
                        #endregion

                        #region Second, compute decValueSubtraction for log-linear attributes
                        if (_summedattribute != -1 && (_model.GetAttributeCodingMethod(_summedattribute) == AttributeCodingMethod.LogLinear
                           || _model.GetAttributeCodingMethod(_summedattribute) == AttributeCodingMethod.Piecewise))
                        {
                            // With a base of 20, a cheapest increment of -30 and a first level
                            // value of 10, the total 20 - 30 = -10 is under 10, so the base rises
                            // by 10 - (20 - 30) = 20 to 40.
                            double decExistingPrice = decValueSubtraction;
                            double decMinIncrementalPrice = aadIncrementalLevelValues[att][0];
                            for (int i = 1; i < _model.GetAttributeLevelCount(att); i++)
                                decMinIncrementalPrice = Math.Min(aadIncrementalLevelValues[att][i], decMinIncrementalPrice);
                            // For log-linear or piecewise summed attributes, the base is raised so
                            // that the cheapest level's total does not fall below the first level
                            // value. A total under that floor would throw in the log coding or the
                            // piecewise coding.
                            if (decExistingPrice + decMinIncrementalPrice < _model.GetAttributeLevelValue(_summedattribute, 0, false))
                                decValueSubtraction += _model.GetAttributeLevelValue(_summedattribute, 0, false) - (decValueSubtraction + decMinIncrementalPrice);
                        }
                        #endregion

                        if (RequiresExtraBYOParameter(att))
                        {
                            // The two lists are shared across attributes and refilled here for
                            // att.
                            GetBYOIncludedLevels(att, ref lstincludedlevels, ref lstexcludedlevels);

                            // Code the task that the respondent saw with a weight of 1
                            var lstbuildtasks = new List<double[]>();
                            var lstbuildvalues = new List<double>();
                            foreach (double decLevel in lstincludedlevels)
                            {
                                // Included levels are stored zero-based, while task values are
                                // one-based (0 means not shown), which is why the response test
                                // subtracts 1.
                                int intLevel = (int)decLevel;
                                lstbuildtasks.Add(CodeBYOConcept(att, intLevel, decValueSubtraction, aadIncrementalLevelValues).ToArray());
                                // Exactly one row in the BYO task gets Y=1: the level the
                                // respondent built with. The other available levels get 0.
                                lstbuildvalues.Add(task[0, att] - 1 == intLevel ? 1 : 0);
                            }
                            // Only the task's type is carried over. The rows hold one alternative
                            // per available level, in level order.
                            lsttasks.Add(new BuildRespondent.Task
                            {
                                Type = task.Type,
                                X = lstbuildtasks.ToArray(),
                                Y = lstbuildvalues.ToArray()
                            });

                            // Code the boundary levels with the BYO exclusion weight
                            for (int i = 0; i < lstexcludedlevels.Count; i++)
                            {
                                // lstbuildtasks is reused after its rows went into the first task.
                                // Clear is safe here because ToArray already copied the list into
                                // X.
                                lstbuildtasks.Clear();
                                // Each pair puts the boundary row first and the excluded level
                                // second, so Y = {weight, 0} marks the boundary as chosen over
                                // that level.
                                lstbuildtasks.Add(CodeBYOBoundary(att).ToArray());
                                lstbuildtasks.Add(CodeBYOConcept(att, lstexcludedlevels[i], decValueSubtraction, aadIncrementalLevelValues).ToArray());
                                lsttasks.Add(new BuildRespondent.Task
                                {
                                    Type = task.Type,
                                    X = lstbuildtasks.ToArray(),
                                    Y = new double[] { _byoexcludedleveltaskweight, 0 }
                                });
                            }
                            // Every included level is coded as preferred over the boundary, so the
                            // boundary sits between the included and excluded levels.
                            for (int i = 0; i < lstincludedlevels.Count; i++)
                            {
                                lstbuildtasks.Clear();
                                lstbuildtasks.Add(CodeBYOBoundary(att).ToArray());
                                lstbuildtasks.Add(CodeBYOConcept(att, lstincludedlevels[i], decValueSubtraction, aadIncrementalLevelValues).ToArray());
                                lsttasks.Add(new BuildRespondent.Task
                                {
                                    Type = task.Type,
                                    X = lstbuildtasks.ToArray(),
                                    Y = new double[] { 0, 1 }
                                });
                            }
                        }
                        else
                        {
                            // Attributes without an extra parameter get only the choice among
                            // their available levels, with no boundary pairs.
                            GetBYOIncludedLevels(att, ref lstincludedlevels, ref lstexcludedlevels);

                            var lstbuildtasks = new List<double[]>();
                            var lstbuildvalues = new List<double>();
                            foreach (double decLevel in lstincludedlevels)
                            {
                                int intLevel = (int)decLevel;
                                lstbuildtasks.Add(CodeBYOConcept(att, intLevel, decValueSubtraction, aadIncrementalLevelValues).ToArray());
                                lstbuildvalues.Add(task[0, att] - 1 == intLevel ? 1 : 0);
                            }
                            lsttasks.Add(new BuildRespondent.Task
                            {
                                Type = task.Type,
                                X = lstbuildtasks.ToArray(),
                                Y = lstbuildvalues.ToArray()
                            });
                        }
                    }
                }
            }
            return lsttasks;
        }

        /// <summary>
        /// Splits att's levels into zero-based included and excluded lists by reading the
        /// respondent's raw flags. Both lists are cleared first, so their earlier contents are
        /// lost. With attributes of 3 and 4 levels, attribute 1 starts at flag 3, and flags true,
        /// false, true, true give included 0, 2, 3 and excluded 1.
        /// </summary>
        private static void GetBYOIncludedLevels(int att, ref List<double> lstIncluded, ref List<double> lstExcluded)
        {
            int intAddPosition = 0;
            // This offset counts every level of each earlier attribute and ignores the single-flag
            // UserSpecified layout, so it matches only when no earlier attribute uses that
            // coding.
            for (int i = 0; i < att; i++)
            {
                intAddPosition += _model.GetAttributeLevelCount(i);
            }
            lstIncluded.Clear();
            lstExcluded.Clear();
            for (int i = 0; i < _model.GetAttributeLevelCount(att); i++)
            {
                if (_respondent.IncludedLevels[intAddPosition++])
                    lstIncluded.Add(i);
                else
                    lstExcluded.Add(i);
            }
        }
        /// <summary>
        /// This builds one full coded row in which only att (and the summed attribute, derived from
        /// totalvalue plus att's increment) is nonzero. Interactions and zeroed boundary and
        /// screener columns follow in the same order as the other rows.
        /// </summary>
        static IEnumerable<double> CodeBYOConcept(int att, double level, double totalvalue, double[][] aadIncrementalLevelValues)
        {
            var lstbuild = new List<double>();
            #region Build main effects
            for (int i = 0; i < _model.AttributeCount; i++)
            {
                switch (_model.GetAttributeCodingMethod(i))
                {
                    #region Dummy Coding
                    case AttributeCodingMethod.Dummy:
                        // level is zero-based here, so it goes straight to VariableCoder. The
                        // linear and log-linear coders receive level + 1 because they expect
                        // one-based numbers.
                        if (i == att)
                            lstbuild.AddRange(VariableCoder.Code(_variablecoding, _model.GetAttributeLevelCount(i), Convert.ToInt32(level + 0.1)).Select(d => (double)d));
                        else if (i == _summedattribute)
                            throw new Exception("This feature is not available.");
                        else
                            lstbuild.AddRange(new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(i))]);
                        break;
                    #endregion

                    #region Linear Coding
                    case AttributeCodingMethod.Linear:
                        // A null increment table, as passed by CodeMissingLevelTasks, leaves the
                        // summed attribute's column at 0 like any other attribute.
                        if (i == att)
                            lstbuild.Add(CodeLinearLevel(i, level + 1));
                        else if (i == _summedattribute && (aadIncrementalLevelValues != null))
                        {
                            // totalvalue is the base from CodeBYOTasks. Adding att's increment for
                            // this level gives the summed total for the row, so a base of 200 and
                            // an increment of 80 code the summed column at 280.
                            double decValue = totalvalue;
                            decValue += aadIncrementalLevelValues[att][Convert.ToInt32(level + 0.1)];
                            lstbuild.Add(CodeLinearLevel(i, decValue));
                        }
                        else
                            lstbuild.Add(0);
                        break;
                    #endregion

                    #region Log-Linear Coding
                    case AttributeCodingMethod.LogLinear:
                        if (i == att)
                            lstbuild.Add(CodeLogLinearLevel(i, level + 1));
                        else if (i == _summedattribute && (aadIncrementalLevelValues != null))
                        {
                            double decValue = totalvalue;
                            decValue += aadIncrementalLevelValues[att][Convert.ToInt32(level + 0.1)];
                            lstbuild.Add(CodeLogLinearLevel(i, decValue));
                        }
                        else
                            lstbuild.Add(0);
                        break;
                    #endregion

                    #region Piecewise Linear Coding
                    case AttributeCodingMethod.Piecewise:
                        // Piecewise takes the level's actual value from the table, not a level
                        // number, because CodePiecewiseTerms rescales raw values.
                        if (i == att)
                            lstbuild.AddRange(CodePiecewiseTerms(i, _model.GetAttributeLevelValue(i, Convert.ToInt32(level + 0.1), false)));
                        else if (i == _summedattribute && (aadIncrementalLevelValues != null))
                        {
                            double decValue = totalvalue;
                            decValue += aadIncrementalLevelValues[att][Convert.ToInt32(level + 0.1)];
                            lstbuild.AddRange(CodePiecewiseTerms(i, decValue));
                        }
                        else
                            lstbuild.AddRange(new double[_model.GetAttributeLevelCount(i) - 1]);
                        break;
                    #endregion

                    #region Variable (Judgment) Coding
                    // Because this case has no i == att test, every UserSpecified column in a BYO
                    // row holds the same level number.
                    case AttributeCodingMethod.UserSpecified:
                        // UserSpecified columns take the level number itself, even for
                        // attributes other than att.
                        lstbuild.Add(level);
                        break;
                    #endregion
                }
            }
            #endregion
            #region Build interaction terms
            // Interaction columns follow every main effect, in the order the model lists its
            // interactions.
            for (int j = 0; j < _model.InteractionCount; j++)
            {
                int att1 = 0, att2 = 0;
                _model.GetInteraction(j, ref att1, ref att2);
                // Interaction columns are always built with the lower attribute index first, so
                // the column order does not depend on how each interaction was declared.
                if (att1 > att2)
                {
                    int temp = att1;
                    att1 = att2;
                    att2 = temp;
                }
                // Both vectors start empty, so a coding that is not handled below adds no columns
                // for this interaction.
                double[] substrings1 = new double[0];
                double[] substrings2 = new double[0];
                switch (_model.GetAttributeCodingMethod(att1))
                {
                    #region Dummy Coding
                    case AttributeCodingMethod.Dummy:
                        if (att1 == att)
                            substrings1 = VariableCoder.Code(_variablecoding, _model.GetAttributeLevelCount(att1), Convert.ToInt32(level + 0.1)).Select(i => (double)i).ToArray();
                        else if (att1 == _summedattribute)
                            throw new Exception("This feature is not available.");
                        else
                            substrings1 = new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(att1))];
                        break;
                    #endregion

                    #region Linear Coding
                    case AttributeCodingMethod.Linear:
                        if (att1 == att)
                            substrings1 = new double[] { CodeLinearLevel(att1, level + 1) };
                        else if (att1 == _summedattribute && (aadIncrementalLevelValues != null))
                        {
                            double decValue = totalvalue;
                            decValue += aadIncrementalLevelValues[att][Convert.ToInt32(level + 0.1)];
                            substrings1 = new double[] { CodeLinearLevel(att1, decValue) };
                        }
                        else
                            substrings1 = new double[1];
                        break;
                    #endregion

                    #region Log-Linear Coding
                    case AttributeCodingMethod.LogLinear:
                        if (att1 == att)
                            substrings1 = new double[] { CodeLogLinearLevel(att1, level + 1) };
                        else if (att1 == _summedattribute && (aadIncrementalLevelValues != null))
                        {
                            double decValue = totalvalue;
                            decValue += aadIncrementalLevelValues[att][Convert.ToInt32(level + 0.1)];
                            substrings1 = new double[] { CodeLogLinearLevel(att1, decValue) };
                        }
                        else
                            substrings1 = new double[1];
                        break;
                    #endregion

                    #region Piecewise Linear Coding
                    case AttributeCodingMethod.Piecewise:
                        throw new Exception("This feature is not available.");
                    #endregion

                    #region Variable (Judgment) Coding
                    case AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                    #endregion
                }
                switch (_model.GetAttributeCodingMethod(att2))
                {
                    #region Dummy Coding
                    case AttributeCodingMethod.Dummy:
                        if (att2 == att)
                            substrings2 = VariableCoder.Code(_variablecoding, _model.GetAttributeLevelCount(att2), Convert.ToInt32(level + 0.1)).Select(i => (double)i).ToArray();
                        else if (att2 == _summedattribute)
                            throw new Exception("This feature is not available.");
                        else
                            substrings2 = new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(att2))];
                        break;
                    #endregion

                    #region Linear Coding
                    case AttributeCodingMethod.Linear:
                        if (att2 == att)
                            substrings2 = new double[] { CodeLinearLevel(att2, level + 1) };
                        else if (att2 == _summedattribute && (aadIncrementalLevelValues != null))
                        {
                            double decValue = totalvalue;
                            decValue += aadIncrementalLevelValues[att][Convert.ToInt32(level + 0.1)];
                            substrings2 = new double[] { CodeLinearLevel(att2, decValue) };
                        }
                        else
                            substrings2 = new double[1];
                        break;
                    #endregion

                    #region Log-Linear Coding
                    case AttributeCodingMethod.LogLinear:
                        if (att2 == att)
                            substrings2 = new double[] { CodeLogLinearLevel(att2, level + 1) };
                        else if (att2 == _summedattribute && (aadIncrementalLevelValues != null))
                        {
                            double decValue = totalvalue;
                            decValue += aadIncrementalLevelValues[att][Convert.ToInt32(level + 0.1)];
                            substrings2 = new double[] { CodeLogLinearLevel(att2, decValue) };
                        }
                        else
                            substrings2 = new double[1];
                        break;
                    #endregion

                    #region Piecewise Linear Coding
                    case AttributeCodingMethod.Piecewise:
                        throw new Exception("This feature is not available.");
                    #endregion

                    #region Variable (Judgment) Coding
                    case AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                    #endregion
                }
                // For example, coded vectors {1, 0} and {0.5} give the two columns 0.5 and 0.
                for (int k = 0; k < substrings1.Length; k++)
                {
                    for (int l = 0; l < substrings2.Length; l++)
                    {
                        // The interaction terms form the outer product of the two attributes'
                        // coded vectors, with att1 varying slowest.
                        lstbuild.Add(substrings1[k] * substrings2[l]);
                    }
                }
            }
            #endregion
            #region Add zeros for extra BYO parameters
            // These zeros reserve the extra-parameter columns that CodeBYOBoundary fills, so this
            // loop must keep the same attribute order.
            for (int i = 0; i < _model.AttributeCount; i++)
            {
                if (RequiresExtraBYOParameter(i))
                    lstbuild.Add(0);
            }
            #endregion
            #region Add zero for screener parameter
            // A BYO concept never carries the screener parameter, so its column is 0 whenever the
            // screener is included.
            if (_includescreener)
                lstbuild.Add(0);
            #endregion
            return lstbuild;
        }

        /// <summary>
        /// Builds a row that is zero except for a 1 in att's extra boundary column. Its width
        /// equals _parametercount, so it lines up with the CodeBYOConcept row it is paired with.
        /// </summary>
        static IEnumerable<double> CodeBYOBoundary(int att)
        {
            int location = -1;
            // The extra boundary parameters start right after the main-effect and interaction
            // columns, in attribute order. For example, with 10 coded parameters and extra
            // parameters on attributes 1 and 3, attribute 3's boundary is at index 11.
            int boundaries = _model.GetCodedParameterCount(_variablecoding, false, false);
            for (int i = 0; i < _model.AttributeCount; i++)
            {
                if (RequiresExtraBYOParameter(i))
                    boundaries++;
                if (i == att)
                    location = boundaries - 1;
            }
            // The screener column is counted after the boundaries, matching its last position in
            // every other row.
            if (_includescreener)
                boundaries++;
            var substrings = new double[boundaries];
            // This assumes att requires an extra parameter; otherwise location stays -1 and the
            // indexer throws.
            substrings[location] = 1;
            return substrings;
        }

        /// <summary>
        /// For any levels that were never included in the BYO task, we estimate them by simultaneously greater than the "None of these" boundary, and less than another level in the same attribute.
        /// </summary>
        static IEnumerable<BuildRespondent.Task> CodeMissingLevelTasks()
        {
            var lsttasks = new List<BuildRespondent.Task>();
            var lstincludedlevels = new List<double>();
            var lstexcludedlevels = new List<double>();
            int numatts = _model.AttributeCount;
            var includedatts = new bool[numatts];
            includedatts.Initialize(true);
            if (_summedattribute != -1)
                includedatts[_summedattribute] = false;
            for (int i = 0; i < numatts; i++)
            {
                if (_model.GetAttributeCodingMethod(i) == AttributeCodingMethod.NotCounted)
                    includedatts[i] = false;
            }
            // Unlike CodeBYOTasks, this method does not apply the BYO-excluded attribute list.
            for (int i = 0; i < numatts; i++)
            {
                if (MissingAllLevels(i))
                    includedatts[i] = false;
            }
            // Work through each included attribute, skipping any priced or summed attributes
            for (int att = 0; att < numatts; att++)
            {
                if (includedatts[att])
                {
                    if (RequiresExtraBYOParameter(att))
                    {
                        GetBYOIncludedLevels(att, ref lstincludedlevels, ref lstexcludedlevels);
                        // Code the boundary levels with the BYO exclusion weight
                        for (int i = 0; i < lstexcludedlevels.Count; i++)
                        {
                            // Each pair gets a new row list, and the boundary row comes first as
                            // in CodeBYOTasks.
                            var lstbuildtasks = new List<double[]>();
                            lstbuildtasks.Add(CodeBYOBoundary(att).ToArray());
                            // No base and a null increment table are passed, so the summed
                            // attribute's columns stay 0 in these rows.
                            lstbuildtasks.Add(CodeBYOConcept(att, lstexcludedlevels[i], 0, null).ToArray());
                            // These tasks are typed BYO even though no BYO task produced them.
                            lsttasks.Add(new BuildRespondent.Task
                            {
                                Type = TaskType.BYO,
                                X = lstbuildtasks.ToArray(),
                                Y = new double[] { _byoexcludedleveltaskweight, 0 }
                            });
                        }

                        // Code each included level as preferred over the boundary
                        for (int i = 0; i < lstincludedlevels.Count; i++)
                        {
                            var lstbuildtasks = new List<double[]>();
                            lstbuildtasks.Add(CodeBYOBoundary(att).ToArray());
                            lstbuildtasks.Add(CodeBYOConcept(att, lstincludedlevels[i], 0, null).ToArray());
                            lsttasks.Add(new BuildRespondent.Task
                            {
                                Type = TaskType.BYO,
                                X = lstbuildtasks.ToArray(),
                                Y = new double[] { 0, 1 }
                            });
                        }
                    }
                }
            }
            return lsttasks;
        }

        /// <summary>
        /// Turns each concept of a screener task into its own two-row task: the concept's coded row
        /// against the base row. A screener task with 5 concepts therefore yields 5 tasks.
        /// </summary>
        static IEnumerable<BuildRespondent.Task> CodeScreenerTasks(Task task)
        {
            var lsttasks = new List<BuildRespondent.Task>();
            var baseparameters = new double[_parametercount];
            // When included, the screener parameter is the last coded column, so the base row holds
            // a single 1 there and zeros elsewhere; otherwise the base row stays all zeros.
            if (_includescreener)
                baseparameters[_parametercount - 1] = 1;
            for (int concept = 0; concept < task.NumConcepts; concept++)
            {
                var lstconceptparameters = new List<double>();

                #region Main Effects
                for (int i = 0; i < _model.AttributeCount; i++)
                {
                    switch (_model.GetAttributeCodingMethod(i))
                    {
                        #region Dummy Coding
                        case AttributeCodingMethod.Dummy:
                            // Task values are one-based, with 0 for not shown. Level 2 gives
                            // Convert.ToInt32(1.1) = 1, and 0 writes a zero block of the coded
                            // width.
                            if (task[concept, i] > 0)
                            {
                                lstconceptparameters.AddRange(VariableCoder.Code(_variablecoding,
                                    _model.GetAttributeLevelCount(i), Convert.ToInt32(task[concept, i] - 0.9)).Select(l => (double)l));
                            }
                            else
                            {
                                lstconceptparameters.AddRange(new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(i))]);
                            }
                            break;
                        #endregion

                        #region Linear Coding
                        case AttributeCodingMethod.Linear:
                            // The raw task value goes to the coder. For linear and log-linear
                            // attributes, a value of 0 codes as 0.
                            lstconceptparameters.Add(CodeLinearLevel(i, task[concept, i]));
                            break;
                        #endregion

                        #region Log-Linear Coding
                        case AttributeCodingMethod.LogLinear:
                            lstconceptparameters.Add(CodeLogLinearLevel(i, task[concept, i]));
                            break;
                        #endregion

                        #region Piecewise Linear Coding
                        case AttributeCodingMethod.Piecewise:
                            lstconceptparameters.AddRange(CodePiecewiseTerms(i, task[concept, i]));
                            break;
                        #endregion

                        #region Judgment (Variable) Coding
                        case AttributeCodingMethod.UserSpecified:
                            // A UserSpecified attribute takes the task value itself as its single
                            // column.
                            lstconceptparameters.AddRange(new double[] { task[concept, i] });
                            break;
                        #endregion
                    }
                }
                #endregion

                #region Interaction Terms
                // Interactions are coded as in CodeBYOConcept, with the lower attribute first, but
                // from this concept's task values.
                for (int j = 0; j < _model.InteractionCount; j++)
                {
                    int att1 = 0, att2 = 0;
                    _model.GetInteraction(j, ref att1, ref att2);
                    if (att1 > att2)
                    {
                        int temp = att1;
                        att1 = att2;
                        att2 = temp;
                    }
                    double[] substrings1 = new double[0];
                    double[] substrings2 = new double[0];
                    switch (_model.GetAttributeCodingMethod(att1))
                    {
                        #region Dummy Coding
                        case AttributeCodingMethod.Dummy:
                            if (task[concept, att1] > 0)
                            {
                                substrings1 = VariableCoder.Code(_variablecoding, _model.GetAttributeLevelCount(att1),
                                    Convert.ToInt32(task[concept, att1] - 0.9)).Select(i => (double)i).ToArray();
                            }
                            else
                            {
                                substrings1 = new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(att1))];
                            }
                            break;
                        #endregion

                        #region Linear Coding
                        case AttributeCodingMethod.Linear:
                            substrings1 = new double[] { CodeLinearLevel(att1, task[concept, att1]) };
                            break;
                        #endregion

                        #region Log-Linear Coding
                        case AttributeCodingMethod.LogLinear:
                            substrings1 = new double[] { CodeLogLinearLevel(att1, task[concept, att1]) };
                            break;
                        #endregion

                        #region Piecewise Linear Coding
                        case AttributeCodingMethod.Piecewise:
                            throw new Exception("This feature is not available.");
                        #endregion

                        #region Judgment (Variable) Coding
                        case AttributeCodingMethod.UserSpecified:
                            throw new Exception("This feature is not available.");
                        #endregion
                    }
                    switch (_model.GetAttributeCodingMethod(att2))
                    {
                        #region Dummy Coding
                        case AttributeCodingMethod.Dummy:
                            if (task[concept, att2] > 0)
                            {
                                substrings2 = VariableCoder.Code(_variablecoding, _model.GetAttributeLevelCount(att2), Convert.ToInt32(
                                    task[concept, att2] - 0.9)).Select(i => (double)i).ToArray();
                            }
                            else
                            {
                                substrings2 = new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(att2))];
                            }
                            break;
                        #endregion

                        #region Linear Coding
                        case AttributeCodingMethod.Linear:
                            substrings2 = new double[] { CodeLinearLevel(att2, task[concept, att2]) };
                            break;
                        #endregion

                        #region Log-Linear Coding
                        case AttributeCodingMethod.LogLinear:
                            substrings2 = new double[] { CodeLogLinearLevel(att2, task[concept, att2]) };
                            break;
                        #endregion

                        #region Piecewise Linear Coding
                        case AttributeCodingMethod.Piecewise:
                            throw new Exception("This feature is not available.");
                        #endregion

                        #region Judgment (Variable) Coding
                        case AttributeCodingMethod.UserSpecified:
                            throw new Exception("This feature is not available.");
                        #endregion
                    }
                    for (int k = 0; k < substrings1.Length; k++)
                    {
                        for (int l = 0; l < substrings2.Length; l++)
                        {
                            lstconceptparameters.Add(substrings1[k] * substrings2[l]);
                        }
                    }
                }
                #endregion

                #region Add zeros for extra BYO parameters
                for (int att = 0; att < _model.AttributeCount; att++)
                {
                    if (RequiresExtraBYOParameter(att))
                        lstconceptparameters.Add(0);
                }
                #endregion
                #region Add zero for screener parameter
                // The concept row has 0 in the screener column and the base row has 1, so only the
                // base row carries the screener parameter.
                if (_includescreener)
                    lstconceptparameters.Add(0);
                #endregion

                var substrings = new double[2];
                // Only a response of exactly 1 selects the concept. Any other value selects the
                // base row, so responses {1, 0} give Y = {1, 0} and {0, 1}.
                if (task.Responses[concept] == 1)
                    substrings[0] = 1;
                else
                    substrings[1] = 1;

                lsttasks.Add(new BuildRespondent.Task
                {
                    Type = TaskType.Screener,
                    X = new double[][]{lstconceptparameters.ToArray(),
                        baseparameters},
                    Y = substrings
                });
            }
            return lsttasks;
        }
        /// <summary>
        /// Codes a standard task as a single task with one row per concept, built the same way as
        /// the screener concept rows. Y is copied from the responses.
        /// </summary>
        static IEnumerable<BuildRespondent.Task> CodeStandardTasks(Task task)
        {
            var lsttasks = new List<double[]>();
            // A standard task allows at most one response equal to 1. Zero chosen concepts passes
            // this check, and the responses are copied as Y unchanged.
            if (task.Responses.Where(r => r == 1.0d).Count() > 1)
                throw new Exception("The task has more than one response.");
            // Rows follow concept order, so row k lines up with Responses[k].
            for (int concept = 0; concept < task.NumConcepts; concept++)
            {
                var lstconceptparameters = new List<double>();

                #region Main Effects
                for (int i = 0; i < _model.AttributeCount; i++)
                {
                    switch (_model.GetAttributeCodingMethod(i))
                    {
                        #region Dummy Coding
                        case AttributeCodingMethod.Dummy:
                            if (task[concept, i] > 0)
                            {
                                lstconceptparameters.AddRange(VariableCoder.Code(_variablecoding,
                                    _model.GetAttributeLevelCount(i), Convert.ToInt32(task[concept, i] - 0.9)).Select(l => (double)l));
                            }
                            else
                            {
                                lstconceptparameters.AddRange(new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(i))]);
                            }
                            break;
                        #endregion

                        #region Linear Coding
                        case AttributeCodingMethod.Linear:
                            lstconceptparameters.Add(CodeLinearLevel(i, task[concept, i]));
                            break;
                        #endregion

                        #region Log-Linear Coding
                        case AttributeCodingMethod.LogLinear:
                            lstconceptparameters.Add(CodeLogLinearLevel(i, task[concept, i]));
                            break;
                        #endregion

                        #region Piecewise Linear Coding
                        case AttributeCodingMethod.Piecewise:
                            lstconceptparameters.AddRange(CodePiecewiseTerms(i, task[concept, i]));
                            break;
                        #endregion

                        #region Judgment (Variable) Coding
                        case AttributeCodingMethod.UserSpecified:
                            lstconceptparameters.AddRange(new double[] { task[concept, i] });
                            break;
                        #endregion
                    }
                }
                #endregion

                #region Interaction Terms
                for (int j = 0; j < _model.InteractionCount; j++)
                {
                    int att1 = 0, att2 = 0;
                    _model.GetInteraction(j, ref att1, ref att2);
                    if (att1 > att2)
                    {
                        int temp = att1;
                        att1 = att2;
                        att2 = temp;
                    }
                    double[] substrings1 = new double[0];
                    double[] substrings2 = new double[0];
                    switch (_model.GetAttributeCodingMethod(att1))
                    {
                        #region Dummy Coding
                        case AttributeCodingMethod.Dummy:
                            if (task[concept, att1] > 0)
                            {
                                substrings1 = VariableCoder.Code(_variablecoding, _model.GetAttributeLevelCount(att1),
                                    Convert.ToInt32(task[concept, att1] - 0.9)).Select(i => (double)i).ToArray();
                            }
                            else
                            {
                                substrings1 = new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(att1))];
                            }
                            break;
                        #endregion

                        #region Linear Coding
                        case AttributeCodingMethod.Linear:
                            substrings1 = new double[] { CodeLinearLevel(att1, task[concept, att1]) };
                            break;
                        #endregion

                        #region Log-Linear Coding
                        case AttributeCodingMethod.LogLinear:
                            substrings1 = new double[] { CodeLogLinearLevel(att1, task[concept, att1]) };
                            break;
                        #endregion

                        #region Piecewise Linear Coding
                        case AttributeCodingMethod.Piecewise:
                            throw new Exception("This feature is not available.");
                        #endregion

                        #region Judgment (Variable) Coding
                        case AttributeCodingMethod.UserSpecified:
                            throw new Exception("This feature is not available.");
                        #endregion
                    }
                    switch (_model.GetAttributeCodingMethod(att2))
                    {
                        #region Dummy Coding
                        case AttributeCodingMethod.Dummy:
                            if (task[concept, att2] > 0)
                            {
                                substrings2 = VariableCoder.Code(_variablecoding, _model.GetAttributeLevelCount(att2), Convert.ToInt32(
                                    task[concept, att2] - 0.9)).Select(i => (double)i).ToArray();
                            }
                            else
                            {
                                substrings2 = new double[VariableCoder.GetCodedVariableLength(_variablecoding, _model.GetAttributeLevelCount(att2))];
                            }
                            break;
                        #endregion

                        #region Linear Coding
                        case AttributeCodingMethod.Linear:
                            substrings2 = new double[] { CodeLinearLevel(att2, task[concept, att2]) };
                            break;
                        #endregion

                        #region Log-Linear Coding
                        case AttributeCodingMethod.LogLinear:
                            substrings2 = new double[] { CodeLogLinearLevel(att2, task[concept, att2]) };
                            break;
                        #endregion

                        #region Piecewise Linear Coding
                        case AttributeCodingMethod.Piecewise:
                            throw new Exception("This feature is not available.");
                        #endregion

                        #region Judgment (Variable) Coding
                        case AttributeCodingMethod.UserSpecified:
                            throw new Exception("This feature is not available.");
                        #endregion
                    }
                    for (int k = 0; k < substrings1.Length; k++)
                    {
                        for (int l = 0; l < substrings2.Length; l++)
                        {
                            lstconceptparameters.Add(substrings1[k] * substrings2[l]);
                        }
                    }
                }
                #endregion

                #region Add zeros for extra BYO parameters
                for (int att = 0; att < _model.AttributeCount; att++)
                {
                    if (RequiresExtraBYOParameter(att))
                        lstconceptparameters.Add(0);
                }
                #endregion
                #region Add zero for screener parameter
                // The concept rows of standard tasks append the screener column only when it is
                // included, which keeps their width equal to _parametercount.
                if (_includescreener)
                    lstconceptparameters.Add(0);
                #endregion
                lsttasks.Add(lstconceptparameters.ToArray());
            }
            // Responses is cloned, so later changes to the task's array do not reach the built
            // task.
            return new BuildRespondent.Task[] { new BuildRespondent.Task { Type = TaskType.Standard, X = lsttasks.ToArray(), Y = (double[])task.Responses.Clone() } };
        }
    }
}
