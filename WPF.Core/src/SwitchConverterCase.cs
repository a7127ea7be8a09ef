namespace WPF.Core
{
    /// <summary>
    /// One case of a <see cref="SwitchConverter"/>: when the value matches When, the converter returns Then.
    /// </summary>
    public class SwitchConverterCase
    {
        public object When { get; set; }

        public object Then { get; set; }
    }
}
