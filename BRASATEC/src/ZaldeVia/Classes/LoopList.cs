/*
 * Holds the project's loops, takes part in the project message system and persists the loops in
 * the project file. ProcessMessage first lets the user veto deleting lists that any loop uses,
 * directly or through a parent list. It then forwards every event to each loop in order and stops
 * at the first failure. Load and Save share one layout: a version line, a count line, then each
 * loop's own data. Loading also registers every loop name with the name manager, which may replace
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia;

namespace BRASATEC.ZaldeVia.Classes
{
    public class LoopList : List<Loop>, IMessageEventListener, IPersistProjectData
    {
        /// <summary>
        /// Written by Save and the only version Load accepts.
        /// </summary>
        private const int CurrentFileVersion = 1;

        #region Constructor
        public LoopList()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// The new list holds whatever each Loop.Clone returns, in the same order as this list.
        /// </summary>
        public LoopList Clone()
        {
            var oClonedList = new LoopList();
            oClonedList.AddRange(this.Select(loop => loop.Clone()));

            return oClonedList;
        }
        #endregion

        #region IMessageEventListener

        /// <summary>
        /// The listener is identified by its runtime type name.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Processes the message event.
        /// This class handles the following events:
        /// ListsCanDeleteEvent
        /// </summary>
        /// <param name="messageEvent">The message event.</param>
        /// <param name="dependencies">The dependencies.</param>
        /// <returns>
        /// Returns success or failure information in the MessageEventResponse
        /// </returns>
        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Cast once and captured by IsListUsed. A missing entry throws KeyNotFoundException
            // before any event is handled.
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            // Only list-delete queries can show the dialog. If the user refuses, the failure
            // response returns at once and the loops never see the event.
            if (messageEvent is ListsCanDeleteEvent listEvent)
            {
                var oResponse = QueryDeleteList(listEvent.Items);
                if (!oResponse.Success)
                {
                    return oResponse;
                }
            }

            // Every event, including an accepted list deletion, goes to each loop in list order.
            // The first failed response is returned and later loops are skipped.
            foreach (var loop in this)
            {
                var response = ((IMessageEventListener)loop).ProcessMessage(messageEvent, dependencies);
                if (!response.Success)
                {
                    return response;
                }
            }

            return new MessageEventResponse();

            MessageEventResponse QueryDeleteList(IEnumerable<string> listNames)
            {
                // A case-insensitive set, so a loop that uses several of the lists being deleted
                // is named only once in the message.
                var oLoopsThatAreUsingList =
                    new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var oLoop in this)
                {
                    foreach (var strListName in listNames)
                    {
                        if (IsListUsed(strListName, oLoop))
                        {
                            oLoopsThatAreUsingList.Add(oLoop.Name);
                        }
                    }
                }

                // If there are any loops using the lists then Qaulify the deletion otherwise proceed normally
                if (oLoopsThatAreUsingList.Any())
                {
                    var strMessage = "The following loops are using one or more of the lists that are about to be deleted:" +
                                     $"\n\n{string.Join(", ", oLoopsThatAreUsingList)}\n\n" +
                                     "Are you sure you want to delete the specified lists?";
                    var dialogService = LighthouseApplicationSingleton.Instance.DialogService;


                    // Only an explicit No cancels; any other dialog result lets the deletion
                    // continue.
                    if (dialogService.Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning) ==
                        UserInteractionResult.No)
                    {
                        return new MessageEventResponse("canceled", this, false);
                    }
                }

                return new MessageEventResponse();
            }

            bool IsListUsed(string listName, Loop loop)
            {
                var result = false;
                // A loop with an empty list name never counts as using a list.
                if (loop.ListName != "")
                {
                    // Is the list used directly?
                    if (string.Compare(loop.ListName, listName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        result = true;
                    }
                    else // use list combiners
                    {
                        // Covers a loop whose list is built from another list: the loop counts as
                        // using the deleted list when that list is the parent of the loop's list.
                        // A null parent means no match.
                        var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(loop.ListName);
                        result = parentList != null &&
                                 parentList.Name.Equals(listName, StringComparison.OrdinalIgnoreCase);
                    }
                }

                return result;
            }
        }
        #endregion

        #region IPersistedProjectData
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            // The version line must be consumed before the loop count that follows it.
            var fileVersion = reader.ReadLineInt32();

            // For versions below 1, the reader is asked whether to convert, and a refusal cancels
            // loading. Any version other than CurrentFileVersion then reaches the else branch and
            // throws InvalidFileVersionException with the current line.
            if (fileVersion < 1 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action loadAction;
            if (fileVersion == CurrentFileVersion)
            {
                loadAction = () =>
                {
                    // Clear makes a load replace the list instead of appending to it. An exception
                    // part way through leaves only the loops read so far.
                    Clear();
                    var numOfLoops = reader.ReadLineInt32();
                    for (var i = 0; i < numOfLoops; i++)
                    {
                        var loop = new Loop();
                        loop.Load(reader, projectConversion, dependencies);
                        Add(loop);
                    }
                    // Names are registered only after every loop has been read, in list order.
                    foreach (var loop in this)
                    {
                        // AddUnique can hand back a different name, which replaces the loaded one.
                        // A false return aborts the load with its reason.
                        if (!lighthouseProject.NameManager.AddUnique(loop.Name, NameType.Loop, out var errorString, out var newName))
                        {
                            throw new Exception("The loop name '" + loop.Name +
                                                "' is invalid for the following reason: " + errorString);
                        }

                        loop.Name = newName;
                    }
                };
            }
            else
            {
                throw new InvalidFileVersionException(reader.Line);
            }

            loadAction();
        }

        /// <summary>
        /// Writes in the same order Load reads: version, count, then each loop's own data.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);
            foreach (var loop in this)
            {
                loop.Save(writer, dependencies);
            }
        }
        #endregion
    }
}
