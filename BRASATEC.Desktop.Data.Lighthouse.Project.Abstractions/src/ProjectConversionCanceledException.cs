/*
 * Signals a canceled project conversion; the parameterless form uses a fixed message about
 * canceled loading.
 */
using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public class ProjectConversionCanceledException : Exception
    {
        public ProjectConversionCanceledException() : base("Loading the project has been canceled.") { }
        public ProjectConversionCanceledException(string message) : base(message) { }
    }
}
