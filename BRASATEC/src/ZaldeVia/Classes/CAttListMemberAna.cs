/*
 * Holds the analysis settings for one attribute list member: which list entry it points to, its
 * coding method, missing-level handling, a price constraint, level constraints and a list of
 * numeric values. Save always writes the version 3 layout. Load reads versions 1 to 3 and asks the
 * study file before converting the older two. The file keeps the coding method and the constraints
 * in other shapes than the model, so Save and the readers translate between integer codes, double
 * arrays and nested string lists. Equals compares by content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using StorableModel = BRASATEC.ZaldeVia.Models.StorableModel<BRASATEC.ZaldeVia.Classes.CAttListMemberAna>;
namespace BRASATEC.ZaldeVia.Classes
{
	public class CAttListMemberAna : StorableModel
	{
		private const int CurrentVersion = 3;

		#region IPersistProjectData members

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
					ReadStudyFileCurrentVersion(studyFile, projectConversion);
					break;
				case 2:
					if (!studyFile.ShouldConvert(projectConversion))
					{
						throw new StudyConversionCancelException("The study load has been canceled.");
					}
					ReadStudyFileVersion2(studyFile, projectConversion);
					break;
				case 1:
					if (!studyFile.ShouldConvert(projectConversion))
					{
						throw new StudyConversionCancelException("The study load has been canceled.");
					}
					ReadStudyFileVersion1(studyFile, projectConversion);
					break;
				default:
					throw new Exception("Invalid study file version on line " + studyFile.Stream.Line + ".");
			}
		}

		/// <summary>
		/// Fields are written in the order ReadStudyFileCurrentVersion reads them, so a change on
		/// one side needs the same change on the other.
		/// </summary>
		public override void Save(StudyFile studyFile, params object[] a)
		{
			studyFile.Stream.WriteLine(CurrentVersion);
			studyFile.Stream.WriteLine(AttributeListIndex);
			// PartWorth and any method not listed fall to code 0, so code 4 is never written.
			studyFile.Stream.WriteLine(Coding switch
			{
				AttributeCodingMethod.Excluded => 1,
				AttributeCodingMethod.Linear => 2,
				AttributeCodingMethod.LogLinear => 3,
				AttributeCodingMethod.Piecewise => 5,
				AttributeCodingMethod.UserSpecified => 6,
				_ => 0,
			});
			studyFile.Stream.WriteLine((int)MissingLevels);

			//we don't actually use this parameter, we only read it for backwards compatibility
			const int nValues = 1;
			studyFile.Stream.WriteLine(nValues);

			//'Values' is a List, but the file format stores a double[]
			studyFile.Stream.WriteLineDoubleArray(Values.ToArray(), Values.Count);

			studyFile.Stream.WriteLine((int)PriceConstraint);
			// The count tells the reader how many list lines follow, one per inner constraint
			// list.
			studyFile.Stream.WriteLine(LevelConstraints.Count);

			foreach (var constraint in LevelConstraints)
			{
				studyFile.Stream.WriteLineList(constraint);
			}
		}

		private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
		{
			AttributeListIndex = oStudyFile.Stream.ReadLineInt32();

			// Codes 0 and 4 both map to PartWorth, so a load followed by a
			// save turns 4 into 0. Any other unknown code stops the load.
			AttributeCodingMethod coding = (oStudyFile.Stream.ReadLineInt32()) switch
			{
				0 => AttributeCodingMethod.PartWorth,
				1 => AttributeCodingMethod.Excluded,
				2 => AttributeCodingMethod.Linear,
				3 => AttributeCodingMethod.LogLinear,
				4 => AttributeCodingMethod.PartWorth,
				5 => AttributeCodingMethod.Piecewise,
				6 => AttributeCodingMethod.UserSpecified,
				_ => throw new InvalidOperationException("Unknown coding method."),
			};
			Coding = coding;

			MissingLevels = (EMissingLevels.Enum)oStudyFile.Stream.ReadLineInt32();
			var count = oStudyFile.Stream.ReadLineInt32(); //Ignored nValues parameter
			// count is overwritten by the array read, so the nValues line has no effect on how
			// many values load.
			oStudyFile.Stream.ReadLineDoubleArray(out var array, out count);

			//Our model uses List instead of array
			Values.Clear();
			Values.AddRange(array);

			PriceConstraint = (EPriceConstraint.Enum)oStudyFile.Stream.ReadLineInt32();

			var numAttListConstraints = oStudyFile.Stream.ReadLineInt32();

			LevelConstraints.Clear();
			for (var n = 0; n < numAttListConstraints; n++)
			{
				LevelConstraints.Add(oStudyFile.Stream.ReadLineList());
			}
		}

		/// <summary>
		/// Same as version 3 except for level constraints, which version 2 kept as flat lines of
		/// one string each; they are gathered into a single inner list.
		/// </summary>
		private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
		{
			AttributeListIndex = oStudyFile.Stream.ReadLineInt32();

			AttributeCodingMethod coding = (oStudyFile.Stream.ReadLineInt32()) switch
			{
				0 => AttributeCodingMethod.PartWorth,
				1 => AttributeCodingMethod.Excluded,
				2 => AttributeCodingMethod.Linear,
				3 => AttributeCodingMethod.LogLinear,
				4 => AttributeCodingMethod.PartWorth,
				5 => AttributeCodingMethod.Piecewise,
				6 => AttributeCodingMethod.UserSpecified,
				_ => throw new InvalidOperationException("Unknown coding method."),
			};
			Coding = coding;

			MissingLevels = (EMissingLevels.Enum)oStudyFile.Stream.ReadLineInt32();
			var count = oStudyFile.Stream.ReadLineInt32(); //Ignored nValues parameter
			oStudyFile.Stream.ReadLineDoubleArray(out var array, out count);

			//Our model uses List instead of array
			Values.Clear();
			Values.AddRange(array);
			
			PriceConstraint = (EPriceConstraint.Enum)oStudyFile.Stream.ReadLineInt32();

			var numAttListConstraints = oStudyFile.Stream.ReadLineInt32();

			LevelConstraints.Clear();
			// With a count of zero, LevelConstraints stays an empty outer list instead of the
			// single empty inner list the constructor makes.
			if (numAttListConstraints > 0)
			{
				LevelConstraints = new List<List<string>>()
				{
					new List<string>()
				};
			}

			for (var n = 0; n < numAttListConstraints; n++)
			{
				LevelConstraints[0].Add(oStudyFile.Stream.ReadLine());
			}
		}

		/// <summary>
		/// Version 1 ends after the values, so PriceConstraint and LevelConstraints keep what this
		/// instance already had; on a new instance that is NONE and one empty list.
		/// </summary>
		private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
		{
			AttributeListIndex = oStudyFile.Stream.ReadLineInt32();

			AttributeCodingMethod coding = (oStudyFile.Stream.ReadLineInt32()) switch
			{
				0 => AttributeCodingMethod.PartWorth,
				1 => AttributeCodingMethod.Excluded,
				2 => AttributeCodingMethod.Linear,
				3 => AttributeCodingMethod.LogLinear,
				4 => AttributeCodingMethod.PartWorth,
				5 => AttributeCodingMethod.Piecewise,
				6 => AttributeCodingMethod.UserSpecified,
				_ => throw new InvalidOperationException("Unknown coding method."),
			};
			Coding = coding;

			MissingLevels = (EMissingLevels.Enum)oStudyFile.Stream.ReadLineInt32();
			var count = oStudyFile.Stream.ReadLineInt32(); //Ignored nValues parameter
			oStudyFile.Stream.ReadLineDoubleArray(out var array, out count);

			//Our model uses List instead of array
			Values.Clear();
			Values.AddRange(array);
		}

		#endregion
		#region Properties

		public int AttributeListIndex
		{
			get;
			set;
		}

		public AttributeCodingMethod Coding
		{
			get;
			set;
		}

		public List<List<string>> LevelConstraints
		{
			get;
			set;
		}

		public EMissingLevels.Enum MissingLevels
		{
			get;
			set;
		}

		public EPriceConstraint.Enum PriceConstraint
		{
			get;
			set;
		}

		public List<double> Values
		{
			get;
			set;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Values and the outer constraint list are new lists, but the inner constraint lists are
		/// the same objects as in this instance.
		/// </summary>
		public override CAttListMemberAna Clone()
		{
			var temp = new CAttListMemberAna
			{
				AttributeListIndex = AttributeListIndex,
				Coding = Coding,
				LevelConstraints = new List<List<string>>(LevelConstraints),
				MissingLevels = MissingLevels,
				PriceConstraint = PriceConstraint,
				Values = new List<double>(Values)
			};
			return temp;
		}

		/// <summary>
		/// Every list starts non-null, so Save, Clone and Equals can read them on a new instance
		/// without null checks.
		/// </summary>
		public CAttListMemberAna()
		{
			AttributeListIndex = -1;
			Coding =  AttributeCodingMethod.PartWorth;
			MissingLevels = EMissingLevels.Enum.UNDEFINED;
			PriceConstraint = EPriceConstraint.Enum.NONE;
			
			LevelConstraints = new List<List<string>>()
			{
				new List<string>()
			};
			Values = new List<double>();
		}

		//Compare only the model properties
		public override bool Equals(object obj)
		{
			// Casting throws for an object of another type. LevelConstraints and Values are
			// compared by content.
			var other = (CAttListMemberAna)obj;
			// Counts are compared before Zip because Zip stops at the shorter sequence; without
			// that check [[a]] would equal [[a],[b]].
			return
				AttributeListIndex == other.AttributeListIndex &&
				Coding == other.Coding &&
				MissingLevels == other.MissingLevels &&
				PriceConstraint == other.PriceConstraint &&
				LevelConstraints.Count == other.LevelConstraints.Count &&
				LevelConstraints.Zip(other.LevelConstraints, (x, y) => x.SequenceEqual(y)).All(same => same) &&
				Values.SequenceEqual(other.Values);
		}

		/// <summary>
		/// Combines the members by multiplying their hashes with 71; the product wraps on overflow
		/// in the default unchecked context.
		/// </summary>
		public override int GetHashCode()
		{
			return 71 *                              //a prime number
				   AttributeListIndex.GetHashCode() *
				   Coding.GetHashCode() *
				   MissingLevels.GetHashCode() *
				   PriceConstraint.GetHashCode() *
				   LevelConstraints.GetHashCode() *
				   Values.GetHashCode();
		}

		#endregion

	}
}
