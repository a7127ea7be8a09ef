using System.Collections;
using System.Windows;
using Infragistics.Windows.DockManager;

namespace BRASATEC.Desktop.Wpf.InfragisticsExtensions
{
    /// <summary>
    /// The dock manager and the ID of the tab a command was given for.
    /// </summary>
    public class XamDockManagerSelectedTabInfo
    {
        public XamDockManagerSelectedTabInfo(XamDockManager dockManager, string id)
        {
            DockManager = dockManager;
            ID = id;
        }

        public XamDockManager DockManager { get; }

        public string ID { get; }
    }

    /// <summary>
    /// Keeps a dock manager's content panes in step with a list of view models: one pane per item,
    /// with the item as its data context. Closing a pane asks <see cref="OnConfirmClose"/> and, when
    /// confirmed, removes the item from the list.
    /// </summary>
    public class TabGroupPaneItemsSourceBehavior
    {
        public XamDockManager DockManager { get; private set; }

        public IList ItemsSource { get; private set; }

        public void Attach(XamDockManager dockManager, IList itemsSource)
        {
            DockManager = dockManager;
            ItemsSource = itemsSource;
            foreach (var item in itemsSource)
            {
                dockManager.AddPane(new ContentPane { DataContext = item, Content = item, Header = item?.ToString() });
            }
        }

        /// <summary>
        /// Called before the tab's context menu opens for the item.
        /// </summary>
        public void OpenMenu(object item) => OnMenuOpening(item);

        /// <summary>
        /// Closes the pane of the item when <see cref="OnConfirmClose"/> agrees; returns whether it
        /// was closed.
        /// </summary>
        public bool Close(ContentPane pane)
        {
            if (!OnConfirmClose(pane.DataContext))
            {
                return false;
            }

            pane.Activate();
            DockManagerCommands.CloseActiveDocument.Execute(null, DockManager);
            ItemsSource?.Remove(pane.DataContext);
            return true;
        }

        protected virtual void OnMenuOpening(object item)
        {
        }

        protected virtual bool OnConfirmClose(object item) => true;
    }
}
