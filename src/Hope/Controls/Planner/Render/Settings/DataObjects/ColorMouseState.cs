/*
 * Holds two colors for a planner element, one for normal drawing and one for while the mouse
 * hovers over it; changing either color invalidates the calendar so it repaints.
 */
using System.ComponentModel;
using System.Drawing;
using Dradavex.Hope.Controls.Planner.Calculations.Data;
using Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects.Base;

namespace Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ColorMouseState : SettingsDataObject
	{
		#region Properties

		private Color _highlighted;
		private Color _normal;

		public ColorMouseState(CalendarControl planner, Color normalColor, Color highlightedColor) : base(planner)
		{
			_normal = normalColor;
			_highlighted = highlightedColor;
		}

		public Color Normal
		{
			get { return _normal; }
			set
			{
				_normal = value;
				Redraw();
			}
		}

		public Color Highlighted
		{
			get { return _highlighted; }
			set
			{
				_highlighted = value;
				Redraw();
			}
		}

		#endregion

		public Color GetColor(Rectangle r)
		{
			// Returns the highlighted color when the planner's mouse data reports the pointer over
			// r for MouseButtonState.NoButton, and the normal color otherwise.
			if (_planner.CalculationData.Mouse.IsMouseOver(r, MouseButtonState.NoButton))
				return _highlighted;
			return _normal;
		}
	}
}
