/*
 * Holds a named, ordered list of ListItem entries built directly on List<ListItem>, plus print
 * settings in ListPS. Unsaved changes are tracked by the list's own flag combined with each item's
 * IsDirty. Mutators that PredefinedList redeclares set the flag; Load, Save and SetElement clear
 * it when done, and a clone starts clean. The list persists through the line-based project file
 * and clipboard XML, and renders itself into a scripting object. It also checks itself for
 * emptiness and duplicates during study verification, prints its items for documentation, and
 * follows list rename events.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;


namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// ZaldeVia defined list
    /// </summary>
    public class PredefinedList : List<ListItem>, ICloneable<PredefinedList>, System.ICloneable, IQList, ICloneable<IQList>, IMessageEventListener, IPersistProjectData, ISupportSurveyPreviewMode, IClipboardXml, IPrintSurvey, IStudyNode
    {
        /// <summary>
        /// Format string with the list name as {0}; StudyVerify uses it for both duplicate display
        /// text and duplicate internal labels.
        /// </summary>
        public const string ListHasDuplicateTextWarning = "The predefined list '{0}' has multiple items with duplicate text. Edit display text to be unique or create unique internal labels to resolve the ambiguity.";

        /// <summary>
        /// String - list name
        /// </summary>
        private string _listName = string.Empty;

        /// <summary>
        /// Boolean - We need a flag because we are overriding Add, Clear and RemoveAt.
        /// </summary>
        bool _isDirty;

        /// <summary>
        /// Current File Version.
        /// </summary>
        const int CurrentFileVersion = 2;

        /// <summary>
        /// Current Clipboard Xml Version
        /// </summary>
        const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// The name of the element in the clipboard XML data
        /// </summary>
        internal const string ClipboardXmlElementName = "predefinedList";

        /// <summary>
        /// Constructor
        /// </summary>
        public PredefinedList(string listName = "")
        {
            // A new list starts clean, with default print settings and the given name stored
            // without raising the dirty flag.
            _listName = listName;
            this.ListPS = new PrintSettings();
            this._isDirty = false;
        }

        /// <summary>
        /// PrintSettings
        /// </summary>
        public PrintSettings ListPS { get; set; }

        /// <summary>
        /// Contains exclusive item
        /// </summary>
        public bool HasExclusiveListItem
        {
            get { return this.Exists(x => x.IsExclusive); }
        }

        /// <summary>
        /// Contains other
        /// </summary>
        public bool HasOtherSpecify
        {
            get { return this.Exists(x => x.IsRespondentSpecify); }
        }

        /// <summary>
        /// Other specify indexes
        /// </summary>
        public IEnumerable<int> OtherSpecifyIndexes
        {
            // Positions of respondent-specify items, as reported by the IndicesOf extension.
            get { return this.IndicesOf(x => x.IsRespondentSpecify); }
        }

        /// <summary>
        /// Whether this list or any of its items is dirty
        /// </summary>
        public bool IsDirty
        {
            // True when the list itself changed or any item reports a change, so an item edited in
            // place makes the list dirty without touching _isDirty.
            get { return this._isDirty || this.Exists(l => l.IsDirty); }
        }

        /// <summary>
        /// Mark this list as dirty
        /// </summary>
        public void SetIsDirtyTrue()
        {
            // Raises only the list-level flag; items are not touched.
            _isDirty = true;
        }

        /// <summary>
        /// Clear out all the dirty flags
        /// </summary>
        public void ResetIsDirty()
        {
            // Clears both levels, the list and every item, so IsDirty reads false afterwards.
            _isDirty = false;
            for (int i = 0; i < Count; i++)
            {
                this[i].IsDirty = false;
            }
        }

        /// <summary>
        /// Remove all the exclusive list items from the list of ListItems.
        /// </summary>
        public void RemoveExclusiveItems()
        {
            // RemoveAll is not redeclared by this class and does not set the flag, so the flag is
            // set here explicitly, even when no item was exclusive.
            this.RemoveAll(m => m.IsExclusive);
            this._isDirty = true;
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        new public ListItem this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                // Only a different item, by the != operator, marks the list dirty; assigning the
                // same item again does not.
                if (value != base[index])
                {
                    this._isDirty = true;
                }
                base[index] = value;
            }
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="listItem"></param>
        new public void Add(ListItem listItem)
        {
            // These redeclarations use new, not override, so they run only when called through a
            // PredefinedList reference. Calls made through List<ListItem> or its interfaces change
            // the list without setting the flag, as do inherited members such as AddRange or
            // Remove.
            base.Add(listItem);
            this._isDirty = true;
        }

        /// <summary>
        /// Insert
        /// </summary>
        /// <param name="index"></param>
        /// <param name="listItem"></param>
        new public void Insert(int index, ListItem listItem)
        {
            base.Insert(index, listItem);
            this._isDirty = true;
        }

        /// <summary>
        /// Remove at
        /// </summary>
        /// <param name="index"></param>
        new public void RemoveAt(int index)
        {
            base.RemoveAt(index);
            this._isDirty = true;
        }

        /// <summary>
        /// Clear out the list
        /// </summary>
        new public void Clear()
        {
            base.Clear();
            this._isDirty = true;
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns></returns>
        public PredefinedList Clone()
        {
            // Setting Name through its setter and adding items dirties the new list, since any
            // non-empty name differs from the initial empty one. The flags are therefore reset
            // before returning. Items and print settings are copied through their own Clone
            // methods.
            var newList = new PredefinedList {Name = this._listName, ListPS = this.ListPS.Clone()};
            newList.AddRange(this.Select(x => x.Clone()));
            newList.ResetIsDirty();
            return newList;
        }
        object System.ICloneable.Clone()
        {
            return this.Clone();
        }
        IQList ICloneable<IQList>.Clone()
        {
            return this.Clone();
        }

        #region IMessageEventListener Members

        string IMessageEventListener.Id { get { return this.GetType().Name; } }

        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Only a rename whose old name matches this list, ignoring case, is applied. The field
            // is set directly, so a rename does not mark the list dirty. All other events, list
            // deletions included, are ignored, and a fresh response is returned.
            if (messageEvent is ListNameChangedEvent listNameChangedEvent && string.Compare(listNameChangedEvent.OldListName, this._listName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                this._listName = listNameChangedEvent.NewListName;
            }
            return new MessageEventResponse();
        }

        #endregion

        #region IPersistData Members

        /// <summary>
        /// Load.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="projectConversion"></param>
        /// <param name="dependencies"></param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();
            // Files older than version 2 load only if the reader agrees to convert. Versions with
            // no branch below fail with InvalidFileVersionException.
            if (version < 2 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action loadAction;
            switch (version)
            {
                case 1:
                    loadAction = () =>
                    {
                        this._listName = reader.ReadLine();
                        // Existing items are cleared before reading the stored count and loading
                        // that many items. Version 1 files have no print settings block, so ListPS
                        // keeps its current values.
                        this.Clear();
                        int count = reader.ReadLineInt32();
                        for (int i = 0; i < count; i++)
                        {
                            var listItem = new ListItem();
                            listItem.Load(reader, projectConversion, dependencies);
                            this.Add(listItem);
                        }
                    };
                    break;
                case 2:
                    loadAction = () =>
                    {
                        this._listName = reader.ReadLine();
                        this.Clear();
                        int count = reader.ReadLineInt32();
                        for (int i = 0; i < count; i++)
                        {
                            var listItem = new ListItem();
                            listItem.Load(reader, projectConversion, dependencies);
                            this.Add(listItem);
                        }
                        // Version 2 adds the print settings after the items, matching the order
                        // Save writes.
                        this.ListPS.Load(reader, projectConversion, dependencies);
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
            loadAction();
            // Clear and Add raised the list flag while loading, and only that flag is reset here;
            // item flags stay as ListItem.Load leaves them.
            _isDirty = false;
        }

        /// <summary>
        /// Save.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="dependencies"></param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Always writes the version 2 layout: version, name, item count, each item, then print
            // settings.
            writer.WriteLine(CurrentFileVersion.ToString());
            writer.WriteLine(_listName);
            writer.WriteLine(Count.ToString());
            for (int i = 0; i < Count; i++)
            {
                this[i].Save(writer, dependencies);
            }

            this.ListPS.Save(writer, dependencies);
            // Only the list's own flag is cleared here; this method does not touch item flags.
            _isDirty = false;
        }

        /// <summary>
        /// Forwards preview preparation to every item in list order.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].PrepareForPreview(dependencies);
            }
        }

        #endregion

        #region IQList Members

        /// <summary>
        /// List Type.
        /// </summary>
        public QListType ListType
        {
            get
            {
                return QListType.Predefined;
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get { return _listName; }
            set
            {
                // The flag is raised only for an actual change, compared case-sensitively.
                if (value != _listName)
                {
                    _listName = value;
                    _isDirty = true;
                }
            }
        }


        /// <summary>
        /// Get QstItem
        /// </summary>
        /// <param name="scriptManager"></param>
        /// <returns></returns>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            // Produces a PList dictionary whose items entry holds one dictionary per list item.
            // Each item dictionary gets a value equal to its 1-based position, so the third item
            // is given value 3.
            var qst = new QstItemDictionary("PList", true);
            var arr = new QstItemList();
            for (int i = 0; i < this.Count; i++)
            {
                // The cast expects ListItem.GetQstObject to return a QstItemDictionary; any other
                // type throws InvalidCastException.
                var dict = (QstItemDictionary)this[i].GetQstObject(scriptManager);
                dict.Add("value", new QstInteger(i + 1, -1));
                arr.Add(dict);
            }

            qst.Add("items", arr);

            return qst;
        }

        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryList, IEnumerable<string> usedLists)
        {            
            // An empty list is reported only when its name is not among usedLists, and the lookup
            // uses the default case-sensitive Contains.
            if (this.Count == 0)
            {
                if (!usedLists.Contains(this.Name))
                {
                    errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                        string.Format(
                            "The predefined list '{0}' does not contain any list members.  Click \"Compose | Lists\" on the menu to add list members or delete the list.",
                            this._listName)));
                }
            }

            // Quick pre-check: display texts and non-blank internal labels are grouped ignoring
            // case. The pairwise scan below runs only if some group has more than one member.
            var hasDuplicatePairs = this.GroupBy(item => item.DisplayText, StringComparer.OrdinalIgnoreCase)
                .Any(group => group.Count() > 1);

            var hasDuplicateInternalLabels = this
                .Where(item => !string.IsNullOrWhiteSpace(item.FriendlyLabel))
                .GroupBy(item => item.FriendlyLabel, StringComparer.OrdinalIgnoreCase)
                .Any(group => group.Count() > 1);

            if (hasDuplicatePairs || hasDuplicateInternalLabels)
            {
                // Each flag limits its warning to one per list. The first warning needs two items
                // with the same display text, ignoring case, and neither having an internal label.
                // So "Yes" and "yes" without labels warn, but with labels "Y1" and "Y2" they do
                // not. The second warning needs two equal non-blank labels, ignoring case. Both
                // add the same message, so a list can receive it twice.
                bool errorAlreadyGenerated1 = false;
                bool errorAlreadyGenerated2 = false;
                for (var i = 0; i < this.Count - 1; i++)
                {
                    for (var j = i + 1; j < this.Count; j++)
                    {
                        if (string.Compare(this[i].DisplayText, this[j].DisplayText, ignoreCase: true) == 0 &&
                            string.IsNullOrWhiteSpace(this[i].FriendlyLabel) &&
                            string.IsNullOrWhiteSpace(this[j].FriendlyLabel) &&
                            !errorAlreadyGenerated1)
                        {
                            errorAlreadyGenerated1 = true;
                            errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                                string.Format(ListHasDuplicateTextWarning, _listName)));
                        }
                        if (!string.IsNullOrWhiteSpace(this[i].FriendlyLabel) &&
                            string.Compare(this[i].FriendlyLabel, this[j].FriendlyLabel, ignoreCase: true) == 0 &&
                            !errorAlreadyGenerated2)
                        {
                            errorAlreadyGenerated2 = true;
                            errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                                string.Format(ListHasDuplicateTextWarning, _listName)));
                        }
                    }
                }
            }
           
            // Each item then verifies itself with a prefix naming the list and its 1-based
            // position, e.g. "List 'Brands' Member 2 - ".
            for (int i = 0; i < this.Count; i++)
            {
                this[i].StudyVerify(lighthouseProject, errorQueryList, 
                    string.Format("List '{0}' Member {1} - ", _listName, (i + 1).ToString()));
            }

        }

        #endregion

        #region IClipboardXml Members

        public string ElementName { get { return ClipboardXmlElementName; } }

        public XElement GetElement()
        {
            // Layout: version attribute and name, then one element per item in list order, then
            // the print settings element.
            var xml = new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", _listName));
            for (int i = 0; i < Count; i++)
            {
                xml.Add(this[i].GetElement());
            }

            xml.Add(ListPS.GetElement());

            return xml;
        }

        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // The name is set on the field directly. Items from the XML are appended to
                // whatever the list already holds; nothing is removed first.
                _listName = xml.Element("name").ToPCNewLine();
                foreach (var itemElement in xml.Elements("listItem"))
                {
                    var listItem = new ListItem();
                    listItem.SetElement(itemElement);
                    Add(listItem);
                }

                // Print settings are read from a child named printSettings. ResetIsDirty then
                // clears the flags that Add raised, so the list ends clean.
                this.ListPS.SetElement(xml.Element("printSettings"));
                ResetIsDirty();
            }
        }

        #endregion

        #region IPrintList Members

        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            // Only the Text print method gets a node: one node built from ListPS and named after
            // the list. Other methods yield nothing.
            if (enumMethod == PrintSurveyMethod.Text)
            {
                CheckTreeViewNode menu = this.ListPS.GetCheckTreeViewNode();
                menu.Name = this._listName;
                yield return menu;
            }
        }

        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool bVal = false;
            if (enumMethod == PrintSurveyMethod.Text)
            {
                // Consumes the first node from the shared collection, matching the single node
                // GetTreeViewNodes yields, so the caller's list moves past this list's node. At
                // least one node must be present. Returns true only when ListPS reports true for
                // that node.
                CheckTreeViewNode node = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                if (this.ListPS.SetCheckTreeViewNode(node) == true)
                {
                    bVal = true;
                }
            }
            return bVal; // Caller will check colTreeViewNodes
        }

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce,
            ref Hashtable dictSettings)
        {

            List<string> colStrings = new List<string>();
            // Nothing is printed when the print settings are unchecked, unless the caller forces
            // output.
            if (this.ListPS.Checked == false && bForce == false)
            {
                return;
            }

            // The settings table is checked only for the presence of keys; their values are never
            // read.
            if (!dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_NO_HEADER))
            {
                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW))
                {
                    // Question View - List Name on one line - value on next line (Precoded Lists)
                    oFile.Label2("List Name");
                    oFile.WriteLine(this._listName);
                    oFile.Label2("Type");
                    oFile.WriteLine("Predefined");
                    if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED))
                    {
                        oFile.Label2("Randomized");
                        oFile.WriteLine("YES");
                    }
                }
                else
                {
                    // Text Documentation View - List Name with value on the same line
                    oFile.Header3("List Name: " + this._listName);
                    oFile.Label2("Type");
                    oFile.WriteLine("Predefined");
                    if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_SETTINGS_DETAILS))
                    {
                        oFile.Label2("Number of Items");
                        oFile.WriteLine(this.Count.ToString());
                    }

                    oFile.ShortSeparator();
                }
            }

            // Each item becomes one line, with optional markers after the text. In question view
            // the text is the internal label or display text, otherwise the display text. With
            // details requested a line reads like "Other [Respondent Specify - Required: YES | Min
            // Chars: 1 | Max Chars: 50] [Exclusive]".
            foreach (ListItem priorItem in this)
            {
                var sb = new StringBuilder();

                
                string itemText;
                if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW))
                {
                    itemText = priorItem.GetInternalLabelOrDisplayText();
                }
                else
                {
                    itemText = priorItem.DisplayText;
                }
                sb.Append(itemText);

                if (priorItem.IsRespondentSpecify)
                {
                    sb.Append(" [Respondent Specify");
                    // The required flag, character limits and error text appear only with the
                    // details key; without it the marker is just "[Respondent Specify]".
                    if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_SETTINGS_DETAILS))
                    {
                        if (priorItem.IsRespondentSpecifyRequired)
                        {
                            sb.Append(" - Required: YES | Min Chars: " + priorItem.RespondentSpecifyMinChars.ToString() +
                                      " | Max Chars: " + priorItem.RespondentSpecifyMaxChars.ToString());
                        }

                        // Must be checked inside the other specify because that object does not exist outside this checkbox
                        if (!string.IsNullOrEmpty(priorItem.ErrorMessage))
                        {
                            sb.Append(" | Error Text: " + priorItem.ErrorMessage);
                        }
                    }

                    sb.Append("]");
                }
                
                if (priorItem.IsExclusive)
                {
                    sb.Append(" [Exclusive]");
                }

                colStrings.Add(sb.ToString());
            }

            // This method supplies the lines in list order and leaves the numbering to the output
            // file.
            oFile.NumberedList(colStrings);
        }

        #endregion

        #region IStudyNode Members

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // The child nodes are the items themselves, returned as the live list rather than a
            // copy.
            return this;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // The visitor receives only this list; this method does not visit the items itself.
            visitor.Visit(this);
        }

        #endregion


    }
}
