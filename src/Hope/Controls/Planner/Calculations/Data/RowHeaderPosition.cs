/*
 * Holds a row header together with the rectangle it occupies on screen; both are set once in the
 * constructor and exposed read-only.
 */
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class RowHeaderPosition
    {
        private readonly Rectangle _position;
        private readonly RowHeader _rowHeader;

        public RowHeaderPosition(RowHeader rowHeader, Rectangle position)
        {
            _rowHeader = rowHeader;
            _position = position;
        }

        public RowHeader RowHeader
        {
            get { return _rowHeader; }
        }

        public Rectangle Position
        {
            get { return _position; }
        }
    }
}
