/*
 * Supplies the What's New window with a title built from the version number, a footer link, and a
 * list of header/description items. The items come from a JSON array file when a file name is
 * given; otherwise a single built-in entry is used.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using Newtonsoft.Json;
using Prism.Commands;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels
{
    class WhatsNewViewModel : BindableBase
    {
        public WhatsNewViewModel(string versionNumber, string whatsNewFileName, IExternalProcessService externalProcessService)
        {
            // The lambda reads MoreInfoLink only when the command runs, so assigning the link
            // after creating the command is fine.
            MoreInfoCommand = new DelegateCommand(() => externalProcessService.OpenUrl(MoreInfoLink));
            WindowTitle = $"What's New in v{versionNumber}?";
            FooterText = "For detailed information about this version visit:";
            MoreInfoLink = "http://www.northwind.example/lighthouse-history";
            if (!string.IsNullOrEmpty(whatsNewFileName))
            {
                // The file is read and parsed synchronously in the constructor. A missing file or
                // bad JSON throws here, and a JSON null leaves Items null.
                var jsonList = File.ReadAllText(whatsNewFileName);
                Items = JsonConvert.DeserializeObject<WhatsNewItem[]>(jsonList);
            }
            else
            {
                Items = new[]
                {
                    new WhatsNewItem()
                    {
                        Header = "Bug Fixes",
                        Description = "We've made various updates and improvements.",
                    }
                };
            }
        }
        public string WindowTitle { get; }
        public string FooterText { get; }
        public string MoreInfoLink { get; }
        public IEnumerable<WhatsNewItem> Items { get; }
        public DelegateCommand MoreInfoCommand { get; }

        /// <summary>
        /// Public settable properties let Json.NET fill each item by matching the JSON property
        /// names Header and Description.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
        [SuppressMessage("ReSharper", "ClassCanBeSealed.Global")]
        [ExcludeFromCodeCoverage]
        public class WhatsNewItem
        {
            public string Header { get; set; }
            public string Description { get;set; }
        }
    }
}
