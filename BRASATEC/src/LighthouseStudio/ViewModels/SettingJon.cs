using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels;

/// <summary>
/// Object for storing a setting value along with Min and Max
/// </summary>
public class SettingJon<T> : ViewModelBase, ISettingJon, IDataErrorInfo where T : struct, IComparable<T>
{
	private string? _value;
	private T? _min;
	private T? _max;

	private readonly T? _defaultValue;

	private const string _invalidValueMessage = "Value is not valid.";
	private const string _noBlanksMessage = "Value cannot be blank.";
	private readonly bool _hasMinAndMax;
	private readonly bool _hasMin;
	private readonly bool _hasMax;

	private readonly bool _emptyStringIsNull;

	private readonly Action? _valueChanged;

	public bool IsNullable { get; private set; }

	public bool IsValid => this[nameof(Value)] == null;

	/// <summary>
	/// A min or max left out stays null, so that side of the range is not checked.
	/// </summary>
	public SettingJon(T? defaultValue, T? min = null, T? max = null, bool isNullable = false, bool emptyStringIsNull = true, Action? valueChanged = null)
	{
		_defaultValue = defaultValue;
		Min = min;
		Max = max;

		_hasMin = Min.HasValue;
		_hasMax = Max.HasValue;
		_hasMinAndMax = _hasMin && _hasMax;

		IsNullable = isNullable;
		_emptyStringIsNull = emptyStringIsNull;
		_valueChanged = valueChanged;

		Value = _defaultValue?.ToString();
	}

	private T? _validatedValue;
	public T? ValidatedValue
	{
		get => _validatedValue;
		set
		{
			_validatedValue = value;
			RaisePropertyChanged(nameof(ValidatedValue));
		}
	}

	/// <summary>
	/// The value of the setting
	/// </summary>
	public string? Value
	{
		get => _value;
		set
		{
			// With _emptyStringIsNull, "" and null are treated the same for both storage and the
			// blank check.
			if (value == "" && _emptyStringIsNull)
				value = null;
			
			_value = value;
			RaisePropertyChanged(nameof(Value));
			_valueChanged?.Invoke();
		}
	}

	/// <summary>
	/// The min value
	/// </summary>
	public T? Min
	{
		get => _min;
		set
		{
			_min = value;
			RaisePropertyChanged(nameof(Min));
		}
	}

	/// <summary>
	/// The max value
	/// </summary>
	public T? Max
	{
		get => _max;
		set
		{
			_max = value;
			RaisePropertyChanged(nameof(Max));
		}
	}

	/// <summary>
	/// The Default value for the SettingJon
	/// </summary>
	public T? DefaultValue => _defaultValue;

	/// <summary>
	/// Validates the value of the setting
	/// </summary>
	public string? this[string propertyName]
	{
		// WPF calls this indexer for validation. As a side effect it sets ValidatedValue and
		// Error, and it ignores propertyName.
		get
		{
			//This is why they are nullable.
			ValidatedValue = default;
			T? validatedValue = default;

			string? message = null;

			bool hasValue = _emptyStringIsNull ? !string.IsNullOrEmpty(Value) : Value != null;
			
			if (!hasValue && !IsNullable)
				message = _noBlanksMessage;

			if (message == null && hasValue)
			{
				T value = default;
				try
				{
					// Convert.ChangeType uses the current culture, so "1,5" may parse differently
					// by locale. Any failure is reported as an invalid value.
					value = (T) Convert.ChangeType(Value, typeof(T));
				}
				catch
				{
					message = _invalidValueMessage;
				}
				
				if (message == null)
				{
					bool tooLow = _min.HasValue && value.CompareTo(_min.Value) < 0;
					bool tooHigh = _max.HasValue && value.CompareTo(_max.Value) > 0;

					// When both bounds exist, the range message wins over the one-sided messages,
					// and the bounds themselves are accepted. For example, with min 1 and max 10,
					// an input of 0 gives "Value must be between 1 and 10."
					if (_hasMinAndMax && (tooLow || tooHigh))
						message = $"Value must be between {_min} and {_max}.";

					if (message == null && tooLow)
					{
						message = $"Value must be greater than {_min}.";
						validatedValue = default;
					}

					if (message == null && tooHigh)
					{
						message = $"Value must be less than {_max}.";
						validatedValue = default;
					}

					if (message == null)
					{
						validatedValue = value;
					}
				}
			}

			ValidatedValue = validatedValue;
			
			Error = message;
			return message;
		}
	}

	/// <summary>
	/// Error property for when data is invalid
	/// </summary>
	public string? Error { get; set; } = null;
}

public partial interface ISettingJon : INotifyPropertyChanged
{
	bool IsNullable { get; }

	public bool IsValid { get; }
}
