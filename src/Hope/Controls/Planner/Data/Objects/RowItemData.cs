namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
    /// <summary>
    /// What one row holds: its occupied periods.
    /// </summary>
    public class RowItemData
    {
        private readonly PeriodCollection _occupiedPeriods = new PeriodCollection();

        public PeriodCollection OccupiedPeriods
        {
            get { return _occupiedPeriods; }
        }
    }
}
