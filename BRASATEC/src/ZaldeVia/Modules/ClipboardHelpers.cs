/*
 * Moves survey objects between the Windows clipboard and a project through a SawtoothClipboardData
 * wrapper that carries XML, plain text and the path of the source study. Copying gathers each
 * object's XML element into one wrapper tagged with the current project path. Reading turns child
 * elements back into objects, either by a type's element name or by a converter the caller
 * supplies. Pasting into a survey rebuilds questions and their lists from the clipboard and checks
 * the license. It then resolves name clashes through a NameManager in a fixed order (lists, then
 * questions, then each question's additional names) and only after that inserts lists and
 * questions into the project. A wait cursor is shown while these operations run.
 */
namespace BRASATEC.ZaldeVia.Modules
{
	#region using ...

	using Desktop.Application.Abstractions;
	using Desktop.Licensing.LicenseManager;
	using Desktop.Wpf.Lighthouse.DialogService.Abstractions;
	using LighthouseStudio.Core.Classes.MessageEvents;
	using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
	using BRASATEC.Extensions.Core;
	using BRASATEC.Shared.MessageEvents.Abstractions;
	using BRASATEC.ZaldeVia.Classes;
	using BRASATEC.ZaldeVia.Extensions;
	using BRASATEC.ZaldeVia.Interfaces;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Media;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Xml.Linq;
	using IClipboardXml = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IClipboardXml;

	#endregion using ...

	/// <summary>
	/// Static helpers with no fields, so calls share no state beyond the system clipboard and the
	/// objects passed in.
	/// </summary>
	[Obsolete("Refactor to extension methods, etc.")]
	internal static class ClipboardHelpers
	{
		#region Public Methods

		/// <summary>
		/// Clearing first removes every format left from an earlier copy, so only the new data
		/// object remains. An ExternalException, raised by the Windows Forms clipboard when it
		/// cannot be opened, is swallowed, so the call then returns without setting anything.
		/// </summary>
		public static void SetDataObject(object dataObject)
		{
			try
			{
				Clipboard.Clear();
				Clipboard.SetDataObject(dataObject);
			}
			catch (ExternalException) { }
		}

		/// <summary>
		/// The project file path stored with the data lets a later paste compare it with
		/// SourceStudy and recognise a paste back into the same project. Text items, if given, are
		/// joined one per line and appended to any text the wrapper already holds. The result is
		/// whatever SetClipboardData reports.
		/// </summary>
		public static bool CopyObjectsToClipboard(ILighthouseProject lighthouseProject, IEnumerable<IClipboardXml> xmlClipboardables, IEnumerable<string> textClipboardables = null)
		{
			var oldHourglass = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			//create the clipboard
			SawtoothClipboardData clipboard = new SawtoothClipboardData(lighthouseProject.ProjectFilePath);

			foreach (var item in xmlClipboardables)
			{
				clipboard.Xml.Add(item.GetElement());
			}

			if (textClipboardables != null)
			{
				clipboard.Text += string.Join(Environment.NewLine, textClipboardables);
			}

			var copied = clipboard.SetClipboardData(null);

			Cursor.Current = oldHourglass;
			return copied;
		}

		/// <summary>
		/// Requires T to expose a public field named ClipboardXmlElementName. Its value, read by
		/// reflection from a fresh instance, selects which child elements of the clipboard XML are
		/// read. Each matching element becomes a new T loaded with SetElement. An empty list comes
		/// back when the clipboard holds no XML or no element matches.
		/// </summary>
		public static List<T> GetObjectsFromClipboard<T>() where T : IClipboardXml, new()
		{
			var oldHourglass = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			var clipboard = new SawtoothClipboardData(null);
			clipboard.GetClipboardData();

			List<T> xmlClipboardables = new List<T>();

			if (clipboard.Xml != null)
			{
				var xmlElementName = (string)typeof(T).GetField("ClipboardXmlElementName").GetValue(new T());
				foreach (var element in clipboard.Xml.Elements(xmlElementName))
				{
					var clipboardable = new T();
					clipboardable.SetElement(element);
					xmlClipboardables.Add(clipboardable);
				}
			}

			Cursor.Current = oldHourglass;

			return xmlClipboardables;
		}

