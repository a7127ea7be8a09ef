/*
 * Wraps a WPF Window and a WPF TabControl so script code can read and change them by name. Every
 * property and method runs its work inside a lambda passed to Control.InvokeIfRequired. Each
 * wrapper's constructor calls Initialize, which stores the control and then the key, so the
 * wrapper is usable only after construction. Window setters focus the window first, and size and
 * state changes are skipped on windows that cannot be resized. PrintInspectReport writes fixed
 * help text describing the script-facing members, with the key as the only variable part.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using AldeTix.Wcf.Interfaces;

#pragma warning disable CA1822
#pragma warning disable CA1724

namespace AldeTix.Wcf.Classes
{
    /// <summary>
    /// Control and Key have protected setters and are assigned only through Initialize, so each
    /// subclass constructor must call it before any other member is used; until then Control is
    /// null.
    /// </summary>
    public abstract class BaseJintWPFControl<TJintControl> : IJintControl
        where TJintControl : System.Windows.Controls.Control
    {
        public abstract EJintControlType Type { get; }

        public abstract void PrintInspectReport(StringBuilder builder);

        public TJintControl Control { get; protected set; }

        protected void Initialize(TJintControl control, string? key = null)
        {
            // Control has to be set before Key, because the fallback key reads Name, which reads
            // Control.Name.
            Control = control;
            // With a null key the control's own name becomes the key, e.g. a window named
            // "MainWin" gets Key "MainWin".
            Key = key ?? Name;
        }

        public string Key { get; protected set; }

        public bool Enabled => Control.InvokeIfRequired(() => Control.IsEnabled);

        public string Name => Control.InvokeIfRequired(() => Control.Name);
    }

    public class JintWindow : BaseJintWPFControl<Window>
    {
        public JintWindow(Window window, string? key = null)
        {
            this.Initialize(window, key);
        }

        // Properties
        public override EJintControlType Type => EJintControlType.FORM;

        /// <summary>
        /// Read-only here, so scripts can query the title but not change it.
        /// </summary>
        public string? Title
        {
            get => Control.InvokeIfRequired(() => Control.Title);
        }

        /// <summary>
        /// Position setters have no ResizeMode check, so a fixed-size window can still be moved.
        /// </summary>
        public double Top {
            get => Control.InvokeIfRequired(() => Control.Top);
            set => Control.InvokeIfRequired(() =>
                {
                    Control.Focus();
                    Control.Top = value;
                });
        }

        public double Left {
            get => Control.InvokeIfRequired(() => Control.Left);
            set => Control.InvokeIfRequired(() =>
            {
                Control.Focus();
                Control.Left = value;
            });
        }

        /// <summary>
        /// Goes through Resize with the current width, so the NoResize check in Resize applies and
        /// the setter does nothing on a fixed-size window.
        /// </summary>
        public double Height
        {
            get => Control.InvokeIfRequired(() => Control.Height);
            set => Control.InvokeIfRequired(() =>
            {
                Control.Focus();
                this.Resize(Control.Width, value);
            });
        }

        public double Width
        {
            get => Control.InvokeIfRequired(() => Control.Width);
            set => Control.InvokeIfRequired(() =>
            {
                Control.Focus();
                this.Resize(value, Control.Height);
            });
        }

        /// <summary>
        /// Setting false always restores Normal, even if the window was maximized, e.g. a maximized
        /// window with Minimized = false ends up Normal.
        /// </summary>
        public bool Minimized
        {
            get => Control.InvokeIfRequired(() =>  Control.WindowState == WindowState.Minimized);
            set => this.SetWindowState(value ? WindowState.Minimized : WindowState.Normal);
        }

        public bool Maximized
        {
            get => Control.InvokeIfRequired(() => Control.WindowState == WindowState.Maximized);
            set => this.SetWindowState(value ? WindowState.Maximized : WindowState.Normal);
        }

        /// <summary>
        /// Unlike the Minimized and Maximized setters, this sets the state with no ResizeMode or
        /// WindowStyle check.
        /// </summary>
        public void Normalize() => Control.InvokeIfRequired(() =>
        {
            Control.Focus();
            Control.WindowState = WindowState.Normal;
        });

        /// <summary>
        /// Only ResizeMode.NoResize blocks the change; CanMinimize and the other modes still
        /// resize, and a blocked call returns without an error.
        /// </summary>
        public void Resize(double width, double height) => Control.InvokeIfRequired(() =>
        {
            if (Control.ResizeMode != ResizeMode.NoResize)
            {
                Control.Focus();
                Control.Width = width;
                Control.Height = height;
            }
        });

        /// <summary>
        /// The int coordinates are widened to double for Left and Top.
        /// </summary>
        public void SetDesktopLocation(int x, int y) => Control.InvokeIfRequired(() =>
        {
            Control.Focus();
            Control.Left = x;
            Control.Top = y;
        });

        // Report
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"Form(\"{Key}\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine($"        Height - integer: Get or set the height of the form in pixels");
            builder.AppendLine($"                          The height cannot be set less than the form's mimimum height");
            builder.AppendLine($"                          Setting this property is not allowed on fixed size forms");
            builder.AppendLine($"        Left - integer: Get or set the distance between the left edge of the form and the left edge of its container");
            builder.AppendLine($"        Maximized - boolean: Get or set whether the form is maximized or not");
            builder.AppendLine($"                    Setting this property is not allowed on fixed size forms");
            builder.AppendLine($"        Minimized - boolean: Get or set whether the form is minimized or not");
            builder.AppendLine($"                    Setting this property is not allowed on fixed size forms");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        Top - integer: Get or set the distance between the top edge of the form and the top edge of its container");
            builder.AppendLine($"        Type - string: Get the control type (FORM)");
            builder.AppendLine($"        Title - string: Get the text displayed in the form title");
            builder.AppendLine($"        Width - integer: Get or set the height of the form in pixels");
            builder.AppendLine($"                         The width cannot be set less than the form's mimimum width");
            builder.AppendLine($"\t\t\t\t\t\t Setting this property is not allowed on fixed size forms\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine($"        Normalize(void) - void: Make the form neither maximized or minimized");
            builder.AppendLine($"        Resize(width: integer, height: integer) - void: Resize the form to have the new width and height");
            builder.AppendLine($"\t\t\t\t\t   The width and height cannot be set less than the form's mimimums");
            builder.AppendLine($"\t\t\t\t\t   This method does nothing on fixed size forms");
            builder.AppendLine($"        SetDesktopLocation(x: integer, y: integer) - void: Sets the location of the form in desktop coordinates");
        }

        /// <summary>
        /// A window that cannot be resized or has WindowStyle.None keeps its current state, and the
        /// call is silently ignored.
        /// </summary>
        private void SetWindowState(WindowState state) => Control.InvokeIfRequired(() =>
        {
            if (Control.ResizeMode != ResizeMode.NoResize && Control.WindowStyle != WindowStyle.None)
                Control.WindowState = state;
        });
    }

    /// <summary>
    /// Selection setters on this wrapper do nothing while the tab control is disabled.
    /// </summary>
    public class JintWPFTabControl : BaseJintWPFControl<System.Windows.Controls.TabControl>
    {
        public JintWPFTabControl(System.Windows.Controls.TabControl tabcontrol, string? key = null)
        {
            this.Initialize(tabcontrol, key);
        }

        /// <summary>
        /// The index is handed to WPF unchanged, so range handling is left to TabControl itself.
        /// </summary>
        public int SelectedIndex
        {
            get => Control.InvokeIfRequired(() => Control.SelectedIndex);
            set =>
                Control.InvokeIfRequired(() =>
                {
                    if (Control.IsEnabled)
                    {
                        Control.Focus();
                        Control.SelectedIndex = value;
                    }
                });
        }

        public string? SelectedTab
        {
            // Gives "" when nothing is selected or the selected item is not a TabItem.
            get => Control.InvokeIfRequired(() => (Control.SelectedItem as TabItem)?.Header.ToString() ?? "");
            set =>
                Control.InvokeIfRequired(() =>
                {
                    if (Control.IsEnabled)
                    {
                        Control.Focus();
                        // Every item must be a TabItem for Cast to succeed; the header text must
                        // match exactly, and with no match the first item is selected, e.g.
                        // "Missing" selects tab 0.
                        Control.SelectedItem = Control.Items.Cast<TabItem>().FirstOrDefault(t => t.Header?.ToString() == value) ?? Control.Items[0];
                    }
                });
        }

        /// <summary>
        /// Reports 0 if Items is null.
        /// </summary>
        public int TabCount => Control.InvokeIfRequired(() => Control.Items?.Count ?? 0);

        /// <summary>
        /// Both overloads go through the property setters, so they share the enabled check and the
        /// first-tab fallback.
        /// </summary>
        public void SelectTab(string tabText) => SelectedTab = tabText;

        public void SelectTab(int index) => SelectedIndex = index;

        // Properties
        public override EJintControlType Type => EJintControlType.TABCONTROL;

        // Report
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"TabControl(\"{Key}\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        SelectedIndex - integer: Gets or sets the index of the currently selected tab");
            builder.AppendLine($"        SelectedTab - string: Gets or sets the selected tab with the given text");
            builder.AppendLine($"        Text - string: Get the text displayed in the button");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine($"        SelectTab(tabtext: string) - void: Select the tab with the given text");
            builder.AppendLine($"        SelectTab(index: integer) - void: Select the tab with the given index");
        }
    }
}
