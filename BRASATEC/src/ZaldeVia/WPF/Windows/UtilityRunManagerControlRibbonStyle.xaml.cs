/*
 * Code-behind for a ribbon-style control that shows utility runs as dock-manager tabs whose labels
 * can be renamed in place. Double-clicking a tab header puts its run into edit mode and focuses
 * the header's text box. Pressing Enter or moving focus away validates the label and leaves edit
 * mode only when it passes. While a validation message box is open,
 * m_bDontShowUniqueAnalysisRunMessage is set: focus and visibility handlers then return early and
 * tab changes are reverted. Otherwise the active tab is copied into the manager view model's
 * SelectedUtilityRun.
 */
namespace BRASATEC.ZaldeVia.WPF.Windows
{
    using Alphaleonis.Win32.Filesystem;
    using Infragistics.Windows.DockManager;
    using Infragistics.Windows.Ribbon;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;


    /// <summary>
    /// Interaction logic for UtilityRunManagerControlRibbonStyle.xaml
    /// </summary>
    public partial class UtilityRunManagerControlRibbonStyle
    {
        #region constructors

        public UtilityRunManagerControlRibbonStyle()
        {
            this.InitializeComponent();

            #region Infragistics customization

            // Relabels the dock manager's close commands as deletes. These strings go through the
            // static Customizer, so they are not tied to this instance.
            Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("CloseAllButThisPaneMenuItem", "Delete All But This");
            Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("CloseButtonToolTip", "Delete Current Analysis Run");
            Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("ClosePaneMenuItem", "Delete Current Analysis Run");
            Infragistics.Windows.DockManager.Resources.Customizer.SetCustomizedString("PositionMenuToolTip", "Analysis Run List");

            #endregion
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Set only while a validation message box from LabelIsValid is shown.
        /// </summary>
        internal bool m_bDontShowUniqueAnalysisRunMessage;

        /// <summary>
        /// When the edit box appears it takes focus with all text selected, so typing replaces the
        /// label.
        /// </summary>
        private void NormalContent_OnIsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.m_bDontShowUniqueAnalysisRunMessage)
            {
                return;
            }

            var tb = (TextBox)sender;
            if (tb.IsVisible)
            {
                tb.Focus();
                tb.SelectAll();
            }
        }

        private void NormalContentBold_OnPreviewMouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            // The DataContext chain runs from PaneTabItem to ContentPane to UtilityRunViewModel. A
            // different type at any step throws on the cast.
            var vm = (UtilityRunViewModel)((ContentPane)((PaneTabItem)sender).DataContext).DataContext;
            if (vm == null)
            {
                return;
            }

            var oTVM = (UtilityRunManagerViewModel)this.DataContext;
            if (oTVM == null)
            {
                return;
            }

