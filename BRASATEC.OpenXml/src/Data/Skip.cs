/*
 * A skip rule set wholly through its one constructor, which copies each argument into its property
 * unchecked, so null To or Logic strings pass through.
 */
using System;

namespace BRASATEC.OpenXml.Data
{
    public class Skip
    {
        public SkipType Type { get; set; }

        public SkipToType ToType { get; set; }

        public string To { get; set; }

        public bool AlwaysSkip { get; set; }

        public string Logic { get; set; }

        public Skip(SkipType type, SkipToType toType, string to, bool alwaysSkip, string logic)
        {
            Type = type;
            ToType = toType;
            To = to;
            AlwaysSkip = alwaysSkip;
            Logic = logic;
        }
    }
}
