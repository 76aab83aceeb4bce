/*
 * Pairs a header passed to the constructor with a data object the row creates itself; neither can
 * be replaced afterwards.
 */
namespace Dradavex.Hope.Controls.Planner.Data.Objects
{
    /// <summary>
    /// One calendar row: its header and its data.
    /// </summary>
    public class RowItem
    {
        private readonly RowHeader _header;
        /// <summary>
        /// Never replaced, so callers fill its occupied periods in place.
        /// </summary>
        private readonly RowItemData _data = new RowItemData();

        public RowItem(RowHeader header)
        {
            _header = header;
        }

        public RowHeader Header
        {
            get { return _header; }
        }

        public RowItemData Data
        {
            get { return _data; }
        }
    }
}
