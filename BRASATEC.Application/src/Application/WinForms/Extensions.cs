using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace BRASATEC.Application.WinForms
{
    public static class Extensions
    {
        /// <summary>
        /// Extension to shorten paths. Replaces directories in the middle of the path with "..."
        /// so that the resulting string fits the specified width in pixels where possible
        /// </summary>
        public static string CompactPath(this string strPath, Font fnt, int iWidth)
        {
            // Alternates between +1 and -1 so successive removals take the directory after, then
            // before, the "..." marker.
            int iDepth = 1;
            //Unify the directory separators
            strPath = strPath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

            string strRoot = Path.GetPathRoot(strPath);
            // Roots like "C:" have no trailing separator; adding one lets Substring drop it and
            // keeps exactly one separator when the root is put back.
            if (!strRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                strRoot = strRoot + Path.DirectorySeparatorChar;

            strPath = strPath.Substring(strRoot.Length);

            // Only the part below the root is measured, so the returned string can still be wider
            // than iWidth.
            while (TextRenderer.MeasureText(strPath, fnt).Width > iWidth)
            {
                //While path is too large

                var segments = strPath.Split(Path.DirectorySeparatorChar).ToList();
                // At two segments (e.g. "...\file.txt") nothing more can go, so stop even if still
                // too wide.
                if (segments.Count <= 2)
                    break;
                            
                if (segments.Contains("..."))
                {
                    // if ... exists, remove the directory that comes after or before or depending on iDepth
                    int index = segments.IndexOf("...");

                    if (index == 0)
                        segments.RemoveAt(1);
                    else if (index == (segments.Count - 2))
                        segments.RemoveAt(index - 1);
                    else
                    {
                        segments.RemoveAt(index + iDepth);
                        iDepth = iDepth * (-1);
                    }
                }
                else
                {
                    //Replace middle element with "..."
                    segments[(segments.Count / 2) - 1] = "...";
                }

                strPath = string.Join(Path.DirectorySeparatorChar.ToString(), segments);
            }

            return strRoot + strPath;
        }
    }
}
