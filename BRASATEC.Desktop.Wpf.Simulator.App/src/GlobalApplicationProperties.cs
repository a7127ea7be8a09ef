namespace BRASATEC.Desktop.Wpf.Simulator.App
{
    /// <summary>
    /// Application-wide state of the choice simulator: the settings it runs with.
    /// </summary>
    public static class GlobalApplicationProperties
    {
        public static ISimulatorApplicationSettings AppSettings { get; set; }
    }
}
