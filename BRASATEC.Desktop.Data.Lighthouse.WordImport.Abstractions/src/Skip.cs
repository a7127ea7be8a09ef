/*
 * One skip rule: whether it is evaluated before or after the question, where it jumps, a target
 * name for named jumps, an always-skip flag and a logic expression.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class Skip
    {
        public Skip(
            SkipType type,
            SkipToType toType,
            string to,
            bool alwaysSkip,
            string logic)
        {
            Type = type;
            ToType = toType;
            To = to;
            AlwaysSkip = alwaysSkip;
            Logic = logic;
        }

        public SkipType Type { get; set; }
        public SkipToType ToType { get; set; }
        public string To { get; set; }
        public bool AlwaysSkip { get; set; }
        public string Logic { get; set; }
    }
}
