using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom.Objects;

namespace Dradavex.View.Controls.Custom
{
    /// <summary>
    /// A column of actions, each a link with an explanation below it and optional icons beside
    /// it. Subclasses add their actions in LoadActions; others call AddAction. The selected
    /// objects and other values are asked from the host through GetBaseObjects and GetValue at
    /// click time.
    /// </summary>
    public class ActionListControl : UserControl
    {
        private readonly FlowLayoutPanel _panel;
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly List<KeyValuePair<ActionData, Control>> _needSelection = new List<KeyValuePair<ActionData, Control>>();

        public event ReturnTEventHandler<List<BaseObject>> GetBaseObjects;
        public event Func<string, object> GetValue;

        public ActionListControl()
        {
            _panel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                BackColor = Color.Transparent
            };
            Controls.Add(_panel);
            BackColor = Color.Transparent;
            LoadActions();
            SelectionChanged();
        }

        /// <summary>
        /// Subclasses add their actions here; it runs once, when the control is made.
        /// </summary>
        protected virtual void LoadActions()
        {
        }

        public void AddAction(ActionData action)
        {
            var width = Math.Max(Width - 10, 50);
            var header = new LinkLabel
            {
                Text = action.HeaderText,
                AutoSize = false,
                Width = width,
                Height = 18,
                Font = new Font(Font, FontStyle.Bold),
                LinkBehavior = LinkBehavior.HoverUnderline
            };
            header.LinkClicked += (sender, e) =>
            {
                if (action.ClickAction != null)
                    action.ClickAction();
            };

            var row = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true, WrapContents = false, Margin = new Padding(0), BackColor = Color.Transparent };
            row.Controls.Add(header);
            foreach (var icon in action.Icons)
            {
                var imageAction = icon;
                var pb = new PictureBox
                {
                    Image = imageAction.Image,
                    Size = imageAction.Image != null ? imageAction.Image.Size : new Size(16, 16),
                    Cursor = Cursors.Hand,
                    Margin = new Padding(2)
                };
                if (!string.IsNullOrEmpty(imageAction.ToolTipText))
                    _toolTip.SetToolTip(pb, imageAction.ToolTipText);
                pb.Click += (sender, e) =>
                {
                    if (pb.Enabled && imageAction.ClickAction != null)
                        imageAction.ClickAction();
                };
                header.Width -= pb.Width + 4;
                row.Controls.Add(pb);
            }
            _panel.Controls.Add(row);

            var info = new Label
            {
                Text = action.InfoText,
                AutoSize = false,
                Width = width,
                ForeColor = SystemColors.GrayText,
                BackColor = Color.Transparent
            };
            info.Height = TextRenderer.MeasureText(action.InfoText ?? "", info.Font, new Size(width, 0), TextFormatFlags.WordBreak).Height + 6;
            _panel.Controls.Add(info);

            if (action.SelectedItemNeeded)
            {
                _needSelection.Add(new KeyValuePair<ActionData, Control>(action, row));
                row.Enabled = OnGetBaseObjects().Count > 0;
            }
        }

        /// <summary>
        /// Enables the actions that need a selection only while the host has objects selected.
        /// </summary>
        public void SelectionChanged()
        {
            var hasSelection = OnGetBaseObjects().Count > 0;
            foreach (var pair in _needSelection)
                pair.Value.Enabled = hasSelection;
        }

        protected List<BaseObject> OnGetBaseObjects()
        {
            var handler = GetBaseObjects;
            var items = handler != null ? handler() : null;
            return items ?? new List<BaseObject>();
        }

        /// <summary>
        /// The first selected object, or null.
        /// </summary>
        protected BaseObject OnGetBaseObject()
        {
            var items = OnGetBaseObjects();
            return items.Count > 0 ? items[0] : null;
        }

        /// <summary>
        /// A value the host gives for the key (e.g. "startdate"); default(T) when none is given.
        /// </summary>
        protected T OnGetValue<T>(string key)
        {
            var handler = GetValue;
            var value = handler != null ? handler(key) : null;
            return value is T ? (T)value : default(T);
        }
    }
}
