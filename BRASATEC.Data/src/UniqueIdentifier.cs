using System;

namespace BRASATEC
{
    public static class UniqueIdentifier
    {
        /// <summary>
        /// A new name no other call gives, e.g. for a memory-mapped view.
        /// </summary>
        public static string Generate()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
