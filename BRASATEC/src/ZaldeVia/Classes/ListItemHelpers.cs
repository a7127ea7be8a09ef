/*
 * Turns rows of clipboard text into new display items, using the first column as display text and
 * the second, if present, as the friendly label.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    public static class ListItemHelpers
    {
        #region Methods

        #region Static Methods

        #region Helpers

        /// <summary>
        /// Items are created lazily during enumeration; each row needs at least one element, and
        /// columns past the second are ignored.
        /// </summary>
        public static IEnumerable<T> ConvertClipboardDataToFriendlyDisplayable<T>(IEnumerable<string[]> input) where T : IFriendlyDisplayable, new()
        {
            foreach (var item in input)
            {
                var oT = new T();
                oT.DisplayText = item[0];
                if (item.Length > 1)
                {
                    oT.FriendlyLabel = item[1];
                }
                yield return oT;
            }
        }

        #endregion
        #endregion
        #endregion
    }
}
