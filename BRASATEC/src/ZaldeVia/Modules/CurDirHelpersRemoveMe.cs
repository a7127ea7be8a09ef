/*
 * Stores a folder in GlobalVariablesSingleton as the current directory or the current graphics
 * directory. The filename variants take the folder part of a path and pass it to the matching path
 * variant. That variant drops one trailing backslash and stores the folder only if it exists on
 * disk.
 */
using System;

using BRASATEC.Desktop.WinForms.Core;
using System.Windows.Forms;
using System.IO;

namespace BRASATEC.ZaldeVia.Modules
{
    [Obsolete]
    public static class CurDirHelpersRemoveMe
    {
        internal static void SaveCurDirFromFilename(string strFilename)
        {
            SaveCurDirFromPath(Path.GetDirectoryName(strFilename));
        }

        public static void SaveCurDirFromPath(string strPath)
        {
            // An empty path leaves the stored directory unchanged.
            if (strPath == "")
                return;

            // Only one trailing backslash is removed: "D:\work\" becomes "D:\work".
            if (strPath.EndsWith("\\"))
                strPath = strPath.Substring(0, strPath.Length - 1);

            if (Directory.Exists(strPath))
                BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.CurrentDirectory = strPath;
        }

        internal static void SaveCurGraphicsDirFromFilename(string strFilename)
        {
            SaveCurGraphicsDirFromPath(Path.GetDirectoryName(strFilename));
        }

        public static void SaveCurGraphicsDirFromPath(string strPath)
        {
            if (strPath == "")
                return;

            if (strPath.EndsWith("\\"))
                strPath = strPath.Substring(0, strPath.Length - 1);

            if (Directory.Exists(strPath))
                BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.CurrentGraphicsDirectory = strPath;                            
        }
    }
}
