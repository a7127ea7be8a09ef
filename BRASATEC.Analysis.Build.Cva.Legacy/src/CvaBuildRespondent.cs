using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Build.Cva.Legacy
{
	/// <summary>
	/// For Legacy (disk-based) Cva builds, lightweight wrapper object for quickly reading and writing to disk by utilizing memory mapped files
	/// Uses this serialization layout
	/// <br />
	/// struct Respondent
	/// <br />
	/// {
	/// <br />
	/// int          Length of ID
	/// <br />
	/// byte[]       ID in UTF8 encoding
	/// <br />
	/// double       Respondent Weight
	/// <br />
	/// int          Length of demographics
	/// <br />
	/// double[]     Original demographic data
	/// <br />
	/// int          Number of Tasks
	/// <br />
	/// Task[]       Array of tasks, described below
	/// <br />
	/// }    
	/// <br />
	/// <br />
	/// Task
	/// <br />
	/// {
	/// <br />
	/// int          Rows
	/// <br />
	/// int          Cols
	/// <br />
	/// double[Rows][Cols]    Encoded Design matrix
	/// <br />
	/// double       Respondent Response
	/// <br />
	/// }
	/// </summary>
	public class CvaBuildRespondent : ISupportMemoryMappedFileSerialization
	{
		public string ID { get; set; }
		public double Weight { get; set; }
		public double[] Demographics { get; set; }
		public Task[] Tasks { get; set; }

		public CvaBuildRespondent()
		{
			Weight = 1; // default to 1
		}

		public class Task
		{
			/// <summary>
			/// Design matrix indexed as [row][column]; rows are expected to be of equal length.
			/// </summary>
			public double[][] X;
			public double Y;

			public Task Clone()
			{
				// X is deep-copied so that a clone's matrix can be changed independently. This
				// throws if X is null.
				return new Task { X = X.Copy(), Y = Y };
			}
		}

		public CvaBuildRespondent Clone()
		{
			// Demographics and tasks are copied, so a clone shares no arrays with the original. ID
			// is a string and is shared.
			double[] clonedDemogs = null;
			if (Demographics != null)
				clonedDemogs = (double[])Demographics.Clone();
			return new CvaBuildRespondent
			{
				ID = ID,
				Weight = Weight,
				Demographics = clonedDemogs,
				Tasks = Tasks?.Select(t => t.Clone()).ToArray(),
			};
		}

		/// <summary>
		/// This must match Serialize byte for byte, including the length prefixes that are written
		/// as 0 for null arrays. For example, a 2-byte ID, no demographics and one 3x4 task gives
		/// 4+2+8+4+4+(8+96+8) = 134.
		/// </summary>
		public long GetSerializedSize()
		{
			// Preface all arrays with Length value
			long accumSize = 0;

			accumSize += sizeof(int);
			// ID must not be null here or in Serialize.
			accumSize += Encoding.UTF8.GetByteCount(ID);
			accumSize += sizeof(double);

			accumSize += sizeof(int);
			if (Demographics != null)
				accumSize += sizeof(double) * Demographics.Length;

			accumSize += sizeof(int);
			if (Tasks != null)
			{
				foreach (Task task in Tasks)
				{
					accumSize += sizeof(int) * 2;
					accumSize += task.X.RowCount() * task.X.ColumnCount() * sizeof(double);
					accumSize += sizeof(double);
				}
			}

			return accumSize;
		}

		// Expects an open stream. Does not close the stream
		public void Serialize(BinaryWriter writer)
		{
			byte[] strBytes = Encoding.UTF8.GetBytes(ID);
			writer.Write(strBytes.Length);
			writer.Write(strBytes);

			writer.Write(Weight);

			if (Demographics != null)
			{
				writer.Write(Demographics.Length);
				foreach (double demog in Demographics)
					writer.Write(demog);
			}
			else
				writer.Write(0);

			if (Tasks != null)
			{
				writer.Write(Tasks.Length);
				foreach (Task t in Tasks)
				{
					int rows = t.X.RowCount();
					writer.Write(rows);
					int cols = t.X.ColumnCount();
					writer.Write(cols);
					for (int r = 0; r < rows; r++)
						for (int c = 0; c < cols; c++)
							writer.Write(t.X[r][c]);
					writer.Write(t.Y);
				}
			}
			else
				writer.Write(0);
		}

		// Expects an open stream. Leaves the stream open
		// Returns the updated offset index
		public long Deserialize(MemoryMappedViewAccessor va)
		{
			// Reading starts at 0 within the view, so the accessor must be positioned at this
			// record. The returned value is the record's byte length.
			long offset = 0;
			int lengthId = va.ReadInt32(offset);
			offset += sizeof(int);
			// Read the ID bytes through a temporary buffer
			byte[] tempString = new byte[lengthId];
			// lengthId comes straight from storage, so a corrupt prefix produces a wrong or
			// failing allocation.
			va.ReadArray(offset, tempString, 0, lengthId);
			offset += lengthId;
			ID = Encoding.UTF8.GetString(tempString);

			Weight = va.ReadDouble(offset);
			offset += sizeof(double);

			int demogLength = va.ReadInt32(offset);
			offset += sizeof(int);
			if (demogLength > 0)
			{
				Demographics = new double[demogLength];
				va.ReadArray(offset, Demographics, 0, demogLength);
				offset += Demographics.Length * sizeof(double);
			}
			else
				Demographics = null;

			int taskLength = va.ReadInt32(offset);
			offset += sizeof(int);
			if (taskLength > 0)
			{
				Tasks = new Task[taskLength];
				for (int i = 0; i < taskLength; i++)
				{
					Tasks[i] = new Task();
					int rows = va.ReadInt32(offset);
					offset += sizeof(int);
					int cols = va.ReadInt32(offset);
					offset += sizeof(int);
					// Each task's shape is read from its own prefix, so tasks may differ in size
					// here, unlike in the build file.
					Tasks[i].X = MatrixExtensions.AllocateMatrix<double>(rows, cols);
					for (int r = 0; r < rows; r++)
						for (int c = 0; c < cols; c++)
						{
							Tasks[i].X[r][c] = va.ReadDouble(offset);
							offset += sizeof(double);
						}
					Tasks[i].Y = va.ReadDouble(offset);
					offset += sizeof(double);
				}
			}
			else
				Tasks = null;

			return offset;
		}
	}
}
