/*
 * Describes numeric and boolean settings with a default and, for numbers, an inclusive range,
 * either as attributes on a type's properties or as value holders. The attribute GetSettings
 * helpers use reflection to read the first matching attribute off a public property of T and copy
 * its values out, returning false when none is present. Setting<T> and BooleanSetting keep the
 * current Value apart from the construction-time default, and each converts implicitly to its
 * value.
 */
using System;

namespace BRASATEC.Desktop.Application.Abstractions;

public class BooleanSettingAttribute : Attribute
{
    public BooleanSettingAttribute(bool defaultvalue)
    {
        Default = defaultvalue;
    }

    public bool Default { get; private set; }

    /// <summary>
    /// The property argument must name a public property of T, because GetProperty returns null
    /// otherwise and the next call throws. Inherited attributes are ignored, and the out value
    /// stays false when the attribute is absent.
    /// </summary>
    public static bool GetSettings<T>(string property, out bool defaultvalue)
    {
        defaultvalue = false;
        var t = typeof(T);
        var prop = t.GetProperty(property);
        var attributes = prop.GetCustomAttributes(typeof(BooleanSettingAttribute), false);
        if (attributes is not null && attributes.Length >= 1)
        {
            var os = attributes[0] as BooleanSettingAttribute;
            defaultvalue = os.Default;
            return true;
        }
        return false;
    }
}

public class IntegerSettingAttribute : Attribute
{
    public IntegerSettingAttribute(int defaultvalue, int min, int max)
    {
        Default = defaultvalue;
        Min = min;
        Max = max;
    }

    public int Default { get; private set; }
    public int Min { get; private set; }
    public int Max { get; private set; }

    /// <summary>
    /// Same lookup as BooleanSettingAttribute.GetSettings; all three outputs are zero when the
    /// property has no IntegerSettingAttribute.
    /// </summary>
    public static bool GetSettings<T>(string property, out int defaultvalue, out int min, out int max)
    {
        defaultvalue = 0;
        min = 0;
        max = 0;
        var t = typeof(T);
        var prop = t.GetProperty(property);
        var attributes = prop.GetCustomAttributes(typeof(IntegerSettingAttribute), false);
        if (attributes is not null && attributes.Length >= 1)
        {
            var os = attributes[0] as IntegerSettingAttribute;
            defaultvalue = os.Default;
            min = os.Min;
            max = os.Max;
            return true;
        }
        return false;
    }
}

public class DoubleSettingAttribute : Attribute
{
    public DoubleSettingAttribute(double defaultvalue, double min, double max)
    {
        Default = defaultvalue;
        Min = min;
        Max = max;
    }

    public double Default { get; private set; }
    public double Min { get; private set; }
    public double Max { get; private set; }

    /// <summary>
    /// Mirrors the integer lookup with doubles; the outputs are 0 when the attribute is absent.
    /// </summary>
    public static bool GetSettings<T>(string property, out double defaultvalue, out double min, out double max)
    {
        defaultvalue = 0;
        min = 0;
        max = 0;
        var t = typeof(T);
        var prop = t.GetProperty(property);
        var attributes = prop.GetCustomAttributes(typeof(DoubleSettingAttribute), false);
        if (attributes is not null && attributes.Length >= 1)
        {
            var os = attributes[0] as DoubleSettingAttribute;
            defaultvalue = os.Default;
            min = os.Min;
            max = os.Max;
            return true;
        }
        return false;
    }
}

public class DoubleSetting : Setting<double>
{
    public DoubleSetting(double defaultvalue, double min, double max) : base(defaultvalue, min, max)
    {

    }
}

public class IntegerSetting : Setting<int>
{
    public IntegerSetting(int defaultvalue, int min, int max) : base(defaultvalue, min, max)
    {

    }
}
/// <summary>
/// Holds a boolean value together with its default value.
/// </summary>
public class BooleanSetting
{
    // auto-property holds the Value.
    public bool Value { get; set; }
    public bool Default { get; private set; }


    /// <summary>
    /// Value starts equal to bDefault; later writes to Value leave Default unchanged.
    /// </summary>
    public BooleanSetting(bool bDefault)
    {
        Value = bDefault;
        Default = bDefault;
    }

    public static implicit operator bool(BooleanSetting b) => b.Value;
}

public class SettingDefaults<T>
{
    public T Value { get; private set; }
    public T Min { get; private set; }
    public T Max { get; private set; }
    public SettingDefaults(T value, T min, T max) { Value = value; Min = min; Max = max; }
}

/// <summary>
/// Defaults is fixed at construction, so Default, Min and Max stay as given while Value changes.
/// </summary>
public class Setting<T>
{
    // auto-property holds the Value.
    public T Value { get; set; }
    public SettingDefaults<T> Defaults { get; private set; }
    public T Default => Defaults.Value;
    public T Min => Defaults.Min;
    public T Max => Defaults.Max;
    /// <summary>
    /// Compares through dynamic, so T must support &gt;= and &lt;= at run time. The bounds are
    /// inclusive: Min 0 and Max 10 give true for 0 and 10 but false for 11.
    /// </summary>
    public bool IsValid => (dynamic)Value >= (dynamic)Min && ((dynamic)Value <= (dynamic)Max);
    public Setting(T defaultvalue, T min, T max)
    {
        this.Value = defaultvalue;
        this.Defaults = new SettingDefaults<T>(defaultvalue, min, max);
    }

    public static implicit operator T(Setting<T> s) => s.Value;
}
