// Stand-in for Infragistics.Windows.Ribbon: plain WPF elements (window, ribbon, tabs, groups, menu
// and gallery tools) that hold their items and raise their events; there is no ribbon look.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Infragistics.Windows.Ribbon.Events;

namespace Infragistics.Windows.Ribbon
{
    public class XamRibbonWindow : Window
    {
    }

    [ContentProperty(nameof(Content))]
    public class RibbonWindowContentHost : ContentControl
    {
        public static readonly DependencyProperty RibbonProperty =
            DependencyProperty.Register(nameof(Ribbon), typeof(XamRibbon), typeof(RibbonWindowContentHost));

        public XamRibbon Ribbon
        {
            get => (XamRibbon)GetValue(RibbonProperty);
            set => SetValue(RibbonProperty, value);
        }
    }

    public class XamRibbon : Control
    {
        public ObservableCollection<RibbonTabItem> Tabs { get; } = new ObservableCollection<RibbonTabItem>();
    }

    public class RibbonTabItem : HeaderedItemsControl
    {
    }

    public class RibbonGroup : ItemsControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string), typeof(RibbonGroup));

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
    }

    public class ToolMenuItem : MenuItem
    {
    }

    /// <summary>
    /// A drop-down tool; its items are shown as <see cref="ToolMenuItem"/>s when open.
    /// </summary>
    public class MenuTool : ItemsControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(MenuTool));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string), typeof(MenuTool));

        public static readonly DependencyProperty SmallImageProperty =
            DependencyProperty.Register(nameof(SmallImage), typeof(ImageSource), typeof(MenuTool));

        public static readonly DependencyProperty LargeImageProperty =
            DependencyProperty.Register(nameof(LargeImage), typeof(ImageSource), typeof(MenuTool));

        /// <summary>
        /// IsOpen only holds the value here: the tool has no drop-down, so setting it opens
        /// nothing, unlike Infragistics, where setting it opens the tool's menu.
        /// </summary>
        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public ImageSource SmallImage
        {
            get => (ImageSource)GetValue(SmallImageProperty);
            set => SetValue(SmallImageProperty, value);
        }

        public ImageSource LargeImage
        {
            get => (ImageSource)GetValue(LargeImageProperty);
            set => SetValue(LargeImageProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new ToolMenuItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is ToolMenuItem;
    }

    public class XamRibbonScreenTip : ToolTip
    {
    }

    public class GalleryItem : DependencyObject
    {
        internal GalleryTool Owner { get; set; }

        private bool _isSelected;

        public string Key { get; set; }

        public string Text { get; set; }

        public object Tag { get; set; }

        public ImageSource Image { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                if (value)
                {
                    Owner?.Select(this);
                }
            }
        }
    }

    /// <summary>
    /// A list of gallery items of which one is selected.
    /// </summary>
    public class GalleryTool : FrameworkElement
    {
        public GalleryTool()
        {
            Items.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (GalleryItem item in e.NewItems)
                    {
                        item.Owner = this;
                    }
                }
            };
        }

        public ObservableCollection<GalleryItem> Items { get; } = new ObservableCollection<GalleryItem>();

        public GalleryItem SelectedItem { get; private set; }

        public event EventHandler<GalleryItemEventArgs> ItemSelected;

        internal void Select(GalleryItem item)
        {
            foreach (var other in Items)
            {
                if (!ReferenceEquals(other, item))
                {
                    other.IsSelected = false;
                }
            }

            SelectedItem = item;
            ItemSelected?.Invoke(this, new GalleryItemEventArgs(this, item));
        }
    }
}

namespace Infragistics.Windows.Ribbon.Events
{
    using System.Windows;

    /// <summary>
    /// A titled group of a gallery, naming its items by key.
    /// </summary>
    public class GalleryItemGroup : DependencyObject
    {
        public string Title { get; set; }

        public ObservableCollection<string> ItemKeys { get; } = new ObservableCollection<string>();
    }

    public class GalleryItemEventArgs : RoutedEventArgs
    {
        public GalleryItemEventArgs(GalleryTool galleryTool, GalleryItem item)
        {
            GalleryTool = galleryTool;
            Item = item;
        }

        public GalleryTool GalleryTool { get; }

        public GalleryItem Item { get; }
    }
}
