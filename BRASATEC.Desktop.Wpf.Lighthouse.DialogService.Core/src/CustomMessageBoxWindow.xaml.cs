/*
 * Backs a XAML message box whose buttons carry caller-supplied labels. Initialize must be called
 * before the window is shown, to fill the caption, the message and the button texts. Each button
 * click stores that button's zero-based index in Result and closes the window.
 */
using System;
using System.Windows;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core
{
    /// <summary>
    /// Interaction logic for CustomMessageBoxWindow.xaml
    /// </summary>
    internal partial class CustomMessageBoxWindow
    {
        public CustomMessageBoxWindow()
        {
            InitializeComponent();
        }

        public void Initialize(string message, string caption, string[] choiceOptions)
        {
            // The choice count is checked before any control is changed, so a rejected call leaves
            // the window untouched. A null array throws on Length.
            if (!choiceOptions.Length.IsBetween(2, 3))
            {
                throw new ArgumentException("This dialog only supports 2 or 3 custom button choices.");
            }

            Title = caption;
            _messageBlock.Text = message;

            _button1Label.Text = choiceOptions[0];
            _button2Label.Text = choiceOptions[1];
            if (choiceOptions.Length == 3)
            {
                _button3Label.Text = choiceOptions[2];
                _button3.Visibility = Visibility.Visible;
            }
            else
            {
                _button3.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// If the window is closed without a button, Result keeps its default 0, the same value as
        /// the first button.
        /// </summary>
        public int Result { get; private set; }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            Result = 0;
            Close();
        }

        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            Result = 1;
            Close();
        }

        private void Button3_Click(object sender, RoutedEventArgs e)
        {
            Result = 2;
            Close();
        }
    }
}
