using System.ComponentModel;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    /// <summary>
    /// Object containing selected period information.
    /// </summary>
    public class SelectedPeriod
    {
        #region Variables

        /// <summary>
        /// The selected period.
        /// </summary>
        private readonly Period _period;

        /// <summary>
        /// The selected row header.
        /// </summary>
        private readonly RowHeader _rowHeader;

        #endregion

        #region Properties

        /// <summary>
        /// The selected period.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Period Period
        {
            get { return _period; }
        }

        /// <summary>
        /// The selected row.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowHeader RowHeader
        {
            get { return _rowHeader; }
        }

        #endregion


        /// <summary>
        /// Builds the period from the two dates and hands it to the other constructor, so both
        /// paths store state the same way.
        /// </summary>
        public SelectedPeriod(Date start, Date end, RowHeader rowHeader) : this(new Period(start, end), rowHeader)
        {
            
        }

        /// <summary>
        /// Both fields are readonly and set only here, so the period and row stay fixed for the
        /// life of the object; neither argument is checked for null.
        /// </summary>
        public SelectedPeriod(Period period, RowHeader rowHeader)
        {
            _period = period;
            _rowHeader = rowHeader;
        }
    }
}
