namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class DataGeneratorBrowserForm
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button _closeButton;

        private System.Windows.Forms.Button _nextVariableButton;

        private System.Windows.Forms.Button _playPauseButton;

        private System.Windows.Forms.TrackBar _speedTrackBar;

        private System.Windows.Forms.Label _fastLabel;

        private System.Windows.Forms.Label _slowLabel;

        private System.Windows.Forms.TextBox _urlTextBox;

        private System.Windows.Forms.Button _backButton;

        private System.Windows.Forms.Button _forwardButton;

        private System.Windows.Forms.Button _reloadButton;

        private System.Windows.Forms.ImageList _imageList;

        private System.Windows.Forms.Button _nextPageButton;

        private System.Windows.Forms.ToolTip _toolTip;

        private System.Windows.Forms.Label _statusLabel;

        private System.Windows.Forms.ProgressBar _progressBar;

        private System.Windows.Forms.Label _progressLabel;

        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;

        private System.Windows.Forms.TableLayoutPanel _footerTableLayoutPanel;

        private System.Windows.Forms.Panel _speedPanel;

        private System.Windows.Forms.TableLayoutPanel _progressTableLayoutPanel;

        private System.Windows.Forms.TableLayoutPanel _browserBarTableLayoutPanel;

        private Microsoft.Web.WebView2.WinForms.WebView2 _webView2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataGeneratorBrowserForm));
            this._closeButton = new System.Windows.Forms.Button();
            this._nextVariableButton = new System.Windows.Forms.Button();
            this._playPauseButton = new System.Windows.Forms.Button();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._speedTrackBar = new System.Windows.Forms.TrackBar();
            this._fastLabel = new System.Windows.Forms.Label();
            this._slowLabel = new System.Windows.Forms.Label();
            this._urlTextBox = new System.Windows.Forms.TextBox();
            this._backButton = new System.Windows.Forms.Button();
            this._forwardButton = new System.Windows.Forms.Button();
            this._reloadButton = new System.Windows.Forms.Button();
            this._nextPageButton = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._statusLabel = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._progressLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._footerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._speedPanel = new System.Windows.Forms.Panel();
            this._progressTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._browserBarTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._webView2 = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this._speedTrackBar)).BeginInit();
            this._mainTableLayoutPanel.SuspendLayout();
            this._footerTableLayoutPanel.SuspendLayout();
            this._speedPanel.SuspendLayout();
            this._progressTableLayoutPanel.SuspendLayout();
            this._browserBarTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._webView2)).BeginInit();
            this.SuspendLayout();
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._closeButton.Location = new System.Drawing.Point(693, 41);
            this._closeButton.Margin = new System.Windows.Forms.Padding(20, 3, 10, 10);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 25);
            this._closeButton.TabIndex = 0;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // _nextVariableButton
            // 
            this._nextVariableButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._nextVariableButton.BackColor = System.Drawing.SystemColors.Control;
            this._nextVariableButton.Enabled = false;
            this._nextVariableButton.FlatAppearance.BorderSize = 0;
            this._nextVariableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._nextVariableButton.Image = global::LighthouseStudio.Core.Properties.Resources.Next;
            this._nextVariableButton.Location = new System.Drawing.Point(616, 42);
            this._nextVariableButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this._nextVariableButton.Name = "_nextVariableButton";
            this._nextVariableButton.Size = new System.Drawing.Size(24, 24);
            this._nextVariableButton.TabIndex = 2;
            this._toolTip.SetToolTip(this._nextVariableButton, "Answer Next Variable");
            this._nextVariableButton.UseVisualStyleBackColor = false;
            this._nextVariableButton.Click += new System.EventHandler(this.NextVariableButton_Click);
            // 
            // _playPauseButton
            // 
            this._playPauseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._playPauseButton.FlatAppearance.BorderSize = 0;
            this._playPauseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._playPauseButton.ImageKey = "Stop";
            this._playPauseButton.ImageList = this._imageList;
            this._playPauseButton.Location = new System.Drawing.Point(586, 42);
            this._playPauseButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this._playPauseButton.Name = "_playPauseButton";
            this._playPauseButton.Size = new System.Drawing.Size(24, 24);
            this._playPauseButton.TabIndex = 3;
            this._playPauseButton.UseVisualStyleBackColor = true;
            this._playPauseButton.Click += new System.EventHandler(this.PlayStopButton_Click);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "Stop");
            this._imageList.Images.SetKeyName(1, "Play");
            // 
            // _speedTrackBar
            // 
            this._speedTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._speedTrackBar.Location = new System.Drawing.Point(0, 0);
            this._speedTrackBar.Name = "_speedTrackBar";
            this._speedTrackBar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._speedTrackBar.Size = new System.Drawing.Size(100, 56);
            this._speedTrackBar.TabIndex = 4;
            this._speedTrackBar.TickFrequency = 0;
            this._speedTrackBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this._speedTrackBar.Scroll += new System.EventHandler(this.SpeedSlider_Scroll);
            // 
            // _fastLabel
            // 
            this._fastLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._fastLabel.AutoSize = true;
            this._fastLabel.Location = new System.Drawing.Point(70, 48);
            this._fastLabel.Name = "_fastLabel";
            this._fastLabel.Size = new System.Drawing.Size(33, 16);
            this._fastLabel.TabIndex = 5;
            this._fastLabel.Text = "Fast";
            // 
            // _slowLabel
            // 
            this._slowLabel.AutoSize = true;
            this._slowLabel.Location = new System.Drawing.Point(3, 48);
            this._slowLabel.Name = "_slowLabel";
            this._slowLabel.Size = new System.Drawing.Size(36, 16);
            this._slowLabel.TabIndex = 6;
            this._slowLabel.Text = "Slow";
            // 
            // _urlTextBox
            // 
            this._urlTextBox.BackColor = System.Drawing.Color.White;
            this._urlTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._urlTextBox.Location = new System.Drawing.Point(93, 6);
            this._urlTextBox.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this._urlTextBox.Name = "_urlTextBox";
            this._urlTextBox.ReadOnly = true;
            this._urlTextBox.Size = new System.Drawing.Size(682, 22);
            this._urlTextBox.TabIndex = 7;
            // 
            // _backButton
            // 
            this._backButton.FlatAppearance.BorderSize = 0;
            this._backButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._backButton.Image = global::LighthouseStudio.Core.Properties.Resources.Previous_page;
            this._backButton.Location = new System.Drawing.Point(3, 3);
            this._backButton.Name = "_backButton";
            this._backButton.Size = new System.Drawing.Size(24, 24);
            this._backButton.TabIndex = 8;
            this._backButton.UseVisualStyleBackColor = true;
            this._backButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // _forwardButton
            // 
            this._forwardButton.FlatAppearance.BorderSize = 0;
            this._forwardButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._forwardButton.Image = global::LighthouseStudio.Core.Properties.Resources.Next_page;
            this._forwardButton.Location = new System.Drawing.Point(33, 3);
            this._forwardButton.Name = "_forwardButton";
            this._forwardButton.Size = new System.Drawing.Size(24, 24);
            this._forwardButton.TabIndex = 9;
            this._forwardButton.UseVisualStyleBackColor = true;
            this._forwardButton.Click += new System.EventHandler(this.ForwardButton_Click);
            // 
            // _reloadButton
            // 
            this._reloadButton.FlatAppearance.BorderSize = 0;
            this._reloadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._reloadButton.Image = global::LighthouseStudio.Core.Properties.Resources.Refresh_browser;
            this._reloadButton.Location = new System.Drawing.Point(63, 3);
            this._reloadButton.Name = "_reloadButton";
            this._reloadButton.Size = new System.Drawing.Size(24, 24);
            this._reloadButton.TabIndex = 10;
            this._reloadButton.UseVisualStyleBackColor = true;
            this._reloadButton.Click += new System.EventHandler(this.ReloadButton_Click);
            // 
            // _nextPageButton
            // 
            this._nextPageButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._nextPageButton.Enabled = false;
            this._nextPageButton.FlatAppearance.BorderSize = 0;
            this._nextPageButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._nextPageButton.Image = global::LighthouseStudio.Core.Properties.Resources.Last;
            this._nextPageButton.Location = new System.Drawing.Point(646, 42);
            this._nextPageButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this._nextPageButton.Name = "_nextPageButton";
            this._nextPageButton.Size = new System.Drawing.Size(24, 24);
            this._nextPageButton.TabIndex = 11;
            this._toolTip.SetToolTip(this._nextPageButton, "Answer All Questions on Page");
            this._nextPageButton.UseVisualStyleBackColor = true;
            this._nextPageButton.Click += new System.EventHandler(this.NextPageButton_Click);
            // 
            // _statusLabel
            // 
            this._statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._statusLabel.AutoSize = true;
            this._statusLabel.Location = new System.Drawing.Point(109, 50);
            this._statusLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this._statusLabel.Name = "_statusLabel";
            this._statusLabel.Size = new System.Drawing.Size(147, 16);
            this._statusLabel.TabIndex = 12;
            this._statusLabel.Text = "Initializing, please wait...";
            // 
            // _progressBar
            // 
            this._progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this._progressBar.Location = new System.Drawing.Point(166, 3);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(609, 18);
            this._progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this._progressBar.TabIndex = 13;
            // 
            // _progressLabel
            // 
            this._progressLabel.AutoSize = true;
            this._progressLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._progressLabel.Location = new System.Drawing.Point(3, 0);
            this._progressLabel.Name = "_progressLabel";
            this._progressLabel.Size = new System.Drawing.Size(157, 24);
            this._progressLabel.TabIndex = 14;
            this._progressLabel.Text = "Respondents Completed";
            this._progressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._footerTableLayoutPanel, 0, 3);
            this._mainTableLayoutPanel.Controls.Add(this._progressTableLayoutPanel, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._browserBarTableLayoutPanel, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._webView2, 0, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 4;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(784, 561);
            this._mainTableLayoutPanel.TabIndex = 15;
            // 
            // _footerTableLayoutPanel
            // 
            this._footerTableLayoutPanel.AutoSize = true;
            this._footerTableLayoutPanel.ColumnCount = 6;
            this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._footerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._footerTableLayoutPanel.Controls.Add(this._speedPanel, 0, 0);
            this._footerTableLayoutPanel.Controls.Add(this._statusLabel, 1, 0);
            this._footerTableLayoutPanel.Controls.Add(this._nextPageButton, 4, 0);
            this._footerTableLayoutPanel.Controls.Add(this._playPauseButton, 2, 0);
            this._footerTableLayoutPanel.Controls.Add(this._closeButton, 5, 0);
            this._footerTableLayoutPanel.Controls.Add(this._nextVariableButton, 3, 0);
            this._footerTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerTableLayoutPanel.Location = new System.Drawing.Point(3, 482);
            this._footerTableLayoutPanel.Name = "_footerTableLayoutPanel";
            this._footerTableLayoutPanel.RowCount = 1;
            this._footerTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._footerTableLayoutPanel.Size = new System.Drawing.Size(778, 76);
            this._footerTableLayoutPanel.TabIndex = 16;
            // 
            // _speedPanel
            // 
            this._speedPanel.Controls.Add(this._speedTrackBar);
            this._speedPanel.Controls.Add(this._slowLabel);
            this._speedPanel.Controls.Add(this._fastLabel);
            this._speedPanel.Location = new System.Drawing.Point(3, 3);
            this._speedPanel.Name = "_speedPanel";
            this._speedPanel.Size = new System.Drawing.Size(100, 70);
            this._speedPanel.TabIndex = 17;
            // 
            // _progressTableLayoutPanel
            // 
            this._progressTableLayoutPanel.ColumnCount = 2;
            this._progressTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._progressTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._progressTableLayoutPanel.Controls.Add(this._progressLabel, 0, 0);
            this._progressTableLayoutPanel.Controls.Add(this._progressBar, 1, 0);
            this._progressTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._progressTableLayoutPanel.Location = new System.Drawing.Point(3, 452);
            this._progressTableLayoutPanel.Name = "_progressTableLayoutPanel";
            this._progressTableLayoutPanel.RowCount = 1;
            this._progressTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._progressTableLayoutPanel.Size = new System.Drawing.Size(778, 24);
            this._progressTableLayoutPanel.TabIndex = 16;
            // 
            // _browserBarTableLayoutPanel
            // 
            this._browserBarTableLayoutPanel.AutoSize = true;
            this._browserBarTableLayoutPanel.ColumnCount = 4;
            this._browserBarTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._browserBarTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._browserBarTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._browserBarTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._browserBarTableLayoutPanel.Controls.Add(this._backButton, 0, 0);
            this._browserBarTableLayoutPanel.Controls.Add(this._forwardButton, 1, 0);
            this._browserBarTableLayoutPanel.Controls.Add(this._urlTextBox, 3, 0);
            this._browserBarTableLayoutPanel.Controls.Add(this._reloadButton, 2, 0);
            this._browserBarTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._browserBarTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._browserBarTableLayoutPanel.Name = "_browserBarTableLayoutPanel";
            this._browserBarTableLayoutPanel.RowCount = 1;
            this._browserBarTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._browserBarTableLayoutPanel.Size = new System.Drawing.Size(778, 31);
            this._browserBarTableLayoutPanel.TabIndex = 16;
            // 
            // _webView2
            // 
            this._webView2.AllowExternalDrop = true;
            this._webView2.CreationProperties = null;
            this._webView2.DefaultBackgroundColor = System.Drawing.Color.White;
            this._webView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._webView2.Location = new System.Drawing.Point(3, 40);
            this._webView2.Name = "webView2";
            this._webView2.Size = new System.Drawing.Size(778, 406);
            this._webView2.TabIndex = 17;
            this._webView2.ZoomFactor = 1D;
            // 
            // DataGeneratorBrowserForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "DataGeneratorBrowserForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Generator Browser";
            this.Activated += new System.EventHandler(this.DataGeneratorBrowserForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataGeneratorBrowserForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._speedTrackBar)).EndInit();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._footerTableLayoutPanel.ResumeLayout(false);
            this._footerTableLayoutPanel.PerformLayout();
            this._speedPanel.ResumeLayout(false);
            this._speedPanel.PerformLayout();
            this._progressTableLayoutPanel.ResumeLayout(false);
            this._progressTableLayoutPanel.PerformLayout();
            this._browserBarTableLayoutPanel.ResumeLayout(false);
            this._browserBarTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._webView2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
