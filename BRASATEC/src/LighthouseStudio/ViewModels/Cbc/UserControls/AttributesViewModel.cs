/*
 * Edit-tab view model for the attributes of one CBC exercise. It mirrors Exercise.AttManager as a
 * list of AttributeViewModel items and turns user commands (add, edit, delete, cut, copy, paste,
 * move, plus dialogs for prohibitions, conditional relationships and alternative-specific rules)
 * into changes to the model. Each structural change first sends a query message through
 * EventManager, and stops with an optional error dialog if the query reports Cancel. Otherwise it
 * sends the matching action message, updates the local collection and publishes
 * AttributesChangedEvent. Each view model's Index must equal both its position in Attributes and
 * its slot in AttManager, because the commands address the model by that Index.
 */
using BRASATEC.LighthouseStudio.Base;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces.CbcTabInterface;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.ViewModels;
using Microsoft.WindowsAPICodePack.Shell;
using BRASATEC.Desktop.Licensing.Abstractions;
using System.Media;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using Prism.Events;


namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class AttributesViewModel : CbcAuthoringTabBase, IQuickPrint, IProhibitionsUIUser
    {
        /// <summary>
        /// Passed on to the prohibitions, conditional-relationship and print dialogs this class
        /// opens.
        /// </summary>
        private readonly IPreviewManager _previewManager;
        private readonly WritePerlSymbolTable _symbolTable;
        private readonly ICalvaVelConfiguration _configuration;
        private readonly DynamicLanguageResources _languageResources;
        /// <summary>
        /// The constructor builds one AttributeViewModel per attribute, selects the first attribute
        /// and its first level, and wires the commands. Each command's CanExecute is re-checked
        /// against the live selection.
        /// </summary>
        public AttributesViewModel(CbcExercise exercise, IPreviewableForm previewableForm, IEventAggregator ea, bool isAdm, IPreviewManager previewManager, IDialogService dialogService, ILicenseManager licenseManager, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DynamicLanguageResources languageResources, IEventManager eventManager)
                : base(exercise, previewableForm, ea, isAdm, licenseManager, eventManager, dialogService)
        {
            _previewManager = previewManager;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _languageResources = languageResources;

            // MaxConceptsPerTask stays at its default of 0 until another part of the application
            // publishes CbcConceptsPerTaskEvent.
            EventAgg.GetEvent<CbcConceptsPerTaskEvent>().Subscribe(conceptsPerTask => 
            {
                MaxConceptsPerTask = conceptsPerTask;
            });

            // Null entries in AttManager are skipped before Select numbers the items, so attIndex
            // counts only non-null attributes. For example, with entries [A, null, B], B gets
            // Index 1.
            Attributes = new ObservableCollection<AttributeViewModel>(Exercise.AttManager.Where(v => v != null).Select((a, attIndex)
                =>
                {
                    AttributeViewModel oAtt = new AttributeViewModel(Exercise, EventManager, DialogService)
                    {
                        FriendlyLabel = a.FriendlyLabel,
                        DisplayText = a.DisplayText,
                        Index = attIndex,
                    };
                    // Level view models are numbered from 0 within their attribute, in AttManager
                    // order.
                    oAtt.Levels = new ObservableCollection<LevelViewModel>(a.Select((level, levelIndex) =>
                    {
                                return new LevelViewModel()
                                {
                                    FriendlyLabel = level.FriendlyLabel,
                                    DisplayText = level.DisplayText,
                                    NullLevel = level.NullLevel,
                                    Index = levelIndex
                                };
                    }));

                    // Selection changes inside an attribute re-raise the selection-dependent
                    // properties on this view model, so command states and
                    // OnlyOneAttributeSelected stay current.
                    oAtt.SelectionChangedAction = RefreshAttributes;
                    // Single throws unless exactly one ranking option matches the attribute's a
                    // priori ranking.
                    oAtt.SelectedLevelRanking = oAtt.LevelRankingOptions.Single(v => v.RankingEnum == a.APrioriRanking);

                    return oAtt;
                }));

            // The handler is attached only after the initial collection is built, so construction
            // does not trigger the refresh.
            Attributes.CollectionChanged += Attributes_CollectionChanged;
            var firstAtt = Attributes.FirstOrDefault();
            if (firstAtt != null)
            {
                firstAtt.IsSelected = true;
            }
            var firstLevel = firstAtt?.Levels.FirstOrDefault();
            if (firstLevel != null)
            {
                firstLevel.IsSelected = true;
            }

            AddAttributeCommand = new BasicCommand(AddAttribute);
            EditAttributeCommand = new BasicCommand(EditAttribute, o => SelectedAttributes.Count == 1);
            DeleteAttributeCommand = new BasicCommand(DeleteAttribute, o => SelectedAttributes.Count > 0);
            CutCommand = new BasicCommand(CutAttribute, o => SelectedAttributes.Count > 0);
            CopyCommand = new BasicCommand(CopyAttribute, o => SelectedAttributes.Count > 0);
            PasteCommand = new BasicCommand(PasteAttribute);
            // Moving up is disabled when the first selected attribute is already at position 0.
            MoveUpCommand = new BasicCommand(MoveUpAttribute, o => SelectedAttributes.Count > 0 && SelectedAttributes[0].Index != 0);
            // Moving down is disabled when the last selected attribute is already at the end.
            MoveDownCommand = new BasicCommand(MoveDownAttribute, o => SelectedAttributes.Count > 0 && SelectedAttributes[SelectedAttributes.Count - 1].Index != Attributes.Count - 1);
            ShowProhibitionsCommand = new BasicCommand(ShowProhibitions);
            ShowConditionalRelationshipsCommand = new BasicCommand(ShowConditionalRelationships);
            ShowAlternativeSpecificCommand = new BasicCommand(ShowAlternativeSpecific);
            ExportAttributesLevelsCommand = new BasicCommand(ExportAttributesLevels);
        }
     
        public override string HeaderLabel =>
            "Attributes";

        public override string HelpContextId =>
            "HID_WEB_CBC_ATTS";

        public override int TabIndex => 1;

        public bool AdvancedTab =>
            IsAdm;

        public bool AllowProhibitAllLevels =>
            IsAdm;

        public int MaxConceptsPerTask { get; private set; }

        public bool NullLevelsTab =>
            IsAdm;

        public string PairsTabHelpId =>
            "HID_WEB_SPECIFY_PROHIBITED";

        /// <summary>
        /// Blocks the calling thread until the exercise answers whether the design file may be
        /// invalidated. The second argument is always false here.
        /// </summary>
        public bool AllowProhibitionsInvalidateDesignFile(Window w) =>
            Exercise.AllowInvalidateDesignFileAsync(w, false).GetAwaiter().GetResult();

        /// <summary>
        /// Runs on every insert, remove or swap in Attributes, so positions are renumbered after
        /// each single change, not only at the end of a batch.
        /// </summary>
        void Attributes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RefreshAttributes();
            RefreshIndexes();
        }

        void RefreshAttributes()
        {
            RaisePropertyChanged("Attributes");
            RaisePropertyChanged("SelectedAttributes");
            RaisePropertyChanged("OnlyOneAttributeSelected");
        }

        /// <summary>
        /// Renumbers every attribute so that Index equals its position again, then raises Levels so
        /// bound level lists refresh.
        /// </summary>
        void RefreshIndexes()
        {
            for (int i = 0; i < Attributes.Count; i++)
            {
                var att = Attributes[i];
                att.Index = i;
                att.RaisePropertyChanged("Levels");
            }
        }

        public bool ShowLevelRanking => false;

        private ObservableCollection<AttributeViewModel> _attributes;
        public ObservableCollection<AttributeViewModel> Attributes
        {
            get => _attributes;
            set
            {
                _attributes = value;
                RaisePropertyChanged("Attributes");
            }
        }

        /// <summary>
        /// Recomputed on every access, so it follows collection order and shrinks as attributes are
        /// removed or deselected. Callers that need a fixed snapshot copy it first.
        /// </summary>
        List<AttributeViewModel> SelectedAttributes =>
            Attributes.Where(v => v.IsSelected).ToList();

        public bool OnlyOneAttributeSelected =>
            SelectedAttributes.Count == 1;

        List<int> SelectedAttributeIndexes =>
            SelectedAttributes.Select(v => v.Index).ToList();

        /// <summary>
        /// New attributes go right after the last selected one, or at the end if nothing is
        /// selected. For example, with indexes 1 and 3 selected the result is 4; with nothing
        /// selected among 5 attributes it is 5.
        /// </summary>
        public int NextAttributeInsertIndex
        {
            get
            {
                var last = SelectedAttributes.LastOrDefault();
                if (last == null) return Attributes.Count;
                return last.Index + 1;
            }
        }

        public BasicCommand AddAttributeCommand { get; set; }
        /// <summary>
        /// Adds an attribute with no levels. The insert position is captured before the query so
        /// the query, the action message and the local insert all use the same index. The parameter
        /// must be a Window.
        /// </summary>
        async void AddAttribute(object obj)
        {
            var w = (Window)obj;
            var insertIndex = NextAttributeInsertIndex;
            var newAtt = new AttributeBase(EventManager);
            // The placeholder attribute is offered to the query before the user has typed any
            // text, so a refusal ends the command without showing the editor.
            var queryResult = await EventManager.InitiateQueryMessageAsync(EEventMessage.Enum.ADD_ATTRIBUTES, Exercise.ExerciseKey, insertIndex, new []{newAtt}, w);
          
            if (queryResult.Cancel)
            {
                if (!string.IsNullOrEmpty(queryResult.Error))
                {
                    DialogService.Present("An attribute could not be added due to the following reason:\n\n"
                            + queryResult.Error, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Error);
                }
                return;
            }

            using (var oSimpleEditorDlg = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.dlgSimpleTextEditor(DialogService)
            {
                EditText = "",
                Label = "",
                Editing = false,
                ShowLabel = true,
                ItemName = "Attribute",
                HelpContextId = HelpIdEditAttribute
            })
            {
                // If the user cancels the editor after a successful query, no action message is
                // sent and nothing changes.
                if (DialogService.Show(oSimpleEditorDlg) == true)
                {
                    newAtt.FriendlyLabel = oSimpleEditorDlg.Label;
                    newAtt.DisplayText = oSimpleEditorDlg.EditText;
                    
                    newAtt.APrioriRanking = AttributeRankOrder.None;
                    // The model is updated through the action message first. Only then is the
                    // matching view model inserted at the same index, keeping the view model's
                    // Index and the AttManager slot aligned.
                    await EventManager.InitiateActionMessageAsync(EEventMessage.Enum.ADD_ATTRIBUTES, Exercise.ExerciseKey, insertIndex, new[] { newAtt });
                    var newAttVM = ToAttributeViewModel(newAtt, insertIndex);

                    Attributes.Insert(insertIndex, newAttVM);

                    // Clears every selection, so only the new attribute stays selected.
                    ClearSelectedAttributes();

                    newAttVM.IsSelected = true;
                    EventAgg.GetEvent<AttributesChangedEvent>().Publish();
                }
            }
        }

        void ClearSelectedAttributes()
        {
            foreach (var att in Attributes)
            {
                att.IsSelected = false;
            }
        }

        public string HelpIdEditAttribute =>
            "HID_WEB_CBC_ATTRIBUTE_TEXT";

        public BasicCommand EditAttributeCommand { get; set; }
        /// <summary>
        /// Edits the single selected attribute, which EditAttributeCommand guarantees. The
        /// parameter may be a Window or an EventToCommandArgs that carries one as its
        /// CommandParameter.
        /// </summary>
        void EditAttribute(object obj)
        {
            var w = obj is Window ? (Window)obj : (Window)((EventToCommandArgs)obj).CommandParameter;
            var oAtt = SelectedAttributes[0];

            // The view model's Index is used directly as the slot in AttManager, so the two must
            // already be in sync.
            var attribute = Exercise.AttManager[oAtt.Index];

            using (var oSimpleEditorDlg = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.dlgSimpleTextEditor(DialogService)
            {
                Label = attribute.FriendlyLabel,
                EditText = attribute.DisplayText,
                Editing = true,
                ShowLabel = true,
                ItemName = "Attribute",
                HelpContextId =HelpIdEditAttribute
            })
            {
                if (DialogService.Show(oSimpleEditorDlg) == true)
                {
                    // Writes the labels straight onto the model attribute, without any query or
                    // action message, then copies them back into the view model.
                    attribute.FriendlyLabel = oSimpleEditorDlg.Label;
                    attribute.DisplayText = oSimpleEditorDlg.EditText; 
                    
                    oAtt = UpdateAttributeViewModel(oAtt, attribute);

                    EventAgg.GetEvent<AttributesChangedEvent>().Publish();
                }
            }
        }

        public BasicCommand DeleteAttributeCommand { get; set; }
        /// <summary>
        /// Asks for confirmation, with wording that depends on how many attributes are selected,
        /// before calling DeleteSelectedAttributes.
        /// </summary>
        void DeleteAttribute(object obj)
        {
            var w = (Window)obj;
            var message = SelectedAttributes.Count == 1 ? "Are you sure you want to delete the selected attribute and all of its levels?" :
                $"Are you sure you want to delete all {SelectedAttributes.Count} selected attributes and all of their levels?";

            if (DialogService.Present(message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.Yes)
                DeleteSelectedAttributes(w);
        }

        /// <summary>
        /// Deletes every selected attribute and returns false if the query cancels. The query and
        /// action messages run synchronously, blocking on their tasks, so CutAttribute can read the
        /// result.
        /// </summary>
        bool DeleteSelectedAttributes(Window w)
        {
            // Snapshot of the indexes taken before removal, since SelectedAttributes is recomputed
            // from the shrinking collection. The list is ascending because it follows collection
            // order.
            var deletedIdxs = SelectedAttributeIndexes;
            var queryResult = EventManager.InitiateQueryMessageAsync(EEventMessage.Enum.DELETE_ATTRIBUTES, Exercise.ExerciseKey, deletedIdxs, w).GetAwaiter().GetResult();

            if (queryResult.Cancel)
            {
                if (!string.IsNullOrEmpty(queryResult.Error))
                {
                    DialogService.Present("The selected attribute(s) could not be deleted for the following reason:" + queryResult.Error, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Error);
                }
                return false;
            }

            EventManager.InitiateActionMessageAsync(EEventMessage.Enum.DELETE_ATTRIBUTES, Exercise.ExerciseKey, deletedIdxs).GetAwaiter().GetResult();

            // Removes from the end of the live selection list. Each removal drops the last entry,
            // so index i always points at a still-selected attribute.
            for (var i = SelectedAttributes.Count - 1; i >= 0; i--)
            {
                Attributes.Remove(SelectedAttributes[i]);
            }

            // Selects the attribute that now sits where the last deleted one was. For example,
            // deleting indexes [1, 3] from 5 attributes gives 3 - 2 + 1 = 2, which is the old
            // attribute 4. If that position is past the end, the last remaining attribute is
            // selected instead.
            var selectedIndex = deletedIdxs[deletedIdxs.Count - 1] - deletedIdxs.Count + 1;
            if (selectedIndex > -1 && selectedIndex < Attributes.Count)
            {
                Attributes[selectedIndex].IsSelected = true;
            }
            else if (Attributes.Count > 0)
            {
                Attributes[Attributes.Count - 1].IsSelected = true;
            }

            RefreshIndexes();
            EventAgg.GetEvent<AttributesChangedEvent>().Publish();
            return true;
        }

        public BasicCommand CutCommand { get; set; }
        /// <summary>
        /// Cut is a copy followed by a delete. It beeps and stops if the copy fails, and puts the
        /// earlier clipboard back if the delete is refused.
        /// </summary>
        void CutAttribute(object obj)
        {
            var w = (Window)obj;
            //get copy of the clipboard so we can put it back if delete fails
            var oSavedClipboard = Clipboard.GetDataObject();
            
            if (!CopySelectedAttributes())
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (!DeleteSelectedAttributes(w))
            {
                Clipboard.SetDataObject(oSavedClipboard);
            }
        }

        public BasicCommand CopyCommand { get; set; }
        /// <summary>
        /// Copies the selected attributes to the clipboard and beeps if that fails.
        /// </summary>
        void CopyAttribute(object obj)
        {
            if (!CopySelectedAttributes())
            {
                SystemSounds.Beep.Play();
                return;
            }
        }

        public BasicCommand PasteCommand { get; set; }
        /// <summary>
        /// Builds attributes from the clipboard in order of preference. First it reads XML
        /// attribute elements. If there are none, it reads a single list element whose predefined
        /// lists become attributes with levels. If that also yields nothing, it parses plain text.
        /// It then inserts them through the query and action messages.
        /// </summary>
        async void PasteAttribute(object obj)
        {
            var w = (Window)obj;

            //get the data from the clipboard
            var oClipBoard = new SawtoothClipboardData();
            oClipBoard.GetClipboardData();
            var lstPasteAtts = new List<AttributeBase>();

            //first try XML atts
            if (oClipBoard.Xml != null)
            {
                // Descendants finds attribute elements at any depth, and each one is rebuilt
                // through SetElement.
                foreach (var att in oClipBoard.Xml.Descendants("attribute"))
                {
                    var oAtt = new AttributeBase(EventManager);
                    oAtt.SetElement(att);
                    lstPasteAtts.Add(oAtt);
                }

                //if no xml atts are available, try converting clipboard to attributes
                if (lstPasteAtts.Count == 0)
                {
                    var listManager =
                        new ListManager(_languageResources, EventManager, DialogService);
                    var lists = oClipBoard.Xml.Elements(listManager.ElementName);
                    // The list conversion is tried only when the XML holds exactly one list
                    // element at top level.
                    if (lists.Count() == 1)
                    {
                        listManager.SetElement(lists.First());
                        for (var i = 0; i < listManager.Count; i++)
                        {
                            // Only predefined lists are converted. Each becomes an attribute named
                            // after the list, with one level per list item.
                            if (listManager[i].ListType == ListManager.ListTypeName.Predefined)
                            {
                                var oList = (object)listManager[i] as PredefinedList;

                                //add consts
                                var oAtt = new AttributeBase(EventManager) { DisplayText = oList.Name };
                                for (var j = 0; j < oList.Count; j++)
                                {
                                    var oLevel = new Level()
                                            {
                                                DisplayText = oList[j].DisplayText,
                                                FriendlyLabel = oList[j].FriendlyLabel
                                            };      
                                    oAtt.AddLevel(oLevel);
                                }
                                lstPasteAtts.Add(oAtt);
                            }
                        }
                    }
                }
            }

            //if still no atts, try to parse the text to atts
            if (lstPasteAtts.Count == 0 && oClipBoard.Text != "")
            {
                // Text is parsed only when both XML routes produced nothing.
                lstPasteAtts.AddRange(oClipBoard.TextAsIFriendlyDisplayables<AttributeBase>());
            }

            // Beeps and stops when no route produced any attribute, so no messages are sent.
            if (lstPasteAtts.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            var iInsertIdx = NextAttributeInsertIndex;
            var queryResult = await EventManager.InitiateQueryMessageAsync(EEventMessage.Enum.ADD_ATTRIBUTES, Exercise.ExerciseKey, iInsertIdx, lstPasteAtts.ToArray(), w);

            if (queryResult.Cancel)
            {
                if (!string.IsNullOrEmpty(queryResult.Error))
                {
                    DialogService.Present("The attribute(s) on the clipboard could not be pasted due to the following reason:\n\n"
                            + queryResult.Error, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Error);
                }
                return;
            }

            await EventManager.InitiateActionMessageAsync(EEventMessage.Enum.ADD_ATTRIBUTES, Exercise.ExerciseKey, iInsertIdx, lstPasteAtts.ToArray());

            ClearSelectedAttributes();
            //add the atts to the desired location
            var lastIndex = -1;
            // Pasted attributes are inserted one after another starting at iInsertIdx, which keeps
            // their clipboard order. Each one is left selected, so the whole pasted block becomes
            // the new selection.
            for (var i = 0; i < lstPasteAtts.Count; i++)
            {
                var att = lstPasteAtts[i];
                lastIndex = iInsertIdx + i;
                var attVM = ToAttributeViewModel(att, lastIndex);
                // Unlike AddAttribute, pasted attributes arrive with levels, so their level view
                // models are filled from the model attribute.
                attVM.SetLevels(att);
                attVM.IsSelected = true;
                Attributes.Insert(lastIndex, attVM);
            }
            EventAgg.GetEvent<AttributesChangedEvent>().Publish();
        }
        
        public BasicCommand MoveUpCommand { get; set; }
        /// <summary>
        /// Moves each selected attribute up one position after the query and action messages
        /// succeed. The loop runs in selection order from the top, so each attribute swaps with its
        /// upper neighbour before the next one moves.
        /// </summary>
        async void MoveUpAttribute(object obj)
        {
            var w = (Window)obj;
            var selectedAttIndexes = SelectedAttributeIndexes;
            var queryResult = await EventManager.InitiateQueryMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_UP, Exercise.ExerciseKey, selectedAttIndexes, w);

            if (queryResult.Cancel)
            {
                if (!string.IsNullOrEmpty(queryResult.Error))
                {
                    DialogService.Present("The selected attribute(s) could not be moved for the following reason:\n\n"
                            + queryResult.Error, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Error);
                }
                return;
            }

            await EventManager.InitiateActionMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_UP, Exercise.ExerciseKey, selectedAttIndexes);

            foreach (var att in SelectedAttributes)
            {
                var i = att.Index;
                var newIndex = i - 1;
                // The Index values are exchanged before the two items swap places, so each Index
                // matches its new position.
                Attributes[i].Index = newIndex;
                Attributes[newIndex].Index = i;
                Attributes.Swap(i, newIndex);
                // Re-marks the moved attribute as selected at its new position.
                Attributes[newIndex].IsSelected = true;
            }
            EventAgg.GetEvent<AttributesChangedEvent>().Publish();
        }

        public BasicCommand MoveDownCommand { get; set; }
        /// <summary>
        /// Mirror of MoveUpAttribute. The loop runs from the bottom selected attribute upward, so
        /// each attribute moves into a slot its selected neighbour has not yet taken.
        /// </summary>
        async void MoveDownAttribute(object obj)
        {
             //confirm valid operation
            var w = (Window)obj;
            var selectedAttIndexes = SelectedAttributeIndexes;
            var queryResult = await EventManager.InitiateQueryMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_DOWN, Exercise.ExerciseKey, selectedAttIndexes, w);

            if (queryResult.Cancel)
            {
                if (!string.IsNullOrEmpty(queryResult.Error))
                {
                    DialogService.Present("The selected attribute(s) could not be moved for the following reason:\n\n"
                            + queryResult.Error, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Error);
                }
                return;
            }

            await EventManager.InitiateActionMessageAsync(EEventMessage.Enum.MOVE_ATTRIBUTES_DOWN, Exercise.ExerciseKey, selectedAttIndexes);

            for (var i = SelectedAttributes.Count - 1; i >= 0; i--)
            {
                var attIndex = SelectedAttributes[i].Index;
                var newIndex = attIndex + 1;
                Attributes[attIndex].Index = newIndex;
                Attributes[newIndex].Index = attIndex;
                Attributes.Swap(attIndex, newIndex);
                Attributes[newIndex].IsSelected = true;
            }
            EventAgg.GetEvent<AttributesChangedEvent>().Publish();
        }

        /// <summary>
        /// Puts each selected attribute on the clipboard twice: as its XML element and as its
        /// display text, with text entries separated by CRLF. Returns whether SetClipboardData
        /// succeeded. A wait cursor is shown for the duration.
        /// </summary>
        bool CopySelectedAttributes()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            var oClipBoard = new SawtoothClipboardData(true);
            for (var i = 0; i < SelectedAttributes.Count; i++)
            {
                // Reads from AttManager by Index, so the copy reflects the model rather than the
                // view model's cached text.
                oClipBoard.Xml.Add(Exercise.AttManager[SelectedAttributes[i].Index].GetElement());
                if (oClipBoard.Text != "")
                    oClipBoard.Text += "\r\n";
                oClipBoard.Text += Exercise.AttManager[SelectedAttributes[i].Index].DisplayText;
            }
            var result = oClipBoard.SetClipboardData(null);
            Mouse.OverrideCursor = null;
            return result;
        }

        AttributeBase ToCAttribute(AttributeViewModel attributeViewModel)
        {
            return new AttributeBase(EventManager)
            {
                DisplayText = attributeViewModel.DisplayText,
                FriendlyLabel = attributeViewModel.FriendlyLabel
            };
        }

        /// <summary>
        /// Creates a view model without levels. Callers that need levels must fill them, as
        /// PasteAttribute does through SetLevels.
        /// </summary>
        AttributeViewModel ToAttributeViewModel(AttributeBase att, int index)
        {
            return new AttributeViewModel(Exercise, EventManager, DialogService)
            {
                FriendlyLabel = att.FriendlyLabel,
                DisplayText = att.DisplayText,
                Index = index,
                SelectionChangedAction = RefreshAttributes
            };
        }

        AttributeViewModel UpdateAttributeViewModel(AttributeViewModel attributeViewModel, AttributeBase att)
        {
            attributeViewModel.FriendlyLabel = att.FriendlyLabel;
            attributeViewModel.DisplayText = att.DisplayText;
            return attributeViewModel;
        }

        public BasicCommand ShowConditionalRelationshipsCommand { get; set; }
        /// <summary>
        /// Edits conditional relationships on a clone of the attribute manager. Only the clone's
        /// CondRelManager is copied back, and only if the dialog returns true.
        /// </summary>
        void ShowConditionalRelationships(object obj)
        {
            var w = (Window)obj;
            if (!VerifyMinimumAttributesAndLevelsBeforeEditing(w, "Conditional Relationships"))
                return;

            using (var oDlgCondRel = new ConditionalRelationships(_previewManager, DialogService, _symbolTable, _configuration, EventManager)
            {
                AttributeManager = Exercise.AttManager.Clone(),
                CondRelUIUser = Exercise
            })
            {
                oDlgCondRel.Exercise = Exercise;
                if (DialogService.Show(oDlgCondRel) == true)
                {
                    Exercise.AttManager.CondRelManager = oDlgCondRel.AttributeManager.CondRelManager;
                }
            }
        }

        public BasicCommand ShowProhibitionsCommand { get; set; }
        /// <summary>
        /// Edits prohibitions on a clone of the attribute manager. If the user confirms, it copies
        /// back the prohibition manager and every attribute slot, since the dialog may change
        /// attributes as well.
        /// </summary>
        void ShowProhibitions(object obj)
        {
            var w = (Window)obj;
            if (!VerifyMinimumAttributesAndLevelsBeforeEditing(w, "Prohibitions"))
                return;

            using (var oDlgProhibitions = new dlgProhibitions(_previewManager, DialogService, _symbolTable, _configuration, EventManager)
            {
                AttributeManager = Exercise.AttManager.Clone(),
                UIUser = this
            })
            {
                if (DialogService.Show(oDlgProhibitions) == true)
                {
                    Exercise.AttManager.ProhibitionManager = oDlgProhibitions.AttributeManager.ProhibitionManager;
                    for (var i = 0; i < Exercise.AttManager.Count; i++)
                    {
                        Exercise.AttManager[i] = oDlgProhibitions.AttributeManager[i];
                    }
                    // Warns when prohibitions now exist alongside alternative-specific attribute
                    // rules. Nothing is undone.
                    if (Exercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0 && Exercise.AttManager.ProhibitionManager.Count > 0)
                    {
                        DialogService.Present(
                            "Using prohibitions with an alternative-specific design might fail or result in a poor quality design.  Please run the appropriate design test and review your survey prior to data collection.",
                            "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                    }
                }
            }
        }

        public BasicCommand ShowAlternativeSpecificCommand { get; set; }
        /// <summary>
        /// Opens the alternative-specific editor, which works on the exercise directly. Its dialog
        /// result is ignored.
        /// </summary>
        void ShowAlternativeSpecific(object obj)
        {
            var w = (Window)obj;
            // can't have less than 2 attributes or less than 2 levels per attribute
            if (!VerifyMinimumAttributesAndLevelsBeforeEditing(w, "Alternative Specific"))
                return;

            var alternativeSpecificWindow = new CbcAlternativeSpecificWindow()
            {
                DataContext = new ZaldeVia.ViewModels.CbcAlternativeSpecificViewModel(DialogService, Exercise, IsAdm)
            };

            DialogService.Show(alternativeSpecificWindow);
        }

        /// <summary>
        /// Shared guard for the three rule dialogs. It requires at least 2 attributes, each with at
        /// least 2 levels, and names the first failing attribute by its 1-based position.
        /// </summary>
        bool VerifyMinimumAttributesAndLevelsBeforeEditing(Window window, string settingToEdit)
        {
            // can't have less than 2 attributes or less than 2 levels per attribute
            if (Exercise.AttManager.Count < 2)
            {
                DialogService.Present(settingToEdit + " cannot be edited at this time.  " +
                    string.Format("The exercise needs a minimum of {0} attributes.", 2),
                    "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                return false;
            }

            for (var i = 0; i < Exercise.AttManager.Count; i++)
            {
                if (Exercise.AttManager[i].LevelCount < 2)
                {
                    DialogService.Present(settingToEdit + " cannot be edited at this time.  " +
                           string.Format("Attributes need a minimum of {0} levels.  Attribute {1} has too few levels.", 2, i + 1),
                           "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.Ok, Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        public BasicCommand ExportAttributesLevelsCommand { get; set; }
        /// <summary>
        /// Exports through the print-settings form's quick-print path, with this object acting as
        /// the IQuickPrint source and a default file name of Attributes.txt.
        /// </summary>
        void ExportAttributesLevels(object obj)
        {
            using (var frm = new PrintStudySettingsForm(_previewManager, DialogService, _symbolTable, _configuration, EventManager))
            {
                frm.QuickPrint("Attributes and Levels", GlobalVariablesSingleton.Study, (IQuickPrint)this, "Export ", "Attributes.txt");
                frm.Close();
            }
        }

        /// <summary>
        /// Prints the attribute list twice, first as display text and then as internal labels. The
        /// label key is added to the settings only for the second pass and removed afterwards, so
        /// the caller's table is left as it was. Hashtable.Add throws if the key is already
        /// present.
        /// </summary>
        public void QuickPrint(IPrintToFile oFile, System.Collections.Hashtable dictSettings)
        {
            oFile.Header1("Attributes and Levels");

            oFile.Header2("Display Text");
            Exercise.AttManager.PrintToFile(oFile, dictSettings, true);

            oFile.Header2("Internal Labels");
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS, null);
            Exercise.AttManager.PrintToFile(oFile, dictSettings, true);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS);
        }

        /// <summary>
        /// Verification fails for non-admin users only when alternative-specific attribute rules
        /// exist.
        /// </summary>
        public override void Verify(Window w)
        {
            if (!IsAdm && Exercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0)
            {
                ThrowVerificationException("Alternative Specific is included in the CBC Advanced Design Module.  Contact Northwind Research to purchase the module.");
            }
        }

        /// <summary>
        /// Changes are applied to the exercise as each command runs, so this tab has nothing left
        /// to save.
        /// </summary>
        public override void Save()
        {
        }

    }
}
