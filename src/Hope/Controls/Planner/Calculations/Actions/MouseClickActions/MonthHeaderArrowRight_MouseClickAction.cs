/*
 * Repeats a step action while the left mouse button stays held. The first call starts a Windows
 * Forms timer whose ticks call the action again at a shrinking interval. A mouse-button change
 * event stops the timer and marks the action finished. Each call repaints the control.
 */
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class MonthHeaderArrowRight_MouseClickAction : MouseClickAction
    {
        private const int TimerInitialInterval = 500;
        private const int TimerInterval = 50;
        private readonly Timer _timer;

        /// <summary>
        /// The days one step moves the calendar; the left arrow steps back.
        /// </summary>
        protected virtual int DaysPerStep { get { return 1; } }
        
        public MonthHeaderArrowRight_MouseClickAction(CalendarControl planner)
            : base(planner)
        {
            _timer = new Timer();
            // Each tick re-enters StartAction, so the timer itself drives the repetition.
            _timer.Tick += (_, __) => StartAction();
            _planner.CalculationData.Mouse.MouseButtonsChanged += () => CheckMouseButtonsForStopCondition();
        }

        private void CheckMouseButtonsForStopCondition()
        {
            // Any state other than exactly Left, such as a release or Left plus Right, ends the
            // repeat.
            if (_planner.CalculationData.Mouse.Buttons != MouseButtons.Left)
            {
                _timer.Stop();
                _timer.Dispose();
                _isFinished = true;
            }
        }

        public override void StartAction()
        {
            _planner.Data.StartDate.AddDays(DaysPerStep);
            if (!_timer.Enabled)
            {
                _timer.Interval = TimerInitialInterval;
                _timer.Start();
            }
            else
            {
                // The 500 ms first delay applies once; the first tick drops it straight to 50 ms.
                if (_timer.Interval == TimerInitialInterval)
                {
                    _timer.Interval = TimerInterval;
                }
                else
                {
                    // Shrinks about 1% per tick with truncation, so 50 becomes 49, then 48, and so
                    // on, never below 1 ms.
                    var interval = (int)(_timer.Interval * 0.99);
                    if (interval < 1)
                    {
                        interval = 1;
                    }
                    _timer.Interval = interval;
                }
            }

            PaintControl();
        }
    }
}
