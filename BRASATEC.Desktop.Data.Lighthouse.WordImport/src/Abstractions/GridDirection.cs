/*
 * Lists whether a grid runs along rows or columns; Undefined is zero.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public enum GridDirection
    {
        Undefined = 0,
        Rows = 1,
        Columns = 2,
    }
}
