/*
 * Wraps values as Value/Label pairs and binds them to a ComboBox, so the list shows a text label
 * while SelectedValue gives the typed value. Enum labels come from a Description attribute when
 * the member has one and fall back to the member name. Other IConvertible values use ToString, and
 * any other type binds an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Core;

[ExcludeFromCodeCoverage]
public class ComboBoxHelper<T>
{
    private ComboBoxHelper(T value, string label)
    {
        Value = value;
        Label = label;
    }
    public T Value { get; private set; }
    public string Label { get; private set; }


    /// <summary>
    /// The combo box is passed by ref but never reassigned. Member names are set before DataSource
    /// so the binding picks up Value and Label.
    /// </summary>
    public static void CreateHelpers(ref System.Windows.Forms.ComboBox combobox, IEnumerable<T> values)
    {
        var helpers = new List<ComboBoxHelper<T>>();
        if (typeof(T).IsEnum)
        {
            foreach (var t in values)
            {
                var label = t.ToString();

                // A value with no single named member, such as a combined flags value whose
                // ToString is "A, B", finds no member and keeps its ToString label.
                var info = t.GetType().GetMember(t.ToString());
                if (info is { Length: > 0 })
                {
                    var enumDescriptions = info[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    if (enumDescriptions is { Length: > 0 })
                    {
                        label = ((System.ComponentModel.DescriptionAttribute)enumDescriptions[0]).Description;
                    }
                }

                helpers.Add(new ComboBoxHelper<T>(t, label));
            }
        }
        else if (typeof(IConvertible).IsAssignableFrom(typeof(T)))
        {
            foreach (var t in values)
            {
                // Converting to T's own type leaves the value as it is; the label is its ToString.
                helpers.Add(new ComboBoxHelper<T>((T)Convert.ChangeType(t, typeof(T)), t.ToString()));
            }
        }
        combobox.ValueMember = "Value";
        combobox.DisplayMember = "Label";
        combobox.DataSource = helpers;
    }
}
