/*
 * Drives a file dialog of the current process through UI Automation. It reads and writes the file
 * name box and the file type combo box, and presses the dialog's buttons. Every member looks the
 * window up again through the inherited Control property, then finds the child control by
 * automation id, so each call sees the dialog as it is at that moment. The constructor passes the
 * title to Initialize, which has to happen before any other member is used.
 */
using System;
using System.Text;

using TestStack.White;
using TestStack.White.UIItems;
using TestStack.White.UIItems.WindowItems;
using TestStack.White.Factory;
using TestStack.White.UIItems.Finders;
using TestStack.White.UIItems.ListBoxItems;

using AldeTix.Wcf.Interfaces;

namespace AldeTix.Wcf.Classes
{
    public class JintFileDialog : JintSystemDialog
    {
        /// <summary>
        /// The title is the exact window title that the inherited lookup matches. The key is stored
        /// as given and may stay null.
        /// </summary>
        public JintFileDialog(string title, string key = null)
        {
            Initialize(title, key);
        }

        public override EJintControlType Type { get { return EJintControlType.FILEDIALOG; } }

        public string FileName
        {
            get
            {
                // Reads the text box with automation id 1148. If the text box is not found, the
                // file name is null.
                TextBox textbox = Control.Get<TextBox>(SearchCriteria.ByAutomationId("1148"));
                return textbox?.BulkText;
            }
            set
            {
                Control.Get<TextBox>(SearchCriteria.ByAutomationId("1148")).BulkText = value;
            }
        }

        public int Filter
        {
            get
            {
                ComboBox combobox = Control.Get<ComboBox>(SearchCriteria.ByAutomationId("1136"));
                // Returns the position of the selected entry in the item list, for example 1 when
                // the second entry is selected. Returns -1 when the combo box is absent or no
                // entry matches.
                return combobox?.Items.FindIndex(p => p.Equals(combobox.SelectedItem)) ?? -1;
            }
            set
            {
                // Selects by zero-based index, the same index the getter returns.
                Control.Get<ComboBox>(SearchCriteria.ByAutomationId("1136")).Select(value);
            }
        }

        public void Cancel()
        {
            ClickButtonById("2");
        }

        public void Click(string label)
        {
            // Labels match without regard to case, so "OK" and "ok" both press the button with id
            // 1. Any other label does nothing, and a null label throws on ToLower.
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

        private void ClickButtonById(string id)
        {
            // The search needs both the Button class name and the id, so other element kinds that
            // share the id don't match. A missing button is skipped.
            Button button = Control.Get<Button>(SearchCriteria.ByClassName("Button").AndAutomationId(id));
            button?.Click();
        }

        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine("FileDialog(\"" + Key + "\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine("        FileName - string: Gets or sets the filename");
            builder.AppendLine("        Filter - int: Gets or sets the file type index");
            builder.AppendLine("        Name - string: Get control title");
            builder.AppendLine("        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine("        Cancel(void) - void: Click the Cancel button");
            builder.AppendLine("        Click(label: string) - void: Click the button with the given label");
            builder.AppendLine("        Ok(void) - void: Click the Ok button");
        }
    }
}
