/*
 * Base for script-facing wrappers of WinForms controls: a subclass calls Initialize with its
 * control, and Key, Name and Enabled then read from that control through InvokeIfRequired.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;

namespace AldeTix.Wcf.Classes
{
    public abstract class BaseJintWinFormsControl<TJintControl> : IJintControl where TJintControl : Control
    {
        public abstract EJintControlType Type { get; }
        public TJintControl Control { get; protected set; }
        protected void Initialize(TJintControl control, string key = null)
        {
            this.Control = control;
            // Control must be assigned first because Name reads from it; without an explicit key,
            // the control's name becomes the key.
            this.Key = key ?? this.Name;
        }

        public string Key { get; protected set; }

        public bool Enabled
        {
            get { return Control.InvokeIfRequired(() => Control.Enabled); }
        }

        public string Name
        {
            get { return Control.InvokeIfRequired(() => Control.Name); }
        }

        public abstract void PrintInspectReport(StringBuilder builder);
    }
}
