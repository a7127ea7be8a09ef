/*
 * Base for dialogs of the current process. Each dialog is found by its window title through UI
 * Automation rather than held as an object. Subclasses set Title and Key through Initialize.
 */
using System;
using System.Text;
using AldeTix.Wcf.Interfaces;

using TestStack.White;
using TestStack.White.UIItems;
using TestStack.White.UIItems.WindowItems;
using TestStack.White.Factory;
using System.Diagnostics;

namespace AldeTix.Wcf.Classes
{
    public abstract class JintSystemDialog : IJintControl
    {
        protected string Title;

        public abstract EJintControlType Type { get; }

        public abstract void PrintInspectReport(StringBuilder builder);

        protected Window Control
        {
            get
            {
                // Attaches to the current process and searches for a window whose title equals
                // Title on every access. NoCache stops the lookup from reusing cached window
                // state.
                return Application.Attach(Process.GetCurrentProcess()).Find(t => t == Title, InitializeOption.NoCache);
            }
        }

        protected void Initialize(string title, string key = null)
        {
            Title = title;
            Key = key;
        }

        public string Key { get; protected set; }
        public string Name
        {
            get
            {
                return Control?.Name;
            }
        }
    }
}
