using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
	public class RecodeMapList : List<RecodeMap>, ICloneable<RecodeMapList>, ICloneable, IPersistProjectData, IStudyNode
	{
		public RecodeMap RecodeByName(string strRecodeName)
		{
			// Names match case-insensitively; the first match wins and null comes back when there
			// is none.
			return Find(x => x.Name.Equals(strRecodeName, StringComparison.OrdinalIgnoreCase));
		}

		public RecodeMapList Clone()
		{
			var clone = new RecodeMapList();
			// Each map is cloned, so changes to the copy don't reach the original maps.
			clone.AddRange(this.Select(x => x.Clone()));
			return clone;
		}
		object ICloneable.Clone()
		{
			return Clone();
		}

		#region Load and Save Implementation

		private const int CurrentFileVersion = 1;

		/// <summary>
		/// Populates an instance of <see cref="RecodeMapList" /> class with data found on the specified file.
		/// </summary>
		/// <param name="reader">The file to load the data from.</param>
		/// <param name="projectConversion"></param>
		/// <param name="dependencies">Dependencies needed to complete the load.</param>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var version = reader.ReadLineInt32();
			if (version < 1 && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			switch (version)
			{
				case 1:
					{
						Clear();
						// Each map reads its own version line and fields in turn, so the count
						// must match the maps written after it.
						var count = reader.ReadLineInt32();
						for (var i = 0; i < count; ++i)
						{
							var item = new RecodeMap();
							item.Load(reader, projectConversion, dependencies);
							Add(item);
						}
					}
					break;

				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// Saves the data in an instance of <see cref="RecodeMapList" /> class to a file.
		/// </summary>
		/// <param name="writer">The file to save the data to.</param>
		/// <param name="dependencies">Dependencies needed to complete the save.</param>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// If a change is made to the file format, please consider the conversion of project files in version 5.2
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Count);
			foreach (var map in this)
			{
				map.Save(writer, dependencies);
			}
		}

		#endregion

		#region IStudyNode Implementation

		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			// Each contained RecodeMap is exposed as a child node, and a visitor reaches them
			// through this.
			return this;
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}

		#endregion
	}
}
