/*
 * Keeps the state for converting one project from an older file version: whether the user agreed,
 * the notes to show afterwards, a typed cache and the post-conversion events requested.
 * ShouldConvert asks at most once until Reset, and DisplayNotes shows the collected notes when
 * there are any. Reset must run between projects so that one project's answer and notes do not
 * carry over to the next.
 */
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Windows;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ConvertStudyPromptManager : IProjectConversion
    {
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Notes may be added more than once; DisplayNotes passes them through Distinct.
        /// </summary>
        private readonly List<string> _conversionNotes = new List<string>();
        /// <summary>
        /// Values are stored as object and cast back to the requested type on lookup.
        /// </summary>
        private readonly IDictionary<string, object> _conversionCache = new Dictionary<string, object>();
        private readonly List<string> _requestedEvents = new List<string>();

        public bool ConfirmedConvert { get; private set; }
        
        public ConvertStudyPromptManager(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public void Reset()
        {
            _conversionCache.Clear();
            _conversionNotes.Clear();
            ConfirmedConvert = false;
            _requestedEvents.Clear();
        }

        public bool ShouldConvert(string fileName, string fileVersionString)
        {
            // A file already at the current version counts as confirmed and no dialog is shown.
            if (fileVersionString == ZaldeViaConstants.FullVersionPeriods)
            {
                ConfirmedConvert = true;
            }

            // Once the user has confirmed, later calls return true without asking again until
            // Reset.
            if (!ConfirmedConvert)
            {
                var viewModel = new OlderProjectVersionViewModel(fileName, fileVersionString, ZaldeViaConstants.FullVersionPeriods, StudyFile.GetBackupFolder(fileName, fileVersionString));
                var window = new OlderProjectVersionWindow { DataContext = viewModel };
                // A dialog result of false or null counts as declining.
                ConfirmedConvert = _dialogService.Show(window, true) == true;
            }

            return ConfirmedConvert;
        }

        public void DisplayNotes(string fileName, string fileVersionString)
        {
            if (_conversionNotes.Any())
            {
                // Version.Parse throws on a string it cannot parse. It is reached only when there
                // are notes to show.
                var version = Version.Parse(fileVersionString);
                // For example, 7.9 and 8.3 get the warning, while 8.4 and later do not.
                if (version.Major < 8 || (version.Major == 8 && version.Minor < 4))
                {
                    // Inserted first so it heads the list. A repeated call inserts it again, and
                    // Distinct then leaves a single copy.
                    _conversionNotes.Insert(0, "Warning: Significant version difference detected! If this survey is currently in field and collecting data with a prior version of the software, do not update this survey on the web server. Updating the live survey could cause errors and your survey could cease to work properly.");
                }
                var viewModel = new ProjectConversionNotesViewModel(fileName, fileVersionString, ZaldeViaConstants.FullVersionPeriods, DateTime.Now, _conversionNotes.Distinct());
                var window = new ProjectConversionNotesWindow { DataContext = viewModel };
                _dialogService.Show(window, true);
            }
        }

        public void AddConversionNote(string note)
        {
            _conversionNotes.Add(note);
        }

        public void SetConversionCacheItem<T>(string key, T value)
        {
            _conversionCache[key] = value;
        }

        public bool TryGetConversionCacheItem<T>(string key, out T value)
        {
            if (_conversionCache.ContainsKey(key))
            {
                // Throws InvalidCastException if the stored value is not a T. A missing key
                // returns false and default(T).
                value = (T) _conversionCache[key];
                return true;
            }

            value = default;
            return false;
        }

        public void RequestPostConversionEvent(string eventId)
        {
            // Events are kept in request order, and duplicates are not removed.
            _requestedEvents.Add(eventId);
        }

        public IEnumerable<string> PostConversionEvents => _requestedEvents;

        internal IList<string> ConversionNotes => _conversionNotes;
    }
}
