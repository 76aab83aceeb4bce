/*
 * Decides whether the program may save and how many rooms it allows, using either a signed license
 * file or a trial kept in the registry. The license text is read lazily from LicenseFileLocation
 * and decoded from a list of byte numbers. It is then accepted only if its RSA signature verifies,
 * it has not expired according to a last-checked date kept in the registry, and the running
 * version is not newer than the licensed one. The trial stores a start date and a remaining-day
 * count under the current user, each paired with a salted SHA-1 hash, and a value whose hash does
 * not match is rejected. LicenseFileLocation must be set before LicenseText is first read, because
 * the result stays cached until SaveLicenseFile clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dradavex.Config;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Dradavex.Security
{
    public static class RegistryHelper
    {
        /// <summary>
        /// Opens the subkey under the current user with write access, creating it when it is
        /// absent. The caller owns the returned key and must dispose it, as every caller here does
        /// with using.
        /// </summary>
        public static Microsoft.Win32.RegistryKey OpenKeyCurrentUser(string s)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(s, true);
            if (key == null)
			{
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(s);
			}	
		    return key;
        }

        /// <summary>
        /// Returns the string stored under name. When the value is missing or empty, defaultValue
        /// is written back first, so the first read seeds the registry. A value of any non-string
        /// type gives null and nothing is written.
        /// </summary>
        public static string GetValue(Microsoft.Win32.RegistryKey registryKey,  string name, string defaultValue)
        {
            object v = registryKey.GetValue(name);
            if ((v == null) || (v is string))
            {
			    string versionedValue = (string)registryKey.GetValue(name); 
                // An empty stored string counts as missing, so it is overwritten with the default.
                if (string.IsNullOrEmpty(versionedValue))
                {
                    versionedValue = defaultValue;
                    registryKey.SetValue(name, versionedValue);
                }
			    return versionedValue;
            }
            return null;
        }
    }

    public static class Security
    {
        private const string PublicKey = "<RSAKeyValue><Modulus>4ko9jLJiXgZympze5tKI2Jh8bRnba5B3tvHQPdUhndFIljMgPYhlmXrVk2p/fvKojAhfP59aFuqUQhuiCbR6IQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        /// <summary>
        /// Cached decoded license text: null means not loaded yet, and an empty string means no
        /// usable file, which stays cached as well.
        /// </summary>
        private static string _licenseText;
        private static string _licenseFileLocation;

        public static string LicenseText {
            get
            {
                if (_licenseText == null)
                {
                    _licenseText = LoadLicenseFile();
                }
                return _licenseText;
            }
        }

        public static string LicenseFileLocation
        {
            get { return _licenseFileLocation; }
            set { _licenseFileLocation = value; }
        }

        /// <summary>
        /// Parses the cached license text afresh on every read.
        /// </summary>
        public static int MaximumNumberOfRooms { get { return new AltavexLicense(LicenseText).MaxRooms; } }

        /// <summary>
        /// A null trial count, from no start date or tampered values, compares as false against 0,
        /// so it counts as no days left.
        /// </summary>
        public static bool IsAllowedToSave()
        {
            return IsValidLicense() || (Trial.GetNumberOfTrialDaysRemaining() > 0);
        }

        public static bool IsValidLicense()
        {
            return IsValidLicense(LicenseText);
        }

        public static bool IsValidLicense(string licenseText)
        {
            try {
                // The key size passed here is replaced by the public key imported on the next
                // line.
                var rsa = new RSACryptoServiceProvider(512);
                rsa.FromXmlString(PublicKey);

                // Empty text fails at once. Any exception below, such as bad Base64 or a malformed
                // version string, also ends in false through the catch.
                if(string.IsNullOrEmpty(licenseText)) return false;
                AltavexLicense license = new AltavexLicense(licenseText);

                if(String.IsNullOrEmpty(license.LicenseData) || String.IsNullOrEmpty(license.LicenseKey)) return false;
                
                var ByteConverter = new System.Text.ASCIIEncoding();

                // The signature covers the ASCII bytes of LicenseData and is checked as a SHA-1
                // signature against the Base64-decoded LicenseKey.
                if (!rsa.VerifyData(ByteConverter.GetBytes(license.LicenseData), new System.Security.Cryptography.SHA1CryptoServiceProvider(), Convert.FromBase64String(license.LicenseKey))) {
                    return false;
                }

                // An expiration of DateTime.MaxValue marks a license that never expires and skips
                // every date check.
                if(license.ExpirationDate < DateTime.MaxValue) {
                    DateTime now = DateTime.Now;
                    
                    DateTime todayDate = now.Date;
                    DateTime dt = GetLastCheckedDate();
                    
                    // A stored check date later than today means the clock went back after an
                    // earlier check, so the license is refused. A tampered pair reads as MaxValue
                    // and lands here too. An older stored date is moved forward to today.
                    if(dt > todayDate) {
                        return false;
                    }
                    else if (dt < todayDate) {
                        SaveLastCheckedDate(todayDate);
                    }

                    if(license.ExpirationDate < todayDate) {
                        return false;
                    }
                }

                //Verifying version

                if (!String.IsNullOrEmpty(license.Version))
                {
                    Version licenseVersion = new Version(license.Version);
                    Version currentVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
                    // Only Major, Minor and Build are compared, so a license for 2.1.5 covers
                    // 2.1.5 and older but not 2.1.6.
                    if(ConvertToLong(currentVersion) > ConvertToLong(licenseVersion)) {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Packs the version as Major*10000 + Minor*100 + Build; for example 2.1.5 gives 20105. The
        /// ordering holds only while Minor and Build stay below 100.
        /// </summary>
        private static long ConvertToLong(Version v) {
            long l = 0;
            l += 10000 * v.Major;
            l += 100 * v.Minor;
            l += v.Build;
            return l;
        }

        /// <summary>
        /// Reads the last date a license check ran, stored as yyyyMMdd together with its salted
        /// hash. A missing pair is seeded with DateTime.MinValue, so the first check always moves
        /// it forward.
        /// </summary>
        private static DateTime GetLastCheckedDate()
        {
            using (Microsoft.Win32.RegistryKey registryKey = RegistryHelper.OpenKeyCurrentUser(@"SOFTWARE\IBM"))
            {

                string defaultValue = DateTime.MinValue.ToString("yyyyMMdd");

                string s = RegistryHelper.GetValue(registryKey, "votemax", defaultValue);
                string sh = RegistryHelper.GetValue(registryKey, "votesmax", GetHashValue(defaultValue));

                DateTime value;
                // Empty values or an unparseable date give MinValue; a hash that does not match
                // the stored date gives MaxValue.
                if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(sh)) value = DateTime.MinValue;
                else if (sh != GetHashValue(s)) value = DateTime.MaxValue;
                else if (!DateTime.TryParseExact(s, "yyyyMMdd", null,System.Globalization.DateTimeStyles.None, out value)) value = DateTime.MinValue;
                return value;
            }
        }

        /// <summary>
        /// Writes the date and its hash together so that GetLastCheckedDate accepts the pair.
        /// </summary>
        private static void SaveLastCheckedDate(DateTime dt)
        {
            using (Microsoft.Win32.RegistryKey registryKey = RegistryHelper.OpenKeyCurrentUser(@"SOFTWARE\IBM"))
            {
                string s = dt.ToString("yyyyMMdd");
                registryKey.SetValue("votemax", s);
                registryKey.SetValue("votesmax", GetHashValue(s));
            }
        }

        /// <summary>
        /// Stores the UTF-8 bytes of the license as space-separated decimal numbers, so "AB"
        /// becomes "65 66". It then clears the cache so the next LicenseText read loads the new
        /// file.
        /// </summary>
        public static void SaveLicenseFile(string license)
        {
            File.WriteAllText(LicenseFileLocation, Convertor.ConvertBytesToStringRepresentation(new UTF8Encoding().GetBytes(license)));
            _licenseText = null;
        }

        /// <summary>
        /// A missing file or any read or parse failure gives an empty string, which IsValidLicense
        /// treats as no license.
        /// </summary>
        private static string LoadLicenseFile()
        {
            try
            {
                if (!File.Exists(LicenseFileLocation))
                {
                    return "";
                }
                return new UTF8Encoding().GetString(Convertor.ConvertStringRepresentationToBytes(File.ReadAllText(LicenseFileLocation)));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Base64 of the SHA-1 hash of the UTF-8 text plus a fixed suffix. Every stored registry
        /// value is paired with this check value.
        /// </summary>
        public static string GetHashValue(string s)
        {
            return Convert.ToBase64String(new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(s + "iSalt")));
        }

        /// <summary>
        /// True once the count reaches the licensed maximum; for example, a maximum of 5 is reached
        /// at 5 rooms.
        /// </summary>
        public static bool IsMaxRoomCountReached(int roomCount)
        {
            return MaximumNumberOfRooms <= roomCount;
        }
    }

    public static class Trial
    {
        const string TrialDaysRegistryLocation = @"SOFTWARE\Drivers";
        private const string TrialStartdateRegistryLocation = @"SOFTWARE\Google";
        const int MaxNumberOfTrialDays = 30;

        public static Version GetVersion()
        {
            return System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
        }

        /// <summary>
        /// Appends a number derived from the entry assembly's version to the base name. For
        /// example, 1.2.3 gives 1*29 + (2+3)*2 + 3*15439 = 46356, so "soundFX" becomes
        /// "soundFX46356". A version that yields a different number reads its own values, which are
        /// seeded anew.
        /// </summary>
        private static string GetVersionedRegistryLocation(string s)
        {
            Version v = GetVersion();
            int i = (v.Major * 29) + ((v.Minor + 3) * v.Minor) + (v.Build * 15439);
            return (string.Format("{0}{1}", s, i.ToString()));
        }

        /// <summary>
        /// These names are computed once, when the class is first used.
        /// </summary>
        static readonly string TrialDaysRemainingWord = GetVersionedRegistryLocation("soundFX");
        static readonly string TrialDaysRemainingHashWord = GetVersionedRegistryLocation("videoFX");

        static readonly string TrialStartdateWord = GetVersionedRegistryLocation("history");
        static readonly string TrialStartdateHashWord = GetVersionedRegistryLocation("history_user");

        /// <summary>
        /// Returns the days left, 0 once the trial is over, or null when stored values are missing,
        /// tampered with or at odds with the clock. The first call seeds today as the start date
        /// and 30 as the stored count, which returns 30. Example: a start date ten days ago with 30
        /// stored gives 20, which is saved. If the clock is later set back to five days after the
        /// start, the computed 25 exceeds the stored 20 and the result is null.
        /// </summary>
        public static int? GetNumberOfTrialDaysRemaining()
        {
            DateTime? startDate = GetStartDateFromRegistry();

            if (startDate == null)  return null; //no start date found

            int? numberOfTrialDaysRemainingFromRegistry = GetNumberOfTrialDaysRemainingFromRegistry();

            if (numberOfTrialDaysRemainingFromRegistry == null) return null; //not possible

            if (numberOfTrialDaysRemainingFromRegistry <= 0)  return 0; //trial already over

            int maximumNumberOfDaysForTrial = MaxNumberOfTrialDays;
            int numberOfDaysPassed = DateTime.Now.Subtract(startDate.Value).Days;

            int numberOfDaysRemainingBasedOnStartDate = maximumNumberOfDaysForTrial - numberOfDaysPassed;

            if ((numberOfDaysRemainingBasedOnStartDate > numberOfTrialDaysRemainingFromRegistry))
            {
                return null; // Date is modified, invalidate trial
            }

            // The count is written back only when it changed, so the stored value only ever falls
            // to match the start date.
            if (numberOfDaysRemainingBasedOnStartDate != numberOfTrialDaysRemainingFromRegistry)
            {
                SaveNumberOfDaysRemaining(numberOfDaysRemainingBasedOnStartDate);
            }
            return numberOfDaysRemainingBasedOnStartDate;
           
        }

        /// <summary>
        /// Saves the count together with its hash so the next read passes the hash check.
        /// </summary>
        private static void SaveNumberOfDaysRemaining(int numberOfDaysRemaining)
        {
            using (Microsoft.Win32.RegistryKey registryKey = RegistryHelper.OpenKeyCurrentUser(TrialDaysRegistryLocation))
            {
                registryKey.SetValue(TrialDaysRemainingWord, numberOfDaysRemaining.ToString());
                registryKey.SetValue(TrialDaysRemainingHashWord, Security.GetHashValue(numberOfDaysRemaining.ToString()));
            }
        }

        /// <summary>
        /// A missing count is seeded with 30 and its hash. A hash mismatch or a non-numeric count
        /// gives null.
        /// </summary>
        private static int? GetNumberOfTrialDaysRemainingFromRegistry()
        {
            using (Microsoft.Win32.RegistryKey registryKey = RegistryHelper.OpenKeyCurrentUser(TrialDaysRegistryLocation))
		    {
                string s = RegistryHelper.GetValue(registryKey, TrialDaysRemainingWord, MaxNumberOfTrialDays.ToString());
			    string sh = RegistryHelper.GetValue(registryKey, TrialDaysRemainingHashWord, Security.GetHashValue(s));

			    if(string.IsNullOrEmpty(s) || string.IsNullOrEmpty(sh)) return null;
			    if(sh != Security.GetHashValue(s)) return null;
			
			    int trialDaysValue;
			    return ((Int32.TryParse(s, out trialDaysValue))?trialDaysValue:(int?)null);
		    }
        }

        /// <summary>
        /// A missing start date is seeded with today, so the trial begins on the first check. A
        /// hash mismatch or a parse failure gives null.
        /// </summary>
        private static DateTime? GetStartDateFromRegistry()
        {
            using (Microsoft.Win32.RegistryKey registryKey = RegistryHelper.OpenKeyCurrentUser(TrialStartdateRegistryLocation))
		    {
                string s = RegistryHelper.GetValue(registryKey, TrialStartdateWord, DateTime.Now.ToString("yyyyMMdd"));
                string sh = RegistryHelper.GetValue(registryKey, TrialStartdateHashWord, Security.GetHashValue(s));
			
			
			    if(string.IsNullOrEmpty(s) || string.IsNullOrEmpty(sh)) return null;
			    if(sh != Security.GetHashValue(s)) return null;

                
			    try { return DateTime.ParseExact(s, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture); }
                catch(Exception) { return null; }
			
		    }
        }
    }


    public static class Convertor
    {
        public static string ConvertToBase64License(StringBuilder sb)
        {
            return ConvertToBase64License(sb.ToString());
        }

        /// <summary>
        /// Encodes the text as ASCII and then Base64, behind a three-character "Tuy" marker.
        /// </summary>
        public static string ConvertToBase64License(string s)
        {
            var plainTextBytes = System.Text.Encoding.ASCII.GetBytes(s);
            return "Tuy" + Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Text without the marker passes through unchanged. With the marker, the rest must be
        /// valid Base64 or FromBase64String throws, and it is decoded with the system default
        /// encoding.
        /// </summary>
        public static string ConvertFromBase64License(string s)
        {
            if (s.StartsWith("Tuy"))
            {
                byte[] base64EncodedBytes = Convert.FromBase64String(s.Substring(3));
                return System.Text.Encoding.Default.GetString(base64EncodedBytes);
            }
            else
            {
                return s;
            }
        }

        /// <summary>
        /// Writes each byte as a decimal number followed by a space and trims the trailing space,
        /// so bytes 72 and 105 give "72 105". An empty sequence gives "".
        /// </summary>
        public static string ConvertBytesToStringRepresentation(IEnumerable<byte> bytes)
        {
            StringBuilder sb = new StringBuilder();

            foreach (byte b in bytes)
            {
                sb.AppendFormat("{0} ", b);
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Inverse of ConvertBytesToStringRepresentation. Each space-separated part must be a
        /// number from 0 to 255 or Convert.ToByte throws. An empty string throws as well, because
        /// Split yields one empty part.
        /// </summary>
        public static byte[] ConvertStringRepresentationToBytes(string text)
        {
            List<byte> list = new List<byte>();

            string[] parts = text.Split(' ');
            foreach (string part in parts)
            {
                list.Add(Convert.ToByte(part));
            }

            return list.ToArray();

        }
    }

}
