using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
	/// <summary>
	/// What a finished build holds.
	/// </summary>
	public class CbcBuildFileWriterResultModel
	{
		public int RespondentCount { get; set; }

		public int TotalTaskCount { get; set; }

		public bool IsDeficient { get; set; }
	}

	/// <summary>
	/// Writes a binary build file: an 8-byte ASCII tag and six ints of header, then PROJDATA,
	/// optional ENGNDATA, RESPDATA, RESPOFST and RESPDTID sections. Header slots at bytes 12, 16,
	/// 20, 24 and 28 hold section offsets, back-filled once each section is written.
	/// </summary>
	public class CbcBuildFileWriter : IDisposable
	{
		internal const string BuildFileTag = "CBCBUILD";
		internal const int BuildFileVersion = 0x50200;

		private readonly string _fileName;
		private BinaryWriter _writer;

		private readonly IAttributeModel _attributeModel;
		private readonly ICbcChoiceTaskListItemList _taskFilter;
		private readonly CbcChoiceTaskNoneOption _noneOption;
		private readonly CbcBuildRespondentOptions _buildOptions;
		private readonly VariableCodingMethod _variableCoding;
		private readonly CbcChoiceTaskResponseType _responseType;
		private readonly bool _includeDemographics;
		private readonly byte[] _engineSettings;

		private uint _respondentDataOffset;
		private readonly int _numVariables;
		private int _respondentsWritten;
		private int _expandedTasksWritten;
		private readonly List<uint> _respondentOffsets = new List<uint>();
		private readonly List<string> _respondentIds = new List<string>();
		private bool _deficient;

		/// <summary>
		/// The header and project data are written here, so the file exists and holds its fixed
		/// sections before any respondent is added. Respondents then go through AddRespondent and
		/// EndBuild finishes the file. Respondents are coded with effects coding, the only coding
		/// the build supports.
		/// </summary>
		public CbcBuildFileWriter(string fileName, IAttributeModel model, CbcChoiceTaskNoneOption noneOption, VariableCodingMethod variableCoding, bool includeDemographics, ICbcChoiceTaskListItemList taskFilter, CbcChoiceTaskResponseType responseType, CbcBuildRespondentOptions options, byte[] engineSettings)
		{
			if (variableCoding != VariableCodingMethod.CategoricalEffects)
			{
				throw new NotSupportedException("Only effects coding is supported.");
			}

			_fileName = fileName;
			_writer = new BinaryWriter(File.Create(fileName, 0x100000, FileOptions.RandomAccess));

			_attributeModel = model;
			_taskFilter = taskFilter;
			// The None option counts as a coded parameter only when a None option exists and
			// RemoveNone is not set. The deficiency test later reads this count.
			_numVariables = model.GetCodedParameterCount(variableCoding, false, !options.HasFlag(CbcBuildRespondentOptions.RemoveNone) && noneOption != CbcChoiceTaskNoneOption.NotPresent);
			_noneOption = noneOption;
			_buildOptions = options;
			_variableCoding = variableCoding;
			_responseType = responseType;
			_includeDemographics = includeDemographics;
			_engineSettings = engineSettings;

			WriteFileHeader();
			WriteProjectData();
			WriteEngineSettings();
		}

		/// <summary>
		/// Fails with a reason when the respondent has no eligible tasks or cannot be coded. Output
		/// to the file happens only on success.
		/// </summary>
		public OperationResult AddRespondent(CbcRespondent resp, double respondentWeight)
		{
			try
			{
				// The RESPDATA section opens with the first written respondent. Its two
				// placeholder ints become the section length and respondent count in EndBuild.
				if (_respondentsWritten == 0 && _respondentDataOffset == 0)
				{
					_respondentDataOffset = Convert.ToUInt32(_writer.BaseStream.Position);
					WriteSectionHeader("RESPDATA");
					_writer.Write(0);
					_writer.Write(0);
				}

				var buildResp = resp.ToBuildResp(_attributeModel, _taskFilter, _responseType, _noneOption, _buildOptions);
				buildResp.Weight = respondentWeight;

				if (buildResp.Tasks.Length == 0)
				{
					return new OperationResult(OperationResultStatus.Failure, $"**Respondent '{resp.ID}' was skipped because there were no eligible tasks for estimation.");
				}

				_respondentIds.Add(buildResp.ID);
				// The record offset is captured before any field is written, so RESPOFST points at
				// the start of each record.
				_respondentOffsets.Add(Convert.ToUInt32(_writer.BaseStream.Position));

				// Respondent numbers in the file are 1-based and sequential over written
				// respondents, not the survey IDs, which go to RESPDTID.
				_writer.Write(_respondentsWritten + 1);
				_writer.Write(buildResp.Weight);

				if (_includeDemographics && buildResp.Demographics != null)
				{
					_writer.Write(buildResp.Demographics.Length);
					foreach (double d in buildResp.Demographics)
					{
						_writer.Write(d);
					}
				}
				else
				{
					// A zero count stands for "no demographics", so a reader always finds a count.
					_writer.Write(0);
				}

				_expandedTasksWritten += buildResp.Tasks.Length;
				_writer.Write(buildResp.Tasks.Length);

				// Per task: row count, column count, then each row's coded values followed by that
				// row's response.
				foreach (var task in buildResp.Tasks)
				{
					_writer.Write(task.X.RowCount());
					_writer.Write(task.X.ColumnCount());
					for (int j = 0; j < task.X.RowCount(); j++)
					{
						foreach (var value in task.X[j])
						{
							_writer.Write(value);
						}
						_writer.Write(task.Y[j]);
					}
				}

				_respondentsWritten++;
				return new OperationResult(OperationResultStatus.Success);
			}
			catch (Exception exp)
			{
				return new OperationResult(OperationResultStatus.Failure, exp.Message);
			}
		}

		/// <summary>
		/// Must be called after the last AddRespondent. It patches offsets, appends the offset and
		/// ID tables, closes the file and only then runs the deficiency test, which reopens the
		/// file by name. An empty build is a failure even though the file is complete.
		/// </summary>
		public OperationResult<CbcBuildFileWriterResultModel> EndBuild(bool runDeficiencyTest, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
		{
			try
			{
				if (_respondentDataOffset == 0)
				{
					_respondentDataOffset = Convert.ToUInt32(_writer.BaseStream.Position);
					WriteSectionHeader("RESPDATA");
					_writer.Write(0);
					_writer.Write(0);
				}

				// The 12 bytes are the 8-byte tag plus the 4-byte length field.
				uint respondentDataLength = Convert.ToUInt32(_writer.BaseStream.Position) - _respondentDataOffset - 12;

				_writer.Seek(16, SeekOrigin.Begin);
				_writer.Write(_respondentDataOffset);
				_writer.Seek(Convert.ToInt32(_respondentDataOffset + 8), SeekOrigin.Begin);
				_writer.Write(respondentDataLength);
				_writer.Write(_respondentsWritten);

				// Each table is appended at the end of the file, and its offset is patched into the
				// header afterwards.
				_writer.Seek(0, SeekOrigin.End);
				uint respondentOffsetOffset = Convert.ToUInt32(_writer.BaseStream.Position);
				WriteSectionHeader("RESPOFST");
				foreach (var offset in _respondentOffsets)
				{
					_writer.Write(offset);
				}
				_writer.Seek(24, SeekOrigin.Begin);
				_writer.Write(respondentOffsetOffset);

				_writer.Seek(0, SeekOrigin.End);
				uint respondentIdOffset = Convert.ToUInt32(_writer.BaseStream.Position);
				WriteSectionHeader("RESPDTID");
				foreach (var id in _respondentIds)
				{
					Write(id);
				}
				_writer.Seek(28, SeekOrigin.Begin);
				_writer.Write(respondentIdOffset);

				Close();

				cancellationToken.ThrowIfCancellationRequested();

				if (_respondentsWritten > 0 && _expandedTasksWritten > 0 && runDeficiencyTest)
				{
					progress?.Report(new ProgressUpdate(double.NaN, "Testing the design for deficiency..."));
					_deficient = CbcDeficiencyTest.Run(_fileName, _numVariables);
				}

				var model = new CbcBuildFileWriterResultModel
				{
					RespondentCount = _respondentsWritten,
					TotalTaskCount = _expandedTasksWritten,
					IsDeficient = _deficient
				};

				if (_respondentsWritten == 0)
				{
					return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Failure, "There were no qualified respondents.", model);
				}
				if (_expandedTasksWritten == 0)
				{
					return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Failure, "There were no tasks written for any of the respondents.", model);
				}
				return new OperationResult<CbcBuildFileWriterResultModel>(_deficient ? OperationResultStatus.Warning : OperationResultStatus.Success, null, model);
			}
			catch (OperationCanceledException)
			{
				return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Canceled, null, null);
			}
			catch (Exception exp)
			{
				return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Failure, exp.Message, null);
			}
		}

		/// <summary>
		/// The branch order matters: the first branch needs both counts positive, and the later
		/// branches tell apart no respondents from no tasks.
		/// </summary>
		public void GetReport(IReportGrid reportGrid)
		{
			WriteReport((text, style, lineFeeds) =>
			{
				reportGrid.Write(text, fontStyle: style);
				reportGrid.LineFeed(lineFeeds);
			});
		}

		/// <summary>
		/// The same report as plain text, each line followed by its line feeds.
		/// </summary>
		public string GetReport()
		{
			var report = new StringBuilder();
			WriteReport((text, style, lineFeeds) => report.Append(text).Append('\n', lineFeeds));
			return report.ToString();
		}

		private void WriteReport(Action<string, ReportGridFontStyles, int> write)
		{
			void Line(string text, ReportGridFontStyles style = ReportGridFontStyles.Bold, int lineFeeds = 1)
			{
				write(text, style, lineFeeds);
			}

			if (_respondentsWritten > 0 && _expandedTasksWritten > 0)
			{
				Line($"Build includes {_respondentsWritten} respondents.", lineFeeds: 2);

				bool anyLinearTerms = false;
				for (int i = 0; i < _attributeModel.Count; i++)
				{
					anyLinearTerms |= _attributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.Linear;
				}
				if (anyLinearTerms)
				{
					Line("One or more attributes is using linear coding.  Level values in the design matrix have been zero-centered.", ReportGridFontStyles.None, 2);
				}

				if (_deficient)
				{
					Line("**Warning: The design is deficient and will not converge.  Please check the model before continuing.", lineFeeds: 2);
				}

				double average = (double)_expandedTasksWritten / _respondentsWritten;
				Line($"There are {_expandedTasksWritten} expanded tasks in total, or an average of {average:F1} tasks per respondent.");
				Line($"The build file '{_fileName}' was built successfully.");
			}
			else if (_respondentsWritten == 0)
			{
				Line("There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.");
			}
			else
			{
				Line("There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.");
			}
		}

		public void Close()
		{
			_writer?.Close();
			_writer = null;
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Strings are length-prefixed: a 4-byte UTF-8 byte count, then the bytes.
		/// </summary>
		private void Write(string str)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(str ?? string.Empty);
			_writer.Write(bytes.Length);
			_writer.Write(bytes);
		}

		/// <summary>
		/// Tags are written without a length prefix, so readers rely on the fixed 8-character names.
		/// </summary>
		private void WriteSectionHeader(string tag)
		{
			_writer.Write(Encoding.ASCII.GetBytes(tag));
		}

		private void WriteFileHeader()
		{
			WriteSectionHeader(BuildFileTag);

			// Version value, then five offset slots: PROJDATA (12), RESPDATA (16), ENGNDATA (20),
			// RESPOFST (24) and RESPDTID (28). Any slot still zero means that section is absent.
			_writer.Write(BuildFileVersion);
			for (int i = 0; i < 5; i++)
			{
				_writer.Write(0);
			}
		}

		private void WriteProjectData()
		{
			uint offset = Convert.ToUInt32(_writer.BaseStream.Position);
			WriteSectionHeader("PROJDATA");

			// Placeholder for the section length, patched at the end of this method.
			_writer.Write(0);
			// Counts are narrowed to Int16, so Convert throws beyond 32767 rather than truncating.
			_writer.Write(Convert.ToInt16(_attributeModel.Count));

			for (int i = 0; i < _attributeModel.Count; i++)
			{
				var attribute = _attributeModel[i];
				Write(attribute.Label);
				_writer.Write(CbcBuildFileCodes.ToCode(attribute.RankOrder));
				_writer.Write(CbcBuildFileCodes.ToCode(_attributeModel.AttributeCodingMethods[i]));
				_writer.Write(Convert.ToInt16(attribute.Count));
				foreach (var level in attribute)
				{
					Write(level.Label);
					// The level value is written even for part-worth attributes, so every level
					// record has the same shape.
					_writer.Write(level.Value);
				}
			}

			_writer.Write(Convert.ToInt16(_attributeModel.Interactions.Count));
			foreach (var interaction in _attributeModel.Interactions)
			{
				_writer.Write(Convert.ToInt16(interaction.Attribute1));
				_writer.Write(Convert.ToInt16(interaction.Attribute2));
			}

			// Respondent filters are applied before respondents reach the writer, so the build
			// records none.
			_writer.Write(Convert.ToInt16(0));

			_writer.Write(CbcBuildFileCodes.ToCode(_noneOption));
			_writer.Write(Convert.ToByte(_buildOptions.HasFlag(CbcBuildRespondentOptions.RemoveNone) ? 0 : 1));
			_writer.Write(CbcBuildFileCodes.ToCode(_variableCoding));

			// Length excludes the 8-byte tag and the 4-byte length field itself.
			uint length = Convert.ToUInt32(_writer.BaseStream.Position - offset - 12);
			_writer.Seek(12, SeekOrigin.Begin);
			_writer.Write(offset);
			_writer.Seek(Convert.ToInt32(offset + 8), SeekOrigin.Begin);
			_writer.Write(length);

			// Returns to the end so the following sections append rather than overwrite.
			_writer.Seek(0, SeekOrigin.End);
		}

		/// <summary>
		/// The section is omitted, and its header slot left at zero, when there are no engine
		/// settings.
		/// </summary>
		private void WriteEngineSettings()
		{
			if (_engineSettings != null && _engineSettings.Length > 0)
			{
				uint offset = Convert.ToUInt32(_writer.BaseStream.Position);
				WriteSectionHeader("ENGNDATA");
				_writer.Write(_engineSettings.Length);
				_writer.Write(_engineSettings);

				_writer.Seek(20, SeekOrigin.Begin);
				_writer.Write(offset);
				_writer.Seek(0, SeekOrigin.End);
			}
		}
	}
}
