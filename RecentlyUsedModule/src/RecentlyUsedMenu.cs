/*
 * Keeps a newest-first list of file paths, capped at ten, and stores it through a forms settings
 * store. The constructor loads the list once, and each later change reloads the store, writes the
 * list padded to the fixed length, and saves it. Load and save failures are only written to the
 * trace output, so the in-memory list stays usable either way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Shared.FormSettings;

namespace RecentlyUsedModule
{
    public interface IRecentlyUsedMenu
    {
        IList<string> GetRecentlyUsed();
        void AddRecentlyUsed(string file);
        void RemoveRecentlyUsed(string file);
        void RenameRecentlyUsed(string oldFile, string newFile);
    }

    public class RecentlyUsedMenu : IRecentlyUsedMenu
    {
        private const string formsSettingsNumber = "Number_Recent_Studies";
        private const string formsSettingsRecent = "Recent_Studies";

        private readonly IFormsSettings formsSettings;
        private int maximumRecentlyUsed = 10;

        private IList<string> recentlyUsed = new List<string>();

        public RecentlyUsedMenu(IFormsSettings formsSettings)
        {
            this.formsSettings = formsSettings;
            Load();
        }

        public IList<string> GetRecentlyUsed()
        {
            // The live list itself is returned, so callers see later changes, and edits they make
            // directly are not saved.
            return recentlyUsed;
        }

        public void AddRecentlyUsed(string file)
        {
            // Removing any existing copy first moves a re-added file to the front instead of
            // duplicating it.
            recentlyUsed.Remove(file);
            // With ten entries, the one at index 9 is dropped before the insert, so the count
            // stays at ten.
            if (recentlyUsed.Count == maximumRecentlyUsed)
                recentlyUsed.RemoveAt(maximumRecentlyUsed - 1);
            recentlyUsed.Insert(0, file);
            Save();
        }

        public void RemoveRecentlyUsed(string file)
        {
            if (recentlyUsed.Remove(file))
                Save();
        }

        public void RenameRecentlyUsed(string oldFile, string newFile)
        {
            // Only the first match is renamed, and Save runs only when a match is found.
            for (var i = 0; i < recentlyUsed.Count; ++i)
                if (recentlyUsed[i] == oldFile)
                {
                    recentlyUsed[i] = newFile;
                    Save();
                    return;
                }
        }

        private void Load()
        {
            try
            {
                formsSettings.Load();
                // The default array holds only empty entries, which the filter drops, giving an
                // empty list; the same filter strips the padding written by Save.
                recentlyUsed = formsSettings.GetSetting(formsSettingsRecent, new string[maximumRecentlyUsed])
                    .Where(s => !string.IsNullOrEmpty(s)).ToList();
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
                formsSettings.Load();
                formsSettings.SetSetting(formsSettingsNumber, maximumRecentlyUsed);
                var studies = new List<string>(recentlyUsed);
                // Three entries, for example, get seven empty strings added, filling all ten
                // slots.
                for (var i = recentlyUsed.Count; i < maximumRecentlyUsed; ++i) studies.Add(string.Empty);

                formsSettings.SetSetting(formsSettingsRecent, studies.ToArray());
                formsSettings.Save();
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} - Recently used menu failed to save. {1}", DateTime.Now, e));
            }
        }
    }
}
