/*
 * Hosts a Windows Forms control in WPF and keeps keyboard focus and Alt-key mnemonics working
 * across the two frameworks. Once the host window is built, each non-null Child assignment finds
 * the root of the child's Parent chain and registers a DialogCharMessageFilter on the Windows
 * Forms message loop. That filter passes WM_SYSCHAR messages for windows that are not Windows
 * Forms controls to the root control's PreProcessMessage, and tells WPF that focus is inside the
 * host when that call handles the message. When focus arrives from a WPF menu, focus is moved down
 * to the deepest active Windows Forms control. Dispose unregisters the filter.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;

namespace Interop
{
    public class WorkaroundWindowsFormsHost : WindowsFormsHost
    {
        /// <summary>
        /// Root of the hosted child's Parent chain, or null until a child is set; read by the
        /// message filter and by focus restoration.
        /// </summary>
        internal Control windowsFormsAdapter;
        DialogCharMessageFilter messageFilter;

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            HandleRef result = base.BuildWindowCore(hwndParent);
            // The handler is subscribed here, so it exists only after the host's window has been
            // created.
            ChildChanged +=
                (s, ev) =>
                {
                    if (Child != null)
                    {
                        // For example, if Child is a TextBox inside a Panel whose Parent is null,
                        // the Panel is stored.
                        windowsFormsAdapter = this.FindWindowsFormsAdapter(Child);
                        this.messageFilter = new DialogCharMessageFilter(this);
                        System.Windows.Forms.Application.AddMessageFilter(this.messageFilter);
                    }
                };
            return result;
        }

        public override bool TabInto(TraversalRequest request)
        {
            bool base_ret = base.TabInto(request);
            // When tabbing lands on the host as the first element and the base accepts it, WPF's
            // logical focus is moved to the host.
            if (base_ret && request.FocusNavigationDirection == FocusNavigationDirection.First)
            {
                NotifyFocusWithinHost();
            }
            return base.TabInto(request);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the filter stops the application message loop from sending messages to
                // this host after disposal.
                System.Windows.Forms.Application.RemoveMessageFilter(this.messageFilter);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Acts only when focus moves onto the host from a Menu or MenuItem; every other focus
        /// change gets the base behaviour.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus == this)
            {
                if (e.OldFocus is System.Windows.Controls.MenuItem || e.OldFocus is System.Windows.Controls.Menu)
                {
                    if (this.windowsFormsAdapter != null)
                    {
                        ContainerControl container = this.windowsFormsAdapter as ContainerControl;
                        if (container != null)
                        {
                            if (container.ActiveControl != null)
                            {
                                this.FocusActiveControl(container.ActiveControl);
                            }
                            else
                            {
                                this.FocusInternal(container);
                            }
                        }
                        else
                        {
                            this.FocusInternal(this.windowsFormsAdapter);
                        }
                    }
                }
            }
        }

        internal void NotifyFocusWithinHost()
        {
            DependencyObject focus_scope = GetFocusScopeForElement(this);
            // Logical focus in the nearest focus scope is set only when the host is not already
            // the focused element.
            if (focus_scope != null && FocusManager.GetFocusedElement(this) != this)
            {
                FocusManager.SetFocusedElement(focus_scope, this);
            }
        }

        private static DependencyObject GetFocusScopeForElement(DependencyObject element)
        {
            // Walks up the visual tree and returns null if no ancestor is a focus scope.
            while (element != null && !FocusManager.GetIsFocusScope(element))
            {
                element = VisualTreeHelper.GetParent(element);
            }
            return element;
        }

        private void FocusInternal(Control control)
        {
            // BeginInvoke queues the focus call on the control's message loop, so it runs after
            // the current focus change completes, and CanFocus and ContainsFocus are checked only
            // when it runs.
            control.BeginInvoke(new Action(() =>
            {
                if (control.CanFocus && !control.ContainsFocus)
                {
                    control.Focus();
                }
            }));
        }

        /// <summary>
        /// Follows the ActiveControl chain: for a Form whose ActiveControl is a UserControl whose
        /// ActiveControl is a TextBox, the TextBox is focused. A container with no ActiveControl
        /// leaves target null and nothing is focused.
        /// </summary>
        private void FocusActiveControl(Control control)
        {
            Control target = control;
            while (target != null)
            {
                ContainerControl container = target as ContainerControl;
                if (container != null)
                {
                    target = container.ActiveControl;
                }
                else if (target.CanFocus && !target.ContainsFocus)
                {
                    this.FocusInternal(target);
                    return;
                }
                else
                {
                    break;
                }
            }
            // Reached after a break on a control that cannot take focus or already holds it;
            // FocusInternal then repeats those checks when its queued call runs.
            if (target != null)
            {
                this.FocusInternal(target);
            }
        }

        /// <summary>
        /// Returns the topmost ancestor of the control, or null only when the control itself is
        /// null.
        /// </summary>
        Control FindWindowsFormsAdapter(Control control)
        {
            for (Control current = control; current != null; current = current.Parent)
            {
                if (current.Parent == null)
                {
                    return current;
                }
            }
            return null;
        }
    }




    public class DialogCharMessageFilter : IMessageFilter
    {
        /// <summary>
        /// Window message sent for a character key pressed with Alt, which is how mnemonics arrive.
        /// </summary>
        const int WM_SYSCHAR = 0x0106;

        /// <summary>
        /// A weak reference lets the host be garbage-collected while this filter is still
        /// registered.
        /// </summary>
        System.WeakReference hostWeakRef;
        readonly IntPtr WA_ACTIVE = new IntPtr(1);

        public DialogCharMessageFilter(WorkaroundWindowsFormsHost host)
        {
            this.hostWeakRef = new System.WeakReference(host);
        }

        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            // Only messages for windows that are not Windows Forms controls are considered, such
            // as WPF windows.
            if (Control.FromHandle(m.HWnd) == null && m.Msg == WM_SYSCHAR && this.hostWeakRef.IsAlive)
            {
                WorkaroundWindowsFormsHost host = this.hostWeakRef.Target as WorkaroundWindowsFormsHost;
                if (host != null && host.windowsFormsAdapter != null)
                {
                    // Returning true from PreFilterMessage stops the message from being
                    // dispatched, so a handled mnemonic is not delivered again.
                    bool result = host.windowsFormsAdapter.PreProcessMessage(ref m);
                    if (result)
                    {
                        host.NotifyFocusWithinHost();
                    }
                    return result;
                }
            }
            // Returning false lets the message be dispatched normally.
            return false;
        }
    }
}
