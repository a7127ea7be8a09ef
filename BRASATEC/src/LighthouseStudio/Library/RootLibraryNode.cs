/*
 * The top node of a library tree; it takes its location from the constructor rather than from a
 * parent and ends every upward walk.
 */
using System.IO;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.LighthouseStudio.Library;
using System;

namespace BRASATEC.LighthouseStudio.Library
{
    public class RootLibraryNode : FolderNode
    {

        public RootLibraryNode(string libraryLocation, string itemName) : base(itemName, null)
        {
            // Trailing separators are trimmed, so "C:\Libs\" becomes "C:\Libs"; FolderName and the
            // FolderPath combine below rely on this.
            LibraryLocation = libraryLocation.TrimEnd(Path.DirectorySeparatorChar);
        }

        public override LibraryNodeType NodeType => LibraryNodeType.Library;

        public string LibraryLocation { get; }

        public override string FolderPath => Path.Combine(LibraryLocation, Name);

        public override string FolderName => Name;

        public override int StepsToLibrary => 1;

        public override void Rename(string newName)
        {
            throw new NotSupportedException("Renaming a library is not supported.");
        }
    }
}
