using System.Diagnostics;
using System.Reflection;
using Dradavex.Model;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects
{
    /// <summary>
    /// Arriving lists the Unconfirmed and Confirmed ids defined in ReservationStatus, and Leaving
    /// lists those two plus CheckedIn.
    /// </summary>
    [DefaultObject("Id=1E4CA5D5-6CCF-452d-968A-4514614BAA98; Name=[Arriving]; statuses=9DCAD0B8-CFD6-11DE-8C90-3B5C55D89593,A65CE680-CFD6-11DE-8206-625C55D89593")]
    [DefaultObject("Id=2A270BAD-0A04-4262-B1F5-53F85A65E05D; Name=[Leaving]; statuses=9DCAD0B8-CFD6-11DE-8C90-3B5C55D89593,A65CE680-CFD6-11DE-8206-625C55D89593,78C2CEA8-637D-4cd7-9B7E-ECC90959227D")]
    [DebuggerDisplay("RoomAttribute: Name={Name}")]
    [Recyclable]
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class GroupReservationByStatus : BaseObjectGeneric
	{
	    /// <summary>
	    /// These constants hold the same Ids as the two default objects above, so code can refer to
	    /// those objects by Id.
	    /// </summary>
	    public const string LeavingObjectId = "2A270BAD-0A04-4262-B1F5-53F85A65E05D";
	    public const string ArrivingObjectId = "1E4CA5D5-6CCF-452d-968A-4514614BAA98";

		#region Fields

		/// <summary>
		/// The enum member is spelled like the lowercase statuses property and the "statuses" key
		/// in the default object strings.
		/// </summary>
		public enum Fields
		{
			statuses
        }
		#endregion

        #region Backing Fields

        private string _name;
        /// <summary>
        /// The collection starts empty rather than null, so reading statuses on a new object gives
        /// a usable collection.
        /// </summary>
        private ReservationStatuses _statuses = new ReservationStatuses();

        #endregion

        #region Property accessors

        [IsRequired]
        [DefaultListColumn]
        [IsUnique]
        [DefaultSort]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetFieldValue(ref _name, value, "Name");            
            }
        }

        [MultiSelectionTypeAttribute(ViewType = MultiSelectionType.CheckBox)]
        public ReservationStatuses statuses
        {
            get
            {
                return _statuses;
            }
            set
            {
                // The property name passed here must match the property's own name, "statuses".
                SetFieldValue(ref _statuses, value, "statuses");            
            }
        }
        #endregion

        #region Miscellaneous public methods

		/// <summary>
		/// The short form is just the name, which is null until Name is set.
		/// </summary>
		public override string ToShortString()
		{
			return _name;
        }

        #endregion
    }
}
