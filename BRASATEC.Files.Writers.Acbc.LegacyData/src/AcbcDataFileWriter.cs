/*
 * Writes a plain-text ACBC logit data file in two sections: a "[ProjData]" block describing
 * attributes, levels, coding, ordering, omissions and pricing, then a "[RespData]" block with one
 * record per respondent. The constructor opens the file and writes the whole project block at
 * once, so the attribute model, omission list and price index must be complete before
 * construction. Each AddRespondent call then appends one respondent record: WriteRespondent writes
 * the header line and level-inclusion flags, then calls WriteTask for each task. Close or Dispose
 * releases the writer, after which AddRespondent returns false with the exception message because
 * the writer is null.
 */
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BRASATEC.Files.Writers.Acbc.LegacyData
{

    /// <summary>Writes an ACBC data file.</summary>
    /// <remarks>
    /// The dataset must be prepared in the conventional manner along with ensuring that all numbers within the data
    /// set are of the culture CultureInfo.InvariantCulture.  This class is responsible for putting the data into the 
    /// correct format per the ACBC logit engine file format specification. Summed price handling must also be done by 
    /// the caller before populating the export class.
    /// </remarks>
    public class AcbcDataFileWriter : IDisposable
    {
    #region Constructors and Destructor
        /// <summary>Creates a new data file and begins writing project data immediately.</summary>
        public AcbcDataFileWriter(string fileName,
            IAttributeModel attributeModel,
            IEnumerable<AcbcOmittedLevelOption> omissions,
            int summedPriceAttribute)
        {
            _attributeModel = attributeModel;
            // The options are copied to a list and read by attribute position in WriteProjectData,
            // so the list needs at least as many entries as the model has attributes, or the
            // constructor throws.
            _omissions = omissions.ToList();
            _summedPriceAttribute = summedPriceAttribute;
            // This StreamWriter constructor creates the file or overwrites an existing one.
            // Because WriteProjectData runs before the constructor returns, any failure while
            // writing project data surfaces as a constructor exception.
            _writer = new StreamWriter(fileName);
            WriteProjectData();
        }

        /// <summary>Finalizer.</summary>
        ~AcbcDataFileWriter()
        {
            // The stream may already have been finalized, so a failed flush is ignored here.
            try
            {
                // Close nulls the writer after closing it, so running it here after an explicit
                // Close or Dispose does nothing.
                Close();
            }
            catch (Exception)
            {
            }
        }
    #endregion
    #region Public methods
        /// <summary>Adds a respondent.</summary>
        /// <remarks>
        /// This method calls <see cref="WriteRespondent"/> which can happen multiple times.
        /// </remarks>
        /// <param name="respondent">The respondent data.</param>
        /// <param name="results">If An error occurred, a description of the error is written here.</param>
        /// <returns><see langword="true" /> if successful, <see langword="false" /> if there was a problem.</returns>
        public bool AddRespondent(AcbcRespondent respondent, out string results)
        {
            // On success the message stays null; it is only set on the false paths below.
            results = null;
            try
            {
                // The respondent section header is written once, on the first call, so it
                // appears before the first written record.
                if (!_respondentHeaderWritten)
                {
                    // The blank line separates the respondent section from the project data
                    // written by the constructor.
                    _writer.WriteLine();
                    _writer.WriteLine("[RespData]");
                    _respondentIDs.Clear();
                    _respondentHeaderWritten = true;
                }
                // A respondent without tasks is rejected after the section header is written, so
                // the header still appears even if every respondent is skipped.
                if (respondent.Tasks == null || respondent.Tasks.Length == 0)
                {
                    results = String.Format("**Respondent '{0}' was skipped because there were no tasks.", respondent.ID);
                    return false;
                }
                _respondentIDs.Add(respondent.ID);
                WriteRespondent(respondent);
                _respondentsWritten++;
            }
            catch (IndexOutOfRangeException)
            {
                // WriteRespondent throws this on purpose when the inclusion flags are shorter than
                // the total level count; an array index past its end while writing tasks lands
                // here too.
                results = "A level was encountered in the respondent which does not exist. " +
                          "The attributes may have been changed after data was collected.";
                return false;
            }
            catch (Exception ex)
            {
                // Other failures end up here, including the NullReferenceException raised when
                // writing after Close has nulled the writer.
                results = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>Closes the file if open.</summary>
        public void Close()
        {
            if (_writer != null)
            {
                // Closing flushes text still buffered in the StreamWriter; records added without a
                // later Close or Dispose may not reach the file until the finalizer runs.
                _writer.Close();
                _writer = null;
            }
        }

        public void Dispose()
        {
            Close();
            // The writer is already closed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
    #endregion
    #region Private Methods
        private void WriteComment(string comment)
        {
            // Lines starting with "# " are the format's comment lines; every value block below is
            // preceded by one.
            _writer.WriteLine("# " + comment);
        }

        private void WriteProjectData()
        {
            _writer.WriteLine("[ProjData]");

            WriteComment("Number of attributes");
            // The project block is purely positional: the attribute count, then one level count
            // per attribute, each on its own line.
            _writer.WriteLine(_attributeModel.Count);
            WriteComment("Number of levels for each attribute");
            for (int i = 0; i < _attributeModel.Count; ++i)
            {
                _writer.WriteLine(_attributeModel[i].Count);
            }

            WriteComment("Coding method for each attribute " +
                         "(0=Excluded, 1=PartWorth, 2=Linear, 3=UserSpecified, 4=LogLinear, 5=Piecewise)");
            for (int i = 0; i < _attributeModel.Count; ++i)
            {
                int codingMethod = 0;
                // Enum values are mapped explicitly to the numeric codes named in the comment; a
                // value not listed leaves the code at 0.
                switch (_attributeModel.AttributeCodingMethods[i])
                {
                    case AttributeCodingMethod.Excluded:         codingMethod = 0;    break;
                    case AttributeCodingMethod.PartWorth:        codingMethod = 1;    break;
                    case AttributeCodingMethod.Linear:           codingMethod = 2;    break;
                    case AttributeCodingMethod.UserSpecified:    codingMethod = 3;    break;
                    case AttributeCodingMethod.LogLinear:        codingMethod = 4;    break;
                    case AttributeCodingMethod.Piecewise:        codingMethod = 5;    break;
                }
                _writer.WriteLine(codingMethod);
            }

            WriteComment("Rank order for each attribute (0=None, 1=BestToWorst, 2=WorstToBest)");
            for (int i = 0; i < _attributeModel.Count; ++i)
            {
                int rankOrder = 0;
                switch (_attributeModel[i].RankOrder)
                {
                    case AttributeRankOrder.None:            rankOrder = 0;   break;
                    case AttributeRankOrder.BestToWorst:     rankOrder = 1;   break;
                    case AttributeRankOrder.WorstToBest:     rankOrder = 2;   break;
                }
                _writer.WriteLine(rankOrder);
            }

            WriteComment("Omitted level option for each attribute (0=NoLevelsOmitted, 1=LevelsOmitted, 2=WorstLevelsOmitted, 3=NotAvailableOmitted)");
            for (int i = 0; i < _attributeModel.Count; ++i)
            {
                int omitOption = 0;
                // Each omission option is read by attribute position, so the list order must match
                // the attribute model's order.
                switch (_omissions[i])
                {
                    case AcbcOmittedLevelOption.NoLevelsOmitted:     omitOption = 0;    break;
                    case AcbcOmittedLevelOption.LevelsOmitted:       omitOption = 1;    break;
                    case AcbcOmittedLevelOption.WorstLevelsOmitted:  omitOption = 2;    break;
                    case AcbcOmittedLevelOption.NotAvailableOmitted: omitOption = 3;    break;
                }
                _writer.WriteLine(omitOption);
            }

            WriteComment("Level values (attribute level value)");
            for (int attr = 0; attr < _attributeModel.Count; ++attr)
            {
                for (int level = 0; level < _attributeModel[attr].Count; ++level)
                {
                    // Attribute and level numbers are written 1-based; for example, the third
                    // level of the first attribute with value 2.5 becomes "1 3 2.5". G17 with the
                    // invariant culture writes enough digits to round-trip a double and always
                    // uses "." as the decimal separator.
                    _writer.Write((attr + 1).ToString());
                    _writer.Write(" ");
                    _writer.Write((level + 1).ToString());
                    _writer.Write(" ");
                    _writer.WriteLine(_attributeModel[attr][level].Value.ToString("G17", CultureInfo.InvariantCulture));
                }
            }

            WriteComment("Has price attribute (0=no, 1=yes)");
            // A negative index means there is no summed price attribute, and the index line is
            // omitted. For example, an index of 2 writes "1" and then "3".
            if (_summedPriceAttribute >= 0)
            {
                _writer.WriteLine("1");
                WriteComment("Price attribute index (1-based)");
                _writer.WriteLine(_summedPriceAttribute + 1);
            }
            else
            {
                _writer.WriteLine("0");
            }

            WriteComment("Price increments (attribute level priceIncrement)");
            for (int attr = 0; attr < _attributeModel.Count; ++attr)
            {
                for (int level = 0; level < _attributeModel[attr].Count; ++level)
                {
                    _writer.Write((attr + 1).ToString());
                    _writer.Write(" ");
                    _writer.Write((level + 1).ToString());
                    _writer.Write(" ");
                    // The increment written is zero for every attribute level; only the level
                    // numbering follows the level-value block.
                    var priceIncrement = 0.0;
                    _writer.WriteLine(priceIncrement.ToString("G17", CultureInfo.InvariantCulture));
                }
            }
        }
        
        private void WriteRespondent(AcbcRespondent respondent)
        {
            // The total is the sum of the level counts; for example, attributes with 3, 4 and 2
            // levels give 9. It sizes both the record header and the inclusion flags.
            int numTotalLevels = 0;
            for (int i = 0; i < _attributeModel.Count; ++i)
            {
                numTotalLevels += _attributeModel[i].Count;
            }
            // A null or empty flag array means every level is included. A longer array is
            // accepted, but only its first total-level entries are read. A shorter one would
            // overrun below, so it is rejected with the exception AddRespondent reports as an
            // unknown level.
            if (respondent.IncludedLevels != null && respondent.IncludedLevels.Length > 0 &&
                respondent.IncludedLevels.Length < numTotalLevels)
            {
                throw new IndexOutOfRangeException();
            }
            WriteComment(String.Format("Respondent: {0}, TotalLevels: {1}, NumTasks: {2}, NumAttributes: {3}",
                                       respondent.ID, numTotalLevels, respondent.Tasks.Length, _attributeModel.Count));
            
            // ID and number of elements
            _writer.Write(respondent.ID);
            _writer.Write(" ");
            _writer.Write(numTotalLevels.ToString());
            _writer.Write(" ");
            _writer.Write((respondent.Tasks).Length.ToString());
            _writer.Write(" ");
            _writer.WriteLine(_attributeModel.Count.ToString());
        
            WriteComment("Included levels (1=included, 0=excluded)");
            // Write out level included array.  This is the flat enumeration of each of attribute levels 
            // indicating whether they were excluded for a given respondent.
            int attr = 0;
            int levelIndex = 0;
            // Every level is written as "1". Each flag is followed by a space except the last
            // overall, and each new attribute adds one more, so attribute groups are separated by
            // two spaces; for example, levels 2 and 2 give "1 1  1 1".
            if (respondent.IncludedLevels == null || respondent.IncludedLevels.Length == 0)
            {
                for (attr = 0; attr < _attributeModel.Count; ++attr)
                {
                    if (attr > 0)
                    {
                        _writer.Write(" ");
                    }
                    for (int j = 0; j < _attributeModel[attr].Count; ++j)
                    {
                        _writer.Write("1");
                        if (levelIndex < numTotalLevels - 1)
                        {
                            _writer.Write(" ");
                        }
                        ++levelIndex;
                    }
                }
            }
            else
            {
                for (attr = 0; attr < _attributeModel.Count; ++attr)
                {
                    if (attr > 0)
                    {
                        _writer.Write(" ");
                    }
                    for (int j = 0; j < _attributeModel[attr].Count; ++j)
                    {
                        // The flags are consumed in the same attribute-then-level order as the
                        // project block, using a running index shared across attributes.
                        _writer.Write((respondent.IncludedLevels[levelIndex] ? "1" : "0"));
                        if (levelIndex < respondent.IncludedLevels.Length - 1)
                        {
                            _writer.Write(" ");
                        }
                        ++levelIndex;
                    }
                }
            }
            // This ends the flags line; the task records follow on their own lines.
            _writer.WriteLine();
            
            // Tasks are written in array order, and each one writes its own type line, concept
            // lines and, where applicable, its response line.
            foreach (var task in respondent.Tasks)
            {
                WriteTask(task);
            }
        }
        
        private void WriteTask(AcbcTask task)
        {
            // A task has a variable number of concepts.  The first number in the concept record declares
            // the type of the task (bring your own vs screening vs choice) and the second number is the number of concepts.
            int taskType = 0;
            string taskTypeName = "";
            // BYO maps to 1, Screener to 2 and Standard to 3; any other type writes 0 with an
            // empty name.
            switch (task.Type)
            {
                case AcbcTaskType.BYO:     taskType = 1;   taskTypeName = "BYO";          break;
                case AcbcTaskType.Screener:        taskType = 2;   taskTypeName = "Screener";     break;
                case AcbcTaskType.Standard:         taskType = 3;   taskTypeName = "Standard";     break;
            }
            WriteComment(String.Format("Task Type: {0} ({1}), NumConcepts: {2}", taskTypeName, taskType, task.Concepts.Length));
            _writer.Write(taskType.ToString());
            // A BYO type line carries only the type code, while screener and standard lines also
            // give the concept count that tells the reader how many concept lines follow.
            if (task.Type == AcbcTaskType.Screener || task.Type == AcbcTaskType.Standard)
            {
                _writer.Write(" ");
                _writer.Write(task.Concepts.Length.ToString());
            }
            _writer.WriteLine();
            // Each concept goes on its own line as its numeric values separated by single spaces.
            for (int i = 0; i < task.Concepts.Length; ++i)
            {
                for (int j = 0; j < (task.Concepts[i]).Length; ++j)
                {
                    _writer.Write(task.Concepts[i][j].ToString("G17", CultureInfo.InvariantCulture));
                    if (j < task.Concepts[i].Length - 1)
                    {
                        _writer.Write(" ");
                    }
                }
                _writer.WriteLine();
            }

            // A screener writes every response value on one line. BYO tasks get no response line
            // at all.
            if (task.Type == AcbcTaskType.Screener)
            {
                WriteComment("Screening task responses per-concept (1=selected, 0=not selected)");
                for (int i = 0; i < task.Responses.Length; ++i)
                {
                    _writer.Write(task.Responses[i].ToString("G17", CultureInfo.InvariantCulture));
                    if (i < task.Responses.Length - 1)
                    {
                        _writer.Write(" ");
                    }
                }
                _writer.WriteLine();
            }
            else if (task.Type == AcbcTaskType.Standard)
            {
                WriteComment("Standard task response (chosen concept index, 1-based, or 0 if no concept chosen)");
                // The first response greater than 0.5 selects its 1-based concept number; for
                // example, responses {0, 0, 1} give 3. If several exceed 0.5, the earliest one
                // wins.
                int choice = -1;
                for (int i = 0; i < task.Responses.Length; ++i)
                {
                    if (task.Responses[i] > 0.5)
                    {
                        choice = i + 1;
                        break;
                    }
                }
                _writer.WriteLine(choice.ToString());
            }
        }
    #endregion
    #region Member Fields
        /// <summary>
        /// IDs of the respondents accepted since the section header was written; the list is
        /// cleared when that header is written.
        /// </summary>
        private readonly List<string> _respondentIDs = new List<string>();
        private readonly IAttributeModel _attributeModel;
        private readonly List<AcbcOmittedLevelOption> _omissions;
        /// <summary>
        /// Null after Close, which is how Close tells that it has already run.
        /// </summary>
        private StreamWriter _writer;
        /// <summary>
        /// Counts only respondents whose record was written without an exception.
        /// </summary>
        private int _respondentsWritten;
        /// <summary>
        /// Set by the first AddRespondent call so that "[RespData]" is written exactly once.
        /// </summary>
        private bool _respondentHeaderWritten;
        /// <summary>
        /// This is a zero-based attribute index; a negative value means the file declares no price
        /// attribute.
        /// </summary>
        private readonly int _summedPriceAttribute = -1;
    #endregion
    }
}
