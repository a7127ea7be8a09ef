using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LighthouseStudio.Core.WPF.Views.Shared
{
  [ExcludeFromCodeCoverage]
  internal partial class ManageListUserControl : UserControl
  {
    /// <summary>
    /// Builds the control from its markup; no logic lives here.
    /// </summary>
    public ManageListUserControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The name of the property of the hosting view's data context that holds this list's view
    /// model (e.g. the attribute list or the level list); the control takes it as its data context.
    /// </summary>
    public static readonly DependencyProperty ListViewModelNameProperty = DependencyProperty.Register(
      nameof(ListViewModelName), typeof(string), typeof(ManageListUserControl),
      new PropertyMetadata(null, (d, e) => ((ManageListUserControl)d).SetBinding(DataContextProperty, new Binding((string)e.NewValue))));

    public string ListViewModelName
    {
      get => (string)GetValue(ListViewModelNameProperty);
      set => SetValue(ListViewModelNameProperty, value);
    }
  }
}
