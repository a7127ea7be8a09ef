/*
 * Holds a non-ACBC attribute (placeholder, summed price, list or numeric, as AttributeList loads
 * them) with its level list name and missing-level text, and saves it as a small versioned record.
 * Version 3 stores only the missing-level text. Version 2 files also carried an
 * alternative-specific design map, which Load still reads into AltSpecDesigns but Save no longer
 * writes.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;

namespace BRASATEC.ZaldeVia
{
	public class ListAttribute : ICloneable<ListAttribute>, IAttribute, IStudyNode, IPersistProjectData
	{
		#region Constants
		const Int32 CurrentFileVersion = 3;
		#endregion

		#region Constructors
		/// <summary>
		/// Both strings and the map start empty, so a new attribute never returns null for them.
		/// </summary>
		public ListAttribute()
		{
			MissingLevelText = String.Empty;
			LevelListName = String.Empty;
			AltSpecDesigns = new SortedDictionary<Int32, SortedSet<Int32>>();
		}
		#endregion

		#region Properties
		public String MissingLevelText { get; set; }

		/// <summary>
		/// We keep this around so we can convert .brasatec files to .ssx, but we do not intend to serialize it anymore
		/// </summary>
		[Obsolete("Only used for .brasatec conversions.")]
		public SortedDictionary<Int32, SortedSet<Int32>> AltSpecDesigns { get; set; }
		#endregion

		#region ICloneable
		Object ICloneable.Clone() => Clone();
		/// <summary>
		/// Copies the type, the list name and the missing-level text; the clone's AltSpecDesigns is
		/// the empty map created by the constructor.
		/// </summary>
		public virtual ListAttribute Clone()
		{
			return new ListAttribute
			{
				AttributeType = AttributeType,
				LevelListName = LevelListName,
				MissingLevelText = MissingLevelText
			};
		}
		#endregion

		#region IStudyNode
		/// <summary>
		/// A leaf in the study tree: it has no children, and the visitor is called with this
		/// instance.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren() => Enumerable.Empty<IStudyNode>();
		public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);
		#endregion

		#region IPersistProjectData
		/// <summary>
		/// AttributeType is not read here because AttributeList reads the type tag first;
		/// LevelListName is not part of this record.
		/// </summary>
		public virtual void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<String, Object> dependencies)
		{
			Int32 loadedFileVersion = studyFile.Stream.ReadLineInt32();

			// You can't do performConversion if the file is < Current version
			if (loadedFileVersion < CurrentFileVersion &&
					!studyFile.ShouldConvert(projectConversion))
			{
				// Throwing an exception will cancel the conversion process
				throw new ProjectConversionCanceledException();
			}

			// The switch only picks the reader, and convert runs once after it, so an unknown
			// version throws before anything past the version line is read.
			Action convert;
			switch (loadedFileVersion)
			{
				case (CurrentFileVersion):
					convert = () =>
					{
						MissingLevelText = studyFile.Stream.ReadTextBlock();
					};
					break;

				case (2):
					convert = () =>
					{
						MissingLevelText = studyFile.Stream.ReadTextBlock();

						// the list of all of the attributes that are dependant
						AltSpecDesigns.Clear();
						// Each version 2 entry is an attribute index, a level count line, and then
						// one line of level indices; the count line is read so the array comes
						// from the line after it. Clear runs first so a reload does not merge
						// maps, and a repeated attribute index makes SortedDictionary.Add throw
						// ArgumentException.
						Int32 itemCount = studyFile.Stream.ReadLineInt32();
						for (Int32 i = 0; i < itemCount; i++)
						{
							Int32 atttributeIndex = studyFile.Stream.ReadLineInt32();
							Int32 levelCount = studyFile.Stream.ReadLineInt32();
							Int32[] levelIndices = studyFile.Stream.ReadLineInt32Array();

							// Use SortedSet so they are in order
							SortedSet<Int32> levels = new SortedSet<Int32>();
							foreach (Int32 level in levelIndices)
							{
								levels.Add(level);
							}
							AltSpecDesigns.Add(atttributeIndex, levels);
						}
					};
					break;
				case (1):
					convert = ReadVersion1;
					break;
				default:
					throw new InvalidFileVersionException(studyFile.Stream.Line);
			}

			// Version 1 records hold nothing after the version line.
			void ReadVersion1()
			{
			}

			convert();
		}
		public virtual void Save(StudyFile studyFile, IDictionary<String, Object> dependencies)
		{
			// Writes only version 3 data, so this method never saves AltSpecDesigns or
			// LevelListName.
			studyFile.Stream.WriteLine(CurrentFileVersion);
			studyFile.Stream.WriteTextBlock(MissingLevelText);
		}
		#endregion

		#region IAttribute
		public virtual EAttributeType.Enum AttributeType { get; set; }
		public String LevelListName { get; set; }
		IAttribute IAttribute.Clone() => Clone();
		#endregion
	}
}
