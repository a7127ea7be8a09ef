/*
 * Keeps a list of file paths, newest first, capped at ten, and stores it in the application
 * settings. The list is loaded when the object is built and saved after each change. Adding a file
 * moves any existing copy to the front and drops the oldest entry when the list is full. Removing
 * or renaming saves only when an entry matched. Load and save errors are traced and swallowed, so
 * the in-memory list keeps working.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application
{
public class RecentlyUsedMenu : IRecentlyUsedMenu
{
	private const string FormsSettingsNumber = "Number_Recent_Studies";
	private const string FormsSettingsRecent = "Recent_Studies";

	private readonly Desktop.Data.Lighthouse.Application.Abstractions.ILighthouseApplicationSettings _applicationSettings;
	private readonly int _maximumRecentlyUsed = 10;

	private List<string> _recentlyUsed = new List<string>();

	public RecentlyUsedMenu(Desktop.Data.Lighthouse.Application.Abstractions.ILighthouseApplicationSettings applicationSettings)
	{
		_applicationSettings = applicationSettings;
		Load();
	}

	/// <summary>
	/// Returns the internal list itself, not a copy, so callers see later changes.
	/// </summary>
	public IList<string> GetRecentlyUsed()
	{
		return _recentlyUsed;
	}

	public void AddRecentlyUsed(string file)
	{
		// avoiding duplicates by removing the used file first
		_recentlyUsed.Remove(file);

		// removing oldest if there is room for a new item
		if (_recentlyUsed.Count == _maximumRecentlyUsed)
		{
			// removing last
			_recentlyUsed.RemoveAt(_maximumRecentlyUsed - 1);
		}
		// adding most recent to the top
		_recentlyUsed.Insert(0, file);

		Save();
	}

	public void RemoveRecentlyUsed(string file)
	{
		if (_recentlyUsed.Remove(file))
		{
			Save();
		}
	}

	/// <summary>
	/// Replaces only the first matching entry, in place, so it keeps its position.
	/// </summary>
	public void RenameRecentlyUsed(string oldFile, string newFile)
	{
		for (var i = 0; i < _recentlyUsed.Count; i++)
		{
			if (_recentlyUsed[i] == oldFile)
			{
				_recentlyUsed[i] = newFile;
				Save();
				break;
			}
		}
	}

	private void Load()
	{
		try
		{
			_applicationSettings.Load();
			// If the setting is missing, the default is ten nulls, which the filter reduces to an
			// empty list; stored empty padding is removed the same way.
			_recentlyUsed = _applicationSettings.GetSetting(FormsSettingsRecent, new string[_maximumRecentlyUsed])
				.Where(s => !string.IsNullOrEmpty(s))
				.ToList();
		}
		catch (Exception ex)
		{
			Trace.WriteLine($"{DateTime.Now} - Recently used menu failed to load. {ex}");
		}
	}

	private void Save()
	{
		try
		{
			_applicationSettings.Load();
			_applicationSettings.SetSetting(FormsSettingsNumber, _maximumRecentlyUsed);
			var recent = new List<string>(_recentlyUsed);
			// Pads the stored array to exactly ten entries; for example, three files are written
			// as three paths followed by seven empty strings.
			for (var i = _recentlyUsed.Count; i < _maximumRecentlyUsed; i++)
			{
				recent.Add(string.Empty);
			}
			_applicationSettings.SetSetting(FormsSettingsRecent, recent.ToArray());
			_applicationSettings.Save();
		}
		catch (Exception ex)
		{
			Trace.WriteLine($"{DateTime.Now} - Recently used menu failed to save. {ex}");
		}
	}
}
}
