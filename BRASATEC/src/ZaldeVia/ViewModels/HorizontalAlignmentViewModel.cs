/*
 * Pairs a display name with an alignment value; neither property raises change notifications.
 */
using Prism.Mvvm;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
	public class HorizontalAlignmentViewModel : BindableBase
	{
		public string Name { get; set; }

		public EAlign.Enum AlignmentEnum { get; set; }
	}
}
