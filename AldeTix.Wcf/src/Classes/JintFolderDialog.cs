/*
 * Drives a folder dialog of the current process through UI Automation. The Folder property reads
 * and writes the text box with automation id 1152, and the button methods press buttons by
 * automation id. Each access finds the window again by title through the inherited Control
 * property, so the constructor's call to Initialize has to come first.
 */
using System;
using System.Text;

using TestStack.White;
using TestStack.White.Factory;
using TestStack.White.UIItems;
using TestStack.White.UIItems.Finders;
using TestStack.White.UIItems.WindowItems;

using AldeTix.Wcf.Interfaces;


namespace AldeTix.Wcf.Classes
{
    public class JintFolderDialog : JintSystemDialog
    {
        public JintFolderDialog(string title, string key = null)
        {
            Initialize(title, key);
        }

        public string Folder
        {
            get
            {
                TextBox textbox = Control.Get<TextBox>(SearchCriteria.ByAutomationId("1152"));
                // Null when the text box is not found.
                return textbox?.BulkText;
            }
            set
            {
                Control.Get<TextBox>(SearchCriteria.ByAutomationId("1152")).BulkText = value;
            }
        }

        public void Click(string label)
        {
            // Matches without regard to case. "ok" maps to id 1 and "cancel" to id 2. Any other
            // label is ignored, and a null label throws on ToLower.
            switch (label.ToLower())
            {
                case "ok":
                    ClickButtonById("1");
                    break;
                case "cancel":
                    ClickButtonById("2");
                    break;
            }
        }

        //*****************************
        // Button
        //*****************************
        public void Ok()
        {
            ClickButtonById("1");
        }

        public void Cancel()
        {
            ClickButtonById("2");
        }

        private void ClickButtonById(string id)
        {
            // Both class name and id must match. If no button matches, nothing is clicked and
            // nothing is reported.
            Button button = Control.Get<Button>(SearchCriteria.ByClassName("Button").AndAutomationId(id));
            button?.Click();
        }

        public override EJintControlType Type { get { return EJintControlType.FILEDIALOG; } }

        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine("FolderDialog(\"" + Key + "\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine("        Folder - string: Gets or sets the folder");
            builder.AppendLine("        Name - string: Get control title");
            builder.AppendLine("        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine("        Cancel(void) - void: Click the Cancel button");
            builder.AppendLine("        Click(label: string) - void: Click the button with the given label");
            builder.AppendLine("        Ok(void) - void: Click the Ok button");
        }
    }
}
