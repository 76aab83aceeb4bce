/*
 * Holds a normal font and a hover font for a planner element; setting either font invalidates the
 * calendar so it repaints with the new font.
 */
using System.ComponentModel;
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects.Base;

namespace Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FontMouseState : SettingsDataObject
	{
		#region Properties

		private Font _highlighted;

		private Font _normal;

		public FontMouseState(CalendarControl planner, Font normal, Font highlighted) : base(planner)
		{
			_normal = normal;
			_highlighted = highlighted;
		}

		public Font Normal
		{
			get { return _normal; }
			set
			{
				_normal = value;
				Redraw();
			}
		}

		public Font Highlighted
		{
			get { return _highlighted; }
			set
			{
				_highlighted = value;
				Redraw();
			}
		}

		#endregion

		public Font GetFont(Rectangle r)
		{
			// Uses the same hover test as the color setting: the highlighted font when the mouse
			// data reports the pointer over r for MouseButtonState.NoButton, otherwise the normal
			// one.
			if (_planner.CalculationData.Mouse.IsMouseOver(r, MouseButtonState.NoButton))
				return _highlighted;
			return _normal;
		}
	}
}
