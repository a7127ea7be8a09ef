// Stand-in for FarPoint Spread's cell-editor contract (FarPoint.Win.Spread.CellType.IEditor), its
// grid lines (GridLine, GridLineType) and its EnhancedInterfaceRenderer. The grid lines are shown by
// the stand-in grid; the renderer is a plain stand-in that holds its colour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public enum GridLineType
    {
        None,
        Flat,
        Raised,
        Lowered,
    }

    /// <summary>
    /// The lines drawn between the cells of a sheet, in one direction.
    /// </summary>
    public class GridLine
    {
        public GridLine(GridLineType type)
        {
            Type = type;
        }

        public GridLineType Type { get; }
    }

    /// <summary>
    /// Plain stand-in for the enhanced look of the grid's scroll bars, tabs and gray area.
    /// </summary>
    public class EnhancedInterfaceRenderer
    {
        public Color GrayAreaColor { get; set; } = SystemColors.AppWorkspace;
    }
}

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>
    /// The editor a cell uses while it is being edited.
    /// </summary>
    public interface IEditor
    {
        event EventHandler EditingCanceled;

        event EventHandler EditingStopped;

        Control GetEditorControl(Appearance appearance, float zoomFactor);

        object GetEditorValue();

        void SetEditorValue(object value);

        void ShowSubEditor();

        void StartEditing(EventArgs e, bool selectAll, bool autoClipboard);

        void CancelEditing();

        bool StopEditing();

        bool IsReservedKey(KeyEventArgs e);

        object IsReservedLocation(Graphics g, int x, int y, Rectangle rc, Appearance appearance, object value, float zoomFactor);

        bool IsValid(object value);

        Cursor GetReservedCursor(object o);

        Size GetPreferredSize(Control editor);
    }
}
