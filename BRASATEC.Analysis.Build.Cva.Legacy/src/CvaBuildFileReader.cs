/*
 * Reads a CVA build file through a read-only memory map. The file has a fixed header and tagged
 * sections for project data, respondent data and engine settings. The constructor validates the
 * header, records the section offsets, and parses project data into the attribute model, coding
 * methods and scale bounds. Respondents are read on demand by index. Each record starts where the
 * previous one ended, and GetRespondent caches that in _respOffsets, so respondent idx can be read
 * only after idx-1. RespondentCount and EngineSettings reread their sections on every access.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using BRASATEC.Extensions.Core;

using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Data.Abstractions;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Analysis.Build.Cva.Legacy
{
    public class CvaBuildFileReader : IDisposable
    {
        /// <summary>
        /// Every reader method opens a short-lived view accessor on this map.
        /// </summary>
        private readonly MemoryMappedFile _mmf;

        /// <summary>
        /// Read from header bytes 8 to 11; only 0x00010000 is accepted.
        /// </summary>
        private uint _dataFileVersion;
        /// <summary>
        /// The section offsets come from header bytes 12, 16 and 20; an engine offset of 0 means
        /// there is no engine section.
        /// </summary>
        private uint _projectDataOffset;
        private uint _respondentDataOffset;
        private uint _engineDataOffset;
        /// <summary>
        /// Used as the end of the engine section when no other section follows it.
        /// </summary>
        private readonly ulong _fileLength;

        public IAttributeModel AttributeModel { get; private set; }

        public VariableCodingMethod VariableCoding { get; private set; }

        public CvaResponseCoding ResponseCoding { get; private set; }

        public double ScaleMinimum { get; private set; }

        public double ScaleMaximum { get; private set; }

        /// <summary>
        /// Reads on every call. It checks the RESPDATA tag at the start of the respondent section
        /// and returns the int32 at byte 12, after the 8-byte tag and the 4-byte version field. A
        /// missing tag throws.
        /// </summary>
        public int RespondentCount
        {
            get
            {
                using (var accessor = _mmf.CreateViewAccessor(offset: _respondentDataOffset, size: 32, access: MemoryMappedFileAccess.Read))
                {
                    var headerBytes = new byte[8];
                    accessor.ReadArray(0, headerBytes, 0, 8);
                    string headerString = Encoding.ASCII.GetString(headerBytes);
                    if (String.Compare(headerString, "RESPDATA") != 0)
                        throw new Exception("The respondent data header was not found at the proper location.");
                    return accessor.ReadInt32(12);
                }
            }


        }

        /// <summary>
        /// Returns a new array with the engine section bytes, or null when the header gave no
        /// engine offset.
        /// </summary>
        public byte[] EngineSettings
        {
            get
            {
                if (_engineDataOffset == 0)
                    return null;

                // The engine section ends at the closest section after it, or at the end of the
                // file when no section follows it.
                ulong end = _fileLength;
                if (_respondentDataOffset > _engineDataOffset && _respondentDataOffset < end)
                    end = _respondentDataOffset;
                if (_projectDataOffset > _engineDataOffset && _projectDataOffset < end)
                    end = _projectDataOffset;
                // With the engine section at 500, respondents at 800, project data at 100 and a
                // 2000-byte file, the end is 800 and 300 bytes are read.
                uint size = Convert.ToUInt32(end - _engineDataOffset);

                using (var accessor = _mmf.CreateViewAccessor(offset: _engineDataOffset, size: size, access: MemoryMappedFileAccess.Read))
                {
                    var bytes = new byte[size];
                    accessor.ReadArray(0, bytes, 0, Convert.ToInt32(size));
                    return bytes;
                }
            }
        }
        /// <summary>
        /// Holds the start and length of each respondent record read so far, keyed by index.
        /// GetRespondent fills it in index order.
        /// </summary>
        private readonly Dictionary<int, RespondentOffsetInfo> _respOffsets = new Dictionary<int, RespondentOffsetInfo>();

        /// <summary>
        /// Maps the whole file read-only under a fresh GUID map name, so two readers of one file do
        /// not collide on a map name. It then parses the header and project data, and either step
        /// throws on a bad tag, an unsupported version or an unknown coding code.
        /// </summary>
        public CvaBuildFileReader(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException($"The following file does not exist: {fileName}");

            var info = new FileInfo(fileName);
            _fileLength = Convert.ToUInt64(info.Length);
            _mmf = MemoryMappedFile.CreateFromFile(fileName, FileMode.Open, Guid.NewGuid().ToString(), info.Length, MemoryMappedFileAccess.Read);

            // The header must be read first, because project parsing uses the section offsets it
            // sets.
            ReadBuildFileHeader();
            ReadProjectData();
        }

        /// <summary>
        /// The null check in Dispose covers a constructor that threw before the map was created.
        /// </summary>
        ~CvaBuildFileReader()
        {
            Dispose();
        }

        /// <summary>
        /// A new index takes its start from the previous record's start plus its length, so indexes
        /// must be requested in order from 0. Skipping one makes the lookup of idx-1 throw. Tasks
        /// are returned as stored, without recoding.
        /// </summary>
        public CvaBuildRespondent GetRespondent(int idx)
        {
            if (!_respOffsets.ContainsKey(idx))
            {
                var info = new RespondentOffsetInfo();
                if (idx == 0)
                {
                    //8 byte header tag
                    //4 byte version ID
                    //4 byte respondent count

                    info.Offset = _respondentDataOffset + 8 + 4 + 4;
                }
                else
                {
                    info.Offset = _respOffsets[idx - 1].Offset + _respOffsets[idx - 1].Length;
                }

                // Length 0 is a placeholder. A view of size 0 extends to the end of the file, so
                // the first read of a record is bounded only by the file, and the real length is
                // stored after parsing.
                info.Length = 0;

                _respOffsets[idx] = info;
            }

            var resp = new CvaBuildRespondent();

            using (var accessor = _mmf.CreateViewAccessor(offset: Convert.ToInt64(_respOffsets[idx].Offset), size: Convert.ToInt64(_respOffsets[idx].Length), MemoryMappedFileAccess.Read))
            {
                int offset = 0;

                // The ID is stored as an int32 and returned as its decimal string.
                resp.ID = accessor.ReadInt32(offset).ToString();
                offset += 4;

                resp.Weight = accessor.ReadDouble(offset);
                offset += 8;

                int taskCount = accessor.ReadInt32(offset);
                offset += 4;

                var tasks = new List<CvaBuildRespondent.Task>();
                // Dummy-coded records store a factor count and then, for each task, that many
                // doubles plus a response. With 10 factors each task takes 88 bytes.
                if (VariableCoding == VariableCodingMethod.CategoricalDummyFirstOmitted)
                {
                    int factorCount = accessor.ReadInt32(offset);
                    offset += 4;

                    // The factor count is checked first, so it is known to be non-negative before
                    // it sizes the per-task check. The long cast keeps (factorCount + 1) × 8 from
                    // overflowing int.
                    EnsureCountFits(accessor, offset, factorCount, 8);
                    EnsureCountFits(accessor, offset, taskCount, ((long)factorCount + 1) * 8);

                    for (int i = 0; i < taskCount; i++)
                    {
                        double[] factors = new double[factorCount];
                        for (int f = 0; f < factorCount; f++)
                        {
                            factors[f] = accessor.ReadDouble(offset);
                            offset += 8;
                        }

                        double response = accessor.ReadDouble(offset);
                        offset += 8;

                        tasks.Add(new CvaBuildRespondent.Task { X = new double[][] { factors }, Y = response });
                    }
                }
                else
                {
                    // Uncoded records store concept and attribute counts. Each task follows as a
                    // concepts-by-attributes block of doubles in concept order, then the response,
                    // so 2 concepts of 5 attributes take 88 bytes per task.
                    int conceptCount = accessor.ReadInt32(offset);
                    offset += 4;

                    int attributeCount = accessor.ReadInt32(offset);
                    offset += 4;

                    // Each count is checked before it feeds the next element size, which keeps the
                    // products non-negative. Math.Max keeps the concept check's element size above
                    // zero when there are no attributes.
                    EnsureCountFits(accessor, offset, attributeCount, 8);
                    EnsureCountFits(accessor, offset, conceptCount, Math.Max(1L, attributeCount) * 8);
                    EnsureCountFits(accessor, offset, taskCount, ((long)conceptCount * attributeCount + 1) * 8);

                    for (int i = 0; i < taskCount; i++)
                    {
                        double[][] concepts = MatrixExtensions.AllocateMatrix<double>(conceptCount, attributeCount);
                        for (int c = 0; c < conceptCount; c++)
                        {
                            for (int a = 0; a < attributeCount; a++)
                            {
                                concepts[c][a] = accessor.ReadDouble(offset);
                                offset += 8;
                            }
                        }

                        double response = accessor.ReadDouble(offset);
                        offset += 8;

                        tasks.Add(new CvaBuildRespondent.Task { X = concepts, Y = response });
                    }
                }

                resp.Tasks = tasks.ToArray();

                // Only the first read records the length. The bytes consumed equal the record
                // size, which fixes where the next respondent starts.
                if (_respOffsets[idx].Length == 0)
                    _respOffsets[idx].Length = Convert.ToUInt32(offset);
            }

            return resp;
        }

        public void Dispose()
        {
            _mmf?.Dispose();
        }

        /// <summary>
        /// Rejects a negative count, or one whose count × elementSize bytes will not fit between
        /// offset and the end of the view. The check divides, so the product cannot overflow; with
        /// 1000 bytes left and 88-byte tasks, at most 11 tasks pass. elementSize must be positive.
        /// </summary>
        private static void EnsureCountFits(MemoryMappedViewAccessor accessor, long offset, long count, long elementSize)
        {
            if (count < 0 || offset > accessor.Capacity || count > (accessor.Capacity - offset) / elementSize)
                throw new InvalidDataException("The build file contains a count that exceeds the available data.");
        }

        /// <summary>
        /// The header layout is an 8-byte CVABUILD tag, a uint32 version, then the uint32 offsets
        /// of the project, respondent and engine sections.
        /// </summary>
        private void ReadBuildFileHeader()
        {
            using (var accessor = _mmf.CreateViewAccessor(0, 32, MemoryMappedFileAccess.Read))
            {
                var headerBytes = new byte[8];
                accessor.ReadArray(0, headerBytes, 0, 8);
                string headerString = Encoding.ASCII.GetString(headerBytes);
                if (String.Compare(headerString, "CVABUILD") != 0)
                    throw new Exception("The build file contains an invalid header.");

                _dataFileVersion = accessor.ReadUInt32(8);
                if (_dataFileVersion != 0x00010000)
                    throw new Exception("The build file is an unsupported version.");

                _projectDataOffset = accessor.ReadUInt32(12);
                _respondentDataOffset = accessor.ReadUInt32(16);
                _engineDataOffset = accessor.ReadUInt32(20);
            }
        }

        private void ReadProjectData()
        {
            // The project section ends at the engine section. It ends instead at the respondent
            // section when there is no engine section or the respondent section lies between the
            // two. Project 100, respondents 800 and engine 500 give a 400-byte view.
            uint endOffset = _engineDataOffset;
            if (endOffset == 0 || (_respondentDataOffset < endOffset && _respondentDataOffset > _projectDataOffset))
                endOffset = _respondentDataOffset;

            uint size = endOffset - _projectDataOffset;
            using (var accessor = _mmf.CreateViewAccessor(_projectDataOffset, size, MemoryMappedFileAccess.Read))
            {
                var headerBytes = new byte[8];
                accessor.ReadArray(0, headerBytes, 0, 8);
                var headerString = Encoding.ASCII.GetString(headerBytes);
                if (string.Compare(headerString, "PROJDATA") != 0)
                    throw new Exception("The project data header was not found at the project data offset.");

                // After the 8-byte tag, the parser steps over a 4-byte field and then reads an
                // int16 attribute count.
                int offset = 8;

                accessor.ReadUInt32(offset);
                offset += 4;

                var attributeCount = accessor.ReadInt16(offset);
                offset += 2;

                var attributeModel = new AttributeModel();
                // Each attribute holds an int32 name length and UTF-8 name, a uint16 rank order, a
                // uint16 coding method and an int16 level count. Each level follows as a
                // length-prefixed UTF-8 name and a double value.
                for (int a = 0; a < attributeCount; a++)
                {
                    var nameLength = accessor.ReadInt32(offset);
                    offset += 4;
                    // The name length is checked against the view before the buffer is allocated.
                    EnsureCountFits(accessor, offset, nameLength, 1);
                    var nameBytes = new byte[nameLength];
                    accessor.ReadArray(offset, nameBytes, 0, nameLength);
                    offset += nameLength;
                    string name = Encoding.UTF8.GetString(nameBytes);

                    var rankOrder = accessor.ReadUInt16(offset);
                    offset += 2;

                    AttributeRankOrder order = AttributeRankOrder.None;
                    // Unknown rank codes keep None.
                    switch (rankOrder)
                    {
                        case 0:
                            order = AttributeRankOrder.None;
                            break;
                        case 1:
                            order = AttributeRankOrder.BestToWorst;
                            break;
                        case 2:
                            order = AttributeRankOrder.WorstToBest;
                            break;
                    }

                    var codingMethod = accessor.ReadUInt16(offset);
                    offset += 2;

                    AttributeCodingMethod method = AttributeCodingMethod.Linear;
                    VariableType variableType = VariableType.Categorical;
                    // Unknown coding codes leave Linear with a categorical variable type.
                    switch (codingMethod)
                    {
                        case 0:
                            method = AttributeCodingMethod.Linear;
                            variableType = VariableType.Categorical;
                            break;
                        case 1:
                            method = AttributeCodingMethod.PartWorth;
                            variableType = VariableType.Ordinal;
                            break;
                        case 2:
                            method = AttributeCodingMethod.Piecewise;
                            variableType = VariableType.Continuous;
                            break;
                        case 3:
                            method = AttributeCodingMethod.UserSpecified;
                            variableType = VariableType.Categorical;
                            break;
                        case 4:
                            method = AttributeCodingMethod.LogLinear;
                            variableType = VariableType.Ordinal;
                            break;
                        case 5:
                            method = AttributeCodingMethod.Excluded;
                            variableType = VariableType.Ordinal;
                            break;
                    }

                    // The coding method is stored at the new attribute's index, Count - 1, right
                    // after the attribute is added.
                    attributeModel.Add(new Attribute(name, order, false, variableType, null));
                    attributeModel.AttributeCodingMethods[attributeModel.Count - 1] = method;

                    var levelCount = accessor.ReadInt16(offset);
                    offset += 2;

                    for (int w = 0; w < levelCount; w++)
                    {
                        nameLength = accessor.ReadInt32(offset);
                        offset += 4;
                        EnsureCountFits(accessor, offset, nameLength, 1);
                        nameBytes = new byte[nameLength];
                        accessor.ReadArray(offset, nameBytes, 0, nameLength);
                        offset += nameLength;

                        name = Encoding.UTF8.GetString(nameBytes);
                        var value = accessor.ReadDouble(offset);
                        offset += 8;

                        // Levels go to attribute a, the one just appended, in file order.
                        attributeModel[a].Add(new AttributeLevel(name, value));
                    }
                }

                //obsolete levels
                var obsoleteLevelCount = accessor.ReadInt16(offset);
                offset += 2;
                // Each obsolete entry spans 12 bytes (int16, uint16, double) and is stepped over,
                // so the settings after it are read at the right offset.
                for (int i = 0; i < obsoleteLevelCount; i++)
                {
                    accessor.ReadInt16(offset);
                    offset += 2;
                    accessor.ReadUInt16(offset);
                    offset += 2;
                    accessor.ReadDouble(offset);
                    offset += 8;
                }

                //variable coding settings
                var variableCoding = accessor.ReadUInt16(offset);
                offset += 2;

                // Only codes 1 and 2 are accepted; any other variable coding code throws.
                switch (variableCoding)
                {
                    case 1:
                        this.VariableCoding = VariableCodingMethod.CategoricalDummyFirstOmitted;
                        break;
                    case 2:
                        this.VariableCoding = VariableCodingMethod.None;
                        break;
                    default:
                        throw new NotImplementedException("Unsupported coding method");
                }

                //response coding settings
                var responseCoding = accessor.ReadUInt16(offset);
                offset += 2;

                // Only codes 0 to 2 are accepted; any other response coding code throws.
                switch (responseCoding)
                {
                    case 0:
                        this.ResponseCoding = CvaResponseCoding.None;
                        break;
                    case 1:
                        this.ResponseCoding = CvaResponseCoding.ZeroCentered;
                        break;
                    case 2:
                        this.ResponseCoding = CvaResponseCoding.Logit;
                        break;
                    default:
                        throw new NotImplementedException("Unsupported response coding method");
                }

                //scale settings
                this.ScaleMinimum = accessor.ReadDouble(offset);
                offset += 8;

                this.ScaleMaximum = accessor.ReadDouble(offset);
                offset += 8;

                this.AttributeModel = attributeModel;
            }
        }

        /// <summary>
        /// This is a class rather than a struct, so GetRespondent can set Length on the instance
        /// held in the dictionary.
        /// </summary>
        private class RespondentOffsetInfo
        {
            public UInt64 Offset { get; set; }

            public UInt32 Length { get; set; }
        }
    }
}
