/*
 * Contract for a list of recently used file paths, with read, add, remove and rename operations.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application
{
    public interface IRecentlyUsedMenu
    {
        IList<string> GetRecentlyUsed();
        void AddRecentlyUsed(string file);
        void RemoveRecentlyUsed(string file);
        void RenameRecentlyUsed(string oldFile, string newFile);
    }
}
