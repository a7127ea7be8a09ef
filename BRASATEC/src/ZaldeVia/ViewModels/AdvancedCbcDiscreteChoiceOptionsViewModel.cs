/*
 * Backs the dialog for discrete choice formatting of a choice-based task template: the concept
 * selection color, plus an optional graphic with its width and height for a selected button.
 * Settings start from the passed template, and a clone of it receives them for previews, so the
 * original changes only when OK runs Save. Preview hands the clone with pending values to the
 * SaveDiscreteChoiceSettings callback, and Cancel hands back the original, so the host can show
 * the pending look and later restore the stored one. The host assigns PreviewableForm and that
 * callback after construction.
 */
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using System;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class AdvancedCbcDiscreteChoiceOptionsViewModel : BindableBase
    {
        #region Constructor and Fields
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Target for previews only; its values are never copied back to the original.
        /// </summary>
        private readonly CbcTaskTemplate _clonedTaskTemplate;
        private readonly CbcTaskTemplate _originalTaskTemplate;
        
        public string HelpContextId { get { return "cbc-format-settings"; } }

        /// <summary>
        /// Every setting is read from the original template; width and height stay as text and are
        /// not parsed here.
        /// </summary>
        public AdvancedCbcDiscreteChoiceOptionsViewModel(CbcTaskTemplate taskTemplate, ILighthouseProject lighthouseProject)
        {
            _originalTaskTemplate = taskTemplate;
            _lighthouseProject = lighthouseProject;
            _clonedTaskTemplate = taskTemplate.Clone();

            SelectionColorViewModel = new ColorPickerControlViewModel()
            {
                Color = taskTemplate.DiscreteConceptSelectionColor
            };
            UseGraphicForSelectedButton = taskTemplate.DiscreteUseGraphicWhenSelected;           
            SelectedButtonGraphic = taskTemplate.DiscreteSelectedGraphic;
            SelectedButtonGraphicWidth = taskTemplate.DiscreteGraphicWidth;
            SelectedButtonGraphicHeight = taskTemplate.DiscreteGraphicHeight;

            SelectGraphicCommand = new DelegateCommand(SelectGraphic);
            ShowEditorForSelectedButtonGraphicCommand = new DelegateCommand(ShowEditorForSelectedButtonGraphic);
            PreviewCommand = new DelegateCommand(Preview);

            CloseWindowSaveCommand = new DelegateCommand(Save);
            CloseWindowCancelCommand = new DelegateCommand(Cancel);
        }
        #endregion

        #region Format Design
        public ColorPickerControlViewModel SelectionColorViewModel { get; set; }

        public bool UseGraphicForSelectedButton { get; set; }

        public string SelectedButtonGraphic
        {
            get { return _selectedButtonGraphic; }
            set { _selectedButtonGraphic = value; RaisePropertyChanged("SelectedButtonGraphic"); }
        }
        private string _selectedButtonGraphic;

        public string SelectedButtonGraphicWidth { get; set; }
        public string SelectedButtonGraphicHeight { get; set; }

        public DelegateCommand SelectGraphicCommand { get; set; }
        /// <summary>
        /// AddToGraphicsFolder reports by its return value whether a graphic was added; only then
        /// is the relative path stored behind the fixed prefix, replacing any earlier value.
        /// </summary>
        private void SelectGraphic()
        {
            string relativePath;
            if (_lighthouseProject.AddToGraphicsFolder("Discrete Choice Selected Button Graphic", out relativePath))
            {
                SelectedButtonGraphic = "[%GraphicsPath()%]" + relativePath;
            }
        }

        public DelegateCommand ShowEditorForSelectedButtonGraphicCommand { get; set; }
        private void ShowEditorForSelectedButtonGraphic()
        {
            // The project is passed so the editor can insert graphics the same way SelectGraphic does.
            SyntaxEditorForm syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = SelectedButtonGraphic, Language = LanguageSyntaxSingletons.HtmlLanguage };

            // The edited HTML replaces the graphic text only when the editor closes with a true
            // result; otherwise the previous text stays.
            var dr = LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm, true);
            if (dr == true)
            {
                SelectedButtonGraphic = syntaxEditorForm.EditText;
            }
        }

        public DelegateCommand PreviewCommand { get; set; }
        /// <summary>
        /// Order matters: the host form must validate and save its own pending state before the
        /// clone gets these settings and goes to the callback, and the preview comes last so it
        /// reflects both. Without a previewable form nothing happens, and any exception is shown to
        /// the user rather than passed on.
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
                        SaveDiscreteChoiceSettings?.Invoke(_clonedTaskTemplate);

                        PreviewableForm.ShowPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
            }

        }

        /// <summary>
        /// Shared copy step: Preview points it at the clone and OK at the original, so both receive
        /// the same five fields.
        /// </summary>
        private void Save(CbcTaskTemplate taskTemplateToSave)
        {
            taskTemplateToSave.DiscreteConceptSelectionColor = SelectionColorViewModel.Color;
            taskTemplateToSave.DiscreteUseGraphicWhenSelected = UseGraphicForSelectedButton;
            taskTemplateToSave.DiscreteSelectedGraphic = SelectedButtonGraphic;
            taskTemplateToSave.DiscreteGraphicWidth = SelectedButtonGraphicWidth;
            taskTemplateToSave.DiscreteGraphicHeight = SelectedButtonGraphicHeight;
        }

        #endregion

        #region OK/Cancel
        public DelegateCommand CloseWindowSaveCommand { get; set; }
        public DelegateCommand CloseWindowCancelCommand { get; set; }
        
        /// <summary>
        /// Assigned by the host: when it is null Preview does nothing, and when the callback is
        /// null Preview and Cancel skip the call.
        /// </summary>
        public IPreviewableForm PreviewableForm { get; internal set; }
        public Action<CbcTaskTemplate> SaveDiscreteChoiceSettings { get; internal set; }
        
        private bool Verify()
        {
            return true;
        }
        
        private void Save()
        {
            // Writes to the original only; the clone keeps whatever the last preview put into it.
            Save(_originalTaskTemplate);
                         
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        private void Cancel()
        {
            // Hands the unchanged original back so a host that applied a previewed clone can
            // return to the stored settings.
            SaveDiscreteChoiceSettings?.Invoke(_originalTaskTemplate);

            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
        #endregion

    }
}
