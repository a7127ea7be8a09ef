/*
 * Three view models each pair a Name string with one ZaldeVia.Modules enum value and add no logic
 * beyond ViewModelBase.
 */
using System;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia;
using BRASATEC.Design.MaxDiff.Abstractions;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class NoneOptionViewModel : ViewModelBase
    {
        /// <summary>
        /// These auto-properties raise no change notification, so values set after binding are not
        /// pushed to the view by this code.
        /// </summary>
        public string Name { get; set; }
        public ZaldeVia.Modules.ENoneAlternative.Enum NoneEnum { get; set; }
    }
    public class TaskGenerationMethodViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public ZaldeVia.Modules.ETaskGenerationMethod.Enum GenerationEnum { get; set; }
    }
    public class DesignTypeViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public ZaldeVia.Modules.ECbcDesignType.Enum DesignType { get; set; }
    }
}
