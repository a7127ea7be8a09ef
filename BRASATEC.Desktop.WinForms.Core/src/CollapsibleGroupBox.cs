/*
 * Implements a group box that collapses to a fixed 20 pixel height and expands back when a plus or
 * minus image near its top-left corner is clicked. The Size property remembers the expanded size
 * while the box is open. IsCollapsed switches between that size and CollapsedHeight and hides or
 * shows the children. OnPaint draws the frame, the title and the toggle image itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class CollapsibleGroupBox : GroupBox
    {
        /// <summary>
        /// bCollapsed carries the new collapsed state.
        /// </summary>
        public delegate void CollapseBoxClickedEventHandler(System.Object sender, bool bCollapsed);
        /// <summary>
        /// Raised after each change of IsCollapsed, whether the change comes from a click or from
        /// code.
        /// </summary>
        public event CollapseBoxClickedEventHandler CollapseBoxClickedEvent;

        private bool _collapsed = false;
        /// <summary>
        /// Children that were already hidden when the box collapsed, so expanding leaves them hidden.
        /// </summary>
        private readonly HashSet<System.Windows.Forms.Control> _hiddenChildren = new HashSet<System.Windows.Forms.Control>();

        /// <summary>
        /// Both the hit area and the draw area of the toggle image, in client coordinates.
        /// </summary>
        private readonly System.Drawing.Rectangle _toggleRect = new System.Drawing.Rectangle(8, 2, 11, 11);

        /// <summary>
        /// Size to restore on expanding; it starts empty and is filled only by this class's Size
        /// setter while the box is expanded.
        /// </summary>
        private System.Drawing.Size _fullSize = System.Drawing.Size.Empty;

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int CollapsedHeight { get; } = 20;

        [System.ComponentModel.Browsable(true)]
        public new event System.Windows.Forms.MouseEventHandler MouseClick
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


        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int FullHeight { get => _fullSize.Height; }

        /// <summary>
        /// Hides the base Size, so only assignments through a CollapsibleGroupBox reference update
        /// _fullSize. While collapsed, the value is applied but not remembered.
        /// </summary>
        new public System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                if (!_collapsed)
                {
                    _fullSize = value;
                }

                base.Size = value;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool IsCollapsed
        {
            get
            {
                return _collapsed;
            }
            // The flag is set before resizing. Expanding through Size therefore rewrites _fullSize
            // with the same value, while collapsing through Height leaves it untouched.
            set
            {
                if (value != _collapsed)
                {
                    _collapsed = value;
                    if (!value)
                    {
                        Size = _fullSize;
                    }
                    else
                    {
                        this.Height = CollapsedHeight;
                    }
                    // The Visible check keeps a hidden box from recording every child as hidden,
                    // because a child's Visible reads false whenever its parent is hidden.
                    if (value)
                    {
                        _hiddenChildren.Clear();
                        foreach (System.Windows.Forms.Control c in this.Controls)
                        {
                            if (Visible && !c.Visible)
                                _hiddenChildren.Add(c);
                        }
                    }
                    foreach (System.Windows.Forms.Control c in this.Controls)
                    {
                        c.Visible = !value && !_hiddenChildren.Contains(c);
                    }
                    Invalidate();
                    CollapseBoxClickedEvent?.Invoke(this, _collapsed);
                }
            }
        }

        public CollapsibleGroupBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mouse-ups inside the toggle area are consumed by the toggle and never reach the base
        /// handler; all others pass through.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (_toggleRect.Contains(e.Location))
            {
                IsCollapsed = !IsCollapsed;
            }
            else
            {
                base.OnMouseUp(e);
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics graph = e.Graphics;
            // The frame is drawn 6 pixels lower than the client area so its top line runs through
            // the title.
            var adjustedRect = new System.Drawing.Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y + 6, this.ClientRectangle.Width, this.ClientRectangle.Height - 6);
            if (DrawBox)
            {
                System.Windows.Forms.GroupBoxRenderer.DrawGroupBox(graph, adjustedRect, this.Enabled ? System.Windows.Forms.VisualStyles.GroupBoxState.Normal : System.Windows.Forms.VisualStyles.GroupBoxState.Disabled);
            }
            var indent = adjustedRect.X + _toggleRect.Width + 10;
            var writableSpace = Math.Max(1, Convert.ToInt32(graph.MeasureString(Text, Font).Width));
            // A 2 pixel strip of background under the title, as wide as the text plus 1, erases
            // the frame line behind it. The text starts 10 pixels after the toggle image.
            graph.FillRectangle(new System.Drawing.SolidBrush(BackColor), indent, adjustedRect.Y, writableSpace + 1, 2);
            graph.DrawString(Text, Font, new System.Drawing.SolidBrush(ForeColor), indent, 0);

            // Shows plus while collapsed and minus while expanded.
            if (IsCollapsed)
            {
                graph.DrawImage(BRASATEC.Desktop.WinForms.Core.Properties.Resources.plus, _toggleRect);
            }
            else
            {
                graph.DrawImage(BRASATEC.Desktop.WinForms.Core.Properties.Resources.minus, _toggleRect);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);

        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollapsibleGroupBox));
            this.SuspendLayout();
            // 
            // CollapsibleGroupBox
            // 
            this.Name = "CollapsibleGroupBox";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
