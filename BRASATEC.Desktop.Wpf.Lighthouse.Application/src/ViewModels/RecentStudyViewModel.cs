/*
 * Turns a recent project path and its list position into a numbered menu caption that shows the
 * file name and a shortened path.
 */
using System.IO;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels
{
    public class RecentStudyViewModel
    {
        public RecentStudyViewModel(string projectFilename, int position)
        {
            ProjectFilename = projectFilename;

            var name = Path.GetFileNameWithoutExtension(ProjectFilename);
            var path = EllipsedPath(ProjectFilename);

            // The underscore marks a WPF access key: position 3 gives "_3", position 10 gives
            // "1_0" so 0 becomes the key, and positions above 10 get no key.
            var prefix = $"_{position}";

            if (position == 10)
            {
                prefix = "1_0";
            }
            else if (position >= 10)
            {
                prefix = $"{position}";
            }

            DisplayText = $"{prefix}. {name} [{path}]";
        }

        public string ProjectFilename { get; }

        public string DisplayText { get; }

        private string EllipsedPath(string fullPath, int maxLength = 100)
        {
            if (fullPath.Length <= maxLength)
            {
                return fullPath;
            }

            // For the default limit of 100, headLength is 48. The head is cut back to its last
            // separator and the tail forward to its first, so the result is at most 99 chars and
            // breaks at folder boundaries.
            var headLength = (maxLength - 3) / 2;

            var head = fullPath.Substring(0, headLength);

            var lastSlashInHead = head.LastIndexOfAny(new[] { '\\', '/' });
            if (lastSlashInHead >= 0)
            {
                head = head.Substring(0, lastSlashInHead+1);
            }

            var tail = fullPath.Substring(fullPath.Length - headLength);
            
            var firstSlashIndex = tail.IndexOfAny(new[] { '\\', '/' });
            if (firstSlashIndex >= 0)
            {
                tail = tail.Substring(firstSlashIndex);
            }

            return $"{head}...{tail}";
        }
    }
}
