/*
 * Lists the ways a ranking question can collect ranks; Undefined is the zero default.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public enum RankingInputType
    {
        Undefined = 0,
        Numeric = 1,
        Dropdown = 2,
        SortVertically = 3,
        SortHorizontally = 4,
        DragToContainer = 5
    }
}
