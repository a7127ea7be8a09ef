using System;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// A CheckedListBox whose rows are tagged strings: one radio row per variable, followed by that
    /// variable's category checkbox rows. The tag decides the row kind and is stripped before
    /// drawing. Checking a radio unchecks every other radio and their categories, so at most one
    /// variable stays selected.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MultiOptionListBox : CheckedListBox
    {
        /// <summary>
        /// Extra pixels added to the font height for each row; for example, a 13-pixel font gives
        /// 16-pixel rows.
        /// </summary>
        private const int ItemHeightPadding = 3;

        /// <summary>
        /// These prefixes are stored in the item text. GetItemType needs every item to start with
        /// one of them, and OnDrawItem cuts exactly this many characters before drawing.
        /// </summary>
        private const String RadioTag = "(o)";
        private const String CheckTag = "[x]";

        private readonly StringFormat _oAlign;

        /// <summary>
        /// Set while OnItemCheck changes other rows, so the nested ItemCheck events it causes
        /// return early instead of running the same logic again.
        /// </summary>
        private bool _bResettingOtherChecks = false;
        /// <summary>
        /// Nonzero while this class is changing checks itself. SelectionChanged is raised only when
        /// it is zero, so changes made from code do not raise it.
        /// </summary>
        private int _iDepthCount = 0;

        public event EventHandler SelectionChanged;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }

            set
            {
                // The base class allows being set to OwnerDrawVariable, but then the CheckedListBox
                // internal methods screw up, so we don't want to allow this
                if (value != DrawMode.OwnerDrawFixed)
                {
                    throw new Exception("Invalid value for DrawMode property");
                }

                base.DrawMode = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SelectionMode SelectionMode
        {
            get
            {
                return base.SelectionMode;
            }

            set
            {
                // The base class allows being set to other modes, but they don't have any effect. 
                if (value != SelectionMode.One)
                {
                    throw new Exception("Invalid value for SelectionMode property");
                }

                base.SelectionMode = value;
            }
        }

        /// <summary>
        /// DefaultValue only affects designer serialization; the constructor sets the value to
        /// true. When true, checking a radio that was unchecked also checks all of its categories.
        /// </summary>
        [DefaultValue(true)]
        public bool CheckSubItemsAutomatically { get; set; }

        /// <summary>
        /// One entry per added variable. ListIndex is the row of its radio, and its NumCategories
        /// category rows follow directly after that row.
        /// </summary>
        protected List<VarInfo> LstVarInfo = new List<VarInfo>();

        public MultiOptionListBox()
        {
            // If default constructor is resetting these properties, the Visual Studio designer gets messed up
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.SelectionMode = SelectionMode.One;

            this.ItemHeight = this.FontHeight + ItemHeightPadding;
            this.IntegralHeight = false;
            // A single click toggles the check, which is what drives the radio and category rules
            // in OnItemCheck.
            this.CheckOnClick = true;
            this.CheckSubItemsAutomatically = true;

            // Centers the label vertically inside each row's text rectangle.
            this._oAlign = new StringFormat(StringFormat.GenericDefault)
            {
                LineAlignment = StringAlignment.Center
            };
        }

        /// <summary>
        /// Appends the radio row and then one row per category, so the rows are contiguous. With 2
        /// rows already present and 3 categories, the radio gets row 2 and the categories get rows
        /// 3 to 5. Adding the same iVarIdx twice makes the Single lookups below throw.
        /// </summary>
        public void AddVariable(int iVarIdx, String strLabel, params String[] astrCategories)
        {
            // Add a variable (with its categories)
            Int32 iFirstIdx = this.Items.Add(RadioTag + strLabel);

            foreach (String astrCategoryLabel in astrCategories)
            {
                this.Items.Add(CheckTag + astrCategoryLabel);
            }

            // Add its info
            LstVarInfo.Add(new VarInfo
            {
                ListIndex = iFirstIdx,
                VariableIndex = iVarIdx,
                NumCategories = astrCategories.Length
            });
        }

        public void Clear()
        {
            // We also need to clear the added variables
            this.Items.Clear();
            this.LstVarInfo.Clear();
        }

        /// <summary>
        /// Element i of abSelectedCategories maps to row ListIndex + i + 1, so callers pass at most
        /// NumCategories values.
        /// </summary>
        public void SetSelectedVariable(int iVarIdx, params Boolean[] abSelectedCategories)
        {
            var lstVars = this.LstVarInfo.Where(i => i.VariableIndex == iVarIdx);

            if (!lstVars.Any())
            {
                // This variable is not in this list
                return;
            }

            var oVarInfo = lstVars.Single();

            // Suppresses SelectionChanged. The radio is checked first so that OnItemCheck clears
            // the other variables and may auto-check the categories; the explicit values set
            // afterwards then override that.
            this._iDepthCount++;
            this.SetItemChecked(oVarInfo.ListIndex, true);

            // Check this radio and set these categories

            if (abSelectedCategories != null)
            {
                for (int i = 0; i < abSelectedCategories.Length; i++)
                {
                    SetItemChecked(oVarInfo.ListIndex + i + 1, abSelectedCategories[i]);
                }
            }

            this._iDepthCount--;
        }

        public void SetSelectedVariable(int iVarIdx, Boolean bCheckSubItems)
        {
            var lstVars = this.LstVarInfo.Where(i => i.VariableIndex == iVarIdx);

            if (!lstVars.Any())
            {
                // This variable is not in this list
                return;
            }

            var oVarInfo = lstVars.Single();

            this._iDepthCount++;
            // The radio is checked before the loop, so bCheckSubItems overrides any categories
            // that OnItemCheck checked automatically.
            this.SetItemChecked(oVarInfo.ListIndex, true);
            
            // Check this radio and set these categories
            for (int i = 0; i < oVarInfo.NumCategories; i++)
            {
                SetItemChecked(oVarInfo.ListIndex + i + 1, bCheckSubItems);
            }

            this._iDepthCount--;
        }

        /// <summary>
        /// Expects the first checked row to be a variable's radio row. Otherwise no ListIndex
        /// matches and Single throws, which includes the case where nothing is checked.
        /// </summary>
        public void GetSelectedVariable(ref int iVarIdx, ref Boolean[] abSelectedCategories)
        {
            // Returns VarIdx, Boolean[NumCategories] of the selected variable
            int iIdx = -1;

            // Find the selected variable (if any)
            for (int i = 0; i < this.Items.Count; i++)
            {
                if (this.GetItemChecked(i))
                {
                    iIdx = i;

                    break;
                }
            }

            // Get its info
            var oVarInfo = this.LstVarInfo.Where(i => i.ListIndex == iIdx).Single();

            iVarIdx = oVarInfo.VariableIndex;
            abSelectedCategories = new Boolean[oVarInfo.NumCategories];

            for (int i = 0; i < oVarInfo.NumCategories; i++)
            {
                abSelectedCategories[i] = GetItemChecked(iIdx + i + 1);
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index > this.Items.Count - 1)
            {
                // If there are no items, just fill with the background color and exit
                e.Graphics.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);

                return;
            }

            // Fill item with control background color
            Rectangle rcFill = e.Bounds;

            // With IntegralHeight off, the space below the last row would stay unpainted. For
            // example, a client height of 200 and a row top of 160 gives a 40-pixel fill.
            if (e.Index == this.Items.Count - 1)
            {
                // Last item fills till the last pixel
                rcFill.Height = this.ClientRectangle.Top + this.ClientRectangle.Height - e.Bounds.Top;
            }

            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), rcFill);

            Boolean bSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            if (bSelected)
            {
                // Draw selection rectangle
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }

            Brush oBrush = bSelected ? SystemBrushes.HighlightText : SystemBrushes.WindowText;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled || (e.State & DrawItemState.Grayed) == DrawItemState.Grayed)
            {
                oBrush = SystemBrushes.GrayText;
            }

            // Draw checkbox / radio
            Boolean bChecked = GetItemChecked(e.Index);
            String strText;

            // When DisplayMember is set, a DataRowView is read by column; any other item is read
            // through the list's own member lookup.
            if (!String.IsNullOrEmpty(this.DisplayMember))
            {
                strText = this.Items[e.Index] is DataRowView
                    ? ((DataRowView)this.Items[e.Index])[this.DisplayMember].ToString()
                    : GetItemText(this.Items[e.Index]);
            }
            else
            {
                strText = this.Items[e.Index].ToString();
            }

            Size oGlyphSize;
            Point oLocation;

            // Obtain item type through the tag
            if (this.GetItemType(e.Index) == ItemType.Radio)
            {
                RadioButtonState oState = bChecked ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal;

                if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled || (e.State & DrawItemState.Grayed) == DrawItemState.Grayed)
                {
                    oState = bChecked ? RadioButtonState.CheckedDisabled : RadioButtonState.UncheckedDisabled;
                }

                oGlyphSize = RadioButtonRenderer.GetGlyphSize(e.Graphics, oState);

                oLocation = e.Bounds.Location;
                // Radio glyphs sit 4 pixels in and checkboxes 20 pixels in, which indents the
                // categories under their variable.
                oLocation.X += 4;
                // Centers the glyph vertically: a 16-pixel row and a 13-pixel glyph give an offset
                // of 1 with integer division.
                oLocation.Y += (e.Bounds.Height - oGlyphSize.Height) / 2;
                RadioButtonRenderer.DrawRadioButton(e.Graphics, oLocation, oState);

                strText = strText.Substring(RadioTag.Length);
            }
            else
            {
                CheckBoxState oState = bChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;

                if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled || (e.State & DrawItemState.Grayed) == DrawItemState.Grayed)
                {
                    oState = bChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
                }

                oGlyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, oState);

                oLocation = e.Bounds.Location;
                oLocation.X += 20;
                oLocation.Y += (e.Bounds.Height - oGlyphSize.Height) / 2;
                CheckBoxRenderer.DrawCheckBox(e.Graphics, oLocation, oState);
                
                strText = strText.Substring(CheckTag.Length);
            }

            // Draw the text
            Rectangle oTextBounds = new Rectangle(oLocation.X + oGlyphSize.Width + 3, e.Bounds.Y, e.Bounds.Width - oGlyphSize.Width, e.Bounds.Height);

            e.Graphics.DrawString(strText, e.Font, oBrush, oTextBounds, this._oAlign);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so GetItemChecked still returns the old value
        /// for ice.Index here.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            // Manage variables and categories
            base.OnItemCheck(ice);

            if (this._bResettingOtherChecks)
            {
                return;
            }

            this._iDepthCount++;

            // Obtain item type through the tag
            if (this.GetItemType(ice.Index) == ItemType.Radio)
            {
                if (ice.NewValue == CheckState.Unchecked && ice.CurrentValue == CheckState.Checked)
                {
                    // When user clicks a check, NewValue is always Unchecked, 
                    // so force the correct NewValue for the newly checked state
                    ice.NewValue = CheckState.Checked;
                }

                // The whole code below is just for checking categories and unchecking other radios and categories

                this._bResettingOtherChecks = true;
                
                // For the clicked row, GetItemChecked returns the state before the click.
                // Categories are therefore auto-checked only when the radio goes from unchecked to
                // checked.
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (i == ice.Index)
                    {
                        // This is the current one, check all categories
                        if (CheckSubItemsAutomatically && !GetItemChecked(i))
                        {
                            // A variable's categories are the consecutive checkbox rows after its
                            // radio; the loop stops at the next radio or at the end of the list.
                            for (int j = i + 1; j < this.Items.Count && this.GetItemType(j) == ItemType.Checkbox; j++)
                            {
                                this.SetItemChecked(j, CheckSubItemsAutomatically);
                            }
                        }
                    }
                    else if (this.GetItemType(i) == ItemType.Radio)
                    {
                        // This is another radio, uncheck it and its categories                    
                        this.SetItemChecked(i, false);

                        for (int j = i + 1; j < this.Items.Count && this.GetItemType(j) == ItemType.Checkbox ; j++)
                        {
                            this.SetItemChecked(j, false);
                        }
                    }
                }

                this._bResettingOtherChecks = false;
            }
            else // Is ItemType.Checkbox
            {
                // Unchecking a category leaves its radio unchanged.
                if (this.GetItemType(ice.Index) == ItemType.Checkbox && ice.NewValue == CheckState.Checked)
                {
                    // If it is a Checkbox and it was checked (not unchecked), automatically check the preceding radio

                    int i = ice.Index - 1;

                    // Walks back to the owning radio. Row 0 must be a radio, otherwise i reaches
                    // -1 and SetItemChecked throws.
                    while (i >= 0 && this.GetItemType(i) == ItemType.Checkbox)
                    {
                        i--;
                    }

                    // This check raises OnItemCheck for the radio, which then unchecks the other
                    // variables.
                    this.SetItemChecked(i, true);
                }
            }

            this._iDepthCount--;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            if (_iDepthCount == 0 && this.SelectionChanged != null)
            {
                this.SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Throws for any row that starts with neither tag, so rows must be added through
        /// AddVariable.
        /// </summary>
        protected ItemType GetItemType(int iIdx)
        {
            // Returns item type depending on the items tag
            if (this.Items[iIdx].ToString().StartsWith(RadioTag))
            {
                return ItemType.Radio;
            }
            else if (this.Items[iIdx].ToString().StartsWith(CheckTag))
            {
                return ItemType.Checkbox;
            }
            else
            {
                throw new Exception("Invalid item type");
            }
        }

        protected enum ItemType
        {
            Radio,
            Checkbox
        }

        /// <summary>
        /// Maps a caller's variable index to its radio row and to the number of category rows that
        /// follow it.
        /// </summary>
        protected class VarInfo
        {
            public int ListIndex { get; set; }
            public int VariableIndex { get; set; }
            public int NumCategories { get; set; }
        }
    }
}
