using Dradavex.Hope.Controls.Planner.Render.Painters;

namespace Dradavex.Hope.Controls.Planner.Render.Settings
{
    /// <summary>
    /// The painters of a calendar and the sizes they draw with. Sizes follow the calendar's font,
    /// so the calendar creates the settings again when its font changes.
    /// </summary>
    public class RenderSettings
    {
        private readonly ColumnHeaderPainter _columnHeaderPainter;
        private readonly MonthHeaderPainter _monthHeaderPainter;
        private readonly RowHeaderPainter _rowHeaderPainter;
        private readonly ForegroundPainter _foregroundPainter;
        private readonly BackgroundPainter _backgroundPainter;
        private readonly OccupiedBarPainter _occupiedBarPainter;
        private readonly int _columnWidth;
        private readonly int _rowHeight;

        public RenderSettings(CalendarControl planner)
        {
            _columnHeaderPainter = new ColumnHeaderPainter(planner);
            _monthHeaderPainter = new MonthHeaderPainter(planner);
            _rowHeaderPainter = new RowHeaderPainter(planner);
            _foregroundPainter = new ForegroundPainter(planner);
            _backgroundPainter = new BackgroundPainter(planner);
            _occupiedBarPainter = new OccupiedBarPainter(planner);
            // A column holds a two-digit day and a short weekday name, and is at least as wide as
            // the navigation arrow beside the scrollbar; a row holds a bar with 3 px above and below.
            _columnWidth = System.Math.Max((int)(planner.Font.Height * 1.8), _columnHeaderPainter.ArrowSize.Width + 4);
            _rowHeight = _occupiedBarPainter.Height + 6;
            ShowGuestNames = true;
        }

        public ColumnHeaderPainter ColumnHeaderPainter
        {
            get { return _columnHeaderPainter; }
        }

        public MonthHeaderPainter MonthHeaderPainter
        {
            get { return _monthHeaderPainter; }
        }

        public RowHeaderPainter RowHeaderPainter
        {
            get { return _rowHeaderPainter; }
        }

        public ForegroundPainter ForegroundPainter
        {
            get { return _foregroundPainter; }
        }

        public BackgroundPainter BackgroundPainter
        {
            get { return _backgroundPainter; }
        }

        public OccupiedBarPainter OccupiedBarPainter
        {
            get { return _occupiedBarPainter; }
        }

        public int ColumnWidth
        {
            get { return _columnWidth; }
        }

        public int RowHeight
        {
            get { return _rowHeight; }
        }

        /// <summary>
        /// The column at the right of the data area holds the scrollbar and the right arrow.
        /// </summary>
        public int VScrollbarWidth
        {
            get { return _columnWidth; }
        }

        /// <summary>
        /// Space above the add-row icon as a part of the icon's height.
        /// </summary>
        public double RowHeader_AddRowIcon_PaddingFactor
        {
            get { return (_rowHeight - 15) / 2.0 / 15; }
        }

        /// <summary>
        /// Whether the bars show the guest names.
        /// </summary>
        public bool ShowGuestNames { get; set; }
    }
}
