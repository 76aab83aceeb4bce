/*
 * Base for planner settings objects: Redraw invalidates the owning calendar control, so a changed
 * setting repaints it.
 */
namespace Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects.Base
{
	public class SettingsDataObject
	{
		protected CalendarControl _planner;

		public SettingsDataObject(CalendarControl planner)
		{
			_planner = planner;
		}

		protected void Redraw()
		{
			_planner.Invalidate();
		}
	}
}