		/// <summary>
		/// Unlike the other overload, every child element is offered to the converter, which picks
		/// the concrete type; a null result skips that element. SetElement is called here after
		/// conversion, so the converter only has to create the object, not load it.
		/// </summary>
		public static List<T> GetObjectsFromClipboard<T>(Converter<XElement, T> xmlToObjectConverter) where T : IClipboardXml
		{
			var oldHourglass = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			var clipboard = new SawtoothClipboardData(null);
			clipboard.GetClipboardData();

			List<T> xmlClipboardables = new List<T>();

			if (clipboard.Xml != null)
			{
				foreach (var element in clipboard.Xml.Elements())
				{
					var clipboardable = xmlToObjectConverter(element);
					if (clipboardable != null)
					{
						clipboardable.SetElement(element);
						xmlClipboardables.Add(clipboardable);
					}
				}
			}

			Cursor.Current = oldHourglass;

			return xmlClipboardables;
		}

		/// <summary>
		/// This function 
		/// 1) fixes any question renaming due to existing question names,
		/// 2) registers the questions with the NameManager,
		/// 3) inserts the questions into the questions
		/// 
		/// WARNING: THIS FUNCTION CAN CREATE NEW QUESTIONS WITH ZERO COMPILE INFO
		/// </summary>
		/// <param name="dialogService"></param>
		/// <param name="clipboard"></param>
		/// <param name="lighthouseProject"></param>
		/// <param name="insertIndex"></param>
		/// <param name="singlePasteModeNewQuestionName"></param>
		/// <returns></returns>
		public static List<IQuestion> PasteIntoSurveyFromClipboard(IDialogService dialogService,
				ILicenseManager licenseManager,
				ISawtoothClipboardData clipboard,
				ILighthouseProject lighthouseProject,
				NameManager nameManager,
				string clipboardXmlElementName,
				int insertIndex,
				string singlePasteModeNewQuestionName = null)
		{
			// make sure we set the additional names of the questions to be unique,
			// throw if we were unable to accomplish this
			void RegisterAdditionalNames(IList<IQuestion> questions, NameManager manager)
			{
				string strErr = "";
				string strNewName = "";
				var names = new List<string>();
				var types = new List<int>();
				var renames = new Hashtable();
				// Names and their NameType codes come back as two parallel lists, refilled for
				// each question. Every changed name is recorded old to new, so the question can
				// rewrite its own references in one RenameAdditionalNames call; a question with no
				// changes is left untouched.
				foreach (var question in questions)
				{
					names.Clear();
					types.Clear();
					renames.Clear();

					question.GetAdditionalNames(names, types);

					for (int k = 0; k < names.Count; k++)
					{
						if (!manager.AddMangleIfVerified(names[k], (NameType)types[k], out strErr,
															out strNewName))
						{
							throw new Exception(
								$"The question named '{question.Name}' was not able to be pasted due to the following error:\n\n{strErr}");
						}

						if (names[k] != strNewName)
						{
							renames.Add(names[k], strNewName);
						}
					}

					//send the newly resolved names to the question
					if (renames.Count > 0)
						question.RenameAdditionalNames(renames);
				}
			}

			// Repoints constructed lists whose Parent is the renamed list, so they keep following
			// it; it is used only when a predefined list is renamed.
			void HandleRenameParentLists(string oldName, string newName, IList<ConstructedList> lists)
			{
				foreach (var list in lists)
				{
					if (list.Parent == oldName)
					{
						list.Parent = newName;
					}
				}
			}

			// Sends a ListNameChangedEvent to every pasted question, passing the project in the
			// sender dictionary under the key "ILighthouseProject", so each question can update
			// its own references to the renamed list.
			void HandleRenameListInQuests(ILighthouseProject project, string oldName, string newName, IList<IQuestion> questions)
			{
				var sendByDict = new Dictionary<string, object>
				{
					{ "ILighthouseProject", project }
				};
				var messageEvent = new ListNameChangedEvent { OldListName = oldName, NewListName = newName };

				foreach (var question in questions)
				{
					question.ProcessMessage(messageEvent, sendByDict);
				}
			}

			// Maps clipboard element names to question types. The element "question" becomes a
			// PageBreak. Unknown names return null, and the caller then skips them.
			IQuestion ClipboardXmlNameToQuestion(string xmlElementName, ILighthouseProject project, IDialogService d)
			{
				switch (xmlElementName)
				{
					case "constantSumQuestion":
						return new ConstantSumQuestion();
					case "freeFormatQuestion":
						return new FreeFormatQuestion();
					case "gridQuestion":
						return new GridQuestion();
					case "numericQuestion":
						return new NumericQuestion();
					case "openEndQuestion":
						return new OpenEndQuestion();
					case "quotaQuestion":
						return new QuotaQuestion();
					case "rankingQuestion":
						return new RankingQuestion();
					case "selectQuestion":
						return new SelectQuestion();
					case "terminateLinkQuestion":
						return new TerminationQuestion();
					case "textQuestion":
						return new TextQuestion();
					case "question":
						return new PageBreak();
					case "semanticDifferentialQuestion":
						return new SemanticDiffQuestion();

					default:
						return null;
				}
			}

			var newQuestions = new List<IQuestion>();

			//load the questions and lists from clipboard
			clipboard.GetClipboardData();
			// A clipboard without XML ends the paste at once with a beep and a null result.
			if (clipboard.Xml == null)
			{
				SystemSounds.Beep.Play();
				return null;
			}

			var selectedQuestions = new List<IQuestion>();
			var selectedConstructedLists = new List<ConstructedList>();
			var selectedPredefinedLists = new List<PredefinedList>();
			var nameChosenQuestionNamed = new List<bool>();
			var nameChosenConstructedListNamed = new List<bool>();
			var nameChosenPredefinedListNamed = new List<bool>();

			Cursor.Current = Cursors.WaitCursor;

			//read all questions in the study
			var xmlQuestions = clipboard.Xml.Elements(clipboardXmlElementName);
			// Exactly one container element named clipboardXmlElementName is accepted. With none
			// or several, no question is read and the paste ends further down with a beep. Each
			// child becomes a question through ClipboardXmlNameToQuestion, and unknown children
			// are skipped.
			if (xmlQuestions.Count() == 1)
			{
				foreach (XElement node in xmlQuestions.First().Elements())
				{
					var question = ClipboardXmlNameToQuestion(node.Name.LocalName, lighthouseProject, dialogService);
					if (question == null) continue;
					question.SetElement(node);

					// In single paste mode the given name is applied to every question read. Any
					// clash this causes is resolved later by the renaming passes.
					if (singlePasteModeNewQuestionName != null)
					{
						question.Name = singlePasteModeNewQuestionName;
					}

					selectedQuestions.Add(question);
					// Each selected question, constructed list and predefined list has a flag at
					// the same index. The flag is set once its final name has been registered with
					// the NameManager.
					nameChosenQuestionNamed.Add(false);
				}
			}

			//load the constructed and predefined lists
			var tempManager = new ListManager();
			// Lists are loaded into a separate ListManager, not the project's, so they can be
			// renamed before anything reaches the project. A list that is neither predefined nor
			// constructed aborts the paste.
			var listXml = clipboard.Xml.Element("lists");
			if (listXml != null)
			{
				tempManager.SetElement(listXml);
				foreach (IQList list in tempManager)
				{
					if (list is PredefinedList pdef)
					{
						selectedPredefinedLists.Add(pdef);
						nameChosenPredefinedListNamed.Add(false);
					}
					else if (list is ConstructedList cons)
					{
						selectedConstructedLists.Add(cons);
						nameChosenConstructedListNamed.Add(false);
					}
					else
					{
						throw new NotImplementedException("Unknown list type.");
					}
				}
			}

			//if there are no questions, exit
			if (selectedQuestions.Count == 0)
			{
				// Any lists read are dropped along with the questions. Nothing has been registered
				// with the NameManager yet, so returning here changes no state.
				SystemSounds.Beep.Play();
				Cursor.Current = Cursors.Default;
				return null;
			}

			//validate that pasted questions won't go over license count
			if (!licenseManager.AllowAddQuestions(lighthouseProject, selectedQuestions.Count))
			{
				// The license check counts all selected questions, page breaks included. It runs
				// before any name is registered, so a refusal leaves the NameManager unchanged.
				Cursor.Current = Cursors.Default;
				// verify the paste won't go over the license count
				string strMsg = licenseManager.IsLicensed(lighthouseProject)
					? "The question(s) cannot be pasted because of the license size.  Please contact your company's license administrator, or contact Contoso Research to upgrade the license size."
					: "The question(s) cannot be pasted into this demo study because of the study size.  Please contact your company's license administrator, or contact Contoso Research to purchase Lighthouse Studio.";

				dialogService.Present(strMsg, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);

				return null;
			}

			// Lists keep their names when pasted back into the study they were copied from,
			// because every list renaming pass below depends on this flag. Questions are renamed
			// in both cases.
			var isSameProjectPaste = clipboard.SourceStudy == lighthouseProject.ProjectFilePath;
			//handle predefined list names
			if (!isSameProjectPaste)
			{
				// First pass: names that do not clash are registered at once and flagged, so the
				// second pass, which generates replacements for the rest, works against a
				// NameManager that already holds every kept name. Example: if only the second of
				// two pasted lists clashes, the first keeps its name and is registered here, and
				// the second's replacement is generated after that.
				for (int j = 0; j < selectedPredefinedLists.Count; j++)
				{
					var oldListName = selectedPredefinedLists[j].Name;
					var newListName = "";
					var errStr = "";

					if (!nameManager.MangleIfVerified(oldListName, NameType.List, out errStr, out newListName))
					{
						throw new Exception($"The associated predefined list named '{oldListName}' was not able to be pasted due to the following error:\n\n{errStr}");
					}

					if (oldListName == newListName)
					{
						if (!nameManager.AddNameIfVerified(oldListName, NameType.List, out errStr))
						{
							throw new Exception($"The associated predefined list named '{oldListName}' was not able to be pasted due to the following error:\n\n{errStr}");
						}
						nameChosenPredefinedListNamed[j] = true;
					}
				}
			}

			//handle constructed list names
			if (!isSameProjectPaste)
			{
				// Same first pass as for predefined lists, flagging the constructed lists that
				// keep their names.
				for (int j = 0; j < selectedConstructedLists.Count; j++)
				{
					var oldListName = selectedConstructedLists[j].Name;
					var newListName = "";
					var errStr = "";

					if (!nameManager.MangleIfVerified(oldListName, NameType.List, out errStr, out newListName))
					{
						throw new Exception($"The associated constructed list named '{oldListName}' was not able to be pasted due to the following error:\n\n{errStr}");
					}

					if (oldListName == newListName)
					{
						if (!nameManager.AddNameIfVerified(oldListName, NameType.List, out errStr))
						{
							throw new Exception($"The associated constructed list named '{oldListName}' was not able to be pasted due to the following error:\n\n{errStr}");
						}
						nameChosenConstructedListNamed[j] = true;
					}
				}
			}

			//handle question names
			for (int i = 0; i < selectedQuestions.Count; i++)
			{
				var oldName = selectedQuestions[i].Name;
				var newName = "";
				var errStr = "";
				NameType nameType;
				// Page breaks are checked under NameType.PageBreak rather than NameType.Question.
				if (selectedQuestions[i].QuestionType == QuestionType.PageBreak)
				{
					nameType = NameType.PageBreak;
				}
				else
				{
					nameType = NameType.Question;
				}

				// Here the mangled name is only compared. Registration happens through
				// AddNameIfVerified when it equals the old name, or in the second pass otherwise.
				if (!nameManager.MangleIfVerified(oldName, nameType, out errStr, out newName))
				{
					throw new Exception($"The question named '{oldName}' was not able to be pasted due to the following error:\n\n{errStr}");
				}

				if (oldName == newName)
				{
					if (!nameManager.AddNameIfVerified(oldName, nameType, out errStr))
					{
						throw new Exception($"The question named '{oldName}' was not able to be pasted due to the following error:\n\n{errStr}");
					}
					nameChosenQuestionNamed[i] = true;
				}
			}

			//if we didn't kick out, we are doing the paste
			//go through and rename the remaining predefined lists
			if (!isSameProjectPaste)
			{
				// Second pass: each predefined list not yet flagged gets a registered replacement
				// name. The rename is pushed into constructed lists that use it as Parent and into
				// the pasted questions before the list object itself is renamed.
				for (int j = 0; j < selectedPredefinedLists.Count; j++)
				{
					if (!nameChosenPredefinedListNamed[j])
					{
						var oldListName = selectedPredefinedLists[j].Name;
						var newListName = "";
						var errStr = "";
						if (!nameManager.AddMangleIfVerified(oldListName, NameType.List, out errStr, out newListName))
						{
							throw new Exception($"The associated predefined list named '{oldListName}' was not able to be pasted due to the following error:\n\n{errStr}");
						}
						HandleRenameParentLists(oldListName, newListName, selectedConstructedLists);
						HandleRenameListInQuests(lighthouseProject, oldListName, newListName, selectedQuestions);

						selectedPredefinedLists[j].Name = newListName;
						nameChosenPredefinedListNamed[j] = true;
					}
				}
			}

			//go through and rename the remaining constructed lists
			if (!isSameProjectPaste)
			{
				// A renamed constructed list is announced only to the pasted questions; unlike
				// predefined lists, no Parent links are updated.
				for (int j = 0; j < selectedConstructedLists.Count; j++)
				{
					if (!nameChosenConstructedListNamed[j])
					{
						var oldListName = selectedConstructedLists[j].Name;
						var newListName = "";
						var errStr = "";
						if (!nameManager.AddMangleIfVerified(oldListName, NameType.List, out errStr, out newListName))
						{
							throw new Exception($"The Constructed List named '{oldListName}' was not able to be pasted due to the following error:\n\n{errStr}");
						}
						HandleRenameListInQuests(lighthouseProject, oldListName, newListName, selectedQuestions);

						selectedConstructedLists[j].Name = newListName;
						nameChosenConstructedListNamed[j] = true;
					}
				}
			}

			//go through and rename the remaining questions
			for (int i = 0; i < selectedQuestions.Count; i++)
			{
				// Questions not flagged in the first pass receive a registered replacement name.
				// This comes after the list passes, so list rename events have already reached
				// them.
				if (!nameChosenQuestionNamed[i])
				{
					var oldName = selectedQuestions[i].Name;
					var newName = "";
					var errStr = "";
					NameType nameType;
					if (selectedQuestions[i].QuestionType == QuestionType.PageBreak)
					{
						nameType = NameType.PageBreak;
					}
					else
					{
						nameType = NameType.Question;
					}

					if (!nameManager.AddMangleIfVerified(oldName, nameType, out errStr, out newName))
					{
						throw new Exception($"The question named '{oldName}' was not able to be pasted due to the following error:\n\n{errStr}");
					}

					selectedQuestions[i].Name = newName;
					nameChosenQuestionNamed[i] = true;
				}
			}

			//handle registering and renaming questions additional names
			RegisterAdditionalNames(selectedQuestions, nameManager);

			//insert the lists into the project
			foreach (var list in selectedPredefinedLists)
			{
				// A list whose name already exists in the project is not added. In a same-project
				// paste, where lists keep their names, this keeps the project's own list rather
				// than a duplicate.
				if (!lighthouseProject.ListManager.Any(x => x.Name == list.Name))
				{
					lighthouseProject.ListManager.Add(list);
				}
			}
			foreach (var list in selectedConstructedLists)
			{
				if (!lighthouseProject.ListManager.Any(x => x.Name == list.Name))
				{
					lighthouseProject.ListManager.Add(list);
				}
			}

			//insert the new questions into the project
			for (int k = 0; k < selectedQuestions.Count; k++)
			{
				// Questions are inserted at consecutive positions in clipboard order: with
				// insertIndex 3 and two questions, they land at 3 and 4.
				lighthouseProject.QuestionManager.Insert(insertIndex + k, selectedQuestions[k]);
				newQuestions.Add(selectedQuestions[k]);
			}

			// The returned list holds the inserted question objects in the order they were
			// inserted.
			return newQuestions;
		}

		#endregion Public Methods
	}
}
