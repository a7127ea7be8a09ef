using System;
using System.Drawing;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using Shared;

namespace Shared.FormSettings
{
	/// <summary>
	/// Most members come in Get/Set pairs over one stored value, so a setter writes what the
	/// matching getter is expected to return. Window settings are keyed by a section name, and the
	/// same section must be passed to SaveWindowSettings and GetWindowSettings for a saved size to
	/// be found. GetWindowSettings returns through out parameters, so an implementation must assign
	/// all four on every path, including when nothing has been saved for that section. The optional
	/// flags loadSettings (default true) and getTopLeft (default false) take other values only when
	/// a caller passes them explicitly.
	/// </summary>
	public interface IFormSettingsHelpers
	{
		/// <summary>
		/// Gets the last selected library folder path.
		/// </summary>
		/// <returns>System.String.</returns>
		string GetLastSelectedLibraryFolderPath();

		/// <summary>
		/// Sets the last selected library folder path.
		/// </summary>
		/// <param name="lastSelectedLibraryFolderPath">The last selected library folder path.</param>
		void SetLastSelectedLibraryFolderPath(string lastSelectedLibraryFolderPath);

		/// <summary>
		/// Gets the last selected add folder path.
		/// </summary>
		/// <returns>System.String.</returns>
		string GetLastSelectedAddFolderPath();

		/// <summary>
		/// Sets the last selected add folder path.
		/// </summary>
		/// <param name="lastSelectedFolderPath">The last selected add path.</param>
		void SetLastSelectedAddFolderPath(string lastSelectedFolderPath);

		/// <summary>
		/// Gets the GraphicsLibrary folder location.
		/// </summary>
		/// <returns>The Graphics Library folder location.</returns>
		string GetGraphicsLibraryFolder();

		/// <summary>
		/// Gets the MyLibrary folder location.
		/// </summary>
		/// <returns>The MyLibrary folder location.</returns>
		string GetMyLibraryFolder();

		/// <summary>
		/// Gets the perl folder location.
		/// </summary>
		/// <returns>The perl folder location.</returns>
		string GetPerlFolder();

		/// <summary>
		/// Gets the samples folder location.
		/// </summary>
		/// <returns>The samples folder location.</returns>
		string GetSamplesFolder();

		/// <summary>
		/// Gets the styles library folder location.
		/// </summary>
		/// <returns>The styles library folder location.</returns>
		string GetStylesLibraryFolder();

		/// <summary>
		/// Gets the lighthouse application data folder loc.
		/// </summary>
		/// <returns>The lighthouse application data folder loc.</returns>
		string GetLighthouseAppDataFolderLoc();

		/// <summary>
		/// Gets the lighthouse initial default my documents folder loc.
		/// </summary>
		/// <returns>The lighthouse initial default my documents folder loc.</returns>
		string GetLighthouseInitialDefaultMyDocumentsFolderLoc();

		/// <summary>
		/// Gets the default folder location where all new studies should be created.
		/// </summary>
		/// <returns></returns>
		string GetDefaultStudiesFolder();

		/// <summary>
		/// Sets the default folder location where all new studies should be created.
		/// </summary>
		/// <param name="newDefaultStudiesFolder"></param>
		/// <returns></returns>
		void SetDefaultStudiesFolder(string newDefaultStudiesFolder);

		/// <summary>
		/// Gets a value indicating whether the questions added by the Add Question dialog should be showing the "Add as individual question" checked.
		/// </summary>
		/// <returns></returns>
		bool GetAddAsIndividualToLibrary();

		/// <summary>
		/// Sets the value indicating whether the questions added by the Add Question dialog should be showing the "Add as individual question" checked.
		/// </summary>
		/// <param name="addAsIndividual">if set to <c>true</c> [add as individual to library].</param>
		/// <returns></returns>
		void SetAddAsIndividualToLibrary(bool addAsIndividual);

		/// <summary>
		/// The saved last selected library.
		/// </summary>
		/// <returns></returns>
		string GetLastSelectedLibrary();

		/// <summary>
		/// Sets the last selected library.
		/// </summary>
		/// <param name="lastSelectedLibrary">The last selected library.</param>
		void SetLastSelectedLibrary(string lastSelectedLibrary);

		/// <summary>
		/// Saves the form top left, width, and height.
		/// </summary>
		/// <param name="section">The settings section.</param>
		/// <param name="top">The form top.</param>
		/// <param name="left">The form left.</param>
		/// <param name="height">The form height.</param>
		/// <param name="width">The width of the form.</param>
		/// <param name="loadSettings">The load settings flag.</param>
		/// <returns></returns>
		void SaveWindowSettings(string section, int top, int left, int height, int width, bool loadSettings = true);

		/// <summary>
		/// Gets the window settings.
		/// </summary>
		/// <param name="section">The settings section.</param>
		/// <param name="top">The top.</param>
		/// <param name="left">The left.</param>
		/// <param name="height">The height.</param>
		/// <param name="width">The width.</param>
		void GetWindowSettings(string section, out int top, out int left, out int height, out int width, bool getTopLeft = false);
	
		/// <summary>
		/// Returns the last selected new question tab index.
		/// </summary>
		/// <returns>System.Int32.</returns>
		int GetLastSelectedNewQuestionTab();
	
		/// <summary>
		/// Sets the last selected new question tab index.
		/// </summary>
		/// <param name="lastSelectedNewQuestionTab">The last selected new question tab.</param>
		void SetLastSelectedNewQuestionTab(int lastSelectedNewQuestionTab);

		/// <summary>
		/// Gets the local web port number from settings file.
		/// </summary>
		/// <returns></returns>
		int GetLocalWebPortNumber();
	}
}
