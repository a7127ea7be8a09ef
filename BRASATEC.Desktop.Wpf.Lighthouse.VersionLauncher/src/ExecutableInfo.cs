/*
 * Holds one executable path together with its file version (major, minor and build) and its
 * associated icon as a WPF image, for display in the picker list.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BRASATEC.Desktop.Wpf.Lighthouse.VersionLauncher {
    class ExecutableInfo {
        public string Executable { get; private set; }
        public Version Version { get; private set; }
        public ImageSource Icon { get; private set; }
        /// <summary>
        /// For example, file version 9.15.2 gives a label ending in "v9.15.2".
        /// </summary>
        public string Label => $"Lighthouse Studio v{Version.Major}.{Version.Minor}.{Version.Build}";

        public ExecutableInfo(string executable) {
            Executable = executable;
            System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(executable);
            // The revision part is dropped, so versions are compared and shown by three parts
            // only.
            Version = new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);

            System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(executable);
            Icon = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
