/*
 * Reads and writes accounting entry lines in a space-separated text layout. A line starting with
 * ECRITURES opens the entry section, and each later non-empty line carries date, journal code,
 * account, quoted voucher number, quoted purpose, D/C direction and amount, then optionally a
 * currency letter and an applying code. On import, InternalCheckForImport validates each line
 * through CheckEcriture, and InternalImport turns it into an EntryLine grouped by journal, month
 * and year. On export, InternalCheckForExport builds each exportable line with GetLineFromDocument
 * and re-validates that text through CheckEcriture, while InternalExport writes the header and the
 * same lines. All these paths share the splitter and the fr-FR number format set in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;
using System.Runtime.InteropServices;

namespace BelvoTia.LorvaLor
{
  /// <summary>
  /// Fixed identifier of this format; the constructor assigns the same value to the Guid property.
  /// </summary>
  [Guid("D2416CFA-0B2E-4857-B637-6627F79B73F9")]
  public class FormatCoalaEcritures : FormatRS
  {
    #region Declarations
    /// <summary>
    /// Positions of the fields in a split entry line, cast to int to index the splitter's list:
    /// Date 0 through Amount 6 are read directly, while Currency 7 and Lettrage 8 are read only
    /// when the line has that many fields.
    /// </summary>
    private enum CheckEcritureType
    { Date, JournalCode, Account, VoucherNumber, Libelle, Sens, Amount, Currency, Lettrage }

    private enum CheckJournalType
    { JournalCode, Libelle, Type }

    private enum CheckPlanComptableType
    { Account, Memo, Libelle }

    /// <summary>
    /// Shared by CheckEcriture and ImportEcriture so both split a line the same way; it is
    /// configured once in the constructor.
    /// </summary>
    private StringSplitter splitter;

    /// <summary>
    /// Export takes the first letter of the member name through ToString(), 'D' from Debit and 'C'
    /// from Credit, not the char value assigned to each member.
    /// </summary>
    private enum enSens
    { Debit='D', Credit='C' }
    #endregion

    #region Constructeur
    public FormatCoalaEcritures()
    {
      // The same value is stamped as FormatGuid on imported lines and entries, passed to
      // AddAccount and AddJournal, and used by GetEntry to find entries of this format.
      Guid = new Guid("D2416CFA-0B2E-4857-B637-6627F79B73F9");
      FormatVersion = "1.0.2";

      FormatName = "COALA - Comptabilité - Ecritures";
      FormatShortName = "COALA";
      FormatHelpName = "CoalaEcriture";
      Logiciel = "COALA - Comptabilité - Ecritures";
      LogicielVersion = "1.0";

      Active = true;
      Importable = true;
      Exportable = true;

      AccountingYear = false;
      FolderNumber = false;

      // Amounts are both written on export and parsed on import with this format, so the decimal
      // separator is a comma: 1234.5 is written as "1234,50".
      Nfi = new System.Globalization.CultureInfo("fr-FR", false).NumberFormat;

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

      DefaultFileNameImport = String.Empty;
      DefaultFileNameExport = String.Empty;

      // Emptied first so the lists hold only the defaults added below.
      ParamsFormat.AccountsParams.Clear();
      ParamsFormat.JournalsParams.Clear();
      ParamsFormat.Centralizators.Clear();

      ParamsFormat.Centralizator = true;
      ParamsFormat.Auxiliary = false;
      ParamsFormat.AuxiliaryLength = 0;
      ParamsFormat.DecimalNumber = 2;
      ParamsFormat.FixedProfitCenterAxis = false;
      ParamsFormat.FixedGeneral = true;
      ParamsFormat.FixedAuxiliary = false;
      ParamsFormat.GeneralLength = 10;
      ParamsFormat.ProfitCenterAxisLength = 8;
      ParamsFormat.JournalCodeLength = 2;
      ParamsFormat.CutPurposeRight = true;
      ParamsFormat.CutVoucherRight = false;
      ParamsFormat.CapitalLetters = false;
      ParamsFormat.Ascii = false;
      ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
      ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

      ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
      ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
      ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
      ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
      ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
      ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
      ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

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

      // The double quote is registered as special; GetLineFromDocument wraps the voucher number
      // and purpose in double quotes and blanks any quote inside them to match.
      splitter = new StringSplitter();
      splitter.FixedLength = false;
      splitter.SpecialChars.Add('"');
      splitter.SplitChars = " ";

    }
    #endregion

    #region Create
    /// <summary>
    /// Returns a fresh instance carrying only the constructor defaults.
    /// </summary>
    public override FormatRS Create()
    {
      return new FormatCoalaEcritures();
    }
    #endregion

    #region ConverType
    /// <summary>
    /// Only "A" and "V" map to a specific type; every other code becomes OD.
    /// </summary>
    private EnumJournalTypes ConverType(string stringType)
    {
      EnumJournalTypes type = EnumJournalTypes.OD;

      switch (stringType)
      {
        case "A": type = EnumJournalTypes.AC; break;
        case "V": type = EnumJournalTypes.VE; break;
        default: type = EnumJournalTypes.OD; break;
      }

      return type;
    }
    #endregion

    #region CheckType
    /// <summary>
    /// Returns null only for exactly one character among A, V, T, O, C, P and B; "AV" fails on
    /// length and "X" fails on the list.
    /// </summary>
    private Error CheckType(string type, int lineNumber)
    {
      // Vérifie la validité du type
      if ((type == null) || (type.Length != 1))
      {
        return new Error(true, EnumErrors.EType, Resource.TypeInvalid,
            Resource.Type + " : " + type, lineNumber, "");
      }

      if ((type != "A") && (type != "V") && (type != "T") && (type != "O")
          && (type != "C") && (type != "P") && (type != "B"))
      {
        return new Error(true, EnumErrors.EType, Resource.TypeInvalid,
            Resource.Type + " : " + type, lineNumber, "");
      }

      return null;
    }
    #endregion

    #region CheckMemo
    /// <summary>
    /// Any non-null memo of four characters or more yields an error, so null, "" and up to three
    /// characters pass; the error carries line number 0.
    /// </summary>
    private Error CheckMemo(string memo)
    {
      // Vérifie le contenu du libelle de contrepartie
      if ((memo != null) && (memo.Length >= 4))
      {
        return new Error(true, EnumErrors.EMemo,
          Resource.MemoNotValid, Resource.Memo + " : " + memo, 0, "");
      }
      return null;
    }
    #endregion

    #region CheckEcriture
    /// <summary>
    /// Validates one line field by field: the journal code is checked first, then the date is
    /// parsed as dd/MM/yyyy, and each later check runs only while errors.Fatal is still zero, so
    /// the first fatal error stops the rest. The import flag is passed on to CheckDate and
    /// CheckClosedJournal, and InternalCheckForExport calls this with false on lines built by
    /// GetLineFromDocument.
    /// </summary>
    private Errors CheckEcriture(string line, bool import, OpenBS obs, int lineNumber)
    {
      // Vérification de la validité du contenu de la ligne pour ce format
      Errors errors = new Errors();

      // On sépare les infos de la ligne dans un tableau
      List<string> fields = splitter.Split(line, true);

      Journal journal = new Journal();

      if (errors.Fatal == 0)
      {
        journal.Code = fields[(int)CheckEcritureType.JournalCode];
        errors.AddRange(CheckJournal(journal, false, lineNumber));
      }

      DateTime entryDate = DateTime.MinValue;
      // The parse result is added before the fatal test that guards CheckDate and all later
      // checks.
      errors.Add(HelperFormat.ParseDate(fields[(int)CheckEcritureType.Date], new string[] { "dd/MM/yyyy" }, out entryDate));

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckDate(import, entryDate, obs, lineNumber));
      }

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckClosedJournal(import, obs, journal, entryDate, lineNumber));
      }

      if (errors.Fatal == 0)
      {
        Account account = new Account();
        account.General = fields[(int)CheckEcritureType.Account]; ;
        errors.AddRange(CheckAccount(account, false, lineNumber));
      }

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckVoucherNumber(fields[(int)CheckEcritureType.VoucherNumber], lineNumber));
      }

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckManualPurpose(fields[(int)CheckEcritureType.Libelle], lineNumber));
      }

      if (errors.Fatal == 0)
      {
        // Only "C" and "D" are passed as allowed directions; ImportEcriture treats anything other
        // than "C" as debit.
        errors.AddRange(CheckSens(fields[(int)CheckEcritureType.Sens],
            "C", "D", lineNumber));
      }

      if (errors.Fatal == 0)
      {
        errors.AddRange(CheckAmount(fields[(int)CheckEcritureType.Amount], 0, lineNumber));
      }

      // A line with eight fields (indexes 0 to 7) has its currency checked but no applying code; a
      // line with seven skips both.
      if ((errors.Fatal == 0) && (fields.Count > (int)CheckEcritureType.Currency))
      {
        errors.AddRange(CheckCurrency(fields[(int)CheckEcritureType.Currency], 1, lineNumber));
      }

      if ((errors.Fatal == 0) && (fields.Count > (int)CheckEcritureType.Lettrage))
      {
        errors.AddRange(CheckApplyingCode(fields[(int)CheckEcritureType.Lettrage], lineNumber));
      }

      return errors;
    }
    #endregion

    #region ImportEcriture
    /// <summary>
    /// Turns one line into an EntryLine and attaches it to the Entry for its journal, month and
    /// year, creating that Entry on first use. Fields are read without validation here and the
    /// method always returns null.
    /// </summary>
    private Errors ImportEcriture(string line, OpenBS obs, int lineNumber)
    {
      Entry entry = null;
      EntryLine importEcriture = null;

      // On sépare les infos de la ligne dans un tableau
      List<string> fields = splitter.Split(line, true);

      importEcriture = new EntryLine(lineNumber);
      importEcriture.FormatGuid = Guid;

      // The account is registered with type Inconnu under this format's Guid.
      importEcriture.Account = obs.AddAccount(fields[(int)CheckEcritureType.Account], "", Guid, "", EnumAccountTypes.Inconnu);

      DateTime entryDate = DateTime.MinValue;
      // The parse result is not examined; entryDate supplies the Day stored on the line and the
      // Month and Year used to find the Entry.
      HelperFormat.ParseDate(fields[(int)CheckEcritureType.Date], new string[] { "dd/MM/yyyy" }, out entryDate);

      importEcriture.Purpose = fields[(int)CheckEcritureType.Libelle];
      importEcriture.VoucherNumber = fields[(int)CheckEcritureType.VoucherNumber];
      // ASCII conversion runs before capitalization, the same order as in GetLineFromDocument.
      if (ParamsFormat.Ascii)
      {
        importEcriture.Purpose = HelperFormat.ToASCII(importEcriture.Purpose);
        importEcriture.VoucherNumber = HelperFormat.ToASCII(importEcriture.VoucherNumber);
      }
      if (ParamsFormat.CapitalLetters)
      {
        importEcriture.Purpose = HelperFormat.CapitalLetter(importEcriture.Purpose);
        importEcriture.VoucherNumber = HelperFormat.CapitalLetter(importEcriture.VoucherNumber);
      }

      importEcriture.Day = entryDate.Day;

      if (fields.Count > (int)CheckEcritureType.Lettrage)
      {
        importEcriture.ApplyingCode = fields[(int)CheckEcritureType.Lettrage];
      }

      Amount amount = new Amount();

      // Any direction other than "C" becomes a debit; the amount is parsed with the fr-FR format,
      // so "120,50" gives 120.50.
      if (fields[(int)CheckEcritureType.Sens] == "C")
      {
        amount.Credit = HelperFormat.ParseDecimal(fields[(int)CheckEcritureType.Amount], Nfi);
      }
      else
      {
        amount.Debit = HelperFormat.ParseDecimal(fields[(int)CheckEcritureType.Amount], Nfi);
      }

      // In a EUR folder, "E" maps to EUR, which equals the folder currency, so the amount fills
      // both host and voucher amounts. "F" maps to FRF, so only the voucher amount is set. A
      // missing or other letter falls back to the folder currency.
      string currency = (fields.Count > (int)CheckEcritureType.Currency) ? fields[(int)CheckEcritureType.Currency] : string.Empty;
      if (currency == "F")
      {
        currency = "FRF";
      }
      else if (currency == "E")
      {
        currency = "EUR";
      }
      else
      {
        currency = obs.Folder.Currency;
      }

      if (currency == obs.Folder.Currency)
      {
        amount.Currency = obs.Folder.Currency;
        importEcriture.HostAmount = amount;
        importEcriture.VoucherAmount = amount;
      }
      else
      {
        amount.Currency = currency;
        importEcriture.VoucherAmount = amount;
      }

      // The journal is registered with type Inconnu under this format's Guid.
      Journal journal = obs.AddJournal(fields[(int)CheckEcritureType.JournalCode], Guid, "", EnumJournalTypes.Inconnu);

      // Recherche d'une écriture existante
      entry = obs.GetEntry(entryDate.Month, entryDate.Year, journal.Code, Guid);

      // GetEntry matches on month, year, journal code and Guid, so two lines of the same journal
      // in the same month share one Entry and only the first raises InNbEntries.
      if (entry == null)
      {
        entry = new Entry();
        entry.FormatGuid = Guid;
        entry.Journal = journal;
        entry.Month = entryDate.Month;
        entry.Year = entryDate.Year;
        obs.AddEntry(entry);
        obs.InNbEntries++;
      }

      entry.EntriesLines.Add(importEcriture);
      obs.InNbEntryLines++;

      return null;
    }
    #endregion

    #region GetLineFromDocument
    /// <summary>
    /// Builds one export line: account and journal are first mapped through the joint lookups using
    /// Folder.Format1To2, and a missing mapping returns a fatal error with line left empty. Fields
    /// follow a leading tab in the order CheckEcriture reads them, separated by single spaces.
    /// </summary>
    private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
    {
      // Crée une ligne au format COALA
      // à partir d'un tableau de propriétés.
      // Renvoie une ligne

      Errors errors = new Errors();
      line = string.Empty;
      decimal amount = 0;
      string currency = "EUR";
      Char sens = default(Char);

      Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
      Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);

      if (account == null)
      {
        errors.Add(new Error(true, EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, ""));
        return errors;
      }

      if (journal == null)
      {
        errors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, ""));
        return errors;
      }

      // The date combines the entry's Year and Month with the line's own Day.
      DateTime entryDate = new DateTime(entry.Year, entry.Month, entryLine.Day);
      line += "\t";
      // The year is written with four digits, matching the dd/MM/yyyy pattern read on import.
      line += entryDate.ToString("dd/MM/yyyy");
      line += " ";
      line += journal.Code;
      line += " ";
      line += account.General;
      line += " ";

      string voucherNumber = "";
      string purpose = "";

      string tmpPurpose = entryLine.Purpose;
      if (ParamsFormat.Ascii) { tmpPurpose = HelperFormat.ToASCII(tmpPurpose); }
      if (ParamsFormat.CapitalLetters) { tmpPurpose = HelperFormat.CapitalLetter(tmpPurpose); }
      // The purpose is cut to ManualPurposeSizeMax (40) characters, with the cutting helper chosen
      // by CutPurposeRight, which is true by default.
      if (ParamsFormat.CutPurposeRight)
      {
        purpose = HelperFormat.TruncateRight(tmpPurpose, ManualPurposeSizeMax);
      }
      else
      {
        purpose = HelperFormat.TruncateLeft(tmpPurpose, ManualPurposeSizeMax);
      }

      string tmpVoucherNumber = entryLine.VoucherNumber;
      if (ParamsFormat.Ascii) { tmpVoucherNumber = HelperFormat.ToASCII(tmpVoucherNumber); }
      if (ParamsFormat.CapitalLetters) { tmpVoucherNumber = HelperFormat.CapitalLetter(tmpVoucherNumber); }
      // The voucher number is cut to VoucherNumberSizeMax (10) characters, with the helper chosen
      // by CutVoucherRight, which is false by default.
      if (ParamsFormat.CutVoucherRight)
      {
        voucherNumber = HelperFormat.TruncateRight(tmpVoucherNumber, VoucherNumberSizeMax);
      }
      else
      {
        voucherNumber = HelperFormat.TruncateLeft(tmpVoucherNumber, VoucherNumberSizeMax);
      }
      // Quotes inside the value become spaces so they cannot end the quoted field early when the
      // splitter reads it back.
      line += "\"" + voucherNumber.Replace('"', ' ') + "\"";
      line += " ";
      line += "\"" + purpose.Replace('"', ' ') + "\"";
      line += " ";

      // On teste si la ligne d'ecriture est le débit ou le credit et
      // on renseigne le montant et le sens
      if (entryLine.HostAmount.Credit != 0)
      {
        amount = entryLine.HostAmount.Credit;
        sens = enSens.Credit.ToString().ToCharArray()[0];
      }
      else
      {
        amount = entryLine.HostAmount.Debit;
        sens = enSens.Debit.ToString().ToCharArray()[0];
      }
      // On récupère la devise de l'écriture
      currency = entryLine.HostAmount.Currency;

      line += sens.ToString();
      line += " ";
      // "F" with the fr-FR format gives two decimals and no group separator, e.g. 1234.5 becomes
      // "1234,50", which ImportEcriture parses back with the same format.
      line += amount.ToString("F", Nfi);
      line += " ";
      // Only the first letter of the currency is written, EUR as E and FRF as F, the two letters
      // ImportEcriture maps back.
      line += currency.ToCharArray()[0];
      // When present, the applying code becomes the ninth field.
      if (entryLine.ApplyingCode != null)
      {
        line += " ";
        line += entryLine.ApplyingCode;
      }

      return errors;
    }
    #endregion

    #region InternalCheckForExport
    /// <summary>
    /// Walks the document twice: first counting exportable entries for the progress maximum, then
    /// building and validating each exportable line. A built line is re-checked with CheckEcriture
    /// only when building it gave no fatal error. count numbers lines from 1, while InternalExport
    /// writes two header lines first, so numbers reported here are two less than positions in the
    /// written file.
    /// </summary>
    protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
    {
      Errors errors = new Errors();
      string line = "";
      int count = 0, n = 0;

      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
        {
          n++;
        }
      }

      HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, n);
      n = 0;

      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
        {
          HelperProgress.SetValue(ctrl, n++);

          // The outgoing counters are updated only here, not in InternalExport.
          obs.OutNbEntries++;
          foreach (EntryLine entryLine in entry.EntriesLines)
          {
            if (IsEntryLineExportable(entryLine, obs))
            {
              count++;
              Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, out line);
              errors.LineNumber = count;
              errors.LineContent = line;
              errors.AddRange(lineErrors);
              if (lineErrors.Fatal == 0)
              {
                errors.AddRange(CheckEcriture(line, false, obs, count));
              }
              // Due is false in the constructor, so due checks run only if it is changed.
              if (Due)
              {
                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, count));
              }
              obs.OutNbEntryLines++;
            }
          }
        }
      }

      return errors;
    }
    #endregion

    #region InternalExport
    /// <summary>
    /// Writes the header and a blank line, then one line per exportable entry line in document
    /// order. count includes the two header lines, so errors.LineNumber matches the file line.
    /// </summary>
    protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
    {
      Errors errors = new Errors();
      string line = "";
      int count = 0, n = 0;

      // Import recognises the section by StartsWith("ECRITURES").
      streamWriter.WriteLine("ECRITURES");
      count++;
      streamWriter.WriteLine("");
      count++;

      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
        {
          n++;
        }
      }

      HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, n);
      n = 0;

      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
        {
          HelperProgress.SetValue(ctrl, n++);

          foreach (EntryLine entryLine in entry.EntriesLines)
          {
            if (IsEntryLineExportable(entryLine, obs))
            {
              count++;
              GetLineFromDocument(entry, entryLine, obs, out line);
              errors.LineNumber = count;
              errors.LineContent = line;
              streamWriter.WriteLine(line);
            }
          }
        }
      }

      return errors;
    }
    #endregion

    #region InternalCheckForImport
    /// <summary>
    /// Lines before the first one starting with ECRITURES are skipped; after it, every non-empty
    /// line goes through CheckEcriture. count includes empty lines, so reported numbers are file
    /// line numbers. Progress uses the base stream's byte position, which runs ahead of the line
    /// read because StreamReader buffers.
    /// </summary>
    protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
    {
      HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

      Errors errors = new Errors();
      string line = "";
      int count = 0;
      bool ecriture = false;

      // Lecture de la ligne courante
      while ((line = streamReader.ReadLine()) != null)
      {
        count++;
        errors.LineNumber = count;
        errors.LineContent = line;

        if (!string.IsNullOrEmpty(line))
        {
          HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

          // Any later line starting with ECRITURES is skipped as well, not checked.
          if (line.StartsWith("ECRITURES"))
          {
            ecriture = true;
            continue;
          }

          if (ecriture)
          {
            errors.AddRange(CheckEcriture(line, true, obs, count));
          }
        }
      }

      return errors;
    }
    #endregion

    #region InternalImport
    /// <summary>
    /// Uses the same line walk as InternalCheckForImport, so both methods agree on which lines are
    /// data; each data line goes to ImportEcriture.
    /// </summary>
    protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
    {
      HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

      Errors errors = new Errors();
      string line = "";
      int count = 0;
      bool ecriture = false;

      // Lecture de la ligne courante
      while ((line = streamReader.ReadLine()) != null)
      {
        count++;
        errors.LineNumber = count;
        errors.LineContent = line;

        if (!string.IsNullOrEmpty(line))
        {

          HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
          if (line.StartsWith("ECRITURES"))
          {
            ecriture = true;
            continue;
          }

          if (ecriture)
          {
            errors.AddRange(ImportEcriture(line, obs, count));
          }
        }
      }

      return errors;
    }
    #endregion
  }
}
