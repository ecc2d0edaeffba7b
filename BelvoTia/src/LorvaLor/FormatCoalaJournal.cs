/*
 * Exports accounting entries as tab-separated text lines and has no import. The constructor sets
 * the format's limits and default parameters, including journal codes, account-class prefixes and
 * a tab splitter that the class keeps. InternalCheckForExport builds each exportable line with
 * GetLineFromDocument. It then splits that text back into fields and runs CheckEcriture on them,
 * so the limits are checked against the text as written. InternalExport builds the same lines and
 * writes them to the stream. Both import overrides throw.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;


namespace BelvoTia.LorvaLor
{
  /// <summary>
  /// The Guid property set in the constructor repeats this attribute's value.
  /// </summary>
  [System.Runtime.InteropServices.GuidAttribute("bb574a1e-3e77-4971-8f6b-ae54249b4009")]
  public class FormatCoalaJournal : FormatRS
  {
    /// <summary>
    /// The tab splitter is built once in the constructor and reused by CheckEcriture for every
    /// line.
    /// </summary>
    StringSplitter splitter;


    /// <summary>
    /// constructeur
    /// </summary>
    public FormatCoalaJournal()
    {
      Guid = new Guid("bb574a1e-3e77-4971-8f6b-ae54249b4009");
      FormatVersion = "1.0.2";
      FormatName = "COALA - Comptabilité - Journal";
      FormatShortName = "COALA";
      FormatHelpName = "CoalaJournal";
      Logiciel = "COALA - Comptabilité - Journal";
      LogicielVersion = "1.0";

      // Only export is enabled, and the two import overrides throw if they are called.
      Active = true;

      Importable = false;
      Exportable = true;

      AccountingYear = false;
      FolderNumber = false;

      // Passing false for useUserOverride keeps the standard fr-FR settings, whatever the
      // machine's regional options are. Amounts therefore use a comma as the decimal separator.
      Nfi = (new CultureInfo("fr-FR", false)).NumberFormat;
      DecimalSeparator = true;
      DecimalNumberMin = 2;
      DecimalNumberMax = 2;

      AmountNeeded = false;
      AmountSizeMax = 12;

      AccountCapitalLetters = false;

      Centralizator = true;
      Auxiliary = false;
      FixedGeneral = true;
      FixedAuxiliary = true;

      AccountSizeMin = 1;
      AccountSizeMax = 11;
      AuxiliarySizeMin = 0;
      AuxiliarySizeMax = 0;
      AuxiliaryOnLetters = false;
      AuxiliaryOnMaxSize = false;

      JournalCapitalLetters = false;
      JournalCodeSizeMin = 2;
      JournalCodeSizeMax = 8;

      ProfitCenter = false;
      FixedProfitCenterAxis = false;
      ProfitCenterAxisMax = 0;
      ProfitCenterAxisSizeMin = 0;
      ProfitCenterAxisSizeMax = 0;

      VoucherNumberNeeded = false;
      VoucherNumberSizeMin = 0;
      VoucherNumberSizeMax = 10;

      ManualPurposeNeeded = false;
      ManualPurposeSizeMin = 0;
      ManualPurposeSizeMax = 40;

      MultiCurrency = false;

      HostAmountNeeded = false;

      Due = false;
      MultiDue = false;

      FileExtensionImport = "txt";
      FileExtensionExport = "txt";
      DefaultFileNameImport = string.Empty;
      DefaultFileNameExport = string.Empty;

      // The lists are cleared before the defaults are added, so entries already present are not
      // kept and the defaults appear only once.
      ParamsFormat.AccountsParams.Clear();
      ParamsFormat.JournalsParams.Clear();
      ParamsFormat.Centralizators.Clear();


      // Valeurs par défaut

      ParamsFormat.Centralizator       = true;
      ParamsFormat.Auxiliary           = false;
      ParamsFormat.AuxiliaryLength     = 0;
      ParamsFormat.DecimalNumber       = 2;
      ParamsFormat.FixedProfitCenterAxis   = false;

      ParamsFormat.FixedGeneral        = true;
      ParamsFormat.FixedAuxiliary      = false;
      ParamsFormat.GeneralLength       = 10;
      ParamsFormat.ProfitCenterAxisLength  = 8;
      ParamsFormat.JournalCodeLength   = 2;
      ParamsFormat.CutPurposeRight     = true;
      ParamsFormat.CutVoucherRight     = false;

      ParamsFormat.CapitalLetters      = false;
      ParamsFormat.Ascii               = false;

      ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;
      ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Virgule;

      // Default journal codes, each mapped to a journal type.
      ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
      ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
      ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
      ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
      ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
      ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
      ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

      // Default account-number prefixes, each mapped to an account type. Both one-digit classes
      // and more specific two-digit prefixes such as "40" and "41" are listed.
      ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.Capitaux));
      ParamsFormat.AccountsParams.Add(new AccountParams("2", EnumAccountTypes.Immobilisations));
      ParamsFormat.AccountsParams.Add(new AccountParams("3", EnumAccountTypes.Stocks));
      ParamsFormat.AccountsParams.Add(new AccountParams("4", EnumAccountTypes.Tiers));
      ParamsFormat.AccountsParams.Add(new AccountParams("40", EnumAccountTypes.Fournisseurs));
      ParamsFormat.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.Clients));
      ParamsFormat.AccountsParams.Add(new AccountParams("42", EnumAccountTypes.Personnel));
      ParamsFormat.AccountsParams.Add(new AccountParams("5", EnumAccountTypes.Financiers));
      ParamsFormat.AccountsParams.Add(new AccountParams("51", EnumAccountTypes.Banque));
      ParamsFormat.AccountsParams.Add(new AccountParams("53", EnumAccountTypes.Caisse));
      ParamsFormat.AccountsParams.Add(new AccountParams("6", EnumAccountTypes.Charges));
      ParamsFormat.AccountsParams.Add(new AccountParams("7", EnumAccountTypes.Produits));
      ParamsFormat.AccountsParams.Add(new AccountParams("8", EnumAccountTypes.Speciaux));

      // Fields are split on tabs rather than by fixed width, and the double quote is registered as
      // a special character.
      splitter = new StringSplitter();
      splitter.FixedLength = false;
      splitter.SpecialChars.Add('"');
      splitter.SplitChars = "\t";
    }


    /// <summary>
    /// Permet de créer un nouveau format pour pouvoir appeler ensuite les méthodes virtuelles génériques
    /// </summary>
    /// <returns>retourne un objet format</returns>
    public override FormatRS Create()
    {
      // Each call runs the constructor again, so the new instance gets fresh default parameters.
      return new FormatCoalaJournal();
    }


    /// <summary>
    /// Enum for checking 'écriture'
    /// </summary>
    private enum CheckEcritureType
    {
      /// <summary>
      /// The members' implicit values 0 to 8 are used as field indexes into the split line. Date is
      /// 0, JournalCode 1, Account 2, VoucherNumber 3, Libelle 4, Debit 5, Credit 6, Currency 7 and
      /// Lettrage 8. This matches the order in which GetLineFromDocument writes the fields.
      /// </summary>
      Date,
      JournalCode,
      Account,
      VoucherNumber,
      Libelle,
      Debit,
      Credit,
      Currency,
      Lettrage
    }


    /// <summary>
    /// Each member's underlying value is the character code of 'D' or 'C'.
    /// </summary>
    private enum enSens
    {
      Debit = 'D',
      Credit = 'C',
    }


    /// <summary>
    /// Check for 'Journal'
    /// </summary>
    /// <param name="line"></param>
    /// <param name="import"></param>
    /// <param name="obs"></param>
    /// <param name="lineNumber"></param>
    /// <returns></returns>
    private Errors CheckEcriture(string line, bool import, OpenBS obs, int lineNumber)
    {
      Errors errors = new Errors();

      // The line is one that GetLineFromDocument produced, so the mandatory fields 0 to 6 are
      // expected to be present.
      List<string> elements = splitter.Split(line, true);


      Journal journal;
      journal = new Journal();

      if (errors.Fatal == 0)
      {
        journal.Code = elements[(int)CheckEcritureType.JournalCode];
        errors.AddRange(CheckJournal(journal, false, lineNumber));
      }

      DateTime date;
      date = DateTime.MinValue;
      // The date is parsed and its error added whatever the earlier result was. Each later check
      // runs only while no fatal error has been collected, so the first fatal error stops the
      // checks that follow it.
      errors.Add(HelperFormat.ParseDate(elements[(int)CheckEcritureType.Date], new string[] { "dd/MM/yyyy" }, out date));

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckDate(import, date, obs, lineNumber));
      }

      if (errors.Fatal == 0)
      {
        // The closed-journal check uses the journal code taken from the line and the date parsed
        // above.
        errors.AddRange(CheckClosedJournal(import, obs, journal, date, lineNumber));
      }

      if (errors.Fatal == 0)
      {
        // il n'est pas possible de spécifier le compte auxiliaire
        Account account;
        account = new Account();
        account.General = elements[(int)CheckEcritureType.Account];
        errors.AddRange(CheckAccount(account, false, lineNumber));
      }

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckVoucherNumber(elements[(int)CheckEcritureType.VoucherNumber], lineNumber));
      }

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckManualPurpose(elements[(int)CheckEcritureType.Libelle], lineNumber));
      }

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckAmount(elements[(int)CheckEcritureType.Debit], elements[(int)CheckEcritureType.Credit], 0, lineNumber));
      }

      // The currency and lettering fields are checked only when the line is long enough to contain
      // them. The lettering field is written only when an applying code exists.
      if (errors.Fatal == 0 && (int)CheckEcritureType.Currency < elements.Count)
      {
        errors.AddRange(CheckCurrency(elements[(int)CheckEcritureType.Currency], 1, lineNumber));
      } // if

      if (errors.Fatal == 0 && (int)CheckEcritureType.Lettrage < elements.Count)
      {
        errors.AddRange(CheckApplyingCode(elements[(int)CheckEcritureType.Lettrage], lineNumber));
      } // if

      return errors;
    }


    /// <summary>
    /// Exporte les données du fichier document vers un fichier externe
    /// </summary>
    /// <param name="entry">entry</param>
    /// <param name="entryLine">entryLine</param>
    /// <param name="obs">obs</param>
    /// <param name="line">line</param>
    /// <returns>Retourne une erreur</returns>
    private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
    {
      Errors errors;
      errors = new Errors();

      // If the method returns early, line stays empty.
      line = string.Empty;

      Amount amount;
      amount = new Amount();

      Amount hostAmount;
      hostAmount = new Amount();

      string currency;
      currency = "EUR";

      // Make sure that the corresponding account, and journal have a joint account
      // Look for the account record
      // si ecriture en compte auxiliaire, retourne le compte de tete 

      Account account;
      // Account and journal are translated through the folder's Format1To2 mapping. A missing
      // match for either one adds a fatal error and stops the line from being built.
      account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);

      Journal journal;
      journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);

      if (account == null)
      {
        errors.Add(new Error(true, EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account),
                            string.Empty, entryLine.LineNumber, string.Empty));
        return errors;
      } // if

      if (journal == null)
      {
        errors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal),
                            string.Empty, entryLine.LineNumber, string.Empty));
        return errors;
      } // if


      // The DateTime constructor throws ArgumentOutOfRangeException if the day is not valid for
      // the month, for example day 31 with month 4.
      DateTime dateExport = new DateTime(entry.Year, entry.Month, entryLine.Day);

      // The year is written with four digits, matching the dd/MM/yyyy pattern read on import.
      line = dateExport.ToString("dd/MM/yyyy") + "\t";

      line = line + journal.Code + "\t" + account.General + "\t";

      string voucherNumberToAdd;
      string libelle;

      // Purpose
      string purpose = entryLine.Purpose;

      // Both purpose and voucher go through the same steps in the same order: ASCII conversion,
      // then capital letters, then truncation. The cut is applied last, so the length limit counts
      // the converted text.
      if (base.ParamsFormat.Ascii == true)
      {
        purpose = HelperFormat.ToASCII(purpose);
      }

      // Majuscules
      if (base.ParamsFormat.CapitalLetters == true)
      {
        purpose = HelperFormat.CapitalLetter(purpose);
      } // if

      if (base.ParamsFormat.CutPurposeRight == true)
      {
        // The purpose is limited to ManualPurposeSizeMax, which is 40. CutPurposeRight decides
        // which truncation helper is used.
        libelle = HelperFormat.TruncateRight(purpose, base.ManualPurposeSizeMax);
      }
      else
      {
        libelle = HelperFormat.TruncateLeft(purpose, base.ManualPurposeSizeMax);
      } // if

      // Preuve
      purpose = entryLine.VoucherNumber;

      if (base.ParamsFormat.Ascii == true)
      {
        purpose = HelperFormat.ToASCII(purpose);
      }

      // Majuscules
      if (base.ParamsFormat.CapitalLetters == true)
      {
        purpose = HelperFormat.CapitalLetter(purpose);
      } // if

      // This reads as (!CutVoucherRight) == true. With the default CutVoucherRight = false, the
      // number goes through TruncateLeft with the 10-character VoucherNumberSizeMax.
      if (!base.ParamsFormat.CutVoucherRight == true)
      {
        voucherNumberToAdd = HelperFormat.TruncateLeft(purpose, base.VoucherNumberSizeMax);
      }
      else
      {
        voucherNumberToAdd = HelperFormat.TruncateRight(purpose, base.VoucherNumberSizeMax);
      } // if

      line = line + voucherNumberToAdd + "\t";
      line = line + libelle + "\t ";

      // HostAmount
      hostAmount = entryLine.HostAmount;

      // montants : Credit / Debit

      amount.Credit = hostAmount.Credit;
      amount.Debit = hostAmount.Debit;
      currency = hostAmount.Currency;


      // With the fr-FR format, "F" gives two decimals and a comma, so 1234.5 is written as
      // 1234,50. Debit and credit are both written even when one of them is zero.
      line = line + amount.Debit.ToString("F", this.Nfi) + "\t"; // Debit
      line = line + amount.Credit.ToString("F", this.Nfi) + "\t"; // Credit
      // Only the first character of the currency code is written, so "EUR" becomes E.
      line = line + currency[0];

      // With an applying code the line has nine tab-separated fields. Without one it has eight.
      if (entryLine.ApplyingCode != null)
      {
        line = line + "\t" + entryLine.ApplyingCode;
      }

      return errors;
    }


    /// <summary>
    /// Check for export
    /// </summary>
    /// <param name="obs">obs</param>
    /// <param name="ctrl">ctrl</param>
    /// <returns>return an erroe</returns>
    protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
    {
      Errors errors;
      errors = new Errors();

      string line = string.Empty;

      int nbLines = 0;
      int indexLine = 0;

      int lineNumber;
      lineNumber = 0;

      // The first pass only counts exportable entries, to set the progress range. Progress
      // advances per entry, not per line.
      foreach (Entry entry in obs.Document.Entries)
      {
        if (this.IsEntryExportable(entry, obs))
        {
          nbLines++;
        } // if
      }   // foreach

      HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, nbLines);

      indexLine = 0;
      foreach (Entry entry in obs.Document.Entries)
      {
        if (this.IsEntryExportable(entry, obs))
        {
          HelperProgress.SetValue(ctrl, indexLine++);

          // The OutNbEntries and OutNbEntryLines counters on obs are incremented only in this
          // check pass, not in InternalExport.
          obs.OutNbEntries++;

          foreach (EntryLine entryLine in entry.EntriesLines)
          {
            if (this.IsEntryLineExportable(entryLine, obs))
            {
              // lineNumber is 1-based and counts exportable lines across the whole document, not
              // within each entry. InternalExport numbers the lines the same way, so the numbers
              // match the written file.
              lineNumber++;
              Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, out line);

              // These two properties are overwritten for every line, so once the loop ends they
              // hold the last line's values.
              errors.LineNumber = lineNumber;
              errors.LineContent = line;

              errors.AddRange(lineErrors);

              // The built text is re-parsed only when it was built without a fatal error. On a
              // fatal error the line is empty and would have no fields to split.
              if (lineErrors.Fatal == 0)
              {
                errors.AddRange(CheckEcriture(line, false, obs, lineNumber));
              } // if

              // With the constructor's Due = false, the due-date check is skipped.
              if (base.Due)
              {
                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, lineNumber));
              } // if

              obs.OutNbEntryLines++;
            } // if
          }   // foreach

        } // if
      }   // foreach

      return errors;
    }


    /// <summary>
    /// Export document to external file
    /// </summary>
    /// <param name="streamWriter">streamWriter</param>
    /// <param name="obs">obs</param>
    /// <param name="ctrl">ctrl</param>
    /// <returns>Return an error</returns>
    protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
    {
      Errors errors = new Errors();

      string line = string.Empty;

      int nbLines = 0;
      int indexLine = 0;

      int lineNumber;
      lineNumber = 0;

      foreach (Entry entry in obs.Document.Entries)
      {
        if (this.IsEntryExportable(entry, obs))
        {
          nbLines++;
        } // if
      }   // foreach

      HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, nbLines);

      indexLine = 0;
      foreach (Entry entry in obs.Document.Entries)
      {
        if (this.IsEntryExportable(entry, obs))
        {
          HelperProgress.SetValue(ctrl, indexLine++);

          foreach (EntryLine entryLine in entry.EntriesLines)
          {
            if (this.IsEntryLineExportable(entryLine, obs))
            {
              lineNumber++;
              // The errors returned for the line are not collected here, and the line is written
              // as built.
              GetLineFromDocument(entry, entryLine, obs, out line);

              errors.LineNumber = lineNumber;
              errors.LineContent = line;

              streamWriter.WriteLine(line);
            } // if
          }   // foreach
        } // if
      }   // foreach

      // The returned collection holds no per-line errors, only the LineNumber and LineContent of
      // the last line written.
      return errors;
    }


    /// <summary>
    /// Check for import : Not Used
    /// </summary>
    /// <param name="obs">obs</param>
    /// <param name="ctrl">ctrl</param>
    /// <returns>Return an error</returns>
    protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
    {
      // This format is export-only, so any import check raises an exception.
      throw new Exception("This method is not implemented");
    }


    /// <summary>
    /// Import document from external file : Not used
    /// </summary>
    /// <param name="obs">obs</param>
    /// <param name="ctrl">ctrl</param>
    /// <returns>Return an error</returns>
    protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
    {
      // Importing also raises an exception.
      throw new Exception("This method is not implemented");
    }
  }
}
