using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Extensions to the stack type.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class StackExtensions
    {
        /// <summary>
        /// Returns the item on the top of the stack or the default of the stack
        /// type -- valid for struct and null stack types.
        /// </summary>
        /// <typeparam name="T">The type of the items on the stack.</typeparam>
        /// <param name="stack">The stack</param>
        /// <returns>The top-most item of the stack or the default for the item if there are no items on the stack.</returns>
        public static T PeekOrDefault<T>(this Stack<T> stack)
        {
            // Count is checked first because Peek throws on an empty stack. An empty stack gives
            // default(T).
            return (stack.Count != 0) ? stack.Peek() : default(T);
        }

        /// <summary>
        /// Pushes all items onto the stack.
        /// </summary>
        /// <typeparam name="T">The type of the items to put on the stack.</typeparam>
        /// <param name="stack">The stack.</param>
        /// <param name="items">The items to be placed on the stack.</param>
        public static void PushAll<T>(this Stack<T> stack, IEnumerable<T> items)
        {
            foreach (T t in items)
            {
                // The items are pushed in order, so the last item ends up on top and is popped
                // first.
                stack.Push(t);
            }
        }
    }
}
