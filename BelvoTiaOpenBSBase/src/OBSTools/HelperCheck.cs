/*
 * Static checks used when reading format values: string length bounds, classifying a string as
 * digits, letters or both, parsing dates into an Error result, and parsing decimals with a
 * fallback to zero.
 */
using System;
using BelvoTia.OpenBSResources;
using System.Windows.Forms;
using BelvoTia.OpenBSBase.OBSError;
using System.Globalization;
using System.Threading;

namespace BelvoTia.OpenBSBase.OBSTools
{
  public class HelperCheck
  {
    public HelperCheck()
    {
    }

    /// <summary>
    /// With toMax the length must equal max and min is ignored; otherwise both bounds are
    /// inclusive. Null fails. "401" passes with min 3 and max 6, but fails with toMax.
    /// </summary>
    public static bool CheckSize(bool toMax, string val, int min, int max)
    {
      if (val == null)
        return false;
      if (toMax)
      {
        if (val.Length != max)
          return false;
      }
      else if (val.Length < min || val.Length > max)
      {
        return false;
      }
      return true;
    }

    [Flags]
    public enum TypeString:short
    {
      None=0,
      Numeric=1,
      Alpha=2,
      AlphaNumeric=3
    }

    /// <summary>
    /// Chars that are neither digits nor letters add nothing, so "AB-12" is AlphaNumeric and "--"
    /// is None. The loop stops once both flags are set.
    /// </summary>
    public static TypeString GetTypeString(string val)
    {
      TypeString result = TypeString.None;

      if (val == null || val.Trim().Length == 0)
        return result;

      for (int i = 0; i < val.Length; i++)
      {
        if ((result & TypeString.AlphaNumeric) == TypeString.AlphaNumeric)
          break;

        if (char.IsDigit(val[i]))
        {
          result = result | TypeString.Numeric;
        }
        else if (char.IsLetter(val[i]))
        {
          result = result | TypeString.Alpha;
        }
      }

      return result;
    }

    /// <summary>
    /// Null or empty input is not an error: it returns null with MinValue. Otherwise the text must
    /// match one of the formats under the current thread culture.
    /// </summary>
    public static Error GetDate(string date, string[] format, out DateTime dateTime)
    {
        Error result = null;

      if (date == null || date.Length == 0)
      {
        dateTime = DateTime.MinValue;
        return result;
      }
      if (!DateTime.TryParseExact(date, format, Thread.CurrentThread.CurrentCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal,out dateTime))
      {
        result = new Error(true, EnumErrors.EDate, Resource.DateInvalid, Resource.Date + " : " + date, 0, string.Empty);
      }
      return result;
    }

    /// <summary>
    /// Returns 0 both for null or empty input and for text the parse rejects, so a bad amount looks
    /// like zero.
    /// </summary>
    public static decimal ParseDecimal(string amount, NumberFormatInfo nfi)
    {
      decimal deci = new decimal(0);
      if (string.IsNullOrEmpty(amount))
        return deci;
      try
      {
        deci = decimal.Parse(amount, nfi);
      }
      catch (Exception)
      {
        deci = new decimal(0);
      }
    return deci;
    }
  }
}
