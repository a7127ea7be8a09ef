/*
 * Stores objects as JSON encrypted through the injected IProtectData, one file per key, in a
 * folder under the user's roaming application data. Each operation first takes a named mutex built
 * from the key, so calls on the same key from this process or another run one at a time. The
 * mutexes are cached per key for the object's lifetime and are disposed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using BRASATEC.Desktop.Licensing.Abstractions;

namespace BRASATEC.Desktop.Licensing.Core
{
    public class PersistEncryptedJson : IPersistData
    {
        private const string SawtoothBaseFolder = "Northwind Research, Inc";
        private const string MutexNamePrefix = "IPersistDataMutex_";

        private readonly IProtectData _dataProtector;
        private readonly string _basePath;
        /// <summary>
        /// A cache of per-key mutexes, filled by GetOrCreateMutex and disposed only in Dispose.
        /// </summary>
        private readonly Dictionary<string, Mutex> _mutexes;

        public PersistEncryptedJson(IProtectData dataProtector, string roamingFolderName)
        {
            _dataProtector = dataProtector;

            // Each key is used directly as a file name in this folder: roaming folder name "App"
            // and key "licenses" give the file licenses inside the App folder under the fixed base
            // folder.
            _basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                     SawtoothBaseFolder,
                                     roamingFolderName);

            // Created up front so that later reads and writes find the folder; this does nothing
            // if the folder already exists.
            Directory.CreateDirectory(_basePath);

            _mutexes = new Dictionary<string, Mutex>();
        }

        public string BasePath => _basePath;

        public bool Exists(string key)
        {
            var mutex = GetOrCreateMutex(key);
            try
            {
                mutex.WaitOne();
                // Holding the mutex keeps the answer consistent with a Store or Delete running at
                // the same time on the same key.
                return File.Exists(Path.Combine(_basePath, key));
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        public void Delete(string key)
        {
            var mutex = GetOrCreateMutex(key);
            try
            {
                mutex.WaitOne();
                // File.Delete does not throw when the file is absent, so deleting a missing key
                // succeeds.
                File.Delete(Path.Combine(_basePath, key));
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        public void Store(string key, object data)
        {
            var mutex = GetOrCreateMutex(key);
            try
            {
                mutex.WaitOne();

                // Client App does not know about data contracts. We bypass this by serializing to json and store encrypted json.
                var dataAsJson = JsonConvert.SerializeObject(data);
                var plainData = Encoding.UTF8.GetBytes(dataAsJson);

                var protectedData = _dataProtector.Protect(plainData);

                // Created again in case the folder was removed after construction.
                Directory.CreateDirectory(_basePath);

                // Overwrites any earlier file stored for this key.
                File.WriteAllBytes(Path.Combine(_basePath, key), protectedData);
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        public T Retrieve<T>(string key)
        {
            var mutex = GetOrCreateMutex(key);
            try
            {
                mutex.WaitOne();
                var allData = File.ReadAllBytes(Path.Combine(_basePath, key));
                // Unprotect fails for data written by another user or with different entropy; the
                // error is traced and then rethrown.
                var plainData = _dataProtector.Unprotect(allData);
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(plainData));
            }
            catch (Exception e)
            {
                Trace.TraceError(e.Message);
                throw;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Disposes only the cached mutexes, so any later call for a key already cached would hit a
        /// disposed mutex.
        /// </summary>
        public void Dispose()
        {
            foreach (var mutex in _mutexes.Values)
            {
                mutex.Dispose();
            }
        }

        private Mutex GetOrCreateMutex(string key)
        {
            // For example, key "licenses" becomes "IPersistDataMutex_licenses"; another process
            // opening the same name gets the same system mutex, which is what serializes access
            // across processes.
            key = MutexNamePrefix + key;
            if (!_mutexes.ContainsKey(key))
            {
                // Created without initial ownership; each operation takes it with WaitOne.
                _mutexes[key] = new Mutex(false, key);
            }
            return _mutexes[key];
        }
    }
}
