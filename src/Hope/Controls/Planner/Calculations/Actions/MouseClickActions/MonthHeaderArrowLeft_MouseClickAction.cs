using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    /// <summary>
    /// Moves the calendar one day back, repeating while the left button is held, like its right
    /// arrow sibling.
    /// </summary>
    public class MonthHeaderArrowLeft_MouseClickAction : MouseClickAction
    {
        private const int TimerInitialInterval = 500;
        private const int TimerInterval = 50;
        private readonly Timer _timer;

        public MonthHeaderArrowLeft_MouseClickAction(CalendarControl planner)
            : base(planner)
        {
            _timer = new Timer();
            _timer.Tick += (_, __) => StartAction();
            _planner.CalculationData.Mouse.MouseButtonsChanged += () => CheckMouseButtonsForStopCondition();
        }

        private void CheckMouseButtonsForStopCondition()
        {
            if (_planner.CalculationData.Mouse.Buttons != MouseButtons.Left)
            {
                _timer.Stop();
                _timer.Dispose();
                _isFinished = true;
            }
        }

        public override void StartAction()
        {
            _planner.Data.StartDate.AddDays(-1);
            if (!_timer.Enabled)
            {
                _timer.Interval = TimerInitialInterval;
                _timer.Start();
            }
            else
            {
                if (_timer.Interval == TimerInitialInterval)
                {
                    _timer.Interval = TimerInterval;
                }
                else
                {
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
