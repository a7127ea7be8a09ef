/*
 * Edits the navigation button settings and graphical input, mapping them to and from the project's
 * FormatSettings. The navigation settings cover text or graphic style, previous button toggles,
 * button text and images, and graphic size. Create reads the project's format settings and builds
 * the text editor and image upload sub view models. Image changes publish a refresh event
 * directly, while the plain setters call RefreshPreview. Save writes everything back, taking the
 * button style from UseGraphicNavigationButtons alone. It then lets the graphical input view model
 * save its own part.
 */
using ActiproSoftware.SyntaxEditor;
using LighthouseStudio.Core.WPF.Views.SurveySettings;
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System;

namespace StudySettings.ViewModels
{
	public class StudySettingsButtonsControlViewModel : StudySettingsRefreshableViewModel
	{

		public StudySettingsButtonsControlViewModel()
		{
			OpenGraphicalInputSettingsCommand = new DelegateCommand(OpenGraphicalInputSettingsExecute);
		}

		#region Navigation Buttons
		private bool _useTextNavigationButtons;
		public bool UseTextNavigationButtons
		{
			get { return _useTextNavigationButtons; }
			set
			{
				// Only a real change notifies bindings and refreshes the preview, and every
				// refreshing setter in this class uses the same guard.
				if (_useTextNavigationButtons != value)
				{
					_useTextNavigationButtons = value;
					RaisePropertyChanged(nameof(UseTextNavigationButtons));
					RefreshPreview();
				}
			}
		}

		private bool _useGraphicNavigationButtons;
		/// <summary>
		/// Save decides the style from this flag alone: true gives GRAPHIC and false gives BUTTONS,
		/// whatever UseTextNavigationButtons holds.
		/// </summary>
		public bool UseGraphicNavigationButtons
		{
			get { return _useGraphicNavigationButtons; }
			set
			{
				if (_useGraphicNavigationButtons != value)
				{
					_useGraphicNavigationButtons = value;
					RaisePropertyChanged(nameof(UseGraphicNavigationButtons));
					RefreshPreview();
				}
			}
		}

		#region Text Navigation Buttons
		private bool _enableTextPreviousButton;
		public bool EnableTextPreviousButton
		{
			get { return _enableTextPreviousButton; }
			set
			{
				if (_enableTextPreviousButton != value)
				{
					_enableTextPreviousButton = value;
					RaisePropertyChanged(nameof(EnableTextPreviousButton));
					RefreshPreview();
				}
			}
		}

		/// <summary>
		/// On Save, the button text is read from the editor's FormattedText, not from any copy kept
		/// here.
		/// </summary>
		public FormattedTextEditorViewModel TextSubmitButtonEditor { get; set; }

		public FormattedTextEditorViewModel TextPreviousButtonEditor { get; set; }

		#endregion

		#region Graphic Navigation Buttons
		private bool _enableGraphicPreviousButton;
		public bool EnableGraphicPreviousButton
		{
			get { return _enableGraphicPreviousButton; }
			set
			{
				if (_enableGraphicPreviousButton != value)
				{
					_enableGraphicPreviousButton = value;
					RaisePropertyChanged(nameof(EnableGraphicPreviousButton));
					RefreshPreview();
				}
			}
		}

		/// <summary>
		/// On Save, each button's image is read back from its upload view model's Image.
		/// </summary>
		public ImageUploadControlViewModel GraphicSubmitButtonVm { get; set; }

		public ImageUploadControlViewModel GraphicPreviousButtonVm { get; set; }

		private string _graphicNavigationWidth;
		/// <summary>
		/// Width and height are kept as strings and copied to and from the settings unparsed.
		/// </summary>
		public string GraphicNavigationWidth
		{
			get { return _graphicNavigationWidth; }
			set
			{
				if (_graphicNavigationWidth != value)
				{
					_graphicNavigationWidth = value;
					RaisePropertyChanged(nameof(GraphicNavigationWidth));
					RefreshPreview();
				}
			}
		}

		private string _graphicNavigationHeight;
		public string GraphicNavigationHeight
		{
			get { return _graphicNavigationHeight; }
			set
			{
				if (_graphicNavigationHeight != value)
				{
					_graphicNavigationHeight = value;
					RaisePropertyChanged(nameof(GraphicNavigationHeight));
					RefreshPreview();
				}
			}
		}

		#endregion
		#endregion

		#region Graphical Input
		private bool _useGraphicalInput;
		public bool UseGraphicalInput
		{
			get { return _useGraphicalInput; }
			set
			{
				if (_useGraphicalInput != value)
				{
					_useGraphicalInput = value;
					RaisePropertyChanged(nameof(UseGraphicalInput));
					RefreshPreview();
				}
			}
		}

		public StudySettingsGraphicalInputWindowViewModel GraphicalInputViewModel { get; set; }

