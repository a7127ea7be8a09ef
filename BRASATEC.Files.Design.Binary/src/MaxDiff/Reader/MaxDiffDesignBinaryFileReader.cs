/*
 * Reads a MaxDiff design file back into its header and its design versions. ReadDesignFile opens
 * the file and reads the header through ReadHeader. It then uses the header's counts and its
 * byte-width flag to read every item code of every task of every version, and returns the header
 * and design together. GetDesignType reads only the header. The read order here must match
 * MaxDiffDesignBinaryFileWriter.WriteHeader and WriteVersions, because nothing in the file marks
 * where a field begins.
 */
using System;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Files.Design.Binary.MaxDiff.Writer;

namespace BRASATEC.Files.Design.Binary.MaxDiff.Reader
{
    public class MaxDiffDesignBinaryFileReader
    {
        /// <summary>
        /// Any read failure closes the file and rethrows to the caller; the text report that the
        /// writer appends after the items is left unread.
        /// </summary>
        public MaxDiffDesignBinaryFileReadResult ReadDesignFile(string designFilePath)
        {
            using (BinaryFile designFile = new BinaryFile())
            {
                designFile.OpenForRead(designFilePath);
                try
                {
                    var headerInfo = ReadHeader(designFile);
                    MaxDiffDesign design = new MaxDiffDesign()
                    {
                        Versions = ReadVersions(designFile, headerInfo),
                        DesignerVersion = headerInfo.DesignerVersion
                    };
                    designFile.Close();
                    return new MaxDiffDesignBinaryFileReadResult()
                    {
                        HeaderInfo = headerInfo, 
                        Designs = design
                    };
                }
                catch (Exception)
                {
                    designFile.Close();
                    throw;
                }
            }
        }
        /// <summary>
        /// Dispatches on the leading int: format 1 and the writer's current version are read, and
        /// any other value throws.
        /// </summary>
        private HeaderInfo ReadHeader(BinaryFile designFile)
        {
            // Read the first 4 bytes (an int) to determine
            // how to read the rest of the bytes
            int fileType = designFile.ReadInt();
            // Format 1 files have no designer-version byte, so that read must be skipped or every
            // later field would shift by one byte.
            bool designerVersionMissing = (fileType == 1);
            if ((fileType == MaxDiffDesignBinaryFileWriter.CurrentFileVersion)
                || designerVersionMissing)
            {
                return ReadHeaderCurrentVersion(designFile, designerVersionMissing == false);
            }

            // An unknown leading int, including one from a file of another kind, stops reading
            // here before any other field is parsed.
            throw new Exception("Invalid design file version.");
        }

        /// <summary>
        /// Designs can choose to generate, import, or be previews only.
        /// </summary>
        /// <param name="designFilePath"></param>
        /// <returns></returns>
        public DesignGenerationType GetDesignType(string designFilePath)
        {
            // Reads only the header, so it costs a few bytes however large the design is.
            using (BinaryFile designFile = new BinaryFile())
            {
                designFile.OpenForRead(designFilePath);
                try
                {
                    var headerInfo = ReadHeader(designFile);
                    return headerInfo.DesignType;
                }
                catch (Exception)
                {
                    designFile.Close();
                    throw;
                }
            }
        }

        /// <summary>
        /// Items are stored flat in version, set, position order with no separators; e.g. 2
        /// versions of 3 sets of 4 items gives 24 codes, taking 24 bytes when FitsInByte is set and
        /// 48 otherwise.
        /// </summary>
        private MaxDiffDesignVersion[] ReadVersions(BinaryFile designFile, HeaderInfo headerInfo)
        {
            var numDesVersions = headerInfo.NumVersions;
            var numSetsInSurvey = headerInfo.NumSetsPerResp;
            var numItemsPerSet = headerInfo.NumItemsPerSet;
            var is8Bit = headerInfo.FitsInByte;

            var versions = new MaxDiffDesignVersion[numDesVersions];
            for (int v = 0; v < numDesVersions; ++v)
            {
                versions[v] = new MaxDiffDesignVersion
                {
                    Tasks = new MaxDiffTask[numSetsInSurvey]
                };

                for (int s = 0; s < numSetsInSurvey; ++s)
                {
                    versions[v].Tasks[s] = new MaxDiffTask
                    {
                        Items = new int[numItemsPerSet]
                    };
                    for (int itm = 0; itm < numItemsPerSet; ++itm)
                    {
                        // The read width must match the flag the writer used for this file, or
                        // every later item would be misread.
                        var item = (is8Bit) ? designFile.ReadByte() : designFile.ReadShort();
                        versions[v].Tasks[s].Items[itm] = item;
                    }
                }
            }

            return versions;
        }

        /// <summary>
        /// With the leading int already consumed, a current-version header takes 23 bytes in all
        /// and a format 1 header 22.
        /// </summary>
        private HeaderInfo ReadHeaderCurrentVersion(BinaryFile designFile, bool designerVersionExpected = true)
        {
            // Initializer expressions run top to bottom, which keeps the reads in file order; when
            // the designer-version byte is absent the version defaults to 1.
            var header = new HeaderInfo()
            {
                ExerciseId = designFile.ReadInt(),
                DesignId = designFile.ReadInt(),
                DesignType = (DesignGenerationType) designFile.ReadByte(),
                DesignerVersion = (designerVersionExpected == false) ? 1 : designFile.ReadByte(),
                NumVersions = designFile.ReadShort(),
                NumItems = designFile.ReadShort(),
                NumSetsPerResp = designFile.ReadShort(),
                NumItemsPerSet = designFile.ReadShort()
            };

            // The writer stores 1 for one-byte items and 2 otherwise; any value other than 1 is
            // read as two-byte items.
            var bits = designFile.ReadByte();
            header.FitsInByte = (bits == 1);
            return header;
        }
        
    }

    /// <summary>
    /// Pairs the parsed header with the single design rebuilt from it, which holds all versions.
    /// </summary>
    public class MaxDiffDesignBinaryFileReadResult
    {
        public HeaderInfo HeaderInfo { get; set; }
        public MaxDiffDesign Designs { get; set; }
    }
}
