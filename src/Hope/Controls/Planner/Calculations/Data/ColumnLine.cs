using System.Drawing;
using Dradavex.Hope.Controls.Planner.Data.Objects;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    /// <summary>
    /// A vertical day line in the data area: its top point, its height and the day it starts.
    /// </summary>
    public class ColumnLine
    {
        public Point Start { get; set; }
        public int Height { get; set; }
        public Date Date { get; set; }
    }
}
