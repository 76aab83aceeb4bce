using System.Windows.Forms;
using Dradavex.Model.Objects;
using Dradavex.View.Handlers.ViewHandlers;

namespace Dradavex.View.WinForms.Generic
{
    /// <summary>
    /// The edit form made from the item's metadata: one view handler per field, laid out in two
    /// columns (a field spans as many rows and columns as its handler says). Saving, validation
    /// and the close prompt are EditFormBase's.
    /// </summary>
    public class EditForm : EditFormBase
    {
        private const int ColumnCount = 2;
        private const int RowHeight = 27;

        private ViewHandlerCollection _viewHandlers = new ViewHandlerCollection();
        private TableLayoutPanel tlpFields;

        public EditForm()
        {
        }

        public EditForm(BaseObject item, bool persistToDatabase)
            : base(item, persistToDatabase)
        {
        }

        protected override void InitializeControl()
        {
            if (_type == null)
                return;

            _viewHandlers = new ViewHandlerCollection(_type);

            tlpFields = new TableLayoutPanel
            {
                Location = new System.Drawing.Point(12, 12),
                Size = new System.Drawing.Size(ClientSize.Width - 24, lblLine.Top - 24),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AutoScroll = true,
                BackColor = System.Drawing.Color.Transparent,
                ColumnCount = ColumnCount
            };
            for (int c = 0; c < ColumnCount; c++)
                tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / ColumnCount));

            int row = 0, column = 0;
            foreach (var viewHandler in _viewHandlers)
            {
                int columnSpan = viewHandler.Span.GetColumnSpan(ColumnCount);
                // A field that does not fit in what is left of the row starts the next one.
                if (column > 0 && column + columnSpan > ColumnCount)
                {
                    row++;
                    column = 0;
                }

                var control = viewHandler.GetControlView(100);
                control.Margin = new Padding(0, 0, viewHandler.PaddingRight, 2);
                tlpFields.Controls.Add(control, column, row);
                tlpFields.SetColumnSpan(control, columnSpan);
                tlpFields.SetRowSpan(control, viewHandler.Span.Row);
                while (tlpFields.RowStyles.Count < row + viewHandler.Span.Row)
                    tlpFields.RowStyles.Add(new RowStyle(SizeType.Absolute, RowHeight));

                column += columnSpan;
                if (column >= ColumnCount)
                {
                    row += viewHandler.Span.Row;
                    column = 0;
                }
            }
            // An empty last row takes the height that is left, so the field rows keep theirs.
            tlpFields.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            tlpFields.RowCount = tlpFields.RowStyles.Count;
            Controls.Add(tlpFields);
        }

        protected override bool RefreshControl(BaseObject item)
        {
            return _viewHandlers.RefreshView(item);
        }

        protected override bool SaveControl(BaseObject item)
        {
            return _viewHandlers.SaveView(item);
        }

        protected override bool ClearControl()
        {
            return _viewHandlers.ClearView();
        }
    }
}
