/*
 * Holds a shared minimum column count for CSV input, set to two.
 */
namespace BRASATEC.Files.Readers.Core.Csv
{
    public static class Constants
    {
        public const int GottaHaveAtLeastThisManyColumns = 2;
    }
}
