/*
 * Keeps an undo/redo history of value changes and exposes it through Undo and Redo menu items.
 * AddCommand pushes a change onto the undo stack and clears the redo stack. Clicking a menu item
 * raises CommandUndone or CommandRedone with the change's function, old and new value and
 * description. The application applies the change and sets Handled, and only then is the entry
 * moved to the other stack. After every change, both items are re-enabled and retitled from the
 * stack tops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;



namespace BRASATEC.Application
{
    /// <summary>
    /// Carries one recorded change to the undo or redo handlers. Only Handled is writable, and a
    /// handler must set it to true for the change to count as applied.
    /// </summary>
    public class RollbackEventArgs : EventArgs
    {
        public string Function { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
        public string Description { get; private set; }
        public bool Handled { get; set; }

        public RollbackEventArgs(string func, object oldvalue, object newvalue, string description)
        {
            Function = func;
            OldValue = oldvalue;
            NewValue = newvalue;
            Description = description;
            Handled = false;
        }
    }

    public class RollbackManager : IRollbackManager
    {
        #region Member variables

        ToolStripMenuItem _menuUndo;
        ToolStripMenuItem _menuRedo;

        /// <summary>
        /// Push adds the newest change, and Peek gives the entry the next Undo or Redo will act on.
        /// </summary>
        Stack<Command> _stackUndo = new Stack<Command>();
        Stack<Command> _stackRedo = new Stack<Command>();

        #endregion

        #region Properties

        private bool CanUndo
        {
            get
            {
                return (_stackUndo.Count > 0);
            }
        }

        private bool CanRedo
        {
            get
            {
                return (_stackRedo.Count > 0);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both items start disabled with plain titles, with Ctrl+Z and Ctrl+Y as shortcuts.
        /// MergeAction.Insert with indexes 0 and 1 places them at the top when this menu is merged
        /// into another menu strip.
        /// </summary>
        public RollbackManager()
        {
            _menuUndo = new ToolStripMenuItem("Undo");
            _menuUndo.ShowShortcutKeys = true;
            _menuUndo.ShortcutKeys = Keys.Z | Keys.Control;
            _menuUndo.Enabled = CanUndo;
            _menuUndo.Click += menuUndo_Click;
            _menuUndo.MergeAction = MergeAction.Insert;
            _menuUndo.MergeIndex = 0;

            _menuRedo = new ToolStripMenuItem("Redo");
            _menuRedo.ShowShortcutKeys = true;
            _menuRedo.ShortcutKeys = Keys.Y | Keys.Control;
            _menuRedo.Enabled = CanUndo;
            _menuRedo.Click += menuRedo_Click;
            _menuRedo.MergeAction = MergeAction.Insert;
            _menuRedo.MergeIndex = 1;
        }

        #endregion

        #region Member Functions

        /// <summary>
        /// Puts the two items at the top of the given Edit menu, ahead of its existing entries.
        /// </summary>
        public void Initialize(ToolStripMenuItem editmenu)
        {
            editmenu.DropDownItems.Insert(0, _menuUndo);
            editmenu.DropDownItems.Insert(1, _menuRedo);
        }

        public event RollbackEventHandler CommandUndone
        {
            add
            {
                // Add the event only if it doesn't already exist
                if (eventCommandUndone == null || !eventCommandUndone.GetInvocationList().Contains(value))
                {
                    // The same delegate added twice is registered only once, so repeated
                    // subscriptions cannot apply one undo twice.
                    eventCommandUndone += value;
                }
            }
            remove
            {
                eventCommandUndone -= value;
            }
        }
        private event RollbackEventHandler eventCommandUndone;

        public event RollbackEventHandler CommandRedone
        {
            add
            {
                // Add the event only if it doesn't already exist
                if (eventCommandRedone == null || !eventCommandRedone.GetInvocationList().Contains(value))
                {
                    eventCommandRedone += value;
                }
            }
            remove
            {
                eventCommandRedone -= value;
            }
        }
        private event RollbackEventHandler eventCommandRedone;

        /// <summary>
        /// Recording a new change discards every redo entry, since those no longer follow from the
        /// current state. With the description "Typing", the menus read "Undo Typing" (enabled) and
        /// "Redo" (disabled).
        /// </summary>
        public void AddCommand(string strFunction, object objOldValue, object objNewValue, string strDescription)
        {
            _stackUndo.Push(new Command
            {
                Function = strFunction,
                OldValue = objOldValue,
                NewValue = objNewValue,
                Description = strDescription,
            });
            _stackRedo.Clear();

            if (_menuUndo != null)
            {
                _menuUndo.Enabled = CanUndo;
                _menuUndo.Text = "Undo";
                if (CanUndo)
                    _menuUndo.Text += " " + _stackUndo.Peek().Description;
            }
            if (_menuRedo != null)
            {
                _menuRedo.Enabled = CanRedo;
                _menuRedo.Text = "Redo";
                if (CanRedo)
                    _menuRedo.Text += " " + _stackRedo.Peek().Description;
            }
        }

        /// <summary>
        /// Throws when the undo stack is empty. If there is no subscriber, or no handler sets
        /// Handled, the entry stays on the undo stack and only the menus are refreshed.
        /// </summary>
        private void Undo()
        {
            if (!CanUndo)
            {
                throw new Exception("An undo request cannot be performed because there are no commands to undo.");
            }

            if (eventCommandUndone != null)
            {
                // Generate the event with the info for the command being undone
                var command = _stackUndo.Peek();
                var e = new RollbackEventArgs(command.Function, command.OldValue, command.NewValue, command.Description);
                // Handlers run synchronously, and Handled is checked only after all of them have
                // returned.
                eventCommandUndone(e);

                // Processing the undo was successful, 
                if (e.Handled)
                {
                    // Move the last command from the undo to the redo stack
                    _stackRedo.Push(_stackUndo.Pop());
                }
            }

            // After a handled undo of "Typing" as the only entry, this gives a disabled "Undo" and
            // an enabled "Redo Typing".
            if (_menuUndo != null)
            {
                _menuUndo.Enabled = CanUndo;
                _menuUndo.Text = "Undo";
                if (CanUndo)
                    _menuUndo.Text += " " + _stackUndo.Peek().Description;
            }
            if (_menuRedo != null)
            {
                _menuRedo.Enabled = CanRedo;
                _menuRedo.Text = "Redo";
                if (CanRedo)
                    _menuRedo.Text += " " + _stackRedo.Peek().Description;
            }
        }

        /// <summary>
        /// Mirror of Undo: a handled redo moves the top redo entry back onto the undo stack, and
        /// otherwise both stacks stay as they are.
        /// </summary>
        private void Redo()
        {
            if (!CanRedo)
            {
                throw new Exception("A redo request cannot be performed because there are no commands to redo.");
            }

            if (eventCommandRedone != null)
            {
                // Generate the event with the info for the command being redone
                var command = _stackRedo.Peek();
                var e = new RollbackEventArgs(command.Function, command.OldValue, command.NewValue, command.Description);
                eventCommandRedone(e);

                // Processing the redo was successful, 
                if (e.Handled)
                {
                    // Move the last command from the redo to the undo stack
                    _stackUndo.Push(_stackRedo.Pop());
                }
            }

            if (_menuUndo != null)
            {
                _menuUndo.Enabled = CanUndo;
                _menuUndo.Text = "Undo";
                if (CanUndo)
                    _menuUndo.Text += " " + _stackUndo.Peek().Description;
            }
            if (_menuRedo != null)
            {
                _menuRedo.Enabled = CanRedo;
                _menuRedo.Text = "Redo";
                if (CanRedo)
                    _menuRedo.Text += " " + _stackRedo.Peek().Description;
            }
        }

        private void menuUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }

        private void menuRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        #endregion

        #region Internal Classes

        /// <summary>
        /// Private record of one change as stored on the stacks; its fields are copied into a
        /// RollbackEventArgs whenever an event is raised.
        /// </summary>
        class Command
        {
            public string Function { get; set; }
            public object OldValue { get; set; }
            public object NewValue { get; set; }
            public string Description { get; set; }
        }

        #endregion
    }
}
