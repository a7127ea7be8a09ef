using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using Shared;

namespace Shared.FormSettings
{
	/// <summary>
	/// Form Settings interface.
	/// </summary>
	public interface IFormsSettings
	{
		/// <summary>
		/// Loads all settings from the settings file.
		/// </summary>
		void Load();
		
		/// <summary>
		/// Saves all current settings to the settings file.
		/// </summary>
		void Save();

		/// <summary>
		/// Returns if any settings exist at the given key or section path location.
		/// </summary>
		/// <param name="strLocation">The settings path and key.</param>
		bool SettingsExist(string strLocation);
		
		/// <summary>
		/// Gets the setting with the specified default value.
		/// </summary>
		/// <typeparam name="T">The setting type.</typeparam>
		/// <param name="strLocation">The settings path and key.</param>
		/// <param name="defaultValue">The default setting value if no setting currently exists.</param>
		/// <returns>If no setting currently exists returns <param name="defaultValue">The default setting value</param> otherwise returns the setting.</returns>
		T GetSetting<T>(string strLocation, T defaultValue);

		/// <summary>
		/// Sets the setting.
		/// </summary>
		/// <typeparam name="T">The setting type.</typeparam>
		/// <param name="strLocation">The settings path and key.</param>
		/// <param name="oValue">The setting value.</param>
		void SetSetting<T>(string strLocation, T oValue);

		/// <summary>
		/// Removes the setting.
		/// </summary>
		/// <param name="strLocation">The settings path and key.</param>
		void RemoveSetting(string strLocation);
	}
}
