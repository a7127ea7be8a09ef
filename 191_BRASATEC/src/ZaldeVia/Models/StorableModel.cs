using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// This class only exists to provide an implementation of ICloneable.Clone(). Refactor for simplification.
    /// </summary>
    [Obsolete("This class only exists to provide an implementation of ICloneable.Clone(). Refactor for simplification.")]
    public abstract class StorableModel<T> : IPersistProjectData, ICloneable<T>, ICloneable
    {
        /// <summary>
        /// Each implementation reads its fields in the same order its Save writes them.
        /// </summary>
        public abstract void Load(StudyFile studyFile, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies);

        public abstract void Save(StudyFile studyFile, IDictionary<string, object> dependencies);

        public abstract T Clone();
        /// <summary>
        /// The non-generic ICloneable.Clone hands back the typed Clone result as an object, so both
        /// interfaces yield the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
