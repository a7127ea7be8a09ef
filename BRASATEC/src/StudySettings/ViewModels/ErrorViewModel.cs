/*
 * Holds an error's id, name and message, and only Name raises a change notification when it is
 * set.
 */
using Prism.Mvvm;

namespace StudySettings.ViewModels
{
	public class ErrorViewModel: BindableBase
	{
		private string _name;

		public int Id { get; set; }
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}
		public string Message { get; set; }
	}
}
