/*
 * Writes a binary build file made of tagged sections. Each section starts with an 8-byte ASCII tag
 * and an int32 byte size. The constructor writes, in order, the file header, the PROJDATA section
 * and an optional ENGNDATA section. AddRespondent then appends respondent records, and its first
 * call opens the RESPDATA section. EndBuild must come last: it seeks back to fill in the RESPDATA
 * offset, size and respondent count, then closes the stream. The offsets of the three sections are
 * stored in the file header at bytes 12, 16 and 20.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.Build.Cva.Legacy
{
	public class CvaBuildFileWriter : IDisposable
	{
		private readonly BinaryWriter _writer;
		private readonly IAttributeModel _attributeModel;
		private readonly VariableCodingMethod _variableCoding;
		private readonly CvaResponseCoding _responseCoding;
		private readonly double _scaleMinimum;
		private readonly double _scaleMaximum;

		/// <summary>
		/// Stream position of the RESPDATA section header. It is set when the first respondent is
		/// added and is later used by EndBuild to locate the section's size field.
		/// </summary>
		private UInt32 _respondentDataOffset;

		private int _respondentsWritten;
		private readonly HashSet<int> _writtenIds = new HashSet<int>();
		private int _tasksWritten;

		public CvaBuildFileWriter(string fileName, IAttributeModel attributeModel, VariableCodingMethod variableCoding, CvaResponseCoding responseCoding, double scaleMinimum, double scaleMaximum, byte[] engineSettings)
		{
			_writer = new BinaryWriter(File.Create(fileName, 128 * 1024 * 1024, FileOptions.RandomAccess));
			_attributeModel = attributeModel;
			_variableCoding = variableCoding;
			_responseCoding = responseCoding;
			_scaleMinimum = scaleMinimum;
			_scaleMaximum = scaleMaximum;

			WriteFileHeader();
			WriteProjectData();
			WriteEngineSettings(engineSettings);
		}

		~CvaBuildFileWriter()
		{
			Close();
		}

		public OperationResult AddRespondent(CvaRespondent respondent, double respondentWeight)
		{
			try
			{
				// Write the respondent data section header first
				if (_respondentDataOffset == 0)
				{
					_respondentDataOffset = Convert.ToUInt32(_writer.BaseStream.Position);
					WriteSectionHeader("RESPDATA");
					// These placeholders sit at section start + 8 and + 12, and EndBuild
					// overwrites them.
					_writer.Write(0); // size holder in bytes
					_writer.Write(0); // total respondents holder
				}

				CvaBuildRespondent bResp = respondent.ToBuildResp(_attributeModel, _variableCoding, _responseCoding, _scaleMinimum, _scaleMaximum);

				if (bResp.Tasks.Length > 0)
				{
					// If the respondent id is an integer, save as-is - otherwise number each respondent starting at 1,
					// skipping numbers already written
					int id = _respondentsWritten + 1;
					// Integer IDs are written unchanged; other IDs get the next free number.
					// Example: two respondents written and 3 already used gives 3, which is taken,
					// so 4 is written.
					if (respondent.ID.IsIntegerGreaterThanZero())
						id = Convert.ToInt32(respondent.ID);
					else
						while (_writtenIds.Contains(id))
							id++;
					_writer.Write(id);
					_writtenIds.Add(id);

					_writer.Write(respondentWeight);
					_writer.Write(bResp.Tasks.Length);

					// Dummy coding writes only the column count and row 0 of each task's matrix;
					// the other branch writes rows, columns and every cell. In both branches the
					// dimensions come from task 0 and are written once for all tasks.
					if (_variableCoding == VariableCodingMethod.CategoricalDummyFirstOmitted)
					{
						_writer.Write(bResp.Tasks[0].X.ColumnCount());
						for (int t = 0; t < bResp.Tasks.Length; t++)
						{
							for (int c = 0; c < bResp.Tasks[t].X[0].Length; c++)
							{
								_writer.Write(bResp.Tasks[t].X[0][c]);
							}

							_writer.Write(bResp.Tasks[t].Y);
						}
					}
					else
					{
						_writer.Write(bResp.Tasks[0].X.RowCount());
						_writer.Write(bResp.Tasks[0].X.ColumnCount());
						for (int t = 0; t < bResp.Tasks.Length; t++)
						{
							for (int i = 0; i < bResp.Tasks[t].X.RowCount(); i++)
								for (int j = 0; j < bResp.Tasks[t].X.ColumnCount(); j++)
									_writer.Write(bResp.Tasks[t].X[i][j]);
							
							_writer.Write(bResp.Tasks[t].Y);
						}
					}

					_respondentsWritten++;
					_tasksWritten += bResp.Tasks.Length;
				}
				else
				{
					// This is thrown before any bytes for this respondent are written, so the file
					// only gets the RESPDATA header if that was new.
					throw new Exception($"Respondent '{respondent.ID}' was skipped because there were no eligible tasks for estimation.");
				}
			}
			catch (Exception ex)
			{
				// Any exception, including a stream write error, becomes a Failure result carrying
				// its message.
				return new OperationResult(OperationResultStatus.Failure, ex.Message);
			}

			return new OperationResult();
		}

		public OperationResult EndBuild(out int totalRespondents, out int totalTasks)
		{
			// The totals are set before the try block, so they are reported even when the build
			// fails.
			totalRespondents = _respondentsWritten;
			totalTasks = _tasksWritten;

			try
			{
				// Back to the respondent data header to update the byte-size and total respondents
				UInt32 byteSize = Convert.ToUInt32(_writer.BaseStream.Position) - _respondentDataOffset - 12;

				// The size leaves out the 12-byte tag and size field. Example: RESPDATA at 500 and
				// end at 1012 give 1012 - 500 - 12 = 500.
				_writer.Seek(16, SeekOrigin.Begin); // offset of the respondent data section in the file header
				_writer.Write(_respondentDataOffset);
				_writer.Seek(Convert.ToInt32(_respondentDataOffset + 8), SeekOrigin.Begin); // size field of the respondent data section
				_writer.Write(byteSize);
				_writer.Write(_respondentsWritten);

				// The stream is closed before the zero-count checks, so a file that reports
				// failure is still patched and closed.
				Close();

				if (_respondentsWritten == 0)
					throw new Exception("No respondents have been written to the file");
				if (_tasksWritten == 0)
					throw new Exception("No tasks have been written to the file");
			}
			catch (Exception ex)
			{
				return new OperationResult(OperationResultStatus.Failure, ex.Message);
			}

			return new OperationResult();
		}

		/// <summary>
		/// Called by EndBuild, Dispose and the finalizer, so it can run more than once on the same
		/// writer.
		/// </summary>
		public void Close()
		{
			_writer?.Close();
			_writer?.Dispose();
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Writes a length-prefixed string: the int32 UTF-8 byte count, then the bytes. For
		/// example, "Price" is written as 5 followed by 5 bytes.
		/// </summary>
		private void Write(string str)
		{
			byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(str);
			_writer.Write(strBytes.Length);
			_writer.Write(strBytes);
		}

		/// <summary>
		/// Writes only the raw ASCII bytes with no length prefix, so the readers rely on the fixed
		/// 8-character tags.
		/// </summary>
		private void WriteSectionHeader(string str)
		{
			byte[] strBytes = System.Text.Encoding.ASCII.GetBytes(str);
			_writer.Write(strBytes);
		}

		private void WriteFileHeader()
		{
			WriteSectionHeader("CVABUILD");
			// The three zero ints that follow are the offset slots at bytes 12, 16 and 20.
			_writer.Write(65536);

			// Placeholders for the offsets of the PROJDATA, RESPDATA, and ENGNDATA sections
			_writer.Write(0);
			_writer.Write(0);
			_writer.Write(0);
		}

		/// <summary>
		/// Runs from the constructor, so any exception thrown here reaches the caller of the
		/// constructor instead of becoming an OperationResult.
		/// </summary>
		private void WriteProjectData()
		{
			UInt32 projDataOffset = Convert.ToUInt32(_writer.BaseStream.Position);
			WriteSectionHeader("PROJDATA");
			_writer.Write(0); // reserve space for byte size

			// Attributes
			_writer.Write(Convert.ToInt16(_attributeModel.Count));
			// For each attribute this writes the label, rank-order code, coding code and level
			// count as shorts, then each level's label and value.
			for (int attribIx = 0; attribIx < _attributeModel.Count; attribIx++)
			{
				Write(_attributeModel[attribIx].Label);

				switch (_attributeModel[attribIx].RankOrder)
				{
					case AttributeRankOrder.None:
						_writer.Write(Convert.ToInt16(0));
						break;
					case AttributeRankOrder.BestToWorst:
						_writer.Write(Convert.ToInt16(1));
						break;
					case AttributeRankOrder.WorstToBest:
						_writer.Write(Convert.ToInt16(2));
						break;
				}

				switch (_attributeModel.AttributeCodingMethods[attribIx])
				{
					case AttributeCodingMethod.Linear:
						_writer.Write((short)0);
						break;
					case AttributeCodingMethod.PartWorth:
						_writer.Write((short)1);
						break;
					case AttributeCodingMethod.Piecewise:
						_writer.Write((short)2);
						break;
					case AttributeCodingMethod.UserSpecified:
						_writer.Write((short)3);
						break;
					case AttributeCodingMethod.LogLinear:
						_writer.Write((short)4);
						break;
					case AttributeCodingMethod.Excluded:
						_writer.Write((short)5);
						break;
				}

				_writer.Write(Convert.ToInt16(_attributeModel[attribIx].Count));
				for (int levelIx = 0; levelIx < _attributeModel[attribIx].Count; levelIx++)
				{
					Write(_attributeModel[attribIx][levelIx].Label);
					_writer.Write(_attributeModel[attribIx][levelIx].Value);
				}
			}

			// Because a nonzero count throws, the interaction count that follows is always written
			// as zero.
			if (_attributeModel.Interactions.Count > 0)
				throw new NotImplementedException("Interactions are not supported");

			_writer.Write(Convert.ToInt16(0)); // Count interactions

			// The codes written are None as 2 and dummy coding as 1; any other method throws.
			switch (_variableCoding)
			{
				case VariableCodingMethod.None:
					_writer.Write(Convert.ToInt16(2));
					break;
				case VariableCodingMethod.CategoricalDummyFirstOmitted:
					_writer.Write(Convert.ToInt16(1));
					break;
				default:
					throw new NotImplementedException("Unsupported coding method");
			}

			switch (_responseCoding)
			{
				case CvaResponseCoding.None:
					_writer.Write(Convert.ToInt16(0));
					break;
				case CvaResponseCoding.ZeroCentered:
					_writer.Write(Convert.ToInt16(1));
					break;
				case CvaResponseCoding.Logit:
					_writer.Write(Convert.ToInt16(2));
					break;
			}

			_writer.Write(_scaleMinimum);
			_writer.Write(_scaleMaximum);

			// Update the project data byte size
			UInt32 byteSize = Convert.ToUInt32(_writer.BaseStream.Position - projDataOffset - 12);

			// The PROJDATA size is found like RESPDATA's. Example: start 24 and end 124 give 124 -
			// 24 - 12 = 88. Then the writer seeks to the end so the next section is appended.
			_writer.Seek(12, SeekOrigin.Begin); // offset of the project data section in the file header
			_writer.Write(projDataOffset);
			_writer.Seek(Convert.ToInt32(projDataOffset + 8), SeekOrigin.Begin); // size field of the project data section
			_writer.Write(byteSize);
			_writer.Seek(0, SeekOrigin.End); // go back to the end so we don't overwrite anything
		}

		private void WriteEngineSettings(byte[] engineSettings)
		{
			// With null or empty settings no ENGNDATA section is written, and the header slot at
			// byte 20 stays 0.
			if (engineSettings != null && engineSettings.Length > 0)
			{
				UInt32 engineSettingsOffset = Convert.ToUInt32(_writer.BaseStream.Position);

				WriteSectionHeader("ENGNDATA");
				_writer.Write(engineSettings.Length);
				_writer.Write(engineSettings);

				_writer.Seek(20, SeekOrigin.Begin); // offset of the engine settings section in the file header
				_writer.Write(engineSettingsOffset);
				_writer.Seek(0, SeekOrigin.End); // go back to the end so we don't overwrite anything
			}
		}
	}
}
