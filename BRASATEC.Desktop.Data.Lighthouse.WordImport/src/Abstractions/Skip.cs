/*
 * Describes one skip rule: whether it runs before or after its question, what kind of target it
 * jumps to, the target's name, whether it always fires, and its condition text. The constructor
 * requires all five values. ToImportModel maps the two enums onto their import counterparts and
 * copies the target, the always flag and the logic as given.
 */
using System;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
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

        public SkipImportModel ToImportModel()
        {
            SkipImportModel skipImportModel = new SkipImportModel();
            // PreSkip and PostSkip map to their namesakes, and any other value throws
            // NotImplementedException, so a new SkipType needs a branch here.
            skipImportModel.Type = ((Type == SkipType.PreSkip) ? SkipTypeImportModel.PreSkip : ((Type != SkipType.PostSkip) ? throw new NotImplementedException() : SkipTypeImportModel.PostSkip));
            // Same object under another name, so assignments through either variable land in the
            // returned model.
            SkipImportModel skipImportModel2 = skipImportModel;
            // Maps each target kind to the import value of the same name. An unlisted kind throws.
            switch (ToType)
            {
                case SkipToType.NamedQuestion:
                    skipImportModel2.ToType = SkipToTypeImportModel.NamedQuestion;
                    break;
                case SkipToType.NextQuestion:
                    skipImportModel2.ToType = SkipToTypeImportModel.NextQuestion;
                    break;
                case SkipToType.EndOfBlock:
                    skipImportModel2.ToType = SkipToTypeImportModel.EndOfBlock;
                    break;
                case SkipToType.NextLoopIteration:
                    skipImportModel2.ToType = SkipToTypeImportModel.NextLoopIteration;
                    break;
                case SkipToType.EndOfLoop:
                    skipImportModel2.ToType = SkipToTypeImportModel.EndOfLoop;
                    break;
                default:
                    throw new NotImplementedException();
            }
            // The target and the logic are copied as given, even when the target kind, such as
            // NextQuestion, ignores the name.
            skipImportModel.To = To;
            skipImportModel.AlwaysSkip = AlwaysSkip;
            skipImportModel.Logic = Logic;
            return skipImportModel;
        }
    }
}
