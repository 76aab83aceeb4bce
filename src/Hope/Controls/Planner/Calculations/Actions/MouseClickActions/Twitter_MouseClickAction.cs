/*
 * Handles a click on the planner's message area. A left click inside TwitterCloseRectangle stores
 * the latest tweet in Config.HideTwitterMessage and redraws. Any other click opens the browser. In
 * both cases the action finishes within StartAction.
 */
using Dradavex.Common;
using Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions.Base;

namespace Dradavex.Hope.Controls.Planner.Calculations.Actions.MouseClickActions
{
    public class Twitter_MouseClickAction : MouseClickAction
    {
        public Twitter_MouseClickAction(CalendarControl planner) : base(planner)
        {
        }

        public override void StartAction()
        {
            if (_planner.CalculationData.Mouse.IsMouseOver(_planner.CalculationData.TwitterCloseRectangle,
                                                           Data.MouseButtonState.LeftButton))
            {
                Config.HideTwitterMessage = TwitterHelper.GetLatestTweet();
                _planner.Redraw();
            }
            else
            {
                WebHelper.LaunchBrowser("http://social.example/planner");
            }

            _isFinished = true;
        }
    }
}
