/*
 * A view model for a WPF dialog that gathers options for generating respondent identifiers: how
 * many to make, their length, whether letters and digits are used, and which characters to leave
 * out. The constructor loads the application settings and fills each property from a stored value,
 * passing a default alongside each key. Prism re-evaluates the OK command whenever one of the five
 * observed properties raises a change. Each evaluation runs CanCloseWindowOk, which also rewrites
 * ErrorText. OK writes the values back to the settings, saves them and closes the window with
 * DialogResult true, while Cancel closes it with false and saves nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class GenerateRespondentIdentifiersViewModel : BindableBase
    {
        /// <summary>
        /// The constructor reads these keys and CloseWindowOk writes them, so renaming a key means
        /// a stored value is no longer picked up.
        /// </summary>
        private const string RowCountSettingsKey = "Password_Auto_Generate.RowCount";
        private const string CharacterCountSettingsKey = "Password_Auto_Generate.CharacterCount";
        private const string UseLettersSettingsKey = "Password_Auto_Generate.UseLetters";
        private const string UseNumbersSettingsKey = "Password_Auto_Generate.UseNumbers";
        private const string ExcludeCharactersSettingsKey = "Password_Auto_Generate.ExcludedCharacters";
        private const int MinRowCount = 1;
        private const int MaxRowCount = 1000000;
        private const int MinCharacterCount = 1;
        private const int MaxCharacterCount = 250;
        /// <summary>
        /// Exclusions are matched by exact character with Except, so only uppercase entries in
        /// ExcludedCharacters remove letters from this set.
        /// </summary>
        public const string CharacterSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public const string DigitSet = "0123456789";
        private string _rowCount;
        private string _characterCount;
        private bool _useLetters;
        private bool _useNumbers;
        private string _excludedCharacters;
        private string _errorText;

        public GenerateRespondentIdentifiersViewModel()
        {
            // ObservesProperty raises CanExecuteChanged when a listed property changes, so the OK
            // button state and the error message follow each edit.
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk, CanCloseWindowOk);
            CloseWindowOkCommand.ObservesProperty(() => RowCount);
            CloseWindowOkCommand.ObservesProperty(() => CharacterCount);
            CloseWindowOkCommand.ObservesProperty(() => UseLetters);
            CloseWindowOkCommand.ObservesProperty(() => UseNumbers);
            CloseWindowOkCommand.ObservesProperty(() => ExcludedCharacters);
            CloseWindowCancelCommand = new DelegateCommand<Window>(CloseWindowCancel);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            RowCount = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(RowCountSettingsKey, "100");
            CharacterCount = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(CharacterCountSettingsKey, "8");
            UseLetters = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(UseLettersSettingsKey, true);
            UseNumbers = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(UseNumbersSettingsKey, true);
            // The default is comma-separated, but only its letters and digits count, because both
            // readers filter out everything else.
            ExcludedCharacters = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(ExcludeCharactersSettingsKey, "I,O,0,1");
        }

        public string RowCount
        {
            get { return _rowCount; }
            set { SetProperty(ref _rowCount, value); }
        }

        public string CharacterCount
        {
            get { return _characterCount; }
            set { SetProperty(ref _characterCount, value); }
        }

        public bool UseLetters
        {
            get { return _useLetters; }
            set { SetProperty(ref _useLetters, value); }
        }

        public bool UseNumbers
        {
            get { return _useNumbers; }
            set { SetProperty(ref _useNumbers, value); }
        }

        public string ExcludedCharacters
        {
            get { return _excludedCharacters; }
            set { SetProperty(ref _excludedCharacters, value); }
        }

        /// <summary>
        /// Only CanCloseWindowOk writes this. It holds the first failed check's message, or is
        /// empty once all checks pass.
        /// </summary>
        public string ErrorText
        {
            get { return _errorText; }
            private set { SetProperty(ref _errorText, value); }
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure, so only one message shows
        /// at a time. The row and length parses here are what make the later Convert.ToInt32 calls
        /// succeed.
        /// </summary>
        private bool CanCloseWindowOk(Window window)
        {
            if (string.IsNullOrWhiteSpace(RowCount))
            {
                ErrorText = "The number to generate cannot be blank.";
                return false;
            }

            // Non-numeric text or values outside the int range fail the parse and get the same
            // message as an out-of-range number.
            int rowCount;
            if (!int.TryParse(RowCount, out rowCount) || rowCount < 1 || rowCount > MaxRowCount)
            {
                ErrorText = $"The number to generate must be between {MinRowCount} and {MaxRowCount}.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(CharacterCount))
            {
                ErrorText = "The number of characters cannot be blank.";
                return false;
            }

            int characterCount;
            if (!int.TryParse(CharacterCount, out characterCount) || characterCount < 1 || characterCount > MaxCharacterCount)
            {
                ErrorText = $"The number of characters must be between {MinCharacterCount} and {MaxCharacterCount}.";
                return false;
            }

            if (!UseLetters && !UseNumbers)
            {
                ErrorText = "Identifiers must contain either letters or numbers.";
                return false;
            }

            // Filtering to letters and digits drops commas and spaces, so "I, O" and "IO" exclude
            // the same characters.
            char[] excludedCharacters = ExcludedCharacters.Where(c => char.IsLetterOrDigit(c)).ToArray();
            List<char> charSet = new List<char>();
            if (UseLetters)
            {
                charSet.AddRange(CharacterSet.Except(excludedCharacters));
            }

            if (UseNumbers)
            {
                charSet.AddRange(DigitSet.Except(excludedCharacters));
            }

            // Math.Pow returns a double, so lengths up to 250 cannot overflow. With the defaults,
            // 24 letters plus 8 digits give 32^8, about 1.1e12, which is enough for 100 rows. With
            // digits only, 0 and 1 excluded and a length of 2, 8^2 = 64 is below 100 and the check
            // fails. If every character is excluded, the set is empty and the result is 0.
            double combinations = Math.Pow(charSet.Count, Convert.ToInt32(CharacterCount));
            if (combinations < Convert.ToInt32(RowCount))
            {
                ErrorText = $"The number of possible combinations is {combinations}.";
                return false;
            }

            // Clearing the message here stops an earlier error from staying on screen after the
            // input becomes valid.
            ErrorText = string.Empty;
            return true;
        }

        private void CloseWindowOk(Window window)
        {
            // Saving the filtered characters joined with commas means input such as "I O 0 1" is
            // stored as "I,O,0,1".
            string excludedCharacters = string.Join(",", ExcludedCharacters.Where(c => char.IsLetterOrDigit(c)));
            // Loading again just before setting and saving puts the new values on top of the
            // current stored settings.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(RowCountSettingsKey, RowCount);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(CharacterCountSettingsKey, CharacterCount);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(UseLettersSettingsKey, UseLetters);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(UseNumbersSettingsKey, UseNumbers);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(ExcludeCharactersSettingsKey, excludedCharacters);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();

            // With a null window the settings are still saved, but no dialog result is set.
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        public DelegateCommand<Window> CloseWindowCancelCommand { get; }

        /// <summary>
        /// Edits made in the dialog are never written to the settings on this path.
        /// </summary>
        private void CloseWindowCancel(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }
    }
}
