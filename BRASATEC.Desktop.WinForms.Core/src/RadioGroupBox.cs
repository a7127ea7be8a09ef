/*
 * A user control that lays a radio button over a group box's caption, so the whole group can be
 * checked. Text and Checked pass straight through to that radio button, rdSelected. When
 * rdSelected becomes checked, its handler unchecks every other RadioGroupBox among the same
 * parent's controls, which makes sibling groups mutually exclusive. The IContainerControl members
 * track an active child, and they accept only controls that sit directly in this control's
 * Controls collection.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class RadioGroupBox : UserControl, IContainerControl
    {
        /// <summary>
        /// Set only by ActivateControl or the ActiveControl setter, and only to a direct child. It
        /// stays null until then.
        /// </summary>
        private Control _ctrlActive = null;

        #region Form Controls
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.RadioButton rdSelected;
        private System.Windows.Forms.ToolTip toolTip1;

        #endregion

        public RadioGroupBox()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Container Events

        private void rdSelected_CheckedChanged(object sender, EventArgs e)
        {
            // if this button is checked, unselect any others in the same parent
            if (rdSelected.Checked)
            {
                Control parent = Parent;
                // A group with no parent has no siblings, so checking it affects nothing else.
                if (parent != null)
                {
                    Control.ControlCollection controls = parent.Controls;
                    for (int i = 0; i < controls.Count; i++)
                    {
                        if (controls[i] != this && controls[i] is RadioGroupBox)
                        {
                            RadioGroupBox group = (RadioGroupBox)controls[i];
                            if (group.Checked)
                            {
                                // The property descriptor taken from this instance is applied to
                                // the sibling and sets its Checked to false. The sibling's own
                                // handler then runs, finds its button unchecked, and does nothing,
                                // so this does not recurse.
                                TypeDescriptor.GetProperties(this)["Checked"].SetValue(group, false);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region IContainerControl Implementation

        /// <summary>
        /// For a control that is not a direct child, including one nested deeper, this returns
        /// false and leaves the active control unchanged.
        /// </summary>
        public bool ActivateControl(Control active)
        {
            // if the control is in our Controls collection, 
            // the Select() function makes the control active
            if (Controls.Contains(active))
            {
                active.Select();

                // this call will scroll the control to our client area or give the control
                // focus, if it's already in our client area.
                ScrollControlIntoView(active);

                _ctrlActive = active;

                return true;
            }
            return false;
        }

        public Control ActiveControl
        {
            get { return _ctrlActive; }

            set
            {
                // Values that are not direct children are ignored, and no exception is raised.
                if (Controls.Contains(value))
                {
                    _ctrlActive = value;
                }
            }
        }

        #endregion

        #region Public Members

        [Browsable(true)]
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Bindable(true)]
        public override string Text
        {
            get { return rdSelected.Text; }
            set { rdSelected.Text = value; }
        }

        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return rdSelected.Checked;
            }
            set
            {
                // Setting true runs rdSelected_CheckedChanged, which unchecks the sibling groups.
                if (rdSelected.Checked != value)
                {
                    rdSelected.Checked = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container, which holds the tooltip, is disposed here. The child
            // controls are disposed by the base Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.rdSelected = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(300, 200);
            this.groupBox.TabIndex = 1;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "     ";
            // 
            // rdSelected
            // 
            this.rdSelected.AutoSize = true;
            this.rdSelected.Location = new System.Drawing.Point(12, -1);
            this.rdSelected.Name = "rdSelected";
            this.rdSelected.Size = new System.Drawing.Size(106, 17);
            this.rdSelected.TabIndex = 0;
            this.rdSelected.TabStop = true;
            this.rdSelected.Text = "Radio Group Box";
            this.rdSelected.UseVisualStyleBackColor = true;
            this.rdSelected.CheckedChanged += new System.EventHandler(this.rdSelected_CheckedChanged);
            // 
            // RadioGroupBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.rdSelected);
            this.Controls.Add(this.groupBox);
            this.Name = "RadioGroupBox";
            this.Size = new System.Drawing.Size(300, 200);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
