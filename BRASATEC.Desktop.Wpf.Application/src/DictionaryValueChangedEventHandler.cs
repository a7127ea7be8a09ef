/*
 * Declares the handler signature for events passing a DictionaryValueChangedEventArgs.
 */
namespace BRASATEC.Desktop.Wpf.Application
{
    public delegate void DictionaryValueChangedEventHandler(object sender, DictionaryValueChangedEventArgs e);
}
