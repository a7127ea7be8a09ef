/*
 * Holds a conditional relationship of the price type: one attribute index (PriceAttribute) says
 * which attribute the conditional text replaces, and a ConditionalRelationshipTable does nearly
 * all the table work, including text lookup, qst offsets, iteration, verification and structural
 * edits. Save writes a version number, the price attribute index and then the table, and Load
 * reads them back in that same order, converting version 1 data on the way. The attribute insert,
 * move and remove handlers first adjust PriceAttribute so it keeps naming the same attribute, then
 * forward the change to the table. PrintToFile calls InitializeTextIterator and then loops over
 * GetNextText to list every conditional row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
	public class ConditionalPrice : ICondRel, IPersistProjectData, ICloneable<ConditionalPrice>, System.ICloneable
	{
		/// <summary>
		/// Save always writes this number first; Load accepts only versions 1 and 2 and throws
		/// InvalidFileVersionException for any other value.
		/// </summary>
		private const int CurrentFileVersion = 2;

		/// <summary>Gets or sets the attribute index of the attribute that will be replaced by conditional relationship of type price</summary>
		public int PriceAttribute
		{
			get;
			set;
		}

		public ConditionalRelationshipTable CondRelTable
		{
			get;
			set;
		}

		public ConditionalTextPosition DisplayPosition
		{
			// Returns Attribute regardless of the object's state, so this value never changes.
			get { return ConditionalTextPosition.Attribute; }
		}

		int ICondRel.AttributeCount
		{
			get { return AttributeCount; }
		}

		int ICondRel.GetAttributeIndex(int lIndex)
		{
			return GetAttributeIndex(lIndex);
		}

		public string AttributeLabel
		{
			// The getter always returns an empty string, and the setter discards whatever value it
			// is given.
			get { return string.Empty; }
			set { }
		}

		public int FindAttPosition(int iAttributeIndex)
		{
			return CondRelTable.FindAttPosition(iAttributeIndex);
		}

		
		public string GetConditionalText(IntegerTuple oTuple)
		{
			return CondRelTable.GetConditionalText(oTuple);
		}

		public void SetConditionalText(IntegerTuple oTuple, string value)
		{
			CondRelTable.SetConditionalText(oTuple, value);
		}

		public int GetConditionalTextQstOffset(IntegerTuple oTuple)
		{
			return CondRelTable.GetConditionalTextQstOffset(oTuple);
		}

		public void SetConditionalTextQstOffset(IntegerTuple oTuple, int value)
		{
			CondRelTable.SetConditionalTextQstOffset(oTuple, value);
		}

		public bool GetContainsAttribute(int lAttributeIndex)
		{
			return CondRelTable.GetContainsAttribute(lAttributeIndex);
		}

		public bool GetContainsLevel(int lAttributeIndex, int lLevelIndex)
		{
			return CondRelTable.GetContainsLevel(lAttributeIndex, lLevelIndex);
		}

		public ConditionalRelationshipType RelationshipType
		{
			get { return ConditionalRelationshipType.Price; }
		}

		public int ReplacedAttributeIdx
		{
			// This is only another name for PriceAttribute, so writing either property changes
			// both.
			get { return PriceAttribute; }
			set { PriceAttribute = value; }
		}

		public int AttributeCount
		{
			get
			{
				return CondRelTable.AttributeCount;
			}
		}

		bool ICondRel.GetNextText(ref IntegerTuple oTuple, ref string strText)
		{
			return GetNextText(ref oTuple, ref strText);
		}

		public int GetAttributeIndex(int lIndex)
		{
			return CondRelTable.GetAttributeIndex(lIndex);
		}

		public ConditionalPrice()
		{
			// With -1 here, the insert and remove handlers leave the index unchanged for any
			// non-negative index, because none of their comparisons succeed.
			PriceAttribute = -1;

			CondRelTable = new ConditionalRelationshipTable();
		}

		public ConditionalPrice Clone()
		{
			// The table is copied through its own Clone instead of sharing the reference with the
			// original.
			ConditionalPrice oCondRel = new ConditionalPrice {
																CondRelTable = this.CondRelTable.Clone(),
																PriceAttribute = this.PriceAttribute
															};
			return oCondRel;
		}

		ICondRel ICondRel.Clone()
		{
			return this.Clone();
		}

		object System.ICloneable.Clone()
		{
			return this.Clone();
		}
		
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int lFileVersion = reader.ReadLineInt32();
			// Any version below 2 needs conversion. If ShouldConvert returns false, loading stops
			// before anything else is read.
			if (lFileVersion < 2 && !reader.ShouldConvert.Invoke())
			{
				throw new ProjectConversionCanceledException();
			}
			switch (lFileVersion)
			{
				case 1:
					// Version 1 stores the same fields as version 2. After reading them, it also
					// calls UpdateIndicesAfterConvert on the table and records a conversion note
					// about the new level 0 ("missing") column.
					Action load = () => {
										this.PriceAttribute = reader.ReadLineInt32();
										this.CondRelTable.Load(reader,projectConversion,dependencies);
										CondRelTable.UpdateIndicesAfterConvert();
										projectConversion.AddConversionNote("This study has one or more exercises with Conditional Display settings.  Some design types (alternative-specific or partial profile) have the potential to show a \"missing\" level.  Previously there was no way to specify what should be shown for a \"missing\" level.  The conditional text specified for level 1 was also used for missing levels.  Specifying what text should be shown for the missing level is now possible.  We have included a \"0\" in the Conditional Display table to indicate the \"missing\" level.  We strongly recommend that you review all Conditional Display tables in this study.");
									};
					load();
					break;
				case 2:
					// These reads must keep the order used by Save: first the integer index, then
					// the table.
					this.PriceAttribute = reader.ReadLineInt32();
					this.CondRelTable.Load(reader,projectConversion,dependencies);
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// The write order here must match what the version 2 case in Load reads.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(this.PriceAttribute);
			this.CondRelTable.Save(writer, dependencies);
		}

		public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
		{
			string strText = "";
			// Both managers are taken from dictSettings by key and cast. The attribute manager is
			// used on every call, while asMgr is only used when the design is alternative-specific
			// and a row has a level 0.
			var attMgr =
				(AttributeManager) dictSettings[PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER];
			var asMgr =
				(AlternativeSpecificManager)
					dictSettings[PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ALTERNATIVE_SPECIFIC_MANAGER];

			IntegerTuple oTuple = new IntegerTuple();

			for (int i = 0; i < this.AttributeCount; i++)
			{
				// Indices are 0-based inside the code but printed 1-based. For example, index 2
				// prints as "Attribute #3".
				oFile.Label2("Attribute #" + (this.GetAttributeIndex(i) + 1));
				oFile.WriteLine("");
				oFile.TabbedText(attMgr[GetAttributeIndex(i)].GetInternalLabelOrDisplayText());
			}

			oFile.WriteLine("");
			oFile.Label2("Display");
			oFile.WriteLine("Show in Place of Attribute #" + (this.PriceAttribute + 1));

			oFile.WriteLine("");
			oFile.Label2("Conditional Relationships");
			oFile.WriteLine("");

			// The iterator has to be set up with the current level counts before GetNextText is
			// called in the loop below.
			InitializeTextIterator(attMgr.GetLevelCounts());

			int endIdx, startIdx;
			bool partProfile, altSpec;
			GetAdvancedDesignSettings(dictSettings, out endIdx, out startIdx, out partProfile, out altSpec);

			// Each call fills oTuple with one level per column and strText with that row's text.
			// It returns false when there are no rows left.
			while (GetNextText(ref oTuple, ref strText))
			{
				// previously an attributes level could be missing.  Not sure if that is even possible anymore
				// but the code is left here to be safe
				HashSet<int> missing = new HashSet<int>();
				// A level value of 0 marks a column whose level is missing.
				for (int iCol = 0; iCol < oTuple.Count; iCol++)
				{
					if (oTuple[iCol] == 0)
					{
						missing.Add(iCol);
					}
				}

				bool valid = true;
				string lvlStr = "";
				// A column with level 0 keeps the row only in two cases: an alternative-specific
				// design where asMgr lists the attribute as conditional, or a partial-profile
				// design where the attribute index lies in [startIdx, endIdx]. Any other missing
				// column drops the whole row. For example, with startIdx 2, endIdx 4 and attribute
				// 5 missing, the row is not printed.
				for (int attributeIndex = 0; attributeIndex < this.CondRelTable.AttributeCount; attributeIndex++)
				{
					if (missing.Contains(attributeIndex))
					{
						// this should never happen
						if (altSpec)
						{
							if (!asMgr.ContainsConditionalAttribute(GetAttributeIndex(attributeIndex)))
							{
								valid = false;
								continue;
							}
						}
						else if (partProfile)
						{
							if (!IsCBCPartialProfileAttribute(startIdx, endIdx, GetAttributeIndex(attributeIndex)))
							{
								valid = false;
								continue;
							}
						}
						else
						{
							valid = false;
							continue;
						}
					}
					// Builds the level label one column at a time. For example, the tuple (1, 0,
					// 3) gives "[1][0][3]".
					lvlStr += string.Format("[{0}]", oTuple[attributeIndex]);
				}

				if (valid)
				{
					oFile.WriteLine(lvlStr);
					oFile.TabbedText(strText);
				}
			}
		}

		/// <summary>
		/// The defaults (-1, -1, false, false) stay in place when the flag keys are absent. If
		/// "IsCBCPartialProfile" is present, the start and end keys must also be present, because
		/// the int casts fail on a missing entry.
		/// </summary>
		private static void GetAdvancedDesignSettings(Hashtable dictSettings, out int endIdx, out int startIdx,
			out bool partProfile, out bool altSpec)
		{
			endIdx = -1;
			startIdx = -1;
			partProfile = false;
			altSpec = false;

			if (dictSettings.Contains("IsCBCAltSpec"))
			{
				altSpec = (bool) dictSettings["IsCBCAltSpec"];
			}
			if (dictSettings.Contains("IsCBCPartialProfile"))
			{
				partProfile =
					(bool)
						dictSettings["IsCBCPartialProfile"];
				startIdx =
					(int)
						dictSettings["CBCPartialProfileStartIdx"];
				endIdx =
					(int)
						dictSettings["CBCPartialProfileEndIdx"];
			}
		}

		private static bool IsCBCPartialProfileAttribute(int startIdx, int endIdx, int idx)
		{
			// The range includes both bounds. For example, with start 2 and end 4, indices 2, 3
			// and 4 match.
			return (idx <= endIdx) && (idx >= startIdx);
		}

		public void StudyVerify(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, BRASATEC.Desktop.Application.Abstractions.ErrorQueryResultList errorQueryResults, string errorPrefix)
		{
			this.CondRelTable.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);
		}

		public int GetNumConditionalTextRows(AttributeManager oAttMgr, IExercise exercise)
		{
			return this.CondRelTable.GetNumConditionalTextRows(oAttMgr, exercise);
		}

		public void HandleInsertAttribute(int lAttributeIndex)
		{
			// Attributes at or after the insert point shift up by one. For example, PriceAttribute
			// 3 becomes 4 for an insert at 2 and stays 3 for an insert at 4.
			if (this.PriceAttribute >= lAttributeIndex)
			{
				++this.PriceAttribute;
			}
			this.CondRelTable.HandleInsertAttribute(lAttributeIndex);
		}

		public void HandleInsertLevel(int lAttIdx, int lLevIdx)
		{
			this.CondRelTable.HandleInsertLevel(lAttIdx, lLevIdx);
		}

		public void HandleMoveAttributeDown(int lIdx)
		{
			// Moving down swaps positions lIdx and lIdx+1, so the price index follows whichever of
			// the two attributes it named.
			if (this.PriceAttribute == lIdx)
			{
				++this.PriceAttribute;
			}
			else if (this.PriceAttribute == (lIdx + 1))
			{
				--this.PriceAttribute;
			}
			this.CondRelTable.HandleMoveAttributeDown(lIdx);
		}

		public void HandleMoveAttributeUp(int lIdx)
		{
			// This mirrors the move-down handler: it swaps positions lIdx and lIdx-1.
			if (this.PriceAttribute == lIdx)
			{
				--this.PriceAttribute;
			}
			else if (this.PriceAttribute == (lIdx - 1))
			{
				++this.PriceAttribute;
			}
			this.CondRelTable.HandleMoveAttributeUp(lIdx);
		}

		public void HandleMoveLevelDown(int lAttIdx, int lLevIdx)
		{
			this.CondRelTable.HandleMoveLevelDown(lAttIdx, lLevIdx);
		}

		public void HandleMoveLevelUp(int lAttIdx, int lLevIdx)
		{
			this.CondRelTable.HandleMoveLevelUp(lAttIdx, lLevIdx);
		}

		public void HandleRemoveAtt(int lIdx)
		{
			// Only indices above the removed one shift down. For example, 5 becomes 4 when
			// attribute 2 is removed.
			if (this.PriceAttribute > lIdx)
			{
				--this.PriceAttribute;
			}
			this.CondRelTable.HandleRemoveAtt(lIdx);
		}

		public void HandleRemoveLev(int lAttIdx, int lLevIdx)
		{
			this.CondRelTable.HandleRemoveLev(lAttIdx, lLevIdx);
		}

		public void InitializeTable(IList<int> colAttributeIndices)
		{
			this.CondRelTable.InitializeTable(colAttributeIndices);
		}

		public void InitializeTextIterator(IList<int> levelCounts)
		{
			CondRelTable.InitializeTextIterator(levelCounts);
		}

		void ICondRel.InitializeTextIterator(IList<int> levelCounts)
		{
			this.InitializeTextIterator(levelCounts);
		}

		public bool GetNextText(ref IntegerTuple oTuple, ref string strText)
		{
			// The ref arguments are passed to the table as out parameters, so their incoming
			// values are ignored and overwritten.
			return CondRelTable.GetNextText(out oTuple, out strText);
		}

		public bool IsAttributeBeingReplaced(int lAttributeIndex)
		{
			bool bReplaced = false;
			// Only the single replaced attribute returns true; every other index returns false.
			if (this.PriceAttribute == lAttributeIndex)
				bReplaced = true;
			return bReplaced;
		}

		public IQstItem GetQstObject(IList<int> oLevelCounts, IExercise oEx)
		{
			// The table receives a 1-based attribute number, which is PriceAttribute plus one.
			return this.CondRelTable.GetQstObject(this.PriceAttribute + 1, oLevelCounts, oEx);
		}

		public IQstItem GetQstObjectWithAttributeLabels(IList<int> levelCounts, ICalvaVelManager scriptManager, IExercise exercise)
		{
			// This variant always returns null for the price relationship.
			return null;
		}
	}
}
