using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Licensing
{
    [GeneratedCode("System.Windows.Forms.Design", "2.0.0.0")]
    partial class RequestSignInForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.ProgressBar _progressBar;
        private global::System.Windows.Forms.Panel _progressPanel;
        private global::Microsoft.Web.WebView2.WinForms.WebView2 _webView;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RequestSignInForm));
            this._webView = new Microsoft.Web.WebView2.WinForms.WebView2();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._progressPanel = new System.Windows.Forms.Panel();

            ((System.ComponentModel.ISupportInitialize)(this._webView)).BeginInit();
            this._progressPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // _webView
            // 
            this._webView.CreationProperties = null;
            this._webView.DefaultBackgroundColor = System.Drawing.Color.White;
            this._webView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._webView.Location = new System.Drawing.Point(0, 0);
            this._webView.Name = "_webView";
            this._webView.Size = new System.Drawing.Size(584, 661);
            this._webView.TabIndex = 0;
            this._webView.Visible = false;
            this._webView.ZoomFactor = 1D;
            this._webView.CoreWebView2InitializationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>(this.WebView_CoreWebView2InitializationCompleted);
            this._webView.NavigationStarting += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs>(this.WebView_NavigationStarting);
            this._webView.NavigationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>(this.WebView_NavigationCompleted);

            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(94, 319);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(396, 23);
            this._progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this._progressBar.TabIndex = 1;

            // 
            // _progressPanel
            // 
            this._progressPanel.BackColor = System.Drawing.Color.White;
            this._progressPanel.Controls.Add(this._progressBar);
            this._progressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._progressPanel.Location = new System.Drawing.Point(0, 0);
            this._progressPanel.Name = "_progressPanel";
            this._progressPanel.Size = new System.Drawing.Size(584, 661);
            this._progressPanel.TabIndex = 2;

            // 
            // RequestSignInForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(584, 661);
            this.Controls.Add(this._progressPanel);
            this.Controls.Add(this._webView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RequestSignInForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sign in to Contoso Account";

            ((System.ComponentModel.ISupportInitialize)(this._webView)).EndInit();
            this._progressPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
