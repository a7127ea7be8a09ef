/*
 * A WPF user control that exposes a bindable Nodes collection of check tree nodes; the constructor
 * only loads the control's markup.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BRASATEC.Shared.TreeNodes;

namespace BRASATEC.Desktop.Wpf.TreeViews
{
    public partial class CheckTreeView : UserControl
    {
        /// <summary>
        /// Registered with a null default, so Nodes stays null until a caller or binding assigns a
        /// collection.
        /// </summary>
        public static readonly DependencyProperty NodesProperty =
            DependencyProperty.Register(
                "Nodes",
                typeof(ObservableCollection<CheckTreeNode>),
                typeof(CheckTreeView),
                new PropertyMetadata(null));

        public ObservableCollection<CheckTreeNode> Nodes
        {
            // Reads through the dependency property, so values set by bindings show up here.
            get { return (ObservableCollection<CheckTreeNode>)GetValue(NodesProperty); }
            set { SetValue(NodesProperty, value); }
        }

        public CheckTreeView()
        {
            InitializeComponent();
        }
    }
}
