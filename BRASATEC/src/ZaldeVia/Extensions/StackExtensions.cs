/*
 * Peeks a stack, giving the type's default instead of throwing when the stack is empty.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class StackExtensions
    {
        public static T PeekOrDefault<T>(this Stack<T> s)
            => s.Count == 0 ? default : s.Peek();
    }
}
