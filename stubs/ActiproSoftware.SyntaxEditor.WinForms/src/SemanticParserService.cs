// Stand-in for ActiproSoftware.SyntaxEditor's SemanticParserService (the background service that runs
// the languages' semantic parsers) and ActiproSoftware.Products' ActiproLicenseProvider (where the
// library looks for its licence). The stand-in languages parse on the calling thread, so there is no
// background service to start or stop, and the stand-in needs no licence to find.
namespace ActiproSoftware.SyntaxEditor
{
    public static class SemanticParserService
    {
        public static void Start()
        {
        }

        public static void Stop()
        {
        }
    }
}

namespace ActiproSoftware.Products
{
    public static class ActiproLicenseProvider
    {
        public static void AddHintAssemblyName(string assemblyName)
        {
        }
    }
}
