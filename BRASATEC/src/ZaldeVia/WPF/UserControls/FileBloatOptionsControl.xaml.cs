using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.UserControls {
/// <summary>
/// Interaction logic for FileBloatOptionsControl.xaml
/// </summary>
internal partial  class FileBloatOptionsControl: UserControl {
    /// <summary>
    /// Keeps the default font, unlike the authoring controls, which apply the shared font settings.
    /// </summary>
    public FileBloatOptionsControl()
    {
        InitializeComponent();
    }
}
}
