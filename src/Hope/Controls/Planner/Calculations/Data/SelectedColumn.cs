using System.Drawing;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    /// <summary>
    /// The part of one row covered by the period being selected.
    /// </summary>
    public class SelectedColumn
    {
        public Rectangle Rectangle { get; set; }
        public RowItem Row { get; set; }
    }
}
