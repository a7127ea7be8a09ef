/*
 * Draws a group frame with a radio button and caption in its top border, and makes sibling boxes
 * under one parent act as a radio group. Clicking the radio area sets Checked. That unchecks every
 * other checked SelectableGroupBox in Parent.Controls and raises CheckedChanged only for the box
 * that became checked. The mouse handlers track hover over the radio, which OnPaint uses for the
 * hot state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BRASATEC.Forms.Controls
{
    public class SelectableGroupBox : GroupBox
    {
        /// <summary>
        /// Raised only when the box goes from unchecked to checked; boxes unchecked by a sibling
        /// raise nothing.
        /// </summary>
        public event EventHandler CheckedChanged;

        private bool _bChecked;
        /// <summary>
        /// Fixed radio box at 8,0 of 12x13, shared by painting and hit-testing.
        /// </summary>
        private readonly Rectangle _rectRadio = new Rectangle(8, 0, 12, 13);
        private bool _bMouseOverRadio;

        public SelectableGroupBox()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);
        }

        /// <summary>
        /// Any button released over the radio sets Checked and skips the base call, so MouseUp
        /// subscribers miss those releases.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // check radio?
            if (_rectRadio.Contains(e.Location))
            {
                Checked = true;
            }
            else
                base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // draw group box
            Rectangle bounds = new Rectangle(ClientRectangle.X, ClientRectangle.Y + 6, ClientRectangle.Width, ClientRectangle.Height - 6);
            // The frame starts 6 pixels down so its top line runs through the middle of the
            // caption row.
            GroupBoxRenderer.DrawGroupBox(e.Graphics, bounds, Enabled ? GroupBoxState.Normal : GroupBoxState.Disabled);

            // paint out gap for text
            int iIndent = bounds.X + _rectRadio.Width + 10;
            // Measured on every paint, so changes to Text or Font show at once.
            int iTextWidth = Math.Max(1, Convert.ToInt32(e.Graphics.MeasureString(Text, Font).Width));
            // Clears the frame line behind the caption: the indent is 0 + 12 + 10 = 22, so
            // 60-pixel text clears 61 pixels from 22 on, 2 pixels high at the frame's top.
            e.Graphics.FillRectangle(new SolidBrush(BackColor), iIndent, bounds.Y, iTextWidth + 1, 2);

            // draw text
            e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), iIndent, 0);
            // draw radio button
            RadioButtonState state = Checked ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal;

            // Disabled takes precedence over hover.
            if (!Enabled)
                state = Checked ? RadioButtonState.CheckedDisabled : RadioButtonState.UncheckedDisabled;
            else if (_bMouseOverRadio)
                state = Checked ? RadioButtonState.CheckedHot : RadioButtonState.UncheckedHot;

            RadioButtonRenderer.DrawRadioButton(e.Graphics, _rectRadio.Location, state);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only the left button checks here; OnMouseUp reacts to any button.
            if (e.Button != MouseButtons.Left)
                return;

            // check radio?
            if (_rectRadio.Contains(e.Location))
                Checked = true;

            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // radio button
            _bMouseOverRadio = _rectRadio.Contains(e.Location);

            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            _bMouseOverRadio = false;

            Invalidate();
        }

        #region Properties

        [Browsable(true)]
        public new event MouseEventHandler MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }

        [DefaultValue(false)]
        public new bool Checked
        {
            get { return _bChecked; }
            set
            {
                if (_bChecked != value)
                {
                    _bChecked = value;
                    // Unchecking by assignment only repaints; it touches no siblings and raises no
                    // event.
                    if (_bChecked)
                    {
                        // Update other groupboxes on the parent container so that only one
                        // can be selected at any time.
                        if (Parent != null)
                        {
                            Control.ControlCollection parentControls = Parent.Controls;
                            // Only siblings that are currently checked are changed.
                            for (int iControl = 0; iControl < parentControls.Count; iControl++)
                            {
                                if (parentControls[iControl] != this && parentControls[iControl] is SelectableGroupBox)
                                {
                                    SelectableGroupBox sgbOther = (SelectableGroupBox)parentControls[iControl];
                                    if (sgbOther.Checked)
                                    {
                                        // Sets the value through the component model's property
                                        // descriptor rather than by direct assignment; on the
                                        // sibling this runs its setter with false.
                                        TypeDescriptor.GetProperties(this)["Checked"].SetValue(sgbOther, false);
                                    }
                                }
                            }
                        }
                        if (CheckedChanged != null)
                            CheckedChanged(this, EventArgs.Empty);
                    }
                    Invalidate();
                }
            }
        }

        #endregion
    }
}
