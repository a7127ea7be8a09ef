using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public class InvalidFileVersionException : Exception
    {
        /// <summary>
        /// The message names the file line holding the unreadable version.
        /// </summary>
        public InvalidFileVersionException(int line) : base($"Invalid file version on line {line}.") { }
    }
}
