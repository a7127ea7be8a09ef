/*
 * Narrows System.ICloneable so Clone returns T instead of object, hiding the untyped member.
 */
namespace BRASATEC.Extensions.Core
{
    using System;

    public interface ICloneable<T> : ICloneable
    {
        new T Clone();
    }
}
