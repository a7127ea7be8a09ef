/*
 * Shows WinForms forms, WPF windows and Win32 common dialogs, and keeps a stack of the windows
 * being shown so that later windows and message boxes can take the top one as their owner. Modal
 * shows push the window before showing it and pop it afterwards, so the stack follows the nesting
 * of open dialogs. A modeless WPF window shown while the stack is empty is pushed and stays there,
 * becoming the owner for what follows. Message boxes go through the injected presenter, which
 * reads this service's current window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Form = System.Windows.Forms.Form;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace WPF.Core
{
    public class DialogService : IDialogService
    {
        readonly IMessagePresenter _messagePresenter;

        readonly Stack<object> _windows = new();

        public DialogService(IMessagePresenter messagePresenter)
                => _messagePresenter = messagePresenter;

        public MessagePresenterResult Present(string title, string message, MessagePresenterOptions option, MessagePresenterIcon icon = MessagePresenterIcon.None)
            => _messagePresenter.Present(this, title, message, option, icon);

        public bool? Show(object windowToShow, bool modal = true)
        {
            if (windowToShow is Form winForm)
            {
                if (modal)
                {
                    // Pushed before ShowDialog so that, during the modal loop, CurrentWindowOrForm
                    // returns this form; the finally pops it even if ShowDialog throws.
                    _windows.Push(windowToShow);
                    try
                    {
                        // Only OK gives true; Cancel, No or any other result gives false.
                        return winForm.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                    }
                    finally
                    {
                        _windows.Pop();
                    }
                }

                // A modeless form is never pushed and gives null.
                winForm.Show();
                return null;
            }

            if (windowToShow is Window windows)
            {
                // Read before this window is pushed, so it tests the window that was on top before
                // this call.
                var setupParent = CurrentWindowOrForm != null;

                if (setupParent)
                {
                    SetOwner(windows);
                    windows.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }

                if (modal)
                {
                    _windows.Push(windowToShow);
                    try
                    {
                        return windows.ShowDialog();
                    }
                    finally
                    {
                        _windows.Pop();
                    }
                }

                // With no owner available, this window is pushed and left on the stack, so later
                // dialogs are parented to it.
                if (!setupParent)
                {
                    _windows.Push(windowToShow);
                }

                windows.Show();
                return null;
            }

            if (windowToShow is Microsoft.Win32.CommonDialog dialog)
            {
                _windows.Push(windowToShow);
                var result = dialog.ShowDialog();
                _windows.Pop();
                return result;
            }

            // Any other object type is rejected.
            throw new ArgumentException("Unsupported window type.");
        }

        public object? CurrentWindowOrForm
            => _windows.Count > 0 ? _windows.Peek() : null;

        /// <summary>
        /// The explicit cast throws InvalidCastException when the top of the stack is a Form or
        /// CommonDialog.
        /// </summary>
        public Window? CurrentWindow
            => (Window?)CurrentWindowOrForm;

        /// <summary>
        /// A Stack enumerates top first, so Skip(1) gives the entry just below the top; null when
        /// fewer than two are stacked.
        /// </summary>
        public object? CurrentWindowOwner
            => _windows.Skip(1).FirstOrDefault();

        void SetOwner(Window childWindow)
        {
            if (CurrentWindowOrForm is null)
            {
                return;
            }

            if (CurrentWindowOrForm is Window w)
            {
                childWindow.Owner = w;
            }
            else if (CurrentWindowOrForm is Form f)
            {
                // Setting Owner on the helper sets the WPF window's native owner to the form's
                // handle; the helper object itself is not kept.
                var interopHelper = new WindowInteropHelper(childWindow)
                {
                    Owner = f.Handle
                };
            }
        }
    }
}
