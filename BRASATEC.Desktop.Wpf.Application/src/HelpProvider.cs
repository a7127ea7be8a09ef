using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Telemetry;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Opens topics of the application's help file; the start-up sets the file and the telemetry.
    /// </summary>
    public static class HelpProvider
    {
        public static string HelpFile { get; set; }

        public static ITelemetry Telemetry { get; set; }

        public static void ShowHelpTopic(string topic)
        {
            Telemetry?.TrackEvent("ShowHelpTopic", new Dictionary<string, string> { { "Topic", topic } });
            Help.ShowHelp(null, HelpFile, HelpNavigator.Topic, topic);
        }
    }
}
