/*
 * Holds the settings of one ACBC must-have question and moves them between four places: the
 * settings control (Populate fills it, Verify checks it, Save reads it back), the line-based study
 * file (Save writes version 4, and Load hands the file to one of four readers), binary
 * serialization, and the QstObject built for the survey. Three per-attribute collections, the
 * at-least labels, the at-most labels and the label positions, are indexed by position in the
 * attribute list. HandleActionMessage keeps them in step when list items are added, deleted or
 * moved, or when the parent list changes. AttMap is rebuilt by each Populate and turns the
 * attribute combo's index into that position for Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System.Runtime.Serialization;

namespace BRASATEC.ZaldeVia.Models
{
	/// <summary>
	/// Settings template for the must-have question; each instance owns its FormattedText parts and
	/// lists, which Clone copies instead of sharing.
	/// </summary>
	[Serializable]
	public class CAcbcMustHaveTemplate : IAcbcQuestionTemplate, IStudyNode
	{
		/// <summary>
		/// Written as the first line by Save; Load sends only this value to
		/// ReadStudyFileCurrentVersion, and versions 1 to 3 go through conversion.
		/// </summary>
		private const int CurrentVersion = 4;
		public string HelpId
		{
			get
			{
				return "HID_WEB_ACBC_DESIGN_4";
			}
		}

		/// <summary>
		/// Each read builds a new settings control, so callers must pass the instance they keep to
		/// Populate, Save and Verify.
		/// </summary>
		UserControl IAcbcQuestionTemplate.SettingsUI
		{
			get
			{
				return new AcbcMustHaveSettings();
			}
		}

		/// <summary>
		/// Copies every stored value into the settings control and builds AttMap from the attribute
		/// list, so it must run before Save, which indexes through AttMap.
		/// </summary>
		void IAcbcQuestionTemplate.Populate(UserControl ctlSettingsUI, AttributeListManager oAttributeListManager)
		{
			AcbcMustHaveSettings setting = (AcbcMustHaveSettings)ctlSettingsUI;

			// Links the control back to this template so the control can reach it while the user
			// edits.
			setting.Template = this;
			//page properties
			setting.txtQuestionWidth.Text = QuestionWidth;
			setting.txtTaskWidth.Text = TaskWidth;
			setting.cboTaskAlign.Items.AddRange(EAlign.GetLcrOptions());
			setting.cboTaskAlign.SelectedIndex = EAlign.EnumToLcrOption(TaskAlign);

			//side panel
			setting.ctlSidePanel.Text = SidePanel;
			setting.cboSidePanelPosition.Items.AddRange(EAlign.GetLrOptions());
			setting.cboSidePanelPosition.SelectedIndex = EAlign.EnumToLrOption(SidePanelPosition);

			//body text;
			setting.ctlBodyText.Initialize(BodyText, null, null);
			setting.ctlNoRulesExistLabel.Text = NoRulesExistLabel;
			setting.ctlRulesExistLabel.Text = RulesExistLabel;
			// -1 means no attribute has been chosen in the combo yet.
			setting.PreviouslySelectedIdx = -1;

			// The label lists are handed over whole; the fields shown for a single attribute are
			// filled from them according to the mode and selection.
			setting.LeastLabels = AtLeastLabels;
			setting.LeastLabelAllAtts = AtLeastLabelsAllAtts;
			setting.MostLabels = AtMostLabels;
			setting.MostLabelAllAtts = AtMostLabelsAllAtts;

			// AttMap[k] is the attribute-list position of the k-th entry in the attribute combo.
			// Only ACBC attributes with a non-zero sequence order are kept; with attributes whose
			// sequence orders are 0, 2 and 1 it becomes [1, 2].
			AttMap = new List<int>();
			for (int i = 0; i < oAttributeListManager.Attributes.Count; i++)
			{
				IAttribute attrib = oAttributeListManager.Attributes[i];
				// The cast to AcbcAttribute is reached only after the type check succeeds, because
				// && short-circuits.
				if (attrib.AttributeType == EAttributeType.Enum.ACBC && ((AcbcAttribute)attrib).SequenceOrder != 0)
				{
					AttMap.Add(i);
				}
			}
			// Items are cleared first so repeated Populate calls on the same control do not pile
			// up duplicate attribute names.
			setting.cboLeastMostAttributes.Items.Clear();
			// Parent-list items are filtered by their position i, so item i is treated as the same
			// attribute as Attributes[i]; with AttMap [1, 2] the combo shows items 1 and 2.
			setting.cboLeastMostAttributes.Items.AddRange(
				GlobalVariablesSingleton.Study.ListManager.GetParentListByName(
	            oAttributeListManager.AttributeListName).Where((t, i) => AttMap.Contains(i)).Select((ListItem v) =>
				{
					return v.FriendlyLabelOrDisplayTextIfNone;
				}).ToArray<string>());

			// Unlike the attribute combo, this combo is not cleared first.
			setting.cboLeastMostLabelPosition.Items.AddRange(EAlign.GetLrOptions());
			// The combo first shows the first attribute's position, or the all-attributes one when
			// the list is empty.
			setting.cboLeastMostLabelPosition.SelectedIndex = EAlign.EnumToLrOption(LeastMostLabelLocations.Count > 0 ? LeastMostLabelLocations[0] : LeastMostLabelLocationAllAtts);

			// The control gets the whole positions list, plus the value used when all attributes
			// share one label.
			setting.LeastMostLabelPosition = LeastMostLabelLocations;
			setting.LeastMostLabelPositionAllAtts = LeastMostLabelLocationAllAtts;

			// Selects the first mapped attribute, or nothing when no attribute has a sequence
			// order; Verify relies on that -1.
			setting.cboLeastMostAttributes.SelectedIndex = AttMap.Count == 0 ? -1 : 0;

			// The flag covers only this assignment, so the control can ignore the change it raises
			// while the saved mode is restored.
			setting.m_bIgnoreEvents = true;
			setting.cboLeastMostType.SelectedIndex = LeastMostLabelPerAttributeMode ? 1 : 0;
			setting.m_bIgnoreEvents = false;

			setting.cboShowAttributeLabels.Items.AddRange(EYesNo.GetOptions());
			setting.cboShowAttributeLabels.SelectedIndex = EYesNo.EnumToOption(ShowAttributeLabel);

			setting.ctlLabelSeparator.Text = LabelSeparator;
			setting.ctlNoneOfTheAbove.Text = NoneOfTheAbove;
			setting.ctlOptionDisplay.FormattedText = OptionDisplay;
		}
		/// <summary>
		/// Reads the control back into the template. It needs Populate to have built AttMap on this
		/// instance and Verify to have passed, because per-attribute mode indexes AttMap with the
		/// combo selection.
		/// </summary>
		void IAcbcQuestionTemplate.Save(UserControl ctlSettingsUI)
		{
			AcbcMustHaveSettings setting = (AcbcMustHaveSettings)ctlSettingsUI;

			//page properties
			QuestionWidth = setting.txtQuestionWidth.Text;

			TaskWidth = setting.txtTaskWidth.Text;
			TaskAlign = EAlign.LcrOptionToEnum(setting.cboTaskAlign.SelectedIndex);

			//side panel
			SidePanel = setting.ctlSidePanel.Text;
			SidePanelPosition = EAlign.LrOptionToEnum(setting.cboSidePanelPosition.SelectedIndex);

			//body text;
			BodyText = setting.ctlBodyText.FormattedText;
			
			NoRulesExistLabel = setting.ctlNoRulesExistLabel.Text;
			RulesExistLabel = setting.ctlRulesExistLabel.Text;

			// The lists taken here are then updated at one position, or the all-attributes values
			// are replaced, with what is in the label fields now.
			AtLeastLabels = setting.LeastLabels;
			AtLeastLabelsAllAtts = setting.LeastLabelAllAtts;
			AtMostLabels = setting.MostLabels;
			AtMostLabelsAllAtts = setting.MostLabelAllAtts;

			// Positions are stored as the alignment enum, while the control works with left/right
			// option indexes converted through EAlign.
			LeastMostLabelLocations = setting.LeastMostLabelPosition;
			LeastMostLabelLocationAllAtts = setting.LeastMostLabelPositionAllAtts;

			// Combo index 1 is per-attribute mode and 0 is all-attributes mode, the same mapping
			// Populate uses when it restores the mode.
			bool bIsPerAttributeType = setting.cboLeastMostType.SelectedIndex == 1;
			if (bIsPerAttributeType)
			{
				// Only the attribute selected now is updated. With AttMap [1, 2] and combo index
				// 1, the labels at list position 2 get the field text.
				AtLeastLabels[AttMap[setting.cboLeastMostAttributes.SelectedIndex]] = setting.ctlAtLeastLabel.Text;
				AtMostLabels[AttMap[setting.cboLeastMostAttributes.SelectedIndex]] = setting.ctlAtMostLabel.Text;
				LeastMostLabelLocations[AttMap[setting.cboLeastMostAttributes.SelectedIndex]] =
	                EAlign.LrOptionToEnum(setting.cboLeastMostLabelPosition.SelectedIndex);
			}
			else
			{
				AtLeastLabelsAllAtts = setting.ctlAtLeastLabel.Text;
				AtMostLabelsAllAtts = setting.ctlAtMostLabel.Text;
				LeastMostLabelLocationAllAtts =
					EAlign.LrOptionToEnum(setting.cboLeastMostLabelPosition.SelectedIndex);
			}

			ShowAttributeLabel = EYesNo.OptionToEnum(setting.cboShowAttributeLabels.SelectedIndex);
			LabelSeparator = setting.ctlLabelSeparator.Text;
			NoneOfTheAbove = setting.ctlNoneOfTheAbove.Text;
			OptionDisplay = setting.ctlOptionDisplay.FormattedText;

			// Set last, from the combo value read above, so the stored mode matches the branch
			// that was just written.
			LeastMostLabelPerAttributeMode = bIsPerAttributeType;
		}
		/// <summary>
		/// Restores which collapsible groups were closed, using user form settings; each group
		/// opens when its setting is missing, and nothing changes when FormSettings is null.
		/// </summary>
		void IAcbcQuestionTemplate.LoadControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
		{
			//load user settings
			if (GlobalVariablesSingleton.FormSettings != null)
			{
				AcbcMustHaveSettings setting = (AcbcMustHaveSettings)ctlSettingsUI;

				setting.groupAttributeLevelSettings.Closed = GlobalVariablesSingleton.FormSettings.GetSetting("AcbcMustHaveAttributeLevelSettingsClosed", false);
				setting.groupAttributeLevelDisplay.Closed = GlobalVariablesSingleton.FormSettings.GetSetting("AcbcMustHaveLevelDisplayClosed", false);
				setting.groupQuestionFormat.Closed = GlobalVariablesSingleton.FormSettings.GetSetting("AcbcMustHaveQuestionFormatClosed", false);
				setting.groupQuestionBody.Closed = GlobalVariablesSingleton.FormSettings.GetSetting("AcbcMustHaveQuestionBodyClosed", false);
				setting.groupSidePanel.Closed = GlobalVariablesSingleton.FormSettings.GetSetting("AcbcMustHaveSidePanelClosed", false);
			}
		}
		/// <summary>
		/// Stores the five group open/closed states under the same keys LoadControlProperties
		/// reads. FormSettings is not checked for null here.
		/// </summary>
		void IAcbcQuestionTemplate.SaveControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
		{
			//save user settings
			AcbcMustHaveSettings setting = (AcbcMustHaveSettings)ctlSettingsUI;
			// Reloads the stored settings first, so the five flags are written on top of what is
			// stored and then saved back together.
			GlobalVariablesSingleton.FormSettings.Load();
			GlobalVariablesSingleton.FormSettings.SetSetting<bool>("AcbcMustHaveAttributeLevelSettingsClosed", setting.groupAttributeLevelSettings.Closed);
			GlobalVariablesSingleton.FormSettings.SetSetting<bool>("AcbcMustHaveLevelDisplayClosed", setting.groupAttributeLevelDisplay.Closed);
			GlobalVariablesSingleton.FormSettings.SetSetting<bool>("AcbcMustHaveQuestionFormatClosed", setting.groupQuestionFormat.Closed);
			GlobalVariablesSingleton.FormSettings.SetSetting<bool>("AcbcMustHaveQuestionBodyClosed", setting.groupQuestionBody.Closed);
			GlobalVariablesSingleton.FormSettings.SetSetting<bool>("AcbcMustHaveSidePanelClosed", setting.groupSidePanel.Closed);
			GlobalVariablesSingleton.FormSettings.Save();
		}
		/// <summary>
		/// Rejects per-attribute mode when no attribute is selected, which happens when no
		/// attribute has a sequence order; this keeps Save from indexing AttMap with -1.
		/// </summary>
		bool IAcbcQuestionTemplate.Verify(UserControl ctlSettingsUI, ref Control oFailedControl, ref string strReasonFailed)
		{
			AcbcMustHaveSettings setting = (AcbcMustHaveSettings)ctlSettingsUI;
			if (setting.cboLeastMostType.SelectedIndex == 1 && setting.cboLeastMostAttributes.SelectedIndex == -1)
			{
				oFailedControl = setting.cboLeastMostType;
				strReasonFailed = "To use per attribute mode with at least / at most labels, you must specify attributes with a sequence order.";
				return false;
			}
			return true;
		}
		/// <summary>
		/// Keeps the three per-attribute collections aligned with the attribute list after list
		/// edits. Each handler checks the list name in the arguments and ignores events for other
		/// lists.
		/// </summary>
		internal void HandleActionMessage(AttributeListManager oListManager, EEventMessage.Enum enumMsg, object[] varArgs)
		{
			switch (enumMsg)
			{
				// For adds, the arguments are [1] list name, [2] insert index and [3] number of
				// items.
				case EEventMessage.Enum.ADD_LIST_ITEMS:
					this.HandleAddListItems(oListManager, Convert.ToString(varArgs[1]), Convert.ToInt32(varArgs[2]), Convert.ToInt32(varArgs[3]));
					return;
				case EEventMessage.Enum.DELETE_LIST_ITEMS:
					this.HandleDeleteListItems(oListManager, varArgs);
					return;
				case EEventMessage.Enum.MOVE_LIST_ITEMS_DOWN:
					this.HandleMoveListItemsDown(oListManager, varArgs);
					return;
				case EEventMessage.Enum.MOVE_LIST_ITEMS_UP:
					this.HandleMoveListItemsUp(oListManager, varArgs);
					return;
				// Changing an item's exclusive flag needs no change to these labels.
				case EEventMessage.Enum.CHANGE_LIST_ITEM_EXCLUSIVE:
					return;
				// For a parent-list change, the arguments are [0] child list name, [1] old parent
				// name and [2] new parent name.
				case EEventMessage.Enum.CHANGE_PARENT_LIST:
					this.HandleChangeParentList(oListManager, Convert.ToString(varArgs[0]), Convert.ToString(varArgs[1]), Convert.ToString(varArgs[2]));
					return;
				default:
					return;
			}
		}
		/// <summary>
		/// When the parent list behind this attribute list changes, earlier per-attribute entries
		/// no longer match any item. All three collections are rebuilt with defaults, one per item
		/// of the new parent list, and all-attributes mode is forced.
		/// </summary>
		private void HandleChangeParentList(AttributeListManager oListManager, string strCListName, string strOldPListName, string strNewPListName)
		{
			if (strCListName != oListManager.AttributeListName)
			{
				return;
			}
			// The count comes from the parent list looked up by the child list's name, the same
			// lookup Populate uses to list attribute names.
			int itemCount = GlobalVariablesSingleton.Study.ListManager.GetParentListByName(strCListName).Count;
			AtLeastLabels.Clear();
			AtLeastLabels.Fill("At least: ", itemCount);
			AtMostLabels.Clear();
			AtMostLabels.Fill("At most: ", itemCount);
			LeastMostLabelLocations.Clear();
			LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, itemCount);
			LeastMostLabelPerAttributeMode = false;
		}
		/// <summary>
		/// Applies a one-step move up to all three collections. Only the first index in the event's
		/// list is used; with index 3, entries 3 and 2 trade places.
		/// </summary>
		private void HandleMoveListItemsUp(AttributeListManager oListManager, object[] varArgs)
		{
			string listName = Convert.ToString(varArgs[1]);
			if (oListManager.AttributeListName != listName)
			{
				return;
			}
			// varArgs[2] must be a List<int> of item indexes; the cast throws on any other type.
			int movedIndex = ((List<int>)varArgs[2])[0];
			AtLeastLabels.Swap(movedIndex, movedIndex - 1);
			AtMostLabels.Swap(movedIndex, movedIndex - 1);
			LeastMostLabelLocations.Swap(movedIndex, movedIndex - 1);
		}
		/// <summary>
		/// Mirrors the move up, swapping the first moved index with the next one; with index 3,
		/// entries 3 and 4 trade places.
		/// </summary>
		private void HandleMoveListItemsDown(AttributeListManager oListManager, object[] varArgs)
		{
			string listName = Convert.ToString(varArgs[1]);
			if (oListManager.AttributeListName != listName)
			{
				return;
			}
			int movedIndex = ((List<int>)varArgs[2])[0];
			AtLeastLabels.Swap(movedIndex, movedIndex + 1);
			AtMostLabels.Swap(movedIndex, movedIndex + 1);
			LeastMostLabelLocations.Swap(movedIndex, movedIndex + 1);
		}
		/// <summary>
		/// For deletes, the arguments are [1] list name and [2] a List&lt;int&gt; of removed
		/// positions, applied the same way to all three collections.
		/// </summary>
		private void HandleDeleteListItems(AttributeListManager oListManager, object[] varArgs)
		{
			string listName = Convert.ToString(varArgs[1]);
			if (oListManager.AttributeListName != listName)
			{
				return;
			}
			// Every index in the event is removed from each list, highest first so earlier
			// removals do not shift the positions of later ones.
			foreach (int index in ((List<int>)varArgs[2]).OrderByDescending(x => x))
			{
				AtLeastLabels.RemoveAt(index);
				AtMostLabels.RemoveAt(index);
				LeastMostLabelLocations.RemoveAt(index);
			}
		}
		/// <summary>
		/// Inserts default entries for pasted or added items. Every insert goes to the same index,
		/// and each pushes earlier ones right; with insertIdx 2 and 3 items, positions 2 to 4 get
		/// defaults and the old entry 2 moves to 5.
		/// </summary>
		private void HandleAddListItems(AttributeListManager oListManager, string attList, int insertIdx, int iNumItemsPasted)
		{
			if (oListManager.AttributeListName != attList)
			{
				return;
			}
			// Zero or negative counts insert nothing.
			for (int i = 0; i < iNumItemsPasted; i++)
			{
				AtLeastLabels.Insert(insertIdx, "At least: ");
				AtMostLabels.Insert(insertIdx, "At most: ");
				LeastMostLabelLocations.Insert(insertIdx, EAlign.Enum.LEFT);
			}
		}

		/// <summary>
		/// One at-least label per attribute, in attribute-list order; kept the same length and
		/// order as AtMostLabels and LeastMostLabelLocations by the list handlers.
		/// </summary>
		public List<string> AtLeastLabels { get; set; }

		public string AtLeastLabelsAllAtts { get; set; }

		public List<string> AtMostLabels { get; set; }

		public string AtMostLabelsAllAtts { get; set; }

		/// <summary>
		/// Combo index to attribute-list position, rebuilt by Populate. It is not written by Save
		/// or GetObjectData and not copied by Clone, so it is null until Populate runs on that
		/// instance.
		/// </summary>
		public List<int> AttMap { get; set; }

		/// <summary>
		/// Chooses whether the per-attribute lists or the all-attributes values are edited in Save
		/// and checked in StudyVerify.
		/// </summary>
		public bool LeastMostLabelPerAttributeMode { get; set; }

		/// <summary>
		/// Label position for each attribute; the study file stores these as left/right option
		/// indexes, not raw enum values.
		/// </summary>
		public List<EAlign.Enum> LeastMostLabelLocations { get; set; }

		/// <summary>
		/// Shared position used in all-attributes mode, also shown by Populate when the
		/// per-attribute list is empty.
		/// </summary>
		public EAlign.Enum LeastMostLabelLocationAllAtts { get; set; }

		public FormattedText BodyText { get; set; }

		public string ErrorText { get; set; }

		public FormattedText FooterText { get; set; }

		public FormattedText Header1Text { get; set; }

		public FormattedText Header2Text { get; set; }

		public string LabelSeparator { get; set; }

		public string NoneOfTheAbove { get; set; }

		public string NoRulesExistLabel { get; set; }

		public FormattedText OptionDisplay { get; set; }

		public string QuestionWidth { get; set; }

		public string RulesExistLabel { get; set; }

		public EYesNo.Enum ShowAttributeLabel { get; set; }

		public string SidePanel { get; set; }

		public EAlign.Enum SidePanelPosition { get; set; }

		public EAlign.Enum TaskAlign { get; set; }

		public string TaskWidth { get; set; }

		/// <summary>
		/// Has no child nodes, so a tree walk stops at this template.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			return Enumerable.Empty<IStudyNode>();
		}
		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}
		/// <summary>
		/// Builds the survey's question object. Optional entries are left out when their text is
		/// empty or their setting is DEFAULT; the header, body, footer and option entries are
		/// always added.
		/// </summary>
		public IQstItem GetQstObject(Study oStudy, SymbolTables oSymbolTables, AcbcExercise oExercise)
		{
			QstItemFactory factory = new QstItemFactory();

			QstObject oQstObject = new QstObject
			{
				QstType = "ACBCMustHave"
			};

			// An empty width adds no entry, so whatever default the receiving side has applies.
			if (this.QuestionWidth != "")
			{
				oQstObject.AddItem("quest_width", factory.GetNewString(this.QuestionWidth));
			}

			if (this.TaskWidth != "")
			{
				oQstObject.AddItem("task_width", factory.GetNewString(this.TaskWidth));
			}

			// TaskAlign is written as its lower-case enum name, and only when it is not DEFAULT.
			if (this.TaskAlign != EAlign.Enum.DEFAULT)
			{
				oQstObject.AddItem("task_align", factory.GetNewString(EAlign.EnumToString(this.TaskAlign).ToLower()));
			}

			// These three texts always go out after script evaluation through ESTEP with the
			// symbol tables, even when empty.
			oQstObject.AddItem("none_above", factory.GetNewString(ScriptMethods.ESTEP(this.NoneOfTheAbove, oSymbolTables)));
			oQstObject.AddItem("no_rules_text", factory.GetNewString(ScriptMethods.ESTEP(this.NoRulesExistLabel, oSymbolTables)));
			oQstObject.AddItem("rules_exist_text", factory.GetNewString(ScriptMethods.ESTEP(this.RulesExistLabel, oSymbolTables)));

			// Labels show when the template says YES, or when it says DEFAULT and the exercise
			// turns them on; NO hides them in every case. The separator goes out only when labels
			// show.
			if ((this.ShowAttributeLabel == EYesNo.Enum.DEFAULT && oExercise.ShowAttLabels)
				|| this.ShowAttributeLabel == EYesNo.Enum.YES)
			{
				oQstObject.AddItem("show_att_labels", factory.GetNewLong(1));
				oQstObject.AddItem("label_separator", factory.GetNewString(ScriptMethods.ESTEP(this.LabelSeparator, oSymbolTables)));
			}

			// The panel position goes out only with non-empty panel text.
			if (this.SidePanel != "")
			{
				oQstObject.AddItem("side_panel_text", factory.GetNewString(ScriptMethods.ESTEP(this.SidePanel, oSymbolTables)));
				oQstObject.AddItem("side_panel_position", factory.GetNewString(EAlign.EnumToString(this.SidePanelPosition).ToLower()));
			}

			if (this.ErrorText != "")
			{
				oQstObject.AddItem("errtxt", factory.GetNewString(ScriptMethods.ESTEP(this.ErrorText, oSymbolTables)));
			}

			// Each FormattedText part makes its own entry; the options part uses the flag format
			// instead of the text format.
			oQstObject.AddItem("header1", this.Header1Text.GetQstObjectTextFormat(oSymbolTables));
			oQstObject.AddItem("header2", this.Header2Text.GetQstObjectTextFormat(oSymbolTables));
			oQstObject.AddItem("body", this.BodyText.GetQstObjectTextFormat(oSymbolTables));
			oQstObject.AddItem("footer", this.FooterText.GetQstObjectTextFormat(oSymbolTables));
			oQstObject.AddItem("options", this.OptionDisplay.GetQstObjectFlagFormat(oSymbolTables));

			return oQstObject;
		}
		/// <summary>
		/// Reads the template from the study file. The version line picks the reader, and that
		/// reader must consume exactly the lines its version wrote, or every later section of the
		/// file is read out of place.
		/// </summary>
		public void Load(StudyFile oStudyFile, int AttributeCount)
		{
			// The version is read here, so each reader starts at the line after it.
			int version = oStudyFile.Stream.ReadLineInt32();
			Action<StudyFile, int> readStudyFile;
			bool needsConversion = true;
			switch (version)
			{
				case 1:
					readStudyFile = this.ReadStudyFileVersion1;
					break;
				case 2:
					readStudyFile = this.ReadStudyFileVersion2;
					break;
				case 3:
					readStudyFile = this.ReadStudyFileVersion3;
					break;
				case 4:
					readStudyFile = this.ReadStudyFileCurrentVersion;
					needsConversion = false;
					break;
				default:
					throw new Exception(string.Format("Invalid study file version on line {0}.", oStudyFile.Stream.Line));
			}
			// Older versions are read only if the study file agrees to convert. A refusal throws
			// StudyConversionCancelException before any field is changed.
			if (needsConversion && !oStudyFile.ShouldConvert())
			{
				throw new StudyConversionCancelException("The study load has been canceled.");
			}
			// attributeCount is used to size default label lists when the file gives none.
			readStudyFile(oStudyFile, AttributeCount);
		}
		/// <summary>
		/// Writes version 4. The order of lines must match ReadStudyFileCurrentVersion line for
		/// line; adding a field means changing both and raising CurrentVersion.
		/// </summary>
		public void Save(StudyFile oStudyFile)
		{
			// The version goes first, because Load reads it before choosing a reader.
			oStudyFile.Stream.WriteLine(CurrentVersion);
			oStudyFile.Stream.WriteLine((int)ShowAttributeLabel);
			oStudyFile.Stream.WriteLine((int)SidePanelPosition);
			oStudyFile.Stream.WriteLine(QuestionWidth);
			oStudyFile.Stream.WriteLine(TaskWidth);
			oStudyFile.Stream.WriteLine((int)TaskAlign);
			OptionDisplay.Save(oStudyFile);
			oStudyFile.Stream.WriteLine(AtLeastLabelsAllAtts);
			oStudyFile.Stream.WriteLine(AtMostLabelsAllAtts);
			// The per-attribute label lists follow the two all-attributes labels; the current
			// reader fills empty lists with defaults.
			oStudyFile.Stream.WriteLineList(AtLeastLabels);
			oStudyFile.Stream.WriteLineList(AtMostLabels);
			oStudyFile.Stream.WriteTextBlock(LabelSeparator);
			oStudyFile.Stream.WriteTextBlock(NoneOfTheAbove);
			oStudyFile.Stream.WriteTextBlock(NoRulesExistLabel);
			oStudyFile.Stream.WriteTextBlock(RulesExistLabel);
			oStudyFile.Stream.WriteTextBlock(SidePanel);
			FooterText.Save(oStudyFile);
			Header1Text.Save(oStudyFile);
			Header2Text.Save(oStudyFile);
			BodyText.Save(oStudyFile);
			oStudyFile.Stream.WriteLine(ErrorText);
			oStudyFile.Stream.WriteLine(LeastMostLabelPerAttributeMode);
			// Locations are written as left/right option indexes, and the reader turns them back
			// with LrOptionToEnum.
			oStudyFile.Stream.WriteLineInt32Array(LeastMostLabelLocations.Select(EAlign.EnumToLrOption).ToArray<int>());
			// The all-attributes location is written as its raw enum value and read back by a
			// plain cast.
			oStudyFile.Stream.WriteLine((int)LeastMostLabelLocationAllAtts);
		}
		/// <summary>
		/// Writes every stored setting under a fixed key that the serialization constructor reads
		/// back; AttMap is not among them.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ShowAttributeLabel", ShowAttributeLabel);
			info.AddValue("SidePanelPosition", SidePanelPosition);
			info.AddValue("TaskAlign", TaskAlign);
			info.AddValue("QuestionWidth", QuestionWidth);
			info.AddValue("TaskWidth", TaskWidth);
			info.AddValue("OptionDisplay", OptionDisplay);
			info.AddValue("ErrorText", ErrorText);
			info.AddValue("FooterText", FooterText);
			info.AddValue("Header1Text", Header1Text);
			info.AddValue("Header2Text", Header2Text);
			info.AddValue("AtLeastLabelsAllAtts", AtLeastLabelsAllAtts);
			info.AddValue("AtLeastLabels", AtLeastLabels);
			info.AddValue("AtMostLabelsAllAtts", AtMostLabelsAllAtts);
			info.AddValue("AtMostLabels", AtMostLabels);
			info.AddValue("LabelSeparator", LabelSeparator);
			info.AddValue("NoneOfTheAbove", NoneOfTheAbove);
			info.AddValue("NoRulesExistLabel", NoRulesExistLabel);
			info.AddValue("RulesExistLabel", RulesExistLabel);
			info.AddValue("BodyText", BodyText);
			info.AddValue("SidePanel", SidePanel);
			info.AddValue("LeastMostLabelPerAttributeMode", LeastMostLabelPerAttributeMode);
			info.AddValue("LeastMostLabelLocations", LeastMostLabelLocations);
			info.AddValue("LeastMostLabelLocationAllAtts", LeastMostLabelLocationAllAtts);
		}
		/// <summary>
		/// Reads the version 4 layout in the same order Save writes it.
		/// </summary>
		private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, int attributeCount)
		{
			ShowAttributeLabel = (EYesNo.Enum)oStudyFile.Stream.ReadLineInt32();
			SidePanelPosition = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
			QuestionWidth = oStudyFile.Stream.ReadLine();
			TaskWidth = oStudyFile.Stream.ReadLine();
			TaskAlign = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
			OptionDisplay.Load(oStudyFile);
			AtLeastLabelsAllAtts = oStudyFile.Stream.ReadLine();
			AtMostLabelsAllAtts = oStudyFile.Stream.ReadLine();
			// A file whose list has no entries gets defaults instead, one per attribute.
			this.AtLeastLabels = oStudyFile.Stream.ReadLineList();
			if (this.AtLeastLabels.Count == 0)
			{
				this.AtLeastLabels.Fill("At least: ", attributeCount);
			}
			this.AtMostLabels = oStudyFile.Stream.ReadLineList();
			if (this.AtMostLabels.Count == 0)
			{
				this.AtMostLabels.Fill("At most: ", attributeCount);
			}
			LabelSeparator = oStudyFile.Stream.ReadTextBlock();
			NoneOfTheAbove = oStudyFile.Stream.ReadTextBlock();
			NoRulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			RulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			SidePanel = oStudyFile.Stream.ReadTextBlock();
			FooterText.Load(oStudyFile);
			Header1Text.Load(oStudyFile);
			Header2Text.Load(oStudyFile);
			BodyText.Load(oStudyFile);
			ErrorText = oStudyFile.Stream.ReadLine();
			this.LeastMostLabelPerAttributeMode = oStudyFile.Stream.ReadLineBoolean();
			int[] arr;
			int length;
			// The location array comes with its own length, which is then compared with the label
			// count.
			oStudyFile.Stream.ReadLineInt32Array(out arr, out length);
			// Pads a short location array to the label count. With 2 stored locations and 4
			// labels, arr becomes [a, b, 0, 0], and each 0 is converted as left/right option index
			// 0.
			if (length < this.AtLeastLabels.Count)
			{
				int[] array2 = new int[this.AtLeastLabels.Count];
				arr.CopyTo(array2, 0);
				arr = new int[this.AtLeastLabels.Count];
				array2.CopyTo(arr, 0);
			}
			// Converts option indexes back to enum values, as Save wrote them.
			this.LeastMostLabelLocations = arr.Select(EAlign.LrOptionToEnum).ToList<EAlign.Enum>();
			// Last line of the version 4 layout.
			LeastMostLabelLocationAllAtts = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
		}
		/// <summary>
		/// Version 3 has all-attributes labels as text blocks and no per-attribute data. The lists
		/// are seeded from those labels, positions default to LEFT, and the mode flag and shared
		/// position are not read, so they keep their current values.
		/// </summary>
		private void ReadStudyFileVersion3(StudyFile oStudyFile, int attributeCount)
		{
			ShowAttributeLabel = (EYesNo.Enum)oStudyFile.Stream.ReadLineInt32();
			SidePanelPosition = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
			QuestionWidth = oStudyFile.Stream.ReadLine();
			TaskWidth = oStudyFile.Stream.ReadLine();
			TaskAlign = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
			OptionDisplay.Load(oStudyFile);
			// Version 3 stores these two labels as text blocks, not single lines.
			AtLeastLabelsAllAtts = oStudyFile.Stream.ReadTextBlock();
			AtMostLabelsAllAtts = oStudyFile.Stream.ReadTextBlock();
			// Each attribute starts with a copy of the shared label; with attributeCount 3 both
			// lists get three equal entries.
			this.AtLeastLabels.Clear();
			this.AtMostLabels.Clear();
			for (int i = 0; i < attributeCount; i++)
			{
				this.AtLeastLabels.Add(this.AtLeastLabelsAllAtts);
				this.AtMostLabels.Add(this.AtMostLabelsAllAtts);
			}
			LabelSeparator = oStudyFile.Stream.ReadTextBlock();
			NoneOfTheAbove = oStudyFile.Stream.ReadTextBlock();
			NoRulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			RulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			SidePanel = oStudyFile.Stream.ReadTextBlock();
			FooterText.Load(oStudyFile);
			Header1Text.Load(oStudyFile);
			Header2Text.Load(oStudyFile);
			BodyText.Load(oStudyFile);
			ErrorText = oStudyFile.Stream.ReadLine();
			// Positions are created fresh as LEFT for each attribute, since version 3 has none.
			this.LeastMostLabelLocations = new List<EAlign.Enum>();
			this.LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, attributeCount);
		}
		/// <summary>
		/// Version 2 layout: the values in some lines are read and thrown away to keep the stream
		/// in place, and the body is plain text.
		/// </summary>
		private void ReadStudyFileVersion2(StudyFile oStudyFile, int attributeCount)
		{
			// The first two integer lines are read only to skip them.
			oStudyFile.Stream.ReadLineInt32();
			oStudyFile.Stream.ReadLineInt32();
			ShowAttributeLabel = (EYesNo.Enum)oStudyFile.Stream.ReadLineInt32();
			SidePanelPosition = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
			// Another integer line is skipped where later versions hold TaskWidth and TaskAlign.
			oStudyFile.Stream.ReadLineInt32();
			OptionDisplay.Load(oStudyFile);
			AtLeastLabelsAllAtts = oStudyFile.Stream.ReadTextBlock();
			AtMostLabelsAllAtts = oStudyFile.Stream.ReadTextBlock();
			this.AtLeastLabels.Clear();
			this.AtMostLabels.Clear();
			for (int i = 0; i < attributeCount; i++)
			{
				this.AtLeastLabels.Add(this.AtLeastLabelsAllAtts);
				this.AtMostLabels.Add(this.AtMostLabelsAllAtts);
			}
			LabelSeparator = oStudyFile.Stream.ReadTextBlock();
			NoneOfTheAbove = oStudyFile.Stream.ReadTextBlock();
			NoRulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			RulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			// Body text is a plain text block here, placed into the text of the existing BodyText
			// rather than read with its own loader.
			BodyText.Text = oStudyFile.Stream.ReadTextBlock();
			SidePanel = oStudyFile.Stream.ReadTextBlock();
			// This line is read and ignored to reach the footer.
			oStudyFile.Stream.ReadLine();
			FooterText.Load(oStudyFile);
			Header1Text.Load(oStudyFile);
			Header2Text.Load(oStudyFile);
			ErrorText = oStudyFile.Stream.ReadLine();
			this.LeastMostLabelLocations = new List<EAlign.Enum>();
			this.LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, attributeCount);
		}
		/// <summary>
		/// Version 1 layout: the same as version 2 but with no error-text line, so ErrorText keeps
		/// its current value.
		/// </summary>
		private void ReadStudyFileVersion1(StudyFile oStudyFile, int attributeCount)
		{
			oStudyFile.Stream.ReadLineInt32();
			oStudyFile.Stream.ReadLineInt32();
			ShowAttributeLabel = (EYesNo.Enum)oStudyFile.Stream.ReadLineInt32();
			SidePanelPosition = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
			oStudyFile.Stream.ReadLineInt32();
			OptionDisplay.Load(oStudyFile);
			AtLeastLabelsAllAtts = oStudyFile.Stream.ReadTextBlock();
			AtMostLabelsAllAtts = oStudyFile.Stream.ReadTextBlock();
			this.AtLeastLabels.Clear();
			this.AtMostLabels.Clear();
			for (int i = 0; i < attributeCount; i++)
			{
				this.AtLeastLabels.Add(this.AtLeastLabelsAllAtts);
				this.AtMostLabels.Add(this.AtMostLabelsAllAtts);
			}
			LabelSeparator = oStudyFile.Stream.ReadTextBlock();
			NoneOfTheAbove = oStudyFile.Stream.ReadTextBlock();
			NoRulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			RulesExistLabel = oStudyFile.Stream.ReadTextBlock();
			BodyText.Text = oStudyFile.Stream.ReadTextBlock();
			SidePanel = oStudyFile.Stream.ReadTextBlock();
			// This line is read and ignored, as in version 2.
			oStudyFile.Stream.ReadLine();
			FooterText.Load(oStudyFile);
			Header1Text.Load(oStudyFile);
			Header2Text.Load(oStudyFile);
			// Positions default to LEFT for each attribute.
			this.LeastMostLabelLocations = new List<EAlign.Enum>();
			this.LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, attributeCount);
		}
		/// <summary>
		/// Checks the script in each user text and adds problems to oResults. Each message starts
		/// with a path built from the question type and section names, so the user can find the
		/// field.
		/// </summary>
		public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults, string strPrefix)
		{
			// The prefix is extended locally; the caller's string does not change.
			strPrefix = strPrefix + EQuestionType.EnumToString(EQuestionType.Enum.ACBC_MUST_HAVE) + " Questions - ";
			this.Header1Text.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Header 1 - ");
			this.Header2Text.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Header 2 - ");
			this.FooterText.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Footer - ");
			ScriptMethods.VerifyScriptInText(this.ErrorText, oSymbolTables, oResults, strPrefix + "Error Text - ");
			ScriptMethods.VerifyScriptInText(this.SidePanel, oSymbolTables, oResults, strPrefix + "Side Panel (for displaying optional graphic) - Side Panel Text - ");
			this.BodyText.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Question Body - Body Text - ");
			ScriptMethods.VerifyScriptInText(this.NoRulesExistLabel, oSymbolTables, oResults, strPrefix + "Question Body - No Rules Exist Label - ");
			ScriptMethods.VerifyScriptInText(this.RulesExistLabel, oSymbolTables, oResults, strPrefix + "Question Body - Rules Exist Label - ");
			// Only the labels of the active mode are checked. Per-attribute messages number
			// attributes from 1, so the list entry at index 0 is reported as Attribute 1.
			if (this.LeastMostLabelPerAttributeMode)
			{
				for (int i = 0; i < AtLeastLabels.Count; i++)
				{
					ScriptMethods.VerifyScriptInText(AtLeastLabels[i], oSymbolTables, oResults, strPrefix + "Attribute Level Settings - At Least Label - Attribute " + (i+1));
				}
				for (int i = 0; i < AtMostLabels.Count; i++)
				{
					ScriptMethods.VerifyScriptInText(AtMostLabels[i], oSymbolTables, oResults, strPrefix + "Attribute Level Settings - At Most Label - Attribute " + (i+1));
				}
			}
			else
			{
				ScriptMethods.VerifyScriptInText(AtLeastLabelsAllAtts, oSymbolTables, oResults, strPrefix + "Attribute Level Settings - At Least Label");
				ScriptMethods.VerifyScriptInText(AtMostLabelsAllAtts, oSymbolTables, oResults, strPrefix + "Attribute Level Settings - At Most Label");
			}
            ScriptMethods.VerifyScriptInText(LabelSeparator, oSymbolTables, oResults, strPrefix + "Attribute Level Settings - Label Separator - ");
            ScriptMethods.VerifyScriptInText(NoneOfTheAbove, oSymbolTables, oResults, strPrefix + "Attribute Level Settings - None of the Above Label - ");
		}
		
		/// <summary>
		/// Deep copy for editing: FormattedText parts are cloned and lists copied with ToList, so
		/// changes to the copy do not reach this instance.
		/// </summary>
		public CAcbcMustHaveTemplate Clone()
		{
			return new CAcbcMustHaveTemplate
			{
				ErrorText = this.ErrorText,
				FooterText = this.FooterText.Clone(),
				Header1Text = this.Header1Text.Clone(),
				Header2Text = this.Header2Text.Clone(),
				OptionDisplay = this.OptionDisplay.Clone(),
				AtLeastLabelsAllAtts = this.AtLeastLabelsAllAtts,
				AtMostLabelsAllAtts = this.AtMostLabelsAllAtts,
				AtLeastLabels = this.AtLeastLabels.ToList<string>(),
				AtMostLabels = this.AtMostLabels.ToList<string>(),
				LabelSeparator = this.LabelSeparator,
				NoneOfTheAbove = this.NoneOfTheAbove,
				NoRulesExistLabel = this.NoRulesExistLabel,
				RulesExistLabel = this.RulesExistLabel,
				BodyText = this.BodyText.Clone(),
				SidePanel = this.SidePanel,
				QuestionWidth = this.QuestionWidth,
				ShowAttributeLabel = this.ShowAttributeLabel,
				SidePanelPosition = this.SidePanelPosition,
				TaskAlign = this.TaskAlign,
				TaskWidth = this.TaskWidth,
				LeastMostLabelPerAttributeMode = this.LeastMostLabelPerAttributeMode,
				LeastMostLabelLocations = this.LeastMostLabelLocations.ToList<EAlign.Enum>(),
				LeastMostLabelLocationAllAtts = this.LeastMostLabelLocationAllAtts
			};
		}

		/// <summary>
		/// Defaults for a new question. The per-attribute lists start empty and grow with Load or
		/// the list events.
		/// </summary>
		public CAcbcMustHaveTemplate()
		{
			ShowAttributeLabel = EYesNo.Enum.DEFAULT;
			SidePanelPosition = EAlign.Enum.LEFT;
			TaskAlign = EAlign.Enum.DEFAULT;
			QuestionWidth = "";
			TaskWidth = "";
			OptionDisplay = new FormattedText();
			ErrorText = "";
			FooterText = new FormattedText();
			// Header 1 starts as a script tag, which is checked in StudyVerify and evaluated into
			// the survey text.
			Header1Text = new FormattedText { Text = "[%ACBCMustHaveText()%]" };
			Header2Text = new FormattedText();
			AtLeastLabelsAllAtts = "";
			AtMostLabelsAllAtts = "";
			// Empty lists here are why the current-version reader fills them with defaults when
			// the file also gives none.
			AtLeastLabels = new List<string>();
			AtMostLabels = new List<string>();
			LabelSeparator = " - ";
			NoneOfTheAbove = "None of these is an absolute requirement.";
			NoRulesExistLabel = "We don't want to jump to conclusions, but we've noticed that you've selected XXXXXXs with certain characteristics shown below. If any of these is an <b>absolute requirement</b>, it would be helpful to know.  If so, please check the <b>one most important</b> feature, so we can just focus on XXXXXXs that meet your needs.";
			RulesExistLabel = "In addition to:<br><br>[%ACBCMustHaveRules()%]<br><br>Are there any other absolute requirements?";
			BodyText = new FormattedText();
			SidePanel = "This is side panel text.<p>(You can add a graphic here, such as one from <a href='http://www.graphics-library.example/download/web/graphics/'>http://www.graphics-library.example/download/web/graphics</a>)";
			LeastMostLabelPerAttributeMode = false;
			LeastMostLabelLocations = new List<EAlign.Enum>();
			LeastMostLabelLocationAllAtts = EAlign.Enum.LEFT;
		}
		/// <summary>
		/// Rebuilds the template from the keys GetObjectData writes. AttMap is left null until
		/// Populate runs.
		/// </summary>
		public CAcbcMustHaveTemplate(SerializationInfo info, StreamingContext context)
		{
			ShowAttributeLabel = (EYesNo.Enum)info.GetValue("ShowAttributeLabel", typeof(EYesNo.Enum));
			SidePanelPosition = (EAlign.Enum)info.GetValue("SidePanelPosition", typeof(EAlign.Enum));
			TaskAlign = (EAlign.Enum)info.GetValue("TaskAlign", typeof(EAlign.Enum));
			QuestionWidth = info.GetString("QuestionWidth");
			TaskWidth = info.GetString("TaskWidth");
			OptionDisplay = (FormattedText)info.GetValue("OptionDisplay", typeof(FormattedText));
			ErrorText = info.GetString("ErrorText");
			FooterText = (FormattedText)info.GetValue("FooterText", typeof(FormattedText));
			Header1Text = (FormattedText)info.GetValue("Header1Text", typeof(FormattedText));
			Header2Text = (FormattedText)info.GetValue("Header2Text", typeof(FormattedText));
			AtLeastLabelsAllAtts = info.GetString("AtLeastLabelsAllAtts");
			AtMostLabelsAllAtts = info.GetString("AtMostLabelsAllAtts");
			AtLeastLabels = (List<string>)info.GetValue("AtLeastLabels", typeof(List<string>));
			AtMostLabels = (List<string>)info.GetValue("AtMostLabels", typeof(List<string>));
			LabelSeparator = info.GetString("LabelSeparator");
			NoneOfTheAbove = info.GetString("NoneOfTheAbove");
			NoRulesExistLabel = info.GetString("NoRulesExistLabel");
			RulesExistLabel = info.GetString("RulesExistLabel");
			BodyText = (FormattedText)info.GetValue("BodyText", typeof(FormattedText));
			SidePanel = info.GetString("SidePanel");
			LeastMostLabelPerAttributeMode = info.GetBoolean("LeastMostLabelPerAttributeMode");
			LeastMostLabelLocations = (List<EAlign.Enum>)info.GetValue("LeastMostLabelLocations", typeof(List<EAlign.Enum>));
			LeastMostLabelLocationAllAtts = (EAlign.Enum)info.GetValue("LeastMostLabelLocationAllAtts", typeof(EAlign.Enum));
		}
	}
}
