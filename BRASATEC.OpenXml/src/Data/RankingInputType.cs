/*
 * Input styles for ranking questions; Undefined is the default value.
 */
namespace BRASATEC.OpenXml.Data
{
    public enum RankingInputType
    {
        Undefined,
        Numeric,
        Dropdown,
        SortVertically,
        SortHorizontally,
        DragToContainer,
    }
}
