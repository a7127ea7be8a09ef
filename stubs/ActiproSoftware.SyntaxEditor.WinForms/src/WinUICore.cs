// Stand-in for ActiproSoftware.WinUICore: the editor's base control, key bindings and the command
// links of an editor.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.WinUICore
{
    /// <summary>
    /// The base of the editor controls: measures the size its content wants in a given space.
    /// </summary>
    public class UIControl : RichTextBox
    {
        public Size DesiredSize { get; private set; }

        public void Measure(Graphics g, Size availableSize)
        {
            DesiredSize = GetPreferredSize(availableSize);
        }
    }
}

namespace ActiproSoftware.WinUICore.Input
{
    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Windows = 8,
    }

    /// <summary>
    /// A key with its modifiers.
    /// </summary>
    public class KeyBinding
    {
        public KeyBinding(ModifierKeys modifiers, Keys key)
        {
            Modifiers = modifiers;
            Key = key;
        }

        public ModifierKeys Modifiers { get; }

        public Keys Key { get; }

        public bool Matches(Keys keyData)
        {
            var modifiers = ModifierKeys.None;
            if ((keyData & Keys.Control) == Keys.Control) modifiers |= ModifierKeys.Control;
            if ((keyData & Keys.Shift) == Keys.Shift) modifiers |= ModifierKeys.Shift;
            if ((keyData & Keys.Alt) == Keys.Alt) modifiers |= ModifierKeys.Alt;
            return modifiers == Modifiers && (keyData & Keys.KeyCode) == Key;
        }
    }
}

namespace ActiproSoftware.WinUICore.Commands
{
    using ActiproSoftware.WinUICore.Input;

    /// <summary>
    /// Links a key binding to the action it runs.
    /// </summary>
    public class CommandLink
    {
        public CommandLink(KeyBinding keyBinding, Action command)
        {
            KeyBinding = keyBinding;
            Command = command;
        }

        public KeyBinding KeyBinding { get; }

        public Action Command { get; }
    }

    public class CommandLinkCollection : Collection<CommandLink>
    {
    }
}
