/*
 * Decides whether display text needs the fuller internal-label handling: text over 100 characters,
 * text with a [% or %] marker, or text holding both < and >.
 */
using BRASATEC.Extensions.Core;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class DisplayTextStringHelpers
    {
        public static bool ShouldConsiderInternalLabel(string text)
        {
            var shouldConsider = false;

            // The length test runs first, so long text skips the substring and character scans.
            if (text.Length > 100)
            {
                //considerations are performance based
                shouldConsider = true;
            }
            else if (text.ContainsAny(new string[] { "[%", "%]" }))
            {
                //simple, most common use case, hand it off
                shouldConsider = true;
            }
            else if (text.ToCharArray().ContainsAll(new List<char>() { '<', '>' }))
            {
                //html
                shouldConsider = true;
            }

            return shouldConsider;
        }
    }
}
