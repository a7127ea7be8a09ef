/*
 * Extends IUserInteraction with showing a window object, modally by default, and exposing the
 * current window.
 */
using System.Windows;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions
{
    public interface IDialogService : IUserInteraction
    {
        bool? Show(object windowToShow, bool modal = true);
        /// <summary>
        /// Typed as object, unlike CurrentWindow, so it need not be a WPF Window.
        /// </summary>
        object CurrentWindowOrForm { get; }
        Window CurrentWindow { get; }
    }
}
