/*
 * Turns one respondent's stored survey answers into an AcbcRespondent that holds priors, level
 * inclusion flags, optional covariates and an ordered list of choice tasks. ToAcbcRespondent first
 * calls CacheDesign, which builds a map from attribute index to the respondent's attribute
 * position and a list of design vectors. Entry 0 of that list is the build-your-own design and
 * later entries are unpacked design rows; every task built afterwards picks designs by their index
 * into this list. PrepRespondent then fills priors and included levels, calling PrepPriors once
 * per attribute to append one value per level to every constraint row. Tasks are appended in a
 * fixed order: the BYO task, then screener tasks followed by designs rejected by rules, then
 * tournament tasks, and any step throws with the respondent number when a required column or
 * referenced design is missing.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using ZaldeVia.Data;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Extensions.Core;
    using Interfaces;
    using Modules;
    using Newtonsoft.Json;

    /// <summary>
    /// Extension methods that translate a RespondentRecord into the analysis respondent type, using
    /// column keys supplied by AcbcRespRecHelper.
    /// </summary>
    public static class AcbcRespondentExtensions
    {
        /// <summary>
        /// Index of the BYO design in the cached design list; CacheDesign always adds that design
        /// first, so it sits at position 0.
        /// </summary>
        private const int ByoDesignId = 0;

        /// <summary>
        /// Builds the full respondent in dependency order: CacheDesign's outputs feed every later
        /// step, PrepRespondent supplies the constructor values, and the three Prep task methods
        /// append tasks through the ref parameter, so their call order decides task order.
        /// </summary>
        public static BRASATEC.Data.Acbc.Abstractions.AcbcRespondent ToAcbcRespondent(this RespondentRecord respondentRecord,
            ILighthouseProject lighthouseProject,
            AcbcExercise exercise,
            AcbcExerciseAnalysisModel analysisModel,
            AcbcRespRecHelper respondentRecHelper,
            HBCovariateHelper hbCovariateHelper,
            bool includeHbCovariates)
        {
            // The analysis model's attribute count sets the length of every design vector and of
            // the attribute index map, and it is used to index the exercise's attribute list.
            int attributeCount = analysisModel.AnalysisAttributeListManager.AttributeList.Count;
            // Must run first, because cachedDesigns, respAttIdxs and isDataFormatV2 are consumed
            // by every step below.
            CacheDesign(respondentRecord,
                lighthouseProject,
                exercise,
                respondentRecHelper,
                attributeCount,
                out List<double[]> cachedDesigns,
                out List<int> designsRejectedByRules,
                out List<int> respAttIdxs,
                out bool isDataFormatV2);

            // respAttIdxs tells PrepRespondent which attributes the respondent actually saw;
            // attributes marked -1 get all their levels flagged as excluded.
            PrepRespondent(respondentRecord,
                lighthouseProject,
                exercise,
                analysisModel,
                respAttIdxs,
                attributeCount,
                hbCovariateHelper,
                includeHbCovariates,
                out double[][] priors,
                out List<bool> includedLevels,
                out double[] demographics);

            // Every respondent gets an equal weight of 1.0, and the ID is the respondent's
            // numbering value rendered as text.
            var acbcRespondent = new BRASATEC.Data.Acbc.Abstractions.AcbcRespondent
            {
                ID = respondentRecord.RespondentNumberingValueInt64.ToString(),
                Demographics = demographics,
                Priors = priors,
                IncludedLevels = includedLevels.ToArray(),
                Weight = 1.0
            };


            // Adds the BYO task first, but only when the model includes BYO and at least one
            // non-price attribute is left to show.
            PrepByo(respondentRecord,
                lighthouseProject,
                exercise,
                analysisModel,
                respondentRecHelper,
                cachedDesigns,
                respAttIdxs,
                ref acbcRespondent);

            PrepScreener(respondentRecord,
                lighthouseProject,
                exercise,
                analysisModel,
                respondentRecHelper,
                cachedDesigns,
                designsRejectedByRules,
                ref acbcRespondent);

            // isDataFormatV2 from CacheDesign selects how tournament columns are parsed.
            PrepTournament(respondentRecord,
                lighthouseProject,
                analysisModel,
                respondentRecHelper,
                cachedDesigns,
                isDataFormatV2,
                ref acbcRespondent);

            return acbcRespondent;
        }

        /// <summary>
        /// Produces four outputs. respAttIdxs maps each attribute index to its position in the
        /// respondent's attribute list, or -1 when the attribute was not shown. cachedDesigns[0] is
        /// the BYO design and cachedDesigns[1..] are the unpacked design rows.
        /// designsRejectedByRules holds indexes into cachedDesigns. isDataFormatV2 is the format
        /// flag derived from the attribute list text.
        /// </summary>
        private static void CacheDesign(RespondentRecord respondentRecord,
            ILighthouseProject lighthouseProject,
            AcbcExercise exercise,
            AcbcRespRecHelper respondentRecHelper,
            int attributeCount,
            out List<double[]> cachedDesigns,
            out List<int> designsRejectedByRules,
            out List<int> respAttIdxs,
            out bool isDataFormatV2)
        {
            cachedDesigns = new List<double[]>();
            designsRejectedByRules = new List<int>();
            string sAtts = respondentRecHelper.GetSysAttsKey();
            string oRespAtts = respondentRecord.GetString(sAtts);
            //In dat data, v1.1 had no array brackets
            isDataFormatV2 = false;
            // A list stored without brackets is wrapped so it parses as a JSON array, and only
            // that case sets isDataFormatV2, which PrepTournament later reads.
            if (oRespAtts[0] != '[')
            {
                oRespAtts = $"[{oRespAtts}]";
                isDataFormatV2 = true;
            }

            var oRespList = JsonConvert.DeserializeObject<int[]>(oRespAtts);

            // Every attribute starts as -1, meaning not shown, so attributes missing from the
            // respondent's list stay marked.
            respAttIdxs = new List<int>();
            for (int i = 0; i < attributeCount; i++)
            {
                respAttIdxs.Add(-1);
            }

            // List values are 1-based attribute numbers. For example, a list [3,1] with 4
            // attributes gives respAttIdxs = [1,-1,0,-1]. A number above attributeCount, or below
            // 1, makes this indexer throw.
            for (int i = 0; i < oRespList.Length; i++)
            {
                respAttIdxs[oRespList[i] - 1] = i;
            }

            var designAttrArr = new double[respAttIdxs.Count];
            string sByo = respondentRecHelper.GetSysByoKey();
            double[] byoUtils = null;
            // A single comma-separated BYO column, when present and non-empty, takes precedence
            // over the per-attribute BYO columns below.
            if (lighthouseProject.DataManager.Schema.Columns.Contains(sByo) && respondentRecord.NotEmpty(sByo))
            {
                byoUtils = respondentRecord.GetString(sByo).Split(',')
                    .Select(s => NumericHelpers.ToDouble(s)).ToArray();
            }

            for (int iAtt = 0; iAtt < respAttIdxs.Count; iAtt++)
            {
                if (respAttIdxs[iAtt] != -1)
                {
                    // byoUtils is ordered by the respondent's attribute positions, so it is
                    // indexed through respAttIdxs. With the map above, attribute 0 takes
                    // byoUtils[1].
                    if (byoUtils != null)
                    {
                        designAttrArr[iAtt] = byoUtils[respAttIdxs[iAtt]];
                    }
                    else
                    {
                        // Without the combined column, each shown attribute's BYO value must come
                        // from its own column, which has to exist and be non-null for this
                        // respondent.
                        string sCol = respondentRecHelper.GetByoKey(iAtt);
                        if (!lighthouseProject.DataManager.Schema.Columns.Contains(sCol))
                        {
                            throw new Exception($"The column {sCol} does not exist in the data table.  It is a required column.");
                        }
                        if (respondentRecord.IsNull(sCol))
                        {
                            throw new Exception(
                                $"Respondent number {respondentRecord.RespondentNumberingValueString} is missing data for required column {sCol}. Please email support@vendor.example for assistance.");
                        }
                        // Normal attributes store a level number, read as an integer. Summed-price
                        // attributes store a price, read as a double. Any other attribute type
                        // aborts the conversion.
                        switch (exercise.AttributeListManager.Attributes[iAtt].AttributeType)
                        {
                            case AcbcAttributeType.Normal:
                                designAttrArr[iAtt] = respondentRecord.GetInt64(sCol);
                                break;
                            case AcbcAttributeType.SummedPrice:
                                designAttrArr[iAtt] = respondentRecord.GetDouble(sCol);
                                break;
                            default:
                                throw new Exception($"An unexpected error has occurred with attribute {iAtt + 1}.  Please email support@vendor.example for assistance.");
                        }
                    }
                }
                else
                {
                    // Attributes the respondent never saw are encoded as 0 so every design vector
                    // keeps the same length.
                    designAttrArr[iAtt] = 0;
                }
            }
            // Added before any unpacked row, which is why ByoDesignId is 0 and design IDs read
            // from the data are offset by one relative to the design matrix rows.
            cachedDesigns.Add(designAttrArr);

            List<double[]> designMatrix = respondentRecHelper.UnpackDesigns(lighthouseProject, respondentRecord);
            // With no design matrix, only the BYO design is cached and no rejected designs are
            // read, so later screener or tournament references above index 0 throw.
            if (designMatrix == null)
            {
                return;
            }

            designsRejectedByRules.AddRange(respondentRecHelper.UnpackRejectedDesigns(lighthouseProject, respondentRecord));

            // Column 0 of each design row is skipped, so attribute position p is read from row[p +
            // 1]. Each row is re-expressed in attribute-index order, with 0 for attributes that
            // were not shown.
            foreach (var row in designMatrix)
            {
                designAttrArr = new double[respAttIdxs.Count];
                for (int i = 0; i < respAttIdxs.Count; i++)
                {
                    if (respAttIdxs[i] != -1)
                    {
                        int att = respAttIdxs[i];
                        designAttrArr[i] = row[att + 1];
                    }
                    else
                    {
                        designAttrArr[i] = 0;
                    }
                }
                cachedDesigns.Add(designAttrArr);
            }
        }

        /// <summary>
        /// Walks attributes in index order and appends one includedLevels flag per analysis level,
        /// so the flags concatenate attribute by attribute. Priors are accumulated as a list of
        /// rows by PrepPriors and then copied into a jagged array. Demographics stay null unless
        /// covariates are requested and a helper is supplied.
        /// </summary>
        private static void PrepRespondent(RespondentRecord respondentRecord,
            ILighthouseProject lighthouseProject,
            AcbcExercise exercise,
            AcbcExerciseAnalysisModel analysisModel,
            List<int> respAttIdxs,
            int attributeCount,
            HBCovariateHelper hbCovariateHelper,
            bool includeHbCovariates,
            out double[][] priors,
            out List<bool> includedLevels,
            out double[] demographics)
        {
            demographics = null;
            includedLevels = new List<bool>();
            // Starts with one prior row. PrepPriors can add more rows later, one per
            // level-constraint set, each seeded with a copy of row 0.
            List<List<double>> lstPriors = new List<List<double>> {new List<double>()};
            for (int lIdx = 0; lIdx < attributeCount; lIdx++)
            {
                var oAtt = exercise.AttributeListManager.Attributes[lIdx];
                // Assumes an analysis attribute exists for every attribute index;
                // oAttAna.Values.Count gives the number of level flags and priors written for that
                // attribute.
                var oAttAna = analysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lIdx);

                bool included = false;
                bool includedExerOnly = true; //flag to indicate the attribute might have been skipped (include depending on answers to other constructed lists)
                // Only a shown Normal attribute whose level list is Constructed gets per-level
                // flags from the data. A shown summed-price or non-constructed attribute keeps
                // included = false with includedExerOnly = true, so all of its levels are flagged
                // true below.
                if (respAttIdxs[lIdx] != -1)
                {
                    //Included
                    if (oAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        //Determine included levels.
                        IQList oLstAtt = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == oAtt.LevelListName);
                        if (oLstAtt.ListType == QListType.Constructed)
                        {
                            // A constructed list must have a non-empty column for the respondent,
                            // because a shown attribute with no level record cannot be encoded.
                            if (!lighthouseProject.DataManager.Schema.Columns.Contains(oLstAtt.Name) || respondentRecord.IsEmpty(oLstAtt.Name))
                            {
                                throw new Exception("Respondent Number '" + respondentRecord.RespondentNumberingValueString + "':\n\nThe required field '" + oLstAtt.Name + "' is missing or the field is empty.");
                            }

                            included = true; //At least was not skipped (in study vs. depending on other constructed list values)
                            string respVal = respondentRecord.GetString(oLstAtt.Name);
                            // The column holds comma-separated 1-based level numbers. For example,
                            // "1,3" with 4 levels yields flags true, false, true, false.
                            var oIntVals = JsonConvert.DeserializeObject<int[]>("[" + respVal + "]");
                            var scIncludedLevels = new HashSet<int>(oIntVals);
                            for (int j = 0; j < oAttAna.Values.Count; j++)
                            {
                                includedLevels.Add(scIncludedLevels.Contains(j + 1));
                            }
                        }
                    }
                }
                else
                {
                    included = false;
                    includedExerOnly = false;
                }

                // This fills every level with one flag value: true for a shown attribute without
                // per-level data, false for an attribute the respondent never saw.
                if (!included)
                {
                    for (int j = 0; j < oAttAna.Values.Count; j++)
                    {
                        includedLevels.Add(includedExerOnly);
                    }
                }

                // Runs for every attribute, shown or not, so the number of prior columns always
                // equals the total level count across attributes.
                PrepPriors(respondentRecord, lighthouseProject, analysisModel, oAtt, oAttAna, lstPriors);
            }

            // Copies each row into a plain array. All rows have equal length, because each level
            // appends exactly one value to every existing row.
            priors = new double[lstPriors.Count][];
            for (int i = 0; i < lstPriors.Count; i++)
            {
                var level = lstPriors[i];
                priors[i] = new double[level.Count];
                for (int j = 0; j < level.Count; j++)
                {
                    priors[i][j] = level[j];
                }
            }

            if (includeHbCovariates && hbCovariateHelper != null)
            {
                demographics = hbCovariateHelper.GetDemographics(respondentRecord);
            }
        }

        /// <summary>
        /// Appends exactly one value per level of this attribute to every prior row. When
        /// constraints are off, only row 0 is written, which is enough because no extra rows are
        /// created in that mode.
        /// </summary>
        private static void PrepPriors(RespondentRecord respondentRecord,
            ILighthouseProject lighthouseProject,
            AcbcExerciseAnalysisModel analysisModel,
            IAcbcAttribute oAtt,
            AcbcConstructedConjointAttribute oAttAna,
            List<List<double>> listPriors)
        {
            double dCon = 0.0;
            if (!analysisModel.AnalysisAttributeListManager.UseConstraints)
            {
                for (int i = 0; i < oAttAna.Values.Count; i++)
                {
                    listPriors[0].Add(0);
                }
                return;
            }

            // A summed-price attribute gets one sign value for all of its levels: Negative gives
            // -1, Positive gives 1, and None or no setting leaves 0.
            if (oAtt.AttributeType == AcbcAttributeType.SummedPrice)
            {
                AcbcPriceConstraint? nullableConstrainChoice = oAttAna.PriceConstraint;
                if (nullableConstrainChoice.HasValue)
                {
                    AcbcPriceConstraint valueOfconstrainChoice = nullableConstrainChoice.GetValueOrDefault();
                    switch (valueOfconstrainChoice)
                    {
                        case AcbcPriceConstraint.None:
                            dCon = 0;
                            break;
                        case AcbcPriceConstraint.Negative:
                            dCon = -1;
                            break;
                        case AcbcPriceConstraint.Positive:
                            dCon = 1;
                            break;
                    }
                }
                for (int iLevel = 0; iLevel < oAttAna.Values.Count; iLevel++)
                {
                    for (int i = 0; i < listPriors.Count; i++)
                    {
                        listPriors[i].Add(dCon);
                    }
                }
            }
            else
            {
                // Level constraints are a table of strings indexed [constraint set][level]. A cell
                // is a literal number, an empty string, or the name of a data column holding the
                // value.
                for (int iLevel = 0; iLevel < oAttAna.Values.Count; iLevel++)
                {
                    // When the table is empty or every cell is blank, each row gets 0 for this
                    // level and the steps that follow are skipped.
                    if (oAttAna.LevelConstraints.Count == 0 || oAttAna.LevelConstraints.All(v => v.All(x => x == "")))
                    {
                        //There are no constraints.  Write 0 for all levels:
                        for (int i = 0; i < listPriors.Count; i++)
                        {
                            listPriors[i].Add(0);
                        }
                        continue;
                    }

                    // Adds rows until there is one per constraint set. Each new row copies row 0,
                    // so values already written for earlier attributes are repeated. For example,
                    // with one row of 3 values and 2 sets, row 1 becomes a copy of those 3 values.
                    while (listPriors.Count < oAttAna.LevelConstraints.Count)
                    {
                        listPriors.Add(new List<double>(listPriors[0]));
                    }

                    for (int i = 0; i < listPriors.Count; i++)
                    {
                        // Rows beyond this attribute's constraint sets, which were created by an
                        // earlier attribute with more sets, get 0 for this level.
                        if (i >= oAttAna.LevelConstraints.Count)
                        {
                            listPriors[i].Add(0);
                        }
                        else
                        {
                            // IsDouble overwrites dCon here. That is harmless because dCon is not
                            // read again in this branch.
                            if (NumericHelpers.IsDouble(oAttAna.LevelConstraints[i][iLevel], out dCon))
                            {
                                listPriors[i].Add(dCon);
                            }
                            else
                            {
                                string col = oAttAna.LevelConstraints[i][iLevel];
                                // Blank cells and missing or null respondent values are written as
                                // double.Epsilon, the smallest positive double, so they stay
                                // distinguishable from an explicit 0.
                                if (col == "")
                                {
                                    listPriors[i].Add(double.Epsilon);
                                }
                                else
                                {
                                    // A non-numeric, non-empty cell is treated as a column name,
                                    // and that column must exist in the schema.
                                    if (!lighthouseProject.DataManager.Schema.Columns.Contains(col))
                                    {
                                        throw new Exception($"The column {col} does not exist in the data table.  It is a required column.");
                                    }

                                    if (respondentRecord.NotEmpty(col))
                                    {
                                        double? dobVal = respondentRecord.GetNullableDouble(col);
                                        if (dobVal.HasValue)
                                        {
                                            listPriors[i].Add(dobVal.Value);
                                        }
                                        else
                                        {
                                            listPriors[i].Add(double.Epsilon);
                                        }
                                    }
                                    else
                                    {
                                        listPriors[i].Add(double.Epsilon);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the single BYO task from cachedDesigns[ByoDesignId] with no responses. When a
        /// summed-price attribute exists, it also records each shown non-price attribute's
        /// per-level prices as IncrementalLevelValues. On the early return, IncrementalLevelValues
        /// is left unset.
        /// </summary>
        private static void PrepByo(RespondentRecord respondentRecord,
            ILighthouseProject lighthouseProject,
            AcbcExercise exercise,
            AcbcExerciseAnalysisModel analysisModel,
            AcbcRespRecHelper respondentRecHelper,
            List<double[]> cachedDesigns,
            List<int> respAttIdxs,
            ref BRASATEC.Data.Acbc.Abstractions.AcbcRespondent acbcRespondent)
        {
            // Indexed by attribute; entries remain null for unseen attributes, price attributes,
            // and for every attribute when the exercise has no summed-price attribute.
            double[][] incrementalLevelValues = new double[respAttIdxs.Count][];
            int numCorePrice = exercise.AttributeListManager.Attributes.Count(x => x.AttributeType == AcbcAttributeType.SummedPrice) > 0 ? 1 : 0;
            // Counts attributes left for BYO after removing the excluded ones and, when present,
            // one price attribute. For example, with 3 attributes, 1 excluded and a price
            // attribute, 3 - 1 - 1 = 1 and the task is built; with 2 attributes the result is 0
            // and nothing is added.
            if (!(analysisModel.IncludeByo && exercise.AttributeListManager.Attributes.Count - analysisModel.AttributesExcludedFromByo.Count - numCorePrice > 0))
            {
                // Either not including BYO or no attributes to show in BYO section
                return;
            }

            if (exercise.AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
            {
                for (int lIdx = 0; lIdx < respAttIdxs.Count; lIdx++)
                {
                    if (respAttIdxs[lIdx] != -1 && exercise.AttributeListManager.Attributes[lIdx]
                            .AttributeType != AcbcAttributeType.SummedPrice)
                    {
                        // The prices column holds a JSON array of numbers, and it is required for
                        // every shown non-price attribute.
                        string sPrices = respondentRecHelper.GetByoPricesKey(lIdx);
                        if (lighthouseProject.DataManager.Schema.Columns.Contains(sPrices) &&
                             respondentRecord.NotEmpty(sPrices))
                        {
                            var pricesList =
                                JsonConvert.DeserializeObject<List<double>>(respondentRecord.GetString(sPrices));
                            int numLevels = analysisModel.AnalysisAttributeListManager.AttributeList
                                .FirstOrDefault(a => a.AttributeListIndex == lIdx).Values.Count;
                            // Extra trailing prices beyond the analysis level count are dropped,
                            // so the array length never exceeds the number of levels; a shorter
                            // list is kept as is.
                            if (pricesList.Count > numLevels)
                            {
                                for (int i = pricesList.Count - 1; i >= numLevels; i--)
                                {
                                    pricesList.RemoveAt(i);
                                }
                            }

                            incrementalLevelValues[lIdx] = pricesList.ToArray();
                        }
                        else
                        {
                            throw new Exception("Respondent Number '" + respondentRecord.RespondentNumberingValueString +
                                                "':\n\nThe required field " + sPrices + " is missing or the field is empty.");
                        }
                    }
                }
            }

            if (cachedDesigns.Count == 0)
            {
                throw new Exception(
                    $"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {ByoDesignId} is referenced but does not exist.");
            }
            var concepts = cachedDesigns[ByoDesignId];
            // The BYO design becomes a 1-by-N concept matrix, with Responses left null.
            var task = new BRASATEC.Data.Acbc.Abstractions.AcbcTask
            {
                Concepts = concepts.ToJaggedMatrix(1, concepts.Length),
                Responses = null,
                Type = BRASATEC.Data.Acbc.Abstractions.AcbcTaskType.BYO
            };
            acbcRespondent.IncrementalLevelValues = incrementalLevelValues;
            acbcRespondent.AddTask(task);
        }

        /// <summary>
        /// Screener task t reads up to NumConceptsPerScreeningTask concept columns and stops at the
        /// first missing or empty one. Each concept resolves to a design ID and a 0/1 reaction, and
        /// a task is added only when it has at least one concept. Rejected designs are appended as
        /// one-concept tasks with reaction 0, but only when some screener task was added.
        /// </summary>
        private static void PrepScreener(RespondentRecord respondentRecord,
            ILighthouseProject lighthouseProject,
            AcbcExercise exercise,
            AcbcExerciseAnalysisModel analysisModel,
            AcbcRespRecHelper respondentRecHelper,
            List<double[]> cachedDesigns,
            List<int> designsRejectedByRules,
            ref BRASATEC.Data.Acbc.Abstractions.AcbcRespondent acbcRespondent)
        {
            if (analysisModel.IncludeScreener)
            {
                int numScreeners = exercise.DesignParams.NumScreeners;
                int numConcepts = exercise.DesignParams.NumConceptsPerScreeningTask;

                var reactions = new List<double>();
                bool hasScreeners = false;
                for (int lTaskIdx = 0; lTaskIdx < numScreeners; lTaskIdx++)
                {
                    var concepts = new double[numConcepts][];
                    int nConcepts = 0;
                    // The reactions list is reused across tasks; ToArray below takes a separate
                    // copy for each task, so clearing it here does not affect earlier tasks.
                    reactions.Clear();

                    int[] designsShown = null;
                    // When a seen-designs column is present, it supplies the design IDs in concept
                    // order and each concept column holds only a boolean reaction.
                    string designsShownKey = respondentRecHelper.GetScreenersSeenKey(lTaskIdx);
                    if (lighthouseProject.DataManager.Schema.Columns.Contains(designsShownKey) &&
                        respondentRecord.NotEmpty(designsShownKey))
                    {
                        designsShown = respondentRecord.GetString(designsShownKey).Split(',').Select(int.Parse).ToArray();
                    }
                    for (int lConceptIdx = 0; lConceptIdx < numConcepts; lConceptIdx++)
                    {
                        string col = respondentRecHelper.GetScreenerKey(lTaskIdx, lConceptIdx);
                        // Stopping at the first gap keeps the filled concept slots contiguous, so
                        // the later null filter only trims unused trailing slots.
                        if (!lighthouseProject.DataManager.Schema.Columns.Contains(col) || !respondentRecord.NotEmpty(col))
                        {
                            break;
                        }

                        int designId;
                        int reaction;
                        if (designsShown != null)
                        {
                            designId = designsShown[lConceptIdx];
                            reaction = respondentRecord.GetBoolean(col) ? 1 : 0;
                        }
                        else
                        {
                            // Without the seen list, each concept column holds
                            // "reaction,designId". For example, "1,7" means design 7 with reaction
                            // 1.
                            string[] reactionAndDesign = respondentRecord.GetString(col).Split(',');
                            designId = int.Parse(reactionAndDesign[1]);
                            reaction = int.Parse(reactionAndDesign[0]);
                        }

                        // Design IDs index cachedDesigns directly, so 0 refers to the BYO design
                        // and n refers to unpacked row n-1.
                        if (designId >= cachedDesigns.Count)
                        {
                            throw new Exception(
                                $"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {designId} is referenced but does not exist.");
                        }
                        double[] designAttrArr = cachedDesigns[designId];
                        // The cached array is stored by reference, so concepts that name the same
                        // design share one array instance.
                        concepts[lConceptIdx] = designAttrArr;
                        reactions.Add(reaction);
                        nConcepts++;
                    }

                    if (nConcepts > 0)
                    {
                        hasScreeners = true;
                        acbcRespondent.AddTask(new BRASATEC.Data.Acbc.Abstractions.AcbcTask
                        {
                            Concepts = concepts.Where(x => x != null).ToArray(),
                            Responses = reactions.ToArray(),
                            Type = BRASATEC.Data.Acbc.Abstractions.AcbcTaskType.Screener
                        });
                    }
                }

                // Each rule-rejected design is appended as a separate one-concept screener task
                // whose response is 0.
                if (hasScreeners)
                {
                    // NOTE: We only include the rejected concepts if we have any screeners to show.
                    for (int idx = 0; idx < designsRejectedByRules.Count; idx++)
                    {
                        int designId = designsRejectedByRules[idx];
                        if (designId >= cachedDesigns.Count)
                        {
                            throw new Exception(
                                $"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {designId} is referenced but does not exist.");
                        }
                        double[] designAttrArr = cachedDesigns[designId];
                        reactions.Clear();
                        reactions.Add(0);
                        var task = new BRASATEC.Data.Acbc.Abstractions.AcbcTask
                        {
                            Concepts = designAttrArr.ToJaggedMatrix(1, designAttrArr.Length),
                            Responses = reactions.ToArray(),
                            Type = BRASATEC.Data.Acbc.Abstractions.AcbcTaskType.Screener
                        };
                        acbcRespondent.AddTask(task);
                    }
                }
            }
        }

        /// <summary>
        /// Reads tournament tasks by index from 0 until a tournament column is missing or empty, so
        /// a gap ends the sequence. A column whose "Included" extended property is false is skipped
        /// without stopping the loop. Each added task marks exactly one chosen concept with 1 when
        /// idChosen falls inside the shown list.
        /// </summary>
        private static void PrepTournament(RespondentRecord respondentRecord,
            ILighthouseProject lighthouseProject,
            AcbcExerciseAnalysisModel analysisModel,
            AcbcRespRecHelper respondentRecHelper,
            List<double[]> cachedDesigns,
            bool isDataFormatV2,
            ref BRASATEC.Data.Acbc.Abstractions.AcbcRespondent acbcRespondent)
        {
            if (analysisModel.IncludeTournament)
            {
                var reactions = new List<double>();
                int lTaskIdx = 0;
                string tournamentKey = respondentRecHelper.GetTournamentKey(lTaskIdx);
                string seenKey = respondentRecHelper.GetTournamentSeenKey(lTaskIdx);
                while (lighthouseProject.DataManager.Schema.Columns.Contains(tournamentKey) &&
                       respondentRecord.NotEmpty(tournamentKey))
                {
                    var dColumn = lighthouseProject.DataManager.Schema.Columns[tournamentKey];
                    // A column with no "Included" property counts as included.
                    if (!dColumn.ExtendedProperties.ContainsKey("Included") || (bool)dColumn.ExtendedProperties["Included"])
                    {
                        int[] designsShown;
                        int idChosen;
                        // In the V2 layout the seen column lists design IDs and the tournament
                        // column holds the 1-based position of the winner. For example, seen
                        // "5,9,2" with value 2 gives idChosen 1 and responses 0,1,0.
                        if (isDataFormatV2)
                        {
                            designsShown = respondentRecord.GetString(seenKey).Split(',').Select(int.Parse).ToArray();
                            idChosen = respondentRecord.GetInt32(tournamentKey) - 1;
                        }
                        else
                        {
                            // In the other layout the tournament column itself lists the design
                            // IDs, and the first listed design is treated as the one chosen.
                            designsShown = respondentRecord.GetString(tournamentKey).Split(',').Select(int.Parse)
                                .ToArray();
                            idChosen = 0;
                        }
                        // Each row is sized to the BYO design length, which matches every cached
                        // design because all are built with the attribute count.
                        var task = new BRASATEC.Data.Acbc.Abstractions.AcbcTask
                        {
                            Type = BRASATEC.Data.Acbc.Abstractions.AcbcTaskType.Standard,
                            Concepts = MatrixExtensions.AllocateMatrix<double>(designsShown.Length, cachedDesigns[0].Length)
                        };
                        int nConcepts = 0;
                        reactions.Clear();
                        for (int i = 0; i < designsShown.Length; i++)
                        {
                            if (designsShown[i] >= cachedDesigns.Count)
                            {
                                throw new Exception(
                                    $"Respondent Number '{respondentRecord.RespondentNumberingValueString}':\n\nDesign {designsShown[i]} is referenced but does not exist.");
                            }
                            double[] designAttrArr = cachedDesigns[designsShown[i]];
                            // Unlike screener concepts, tournament concepts are copied into the
                            // task's own rows. The byte count is the element count times 8 bytes
                            // per double.
                            Buffer.BlockCopy(designAttrArr, 0, task.Concepts[i], 0, designAttrArr.Length * sizeof(double));
                            reactions.Add(i == idChosen ? 1 : 0);
                            nConcepts++;
                        }

                        task.Responses = reactions.ToArray();
                        acbcRespondent.AddTask(task);
                    }

                    // Advances both keys together so the seen column always matches the tournament
                    // column index.
                    lTaskIdx++;
                    tournamentKey = respondentRecHelper.GetTournamentKey(lTaskIdx);
                    seenKey = respondentRecHelper.GetTournamentSeenKey(lTaskIdx);
                }
            }
        }
    }
}
