/*
 * Holds the author-facing settings of one ACBC unacceptable question and turns them into the
 * survey definition and a saved project text stream. StudyVerify checks the script in each text
 * setting, and GetQstObject builds a QstItemDictionary under short keys, converting embedded
 * script to embedded Perl as it goes. Save always writes the version 3 layout, while Load reads
 * versions 1 to 3, so the two field orders must stay in step. Clone deep-copies the FormattedText
 * members, and PrepareForPreview resets everything to the constructor defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

public class AcbcUnacceptableQuestionSettings : ICloneable<AcbcUnacceptableQuestionSettings>, ICloneable, IAcbcQuestionSettings, ISupportSurveyPreviewMode, IPersistProjectData, IStudyNode {
	private const int CurrentFileVersion = 3;

	/// <summary>
	/// These defaults are repeated value for value in PrepareForPreview, so a changed default must
	/// be changed in both places. The FormattedText members must exist before Load runs, because
	/// Load calls their own Load rather than creating new instances.
	/// </summary>
	public AcbcUnacceptableQuestionSettings() {
		TaskAlign = ElementAlignment.DEFAULT;
		ShowAttributeLabel = DefaultableYesNo.DEFAULT;
		SidePanelPosition = ElementAlignment.RIGHT;
		QuestionWidth = "";
		TaskWidth = "";
		OptionDisplay = new FormattedText("");
		ErrorText = "";
		FooterText = new FormattedText("");
		Header1Text = new FormattedText("") { Text = "[%AcbcUnacceptableText()%]" };
		Header2Text = new FormattedText("");
		LabelSeparator = " - ";
		NoneOfTheAbove = "None of these is totally unacceptable.";
		NoRulesExistLabel = "We've noticed that you've avoided XXXXXXs with certain characteristics shown below.  Would any of these features be <b>totally unacceptable</b>?  If so, mark the <b>one feature that is most unacceptable</b>, so we can just focus on XXXXXXs that meet your needs.";
		RulesExistLabel = "In addition to: <br><br>[%ACBCUnacceptableRules()%]<br><br>Are there any other <b>totally unacceptable</b> features?";
		BodyText = new FormattedText("");
		SidePanel = "This is a side panel for text and/or graphics.";
	}

	public FormattedText BodyText { get; set; }

	public string LabelSeparator { get; set; }

	public string NoneOfTheAbove { get; set; }

	public string NoRulesExistLabel { get; set; }

	public FormattedText OptionDisplay { get; set; }

	public ElementAlignment TaskAlign { get; set; }

	public string QuestionWidth { get; set; }

	public string RulesExistLabel { get; set; }

	public DefaultableYesNo ShowAttributeLabel { get; set; }

	public string SidePanel { get; set; }

	public ElementAlignment SidePanelPosition { get; set; }

	public string TaskWidth { get; set; }

	/// <summary>
	/// Results are appended to the caller's list, which is never cleared here. Each entry is
	/// labelled with the incoming prefix, the question type description and a section name, e.g. a
	/// prefix "P - " gives "P - &lt;description&gt; Questions - Header 1 - ". OptionDisplay, the
	/// widths and the alignments are not script-checked.
	/// </summary>
	public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix) {
		errorPrefix = errorPrefix + QuestionType.AcbcUnacceptable.ToDescription() + " Questions - ";
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + "Header 1 - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + "Header 2 - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(BodyText.Text, errorPrefix + "Body Text - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + "Footer - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorText, errorPrefix + "Error Text - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(SidePanel, errorPrefix + "Side Panel (for displaying optional graphic) - Side Panel Text - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(NoRulesExistLabel, errorPrefix + "Question Body - No Rules Exist Label - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(RulesExistLabel, errorPrefix + "Question Body - Rules Exist Label - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(LabelSeparator, errorPrefix + "Attribute Level Settings - Label Separator - ", true));
		errorQueryResults.AddRange(lighthouseProject.VerifyScript(NoneOfTheAbove, errorPrefix + "Attribute Level Settings - None of the Above Label - ", true));
	}

	/// <summary>
	/// Optional keys are added only when their setting is non-empty or not DEFAULT. The text keys
	/// none_above, no_rules_text and rules_exist_text are always added after conversion from
	/// embedded script to embedded Perl.
	/// </summary>
	public IQstItem GetQstObject(ICalvaVelManager scriptManager, AcbcExercise oExercise) {
		QstItemDictionary question = new QstItemDictionary("ACBCUnacceptable", true);
		if (QuestionWidth != "") {
			question.Add("quest_width", new QstString(QuestionWidth));
		}
		if (TaskWidth != "") {
			question.Add("task_width", new QstString(TaskWidth));
		}
		// The enum description is lower-cased before it is stored, and the same is done for
		// side_panel_position below.
		if (TaskAlign != ElementAlignment.DEFAULT) {
			question.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
		}
		question.Add("none_above", new QstString(global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.EmbeddedScriptToEmbeddedPerl(NoneOfTheAbove, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
		question.Add("no_rules_text", new QstString(global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.EmbeddedScriptToEmbeddedPerl(NoRulesExistLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
		question.Add("rules_exist_text", new QstString(global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.EmbeddedScriptToEmbeddedPerl(RulesExistLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
		// DEFAULT defers to the exercise-wide ShowAttLabels flag, YES forces labels on, and any
		// other value leaves both keys out. For example, DEFAULT with ShowAttLabels true emits
		// show_att_labels 1 and label_separator, while DEFAULT with false emits neither.
		if ((ShowAttributeLabel == DefaultableYesNo.DEFAULT && oExercise.ShowAttLabels) || ShowAttributeLabel == DefaultableYesNo.YES) {
			question.Add("show_att_labels", new QstInteger(1, -1));
			question.Add("label_separator", new QstString(global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.EmbeddedScriptToEmbeddedPerl(LabelSeparator, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
		}
		// The position is written only together with non-empty side panel text, so
		// SidePanelPosition has no effect when SidePanel is empty.
		if (SidePanel != "") {
			question.Add("side_panel_text", new QstString(global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.EmbeddedScriptToEmbeddedPerl(SidePanel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
			question.Add("side_panel_position", new QstString(SidePanelPosition.ToDescription().ToLower()));
		}
		if (ErrorText != "") {
			question.Add("errtxt", new QstString(global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
		}
		// Headers, body and footer are always added, even when empty. Options use the flag format
		// instead of the text format.
		question.Add("header1", Header1Text.GetQstObjectTextFormat(scriptManager));
		question.Add("header2", Header2Text.GetQstObjectTextFormat(scriptManager));
		question.Add("body", BodyText.GetQstObjectTextFormat(scriptManager));
		question.Add("footer", FooterText.GetQstObjectTextFormat(scriptManager));
		question.Add("options", OptionDisplay.GetQstObjectFlagFormat());
		return question;
	}

	object ICloneable.Clone() {
		return Clone();
	}

	/// <summary>
	/// The object initializer first runs the constructor and then overwrites every property.
	/// FormattedText members are cloned so that edits to the copy do not reach the original.
	/// Strings are immutable and enums are values, so assigning them is enough.
	/// </summary>
	public AcbcUnacceptableQuestionSettings Clone() {
		return new AcbcUnacceptableQuestionSettings {
			ErrorText = ErrorText,
			FooterText = FooterText.Clone(),
			Header1Text = Header1Text.Clone(),
			Header2Text = Header2Text.Clone(),
			OptionDisplay = OptionDisplay.Clone(),
			LabelSeparator = LabelSeparator,
			NoneOfTheAbove = NoneOfTheAbove,
			NoRulesExistLabel = NoRulesExistLabel,
			RulesExistLabel = RulesExistLabel,
			BodyText = BodyText.Clone(),
			SidePanel = SidePanel,
			TaskAlign = TaskAlign,
			QuestionWidth = QuestionWidth,
			TaskWidth = TaskWidth,
			ShowAttributeLabel = ShowAttributeLabel,
			SidePanelPosition = SidePanelPosition
		};
	}

	public FormattedText Header1Text {
		get;
		set;
	}

	public FormattedText Header2Text {
		get;
		set;
	}

	public FormattedText FooterText {
		get;
		set;
	}

	public string ErrorText {
		get;
		set;
	}

	/// <summary>
	/// This discards any authored values on this instance and restores exactly the constructor
	/// defaults.
	/// </summary>
	public void PrepareForPreview(IDictionary<string, object> dependencies) {
		TaskAlign = ElementAlignment.DEFAULT;
		ShowAttributeLabel = DefaultableYesNo.DEFAULT;
		SidePanelPosition = ElementAlignment.RIGHT;
		QuestionWidth = "";
		TaskWidth = "";
		OptionDisplay = new FormattedText("");
		ErrorText = "";
		FooterText = new FormattedText("");
		Header1Text = new FormattedText("") { Text = "[%AcbcUnacceptableText()%]" };
		Header2Text = new FormattedText("");
		LabelSeparator = " - ";
		NoneOfTheAbove = "None of these is totally unacceptable.";
		NoRulesExistLabel = "We've noticed that you've avoided XXXXXXs with certain characteristics shown below.  Would any of these features be <b>totally unacceptable</b>?  If so, mark the <b>one feature that is most unacceptable</b>, so we can just focus on XXXXXXs that meet your needs.";
		RulesExistLabel = "In addition to: <br><br>[%ACBCUnacceptableRules()%]<br><br>Are there any other <b>totally unacceptable</b> features?";
		BodyText = new FormattedText("");
		SidePanel = "This is a side panel for text and/or graphics.";
	}

	/// <summary>
	/// The version line comes first. Versions below 3 need the reader's consent to convert, or a
	/// ProjectConversionCanceledException is thrown. A version other than 1, 2 or 3 (e.g. 4, or 0
	/// once conversion is accepted) hits the default arm, which throws while the switch is
	/// evaluated, before any field is read.
	/// </summary>
	public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies) {
		int fileVersion = reader.ReadLineInt32();
		if (fileVersion < 3 && !reader.ShouldConvert()) {
			throw new ProjectConversionCanceledException();
		}
		Action action = fileVersion switch {
			3 => delegate {
				// This order must match Save line for line, because the reader is purely
				// positional and a single step out of order shifts every later value.
				TaskAlign = (ElementAlignment)reader.ReadLineInt32();
				ShowAttributeLabel = (DefaultableYesNo)reader.ReadLineInt32();
				SidePanelPosition = (ElementAlignment)reader.ReadLineInt32();
				QuestionWidth = reader.ReadLine();
				TaskWidth = reader.ReadLine();
				OptionDisplay.Load(reader, projectConversion, dependencies);
				LabelSeparator = reader.ReadTextBlock();
				NoneOfTheAbove = reader.ReadTextBlock();
				NoRulesExistLabel = reader.ReadTextBlock();
				RulesExistLabel = reader.ReadTextBlock();
				SidePanel = reader.ReadTextBlock();
				FooterText.Load(reader, projectConversion, dependencies);
				Header1Text.Load(reader, projectConversion, dependencies);
				Header2Text.Load(reader, projectConversion, dependencies);
				BodyText.Load(reader, projectConversion, dependencies);
				ErrorText = reader.ReadLine();
			}, 
			2 => delegate {
				// Versions 1 and 2 start with two integers that are read and dropped, so
				// TaskAlign, QuestionWidth and TaskWidth keep their current values. The fifth
				// integer and the plain line after SidePanel are also skipped only to keep the
				// stream position.
				reader.ReadLineInt32();
				reader.ReadLineInt32();
				ShowAttributeLabel = (DefaultableYesNo)reader.ReadLineInt32();
				SidePanelPosition = (ElementAlignment)reader.ReadLineInt32();
				reader.ReadLineInt32();
				OptionDisplay.Load(reader, projectConversion, dependencies);
				LabelSeparator = reader.ReadTextBlock();
				NoneOfTheAbove = reader.ReadTextBlock();
				NoRulesExistLabel = reader.ReadTextBlock();
				RulesExistLabel = reader.ReadTextBlock();
				// In the older layouts the body is a bare text block, so only its Text is set and
				// its other formatting keeps its current value.
				BodyText.Text = reader.ReadTextBlock();
				SidePanel = reader.ReadTextBlock();
				reader.ReadLine();
				FooterText.Load(reader, projectConversion, dependencies);
				Header1Text.Load(reader, projectConversion, dependencies);
				Header2Text.Load(reader, projectConversion, dependencies);
				ErrorText = reader.ReadLine();
			}, 
			1 => delegate {
				reader.ReadLineInt32();
				reader.ReadLineInt32();
				ShowAttributeLabel = (DefaultableYesNo)reader.ReadLineInt32();
				SidePanelPosition = (ElementAlignment)reader.ReadLineInt32();
				reader.ReadLineInt32();
				OptionDisplay.Load(reader, projectConversion, dependencies);
				LabelSeparator = reader.ReadTextBlock();
				NoneOfTheAbove = reader.ReadTextBlock();
				NoRulesExistLabel = reader.ReadTextBlock();
				RulesExistLabel = reader.ReadTextBlock();
				BodyText.Text = reader.ReadTextBlock();
				SidePanel = reader.ReadTextBlock();
				reader.ReadLine();
				FooterText.Load(reader, projectConversion, dependencies);
				Header1Text.Load(reader, projectConversion, dependencies);
				Header2Text.Load(reader, projectConversion, dependencies);
			}, 
			_ => throw new InvalidFileVersionException(reader.Line), 
		};
		action();
	}

	/// <summary>
	/// Writes the version 3 layout in the exact order that the version 3 branch of Load reads it
	/// back.
	/// </summary>
	public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
		writer.WriteLine(3);
		writer.WriteLine((int)TaskAlign);
		writer.WriteLine((int)ShowAttributeLabel);
		writer.WriteLine((int)SidePanelPosition);
		writer.WriteLine(QuestionWidth);
		writer.WriteLine(TaskWidth);
		OptionDisplay.Save(writer, dependencies);
		writer.WriteTextBlock(LabelSeparator);
		writer.WriteTextBlock(NoneOfTheAbove);
		writer.WriteTextBlock(NoRulesExistLabel);
		writer.WriteTextBlock(RulesExistLabel);
		writer.WriteTextBlock(SidePanel);
		FooterText.Save(writer, dependencies);
		Header1Text.Save(writer, dependencies);
		Header2Text.Save(writer, dependencies);
		BodyText.Save(writer, dependencies);
		writer.WriteLine(ErrorText);
	}

	/// <summary>
	/// The question has no nested study nodes, so a recursive walk stops here.
	/// </summary>
	public IEnumerable<IStudyNode> GetStudyNodeChildren() {
		return Enumerable.Empty<IStudyNode>();
	}

	/// <summary>
	/// Double dispatch lets the visitor select its overload for this concrete type.
	/// </summary>
	public void AcceptVisitor(IStudyNodeVisitor visitor) {
		visitor.Visit(this);
	}
}
