using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WpfAnalysis.Tests")]
