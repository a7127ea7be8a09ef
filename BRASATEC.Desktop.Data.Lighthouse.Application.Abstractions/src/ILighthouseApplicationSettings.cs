/*
 * Key-value settings store with explicit Load and Save, and typed get and set by string key.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    public interface ILighthouseApplicationSettings
    {
        void Load();
        void Save();
        bool SettingExists(string key);

        T GetSetting<T>(string key, T defaultValue = default(T));
        void SetSetting<T>(string key, T value);
        void RemoveSetting(string key);
    }
}
