using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.UserControls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Hosts the WPF FormattedTextEditorView for one FormattedText on a WinForms form. Call
    /// Initialize before use: FormattedText and the editor's commands come from the view model
    /// it creates.
    /// </summary>
    public class FormattedTextEditorControl : UserControl
    {
        private string _label = "Label";
        private FormattedTextEditorViewModel _viewModel;

        public FormattedTextEditorControl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FormattedText FormattedText => _viewModel?.FormattedText;

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue("Label")]
        [Description("Label for the text editor")]
        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                if (_viewModel != null)
                {
                    _viewModel.Label = value;
                }
            }
        }

        /// <summary>
        /// The WinForms editor the view hosts.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SyntaxEditor SyntaxEditor => FindSyntaxEditor(_formattedTextEditorView);

        /// <summary>
        /// HTML highlighting is applied only when TextEditorOptions.DisableColorPrompt is false;
        /// settings are reloaded first so the stored value is current.
        /// </summary>
        public void Initialize(FormattedText initialText, ILighthouseProject lighthouseProject, IPreviewableForm previewableForm = null, Action<string> saveValueAction = null)
        {
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            var language = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("TextEditorOptions.DisableColorPrompt", false) ? null : LanguageSyntaxSingletons.HtmlLanguage;
            _viewModel = new FormattedTextEditorViewModel(lighthouseProject, _label, initialText, previewableForm, saveValueAction, language);
            _formattedTextEditorView.DataContext = _viewModel;
        }

        private static SyntaxEditor FindSyntaxEditor(System.Windows.DependencyObject parent)
        {
            foreach (var child in System.Windows.LogicalTreeHelper.GetChildren(parent))
            {
                if (child is WindowsFormsHost host && host.Child is SyntaxEditor editor)
                {
                    return editor;
                }
                if (child is System.Windows.DependencyObject element)
                {
                    var found = FindSyntaxEditor(element);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private ElementHost _elementHost;
        private FormattedTextEditorView _formattedTextEditorView;

        private void InitializeComponent()
        {
            this._elementHost = new System.Windows.Forms.Integration.ElementHost();
            this._formattedTextEditorView = new BRASATEC.ZaldeVia.WPF.UserControls.FormattedTextEditorView();
            this.SuspendLayout();
            // 
            // _elementHost
            // 
            this._elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._elementHost.Location = new System.Drawing.Point(0, 0);
            this._elementHost.Name = "_elementHost";
            this._elementHost.Size = new System.Drawing.Size(761, 142);
            this._elementHost.TabIndex = 0;
            this._elementHost.Child = this._formattedTextEditorView;
            // 
            // FormattedTextEditorControl
            // 
            this.Controls.Add(this._elementHost);
            this.Name = "FormattedTextEditorControl";
            this.Size = new System.Drawing.Size(761, 142);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
