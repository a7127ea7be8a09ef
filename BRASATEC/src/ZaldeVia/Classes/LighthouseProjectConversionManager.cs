/*
 * Tracks the state of one project conversion: whether the user agreed to convert, whether a backup
 * is wanted, notes to show afterwards, a typed cache shared between conversion steps, and message
 * events to raise once conversion ends. ShouldConvert asks the user through a dialog, DisplayNotes
 * shows the collected notes, and Reset clears all of this for the next conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.ZaldeVia;
using Win = System.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using LighthouseStudio.Core.Classes;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.ZaldeVia.Classes {
    public class LighthouseProjectConversionManager : IProjectConversion {
        // Notes
        private readonly List<string> _conversionNotes = new List<string>();
        internal IList<string> ConversionNotes => _conversionNotes;

        // Conversion cache
        private readonly IDictionary<string, object> _conversionCache = new Dictionary<string, object>();

        // Conversion event
        private readonly List<IMessageEvent> _requestedEvents = new List<IMessageEvent>();
        public IEnumerable<IMessageEvent> PostConversionEvents => _requestedEvents;

        public LighthouseProjectConversionManager() { }

        public bool ConfirmedConvert { get; private set;  }
        public bool CreateBackup { get; private set;  }

        public void Reset() {
            _conversionCache.Clear();
            _conversionNotes.Clear();
            ConfirmedConvert = false;
            CreateBackup = false;
            _requestedEvents.Clear();
        }

        public bool ShouldConvert( string fileName, string fileVersionString ) {
            string applicationVersion = LighthouseApplicationSingleton.Instance.Version.FormatAsString( '.', true, false, false );
            // A file saved by the same application version converts without asking.
            if ( fileVersionString == applicationVersion ) {
                ConfirmedConvert = true;
            }
            // Once confirmed, later calls return true without showing the dialog again until
            // Reset; if the user declines, the next call asks again.
            if ( ! ConfirmedConvert ) {
                var vm = new OlderProjectVersionViewModel( fileName, fileVersionString, applicationVersion, StudyFile.GetBackupFolder( fileName, fileVersionString ) );
                var window = new OlderProjectVersionWindow { DataContext = vm };
                ConfirmedConvert = LighthouseApplicationSingleton.Instance.DialogService.Show( window, true ) == true;
                // A backup is requested only when the user confirms through the dialog, and the
                // request stays set once made.
                CreateBackup |= ConfirmedConvert;
            }
            return ConfirmedConvert;
        }

        // This allows the methods to add to the conversion note.
        public void AddConversionNote( string note ) {
            _conversionNotes.Add( note );
        }

        public void DisplayNotes( string fileName, string fileVersionString ) {
            // The dialog appears only when notes exist; the version warning alone never triggers
            // it.
            if ( _conversionNotes.Any() ) {
                var fileVer = System.Version.Parse( fileVersionString );
                // Files older than 8.4 get a warning first: '8.3.2' and '7.9' do, '8.4.0' does
                // not. Version.Parse throws on a string it cannot parse.
                if ( fileVer.Major < 8 || ( fileVer.Major == 8 && fileVer.Minor < 4 ) ) {
                    _conversionNotes.Insert( 0, "Warning: Significant version difference detected! If this survey is currently in field and collecting data with a prior version of the software, do not update this survey on the web server. Updating the live survey could cause errors and your survey could cease to work properly." );
                }
                // Distinct drops repeated notes from the display, including a warning inserted by
                // an earlier call.
                var vm = new ProjectConversionNotesViewModel( fileName, fileVersionString, LighthouseApplicationSingleton.Instance.Version.FormatAsString( '.', true, false, false ), DateTime.Now, _conversionNotes.Distinct() );
                var window = new ProjectConversionNotesWindow { DataContext = vm };
                LighthouseApplicationSingleton.Instance.DialogService.Show( window, true );
            }
        }

        public void AddConversionCacheItem<T>( string key, T value ) {
            // Overwrites any value already stored under the key.
            _conversionCache[key] = value;
        }

        public bool TryGetConversionCacheItem<T>( string key, out T value ) {
            if ( _conversionCache.ContainsKey( key ) ) {
                // The stored value is cast to T, which throws InvalidCastException if it is not a
                // T.
                value = (T) _conversionCache[key];
                return true;
            } else {
                value = default( T );
                return false;
            }
        }

        public void RequestPostConversionEvent( IMessageEvent messageEvent ) {
            _requestedEvents.Add( messageEvent );
        }
    }
}
