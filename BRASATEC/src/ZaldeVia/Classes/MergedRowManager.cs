/*
 * Keeps a list of merged-row groups, each holding the indexes of the attributes involved and a
 * destination index. It keeps those indexes aligned with an attribute list as items are added,
 * deleted or reordered. HandleActionMessage takes list-change events, ignores lists that are not
 * this manager's, and routes each kind of change to a handler that renumbers every group; a
 * parent-list change clears all groups. Load and Save store the groups behind a version line and a
 * count. StudyVerify reports attributes shared between groups, and GetQstObject turns the groups
 * into a script item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.ZaldeVia.Classes {

    public class MergedRowManager : StorableModel<MergedRowManager>
    {

        #region Properties

        /// <summary>
        /// Used to reach the ListManager listener that IsAttributeList queries; it is also passed
        /// on to clones.
        /// </summary>
        readonly IEventManager _eventManager;

        public List<MergedRowGroup> Groups { get; set; }

        #endregion Properties

        #region C'tors

        public MergedRowManager(IEventManager eventManager) {
            _eventManager = eventManager;
            Groups = new List<MergedRowGroup>();
        }

        #endregion C'tors

        #region Serialization

        /// <summary>
        /// Version that Save writes first; Load accepts no other value.
        /// </summary>
        const int CurrentVersion = 1;

        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] args) {
            // Any version other than 1 throws before anything is read, and the message names the
            // stream's current line.
            var version = studyFile.Stream.ReadLineInt32();

            var convert = true;
            switch (version) {
                case 1:
                    ReadStudyFileCurrentVersion(studyFile, projectConversion);
                    convert = false;
                    break;
                default:
                    throw new System.Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
            if (convert && !studyFile.ShouldConvert(projectConversion)) {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
        }

        void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion) {
            // Existing groups are dropped first, so loading replaces the groups instead of
            // appending to them.
            Groups.Clear();
            // The group count comes before the groups, matching what Save writes.
            var count = oStudyFile.Stream.ReadLineInt32();
            for (var i = 0; i < count; i++) {
                var group = new MergedRowGroup();
                group.Load(oStudyFile, projectConversion, new Dictionary<string, object>());
                Groups.Add(group);
            }
        }

        public override void Save(StudyFile studyFile, params object[] args)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            // The count is written before the groups so the reader knows how many group records
            // follow.
            studyFile.Stream.WriteLine(Groups.Count);
            foreach (var group in Groups)
            {
                group.Save(studyFile, new Dictionary<string, object>());
            }
        }

        #endregion Serialization

        public override MergedRowManager Clone() {
            // The new list holds the same MergedRowGroup objects as this one, so editing a group
            // through the clone also changes it here. Only adding or removing groups is
            // independent between the two.
            return new MergedRowManager(_eventManager) {
                Groups = new List<MergedRowGroup>(Groups)
            };
        }

        public void HandleActionMessage(AttributeListManager attributeListManager, EEventMessage.Enum enumMsg, object[] varArgs) {
            // lang is taken from varArgs[1] only when more than two arguments arrive; otherwise it
            // stays null and is passed to IsAttributeList as null.
            string lang = null;
            if (varArgs.Length > 2) {
                lang = Convert.ToString(varArgs[1]); //  Variable Names list doesn't use a language, so don't check for it.
            }
            switch (enumMsg) {
                case EEventMessage.Enum.ADD_ATTRIBUTES:
                case EEventMessage.Enum.ADD_LIST_ITEMS:
                    // For a real attribute list, the message is ignored unless the name from the
                    // message matches that list's parent list. A null manager skips this check.
                    if (attributeListManager != null && !IsAttributeList(attributeListManager, lang)) {
                        return;
                    }
                    var insertIdx = attributeListManager == null ? Convert.ToInt32(varArgs[1]) : Convert.ToInt32(varArgs[2]); //  Variable Names list doesn't have a language, so # of args is different
                    HandleAddListItems(insertIdx);
                    break;
                case EEventMessage.Enum.DELETE_ATTRIBUTES:
                case EEventMessage.Enum.DELETE_LIST_ITEMS:
                    if (attributeListManager != null && !IsAttributeList(attributeListManager, lang)) {
                        return;
                    }
                    var indexesToDelete = attributeListManager == null ? (List<int>)varArgs[1] : (List<int>)varArgs[2]; //  Variable Names list doesn't have a language, so # of args is different
                    HandleDeleteListItems(indexesToDelete);
                    break;
                case EEventMessage.Enum.MOVE_ATTRIBUTES_DOWN:
                case EEventMessage.Enum.MOVE_LIST_ITEMS_DOWN:
                    if (attributeListManager != null && !IsAttributeList(attributeListManager, lang)) {
                        return;
                    }
                    var downIndexes = attributeListManager == null ? (List<int>)varArgs[1] : (List<int>)varArgs[2];
                    HandleMoveListItemsDown(downIndexes);
                    break;
                case EEventMessage.Enum.MOVE_ATTRIBUTES_UP:
                case EEventMessage.Enum.MOVE_LIST_ITEMS_UP:
                    if (attributeListManager != null && !IsAttributeList(attributeListManager, lang)) {
                        return;
                    }
                    var upIndexes = attributeListManager == null ? (List<int>)varArgs[1] : (List<int>)varArgs[2];
                    HandleMoveListItemsUp(upIndexes);
                    break;
                case EEventMessage.Enum.CHANGE_PARENT_LIST:
                    // The three arguments here are the child list name, then the old and new
                    // parent list names.
                    HandleChangeParentList(attributeListManager, Convert.ToString(varArgs[0]), Convert.ToString(varArgs[1]), Convert.ToString(varArgs[2]));
                    break;
                case EEventMessage.Enum.ADD_LEVELS:
                case EEventMessage.Enum.DELETE_LEVELS:
                // Level changes and exclusivity changes leave attribute indexes untouched, so they
                // take no action here.
                case EEventMessage.Enum.CHANGE_LIST_ITEM_EXCLUSIVE:
                default: break;
            }
        }

        /// <summary>
        /// Asks the ListManager listener for the parent list of the given attribute list and
        /// compares that list's name with the name from the message. When no parent list is found,
        /// the result is true only if the passed name is null as well.
        /// </summary>
        bool IsAttributeList(AttributeListManager attributeListManager, string list) {
            var mergedRowsList = ((ListManager)_eventManager.GetListener("ListManager")).GetParentListByNameOrDefault(attributeListManager.AttributeListName);
            return mergedRowsList?.Name == list;
        }

        void HandleChangeParentList(AttributeListManager oListManager, string strCListName, string strOldPListName, string strNewPListName)
        {
            // Groups are cleared only when the change concerns this manager's attribute list. With
            // a null manager, strCListName is compared against null.
            if (strCListName != oListManager?.AttributeListName)
                return;

            //  Reset the merged row attributes since they may have been moved to a new parent list

            Groups.Clear();
        }

        /// <summary>
        /// Each index i in idxsToMove swaps places with i - 1, applied in the order given. For
        /// example, moving {2} changes a destination of 2 into 1 and changes attributes {2, 4} into
        /// {1, 4}.
        /// </summary>
        void HandleMoveListItemsUp(List<int> idxsToMove)
        {
            foreach(var oGroup in Groups)
            {
                foreach (int i in idxsToMove)
                {
                    // The destination follows the moved item up, or moves down by one when it was
                    // the item pushed out of slot i - 1.
                    if (oGroup.MergedDestination == i)
                    {
                        oGroup.MergedDestination--;
                    }
                    else if (oGroup.MergedDestination + 1 == i)
                    {
                        oGroup.MergedDestination++;
                    }

                    // The attribute list is rebuilt for every index, so each swap works on the
                    // result of the previous one.
                    var attributeIdxs = new List<int>();
                    foreach(var j in oGroup.AttributesInvolved)
                    {
                        if (j == i)
                        {
                            attributeIdxs.Add(j - 1);
                        }
                        else if (j == i-1)
                        {
                            attributeIdxs.Add(j + 1);
                        }
                        else
                        {
                            attributeIdxs.Add(j);
                        }
                    }

                    oGroup.AttributesInvolved = new List<int>(attributeIdxs);
                    // Sorting restores ascending order after a swap exchanges two entries.
                    oGroup.AttributesInvolved.Sort();
                }
            }

        }

        void HandleMoveListItemsDown(List<int> idxsToMove)
        {
            // List.Reverse works in place, so the caller's list is reversed too. Handling the
            // highest index first moves each item into a slot already vacated; for example, moving
            // {2, 3} swaps 3 with 4 before swapping 2 with 3.
            idxsToMove.Reverse();
            foreach(var oGroup in Groups)
            {
                foreach (int i in idxsToMove)
                {
                    // The destination follows the moved item down, or moves up by one when it was
                    // in the slot just below.
                    if (oGroup.MergedDestination == i)
                    {
                        oGroup.MergedDestination++;
                    }
                    else if (oGroup.MergedDestination - 1 == i)
                    {
                        oGroup.MergedDestination--;
                    }

                    var attributeIdxs = new List<int>();
                    foreach (var j in oGroup.AttributesInvolved)
                    {
                        if (j == i)
                        {
                            attributeIdxs.Add(j + 1);
                        }
                        else if (j == i + 1)
                        {
                            attributeIdxs.Add(j - 1);
                        }
                        else
                        {
                            attributeIdxs.Add(j);
                        }
                    }

                    oGroup.AttributesInvolved = new List<int>(attributeIdxs);
                    oGroup.AttributesInvolved.Sort();
                }
            }
        }

        /// <summary>
        /// Deletes in descending order, reversing the caller's list in place, so earlier removals
        /// never shift the lower indexes still to be handled. For example, deleting {1, 3} from
        /// attributes {0, 2, 3, 4} first gives {0, 2, 3}, then {0, 1, 2}.
        /// </summary>
        void HandleDeleteListItems(List<int> indexesToDelete)
        {
            indexesToDelete.Reverse();
            foreach (var i in indexesToDelete)
            {
                foreach (var oGroup in Groups)
                {
                    // A deleted destination is marked -1 here and replaced further down.
                    // Destinations above the deleted index shift down by one.
                    if (oGroup.MergedDestination == i)
                    {
                        oGroup.MergedDestination = -1;
                    }
                    else if (oGroup.MergedDestination > i)
                    {
                        oGroup.MergedDestination--;
                    }

                    var attributeIdxs = new List<int>();
                    foreach (var j in oGroup.AttributesInvolved)
                    {
                        if (j > i)
                        {
                            attributeIdxs.Add(j - 1);
                        }
                        else if (j == i)
                        {
                            continue;
                        }
                        else
                        {
                            attributeIdxs.Add(j);
                        }
                    }

                    oGroup.AttributesInvolved = new List<int>(attributeIdxs);

                    // If the destination was deleted or is no longer among the involved
                    // attributes, the first remaining attribute becomes the destination, or -1
                    // when the group has none left.
                    if (oGroup.MergedDestination < 0 || !oGroup.AttributesInvolved.Contains(oGroup.MergedDestination))
                    {
                        oGroup.MergedDestination = oGroup.AttributesInvolved.Count > 0
                            ? oGroup.AttributesInvolved[0]
                            : -1;
                    }
                }
            }

        }

        /// <summary>
        /// Only one insertion point is handled per message. For example, inserting at 2 changes
        /// attributes {1, 2, 4} into {1, 3, 5} and a destination of 2 into 3.
        /// </summary>
        void HandleAddListItems(int insertIdx)
        {
            //  Shift any indexes that are >= insertIdx one slot to accommodate
            //  the new one that gets added.

            foreach(var oGroup in Groups)
            {
                if(oGroup.MergedDestination >= insertIdx)
                {
                    oGroup.MergedDestination++;
                }

                var newIdxs = new List<int>();
                foreach(var id in oGroup.AttributesInvolved)
                {
                    newIdxs.Add(id >= insertIdx ? id + 1 : id);
                }

                oGroup.AttributesInvolved = new List<int>(newIdxs);

            }
        }

        /// <summary>
        /// HashSet.Add returns false for an index already seen, so an attribute used in three
        /// groups yields two errors, and a repeat inside one group is reported too. Every index
        /// must lie within attributeLabels.
        /// </summary>
        internal void StudyVerify(IList<string> attributeLabels, ErrorQueryList oResults, string strPrefix)
        {
            var indexesUsed = new HashSet<int>();

            foreach(var group in Groups)
            {
                foreach(var index in group.AttributesInvolved)
                {
                    if(!indexesUsed.Add(index))
                    {
                        oResults.Add(new ErrorQueryInfo(ErrorQueryType.Error, strPrefix + "Attribute '" + attributeLabels[index] + "' is involved in more than one merged row.  You cannot use the same attribute in multiple merged rows."));
                    }
                }
            }

        }

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {

            // The result holds one item per group, in the order of Groups.
            var qstItemList = new QstItemList();

            foreach(var group in Groups)
            {
                var qstGroup = group.GetQstObject(scriptManager);
                qstItemList.AddItem(qstGroup);
            }

            return qstItemList;

        }

    }

}
