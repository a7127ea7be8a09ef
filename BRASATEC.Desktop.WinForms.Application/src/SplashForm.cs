#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

#endregion

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage] // Unable to test in automated build
    public class SplashForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerSplash;

        /// <summary>
        /// Creates a SplashForm
        /// </summary>
        /// <param name="appinfo">Pass an implementation of IApplicationInfo to include the Product Name and Product Version
        /// in the splash screen.  We suggest the most universal.</param>
        public SplashForm(IWinFormsApplicationInfo appinfo)
        {
            // Text is drawn directly onto the image object, so a background supplied by the caller
            // is itself modified. Graphics.FromImage throws for indexed-pixel images, so the
            // background must be a non-indexed bitmap.
            InitializeComponent();
            // Get the image from the application or use the default.
            var splash = appinfo.SplashBackground ?? Properties.Resources.splash_530x360;

            // Write the strings to the image.
            using (var g = System.Drawing.Graphics.FromImage(splash))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                foreach (var item in appinfo.SplashInfo)
                {
                    g.DrawString(item.Text, item.Font, new System.Drawing.SolidBrush(item.ForeColor), item.Location,
                                 item.StringFormat);
                }
            }
            // The form is then resized to the image, so the designer's 460x226 client size never
            // applies.
            BackgroundImage = splash;

            // Size this form to match the image size.
            ClientSize = splash.Size;
        }

        private void SplashForm_Load(object sender, EventArgs e)
        {
            // Starting the timer on Load means the 3000 ms are counted from when the splash
            // appears, not from construction.
            timerSplash.Enabled = true;
        }

        private void timerSplash_Tick(object sender, EventArgs e)
        {
            timerSplash.Enabled = false;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.timerSplash = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerSplash
            // 
            this.timerSplash.Interval = 3000;
            this.timerSplash.Tick += new System.EventHandler(this.timerSplash_Tick);
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(460, 226);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SplashForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
