/*
 * Holds per-attribute settings kept in the study file: an attribute type, a level list name and
 * the text shown for a missing level. Save writes only the version and MissingLevelText, so
 * AttributeType and LevelListName are carried by Clone but not by this study file record. Load
 * accepts versions 1 to 3 and asks the study file before converting the older two. Only version 2
 * carries alternative-specific design data, which goes into AltSpecDesigns.
 */
using System;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
	public class BaseAttribute : StorableModel<BaseAttribute>, IAttribute, IStudyNode, IPersistProjectData
	{
		private const int CurrentVersion = 3;
		/// <summary>
		/// The interface property forwards to the virtual AttributeType, so IAttribute callers see
		/// a subclass override.
		/// </summary>
		EAttributeType.Enum IAttribute.AttributeType
		{
			get => AttributeType;
		}
		public string LevelListName
		{
			get;
			set;
		}

		[System.Obsolete("Only used for .brasatec conversions.")]
		public SortedDictionary<int, SortedSet<int>> AltSpecDesigns
		{
			get;
			set;
		}
		
		public string MissingLevelText
		{
			get;
			set;
		}

		public virtual EAttributeType.Enum AttributeType
		{
			get;
			set;
		}

		#region IAttribute Members

		IAttribute IAttribute.Clone()
		{
			return Clone();
		}
		#endregion

		#region IPersistProjectData

		/// <summary>
		/// Version 3 loads without asking; versions 1 and 2 throw StudyConversionCancelException
		/// when ShouldConvert returns false, and any other number throws.
		/// </summary>
		public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
		{
			var version = studyFile.Stream.ReadLineInt32();

			switch (version)
			{
				case 3:
					// skip the "should convert" check
					ReadStudyFileCurrentVersion(studyFile);
					break;
				case 2:
					if (!studyFile.ShouldConvert(projectConversion))
					{
						throw new StudyConversionCancelException("The study load has been canceled.");
					}
					ReadStudyFileVersion2(studyFile);
					break;
				case 1:
					if (!studyFile.ShouldConvert(projectConversion))
					{
						throw new StudyConversionCancelException("The study load has been canceled.");
					}
					ReadStudyFileVersion1(studyFile);
					break;
				default:
					throw new Exception("Invalid study file version on line " + studyFile.Stream.Line + ".");
			}
		}

		public override void Save(StudyFile studyFile, params object[] a)
		{
			studyFile.Stream.WriteLine(CurrentVersion);
			studyFile.Stream.WriteTextBlock(MissingLevelText);
		}

		private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
		{
			MissingLevelText = oStudyFile.Stream.ReadTextBlock();
		}

		/// <summary>
		/// Each design record is a design number, an integer line, then an int array; the array
		/// becomes the sorted set stored under that design number, and a repeated design number
		/// makes SortedDictionary.Add throw.
		/// </summary>
		private void ReadStudyFileVersion2(StudyFile oStudyFile)
		{
			MissingLevelText = oStudyFile.Stream.ReadTextBlock();
			AltSpecDesigns.Clear();
			var count = oStudyFile.Stream.ReadLineInt32();
			for (var n = 0; n < count; n++)
			{
				var design = oStudyFile.Stream.ReadLineInt32();
				var lNum1 = oStudyFile.Stream.ReadLineInt32();
				oStudyFile.Stream.ReadLineInt32Array(out var attributes, out lNum1);
				var set = new SortedSet<int>();
				foreach (var att in attributes)
					set.Add(att);
				AltSpecDesigns.Add(design, set);
			}
		}

		private static void ReadStudyFileVersion1(StudyFile oStudyFile)
		{
			// No alt spec designs prior to version 2, leave it empty.
		}
		#endregion

		#region ICloneable Members

		public override BaseAttribute Clone()
		{
			var cAtt = new BaseAttribute
			{
				AttributeType = AttributeType,
				LevelListName = LevelListName,
				MissingLevelText = MissingLevelText
			};

			return cAtt;
		}
		#endregion

		/// <summary>
		/// Strings start empty rather than null, so Save's WriteTextBlock gets text even on a new
		/// instance.
		/// </summary>
		public BaseAttribute()
		{
			MissingLevelText = "";
			LevelListName = "";
			AltSpecDesigns = new SortedDictionary<int, SortedSet<int>>();
		}

		#region IStudyNode implementation

		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			return Enumerable.Empty<IStudyNode>();
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}

		#endregion
	}
}
