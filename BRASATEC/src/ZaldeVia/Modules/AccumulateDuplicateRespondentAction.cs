/*
 * Implicit values start with Undefined at 0. The All variants follow the single-case actions, and
 * Quit is last at 9.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum AccumulateDuplicateRespondentAction { Undefined, Accumulate, Skip, Overwrite, Combine, AccumulateAll, SkipAll, OverwriteAll, CombineAll, Quit };
}
