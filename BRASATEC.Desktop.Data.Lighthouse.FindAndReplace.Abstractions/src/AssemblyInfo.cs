using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Core")]
