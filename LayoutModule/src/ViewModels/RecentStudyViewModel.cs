/*
 * Turns a recent study's list position and file path into a numbered label, and keeps both inputs
 * as read-only properties.
 */
namespace LayoutModule.ViewModels
{
    public class RecentStudyViewModel
    {
        public int Position { get; }

        public string File { get; }

        public string PrintableFileName { get; }

        public RecentStudyViewModel(int position, string file)
        {
            Position = position;
            File = file;
            var printablePosition = Position.ToString();
            // Positions below 10, zero and negatives included, get a leading underscore, e.g. 3
            // gives "_3"; 10 becomes "1_0"; larger positions stay plain, e.g. 12 stays "12".
            if (Position < 10)
            {
                printablePosition = string.Format("_{0}", Position);
            }
            else if (Position == 10)
            {
                printablePosition = "1_0";
            }
            // Only the file name without folder or extension is shown, e.g. "C:\a\Survey.brasatec"
            // at position 2 gives "_2. Survey".
            PrintableFileName = printablePosition + ". " + System.IO.Path.GetFileNameWithoutExtension(File);
        }
    }
}
