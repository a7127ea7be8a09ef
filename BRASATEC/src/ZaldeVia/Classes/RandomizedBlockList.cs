/*
 * Holds an ordered list of randomized blocks, lets it veto or approve list edits through message
 * events, and persists it as text. ProcessMessage first runs at most one of five confirmation
 * checks, chosen by the event type. Each check collects the positions of non-randomized blocks
 * tied to the affected list, shows them in an OK/Cancel dialog, and returns a failed response if
 * the user cancels. That response ends processing before any block sees the event. Otherwise every
 * block gets the event in order. Save writes a version line, a count line and then each block's
 * own record, and Load reads them back in the same order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    #region Class

    /// <summary>
    /// This class encapsulates the RandomizedBlock objects.
    /// </summary>
    public class RandomizedBlockList : List<RandomizedBlock>, IMessageEventListener, IPersistProjectData
    {
        #region Fields

        /// <summary>
        /// Save writes this as the first line. Load accepts only this value: any other version
        /// either cancels the load or throws InvalidFileVersionException.
        /// </summary>
        private const int CurrentFileVersion = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RandomizedBlockList()
        {

        }
        #endregion

        #region Methods

        #region Clone

        /// <summary>
        /// Clone this RandomizedBlockList
        /// </summary>
        /// <returns>The clone.</returns>
        public RandomizedBlockList Clone()
        {
            // The copy receives whatever each block's Clone returns, in the same order as the
            // original.
            var randomizedBlockList = new RandomizedBlockList();
            randomizedBlockList.AddRange(this.Select(b => b.Clone()));
            return randomizedBlockList;
        }

        #endregion

        #endregion

        #region IMessageEventListerner interface members

        /// <summary>
        /// Message event processing
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Message event processing
        /// </summary>
        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Retrieve the dependencies
            var lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];

            // The event types are tested in order and only the first match runs a check. An event
            // of any other type goes straight to the blocks.
            if (messageEvent is ListItemsCanAddEvent e1)
            {
                // A failed response here means the user pressed Cancel. It is returned at once, so
                // no block processes the event.
                var response = CheckParentListForRandomizedBlocks(e1.ListName);
                if (!response.Success)
                    return response;
            }
            else if (messageEvent is ListItemsCanDeleteEvent e2)
            {
                var response = CheckParent2ListsForRandomizedBlocksForDelete(e2.ListName);
                if (!response.Success)
                    return response;
            }
            else if (messageEvent is ListItemsCanMoveEvent e3)
            {
                var response = CheckParent2ListsForRandomizedBlocksForMove(e3.ListName);
                if (!response.Success)
                    return response;
            }
            else if (messageEvent is ListsCanDeleteEvent e4)
            {
                var response = CheckConstructedListsForRandomizedBlocksForDelete(e4.Items);
                if (!response.Success)
                    return response;
            }
            else if (messageEvent is ParentListCanChangeEvent e5)
            {
                var response = CheckConstructedListForRandomizedBlocksForParentChange(e5.ListName);
                if (!response.Success)
                    return response;
            }

            // This point is reached when the check passed or no check applied. Blocks are visited
            // by index order, and the first one that fails stops the loop, so later blocks never
            // receive the event.
            foreach (RandomizedBlock randomizedBlock in this)
            {
                MessageEventResponse response = randomizedBlock.ProcessMessage(messageEvent, dependencies);
                if (!response.Success)
                    return response;
            }

            return new MessageEventResponse();

            #region Local methods

            // Adding members changes the parent list, so this matches blocks whose constructed
            // list has that parent. It uses lighthouseProject from the enclosing method, which was
            // looked up before any type test, so the dependency is needed even for events the list
            // ignores.
            MessageEventResponse CheckParentListForRandomizedBlocks(string listName)
            {
                List<int> randomizedBlocksUsingParentList = new List<int>();

                for (int i = 0; i < Count; i++)
                {
                    // Blocks with Randomize set are never reported by any of the five checks, so
                    // they never cause a dialog.
                    if (!this[i].Randomize)
                    {
                        // A constructed list that is unknown or has no parent makes the ?. give
                        // null. That value matches only when listName is itself null.
                        if (lighthouseProject.ListManager.GetParentListByNameOrDefault(this[i].ConstructedList)?.Name == listName)
                        {
                            randomizedBlocksUsingParentList.Add(i);
                        }
                    }
                }

                // With no matching block the method returns success without showing a dialog.
                if (randomizedBlocksUsingParentList.Any())
                {
                    var sMsg = "The following Sets of Randomized Blocks are using the list to which the list member(s) will be added:\n\n";
                    for (var i = 0; i < randomizedBlocksUsingParentList.Count; i++)
                    {
                        if (i > 0)
                            sMsg += ", ";
                        // Indices are zero-based but shown one-based, joined by ", ". For example,
                        // blocks 0 and 2 give "1, 3".
                        sMsg += (randomizedBlocksUsingParentList[i] + 1).ToString();
                    }
                    sMsg += "\n\nCorresponding blocks will also be added to the sets.  Are you sure you want to add the list member(s)?";
                    // Only Cancel stops the add. Any other dialog result falls through to a
                    // successful response.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(sMsg, "Lighthouse Studio", UserInteractionOption.OKCancel) == UserInteractionResult.Cancel)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }

                return new MessageEventResponse();
            }

            // This uses the same parent-list test as the add check and differs only in its
            // message. Its dialog also shows a question icon.
            MessageEventResponse CheckParent2ListsForRandomizedBlocksForDelete(string listName)
            {
                var rlgRandomizedBlockUsesList = new List<int>();

                for (int i = 0; i < this.Count; i++)
                {
                    if (!this[i].Randomize)
                    {
                        if (lighthouseProject.ListManager.GetParentListByNameOrDefault(this[i].ConstructedList)?.Name == listName)
                        {
                            rlgRandomizedBlockUsesList.Add(i);
                        }
                    }
                }

                if (rlgRandomizedBlockUsesList.Any())
                {
                    var sMsg = "The following Sets of Randomized Blocks are using one or more of the list members that are about to be deleted:\n\n";
                    for (var i = 0; i < rlgRandomizedBlockUsesList.Count; i++)
                    {
                        if (i > 0)
                            sMsg += ", ";
                        sMsg += (rlgRandomizedBlockUsesList[i] + 1).ToString();
                    }
                    sMsg += "\n\nThe corresponding blocks in the sets will also be deleted.  Are you sure you want to delete the specified list members?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(sMsg, "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.Question) == UserInteractionResult.Cancel)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }

                return new MessageEventResponse();
            }

            // Moving members is matched through the parent list, exactly as for add and delete.
            MessageEventResponse CheckParent2ListsForRandomizedBlocksForMove(string listName)
            {
                var rlgRandomizedBlockUsesList = new List<int>();

                for (var i = 0; i < this.Count; i++)
                {
                    if (!this[i].Randomize)
                    {
                        if (lighthouseProject.ListManager.GetParentListByNameOrDefault(this[i].ConstructedList)?.Name == listName)
                        {
                            rlgRandomizedBlockUsesList.Add(i);
                        }
                    }
                }

                if (rlgRandomizedBlockUsesList.Any())
                {
                    var sMsg = "The following Sets of Randomized Blocks are using one or more of the list members that are about to be moved:\n\n";
                    for (var i = 0; i < rlgRandomizedBlockUsesList.Count; i++)
                    {
                        if (i > 0)
                            sMsg += ", ";
                        sMsg += (rlgRandomizedBlockUsesList[i] + 1).ToString();
                    }
                    sMsg += "\n\nThe corresponding blocks in the sets will also be moved.  Are you sure you want to move the specified list members?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(sMsg, "Lighthouse Studio", UserInteractionOption.OKCancel) == UserInteractionResult.Cancel)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }

                return new MessageEventResponse();
            }

            // Deleting whole lists matches the block's own constructed list, not its parent. The
            // names are compared with exact, case-sensitive string equality.
            MessageEventResponse CheckConstructedListsForRandomizedBlocksForDelete(IList<string> listNames)
            {
                var rlgRandomizedBlockUsesList = new List<int>();
                for (int i = 0; i < this.Count; i++)
                {
                    if (!this[i].Randomize)
                    {
                        // Any one deleted name equal to the block's constructed list is enough to
                        // report that block. Each block is added at most once because the loop
                        // visits each index once.
                        if (listNames.Any(t => t == this[i].ConstructedList))
                        {
                            rlgRandomizedBlockUsesList.Add(i);
                        }
                    }
                }

                if (rlgRandomizedBlockUsesList.Any())
                {
                    var sMsg = "The following Sets of Randomized Blocks are using one or more of the lists that are about to be deleted:\n\n";
                    for (var i = 0; i < rlgRandomizedBlockUsesList.Count; i++)
                    {
                        if (i > 0)
                            sMsg += ", ";
                        sMsg += (rlgRandomizedBlockUsesList[i] + 1).ToString();
                    }
                    sMsg += "\n\nThese sets will still exist, but you must respecify the constructed list.  Are you sure you want to delete the specified lists?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(sMsg, "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.Question) == UserInteractionResult.Cancel)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }

                return new MessageEventResponse();
            }

            // This matches blocks whose constructed list is the one being re-parented. The parent
            // list is not consulted here.
            MessageEventResponse CheckConstructedListForRandomizedBlocksForParentChange(string constructedListName)
            {
                var rlgRandomizedBlockUsesList = new List<int>();

                for (var i = 0; i < this.Count; i++)
                {
                    if (!this[i].Randomize)
                    {
                        // This is exact string equality, so names that differ only in case are not
                        // reported.
                        if (constructedListName == this[i].ConstructedList)
                        {
                            rlgRandomizedBlockUsesList.Add(i);
                        }
                    }
                }

                if (rlgRandomizedBlockUsesList.Any())
                {
                    var sMsg = "The following Sets of Randomized Blocks use the constructed list whose parent is about to be changed:\n\n";
                    for (var i = 0; i < rlgRandomizedBlockUsesList.Count; i++)
                    {
                        if (i > 0)
                            sMsg += ", ";
                        sMsg += (rlgRandomizedBlockUsesList[i] + 1).ToString();
                    }
                    sMsg += "\n\nThe number of blocks in the sets will be changed to reflect the number in the new parent list.  Are you sure you want to change the parent list?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(sMsg, "Lighthouse Studio", UserInteractionOption.OKCancel) == UserInteractionResult.Cancel)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }

                return new MessageEventResponse();
            }

            #endregion
        }

        #endregion

        #region IPersistProjectData interface members

        /// <summary>
        /// Loads the data via a text stream reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">The dependencies.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The project is taken from dependencies before the version line is read. Each new
            // block is built with it.
            var lighthouseProject = (ILighthouseProject) dependencies[nameof(ILighthouseProject)];

            var fileVersion = reader.ReadLineInt32();

            //check if user needs to convert this project
            if (fileVersion != CurrentFileVersion && false == reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            // Only version 1 has a reader. If a different version is found and the user declines
            // conversion, ProjectConversionCanceledException is thrown. If the user accepts, this
            // delegate throws InvalidFileVersionException carrying the reader's current line.
            Action loadVersion =
                fileVersion == 1
                    ? () =>
                    {
                        // The list is emptied first, so loading replaces any existing blocks
                        // instead of appending to them.
                        Clear();

                        // The count line written by Save controls how many block records follow.
                        // For example, a value of 3 reads three consecutive block records. A count
                        // of zero or less leaves the list empty.
                        var nRands = reader.ReadLineInt32();
                        for (var iRand = 0; iRand < nRands; iRand++)
                        {
                            // Blocks are added in file order, so their indices and the one-based
                            // set numbers shown in dialogs match the saved order.
                            var randomizedBlock = new RandomizedBlock(lighthouseProject);
                            randomizedBlock.Load(reader, projectConversion, dependencies);
                            Add(randomizedBlock);
                        }
                    }
                    : (Action)(() => { throw new InvalidFileVersionException(reader.Line); });

            loadVersion();
        }

        /// <summary>
        /// Saves the data via a text stream writer.
        /// </summary>
        /// <param name="writer">The stream writer.</param>
        /// <param name="dependencies">The dependencies.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The field order here must stay matched to Load: version, then count, then each
            // block's own record written by that block.
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(Count);
            for (var i = 0; i < Count; i++)
                this[i].Save(writer, dependencies);
        }

        #endregion
    }

    #endregion
}
