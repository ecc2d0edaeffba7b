/*
 * Reads and writes a semicolon-separated accounting text format with one posting per line. Import
 * lines carry date, journal code, account, label, voucher number, amount and a direction flag.
 * Export lines carry journal code, voucher number, account, date, label, amount and flag, in that
 * order. The constructor sets field limits, the number format and the default journal and account
 * mappings, and builds the one splitter that every check and the import use to cut lines.
 * InternalImport indexes fields without validating them; InternalCheckForImport validates each
 * line field by field. On export, GetLineFromDocument builds each line, InternalCheckForExport
 * splits it again and validates it, and InternalExport writes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;
using OBSError = BelvoTia.OpenBSBase.OBSError;

namespace BelvoTia.LorvaLor
{
#region FormatApisoftV3

  #region FormatApisoftV3 - GUID

  // Same value as the Guid assigned in the constructor, which is stamped on imported entries and
  // lines and passed to obs when looking them up.
  [System.Runtime.InteropServices.Guid("27362BCC-A121-4e47-B937-881C06C9B8C4")]
  
  #endregion

  /// <summary>
  /// Classe definition du format APISOFT - Comptabilité Expert Version 3.00
  /// </summary>
  public class FormatApisoftV3 : FormatRS
    {
        /// <summary>
        /// Zero-based field positions in an exported line, in the order GetLineFromDocument writes
        /// them. Each member is cast to int to index the split items, so JournalCode is item 0 and
        /// Sens is item 6.
        /// </summary>
        enum CheckLabelExport
        {
            JournalCode,
            VoucherNumber,
            Account,
            Date,
            ManuelPurpose,
            Amount,
            Sens
        }

        /// <summary>
        /// Zero-based field positions in an imported line. The order differs from CheckLabelExport
        /// (date first here, voucher number fifth rather than second), so each direction must index
        /// with its own enum.
        /// </summary>
        enum CheckLabelImport
        {
            Date,
            JournalCode,
            Account,
            ManuelPurpose,
            VoucherNumber,
            Amount,
            Sens
        }

        /// <summary>
        /// Shared by both checks and by InternalImport, and configured once in the constructor.
        /// Later changes to its settings would affect every split this instance makes.
        /// </summary>
        StringSplitter splitter;

        /// <summary>
        /// Fills every format property and ParamsFormat with fixed defaults. All limits used by the
        /// checks and by GetLineFromDocument come from here, for example a 60-character label, an
        /// 8-character voucher number and 1 to 9 characters for the account.
        /// </summary>
        public FormatApisoftV3()
        {
            // Used as FormatGuid on imported entries and lines, and as the key passed to
            // obs.GetEntry, obs.AddAccount and obs.AddJournal.
            Guid = new Guid("27362BCC-A121-4e47-B937-881C06C9B8C4");
            FormatVersion = "1.0.2";
            FormatName = "APISOFT - Comptabilité Expert Version 3.00";
            FormatShortName = "APISOFT";
            FormatHelpName = "ApisoftV3";
            Logiciel = "APISOFT - Comptabilité Expert Version 3.00";
            LogicielVersion = "3.0";

            Active = true;
            Importable = true;
            Exportable = true;
            AccountingYear = false;
            FolderNumber = false;
            // en-US number format uses '.' as decimal separator, matching the Point separators
            // below. It parses imported amounts and formats exported ones.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = true;
            DecimalNumberMin = 2;
            DecimalNumberMax = 2;
            AmountNeeded = false;
            AmountSizeMax = 12;
            AccountCapitalLetters = false;
            Centralizator = false;
            Auxiliary = false;
            FixedGeneral = true;
            FixedAuxiliary = true;

            AccountSizeMin = 1;
            AccountSizeMax = 9;
            AuxiliarySizeMin = 0;
            AuxiliarySizeMax = 0;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;
            JournalCapitalLetters = false;
            JournalCodeSizeMin = 1;
            JournalCodeSizeMax = 5;
            ProfitCenter = false;
            FixedProfitCenterAxis = true;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;
            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            VoucherNumberSizeMax = 8;
            ManualPurposeNeeded = false;
            ManualPurposeSizeMin = 0;
            ManualPurposeSizeMax = 60;

            MultiCurrency = false;
            HostAmountNeeded = false;
            Due = false;
            MultiDue = false;

            FileExtensionImport = "txt";
            FileExtensionExport = "txt";
            DefaultFileNameImport = string.Empty;
            DefaultFileNameExport = string.Empty;

            // The three lists are cleared before refilling, so a new instance starts with exactly
            // the mappings added below.
            ParamsFormat.AccountsParams.Clear();
            ParamsFormat.JournalsParams.Clear();
            ParamsFormat.Centralizators.Clear();

            ParamsFormat.Centralizator = Centralizator;
            ParamsFormat.Auxiliary = Auxiliary;
            ParamsFormat.AuxiliaryLength = AuxiliarySizeMax;
            ParamsFormat.DecimalNumber = DecimalNumberMax;
            // These ParamsFormat flags are set to false independently of the format-level
            // FixedGeneral, FixedAuxiliary and FixedProfitCenterAxis values set above.
            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = false;
            ParamsFormat.FixedAuxiliary = false;
            ParamsFormat.GeneralLength = AccountSizeMax;
            ParamsFormat.ProfitCenterAxisLength = 15;
            ParamsFormat.JournalCodeLength = JournalCodeSizeMax;
            // With these defaults, GetLineFromDocument cuts the label with TruncateRight and the
            // voucher number with TruncateLeft.
            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;
            ParamsFormat.CapitalLetters = AccountCapitalLetters;
            ParamsFormat.Ascii = false;

            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            // Default journal code to journal type mappings, for example "V" to VE and "AN" to AN.
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

            // Account prefixes mapped to types. Both one-digit classes such as "4" and longer
            // prefixes such as "40" and "41" are registered.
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

            // Variable-length fields split on ';', with the double quote registered in
            // SpecialChars.
            splitter = new StringSplitter();
            splitter.FixedLength = false;
            splitter.SpecialChars.Add('\"');
            splitter.SplitChars = ";";
        }

        /// <summary>
        /// Permet l'instantiation d'un format RS
        /// (instead of activator for this class situation)
        /// </summary>
        /// <returns>Instance initialisée d'un format RS</returns>
        public override FormatRS Create()
        {
            // A new instance runs the constructor again, so it gets its own splitter and fresh
            // default mappings.
            return new FormatApisoftV3();
        }

        #region Controles

        #region private OBSError.Errors CheckStructLineImport
        /// <summary>
        /// Validates one non-empty import line against the format limits. Fields are checked in a
        /// fixed order, and each later step runs only while errors.Fatal is still 0, so checking
        /// stops after the first step that yields a fatal error.
        /// </summary>
        private OBSError.Errors CheckStructLineImport(String line, int lineNumber, BelvoTia.OpenBSBase.OBS.OpenBS obs)
        {
            // Date de l'opération;Code journal;N compte(général);Libellé;N pièce;Montant;Sens(Débit/Crédit)

            OBSError.Errors errors = new BelvoTia.OpenBSBase.OBSError.Errors();
            // The second argument is passed as true on every split in this class.
            List<string> items = splitter.Split(line, true);

            // A null split result is reported as a single fatal line error, and no field is
            // examined.
            if (items == null)
            {
                errors.Add(new OBSError.Error(true, OBSError.EnumErrors.EFormatParam, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
                return errors;
            }

            // Declared outside the blocks because the closed-journal check at the end needs this
            // journal together with the parsed date.
            Journal journal = new Journal();

            // 1 = Journal
            if (errors.Fatal == 0)
            {
                journal.Code = items[(int)CheckLabelImport.JournalCode];
                errors.AddRange(CheckJournal(journal, false, lineNumber));
            }

            // 0 = Date
            DateTime dateCompta;
            // Runs whatever the journal check found, and its result is added unconditionally.
            // "ddMMyy" means two digits each for day, month and year, with no separators.
            errors.Add(HelperFormat.ParseDate(items[(int)CheckLabelImport.Date], new string[] { "ddMMyy" }, out dateCompta));
            if (errors.Fatal == 0)
                errors.AddRange(CheckDate(true, dateCompta, obs, lineNumber));

            // 2 = Compte
            if (errors.Fatal == 0)
            {
                Account account = new Account();
                account.General = items[(int)CheckLabelImport.Account];
                errors.AddRange(CheckAccount(account, false, lineNumber));
            }

            // 3 = Libellé
            if (errors.Fatal == 0)
            {
                // Label limits come from ManualPurposeSizeMin and ManualPurposeSizeMax set in the
                // constructor.
                errors.AddRange(CheckManualPurpose((items[(int)CheckLabelImport.ManuelPurpose]), lineNumber));
            }

            // 4 = Numero piece
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckVoucherNumber((items[(int)CheckLabelImport.VoucherNumber]), lineNumber));
            }

            // 5 = Montant
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckAmount((items[(int)CheckLabelImport.Amount]), 0, lineNumber));
            }

            // 6 = Sens
            if (errors.Fatal == 0)
            {
                // The flag is checked against the two values the export writes: "-1" for credit
                // and "1" for debit.
                errors.AddRange(CheckSens((items[(int)CheckLabelImport.Sens]), "-1", "1", lineNumber));
            }

            // Journal close
            if (errors.Fatal == 0) 
                errors.AddRange(CheckClosedJournal(true, obs, journal, dateCompta, lineNumber));
            // Only the import check passes true to CheckDate and calls CheckClosedJournal. The
            // export check does neither.
            return errors;
        }
        #endregion

        #region private OBSError.Errors CheckStructLineExport
        /// <summary>
        /// Validates a line built by GetLineFromDocument, indexing with CheckLabelExport positions.
        /// It follows the same stop-on-fatal pattern as the import check, but passes false to
        /// CheckDate and does not check for a closed journal.
        /// </summary>
        private OBSError.Errors CheckStructLineExport(String line, int lineNumber, BelvoTia.OpenBSBase.OBS.OpenBS obs)
        {
            // Code Journal;N folio;Compte général;Date Opération;Libellé;Montant;Sens(Débit/Crédit)

            OBSError.Errors errors = new BelvoTia.OpenBSBase.OBSError.Errors();
            List<string> items = splitter.Split(line, true);

            if (items == null)
            {
                errors.Add(new OBSError.Error(true, OBSError.EnumErrors.EFormatParam, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
                return errors;
            }

            // Initialized because ParseDate runs only when no fatal error exists, and the variable
            // must be definitely assigned before the later CheckDate call.
            DateTime date = DateTime.MinValue;
            Journal journal = new Journal();

            // 0 = Journal
            journal.Code = items[(int)CheckLabelExport.JournalCode];
            // Runs without a Fatal guard; the only earlier exit is the null-split return above.
            errors.AddRange(CheckJournal(journal, false, lineNumber));

            // 2 = Compte
            if (errors.Fatal == 0)
            {
                Account account = new Account();
                account.General = items[(int)CheckLabelExport.Account];
                errors.AddRange(CheckAccount(account, false, lineNumber));
            }

            // 3 = Date
            if (errors.Fatal == 0)
                errors.Add(HelperFormat.ParseDate(items[(int)CheckLabelExport.Date], new string[] { "ddMMyy" }, out date));

            if (errors.Fatal == 0)
                errors.AddRange(CheckDate(false, date, obs, lineNumber));

            // 4 = Libellé
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckManualPurpose((items[(int)CheckLabelExport.ManuelPurpose]), lineNumber));
            }

            // 1 = Numero piece
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckVoucherNumber((items[(int)CheckLabelExport.VoucherNumber]), lineNumber));
            }

            // 5 = Montant
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckAmount((items[(int)CheckLabelExport.Amount]), 0, lineNumber));
            }

            // 6 = Sens
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckSens((items[(int)CheckLabelExport.Sens]), "-1", "1", lineNumber));
            }

            return errors;
        }
        #endregion

        #endregion

        #region private OBSError.Errors GetLineFromDocument
        /// <summary>
        /// Builds one export line for an entry line. Account and journal are translated through obs
        /// using Folder.Format1To2. The label and voucher number are normalized and cut to the
        /// format limits, and the amount and direction are taken from HostAmount. The result is
        /// returned through line.
        /// </summary>
        private OBSError.Errors GetLineFromDocument(Entry entry, EntryLine entryLine, BelvoTia.OpenBSBase.OBS.OpenBS obs, out String line)
        {
            line = string.Empty;

            OBSError.Errors errors = new BelvoTia.OpenBSBase.OBSError.Errors();
            decimal amount = 0;

            string amountType = "";

            // If either mapping is missing, one fatal error is returned and line stays empty. The
            // account is checked first, so a line missing both mappings reports only the account.
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
                     
            if (account == null)
            {
                errors.Add(new OBSError.Error(true, OBSError.EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account), string.Empty, entryLine.LineNumber, string.Empty));
                return errors;
            }
            else if (journal == null)
            {
                errors.Add(new OBSError.Error(true, OBSError.EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), string.Empty, entryLine.LineNumber, string.Empty));
                return errors;
            }

            string temp;

            // Code Journal
            // N folio
            // Compte général
            // Date Opération
            // Libellé
            // Montant
            // Sens(Débit / Crédit)

            string voucherNumber;
            string manualPurpose;
                        
            //###################################
            // Libellé
            temp = entryLine.Purpose;
            // ASCII conversion and capitalization apply only when enabled in ParamsFormat. Both
            // are false in the constructor.
            if (ParamsFormat.Ascii)
                temp = HelperFormat.ToASCII(temp);
            if (ParamsFormat.CapitalLetters)
                temp = HelperFormat.CapitalLetter(temp);
            // Cut to ManualPurposeSizeMax (60) by TruncateRight or TruncateLeft, depending on
            // CutPurposeRight.
            if (ParamsFormat.CutPurposeRight)
                manualPurpose = HelperFormat.TruncateRight(temp, ManualPurposeSizeMax);
            else
                manualPurpose = HelperFormat.TruncateLeft(temp, ManualPurposeSizeMax);
            //###################################

            //###################################
            // N Pièce
            temp = entryLine.VoucherNumber;
            if (ParamsFormat.Ascii)
                temp = HelperFormat.ToASCII(temp);
            if (ParamsFormat.CapitalLetters)
                temp = HelperFormat.CapitalLetter(temp);
            // Cut to VoucherNumberSizeMax (8). With the constructor default CutVoucherRight =
            // false, this uses TruncateLeft.
            if (!ParamsFormat.CutVoucherRight)
                voucherNumber = HelperFormat.TruncateLeft(temp, VoucherNumberSizeMax);
            else
                voucherNumber = HelperFormat.TruncateRight(temp, VoucherNumberSizeMax);
            //###################################

            //###################################
            // Date Opération
            DateTime operationDate = new DateTime(entry.Year, entry.Month, entryLine.Day);
            //###################################

            if (entryLine.HostAmount.Credit != 0)
            {
                // A nonzero credit takes precedence: Credit 150.5 is written as "150.50" with flag
                // "-1". When credit is 0, the debit is written with "1", so a line with both
                // amounts at 0 gives "0.00" and "1".
                amount = entryLine.HostAmount.Credit;
                amountType = "-1";
            }
            else
            {
                amount = entryLine.HostAmount.Debit;
                amountType = "1";
            }

            // Code Journal
            line = journal.Code;
            // N folio
            line += ";" + voucherNumber.Replace(';', ' ');
            // Compte général
            line += ";" + account.General;
            // Date Opération
            line += ";" + operationDate.ToString("ddMMyy");
            // Libellé
            line += ";" + manualPurpose.Replace(';', ' ');
            // Montant
            line += ";" + amount.ToString("F", Nfi);
            // Sens(Débit / Crédit)
            line += ";" + amountType.ToString();
            // The line ends with a trailing ';'. Semicolons inside the voucher number and label
            // were replaced by spaces above, so only these separators delimit fields.
            line += ";";
            return errors;
        }
        #endregion
        
        #region Import

        #region protected override OBSError.Errors InternalCheckForImport
        /// <summary>
        /// Reads the stream to its end and checks each non-empty line. Progress is measured in
        /// bytes through BaseStream.Position, which can run ahead of the line just read because
        /// StreamReader buffers its input.
        /// </summary>
        protected override OBSError.Errors InternalCheckForImport(StreamReader streamReader, BelvoTia.OpenBSBase.OBS.OpenBS obs, object ctrl)
        {
            OBSError.Errors errors = new BelvoTia.OpenBSBase.OBSError.Errors();
            // Initialisation de la barre de progression
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);
            String line = string.Empty;
            Int32 lineNumber = 0;
            while ((line = streamReader.ReadLine()) != null)
            {
                // Empty lines are skipped but still counted, so lineNumber matches the physical
                // line in the file.
                lineNumber++;
                // Overwritten on every line, so after the loop LineNumber and LineContent describe
                // the last line read.
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                // Mise à jour de la barre de progression
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                if (!string.IsNullOrEmpty(line))
                    errors.AddRange(CheckStructLineImport(line, lineNumber, obs));
            }
            return errors;
        }
        #endregion

        #region protected override OBSError.Errors InternalImport
        /// <summary>
        /// Parses every non-empty line into an EntryLine and attaches it to an Entry keyed by
        /// month, year and journal code. It adds no errors of its own and does no field validation.
        /// </summary>
        protected override OBSError.Errors InternalImport(StreamReader streamReader, BelvoTia.OpenBSBase.OBS.OpenBS obs, object ctrl)
        {
            OBSError.Errors errors = new BelvoTia.OpenBSBase.OBSError.Errors();
            Entry docEntry = null;
            EntryLine docEntryLine = null;
            // Initialisation de la barre de progression
            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);
            Int32 lineNumber = 0;
            String line = string.Empty;
            while ((line = streamReader.ReadLine()) != null)
            {
                lineNumber++;
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                // Mise à jour de la barre de progression
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                if (!string.IsNullOrEmpty(line))
                {
                    // Fields are indexed directly, so each non-empty line must split into at least
                    // seven items in CheckLabelImport order.
                    List<string> items = splitter.Split(line, true);

                    DateTime date = DateTime.MinValue;

                    docEntryLine = new EntryLine(lineNumber);
                    docEntryLine.FormatGuid = Guid;
                    // The account is registered through obs with type Inconnu and tagged with this
                    // format's Guid. Journals are registered the same way below.
                    docEntryLine.Account = obs.AddAccount(items[(int)CheckLabelImport.Account], "", Guid, "", EnumAccountTypes.Inconnu);
                    // The parse result is ignored. This one date gives both the line's Day and the
                    // month and year used to find or create its Entry.
                    HelperFormat.ParseDate(items[(int)CheckLabelImport.Date], new string[] { "ddMMyy" }, out date);
                    docEntryLine.Purpose = items[(int)CheckLabelImport.ManuelPurpose];
                    docEntryLine.VoucherNumber = items[(int)CheckLabelImport.VoucherNumber];
                    // Applies the same optional ASCII and capital conversions as
                    // GetLineFromDocument, but without truncation.
                    if (ParamsFormat.Ascii)
                    {
                        docEntryLine.Purpose = HelperFormat.ToASCII(docEntryLine.Purpose);
                        docEntryLine.VoucherNumber = HelperFormat.ToASCII(docEntryLine.VoucherNumber);
                    }
                    if (ParamsFormat.CapitalLetters)
                    {
                        docEntryLine.Purpose = HelperFormat.CapitalLetter(docEntryLine.Purpose);
                        docEntryLine.VoucherNumber = HelperFormat.CapitalLetter(docEntryLine.VoucherNumber);
                    }
                    docEntryLine.Day = date.Day;
                    Amount amount = new Amount();
                    // Only the exact string "-1" posts the amount as credit. Any other flag value,
                    // including "1", posts it as debit.
                    if (items[(int)CheckLabelImport.Sens] == "-1")
                    {
                        amount.Credit = HelperFormat.ParseDecimal(items[(int)CheckLabelImport.Amount], Nfi);
                    }
                    else
                    {
                        amount.Debit = HelperFormat.ParseDecimal(items[(int)CheckLabelImport.Amount], Nfi);
                    }

                    // The amount takes the folder currency and is assigned to both HostAmount and
                    // VoucherAmount.
                    amount.Currency = obs.Folder.Currency;
                    docEntryLine.HostAmount = amount;
                    docEntryLine.VoucherAmount = amount;
                    Journal journal = obs.AddJournal(items[(int)CheckLabelImport.JournalCode], Guid, "", EnumJournalTypes.Inconnu);
                    // Lines are grouped by month, year and journal code. The first line of a new
                    // combination creates and registers an Entry and increments InNbEntries; later
                    // lines append to the existing one in file order.
                    docEntry = obs.GetEntry(date.Month, date.Year, journal.Code, Guid);
                    if (docEntry == null)
                    {
                        docEntry = new Entry();
                        docEntry.FormatGuid = Guid;
                        docEntry.Journal = journal;
                        docEntry.Month = date.Month;
                        docEntry.Year = date.Year;
                        obs.AddEntry(docEntry);
                        obs.InNbEntries++;
                    }
                    docEntry.EntriesLines.Add(docEntryLine);
                    obs.InNbEntryLines++;
                }
            }
            return errors;
        }
        #endregion

        #endregion

        #region Export

        #region protected override OBSError.Errors InternalCheckForExport
        /// <summary>
        /// Runs the same export walk as InternalExport and checks each generated line. It also
        /// accumulates OutNbEntries and OutNbEntryLines on obs.
        /// </summary>
        protected override OBSError.Errors InternalCheckForExport(BelvoTia.OpenBSBase.OBS.OpenBS obs, object ctrl)
        {
            OBSError.Errors errors = new BelvoTia.OpenBSBase.OBSError.Errors();
            String line = string.Empty;
            Int32 lineNumber = 0;
            Int32 exportableEntriesLinesCpt = 0;

            BelvoTia.OpenBSBase.OBS.Document visibleDoc = obs.Document;
            // The first pass counts exportable entries, not lines, to size the progress bar. The
            // counter is then reset and reused as the progress position.
            foreach (Entry item in visibleDoc.Entries)
                if (IsEntryExportable(item, obs))
                    exportableEntriesLinesCpt++;

            // Initialisation de la barre de progression
            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, exportableEntriesLinesCpt);
            exportableEntriesLinesCpt = 0;

            foreach (Entry entry in visibleDoc.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, exportableEntriesLinesCpt++);
                    // Incremented once per exportable entry, even if none of its lines pass
                    // IsEntryLineExportable.
                    obs.OutNbEntries++;
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineNumber++;
                            // A missing mapping is reported as such and leaves an empty line,
                            // which is then not checked.
                            Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, out line);
                            // Set before adding this line's errors, so LineNumber and LineContent
                            // refer to the generated line just checked.
                            errors.LineNumber = lineNumber;
                            errors.LineContent = line;
                            errors.AddRange(lineErrors);
                            // Ecritures
                            if (lineErrors.Fatal == 0)
                                errors.AddRange(CheckStructLineExport(line, lineNumber, obs));
                            // Echéances
                            if (Due)
                                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, lineNumber));
                            // Counts every exportable line, including lines that produced errors.
                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }

            return errors;
        }
        #endregion

        #region protected override OBSError.Errors InternalExport
        /// <summary>
        /// Writes one line per exportable entry line, walking entries and their lines in document
        /// order with the same filters as InternalCheckForExport. This keeps lineNumber aligned
        /// with the check pass.
        /// </summary>
        protected override OBSError.Errors InternalExport(StreamWriter streamWriter, BelvoTia.OpenBSBase.OBS.OpenBS obs, object ctrl)
        {
            OBSError.Errors errors = new BelvoTia.OpenBSBase.OBSError.Errors();
            String line = string.Empty;
            Int32 lineNumber = 0;
            Int32 exportableEntriesLinesCpt = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    exportableEntriesLinesCpt++;
                }
            }
            // Initialisation de la barre de progression
            HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, exportableEntriesLinesCpt);
            exportableEntriesLinesCpt = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, exportableEntriesLinesCpt++);
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineNumber++;
                            GetLineFromDocument(entry, entryLine, obs, out line);
                            errors.LineNumber = lineNumber;
                            errors.LineContent = line;
                            // Each line goes out through WriteLine, so the writer's newline
                            // follows the trailing ';'.
                            streamWriter.WriteLine(line);
                        }
                    }
                }
            }
            // Adds no errors of its own; the collection only carries LineNumber and LineContent of
            // the last line written.
            return errors;
        }
        #endregion

        #endregion

    }

#endregion

}
