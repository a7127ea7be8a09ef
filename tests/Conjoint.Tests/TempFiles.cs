/*
 * Gives one test its own folder under the system temp path, creating it on construction and
 * deleting it with all its contents on Dispose.
 */
using System;
using System.IO;

namespace Conjoint.Tests
{
    /// <summary>
    /// A folder of files made by one test, deleted afterwards.
    /// </summary>
    internal sealed class TempFiles : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format, 32 hex digits, keeps concurrent tests from sharing a folder.
        /// </summary>
        private readonly string _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "conjoint-tests-" + Guid.NewGuid().ToString("N"));

        public TempFiles()
        {
            Directory.CreateDirectory(_folder);
        }

        public string Path(string name) => System.IO.Path.Combine(_folder, name);

        public string Write(string name, params string[] lines)
        {
            var file = Path(name);
            File.WriteAllLines(file, lines);
            return file;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }
    }
}
