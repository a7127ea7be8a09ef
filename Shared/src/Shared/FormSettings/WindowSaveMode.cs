namespace Shared.FormSettings
{
	/// <summary>
	/// Save Mode for window settings.
	/// </summary>
	public enum WindowSaveMode
	{
		/// <summary>
		/// Save and restore the size.
		/// </summary>
		SizeOnly = 0,
		/// <summary>
		/// Save the current form top left and height and width.
		/// </summary>
		SizeLocation = 1,
		/// <summary>
		/// Save the current top left, width and height, and window state information.
		/// </summary>
		SizeLocationState = 2
	}
}
