/*
 * A view-model item that pairs an EAlign alignment value with a display name; both are plain
 * auto-properties whose setters raise no change notification of their own.
 */
namespace BRASATEC.ZaldeVia.ViewModels
{
    using BRASATEC.Analysis;
    using BRASATEC.LighthouseStudio.Models;
    using BRASATEC.ZaldeVia.Classes;
    using static BRASATEC.ZaldeVia.Modules.EAlign;
    using BRASATEC.ZaldeVia.WPF.Helpers;
    using BRASATEC.Desktop.Wpf.Application;
    using System;
    using Infragistics.Documents.Excel;

    public class VerticalAlignmentOptionViewModel : ViewModelBase
    {
        #region properties

        public Modules.EAlign.Enum Align { get; set; }

        public String Name { get; set; }

        #endregion
    }
}
