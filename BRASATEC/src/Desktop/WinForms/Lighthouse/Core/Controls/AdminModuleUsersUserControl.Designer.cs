namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AdminModuleUsersUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._usersLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._usersListBox = new System.Windows.Forms.ListBox();
            this._addUserButton = new System.Windows.Forms.Button();
            this._deleteUserButton = new System.Windows.Forms.Button();
            this._userNameLabel = new System.Windows.Forms.Label();
            this._userNameTextBox = new System.Windows.Forms.TextBox();
            this._passwordLabel = new System.Windows.Forms.Label();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._generatePasswordButton = new System.Windows.Forms.Button();
            this._permissionLevelLabel = new System.Windows.Forms.Label();
            this._fullAccessRadio = new System.Windows.Forms.RadioButton();
            this._readOnlyAccessRadio = new System.Windows.Forms.RadioButton();
            this._passwordRequirementsLabel = new System.Windows.Forms.Label();
            this._usersLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _usersLayoutPanel
            // 
            this._usersLayoutPanel.ColumnCount = 5;
            this._usersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._usersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._usersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this._usersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._usersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._usersLayoutPanel.Controls.Add(this._usersListBox, 0, 0);
            this._usersLayoutPanel.Controls.Add(this._addUserButton, 0, 5);
            this._usersLayoutPanel.Controls.Add(this._deleteUserButton, 1, 5);
            this._usersLayoutPanel.Controls.Add(this._userNameLabel, 2, 0);
            this._usersLayoutPanel.Controls.Add(this._userNameTextBox, 3, 0);
            this._usersLayoutPanel.Controls.Add(this._passwordLabel, 2, 1);
            this._usersLayoutPanel.Controls.Add(this._passwordTextBox, 3, 1);
            this._usersLayoutPanel.Controls.Add(this._generatePasswordButton, 4, 1);
            this._usersLayoutPanel.Controls.Add(this._permissionLevelLabel, 2, 2);
            this._usersLayoutPanel.Controls.Add(this._fullAccessRadio, 3, 2);
            this._usersLayoutPanel.Controls.Add(this._readOnlyAccessRadio, 3, 3);
            this._usersLayoutPanel.Controls.Add(this._passwordRequirementsLabel, 3, 4);
            this._usersLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._usersLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._usersLayoutPanel.Name = "_usersLayoutPanel";
            this._usersLayoutPanel.RowCount = 6;
            this._usersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._usersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._usersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._usersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._usersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._usersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._usersLayoutPanel.Size = new System.Drawing.Size(600, 400);
            this._usersLayoutPanel.TabIndex = 20;
            // 
            // _usersListBox
            // 
            this._usersLayoutPanel.SetColumnSpan(this._usersListBox, 2);
            this._usersListBox.DisplayMember = "UserName";
            this._usersListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._usersListBox.FormattingEnabled = true;
            this._usersListBox.IntegralHeight = false;
            this._usersListBox.Location = new System.Drawing.Point(3, 3);
            this._usersListBox.Name = "_usersListBox";
            this._usersLayoutPanel.SetRowSpan(this._usersListBox, 5);
            this._usersListBox.Size = new System.Drawing.Size(156, 365);
            this._usersListBox.TabIndex = 0;
            this._usersListBox.SelectedIndexChanged += new System.EventHandler(this.UsersListBox_SelectedIndexChanged);
            // 
            // _addUserButton
            // 
            this._addUserButton.Location = new System.Drawing.Point(3, 374);
            this._addUserButton.Name = "_addUserButton";
            this._addUserButton.Size = new System.Drawing.Size(75, 23);
            this._addUserButton.TabIndex = 2;
            this._addUserButton.Text = "Add";
            this._addUserButton.UseVisualStyleBackColor = true;
            this._addUserButton.Click += new System.EventHandler(this.AddUserButton_Click);
            // 
            // _deleteUserButton
            // 
            this._deleteUserButton.Location = new System.Drawing.Point(84, 374);
            this._deleteUserButton.Name = "_deleteUserButton";
            this._deleteUserButton.Size = new System.Drawing.Size(75, 23);
            this._deleteUserButton.TabIndex = 3;
            this._deleteUserButton.Text = "Delete";
            this._deleteUserButton.UseVisualStyleBackColor = true;
            this._deleteUserButton.Click += new System.EventHandler(this.DeleteUserButton_Click);
            // 
            // _userNameLabel
            // 
            this._userNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._userNameLabel.Location = new System.Drawing.Point(165, 0);
            this._userNameLabel.Name = "_userNameLabel";
            this._userNameLabel.Size = new System.Drawing.Size(74, 26);
            this._userNameLabel.TabIndex = 4;
            this._userNameLabel.Text = "User Name";
            this._userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _userNameTextBox
            // 
            this._usersLayoutPanel.SetColumnSpan(this._userNameTextBox, 2);
            this._userNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._userNameTextBox.Location = new System.Drawing.Point(245, 3);
            this._userNameTextBox.Name = "_userNameTextBox";
            this._userNameTextBox.Size = new System.Drawing.Size(352, 20);
            this._userNameTextBox.TabIndex = 5;
            this._userNameTextBox.TextChanged += new System.EventHandler(this.UserNameTextBox_TextChanged);
            // 
            // _passwordLabel
            // 
            this._passwordLabel.AutoSize = true;
            this._passwordLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._passwordLabel.Location = new System.Drawing.Point(165, 26);
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.Size = new System.Drawing.Size(74, 26);
            this._passwordLabel.TabIndex = 6;
            this._passwordLabel.Text = "Password";
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._passwordTextBox.Location = new System.Drawing.Point(245, 29);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new System.Drawing.Size(271, 20);
            this._passwordTextBox.TabIndex = 7;
            this._passwordTextBox.TextChanged += new System.EventHandler(this.PasswordTextBox_TextChanged);
            // 
            // _generatePasswordButton
            // 
            this._generatePasswordButton.Location = new System.Drawing.Point(522, 29);
            this._generatePasswordButton.Name = "_generatePasswordButton";
            this._generatePasswordButton.Size = new System.Drawing.Size(75, 20);
            this._generatePasswordButton.TabIndex = 8;
            this._generatePasswordButton.Text = "Generate";
            this._generatePasswordButton.UseVisualStyleBackColor = true;
            this._generatePasswordButton.Click += new System.EventHandler(this.GeneratePassword_Click);
            // 
            // _permissionLevelLabel
            // 
            this._permissionLevelLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._permissionLevelLabel.Location = new System.Drawing.Point(165, 52);
            this._permissionLevelLabel.Name = "_permissionLevelLabel";
            this._permissionLevelLabel.Size = new System.Drawing.Size(74, 23);
            this._permissionLevelLabel.TabIndex = 9;
            this._permissionLevelLabel.Text = "Permissions";
            this._permissionLevelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _fullAccessRadio
            // 
            this._fullAccessRadio.AutoSize = true;
            this._fullAccessRadio.Location = new System.Drawing.Point(245, 55);
            this._fullAccessRadio.Name = "_fullAccessRadio";
            this._fullAccessRadio.Size = new System.Drawing.Size(113, 17);
            this._fullAccessRadio.TabIndex = 10;
            this._fullAccessRadio.TabStop = true;
            this._fullAccessRadio.Text = "Full (Read, Modify)";
            this._fullAccessRadio.UseVisualStyleBackColor = true;
            this._fullAccessRadio.CheckedChanged += new System.EventHandler(this.FullAccessRadio_CheckedChanged);
            // 
            // _readOnlyAccessRadio
            // 
            this._readOnlyAccessRadio.AutoSize = true;
            this._readOnlyAccessRadio.Location = new System.Drawing.Point(245, 78);
            this._readOnlyAccessRadio.Name = "_readOnlyAccessRadio";
            this._readOnlyAccessRadio.Size = new System.Drawing.Size(75, 17);
            this._readOnlyAccessRadio.TabIndex = 11;
            this._readOnlyAccessRadio.TabStop = true;
            this._readOnlyAccessRadio.Text = "Read Only";
            this._readOnlyAccessRadio.UseVisualStyleBackColor = true;
            this._readOnlyAccessRadio.CheckedChanged += new System.EventHandler(this.ReadOnlyAccessRadio_CheckedChanged);
            // 
            // _passwordRequirementsLabel
            // 
            this._passwordRequirementsLabel.AutoSize = true;
            this._usersLayoutPanel.SetColumnSpan(this._passwordRequirementsLabel, 2);
            this._passwordRequirementsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._passwordRequirementsLabel.Location = new System.Drawing.Point(245, 118);
            this._passwordRequirementsLabel.Margin = new System.Windows.Forms.Padding(3, 20, 3, 0);
            this._passwordRequirementsLabel.Name = "_passwordRequirementsLabel";
            this._passwordRequirementsLabel.Size = new System.Drawing.Size(161, 17);
            this._passwordRequirementsLabel.TabIndex = 12;
            this._passwordRequirementsLabel.Text = "Password Requirements";
            // 
            // AdminModuleUsersUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.Controls.Add(this._usersLayoutPanel);
            this.Name = "AdminModuleUsersUserControl";
            this.Size = new System.Drawing.Size(600, 400);
            this._usersLayoutPanel.ResumeLayout(false);
            this._usersLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _usersLayoutPanel;
        private System.Windows.Forms.ListBox _usersListBox;
        private System.Windows.Forms.Button _addUserButton;
        private System.Windows.Forms.Button _deleteUserButton;
        private System.Windows.Forms.Label _userNameLabel;
        private System.Windows.Forms.TextBox _userNameTextBox;
        private System.Windows.Forms.Label _passwordLabel;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.Button _generatePasswordButton;
        private System.Windows.Forms.Label _permissionLevelLabel;
        private System.Windows.Forms.RadioButton _fullAccessRadio;
        private System.Windows.Forms.RadioButton _readOnlyAccessRadio;
        private System.Windows.Forms.Label _passwordRequirementsLabel;
    }
}
