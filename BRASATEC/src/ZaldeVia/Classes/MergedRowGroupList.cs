/*
 * Keeps a list of merged row groups whose attribute indexes and destination index point into a
 * separate attribute or list-item list, and keeps those indexes in step when that list changes.
 * ProcessMessage receives add, delete, move and parent-list events and rewrites every group's
 * AttributesInvolved and MergedDestination to match the new positions. Verify reports attributes
 * used by more than one group, and GetQstObject turns the groups into a QstItemList. Load and Save
 * stream a version number, then a count, then each group, in that order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
	public class MergedRowGroupList : List<MergedRowGroup>, ICloneable<MergedRowGroupList>, System.ICloneable, IMessageEventListener, IPersistProjectData
	{
		private const int CurrentFileVersion = 1;

		public MergedRowGroupList()
		{ }

		/// <summary>
		/// This is a lazy iterator, so nothing is checked until the result is enumerated. One
		/// HashSet is shared across all groups, so an attribute index seen a second time, in the
		/// same group or another, yields one warning for each repeat. attributeLabels supplies the
		/// label by position.
		/// </summary>
		public IEnumerable<ErrorQueryResult> Verify(IEnumerable<string> attributeLabels, string prefix)
		{
			var usedAttributes = new HashSet<int>();
			foreach (var mergedRow in this)
			{
				foreach (var attribute in mergedRow.AttributesInvolved)
				{
					if (!usedAttributes.Add(attribute))
					{
						yield return new ErrorQueryResult(
							ErrorQueryResultType.Warning,
							prefix + $"Attribute '{attributeLabels.ElementAt(attribute)}' is involved in more than one merged row. You cannot use the same attribute in multiple merged rows."
						);
					}
				}
			}
		}

		/// <summary>
		/// Builds one child per group, in list order, each from that group's own GetQstObject with
		/// the same script manager.
		/// </summary>
		public IQstItem GetQstObject(ICalvaVelManager scriptManager)
		{
			var qstlist = new QstItemList();
			foreach (var mergedRowGroup in this)
			{
				var qstmergedRowGroup = mergedRowGroup.GetQstObject(scriptManager);
				qstlist.Add(qstmergedRowGroup);
			}
			return qstlist;
		}

		/// <summary>
		/// The new list holds each group's own Clone result, so adding to or removing from the copy
		/// does not change this list.
		/// </summary>
		public MergedRowGroupList Clone()
		{
			var clone = new MergedRowGroupList();
			clone.AddRange(this.Select(x => x.Clone()));
			return clone;
		}
		object System.ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// The listener id is the runtime type name, so a subclass reports its own name.
		/// </summary>
		string IMessageEventListener.Id => GetType().Name;

		public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
		{
			// Inserting one item at insertIdx shifts every index at or past it up by one. Example:
			// with insertIdx 2, AttributesInvolved [1,2,4] and destination 2 become [1,3,5] and
			// destination 3.
			void HandleAddListItems(int insertIdx)
			{
				foreach (var row in this)
				{
					if (row.MergedDestination >= insertIdx)
						row.MergedDestination++;

					var updatedAttrsInvolved = new List<int>();
					foreach (var attr in row.AttributesInvolved)
					{
						updatedAttrsInvolved.Add(attr >= insertIdx ? attr + 1 : attr);
					}

					row.AttributesInvolved = new List<int>(updatedAttrsInvolved);
				}

				return;
			}

			// Deletes are applied from the highest index down, so the shift from one deletion does
			// not move an index still waiting to be deleted.
			void HandleDeleteListItems(IList<int> indexesToDelete)
			{
				foreach (var deletedIndex in indexesToDelete.OrderByDescending(x => x))
				{
					foreach (var row in this)
					{
						if (row.MergedDestination == deletedIndex)
							row.MergedDestination = -1;
						else if (row.MergedDestination > deletedIndex)
							row.MergedDestination--;

						var updatedAttrsInvolved = new List<int>();
						foreach (var attr in row.AttributesInvolved)
						{
							if (attr > deletedIndex)
								updatedAttrsInvolved.Add(attr - 1);
							else if (attr != deletedIndex)
								updatedAttrsInvolved.Add(attr);
						}

						row.AttributesInvolved = new List<int>(updatedAttrsInvolved);

						// When the destination was deleted or is no longer in the group, it falls
						// back to the group's first remaining attribute, or to -1 if none are
						// left. Example: [1,2,3,4] with destination 3, after deleting 3, becomes
						// [1,2,3] with destination 1.
						if (row.MergedDestination < 0 || !row.AttributesInvolved.Contains(row.MergedDestination))
							row.MergedDestination = row.AttributesInvolved.Count > 0 ? row.AttributesInvolved[0] : -1;
					}
				}

				return;
			}

			// Each index in idxsToMove swaps with the one above it, in the order given, and the
			// destination follows the same swap. The list is sorted again after every swap to keep
			// it ascending.
			void HandleMoveListItemsUp(IList<int> idxsToMove)
			{
				foreach (var row in this)
				{
					foreach (var attr in idxsToMove)
					{
						if (row.MergedDestination == attr)
							row.MergedDestination--;
						else if (row.MergedDestination + 1 == attr)
							row.MergedDestination++;
						var updatedAttrsInvolved = new List<int>();
						foreach (var attrInvolved in row.AttributesInvolved)
						{
							if (attrInvolved == attr)
								updatedAttrsInvolved.Add(attrInvolved - 1);
							else if (attrInvolved == attr - 1)
								updatedAttrsInvolved.Add(attrInvolved + 1);
							else
								updatedAttrsInvolved.Add(attrInvolved);
						}

						row.AttributesInvolved = updatedAttrsInvolved;
						row.AttributesInvolved.Sort();
					}
				}

				return;
			}

			void HandleMoveListItemsDown(IList<int> idxsToMove)
			{
				// The indexes are processed last to first so that a block moves as a whole.
				// Example: moving [2,3] down handles 3 and then 2, which takes 2,3,4 to 3,4,2.
				// Handling 2 first would carry 2 on to 4.
				var reversedIndexes = idxsToMove.Reverse();
				foreach (var row in this)
				{
					foreach (var attr in reversedIndexes)
					{
						if (row.MergedDestination == attr)
							row.MergedDestination++;
						else if (row.MergedDestination - 1 == attr)
							row.MergedDestination--;
						var updatedAttrsInvolved = new List<int>();
						foreach (var attrInvolved in row.AttributesInvolved)
						{
							if (attrInvolved == attr)
								updatedAttrsInvolved.Add(attrInvolved + 1);
							else if (attrInvolved == attr + 1)
								updatedAttrsInvolved.Add(attrInvolved - 1);
							else
								updatedAttrsInvolved.Add(attrInvolved);
						}

						row.AttributesInvolved = updatedAttrsInvolved;
						row.AttributesInvolved.Sort();
					}
				}
				return;
			}

			void HandleChangeParentList(AcbcAttributeListManager acbcAttributeListManager, string listName)
			{
				// Clears all groups only when an AcbcAttributeListManager was supplied and its
				// AttributeListName equals the event's list name; otherwise the groups are left
				// unchanged.
				if (acbcAttributeListManager == null || listName != acbcAttributeListManager.AttributeListName)
					return;

				Clear();
			}

			// Attribute events and list-item events use the same handlers. Any other event type
			// changes nothing, and every path returns a new MessageEventResponse.
			if (messageEvent is AttributesAddedEvent attributesAddedEvent)
				HandleAddListItems(attributesAddedEvent.InsertIndex);
			else if (messageEvent is AttributesDeletedEvent attributesDeletedEvent)
				HandleDeleteListItems(attributesDeletedEvent.Attributes);
			else if (messageEvent is AttributesMovedEvent attributesMovedEvent)
			{
				if (attributesMovedEvent.Direction == MoveDirection.Up)
					HandleMoveListItemsUp(attributesMovedEvent.Attributes);
				else if (attributesMovedEvent.Direction == MoveDirection.Down)
					HandleMoveListItemsDown(attributesMovedEvent.Attributes);
			}
			else if (messageEvent is ListItemsAddedEvent listItemsAddedEvent)
				HandleAddListItems(listItemsAddedEvent.InsertIndex);
			else if (messageEvent is ListItemsDeletedEvent listItemsDeletedEvent)
				HandleDeleteListItems(listItemsDeletedEvent.Items);
			else if (messageEvent is ListItemsMovedEvent listItemsMovedEvent)
			{
				if (listItemsMovedEvent.Direction == MoveDirection.Up)
					HandleMoveListItemsUp(listItemsMovedEvent.Items);
				else if (listItemsMovedEvent.Direction == MoveDirection.Down)
					HandleMoveListItemsDown(listItemsMovedEvent.Items);
			}
			else if (messageEvent is ParentListChangedEvent parentListChangedEvent)
			{
				AcbcAttributeListManager acbcAttributeListManager = null;

				// The manager comes from dependencies under the key "AcbcAttributeListManager". A
				// missing dictionary or key leaves it null, which makes the handler do nothing.
				if (dependencies != null &&
					dependencies.TryGetValue("AcbcAttributeListManager", out var _attributeListManager))
				{
					acbcAttributeListManager = (AcbcAttributeListManager)_attributeListManager;
				}

				HandleChangeParentList(acbcAttributeListManager, parentListChangedEvent.ListName);
			}

			return new MessageEventResponse();
		}

		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var readVersion = reader.ReadLineInt32();
			// An older version is read only if the reader's ShouldConvert agrees; otherwise
			// loading stops with ProjectConversionCanceledException. A version the switch does not
			// list throws InvalidFileVersionException.
			if (readVersion < CurrentFileVersion && !reader.ShouldConvert())
				throw new ProjectConversionCanceledException();

			switch (readVersion)
			{
				case 1:
					new Action(() =>
					{
						// Existing groups are dropped first, so loading replaces the list rather
						// than adding to it.
						Clear();
						var numGroups = reader.ReadLineInt32();
						for (var i = 0; i < numGroups; i++)
						{
							var group = new MergedRowGroup();
							group.Load(reader, projectConversion, dependencies);
							base.Add(group);
						}
					})();
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Writes the version, then the count, then each group, which is the order Load reads
			// them back.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Count);
			foreach (var group in this)
				group.Save(writer, dependencies);
		}
	}
}
