using System.Windows.Forms;
using Prism.Events;
using BRASATEC.Data.Lighthouse.Models.AcbcExercises;
using BRASATEC.Data.Lighthouse.Modules;
using BRASATEC.Data.Lighthouse.UserSettings.AcbcExercises;
using BRASATEC.Desktop.WinForms.Core.BusinessRules;
using BRASATEC.Desktop.WinForms.Core.Controls.Tutorial;
using BRASATEC.Desktop.WinForms.Core.ControlServices;
using BRASATEC.Desktop.WinForms.Core.ControlServices.TutorialControlService;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AcbcExercises;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.ControlServices.AcbcExercises;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Float;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Localization;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Settings;
using BRASATEC.Lighthouse.Desktop.WinForms.Core.Controls;
using BRASATEC.Replay.Framework.Models;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Shared.Constants.Text;
using BRASATEC.Shared.Enums;
using BRASATEC.Shared.Extensions;
using BRASATEC.Shared.BRASATECLanguage;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
	{
		/// <summary>
		/// Choices for how the level-list context menu reacts to an action: it either asks the user
		/// first or drops the action. This class is partial, so the code that reads these values
		/// lies in its other parts.
		/// </summary>
		private enum ContextMenuLevelListOption
		{
			/// <summary>
			/// Show a prompt before the action proceeds.
			/// </summary>
			Prompt,
			/// <summary>
			/// Leave the action undone, with no prompt.
			/// </summary>
			Ignore
		}
	}
}
