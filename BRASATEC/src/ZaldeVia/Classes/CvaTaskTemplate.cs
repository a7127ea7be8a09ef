/*
 * Holds the layout settings for the tasks of one CVA exercise and turns them into a nested Qst
 * dictionary. The constructor gives every field a non-null default, including the text objects and
 * the two five-label anchor lists. GetQstObject reads the exercise's attributes, design parameters
 * and task type to decide which entries to emit. It leaves out blank optional settings instead of
 * sending them empty. Save writes a version-3 line stream, and Load reads versions 1 to 3. For the
 * older versions, Load reads past values that the current layout no longer keeps.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Load fills the existing FormattedText and AnchorList objects in place rather than creating
	/// new ones. They must therefore already exist, which the parameterless constructor ensures.
	/// </summary>
	public class CvaTaskTemplate : ICloneable<CvaTaskTemplate>, IPersistProjectData
	{

		// Constants
		#region CurrentFileVersion
		private const int CurrentFileVersion = 3;
		#endregion
		
		// Constructors
		#region CvaTaskTemplate()
		public CvaTaskTemplate()
		{
			//Defaults
			Header1 = new FormattedText("") { Text = "Which of the following would you prefer?\n<!-- Single Concept Text: How likely would you be to buy the following? -->" };
			Header2 = new FormattedText("");
			OrText = new FormattedText("") { Text = "or" };
			Footer = new FormattedText("");
			// An empty string means "not set" for the width, padding and border fields:
			// GetQstObject adds quest_width, task_width, cellpadding and border only when they are
			// non-empty. Color1 and Color2 are passed on even when blank.
			QuestWidth = "";
			TaskWidth = "";
			CellPadding = "";
			LevelBorder = "";
			TaskAlign = ElementAlignment.DEFAULT;
			Color1 = "";
			Color2 = "";
			LevelText = new FormattedText("");
			RandomizeAttributes = RandomizationType.None;
			FirstRandomAttribute = 0;
			LastRandomAttribute = 0;
			//Pairwise
			PairwiseAnchorText = new FormattedText("");
			// Each anchor list alternates label entries with "<hr>" entries, nine items in all:
			// five labels separated by four separators.
			PairwiseAnchors = new AnchorList
			{
				{ "Strongly Prefer Left", ElementAlignment.DEFAULT },
				{"<hr>", ElementAlignment.DEFAULT},
				{"Somewhat Prefer Left", ElementAlignment.DEFAULT},
				{"<hr>", ElementAlignment.DEFAULT},
				{"Indifferent", ElementAlignment.DEFAULT},
				{"<hr>", ElementAlignment.DEFAULT},
				{"Somewhat Prefer Right", ElementAlignment.DEFAULT},
				{"<hr>", ElementAlignment.DEFAULT},
				{"Strongly Prefer Right"  , ElementAlignment.DEFAULT},
			};
			//SingleConcept
			SingleInputType = InputType.NUMERIC;
			// The numeric bounds default to 0..100 and are emitted only when SingleInputType is
			// not RADIO.
			SingleMin = 0;
			SingleMax = 100;
			SingleInputLabel = "";
			SingleInputAlignment = ElementAlignment.DEFAULT;
			SingleInputLabelPosition = CvaInputLabelPosition.Right;
			SingleAnchorText = new FormattedText("");
			// Same five-label layout as the pairwise anchors. GetQstObject emits these only for a
			// single-concept exercise whose input is RADIO.
			SingleAnchors = new AnchorList
			{
				{ "Definitely Would Not Buy", ElementAlignment.DEFAULT },
				{"<hr>", ElementAlignment.DEFAULT},
				{"Probably Would Not Buy", ElementAlignment.DEFAULT},
				{"<hr>", ElementAlignment.DEFAULT},
				{"Might or Might Not Buy", ElementAlignment.DEFAULT},
				{"<hr>", ElementAlignment.DEFAULT},
				{"Probably Would Buy", ElementAlignment.DEFAULT},
				{"<hr>", ElementAlignment.DEFAULT},
				{"Definitely Would Buy"  , ElementAlignment.DEFAULT},
			};
			// With ErrorString empty, GetQstObject emits no errtxt entry.
			ErrorString = "";
		}
		#endregion
		
		#region Parameters
		public FormattedText Footer { get; set; }

		public FormattedText Header1 { get; set; }

		public FormattedText Header2 { get; set; }

		public FormattedText OrText { get; set; }

		public string QuestWidth { get; set; }

		public string TaskWidth { get; set; }

		public string CellPadding { get; set; }

		public string LevelBorder { get; set; }

		public ElementAlignment TaskAlign { get; set; }

		public string Color1 { get; set; }

		public string Color2 { get; set; }

		public FormattedText LevelText { get; set; }

		public RandomizationType RandomizeAttributes { get; set; }

		/// <summary>
		/// FirstRandomAttribute and LastRandomAttribute are used only when RandomizeAttributes is
		/// Range. They are passed through unchanged as rand_atts_min and rand_atts_max.
		/// </summary>
		public int FirstRandomAttribute { get; set; }

		public int LastRandomAttribute { get; set; }

		public FormattedText PairwiseAnchorText { get; set; }

		public AnchorList PairwiseAnchors { get; set; }

		public ElementAlignment SingleInputAlignment { get; set; }

		public InputType SingleInputType { get; set; }

		public int SingleMin { get; set; }

		public int SingleMax { get; set; }

		/// <summary>
		/// When non-empty, the label is converted from embedded script to embedded Perl and emitted
		/// together with SingleInputLabelPosition. When empty, neither entry is written.
		/// </summary>
		public string SingleInputLabel { get; set; }
		public CvaInputLabelPosition SingleInputLabelPosition { get; set; }

		public FormattedText SingleAnchorText { get; set; }

		public AnchorList SingleAnchors { get; set; }

		/// <summary>
		/// Run through the same embedded-script conversion as SingleInputLabel before it is emitted
		/// as errtxt.
		/// </summary>
		public string ErrorString { get; set; }
		#endregion
		
		#region Methods

		// QSF Methods
		#region GetQstObject(oExercise)
		public IQstItem GetQstObject(ILighthouseProject lighthouseProject, CvaExercise oExercise)
		{
			// Builds one "CVA" dictionary in this order: attributes and ids, then layout and size,
			// randomization, single-concept and anchor settings chosen by DesignParams.TaskType,
			// and finally headers, footer, conditional text and null-level shifts.
			int iFirstAtt, iLastAtt;
			QstItemDictionary cSingeConcept;
			QstItemDictionary qstFormatting;

			AttributeManager oAtts = oExercise.AttManager;

			QstItemDictionary qstTask = new QstItemDictionary("CVA", true);

			// The attribute list is serialized by the exercise's attribute manager against the
			// project's CalvaVelManager.
			qstTask.Add("attributes", oAtts.GetQstObject(lighthouseProject.CalvaVelManager));

			// Widths.  Don't pass in blanks.  Must exactly match QSF so should not need QstItemedQuotedTypes.QuestQuote for <width>.  
			if (QuestWidth != "")
				qstTask.Add("quest_width", new QstString(QuestWidth));

			if (TaskWidth != "")
				qstTask.Add("task_width", new QstString(TaskWidth));

			// Alignment
			if (TaskAlign != ElementAlignment.DEFAULT)
				qstTask.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));

			// Cell Padding
			if (CellPadding != "")
				qstTask.Add("cellpadding", new QstString(CellPadding));

			// name of exercise
			qstTask.Add("exercise_id", new QstString(oExercise.ExerciseId));
			
			// design id
			qstTask.Add("design_id", new QstString(oExercise.DesignParams.DesignId.ToString()));
			
			//Design file size
			int desgn_bytes = 0;
			// The design file is measured only for a project that is not in preview and has at least
			// one task; otherwise dsgn_bytes is sent as 0.
			if (lighthouseProject.StudyMode != ProjectMode.Preview && oExercise.DesignParams.TaskCount > 0)
			{
				string designfilepath = oExercise.GetDesignFilePath(false);
				// A missing design file leaves dsgn_bytes at 0 instead of raising an error.
				if (Alphaleonis.Win32.Filesystem.File.Exists(designfilepath))
				{
					// Convert.ToInt32 throws OverflowException if the file length exceeds
					// int.MaxValue.
					desgn_bytes = Convert.ToInt32(new Alphaleonis.Win32.Filesystem.FileInfo(designfilepath).Length);
				}
			}

			// dsgn_bytes is always present, even when it is 0.
			qstTask.Add("dsgn_bytes", new QstInteger(desgn_bytes));

			// Colors
			qstTask.Add("alt_colors", QstItemExtensions.GetNewAltColors(Color1, Color2));

			// Conjoint level cell border width.  Don't pass in blanks.  Must exactly match QSF so should not need QstItemedQuotedTypes.QuestQuote for <border>.  
			if (LevelBorder != "")
				qstTask.Add("border", new QstString(LevelBorder));

			//Randomized attributes
			switch (RandomizeAttributes)
			{
				// For example, with five attributes: None yields rand_atts_min 0 and rand_atts_max
				// 0; All yields 1 and 5; Range passes the stored first and last values through
				// without checking them against the attribute count.
				case RandomizationType.None:
					iFirstAtt = 0;
					iLastAtt = 0;
					break;
				case RandomizationType.All:
					iFirstAtt = 1;
					iLastAtt = oAtts.Count;
					break;
				case RandomizationType.Range:
					iFirstAtt = FirstRandomAttribute;
					iLastAtt = LastRandomAttribute;
					break;
				default:
					// Reached by any enum value outside the three cases, for instance an unknown
					// integer that Load cast into RandomizationType.
					throw new Exception("Invalid randomization type");
			}

			qstTask.Add("rand_atts_min", new QstInteger(iFirstAtt));
			qstTask.Add("rand_atts_max", new QstInteger(iLastAtt));



			#region Single Concept Properties

			// SingleConcept properties
			if (oExercise.DesignParams.TaskType == CvaTaskType.SingleConcept)
			{
				// The single_concept entry exists only for single-concept exercises. Pairwise
				// exercises get none.
				cSingeConcept = new QstItemDictionary("SingleConcept", true);
				if (SingleInputType == InputType.RADIO)
				{
					cSingeConcept.Add("type", new QstString("radio"));
				}
				else
				{
					// Every input type other than RADIO takes this branch, so it always emits min
					// and max.
					cSingeConcept.Add("type", new QstString("numeric"));
					cSingeConcept.Add("min", new QstInteger(SingleMin));
					cSingeConcept.Add("max", new QstInteger(SingleMax));
					if (SingleInputAlignment != ElementAlignment.DEFAULT)
						cSingeConcept.Add("align", new QstString(SingleInputAlignment.ToDescription().ToLower()));
					if (SingleInputLabel != "")
					{
						// The label is converted using the project's authoring symbol table and
						// configuration. label_position is tied to the label, so it is omitted
						// whenever the label is empty.
						cSingeConcept.Add("input_box_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(SingleInputLabel, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
						cSingeConcept.Add("label_position", new QstString(SingleInputLabelPosition.ToDescription()));
					}
				}
				qstTask.Add("single_concept", cSingeConcept);
			}
			#endregion

			//err string
			if (ErrorString != "")
				qstTask.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
			
			//text headers
			qstTask.Add("header1", Header1.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			qstTask.Add("header2", Header2.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			// The level text contributes only its flag formatting, unlike the headers and footer,
			// which go through GetQstObjectTextFormat with the CalvaVelManager.
			qstTask.Add("level", LevelText.GetQstObjectFlagFormat());

			#region Anchors

			// one of these automatically created depending on exercise type (Pairwise | SighleConcept)
			if (oExercise.DesignParams.TaskType == CvaTaskType.PairwiseComparison)
			{
				// Pairwise exercises always get an anchor_header. Single-concept exercises get one
				// only for RADIO input, and numeric single-concept tasks have no anchors at all.
				qstFormatting = new QstItemDictionary("AnchorFormat", true);
				qstFormatting.Add("anchors", PairwiseAnchors.GetQstObjectText(lighthouseProject.CalvaVelManager));
				qstFormatting.Add("formatting", PairwiseAnchorText.GetQstObjectFormat());
				qstFormatting.Add("align", PairwiseAnchors.GetQstObjectAlign());
				qstTask.Add("anchor_header", qstFormatting);
			}
			else if(oExercise.DesignParams.TaskType == CvaTaskType.SingleConcept)
			{
				//Radio button anchors
				if (SingleInputType == InputType.RADIO)
				{
					qstFormatting = new QstItemDictionary("AnchorFormat", true);
					qstFormatting.Add("anchors", SingleAnchors.GetQstObjectText(lighthouseProject.CalvaVelManager));
					qstFormatting.Add("formatting", SingleAnchorText.GetQstObjectFormat());
					qstFormatting.Add("align", SingleAnchors.GetQstObjectAlign());
					qstTask.Add("anchor_header", qstFormatting);
				}
			}
			#endregion

			// The "or" separator text is emitted only for pairwise comparison, where two concepts
			// are shown.
			if (oExercise.DesignParams.TaskType == CvaTaskType.PairwiseComparison)
			{
				qstTask.Add("or_header", OrText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			}

			//footer
			qstTask.Add("footer", Footer.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

			// conditional text for conjoint level
			if (oExercise.AttManager.CondRelManager.Count > 0)
			{
				// The cast assumes CondRelManager.GetQstObject returns a QstItemDictionary; any
				// other item type raises InvalidCastException here.
				QstItemDictionary qstConditionalText = (QstItemDictionary)oExercise.AttManager.CondRelManager.GetQstObject(oExercise.AttManager, lighthouseProject.CalvaVelManager, oExercise);
				qstTask.Add("conditional_text", qstConditionalText);
			}

			//null levels
			if (oAtts.ProhibitionManager.UseNullLevels && !oAtts.ProhibitionManager.NullLevelsAlignCommonAttribs)
			{
				// One entry per attribute, in attribute order: the null-level value from
				// GetNullLevel, or -1 when the attribute has none. For example, three attributes
				// where only the second has null level 4 give [-1, 4, -1].
				QstItemList list_shift_levels = new QstItemList();

				foreach (LhsConjointAttribute att in oAtts)
				{
					list_shift_levels.Add(att.HasNullLevel()
						? new QstInteger(att.GetNullLevel())
						: new QstInteger(-1));
				}

				qstTask.Add("shift_null_levels", list_shift_levels);
			}
			return qstTask;
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// The non-generic interface member delegates to the typed Clone below.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		#region Clone()
		public CvaTaskTemplate Clone()
		{
			// FormattedText and AnchorList members go through their own Clone so the copy does not
			// share those objects with this instance. Strings, ints and enums are assigned
			// directly.
			return new CvaTaskTemplate
				{
					Footer = Footer.Clone(),
					Header1 = Header1.Clone(),
					Header2 = Header2.Clone(),
					OrText = OrText.Clone(),
					QuestWidth = QuestWidth,
					TaskWidth = TaskWidth,
					CellPadding = CellPadding,
					LevelBorder = LevelBorder,
					Color1 = Color1,
					Color2 = Color2,
					TaskAlign = TaskAlign,
					LevelText = LevelText.Clone(),
					RandomizeAttributes = RandomizeAttributes,
					FirstRandomAttribute = FirstRandomAttribute,
					LastRandomAttribute = LastRandomAttribute,
					PairwiseAnchorText = PairwiseAnchorText.Clone(),
					PairwiseAnchors = PairwiseAnchors.Clone(),
					SingleInputAlignment = SingleInputAlignment,
					SingleInputType = SingleInputType,
					SingleMin = SingleMin,
					SingleMax = SingleMax,
					SingleInputLabel = SingleInputLabel,
					SingleInputLabelPosition = SingleInputLabelPosition,
					SingleAnchorText = SingleAnchorText.Clone(),
					SingleAnchors = SingleAnchors.Clone(),
					ErrorString = ErrorString
				};
		}
		#endregion

		#region Load(reader) and Save(writer)
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			// The first line is the format version. A version below 3 asks reader.ShouldConvert()
			// first and cancels with ProjectConversionCanceledException if it returns false. A
			// version above 3, or below 1 after conversion is accepted, falls to the default case
			// and throws InvalidFileVersionException with the current reader line.
			int iVersion = reader.ReadLineInt32();
			if (iVersion < CurrentFileVersion)
			{
				if (!reader.ShouldConvert()) throw new ProjectConversionCanceledException();
			}
			switch (iVersion)
			{
				case CurrentFileVersion:
					ReadVersion3(reader, projectConversion, dependencies);
					break;
				case 2:
					ReadVersion2(reader, projectConversion, dependencies);
					break;
				case 1:
					ReadVersion1(reader, projectConversion, dependencies);
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// Reads fields in exactly the order Save writes them. A change to Save's layout has to be
		/// mirrored here, or every later field is read from the wrong line.
		/// </summary>
		private void ReadVersion3(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			Header1.Load(reader, projectConversion, dependencies);
			Header2.Load(reader, projectConversion, dependencies);
			OrText.Load(reader, projectConversion, dependencies);
			Footer.Load(reader, projectConversion, dependencies);
			QuestWidth = reader.ReadLine();
			TaskWidth = reader.ReadLine();
			CellPadding = reader.ReadLine();
			LevelBorder = reader.ReadLine();
			Color1 = reader.ReadLine();
			Color2 = reader.ReadLine();
			TaskAlign = (ElementAlignment)reader.ReadLineInt32();
			LevelText.Load(reader, projectConversion, dependencies);
			RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
			FirstRandomAttribute = reader.ReadLineInt32();
			LastRandomAttribute = reader.ReadLineInt32();
			PairwiseAnchorText.Load(reader, projectConversion, dependencies);
			PairwiseAnchors.Load(reader, projectConversion, dependencies);

			SingleInputType = (InputType)reader.ReadLineInt32();
			SingleMin = reader.ReadLineInt32();
			SingleMax = reader.ReadLineInt32();
			SingleInputAlignment = (ElementAlignment)reader.ReadLineInt32();
			// SingleInputLabel is read as a text block, unlike the other strings, which each
			// occupy one line.
			SingleInputLabel = reader.ReadTextBlock();
			SingleInputLabelPosition = (CvaInputLabelPosition)reader.ReadLineInt32();
			SingleAnchorText.Load(reader, projectConversion, dependencies);
			SingleAnchors.Load(reader, projectConversion, dependencies);
			ErrorString = reader.ReadLine();
		}

		/// <summary>
		/// Matches version 3 except for three values stored right after LevelText. These are a
		/// boolean, a line and a FormattedText, and each is read and discarded so the reader stays
		/// aligned for the fields that follow.
		/// </summary>
		private void ReadVersion2(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			Header1.Load(reader, projectConversion, dependencies);
			Header2.Load(reader, projectConversion, dependencies);
			OrText.Load(reader, projectConversion, dependencies);
			Footer.Load(reader, projectConversion, dependencies);
			QuestWidth = reader.ReadLine();
			TaskWidth = reader.ReadLine();
			CellPadding = reader.ReadLine();
			LevelBorder = reader.ReadLine();
			Color1 = reader.ReadLine();
			Color2 = reader.ReadLine();
			TaskAlign = (ElementAlignment)reader.ReadLineInt32();
			LevelText.Load(reader, projectConversion, dependencies);
			//load invert
			reader.ReadLineBoolean();
			//load invert text
			reader.ReadLine();
			//past load cond rel text
			new FormattedText("").Load(reader, projectConversion, dependencies);

			RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
			FirstRandomAttribute = reader.ReadLineInt32();
			LastRandomAttribute = reader.ReadLineInt32();
			PairwiseAnchorText.Load(reader, projectConversion, dependencies);
			PairwiseAnchors.Load(reader, projectConversion, dependencies);


			SingleInputType = (InputType)reader.ReadLineInt32();
			SingleMin = reader.ReadLineInt32();
			SingleMax = reader.ReadLineInt32();
			SingleInputAlignment = (ElementAlignment)reader.ReadLineInt32();
			SingleInputLabel = reader.ReadTextBlock();
			SingleInputLabelPosition = (CvaInputLabelPosition)reader.ReadLineInt32();
			SingleAnchorText.Load(reader, projectConversion, dependencies);
			SingleAnchors.Load(reader, projectConversion, dependencies);
			ErrorString = reader.ReadLine();
		}

		/// <summary>
		/// In version 1 the width, padding, border and alignment values were stored as integers,
		/// and the colours and another text line follow them. All of these are read and thrown
		/// away, so those properties keep their current values, which are the constructor defaults
		/// on a fresh instance.
		/// </summary>
		private void ReadVersion1(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			Header1.Load(reader, projectConversion, dependencies);
			Header2.Load(reader, projectConversion, dependencies);
			OrText.Load(reader, projectConversion, dependencies);
			Footer.Load(reader, projectConversion, dependencies);
			//load quest width
			reader.ReadLineInt32();
			//load task width
			reader.ReadLineInt32();
			//load cell padding
			reader.ReadLineInt32();
			//load level border
			reader.ReadLineInt32();
			//load task align
			reader.ReadLineInt32();
			//load invert
			reader.ReadLineBoolean();
			//load color
			reader.ReadLine();
			// The second colour line is discarded as well.
			reader.ReadLine();
			//load invert text
			reader.ReadLine();
			// After LevelText come a boolean, an integer and a FormattedText, all skipped, in the
			// same way as version 2's boolean, line and FormattedText.
			LevelText.Load(reader, projectConversion, dependencies);
			//load invert
			reader.ReadLineBoolean();
			//load invert text
			reader.ReadLineInt32();
			//past load cond rel text
			new FormattedText("").Load(reader, projectConversion, dependencies);

			RandomizeAttributes = (RandomizationType)reader.ReadLineInt32();
			FirstRandomAttribute = reader.ReadLineInt32();
			LastRandomAttribute = reader.ReadLineInt32();
			PairwiseAnchorText.Load(reader, projectConversion, dependencies);
			PairwiseAnchors.Load(reader, projectConversion, dependencies);

			SingleInputType = (InputType)reader.ReadLineInt32();
			SingleMin = reader.ReadLineInt32();
			SingleMax = reader.ReadLineInt32();
			// Version 1 has no SingleInputAlignment line, so that property keeps its current
			// value.
			SingleInputLabel = reader.ReadTextBlock();
			SingleInputLabelPosition = (CvaInputLabelPosition)reader.ReadLineInt32();
			SingleAnchorText.Load(reader, projectConversion, dependencies);
			SingleAnchors.Load(reader, projectConversion, dependencies);
			ErrorString = reader.ReadLine();
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Always writes version 3, whatever version was loaded, so a loaded older file is
			// saved in the current layout.
			writer.WriteLine(CurrentFileVersion);
			Header1.Save(writer, dependencies);
			Header2.Save(writer, dependencies);
			OrText.Save(writer, dependencies);
			Footer.Save(writer, dependencies);
			writer.WriteLine(QuestWidth);
			writer.WriteLine(TaskWidth);
			writer.WriteLine(CellPadding);
			writer.WriteLine(LevelBorder);
			writer.WriteLine(Color1);
			writer.WriteLine(Color2);
			writer.WriteLine((int)TaskAlign);
			LevelText.Save(writer, dependencies);
			writer.WriteLine((int)RandomizeAttributes);
			writer.WriteLine(FirstRandomAttribute);
			writer.WriteLine(LastRandomAttribute);
			PairwiseAnchorText.Save(writer, dependencies);
			PairwiseAnchors.Save(writer, dependencies);

			writer.WriteLine((int)SingleInputType);
			writer.WriteLine(SingleMin);
			writer.WriteLine(SingleMax);
			writer.WriteLine((int)SingleInputAlignment);
			// SingleInputLabel is written as a text block to match ReadTextBlock in the readers.
			writer.WriteTextBlock(Convert.ToString(SingleInputLabel));
			writer.WriteLine((int)SingleInputLabelPosition);
			SingleAnchorText.Save(writer, dependencies);
			SingleAnchors.Save(writer, dependencies);
			// ErrorString is written as a single line and read back with ReadLine, so it must be
			// the last field to stay in step with ReadVersion3.
			writer.WriteLine(ErrorString);
		}
		
		#endregion
		#endregion
	}
}
