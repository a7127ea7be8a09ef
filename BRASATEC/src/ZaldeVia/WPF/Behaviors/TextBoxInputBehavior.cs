/*
 * Restricts what can be typed, pasted or spaced into a text box by building the text that each
 * input would produce and testing it against the chosen input mode. Text input, the Space key and
 * paste all take the same path: the candidate string replaces the current selection, is inserted
 * at the caret, and is then validated. A rejected input beeps and is cancelled. Handlers are added
 * when the behavior attaches and removed when it detaches.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace BRASATEC.ZaldeVia.WPF.Behaviors
{
    [ExcludeFromCodeCoverage]
    internal class TextBoxInputBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Invariant-culture parsing with these styles accepts a sign, a period as decimal point
        /// and commas as group separators, but no exponent or surrounding white space.
        /// </summary>
        private const NumberStyles ValidNumberStyles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;

        /// <summary>
        /// Registered as a dependency property so it can be bound; InputMode is a plain property.
        /// </summary>
        public static readonly DependencyProperty JustPositiveDecimalInputProperty = DependencyProperty.Register(nameof(JustPositiveDecimalInput), typeof(bool), typeof(TextBoxInputBehavior), new FrameworkPropertyMetadata(false));

        public TextBoxInputBehavior()
        {
            InputMode = TextBoxInputMode.None;
            JustPositiveDecimalInput = false;
        }

        public TextBoxInputMode InputMode { get; set; }

        public bool JustPositiveDecimalInput
        {
            get => (bool)GetValue(JustPositiveDecimalInputProperty);
            set => SetValue(JustPositiveDecimalInputProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewTextInput += this.AssociatedObjectPreviewTextInput;
            AssociatedObject.PreviewKeyDown += this.AssociatedObjectPreviewKeyDown;
            DataObject.AddPastingHandler(AssociatedObject, this.Pasting);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewTextInput -= this.AssociatedObjectPreviewTextInput;
            AssociatedObject.PreviewKeyDown -= this.AssociatedObjectPreviewKeyDown;
            DataObject.RemovePastingHandler(AssociatedObject, this.Pasting);
        }
        
        /// <summary>
        /// Pastes that carry no string are always refused.
        /// </summary>
        private void Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                var pastedText = (string)e.DataObject.GetData(typeof(string));
                var potentialInput = this.GetText(pastedText);

                if (!IsValidInput(potentialInput))
                {
                    SystemSounds.Beep.Play();
                    e.CancelCommand();
                }
            }
            else
            {
                SystemSounds.Beep.Play();
                e.CancelCommand();
            }
        }

        private void AssociatedObjectPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is checked on key down because WPF text boxes do not report it through
            // PreviewTextInput.
            if (e.Key == Key.Space)
            {
                var potentialInput = this.GetText(" ");

                if (!IsValidInput(potentialInput))
                {
                    SystemSounds.Beep.Play();
                    e.Handled = true;
                }
            }
        }

        private void AssociatedObjectPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var potentialInput = this.GetText(e.Text);

            if (!IsValidInput(potentialInput))
            {
                SystemSounds.Beep.Play();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds the text that would result from the input: the selection, clamped to the current
        /// length, is removed, and the input is inserted at the caret, clamped to the shortened
        /// text. For example, with text "123", selection start 1 and length 1, the removal gives
        /// "13"; a caret index of 3 is clamped to 2, so input "4" gives "134".
        /// </summary>
        private string GetText(string input)
        {
            var currentTextBox = AssociatedObject;

            var newStartIndex = currentTextBox.SelectionStart;
            if (currentTextBox.Text.Length < newStartIndex)
            {
                newStartIndex = currentTextBox.Text.Length;
            }

            var selectionLength = currentTextBox.SelectionLength;
            if (currentTextBox.Text.Length < newStartIndex + selectionLength)
            {
                selectionLength = currentTextBox.Text.Length - newStartIndex;
            }

            var newFullText = currentTextBox.Text.Remove(newStartIndex, selectionLength);

            var caretIndex = currentTextBox.CaretIndex;
            if (newFullText.Length < caretIndex)
            {
                caretIndex = newFullText.Length;
            }

            return newFullText.Insert(caretIndex, input);
        }

        private bool IsValidInput(string input)
        {
            switch (this.InputMode)
            {
                case TextBoxInputMode.None:
                    return true;

                case TextBoxInputMode.DigitInput:
                    return this.CheckIsDigit(input);

                case TextBoxInputMode.DecimalInput:
                    // Commas are counted first so that at most one comma appears, even though the
                    // parse below would accept commas as group separators.
                    if (input.ToCharArray().Where(x => x == ',').Count() > 1)
                    {
                        return false;
                    }

                    // A minus sign is allowed only when negative input is permitted, only once and
                    // only at the start; a lone "-" passes so that a negative number can be
                    // started.
                    if (input.Contains("-"))
                    {
                        if (JustPositiveDecimalInput)
                        {
                            return false;
                        }
                        
                        if (input.IndexOf("-", StringComparison.Ordinal) > 0)
                        {
                            return false;
                        }
                        
                        if (input.ToCharArray().Where(x => x == '-').Count() > 1)
                        {
                            return false;
                        }

                        if (input.Length == 1)
                        {
                            return true;
                        }
                    }
                    
                    // The partial entries "." and "-." are accepted because they cannot parse yet
                    // but can grow into valid numbers.
                    if ((input.Length == 1 && input[0] == '.') || input == "-.")
                    {
                        return true;
                    }

                    return decimal.TryParse(input, ValidNumberStyles, CultureInfo.InvariantCulture, out _);

                default:
                    throw new ArgumentException("Unknown TextBoxInputMode");
            }
        }

        private bool CheckIsDigit(string wert)
        {
            return wert.ToCharArray().All(char.IsDigit);
        }
    }
}
