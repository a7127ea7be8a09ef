/*
 * Holds latent class project settings in an older layout and converts them into the current
 * LClassProjectParams. The settings sit in public fields and nested types, with the constraint
 * subtypes registered for System.Xml.Serialization. ToProjectParams builds the attribute model,
 * the choice task list, constraints and respondent filters, then copies the scalar settings one by
 * one. The data file is always marked as a legacy choice file. Constraint attribute and level
 * numbers are treated as one-based and shifted to zero-based. Interaction and filter variable
 * numbers are passed on unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
	public class LClassProjectParams_v4_0_0
	{
		/// <summary>
		/// Copied into CBCData.DataFile, whose file type ToProjectParams always sets to
		/// LegacyChoice.
		/// </summary>
		public string DataFile = string.Empty;

		public AttributeTableClass AttributeTable = new AttributeTableClass();

		public ChoiceTaskListClass TaskList = new ChoiceTaskListClass();

		/// <summary>
		/// MinGroups and MaxGroups are copied unchanged into the new params, so by default the
		/// group range runs from 2 to 5.
		/// </summary>
		public int MinGroups = 2;

		public int MaxGroups = 5;

		public int NumReplications = 1;

		public int MaxIterations = 100;

		public double ConvergenceLimit = 0.01;

		public bool EstimateNoneIfPresent = true;

		public double TaskWeight = 5.0;

		public ConstraintListClass ConstraintList = new ConstraintListClass();

		public RespondentFilterListClass RespondentFilterList = new RespondentFilterListClass();

		public bool UseRespondentWeights;

		/// <summary>
		/// Stays -1 unless set, and ToProjectParams only reads it when UseRespondentWeights is
		/// true.
		/// </summary>
		public int WeightingVariable = -1;

		public bool ReportStandardErrors;

		public bool TabulateSolutions;

		public bool DisplayRescaledUtils = true;

		public int RandomSeed;

		public string Notes = string.Empty;

		public class AttributeLevel
		{
			public string Label { get; set; }

			public double Value { get; set; }
		}

		public class Attribute
		{
			public AttributeLevel[] Levels { get; set; }

			public string Label { get; set; }

			public AttributeCodingMethod CodingMethod { get; set; }

			public AttributeRankOrder RankOrder { get; set; }
		}

		public class AttributeInteraction
		{
			public int Attribute1 { get; set; }

			public int Attribute2 { get; set; }
		}

		public class AttributeTableClass
		{
			public Attribute[] Attributes { get; set; }

			public AttributeInteraction[] Interactions { get; set; }
		}

		public class ChoiceTaskListClass
		{
			public class ChoiceTaskListItem
			{
				public string TaskLabel;

				public CbcChoiceTaskType TaskType;

				public bool IncludeTask;
			}

			public ChoiceTaskListItem[] Tasks { get; set; }
		}

		public enum ConstraintType
		{
			Level,
			LinearZero,
			TwoLinears
		}

		public enum ConstraintComparator
		{
			LessThan,
			GreaterThan
		}

		/// <summary>
		/// These registrations let XmlSerializer write and read the three concrete subtypes
		/// wherever the abstract Constraint type appears, as in ConstraintListClass.Constraints.
		/// </summary>
		[System.Xml.Serialization.XmlInclude(typeof(LevelConstraint))]
		[System.Xml.Serialization.XmlInclude(typeof(LinearZeroConstraint))]
		[System.Xml.Serialization.XmlInclude(typeof(TwoLinearsConstraint))]
		public abstract class Constraint
		{
			/// <summary>
			/// Each subclass constructor sets this, so CType reports the concrete kind that
			/// ToProjectParams switches on.
			/// </summary>
			protected ConstraintType enumType;

			public ConstraintComparator Comparator { get; set; }

			/// <summary>
			/// Excluded from XML; after reading, the kind comes back through the subclass
			/// constructor, not from the file.
			/// </summary>
			[System.Xml.Serialization.XmlIgnore]
			public ConstraintType CType => enumType;
		}

		public class LevelConstraint : Constraint
		{
			public int Attribute { get; set; }

			public int Level1 { get; set; }

			public int Level2 { get; set; }

			/// <summary>
			/// The default comparator is GreaterThan, but ToProjectParams does not pass a
			/// comparator for level constraints.
			/// </summary>
			public LevelConstraint()
			{
				enumType = ConstraintType.Level;
				Comparator = ConstraintComparator.GreaterThan;
			}
		}

		public class LinearZeroConstraint : Constraint
		{
			public int Attribute { get; set; }

			public LinearZeroConstraint()
			{
				enumType = ConstraintType.LinearZero;
			}
		}

		public class TwoLinearsConstraint : Constraint
		{
			public int Attribute1 { get; set; }

			public int Attribute2 { get; set; }

			public TwoLinearsConstraint()
			{
				enumType = ConstraintType.TwoLinears;
			}
		}

		public class ConstraintListClass
		{
			public Constraint[] Constraints { get; set; }

			public bool Enabled { get; set; }
		}

		public enum RespondentFilterComparator
		{
			Equal,
			NotEqual,
			GreaterThan,
			LessThan,
			GreaterThanOrEqual,
			LessThanOrEqual
		}

		public class RespondentFilter
		{
			public int Variable { get; set; }

			public RespondentFilterComparator Comparator { get; set; }

			public double CompareValue { get; set; }
		}

		public class RespondentFilterListClass
		{
			public RespondentFilter[] Filters { get; set; }

			public bool Enabled { get; set; }
		}

		/// <summary>
		/// Every array reached here must be non-null: Attributes, each Levels, Interactions, Tasks,
		/// Constraints and Filters. A null array throws NullReferenceException. The new
		/// LClassProjectParams is used right after construction, so its constructor must already
		/// create CBCData, the setting wrappers and the constraint and filter lists.
		/// </summary>
		public LClassProjectParams ToProjectParams()
		{
			LClassProjectParams lClassProjectParams = new LClassProjectParams();
			lClassProjectParams.CBCData.DataFileType = DataFileTypes.LegacyChoice;
			lClassProjectParams.CBCData.DataFile = DataFile;
			lClassProjectParams.AttributeModel = new AttributeModel();
			// Attributes are added in array order, so the position i of each source attribute is
			// also its position in the model.
			for (int i = 0; i < AttributeTable.Attributes.Length; i++)
			{
				BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute attribute = new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute();
				attribute.Label = AttributeTable.Attributes[i].Label;
				attribute.VariableType = BRASATEC.Data.Abstractions.VariableType.Numeric;
				attribute.RankOrder = AttributeTable.Attributes[i].RankOrder;
				attribute.IsPrice = false;
				for (int j = 0; j < AttributeTable.Attributes[i].Levels.Length; j++)
				{
					attribute.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel(AttributeTable.Attributes[i].Levels[j].Label, AttributeTable.Attributes[i].Levels[j].Value));
				}
				lClassProjectParams.AttributeModel.Add(attribute);
				// The coding method goes to index i, the position of the attribute that Add just
				// appended, so codings stay aligned with attributes.
				lClassProjectParams.AttributeModel.AttributeCodingMethods[i] = AttributeTable.Attributes[i].CodingMethod;
			}
			// Interaction attribute numbers are passed unchanged, unlike the constraint numbers
			// further down, which drop by one.
			lClassProjectParams.AttributeModel.Interactions.AddRange(AttributeTable.Interactions.Select((AttributeInteraction x) => new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeInteraction(x.Attribute1, x.Attribute2)));
			// Each task keeps its label, type and include flag, and the order of the task array is
			// kept.
			List<CbcChoiceTaskListItem> list = new List<CbcChoiceTaskListItem>();
			ChoiceTaskListClass.ChoiceTaskListItem[] tasks = TaskList.Tasks;
			foreach (ChoiceTaskListClass.ChoiceTaskListItem choiceTaskListItem in tasks)
			{
				list.Add(new CbcChoiceTaskListItem(choiceTaskListItem.TaskLabel, choiceTaskListItem.TaskType, choiceTaskListItem.IncludeTask));
			}
			lClassProjectParams.CBCData.TaskInfoList = list.ToArray();
			// The target settings are wrapper objects, so only their Value is set and the wrappers
			// made by the constructor are kept.
			lClassProjectParams.MinGroups.Value = MinGroups;
			lClassProjectParams.MaxGroups.Value = MaxGroups;
			lClassProjectParams.NumReplications.Value = NumReplications;
			lClassProjectParams.MaxIterations.Value = MaxIterations;
			lClassProjectParams.ConvergenceLimit.Value = ConvergenceLimit;
			lClassProjectParams.TaskWeight.Value = TaskWeight;
			lClassProjectParams.EstimateNoneIfPresent.Value = EstimateNoneIfPresent;
			lClassProjectParams.ConstraintList.Enabled = ConstraintList.Enabled;
			// Each constraint is added in list order after converting its one-based numbers to
			// zero-based. For example, a level constraint with Attribute 2, Level1 1 and Level2 3
			// becomes AddLevelConstraint(1, 0, 2). An unrecognised CType adds nothing.
			ConstraintList.Constraints.ToList().ForEach(delegate(Constraint c)
			{
				switch (c.CType)
				{
				case ConstraintType.Level:
				{
					LevelConstraint levelConstraint = c as LevelConstraint;
					// Only indices are passed here, so the Comparator stored on a level constraint
					// has no effect.
					lClassProjectParams.ConstraintList.AddLevelConstraint(levelConstraint.Attribute - 1, levelConstraint.Level1 - 1, levelConstraint.Level2 - 1);
					break;
				}
				case ConstraintType.LinearZero:
				{
					LinearZeroConstraint linearZeroConstraint = c as LinearZeroConstraint;
					// GreaterThan is the starting value and remains if the comparator matches
					// neither case.
					CbcConstraintComparator comparator = CbcConstraintComparator.GreaterThan;
					switch (linearZeroConstraint.Comparator)
					{
					case ConstraintComparator.LessThan:
						comparator = CbcConstraintComparator.LessThan;
						break;
					case ConstraintComparator.GreaterThan:
						comparator = CbcConstraintComparator.GreaterThan;
						break;
					}
					lClassProjectParams.ConstraintList.AddLinearZeroConstraint(linearZeroConstraint.Attribute - 1, comparator);
					break;
				}
				case ConstraintType.TwoLinears:
				{
					TwoLinearsConstraint twoLinearsConstraint = c as TwoLinearsConstraint;
					// The same comparator mapping as for linear-zero constraints, applied to the
					// pair of attributes.
					CbcConstraintComparator comparator2 = CbcConstraintComparator.GreaterThan;
					switch (twoLinearsConstraint.Comparator)
					{
					case ConstraintComparator.LessThan:
						comparator2 = CbcConstraintComparator.LessThan;
						break;
					case ConstraintComparator.GreaterThan:
						comparator2 = CbcConstraintComparator.GreaterThan;
						break;
					}
					lClassProjectParams.ConstraintList.AddTwoLinearsConstraint(twoLinearsConstraint.Attribute1 - 1, comparator2, twoLinearsConstraint.Attribute2 - 1);
					break;
				}
				}
			});
			lClassProjectParams.RespondentFilterList.Enabled = RespondentFilterList.Enabled;
			// Filters are added in list order, each comparator mapped to the value of the same
			// name, with Equal as the fallback.
			RespondentFilterList.Filters.ToList().ForEach(delegate(RespondentFilter f)
			{
				BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator comparator3 = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.Equal;
				switch (f.Comparator)
				{
				case RespondentFilterComparator.Equal:
					comparator3 = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.Equal;
					break;
				case RespondentFilterComparator.NotEqual:
					comparator3 = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.NotEqual;
					break;
				case RespondentFilterComparator.GreaterThan:
					comparator3 = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.GreaterThan;
					break;
				case RespondentFilterComparator.LessThan:
					comparator3 = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.LessThan;
					break;
				case RespondentFilterComparator.GreaterThanOrEqual:
					comparator3 = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.GreaterThanOrEqual;
					break;
				case RespondentFilterComparator.LessThanOrEqual:
					comparator3 = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.LessThanOrEqual;
					break;
				}
				// The filter variable number is passed unchanged, unlike constraint attribute
				// numbers.
				lClassProjectParams.RespondentFilterList.AddRespondentFilter(f.Variable, comparator3, f.CompareValue);
			});
			// Without weights, RespondentWeightInfo keeps whatever the LClassProjectParams
			// constructor gave it, and WeightingVariable is ignored.
			if (UseRespondentWeights)
			{
				lClassProjectParams.RespondentWeightInfo.WeightingVariable = WeightingVariable;
			}
			lClassProjectParams.ReportStandardErrors.Value = ReportStandardErrors;
			lClassProjectParams.TabulateSolutions.Value = TabulateSolutions;
			lClassProjectParams.DisplayRescaledUtils.Value = DisplayRescaledUtils;
			lClassProjectParams.RandomSeed.Value = RandomSeed;
			lClassProjectParams.Notes = Notes;
			return lClassProjectParams;
		}
	}
}
