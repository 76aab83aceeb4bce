using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.View.Controls.Generic.Actions.Objects;
using Action = Dradavex.View.Controls.Generic.Actions.Objects.Action;

namespace Dradavex.View.Controls.Generic.Actions
{
    /// <summary>
    /// The side panel of a list: one button per action, a gap between groups. An action is
    /// enabled only while its DependencyState holds for the current selection and data, and a
    /// save action only while saving is allowed. Hot keys reach the actions through ProcessKey.
    /// </summary>
    public class ActionControl : UserControl
    {
        private readonly ActionGroups _actionGroups = new ActionGroups();
        private readonly Dictionary<Action, Button> _buttons = new Dictionary<Action, Button>();
        private int _selectedCount;
        private bool _dataAvailable;
        private int _top;

        public void AddActions(ActionGroups actionGroups)
        {
            foreach (var group in actionGroups)
                AddActions(group);
        }

        public void AddActions(ActionGroup actionGroup)
        {
            // Groups after the first are set apart by a gap.
            if (_actionGroups.Count > 0)
                _top += 8;
            _actionGroups.Add(actionGroup);

            foreach (var action in actionGroup.Actions)
            {
                var current = action;
                var button = new Button
                {
                    Text = action.Text,
                    Image = action.Image,
                    ImageAlign = ContentAlignment.MiddleLeft,
                    TextImageRelation = TextImageRelation.ImageBeforeText,
                    Location = new Point(3, _top),
                    Size = new Size(Width - 6, 25),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                    TabStop = false,
                    UseVisualStyleBackColor = true
                };
                button.Click += (sender, e) => Execute(current);
                _top += button.Height + 3;
                _buttons.Add(action, button);
                Controls.Add(button);
            }
            UpdateEnabled();
        }

        /// <summary>
        /// The number of selected objects; drives the selection-dependent actions.
        /// </summary>
        public void IsObjectSelected(int count)
        {
            _selectedCount = count;
            UpdateEnabled();
        }

        public void IsDataAvailable(bool dataAvailable)
        {
            _dataAvailable = dataAvailable;
            UpdateEnabled();
        }

        /// <summary>
        /// Runs the enabled action whose hot key was pressed. Null stands for Return and runs the
        /// default action.
        /// </summary>
        public void ProcessKey(KeyEventArgs e)
        {
            foreach (var action in _actionGroups.GetActions())
            {
                var hotKey = action.HotKey;
                if (hotKey == null || !IsEnabled(action))
                    continue;
                bool matches = e == null
                                   ? hotKey.IsDefault
                                   : hotKey.Key == e.KeyCode && hotKey.Control == e.Control;
                if (!matches)
                    continue;
                if (e != null)
                    e.Handled = true;
                Execute(action);
                return;
            }
        }

        /// <summary>
        /// The enabled actions as menu items, for the list's right-click menu.
        /// </summary>
        public MenuItem[] GetListActionContextMenu()
        {
            var items = new List<MenuItem>();
            foreach (var action in _actionGroups.GetActions())
            {
                var current = action;
                if (IsEnabled(action))
                    items.Add(new MenuItem(action.Text, (sender, e) => Execute(current)));
            }
            return items.ToArray();
        }

        private void Execute(Action action)
        {
            if (IsEnabled(action) && action.Method != null)
                action.Method();
        }

        private bool IsEnabled(Action action)
        {
            if (action.ActionType == ActionType.SaveAction && !Security.Security.IsAllowedToSave())
                return false;
            switch (action.State)
            {
                case DependencyState.SingleObjectSelected:
                    return _selectedCount == 1;
                case DependencyState.ObjectSelected:
                    return _selectedCount > 0;
                case DependencyState.ObjectNotSelected:
                    return _selectedCount == 0;
                case DependencyState.DataAvailable:
                    return _dataAvailable;
                default:
                    return true;
            }
        }

        private void UpdateEnabled()
        {
            foreach (var pair in _buttons)
                pair.Value.Enabled = IsEnabled(pair.Key);
        }
    }
}
