/*
 * Maps a symbol string to a list name.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IListQuestion
    {
        string GetListName(string strSymbol);
    }
}
