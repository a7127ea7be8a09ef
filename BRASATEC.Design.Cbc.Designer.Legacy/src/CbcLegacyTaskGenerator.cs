/*
 * Builds choice tasks as matrices of concepts by attributes, where each cell holds a level index
 * and -1 marks an attribute not shown in that concept. GenerateTask picks an attribute stepping
 * order and fills the concepts one at a time, using either a random draw with repair
 * (GenerateConceptsShortcutMethod) or a scored enumeration of level combinations
 * (GenerateConceptsFullEnumerationMethod), and then shuffles the rows. Both builders reject
 * candidates through the same within-concept, group, between-concept and duplicate checks. Both
 * also feed level-pair and attribute-pair counts that persist across tasks, which steer later
 * concepts toward combinations shown less often. InitializeNewVersion reseeds the shared random
 * source and the seed that keys RandomIncrement's cached level cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;

namespace BRASATEC.Design.Cbc.Designer.Legacy
{
    /// <summary>
    /// The counters and caches held here carry over between GenerateTask calls and between
    /// versions, and reseeding does not clear them, so the output for a given seed also depends on
    /// every task generated earlier by the same instance.
    /// </summary>
    internal class CbcLegacyTaskGenerator
    {
        /// <summary>
        /// Number of times a rejected concept in Shortcut (NoUpdate) mode is redrawn from scratch
        /// before the builder falls back to stepping through levels; it shares iGeneralTryCount
        /// with the 1600-try limit for alternative-specific designs.
        /// </summary>
        private const int TryCount = 80;
        /// <summary>
        /// Number of candidate attribute subsets SetupPartialProfile builds for each task; only the
        /// one that keeps attribute co-appearance counts most even is used.
        /// </summary>
        private const int PartialTryCount = 15;

        private readonly IAttributeTable _attributeTable;
        /// <summary>
        /// Counts of how often two attribute levels appeared together in a concept; the diagonal
        /// cell (a, l, a, l) counts the level itself. Each shown pair is incremented in both
        /// orientations, so a diagonal cell rises by 2 each time its level is shown and an
        /// off-diagonal cell by 1.
        /// </summary>
        private readonly JointFrequencyMatrix _jointFrequencies;
        /// <summary>
        /// Attribute-by-attribute co-appearance counts; the diagonal counts how often an attribute
        /// was shown, rising by 2 per showing. For partial profiles only the first concept of each
        /// task is counted, because every concept in a task shows the same attributes.
        /// SetupPartialProfile reads these counts to choose which attributes to show.
        /// </summary>
        private readonly uint[][] _attributeJointFrequencies;
        private readonly CbcDesignType _designType;
        private readonly CbcDesignGenerationMethod _generationMethod;
        private readonly int _conceptsPerTask;
        /// <summary>
        /// Prohibitions that span a single concept are checked against a candidate alone; the ones
        /// spanning several concepts need the earlier rows of the same task and go through
        /// IsBetweenProhibited.
        /// </summary>
        private readonly CbcLegacyProhibition[] _withinConceptProhibitions;
        private readonly CbcLegacyProhibition[] _betweenConceptProhibitions;
        private readonly CbcLegacyGroupProhibition[] _groupProhibitions;

        /// <summary>
        /// Inclusive attribute range that partial profiles may hide; attributes outside it are
        /// always shown and count toward _partialProfileAttributesPerConcept.
        /// </summary>
        private readonly int _partialProfileStartAttribute;
        private readonly int _partialProfileEndAttribute;
        private readonly int _partialProfileAttributesPerConcept;
        /// <summary>
        /// -1 disables the check; otherwise, under CompleteEnumeration and Random, a concept that
        /// repeats an earlier concept's level on this attribute is treated as a duplicate.
        /// </summary>
        private readonly int _noOverlapAttribute;
        /// <summary>
        /// Copy of the last candidate passed through MarkAlternativeLevels, so a candidate that
        /// blanks out to the same levels as the one before it is not scored twice.
        /// </summary>
        private readonly int[] _markAltLevChosen;
        private readonly MTUniformGenerator _random;

        /// <summary>
        /// RandomIncrement seeds its own generator from this value, so its level cycle is fixed for
        /// each seed.
        /// </summary>
        private int _currentRandomSeed;
        /// <summary>
        /// Seed and level count that the cached _randIncKey cycle was built for; a change in either
        /// rebuilds the cycle.
        /// </summary>
        private int _randIncLastResp;
        private int _randIncLastNumLevs;
        private int[] _randIncKey;

        public CbcLegacyTaskGenerator(IAttributeTable attributeTable, CbcLegacyDesignGenerationSettings generationSettings)
        {
            _attributeTable = attributeTable;
            _jointFrequencies = new JointFrequencyMatrix(_attributeTable);
            _attributeJointFrequencies = MatrixExtensions.AllocateMatrix<uint>(_attributeTable.Count);

            _designType = generationSettings.DesignType;
            _generationMethod = generationSettings.GenerationMethod;
            _conceptsPerTask = generationSettings.ConceptsPerTask;
            _withinConceptProhibitions = generationSettings.Prohibitions.Where(p => p.GetNumConcepts() == 1).ToArray();
            _betweenConceptProhibitions = generationSettings.Prohibitions.Where(p => p.GetNumConcepts() > 1).ToArray();
            _groupProhibitions = generationSettings.GroupProhibitions;
            _partialProfileStartAttribute = generationSettings.PartialProfileStartAttribute;
            _partialProfileEndAttribute = generationSettings.PartialProfileEndAttribute;
            _partialProfileAttributesPerConcept = generationSettings.PartialProfileAttributesPerConcept;
            _noOverlapAttribute = generationSettings.NoOverlapAttribute;

            _markAltLevChosen = new int[_attributeTable.Count];
            // The generator gets its seed only in InitializeNewVersion.
            _random = new MTUniformGenerator();
        }

        public void InitializeNewVersion(int newRandomSeed)
        {
            _currentRandomSeed = newRandomSeed;
            _random.Seed(_currentRandomSeed);
        }

        public int[][] GenerateTask()
        {
            // Rows are concepts, columns are attributes; cells start at 0 and each builder
            // overwrites its own row.
            int[][] task = MatrixExtensions.AllocateMatrix<int>(_conceptsPerTask, _attributeTable.Count);

            int[] aiAttributeOrder = new int[_attributeTable.Count];
            // For alternative-specific designs built by enumeration, attributes are stepped in a fixed
            // reverse order, so the last attribute changes fastest. All other combinations use a
            // fresh random order for each task.
            if (_generationMethod.IsOneOf(CbcDesignGenerationMethod.CompleteEnumeration, CbcDesignGenerationMethod.BalancedOverlap) &&
                _designType == CbcDesignType.AlternativeSpecific)
            {
                for (int iCnt = 0; iCnt < _attributeTable.Count; iCnt++)
                    aiAttributeOrder[iCnt] = _attributeTable.Count - (iCnt + 1);
            }
            else
            {
                // The builders step levels through this order: the enumerating builder advances
                // aiAttributeOrder[0] fastest, while the shortcut builder steps from the last
                // entry backward.
                aiAttributeOrder = GetRandomOrder(_attributeTable.Count);
            }

            // Attributes a partial-profile task hides, filled by SetupPartialProfile while the
            // first concept is built and reused for the later concepts, so all concepts of the
            // task show the same attributes.
            int[] aiThrowOutList = new int[_attributeTable.Count];

            // Random and Shortcut share the draw-and-repair builder and differ in whether
            // frequencies guide the draw and are updated; CompleteEnumeration and BalancedOverlap
            // share the enumerating builder with different score weights. Any other method value
            // leaves every cell at 0.
            switch (_generationMethod)
            {
                case CbcDesignGenerationMethod.CompleteEnumeration:
                    for (int iCnt = 0; iCnt < _conceptsPerTask; iCnt++)
                    {
                        // aiAttributeOrder is passed by reference because the enumerating builder
                        // may replace it on alternative-specific retries, and the later concepts
                        // of this task then use the replaced order.
                        if (!GenerateConceptsFullEnumerationMethod(iCnt, JointFrequencyUpdateMethod.Update, ref aiAttributeOrder, ref task, ref aiThrowOutList))
                            throw new Exception("The task could not be generated according to the constraints.  Please check the prohibitions and alternative-specific rules.");
                    }
                    break;

                case CbcDesignGenerationMethod.Random:
                    for (int iCnt = 0; iCnt < _conceptsPerTask; iCnt++)
                    {
                        // The shortcut builder returns true on every path that completes and
                        // reports failure by throwing.
                        if (!GenerateConceptsShortcutMethod(iCnt, JointFrequencyUpdateMethod.Update, ref aiThrowOutList, aiAttributeOrder, ref task))
                            throw new Exception("The task could not be generated according to the constraints.  Please check the prohibitions and alternative-specific rules.");
                    }
                    break;

                case CbcDesignGenerationMethod.Shortcut:
                    for (int iCnt = 0; iCnt < _conceptsPerTask; iCnt++)
                    {
                        if (!GenerateConceptsShortcutMethod(iCnt, JointFrequencyUpdateMethod.NoUpdate, ref aiThrowOutList, aiAttributeOrder, ref task))
                            throw new Exception("The task could not be generated according to the constraints.  Please check the prohibitions and alternative-specific rules.");
                    }
                    break;

                case CbcDesignGenerationMethod.BalancedOverlap:
                    for (int iCnt = 0; iCnt < _conceptsPerTask; iCnt++)
                    {
                        if (!GenerateConceptsFullEnumerationMethod(iCnt, JointFrequencyUpdateMethod.PartialUpdate, ref aiAttributeOrder, ref task, ref aiThrowOutList))
                            throw new Exception("The task could not be generated according to the constraints.  Please check the prohibitions and alternative-specific rules.");
                    }
                    break;
            }

            // Shuffling after generation keeps a concept's position in the task independent of the
            // order in which it was built.
            SetRandomTaskOrder(ref task);
            return task;
        }

        /// <summary>
        /// Builds one concept by drawing levels at random and repairing the draw. In Update mode
        /// each attribute's draw is limited to the levels tied for the lowest score 10 × diagonal
        /// count + uses earlier in this task. A rejected draw is either redrawn (Shortcut, up to
        /// TryCount times) or stepped like an odometer until a combination passes; running through
        /// every combination, or past 1600 tries for alternative-specific designs, throws.
        /// </summary>
        private bool GenerateConceptsShortcutMethod(int iConceptCnt, JointFrequencyUpdateMethod cenumUpdateFlag, ref int[] aiThrowOutList, int[] aiAttributeOrder, ref int[][] oTask)
        {
            bool aRet = true;
            int iCnt, j;
            int iNumAttributes = _attributeTable.Count;
            int iMaxLevels = GetMaxLevels();

            // The row starts at 0 and receives the first draw before any check; the stepping below
            // compares against it.
            for (iCnt = 0; iCnt < iNumAttributes; iCnt++)
                oTask[iConceptCnt][iCnt] = 0;

            int[][] p = MatrixExtensions.AllocateMatrix<int>(iNumAttributes, iMaxLevels);
            int[] aiLevelChosen = new int[iNumAttributes];
            int[] aiTryLevelChosen = new int[iNumAttributes];

            // Only Update mode counts the levels used by earlier concepts of this task; in other
            // modes p stays zero and adds nothing to the scores.
            if (cenumUpdateFlag == JointFrequencyUpdateMethod.Update)
            {
                for (iCnt = 0; iCnt < iNumAttributes; iCnt++)
                {
                    for (int iCntConcepts = 0; iCntConcepts < iConceptCnt; iCntConcepts++)
                    {
                        if (oTask[iCntConcepts][iCnt] >= 0)
                            p[iCnt][oTask[iCntConcepts][iCnt]]++;
                    }
                }
            }

            int[] aiPreviousMonLevels = new int[iMaxLevels];
            int iPreviousMonCnt = 0;
            // Collects the concepts that show exactly one attribute, encoded as
            // attribute*1000+level. Levels matching these codes are skipped below. The code assumes
            // fewer than 1000 levels per attribute.
            if (_designType == CbcDesignType.AlternativeSpecific && iNumAttributes > 1)
            {
                for (iCnt = 0; iCnt < iConceptCnt; iCnt++)
                {
                    int iNumMonotone = 0;
                    int iLevelLoc = 0;
                    for (j = 0; j < iNumAttributes; j++)
                    {
                        if (oTask[iCnt][j] >= 0)
                        {
                            iNumMonotone++;
                            iLevelLoc = (j * 1000) + oTask[iCnt][j];
                        }
                    }
                    if (iNumMonotone == 1)
                    {
                        aiPreviousMonLevels[iPreviousMonCnt] = iLevelLoc;
                        iPreviousMonCnt++;
                    }
                }
            }

            int iGeneralTryCount = 0;
            // SetupPartialProfile runs only for the first concept; later concepts reuse the hide
            // list it fills.
            if (_designType == CbcDesignType.PartialProfile && iConceptCnt == 0)
                SetupPartialProfile(iNumAttributes, ref aiThrowOutList);

            bool bTryAgain;
            while (true)
            {
                for (iCnt = 0; iCnt < iNumAttributes; iCnt++)
                {
                    // The target is the lowest score among levels not excluded as earlier
                    // single-attribute concepts. Example: levels with diagonal counts 2, 1, 1 and
                    // p values 0, 1, 0 score 20, 11 and 10, so the target is 10 and only the third
                    // level can be drawn.
                    if (cenumUpdateFlag == JointFrequencyUpdateMethod.Update)
                    {
                        bool bFirstFlag = false;
                        // This starting value is always replaced by the first level not skipped,
                        // because bFirstFlag starts false.
                        aiTryLevelChosen[iCnt] = aiTryLevelChosen[iCnt] = (10 * _jointFrequencies.Get(iCnt, 0, iCnt, 0)) + p[iCnt][0];
                        for (int iCount = 0; iCount < _attributeTable[iCnt].Count; iCount++)
                        {
                            if (_designType == CbcDesignType.AlternativeSpecific && iPreviousMonCnt > 0)
                            {
                                bool bPreviousMonotone = false;
                                for (int i = 0; i < iPreviousMonCnt; i++)
                                {
                                    if (iCnt * 1000 + iCount == aiPreviousMonLevels[i])
                                    {
                                        bPreviousMonotone = true;
                                        break;
                                    }
                                }
                                if (bPreviousMonotone)
                                    continue;
                            }
                            if (!bFirstFlag || aiTryLevelChosen[iCnt] > (10 * _jointFrequencies.Get(iCnt, iCount, iCnt, iCount)) + p[iCnt][iCount])
                            {
                                aiTryLevelChosen[iCnt] = (10 * _jointFrequencies.Get(iCnt, iCount, iCnt, iCount)) + p[iCnt][iCount];
                                bFirstFlag = true;
                            }
                        }
                    }
                    // Levels are drawn until one scores exactly the target, which picks at random
                    // among the tied lowest levels. In NoUpdate mode the target stays 0 and p is
                    // empty, so a level is accepted only when its diagonal count is 0.
                    while (true)
                    {
                        aiLevelChosen[iCnt] = _random.NextInt32(_attributeTable[iCnt].Count);
                        if (_designType == CbcDesignType.AlternativeSpecific && iPreviousMonCnt > 0)
                        {
                            bool bPreviousMonotone = false;
                            for (int i = 0; i < iPreviousMonCnt; i++)
                            {
                                if (iCnt * 1000 + aiLevelChosen[iCnt] == aiPreviousMonLevels[i])
                                {
                                    bPreviousMonotone = true;
                                    break;
                                }
                            }
                            if (bPreviousMonotone)
                                continue;
                        }
                        if ((10 * _jointFrequencies.Get(iCnt, aiLevelChosen[iCnt], iCnt, aiLevelChosen[iCnt])) + p[iCnt][aiLevelChosen[iCnt]] == aiTryLevelChosen[iCnt])
                            break;
                    }
                }

                // Hides the first n − _partialProfileAttributesPerConcept attributes listed by
                // SetupPartialProfile.
                if (_designType == CbcDesignType.PartialProfile)
                {
                    for (int k = 0; k < iNumAttributes - _partialProfileAttributesPerConcept; k++)
                        aiLevelChosen[aiThrowOutList[k]] = -1;
                }

                bool bShortcut = false;
                bool bRestart = false;
                bool bCheckAgain = true;
                bTryAgain = false;
                // Alternative-specific designs repeat this checking pass after refilling blanks;
                // the other design types make a single pass.
                while (bCheckAgain)
                {
                    bCheckAgain = false;
                    // An attribute is blanked when the level of another shown attribute rules out
                    // all of its levels, so one attribute's level can switch another attribute
                    // off.
                    if (_designType == CbcDesignType.AlternativeSpecific)
                    {
                        for (iCnt = 0; iCnt < iNumAttributes; iCnt++)
                        {
                            for (j = 0; j < iNumAttributes; j++)
                            {
                                if (iCnt != j && aiLevelChosen[iCnt] >= 0 && aiLevelChosen[j] >= 0)
                                {
                                    if (IsEveryLevelProhibited(iCnt, aiLevelChosen[iCnt], j))
                                        aiLevelChosen[j] = -1;
                                }
                            }
                        }
                    }

                    // On the first pass the row receives the draw and becomes the reference point
                    // that the stepping compares against; repeat passes (bShortcut) leave the row
                    // as it is.
                    if (!bShortcut)
                    {
                        for (iCnt = 0; iCnt < iNumAttributes; iCnt++)
                            oTask[iConceptCnt][iCnt] = aiLevelChosen[iCnt];
                    }

                    bTryAgain = false;
                    do
                    {
                        // Within-concept and group checks need only the candidate; the
                        // between-concept and duplicate checks compare it with the earlier rows of
                        // this task.
                        if (IsProhibited(aiLevelChosen) || IsGroupProhibited(aiLevelChosen))
                            bTryAgain = true;

                        /* Check to see "between" prohibitions */
                        if (!bTryAgain && iConceptCnt > 0)
                        {
                            if (IsBetweenProhibited(iConceptCnt, aiLevelChosen, oTask))
                                bTryAgain = true;
                            else if (IsDuplicateConcept(iConceptCnt, iNumAttributes, oTask, aiLevelChosen))
                                bTryAgain = true;
                        }

                        if (!bTryAgain)
                        {
                            for (iCnt = 0; iCnt < iNumAttributes; iCnt++)
                                oTask[iConceptCnt][iCnt] = aiLevelChosen[iCnt];
                            break;
                        }

                        // In Shortcut mode a rejected draw is discarded and the whole concept
                        // redrawn, up to TryCount times; after that the builder falls through to
                        // stepping.
                        if ((cenumUpdateFlag == JointFrequencyUpdateMethod.NoUpdate) && (iGeneralTryCount < TryCount))
                        {
                            iGeneralTryCount++;
                            bRestart = true;
                            break;
                        }

                        // Odometer stepping from the last attribute backward: one shown attribute
                        // advances, and the step stops as soon as that attribute differs from its
                        // value in the row. If it has come back to the row's value, the step
                        // carries to the next attribute. When every shown attribute has carried,
                        // all combinations have been visited and bTryAgain stays true.
                        if (_designType == CbcDesignType.AlternativeSpecific)
                        {
                            for (iCnt = iNumAttributes - 1; iCnt >= 0; iCnt--)
                            {
                                if (aiLevelChosen[iCnt] >= 0)
                                {
                                    // RandomIncrement walks the levels in a fixed shuffled cycle,
                                    // so the alternative-specific search visits levels in an order
                                    // that depends on the seed and still returns to the start
                                    // after a full cycle.
                                    aiLevelChosen[iCnt] = RandomIncrement(aiLevelChosen[iCnt], _attributeTable[iCnt].Count);
                                    if (aiLevelChosen[iCnt] != oTask[iConceptCnt][iCnt])
                                    {
                                        bTryAgain = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Other designs step in plain increasing order and wrap to 0, taking
                            // attributes from the end of aiAttributeOrder and skipping hidden
                            // ones. Example: with 3 levels and a start of 1, steps give 2 and then
                            // 0; the next step returns to 1 and carries.
                            for (int i = iNumAttributes - 1; i >= 0; i--)
                            {
                                int nextLevel = aiAttributeOrder[i];
                                if (aiLevelChosen[nextLevel] >= 0)
                                {
                                    aiLevelChosen[nextLevel]++;
                                    if (aiLevelChosen[nextLevel] >= _attributeTable[nextLevel].Count)
                                        aiLevelChosen[nextLevel] = 0;

                                    if (aiLevelChosen[nextLevel] != oTask[iConceptCnt][nextLevel])
                                    {
                                        bTryAgain = false;
                                        break;
                                    }
                                }
                            }
                        }

                        // Attributes blanked during the checks are refilled with a least-used
                        // level and written straight into the row. The test below holds whether or
                        // not a blank was found, so each pass counts one try and reruns blanking
                        // and checks without overwriting the row, until a concept is committed or
                        // more than 1600 tries are used.
                        if (_designType == CbcDesignType.AlternativeSpecific)
                        {
                            bool bBlankFound = false;
                            bool bDone = true;
                            for (iCnt = 0; iCnt < iNumAttributes; iCnt++)
                            {
                                if (aiLevelChosen[iCnt] < 0)
                                {
                                    bDone = false;
                                    do
                                    {
                                        aiLevelChosen[iCnt] = _random.NextInt32(_attributeTable[iCnt].Count);
                                    } while ((10 * _jointFrequencies.Get(iCnt, aiLevelChosen[iCnt], iCnt, aiLevelChosen[iCnt])) + p[iCnt][aiLevelChosen[iCnt]] != aiTryLevelChosen[iCnt]);

                                    oTask[iConceptCnt][iCnt] = aiLevelChosen[iCnt];

                                    bBlankFound = true;
                                }
                            }
                            if (bBlankFound || bDone)
                            {
                                if (iGeneralTryCount > 1600)
                                {
                                    bTryAgain = true;
                                }
                                else
                                {
                                    iGeneralTryCount++;
                                    bShortcut = true;
                                    bCheckAgain = true;
                                    break;
                                }
                            }
                        }
                    } while (!bTryAgain);
                }

                // A Shortcut redraw restarts the outer loop with fresh random levels.
                if (bRestart)
                    continue;

                // Reaching here with bTryAgain set means every combination failed or, for
                // alternative-specific designs, the 1600-try limit was passed.
                if (bTryAgain)
                {
                    if (_designType != CbcDesignType.AlternativeSpecific || (_designType == CbcDesignType.AlternativeSpecific && iGeneralTryCount > 1600))
                        throw new Exception("The task could not be generated according to the constraints.  Please check the prohibitions and alternative-specific rules.");
                }

                // Frequencies are updated only in Update mode, and in NoUpdate mode for partial
                // profiles, where only the attribute co-appearance counts change.
                if (cenumUpdateFlag != JointFrequencyUpdateMethod.Update && (cenumUpdateFlag != JointFrequencyUpdateMethod.NoUpdate || _designType != CbcDesignType.PartialProfile))
                    break;

                // att2 starts at att1, so the diagonal is included; with both orientations
                // incremented, each shown level adds 2 to its diagonal cell.
                for (int att1 = 0; att1 < iNumAttributes; att1++)
                {
                    for (int att2 = att1; att2 < iNumAttributes; att2++)
                    {
                        int lev1 = aiLevelChosen[att1];
                        int lev2 = aiLevelChosen[att2];
                        if (lev1 >= 0 && lev2 >= 0)
                        {
                            if (cenumUpdateFlag == JointFrequencyUpdateMethod.Update)
                            {
                                _jointFrequencies.Increment(att1, lev1, att2, lev2, 1);
                                _jointFrequencies.Increment(att2, lev2, att1, lev1, 1);
                            }

                            // For partial profiles attribute co-appearance is counted once per
                            // task, from its first concept.
                            if (_designType != CbcDesignType.PartialProfile || iConceptCnt == 0)
                            {
                                _attributeJointFrequencies[att1][att2]++;
                                _attributeJointFrequencies[att2][att1]++;
                            }
                        }
                    }
                }

                if (_designType != CbcDesignType.AlternativeSpecific || !bTryAgain)
                    break;

                iGeneralTryCount++;
            }

            return aRet;
        }

        /// <summary>
        /// Builds one concept by enumerating level combinations as an odometer over
        /// aiAttributeOrder and keeping the valid one with the lowest score. The score is the mean
        /// pair count plus the mean single-level count, plus a weighted mean of how often the
        /// chosen levels already appear in this task, plus a random disturbance. The chosen row
        /// always updates _jointFrequencies, whatever the flag. False means no combination passed;
        /// alternative-specific designs first retry with new attribute orders, up to 1600 times.
        /// </summary>
        private bool GenerateConceptsFullEnumerationMethod(int iConceptCnt, JointFrequencyUpdateMethod enumUpdateFlag, ref int[] aiAttributeOrder, ref int[][] oTask, ref int[] aiThrowOutList)
        {
            bool aRet = false;
            bool bTryAgain = false;
            int iNumAttributes = _attributeTable.Count;
            int[] aiLevelChosen = new int[iNumAttributes];
            int[] aiTryLevelChosen = new int[iNumAttributes];
            uint[][] p = MatrixExtensions.AllocateMatrix<uint>(iNumAttributes, GetMaxLevels());

            int att1;
            int att2;
            int lev1;
            int lev2;

            int iTryCount;
            double dEvalCriteria;
            double dNewCriteria;
            double dRandomDisturbance;
            bool bStop;
            bool bIncTry;
            // By default the disturbance is divided by 100000, so it only breaks near-ties, and
            // repetition within the task is weighted 10. BalancedOverlap lowers that weight to 1
            // and scales the disturbance by iTotalLevels, so randomness can outweigh small count
            // differences. Alternative-specific CompleteEnumeration raises the weight to 100000,
            // so avoiding repeated levels outranks every other term.
            double dLargeRandomDisturbanceConstant = 100000;
            double dSmallRandomDisturbanceConstant = 10;

            if (enumUpdateFlag == JointFrequencyUpdateMethod.PartialUpdate)
                dSmallRandomDisturbanceConstant = 1;
            else if (_designType == CbcDesignType.AlternativeSpecific && enumUpdateFlag == JointFrequencyUpdateMethod.Update)
                dSmallRandomDisturbanceConstant = dLargeRandomDisturbanceConstant;

            // Sum of level counts over all attributes; three attributes with 4 levels each give
            // 12, the factor applied to the disturbance under PartialUpdate.
            int iTotalLevels = 0;
            for (int iCnt = 0; iCnt < iNumAttributes; iCnt++)
            {
                oTask[iConceptCnt][iCnt] = 0;
                iTotalLevels += _attributeTable[iCnt].Count;
            }

            // p counts how often each level appears in earlier concepts of this task; hidden cells
            // (-1) are skipped.
            for (int iCnt = 0; iCnt < iConceptCnt; iCnt++)
            {
                for (int iCntAtt = 0; iCntAtt < iNumAttributes; iCntAtt++)
                {
                    int iLevel = oTask[iCnt][iCntAtt];
                    if (iLevel > -1)
                        p[iCntAtt][iLevel]++;
                }
            }

            iTryCount = 0;
            if (_designType == CbcDesignType.PartialProfile && iConceptCnt == 0)
                SetupPartialProfile(iNumAttributes, ref aiThrowOutList);

            // The outer loop repeats only for alternative-specific designs in which no candidate
            // was accepted.
            while (true)
            {
                dEvalCriteria = double.MaxValue;
                bStop = false;
                bIncTry = false;

                while (true)
                {
                    bTryAgain = false;
                    bool bSkipEvaluation = false;
                    // Assigning aiLevelChosen to aiTryLevelChosen makes both names refer to one
                    // array, so the swap below has no effect and the stepping test reads the
                    // current values; hidden attributes are reset to -1 before each evaluation.
                    if (_designType == CbcDesignType.PartialProfile)
                    {
                        aiTryLevelChosen = aiLevelChosen;
                        for (int iCnt = iNumAttributes - _partialProfileAttributesPerConcept, i = 0; i < iCnt; i++)
                            aiLevelChosen[aiThrowOutList[i]] = -1;
                    }
                    else if (_designType == CbcDesignType.AlternativeSpecific)
                    {
                        aiTryLevelChosen = aiLevelChosen;

                        // MarkAlternativeLevels returns true when the candidate must not be
                        // scored. The first candidate it lets through sets bIncTry, and from then
                        // on it also skips a candidate identical to the previous one.
                        if (MarkAlternativeLevels(iNumAttributes, ref aiLevelChosen, bIncTry, ref bTryAgain))
                            bSkipEvaluation = true;
                        else
                            bIncTry = true;
                    }

                    if (!bSkipEvaluation && !IsProhibited(aiLevelChosen) && !IsGroupProhibited(aiLevelChosen) && (iConceptCnt <= 0 || (!IsBetweenProhibited(iConceptCnt, aiLevelChosen, oTask) && !IsDuplicateConcept(iConceptCnt, iNumAttributes, oTask, aiLevelChosen))))
                    {
                        int iDenominatorPairs = 0;
                        int iCurrentChangeValuePairs = 0;

                        // Sums the joint counts of every shown attribute pair and counts those
                        // pairs for the mean.
                        for (att1 = 0; att1 < iNumAttributes - 1; att1++)
                        {
                            for (att2 = att1 + 1; att2 < iNumAttributes; att2++)
                            {
                                if (aiLevelChosen[att1] >= 0 && aiLevelChosen[att2] >= 0)
                                {
                                    iCurrentChangeValuePairs += _jointFrequencies.Get(att1, aiLevelChosen[att1], att2, aiLevelChosen[att2]);
                                    iDenominatorPairs++;
                                }
                            }
                        }

                        int iCurrentChangeValueSingles = 0;
                        int iCurrentAttributeFrequency = 0;
                        int iNumAttForTest = 0;
                        for (att1 = 0; att1 < iNumAttributes; att1++)
                        {
                            // Called with the same attribute twice, IsProhibited matches a
                            // two-attribute prohibition that names this attribute on both sides,
                            // and the single-level sum is then set to int.MaxValue.
                            if (IsProhibited(att1, aiLevelChosen[att1], att1, aiLevelChosen[att1]))
                            {
                                iCurrentChangeValueSingles = int.MaxValue;
                            }
                            else if (aiLevelChosen[att1] >= 0)
                            {
                                iCurrentChangeValueSingles += _jointFrequencies.Get(att1, aiLevelChosen[att1], att1, aiLevelChosen[att1]);
                            }
                            if (aiLevelChosen[att1] >= 0)
                            {
                                iCurrentAttributeFrequency += (int)p[att1][aiLevelChosen[att1]];
                                iNumAttForTest += 1;
                            }
                        }

                        // In PartialUpdate the disturbance is scaled up by iTotalLevels; otherwise
                        // it is scaled down by 100000.
                        dRandomDisturbance = _random.NextDouble(1d);
                        if (enumUpdateFlag == JointFrequencyUpdateMethod.PartialUpdate)
                            dRandomDisturbance *= iTotalLevels;
                        else
                            dRandomDisturbance /= dLargeRandomDisturbanceConstant;

                        dNewCriteria = dRandomDisturbance;

                        // The fraction equals pairs / D + singles / N. Example: 3 shown attributes
                        // with 3 pairs whose counts sum to 6 and singles summing to 9 give 6/3 +
                        // 9/3 = 5. With no shown pair, alternative-specific designs use the mean
                        // single count alone, and other designs keep only the disturbance.
                        if (iDenominatorPairs != 0)
                        {
                            dNewCriteria = ((double)(iCurrentChangeValuePairs * iNumAttForTest + iCurrentChangeValueSingles * iDenominatorPairs) / ((double)iNumAttForTest * (double)iDenominatorPairs)) + dRandomDisturbance;
                        }
                        else if ((iCurrentChangeValuePairs == 0) && (iNumAttForTest > 0) && (_designType == CbcDesignType.AlternativeSpecific))
                        {
                            dNewCriteria += (double)iCurrentChangeValueSingles / (double)iNumAttForTest;
                        }

                        // Within-task repetition penalty. Example: weight 10 and two shown
                        // attributes whose levels appeared 1 and 0 times earlier add 10 × 1 / 2 =
                        // 5.
                        dNewCriteria += dSmallRandomDisturbanceConstant * iCurrentAttributeFrequency / iNumAttForTest;

                        // Strict less-than keeps the earliest candidate on exact ties; the row
                        // always holds the best candidate so far.
                        if (dNewCriteria < dEvalCriteria)
                        {
                            dEvalCriteria = dNewCriteria;
                            aRet = true;
                            for (int i = 0; i < iNumAttributes; i++)
                                oTask[iConceptCnt][i] = aiLevelChosen[i];
                        }
                    }

                    if (_designType == CbcDesignType.AlternativeSpecific || _designType == CbcDesignType.PartialProfile)
                    {
                        int[] temp = aiLevelChosen;
                        aiLevelChosen = aiTryLevelChosen;
                        aiTryLevelChosen = temp;
                    }

                    // Odometer step: aiAttributeOrder[0] changes fastest. When the last position
                    // wraps, every combination has been visited and bStop ends the enumeration.
                    int iOrder;
                    for (iOrder = 0; iOrder < iNumAttributes; iOrder++)
                    {
                        int nextAttLevel = aiAttributeOrder[iOrder];
                        aiLevelChosen[nextAttLevel]++;
                        if (aiLevelChosen[nextAttLevel] >= _attributeTable[nextAttLevel].Count)
                        {
                            aiLevelChosen[nextAttLevel] = 0;
                            if (iOrder == iNumAttributes - 1)
                                bStop = true;
                        }

                        // Here aiTryLevelChosen is the same array, so a hidden attribute steps
                        // from -1 to 0, fails the test, is reset to 0 and carries. Only attributes
                        // shown in the candidate can absorb a step.
                        if (_designType == CbcDesignType.PartialProfile || ((_designType == CbcDesignType.AlternativeSpecific) && bTryAgain))
                        {
                            if (aiLevelChosen[nextAttLevel] != 0 && aiTryLevelChosen[nextAttLevel] > -1)
                                break;
                            aiLevelChosen[nextAttLevel] = 0;
                        }
                        else if (aiLevelChosen[nextAttLevel] != 0)
                        {
                            break;
                        }
                    }

                    if (bStop)
                        break;
                    if ((_designType != CbcDesignType.PartialProfile) && (_designType != CbcDesignType.AlternativeSpecific))
                        continue;
                    // Partial profiles and alternative-specific designs also stop when the carry
                    // runs past the last attribute without finding a shown attribute to advance.
                    if (iOrder == iNumAttributes)
                        break;
                }

                // Adds the chosen row to the counts, diagonal included, in both orientations.
                for (att1 = 0; att1 < iNumAttributes; att1++)
                {
                    for (att2 = att1; att2 < iNumAttributes; att2++)
                    {
                        lev1 = oTask[iConceptCnt][att1];
                        lev2 = oTask[iConceptCnt][att2];
                        if (lev1 > -1 && lev2 > -1)
                        {
                            // When the mirrored cell reaches 65529, the matrix is Reset before
                            // incrementing.
                            if (_jointFrequencies.Get(att2, lev2, att1, lev1) >= 65529)
                                _jointFrequencies.Reset();
                            _jointFrequencies.Increment(att1, lev1, att2, lev2, 1);
                            _jointFrequencies.Increment(att2, lev2, att1, lev1, 1);

                            if (_designType != CbcDesignType.PartialProfile || iConceptCnt == 0)
                            {
                                _attributeJointFrequencies[att1][att2]++;
                                _attributeJointFrequencies[att2][att1]++;
                            }
                        }
                    }
                }

                // Stops unless an alternative-specific design accepted nothing and fewer than 1600
                // retries have been used.
                if (_designType != CbcDesignType.AlternativeSpecific || iTryCount >= 1600 || aRet)
                    break;

                iTryCount++;
                // The new order is passed back by reference, so the remaining concepts of this
                // task also use it.
                aiAttributeOrder = GetRandomOrder(iNumAttributes);
            }

            return aRet;
        }

        /// <summary>
        /// Builds PartialTryCount candidate sets of attributes to show, each filled first with the
        /// least co-shown pair and then with the least-shown single attributes, with ties broken at
        /// random. It then keeps the candidate that leaves the in-range pair counts most even, and
        /// lists the attributes that candidate hides in ascending order in aiThrowOutList.
        /// </summary>
        private void SetupPartialProfile(int iNumAttributes, ref int[] aiThrowOutList)
        {
            int i;
            uint iSmallest;
            int iNumSmall;
            int iNumSmallestSelect;
            int iSelect;
            // bTryOut[att][j] true means attribute att is shown in candidate j.
            bool[][] bTryOut = MatrixExtensions.AllocateMatrix<bool>(iNumAttributes, PartialTryCount);
            short j;
            for (j = 0; j < PartialTryCount; j++)
            {
                short k = 0;
                for (i = 0; i < iNumAttributes; bTryOut[i][j] = false, i++) ;
                // Attributes outside the hideable range are always shown, and k counts them toward
                // the required number.
                for (i = 0; i < _partialProfileStartAttribute; bTryOut[i++][(int)j] = true, k++) ;
                for (i = _partialProfileEndAttribute + 1; i < iNumAttributes; bTryOut[i++][(int)j] = true, k++) ;

                bool bTryAgain = false;
                while (k < _partialProfileAttributesPerConcept)
                {
                    iSmallest = uint.MaxValue;
                    iNumSmall = 0;

                    // At most one pair step per candidate (tracked by bTryAgain), taken only when
                    // at least two more attributes are needed; every later pick is a single
                    // attribute.
                    if (_partialProfileAttributesPerConcept - k > 1 && !bTryAgain)
                    {
                        bTryAgain = true;
                        int att1, att2 = 0;
                        // Finds the smallest co-appearance count among ordered pairs of distinct
                        // unchosen attributes in range.
                        for (att1 = _partialProfileStartAttribute; att1 <= _partialProfileEndAttribute; att1++)
                        {
                            for (att2 = _partialProfileStartAttribute; att2 <= _partialProfileEndAttribute; att2++)
                            {
                                if (att1 != att2 && !bTryOut[att1][(int)j] && !bTryOut[att2][(int)j] &&
                                    _attributeJointFrequencies[att1][att2] < iSmallest)
                                {
                                    iSmallest = _attributeJointFrequencies[att1][att2];
                                }
                            }
                        }

                        for (att1 = _partialProfileStartAttribute; att1 <= _partialProfileEndAttribute; att1++)
                        {
                            for (att2 = _partialProfileStartAttribute; att2 <= _partialProfileEndAttribute; att2++)
                            {
                                if (att1 != att2 && !bTryOut[att1][(int)j] && !bTryOut[att2][(int)j] &&
                                    _attributeJointFrequencies[att1][att2] == iSmallest)
                                {
                                    iNumSmall++;
                                }
                            }
                        }

                        // A random 1-based position among the tied pairs, counted in scan order.
                        iNumSmallestSelect = 1;
                        if (iNumSmall > 1)
                            iNumSmallestSelect = 1 + _random.NextInt32(iNumSmall);

                        for (att1 = _partialProfileStartAttribute; att1 <= _partialProfileEndAttribute; att1++)
                        {
                            for (att2 = _partialProfileStartAttribute; att2 <= _partialProfileEndAttribute; att2++)
                            {
                                if (att1 != att2 && !bTryOut[att1][(int)j] && !bTryOut[att2][(int)j] &&
                                    _attributeJointFrequencies[att1][att2] == iSmallest)
                                {
                                    iNumSmallestSelect--;
                                    if (iNumSmallestSelect == 0)
                                        break;
                                }
                            }
                            if (iNumSmallestSelect == 0)
                                break;
                        }

                        // att1 and att2 still hold the selected pair from the loops that broke on
                        // it.
                        bTryOut[att1][(int)j] = true;
                        bTryOut[att2][(int)j] = true;
                        k += 2;
                    }
                    else
                    {
                        // Single step: for attributes tied at the smallest diagonal count d, l
                        // becomes (n+1) × d²; all others keep uint.MaxValue. The second pass
                        // therefore picks at random among the least-shown unchosen attributes.
                        uint[] l = new uint[iNumAttributes];

                        for (i = 0; i < iNumAttributes; l[i] = uint.MaxValue, i++) ;

                        for (i = _partialProfileStartAttribute; i <= _partialProfileEndAttribute; i++)
                        {
                            if (!bTryOut[i][(int)j] && _attributeJointFrequencies[i][i] < iSmallest)
                            {
                                iSmallest = _attributeJointFrequencies[i][i];
                            }
                        }

                        for (i = _partialProfileStartAttribute; i <= _partialProfileEndAttribute; i++)
                        {
                            if (!bTryOut[i][(int)j] && _attributeJointFrequencies[i][i] == iSmallest)
                            {
                                l[i] = 0;
                                for (int m = 0; m <= iNumAttributes; m++)
                                    l[i] += _attributeJointFrequencies[i][i] * _attributeJointFrequencies[i][i];
                            }
                        }

                        iSmallest = uint.MaxValue;
                        for (i = _partialProfileStartAttribute; i <= _partialProfileEndAttribute; i++)
                        {
                            if (!bTryOut[i][(int)j] && l[i] < iSmallest)
                                iSmallest = l[i];
                        }

                        iNumSmall = 0;
                        for (i = _partialProfileStartAttribute; i <= _partialProfileEndAttribute; i++)
                        {
                            if (!bTryOut[i][(int)j] && l[i] == iSmallest)
                                iNumSmall++;
                        }

                        iNumSmallestSelect = 1;
                        if (iNumSmall > 1)
                            iNumSmallestSelect = 1 + _random.NextInt32(iNumSmall);

                        for (i = _partialProfileStartAttribute; i <= _partialProfileEndAttribute; i++)
                        {
                            if (!bTryOut[i][(int)j] && l[i] == iSmallest)
                            {
                                iNumSmallestSelect--;
                                if (iNumSmallestSelect == 0)
                                    break;
                            }
                        }

                        bTryOut[i][(int)j] = true;
                        k++;
                    }
                }
            }

            uint iTempJointFrequency = 0;
            iSmallest = 0;
            iNumSmall = 0;

            // Scores each candidate by temporarily adding 1 to the counts of in-range pairs it
            // shows, summing the squares of all in-range pair counts, and undoing the addition.
            // Example: counts AB=1, AC=0, BC=0 with two attributes shown; showing A and C gives
            // 1+1+0 = 2, while showing A and B gives 4+0+0 = 4, so the first is preferred.
            for (j = 0; j < PartialTryCount; j++)
            {
                iTempJointFrequency = 0;
                for (i = _partialProfileStartAttribute; i < _partialProfileEndAttribute; i++)
                {
                    for (int k = i + 1; k <= _partialProfileEndAttribute; k++)
                    {
                        if (bTryOut[i][(int)j] && bTryOut[k][(int)j])
                            _attributeJointFrequencies[i][k]++;
                    }
                }

                for (i = _partialProfileStartAttribute; i < _partialProfileEndAttribute; i++)
                {
                    for (int k = i + 1; k <= _partialProfileEndAttribute; k++)
                        iTempJointFrequency += _attributeJointFrequencies[i][k] * _attributeJointFrequencies[i][k];
                }

                for (i = _partialProfileStartAttribute; i < _partialProfileEndAttribute; i++)
                {
                    for (int k = i + 1; k <= _partialProfileEndAttribute; k++)
                    {
                        if (bTryOut[i][(int)j] && bTryOut[k][(int)j])
                            _attributeJointFrequencies[i][k]--;
                    }
                }

                // The first candidate initializes the best score, and later ones replace it only
                // when strictly lower; iNumSmall is reused to hold the index of the winner.
                if (iTempJointFrequency < iSmallest || j == 0)
                {
                    iSmallest = iTempJointFrequency;
                    iNumSmall = (int)j;
                }
            }

            // Lists the winner's hidden attributes in ascending order; callers blank the first n −
            // _partialProfileAttributesPerConcept entries.
            iSelect = 0;
            for (i = 0; i < iNumAttributes; i++)
            {
                if (!bTryOut[i][iNumSmall])
                    aiThrowOutList[iSelect++] = i;
            }
        }

        /// <summary>
        /// A candidate duplicates an earlier concept when it matches every attribute that concept
        /// shows; attributes the earlier concept hides are ignored. Example: against an earlier (1,
        /// -1, 2), the candidate (1, 0, 2) is a duplicate, while (1, 0, -1) is not, because -1
        /// differs from 2.
        /// </summary>
        private bool IsDuplicateConcept(int ciConceptCnt, int ciNumAttributes, int[][] coTask, IList<int> caiLevelChosen)
        {
            bool aRet = false;
            for (int conceptCnt = 0; conceptCnt < ciConceptCnt; conceptCnt++)
            {
                aRet = true;
                for (int attCnt = 0; attCnt < ciNumAttributes && aRet; attCnt++)
                {
                    if (coTask[conceptCnt][attCnt] > -1 && caiLevelChosen[attCnt] != coTask[conceptCnt][attCnt])
                    {
                        aRet = false;
                        break;
                    }
                }
                if (aRet)
                    break;
            }

            // No-overlap applies only to CompleteEnumeration and Random; any earlier concept with
            // the same level on that attribute makes the candidate a duplicate.
            if (!aRet && _noOverlapAttribute > -1)
            {
                if (_generationMethod == CbcDesignGenerationMethod.CompleteEnumeration ||
                    _generationMethod == CbcDesignGenerationMethod.Random)
                {
                    for (int conceptCnt = 0; conceptCnt < ciConceptCnt; conceptCnt++)
                    {
                        if (caiLevelChosen[_noOverlapAttribute] == coTask[conceptCnt][_noOverlapAttribute])
                        {
                            aRet = true;
                            break;
                        }
                    }
                }
            }

            return aRet;
        }

        /// <summary>
        /// Returns the level after ciLevelChosen in a shuffled cycle of 0..ciLevs-1, wrapping from
        /// the last entry to the first. Example: for the cycle [2, 0, 1], 2 goes to 0, 0 goes to 1
        /// and 1 goes to 2, so repeated calls visit every level once before returning to the start.
        /// </summary>
        private int RandomIncrement(int ciLevelChosen, int ciLevs)
        {
            int aRet;
            if ((ciLevs != _randIncLastNumLevs) || (_currentRandomSeed != _randIncLastResp))
            {
                _randIncKey = new int[ciLevs];
                int[] localValues = new int[ciLevs];

                // A separate generator seeded with seed + ciLevs leaves _random's sequence
                // untouched, and rebuilding with the same seed and level count yields the same
                // cycle.
                MTUniformGenerator rrr = new MTUniformGenerator();
                rrr.Seed(_currentRandomSeed + ciLevs);

                for (aRet = 0; aRet < ciLevs; aRet++)
                {
                    localValues[aRet] = rrr.NextInt32(int.MaxValue);
                    _randIncKey[aRet] = aRet;
                }

                // Exchange sort of the indices by their random keys produces the cycle order.
                for (aRet = 0; aRet < ciLevs - 1; aRet++)
                {
                    for (int i = aRet + 1; i < ciLevs; i++)
                    {
                        if (localValues[_randIncKey[aRet]] > localValues[_randIncKey[i]])
                        {
                            int iSwap = _randIncKey[aRet];
                            _randIncKey[aRet] = _randIncKey[i];
                            _randIncKey[i] = iSwap;
                        }
                    }
                }

                _randIncLastResp = _currentRandomSeed;
                _randIncLastNumLevs = ciLevs;
            }

            // A level not in the cycle leaves aRet at ciLevs, and the check below then returns the
            // first entry, as for the last one.
            for (aRet = 0; aRet < ciLevs; aRet++)
            {
                if (ciLevelChosen == _randIncKey[aRet])
                    break;
            }

            if (aRet >= ciLevs - 1)
                return _randIncKey[0];

            return _randIncKey[aRet + 1];
        }

        /// <summary>
        /// Applies alternative-specific rules to the candidate in place and returns true when it
        /// must not be scored. A prohibited pair blanks its second attribute. If some other level
        /// of that attribute is allowed with the first attribute's level, the pair was a plain
        /// prohibition, and the method returns true at once with bTryShortcut false and the
        /// snapshot unchanged. Otherwise the blank stands as a hidden attribute and checking
        /// continues. With cbOnce set, a result equal to the previous snapshot also returns true.
        /// </summary>
        private bool MarkAlternativeLevels(int ciNumAttributes, ref int[] aiLevelChosen, bool cbOnce, ref bool bTryShortcut)
        {
            bTryShortcut = true;

            for (int att1 = 0; att1 < ciNumAttributes - 1; att1++)
            {
                for (int att2 = att1 + 1; att2 < ciNumAttributes; att2++)
                {
                    if (aiLevelChosen[att1] > -1 && aiLevelChosen[att2] > -1 && IsProhibited(att1, aiLevelChosen[att1], att2, aiLevelChosen[att2]))
                    {
                        aiLevelChosen[att2] = -1;
                        for (int lev2 = 0; lev2 < _attributeTable[att2].Count; lev2++)
                        {
                            if (!IsProhibited(att1, aiLevelChosen[att1], att2, lev2))
                            {
                                bTryShortcut = false;
                                return true;
                            }
                        }
                    }
                }
            }

            bool aRet = true;
            if (cbOnce)
            {
                for (int att1 = 0; att1 < ciNumAttributes; att1++)
                {
                    if (_markAltLevChosen[att1] != aiLevelChosen[att1])
                    {
                        aRet = false;
                        break;
                    }
                }
            }
            else
            {
                aRet = false;
            }

            for (int att1 = 0; att1 < ciNumAttributes; att1++)
                _markAltLevChosen[att1] = aiLevelChosen[att1];

            return aRet;
        }

        /// <summary>
        /// Marks which concept slots of a between-concept prohibition these levels satisfy and
        /// returns true if it marked any. A slot already found is skipped when each slot lists one
        /// attribute; with more attributes per slot, found slots are tested again.
        /// </summary>
        private bool MatchConcept(CbcLegacyProhibition coCurrentProhibitionSet, int[] caiLevels, ref bool[] abConceptFound)
        {
            bool aRet = false;
            int currentAttribute = -1;
            int currentLevel = -1;
            int monumentCnt = coCurrentProhibitionSet.GetNumConcepts();
            for (int iMonumentSequence = 0; iMonumentSequence < monumentCnt; iMonumentSequence++)
            {
                if (!abConceptFound[iMonumentSequence] || coCurrentProhibitionSet.GetNumAtts() != 1)
                {
                    bool bMatch = true;
                    for (int i = 0; i < coCurrentProhibitionSet.GetNumAtts(); i++)
                    {
                        AttributeLevelPair attLevPair = coCurrentProhibitionSet.GetAttLevPair(iMonumentSequence, i);
                        // The last tested pair is remembered across slots, and a repeat of it
                        // cannot match. Example: with two slots both requiring A=1, a concept with
                        // A=1 fills slot 0 but is refused for slot 1. A second concept with A=1,
                        // tested in a new call, fills slot 1, so one concept never fills both
                        // slots.
                        if (attLevPair.Attribute == currentAttribute && attLevPair.Level == currentLevel)
                            bMatch = false;
                        else
                        {
                            currentAttribute = attLevPair.Attribute;
                            currentLevel = attLevPair.Level;
                            if (caiLevels[attLevPair.Attribute] != attLevPair.Level)
                            {
                                bMatch = false;
                                break;
                            }
                        }
                    }
                    if (bMatch)
                    {
                        abConceptFound[iMonumentSequence] = true;
                        aRet = true;
                    }
                }
            }
            return aRet;
        }

        /// <summary>
        /// A within-concept prohibition matches when each attribute it lists is shown and equals
        /// the listed level, a negative listed level meaning any level. A hidden attribute (-1)
        /// never matches, and a prohibition that lists no attributes matches every concept.
        /// </summary>
        private bool IsProhibited(IList<int> caiLevels)
        {
            for (int iMonCount = 0, count = _withinConceptProhibitions.Length; iMonCount < count; iMonCount++)
            {
                bool bMonumentMatch = true;

                for (int iAttVal = 0, attCount = _withinConceptProhibitions[iMonCount].GetNumAtts(); iAttVal < attCount; iAttVal++)
                {
                    int iLevelInConsideration = caiLevels[_withinConceptProhibitions[iMonCount][iAttVal].Attribute];
                    int iLevelInBan = _withinConceptProhibitions[iMonCount][iAttVal].Level;

                    if (iLevelInConsideration == -1)
                    {
                        bMonumentMatch = false;
                        break;
                    }

                    if (iLevelInBan >= 0 && iLevelInConsideration != iLevelInBan)
                    {
                        bMonumentMatch = false;
                        break;
                    }
                }

                if (bMonumentMatch)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests two attribute-level pairs against two-attribute within-concept prohibitions in
        /// either orientation, with -1 in a prohibition matching any level; prohibitions that list
        /// another number of attributes are ignored.
        /// </summary>
        private bool IsProhibited(int ciAtt1, int ciLev1, int ciAtt2, int ciLev2)
        {
            bool aRet = false;

            for (int iMonCnt = 0, count = _withinConceptProhibitions.Length; iMonCnt < count; iMonCnt++)
            {
                if (_withinConceptProhibitions[iMonCnt].GetNumAtts() == 2)
                {
                    AttributeLevelPair att1LevPair = _withinConceptProhibitions[iMonCnt][0];
                    AttributeLevelPair att2LevPair = _withinConceptProhibitions[iMonCnt][1];

                    if (att1LevPair.Attribute == ciAtt1 && (att1LevPair.Level == ciLev1 || att1LevPair.Level == -1))
                    {
                        if (att2LevPair.Attribute == ciAtt2 && (att2LevPair.Level == ciLev2 || att2LevPair.Level == -1))
                        {
                            aRet = true;
                            break;
                        }
                    }

                    if (att2LevPair.Attribute == ciAtt1 && (att2LevPair.Level == ciLev1 || att2LevPair.Level == -1))
                    {
                        if (att1LevPair.Attribute == ciAtt2 && (att1LevPair.Level == ciLev2 || att1LevPair.Level == -1))
                        {
                            aRet = true;
                            break;
                        }
                    }
                }
            }
            return aRet;
        }

        /// <summary>
        /// True when att2 can show no level while att1 is at lev1. That is the case when a
        /// two-attribute prohibition pairs (att1, lev1) with att2 at -1 in either order, or when
        /// every level of att2 is prohibited with (att1, lev1). An att2 with no levels also yields
        /// true, since the loop never clears bReject.
        /// </summary>
        private bool IsEveryLevelProhibited(int att1, int lev1, int att2)
        {
            bool aRet = false;
            for (int iMonCnt = 0, monCount = _withinConceptProhibitions.Length; iMonCnt < monCount; iMonCnt++)
            {
                if (_withinConceptProhibitions[iMonCnt].GetNumAtts() == 2)
                {
                    AttributeLevelPair att1Value = _withinConceptProhibitions[iMonCnt][0];
                    AttributeLevelPair att2Value = _withinConceptProhibitions[iMonCnt][1];

                    if (att1Value.Attribute == att1 && att1Value.Level == lev1 && att2Value.Attribute == att2 && att2Value.Level == -1)
                    {
                        aRet = true;
                        break;
                    }

                    if (att2Value.Attribute == att1 && att2Value.Level == lev1 && att1Value.Attribute == att2 && att1Value.Level == -1)
                    {
                        aRet = true;
                        break;
                    }
                }
            }

            if (!aRet)
            {
                bool bReject = true;
                for (int lev2 = 0; lev2 < _attributeTable[att2].Count; lev2++)
                {
                    if (!IsProhibited(att1, lev1, att2, lev2))
                    {
                        bReject = false;
                        break;
                    }
                }
                if (bReject)
                    aRet = true;
            }

            return aRet;
        }

        /// <summary>
        /// Rejects the levels when the number of the group's attribute-level pairs they hit falls
        /// outside [min, max]. Example: a group of four pairs with max 2 rejects a concept hitting
        /// three of them; a min above 0 rejects concepts that hit too few.
        /// </summary>
        private bool IsGroupProhibited(IList<int> levels)
        {
            for (int iGroupProhibitionSequence = 0; iGroupProhibitionSequence < _groupProhibitions.Length; iGroupProhibitionSequence++)
            {
                int iProhibitionCnt = 0;

                for (int iLevelsSequence = 0, iLevelCnt = _groupProhibitions[iGroupProhibitionSequence].GetNumAttLevPairs(); iLevelsSequence < iLevelCnt; iLevelsSequence++)
                {
                    AttributeLevelPair attLevPair = _groupProhibitions[iGroupProhibitionSequence].GetAttLevPair(iLevelsSequence);
                    if (levels[attLevPair.Attribute] == attLevPair.Level)
                        iProhibitionCnt++;
                }

                if (iProhibitionCnt > _groupProhibitions[iGroupProhibitionSequence].GetMaxNumAllowedAtts() ||
                    iProhibitionCnt < _groupProhibitions[iGroupProhibitionSequence].GetMinNumAllowedAtts())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the candidate fills at least one slot of a between-concept prohibition and,
        /// together with the earlier concepts of the task, fills all of its slots. Example: for
        /// slots {A=0} and {B=2}, a candidate with A=0 fills slot 0 and an earlier concept with B=2
        /// fills slot 1, so the candidate is rejected.
        /// </summary>
        private bool IsBetweenProhibited(int conceptCount, int[] levels, int[][] task)
        {
            int numLevels = levels.Length;

            for (int iMonCnt = 0; iMonCnt < _betweenConceptProhibitions.Length; iMonCnt++)
            {
                int iMonAttrVal = _betweenConceptProhibitions[iMonCnt].GetNumConcepts();
                // The found flags start fresh for each prohibition and are shared by the candidate
                // and all earlier concepts.
                bool[] caiOneTimeIteration = new bool[iMonAttrVal];

                if (MatchConcept(_betweenConceptProhibitions[iMonCnt], levels, ref caiOneTimeIteration))
                {
                    int[] caiConceptLevels = new int[numLevels];
                    for (int concept = 0; concept < conceptCount; concept++)
                    {
                        for (int attribute = 0; attribute < numLevels; attribute++)
                            caiConceptLevels[attribute] = task[concept][attribute];

                        MatchConcept(_betweenConceptProhibitions[iMonCnt], caiConceptLevels, ref caiOneTimeIteration);
                    }

                    int found = 0;
                    for (int i = 0; i < iMonAttrVal; i++)
                    {
                        if (caiOneTimeIteration[i])
                            found++;
                    }

                    if (found == iMonAttrVal)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sizes the level dimension of the per-task count tables; Enumerable.Max throws
        /// InvalidOperationException when the attribute table is empty.
        /// </summary>
        private int GetMaxLevels()
        {
            return _attributeTable.Max(a => a.Count);
        }

        /// <summary>
        /// Random permutation of 0..n-1: each index gets a random key from _random, and an exchange
        /// sort on the keys carries the indices along. It consumes n draws, so it shifts every
        /// later random choice made under the same seed.
        /// </summary>
        private int[] GetRandomOrder(int numItemsToBeOrdered)
        {
            int[] ret = new int[numItemsToBeOrdered];
            int[] runningSum = new int[numItemsToBeOrdered];

            for (int j = 0; j < numItemsToBeOrdered; j++)
            {
                ret[j] = j;
                runningSum[j] = _random.NextInt32(int.MaxValue);
            }

            for (int j = 0; j < numItemsToBeOrdered - 1; j++)
            {
                for (int k = j + 1; k < numItemsToBeOrdered; k++)
                {
                    if (runningSum[j] > runningSum[k])
                    {
                        int aux = ret[k];
                        ret[k] = ret[j];
                        ret[j] = aux;
                        aux = runningSum[k];
                        runningSum[k] = runningSum[j];
                        runningSum[j] = aux;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Shuffles the concept rows in the same way, swapping row references rather than copying
        /// cells, and consumes _conceptsPerTask draws from _random.
        /// </summary>
        private void SetRandomTaskOrder(ref int[][] task)
        {
            int[] runningSum = new int[_conceptsPerTask];

            for (int i = 0; i < _conceptsPerTask; i++)
                runningSum[i] = _random.NextInt32(int.MaxValue);

            for (int i = 0; i < _conceptsPerTask - 1; i++)
            {
                for (int j = i + 1; j < _conceptsPerTask; j++)
                {
                    if (runningSum[i] > runningSum[j])
                    {
                        int[] temp = task[j];
                        task[j] = task[i];
                        task[i] = temp;
                        int aux = runningSum[j];
                        runningSum[j] = runningSum[i];
                        runningSum[i] = aux;
                    }
                }
            }
        }
    }
}
