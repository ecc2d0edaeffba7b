/*
 * Reads and writes accounting entries as fixed-width text lines of 141 characters, after a header
 * line that holds the folder name. A FormatRS subclass, it declares its format limits and default
 * journal, account and centralizator settings in the constructor, then carries out the base
 * class's import, export and check steps. Import splits each line into fields using the widths in
 * fieldsLength, indexed by CheckLabel, and groups the lines into one Entry per journal code, month
 * and year. Export turns each exportable EntryLine into a line through GetLineFromDocument, and
 * the export check parses that line back through CheckStructLine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;

namespace BelvoTia.LorvaLor
{
  /// <summary>
  /// The attribute GUID is the same value the constructor assigns to the Guid property.
  /// </summary>
  [System.Runtime.InteropServices.Guid("93A86133-F853-49ce-B571-A9E72A58FAD2")]
  internal class FormatSage100: FormatRS
  {
    // Labels
    enum CheckLabel {
      /// <summary>
      /// Members follow the field order of a line, and each value indexes the matching width in
      /// fieldsLength and the list returned by getFields.Split, so they must stay aligned with that
      /// array.
      /// </summary>
      JournalCode,
      Date,
      Padding1,
      GeneralAccount,
      IsAuxiliaire,
      AuxiliaryAccount,
      VoucherNumber,
      ManuelPurpose,
      Padding2,
      DueDate,
      Sens,
      Amount,
      Padding3,
      Padding4,
      Currency
    }
    /// <summary>
    /// Sense codes are stored as char values; Convert.ToChar turns a member back into the letter
    /// written to or read from the Sens field.
    /// </summary>
    enum enSens
    {
      Debit = 'D',
      Credit = 'C'
    }
    /// <summary>
    /// Shared by CheckStructLine and InternalImport, and set up once at the end of the constructor,
    /// so each instance keeps its own splitter.
    /// </summary>
    StringSplitter getFields = new StringSplitter();
    /// <summary>
    /// Widths in CheckLabel order, for a total of 141 characters; GetLineFromDocument builds its
    /// pieces to the same widths.
    /// </summary>
    private int[] fieldsLength = new int[] { 3, 6, 2, 13, 1, 13, 13, 25, 1, 6, 1, 20, 1, 33, 3 };

    /// <summary>
    /// The first block sets the limits used to validate and pad fields: journal code up to 3,
    /// accounts up to 13, voucher up to 13, purpose up to 25 and amount up to 20 characters.
    /// </summary>
    public FormatSage100()
		{
			Guid = new Guid("93A86133-F853-49ce-B571-A9E72A58FAD2");
			FormatVersion = "1.0.2";
			FormatName = "SAGE - Ligne 100 fichier .pnm (V11, V14)";
			FormatShortName = "SAGE100";
			FormatHelpName = "Sage100";
			Logiciel = "SAGE - Ligne 100 fichier .pnm (V11, V14)";
			LogicielVersion = "V11.01 / V14.04";

			Active = true;
			Importable = true;
			Exportable = true;

			AccountingYear = false;
			FolderNumber = false;
			// Invariant en-US number format, so amounts are written and parsed with a point as
			// decimal separator and 2 decimals under the "F" specifier.
			Nfi = new CultureInfo("en-US", false).NumberFormat;
			DecimalSeparator = true;
			DecimalNumberMin = 2;
			DecimalNumberMax = 2;
			AmountNeeded = false;
			AmountSizeMax = 20;
			AccountCapitalLetters = false;
			Centralizator = true;
			Auxiliary = true;
			FixedGeneral = true;
			FixedAuxiliary = true;
			AccountSizeMin = 1;
			AccountSizeMax = 13;
			AuxiliarySizeMin = 0;
			AuxiliarySizeMax = 13;
			AuxiliaryOnLetters = false;
			AuxiliaryOnMaxSize = false;
			JournalCapitalLetters = false;
			JournalCodeSizeMin = 1;
			JournalCodeSizeMax = 3;
			ProfitCenter = false;
			FixedProfitCenterAxis = false;
			ProfitCenterAxisMax = 0;
			ProfitCenterAxisSizeMin = 0;
			ProfitCenterAxisSizeMax = 0;
			VoucherNumberNeeded = false;
			VoucherNumberSizeMin = 0;
			VoucherNumberSizeMax = 13;
			ManualPurposeNeeded = false;
			ManualPurposeSizeMin = 0;
			ManualPurposeSizeMax = 25;
			MultiCurrency=false;
			HostAmountNeeded=false;
			// Enables due-date export; GetLineFromDocument writes at most one due date per line.
			Due=true;
			MultiDue=false;
			FileExtensionImport="pnm";
			FileExtensionExport="pnm";
			DefaultFileNameImport=String.Empty;
			DefaultFileNameExport=String.Empty;

			// The lists are cleared before the defaults are added, so each new instance starts
			// with exactly the entries below.
			ParamsFormat.AccountsParams.Clear();
			ParamsFormat.JournalsParams.Clear();
			ParamsFormat.Centralizators.Clear();
			ParamsFormat.Centralizator=false;
			ParamsFormat.Auxiliary=true;
			ParamsFormat.AuxiliaryLength=13;
			ParamsFormat.DecimalNumber=2;
			ParamsFormat.FixedProfitCenterAxis=false;
			ParamsFormat.FixedGeneral=false;
			ParamsFormat.FixedAuxiliary=false;
			ParamsFormat.GeneralLength=13;
			ParamsFormat.ProfitCenterAxisLength=8;
			ParamsFormat.JournalCodeLength=3;
			ParamsFormat.CutPurposeRight=true;
			ParamsFormat.CutVoucherRight=false;
			ParamsFormat.CapitalLetters=false;
			ParamsFormat.Ascii=false;
			ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
			ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

			// Default centralizators for the 411 and 401 accounts.
			ParamsFormat.Centralizators.Add(new BelvoTia.OpenBSBase.OBSMetier.Centralizator("411","411"));
			ParamsFormat.Centralizators.Add(new BelvoTia.OpenBSBase.OBSMetier.Centralizator("401","401"));

			// Maps each default journal code to a journal type, such as "B" to BQ and "V" to VE.
			ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("A",BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.AC));
			ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("AN",BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.AN));
			ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("B",BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.BQ));
			ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("C",BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.CA));
			ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("D",BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.DI));
			ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("O",BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.OD));
			ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("V",BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.VE));

			// Account-number prefixes mapped to account types; both one-digit and two-digit
			// prefixes are listed, such as "4" and its more specific "40", "41" and "42".
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("1",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Capitaux));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("2",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Immobilisations));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("3",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Stocks));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("4",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Tiers));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("40",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Fournisseurs));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("41",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Clients));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("42",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Personnel));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("5",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Financiers));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("51",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Banque));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("53",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Caisse));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("6",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Charges));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("7",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Produits));
			ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("8",BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Speciaux));

      // splitter
      getFields.FixedLength = true;
      // Fixed-length mode makes Split cut each line by these widths instead of by a separator.
      getFields.FieldsLength.AddRange(fieldsLength);
    }

    /// <summary>
    /// Factory used through the FormatRS base type; every call returns a new instance with fresh
    /// parameters and its own splitter.
    /// </summary>
    public override FormatRS Create()
    {
      return new FormatSage100();
    }

    #region Export
    /// <summary>
    /// Builds one fixed-width line for an entry line. Account and journal are resolved through the
    /// folder's joint mapping, and when either is missing a fatal error is returned with line left
    /// empty; callers must check Fatal before using line.
    /// </summary>
    private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
    {
      Errors erreurs = new Errors();
      line = string.Empty;
      Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
      Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
      if (account == null) {
        erreurs.Add(new Error(true, OpenBSBase.OBSError.EnumErrors.EAccount, String.Format(OpenBSResources.Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, ""));
        return erreurs;
      }
      if (journal == null) {
        erreurs.Add(new Error(true, OpenBSBase.OBSError.EnumErrors.EJournal, String.Format(OpenBSResources.Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, ""));
        return erreurs;
      }

      decimal montant = 0;

      #region oArguments
      string sensTemp;
      string sJalCode;
      string sNumDate;
      string sCPT;
      string sEcheance;
      string sParite;
      string sDevise;

      #endregion
      #region


      string sCurrency = entryLine.HostAmount.Currency;
      // A non-zero credit gives sense C; any other case, including both amounts at zero, writes
      // the debit amount with sense D.
      if (entryLine.HostAmount.Credit != 0)
      {
        montant = entryLine.HostAmount.Credit;
        sensTemp = Convert.ToChar(enSens.Credit).ToString();
      }
      else
      {
        montant = entryLine.HostAmount.Debit;
        sensTemp = Convert.ToChar(enSens.Debit).ToString();
      }

      // Right-aligned to 20 characters, so 1234.5 becomes "1234.50" with 13 leading spaces.
      string sMontant = montant.ToString("F", Nfi).PadLeft(AmountSizeMax);

      //Code JAL
      sJalCode = journal.Code.PadRight(JournalCodeSizeMax);

      // Two spaces that fill the Padding1 field between the date and the general account.
      sCPT = string.Empty.PadRight(2);

      // The voucher goes through the same ASCII and capital-letter options that import applies.
      string ecriture = entryLine.VoucherNumber;
      if (ParamsFormat.Ascii)
        ecriture = HelperFormat.ToASCII(ecriture);
      if (ParamsFormat.CapitalLetters)
        ecriture = HelperFormat.CapitalLetter(ecriture);

      string sRef2;
      // CutVoucherRight picks which helper trims the voucher to 13 characters; the purpose below
      // uses its own flag, CutPurposeRight.
      if (!ParamsFormat.CutVoucherRight)
        sRef2 = HelperFormat.TruncateLeft(ecriture, VoucherNumberSizeMax);
      else
        sRef2 = HelperFormat.TruncateRight(ecriture, VoucherNumberSizeMax);

      // Padded to a fixed 13 characters so that the later fields keep their columns.
      sRef2 = sRef2.PadRight(VoucherNumberSizeMax);

      string purpose = entryLine.Purpose;
      if (ParamsFormat.Ascii)
        purpose = HelperFormat.ToASCII(purpose);
      if (ParamsFormat.CapitalLetters)
        purpose = HelperFormat.CapitalLetter(purpose);

      string sObjet2;
      // Purpose is trimmed to 25 characters and then padded to the same width.
      if (ParamsFormat.CutPurposeRight)
        sObjet2 = HelperFormat.TruncateRight(purpose, ManualPurposeSizeMax);
      else
        sObjet2 = HelperFormat.TruncateLeft(purpose, ManualPurposeSizeMax);

      sObjet2 = sObjet2.PadRight(ManualPurposeSizeMax);

      // Date
      DateTime parsedDate = new DateTime(entry.Year, entry.Month, entryLine.Day);
      // The date is built from the entry's year and month and the line's day, and written as day,
      // month and two-digit year.
      sNumDate = parsedDate.ToString("ddMMyy");


      string sCodeCompteGeneral;
      string sIsAuxiliaire;
      string sCodeCompteTiers;

      sCodeCompteGeneral = account.General;
      sCodeCompteTiers = account.Auxiliary;

      // An auxiliary made only of zeros, or empty, counts as absent: the flag is a space and the
      // auxiliary field is blank. Otherwise the flag is "X", which CheckStructLine and import read
      // back as having an auxiliary account.
      if(String.IsNullOrEmpty(account.Auxiliary.Trim('0')))
        {
        sIsAuxiliaire = " ";
            sCodeCompteTiers = String.Empty.PadRight(AuxiliarySizeMax);
            sCodeCompteGeneral = sCodeCompteGeneral.PadRight(AccountSizeMax);
      } else {
            sIsAuxiliaire = "X";
            sCodeCompteTiers = account.Auxiliary.PadRight(AuxiliarySizeMax);
            sCodeCompteGeneral = sCodeCompteGeneral.PadRight(AccountSizeMax);
      }

      // One space that fills the Padding2 field before the due date.
      string sRef3 = string.Empty.PadRight(1);

      // Blank by default; a date is written only when the line has exactly one due and
      // IsDuesExportable accepts it.
      sEcheance = string.Empty.PadRight(6);
      // Date d’échéance
      if (entryLine.Dues.Count == 1
        && IsDuesExportable(entry.Year, entry.Month, entryLine))
        sEcheance = entryLine.Dues[0].Date.ToString("ddMMyy").PadRight(6);

      

      // Written into the 1-character Padding3 field.
      sParite = "N";

      string sType6 = string.Empty.PadRight(33);

      // The currency code is written as it is, with no padding, so it is the last and only
      // variable-width field.
      sDevise = sCurrency;
      
      // The order of concatenation must match CheckLabel and fieldsLength.
      line =
        sJalCode + //Code Jal
        sNumDate + //Date
        sCPT +
        sCodeCompteGeneral +  //CPT
        sIsAuxiliaire +
        sCodeCompteTiers +
        sRef2 + //Ref
        sObjet2 +//Objet
        sRef3 +
        sEcheance +//Date d’échéance
        sensTemp +//Sens
        sMontant +//Montant
        sParite +
        sType6 +
        sDevise;
      #endregion
      return erreurs;
    }

    #region Header
    /// <summary>
    /// The header line is the folder name cut to 30 characters, which matches the limit in
    /// CheckHeader.
    /// </summary>
    private Errors GetHeader(OpenBS obs, out string line)
        {
            line = HelperFormat.TruncateRight(obs.Folder.Name, 30);
            // Returns no Errors object, and callers ignore the result.
            return null;
        }
        #endregion header

#endregion

        #region Checks
    /// <summary>
    /// A header that is blank or longer than 30 characters after trimming gives a non-fatal format
    /// error.
    /// </summary>
    private Errors CheckHeader(string line, int lineNumber)
    {
      Errors erreurs = new Errors();
      if (line.Trim().Length == 0 || line.Trim().Length > 30)
        erreurs.Add(new Error(false, OpenBSBase.OBSError.EnumErrors.EFormat, OpenBSResources.Resource.LineInvalid, String.Empty, lineNumber, line));
      return erreurs;
    }
    /// <summary>
    /// Validates one line field by field. Each step after the journal check runs only while no
    /// fatal error has been recorded, so the first fatal problem stops the later checks; the
    /// line-type check is the one exception.
    /// </summary>
    private Errors CheckStructLine(string line, int lineNumber, OpenBS obs, bool isImport)
    {
      #region init
      // Fields are taken by position in CheckLabel, so the line is expected to cover every
      // fixed-width field.
      List<string> fields = getFields.Split(line, true);
      Errors erreurs = new Errors();
      Account account = new Account();
      Journal journal = new Journal();
      journal.FormatGuid = Guid;
      #endregion

      #region journal number
      journal.Code = fields[(int)CheckLabel.JournalCode];
      erreurs.AddRange(CheckJournal(journal, false, lineNumber));

      #endregion

      #region date
      DateTime parseTempDate = new DateTime();
      if (erreurs.Fatal == 0)
      {
        // ParseDate returns an error or null. A date that comes back as DateTime.MinValue skips
        // the range check in CheckDate.
        erreurs.Add(HelperFormat.ParseDate(fields[(int)CheckLabel.Date], new string[] { "ddMMyy" }, out parseTempDate));
        if (erreurs.Fatal == 0 && parseTempDate != DateTime.MinValue)
        {
          erreurs.AddRange(this.CheckDate(isImport, parseTempDate, obs, lineNumber));
        }
      }
      #endregion

      #region closed journal
      if (erreurs.Fatal == 0)
      {
        // Uses the parsed entry date to test whether the journal is closed for that period.
        erreurs.AddRange(this.CheckClosedJournal(isImport, obs, journal, parseTempDate, lineNumber));
      }
      #endregion

      #region account
      if (erreurs.Fatal == 0)
      {
        account.FormatGuid = Guid;
        account.General = fields[(int)CheckLabel.GeneralAccount];
        // The auxiliary field is read only when the flag is "X"; for any other flag the account is
        // checked as general only.
        if (fields[(int)CheckLabel.IsAuxiliaire] == "X")
          account.Auxiliary = fields[(int)CheckLabel.AuxiliaryAccount];
        else
          account.Auxiliary = "";

        erreurs.AddRange(CheckAccount(account, false, lineNumber));
      }
      #endregion

      #region due date
      if (erreurs.Fatal == 0)
      {
        DateTime dueDate = new DateTime();
        // The due date is compared with the entry date only when it parsed to something other than
        // DateTime.MinValue.
        erreurs.Add(HelperFormat.ParseDate(fields[(int)CheckLabel.DueDate], new string[] { "ddMMyy" }, out dueDate));
        if (erreurs.Fatal == 0 && System.DateTime.Compare(dueDate, System.DateTime.MinValue) != 0)
        {
          erreurs.AddRange(this.CheckDueDate(dueDate, parseTempDate, lineNumber));
        }
      }
      #endregion

      #region sens
      // Only the C and D letters from enSens are accepted.
      if (erreurs.Fatal == 0)
        erreurs.AddRange(CheckSens(fields[(int)CheckLabel.Sens],Convert.ToChar(enSens.Credit).ToString(), Convert.ToChar(enSens.Debit).ToString(), lineNumber));
      #endregion

      #region montant/devise
      if (erreurs.Fatal == 0)
        erreurs.AddRange(this.CheckAmount(fields[(int)CheckLabel.Amount], 0, lineNumber));

      // A currency code may have up to 3 characters, which is the width of the last field.
      if (erreurs.Fatal == 0)
        erreurs.AddRange(this.CheckCurrency(fields[(int)CheckLabel.Currency], 3, lineNumber));

      #endregion

      #region line type
      // This check runs even after a fatal error. Export writes a space flag for lines with no
      // auxiliary account, so such lines pass here only if the splitter returns that field as
      // empty.
      if (fields[(int)CheckLabel.IsAuxiliaire] != "X"
        && fields[(int)CheckLabel.IsAuxiliaire] != ""
        && fields[(int)CheckLabel.IsAuxiliaire] != "E"
        && fields[(int)CheckLabel.IsAuxiliaire] != "A"
        && fields[(int)CheckLabel.IsAuxiliaire] != "G")
      {
        erreurs.Add(new Error(true, OpenBSBase.OBSError.EnumErrors.ELine, OpenBSResources.Resource.LineInvalid, String.Empty, lineNumber, line));
      }
      #endregion

      #region voucher number
      if (erreurs.Fatal == 0)
        erreurs.AddRange(this.CheckVoucherNumber(fields[(int)CheckLabel.VoucherNumber], lineNumber));
      #endregion

      #region purpose
      if (erreurs.Fatal == 0)
        erreurs.AddRange(this.CheckManualPurpose(fields[(int)CheckLabel.ManuelPurpose], lineNumber));
      #endregion

      return erreurs;
    }
    #endregion

    #region import

    /// <summary>
    /// Runs checks only: the first line is the header, and each later non-empty line goes through
    /// CheckStructLine in import mode. Empty lines are skipped but still counted, so the line
    /// numbers in errors match the file.
    /// </summary>
    protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
    {
      Errors erreurs = new OpenBSBase.OBSError.Errors();
      // Progress is measured in bytes of the underlying stream, not in lines.
      HelperProgress.Init(ctrl, OpenBSResources.Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

      string line = String.Empty;
      int lineNumber = 0;

      // The first line is always treated as the header and is never parsed as an entry line.
      line = streamReader.ReadLine();
      lineNumber++;

      erreurs.LineNumber = lineNumber;
      erreurs.LineContent = line;
      if (!String.IsNullOrEmpty(line))
        erreurs.AddRange(CheckHeader(line, lineNumber));
      while ((line = streamReader.ReadLine()) != null)
      {
        HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
        lineNumber++;

        erreurs.LineNumber = lineNumber;
        erreurs.LineContent = line;

        // Setting LineNumber and LineContent before each check gives the errors added next their
        // line context.
        if (!String.IsNullOrEmpty(line))
          erreurs.AddRange(CheckStructLine(line, lineNumber, obs, true));
      }
      return erreurs;
    }

    /// <summary>
    /// Builds entry lines and entries from the file with few checks of its own; it sets the same
    /// line context as the check pass and reports only header and due-date errors.
    /// </summary>
    protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
    {
      string devise;
      Errors erreurs = new Errors();
      HelperProgress.Init(ctrl, OpenBSResources.Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

      int lineNumber = 0;
      string line = String.Empty;

      line = streamReader.ReadLine();
      lineNumber++;

      erreurs.LineNumber = lineNumber;
      erreurs.LineContent = line;
      if (!String.IsNullOrEmpty(line))
        erreurs.AddRange(CheckHeader(line, lineNumber));

      while ((line = streamReader.ReadLine()) != null)
      {
        HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
        lineNumber++;

        erreurs.LineNumber = lineNumber;
        erreurs.LineContent = line;
        if (!String.IsNullOrEmpty(line))
        {

          // Lines flagged "A" or "E" are skipped, while "X", "G", blank or any other flag is
          // imported as an entry line.
          List<string> fields = getFields.Split(line, true);
          // Lettree/Lettree auxiliaire, Analytique proportionnelle, ne pas traité
          if (fields[(int)CheckLabel.IsAuxiliaire] != "A"
            && fields[(int)CheckLabel.IsAuxiliaire] != "E")
          {

            EntryLine entryLine = new EntryLine(lineNumber);
            entryLine.FormatGuid = Guid;
            // The auxiliary field is passed to AddAccount whatever the flag says, unlike
            // CheckStructLine, which reads it only for "X".
            entryLine.Account = obs.AddAccount(fields[(int)CheckLabel.GeneralAccount], fields[(int)CheckLabel.AuxiliaryAccount], Guid, "", EnumAccountTypes.Inconnu);

            DateTime parseTempDate = new DateTime();
            // The parse result is ignored here, so a date that fails to parse leaves the value
            // ParseDate sets.
            HelperFormat.ParseDate(fields[(int)CheckLabel.Date], new string[] { "ddMMyy" }, out parseTempDate);

            entryLine.Purpose = fields[(int)CheckLabel.ManuelPurpose];
            entryLine.VoucherNumber = fields[(int)CheckLabel.VoucherNumber];

            if (ParamsFormat.Ascii)
            {
              entryLine.Purpose = HelperFormat.ToASCII(entryLine.Purpose);
              entryLine.VoucherNumber = HelperFormat.ToASCII(entryLine.VoucherNumber);
            }
            if (ParamsFormat.CapitalLetters)
            {
              entryLine.Purpose = HelperFormat.CapitalLetter(entryLine.Purpose);
              entryLine.VoucherNumber = HelperFormat.CapitalLetter(entryLine.VoucherNumber);
            }
            entryLine.Day = parseTempDate.Day;

            Amount HostAmount = new Amount();
            // Any sense other than "C" is treated as a debit.
            if (fields[(int)CheckLabel.Sens] == Convert.ToChar(enSens.Credit).ToString()) 
            {
              HostAmount.Credit = HelperFormat.ParseDecimal(fields[(int)CheckLabel.Amount], this.Nfi);
              HostAmount.Debit = 0;
            }
            else
            {
              HostAmount.Debit = HelperFormat.ParseDecimal(fields[(int)CheckLabel.Amount], this.Nfi);
              HostAmount.Credit = 0;
            }

            // A blank currency falls back to the folder currency. When the code matches the folder
            // currency, HostAmount and VoucherAmount refer to the same Amount object; for any
            // other currency only VoucherAmount is set.
            devise = fields[(int)CheckLabel.Currency].ToUpper();
            if (String.IsNullOrEmpty(devise)) 
              devise = obs.Folder.Currency;
            
            if(devise == obs.Folder.Currency) 
            {
              HostAmount.Currency = obs.Folder.Currency;
              entryLine.HostAmount = HostAmount;
              entryLine.VoucherAmount = HostAmount;
            }
            else
            {
              HostAmount.Currency = devise;
              entryLine.VoucherAmount = HostAmount;
            }

            // ajoute l'echeance
            if (!String.IsNullOrEmpty(fields[(int)CheckLabel.DueDate]))
            {
              DateTime dueDate = new DateTime();
              // A due is added only when the field is not empty and ParseDate returns no error;
              // its amount is the same object as the line amount.
              if (OpenBSBase.OBSTools.HelperFormat.ParseDate(fields[(int)CheckLabel.DueDate], new string[] { "ddMMyy" }, out dueDate) == null)
              {
                entryLine.Dues.Add(new Due(dueDate, HostAmount));
                erreurs.AddRange(CheckDues(parseTempDate, entryLine, true, lineNumber));
              }

            }


            // The host amount is always tagged with the folder currency, whatever the line's own
            // currency.
            entryLine.HostAmount.Currency = obs.Folder.Currency;
            Journal journal;
            journal = obs.AddJournal(fields[(int)CheckLabel.JournalCode], Guid, "", EnumJournalTypes.Inconnu);

            Entry entry;
            // Lines are grouped into one Entry per month, year and journal code; a new entry is
            // created and counted only the first time that combination appears.
            entry = obs.GetEntry(parseTempDate.Month, parseTempDate.Year, journal.Code, Guid);
            if (entry == null)
            {
              entry = new Entry();
      entry.FormatGuid = Guid;
      entry.Journal = journal;
      entry.Month = parseTempDate.Month;
              entry.Year = parseTempDate.Year;
              obs.AddEntry(entry);
              obs.InNbEntries++;
            }

            entry.EntriesLines.Add(entryLine);

            obs.InNbEntryLines++;
          }
        }
      }
      return erreurs;
    }

    #endregion

    #region Export
    /// <summary>
    /// Builds every exportable line without writing it and checks it as if it were being imported
    /// back. This pass is the one that increments OutNbEntries and OutNbEntryLines.
    /// </summary>
    protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
    {
      Errors erreurs = new Errors();

      string line = "";
      int lineNumber = 0;
      int j = 0;

      // The first pass only counts exportable entries to size the progress bar; the second does
      // the work.
      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
          j++;
      }
      HelperProgress.Init(ctrl, OpenBSResources.Resource.CheckForExportTo + " " + FormatName, 0, j);
      j = 0;

      lineNumber++;
      GetHeader(obs, out line);
      erreurs.LineNumber = lineNumber;
      erreurs.LineContent = line;
      erreurs.AddRange(CheckHeader(line, lineNumber));

      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
        {
          HelperProgress.SetValue(ctrl, j++);
          obs.OutNbEntries++;
          foreach (EntryLine entryLine in entry.EntriesLines)
          {
            if (IsEntryLineExportable(entryLine, obs))
            {
              lineNumber++;

              Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, out line);
              erreurs.LineNumber = lineNumber;
              erreurs.LineContent = line;
              erreurs.AddRange(lineErrors);
              // When building the line fails, line is empty, so the structure check is skipped for
              // it.
              if (lineErrors.Fatal == 0)
                erreurs.AddRange(CheckStructLine(line, lineNumber, obs, false));
              // Due dates are checked separately from the line structure, using the entry's year
              // and month.
              if (this.Due && IsDuesExportable(entry.Year, entry.Month, entryLine))
                erreurs.AddRange(this.CheckDues(entry.Year,entry.Month, entryLine, false, lineNumber));
              obs.OutNbEntryLines++;
            }
          }
        }
      }
      return erreurs;
    }

    /// <summary>
    /// Writes the header and then one line per exportable entry line, in the same order as
    /// InternalCheckForExport. Errors from GetLineFromDocument are not kept here, and the returned
    /// Errors holds only the line context.
    /// </summary>
    protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
    {
      Errors erreurs = new Errors();

      string line = "";
      int lineNumber = 0;
      int j = 0;

      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
          j++;
      }
      HelperProgress.Init(ctrl, OpenBSResources.Resource.ExportTo + " " + FormatName, 0, j);
      j = 0;

      lineNumber++;

      GetHeader(obs, out line);
      erreurs.LineNumber = lineNumber;
      erreurs.LineContent = line;
      streamWriter.WriteLine(line);

      foreach (Entry entry in obs.Document.Entries)
      {
        if (IsEntryExportable(entry, obs))
        {
          HelperProgress.SetValue(ctrl, j++);
          foreach (EntryLine entryLine in entry.EntriesLines)
          {
            if (IsEntryLineExportable(entryLine, obs))
            {
              lineNumber++;

              // If the account or journal cannot be resolved, line stays empty and an empty line
              // is written.
              GetLineFromDocument(entry, entryLine, obs, out line);
              erreurs.LineNumber = lineNumber;
              erreurs.LineContent = line;
              streamWriter.WriteLine(line);
            }
          }
        }
      }
      return erreurs;
    }
    #endregion
  }
}
