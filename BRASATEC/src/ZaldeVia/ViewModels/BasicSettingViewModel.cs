namespace BRASATEC.ZaldeVia.ViewModels
{
    using BRASATEC.Desktop.Wpf.Application;

    /// <summary>
    /// Generic utility class for creating a label and value display, like "Exercise: cbc".
    /// </summary>
    public
    class BasicSettingViewModel : ViewModelBase
    {
        #region Constructors and Destructors

        public
        BasicSettingViewModel()
        {
            // Every setting defaults to a colon between label and value.
            Separator = @":";
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        public
        string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the separator text.
        /// </summary>
        public
        string Separator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value text.
        /// </summary>
        public
        string Value
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Hides the base Clone; the copy holds the same three strings.
        /// </summary>
        public new
        BasicSettingViewModel Clone() => new BasicSettingViewModel(){Label = Label, Separator = Separator, Value = Value};
    }
}
