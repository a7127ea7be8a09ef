/*
 * Holds the display settings of an ACBC BYO question and turns them into three outputs: a keyed
 * QstItemDictionary for the survey build, script-verification errors, and a line-based record in
 * the project file. GetQstObject also reads the exercise's attributes, price adjustments and
 * conditional displays to decide which keys to emit, so the same settings can give different
 * output for different exercises. Save and the version-4 branch of Load read and write the fields
 * in one fixed order. Older file versions are read field by field, with obsolete values skipped so
 * that the rest keep their constructor defaults. The constructor, Clone, PrepareForPreview, Save
 * and Load each list the properties, so a new property has to be added to all of them.
 */
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Linq;
using System;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// A leaf study node whose reference-typed properties are all made non-null by the constructor;
	/// StudyVerify, GetQstObject, Clone and Load dereference them without null checks.
	/// </summary>
	public class AcbcByoQuestionSettings : ICloneable<AcbcByoQuestionSettings>, ICloneable, IAcbcQuestionSettings, ISupportSurveyPreviewMode, IPersistProjectData, IStudyNode
	{
		/// <summary>
		/// Written as the first line of every record Save produces; Load accepts this value and
		/// versions 1 to 3, and rejects any other number.
		/// </summary>
		private const int CurrentFileVersion = 4;

		/// <summary>
		/// Gives every property a non-null value. Load depends on this because it calls Load on the
		/// existing FormattedText and panel instances instead of creating them, and fields that
		/// older file versions do not store keep the values set here.
		/// </summary>
		public AcbcByoQuestionSettings()
			: base()
		{
			AttColLabel = "Feature";
			AttColLabelAlign = ElementAlignment.DEFAULT;
			AttColWidth = "";
			AttLabels = new FormattedText("");
			BottomPanel = new FormattedText("");
			CellBorder = "";
			CellPadding = "";
			ConceptBorder = "";
			ErrorText = "";
			FooterText = new FormattedText("");
			// The initializer sets Text after the object is built with an empty string;
			// PrepareForPreview assigns the same sentence, so the two must be kept equal.
			Header1Text = new FormattedText("")
				{
					// this is the default
					Text = "Please select the XXXXXX you'd be most likely to purchase. For each feature, select your preferred level."
				};
			Header2Text = new FormattedText("");
			HeaderRowBackColor = "";
			Layout = InputType.RADIO;
			LeftPanel = new AcbcByoPanel();
			LevColLabel = "Select Feature";
			LevColLabelAlign = ElementAlignment.DEFAULT;
			LevDefaultText = "Select Feature";
			LevLabels = new FormattedText("");
			// The positive and negative price labels carry embedded script that GetQstObject
			// converts; the neutral label starts empty, so neutral_level_price is left out until
			// it is set.
			NegativePrice = "(- [%ACBCPriceLevelText()%])";
			NeutralPrice = "";
			PositivePrice = "(+ [%ACBCPriceLevelText()%])";
			PriceAdjustmentWarningColor = "";
			PriceColLabel = "Cost for Feature";
			PriceColLabelAlign = ElementAlignment.DEFAULT;
			ProhibErrorColor = "";
			RightPanel = new AcbcByoPanel();
			ShowAttributeColumn = DefaultableYesNo.DEFAULT;
			TaskAlign = ElementAlignment.DEFAULT;
			TaskWidth = "";
			QuestionWidth = "";
			TopPanel = new FormattedText("");
			TotalLabel = "Total";
			PriceBoxWidth = "";
			TotalRowBackColor = "";
		}

		public string AttColWidth { get; set; }
		public string AttColLabel { get; set; }
		public ElementAlignment AttColLabelAlign { get; set; }
		public FormattedText AttLabels { get; set; }
		public FormattedText BottomPanel { get; set; }
		public string CellBorder { get; set; }
		public string CellPadding { get; set; }
		public string ConceptBorder { get; set; }
		public string ErrorText { get; set; }
		public FormattedText FooterText { get; set; }
		public FormattedText Header1Text { get; set; }
		public FormattedText Header2Text { get; set; }
		public string HeaderRowBackColor { get; set; }
		/// <summary>
		/// RADIO writes type "radio" and the levels list in GetQstObject; any other value writes
		/// "combo" and omits the levels.
		/// </summary>
		public InputType Layout { get; set; }
		public AcbcByoPanel LeftPanel { get; set; }
		public string LevColLabel { get; set; }
		public ElementAlignment LevColLabelAlign { get; set; }
		public string LevDefaultText { get; set; }
		public FormattedText LevLabels { get; set; }
		public string NegativePrice { get; set; }
		public string NeutralPrice { get; set; }
		public string PositivePrice { get; set; }
		public string PriceAdjustmentWarningColor { get; set; }
		public string PriceColLabel { get; set; }
		public ElementAlignment PriceColLabelAlign { get; set; }
		public string ProhibErrorColor { get; set; }
		public string QuestionWidth { get; set; }
		public AcbcByoPanel RightPanel { get; set; }
		/// <summary>
		/// DEFAULT defers to the exercise's ShowAttLabels, YES forces the attribute column, and any
		/// other value hides it in GetQstObject.
		/// </summary>
		public DefaultableYesNo ShowAttributeColumn { get; set; }
		public ElementAlignment TaskAlign { get; set; }
		public string TaskWidth { get; set; }
		public FormattedText TopPanel { get; set; }
		public string TotalLabel { get; set; }
		/// <summary>
		/// Stored as a text block and converted with ScriptToEmbeddedPerl rather than the
		/// embedded-script converter used for the labels; it is the only width that StudyVerify
		/// checks.
		/// </summary>
		public string PriceBoxWidth { get; set; }
		public string TotalRowBackColor { get; set; }

		/// <summary>
		/// Appends one batch of script-check results per text property to errorQueryResults, in the
		/// order listed, each tagged with a prefix naming the question type and the settings
		/// section.
		/// </summary>
		public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
		{
			// Reassigning the parameter changes only the local string, so the caller's prefix is
			// untouched. With an incoming prefix of "Q1 - ", a header error is labelled "Q1 - ",
			// then the question type description, then " Question - Header 1 - ".
			errorPrefix += EnumerationExtensions.ToDescription(QuestionType.AcbcByo) + " Question - ";
			// Colors, borders, padding, the widths other than the price box, and the attribute and
			// level label texts are not passed to VerifyScript here.
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + "Header 1 - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + "Header 2 - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + "Footer - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(TopPanel.Text, errorPrefix + "Top Panel - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(BottomPanel.Text, errorPrefix + "Bottom Panel - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(LeftPanel.Text, errorPrefix + "Left Panel - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(RightPanel.Text, errorPrefix + "Right Panel - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, errorPrefix + "Error Text - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(AttColLabel, errorPrefix + "Attribute Labels Display - Attribute Header Label - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(LevColLabel, errorPrefix + "Level Display - Level Header Label - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(LevDefaultText, errorPrefix + "Level Display - Option Default Text - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(PriceColLabel, errorPrefix + "Price Display - Price Header Label - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(PositivePrice, errorPrefix + "Price Display - Positive Price Label - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(NegativePrice, errorPrefix + "Price Display - Negative Price Label - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(NeutralPrice, errorPrefix + "Price Display - \"No Price Change\" Label - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(TotalLabel, errorPrefix + "Price Display - Total Label - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(PriceBoxWidth, errorPrefix + "Price Display - Price Box Width (pixels) - ", true));
		}

		/// <summary>
		/// Builds the ACBCBYO dictionary in a fixed key order: layout and sizing, error and color
		/// settings, column headers, price labels, then headers, panels and level labels. Most
		/// optional string settings are written only when non-empty, so an empty value leaves the
		/// key out instead of writing an empty string.
		/// </summary>
		public IQstItem GetQstObject(ICalvaVelManager scriptManager, AcbcExercise oExercise)
		{
			QstItemDictionary qstBuild = new QstItemDictionary("ACBCBYO", true);

			// Only RADIO maps to "radio"; every other InputType value falls through to "combo".
			if (Layout == InputType.RADIO)
			{
				qstBuild.Add("type", new QstString("radio"));
			}
			else
			{
				qstBuild.Add("type", new QstString("combo"));
			}
			// Widths, padding and borders are passed as raw strings with no script conversion, and
			// only when non-empty.
			if (QuestionWidth != "")
			{
				qstBuild.Add("quest_width", new QstString(QuestionWidth));
			}
			if (AttColWidth != "")
			{
				qstBuild.Add("label_width", new QstString(AttColWidth));
			}
			if (TaskWidth != "")
			{
				qstBuild.Add("task_width", new QstString(TaskWidth));
			}
			if (TaskAlign != ElementAlignment.DEFAULT)
			{
				// Alignments are written as the enum's description in lower case, and DEFAULT
				// writes no key at all.
				qstBuild.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
			}
			if (CellPadding != "")
			{
				qstBuild.Add("cellpadding", new QstString(CellPadding));
			}
			if (CellBorder != "")
			{
				qstBuild.Add("cell_border", new QstString(CellBorder));
			}
			if (ConceptBorder != "")
			{
				qstBuild.Add("concept_border", new QstString(ConceptBorder));
			}
			// Unlike the other labels, default_text is added even when empty. Label text goes
			// through EmbeddedScriptToEmbeddedPerl with the symbol table and configuration from
			// scriptManager.
			qstBuild.Add("default_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(LevDefaultText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));

			if (ErrorText != "")
			{
				qstBuild.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
			}
			// IncludeQstObjectPriceColumn is a local function declared further down; C# allows it
			// to be called before its declaration. When it returns false, remove_price_column is
			// written with the value 1.
			if (!IncludeQstObjectPriceColumn(oExercise))
			{
				qstBuild.Add("remove_price_column", new QstInteger(1, -1));
			}
			// The prohibition, header-row and total-row colors are always added, even when their
			// strings are empty, and GetNewColor builds each value.
			qstBuild.Add("prohibitions_error_color", QstItemExtensions.GetNewColor(ProhibErrorColor));
			// The price warning color applies only when a summed-price attribute exists and at
			// least one price adjustment is defined; with zero adjustments the key is omitted.
			if (oExercise.AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice) && oExercise.AttributeListManager.PriceAdjustments.Count > 0)
			{
				qstBuild.Add("cond_price_warning_color", QstItemExtensions.GetNewColor(PriceAdjustmentWarningColor));
			}
			qstBuild.Add("column_headers_bgcolor", QstItemExtensions.GetNewColor(HeaderRowBackColor));
			qstBuild.Add("total_row_bgcolor", QstItemExtensions.GetNewColor(TotalRowBackColor));
			// && binds tighter than ||, so the column shows when the setting is YES, or when it is
			// DEFAULT and the exercise has ShowAttLabels set. For example, NO hides it even when
			// ShowAttLabels is true, and then neither the attribute header nor the labels are
			// written.
			if (ShowAttributeColumn == DefaultableYesNo.DEFAULT && oExercise.ShowAttLabels || ShowAttributeColumn == DefaultableYesNo.YES)
			{
				// The header alignment sits inside this check, so it is written only when the
				// header text itself is.
				if (AttColLabel != "")
				{
					qstBuild.Add("attributes_header", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(AttColLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
					if (AttColLabelAlign != ElementAlignment.DEFAULT)
					{
						qstBuild.Add("attributes_header_align", new QstString(AttColLabelAlign.ToDescription().ToLower()));
					}
				}
				// Attribute labels go out whenever the column is shown, even when the header label
				// is empty.
				qstBuild.Add("labels", AttLabels.GetQstObjectFlagFormat());
			}
			// The levels header does not depend on the attribute column or on any price setting.
			if (LevColLabel != "")
			{
				qstBuild.Add("levels_header", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(LevColLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				if (LevColLabelAlign != ElementAlignment.DEFAULT)
				{
					qstBuild.Add("levels_header_align", new QstString(LevColLabelAlign.ToDescription().ToLower()));
				}
			}
			// Every price label and the total depend on a summed-price attribute; without one,
			// none of these keys are written, whatever their text.
			if (oExercise.AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
			{
				if (TotalLabel != "")
				{
					qstBuild.Add("total_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(TotalLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				}
				if (PriceBoxWidth != "")
				{
					// The width is converted with ScriptToEmbeddedPerl, unlike the surrounding
					// labels.
					qstBuild.Add("price_box_width", new QstString(ScriptMethods.ScriptToEmbeddedPerl(PriceBoxWidth, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				}
				if (PriceColLabel != "")
				{
					qstBuild.Add("price_header", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(PriceColLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
					if (PriceColLabelAlign != ElementAlignment.DEFAULT)
					{
						qstBuild.Add("price_header_align", new QstString(PriceColLabelAlign.ToDescription().ToLower()));
					}
				}
				if (PositivePrice != "")
				{
					qstBuild.Add("positive_level_price", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(PositivePrice, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				}
				if (NegativePrice != "")
				{
					qstBuild.Add("negative_level_price", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(NegativePrice, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				}
				if (NeutralPrice != "")
				{
					qstBuild.Add("neutral_level_price", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(NeutralPrice, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
				}
			}

            // Returns true when the panel has its own text, or when any conditional display in the
            // manager is flagged for BYO at this position. A panel with empty text is therefore
            // still emitted if a conditional display targets it. Each entry is cast to
            // ConditionalDisplayAcbc, and a cast to that type fails with InvalidCastException for
            // any other entry type.
            bool IncludePanelInQstObject(ConditionalTextPosition enumPanelPosition, string strPanelText, ConditionalRelationshipManager oCondRelMgr)
			{
				if (strPanelText != "")
				{
					return true;
				}
				for (int c = 0; c < oCondRelMgr.Count; c++)
				{
					ConditionalDisplayAcbc oCondDisplay = ((ConditionalDisplayAcbc)oCondRelMgr[c]);
					// Both conditions must hold: a display shown in BYO but placed at a different
					// position does not count for this panel.
					if (oCondDisplay.DisplayInByo && oCondDisplay.DisplayInByoPosition == enumPanelPosition)
					{
						return true;
					}
				}
				return false;
			}

            // Returns true only when a summed-price attribute exists and some price is non-zero.
            // The single call site passes oExercise, so f is the same exercise used everywhere
            // else in the method.
            bool IncludeQstObjectPriceColumn(AcbcExercise f)
            {
                if (f.AttributeListManager.Attributes.Any(x => x.AttributeType == AcbcAttributeType.SummedPrice))
                {
                    for (int g = 0; g < f.AttributeListManager.PriceAdjustments.Count; g++)
                    {
                        // Prices are trimmed text. A parsed number counts only when it is
                        // non-zero, while any other non-empty text counts as a price. For example,
                        // adjustments of "0" and "  " give no column, but "12.5", or any text that
                        // does not parse as a number, gives one.
                        string txt = f.AttributeListManager.PriceAdjustments[g].Price.Trim();
                        double x;
                        if (NumericHelpers.IsDouble(txt, out x, false))
                        {
                            if (x != 0)
                            {
                                return true;
                            }
                        }
                        else if (txt != "")
                        {
                            return true;
                        }
                    }
                    // When no adjustment qualifies, the Normal attributes are checked for non-zero
                    // level prices and other attribute types are skipped. The cast expects each
                    // Normal attribute to be an AcbcAttribute instance.
                    for (int g = 0; g < f.AttributeListManager.Attributes.Count; g++)
                    {
                        IAcbcAttribute att = f.AttributeListManager.Attributes[g];
                        if (att.AttributeType == AcbcAttributeType.Normal)
                        {
                            if (((AcbcAttribute)att).HasNonZeroLevelPrices())
                            {
                                return true;
                            }
                        }
                    }
                }
                // Also reached when no summed-price attribute exists, and the caller then writes
                // remove_price_column.
                return false;
            }

            // Both headers and the footer are always added, even with empty text, while each of
            // the four panels is first checked with IncludePanelInQstObject.
            qstBuild.Add("header1", Header1Text.GetQstObjectTextFormat(scriptManager));
			qstBuild.Add("header2", Header2Text.GetQstObjectTextFormat(scriptManager));
			qstBuild.Add("footer", FooterText.GetQstObjectTextFormat(scriptManager));
			if (IncludePanelInQstObject(ConditionalTextPosition.Top, TopPanel.Text, oExercise.AttributeListManager.CondRelManager))
			{
				qstBuild.Add("task_header", TopPanel.GetQstObjectFlagTextFormat(scriptManager));
			}
			if (IncludePanelInQstObject(ConditionalTextPosition.Bottom, BottomPanel.Text, oExercise.AttributeListManager.CondRelManager))
			{
				qstBuild.Add("task_footer", BottomPanel.GetQstObjectFlagTextFormat(scriptManager));
			}
			if (IncludePanelInQstObject(ConditionalTextPosition.Right, RightPanel.Text, oExercise.AttributeListManager.CondRelManager))
			{
				// The left and right panels are AcbcByoPanel objects and build their own item,
				// while the top and bottom panels use the flag-text format of FormattedText.
				qstBuild.Add("task_right_panel", RightPanel.GetQstObject(scriptManager));
			}
			if (IncludePanelInQstObject(ConditionalTextPosition.Left, LeftPanel.Text, oExercise.AttributeListManager.CondRelManager))
			{
				qstBuild.Add("task_left_panel", LeftPanel.GetQstObject(scriptManager));
			}
			// Level labels are sent only in the radio layout; the combo layout leaves them out.
			if (Layout == InputType.RADIO)
			{
				qstBuild.Add("levels", LevLabels.GetQstObjectFlagFormat());
			}
			return qstBuild;
		}

		/// <summary>
		/// The explicit non-generic ICloneable member delegates to the typed Clone, so both
		/// interfaces return the same kind of copy.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// FormattedText and panel properties are copied through their own Clone, so editing the
		/// copy's texts does not change this object's texts. Strings and enums are copied by
		/// assignment. The initializer overwrites the constructor defaults, so a property left out
		/// here would revert to its constructor value in the copy.
		/// </summary>
		public AcbcByoQuestionSettings Clone()
		{
			return new AcbcByoQuestionSettings()
				{
					AttColLabel = AttColLabel,
					AttColLabelAlign = AttColLabelAlign,
					AttColWidth = AttColWidth,
					AttLabels = AttLabels.Clone(),
					LevLabels = LevLabels.Clone(),
					CellBorder = CellBorder,
					CellPadding = CellPadding,
					ConceptBorder = ConceptBorder,
					ErrorText = ErrorText,
					FooterText = FooterText.Clone(),
					Header1Text = Header1Text.Clone(),
					Header2Text = Header2Text.Clone(),
					LeftPanel = LeftPanel.Clone(),
					RightPanel = RightPanel.Clone(),
					TopPanel = TopPanel.Clone(),
					BottomPanel = BottomPanel.Clone(),
					HeaderRowBackColor = HeaderRowBackColor,
					Layout = Layout,
					LevColLabel = LevColLabel,
					LevColLabelAlign = LevColLabelAlign,
					LevDefaultText = LevDefaultText,
					NegativePrice = NegativePrice,
					NeutralPrice = NeutralPrice,
					PositivePrice = PositivePrice,
					PriceAdjustmentWarningColor = PriceAdjustmentWarningColor,
					PriceColLabel = PriceColLabel,
					PriceColLabelAlign = PriceColLabelAlign,
					ProhibErrorColor = ProhibErrorColor,
					TaskAlign = TaskAlign,
					QuestionWidth = QuestionWidth,
					ShowAttributeColumn = ShowAttributeColumn,
					TaskWidth = TaskWidth,
					TotalLabel = TotalLabel,
					PriceBoxWidth = PriceBoxWidth,
					TotalRowBackColor = TotalRowBackColor,
				};
		}

		/// <summary>
		/// Resets every property to the values the constructor assigns, discarding the current
		/// settings, and does not use dependencies. Text and panel properties get new instances, so
		/// references to the old instances are no longer attached to this object.
		/// </summary>
		public void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			AttColLabelAlign = ElementAlignment.DEFAULT;
			Layout = InputType.RADIO;
			LevColLabelAlign = ElementAlignment.DEFAULT;
			PriceColLabelAlign = ElementAlignment.DEFAULT;
			TaskAlign = ElementAlignment.DEFAULT;
			ShowAttributeColumn = DefaultableYesNo.DEFAULT;
			AttColWidth = "";
			CellBorder = "";
			CellPadding = "";
			ConceptBorder = "";
			QuestionWidth = "";
			TaskWidth = "";
			AttLabels = new FormattedText("");
			LevLabels = new FormattedText("");
			ErrorText = "";
			FooterText = new FormattedText("");
			Header1Text = new FormattedText("")
				{
					Text = "Please select the XXXXXX you'd be most likely to purchase. For each feature, select your preferred level."
				};
			Header2Text = new FormattedText("");
			TopPanel = new FormattedText("");
			BottomPanel = new FormattedText("");
			LeftPanel = new AcbcByoPanel();
			RightPanel = new AcbcByoPanel();
			AttColLabel = "Feature";
			HeaderRowBackColor = "";
			LevColLabel = "Select Feature";
			LevDefaultText = "Select Feature";
			PriceColLabel = "Cost for Feature";
			NegativePrice = "(- [%ACBCPriceLevelText()%])";
			NeutralPrice = "";
			PositivePrice = "(+ [%ACBCPriceLevelText()%])";
			PriceAdjustmentWarningColor = "";
			ProhibErrorColor = "";
			TotalLabel = "Total";
			TotalRowBackColor = "";
			PriceBoxWidth = "";
		}

		/// <summary>
		/// Reads a record written by Save, starting with its version line. An older version is read
		/// only when reader.ShouldConvert agrees; otherwise ProjectConversionCanceledException is
		/// thrown before any property is assigned. A version above CurrentFileVersion passes that
		/// check and ends in the default branch.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int nCurrentFileVersion = reader.ReadLineInt32();
			if (nCurrentFileVersion < CurrentFileVersion && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}
			switch (nCurrentFileVersion)
			{
				// Must match Save line for line: ReadLineInt32 for enums, ReadLine for single-line
				// values and ReadTextBlock for multi-line text, with the nested objects loading
				// their own sections at the same points.
				case CurrentFileVersion:
					{
						Layout = (InputType)reader.ReadLineInt32();
						TaskAlign = (ElementAlignment)reader.ReadLineInt32();
						ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
						AttColWidth = reader.ReadLine();
						QuestionWidth = reader.ReadLine();
						TaskWidth = reader.ReadLine();
						ConceptBorder = reader.ReadLine();
						CellBorder = reader.ReadLine();
						CellPadding = reader.ReadLine();
						AttLabels.Load(reader, projectConversion, dependencies);
						LevLabels.Load(reader, projectConversion, dependencies);
						AttColLabel = reader.ReadTextBlock();
						AttColLabelAlign = (ElementAlignment)reader.ReadLineInt32();
						HeaderRowBackColor = reader.ReadLine();
						LevColLabel = reader.ReadTextBlock();
						LevColLabelAlign = (ElementAlignment)reader.ReadLineInt32();
						LevDefaultText = reader.ReadTextBlock();
						PriceColLabel = reader.ReadTextBlock();
						PriceColLabelAlign = (ElementAlignment)reader.ReadLineInt32();
						NegativePrice = reader.ReadTextBlock();
						NeutralPrice = reader.ReadTextBlock();
						PositivePrice = reader.ReadTextBlock();
						ProhibErrorColor = reader.ReadLine();
						TotalLabel = reader.ReadTextBlock();
						TotalRowBackColor = reader.ReadLine();
						PriceBoxWidth = reader.ReadTextBlock();
						PriceAdjustmentWarningColor = reader.ReadLine();
						FooterText.Load(reader, projectConversion, dependencies);
						Header1Text.Load(reader, projectConversion, dependencies);
						Header2Text.Load(reader, projectConversion, dependencies);
						TopPanel.Load(reader, projectConversion, dependencies);
						BottomPanel.Load(reader, projectConversion, dependencies);
						LeftPanel.Load(reader, projectConversion, dependencies);
						RightPanel.Load(reader, projectConversion, dependencies);
						ErrorText = reader.ReadLine();
					}
					break;
				// Values that are read and discarded still consume their lines so that later
				// fields stay aligned. The properties they would have filled keep their current
				// values, which on a newly built object are the constructor defaults.
				case 3:
					{
						Layout = (InputType)reader.ReadLineInt32();
						reader.ReadLineInt32();
						ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLine();
						reader.ReadLine();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						AttLabels.Load(reader, projectConversion, dependencies);
						LevLabels.Load(reader, projectConversion, dependencies);
						AttColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						reader.ReadLine();
						LevColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						LevDefaultText = reader.ReadTextBlock();
						PriceColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						NegativePrice = reader.ReadTextBlock();
						NeutralPrice = reader.ReadTextBlock();
						PositivePrice = reader.ReadTextBlock();
						reader.ReadLine();
						reader.ReadLine();
						TotalLabel = reader.ReadTextBlock();
						reader.ReadLine();
						PriceBoxWidth = reader.ReadTextBlock();
						// When Verify returns true for the loaded width with script disallowed,
						// the width is cleared to empty; otherwise the loaded text is kept.
						if ((new NumericValidator() { AllowScript = false, Text = PriceBoxWidth }).Verify())
						{
							PriceBoxWidth = "";
						}
						reader.ReadLine();
						FooterText.Load(reader, projectConversion, dependencies);
						Header1Text.Load(reader, projectConversion, dependencies);
						Header2Text.Load(reader, projectConversion, dependencies);
						TopPanel.Load(reader, projectConversion, dependencies);
						BottomPanel.Load(reader, projectConversion, dependencies);
						LeftPanel.Load(reader, projectConversion, dependencies);
						RightPanel.Load(reader, projectConversion, dependencies);
						ErrorText = reader.ReadLine();
					}
					break;
				// Differs from version 3 in that all six values after ShowAttributeColumn are read
				// as integers. It also has no ErrorText line after the panels, so ErrorText keeps
				// its current value.
				case 2:
					{
						Layout = (InputType)reader.ReadLineInt32();
						reader.ReadLineInt32();
						ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						AttLabels.Load(reader, projectConversion, dependencies);
						LevLabels.Load(reader, projectConversion, dependencies);
						AttColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						reader.ReadLine();
						LevColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						LevDefaultText = reader.ReadTextBlock();
						PriceColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						NegativePrice = reader.ReadTextBlock();
						NeutralPrice = reader.ReadTextBlock();
						PositivePrice = reader.ReadTextBlock();
						reader.ReadLine();
						reader.ReadLine();
						TotalLabel = reader.ReadTextBlock();
						reader.ReadLine();
						PriceBoxWidth = reader.ReadTextBlock();
						if ((new NumericValidator() { AllowScript = false, Text = PriceBoxWidth }).Verify())
						{
							PriceBoxWidth = "";
						}
						reader.ReadLine();
						FooterText.Load(reader, projectConversion, dependencies);
						Header1Text.Load(reader, projectConversion, dependencies);
						Header2Text.Load(reader, projectConversion, dependencies);
						TopPanel.Load(reader, projectConversion, dependencies);
						BottomPanel.Load(reader, projectConversion, dependencies);
						LeftPanel.Load(reader, projectConversion, dependencies);
						RightPanel.Load(reader, projectConversion, dependencies);
					}
					break;
				// Starts with an extra boolean that is discarded and ends after the footer and two
				// headers, so the four panels and ErrorText are not read and keep their current
				// values.
				case 1:
					{
						reader.ReadLineBoolean();
						Layout = (InputType)reader.ReadLineInt32();
						reader.ReadLineInt32();
						ShowAttributeColumn = (DefaultableYesNo)reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						reader.ReadLineInt32();
						AttLabels.Load(reader, projectConversion, dependencies);
						LevLabels.Load(reader, projectConversion, dependencies);
						AttColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						reader.ReadLine();
						LevColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						LevDefaultText = reader.ReadTextBlock();
						PriceColLabel = reader.ReadTextBlock();
						reader.ReadLineInt32();
						NegativePrice = reader.ReadTextBlock();
						NeutralPrice = reader.ReadTextBlock();
						PositivePrice = reader.ReadTextBlock();
						reader.ReadLine();
						reader.ReadLine();
						TotalLabel = reader.ReadTextBlock();
						reader.ReadLine();
						PriceBoxWidth = reader.ReadTextBlock();
						if ((new NumericValidator() { AllowScript = false, Text = PriceBoxWidth }).Verify())
						{
							PriceBoxWidth = "";
						}
						FooterText.Load(reader, projectConversion, dependencies);
						Header1Text.Load(reader, projectConversion, dependencies);
						Header2Text.Load(reader, projectConversion, dependencies);
					}
					break;
				default:
					{
						// Reached for any version number other than 1 to 4; reader.Line is passed
						// to the exception.
						throw new InvalidFileVersionException(reader.Line);
					}
			}
		}

		/// <summary>
		/// Always writes the current version in the current format. This order defines the
		/// version-4 layout that Load reads back, so reordering or adding a line needs a new
		/// CurrentFileVersion and a Load case that can still read the old layout.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine((int)Layout);
			writer.WriteLine((int)TaskAlign);
			writer.WriteLine((int)ShowAttributeColumn);
			writer.WriteLine(AttColWidth);
			writer.WriteLine(QuestionWidth);
			writer.WriteLine(TaskWidth);
			writer.WriteLine(ConceptBorder);
			writer.WriteLine(CellBorder);
			writer.WriteLine(CellPadding);
			AttLabels.Save(writer, dependencies);
			LevLabels.Save(writer, dependencies);
			writer.WriteTextBlock(AttColLabel);
			writer.WriteLine((int)AttColLabelAlign);
			writer.WriteLine(HeaderRowBackColor);
			writer.WriteTextBlock(LevColLabel);
			writer.WriteLine((int)LevColLabelAlign);
			writer.WriteTextBlock(LevDefaultText);
			writer.WriteTextBlock(PriceColLabel);
			writer.WriteLine((int)PriceColLabelAlign);
			writer.WriteTextBlock(NegativePrice);
			writer.WriteTextBlock(NeutralPrice);
			writer.WriteTextBlock(PositivePrice);
			writer.WriteLine(ProhibErrorColor);
			writer.WriteTextBlock(TotalLabel);
			writer.WriteLine(TotalRowBackColor);
			writer.WriteTextBlock(PriceBoxWidth);
			writer.WriteLine(PriceAdjustmentWarningColor);
			FooterText.Save(writer, dependencies);
			Header1Text.Save(writer, dependencies);
			Header2Text.Save(writer, dependencies);
			TopPanel.Save(writer, dependencies);
			BottomPanel.Save(writer, dependencies);
			LeftPanel.Save(writer, dependencies);
			RightPanel.Save(writer, dependencies);
			writer.WriteLine(ErrorText);
		}
		/// <summary>
		/// The settings have no nested study nodes, so tree walks stop here.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			return Enumerable.Empty<IStudyNode>();
		}

		/// <summary>
		/// Overload resolution uses the static type of this, so the visitor's most specific
		/// matching Visit overload handles these settings.
		/// </summary>
		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
