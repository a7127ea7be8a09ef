/*
 * Shows WinForms forms, WPF windows, common dialogs and custom-button message boxes, and keeps a
 * stack of the dialogs being shown. The top of that stack is the current window: it owns, centers
 * and supplies the dispatcher for the next dialog, and it gets the focus back when that dialog
 * closes. Modal shows push the dialog before blocking and pop it afterwards, so nested dialogs
 * chain their owners. Forms and windows whose type carries SavesWindowStateInfoAttribute restore
 * their bounds from application settings keyed by type name. A saved position that lies off every
 * screen is pulled onto the nearest one, and the bounds are written back when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Holds Form, Window and dialog objects. Modal forms, modal windows and common dialogs are
        /// pushed only for the length of their ShowDialog call, while modeless windows shown
        /// without an owner are pushed and stay there.
        /// </summary>
        private readonly Stack<object> _windows;
        private readonly ILighthouseApplicationSettings _applicationSettings;

        #region Windows/Forms Constructors

        public DialogService(ILighthouseApplicationSettings applicationSettings)
        {
            _windows = new Stack<object>();
            _applicationSettings = applicationSettings;
        }

        #endregion

        #region IUserInteraction Implementation

        /// <summary>
        /// The target is the current window. A Form gets a WinForms message box on the application
        /// dispatcher, a Window gets a WPF one on its own dispatcher, and an empty stack or another
        /// type falls through to NotImplementedException.
        /// </summary>
        public UserInteractionResult Present(string message, string caption, UserInteractionOption option, UserInteractionIcon icon = UserInteractionIcon.None, object ownerWindow = null)
        {
            var win = CurrentWindowOrForm;
            if (win is Form winForm)
            {
                var result = DialogResult.None;

                // Invoke blocks until the message box closes, so result is set before it is
                // converted.
                System.Windows.Application.Current.Dispatcher.Invoke(() => { result = WinFormsMessageBoxEx.Show(winForm, message, caption, BRASATEC.Desktop.WinForms.Application.UserInteractionExtensions.ToMessageBoxButtons(option), BRASATEC.Desktop.WinForms.Application.UserInteractionExtensions.ToMessageBoxIcon(icon)); });

                return BRASATEC.Desktop.WinForms.Application.UserInteractionExtensions.ToInteractionResult(result);
            }

            if (win is Window winW)
            {
                var result = MessageBoxResult.None;

                winW.Dispatcher.Invoke(() => { result = WpfFormsMessageBoxEx.Show(winW, message, caption, option.ToMessageBoxButtons(), icon.ToMessageBoxIcon()); });

                return result.ToInteractionResult();
            }

            throw new NotImplementedException("Unknown parent window type");
        }

        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options = UserInteractionOption.OK, UserInteractionIcon icon = UserInteractionIcon.None,
            object ownerWindow = null)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IDialogService Implementation
        public int Present(string message, string caption, params string[] choiceOptions)
        {
            return Present(CurrentWindowOrForm, message, caption, choiceOptions);
        }

        /// <summary>
        /// Returns the clicked button index (0 to 2). The passed object only chooses which
        /// dispatcher runs the dialog; Show takes the owner from the top of the stack, not from
        /// this argument.
        /// </summary>
        public int Present(object windowOrForm, string message, string caption, params string[] choiceOptions)
        {
            if (windowOrForm is Form frm)
            {
                var result = -1;

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var dialog = new CustomMessageBoxWindow();

                    dialog.Initialize(message, caption, choiceOptions);

                    // Modal Show pushes the dialog and blocks until it closes, so dialog.Result is
                    // final on the next line.
                    Show(dialog, true);

                    result = dialog.Result;
                });

                return result;
            }
            else if (windowOrForm is Window win)
            {
                var result = -1;

                win.Dispatcher.Invoke(() =>
                {
                    var dialog = new CustomMessageBoxWindow();

                    dialog.Initialize(message, caption, choiceOptions);

                    Show(dialog, true);

                    result = dialog.Result;
                });

                return result;
            }

            throw new NotImplementedException("Unknown parent window type");
        }

        /// <summary>
        /// Returns true or false for modal dialogs and null for modeless forms and windows. For a
        /// modal Form, true means OK or Yes; WPF windows and WPF common dialogs return their own
        /// nullable result. Any other type raises ArgumentException.
        /// </summary>
        public bool? Show(object windowToShow, bool modal = true)
        {
            System.Action onCloseAction = null;

            var curWinOrForm = CurrentWindowOrForm;

            Dispatcher dispatcher = null;

            // A WPF owner is refocused directly on its own dispatcher. For a Form owner the focus
            // call is marshalled through the application dispatcher.
            if (curWinOrForm is Window curWin)
            {
                dispatcher = curWin.Dispatcher;
                onCloseAction = () => { curWin.Focus(); };
            }
            else
            {
                dispatcher = System.Windows.Application.Current.Dispatcher;
                curWinOrForm = CurrentWindowOrForm;
                if (curWinOrForm is Form curWinForm)
                {
                    onCloseAction = () => dispatcher?.Invoke(() =>
                    {
                        // foc to the parent form
                        curWinForm.Focus();
                    });
                }
            }

            if (windowToShow is Form winForm)
            {
                if (ShouldSaveWindowInfo(winForm))
                {
                    SetupWindowStateInfo(winForm);
                }

                if (modal)
                {
                    var dialogResult = false;

                    // For forms the refocus runs twice: once from this handler and once again in
                    // the finally block below.
                    winForm.FormClosed += (sender, e) => onCloseAction?.Invoke();

                    // The form is pushed before ShowDialog so that dialogs opened from inside it
                    // find it as their owner.
                    _windows.Push(windowToShow);

                    try
                    {
                        dispatcher?.Invoke(() =>
                        {
                            var result = winForm.ShowDialog();
                            dialogResult = result == System.Windows.Forms.DialogResult.OK || result == System.Windows.Forms.DialogResult.Yes;
                        });
                    }
                    finally
                    {
                        // The pop sits in finally so a throwing ShowDialog still leaves the stack
                        // balanced.
                        _ = _windows.Pop();

                        onCloseAction?.Invoke();
                    }

                    return dialogResult;
                }

                // Modeless forms are neither pushed nor owned, so they never become the current
                // window.
                winForm.Show();
                return default;
            }

            if (windowToShow is Window window)
            {
                if (ShouldSaveWindowInfo(window))
                {
                    SetupWindowStateInfo(window);
                }
                
                // This is read before any push, so it reflects the window that was on top when
                // Show was called.
                var hasOwner = CurrentWindowOrForm != null;

                if (hasOwner)
                {
                    SetOwner(window);
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }

                if (modal)
                {
                    var dialogResult = (bool?) null;

                    window.Closed += (sender, e) => onCloseAction?.Invoke();

                    _windows.Push(windowToShow);

                    try
                    {
                        // If the dispatcher is null, ShowDialog is never called and the method
                        // returns null.
                        dispatcher?.Invoke(() => dialogResult = window.ShowDialog());
                    }
                    finally
                    {
                        _ = _windows.Pop();
                    }

                    return dialogResult;
                }

                // An unowned modeless window becomes the base of the stack and the owner of later
                // dialogs.
                if (!hasOwner)
                {
                    _windows.Push(windowToShow);
                }

                window.Show();
                return default;
            }

            // WinForms common dialogs run on the calling thread, and true means only OK.
            if (windowToShow is CommonDialog cd)
            {
                _windows.Push(windowToShow);

                var result = cd.ShowDialog() == System.Windows.Forms.DialogResult.OK;

                _ = _windows.Pop();

                return result;
            }

            if (windowToShow is BRASATEC.Desktop.Wpf.Core.FolderBrowserDialog winFolderBrowserDialog)
            {
                _windows.Push(windowToShow);

                var result = winFolderBrowserDialog.ShowDialog();

                _ = _windows.Pop();

                return result;
            }

            if (windowToShow is Microsoft.Win32.CommonDialog wpfCommonDialog)
            {
                _windows.Push(windowToShow);

                var result = wpfCommonDialog.ShowDialog();

                _ = _windows.Pop();

                return result;
            }

            throw new ArgumentException("Unsupported window type.");
        }

        /// <summary>
        /// Null when no dialog is tracked, which makes the next WPF window unowned.
        /// </summary>
        public object CurrentWindowOrForm => _windows.Count > 0 ? _windows.Peek() : null;

        /// <summary>
        /// Throws InvalidCastException when the top entry is a Form or dialog, and returns null
        /// when the stack is empty.
        /// </summary>
        public Window CurrentWindow => (Window) CurrentWindowOrForm;

        /// <summary>
        /// A WPF Owner can only be a Window, so a Form owner is set through its Win32 handle with
        /// WindowInteropHelper. A dialog on top of the stack leaves the owner unset.
        /// </summary>
        private void SetOwner(Window childWindow)
        {
            var curWin = CurrentWindowOrForm;
            switch (curWin)
            {
                case Window curWindow:
                    childWindow.Owner = curWindow;
                    break;

                case Form curForm:
                    var x = new System.Windows.Interop.WindowInteropHelper(childWindow);
                    x.Owner = curForm.Handle;
                    break;

            }
        }

        private bool ShouldSaveWindowInfo(object obj)
        {
            var attributes = Attribute.GetCustomAttributes(obj.GetType());
            return attributes.Any(a => a is SavesWindowStateInfoAttribute);
        }

        /// <summary>
        /// The key is the short type name, so two classes with the same Name share one settings
        /// section. int.MinValue marks a value that was never saved, and size is restored only for
        /// sizable borders.
        /// </summary>
        private void SetupWindowStateInfo(Form form)
        {
            var key = form.GetType().Name;

            GetWindowSettings(key, out var left, out var top, out var width, out var height, out var isMaximized);

            if (left != int.MinValue && top != int.MinValue)
            {
                form.Location = new System.Drawing.Point(left, top);
            }

            if (form.FormBorderStyle.IsOneOf(FormBorderStyle.Sizable, FormBorderStyle.SizableToolWindow)
                && width != int.MinValue && height != int.MinValue)
            {
                form.Size = new System.Drawing.Size(width, height);
            }

            form.WindowState = isMaximized ? FormWindowState.Maximized : FormWindowState.Normal;

            // When the form is maximized or minimized, RestoreBounds is saved, so reopening gives
            // the normal-state size while the maximized flag is kept.
            form.FormClosed += (sender, e) =>
            {
                int theLeft;
                int theTop;
                int theWidth;
                int theHeight;

                if (form.WindowState != FormWindowState.Normal)
                {
                    theLeft = form.RestoreBounds.X;
                    theTop = form.RestoreBounds.Y;
                    theWidth = form.RestoreBounds.Width;
                    theHeight = form.RestoreBounds.Height;
                }
                else
                {
                    theLeft = form.Location.X;
                    theTop = form.Location.Y;
                    theWidth = form.Width;
                    theHeight = form.Height;
                }

                SaveWindowSettings(key, theLeft, theTop, theWidth, theHeight, form.WindowState == FormWindowState.Maximized);
            };
        }

        /// <summary>
        /// Saved values are applied in Loaded, after the XAML layout has set its own values, so
        /// they override them. On close, the double coordinates are truncated to int.
        /// </summary>
        private void SetupWindowStateInfo(Window window)
        {
            var key = window.GetType().Name;

            GetWindowSettings(key, out var left, out var top, out var width, out var height, out var isMaximized);

            window.Loaded += (sender, e) =>
            {
                if (left != int.MinValue && top != int.MinValue)
                {
                    window.Left = left;
                    window.Top = top;
                }

                if (window.ResizeMode != ResizeMode.NoResize
                    && width != int.MinValue && height != int.MinValue)
                {
                    window.Width = width;
                    window.Height = height;
                }

                window.WindowState = isMaximized ? WindowState.Maximized : WindowState.Normal;
            };

            window.Closed += (sender, e) => SaveWindowSettings(key, (int)window.Left, (int)window.Top, (int)window.Width, (int)window.Height, window.WindowState == WindowState.Maximized);
        }

        /// <summary>
        /// Reads the keys section.top, .left, .width, .height and .isMaximized, for example
        /// "MainWindow.left", and reloads the settings first.
        /// </summary>
        private void GetWindowSettings(string section, out int left, out int top, out int width, out int height, out bool isMaximized)
        {
            _applicationSettings.Load();

            top = _applicationSettings.GetSetting(section + ".top", int.MinValue);
            left = _applicationSettings.GetSetting(section + ".left", int.MinValue);
            width = _applicationSettings.GetSetting(section + ".width", int.MinValue);
            height = _applicationSettings.GetSetting(section + ".height", int.MinValue);
            isMaximized = _applicationSettings.GetSetting(section + ".isMaximized", false);

            // need to make sure it fall on a visible screen....

            var isOnVisibleScreen = false;

            // Only the top-left corner is tested against screen bounds. An unsaved (int.MinValue)
            // position fails this test but is excluded by the guard below.
            foreach (var screen in System.Windows.Forms.Screen.AllScreens)
            {
                if (screen.Bounds.Contains(left, top))
                {
                    isOnVisibleScreen = true;
                    break;
                }
            }

            // Missing sizes fall back to 400 by 300, and that size is then returned and applied as
            // if saved. isMaximized is cleared so the window opens at the corrected spot.
            if (!isOnVisibleScreen && left != int.MinValue && top != int.MinValue)
            {
                // Window isn't completely on any screen. Needs to be forced back to visibility.

                // Use the specified window size if available.
                var boundsWidth = width != int.MinValue ? width : 400;
                var boundsHeight = height != int.MinValue ? height : 300;

                // Create the window bounds.
                var windowBounds = new System.Drawing.Rectangle(left, top, boundsWidth, boundsHeight);

                var corner = new System.Windows.Point(windowBounds.X, windowBounds.Y);

                // Find the screen closest to the window.
                var closestScreen = System.Windows.Forms.Screen.AllScreens
                    .OrderBy(s =>
                    {
                        var area = s.WorkingArea;
                        // This is the distance from the corner to the working area, or zero when
                        // the corner is inside it. With the area spanning 0 to 1920 and corner.X
                        // at 2500, dx is 580, and screens are ranked by dx squared plus dy
                        // squared.
                        var dx = Math.Max(0, (int)Math.Max(area.Left - corner.X, corner.X - area.Right));
                        var dy = Math.Max(0, (int)Math.Max(area.Top - corner.Y, corner.Y - area.Bottom));

                        return dx * dx + dy * dy;
                    })
                    .First()
                    .WorkingArea;

                // Ajust the window bounds so it's on the closest screen.
                left = Math.Min(Math.Max(closestScreen.Left, windowBounds.X), closestScreen.Right - windowBounds.Width);
                top = Math.Min(Math.Max(closestScreen.Top, windowBounds.Y), closestScreen.Bottom - windowBounds.Height);

                width = boundsWidth;
                height = boundsHeight;

                isMaximized = false;
            }
        }

        /// <summary>
        /// Reloads the settings, overwrites the five keys and persists them at once on every close.
        /// </summary>
        private void SaveWindowSettings(string section, int left, int top, int width, int height, bool isMaximized)
        {
            _applicationSettings.Load();

            _applicationSettings.SetSetting(section + ".top", top);
            _applicationSettings.SetSetting(section + ".left", left);
            _applicationSettings.SetSetting(section + ".width", width);
            _applicationSettings.SetSetting(section + ".height", height);
            _applicationSettings.SetSetting(section + ".isMaximized", isMaximized);

            _applicationSettings.Save();
        }

        #endregion
    }
}
