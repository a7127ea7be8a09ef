/*
 * Writes a plain-text attribute file through a Utf8File. OpenFile creates the target, overwriting
 * any existing file and writing a byte-order mark. Each Write* method appends one section, and
 * CloseFile releases the file. Callers must set AttributeManager and call OpenFile before any
 * Write* call, because every writer uses m_oFile and most read AttributeManager. Sections land in
 * the file in the order their methods are called. The conditional price section enumerates every
 * level combination of the price relationship, filters it through ContainsValidMissings and
 * reports what it found through ref flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Design.Cbc.Designer.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    [Obsolete("Replace with Files.Readers.Conjoint.LegacyAtt")]
    public class AttFile
    {
        #region Member Data

        /// <summary>
        /// Null until OpenFile and again after CloseFile; every write method dereferences it, so
        /// writing before OpenFile throws a NullReferenceException.
        /// </summary>
        private Utf8File m_oFile;

        #endregion Member Data

        #region Constructor/Destructor

        public AttFile()
        {
            AttributeManager = null;
            m_oFile = null;
        }

        /// <summary>
        /// Closes a file the caller never closed when the object is collected; CloseFile is the
        /// deterministic way to flush and release it.
        /// </summary>
        ~AttFile()
        {
            if (m_oFile != null)
            {
                m_oFile.Close();
                m_oFile = null;
            }
        }

        #endregion Constructor/Destructor

        #region Properties

        /// <summary>
        /// Supplies attributes and their levels to the section writers; CloseFile clears it, so it
        /// must be set again before the object is reused for another file.
        /// </summary>
        public AttributeManager AttributeManager { get; set; }

        #endregion Properties

        #region Public Interface

        /// <summary>
        /// A second call only clears AttributeManager, because m_oFile is already null after the
        /// first.
        /// </summary>
        public void CloseFile()
        {
            AttributeManager = null;
            if (m_oFile != null)
            {
                m_oFile.Close();
                m_oFile = null;
            }
        }

        /// <summary>
        /// Only AccessViolationException is rewrapped with the file name and a hint; any other
        /// exception from creating the file propagates unchanged. The true argument makes Utf8File
        /// write a UTF-8 byte-order mark.
        /// </summary>
        public void OpenFile(string strFilename)
        {
            try
            {
                m_oFile = new Utf8File();
                m_oFile.Create(strFilename, true);
            }
            catch (AccessViolationException e)
            {
                throw new Exception(e.Message + "\n\nCan't write to the file:\n\n" + strFilename + "\n\nMake sure that no other programs have this file open and that the file is not read only.");
            }
        }

        /// <summary>
        /// Writes every level label of every attribute, each followed by a blank line, plus one
        /// more blank line after each attribute; an attribute with levels "Red" and "Blue" produces
        /// "Red", "", "Blue", "", "".
        /// </summary>
        public void WriteAttributeSection()
        {
            foreach (var att in this.AttributeManager)
            {
                for (int j = 0; j < att.LevelCount; j++)
                {
                    string strLabel = att.GetLevel(j).FriendlyLabelOrDisplayTextIfNone;
                    // Labels over 256 characters are cut to 256 and then lose trailing whitespace;
                    // shorter labels are written unchanged, whitespace included.
                    if (strLabel.Length > 256)
                    {
                        strLabel = strLabel.Substring(0, 256);
                        strLabel = strLabel.TrimEnd();
                    }
                    // An empty label, whether empty from the start or left empty by trimming,
                    // becomes ":" so no label line is empty.
                    if (strLabel == "")
                    {
                        strLabel = ":";
                    }

                    m_oFile.WriteLine(strLabel);
                    m_oFile.WriteBlankLines(1);
                }

                // Add blank lines per current .att format.
                m_oFile.WriteBlankLines(1);
            }
        }

        /// <summary>
        /// Writes every entry except the last, because the loop stops at Count - 2: a list of 4
        /// writes entries 0 to 2, and a list of 1 or 0 writes nothing. Each label is written twice
        /// with one blank line between.
        /// </summary>
        public void WriteAttributeSectionMaxDiff(PredefinedList oPList)
        {
            for (int i = 0; i <= oPList.Count - 2; i++)
            {
                string strLabel = oPList[i].FriendlyLabelOrDisplayTextIfNone;
                // Shortening and the ":" substitute follow the same rules as
                // WriteAttributeSection.
                if (strLabel.Length > 256)
                {
                    strLabel = strLabel.Substring(0, 256);
                    strLabel = strLabel.TrimEnd();
                }
                if (strLabel == "")
                {
                    strLabel = ":";
                }

                m_oFile.WriteLine(strLabel);

                m_oFile.WriteBlankLines(1);
                m_oFile.WriteLine(strLabel);

                // Two blank lines separate consecutive entries, but none follow the last entry
                // written.
                if (i < oPList.Count - 2)
                {
                    m_oFile.WriteBlankLines(2);
                }
            }
        }

        /// <summary>
        /// Writes the "/@" marker and the attribute count, then two lines per attribute: "&lt;level
        /// count&gt; &lt;label&gt;" and the level numbers separated by two spaces. For example, a
        /// three-level attribute gives "3 Color" followed by "1  2  3".
        /// </summary>
        public void WriteAttributeLabelSection()
        {
            m_oFile.WriteLine("/@");
            m_oFile.WriteLine(AttributeManager.Count.ToString());
            foreach (var att in this.AttributeManager)
            {
                m_oFile.WriteLine(att.LevelCount + " " + att.FriendlyLabelOrDisplayTextIfNone);
                // Write label numbering
                m_oFile.Write("1");
                // The "1" is written before this loop, so an attribute with zero or one level
                // still gets the line "1".
                for (int i = 2; i <= att.LevelCount; i++)
                {
                    m_oFile.Write("  " + i);
                }
                m_oFile.WriteBlankLines(1);
            }
        }

        /// <summary>
        /// Considers only questions whose names start with "&lt;exercise name&gt;_", kept in
        /// question-manager order. It writes two blank lines, "/$", a task count, then one line per
        /// answered choice task; fixed tasks are followed by their design rows.
        /// </summary>
        public void WriteCbcQuestionNameSection(IQuestionManager oQuestMgr, CbcExercise oExercise, RespondentsDataView oData)
        {
            string strPrefix = oExercise.Name + "_";
            string strFixedTaskPrefix = oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);
            string strRandomTaskPrefix = oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK);

            var lFilteredOrderedQuestions = oQuestMgr.Where(q => q.Name.StartsWith(strPrefix)).ToList();

            m_oFile.WriteBlankLines(2);
            m_oFile.WriteLine("/$");

            // The first pass only collects names, so the count line can be written before any task
            // line; the second pass then writes tasks in the filtered order.
            var lstRandomTaskIndices = new HashSet<string>();
            var lstFixedTaskIndices = new HashSet<string>();
            foreach (var oQuest in lFilteredOrderedQuestions)
            {
                // If the question has no answers, then it gets excluded.
                if (oData.Columns.Cast<DataColumn>().Any(c => c.ColumnName.StartsWith(oQuest.Name)))
                {
                    // The random-task prefix is tested first, so a name matching both prefixes is
                    // treated as a random task; answered questions matching neither prefix are
                    // left out.
                    if (oQuest.Name.StartsWith(strRandomTaskPrefix))
                    {
                        lstRandomTaskIndices.Add(oQuest.Name);
                    }
                    else
                        if (oQuest.Name.StartsWith(strFixedTaskPrefix))
                    {
                        lstFixedTaskIndices.Add(oQuest.Name);
                    }
                }
            }

            m_oFile.WriteLine((lstRandomTaskIndices.Count + lstFixedTaskIndices.Count).ToString());

            foreach (var oQuest in lFilteredOrderedQuestions)
            {
                if (lstRandomTaskIndices.Contains(oQuest.Name))
                {
                    m_oFile.WriteLine(oQuest.Name + " CHOICE_TASK");
                }
                else
                    if (lstFixedTaskIndices.Contains(oQuest.Name))
                {
                    m_oFile.WriteLine(
                        oQuest.Name +
                        " CHOICE_TASK_FIXED");
                    // Output this question's data

                    // Line 1
                    // # of concepts, number of attributes, and then the attribute numbers
                    m_oFile.Write(oExercise.ConceptsPerTask.ToString() + " " + AttributeManager.Count.ToString());
                    for (int j = 1; j <= AttributeManager.Count; j++)
                        m_oFile.Write(" " + j.ToString());
                    m_oFile.WriteBlankLines(1);

                    // Get the fixed design for this filtered question index
                    int questionIndex = int.Parse(oQuest.Name.Substring(strFixedTaskPrefix.Length));
                    // The digits after the fixed-task prefix are the 1-based task number, so a
                    // suffix of "3" selects design entry 2; int.Parse throws if the suffix is not
                    // a number.
                    var tasks = oExercise.CbcFixedTaskDesignManager[questionIndex - 1];

                    // Lines 2 through n
                    // For each concept in this question, the attribute # info
                    for (int ic = 0; ic < oExercise.ConceptsPerTask; ic++)
                    {
                        // Each concept row holds one value per attribute from GetLevelIndex. A
                        // concept whose first attribute is at stored level 1, second uninitialized
                        // and third hidden gives "2 1 0".
                        LighthouseConjointConcept oConcept = tasks[ic];
                        m_oFile.Write(GetLevelIndex(oConcept, 0));
                        for (int j = 1; j < AttributeManager.Count; j++)
                        {
                            m_oFile.Write(" " + GetLevelIndex(oConcept, j));
                        }
                        m_oFile.WriteBlankLines(1);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, and leaves both ref flags untouched, when HasConditionalPrice is false;
        /// otherwise it uses the first relationship of Price type. bHasMoreThan4Atts reports
        /// whether that relationship spans more than four attributes. bContainsMissings is only
        /// ever set to true, so the caller must initialize it.
        /// </summary>
        public void WriteConditionalPriceSection(
            ConditionalRelationshipManager oCondRelMgr,
            IExercise oEx,
            ref bool bHasMoreThan4Atts,
            ref bool bContainsMissings)
        {
            if (oCondRelMgr.HasConditionalPrice)
            {
                ICondRel oCondPrice = null;
                for (int i = 0; i < oCondRelMgr.Count; i++)
                {
                    if (oCondRelMgr[i].RelationshipType == ConditionalRelationshipType.Price)
                    {
                        oCondPrice = oCondRelMgr[i];
                        break;
                    }
                }

                bHasMoreThan4Atts = oCondPrice.AttributeCount > 4;

                // orderedAtts lists the relationship's attributes with the replaced attribute
                // moved to the last slot and the others kept in order; origOrder maps each slot
                // back to its position in the relationship. For example, attributes 2, 5, 7 with 5
                // replaced give orderedAtts 2, 7, 5 and origOrder 0, 2, 1.
                int[] orderedAtts = new int[oCondPrice.AttributeCount];
                int[] origOrder = new int[oCondPrice.AttributeCount];

                int nextAttIdx = 0;

                for (int i = 0; i < oCondPrice.AttributeCount; i++)
                {
                    if (oCondPrice.GetAttributeIndex(i) != oCondPrice.ReplacedAttributeIdx)
                    {
                        orderedAtts[nextAttIdx] = oCondPrice.GetAttributeIndex(i);
                        origOrder[nextAttIdx] = i;
                        nextAttIdx++;
                    }
                    else
                    {
                        orderedAtts[oCondPrice.AttributeCount - 1] = oCondPrice.ReplacedAttributeIdx;
                        origOrder[oCondPrice.AttributeCount - 1] = i;
                    }
                }

                m_oFile.WriteBlankLines(2);
                m_oFile.WriteLine("/*");
                // The header lists 1-based attribute numbers in orderedAtts order, so the example
                // above writes "3,8,6".
                if (oCondPrice.AttributeCount > 0)
                {
                    m_oFile.Write((orderedAtts[0] + 1).ToString());
                    for (int i = 1; i < oCondPrice.AttributeCount; i++)
                    {
                        m_oFile.Write("," + (orderedAtts[i] + 1));
                    }
                    m_oFile.WriteBlankLines(1);
                }

                // Exhaustively test
                IntegerTuple oTuple = new IntegerTuple();
                // oTuple holds the current levels in the relationship's own attribute order and is
                // refilled from aiIterator through origOrder after every step.
                oTuple.AddRange(new int[oCondPrice.AttributeCount]);

                // aiIterator works like an odometer over the ordered slots: slot i runs from 0 up
                // to and including the level count of attribute orderedAtts[i], and the last slot
                // turns fastest. With level counts 2 and 1 it visits (0,0), (0,1), (1,0), (1,1),
                // (2,0), (2,1).
                int[] aiIterator = new int[oCondPrice.AttributeCount];
                for (int i = 0; i < aiIterator.Length; i++)
                    aiIterator[i] = 0;

                for (int i = 0; i < aiIterator.Length; i++)
                    oTuple[origOrder[i]] = aiIterator[i];

                int nextSubscriptAdvance = aiIterator.Length - 1;

                // The loop ends once a carry pushes the first slot past its level count.
                while ((aiIterator[0] <= this.AttributeManager[orderedAtts[0]].LevelCount))
                {
                    if (ContainsValidMissings(oEx, oTuple, aiIterator, orderedAtts, oCondPrice, ref bContainsMissings))
                    {
                        // The level numbers written follow orderedAtts order, while the text is
                        // looked up with oTuple in relationship order; newlines in the text become
                        // spaces so each combination stays on one line.
                        string levelIndexes = String.Join(",", aiIterator);
                        m_oFile.WriteLine(levelIndexes + "," + oCondPrice.GetConditionalText(oTuple).Replace("\n", " "));
                    }

                    // When the last slot reaches its maximum, it resets to 0 and carries into the
                    // slot before it. The do-while keeps carrying leftward while that slot also
                    // overflows, but stops at slot 0 so that overflow ends the outer loop. The
                    // advance position then returns to the last slot.
                    if (aiIterator[nextSubscriptAdvance] == this.AttributeManager[orderedAtts[nextSubscriptAdvance]].LevelCount)
                    {
                        do
                        {
                            aiIterator[nextSubscriptAdvance] = 0;
                            aiIterator[--nextSubscriptAdvance]++;
                        } while (aiIterator[nextSubscriptAdvance] > this.AttributeManager[orderedAtts[nextSubscriptAdvance]].LevelCount && nextSubscriptAdvance > 0);

                        nextSubscriptAdvance = aiIterator.Length - 1;
                    }
                    else
                    {
                        aiIterator[nextSubscriptAdvance]++;
                    }

                    for (int i = 0; i < aiIterator.Length; i++)
                        oTuple[origOrder[i]] = aiIterator[i];
                }
            }
        }

        /// <summary>
        /// For CVA exercises, only combinations with no 0 slot pass. Any other exercise is cast to
        /// CbcExercise, and each 0 slot must name a conditional attribute of the
        /// alternative-specific manager. Under a partial-profile design, that attribute must also
        /// lie inside the partial-profile range. A passing combination with a 0 slot and non-empty
        /// conditional text sets bContainsMissings.
        /// </summary>
        private bool ContainsValidMissings(IExercise oEx, IntegerTuple oTuple, int[] oIterators, int[] alAtts, ICondRel oCondPrice, ref bool bContainsMissings)
        {
            if (oEx is CvaExercise)
            {
                return (!oIterators.Any(v => v == 0));
            }

            CbcExercise oCbcEx = (CbcExercise) oEx;

            for (int i = 0; i < oIterators.Length; i++)
            {
                if (oIterators[i] == 0)
                {
                    if (oCbcEx.DesignType == CbcDesignType.PartialProfile &&
                        !IsCBCPartialProfileAttribute(oCbcEx.DesignType == CbcDesignType.PartialProfile,
                            oCbcEx.PartialProfileFirstAtt,
                            oCbcEx.PartialProfileLastAtt,
                            alAtts[i]))
                    {
                        return false;
                    }
                    if (!oCbcEx.AlternativeSpecificManager.ContainsConditionalAttribute(alAtts[i]))
                    {
                        return false;
                    }
                }
            }

            if (oIterators.Any(v => v == 0))
            {
                for (int i = 0; i < oIterators.Length; i++)
                {
                    if (oCondPrice.GetConditionalText(oTuple) != "")
                    {
                        bContainsMissings = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Inclusive range test: with start 2 and end 4, indices 2, 3 and 4 pass, and nothing
        /// passes when the flag is false.
        /// </summary>
        private bool IsCBCPartialProfileAttribute(bool IsCBCPartialProfile, int startIdx, int endIdx, int idx)
        {
            return (IsCBCPartialProfile && idx <= endIdx && idx >= startIdx);
        }

        #endregion Public Interface

        #region Helper Functions

        /// <summary>
        /// Uninitialized is checked before hidden and yields "1", a hidden attribute yields "0",
        /// and any other attribute yields its stored zero-based level plus 1, so level 2 becomes
        /// "3".
        /// </summary>
        private static string GetLevelIndex(LighthouseConjointConcept oConcept, int lAttIndex)
        {
            string strLevelIndex;

            if (oConcept.IsUninitializedAttribute(lAttIndex))
            {
                strLevelIndex = "1";
            }
            else
                if (oConcept.IsHiddenAttribute(lAttIndex))
            {
                strLevelIndex = "0";
            }
            else
            {
                strLevelIndex = (oConcept[lAttIndex] + 1).ToString();
            }

            return strLevelIndex;
        }

        #endregion Helper Functions
    }
}
