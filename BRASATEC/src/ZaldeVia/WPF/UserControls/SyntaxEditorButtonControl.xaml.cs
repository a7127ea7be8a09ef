/*
 * Button control that opens a SyntaxEditorForm to edit a bound FormattedText and reports accepted
 * edits. Hosts supply the language, toolbar flag, preview form, save callback and dialog service
 * through dependency properties. The constructor assigns ShowSyntaxEditorButtonCommand, which runs
 * Button_Click. When the dialog is accepted, the form's text is written into the existing
 * FormattedText object and TextChanged fires, which the syntax editor views handle to reload their
 * editors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    /// <summary>
    ///     Interaction logic for SyntaxEditorButtonControl.xaml
    /// </summary>
    public partial class SyntaxEditorButtonControl
    {
        #region --- Events ---

        /// <summary>
        /// Raised only after the dialog returns true. Hosts rely on it because Button_Click changes
        /// FormattedText.Text without replacing the bound object.
        /// </summary>
        public event EventHandler TextChanged;

        #endregion

        public static readonly DependencyProperty ShowHtmlToolbarProperty =
            DependencyProperty.Register("ShowHtmlToolbar", typeof(bool), typeof(SyntaxEditorButtonControl),
                new PropertyMetadata(true));

        public bool ShowHtmlToolbar
        {
            get { return (bool) GetValue(ShowHtmlToolbarProperty); }
            set { SetValue(ShowHtmlToolbarProperty, value); }
        }

        /// <summary>
        /// Binds two-way by default, but Button_Click changes only the Text of the object it holds,
        /// so the binding itself never sees a new value.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.Register("FormattedText", typeof(FormattedText), typeof(SyntaxEditorButtonControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public FormattedText FormattedText
        {
            get { return (FormattedText) GetValue(FormattedTextProperty); }
            set { SetValue(FormattedTextProperty, value); }
        }

        public static readonly DependencyProperty SyntaxLanguageProperty =
            DependencyProperty.Register("SyntaxLanguage", typeof(DynamicOutliningSyntaxLanguage),
                typeof(SyntaxEditorButtonControl),
                new PropertyMetadata(null));


        public DynamicOutliningSyntaxLanguage SyntaxLanguage
        {
            get { return (DynamicOutliningSyntaxLanguage) GetValue(SyntaxLanguageProperty); }
            set { SetValue(SyntaxLanguageProperty, value); }
        }

        public static readonly DependencyProperty PreviewableFormProperty =
            DependencyProperty.Register("PreviewableForm", typeof(IPreviewableForm),
                typeof(SyntaxEditorButtonControl),
                new PropertyMetadata(null));


        public IPreviewableForm PreviewableForm
        {
            get { return (IPreviewableForm) GetValue(PreviewableFormProperty); }
            set { SetValue(PreviewableFormProperty, value); }
        }


        public static readonly DependencyProperty SaveValFuncProperty =
            DependencyProperty.Register("SaveValFunc", typeof(Action<string>), typeof(SyntaxEditorButtonControl),
                new PropertyMetadata(null));

        public Action<string> SaveValFunc
        {
            get { return (Action<string>) GetValue(SaveValFuncProperty); }
            set { SetValue(SaveValFuncProperty, value); }
        }


        public static readonly DependencyProperty ShowSyntaxEditorButtonCommandProperty =
            DependencyProperty.Register("ShowSyntaxEditorButtonCommand", typeof(BasicCommand),
                typeof(SyntaxEditorButtonControl),
                new PropertyMetadata(null));

        public BasicCommand ShowSyntaxEditorButtonCommand
        {
            get { return (BasicCommand) GetValue(ShowSyntaxEditorButtonCommandProperty); }
            set { SetValue(ShowSyntaxEditorButtonCommandProperty, value); }
        }

        #region --- Dependency Properties ---

        public static readonly DependencyProperty DialogServiceProperty =
            DependencyProperty.Register("DialogService", typeof(IDialogService), typeof(SyntaxEditorButtonControl),
                new PropertyMetadata(null));

        #endregion

        #region --- Local Properties ---

        public IDialogService DialogService
        {
            get { return (IDialogService) GetValue(DialogServiceProperty); }
            set { SetValue(DialogServiceProperty, value); }
        }
        
        #endregion

        #region --- Constructors ---

        public SyntaxEditorButtonControl()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the command exists once construction ends.
            // Setting this property later replaces it with another handler.
            ShowSyntaxEditorButtonCommand = new BasicCommand(Button_Click);
        }
        #endregion

        private void Button_Click(object obj)
        {
            // GlobalVariablesSingleton.Study and DialogService are passed to the form as they
            // stand. The using block disposes of the form whether or not the dialog is accepted.
            using (var editor = new SyntaxEditorForm(GlobalVariablesSingleton.Study, DialogService))
            {
                // FormattedText must be non-null here, or reading Text throws before the dialog
                // opens.
                editor.EditText = FormattedText.Text;
                editor.HtmlToolBar = ShowHtmlToolbar;
                editor.Language = SyntaxLanguage;
                // PreviewableForm and SaveValFunc are handed over only when set, so the form keeps
                // its own values for any that are null.
                if (PreviewableForm != null)
                {
                    editor.PreviewableForm = PreviewableForm;
                }

                if (SaveValFunc != null)
                {
                    editor.SaveValFunc = SaveValFunc;
                }

                // DialogService must be non-null. The result is nullable, and both false and null
                // count as a cancel.
                bool? result = DialogService.Show(editor, true);

                if (result == true)
                {
                    // Example: the user edits "Hello" to "Hello world" and accepts. Text becomes
                    // "Hello world", and TextChanged lets SyntaxEditorControlView or
                    // LargeSyntaxEditorControl copy it into their editor.
                    FormattedText.Text = editor.EditText;
                    TextChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
