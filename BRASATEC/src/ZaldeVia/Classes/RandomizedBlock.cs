/*
 * Keeps a list of random sequences tied by name to a constructed list, plus a flag for whether
 * that list is randomized. As a message listener it first lets Blocks process each event and stops
 * on failure. Then, only while Randomize is off, it mirrors inserts, deletions and moves of the
 * constructed list's parent items into Blocks so each block keeps the index of its item. It also
 * follows renames and deletions of the constructed list itself. The Randomize setter also drives
 * Blocks' RemoveEmptyOnDeleteQuestions flag, while the constructor and Load write the field
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

public class RandomizedBlock : IMessageEventListener, IPersistProjectData
{
    private readonly ILighthouseProject _lighthouseProject;
    private bool _randomize;
    private const int CurrentFileVersion = 1;

    public RandomizedBlock(ILighthouseProject lighthouseProject)
    {
        _lighthouseProject = lighthouseProject;
        _randomize = true;
        Blocks = new RandomSequenceList();
        ConstructedList = string.Empty;
    }

    /// <summary>
    /// Blocks is assigned before Randomize in the initializer, so the setter updates the cloned
    /// list rather than the constructor's empty one. The project reference is shared with the
    /// clone.
    /// </summary>
    public RandomizedBlock Clone()
    {
        return new RandomizedBlock(_lighthouseProject)
               {
                   Blocks = Blocks.Clone(),
                   ConstructedList = ConstructedList,
                   Randomize = _randomize
               };
    }

    public RandomSequenceList Blocks { get; set; }

    public string ConstructedList { get; set; }

    public bool Randomize
    {
        get => _randomize;
        set
        {
            _randomize = value;
            Blocks.RemoveEmptyOnDeleteQuestions = _randomize;
        }
    }

    #region IMessageEventListener Members

    /// <summary>
    /// The Id is the type name, so every instance reports the same Id.
    /// </summary>
    string IMessageEventListener.Id => GetType().Name;

    public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
    {
        // Blocks handles the event first, and a failed response is returned unchanged with no
        // further change made here.
        var response = Blocks.ProcessMessage(messageEvent, dependencies);
        if (!response.Success)
        {
            return response;
        }

        if (messageEvent is ListItemsAddedEvent listItemsAddedEvent)
        {
            HandleAddListItems(listItemsAddedEvent.ListName, listItemsAddedEvent.InsertIndex, listItemsAddedEvent.InsertCount);
        }
        else if (messageEvent is ListItemsDeletedEvent listItemsDeletedEvent)
        {
            HandleDeleteListItems(listItemsDeletedEvent.ListName, listItemsDeletedEvent.Items);
        }
        else if (messageEvent is ListItemsMovedEvent listItemsMovedEvent)
        {
            if (listItemsMovedEvent.Direction == MoveDirection.Up)
            {
                HandleMoveListItemsUp(listItemsMovedEvent.ListName, listItemsMovedEvent.Items);
            }
            else if (listItemsMovedEvent.Direction == MoveDirection.Down)
            {
                HandleMoveListItemsDown(listItemsMovedEvent.ListName, listItemsMovedEvent.Items);
            }
        }
        else if (messageEvent is ListNameChangedEvent listNameChangedEvent)
        {
            // A rename matches case-insensitively, whereas a deleted list must match
            // ConstructedList exactly.
            if (string.Compare(listNameChangedEvent.OldListName, ConstructedList, StringComparison.OrdinalIgnoreCase) == 0)
            {
                ConstructedList = listNameChangedEvent.NewListName;
            }
        }
        else if (messageEvent is ListsDeletedEvent listsDeletedEvent)
        {
            foreach (string listName in listsDeletedEvent.Items)
            {
                if (listName == ConstructedList)
                {
                    ConstructedList = string.Empty;
                }
            }
        }
        else if (messageEvent is ParentListChangedEvent parentListChangedEvent)
        {
            HandleChangeParentList(parentListChangedEvent.ListName, parentListChangedEvent.NewParentListName);
        }

        // Acts only when not randomized and the event names the constructed list. If the new
        // parent is a predefined list, Blocks is resized to its item count; any other parent kind
        // leaves Blocks as it is.
        void HandleChangeParentList(string constructedListName, string newPredefinedListName)
        {
            if (!_randomize && constructedListName == ConstructedList)
            {
                if (_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == newPredefinedListName) is PredefinedList parentList)
                {
                    // This is a predefined list so set the block size accordingly
                    Blocks.SetSize(parentList.Count, true);
                }
            }
        }

        void HandleAddListItems(string listName, int insertIndex, int itemCount)
        {
            if (!_randomize)
            {
                // Events are mirrored only for the parent of the constructed list; when no parent
                // is found, the null-conditional name is null and matches no named list.
                var imaginaryConstructedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(ConstructedList);
                if (imaginaryConstructedList?.Name == listName)
                {
                    // Inserts one empty sequence per added item, e.g. insertIndex 2 and itemCount
                    // 3 insert at 2, 3 and 4 and push existing blocks right.
                    for (int i = insertIndex; i <= insertIndex + itemCount - 1; i++)
                    {
                        Blocks.Insert(i, new RandomSequence());
                    }
                }
            }
        }

        void HandleDeleteListItems(string listName, IList<int> itemIndices)
        {
            if (!_randomize)
            {
                var imaginaryConstructedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(ConstructedList);
                if (imaginaryConstructedList?.Name == listName)
                {
                    // Removing from the last index backwards keeps earlier removals from shifting
                    // indices still to be removed, assuming they are ascending, e.g. [1, 3]
                    // removes 3 and then 1.
                    for (int i = itemIndices.Count - 1; i >= 0; i--)
                    {
                        Blocks.RemoveAt(itemIndices[i]);
                    }
                }
            }
        }

        void HandleMoveListItemsUp(string listName, IList<int> itemIndices)
        {
            if (!_randomize)
            {
                var imaginaryConstructedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(ConstructedList);
                if (imaginaryConstructedList?.Name == listName)
                {
                    // With ascending indices, moving up in the given order keeps each moved block
                    // from displacing the next one, e.g. [2, 3] moves 2 to 1 and then 3 to 2.
                    foreach (int index in itemIndices)
                    {
                        Blocks.MoveUp(index);
                    }
                }
            }
        }

        void HandleMoveListItemsDown(string listName, IList<int> itemIndices)
        {
            if (!_randomize)
            {
                var imaginaryConstructedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(ConstructedList);
                if (imaginaryConstructedList?.Name == listName)
                {
                    // Moving down walks backwards for the same reason, e.g. [2, 3] moves 3 to 4
                    // first and then 2 into the freed slot 3.
                    for (int i = itemIndices.Count - 1; i >= 0; i--)
                    {
                        Blocks.MoveDown(itemIndices[i]);
                    }
                }
            }
        }

        // A fresh response is returned once handling is done, whatever the event type.
        return new MessageEventResponse();
    }

    #endregion

    #region IPersistProjectData Members

    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        int ver = reader.ReadLineInt32();

        // Unlike the quota classes, any version other than the current one prompts for conversion,
        // and an accepted prompt still ends in InvalidFileVersionException.
        if (ver != CurrentFileVersion && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }

        Action nestedAction;
        if (ver == CurrentFileVersion)
        {
            nestedAction = doNext;
        }
        else
        {
            throw new InvalidFileVersionException(reader.Line);
        }

        nestedAction();

        void doNext()
        {
            // Order mirrors Save: flag, Blocks' own block, then the list name. The field is set
            // directly, so the setter's update of Blocks does not run here.
            _randomize = reader.ReadLineBoolean();
            Blocks.Load(reader, projectConversion, dependencies);
            ConstructedList = reader.ReadLine();
        }
    }

    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        // The version line comes first for Load to check.
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(_randomize);
        Blocks.Save(writer, dependencies);
        writer.WriteLine(ConstructedList);
    }

    #endregion
}
