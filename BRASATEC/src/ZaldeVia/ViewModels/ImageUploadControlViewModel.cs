/*
 * Backs an image picker: the upload command asks the project to add a file to its graphics folder
 * and, on success, stores a tagged path in Image, whose setter forwards real changes to an
 * optional callback.
 */
using System;
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ImageUploadControlViewModel : Prism.Mvvm.BindableBase
    {
        #region Constructors

        private readonly ILighthouseProject _lighthouseProject;
        private readonly string _caption;
        private readonly Action<string> _imageChangeAction;
        
        public ImageUploadControlViewModel(
            ILighthouseProject lighthouseProject,
            string label = null,
            string caption = "Select an Image",
            Action<string> imageChangeAction = null)
        {
            UploadImageCommand = new DelegateCommand(UploadImageExecute);
            _lighthouseProject = lighthouseProject;
            Label = label;
            _caption = caption;
            _imageChangeAction = imageChangeAction;
        }
        
        #endregion

        #region Properties

        public string Label { get; }

        private string _image;
        public string Image
        {
            get { return _image; }
            set
            {
                // The callback runs only when SetProperty reports a changed value, so choosing the
                // same resulting path again does not invoke it.
                if (SetProperty(ref _image, value))
                    _imageChangeAction?.Invoke(value);
            }
        }
        
        #endregion

        #region Commands
        
        public DelegateCommand UploadImageCommand { get; }
        
        public void UploadImageExecute()
        {
            // _caption is passed to the project call; a false result leaves Image unchanged, and
            // on success the file name is appended to the literal prefix.
            if (_lighthouseProject.AddToGraphicsFolder(_caption, out string fileName))
            {
                Image = "[%GraphicsPath()%]" + fileName;
            }
        }
        
        #endregion
    }
}
