using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
	/// <summary>
	/// One respondent's coded CBC data: an ID, a weight, optional demographics, and per task a
	/// design matrix X (one row per alternative) with its choice vector Y. Serialization layout:
	/// <br />
	/// int ID length, byte[] ID in UTF8, double weight, int demographics length, double[]
	/// demographics, int task count, then per task int rows, int cols, double[rows][cols] X and
	/// double[rows] Y.
	/// </summary>
	public class CbcBuildRespondent : ISupportMemoryMappedFileSerialization
	{
		public string ID { get; set; }
		public double Weight { get; set; }
		public double[] Demographics { get; set; }
		public Task[] Tasks { get; set; }

		public CbcBuildRespondent()
		{
			Weight = 1; // default to 1
		}

		public class Task
		{
			/// <summary>
			/// Design matrix indexed as [alternative][parameter].
			/// </summary>
			public double[][] X;
			/// <summary>
			/// Choice (or allocation share) of each alternative; as long as X has rows.
			/// </summary>
			public double[] Y;

			public Task Clone()
			{
				return new Task { X = X.Copy(), Y = (double[])Y.Clone() };
			}
		}

		public CbcBuildRespondent Clone()
		{
			return new CbcBuildRespondent
			{
				ID = ID,
				Weight = Weight,
				Demographics = (double[])Demographics?.Clone(),
				Tasks = Tasks?.Select(t => t.Clone()).ToArray(),
			};
		}

		/// <summary>
		/// Must match Serialize byte for byte, including the length prefixes written as 0 for null
		/// arrays.
		/// </summary>
		public long GetSerializedSize()
		{
			long accumSize = sizeof(int);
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
					accumSize += task.X.RowCount() * sizeof(double);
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
					for (int r = 0; r < rows; r++)
						writer.Write(t.Y[r]);
				}
			}
			else
				writer.Write(0);
		}

		// Reads from offset 0 of the view; returns the number of bytes read
		public long Deserialize(MemoryMappedViewAccessor va)
		{
			long offset = 0;
			int lengthId = va.ReadInt32(offset);
			offset += sizeof(int);
			byte[] tempString = new byte[lengthId];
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
					Tasks[i].X = MatrixExtensions.AllocateMatrix<double>(rows, cols);
					for (int r = 0; r < rows; r++)
						for (int c = 0; c < cols; c++)
						{
							Tasks[i].X[r][c] = va.ReadDouble(offset);
							offset += sizeof(double);
						}
					Tasks[i].Y = new double[rows];
					va.ReadArray(offset, Tasks[i].Y, 0, rows);
					offset += rows * sizeof(double);
				}
			}
			else
				Tasks = null;

			return offset;
		}
	}
}
