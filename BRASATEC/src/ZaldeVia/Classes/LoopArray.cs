using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LighthouseStudio.Core.Classes;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using EEventMessage = BRASATEC.ZaldeVia.Modules.EEventMessage.Enum;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// <see cref="LoopArray"/> is a list of <see cref="Loop"/>s
    /// </summary>
    public class LoopArray : List<Loop>, IEventListener, IPersistProjectData
    {
        /// <summary>
        /// Written first by Save and the only version Load accepts.
        /// </summary>
        private const int CurrentVersion = 1;

        private readonly IEventManager _eventManager;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Both services are carried into every clone, so clones can look up listeners and show
        /// dialogs like the original.
        /// </summary>
        public LoopArray(IEventManager eventManager, IDialogService dialogService)
        {
            _eventManager = eventManager;
            _dialogService = dialogService;
        }


        /// <summary>
        /// Creates a new <see cref="LoopArray"/> objects that is a deep copy of this <see cref="LoopArray"/>
        /// </summary>
        /// <returns>The new <see cref="LoopArray"/> object</returns>
        public LoopArray Clone()
        {
            var clone = new LoopArray(_eventManager, _dialogService);
            clone.AddRange(this.Select(loop => loop.Clone()));
            return clone;
        }

        public int GetLoopIndex(string loopName)
        {
            // Loop names match without regard to case; -1 when no loop has that name.
            return this.IndexOf(x => x.Name.Equals(loopName, StringComparison.OrdinalIgnoreCase));
        }

        #region IEventListener Members

        /// <summary>
        /// Every loop gets the message in list order; the work is synchronous and an already
        /// finished task is returned.
        /// </summary>
        public Task ActionMessageAsync(EEventMessage enumMsg, object[] varArgs)
        {
            foreach (Loop loop in this)
            {
                loop.HandleActionMessage(enumMsg, varArgs);
            }
            return Task.CompletedTask;
        }

        public Task<QueryMessageResult> QueryMessageAsync(EEventMessage enumMsg, object[] varArgs)
        {
            var result = new QueryMessageResult();
            // Only list deletion is answered; any other message returns a default result that does
            // not cancel.
            if (enumMsg == EEventMessage.DELETE_LISTS)
            {
                // The first argument must be the list of names about to be deleted.
                result = QueryDeleteList((IList<string>)varArgs[0]);
            }
            return Task.FromResult(result);
        }

        public void Register()
        {
            throw new NotSupportedException();
        }

        public void Unregister()
        {
            throw new NotSupportedException();
        }

        #endregion

        private QueryMessageResult QueryDeleteList(IEnumerable<string> listNames)
        {
            var result = new QueryMessageResult();
            // A set, ignoring case, so a loop using several of the deleted lists is named only
            // once in the warning.
            var loopsToDelete = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Loop loop in this)
            {
                foreach (string listName in listNames)
                {
                    if (IsListUsed(listName, loop))
                    {
                        loopsToDelete.Add(loop.Name);
                    }
                }
            }
            // The user is asked only when some loop is affected; answering No cancels the
            // deletion, Yes lets it go on.
            if (loopsToDelete.Any())
            {
                string sz = "The following loops are using one or more of the lists that are about to be deleted:\n\n" + String.Join(", ", loopsToDelete) +
                            "\n\nAre you sure you want to delete the specified lists?";
                UserInteractionResult oEnum = _dialogService.Present(sz, "Lighthouse Studio", UserInteractionOption.YesNo,
                    UserInteractionIcon.Warning, null);
                result.Cancel = oEnum == UserInteractionResult.No;
            }
            return result;
        }

        /// <summary>
        /// Loads information from the provided studyfile object 
        /// </summary>
        /// <param name="studyFile">The studyfile to load information from</param>
        /// 
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] extras)
        {
            int lVersionNumber = studyFile.Stream.ReadLineInt32();
            if (lVersionNumber == 1)
            { // version 1
                ReadStudyFileCurrentVersion(studyFile, projectConversion);
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.",
                        studyFile.Stream.Line));
            }
        }

        /// <summary>
        /// Saves information to the studyfile
        /// </summary>
        /// <param name="studyFile">The studyfile to save to</param>
        /// 
        public void Save(StudyFile studyFile, params object[] extras)
        {
            // ALWAYS write the current version
            studyFile.Stream.WriteLine(CurrentVersion);

            // Order must mirror Load: version, count, then each loop.
            studyFile.Stream.WriteLine(Count);
            foreach (Loop loop in this)
            {
                loop.Save(studyFile);
            }
        }

        /// <summary>
        /// Is a subfunction of <see cref="LoopArray.Load(StudyFile, IProjectConversion, object[])" />.  It gets called if we are loading 
        /// a project file that was built with the current version of Lighthouse Studio.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            string
                sReason = "",
                sName = "";

            // Clear first so a load replaces the loops instead of adding to them.
            Clear();
            int lNumLoops = oStudyFile.Stream.ReadLineInt32();
            for (int lIdx = 0; lIdx < lNumLoops; lIdx++)
            {
                var loop = new Loop();
                loop.Load(oStudyFile, projectConversion);
                Add(loop);
            }

            // Names are registered only after every loop is read; the name manager may change a
            // name, and the changed name replaces the stored one.
            var nameManager = (NameManager)_eventManager.GetListener("NameManager");
            foreach (Loop loop in this)
            {
                bool bValid = nameManager.AddMangleIfVerified(loop.Name, NameType.Loop, out sReason, out sName);
                if (bValid == false)
                {
                    // A single invalid name aborts the whole load, leaving the loops read so far
                    // in the list.
                    throw new Exception("The loop name '" + loop.Name + "' is invalid for the following reason: \n\n" + sReason);
                }
                loop.Name = sName;
            }
        }

        /// <summary>
        /// Determines if a list is used by its' name or if it is the default list for another parent list
        /// </summary>
        /// <param name="strListName">the name of the list</param>
        /// <param name="oLoop">the loop to check</param>
        /// <returns>True if the list is used by the loop</returns>
        private bool IsListUsed(string strListName, Loop oLoop)
        {
            var oListManager = (ListManager)_eventManager.GetListener("ListManager");
            bool bResult = false;
            // A loop with no list name can never use a list.
            if (oLoop.ListName != "")
            {
                if (String.Compare(oLoop.ListName, strListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bResult = true;
                }
                else
                {
                    //Query it if it is a default list for another list.
                    PredefinedList oParent = oListManager.GetParentListByNameOrDefault(oLoop.ListName);
                    if (oParent != null && oParent.Name.Equals(strListName, StringComparison.OrdinalIgnoreCase))
                    {
                        bResult = true;
                    }
                }
            }
            return bResult;
        }
    }
}
