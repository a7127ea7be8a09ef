using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Build.Aca.Legacy
{
    /// <summary>
    /// Reads data from an ACA build file
    /// </summary>
    /// <remarks>
    /// The ACA build file is composed of a header, followed by several sections concatenated together
    /// 
    /// The header is 24 bytes long and contains the following:
    ///		- The characters "ACABUILD" for bytes 0-7
    ///		- An unsigned integer for the version of the data file (starting with 196608 for ACA 11.0).  
    ///			This can be used to preserve compatibility with older releases
    ///		- An unsigned integer for the offset in bytes of the Project Data from the start of the file
    ///		- An unsigned integer for the offset in bytes of the Respondent Data from the start of the file
    ///		- An unsigned integer for the offset in bytes of the Engine Data from the start of the file.  This can be 
    ///			0 if the engine data is not present
    ///		
    /// The Project Data occurs at the offset specified in the Header.  It contains the following:
    ///		- The characters "PROJDATA"
    ///		- An unsigned integer version.  This should always be the same as the DataFileVersion in the header
    ///		- A signed short for the number of attributes.  This value must be at least 1
    ///		- For each attribute:
    ///			- A signed int for the length in bytes of the name of the attribute
    ///			- A character array for the name of the attribute encoded in UTF-8
    ///			- An unsigned short for the rank order (0 = Ascending, 1 = Descending, 2 = None)
    ///			- An unsigned short for the coding method (0 = Part Worth, 1 = Linear, 2 = Quadratic, 3 = Integer Count, 4 = Directional, 5 = None)
    ///			- A signed short for the number of attribute levels.  This value must be at least 1
    ///			- For each attribute level:
    ///				- A signed int for the length in bytes of the name of the attribute level
    ///				- A character array for the name of the attribute level encoded in UTF-8
    ///				- A double for the numeric value of the attribute level
    ///	The Respondent Data occurs after the Project Data in the file, but its offset is determined by the 'Header'
    /// </remarks>
    public class AcaBuildFileReader : IDisposable
    {
        /// <summary>
        /// Cached start and length of each respondent record. Entries are filled in order, because
        /// each start comes from the previous record.
        /// </summary>
        class RespondentOffsetInfo
        {
            public ulong Offset { get; set; }
            public uint Length { get; set; }
        }

        private readonly System.IO.MemoryMappedFiles.MemoryMappedFile _mmf;
        private uint _dataFileVersion;
        private uint _projectDataOffset;
        private uint _respondentDataOffset;
        private uint _engineDataOffset;
        private long _fileLength;
        private readonly Dictionary<int, RespondentOffsetInfo> _respOffsets = new Dictionary<int, RespondentOffsetInfo>();

        /// <summary>
        /// Constructs a reader for the given build file
        /// </summary>
        /// <param name="fileName">A path to the build file to load</param>
        public AcaBuildFileReader(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                throw new System.IO.FileNotFoundException("The following file does not exist: " + fileName);

            try
            {
                //get the byte-size of the build file
                var fileInfo = new System.IO.FileInfo(fileName);
                _fileLength = fileInfo.Length;

                //create a memory mapped view of the file
                _mmf = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(fileName, System.IO.FileMode.Open, System.Guid.NewGuid().ToString(), fileInfo.Length, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read);
                ReadBuildFileHeader();

                ReadProjectData();
            }
            catch
            {
                _mmf?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Destructs a reader for the given build file and closes the file
        /// </summary>
        ~AcaBuildFileReader()
        {
            // Releases the map if the caller never disposed the reader.
            Dispose();
        }

        /// <summary>
        /// The variable coding method of this build file
        /// </summary>
        public VariableCodingMethod VariableCoding { get; private set; }

        /// <summary>
        /// The model of attributes stored in the project data of this build file
        /// </summary>
        public IAttributeModel AttributeModel { get; private set; }

        /// <summary>
        /// The number of respondents stored in this build file
        /// </summary>
        public int RespondentCount
        {
            get
            {
                // The respondent section starts with "RESPDATA", and the count is the Int32 at
                // byte 12 of that section. The view is 32 bytes, so the file must extend at least
                // 32 bytes past the offset.
                using (var vw = _mmf.CreateViewAccessor(_respondentDataOffset, 32, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read))
                {
                    var header = new byte[8];
                    vw.ReadArray(0, header, 0, 8);

                    if (String.Compare(System.Text.Encoding.ASCII.GetString(header), "RESPDATA") != 0)
                        throw new System.Exception("The respondent data header was not found at the proper location.");

                    return vw.ReadInt32(12);
                }
            }
        }

        /// <summary>
        /// The engine data stored in the build file
        /// </summary>
        public byte[]? EngineSettings
        {
            get
            {
                // An engine offset of 0 means no engine data.
                if (_engineDataOffset == 0)
                    return null;

                // The engine data ends at the respondent data when it lies before it, and at the end
                // of the file otherwise. Each call returns a newly read array.
                uint size = _respondentDataOffset > _engineDataOffset
                    ? _respondentDataOffset - _engineDataOffset
                    : Convert.ToUInt32(_fileLength - _engineDataOffset);

                using (var vw = _mmf.CreateViewAccessor(_engineDataOffset, size, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read))
                {
                    var settings = new byte[size];
                    vw.ReadArray<byte>(0, settings, 0, Convert.ToInt32(size));
                    return settings;
                }
            }
        }

        /// <summary>
        /// Gets the respondent at the given index
        /// </summary>
        /// <param name="idx">The index of the respondent to load</param>
        /// <returns>The loaded respondent</returns>
        public AcaBuildRespondent GetRespondent(int idx)
        {
            // Offsets are only known after the previous respondent has been read. A respondent
            // must therefore be requested only after every lower index, or the dictionary lookup
            // for idx - 1 throws KeyNotFoundException.
            if (!_respOffsets.ContainsKey(idx))
            {
                var info = new RespondentOffsetInfo();
                if (idx == 0)
                {
                    //this is the first respondent...it starts after the respondent data header
                    info.Offset = _respondentDataOffset + 8 + 4 + 4;
                    info.Length = 0; //we don't _really_ need this value to get the respondent
                }
                else
                {
                    info.Offset = _respOffsets[idx - 1].Offset + _respOffsets[idx - 1].Length;
                    info.Length = 0; //we can't estimate this, but the deserialize function will tell us its true length anyway
                }
                _respOffsets[idx] = info;
            }

            AcaBuildRespondent? buildResp = new AcaBuildRespondent();
            // A length of 0 maps from the offset to the end of the file, which lets a record of
            // unknown size be read in full.
            using (var vw = _mmf.CreateViewAccessor(Convert.ToInt64(_respOffsets[idx].Offset), Convert.ToInt64(_respOffsets[idx].Length), System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read))
            {
                long respLen = buildResp.Deserialize(vw);
                if (_respOffsets[idx].Length == 0)
                {
                    // The length reported by Deserialize is stored, which lets the next index
                    // compute where it starts.
                    _respOffsets[idx].Length = Convert.ToUInt32(respLen);
                }
            }

            return buildResp;
        }

        /// <summary>
        /// Disposes of this reader and closes the underlying build file
        /// </summary>
        public void Dispose()
        {
            _mmf?.Dispose();
        }

        #region Private Implementation
        /// <summary>
        /// Reads the ACA build file header
        /// </summary>
        private void ReadBuildFileHeader()
        {
            //data file header data specified over the first 24 bytes
            //"ACABUILD" is the ASCII characters to signify a valid build file
            //the following 4 bytes are an unsigned integer for the version of the data file (196608 for ACA 11.0)
            //the following 4 bytes are an unsigned integer for the offset of the project data, 0-indexed, int bytes
            //the following 4 bytes are an unsigned integer for the offset of the respondent data, 0-indexed, int bytes
            //the following 4 bytes are an unsigned integer for the offset of the engine data, 0-indexed, int bytes.  Can be 0 if no engine data
            using (var vw = _mmf.CreateViewAccessor(0, 32, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read))
            {
                var header = new byte[8];
                vw.ReadArray<byte>(0, header, 0, 8);

                if (String.Compare(System.Text.Encoding.ASCII.GetString(header), "ACABUILD") != 0)
                    throw new System.Exception("The build file contains an invalid header.");

                _dataFileVersion = vw.ReadUInt32(8);

                // Only version 0x30000 (196608) is accepted.
                if (_dataFileVersion != 0x30000)
                    throw new System.Exception("The build file is an unsupported version.");

                _projectDataOffset = vw.ReadUInt32(12);
                _respondentDataOffset = vw.ReadUInt32(16);
                _engineDataOffset = vw.ReadUInt32(20);
            }
        }

        /// <summary>
        /// Reads the project data
        /// </summary>
        private void ReadProjectData()
        {
            //compute how big the project data section is
            uint projectDataSize;
            // The project data ends at the engine data. When engine data is absent, or the
            // respondent data lies between the project and engine data, it ends at the respondent
            // data instead. The subtraction is unsigned, so the project data must come before that
            // end.
            uint projectDataEnd = _engineDataOffset;
            if (projectDataEnd == 0 || (_respondentDataOffset < projectDataEnd && _respondentDataOffset > _projectDataOffset))
                projectDataEnd = _respondentDataOffset;
            projectDataSize = projectDataEnd - _projectDataOffset;

            using (var projDataValue = _mmf.CreateViewAccessor(_projectDataOffset, projectDataSize, System.IO.MemoryMappedFiles.MemoryMappedFileAccess.Read))
            {
                //the first 8 bytes are an array of ASCII characters and must equal "PROJDATA"
                var header = new byte[8];
                projDataValue.ReadArray<byte>(0, header, 0, 8);

                if (String.Compare(System.Text.Encoding.ASCII.GetString(header), "PROJDATA") != 0)
                    throw new System.Exception("The project data header was not found at the project data offset.");

                //the following 4 bytes are a version number for this project data (196608 = 11.0)
                int currOffset = 8;
                // The section version is read but not checked or kept.
                projDataValue.ReadUInt32(currOffset);
                currOffset += 4;

                //the following 2 bytes are a signed short value indicating the number of attributes
                short numAttribs = projDataValue.ReadInt16(currOffset);
                currOffset += 2;
                AttributeModel attribModel = new AttributeModel();
                for (int i = 0; i < numAttribs; ++i)
                {
                    //read the attribute name
                    int strLen = projDataValue.ReadInt32(currOffset);
                    currOffset += 4;
                    // Length checks against the view's capacity keep a corrupt length from reading
                    // past the section.
                    if (strLen < 0 || strLen > projDataValue.Capacity - currOffset)
                        throw new System.Exception("The project data contains an invalid attribute name length.");
                    byte[] strBytes = new byte[strLen];
                    projDataValue.ReadArray(currOffset, strBytes, 0, strLen);
                    currOffset += strLen;

                    string attribName = System.Text.Encoding.UTF8.GetString(strBytes);

                    ushort rankOrderByte = projDataValue.ReadUInt16(currOffset);
                    currOffset += 2;
                    // An unknown rank order value leaves BestToWorst (ascending).
                    AttributeRankOrder rankOrd = AttributeRankOrder.BestToWorst;
                    switch (rankOrderByte)
                    {
                        case 0:
                            rankOrd = AttributeRankOrder.BestToWorst;
                            break;
                        case 1:
                            rankOrd = AttributeRankOrder.WorstToBest;
                            break;
                        case 2:
                            rankOrd = AttributeRankOrder.None;
                            break;
                    }

                    ushort codingMethodByte = projDataValue.ReadUInt16(currOffset);
                    currOffset += 2;
                    // An unknown coding value leaves PartWorth with the Numeric type.
                    AttributeCodingMethod codingMethod = AttributeCodingMethod.PartWorth;
                    BRASATEC.Data.Abstractions.VariableType varType = BRASATEC.Data.Abstractions.VariableType.Numeric;
                    switch (codingMethodByte)
                    {
                        case 0:
                            codingMethod = AttributeCodingMethod.PartWorth;
                            varType = BRASATEC.Data.Abstractions.VariableType.Numeric;
                            break;
                        case 1:
                            codingMethod = AttributeCodingMethod.Linear;
                            varType = BRASATEC.Data.Abstractions.VariableType.Continuous;
                            break;
                        case 2:
                            codingMethod = AttributeCodingMethod.UserSpecified;
                            varType = BRASATEC.Data.Abstractions.VariableType.UserSpecifiedContinuous;
                            break;
                        case 3:
                            codingMethod = AttributeCodingMethod.LogLinear;
                            varType = BRASATEC.Data.Abstractions.VariableType.Numeric;
                            break;
                        case 4:
                            codingMethod = AttributeCodingMethod.Piecewise;
                            varType = BRASATEC.Data.Abstractions.VariableType.Continuous;
                            break;
                        case 5:
                            codingMethod = AttributeCodingMethod.Excluded;
                            varType = BRASATEC.Data.Abstractions.VariableType.Continuous;
                            break;
                    }

                    // The attribute is added before its levels, because levels are appended
                    // through attribModel[i].
                    attribModel.Add(new Data.Conjoint.Attributes.Abstractions.Attribute(attribName, rankOrd, false, varType, null));
                    attribModel.AttributeCodingMethods[attribModel.Count - 1] = codingMethod;

                    //read the number of attribute levels
                    short numLevels = projDataValue.ReadInt16(currOffset);
                    currOffset += 2;

                    //read the attribute levels for this attribute
                    for (int j = 0; j < numLevels; ++j)
                    {
                        //read the length of the attribute level name first
                        strLen = projDataValue.ReadInt32(currOffset);
                        currOffset += 4;
                        if (strLen < 0 || strLen > projDataValue.Capacity - currOffset)
                            throw new System.Exception("The project data contains an invalid attribute level name length.");
                        strBytes = new byte[strLen];
                        projDataValue.ReadArray(currOffset, strBytes, 0, strLen);
                        currOffset += strLen;

                        string attrLevelName = System.Text.Encoding.UTF8.GetString(strBytes);

                        double attrLevelVal = projDataValue.ReadDouble(currOffset);
                        currOffset += 8;

                        attribModel[i].Add(new AttributeLevel(attrLevelName, attrLevelVal));
                    }
                }

                var numRelations = projDataValue.ReadInt16(currOffset);
                currOffset += 2;

                // Each relation is 12 bytes (short, ushort, double). Relations are read only to
                // advance the offset and are not stored.
                for (int i = 0; i < numRelations; ++i)
                {
                    projDataValue.ReadInt16(currOffset);
                    currOffset += 2;
                    projDataValue.ReadUInt16(currOffset);
                    currOffset += 2;
                    projDataValue.ReadDouble(currOffset);
                    currOffset += 8;
                }

                var variableCodingByte = projDataValue.ReadUInt16(currOffset);
                currOffset += 2;
                // Only 1 (Integer) and 2 (None) are supported, matching what ToBuildResp accepts.
                switch (variableCodingByte)
                {
                    case 1:
                        VariableCoding = VariableCodingMethod.CategoricalDummyFirstOmitted;
                        break;
                    case 2:
                        VariableCoding = VariableCodingMethod.None;
                        break;
                    default:
                        throw new NotImplementedException("Unsupported coding method");
                }

                // The model is assigned last, so it is set only when the whole section has parsed.
                AttributeModel = attribModel;
            }
        }
        #endregion
    }
}
