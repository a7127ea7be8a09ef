/*
 * Labels each legacy column kind through DescriptionAttribute and ties it to a storage type
 * through DataColumnDataType, with void for Undefined and Ignored.
 */
using System;
using System.ComponentModel;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.ZaldeVia.Modules
{
    [Obsolete("Remove in v10")]
    // ReSharper disable once InconsistentNaming
    public enum LegacyDataType
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as Undefined.
        /// </summary>
        [Description("")]
        [DataColumnDataType(typeof(void))]
        Undefined = 0,
        [Description("Ignored")]
        [DataColumnDataType(typeof(void))]
        Ignored = 1,
        [Description("Text")]
        [DataColumnDataType(typeof(string))]
        Text = 2,
        [Description("Decimal Number")]
        [DataColumnDataType(typeof(double))]
        Numeric = 3,
        [Description("Whole Number")]
        [DataColumnDataType(typeof(long))]
        Integer = 4,
    }
}
