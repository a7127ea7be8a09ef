/*
 * A GroupBox with an image toggle in its title row that collapses the box to a fixed height and
 * expands it back to its remembered size. Collapsing hides the children and expanding shows them
 * again, except those already hidden beforehand, and CollapseBoxClickedEvent then reports the new
 * state. The full size is remembered only through this class's Size property, which records values
 * while expanded.
 */
using BRASATEC.Forms.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    public class CollapsibleGroupBox : GroupBox
    {
        /// <summary>
        /// Hit area for toggling, and also where the plus or minus image is drawn.
        /// </summary>
        private readonly Rectangle _toggleRect = new Rectangle(8, 2, 11, 11);
        private bool _collapsed;
        /// <summary>
        /// Children that were already hidden when the box collapsed, so expanding leaves them hidden.
        /// </summary>
        private readonly HashSet<Control> _hiddenChildren = new HashSet<Control>();
        /// <summary>
        /// Starts empty and is filled only by Size assignments made through this type while
        /// expanded.
        /// </summary>
        private Size _fullSize = Size.Empty;
        public event CollapsibleGroupBox.CollapseBoxClickedEventHandler CollapseBoxClickedEvent;
        private IContainer components;

        /// <summary>
        /// Re-declared with Browsable(true) so the designer lists it; handlers still attach to the
        /// base event.
        /// </summary>
        [Browsable(true)]
        public new event MouseEventHandler MouseClick
        {
            add
            {
                base.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CollapsedHeight { get; } = 20;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FullHeight => this._fullSize.Height;

        public CollapsibleGroupBox() => this.InitializeComponent();

        /// <summary>
        /// Hides Control.Size; code holding the box as a Control or GroupBox bypasses it, and such
        /// assignments leave _fullSize unchanged.
        /// </summary>
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                if (!this._collapsed)
                    this._fullSize = value;
                base.Size = value;
            }
        }

        [DefaultValue(false)]
        public bool IsCollapsed
        {
            get
            {
                return this._collapsed;
            }
            set
            {
                if (value == this._collapsed)
                    return;
                // _collapsed is set before resizing so that, when expanding, the Size setter
                // stores the restored size again instead of skipping it. Collapsing goes through
                // Control.Height, which keeps the width.
                this._collapsed = value;
                if (!value)
                    this.Size = this._fullSize;
                else
                    this.Height = this.CollapsedHeight;
                if (value)
                {
                    this._hiddenChildren.Clear();
                    // The this.Visible test is needed because a child reports Visible false while
                    // its parent is hidden.
                    foreach (Control control in this.Controls)
                        if (this.Visible && !control.Visible)
                            this._hiddenChildren.Add(control);
                }
                foreach (Control control in this.Controls)
                    control.Visible = !value && !this._hiddenChildren.Contains(control);
                this.Invalidate();
                CollapsibleGroupBox.CollapseBoxClickedEventHandler boxClickedEvent = this.CollapseBoxClickedEvent;
                if (boxClickedEvent == null)
                    return;
                // Raised after the resize and the child updates, with the new collapsed state.
                boxClickedEvent(this, this._collapsed);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A release inside the toggle only toggles; base OnMouseUp, and with it the MouseUp
            // event, is skipped.
            if (this._toggleRect.Contains(e.Location))
                this.IsCollapsed = !this.IsCollapsed;
            else
                base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // The frame starts 6 pixels down so its top edge runs through the middle of the title
            // row.
            Rectangle rect = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y + 6, this.ClientRectangle.Width, this.ClientRectangle.Height - 6);
            if (this.DrawBox)
                GroupBoxRenderer.DrawGroupBox(graphics, rect, this.Enabled ? System.Windows.Forms.VisualStyles.GroupBoxState.Normal : System.Windows.Forms.VisualStyles.GroupBoxState.Disabled);
            // With a client X of 0 this gives 0 + 11 + 10 = 21.
            int textLeft = rect.X + this._toggleRect.Width + 10;
            int textWidth = Math.Max(1, Convert.ToInt32(graphics.MeasureString(this.Text, this.Font).Width));
            // A 2-pixel strip in the back color under the title erases the frame line behind the
            // text.
            graphics.FillRectangle(new SolidBrush(this.BackColor), textLeft, rect.Y, textWidth + 1, 2);
            graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), textLeft, 0.0f);
            if (this.IsCollapsed)
                graphics.DrawImage(Resources.plus, this._toggleRect);
            else
                graphics.DrawImage(Resources.minus, this._toggleRect);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            new ComponentResourceManager(typeof(CollapsibleGroupBox));
            this.SuspendLayout();
            this.Name = "CollapsibleGroupBox";
            this.ResumeLayout(false);
        }

        public delegate void CollapseBoxClickedEventHandler(object sender, bool bCollapsed);
    }
}
