using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BRASATEC.Desktop.Wpf.InfragisticsExtensions
{
    /// <summary>
    /// One labelled value of a categorical chart, with an optional tool tip.
    /// </summary>
    public class CategoricalChartData
    {
        public CategoricalChartData(string label, double value, string toolTip = null)
        {
            Label = label;
            Value = value;
            ToolTip = toolTip;
        }

        public string Label { get; }

        public double Value { get; }

        public string ToolTip { get; }
    }

    /// <summary>
    /// The points of a categorical chart, one per label, in label order.
    /// </summary>
    public class CategoricalChartDataCollection : ObservableCollection<CategoricalChartData>
    {
        public CategoricalChartDataCollection(ChartValueType valueType, IList<string> labels, IList<double> values, IList<string> toolTips = null)
        {
            if (labels.Count != values.Count)
            {
                throw new ArgumentException("There must be one value for each label.", nameof(values));
            }

            ValueType = valueType;
            for (int i = 0; i < labels.Count; i++)
            {
                Add(new CategoricalChartData(labels[i], values[i], toolTips?[i]));
            }
        }

        public ChartValueType ValueType { get; }
    }
}
