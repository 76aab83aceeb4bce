/*
 * Holds license details parsed from a license string: the string is converted by
 * Convertor.ConvertFromBase64License and then read as Key:value; pairs for name, email address,
 * version, license id, room limit, expiry date and license key. Keys that are missing or
 * unreadable keep defaults. After parsing, CreateLicenseData rebuilds a text of the same pairs
 * from the parsed values, leaving out any still at its default. The properties read and write the
 * fields directly, and setting one does not rebuild LicenseData.
 */
using System;
using System.Text;

namespace Dradavex.Security
{
    public class AltavexLicense
    {
        /// <summary>
        /// De waarde voor het Standaard Altavex Lic ID;
        /// </summary>
        private const string DefaultLicenseId="20061130-2009-0703-1980-120919790513";


        private string _emailAddress = "";
        private string _name = "";
        private string _version = null;
        /// <summary>
        /// The MaxValue expiry and room limit are the not-given values that CreateLicenseData
        /// leaves out.
        /// </summary>
        private DateTime _expirationDate = DateTime.MaxValue;
        private int _maxRooms = int.MaxValue;
        private string _licenseKey = "";
        private string _licenseData = "";
        private string _licenseId = DefaultLicenseId;

        /// <summary>
        /// Without license text every field keeps its initial value and LicenseData stays empty.
        /// </summary>
        public AltavexLicense()
        {
        }

        public AltavexLicense(string license)
        {
            this.ParseLicense(license);
        }


        private void ParseLicense(string licenseText)
        {
            try
            {
                // Any exception during conversion ends parsing, leaving every field at its initial
                // value.
                licenseText = Convertor.ConvertFromBase64License(licenseText);
            }
            catch (Exception)
            {
                return;
            }
            // A missing Name, EmailAddress, Version or LicenseKey key becomes null here, not the
            // initial empty string.
            _emailAddress = this.GetValueAsString(licenseText, "EmailAddress", null);
            _name = this.GetValueAsString(licenseText, "Name", null);
            _version = this.GetValueAsString(licenseText, "Version", null);
            _licenseId = this.GetValueAsString(licenseText, "LicenseId", DefaultLicenseId);
            _maxRooms = this.GetValueAsInt(licenseText, "MaxRooms", int.MaxValue);
            _expirationDate = this.GetValueAsDateTime(licenseText, "Expires", DateTime.MaxValue);

            // The license key is read but not written back by CreateLicenseData.
            _licenseKey = this.GetValueAsString(licenseText, "LicenseKey", null);
            _licenseData = CreateLicenseData();
        }

        /// <summary>
        /// Returns null unless both name and email address are set. Otherwise writes Name and
        /// EmailAddress, then LicenseId, Version, MaxRooms and Expires only where they differ from
        /// their defaults, each as Key:value; on its own line; e.g. name N, email E and MaxRooms 5
        /// give Name:N;, EmailAddress:E; and MaxRooms:5;.
        /// </summary>
        private string CreateLicenseData()
        {            
            if (string.IsNullOrEmpty(_name))
            {
                return null;
            }
            if (string.IsNullOrEmpty(_emailAddress))
            {
                return null;
            }
            StringBuilder license = new StringBuilder();
            license.AppendLine(string.Format("Name:{0};", _name));
            license.AppendLine(string.Format("EmailAddress:{0};", _emailAddress));
            if (_licenseId != DefaultLicenseId)
            {
                license.AppendLine(string.Format("LicenseId:{0};", _licenseId));
            }
            if(!string.IsNullOrEmpty(_version))
            {
                license.AppendLine(string.Format("Version:{0};", _version));
            }
            if (_maxRooms != int.MaxValue)
            {
                license.AppendLine(string.Format("MaxRooms:{0};", _maxRooms));
            }
            if (_expirationDate != DateTime.MaxValue)
            {
                // Written as yyyyMMdd, the same format GetValueAsDateTime parses, so the rebuilt
                // text reads back to the same date.
                license.AppendLine(string.Format("Expires:{0};", _expirationDate.ToString("yyyyMMdd")));
            }
            return license.ToString();
        }


        /// <summary>
        /// Retrieves an integer value that is stored in the license data.
        /// </summary>
        private int GetValueAsInt(string licenseData, string key, int defaultValue)
        {
            // Missing, empty or non-numeric values all give defaultValue.
            string value = GetValueAsString(licenseData, key, null);
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            int iValue;
            if (int.TryParse(value, out iValue))
            {
                return iValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Retrieves an datetime value that is stored in the license data.
        /// </summary>
        private DateTime GetValueAsDateTime(string licenseData, string key, DateTime defaultValue)
        {
            string value = GetValueAsString(licenseData, key, null);
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            DateTime dtValue;
            // Only an exact yyyyMMdd value is accepted; e.g. a value with dashes falls back to
            // defaultValue.
            if (DateTime.TryParseExact(value, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out dtValue))
            {
                return dtValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Retrieves a string value that is stored in the license data.
        /// </summary>
        private string GetValueAsString(string licenseData, string key, string defaultValue)
        {
            // Finds the first occurrence of the key plus a colon anywhere in the text, then the
            // first semicolon after it; the trimmed text between them is the value, so "MaxRooms:
            // 5 ;" gives "5". No match, or no closing semicolon, gives defaultValue.
            int startPos;
            int endPos;
            string searchFor = key + ":";
            startPos = licenseData.IndexOf(searchFor);
            if (startPos < 0)
            {
                return defaultValue;
            }
            endPos = licenseData.IndexOf(';', startPos);
            if (endPos < 0)
            {
                return defaultValue;
            }
            startPos += searchFor.Length;
            return licenseData.Substring(startPos, endPos - startPos).Trim();
        }

        #region Properties
        /// <summary>
        /// Setters store values as given; none of them rebuild LicenseData.
        /// </summary>
        public string EmailAddress
        {
            get
            {
                return _emailAddress; 
            }
            set
            {
                _emailAddress = value; 
            }
        }

        public string Name
        {
            get
            {
                return _name; 
            }
            set
            {
                _name = value; 
            }
        }

        public int MaxRooms
        {
            get
            {
                return _maxRooms; 
            }
            set
            {
                _maxRooms = value; 
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                return _expirationDate; 
            }
            set
            {
                _expirationDate = value; 
            }
        }

        /// <summary>
        /// Altavex Versie waarvoor deze license geldig is.
        /// </summary>
        public string Version
        {
            get
            {
                return _version; 
            }
            set
            {
                _version = value; 
            }
        }

        public string LicenseKey
        {
            get
            {
                return _licenseKey; 
            }
            set
            {
                _licenseKey = value; 
            }
        }

        /// <summary>
        /// Setting this replaces the text without reparsing the other fields.
        /// </summary>
        public string LicenseData
        {
            get 
            { 
                return _licenseData; 
            }
            set 
            {
                _licenseData = value; 
            }
        }

        /// <summary>
        /// Het licentie id waaruit een naam blijkt waar deze licentie
        /// voor geldig is.
        /// </summary>
        public string LicenseId 
        { 
            get 
            { 
                return _licenseId; 
            } 
            set 
            { 
                _licenseId = value; 
            } 
        }
        #endregion
    }
}
