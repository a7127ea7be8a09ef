using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;



namespace BRASATEC.Application
{
    /// <summary>
    /// Represents an object that provides services for saving and restoring the state of a Windows Form.
    /// </summary>
    public class FormStateManager : IFormStateManager
    {
        #region XML Serialization Classes

        /// <summary>
        /// Represents the state of a Windows Form, used for serialization of the form.
        /// </summary>
        public class StateInfo
        {
            #region Properties

            public string Name
            {
                get;
                set;
            }

            public FormWindowState WindowState
            {
                get;
                set;
            }

            public int X
            {
                get;
                set;
            }

            public int Y
            {
                get;
                set;
            }

            public int Width
            {
                get;
                set;
            }

            public int Height
            {
                get;
                set;
            }

            #endregion
        }

        /// <summary>
        /// Serializer entry point: reading it snapshots the dictionary, and assigning it replaces
        /// every saved state, with a later entry overwriting an earlier one of the same name.
        /// </summary>
        [XmlElement("StateInfo")]
        public StateInfo[] XmlStateInfo
        {
            get
            {
                return _stateInfo.Values.ToArray();
            }
            set
            {
                // Assigning null leaves the manager empty rather than keeping old entries.
                _stateInfo.Clear();

                if (value != null)
                {
                    foreach (var si in value)
                    {
                        _stateInfo[si.Name] = si;
                    }
                }
            }
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// States are keyed by Form.Name, so two forms sharing a name share one saved state.
        /// </summary>
        private Dictionary<string, StateInfo> _stateInfo = new Dictionary<string, StateInfo>();

        #endregion

        #region Member Functions

        /// <summary>
        /// Attaches the state manager to a Windows Form.  Form state will automatically be saved or restored.
        /// </summary>
        /// <param name="frm"></param>
        public void Attach(Form frm)
        {
            // Restore runs on Load, before the form is first shown; Save runs on FormClosed, after
            // the user is done with it.
            frm.Load += (sender, e) => Restore(frm);
            frm.FormClosed += (sender, e) => Save(frm);
        }

        /// <summary>
        /// Saves the state of a Windows Form.  Form state will not be restored until Restore is called.
        /// </summary>
        /// <param name="frm"></param>
        public void Save(Form frm)
        {
            var state = new StateInfo { Name = frm.Name, WindowState = frm.WindowState };

            // When minimized or maximized, Location and Size describe that state, so RestoreBounds
            // holds the normal-window rectangle needed to reopen correctly.
            if (frm.WindowState != FormWindowState.Normal)
            {
                state.X = frm.RestoreBounds.X;
                state.Y = frm.RestoreBounds.Y;
                state.Width = frm.RestoreBounds.Width;
                state.Height = frm.RestoreBounds.Height;
            }
            else
            {
                state.X = frm.Location.X;
                state.Y = frm.Location.Y;
                state.Width = frm.Width;
                state.Height = frm.Height;
            }

            _stateInfo[frm.Name] = state;
        }

        /// <summary>
        /// Restores the previously saved state of a Windows Form.  Returns false if no state was saved for the form.
        /// </summary>
        /// <param name="frm"></param>
        /// <returns></returns>
        public bool Restore(Form frm)
        {
            // Only restore the state if a state was saved for the form
            if (_stateInfo.ContainsKey(frm.Name))
            {
                var state = _stateInfo[frm.Name];

                // Bounds are set before WindowState so a maximized form still remembers its normal
                // rectangle to return to.
                frm.Location = new Point(state.X, state.Y);
                frm.Size = new Size(state.Width, state.Height);

                frm.WindowState = state.WindowState;

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
