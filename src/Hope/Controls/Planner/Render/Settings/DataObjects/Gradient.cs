/*
 * Describes a two-color linear gradient at a given angle for planner drawing. Changing any part
 * invalidates the calendar, and GetBrush builds a new brush for a rectangle on each call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects.Base;

namespace Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Gradient : SettingsDataObject
	{
		#region Properties

		private int _angle;
		private Color _color1;
		private Color _color2;

		public Gradient(CalendarControl planner, Color color1, Color color2, int angle) : base(planner)
		{
			_color1 = color1;
			_color2 = color2;
			_angle = angle;

		}

		public Color Color1
		{
			get { return _color1; }
			set
			{
				_color1 = value;
				Redraw();
			}
		}

		public Color Color2
		{
			get { return _color2; }
			set
			{
				_color2 = value;
				Redraw();
			}
		}

		public int Angle
		{
			get { return _angle; }
			set
			{
				_angle = value;
				Redraw();
			}
		}

		#endregion

		public LinearGradientBrush GetBrush(Rectangle r)
		{
			// The brush area is r grown by one pixel above and below, so r=(0,10,50,20) gives
			// (0,9,50,22). Each call returns a new LinearGradientBrush, which is IDisposable and
			// owned by the caller.
			var r2 = new Rectangle(r.X, r.Y - 1, r.Width, r.Height + 2);
			return new LinearGradientBrush(r2, _color1, _color2, _angle);
		}

		public LinearGradientBrush GetBrush(RectangleF r)
		{
			var r2 = new RectangleF(r.X, r.Y - 1, r.Width, r.Height + 2);
			return new LinearGradientBrush(r2, _color1, _color2, _angle);
		}
	}
}
