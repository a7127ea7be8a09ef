/*
 * Code-behind for a label that switches to a text box for in-place editing. A double-click sets
 * IsInEditMode when AllowEdit is true. The edit text box records the starting text when it loads;
 * Return or losing focus commits, and Escape restores the recorded text. Each commit reads the
 * text box's validation state into HasValidationError, trims trailing whitespace when valid and
 * leaves edit mode only without an error; otherwise focus returns to the text box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Interaction logic for EditableTextLabel.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class EditableTextLabel
    {
        /// <summary>
        /// Text restored on Escape. It is recorded when the edit TextBox loads, so it holds the
        /// value from the start of the current edit.
        /// </summary>
        private string _oldText;

        #region Dependency Properties

        /// <summary>
        /// Binds two-way by default, so edits flow back to the source without setting Mode, and
        /// every change passes through OnTextPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EditableTextLabel),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        /// <summary>
        /// Also two-way by default, so a bound view model sees when editing starts and ends.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextLabel),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty LabelStyleProperty =
            DependencyProperty.Register("LabelStyle", typeof(Style), typeof(EditableTextLabel), new PropertyMetadata(null));

        public static readonly DependencyProperty TextBoxStyleProperty =
            DependencyProperty.Register("TextBoxStyle", typeof(Style), typeof(EditableTextLabel), new PropertyMetadata(null));

        public static readonly DependencyProperty HasValidationErrorProperty =
            DependencyProperty.Register(nameof(HasValidationError), typeof(bool), typeof(EditableTextLabel), new PropertyMetadata(false));

        public static readonly DependencyProperty AllowEditProperty =
            DependencyProperty.Register(nameof(AllowEdit), typeof(bool), typeof(EditableTextLabel), new PropertyMetadata(true));

        public static readonly DependencyProperty ValidationProviderProperty =
            DependencyProperty.Register(nameof(ValidationProvider), typeof(object), typeof(EditableTextLabel), new PropertyMetadata(null));

        #endregion

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EditableTextLabel textLabel)
            {
                // _oldText is set only while it is still null, so this captures the first non-null
                // Text; later changes leave it alone, and TextBox_Loaded refreshes it at the start
                // of each edit.
                if (textLabel._oldText == null)
                {
                    textLabel._oldText = (string)e.NewValue;
                }

                Trace.WriteLine($"EditableTextLabel._oldText = {textLabel._oldText}");
            }
        }

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        public Style TextBoxStyle
        {
            get { return (Style)GetValue(TextBoxStyleProperty); }
            set { SetValue(TextBoxStyleProperty, value); }
        }

        public bool HasValidationError
        {
            get { return (bool)GetValue(HasValidationErrorProperty); }
            set { SetValue(HasValidationErrorProperty, value); }
        }

        public bool AllowEdit
        {
            get { return (bool)GetValue(AllowEditProperty); }
            set { SetValue(AllowEditProperty, value); }
        }

        public object ValidationProvider
        {
            get { return GetValue(ValidationProviderProperty); }
            set { SetValue(ValidationProviderProperty, value); }
        }

        #region Constructor

        public EditableTextLabel()
        {
            InitializeComponent();

            // In the designer the constructor returns here, so focus setup and the double-click
            // and LostFocus handlers are not attached.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            Focusable = true;
            // Focusable lets the control itself take keyboard focus; a null FocusVisualStyle
            // removes the default focus rectangle around it.
            FocusVisualStyle = null;

            MouseDoubleClick += (s, e) =>
            {
                if (AllowEdit)
                    IsInEditMode = true;
            };

            LostFocus += TextBox_LostFocus;
        }

        #endregion

        #region Event handlers

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // Recorded at load, so Escape restores the text as it was when this edit began,
                // not the first value ever set.
                _oldText = Text;
                textBox.Focus();
                // Focusing and selecting everything lets the first keystroke replace the whole
                // text.
                textBox.SelectAll();
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // Read before the key is handled, so Return acts on the validation state of the
                // text as last validated.
                HasValidationError = Validation.GetHasError(textBox);

                if (e.Key == Key.Return)
                {
                    if (!HasValidationError)
                    {
                        // TrimEnd removes trailing whitespace only, e.g. "report  " becomes
                        // "report" while leading spaces stay; a null text gives null, which equals
                        // the original, so nothing is assigned.
                        string trimmedText = textBox.Text?.TrimEnd();
                        if (trimmedText != textBox.Text)
                        {
                            textBox.Text = trimmedText; // disaster prevention for errant trailing spaces (which only cause grief when trying to use the file system somewhere else)
                        }
                    }
                    // Edit mode stays on while there is an error, so pressing Return on invalid
                    // text keeps the user in the text box.
                    IsInEditMode = HasValidationError;
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape)
                {
                    // Restores the text recorded at the start of the edit; when Text is bound
                    // two-way, the restored value also goes back to the source.
                    Text = _oldText;
                    Trace.WriteLine($"Resetting the old text = {Text}");
                    IsInEditMode = false;
                    e.Handled = true;
                }
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // only allow leaving the control if there is no validation error
                HasValidationError = Validation.GetHasError(textBox);
                if (!HasValidationError)
                {
                    string trimmedText = textBox.Text?.TrimEnd();
                    if (trimmedText != textBox.Text)
                    {
                        textBox.Text = trimmedText; // disaster prevention for errant trailing spaces (which only cause grief when trying to use the file system somewhere else)
                    }

                    // Edit mode ends only after the trim, so the trimmed text is what the text box
                    // holds when editing finishes.
                    IsInEditMode = false;
                }
                else
                {
                    // keep focus if there is a validation error, so the user is stuck in the ui making corrections
                    textBox.Focus();
                }
            }
        }

        /// <summary>
        /// Same validation, trimming and refocus as TextBox_LostFocus, run when keyboard focus
        /// leaves the text box.
        /// </summary>
        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // only allow leaving the control if there is no validation error
                HasValidationError = Validation.GetHasError(textBox);
                if (!HasValidationError)
                {
                    string trimmedText = textBox.Text?.TrimEnd();
                    if (trimmedText != textBox.Text)
                    {
                        textBox.Text = trimmedText; // disaster prevention for errant trailing spaces (which only cause grief when trying to use the file system somewhere else)
                    }

                    IsInEditMode = false;
                }
                else
                {
                    // keep focus if there is a validation error, so the user is stuck in the ui making corrections
                    textBox.Focus();
                }
            }
        }

        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // Keeps HasValidationError in step whenever the text box reports a validation
                // error added or removed, not just on key presses and focus changes.
                HasValidationError = Validation.GetHasError(textBox);
                Trace.WriteLine($"HasValidationError = {HasValidationError}");
            }
        }

        #endregion
    }
}
