/*
 * Helpers for the uploader's log prefixes and JSON parsing. Each category property builds its
 * level tag plus the current time anew on every read, so two reads can carry different timestamps.
 * TryJsonDeserializeObject turns only a JsonSerializationException into a new default instance;
 * any other exception still propagates.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    internal static class Utilities
    {
        public static string InfoCategory => $"INFO [AutoUploader] {DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff")} ";
        public static string WarningCategory => $"WARNING [AutoUploader] {DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff")} ";
        public static string ErrorCategory => $"ERROR [AutoUploader] {DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff")} ";

        public static TResult TryJsonDeserializeObject<TResult>(string jsonString) where TResult : class, new()
        {
            try
            {
                return JsonConvert.DeserializeObject<TResult>(jsonString);
            }
            catch (JsonSerializationException)
            {
                return new TResult();
            }
        }
    }
}
