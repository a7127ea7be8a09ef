using System;
using System.Collections.Generic;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Perl syntax check results keyed on the Perl text, at most <c>capacity</c> of them: when full, the
    /// oldest result is dropped. Safe to share between threads; a check that throws is not kept.
    /// </summary>
    internal sealed class PerlSyntaxCheckCache
    {
        private readonly int _capacity;
        private readonly Dictionary<string, ApiResponse> _results = new Dictionary<string, ApiResponse>(StringComparer.Ordinal);
        private readonly Queue<string> _order = new Queue<string>();
        private readonly object _lock = new object();

        public PerlSyntaxCheckCache(int capacity)
        {
            _capacity = capacity;
        }

        public ApiResponse GetOrAdd(string perlCode, Func<string, ApiResponse> check)
        {
            lock (_lock)
            {
                if (_results.TryGetValue(perlCode, out var cached))
                    return cached;
            }

            // The check runs outside the lock (it calls the local Perl server).
            var result = check(perlCode);

            lock (_lock)
            {
                if (!_results.ContainsKey(perlCode))
                {
                    if (_results.Count >= _capacity && _order.Count > 0)
                        _results.Remove(_order.Dequeue());
                    _results[perlCode] = result;
                    _order.Enqueue(perlCode);
                }
            }

            return result;
        }
    }
}
