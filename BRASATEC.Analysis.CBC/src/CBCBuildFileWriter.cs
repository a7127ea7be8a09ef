/*
 * Writes a CBC build file in one forward pass and fills in its offsets afterwards. Create writes a
 * 32-byte header: the 8-byte "CBCBUILD" tag, a fixed int at offset 8, and five offset slots at 12,
 * 16, 20, 24 and 28. It then writes the PROJDATA section describing the attribute model, filters
 * and coding, plus an optional ENGNDATA block. AddRespondent is called once per respondent to
 * append filtered, expanded records to a RESPDATA section, collecting each record's file position
 * and ID. EndBuild comes last: it patches the RESPDATA length and count, appends the RESPOFST and
 * RESPDTID index sections, fills their header slots and closes the file, so the report methods
 * only make sense afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using BRASATEC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC
{
	/// <summary>
	/// Keeps the BinaryWriter opened by Create until EndBuild or Close. Every section offset is
	/// stored as a uint, so Convert.ToUInt32 throws OverflowException if a stream position ever
	/// goes past UInt32.MaxValue.
	/// </summary>
	public class CBCBuildFileWriter : IDisposable
	{
		private string strFileName = string.Empty;
		private BinaryWriter writer;

		private IAttributeModel AttributeModel;
		private IChoiceTaskListInfo TaskFilterInfo;
		private ChoiceTaskNoneOption NoneOption;
		private BuildRespondentOptions BuildOptions;
        private VariableCodingMethod VariableCoding = VariableCodingMethod.Effects;
        private ChoiceTaskResponseType ResponseType;
        private bool IncludeDemographics = true;
		private double TotalTaskWeight = 1;
        private byte[] EngineSettings;
        private IRespondentFilterInfo RespondentFilterInfo;

        /// <summary>
        /// File position where the RESPDATA tag begins. EndBuild patches header slot 16 with it and
        /// writes the section length at this position plus 8.
        /// </summary>
        private uint uiRespondentDataOffset;
		/// <summary>
		/// Number of coded design columns, counting the None column only when the None option is
		/// kept. EndBuild passes it to DeficiencyTest.
		/// </summary>
		private int iNumVariables;
		/// <summary>
		/// Counts only records actually written, so entry i of both lists below belongs to the
		/// record numbered i + 1.
		/// </summary>
		private int iRespondentsWritten;
		/// <summary>
		/// Sum of task counts over the written respondents, reported as expanded tasks.
		/// </summary>
		private int iExpandedTasksWritten;
		/// <summary>
		/// Start position of each respondent record, kept in write order and emitted as the
		/// RESPOFST section.
		/// </summary>
		private List<uint> lstRespondentOffsets = new List<uint>();
		private List<string> lstRespondentIDs = new List<string>();
		private BucketCounter buckets;
        private bool bDeficient;

		public enum BuildResult
		{
			Success,
			Canceled,
			Warn,
			Error,
		}

		private class DualResponseBucket
		{
			public Dictionary<int, int> dicWouldChoose = new Dictionary<int, int>();
			public Dictionary<int, int> dicWouldNotChoose = new Dictionary<int, int>();
			public Dictionary<int, int> dicMissing = new Dictionary<int, int>();
			public Dictionary<int, int> dicTotal = new Dictionary<int, int>();
		}

		private CBCBuildFileWriter()
		{
		}

        /// <summary>
        /// Closes the stream if the caller never ran EndBuild or Dispose.
        /// </summary>
        ~CBCBuildFileWriter()
        {
            Close();
        }

		public static CBCBuildFileWriter Create(string strFile, IAttributeModel model, IChoiceTaskListInfo taskfilters, ChoiceTaskNoneOption noneoption, BuildRespondentOptions options, VariableCodingMethod varcoding, ChoiceTaskResponseType responsetype, bool bIncludeDemographics, double dTotalTaskWeight, byte[] abytEngineSettings, IRespondentFilterInfo respfilters)
		{
			CBCBuildFileWriter cbf = new CBCBuildFileWriter();

			cbf.strFileName = strFile;
			// Creates or truncates the file with a 0x08000000-byte buffer and a random-access
			// hint, because several header and length fields are rewritten by seeking back.
			cbf.writer = new BinaryWriter(File.Create(strFile, 0x08000000, FileOptions.RandomAccess));

			cbf.AttributeModel = model;
			cbf.TaskFilterInfo = taskfilters;
			// The None column is counted only when a None option exists and RemoveNoneOption is
			// not set. For example, options containing RemoveNoneOption give the plain coded count
			// even if noneoption is PartWorth.
			cbf.iNumVariables = cbf.AttributeModel.GetCodedParameterCount(varcoding, false, ((options & BuildRespondentOptions.RemoveNoneOption) != BuildRespondentOptions.RemoveNoneOption) && (noneoption != ChoiceTaskNoneOption.None));
			cbf.NoneOption = noneoption;
			cbf.BuildOptions = options;
			cbf.VariableCoding = varcoding;
			cbf.ResponseType = responsetype;
			cbf.IncludeDemographics = bIncludeDemographics;
			cbf.TotalTaskWeight = dTotalTaskWeight;
            cbf.EngineSettings = abytEngineSettings;
            cbf.RespondentFilterInfo = respfilters;

			cbf.buckets = BucketCounter.Create(responsetype, noneoption, taskfilters, options);

			// Order matters: the header must exist before the section writers seek back to patch
			// slots 12 and 20, and each writer leaves the stream at its end for the next section.
			cbf.WriteFileHeader();
			cbf.WriteProjectData();
			cbf.WriteEngineSettings();

			return cbf;
		}

		/// <summary>
		/// Appends one respondent record and returns true. It returns false, with a reason in
		/// strResults, when the respondent fails the respondent filters, when ToBuildResp yields no
		/// tasks, or when an exception occurs; exceptions are caught here, not thrown.
		/// </summary>
		public bool AddRespondent(CBCRespondent resp, double dRespWeight, ref string strResults)
		{
			try
			{
                if ((RespondentFilterInfo != null) && (RespondentFilterInfo.Enabled))
                {
                    if (RespondentFilterInfo.IsQualified(resp.Demographics) == false)
                    {
                        strResults = string.Format("**Respondent '{0}' was excluded by the respondent filters.", resp.ID);
                        return false;
                    }
                }

				// The RESPDATA section opens lazily with the first respondent added. Its two
				// placeholder ints become the section length and respondent count in EndBuild. If
				// no respondent is ever added, the offset stays 0.
				if (uiRespondentDataOffset == 0)
				{
					uiRespondentDataOffset = Convert.ToUInt32(writer.BaseStream.Position);
					WriteSectionHeader("RESPDATA");
					writer.Write(0);
					writer.Write(0);

					lstRespondentOffsets.Clear();
					lstRespondentIDs.Clear();
				}

				// Uses the same model, task filters, response type, None option, coding and build
				// options that were given to Create.
				BuildRespondent buildResp = resp.ToBuildResp(AttributeModel, TaskFilterInfo, ResponseType, NoneOption, VariableCoding, BuildOptions);
				buildResp.Weight = dRespWeight;

				if (buildResp.Tasks.Length > 0)
				{
					// Only respondents that produce tasks are tallied, so the bucket report covers
					// exactly the written records.
					buckets.Tally(resp);

					lstRespondentIDs.Add(buildResp.ID);
					// The offset is taken before any record bytes are written, so it points at the
					// record's first field.
					lstRespondentOffsets.Add(Convert.ToUInt32(writer.BaseStream.Position));

					// Record layout: an int sequence number starting at 1, the weight, an int
					// demographic count followed by that many doubles (count 0 when demographics
					// are excluded or absent), an int task count, then each task.
					writer.Write(iRespondentsWritten + 1);
					writer.Write(buildResp.Weight);

                    if (IncludeDemographics && (buildResp.Demographics != null))
                    {
                        writer.Write(buildResp.Demographics.Length);
                        foreach (double d in buildResp.Demographics)
                        {
                            writer.Write(d);
                        }
                    }
                    else
				    {
					    writer.Write(0);
				    }

					iExpandedTasksWritten += buildResp.Tasks.Length;
					writer.Write(buildResp.Tasks.Length);

					for (int i = 0; i < buildResp.Tasks.Length; i++)
					{
						// Each task stores its row and column counts, then, row by row, the X
						// values followed by that row's Y value. For example, 3 rows with 5
						// columns give 2 ints plus 3 × (5 + 1) values.
						writer.Write(buildResp.Tasks[i].X.RowCount());
						writer.Write(buildResp.Tasks[i].X.ColumnCount());
						for (int j = 0; j < buildResp.Tasks[i].X.RowCount(); j++)
						{
							for (int k = 0; k < buildResp.Tasks[i].X.ColumnCount(); k++)
							{
								writer.Write(buildResp.Tasks[i].X[j, k]);
							}

							writer.Write(buildResp.Tasks[i].Y[j]);
						}
					}

					iRespondentsWritten++;
				}
				else
				{
					strResults = string.Format("**Respondent '{0}' was skipped because there were no eligible tasks for estimation.", resp.ID);
					return false;
				}
			}
			catch (Exception exp)
			{
				strResults = exp.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Finishes the file and reports the counts through the ref parameters. It returns Error
		/// when no respondent or no task was written, or when an exception occurs, and Success
		/// otherwise; strResults is set only on exception.
		/// </summary>
		public BuildResult EndBuild(bool bRunDeficiencyTest, ref int iNumRespondentsBuilt, ref int iTotalTasks, ref string strResults)
		{
			BuildResult status = BuildResult.Success;

			StringBuilder sb = new StringBuilder();

			try
			{
				// The length counts the bytes after the 8-byte tag and the 4-byte length field, so
				// it includes the respondent count and all records. For example, a section
				// starting at 300 with the stream at 1312 gives 1000.
				uint uiRespondentDataLength = Convert.ToUInt32(writer.BaseStream.Position) - uiRespondentDataOffset - 12;

				// Header slot 16 gets the RESPDATA offset, then the two placeholders written in
				// AddRespondent get the length and the respondent count.
				writer.Seek(16, SeekOrigin.Begin);
				writer.Write(uiRespondentDataOffset);
				writer.Seek(Convert.ToInt32(uiRespondentDataOffset + 8), SeekOrigin.Begin);
				writer.Write(uiRespondentDataLength);
				writer.Write(iRespondentsWritten);

				// Seeking back to the end is needed before each index section is appended, because
				// the previous patch left the stream inside the header.
				writer.Seek(0, SeekOrigin.End);
				uint uiRespondentOffsetOffset = Convert.ToUInt32(writer.BaseStream.Position);

				// RESPOFST holds exactly iRespondentsWritten uint offsets with no count field of
				// its own; the count lives in RESPDATA. Its offset goes into header slot 24.
				WriteSectionHeader("RESPOFST");

				for (int i = 0; i < iRespondentsWritten; i++)
				{
					writer.Write(lstRespondentOffsets[i]);
				}

				writer.Seek(24, SeekOrigin.Begin);
				writer.Write(uiRespondentOffsetOffset);

				writer.Seek(0, SeekOrigin.End);
				uint uiRespondentIDOffset = Convert.ToUInt32(writer.BaseStream.Position);

				// RESPDTID lists the IDs as length-prefixed UTF-8 strings in the same order as
				// RESPOFST. Its offset goes into header slot 28.
				WriteSectionHeader("RESPDTID");

				for (int i = 0; i < iRespondentsWritten; i++)
				{
					Write(lstRespondentIDs[i]);
				}

				writer.Seek(28, SeekOrigin.Begin);
				writer.Write(uiRespondentIDOffset);

				// The file is closed before DeficiencyTest is handed its name, so every buffered
				// byte is on disk by then.
				Close();

				if (iRespondentsWritten > 0 && iExpandedTasksWritten > 0)
				{
					if (bRunDeficiencyTest)
					{
                        // The result is kept for the report methods, which print a warning when it
                        // is true.
                        bDeficient = DeficiencyTest.Run(strFileName, iNumVariables);
					}
				}

				iNumRespondentsBuilt = iRespondentsWritten;
				iTotalTasks = iExpandedTasksWritten;

				if (iRespondentsWritten == 0)
				{
					status = BuildResult.Error; 
				}
				else if (iExpandedTasksWritten == 0)
				{
					status = BuildResult.Error;
				}
			}
			catch (Exception exp)
			{
				strResults = exp.Message;
				status = BuildResult.Error;
			}

			return status;
		}

		/// <summary>
		/// Builds a plain-text summary and should be called after EndBuild so bDeficient is set.
		/// When respondents and tasks were written, it lists the respondent count, the bucket
		/// report, the linear-coding and deficiency notes, and the average tasks per respondent;
		/// for example, 1200 tasks over 100 respondents prints 12.0. Otherwise it explains which
		/// count is zero.
		/// </summary>
		public string GetReport()
		{
			StringBuilder sb = new StringBuilder();

			if (iRespondentsWritten > 0 && iExpandedTasksWritten > 0)
			{
				sb.AppendLine();
				sb.AppendLine("Build includes {0} respondents.", iRespondentsWritten);
				sb.AppendLine();
				sb.AppendLine();

				sb.Append(buckets.Report);

				bool bAnyLinTerms = false;
				for (int i = 0; i < AttributeModel.AttributeCount; i++)
                {
					bAnyLinTerms |= (AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Linear);
                }

				if (bAnyLinTerms)
				{
					sb.AppendLine();
					sb.AppendLine("One or more attributes is using linear coding.  Level values in the design matrix have been zero-centered.");
				}

				if (bDeficient)
				{
					sb.AppendLine();
					sb.AppendLine("**Warning: The design is deficient and will not converge.  Please check the model before continuing.");
				}

				double dAvg = 0;
				if (iRespondentsWritten > 0)
				{
					dAvg = (double)iExpandedTasksWritten / (double)iRespondentsWritten;
				}

				sb.AppendLine();
				sb.AppendLine("There are {0} expanded tasks in total, or an average of {1:F1} tasks per respondent.\n\nThe build file '{2}' was built successfully.\n", iExpandedTasksWritten, dAvg, strFileName);
			}
			else if (iRespondentsWritten == 0)
			{
				sb.AppendLine("There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.");
			}
			else if (iExpandedTasksWritten == 0)
			{
				sb.AppendLine("There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.");
			}

			// Carriage returns are stripped, so the text uses bare \n line ends even where
			// AppendLine emitted \r\n.
			return sb.ToString().Replace("\r", "");
		}

		/// <summary>
		/// Writes the same summary as the text version into a report grid, as bold or plain cells
		/// separated by explicit line feeds.
		/// </summary>
		public void GetReport(IReportGrid reportgrid)
		{
			if (iRespondentsWritten > 0 && iExpandedTasksWritten > 0)
			{
				reportgrid.Write(string.Format("Build includes {0} respondents.", iRespondentsWritten), ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
				reportgrid.LineFeed(2);

				buckets.ReportToGrid(reportgrid);
				reportgrid.LineFeed();

				bool bAnyLinTerms = false;
                for (int i = 0; i < AttributeModel.AttributeCount; i++)
                {
                    bAnyLinTerms |= (AttributeModel.GetAttributeCodingMethod(i) == AttributeCodingMethod.Linear);
                }

                if (bAnyLinTerms)
				{
					reportgrid.Write("One or more attributes is using linear coding.  Level values in the design matrix have been zero-centered.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.None);
					reportgrid.LineFeed(2);
				}

				if (bDeficient)
				{
					reportgrid.Write("**Warning: The design is deficient and will not converge.  Please check the model before continuing.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
					reportgrid.LineFeed(2);
				}

				double dAvg = 0;
				if (iRespondentsWritten > 0)
				{
					dAvg = (double)iExpandedTasksWritten / (double)iRespondentsWritten;
				}

				reportgrid.Write(string.Format("There are {0} expanded tasks in total, or an average of {1:F1} tasks per respondent.", iExpandedTasksWritten, dAvg), ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
				reportgrid.LineFeed();

				reportgrid.Write(string.Format("The build file '{0}' was built successfully.", strFileName), ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
				reportgrid.LineFeed();
			}
			else if (iRespondentsWritten == 0)
			{
				reportgrid.Write("There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
				reportgrid.LineFeed();
			}
			else if (iExpandedTasksWritten == 0)
			{
				reportgrid.Write("There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.", ReportGridAlignment.Left, ReportGridFontStyle.Normal, ReportGridCellStyles.Bold);
				reportgrid.LineFeed();
			}
		}

		/// <summary>
		/// Setting the writer to null makes later calls, including those from Dispose and the
		/// finalizer, do nothing.
		/// </summary>
		public void Close()
		{
			if (writer != null)
			{
				writer.Close();
				writer = null;
			}
		}

		public void Dispose()
		{
			Close();
		}

        /// <summary>
        /// Writes the UTF-8 byte count as an int, then the bytes. The prefix counts bytes, not
        /// characters, so "é" is stored with length 2.
        /// </summary>
        private void Write(string str)
        {
            byte[] abyt = Encoding.UTF8.GetBytes(str);

            writer.Write(abyt.Length);
            writer.Write(abyt);
        }

        /// <summary>
        /// Writes the tag's ASCII bytes with no length or terminator. Every tag used here is 8
        /// characters, which is why the section lengths subtract 12 (tag plus length field).
        /// </summary>
        private void WriteSectionHeader(string str)
        {
            byte[] abyt = Encoding.ASCII.GetBytes(str);
            writer.Write(abyt);
        }

        private void WriteFileHeader()
        {
            // The int after the tag is fixed; the five zero ints are the offset slots, filled in
            // later by seeking back.
            WriteSectionHeader("CBCBUILD");

            writer.Write( 0x50200 );
            writer.Write( 0 );
            writer.Write( 0 );
            writer.Write( 0 );
            writer.Write( 0 );
            writer.Write( 0 );
        }

        /// <summary>
        /// Enum values are stored as Int16 codes in the order of each switch. Counts go through
        /// Convert.ToInt16, which throws for values above 32767. The method ends by patching header
        /// slot 12 and the section's own length.
        /// </summary>
        private void WriteProjectData()
        {
            uint uiOffset = Convert.ToUInt32(writer.BaseStream.Position);
            WriteSectionHeader("PROJDATA");


            writer.Write(0);
            writer.Write(Convert.ToInt16(AttributeModel.AttributeCount));

            // For each attribute: its label, rank-order code, coding code and level count, then
            // each level's label and value.
            for (int i = 0; i < AttributeModel.AttributeCount; i++)
            {
                Write(AttributeModel.GetAttributeLabel(i));

                switch (AttributeModel.GetAttributeRankOrder(i))
                {
                    case AttributeRankOrder.None: writer.Write(Convert.ToInt16(0)); break;
                    case AttributeRankOrder.Ascending: writer.Write(Convert.ToInt16(1)); break;
                    case AttributeRankOrder.Descending: writer.Write(Convert.ToInt16(2)); break;
                }

                switch (AttributeModel.GetAttributeCodingMethod(i))
                {
                    case AttributeCodingMethod.Effects: writer.Write((Int16)0); break;
                    case AttributeCodingMethod.Linear: writer.Write((Int16)1); break;
                    case AttributeCodingMethod.UserLinear: writer.Write((Int16)2); break;
                    case AttributeCodingMethod.Quadratic: writer.Write((Int16)3); break;
                    case AttributeCodingMethod.FloatingLinear: writer.Write((Int16)4); break;
                    case AttributeCodingMethod.Piecewise: writer.Write((Int16)5); break;
                }

                writer.Write(Convert.ToInt16(AttributeModel.GetAttributeLevelCount(i)));

                for (int j = 0; j < AttributeModel.GetAttributeLevelCount(i); j++)
                {
                    Write(AttributeModel.GetAttributeLevelLabel(i, j));
                    writer.Write(AttributeModel.GetAttributeLevelValue(i, j, false));
                }
            }

            // Interactions are stored as pairs of attribute indexes.
            writer.Write(Convert.ToInt16(AttributeModel.InteractionCount));

            for (int i = 0; i < AttributeModel.InteractionCount; i++)
            {
                int iAttID1 = 0;
                int iAttID2 = 0;

                AttributeModel.GetInteraction(i, ref iAttID1, ref iAttID2);
                writer.Write(Convert.ToInt16(iAttID1));
                writer.Write(Convert.ToInt16(iAttID2));
            }

            // The filter count is written as 0 when filters are absent or disabled, so the count
            // field is present either way.
            if ((RespondentFilterInfo != null) && (RespondentFilterInfo.Enabled))
            {
                writer.Write(Convert.ToInt16(RespondentFilterInfo.FilterCount));

                for (int i = 0; i < RespondentFilterInfo.FilterCount; i++)
                {
                    int iVariableID = 0;
                    RespondentFilterComparator comparator = 0;
                    double dValue = 0;
                    RespondentFilterInfo.GetRespondentFilter(i, ref iVariableID, ref comparator, ref dValue);

                    writer.Write(Convert.ToInt16(iVariableID));

                    switch (comparator)
                    {
                        case RespondentFilterComparator.Equal: writer.Write(Convert.ToInt16(0)); break;
                        case RespondentFilterComparator.NotEqual: writer.Write(Convert.ToInt16(1)); break;
                        case RespondentFilterComparator.GreaterThanOrEqual: writer.Write(Convert.ToInt16(2)); break;
                        case RespondentFilterComparator.LessThanOrEqual: writer.Write(Convert.ToInt16(3)); break;
                        case RespondentFilterComparator.GreaterThan: writer.Write(Convert.ToInt16(4)); break;
                        case RespondentFilterComparator.LessThan: writer.Write(Convert.ToInt16(5)); break;
                    }

                    writer.Write(dValue);
                }
            }
            else
            {
                writer.Write(Convert.ToInt16(0));
            }

            switch (NoneOption)
            {
                case ChoiceTaskNoneOption.None: writer.Write(Convert.ToInt16(0)); break;
                case ChoiceTaskNoneOption.PartWorth: writer.Write(Convert.ToInt16(1)); break;
                case ChoiceTaskNoneOption.Alternative: writer.Write(Convert.ToInt16(2)); break;
            }

            // One byte: 1 when the None option is kept, 0 when RemoveNoneOption is set.
            writer.Write(Convert.ToByte((BuildOptions & BuildRespondentOptions.RemoveNoneOption) == BuildRespondentOptions.RemoveNoneOption ? 0 : 1));

            switch (VariableCoding)
            {
                case VariableCodingMethod.Effects: writer.Write(Convert.ToInt16(0)); break;
                case VariableCodingMethod.Dummy: writer.Write(Convert.ToInt16(1)); break;
                case VariableCodingMethod.PartialDummy: writer.Write(Convert.ToInt16(2)); break;
                case VariableCodingMethod.PairedComparison: writer.Write(Convert.ToInt16(3)); break;
            }

            // Same length rule as RESPDATA: the bytes after the 8-byte tag and the 4-byte length
            // placeholder.
            uint uiLength = Convert.ToUInt32(writer.BaseStream.Position - uiOffset - 12);

            writer.Seek(12, SeekOrigin.Begin);
            writer.Write(uiOffset);
            writer.Seek(Convert.ToInt32(uiOffset + 8), SeekOrigin.Begin);
            writer.Write(uiLength);

            // Returning to the end lets the next writer append after this section.
            writer.Seek(0, SeekOrigin.End);
        }

        /// <summary>
        /// Writes ENGNDATA only for non-empty settings: the tag, an int byte count and the raw
        /// bytes, with the section offset placed in header slot 20. Otherwise that slot stays 0.
        /// </summary>
        private void WriteEngineSettings()
        {
            if ((EngineSettings != null) && (EngineSettings.Length > 0))
            {
                uint uiDataOffset = Convert.ToUInt32(writer.BaseStream.Position);
                WriteSectionHeader("ENGNDATA");

                writer.Write(EngineSettings.Length);
                writer.Write(EngineSettings);

                writer.Seek(20, SeekOrigin.Begin);
                writer.Write(uiDataOffset);

                writer.Seek(0, SeekOrigin.End);
            }
        }

    }
}
