/*
 * Builds the text editor dialog's layout and exposes its controls to Jint scripts.
 * InitializeComponent creates the syntax editor, the HTML toolbar and the Edit menu. It stores
 * each insert button's text, and each menu item's editor command, in that control's Tag, where the
 * click handlers read them back. Load, in the logic part, then applies the caller's settings and
 * adds the free-format drop-down items, and GetControls depends on that having happened first. The
 * explicit interface members forward ShowDialog and Name to the form itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AldeTix.Wcf.Interfaces;
using BRASATEC.LighthouseStudio.Classes.JintClasses;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using LighthouseStudio.Core.Properties;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class SyntaxEditorForm
    {
        /// <summary>
        /// Exposes the form's controls to scripts under stable keys. Toolbar buttons are listed
        /// only when visible and menu items only when Available, so hidden controls cannot be
        /// addressed.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // SyntaxEditorForm
            yield return new JintWinFormsForm(this, "FormTextEdit");
            // txtLineNum starts hidden but is still listed, because the fixed controls here are
            // yielded without any visibility check.
            yield return new JintWinFormsTextBox(txtLineNum, "TextBoxLineNumber");
            yield return new JintWinFormsSyntaxEditor(txtEditor, "TextBoxEditor");
            yield return new JintWinFormsButton(cmdLanguageSettings, "ButtonLanguageSettings");
            yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");

            // The split buttons for headings, special characters and free format are not listed
            // themselves; only their drop-down items appear below.
            var toolStripButtons = new (ToolStripButton control, string key)[] {
                (bold, "ButtonBold"),
                (italic, "ButtonItalic"),
                (underline, "ButtonUnderline"),
                (font, "ButtonFont"),
                (linebreak, "ButtonLineBreak"),
                (paragraph, "ButtonParagraph"),
                (space, "ButtonSpace"),
                (rule, "ButtonRule"),
                (center, "ButtonCenter"),
                (blockquote, "ButtonBlockQuote"),
                (preformat, "ButtonPreformat"),
                (color, "ButtonColor"),
                (image, "ButtonImage"),
                (anchor, "ButtonAnchor"),
                (comment, "ButtonComment"),
                (table, "ButtonTable"),
                (script, "ButtonScript"),
                (css, "ButtonCss"),
                (wordwrap, "ButtonWordwrap"),
                (autocomplete, "ButtonAutocomplete"),
            };

            foreach (var button in toolStripButtons)
            {
                // A ToolStripItem's Visible also depends on its strip being shown, so when Load
                // hides tlbMain because HtmlToolBar is false, no toolbar buttons are listed.
                if (button.control.Visible)
                {
                    yield return new JintToolStripItem(button.control, button.key);
                }
            }

            var toolStripMenuItems = new (ToolStripMenuItem control, string key)[] {
                (mnuEditUndo, "MenuEditUndo"),
                (mnuEditRedo, "MenuEditRedo"),
                (mnuEditCut, "MenuEditCut"),
                (mnuEditCopy, "MenuEditCopy"),
                (mnuEditPaste, "MenuEditPaste"),
                (mnuEditSelectAll, "MenuEditSelectAll"),
                (mnuEditFindReplace, "MenuEditFindReplace"),
                (mnuGoToLine, "MenuEditGoToLine"),
                (mnuCapitalize, "MenuEditCapitalize"),
                (mnuUpperCase, "MenuEditUpperCase"),
                (mnuLowerCase, "MenuEditLowerCase"),
                (heading1, "MenuHeading1"),
                (heading2, "MenuHeading2"),
                (heading3, "MenuHeading3"),
                (heading4, "MenuHeading4"),
                (heading5, "MenuHeading5"),
                (heading6, "MenuHeading6"),
                (copy, "MenuCopyright"),
                (registered, "MenuRegistered"),
                (trade, "MenuTrademark"),
                (spacebar, "MenuSpacebar"),
                (bullet, "MenuBullet"),
                (hyphen, "MenuHyphen"),
                (euro, "MenuEuro"),
                (cent, "MenuCent"),
                (pound, "MenuPound"),
                (yen, "MenuYen"),
                (degree, "MenuDegree"),
                (multiply, "MenuMultiply"),
                (divide, "MenuDivide"),
                (quarter, "MenuQuarter"),
                (half, "MenuHalf"),
                (threequarters, "MenuThreeQuarters"),
            };

            foreach (var menuItem in toolStripMenuItems)
            {
                // Available reflects the item's own setting, so drop-down items count even while
                // their menu is closed, which Visible would not allow.
                if (menuItem.control.Available)
                { 
                    yield return new JintToolStripMenuItem(menuItem.control, menuItem.key);
                }
            }

            // The free-format drop-down is indexed by position. This relies on InitFreeFormMenu
            // having added exactly VariableCount items in order, otherwise DropDownItems[idx]
            // throws.
            ToolStripSplitButton freeFormButton = (ToolStripSplitButton) tlbMain.Items["freeform"];
            // The condition matches InitFreeFormMenu's, so the loop count equals the number of
            // items that method added.
            if (QuestionBeingEdited != null && QuestionBeingEdited.QuestionType == QuestionType.FreeFormat)
            {
                FreeFormatQuestion ffQuestion = (FreeFormatQuestion) QuestionBeingEdited;

                for (var idx = 0; idx < ffQuestion.VariableCount; idx++)
                {
                    // The script key uses the variable name, so a variable named Q1 gives
                    // "MenuFreeFormatQ1", while the item's own Name, "ffvar" plus the index, is
                    // what ffButton_Click reads.
                    yield return new JintToolStripMenuItem((ToolStripMenuItem) freeFormButton.DropDownItems[idx],
                        "MenuFreeFormat" + ffQuestion.GetVariable(idx).Name);
                }
            }
        }

        /// <summary>
        /// insertTagPair_Click splits a button's Tag at '|' into opening and closing text, while
        /// insertTag_Click inserts the Tag whole. Edit menu Tags hold the command that
        /// EditMenuItem_Click raises, and the three casing items get theirs later in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(BRASATEC.ZaldeVia.Forms.SyntaxEditorForm));
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer1 =
                new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
            ActiproSoftware.SyntaxEditor.Commands.UndoCommand undoCommand1 =
                new ActiproSoftware.SyntaxEditor.Commands.UndoCommand();
            ActiproSoftware.SyntaxEditor.Commands.RedoCommand redoCommand1 =
                new ActiproSoftware.SyntaxEditor.Commands.RedoCommand();
            ActiproSoftware.SyntaxEditor.Commands.CutToClipboardCommand cutToClipboardCommand1 =
                new ActiproSoftware.SyntaxEditor.Commands.CutToClipboardCommand();
            ActiproSoftware.SyntaxEditor.Commands.CopyToClipboardCommand copyToClipboardCommand1 =
                new ActiproSoftware.SyntaxEditor.Commands.CopyToClipboardCommand();
            ActiproSoftware.SyntaxEditor.Commands.PasteFromClipboardCommand pasteFromClipboardCommand1 =
                new ActiproSoftware.SyntaxEditor.Commands.PasteFromClipboardCommand();
            ActiproSoftware.SyntaxEditor.Commands.SelectAllCommand selectAllCommand1 =
                new ActiproSoftware.SyntaxEditor.Commands.SelectAllCommand();
            this.imgButtons = new System.Windows.Forms.ImageList(this.components);
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdLanguageSettings = new System.Windows.Forms.Button();
            this.cmdGotoLine = new System.Windows.Forms.Button();
            this.txtLineNum = new NumericTextBox();
            this.txtEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.tlbMain = new System.Windows.Forms.ToolStrip();
            this.bold = new System.Windows.Forms.ToolStripButton();
            this.italic = new System.Windows.Forms.ToolStripButton();
            this.underline = new System.Windows.Forms.ToolStripButton();
            this.heading = new System.Windows.Forms.ToolStripSplitButton();
            this.heading1 = new System.Windows.Forms.ToolStripMenuItem();
            this.heading2 = new System.Windows.Forms.ToolStripMenuItem();
            this.heading3 = new System.Windows.Forms.ToolStripMenuItem();
            this.heading4 = new System.Windows.Forms.ToolStripMenuItem();
            this.heading5 = new System.Windows.Forms.ToolStripMenuItem();
            this.heading6 = new System.Windows.Forms.ToolStripMenuItem();
            this.font = new System.Windows.Forms.ToolStripButton();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.linebreak = new System.Windows.Forms.ToolStripButton();
            this.paragraph = new System.Windows.Forms.ToolStripButton();
            this.space = new System.Windows.Forms.ToolStripButton();
            this.rule = new System.Windows.Forms.ToolStripButton();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.center = new System.Windows.Forms.ToolStripButton();
            this.blockquote = new System.Windows.Forms.ToolStripButton();
            this.preformat = new System.Windows.Forms.ToolStripButton();
            this.separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.color = new System.Windows.Forms.ToolStripButton();
            this.image = new System.Windows.Forms.ToolStripButton();
            this.separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.anchor = new System.Windows.Forms.ToolStripButton();
            this.comment = new System.Windows.Forms.ToolStripButton();
            this.specialchar = new System.Windows.Forms.ToolStripSplitButton();
            this.copy = new System.Windows.Forms.ToolStripMenuItem();
            this.registered = new System.Windows.Forms.ToolStripMenuItem();
            this.trade = new System.Windows.Forms.ToolStripMenuItem();
            this.spacebar = new System.Windows.Forms.ToolStripMenuItem();
            this.bullet = new System.Windows.Forms.ToolStripMenuItem();
            this.hyphen = new System.Windows.Forms.ToolStripMenuItem();
            this.euro = new System.Windows.Forms.ToolStripMenuItem();
            this.cent = new System.Windows.Forms.ToolStripMenuItem();
            this.pound = new System.Windows.Forms.ToolStripMenuItem();
            this.yen = new System.Windows.Forms.ToolStripMenuItem();
            this.degree = new System.Windows.Forms.ToolStripMenuItem();
            this.multiply = new System.Windows.Forms.ToolStripMenuItem();
            this.divide = new System.Windows.Forms.ToolStripMenuItem();
            this.quarter = new System.Windows.Forms.ToolStripMenuItem();
            this.half = new System.Windows.Forms.ToolStripMenuItem();
            this.threequarters = new System.Windows.Forms.ToolStripMenuItem();
            this.table = new System.Windows.Forms.ToolStripButton();
            this.separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.freeform = new System.Windows.Forms.ToolStripSplitButton();
            this.separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.script = new System.Windows.Forms.ToolStripButton();
            this.css = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.wordwrap = new System.Windows.Forms.ToolStripButton();
            this.autocomplete = new System.Windows.Forms.ToolStripButton();
            this.MainMenu1 = new System.Windows.Forms.MenuStrip();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCut = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditSeparator00 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditFindReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGoToLine = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCapitalize = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpperCase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLowerCase = new System.Windows.Forms.ToolStripMenuItem();
            this.tlbMain.SuspendLayout();
            this.MainMenu1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgButtons
            // 
            this.imgButtons.ImageStream =
                ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgButtons.ImageStream")));
            this.imgButtons.TransparentColor = System.Drawing.Color.Silver;
            this.imgButtons.Images.SetKeyName(0, "bold");
            this.imgButtons.Images.SetKeyName(1, "italic");
            this.imgButtons.Images.SetKeyName(2, "underline");
            this.imgButtons.Images.SetKeyName(3, "heading");
            this.imgButtons.Images.SetKeyName(4, "font");
            this.imgButtons.Images.SetKeyName(5, "linebreak");
            this.imgButtons.Images.SetKeyName(6, "paragraph");
            this.imgButtons.Images.SetKeyName(7, "rule");
            this.imgButtons.Images.SetKeyName(8, "center");
            this.imgButtons.Images.SetKeyName(9, "blockquote");
            this.imgButtons.Images.SetKeyName(10, "preformat");
            this.imgButtons.Images.SetKeyName(11, "color");
            this.imgButtons.Images.SetKeyName(12, "anchor");
            this.imgButtons.Images.SetKeyName(13, "image");
            this.imgButtons.Images.SetKeyName(14, "comment");
            this.imgButtons.Images.SetKeyName(15, "space");
            this.imgButtons.Images.SetKeyName(16, "specialchar");
            this.imgButtons.Images.SetKeyName(17, "table");
            this.imgButtons.Images.SetKeyName(18, "freeform");
            this.imgButtons.Images.SetKeyName(19, "script");
            this.imgButtons.Images.SetKeyName(20, "css");
            this.imgButtons.Images.SetKeyName(21, "WordWrap16.ico");
            this.imgButtons.Images.SetKeyName(22, "Link16.ico");
            this.imgButtons.Images.SetKeyName(23, "WordWrap16.png");
            this.imgButtons.Images.SetKeyName(24, "Link16.png");
            // 
            // cmdLanguageSettings
            // 
            this.cmdLanguageSettings.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top |
                                                        System.Windows.Forms.AnchorStyles.Right))));
            this.cmdLanguageSettings.AutoSize = true;
            this.cmdLanguageSettings.BackColor = System.Drawing.Color.Transparent;
            this.cmdLanguageSettings.Image = global::LighthouseStudio.Core.Properties.Resources.gear_16;
            this.cmdLanguageSettings.Location = new System.Drawing.Point(547, 0);
            this.cmdLanguageSettings.Name = "cmdLanguageSettings";
            this.cmdLanguageSettings.Size = new System.Drawing.Size(24, 24);
            this.cmdLanguageSettings.TabIndex = 9;
            this.cmdLanguageSettings.UseVisualStyleBackColor = false;
            this.cmdLanguageSettings.Click += new System.EventHandler(this.cmdLanguageSettings_Click);
            // 
            // cmdGotoLine
            // 
            this.cmdGotoLine.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom |
                                                        System.Windows.Forms.AnchorStyles.Left))));
            this.cmdGotoLine.AutoSize = true;
            this.cmdGotoLine.Location = new System.Drawing.Point(116, 436);
            this.cmdGotoLine.Margin = new System.Windows.Forms.Padding(2);
            this.cmdGotoLine.Name = "cmdGotoLine";
            this.cmdGotoLine.Size = new System.Drawing.Size(70, 23);
            this.cmdGotoLine.TabIndex = 8;
            this.cmdGotoLine.Text = "Go To Line";
            this.cmdGotoLine.UseVisualStyleBackColor = true;
            this.cmdGotoLine.Visible = false;
            this.cmdGotoLine.Click += new System.EventHandler(this.cmdGotoLine_Click);
            // 
            // txtLineNum
            // 
            this.txtLineNum.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom |
                                                        System.Windows.Forms.AnchorStyles.Left))));
            this.txtLineNum.HideSelection = false;
            this.txtLineNum.Location = new System.Drawing.Point(25, 436);
            this.txtLineNum.Margin = new System.Windows.Forms.Padding(2);
            this.txtLineNum.Name = "txtLineNum";
            this.txtLineNum.Size = new System.Drawing.Size(72, 20);
            this.txtLineNum.TabIndex = 7;
            this.txtLineNum.Visible = false;
            this.txtLineNum.WordWrap = false;
            this.txtLineNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtLineNum_KeyDown);
            // 
            // txtEditor
            // 
            this.txtEditor.AllowDrop = true;
            this.txtEditor.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top |
                                                          System.Windows.Forms.AnchorStyles.Bottom) |
                                                         System.Windows.Forms.AnchorStyles.Left) |
                                                        System.Windows.Forms.AnchorStyles.Right))));
            this.txtEditor.BracketHighlightingInclusive = true;
            this.txtEditor.BracketHighlightingVisible = true;
            this.txtEditor.CurrentLineHighlightingVisible = true;
            document1.LineModificationMarkingEnabled = true;
            document1.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
            this.txtEditor.Document = document1;
            this.txtEditor.IndicatorMarginVisible = false;
            this.txtEditor.IntelliPrompt.DropShadowEnabled = true;
            this.txtEditor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
            this.txtEditor.LineNumberMarginVisible = true;
            this.txtEditor.Location = new System.Drawing.Point(11, 48);
            this.txtEditor.Margin = new System.Windows.Forms.Padding(2);
            this.txtEditor.Name = "txtEditor";
            visualStudio2005SyntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
            this.txtEditor.Renderer = visualStudio2005SyntaxEditorRenderer1;
            this.txtEditor.SelectionMarginWidth = 15;
            this.txtEditor.Size = new System.Drawing.Size(561, 375);
            this.txtEditor.TabIndex = 2;
            this.txtEditor.VerticalScrollBarHintEnabled = true;
            this.txtEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtEditor_KeyDown);
            // 
            // cmdPreview
            // 
            this.cmdPreview.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom |
                                                        System.Windows.Forms.AnchorStyles.Right))));
            this.cmdPreview.Location = new System.Drawing.Point(229, 434);
            this.cmdPreview.Margin = new System.Windows.Forms.Padding(2);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.Size = new System.Drawing.Size(97, 25);
            this.cmdPreview.TabIndex = 3;
            this.cmdPreview.TabStop = false;
            this.cmdPreview.Text = "Preview";
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom |
                                                        System.Windows.Forms.AnchorStyles.Right))));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(459, 434);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(2);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(97, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.TabStop = false;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor =
                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom |
                                                        System.Windows.Forms.AnchorStyles.Right))));
            this.cmdOK.Location = new System.Drawing.Point(344, 434);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(2);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(97, 25);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.TabStop = false;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // tlbMain
            // 
            this.tlbMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.bold,
                this.italic,
                this.underline,
                this.heading,
                this.font,
                this.separator1,
                this.linebreak,
                this.paragraph,
                this.space,
                this.rule,
                this.separator2,
                this.center,
                this.blockquote,
                this.preformat,
                this.separator3,
                this.color,
                this.image,
                this.separator4,
                this.anchor,
                this.comment,
                this.specialchar,
                this.table,
                this.separator5,
                this.freeform,
                this.separator6,
                this.script,
                this.css,
                this.toolStripSeparator1,
                this.wordwrap,
                this.autocomplete});
            this.tlbMain.Location = new System.Drawing.Point(0, 24);
            this.tlbMain.Name = "tlbMain";
            this.tlbMain.Padding = new System.Windows.Forms.Padding(15, 0, 1, 5);
            this.tlbMain.Size = new System.Drawing.Size(583, 28);
            this.tlbMain.TabIndex = 1;
            // 
            // bold
            // 
            this.bold.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bold.Name = "bold";
            this.bold.Size = new System.Drawing.Size(23, 20);
            this.bold.Tag = "<b>|</b>";
            this.bold.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.bold.ToolTipText = "Bold";
            this.bold.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // italic
            // 
            this.italic.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.italic.Name = "italic";
            this.italic.Size = new System.Drawing.Size(23, 20);
            this.italic.Tag = "<i>|</i>";
            this.italic.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.italic.ToolTipText = "Italic";
            this.italic.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // underline
            // 
            this.underline.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.underline.Name = "underline";
            this.underline.Size = new System.Drawing.Size(23, 20);
            this.underline.Tag = "<u>|</u>";
            this.underline.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.underline.ToolTipText = "Underline";
            this.underline.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // heading
            // 
            this.heading.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.heading1,
                this.heading2,
                this.heading3,
                this.heading4,
                this.heading5,
                this.heading6});
            this.heading.Name = "heading";
            this.heading.Size = new System.Drawing.Size(16, 20);
            this.heading.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.heading.ToolTipText = "Heading";
            // 
            // heading1
            // 
            this.heading1.Name = "heading1";
            this.heading1.Size = new System.Drawing.Size(128, 22);
            this.heading1.Tag = "<h1>|</h1>";
            this.heading1.Text = "Heading 1";
            this.heading1.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // heading2
            // 
            this.heading2.Name = "heading2";
            this.heading2.Size = new System.Drawing.Size(128, 22);
            this.heading2.Tag = "<h2>|</h2>";
            this.heading2.Text = "Heading 2";
            this.heading2.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // heading3
            // 
            this.heading3.Name = "heading3";
            this.heading3.Size = new System.Drawing.Size(128, 22);
            this.heading3.Tag = "<h3>|</h3>";
            this.heading3.Text = "Heading 3";
            this.heading3.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // heading4
            // 
            this.heading4.Name = "heading4";
            this.heading4.Size = new System.Drawing.Size(128, 22);
            this.heading4.Tag = "<h4>|</h4>";
            this.heading4.Text = "Heading 4";
            this.heading4.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // heading5
            // 
            this.heading5.Name = "heading5";
            this.heading5.Size = new System.Drawing.Size(128, 22);
            this.heading5.Tag = "<h5>|</h5>";
            this.heading5.Text = "Heading 5";
            this.heading5.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // heading6
            // 
            this.heading6.Name = "heading6";
            this.heading6.Size = new System.Drawing.Size(128, 22);
            this.heading6.Tag = "<h6>|</h6>";
            this.heading6.Text = "Heading 6";
            this.heading6.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // font
            // 
            this.font.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.font.Name = "font";
            this.font.Size = new System.Drawing.Size(23, 20);
            this.font.Tag = "<font size=\"\" color=\"\">|</font>";
            this.font.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.font.ToolTipText = "Font";
            this.font.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(6, 23);
            // 
            // linebreak
            // 
            this.linebreak.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.linebreak.Name = "linebreak";
            this.linebreak.Size = new System.Drawing.Size(23, 20);
            this.linebreak.Tag = "<br />";
            this.linebreak.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.linebreak.ToolTipText = "Break";
            this.linebreak.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // paragraph
            // 
            this.paragraph.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.paragraph.Name = "paragraph";
            this.paragraph.Size = new System.Drawing.Size(23, 20);
            this.paragraph.Tag = "<p>|</p>";
            this.paragraph.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.paragraph.ToolTipText = "Paragraph";
            this.paragraph.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // space
            // 
            this.space.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.space.Name = "space";
            this.space.Size = new System.Drawing.Size(23, 20);
            this.space.Tag = "&nbsp;";
            this.space.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.space.ToolTipText = "Non Breaking Space";
            this.space.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // rule
            // 
            this.rule.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.rule.Name = "rule";
            this.rule.Size = new System.Drawing.Size(23, 20);
            this.rule.Tag = "<hr>";
            this.rule.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.rule.ToolTipText = "Horizontal Rule";
            this.rule.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Size = new System.Drawing.Size(6, 23);
            // 
            // center
            // 
            this.center.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.center.Name = "center";
            this.center.Size = new System.Drawing.Size(23, 20);
            this.center.Tag = "<center>|</center>";
            this.center.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.center.ToolTipText = "Center";
            this.center.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // blockquote
            // 
            this.blockquote.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.blockquote.Name = "blockquote";
            this.blockquote.Size = new System.Drawing.Size(23, 20);
            this.blockquote.Tag = "<blockquote>|</blockquote>";
            this.blockquote.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.blockquote.ToolTipText = "Block Quote";
            this.blockquote.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // preformat
            // 
            this.preformat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.preformat.Name = "preformat";
            this.preformat.Size = new System.Drawing.Size(23, 20);
            this.preformat.Tag = "<pre>|</pre>";
            this.preformat.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.preformat.ToolTipText = "Preformat";
            this.preformat.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Size = new System.Drawing.Size(6, 23);
            // 
            // color
            // 
            this.color.Image = global::LighthouseStudio.Core.Properties.Resources.color_16;
            this.color.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.color.Name = "color";
            this.color.Size = new System.Drawing.Size(23, 20);
            this.color.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.color.ToolTipText = "Color";
            this.color.Click += new System.EventHandler(this.color_Click);
            // 
            // image
            // 
            this.image.Image = global::LighthouseStudio.Core.Properties.Resources.camera_16;
            this.image.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.image.Name = "image";
            this.image.Size = new System.Drawing.Size(23, 20);
            this.image.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.image.ToolTipText = "Image";
            this.image.Click += new System.EventHandler(this.image_Click);
            // 
            // separator4
            // 
            this.separator4.Name = "separator4";
            this.separator4.Size = new System.Drawing.Size(6, 23);
            // 
            // anchor
            // 
            this.anchor.Image = global::LighthouseStudio.Core.Properties.Resources.link_16;
            this.anchor.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.anchor.Name = "anchor";
            this.anchor.Size = new System.Drawing.Size(23, 20);
            this.anchor.Tag = "<a href=\"\">|</a>";
            this.anchor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.anchor.ToolTipText = "Anchor";
            this.anchor.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // comment
            // 
            this.comment.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.comment.Name = "comment";
            this.comment.Size = new System.Drawing.Size(23, 20);
            this.comment.Tag = "<!-- | -->";
            this.comment.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.comment.ToolTipText = "Comment";
            this.comment.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // specialchar
            // 
            this.specialchar.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.copy,
                this.registered,
                this.trade,
                this.spacebar,
                this.bullet,
                this.hyphen,
                this.euro,
                this.cent,
                this.pound,
                this.yen,
                this.degree,
                this.multiply,
                this.divide,
                this.quarter,
                this.half,
                this.threequarters});
            this.specialchar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.specialchar.Name = "specialchar";
            this.specialchar.Size = new System.Drawing.Size(16, 20);
            this.specialchar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.specialchar.ToolTipText = "Special Character";
            // 
            // copy
            // 
            this.copy.Name = "copy";
            this.copy.Size = new System.Drawing.Size(113, 22);
            this.copy.Tag = "&copy;";
            this.copy.Text = "©";
            this.copy.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // registered
            // 
            this.registered.Name = "registered";
            this.registered.Size = new System.Drawing.Size(113, 22);
            this.registered.Tag = "&reg;";
            this.registered.Text = "®";
            this.registered.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // trade
            // 
            this.trade.Name = "trade";
            this.trade.Size = new System.Drawing.Size(113, 22);
            this.trade.Tag = "&#153;";
            this.trade.Text = "™";
            this.trade.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // spacebar
            // 
            this.spacebar.Name = "spacebar";
            this.spacebar.Size = new System.Drawing.Size(113, 22);
            this.spacebar.Tag = "&nbsp;";
            this.spacebar.Text = "[space]";
            this.spacebar.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // bullet
            // 
            this.bullet.Name = "bullet";
            this.bullet.Size = new System.Drawing.Size(113, 22);
            this.bullet.Tag = "&#149;";
            this.bullet.Text = "•";
            this.bullet.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // hyphen
            // 
            this.hyphen.Name = "hyphen";
            this.hyphen.Size = new System.Drawing.Size(113, 22);
            this.hyphen.Tag = "&#151;";
            this.hyphen.Text = "—";
            this.hyphen.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // euro
            // 
            this.euro.Name = "euro";
            this.euro.Size = new System.Drawing.Size(113, 22);
            this.euro.Tag = "&euro;";
            this.euro.Text = "€";
            this.euro.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // cent
            // 
            this.cent.Name = "cent";
            this.cent.Size = new System.Drawing.Size(113, 22);
            this.cent.Tag = "&cent;";
            this.cent.Text = "¢";
            this.cent.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // pound
            // 
            this.pound.Name = "pound";
            this.pound.Size = new System.Drawing.Size(113, 22);
            this.pound.Tag = "&pound;";
            this.pound.Text = "£";
            this.pound.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // yen
            // 
            this.yen.Name = "yen";
            this.yen.Size = new System.Drawing.Size(113, 22);
            this.yen.Tag = "&yen;";
            this.yen.Text = "¥";
            this.yen.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // degree
            // 
            this.degree.Name = "degree";
            this.degree.Size = new System.Drawing.Size(113, 22);
            this.degree.Tag = "&deg;";
            this.degree.Text = "°";
            this.degree.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // multiply
            // 
            this.multiply.Name = "multiply";
            this.multiply.Size = new System.Drawing.Size(113, 22);
            this.multiply.Tag = "&times;";
            this.multiply.Text = "×";
            this.multiply.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // divide
            // 
            this.divide.Name = "divide";
            this.divide.Size = new System.Drawing.Size(113, 22);
            this.divide.Tag = "&divide;";
            this.divide.Text = "÷";
            this.divide.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // quarter
            // 
            this.quarter.Name = "quarter";
            this.quarter.Size = new System.Drawing.Size(113, 22);
            this.quarter.Tag = "&frac14;";
            this.quarter.Text = "¼";
            this.quarter.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // half
            // 
            this.half.Name = "half";
            this.half.Size = new System.Drawing.Size(113, 22);
            this.half.Tag = "&frac12;";
            this.half.Text = "½";
            this.half.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // threequarters
            // 
            this.threequarters.Name = "threequarters";
            this.threequarters.Size = new System.Drawing.Size(113, 22);
            this.threequarters.Tag = "&frac34;";
            this.threequarters.Text = "¾";
            this.threequarters.Click += new System.EventHandler(this.insertTag_Click);
            // 
            // table
            // 
            this.table.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.table.Name = "table";
            this.table.Size = new System.Drawing.Size(23, 20);
            this.table.Tag = "";
            this.table.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.table.ToolTipText = "Table";
            this.table.Click += new System.EventHandler(this.table_Click);
            // 
            // separator5
            // 
            this.separator5.Name = "separator5";
            this.separator5.Size = new System.Drawing.Size(6, 23);
            // 
            // freeform
            // 
            this.freeform.Name = "freeform";
            this.freeform.Size = new System.Drawing.Size(16, 20);
            this.freeform.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.freeform.ToolTipText = "Free Format Controls";
            // 
            // separator6
            // 
            this.separator6.Name = "separator6";
            this.separator6.Size = new System.Drawing.Size(6, 23);
            // 
            // script
            // 
            this.script.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_edit_16;
            this.script.Name = "script";
            this.script.Size = new System.Drawing.Size(23, 20);
            this.script.Tag = "<script type=\"text/javascript\">\r\n|\r\n</script>";
            this.script.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.script.ToolTipText = "JavaScript";
            this.script.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // css
            // 
            this.css.Name = "css";
            this.css.Size = new System.Drawing.Size(23, 20);
            this.css.Tag = "<style type=\"text/css\">\r\n|\r\n</style>";
            this.css.ToolTipText = "CSS";
            this.css.Click += new System.EventHandler(this.insertTagPair_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // wordwrap
            // 
            this.wordwrap.CheckOnClick = true;
            this.wordwrap.Image = ((System.Drawing.Image)(resources.GetObject("wordwrap.Image")));
            this.wordwrap.Name = "wordwrap";
            this.wordwrap.Size = new System.Drawing.Size(23, 20);
            this.wordwrap.Tag = "";
            this.wordwrap.ToolTipText = "Word Wrap";
            this.wordwrap.Click += new System.EventHandler(this.toggleWordwrap);
            // 
            // autocomplete
            // 
            this.autocomplete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.autocomplete.Image = ((System.Drawing.Image)(resources.GetObject("autocomplete.Image")));
            this.autocomplete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autocomplete.Name = "autocomplete";
            this.autocomplete.Size = new System.Drawing.Size(23, 20);
            this.autocomplete.ToolTipText = "Toggle Autocomplete HTML End Tags";
            this.autocomplete.Click += new System.EventHandler(this.toggleAutocompleteEndTags);
            // 
            // MainMenu1
            // 
            this.MainMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuEdit});
            this.MainMenu1.Location = new System.Drawing.Point(0, 0);
            this.MainMenu1.Name = "MainMenu1";
            this.MainMenu1.Size = new System.Drawing.Size(583, 24);
            this.MainMenu1.TabIndex = 0;
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuEditUndo,
                this.mnuEditRedo,
                this.mnuEditCut,
                this.mnuEditCopy,
                this.mnuEditPaste,
                this.mnuEditSelectAll,
                this.mnuEditSeparator00,
                this.mnuEditFindReplace,
                this.mnuGoToLine,
                this.mnuCapitalize,
                this.mnuUpperCase,
                this.mnuLowerCase});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(39, 20);
            this.mnuEdit.Text = "&Edit";
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // 
            // mnuEditUndo
            // 
            this.mnuEditUndo.Name = "mnuEditUndo";
            this.mnuEditUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                           System.Windows.Forms.Keys.Z)));
            this.mnuEditUndo.Size = new System.Drawing.Size(192, 22);
            this.mnuEditUndo.Tag = undoCommand1;
            this.mnuEditUndo.Text = "&Undo";
            this.mnuEditUndo.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuEditRedo
            // 
            this.mnuEditRedo.Name = "mnuEditRedo";
            this.mnuEditRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                           System.Windows.Forms.Keys.Y)));
            this.mnuEditRedo.Size = new System.Drawing.Size(192, 22);
            this.mnuEditRedo.Tag = redoCommand1;
            this.mnuEditRedo.Text = "&Redo";
            this.mnuEditRedo.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuEditCut
            // 
            this.mnuEditCut.Name = "mnuEditCut";
            this.mnuEditCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                          System.Windows.Forms.Keys.X)));
            this.mnuEditCut.Size = new System.Drawing.Size(192, 22);
            this.mnuEditCut.Tag = cutToClipboardCommand1;
            this.mnuEditCut.Text = "Cu&t";
            this.mnuEditCut.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuEditCopy
            // 
            this.mnuEditCopy.Name = "mnuEditCopy";
            this.mnuEditCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                           System.Windows.Forms.Keys.C)));
            this.mnuEditCopy.Size = new System.Drawing.Size(192, 22);
            this.mnuEditCopy.Tag = copyToClipboardCommand1;
            this.mnuEditCopy.Text = "Co&py";
            this.mnuEditCopy.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuEditPaste
            // 
            this.mnuEditPaste.Name = "mnuEditPaste";
            this.mnuEditPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                            System.Windows.Forms.Keys.V)));
            this.mnuEditPaste.Size = new System.Drawing.Size(192, 22);
            this.mnuEditPaste.Tag = pasteFromClipboardCommand1;
            this.mnuEditPaste.Text = "&Paste";
            this.mnuEditPaste.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuEditSelectAll
            // 
            this.mnuEditSelectAll.Name = "mnuEditSelectAll";
            this.mnuEditSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                                System.Windows.Forms.Keys.A)));
            this.mnuEditSelectAll.Size = new System.Drawing.Size(192, 22);
            this.mnuEditSelectAll.Tag = selectAllCommand1;
            this.mnuEditSelectAll.Text = "Select &All";
            this.mnuEditSelectAll.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuEditSeparator00
            // 
            this.mnuEditSeparator00.Name = "mnuEditSeparator00";
            this.mnuEditSeparator00.Size = new System.Drawing.Size(189, 6);
            // 
            // mnuEditFindReplace
            // 
            this.mnuEditFindReplace.Name = "mnuEditFindReplace";
            this.mnuEditFindReplace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                                  System.Windows.Forms.Keys.F)));
            this.mnuEditFindReplace.Size = new System.Drawing.Size(192, 22);
            this.mnuEditFindReplace.Text = "&Find/Replace...";
            this.mnuEditFindReplace.Click += new System.EventHandler(this.mnuEditFindReplace_Click);
            // 
            // mnuGoToLine
            // 
            this.mnuGoToLine.Name = "mnuGoToLine";
            this.mnuGoToLine.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control |
                                                                           System.Windows.Forms.Keys.G)));
            this.mnuGoToLine.Size = new System.Drawing.Size(192, 22);
            this.mnuGoToLine.Text = "&Go To Line";
            this.mnuGoToLine.Click += new System.EventHandler(this.mnuGoToLine_Click);
            // 
            // mnuCapitalize
            // 
            this.mnuCapitalize.Name = "mnuCapitalize";
            this.mnuCapitalize.Size = new System.Drawing.Size(192, 22);
            this.mnuCapitalize.Text = "&Capitalize";
            this.mnuCapitalize.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuUpperCase
            // 
            this.mnuUpperCase.Name = "mnuUpperCase";
            this.mnuUpperCase.Size = new System.Drawing.Size(192, 22);
            this.mnuUpperCase.Text = "&UpperCase";
            this.mnuUpperCase.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // mnuLowerCase
            // 
            this.mnuLowerCase.Name = "mnuLowerCase";
            this.mnuLowerCase.Size = new System.Drawing.Size(192, 22);
            this.mnuLowerCase.Text = "&LowerCase";
            this.mnuLowerCase.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // SyntaxEditorForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(583, 468);
            this.Controls.Add(this.cmdLanguageSettings);
            this.Controls.Add(this.cmdGotoLine);
            this.Controls.Add(this.txtLineNum);
            this.Controls.Add(this.txtEditor);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tlbMain);
            this.Controls.Add(this.MainMenu1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "SyntaxEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text Editor";
            this.Load += new System.EventHandler(this.SyntaxEditorForm_Load);
            this.HelpRequested +=
                new System.Windows.Forms.HelpEventHandler(this.SyntaxEditorForm_HelpRequested);
            this.tlbMain.ResumeLayout(false);
            this.tlbMain.PerformLayout();
            this.MainMenu1.ResumeLayout(false);
            this.MainMenu1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Both overloads return the inherited Form.ShowDialog result unchanged, so interface
        /// callers get the same modal behaviour.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns the form's Name, set to "SyntaxEditorForm" in InitializeComponent, which
        /// toggleAutocompleteEndTags also uses as its settings key prefix.
        /// </summary>
        string IJintControlProvider.Name => Name;
    }
}
