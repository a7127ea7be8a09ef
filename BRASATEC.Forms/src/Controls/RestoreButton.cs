/*
 * Draws a 24-pixel see-through button showing the RestoreDefault icon, faint at rest and stronger
 * over a highlight box under the mouse, and keeps it pinned to its parent. OnParentChanged
 * subscribes to the parent's resize event and, for scrollable parents, its scroll event. Both call
 * Relocate, which places the button from ClipAnchor. Because the window is transparent and skips
 * background painting, visual changes go through InvalidateEx, which repaints the parent's area
 * under the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BRASATEC.Forms.Properties;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A small "restore defaults" button which can be easily located anywhere 
    /// within any container.
    /// </summary>
    /// <remarks>
    /// This class represents a small "restore defaults" button which can be 
    /// easily located anywhere within any container.  It automatically 
    /// maintains its position within that container, relative to the 
    /// position, size and anchoring as specified in its ClipAnchor 
    /// property.
    /// </remarks>
    [DefaultEvent("Click")]
    public class RestoreButton : Panel
    {
        /// <summary>
        /// Set by OnMouseMove and cleared by OnMouseLeave; it drives the highlight, the icon
        /// opacity and the tooltip.
        /// </summary>
        private bool _bMouseOver = false;

        /// <summary>
        /// Active serves as the "tip is showing" flag and starts false in the constructor.
        /// </summary>
        private ToolTip _tip = new ToolTip();

        #region Disable some unused/unsupported properties and attributes

        /// <summary>
        /// Read-only here; the constructor fixes the size at 24x24 through base.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(typeof(Size), "24,24")]
        public new Size Size { get { return base.Size; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color BackColor { get { return base.BackColor; } }

        #endregion

        /// <summary>
        /// Always reported as None; placement comes only from ClipAnchor through Relocate.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AnchorStyles Anchor { get { return AnchorStyles.None; } }

        /// <summary>
        /// Only the Right and Bottom bits are read; without them the matching coordinate is 0.
        /// </summary>
        public AnchorStyles ClipAnchor { get; set; }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is WS_EX_TRANSPARENT, under which windows beneath are painted first so the
                // parent shows through unpainted areas.
                cp.ExStyle |= 0x20; // add Transparency
                return cp;
            }
        }

        public RestoreButton()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            base.Size = new Size(24, 24);
            base.BackColor = Color.Transparent;

            _tip.Active = false;

        }

        #region Overrides

        // Don't paint the background (it'll cause annoying flashes on-screen)
        protected override void OnPaintBackground(PaintEventArgs e)
        { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_bMouseOver)
            {
                Brush br = new SolidBrush(Color.FromArgb(200, SystemColors.ButtonHighlight));
                // The hover background is solid ButtonHighlight.
                e.Graphics.FillRectangle(SystemBrushes.ButtonHighlight, ClientRectangle);
                Rectangle rectBorder = ClientRectangle;
                // Shrinks the border by one pixel so its right and bottom lines stay inside the
                // client area, e.g. 0 to 23 for 24 pixels.
                rectBorder.Width--;
                rectBorder.Height--;
                e.Graphics.DrawRectangle(new Pen(Color.FromArgb(50, SystemColors.Highlight)), rectBorder);
            }

            ColorMatrix matrix = new ColorMatrix();
            // Matrix33 scales alpha in an otherwise identity matrix: the icon is drawn at 50%
            // opacity on hover and 15% at rest.
            matrix.Matrix33 = _bMouseOver ? 0.5f : 0.15f;

            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            Image imgBitmap = Resources.RestoreDefault.ToBitmap();

            // Source and destination match, so the icon is drawn at its natural size from the
            // top-left corner rather than stretched to the button.
            e.Graphics.DrawImage(imgBitmap,
                new Rectangle(0, 0, imgBitmap.Width, imgBitmap.Height),  // destination rectangle 
                0, 0, imgBitmap.Width, imgBitmap.Height,        // source rectangle 
                GraphicsUnit.Pixel,
                attributes);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _bMouseOver = ClientRectangle.Contains(e.Location);
            if (_bMouseOver)
            {
                // The tip is shown once per hover; leaving the client area hides it and resets the
                // flag.
                if (!_tip.Active)
                {
                    _tip.Show("Restore Defaults",
                        this,
                        ClientRectangle.Right,
                        ClientRectangle.Top);
                    _tip.Active = true;
                }
            }
            else
            {
                _tip.Hide(this);
                _tip.Active = false;
            }

            // Goes through the parent so the transparent area is repainted with what lies beneath.
            InvalidateEx();

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _bMouseOver = false;
            _tip.Hide(this);
            _tip.Active = false;

            InvalidateEx();

            base.OnMouseLeave(e);
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            // Repaints the parent under the new location.
            InvalidateEx();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if (Parent != null)
            {
                // Handlers are added each time a parent is assigned.
                Parent.SizeChanged += new EventHandler(Parent_SizeChanged);

                if (Parent is ScrollableControl)
                {
                    (Parent as ScrollableControl).Scroll += new ScrollEventHandler(ScrollableParent_Scroll);
                }
            }
        }
        #endregion

        #region utilities

        private void Parent_SizeChanged(object sender, EventArgs e)
        {
            Relocate();
        }

        private void ScrollableParent_Scroll(object sender, ScrollEventArgs e)
        {
            Relocate();
        }

        private void InvalidateEx()
        {
            if (Parent == null)
                return;
            // The rectangle is in parent coordinates; passing true also invalidates the parent's
            // children, this button included.
            Rectangle rc = new Rectangle(this.Location, Size);
            Parent.Invalidate(rc, true);
        }

        /// <summary>
        /// For a Right|Bottom ClipAnchor in a 200x100 client, X = 200 - 24 - 1 = 175 and Y = 100 -
        /// 24 - 1 = 75; with None the button goes to 0,0.
        /// </summary>
        private void Relocate()
        {
            Point location = new Point(0, 0);

            if ((ClipAnchor & AnchorStyles.Right) != 0)
                location.X = Parent.ClientRectangle.Right - this.Width - 1;

            if ((ClipAnchor & AnchorStyles.Bottom) != 0)
                location.Y = Parent.ClientRectangle.Bottom - this.Height - 1;

            Location = location;

            InvalidateEx();
        }
        #endregion
    }
}
