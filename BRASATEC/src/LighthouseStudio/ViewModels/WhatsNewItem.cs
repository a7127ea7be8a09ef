/*
 * Plain data holders for one what's-new entry: header, description, bullets, and a link made of
 * text plus a command.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    public class WhatsNewItem
    {
        public string Header { get; set; }
        public string Description { get; set; }
        public MoreLink MoreLink { get; set; }
        public IEnumerable<string> Bullets { get; set; }
    }

    public class MoreLink
    {
        public string Text { get; set; }
        public BasicCommand Action { get; set; }
    }
}
