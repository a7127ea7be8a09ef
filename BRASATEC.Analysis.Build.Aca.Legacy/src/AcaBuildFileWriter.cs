/*
 * Writes a binary build file in one forward pass, going back to fill in offsets and sizes. The
 * constructor writes a 24-byte header, the project section and an optional engine section. The
 * header is an 8-byte "ACABUILD" tag, a version int, and three int slots for the offsets of the
 * project, respondent and engine sections. AddRespondent then appends respondents and opens the
 * respondent section on its first call. EndBuild fills in that section's offset, size and count
 * and closes the file. Calls must come in that order: constructor, AddRespondent any number of
 * times, then EndBuild once.
 */
using System;
using System.IO;
using System.Text;
using BRASATEC.Analysis.Build.Aca.Legacy;
using BRASATEC.Data.Aca.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.Build.Aca.Legacy
{
    public class AcaBuildFileWriter : IDisposable
    {
        private readonly BinaryWriter _writer;
        private readonly IAttributeModel _attributeModel;
        private readonly VariableCodingMethod _variableCoding;
        private readonly bool _requirePairs;
        private readonly double _scaleMinimum;
        private readonly double _scaleMaximum;
        private readonly double _unacceptableExtrapolation;
        /// <summary>
        /// Start of the RESPDATA section and the flag that its header has been written: zero until
        /// the first AddRespondent call. A real offset can't be zero because the file header comes
        /// first.
        /// </summary>
        private uint _respondentDataOffset;
        private int _respondentsWritten;
        /// <summary>
        /// Sum of PairTasks lengths over serialized respondents only; a rejected respondent adds
        /// nothing.
        /// </summary>
        private int _tasksWritten;

        public AcaBuildFileWriter(string fileName, IAttributeTable attributeTable, VariableCodingMethod variableCoding, bool requirePairs, double pairsScaleMinimum, double pairsScaleMaximum, double unacceptableExtrapolation, byte[] engineSettings)
        {

            // The 134217728-byte (128 MiB) buffer and the RandomAccess hint fit the repeated seeks
            // back to earlier offset and size slots.
            _writer = new BinaryWriter(File.Create(fileName, 134217728, FileOptions.RandomAccess));
            _attributeModel = new AttributeModel(attributeTable);
            _variableCoding = variableCoding;
            _requirePairs = requirePairs;
            _scaleMinimum = pairsScaleMinimum;
            _scaleMaximum = pairsScaleMaximum;
            _unacceptableExtrapolation = unacceptableExtrapolation;

            // Order matters: the header slots must exist before the section writers go back to
            // fill them, and each section is appended at the stream's end, so respondents always
            // follow any engine section. An interaction or an unsupported coding method makes
            // WriteProjectData throw out of the constructor.
            WriteFileHeader();
            WriteProjectData();
            WriteEngineSettings(engineSettings);
        }

        ~AcaBuildFileWriter()
        {
            Close();
        }

        /// <summary>
        /// Adds the respondent.
        /// </summary>
        /// <param name="respondent">The respondent.</param>
        /// <param name="respondentWeight">The respondent weight.</param>
        public OperationResult AddRespondent(AcaRespondent respondent, double respondentWeight = 1)
        {
            try
            {
                // The respondent section header is written lazily by the first call, so a build
                // with no call leaves its offset at zero.
                if (_respondentDataOffset == 0)
                {
                    // Convert.ToUInt32 throws OverflowException once the stream passes
                    // uint.MaxValue bytes; the catch below turns that into a Failure result.
                    _respondentDataOffset = Convert.ToUInt32(_writer.BaseStream.Position);
                    WriteSectionHeader("RESPDATA");
                    // Placeholders at offset+8 (section size) and offset+12 (respondent count),
                    // both filled in by EndBuild.
                    _writer.Write(0);
                    _writer.Write(0);
                }

                // The ID written to the file is the 1-based write sequence number, not
                // respondent.ID; a rejected respondent does not use up a number.
                AcaBuildRespondent buildResp = respondent.ToBuildResp(_respondentsWritten + 1, _attributeModel, _variableCoding, _scaleMinimum, _scaleMaximum, _unacceptableExtrapolation);
                buildResp.Weight = respondentWeight;

                // The check runs before Serialize, so a respondent without pair tasks writes no
                // bytes and leaves both counters unchanged. The section header written on the
                // first call stays in the file even if that call fails here.
                if (_requirePairs && buildResp.PairTasks.Length == 0)
                {
                    throw new Exception($"Respondent '{respondent.ID}' was skipped because there were no eligible tasks for estimation.");
                }

                buildResp.Serialize(_writer);

                _respondentsWritten++;
                _tasksWritten += buildResp.PairTasks.Length;
            }
            catch (Exception ex)
            {
                return new OperationResult(OperationResultStatus.Failure, ex.Message);
            }

            return new OperationResult();
        }

        public OperationResult EndBuild(out int totalRespondents, out int totalTasks)
        {
            // Set before the try block so the caller gets the counts even when the result is a
            // Failure.
            totalRespondents = _respondentsWritten;
            totalTasks = _tasksWritten;

            try
            {
                // The size leaves out the 8-byte tag and the size field but includes the count
                // field. Example: offset 1000 and end position 1500 give 488.
                uint respondentDataSize = Convert.ToUInt32(_writer.BaseStream.Position) - _respondentDataOffset - 12;
                _writer.Seek(16, SeekOrigin.Begin);
                _writer.Write(_respondentDataOffset);
                _writer.Seek(Convert.ToInt32(_respondentDataOffset + 8), SeekOrigin.Begin);
                _writer.Write(respondentDataSize);
                _writer.Write(_respondentsWritten);

                // The file is closed before the count checks, so these failures are reported only
                // after the file has been written and released.
                Close();

                if (_respondentsWritten == 0)
                {
                    throw new Exception("No respondents have been written to the file");
                }

                if (_tasksWritten == 0)
                {
                    throw new Exception("No tasks have been written to the file");
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(OperationResultStatus.Failure, ex.Message);
            }

            return new OperationResult();
        }

        public void Close()
        {
            _writer?.Close();
            _writer?.Dispose();
        }

        public void Dispose()
        {
            Close();
        }

        private void Write(string str)
        {
            // Strings take a 4-byte byte-count prefix, not BinaryWriter's 7-bit encoded length:
            // "Price" becomes 5 followed by 5 UTF-8 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            _writer.Write(bytes.Length);
            _writer.Write(bytes);
        }

        private void WriteSectionHeader(string str)
        {
            // Tags are written raw with no length prefix. Every tag used is 8 ASCII characters,
            // which the 12-byte section-header arithmetic depends on.
            byte[] bytes = Encoding.ASCII.GetBytes(str);
            _writer.Write(bytes);
        }

        private void WriteFileHeader()
        {
            WriteSectionHeader("ACABUILD");
            // Version at offset 8; the zeros that follow are the offset slots at 12, 16 and 20.
            _writer.Write(0x30000);
            _writer.Write(0);       // proj data
            _writer.Write(0);       // resp data
            _writer.Write(0);       // engine data
        }

        private void WriteProjectData()
        {
            // The project section directly follows the 24-byte header, so this is 24.
            uint projectPosition = Convert.ToUInt32(_writer.BaseStream.Position);
            WriteSectionHeader("PROJDATA");
            _writer.Write(0);
            _writer.Write(Convert.ToInt16(_attributeModel.Count));

            for (int i = 0; i < _attributeModel.Count; i++)
            {
                Write(_attributeModel[i].Label);

                // Rank order None, BestToWorst and WorstToBest are stored as the shorts 2, 0 and
                // 1; the coding methods below map in listed order to 0 through 5.
                switch (_attributeModel[i].RankOrder)
                {
                    case AttributeRankOrder.None:
                        _writer.Write((short)2);
                        break;
                    case AttributeRankOrder.BestToWorst:
                        _writer.Write((short)0);
                        break;
                    case AttributeRankOrder.WorstToBest:
                        _writer.Write((short)1);
                        break;
                }

                switch (_attributeModel.AttributeCodingMethods[i])
                {
                    case AttributeCodingMethod.PartWorth:
                        _writer.Write((short)0);
                        break;
                    case AttributeCodingMethod.Linear:
                        _writer.Write((short)1);
                        break;
                    case AttributeCodingMethod.UserSpecified:
                        _writer.Write((short)2);
                        break;
                    case AttributeCodingMethod.LogLinear:
                        _writer.Write((short)3);
                        break;
                    case AttributeCodingMethod.Piecewise:
                        _writer.Write((short)4);
                        break;
                    case AttributeCodingMethod.Excluded:
                        _writer.Write((short)5);
                        break;
                }

                _writer.Write(Convert.ToInt16(_attributeModel[i].Count));

                for (int j = 0; j < _attributeModel[i].Count; j++)
                {
                    Write(_attributeModel[i][j].Label);
                    _writer.Write(_attributeModel[i][j].Value);
                }
            }

            // Any interaction aborts with NotImplementedException, so the interaction count
            // written next is always zero.
            if (_attributeModel.Interactions.Count > 0)
            {
                throw new NotImplementedException("Interactions are not supported");
            }

            // interactions
            _writer.Write((short)0);

            // Only these two coding methods are encoded, as 1 and 2; any other throws.
            switch (_variableCoding)
            {
                case VariableCodingMethod.CategoricalDummyFirstOmitted:
                    _writer.Write((short)1);
                    break;
                case VariableCodingMethod.None:
                    _writer.Write((short)2);
                    break;
                default:
                    throw new NotImplementedException("Unsupported coding method");
            }

            // Same size rule as the respondent section: the bytes after the 8-byte tag and the
            // 4-byte size field.
            uint projectDataSize = Convert.ToUInt32(_writer.BaseStream.Position - projectPosition - 12);
            _writer.Seek(12, SeekOrigin.Begin);
            _writer.Write(projectPosition);
            _writer.Seek(Convert.ToInt32(projectPosition + 8), SeekOrigin.Begin);
            _writer.Write(projectDataSize);
            _writer.Seek(0, SeekOrigin.End);
        }

        private void WriteEngineSettings(byte[] engineSettings)
        {
            // With null or empty settings no ENGNDATA section is written, and the slot at offset
            // 20 (0x14) stays zero.
            if (engineSettings != null && engineSettings.Length > 0)
            {
                uint engDataPos = Convert.ToUInt32(_writer.BaseStream.Position);
                WriteSectionHeader("ENGNDATA");
                // Here the size is the byte-array length, known in advance, so only the header
                // slot needs filling in afterwards.
                _writer.Write(engineSettings.Length);
                _writer.Write(engineSettings);

                // Go back and update the eng data position.
                _writer.Seek(0x14, SeekOrigin.Begin);
                _writer.Write(engDataPos);

                _writer.Seek(0, SeekOrigin.End);
            }
        }
    }
}
