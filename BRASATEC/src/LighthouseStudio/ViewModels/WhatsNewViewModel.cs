/*
 * Supplies the title, footer, link and item list for a what's-new window, all fixed once the
 * constructor has run. The items come from a JSON file named by the WhatsNewFile app setting. When
 * that setting is absent or empty, a single generic entry is used instead. Both window commands
 * take the window as their parameter, but only closing uses it.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    public class WhatsNewViewModel : BindableBase
    {
        private const string WhatsNewFileKey = "WhatsNewFile";

        public WhatsNewViewModel()
        {
            MoreInfoCommand = new DelegateCommand<Window>(MoreInfo);
            CloseWindowCommand = new DelegateCommand<Window>(CloseWindow);

            WindowTitle = $"What's New in v{LighthouseApplicationSingleton.Instance.Version.FormatAsString('.')}?";
            FooterText = $"For detailed information about this version visit:";
            MoreInfoLink = "http://www.vendor.example/lighthouse-history";

            string settingsFile = ConfigurationManager.AppSettings[WhatsNewFileKey];

            if (!string.IsNullOrEmpty(settingsFile))
            {
                // Neither the read nor the parse is wrapped in a catch, so a missing file or
                // malformed JSON throws out of the constructor. The JSON is an array of objects
                // with Header and Description properties, matching WhatsNewItem.
                string json = File.ReadAllText(settingsFile);
                Items = JsonConvert.DeserializeObject<WhatsNewItem[]>(json);
            }
            else
            {
                Items = new[]
                {
                    new WhatsNewItem
                    {
                        Header = "Bug Fixes",
                        Description = "We've made various updates and improvements."
                    }
                };
            }
        }

        public string WindowTitle { get; }

        public string FooterText { get; }

        public string MoreInfoLink { get; }

        public IEnumerable<WhatsNewItem> Items { get; }

        public DelegateCommand<Window> MoreInfoCommand { get; }
        /// <summary>
        /// The window argument is not used; the link opens through the OpenUrl extension.
        /// </summary>
        private void MoreInfo(Window window)
        {
            MoreInfoLink.OpenUrl();
        }

        public DelegateCommand<Window> CloseWindowCommand { get; }

        private void CloseWindow(Window window)
        {
            window.Close();
        }

        [ExcludeFromCodeCoverage]
        public class WhatsNewItem
        {
            public string Header { get; set; }

            public string Description { get; set; }
        }
    }
}
