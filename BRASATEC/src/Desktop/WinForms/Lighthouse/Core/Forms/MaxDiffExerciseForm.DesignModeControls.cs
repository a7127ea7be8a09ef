/*
 * Maps the MaxDiff design settings onto whichever of three parallel control groups is active:
 * predefined list, pregenerated constructed design, or on-the-fly design. Each selector property
 * tests IsPredefined first and then GenerationType, so reads and writes of values such as
 * ItemsPerSet, SetCount or Versions follow the current mode. Some modes have no control for a
 * setting, and the selector then returns null; the int wrappers read their control with no null
 * check, so they need a mode that has that control. The handlers warn when anchored scaling meets
 * more than 4 items per set, edit the dual-response settings, show the design report and refresh
 * the prohibitions label.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Documents.Excel;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Desktop.Wpf.ReportGrid.Infragistics;
using LighthouseStudio.Core.Classes.MaxDiff;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
using LighthouseApp = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// MaxDiff exercise window
    /// </summary>
    public partial class MaxDiffExerciseForm : Form, IPreviewableForm
    {
        #region Anchored Scaling Checkbox Click

        private void chkUseIndirect_Click(object sender, EventArgs e)
        {
            // Runs on every click, so unchecking the box also disables the settings button again.
            _dualResponseAnchoringSettingsButton.Enabled = _useDualResponseAnchoringCheckBox.Checked;
            if (_useDualResponseAnchoringCheckBox.Checked)
            {
                // && binds tighter than ||, so each side pairs a mode with its own items-per-set
                // box. For example, predefined with 5 items per set warns, and with 4 it does not.
                if (IsPredefined && Convert.ToInt32(ctlPredefinedNumItemsPerSet.Value) > 4 ||
                    !IsPredefined && Convert.ToInt32(ctlPregeneratedItemsPerSet.Value) > 4)
                {
                    // Only a warning: the checkbox stays checked after the message is dismissed.
                    LighthouseApp.Instance.DialogService.Present("Warning: it is not recommended to use the Anchored Scaling (Dual-Response Indirect Method) with MaxDiff questionnaires that display more than 4 items per set.  Displaying more than 4 items per set leads to an increase in responses of \"Only some of these are important\" which provides weak information for anchoring the scores to the threshold.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
            }
        }

        #endregion

        private void cmdIndirectSettings_Click(object sender, EventArgs e)
        {
            // The dialog is seeded from a clone of the exercise. The values are written back to
            // _exercise only when the dialog returns true, so cancelling leaves the exercise as it
            // was.
            var exerciseCopy = _exercise.Clone();
            var dualResponseDlg = new MaxDiffDualResponseSettingsForm(_lighthouseProject);
            dualResponseDlg.Responses = exerciseCopy.IndirectResponses;
            dualResponseDlg.QuestionText = exerciseCopy.IndirectQuestionText;
            dualResponseDlg.ResponsesFormatting = exerciseCopy.ResponsesFormatting;
            // Comparing with true treats both false and null as cancel.
            if (LighthouseApp.Instance.DialogService.Show(dualResponseDlg) == true)
            {
                // The responses, question text and formatting are written back together, so the
                // three stay consistent with one dialog session.
                _exercise.IndirectResponses = dualResponseDlg.Responses;
                _exercise.IndirectQuestionText = dualResponseDlg.QuestionText;
                _exercise.ResponsesFormatting = dualResponseDlg.ResponsesFormatting;
            }
        }

        private void ctlItemsPerSet_TextChanged(object sender, EventArgs e)
        {
            // _ignoreEvents is tested first, so ItemsPerSet is not read while the form fills its
            // controls in code. The check runs on every text change: typing 12 gives no warning at
            // "1" and a warning at "12".
            if (!_ignoreEvents &&
                _useDualResponseAnchoringCheckBox.Checked &&
                ItemsPerSet > 4)
            {
                LighthouseApp.Instance.DialogService.Present("Warning: it is not recommended to use the Anchored Scaling (Dual-Response Indirect Method) with MaxDiff questionnaires that display more than 4 items per set.  Displaying more than 4 items per set leads to an increase in responses of \"Only some of these are important\" which provides weak information for anchoring the scores to the threshold.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }

        }

        private void lnkHelpAnchoredScaling_LinkClicked(object sender, System.EventArgs e)
        {
            HelpProvider.ShowHelpTopic("anchored-maxdiff");
        }

        /// <summary>
        /// Predefined mode comes from the items list's type, not from a stored flag. Every selector
        /// below tests it first, so in predefined mode GenerationType is never read.
        /// </summary>
        private bool IsPredefined => _itemsQuestionListUserControl.List.ListType == QListType.Predefined;

        private MaxDiffDesignGenerationType GenerationType
        {
            // Any other index, including -1 when nothing is selected, throws. Non-predefined
            // selectors therefore fail while the combo has no selection.
            get => cboConstructedDesignGenerated.SelectedIndex switch
            {
                PregeneratedDesignIndex => MaxDiffDesignGenerationType.Pregenerated,
                OnTheFlyDesignIndex => MaxDiffDesignGenerationType.OnTheFly,
                _ => throw new InvalidOperationException($"Unknown design generation selected index {cboConstructedDesignGenerated.SelectedIndex}."),
            };
            set
            {
                // Values other than the two known types leave the current selection unchanged.
                switch (value)
                {
                    case MaxDiffDesignGenerationType.Pregenerated: cboConstructedDesignGenerated.SelectedIndex = PregeneratedDesignIndex; break;
                    case MaxDiffDesignGenerationType.OnTheFly: cboConstructedDesignGenerated.SelectedIndex = OnTheFlyDesignIndex; break;
                }
            }
        }

        /// <summary>
        /// Only predefined and pregenerated modes have an item-count box; on-the-fly gives null.
        /// </summary>
        private NumericTextBox NumberOfItemsControl =>
            IsPredefined ? ctlPredefinedNumItems :
            GenerationType == MaxDiffDesignGenerationType.Pregenerated ? ctlPregeneratedNumItems :
            null;

        private int NumberOfItems
        {
            // A missing control gives 0 instead of throwing.
            get => NumberOfItemsControl is { } control ? Convert.ToInt32(control.Value) : 0;
            set
            {
                // In on-the-fly mode there is no control, so the assignment is skipped.
                if (NumberOfItemsControl != null)
                {
                    NumberOfItemsControl.Value = value;
                }
            }
        }

        private Label ItemsPerSetLabel =>
            IsPredefined ? lblPredefinedNumItemsPerSet :
            GenerationType switch
            {
                MaxDiffDesignGenerationType.Pregenerated => lblPregeneratedItemsPerSet,
                MaxDiffDesignGenerationType.OnTheFly => lblOnTheFlyItemsPerSet,
                _ => null,
            };

        /// <summary>
        /// The mode is passed explicitly, so a caller can reach the control of a mode other than
        /// the current one. The parameterless properties pass the current mode.
        /// </summary>
        private NumericTextBox GetItemsPerSetControl(bool isPredefined, MaxDiffDesignGenerationType generationType) =>
            isPredefined ? ctlPredefinedNumItemsPerSet :
            generationType switch
            {
                MaxDiffDesignGenerationType.Pregenerated => ctlPregeneratedItemsPerSet,
                MaxDiffDesignGenerationType.OnTheFly => ctlOnTheFlyItemsPerSet,
                _ => null,
            };
        
        private NumericTextBox ItemsPerSetControl => GetItemsPerSetControl(IsPredefined, GenerationType);

        private int ItemsPerSet
        {
            // Every mode has an items-per-set box, so this is null only for a generation type
            // outside the switch.
            get => (int) ItemsPerSetControl.Value;
            set => ItemsPerSetControl.Value = value;
        }

        private Label SetsLabel =>
            IsPredefined ? lblPredefinedNumSetsPerResp :
            GenerationType switch
            {
                MaxDiffDesignGenerationType.Pregenerated => lblPregeneratedSetsPerRespondent,
                MaxDiffDesignGenerationType.OnTheFly => lblOnTheFlySetsPerRespondent,
                _ => null,
            };

        private NumericTextBox GetSetsControl(bool isPredefined, MaxDiffDesignGenerationType generationType) =>
            isPredefined ? ctlPredefinedNumSetsPerRespondent :
            generationType switch
            {
                MaxDiffDesignGenerationType.Pregenerated => ctlPregeneratedSetsPerRespondent,
                MaxDiffDesignGenerationType.OnTheFly => ctlOnTheFlySetsPerRespondent,
                _ => null,
            };

        private NumericTextBox SetsControl => GetSetsControl(IsPredefined, GenerationType);
        
        private int SetCount
        {
            // Reads and writes the sets box of the current mode, with no null guard.
            get => (int)SetsControl.Value;
            set => SetsControl.Value = value;
        }

        private Button ShowAdvancedButton =>
            IsPredefined ? cmdPredefinedShowAdvanced :
            GenerationType switch
            {
                MaxDiffDesignGenerationType.Pregenerated => cmdPregeneratedShowAdvanced,
                MaxDiffDesignGenerationType.OnTheFly => cmdOnTheFlyShowAdvanced,
                _ => null,
            };

        /// <summary>
        /// Each mode has its own advanced panel and button, so showing or hiding advanced settings
        /// affects only the active group.
        /// </summary>
        private Panel AdvancedPanel =>
            IsPredefined ? predefinedAdvancedPanel :
            GenerationType switch
            {
                MaxDiffDesignGenerationType.Pregenerated => pregeneratedAdvancedPanel,
                MaxDiffDesignGenerationType.OnTheFly => onTheFlyAdvancedPanel,
                _ => null,
            };

        private Label VersionsLabel =>
            IsPredefined ? lblPredefinedNumVersions :
            GenerationType == MaxDiffDesignGenerationType.Pregenerated ? lblPregeneratedVersions :
            null;

        /// <summary>
        /// On-the-fly mode has no versions box, so Versions needs predefined or pregenerated mode.
        /// </summary>
        private NumericTextBox GetVersionsControl(bool isPredefined, MaxDiffDesignGenerationType generationType) =>
            isPredefined ? ctlPredefinedNumVersions :
            generationType == MaxDiffDesignGenerationType.Pregenerated ? ctlPregeneratedVersions :
            null;
        
        private NumericTextBox VersionsControl => GetVersionsControl(IsPredefined, GenerationType);

        private int Versions
        {
            get => (int) VersionsControl.Value;
            set => VersionsControl.Value = value;
        }

        private Label IterationsLabel =>
            IsPredefined ? lblPredefinedNumIterations :
            GenerationType == MaxDiffDesignGenerationType.Pregenerated ? lblPregeneratedIterations :
            null;

        /// <summary>
        /// Like versions and seed, iterations exist only for predefined and pregenerated designs.
        /// </summary>
        private NumericTextBox GetIterationsControl(bool isPredefined, MaxDiffDesignGenerationType generationType) =>
            isPredefined ? ctlPredefinedNumIterations :
            generationType == MaxDiffDesignGenerationType.Pregenerated ? ctlPregeneratedIterations :
            null;
        
        private NumericTextBox IterationsControl => GetIterationsControl(IsPredefined, GenerationType);
        
        /// <summary>
        /// Write-only: it needs predefined or pregenerated mode, or the null control is
        /// dereferenced.
        /// </summary>
        private void SetIterations(int value) => IterationsControl.Value = value;

        private Label SeedLabel =>
            IsPredefined ? lblPredefinedDesignSeed :
            GenerationType == MaxDiffDesignGenerationType.Pregenerated ? lblPregeneratedDesignSeed :
            null;

        private NumericTextBox GetSeedControl(bool isPredefined, MaxDiffDesignGenerationType generationType) =>
            isPredefined ? ctlPredefinedDesignSeed :
            generationType == MaxDiffDesignGenerationType.Pregenerated ? ctlPregeneratedDesignSeed :
            null;

        private NumericTextBox SeedControl => GetSeedControl(IsPredefined, GenerationType);

        /// <summary>
        /// Write-only, with the same mode requirement as SetIterations.
        /// </summary>
        private void SetSeed(int value) => SeedControl.Value = value;

        /// <summary>
        /// All three modes have a connectivity checkbox, so AllowLackingConnectivity works in each.
        /// </summary>
        private CheckBox GetAllowLackingConnectivityControl(bool isPredefined, MaxDiffDesignGenerationType generationType) =>
            isPredefined ? chkPredefinedAllowLackingConnectivity :
            generationType switch
            {
                MaxDiffDesignGenerationType.Pregenerated => chkPregeneratedAllowLackingConnectivity,
                MaxDiffDesignGenerationType.OnTheFly => chkOnTheFlyAllowLackingConnectivity,
                _ => null,
            };

        private CheckBox AllowLackingConnectivityControl => GetAllowLackingConnectivityControl(IsPredefined, GenerationType);

        private bool AllowLackingConnectivity
        {
            get => AllowLackingConnectivityControl.Checked;
            set => AllowLackingConnectivityControl.Checked = value;
        }

        /// <summary>
        /// Converts the item-order combo index to the enum; ItemOrderToSelectedIndex below is its
        /// inverse. Any other index throws.
        /// </summary>
        private MaxDiffDesignItemOrder ItemOrderSelectedIndexToItemOrder(int selectedIndex) => selectedIndex switch
        {
            RandomItemOrderIndex => MaxDiffDesignItemOrder.Random,
            ListOrderItemSortIndex => MaxDiffDesignItemOrder.ListOrder,
            _ => throw new ArgumentOutOfRangeException($"Unknown item order selected index {selectedIndex}."),
        };

        private int ItemOrderToSelectedIndex(MaxDiffDesignItemOrder itemOrder) => itemOrder switch
        {
            MaxDiffDesignItemOrder.Random => RandomItemOrderIndex,
            MaxDiffDesignItemOrder.ListOrder => ListOrderItemSortIndex,
            _ => throw new ArgumentOutOfRangeException($"Unknown item order {itemOrder}."),
        };

        /// <summary>
        /// Pregenerated mode has no prohibitions label, so RefreshProhibitionsLabel does nothing
        /// there.
        /// </summary>
        private Label ProhibitionsLabel =>
            IsPredefined ? lblPredefinedProhibitions :
            GenerationType == MaxDiffDesignGenerationType.OnTheFly ? lblOnTheFlyProhibitions :
            null;

        private void ShowDesignReport(bool isNewlyGeneratedDesign, bool isLicensed, MaxDiffExerciseInfo exerciseInfo, MaxDiffGenerationSettings generationSettings, MaxDiffDesign design)
        {
            // build MaxDiff generation report
            var testDesignResults = MaxDiffTestDesignHelper.GetTestDesignResults(design, exerciseInfo.IncludedItems.Count, exerciseInfo.Prohibitions);
            // The report is built with the invariant culture, so number formats in the workbook do
            // not depend on the user's locale.
            var workbook = new ReportGridWorkbook(CultureInfo.InvariantCulture, WorkbookFormat.Excel2007);
            // The generator takes the inverse of isLicensed, so an unlicensed session passes true.
            MaxDiffDesignReportGenerator.GenerateFromDesign(isNewlyGeneratedDesign, !isLicensed, exerciseInfo, generationSettings, design, testDesignResults, workbook);

            string title = _exercise.Name;
            // The title tells a freshly generated design apart from a test of an existing one.
            if (isNewlyGeneratedDesign)
            {
                title += " - MaxDiff Design Report";
            }
            else
            {
                title += " - MaxDiff Test Design Report";
            }

            var reportGridViewModel = new ReportGridViewModel
            {
                Workbook = workbook.Workbook,
                WindowTitle = title,
                HelpTopic = DesignTabHelpId,
            };

            var reportGridWindow = new ReportGridWindow
            {
                DataContext = reportGridViewModel,
            };

            // The workbook is shown in a WPF report window through the dialog service, with the
            // design tab's help topic attached.
            LighthouseApp.Instance.DialogService.Show(reportGridWindow);
        }

        /// <summary>
        /// Calculates the recommended Sets Per Respondent value
        /// from the number of Factors, Items, and Items Per Set
        /// </summary>
        private int RecommendedSets(int factor, int numItems, int numItemsPerSet)
        {
            // Integer ceiling of factor*numItems/numItemsPerSet, so every item can appear about
            // factor times. For example, factor 3, 10 items and 4 per set give (30+3)/4 = 8 sets.
            // A numItemsPerSet of 0 throws DivideByZeroException.
            return (factor * numItems + numItemsPerSet - 1) / numItemsPerSet;
        }

        private void RefreshProhibitionsLabel()
        {
            var label = ProhibitionsLabel;
            if (label != null)
            {
                // Picks singular or plural wording from the prohibition count: 0 and 1 get fixed
                // text, and larger counts are written into the sentence.
                label.Text = _exercise.DesignParams.Prohibitions.Count switch
                {
                    0 => "There are no prohibitions.",
                    1 => "There is 1 prohibition.",
                    _ => $"There are {_exercise.DesignParams.Prohibitions.Count} prohibitions.",
                };
            }
        }
    }
}
