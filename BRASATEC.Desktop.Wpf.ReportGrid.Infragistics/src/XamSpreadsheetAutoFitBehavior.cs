/*
 * Attached properties that let markup turn on column auto-fitting for a XamSpreadsheet. Setting
 * IsEnabled creates a XamSpreadsheetAutoFitController for that spreadsheet and stores it in a
 * ConditionalWeakTable, so the controller lives only as long as the spreadsheet does. Any change
 * to IsEnabled first detaches and drops an existing controller, and a true value then attaches a
 * new one. MaxCharacters (default 40) and Message are plain attached properties with no change
 * callback.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Infragistics.Documents.Excel;

namespace BRASATEC.Desktop.Wpf.ReportGrid.Infragistics {
    [ExcludeFromCodeCoverage]
    public static class XamSpreadsheetAutoFitBehavior {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(XamSpreadsheetAutoFitBehavior),
                new PropertyMetadata(false, OnIsEnabledChanged));

        public static readonly DependencyProperty MaxCharactersProperty =
            DependencyProperty.RegisterAttached("MaxCharacters", typeof(int), typeof(XamSpreadsheetAutoFitBehavior),
                new PropertyMetadata(40));

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.RegisterAttached("Message", typeof(string), typeof(XamSpreadsheetAutoFitBehavior),
                new PropertyMetadata("Resizing columns, please wait..."));

        /// <summary>
        /// The keys are weak, so this table does not keep a spreadsheet alive.
        /// </summary>
        private static readonly ConditionalWeakTable<XamSpreadsheet, XamSpreadsheetAutoFitController> _controllers = new();

        public static void SetIsEnabled(DependencyObject element, bool value) => element.SetValue(IsEnabledProperty, value);
        public static bool GetIsEnabled(DependencyObject element) => (bool)element.GetValue(IsEnabledProperty);
        public static void SetMaxCharacters(DependencyObject element, int value) => element.SetValue(MaxCharactersProperty, value);
        public static int GetMaxCharacters(DependencyObject element) => (int)element.GetValue(MaxCharactersProperty);
        public static void SetMessage(DependencyObject element, string value) => element.SetValue(MessageProperty, value);
        public static string GetMessage(DependencyObject element) => (string)element.GetValue(MessageProperty);

        /// <summary>
        /// Elements that are not a XamSpreadsheet are ignored. The old controller must be removed
        /// before adding a new one, because ConditionalWeakTable.Add throws when the key already
        /// exists.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is not XamSpreadsheet spreadsheet) {
                return;
            }

            if (_controllers.TryGetValue(spreadsheet, out var existing)) {
                existing.Detach();
                _controllers.Remove(spreadsheet);
            }

            // The pattern match attaches only for a boxed true; false just leaves the spreadsheet
            // without a controller.
            if (e.NewValue is true) {
                _controllers.Add(spreadsheet, new XamSpreadsheetAutoFitController(spreadsheet));
            }
        }
    }
}
