// Stand-in for Infragistics.Windows.DockManager: plain WPF elements (dock manager, document host,
// content panes) that hold their panes; there is no docking.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Infragistics.Windows.DockManager
{
    public enum PaneNavigationOrder
    {
        ActivationOrder,
        VisibleOrder,
    }

    public enum InitialPaneLocation
    {
        DockedLeft,
        DockedTop,
        DockedRight,
        DockedBottom,
        DockableFloating,
        FloatingOnly,
    }

    public class ContentPane : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(ContentPane));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public static readonly DependencyProperty TabHeaderTemplateProperty =
            DependencyProperty.Register(nameof(TabHeaderTemplate), typeof(DataTemplate), typeof(ContentPane));

        /// <summary>
        /// The template of the pane's tab header.
        /// </summary>
        public DataTemplate TabHeaderTemplate
        {
            get => (DataTemplate)GetValue(TabHeaderTemplateProperty);
            set => SetValue(TabHeaderTemplateProperty, value);
        }

        internal XamDockManager DockManager { get; set; }

        /// <summary>
        /// Makes the pane the active document of its dock manager.
        /// </summary>
        public bool Activate()
        {
            DockManager?.SetActivePane(this);
            return DockManager != null;
        }
    }

    /// <summary>
    /// Panes laid out side by side; here the panes are simply its items.
    /// </summary>
    public class SplitPane : ItemsControl
    {
    }

    public class TabGroupPane : ItemsControl
    {
    }

    /// <summary>
    /// The tab of a pane in a tab group.
    /// </summary>
    public class PaneTabItem : TabItem
    {
    }

    [ContentProperty(nameof(Panes))]
    public class DocumentContentHost : Control
    {
        public static readonly RoutedEvent ActiveDocumentChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ActiveDocumentChanged), RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<ContentPane>), typeof(DocumentContentHost));

        public ObservableCollection<object> Panes { get; } = new ObservableCollection<object>();

        public event RoutedPropertyChangedEventHandler<ContentPane> ActiveDocumentChanged
        {
            add => AddHandler(ActiveDocumentChangedEvent, value);
            remove => RemoveHandler(ActiveDocumentChangedEvent, value);
        }

        internal void RaiseActiveDocumentChanged(ContentPane oldPane, ContentPane newPane)
        {
            RaiseEvent(new RoutedPropertyChangedEventArgs<ContentPane>(oldPane, newPane, ActiveDocumentChangedEvent));
        }
    }

    /// <summary>
    /// Holds its document host and the content panes added to it, and which one is active.
    /// </summary>
    public class XamDockManager : ContentControl
    {
        private readonly List<ContentPane> _panes = new List<ContentPane>();

        public ContentPane ActivePane { get; private set; }

        /// <summary>
        /// Where a split pane is first placed; it is kept on the pane, as there is no docking.
        /// </summary>
        public static readonly DependencyProperty InitialLocationProperty =
            DependencyProperty.RegisterAttached("InitialLocation", typeof(InitialPaneLocation), typeof(XamDockManager),
                new PropertyMetadata(InitialPaneLocation.DockedLeft));

        public static InitialPaneLocation GetInitialLocation(DependencyObject element) =>
            (InitialPaneLocation)element.GetValue(InitialLocationProperty);

        public static void SetInitialLocation(DependencyObject element, InitialPaneLocation value) =>
            element.SetValue(InitialLocationProperty, value);

        public void AddPane(ContentPane pane)
        {
            pane.DockManager = this;
            _panes.Add(pane);
        }

        public IEnumerable<ContentPane> GetPanes(PaneNavigationOrder order) => _panes.ToList();

        /// <summary>
        /// The split panes declared in the dock manager.
        /// </summary>
        public ObservableCollection<SplitPane> Panes { get; } = new ObservableCollection<SplitPane>();

        /// <summary>
        /// Writes the named content panes of the split panes with their visibility; there is no
        /// docking to record.
        /// </summary>
        public string SaveLayout()
        {
            var layout = new System.Xml.Linq.XElement("xamDockManager",
                NamedPanes().Select(pane => new System.Xml.Linq.XElement("contentPane",
                    new System.Xml.Linq.XAttribute("name", pane.Name),
                    new System.Xml.Linq.XAttribute("visibility", pane.Visibility))));
            return layout.ToString();
        }

        /// <summary>
        /// Gives the named content panes the visibility a saved layout holds for them.
        /// </summary>
        public void LoadLayout(string layout)
        {
            var saved = System.Xml.Linq.XElement.Parse(layout).Elements("contentPane")
                .ToDictionary(e => (string)e.Attribute("name"), e => (string)e.Attribute("visibility"));
            foreach (var pane in NamedPanes())
            {
                if (saved.TryGetValue(pane.Name, out var visibility))
                {
                    pane.Visibility = (Visibility)Enum.Parse(typeof(Visibility), visibility);
                }
            }
        }

        private IEnumerable<ContentPane> NamedPanes() =>
            Panes.SelectMany(split => split.Items.OfType<ContentPane>()).Where(pane => !string.IsNullOrEmpty(pane.Name));

        internal void SetActivePane(ContentPane pane)
        {
            var old = ActivePane;
            ActivePane = pane;
            (Content as DocumentContentHost)?.RaiseActiveDocumentChanged(old, pane);
        }

        internal void CloseActivePane()
        {
            if (ActivePane == null)
            {
                return;
            }

            var closed = ActivePane;
            _panes.Remove(closed);
            SetActivePane(_panes.LastOrDefault());
            closed.DockManager = null;
        }
    }

    public static class DockManagerCommands
    {
        public static readonly RoutedCommand CloseActiveDocument = new RoutedCommand(nameof(CloseActiveDocument), typeof(DockManagerCommands));

        static DockManagerCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(XamDockManager),
                new CommandBinding(CloseActiveDocument, (s, e) => ((XamDockManager)s).CloseActivePane()));
        }
    }
}

namespace Infragistics.Windows.DockManager.Resources
{
    using System.Collections.Concurrent;

    /// <summary>
    /// Holds the texts the dock manager shows in place of its own.
    /// </summary>
    public static class Customizer
    {
        private static readonly ConcurrentDictionary<string, string> _strings = new ConcurrentDictionary<string, string>();

        public static void SetCustomizedString(string name, string value) => _strings[name] = value;

        public static string GetCustomizedString(string name) => _strings.TryGetValue(name, out var value) ? value : null;

        public static void ResetCustomizedStrings() => _strings.Clear();
    }
}
