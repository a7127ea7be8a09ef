/*
 * Holds a row count, a per-row count of concepts and two color strings for a shelf-facing display,
 * and persists them as lines of text behind a version marker. Save writes the marker and then each
 * field in a fixed order, and Load reads them back in that same order. The object is a leaf in the
 * study-node tree: it reports no children and passes itself to a visitor.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
	public class CbcShelfFacingDisplaySettings : IPersistProjectData, IStudyNode
	{
		private const int CurrentVersion = 1;
		public int NumRows { get; set; } = 1;
		public IEnumerable<int> NumberOfConceptsPerRow { get; set; } = new List<int>();
		public string FrontColor { get; set; } = string.Empty;
		public string TopColor { get; set; } = string.Empty;

		public CbcShelfFacingDisplaySettings()
		{
		}

		/// <summary>
		/// The per-row counts are copied into a new list, so changing the clone's sequence leaves
		/// the original's unchanged.
		/// </summary>
		public CbcShelfFacingDisplaySettings Clone()
		{
			return new CbcShelfFacingDisplaySettings()
			{
				NumRows = this.NumRows,
				NumberOfConceptsPerRow = new List<int>(this.NumberOfConceptsPerRow),
				FrontColor = this.FrontColor,
				TopColor = this.TopColor
			};
		}

		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			// When the marker differs from CurrentVersion, no fields are read and the current
			// values are kept.
			if (reader.ReadLineInt32() == CurrentVersion)
			{
				this.NumRows = reader.ReadLineInt32();
				this.NumberOfConceptsPerRow = reader.ReadLineInt32Array();
				this.FrontColor = reader.ReadLine();
				this.TopColor = reader.ReadLine();
			}
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// This order must match Load exactly, since fields are read back by position and not
			// by name.
			writer.WriteLine(CurrentVersion);
			writer.WriteLine(this.NumRows);
			writer.WriteLineInt32Array(NumberOfConceptsPerRow.ToArray());
			writer.WriteLine(this.FrontColor);
			writer.WriteLine(this.TopColor);
		}

		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			return Enumerable.Empty<IStudyNode>();
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
