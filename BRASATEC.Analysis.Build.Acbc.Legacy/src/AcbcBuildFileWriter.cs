using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Build.Acbc.Legacy
{
	/// <summary>
	/// Build file writer for ACBC.
	/// </summary>
	/// <seealso cref="System.IDisposable" />
	public class AcbcBuildFileWriter : IDisposable
	{
		// IBuildFileWriter constructor values.
		private readonly string _fileName;                          // String - Build file name.
		private readonly IAttributeModel _attributeModel;                     // ModelInfo - Attributes and settings.
		private readonly List<AcbcOmittedLevelOption> _omissions;           // List<AcbcOmittedLevelOption> - Omitted level options.
		private readonly int _summedPriceAttribute = -1;                        // Int32 - Summed price attribute.
		private readonly List<int> _byoExcludedAttributes;                // List<Int32> - Attributes excluded from BYO tasks.
		private readonly double _byoLevelTaskWeight = 1;                         // double - Weight to reflect frequency appear on BYO tasks.
		private readonly VariableCodingMethod _codingMethod = VariableCodingMethod.CategoricalEffects;  // Byte - How the determinant data is coded.
		private bool _useScreenerParameter;						// Boolean - True if screener parameter should be used.
		private readonly AcbcEstimationMethod _estimationMethod;            // Estimation method. Uses EffectsCoding by default -- set to DummyCoding if DCM.
		private readonly byte[] _engineSettings;					// Byte[] - The advanced estimation settings for the engine.

		// Local variables set during run.
		private BinaryWriter _writer;                               // BinaryWriter - The file to write to.
		private uint _respondentDataOffset = 0;						// UInt32 - Offset to respondent data.
		private readonly List<uint> _respondentOffsets = new List<uint>();		// List<UInt32> - Offsets to respondent data.
		private readonly List<string> _respondentIDs = new List<string>();		// List<String> - string ids of respondents
		private int _screenerParameterOffset = 0;                   // Int32 - Offset to screener parameter.
		private int _respondentsWritten = 0;						// Int32 - Number of respondents written.
		private int _expandedTasksWritten = 0;                      // Int32 - Number of expanded tasks written.
		private bool _deficient;				                    // Boolean - = True if deficiency test determines existence of estimation-dropped levels.

		public enum BuildResult
		{
			Success = 0,
			Canceled = 1,
			Warn = 2,
			Error = 3
		};

		/// <summary>
		/// Creates the build file and writes the file header, project data and engine settings.
		/// </summary>
		/// <param name="fileName">Build file name.</param>
		/// <param name="modelinfo">Attributes and settings.</param>
		/// <param name="omissions"> This param should be set to 2 to omit level not normally shown.
		/// For ACBC, the only level not normally shown is the none level.</param>
		/// <param name="summedPriceAttribute">Summed price attribute.</param>
		/// <param name="byoExcludedAttributes">Attributes excluded from BYO tasks.</param>
		/// <param name="byoLevelTaskWeight">Weight of BYO tasks.</param>
		/// <param name="containsScreenerTasks">Not part of standard BuildFileWriter constructor.  We know upfront if ACBC build file will contain screener tasks or not.</param>
		/// <param name="estimationMethod">Estimation method.</param>
		/// <param name="engineSettings">Advanced estimation settings for the engine.</param>
		public AcbcBuildFileWriter(
			string fileName,
			IAttributeModel modelinfo,
			IEnumerable<AcbcOmittedLevelOption> omissions,
			int summedPriceAttribute,
			IEnumerable<int> byoExcludedAttributes,
			double byoLevelTaskWeight,
			bool containsScreenerTasks,
			AcbcEstimationMethod estimationMethod,
			byte[] engineSettings)
		{
			this._fileName = fileName;
			this._attributeModel = modelinfo;
			this._omissions = omissions.ToList();

            this._summedPriceAttribute = summedPriceAttribute;

			this._byoExcludedAttributes = byoExcludedAttributes != null ? byoExcludedAttributes.ToList() : new List<int>();
			this._byoLevelTaskWeight = byoLevelTaskWeight;

			this._useScreenerParameter = containsScreenerTasks;

			this._estimationMethod = estimationMethod;
			this._engineSettings = engineSettings;

			// The omissions list is changed in place, so the project data, the respondent coding
			// and the variable count in EndBuild all see the converted option.
			if (this._estimationMethod == AcbcEstimationMethod.Logit)
			{
				this._codingMethod = VariableCodingMethod.CategoricalDummyLastOmitted;

				// Always want none option estimated; there is no task synthesis after estimation.
				// Therefore, don't drop it out.
				for (int i = 0; i < this._omissions.Count; i++) if (this._omissions[i] == AcbcOmittedLevelOption.WorstLevelsOmitted) this._omissions[i] = AcbcOmittedLevelOption.LevelsOmitted;
			}
			// Monotone regression estimates one part-worth per level.
			else if (this._estimationMethod == AcbcEstimationMethod.MonotoneRegression)
			{
				this._codingMethod = VariableCodingMethod.CategoricalDummyFull;
			}

			// The stream buffer is 0x8000000 bytes (128 MiB). Random access is requested because
			// the header and section sizes are patched by seeking back after later sections are
			// written.
			this._writer = new BinaryWriter(File.Create(fileName, 0x8000000, FileOptions.RandomAccess));
			// Order matters: the header reserves the offset slots, project data fills the slot at
			// byte 12, and engine settings fill the slot at byte 20, so respondent data must start
			// after all three.
			this.WriteFileHeader();
			this.WriteProjectData();
			this.WriteEngineSettings();
		}

		// Destructor

		~AcbcBuildFileWriter()
		{
			// Destructor, so this is the last opportunity to Close the file if it isn't done so already.
			this.Close();
		}

		// Methods

		/// <summary>
		///  Adds a respondent's data to the file.
		/// </summary>
		/// <param name="resp"><seealso cref="AcbcRespondent"/></param>
		/// <param name="results">Error or warning expressed during extracting data</param>
		/// <returns>True if the respondent was written.</returns>
		public bool AddRespondent(AcbcRespondent resp, out string results)
		{
			results = null;

            try
            {
                // Screener parameter is true if there is at least one screener task.
                this._useScreenerParameter |= resp.Tasks.Any(t => t.Type == AcbcTaskType.Screener);

				// The respondent section header is written lazily by the first call, so its offset
				// is the stream position after the project data and any engine settings.
				if ( this._respondentDataOffset == 0 )
				{
					this._respondentDataOffset = Convert.ToUInt32(this._writer.BaseStream.Position);
					this.WriteSectionHeader("RESPDATA");
					// These placeholders sit at section offset +8 and +12. EndBuild seeks to
					// offset +8 and overwrites both.
					this._writer.Write(0); // Will be size of respondent data sections, filled in when build is ended.
					this._writer.Write(0); // Will be total respondents written, filled in when build is ended.
					this._respondentOffsets.Clear();
					this._respondentIDs.Clear();
				}

				var respondent = resp.ToBuildResp(this._attributeModel, this._omissions, this._codingMethod,
					this._summedPriceAttribute, this._byoExcludedAttributes, this._byoLevelTaskWeight, 
					this._useScreenerParameter, this._estimationMethod, ref results);

				// A respondent with no expanded tasks gets no id, no offset and no sequence
				// number. This keeps the offsets and ids lists parallel with _respondentsWritten.
				if (respondent.Tasks.Length > 0)
				{
					this._respondentIDs.Add(respondent.ID);
					// The recorded offset points at the 1-based sequence number written next, not
					// at the serialized respondent itself.
					this._respondentOffsets.Add(Convert.ToUInt32(this._writer.BaseStream.Position));
					this._expandedTasksWritten += respondent.Tasks.Length;
					this._writer.Write(++this._respondentsWritten);
					respondent.Serialize(this._writer);
				}
				else
				{
					results = $"**Respondent '{resp.ID}' was skipped because there were no eligible tasks for estimation.";
					return false;
				}
            }
            catch (IndexOutOfRangeException)
            {
                results = "A level was encountered in the respondent which does not exist.  The attributes may have been changed after data was collected.";
                return false;
            }
            catch (Exception ex)
            {
                results = ex.Message;
                return false;
            }

			return true;
		}

		/// <summary>
		/// 	EndBuild does the following:
		/// 	1) Writes respondent set metadata.
		/// 	2) Writes the screener parameter.
		/// 	3) Checks for deficiency by calling AcbcDeficiencyTest.Run if the number of respondents and
		///     expanded tasks written are greater than 0 and the bRunDeficiencyTest is true.
		/// </summary>
		/// <param name="bRunDeficiencyTest">True to run the deficiency test.</param>
		/// <param name="progress">Progress reporter for the deficiency test.</param>
		/// <param name="cancellationToken">Cancellation token for the deficiency test.</param>
		/// <param name="strResults">(Output) If EndBuild is unsuccessful for any reason, this will be describing the error.</param>
		/// <returns>The result of the build.</returns>
		public BuildResult EndBuild(bool bRunDeficiencyTest, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken, out int iNumRespondentsBuilt, out int iTotalTasks, out int iNumVariables, out string strResults)
		{
			iNumRespondentsBuilt = 0;
			iTotalTasks = 0;
			iNumVariables = 0;
			strResults = null;

			var result = BuildResult.Success;
			try
			{
				// The size excludes the 8-byte tag and the 4-byte size field but includes the
				// 4-byte count, matching the project data rule. For example, a section starting at
				// 500 and ending at 1000 gives a size of 488.
				uint respondentDataSize = Convert.ToUInt32(this._writer.BaseStream.Position) - this._respondentDataOffset - 12;
				// Header layout: 8-byte tag, version int at 8, then offset slots at 12 (project
				// data), 16 (respondent data), 20 (engine settings), 24 (respondent offsets) and
				// 28 (ids).
				this._writer.Seek(16, SeekOrigin.Begin);

				this._writer.Write(this._respondentDataOffset);

				// Seek takes an int, so Convert.ToInt32 throws an OverflowException past 2 GiB, as
				// do the Convert.ToUInt32 position reads past 4 GiB. Those exceptions land in the
				// catch below as an Error result.
				this._writer.Seek(Convert.ToInt32(this._respondentDataOffset + 8), SeekOrigin.Begin);

				this._writer.Write(respondentDataSize);
				this._writer.Write(this._respondentsWritten);

				this._writer.Seek(0, SeekOrigin.End);
				uint offsetsOffset = Convert.ToUInt32(this._writer.BaseStream.Position);

				// The offsets section has no size or count field. Readers take the count from the
				// respondent data section.
				this.WriteSectionHeader("RESPOFST");
				for (int i = 0; i < this._respondentsWritten; i++) 
					this._writer.Write(this._respondentOffsets[i]);

				this._writer.Seek(24, SeekOrigin.Begin);
				this._writer.Write(offsetsOffset);

				this._writer.Seek(0, SeekOrigin.End);
				uint ids = Convert.ToUInt32(this._writer.BaseStream.Position);

				// Each id is written length-prefixed in UTF-8 by Write(string), in the same order
				// as the offsets.
				this.WriteSectionHeader("RESPDTID");
				for (int i = 0; i < this._respondentsWritten; i++) 
					this.Write(this._respondentIDs[i]);

				this._writer.Seek(28, SeekOrigin.Begin);
				this._writer.Write(ids);

				// This patches the single byte reserved in project data, since respondents may
				// have switched screening on after that byte was first written.
				this._writer.Seek(_screenerParameterOffset, SeekOrigin.Begin);
				this._writer.Write((byte)(this._useScreenerParameter ? 1 : 0));

				// The file must be closed before the deficiency test, because the test opens it
				// again by file name.
				this.Close();

                if (this._respondentsWritten > 0 && this._expandedTasksWritten > 0 && bRunDeficiencyTest)
                {
                    this._deficient = AcbcDeficiencyTest.Run(this._fileName, this._attributeModel.GetCodedParameterCount(this._codingMethod, false, false), progress, cancellationToken);
                }

                iNumRespondentsBuilt = this._respondentsWritten;
                iTotalTasks = this._expandedTasksWritten;
                iNumVariables = this._attributeModel.GetCodedParameterCount(this._codingMethod, false, false);
                // One extra variable is counted for each non-price, normal-order attribute whose
                // last level is dropped. With dummy coding none remain DropLastLevel, because the
                // constructor converted them.
                for (int i = 0; i < this._attributeModel.Count; i++)
                {
                    if (this._attributeModel.AttributeCodingMethods[i] != AttributeCodingMethod.Excluded)
                        if (this._attributeModel[i].RankOrder == AttributeRankOrder.None)
                            if (this._omissions[i] == AcbcOmittedLevelOption.WorstLevelsOmitted)
                                iNumVariables += 1;
                }
                // The screener adds one parameter on top of the coded count.
                if (this._useScreenerParameter) iNumVariables += 1;

				// An empty build still writes and closes the file but reports Error. strResults
				// stays null in this case; GetReport gives the explanation.
				if (this._respondentsWritten == 0)
					result = BuildResult.Error;
				else if (this._expandedTasksWritten == 0)
					result = BuildResult.Error;
            }
            catch (Exception ex)
            {
                strResults = ex.Message;
                result = BuildResult.Error;
            }

			return result;
		}

		/// <summary>
		/// GetReport writes the following to the reportgrid:
		/// 1) Number of Respondents.
		/// 2) If the model has linear or log-linear attributes, a string indicating this.
		/// 3) The number of expanded tasks.
		/// 4) The filename of the build.
		/// </summary>
		/// <param name="reportgrid">The report grid to write to.</param>
		public void GetReport(IReportGrid reportgrid)
		{
			// The detailed report is written only when both counts are nonzero. Otherwise exactly
			// one reason line is written, checking respondents first.
			if (this._respondentsWritten > 0 && this._expandedTasksWritten > 0)
			{
				reportgrid.Write($"Build includes {this._respondentsWritten} respondents.");
				reportgrid.LineFeed(2);

				bool bLinear = false, bLogLinear = false;
				for (int a = 0; a < this._attributeModel.Count; a++)
				{
					bLinear |= this._attributeModel.AttributeCodingMethods[a] == AttributeCodingMethod.Linear;
					bLogLinear |= this._attributeModel.AttributeCodingMethods[a] == AttributeCodingMethod.LogLinear;
				}
				if ( bLinear | bLogLinear )
				{
					if (bLinear)
						reportgrid.Write("One or more attributes is using linear.  Level values in the design matrix have been zero-centered.");
					if (bLogLinear)
						reportgrid.Write("One or more attributes is using log-linear coding.  Level values in the design matrix have been zero-centered using the log-linear mean.");
					reportgrid.LineFeed(2);
				}
				if (this._deficient)
				{
					reportgrid.Write("**Warning: The design is deficient and will not converge.  Please check the model before continuing.");
					reportgrid.LineFeed(2);
				}
                double fCalcTasksPerResp = 0.0;
                // The guard is always true inside this branch. For example, 300 expanded tasks
                // over 24 respondents reports 12.5.
                if (this._respondentsWritten > 0) fCalcTasksPerResp = (double)this._expandedTasksWritten / (double)this._respondentsWritten;
                reportgrid.Write(string.Format("There are {0} expanded tasks in total, or an average of {1:F1} tasks per respondent.", this._expandedTasksWritten, fCalcTasksPerResp));
				reportgrid.LineFeed(1);
				reportgrid.Write(string.Format("The build file '{0}' was built successfully.", this._fileName));
				reportgrid.LineFeed(1);
			}
			else
			{
				if (this._respondentsWritten == 0)
				{
					reportgrid.Write("There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.");
					reportgrid.LineFeed(1);
				}
				else if (this._expandedTasksWritten == 0)
				{
					reportgrid.Write("There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.");
					reportgrid.LineFeed(1);
				}
			}
		}

		/// <summary>
		/// Closes the build file.
		/// </summary>
		public void Close()
		{
			// Close is idempotent, so Dispose, EndBuild and the finalizer can all call it. Once
			// closed, later writes fail because _writer is null.
			if (this._writer != null)
			{
				this._writer.Close();
				this._writer = null;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Closes the build file.
		/// </summary>
		public void Dispose()
		{
			this.Close();
			// After an explicit Dispose the finalizer is not needed, so it is suppressed.
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Private Methods

		private void Write(string str)
		{
			// Must write number of bytes in each string!
			byte[] bytestring = Encoding.UTF8.GetBytes(str);
			// The length is a 4-byte byte count, not a character count, so multi-byte UTF-8 text
			// stays readable.
			this._writer.Write(bytestring.Length);
			this._writer.Write(bytestring);
		}

		// Write ASCII "bytes" to file.
		private void WriteSectionHeader(string str)
		{
			// The section tags are fixed 8-character ASCII strings with no length prefix, so
			// readers rely on that fixed width.
			byte[] bytestring = Encoding.ASCII.GetBytes(str);
			this._writer.Write(bytestring);
		}

		private void WriteFileHeader()
		{
			// File begins with the main header.
			this.WriteSectionHeader("ACBCBILD");
			this._writer.Write(0x00010100);
			// These five zero ints reserve the offset slots at bytes 12, 16, 20, 24 and 28. They
			// are filled in later by seeking back.
			this._writer.Write(0);
			this._writer.Write(0);
			this._writer.Write(0);
			this._writer.Write(0);
			this._writer.Write(0);
		}

		private void WriteProjectData()
		{
            uint projectDataOffset = Convert.ToUInt32(this._writer.BaseStream.Position);

            this.WriteSectionHeader("PROJDATA"); // 8 characters written. Pos. 0 - 7
            // This is a placeholder for the section size, patched at the end of this method.
            this._writer.Write(0); // 4 bytes written. Pos. 8 - 11
            this._writer.Write(Convert.ToInt16(this._attributeModel.Count)); // 2 bytes written. Pos. 12 - 13

            for (int i = 0; i < this._attributeModel.Count; i++)
            {
                this.Write(this._attributeModel[i].Label);
                // A rank order outside these three cases writes nothing, which shifts every later
                // field for readers. The same holds for the other switches below.
                switch (this._attributeModel[i].RankOrder)
                {
                    case AttributeRankOrder.None:
                        this._writer.Write(Convert.ToInt16(0));
                        break;
                    case AttributeRankOrder.BestToWorst:
                        this._writer.Write(Convert.ToInt16(1));
                        break;
                    case AttributeRankOrder.WorstToBest:
                        this._writer.Write(Convert.ToInt16(2));
                        break;
                }

                // These assignments cast enumerations.
                switch (this._attributeModel.AttributeCodingMethods[i])
                {
                    case AttributeCodingMethod.PartWorth:
                        this._writer.Write((short) 0);
                        break;
                    case AttributeCodingMethod.Linear:
                        this._writer.Write((short) 1);
                        break;
                    case AttributeCodingMethod.UserSpecified:
                        this._writer.Write((short) 2);
                        break;
                    case AttributeCodingMethod.Excluded:
                        this._writer.Write((short) 3);
                        break;
                    case AttributeCodingMethod.LogLinear:
                        this._writer.Write((short) 4);
                        break;
                    case AttributeCodingMethod.Piecewise:
                        this._writer.Write((short) 5);
                        break;
                }

                // The omissions list is indexed per attribute, so it must have at least as many
                // entries as the model has attributes.
                switch (this._omissions[i])
                {
                    case AcbcOmittedLevelOption.NoLevelsOmitted:
                        this._writer.Write((short) 0);
                        break;
                    case AcbcOmittedLevelOption.LevelsOmitted:
                        this._writer.Write((short) 1);
                        break;
                    case AcbcOmittedLevelOption.WorstLevelsOmitted:
                        this._writer.Write((short) 2);
                        break;
                    case AcbcOmittedLevelOption.NotAvailableOmitted:
                        this._writer.Write((short) 3);
                        break;
                }

                this._writer.Write(Convert.ToInt16(this._attributeModel[i].Count)); // Number of levels in the attribute.
                for (int j = 0; j < this._attributeModel[i].Count; j++)
                {
                    this.Write(this._attributeModel[i][j].Label);
                    this._writer.Write(this._attributeModel[i][j].Value);
                }
            }

            this._writer.Write(Convert.ToInt16(this._attributeModel.Interactions.Count)); // Number of interactions in the model.
            for (int i = 0; i < this._attributeModel.Interactions.Count; i++)
            {
                var inter = this._attributeModel.Interactions[i];
                this._writer.Write(Convert.ToInt16(inter.Attribute1));
                this._writer.Write(Convert.ToInt16(inter.Attribute2));
            }

            // The position is remembered so that EndBuild can overwrite this byte once every
            // respondent has been seen.
            this._screenerParameterOffset = Convert.ToInt32(this._writer.BaseStream.Position);
            this._writer.Write((byte)(this._useScreenerParameter ? 1 : 0));

            this._writer.Write(this._summedPriceAttribute); // Summed price attribute.

            // The size excludes the 8-byte tag and the 4-byte size field.
            uint projectDataSize = Convert.ToUInt32(this._writer.BaseStream.Position - projectDataOffset - 12);
            this._writer.Seek(12, SeekOrigin.Begin);
            this._writer.Write(projectDataOffset);
            this._writer.Seek(Convert.ToInt32(projectDataOffset + 8), SeekOrigin.Begin);
            this._writer.Write(projectDataSize);
            // Returning to the end is required, because the next section is appended at the
            // current position.
            this._writer.Seek(0, SeekOrigin.End);
        }

		/// <summary>
		/// Writes the engine settings for advanced estimation.
		/// </summary>
		private void WriteEngineSettings()
		{
			// With null or empty settings no ENGNDATA section is written and the slot at byte 20
			// stays zero.
			if (this._engineSettings != null && this._engineSettings.Length > 0)
			{
				uint engineSettingsOffset = Convert.ToUInt32(this._writer.BaseStream.Position);
				this.WriteSectionHeader("ENGNDATA");
				this._writer.Write(this._engineSettings.Length);
				this._writer.Write(this._engineSettings);

				this._writer.Seek(20, SeekOrigin.Begin);
				this._writer.Write(engineSettingsOffset);
				this._writer.Seek(0, SeekOrigin.End);
			}
		}

		#endregion
	}
}
