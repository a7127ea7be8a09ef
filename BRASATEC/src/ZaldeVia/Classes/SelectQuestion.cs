/*
 * Models a survey question whose answers come from a named list, shown as radio buttons, check
 * boxes or a dropdown according to SelectType. One object holds the settings and feeds several
 * consumers: project save and load, clipboard XML, printed study documentation, verification, the
 * symbol table and the generated Qst dictionaries. It also feeds upload and export symbol
 * generation for data files. ListName links it to the project's ListManager, and most outputs
 * resolve the parent list of that name to count items and find other-specify items. The embedded
 * SkipList is shared state that is cloned, saved, printed, verified and told about each message
 * event along with the question.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia;
using System.Collections.Concurrent;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames;

namespace BRASATEC.ZaldeVia.Classes
{
	public class SelectQuestion : IQListQuestion, IQuestion, ICloneable<IQuestion>, ICloneable, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode, IDataOwner
	{
        /// <summary>
        /// Holds the pre and post skips; the Skips property re-stamps their source with the current
        /// Name on every read, while this field is used directly where that stamping is not needed.
        /// </summary>
        private SkipList _skipList;
        /// <summary>
        /// Written first by Save; Load accepts versions 1 through 3 and rejects any other number.
        /// </summary>
        private const int CurrentFileVersion = 3;

		/// <summary>
		/// Every text and settings member is created non-null here because Load and SetElement fill
		/// the existing FormattedText, PrintSettings and SkipList objects in place rather than
		/// replacing them.
		/// </summary>
		public SelectQuestion()
		{
			CallJavaScript = false;
			RandomizeRespOpts = false;
			RequireResponse = true;
			CheckVerType = CheckVerificationType.NONE;
			JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
			SelectType = SelectQuestionInputType.RADIO;
			// The check counts are strings because they hold script expressions, which StudyVerify
			// checks as numeric expressions; "0" is the default for both.
			MaxChecks = "0";
			MinChecks = "0";
			NumColumns = 1;
            QstOffset = 0;
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("");
            Header2Text = new FormattedText("");
            QuestionText = new FormattedText("");
            QuestionPS = new PrintSettings();
            RespOptFormat = new FormattedText("");
            _skipList = new SkipList();
            ComboDefaultText = "";
            ErrorString = "";
            HtmlHead = "";
            JavaScript = "";
            ListName = "";
            Name = "";
            QuestWidth = "";
        }

		public bool CallJavaScript
		{
			get;
			set;
		}

		/// <summary>
		/// Only matters for check box questions: NONE means any number of checks, RANGE uses
		/// MinChecks and MaxChecks.
		/// </summary>
		public CheckVerificationType CheckVerType
		{
			get;
			set;
		}

		/// <summary>
		/// Emitted and printed only when SelectType is COMBO and the text is non-empty.
		/// </summary>
		public string ComboDefaultText
		{
			get;
			set;
		}

		public string ErrorString
		{
			get;
			set;
		}

		public FormattedText FooterText
		{
			get;
			set;
		}

		public FormattedText Header1Text
		{
			get;
			set;
		}

		public FormattedText Header2Text
		{
			get;
			set;
		}

		public string HtmlHead
		{
			get;
			set;
		}

		public string JavaScript
		{
			get;
			set;
		}

        public JavaScriptVerificationCallOrder JavaScriptCallOrder
        {
            get;
            set;
        }

		/// <summary>
		/// Name of the list supplying the response options; list messages rename it or clear it to
		/// an empty string, and an empty value means no list is linked.
		/// </summary>
		public string ListName
		{
			get;
			set;
		}

		public string MaxChecks
		{
			get;
			set;
		}

		public string MinChecks
		{
			get;
			set;
		}

		/// <summary>
		/// Written to the Qst output for radio and check box questions only, and checked against
		/// the parent list's item count in StudyVerify.
		/// </summary>
		public int NumColumns
		{
			get;
			set;
		}

		public PrintSettings QuestionPS
		{
			get;
			set;
		}

        public FormattedText QuestionText
		{
			get;
			set;
		}

		/// <summary>
		/// Only sent to the Qst output when non-empty; format versions 1 and 2 do not store it, so
		/// those files leave the constructor's empty value.
		/// </summary>
		public string QuestWidth
		{
			get;
			set;
		}

		public bool RandomizeRespOpts
		{
			get;
			set;
		}

		public bool RequireResponse
		{
			get;
			set;
		}

		public FormattedText RespOptFormat
		{
			get;
			set;
		}

		public SelectQuestionInputType SelectType
		{
			get;
			set;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// The formatted texts, print settings and skip list get their own clones so edits to the
		/// copy do not reach this question; strings and enums are copied by value. Skips is set
		/// through its setter, which just replaces the field.
		/// </summary>
		public IQuestion Clone()
		{
			return new SelectQuestion
			{
				CallJavaScript = CallJavaScript,
				CheckVerType = CheckVerType,
				ComboDefaultText = ComboDefaultText,
				ErrorString = ErrorString,
				FooterText = FooterText.Clone(),
				Header1Text = Header1Text.Clone(),
				Header2Text = Header2Text.Clone(),
				HtmlHead = HtmlHead,
				JavaScript = JavaScript,
				JavaScriptCallOrder = JavaScriptCallOrder,
				ListName = ListName,
				MaxChecks = MaxChecks,
				MinChecks = MinChecks,
				Name = Name,
				NumColumns = NumColumns,
				QuestionText = QuestionText.Clone(),
				QuestWidth = QuestWidth,
				RandomizeRespOpts = RandomizeRespOpts,
				RequireResponse = RequireResponse,
				RespOptFormat = RespOptFormat.Clone(),
				SelectType = SelectType,
                Skips = _skipList.Clone(),
                QuestionPS =  QuestionPS.Clone()
            };
		}

		#region IMessageEventListener

		/// <summary>
		/// Listener id is the runtime type name, so every instance of this class reports the same
		/// id.
		/// </summary>
		string IMessageEventListener.Id => GetType().Name;

		#pragma warning disable CS0618 // Type or member is obsolete
		/// <summary>
		/// Answers list and list-name events from the project. A response built with false vetoes
		/// the requested list change, renames and deletions are applied to ListName, and every
		/// event not vetoed here is then passed on to the skip list. A vetoing return skips the
		/// skip-list call entirely. The cast throws if the dependencies lack the project entry.
		/// </summary>
		MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
		#pragma warning restore CS0618 // Type or member is obsolete		
		{
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            // A list counts as used when ListName equals it ignoring case, or when the parent list
            // that ListName resolves to has that name. With an empty ListName nothing is ever
            // reported as used.
            bool IsListUsed(string strListName)
            {
                var bIsUsed = false;
                if (ListName != "")
                {
                    if (string.Compare(strListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bIsUsed = true;
                    }
                    else
                    {
                        //get the parent (excluded and andor operator) list that has the name strListName - if the ListName matches
                        //then the list is being used because every list related to strListName gets included into the parent list
                        PredefinedList pList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
                        if ((pList != null) && (string.Compare(pList.Name, strListName, StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            bIsUsed = true;
                        }
                    }
                }

                return bIsUsed;
            }

            if (messageEvent is ListItemsCanAddEvent listItemsCanAddEvent)
            {
                // The item add, delete and move checks ignore events raised for this same question
                // (names compared ignoring case), so a question never blocks edits coming from
                // itself.
                if (string.Compare(listItemsCanAddEvent.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0 
                    && IsListUsed(listItemsCanAddEvent.ListName))
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }
            else if (messageEvent is ListItemsCanDeleteEvent deleteEvent)
            {
                if (string.Compare(deleteEvent.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0
                    && IsListUsed(deleteEvent.ListName))
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }
            else if (messageEvent is ListItemsCanMoveEvent canMoveEvent)
            {
                if (string.Compare(canMoveEvent.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0
                    && IsListUsed(canMoveEvent.ListName))
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }
            else if (messageEvent is ListNameChangedEvent LNCEvent)
			{
				// Follows a list rename only when the old name matches this question's own
				// ListName; a rename of its parent list does not change ListName.
				if (string.Compare(LNCEvent.OldListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
				{
                    ListName = LNCEvent.NewListName;
				}
			}
            else if (messageEvent is ListsCanDeleteEvent listDeleteEvent)
			{
				// Here only a direct name match vetoes the deletion; the parent-list relation used
				// by IsListUsed is not consulted.
				foreach (string strListName in listDeleteEvent.Items)
				{
					if (string.Compare(strListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return new MessageEventResponse("isused", this, false);   
					}
				}
			}
            else if (messageEvent is ListsDeletedEvent listsDeletedEvent)
			{
				// Once the deletion has happened the question drops its link instead of vetoing;
				// the break stops at the first match because ListName has just been cleared.
				foreach (string strListName in listsDeletedEvent.Items)
				{
					if (string.Compare(strListName, ListName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						ListName = string.Empty;
						break;
					}
				}
			}
            else if (messageEvent is ParentListCanChangeEvent parentListCanChangeEvent)
            {
                // Unlike the item events there is no question-name filter here, so any use of the
                // list, direct or through its parent, blocks the parent change.
                if (IsListUsed(parentListCanChangeEvent.ListName)) 
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }

			// The skip list can still veto an event that this question accepted; its failing
			// response is returned unchanged.
			var skipListResponse = _skipList.ProcessMessage(messageEvent, dependencies);
			if (skipListResponse.Success == false)
			{
				return skipListResponse;
			}
			return new MessageEventResponse();
		}

		#endregion

		#region IClipboardXml
		public string ElementName { get { return ClipboardXmlElementName; } }
        public const string ClipboardXmlElementName = "selectQuestion";
        private const string ClipboardXmlCurrentVersion = "1";

		public XElement GetElement()
		{
			// Child order here need not match SetElement, which looks elements up by name; the
			// skip list and print settings supply their own element names, which SetElement reads
			// back as "skips" and "printSettings".
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("name", Name),
				new XElement("header1Text", Header1Text.GetElement()),
				new XElement("header2Text", Header2Text.GetElement()),
				new XElement("questionText", QuestionText.GetElement()),
				new XElement("footerText", FooterText.GetElement()),
                _skipList.GetElement(),
                QuestionPS.GetElement(),

				new XElement("htmlHead", HtmlHead),
				new XElement("callJavaScript", CallJavaScript),
				new XElement("javaScriptCallOrder", JavaScriptCallOrder),                
				new XElement("javaScript", JavaScript),
				new XElement("errorString", ErrorString),
				new XElement("questionWidth", QuestWidth),
				new XElement("randomizeResponseOptions", RandomizeRespOpts),
				new XElement("responseOptionsFormat", RespOptFormat.GetElement()),
				new XElement("requireResponse", RequireResponse),
				new XElement("listName", ListName),
				new XElement("checkVerificationType", CheckVerType),
				new XElement("selectType", SelectType),
				new XElement("maxChecks", MaxChecks),
				new XElement("minChecks", MinChecks),
				new XElement("numColumns", NumColumns),
				new XElement("comboDefaultText", ComboDefaultText));
		}

		/// <summary>
		/// XML whose element name or version attribute differs is ignored silently and leaves the
		/// question unchanged. A missing child element makes the explicit XElement conversions
		/// throw, and enums are parsed by name ignoring case.
		/// </summary>
		public void SetElement(XElement xml)
		{
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				// ToPCNewLine is used for every string read here, while the four header and body
				// texts are delegated to the formattedText child inside their wrapper elements.
				Name = xml.Element("name").ToPCNewLine();
				Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
				Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
				QuestionText.SetElement(xml.Element("questionText").Element("formattedText"));
				FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
                _skipList.SetElement(xml.Element("skips"));
                QuestionPS.SetElement(xml.Element("printSettings"));

                HtmlHead = xml.Element("htmlHead").ToPCNewLine();
				CallJavaScript = (bool)xml.Element("callJavaScript");
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), xml.Element("javaScriptCallOrder").Value, true);
                JavaScript = xml.Element("javaScript").ToPCNewLine();
				ErrorString = xml.Element("errorString").ToPCNewLine();
				QuestWidth = xml.Element("questionWidth").ToPCNewLine();
				RandomizeRespOpts = (bool)xml.Element("randomizeResponseOptions");
				RespOptFormat.SetElement(xml.Element("responseOptionsFormat").Element("formattedText"));
				RequireResponse = (bool) xml.Element("requireResponse");
				ListName = xml.Element("listName").ToPCNewLine();
                CheckVerType = (CheckVerificationType)Enum.Parse(typeof(CheckVerificationType), xml.Element("checkVerificationType").Value, true);
                SelectType = (SelectQuestionInputType)Enum.Parse(typeof(SelectQuestionInputType), xml.Element("selectType").Value, true);
				MaxChecks = xml.Element("maxChecks").ToPCNewLine();
				MinChecks = xml.Element("minChecks").ToPCNewLine();
				NumColumns = (int) xml.Element("numColumns");
				ComboDefaultText = xml.Element("comboDefaultText").ToPCNewLine();
			}
		}
		#endregion

		#region IPrintSurvey
		/// <summary>
		/// Each question contributes exactly one node, taken from its print settings and renamed to
		/// the question name; SetTreeViewNodes expects to receive nodes back in the same count and
		/// order.
		/// </summary>
		public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
		{
			var oQuestionChkTVN = QuestionPS.GetCheckTreeViewNode();
			oQuestionChkTVN.Name = Name;
			yield return oQuestionChkTVN;
		}

        /// <summary>
        /// Consumes the front node of a shared list, so callers must call owners in the same order
        /// GetTreeViewNodes produced them; the node is removed whether or not it is applied. The
        /// result is true only when the print settings report that the node was applied.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool bDelete = false;
            var oQuestionChkTVN = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0); //remove 1st tvn off the front of list for quest specific settings			
            if (QuestionPS.SetCheckTreeViewNode(oQuestionChkTVN))
            {
                bDelete = true;
            }

            return bDelete;
        }

        /// <summary>
        /// Prints only when the question's print settings are checked or bForce is set. Optional
        /// sections are switched on by the presence of keys in dictSettings, whose values are not
        /// read. The dependencies must contain the project entry or the cast fails.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            var oProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            
            if (QuestionPS.Checked || bForce)
            {
                oFile.Header3("Question Name: " + Name);
                oFile.Label2("Type");
                oFile.WriteText(QuestionType.ToDescription());
                switch (SelectType)
                {
                    case SelectQuestionInputType.RADIO:
                        oFile.WriteLine(" (Radio Button)");
                        break;
                    case SelectQuestionInputType.CHECK:
                        oFile.WriteLine(" (Check Box)");
                        break;
                    case SelectQuestionInputType.COMBO:
                        oFile.WriteLine(" (Dropdown)");
                        break;
                }
                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
                {
                    if (SelectType == SelectQuestionInputType.CHECK)
                    {
                        // With no range verification the count is printed as any amount; otherwise
                        // the raw min and max expressions are printed as script.
                        if (CheckVerType == CheckVerificationType.NONE)
                        {
                            oFile.Label2("Checks Required");
                            oFile.WriteLine("ANY AMOUNT");
                        }
                        else
                        {
                            oFile.Label2("Minimum Checks Required");
                            oFile.BRASATECScript(MinChecks);
                            oFile.WriteLine("");
                            oFile.Label2("Maximum Checks Required");
                            oFile.BRASATECScript(MaxChecks);
                            oFile.WriteLine("");
                        }
                    }
                    else
                    {
                        oFile.Label2("Required");
                        oFile.WriteLine(RequireResponse ? "YES" : "NO");
                    }
                    if (SelectType == SelectQuestionInputType.COMBO && ComboDefaultText != "")
                    {
                        oFile.Label2("Default Text");
                        oFile.WriteLine(ComboDefaultText);
                    }
                }

                oFile.ShortSeparator();
                

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                {
                    _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP);
                }
                // When header labels are off each text block is preceded by a blank line instead
                // of a label, which keeps the printed blocks separated.
                bool bPrintSettingsLabel = dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

                if (Header1Text.Text != "")
                {
                    if (bPrintSettingsLabel)
                    {
                        oFile.Label1("Header 1");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }

                    oFile.WriteLine(Header1Text.Text);
                }

                if (Header2Text.Text != "")
                {
                    if (bPrintSettingsLabel)
                    {
                        oFile.Label1("Header 2");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }

                    oFile.WriteLine(Header2Text.Text);
                }

                if (QuestionText.Text != "")
                {
                    if (bPrintSettingsLabel)
                    {
                        oFile.Label1("Question");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(QuestionText.Text);
                }

                oFile.Label1("Response Options");

                // Looks the list up by exact, case-sensitive name, unlike the case-insensitive
                // matching in ProcessMessage; no match prints Undefined in error style.
                var oSelectedList = oProject.ListManager.FirstOrDefault(x => x.Name == ListName);
                if (oSelectedList == null)
                {
                    oFile.ErrorText("Undefined");
                    oFile.WriteLine("");
                }
                else
                {
                    //Pass the is List Random and List Question View flags in the dictionary to print out
                    //helper text for these settings within the List class.
                    var oList = (IPrintSurvey)oSelectedList;
                    // These two keys tell the list's own PrintToFile to add randomization and
                    // question-view notes. Hashtable.Add throws if a key is already present, and
                    // both are removed afterwards so later questions printed with the same
                    // dictionary do not inherit them.
                    if (RandomizeRespOpts)
                    {
                        dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED, null);
                    }
                    dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                    // The list is printed with bForce true so its options always appear under this
                    // question, whatever the list's own print setting.
                    oList.PrintToFile(oFile, dependencies, true, ref dictSettings);
                    dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
                    if (RandomizeRespOpts)
                    {
                        dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED);
                    }
                }
                if (FooterText.Text != "")
                {
                    if (bPrintSettingsLabel)
                    {
                        oFile.Label1("Footer");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(FooterText.Text);
                }

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                {
                    _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP);
                }

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorString != "")
                {
                    oFile.Label1("Error Text");
                    oFile.WriteLine(ErrorString);
                }

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG) && HtmlHead != "")
                {
                    oFile.Label1("HTML <head> Tag");
                    oFile.WriteLine(HtmlHead);
                }

                // The JavaScript section needs the print key, CallJavaScript and non-empty code;
                // any call order other than AFTER or BEFORE prints no call-order text.
                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION) && CallJavaScript && JavaScript != "")
                {
                    oFile.Label1("JavaScript Verification");
                    oFile.Label2("Call Order");
                    if (JavaScriptCallOrder == JavaScriptVerificationCallOrder.AFTER)
                    {
                        oFile.WriteLine("After other verification");
                    }
                    else if (JavaScriptCallOrder == JavaScriptVerificationCallOrder.BEFORE)
                    {
                        oFile.WriteLine("Before other verification");
                    }
                    oFile.WriteLine("");
                    oFile.WriteLine(JavaScript);
                }
            }
        }

		#endregion

		#region IPersistProjectData		
		/// <summary>
		/// Reads a format version, then the fields in the order Save writes them for that version.
		/// Versions below 3 go ahead only if the reader agrees to convert, otherwise loading is
		/// cancelled with an exception. Versions that are unknown, including 0 and negatives after
		/// the conversion prompt, throw with the current line.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int iVersion = reader.ReadLineInt32();
			if (iVersion < 3)
			{
				if (!reader.ShouldConvert())
				{
					throw new ProjectConversionCanceledException();
				}
			}

			switch (iVersion)
			{
				case 3:
					LoadVersion3();
					break;

				case 2:
					LoadVersion2();
					break;

				case 1:
					LoadVersion1();
					break;

				default:
					throw new InvalidFileVersionException(reader.Line);
			}

			return;

			// Must mirror Save exactly: each read consumes the next line or block, so one added,
			// dropped or reordered field shifts every later value.
			void LoadVersion3()
			{
				CallJavaScript = reader.ReadLineBoolean();
				RandomizeRespOpts = reader.ReadLineBoolean();
				RequireResponse = reader.ReadLineBoolean();
				CheckVerType = (CheckVerificationType)reader.ReadLineInt32();
				JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
				SelectType = (SelectQuestionInputType)reader.ReadLineInt32();
				MaxChecks = reader.ReadTextBlock();
				MinChecks = reader.ReadTextBlock();
				NumColumns = reader.ReadLineInt32();
				FooterText.Load(reader, projectConversion, dependencies);
				Header1Text.Load(reader, projectConversion, dependencies);
				Header2Text.Load(reader, projectConversion, dependencies);
				QuestionText.Load(reader, projectConversion, dependencies);
				_skipList.Load(reader, projectConversion, dependencies);
				ComboDefaultText = reader.ReadLine();
				ErrorString = reader.ReadLine();
				HtmlHead = reader.ReadTextBlock();
				JavaScript = reader.ReadTextBlock();
				ListName = reader.ReadLine();
				Name = reader.ReadLine();
				QuestWidth = reader.ReadLine();
				QuestionPS.Load(reader, projectConversion, dependencies);
				RespOptFormat.Load(reader, projectConversion, dependencies);
			}

			// Version 2 has no question width or response option format, so those keep their
			// constructor defaults of an empty string and empty text.
			void LoadVersion2()
			{
				CallJavaScript = reader.ReadLineBoolean();
				RandomizeRespOpts = reader.ReadLineBoolean();
				RequireResponse = reader.ReadLineBoolean();
				CheckVerType = (CheckVerificationType)reader.ReadLineInt32();
				JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
				SelectType = (SelectQuestionInputType)reader.ReadLineInt32();
				MaxChecks = reader.ReadTextBlock();
				MinChecks = reader.ReadTextBlock();
				NumColumns = reader.ReadLineInt32();
				FooterText.Load(reader, projectConversion, dependencies);
				Header1Text.Load(reader, projectConversion, dependencies);
				Header2Text.Load(reader, projectConversion, dependencies);
				QuestionText.Load(reader, projectConversion, dependencies);
				_skipList.Load(reader, projectConversion, dependencies);
				ComboDefaultText = reader.ReadLine();
				ErrorString = reader.ReadLine();
				HtmlHead = reader.ReadTextBlock();
				JavaScript = reader.ReadTextBlock();
				ListName = reader.ReadLine();
				Name = reader.ReadLine();
				QuestionPS.Load(reader, projectConversion, dependencies);
			}

			// Version 1 stores the check counts as single lines rather than text blocks and has no
			// print settings, question width or response option format.
			void LoadVersion1()
			{
				CallJavaScript = reader.ReadLineBoolean();
				RandomizeRespOpts = reader.ReadLineBoolean();
				RequireResponse = reader.ReadLineBoolean();
				CheckVerType = (CheckVerificationType)reader.ReadLineInt32();
				JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
				SelectType = (SelectQuestionInputType)reader.ReadLineInt32();
				MaxChecks = reader.ReadLine();
				MinChecks = reader.ReadLine();
				NumColumns = reader.ReadLineInt32();
				FooterText.Load(reader, projectConversion, dependencies);
				Header1Text.Load(reader, projectConversion, dependencies);
				Header2Text.Load(reader, projectConversion, dependencies);
				QuestionText.Load(reader, projectConversion, dependencies);
				_skipList.Load(reader, projectConversion, dependencies);
				ComboDefaultText = reader.ReadLine();
				ErrorString = reader.ReadLine();
				HtmlHead = reader.ReadTextBlock();
				JavaScript = reader.ReadTextBlock();
				ListName = reader.ReadLine();
				Name = reader.ReadLine();
			}
		}

		/// <summary>
		/// Writes format version 3; the field order must match LoadVersion3, and the enums are
		/// stored as their integer values, so renumbering an enum changes how old files load.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);			
			writer.WriteLine(CallJavaScript);
			writer.WriteLine(RandomizeRespOpts);
			writer.WriteLine(RequireResponse);
			writer.WriteLine((int)CheckVerType);
			writer.WriteLine((int)JavaScriptCallOrder);
			writer.WriteLine((int)SelectType);
			writer.WriteTextBlock(MaxChecks);
			writer.WriteTextBlock(MinChecks);
			writer.WriteLine(NumColumns);
            FooterText.Save(writer, dependencies);
			Header1Text.Save(writer, dependencies);
			Header2Text.Save(writer, dependencies);
			QuestionText.Save(writer, dependencies);
			_skipList.Save(writer, dependencies);
			writer.WriteLine(ComboDefaultText);
			writer.WriteLine(ErrorString);
			writer.WriteTextBlock(HtmlHead);
			writer.WriteTextBlock(JavaScript);
			writer.WriteLine(ListName);
			writer.WriteLine(Name);
			writer.WriteLine(QuestWidth);
            QuestionPS.Save(writer, dependencies);
            RespOptFormat.Save(writer, dependencies);
		}
		#endregion

		/// <summary>
		/// The skips are the only children in the study tree; the field is enumerated directly, so
		/// their source name is not refreshed here.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			foreach (Skip skip in _skipList)
			{
				yield return skip;
			}
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}

		/// <summary>
		/// For preview the error text, JavaScript verification and all skips are removed from this
		/// instance. It should be a copy, since the changes are not undone.
		/// </summary>
		public void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			ErrorString = String.Empty;
			CallJavaScript = false;
			Skips.Clear();
		}

		/// <summary>
		/// The type is fixed for this class; assigning it always throws.
		/// </summary>
		public QuestionType QuestionType
		{
			get { return QuestionType.Select; }
			set { throw new NotSupportedException(); }
		}

        public bool IsClipboardable => true;
        public string Name { get; set; }

        /// <summary>
        /// Every read calls SetSkipsFrom with the current Name, so skips fetched through this
        /// property name the question even after a rename.
        /// </summary>
        public SkipList Skips
        {
            get
            {
                _skipList.SetSkipsFrom(Name);
                return _skipList;
            }

            set
            {
                _skipList = value;
            }
        }
        
        /// <summary>
        /// Counts one variable for the question plus one per other-specify item in the parent list.
        /// For example, a parent list with two other-specify items gives 3. Without a parent list
        /// the count is 1.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            var variableCount = 1; // for the primary symbol
            var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
            if (parentList != null)
            {
                variableCount += parentList.OtherSpecifyIndexes.Count();
            }
            return variableCount;
        }

        /// <summary>
        /// Item indexes are zero-based in the list and one-based in names. For a check box question
        /// on a three-item list whose second item is respondent-specify this yields Q, Q_1, Q_2,
        /// Q_2_other and Q_3. Radio and dropdown yield Q plus Q_k_other per other-specify item. A
        /// SelectType outside the three cases throws when enumeration reaches the switch.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
            switch (SelectType)
            {
                case SelectQuestionInputType.CHECK:
                    yield return Name;
                    if (parentList != null)
                    {
                        for (var itemIndex = 0; itemIndex < parentList.Count; itemIndex++)
                        {
                            yield return $"{Name}_{itemIndex + 1}";
                            if (parentList[itemIndex].IsRespondentSpecify)
                            {
                                yield return $"{Name}_{itemIndex + 1}_other";
                            }
                        }
                    }

                    break;
                case SelectQuestionInputType.COMBO:
                    yield return Name;
                    if (parentList != null)
                    {
                        foreach (var otherSpecifyIndex in parentList.OtherSpecifyIndexes)
                        {
                            yield return $"{Name}_{otherSpecifyIndex + 1}_other";
                        }
                    }

                    break;
                case SelectQuestionInputType.RADIO:
                    yield return Name;
                    if (parentList != null)
                    {
                        foreach (var otherSpecifyIndex in parentList.OtherSpecifyIndexes)
                        {
                            yield return $"{Name}_{otherSpecifyIndex + 1}_other";
                        }
                    }

                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Declares the same names GetVariableSymbolNames yields, with types: a check box
        /// question's main name is a float array and each item a float-or-text variable, while
        /// radio and dropdown main names are float-or-text. Every _other name is text. The two
        /// methods must stay in step.
        /// </summary>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject,
            ref SymbolTableBuilder symbolTable)
        {
            var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
            switch (SelectType)
            {
                case SelectQuestionInputType.CHECK:
                    symbolTable.AddVariableDeclaration(Name, CalvaVelType.FloatArray);
                    if (parentList != null)
                    {
                        for (var itemIndex = 0; itemIndex < parentList.Count; itemIndex++)
                        {
                            symbolTable.AddVariableDeclaration($"{Name}_{itemIndex + 1}", CalvaVelType.Float,
                                CalvaVelType.Text);
                            if (parentList[itemIndex].IsRespondentSpecify)
                            {
                                symbolTable.AddVariableDeclaration($"{Name}_{itemIndex + 1}_other",
                                    CalvaVelType.Text, CalvaVelType.Text);
                            }
                        }
                    }

                    break;
                case SelectQuestionInputType.COMBO:
                    symbolTable.AddVariableDeclaration(Name, CalvaVelType.Float, CalvaVelType.Text);
                    if (parentList != null)
                    {
                        foreach (var otherSpecifyIndex in parentList.OtherSpecifyIndexes)
                        {
                            symbolTable.AddVariableDeclaration($"{Name}_{otherSpecifyIndex + 1}_other",
                                CalvaVelType.Text, CalvaVelType.Text);
                        }
                    }

                    break;
                case SelectQuestionInputType.RADIO:
                    symbolTable.AddVariableDeclaration(Name, CalvaVelType.Float, CalvaVelType.Text);
                    if (parentList != null)
                    {
                        foreach (var otherSpecifyIndex in parentList.OtherSpecifyIndexes)
                        {
                            symbolTable.AddVariableDeclaration($"{Name}_{otherSpecifyIndex + 1}_other",
                                CalvaVelType.Text, CalvaVelType.Text);
                        }
                    }

                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Adds upload symbols for this question to oSymbolTable. Each symbol carries a verifier
        /// and a delegate that later builds export columns from a job and an optional recode map.
        /// Check boxes get one bool symbol per parent-list item, radio and dropdown get one int
        /// symbol, and every other-specify item gets one text symbol. strLoopSuffix is appended to
        /// each name, and progress may be null.
        /// </summary>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject,
            IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, 
            string strLoopSuffix = "")
        {
            var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
            var itemCount = parentList?.Count ?? 0;

            UploadSymbol oSymbol = null;
            // The field-type text starts as the question type and select type descriptions and is
            // extended per symbol with flags such as Other Specify, Exclusive or Required.
            string strUploadType = QuestionType.ToDescription() + " " + SelectType.ToDescription();

            switch (this.SelectType)
            {
                case SelectQuestionInputType.CHECK:
                    // There is no symbol for the bare question name in this case, only Name_1 to
                    // Name_n; with no parent list itemCount is 0 and nothing is added here.
                    for (int iItemIndex = 0; iItemIndex < itemCount; iItemIndex++)
                    {
                        var strMinChecks = MinChecks;
                        var strMaxChecks = MaxChecks;
                        // With no range verification the limits become 0 to the item count, so a
                        // four-item list gets MinChecks "0" and MaxChecks "4".
                        if (CheckVerType == CheckVerificationType.NONE)
                        {
                            strMinChecks = "0";
                            strMaxChecks = itemCount.ToString();
                        }

                        var oVerifier = new CheckBoxVerifier { FieldType = strUploadType, MaxChecks = strMaxChecks, MinChecks = strMinChecks };
                        if (parentList[iItemIndex].IsRespondentSpecify)
                        {
                            oVerifier.FieldType += "\r\nOther Specify";
                        }
                        if (parentList[iItemIndex].IsExclusive)
                        {
                            oVerifier.FieldType += "\r\nExclusive";
                        }

                        oSymbol = new UploadSymbol {
                            SymbolUse = enumType, 
                            Name = Name + "_" + (iItemIndex + 1) + strLoopSuffix, 
                            UploadType = "bool", 
                            IsGeneratable = true, 
                            Verifier = oVerifier, 
                            Owner = this
                        };
                        progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {oSymbol.Name}"));
                        // The delegate reads its inputs back from this array by position (name,
                        // item index, list, loop suffix), so the order must match the casts inside
                        // it.
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, iItemIndex, parentList, strLoopSuffix };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            string strSymbolName = (string)oValues[0];
                            int iListItemIndex = (int)oValues[1];
                            PredefinedList oList = (PredefinedList)oValues[2];
                            string strItemLoopSuffix = (string)oValues[3];

                            var oNewExportSymbol = new ExportSymbol();
                            // Without a recode map the exported item number is the one-based
                            // index; with one, both the item value and the loop suffix are
                            // replaced by their recoded forms.
                            int iValue = iListItemIndex + 1;
                            if (oRecodeMap != null)
                            {	// note: CBC systematically assigns loop recodes
                                iValue = oRecodeMap.GetRecodeValue(oList, Name, iListItemIndex).RecodeValue;
                                strItemLoopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strItemLoopSuffix);
                            }
                            switch (oJob.MultipleResponseFormat)
                            {
                                // One 0/1 column per item, named by item value plus loop suffix,
                                // one character wide under fixed widths and labelled with the item
                                // text.
                                case ExportMultipleResponseFormat.CHECKED_UNCHECKED:
                                    oNewExportSymbol.Name = Name + "_" + iValue + strItemLoopSuffix;
                                    oNewExportSymbol.ExportType = ExportFieldType.Numeric;
                                    if (oJob.FixedWidths)
                                    {
                                        oNewExportSymbol.Width = 1;
                                    }

                                    oNewExportSymbol.VariableLabel =
                                        GetExportVariableLabel(oNewExportSymbol.Name, oJob,
                                            oList[iListItemIndex].GetInternalLabelOrDisplayText() + " ");
                                    oNewExportSymbol.DataTags.Add(strSymbolName);
                                    oNewExportSymbol.ValueLabels = new List<ExportSymbol.ValueLabel> {
                                        new ExportSymbol.ValueLabel {Value = 0, Label = "Unchecked"},
                                        new ExportSymbol.ValueLabel {Value = 1, Label = "Checked"}
                                    };
                                    break;
                                case ExportMultipleResponseFormat.ITEM_NUMBERS:
                                    oNewExportSymbol.Name = Name + "_" + iValue + strItemLoopSuffix;
                                    oNewExportSymbol.ExportType = ExportFieldType.Numeric;
                                    // Exports the item's number when the stored value is "1" and
                                    // "0" otherwise. For example the third item exports "3" when
                                    // checked. A record with no value for the symbol gives an
                                    // empty string flagged as empty.
                                    oNewExportSymbol.DataCallback = oRespRec =>
                                    {
                                        string sValue = "";
                                        Boolean bIsEmpty = false;
                                        if (oRespRec.NotEmpty(strSymbolName))
                                        {
                                            sValue = oRespRec.GetExportValue(strSymbolName) == "1" ? iValue.ToString() : "0";
                                        }
                                        else
                                        {
                                            bIsEmpty = true;
                                        }

                                        return Tuple.Create(sValue, bIsEmpty);
                                    };

                                    if (oJob.FixedWidths)
                                    {
                                        // Fixed width is the digit count of the list size, so a
                                        // 12-item list gives 2; with recoding, 9 is reserved
                                        // because recoded values can be larger.
                                        oNewExportSymbol.Width = (oRecodeMap != null) ? 9 : oList.Count.ToString().Length;
                                    }

                                    oNewExportSymbol.VariableLabel = GetExportVariableLabel(oNewExportSymbol.Name, oJob, "");
                                    oNewExportSymbol.DataTags.Add(strSymbolName);

                                    if (oList != null && oList.Count > 0)
                                    {
                                        // Create a sorted dictionary mapping each value (key) to a label (value)
                                        var oMultiOptionsByValue = new SortedDictionary<int, ExportSymbol.ValueLabel>();
                                        for (var iOption = 0; iOption < oList.Count; iOption++)
                                        {
                                            if (oRecodeMap != null)
                                            {
                                                // Get the recoded value for this option
                                                var iRecodeValue = oRecodeMap.GetRecodeValue(oList, Name, iOption).RecodeValue;

                                                // Several options can recode to the same value;
                                                // their labels are joined with "; " under the single
                                                // value, for example "Red; Crimson".
                                                if (oMultiOptionsByValue.ContainsKey(iRecodeValue)) // The value has already been used
                                                {// Append this option's label onto the list of labels for the value
                                                    oMultiOptionsByValue[iRecodeValue].Label +=
                                                    "; " +
                                                    oList[iOption].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels);
                                                }
                                                else// This is the first option that has this value
                                                {// Add the value to the list of values
                                                    oMultiOptionsByValue[iRecodeValue] = new ExportSymbol.ValueLabel
                                                    {
                                                        Value = iRecodeValue,
                                                        Label =
                                                        oList[iOption].GetInternalLabelOrDisplayText()
                                                        .StripHtml(oJob.StripHtmlFromLabels)
                                                    };
                                                }
                                            }
                                            else
                                            {// Recode not needed because the AssignLabelsByItemIndex option is not checked
                                                // Without recoding the key is the zero-based index
                                                // and the value its one-based number, so the sorted
                                                // dictionary still lists values 1 to n in order.
                                                oMultiOptionsByValue[iOption] = new ExportSymbol.ValueLabel
                                                {
                                                    Value = iOption + 1,
                                                    Label = oList[iOption].GetInternalLabelOrDisplayText()
                                                    .StripHtml(oJob.StripHtmlFromLabels)
                                                };
                                            }
                                        }
                                        // Create a list of values and associated labels to serve as the value labels
                                        // (Copy the values from the sorted dictionary, which is ordered by value)
                                        oNewExportSymbol.ValueLabels = oMultiOptionsByValue.Values.ToList();
                                    }
                                    break;
                                case ExportMultipleResponseFormat.ITEM_NUMBERS_ONE_COLUMN:
                                    // This format folds all items into one text column named after
                                    // the question, so the data tags list every item symbol for
                                    // the ManyToOne transform.
                                    oNewExportSymbol.Name = Name + strItemLoopSuffix;
                                    oNewExportSymbol.ExportType = ExportFieldType.String;

                                    for (int iIndex = 0; iIndex < oList.Count; iIndex++)
                                    {
                                        // Data tags and the callback use the loop suffix as passed
                                        // in (oValues[3]), while the column name uses the suffix
                                        // after recoding.
                                        oNewExportSymbol.DataTags.Add(Name + '_' + (iIndex + 1) + oValues[3]);
                                    }

                                    oNewExportSymbol.Transform = ExportSymbolTransform.ManyToOne;

                                    // Joins the numbers of checked items with commas, so items 1
                                    // and 3 checked give "1,3". The record counts as empty only
                                    // when no item column exists in the schema with a value; data
                                    // with nothing checked yields an empty string that is not
                                    // flagged empty.
                                    oNewExportSymbol.DataCallback = oRespRec =>
                                    {
                                        StringBuilder sValue = new StringBuilder();
                                        bool fIsEmpty = true;

                                        for (var iOption = 0; iOption < oList.Count; iOption++)
                                        {
                                            var strSubSymbolName = Name + "_" + (iOption + 1) + oValues[3];
                                            int iRecodeOption = iOption + 1;

                                            if (oRecodeMap != null)
                                            {
                                                iRecodeOption = oRecodeMap.GetRecodeValue(oList, Name, iOption).RecodeValue;
                                            }

                                            if (lighthouseProject.DataManager.Schema.Columns.Contains(strSubSymbolName) &&
                                                oRespRec.NotEmpty(strSubSymbolName))
                                            {
                                                fIsEmpty = false;
                                                if (oRespRec.GetExportValue(strSubSymbolName) == "1")
                                                {
                                                    if (sValue.ToString().Length > 0)
                                                    {
                                                        sValue.Append(",");
                                                    }
                                                    sValue.Append(iRecodeOption);
                                                }
                                            }
                                        }
                                        return Tuple.Create(sValue.ToString(), fIsEmpty);
                                    };

                                    if (oJob.FixedWidths)
                                    {
                                        // Without recoding the width fits the longest possible
                                        // answer, all items checked: for three items "1,2,3" gives
                                        // 5; with recoding a fixed 999 is used.
                                        oNewExportSymbol.Width = (oRecodeMap != null)
                                            ? 999
                                            : string.Join(",", Enumerable.Range(1, oList.Count).Select(x => x.ToString()))
                                                .Length;
                                    }

                                    oNewExportSymbol.VariableLabel = GetExportVariableLabel(oNewExportSymbol.Name, oJob, "");
                                    break;
                            }
                            return (new[] { oNewExportSymbol }).ToList();
                        };
                        oSymbolTable.Add(oSymbol);
                    }
                    break;

                case SelectQuestionInputType.RADIO:
                case SelectQuestionInputType.COMBO:
                    // Radio and dropdown share one integer symbol named after the question; its
                    // verifier gets the list found by exact name and the field type gains
                    // "Required" when a response is required.
                    oSymbol = new UploadSymbol {
                        SymbolUse = enumType, 
                        Name = Name + strLoopSuffix, 
                        UploadType = "int", 
                        IsGeneratable = true, 
                        Verifier = new ListVerifier(strUploadType + (RequireResponse ? "\r\nRequired" : ""), lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ListName), lighthouseProject), 
                        Owner = this
                    };
                    progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {oSymbol.Name}"));
                    oSymbol.ToExportSymbolArgs = new object[] { parentList, strLoopSuffix };
                    oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var oNewExportSymbol = new ExportSymbol
                        {
                            ExportType = ExportFieldType.Numeric
                        };

                        PredefinedList oList = (PredefinedList)oValues[0];
                        string strLoopingSuffix = (string)oValues[1];
                        string strSymbolName = Name;
                        if (oJob.FixedWidths)
                        {
                            oNewExportSymbol.Width = (oRecodeMap != null) ? 9 : oList.Count.ToString().Length;
                        }
                        // With a recode map the column name takes the recoded loop suffix and a
                        // callback maps the stored one-based answer to its recoded value (answer
                        // minus 1 gives the option index); without one, no callback is set and the
                        // stored value is exported as is.
                        if (oRecodeMap != null)
                        {	// note: CBC systematically assigns loop recodes
                            strSymbolName += oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strLoopingSuffix);
                            oNewExportSymbol.DataCallback = oRespRec =>
                            {
                                string sValue = "";
                                Boolean bIsEmpty = false;
                                if (!oRespRec.IsNull(Name + strLoopingSuffix))
                                {
                                    sValue =
                                        oRecodeMap.GetRecodeValue(oList, Name, oRespRec.GetInt32(Name + strLoopingSuffix) - 1)
                                            .RecodeValue.ToString();
                                }
                                else
                                {
                                    bIsEmpty = true;
                                }
                                return Tuple.Create(sValue, bIsEmpty);
                            };
                        }
                        else
                        {
                            strSymbolName += strLoopingSuffix;
                        }
                        oNewExportSymbol.Name = strSymbolName;
                        oNewExportSymbol.VariableLabel = GetExportVariableLabel(oNewExportSymbol.Name, oJob, "");
                        // The data tag keeps the unrecoded name plus loop suffix, which is how the
                        // stored value is looked up.
                        oNewExportSymbol.DataTags.Add(Name + strLoopingSuffix);
                        return (new[] { oNewExportSymbol }).ToList();
                    };
                    // Builds value labels with the same merging rules as the check box
                    // ITEM_NUMBERS case. It returns null when there is no parent list or it is
                    // empty.
                    oSymbol.ToValueLabels = (oJob, oRecodeMap, oValues) =>
                    {
                        PredefinedList oList = (PredefinedList)oValues[0];
                        if (oList != null && oList.Count > 0)
                        {
                            // Create a sorted dictionary mapping each value (key) to a label (value)
                            var oSingleOptionsByValue = new SortedDictionary<int, ExportSymbol.ValueLabel>();
                            for (var iOption = 0; iOption < oList.Count; iOption++)
                            {
                                if (oRecodeMap != null)
                                {
                                    // Get the recoded value for this option
                                    var iRecodeValue = oRecodeMap.GetRecodeValue(oList, Name, iOption).RecodeValue;

                                    if (oSingleOptionsByValue.ContainsKey(iRecodeValue)) // The value has already been used
                                    {// Append this option's label onto the list of labels for the value
                                        oSingleOptionsByValue[iRecodeValue].Label +=
                                        "; " +
                                        oList[iOption].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels);
                                    }
                                    else// This is the first option that has this value
                                    {// Add the value to the list of values
                                        oSingleOptionsByValue[iRecodeValue] = new ExportSymbol.ValueLabel
                                        {
                                            Value = iRecodeValue,
                                            Label = oList[iOption].GetInternalLabelOrDisplayText()
                                            .StripHtml(oJob.StripHtmlFromLabels)
                                        };
                                    }
                                }
                                else
                                {// Recode not needed because the AssignLabelsByItemIndex option is not checked
                                    oSingleOptionsByValue[iOption] = new ExportSymbol.ValueLabel
                                    {
                                        Value = iOption + 1,
                                        Label = oList[iOption].GetInternalLabelOrDisplayText()
                                        .StripHtml(oJob.StripHtmlFromLabels)
                                    };
                                }
                            }
                            // Create a list of values and associated labels to serve as the value labels
                            // (Copy the values from the sorted dictionary, which is ordered by value)
                            return oSingleOptionsByValue.Values.ToList();
                        }
                        else
                        {
                            return null;
                        }
                    };
                    oSymbolTable.Add(oSymbol);
                    break;
            }
            // Runs for every select type; the Other Specify suffix is appended to the field type
            // once, before the loop, so all text symbols share it.
            if (parentList != null)
            {
                strUploadType += " Other Specify";

                foreach (var otherSpecifyIndex in parentList.OtherSpecifyIndexes)
                {
                    oSymbol = new UploadSymbol()
                    {
                        SymbolUse = enumType,
                        Name = $"{Name}_{otherSpecifyIndex + 1}_other{strLoopSuffix}",
                        UploadType = "text",
                        IsGeneratable = true,
                        Verifier = new OtherSpecifyVerifier(strUploadType, parentList[otherSpecifyIndex]),
                        Owner = this
                    };
                    progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {oSymbol.Name}"));
                    oSymbol.ToExportSymbolArgs = new object[]{ oSymbol.Name, parentList, otherSpecifyIndex, strLoopSuffix };
                    oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        var strSymbolName = (string)oValues[0];
                        PredefinedList paramList = (PredefinedList)oValues[1];
                        int openEndIndex = (int)oValues[2];
                        string strOtherLoopSuffix =(string)oValues[3];

                        var oNewExportSymbol = new ExportSymbol();
                        var listItem = paramList[openEndIndex];

                        // The exported name uses the item's one-based number, or its recode value
                        // when a recode map is given, while the data tag keeps the upload name
                        // from the args.
                        int iValue = openEndIndex + 1;
                        if (oRecodeMap != null)
                        {	// note: CBC systematically assigns loop recodes
                            strOtherLoopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strOtherLoopSuffix);
                            iValue = oRecodeMap.GetRecodeValue(paramList, Name, openEndIndex).RecodeValue;
                        }
                        oNewExportSymbol.Name = Name + "_" + iValue + "_other" + strOtherLoopSuffix;
                        oNewExportSymbol.ExportType = ExportFieldType.String;
                        if (oJob.FixedWidths)
                        {
                            // Fixed width is the maximum length allowed for the item's typed
                            // answer.
                            oNewExportSymbol.Width = listItem.RespondentSpecifyMaxChars;
                        }
                        oNewExportSymbol.VariableLabel = GetExportVariableLabel(oNewExportSymbol.Name, oJob, listItem.GetInternalLabelOrDisplayText() + " ");
                        oNewExportSymbol.DataTags.Add(strSymbolName);
                        return (new[] { oNewExportSymbol }).ToList();
                    };
                    oSymbolTable.Add(oSymbol);
                }
            }

            // Builds "name - " followed by whichever header, question and additional texts the
            // job's label flags select, each followed by a space. For example, with Header1 and
            // Question set: "Q1 - Intro Which colors? ". HTML is stripped at the end when the job
            // asks for it.
            string GetExportVariableLabel(string strSymbolPrefix, ICreateExportSymbols oJob, string strAdditionalText = "")
            {
                string strLabel = strSymbolPrefix + " - ";
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
                {
                    strLabel += Header1Text.Text + " ";
                }
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
                {
                    strLabel += Header2Text.Text + " ";
                }
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Question))
                {
                    strLabel += QuestionText.Text + " ";
                }
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Additional))
                {
                    strLabel += strAdditionalText;
                }
                if (oJob.StripHtmlFromLabels)
                {
                    strLabel = strLabel.StripHtml(true);
                }
                return strLabel;
            }
        }
        	
        /// <summary>
        /// This question manages no names beyond its own, so both hooks do nothing.
        /// </summary>
        public void GetAdditionalNames(List<String> oManagedNames, List<Int32> oNameTypes) {}
        public void RenameAdditionalNames(Hashtable oNames) {}

        /// <summary>
        /// Appends verification results for every script-bearing text, the check count expressions,
        /// the list link, column and check limits, and the skips. Errors are collected, not thrown,
        /// so one problem does not hide the others.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page, ErrorQueryResultList errorQueryResults)
        {
            PredefinedList pList = null;
            Boolean continueVerification = true;
            var strPrefix = "Question '" + Name + "' - ";

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, strPrefix + "Header 1 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, strPrefix + "Header 2 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(QuestionText.Text, strPrefix + "Question Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, strPrefix + "Footer - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, strPrefix + "Error Text - ", true));

            if (SelectType == SelectQuestionInputType.COMBO)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(ComboDefaultText, strPrefix + "Dropdown Default Text - ", true));
            }
            // The min and max check expressions are verified only when a range is used; with NONE
            // they are ignored.
            if ((SelectType == SelectQuestionInputType.CHECK) && (CheckVerType == CheckVerificationType.RANGE))
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinChecks, strPrefix + "Minimum Checks - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxChecks, strPrefix + "Maximum Checks - ", true));
            }

            var lt = lighthouseProject.ListManager;
            // The list must exist under its exact name; its parent list then provides the item
            // count used by the limit checks below.
            var oList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ListName);

            if (oList != null)
            {
                errorQueryResults.AddRange(oList.CheckEmptyQuestionList(Name, lighthouseProject.ListManager));

                // Get the parent list that contains this list
                pList = lt.GetParentListByNameOrDefault(oList.Name);

                // A list without a parent list skips the count checks without adding an error of
                // its own here.
                if (pList == null)
                {
                    continueVerification = false;
                }
            }
            else
            {
                continueVerification = false;
                errorQueryResults.Add(
                    new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "A list must be specified."));
            }

            if (continueVerification)
            {
                // The max-checks limit is compared only when MaxChecks reads as a plain number; an
                // expression can't be compared until run time. For example, 6 against a five-item
                // parent list is an error.
                if ((SelectType == SelectQuestionInputType.CHECK) && (CheckVerType == CheckVerificationType.RANGE) &&
                    MaxChecks.IsDouble(false) && (int.Parse(MaxChecks) > pList.Count))
                {
                    errorQueryResults.Add(
                        new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "Check Box Settings - The maximum checks must be less than or equal to the number of items in the list (or parent list)."));
                }
                // Dropdowns are exempt because they have no column layout; six columns for a
                // five-item list is an error.
                if ((SelectType == SelectQuestionInputType.CHECK) || (SelectType == SelectQuestionInputType.RADIO))
                {
                    // Check Box and Radio Button questions need to make sure the number of columns is not greater than the number
                    // of items in the list (or the list's parent)
                    if (NumColumns > pList.Count)
                    {
                        errorQueryResults.Add(
                            new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "Settings - The number of columns must be less than or equal to the number of items in the list (or parent list)."));
                    }
                }
            }
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, strPrefix + "HTML <head> Tag - ", true));

            // Verify the JavaScript Verification code
            if (CallJavaScript)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, strPrefix + "JavaScript - ", true));
            }

            // The skip source is set to the current name before verifying so its messages and
            // checks refer to this question.
            _skipList.SetSkipsFrom(Name);
            _skipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, strPrefix);
        }

        #region IDataOwner implementation

        public bool HasQstObject => true;
        public int QstOffset { get; set; }

        /// <summary>
        /// Builds the Qst "Select" dictionary for this question. The select type maps to a type
        /// string, script-bearing texts are converted with the project's authoring symbol table,
        /// and optional keys are added only when their settings apply.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            var qstType = "";
            var lt = lighthouseProject.ListManager;

            var qd = new QstItemDictionary("Select");
            switch (SelectType)
            {
                case SelectQuestionInputType.RADIO:
                    qstType = "radio";
                    break;
                case SelectQuestionInputType.COMBO:
                    qstType = "combo";
                    break;
                case SelectQuestionInputType.CHECK:
                    qstType = "check";
                    break;
            }

            qd.Add("type", new QstString(qstType));
            qd.Add("list_name", new QstString(ListName));
            // Put Check Boxes' MinChecks/MaxChecks and their verification
            // help text in later in this function, after we determine
            // whether to include the Randomize Response Options passed parameter.

            if (SelectType != SelectQuestionInputType.COMBO)
            {
                // Column count is sent for radio and check box layouts only, the same types whose
                // columns StudyVerify checks.
                qd.Add("cols", new QstInteger(NumColumns));
            }
            if (QuestWidth != "")
            {
                qd.Add("quest_width", new QstString(QuestWidth));
            }
            if (SelectType == SelectQuestionInputType.RADIO ||
                SelectType == SelectQuestionInputType.CHECK)
            {
                qd.Add("options_format", RespOptFormat.GetQstObjectPostFormat());
            }

            if (CallJavaScript)
            {
                var qd2 = new QstItemDictionary("Jscript");
                qd2.Add("call_order", new QstString(JavaScriptCallOrder.ToDescription()));
                qd2.Add("code", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                qd.Add("js_custom", qd2);
            }
            if (HtmlHead.Trim() != "")
            {
                qd.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            var oList = lt.FirstOrDefault(x => x.Name == ListName);
            if (oList != null)
            {
                // Randomization is emitted only for predefined lists.
                if ((oList.ListType == QListType.Predefined) && RandomizeRespOpts)
                {
                    qd.Add("rand_resp_opts", new QstInteger(1));
                }
            }

            // randomize response items option for check boxes - assuming it hasn't already been added for the dropdown
            if ((RandomizeRespOpts) && (lt.FirstOrDefault(x => x.Name == ListName)?.ListType == QListType.Predefined))
            {
                qd.Add("rand_resp_opts", new QstInteger(1));
            }

            // Put Dropdown question's Default Text in here.
            if (SelectType == SelectQuestionInputType.COMBO && ComboDefaultText != "")
            {
                qd.Add("default_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ComboDefaultText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            if (RequireResponse)
            {
                qd.Add("required", new QstInteger(1));
            }

            if (SelectType == SelectQuestionInputType.CHECK)
            {
                // Put Check Boxes' MinChecks/MaxChecks verification help text in here.
                switch (CheckVerType)
                {
                    // Without a range the limits are the literal 0 and the parent list's item
                    // count, 0 when there is no list or it has no parent list.
                    case CheckVerificationType.NONE:
                        qd.Add("min", new QstString("0"));
                        // Without a range the maximum is the parent list's item count, 0 when there
                        // is no list or it has no parent list.
                        PredefinedList oPList = lt.GetParentListByNameOrDefault(ListName);
                        qd.Add("max", new QstString((oPList?.Count ?? 0).ToString()));
                        break;
                    case CheckVerificationType.RANGE:
                        // The range limits go through ScriptToEmbeddedPerl rather than
                        // EmbeddedScriptToEmbeddedPerl because they are bare expressions, which
                        // StudyVerify checks as numeric expressions.
                        qd.Add("min",
                            new QstString(ScriptMethods.ScriptToEmbeddedPerl(MinChecks, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                        qd.Add("max",
                            new QstString(ScriptMethods.ScriptToEmbeddedPerl(MaxChecks, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                        break;
                }
            }
            // Error text that is only whitespace is left out, so the default error text applies.
            if (ErrorString.Trim() != "")
            {
                qd.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            qd.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qd.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qd.Add("body", QuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qd.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            return qd;
        }

        /// <summary>
        /// Builds the page list entry, keyed by the global quest-name lookup expression. Pre and
        /// post skips are added only when that kind exists, and the skips are read from the field,
        /// so their source name is not refreshed here.
        /// </summary>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            var qd = new QstNamedItemDictionary("Quest", $"$authlib::GlobalQuestNameLookup{{\"{Name}\"}}");
            qd.Add("name", new QstString(Name));
            qd.Add("type", new QstInteger(QuestionType.ToQstType()));
            qd.Add("offset", new QstOffset(QstOffset));

            var skipList = _skipList.GetSkips(SkipType.PRE_SKIP);

            if (skipList.Count > 0)
            {
                qd.Add("pre_skip", skipList.GetQstObject(scriptManager));
            }

            skipList = _skipList.GetSkips(SkipType.POST_SKIP);

            if (skipList.Count > 0)
            {
                qd.Add("post_skip", skipList.GetQstObject(scriptManager));
            }

            return qd;
        }

        #endregion

        #region IDataOwner bimplementation
        /// <summary>
        /// Every symbol of this question maps to the same list, so the symbol argument is not used.
        /// </summary>
        public string GetListName(ILighthouseProject lighthouseProject, string symbol)
        {
            return ListName;
        }
        #endregion IDataOwner bimplementation

        #region IExportable implementation

        /// <summary>
        /// Always yields exactly one name, even an empty string when no list is linked.
        /// </summary>
        public IEnumerable<string> GetUsedLists()
        {
            yield return ListName;
        }

        public DataCategory Category => DataCategory.Select;

        /// <summary>
        /// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Value labels come from the parent list's item count with no recoding. Check boxes get
        /// Unchecked/Checked, and radio and dropdown get 1 to n with item texts, for example 1 for
        /// the first item. Names ending in _other, a missing or empty parent list, or any other
        /// select type return null.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            if (!exportName.EndsWith("_other"))
            {
                var pList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ListName);
                if (pList?.Count > 0)
                {
                    switch (SelectType)
                    {
                        case SelectQuestionInputType.CHECK:
                            return new[]
                            {
                                new ExportSymbol.ValueLabel {Value = 0, Label = "Unchecked"},
                                new ExportSymbol.ValueLabel {Value = 1, Label = "Checked"}
                            };
                        case SelectQuestionInputType.RADIO:
                        case SelectQuestionInputType.COMBO:
                            var valueLabels = new List<ExportSymbol.ValueLabel>();
                            for (var i = 0; i < pList.Count; i++)
                            {
                                valueLabels.Add(new ExportSymbol.ValueLabel {Value = i + 1, Label = pList[i].GetInternalLabelOrDisplayText()});
                            }

                            return valueLabels;
                    }
                }
            }

            return null;
        }

        #endregion IExportable implementation
    }
}
