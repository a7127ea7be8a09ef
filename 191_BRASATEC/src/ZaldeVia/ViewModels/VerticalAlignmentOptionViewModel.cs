namespace BRASATEC.ZaldeVia.ViewModels
{
    using BRASATEC.Analysis;
    using BRASATEC.ComputeEngines.MaxDiff.Simulator;
    using BRASATEC.CoreLibrary;
    using BRASATEC.LighthouseStudio.Models;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Modules.EAlign;
    using BRASATEC.ZaldeVia.WPF.Helpers;
    using BRASATEC.Windows.Application;
    using System;
    using Infragistics.Documents.Excel;
    using BRASATEC.CoreLibrary.Analysis.HierarchicalBayes;

    public class VerticalAlignmentOptionViewModel : ViewModelBase
    {
        #region properties

        /// <summary>
        /// Pairs an alignment value with its display name for a selection list.
        /// </summary>
        public Modules.EAlign.Enum Align { get; set; }

        public String Name { get; set; }

        #endregion
    }
}
