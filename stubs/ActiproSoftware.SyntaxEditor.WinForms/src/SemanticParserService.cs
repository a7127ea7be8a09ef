// Stand-in for ActiproSoftware.SyntaxEditor's SemanticParserService (the background service that runs
// the languages' semantic parsers) and ActiproSoftware.Products' ActiproLicenseProvider (where the
// library looks for its licence). The stand-in languages parse on the calling thread, so the service
// only records whether it runs; the licence provider only records the hint names.
using System.Collections.Generic;

namespace ActiproSoftware.SyntaxEditor
{
    public static class SemanticParserService
    {
        public static bool IsRunning { get; private set; }

        public static void Start() => IsRunning = true;

        public static void Stop() => IsRunning = false;
    }
}

namespace ActiproSoftware.Products
{
    public static class ActiproLicenseProvider
    {
        private static readonly List<string> _hintAssemblyNames = new List<string>();

        public static IReadOnlyList<string> HintAssemblyNames => _hintAssemblyNames;

        public static void AddHintAssemblyName(string assemblyName)
        {
            if (!_hintAssemblyNames.Contains(assemblyName))
            {
                _hintAssemblyNames.Add(assemblyName);
            }
        }
    }
}
