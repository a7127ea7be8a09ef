/*
 * Holds the page source a web-preview window shows and a command that closes the window passed to
 * it.
 */
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    public class WebPreviewViewModel : BindableBase
    {
        private string _previewSource;

        /// <summary>
        /// Reachable only through the public constructor, so every instance gets a source and the
        /// close command.
        /// </summary>
        private WebPreviewViewModel() : base()
        {
            CloseCommand = new DelegateCommand<Window>(CloseExecute);
        }

        public WebPreviewViewModel(string previewSource) : this()
        {
            PreviewSource = previewSource;
        }

        public string PreviewSource
        {
            get => _previewSource;
            set { SetProperty(ref _previewSource, value); }
        }

        public DelegateCommand<Window> CloseCommand { get; }

        private void CloseExecute(Window window)
        {
            // A null parameter is ignored.
            window?.Close();
        }
    }
}
