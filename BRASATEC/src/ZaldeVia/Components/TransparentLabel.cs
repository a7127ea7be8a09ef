/*
 * A label that lets its parent show through: the Opaque style stops the background from being
 * painted, double buffering is turned off, and CreateParams adds the transparent extended style to
 * the native window.
 */
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Components
{
    /// <summary>
    /// Transparent Label
    /// </summary>
    public class TransparentLabel : Label
    {
        /// <summary>
        /// Create Composite Label
        /// </summary>
        public TransparentLabel ()
        {
            InitializeComponent();
            // With Opaque set, the control skips painting its background, so whatever lies behind
            // the label stays visible around the text.
            SetStyle (ControlStyles.Opaque, true);
            SetStyle (ControlStyles.OptimizedDoubleBuffer, false);
        }


        /// <summary>
        /// Adds the label to the given container so the container disposes it. The style setup
        /// matches the parameterless constructor.
        /// </summary>
        public TransparentLabel (System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add (this);
            InitializeComponent ();
            SetStyle (ControlStyles.Opaque, true);
            SetStyle (ControlStyles.OptimizedDoubleBuffer, false);
        }


        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // turn on WS_EX_TRANSPARENT
                cp.ExStyle = cp.ExStyle | 0x20;
                // return modified structure
                return cp;
            }
        }

    #region Control Generated Code
    #region Component Designer generated code
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
              this.components = new System.ComponentModel.Container();
          }

    #endregion
    #endregion
}
}
