using System.Collections.Generic;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application
{
    /// <summary>
    /// Interface of a service which keeps history of recentluy used file names.
    /// </summary>
    public interface IRecentlyUsedMenu
    {
        /// <summary>
        /// Gets list of recently used file names.
        /// </summary>
        /// <returns>List of file names.</returns>
        IList<string> GetRecentlyUsed();

        /// <summary>
        /// Adds used file name to the list.
        /// </summary>
        /// <param name="file">File name to add.</param>
        void AddRecentlyUsed(string file);

        /// <summary>
        /// Removes used file name from the list.
        /// </summary>
        /// <param name="file">File name to remove.</param>
        void RemoveRecentlyUsed(string file);

        /// <summary>
        /// Renames used file name in the list.
        /// </summary>
        /// <param name="oldFile">File name to be renamed.</param>
        /// <param name="newFile">New file name.</param>
        void RenameRecentlyUsed(string oldFile, string newFile);
    }
}
