/*
 * Returns the item's FriendlyLabel when it is non-empty; otherwise returns its DisplayText passed
 * through StringHelpers.WhiteSpaceToSpaces.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class ISupportDisplayTextExtensions
    {
        public static string GetInternalLabelOrDisplayText(this IFriendlyDisplayable item)
        {
            if (!string.IsNullOrEmpty(item.FriendlyLabel))
            {
                return item.FriendlyLabel;
            }
            return StringHelpers.WhiteSpaceToSpaces(item.DisplayText);
        }
    }
}
