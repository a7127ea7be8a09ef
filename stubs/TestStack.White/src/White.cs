// Stand-in for TestStack.White: UI automation over the WinForms forms open in this process.
// A window is an open Form found by its title; its items are found by automation id (the
// control's Name, as UI Automation reports it for WinForms), class name or text.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using TestStack.White.Factory;
using TestStack.White.UIItems;
using TestStack.White.UIItems.Finders;
using TestStack.White.UIItems.WindowItems;

namespace TestStack.White
{
    /// <summary>
    /// An application attached to by process; only the current process can be reached.
    /// </summary>
    public class Application
    {
        private Application(Process process) => Process = process;

        public Process Process { get; }

        public static Application Attach(Process process)
        {
            if (process.Id != Process.GetCurrentProcess().Id)
                throw new NotSupportedException("Only the current process can be attached to.");
            return new Application(process);
        }

        /// <summary>
        /// The first open window whose title matches, or null.
        /// </summary>
        public Window Find(Predicate<string> match, InitializeOption option)
        {
            var form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => UIItem.OnUiThread(f, () => match(f.Text)));
            return form == null ? null : new Window(form);
        }

        public List<Window> GetWindows() =>
            System.Windows.Forms.Application.OpenForms.Cast<Form>().Select(f => new Window(f)).ToList();
    }
}

namespace TestStack.White.Factory
{
    public class InitializeOption
    {
        public static InitializeOption NoCache { get; } = new InitializeOption();

        public static InitializeOption WithCache { get; } = new InitializeOption();
    }
}

namespace TestStack.White.UIItems.Finders
{
    /// <summary>
    /// Conditions on automation id, class name and text; all set conditions must hold.
    /// </summary>
    public class SearchCriteria
    {
        private string _automationId;
        private string _className;
        private string _text;

        public static SearchCriteria ByAutomationId(string id) => new SearchCriteria { _automationId = id };

        public static SearchCriteria ByClassName(string className) => new SearchCriteria { _className = className };

        public static SearchCriteria ByText(string text) => new SearchCriteria { _text = text };

        public SearchCriteria AndAutomationId(string id)
        {
            _automationId = id;
            return this;
        }

        public SearchCriteria AndByClassName(string className)
        {
            _className = className;
            return this;
        }

        public SearchCriteria AndByText(string text)
        {
            _text = text;
            return this;
        }

        /// <summary>
        /// Class names match here as a case-insensitive substring of the control's .NET type name,
        /// whereas TestStack.White compares the UI Automation class name, which for WinForms
        /// controls is the window class rather than the .NET type.
        /// </summary>
        internal bool Matches(Control control) =>
            (_automationId == null || control.Name == _automationId)
            && (_className == null || control.GetType().Name.IndexOf(_className, StringComparison.OrdinalIgnoreCase) >= 0)
            && (_text == null || control.Text == _text);
    }
}

namespace TestStack.White.UIItems
{
    /// <summary>
    /// A control of a window. Every access runs on the control's UI thread.
    /// </summary>
    public class UIItem
    {
        public Control Control { get; internal set; }

        public string Name => OnUiThread(Control, () => Control.Text);

        public string Id => OnUiThread(Control, () => Control.Name);

        public bool Enabled => OnUiThread(Control, () => Control.Enabled);

        public bool Visible => OnUiThread(Control, () => Control.Visible);

        /// <summary>
        /// No input is simulated here: IButtonControl gets PerformClick and any other control has
        /// its protected OnClick called by reflection, so mouse-down and mouse-up events never
        /// fire, whereas TestStack.White moves the mouse pointer and clicks.
        /// </summary>
        public virtual void Click() => OnUiThread(Control, () => { Control.Focus(); return InvokeOnClick(Control); });

        private static bool InvokeOnClick(Control control)
        {
            if (control is IButtonControl button)
                button.PerformClick();
            else
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(control, new object[] { EventArgs.Empty });
            return true;
        }

        internal static T OnUiThread<T>(Control control, Func<T> func) =>
            control.InvokeRequired ? (T)control.Invoke(func) : func();
    }

    public class Button : UIItem
    {
    }

    public class TextBox : UIItem
    {
        public string BulkText
        {
            get => OnUiThread(Control, () => Control.Text);
            set => OnUiThread(Control, () => Control.Text = value);
        }

        public string Text
        {
            get => BulkText;
            set => BulkText = value;
        }
    }

    public class Label : UIItem
    {
        public string Text => OnUiThread(Control, () => Control.Text);
    }
}

namespace TestStack.White.UIItems.ListBoxItems
{
    public class ListItem : UIItem
    {
        internal ListItem(string text) => Text = text;

        public string Text { get; }

        public override bool Equals(object obj) => obj is ListItem other && other.Text == Text;

        public override int GetHashCode() => Text?.GetHashCode() ?? 0;
    }

    public class ComboBox : UIItem
    {
        private System.Windows.Forms.ComboBox Box => (System.Windows.Forms.ComboBox)Control;

        public List<ListItem> Items => OnUiThread(Control, () => Box.Items.Cast<object>().Select(i => new ListItem(Box.GetItemText(i))).ToList());

        public ListItem SelectedItem => OnUiThread(Control, () => Box.SelectedIndex < 0 ? null : new ListItem(Box.GetItemText(Box.SelectedItem)));

        public void Select(int index) => OnUiThread(Control, () => Box.SelectedIndex = index);

        public void Select(string text) => OnUiThread(Control, () => Box.SelectedIndex = Box.FindStringExact(text));
    }
}

namespace TestStack.White.UIItems.WindowItems
{
    /// <summary>
    /// An open form.
    /// </summary>
    public class Window : UIItem
    {
        internal Window(Form form) => Control = form;

        public string Title => Name;

        /// <summary>
        /// The first control of the window that meets the criteria and maps to T, or null.
        /// </summary>
        public T Get<T>(SearchCriteria criteria) where T : UIItem, new() =>
            OnUiThread(Control, () => Descendants(Control).Where(c => Fits<T>(c) && criteria.Matches(c)).Select(Wrap<T>).FirstOrDefault());

        /// <summary>
        /// The first control of type T whose automation id or text is the given name.
        /// </summary>
        public T Get<T>(string primaryIdentification) where T : UIItem, new() =>
            OnUiThread(Control, () => Descendants(Control).Where(c => Fits<T>(c) && (c.Name == primaryIdentification || c.Text == primaryIdentification)).Select(Wrap<T>).FirstOrDefault());

        public void Close() => OnUiThread(Control, () => { ((Form)Control).Close(); return true; });

        private static T Wrap<T>(Control control) where T : UIItem, new() => new T { Control = control };

        /// <summary>
        /// T maps to a WinForms base class only for the four wrapper types listed, and for any
        /// other T every control fits, whereas TestStack.White filters by the UI Automation control
        /// type of T.
        /// </summary>
        private static bool Fits<T>(Control control)
        {
            if (typeof(T) == typeof(Button))
                return control is ButtonBase;
            if (typeof(T) == typeof(TextBox))
                return control is TextBoxBase;
            if (typeof(T) == typeof(ListBoxItems.ComboBox))
                return control is System.Windows.Forms.ComboBox;
            if (typeof(T) == typeof(Label))
                return control is System.Windows.Forms.Label;
            return true;
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
