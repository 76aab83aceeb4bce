/*
 * Hosts the planner calendar and ties its parts together. The constructor builds the data,
 * calculation state, render settings and both engines, each given this control. Every paint goes
 * through Draw, which applies the quality settings, lets a subclass prepare, reloads data,
 * calculates the layout from the current mouse and key state, and then renders. The input handlers
 * only record mouse and key state and request a repaint, so their effects take place in the next
 * Draw. The public On... methods raise the owner's events and do nothing when no handler is
 * attached.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Calculations;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Data;
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Hope.Controls.Planner.Render;
using Dradavex.Hope.Controls.Planner.Render.Settings;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Controls.Planner
{
    /// <summary>
    /// The planner calendar: rows (rooms) against days, with bookings as bars. It draws itself
    /// through the render engine, turns mouse and key input into actions through the calculation
    /// engine, and leaves loading and saving to its owner through events. The same control renders
    /// to a bitmap for printing and saving (RenderType File or Print, not interactive).
    /// </summary>
    public class CalendarControl : UserControl
    {
        /// <summary>
        /// These are protected, so a subclass can reach the calculation state, engine and data
        /// directly; the public properties expose the same instances.
        /// </summary>
        protected CalculationData _calculationData;
        protected CalculationEngine _calculationEngine;
        protected CalendarData _data;
        private readonly RenderEngine _renderEngine;
        /// <summary>
        /// This is not readonly because a font change replaces the settings with a fresh instance
        /// built from the control.
        /// </summary>
        private RenderSettings _renderSettings;
        /// <summary>
        /// It defaults to Gui, so a newly created control is interactive until RenderType is
        /// changed.
        /// </summary>
        private RenderType _renderType = RenderType.Gui;

        /// <summary>
        /// These quality settings are applied to every Graphics in Draw; the defaults hold until
        /// SetQuality is called.
        /// </summary>
        private InterpolationMode _interpolationMode = InterpolationMode.Default;
        private SmoothingMode _smoothingMode = SmoothingMode.Default;
        private PixelOffsetMode _pixelOffsetMode = PixelOffsetMode.Default;
        private CompositingQuality _compositingQuality = CompositingQuality.Default;
        private TextRenderingHint _textRenderingHint = TextRenderingHint.SystemDefault;

        #region Events
        /// <summary>
        /// The owner fills Data in its LoadData handler. OnLoadData raises it and then marks the
        /// scrollbar for processing.
        /// </summary>
        public event EmptyEventHandler LoadData;
        public event EmptyEventHandler TodayChanged;
        public event TEventHandler<RowHeader> RowHeaderClicked;
        public event TEventHandler<RowHeader> RowHeaderMouseOver;
        public event GenericEventHandler<RowHeader, Period> OccupiedDataMouseOver;
        public event GenericEventHandler<RowHeader, Period> SelectedOccupiedPeriodMouseClicked;
        public event GenericEventHandler<RowHeader, Period> EditPeriod;
        public event GenericEventHandler<RowHeader, Period> RowItemSelectedForPeriod;
        public event EmptyEventHandler AddRowClicked;
        public event EmptyEventHandler AddRowMassClicked;
        public event ReturnBaseObjectCollectionEventHandler GetReservationStatuses;
        public event GenericEventHandler<Period, BaseObject> ChangeReservationStatus;
        public event StringEventHandler DeleteReservation;
        #endregion

        public CalendarControl()
        {
            // AllPaintingInWmPaint, UserPaint and OptimizedDoubleBuffer send all drawing through
            // OnPaint into a back buffer, so no redraw flickers. ResizeRedraw repaints on every
            // size change, and Selectable lets the control take focus for key input.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            // Each part is created once per control; only the render settings are rebuilt later,
            // on a font change.
            _data = new CalendarData();
            _calculationData = new CalculationData(this);
            _renderSettings = new RenderSettings(this);
            _calculationEngine = new CalculationEngine(this);
            _renderEngine = new RenderEngine(this);
        }

        #region Properties
        public CalculationData CalculationData
        {
            get { return _calculationData; }
        }

        public CalculationEngine CalculationEngine
        {
            get { return _calculationEngine; }
        }

        public CalendarData Data
        {
            get { return _data; }
        }

        public RenderEngine RenderEngine
        {
            get { return _renderEngine; }
        }

        public RenderSettings RenderSettings
        {
            get { return _renderSettings; }
        }

        public RenderType RenderType
        {
            get { return _renderType; }
            set { _renderType = value; }
        }

        /// <summary>
        /// Only the on-screen calendar reacts to the mouse and keyboard, scrolls, and shows today,
        /// tips and the add-row icons.
        /// </summary>
        public bool IsInteractive
        {
            get { return _renderType == RenderType.Gui; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Call after the LoadData handler is attached: it shows the scrollbar of an interactive
        /// calendar and loads the visible range.
        /// </summary>
        public void Initialize()
        {
            // The Contains check stops a second Initialize from adding the scrollbar and its
            // ValueChanged handler twice. File and Print calendars get no scrollbar at all.
            if (IsInteractive && !Controls.Contains(_data.VScrollBar))
            {
                Controls.Add(_data.VScrollBar);
                _data.VScrollBar.ValueChanged += delegate
                                                     {
                                                         // The scrollbar value becomes the first visible row,
                                                         // so it counts rows, not pixels.
                                                         _calculationData.FirstVisibleRow = _data.VScrollBar.Value;
                                                         Redraw();
                                                     };
            }
            // With the loaded range forgotten, the ReloadData below has no earlier loaded range to
            // stay within.
            _data.DataLoadedFrom = null;
            _data.DataLoadedUntil = null;
            ReloadData();
        }

        /// <summary>
        /// Takes the month names, weekday names and help texts from the active language.
        /// </summary>
        public void InitializeLanguage()
        {
            // Clearing first lets this run again after a language change without doubling the
            // months.
            _data.Months.Clear();
            for (int month = 1; month <= 12; month++)
            {
                // The invariant English name builds the keys whatever the user's culture; for
                // example, month 3 gives "March.Long" and "March.Short".
                string english = DateHelper.GetMonthTextEnglish(month);
                _data.Months.Add(new MonthItem(month, Translator.Get(ControlText.Calendar, english + ".Long"),
                                               Translator.Get(ControlText.Calendar, english + ".Short")));
            }
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                // The key uses the enum name, such as "Monday.Short"; assigning by day replaces
                // any text from an earlier call.
                _data.Text.DaysOfWeekShort[day] = Translator.Get(ControlText.Calendar, day + ".Short");
            }
            _data.Text.ShowToday = Translator.Get(ControlText.Calendar, "ShowToday");
            _data.Text.HowToCreateReservation = Translator.Get(ControlText.Calendar, "HowToCreateReservation");
            _data.Text.HowToCreateRoomText = Translator.Get(ControlText.Calendar, "HowToCreateRoom");
            _data.Text.HowToEditReservationMove = Translator.Get(ControlText.Calendar, "HowToEditReservationMove");
            _data.Text.HowToEditReservationStartdate = Translator.Get(ControlText.Calendar, "HowToEditReservationStartdate");
            _data.Text.HowToEditReservationEnddate = Translator.Get(ControlText.Calendar, "HowToEditReservationEnddate");
            _data.Text.HowToEditReservationStatus = Translator.Get(ControlText.Calendar, "HowToEditReservationStatus");
            Redraw();
        }

        public void SetQuality(InterpolationMode interpolationMode, SmoothingMode smoothingMode, PixelOffsetMode pixelOffsetMode,
                               CompositingQuality compositingQuality, TextRenderingHint textRenderingHint)
        {
            _interpolationMode = interpolationMode;
            _smoothingMode = smoothingMode;
            _pixelOffsetMode = pixelOffsetMode;
            _compositingQuality = compositingQuality;
            _textRenderingHint = textRenderingHint;
            Redraw();
        }
        #endregion

        #region Loading and drawing
        /// <summary>
        /// Loads when the visible range left the loaded one.
        /// </summary>
        public void ReloadData()
        {
            DataLoader.LoadDataWhenNeeded(this);
        }

        public void Redraw()
        {
            // This only invalidates. The paint follows when the message loop gets to it, so
            // several calls in a row give one paint.
            Invalidate();
        }

        /// <summary>
        /// Runs before each drawing; the owner can bring its data up to date here.
        /// </summary>
        protected virtual void OnDraw()
        {
        }

        /// <summary>
        /// Draws the whole calendar on g, also for printing and saving.
        /// </summary>
        public void Draw(Graphics g)
        {
            // The quality settings go onto g first, so print and file output follow SetQuality
            // too.
            g.InterpolationMode = _interpolationMode;
            g.SmoothingMode = _smoothingMode;
            g.PixelOffsetMode = _pixelOffsetMode;
            g.CompositingQuality = _compositingQuality;
            g.TextRenderingHint = _textRenderingHint;
            g.Clear(BackColor);
            // OnDraw runs before ReloadData and Calculate, so anything the owner updates there is
            // part of this draw's load and layout.
            OnDraw();
            ReloadData();
            // Calculate comes before Render so the render uses the layout of this draw.
            _calculationEngine.Calculate(g);
            _renderEngine.Render(g);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        /// <summary>
        /// The size that shows the days from the start day up to and including enddate, with the
        /// rows from the first visible one on, at most maximumRows of them.
        /// </summary>
        public Size GetSizeForEnddate(DateTime enddate, int maximumRows = int.MaxValue)
        {
            // Rows are counted from the first visible one and capped at maximumRows; for example,
            // 30 rows with row 5 first visible and a cap of 10 give 10.
            int rows = Math.Min(_data.RowItems.Count - _calculationData.FirstVisibleRow, maximumRows);
            // Both end days count: a start on the 1st and an end on the 10th give 10 columns.
            int columns = (int)(enddate.Date - _data.StartDate.GetAsDateTime()).TotalDays + 1;
            // The width is the row header, plus one column per day, plus the scrollbar. The height
            // is the month and column header bands plus one row height per row.
            int width = _calculationEngine.GetWidthRowHeader() + columns * _renderSettings.ColumnWidth +
                        _renderSettings.VScrollbarWidth;
            int height = _renderSettings.MonthHeaderPainter.Height + _renderSettings.ColumnHeaderPainter.Height +
                         rows * _renderSettings.RowHeight;
            return new Size(width, height);
        }

        public int GetNumberOfRowsForHeight(int height)
        {
            // This inverts the height formula of GetSizeForEnddate, and integer division drops a
            // partial row. For example, headers of 40 and 20 with a row height of 25 give 3 rows
            // for a height of 150.
            return (height - _renderSettings.MonthHeaderPainter.Height - _renderSettings.ColumnHeaderPainter.Height) /
                   _renderSettings.RowHeight;
        }

        /// <summary>
        /// Renders the calendar from startdate to enddate into an image file; loadData fills the
        /// calendar's rows for the range it asks for.
        /// </summary>
        public static bool SaveToFile(DateTime startdate, DateTime enddate, bool showGuestNames, string filename,
                                      ImageFormat imageFormat, Action<CalendarControl> loadData)
        {
            // This is a temporary control that is never shown; the using block disposes it once
            // the image is saved.
            using (CalendarControl planner = new CalendarControl())
            {
                // File mode makes the control non-interactive before Initialize, so no scrollbar
                // is added.
                planner.RenderType = RenderType.File;
                planner.RenderSettings.ShowGuestNames = showGuestNames;
                // The start day is set before Initialize, so it is already in place when
                // Initialize loads data.
                planner.Data.SetStartDay(startdate);
                planner.LoadData += () => loadData(planner);
                planner.InitializeLanguage();
                planner.Initialize();
                planner.SetQuality(InterpolationMode.Default, SmoothingMode.AntiAlias, PixelOffsetMode.Default,
                                   CompositingQuality.Default, TextRenderingHint.AntiAlias);
                // The rows decide the height, so the size is taken after the first load.
                planner.Size = planner.GetSizeForEnddate(enddate);
                // Loading again at the new size and then measuring again lets rows loaded for the
                // wider range count in the final height.
                planner.ReloadData();
                planner.Size = planner.GetSizeForEnddate(enddate);
                using (Bitmap bitmap = new Bitmap(planner.Width, planner.Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        planner.Draw(g);
                    }
                    bitmap.Save(filename, imageFormat);
                }
            }
            // Every path that gets this far returns true; a failing save throws instead of
            // returning false.
            return true;
        }
        #endregion

        #region Input
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // A new font gets a fresh settings instance built from the control, and the scrollbar
            // is marked for processing in the next calculation.
            _renderSettings = new RenderSettings(this);
            _calculationData.ProcessScrollbar = true;
            Redraw();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // _calculationData is null until the constructor body assigns it, and a resize raised
            // during base construction would arrive here first.
            if (_calculationData != null)
                _calculationData.ProcessScrollbar = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _calculationData.Mouse.Location = e.Location;
            Redraw();
        }

        /// <summary>
        /// Paints at once, so the press is turned into an action before the release arrives.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus lets the following key presses reach OnKeyDown.
            Focus();
            _calculationData.Mouse.Location = e.Location;
            // Buttons are OR'ed in, so a second button pressed while one is held joins the set;
            // the Mouse setter then marks a press to process.
            _calculationData.Mouse.Buttons |= e.Button;
            Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _calculationData.Mouse.Location = e.Location;
            // Only the released button is cleared; any other held button stays in the set.
            _calculationData.Mouse.Buttons &= ~e.Button;
            Redraw();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // While a button is held, the pointer keeps its last location, so a drag that leaves
            // the control still has a position. Otherwise the pointer is moved outside the client
            // area, so hover tests miss.
            if (_calculationData.Mouse.Buttons == MouseButtons.None)
            {
                _calculationData.Mouse.Location = new Point(-1, -1);
                Redraw();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Deltas are summed rather than replaced, so two notches before the next paint give
            // 240, not 120.
            _calculationData.Mouse.WheelDelta += e.Delta;
            Redraw();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Only one key is kept, so a later press replaces the earlier one.
            _calculationData.Keyboard.IsControlKeyPressed = e.Control;
            _calculationData.Keyboard.Key = e.KeyCode;
            Redraw();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            _calculationData.Keyboard.IsControlKeyPressed = e.Control;
            // Releasing a key clears it without a redraw, so the cleared key is first seen at the
            // next paint.
            _calculationData.Keyboard.Key = Keys.None;
        }
        #endregion

        #region Event raisers
        public void OnLoadData()
        {
            if (LoadData != null)
                LoadData();
            // The row count may have changed.
            _calculationData.ProcessScrollbar = true;
        }

        public void OnTodayChanged()
        {
            if (TodayChanged != null)
                TodayChanged();
        }

        public void OnRowHeaderClicked(RowHeader rowHeader)
        {
            if (RowHeaderClicked != null)
                RowHeaderClicked(rowHeader);
        }

        public void OnRowHeaderMouseOver(RowHeader rowHeader)
        {
            if (RowHeaderMouseOver != null)
                RowHeaderMouseOver(rowHeader);
        }

        public void OnOccupiedDataMouseOver(RowHeader rowHeader, Period period)
        {
            if (OccupiedDataMouseOver != null)
                OccupiedDataMouseOver(rowHeader, period);
        }

        public void OnSelectedOccupiedPeriodMouseClicked(RowHeader rowHeader, Period period)
        {
            if (SelectedOccupiedPeriodMouseClicked != null)
                SelectedOccupiedPeriodMouseClicked(rowHeader, period);
        }

        public void OnEditPeriod(RowHeader rowHeader, Period period)
        {
            if (EditPeriod != null)
                EditPeriod(rowHeader, period);
        }

        public void OnRowItemSelectedForPeriod(RowHeader rowHeader, Period period)
        {
            if (RowItemSelectedForPeriod != null)
                RowItemSelectedForPeriod(rowHeader, period);
        }

        public void OnAddRowClicked()
        {
            if (AddRowClicked != null)
                AddRowClicked();
        }

        public void OnAddRowMassClicked()
        {
            if (AddRowMassClicked != null)
                AddRowMassClicked();
        }

        /// <summary>
        /// The statuses a booking can be changed to; null when no handler is attached.
        /// </summary>
        public BaseObjectCollection OnGetReservationStatuses()
        {
            return GetReservationStatuses != null ? GetReservationStatuses() : null;
        }

        public void OnChangeReservationStatus(Period period, BaseObject status)
        {
            if (ChangeReservationStatus != null)
                ChangeReservationStatus(period, status);
            // The counter goes up on every call, whether or not a handler is attached.
            Config.NumberOfReservationsStatusChangedWithCalendar++;
            Redraw();
        }

        public void OnDeleteReservation(string identifier)
        {
            if (DeleteReservation != null)
                DeleteReservation(identifier);
            Redraw();
        }
        #endregion
    }
}
