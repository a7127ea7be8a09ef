/*
 * Stores text for combinations of levels of a chosen subset of attributes, as a sparse list of
 * rows in which each row pairs a tuple of level codes with a text and a numeric offset. A code of
 * 0 means "irrelevant", and the Handle* level methods treat code levelIndex + 1 as level
 * levelIndex. SetConditionalText creates, replaces or deletes rows, and the Handle* methods keep
 * indices and codes in step when attributes or levels are inserted, moved or removed. Save and
 * Load write and read the same field order. Questionnaire output walks every level combination
 * through InitializeTextIterator and GetNextText, which share iterator fields, and looks each
 * combination up among the stored rows.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Clones deep enough that a copy's rows and attribute list can change without touching the
    /// source, but stored offsets are not carried over.
    /// </summary>
    public class ConditionalRelationshipTable : IPersistProjectData, ICloneable<ConditionalRelationshipTable>
    {
        /// <summary>
        /// Written first by Save; Load accepts only this value and throws
        /// InvalidFileVersionException for any other.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// _tuples, _textRows and _qstOffsets are parallel by row index, and only the first
        /// _numTextRows entries are real rows. With zero rows each array still holds one
        /// placeholder slot, which AddNewTupleAndTextRow reuses for the next row.
        /// </summary>
        private IntegerTuple[] _tuples;
        private string[] _textRows;
        private int[] _qstOffsets;
        private int _numTextRows;
        /// <summary>
        /// Attribute indices in table order; tuple position ii holds the level code for attribute
        /// _attributes[ii].
        /// </summary>
        private int[] _attributes;
        /// <summary>
        /// Odometer state for GetNextText, filled by InitializeTextIterator; it stays null until
        /// that call.
        /// </summary>
        private int[] _iteratorMaxLevels;
        private int[] _iteratorCurLevels;

        public ConditionalRelationshipTable()
        {
            _tuples = new IntegerTuple[1];
            _textRows = new string[1] { "" };
            _qstOffsets = new int[1];
            _numTextRows = 0;

            _attributes = new int[1];
            AttributeCount = 0;
        }

        /// <summary>
        /// Builds the "relationship" dictionary from the 1-based attribute list, the caller's
        /// position and the filtered offset list. These are the same pieces GetQstObjectAttributes
        /// and GetQstObjectOffsets return separately. It restarts the shared iterator, so
        /// levelCounts must be indexable by every attribute index in the table.
        /// </summary>
        public IQstItem GetQstObject(int position, IList<int> levelCounts, IExercise exercise)
        {
            var returnList = new QstItemDictionary("relationship", true);

            var qstAttributeList = new QstItemList();
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                qstAttributeList.Add(new QstInteger(_attributes[ii] + 1));
            }
            returnList.Add("attributes", qstAttributeList);

            returnList.Add("position", new QstInteger(position));

            var qstOffsetList = new QstItemList();
            InitializeTextIterator(levelCounts);
            while (GetNextText(out var tuple, out var text))
            {
                // attribute level values of 0 mean "irrelevant"
                HashSet<int> irrelevantAttributePositions = new HashSet<int>();
                for (int ii = 0; ii < tuple.Count; ii++)
                {
                    // Positions with code 0 are collected so the check below can tell whether the
                    // combination leaves an attribute out.
                    if (tuple[ii] == 0)
                    {
                        irrelevantAttributePositions.Add(ii);
                    }
                }

                bool includeInStimulusList = true;
                // A combination that leaves an attribute out is kept only if that attribute is
                // alternative-specific or partial-profile. For example, with exercise attributes
                // {2, 5} where only 5 qualifies, tuple (1,0) is kept and tuple (0,1) is dropped.
                for (int ii = 0; ii < _attributes.Length; ii++)
                {
                    if (irrelevantAttributePositions.Contains(ii)
                        && !exercise.IsAltSpecOrPartialProfileAttribute(GetAttributeIndex(ii)))
                    {
                        includeInStimulusList = false;
                        break;
                    }
                }

                if (includeInStimulusList)
                {
                    // Combinations with no stored row still produce an entry, because the offset
                    // lookup returns 0 for them.
                    qstOffsetList.Add(new QstOffset(GetConditionalTextQstOffset(tuple)));
                }
            }

            returnList.Add("offsets", qstOffsetList);

            return returnList;
        }

        public IQstItem GetQstObjectAttributes()
        {
            var returnList = new QstItemList();

            for (int ii = 0; ii < AttributeCount; ii++)
            {
                returnList.Add(new QstInteger(_attributes[ii] + 1));
            }

            return returnList;
        }

        /// <summary>
        /// Gives the same offset list as the "offsets" entry of GetQstObject, by the same walk and
        /// filter, and likewise resets the shared iterator.
        /// </summary>
        public IQstItem GetQstObjectOffsets(IList<int> levelCounts, IExercise exercise)
        {
            var returnList = new QstItemList();

            InitializeTextIterator(levelCounts);
            while (GetNextText(out var tuple, out var text))
            {
                // attribute level values of 0 mean "irrelevant"
                HashSet<int> irrelevantAttributePositions = new HashSet<int>();
                for (int ii = 0; ii < tuple.Count; ii++)
                {
                    if (tuple[ii] == 0)
                    {
                        irrelevantAttributePositions.Add(ii);
                    }
                }

                bool includeInStimulusList = true;
                for (int ii = 0; ii < _attributes.Length; ii++)
                {
                    if (irrelevantAttributePositions.Contains(ii)
                        && !exercise.IsAltSpecOrPartialProfileAttribute(GetAttributeIndex(ii)))
                    {
                        includeInStimulusList = false;
                        break;
                    }
                }

                if (includeInStimulusList)
                {
                    returnList.Add(new QstOffset(GetConditionalTextQstOffset(tuple)));
                }
            }

            return returnList;
        }

        /// <summary>
        /// The read is wrapped in an action so a conversion check could run before any field is
        /// touched. Version 1 clears surroundWithConversionCheck, so ShouldConvert is never asked
        /// for the one supported version.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();

            Action action;
            bool surroundWithConversionCheck = true;
            {
                if (version == 1)
                {
                    action = () =>
                    {
                        AttributeCount = reader.ReadLineInt32();
                        _attributes = new int[AttributeCount];
                        for (int ii = 0; ii < AttributeCount; ii++)
                        {
                            _attributes[ii] = reader.ReadLineInt32();
                        }
                        // The layout matches Save: attribute count, attribute indices, row count,
                        // then for each row one code per attribute followed by a text block.
                        _numTextRows = reader.ReadLineInt32();

                        if (_numTextRows > 0)
                        {
                            _tuples = new IntegerTuple[_numTextRows];
                            _textRows = new string[_numTextRows];
                            // Offsets are not stored in the file, so after loading every row's
                            // offset is 0 until SetConditionalTextQstOffset assigns it.
                            _qstOffsets = new int[_numTextRows];
                            for (int ii = 0; ii < _numTextRows; ii++)
                            {
                                _tuples[ii] = new IntegerTuple();
                                for (int jj = 0; jj < AttributeCount; jj++)
                                {
                                    _tuples[ii].Add(reader.ReadLineInt32());
                                }
                                _textRows[ii] = reader.ReadTextBlock();
                            }
                        }
                        else
                        {
                            // Zero rows restores the one-slot placeholder arrays that the add and
                            // remove helpers expect.
                            _tuples = new IntegerTuple[1];
                            _textRows = new string[1] { "" };
                            _qstOffsets = new int[1];
                        }
                    };
                    surroundWithConversionCheck = false;
                }
                else
                {
                    throw new InvalidFileVersionException(reader.Line);
                }
            }

            if (surroundWithConversionCheck && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            action();
        }

        /// <summary>
        /// Writes only the real rows. Placeholder slots and qst offsets never reach the file.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentVersion);
            writer.WriteLine(AttributeCount);
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                writer.WriteLine(_attributes[ii]);
            }
            writer.WriteLine(_numTextRows);
            for (int ii = 0; ii < _numTextRows; ii++)
            {
                for (int jj = 0; jj < AttributeCount; jj++)
                {
                    writer.WriteLine(_tuples[ii][jj]);
                }
                writer.WriteTextBlock(_textRows[ii]);
            }
        }

        /// <summary>
        /// Each stored text is checked as a script, and its errors are labelled with the row's
        /// attribute and level description.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            for (int ii = 0; ii < _numTextRows; ii++)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(
                    _textRows[ii],
                    errorPrefix + CreateStudyVerifyPrefix(ii),
                    true));
            }
        }

        /// <summary>
        /// Builds a readable label from the row's tuple. For attributes {2} and tuple (1) it gives
        /// "Attribute 3 Level 2 - ".
        /// </summary>
        private string CreateStudyVerifyPrefix(int rowIndex)
        {
            var tuple = _tuples[rowIndex];
            var rv = new StringBuilder();
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                rv.Append($"Attribute {_attributes[ii] + 1} Level {tuple[ii] + 1} ");
            }

            rv.Append("- ");
            return rv.ToString();
        }

        /// <summary>
        /// Replaces each row's text with the imported translation. Keys are built exactly as in
        /// SaveToLangFile, so both must stay in step. For prefix "P_", attributes {0,2}, tuple
        /// (1,0) and row 0, the key is "P_Att1_Lev2_Att3_Lev1_1".
        /// </summary>
        public void LoadFromLangFile(ILanguageFile languageFile, Dictionary<string, string> unusedTranslationIds, IProgress<ProgressUpdate> progress, string prefix, string hrPrefix)
        {
            for (int ii = 0; ii < _numTextRows; ii++)
            {
                var tuple = _tuples[ii];
                var attLevelString = new StringBuilder();
                for (int jj = 0; jj < AttributeCount; jj++)
                {
                    attLevelString.Append($"Att{_attributes[jj] + 1}_Lev{tuple[jj] + 1}_");
                }

                // The key ends with the 1-based row number, so deleting an earlier row changes the
                // keys of all later rows. The readable prefix uses the 0-based number instead.
                _textRows[ii] = languageFile.ImportLanguage(prefix + attLevelString + (ii + 1).ToString(), _textRows[ii], hrPrefix + CreateStudyVerifyPrefix(ii) + ii.ToString() + " - ", unusedTranslationIds, progress);
            }
        }

        public void SaveToLangFile(ILanguageFile languageFile, string prefix)
        {
            for (int ii = 0; ii < _numTextRows; ii++)
            {
                var tuple = _tuples[ii];
                var attLevelString = new StringBuilder();
                for (int jj = 0; jj < AttributeCount; jj++)
                {
                    attLevelString.Append($"Att{_attributes[jj] + 1}_Lev{tuple[jj] + 1}_");
                }

                // Exports each real row's current text under the same key shape LoadFromLangFile
                // reads.
                languageFile.AddTranslationUnit(prefix + attLevelString + (ii + 1).ToString(), _textRows[ii]);
            }
        }

        #region properties
        public int AttributeCount { get; private set; }
        #endregion

        #region accessor methods
        public int GetAttributeIndex(int lIndex)
        {
            return _attributes[lIndex];
        }

        /// <summary>
        /// Returns "" for a combination with no stored row, so callers cannot tell an absent row
        /// from an empty one.
        /// </summary>
        public string GetConditionalText(IntegerTuple oTuple)
        {
            var index = GetTuplesRowIndex(oTuple);
            if (index > -1)
            {
                return _textRows[index];
            }

            return "";
        }

        /// <summary>
        /// The four cases are: absent with non-blank text adds a row; present with blank text
        /// deletes it; present with non-blank text replaces it; absent with blank text does
        /// nothing. Blankness is judged after Trim, but the untrimmed value is what gets stored.
        /// </summary>
        public void SetConditionalText(IntegerTuple tuple, string value)
        {
            var index = GetTuplesRowIndex(tuple);
            if (index == -1 && value.Trim() != "")
            {
                AddNewTupleAndTextRow(tuple, value);
            }
            else if (index > -1 && value.Trim() == "")
            {
                RemoveTupleAndTextRow(index);
            }
            else if (index > -1 && value.Trim() != "")
            {
                _textRows[index] = value;
            }
        }

        /// <summary>
        /// Returns 0 when the combination has no stored row.
        /// </summary>
        public int GetConditionalTextQstOffset(IntegerTuple tuple)
        {
            var index = GetTuplesRowIndex(tuple);
            if (index > -1)
            {
                return _qstOffsets[index];
            }

            return 0;
        }

        /// <summary>
        /// Only existing rows take an offset; a value for an unstored combination is dropped.
        /// </summary>
        public void SetConditionalTextQstOffset(IntegerTuple tuple, int value)
        {
            var index = GetTuplesRowIndex(tuple);
            if (index > -1)
            {
                _qstOffsets[index] = value;
            }
        }

        public bool GetContainsAttribute(int attributeIndex)
        {
            return FindAttPosition(attributeIndex) != -1;
        }

        /// <summary>
        /// Compares the stored code directly with levelIndex at that attribute's position. It
        /// returns false when the attribute is not in the table or no row matches.
        /// </summary>
        public bool GetContainsLevel(int attributeIndex, int levelIndex)
        {
            bool returnValue = false;

            int AttPosition = FindAttPosition(attributeIndex);
            if (AttPosition != -1)
            {
                for (int ii = 0; ii < _numTextRows; ii++)
                {
                    if (_tuples[ii][AttPosition] == levelIndex)
                    {
                        returnValue = true;
                        break;
                    }
                }
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Adds one to every code of every stored tuple. The null check skips the placeholder slot
        /// left when there are no rows. Each call shifts the codes again, so one call per
        /// conversion is assumed.
        /// </summary>
        public void UpdateIndicesAfterConvert()
        {
            foreach (IntegerTuple tuple in _tuples)
            {
                if (tuple != null)
                {
                    for (int ii = 0; ii < tuple.Count; ii++)
                    {
                        tuple[ii]++;
                    }
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Rebuilds the copy through InitializeTable and ProtectedAppend, so its tuples are clones
        /// and its offsets start at 0. Iterator state is not copied.
        /// </summary>
        public ConditionalRelationshipTable Clone()
        {
            var conditionalRelationshipTable = new ConditionalRelationshipTable();

            var attributeIndices = new List<int>();
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                attributeIndices.Add(_attributes[ii]);
            }

            conditionalRelationshipTable.InitializeTable(attributeIndices);

            for (int ii = 0; ii < _numTextRows; ii++)
            {
                conditionalRelationshipTable.ProtectedAppend(_tuples[ii], _textRows[ii]);
            }

            return conditionalRelationshipTable;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Returns the table position of the first matching attribute index, or -1 when the
        /// attribute is not part of the table.
        /// </summary>
        public int FindAttPosition(int attributeIndex)
        {
            int returnValue = -1;

            for (int ii = 0; ii < AttributeCount; ii++)
            {
                if (_attributes[ii] == attributeIndex)
                {
                    returnValue = ii;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Advances like an odometer from the last position: a digit at its maximum wraps to 0 and
        /// carries left, otherwise it increments and stops. Each digit runs from 0 to its level
        /// count inclusive. For level counts (2,1) it yields (0,0), (0,1), (1,0), (1,1), (2,0),
        /// (2,1), then returns false. InitializeTextIterator must run first. With zero attributes
        /// the first call returns false.
        /// </summary>
        public bool GetNextText(out IntegerTuple tuple, out string text)
        {
            bool returnValue = false;

            //Iterate to next level code
            for (int ii = AttributeCount - 1; ii >= 0; ii--)
            {
                if (_iteratorCurLevels[ii] == _iteratorMaxLevels[ii])
                {
                    _iteratorCurLevels[ii] = 0;
                }
                else
                {
                    _iteratorCurLevels[ii]++;
                    returnValue = true;
                    break;
                }
            }

            // The tuple and text are filled even when false is returned, so callers must test the
            // result before using them.
            tuple = new IntegerTuple();
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                tuple.Add(_iteratorCurLevels[ii]);
            }
            text = GetConditionalText(tuple);
            return returnValue;
        }

        /// <summary>
        /// Multiplies, for each attribute, its level count plus one more when the attribute is
        /// alternative-specific or partial-profile. Counts 3 and 4 with only the second qualifying
        /// give 3 × 5 = 15.
        /// </summary>
        public int GetNumConditionalTextRows(AttributeManager attributeManager, IExercise exercise)
        {
            int returnValue = 1;
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                // A wrapped, negative running product is caught here, before the next factor is
                // applied.
                if (returnValue < 0)
                {
                    throw new Exception("The conditional relationship you tried to create is too large for this table.  \n\nIt would have produced over 2 billion rows.  Please select fewer attributes to continue.");
                }
                returnValue = returnValue * (attributeManager[_attributes[ii]].Count + (exercise.IsAltSpecOrPartialProfileAttribute(_attributes[ii]) ? 1 : 0));
            }

            return returnValue;
        }

        #region table updaters
        /// <summary>
        /// Shifts stored attribute indices at or after the inserted index. Attributes {1,3} with an
        /// insert at 3 become {1,4}.
        /// </summary>
        public void HandleInsertAttribute(int attributeIndex)
        {
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                if (_attributes[ii] >= attributeIndex)
                {
                    _attributes[ii]++;
                }
            }
        }

        /// <summary>
        /// Codes of levelIndex + 1 and above move up by one, so rows follow their level past the
        /// new one. Inserting at level 1 turns codes 2 and 3 into 3 and 4, while codes 0 and 1
        /// stay.
        /// </summary>
        public void HandleInsertLevel(int attributeIndex, int levelIndex)
        {
            var position = FindAttPosition(attributeIndex);
            if (position == -1)
            {
                return;
            }

            for (int ii = 0; ii < _numTextRows; ii++)
            {
                if (_tuples[ii][position] >= levelIndex + 1)
                {
                    _tuples[ii][position]++;
                }
            }
        }

        /// <summary>
        /// Swaps the indices attributeIndex and attributeIndex + 1 wherever they appear. Tuple
        /// positions are untouched because they follow table order, not attribute index.
        /// </summary>
        public void HandleMoveAttributeDown(int attributeIndex)
        {
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                if (_attributes[ii] == attributeIndex)
                {
                    _attributes[ii]++;
                }
                else if (_attributes[ii] == attributeIndex + 1)
                {
                    _attributes[ii]--;
                }
            }
        }

        /// <summary>
        /// Mirror of HandleMoveAttributeDown: it swaps attributeIndex with attributeIndex - 1.
        /// </summary>
        public void HandleMoveAttributeUp(int attributeIndex)
        {
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                if (_attributes[ii] == attributeIndex)
                {
                    _attributes[ii]--;
                }
                else if (_attributes[ii] == attributeIndex - 1)
                {
                    _attributes[ii]++;
                }
            }
        }

        /// <summary>
        /// Swaps codes levelIndex + 1 and levelIndex + 2. With levelIndex 0, codes 1 and 2
        /// exchange.
        /// </summary>
        public void HandleMoveLevelDown(int attributeIndex, int levelIndex)
        {
            var position = FindAttPosition(attributeIndex);
            if (position == -1)
            {
                return;
            }

            for (int ii = 0; ii < _numTextRows; ii++)
            {
                if (_tuples[ii][position] == levelIndex + 1)
                {
                    _tuples[ii][position]++;
                }
                else if (_tuples[ii][position] == levelIndex + 2)
                {
                    _tuples[ii][position]--;
                }
            }
        }

        /// <summary>
        /// Swaps codes levelIndex + 1 and levelIndex. With levelIndex 2, codes 3 and 2 exchange.
        /// </summary>
        public void HandleMoveLevelUp(int attributeIndex, int levelIndex)
        {
            var position = FindAttPosition(attributeIndex);
            if (position == -1)
            {
                return;
            }

            for (int ii = 0; ii < _numTextRows; ii++)
            {
                if (_tuples[ii][position] == levelIndex + 1)
                {
                    _tuples[ii][position]--;
                }
                else if (_tuples[ii][position] == levelIndex)
                {
                    _tuples[ii][position]++;
                }
            }
        }

        /// <summary>
        /// Closes the gap by lowering indices above the removed one; entries equal to
        /// attributeIndex are left as they are.
        /// </summary>
        public void HandleRemoveAtt(int attributeIndex)
        {
            for (int ii = 0; ii < AttributeCount; ii++)
            {
                if (_attributes[ii] > attributeIndex)
                {
                    _attributes[ii]--;
                }
            }
        }

        /// <summary>
        /// Rows on the removed level are deleted and higher codes drop by one.
        /// </summary>
        public void HandleRemoveLev(int attributeIndex, int levelIndex)
        {
            var position = FindAttPosition(attributeIndex);
            if (position == -1)
            {
                return;
            }

            // Runs backwards because RemoveTupleAndTextRow shifts later rows down, and a forward
            // loop would skip the row that moves into the freed slot.
            for (int ii = _numTextRows - 1; ii >= 0; ii--)
            {
                if (_tuples[ii][position] == levelIndex + 1)
                {
                    RemoveTupleAndTextRow(ii);
                }
                else if (_tuples[ii][position] > levelIndex + 1)
                {
                    _tuples[ii][position]--;
                }
            }
        }
        #endregion
        #endregion

        #region helpers
        /// <summary>
        /// Resets the table to the given attributes with no rows, discarding all existing texts and
        /// offsets.
        /// </summary>
        public void InitializeTable(IList<int> attributeIndices)
        {
            AttributeCount = attributeIndices.Count;
            _attributes = new int[AttributeCount];
            attributeIndices.CopyTo(_attributes, 0);

            _tuples = new IntegerTuple[1];
            _textRows = new string[1] { "" };
            _qstOffsets = new int[1];
            _numTextRows = 0;
        }

        public void InitializeTextIterator(IList<int> levelCounts)
        {
            _iteratorMaxLevels = new int[AttributeCount];
            _iteratorCurLevels = new int[AttributeCount];

            for (int ii = 0; ii < AttributeCount; ii++)
            {
                // levelCounts is indexed by attribute index, not table position. The last digit
                // starts at -1 so the first GetNextText produces the all-zero tuple.
                _iteratorMaxLevels[ii] = levelCounts[_attributes[ii]];
                if (ii < AttributeCount - 1)
                {
                    _iteratorCurLevels[ii] = 0;
                }
                else
                {
                    _iteratorCurLevels[ii] = -1;
                }
            }
        }

        /// <summary>
        /// Appends without looking for an existing row with the same tuple. Duplicates are
        /// possible, and lookups then find only the first. It always returns null.
        /// </summary>
        public object ProtectedAppend(IntegerTuple tuple, string value)
        {
            AddNewTupleAndTextRow(tuple, value);
            return null;
        }

        /// <summary>
        /// When the count goes from 0 to 1 the resize keeps length 1, so the placeholder slot
        /// becomes the row. Otherwise the new offset slot is filled with 0. The tuple is cloned so
        /// later changes by the caller do not alter the stored row.
        /// </summary>
        private void AddNewTupleAndTextRow(IntegerTuple tuple, string textRow)
        {
            _numTextRows++;
            Array.Resize(ref _tuples, _numTextRows);
            Array.Resize(ref _textRows, _numTextRows);
            Array.Resize(ref _qstOffsets, _numTextRows);
            _tuples[_numTextRows - 1] = tuple.Clone();
            _textRows[_numTextRows - 1] = textRow;
        }

        /// <summary>
        /// Linear search comparing the first AttributeCount codes. The probe tuple needs at least
        /// that many entries, and the first matching row wins.
        /// </summary>
        private int GetTuplesRowIndex(IntegerTuple tuple)
        {
            int returnValue = -1;

            for (int ii = 0; ii < _numTextRows; ii++)
            {
                bool bFlag = true;
                for (int k = 0; k < AttributeCount; k++)
                {
                    if (_tuples[ii][k] != tuple[k])
                    {
                        bFlag = false;
                        break;
                    }
                }

                if (bFlag)
                {
                    returnValue = ii;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Moves the tuples and texts of later rows down one slot, then trims the arrays to the new
        /// count. At zero rows it restores the one-slot placeholders.
        /// </summary>
        private void RemoveTupleAndTextRow(int rowIndex)
        {
            for (int ii = rowIndex; ii <= _numTextRows - 2; ii++)
            {
                _tuples[ii] = _tuples[ii + 1];
                _textRows[ii] = _textRows[ii + 1];
            }
            _numTextRows--;

            if (_numTextRows > 0)
            {
                Array.Resize(ref _tuples, _numTextRows);
                Array.Resize(ref _textRows, _numTextRows);
                Array.Resize(ref _qstOffsets, _numTextRows);
            }
            else
            {
                _tuples = new IntegerTuple[1];
                _textRows = new string[1] { "" };
                _qstOffsets = new int[1];
            }
        }
        #endregion
    }
}
