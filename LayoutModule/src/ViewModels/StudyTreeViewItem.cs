/*
 * Represents one node of a bindable study tree: a display name, an optional click command and
 * child nodes, each raising change notifications through Prism's SetProperty.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace LayoutModule.ViewModels
{
    public class StudyTreeViewItem : BindableBase
    {
        private string _name;
        private ObservableCollection<StudyTreeViewItem> _children;
        private DelegateCommand _clickCommand;

        public StudyTreeViewItem()
        {
            // Children starts as an empty collection, so nodes can be added right away without
            // assigning it first.
            _children = new ObservableCollection<StudyTreeViewItem>();
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public DelegateCommand ClickCommand
        {
            get { return _clickCommand; }
            set { SetProperty(ref _clickCommand, value); }
        }

        public ObservableCollection<StudyTreeViewItem> Children
        {
            get { return _children; }
            set { SetProperty(ref _children, value); }
        }
    }
}
