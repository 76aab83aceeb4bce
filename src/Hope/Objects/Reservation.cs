using System;
using System.Diagnostics;
using System.Reflection;
using Dradavex.Hope.Controls.ActionLists;
using Dradavex.Hope.Database;
using Dradavex.Internationalization;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Enumerations;
using Dradavex.Model.Objects;
using Control = System.Windows.Forms.Control;

namespace Dradavex.Hope.Objects
{
	public delegate void ReservationEventHandler(Reservation item);

	/// <summary>
	/// A stay of a guest in a room from StartDate (first night) until EndDate (the day of
	/// departure, not a night).
	/// </summary>
	[Recyclable]
	[DebuggerDisplay("Reservation: StartDate={StartDate}, EndDate={EndDate}")]
	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class Reservation : BaseObjectGeneric
	{
		private DateTime _startDate;
		private DateTime _endDate;
		private Room _room;
		private Guest _guest;
		private ReservationStatus _status;
		private Referrer _referrer;
		private PaymentMethod _paymentMethod;
		private decimal _rate;
		private bool _isCustomRate;
		private string _cardNumber;
		private string _cardExpirationDate;
		private string _extraInformation;
		private string _reservationNumber;

		[IsRequired, DefaultSort, DefaultListColumn]
		public DateTime StartDate
		{
			get { return _startDate; }
			set { SetFieldValue(ref _startDate, value, "StartDate"); }
		}

		[IsRequired, DefaultListColumn]
		public DateTime EndDate
		{
			get { return _endDate; }
			set { SetFieldValue(ref _endDate, value, "EndDate"); }
		}

		[IsRequired, DefaultListColumn]
		[BaseObjectType(View = BaseObjectTypeView.DropDown, MainAction = MainAction.DropDown)]
		public Room Room
		{
			get { return _room; }
			set { SetFieldValue(ref _room, value, "Room"); }
		}

		[IsRequired, DefaultListColumn]
		public Guest Guest
		{
			get { return _guest; }
			set { SetFieldValue(ref _guest, value, "Guest"); }
		}

		[DefaultListColumn]
		[BaseObjectType(View = BaseObjectTypeView.DropDown, MainAction = MainAction.DropDown)]
		public ReservationStatus Status
		{
			get { return _status; }
			set { SetFieldValue(ref _status, value, "Status"); }
		}

		[BaseObjectType(View = BaseObjectTypeView.DropDown, MainAction = MainAction.DropDown)]
		public Referrer Referrer
		{
			get { return _referrer; }
			set { SetFieldValue(ref _referrer, value, "Referrer"); }
		}

		[Section("Payment")]
		[BaseObjectType(View = BaseObjectTypeView.DropDown, MainAction = MainAction.DropDown)]
		public PaymentMethod PaymentMethod
		{
			get { return _paymentMethod; }
			set { SetFieldValue(ref _paymentMethod, value, "PaymentMethod"); }
		}

		/// <summary>
		/// The price of the whole stay, not of one night.
		/// </summary>
		[Section("Payment"), CurrencyType, DefaultListColumn]
		public decimal Rate
		{
			get { return _rate; }
			set { SetFieldValue(ref _rate, value, "Rate"); }
		}

		/// <summary>
		/// True when the rate was typed in rather than calculated from the room's rates; a custom
		/// rate is never recalculated.
		/// </summary>
		[NoView]
		public bool IsCustomRate
		{
			get { return _isCustomRate; }
			set { SetFieldValue(ref _isCustomRate, value, "IsCustomRate"); }
		}

		[Section("Payment")]
		public string CardNumber
		{
			get { return _cardNumber; }
			set { SetFieldValue(ref _cardNumber, value, "CardNumber"); }
		}

		[Section("Payment")]
		public string CardExpirationDate
		{
			get { return _cardExpirationDate; }
			set { SetFieldValue(ref _cardExpirationDate, value, "CardExpirationDate"); }
		}

		[MemoSectionType]
		public string ExtraInformation
		{
			get { return _extraInformation; }
			set { SetFieldValue(ref _extraInformation, value, "ExtraInformation"); }
		}

		[DefaultListColumn]
		public string ReservationNumber
		{
			get { return _reservationNumber; }
			set { SetFieldValue(ref _reservationNumber, value, "ReservationNumber"); }
		}

		/// <summary>
		/// Recalculates the rate from the room's rates, unless the rate is custom or there is no
		/// room. A failed calculation leaves the rate as it was.
		/// </summary>
		public void CalculateAndSetRate()
		{
			if (_isCustomRate || _room == null) return;

			string errorMessage;
			decimal rate = CalculateRate(_room.RoomRates, _startDate, _endDate, out errorMessage);
			if (string.IsNullOrEmpty(errorMessage)) Rate = rate;
		}

		/// <summary>
		/// Sums, for every night from startdate up to (not including) enddate, the rate whose rate
		/// period covers that date and weekday; where several do, the one of highest priority wins.
		/// A night no rate covers gives an error message and 0.
		/// </summary>
		public static decimal CalculateRate(RoomRates roomRates, DateTime startdate, DateTime enddate, out string errorMessage)
		{
			errorMessage = null;
			if (roomRates == null || roomRates.Count == 0)
			{
				errorMessage = Translator.Get(LabelText.EditRoomAddRates);
				return 0;
			}

			decimal total = 0;
			for (DateTime night = startdate.Date; night < enddate.Date; night = night.AddDays(1))
			{
				RoomRate found = null;
				foreach (RoomRate roomRate in roomRates)
				{
					if (roomRate.RatePeriod == null || !IsInRatePeriod(roomRate.RatePeriod, night)) continue;
					if (found == null || roomRate.RatePeriod.Priority > found.RatePeriod.Priority) found = roomRate;
				}
				if (found == null)
				{
					errorMessage = Translator.Get(LabelText.NoRateFoundForDay, night.ToShortDateString());
					return 0;
				}
				total += found.Rate;
			}
			return total;
		}

		/// <summary>
		/// A period whose start lies after its end (e.g. November 15 to February 10) runs over the
		/// turn of the year.
		/// </summary>
		private static bool IsInRatePeriod(RatePeriod ratePeriod, DateTime date)
		{
			if (!ratePeriod.IsValidOnA(date.DayOfWeek)) return false;

			int start = (int)ratePeriod.StartMonth * 100 + ratePeriod.StartDay;
			int end = (int)ratePeriod.EndMonth * 100 + ratePeriod.EndDay;
			int day = date.Month * 100 + date.Day;
			if (start <= end) return day >= start && day <= end;
			return day >= start || day <= end;
		}

		/// <summary>
		/// The start date followed by a sequence number one higher than the highest number already
		/// given for that date, e.g. "20110314-3".
		/// </summary>
		public static string GenerateReservationNumber(DateTime startdate)
		{
			string prefix = startdate.ToString("yyyyMMdd") + "-";
			int highest = 0;
			foreach (Reservation reservation in DBService.Instance.GetReservationsLikeReservationNumber(prefix))
			{
				int number;
				if (reservation.ReservationNumber.StartsWith(prefix) && int.TryParse(reservation.ReservationNumber.Substring(prefix.Length), out number) && number > highest)
					highest = number;
			}
			return prefix + (highest + 1);
		}

		/// <summary>
		/// A stay needs at least one night, and its room must be free for all of them.
		/// </summary>
		public override Model.ResultStatus ValidateSelf()
		{
			var status = base.ValidateSelf();
			if (_endDate <= _startDate)
				status.AddError(Translator.Get(ValidationText.EnddateAfterStartdate));
			else if (_room != null && DBService.Instance.IsPeriodRoomCombinationOccupied(_startDate, _endDate, _room, this))
				status.AddError(Translator.Get(ValidationText.SelectedPeriodAlreadyOccupiedForRoom));
			return status;
		}

		/// <summary>
		/// The detail screen offers invoices and e-mail, the overview the reports of a period.
		/// </summary>
		public override Control GetActionListControl(ScreenType screenType)
		{
			if (screenType == ScreenType.Detail)
				return new ReservationDetailActionListControl();
			if (screenType == ScreenType.Overview)
				return new ReservationOverviewActionListControl();

			return base.GetActionListControl(screenType);
		}

		/// <summary>
		/// E.g. "Smith John, 101 [Double], 14-3-2011 - 16-3-2011".
		/// </summary>
		public override string ToShortString()
		{
			return string.Format("{0}, {1}, {2} - {3}", _guest != null ? _guest.ToShortString() : string.Empty,
				_room != null ? _room.ToShortString() : string.Empty, _startDate.ToShortDateString(), _endDate.ToShortDateString());
		}
	}

	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class Reservations : BaseObjectTypedCollection<Reservation>
	{
		public Reservations GetReservationsForRoomId(string roomId)
		{
			var result = new Reservations();
			foreach (Reservation reservation in this)
			{
				if (reservation.Room != null && reservation.Room.Id == roomId) result.Add(reservation);
			}
			return result;
		}

		/// <summary>
		/// Orders on the guest's short string; reservations without a guest come first.
		/// </summary>
		public void SortOnGuest()
		{
			Sort(delegate(BaseObject o1, BaseObject o2)
			{
				Guest g1 = ((Reservation)o1).Guest;
				Guest g2 = ((Reservation)o2).Guest;
				return string.Compare(g1 != null ? g1.ToShortString() : string.Empty, g2 != null ? g2.ToShortString() : string.Empty, StringComparison.CurrentCultureIgnoreCase);
			});
		}
	}
}
