/*
 * Static helpers that fit accounts, journals and profit center axes to the length rules of a
 * target FormatRS and build unique codes by appending a counter. Each size test pairs with a
 * method that pads with '0' or truncates. The Unique methods first cut a too-long code, then try
 * suffixes until the OpenBS document reports the code unused for the format's Guid, writing the
 * result back into the object passed in. The remaining methods pad, cut or clean plain strings.
 */
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSResources;
using System;
using System.Windows.Forms;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSBase.OBSTools
{
  public class HelperProposal
  {

    public HelperProposal()
    {
    }

    /// <summary>
    /// General must reach iFixedGeneral when that is positive and FixedGeneral is set, and
    /// AccountSizeMin otherwise. Only if General passes is a non-empty Auxiliary compared with
    /// iFixedAuxiliary, when the format has auxiliaries. General must not be null.
    /// </summary>
    public static bool IsAccountSizeTooSmall(Account account, FormatRS formatProposal)
    {
      bool needSet = false;
      //General
      if ((formatProposal.iFixedGeneral > 0) && (formatProposal.ParamsFormat.FixedGeneral))
      {//si compte général de longueur fixe
        needSet = (account.General.Length < formatProposal.iFixedGeneral);
      }
      else
      {
        needSet = (account.General.Length < formatProposal.AccountSizeMin);
      }
      if (!needSet)
      {
        //Auxiliary
        if (formatProposal.ParamsFormat.Auxiliary && account.Auxiliary != string.Empty)
        {//si compte auxiliaire de longueur fixe
          needSet = (account.Auxiliary.Length < formatProposal.iFixedAuxiliary);
        }
      }

      // Renvoi le résultat
      return needSet;

    }

    /// <summary>
    /// Pads on the right with '0' to the lengths IsAccountSizeTooSmall tests and never shortens:
    /// General "401" with fixed length 6 becomes "401000", and a null General becomes all zeros.
    /// </summary>
    public static void AccountSizeTooSmall(Account account, FormatRS formatProposal)
    {
      //General
      if (account.General == null)
        account.General = string.Empty;

      if ((formatProposal.iFixedGeneral > 0) && (formatProposal.ParamsFormat.FixedGeneral))
      {//si compte général de longueur fixe
        account.General = account.General.PadRight(formatProposal.iFixedGeneral,'0');
      }
      else
      {
        account.General = account.General.PadRight(formatProposal.AccountSizeMin, '0');
      }

      //Auxiliary
      if (formatProposal.ParamsFormat.Auxiliary && account.Auxiliary != string.Empty)
      {//si compte auxiliaire de longueur fixe
        account.Auxiliary = account.Auxiliary.PadRight(formatProposal.iFixedAuxiliary, '0');
      }
    }
      
    /// <summary>
    /// Uses &gt;=, so an account exactly at GeneralLength or AuxiliaryLength counts as too big;
    /// this matches AccountSizeTooBig, which cuts to two below the limit. Null inputs give false.
    /// </summary>
    public static bool IsAccountSizeTooBig(Account account, FormatRS formatProposal)
    {
      if (account == null || formatProposal == null)
        return false;

      bool needSet = false;
      //General
      if (account.General.Length >= formatProposal.ParamsFormat.GeneralLength)
      {
        needSet = true;
      }
      if (!needSet)
      {
        //Auxiliary
        if (formatProposal.ParamsFormat.Auxiliary && account.Auxiliary.Length >= formatProposal.ParamsFormat.AuxiliaryLength)
        {
          needSet = true;
        }
      }
      return needSet;
    }

      /// <summary>
      /// With GeneralLength 8, "40110000" becomes "401100", so a two-digit suffix still fits within
      /// 8. A limit below 2 makes Substring throw.
      /// </summary>
      private static void AccountSizeTooBig(Account account, FormatRS formatProposal)
      {
        if (!HelperProposal.IsAccountSizeTooBig(account, formatProposal))
          return;

        //Auxiliary
        if (formatProposal.ParamsFormat.Auxiliary && account.Auxiliary.Length >= formatProposal.ParamsFormat.AuxiliaryLength)
        {
          account.Auxiliary = account.Auxiliary.Substring(0, formatProposal.ParamsFormat.AuxiliaryLength - 2);
        }

        //General
        if (account.General.Length >= formatProposal.ParamsFormat.GeneralLength)
        {
          account.General = account.General.Substring(0, formatProposal.ParamsFormat.GeneralLength - 2);
        }
      }

      /// <summary>
      /// Propose un Compte unique basé sur un Compte non unique + numéro (ex: 451 -> 45101)
      /// </summary>
      public static void UniqueAccount(bool forced, Account account, OpenBS documentSource, FormatRS formatProposal)
      {
        // Without forced, only a too-big account gets a new code; with forced, one is always
        // proposed. The suffix goes on the Auxiliary when the format has auxiliaries and one is
        // set, otherwise on General.
        bool errorNumberGenerated = false;
        int i = 1;
        string strProposal = string.Empty;

        // Taille trop longue
        if (IsAccountSizeTooBig(account, formatProposal))
          AccountSizeTooBig(account, formatProposal);
        else if (!forced)
          return;
        
        // Vérifie S'il y a des auxiliaires
        if (formatProposal.ParamsFormat.Auxiliary && account.Auxiliary != string.Empty)
        {
            // Regarde s'il n'y a pas déjà cet auxiliaire
            if (account.Auxiliary.Length > formatProposal.ParamsFormat.AuxiliaryLength - 2)
              account.Auxiliary = account.Auxiliary.Substring(0, formatProposal.ParamsFormat.AuxiliaryLength - 2);
            // Suffixes 01, 02 and so on are appended to the cut Auxiliary and tested with the
            // unchanged General. The flag set once 98 is tested bounds the loop, so the suffix
            // stays two digits.
            strProposal = account.Auxiliary;
            strProposal = account.Auxiliary + i.ToString("00");
            while (!errorNumberGenerated && documentSource.IsExistAccount(account.General, strProposal, formatProposal.Guid))
            {
                // Code auxiliaire si le nombre est > 98
                if (i >= 98)
                  errorNumberGenerated = true;

                i++;
                strProposal = account.Auxiliary + i.ToString("00");
            }

            account.Auxiliary = strProposal;
        }
        else
        {
            //Regarde s'il n'y a pas déjà ce compte général
            if (account.General.Length > formatProposal.ParamsFormat.GeneralLength - 2)
              account.General = account.General.Substring(0, formatProposal.ParamsFormat.GeneralLength - 2);
            // Example: General "451" within GeneralLength 8 becomes "45101", or "45102" if 45101
            // already exists with this Auxiliary under the format's Guid.
            strProposal = account.General;
            strProposal = account.General + i.ToString("00");
            while (!errorNumberGenerated && documentSource.IsExistAccount(strProposal, account.Auxiliary, formatProposal.Guid))
            {
                // Code auxiliaire si le nombre est > 98
                if (i >= 98)
                    errorNumberGenerated = true;

                i++;
                strProposal = account.General + i.ToString("00");
            }

            account.General = strProposal;
        }
      }

    public static bool IsJournalSizeTooSmall(Journal journal, FormatRS formatProposal)
    {
      return (journal.Code.Length < formatProposal.JournalCodeSizeMin);
    }

    /// <summary>
    /// Pads on the right with '0' up to JournalCodeSizeMin: "A" with a minimum of 2 becomes "A0".
    /// Code must not be null.
    /// </summary>
    public static void JournalSizeTooSmall(Journal journal, FormatRS formatProposal)
    {
      journal.Code = journal.Code.PadRight(formatProposal.JournalCodeSizeMin, '0');
    }
    
    /// <summary>
    /// Unlike accounts, a code exactly at JournalCodeLength is not too big here; UniqueJournal
    /// shortens such a code itself when forced.
    /// </summary>
    public static bool IsJournalSizeTooBig(Journal journal, FormatRS formatProposal)
    {
      return (journal.Code.Length > formatProposal.ParamsFormat.JournalCodeLength);
    }

    /// <summary>
    /// Codes longer than 2 are cut to one below the limit, leaving room for a one-digit suffix:
    /// with JournalCodeLength 3, "ACHAT" becomes "AC". Shorter codes keep their first char.
    /// </summary>
    private static void JournalSizeTooBig(Journal journal, FormatRS formatProposal)
    {
      if (!HelperProposal.IsJournalSizeTooBig(journal, formatProposal))
          return;

      if (journal.Code.Length > 2)
        journal.Code = journal.Code.Substring(0, formatProposal.ParamsFormat.JournalCodeLength - 1);
      else
        journal.Code = journal.Code.Substring(0, 1);

    }

    /// <summary>
    /// Propose un journal unique basé sur un journal non unique + numéro (ex: RS -> RS1)
    /// </summary>
    public static void UniqueJournal(bool forced, Journal journal, OpenBS documentSource, FormatRS formatProposal)
    {
      // Forced with a code already at the limit drops its last char so the digit fits: with
      // JournalCodeLength 2, "RS" becomes "R", then "R1" if that is unused.
      bool errorNumberGenerated = false;
      int i = 1;
      string strProposal = string.Empty;

      if (IsJournalSizeTooBig(journal, formatProposal))
        JournalSizeTooBig(journal, formatProposal);
      else if (!forced)
        return;
      else if (journal.Code.Length > 0 && journal.Code.Length == formatProposal.ParamsFormat.JournalCodeLength)
        journal.Code = journal.Code.Substring(0, journal.Code.Length - 1);

      //génère un code journal tant qu'il existe
      strProposal = journal.Code;
      strProposal = journal.Code + i.ToString("0");
      // The errorNumberGenerated flag, set once 9 is tested, bounds the loop so it always ends.
      while (!errorNumberGenerated && documentSource.IsExistJournal(strProposal, formatProposal.Guid))
      {
        //si le nombre est > 9, rien est proposé
        if (i >= 9)
          errorNumberGenerated = true;

        i++;
        strProposal = journal.Code + i.ToString("0");
      }
      journal.Code = strProposal;
    }

    public static bool IsProfitCenterAxisSizeTooSmall(ProfitCenterAxis ProfitCenterAxis, FormatRS formatProposal)
    {
      return (ProfitCenterAxis.FullName.Length < formatProposal.ProfitCenterAxisSizeMin);
    }

    /// <summary>
    /// Pads FullName on the right with '0' up to ProfitCenterAxisSizeMin, as for journal codes.
    /// </summary>
    public static void ProfitCenterAxisSizeTooSmall(ProfitCenterAxis ProfitCenterAxis, FormatRS formatProposal)
    {
      ProfitCenterAxis.FullName = ProfitCenterAxis.FullName.PadRight(formatProposal.ProfitCenterAxisSizeMin, '0');
    }
    
    public static bool IsProfitCenterAxisSizeTooBig(ProfitCenterAxis ProfitCenterAxis, FormatRS formatProposal)
    {
      return (ProfitCenterAxis.FullName.Length > formatProposal.ParamsFormat.ProfitCenterAxisLength);
    }

    /// <summary>
    /// A FullName longer than 2 is cut to one below ProfitCenterAxisLength; one of 1 or 2 chars is
    /// left as is.
    /// </summary>
    private static void ProfitCenterAxisSizeTooBig(ProfitCenterAxis ProfitCenterAxis, FormatRS formatProposal)
    {
      if (!HelperProposal.IsProfitCenterAxisSizeTooBig(ProfitCenterAxis, formatProposal))
        return;

      if (ProfitCenterAxis.FullName.Length > 2)
        ProfitCenterAxis.FullName = ProfitCenterAxis.FullName.Substring(0, formatProposal.ParamsFormat.ProfitCenterAxisLength - 1);
    }

    /// <summary>
    /// Propose un Axe Analytique unique basé sur un Axe Analytique non unique + numéro (ex: 451 -> 45101)
    /// </summary>
    public static void UniqueProfitCenterAxis(ProfitCenterAxis ProfitCenterAxis, OpenBS documentSource, FormatRS formatProposal)
    {
      // With no forced flag, an axis that fits is never renamed. The first candidate takes a
      // one-digit suffix and later ones take two.
      bool errorNumberGenerated = false;
      int i = 1;
      string strProposal = string.Empty;

      if (IsProfitCenterAxisSizeTooBig(ProfitCenterAxis, formatProposal))
        ProfitCenterAxisSizeTooBig(ProfitCenterAxis, formatProposal);
      else
        return;

      strProposal = ProfitCenterAxis.FullName;
      strProposal = ProfitCenterAxis.FullName + i.ToString("0");
      while (!errorNumberGenerated && documentSource.IsExistProfitCenterAxis(strProposal, formatProposal.Guid))
      {
        if (i >= 99)
          errorNumberGenerated = true;

        i++;
        // Example with ProfitCenterAxisLength 6: "ABCDEFG" is cut to "ABCDE" and tried as
        // "ABCDE1". If that is taken, FullName becomes "ABCD" and the next tries are "ABCD02",
        // "ABCD03", all within 6 chars.
        if (ProfitCenterAxis.FullName.Length > 0 && ProfitCenterAxis.FullName.Length == formatProposal.ParamsFormat.ProfitCenterAxisLength - 1)
          ProfitCenterAxis.FullName = ProfitCenterAxis.FullName.Substring(0, ProfitCenterAxis.FullName.Length - 1);
        strProposal = ProfitCenterAxis.FullName + i.ToString("00");
      }

      ProfitCenterAxis.FullName = strProposal;
    }

    /// <summary>
    /// Left-pads with '0' and never truncates: "125" with length 6 gives "000125". amount must not
    /// be null.
    /// </summary>
    public static string FillAmount(string amount, int length)
    {
      if (amount.Length < length)
        amount = amount.PadLeft(length, '0');
      return amount;
    }

    /// <summary>
    /// Surrounding double quotes are removed before measuring: the quoted text "ABCDEF" with
    /// sizeMax 4 gives ABCD here and CDEF from TruncateLeft. Null and empty come back unchanged.
    /// </summary>
    public static string TruncateRight(string val, int sizeMax)
    {
      if (!string.IsNullOrEmpty(val))
      {
        val = val.Trim('"');
        if (val.Length > sizeMax)
          val = val.Substring(0, sizeMax);
      }
      return val;
    }

    public static string TruncateLeft(string val, int sizeMax)
    {
      if (!string.IsNullOrEmpty(val))
      {
        val = val.Trim('"');
        if (val.Length > sizeMax)
          val = val.Substring(val.Length - sizeMax);
      }
      return val;
    }

    /// <summary>
    /// Covers both cases: oldChar 'é' with newChar 'e' also turns 'É' into 'E'. Uppercasing uses
    /// the current culture.
    /// </summary>
    public static void ReplaceCaseInsensitive(ref string source, char oldChar, char newChar)
    {
      source = source.Replace(oldChar, newChar);
      source = source.Replace(oldChar.ToString().ToUpper()[0], newChar.ToString().ToUpper()[0]);
    }

    /// <summary>
    /// Folds the listed lowercase accented letters and '°', then keeps only letters, digits and
    /// spaces: "Café n°5!" becomes "Cafe no5". Uppercase accented letters are not folded but are
    /// kept as letters.
    /// </summary>
    public static string StringWithoutSpecials(string source)
    {
      if (source == null)
        return null;

      string result = source;
      string resultBuffer = string.Empty;

      result = result.Replace('ç', 'c');
      result = result.Replace('ñ', 'n');

      result = result.Replace('à', 'a');
      result = result.Replace('â', 'a');
      result = result.Replace('ä', 'a');
      result = result.Replace('á', 'a');
      result = result.Replace('ã', 'a');

      result = result.Replace('é', 'e');
      result = result.Replace('è', 'e');
      result = result.Replace('ê', 'e');
      result = result.Replace('ë', 'e');

      result = result.Replace('ï', 'i');
      result = result.Replace('î', 'i');
      result = result.Replace('í', 'i');
      result = result.Replace('ì', 'i');

      result = result.Replace('ö', 'o');
      result = result.Replace('ó', 'o');
      result = result.Replace('ô', 'o');
      result = result.Replace('ò', 'o');

      result = result.Replace('ù', 'u');
      result = result.Replace('ü', 'u');
      result = result.Replace('ú', 'u');
      result = result.Replace('û', 'u');
      result = result.Replace('°', 'o');

      for (int i = 0; i < result.Length; i++)
      {
        if (char.IsLetterOrDigit(result[i]) || result[i] == ' ')
          resultBuffer += result[i];
      }

      return resultBuffer;
    }

    /// <summary>
    /// Output equals StringWithoutSpecials, so letters outside the folded set, such as 'É', remain.
    /// </summary>
    public static string ToASCII(string val)
    {
      val = StringWithoutSpecials(val);
      return val;
    }

    /// <summary>
    /// A null val comes back null from StringWithoutSpecials and ToUpper then throws.
    /// </summary>
    public static string CapitalLetter(string val)
    {
      val = StringWithoutSpecials(val);
      val = val.ToUpper();
      return val;
    }

    public static bool IsLetter(char c)
    {
      return char.IsLetter(c);
    }

    public static bool IsNumber(char c)
    {
      return char.IsDigit(c);
    }

    /// <summary>
    /// Space counts as special here, though StringWithoutSpecials keeps it.
    /// </summary>
    public static bool IsSpecialChar(char c)
    {
      return !char.IsLetterOrDigit(c);
    }

    /// <summary>
    /// Empty gives false; a null s passes the test and throws on Length.
    /// </summary>
    public static bool HaveSpecialChar(string s)
    {
      if (s != string.Empty)
      {
        for (int i = 0; i < s.Length; i++)
        {
          if (HelperProposal.IsSpecialChar(s[i]))
            return true;
        }
      }
      return false;
    }

  }
}
