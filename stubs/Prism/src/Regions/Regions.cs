// Stand-in for Prism (Prism.Regions): written from the calls this code base makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Regions
{
    /// <summary>A named place in the shell that shows views.</summary>
    public interface IRegion
    {
        string Name { get; }

        ObservableCollection<object> Views { get; }

        /// <summary>
        /// Prism's own IRegion exposes ActiveViews, a collection, rather than one ActiveView; in
        /// this stub a region has at most one active view.
        /// </summary>
        object ActiveView { get; }

        IRegionManager Add(object view);

        void Activate(object view);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Has a view of <paramref name="viewType"/> created and added whenever the region named
        /// <paramref name="regionName"/> appears (at once if it already exists).
        /// </summary>
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    /// <summary>A region whose last added or activated view is the active one.</summary>
    public class Region : IRegion
    {
        public Region(string name, IRegionManager regionManager)
        {
            Name = name;
            RegionManager = regionManager;
        }

        public string Name { get; }

        public IRegionManager RegionManager { get; }

        public ObservableCollection<object> Views { get; } = new ObservableCollection<object>();

        public object ActiveView { get; private set; }

        public event EventHandler ActiveViewChanged;

        public IRegionManager Add(object view)
        {
            if (Views.Contains(view))
            {
                throw new InvalidOperationException("View already exists in region.");
            }

            Views.Add(view);
            // In Prism, Region.Add leaves activation to the region adapter, and a ContentControl
            // region activates only the first view added while none is active; this stub activates
            // every added view, so a later Add replaces what a ContentControl shows.
            Activate(view);
            return RegionManager;
        }

        public void Activate(object view)
        {
            if (!Views.Contains(view))
            {
                throw new ArgumentException("The region does not contain the specified view.", nameof(view));
            }

            ActiveView = view;
            ActiveViewChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RegionCollection : IRegionCollection
    {
        private readonly List<IRegion> _regions = new List<IRegion>();

        public IRegion this[string regionName]
        {
            get
            {
                var region = _regions.FirstOrDefault(r => r.Name == regionName);
                if (region == null)
                {
                    throw new KeyNotFoundException($"The region manager does not contain the {regionName} region.");
                }

                return region;
            }
        }

        public event EventHandler<IRegion> RegionAdded;

        public void Add(IRegion region)
        {
            if (ContainsRegionWithName(region.Name))
            {
                throw new ArgumentException($"Region with the given name is already registered: {region.Name}");
            }

            _regions.Add(region);
            RegionAdded?.Invoke(this, region);
        }

        public bool ContainsRegionWithName(string regionName)
        {
            return _regions.Any(r => r.Name == regionName);
        }

        public IEnumerator<IRegion> GetEnumerator() => _regions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Keeps the regions of the shell. Elements that carry <c>RegionManager.RegionName</c> become regions of
    /// the region manager set on them or on one of their parents (see <see cref="UpdateRegions"/>); a
    /// <see cref="ContentControl"/> shows the active view of its region, an <see cref="ItemsControl"/> shows
    /// all of its views.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private static readonly List<DependencyObject> PendingRegionElements = new List<DependencyObject>();
        private readonly ListDictionary<string, Type> _registeredViews = new ListDictionary<string, Type>();
        private readonly RegionCollection _regions = new RegionCollection();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public RegionManager()
        {
            _regions.RegionAdded += (sender, region) =>
            {
                foreach (var viewType in _registeredViews[region.Name].ToList())
                {
                    region.Add(CreateView(viewType));
                }
            };
        }

        public IRegionCollection Regions => _regions;

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            _registeredViews.Add(regionName, viewType);
            if (_regions.ContainsRegionWithName(regionName))
            {
                _regions[regionName].Add(CreateView(viewType));
            }

            return this;
        }

        /// <summary>Makes regions of the marked elements that now have a region manager above them.</summary>
        public static void UpdateRegions()
        {
            foreach (var element in PendingRegionElements.ToList())
            {
                if (TryCreateRegion(element))
                {
                    PendingRegionElements.Remove(element);
                }
            }
        }

        private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null || TryCreateRegion(element))
            {
                return;
            }

            PendingRegionElements.Add(element);
            if (element is FrameworkElement frameworkElement)
            {
                frameworkElement.Loaded += (sender, args) => UpdateRegions();
            }
        }

        private static bool TryCreateRegion(DependencyObject element)
        {
            var regionManager = FindRegionManager(element);
            if (regionManager == null)
            {
                return false;
            }

            var region = new Region(GetRegionName(element), regionManager);
            Adapt(element, region);
            regionManager.Regions.Add(region);
            return true;
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            for (var current = element; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current as FrameworkElement)?.TemplatedParent)
            {
                var regionManager = GetRegionManager(current);
                if (regionManager != null)
                {
                    return regionManager;
                }
            }

            return null;
        }

        private static void Adapt(DependencyObject element, Region region)
        {
            switch (element)
            {
                // Prism's ContentControl adapter throws if the control already has Content or a
                // Content binding; this stub overwrites it on each activation.
                case ContentControl contentControl:
                    region.ActiveViewChanged += (sender, args) => contentControl.Content = region.ActiveView;
                    break;
                // Prism has a separate Selector adapter that keeps the selected item and the
                // active view in step, and its ItemsControl adapter throws when ItemsSource is
                // already set or bound; here any Selector falls into this case and ItemsSource is
                // simply replaced.
                case ItemsControl itemsControl:
                    itemsControl.ItemsSource = region.Views;
                    break;
                default:
                    throw new InvalidOperationException($"No region adapter for {element.GetType()}.");
            }
        }

        private static object CreateView(Type viewType)
        {
            return ContainerLocator.Container != null
                ? ContainerLocator.Container.Resolve(viewType)
                : Activator.CreateInstance(viewType);
        }
    }
}
