/*
 * Adds two designer properties, Enabled and ErrorColor, to every plain TextBox on a form. For
 * boxes where Enabled is set, it checks the text as an email address on each change. Per-box
 * settings live in a Hashtable keyed by the TextBox and are created on first access by
 * EnsurePropertiesExist. A failing text switches the box to its error color with a tooltip and
 * remembers its previous fore color, while a passing text restores that color. IsValid runs the
 * same pattern on demand.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;


namespace BRASATEC.Forms
{
    /// <summary>
    /// The email text box extender
    /// </summary>
    [
        ProvideProperty("Enabled", typeof(TextBox)),
        ProvideProperty("ErrorColor", typeof(TextBox))
    ]
    public class EmailTextBoxExtender : Component, IExtenderProvider
    {
        #region Members and Such

        private static readonly Regex regEmail = 
            new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
	  @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
	  @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");

        private Hashtable hashProperties = new Hashtable();

        private ToolTip toolTip = new ToolTip();
        #endregion

        public bool CanExtend(Object extendee)
        {
            // This is an exact type test, so subclasses of TextBox are not extended.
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
            public bool Enabled
            {
                get;
                set;
            }

            public Color ForeColorCache = SystemColors.ControlText;
            public Color ErrorColor = Color.Red;
        }

        #region The behavior..
        private void box_TextChanged(object sender, EventArgs e)
        {
            TextBox theBox = sender as TextBox;

            TextBoxProperties props =
                EnsurePropertiesExist(theBox);

            if (regEmail.IsMatch(theBox.Text) == true)
            {
                theBox.ForeColor = props.ForeColorCache;
                toolTip.SetToolTip(theBox, string.Empty);
            }
            else
            {
                // Check the fore color to see if we already flagged an invalid email..
                if(theBox.ForeColor != props.ErrorColor)
                {
                    // Cache the fore color..
                    props.ForeColorCache = theBox.ForeColor;
                }

                // The cache is written only while the box is not already showing the error color,
                // so a second failing edit does not overwrite the saved color with the error color
                // itself.
                theBox.ForeColor = props.ErrorColor;
                toolTip.SetToolTip(theBox, "The specified email is not valid");
            }
        }
        #endregion

        #region The Description..
        [
            Category("EmailTextBoxExtender"),
            Description("This sets whether this is an email text box")
        ]
        public bool GetEnabled(TextBox box)
        {
            return EnsurePropertiesExist(box).Enabled;
        }
        public void SetEnabled(TextBox box, bool bEnabled)
        {
            EnsurePropertiesExist(box).Enabled = bEnabled;

            // Hook up the events..
            if (bEnabled == true)
            {
                // Validation starts with the next text change; the current text is not checked
                // here. Removing a newly created delegate works because delegates to the same
                // method on the same instance compare equal.
                box.TextChanged += new EventHandler(box_TextChanged);
            }
            else
            {
                box.TextChanged -= new EventHandler(box_TextChanged);
            }
        }
        #endregion

        #region The Error Color
        [
            Category("EmailTextBoxExtender"),
            Description("Specifies the color when the email address is not valid")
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

        #region IsValid
        public bool IsValid(TextBox box)
        {
            TextBoxProperties props = EnsurePropertiesExist(box);

            return regEmail.IsMatch(box.Text);
        }
        #endregion

    }
}
