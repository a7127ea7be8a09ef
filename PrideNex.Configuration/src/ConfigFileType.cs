namespace PrideNex.Configuration
{
    /// <summary>
    /// Names the kind of client whose settings are read; it is also the prefix of their keys in
    /// the application settings, e.g. "PublicDesktopApp:AuthorityUri".
    /// </summary>
    public enum ConfigFileType
    {
        PublicDesktopApp
    }
}
