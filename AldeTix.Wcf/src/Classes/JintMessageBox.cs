/*
 * Presses buttons on a message box of the current process. Each call finds the window again by its
 * title through the inherited Control property.
 */
using System;
using System.Text;

using TestStack.White;
using TestStack.White.UIItems;
using TestStack.White.UIItems.WindowItems;
using TestStack.White.Factory;

using AldeTix.Wcf.Interfaces;

namespace AldeTix.Wcf.Classes
{
    public class JintMessageBox : JintSystemDialog
    {
        public JintMessageBox(string title, string key = null)
        {
            Initialize(title, key);
        }

        public void Click(string label)
        {
            // The label is passed to Get as the button's identifier. If Get returns null, nothing
            // is clicked.
            Button button = Control.Get<Button>(label);
            button?.Click();
        }

        public override EJintControlType Type { get { return EJintControlType.MESSAGEBOX; } }

        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine("MessageBox(\"" + Key + "\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine("        Name - string: Get control title");
            builder.AppendLine("        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine("        Click(label: string) - void: Click the button with the given label");
        }
    }
}
