/*
 * Splits its area into a content panel on top and a fixed thin strip below holding a
 * RestoreButton, and forwards that button's clicks as RestoreClicked. The layout properties this
 * arrangement depends on are hidden from the designer. Their setters, except SplitterDistance,
 * force the fixed value whatever is assigned, so the constructor's assignments and any later ones
 * end in the same layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    [DefaultEvent("RestoreClicked")]
    public class RestoreContainer : SplitContainer
    {
        private RestoreButton _restoreButton;

        #region constructors

        public RestoreContainer()
        {
            // With ClipAnchor None the button's Relocate keeps it at 0,0 of Panel2.
            _restoreButton
                = new RestoreButton()
                {
                    ClipAnchor = AnchorStyles.None,
                    Location = new System.Drawing.Point(0, 0),
                    Margin = new Padding(0),
                    Name = "restoreButton",
                    TabIndex = 0
                };


            this.IsSplitterFixed = true;
            this.FixedPanel = FixedPanel.Panel2;
            this.Orientation = Orientation.Horizontal;
            this.Size = new System.Drawing.Size(500, 500);
            // With the 1-pixel splitter this leaves 500 - 474 - 1 = 25 pixels for Panel2, enough
            // for the 24-pixel button.
            this.SplitterDistance = 474;
            this.SplitterWidth = 1;

            this.Panel1.BackColor = SystemColors.Window;
            this.Panel2.BackColor = SystemColors.Window;

            // The button sits in Panel2, the fixed panel, so resizing the container changes only
            // Panel1's height.
            this.Panel2.Controls.Add(_restoreButton);
        }

        #endregion

        #region overrides

        public event EventHandler RestoreClicked
        {
            // Handlers are attached directly to the inner button's Click event.
            add { _restoreButton.Click += value; }
            remove { _restoreButton.Click -= value; }
        }

        #endregion

        #region Disabled

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool IsSplitterFixed
        {
            get { return base.IsSplitterFixed; }
            // Ignores the assigned value and always keeps the splitter fixed.
            set { base.IsSplitterFixed = true; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FixedPanel FixedPanel
        {
            get { return base.FixedPanel; }
            // Always Panel2, whatever is assigned.
            set { base.FixedPanel = FixedPanel.Panel2; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Orientation Orientation
        {
            get { return base.Orientation; }
            // Always horizontal, so Panel2 is the bottom strip.
            set { base.Orientation = Orientation.Horizontal; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int SplitterDistance
        {
            get { return base.SplitterDistance; }
            // Unlike its neighbours it passes the value through; it is only hidden from the
            // designer.
            set { base.SplitterDistance = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int SplitterWidth
        {
            get { return base.SplitterWidth; }
            // Always 1 pixel, which the 25-pixel strip arithmetic assumes.
            set { base.SplitterWidth = 1; }
        }

        #endregion
    }
}
