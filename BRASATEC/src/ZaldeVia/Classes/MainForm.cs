using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Defines a new custom color table to give better color control over the program's ToolStrip.
    /// </summary>
    public class MyCustomColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// Creates the background color on the highlighted right border of a highlighted menu item on top of a menu strip.
        /// </summary>
        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                return SystemColors.ActiveCaption;
            }
        }
        /// <summary>
        /// Creates the background color in the middle of the fill on the right border of a highlighted menu item on top of a menu strip.
        /// </summary>
        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                return SystemColors.ActiveCaption;
            }
        }
        /// <summary>
        /// Creates the background color between the middle of the fill on the right border of a highlighted menu item and the end of a highlighted menu item on the top of a menu strip.
        /// </summary>
        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return SystemColors.ActiveCaption;
            }
        }
        /// <summary>
        /// Gives the inactive border color to the gradient in the background of the menu image margin.
        /// </summary>
        public override Color ImageMarginGradientBegin
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
        /// <summary>
        /// Gives the inactive border color to the middle of the gradient in the background of the menu image margin.
        /// </summary>
        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
        /// <summary>
        /// Gives the inactive border color to the end of the gradient in the background of the menu image margin.
        /// </summary>
        public override Color ImageMarginGradientEnd
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
        /// <summary>
        /// Gives the inactive border color to the begining of the gradient in the background of the menu strip.
        /// </summary>
        public override Color MenuStripGradientBegin
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
        /// <summary>
        /// Gives the inactive border color to end of the gradient in the background of the menu strip.
        /// </summary>
        public override Color MenuStripGradientEnd
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
        /// <summary>
        /// Gives the inactive border color to the begining of the gradient in the background of the tool strip.
        /// </summary>
        public override Color ToolStripGradientBegin
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
        /// <summary>
        /// Gives the inactive border color to the middle of the gradient in the background of the tool strip.
        /// </summary>
        public override Color ToolStripGradientMiddle
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
        /// <summary>
        /// Gives the inactive border color to the end of the gradient in the background of the tool strip.
        /// </summary>
        public override Color ToolStripGradientEnd
        {
            get
            {
                return SystemColors.InactiveBorder;
            }
        }
    }
    /// <summary>
    /// Creates a new ToolStripProfessionalRenderer with a MyCustomColorTable.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public class MyToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Initializes a new instance of the MyToolStripRenderer class using the palette as the color table, but explicitly sets RoundedEdges to false.
        /// </summary>
        public MyToolStripRenderer()
            : base(new MyCustomColorTable())
        {
            // Turns off the rounded corners the professional renderer draws by default, so strip
            // edges stay square.
            RoundedEdges = false;
        }
    }
}
