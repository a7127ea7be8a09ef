using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    partial class dlgMaxDiffProhibitions : System.Windows.Forms.Form
    {
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (! (components == null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }
 
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgMaxDiffProhibitions));
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.lvProhibitLeft = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imgProhibitIcon = new System.Windows.Forms.ImageList(this.components);
            this.btDelete = new System.Windows.Forms.Button();
            this.lvProhibitRight = new System.Windows.Forms.ListView();
            this.btExport = new System.Windows.Forms.Button();
            this.btImport = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            //lvProhibitLeft
            //
            this.lvProhibitLeft.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader1});
            this.lvProhibitLeft.FullRowSelect = true;
            this.lvProhibitLeft.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvProhibitLeft.HideSelection = false;
            this.lvProhibitLeft.Location = new System.Drawing.Point(8, 24);
            this.lvProhibitLeft.MultiSelect = false;
            this.lvProhibitLeft.Name = "lvProhibitLeft";
            this.lvProhibitLeft.Size = new System.Drawing.Size(377, 497);
            this.lvProhibitLeft.SmallImageList = this.imgProhibitIcon;
            this.lvProhibitLeft.TabIndex = 1;
            this.lvProhibitLeft.UseCompatibleStateImageBehavior = false;
            this.lvProhibitLeft.View = System.Windows.Forms.View.Details;
            this.lvProhibitLeft.SelectedIndexChanged += new System.EventHandler(this.lvProhibitLeft_SelectedIndexChanged);
            //
            //ColumnHeader1
            //
            this.columnHeader1.Width = 357;
            //
            //imgProhibitIcon
            //
            this.imgProhibitIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgProhibitIcon.ImageStream")));
            this.imgProhibitIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imgProhibitIcon.Images.SetKeyName(0, "empty");
            this.imgProhibitIcon.Images.SetKeyName(1, "prohibited");
            //
            //btDelete
            //
            this.btDelete.Location = new System.Drawing.Point(200, 536);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(89, 25);
            this.btDelete.TabIndex = 6;
            this.btDelete.Text = "Delete All";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            //
            //lvProhibitRight
            //
            this.lvProhibitRight.CheckBoxes = true;
            this.lvProhibitRight.FullRowSelect = true;
            this.lvProhibitRight.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvProhibitRight.HideSelection = false;
            this.lvProhibitRight.Location = new System.Drawing.Point(392, 24);
            this.lvProhibitRight.MultiSelect = false;
            this.lvProhibitRight.Name = "lvProhibitRight";
            this.lvProhibitRight.Size = new System.Drawing.Size(393, 497);
            this.lvProhibitRight.TabIndex = 3;
            this.lvProhibitRight.UseCompatibleStateImageBehavior = false;
            this.lvProhibitRight.View = System.Windows.Forms.View.List;
            this.lvProhibitRight.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvProhibitRight_ItemCheck);
            //
            //btExport
            //
            this.btExport.Location = new System.Drawing.Point(104, 536);
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(89, 25);
            this.btExport.TabIndex = 5;
            this.btExport.Text = "Export";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new System.EventHandler(this.cmdExport_Click);
            //
            //btImport
            //
            this.btImport.Location = new System.Drawing.Point(8, 536);
            this.btImport.Name = "btImport";
            this.btImport.Size = new System.Drawing.Size(89, 25);
            this.btImport.TabIndex = 4;
            this.btImport.Text = "Import";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new System.EventHandler(this.cmdImport_Click);
            //
            //btCancel
            //
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(696, 536);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(89, 25);
            this.btCancel.TabIndex = 8;
            this.btCancel.Text = "&Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            //
            //btOK
            //
            this.btOK.Location = new System.Drawing.Point(600, 536);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(89, 25);
            this.btOK.TabIndex = 7;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            //Label2
            //
            this.Label2.Location = new System.Drawing.Point(392, 8);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(153, 17);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "from appearing with item(s)";
            //
            //Label1
            //
            this.Label1.Location = new System.Drawing.Point(8, 8);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(153, 17);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "Prohibit item";
            //
            //dlgMaxDiffProhibitions
            //
            this.AcceptButton = this.btOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(794, 569);
            this.ControlBox = false;
            this.Controls.Add(this.lvProhibitLeft);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.lvProhibitRight);
            this.Controls.Add(this.btExport);
            this.Controls.Add(this.btImport);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgMaxDiffProhibitions";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MaxDiff Prohibitions";
            this.Load += new System.EventHandler(this.dlgMaxDiffProhibitions_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgMaxDiffProhibitions_HelpRequested);
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.ToolTip tipMain;
        private ListView lvProhibitLeft;
        private Button btDelete;
        private ListView lvProhibitRight;
        private Button btExport;
        private Button btImport;
        private Button btCancel;
        private Button btOK;
        private Label Label2;
        private Label Label1;
        private System.Windows.Forms.ImageList imgProhibitIcon;
        private System.ComponentModel.IContainer components;
        private ColumnHeader columnHeader1;

        #region IJintControlProviderForm Members

        System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(System.Windows.Forms.IWin32Window parent)
        {
            return this.ShowDialog(parent);
        }

        #endregion

        #region IJintControlProvider Members

        string AldeTix.Wcf.Interfaces.IJintControlProvider.Name
        {
            get { return this.Name; }
        }

        #endregion
    }
}
