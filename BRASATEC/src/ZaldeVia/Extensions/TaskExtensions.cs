using System.Reflection;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Reads the framework's non-public Task.IsDisposed property by reflection.
        /// </summary>
        public static bool IsDisposed(this Task t)
        {
            // Get instance property from internal Task type
            PropertyInfo pi = typeof(Task).GetProperty("IsDisposed", BindingFlags.Instance | BindingFlags.NonPublic);

            // If accessor is not found, Task type has probably changed, stop reflecting it.
            if (pi == null)
                return false;

            // Invoke accessor
            return (bool)pi.GetValue(t, null);
        }

        /// <summary>
        /// Looks the property up on the base Task type, because it is declared there rather than on
        /// Task&lt;TResult&gt;.
        /// </summary>
        public static bool IsDisposed<TResult>(this Task<TResult> t)
        {
            // Get instance property from internal Task type
            PropertyInfo pi = typeof(Task).GetProperty("IsDisposed", BindingFlags.Instance | BindingFlags.NonPublic);

            // If accessor is not found, Task type has probably changed, stop reflecting it.
            if (pi == null)
                return false;

            // Invoke accessor
            return (bool)pi.GetValue(t, null);
        }
    }
}
