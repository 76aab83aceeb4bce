/*
 * Gives the application one shared ORM service over a SQL Server Compact database file, which it
 * finds or creates from configuration. It also adds the reservation, guest and room queries the
 * application needs. Queries are built as And condition groups over Reservation properties and
 * passed to the inherited GetItems or Exists. Each change the base class reports goes through the
 * NotifyChanges override. That override fires the callback registered for the object's type, then
 * saves a Trail record of the change.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using Dradavex.Hope.Objects;
using Dradavex.Model.Objects;
using Dradavex.ORM;
using Dradavex.ORM.Metadata;
using Dradavex.ORM.Objects.Conditions;
using Dradavex.Security;

namespace Dradavex.Hope.Database {
	public class DBService : ORMGeneric
	{
		/// <summary>
		/// Created on the first read of Instance; every later read returns the same object and
		/// connection.
		/// </summary>
		private static DBService _instance;
		public static DBService Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new DBService(new SqlCeConnection(ConnectionString));
				}
				return _instance;
			}
		}

		/// <summary>
		/// The AppSettings value named ConnectionString is used as a format string whose {0}
		/// receives the full database file path, so a setting without {0} leaves the path out.
		/// </summary>
		private static string ConnectionString
		{
			get
			{
				var connectionString = System.Configuration.ConfigurationManager.AppSettings.Get("ConnectionString");
				var databaseFile = DatabaseLocation;

				// This is FALLBACK code. In case the database isn't found it will look for it in the same directory as the application was called from.
				if (!File.Exists(databaseFile)) {
					// Path.GetFileName drops the directory, so the bare file name is looked up
					// relative to the process's current directory. A file found there is copied
					// into the configured location before the connection string is built.
					var filename = Path.GetFileName(databaseFile);
					if (File.Exists(filename)) File.Copy(filename, databaseFile);
				}

				connectionString = string.Format(connectionString, DatabaseLocation);
				return connectionString;
			}
		}

		/// <summary>
		/// Swallows the two caught exception types and still returns the file path inside the
		/// configured directory, so a failed CreateDirectory only shows up when the file is used.
		/// </summary>
		private static string DatabaseLocation
		{
			get
			{
				if (!Directory.Exists(Config.DatabaseLocation)) {
					try {
						Directory.CreateDirectory(Config.DatabaseLocation);
					}
					catch (DirectoryNotFoundException) {
						// well this is bad ...
					}
					catch (ArgumentException) {
						
					}
				}
				return GetDatabaseFilePath(Config.DatabaseLocation);
			}
		}

		public static string GetDatabaseFilePath(string path) {
			return Path.Combine(path, "altavex.sdf");
		}

		/// <summary>
		/// Same directory check as DatabaseLocation, but returns false for the two caught exception
		/// types; other exceptions from CreateDirectory propagate.
		/// </summary>
		public static bool IsDatabaseLocationReachable
		{
			get
			{
				if (!Directory.Exists(Config.DatabaseLocation)) {
					try {
						Directory.CreateDirectory(Config.DatabaseLocation);
					}
					catch (DirectoryNotFoundException) {
						return false;
					}
					catch (ArgumentException ex) {
						ErrorHelper.AddException(ex, false);
						return false;
					}
				}
				return true;
			}
		}

		public Dradavex.Model.EmptyEventHandler RoomCollectionChanged;
		public Dradavex.Model.EmptyEventHandler GuestCollectionChanged;
		public Dradavex.Model.EmptyEventHandler ReservationCollectionChanged;
		public Dradavex.Model.EmptyEventHandler RoomAttributeCollectionChanged;
		protected void OnRoomCollectionChanged() {
			if (RoomCollectionChanged != null) RoomCollectionChanged();
		}
		protected void OnGuestCollectionChanged() {
			if (GuestCollectionChanged != null) GuestCollectionChanged();
		}
		protected void OnReservationCollectionChanged() {
			if (ReservationCollectionChanged != null) ReservationCollectionChanged();
		}
		protected void OnRoomAttributeCollectionChanged() {
			if (RoomAttributeCollectionChanged != null) RoomAttributeCollectionChanged();
		}


		/// <summary>
		/// Maps a type's FullName to the callback the NotifyChanges override fires for objects of
		/// exactly that type; a subclass has a different full name and is not matched.
		/// </summary>
		readonly System.Collections.Generic.Dictionary<string, Dradavex.Model.EmptyEventHandler> _notifiers =
			new System.Collections.Generic.Dictionary<string, Dradavex.Model.EmptyEventHandler>();

		public DBService(IDbConnection connection)
			: base(connection) {
			_notifiers.Add(typeof(Room).FullName, OnRoomCollectionChanged);
			_notifiers.Add(typeof(Guest).FullName, OnGuestCollectionChanged);
			_notifiers.Add(typeof(Reservation).FullName, OnReservationCollectionChanged);
			_notifiers.Add(typeof(RoomAttribute).FullName, OnRoomAttributeCollectionChanged);
		}

		/// <summary>
		/// Dictionary.Add rejects duplicate keys, so registering a type already present throws
		/// ArgumentException, including any of the four added by the constructor.
		/// </summary>
		public void NotifyChanges(Type t, Dradavex.Model.EmptyEventHandler e) {
			_notifiers.Add(t.FullName, e);
		}

		public bool IsMaxRoomCountReached() {
			int roomCount = GetCount<Room>();
			return Security.Security.IsMaxRoomCountReached(roomCount);
		}

		/// <summary>
		/// Creates an empty database file first when none exists, then passes this class's assembly
		/// to the base UpdateDatabase overload.
		/// </summary>
		public void UpdateDatabase() {
			if (!File.Exists(DatabaseLocation)) {
				using (var engine = new SqlCeEngine(ConnectionString))
					engine.CreateDatabase();
			}
			UpdateDatabase(GetType().Assembly);
		}

		/// <summary>
		/// Returns without doing anything when there is no database file; otherwise creates the
		/// backup folder if needed and copies the file there, overwriting any file of the same
		/// name.
		/// </summary>
		public static void BackupDatabase(string backupPath, string filename) {
			if (!File.Exists(DatabaseLocation)) return;

			string path = Path.Combine(backupPath, filename);

			if (!Directory.Exists(backupPath)) Directory.CreateDirectory(backupPath);

			File.Copy(DatabaseLocation, path, true);
		}

		/// <summary>
		/// Runs for each change the ORM reports. It first calls the type's registered callback, if
		/// any, then builds a Trail with local time, the object's id and its type name, fills it
		/// with SetChanges and stores it with SaveInternal.
		/// </summary>
		protected override void NotifyChanges(Dradavex.ORM.ChangeType changeType, Dradavex.Model.Objects.BaseObject baseObject) {
			var type = baseObject.GetType();
			if (_notifiers.ContainsKey(type.FullName)) _notifiers[type.FullName]();
			Trail trail = new Trail {
				ChangeType = changeType,
				ObjectId = baseObject.Id,
				Created = DateTime.Now,
				Type = baseObject.GetType().FullName
			};
			trail.SetChanges(changeType, baseObject);
			SaveInternal(trail, false);
		}

/**
* checkingInOn and checkingOutOn DO NOT have a time
* upperbound = exclusive, lowerbound = inclusive
*/
		public bool IsPeriodRoomCombinationOccupied(DateTime startdate, DateTime enddate, Room room, Reservation self) {
			Type res = typeof(Reservation);
			ConditionGroup group = new ConditionGroup(OperationType.And);

			// Strict comparisons let one stay's end date equal the next one's start date. Example:
			// existing 1–3 and new 3–5 in the same room gives StartDate 1 < 5 but EndDate 3 > 3
			// false, so the room counts as free.
			group.Conditions.Add(new ComparisonCondition(ComparisonType.LowerThen, new DBFieldInfo(res.GetProperty("StartDate")), enddate));
			group.Conditions.Add(new ComparisonCondition(ComparisonType.HigherThen, new DBFieldInfo(res.GetProperty("EndDate")), startdate));
			group.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(res.GetProperty("Room")), room));
			group.Conditions.Add(new NotSelfCondition(self));
			return Exists(res, group);
		}

		/**
		 * checkingInOn and checkingOutOn DO NOT have a time
		 * upperbound = inclusive, lowerbound = inclusive
		 */
		public Reservations GetReservations(DateTime startdate, DateTime enddate) {
			Console.WriteLine("Loading " + startdate.ToShortDateString() + " to " + enddate.ToShortDateString());
			Type res = typeof(Reservation);
			ConditionGroup group = new ConditionGroup(OperationType.And);
			// Both bounds are inclusive. For a 5–10 range, a reservation from 10 to 12 matches
			// because StartDate 10 <= 10 and EndDate 12 >= 5. Results are ordered by StartDate.
			group.Conditions.Add(new ComparisonCondition(ComparisonType.LowerThenOrEqual, new DBFieldInfo(res.GetProperty("StartDate")), enddate));
			group.Conditions.Add(new ComparisonCondition(ComparisonType.HigherThenOrEqual, new DBFieldInfo(res.GetProperty("EndDate")), startdate));
			return (Reservations) GetItems(typeof (Reservations), res, group, res.GetProperty("StartDate"));
		}

		/// <summary>
		/// Every argument is optional: each non-null one adds a condition, and the date bounds use
		/// the same inclusive overlap test as the two-date range overload.
		/// </summary>
		public Reservations GetReservations(DateTime? startdate, DateTime? enddate, Room room, Guest guest) {
			Type res = typeof(Reservation);
			var group = new ConditionGroup(OperationType.And);
			PropertyInfo startDateProperty = res.GetProperty("StartDate");

			if (enddate != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.LowerThenOrEqual, new DBFieldInfo(startDateProperty), enddate));
			}
			if (startdate != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.HigherThenOrEqual, new DBFieldInfo(res.GetProperty("EndDate")), startdate));
			}
			if (room != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(res.GetProperty("Room")), room));
			}
			if (guest != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(res.GetProperty("Guest")), guest));
			}
			return (Reservations) GetItems(typeof (Reservations), res, group, startDateProperty);
		}


		/**
		 * Count only those rooms that are visible
		 */
		public int GetRoomCount() {
			// Loads every room whose IsHidden is false and returns the collection's Count, so
			// hidden rooms are excluded.
			ConditionGroup group = new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(BaseObject.Properties.IsHidden), false));
			return GetItems(typeof(Rooms), typeof(Room), group).Count;
		}


		public Guests GetGuestsCheckingInOn(DateTime dt) {
			return GetGuests(dt, null);
		}

		public Guests GetGuestsCheckingOutOn(DateTime dt) {
			return GetGuests(null, dt);
		}

		/// <summary>
		/// Matches reservations whose StartDate or EndDate equals the given day after .Date strips
		/// the time. It then calls Guests.Add with each matching reservation's Guest, once per
		/// reservation.
		/// </summary>
		public Guests GetGuests(DateTime? checkInDate, DateTime? checkOutDate) {
			ConditionGroup group = new ConditionGroup(OperationType.And);

			if (checkInDate != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(typeof(Reservation).GetProperty("StartDate")), ((DateTime) checkInDate).Date));
			}
			if (checkOutDate != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(typeof(Reservation).GetProperty("EndDate")), ((DateTime) checkOutDate).Date));
			}
			var res = (Reservations)GetItems(typeof(Reservations), typeof(Reservation), group);

			var guests = new Guests();
			foreach (var r in res) guests.Add(r.Guest);
			return guests;
		}

		/// <summary>
		/// A null argument cannot convert to DateTime, so this call and the next bind to the
		/// nullable GetReservations overload, which matches exact days, not to the inclusive range
		/// overload.
		/// </summary>
		public Reservations GetReservationsCheckingInOn(DateTime dt) {
			return GetReservations(dt, null);
		}

		public Reservations GetReservationsCheckingOutOn(DateTime dt) {
			return GetReservations(null, dt);
		}

		/**
		 * This method is specific to Hope and does not belong in the ORM,
		 * but since the ORM has no connection (ha) with the Hope objects, I left this function here.
		 */
		public Reservations GetReservations(DateTime? checkingInOn, DateTime? checkingOutOn) {
			// Each given date is cut to .Date and compared for equality, so these are exact
			// check-in or check-out day matches; with both null the group has no conditions.
			ConditionGroup group = new ConditionGroup(OperationType.And);
			if (checkingInOn != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(typeof(Reservation).GetProperty("StartDate")), ((DateTime) checkingInOn).Date));
			}
			if (checkingOutOn != null) {
				group.Conditions.Add(new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(typeof(Reservation).GetProperty("EndDate")), ((DateTime) checkingOutOn).Date));
			}
			return (Reservations) GetItems(typeof (Reservations), typeof (Reservation), group);
		}

		public Reservations GetReservationsForReferrer(string referrerId) {
			return (Reservations) GetItems(typeof (Reservations), typeof (Reservation), new ConditionGroup(OperationType.And, new ComparisonCondition(ComparisonType.Equal, new DBFieldInfo(typeof(Reservation).GetProperty("Referrer")), referrerId)));
		}

		public Reservations GetReservationsLikeReservationNumber(string number) {
			ConditionGroup group = new ConditionGroup(OperationType.And);
			// The number is wrapped in % for a contains match, so % or _ inside it act as LIKE
			// wildcards. A null number yields "%%" because string concatenation treats null as
			// empty.
			group.Conditions.Add(new ComparisonCondition(ComparisonType.Like, new DBFieldInfo(typeof(Reservation).GetProperty("ReservationNumber")), '%' + number + '%'));
			return (Reservations) GetItems(typeof (Reservations), typeof (Reservation), group);
		}
	}
}
