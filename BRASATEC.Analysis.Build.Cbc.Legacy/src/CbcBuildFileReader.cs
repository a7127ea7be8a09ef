using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
	/// <summary>
	/// Reads a build file written by <see cref="CbcBuildFileWriter"/>. The 32-byte header gives the
	/// version and section offsets; the respondent offset table and IDs are loaded when the file
	/// is opened, and respondents are read on demand. Reads are serialized, so one reader can be
	/// shared between threads.
	/// </summary>
	public class CbcBuildFileReader : IDisposable
	{
		private readonly object _lock = new object();
		private BinaryReader _reader;
		private readonly uint _projectDataOffset;
		private readonly List<uint> _respondentOffsets = new List<uint>();
		private readonly List<string> _respondentIds = new List<string>();

		/// <summary>
		/// Throws FileNotFoundException for a missing path; the header is validated here, so an
		/// invalid file fails on opening rather than on a later read.
		/// </summary>
		public CbcBuildFileReader(string fileName)
		{
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException("The following file does not exist: " + fileName);
			}
			_reader = new BinaryReader(File.OpenRead(fileName));

			if (ReadTag() != CbcBuildFileWriter.BuildFileTag)
			{
				throw new Exception("The file is not a build file.");
			}
			if (_reader.ReadInt32() != CbcBuildFileWriter.BuildFileVersion)
			{
				throw new Exception("The build file version is not supported.");
			}
			_projectDataOffset = _reader.ReadUInt32();
			_reader.ReadUInt32(); // respondent data
			_reader.ReadUInt32(); // engine data
			uint respondentOffsetOffset = _reader.ReadUInt32();
			uint respondentIdOffset = _reader.ReadUInt32();

			// The offset table runs from its tag to the ID section, four bytes per respondent.
			Seek(respondentOffsetOffset, "RESPOFST");
			int count = (int)((respondentIdOffset - respondentOffsetOffset - 8) / 4);
			for (int i = 0; i < count; i++)
			{
				_respondentOffsets.Add(_reader.ReadUInt32());
			}

			Seek(respondentIdOffset, "RESPDTID");
			for (int i = 0; i < count; i++)
			{
				_respondentIds.Add(ReadString());
			}
		}

		public int RespondentCount => _respondentOffsets.Count;

		/// <summary>
		/// Appends the file's attributes, levels and interactions to model and replaces the none
		/// option, the estimate-none flag and the variable coding with the file's.
		/// </summary>
		public void ReadProjectData(ref IAttributeModel model, ref CbcChoiceTaskNoneOption noneOption, ref bool estimateNone, ref VariableCodingMethod variableCoding)
		{
			lock (_lock)
			{
				Seek(_projectDataOffset, "PROJDATA");
				_reader.ReadInt32(); // section length

				int attributeCount = _reader.ReadInt16();
				int first = model.Count;
				for (int i = 0; i < attributeCount; i++)
				{
					var attribute = new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute { Label = ReadString(), RankOrder = CbcBuildFileCodes.ToRankOrder(_reader.ReadInt16()) };
					var codingMethod = CbcBuildFileCodes.ToCodingMethod(_reader.ReadInt16());
					int levelCount = _reader.ReadInt16();
					for (int k = 0; k < levelCount; k++)
					{
						attribute.Add(new AttributeLevel(ReadString(), _reader.ReadDouble()));
					}
					model.Add(attribute);
					model.AttributeCodingMethods[first + i] = codingMethod;
				}

				int interactionCount = _reader.ReadInt16();
				var interactions = new List<AttributeInteraction>();
				for (int i = 0; i < interactionCount; i++)
				{
					interactions.Add(new AttributeInteraction(first + _reader.ReadInt16(), first + _reader.ReadInt16()));
				}
				model.Interactions.AddRange(interactions);

				// Filters recorded by older builds are read past; they were applied when building.
				int filterCount = _reader.ReadInt16();
				for (int i = 0; i < filterCount; i++)
				{
					_reader.ReadInt16();
					_reader.ReadInt16();
					_reader.ReadDouble();
				}

				noneOption = CbcBuildFileCodes.ToNoneOption(_reader.ReadInt16());
				estimateNone = _reader.ReadByte() != 0;
				variableCoding = CbcBuildFileCodes.ToVariableCoding(_reader.ReadInt16());
			}
		}

		/// <summary>
		/// Reads respondent idx (0-based): its weight, demographics (null when none were stored)
		/// and one design matrix and choice vector per task, appended to x and y.
		/// </summary>
		public void GetRespondent(int idx, ref double weight, ref double[] demographics, ref List<double[][]> x, ref List<double[]> y)
		{
			if (idx < 0 || idx >= _respondentOffsets.Count)
			{
				throw new ArgumentOutOfRangeException(nameof(idx));
			}

			lock (_lock)
			{
				_reader.BaseStream.Seek(_respondentOffsets[idx], SeekOrigin.Begin);
				_reader.ReadInt32(); // respondent number
				weight = _reader.ReadDouble();

				int demographicCount = _reader.ReadInt32();
				demographics = demographicCount > 0 ? new double[demographicCount] : null;
				for (int i = 0; i < demographicCount; i++)
				{
					demographics[i] = _reader.ReadDouble();
				}

				int taskCount = _reader.ReadInt32();
				for (int t = 0; t < taskCount; t++)
				{
					int rows = _reader.ReadInt32();
					int cols = _reader.ReadInt32();
					var taskX = MatrixExtensions.AllocateMatrix<double>(rows, cols);
					var taskY = new double[rows];
					for (int r = 0; r < rows; r++)
					{
						for (int c = 0; c < cols; c++)
						{
							taskX[r][c] = _reader.ReadDouble();
						}
						taskY[r] = _reader.ReadDouble();
					}
					x.Add(taskX);
					y.Add(taskY);
				}
			}
		}

		public string GetRespondentID(int idx)
		{
			return _respondentIds[idx];
		}

		public void Dispose()
		{
			lock (_lock)
			{
				_reader?.Close();
				_reader = null;
			}
		}

		private void Seek(uint offset, string tag)
		{
			_reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			if (offset == 0 || ReadTag() != tag)
			{
				throw new Exception($"The {tag} section was not found at its offset.");
			}
		}

		private string ReadTag()
		{
			return Encoding.ASCII.GetString(_reader.ReadBytes(8));
		}

		private string ReadString()
		{
			int length = _reader.ReadInt32();
			return Encoding.UTF8.GetString(_reader.ReadBytes(length));
		}
	}
}
