using System;
using Dradavex.Hope.Objects;
using Dradavex.Hope.Forms.Generic;
using Dradavex.Model;
using Dradavex.Model.Objects;
using Dradavex.View.WinForms.Generic;
using Dradavex.View.WinForms;
using Dradavex.Hope.Controls.Filters;

namespace Dradavex.Hope.Forms
{
	/// <summary>
	/// Opens every modal window of the application, so that the parent form is disabled while a
	/// dialog is open and re-enabled afterwards. All routes except ShowOptions pass through the
	/// private ShowDialog helper.
	/// </summary>
	public class FormLoader
	{
		#region Generics

		/// <summary>
		/// The cast cannot fail for a non-null result, because the object is created from
		/// typeof(T). A cancelled dialog gives null.
		/// </summary>
		internal static T ShowCreateGeneric<T>(System.Windows.Forms.Form parentForm) where T : BaseObject
		{
			return (T)ShowCreateGeneric(parentForm, typeof(T));
		}

		/// <summary>
		/// Shows the generic create object form with a new object of the given type.
		/// When the user clicks OK, the form will save itself and the filled
		/// object is returned to the caller. When the user aborts the action,
		/// a null value is returned.
		/// </summary>
		/// <param name="parentForm">Parent windows form.</param>
		/// <param name="type">The type of the new object to create.</param>
		/// <returns>The newly created object or null when aborted.</returns>
		internal static BaseObject ShowCreateGeneric(System.Windows.Forms.Form parentForm, Type type)
		{
			// A new, unsaved object is passed to the edit form with persistence on. On OK the form
			// has saved it.
			BaseObject item = BaseObject.Create(type);
			System.Windows.Forms.DialogResult r = ShowEditGeneric(parentForm, item);
			// On any result other than OK the object is dropped and the caller gets null. It may
			// still have been filled in, but it is not returned.
			if (r == System.Windows.Forms.DialogResult.OK)
			{
				return item;
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// Shows the generic edit object form with a given object.
		/// When the user clicks OK, the form will save itself.
		/// </summary>
		/// <param name="parentForm">Parent windows form.</param>
		/// <param name="item">The existing object to display.</param>
		/// <returns>The result of the dialog.</returns>
		internal static System.Windows.Forms.DialogResult ShowEditGeneric(System.Windows.Forms.Form parentForm, BaseObject item)
		{
			// Edits started through this overload are always saved to the database by the form.
			// Use the three-argument overload to edit without saving.
			return ShowEditGeneric(parentForm, item, true);
		}

		/// <summary>
		/// Shows the generic edit object form with a given object.
		/// </summary>
		/// <param name="parentForm">Parent windows form.</param>
		/// <param name="item">The object to display.</param>
		/// <param name="persistToDatabase">Whether the form saves the object to the database.</param>
		/// <returns>The result of the dialog.</returns>
		internal static System.Windows.Forms.DialogResult ShowEditGeneric(System.Windows.Forms.Form parentForm, BaseObject item, bool persistToDatabase)
		{
			// persistToDatabase decides whether OK writes the object. With false, the changes stay
			// on the object only, and the caller must save it.
			return ShowDialog(parentForm, new GenericEditForm(item, persistToDatabase));
		}

		/// <summary>
		/// Shows the generic list form for a supplied type and supplied collection type.
		/// </summary>
		internal static void ShowListGeneric<T, C>(System.Windows.Forms.Form parentForm)
			where T : BaseObject, new()
			where C : BaseObjectTypedCollection<T>, new()
		{
			ShowDialog(parentForm, new GenericListForm<T, C>());
		}

		/// <summary>
		/// Show the recycle bin for a supplied type and collection type.
		/// </summary>
		internal static void ShowRecycleBinGeneric<T, C>(System.Windows.Forms.Form parentForm)
			where T : BaseObject, new()
			where C : BaseObjectCollection
		{
			// C only needs to be a BaseObjectCollection here, while the list and selection methods
			// need a typed collection with a parameterless constructor.
			ShowRecycleBinGeneric(parentForm, typeof(T), typeof(C));
		}
		/// <summary>
		/// Show the recycle bin for a supplied type and collection type.
		/// </summary>
		/// <param name="singleType">The type of the object inside the linked recycle bin.</param>
		/// <param name="collectionType">The type of collection that will be shown inside the recycle bin.</param>
		internal static void ShowRecycleBinGeneric(System.Windows.Forms.Form parentForm, Type singleType, Type collectionType)
		{
			// The recycle bin is built from runtime types, so the generic overload only forwards
			// typeof(T) and typeof(C).
			ShowDialog(parentForm, new GenericRecycleBinForm(singleType, collectionType));
		}

		/// <summary>
		/// Shows the generic view form for a given object.
		/// </summary>
		/// <param name="parentForm">Parent form.</param>
		/// <param name="item">Object to view.</param>
		internal static void ShowViewGeneric(System.Windows.Forms.Form parentForm, BaseObject item)
		{
			// The view form shows the object only. Its dialog result is ignored here.
			ShowDialog(parentForm, new GenericViewForm(item));
		}


		/// <summary>
		/// Show the selection form for a supplied type and collection type. 
		/// If the user made a selection, the object is returned, otherwise
		/// the passed object is returned.
		/// </summary>
		internal static T ShowSelectionFormGeneric<T, C>(System.Windows.Forms.Form parent, T currentItem)
			where T : BaseObject, new()
			where C : BaseObjectTypedCollection<T>, new()
		{
			return (T)ShowSelectionFormGeneric(parent, currentItem, typeof(T));
		}
		/// <summary>
		/// Show the selection form for a supplied type. 
		/// If the user made a selection, the object is returned, otherwise
		/// the passed object is returned.
		/// </summary>
		/// <param name="singleType">The type of the object that the user can select.</param>
		internal static BaseObject ShowSelectionFormGeneric(System.Windows.Forms.Form parent, BaseObject currentItem, Type singleType)
		{
			// The single-selection form is built from the item type alone, unlike the
			// multi-selection form, which also receives the collection type.
			SelectionForm f = new GenericSelectionForm(singleType);
			// MultiSelect is set before the dialog is shown, so the form opens in single-selection
			// mode.
			f.MultiSelect = false;
			// Only OK replaces the value. On cancel the caller gets currentItem back unchanged,
			// which may be null, so callers can assign the result without checking.
			if (ShowDialog(parent, f) == System.Windows.Forms.DialogResult.OK)
			{
				// SelectedItem is returned as the form gives it. The generic overload then casts
				// it to T, which throws if the item is of another type.
				return f.SelectedItem;
			}
			else
			{
				return currentItem;
			}
		}

		/// <summary>
		/// Show the multi selection form for a supplied type and collection type. 
		/// If the user made a selection, the selected objects are returned, otherwise
		/// an empty collection is returned.
		/// </summary>
		/// <param name="hideItems">The objects that are not offered for selection.</param>
		internal static C ShowMultiSelectionFormGeneric<T, C>(System.Windows.Forms.Form parent, BaseObjectCollection hideItems)
			where T : BaseObject, new()
			where C : BaseObjectTypedCollection<T>, new()
		{
			SelectionForm f = new GenericSelectionForm(typeof(T), typeof(C), hideItems);
			f.MultiSelect = true;
			C result = (C)Activator.CreateInstance(typeof(C));
			if (ShowDialog(parent, f) == System.Windows.Forms.DialogResult.OK)
			{
				// Each selected item is cast to T. An item of another type raises
				// InvalidCastException instead of being skipped.
				foreach (BaseObject i in f.SelectedItems)
				{
					result.Add((T)i);
				}
			}
			return result;
		}

		/// <summary>
		/// Show the multi selection form for a supplied type and collection type. 
		/// If the user made a selection, the selected objects are returned, otherwise
		/// an empty collection is returned.
		/// </summary>
		/// <param name="hideItems">The objects that are not offered for selection.</param>
		/// <param name="singleType">The type of the object that the user can select.</param>
		/// <param name="collectionType">The type of the collection that must be returned.</param>
		internal static BaseObjectCollection ShowMultiSelectionFormGeneric(System.Windows.Forms.Form parent, BaseObjectCollection hideItems, Type singleType, Type collectionType)
		{
			// hideItems is passed to the form so that those objects are not offered. Passing the
			// caller's current selection keeps duplicates out of the result.
			SelectionForm f = new GenericSelectionForm(singleType, collectionType, hideItems);
			// MultiSelect is set before the dialog is shown, so several items can be chosen.
			f.MultiSelect = true;
			// The result collection is created before the dialog is shown, so a cancelled dialog
			// returns an empty collection, never null.
			BaseObjectCollection result = BaseObjectCollection.Create(collectionType);
			if (ShowDialog(parent, f) == System.Windows.Forms.DialogResult.OK)
			{
				// Items are added in the order that SelectedItems gives them.
				foreach (BaseObject i in f.SelectedItems)
				{
					result.Add(i);
				}
			}
			// The caller gets a new collection, not one owned by the form.
			return result;
		}

		#endregion

		#region Room

		/// <summary>
		/// Show the create room dialog.
		/// </summary>
		public static Room ShowCreateRoom(System.Windows.Forms.Form parentForm)
		{
			return ShowCreateGeneric<Room>(parentForm);
		}
		/// <summary>
		/// Show the edit room dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditRoom(System.Windows.Forms.Form parentForm, Room item)
		{
			return ShowEditGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the view room dialog.
		/// </summary>
		public static void ShowViewRoom(System.Windows.Forms.Form parentForm, Room item)
		{
			ShowViewGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the list of rooms.
		/// </summary>
		public static void ShowListRoom(System.Windows.Forms.Form parentForm)
		{
			ShowListGeneric<Room, Rooms>(parentForm);
		}
		/// <summary>
		/// Shows the selection dialog of rooms.
		/// </summary>
		public static Room ShowSelectionRoom(System.Windows.Forms.Form parent, Room currentItem)
		{
			return ShowSelectionFormGeneric<Room, Rooms>(parent, currentItem);
		}
		/// <summary>
		/// Shows the recycle bin of rooms.
		/// </summary>
		public static void ShowRecycleBinRoom(System.Windows.Forms.Form parentForm)
		{
			ShowRecycleBinGeneric<Room, Rooms>(parentForm);
		}
		#endregion

		#region RoomAttribute

		/// <summary>
		/// Show the create roomAttribute dialog.
		/// </summary>
		public static RoomAttribute ShowCreateRoomAttribute(System.Windows.Forms.Form parentForm)
		{
			return ShowCreateGeneric<RoomAttribute>(parentForm);
		}
		/// <summary>
		/// Show the edit roomAttribute dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditRoomAttribute(System.Windows.Forms.Form parentForm, RoomAttribute item)
		{
			return ShowEditGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the view roomAttribute dialog.
		/// </summary>
		public static void ShowViewRoomAttribute(System.Windows.Forms.Form parentForm, RoomAttribute item)
		{
			ShowViewGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the list of roomAttributes.
		/// </summary>
		public static void ShowListRoomAttribute(System.Windows.Forms.Form parentForm)
		{
			ShowListGeneric<RoomAttribute, RoomAttributes>(parentForm);
		}

		/// <summary>
		/// Shows the selection dialog of RoomAttributes.
		/// </summary>
		public static RoomAttribute ShowSelectionRoomAttribute(System.Windows.Forms.Form parent, RoomAttribute currentItem)
		{
			return ShowSelectionFormGeneric<RoomAttribute, RoomAttributes>(parent, currentItem);
		}

		/// <summary>
		/// Shows the multi-selection dialog of RoomAttributes. Objects in hideItems are left out,
		/// and a cancelled dialog gives an empty collection.
		/// </summary>
		public static RoomAttributes ShowMultiSelectionRoomAttribute(System.Windows.Forms.Form parent, BaseObjectCollection hideItems)
		{
			return ShowMultiSelectionFormGeneric<RoomAttribute, RoomAttributes>(parent, hideItems);
		}

		/// <summary>
		/// Shows the recycle bin of RoomAttributes.
		/// </summary>
		public static void ShowRecycleBinRoomAttribute(System.Windows.Forms.Form parentForm)
		{
			ShowRecycleBinGeneric<RoomAttribute, RoomAttributes>(parentForm);
		}
		#endregion

		#region PaymentMethod

		/// <summary>
		/// Show the create paymentMethod dialog.
		/// </summary>
		public static PaymentMethod ShowCreatePaymentMethod(System.Windows.Forms.Form parentForm)
		{
			return ShowCreateGeneric<PaymentMethod>(parentForm);
		}
		/// <summary>
		/// Show the edit paymentMethod dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditPaymentMethod(System.Windows.Forms.Form parentForm, PaymentMethod item)
		{
			return ShowEditGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the view paymentMethod dialog.
		/// </summary>
		public static void ShowViewPaymentMethod(System.Windows.Forms.Form parentForm, PaymentMethod item)
		{
			ShowViewGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the list of paymentMethods.
		/// </summary>
		public static void ShowListPaymentMethod(System.Windows.Forms.Form parentForm)
		{
			ShowListGeneric<PaymentMethod, PaymentMethods>(parentForm);
		}

		/// <summary>
		/// Shows the selection dialog of PaymentMethods.
		/// </summary>
		public static PaymentMethod ShowSelectionPaymentMethod(System.Windows.Forms.Form parent, PaymentMethod currentItem)
		{
			return ShowSelectionFormGeneric<PaymentMethod, PaymentMethods>(parent, currentItem);
		}

		/// <summary>
		/// Shows the recycle bin of PaymentMethods.
		/// </summary>
		public static void ShowRecycleBinPaymentMethod(System.Windows.Forms.Form parentForm)
		{
			ShowRecycleBinGeneric<PaymentMethod, PaymentMethods>(parentForm);
		}
		#endregion

		#region RoomType

		/// <summary>
		/// Show the create roomType dialog.
		/// </summary>
		public static RoomType ShowCreateRoomType(System.Windows.Forms.Form parentForm)
		{
			return ShowCreateGeneric<RoomType>(parentForm);
		}
		/// <summary>
		/// Show the edit roomType dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditRoomType(System.Windows.Forms.Form parentForm, RoomType item)
		{
			return ShowEditGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the view roomType dialog.
		/// </summary>
		public static void ShowViewRoomType(System.Windows.Forms.Form parentForm, RoomType item)
		{
			ShowViewGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the list of roomTypes.
		/// </summary>
		public static void ShowListRoomType(System.Windows.Forms.Form parentForm)
		{
			ShowListGeneric<RoomType, RoomTypes>(parentForm);
		}

		/// <summary>
		/// Shows the selection dialog of RoomTypes.
		/// </summary>
		public static RoomType ShowSelectionRoomType(System.Windows.Forms.Form parent, RoomType currentItem)
		{
			return ShowSelectionFormGeneric<RoomType, RoomTypes>(parent, currentItem);
		}

		/// <summary>
		/// Shows the recycle bin of RoomTypes.
		/// </summary>
		public static void ShowRecycleBinRoomType(System.Windows.Forms.Form parentForm)
		{
			ShowRecycleBinGeneric<RoomType, RoomTypes>(parentForm);
		}
		#endregion

		#region Guest

		/// <summary>
		/// Show the create guest dialog.
		/// </summary>
		public static Guest ShowCreateGuest(System.Windows.Forms.Form parentForm)
		{
			return ShowCreateGeneric<Guest>(parentForm);
		}
		/// <summary>
		/// Show the edit guest dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditGuest(System.Windows.Forms.Form parentForm, Guest item)
		{
			return ShowEditGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the view guest dialog.
		/// </summary>
		public static void ShowViewGuest(System.Windows.Forms.Form parentForm, Guest item)
		{
			ShowViewGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the list of guests.
		/// </summary>
		public static void ShowListGuest(System.Windows.Forms.Form parentForm)
		{
			ShowListGeneric<Guest, Guests>(parentForm);
		}

		/// <summary>
		/// Shows the selection dialog of Guests.
		/// </summary>
		public static Guest ShowSelectionGuest(System.Windows.Forms.Form parent, Guest currentItem)
		{
			return ShowSelectionFormGeneric<Guest, Guests>(parent, currentItem);
		}

		/// <summary>
		/// Shows the recycle bin of Guests.
		/// </summary>
		public static void ShowRecycleBinGuest(System.Windows.Forms.Form parentForm)
		{
			ShowRecycleBinGeneric<Guest, Guests>(parentForm);
		}
		#endregion

		#region Reservation

		/// <summary>
		/// Show the create reservation dialog.
		/// </summary>
		public static Reservation ShowCreateReservation(System.Windows.Forms.Form parentForm)
		{
			// Reservations use their own detail form, not the generic edit form. The new object is
			// built with its constructor, not BaseObject.Create.
			Reservation r = new Reservation();
			System.Windows.Forms.DialogResult dr = ShowDialog(parentForm, new ReservationDetailForm(r));
			// As with the generic create, only OK hands the object back. Any other result gives
			// null.
			if (dr == System.Windows.Forms.DialogResult.OK)
				return r;
			else
				return null;
		}
		/// <summary>
		/// Show the edit reservation dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditReservation(System.Windows.Forms.Form parentForm, Reservation item)
		{
			// The edit and create routes for reservations share one form, which receives the
			// existing object here.
			return ShowDialog(parentForm, new ReservationDetailForm(item));
		}
		/// <summary>
		/// Shows the list of reservations.
		/// </summary>
		public static void ShowListReservation(System.Windows.Forms.Form parentForm)
		{
			// Reservations are listed through a filter form, not the generic list form used by the
			// other types.
			ShowDialog(parentForm, new FilterForm<ReservationFilterDetailControl>());
		}

		/// <summary>
		/// Shows the selection dialog of Reservations.
		/// </summary>
		public static Reservation ShowSelectionReservation(System.Windows.Forms.Form parent, Reservation currentItem)
		{
			return ShowSelectionFormGeneric<Reservation, Reservations>(parent, currentItem);
		}

		/// <summary>
		/// Shows the multi selection dialog of Reservations.
		/// </summary>
		public static Reservations ShowMultiSelectionReservation(System.Windows.Forms.Form parent, Reservations currentItems)
		{
			// The current reservations are passed as the items to hide, so they cannot be picked
			// again. The result holds only the newly chosen ones and is empty on cancel.
			return ShowMultiSelectionFormGeneric<Reservation, Reservations>(parent, currentItems);
		}

		#endregion

		#region ReservationStatus

		/// <summary>
		/// Show the create reservationStatus dialog.
		/// </summary>
		public static ReservationStatus ShowCreateReservationStatus(System.Windows.Forms.Form parentForm)
		{
			return ShowCreateGeneric<ReservationStatus>(parentForm);
		}
		/// <summary>
		/// Show the edit reservationStatus dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditReservationStatus(System.Windows.Forms.Form parentForm, ReservationStatus item)
		{
			return ShowEditGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the view reservationStatus dialog.
		/// </summary>
		public static void ShowViewReservationStatus(System.Windows.Forms.Form parentForm, ReservationStatus item)
		{
			ShowViewGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the list of reservationStatuses.
		/// </summary>
		public static void ShowListReservationStatus(System.Windows.Forms.Form parentForm)
		{
			ShowListGeneric<ReservationStatus, ReservationStatuses>(parentForm);
		}

		/// <summary>
		/// Shows the selection dialog of ReservationStatuses.
		/// </summary>
		public static ReservationStatus ShowSelectionReservationStatus(System.Windows.Forms.Form parent, ReservationStatus currentItem)
		{
			return ShowSelectionFormGeneric<ReservationStatus, ReservationStatuses>(parent, currentItem);
		}

		/// <summary>
		/// Shows the recycle bin of ReservationStatuses.
		/// </summary>
		public static void ShowRecycleBinReservationStatus(System.Windows.Forms.Form parentForm)
		{
			ShowRecycleBinGeneric<ReservationStatus, ReservationStatuses>(parentForm);
		}

		#endregion

		#region Referrer

		/// <summary>
		/// Show the create referrer dialog.
		/// </summary>
		public static Referrer ShowCreateReferrer(System.Windows.Forms.Form parentForm)
		{
			return ShowCreateGeneric<Referrer>(parentForm);
		}
		/// <summary>
		/// Show the edit referrer dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditReferrer(System.Windows.Forms.Form parentForm, Referrer item)
		{
			return ShowEditGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the view referrer dialog.
		/// </summary>
		public static void ShowViewReferrer(System.Windows.Forms.Form parentForm, Referrer item)
		{
			ShowViewGeneric(parentForm, item);
		}
		/// <summary>
		/// Shows the list of referrers.
		/// </summary>
		public static void ShowListReferrer(System.Windows.Forms.Form parentForm)
		{
			ShowListGeneric<Referrer, Referrers>(parentForm);
		}

		/// <summary>
		/// Shows the selection dialog of Referrers.
		/// </summary>
		public static Referrer ShowSelectionReferrer(System.Windows.Forms.Form parent, Referrer currentItem)
		{
			return ShowSelectionFormGeneric<Referrer, Referrers>(parent, currentItem);
		}

		/// <summary>
		/// Shows the recycle bin of Referrers.
		/// </summary>
		public static void ShowRecycleBinReferrer(System.Windows.Forms.Form parentForm)
		{
			ShowRecycleBinGeneric<Referrer, Referrers>(parentForm);
		}
		#endregion

		#region GroupReservationByStatus

		/// <summary>
		/// Show the edit reservation status filter dialog.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowEditReservationStatusFilter(System.Windows.Forms.Form parentForm, GroupReservationByStatus item)
		{
			// The filter object is edited with the generic form, and persistence is on, so OK
			// saves it to the database.
			return ShowEditGeneric(parentForm, item);
		}

		#endregion

		/// <summary>
		/// Opens the form that creates several rooms at once. Nothing is returned, so callers that
		/// show rooms must reload them afterwards.
		/// </summary>
		public static void ShowCreateRoomMass(System.Windows.Forms.Form parentForm)
		{
			ShowDialog(parentForm, new MassCreateRoomForm());
		}

		#region Other forms

		/// <summary>
		/// Opens the about window modally, with the parent disabled while it is open.
		/// </summary>
		public static void ShowAbout(System.Windows.Forms.Form parent)
		{
			ShowDialog(parent, new AboutForm());
		}

		/// <summary>
		/// Opens the trial window modally, with the parent disabled while it is open.
		/// </summary>
		public static void ShowTrial(System.Windows.Forms.Form parent)
		{
			ShowDialog(parent, new TrialForm());
		}

		/// <summary>
		/// Opens the welcome window modally, with the parent disabled while it is open.
		/// </summary>
		public static void ShowWelcome(System.Windows.Forms.Form parent)
		{
			ShowDialog(parent, new WelcomeForm());
		}

		#endregion
		/// <summary>
		/// Every dialog opened through this helper blocks input to the parent while it is open. The
		/// parent must not be null, because its Enabled property is written before the dialog is
		/// shown.
		/// </summary>
		private static System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form parent, FormBase f)
		{
			// The parent is disabled before the dialog opens and re-enabled only after ShowDialog
			// returns. Code that reads parent.Enabled while the dialog is open will see false.
			parent.Enabled = false;
			// ParentControl is set before ShowDialog, so the dialog has its parent available while
			// it loads and runs.
			f.ParentControl = parent;

			// The parent is also passed as the owner, so the dialog stays in front of it.
			System.Windows.Forms.DialogResult dr = f.ShowDialog(parent);
			parent.Enabled = true;
			// A closed dialog is not shown again; callers read only what it keeps in plain fields.
			f.Dispose();

			return dr;
		}

      /// <summary>
      /// Opens the error window modally. The exception form is created without arguments, so this
      /// method passes no error details to it.
      /// </summary>
      public static void ShowErrorForm(System.Windows.Forms.Form parentForm)
      {
         ShowDialog(parentForm, new ExceptionForm());
      }

      /// <summary>
      /// Unlike the other methods, this one calls ShowDialog on the form directly. The main form is
      /// not disabled by the helper, and no ParentControl is set.
      /// </summary>
      public static void ShowOptions(MainForm form, EmptyEventHandler showRoomTypeChanged, EmptyEventHandler calendarFontChanged)
      {
         OptionsForm optionsForm = new OptionsForm();
         // Both handlers are subscribed before the dialog opens, so changes made while it is open
         // reach the main form. They are never unsubscribed, which leaves them tied to the options
         // form instance.
         optionsForm.ShowRoomTypeOnCalendarChanged += showRoomTypeChanged;
         optionsForm.CalendarFontChanged += calendarFontChanged;
         optionsForm.ShowDialog(form);
         optionsForm.Dispose();
      }
   }
}
