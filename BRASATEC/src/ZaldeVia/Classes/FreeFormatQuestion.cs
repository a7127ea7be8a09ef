/*
 * Holds one free-format survey question: header, second header and footer text, user HTML, an
 * optional HTML head fragment, optional JavaScript verification, skip logic, print settings and an
 * ordered list of free-format variables. The same state is carried through several forms:
 * clipboard XML (GetElement/SetElement), a versioned line-based project file (Save/Load), a
 * printed study report, a qst item tree for generated output, and symbol and export tables built
 * from the variables. InsertVariable, SetVariable and SetElement point each variable's
 * FreeFormatQuestion back at this question. Renaming the question rewrites every variable's name
 * prefix, and reading Skips stamps the skip list with the current name first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
	public class FreeFormatQuestion :
		IQuestion
	{
		/// <summary>
		/// Text members start as empty strings or empty FormattedText rather than null, and _name
		/// is assigned directly so the Name setter, which walks VariableList, does not run during
		/// construction.
		/// </summary>
		public FreeFormatQuestion()
		{
			VariableList = new FreeFormatVariableList();
			SkipList = new SkipList();
			_name = string.Empty;
			Header1Text = new FormattedText(string.Empty);
			Header2Text = new FormattedText(string.Empty);
			UserHTML = string.Empty;
			FooterText = new FormattedText(string.Empty);
			HtmlHead = string.Empty;
			CallJavaScript = false;
			JavaScript = string.Empty;
			JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
			QuestionPS = new PrintSettings();
		}

		public int VariableCount => VariableList.Count;
		public FormattedText Header1Text { get; set; }
		public FormattedText Header2Text { get; set; }
		public string UserHTML { get; set; }
		public FormattedText FooterText { get; set; }
		public string HtmlHead { get; set; }
		public bool CallJavaScript { get; set; }
		public string JavaScript { get; set; }

		public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }
		public PrintSettings QuestionPS { get; set; }
		/// <summary>
		/// Matches by exact, case-sensitive string comparison against the full variable name,
		/// including the question-name prefix.
		/// </summary>
		public IFreeFormatVariable GetVariableByName(string variableName)
			=> VariableList.Find(x => x.Name == variableName);


		public IFreeFormatVariable GetVariable(int index)
			                          => VariableList[index];

		/// <summary>
		/// The back-reference is set before the slot is overwritten; the variable that was replaced
		/// is left unchanged.
		/// </summary>
		public void SetVariable(int index, IFreeFormatVariable variable)
		{
			variable.FreeFormatQuestion = this;
			VariableList[index] = variable;
		}

		public void InsertVariable(int index, IFreeFormatVariable variable)
		{
			variable.FreeFormatQuestion = this;
			VariableList.Insert(index, variable);
		}

		public void DeleteVariable(int index)
			=> VariableList.RemoveAt(index);

		public void MoveUpVariable(int index)
			=> VariableList.MoveUp(index);

		public void MoveDownVariable(int index)
			=> VariableList.MoveDown(index);

		#region ICloneable

		object ICloneable.Clone()
			   => Clone();

		/// <summary>
		/// Name is set inside the initializer while the clone's VariableList is still empty, so the
		/// Name setter's rename loop has nothing to rewrite. Variables are added afterwards through
		/// InsertVariable, so each copied variable points back to the clone, not to this question.
		/// </summary>
		public virtual IQuestion Clone()
		{
			FreeFormatQuestion clone = new FreeFormatQuestion
			                           {
			                           	CallJavaScript = CallJavaScript, FooterText = FooterText.Clone(), Header1Text = Header1Text.Clone(), Header2Text = Header2Text.Clone(), HtmlHead = HtmlHead, JavaScript = JavaScript, JavaScriptCallOrder = JavaScriptCallOrder, Name = Name, UserHTML = UserHTML, Skips = SkipList.Clone(), QuestionPS = QuestionPS.Clone()
			                           };
			for (int i = 0; i < VariableList.Count; i++)
			{
				// The cast throws InvalidCastException for any variable that does not implement
				// ICloneable<IFreeFormatVariable>.
				clone.InsertVariable(i, ((ICloneable<IFreeFormatVariable>)VariableList[i]).Clone());
			}

			return clone;
		}

		#endregion

		#region IMessageEventListener

		string BRASATEC.Shared.MessageEvents.IMessageEventListener.Id
			=> GetType().Name;

		/// <summary>
		/// Only the skip list handles messages; a failed response is passed through unchanged,
		/// while a successful one is replaced by a fresh default response.
		/// </summary>
		BRASATEC.Shared.MessageEvents.MessageEventResponse BRASATEC.Shared.MessageEvents.IMessageEventListener.ProcessMessage(BRASATEC.Shared.MessageEvents.IMessageEvent messageEvent, IDictionary<string, object> dependencies)
		{
			var response = SkipList.ProcessMessage(messageEvent, dependencies);
			if (!response.Success)
				return response;
			return new BRASATEC.Shared.MessageEvents.MessageEventResponse();
		}

		#endregion

		#region IClipboardXml

		public string ElementName
			=> ClipboardXmlElementName;

		/// <summary>
		/// SetElement accepts only XML whose version attribute equals this exact string.
		/// </summary>
		protected const string ClipboardXmlCurrentVersion = "1";
		public const string ClipboardXmlElementName = "freeFormatQuestion";

		/// <summary>
		/// JavaScriptCallOrder is written as the enum member's name, which SetElement parses back
		/// case-insensitively. The variable list goes last, but SetElement looks children up by
		/// name, so the order here is not significant for reading.
		/// </summary>
		public virtual XElement GetElement()
		{
			return new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion), new XElement("name", Name), new XElement("header1Text", Header1Text.GetElement()), new XElement("header2Text", Header2Text.GetElement()), new XElement("footerText", FooterText.GetElement()), SkipList.GetElement(), QuestionPS.GetElement(), new XElement("htmlHead", HtmlHead), new XElement("callJavaScript", CallJavaScript), new XElement("javaScriptCallOrder", JavaScriptCallOrder), new XElement("javaScript", JavaScript), new XElement("userHtml", UserHTML), VariableList.GetElement());
		}

		public virtual void SetElement(XElement xml)
		{
			// XML with another element name or version is ignored silently, leaving every member
			// as it was.
			if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				// Name is assigned before the variable list is replaced, so the setter's prefix
				// rewrite applies to the variables present before the paste, while the loaded
				// variables keep the names stored in the XML.
				Name = xml.Element("name").ToPCNewLine();
				XElement textXml = xml.Element("header1Text");
				// Each text section is optional; when its element is absent the current text is
				// kept.
				if (textXml != null)
				{
					Header1Text.SetElement(textXml.Element("formattedText"));
				}

				textXml = xml.Element("header2Text");
				if (textXml != null)
				{
					Header2Text.SetElement(textXml.Element("formattedText"));
				}

				textXml = xml.Element("footerText");
				if (textXml != null)
				{
					FooterText.SetElement(textXml.Element("formattedText"));
				}

				SkipList.SetElement(xml.Element("skips"));
				QuestionPS.SetElement(xml.Element("printSettings"));
				HtmlHead = xml.Element("htmlHead").ToPCNewLine();
				// The explicit XElement-to-bool conversion needs the element to be present,
				// whereas a missing javaScriptCallOrder just keeps the current value.
				CallJavaScript = (bool)xml.Element("callJavaScript");
				var jsCallOrderEl = xml.Element("javaScriptCallOrder");
				if (jsCallOrderEl != null)
				{
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), jsCallOrderEl.Value, true);
				}

				JavaScript = xml.Element("javaScript").ToPCNewLine();
				UserHTML = xml.Element("userHtml").ToPCNewLine();
				VariableList.SetElement(xml.Element(VariableList.ElementName));
				// Variables produced by VariableList.SetElement are given their owner here so they
				// point back to this question.
				foreach (IFreeFormatVariable variable in VariableList)
				{
					variable.FreeFormatQuestion = this;
				}
			}
		}

		#endregion

		#region IPrintSurvey

		/// <summary>
		/// Yields exactly one node, built from the print settings and labelled with the question
		/// name.
		/// </summary>
		public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
		{
			var node = QuestionPS.GetCheckTreeViewNode();
			node.Name = Name;
			yield return node;
		}

		/// <summary>
		/// Consumes the first node of the shared list, so a caller can pass one list through many
		/// questions in the order GetTreeViewNodes produced them; an empty list makes RemoveAt
		/// throw ArgumentOutOfRangeException.
		/// </summary>
		public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
		{
			var changed = false;
			var rootNode = colTreeViewNodes[0];
			colTreeViewNodes.RemoveAt(0);

			if (QuestionPS.SetCheckTreeViewNode(rootNode))
				changed = true;

			return changed;
		}

		/// <summary>
		/// Nothing is printed when the question is unchecked in its print settings unless bForce is
		/// set. Sections come in a fixed order: name and type, pre-skips, headers, numbered
		/// variables, HTML, footer, post-skips, head tag, JavaScript.
		/// </summary>
		public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
		{
			if (!QuestionPS.Checked && !bForce)
				return;

			oFile.Header3($"Question Name: {Name}");
			oFile.Label2("Type");
			oFile.WriteLine(QuestionType.FreeFormat.ToDescription());
			oFile.ShortSeparator();

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
				SkipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);

			// With labels on, each non-empty header or footer gets a caption; with labels off, a
			// blank line separates it instead.
			bool bLabels = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

			if (!string.IsNullOrEmpty(Header1Text.Text))
			{
				if (bLabels)
					oFile.Label1("Header 1");
				else
					oFile.WriteLine();

				oFile.WriteLine(Header1Text.Text);
			}

			if (!string.IsNullOrEmpty(Header2Text.Text))
			{
				if (bLabels)
					oFile.Label1("Header 2");
				else
					oFile.WriteLine();

				oFile.WriteLine(Header2Text.Text);
			}

			for (int i = 0; i < VariableList.Count; i++)
			{
				// Numbering is 1-based, so the variable at index 0 prints as "Variable 1".
				oFile.Label1($"Variable {i + 1}");
				VariableList[i].PrintToFile(oFile, dictSettings, bForce);
			}

			// The HTML section is printed even when UserHTML is empty.
			oFile.Label1("HTML");
			oFile.WriteLine(UserHTML);

			if (!string.IsNullOrEmpty(FooterText.Text))
			{
				if (bLabels)
					oFile.Label1("Footer");
				else
					oFile.WriteLine();

				oFile.WriteLine(FooterText.Text);
			}

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
				SkipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG) && !string.IsNullOrEmpty(HtmlHead))
			{
				oFile.Label1("HTML <head> Tag");
				oFile.WriteLine(HtmlHead);
			}

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION))
			{
				// JavaScript is printed only when the settings key is present, verification is
				// enabled and the script is non-empty.
				if (CallJavaScript && !string.IsNullOrEmpty(JavaScript))
				{
					oFile.Label1("JavaScript Verification");
					oFile.Label2("Call Order");
					// A call order other than BEFORE or AFTER prints no text, but the blank line
					// and the script still follow.
					switch (JavaScriptCallOrder)
					{
						case JavaScriptVerificationCallOrder.BEFORE:
							oFile.WriteLine("Before other verification");
							break;
						case JavaScriptVerificationCallOrder.AFTER:
							oFile.WriteLine("After other verification");
							break;
					}

					oFile.WriteLine(string.Empty);
					oFile.WriteLine(JavaScript);
				}
			}
		}

		#endregion

		#region IPersistProjectData

		/// <summary>
		/// The first line is the format version. Any version below 2 asks reader.ShouldConvert and
		/// throws ProjectConversionCanceledException if that returns false. Only 1 and 2 have
		/// readers, so 0 or 3 ends in InvalidFileVersionException. The switch picks a reader
		/// delegate first, so an unknown version throws before any field is changed.
		/// </summary>
		public virtual void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int version = reader.ReadLineInt32();
			if (version < 2 && !reader.ShouldConvert())
				throw new ProjectConversionCanceledException();

			Action loadFunc = version switch
			                  {
			                  	1 => () =>
			                  	     {
			                  	     	CallJavaScript = reader.ReadLineBoolean();
			                  	     	JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
			                  	     	SkipList.Load(reader, projectConversion, dependencies);
			                  	     	HtmlHead = reader.ReadTextBlock();
			                  	     	JavaScript = reader.ReadTextBlock();
			                  	     	// Name is read before VariableList is replaced, so the
			                  	     	// setter's rename loop runs over the previous variables;
			                  	     	// on a newly constructed question that list is empty.
			                  	     	Name = reader.ReadLine();
			                  	     	UserHTML = reader.ReadTextBlock();
			                  	     	// Any variables already held are discarded; the list is
			                  	     	// rebuilt from the stream.
			                  	     	VariableList = new FreeFormatVariableList();
			                  	     	int cVar = reader.ReadLineInt32();
			                  	     	for (int i = 0; i < cVar; i++)
			                  	     	{
			                  	     		// Each variable record starts with its input type
			                  	     		// number, which ToVariable turns into a new instance
			                  	     		// before that instance's own Load reads the rest,
			                  	     		// matching what Save writes.
			                  	     		var inputType = (FreeFormatVariableInputType)reader.ReadLineInt32();
			                  	     		InsertVariable(i, inputType.ToVariable());
			                  	     		VariableList[i].Load(reader, projectConversion, dependencies);
			                  	     	}
			                  	     },
			                  	2 => () =>
			                  	     {
			                  	     	CallJavaScript = reader.ReadLineBoolean();
			                  	     	JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
			                  	     	// These reads follow exactly the order Save writes, so the
			                  	     	// two methods change together.
			                  	     	Header1Text.Load(reader, projectConversion, dependencies);
			                  	     	Header2Text.Load(reader, projectConversion, dependencies);
			                  	     	FooterText.Load(reader, projectConversion, dependencies);
			                  	     	SkipList.Load(reader, projectConversion, dependencies);
			                  	     	HtmlHead = reader.ReadTextBlock();
			                  	     	JavaScript = reader.ReadTextBlock();
			                  	     	Name = reader.ReadLine();
			                  	     	UserHTML = reader.ReadTextBlock();
			                  	     	VariableList = new FreeFormatVariableList();
			                  	     	int cVar = reader.ReadLineInt32();
			                  	     	for (int i = 0; i < cVar; i++)
			                  	     	{
			                  	     		var inputType = (FreeFormatVariableInputType)reader.ReadLineInt32();
			                  	     		InsertVariable(i, inputType.ToVariable());
			                  	     		VariableList[i].Load(reader, projectConversion, dependencies);
			                  	     	}

			                  	     	QuestionPS.Load(reader, projectConversion, dependencies);
			                  	     },
			                  	_ => throw new InvalidFileVersionException(reader.Line)
			                  };

			loadFunc();
		}

		/// <summary>
		/// Always writes the version 2 layout, so a project loaded from version 1 is saved as
		/// version 2.
		/// </summary>
		public virtual void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			#region Version 2

			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(CallJavaScript);
			writer.WriteLine((int)JavaScriptCallOrder);
			Header1Text.Save(writer, dependencies);
			Header2Text.Save(writer, dependencies);
			FooterText.Save(writer, dependencies);
			SkipList.Save(writer, dependencies);
			writer.WriteTextBlock(HtmlHead);
			writer.WriteTextBlock(JavaScript);
			writer.WriteLine(Name);
			writer.WriteTextBlock(UserHTML);
			writer.WriteLine(VariableList.Count);
			foreach (IFreeFormatVariable var in VariableList)
			{
				// The type number precedes each variable's data; Load reads it back as a
				// FreeFormatVariableInputType to choose which variable class to create.
				writer.WriteLine((int)var.VariableType);
				var.Save(writer, dependencies);
			}

			QuestionPS.Save(writer, dependencies);

			#endregion
		}
		private const int CurrentFileVersion = 2;

		#endregion

		#region IStudyNode

		/// <summary>
		/// Variables are yielded before skips; the SkipList field is enumerated directly, so
		/// SetSkipsFrom is not called here, unlike the Skips getter.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			foreach (var variable in VariableList)
				yield return variable;

			foreach (var skip in SkipList)
				yield return skip;
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
			=> visitor.Visit(this);

		#endregion

		/// <summary>
		/// Public and replaced wholesale by Load; the Name setter and most members iterate it, so
		/// it must not be null.
		/// </summary>
		public FreeFormatVariableList VariableList;
		private string _name;

		#region ISupportSurveyPreviewMode

		/// <summary>
		/// Changes this instance in place: JavaScript verification is switched off, each variable
		/// prepares itself, and all skips are removed.
		/// </summary>
		public void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			CallJavaScript = false;
			foreach (IFreeFormatVariable variable in VariableList)
			{
				variable.PrepareForPreview(dependencies);
			}

			// Going through Skips stamps the list with the current name before it is cleared.
			Skips.Clear();
		}

		#endregion

		#region IQuestion

		/// <summary>
		/// The type is fixed; assigning it throws NotSupportedException.
		/// </summary>
		public virtual QuestionType QuestionType
		{
			get => QuestionType.FreeFormat;
			set => throw new NotSupportedException();
		}

		public bool IsClipboardable => true;

		/// <summary>
		/// Each variable keeps the part of its name from the first underscore onward and takes the
		/// new question name as prefix: renaming to "Q2" turns "Q1_age" into "_age" and then
		/// "Q2_age". Every variable name needs an underscore, because IndexOf returns -1 otherwise
		/// and Substring(-1) throws.
		/// </summary>
		public string Name
		{
			get => _name;
			set
			{
				_name = value;
				foreach (IFreeFormatVariable variable in VariableList)
				{
					string name = variable.Name;
					name = name.Substring(name.IndexOf('_'));
					variable.Name = Name + name;
				}
			}
		}

		/// <summary>
		/// Every read stamps the skips with the current question name through SetSkipsFrom, so
		/// callers see skips tied to the latest Name; assignment stores the list without stamping.
		/// </summary>
		public SkipList Skips
		{
			get
			{
				SkipList.SetSkipsFrom(Name);
				return SkipList;
			}
			set => SkipList = value;
		}

		/// <summary>
		/// Public field behind Skips; members that use it directly skip the name stamping unless
		/// they call SetSkipsFrom themselves, as StudyVerify does.
		/// </summary>
		public SkipList SkipList;

		/// <summary>
		/// Reports one count per entry in VariableList, the same value as VariableCount; the
		/// project is not consulted.
		/// </summary>
		public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
			=> VariableCount;

		public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
		{
			List<string> symbols = new List<string>();
			foreach (IFreeFormatVariable var in VariableList)
				symbols.AddRange(var.GetVariableSymbolNames(lighthouseProject));
			return symbols;
		}

		public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
		{
			// The question name itself is declared as a Text variable with no parameter types, and
			// then each variable declares its own symbols into the same builder.
			symbolTable.AddVariableDeclaration(Name, CalvaVelType.Text, Array.Empty<CalvaVelType>());
			foreach (var variable in VariableList)
				variable.AddVariablesToSymbolTable(ref symbolTable);
		}

		public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
		{
			foreach (IFreeFormatVariable variable in VariableList)
				variable.LoadUploadSymbols(lighthouseProject, oSymbolTable, enumType, progress, strLoopSuffix);
		}

		public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
		{
		}

		public void RenameAdditionalNames(Hashtable oNames)
		{
		}

		/// <summary>
		/// Each text is checked with a location prefix, so for a question named "Q1" a header error
		/// is reported as "Question 'Q1' - Header 1 - …". The JavaScript is checked only when
		/// verification is enabled.
		/// </summary>
		public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page, ErrorQueryResultList errorQueryResults)
		{
			string questionString = $"Question '{Name}' - ";
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, $"{questionString}Header 1 - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, $"{questionString}Header 2 - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, $"{questionString}Footer - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(UserHTML, $"{questionString}Question HTML - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, $"{questionString}HTML <head> Tag - ", true));
			if (CallJavaScript)
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, $"{questionString}JavaScript - ", true));

			foreach (IFreeFormatVariable var in VariableList)
				var.StudyVerify(lighthouseProject, errorQueryResults);

			// The skip list is stamped with the current name before its own verification, as the
			// Skips getter would do.
			SkipList.SetSkipsFrom(Name);
			SkipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, questionString);
		}

		public bool HasQstObject => true;

		public int QstOffset { get; set; }

		/// <summary>
		/// Builds a "FreeFormat" dictionary. js_custom is added whenever verification is enabled,
		/// even with empty code, and head_tag only for non-blank head text. Headers, footer, the
		/// variables in list order and the HTML are always added; embedded script in the HTML, head
		/// and JavaScript is converted through EmbeddedScriptToEmbeddedPerl with the project's
		/// authoring symbol table and configuration.
		/// </summary>
		public virtual IQstItem GetQstObject(ILighthouseProject lighthouseProject)
		{
			var questionDict = new QstItemDictionary(@"FreeFormat", true);

			if (CallJavaScript)
			{
				var jsDict = new QstItemDictionary(@"Jscript", true);
				jsDict.Add(@"call_order", new QstString(JavaScriptCallOrder.ToDescription()));
				jsDict.Add(@"code", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				questionDict.Add(@"js_custom", jsDict);
			}

			if (!string.IsNullOrWhiteSpace(HtmlHead))
			{
				questionDict.Add(@"head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
			}

			questionDict.Add(@"header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			questionDict.Add(@"header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			questionDict.Add(@"footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

			var vars = new QstItemList();
			foreach (IFreeFormatVariable var in VariableList)
				vars.Add(var.GetQstObject(lighthouseProject.CalvaVelManager));
			questionDict.Add(@"variables", vars);

			questionDict.Add(@"html", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(UserHTML, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

			return questionDict;
		}

		/// <summary>
		/// The entry is keyed by a lookup expression that embeds the name, so "Q1" yields
		/// $authlib::GlobalQuestNameLookup{"Q1"}. Pre-skip and post-skip entries are added only
		/// when that skip type has at least one skip.
		/// </summary>
		public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
		{
			var questDict = new QstNamedItemDictionary(@"Quest", @"$authlib::GlobalQuestNameLookup{""" + Name + @"""}")
			                {
			                	{ @"name", new QstString(Name) }, { @"type", new QstInteger(QuestionType.FreeFormat.ToQstType(), -1) }, { @"offset", new QstOffset(QstOffset) }
			                };

			var preSkip = SkipList.GetSkips(SkipType.PRE_SKIP);
			if (preSkip.Count > 0)
				questDict.Add("pre_skip", preSkip.GetQstObject(scriptManager));

			var postSkip = SkipList.GetSkips(SkipType.POST_SKIP);
			if (postSkip.Count > 0)
				questDict.Add("post_skip", postSkip.GetQstObject(scriptManager));

			return questDict;
		}

		#endregion

		#region IDataOwner

		/// <summary>
		/// This question has no data category; reading the property throws NotSupportedException.
		/// </summary>
		public DataCategory Category => throw new NotSupportedException();

		/// <summary>
		/// Uses the first variable whose full name equals exportName; with no match FirstOrDefault
		/// returns null.
		/// </summary>
		public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
		{
			return VariableList
			       .Where(x => x.Name == exportName)
			       .Select(x => x.GetValueLabels(lighthouseProject, exportName))
			       .FirstOrDefault();
		}

		/// <summary>
		/// As with GetValueLabels, only the first variable with a matching name answers, and the
		/// default value is returned when none matches.
		/// </summary>
		public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
		{
			return VariableList
			       .Where(x => x.Name == strExportName)
			       .Select(x => x.GetExportSymbol(lighthouseProject, strExportName, oProfile, oRecodeMap))
			       .FirstOrDefault();
		}

		#endregion
	}
}
