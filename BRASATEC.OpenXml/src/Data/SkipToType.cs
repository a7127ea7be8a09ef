/*
 * Kinds of skip destination; NamedQuestion is the default, being first.
 */
namespace BRASATEC.OpenXml.Data
{
    public enum SkipToType
    {
        NamedQuestion,

        NextQuestion,

        EndOfBlock,

        NextLoopIteration,

        EndOfLoop,
    }
}
