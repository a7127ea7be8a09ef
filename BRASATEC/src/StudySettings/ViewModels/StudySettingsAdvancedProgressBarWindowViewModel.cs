/*
 * Edits a progress bar's alignment, width and four colors, loading them from ProgressBarSettings
 * and saving them back. Create wires SettingsChangedAction to publish a refresh event with normal
 * delay, so alignment and width changes refresh the preview. The color pickers get no such hook
 * here. Save copies every value back, reading each color from its picker, and CloseCommand closes
 * the dialog service's current window.
 */
using System;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

namespace StudySettings.ViewModels
{
	public class StudySettingsAdvancedProgressBarWindowViewModel : BindableBase
	{
		/// <summary>
		/// The first entry has an empty label and the DEFAULT value, which gives the list a blank
		/// choice.
		/// </summary>
		public IEnumerable<ProgressBarAlignmentViewModel> Alignments { get; } = new List<ProgressBarAlignmentViewModel>
		{
			new ProgressBarAlignmentViewModel(string.Empty, BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT), 
			new ProgressBarAlignmentViewModel("Left", BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT), 
			new ProgressBarAlignmentViewModel("Center", BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER), 
			new ProgressBarAlignmentViewModel("Right", BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT)
		};
		BRASATEC.ZaldeVia.Modules.EAlign.Enum _selectedAlignment;
		string _progressBarWidth;
		public StudySettingsAdvancedProgressBarWindowViewModel()
		{
			CloseCommand = new DelegateCommand(CloseExecute);
		}

		public static StudySettingsAdvancedProgressBarWindowViewModel Create(ProgressBarSettings progressBarSettings)
		{
			// SettingsChangedAction is assigned first in the initializer. As a result, setting
			// SelectedAlignment and ProgressBarWidth during creation already publishes refresh
			// events whenever they differ from their defaults.
			return new StudySettingsAdvancedProgressBarWindowViewModel
			{
				SettingsChangedAction = RefreshPreview,
				SelectedAlignment = progressBarSettings.Align,
				ProgressBarWidth = progressBarSettings.Width,
				BackgroundColorViewModel = new ColorPickerControlViewModel(progressBarSettings.BackGroundColor),
				BarColorViewModel = new ColorPickerControlViewModel(progressBarSettings.BarColor),
				BackgroundBarColorViewModel = new ColorPickerControlViewModel(progressBarSettings.BarBackGroundColor),
				TextColorViewModel = new ColorPickerControlViewModel(progressBarSettings.TextColor)
			};

			// This local function is declared after the return. It publishes through the
			// application's event aggregator with Normal delay.
			void RefreshPreview()
			{
				LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal);
			};
		}

		/// <summary>
		/// Stays null unless assigned. The setters call it with ?. so an instance built by the
		/// plain constructor changes values without side effects.
		/// </summary>
		public Action SettingsChangedAction { get; set; }

		#region Alignment and Width
		public BRASATEC.ZaldeVia.Modules.EAlign.Enum SelectedAlignment
		{
			get { return _selectedAlignment; }
			set
			{
				// Only a real change notifies bindings and calls SettingsChangedAction, which
				// avoids repeated refreshes; the width setter follows the same rule.
				if (_selectedAlignment != value)
				{
					_selectedAlignment = value;
					RaisePropertyChanged(nameof(SelectedAlignment));

					SettingsChangedAction?.Invoke();
				}
			}
		}

		public string ProgressBarWidth
		{
			get { return _progressBarWidth; }
			set
			{
				if (_progressBarWidth != value)
				{
					_progressBarWidth = value;
					RaisePropertyChanged(nameof(ProgressBarWidth));

					SettingsChangedAction?.Invoke();
				}
			}
		}
		#endregion

		#region Color
		public ColorPickerControlViewModel BackgroundColorViewModel { get; set; }

		public ColorPickerControlViewModel BarColorViewModel { get; set; }

		public ColorPickerControlViewModel BackgroundBarColorViewModel { get; set; }

		public ColorPickerControlViewModel TextColorViewModel { get; set; }
		#endregion

		/// <summary>
		/// All four color view models must be set, as Create does, or reading Color throws.
		/// </summary>
		public static void Save(StudySettingsAdvancedProgressBarWindowViewModel vm, ProgressBarSettings progressBarSettings)
		{
			progressBarSettings.Align = vm.SelectedAlignment;
			progressBarSettings.Width = vm.ProgressBarWidth;
			progressBarSettings.BackGroundColor = vm.BackgroundColorViewModel.Color;
			progressBarSettings.BarColor = vm.BarColorViewModel.Color;
			progressBarSettings.BarBackGroundColor = vm.BackgroundBarColorViewModel.Color;
			progressBarSettings.TextColor = vm.TextColorViewModel.Color;
		}

		public DelegateCommand CloseCommand { get; }
		private void CloseExecute()
		{
			// Closes the window without setting a dialog result, and Save is not called here.
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
		}
	}
}
