/*
 * Exposes an Actipro SyntaxEditor to Jint scripts as a text box, with its selection start,
 * selection length and text. Every access is wrapped in InvokeIfRequired. A setter does nothing
 * while the editor is disabled; otherwise it focuses the editor and calls DoEvents before making
 * the change.
 */
using System.Text;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.LighthouseStudio.Classes.JintClasses
{
    public class JintWinFormsSyntaxEditor : BaseJintWinFormsControl<SyntaxEditor>
    {
        public JintWinFormsSyntaxEditor(SyntaxEditor editor, string key = null)
        {
            Initialize(editor, key);
        }
        /// <summary>
        /// Reports the TEXTBOX type, so this editor appears to scripts and in the inspect report as
        /// a plain text box.
        /// </summary>
        public override EJintControlType Type { get { return EJintControlType.TEXTBOX; } }

        /// <summary>
        /// The getter returns the selection's FirstOffset. The setter moves only StartOffset and
        /// leaves the end offset where it was.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.SelectedView.Selection.FirstOffset;
                });
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (!Control.Enabled)
                        return;
                    Control.Focus();
                    System.Windows.Forms.Application.DoEvents();
                    Control.SelectedView.Selection.StartOffset = value;
                });
            }
        }

        /// <summary>
        /// Length is read from the current selection. The setter keeps the start and moves the end.
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.SelectedView.Selection.Length;
                });
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (!Control.Enabled)
                        return;
                    Control.Focus();
                    System.Windows.Forms.Application.DoEvents();
                    // FirstOffset is read before either offset is written, so the new range begins
                    // where the old one did. For example, with FirstOffset 10, setting 5 selects
                    // offsets 10 to 15.
                    int firstOffset = Control.SelectedView.Selection.FirstOffset;
                    Control.SelectedView.Selection.StartOffset = firstOffset;
                    Control.SelectedView.Selection.EndOffset = firstOffset + value;
                });
            }
        }

        /// <summary>
        /// Setting Text replaces the whole content of the editor.
        /// </summary>
        public string Text
        {
            get
            {
                return Control.InvokeIfRequired(() =>
                {
                    return Control.Text;
                });
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (!Control.Enabled)
                        return;
                    Control.Focus();
                    System.Windows.Forms.Application.DoEvents();
                    Control.Text = value;
                });
            }
        }

        /// <summary>
        /// Lists the scripting members under TextBox("key"), which matches the TEXTBOX type
        /// reported above.
        /// </summary>
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"TextBox(\"{Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        SelectionStart - int: Get or set the starting point of text selected in the control");
            builder.AppendLine($"        SelectionLength - int: Get or set the number of characters selected in the control");
            builder.AppendLine($"        Text - string: Get or set the text in the control");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
        }
    }
}
