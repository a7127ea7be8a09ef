/*
 * A user control for picking a legacy choice data file and choosing which additional files to
 * import with it. The file name, default folder, validity and change event are passed straight
 * through to the embedded file browser, whose filter comes from LegacyChoiceFileReader. The
 * checked list holds the additional files and uses three states: Indeterminate marks a required
 * file, which the ItemCheck handler keeps locked, and Checked marks an optional file the user has
 * chosen. ImportFiles converts between that list and LegacyChoiceAdditionalImportFileInfo records,
 * and the backup checkbox supplies RenameImportFiles.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Data.Cbc;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Files.Readers.Cbc.LegacyCho;

using BRASATEC.Desktop.Data.Cbc.DataFileInfo;

namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    [ExcludeFromCodeCoverage]
    public partial class LegacyChoiceFileView : UserControl
    {
        public event Action<String> FileNameChanged
        {
            add { this.browserDataFile.FileNameChanged += value; }
            remove { this.browserDataFile.FileNameChanged -= value; }
        }

        /// <summary>
        /// Hides the base event so that one subscription also receives clicks on every child
        /// control; remove must detach from the same set of controls that add attaches to.
        /// </summary>
        public new event MouseEventHandler MouseClick
        {
            add
            {
                base.MouseClick += value;
                this.lblDataFile.MouseClick += value;
                this.browserDataFile.MouseClick += value;
                this.groupAdditionalFiles.MouseClick += value;
                this.lblSuppFileDesc.MouseClick += value;
                this.checkedListBoxFiles.MouseClick += value;
                this.ckBackup.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
                this.lblDataFile.MouseClick -= value;
                this.browserDataFile.MouseClick -= value;
                this.groupAdditionalFiles.MouseClick -= value;
                this.lblSuppFileDesc.MouseClick -= value;
                this.checkedListBoxFiles.MouseClick -= value;
                this.ckBackup.MouseClick -= value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String DataFile
        {
            get { return this.browserDataFile.FileName; }
            set { this.browserDataFile.FileName = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String DefaultFolder
        {
            get { return this.browserDataFile.DefaultFolder; }
            set { this.browserDataFile.DefaultFolder = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LegacyChoiceAdditionalImportFileInfo[] ImportFiles
        {
            get
            {
                // The array has one entry per list item, in list order, and the list is sorted, so
                // this order can differ from the order the files were assigned in.
                LegacyChoiceAdditionalImportFileInfo[] _result = new LegacyChoiceAdditionalImportFileInfo[this.checkedListBoxFiles.Items.Count];
                for (Int32 i = 0; i < this.checkedListBoxFiles.Items.Count; i++)
                {
                    // An item that is not a String gives a null file name.
                    String _fileName = this.checkedListBoxFiles.Items[i] as String;
                    // A required file is always reported as selected. For example, Indeterminate
                    // gives required true and selected true, Checked gives false and true, and
                    // Unchecked gives false and false.
                    Boolean _isRequired = this.checkedListBoxFiles.GetItemCheckState(i) == CheckState.Indeterminate;
                    Boolean _isSelected = _isRequired || this.checkedListBoxFiles.GetItemCheckState(i) == CheckState.Checked;
                    _result[i] = new LegacyChoiceAdditionalImportFileInfo(_fileName, _isRequired, _isSelected);
                }

                return _result;
            }
            set
            {
                // Items are appended without clearing the list first, so assigning the property
                // twice lists each file twice; a null array throws. If a record is both required
                // and selected, IsRequired wins and the item is shown as Indeterminate.
                foreach (LegacyChoiceAdditionalImportFileInfo _item in value)
                {
                    CheckState _itemState = CheckState.Unchecked;
                    if (_item.IsRequired) { _itemState = CheckState.Indeterminate; }
                    else if (_item.IsSelected) { _itemState = CheckState.Checked; }
                    this.checkedListBoxFiles.Items.Add(_item.FileName, _itemState);
                }
            }
        }

        public Boolean RenameImportFiles
        {
            get { return this.ckBackup.Checked; }
            set { this.ckBackup.Checked = value; }
        }

        public Boolean IsValidDataFile
        {
            get { return this.browserDataFile.IsValid; }
        }

        public LegacyChoiceFileView()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent, which creates the browser and sets its
            // filter to an empty string.
            this.browserDataFile.FileFilter = LegacyChoiceFileReader.FileFilter;
        }

        private void checkedListBoxFiles_ItemCheck(Object sender, ItemCheckEventArgs e)
        {
            // With CheckOnClick on, a click would otherwise move a required item out of
            // Indeterminate; forcing the new value back keeps the item required. Items that are
            // not Indeterminate toggle as usual.
            if (e.CurrentValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Indeterminate;
            }
        }
    }
}
