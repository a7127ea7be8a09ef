/*
 * Builds the menu entry text for one recently used study file: a numbered prefix, the file name
 * without extension, and the full path shortened to at most 100 characters in brackets. Both
 * properties are set once in the constructor.
 */
using System;
using System.IO;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.ViewModels
{
    public class RecentStudyViewModel
    {
        public RecentStudyViewModel(string projectFilename, int position)
        {
            this.ProjectFilename = projectFilename;
            string projectBasename = Path.GetFileNameWithoutExtension(ProjectFilename);
            string basepath = EllipsedPath(ProjectFilename, 100);
            string tPosition = String.Format("_{0}", position);
            // In WPF menu headers an underscore marks the access key, so position 3 gives "_3", 10
            // gives "1_0" (key 0) and 11 or more gives plain digits with no access key.
            if (position == 10)
            {
                tPosition = "1_0";
            }
            else if (position >= 10)
            {
                tPosition = String.Format("{0}", position);
            }
            this.DisplayText = tPosition + ". " + projectBasename + " [" + basepath + "]";
        }

        public string ProjectFilename { get; }
        public string DisplayText { get; }

        private string EllipsedPath(string fullPath, int maxLength = 100)
        {
            if (fullPath.Length <= maxLength)
                return fullPath;

            // For maxLength 100, half is 48, so each kept part has at most 48 characters and the
            // result, with "...", at most 99.
            int half = (maxLength - 3) / 2;

            // Adjust start to last separator
            string start = fullPath.Substring(0, half);
            // Cutting the head back to its last separator and the tail forward to its first keeps
            // folder names whole; a part with no separator stays as is.
            int lastSepIndex = start.LastIndexOfAny(new[] { '\\', '/' });
            if (lastSepIndex >= 0)
                start = start.Substring(0, lastSepIndex + 1);

            // Adjust end to first separator
            string end = fullPath.Substring(fullPath.Length - half);
            int firstSepIndex = end.IndexOfAny(new[] { '\\', '/' });
            if (firstSepIndex >= 0)
                end = end.Substring(firstSepIndex);

            return start + "..." + end;
        }
    }
}
