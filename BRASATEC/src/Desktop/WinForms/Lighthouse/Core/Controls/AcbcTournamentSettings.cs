/*
 * Lays out three settings groups stacked top to bottom and passes a dialog service to the color
 * pickers and format editors. Initialize must run after construction, before those child controls
 * are used; the size-change handlers keep each group just below the one above it.
 */
using BRASATEC.Shared.CalvaVel.PerlWriter;
using System;
using System.Windows.Forms;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls {
    public partial class AcbcTournamentSettings : UserControl {

        private IDialogService _dialogService;

        public AcbcTournamentSettings() {
            InitializeComponent();
        }

        public void Initialize( IDialogService dialogService ) {

            _dialogService = dialogService;

            ctlCommonLevelTextColor.Initialize( _dialogService );
            ctlCommonLevelBgColor.Initialize( _dialogService );

            ctlAttLabels.Initialize( _dialogService, null );
            ctlLevLabels.Initialize( _dialogService, null );
        }

        /// <summary>
        /// Setting Top moves the attribute group without resizing it, so its SizeChanged handler is
        /// called directly to reposition the level group too.
        /// </summary>
        private void groupQuestionFormat_SizeChanged(object sender, EventArgs e) {
            groupAttributeLabelsDisplay.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
            groupAttributeLabelsDisplay_SizeChanged( sender, e );
        }

        private void groupAttributeLabelsDisplay_SizeChanged( object sender, EventArgs e ) {
            groupLevelDisplay.Top = groupAttributeLabelsDisplay.Bottom + groupAttributeLabelsDisplay.Margin.Bottom;
        }
    }
}
