/*
 * Holds the parameters for generating a CVA design, plus a DesignId that records, as whole seconds
 * since DateTimeExtensions.PerlEpoch, when those parameters last changed. Each property setter
 * that receives a different value first resets the id to the current time, so any edit marks the
 * design as new. Clone, Load and the DesignId setter assign fields directly, so they keep or set
 * the id as given. Settings are saved one value per line in format 2, and Load also reads format
 * 1, whose order differs. ToDesignerSettings turns the counts and multipliers into legacy
 * generator settings.
 */
using System;
using Newtonsoft.Json;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Design.Cva.Designer.Abstractions;
using BRASATEC.Design.Cva.Designer.Legacy;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CvaDesignSettings : ICloneable<CvaDesignSettings>, ICloneable, IEquatable<CvaDesignSettings>, IPersistProjectData
    {
        /// <summary>
        /// Kept as a time rather than a number; DesignId is derived from it on each read.
        /// </summary>
        private DateTime _designIdDateTime;
        private int _taskCount;
        private CvaTaskType _taskType;
        private int _versionCount;
        private int _designSeed;
        private bool _throwOutObviousTasks;
        private int _taskPoolMultiplier;
        private int _versionPoolMultiplier;

        private const int CurrentFileVersion = 2;

        /// <summary>
        /// A new instance takes the current time as its design id. The task count starts at -1 and
        /// the other values start at fixed defaults.
        /// </summary>
        public CvaDesignSettings()
        {
            _designIdDateTime = DateTime.Now;
            _taskCount = -1;
            _taskType = CvaTaskType.PairwiseComparison;
            _versionCount = 10;
            _designSeed = 1;
            _throwOutObviousTasks = true;
            _taskPoolMultiplier = 10;
            _versionPoolMultiplier = 10;
        }

        public long DesignId
        {
            // The cast truncates, so a time 90.7 seconds after the epoch gives id 90, and setting
            // 90 and reading it back returns 90.
            get { return (long)_designIdDateTime.Subtract(DateTimeExtensions.PerlEpoch).TotalSeconds; }
            set { _designIdDateTime = DateTimeExtensions.PerlEpoch.AddSeconds(value); }
        }

        public int TaskCount
        {
            get { return _taskCount; }
            set
            {
                // The id is renewed only when the value actually changes, so assigning the same
                // value keeps it. Every setter below follows the same pattern.
                if (_taskCount != value)
                {
                    NewDesignID();
                    _taskCount = value;
                }
            }
        }

        public CvaTaskType TaskType
        {
            get { return _taskType; }
            set
            {
                if (_taskType != value)
                {
                    NewDesignID();
                    _taskType = value;
                }
            }
        }

        public int VersionCount
        {
            get { return _versionCount; }
            set
            {
                if (_versionCount != value)
                {
                    NewDesignID();
                    _versionCount = value;
                }
            }
        }

        public int DesignSeed
        {
            get { return _designSeed; }
            set
            {
                if (_designSeed != value)
                {
                    NewDesignID();
                    _designSeed = value;
                }
            }
        }

        public bool ThrowOutObviousTasks
        {
            get { return _throwOutObviousTasks; }
            set
            {
                if (_throwOutObviousTasks != value)
                {
                    NewDesignID();
                    _throwOutObviousTasks = value;
                }
            }
        }

        public int TaskPoolMultiplier
        {
            get { return _taskPoolMultiplier; }
            set
            {
                if (_taskPoolMultiplier != value)
                {
                    NewDesignID();
                    _taskPoolMultiplier = value;
                }
            }
        }

        public int VersionPoolMultiplier
        {
            get { return _versionPoolMultiplier; }
            set
            {
                if (_versionPoolMultiplier != value)
                {
                    NewDesignID();
                    _versionPoolMultiplier = value;
                }
            }
        }

        public void NewDesignID()
        {
            _designIdDateTime = DateTime.Now;
        }

        /// <summary>
        /// Pool sizes are count times multiplier; for example, 10 versions with multiplier 10 give
        /// a version pool of 100, and 12 tasks with multiplier 10 give a task pool of 120.
        /// </summary>
        public CvaLegacyDesignGenerationSettings ToDesignerSettings()
        {
            return new CvaLegacyDesignGenerationSettings
            {
                VersionCount = VersionCount,
                TaskCount = TaskCount,
                TaskType = TaskType,
                VersionPoolSize = VersionCount*VersionPoolMultiplier,
                TaskPoolSize = TaskCount*TaskPoolMultiplier,
                ThrowOutObvious = ThrowOutObviousTasks,
                RandomSeed = DesignSeed
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Copies the private fields directly instead of going through the setters, which would
        /// call NewDesignID. As a result, the copy keeps the original's DesignId.
        /// </summary>
        public CvaDesignSettings Clone()
        {
            return new CvaDesignSettings
            {
                _designIdDateTime = _designIdDateTime,
                _taskCount = _taskCount,
                _taskType = _taskType,
                _versionCount = _versionCount,
                _designSeed = _designSeed,
                _throwOutObviousTasks = _throwOutObviousTasks,
                _taskPoolMultiplier = _taskPoolMultiplier,
                _versionPoolMultiplier = _versionPoolMultiplier
            };
        }

        /// <summary>
        /// Compares every generation parameter but not DesignId, so two instances made at different
        /// times with the same values are equal; a null argument gives false.
        /// </summary>
        public bool Equals(CvaDesignSettings other)
        {
            return other != null && other.TaskCount == TaskCount && other.TaskType == TaskType &&
                   other.VersionCount == VersionCount && other.DesignSeed == DesignSeed &&
                   other.ThrowOutObviousTasks == ThrowOutObviousTasks &&
                   other.TaskPoolMultiplier == TaskPoolMultiplier &&
                   other.VersionPoolMultiplier == VersionPoolMultiplier;
        }

        /// <summary>
        /// Reads the format number and refuses older formats unless the reader agrees to convert.
        /// It then picks a reader for that format and runs it. Fields are assigned directly so
        /// loading does not renew the id, and DesignId is set from the stored seconds.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            //if the file version is out of date and the user doesn't want to convert, throw exception
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action readSettings;

            // Format 1 lists the values in a different order, ends with the id and has one extra
            // boolean that is read and discarded. Any format other than 1 or 2, including a newer
            // one, throws InvalidFileVersionException.
            switch (fileVersion)
            {
                case 1:
                    readSettings = () =>
                                         {
                                             // read file with the old file version
                                            _throwOutObviousTasks = reader.ReadLineBoolean();
                                            _taskType = (CvaTaskType)reader.ReadLineInt32();
                                            _designSeed = reader.ReadLineInt32();
                                            _taskCount = reader.ReadLineInt32();
                                            _versionCount = reader.ReadLineInt32();
                                            _taskPoolMultiplier = reader.ReadLineInt32();
                                            _versionPoolMultiplier = reader.ReadLineInt32();
                                            reader.ReadLineBoolean();
                                            DesignId = Int64.Parse(reader.ReadLine());
                                         };
                    break;
                case 2:
                    readSettings = () =>
                                         {
                                             // read file with the current file version
                                            DesignId = Int64.Parse(reader.ReadLine());
                                            _taskCount = reader.ReadLineInt32();
                                            _taskType = (CvaTaskType)reader.ReadLineInt32();
                                            _versionCount = reader.ReadLineInt32();
                                            _designSeed = reader.ReadLineInt32();
                                            _throwOutObviousTasks = reader.ReadLineBoolean();
                                            _taskPoolMultiplier = reader.ReadLineInt32();
                                            _versionPoolMultiplier = reader.ReadLineInt32();
                                         };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            readSettings();
        }

        /// <summary>
        /// Writes the format number and then the values in exactly the order case 2 of Load reads
        /// them, so the two must change together.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(DesignId.ToString());
            writer.WriteLine(_taskCount);
            writer.WriteLine((int)_taskType);
            writer.WriteLine(_versionCount);
            writer.WriteLine(_designSeed);
            writer.WriteLine(_throwOutObviousTasks);
            writer.WriteLine(_taskPoolMultiplier);
            writer.WriteLine(_versionPoolMultiplier);
        }
    }
}
