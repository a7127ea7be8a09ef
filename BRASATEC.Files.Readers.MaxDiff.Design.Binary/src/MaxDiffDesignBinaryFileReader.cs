/*
 * Reads a binary MaxDiff design file made of a version-dependent header followed by a flat block
 * of item numbers. ReadHeader reads an Int32 format version and hands off to one of three layout
 * readers that fill a HeaderInfo. The header's counts and byte-width flag then drive the nested
 * loops that rebuild every version, task and item. Everything shares one BinaryReader, so the
 * header must be fully read before the body.
 */
using System;
using System.IO;
using System.Text;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.MaxDiff.Design.Abstractions;

namespace BRASATEC.Files.Readers.MaxDiff.Design.Binary
{
    public class MaxDiffDesignBinaryFileReader
    {
        // A binary file always starts with the file format version number.
        // The version number decides how the rest of the header is read, so it must be checked first.


        // lastest version is currently 3
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Opens the file read-only while still letting other readers open it, and relies on
        /// ReadHeader leaving the stream exactly at the first item.
        /// </summary>
        public MaxDiffDesignBinaryFileReadResult ReadDesignFile(string designFilePath)
        {
            using BinaryReader designFile = new BinaryReader(File.Open(designFilePath, FileMode.Open, FileAccess.Read, FileShare.Read));
            HeaderInfo headerInfo = ReadHeader(designFile);
            
            // ReadVersions reads from the captured designFile, so it has to run here, after
            // ReadHeader and before the reader is closed.
            MaxDiffDesign design = new MaxDiffDesign()
            {
                Versions = ReadVersions(headerInfo),
                DesignerVersion = headerInfo.DesignerVersion
            };

            designFile.Close();

            return new MaxDiffDesignBinaryFileReadResult()
            {
                HeaderInfo = headerInfo,
                Designs = design
            };

            // Items are stored in version, task, item order with no separators. For example, 2
            // versions, 3 tasks and 4 items per task give 24 values, which take 24 bytes when
            // FitsInByte is set and 48 bytes otherwise. Zero counts give empty arrays and read
            // nothing.
            MaxDiffDesignVersion[] ReadVersions(HeaderInfo headerInfo)
            {
                int numVersions = headerInfo.NumVersions;
                int numSetsPerResp = headerInfo.NumSetsPerResp;
                int numItemsPerSet = headerInfo.NumItemsPerSet;
                bool fitsInByte = headerInfo.FitsInByte;

                var versions = new MaxDiffDesignVersion[numVersions];

                for (int versionIndex = 0; versionIndex < numVersions; versionIndex++)
                {
                    versions[versionIndex] = new MaxDiffDesignVersion()
                    {
                        Tasks = new MaxDiffTask[numSetsPerResp]
                    };
                    for (int taskIndex = 0; taskIndex < numSetsPerResp; taskIndex++)
                    {
                        versions[versionIndex].Tasks[taskIndex] = new MaxDiffTask()
                        {
                            Items = new int[numItemsPerSet]
                        };
                        for (int itemIndex = 0; itemIndex < numItemsPerSet; itemIndex++)
                        {
                            // ReadByte yields 0 to 255, while ReadInt16 reads two little-endian
                            // bytes as a signed value, so stored values above 32767 come back
                            // negative.
                            int item = fitsInByte ? designFile.ReadByte() : designFile.ReadInt16();

                            versions[versionIndex].Tasks[taskIndex].Items[itemIndex] = item;
                        }
                    }
                }

                return versions;
            }
        }

        /// <summary>
        /// Reads only the header and never touches the item block; the reader is disposed on
        /// return.
        /// </summary>
        public DesignGenerationType GetDesignType(string designFilePath)
        {
            using BinaryReader designFile = new BinaryReader(File.Open(designFilePath, FileMode.Open, FileAccess.Read, FileShare.Read));
            HeaderInfo headerInfo = ReadHeader(designFile);
            return headerInfo.DesignType;
        }

        private HeaderInfo ReadHeader(BinaryReader designFile)
        {
            int designFileVersion = designFile.ReadInt32();

            // Any version other than 1, 2 or 3 throws NotImplementedException before more bytes
            // are read.
            return designFileVersion switch
            {
                CurrentFileVersion => ReadVersion3(),
                2 => ReadVersion2(),
                1 => ReadVersion1(),
                _ => throw new NotImplementedException("Invalid design file version.")
            };

            HeaderInfo ReadVersion3()
            {
                // The field order is the byte layout: the exercise id string, an Int32 design id,
                // a type byte, a designer version byte, then four Int16 counts.
                var headerInfo = new HeaderInfo()
                {
                    ExerciseId = designFile.ReadFixedLengthString(Encoding.ASCII),
                    DesignId = designFile.ReadInt32(),
                    DesignType = (DesignGenerationType) designFile.ReadByte(),
                    DesignerVersion = designFile.ReadByte(),
                    NumVersions = designFile.ReadInt16(),
                    NumItems = designFile.ReadInt16(),
                    NumSetsPerResp = designFile.ReadInt16(),
                    NumItemsPerSet = designFile.ReadInt16(),
                };

                // Only a byte equal to 1 selects one-byte items; 0 or any other value selects
                // Int16 items.
                int fitsInByte = designFile.ReadByte();
                headerInfo.FitsInByte = fitsInByte == 1;

                return headerInfo;
            }

            HeaderInfo ReadVersion2()
            {
                // Same layout as version 3, except that the exercise id is an Int32 stored as its
                // decimal string.
                var headerInfo = new HeaderInfo()
                {
                    ExerciseId = designFile.ReadInt32().ToString(),
                    DesignId = designFile.ReadInt32(),
                    DesignType = (DesignGenerationType)designFile.ReadByte(),
                    DesignerVersion = designFile.ReadByte(),
                    NumVersions = designFile.ReadInt16(),
                    NumItems = designFile.ReadInt16(),
                    NumSetsPerResp = designFile.ReadInt16(),
                    NumItemsPerSet = designFile.ReadInt16(),
                };

                int fitsInByte = designFile.ReadByte();
                headerInfo.FitsInByte = fitsInByte == 1;

                return headerInfo;
            }

            HeaderInfo ReadVersion1()
            {
                // Version 1 has no designer version byte, so the counts follow the type byte
                // directly and DesignerVersion is set to 1.
                var headerInfo = new HeaderInfo()
                {
                    ExerciseId = designFile.ReadInt32().ToString(),
                    DesignId = designFile.ReadInt32(),
                    DesignType = (DesignGenerationType) designFile.ReadByte(),
                    DesignerVersion = 1,
                    NumVersions = designFile.ReadInt16(),
                    NumItems = designFile.ReadInt16(),
                    NumSetsPerResp = designFile.ReadInt16(),
                    NumItemsPerSet = designFile.ReadInt16()
                };

                int fitsInByte = designFile.ReadByte();
                headerInfo.FitsInByte = fitsInByte == 1;

                return headerInfo;
            }
        }
    }
}
