using System.Runtime.CompilerServices;

// The Core reader builds on the document tokens of this assembly.
[assembly: InternalsVisibleTo("BRASATEC.Desktop.Data.Lighthouse.WordImport.Core")]
