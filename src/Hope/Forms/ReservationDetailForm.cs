using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Hope.Controls;
using Dradavex.Hope.Database;
using Dradavex.Hope.Objects;
using Dradavex.Internationalization;
using Dradavex.Model;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using Dradavex.View.Controls.Custom;
using Dradavex.View.WinForms.Generic;

namespace Dradavex.Hope.Forms
{
	/// <summary>
	/// Create and edit dialog of a reservation: the ReservationDetailControl with the reservation's
	/// action panel beside it. Saving, validation and the close prompt come from EditFormBase.
	/// </summary>
	public class ReservationDetailForm : EditFormBase
	{
		private ReservationDetailControl ucReservationDetail;

		public ReservationDetailForm(Reservation item)
			: base(item, true)
		{
		}

		protected override void InitializeControl()
		{
			ucReservationDetail = new ReservationDetailControl { Location = new Point(6, 12) };
			Controls.Add(ucReservationDetail);

			// The panel sits right of the detail control and asks for this reservation at click
			// time, with what the form shows (a guest just picked, say) written into it.
			var actionList = _item.GetActionListControl(ScreenType.Detail) as ActionListControl;
			int width = ucReservationDetail.Right + 6;
			if (actionList != null)
			{
				actionList.Location = new Point(ucReservationDetail.Right + 6, 12);
				actionList.Size = new Size(200, ucReservationDetail.Height);
				actionList.GetBaseObjects += () => { SaveControl(_item); return new List<BaseObject> { _item }; };
				Controls.Add(actionList);
				width = actionList.Right + 6;
			}

			// The buttons and line are anchored to the bottom right, so they follow the new size.
			ClientSize = new Size(width, ucReservationDetail.Bottom + 12 + ClientSize.Height - lblLine.Top);
		}

		protected override void InitializeTexts()
		{
			base.InitializeTexts();
			Text = Translator.Get(CustomFormText.ReservationDetailForm, "Title");
		}

		protected override bool RefreshControl(BaseObject item)
		{
			ucReservationDetail.RefreshView((Reservation)item);
			return true;
		}

		protected override bool SaveControl(BaseObject item)
		{
			return ucReservationDetail.SaveView((Reservation)item);
		}

		protected override bool ClearControl()
		{
			return ucReservationDetail.ClearView();
		}

		protected override ResultStatus PersistObject()
		{
			return DBService.Instance.Save(_item);
		}

		protected override ResultStatus ValidateObject()
		{
			return DBService.Instance.ValidateItem(_item);
		}
	}
}
