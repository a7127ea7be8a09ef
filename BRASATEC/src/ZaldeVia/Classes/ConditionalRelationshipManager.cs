/*
 * Holds a project's conditional relationships as a list and keeps beside them a list of zero-based
 * indices of invisible attributes. Edits to the attribute list (insert, move or remove an
 * attribute or level) are passed on to every relationship, and the invisible indices are shifted
 * to match. Before destructive edits, the query methods show a Yes/No dialog and return true when
 * the user answers No. Save writes the version, the invisible indices, each relationship's type
 * code and data, and then the print settings, and Load reads them back in that order. The data is
 * also exported as a "conditional_settings" dictionary and printed as a report section.
 */
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
	public class ConditionalRelationshipManager : List<ICondRel>, IPersistProjectData, IPrintSurvey
	{
		/// <summary>
		/// Save always writes this number, so saving turns a version 1 file into version 2. Load
		/// accepts 1 and 2, and a lower version is loaded only if the reader agrees to convert.
		/// </summary>
		private const int CurrentFileVersion = 2;

		public ConditionalRelationshipManager(AcbcAttributeListManager oAcbcAttributeListManager = null)
		{
			ACBCAttributeListManager = oAcbcAttributeListManager;
			InvisibleAttributes = new List<int>();
			ConditionalTextPS = new PrintSettings();
		}

		/// <summary>
		/// Each relationship and the print settings are cloned. The invisible indices are copied by
		/// value, and the attribute list manager reference is shared with the copy.
		/// </summary>
		public ConditionalRelationshipManager Clone()
		{
			var newObj = new ConditionalRelationshipManager(ACBCAttributeListManager)
			{
				ConditionalTextPS = ConditionalTextPS.Clone()
			};

			newObj.InvisibleAttributes.AddRange(InvisibleAttributes);
			newObj.AddRange(this.Select(x => x.Clone()));
			return newObj;
		}

		#region Properties used to identify the requirements to ask a user to confirm deleting or changing levels
		public AcbcAttributeListManager ACBCAttributeListManager { get; set; }
		public PrintSettings ConditionalTextPS { get; set; }

		public bool HasConditionalPrice => this.Any(c => c.RelationshipType == ConditionalRelationshipType.Price);
		#endregion Properties used to identify the requirements to ask a user to confirm deleting or changing levels

		#region Zero-level (invisible) attributes tracking
		/// <summary>
		/// Get-only, so Clear and Load change its contents but never replace the list. The shifting
		/// loops remove an entry and append its new value, so the order can change: [5, 2] after an
		/// insert at 3 becomes [2, 6].
		/// </summary>
		public List<int> InvisibleAttributes { get; }
		#endregion Zero-level (invisible) attributes tracking

		#region Keep the conditional relationship tables up to date when staying in step with the attribute list
		/// <summary>
		/// Indices at or above lIdx move up by one, so [1, 4] with an insert at 2 becomes [1, 5].
		/// The loop runs backwards so values appended at the end are never visited again. The
		/// relationships are told only after the list has been shifted.
		/// </summary>
		public void HandleInsertAtt(int lIdx)
		{
			// Handle zero-level (invisible) attribute index tracking
			for (int lAtt = InvisibleAttributes.Count - 1; lAtt >= 0; lAtt--)
			{
				if (InvisibleAttributes[lAtt] >= lIdx)
				{
					InvisibleAttributes.Add(InvisibleAttributes[lAtt] + 1);
					InvisibleAttributes.RemoveAt(lAtt);
				}
			}

			// Keep the conditional relationship managers up to date
			foreach (var c in this)
			{
				c.HandleInsertAttribute(lIdx);
			}
		}

		/// <summary>
		/// Level edits don't change attribute indices, so they are only passed on to the
		/// relationships.
		/// </summary>
		public void HandleInsertLev(int lAttIdx, int lLevIdx)
		{
			foreach (var v in this)
			{
				v.HandleInsertLevel(lAttIdx, lLevIdx);
			}
		}

		/// <summary>
		/// Swaps lIdx and lIdx + 1. With [2, 3] and lIdx 2, the 3 becomes 2 and then the original 2
		/// becomes 3, leaving [2, 3]. The else-if makes each entry move at most once.
		/// </summary>
		public void HandleMoveAttDown(int lIdx)
		{
			// Handle zero-level (invisible) attribute index tracking
			for (int lAtt = InvisibleAttributes.Count - 1; lAtt >= 0; lAtt--)
			{
				if (InvisibleAttributes[lAtt] == lIdx)
				{
					InvisibleAttributes.Add(InvisibleAttributes[lAtt] + 1);
					InvisibleAttributes.RemoveAt(lAtt);
				}
				else if (InvisibleAttributes[lAtt] == lIdx + 1)
				{
					InvisibleAttributes.Add(InvisibleAttributes[lAtt] - 1);
					InvisibleAttributes.RemoveAt(lAtt);
				}
			}

			// Keep the conditional relationship managers up to date
			foreach (var c in this)
			{
				c.HandleMoveAttributeDown(lIdx);
			}
		}

		/// <summary>
		/// Mirror of HandleMoveAttDown: swaps lIdx and lIdx - 1 in the invisible list before
		/// telling each relationship.
		/// </summary>
		public void HandleMoveAttUp(int lIdx)
		{
			// Handle zero-level (invisible) attribute index tracking
			for (int lAtt = InvisibleAttributes.Count - 1; lAtt >= 0; lAtt--)
			{
				if (InvisibleAttributes[lAtt] == lIdx)
				{
					InvisibleAttributes.Add(InvisibleAttributes[lAtt] - 1);
					InvisibleAttributes.RemoveAt(lAtt);
				}
				else if (InvisibleAttributes[lAtt] == lIdx - 1)
				{
					InvisibleAttributes.Add(InvisibleAttributes[lAtt] + 1);
					InvisibleAttributes.RemoveAt(lAtt);
				}
			}

			// Keep the conditional relationship managers up to date
			foreach (var c in this)
			{
				c.HandleMoveAttributeUp(lIdx);
			}
		}

		public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
		{
			foreach (var v in this)
			{
				v.HandleMoveLevelDown(lAttIdx, lLevIdx);
			}
		}

		public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
		{
			foreach (var v in this)
			{
				v.HandleMoveLevelUp(lAttIdx, lLevIdx);
			}
		}

		/// <summary>
		/// Relationships that use the attribute are deleted first, so only the survivors receive
		/// HandleRemoveAtt and renumber their own indices.
		/// </summary>
		public void HandleRemoveAtt(int lIdx)
		{
			RemoveCondRelsInvolvingAtt(lIdx);

			foreach (var v in this)
			{
				v.HandleRemoveAtt(lIdx);
			}
		}

		public void HandleRemoveLev(int lAttIdx, int lLevIdx)
		{
			foreach (var v in this)
			{
				v.HandleRemoveLev(lAttIdx, lLevIdx);
			}
		}
		#endregion Keep the conditional relationship tables up to date when staying in step with the attribute list

		#region Funcions to ask the user to confirm deleting or changing levels if required
		/// <summary>
		/// Returns true, meaning cancel, only when some relationship uses the attribute and the
		/// user answers No. Any other answer, or no relationship using the attribute, returns
		/// false. The message shows the attribute as one-based.
		/// </summary>
		public bool QueryCancelAddLevels(int attIdx)
		{
			if (this.Any(t => t.GetContainsAttribute(attIdx)))
			{
				var strMsg =
					string.Format("Adding a level to attribute #{0} will cause new blank lines to be added to one or more of the conditional relationship tables." +
					"\n\nAre you sure you would like to add a new level?", attIdx + 1);

				var result = LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio",
					UserInteractionOption.YesNo, UserInteractionIcon.Warning);

				if (result == UserInteractionResult.No)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// An empty list or unused attributes return false without a dialog. The scan stops at the
		/// first attribute that some relationship uses.
		/// </summary>
		public bool QueryCancelDeleteAttributes(IList<int> attributeIndices)
		{
			bool bRelationshipsExist = false;
			foreach (int attIdx in attributeIndices)
			{
				if (this.Any(t => t.GetContainsAttribute(attIdx)))
				{
					bRelationshipsExist = true;
					break;
				}
			}

			if (bRelationshipsExist)
			{
				var strMsg =
					"One or more of the attributes to be deleted is currently being used in one or more conditional relationship tables.  If these attributes are deleted, then the conditional relationship tables that use them will also be deleted.\n\nWould you like to delete the attribute(s) and their associated conditional relationship table(s)?";

				var result = LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio",
					UserInteractionOption.YesNo, UserInteractionIcon.Question);

				if (result == UserInteractionResult.No)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same rule for levels of one attribute: a dialog appears only if some relationship
		/// contains one of the levels, and only a No answer cancels.
		/// </summary>
		public bool QueryCancelDeleteLevels(int attributeIndex, IList<int> levelIndices)
		{
			bool bRelationshipsExist = false;
			for (int lLev = 0; lLev <= levelIndices.Count - 1; lLev++)
			{
				int lLevIdx = levelIndices[lLev];
				if (this.Any(t => t.GetContainsLevel(attributeIndex, lLevIdx)))
				{
					bRelationshipsExist = true;
				}

				if (bRelationshipsExist)
				{
					break;
				}
			}

			if (bRelationshipsExist)
			{
				var strMsg =
					"One or more of the levels to be deleted is currently being used in one or more conditional relationship tables.  If these levels are deleted, then some of the rows of the conditional relationship tables that use them will also be deleted.\n\nWould you like to delete the level(s) and their associated conditional relationship rows?";

				var result = LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio",
					UserInteractionOption.YesNo, UserInteractionIcon.Question);

				if (result == UserInteractionResult.No)
				{
					return true;
				}
			}

			return false;
		}
		#endregion Funcions to ask the user to confirm deleting or changing levels if required

		#region Override list functions to handle extra book-keeping required
		/// <summary>
		/// List&lt;T&gt;.RemoveAt is not virtual, so this method runs only through a reference of
		/// this class's type. After the removal, every invisible index that no remaining
		/// relationship contains is dropped. Removing the last relationship therefore empties
		/// InvisibleAttributes.
		/// </summary>
		public void RemoveAt(int lIndex)
		{
			base.RemoveAt(lIndex);
			int i = InvisibleAttributes.Count - 1;
			while (i >= 0)
			{
				if (!this.Any(t => t.GetContainsAttribute(InvisibleAttributes[i])))
					InvisibleAttributes.RemoveAt(i);
				i      = i - 1;
			}
		}

		/// <summary>
		/// Hides List&lt;T&gt;.Clear so both the relationships and the invisible indices are
		/// emptied together.
		/// </summary>
		public new void Clear()
		{
			base.Clear();
			InvisibleAttributes.Clear();
		}

		/// <summary>
		/// Relationships are removed first, backwards so that removals do not skip entries. Invisible
		/// indices are then adjusted: the removed attribute is dropped and later ones shift down by
		/// one. For example, [1, 3, 6] with lIdx 3 becomes [1, 5].
		/// </summary>
		public void RemoveCondRelsInvolvingAtt(int lIdx)
		{
			for (int lRel = Count - 1; lRel >= 0; lRel--)
			{
				// This calls the class's own RemoveAt, which can prune invisible indices before
				// the shifting loop below runs.
				if (this[lRel].GetContainsAttribute(lIdx)) RemoveAt(lRel);
			}

			// Handle zero-level (invisible) attribute index tracking
			for (int lAtt = InvisibleAttributes.Count - 1; lAtt >= 0; lAtt--)
			{
				if (InvisibleAttributes[lAtt] == lIdx)
				{
					InvisibleAttributes.RemoveAt(lAtt);
				}
				else if (InvisibleAttributes[lAtt] > lIdx)
				{
					InvisibleAttributes.Add(InvisibleAttributes[lAtt] - 1);
					InvisibleAttributes.RemoveAt(lAtt);
				}
			}
		}
		#endregion Override list functions to handle extra book-keeping required

		/// <summary>
		/// Filters by RelationshipType and then casts. An entry reporting Price must be a
		/// ConditionalPrice, otherwise ToList throws InvalidCastException.
		/// </summary>
		public List<ConditionalPrice> GetConditionalPriceRelationships()
		{
			return this.Where(v => v.RelationshipType == ConditionalRelationshipType.Price).Cast<ConditionalPrice>().ToList();
		}

		/// <summary>
		/// Each relationship gets a one-based prefix appended to the caller's. For example,
		/// errorPrefix "Study: " for the second relationship gives "Study: Conditional Relationship
		/// 2 - ".
		/// </summary>
		public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
		{
			for (int i = 0; i < Count; i++)
			{
				string thisErrorPrefix = $"Conditional Relationship {i + 1} - ";
				this[i].StudyVerify(lighthouseProject, errorQueryResults, errorPrefix + thisErrorPrefix);
			}
		}

		/// <summary>
		/// Builds "conditional_settings" with "relationships", "zero_level_atts" for CBC exercises,
		/// "invisible_attributes" as one-based integers, and "top_labels"/"bottom_labels". The
		/// local functions produce the label lists.
		/// </summary>
		public IQstItem GetQstObject(AttributeManager oAttMgr, ICalvaVelManager scriptManager, IExercise oExercise)
		{
			IQstItem GetQstObjectTopLabels()
			{
				var oTopLabels = new QstItemList();
				for (int lLev = 0, topLabelCount = NumTopPositionRelationships(); lLev < topLabelCount; lLev++)
				{
					// Each label goes through EmbeddedScriptToEmbeddedPerl with the authoring
					// symbol table and configuration before it is wrapped.
					oTopLabels.Add(new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(TopPositionRelationshipAttributeLabel(lLev), scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				}
				return oTopLabels;
			}

			// Finds the lTopIndex-th top-position Display relationship, counting from zero in list
			// order. For [Price, Display Top, Display Bottom, Display Top] and lTopIndex 1, the
			// match is list index 3. With no match, lRelIdx stays 0.
			string TopPositionRelationshipAttributeLabel(int lTopIndex)
			{
				// Get the top-position relationship specified
				int lRelIdx = 0;
				int lTopRelIdx = 0;
				for (int lRel = 0; lRel < Count; lRel++)
				{
					if (this[lRel].RelationshipType == ConditionalRelationshipType.Display && ((ConditionalDisplay)this[lRel]).DisplayPosition == ConditionalTextPosition.Top)
					{
						if (lTopIndex == lTopRelIdx)
						{
							lRelIdx = lRel;
							break;
						}
						lTopRelIdx += 1;
					}
				}

				// Return the label of the attribute shown in the conditional relationship
				return this[lRelIdx].AttributeLabel;
			}
			// Counts Display relationships at the top. The 'as' cast makes a Display entry that
			// isn't a ConditionalDisplay fail with NullReferenceException on DisplayPosition.
			int NumTopPositionRelationships() => this.Where(t => t.RelationshipType == ConditionalRelationshipType.Display)
				.Select(t => t as ConditionalDisplay).Where(oCondDisplay => oCondDisplay.DisplayPosition == ConditionalTextPosition.Top).Aggregate(0, (current, oCondDisplay) => current + 1);

			// Bottom counterpart of GetQstObjectTopLabels, with the same conversion of each label.
			IQstItem GetQstObjectBottomLabels()
			{
				var oBottomLabels = new QstItemList();
				for (int lLev = 0, bottomLabelCount = NumBottomPositionRelationships(); lLev < bottomLabelCount; lLev++)
				{
					oBottomLabels.Add(new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(BottomPositionRelationshipAttributeLabel(lLev), scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				}
				return oBottomLabels;
			}

			// Same search as the top version, but over bottom-position Display relationships.
			string BottomPositionRelationshipAttributeLabel(int lBottomIndex)
			{
				// Get the bottom-position relationship specified
				int lRelIdx = 0;
				int lBottomRelIdx = 0;
				for (int lRel = 0; lRel < Count; lRel++)
				{
					if (this[lRel].RelationshipType == ConditionalRelationshipType.Display && ((ConditionalDisplay)this[lRel]).DisplayPosition == ConditionalTextPosition.Bottom)
					{
						if (lBottomIndex == lBottomRelIdx)
						{
							lRelIdx = lRel;
							break;
						}
						lBottomRelIdx += 1;
					}
				}

				// Return the label of the attribute shown in the conditional relationship
				return this[lRelIdx].AttributeLabel;
			}

			int NumBottomPositionRelationships() => this.Where(t => t.RelationshipType == ConditionalRelationshipType.Display)
				.Select(t => t as ConditionalDisplay).Where(oCondDisplay => oCondDisplay.DisplayPosition == ConditionalTextPosition.Bottom).Aggregate(0, (current, oCondDisplay) => current + 1);

			var oQstItemDictionary = new QstItemDictionary("conditional_settings", true);
			var oQstItemList = new QstItemList();
			foreach (var oCondRel in this)
				oQstItemList.Add(oCondRel.GetQstObject(oAttMgr.GetLevelCounts(), oExercise));
			oQstItemDictionary.Add("relationships", oQstItemList);
			// Check if this is an Adaptive CBC study with Alt spec or partial profile attributes.  Zero level these attributes.
			if (oExercise is CbcExercise)
			{
				var oInvisibleDictionary = new QstItemDictionary();
				var oCbcExercise = (CbcExercise)oExercise;
				for (int lAttLoop = 0; lAttLoop < oCbcExercise.AttManager.Count; lAttLoop++)
				{
					if (oExercise.IsAltSpecOrPartialProfileAttribute(lAttLoop))
						oInvisibleDictionary.Add((lAttLoop + 1).ToString(), new QstInteger(1));
				}
				if (oInvisibleDictionary.Count > 0)
				{
					oQstItemDictionary.Add("zero_level_atts", oInvisibleDictionary);
				}
			}
			// Check for normal invisible attributes too.
			if (InvisibleAttributes.Count > 0)
			{
				// Written here as a list of one-based integers. The labelled variant writes the
				// same data as a dictionary instead.
				var cInvisibleAttributes = new QstItemList();
				foreach (int lAtt in InvisibleAttributes)
					cInvisibleAttributes.Add(new QstInteger(lAtt + 1));
				oQstItemDictionary.Add("invisible_attributes", cInvisibleAttributes);
			}
			// The count is recomputed, and the label lists are added only when at least one
			// relationship is in that position.
			if (NumTopPositionRelationships() > 0)
			{
				var oTopLabels = GetQstObjectTopLabels();
				oQstItemDictionary.Add("top_labels", oTopLabels);
			}
			if (NumBottomPositionRelationships() > 0)
			{
				var oBottomLabels = GetQstObjectBottomLabels();
				oQstItemDictionary.Add("bottom_labels", oBottomLabels);
			}

			return oQstItemDictionary;
		}

		/// <summary>
		/// Takes the level counts from the caller and passes scriptManager to each relationship. It
		/// writes no top or bottom labels, and writes invisible attributes as a dictionary keyed by
		/// one-based index with value 1.
		/// </summary>
		public IQstItem GetQstObjectWithAttributeLabels(IList<int> oLevelCounts, ICalvaVelManager scriptManager, IExercise oExercise)
		{
			var oQstItemDictionary = new QstItemDictionary("conditional_settings", true);
			var oQstItemList = new QstItemList();
			foreach (var oCondRel in this)
				oQstItemList.Add(oCondRel.GetQstObjectWithAttributeLabels(oLevelCounts, scriptManager, oExercise));
			oQstItemDictionary.Add("relationships", oQstItemList);
			if (InvisibleAttributes.Count > 0)
			{
				var cInvisibleAttributes = new QstItemDictionary();
				foreach (int lAtt in InvisibleAttributes)
					cInvisibleAttributes.Add((lAtt + 1).ToString(), new QstInteger(1));
				oQstItemDictionary.Add("invisible_attributes", cInvisibleAttributes);
			}

			// Check if this is an Adaptive CBC study with Alt spec or partial profile attributes.  Zero level these attributes.
			if (oExercise is CbcExercise)
			{
				var oInvisibleDictionary = new QstItemDictionary();
				var oCbcExercise = (CbcExercise) oExercise;
				for (var lAttLoop = 0; lAttLoop < oCbcExercise.AttManager.Count; lAttLoop++)
				{
					if (oExercise.IsAltSpecOrPartialProfileAttribute(lAttLoop))
						oInvisibleDictionary.Add((lAttLoop + 1).ToString(), new QstInteger(1));
				}
				if (oInvisibleDictionary.Count > 0)
				{
					oQstItemDictionary.Add("zero_level_atts", oInvisibleDictionary);
				}
			}

			return oQstItemDictionary;
		}

		/// <summary>
		/// An iterator that yields one node for the Text method and nothing for any other method.
		/// </summary>
		public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
		{
			if (enumMethod == PrintSurveyMethod.Text)
			{
				var oCtvn = ConditionalTextPS.GetCheckTreeViewNode();
				oCtvn.Name = "Conditional Relationships";
				yield return oCtvn;
			}
		}

		/// <summary>
		/// For Text, takes and removes the first node of the caller's list, so that list shrinks by
		/// one and an empty list throws. It returns the result of SetCheckTreeViewNode, or false
		/// for other methods.
		/// </summary>
		public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
		{
			bool bReturn = false;

			if (enumMethod == PrintSurveyMethod.Text)
			{
				var oCtvn = colTreeViewNodes[0];
				colTreeViewNodes.RemoveAt(0);
				if (ConditionalTextPS.SetCheckTreeViewNode(oCtvn))
					bReturn = true;                
			}

			return bReturn;
		}

		/// <summary>
		/// Does nothing when the print settings are unchecked, unless bForce is set.
		/// </summary>
		public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
		{
			if (!ConditionalTextPS.Checked && !bForce) return;

			//Write heading depending size requested
			int headerSize = Convert.ToInt32(
				dictSettings[PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE]);

			// Only sizes 1 to 3 write a heading. A missing key makes Convert.ToInt32(null) return
			// 0, and the body is printed without a heading.
			switch (headerSize)
			{
				case 1:
					oFile.Header1("Conditional Relationships");
					break;
				case 2:
					oFile.Header2("Conditional Relationships");
					break;
				case 3:
					oFile.Header3("Conditional Relationships");
					break;
			}

			// Handle any invisible attributes
			if (InvisibleAttributes.Count > 0)
			{
				// Indices print one-based and comma-separated, so [0, 4] prints "1, 5".
				oFile.Label1("Attributes Not Visible");
				for (int lAtt = 0; lAtt < InvisibleAttributes.Count; lAtt++)
				{
					if (lAtt > 0) oFile.WriteText(", ");
					oFile.WriteText((InvisibleAttributes[lAtt] + 1).ToString());
				}
				oFile.WriteLine();
			}

			// A blank line and a separator go between relationships but not after the last one.
			for (int lCondRel = 0; lCondRel < Count; lCondRel++)
			{
				oFile.Label1("Conditional Relationship #" + (lCondRel + 1).ToString());
				this[lCondRel].PrintToFile(oFile, dictSettings, bForce);
				if (lCondRel < Count - 1)
				{
					oFile.WriteLine("");
					oFile.ShortSeparator();
				}
			}
		}

		/// <summary>
		/// dependencies must hold "AttributeManager" and "AlternativeSpecificManager" of those
		/// types. The version chooses a loader, which runs only after the switch accepts the
		/// version.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var attributeManager = (AttributeManager) dependencies["AttributeManager"];
			var alternativeSpecificManager = (AlternativeSpecificManager) dependencies["AlternativeSpecificManager"];

			var nLoadAs = reader.ReadLineInt32();

            // An older version asks the reader whether to convert and cancels the load if it
            // declines. A newer version reaches the default case.
            if (nLoadAs < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

			Action performLoadAs;
			switch (nLoadAs)
			{
				// Version 1 stores no AcbcDisplay type and no print settings, so ConditionalTextPS
				// keeps its current values. base.Clear leaves the invisible list alone, which is
				// why it is cleared separately.
				case 1:
					performLoadAs = () =>
					{
						int lInvisibleAttCount = reader.ReadLineInt32();

						InvisibleAttributes.Clear();
                        for (int lAtt1 = 0; lAtt1 < lInvisibleAttCount; lAtt1++)
						{
							InvisibleAttributes.Add(reader.ReadLineInt32());
						}

						base.Clear();
						int lRelCount = reader.ReadLineInt32();
                        for (int lCondRel = 0; lCondRel < lRelCount; lCondRel++)
						{
                            ConditionalRelationshipType enumRelType = (ConditionalRelationshipType) reader.ReadLineInt32();
							switch (enumRelType)
							{
								case ConditionalRelationshipType.Display:
									Add(new ConditionalDisplay());
									break;
								case ConditionalRelationshipType.Price:
									Add(new ConditionalPrice());
									break;
								default:
									throw new NotImplementedException("Unsupported conditional releationship type");
							}

							// this[lCondRel] is the entry just added only because the list was
							// emptied before the loop.
							this[lCondRel].Load(reader, projectConversion, dependencies);
						}
					};
					break;
				case 2:
					// Clear empties both the relationships and the invisible indices. AcbcDisplay
					// entries are built with the alternative-specific manager and given the
					// attribute manager from dependencies before loading.
					performLoadAs = () =>
					{
						Clear();
						int lInvisibleAttCount = reader.ReadLineInt32();
						for (var lAtt = 0; lAtt < lInvisibleAttCount; lAtt++)
						{
							InvisibleAttributes.Add(reader.ReadLineInt32());
						}
						int lRelCount = reader.ReadLineInt32();
						for (var lCondRel = 0; lCondRel < lRelCount; lCondRel++)
						{
							var enumRelType = (ConditionalRelationshipType) reader.ReadLineInt32();
							switch (enumRelType)
							{
								case ConditionalRelationshipType.Display:
									Add(new ConditionalDisplay());
									break;
								case ConditionalRelationshipType.Price:
									Add(new ConditionalPrice());
									break;
                                case ConditionalRelationshipType.AcbcDisplay:
                                    Add(new ConditionalDisplayAcbc(alternativeSpecificManager)
                                    {
                                        AttributeManager = attributeManager
                                    });
                                    break;
								default:
									throw new NotImplementedException("Unsupported conditional releationship type");
							}
							this[lCondRel].Load(reader, projectConversion, dependencies);
						}

						// Load the printing options
						ConditionalTextPS.Load(reader, projectConversion, dependencies);
					};

					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
			performLoadAs();
		}

		/// <summary>
		/// Writes fields in the exact order Load reads them. Each relationship's type code goes
		/// before its own data, so Load knows which class to create.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(InvisibleAttributes.Count);
			foreach (int lAtt in InvisibleAttributes)
				writer.WriteLine(lAtt);
			writer.WriteLine(Count);
			foreach (var v in this)
			{
				writer.WriteLine((int)v.RelationshipType);
				v.Save(writer, dependencies);
			}

			// Save the printing options
			ConditionalTextPS.Save(writer, dependencies);
		}
    }
}
