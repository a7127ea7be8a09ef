/*
 * Declares a marker attribute that takes no arguments and carries no data.
 */
using System;

namespace BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions
{
    public class SavesWindowStateInfoAttribute : Attribute
    {
        public SavesWindowStateInfoAttribute()
        {
        }
    }
}
