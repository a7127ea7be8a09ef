/*
 * Keeps the ordered attribute list of an exercise, edits it in response to UI actions, saves and
 * loads it in the study file, and turns it into a nested Qst dictionary for the Perl writer. List
 * positions are the attribute indices used everywhere. The handlers shift, replace or remove
 * entries by position, the exercise's alternative-specific and must-have settings are looked up by
 * the same 0-based index, and the exported keys are those indices plus one. Load and Save must
 * stay symmetric: Save writes the version and the count, then a type tag before each attribute's
 * own data.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
	public class AttributeList : List<IAttribute>, ICloneable<AttributeList>, IPersistProjectData
	{
		#region Constants
		/// <summary>
		/// Version written by Save; a file with a lower version is only read if the user agrees to
		/// convert it.
		/// </summary>
		const Int32 CurrentFileVersion = 2;
		#endregion

		#region Constructors
		public AttributeList()
		{
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Replaces the entry in place, so the count and the positions of later attributes stay the
		/// same; an index out of range throws.
		/// </summary>
		public void SetPlaceholderAtt(Int32 index) =>
			this[index] = new ListAttribute { AttributeType = EAttributeType.Enum.PLACEHOLDER };
		/// <summary>
		/// Matching is case-insensitive, so renaming "Colors" also updates attributes that
		/// reference "COLORS"; only AcbcAttribute entries are changed, and other attribute types
		/// keep the old name.
		/// </summary>
		public void HandleRenameList(String oldListName, String newListName)
		{
			foreach (IAttribute attribute in this)
			{
				if (String.Compare(oldListName, attribute.LevelListName,
						   StringComparison.OrdinalIgnoreCase) is 0)
				{
					if (attribute is AcbcAttribute acbcAttribute)
					{
						acbcAttribute.LevelListName = newListName;
					}
				}
			}
		}
		/// <summary>
		/// Unlike SetPlaceholderAtt, this shifts every later attribute back one position, so the
		/// attribute at index 2 moves to index 3.
		/// </summary>
		public void HandleInsertAtt(Int32 index) =>
			Insert(index, new ListAttribute {
				AttributeType = EAttributeType.Enum.PLACEHOLDER,
			});
		public void HandleRemoveAtt(Int32 index) => RemoveAt(index);
		public void HandleMoveAttUp(Int32 index) => this.MoveUp(index);
		public void HandleMoveAttDown(Int32 index) => this.MoveDown(index);
		/// <summary>
		/// The level handlers only change the LevelPrices list of an AcbcAttribute; for any other
		/// type at that index they do nothing. A newly inserted level gets an empty price string.
		/// </summary>
		public void HandleInsertLev(Int32 attributeIndex, Int32 levelIndex)
		{
			if (this[attributeIndex] is AcbcAttribute acbcAttribute)
			{
				acbcAttribute.LevelPrices.Insert(levelIndex, String.Empty);
			}
		}
		public void HandleRemoveLev(Int32 attributeIndex, Int32 levelIndex)
		{
			if (this[attributeIndex] is AcbcAttribute acbcAttribute)
			{
				acbcAttribute.LevelPrices.RemoveAt(levelIndex);
			}
		}
		public void HandleMoveLevUp(Int32 attributeIndex, Int32 levelIndex)
		{
			if (this[attributeIndex] is AcbcAttribute acbcAttribute)
			{
				acbcAttribute.LevelPrices.MoveUp(levelIndex);
			}
		}
		public void HandleMoveLevDown(Int32 attributeIndex, Int32 levelIndex)
		{
			if (this[attributeIndex] is AcbcAttribute acbcAttribute)
			{
				acbcAttribute.LevelPrices.MoveDown(levelIndex);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Only ACBC attributes are exported, each under the string of its 1-based position; for
		/// attributes [LIST, ACBC, ACBC] the keys are "2" and "3". The exercise is needed for its
		/// alternative-specific rules and must-have settings.
		/// </summary>
		public IQstItem GetQstObject(Boolean includePrice, WritePerlSymbolTable symbolTable,
									 ICalvaVelConfiguration configuration, AcbcExercise oExercise)
		{
			QstItemDictionary qstAttributes = new QstItemDictionary(String.Empty);

			for (Int32 attributeIndex = 0; attributeIndex < Count; attributeIndex++)
			{
				IAttribute attribute = this[attributeIndex];

				if (attribute.AttributeType is EAttributeType.Enum.ACBC)
				{
					var qstAttribute = new QstItemDictionary("ACBCAtt", true);

					// The cast relies on every entry typed ACBC being an AcbcAttribute; otherwise
					// it throws InvalidCastException.
					AcbcAttribute acbcAttribute = (AcbcAttribute)attribute;

					qstAttribute.Add("level_list", new QstString(acbcAttribute.LevelListName));
					qstAttribute.Add("sequential_order", new QstInteger(acbcAttribute.SequenceOrder, -1));
					qstAttribute.Add("preference_order", new QstInteger(acbcAttribute.PreferenceOrder.AttributeRankOrderToLegacyIndex(), -1));
					// The remove_byo and remove_rules flags are written only when the attribute is
					// excluded, so a missing key means it is included.
					if (!acbcAttribute.IncludeInByo)
					{
						qstAttribute.Add("remove_byo", new QstInteger(1, -1));
					}

					// Alternative specific designs
					if (oExercise.AlternativeSpecificManager.TryGetAttributeRule(attributeIndex, out var levelRules))
					{
						var conditionalAttributeLevelsDictionary = new QstItemDictionary(String.Empty);

						// Each inverted rule is copied into a SortedSet, so levels come out in
						// ascending order and duplicates collapse. Keys and levels are shifted to
						// 1-based, so a rule {0: [2, 0]} becomes "1": {"1": 1, "3": 1}.
						foreach (var kvp in oExercise.AlternativeSpecificManager.GetInvertedLevelRules(attributeIndex).ToDictionary(kvp => kvp.Key, kvp => new System.Collections.Generic.SortedSet<Int32>(kvp.Value)))
						{
							var valuesDictionary = new QstItemDictionary(String.Empty);
							foreach (var value in kvp.Value)
							{
								// dictate shown levels
								valuesDictionary.Add((value + 1).ToString(), new QstInteger(1));
							}
							conditionalAttributeLevelsDictionary.Add((kvp.Key + 1).ToString(), valuesDictionary);
						}
						qstAttribute.Add("conditional_atts", conditionalAttributeLevelsDictionary);
					}

					var primaryAttributes = new QstItemList();
					// Collects, as 1-based indices, every other LIST or NUMERIC attribute that the
					// manager reports as conditioning this one; ACBC attributes and other types
					// are never listed.
					for (Int32 attributeComparisonIndex = 0; attributeComparisonIndex < Count; attributeComparisonIndex++)
					{
						if (attributeComparisonIndex == attributeIndex)
						{
							continue;
						}

						EAttributeType.Enum existingOtherAttributeType = this[attributeComparisonIndex].AttributeType;
						switch (existingOtherAttributeType)
						{
							// add other attributes that dictate this attribute
							case EAttributeType.Enum.LIST:
							case EAttributeType.Enum.NUMERIC:
								if (oExercise.AlternativeSpecificManager.ContainsConditionalAttributeWithinPrimaryAttribute(attributeComparisonIndex, attributeIndex))
								{
									primaryAttributes.Add(new QstInteger(attributeComparisonIndex + 1));
								}
								break;
						}
					}
					// only add them if we have at least 1
					if (primaryAttributes.Count > 0)
					{
						// Missing-level text is only written together with primary_atts, and only
						// when it has non-whitespace content.
						if (!string.IsNullOrWhiteSpace(acbcAttribute.MissingLevelText))
						{
							qstAttribute.Add("missing_text", new QstString(acbcAttribute.MissingLevelText.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
						}
						qstAttribute.Add("primary_atts", primaryAttributes);
					}

					// Must have One
					if (oExercise.DesignParams.NumMustHaves > 0)
					{
						QstItemDictionary mustHaveOne = new QstItemDictionary(String.Empty, isVisibleConstantOnly: true);

						// Per-attribute labels apply only in this mode and only when this
						// attribute appears in AttributesWithSequenceOrder; a null list counts as
						// not found. The attribute's position in that list indexes the parallel
						// AtLeastLabels, AtMostLabels and LeastMostLabelLocations lists, so each
						// of them needs at least that many entries. Otherwise the shared
						// all-attribute labels are used.
						if (oExercise.MustHaveSettings.LeastMostLabelPerAttributeMode && oExercise.MustHaveSettings.AttributesWithSequenceOrder?.Contains(attributeIndex) == true)
						{
							var index = oExercise.MustHaveSettings.AttributesWithSequenceOrder.IndexOf(attributeIndex);
							mustHaveOne.Add("at_least_text", new QstString(oExercise.MustHaveSettings.AtLeastLabels[index].EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
							mustHaveOne.Add("at_most_text", new QstString(oExercise.MustHaveSettings.AtMostLabels[index].EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
							// Any location other than Left is written as "right".
							mustHaveOne.Add("position", new QstString(oExercise.MustHaveSettings.LeastMostLabelLocations[index] == LeastMostLabelLocation.Left ? "left" : "right"));
						}
						else
						{
							mustHaveOne.Add("at_least_text", new QstString(oExercise.MustHaveSettings.AtLeastLabelsAllAtts.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
							mustHaveOne.Add("at_most_text", new QstString(oExercise.MustHaveSettings.AtMostLabelsAllAtts.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
							mustHaveOne.Add("position", new QstString(oExercise.MustHaveSettings.LeastMostLabelLocationAllAtts == LeastMostLabelLocation.Left ? "left" : "right"));
						}
						
						qstAttribute.Add("must_have", mustHaveOne);
					}

					// Prices are exported in level order, one string for each entry in
					// LevelPrices, including the empty ones added by HandleInsertLev.
					if (includePrice)
					{
						QstItemList qstLevelPrices = new QstItemList();
						foreach (String levelPrice in acbcAttribute.LevelPrices)
						{
							qstLevelPrices.Add(new QstString(levelPrice.ScriptToEmbeddedPerl(symbolTable, configuration)));
						}
						qstAttribute.Add("prices", qstLevelPrices);
					}

					if (!acbcAttribute.IncludeInMustHavesUnacceptables)
					{
						qstAttribute.Add("remove_rules", new QstInteger(1, -1));
					}

					qstAttributes.Add((attributeIndex + 1).ToString(), qstAttribute);
				}
			}
			return qstAttributes;
		}
		#endregion

		#region ICloneable
		/// <summary>
		/// Builds a new list from each attribute's own Clone result, so adding, removing or
		/// reordering entries in the copy does not affect this list.
		/// </summary>
		public AttributeList Clone()
		{
			var newAttributeList = new AttributeList();
			newAttributeList.AddRange(this.Select(x => x.Clone()));

			return newAttributeList;
		}
		Object ICloneable.Clone() => Clone();
		#endregion

		#region IPersistentData
		public void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<String, Object> dependencies)
		{
			// A version below CurrentFileVersion needs consent from ShouldConvert, and a refusal
			// throws to cancel the whole conversion. A higher version passes this check and is
			// rejected by the default case below.
			Int32 loadedFileVersion = studyFile.Stream.ReadLineInt32();

			// You can't do performConversion if the file is < Current version
			if (loadedFileVersion < CurrentFileVersion &&
					!studyFile.ShouldConvert(projectConversion))
			{
				// Throwing an exception will cancel the conversion process
				throw new ProjectConversionCanceledException();
			}

			// Version 1 stored no type tag, so every entry is read as an AcbcAttribute in its
			// prior-version format.
			void ReadVersion1()
			{
				// Both readers clear the list first, so loading replaces the existing attributes
				// instead of appending to them.
				Clear();

				// read the attributes
				Int32 attCount = studyFile.Stream.ReadLineInt32();
				for (Int32 i = 0; i < attCount; i++)
				{
					AcbcAttribute acbcAttribute = new AcbcAttribute();
					acbcAttribute.ReadStudyFilePriorVersion(studyFile);
					Add(acbcAttribute);
				}
			}

			void ReadVersion2()
			{
				Clear();

				// read the attributes
				Int32 attCount = studyFile.Stream.ReadLineInt32();
				for (Int32 i = 0; i < attCount; i++)
				{
					// get the type of attribute
					EAttributeType.Enum type = (EAttributeType.Enum)studyFile.Stream.ReadLineInt32();

					IAttribute attribute;
					// The type tag is cast from the stored integer. PLACEHOLDER, SUMMED_PRICE,
					// LIST and NUMERIC all load as ListAttribute with that type set before Load.
					// An unknown tag throws NotImplementedException and leaves the attributes read
					// so far in the list.
					switch (type)
					{
						case (EAttributeType.Enum.ACBC):
							attribute = new AcbcAttribute();
							break;

						case (EAttributeType.Enum.PLACEHOLDER):
						case (EAttributeType.Enum.SUMMED_PRICE):
						case (EAttributeType.Enum.LIST):
						case (EAttributeType.Enum.NUMERIC):
							attribute = new ListAttribute();
							attribute.AttributeType = type;
							break;

						default:
							throw new NotImplementedException("Unknown attribute type");
					}

					attribute.Load(studyFile, projectConversion, dependencies);
					Add(attribute);
				}
			}

			switch (loadedFileVersion)
			{
				case (1):
					ReadVersion1();
					break;

				case (2):
					ReadVersion2();
					break;

				default:
					// The exception carries the stream's current line.
					throw new InvalidFileVersionException(studyFile.Stream.Line);
			}
		}

		public void Save(StudyFile studyFile, IDictionary<String, Object> dependencies)
		{
			// Always writes the current version in the type-tagged layout, so files saved here are
			// read back by ReadVersion2; each type tag must come before that attribute's own data.
			studyFile.Stream.WriteLine(CurrentFileVersion);

			// save the attributes
			studyFile.Stream.WriteLine(Count);
			foreach (IAttribute attribute in this)
			{
				studyFile.Stream.WriteLine((Int32)attribute.AttributeType);
				attribute.Save(studyFile, dependencies);
			}
		}
		#endregion
	}
}
