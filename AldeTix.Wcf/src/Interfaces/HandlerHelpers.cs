/*
 * Declares the control type enum and the interfaces shared by the script control wrappers. A
 * control reports its key, name and type and can write an inspect report. A provider exposes a
 * named set of controls, and its form and window variants add dialog display with WinForms or WPF
 * result types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Classes;

#pragma warning disable CA1851

namespace AldeTix.Wcf.Interfaces
{
    /// <summary>
    /// UNDEFINED is the first member, so default(EJintControlType) is UNDEFINED.
    /// </summary>
    public enum EJintControlType
    {
        UNDEFINED,
        FORM,
        MENU,
        BUTTON,
        COMBOBOX,
        CHECKBOX,
        RADIO,
        RADIOGROUP,
        TEXTBOX,
        NUMERICUPDOWN,
        TABCONTROL,
        GRID,
        TREENODE,
        TREEVIEW,
        LISTBOX,
        LISTVIEWITEM,
        LISTVIEW,
        MESSAGEBOX,
        FILEDIALOG,
    }

    public interface IJintControl
    {
        string Key { get; }
        string Name { get; }
        EJintControlType Type { get; }
        void PrintInspectReport(StringBuilder builder);
    }

    public interface IJintControlProvider
    {
        string Name { get; }
        IEnumerable<IJintControl> GetControls();
    }

    /// <summary>
    /// The WinForms variant returns DialogResult and takes an IWin32Window owner.
    /// </summary>
    public interface IJintControlProviderForm : IJintControlProvider
    {
        DialogResult ShowDialog();
        DialogResult ShowDialog(IWin32Window parent);
    }

    /// <summary>
    /// The WPF variant returns the nullable bool of Window.ShowDialog and takes a Window owner.
    /// </summary>
    public interface IJintControlProviderWindow : IJintControlProvider
    {
        bool? ShowDialog();
        bool? ShowDialog(Window parent);
    }

    public interface IActiveFormHandler
    {
        IJintControlProvider GetParent();
    }
}
