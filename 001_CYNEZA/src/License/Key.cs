/*
 * Checks product licences held in the local machine registry and builds the licence key expected
 * for a customer name. CheckLicense turns a product name into a product code. StoredKeyValid reads
 * CustomerName and LicenseKey for that product and compares the key with what MakeKey produces for
 * the name, through ValidateKey. A customer name holding a date in braces is a temporary licence
 * that ends after that day. When no stored key passes and evaluation is allowed, the date in the
 * ID value, read back by DecodeDate, starts a 30-day window. EncodeDate and DecodeDate mirror each
 * other over one shared alphabet.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;

namespace CYNEZA.License
{
	/// <summary>
	/// Summary description for Key.
	/// </summary>
	public class Key
	{
		/// <summary>
		/// The products a key is made for; the value is the product index of ValidateKey.
		/// </summary>
		public enum ProductCode
		{
			/// <summary>
			/// Members without an explicit value count up from zero, so these four are 0 to 3. The
			/// value is passed to MakeKey as the product index, where 0 matches no case and uses
			/// the default tables.
			/// </summary>
			garderixAll,
			garderixWord,
			i4xlExcel,
			iDesktopClient,
			iOlapControls = 5,
			iQuery = 9
		}

		public Key()
		{
		}

		/// <summary>
		/// Checks the licence stored for the product (HKLM\SOFTWARE\seldaTix Limited\product,
		/// values CustomerName and LicenseKey). The Word and Excel add-ins are also licensed by the
		/// combined "Elralia for Office 2007" key, which then becomes the product. A temporary
		/// licence holds until the date in its customer name. Without a valid key, and when
		/// allowEvaluation is set, the 30-day evaluation from the stored start date (value ID)
		/// counts. Fails when nothing valid is stored.
		/// </summary>
		public static bool CheckLicense(ref string productCode, bool allowEvaluation)
		{
			// The Word and Excel names first try the combined Office key. On success the ref
			// parameter is rewritten, so the caller learns which licence matched. If that key
			// fails, control falls through to the product's own key.
			if (productCode == "Elralia for Word 2007" || productCode == "Elralia for Excel 2007")
			{
				if (StoredKeyValid("Elralia for Office 2007", ProductCode.garderixAll))
				{
					productCode = "Elralia for Office 2007";
					return true;
				}
			}

			ProductCode code;
			// An unknown product name returns false before any registry read, so evaluation never
			// applies to it.
			switch (productCode)
			{
				case "Elralia for Word 2007": code = ProductCode.garderixWord; break;
				case "Elralia for Excel 2007": code = ProductCode.i4xlExcel; break;
				case "Elralia for Office 2007": code = ProductCode.garderixAll; break;
				case "Elralia Olap Controls": code = ProductCode.iOlapControls; break;
				case "Elralia Desktop Client": code = ProductCode.iDesktopClient; break;
				case "Elralia Query": code = ProductCode.iQuery; break;
				default: return false;
			}
			if (StoredKeyValid(productCode, code))
				return true;

			if (allowEvaluation)
			{
				// ID holds a date written by EncodeDate and parsed back with no time of day. A
				// start of 1 March counts as 1 March 00:00, so the evaluation holds while now is
				// before 31 March 00:00. A malformed ID throws from DecodeDate rather than
				// returning false.
				Microsoft.Win32.RegistryKey key = OpenProductKey(productCode);
				if (key != null && key.GetValue("ID") != null)
				{
					DateTime evaluationStart = DecodeDate((string)key.GetValue("ID"));
					return evaluationStart + new TimeSpan(30, 0, 0, 0) > DateTime.Now;
				}
			}
			return false;
		}

		private static Microsoft.Win32.RegistryKey OpenProductKey(string product)
		{
			// OpenSubKey returns null when the path is missing, and the one-argument form opens
			// the key read-only. 32-bit registrations on a 64-bit system are found by the second,
			// Wow6432Node path.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\seldaTix Limited\\" + product);
			if (key == null)
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\seldaTix Limited\\" + product);
			return key;
		}

		private static bool StoredKeyValid(string product, ProductCode code)
		{
			Microsoft.Win32.RegistryKey key = OpenProductKey(product);
			if (key == null)
				return false;
			// The casts throw if a value is stored as a non-string type. An empty name is rejected
			// here because MakeKey expects at least one character.
			string customerName = (string)key.GetValue("CustomerName");
			string licenseKey = (string)key.GetValue("LicenseKey");
			if (customerName == null || customerName.Length == 0 || licenseKey == null)
				return false;
			if (!ValidateKey(customerName, licenseKey, (int)code))
				return false;
			// The braces are part of the name passed to MakeKey, so the expiry date is part of
			// what the key was generated from. Comparing with DateTime.Today keeps the licence
			// valid through the whole expiry day.
			if (isTempLicence(customerName))
				return getLicenceExpiryDate(customerName) >= DateTime.Today;
			return true;
		}

		/// <summary>
		/// MakeKey returns upper case, so only the letter case of the entered key is ignored. Its
		/// dashes must stand where MakeKey puts them. A null licenseKey throws here, which is why
		/// StoredKeyValid checks it first.
		/// </summary>
		public static bool ValidateKey(string customerName, string licenseKey, int productIndex) 
		{
			if(MakeKey(customerName, productIndex) == licenseKey.ToUpper())
				return true;
			else
				return false;
		}

        /// <summary>
        /// Product index 0 matches no case in the switch below, so this overload uses the default
        /// alphabet and sequence.
        /// </summary>
        internal static string MakeKey(string customerName) {
            return MakeKey(customerName, 0);
        }

		/// <summary>
		/// Indexes 1 to 17 each choose their own alphabet and sequence, and every other index,
		/// including 0 and negatives, takes the default. seq tells each output position which digit
		/// of the first pass to take.
		/// </summary>
		internal static string MakeKey(string customerName, int productIndex) 
		{
			// The alphabet and sequence to use
			string alph;
			int[] seq;
            switch (productIndex) {
                case 1:
                    alph = "5fg9Km3aUNDx7H4jWba£lIov";
                    seq = new int[] { 7, 14, 6, 11, 5,  22, 0, 23, 21, 9,  19, 15, 16, 1, 10, 12, 3,  4,  13, 8,  17, 2,  18, 20};
                    break;
                case 2:
                    alph = "KmWb7a£lIoDx34jgHaUN5f9v"; 
                    seq = new int[] { 3, 4, 13, 9, 19, 23, 7, 14, 6, 11, 17, 2,  18, 20, 22, 5, 0, 16, 1, 10, 12, 8, 21, 15 };
                    break;
                case 3:
                    alph = "GtdW4$6FEWPkjhtF*tyBeunH";
                    seq = new int[] { 5, 2, 1, 12, 13, 20, 21, 4, 16, 19, 3, 15, 6, 23, 22, 9, 17, 8, 7, 18, 14, 10, 0, 11 };
                    break;
                case 4:
                    alph = "A9Sc4&6g1KPklhtF4tLBe3nw";
                    seq = new int[] { 20, 5, 2, 3, 15, 1, 12, 0, 23, 13, 17, 8, 21, 14, 4, 16, 19, 6, 22, 9, 7, 18, 10, 11 };
                    break;
                case 5:
                    alph = "3aUs5f9Kma£4IoDxtjWb7gHv";
                    seq = new int[] { 20, 5, 2, 3, 15, 1, 12, 0, 23, 13, 17, 8, 21, 14, 4, 16, 19, 6, 22, 9, 7, 18, 10, 11 };
                    break;
                case 6:
                    alph = "Dxt3ama£4IojWb7gHvUs5f9K"; 
                    seq = new int[] { 4,16,19,2,3,18,10,11,15,1,12,0,23,20,5,13,17,8,21,14,6,22,9,7 };
                    break;
                case 7:
                    alph = "HvUs5f9Dxt3ama£4IojWb7gK"; 
                    seq = new int[] { 4,16,19,2,3,18,10,11,15,1,12,0,23,20,5,13,17,8,21,14,6,22,9,7 };
                    break;
                case 8:
                    alph = "ma£4Ioj3aUsKWb7g5f9HvDxt"; 
                    seq = new int[] { 4,16,19,2,3,18,10,11,15,1,12,0,23,20,5,13,17,8,21,14,6,22,9,7 };
                    break;
                case 9:
                    alph = "ma£4If9Kojxt3WgHvUDas5b7"; 
                    seq = new int[] { 4,16,19,2,3,18,10,11,15,1,12,0,23,20,5,13,17,8,21,14,6,22,9,7 };
                    break;
                case 10:
                    alph = "£4IojmagHWbav7Dxt5f9K3Us";
                    seq = new int[] { 4, 16, 19, 2, 3, 18, 10, 11, 15, 1, 12, 0, 23, 20, 5, 13, 17, 8, 21, 14, 6, 22, 9, 7 };
                    break;
                case 11:
                    alph = "Ub7gHvDma£xt3as5f9KIojW4";
                    seq = new int[] { 4, 16, 19, 2, 3, 18, 10, 11, 15, 1, 12, 0, 23, 20, 5, 13, 17, 8, 21, 14, 6, 22, 9, 7 };
                    break;
                case 12:
                    alph = "DbK3ama£xtH5f9jWvUs4Io7g";
                    seq = new int[] { 4, 16, 19, 2, 3, 18, 10, 11, 15, 1, 12, 0, 23, 20, 5, 13, 17, 8, 21, 14, 6, 22, 9, 7 };
                    break;
                case 13:
                    alph = "tDb5f4Io7KHga93ma£xjWvUs";
                    seq = new int[] { 10, 11, 15, 4, 16, 19, 1, 12, 0, 23, 20, 5, 13, 14, 6, 22, 9, 7, 17, 2, 3, 18, 8, 21 };
                    break;
                case 14:
                    alph = "a£xga9tDbjWvUso7KH5f4I3m";
                    seq = new int[] { 23, 20, 5, 13, 16, 19, 1, 12, 0, 17, 2, 14, 6, 22, 9, 7, 10, 11, 15, 4, 3, 18, 8, 21 };
                    break;
                case 15:
                    alph = "a9tDbj7KHa£xg5f4I3mWvUso";
                    seq = new int[] { 23, 20, 5, 0, 17, 2, 14, 6, 22, 11, 15, 4, 3, 18, 8, 21, 13, 16, 19, 1, 12, 9, 7, 10 };
                    break;
                case 16:
                    alph = "taf4I3Dbj7KHomW9va£xg5Us";
                    seq = new int[] { 17, 2, 14, 21, 13, 16, 19, 0, 23, 20, 5, 6, 22, 12, 9, 7, 10, 11, 15, 4, 3, 18, 8, 1 };
                    break;
                case 17:
                    alph = "j7Ka9Ha£tDbx4Ivg5fUso3mW";
                    seq = new int[] { 14, 6, 22, 11, 23, 20, 16, 7, 10, 19, 1, 12, 21, 13, 9, 5, 0, 17, 2, 15, 4, 3, 18, 8 };
                    break;
                default:
                    alph = "3aUN5f9Kma£lIoDx4jWb7gHv";
                    seq = new int[] { 23, 7, 14, 6, 11, 5, 0, 16, 1, 3, 4, 13, 8, 21, 9, 19, 10, 12, 15, 17, 2, 18, 20, 22 };
                    break;
            };

			// Debug.Assert only acts in debug builds. In release an empty name leaves every
			// alphabet character unchanged.
			System.Diagnostics.Debug.Assert(customerName.Length > 0);
			string hexString = "";
			// Each position i subtracts the name's character code from the alphabet's and keeps
			// the absolute value. Only the character at index 1 of its hex text is kept. For
			// example, 0x61 against 0x41 gives 0x20, "20", and then '0'. Name characters beyond
			// the alphabet length are not used. Positions beyond the name keep the alphabet code
			// itself. A difference of 0x100 or more has more than two hex digits, so index 1 is
			// then not the last digit.
			for(int i=0;i<alph.Length;i++)
			{
				int c = (int)alph[i];
				if(i < customerName.Length)
					c = System.Math.Abs(c-(int)customerName[i]);
				string byteValue = ((int)c).ToString("X2");
				hexString = String.Concat(hexString, byteValue[1]);
			}

			// use crap algorith to permute letters
			string perHexString = hexString;
			hexString = "";
			// The second pass reorders the digits, taking the digit at seq[i] for output position
			// i.
			for(int i=0;i<alph.Length;i++)
				hexString = String.Concat(hexString, perHexString[seq[i]]);

			// LicenseCode-replace only last n-1 digits
			int cc = -1;
			for(int i=alph.Length;i>0;i--)
			{
				cc++;
				if(cc==4) 
				{
					hexString = hexString.Substring(0,i) + '-' + hexString.Substring(i);
					cc = 0;
				}
			}
			return hexString.ToUpper();
		}

		/// <summary>
		/// "MM@dd@yy" yields eight characters. '@' is a literal here, so the current culture's date
		/// separator does not change the output. Each character is subtracted from the alphabet
		/// character at its position and written as two hex digits, so eight characters give
		/// sixteen digits.
		/// </summary>
		public static string EncodeDate(DateTime date)
		{
			string encodedDate = null;
			string shortDate = date.ToString("MM@dd@yy");
			string alph = "jTfcPIlrEwBomAlWqdY4aQ";
			for(int i = 0; i < shortDate.Length; i++)
			{
				int c = (int)alph[i];
				if(i < shortDate.Length)
					c -= (int)shortDate[i];
				string byteValue = ((int)c).ToString("X2");
				encodedDate += byteValue;
			}
			return encodedDate;
		}

		public static DateTime DecodeDate(string strDate)
		{
			// Each pair of hex digits is subtracted from the same alphabet position, which
			// rebuilds the "MM@dd@yy" text. An odd length makes the last Substring throw, and bad
			// hex throws FormatException.
			string alph = "jTfcPIlrEwBomAlWqdY4aQ";
			string decodedString = null;
			for(int i=0;i * 2 < strDate.Length; i++)
			{
				int pos = i * 2;
				int c = Int32.Parse(strDate.Substring(pos, 2), System.Globalization.NumberStyles.HexNumber);
				c = ((int)alph[i]) - c;
				decodedString += (char)c;
			}
			// The en-US culture gives month-before-day order, and '@' as separator matches the
			// text EncodeDate wrote. The two-digit year is placed by the calendar's two-digit-year
			// rule.
			CultureInfo enus = new CultureInfo("en-US");
			enus.DateTimeFormat.ShortDatePattern = "MM/dd/yy";
			enus.DateTimeFormat.DateSeparator = "@";
			return DateTime.Parse(decodedString, enus);
		}

        /// <summary>
        /// Returns the text between the first '{' and the first '}', parsed as an en-US date, so
        /// month comes before day. If '}' comes before '{', the length is negative and Substring
        /// throws. Callers check isTempLicence first.
        /// </summary>
        public static DateTime getLicenceExpiryDate(string customerName) {
            int e = customerName.IndexOf("{") + 1;
            int l = customerName.IndexOf("}") - customerName.IndexOf("{") - 1;
            CultureInfo enus = new CultureInfo("en-US");
            return DateTime.Parse(customerName.Substring(e, l), enus);
        }

        /// <summary>
        /// Both braces must appear somewhere in the name, in any order.
        /// </summary>
        public static bool isTempLicence(string customerName) {
            if (customerName.IndexOf("{") >= 0 && customerName.IndexOf("}") >= 0) {
                return true;
            }
            else {
                return false;
            }
        }

    }
}
