/*
 * Writes ACA respondent data to a text file in a fixed, space-separated layout, one block of lines
 * per respondent. The constructor numbers every attribute level from 1 across the attribute table
 * and precomputes the padding widths and the zero utility line. Write then emits a header, one
 * prior line per attribute, one line per pair task, three utility lines, the calibration concepts
 * and a closing line of zeros. Every level reference passes through Encode, so the file holds
 * sequential level codes rather than attribute/level pairs. Write must not be called after Close
 * or Dispose, because the stream field is cleared.
 */
using BRASATEC.Data.Aca.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BRASATEC.Files.Writers.Aca.LegacyAcd
{
    public class LegacyAcaDataFileWriter : IDisposable
    {
        private StreamWriter _writer;

        private readonly IAttributeTable _attributeTable;
        private readonly bool _respIdsAreNumeric;
        /// <summary>
        /// Maps zero-based (attribute, level) to a 1-based running code; for attributes with 3 and
        /// 2 levels, (0,2) maps to 3 and (1,0) maps to 4.
        /// </summary>
        private readonly Dictionary<ValueTuple<int, int>, int> _attributeIndices;
        private readonly int _totalLevels;
        private readonly int _priorWidth;
        private readonly string _utilities;

        /// <summary>
        /// Starts at 0 and supplies the respondent number only when IDs are not numeric.
        /// </summary>
        private int _respondentsWritten;

        #region Construction

        public LegacyAcaDataFileWriter(string fileName, IAttributeTable attributeTable, bool respIdsAreNumeric)
        {
            // Passing false for append overwrites any existing file.
            _writer = new StreamWriter(fileName, false, Encoding.UTF8);
            _attributeTable = attributeTable;
            _respIdsAreNumeric = respIdsAreNumeric;

            _attributeIndices = new Dictionary<ValueTuple<int, int>, int>();
            int count = 1;
            for (int i = 0; i < _attributeTable.Count; i++)
            {
                for (int j = 0; j < _attributeTable[i].Count; j++)
                {
                    _attributeIndices.Add(new ValueTuple<int, int>(i, j), count);
                    count++;
                }
            }
            _totalLevels = _attributeIndices.Count;

            _priorWidth = 15;
            for(int i = 0; i < _attributeTable.Count; i++)
            {
                while (_attributeTable[i].Count > _priorWidth)
                {
                    _priorWidth += 15;
                }
            }

            // One "0" per level in total, separated by spaces, so 5 levels give "0 0 0 0 0"; with
            // no levels at all it still holds a single "0".
            _utilities = "0";
            for (int i = 1; i < _totalLevels; i++)
                _utilities += " 0";
        }

        #endregion

        #region Write-only methods

        public void Write (AcaRespondent resp)
        {
            int i;

            // Write out the respondent header:
            //   Numeric ID (or a running counter)
            //   Number of pair-comparison tasks
            //   Number of attribute-level priors
            //   Total number of levels
            if(_respIdsAreNumeric)
            {
                // Throws if the ID cannot be converted to an int.
                _writer.Write(Convert.ToInt32(resp.ID));
            }
            else
            {
                _writer.Write(_respondentsWritten++);
            }

            _writer.Write(string.Format(" {0}", resp.PairTasks.Length));
            _writer.Write(string.Format(" {0}", resp.PriorInfo.Length));
            _writer.WriteLine(string.Format(" {0}", _totalLevels));

            // Write out the information on the priors, padding the level ratings
            // to the fixed prior width.
            for(i = 0; i < _attributeTable.Count; i++)
            {
                // Priors are read by attribute position, so PriorInfo needs at least one entry per
                // attribute, even though the header reports its own length.
                AcaAttributePriorInfo pair = resp.PriorInfo[i];

                _writer.Write(Encode(i, pair.MostImportantLevel));
                _writer.Write(string.Format(" {0}", Encode(i, pair.LeastImportantLevel)));
                _writer.Write(" " + pair.Importance.ToString(CultureInfo.InvariantCulture));

                int j;
                for(j = 0; j < _attributeTable[i].Count; j++)
                {
                    _writer.Write(" " + pair.LevelRatings[j].ToString(CultureInfo.InvariantCulture));
                }

                // Pads with zeros up to the shared width; an attribute with 4 levels and width 15
                // gets 11 zeros.
                for(; j < _priorWidth; j++)
                {
                    _writer.Write(" 0");
                }

                _writer.WriteLine();
            }

            // Write out the pair-comparison tasks, padded with zeros to a width that is a multiple of 10.
            int tasksWidth = GetPairWidth(resp.PairTasks);
            for(i = 0; i < resp.PairTasks.Length; i++)
            {
                AcaPairTask task = resp.PairTasks[i];

                int count = 0;
                foreach(AcaAttributeLevelPair item in task.LeftConcept)
                {
                    // A leading minus marks left-concept levels; right-concept levels are written
                    // unsigned.
                    _writer.Write(string.Format("-{0} ", Encode(item)));
                    count++;
                }

                foreach(AcaAttributeLevelPair item in task.RightConcept)
                {
                    _writer.Write(string.Format("{0} ", Encode(item)));
                    count++;
                }

                // With 3 levels per side and width 10, four "0 " entries follow, and then the
                // response ends the line.
                for(; count < tasksWidth; count++)
                {
                    _writer.Write("0 ");
                }

                _writer.WriteLine(task.Response.ToString(CultureInfo.InvariantCulture));
            }

            // Write out THREE utility lines.  These are always 0.
            _writer.WriteLine(_utilities);
            _writer.WriteLine(_utilities);
            _writer.WriteLine(_utilities);
            

            // Write out the calibration concepts.
            if (resp.CalibrationTasks.Length > 0)
            {
                // Gives the task count and the concept size of the first task only, which assumes
                // every calibration concept has the same length.
                _writer.WriteLine(string.Format("{0} {1}", resp.CalibrationTasks.Length, resp.CalibrationTasks[0].Concept.Length));
                foreach (AcaCalibrationTask task in resp.CalibrationTasks)
                {
                    foreach (AcaAttributeLevelPair item in task.Concept)
                    {
                        _writer.Write(string.Format("{0} ", Encode(item)));
                    }

                    // The legacy concepts are followed by "0 0" and then the response.
                    _writer.WriteLine("0 0 " + task.Response.ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                // Without calibration tasks, a "0 0" line stands in for the count and size header.
                _writer.WriteLine("0 0");
            }

            // Write out the closing line of zeros.
            _writer.WriteLine("0 0 0 0");
        }

        #endregion

        #region Properties and Methods

        public void Close()
        {
            Dispose();
        }

        public int Encode(int att, int lev)
        {
            // Throws KeyNotFoundException for an attribute or level outside the table.
            return _attributeIndices[new ValueTuple<int, int>(att, lev)];
        }

        public int Encode(AcaAttributeLevelPair pair)
        {
            return _attributeIndices[new ValueTuple<int, int>(pair.Attribute, pair.Level)];
        }

        private int GetPairWidth(AcaPairTask[] pairTasks)
        {
            // Returns the smallest multiple of 10 that covers the largest left-plus-right concept;
            // with no tasks it stays at 10.
            int width = 10;
            foreach (AcaPairTask task in pairTasks)
            {
                while (task.LeftConcept.Length + task.RightConcept.Length > width)
                {
                    width += 10;
                }
            }

            return width;
        }

        public void Dispose()
        {
            // Disposing the StreamWriter flushes and closes the file, and clearing the field makes
            // a repeated Dispose or Close do nothing.
            _writer?.Dispose();
            _writer = null;
        }

        #endregion
    }
}
