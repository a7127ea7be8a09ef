/*
 * Event delegate for list item clicks, carrying ListItemClickEventArgs.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public delegate void ListItemClickHandler(object sender, ListItemClickEventArgs e);
}
