/*
 * Adds Enabled, ErrorColor and Extensions designer properties to plain TextBox controls. For
 * enabled boxes, it checks on each text change that the text names an existing file with an
 * allowed extension. Settings are kept per box in a Hashtable keyed by the TextBox and created on
 * first use. A failing check saves the box's fore color, switches to the error color and sets a
 * tooltip naming the problem; a passing check restores the saved color only if the box is
 * currently showing the error color. IsValid applies the same two tests and returns the outcome
 * without changing the box.
 */
using System;
using System.Collections;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;


namespace BRASATEC.Forms
{
    /// <summary>
    /// The filename text box extender..
    /// </summary>
    [
        ProvideProperty("Enabled", typeof(TextBox)),
        ProvideProperty("ErrorColor", typeof(TextBox)),
        ProvideProperty("Extensions", typeof(TextBox))
    ]
    public class FileNameTextBoxExtender : Component, IExtenderProvider
    {
        #region Members and Such
        private Hashtable hashProperties = new Hashtable();

        /// <summary>
        /// One ToolTip is shared by all extended boxes; each box gets its own text, and an empty
        /// string clears it.
        /// </summary>
        private ToolTip toolTip = new ToolTip();
        #endregion

        #region Constructors..
        public FileNameTextBoxExtender()
            : base()
        {
        }
        public FileNameTextBoxExtender(System.ComponentModel.IContainer parent)
            :this()
        {
            // Adding itself to the parent container lets the container dispose the extender along
            // with the form's other components.
            parent.Add(this);
        }
        #endregion

        #region Extensions..
        public bool CanExtend(Object extendee)
        {
            if (extendee.GetType() == typeof(TextBox))
            {
                return true;
            }
            return false;
        }

        private TextBoxProperties EnsurePropertiesExist(Object key)
        {
            TextBoxProperties props = (TextBoxProperties)hashProperties[key];

            if (props == null)
            {
                props = new TextBoxProperties();

                hashProperties[key] = props;
            }

            return props;
        }

        
        private class TextBoxProperties
        {
            public bool Enabled;
            public Color ForeColorCache = SystemColors.ControlText;
            public Color ErrorColor = Color.Red;
            /// <summary>
            /// Starts as an empty array rather than null, and an empty list means any extension is
            /// accepted.
            /// </summary>
            public string[] Extensions = new string[0];
        }

        #endregion

        #region The behavior..
        private void box_FileNameTextChanged(object sender, EventArgs e)
        {
            TextBox theBox = sender as TextBox;

            TextBoxProperties props =
                EnsurePropertiesExist(theBox);

            bool bValidExtension = false;

            foreach(string ext in props.Extensions)
            {
                string strBoxExt;
                // GetExtension includes the leading dot, so C:\data\a.TXT gives ".TXT", which
                // matches a stored ".txt" or ".TXT" but not "txt". If it throws ArgumentException,
                // the loop stops and the extension counts as invalid.
                try { strBoxExt = Path.GetExtension(theBox.Text); }
                catch(ArgumentException) { break; }
                if(ext.ToLower() == strBoxExt.ToLower())
                {
                    bValidExtension = true;
                    break;
                }
            }

            if(props.Extensions.Length == 0)
            {
                // Put if we are ignoring the extensions..
                bValidExtension = true;
            }

            // An empty box fails here when no extensions are set, since File.Exists returns false
            // for an empty path.
            if((bValidExtension == true) && (File.Exists(theBox.Text) == false))
            {
                // File does not exist..
                if(theBox.ForeColor != props.ErrorColor)
                {
                    // Cache the fore color..
                    props.ForeColorCache = theBox.ForeColor;
                }

                theBox.ForeColor = props.ErrorColor;
                toolTip.SetToolTip(theBox, "The specified file does not exist");
            }
            else if(bValidExtension == false)
            {
                if(theBox.ForeColor != props.ErrorColor)
                {
                    // Cache the fore color..
                    props.ForeColorCache = theBox.ForeColor;
                }

                // An invalid extension can only occur with a non-empty list, so one of these two
                // branches always runs. Example: with Extensions ".txt; .csv" and the text
                // "a.doc", the tooltip lists ".txt; .csv".
                if(props.Extensions.Length == 1)
                {
                    theBox.ForeColor = props.ErrorColor;
                    toolTip.SetToolTip(theBox, string.Format("The file must have a '{0}' extension", props.Extensions[0]));
                }
                else if(props.Extensions.Length > 1)
                {
                    theBox.ForeColor = props.ErrorColor;
                    toolTip.SetToolTip(theBox, string.Format("The file must have one of the following extensions: {0}",
                        string.Join("; ", props.Extensions)));
                }
            }
            else
            {
                // All OK..
                if(theBox.ForeColor == props.ErrorColor)
                {
                    // reset the color..
                    theBox.ForeColor = props.ForeColorCache;
                    toolTip.SetToolTip(theBox, string.Empty);
                }
            }
        }
        #endregion

