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
        private readonly List<KeyValuePair<LinkLabel, Label>> _texts = new List<KeyValuePair<LinkLabel, Label>>();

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
            var header = new LinkLabel
            {
                Text = action.HeaderText,
                AutoSize = false,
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
                row.Controls.Add(pb);
            }
            _panel.Controls.Add(row);

            var info = new Label
            {
                Text = action.InfoText,
                AutoSize = false,
                ForeColor = SystemColors.GrayText,
                BackColor = Color.Transparent
            };
            _panel.Controls.Add(info);
            _texts.Add(new KeyValuePair<LinkLabel, Label>(header, info));
            LayoutTexts();

            if (action.SelectedItemNeeded)
            {
                _needSelection.Add(new KeyValuePair<ActionData, Control>(action, row));
                row.Enabled = OnGetBaseObjects().Count > 0;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Also called while the base constructor sizes the control, before the panel exists.
            if (_panel != null)
                LayoutTexts();
        }

        /// <summary>
        /// The texts take the control's width (the header less its icons) and wrap within it.
        /// </summary>
        private void LayoutTexts()
        {
            var width = Math.Max(_panel.ClientSize.Width - 10, 50);
            foreach (var pair in _texts)
            {
                var header = pair.Key;
                var icons = 0;
                foreach (Control c in header.Parent.Controls)
                    if (c != header) icons += c.Width + c.Margin.Horizontal;
                header.Width = Math.Max(width - icons - header.Margin.Horizontal, 20);
                pair.Value.Width = width;
                pair.Value.Height = TextRenderer.MeasureText(pair.Value.Text ?? "", pair.Value.Font, new Size(width, 0), TextFormatFlags.WordBreak).Height + 6;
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
