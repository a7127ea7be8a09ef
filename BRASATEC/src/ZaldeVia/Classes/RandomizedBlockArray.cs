/*
 * Keeps the sets of randomized blocks and answers list-change events for them. As an event
 * listener it passes action messages to every block. For query messages about deleting lists,
 * adding, deleting or moving list members, or changing a parent list, it finds the sets whose
 * block is not randomized and whose constructed list is affected, then asks the user through the
 * dialog service whether to go ahead. The answer comes back as QueryMessageResult.Cancel, so the
 * sender can stop the change. Blocks are saved and loaded as a version line, a count line and then
 * each block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LighthouseStudio.Core.Classes;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class RandomizedBlockArray : IEventListener, IPersistProjectData
    {
        /// <summary>
        /// The event manager is shared with every RandomizedBlock that Load creates and with
        /// clones. The list queries also use it to fetch the ListManager listener.
        /// </summary>
        private readonly IEventManager _eventManager;
        private readonly IDialogService _dialogService;
        private readonly List<RandomizedBlock> _randomizedBlocks;
        private const int CurrentVersion = 1;

        public RandomizedBlockArray(IEventManager eventManager, IDialogService dialogService)
        {
            _eventManager = eventManager;
            _dialogService = dialogService;
            _randomizedBlocks = new List<RandomizedBlock>();
        }
        public RandomizedBlockArray Clone()
        {
            // The clone reuses the same event manager and dialog service but holds a Clone of each
            // block.
            var randomizedBlockArray = new RandomizedBlockArray(_eventManager, _dialogService);
            randomizedBlockArray._randomizedBlocks.AddRange(_randomizedBlocks.Select(b => b.Clone()));

            return randomizedBlockArray;
        }

        public RandomizedBlock this[int index]
        {
            get { return _randomizedBlocks[index]; }

            set { _randomizedBlocks[index] = value; }
        }

        public int Count //readonly
        {
            get { return _randomizedBlocks.Count; }
        }

        public void Add(RandomizedBlock randomizedBlock)
        {
            _randomizedBlocks.Add(randomizedBlock);
        }

        public void Insert(RandomizedBlock randomizedBlock, int index)
        {
            _randomizedBlocks.Insert(index, randomizedBlock);
        }

        public void Remove(int index)
        {
            _randomizedBlocks.RemoveAt(index);
        }

        public void RemoveAll()
        {
            _randomizedBlocks.Clear();
        }

        public Task ActionMessageAsync(EEventMessage.Enum message, object[] messageArguments)
        {
            // Each block handles the message synchronously, in reverse index order, and the
            // returned task is already complete.
            for (int i = Count - 1; i >= 0; i--)
            {
                _randomizedBlocks[i].HandleActionMessage(message, messageArguments);
            }

            return Task.CompletedTask;
        }

        public Task<QueryMessageResult> QueryMessageAsync(EEventMessage.Enum message, object[] messageArguments)
        {
            var result = new QueryMessageResult();
            // Argument positions differ by message. DELETE_LISTS takes an IList<string> of list
            // names at index 0, CHANGE_PARENT_LIST takes a constructed list name at index 0, and
            // the list-member messages take a list name at index 1. Other messages return a fresh
            // QueryMessageResult without asking the user.
            switch (message)
            {
                case EEventMessage.Enum.DELETE_LISTS:
                    // The direct cast throws InvalidCastException if argument 0 is not an
                    // IList<string>.
                    result = QueryDeleteLists((IList<string>)messageArguments[0]);
                    break;

                case EEventMessage.Enum.ADD_LIST_ITEMS:
                    result = QueryAddListItems(Convert.ToString(messageArguments[1]));
                    break;

                case EEventMessage.Enum.DELETE_LIST_ITEMS:
                    result = QueryDeleteListItems(Convert.ToString(messageArguments[1]));
                    break;

                case EEventMessage.Enum.MOVE_LIST_ITEMS_DOWN:
                // Moves down and up share one query, as both reorder members of the named list.
                case EEventMessage.Enum.MOVE_LIST_ITEMS_UP:
                    result = QueryMoveListItems(Convert.ToString(messageArguments[1]));
                    break;

                case EEventMessage.Enum.CHANGE_PARENT_LIST:
                    result = QueryChangeParentList(Convert.ToString(messageArguments[0]));
                    break;

            }

            return Task.FromResult(result);
        }

        public void Register()
        {
        }

        public void Unregister()
        {
        }

        public void Load(StudyFile studyFile,
            Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion,
            params object[] a)
        {
            var version = studyFile.Stream.ReadLineInt32();

            // A version other than CurrentVersion asks whether to convert, and declining throws
            // the cancel exception. Accepting reaches the Exception below, as only version 1 has a
            // reader.
            if (version != CurrentVersion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            Action<StudyFile, Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion> readFunction;
            if (version == CurrentVersion)
            {
                readFunction = ReadStudyFileCurrentVersion;
            }
            else
            {
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            readFunction.Invoke(studyFile, projectConversion);
        }

        public void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Count);
            // Blocks are written in index order, the same order ReadStudyFileCurrentVersion
            // rebuilds them in.
            for (int i = 0; i <= Count - 1; i++)
            {
                _randomizedBlocks[i].Save(studyFile);
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile studyFile,
            Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion)
        {
            // Clearing first means Load replaces the sets. Each block is created with this array's
            // event manager before it reads its own data.
            _randomizedBlocks.Clear();
            int count = studyFile.Stream.ReadLineInt32();
            for (int index = 0; index < count; index++)
            {
                RandomizedBlock randomizedBlock = new RandomizedBlock(_eventManager);
                randomizedBlock.Load(studyFile, projectConversion);
                _randomizedBlocks.Add(randomizedBlock);
            }
        }

        private QueryMessageResult QueryAddListItems(string listName)
        {
            bool cancel = false;

            List<int> usingSets = new List<int>();
            // The listener registered under the name ListManager is cast to ListManager and used
            // to resolve each block's parent list.
            var listManager = (ListManager)_eventManager.GetListener("ListManager");
            for (int index = 0; index < Count; index++)
            {
                // Sets with Randomize on are never reported, in this query or in any of the
                // others.
                if (!_randomizedBlocks[index].Randomize)
                {
                    // A set matches when the parent of its constructed list is the list gaining
                    // members. A constructed list with no parent gives null here, which never
                    // equals a non-null name.
                    if (listManager.GetParentListByNameOrDefault(_randomizedBlocks[index].ConstructedList)?.Name == listName)
                    {
                        usingSets.Add(index);
                    }
                }
            }

            if (usingSets.Any())
            {
                string message = "The following Sets of Randomized Blocks are using the list to which the list member(s) will be added:\n\n";
                for (int index = 0; index <= usingSets.Count - 1; index++)
                {
                    if (index > 0)
                    {
                        message += ", ";
                    }

                    // Set numbers are shown one-based, so matching indexes 0 and 2 read as "1, 3".
                    message += (usingSets[index] + 1).ToString();
                }

                message += "\n\nCorresponding blocks will also be added to the sets.  Are you sure you want to add the list member(s)?";
                // A No answer is returned as Cancel = true. A Yes answer leaves Cancel false, and
                // with no matching sets no dialog is shown and Cancel stays false.
                var questionAnswer = _dialogService.Present(message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question);
                if (questionAnswer != Desktop.Application.Abstractions.UserInteractionResult.Yes)
                {
                    cancel = true;
                }
            }

            return new QueryMessageResult
            {
                Cancel = cancel
            };
        }

        private QueryMessageResult QueryChangeParentList(string constructedListName)
        {
            bool cancel = false;
            List<int> usingSets = new List<int>();

            for (int index = 0; index < Count; index++)
            {
                if (!_randomizedBlocks[index].Randomize)
                {
                    // Unlike the member queries, the name is compared with ConstructedList
                    // directly rather than through ListManager.
                    if (constructedListName == _randomizedBlocks[index].ConstructedList)
                    {
                        usingSets.Add(index);
                    }
                }
            }

            if (usingSets.Any())
            {
                string message = "The following Sets of Randomized Blocks use the constructed list whose parent is about to be changed:\n\n";
                for (int index = 0; index < usingSets.Count; index++)
                {

                    if (index > 0)
                    {
                        message += ", ";
                    }

                    message += (usingSets[index] + 1).ToString();
                }

                message += "\n\nThe number of blocks in the sets will be changed to reflect the number in the new parent list.  Are you sure you want to change the parent list?";

                var questionAnswer = _dialogService.Present(message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question);
                if (questionAnswer != Desktop.Application.Abstractions.UserInteractionResult.Yes)
                {
                    cancel = true;
                }
            }

            return new QueryMessageResult
            {
                Cancel = cancel
            };
        }

        private QueryMessageResult QueryDeleteListItems(string listName)
        {
            bool cancel = false;
            List<int> usingSets = new List<int>();
            var listManager = (ListManager)_eventManager.GetListener("ListManager");

            for (int index = 0; index < Count; index++)
            {
                if (!_randomizedBlocks[index].Randomize)
                {
                    // This uses the same parent-list match as QueryAddListItems, here for the list
                    // losing members.
                    if (listManager.GetParentListByNameOrDefault(_randomizedBlocks[index].ConstructedList)?.Name == listName)
                    {
                        usingSets.Add(index);
                    }
                }
            }

            if (usingSets.Any())
            {
                string message = "The following Sets of Randomized Blocks are using one or more of the list members that are about to be deleted:\n\n";

                for (int index = 0; index < usingSets.Count; index++)
                {
                    if (index > 0)
                    {
                        message += ", ";
                    }

                    message += (usingSets[index] + 1).ToString();
                }

                message += "\n\nThe corresponding blocks in the sets will also be deleted.  Are you sure you want to delete the specified list members?";

                // Deletion prompts use the Warning icon, while the add, move and parent-change
                // prompts use Question.
                var questionAnswer = _dialogService.Present(message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                if (questionAnswer != Desktop.Application.Abstractions.UserInteractionResult.Yes)
                {
                    cancel = true;
                }
            }

            return new QueryMessageResult
            {
                Cancel = cancel
            };
        }

        private QueryMessageResult QueryMoveListItems(string listName)
        {
            bool cancel = false;
            List<int> usingSets = new List<int>();
            var listManager = (ListManager)_eventManager.GetListener("ListManager");

            for (int index = 0; index < Count; index++)
            {
                if (!_randomizedBlocks[index].Randomize)
                {
                    // This uses the same parent-list match, and both MOVE_LIST_ITEMS_UP and
                    // MOVE_LIST_ITEMS_DOWN arrive here.
                    if (listManager.GetParentListByNameOrDefault(_randomizedBlocks[index].ConstructedList)?.Name == listName)
                    {
                        usingSets.Add(index);
                    }
                }
            }

            if (usingSets.Any())
            {
                string message = "The following Sets of Randomized Blocks are using one or more of the list members that are about to be moved:\n\n";

                for (int index = 0; index < usingSets.Count; index++)
                {
                    if (index > 0)
                    {
                        message += ", ";
                    }

                    message += (usingSets[index] + 1).ToString();
                }

                message += "\n\nThe corresponding blocks in the sets will also be moved.  Are you sure you want to move the specified list members?";

                var questionAnswer = _dialogService.Present(message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question);
                if (questionAnswer != Desktop.Application.Abstractions.UserInteractionResult.Yes)
                {
                    cancel = true;
                }
            }

            return new QueryMessageResult
            {
                Cancel = cancel
            };
        }

        private QueryMessageResult QueryDeleteLists(IList<string> listNames)
        {
            bool cancel = false;

            List<int> usingSets = new List<int>();
            for (int index = 0; index < Count; index++)
            {
                if (!_randomizedBlocks[index].Randomize)
                {
                    // A set matches when its constructed list equals any of the names to be
                    // deleted, compared exactly and case-sensitively.
                    if (listNames.Any(t => t == _randomizedBlocks[index].ConstructedList))
                    {
                        usingSets.Add(index);
                    }
                }
            }

            if (usingSets.Any())
            {
                string message = "The following Sets of Randomized Blocks are using one or more of the lists that are about to be deleted:\n\n";
                for (int index = 0; index < usingSets.Count; index++)
                {
                    if (index > 0)
                    {
                        message += ", ";
                    }

                    message += (usingSets[index] + 1).ToString();
                }

                message += "\n\nThese sets will still exist, but you must respecify the constructed list.  Are you sure you want to delete the specified lists?";

                var questionAnswer = _dialogService.Present(message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Warning);
                if (questionAnswer != Desktop.Application.Abstractions.UserInteractionResult.Yes)
                {
                    cancel = true;
                }
            }
            return new QueryMessageResult
            {
                Cancel = cancel
            };
        }
    }
}
