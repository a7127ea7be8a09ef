/*
 * Saves a MaxDiff design as a binary file made of a fixed header, then the item codes of every
 * task of every version, then a length-prefixed UTF-8 text report describing how the design was
 * made. WriteDesign builds the HeaderInfo, requires a source path for imported designs, and
 * chooses the report text by design type. It then hands off to WriteDesignFileCore, which writes
 * the header, items and report in that order. The reader depends on this exact byte layout and on
 * CurrentFileVersion being the first int.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Design.MaxDiff.Abstractions;

namespace BRASATEC.Files.Design.Binary.MaxDiff.Writer
{
    public class MaxDiffDesignBinaryFileWriter
    {
        /// <summary>
        /// The reader compares the file's first int against this constant and also accepts 1, so
        /// changing it makes files written with the old value unreadable unless the reader accepts
        /// that value too.
        /// </summary>
        public const int CurrentFileVersion = 2;

        /// <summary>
        /// Writes the design to a binary design file.
        /// </summary>
        /// <param name="filePath">File path where the design will be written.</param>
        /// <param name="design">Design to be exported.</param>
        /// <param name="designFileInfo"></param>
        /// <param name="generationSettings"></param>
        /// <param name="importedSourceFilePath">[optional] The filepath where the design originated from, if imported. 
        /// This is to distinguish the design that was exported from data that was imported.</param>
        public void WriteDesign(string filePath, MaxDiffDesign design, DesignFileInfo designFileInfo,
            MaxDiffGenerationSettings generationSettings, string importedSourceFilePath = null)
        {
            // The version count comes from the settings, not from design.Versions; the reader
            // trusts it to know how many versions to read, so the two must agree.
            var headerInfo = new HeaderInfo(designFileInfo, generationSettings.VersionCount, design.DesignerVersion);

            // Checked before any file is created, so a missing source path leaves no partial file
            // behind.
            if (headerInfo.DesignType == DesignGenerationType.Imported
                && string.IsNullOrEmpty(importedSourceFilePath))
            {
                throw new ArgumentNullException(nameof(importedSourceFilePath),
                    $"Writing an imported design requires the filepath where the design came from.");
            }

            // Generated designs get their generation parameters, imported ones get source file
            // details, and previews get a fixed note; any other enum value throws before the file
            // is created.
            var report = headerInfo.DesignType == DesignGenerationType.Generated
                ? CreateGeneratedDesignReport(designFileInfo, generationSettings)
                : headerInfo.DesignType == DesignGenerationType.Imported
                    ? CreateImportedDesignReport(importedSourceFilePath, designFileInfo, generationSettings.VersionCount)
                    : headerInfo.DesignType == DesignGenerationType.Preview 
                    ? Environment.NewLine + 
                      "\n" +
                      "\n" +
                      "This MaxDiff design file was created using a Demo/Preview design."
                : throw new NotSupportedException();

            WriteDesignFileCore(filePath, headerInfo, design, report);
        }

        /// <summary>
        /// Creates a report for a generated -->NOT<-- imported design.
        /// </summary>
        /// <param name="exerciseInfo"></param>
        /// <param name="generationSettings"></param>
        /// <returns></returns>
        private static string CreateGeneratedDesignReport (MaxDiffExerciseInfo exerciseInfo, 
            MaxDiffGenerationSettings generationSettings)
        {
            // Each report starts with Environment.NewLine and two bare \n characters before its
            // heading line.
            var sb = new StringBuilder();
            sb.Append(Environment.NewLine + 
                      "\n" +
                      "\n" +
                      $"This MaxDiff design file was created with the following parameters:{Environment.NewLine}{Environment.NewLine}");

            sb.Append($"Number of Items (Attributes):  {exerciseInfo.IncludedItems.Count}{Environment.NewLine}");
            sb.Append(
                $"Number of Items per Set (Question):  {exerciseInfo.ItemsPerSet}{Environment.NewLine}");
            sb.Append(
                $"Number of Sets (Questions) per Respondent:  {exerciseInfo.SetCount}{Environment.NewLine}");
            sb.Append(
                $"Number of Design Versions:  {generationSettings.VersionCount}{Environment.NewLine}");
            sb.Append(
                $"Number of Iterations:  {generationSettings.IterationCount}{Environment.NewLine}");
            sb.Append(
                $"Design Seed:  {generationSettings.RandomSeed}{Environment.NewLine}");

            sb.Append("Allow Individual Designs Lacking Connectivity:  ");
            if (generationSettings.PermitIndeterminate)
                sb.Append($"Yes{Environment.NewLine}");
            else
                sb.Append($"No{Environment.NewLine}");

            // A null prohibition list and an empty one both print None.
            if (exerciseInfo.Prohibitions == null || exerciseInfo.Prohibitions.Any() == false)
            {
                sb.Append("Prohibitions: None" + Environment.NewLine);
            }
            else
            {
                sb.Append("Prohibitions:" + Environment.NewLine);
                foreach (var p in exerciseInfo.Prohibitions)
                {
                    // Adds 1 to each item index for display, e.g. FirstItem 0 and SecondItem 4
                    // print as 1,5.
                    sb.Append($"{p.FirstItem + 1},{p.SecondItem + 1}{Environment.NewLine}");
                }
            }
            
            return sb.ToString();
        }
        
        /// <summary>
        /// Creates a report for --imported designs--.
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="versionCount"></param>
        /// <returns></returns>
        private static string CreateImportedDesignReport (string sourceFile, 
            MaxDiffExerciseInfo exerciseProperties, int versionCount)
        {
            var sb = new StringBuilder();
            sb.Append(Environment.NewLine +  
                      "\n" +
                      "\n" +
                      "This MaxDiff design file was imported from the file " + sourceFile + Environment.NewLine);

            // The source file's last write time is read when the report is built, so the report
            // keeps the date as it stood at import.
            var fileinfo = new FileInfo(sourceFile);
            sb.Append("Imported file date (at time of import):  " + fileinfo.LastWriteTime.ToShortDateString() + Environment.NewLine);

            sb.Append($"Number of Items (Attributes):  {exerciseProperties.IncludedItems.Count}{Environment.NewLine}");
            sb.Append(
                $"Number of Items per Set (Question):  {exerciseProperties.ItemsPerSet}{Environment.NewLine}");
            sb.Append(
                $"Number of Sets (Questions) per Respondent:  {exerciseProperties.SetCount}{Environment.NewLine}");
            // Unlike the generated report, this last line has no trailing newline.
            sb.Append(
                $"Number of Design Versions:  {versionCount}");

            return sb.ToString();
        }

        private static void WriteDesignFileCore(string filePath, HeaderInfo headerInfo, 
            MaxDiffDesign design, string report)
        {
            // Declared outside the try so finally can close whatever was opened; if Create throws,
            // Close finds no writer and does nothing.
            BinaryFile designFile = null;
            try
            {
                designFile = new BinaryFile();
                designFile.Create(filePath);
                // Header, then items, then report: the reader reads the first two in this order
                // and stops before the report.
                WriteHeader(designFile, headerInfo);
                WriteVersions(designFile, design, headerInfo.FitsInByte);
                // Stored as a 4-byte length followed by the UTF-8 bytes, so a non-ASCII character
                // adds more than one byte to the length.
                designFile.WriteString(report);
            }
            finally
            {
                designFile?.Close();
            }
        }

        /// <summary>
        /// Walks versions, tasks and items in the same nested order the reader uses to rebuild
        /// them; each item becomes one byte when fitsInByte is set and a two-byte short otherwise.
        /// </summary>
        private static void WriteVersions(BinaryFile designFile, MaxDiffDesign design, bool fitsInByte)
        {
            foreach (var version in design.Versions)
            {
                foreach (var task in version.Tasks)
                {
                    foreach (var item in task.Items)
                    {
                        if (fitsInByte)
                            designFile.WriteByte((byte)item);
                        else
                            designFile.WriteShort((short)item);
                    }
                }
            }
        }

        /// <summary>
        /// Writes 23 bytes: the format version, exercise id and design id as 4-byte ints, the type
        /// and designer version as single bytes, the four counts as 2-byte shorts, then the width
        /// flag byte.
        /// </summary>
        private static void WriteHeader(BinaryFile designFile, HeaderInfo headerInfo)
        {
            designFile.WriteInt(CurrentFileVersion);
            designFile.WriteInt(headerInfo.ExerciseId);
            designFile.WriteInt(headerInfo.DesignId);
            designFile.WriteByte((byte) headerInfo.DesignType);
            // Narrowed to one byte; format 1 files lack this byte, and the reader then assumes
            // designer version 1.
            designFile.WriteByte((byte) headerInfo.DesignerVersion);
            designFile.WriteShort((short) headerInfo.NumVersions);
            designFile.WriteShort((short) headerInfo.NumItems);
            designFile.WriteShort((short) headerInfo.NumSetsPerResp);
            designFile.WriteShort((short) headerInfo.NumItemsPerSet);
            // 1 marks one-byte items and 2 marks two-byte items; the reader tests only for 1.
            designFile.WriteByte(headerInfo.FitsInByte ? (byte)1 : (byte) 2);
        }
    }
}
