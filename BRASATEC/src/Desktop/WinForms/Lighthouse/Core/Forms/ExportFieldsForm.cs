/*
 * Shows a modal dialog for choosing which data columns an export includes. The caller sets the
 * public properties and ExportType before showing it. On Load, a deferred step passes those values
 * to the embedded ExportFieldsControl and turns the saved field names into DataColumn objects. OK
 * makes the control save, then writes the chosen column names back into ExportType.ExportFields.
 * Cancel closes without touching ExportType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
        [ExcludeFromCodeCoverage]
        [SavesWindowStateInfo]
        public class ExportFieldsForm : Form
        {
                /// <summary>
                /// Supplies the Schema that Load uses to turn saved field names back into real
                /// columns.
                /// </summary>
                private readonly DataManager _dataManager;
                
                private IContainer components;
                private Button cmdOK;
                private Button cmdCancel;
                private ExportFieldsControl ctlExportFields;

                /// <summary>
                /// These setters are public but the getters are protected, so only the form and
                /// subclasses read them; they must be set before Load runs.
                /// </summary>
                public IList<UploadSymbol> UploadSymbols { protected get; set; }
                public List<DataColumn> DataFields { protected get; set; }
                public Dictionary<string, DataInfo> DataInfo { protected get; set; }
                public TreeNode Categories { protected get; set; }
                
                /// <summary>
                /// Read on Load and overwritten by Save, so it must be non-null whenever the dialog
                /// opens or OK is pressed.
                /// </summary>
                public ExportType ExportType { get; set; }
        
                public ExportFieldsForm(DataManager dataManager)
                {
                        _dataManager = dataManager;
                        InitializeComponent();
                }

                private void Save()
                {
                        ctlExportFields.SaveControl();
                        // Replaces the stored list with the column names in the order the control
                        // now holds them.
                        ExportType.ExportFields = ctlExportFields.ExportFields.Select(x => x.ColumnName).ToList();
                }

                private void StandardExportFieldsForm_Load(object sender, EventArgs e)
                {
                        Cursor.Current = Cursors.WaitCursor;
                        // BeginInvoke queues this work to run after the Load handler returns,
                        // while the wait cursor set above stays on.
                        BeginInvoke(new Action(() =>
                        {
                                ctlExportFields.UploadSymbols = UploadSymbols;
                                ctlExportFields.DataFields = DataFields;
                                ctlExportFields.DataInfo = DataInfo;
                                ctlExportFields.Categories = Categories;

                                var exportFields = new List<DataColumn>();
                                // A schema column is used as is, sys_SequentialRespNum gets a new
                                // Int64 column, and a name found only in DataFields gets a new
                                // string column. Any other name is dropped, so saved ["Age", "Q9"]
                                // with no "Q9" anywhere yields only Age.
                                foreach (var exportField in ExportType.ExportFields)
                                {
                                        if (_dataManager.Schema.Columns.Contains(exportField)
                                            || exportField == "sys_SequentialRespNum")
                                        {
                                                if (exportField == "sys_SequentialRespNum")
                                                {
                                                        exportFields.Add(new DataColumn(exportField, typeof(Int64)));
                                                }
                                                else
                                                {
                                                        exportFields.Add(_dataManager.Schema.Columns[exportField]);
                                                }
                                        }
                                        else if (DataFields.Exists(v => v.ColumnName == exportField))
                                        {
                                                exportFields.Add(new DataColumn(exportField, typeof (string)));
                                        }
                                }
                                
                                ctlExportFields.ExportFields = exportFields;
                                ctlExportFields.LoadControl();
                                
                                Cursor.Current = Cursors.Default;
                        }));
                }

                private void cmdOK_Click(object sender, EventArgs e)
                {
                        Save();
                        // Setting DialogResult on a modal form closes it and returns OK to the
                        // caller of ShowDialog.
                        DialogResult = DialogResult.OK;
                }

                protected override void Dispose(bool disposing)
                {
                        // InitializeComponent never assigns components, so the null check is what
                        // keeps this from throwing.
                        if (disposing && components != null)
                        {
                                components.Dispose();
                        }
                        base.Dispose(disposing);
                }
                
                /// <summary>
                /// Enter triggers OK and Escape triggers Cancel through AcceptButton and
                /// CancelButton; the buttons stay anchored bottom-right as the form resizes.
                /// </summary>
                private void InitializeComponent()
                {
                        cmdOK = new System.Windows.Forms.Button();
                        cmdCancel = new System.Windows.Forms.Button();
                        ctlExportFields = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ExportFieldsControl();
                        this.SuspendLayout();
                        // cmdOK
                        cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                        cmdOK.Location = new System.Drawing.Point(634, 408);
                        cmdOK.Name = "cmdOK";
                        cmdOK.Size = new System.Drawing.Size(89, 25);
                        cmdOK.TabIndex = 1;
                        cmdOK.Text = "&OK";
                        cmdOK.UseVisualStyleBackColor = true;
                        cmdOK.Click += new System.EventHandler(cmdOK_Click);
                        // cmdCancel
                        cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                        cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        cmdCancel.Location = new System.Drawing.Point(729, 408);
                        cmdCancel.Name = "cmdCancel";
                        cmdCancel.Size = new System.Drawing.Size(89, 25);
                        cmdCancel.TabIndex = 2;
                        cmdCancel.Text = "&Cancel";
                        cmdCancel.UseVisualStyleBackColor = true;
                        // ctlExportFields
                        ctlExportFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                            | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
                        ctlExportFields.ExportFields = null;
                        ctlExportFields.Location = new System.Drawing.Point(0, 0);
                        ctlExportFields.Name = "ctlExportFields";
                        ctlExportFields.Size = new System.Drawing.Size(824, 387);
                        ctlExportFields.TabIndex = 0;
                        ctlExportFields.View = 0;
                        // ExportFieldsForm
                        this.AcceptButton = cmdOK;
                        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                        this.CancelButton = cmdCancel;
                        this.ClientSize = new System.Drawing.Size(826, 445);
                        this.ControlBox = false;
                        this.Controls.Add(ctlExportFields);
                        this.Controls.Add(cmdOK);
                        this.Controls.Add(cmdCancel);
                        this.MinimumSize = new System.Drawing.Size(834, 479);
                        this.Name = "ExportFieldsForm";
                        this.ShowIcon = false;
                        this.ShowInTaskbar = false;
                        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                        this.Text = "Export Fields";
                        this.Load += new System.EventHandler(this.StandardExportFieldsForm_Load);
                        this.ResumeLayout(false);
                        
                }
        }
}
