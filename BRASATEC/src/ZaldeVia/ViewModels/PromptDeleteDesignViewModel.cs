/*
 * Feeds a yes/no confirmation dialog with header text, a list of items to delete and footer text,
 * and closes the dialog service's current window with a true or false DialogResult.
 */
using System.Collections.Generic;
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class PromptDeleteDesignViewModel : Prism.Mvvm.BindableBase
    {
        #region Constructors

        /// <summary>
        /// Private, so the public constructor reaches it through :this(), which creates both
        /// commands before the texts are set.
        /// </summary>
        private PromptDeleteDesignViewModel()
        {
            CloseWindowYesCommand = new DelegateCommand(CloseWindowYes);
            CloseWindowNoCommand = new DelegateCommand(CloseWindowNo);
        }
        
        public PromptDeleteDesignViewModel(
            string headerText,
            IEnumerable<string> itemsToBeDeleted,
            string footerText
        )
        :this()
        {
            HeaderText = headerText;
            ItemsToBeDeleted = itemsToBeDeleted;
            FooterText = footerText;
        }

        #endregion
        
        #region Properties
        
        public string HeaderText { get; }
        
        public IEnumerable<string> ItemsToBeDeleted { get; }

        public string FooterText { get; }
        
        #endregion
        
        #region Commands

        public DelegateCommand CloseWindowYesCommand { get; }
        private void CloseWindowYes()
        {
            // DialogResult is set before Close so whoever opened the window can read true as
            // confirmation.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowNoCommand { get; }
        private void CloseWindowNo()
        {
            // Same as the Yes path but records false.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
        
        #endregion
    }
}
