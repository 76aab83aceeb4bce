/*
 * Keeps the calendar's pointer position, held buttons and summed wheel delta. The control's input
 * handlers write these, and hit tests read them. Location and Buttons raise their events only when
 * the value actually changes.
 */
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Model;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    /// <summary>
    /// Mouse state of the calendar control, fed by its mouse events. A press raises
    /// ButtonToProcess, which the calculation engine clears when it starts the click action.
    /// </summary>
    public class MouseData
    {
        public event EmptyEventHandler MouseButtonsChanged;
        public event EmptyEventHandler MouseLocationChanged;

        private readonly CalendarControl _planner;
        private MouseButtons _buttons = MouseButtons.None;
        /// <summary>
        /// (-1,-1) lies left of and above the client area, so rectangle tests miss. The control
        /// also moves the pointer back here when it leaves with no button held.
        /// </summary>
        private Point _location = new Point(-1, -1);

        public MouseData(CalendarControl planner)
        {
            _planner = planner;
        }

        public bool ButtonToProcess { get; set; }

        /// <summary>
        /// The control only adds to this value, so two wheel notches of 120 before it is read give
        /// 240.
        /// </summary>
        public int WheelDelta { get; set; }

        public Point Location
        {
            get { return _location; }
            set
            {
                if (_location == value) return;
                _location = value;
                if (MouseLocationChanged != null)
                    MouseLocationChanged();
            }
        }

        /// <summary>
        /// A change that leaves a button down marks a press to process.
        /// </summary>
        public MouseButtons Buttons
        {
            get { return _buttons; }
            set
            {
                if (_buttons == value) return;
                _buttons = value;
                // Releasing one of two held buttons still leaves a button down, so it marks a
                // press as well. Only the change to None does not.
                if (value != MouseButtons.None)
                    ButtonToProcess = true;
                if (MouseButtonsChanged != null)
                    MouseButtonsChanged();
            }
        }

        public bool IsMouseOver(Rectangle r, MouseButtonState buttonState = MouseButtonState.Ignore)
        {
            if (!r.Contains(_location)) return false;
            switch (buttonState)
            {
                case MouseButtonState.NoButton:
                    return _buttons == MouseButtons.None;
                case MouseButtonState.LeftButton:
                    // This tests only the Left bit, so it still holds while another button is
                    // pressed along with it. NoButton, by contrast, needs every button up.
                    return (_buttons & MouseButtons.Left) == MouseButtons.Left;
                case MouseButtonState.RightButton:
                    return (_buttons & MouseButtons.Right) == MouseButtons.Right;
                default:
                    return true;
            }
        }

        public bool IsMouseOver(OccupiedPeriodCollection occupiedPeriods)
        {
            return occupiedPeriods.IsVisible(_location);
        }

        public bool IsMouseOver(RowHeaderPositionCollection rowHeaderPositions)
        {
            return rowHeaderPositions.Contains(_location);
        }

        /// <summary>
        /// The data area is asked of the calculation engine on each call, so the test follows the
        /// current layout.
        /// </summary>
        public bool IsMouseOverDataArea(MouseButtonState buttonState = MouseButtonState.Ignore)
        {
            return IsMouseOver(_planner.CalculationEngine.GetDataArea(), buttonState);
        }

        public bool IsMouseButtonDown()
        {
            return _buttons != MouseButtons.None;
        }

        public bool IsLeftMouseButtonDown()
        {
            return (_buttons & MouseButtons.Left) == MouseButtons.Left;
        }
    }
}
