/*
 * Reads a binary build file through a read-only memory-mapped view of the whole file. Open maps
 * the file and parses the fixed header, which holds a version number and the absolute offsets of
 * each section; for version 0x00010100 it also builds the per-respondent offset table and the ID
 * list at that point. Each section is bounded by the nearest header offset that starts after it,
 * and each begins with an eight-byte ASCII tag that is checked before its contents are read.
 * ReadProjectData fills an attribute model and also stores the included-level count that the
 * 0x00010000 respondent layout needs, so for those files it must run before GetRespondent.
 * Respondents are read one at a time by zero-based index, and their offsets and lengths are cached
 * in a dictionary as they become known.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using System.IO.MemoryMappedFiles;
using System.Text;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Analysis.Build.Acbc.Legacy
{
    /// <summary>
    /// Class representing a build file contents.
    /// </summary>
    public class AcbcBuildFileReader : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Total file size in bytes, used as the end of any section that no later section bounds.
        /// </summary>
        private ulong ulFileLength;
        /// <summary>
        /// Read-only mapping of the whole file; every view in this class is cut from it, and Close
        /// sets it to null.
        /// </summary>
        private MemoryMappedFile mmf;
        /// <summary>
        /// Format version read from the header; only 0x00010000 and 0x00010100 get past
        /// ReadBuildFileHeader, and code elsewhere tests it with == or &gt;=.
        /// </summary>
        private uint uiDataFileVersion;
        /// <summary>
        /// Absolute byte offsets of the sections, taken from the header. Zero means a section is
        /// absent, which EngineSettings and the map methods test for; the two respondent-table
        /// offsets stay zero for 0x00010000 files.
        /// </summary>
        private uint uiProjectDataOffset;
        private uint uiRespondentDataOffset;
        private uint uiEngineDataOffset;
        private uint uiRespOffsetOffset;
        private uint uiRespIDOffset;
        /// <summary>
        /// Sum of the level counts of all attributes, set by ReadProjectData; the 0x00010000
        /// respondent layout stores one byte per included level and relies on this value.
        /// </summary>
        private int iNumIncludedLevels;

        /// <summary>
        /// Cache keyed by zero-based respondent index. For 0x00010100 files MapRespondentOffsets
        /// fills every entry up front; for older files GetRespondent and GetRespondentID add
        /// entries one by one, each starting where the previous one ended.
        /// </summary>
        private readonly Dictionary<Int32, RespondentOffsetInfo> dicOffsets = new Dictionary<int, RespondentOffsetInfo>();
        /// <summary>
        /// Respondent IDs in index order, filled only for 0x00010100 files by MapRespondentIDs;
        /// GetRespondentID falls back to reading the respondent record when this list is empty.
        /// </summary>
        private readonly List<string> lstIDs = new List<string>();
        #endregion Private Fields

        #region Private Nested Classes

        /// <summary>
        /// Where one respondent record sits in the file: Offset is an absolute file position and
        /// Length its byte count, with zero meaning not yet measured. A zero length also makes the
        /// view over the record run to the end of the file.
        /// </summary>
        private class RespondentOffsetInfo
        {
            public ulong Offset { get; set; }

            public uint Length { get; set; }
        }

        #endregion Private Nested Classes

        #region Public Properties

        /// <summary>
        /// Are the respondent IDs numeric?
        /// </summary>
        public bool NumericRespondentIDs { get; private set; }

        /// <summary>
        /// Get the number of respondents.
        /// </summary>
        public int NumRespondents
        {
            get
            {
                // Newer files hold one offset entry per respondent, so the count comes from the
                // table filled at Open. Older files keep the count in the respondent section
                // header after the tag and a four-byte section length, and it is re-read on every
                // access.
                if (uiDataFileVersion >= 0x00010100)
                {
                    return dicOffsets.Count;
                }
                else
                {
                    using (MemoryMappedViewAccessor vaRespHeader = mmf.CreateViewAccessor(uiRespondentDataOffset, 32,
                                                                                        MemoryMappedFileAccess.Read))
                    {
                        byte[] data = new byte[8];
                        vaRespHeader.ReadArray(0, data, 0, 8);

                        // The tag is checked on every call, so a wrong respondent offset fails
                        // here rather than returning an arbitrary count.
                        if (String.Compare(Encoding.ASCII.GetString(data), "RESPDATA") != 0)
                        {
                            throw new Exception("The respondent data header was not found at the proper location.");
                        }

                        return (vaRespHeader.ReadInt32(12));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the engine settings, if any.
        /// </summary>
        /// <value>
        /// If there is an engine data section, being its contents as a simple collection
        /// of bytes. If there is no engine data section, null is returned.
        /// </value>
        public byte[] EngineSettings
        {
            get
            {
                // A zero offset marks that the file has no engine section.
                if (uiEngineDataOffset == 0)
                {
                    return null;
                }
                // Read the entire engine data section.
                {
                    // The engine section runs up to the closest section after it, or to the end
                    // of the file when no section follows it.
                    ulong ulEnd = ulFileLength;
                    if ((uiRespondentDataOffset < ulEnd) && (uiRespondentDataOffset > uiEngineDataOffset))
                    {
                        ulEnd = uiRespondentDataOffset;
                    }
                    if ((uiRespOffsetOffset < ulEnd) && (uiRespOffsetOffset > uiEngineDataOffset))
                    {
                        ulEnd = uiRespOffsetOffset;
                    }
                    if ((uiRespIDOffset < ulEnd) && (uiRespIDOffset > uiEngineDataOffset))
                    {
                        ulEnd = uiRespIDOffset;
                    }
                    if ((uiProjectDataOffset < ulEnd) && (uiProjectDataOffset > uiEngineDataOffset))
                    {
                        ulEnd = uiProjectDataOffset;
                    }
                    // Example: engine at 1000, respondents at 5000, project data at 200, file 9000
                    // bytes long; only 5000 lies after 1000 and before 9000, so 4000 bytes are
                    // copied. Convert.ToUInt32 throws if the span exceeds the uint range.
                    uint uiLength = Convert.ToUInt32(ulEnd - uiEngineDataOffset);
                    using (MemoryMappedViewAccessor vaEngineData = mmf.CreateViewAccessor(uiEngineDataOffset, uiLength,
                                                                           MemoryMappedFileAccess.Read))
                    {
                        byte[] result = new byte[uiLength];
                        vaEngineData.ReadArray(0, result, 0, Convert.ToInt32(uiLength));

                        return result;
                    }
                }
            }
        }
        #endregion Public Properties

        #region Constructor/Destructor
        /// <summary>
        /// Private so readers come only from Open, which sets the file length and mapping. IDs
        /// count as numeric until MapRespondentIDs finds one that does not parse.
        /// </summary>
        private AcbcBuildFileReader() 
        {
            NumericRespondentIDs = true;
        }

        /// <summary>
        /// Releases the mapping if Dispose or Close was never called; Close tolerates being run
        /// more than once.
        /// </summary>
        ~AcbcBuildFileReader()
        {
            Close();
        }
        #endregion Constructor/Destructor

        #region Public Methods
        /// <summary>
        /// Open and return a new build file reader.
        /// </summary>
        /// <param name="strFile">
        /// A string containing the name and path of the file.
        /// </param>
        public static AcbcBuildFileReader Open(string strFile)
        {
            if (!File.Exists(strFile))
            {
                throw new FileNotFoundException("The following file does not exist: " + strFile);
            }

            FileInfo fi = new FileInfo(strFile);
            AcbcBuildFileReader result = new AcbcBuildFileReader {ulFileLength = Convert.ToUInt64(fi.Length)};
            // Maps the whole file read-only; a new GUID as the map name means opening the same
            // file twice does not clash on the name.
            result.mmf = MemoryMappedFile.CreateFromFile(strFile, FileMode.Open, Guid.NewGuid().ToString(), fi.Length,
                MemoryMappedFileAccess.Read);

            // Parsing the header here means a returned reader already knows its section offsets
            // and, for 0x00010100 files, its respondent offsets and IDs; an invalid header makes
            // Open throw.
            result.ReadBuildFileHeader();

            return result;
        }

        /// <summary>
        /// Read the project data.
        /// </summary>
        /// <param name="model">
        /// An object implementing the IAttributeModel interface to be filled in.
        /// </param>
        /// <param name="omissions">
        /// A list of omission options for each included attribute to be filled in.
        /// </param>
        /// <param name="bScreenerParameter">
        /// True if the last parameter is the screening parameter.
        /// </param>
        /// <param name="iSummedAttribute">
        /// The attribute that will appear first in parameter extraction.
        /// </param>
        public void ReadProjectData(ref IAttributeModel model, ref List<AcbcOmittedLevelOption> omissions,
            ref bool bScreenerParameter, ref int iSummedAttribute)
        {
            // The view spans from the project section to the nearest section after it. Starting
            // from the engine offset, the respondent offset is taken when there is no engine
            // section or it lies between project and engine data; newer files also check the
            // respondent-offset table. Example: project at 32, respondents at 4000 and no engine
            // section give a 3968-byte view.
            uint uiMapLength = uiEngineDataOffset;
            if (uiEngineDataOffset == 0 ||
                ((uiRespondentDataOffset < uiMapLength) && (uiRespondentDataOffset > uiProjectDataOffset)))
            {
                uiMapLength = uiRespondentDataOffset;
            }
            if ((uiDataFileVersion >= 0x00010100) &&
                (uiRespOffsetOffset < uiMapLength) && (uiRespOffsetOffset > uiProjectDataOffset))
            {
                uiMapLength = uiRespOffsetOffset;
            }
            // NOTE If we ever add a section after the project data, we need to check for it here.
            uiMapLength -= uiProjectDataOffset;

            using (
                MemoryMappedViewAccessor vaProjectData = mmf.CreateViewAccessor(uiProjectDataOffset,
                    uiMapLength, MemoryMappedFileAccess.Read))
            {
                byte[] data = new byte[8];

                // Read the PROJDATA tag
                vaProjectData.ReadArray(0, data, 0, 8);

                // Checking tag.
                if (String.Compare(Encoding.ASCII.GetString(data), "PROJDATA") != 0)
                {
                    throw new Exception("The project data header was not found at the project data offset.");
                }

                // File position indicator.
                int iPos = 8;

                // Read the project data length.
                vaProjectData.ReadUInt32(iPos);
                // The section length is read and discarded; the view size comes from the header
                // offsets instead. Every field below is read at an explicit position advanced by
                // its size, so the read order must match the file layout exactly.
                iPos += sizeof (UInt32);

                // Read the included attribute count.
                int iNumAttributes = vaProjectData.ReadInt16(iPos);
                iPos += sizeof (Int16);

                // omissions is replaced with a new list, and the included-level total restarts at
                // zero so a repeat call does not add to an earlier count.
                omissions = new List<AcbcOmittedLevelOption>();
                iNumIncludedLevels = 0;
                // Each attribute record is an int32 label byte count, the UTF-8 label, uint16
                // ordering, uint16 coding algorithm, uint16 omission code and int16 level count,
                // then per level an int32 label byte count, the UTF-8 label and a double value.
                for (int i = 0; i < iNumAttributes; i++)
                {
                    // Read the attribute label.
                    int iLabelLen = vaProjectData.ReadInt32(iPos);
                    iPos += sizeof (Int32);
                    // Rejects a negative label length or one that runs past the view before any
                    // array is allocated.
                    CheckLength(vaProjectData, iPos, iLabelLen);
                    byte[] btLabel = new byte[iLabelLen];
                    vaProjectData.ReadArray(iPos, btLabel, 0, iLabelLen);
                    iPos += iLabelLen;

                    string strAttribLabel = Encoding.UTF8.GetString(btLabel);

                    // Read the attribute ordinality.
                    UInt16 ordering = vaProjectData.ReadUInt16(iPos);
                    iPos += sizeof (UInt16);
                    AttributeRankOrder attribOrder = AttributeRankOrder.None;
                    // Unknown ordering codes keep the default of None.
                    switch (ordering)
                    {
                        case 0:
                            attribOrder = AttributeRankOrder.None;
                            break;
                        case 1:
                            attribOrder = AttributeRankOrder.BestToWorst;
                            break;
                        case 2:
                            attribOrder = AttributeRankOrder.WorstToBest;
                            break;
                    }

                    // Read the attribute coding algorithm.
                    UInt16 algorithm = vaProjectData.ReadUInt16(iPos);
                    iPos += sizeof (UInt16);
                    AttributeCodingMethod method = AttributeCodingMethod.Linear;
                    VariableType type = VariableType.Nominal;
                    // Each code sets both the coding method and the variable type; an unknown code
                    // leaves Linear with Nominal.
                    switch (algorithm)
                    {
                        case 0:
                            method = AttributeCodingMethod.PartWorth;
                            type = VariableType.Nominal;
                            break;
                        case 1:
                            method = AttributeCodingMethod.Linear;
                            type = VariableType.Ordinal;
                            break;
                        case 2:
                            method = AttributeCodingMethod.UserSpecified;
                            type = VariableType.Numeric;
                            break;
                        case 3:
                            method = AttributeCodingMethod.Excluded;
                            type = VariableType.Nominal;
                            break;
                        case 4:
                            method = AttributeCodingMethod.LogLinear;
                            type = VariableType.Ordinal;
                            break;
                        case 5:
                            method = AttributeCodingMethod.Piecewise;
                            type = VariableType.Ordinal;
                            break;
                    }

                    // Read the omitted level option.
                    UInt16 omitted = vaProjectData.ReadUInt16(iPos);
                    iPos += sizeof (UInt16);
                    // An unrecognised code adds nothing to omissions.
                    switch (omitted)
                    {
                        case 0:
                            omissions.Add(AcbcOmittedLevelOption.NoLevelsOmitted);
                            break;
                        case 1:
                            omissions.Add(AcbcOmittedLevelOption.LevelsOmitted);
                            break;
                        case 2:
                            omissions.Add(AcbcOmittedLevelOption.WorstLevelsOmitted);
                            break;
                        case 3:
                            omissions.Add(AcbcOmittedLevelOption.NotAvailableOmitted);
                            break;
                    }

                    // model.Count - 1 indexes the attribute just added; model[i] below addresses
                    // the same attribute only if the model was empty when the call began.
                    model.Add(new Attribute(strAttribLabel, attribOrder, false, type));
                    model.AttributeCodingMethods[model.Count - 1] = method;

                    // Read the included levels count.
                    Int16 iLevelsCount = vaProjectData.ReadInt16(iPos);
                    iPos += sizeof (Int16);

                    // Levels are appended in file order to the attribute added above.
                    for (int j = 0; j < iLevelsCount; j++)
                    {
                        iLabelLen = vaProjectData.ReadInt32(iPos);
                        iPos += sizeof (Int32);
                        CheckLength(vaProjectData, iPos, iLabelLen);
                        btLabel = new byte[iLabelLen];
                        vaProjectData.ReadArray(iPos, btLabel, 0, iLabelLen);
                        iPos += iLabelLen;

                        string strLevelLabel = Encoding.UTF8.GetString(btLabel);

                        double dValue = vaProjectData.ReadDouble(iPos);
                        iPos += sizeof (double);

                        model[i].Add(new AttributeLevel(strLevelLabel, dValue));
                    }

                    // Example: attributes with 3, 4 and 2 levels leave iNumIncludedLevels at 9,
                    // the flag count each 0x00010000 respondent record carries.
                    iNumIncludedLevels += iLevelsCount;
                }
                // Read the interactions count.
                Int16 iNumInteractions = vaProjectData.ReadInt16(iPos);
                iPos += sizeof (Int16);

                // Each interaction is a pair of int16 attribute indexes, passed on as read.
                for (int i = 0; i < iNumInteractions; i++)
                {
                    // Read the attribute pair.
                    short shAttrib1 = vaProjectData.ReadInt16(iPos);
                    iPos += sizeof (Int16);
                    short shAttrib2 = vaProjectData.ReadInt16(iPos);
                    iPos += sizeof (Int16);

                    model.Interactions.Add(new AttributeInteraction(shAttrib1, shAttrib2));
                }

                // Only 0x00010000 files carry block data; each block is 12 bytes (an int32 and a
                // double) and a trailing int16 follows, all skipped. Example: 3 blocks advance
                // iPos by 2 + 36 + 2 = 40 bytes.
                if (uiDataFileVersion == 0x00010000)
                {
                    // Read the block count.
                    Int16 iNumBlocks = vaProjectData.ReadInt16(iPos);
                    iPos += sizeof (Int16);

                    for (int i = 0; i < iNumBlocks; i++)
                    {
                        iPos += 4; // int32UseForCBC;
                        iPos += 8; // double dProhibitProb;
                    }

                    iPos += 2; // short shUseForCBCTasks
                }

                // Finally, read the screener data.
                byte bScreenData = vaProjectData.ReadByte(iPos);
                iPos += 1; // byte bScreenData;

                // Any nonzero byte counts as true; the int32 that follows goes to
                // iSummedAttribute.
                bScreenerParameter = bScreenData != 0;
                iSummedAttribute = vaProjectData.ReadInt32(iPos);
                iPos += sizeof (Int32); // int32 iScreenerParameterAttribute;
            }
        }

        /// <summary>
        /// Get a respondent using a zero-based index.
        /// </summary>
        /// <param name="idx">
        /// The zero-based respondent index.
        /// </param>
        /// <param name="resp">
        /// A respondent object to return the respondent in.
        /// </param>
        public void GetRespondent(int idx, ref AcbcBuildRespondent resp)
        {
            // Records are found by chaining: index 0 starts just past the respondent section
            // header, and any other index starts where the previous cached record ended. An
            // uncached index therefore needs idx - 1 cached already, so for 0x00010000 files
            // respondents are read in ascending order from 0.
            if (!dicOffsets.ContainsKey(idx))
            {
                RespondentOffsetInfo tempRespInfo = new RespondentOffsetInfo();
                if (idx == 0)
                {
                    // 8 + 4 + 4 = 16 bytes past the section start; example: respondents at 5000
                    // put respondent 0 at 5016.
                    tempRespInfo.Offset = uiRespondentDataOffset + (
                                                            8 + // RESPDATA
                                                            4 + // int32 iRespDataLength
                                                            4); // int32 iNumRespondents
                }
                else
                {
                    tempRespInfo.Offset = dicOffsets[idx - 1].Offset + dicOffsets[idx - 1].Length;
                }
                // Zero marks the length as unknown; the view below then runs to the end of the
                // file and the length is set once the record has been parsed.
                tempRespInfo.Length = 0;
                dicOffsets[idx] = tempRespInfo;
            }

            // 0x00010100 records start with a four-byte respondent version, which is skipped;
            // AcbcBuildRespondent.Deserialize is then given the view and its returned byte count
            // is added to the position. The ID comes from the list read at Open rather than from
            // the record.
            if (uiDataFileVersion >= 0x00010100)
            {
                // Read the respondent.
                using (MemoryMappedViewAccessor vaRespondent = mmf.CreateViewAccessor(
                                    Convert.ToInt64(dicOffsets[idx].Offset),
                                    Convert.ToInt64(dicOffsets[idx].Length),
                                    MemoryMappedFileAccess.Read))
                {
                    long lPos = 0;
                    vaRespondent.ReadInt32(lPos); // Respondent version
                    lPos += 4;

                    resp = new AcbcBuildRespondent {ID = lstIDs[idx]};
                    lPos += resp.Deserialize(vaRespondent);
                    // Only a length not yet known is filled in, with the bytes consumed, so the
                    // next index can be chained from it.
                    if (dicOffsets[idx].Length == 0)
                    {
                        dicOffsets[idx].Length = Convert.ToUInt32(lPos);
                    }
                }
            }
            else
            {
                using (MemoryMappedViewAccessor vaRespondent = mmf.CreateViewAccessor(
                                    Convert.ToInt64(dicOffsets[idx].Offset),
                                    Convert.ToInt64(dicOffsets[idx].Length),
                                    MemoryMappedFileAccess.Read))
                {
                    long lPos = 0;

                    // 0x00010000 records hold an int32 ID, a double weight, one byte per included
                    // level, constraints and tasks, with no demographics.
                    resp = new AcbcBuildRespondent {ID = vaRespondent.ReadInt32(lPos).ToString()};
                    lPos += sizeof (Int32);

                    resp.Weight = vaRespondent.ReadDouble(lPos);
                    lPos += sizeof (double);

                    resp.Demographics = null;

                    // Needs iNumIncludedLevels from ReadProjectData; the position advances one
                    // byte per flag.
                    resp.IncludedLevels = new bool[iNumIncludedLevels];
                    vaRespondent.ReadArray(lPos, resp.IncludedLevels, 0, iNumIncludedLevels);
                    lPos += resp.IncludedLevels.Length;

                    Int16 shNumConstraints = vaRespondent.ReadInt16(lPos);
                    int iNumConstraints = shNumConstraints;
                    lPos += sizeof (Int16);

                    // Each constraint holds an int16 type and an int16 attribute. Type 0 is a
                    // level constraint with two int16 levels and a fixed LessThan comparator; any
                    // other type is LinearZero with an int16 comparator code, 0 meaning LessThan
                    // and any other value GreaterThan. A count of zero or less leaves Constraints
                    // null.
                    if (iNumConstraints > 0)
                    {
                        resp.Constraints = new AcbcConstraint[iNumConstraints];
                        for (int i = 0; i < iNumConstraints; i++)
                        {
                            Int16 shType = vaRespondent.ReadInt16(lPos);
                            lPos += sizeof (Int16);

                            int iAttribute = vaRespondent.ReadInt16(lPos);
                            lPos += sizeof (Int16);

                            if (shType == 0)
                            {
                                resp.Constraints[i] = new AcbcConstraint
                                {
                                    Type = AcbcConstraintType.Level,
                                    Comparator = AcbcConstraintComparator.LessThan,
                                    Attribute = iAttribute
                                };

                                resp.Constraints[i].Level1 = vaRespondent.ReadInt16(lPos);
                                lPos += sizeof (Int16);

                                resp.Constraints[i].Level2 = vaRespondent.ReadInt16(lPos);
                                lPos += sizeof (Int16);
                            }
                            else
                            {
                                resp.Constraints[i] = new AcbcConstraint
                                {
                                    Type = AcbcConstraintType.LinearZero,
                                    Attribute = iAttribute
                                };

                                Int16 shComparator = vaRespondent.ReadInt16(lPos);
                                lPos += sizeof (Int16);

                                resp.Constraints[i].Comparator = (shComparator == 0)
                                        ? AcbcConstraintComparator.LessThan
                                        : AcbcConstraintComparator.GreaterThan;
                            }
                        }
                    }
                    else
                    {
                        resp.Constraints = null;
                    }

                    // Read the tasks.
                    Int32 iNumTasks = vaRespondent.ReadInt32(lPos);
                    lPos += sizeof (Int32);
                    // A task count of zero or less leaves Tasks null. Example for the minimum
                    // check below: 3 tasks need 3 × (2 + 4 + 4 + 8) = 54 bytes left in the view,
                    // and the long cast keeps large counts from overflowing int.
                    if (iNumTasks > 0)
                    {
                        // Each task holds at least its type, row and column counts and task error.
                        CheckLength(vaRespondent, lPos,
                            (long)iNumTasks * (sizeof (Int16) + sizeof (Int32) + sizeof (Int32) + sizeof (double)));
                        resp.Tasks = new AcbcBuildRespondent.Task[iNumTasks];
                        for (int i = 0; i < iNumTasks; i++)
                        {
                            resp.Tasks[i] = new AcbcBuildRespondent.Task();
                            // Read the task type.
                            Int16 shTaskType = vaRespondent.ReadInt16(lPos);
                            lPos += sizeof (Int16);
                            // Unknown task type codes leave Type at its default.
                            switch (shTaskType)
                            {
                                case 0x0000:
                                    resp.Tasks[i].Type = AcbcTaskType.BYO;
                                    break;
                                case 0x0001:
                                    resp.Tasks[i].Type = AcbcTaskType.Screener;
                                    break;
                                case 0x0002:
                                    resp.Tasks[i].Type = AcbcTaskType.Standard;
                                    break;
                            }

                            // Read the rows.
                            Int32 iRows = vaRespondent.ReadInt32(lPos);
                            lPos += sizeof (Int32);

                            // Read the columns.
                            Int32 iCols = vaRespondent.ReadInt32(lPos);
                            lPos += sizeof (Int32);

                            // Negative sizes are rejected, then the whole matrix is checked before
                            // allocation: each row is iCols doubles plus an int32 choice value.
                            // Example: 4 rows by 5 columns need 4 × (40 + 4) = 176 bytes.
                            if (iRows < 0 || iCols < 0)
                            {
                                throw new Exception("The build file contains an invalid task size.");
                            }
                            CheckLength(vaRespondent, lPos,
                                (long)iRows * ((long)iCols * sizeof (double) + sizeof (int)));

                            // Read the task matrix.
                            resp.Tasks[i].X = Extensions.Core.MatrixExtensions.AllocateMatrix<double>(iRows, iCols);
                            resp.Tasks[i].Y = new double[iRows];

                            // Rows are stored interleaved: a row's doubles go to X and the int32
                            // that follows goes to Y as a double.
                            for (int j = 0; j < iRows; j++)
                            {
                                for (int k = 0; k < iCols; k++)
                                {
                                    resp.Tasks[i].X[j][k] = vaRespondent.ReadDouble(lPos);
                                    lPos += sizeof (double);
                                }
                                resp.Tasks[i].Y[j] = vaRespondent.ReadInt32(lPos);
                                lPos += sizeof (int);
                            }

                            // Skip the TaskError
                            lPos += sizeof (double);
                        }
                    }
                    else
                    {
                        resp.Tasks = null;
                    }
                    // As in the newer branch, the consumed byte count becomes the record length
                    // only when it was not yet known.
                    if (dicOffsets[idx].Length == 0)
                    {
                        dicOffsets[idx].Length = Convert.ToUInt32(lPos);
                    }
                }
            }
        }

        /// <summary>
        /// Get a respondent's ID using a zero-based index.
        /// </summary>
        /// <param name="idx">
        /// The zero-based respondent index.
        /// </param>
        public string GetRespondentID(int idx)
        {
            // For 0x00010100 files the ID list answers directly. Otherwise the ID is the int32 at
            // the start of the record, reached by the same chained offset lookup as GetRespondent,
            // so a new idx also needs idx - 1 cached.
            if (lstIDs.Count > 0 && idx < lstIDs.Count)
            {
                return lstIDs[idx];
            }

            if (!dicOffsets.ContainsKey(idx))
            {
                RespondentOffsetInfo tempRespInfo = new RespondentOffsetInfo();
                if (idx == 0)
                {
                    // RESPDATA plus the data length and the respondent count.
                    tempRespInfo.Offset = uiRespondentDataOffset + 8 + 4 + 4;
                }
                else
                {
                    tempRespInfo.Offset = dicOffsets[idx - 1].Offset + dicOffsets[idx - 1].Length;
                }
                tempRespInfo.Length = 0;
                dicOffsets[idx] = tempRespInfo;
            }

            // Read the respondent.
            using (MemoryMappedViewAccessor vaRespondent = mmf.CreateViewAccessor(
                                   Convert.ToInt64(dicOffsets[idx].Offset),
                                   Convert.ToInt64(dicOffsets[idx].Length),
                                   MemoryMappedFileAccess.Read))
            {
                // Only the first four bytes are read, so the record body is not parsed and its
                // length stays as it was.
                Int32 iId = vaRespondent.ReadInt32(0);
                return iId.ToString();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Ensure a length read from the file fits in the remainder of the view.
        /// </summary>
        private static void CheckLength(UnmanagedMemoryAccessor va, long lPos, long lLength)
        {
            // Compares against the space left instead of adding lPos and lLength, so large values
            // cannot overflow. Example: capacity 100, position 96 and length 8 fail because 8
            // exceeds the 4 bytes left.
            if (lLength < 0 || lPos < 0 || lLength > va.Capacity - lPos)
            {
                throw new Exception("The build file contains an invalid length.");
            }
        }

        /// <summary>
        /// Read the build file header.
        /// </summary>
        private void ReadBuildFileHeader()
        {
            // The header is 32 bytes: an eight-byte ASCII tag, a uint32 version at byte 8, then
            // uint32 section offsets at 12, 16 and 20, plus 24 and 28 for 0x00010100.
            using (MemoryMappedViewAccessor vaBuildHeader = mmf.CreateViewAccessor(0, 32, MemoryMappedFileAccess.Read))
            {
                // Read the ACBCBILD tag and compare.
                byte[] data = new byte[8];
                vaBuildHeader.ReadArray(0, data, 0, 8);
                if (String.Compare(Encoding.ASCII.GetString(data), "ACBCBILD") != 0)
                {
                    throw new Exception("The build file contains an invalid header.");
                }

                // Read the version.
                uiDataFileVersion = vaBuildHeader.ReadUInt32(8);
                switch (uiDataFileVersion)
                {
                    case 0x00010000:
                        // Read the offset of the project data section.
                        uiProjectDataOffset = vaBuildHeader.ReadUInt32(12);

                        // Read the offset of the respondent data section.
                        uiRespondentDataOffset = vaBuildHeader.ReadUInt32(16);

                        // Read the offset of the engine data section.
                        uiEngineDataOffset = vaBuildHeader.ReadUInt32(20);
                        break;
                    // 0x00010100 adds the respondent offset and ID tables, both read now so
                    // respondent counts and IDs are known before any respondent is read.
                    case 0x00010100:
                        // Read the offset of the project data section.
                        uiProjectDataOffset = vaBuildHeader.ReadUInt32(12);

                        // Read the offset of the respondent data section.
                        uiRespondentDataOffset = vaBuildHeader.ReadUInt32(16);

                        // Read the offset of the engine data section.
                        uiEngineDataOffset = vaBuildHeader.ReadUInt32(20);

                        // Read the offset of the respondent offset section.
                        uiRespOffsetOffset = vaBuildHeader.ReadUInt32(24);

                        // Read the offset of the respondent id section.
                        uiRespIDOffset = vaBuildHeader.ReadUInt32(28);

                        // Map the respondent offsets into a list.
                        MapRespondentOffsets();
                        // Must follow MapRespondentOffsets, because the number of IDs read equals
                        // the number of offset entries.
                        MapRespondentIDs();
                        break;
                    // Any other version makes Open fail.
                    default:
                        throw new Exception("The build file is an unsupported version.");
                }
            }
        }

        /// <summary>
        /// Map the respondent ofsets.
        /// </summary>
        private void MapRespondentOffsets()
        {
            // The offset table is required for 0x00010100 files, so a zero offset throws.
            if (uiRespOffsetOffset == 0)
            {
                throw new Exception("There is no respondent offset section.");
            }

            // The table ends at the nearest section start after it: the ID table's offset, lowered
            // to any engine, respondent or project offset that falls between the two.
            uint uiMapLength = uiRespIDOffset;
            if ((uiEngineDataOffset > uiRespOffsetOffset) && (uiEngineDataOffset < uiMapLength))
            {
                uiMapLength = uiEngineDataOffset;
            }
            if ((uiRespondentDataOffset > uiRespOffsetOffset) && (uiRespondentDataOffset < uiMapLength))
            {
                uiMapLength = uiRespondentDataOffset;
            }
            if ((uiProjectDataOffset > uiRespOffsetOffset) && (uiProjectDataOffset < uiMapLength))
            {
                uiMapLength = uiProjectDataOffset;
            }

            uiMapLength -= uiRespOffsetOffset;

            using (MemoryMappedViewAccessor vaOffsetHeader = mmf.CreateViewAccessor(uiRespOffsetOffset, uiMapLength,
                                                                    MemoryMappedFileAccess.Read))
            {
                byte[] data = new byte[8];
                // Read the RESPOFST tag.
                vaOffsetHeader.ReadArray(0, data, 0, 8);
                if (String.Compare(Encoding.ASCII.GetString(data), "RESPOFST") != 0)
                {
                    throw new Exception("The respondent offset header was not found at the proper location.");
                }

                dicOffsets.Clear();
                UInt32 uiPos = 8;
                // After the eight-byte tag the table is a run of uint32 absolute offsets, one per
                // respondent. Example: a 20-byte span holds (20 - 8) / 4 = 3 offsets.
                int iNumOffsets = Convert.ToInt32(uiMapLength - 8) / 4;
                for (int i = 0; i < iNumOffsets; i++)
                {
                    dicOffsets[i] = new RespondentOffsetInfo { Offset = vaOffsetHeader.ReadUInt32(uiPos) };
                    uiPos += sizeof (UInt32);
                }

                // Set the lengths
                for (int i = 0; i < iNumOffsets - 1; i++)
                {
                    // Each length is the gap to the next record's offset, and the last record runs
                    // to the end of the file. Example: offsets 100, 350 and 600 in a 1000-byte
                    // file give lengths 250, 250 and 400.
                    dicOffsets[i].Length = Convert.ToUInt32(dicOffsets[i + 1].Offset - dicOffsets[i].Offset);
                }
                // NOTE The final respondent runs to the end of the file.
                dicOffsets[iNumOffsets - 1].Length = Convert.ToUInt32(ulFileLength - dicOffsets[iNumOffsets - 1].Offset);
            }
        }

        /// <summary>
        /// Map the respondent ids.
        /// </summary>
        private void MapRespondentIDs()
        {
            // A 0x00010100 file must have an ID table, so a zero offset throws.
            if (uiRespIDOffset == 0)
            {
                throw new Exception("There is no respondent id section.");
            }

            // The ID table ends at the nearest later section start, or at the end of the file when
            // none follows.
            ulong ulMapLength = ulFileLength;
            if ((uiEngineDataOffset > uiRespIDOffset) && (uiEngineDataOffset < ulMapLength))
            {
                ulMapLength = uiEngineDataOffset;
            }
            if ((uiRespondentDataOffset > uiRespIDOffset) && (uiRespondentDataOffset < ulMapLength))
            {
                ulMapLength = uiRespondentDataOffset;
            }
            if ((uiProjectDataOffset > uiRespIDOffset) && (uiProjectDataOffset < ulMapLength))
            {
                ulMapLength = uiProjectDataOffset;
            }
            if ((uiRespOffsetOffset > uiRespIDOffset) && (uiRespOffsetOffset < ulMapLength))
            {
                ulMapLength = uiRespOffsetOffset;
            }

            UInt32 uiMapLength = Convert.ToUInt32(ulMapLength - uiRespIDOffset);
            using (MemoryMappedViewAccessor vaRespIDHeader = mmf.CreateViewAccessor(uiRespIDOffset, uiMapLength, MemoryMappedFileAccess.Read))
            {
                // Read the 8-byte RESPDTID tag and compare.
                byte[] data = new byte[8];
                vaRespIDHeader.ReadArray(0, data, 0, 8);
                if (String.Compare(Encoding.ASCII.GetString(data), "RESPDTID") != 0)
                {
                    throw new Exception("The respondent offset header was not found at the proper location.");
                }

                // IDs are read in respondent order, one per offset entry: a uint32 byte count,
                // checked against the view, then that many UTF-8 bytes.
                lstIDs.Clear();
                UInt32 uiPos = 8;
                for (int i = 0, len = dicOffsets.Count; i < len; i++)
                {
                    UInt32 uiLengthOfID = vaRespIDHeader.ReadUInt32(uiPos);
                    uiPos += sizeof(UInt32);
                    CheckLength(vaRespIDHeader, uiPos, uiLengthOfID);

                    byte[] btId = new byte[uiLengthOfID];
                    vaRespIDHeader.ReadArray(uiPos, btId, 0, Convert.ToInt32(uiLengthOfID));
                    uiPos += uiLengthOfID;
                    lstIDs.Add(Encoding.UTF8.GetString(btId));
                    uint uiTemp;
                    // One ID that fails to parse as an unsigned 32-bit integer clears
                    // NumericRespondentIDs for the whole file; for example "1001" keeps it true
                    // while "A17" or "-5" makes it false.
                    if (!UInt32.TryParse(lstIDs[i], out uiTemp))
                    {
                        NumericRespondentIDs = false;
                    }
                }
            }
        }
        #endregion private methods
        /// <summary>
        /// Releases the mapping through Close; a second call does nothing more.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        /// <summary>
        /// Disposes the mapping and sets it to null, so a repeat call is skipped; reads after
        /// closing fail on the null mapping.
        /// </summary>
        public void Close()
        {
            if (mmf != null)
            {
                mmf.Dispose();
                mmf = null;
            }
        }
    }
}
