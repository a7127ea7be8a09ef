// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialog / CommonOpenFileDialog: the
// choice is made in the WinForms open-file dialog, or in the folder dialog for a folder picker.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }

    public abstract class CommonFileDialog : IDisposable
    {
        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        public string FileName { get; protected set; }

        public CommonFileDialogResult ShowDialog()
        {
            return ShowDialog(IntPtr.Zero);
        }

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            var owner = ownerWindowHandle == IntPtr.Zero ? null : new OwnerWindow(ownerWindowHandle);
            return Show(owner) ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        protected abstract bool Show(IWin32Window owner);

        /// <summary>
        /// Empty in this stub, since each WinForms dialog is already disposed inside Show. The
        /// library's Dispose releases its native dialog object.
        /// </summary>
        public void Dispose()
        {
        }

        private sealed class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool IsFolderPicker { get; set; }

        protected override bool Show(IWin32Window owner)
        {
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory ?? string.Empty })
                {
                    if (dialog.ShowDialog(owner) != DialogResult.OK)
                    {
                        return false;
                    }
                    FileName = dialog.SelectedPath;
                    return true;
                }
            }

            using (var dialog = new OpenFileDialog { Title = Title, InitialDirectory = InitialDirectory ?? string.Empty })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                FileName = dialog.FileName;
                return true;
            }
        }
    }
}
