/*
 * Holds the study's predefined and constructed lists as one ordered collection and serves them to
 * the rest of the program: clipboard XML, the versioned project text file, the print-settings tree
 * and printed report, export symbols and value labels, preview preparation and verification. Lists
 * are matched by name ignoring case almost everywhere, and a constructed list reaches its data
 * through GetParentListByNameOrDefault, which the export, label, preview and delete-check paths
 * depend on. Five PrintSettings objects hold the list-section print options; Clear creates them,
 * Save and Load write and read them after the lists, and the tree methods must walk them in one
 * fixed order. Export is deferred: the upload-symbol methods store static factory delegates with
 * argument arrays that later build the export symbols and value labels.
 */
using LighthouseStudio.Core.Classes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using BRASATEC.Extensions;
using BRASATEC.Extensions.Comparers;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using BRASATEC.Extensions.Core;
using global::LighthouseStudio.Core.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Indexing, Add, Find, Exists, FindIndex and RemoveAll all come straight from
    /// List&lt;IQList&gt;, so the collection order is the insertion or file order.
    /// </summary>
    public class ListManager : List<IQList>, IListManager
    {
        /// <summary>
        /// Written as the version attribute of clipboard XML; SetElement ignores any element
        /// carrying a different value.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        internal const string ClipboardXmlElementName = "lists";

        /// <summary>
        /// Save always writes this number first; Load still reads version 1, but only after the
        /// reader agrees to convert.
        /// </summary>
        private const int CurrentFileVersion = 2;

        public ListManager()
        {
            // The print-setting properties are null until Clear runs, so the constructor calls it
            // to create them.
            Clear();
        }

        /// <summary>
        /// Declared with new, so it only runs through a ListManager-typed reference; a call through
        /// a List&lt;IQList&gt; reference empties the items but leaves QstOffset and the print
        /// settings unchanged.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            // Resetting the offset and recreating all five settings objects makes a cleared
            // manager equal to a newly built one before Load refills it.
            QstOffset = 0;
            ListSectionPS = new PrintSettings();
            ListSettingsPS = new PrintSettings();
            SettingsListDetailsPS = new PrintSettings();
            SettingsGroupWithParentsPS = new PrintSettings();
            ListsPS = new PrintSettings();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The constructor's Clear runs before the initializer, so the fresh settings are then
        /// replaced by clones of this manager's settings. Each list is cast to
        /// ICloneable&lt;IQList&gt; for its copy, so every list in the collection must implement
        /// that interface or the cast throws.
        /// </summary>
        public IListManager Clone()
        {
            var oResult = new ListManager
            {
                ListSectionPS = this.ListSectionPS.Clone(),
                ListSettingsPS = this.ListSettingsPS.Clone(),
                SettingsListDetailsPS = this.SettingsListDetailsPS.Clone(),
                SettingsGroupWithParentsPS = this.SettingsGroupWithParentsPS.Clone(),
                ListsPS = this.ListsPS.Clone()
            };
            oResult.AddRange(this.Select(x => ((BRASATEC.Extensions.Core.ICloneable<IQList>)x).Clone()));
            return oResult;
        }

        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        public XElement GetElement()
        {
            // The root element carries the version that SetElement checks when the XML comes back
            // from the clipboard.
            var xml = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion));
            for (var i = 0; i < Count; i++)
            {
                var oList = base[i];
                // Null entries are skipped, so the element can have fewer children than Count.
                if (oList != null)
                {
                    xml.Add(oList.GetElement());
                }
            }

            return xml;
        }

        public void SetElement(XElement xml)
        {
            // Both the element name and the version must match or nothing happens. Lists read here
            // are appended to the ones already held; nothing is cleared first.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                foreach (var xmlNode in xml.Nodes().Cast<XElement>())
                {
                    IQList oQlist = null;
                    // The child element's local name picks the list type; the new list's own
                    // SetElement then fills its name and content from that element.
                    switch (xmlNode.Name.LocalName)
                    {
                        case "predefinedList":
                            oQlist = new PredefinedList("");
                            break;
                        case "constructedList":
                            oQlist = new ConstructedList("");
                            break;
                    }

                    oQlist.SetElement(xmlNode);
                    Add(oQlist);
                }
            }
        }

        string IMessageEventListener.Id
        {
            // The listener id is the runtime type name, for example "ListManager".
            get { return GetType().Name; }
        }

        /// <summary>
        /// Only ListsCanDeleteEvent is acted on; every other message gets a default response. For a
        /// delete request it gathers each constructed list whose Parent matches, ignoring case, any
        /// name in the event, and if there are any it asks the user before letting the deletion go
        /// on.
        /// </summary>
        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> a)
        {
            MessageEventResponse QueryDeleteLists(IEnumerable<string> oListNames)
            {
                var strMessage = "The following lists are using one or more of the lists that are about to be deleted:\n\n";
                // Each name is added on its own line; the names "A" and "B" give the header, a
                // blank line, then "A\n" and "B\n".
                strMessage = oListNames.Aggregate(strMessage, (current, strList) => current + (strList + "\n"));
                strMessage += "\nAre you sure you want to delete the specified lists?";
                var result = LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNoCancel, UserInteractionIcon.Question);
                // Only Yes allows the deletion to go on; No and Cancel stop it.
                return result != UserInteractionResult.Yes
                    ? new MessageEventResponse("canceled", this, false)
                    : new MessageEventResponse();
            }

            var oListsMessage = messageEvent as ListsCanDeleteEvent;

            if (oListsMessage != null)
            {
                var oUsedList = new List<string>();

                foreach (var oQlist in this)
                {
                    var pcList = oQlist as ConstructedList;
                    if (pcList != null)
                    {
                        // Only the parent relation counts: a constructed list is reported when its
                        // parent is being deleted, not when it is itself one of the names in the
                        // event.
                        if (oListsMessage.Items.Any(t => String.Compare(t, pcList.Parent, StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            oUsedList.Add(oQlist.Name);
                        }
                    }
                }

                if (oUsedList.Any())
                {
                    var messageResponse = QueryDeleteLists(oUsedList);
                    // A No or Cancel answer yields the response built with false, and that one is
                    // passed back in place of the default response.
                    if (!messageResponse.Success)
                    {
                        return messageResponse;
                    }
                }
            }

            return new MessageEventResponse();
        }

        /// <summary>
        /// Only constructed lists count, listed by name in collection order; predefined lists are
        /// left out.
        /// </summary>
        public IEnumerable<string> FriendlyItems
        {
            get
            {
                var friendlyItems = new List<string>();
                for (var i = 0; i < Count; i++)
                {
                    if (this[i].ListType == QListType.Constructed)
                    {
                        friendlyItems.Add(this[i].Name);
                    }
                }

                return friendlyItems;
            }
        }

        public IEnumerable<string> AllSymbolNames
        {
            // This owner reports no symbol names of its own.
            get { return Array.Empty<string>(); }
        }

        /// <summary>
        /// For template printing the result is empty. Otherwise each constructed list gets one text
        /// upload symbol whose export symbols and value labels come from its parent list, plus a
        /// second "&lt;name&gt;_others" symbol when that parent has other-specify items. The parent
        /// may be null; the first symbol is still added, and its factories then produce nothing.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var oUploadTable = new List<UploadSymbol>();

            if (enumType != SymbolUsageContext.TemplatePrinting)
            {
                for (var i = 0; i < Count; i++)
                {
                    // Cancellation is checked once per list; the exception discards the partly
                    // built table.
                    cancellationToken.ThrowIfCancellationRequested();
                    if (this[i].ListType == QListType.Constructed)
                    {
                        var c = (ConstructedList)this[i];
                        var parentList = GetParentListByNameOrDefault(c.Parent);

                        var uploadSymbol = new UploadSymbol { SymbolUse = enumType, Name = c.Name, UploadType = "text", Owner = this };
                        progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + uploadSymbol.Name));

                        // This order must match what CreateExportSymbols unpacks: [0] symbol name,
                        // [1] parent list, [2] loop flag. The flag is false here because these
                        // symbols are not looped.
                        uploadSymbol.ToExportSymbolArgs = new object[] { c.Name, parentList, false };
                        uploadSymbol.ToExportSymbols = CreateExportSymbols;
                        uploadSymbol.ToValueLabels = CreateExportValueLabels;
                        oUploadTable.Add(uploadSymbol);

                        // The property pattern is false for a null parent, so only a resolved
                        // parent with other-specify items adds the second symbol.
                        if (parentList is { HasOtherSpecify: true })
                        {
                            uploadSymbol = new UploadSymbol { SymbolUse = enumType, Name = c.Name + "_others", UploadType = "text", Owner = this };
                            progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Loading upload symbol " + uploadSymbol.Name));
                            // This order is what CreateOtherSpecifyExportSymbols reads: [0] symbol
                            // name, [1] constructed list name for the label, [2] parent list.
                            uploadSymbol.ToExportSymbolArgs = new object[] { uploadSymbol.Name, c.Name, parentList };
                            uploadSymbol.ToExportSymbols = CreateOtherSpecifyExportSymbols;
                            oUploadTable.Add(uploadSymbol);
                        }
                    }
                }
            }

            return oUploadTable;
        }

        /// <summary>
        /// Yields one tree only for the Text method and nothing for other methods. Shape: "List
        /// Section" holds "Settings" (no checkbox), which holds "List Details" and "Group
        /// Constructed Lists with Parents", then "Lists", which holds each list's own nodes.
        /// SetTreeViewNodes reads the nodes back in exactly this order.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            if (enumMethod == PrintSurveyMethod.Text)
            {
                var node = ListSectionPS.GetCheckTreeViewNode();
                node.Name = "List Section";

                var node1 = ListSettingsPS.GetCheckTreeViewNode();
                node1.Name = "Settings";
                node1.CheckBox = false;
                node.Children.Add(node1);

                var temp = SettingsListDetailsPS.GetCheckTreeViewNode();
                temp.Name = "List Details";
                node1.Children.Add(temp);
                temp = SettingsGroupWithParentsPS.GetCheckTreeViewNode();
                temp.Name = "Group Constructed Lists with Parents";
                node1.Children.Add(temp);

                var node2 = ListsPS.GetCheckTreeViewNode();
                node2.Name = "Lists";
                node.Children.Add(node2);

                var sortedNames = new List<string>();
                for (var i = 0; i < Count; i++)
                {
                    var oCol = this[i];
                    sortedNames.Add(oCol.Name);
                }

                // The names are sorted with NaturalStringComparer. SetTreeViewNodes uses the same
                // comparer, so both methods visit the lists in the same order.
                sortedNames.Sort(new NaturalStringComparer());

                foreach (var strCNode in sortedNames)
                {
                    // Each sorted name is looked up again ignoring case; with two names differing
                    // only in case, both look-ups return the first of them.
                    var oCol1 = this.FirstOrDefault(x => String.Compare(x.Name, strCNode, StringComparison.OrdinalIgnoreCase) == 0);
                    var oP = (IPrintSurvey)oCol1;
                    node2.Children.AddRange(oP.GetTreeViewNodes(enumMethod));
                }

                yield return node;
            }
        }

        /// <summary>
        /// Reads the nodes destructively: each node is taken from the front of its parent's
        /// Children and removed there, so the caller's collection shrinks. The result is true when
        /// any settings object or list reports a change. For a method other than Text it returns
        /// false and touches nothing.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            var bResult = false;
            if (enumMethod == PrintSurveyMethod.Text)
            {
                // Index 0 is read without a check, so an empty collection for the Text method
                // throws.
                var oNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                if (ListSectionPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                // Children are taken in the order GetTreeViewNodes added them: first Settings,
                // whose children are List Details then Group with Parents, and then Lists.
                var node = oNode.Children[0];
                oNode.Children.RemoveAt(0);
                if (ListSettingsPS.SetCheckTreeViewNode(node))
                {
                    bResult = true;
                }

                var node1 = node.Children[0];
                node.Children.RemoveAt(0);
                if (SettingsListDetailsPS.SetCheckTreeViewNode(node1))
                {
                    bResult = true;
                }

                node1 = node.Children[0];
                node.Children.RemoveAt(0);
                if (SettingsGroupWithParentsPS.SetCheckTreeViewNode(node1))
                {
                    bResult = true;
                }

                var node2 = oNode.Children[0];
                oNode.Children.RemoveAt(0);
                if (ListsPS.SetCheckTreeViewNode(node2))
                {
                    bResult = true;
                }

                var sortedNames = new List<string>();
                for (var i = 0; i < Count; i++)
                {
                    var oCol = this[i];
                    sortedNames.Add(oCol.Name);
                }

                // Every list receives the same remaining children of the Lists node, in the sorted
                // order GetTreeViewNodes used.
                sortedNames.Sort(new NaturalStringComparer());

                foreach (var strCNode in sortedNames)
                {
                    var oCol1 = this.FirstOrDefault(x => String.Compare(x.Name, strCNode, StringComparison.OrdinalIgnoreCase) == 0);
                    var oP = (IPrintSurvey)oCol1;
                    if (oP.SetTreeViewNodes(node2.Children, enumMethod))
                    {
                        bResult = true;
                    }
                }
            }

            return bResult;
        }

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            // A list is chosen when the first node of its own tree is checked or printing is
            // forced; the non-short-circuit | still reads the node first.
            List<string> GetPrintedLists(PrintSurveyMethod enumPrintMethod, bool forced)
            {
                var printedListNames = new List<string>();
                for (var i = 0; i < Count; i++)
                {
                    var nodes = ((IPrintSurvey)this[i]).GetTreeViewNodes(enumPrintMethod).ToList();
                    if (nodes[0].Checked | forced)
                    {
                        printedListNames.Add(this[i].Name);
                    }
                }

                return printedListNames;
            }

            // Nothing is written unless the section is checked or printing is forced.
            if (ListSectionPS.Checked || bForce)
            {
                oFile.Header1("List Section");

                if (SettingsListDetailsPS.Checked)
                {
                    // Hashtable.Add throws if this key is already present in dictSettings.
                    dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_SETTINGS_DETAILS, null);
                }

                // Forcing prints the lists even when the Lists node is unchecked.
                if (ListsPS.Checked | bForce)
                {
                    var lstLists = GetPrintedLists(PrintSurveyMethod.Text, bForce);

                    lstLists.Sort(new NaturalStringComparer());

                    // bMultiPrint puts a blank line before each group or list except the first.
                    var bMultiPrint = false;

                    foreach (var strRootListName in lstLists)
                    {
                        var co = this.FirstOrDefault(x => String.Compare(x.Name, strRootListName, StringComparison.OrdinalIgnoreCase) == 0);

                        // When grouping, only predefined lists start a group: each is printed,
                        // then every chosen constructed list whose Parent equals its name exactly
                        // (case-sensitive). For example, with A predefined, B constructed from A
                        // and C constructed from X, A and B are printed and C is not. Inside a
                        // group no blank line separates the lists.
                        if (SettingsGroupWithParentsPS.Checked)
                        {
                            if (co.ListType == QListType.Predefined)
                            {
                                if (bMultiPrint)
                                {
                                    oFile.WriteLine("");
                                }

                                ((IPrintSurvey)co).PrintToFile(oFile, dependencies, bForce, ref dictSettings);

                                bMultiPrint = true;

                                //Print out all Constructed lists that use this parent as parent.
                                foreach (var value in lstLists)
                                {
                                    // co is reused here; the outer loop looks it up again on its
                                    // next pass.
                                    co = this.FirstOrDefault(x => String.Compare(x.Name, value, StringComparison.OrdinalIgnoreCase) == 0);

                                    if (co.ListType == QListType.Constructed && ((ConstructedList)co).Parent == strRootListName)
                                    {
                                        ((IPrintSurvey)co).PrintToFile(oFile, dependencies, bForce, ref dictSettings);
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Without grouping, every chosen list prints in natural-sort order,
                            // whatever its type.
                            if (bMultiPrint)
                            {
                                oFile.WriteLine("");
                            }

                            ((IPrintSurvey)co).PrintToFile(oFile, dependencies, bForce, ref dictSettings);

                            bMultiPrint = true;
                        }
                    }
                }
            }
        }

        public DataCategory Category
        {
            // The manager as a whole reports itself under the constructed-list category.
            get { return DataCategory.ConstructedList; }
        }

        /// <summary>
        /// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Names containing "_others" get no labels. Otherwise the text before the first underscore
        /// is taken as the list name, so "Picked_3" resolves "Picked". The labels are numbered 1 to
        /// Count from the parent's items, with no recoding. A predefined list's own name resolves
        /// to itself, and an unresolved or empty parent gives null.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject a, string exportName)
        {
            // First, ignore any outstanding _others sybling Special Value column for Constructed Lists.
            if (exportName.Contains("_others"))
            {
                return null;
            }

            var p = this.GetParentListByNameOrDefault(exportName.Split('_')[0]);

            if (p != null && p.Count > 0)
            {
                return p.Select((t, j) => new ExportSymbol.ValueLabel { Value = j + 1, Label = t.GetInternalLabelOrDisplayText() }).ToArray();
            }

            return null;
        }

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Only entries that implement IStudyNode are passed on; the others are skipped without
            // notice.
            foreach (var child in this)
            {
                if (child is IStudyNode oNode)
                {
                    yield return oNode;
                }
            }
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // The cast chooses the visitor overload for a list manager.
            visitor.Visit((IListManager)this);
        }

        /// <summary>
        /// Reads the version, then the list count, then a type code and body for each list. Version
        /// 2 goes on to read the five print settings in Save's order; version 1 leaves them as
        /// Clear made them. Any other version throws InvalidFileVersionException.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The dependencies must hold the project under this key, or the dictionary lookup
            // throws.
            var lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];

            var version = reader.ReadLineInt32();
            // A version-1 file whose conversion is declined throws here, before Clear, so the
            // lists already held stay as they were.
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case 1:
                    Load1();
                    break;
                case 2:
                    Load2();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            return;

            void Load1()
            {
                Clear();
                var numberOfLists = reader.ReadLineInt32();
                for (var i = 0; i < numberOfLists; i++)
                {
                    // The type code must be one of the two values Save writes; any other code
                    // aborts the load.
                    switch ((QListType)reader.ReadLineInt32())
                    {
                        case QListType.Predefined:
                            Add(new PredefinedList(""));
                            break;
                        case QListType.Constructed:
                            Add(new ConstructedList(""));
                            break;
                        default:
                            throw new Exception("Invalid list type on line " + reader.Line);
                    }

                    // Clear emptied the collection before the loop, so index i is the list just
                    // added.
                    this[i].Load(reader, projectConversion, dependencies);

                    // Each name is registered with the name manager in turn. A name that is
                    // rejected aborts the load with the reason given, and the lists read so far
                    // stay in the collection.
                    if (!lighthouseProject.NameManager.TryAdd(this[i].Name, NameType.List, out var sErrPhrase, false))
                    {
                        throw new Exception("The list name '" + this[i].Name + "' is invalid for the following reason: " + sErrPhrase);
                    }
                }
            }

            void Load2()
            {
                Clear();
                var numberOfLists = reader.ReadLineInt32();
                for (var i = 0; i < numberOfLists; i++)
                {
                    switch ((QListType)reader.ReadLineInt32())
                    {
                        case QListType.Predefined:
                            Add(new PredefinedList(""));
                            break;
                        case QListType.Constructed:
                            Add(new ConstructedList(""));
                            break;
                        default:
                            throw new Exception("Invalid list type on line " + reader.Line);
                    }

                    this[i].Load(reader, projectConversion, dependencies);

                    if (!lighthouseProject.NameManager.TryAdd(this[i].Name, NameType.List, out var sErrPhrase, false))
                    {
                        throw new Exception("The list name '" + this[i].Name + "' is invalid for the following reason: " + sErrPhrase);
                    }
                }

                // These five must be read in the same order Save writes them.
                ListSectionPS.Load(reader, projectConversion, dependencies);
                ListSettingsPS.Load(reader, projectConversion, dependencies);
                SettingsListDetailsPS.Load(reader, projectConversion, dependencies);
                SettingsGroupWithParentsPS.Load(reader, projectConversion, dependencies);
                ListsPS.Load(reader, projectConversion, dependencies);
            }
        }

        /// <summary>
        /// The file layout is the version, the list count, then each list's type code followed by
        /// its body, then the five print settings. Load version 2 reads exactly this layout.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            for (var i = 0; i < Count; i++)
            {
                writer.WriteLine((int)base[i].ListType);
                this[i].Save(writer, dependencies);
            }

            ListSectionPS.Save(writer, dependencies);
            ListSettingsPS.Save(writer, dependencies);
            SettingsListDetailsPS.Save(writer, dependencies);
            SettingsGroupWithParentsPS.Save(writer, dependencies);
            ListsPS.Save(writer, dependencies);
        }

        /// <summary>
        /// Each constructed list whose parent resolves is replaced in place by a clone of that
        /// parent renamed to the constructed list's name, so "Picked" built from "Colors" becomes a
        /// predefined copy of Colors named "Picked". A constructed list with no resolvable parent
        /// stays as it is. Every entry then gets its own PrepareForPreview.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            //we need to convert all constructed lists to predefined lists.
            for (var i = 0; i < Count; i++)
            {
                if (this[i].ListType == QListType.Constructed)
                {
                    var strName = this[i].Name;
                    // Passing the constructed list's own name returns its predefined parent.
                    var oList = GetParentListByNameOrDefault(strName);
                    if (oList != null)//should have caught this during study verify.
                    {
                        this[i] = (IQList)oList.Clone();//we have to clone since everything that refers to constructed lists needs to refer to the definitonsin the list manager collection.
                        this[i].Name = strName;
                    }
                }

                this[i].PrepareForPreview(dependencies);
            }
        }

        public PrintSettings ListSectionPS { get; set; }

        public PrintSettings ListSettingsPS { get; set; }

        public PrintSettings ListsPS { get; set; }

        public int QstOffset { get; set; }

        public PrintSettings SettingsGroupWithParentsPS { get; set; }

        public PrintSettings SettingsListDetailsPS { get; set; }

        /// <summary>
        /// An unknown name gives null and a predefined name returns that list itself. A constructed
        /// name returns its parent only when that parent exists and is predefined; otherwise null.
        /// Only one level is followed, so a constructed list whose parent is also constructed gives
        /// null.
        /// </summary>
        public PredefinedList GetParentListByNameOrDefault(string listName)
        {
            var oL = this.FirstOrDefault(x => String.Compare(x.Name, listName, StringComparison.OrdinalIgnoreCase) == 0);
            if (oL != null && oL.ListType == QListType.Constructed)
            {
                var pc1 = (ConstructedList)oL;

                if (Exists(x => String.Compare(x.Name, pc1.Parent, StringComparison.OrdinalIgnoreCase) == 0))
                {
                    oL = this.FirstOrDefault(x => String.Compare(x.Name, pc1.Parent, StringComparison.OrdinalIgnoreCase) == 0);
                    if (oL.ListType != QListType.Predefined)
                    {
                        oL = null;
                    }
                }
                else
                {
                    oL = null;
                }
            }

            return (PredefinedList)oL;
        }

        /// <summary>
        /// Returns exactly what GetParentListByNameOrDefault returns, null included.
        /// </summary>
        public PredefinedList GetParentListByName(string listName) => this.GetParentListByNameOrDefault(listName);

        public IQList GetListByName(string listName) => this.FirstOrDefault(x => String.Compare(x.Name, listName, StringComparison.OrdinalIgnoreCase) == 0);

        /// <summary>
        /// The index of the list of that name (matched as GetListByName does), -1 when absent.
        /// </summary>
        public int NameToIdx(string listName) => FindIndex(x => String.Compare(x.Name, listName, StringComparison.OrdinalIgnoreCase) == 0);

        /// <summary>
        /// Removes every list with that name, ignoring case, not just the first.
        /// </summary>
        public void RemoveByName(string listName) => RemoveAll(x => String.Compare(x.Name, listName, StringComparison.OrdinalIgnoreCase) == 0);

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            // The result is keyed by list name, one entry per list in collection order.
            var qstItem = new QstItemDictionary(String.Empty, false);
            for (var i = 0; i < Count; i++)
            {
                qstItem.Add(this[i].Name, this[i].GetQstObject(scriptManager));
            }

            return qstItem;
        }

        /// <summary>
        /// The text after the first underscore of the symbol name is the 1-based item position, and
        /// the response field holds a comma-separated list. For "Picked_2" with field "4,7,1", Data
        /// becomes "7"; "Picked_5" on the same field, or a null or empty field, sets MissingData
        /// instead.
        /// </summary>
        public void GetSymbolData(string strFriendlyItem, DataRow oRespRec, ExportJob oProfile, ExportSymbol oSymbol)
        {
            var index = int.Parse(oSymbol.Name.Split('_')[1]) - 1;
            if (!oRespRec.IsNull(strFriendlyItem) && oRespRec.Field<string>(strFriendlyItem) != "")
            {
                var strRecord = oRespRec.Field<string>(strFriendlyItem).Split(',');
                if (index < strRecord.Length)
                {
                    oSymbol.Data = strRecord[index];
                }
                else
                {
                    oSymbol.MissingData = true;
                }
            }
            else
            {
                oSymbol.MissingData = true;
            }
        }

        /// <summary>
        /// True when the names match ignoring case, or when strListName has a parent named
        /// strListOrParentListName. For example, ("Colors", "Picked") is true when Picked is built
        /// from Colors. An empty strListName is true only if the first name is empty too.
        /// </summary>
        public bool IsListOrIsParentList(string strListOrParentListName, string strListName)
        {
            var bResult = false;

            if (String.Compare(strListName, strListOrParentListName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                bResult = true;
            }
            else
            {
                if (strListName != "")
                {
                    var pl = this.GetParentListByNameOrDefault(strListName);
                    if (pl != null)
                    {
                        if (String.Compare(strListOrParentListName, pl.Name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            bResult = true;
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// True when the names match ignoring case, or when a non-empty strListName resolves to no
        /// parent: an unknown name, or a constructed list whose parent is missing or not
        /// predefined. A predefined list under another name resolves to itself and so gives false.
        /// </summary>
        public bool IsListOrIsParentListNull(string strListOrParentListName, string strListName)
        {
            var bResult = false;

            if (String.Compare(strListName, strListOrParentListName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                bResult = true;
            }
            else
            {
                if (strListName != "")
                {
                    var pl = this.GetParentListByNameOrDefault(strListName);
                    if (pl == null)
                    {
                        bResult = true;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// A list is included when the first node of its own text tree is checked, or whenever
        /// bForce is set.
        /// </summary>
        private List<string> GetPrintedLists(PrintSurveyMethod enumPrintMethod, bool bForce)
        {
            var result = new List<string>();
            for (var i = 0; i < Count; i++)
            {
                var node = ((IPrintSurvey)this[i]).GetTreeViewNodes(enumPrintMethod).ToList();
                if (node[0].Checked | bForce)
                {
                    result.Add(this[i].Name);
                }
            }

            return result;
        }

        /// <summary>
        /// Handles data columns owned by this manager that have no upload symbol yet. For each, the
        /// looping pattern's first group gives the base name; an "_others" name is cut at its first
        /// underscore to find the constructed list. The matching symbol type is added only when
        /// that list's parent resolves.
        /// </summary>
        public void LoadLoopedUploadSymbols(IList<UploadSymbol> oSymbolTable, Dictionary<string, DataInfo> oDataColumnInfo, SymbolUsageContext enumType)
        {
            // ToDictionary throws on two symbol names that differ only in case.
            var oUploadDict = oSymbolTable.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);

            foreach (var strVariableName in oDataColumnInfo.Where(kvp => kvp.Value.Owner == this && !oUploadDict.ContainsKey(kvp.Key)).Select(kvp => kvp.Key))
            {
                var strMatchedName = LoopingVariableConstants.LoopingVariable.Match(strVariableName).Groups[1].Value;
                var strListName = strMatchedName;
            
                if (strMatchedName.EndsWith("_others"))
                {
                    strListName = strListName.Substring(0, strListName.IndexOf('_'));
                }

                // This look-up compares names exactly, unlike the case-insensitive ones elsewhere
                // in the class.
                var constructed = (ConstructedList)Find(x => x.Name == strListName);
                var parent = this.GetParentListByNameOrDefault(constructed.Parent);

                if (parent != null)
                {
                    UploadSymbol symbol;
                    if (strMatchedName.EndsWith("_others"))
                    {
                        symbol = new UploadSymbol { SymbolUse = enumType, Name = strVariableName, UploadType = "text", Owner = this };
                        symbol.ToExportSymbolArgs = new object[] { symbol.Name, constructed.Name, parent };
                        symbol.ToExportSymbols = CreateOtherSpecifyExportSymbols;
                    }
                    else
                    {
                        symbol = new UploadSymbol { SymbolUse = enumType, Name = strVariableName, UploadType = "text", Owner = this };
                        // The loop flag is true, so CreateExportSymbols splits this full column
                        // name with the same pattern to keep the loop tag at the end of each item
                        // name.
                        symbol.ToExportSymbolArgs = new object[] { strVariableName, parent, true };
                        symbol.ToExportSymbols = CreateExportSymbols;
                        symbol.ToValueLabels = CreateExportValueLabels;
                    }

                    oSymbolTable.Add(symbol);
                }
            }
        }

        /// <summary>
        /// Name problems go straight into oResult first. Each list's StudyVerify then runs in
        /// parallel, sharing lighthouseProject and usedLists across threads, and the per-list
        /// errors are appended in list order, so the output order does not depend on thread timing.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList oResult)
        {
            VerifyNames(lighthouseProject, oResult);

            var usedLists = lighthouseProject.QuestionManager.GetAllUsedLists(lighthouseProject);

            // We need to have a separate ErrorQueryResultList collection because we we'll be adding errors multiple times otherwise and it will look like everything is all jumbled
            var errors = new ErrorQueryResultList[Count];
            Parallel.For(0, Count, i =>
            {
                errors[i] = new ErrorQueryResultList();
                this[i].StudyVerify(lighthouseProject, errors[i], usedLists);
            });

            // Not all of the indexes will have errors that need returned.
            foreach (var errorList in errors.Where(c => c.Count > 0))
            {
                oResult.AddRange(errorList);
            }
        }

        private void VerifyNames(ILighthouseProject lighthouseProject, ErrorQueryResultList oResult)
        {
          // Name checks are skipped when there is no name manager or the project is in online
          // mode.
          if (lighthouseProject.NameManager == null || lighthouseProject.StudyMode == ProjectMode.Online)
            return;

            foreach (var oList in this)
            {
                // A list is reported only when its name is not already registered as a list and
                // also fails validation.
                if (!lighthouseProject.NameManager.Contains(oList.Name, NameType.List) && !lighthouseProject.NameManager.Validate(oList.Name, NameType.List, out var sPhrase, false))
                {
                    oResult.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $@"The list name '{oList.Name}' is not valid.  {sPhrase}  Click ""Compose | Lists"" on the menu to rename the list."));
                }
            }
        }

        #region Export

        /// <summary>
        /// Builds one numeric symbol per parent item, named base + "_" + index + loop tag; without
        /// a recode map the index is j+1, giving "Picked_1" to "Picked_n". Each symbol's callback
        /// reads position j of the response's comma-separated value. A null parent gives an empty
        /// list.
        /// </summary>
        private static List<ExportSymbol> CreateExportSymbols(ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
        {
            var strSymbolName = (string)oValues[0];
            var oPreList = (PredefinedList)oValues[1];
            var bIsLoopList = (bool)oValues[2];
            var oSymbols = new List<ExportSymbol>();
            if (oPreList != null)
            {
                // Null slots are reserved first so each parallel iteration writes only its own
                // index, which keeps the symbols in item order without locking.
                oSymbols.AddRange(new ExportSymbol[oPreList.Count]);
                Parallel.For(0, oPreList.Count, j =>
                {
                    var jIdx = j;

                    var recodeIndex = j + 1;
                    var strSymName = strSymbolName;
                    var strLoopTag = "";

                    if (oRecodeMap != null)
                    {
                        // With a recode map, the item's recode value replaces j+1 in the symbol
                        // name.
                        recodeIndex = oRecodeMap.GetRecodeValue(oPreList, oPreList.Name, j).RecodeValue;
                    }

                    if (bIsLoopList)
                    {
                        // For a looped symbol the first group supplies the base name and the
                        // second the loop tag, so the tag ends up after the item index.
                        var regmatch = LoopingVariableConstants.LoopingVariable.Match(strSymbolName);
                        strSymName = regmatch.Groups[1].Value;
                        strLoopTag = regmatch.Groups[2].Value;
                    }

                    //Initialize a symbol
                    var oSymbol = new ExportSymbol
                    {
                        Name = strSymName + "_" + recodeIndex + strLoopTag,
                        ExportType = ExportFieldType.Numeric,
                        VariableLabel = $"Item {j + 1} of Constructed List {strSymbolName}",
                        Transform = ExportSymbolTransform.OneToMany,
                        DataCallback = oRespRec =>
                        {
                            var strResult = String.Empty;
                            var bMiss = false;
                            // The response column read is the full symbol name given in
                            // oValues[0], loop tag included.
                            if (oRespRec.NotEmpty(strSymbolName))
                            {
                                var strCon = oRespRec.GetNonNullString(strSymbolName).Split(',');
                                if (jIdx < strCon.Length)
                                {
                                    if (oRecodeMap != null)
                                    {
                                        // The stored value is a 1-based item number, so "3" gives
                                        // index 2 and the third item's recode value is exported.
                                        var strValue = int.Parse(strCon[jIdx]) - 1;
                                        strResult = oRecodeMap.GetRecodeValue(oPreList, oPreList.Name, strValue).RecodeValue.ToString();
                                    }
                                    else
                                    {
                                        strResult = strCon[jIdx];
                                    }
                                }
                                else
                                {
                                    bMiss = true;
                                }
                            }
                            else
                            {
                                bMiss = true;
                            }

                            return Tuple.Create(strResult, bMiss);
                        }
                    };

                    //Set fixed width variables if selected.
                    if (oJob.FixedWidths)
                        oSymbol.Width = oRecodeMap != null? 9 : oPreList.Count.ToString().Length;

                    oSymbol.DataTags.Add(strSymbolName);

                    oSymbols[j] = oSymbol;
                });
            }

            return oSymbols;
        }

        private static List<ExportSymbol> CreateOtherSpecifyExportSymbols(ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
        {
            // Produces a single string symbol named as given, for the other-specify text of a
            // constructed list.
            var oSymbol = new ExportSymbol
            {
                Name = (string)oValues[0],
                ExportType = ExportFieldType.String,
                VariableLabel = "Other Specify Items of Constructed List " + (string)oValues[1]
            };
            oSymbol.DataTags.Add(oSymbol.Name);
            if (oJob.FixedWidths)
            {
                var oList = (PredefinedList)oValues[2];
                // The width becomes the largest RespondentSpecifyMaxChars among the parent's
                // other-specify items, starting from the symbol's own width.
                foreach (var i in oList.OtherSpecifyIndexes)
                {
                    oSymbol.Width = Math.Max(oList[i].RespondentSpecifyMaxChars, oSymbol.Width);
                }
            }

            return new ExportSymbol[] { oSymbol }.ToList();
        }

        /// <summary>
        /// Only oValues[1], the parent, is read; a null or empty parent gives null. Without
        /// recoding, labels run 1 to n in item order. With recoding, items that share a recode
        /// value merge into one label joined by "; ", and the labels come out sorted by value: Red
        /// and Crimson both recoded to 1 give value 1 labeled "Red; Crimson".
        /// </summary>
        private static List<ExportSymbol.ValueLabel> CreateExportValueLabels(ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
        {
            var oParentList = (PredefinedList)oValues[1];
            List<ExportSymbol.ValueLabel> valueLabels = null;

            if (oParentList != null && oParentList.Count > 0)
            {
                var vlDict = new SortedDictionary<int, ExportSymbol.ValueLabel>();
                for (var i = 0; i < oParentList.Count; i++)
                {
                    if (oRecodeMap != null)
                    {
                        var recode = oRecodeMap.GetRecodeValue(oParentList, oParentList.Name, i);

                        if (vlDict.ContainsKey(recode.RecodeValue))
                        {
                            var vl = vlDict[recode.RecodeValue];
                            vl.Label = $"{vl.Label}; {oParentList[i].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels)}";
                        }
                        else
                        {
                            vlDict[recode.RecodeValue] = new ExportSymbol.ValueLabel { Value = recode.RecodeValue, Label = oParentList[i].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels) };
                        }
                    }
                    else
                    {
                        vlDict[i] = new ExportSymbol.ValueLabel { Value = i + 1, Label = oParentList[i].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels) };
                    }
                }

                valueLabels = vlDict.Values.ToList();
            }

            return valueLabels;
        }

        #endregion

        /// <summary>
        /// Passed by ref to the shared register and unregister helpers, which keep the listener id
        /// for this instance here.
        /// </summary>
        private string _listenerId;

        /// <summary>
        /// Registers with the program's event manager, where forms look it up by name and its
        /// messages reach it.
        /// </summary>
        public void Register()
        {
            // The id stored through ref here is what Unregister later hands back.
            EventListenerMessages.Register(this, GlobalVariablesSingleton.EventManager, ref _listenerId);
        }

        public void Unregister()
        {
            EventListenerMessages.Unregister(GlobalVariablesSingleton.EventManager, ref _listenerId);
        }

        Task IEventListener.ActionMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            // Both event-listener calls forward to the shared EventListenerMessages helpers with
            // this instance as the target.
            return EventListenerMessages.ActionMessageAsync(this, enumMessage, varArgs);
        }

        Task<QueryMessageResult> IEventListener.QueryMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return EventListenerMessages.QueryMessageAsync(this, enumMessage, varArgs);
        }
    }
}
