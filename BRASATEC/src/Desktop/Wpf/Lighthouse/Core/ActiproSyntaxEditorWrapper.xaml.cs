namespace BRASATEC.Desktop.Wpf.Lighthouse.Core {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Forms.Integration;
    using ActiproSoftware.SyntaxEditor;

    /// <summary>
    /// This user control wraps the ActiproSoftware.SyntaxEditor and exposes
    /// it to WPF and MVVM via bindable dependency properties.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ActiproSyntaxEditorWrapper : UserControl {
        /// <summary>
        /// The host's Tag is a re-entrancy flag. It is true only while a bound value is being
        /// pushed into the editor. The editor's TextChanged and SelectionChanged handlers ignore
        /// events raised while it is set, so a value coming from the binding is not echoed back to
        /// its source.
        /// </summary>
        public ActiproSyntaxEditorWrapper() {
            InitializeComponent();

            // The hosted Windows Forms control does not follow WPF's IsEnabled on its own. The
            // value is copied once here, and the handler below keeps it in step.
            this._syntaxEditor.Enabled = this.IsEnabled;
            this.IsEnabledChanged += (sender, e) => this._syntaxEditor.Enabled = this.IsEnabled;

            // These defaults match the DefaultValue of the matching dependency properties. A
            // property changed callback only fires on a change, so an unset property would never
            // reach the editor otherwise.
            this._syntaxEditor.BracketHighlightingInclusive = true;
            this._syntaxEditor.BracketHighlightingVisible = true;
            this._syntaxEditor.IndicatorMarginVisible = false;
            this._syntaxEditor.ScrollBarType = ScrollBarType.WindowsFormsStyleWithEmptyCorner;
            this._syntaxEditor.AcceptsTab = false;
            this._syntaxEditor.WordWrap = WordWrapType.OnWordBoundaryIndent;
        }

        #region Editor Language Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty EditorLanguageProperty =
            System.Windows.DependencyProperty.Register(
                    "EditorLanguage",
                    typeof(SyntaxLanguage),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        PropertyChangedCallback = EditorLanguageChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's EditorLanguageProperty property.
        /// </summary>
        public SyntaxLanguage EditorLanguage {
            get => (SyntaxLanguage)this.GetValue(EditorLanguageProperty);
            set => this.SetValue(EditorLanguageProperty, value);
        }   // EditorLanguage

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void EditorLanguageChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        )   // EditorLanguageChanged
        {   // EditorLanguageChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // http://msdn.microsoft.com/en-us/library/cc716914.aspx
            if (
                d is ActiproSyntaxEditorWrapper syntaxEditorWrapper
            )   // if
            {   // if
                // A null or mismatched value passes straight to the editor document, because the
                // property has no coercion or validation callback.
                syntaxEditorWrapper._syntaxEditor.Document.Language = (SyntaxLanguage)e.NewValue;
            }   // if
        }   // EditorLanguageChanged

        #endregion Editor Language Property

        #region EditorText Bindable Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty EditorTextProperty =
            System.Windows.DependencyProperty.Register(
                    "EditorText",
                    typeof(string),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        BindsTwoWayByDefault = true,
                        PropertyChangedCallback = EditorTextChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's EditorTextProperty property.
        /// </summary>
        public string EditorText {
            get => (string)this.GetValue(EditorTextProperty);
            set => this.SetValue(EditorTextProperty, value);
        }   // EditorText

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void EditorTextChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        ) {   // EditorTextChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (
                d is ActiproSyntaxEditorWrapper syntaxEditorWrapper
            ) {   // if
                // The Tag flag is set before the text is touched and cleared in finally. If the
                // assignment throws, later editor events are still forwarded to the binding.
                try {
                    syntaxEditorWrapper._windowsFormsHost.Tag = true;
                    var v = (string)e.NewValue;
                    // Writing the same text back would still raise the editor's TextChanged. The
                    // ordinal comparison skips that, along with any caret or undo effects of an
                    // identical replacement.
                    if (string.Compare(syntaxEditorWrapper._syntaxEditor.Text, v) != 0) {
                        syntaxEditorWrapper._syntaxEditor.Text = v;
                    }
                } finally {
                    syntaxEditorWrapper._windowsFormsHost.Tag = null;
                }
            }   // if
        }   // EditorTextChanged

        #endregion EditorText Bindable Property

        #region EditorSelection Bindable Property

        /// <summary>
        /// This is an immutable snapshot of the editor selection. A new instance is built on every
        /// editor change, so the binding always sees a value that differs by reference.
        /// </summary>
        public class Selection {
            /// <summary>
            /// Offset is the first selected character and Length is the number of selected
            /// characters. Caret is the caret offset, which may equal Offset or Offset + Length.
            /// </summary>
            public Selection(int offset, int length, int caret) {
                this.Offset = offset;
                this.Length = length;
                this.Caret = caret;
            }
            public int Offset { get; }
            public int Length { get; }
            public int Caret { get; }
        }

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty EditorSelectionProperty =
            System.Windows.DependencyProperty.Register(
                    "EditorSelection",
                    typeof(Selection),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        BindsTwoWayByDefault = true,
                        PropertyChangedCallback = EditorSelectionChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's EditorSelectionProperty property.
        /// </summary>
        public Selection EditorSelection {
            get => (Selection)this.GetValue(EditorSelectionProperty);
            set => this.SetValue(EditorSelectionProperty, value);
        }   // EditorSelection

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void EditorSelectionChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        ) {   // EditorSelectionChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (d is ActiproSyntaxEditorWrapper syntaxEditorWrapper) {   // if
                if (syntaxEditorWrapper._windowsFormsHost.Tag != null) {
                    return;
                }
                // The Tag flag suppresses the SelectionChanged event raised by moving the caret
                // and selecting the range. Without it, a half-applied selection would be written
                // back to the source.
                try {
                    syntaxEditorWrapper._windowsFormsHost.Tag = true;
                    Selection v = (Selection)e.NewValue;
                    if (v == null) {
                        return;
                    }
                    // The caret is placed first and the range selected afterwards. The incoming
                    // Caret value is not applied; the caret ends wherever SelectRange leaves it.
                    syntaxEditorWrapper._syntaxEditor.Caret.Offset = v.Offset;
                    syntaxEditorWrapper._syntaxEditor.SelectedView.Selection.SelectRange(v.Offset, v.Length);
                } finally {
                    syntaxEditorWrapper._windowsFormsHost.Tag = null;
                }
            }   // if
        }   // EditorSelectionChanged

        #endregion EditorSelection Bindable Property

        #region BracketHighlightingInclusive Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty BracketHighlightingInclusiveProperty =
            System.Windows.DependencyProperty.Register(
                    "BracketHighlightingInclusive",
                    typeof(bool),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        DefaultValue = true,
                        PropertyChangedCallback = BracketHighlightingInclusiveChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's BracketHighlightingInclusiveProperty property.
        /// </summary>
        public bool BracketHighlightingInclusive {
            get => (bool)this.GetValue(BracketHighlightingInclusiveProperty);
            set => this.SetValue(BracketHighlightingInclusiveProperty, value);
        }   // BracketHighlightingInclusive

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void BracketHighlightingInclusiveChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        )   // BracketHighlightingInclusiveChanged
        {   // BracketHighlightingInclusiveChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (d is ActiproSyntaxEditorWrapper syntaxEditorWrapper) {   // if
                syntaxEditorWrapper._syntaxEditor.BracketHighlightingInclusive = (bool)e.NewValue;
            }   // if
        }   // BracketHighlightingInclusiveChanged

        #endregion BracketHighlightingInclusive Property

        #region BracketHighlightingVisible Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty BracketHighlightingVisibleProperty =
            System.Windows.DependencyProperty.Register(
                    "BracketHighlightingVisible",
                    typeof(bool),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        DefaultValue = true,
                        PropertyChangedCallback = BracketHighlightingVisibleChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's BracketHighlightingVisibleProperty property.
        /// </summary>
        public bool BracketHighlightingVisible {
            get => (bool)this.GetValue(BracketHighlightingVisibleProperty);
            set => this.SetValue(BracketHighlightingVisibleProperty, value);
        }   // BracketHighlightingVisible

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void BracketHighlightingVisibleChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        )   // BracketHighlightingVisibleChanged
        {   // BracketHighlightingVisibleChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (d is ActiproSyntaxEditorWrapper syntaxEditorWrapper) {   // if
                syntaxEditorWrapper._syntaxEditor.BracketHighlightingVisible = (bool)e.NewValue;
            }   // if
        }   // BracketHighlightingVisibleChanged

        #endregion BracketHighlightingVisible Property

        #region IndicatorMarginVisible Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty IndicatorMarginVisibleProperty =
            System.Windows.DependencyProperty.Register(
                    "IndicatorMarginVisible",
                    typeof(bool),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        DefaultValue = false,
                        PropertyChangedCallback = IndicatorMarginVisibleChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's IndicatorMarginVisibleProperty property.
        /// </summary>
        public bool IndicatorMarginVisible {
            get => (bool)this.GetValue(IndicatorMarginVisibleProperty);
            set => this.SetValue(IndicatorMarginVisibleProperty, value);
        }   // IndicatorMarginVisible

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void IndicatorMarginVisibleChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        )   // IndicatorMarginVisibleChanged
        {   // IndicatorMarginVisibleChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (d is ActiproSyntaxEditorWrapper syntaxEditorWrapper) {   // if
                syntaxEditorWrapper._syntaxEditor.IndicatorMarginVisible = (bool)e.NewValue;
            }   // if
        }   // IndicatorMarginVisibleChanged

        #endregion IndicatorMarginVisible Property

        #region ScrollBarType Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty ScrollBarTypeProperty =
            System.Windows.DependencyProperty.Register(
                    "ScrollBarType",
                    typeof(ScrollBarType),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        PropertyChangedCallback = ScrollBarTypeChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's ScrollBarTypeProperty property.
        /// </summary>
        public ScrollBarType ScrollBarType {
            get => (ScrollBarType)this.GetValue(ScrollBarTypeProperty);
            set => this.SetValue(ScrollBarTypeProperty, value);
        }   // ScrollBarType

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void ScrollBarTypeChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        )   // ScrollBarTypeChanged
        {   // ScrollBarTypeChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (d is ActiproSyntaxEditorWrapper syntaxEditorWrapper) {   // if
                syntaxEditorWrapper._syntaxEditor.ScrollBarType = (ScrollBarType)e.NewValue;
            }   // if
        }   // ScrollBarTypeChanged

        #endregion ScrollBarType Property

        #region AcceptsTab Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty AcceptsTabProperty =
            System.Windows.DependencyProperty.Register(
                    "AcceptsTab",
                    typeof(bool),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        DefaultValue = false,
                        PropertyChangedCallback = AcceptsTabChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's AcceptsTabProperty property.
        /// </summary>
        public bool AcceptsTab {
            get => (bool)this.GetValue(AcceptsTabProperty);
            set => this.SetValue(AcceptsTabProperty, value);
        }   // AcceptsTab

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void AcceptsTabChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        )   // AcceptsTabChanged
        {   // AcceptsTabChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (d is ActiproSyntaxEditorWrapper syntaxEditorWrapper) {   // if
                syntaxEditorWrapper._syntaxEditor.AcceptsTab = (bool)e.NewValue;
            }   // if
        }   // AcceptsTabChanged

        #endregion AcceptsTab Property

        #region WordWrap Property

        /*
            Register the DependencyProperty in the traditional static fashion.
        */
        public static readonly System.Windows.DependencyProperty WordWrapProperty =
            System.Windows.DependencyProperty.Register(
                    "WordWrap",
                    typeof(WordWrapType),
                    typeof(ActiproSyntaxEditorWrapper),
                    new FrameworkPropertyMetadata {
                        DefaultValue = WordWrapType.OnWordBoundaryIndent,
                        PropertyChangedCallback = WordWrapChanged
                    }   // frameworkPropertyMetadata
            );          // DependencyProperty.Register(

        /// <summary>
        /// This is the underlying property for the EdsyntaxEditorWrapper's WordWrapType property.
        /// </summary>
        public WordWrapType WordWrap {
            get => (WordWrapType)this.GetValue(WordWrapProperty);
            set => this.SetValue(WordWrapProperty, value);
        }   // WordWrap

        /// <summary>
        /// This is the changed handler that will be called when the target
        /// DependencyProperty is changed.
        /// </summary>
        private static void WordWrapChanged(
            System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e
        )   // WordWrapChanged
        {   // WordWrapChanged
            // Cast the input dependency object and simply handle the
            // changing by setting the appropriate value in the underlying
            // WPF control. In a two-way binding, this is the data target
            // in the explicit conversion from business object to presentation:
            //
            // https://learn.microsoft.com/dotnet/desktop/wpf/advanced/binding-sources-overview#scenario-2-properly-converted-data
            if (d is ActiproSyntaxEditorWrapper syntaxEditorWrapper) {   // if
                syntaxEditorWrapper._syntaxEditor.WordWrap = (WordWrapType)e.NewValue;
            }   // if
        }   // WordWrapChanged

        #endregion WordWrap Property

        /// <summary>
        /// Called whenever the editor loses focus.
        /// </summary>
        /// <param name="sender">The object that sent the message.</param>
        /// <param name="e">The event arguments sent.</param>
        // ReSharper disable once UnusedMember.Local -- Method referenced from XAML.
        private void WindowsFormsHost_LostFocus(
            object sender,
            RoutedEventArgs e
        ) {   // WindowsFormsHost_LostFocus
            // Re-reading the text on focus loss pushes the final editor contents to the source,
            // even if the last edit raised no TextChanged that reached the binding.
            this.SyntaxEditor_TextChanged(sender, e);
            // Parameter info is a floating popup. Hiding it here stops it lingering over other WPF
            // content after focus moves away.
            _syntaxEditor.IntelliPrompt.ParameterInfo.Hide();
        }   // WindowsFormsHost_LostFocus

        private void SyntaxEditor_TextChanged(object sender, EventArgs e) {
            // A null Tag means the change came from the user and not from a bound value being
            // applied. Only such changes are written to the source.
            if (_windowsFormsHost.Tag == null) {
                EditorText = this._syntaxEditor.Text;
                // UpdateSource is called explicitly, so the source updates at once whatever
                // UpdateSourceTrigger the binding uses. When the property is not bound, the
                // expression is null and nothing happens.
                BindingExpression expression = BindingOperations.GetBindingExpression(this, EditorTextProperty);
                expression?.UpdateSource();
            }
        }

        private void SyntaxEditor_SelectionChanged(object sender, EventArgs e) {
            if (_windowsFormsHost.Tag == null) {
                // FirstOffset is used rather than the anchor, so Offset is always the lower end
                // even for a backwards selection.
                try {
                    _windowsFormsHost.Tag = true;
                    EditorSelection = new Selection(
                        _syntaxEditor.SelectedView.Selection.FirstOffset,
                        _syntaxEditor.SelectedView.Selection.Length,
                        _syntaxEditor.Caret.Offset
                    );
                } finally {
                    _windowsFormsHost.Tag = null;
                }
                BindingExpression expression = BindingOperations.GetBindingExpression(this, EditorSelectionProperty);
                expression?.UpdateSource();
            }
        }
    }   // class ActiproSyntaxEditorWrapper
}   // namespace