        #region The Description..
        [
            Category("FileNameTextBoxExtender"),
            Description("This sets whether this is a file text box")
        ]
        public bool GetEnabled(TextBox box)
        {
            return EnsurePropertiesExist(box).Enabled;
        }
        public void SetEnabled(TextBox box, bool bEnabled)
        {
            EnsurePropertiesExist(box).Enabled = bEnabled;

            // Hook up the events..
            if(bEnabled == true)
            {
                // The existing text is not checked until it next changes. Unsubscribing with a
                // newly created delegate works because delegates to the same method and instance
                // compare equal.
                box.TextChanged += new EventHandler(box_FileNameTextChanged);
            }
            else
            {
                box.TextChanged -= new EventHandler(box_FileNameTextChanged);
            }
        }
        #endregion

        #region The Error Color
        [
            Category("FileNameTextBoxExtender"),
            Description("Specifies the color when the numeric text boxe value is out of range")
        ]
        public Color GetErrorColor(TextBox box)
        {
            return EnsurePropertiesExist(box).ErrorColor;
        }
        public void SetErrorColor(TextBox box, Color cr)
        {
            EnsurePropertiesExist(box).ErrorColor = cr;
        }
        #endregion
        #region The extension..
        [
            Category("FileNameTextBoxExtender"),
            Description("Specifies what extension must be present")
        ]
        public string GetExtensions(TextBox box)
        {
            if(EnsurePropertiesExist(box).Extensions.Length == 0)
            {
                return string.Empty;
            }
            // Entries are joined with "; ", the same separator SetExtensions splits on, so the
            // list survives a round trip through the designer.
            return string.Join("; ", EnsurePropertiesExist(box).Extensions);
        }
        public void SetExtensions(TextBox box, string strExt)
        {
            // A blank or whitespace-only string leaves the stored list as it was; otherwise " .txt
            // ;.csv" becomes ".txt" and ".csv" after each part is trimmed.
            if(strExt.Trim().Length > 0)
            {
                EnsurePropertiesExist(box).Extensions =
                    (from s in strExt.Split(';')
                     select s.Trim()).ToArray();
            }
        }
        #endregion

        #region IsValid
        public bool IsValid(TextBox box)
        {
            TextBoxProperties props = EnsurePropertiesExist(box);

            bool bValidExtension = false;

            foreach (string ext in props.Extensions)
            {
                string strBoxExt;
                try { strBoxExt = Path.GetExtension(box.Text); }
                catch (ArgumentException) { break; }
                if (ext.ToLower() == strBoxExt.ToLower())
                {
                    bValidExtension = true;
                    break;
                }
            }

            if (props.Extensions.Length == 0)
            {
                // Put if we are ignoring the extensions..
                bValidExtension = true;
            }

            // Returns true only when the extension is allowed (or no list is set) and File.Exists
            // finds the path.
            if ((bValidExtension == true) && (File.Exists(box.Text) == false))
            {
                return false;
            }
            else if ((bValidExtension == false) && (props.Extensions.Length != 0))
            {
                return false;
            }

            return true;
        }
        #endregion

    }
}
