/*
 * Collects the lists that questions refer to and copies them into a separate ListManager.
 * GetUsedLists adds each question's list names to a shared Hashtable, keyed by the lowercase name
 * with the original spelling as the value. GetUsedListManager then reads those values, looks each
 * name up in the source manager and adds clones. For any constructed list it also adds the parent
 * list.
 */
using System.Collections;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class ListHelpers
    {
        public static ListManager GetUsedListManager(Hashtable oUsedLists, ListManager oListMgr, DynamicLanguageResources languageResources, IEventManager eventManager, IDialogService dialogService)
        {
            // oUsedListNames is a case-insensitive record of names already cloned, so a list named
            // twice is added once, as is a parent shared by several constructed lists. Names the
            // source manager does not know are skipped.
            var oUsedListMgr = new ListManager(languageResources, eventManager, dialogService);
            var oUsedListNames = new Hashtable();

            // oHT.Values is the array of all the "USED" lists
            // by parsing the hastable
            foreach (string strUsedList in oUsedLists.Values)
            {
                var oList = oListMgr.GetListByName(strUsedList);

                // Check, if list is already added (because of duplicates)
                if (oList != null && !oUsedListNames.ContainsKey(strUsedList.ToLower()))
                {
                    // insert clone, so the original won't get disturbed
                    oUsedListMgr.Add(oList.Clone());
                    // store copied list in control hashtable (no duplicates)
                    oUsedListNames.Add(strUsedList.ToLower(), null);


                    if (oList.ListType == EListType.Enum.CONSTRUCTED)
                    {
                        // A constructed list needs its parent in the new manager as well. If the
                        // parent was already added under its own name, it is not cloned again.
                        oList = oListMgr.GetParentListByNameOrDefault(oList.Name);

                        if (oList != null && !oUsedListNames.ContainsKey(oList.Name.ToLower()))
                        {
                            oUsedListMgr.Add(oList.Clone());
                            oUsedListNames.Add(oList.Name.ToLower(), null);
                        }
                    }
                }
            }
            return oUsedListMgr;
        }

        public static void GetUsedLists(IQuestion oQuestion, Hashtable oUsedLists)
        {
            var lstUsedLists = oQuestion.GetUsedLists();
            if (lstUsedLists != null)
            {
                foreach (var strUsedList in lstUsedLists)
                {
                    // The lowercase key makes "Colors" and "colors" one entry, and the first
                    // spelling seen is the one kept.
                    if (!oUsedLists.Contains(strUsedList.ToLower()))
                    {
                        oUsedLists.Add(strUsedList.ToLower(), strUsedList);
                    }
                }
            }
        }
    }
}
