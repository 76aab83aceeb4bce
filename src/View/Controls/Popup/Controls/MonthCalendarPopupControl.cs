using System.Windows.Forms;
using Dradavex.Model;
using Dradavex.View.Controls.Popup.Controls.Interfaces;

namespace Dradavex.View.Controls.Popup.Controls
{
    /// <summary>
    /// A month calendar for a popup: picking a day (click or Enter) raises ValueSelected.
    /// </summary>
    public class MonthCalendarPopupControl : MonthCalendar, IPopup
    {
        public event EmptyEventHandler ValueSelected;

        public MonthCalendarPopupControl()
        {
            DateSelected += (sender, e) => OnValueSelected();
            KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    OnValueSelected();
            };
        }

        protected void OnValueSelected()
        {
            var handler = ValueSelected;
            if (handler != null) handler();
        }
    }
}
