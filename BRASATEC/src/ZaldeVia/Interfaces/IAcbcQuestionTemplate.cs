/*
 * Contract for a question template that builds a WinForms settings control and then fills it from
 * a project, dialog service and attribute list manager. It validates the control, saves it, and
 * loads or saves per-control properties by section and id. Each of these other methods takes a
 * UserControl as the settings control to act on.
 */
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IAcbcQuestionTemplate
    {
        UserControl GetSettingsUI(ILighthouseProject lighthouseProject, IDialogService dialogService);
        void Populate(ILighthouseProject lighthouseProject, IDialogService dialogService, UserControl ctlSettingsUI, AcbcAttributeListManager oAttributeListManager);
        void Save(UserControl ctlSettingsUI);
        /// <summary>
        /// On failure, the ref parameters let the implementation hand back the offending control
        /// and a reason text for the caller to show.
        /// </summary>
        bool Verify(UserControl ctlSettingsUI, ref Control oFailedControl, ref string strReasonFailed);

        void LoadControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId);
        void SaveControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId);

        string ErrorText { get; set; }
        FormattedText FooterText { get; set; }
        FormattedText Header1Text { get; set; }
        FormattedText Header2Text { get; set; }
        string HelpId { get; }
    }
}
