/*
 * Outcomes of FindNext: a match, a wrap after earlier matches, or none.
 */
namespace FindAndReplaceModule
{
    public enum FindResult { Success, Looped, NoMatches }
}
