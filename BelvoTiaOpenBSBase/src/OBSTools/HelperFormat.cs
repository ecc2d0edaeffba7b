/*
 * Stateless text helpers for the accounting layer: one-line formatting of an entry line, cutting
 * or padding strings to a width, reducing text to letters, digits, spaces and periods, length
 * checks, and parsing of dates and decimals. The parsers report failure as an Error or as 0 rather
 * than by throwing. StringWithoutSpecials and IsSpecialChar share one rule for which characters
 * are kept, and ToASCII and CapitalLetter build on the former.
 */
using System;

using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSBase.OBSTools
{
    public class HelperFormat
    {
        #region ctor
        public HelperFormat() { }
        #endregion


        /// <summary>
        /// Returns an empty string unless entry, its Journal, entryLine and its Account are all
        /// non-null. Otherwise the parts are joined with single spaces: date, journal code, general
        /// account, auxiliary account when non-empty, purpose, then each non-zero host and voucher
        /// debit or credit; a host debit of 150 in EUR appends " 150D EUR", and a line with every
        /// amount at zero ends after the purpose.
        /// </summary>
        public static String EntryLineToString(Entry entry, EntryLine entryLine)
        {
            String val = String.Empty;

            if (entry != null && entry.Journal != null && entryLine != null && entryLine.Account != null)
            {
                // Year and month come from the entry and only the day from the line, so a day past
                // the month's end makes the DateTime constructor throw.
                DateTime date = new DateTime(entry.Year, entry.Month, entryLine.Day);

                // In a custom format string '/' is replaced by the current culture's date
                // separator.
                val = val + date.ToString("dd/MM/yyyy");
                val = val + " ";
                val = val + entry.Journal.Code;
                val = val + " ";
                val = val + entryLine.Account.General;
                if (entryLine.Account.Auxiliary != null && entryLine.Account.Auxiliary != String.Empty)
                {
                    val = val + " ";
                    val = val + entryLine.Account.Auxiliary;
                }
                val = val + " ";
                val = val + entryLine.Purpose;

                if (entryLine.HostAmount.Debit != 0)
                {                    
                    val = val + " ";
                    val = val + entryLine.HostAmount.Debit.ToString();
                    val = val + "D ";
                    val = val + entryLine.HostAmount.Currency;
                }
                if (entryLine.HostAmount.Credit != 0)
                {                    
                    val = val + " ";
                    val = val + entryLine.HostAmount.Credit.ToString();
                    val = val + "C ";
                    val = val + entryLine.HostAmount.Currency;
                }

                if (entryLine.VoucherAmount.Debit != 0)
                {
                    val = val + " ";
                    val = val + entryLine.VoucherAmount.Debit.ToString();
                    val = val + "D ";
                    val = val + entryLine.VoucherAmount.Currency;
                }
                if (entryLine.VoucherAmount.Credit != 0)
                {
                    val = val + " ";
                    val = val + entryLine.VoucherAmount.Credit.ToString();
                    val = val + "C ";
                    val = val + entryLine.VoucherAmount.Currency;
                }
            }
            return val;
        }
        
        /// <summary>
        /// Strips double quotes from both ends, keeps the first sizeMax characters, then trims
        /// whitespace, so the result can be shorter than sizeMax: "\"  abcdef\"" with 4 gives "
        /// ab" and then "ab". Null returns null and an empty string comes back unchanged.
        /// </summary>
        public static String TruncateRight(String val, int sizeMax)
        {
            if (val != null && val != "")
            {
                val = val.Trim(new char[] { '\"' });
                if (val.Length > sizeMax)
                {
                    val = val.Substring(0, sizeMax);
                }
            }
            return val == null ? null : val.Trim();
        }
        /// <summary>
        /// Same steps as TruncateRight but keeps the last sizeMax characters: "12345678" with 3
        /// gives "678".
        /// </summary>
        public static String TruncateLeft(String val, int sizeMax)
        {
            if (val != null && val != "")
            {
                val = val.Trim(new char[] { '\"' });
                if (val.Length > sizeMax)
                {
                    val = val.Substring(val.Length - sizeMax); 
                }
            }
            return val == null ? null : val.Trim();
        }
        /// <summary>
        /// Produces exactly len characters: longer text is cut to len - 3 and ends with "...", so
        /// "abcdefgh" with 6 gives "abc...", while shorter text is padded with spaces on the right.
        /// </summary>
        public static String MakeTrimPadMore(String val, int len)
        {
            val = val.Trim();
            if (val.Length > len)
            {
                val = val.Substring(0, len - 3);
                val = val + "...";
            }
            else
            {
                val = val.PadRight(len);
            }
            return val;
        }


        
        /// <summary>
        /// Remove all Special character
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static String StringWithoutSpecials(String source)
        {
            if (source == null) return null;
            String val = source;
            String output = String.Empty;

            // Only the listed lowercase accented letters are mapped; uppercase accented letters
            // still count as letters, so the filter below keeps them unchanged.
            val = val.Replace('ç', 'c');            
            val = val.Replace('ñ', 'n');
            
            val = val.Replace('à', 'a');
            val = val.Replace('â', 'a');
            val = val.Replace('ä', 'a');
            val = val.Replace('á', 'a');
            val = val.Replace('ã', 'a');

            val = val.Replace('é', 'e');
            val = val.Replace('è', 'e');
            val = val.Replace('ê', 'e');
            val = val.Replace('ë', 'e');

            val = val.Replace('ï', 'i');
            val = val.Replace('î', 'i');
            val = val.Replace('í', 'i');
            val = val.Replace('ì', 'i');

            val = val.Replace('ö', 'o');
            val = val.Replace('ó', 'o');
            val = val.Replace('ô', 'o');
            val = val.Replace('ò', 'o');

            val = val.Replace('ù', 'u');
            val = val.Replace('ü', 'u');
            val = val.Replace('ú', 'u');
            val = val.Replace('û', 'u');

            // The degree sign becomes 'o' before filtering, so "N° 12-A" ends as "No 12A" once the
            // hyphen is dropped.
            val = val.Replace('°', 'o');
            
            for (int i = 0; i < val.Length; i++)
            {
                if (Char.IsLetterOrDigit(val[i]) || val[i] == ' ' || val[i] == '.')
                {
                    output = output + val[i];
                }
            }            
            return output; ;
        }

        
        public static String ToASCII(String val)
        {
            val = StringWithoutSpecials(val);           
            // An empty character array makes TrimEnd remove trailing whitespace.
            val = val.TrimEnd(new char[] { });
            return val;
        }
        public static String CapitalLetter(String val)
        {
            val = StringWithoutSpecials(val);
            val = val.ToUpper();
            val = val.TrimEnd(new char[] { });

            return val;
        }


        /// <summary>
        /// if longer than three characters, remove trailing '0'
        /// and pad back with '0' to at least three characters
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns> 
        public static String TrimNonSignifiantZero(String val)
        {
            // Strings of three characters or fewer come back as they are; longer ones lose
            // trailing zeros and are refilled to three, e.g. "12000" gives "12" then "120", "1050"
            // gives "105", and "1234" is unchanged.
            if (val.Length > 3)
            {              
                    val = val.TrimEnd(new char[] { '0' }).PadRight(3, '0');
                                 
                val = val.TrimEnd(new char[]{ });
            }
            return val;
        }

        public static bool IsLetter(char c)
        {
            return Char.IsLetter(c);
        }
        public static bool IsNumber(char c)
        {
            return Char.IsDigit(c);
        }
        /// <summary>
        /// Space and period are not special, matching what StringWithoutSpecials keeps, so
        /// HaveSpecialChar is true for any character that filter drops and also for the degree sign
        /// it maps to 'o'.
        /// </summary>
        public static Boolean IsSpecialChar(Char c)
        {
            if (c == ' ') return false;
            if (c == '.') return false;

            return !Char.IsLetterOrDigit(c);
        }
        public static Boolean HaveSpecialChar(String s)
        {
            if (s != String.Empty)
            {
                for (int i = 0; i < s.Length; i++)
                {
                    if (IsSpecialChar(s[i]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// With toMax the length must equal max and min is ignored; otherwise both bounds are
        /// inclusive. A null value fails in both modes.
        /// </summary>
        public static Boolean CheckSize(Boolean toMax, String val, int min, int max)
        {
            if (val == null) return false;
            if (toMax)
            {
                if (val.Length != max) return false;
            }
            else
            {
                if ((val.Length < min) || (val.Length > max)) return false;
            }
            return true;
        }

        /// <summary>
        /// A blank or whitespace-only date is not an error: dateTime becomes DateTime.MinValue and
        /// null is returned, the same null as a successful parse, so only MinValue tells them
        /// apart. The text must match one of the given formats under the current thread's culture.
        /// </summary>
        public static Error ParseDate(String date, String[] format, out DateTime dateTime)
        {           
            if (date.Trim() == String.Empty)
            {
                dateTime = DateTime.MinValue;
                return null;
            }
            else
            {
                if (!DateTime.TryParseExact(date, format, System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AdjustToUniversal, out dateTime))
                    {
                        return new Error(true, EnumErrors.EDate, BelvoTia.OpenBSResources.Resource.DateInvalid, BelvoTia.OpenBSResources.Resource.Date + " : " + date, 0, "");
                    }
                    return null;
            }
        }
        public static Decimal ParseDecimal(String amount, System.Globalization.NumberFormatInfo nfi)
        {
            Decimal val = 0;

            // Null, empty and unparsable input all give 0, so a returned 0 doesn't show whether
            // the text really held a zero.
            if (String.IsNullOrEmpty(amount))
            {
                return val;
            }
            try
            {
                val = Decimal.Parse(amount, nfi);
            }
            catch (Exception)
            {
                val = 0;
            }
            return val;
        }

    }
}
