using System;
using System.Collections.Generic;
using System.Diagnostics;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application
{
    using System.Linq;

    /// <summary>
    /// Manages a list of recently-used files stored for persistence.
    /// </summary>
    public class RecentlyUsedMenu : IRecentlyUsedMenu
    {
        private const string FormsSettingsNumber = "Number_Recent_Studies";
        private const string FormsSettingsRecent = "Recent_Studies";

        private readonly ILighthouseApplicationSettings _applicationSettings;
        /// <summary>
        /// The persisted array always has exactly this many slots, padded with empty strings.
        /// </summary>
        private readonly int _maximumRecentlyUsed = 10; // Maximum size of recently used list
        private List<string> _recentlyUsed = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentlyUsedMenu"/> class.
        /// </summary>
        /// <param name="applicationSettings">The settings database to use when storing the information.</param>
        public RecentlyUsedMenu(ILighthouseApplicationSettings applicationSettings)
        {
            _applicationSettings = applicationSettings;
            Load();
        }

        #region IRecentlyUsedMenu Members

        /// <summary>
        /// Gets the recently used.
        /// </summary>
        public IList<string> GetRecentlyUsed()
        {
            // This returns the live list, so callers see later changes and can change it
            // themselves.
            return _recentlyUsed;
        }

        /// <summary>
        /// Adds the recently used.
        /// </summary>
        /// <param name="file">The file.</param>
        public void AddRecentlyUsed(string file)
        {
            // Removing first keeps a file that is re-added from appearing twice and moves it to
            // the top.
            _recentlyUsed.Remove(file);
            // At the cap the oldest entry, at the end, is dropped before inserting, so the list
            // never exceeds ten.
            if (_recentlyUsed.Count == _maximumRecentlyUsed)
            {
                _recentlyUsed.RemoveAt(_maximumRecentlyUsed - 1);
            }

            _recentlyUsed.Insert(0, file);
            Save();
        }

        /// <summary>
        /// Removes the recently used.
        /// </summary>
        /// <param name="file">The file.</param>
        public void RemoveRecentlyUsed(string file)
        {
            // Saves only when something was actually removed.
            if (_recentlyUsed.Remove(file))
            {
                Save();
            }
        }

        /// <summary>
        /// Renames the recently used.
        /// </summary>
        /// <param name="oldFile">The old file.</param>
        /// <param name="newFile">The new file.</param>
        public void RenameRecentlyUsed(string oldFile, string newFile)
        {
            for (var i = 0; i < _recentlyUsed.Count; i++)
            {
                // Only the first match is renamed; the ordinal comparison is case-sensitive, so a
                // path differing in case is left alone.
                if (_recentlyUsed[i] == oldFile)
                {
                    _recentlyUsed[i] = newFile;
                    Save();

                    return;
                }
            }
        }

#endregion

        /// <summary>
        /// Loads project names from database
        /// </summary>
        private void Load()
        {
            try
            {
                // Reloads so the read reflects what is stored now; on any failure the list stays
                // empty and the error is only traced.
                _applicationSettings.Load();

                // Empty padding slots written by Save are filtered out here, and the default gives
                // an empty list when nothing was stored.
                _recentlyUsed = _applicationSettings
                    .GetSetting<string[]>(FormsSettingsRecent, new string[_maximumRecentlyUsed])
                    .Where(s => !string.IsNullOrEmpty(s))
                    .ToList();
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} - Recently used menu failed to load. {1}", DateTime.Now, e));
            }
        }

        private void Save()
        {
            try
            {
                // Reloads before writing so other settings saved elsewhere are not overwritten
                // with stale values.
                _applicationSettings.Load();

                _applicationSettings.SetSetting(FormsSettingsNumber, _maximumRecentlyUsed);

                var savedIds = new List<string>(_recentlyUsed);
                // Pads to the fixed size so old entries in unused slots are replaced by empty
                // strings.
                for (var i = _recentlyUsed.Count; i < _maximumRecentlyUsed; i++)
                {
                    savedIds.Add(string.Empty);
                }

                _applicationSettings.SetSetting(FormsSettingsRecent, savedIds.ToArray());

                _applicationSettings.Save();
            }
            catch (Exception e)
            {
                // Failures are traced, not thrown, so the in-memory list can drift from what is
                // stored.
                Trace.WriteLine(string.Format("{0} - Recently used menu failed to save. {1}", DateTime.Now, e));
            }
        }
    }
}
