using System;
using System.ComponentModel;

namespace BRASATEC.Application.WinForms
{
    /// <summary>
    /// A helper class that enforces operations on threads through the ISynchronizeInvoke interface
    /// without knowing what the underlying thread is. This class simply ensures that operations and visual
    /// actions occur on the right thread.
    /// </summary>
    public static class SynchronizeInvokeExtensions
    {
        // extension that lives on anything that implements the interface as all controls do
        private static void IfRequired(this ISynchronizeInvoke synchronizeinvoke, Delegate method)
        {
            // Invoke blocks until the delegate has run on the owning thread. On the direct path,
            // DynamicInvoke wraps any exception from the delegate in TargetInvocationException.
            if (synchronizeinvoke.InvokeRequired)
                synchronizeinvoke.Invoke(method, new object[] { });
            else
                method.DynamicInvoke(new object[] { });
        }
        public static T InvokeIfRequired<T>(this ISynchronizeInvoke synchronizeinvoke, Func<T> method)
        {
            // declare a holder for the result. Closures will take care of setting and returning it.
            T result = default(T);
            // Wrapping in an Action lets one path serve both overloads; result can be read
            // afterwards only because both paths run synchronously.
            synchronizeinvoke.IfRequired((Action)(() =>
            {
                result = method();
            }));
            return result;
        }
        public static void InvokeIfRequired(this ISynchronizeInvoke synchronizeinvoke, Action method)
        {
            synchronizeinvoke.IfRequired(method);
        }
    }
}
