using System.Collections.Generic;
using System.Windows;

using Prism.Commands;
using Prism.Mvvm;

using BRASATEC.LighthouseStudio.Core.Classes.Publishing;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    ///     A tree of what was computed remotely about how much of the new survey's content already exists online.
    /// </summary>
    public class RemoteStructurePreviewViewModel : BindableBase
    {
        private readonly RemoteStructureNode _root;

        public RemoteStructurePreviewViewModel(RemoteStructureNode root)
        {
            _root = root;
            // The view's tree control binds to a list, so the single root is wrapped in a
            // one-element list.
            Roots = new List<RemoteStructureNode> { root };

            CopyAsTextCommand = new DelegateCommand(CopyAsText);
            CloseWindowCommand = new DelegateCommand<Window>(CloseWindow);
        }

        public IReadOnlyList<RemoteStructureNode> Roots { get; }

        /// <summary>
        ///     Copies the tree as plain text so it can be pasted into an email or a ticket.
        /// </summary>
        public DelegateCommand CopyAsTextCommand { get; }

        #region Close

        public DelegateCommand<Window> CloseWindowCommand { get; }

        /// <summary>
        /// Writes to the clipboard on the calling thread, so the command must run on an STA thread
        /// such as the WPF UI thread.
        /// </summary>
        private void CopyAsText() => Clipboard.SetText(RemoteStructurePreviewBuilder.ToText(_root));

        private void CloseWindow(Window? window) => window?.Close();

        #endregion
    }
}
