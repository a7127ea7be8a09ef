/*
 * Lets a FarPoint Spread cell be edited in an Actipro SyntaxEditor in two ways. SyntaxCellEditor
 * implements IEditor around one static single-line SyntaxEditor that all its instances share, so
 * setting Language through any instance sets it for all. SyntaxCellType derives from BaseCellType
 * and owns one editor per instance, using it both to edit and to paint: PaintCell loads the cell
 * value into the editor and draws the editor into the cell as an image. Values pass in and out as
 * text.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.WinUICore;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

using BRASATEC.ZaldeVia.Modules;
using Appearance = FarPoint.Win.Spread.Appearance;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Marked serializable, but the serialization constructor and GetObjectData store and restore
    /// nothing, and the editor is static, so a deserialized instance simply uses the shared editor.
    /// </summary>
    [Serializable]
    public class SyntaxCellEditor : ISerializable, IEditor
    {
        public SyntaxCellEditor()
        {
        }
        public SyntaxCellEditor(SerializationInfo info, StreamingContext context)
        {

        }
        public ActiproSoftware.SyntaxEditor.SyntaxLanguage Language
        {
            get
            {
                return m_oEditor.Document.Language;
            }
            set
            {
                m_oEditor.Document.Language = value;
            }
        }
        /// <summary>
        /// Static, so every SyntaxCellEditor hands the grid this same control with its text,
        /// selection and language.
        /// </summary>
        [NonSerialized]
        private static readonly SyntaxEditor m_oEditor = new SyntaxEditor
        {
            Document = { Multiline = false },
            BracketHighlightingInclusive = true,
            BracketHighlightingVisible = true,
            IndicatorMarginVisible = false,
            SelectionMarginWidth = 0,
            ScrollBarType = ScrollBarType.Horizontal | ScrollBarType.Vertical
        };
        /// <summary>
        /// Appearance and zoom are ignored; the shared editor is returned every time.
        /// </summary>
        public Control GetEditorControl(Appearance appearance, float zoomFactor)
        {
            return m_oEditor;
        }
        public object GetEditorValue()
        {
            return m_oEditor.Text;
        }
        public void ShowSubEditor()
        {
        }
        public void SetEditorValue(object value)
        {
            // null clears the editor; any other value is shown through ToString.
            if (value == null)
            {
                m_oEditor.ResetText();
                return;
            }
            m_oEditor.Text = value.ToString();
        }
        public void StartEditing(EventArgs e, bool selectAll, bool autoClipboard)
        {
            if (selectAll)
            {
                m_oEditor.SelectedView.Selection.SelectAll();
            }
            // When a key press starts the edit and NativeMethods.KeyToChar gives a non-zero
            // character for it, that character replaces the selection, so the starting keystroke
            // is typed into the editor; after selectAll it replaces the whole text.
            if (e is KeyEventArgs ev && NativeMethods.KeyToChar((uint)ev.KeyValue) != '\0')
            {
                m_oEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.Typing, NativeMethods.KeyToChar((uint)ev.KeyValue).ToString());
            }
        }
        public event EventHandler EditingCanceled;
        public event EventHandler EditingStopped;
        public void CancelEditing()
        {
            EditingCanceled(m_oEditor, EventArgs.Empty);
        }
        /// <summary>
        /// Returns true only when a handler is attached, raising EditingStopped with the editor as
        /// sender.
        /// </summary>
        public bool StopEditing()
        {
            if (EditingStopped != null)
            {
                EditingStopped(m_oEditor, EventArgs.Empty);
                return true;
            }
            return false;
        }
        /// <summary>
        /// No key is reserved and every value is accepted, so the grid handles all keys and no edit
        /// is rejected here.
        /// </summary>
        public bool IsReservedKey(KeyEventArgs e)
        {
            return false;
        }
        public object IsReservedLocation(Graphics g, int x, int y, Rectangle rc, Appearance appearance, object value, float zoomFactor)
        {
            return null;
        }
        public bool IsValid(object value)
        {
            return true;
        }
        public Cursor GetReservedCursor(object o)
        {
            return null;
        }
        /// <summary>
        /// The preferred size is just the editor's current size.
        /// </summary>
        public Size GetPreferredSize(Control editor)
        {
            return editor.Size;
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }
    }
    internal class SyntaxCellType : BaseCellType
    {
        /// <summary>
        /// Each SyntaxCellType owns its editor, set up like SyntaxCellEditor's shared one: single
        /// line, bracket highlighting on, no indicator or selection margin.
        /// </summary>
        private readonly SyntaxEditor m_oEditor = new SyntaxEditor
        {
            Document = { Multiline = false },
            BracketHighlightingInclusive = true,
            BracketHighlightingVisible = true,
            IndicatorMarginVisible = false,
            SelectionMarginWidth = 0,
            ScrollBarType = ScrollBarType.Horizontal | ScrollBarType.Vertical
        };
        public ActiproSoftware.SyntaxEditor.SyntaxLanguage Language
        {
            get
            {
                return m_oEditor.Document.Language;
            }
            set
            {
                m_oEditor.Document.Language = value;
            }
        }
        /// <summary>
        /// The same editor serves for editing and, in PaintCell, for painting every cell of this
        /// type.
        /// </summary>
        public override Control GetEditorControl(Appearance appearance, float zoomFactor)
        {
            return m_oEditor;
        }
        public override object GetEditorValue()
        {
            return m_oEditor.Text;
        }
        public override void ShowSubEditor()
        {
        }
        public override void SetEditorValue(object value)
        {
            if (value == null)
            {
                m_oEditor.ResetText();
                return;
            }
            m_oEditor.Text = value.ToString();
        }
        /// <summary>
        /// Returns the given size unchanged after letting the editor measure itself within it.
        /// </summary>
        public override Size GetPreferredSize(Graphics g, Size size, Appearance appearance, object value, float zoomFactor)
        {
            ((UIControl)m_oEditor).Measure(g, size);
            return size;
        }
        public override void PaintCell(Graphics g, Rectangle r, Appearance appearance, object value, bool isSelected, bool isLocked, float zoomFactor)
        {
            // The editor is rendered into a bitmap 5 pixels narrower and shorter than the cell,
            // and DrawImage then stretches it to fill r.
            Bitmap bmp = new Bitmap(r.Width - 5, r.Height - 5);
            // The cell's value is drawn, but not while the grid hosts the editor to edit a cell,
            // whose text painting another cell would replace.
            if (m_oEditor.Parent == null)
            {
                SetEditorValue(value);
            }
            m_oEditor.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            g.DrawImage(bmp, r);
        }
        /// <summary>
        /// Text of this type may spill into neighbouring cells, and neighbouring text may spill
        /// into it.
        /// </summary>
        public override bool CanOverflow()
        {
            return true;
        }
        public override bool CanBeOverflown()
        {
            return true;
        }
        public override string Format(object o)
        {
            // null formats as an empty string and Parse hands text back unchanged, so the stored
            // value is the string typed.
            if (o != null)
            {
                return o.ToString();
            }
            return "";
        }
        public override object Parse(string s)
        {
            return s;
        }
    }
}