		public DelegateCommand OpenGraphicalInputSettingsCommand { get; set; }
		/// <summary>
		/// Unlike page formatting, no clone is made here. The window edits GraphicalInputViewModel
		/// in place and the dialog result is discarded, so edits made in the window stay on the
		/// view model whatever result it returns. An exception closes the window if it was created
		/// and shows the message.
		/// </summary>
		private void OpenGraphicalInputSettingsExecute()
		{
			StudySettingsGraphicalInputWindow window = null;
			try
			{
				window = new StudySettingsGraphicalInputWindow
				{
					DataContext = GraphicalInputViewModel
				};
				_ = LighthouseApplicationSingleton.Instance.DialogService.Show(window);
			}
			catch (Exception e)
			{
				window?.Close();
				LighthouseApplicationSingleton.Instance.DialogService.Present($"The following error occurred: {e.Message}");
			}
		}
		#endregion

		public static StudySettingsButtonsControlViewModel Create(ILighthouseProject lighthouseProject)
		{
			// The project's FormatSettings must be non-null, since every value below is read from
			// it.
			var formatSettings = lighthouseProject.FormatSettings;

			var textSubmitButton = new FormattedText();
			textSubmitButton.Text = formatSettings.SubmitButtonText;
			var textPreviousButton = new FormattedText();
			textPreviousButton.Text = formatSettings.PreviousButtonText;

			// UseTextNavigationButtons is true only for BUTTONS, and UseGraphicNavigationButtons
			// only for GRAPHIC, so GRAPHIC yields false and true while any other style leaves both
			// false and later saves as BUTTONS. Setters whose value differs from its default call
			// RefreshPreview during this initializer. The previous button's upload model passes
			// null as its second argument where the submit one passes a caption.
			return new StudySettingsButtonsControlViewModel
			{
				UseTextNavigationButtons = formatSettings.NavButtonStyle == ESubmitStyle.Enum.BUTTONS,
				UseGraphicNavigationButtons = formatSettings.NavButtonStyle == ESubmitStyle.Enum.GRAPHIC,
				EnableTextPreviousButton = formatSettings.UsePreviousButtonText,
				TextSubmitButtonEditor = FormattedTextEditorViewModel.Create(lighthouseProject, formatSettings.SubmitButtonText, LanguageSyntaxSingletons.HtmlLanguage),
				TextPreviousButtonEditor = FormattedTextEditorViewModel.Create(lighthouseProject, formatSettings.PreviousButtonText, LanguageSyntaxSingletons.HtmlLanguage),
				EnableGraphicPreviousButton = formatSettings.UsePreviousButtonGraphic,
				GraphicSubmitButtonVm = new ImageUploadControlViewModel(lighthouseProject,
				"Submit Button",
					"Select Submit Button",
					_ =>
					{
						// Publishes the event directly rather than calling RefreshPreview, because
						// this lambda is built in a static method with no instance to call it on.
						LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal);

					})
				{
					// Set through the initializer after construction, so the stored graphic is
					// loaded into the upload model.
					Image = formatSettings.SubmitButtonGraphic
				},
				GraphicPreviousButtonVm = new ImageUploadControlViewModel(lighthouseProject,
					null,
					"Select Previous Button",
					_ =>
					{
						LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal);
					})
				{
					Image = formatSettings.PreviousButtonGraphic
				},
				GraphicNavigationWidth = formatSettings.NavGraphicWidth,
				GraphicNavigationHeight = formatSettings.NavGraphicHeight,
				UseGraphicalInput = formatSettings.UseGraphicalSelect,
				GraphicalInputViewModel = StudySettingsGraphicalInputWindowViewModel.Create(lighthouseProject, formatSettings)
			};
		}

		public static void Save(StudySettingsButtonsControlViewModel vm, FormatSettings formatSettings)
		{
			// For example, true gives GRAPHIC and false gives BUTTONS.
			formatSettings.NavButtonStyle = vm.UseGraphicNavigationButtons ? ESubmitStyle.Enum.GRAPHIC : ESubmitStyle.Enum.BUTTONS;
			formatSettings.UsePreviousButtonText = vm.EnableTextPreviousButton;
			formatSettings.SubmitButtonText = vm.TextSubmitButtonEditor.FormattedText.Text;
			formatSettings.PreviousButtonText = vm.TextPreviousButtonEditor.FormattedText.Text;
			formatSettings.UsePreviousButtonGraphic = vm.EnableGraphicPreviousButton;
			formatSettings.SubmitButtonGraphic = vm.GraphicSubmitButtonVm.Image;
			formatSettings.PreviousButtonGraphic = vm.GraphicPreviousButtonVm.Image;
			formatSettings.NavGraphicWidth = vm.GraphicNavigationWidth;
			formatSettings.NavGraphicHeight = vm.GraphicNavigationHeight;
			formatSettings.UseGraphicalSelect = vm.UseGraphicalInput;

			// Runs after the button fields so the graphical input view model writes its own part
			// of FormatSettings last.
			StudySettingsGraphicalInputWindowViewModel.Save(vm.GraphicalInputViewModel, formatSettings);
		}
	}
}
