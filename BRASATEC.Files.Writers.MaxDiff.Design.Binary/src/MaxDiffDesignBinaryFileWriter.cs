/*
 * Saves a MaxDiff design as a binary file made of three parts: a header, the item index of every
 * task in every version, and a text report prefixed with its length. WriteDesign builds a
 * HeaderInfo from the file info, the version count and the designer version. It then picks a
 * report text by the header's design type and passes both to WriteDesignFileCore, which writes
 * header, versions and report in that order. The header's width flag says whether each item takes
 * one byte or two, so the item block can only be parsed after the header.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.MaxDiff.Design.Abstractions;

namespace BRASATEC.Files.Writers.MaxDiff.Design.Binary
{
	/// <summary>
	/// Writes a MaxDiff design and its related header information out to a binary file. 
	/// </summary>
	public static class MaxDiffDesignBinaryFileWriter
	{
		/// <summary>
		/// Written by WriteHeader as the first four-byte int of every file.
		/// </summary>
		private const int CurrentFileVersion = 3;

		/// <summary>
		/// Writes a MaxDiff design and its related header information out to a binary file. 
		/// </summary>
		/// <param name="filePath">The path to save the output file to.</param>
		/// <param name="design">The design to be written to the file.</param>
		/// <param name="designFileInfo">Data needing to be captued along with the file as part of the generation.</param>
		/// <param name="generationSettings">The parameters the design will use to generate the necessary design.</param>
		/// <param name="importedSourceFilePath">If the design was imported from another file, the file path of that file. Otherwise, null.</param>
		public static void WriteDesign(
			string filePath,
			MaxDiffDesign design,
			DesignFileInfo designFileInfo,
			MaxDiffGenerationSettings generationSettings,
			string importedSourceFilePath = null)
		{
			var headerInfo = new HeaderInfo(designFileInfo, generationSettings.VersionCount, design.DesignerVersion);

			// The imported report prints the source file's name and last write time, so it needs
			// the path. This check runs before the output file is opened, so a missing path
			// creates or overwrites nothing.
			if (headerInfo.DesignType == DesignGenerationType.Imported && string.IsNullOrEmpty(importedSourceFilePath))
			{
				throw new ArgumentNullException("importedSourceFilePath", "Writing an imported design requires the filepath where the design came from.");
			}

			string designReport;
			switch (headerInfo.DesignType)
			{
				case DesignGenerationType.Generated:
					// Only generated designs report the iteration count, the random seed and the
					// prohibited pairs.
					designReport = CreateGeneratedDesignReport(designFileInfo, generationSettings);
					break;
				case DesignGenerationType.Imported:
					// Only sue the exercise properties included in this method
					designReport = CreateImportedDesignReport(importedSourceFilePath, designFileInfo, generationSettings.VersionCount);
					break;
				case DesignGenerationType.Preview:
					// A preview writes a fixed note and uses none of the exercise or settings
					// values.
					designReport = "\n\n\nThis MaxDiff design file was created using a Demo/Preview design.";
					break;
				default:
					// Any other value, such as an undefined number cast to the enum, throws before
					// the file is created.
					throw new NotImplementedException();
			}

			WriteDesignFileCore(filePath, headerInfo, design, designReport);
		}

		private static string CreateGeneratedDesignReport(MaxDiffExerciseInfo exerciseInfo, MaxDiffGenerationSettings generationSettings)
		{
			var builder = new StringBuilder();

			builder.Append("\n\n\nThis MaxDiff design file was created with the following parameters:\n\n");
			builder.Append($"Number of Items (Attributes):  {exerciseInfo.IncludedItems.Count}\n");
			builder.Append($"Number of Items per Set (Question):  {exerciseInfo.ItemsPerSet}\n");
			builder.Append($"Number of Sets (Questions) per Respondent:  {exerciseInfo.SetCount}\n");
			builder.Append($"Number of Design Versions:  {generationSettings.VersionCount}\n");
			builder.Append($"Number of Iterations:  {generationSettings.IterationCount}\n");
			builder.Append($"Design Seed:  {generationSettings.RandomSeed}\n");
			builder.Append("Allow Individual Designs Lacking Connectivity:  ");
			if (generationSettings.PermitIndeterminate)
			{
				builder.Append("Yes\n");
			}
			else
			{
				builder.Append("No\n");
			}

			// A null list and an empty list both print "None".
			if (exerciseInfo.Prohibitions == null || !exerciseInfo.Prohibitions.Any())
			{
				builder.Append("Prohibitions: None\n");
			}
			else
			{
				builder.Append($"Prohibitions:\n");
				foreach (var pair in exerciseInfo.Prohibitions)
				{
					// Item indices are zero-based here, so one is added for display: a pair (0, 4)
					// prints as "1,5".
					builder.Append($"{pair.FirstItem + 1},{pair.SecondItem + 1}\n");
				}
			}

			return builder.ToString();
		}

		private static string CreateImportedDesignReport(string sourceFile, MaxDiffExerciseInfo exerciseProperties, int versionCount)
		{
			var builder = new StringBuilder();

			builder.Append("\n\n\nThis MaxDiff design file was imported from the file " + sourceFile + "\n");

			var importedFile = new FileInfo(sourceFile);
			// The date is read when the report is built and formatted with the current culture's
			// short date pattern.
			builder.Append("Imported file date (at time of import):  " + importedFile.LastWriteTime.ToShortDateString() + "\n");
			builder.Append($"Number of Items (Attributes):  {exerciseProperties.IncludedItems.Count}\n");
			builder.Append($"Number of Items per Set (Question):  {exerciseProperties.ItemsPerSet}\n");
			builder.Append($"Number of Sets (Questions) per Respondent:  {exerciseProperties.SetCount}\n");
			// Unlike the other report lines, this last one has no trailing newline.
			builder.Append($"Number of Design Versions:  {versionCount}");

			return builder.ToString();
		}

		private static void WriteDesignFileCore(string filePath, HeaderInfo headerInfo, MaxDiffDesign design, string report)
		{
			// FileMode.Create replaces any existing file at the path.
			using (var designFile = new BinaryWriter(File.Open(filePath, FileMode.Create)))
			{
				try
				{
					WriteHeader(designFile, headerInfo);
					WriteVersions(designFile, design, headerInfo.FitsInByte);

					// The report is stored as its UTF-8 byte count, as a four-byte int, followed
					// by those bytes. The count is in bytes, not characters.
					var reportBytes = Encoding.UTF8.GetBytes(report);
					designFile.Write(reportBytes.Length);
					designFile.Write(reportBytes);
				}
				finally
				{
					designFile?.Close();
				}
			}
		}

		/// <summary>
		/// No counts are written between versions or tasks, so the block's length follows from the
		/// header values alone. For example, 2 versions of 10 tasks with 4 items each take 80 bytes
		/// when items fit in a byte, and 160 when they don't.
		/// </summary>
		private static void WriteVersions(BinaryWriter designFile, MaxDiffDesign design, bool fitsInByte)
		{
			foreach (var setPermutation in design.Versions)
			{
				foreach (var set in setPermutation.Tasks)
				{
					foreach (var item in set.Items)
					{
						if (fitsInByte)
						{
							designFile.Write((byte)item);
						}
						else
						{
							designFile.Write((short)item);
						}
					}
				}
			}
		}

		private static void WriteHeader(BinaryWriter designFile, HeaderInfo headerInfo)
		{
			// The field order and widths here define the header layout. The four counts are
			// narrowed to shorts, and the type and designer version to single bytes.
			designFile.Write(CurrentFileVersion);
			designFile.WriteFixedLengthString(headerInfo.ExerciseId, Encoding.ASCII);
			designFile.Write(headerInfo.DesignId);
			designFile.Write((byte)headerInfo.DesignType);
			designFile.Write((byte)headerInfo.DesignerVersion);
			designFile.Write((short)headerInfo.NumVersions);
			designFile.Write((short)headerInfo.NumItems);
			designFile.Write((short)headerInfo.NumSetsPerResp);
			designFile.Write((short)headerInfo.NumItemsPerSet);
			// Item width in bytes: 1 means WriteVersions wrote bytes, 2 means it wrote shorts.
			designFile.Write((byte)(headerInfo.FitsInByte ? 1 : 2));
		}
	}
}
