/*
 * Holds test design settings: a respondent count, 5 by default, and a ConjointEffects object that
 * is kept in step with the project's attribute lists. ProcessMessage receives list events and
 * turns item inserts, deletions and moves, deleted lists and parent list changes into matching
 * calls on Effects. Load and Save persist the settings as lines of text: a version number, the
 * respondent count, then whatever Effects writes. Load reads them back in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcTestDesignSettings : ICloneable<AcbcTestDesignSettings>, IMessageEventListener, IPersistProjectData
    {
        /// <summary>
        /// Save writes this first, and Load has a case only for version 1, so raising it needs a
        /// matching case in Load.
        /// </summary>
        private const int CurrentFileVersion = 1;

        public int Respondents { get; set; }

        public ConjointEffects Effects { get; set; }

        public AcbcTestDesignSettings()
        {
            Respondents = 5;
            Effects = new ConjointEffects();
        }

        public AcbcTestDesignSettings Clone()
        {
            return new AcbcTestDesignSettings
            {
                Respondents = Respondents,
                Effects = Effects.Clone()
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        string IMessageEventListener.Id => GetType().Name;

        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Both dependencies must be present under these keys and of these types, or the lookup
            // or cast throws before any event is handled.
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            var attributeListManager = (AcbcAttributeListManager)dependencies["AcbcAttributeListManager"];

            void HandleAddListItems(string listName, int insertIdx, int insertCount)
            {
                if (lighthouseProject.ListManager.IsListOrIsParentList(listName, attributeListManager.AttributeListName))
                {
                    // One attribute is inserted per added item, each at the same index, so adding
                    // 2 items at index 3 calls HandleInsertAtt(3) twice.
                    for (var i = 0; i < insertCount; i++)
                        Effects.HandleInsertAtt(insertIdx);
                }
            }

            void HandleDeleteListItems(string listName, IEnumerable<int> items)
            {
                if (lighthouseProject.ListManager.IsListOrIsParentList(listName, attributeListManager.AttributeListName))
                {
                    // Removing the highest index first keeps earlier removals from shifting later
                    // ones. Deleting {1, 3} removes 3 then 1; removing 1 first would move the old
                    // 3 to index 2.
                    foreach (var idx in items.OrderByDescending(x => x))
                        Effects.HandleRemoveAtt(idx);
                }
            }

            void HandleMoveListItem(string listName, IEnumerable<int> items, Action<int> action)
            {
                if (lighthouseProject.ListManager.IsListOrIsParentList(listName, attributeListManager.AttributeListName))
                {
                    foreach (var idx in items)
                    {
                        action(idx);
                    }
                }
            }

            void HandleDeleteLists(ListsDeletedEvent listsDeletedEvent)
            {
                foreach (var listName in listsDeletedEvent.Items)
                {
                    // A deleted list that passes the check against the attribute list clears all
                    // effects and ends the loop, so any remaining lists are skipped.
                    if (lighthouseProject.ListManager.IsListOrIsParentListNull(listName, attributeListManager.AttributeListName))
                    {
                        Effects.Clear();
                        break;
                    }
                    var attributeIndexes = new List<int>();
                    for (var i = 0; i < attributeListManager.Attributes.Count; i++)
                    {
                        if (lighthouseProject.ListManager.IsListOrIsParentListNull(listName, attributeListManager.Attributes[i].LevelListName))
                            attributeIndexes.Add(i);
                    }
                    // The negated comparison sorts the indexes in descending order, so removals do
                    // not shift indexes still waiting.
                    attributeIndexes.Sort((i, j) => -i.CompareTo(j));
                    foreach (var attributeIdx in attributeIndexes)
                    {
                        Effects.HandleRemoveAtt(attributeIdx);
                    }
                }
            }

            void HandleChangeParentList(ParentListChangedEvent parentListChangedEvent)
            {
                // Only a parent change on the attribute list itself matters, and that name is
                // compared ignoring case. The old and new parents are looked up by exact name and
                // cast to PredefinedList. Effects are cleared only when both are found and differ.
                if (string.Compare(parentListChangedEvent.ListName, attributeListManager.AttributeListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var oldList = (PredefinedList)lighthouseProject.ListManager.FirstOrDefault(x => x.Name == parentListChangedEvent.OldParentListName);
                    if (oldList != null)
                    {
                        var newList = (PredefinedList)lighthouseProject.ListManager.FirstOrDefault(x => x.Name == parentListChangedEvent.NewParentListName);
                        if (newList != null)
                        {
                            if (newList != oldList)
                                Effects.Clear();
                        }
                    }
                }
            }

            switch (messageEvent)
            {
                case ListItemsAddedEvent itemsAdded:
                    HandleAddListItems(itemsAdded.ListName, itemsAdded.InsertIndex, itemsAdded.InsertCount);
                    break;
                case ListItemsDeletedEvent itemsDeleted:
                    HandleDeleteListItems(itemsDeleted.ListName, itemsDeleted.Items);
                    break;
                case ListItemsMovedEvent itemsMoved:
                    switch (itemsMoved.Direction)
                    {
                        // Up handles items in the order given. With Down, items [2, 3] are handled
                        // as 3 then 2, so 3 moves out before 2 takes its place.
                        case MoveDirection.Up:
                            HandleMoveListItem(itemsMoved.ListName, itemsMoved.Items, Effects.HandleMoveAttUp);
                            break;
                        case MoveDirection.Down:
                            // Note, moving components down, requires moving the items in reverse order.
                            HandleMoveListItem(itemsMoved.ListName, itemsMoved.Items.Reverse(), Effects.HandleMoveAttDown);
                            break;
                    }

                    break;
                case ListsDeletedEvent listsDeleted:
                    HandleDeleteLists(listsDeleted);
                    break;
                case ParentListChangedEvent parentListChanged:
                    HandleChangeParentList(parentListChanged);
                    break;
            }
            // Other event types are ignored, and every call returns an empty response.
            return new MessageEventResponse();
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // A version below the current one asks the reader whether to convert, and declining
            // throws ProjectConversionCanceledException. Any version other than 1 ends in
            // InvalidFileVersionException with the reader's current line.
            var fileVersion = reader.ReadLineInt32(); // file version

            if (fileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();
            }
            switch (fileVersion)
            {
                case 1:
                    Load_Version_1();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Reads in the order Save writes: the respondent count, then Effects.
            void Load_Version_1()
            {
                Respondents = reader.ReadLineInt32();
                Effects.Load(reader, projectConversion, dependencies);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion); // file version
            writer.WriteLine(Respondents);
            Effects.Save(writer, dependencies);
        }
    }
}
