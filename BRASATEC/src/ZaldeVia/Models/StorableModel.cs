using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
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
    public abstract class StorableModel<T> : IPersistProjectData, ICloneable<T>, ICloneable, ISerializable
    {
        /// <summary>
        /// Each implementation reads its fields in the same order its Save writes them. A model
        /// overrides one of the three forms (with dependencies, with extra arguments, or with the
        /// study file alone); the others hand on to it.
        /// </summary>
        public virtual void Load(StudyFile studyFile, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, new object[] { dependencies });
        }

        public virtual void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            Load(studyFile);
        }

        public virtual void Load(StudyFile studyFile)
        {
            Load(studyFile, null, (IDictionary<string, object>) null);
        }

        public virtual void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, new object[] { dependencies });
        }

        public virtual void Save(StudyFile studyFile, params object[] a)
        {
            Save(studyFile);
        }

        public virtual void Save(StudyFile studyFile)
        {
            Save(studyFile, (IDictionary<string, object>) null);
        }

        /// <summary>
        /// The base holds no state of its own; a serializable model writes its fields here and
        /// reads them back in its (SerializationInfo, StreamingContext) constructor.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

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
