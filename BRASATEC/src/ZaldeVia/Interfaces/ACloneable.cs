/*
 * Subclasses supply the typed Clone, and the non-generic ICloneable.Clone forwards to it,
 * returning the same result as object.
 */
using System;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Interfaces
{
    abstract internal class ACloneable : ICloneable<ACloneable>, System.ICloneable
    {
        public abstract ACloneable Clone();

        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
