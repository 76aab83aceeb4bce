/*
 * Makes sure the planner has data for the visible range, which runs from the planner's start date
 * to the engine's end date. A load is requested when nothing has been loaded yet or either end of
 * that range falls outside the loaded bounds. Load records new bounds, widened by 15 on each side
 * for interactive planners, before calling OnLoadData.
 */
using Dradavex.Hope.Controls.Planner.Data.Objects;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Controls.Planner.Data
{
    public static class DataLoader
    {
        public static void LoadDataWhenNeeded(CalendarControl planner)
        {
            if (planner == null || planner.Data == null)
            {
                return;
            }
            var requestStartDate = planner.Data.StartDate;
            Date requestEndDate = planner.CalculationEngine.GetEndDate();

            if (planner.Data.DataLoadedFrom == null || planner.Data.DataLoadedUntil == null)
            {
                Load(planner, requestStartDate, requestEndDate);
            }
            else
            {
                // Either end being outside triggers a load of the whole requested range, not only
                // the missing part.
                if (requestStartDate < planner.Data.DataLoadedFrom)
                {
                    Load(planner, requestStartDate, requestEndDate);
                    return;
                }
                if (requestEndDate > planner.Data.DataLoadedUntil)
                {
                    Load(planner, requestStartDate, requestEndDate);
                    return;
                }
            }
        }

        private static void Load(CalendarControl planner, Date startdate, Date enddate)
        {
            // The bounds are written before OnLoadData is called; widening them by 15 lets later
            // small moves stay inside the loaded range without another load.
            planner.Data.DataLoadedFrom = new Date(startdate, planner.IsInteractive ? -15 : 0);
            planner.Data.DataLoadedUntil = new Date(enddate, planner.IsInteractive ? 15 : 0);
            planner.OnLoadData();
        }
    }
}
