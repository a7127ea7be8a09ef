/*
 * Reads a numeric CSV of conjoint design rows, each holding version, task and concept numbers and
 * then attribute values, and groups them into task lists. The constructor takes the column labels
 * and reads the leading run of version-0 rows as a fixed design, reading one row past it into
 * _lastLine. Each ReadNextVersion call starts from that buffered row, gathers the consecutive rows
 * sharing its version, and buffers the next version's first row the same way. AttributeCount is
 * set by the first design read and checked against every later version, so calls must run in file
 * order until ReadNextVersion returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Files.Readers.Cbc.Design
{
    public class CbcDesignFile : IDisposable
    {
        private readonly string _fileName;
        private readonly NumericCsvFileReader _reader;
        private readonly List<string> _attributeLabels = new List<string>();
        private readonly List<ConjointTask> _fixedDesign = new List<ConjointTask>();
        private readonly bool _addFixedTasksToVersion;
        /// <summary>
        /// Row read one past the current group: the first row of the next version, or null or empty
        /// at end of file, and the next ReadNextVersion starts from it.
        /// </summary>
        private string[] _lastLine;

        public int AttributeCount { get; private set; }

        public IList<string> AttributeLabels
        {
            get { return _attributeLabels; }
        }

        public int FixedTaskCount
        {
            get { return _fixedDesign.Count; }
        }

        public IList<ConjointTask> FixedDesign
        {
            get { return _fixedDesign; }
        }

        public CbcDesignFile(string fileName, CultureInfo locale, bool addFixedTasksToVersion = true)
        {
            // -1 means not yet known; ReadNextVersion takes it from the first version if no fixed
            // design set it.
            AttributeCount = -1;
            _fileName = fileName;
            _reader = new NumericCsvFileReader(fileName, locale);
            _addFixedTasksToVersion = addFixedTasksToVersion;
            string[] astrLabels = _reader.ColumnLabels;
            if (astrLabels != null)
            {
                _attributeLabels.Clear();
                _attributeLabels.AddRange(astrLabels);
                // Drops the version, task and concept column labels so the rest line up with the
                // attribute values; fewer than three labels makes RemoveRange throw.
                _attributeLabels.RemoveRange(0, 3);
            }
            // Read the fixed design.
            try
            {
                var fixedLines = new List<DesignFileLine>();
                if (_lastLine != null && _lastLine.Length > 0)
                {
                    fixedLines.Add(DesignFileLine.Create(_lastLine));
                }
                while (true)
                {
                    _lastLine = _reader.ReadRecord();
                    if (_lastLine == null || _lastLine.Length == 0) break;
                    var line = DesignFileLine.Create(_lastLine);
                    // Only the leading run of version-0 rows is fixed; the first other row stays
                    // in _lastLine.
                    if (line.Version != 0) break;
                    fixedLines.Add(line);
                }
                if (fixedLines.Count > 0)
                {
                    _fixedDesign = ConvertToTaskList(fixedLines);
                    AttributeCount = _fixedDesign[0].AttributeCount;
                }
            }
            catch (Exception e)
            {
                // Adds the file name and the reader's current line to any read or parse error,
                // keeping only the inner message.
                throw new Exception(string.Format("Error in '{0}' on line {1}: {2}", _fileName, _reader.Line, e.Message));
            }
        }

        ~CbcDesignFile()
        {
            Close();
        }

        public bool ReadNextVersion(out ConjointDesignVersion ver)
        {
            ver = null;
            if (_reader == null)
            {
                throw new Exception("The file has not been opened.");
            }
            try
            {
                var versionLines = new List<DesignFileLine>();
                if (_lastLine != null && _lastLine.Length > 0)
                {
                    versionLines.Add(DesignFileLine.Create(_lastLine));
                }
                while (true)
                {
                    _lastLine = _reader.ReadRecord();
                    if (_lastLine == null || _lastLine.Length <= 0) break;
                    var line = DesignFileLine.Create(_lastLine);
                    if (versionLines.Count >= 1)
                    {
                        // A row from another version ends the group and stays buffered; versions
                        // 1,1,1,2 give three rows now, and the next call starts with the version 2
                        // row.
                        if (versionLines[0].Version != line.Version) break;
                    }
                    versionLines.Add(line);
                }
                if (versionLines.Count > 0)
                {
                    ver = new ConjointDesignVersion
                    {
                        Version = versionLines[0].Version
                    };
                    if (_addFixedTasksToVersion)
                    {
                        // Fixed tasks come first, so a version holds the fixed design followed by
                        // its own tasks.
                        ver.AddRange(_fixedDesign);
                    }
                    ver.AddRange(ConvertToTaskList(versionLines));
                    if (AttributeCount == -1)
                    {
                        // The last task always comes from this version's own rows, as they are
                        // added after the fixed ones.
                        AttributeCount = ver[ver.Count - 1].AttributeCount;
                    }
                    else if (AttributeCount != ver[ver.Count - 1].AttributeCount)
                    {
                        throw new Exception("Two design versions have different numbers of attributes.");
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Error in '{0}' on line {1}:\n{2}", _fileName, _reader.Line, e.Message));
            }
            return ver != null;
        }

        public void Close()
        {
            _reader?.Close();
        }

        public void Dispose()
        {
            Close();
        }

        private static List<ConjointTask> ConvertToTaskList(IList<DesignFileLine> design)
        {
            var tasks = new List<ConjointTask>();
            var conceptList = new List<double[]>();
            // Needs a non-empty list, which both callers ensure. Consecutive rows with the same
            // task number form one task; task numbers 1,1,2 give tasks of two and one concepts,
            // and a number recurring later starts a new task.
            int currTask = design[0].Task;
            for (int i = 0; i < design.Count; i++)
            {
                if (design[i].Task != currTask)
                {
                    var task = new ConjointTask
                    {
                        Concepts = conceptList.ToArray()
                    };
                    tasks.Add(task);
                    conceptList.Clear();
                    currTask = design[i].Task;
                }
                conceptList.Add(design[i].Attributes);
            }
            // Closes the final group, which the loop never flushes.
            if (conceptList.Count > 0)
            {
                var task = new ConjointTask
                {
                    Concepts = conceptList.ToArray()
                };
                tasks.Add(task);
            }
            return tasks;
        }
    }
}
