using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
    /// <summary>
    /// Month header layout: the drawn month headers plus the clickable show-today area.
    /// </summary>
    public class MonthHeaderData
    {
        private readonly MonthHeaderCollection _headers = new MonthHeaderCollection();

        public MonthHeaderCollection Headers
        {
            get { return _headers; }
        }

        public Rectangle ShowTodayArea { get; set; }
    }
}
