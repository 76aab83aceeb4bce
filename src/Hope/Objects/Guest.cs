/*
 * Describes a guest: name, first name, contact details, a five-field address and free-form notes.
 * Each value is stored through the base class's SetFieldValue, with the property name passed as a
 * string.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Objects;
using Dradavex.Model.Attributes;
using Dradavex.Model.Attributes.View;

namespace Dradavex.Hope.Objects
{
    /// <summary>
    /// DebuggerDisplay shows the name, first name, email and phone number of a guest in the
    /// debugger.
    /// </summary>
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    [DebuggerDisplay("Guest: Name={Name}, Firstname={Firstname}, Email={Email}, Phonenumber={Phonenumber}")]
    [Recyclable]
    public class Guest : BaseObjectGeneric
    {
        private string _name;
        private string _firstname;
        private string _email;
        private string _phonenumber;
        private string _street;
        private string _number;
        private string _postalCode;
        private string _city;
        private string _country;
        private string _extraInformation;

        /// <summary>
        /// Name is the only property marked IsRequired and DefaultSort; Email alone is marked
        /// IsUnique.
        /// </summary>
        [IsRequired]
        [DefaultSort]
        [DefaultListColumn]
        public string Name
        {
            get { return _name; }
            // Every setter here passes a literal equal to its own property's name; a new property
            // should keep the two the same.
            set { SetFieldValue(ref _name, value, "Name"); }
        }

        [DefaultListColumn]
        public string Firstname
        {
            get { return _firstname; }
            set { SetFieldValue(ref _firstname, value, "Firstname"); }
        }

        [DefaultListColumn]
        [IsUnique]
        public string Email
        {
            get { return _email; }
            set { SetFieldValue(ref _email, value, "Email"); }
        }

        [DefaultListColumn]
        public string Phonenumber
        {
            get { return _phonenumber; }
            set { SetFieldValue(ref _phonenumber, value, "Phonenumber"); }
        }

        /// <summary>
        /// Street, Number, PostalCode, City and Country share the one section name "Address".
        /// </summary>
        [Section("Address")]
        public string Street
        {
            get { return _street; }
            set { SetFieldValue(ref _street, value, "Street"); }
        }

        [Section("Address")]
        public string Number
        {
            get { return _number; }
            set { SetFieldValue(ref _number, value, "Number"); }
        }

        [Section("Address")]
        public string PostalCode
        {
            get { return _postalCode; }
            set { SetFieldValue(ref _postalCode, value, "PostalCode"); }
        }

        [Section("Address")]
        public string City
        {
            get { return _city; }
            set { SetFieldValue(ref _city, value, "City"); }
        }

        [Section("Address")]
        public string Country
        {
            get { return _country; }
            set { SetFieldValue(ref _country, value, "Country"); }
        }

        /// <summary>
        /// Marked MemoSectionType, unlike the plain string properties above.
        /// </summary>
        [MemoSectionType]
        public string ExtraInformation
        {
            get { return _extraInformation; }
            set { SetFieldValue(ref _extraInformation, value, "ExtraInformation"); }
        }

        #region Overrides

        public override string ToShortString()
        {
            // Format writes a null as empty text and Trim removes the leftover space: name "Alpha"
            // with no first name gives "Alpha", no name with first name "Beta" gives "Beta", and
            // both missing give an empty string.
            return string.Format("{0} {1}", _name, _firstname).Trim();
        }

        #endregion
    }
}
