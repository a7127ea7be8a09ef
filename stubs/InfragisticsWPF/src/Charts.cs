// Stand-in for Infragistics.Controls.Charts: plain chart controls that hold their data source and
// series; they draw nothing.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Charts
{
    public class SliceClickEventArgs : EventArgs
    {
        public SliceClickEventArgs(int index, object dataContext)
        {
            Index = index;
            DataContext = dataContext;
        }

        public int Index { get; }

        public object DataContext { get; }

        public bool IsExploded { get; set; }
    }

    public class XamPieChart : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(XamPieChart));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string ValueMemberPath { get; set; }

        public string LabelMemberPath { get; set; }

        public event EventHandler<SliceClickEventArgs> SliceClick;

        /// <summary>
        /// SliceClick is raised only when OnSliceClick is called, and the stub handles no mouse
        /// input. The real chart raises it when the user clicks a slice.
        /// </summary>
        protected void OnSliceClick(SliceClickEventArgs e) => SliceClick?.Invoke(this, e);
    }

    public class Series : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(Series));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
    }

    public class Axis : Control
    {
    }

    public class XamDataChart : Control
    {
        public Collection<Series> Series { get; } = new Collection<Series>();

        public Collection<Axis> Axes { get; } = new Collection<Axis>();
    }
}
