/*
 * Holds the state that the planner's calculation code shares: mouse and keyboard data, occupied
 * periods, month, row and column header layouts, the current selection, the first visible row and
 * a bitmap cache. The constructor creates each sub-object once, and the properties that expose
 * them have getters only. Callers therefore change those objects in place and cannot swap them
 * out. Setting SelectedOccupiedPeriod also updates SelectedReservation so the two stay in step.
 * NumberOfColumns is not stored; it is computed each time from the planner's data area and column
 * width.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class CalculationData
    {
        /// <summary>
        /// This is the Delta that Windows Forms reports for one notch of a standard mouse wheel.
        /// </summary>
        public const int SingleMouseDeltaValue = 120;

        #region instance variables
        private readonly ColumnHeaderData _columnHeader;
        /// <summary>
        /// Keyed by string and reachable through BitmapCache; nothing in this class adds to it or
        /// clears it.
        /// </summary>
        private readonly Dictionary<string, Bitmap> _bitmapCache = new Dictionary<string, Bitmap>();
        private readonly KeyData _keyData;
        private readonly MonthHeaderData _monthHeader;
        private readonly MouseData _mouseData;
        private readonly OccupiedPeriodCollection _occupiedPeriods;
        private readonly CalendarControl _planner;
        private readonly RowHeaderPositionCollection _rowHeaderPositions;
        /// <summary>
        /// Protected and true by default, exposed through ProcessScrollbar.
        /// </summary>
        protected bool _processScrollbar = true;
        private int _firstVisibleRow;
        private OccupiedPeriod _periodMoving;
        #region Selection
        private OccupiedPeriod _selectedOccupiedPeriod;
        private SelectedPeriod _selectedPeriod;
        private Period _selectedReservation;
        #endregion

        #endregion

        /// <summary>
        /// Only the mouse and keyboard data get the planner; the collections and header data start
        /// out empty and on their own.
        /// </summary>
        public CalculationData(CalendarControl planner)
        {
            _planner = planner;
            _mouseData = new MouseData(planner);
            _keyData = new KeyData(planner);
            _occupiedPeriods = new OccupiedPeriodCollection();
            _monthHeader = new MonthHeaderData();
            _rowHeaderPositions = new RowHeaderPositionCollection();
            _columnHeader = new ColumnHeaderData();
        }

        #region properties
        /// <summary>
        /// These attributes keep the property out of the designer's property grid and out of the
        /// generated designer code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle RowHeader_AddRowIcon { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle RowHeader_AddRowMassIcon { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OccupiedPeriod SelectedOccupiedPeriod
        {
            get { return _selectedOccupiedPeriod; }
            set
            {
                // A non-null value also selects its Period, and null clears it. Setting
                // SelectedReservation directly does not touch _selectedOccupiedPeriod, so the two
                // can then differ.
                if (value != null)
                    _selectedReservation = value.Period;
                else
                    _selectedReservation = null;

                _selectedOccupiedPeriod = value;
            }
        }
        public Period SelectedReservation
        {
            get { return _selectedReservation; }
            set { _selectedReservation = value; }
        }

        public bool ProcessScrollbar
        {
            get { return _processScrollbar; }
            set { _processScrollbar = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int NumberOfColumns
        {
            // Integer division drops a partial column: for example, a 1000 px data area with 30 px
            // columns gives 33, not 33.3. ColumnWidth must be nonzero.
            get { return _planner.CalculationEngine.GetDataArea().Width / _planner.RenderSettings.ColumnWidth; }
        }

        public OccupiedPeriod PeriodMoving
        {
            get { return _periodMoving; }
            set { _periodMoving = value; }
        }

        public int FirstVisibleRow
        {
            get { return _firstVisibleRow; }
            set { _firstVisibleRow = value; }
        }

        /// <summary>
        /// Returns the live dictionary, so callers add to and read from the shared cache directly.
        /// </summary>
        public Dictionary<string, Bitmap> BitmapCache
        {
            get { return _bitmapCache; }
        }

        public MouseData Mouse
        {
            get { return _mouseData; }
        }

        public KeyData Keyboard
        {
            get { return _keyData; }
        }

        public OccupiedPeriodCollection OccupiedPeriods
        {
            get { return _occupiedPeriods; }
        }

        public MonthHeaderData MonthHeader
        {
            get { return _monthHeader; }
        }

        public RowHeaderPositionCollection RowHeaderPositions
        {
            get { return _rowHeaderPositions; }
        }

        public ColumnHeaderData ColumnHeader
        {
            get { return _columnHeader; }
        }

        public SelectedPeriod SelectedPeriod
        {
            get { return _selectedPeriod; }
            set { _selectedPeriod = value; }
        }

        /// <summary>
        /// Plain auto-properties holding the areas recorded for these rectangles; this class never
        /// sets them.
        /// </summary>
        public Rectangle TwitterRectangle { get; set; }

        public Rectangle TwitterCloseRectangle { get; set; }
        #endregion
    }
}
