/*
 * Builds the start-up splash. The constructor draws every SplashInfo text onto the application's
 * splash background, or onto a blank bitmap of the 460×226 designer size when there is none, and
 * then sizes the form to that image. Load starts a three-second timer whose first tick stops it
 * and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms
{
    /// <summary>
    /// The start-up splash: the application's background with its splash texts drawn on it,
    /// closing itself after three seconds.
    /// </summary>
    public class SplashForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Timer timerSplash;

        public SplashForm(IApplicationInfo appinfo)
        {
            InitializeComponent();

            var splash = appinfo.SplashBackground ?? new Bitmap(ClientSize.Width, ClientSize.Height);

            using (var g = Graphics.FromImage(splash))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                if (appinfo.SplashInfo != null)
                {
                    foreach (var item in appinfo.SplashInfo)
                    {
                        g.DrawString(item.Text, item.Font, new SolidBrush(item.ForeColor), item.Location, item.StringFormat);
                    }
                }
            }
            BackgroundImage = splash;
            // This comes after InitializeComponent so the image's size replaces the designer size;
            // a 600×300 background gives a 600×300 client area.
            ClientSize = splash.Size;
        }

        private void SplashForm_Load(object sender, EventArgs e)
        {
            timerSplash.Enabled = true;
        }

        private void timerSplash_Tick(object sender, EventArgs e)
        {
            // The timer is switched off before closing so that it fires only once.
            timerSplash.Enabled = false;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerSplash = new Timer(this.components);
            this.SuspendLayout();
            this.timerSplash.Interval = 3000;
            this.timerSplash.Tick += new EventHandler(this.timerSplash_Tick);
            this.BackColor = Color.Black;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(460, 226);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SplashForm";
            this.TopMost = true;
            this.Load += new EventHandler(this.SplashForm_Load);
            this.ResumeLayout(false);
        }
    }
}
