/*
 * Marks the top folder of a library. Its folder path is the library location joined with its own
 * name instead of being built from a parent. It is constructed with a null parent and rejects
 * renaming.
 */
using System;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class RootLibraryNode : FolderNode
    {
        public override LibraryNodeType NodeType => LibraryNodeType.Library;

        public string LibraryLocation { get; }

        public override string FolderPath => System.IO.Path.Combine(LibraryLocation, Name);

        public override string FolderName => Name;

        public override int StepsToLibrary => 1;

        public RootLibraryNode(string libraryLocation, string itemName) : base(itemName, (FolderNode)null!) 
        {
            // Trailing separators are trimmed, so "C:\Libs\" is stored as "C:\Libs".
            LibraryLocation = libraryLocation.TrimEnd(System.IO.Path.DirectorySeparatorChar);
        }

        //########################################################################
        // HANDLE MANAGING THE NODE
        //########################################################################
        #region Handle Managing the Node

        public override void Rename(string newName)
        {
            throw new NotSupportedException("Renaming a library is not supported.");
        }

        #endregion
    }
}
