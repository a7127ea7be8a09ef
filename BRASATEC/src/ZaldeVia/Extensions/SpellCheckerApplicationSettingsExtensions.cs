/*
 * Resolves and stores where the spell checker finds its dictionaries, keeping the main
 * dictionary's file and locale and the custom dictionary's file in the application settings. The
 * getters pass built-in defaults to GetSetting: the main dictionary default is in the
 * application's own Dictionaries folder, and the custom one is in the per-user data folder. Both
 * setters reload the settings, write their keys and save at once, so each call is persisted
 * immediately.
 */
using System;
using System.IO;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Extensions
{
  internal static class SpellCheckerApplicationSettingsExtensions
  {
    // user may change for use in other spell checkers
    internal const string MainDictionarySettingsKey = "SpellChecker.MainDictionary.File";
    internal const string MainDictionaryLocaleSettingsKey = "SpellChecker.MainDictionary.Locale";
    /// <summary>
    /// Unlike the main dictionary keys, this one is private, so only the methods here read or write
    /// it.
    /// </summary>
    private const string CustomDictionarySettingsKey = "SpellChecker.CustomDictionary";
    private const string DictionarySubFolder = "Dictionaries";
    private const string MainDictionaryDefaultFileName = "en_US.oxt";
    private const string MainDictionaryLocaleDefault = "en_US";
    private const string CustomDictionaryDefaultFileName = "custom_dictionary.txt";

    // ../AppData/Lighthouse Studio/Dictionaries
    public static string GetSpellCheckerImportedDictionaryFolder(this ILighthouseApplicationSettings self)
    {
      var spellCheckerFolder = Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(), DictionarySubFolder);
      // Called on every request, so callers can write imported dictionaries without checking
      // first; an existing folder is left as it is.
      Directory.CreateDirectory(spellCheckerFolder);
      return spellCheckerFolder;
    }

    // ../Lighthouse Studio/Dictionaries
    public static string GetSpellCheckerSystemDictionaryFolder(this ILighthouseApplicationSettings self)
    {
      // Unlike the imported folder, this one is not created here; the path is returned whether or
      // not it exists.
      var spellCheckerSystemFolder = Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(), DictionarySubFolder);
      return spellCheckerSystemFolder;
    }

    public static (string mainDictionaryFile, string locale) GetSpellCheckerDefaultDictionary(this ILighthouseApplicationSettings applicationSettings)
    {
      var mainDictionaryFile = Path.Combine(applicationSettings.GetSpellCheckerSystemDictionaryFolder(), MainDictionaryDefaultFileName);
      var locale = MainDictionaryLocaleDefault;
      return (mainDictionaryFile, locale);
    }

    public static (string mainDictionaryFile, string locale) GetSpellCheckerMainDictionary(this ILighthouseApplicationSettings applicationSettings)
    {
      var defaults = applicationSettings.GetSpellCheckerDefaultDictionary();
      var mainDictionaryFile = defaults.mainDictionaryFile;
      var mainDictionaryLocale = defaults.locale;

      var configuredMainDictionaryFile = applicationSettings.GetSetting(MainDictionarySettingsKey, mainDictionaryFile);
      // Path.Combine returns a rooted second path unchanged, so a stored absolute path, or the
      // absolute default, passes through. A bare name such as en_GB.oxt becomes <system
      // folder>\en_GB.oxt.
      configuredMainDictionaryFile = Path.Combine(applicationSettings.GetSpellCheckerSystemDictionaryFolder(), configuredMainDictionaryFile);

      var configuredMainDictionaryLocale = applicationSettings.GetSetting(MainDictionaryLocaleSettingsKey, mainDictionaryLocale);
      return (configuredMainDictionaryFile, configuredMainDictionaryLocale);
    }

    public static void SetSpellCheckerMainDictionary(this ILighthouseApplicationSettings applicationSettings, string mainDictionaryFile, string locale)
    {
      // just in case the user has been playing around with our dictionary directories, let's do a quick merge before saving
      applicationSettings.Load();

      // if they're in the system folder, then simply store the filename so we can avoid absolute paths on various file systems
      var systemFolder = applicationSettings.GetSpellCheckerSystemDictionaryFolder();
      var mainDictionaryFileInfo = new FileInfo(mainDictionaryFile);
      // Compared as exact, case-sensitive strings after dropping trailing backslashes. For
      // example, C:\App\Dictionaries\en_GB.oxt with a system folder of C:\App\Dictionaries is
      // stored as en_GB.oxt, while a file anywhere else keeps its full path.
      if (systemFolder.TrimEnd('\\') == mainDictionaryFileInfo.DirectoryName.TrimEnd('\\'))
        mainDictionaryFile = mainDictionaryFileInfo.Name;

      // Both keys are written before a single Save, so the file and the locale are persisted
      // together.
      applicationSettings.SetSetting(MainDictionarySettingsKey, mainDictionaryFile);
      applicationSettings.SetSetting(MainDictionaryLocaleSettingsKey, locale);
      applicationSettings.Save();
    }

    public static string GetSpellCheckerCustomDictionary(this ILighthouseApplicationSettings applicationSettings)
    {
      // The default is a full file path in the per-user data folder; unlike the main dictionary, a
      // stored value is returned as is, with no folder joined onto it.
      var appCustomDataFolder = Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(), CustomDictionaryDefaultFileName);
      var spellCheckerCustomDictionaryFile = applicationSettings.GetSetting(CustomDictionarySettingsKey, appCustomDataFolder);
      return spellCheckerCustomDictionaryFile;
    }

    public static void SetSpellCheckerCustomDictionary(this ILighthouseApplicationSettings applicationSettings, string customDictionaryFile)
    {
      // just in case the user has been playing around with our dictionary directories, let's do a quick merge before saving
      applicationSettings.Load();
      // The path is stored exactly as given, whether absolute or relative.
      applicationSettings.SetSetting(CustomDictionarySettingsKey, customDictionaryFile);
      applicationSettings.Save();
    }
  }
}