            // Don't allow switching tabs when a label is in edit mode.
            if (oTVM.UtilityRuns.Any(v => v.IsNotEditingLabel == false) && vm.IsNotEditingLabel)
            {
                // Marking the preview event handled stops the click from activating this tab.
                // Clicking the tab that is itself being edited is still allowed.
                e.Handled = true;
            }
        }

        private void NormalContent_OnLostFocus(Object sender, KeyboardFocusChangedEventArgs e)
        {
            if (this.m_bDontShowUniqueAnalysisRunMessage)
            {
                return;
            }

            var tb = (TextBox)sender;
            var vm = (UtilityRunViewModel)((ContentPane)tb.DataContext).DataContext;
            var oPVM = (UtilityRunManagerViewModel)this.DataContext;

            // An invalid label keeps the run in edit mode, and LabelIsValid has already put focus
            // back on the box.
            if (this.LabelIsValid(oPVM, tb))
            {
                vm.IsNotEditingLabel = true;
            }
        }

        /// <summary>
        /// Runs the checks in order and reports only the first failure, then refocuses the box and
        /// returns false. The uniqueness test compares the view models' RunName values, not
        /// tb.Text, and is case-sensitive. For example, names "A", "B", "A" give a count of 3
        /// against 2 distinct, so the check fails.
        /// </summary>
        private Boolean LabelIsValid(UtilityRunManagerViewModel oPVM, TextBox tb)
        {
            var labels = oPVM.UtilityRuns.Select(v => v.RunName).ToList();

            // Test for empty (Validation.HasError wasn't working)
            if (String.IsNullOrEmpty(tb.Text))
            {
                // Show tab in case we need to show error dialog
                this.m_bDontShowUniqueAnalysisRunMessage = true;
                // The owner window for the message box is taken from Tag, which must hold a
                // Window.
                MessageBox.Show((Window)this.Tag, "Analysis run labels cannot be blank.", "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.m_bDontShowUniqueAnalysisRunMessage = false;
                tb.Focus();
                return false;
            }

            // Check for invalid file name characters
            if (tb.Text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                this.m_bDontShowUniqueAnalysisRunMessage = true;
                MessageBox.Show((Window)this.Tag, "Analysis run labels cannot contain the following characters:\n\n :, *, ?, \\, /, <, >, |, \".", "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.m_bDontShowUniqueAnalysisRunMessage = false;
                tb.Focus();
                return false;
            }

            // Test length for 100 chars or less
            if (tb.Text.Length > 100)
            {
                this.m_bDontShowUniqueAnalysisRunMessage = true;
                MessageBox.Show((Window)this.Tag, String.Format(
                    "Analysis run labels must be 100 characters or less.  \n\nCurrent length: {0} characters.", tb.Text.Length), "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.m_bDontShowUniqueAnalysisRunMessage = false;
                tb.Focus();
                return false;
            }

            // Test for duplicate labels
            if (labels.Count != labels.Distinct().Count())
            {
                this.m_bDontShowUniqueAnalysisRunMessage = true;
                MessageBox.Show((Window)this.Tag, "Analysis run labels must be unique.", "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.m_bDontShowUniqueAnalysisRunMessage = false;
                tb.Focus();
                return false;
            }

            return true;
        }

        private void DoubleClickTabHeaderHandler(Object sender, MouseButtonEventArgs e)
        {
            // Relies on the header layout: the Label sits in a StackPanel inside a Grid whose
            // second child is the edit TextBox. Changing that template breaks the casts below.
            var label = (Label)sender;
            var vm = (UtilityRunViewModel)((ContentPane)label.DataContext).DataContext;

            vm.IsNotEditingLabel = false;

            // Allows editing the label
            var txtLabel = (TextBox)((Grid)((StackPanel)label.Parent).Parent).Children[1];
            Keyboard.Focus(txtLabel);

            // Handling the double-click keeps it from going on to other handlers.
            e.Handled = true;
        }

        private void EnterKeyInEditModeHandler(Object sender, KeyEventArgs e)
        {
            // In case Enter exits edit mode, ensure validity.
            if (e.Key == Key.Return)
            {
                // Other keys fall through untouched. An invalid label on Enter keeps edit mode.
                var tb = (TextBox)sender;
                
                #region Save label

                var vm = (UtilityRunViewModel)((ContentPane)tb.DataContext).DataContext;
                var oPVM = (UtilityRunManagerViewModel)this.DataContext;

                if (this.LabelIsValid(oPVM, tb))
                {
                    vm.IsNotEditingLabel = true;
                }

                #endregion
            }
        }

        private void DocumentContentHost_OnActiveDocumentChanged(Object sender, RoutedPropertyChangedEventArgs<ContentPane> e)
        {
            if (this.m_bDontShowUniqueAnalysisRunMessage == true)
            {
                //Unfortunately, this event cannot be cancelled, so this technique is an attempt to revert 
                //  back to the old tab if the user doesn't enter a unique name.
                e.OldValue.Activate();
                return;
            }

            // The view model is read from the named inner user control, not from this control's
            // DataContext.
            var oPVM = (UtilityRunManagerViewModel)this.UtilityRunManagerUserControl.DataContext;
            // Check to avoid error on Tab removal.
            if (e.NewValue != null)
            {
                // Selects the new tab. 
                oPVM.SelectedUtilityRun = (UtilityRunViewModel)e.NewValue.DataContext;
            }
        }

        private void Ribbon_OnLoaded(Object sender, RoutedEventArgs e)
        {
            // Gets rid of a line that appears underneath the RB tabs
            XamRibbon rb = this.xamRibbon;
            var descendantFromName = Infragistics.Windows.Utilities.GetDescendantFromName(rb, "Separator");
            // GetDescendantFromName walks the ribbon's visual tree, so this only works once the
            // template is loaded, which is why it runs in the Loaded handler.
            descendantFromName.Visibility = Visibility.Collapsed;

            var child = Infragistics.Windows.Utilities.GetDescendantFromName(rb, "rootVisual") as Grid;
            if (child != null)
            {
                // Setting the root grid's first row minimum height to zero lets that row shrink to
                // its content.
                child.RowDefinitions[0].MinHeight = 0;
            }
        }

        #endregion
    }
}
