/*
 * Keeps the ordered list of conjoint attributes together with a prohibition manager and a
 * conditional relationship manager whose rules refer to attributes and levels by index. Each
 * structural edit validates its indices, changes the list, and then passes the same indices to
 * both managers so their references stay in step. Before a delete, the QueryCancel methods consult
 * both managers and then possibly the user. StudyVerify collects errors and warnings about counts,
 * licensing limits, scripts and duplicate text, then defers to the two managers. Load and Save
 * move attributes, prohibitions and conditional relationships through a versioned text stream in
 * that fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AttributeManager : List<LhsConjointAttribute>, ICloneable<AttributeManager>, IPersistProjectData, IStudyNode
    {
		public int QstOffset { get; set; }
		
		#region "Version"

		/// <summary>
		/// Save always writes this version. Load accepts versions 1 and 2, and needs the reader's
		/// consent to convert anything below 2.
		/// </summary>
		private const int CurrentFileVersion = 2;

		#endregion

		#region "Constructors"

		/// <summary>
		/// Both managers are created up front because every Handle method, Clear, Load and Save
		/// call into them.
		/// </summary>
		public AttributeManager()
		{
			CondRelManager = new ConditionalRelationshipManager();
			ProhibitionManager = new ProhibitionManager();
			QstOffset = 0;
		}

		#endregion

        #region "Properties"

        public ConditionalRelationshipManager CondRelManager { get; set; }
        public ProhibitionManager ProhibitionManager { get; set; }

        #endregion

        /// <summary>
        /// Hides List.Add so appending an attribute also shifts the linked prohibition and
        /// conditional rule indices.
        /// </summary>
        /// <summary>
        /// The number of levels of each attribute, in attribute order.
        /// </summary>
        public IList<int> LevelCounts => this.Select(a => a.LevelCount).ToList();

        /// <summary>
        /// The label of each attribute (its internal label, or its display text when it has none).
        /// </summary>
        public List<string> GetAttLabels() => this.Select(a => a.FriendlyLabelOrDisplayTextIfNone).ToList();

        /// <summary>
        /// Because it hides List.Add with new rather than overriding it, a call made through a
        /// List&lt;LhsConjointAttribute&gt; reference reaches the base method and skips the
        /// managers.
        /// </summary>
        public new void Add(LhsConjointAttribute attribute)
		{
			HandleInsertAtt(attribute, Count);
		}

		/// <summary>
		/// Appends after the attribute's last level; for example, an attribute with 3 levels gets
		/// the new level at index 3.
		/// </summary>
		public void AddLevel(LhsConjointLevel level, int attIndex)
		{
			HandleInsertLev(level, attIndex, this[attIndex].Count);
		}

		/// <summary>
		/// Also empties both managers, so no rule keeps indices of the removed attributes. Like
		/// Add, this hides the base method and is bypassed through a List reference.
		/// </summary>
		public new void Clear()
		{
			base.Clear();
			ProhibitionManager.Clear();
			CondRelManager.Clear();
		}

		public void HandleInsertAtt(LhsConjointAttribute attribute, int attributeIndex)
		{
			// The index may equal Count, which appends; anything outside 0..Count throws before
			// the list or the managers change.
			ValidateInsertAttributeIndex(attributeIndex);

			Insert(attributeIndex, attribute);

			// The managers are told only after the list has changed, with the index the new
			// attribute now occupies.
			ProhibitionManager.HandleInsertAtt(attributeIndex);
			CondRelManager.HandleInsertAtt(attributeIndex);
		}
		public void HandleRemoveAtt(int attributeIndex)
		{
			// The index must name an existing attribute, 0..Count-1.
			ValidateExistingAttributeIndex(attributeIndex);

			RemoveAt(attributeIndex);

			ProhibitionManager.HandleRemoveAtt(attributeIndex);
			CondRelManager.HandleRemoveAtt(attributeIndex);
		}

		public void HandleMoveAttUp(int attributeIndex)
		{
			ValidateExistingAttributeIndex(attributeIndex);
			// Also checking index-1 rejects moving the first attribute up, since -1 fails
			// validation.
			ValidateExistingAttributeIndex(attributeIndex - 1);

			this.MoveUp(attributeIndex);

			ProhibitionManager.HandleMoveAttUp(attributeIndex);
			CondRelManager.HandleMoveAttUp(attributeIndex);
		}

		public void HandleMoveAttDown(int attributeIndex)
		{
			ValidateExistingAttributeIndex(attributeIndex);
			// Also checking index+1 rejects moving the last attribute down.
			ValidateExistingAttributeIndex(attributeIndex + 1);

			this.MoveDown(attributeIndex);

			ProhibitionManager.HandleMoveAttDown(attributeIndex);
			CondRelManager.HandleMoveAttDown(attributeIndex);
		}

		public void HandleInsertLev(LhsConjointLevel oLevel, int attributeIndex, int levelIndex)
		{
			// The attribute must already exist; the level index may equal its level count, which
			// appends.
			ValidateInsertLevelIndex(attributeIndex, levelIndex);

			this[attributeIndex].Insert(levelIndex, oLevel);
			ProhibitionManager.HandleInsertLev(attributeIndex, levelIndex);
			CondRelManager.HandleInsertLev(attributeIndex, levelIndex);
		}
		public void HandleRemoveLev(int attributeIndex, int levelIndex)
		{
			ValidateExistingLevelIndex(attributeIndex, levelIndex);

			this[attributeIndex].RemoveAt(levelIndex);
			ProhibitionManager.HandleRemoveLev(attributeIndex, levelIndex);
			CondRelManager.HandleRemoveLev(attributeIndex, levelIndex);
		}

		public void HandleMoveLevUp(int attributeIndex, int levelIndex)
		{
			ValidateExistingLevelIndex(attributeIndex, levelIndex);
			// The preceding level must exist, so level 0 cannot move up.
			ValidateExistingLevelIndex(attributeIndex, levelIndex - 1);

			this[attributeIndex].MoveUp(levelIndex);
			ProhibitionManager.HandleMoveLevUp(attributeIndex, levelIndex);
			CondRelManager.HandleMoveLevUp(attributeIndex, levelIndex);
		}

		public void HandleMoveLevDown(int attributeIndex, int levelIndex)
		{
			ValidateExistingLevelIndex(attributeIndex, levelIndex);
			// The following level must exist, so the last level cannot move down.
			ValidateExistingLevelIndex(attributeIndex, levelIndex + 1);

			this[attributeIndex].MoveDown(levelIndex);
			ProhibitionManager.HandleMoveLevDown(attributeIndex, levelIndex);
			CondRelManager.HandleMoveLevDown(attributeIndex, levelIndex);
		}

		/// <summary>
		/// Checks run in the order prohibitions, conditional relationships, then null levels. The
		/// first to return true ends the query, so the null-level dialog appears only when neither
		/// manager cancelled.
		/// </summary>
		public bool QueryCancelDeleteAttributes(IList<int> attributeIndices)
		{
			//HandleDeleteAtt Prohibitions
			if (ProhibitionManager.QueryCancelDeleteAttributes(attributeIndices)) { return true; }

			//HandleDeleteAtt Conditional Relationships
			if (CondRelManager.QueryCancelDeleteAttributes(attributeIndices))	{ return true; }

			//HandleDeleteAtt null levels
			if (QueryCancelDeleteIfAttributeHasNullLevels(attributeIndices))  { return true; }

			//does not cancel
			return false;
		}

		internal bool QueryCancelDeleteIfAttributeHasNullLevels(IList<int> attributeIndices)
		{
			bool show = false;
			// The loop stops at the first listed attribute with a null level, so at most one
			// dialog is shown. An empty index list returns false with no dialog.
			for (int i = 0; i <= attributeIndices.Count-1; i++)
			{
				int index = attributeIndices[i];
				if (this[index].HasNullLevel())
				{
					show = true;
					break;
				}
			}
			if (show)
			{
				var message = "One or more attributes that are about to be deleted have null levels." +
					"  If these attributes are deleted then the null level prohibition settings may need to be adjusted." +
					"\n\nWould you like to continue and delete the selected attributes?";
				var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio",
					UserInteractionOption.YesNo, UserInteractionIcon.Error);
				// Only an explicit No cancels; Yes lets the delete go ahead.
				if (result == UserInteractionResult.No)
				{
					return true;
				}
			}
			return false;
		}

		public bool QueryCancelAddLevels(int attIdx)
		{
			return CondRelManager.QueryCancelAddLevels(attIdx);
		}

		public bool QueryCancelDeleteLevels(int lAttIdx, IList<int> oLevs)
		{
			// The || short-circuits, so the conditional relationship check is skipped when
			// prohibitions already cancel, and the null-level dialog is reached only if both pass.
			if (((ProhibitionManager.QueryCancelDeleteLevels(lAttIdx, oLevs) || (CondRelManager.QueryCancelDeleteLevels(lAttIdx, oLevs)))))
			{
				return true;
			}
			if (QueryCancelDeleteIfNullLevelsFound(lAttIdx,oLevs))
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Same pattern as the attribute check, but it reads the NullLevel flag of each listed
		/// level within one attribute.
		/// </summary>
		internal bool QueryCancelDeleteIfNullLevelsFound(int attributeIndex, IList<int> levelIndices)
		{
			bool show = false;
			for (int i = 0; i <= levelIndices.Count-1; i++)
			{
				int levelIndex = levelIndices[i];
				if (this[attributeIndex][levelIndex].NullLevel)
				{
					show = true;
					break;
				}
			}

			if (show)
			{
				var message = "One or more levels that are about to be deleted are null levels." +
				              "  If these levels are deleted then the null level prohibition settings may need to be adjusted." +
				              "\n\nWould you like to continue and delete the selected levels?";
				var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio",
					UserInteractionOption.YesNo, UserInteractionIcon.Error);
				if (result == UserInteractionResult.No)
				{
					return true;
				}
			}
			return false;
		}

		public void PrintToFile(IPrintToFile printToFile, Hashtable dictSettings)
		{
			List<string> attributeList = new List<string>();
			for (int i=0; i<Count; i++)
			{
				// Only the presence of the key counts, not its value. With the key, the internal
				// label (or the display text when there is none) is printed instead of the display
				// text.
				var displayText = dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS) ? this[i].GetInternalLabelOrDisplayText() : this[i].DisplayText;

				attributeList.Add(displayText);
			}

			printToFile.Label1("Attribute List");
			printToFile.NumberedList(attributeList);

			// After the numbered name list, each attribute prints its own section, preceded by a
			// blank line and a short separator, numbered from 1 to match the list.
			for (int i = 0; i < Count; i++)
			{
				printToFile.WriteLine(string.Empty);
				printToFile.ShortSeparator();
				this[i].PrintToFile(printToFile, dictSettings, i + 1);
			}
		}

		public void StudyVerify(ILighthouseProject lighthouseProject, int lMaxAtts, int lMaxLevs, ErrorQueryResultList errorQueryResults, string errorPrefix, bool isSampleStudy = false)
        {
	        // These flags collapse the per-item checks into a single warning for attributes and a
	        // single warning for levels, added after the loops.
	        var friendlyLabelWarning = false;
	        var friendlyLabelWarning2 = false;

			// errorPrefix is a local copy of the caller's string, so appending here leaves the
			// caller's value unchanged.
			errorPrefix += "Attributes - ";
			//num atts
			if (Count < 2) 
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "The exercise needs a minimum of 2 attributes."));
			}
			//num lev per att
			if (Count > lMaxAtts &&
			    !isSampleStudy) 
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + 
				                                                               $"The number of attributes ({Count}) in the exercise exceeds the licensed number of attributes ({lMaxAtts}).  Please reduce the number of attributes or contact Brightfield Labs to upgrade the system size."));			
			}
			//num levels total
			for (int i = 0; i < Count; i++) 
			{
				if (this[i].Count < 2) 
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + $"Attributes need a minimum of 2 levels.  Attribute {i + 1} has too few levels."));
				}
				if (this[i].Count > lMaxLevs &&
				    !isSampleStudy)
				{					
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + 
					                                                               $"The number of levels in attribute {i + 1} ({this[i].Count}) exceeds the licensed number of levels ({lMaxLevs}).  Please reduce the number of levels or contact Brightfield Labs to upgrade the system size."));
				}
			}

			// Summed over all attributes; for example, 10 attributes of 101 levels give 1010 and
			// trigger the warning, while exactly 1000 does not.
			var totalLevelCount = this.GetTotalLevelCount();
			if (totalLevelCount > 1000)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + 
				                                                            "Brightfield Labs' current analysis tools (including HB and Latent Class) will only analyze 1000 or fewer levels. This exercise has more than 1000 levels.  It will require different analysis tools."));
			}

			// Every attribute and level display text is script-checked, with its 1-based position
			// in the message prefix.
			for (int i = 0; i < Count; ++i)
			{
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(this[i].DisplayText, $"{errorPrefix}Attribute {i + 1} - "));

				for (int j = 0; j <= this[i].Count - 1; j++)
				{
					errorQueryResults.AddRange( lighthouseProject.VerifyScript(this[i][j].DisplayText, $"{errorPrefix}Attribute {i + 1} Level {j + 1} - "));
				}
			}

			// textCache holds the internal label or display text and drives the hard uniqueness
			// error; visibleTextCache holds display text only and drives the softer warning.
			HashSet<string> visibleTextCache = new HashSet<string>();
			HashSet<string> textCache = new HashSet<string>();
			for (int i = 0; i < Count; i++)
			{
				LhsConjointAttribute att = this[i];

				//empty
				if ((att.DisplayText == "") && (att.FriendlyLabel == ""))
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, 
					                                           errorPrefix + $"The display text and internal label are blank for attribute {i + 1}."));
				}

				//warn friendly label
				if ((!friendlyLabelWarning) && (att.FriendlyLabel == "") && (DisplayTextStringHelpers.ShouldConsiderInternalLabel(att.DisplayText)))
				{
					friendlyLabelWarning = true;
				}

				//verify
				bool blnDupe = false;
				var internalLabelOrDisplayText = att.GetInternalLabelOrDisplayText();
				if (!textCache.Add(internalLabelOrDisplayText))
				{
					blnDupe = true;
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + $"The text for attribute {i + 1} is not unique."));
				}
				// The display-text warning is skipped when the attribute already failed the
				// stricter check, and because of && its text is then not added to
				// visibleTextCache.
				if (!blnDupe && (!visibleTextCache.Add(att.DisplayText)))
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + $"The display text for attribute {i + 1} is not unique."));
				}

				// Level caches are rebuilt for each attribute, so identical level text under
				// different attributes is not flagged.
				HashSet<string> levCache = new HashSet<string>();
				HashSet<string> levTextCache = new HashSet<string>();
				for (int j = 0; j < att.Count; j++)
				{
					blnDupe = false;

					LhsConjointLevel level = att[j];

					if ((level.DisplayText == "") && (level.FriendlyLabel == ""))
					{
						errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + $"The display text and internal label are blank for attribute {i+1} level {j+1}."));
					}

					if ((!friendlyLabelWarning2) && (level.FriendlyLabel == "") && (DisplayTextStringHelpers.ShouldConsiderInternalLabel(level.DisplayText)))
					{
						friendlyLabelWarning2 = true;
					}

					if (!levTextCache.Add(level.GetInternalLabelOrDisplayText()))
					{
						blnDupe = true;
						errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + $"The text for attribute {i+1} level {j+1} is not unique."));
					}
					// As for attributes, a level that already failed the stricter check gets no
					// display-text warning, and its text is not recorded.
					if (!blnDupe)
					{
						if (!levCache.Add(level.DisplayText))
						{
							errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + $"The display text for attribute {i+1} level {j+1} is not unique."));
						}
					}
				}
			}

			for (int i = 0; i < Count; i++)
			{
				// The warning for 16 or more levels is added at most once, at the first qualifying
				// attribute.
				if (this[i].Count >= 16)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + "Your study settings indicate that you have 16 levels or more in one or more of your attributes.  Evaluating a large number of levels within an attribute can be problematic in some situations."));
					break;
				}
			}

			if (friendlyLabelWarning)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + "The display text for some attributes is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations."));
			}
			if (friendlyLabelWarning2)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + "The display text for some levels is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations."));
			}

			// Passes this manager so prohibitions are checked against the current attributes and
			// levels.
			ProhibitionManager.StudyVerify(this, errorQueryResults, errorPrefix);
			CondRelManager.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);
        }

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            QstItemList retObj=new QstItemList();
            // Items keep attribute order, one per attribute.
            for (int i = 0; i <= Count - 1; i++) {
                retObj.Add(this[i].GetQstObject(scriptManager));
            }
            return retObj;
        }

        #region Implementation of ICloneable

        /// <summary>
        /// The non-generic ICloneable call forwards to the typed Clone.
        /// </summary>
        object System.ICloneable.Clone()
        {
	        return Clone();
        }

        public AttributeManager Clone()
        {
            AttributeManager newMgr = new AttributeManager();
            for (int i = 0; i < Count; i++)
            {
                // Attributes are copied through Add, which also notifies the new manager's freshly
                // created rule managers; those are then replaced by clones of this manager's
                // rules.
                newMgr.Add(this[i].Clone());
            }
            newMgr.CondRelManager = CondRelManager.Clone();
            newMgr.ProhibitionManager = ProhibitionManager.Clone();
            return newMgr;
        }
        #endregion

		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var fileVersion = reader.ReadLineInt32();
			// Any version below 2 needs the reader's consent to convert; otherwise the load is
			// cancelled before anything changes.
			if (fileVersion < 2 && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			Action performLoad;
			// Version 1 streams carry no conditional relationship data, so CondRelManager.Load is
			// not called in this branch.
			if (fileVersion == 1)
			{
				performLoad = () =>
				{
					// base.Clear empties only the attribute list; the managers are not cleared
					// here and are read afterwards by their own Load calls.
					base.Clear();

					var numElements = reader.ReadLineInt32();
					for (var i = 0; i < numElements; i++)
					{
						var element = new LhsConjointAttribute();
						element.Load(reader, projectConversion, dependencies);
						// Add routes through HandleInsertAtt, so each appended attribute is also
						// reported to the managers before their own data is read.
						Add(element);
					}

					ProhibitionManager.Load(reader, projectConversion, dependencies);
				};
			}
			else if (fileVersion == 2)
			{
				performLoad = () =>
				{
					base.Clear();

					var numElements = reader.ReadLineInt32();
					for (var i = 0; i < numElements; i++)
					{
						var element = new LhsConjointAttribute();
						element.Load(reader, projectConversion, dependencies);
						Add(element);
					}

					ProhibitionManager.Load(reader, projectConversion, dependencies);

					// The conditional relationship loader receives this manager and a null
					// AlternativeSpecificManager entry through dependencies; both keys are removed
					// again after it returns.
					dependencies[nameof(AttributeManager)] = this;
					dependencies[nameof(AlternativeSpecificManager)] = null;
					CondRelManager.Load(reader, projectConversion, dependencies);
					dependencies.Remove(nameof(AttributeManager));
					dependencies.Remove(nameof(AlternativeSpecificManager));
				};
			}
			else
			{
				throw new InvalidFileVersionException(reader.Line);
			}

			performLoad();
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Writes the version 2 layout: count, attributes, prohibitions, then conditional
			// relationships, matching the version 2 branch of Load.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Count);

			for (int i = 0; i < Count; i++)
			{
				this[i].Save(writer, dependencies);
			}

			ProhibitionManager.Save(writer, dependencies);
			CondRelManager.Save(writer, dependencies);
		}

		#region Implementation of IStudyNode

		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			// The list itself is returned, so each attribute is a child node.
			return this;
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}

		#endregion

		#region "Argument Verification"
		/// <summary>
		/// Insert positions run from 0 to Count inclusive; for example, with 3 attributes, index 3
		/// appends and index 4 throws.
		/// </summary>
		internal void ValidateInsertAttributeIndex(int attributeIndex)
		{
			if (attributeIndex < 0 || attributeIndex > Count)
			{
				var errorDescriptor = attributeIndex < 0 ? "is negative" : $"is greater than {Count}";
				throw new System.IndexOutOfRangeException($"CbcExercise.HandleAddLevel failed because the requested Attribute index ({attributeIndex}) {errorDescriptor}.");
			}
		}

		internal void ValidateInsertLevelIndex(int attributeIdx, int levelIndex)
		{
			ValidateExistingAttributeIndex(attributeIdx);
			if (levelIndex < 0 || levelIndex > this[attributeIdx].Count)
			{
				var errorDescriptor = levelIndex < 0 ? "is negative" : $"is greater than {this[attributeIdx].Count}";
				throw new System.IndexOutOfRangeException($"CbcExercise.HandleAddLevel failed because the insert index ({levelIndex}) {errorDescriptor}, and that causes an error.");
			}
		}

		/// <summary>
		/// Existing positions run from 0 to Count-1, so with an empty list every index throws.
		/// </summary>
		internal void ValidateExistingAttributeIndex(int attributeIndex)
		{
			if (attributeIndex < 0 || attributeIndex > Count - 1)
			{
				var errorDescriptor = attributeIndex < 0 ? "is negative" : $"is greater than {Count - 1}";
				throw new System.IndexOutOfRangeException($"CbcExercise.HandleAddLevel failed because the requested Attribute index ({attributeIndex}) {errorDescriptor}.");
			}
		}

		/// <summary>
		/// The attribute is validated first, so a bad attribute index reports that problem instead
		/// of failing when this[attributeIdx] is read below.
		/// </summary>
		internal void ValidateExistingLevelIndex(int attributeIdx, int levelIndex)
		{
			ValidateExistingAttributeIndex(attributeIdx);
			if (levelIndex < 0 || levelIndex > this[attributeIdx].Count - 1)
			{
				var errorDescriptor = levelIndex < 0 ? "is negative" : $"is greater than the number of levels ({this[attributeIdx].Count - 1}) for this attribute";
				throw new System.IndexOutOfRangeException($"CbcExercise.HandleAddLevel failed because the insert index ({levelIndex}) {errorDescriptor}.");
			}
		}
		#endregion
	}
}
