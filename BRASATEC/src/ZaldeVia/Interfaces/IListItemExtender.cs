namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// The settings carried by one item of a predefined list control (e.g. a grid question's
    /// variable). The control only hands them between the extender's GetListItemExtender and
    /// InsertExtenderItem/AddExtenderItem; the extender casts them to its own item type.
    /// </summary>
    public interface IListItemExtender
    {
    }
}
