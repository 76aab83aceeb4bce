/*
 * Groups the text settings for a planner element: format flags plus a hover-aware color and font.
 * The getters delegate to the child ColorMouseState and FontMouseState objects. These children
 * share this planner, so editing them or replacing them both trigger a repaint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects.Base;

namespace Dradavex.Hope.Controls.Planner.Render.Settings.DataObjects
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TextMouseState : SettingsDataObject
	{
		#region Properties

		private TextFormatFlags _formatFlags;

		public TextFormatFlags FormatFlags
		{
			get { return _formatFlags; }
			set
			{
				_formatFlags = value;
				Redraw();
			}
		}

		private ColorMouseState _foreColor;

		public ColorMouseState ForeColor
		{
			get { return _foreColor; }
			set
			{
				_foreColor = value;
				Redraw();
			}
		}

		private FontMouseState _font;

		public FontMouseState Font
		{
			get { return _font; }
			set
			{
				_font = value;
				Redraw();
			}
		}

		#endregion

		/// <summary>
		/// Reuses the normal color and font for the highlighted state, so hovering does not change
		/// how the text looks.
		/// </summary>
		public TextMouseState(CalendarControl planner, Color normalColor, Font normalFont, TextFormatFlags formatFlags) : this(planner, normalColor, normalFont, normalColor, normalFont, formatFlags)
		{
		}

		public TextMouseState(CalendarControl planner, Color normalColor, Font normalFont, Color highlightedColor, Font highlightedFont, TextFormatFlags formatFlags) : base(planner)
		{
			// The children get the same planner, so their own setters invalidate it.
			_foreColor = new ColorMouseState(_planner, normalColor, highlightedColor);
			_font = new FontMouseState(_planner, normalFont, highlightedFont);
			_formatFlags = formatFlags;
		}

		public Color GetForeColor(Rectangle r)
		{
			return _foreColor.GetColor(r);
		}

		public Font GetFont(Rectangle r)
		{
			return _font.GetFont(r);
		}
	}
}
