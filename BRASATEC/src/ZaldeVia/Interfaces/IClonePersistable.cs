/*
 * Typed Clone hides the untyped ICloneable.Clone through new; UpdateFromClone takes back edits.
 */
using System;

namespace BRASATEC.ZaldeVia.Interfaces
{
  public interface ICloneable<T> : System.ICloneable
  {
    new T Clone();
  }

  public interface IClonePersistable<T> : ICloneable<T>
  {
    void UpdateFromClone(T clone, bool cleanupClone = true);
  }
}
