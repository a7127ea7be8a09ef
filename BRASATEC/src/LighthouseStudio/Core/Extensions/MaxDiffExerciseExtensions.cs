/*
 * Extension methods that derive MaxDiff design inputs from an exercise by finding its item list by
 * name in the list manager. GetDesignFileInfo takes the set count from questions that share the
 * exercise-name prefix. It takes the item count and prohibitions from a predefined list, or only
 * the item count from verifying a constructed list's script. GetParentList resolves a constructed
 * list to its parent, and GetItemList turns that parent's items into labels.
 */
namespace LighthouseStudio.Core.Extensions
{
    using LighthouseStudio.Core.Classes.MaxDiff;
    using BRASATEC.Design.MaxDiff.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Scripting;
    using BRASATEC.Files.MaxDiff.Design.Abstractions;
    using BRASATEC.Shared.CalvaVel.Core;
    using BRASATEC.Shared.CalvaVel.Verifier;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    [ExcludeFromCodeCoverage]
    public static class MaxDiffExerciseExtensions
    {
        public static DesignFileInfo GetDesignFileInfo(this MaxDiffExercise exercise, IListManager listManager, IQuestionManager questionManager, ICalvaVelManager calvaVelManager)
        {
            var prefix = exercise.Name + "_";
            // The set count is the largest question number found under the prefix "Name_".
            var setCount = questionManager.GetMaxQuestionNumWithPrefix(prefix);
            MaxDiffDesignParams designParams = exercise.DesignParams;
            int designId = Convert.ToInt32(designParams.DesignId);
            // If no list matches, or the list is neither predefined nor constructed, this stays -1
            // and Enumerable.Range below throws ArgumentOutOfRangeException.
            int itemCount = -1;
            IList<MaxDiffDesignProhibition> prohibitions = new List<MaxDiffDesignProhibition>();

            var itemList = listManager.FirstOrDefault(x => x.Name == exercise.ListName);
            switch (itemList)
            {
                case PredefinedList predefinedList:
                    itemCount = predefinedList.Count;
                    // Prohibitions are copied only for predefined lists, so a constructed list
                    // yields an empty prohibition list.
                    for (int i = 0; i < designParams.Prohibitions.Count; i++)
                    {
                        designParams.Prohibitions.GetProhibition(i, out int item0, out int item1);
                        prohibitions.Add(new MaxDiffDesignProhibition() { FirstItem = item0, SecondItem = item1 });
                    }
                    break;
                case ConstructedList constructedList:
                    // If verification fails, the returned length is null and .Value throws
                    // InvalidOperationException.
                    itemCount = exercise.GetSetListLengthArgument(constructedList, calvaVelManager).Value;
                    break;
            }

            return new DesignFileInfo()
            {
                IncludedItems = Enumerable.Range(0, itemCount).ToList(),

                SetCount = setCount,
                ItemsPerSet = designParams.NumItemsPerSet,
                ItemOrder = MaxDiffItemOrder.Random,
                Prohibitions = prohibitions,
                ExerciseId = exercise.ExerciseId,
                DesignId = designId
            };
        }

        public static MaxDiffItemOrder ToMaxDiffItemOrder(this MaxDiffDesignItemOrder designItemOrder)
        {
            // ListOrder maps to Natural, and any value other than the two handled throws
            // NotImplementedException.
            return designItemOrder switch
            {
                MaxDiffDesignItemOrder.Random => MaxDiffItemOrder.Random,
                MaxDiffDesignItemOrder.ListOrder => MaxDiffItemOrder.Natural,
                _ => throw new NotImplementedException()
            };
        }

        public static int? GetSetListLengthArgument(this MaxDiffExercise exercise, IQList list, ICalvaVelManager calvaVelManager)
        {
            // The result stays null for lists that are not constructed, or when the verifier
            // throws CalvaVelException, which is swallowed.
            int? length = null;
            if (list is ConstructedList constructedList)
            {
                try
                {
                    // The verifier reports the list length through its out argument after checking
                    // the script.
                    new MaxDiffConstructedListVerifier(constructedList.Name, calvaVelManager.AuthoringSymbolTable, calvaVelManager.AuthoringConfiguration)
                        .Verify(constructedList.Script, out length);
                }
                catch (CalvaVelException) { }
            }

            return length;
        }

        public static PredefinedList GetParentList(this MaxDiffExercise exercise, IListManager listManager)
        {
            // Only one level of parent lookup is done, and the cast at the end throws
            // InvalidCastException if the parent is not a PredefinedList.
            var itemList = listManager.FirstOrDefault(x => x.Name == exercise.ListName)
                ?? throw new Exception("MaxDiff exercise does not have a list of items.");

            if (itemList is ConstructedList constructedList)
            {
                itemList = listManager.FirstOrDefault(x => x.Name == constructedList.Parent)
                    ?? throw new Exception($"Parent to constructed list '{constructedList.Name}' not found.");
            }

            return (PredefinedList)itemList;
        }

        public static IEnumerable<string> GetItemList(this MaxDiffExercise exercise, IListManager listManager)
        {
            // This is lazy and keeps the parent list's order, giving the internal label or display
            // text for each item.
            return exercise.GetParentList(listManager).Select(x => x.GetInternalLabelOrDisplayText());
        }
    }
}
