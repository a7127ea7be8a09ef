using System.Runtime.CompilerServices;

// The application module (122) opens this assembly's settings window and view model.
[assembly: InternalsVisibleTo("BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application")]
