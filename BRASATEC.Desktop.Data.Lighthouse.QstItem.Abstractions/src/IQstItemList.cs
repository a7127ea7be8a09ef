namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions
{
    /// <summary>
    /// An item that holds named child items.
    /// </summary>
    public interface IQstItemList : IQstItem
    {
        void Add(string key, IQstItem value);

        int Count { get; }
    }
}
