/*
 * Groups a column header collection with two rectangles named for the left and right arrows. The
 * collection is created once and has no setter, so callers change that one instance in place. The
 * rectangles are plain settable values.
 */
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    public class ColumnHeaderData
    {
        private readonly ColumnHeaderCollection _columns = new ColumnHeaderCollection();

        private Rectangle _leftArrow;
        private Rectangle _rightArrow;

        public ColumnHeaderCollection Columns
        {
            get { return _columns; }
        }

        public Rectangle LeftArrow
        {
            get { return _leftArrow; }
            set { _leftArrow = value; }
        }

        public Rectangle RightArrow
        {
            get { return _rightArrow; }
            set { _rightArrow = value; }
        }
    }
}
