/*
 * Three variable kinds, Categorical being 0, each tied by DataColumnDataType to long, double or
 * string.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum MergedVariableType
    {
        [DataColumnDataType(typeof(long))]
        Categorical,
        [DataColumnDataType(typeof(double))]
        Continuous,
        [DataColumnDataType(typeof(string))]
        Text
    }
}
