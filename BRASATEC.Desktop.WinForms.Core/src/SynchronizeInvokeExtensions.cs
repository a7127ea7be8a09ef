using System;
using System.ComponentModel;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// Runs an operation on the thread that owns a control (anything implementing
    /// ISynchronizeInvoke), invoking across threads only when needed. Both paths run synchronously.
    /// </summary>
    public static class SynchronizeInvokeExtensions
    {
        public static T InvokeIfRequired<T>(this ISynchronizeInvoke synchronizeInvoke, Func<T> method)
        {
            return synchronizeInvoke.InvokeRequired ? (T)synchronizeInvoke.Invoke(method, new object[0]) : method();
        }

        public static void InvokeIfRequired(this ISynchronizeInvoke synchronizeInvoke, Action method)
        {
            if (synchronizeInvoke.InvokeRequired)
                synchronizeInvoke.Invoke(method, new object[0]);
            else
                method();
        }
    }
}
