using System.Windows.Forms;
using Prism.Events;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Shared.Extensions;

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

		/// <summary>
		/// Positions of the tabs the checks open: the attributes grid and the pricing settings.
		/// </summary>
		private enum AcbcExerciseSettingsViewTabs
		{
			Attributes = 0,
			Settings = 1
		}

		/// <summary>
		/// Values of the attributes grid's include-in-BYO column that the price checks test: level
		/// prices are checked for script only for attributes asked in the BYO (Yes, the first item).
		/// </summary>
		private enum ComboBoxEditPriceColumnAcbcOptions
		{
			FullPrice = 0
		}
	}
}
