/*
 * Defines a reservation status with a name, a background colour and a text colour, plus four
 * default objects whose Ids match the public constants. The defaults give Confirmed, CheckedIn and
 * CheckedOut the same green (0,113,0) and Unconfirmed red (236,0,0). The context menu filters by a
 * period's status Id and GroupReservationByStatus lists statuses by Id, so these Id strings tie
 * the objects together.
 */
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects
{
    [DefaultObject("Id=A65CE680-CFD6-11DE-8206-625C55D89593; Name=[Confirmed]; Color=0,113,0")]
    [DefaultObject("Id=9DCAD0B8-CFD6-11DE-8C90-3B5C55D89593; Name=[Unconfirmed]; Color=236,0,0")]
    [DefaultObject("Id=78C2CEA8-637D-4cd7-9B7E-ECC90959227D; Name=[CheckedIn]; Color=0,113,0")]
    [DefaultObject("Id=25797008-768C-483a-8D5C-31779F2EC042; Name=[CheckedOut]; Color=0,113,0")]
    [DebuggerDisplay("ReservationStatus: Name={Name}")]
    [Recyclable]
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class ReservationStatus : BaseObjectGeneric
	{
		#region Constants

        /// <summary>
        /// These strings are the Ids of the default objects above, so a status can be recognised by
        /// comparing its Id to them.
        /// </summary>
        public const string Unconfirmed = "9DCAD0B8-CFD6-11DE-8C90-3B5C55D89593";
        public const string Confirmed = "A65CE680-CFD6-11DE-8206-625C55D89593";
        public const string CheckedIn = "78C2CEA8-637D-4cd7-9B7E-ECC90959227D";
        public const string CheckedOut = "25797008-768C-483a-8D5C-31779F2EC042";

        #endregion

        #region Backing Fields

        private string _name;
        /// <summary>
        /// The background colour stays Color.Empty until it is set, although the property is marked
        /// required.
        /// </summary>
        private Color _color;
        /// <summary>
        /// Text defaults to white; the default object strings give only Color, not TextColor.
        /// </summary>
        private Color _textColor = Color.White;

        #endregion

        #region Property accessors

        [IsRequired]
        [DefaultListColumn]
        [DefaultSort]
        [IsUnique]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The name passed to SetFieldValue must match the property name, as in each setter
                // below.
                SetFieldValue(ref _name, value, "Name");            
            }
        }

        [DefaultListColumn]
        [IsRequired]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                SetFieldValue(ref _color, value, "Color");   
            }
        }

        [IsRequired]
        [DefaultListColumn]
        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                SetFieldValue(ref _textColor, value, "TextColor");      
            }
        }
        #endregion

        #region Miscellaneous public methods

		/// <summary>
		/// Returns the status name, which is null until Name is set.
		/// </summary>
		public override string ToShortString()
		{
			return _name;
        }

        #endregion
    }
}
