using System.Windows.Forms;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Metadata;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;

namespace Dradavex.View.Handlers.ViewHandlers
{
    /// <summary>
    /// Shows a long text field as its own section: a header with the field's caption above a
    /// MemoTextBox. The two are stacked in a one-column table that has no separate label and no
    /// right padding. The constructor sets the span to 4 and byte.MaxValue. RefreshView copies the
    /// stored text into the box, and OnSaveView stores the trimmed text, or null when only
    /// whitespace remains.
    /// </summary>
    public class MemoSectionViewHandler : ViewHandler
    {
        /// <summary>
        /// Kept apart from _view, which is the surrounding table. It stays null until CreateView
        /// runs, which is why HasValue checks it.
        /// </summary>
        private MemoTextBox _textBox;

        private TableLayoutPanel View
        {
            get { return (TableLayoutPanel)_view; }
        }

        public override int PaddingRight { get { return 0; } }

        protected override bool HasLabel
        {
            get
            {
                return false;
            }
        }

        public MemoSectionViewHandler(FieldInfo fieldInfo, bool @readonly, TypeAttribute typeAttribute)
            : base(fieldInfo, @readonly, typeAttribute)
        {
            _span.SetSpan(4, byte.MaxValue);
        }

        protected override bool HasValue
        {
            get { return _textBox != null && _textBox.Text.Length > 0; }
        }

        protected override void CreateView()
        {
            var header = new SectionHeaderControl();
            header.Text = _fieldInfo.Info.GetTextWithoutAltKey();
            header.Dock = DockStyle.Fill;

            _textBox = new MemoTextBox();
            _textBox.ReadOnly = _isReadonly;
            _textBox.Dock = DockStyle.Fill;

            _view = new TableLayoutPanel();
            ViewHelper.HookEventToSelectDeselectOnEnter(_textBox);

            View.Margin = new Padding(0);
            View.Padding = new Padding(0);
            View.RowCount = 2;
            // Both rows size to their content, so the memo keeps its own 80-pixel default height.
            View.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            View.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            View.ColumnCount = 1;
            // One column takes the full width, and the Fill docking stretches the header and the
            // box across it.
            View.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            View.Controls.Add(header, 0, 0);
            View.Controls.Add(_textBox, 0, 1);
        }

        public override bool RefreshView(BaseObject baseObject)
        {
            var memoText = _fieldInfo.Info.GetValue<string>(baseObject);
            // A null value clears the box; an empty string is assigned as is and gives the same
            // empty box.
            if (memoText != null)
                _textBox.Text = memoText;
            else
                ClearView();
            return true;
        }

        protected override bool OnSaveView(BaseObject baseObject)
        {
            string value = null;
            // Example: "  note \n" is saved as "note", and "   " is saved as null.
            if (_textBox.Text.Trim().Length > 0)
                value = _textBox.Text.Trim();
            _fieldInfo.Info.SetValue(baseObject, value);
            return true;
        }

        public override bool ClearView()
        {
            _textBox.Clear();
            return true;
        }
    }
}
