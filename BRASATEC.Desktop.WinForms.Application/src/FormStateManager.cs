/*
 * Keeps one saved window state and size per form, keyed by the form's Name, and puts it back when
 * the form is shown again. Attach wires Load to Restore and FormClosed to Save, so geometry taken
 * on close is applied on the next load. XmlStateInfo exposes the same dictionary as an array, so
 * XmlSerializer can write out and read back every entry at once. Restore pulls an off-screen
 * rectangle back onto the nearest monitor before applying it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.WinForms.Application
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class FormStateManager : IFormStateManager
    {
        #region Supporting types
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public class StateInfo
        {
            public string Name { set; get; }
            public FormWindowState WindowState { set; get; }
            public int X { get; set; }
            public int Y { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Keyed by Form.Name, so two forms with the same Name share, and overwrite, one entry.
        /// </summary>
        private readonly Dictionary<string, StateInfo> _stateInfo = new Dictionary<string, StateInfo>();
        #endregion

        #region Public properties
        [XmlElement("StateInfo")]
        public FormStateManager.StateInfo[] XmlStateInfo
        {
            get { return _stateInfo.Values.ToArray(); }
            set
            {
                // Clearing first makes a deserialized array replace the current entries instead of
                // merging; a null array leaves the manager empty, and a later entry with a
                // repeated Name wins.
                _stateInfo.Clear();
                if (value != null)
                {
                    foreach (var stateInfo in value)
                    {
                        _stateInfo[stateInfo.Name] = stateInfo;
                    }
                }
            }
        }
        #endregion

        public void Attach(Form frm)
        {
            frm.Load += (sender, e) => Restore(frm);
            frm.FormClosed += (sender, e) => Save(frm);
        }

        public void Save(Form frm)
        {
            var stateInfo = new StateInfo { Name = frm.Name, WindowState = frm.WindowState };
            // When minimized or maximized, Location and Size describe that state, so RestoreBounds
            // is taken to keep the normal rectangle; the state itself is stored in WindowState and
            // reapplied by Restore.
            if (frm.WindowState != FormWindowState.Normal)
            {
                stateInfo.X = frm.RestoreBounds.X;
                stateInfo.Y = frm.RestoreBounds.Y;
                stateInfo.Width = frm.RestoreBounds.Width;
                stateInfo.Height = frm.RestoreBounds.Height;
            }
            else
            {
                stateInfo.X = frm.Location.X;
                stateInfo.Y = frm.Location.Y;
                stateInfo.Width = frm.Width;
                stateInfo.Height = frm.Height;
            }

            _stateInfo[frm.Name] = stateInfo;
        }

        public bool Restore(Form frm)
        {
            StateInfo state;
            if (!_stateInfo.TryGetValue(frm.Name, out state))
            {
                return false;
            }

            var savedBounds = new Rectangle(state.X, state.Y, state.Width, state.Height);

            // Force form to be within the visible screen area.  The Form class itself doesn't do this if set to FormStartPosition.Manual
            var fIsVisible = Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(savedBounds));
            // True when the saved rectangle touches no screen's working area, for example after a
            // monitor was removed.
            if (!fIsVisible)
            {
                var corner = new Point(savedBounds.X, savedBounds.Y);
                // Ranks working areas by squared distance from the saved top-left corner, with dx
                // or dy zero when the corner lies within that axis; for corner (-500,100) and an
                // area 0..1920 by 0..1040, dx = 500, dy = 0, giving 250000.
                var screenBounds = Screen.AllScreens.OrderBy(s =>
                {
                    var wa = s.WorkingArea;
                    var dx = System.Math.Max(0, System.Math.Max(wa.Left - corner.X, corner.X - wa.Right));
                    var dy = System.Math.Max(0, System.Math.Max(wa.Top - corner.Y, corner.Y - wa.Bottom));
                    return dx * dx + dy * dy;
                }).First().WorkingArea;

                // Max pushes the edge onto the screen and Min then keeps the far edge inside;
                // X=-500, Width=800 on 0..1920 gives Min(0, 1120) = 0. Min is applied last, so a
                // window wider than the area ends up left of its left edge.
                int left = System.Math.Min(System.Math.Max(screenBounds.Left, savedBounds.X), screenBounds.Right - savedBounds.Width);
                int top = System.Math.Min(System.Math.Max(screenBounds.Top, savedBounds.Y), screenBounds.Bottom - savedBounds.Height);
                savedBounds = new Rectangle(left, top, savedBounds.Width, savedBounds.Height);
            }

            // Manual makes the form keep the Bounds set here instead of placing itself.
            frm.StartPosition = FormStartPosition.Manual;
            frm.Bounds = savedBounds;
            // Bounds are set while the form is still in its current state, and WindowState is
            // applied after them.
            frm.WindowState = state.WindowState;

            return true;
        }
    }
}
