/*
 * Reads a binary build file through a read-only memory-mapped view. The file holds a project
 * section, a respondent data section, an optional engine settings section and, from version Four
 * on, a table of respondent offsets and a section of respondent IDs. Open maps the file and parses
 * the fixed 32-byte header at once, so every later call relies on the version and section offsets
 * found there. A section's length is not stored, so each reader takes the nearest other section
 * start that follows it as its end. Respondent records are found through dicOffsets. Version Four
 * files fill it from the offset table; older files fill it one record at a time as records are
 * read, so indices must be reached in ascending order starting at 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.IO.MemoryMappedFiles;

using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC
{
    /// <summary>
    /// Owns the memory-mapped file until Dispose. Only Open creates instances, and it reads and
    /// checks the header before returning one.
    /// </summary>
    public class CBCBuildFileReader : IDisposable
    {
        /// <summary>
        /// Each section tag below is eight ASCII bytes. It is compared against the first eight
        /// bytes of its section, or of the file for this header tag.
        /// </summary>
        private const string BUILD_FILE_HEADER = "CBCBUILD";
        private const string BLOCK_PROJECT = "PROJDATA";
        private const string BLOCK_RESPONDENT = "RESPDATA";
        private const string BLOCK_RESPOFST = "RESPOFST";
        private const string BLOCK_RESPDTID = "RESPDTID";

        string strFile = string.Empty;
        /// <summary>
        /// File size in bytes. It is used as the end of the last respondent record and as the
        /// default end of the ID section.
        /// </summary>
        ulong ulFileLength;
        MemoryMappedFile mmf = null;

        /// <summary>
        /// Raw version word from the header. It must equal one of the BuildFileVersions values, and
        /// it selects the record layout throughout the reader.
        /// </summary>
        uint uiDataFileVersion;
        uint uiProjectDataOffset;
        uint uiRespondentDataOffset;
        uint uiEngineDataOffset;
        /// <summary>
        /// These two offsets are read only for version Four and later. In older files they stay 0,
        /// and every end-of-section test involving them then fails its "greater than" check.
        /// </summary>
        uint uiRespOffsetOffset;
        uint uiRespIDOffset;

        /// <summary>
        /// Maps a respondent index to the absolute file offset and byte length of its record. A
        /// Length of 0 means the length is not yet known; a view created with size 0 reaches to the
        /// end of the file.
        /// </summary>
        Dictionary<int, RespondentOffsetInfo> dicOffsets = new Dictionary<int,RespondentOffsetInfo>();
        /// <summary>
        /// Respondent IDs in the order of the ID section, one per entry in dicOffsets. It stays
        /// empty for files older than version Four.
        /// </summary>
        List<string> lstIDs = new List<string>();

        #region enum BuildFileVersions
        /// <summary>
        /// Version words are compared with &gt;= to switch layout features on, so later versions
        /// must keep larger values. Two adds a respondent weight, Three adds per-respondent values
        /// and double choice values, and Four adds the offset and ID sections.
        /// </summary>
        private enum BuildFileVersions : uint
        {
            One = 0x40000,
            Two = 0x40200,
            Three = 0x50000,
            Four = 0x50200
        }
        #endregion

        #region class RespondentOffsetInfo
        /// <summary>
        /// Location of one respondent record inside the mapped file. Offset counts from the start
        /// of the file, not from the respondent section.
        /// </summary>
        class RespondentOffsetInfo
        {
            public ulong Offset { get; set; }
            public uint Length { get; set; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Starts true in the constructor. It turns false only when MapRespondentIDs finds an ID
        /// that does not parse as an unsigned 32-bit integer, so it stays true for files older than
        /// version Four.
        /// </summary>
        public bool NumericRespondentIDs { get; private set; }
        /// <summary>
        /// For version Four, counts the entries of the offset table. For older files, checks the
        /// respondent section tag and then reads the Int32 count stored 12 bytes into that section.
        /// </summary>
        public int NumRespondents
        {
            get
            {
                if (uiDataFileVersion >= (uint)BuildFileVersions.Four)
                {
                    return dicOffsets.Count;
                }
                else
                {
                    int iNumResp = 0;

                    using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                        uiRespondentDataOffset, 32, MemoryMappedFileAccess.Read))
                    {
                        byte[] ySectionID = new byte[8];
                        acc.ReadArray(0, ySectionID, 0, 8);

                        string strSectionID = Encoding.ASCII.GetString(ySectionID);

                        if (string.Compare(strSectionID, BLOCK_RESPONDENT) != 0)
                        {
                            throw new Exception("The respondent data header was not found at the proper location.");
                        }

                        // Bytes 8 to 11 of the section are skipped, and the count sits after them.
                        // GetRespondent uses the same 16-byte prefix to find record 0.
                        iNumResp = acc.ReadInt32(12);
                    }

                    return iNumResp;
                }
            }
        }
        /// <summary>
        /// Returns a new copy of the raw engine section bytes on each call, or null when the header
        /// gives no engine section (offset 0).
        /// </summary>
        public byte[] EngineSettings
        {
            get
            {
                if (uiEngineDataOffset == 0)
                {
                    return null;
                }
                else
                {
                    //engine section ends at start of respondent data or respondent
                    //offsets, whichever comes first
                    uint uiEnd = uiRespondentDataOffset;
                    // The offset table only bounds the engine section when it starts after it. For
                    // example, engine at 1000, respondents at 5000 and table at 3000 give a length
                    // of 2000 bytes. In older files the table offset is 0 and is ignored here.
                    if (uiRespOffsetOffset < uiEnd && uiRespOffsetOffset > uiEngineDataOffset)
                    {
                        uiEnd = uiRespOffsetOffset;
                    }

                    uint uiEngineDataLength = uiEnd - uiEngineDataOffset;

                    using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                        uiEngineDataOffset, uiEngineDataLength, MemoryMappedFileAccess.Read))
                    {
                        byte[] yEngineSettings = new byte[uiEngineDataLength];
                        // The byte count fits in an int only for sections under 2 GB.
                        // Convert.ToInt32 throws OverflowException rather than wrapping.
                        acc.ReadArray(0, yEngineSettings, 0, Convert.ToInt32(uiEngineDataLength));

                        return yEngineSettings;
                    }
                }
            }
        }
        #endregion

        #region Constructors/Static
        /// <summary>
        /// Private so that a reader exists only after Open has mapped the file and validated the
        /// header.
        /// </summary>
        private CBCBuildFileReader()
        {
            this.NumericRespondentIDs = true;
        }

        /// <summary>
        /// Finalizer path. Dispose tolerates a second call because it nulls the map after releasing
        /// it.
        /// </summary>
        ~CBCBuildFileReader()
        {
            this.Dispose();
        }

        /// <summary>
        /// Throws FileNotFoundException for a missing path. It also propagates the exceptions from
        /// ReadBuildFileHeader for a bad tag, an unsupported version or a bad offset or ID section.
        /// </summary>
        public static CBCBuildFileReader Open(string strFile)
        {
            if (!File.Exists(strFile))
            {
                throw new FileNotFoundException("The following file does not exist: " + strFile);
            }

            FileInfo finfo = new FileInfo(strFile);

            CBCBuildFileReader reader = new CBCBuildFileReader();
            reader.strFile = strFile;
            reader.ulFileLength = Convert.ToUInt64(finfo.Length);
            // The map gets a name from BRASATEC.UniqueIdentifier.Generate() and a capacity equal
            // to the file length, and it is read-only. Every accessor created later uses read
            // access too.
            reader.mmf = MemoryMappedFile.CreateFromFile(
                strFile, System.IO.FileMode.Open,
                BRASATEC.UniqueIdentifier.Generate(), finfo.Length, MemoryMappedFileAccess.Read);

            reader.ReadBuildFileHeader();

            return reader;
        }
        #endregion

        /// <summary>
        /// Parses the project section into the caller's model, filter list and option variables.
        /// Unknown enum codes leave rank order None, coding FullProfileCategorical with Categorical
        /// data, and comparator Equal. For the none option and variable coding, an unknown code
        /// leaves the caller's value unchanged.
        /// </summary>
        public void ReadProjectData(ref IAttributeModel model, ref List<RespondentFilter> filters, ref ChoiceTaskNoneOption enumNone, ref bool bEstimateNone, ref VariableCodingMethod varcoding)
        {
            //find the end of this section
            uint uiEnd = uiEngineDataOffset;
            // The project section ends at the engine section, unless there is none (offset 0) or
            // the respondent data starts between the project and engine sections. In those cases
            // it ends at the respondent data.
            if (uiEngineDataOffset == 0 || (uiRespondentDataOffset < uiEnd && uiRespondentDataOffset > uiProjectDataOffset))
            {
                uiEnd = uiRespondentDataOffset;
            }

            // In version Four files the offset table can sit between the project section and the
            // end chosen above, and it then shortens the section further.
            if (uiDataFileVersion >= (uint)BuildFileVersions.Four && uiRespOffsetOffset < uiEnd && uiRespOffsetOffset > uiProjectDataOffset)
            {
                uiEnd = uiRespOffsetOffset;
            }

            uint uiProjectDataByteCount = uiEnd - uiProjectDataOffset;

            using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                uiProjectDataOffset, uiProjectDataByteCount, MemoryMappedFileAccess.Read))
            {
                byte[] ySectionID = new byte[8];
                acc.ReadArray(0, ySectionID, 0, 8);
                string strSectionID = Encoding.ASCII.GetString(ySectionID);

                if (string.Compare(strSectionID, BLOCK_PROJECT) != 0)
                {
                    throw new Exception("The project data header was not found at the project data offset.");
                }

                int iOffset = 8;
                // The stored section version is read past and never used; only the header version
                // affects parsing.
                acc.ReadUInt32(iOffset); //data version
                iOffset += 4;

                // A count of zero or a negative count runs the loop no times.
                int iAttrCnt = acc.ReadInt16(iOffset);
                iOffset += 2;

                for (int i = 0; i < iAttrCnt; i++)
                {
                    //attribute name
                    int iNameLen = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    // Rejects a negative name length or one longer than the bytes left in the
                    // view, before any array is allocated. A length of 0 gives an empty name.
                    CheckCount(iNameLen, 1, iOffset, acc.Capacity);

                    byte[] yAttrName = new byte[iNameLen];
                    acc.ReadArray(iOffset, yAttrName, 0, iNameLen);
                    iOffset += iNameLen;

                    string strName = Encoding.UTF8.GetString(yAttrName);

                    //attribute rank order
                    ushort usRankOrder = acc.ReadUInt16(iOffset);
                    iOffset += 2;

                    AttributeRankOrder rankorder = AttributeRankOrder.None;

                    switch (usRankOrder)
                    {
                        case 0: rankorder = AttributeRankOrder.None; break;
                        case 1: rankorder = AttributeRankOrder.Ascending; break;
                        case 2: rankorder = AttributeRankOrder.Descending; break;
                    }

                    //attribute coding method
                    ushort usCodingMethod = acc.ReadUInt16(iOffset);
                    iOffset += 2;

                    AttributeCodingMethod codingmethod = AttributeCodingMethod.FullProfileCategorical;
                    VariableDataType datatype = VariableDataType.Categorical;

                    switch (usCodingMethod)
                    {
                        case 0:
                        {
                            codingmethod = AttributeCodingMethod.FullProfileCategorical;
                            datatype = VariableDataType.Categorical;
                            break;
                        }
                        case 1:
                        {
                            codingmethod = AttributeCodingMethod.FullProfileNominalContinuous;
                            datatype = VariableDataType.CategoricalContinuous;
                            break;
                        }
                        case 2:
                        {
                            codingmethod = AttributeCodingMethod.FullProfileContinuous_Rank;
                            datatype = VariableDataType.Continuous;
                            break;
                        }
                        case 3:
                        {
                            codingmethod = AttributeCodingMethod.FullProfileDummy;
                            datatype = VariableDataType.Categorical;
                            break;
                        }
                        case 4:
                        {
                            codingmethod = AttributeCodingMethod.FullProfileDummyEffects;
                            datatype = VariableDataType.CategoricalContinuous;
                            break;
                        }
                        case 5:
                        {
                            codingmethod = AttributeCodingMethod.FullProfileContinuous_Value;
                            datatype = VariableDataType.CategoricalContinuous;
                            break;
                        }
                    }

                    // Attributes are appended in file order. The final false argument is fixed for
                    // every attribute read here.
                    model.AddAttribute(strName, datatype, codingmethod, rankorder, false);

                    short sLevelCount = acc.ReadInt16(iOffset);
                    iOffset += 2;

                    for (int k = 0; k < sLevelCount; k++)
                    {
                        //level name
                        iNameLen = acc.ReadInt32(iOffset);
                        iOffset += 4;

                        CheckCount(iNameLen, 1, iOffset, acc.Capacity);

                        yAttrName = new byte[iNameLen];
                        acc.ReadArray(iOffset, yAttrName, 0, iNameLen);
                        iOffset += iNameLen;

                        string strLevel = Encoding.UTF8.GetString(yAttrName);
                        double dValue = acc.ReadDouble(iOffset);
                        iOffset += 8;

                        // Levels are attached by the loop index i, that is, by the attribute's
                        // position in the file. This matches the attribute just added only when
                        // the model held no attributes beforehand.
                        model.AddAttributeLevel(i, strLevel, dValue);
                    }
                }

                short sInteractionCount = acc.ReadInt16(iOffset);
                iOffset += 2;

                for (int i = 0; i < sInteractionCount; i++)
                {
                    short sIdx1 = acc.ReadInt16(iOffset);
                    iOffset += 2;

                    short sIdx2 = acc.ReadInt16(iOffset);
                    iOffset += 2;

                    // Each interaction is a pair of Int16 attribute indices passed to the model
                    // without range checks.
                    model.AddInteraction(sIdx1, sIdx2);
                }

                short sFilterCount = acc.ReadInt16(iOffset);
                iOffset += 2;

                // The caller's filter list is emptied and refilled. The model, by contrast, is
                // only added to and never cleared.
                filters.Clear();

                for (int i = 0; i < sFilterCount; i++)
                {
                    short sResponseId = acc.ReadInt16(iOffset);
                    iOffset += 2;

                    ushort usComparator = acc.ReadUInt16(iOffset);
                    iOffset += 2;

                    RespondentFilterComparator comparator = RespondentFilterComparator.Equal;
                    switch (usComparator)
                    {
                        case 0:
                        {
                            comparator = RespondentFilterComparator.Equal;
                            break;
                        }
                        case 1:
                        {
                            comparator = RespondentFilterComparator.NotEqual;
                            break;
                        }
                        case 2:
                        {
                            comparator = RespondentFilterComparator.GreaterThanOrEqual;
                            break;
                        }
                        case 3:
                        {
                            comparator = RespondentFilterComparator.LessThanOrEqual;
                            break;
                        }
                        case 4:
                        {
                            comparator = RespondentFilterComparator.GreaterThan;
                            break;
                        }
                        case 5:
                        {
                            comparator = RespondentFilterComparator.LessThan;
                            break;
                        }
                    }

                    double dValue = acc.ReadDouble(iOffset);
                    iOffset += 8;


                    filters.Add(new RespondentFilter(sResponseId, comparator, dValue));
                }

                ushort usNoneOption = acc.ReadUInt16(iOffset);
                iOffset += 2;

                switch (usNoneOption)
                {
                    case 0: enumNone = ChoiceTaskNoneOption.None; break;
                    case 1: enumNone = ChoiceTaskNoneOption.Allow; break;
                    case 2: enumNone = ChoiceTaskNoneOption.Always; break;
                }

                byte byEstimateNone = acc.ReadByte(iOffset);
                iOffset += 1;

                // Any nonzero byte counts as true.
                bEstimateNone = (byEstimateNone != 0);

                ushort usCoding = acc.ReadUInt16(iOffset);
                iOffset += 2;

                switch (usCoding)
                {
                    case 0: varcoding = VariableCodingMethod.Effects; break;
                    case 1: varcoding = VariableCodingMethod.Dummy; break;
                    case 2: varcoding = VariableCodingMethod.Categorical; break;
                }
            }
        }

        /// <summary>
        /// Reads one respondent record: its weight, its per-respondent values into adZ, and one
        /// design matrix X and choice vector Y per task. For version Two with one task of 2
        /// profiles and 3 effects, the record is 4+8+4 + 8+2*(24+4) + 8 = 88 bytes, so the next
        /// record starts 88 bytes later.
        /// </summary>
        public void GetRespondent(int idx, ref double dRespWeight, ref double[] adZ, ref List<double[,]> X, ref List<double[]> Y)
        {
            if (!dicOffsets.ContainsKey(idx))
            {
                RespondentOffsetInfo info = new RespondentOffsetInfo();

                if (idx == 0)
                {
                    // Record 0 starts after the respondent section's 8-byte tag, the 4 bytes that
                    // follow it, and the 4-byte respondent count.
                    info.Offset = uiRespondentDataOffset + 8 + 4 + 4; //header section prefixes, respondent count
                }
                else
                {
                    // Needs record idx-1 to have been read already so its Length is known.
                    // Otherwise the dictionary lookup throws KeyNotFoundException.
                    info.Offset = dicOffsets[idx - 1].Offset + dicOffsets[idx - 1].Length;
                }

                info.Length = 0;

                dicOffsets[idx] = info;
            }

            // With an unknown Length of 0, the view covers everything from the record start to the
            // end of the file, and Capacity-based checks use that span.
            using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                Convert.ToInt64(dicOffsets[idx].Offset), Convert.ToInt64(dicOffsets[idx].Length), MemoryMappedFileAccess.Read))
            {
                int iOffset = 0;

                acc.ReadInt32(iOffset); //data chunk length - not used
                iOffset += 4;

                // Files older than version Two store no respondent weight, so every respondent
                // then gets a weight of 1.0.
                if (uiDataFileVersion >= (uint)BuildFileVersions.Two)
                {
                    dRespWeight = acc.ReadDouble(iOffset);
                    iOffset += 8;
                }
                else
                {
                    dRespWeight = 1.0;
                }

                if (uiDataFileVersion >= (uint)BuildFileVersions.Three)
                {
                    int iNumVars = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    CheckCount(iNumVars, 8, iOffset, acc.Capacity);

                    // With zero values, adZ keeps whatever array the caller passed in.
                    if (iNumVars > 0)
                    {
                        adZ = new double[iNumVars];
                        // Position 16 equals iOffset here, because version Three or later also
                        // passed the version Two test: 4 bytes of chunk length, 8 bytes of weight
                        // and 4 bytes of count.
                        acc.ReadArray(16, adZ, 0, iNumVars);

                        iOffset += (8 * iNumVars);
                    }
                }
                else
                {
                    adZ = null;
                }

                int iNumTasks = acc.ReadInt32(iOffset);
                iOffset += 4;

                CheckCount(iNumTasks, 8, iOffset, acc.Capacity);

                // The caller's lists are emptied and refilled with one entry per task, in file
                // order.
                X.Clear();
                Y.Clear();

                for (int i = 0; i < iNumTasks; i++)
                {
                    int iNumProfiles = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    int iNumEffects = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    CheckCount(iNumProfiles, 4, iOffset, acc.Capacity);
                    CheckCount(iNumEffects, 0, iOffset, acc.Capacity);
                    // The product is taken as long so that large counts cannot overflow int before
                    // the check. For example, 50000 profiles by 50000 effects gives 2.5e9, which
                    // exceeds int.MaxValue. The check stops the allocation of oversized matrices
                    // below.
                    CheckCount((long)iNumProfiles * iNumEffects, 8, iOffset, acc.Capacity);

                    X.Add(new double[iNumProfiles, iNumEffects]);
                    Y.Add(new double[iNumProfiles]);

                    for (int j = 0; j < iNumProfiles; j++)
                    {
                        for (int k = 0; k < iNumEffects; k++)
                        {
                            X[i][j,k] = acc.ReadDouble(iOffset);
                            iOffset += 8;
                        }

                        // Rows of a profile are stored as the effect values followed by the choice
                        // value. The choice value is a double from version Three on and an Int32
                        // before that, so the row size differs by 4 bytes.
                        if (uiDataFileVersion >= (uint)BuildFileVersions.Three)
                        {
                            Y[i][j] = acc.ReadDouble(iOffset);
                            iOffset += 8;
                        }
                        else
                        {
                            Y[i][j] = acc.ReadInt32(iOffset);
                            iOffset += 4;
                        }
                    }

                    // Older files store an 8-byte task weight after each task. This overload skips
                    // it; the overload with adTaskWeights returns it.
                    if (uiDataFileVersion < (uint)BuildFileVersions.Three)
                    {
                        //task weight - always 1 in the data file
                        iOffset += 8;
                    }
                }

                //set length for the child blocks if it's not already set
                if (dicOffsets[idx].Length == 0)
                {
                    // Stores the consumed byte count, which lets the next index compute its start.
                    // Version Four entries already have a nonzero Length from the offset table and
                    // keep it.
                    dicOffsets[idx].Length = Convert.ToUInt32(iOffset);
                }
            }
        }

        /// <summary>
        /// Same record walk as the overload above, except that the per-respondent values are
        /// skipped instead of returned.
        /// </summary>
        public void GetRespondent(int idx, ref double dRespWeight, ref List<double[,]> X, ref List<double[]> Y)
        {
            if (!dicOffsets.ContainsKey(idx))
            {
                RespondentOffsetInfo info = new RespondentOffsetInfo();

                if (idx == 0)
                {
                    info.Offset = uiRespondentDataOffset + 8 + 4 + 4; //header section prefixes, respondent count
                }
                else
                {
                    info.Offset = dicOffsets[idx - 1].Offset + dicOffsets[idx - 1].Length;
                }

                info.Length = 0;

                dicOffsets[idx] = info;
            }

            using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                Convert.ToInt64(dicOffsets[idx].Offset), Convert.ToInt64(dicOffsets[idx].Length), MemoryMappedFileAccess.Read))
            {
                int iOffset = 0;

                acc.ReadInt32(iOffset); //data chunk length - not used
                iOffset += 4;

                if (uiDataFileVersion >= (uint)BuildFileVersions.Two)
                {
                    dRespWeight = acc.ReadDouble(iOffset);
                    iOffset += 8;
                }
                else
                {
                    dRespWeight = 1.0;
                }

                if (uiDataFileVersion >= (uint)BuildFileVersions.Three)
                {
                    int iNumZ = acc.ReadInt32(iOffset);
                    // The check runs against the position after the count field, and it rejects
                    // counts that would push the skip past the view. That also keeps iNumZ * 8
                    // within int range.
                    CheckCount(iNumZ, 8, iOffset + 4, acc.Capacity);
                    iOffset += (4 + (iNumZ * 8)); 
                }

                int iNumTasks = acc.ReadInt32(iOffset);
                iOffset += 4;

                CheckCount(iNumTasks, 8, iOffset, acc.Capacity);

                X.Clear();
                Y.Clear();

                for (int i = 0; i < iNumTasks; i++)
                {
                    int iNumProfiles = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    int iNumEffects = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    CheckCount(iNumProfiles, 4, iOffset, acc.Capacity);
                    CheckCount(iNumEffects, 0, iOffset, acc.Capacity);
                    CheckCount((long)iNumProfiles * iNumEffects, 8, iOffset, acc.Capacity);

                    X.Add(new double[iNumProfiles, iNumEffects]);
                    Y.Add(new double[iNumProfiles]);

                    for (int j = 0; j < iNumProfiles; j++)
                    {
                        for (int k = 0; k < iNumEffects; k++)
                        {
                            X[i][j, k] = acc.ReadDouble(iOffset);
                            iOffset += 8;
                        }

                        if (uiDataFileVersion >= (uint)BuildFileVersions.Three)
                        {
                            Y[i][j] = acc.ReadDouble(iOffset);
                            iOffset += 8;
                        }
                        else
                        {
                            Y[i][j] = acc.ReadInt32(iOffset);
                            iOffset += 4;
                        }
                    }

                    if (uiDataFileVersion < (uint)BuildFileVersions.Three)
                    {
                        //task weight - always 1 in the data file
                        iOffset += 8;
                    }
                }

                //set length for the child blocks if it's not already set
                if (dicOffsets[idx].Length == 0)
                {
                    dicOffsets[idx].Length = Convert.ToUInt32(iOffset);
                }
            }
        }

        /// <summary>
        /// Same record walk, but it also returns one weight per task: the stored value for files
        /// older than version Three, and 1.0 for newer files, which store none.
        /// </summary>
        public void GetRespondent(int idx, ref double dRespWeight, ref List<double[,]> X, ref List<double[]> Y, ref double[] adTaskWeights)
        {
            if (!dicOffsets.ContainsKey(idx))
            {
                RespondentOffsetInfo info = new RespondentOffsetInfo();

                if (idx == 0)
                {
                    info.Offset = uiRespondentDataOffset + 8 + 4 + 4; //header section prefixes, respondent count
                }
                else
                {
                    info.Offset = dicOffsets[idx - 1].Offset + dicOffsets[idx - 1].Length;
                }

                info.Length = 0;

                dicOffsets[idx] = info;
            }

            using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                Convert.ToInt64(dicOffsets[idx].Offset), Convert.ToInt64(dicOffsets[idx].Length), MemoryMappedFileAccess.Read))
            {
                int iOffset = 0;

                acc.ReadInt32(iOffset); //data chunk length - not used
                iOffset += 4;

                if (uiDataFileVersion >= (uint)BuildFileVersions.Two)
                {
                    dRespWeight = acc.ReadDouble(iOffset);
                    iOffset += 8;
                }
                else
                {
                    dRespWeight = 1.0;
                }

                if (uiDataFileVersion >= (uint)BuildFileVersions.Three)
                {
                    int iNumZ = acc.ReadInt32(iOffset);
                    CheckCount(iNumZ, 8, iOffset + 4, acc.Capacity);
                    iOffset += (4 + (iNumZ * 8));
                }

                int iNumTasks = acc.ReadInt32(iOffset);
                iOffset += 4;

                CheckCount(iNumTasks, 8, iOffset, acc.Capacity);

                X.Clear();
                Y.Clear();

                // A new weights array is created on each call, sized to the task count already
                // checked above.
                adTaskWeights = new double[iNumTasks];

                for (int i = 0; i < iNumTasks; i++)
                {
                    int iNumProfiles = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    int iNumEffects = acc.ReadInt32(iOffset);
                    iOffset += 4;

                    CheckCount(iNumProfiles, 4, iOffset, acc.Capacity);
                    CheckCount(iNumEffects, 0, iOffset, acc.Capacity);
                    CheckCount((long)iNumProfiles * iNumEffects, 8, iOffset, acc.Capacity);

                    X.Add(new double[iNumProfiles, iNumEffects]);
                    Y.Add(new double[iNumProfiles]);

                    for (int j = 0; j < iNumProfiles; j++)
                    {
                        for (int k = 0; k < iNumEffects; k++)
                        {
                            X[i][j, k] = acc.ReadDouble(iOffset);
                            iOffset += 8;
                        }

                        if (uiDataFileVersion >= (uint)BuildFileVersions.Three)
                        {
                            Y[i][j] = acc.ReadDouble(iOffset);
                            iOffset += 8;
                        }
                        else
                        {
                            Y[i][j] = acc.ReadInt32(iOffset);
                            iOffset += 4;
                        }
                    }

                    if (uiDataFileVersion < (uint)BuildFileVersions.Three)
                    {
                        //task weight - always 1 in the data file
                        adTaskWeights[i] = acc.ReadDouble(iOffset);
                        iOffset += 8;
                    }
                    else
                    {
                        //default value = 1
                        adTaskWeights[i] = 1.0;
                    }
                }

                //set length for the child blocks if it's not already set
                if (dicOffsets[idx].Length == 0)
                {
                    dicOffsets[idx].Length = Convert.ToUInt32(iOffset);
                }
            }
        }

        /// <summary>
        /// Returns the stored ID when the ID section covers idx. Otherwise it reads the first
        /// 32-bit integer of the respondent's record and formats it in decimal. For example, a
        /// stored value of 42 yields "42".
        /// </summary>
        public string GetRespondentID(int idx)
        {
            if (lstIDs.Count > 0 && idx < lstIDs.Count)
            {
                return lstIDs[idx];
            }
            else
            {
                //no id section, read assuming it's a 32-bit integer
                if (!dicOffsets.ContainsKey(idx))
                {
                    RespondentOffsetInfo info = new RespondentOffsetInfo();

                    if (idx == 0)
                    {
                        info.Offset = uiRespondentDataOffset + 8 + 4 + 4; //header section prefixes, respondent count
                    }
                    else
                    {
                        info.Offset = dicOffsets[idx - 1].Offset + dicOffsets[idx - 1].Length;
                    }

                    info.Length = 0;

                    dicOffsets[idx] = info;
                }

                using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                    Convert.ToInt64(dicOffsets[idx].Offset), Convert.ToInt64(dicOffsets[idx].Length), MemoryMappedFileAccess.Read))
                {
                    int iId = acc.ReadInt32(0);
                    return iId.ToString();
                }
            }
        }

        /// <summary>
        /// The header is 32 bytes: an 8-byte tag, then the UInt32 version at 8 and the section
        /// offsets at 12, 16, 20, 24 and 28. The last two are read only for version Four.
        /// </summary>
        private void ReadBuildFileHeader()
        {
            using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                0, 32, MemoryMappedFileAccess.Read))
            {
                byte[] yHeader = new byte[8];
                acc.ReadArray(0, yHeader, 0, 8);

                string strHeader = Encoding.ASCII.GetString(yHeader);

                if (string.Compare(strHeader, BUILD_FILE_HEADER) != 0)
                {
                    throw new Exception("The build file contains an invalid header.");
                }

                this.uiDataFileVersion = acc.ReadUInt32(8);

                // Only the four exact values pass. For example, 0x50100, which lies between Three
                // and Four, is rejected even though the >= tests elsewhere would place it.
                switch (uiDataFileVersion)
                {
                    case (uint)BuildFileVersions.One:
                    case (uint)BuildFileVersions.Two:
                    case (uint)BuildFileVersions.Three:
                    case (uint)BuildFileVersions.Four:
                        break;
                    default:
                        throw new Exception("The build file is an unsupported version.");
                }

                this.uiProjectDataOffset = acc.ReadUInt32(12);
                this.uiRespondentDataOffset = acc.ReadUInt32(16);
                this.uiEngineDataOffset = acc.ReadUInt32(20);

                if (uiDataFileVersion >= (uint)BuildFileVersions.Four)
                {
                    this.uiRespOffsetOffset = acc.ReadUInt32(24);
                    this.uiRespIDOffset = acc.ReadUInt32(28);

                    // The offsets must be mapped first. MapRespondentIDs reads one ID for each
                    // entry that MapRespondentOffsets puts in dicOffsets.
                    this.MapRespondentOffsets();
                    this.MapRespondentIDs();
                }
            }
        }

        /// <summary>
        /// Loads the respondent offset table of a version Four file into dicOffsets as absolute
        /// offsets. Each record's length is derived from the distance to the next entry.
        /// </summary>
        private void MapRespondentOffsets()
        {
            if (uiRespOffsetOffset == 0)
            {
                throw new Exception("There is no respondent offset section.");
            }
            else
            {
                //respondent offset section ends at the first
                //section that follows
                uint uiEnd = uiRespIDOffset;

                if (uiEngineDataOffset > uiRespOffsetOffset && uiEngineDataOffset < uiEnd)
                {
                    uiEnd = uiEngineDataOffset;
                }

                if (uiRespondentDataOffset > uiRespOffsetOffset && uiRespondentDataOffset < uiEnd)
                {
                    uiEnd = uiRespondentDataOffset;
                }

                if (uiProjectDataOffset > uiRespOffsetOffset && uiProjectDataOffset < uiEnd)
                {
                    uiEnd = uiProjectDataOffset;
                }

                uint uiSectionLength = uiEnd - uiRespOffsetOffset;                

                using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                    uiRespOffsetOffset, uiSectionLength, MemoryMappedFileAccess.Read))
                {
                    byte[] ySectionID = new byte[8];
                    acc.ReadArray(0, ySectionID, 0, 8);
                    string strSectionID = Encoding.ASCII.GetString(ySectionID);

                    if (string.Compare(strSectionID, BLOCK_RESPOFST) != 0)
                    {
                        throw new Exception("The respondent offset header was not found at the proper location.");
                    }

                    //load respondent file offsets
                    dicOffsets.Clear();

                    uint uiOffset = 8;

                    // The table has no count field; every 4 bytes after the tag is one offset. For
                    // example, a 48-byte section holds (48-8)/4 = 10 entries.
                    int iNumOffsets = Convert.ToInt32(uiSectionLength - 8) / 4;

                    for (int i = 0; i < iNumOffsets; i++)
                    {
                        dicOffsets[i] = new RespondentOffsetInfo()
                            { Offset = (ulong)acc.ReadUInt32(uiOffset) };

                        uiOffset += 4;
                    }

                    // Each length is the gap to the next entry, so entries must be in ascending
                    // file order. An entry at 1000 followed by one at 1088 gives a length of 88.
                    for (int i = 0; i < iNumOffsets - 1; i++)
                    {
                        dicOffsets[i].Length = Convert.ToUInt32(dicOffsets[i + 1].Offset - dicOffsets[i].Offset);
                    }

                    // The last record is taken to run to the end of the file, so its length also
                    // counts any sections stored after it.
                    dicOffsets[iNumOffsets - 1].Length = Convert.ToUInt32(ulFileLength - dicOffsets[iNumOffsets - 1].Offset);
                }
            }
        }

        /// <summary>
        /// Reads the UTF-8 respondent ID strings of a version Four file into lstIDs and decides
        /// NumericRespondentIDs.
        /// </summary>
        private void MapRespondentIDs()
        {
            if (uiRespIDOffset == 0)
            {
                throw new Exception("There is no respondent id section.");
            }
            else
            {
                //respondent id section ends at the first
                //section that follows
                ulong ulEnd = ulFileLength;

                if (uiEngineDataOffset > uiRespIDOffset && uiEngineDataOffset < ulEnd)
                {
                    ulEnd = uiEngineDataOffset;
                }

                if (uiRespondentDataOffset > uiRespIDOffset && uiRespondentDataOffset < ulEnd)
                {
                    ulEnd = uiRespondentDataOffset;
                }

                if (uiProjectDataOffset > uiRespIDOffset && uiProjectDataOffset < ulEnd)
                {
                    ulEnd = uiProjectDataOffset;
                }

                if (uiRespOffsetOffset > uiRespIDOffset && uiRespOffsetOffset < ulEnd)
                {
                    ulEnd = uiRespOffsetOffset;
                }

                uint uiSectionLength = Convert.ToUInt32(ulEnd - uiRespIDOffset);

                using (MemoryMappedViewAccessor acc = mmf.CreateViewAccessor(
                    uiRespIDOffset, uiSectionLength, MemoryMappedFileAccess.Read))
                {
                    byte[] ySectionID = new byte[8];
                    acc.ReadArray(0, ySectionID, 0, 8);
                    string strSectionID = Encoding.ASCII.GetString(ySectionID);

                    if (string.Compare(strSectionID, BLOCK_RESPDTID) != 0)
                    {
                        throw new Exception("The respondent offset header was not found at the proper location.");
                    }

                    //read respondent ids
                    lstIDs.Clear();

                    uint uiOffset = 8; //skip header

                    // The ID count is not stored in this section, so it is taken from the offset
                    // table. This is why this method has to run after MapRespondentOffsets.
                    int iNumIDs = dicOffsets.Count;

                    for (int i = 0; i < iNumIDs; i++)
                    {
                        uint uiStrLen = acc.ReadUInt32(uiOffset);
                        uiOffset += 4;

                        // Rejects a string length that exceeds the bytes left in the section
                        // before allocating the buffer.
                        CheckCount(uiStrLen, 1, uiOffset, acc.Capacity);

                        byte[] yString = new byte[uiStrLen];
                        acc.ReadArray(uiOffset, yString, 0, Convert.ToInt32(uiStrLen));
                        uiOffset += uiStrLen;

                        lstIDs.Add(Encoding.UTF8.GetString(yString));

                        uint uiID;
                        // Parsing as uint means that "0042" counts as numeric, while "-5", "A12"
                        // and an empty ID do not. A single non-numeric ID clears the flag for the
                        // whole file.
                        if (!uint.TryParse(lstIDs[i], out uiID))
                        {
                            NumericRespondentIDs = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws when a count is negative, or when lCount items of lItemSize bytes would not fit
        /// between lOffset and lCapacity. Dividing the free space, instead of multiplying the
        /// count, avoids overflow. For example, count 10, size 8, offset 16 and capacity 80 give
        /// (80-16)/8 = 8, so it throws. An item size of 0 checks only the sign.
        /// </summary>
        private static void CheckCount(long lCount, long lItemSize, long lOffset, long lCapacity)
        {
            if (lCount < 0 || (lItemSize > 0 && lCount > (lCapacity - lOffset) / lItemSize))
            {
                throw new Exception("The build file contains an invalid count or length.");
            }
        }

        /// <summary>
        /// Releases the map once; later calls find it null and do nothing. The finalizer also calls
        /// this method, and nothing suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            if (mmf != null)
            {
                mmf.Dispose();
                mmf = null;
            }
        }
    }
}
