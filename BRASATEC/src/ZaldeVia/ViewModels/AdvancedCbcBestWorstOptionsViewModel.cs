using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using Microsoft.Win32;
using Prism.Mvvm;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using Prism.Commands;
using System;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.LighthouseStudio.Interfaces;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// Dialog state for how best/worst picks look. Edits stay in these properties until Save copies
    /// them into the original template, or Preview copies them into a clone, so the caller's
    /// template is unchanged until Save.
    /// </summary>
    public class AdvancedCbcBestWorstOptionsViewModel : BindableBase
    {
        #region Public Properties

        public string HelpContextId { get { return "cbc-format-settings"; } }

        /// <summary>
        /// Gets or sets the best selection fill color view model.
        /// </summary>
        /// <value>The best selection fill color view model.</value>
        public ColorPickerControlViewModel BestSelectionColorViewModel { get; set; }

        /// <summary>
        /// Gets or sets the worst selection fill color view model.
        /// </summary>
        /// <value>The worst selection fill color view model.</value>
        public ColorPickerControlViewModel WorstSelectionColorViewModel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether buttons should display using the graphics when they are selected.
        /// </summary>
        /// <value><c>true</c> if buttons should display using the graphics when they are selected; otherwise, <c>false</c>.</value>
        public bool UseGraphicForSelectedButtons { get; set; }

        /// <summary>
        /// Backing field so the setter can raise change notification. The picker and editor
        /// commands replace this value after construction, and the bound view has to refresh.
        /// </summary>
        string _selectedBestButtonGraphic;

        /// <summary>
        /// Gets or sets the selected best button graphic path.
        /// </summary>
        /// <value>The selected best button graphic path.</value>
        public string SelectedBestButtonGraphic
        {
            get { return _selectedBestButtonGraphic; }
            set
            {
                _selectedBestButtonGraphic = value;
                RaisePropertyChanged(nameof(SelectedBestButtonGraphic));
            }
        }

        string _selectedWorstButtonGraphic;

        /// <summary>
        /// Gets or sets the selected worst button graphic path.
        /// </summary>
        /// <value>The selected worst button graphic path.</value>
        public string SelectedWorstButtonGraphic
        {
            get { return _selectedWorstButtonGraphic; }
            set
            {
                _selectedWorstButtonGraphic = value;
                RaisePropertyChanged(nameof(SelectedWorstButtonGraphic));
            }
        }

        /// <summary>
        /// Gets or sets the selected buttons graphic width.
        /// </summary>
        /// <value>The selected buttons graphic width.</value>
        public string SelectedButtonsGraphicWidth { get; set; }

        /// <summary>
        /// Gets or sets the selected buttons graphic height.
        /// </summary>
        /// <value>The selected buttons graphic height.</value>
        public string SelectedButtonsGraphicHeight { get; set; }

        /// <summary>
        /// Gets or sets the select best graphic command.
        /// </summary>
        /// <value>The select best graphic command.</value>
        public DelegateCommand SelectBestGraphicCommand { get; set; }
        
        /// <summary>
        /// Gets or sets the select worst graphic command.
        /// </summary>
        /// <value>The select worst graphic command.</value>
        public DelegateCommand SelectWorstGraphicCommand { get; set; }

        /// <summary>
        /// Gets or sets the show editor for selected best button graphic command.
        /// </summary>
        /// <value>The show editor for selected best button graphic command.</value>
        public DelegateCommand ShowEditorForSelectedBestButtonGraphicCommand { get; set; }

        /// <summary>
        /// Gets or sets the show editor for selected worst button graphic command.
        /// </summary>
        /// <value>The show editor for selected worst button graphic command.</value>
        public DelegateCommand ShowEditorForSelectedWorstButtonGraphicCommand { get; set; }

        /// <summary>
        /// Gets or sets the preview command.
        /// </summary>
        /// <value>The preview command.</value>
        public DelegateCommand PreviewCommand { get; set; }

        /// <summary>
        /// Gets or sets the closing window save command.
        /// </summary>
        /// <value>The closing window save command.</value>
        public DelegateCommand CloseWindowSaveCommand { get; set; }

        /// <summary>
        /// Gets or sets the closing window cancel command.
        /// </summary>
        /// <value>The closing window cancel command.</value>
        public DelegateCommand CloseWindowCancelCommand { get; set; }

        /// <summary>
        /// Gets or sets the save best worst settings.
        /// </summary>
        /// <value>The save best worst settings.</value>
        public Action<CbcTaskTemplate> SaveBestWorstSettings { get; internal set; }

        /// <summary>
        /// Gets or sets the previewable form.
        /// </summary>
        /// <value>The previewable form.</value>
        public IPreviewableForm PreviewableForm { get; internal set; }

        #endregion

        /// <summary>
        /// Preview writes into this clone and Save writes into the original. Edits made only for a
        /// preview therefore never reach the original template unless Save is chosen.
        /// </summary>
        readonly CbcTaskTemplate _clonedTaskTemplate;
        readonly CbcTaskTemplate _originalTaskTemplate;
        readonly ILighthouseProject _lighthouseProject;

        public AdvancedCbcBestWorstOptionsViewModel(CbcTaskTemplate taskTemplate, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
             
            _originalTaskTemplate = taskTemplate;

            // The clone is taken before any field is read into the dialog, so it starts equal to
            // the original.
            _clonedTaskTemplate = taskTemplate.Clone();

            BestSelectionColorViewModel = new ColorPickerControlViewModel { Color = taskTemplate.BestConceptSelectionColor };
            WorstSelectionColorViewModel = new ColorPickerControlViewModel { Color = taskTemplate.WorstConceptSelectionColor };
            UseGraphicForSelectedButtons = taskTemplate.BestWorstUseGraphicsWhenSelected;
            SelectedBestButtonGraphic = taskTemplate.BestButtonSelectedGraphic;
            SelectedWorstButtonGraphic = taskTemplate.WorstButtonSelectedGraphic;
            SelectedButtonsGraphicWidth = taskTemplate.BestWorstGraphicWidth;
            SelectedButtonsGraphicHeight = taskTemplate.BestWorstGraphicHeight;

            SelectBestGraphicCommand = new DelegateCommand(SelectBestGraphic);
            SelectWorstGraphicCommand = new DelegateCommand(SelectWorstGraphic);

            ShowEditorForSelectedBestButtonGraphicCommand = new DelegateCommand(ShowEditorForSelectedBestButtonGraphic);
            ShowEditorForSelectedWorstButtonGraphicCommand = new DelegateCommand(ShowEditorForSelectedWorstButtonGraphic);

            PreviewCommand = new DelegateCommand(Preview);
            CloseWindowSaveCommand = new DelegateCommand(Save);
            CloseWindowCancelCommand = new DelegateCommand(Cancel);
        }

        private void SelectBestGraphic()
        {
            string fileName;
            // The value is only replaced when the project reports a file was added. A cancelled or
            // failed pick leaves the current graphic untouched.
            if (_lighthouseProject.AddToGraphicsFolder("Selected Best Button Graphic", out fileName))
            {
                // The stored value is a path token followed by the file name, not a resolved path.
                // It is expanded wherever the template is rendered.
                SelectedBestButtonGraphic = "[%GraphicsPath()%]" + fileName;
            }
        }

        private void ShowEditorForSelectedBestButtonGraphic()
        {
            // The editor is seeded with the current value and handed the project, so files can also
            // be added to the graphics folder from inside the editor.
            var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = SelectedBestButtonGraphic, Language = LanguageSyntaxSingletons.HtmlLanguage };
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm, true);

            // The result is compared with true so that both false and a null result from the
            // dialog service leave the value unchanged.
            if (result == true)
            {
                SelectedBestButtonGraphic = syntaxEditorForm.EditText;
            }
        }

        private void SelectWorstGraphic()
        {
            string fileName;
            if (_lighthouseProject.AddToGraphicsFolder("Selected Worst Button Graphic", out fileName))
            {
                SelectedWorstButtonGraphic = "[%GraphicsPath()%]" + fileName;
            }
        }

        private void ShowEditorForSelectedWorstButtonGraphic()
        {
            var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = SelectedWorstButtonGraphic, Language = LanguageSyntaxSingletons.HtmlLanguage };
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm, true);

            if (result == true)
            {
                SelectedWorstButtonGraphic = syntaxEditorForm.EditText;
            }
        }

        /// <summary>
        /// The preview order matters. The host form is verified and saved first, then these
        /// settings go into the clone, then the callback receives the clone, and only then is the
        /// preview shown. With no PreviewableForm set, nothing happens.
        /// </summary>
        private void Preview()
        {
            try
            {
                if (!Verify()) return;

                if (PreviewableForm != null)
                {
                    if (PreviewableForm.Verify())
                    {
                        PreviewableForm.Save();

                        Save(_clonedTaskTemplate);
                        SaveBestWorstSettings?.Invoke(_clonedTaskTemplate);

                        PreviewableForm.ShowPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during preview is shown to the user instead of propagating, so the
                // dialog stays open.
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
            }
        }

        private bool Verify()
        {
            return true;
        }

        /// <summary>
        /// Commits to the original template and closes the current window with a true result. The
        /// callback is not invoked here; the caller reads the original after the dialog returns.
        /// </summary>
        private void Save()
        {
            Save(_originalTaskTemplate);

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        /// <summary>
        /// Shared by Preview and Save so that both targets receive exactly the same set of fields.
        /// </summary>
        private void Save(CbcTaskTemplate taskTemplateToSave)
        {
            taskTemplateToSave.BestConceptSelectionColor = BestSelectionColorViewModel.Color;
            taskTemplateToSave.WorstConceptSelectionColor = WorstSelectionColorViewModel.Color;
            taskTemplateToSave.BestWorstUseGraphicsWhenSelected = UseGraphicForSelectedButtons;
            taskTemplateToSave.BestButtonSelectedGraphic = SelectedBestButtonGraphic;
            taskTemplateToSave.WorstButtonSelectedGraphic = SelectedWorstButtonGraphic;
            taskTemplateToSave.BestWorstGraphicWidth = SelectedButtonsGraphicWidth;
            taskTemplateToSave.BestWorstGraphicHeight = SelectedButtonsGraphicHeight;
        }

        /// <summary>
        /// Hands the untouched original back through the callback. This undoes any clone pushed
        /// during Preview, then closes the window with a false result.
        /// </summary>
        private void Cancel()
        {
            SaveBestWorstSettings?.Invoke(_originalTaskTemplate);

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
}
