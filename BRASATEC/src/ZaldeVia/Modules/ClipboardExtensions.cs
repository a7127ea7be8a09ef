/*
 * Copies objects that turn themselves into XML onto the clipboard, reads them back as typed
 * objects, and pastes clipboard questions with their lists into a survey project. A copy collects
 * each object's element, plus optional text lines, into a clipboard data object built with the
 * project's file path. A read either selects root elements by a name that the target type
 * declares, or passes every root element to a caller's converter. A paste builds questions and
 * lists from the XML and checks the license. It then settles names in the project's name manager
 * in a fixed order: predefined lists, constructed lists, questions, then extra question names.
 * Only after that are the lists added and the questions inserted. List renaming runs only when the
 * clipboard's source study differs from the target project's file path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.Extensions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Modules
{
    internal static class ClipboardExtensions
    {
        /// <summary>
        /// Returns whatever SetClipboardData reports. XML elements are added in the order the
        /// sequence yields them.
        /// </summary>
        public static bool CopyObjectsToClipboard(
            this ILighthouseProject lighthouseProject,
            IEnumerable<IClipboardXml> xmlClipboardables,
            IEnumerable<string> textClipboardables = null)
        {
            // The paste method below compares a clipboard's SourceStudy with a project's
            // ProjectFilePath to decide whether pasted list names must be made unique.
            var sawtoothClipboard = new SawtoothClipboardData(lighthouseProject.ProjectFilePath);

            foreach (var c in xmlClipboardables)
                sawtoothClipboard.Xml.Add(c.GetElement());

            // A null sequence leaves the text alone. Text lines are appended to any existing Text,
            // joined by "\n", so ["a", "b"] adds "a\nb". An empty sequence appends an empty string
            // and changes nothing.
            if (textClipboardables != null)
                sawtoothClipboard.Text += string.Join("\n", textClipboardables);

            return sawtoothClipboard.SetClipboardData();
        }

        /// <summary>
        /// T must declare a public field named ClipboardXmlElementName that holds a string. Only
        /// root elements with exactly that name become objects; other elements are ignored.
        /// </summary>
        public static List<T> GetObjectsFromClipboard<T>()
            where T : IClipboardXml, new()
        {
            var sawtoothClipboard = new SawtoothClipboardData();
            sawtoothClipboard.GetClipboardData();

            var items = new List<T>();

            // When the clipboard holds no XML, an empty list is returned rather than null.
            if (sawtoothClipboard.Xml != null)
            {
                // A throwaway instance is created only to read the field through reflection.
                // GetValue with an instance works whether the field is static or instance.
                var xmlElementName = (string)typeof(T).GetField("ClipboardXmlElementName").GetValue(new T());
                var clipboardItems = sawtoothClipboard.Xml.Elements(xmlElementName);

                foreach (var item in clipboardItems)
                {
                    var val = new T();
                    val.SetElement(item);
                    items.Add(val);
                }
            }

            return items;
        }

        /// <summary>
        /// Every root element goes to the converter, which may return null to skip it. SetElement
        /// is called on each returned object afterwards, so the converter only needs to create an
        /// object of the right type.
        /// </summary>
        public static List<T> GetObjectsFromClipboard<T>(Converter<XElement, T> xmlToObjectConverter)
            where T : IClipboardXml
        {
            var sawtoothClipboard = new SawtoothClipboardData();
            sawtoothClipboard.GetClipboardData();

            var items = new List<T>();

            if (sawtoothClipboard.Xml != null)
            {
                var clipboardItems = sawtoothClipboard.Xml.Elements();

                foreach (var item in clipboardItems)
                {
                    var pastedItem = xmlToObjectConverter(item);

                    if (pastedItem != null)
                    {
                        pastedItem.SetElement(item);
                        items.Add(pastedItem);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Returns null after a beep when the clipboard has no XML or yields no questions, and
        /// returns null after a dialog when the license refuses. A name that cannot be registered
        /// throws an Exception. Otherwise it returns the inserted questions in clipboard order.
        /// clipboardXmlElementName names the single container element that holds the question
        /// elements.
        /// </summary>
        public static List<IQuestion> PasteIntoSurveyFromClipboard(
            this ISawtoothClipboardData clipboard,
            ILighthouseProject lighthouseProject,
            string clipboardXmlElementName,
            int insertIndex,
            string singlePasteModeNewQuestionName = null)
        {
            // Runs after the question names are final. For each question it registers the extra
            // names the question reports, together with their parallel name types. Any name the
            // manager changes is collected as an old-to-new map, and the question renames those
            // names itself.
            void RegisterAdditionalNames(IList<IQuestion> questions, NameManager nameManager)
            {
                var name = "";
                var newName = "";

                var namesToAdd = new List<string>();
                var namesTypesToAdd = new List<int>();
                var nameMap = new Hashtable();

                foreach (var question in questions)
                {
                    // The buffers are shared across questions and cleared each time, so one
                    // question's renames never reach the next.
                    namesToAdd.Clear();
                    namesTypesToAdd.Clear();
                    nameMap.Clear();

                    question.GetAdditionalNames(namesToAdd, namesTypesToAdd);

                    for (var i = 0; i < namesToAdd.Count; i++)
                    {
                      // The first out value from AddUnique is used as the error text in the
                      // message. namesTypesToAdd must have at least as many entries as namesToAdd.
                      if (!nameManager.AddUnique(namesToAdd[i], (NameType)namesTypesToAdd[i], out name, out newName, false))
                          throw new Exception(
                            string.Format(
                              "The question named '{0}' was not able to be pasted due to the following error:\n\n{1}",
                              question.Name, name));

                        // Names kept as they are stay out of the map, so a question with no
                        // changes never receives a RenameAdditionalNames call.
                        if (namesToAdd[i] != newName)
                            nameMap.Add(namesToAdd[i], newName);
                    }

                    if (nameMap.Count > 0)
                        question.RenameAdditionalNames(nameMap);
                }
            }

            // Constructed lists whose Parent equals the old name are pointed at the new name, so
            // they still refer to a predefined list after it has been renamed.
            void HandleRenameParentLists(string oldName, string newName, IList<ConstructedList> lists)
            {
                foreach (var list in lists)
                {
                    if (list.Parent != oldName) continue;
                    // Crack open the list and change the parent reference

                    list.Parent = newName;
                }
            }

            // Sends a ListNameChangedEvent to the pasted questions only, with the project passed
            // under the key "ILighthouseProject". Questions already in the project are not
            // notified.
            void HandleRenameListInQuests(ILighthouseProject ctl, string oldName, string newName, IList<IQuestion> questions)
            {
                var arg = new Dictionary<string, object> { { nameof(ILighthouseProject), ctl } };
                var msg = new ListNameChangedEvent
                {
                    OldListName = oldName,
                    NewListName = newName
                };

                foreach (var question in questions)
                    question.ProcessMessage(msg, arg);
            }

            // Maps an XML element name to a new, empty question. Unknown names give null, which
            // the extract loop below skips. "question" maps to a page break.
            IQuestion ClipboardXmlNameToQuestion(string xmlElementName)
            {
                IQuestion result;
                switch (xmlElementName)
                {
                    case "constantSumQuestion":
                        result = new ConstantSumQuestion();
                        break;
                    case "freeFormatQuestion":
                        result = new FreeFormatQuestion();
                        break;
                    case "gridQuestion":
                        result = new GridQuestion();
                        break;
                    case "numericQuestion":
                        result = new NumericQuestion();
                        break;
                    case "openEndQuestion":
                        result = new OpenEndQuestion();
                        break;
                    case "quotaQuestion":
                        result = new QuotaQuestion();
                        break;
                    case "rankingQuestion":
                        result = new RankingQuestion();
                        break;
                    case "selectQuestion":
                        result = new SelectQuestion();
                        break;
                    case "terminateLinkQuestion":
                        result = new TerminationQuestion();
                        break;
                    case "textQuestion":
                        result = new TextQuestion();
                        break;
                    case "question":
                        result = new PageBreak();
                        break;
                    case "semanticDifferentialQuestion":
                        result = new SemanticDiffQuestion();
                        break;
                    case "customQuestion":
                        result = new CustomQuestion();
                        break;
                    default:
                        result = null;
                        break;
                }

                return result;
            }

            var pastedQuestions = new List<IQuestion>();

            // GetClipboardData fills Xml; a null Xml means there is nothing to paste.
            clipboard.GetClipboardData();

            if (clipboard.Xml == null)
            {
                SystemSounds.Beep.Play();
                return null;
            }

            var questions = new List<IQuestion>();

            var constructedLists = new List<ConstructedList>();
            var predefinedLists = new List<PredefinedList>();

            // Index i of each flag list records whether name i has already been registered in the
            // name manager. Each entry starts as false, alongside its question or list.
            var questionAddedNameToProject = new List<bool>();
            var constructedListAddedNameToProject = new List<bool>();
            var predefinedListAddedNameToProject = new List<bool>();

            // Extract questions
            var xmlNode = clipboard.Xml.Elements(clipboardXmlElementName);
            // Exactly one container element is required. Zero or several leave questions empty,
            // which leads to the beep and null return below.
            if (xmlNode.Count() == 1)
            {
                // Only child elements are read, so a non-element node such as a comment is
                // ignored.
                foreach (var subNode in xmlNode.First().Elements())
                {
                    // LocalName ignores any XML namespace. Element names the mapper does not know
                    // are skipped.
                    var question = ClipboardXmlNameToQuestion(((XElement)subNode).Name.LocalName);
                    if (question == null) continue;
                    question.SetElement((XElement)subNode);

                    // Every extracted question gets this name. With two questions, the first keeps
                    // it if it is free, and the second fails the equality check and is renamed in
                    // the later AddUnique pass.
                    if (singlePasteModeNewQuestionName != null)
                    {
                        question.Name = singlePasteModeNewQuestionName;
                    }

                    questions.Add(question);
                    questionAddedNameToProject.Add(false);
                }
            }

            // Extract lists
            var listManager = new ListManager();
            {
                // The "lists" element sits beside the question container. A separate ListManager
                // is used only to parse it.
                var clipboardList = clipboard.Xml.Element("lists");

                if (clipboardList != null)
                {
                    listManager.SetElement(clipboardList);

                    // Lists are split by type, and any other list type throws. This happens before
                    // any name is registered, so the project is still unchanged at that point.
                    foreach (var qlist in listManager)
                    {
                        if (qlist is PredefinedList predefinedList)
                        {
                            predefinedLists.Add(predefinedList);
                            predefinedListAddedNameToProject.Add(false);
                        }
                        else if (qlist is ConstructedList constructedList)
                        {
                            constructedLists.Add(constructedList);
                            constructedListAddedNameToProject.Add(false);
                        }
                        else
                        {
                            throw new NotImplementedException("Unknown list type.");
                        }
                    }
                }
            }

            // Lists alone are not pasted; questions must be present.
            if (questions.Count == 0)
            {
                SystemSounds.Beep.Play();
                return null;
            }

            // Check license to see if questions can be added to the project
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.AllowAddQuestions(
              lighthouseProject, questions.Count))
            {
                string errorMessage;

                // IsLicensed chooses between the license-size message and the demo-study message.
                var isLicensed = LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(lighthouseProject);

                errorMessage =
                    isLicensed
                        ? "The question(s) cannot be pasted because of the license size.  Please contact your company's license administrator, or contact Northwind Research to upgrade the license size."
                        : "The question(s) cannot be pasted into this demo study because of the study size.  Please contact your company's license administrator, or contact Northwind Research to purchase Lighthouse Studio.";

                LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage, "Lighthouse Studio");
                return null;
            }

            // Check all of predefined list names to make sure they are truly unique
            if (clipboard.SourceStudy != lighthouseProject.ProjectFilePath)
            {
                // First pass: a name counts as free when TryGetUnique returns it unchanged, and
                // such names are registered at once. Colliding names are left for a later
                // AddUnique pass. Because every free pasted name is registered first, a generated
                // name cannot land on another pasted item's own name.
                for (var i = 0; i < predefinedLists.Count; i++)
                {
                    var oldName = predefinedLists[i].Name;
                    if (lighthouseProject.NameManager.TryGetUnique(oldName, NameType.List, out var error, out var newName) == false)
                        throw new Exception(
                            $"The associated predefined list named '{oldName}' was not able to be pasted due to the following error:\n\n{error}");

                    // A changed name means the original is taken, so this list's flag stays false.
                    if (oldName != newName) continue;

                    if (lighthouseProject.NameManager.TryAdd(oldName, NameType.List, out error, true) == false)
                        throw new Exception(
                            $"The associated predefined list named '{oldName}' was not able to be pasted due to the following error:\n\n{error}");

                    predefinedListAddedNameToProject[i] = true;
                }
            }

            // Check all of constructed list names to make sure they are truly unique
            if (clipboard.SourceStudy != lighthouseProject.ProjectFilePath)
            {
                // Constructed lists share the NameType.List namespace with predefined lists. A
                // predefined list registered above can therefore make a constructed list's name
                // collide.
                for (var i = 0; i < constructedLists.Count; i++)
                {
                    var oldName = constructedLists[i].Name;
                    if (lighthouseProject.NameManager.TryGetUnique(oldName, NameType.List, out var error, out var newName) == false)
                        throw new Exception(
                            "The associated constructed list named '" + oldName +
                            "' was not able to be pasted due to the following error:\n\n" + error);

                    if (oldName != newName) continue;

                    if (lighthouseProject.NameManager.TryAdd(oldName, NameType.List, out error, true) == false)
                        throw new Exception(
                            $"The associated constructed list named '{oldName}' was not able to be pasted due to the following error:\n\n{error}");

                    constructedListAddedNameToProject[i] = true;
                }
            }

            // Check all of question names to make sure they are truly unique
            for (var i = 0; i < questions.Count; i++)
            {
                var oldName = questions[i].Name;
                // Page breaks are registered as NameType.PageBreak and every other question as
                // NameType.Question. Question names are checked even when pasting into the source
                // study.
                var nameType = questions[i].QuestionType == QuestionType.PageBreak
                    ? NameType.PageBreak
                    : NameType.Question;

                if (lighthouseProject.NameManager.TryGetUnique(oldName, nameType, out var error, out var newName) == false)
                    throw new Exception(
                        $"The question named '{oldName}' was not able to be pasted due to the following error:\n\n{error}");

                if (oldName != newName) continue;

                if (lighthouseProject.NameManager.TryAdd(oldName, nameType, out error, true) == false)
                    throw new Exception(
                        $"The question named '{oldName}' was not able to be pasted due to the following error:\n\n{error}");

                questionAddedNameToProject[i] = true;
            }

            // Lists that need names remedied from another study for parity
            if (clipboard.SourceStudy != lighthouseProject.ProjectFilePath)
            {
                // Second pass for lists whose names collided. AddUnique picks and registers a new
                // name. The old name is then replaced in the constructed lists' Parent references
                // and in the pasted questions before the list itself is renamed.
                for (var i = 0; i < predefinedLists.Count; i++)
                {
                    if (predefinedListAddedNameToProject[i] == false)
                    {
                        var currentName = predefinedLists[i].Name;
                        if (lighthouseProject.NameManager.AddUnique(currentName, NameType.List, out var error,
                              out var newName, false) == false)
                            throw new Exception(
                                $"The associated predefined list named '{currentName}' was not able to be pasted due to the following error:\n\n{error}");

                        HandleRenameParentLists(currentName, newName, constructedLists);
                        HandleRenameListInQuests(lighthouseProject, currentName, newName, questions);

                        predefinedLists[i].Name = newName;
                        predefinedListAddedNameToProject[i] = true;
                    }
                }
            }

            if (clipboard.SourceStudy != lighthouseProject.ProjectFilePath)
            {
                for (var i = 0; i < constructedLists.Count; i++)
                {
                    if (constructedListAddedNameToProject[i] == false)
                    {
                        var currentName = constructedLists[i].Name;
                        if (lighthouseProject.NameManager.AddUnique(currentName, NameType.List, out var error,
                              out var newName, false) == false)
                            throw new Exception(
                                $"The Constructed List named '{currentName}' was not able to be pasted due to the following error:\n\n{error}");

                        // Only the pasted questions are told about a constructed list rename; no
                        // Parent references are changed here.
                        HandleRenameListInQuests(lighthouseProject, currentName, newName, questions);

                        constructedLists[i].Name = newName;
                        constructedListAddedNameToProject[i] = true;
                    }
                }
            }

            // Questions that need names remedied from another study for parity
            for (var i = 0; i < questions.Count; i++)
            {
                // Colliding questions are renamed without notifying other questions.
                if (questionAddedNameToProject[i] == false)
                {
                    var currentName = questions[i].Name;
                    var nameType = questions[i].QuestionType == QuestionType.PageBreak
                        ? NameType.PageBreak
                        : NameType.Question;
                    if (lighthouseProject.NameManager.AddUnique(currentName, nameType, out var error, out var newName,
                          false) == false)
                        throw new Exception(
                            $"The question named '{currentName}' was not able to be pasted due to the following error:\n\n{error}");

                    questions[i].Name = newName;
                    questionAddedNameToProject[i] = true;
                }
            }

            // This runs after every question name is final, so the error messages and renames use
            // the pasted names.
            RegisterAdditionalNames(questions, lighthouseProject.NameManager);

            // A list is added only if the project has no list with the same name. In a same-study
            // paste the lists keep their names, so copies of lists that already exist are dropped.
            foreach (var list in predefinedLists)
                if (lighthouseProject.ListManager.Any(x => x.Name == list.Name) == false)
                    lighthouseProject.ListManager.Add(list);

            foreach (var list in constructedLists)
                if (lighthouseProject.ListManager.Any(x => x.Name == list.Name) == false)
                    lighthouseProject.ListManager.Add(list);

            // The offset keeps clipboard order: with insertIndex 3 and three questions, they are
            // inserted at 3, 4 and 5.
            for (var i = 0; i < questions.Count; i++)
            {
                // Questions should be inserted at the selected index
                lighthouseProject.QuestionManager.Insert(insertIndex + i, questions[i]);
                pastedQuestions.Add(questions[i]);
            }

            return pastedQuestions;
        }
    }
}
