/*
 * Static helpers for WinForms views: coordinate lookup within a form, gradient brush creation, and
 * running report output through ActionEngine. It also provides overloads that select an input
 * control's text on focus and clear the selection on leave.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dradavex.Actions;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Reporting;
using Dradavex.Reporting.Data.Base;
using Dradavex.View.Controls.Generic;

namespace Dradavex.View
{
	public static class ViewHelper
	{
		/// <summary>
		/// Sums Locations up the parent chain and stops before the Form. The result is in the
		/// form's client coordinates. For example, a button at (5,5) inside a panel at (10,40)
		/// gives (15,45).
		/// </summary>
		public static Point GetControlLocationOnForm(Control c)
		{
			if (c.Parent != null && !(c.Parent is Form))
			{
				var parentLocation = GetControlLocationOnForm(c.Parent);
				return new Point(parentLocation.X + c.Location.X, parentLocation.Y + c.Location.Y);
			}

			return c.Location;
		}

		/// <summary>
		/// The rectangle is a struct copy, so inflating it by one pixel above and below does not
		/// change the caller's value. The brush spans a height 2 larger than r.
		/// </summary>
		public static Brush CreateBrush(Rectangle r, Color c1, Color c2, float angle)
		{
			r.Inflate(0, 1);
			return new LinearGradientBrush(r, c1, c2, angle);
		}

		/// <summary>
		/// Hands the RTF rendering to ActionEngine.Execute without a result callback, so nothing is
		/// shown to the user here on failure.
		/// </summary>
		public static void ShowRtfInNewThread(Report report)
		{
			ActionEngine.Execute(() => ReportCreator.ShowAsRtf(report));
		}

		public static void ShowPdfInNewThread(Report report)
		{
			// The callback receives ShowAsPdf's result. Only NoPdfViewerInstalled produces a
			// message box, and every other result is silent.
			ActionEngine.Execute(() => ReportCreator.ShowAsPdf(report), (result) =>
            {
                if (result == ShowPdfResult.NoPdfViewerInstalled)
                {
                    MessageBox.Show(Translator.Get(LabelText.NoPdfViewer), Translator.Get(LabelText.NoPdfViewerCaption), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
			});
		}

		public static void PrintPdfInNewThread(Report report)
		{
			// Print returns a bool, and false shows a translated error box.
			ActionEngine.Execute(() => ReportCreator.Print(report), (result) =>
			                                                             {
			                                                             	if (!result)
			                                                             	{
			                                                             		MessageBox.Show(Translator.Get(LabelText.PrintingFailed), Translator.Get(LabelText.PrintingFailedCaption), MessageBoxButtons.OK, MessageBoxIcon.Error);	
			                                                             	}
			                                                             });
		}

		public static void HookEventToSelectDeselectOnEnter(TextBox c)
		{
			// Selects all text whenever focus arrives, by mouse or keyboard, and drops the
			// selection when focus leaves.
			c.GotFocus += (sender, e) => c.SelectAll();
			c.LostFocus += (sender, e) => c.DeselectAll();
		}

		public static void HookEventToSelectDeselectOnEnter(NumericUpDown c)
		{
			// The selection length comes from the control's ToString, not its Text. Select(0, 0)
			// on leave puts the caret at the start with nothing selected.
			c.GotFocus += (sender, e) => c.Select(0, c.ToString().Length);
			c.LostFocus += (sender, e) => c.Select(0, 0);
		}

		public static void HookEventToSelectDeselectOnEnter(TextBoxSelectObjectControl c)
		{
			// Focus is handled on the composite control, but selection acts on its inner Control.
			c.GotFocus += (sender, e) => c.Control.SelectAll();
			c.LostFocus += (sender, e) => c.Control.DeselectAll();
		}

		public static void HookEventToSelectDeselectOnEnter(DropDownSelectObjectControl c)
		{
			c.GotFocus += (sender, e) => c.Control.SelectAll();
			// Uses Select(0, 0) rather than DeselectAll, which leaves the caret at the start.
			c.LostFocus += (sender, e) => c.Control.Select(0, 0);
		}
	}
}
