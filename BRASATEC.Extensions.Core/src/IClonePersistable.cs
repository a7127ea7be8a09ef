/*
 * Declares a typed clone contract that can also take a clone back, with a cleanup flag defaulting
 * to true.
 */
namespace BRASATEC.Extensions.Core
{
    public interface IClonePersistable<T> : ICloneable<T>
    {
        void UpdateFromClone(T clone, bool cleanupClone = true);
    }
}
