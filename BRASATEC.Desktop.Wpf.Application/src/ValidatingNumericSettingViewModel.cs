/*
 * Keeps a typed number's text, its parsed value and its error in step. Each change of the text,
 * Min or Max runs Validate, which sets ValidatedValue and Error together; the constructor runs it
 * too, so both are set before any binding reads them. Only text changes call the optional
 * callback, and bindings see the error through IDataErrorInfo on the Value column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// A numeric setting typed as text: every change of Value is parsed and checked against Min and
    /// Max; ValidatedValue holds the number only while the text is valid (null when it is not, or
    /// when an empty text is allowed and given).
    /// </summary>
    public class ValidatingNumericSettingViewModel<T> : BindableBase, IDataErrorInfo where T : struct, IComparable<T>
    {
        private readonly Action _onChanged;
        private string _value;
        private T? _min;
        private T? _max;
        private T? _validatedValue;
        private string _error;

        public ValidatingNumericSettingViewModel(T? defaultValue = null, T? minValue = null, T? maxValue = null,
            bool allowEmpty = false, Action onChanged = null, bool showSlider = false)
        {
            _min = minValue;
            _max = maxValue;
            AllowEmpty = allowEmpty;
            ShowSlider = showSlider;
            _onChanged = onChanged;
            // The default is written in the current culture, the same culture Validate parses
            // with.
            _value = defaultValue.HasValue ? Convert.ToString(defaultValue.Value, CultureInfo.CurrentCulture) : string.Empty;
            Validate();
        }

        /// <summary>
        /// No default, so the text starts empty; with emptyIsNoValue false it starts invalid with
        /// the required-value error.
        /// </summary>
        public ValidatingNumericSettingViewModel(T? minimum, T? maximum, bool emptyIsNoValue)
            : this(null, minimum, maximum, emptyIsNoValue)
        {
        }

        /// <summary>
        /// The text as typed.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (SetProperty(ref _value, value))
                {
                    // Validation runs before the callback, so the callback sees the new
                    // ValidatedValue and Error.
                    Validate();
                    _onChanged?.Invoke();
                }
            }
        }

        public T? Min
        {
            get { return _min; }
            set
            {
                // Changing a bound revalidates the current text without calling the callback.
                // Example: text 5 with Max set to 3 clears ValidatedValue and gives the at-most-3
                // error.
                if (SetProperty(ref _min, value))
                {
                    Validate();
                }
            }
        }

        public T? Max
        {
            get { return _max; }
            set
            {
                if (SetProperty(ref _max, value))
                {
                    Validate();
                }
            }
        }

        public bool AllowEmpty { get; }

        public bool ShowSlider { get; }

        public T? ValidatedValue
        {
            get { return _validatedValue; }
            private set { SetProperty(ref _validatedValue, value); }
        }

        /// <summary>
        /// Why the text is not valid; empty while it is.
        /// </summary>
        public string Error
        {
            get { return _error; }
            private set
            {
                if (SetProperty(ref _error, value))
                {
                    // IsValid is derived from Error, so its change is raised here.
                    RaisePropertyChanged(nameof(IsValid));
                }
            }
        }

        public bool IsValid => string.IsNullOrEmpty(Error);

        /// <summary>
        /// Only the Value column reports an error; every other column reports none.
        /// </summary>
        public string this[string columnName] => columnName == nameof(Value) ? Error : string.Empty;

        public override string ToString()
        {
            return Value;
        }

        private void Validate()
        {
            // Surrounding spaces are ignored, so a text of only spaces counts as empty.
            var input = _value?.Trim() ?? string.Empty;
            if (input.Length == 0)
            {
                ValidatedValue = null;
                Error = AllowEmpty ? string.Empty : "A value is required.";
                return;
            }

            T parsed;
            try
            {
                // For T of int, a text such as 12.5 raises FormatException and one too large for
                // int raises OverflowException; both become the not-a-number error below.
                parsed = (T)Convert.ChangeType(input, typeof(T), CultureInfo.CurrentCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                ValidatedValue = null;
                Error = $"'{input}' is not a valid number.";
                return;
            }

            var comparer = Comparer<T>.Default;
            // Bounds are inclusive. Example: Min 1 and Max 10 accept 1 and 10 and reject 0 with
            // the between-1-and-10 error.
            if ((_min.HasValue && comparer.Compare(parsed, _min.Value) < 0) ||
                (_max.HasValue && comparer.Compare(parsed, _max.Value) > 0))
            {
                ValidatedValue = null;
                Error = _min.HasValue && _max.HasValue
                    ? $"The value must be between {_min.Value} and {_max.Value}."
                    : _min.HasValue
                        ? $"The value must be at least {_min.Value}."
                        : $"The value must be at most {_max.Value}.";
                return;
            }

            ValidatedValue = parsed;
            Error = string.Empty;
        }
    }
}
