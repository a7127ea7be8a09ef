/*
 * Shows ErrorQueryResult entries as single-column, header-less rows, each with an icon chosen by
 * its result type. The constructor builds a four-image list and the column. Assigning ErrorList
 * replaces all rows and refits the column width. When the assigned sequence is empty and
 * ShowNoErrorsIfEmpty is set, it shows a single "OK" row carrying NoErrorsText instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    public class ErrorChecklistView : ListView
    {
        /// <summary>
        /// DefaultValue only tells the designer what to leave unserialized; the real default is
        /// assigned in the constructor, so the two must be kept in sync.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowNoErrorsIfEmpty { get; set; }

        [DefaultValue("No errors or warnings were found.")]
        public string NoErrorsText { get; set; }

        public IEnumerable<ErrorQueryResult> ErrorList
        {
            set
            {
                Items.Clear();
                // The sequence is enumerated twice, once by Any and again by foreach, so a lazily
                // built sequence is evaluated twice.
                if (value.Any())
                {
                    foreach (var queryResult in value)
                    {
                        // A result type outside these four cases adds no row.
                        switch (queryResult.Type)
                        {
                            case ErrorQueryResultType.Info:
                                Items.Add(new ListViewItem(new[] { queryResult.Message }, "Info"));
                                break;

                            case ErrorQueryResultType.Warning:
                                Items.Add(new ListViewItem(new[] { queryResult.Message }, "Warning"));
                                break;

                            case ErrorQueryResultType.Error:
                                Items.Add(new ListViewItem(new[] { queryResult.Message }, "Error"));
                                break;

                            case ErrorQueryResultType.OK:
                                Items.Add(new ListViewItem(new[] { queryResult.Message }, "OK"));
                                break;
                        }
                    }
                }
                else if (ShowNoErrorsIfEmpty)
                {
                    Items.Add(new ListViewItem(new[] { NoErrorsText }, "OK"));
                }

                // A width of -2 makes the column fit the wider of its header and its contents.
                _columnHeaderCheckList.Width = -2;
            }
        }
        private readonly ColumnHeader _columnHeaderCheckList = new ColumnHeader();
        private readonly ImageList _imageList = new ImageList();

        public ErrorChecklistView()
        {
            ShowNoErrorsIfEmpty = true;
            NoErrorsText = "No errors or warnings were found.";

            _imageList.ColorDepth = ColorDepth.Depth32Bit;
            _imageList.TransparentColor = System.Drawing.Color.Transparent;
            _imageList.Images.Add(Properties.Resources.Info);
            _imageList.Images.Add(Properties.Resources.Warning);
            _imageList.Images.Add(Properties.Resources.Error);
            _imageList.Images.Add(Properties.Resources.OK);
            // These key names are the image keys the ErrorList setter gives each row, so renaming
            // one here breaks that row's icon.
            _imageList.Images.SetKeyName(0, "Info");
            _imageList.Images.SetKeyName(1, "Warning");
            _imageList.Images.SetKeyName(2, "Error");
            _imageList.Images.SetKeyName(3, "OK");

            var col = _columnHeaderCheckList;
            col.Text = @"Warning/Error";
            Columns.Add(col);

            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.None;
            MultiSelect = false;
            Name = "listViewCheckList";
            LargeImageList = _imageList;
            SmallImageList = _imageList;
            UseCompatibleStateImageBehavior = false;
            View = View.Details;
        }
    }
}
