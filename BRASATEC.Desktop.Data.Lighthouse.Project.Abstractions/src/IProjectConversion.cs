/*
 * A contract consulted while loading older project files: it decides per file name and version
 * string whether to convert, and collects notes for display. It also keeps a string-keyed typed
 * cache and queues message events for after conversion.
 */
using System.Collections.Generic;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public interface IProjectConversion
    {
        bool ConfirmedConvert { get; }
        bool CreateBackup { get; }
        void Reset();
        bool ShouldConvert(string fileName, string fileVersionString);
        void AddConversionNote(string note);
        void DisplayNotes(string fileName, string fileVersionString);
        void AddConversionCacheItem<T>(string key, T value);
        bool TryGetConversionCacheItem<T>(string key, out T value);
        void RequestPostConversionEvent(IMessageEvent messageEvent);
        IEnumerable<IMessageEvent> PostConversionEvents { get; }
    }
}
