/*
 * Pairs display text with a typed value for list controls.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public struct ComboBoxItem<T>
    {
        public string Text { get; set; }

        public T Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
