/*
 * Reads and writes fixed-width text accounting lines of 13 fields (138 characters with the
 * trailing euro flag) and converts them to and from the OpenBS document of entries, lines,
 * accounts and journals. The constructor declares the format's capabilities and default parameters
 * and sets up a fixed-length splitter whose widths drive both parsing and checking. On import,
 * InternalCheckForImport validates each non-empty line through CheckStructLine, and InternalImport
 * parses the same fields and groups consecutive lines sharing the first field into one entry. On
 * export, GetLineFromDocument builds one padded line per exportable entry line;
 * InternalCheckForExport splits it again and validates it with CheckStructLine, while
 * InternalExport writes it. The padding widths used when building lines must stay equal to the
 * splitter widths, or every later field shifts.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;

using BelvoTia.OpenBSResources;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// The same identifier is assigned to the Guid property in the constructor and stamped on every
    /// imported entry, entry line, account and journal.
    /// </summary>
    [Guid("1DABF973-52EE-43da-A039-78986C3E07A6")]
    public class FormatCielV11 : FormatRS
    {
        #region --Members
        /// <summary>
        /// Underlying values are the character codes of 'D' and 'C', so casting a member to char
        /// yields the letter written in the Sens field; import reads only "C" as credit and
        /// anything else as debit.
        /// </summary>
        enum enSens
        {
            Debit = 'D',
            Credit = 'C'
        }

        /// <summary>
        /// Character widths of consecutive fields, in the same order as CheckLabel, so
        /// fields[(int)CheckLabel.X] picks field X after splitting. The widths sum to 137 plus 1
        /// for the euro flag, and must match the padding sizes used in GetLineFromDocument (for
        /// example AccountSizeMax 11 and AmountSizeMax 13).
        /// </summary>
        private int[] fieldsLength = new int[] { 5,  // LineNumber
                                                 2,  // JournalCode
                                                 8,  // Date
                                                 8,  // Duedate
                                                 12, // VoucherNumber
  			                                     11, // Account
                                                 25, // ManuelPurpose
                                                 13, // Amount
                                                 1,  // Sens
                                                 12, // PointingNumber
                                                 6,  // AnalyticCode
                                                 34, // AccountPurpose 
                                                 1}; // d pour l'euro 

        /// <summary>
        /// Export widths for the account label, analytic code and pointing fields; the constructor
        /// sets them to 34, 6 and 12, matching their entries in fieldsLength.
        /// </summary>
        private int AccountPurposeSize;
        private int AnalyticCodeSize;
        private int PointingNumberSize;

        /// <summary>
        /// Per-instance splitter; the constructor switches it to fixed-length mode and loads
        /// fieldsLength, so each Split call cuts a line at the same offsets.
        /// </summary>
        private StringSplitter getFields = new StringSplitter();

        /// <summary>
        /// Indexes into the list returned by Split; the values 0 to 12 follow the order of
        /// fieldsLength, with Currency being the trailing euro flag.
        /// </summary>
        enum CheckLabel
        {
            LineNumber,
            JournalCode,
            Date,
            DueDate,
            VoucherNumber,
            Account,
            ManuelPurpose,
            Amount,
            Sens,
            PointingNumber,
            AnalyticCode,
            AccountPurpose,
            Currency,
        };
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FormatCielV11()
        {
            Guid = new Guid("1DABF973-52EE-43da-A039-78986C3E07A6");
            FormatVersion = "1.0.2";
            Logiciel = "CIEL Comptabilité Version 11.00";
            FormatShortName = "CIEL";
            FormatHelpName = "CielV11";
            FormatName = "CIEL Comptabilité Version 11.00";
            LogicielVersion = "11.00";

            Active = true;
            Importable = true;
            Exportable = true;
            AccountingYear = false;
            FolderNumber = false;

            // en-US number format, so '.' is the decimal separator both when amounts are printed
            // with "F" and when they are parsed back on import.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = true;
            DecimalNumberMin = 2;
            DecimalNumberMax = 3;
            AmountNeeded = false;
            // Matches the 13-character amount field; export left-pads the formatted amount to this
            // width.
            AmountSizeMax = 13;

            AccountCapitalLetters = false;
            Centralizator = true;
            Auxiliary = false;
            FixedGeneral = true;
            FixedAuxiliary = true;
            AccountSizeMin = 1;
            // The account field is 11 characters wide; export right-pads the general account to
            // this size.
            AccountSizeMax = 11;
            AuxiliarySizeMin = 0;
            AuxiliarySizeMax = 0;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;

            JournalCapitalLetters = false;
            JournalCodeSizeMin = 2;
            JournalCodeSizeMax = 2;
            ProfitCenter = false;

            FixedProfitCenterAxis = false;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;

            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            // Used in GetLineFromDocument as both truncation and padding width, matching the
            // 12-character voucher field; ManualPurposeSizeMax below plays the same role for the
            // 25-character purpose field.
            VoucherNumberSizeMax = 12;

            ManualPurposeNeeded = false;
            ManualPurposeSizeMin = 0;
            ManualPurposeSizeMax = 25;

            MultiCurrency = false;
            HostAmountNeeded = false;

            Due = true;
            MultiDue = false;

            FileExtensionImport = "txt";
            FileExtensionExport = "txt";
            DefaultFileNameImport = string.Empty;
            DefaultFileNameExport = string.Empty;

            AccountPurposeSize = 34;
            AnalyticCodeSize = 6;
            PointingNumberSize = 12;

            // The lists are cleared before the defaults below are added, so a new instance holds
            // exactly the listed journals and accounts and no centralizators.
            ParamsFormat.AccountsParams.Clear();
            ParamsFormat.JournalsParams.Clear();
            ParamsFormat.Centralizators.Clear();

            ParamsFormat.Centralizator = false;
            ParamsFormat.Auxiliary = false;
            ParamsFormat.AuxiliaryLength = 0;

            ParamsFormat.DecimalNumber = 2;

            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = false;
            ParamsFormat.FixedAuxiliary = false;
            ParamsFormat.GeneralLength = 10;
            ParamsFormat.ProfitCenterAxisLength = 8;
            ParamsFormat.JournalCodeLength = 2;

            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;

            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;

            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Virgule;

            #region --Initialize standards parameters

            // Default journal codes paired with journal types, and below, account codes paired
            // with account categories, for example 41 with Clients and 51 with Banque.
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

            #endregion

            // Initialisation du parseur de champs
            getFields.FixedLength = true;
            // FieldsLength is filled once per instance here; with FixedLength set, Split cuts each
            // line into consecutive substrings of these widths.
            getFields.FieldsLength.AddRange(fieldsLength);

            // Turns the euro-flag column on by default; GetLineFromDocument appends the flag only
            // while ParamsFormat.SetEuroForOldVersions is true, giving 138-character lines,
            // otherwise 137.
            SetEuroForOldVersionsVisibility = true;
            ParamsFormat.SetEuroForOldVersions = true;
        }

        /// <summary>
        /// Returns a new instance, so each caller gets its own default parameters and its own
        /// splitter.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatCielV11();
        }

        #region --Internal Methods

        private Error CheckPointingNumber(string pointing)
        {
            return null;
        }

        private Error CheckAnalyticCode(string analyticCode)
        {
            return null;
        }

        /// <summary>
        /// Splits the line at the fixed widths and runs the field checks in order, each guarded by
        /// errors.Fatal == 0, so the first fatal error stops all later checks while non-fatal
        /// errors keep accumulating. The import flag is passed on to CheckDate and
        /// CheckClosedJournal; the import check passes true and the export check passes false.
        /// </summary>
        private Errors CheckStructLine(bool import, string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();

            // Découpage des champs de la ligne
            List<string> fields = getFields.Split(line, true);

            // Stays DateTime.MinValue unless ParseDate runs, which happens only when the line
            // number and journal checks found nothing fatal.
            DateTime date = DateTime.MinValue;
            DateTime dueDate;

            // A line split into fewer than 11 fields is rejected at once as fatal, before any
            // field is read.
            if (fields.Count < 11)
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.FieldsNumberInvalid, string.Empty, lineNumber, line));
                return errors;
            }

            errors.AddRange(CheckLineNumber(fields[(int)CheckLabel.LineNumber]));

            Journal journal = new Journal();

            if (errors.Fatal == 0)
            {
                // This Journal object is reused by CheckClosedJournal later, together with the
                // parsed date.
                journal.Code = fields[(int)CheckLabel.JournalCode];
                errors.AddRange(CheckJournal(journal, false, lineNumber));
            }

            if (errors.Fatal == 0)
            {
                errors.Add(HelperFormat.ParseDate(fields[(int)CheckLabel.Date], new string[] { "yyyyMMdd" }, out date));
            }

            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckDate(import, date, obs, lineNumber));
            }

            // The due date is optional: the Error returned by ParseDate is not added, and
            // CheckDueDate runs only when the parsed value differs from DateTime.MinValue,
            // comparing it with the entry date.
            HelperFormat.ParseDate(fields[(int)CheckLabel.DueDate], new string[] { "yyyyMMdd" }, out dueDate);
            if (errors.Fatal == 0 && DateTime.Compare(dueDate, DateTime.MinValue) != 0)
                errors.AddRange(CheckDueDate(dueDate, date, lineNumber));

            if (errors.Fatal == 0)
            {
                Account account = new Account();
                account.General = fields[(int)CheckLabel.Account];
                // The account label comes from the AccountPurpose field near the end of the line
                // and is checked together with the general account.
                account.FullName = fields[(int)CheckLabel.AccountPurpose];
                errors.AddRange(CheckAccount(account, true, lineNumber));
            }

            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckAmount(fields[(int)CheckLabel.Amount], 0, lineNumber));
            }

            if (errors.Fatal == 0)
            {
                // The accepted sense letters are passed in: "C" for credit and "D" for debit, the
                // same letters export writes through enSens.
                errors.AddRange(CheckSens(fields[(int)CheckLabel.Sens],
                                "C",
                                "D",
                                lineNumber));
            }
                                
            if (errors.Fatal == 0)
            {
                errors.Add(CheckPointingNumber(fields[(int)CheckLabel.PointingNumber]));
            }

            if (errors.Fatal == 0)
            {
                errors.Add(CheckAnalyticCode(fields[(int)CheckLabel.AnalyticCode]));
            }

            if(errors.Fatal == 0)
            {
                // The flag is optional: empty, or O, N or E in either case, is accepted; any other
                // value is a fatal ECurrency error that returns at once. Import maps N to FRF and
                // both O and E to EUR.
                string currency = fields[(int)CheckLabel.Currency];
                if (currency != string.Empty &&
                    currency.ToUpper() != "O" &&
                    currency.ToUpper() != "N" &&
                    currency.ToUpper() != "E")
                {
                    errors.Add(new Error(true,
                                         EnumErrors.ECurrency,
                                         Resource.CurrencyInvalid,
                                         Resource.Currency + " : " + currency.ToUpper(),
                                         lineNumber, line));
                    return errors;
                }
            }

            if (errors.Fatal == 0)
            {
                // Runs only after the journal and the date have both passed their checks, since it
                // needs both.
                errors.AddRange(CheckClosedJournal(import, obs, journal, date, lineNumber));
            }

            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckVoucherNumber(fields[(int)CheckLabel.VoucherNumber], lineNumber));
            }
            
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckManualPurpose(fields[(int)CheckLabel.ManuelPurpose], lineNumber));
            }

            return errors;
        }
        
        /// <summary>
        /// Builds one fixed-width output line from an entry line and returns any errors; line stays
        /// empty when the account or journal joint is missing. Each field is cut or padded to its
        /// width in fieldsLength, so CheckStructLine can split the result back at the same offsets.
        /// </summary>
        private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, int lineCounter, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            // Comptes jointures
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);

            // Journaux jointures
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            // Both joints are looked up through obs.Folder.Format1To2 before either is tested; a
            // missing account or journal joint is fatal and returns before any field is built.
            if (account == null)
            {
                errors.Add(new Error(true, EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account), string.Empty, entryLine.LineNumber, ""));
                return errors;
            }

            if (journal == null)
            {
                errors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), string.Empty, entryLine.LineNumber, ""));
                return errors;
            }

            // parametres
            string p_account, p_journal, p_amount, p_accountFullName, p_purpose, p_voucher;
            char p_sens;
            char p_formatEuro;

            // The purpose is passed through ToASCII and CapitalLetter when the matching parameters
            // are set, then cut to 25 characters, with CutPurposeRight choosing TruncateRight over
            // TruncateLeft.
            string field = entryLine.Purpose;

            if (ParamsFormat.Ascii)
            {
                field = HelperFormat.ToASCII(field);
            }
            if (ParamsFormat.CapitalLetters)
            {
                field = HelperFormat.CapitalLetter(field);
            }

            if (ParamsFormat.CutPurposeRight)
            {
                p_purpose = HelperFormat.TruncateRight(field, ManualPurposeSizeMax);
            }
            else
            {
                p_purpose = HelperFormat.TruncateLeft(field, ManualPurposeSizeMax);
            }

            field = entryLine.VoucherNumber;
            if (ParamsFormat.Ascii)
            {
                field = HelperFormat.ToASCII(field);
            }
            if (ParamsFormat.CapitalLetters)
            {
                field = HelperFormat.CapitalLetter(field);
            }
            // As for the purpose, TruncateRight is used when CutVoucherRight is set and
            // TruncateLeft otherwise; the constructor leaves the flag false.
            if (!ParamsFormat.CutVoucherRight)
            {
                p_voucher = HelperFormat.TruncateLeft(field, VoucherNumberSizeMax);
            }
            else
            {
                p_voucher = HelperFormat.TruncateRight(field, VoucherNumberSizeMax);
            }

            // The account written is the joint account's general number, not the entry line's own
            // account.
            p_account = account.General;
            // Troncature à droite, dans la ligne seulement
            p_journal = HelperFormat.TruncateRight(journal.Code, JournalCodeSizeMax);

            decimal HostAmount = 0;
            // One line carries one side only: a non-zero debit is taken, otherwise the credit, and
            // the sense follows the same test. For example Debit 0 and Credit 125.4 give amount
            // 125.4 with sense 'C'; both zero give 0 with sense 'C'.
            HostAmount = (entryLine.HostAmount.Debit != 0 ? entryLine.HostAmount.Debit : entryLine.HostAmount.Credit);
            p_sens = (entryLine.HostAmount.Debit != 0 ? (char)enSens.Debit : (char)enSens.Credit);

            // The euro flag is always written as 'O', which import reads back as EUR.
            p_formatEuro = 'O';

            p_accountFullName = account.FullName;
            // "F" under en-US gives two decimals, so 125.4 becomes "125.40", which is then
            // left-padded with spaces to 13 characters.
            p_amount = HostAmount.ToString("F", Nfi);
            p_accountFullName = HelperFormat.TruncateRight(p_accountFullName, AccountPurposeSize);

            p_accountFullName = p_accountFullName.PadRight(AccountPurposeSize, ' ');
            p_voucher = p_voucher.PadRight(VoucherNumberSizeMax, ' ');
            p_purpose = p_purpose.PadRight(ManualPurposeSizeMax, ' ');
            p_journal = p_journal.PadRight(JournalCodeSizeMax, ' ');
            p_amount = p_amount.PadLeft(AmountSizeMax);
            p_account = p_account.PadRight(AccountSizeMax, ' ');
            // The analytic code column is always written as six blanks.
            string p_analyticCode = string.Empty.PadRight(AnalyticCodeSize);
            string p_pointing = entryLine.TickingCode.PadRight(PointingNumberSize);

            // Eight blanks keep the due-date column aligned when no due date is written; a date is
            // written only when the line has exactly one due and IsDuesExportable allows it.
            string p_dueDate = "        ";
            if (entryLine.Dues.Count == 1 && IsDuesExportable(entry.Year, entry.Month, entryLine))
            {
                p_dueDate = entryLine.Dues[0].Date.ToString("yyyyMMdd");
            }

            // construction de la ligne
            line = lineCounter.ToString("00000");                   // LineNumber
            line += p_journal;                                      // JournalCode
            // Year is zero-padded to four digits, and month and day to two, forming the
            // 8-character yyyyMMdd field that CheckStructLine parses; the first field above is the
            // entry number, shared by every line of the entry, so 7 becomes "00007".
            line += entry.Year.ToString("0000");                    // Date YYYY
            line += entry.Month.ToString("00");                     // Date MM
            line += entryLine.Day.ToString("00");
            line += p_dueDate;                                          // Echéance
            line += p_voucher;                                      // VoucherNumber
            line += p_account;                                      // Account General
            line += p_purpose;                                      // Manual Purpose
            line += p_amount;                                       // Amount 13 char
            line += p_sens;                                         // Sens
            line += p_pointing;                                     // Pointing number
            line += p_analyticCode;                                       // Analytic code
            line += p_accountFullName;                              // Account fullname
            if (ParamsFormat.SetEuroForOldVersions)
            {
                line += p_formatEuro;                               // Format Euro
            }
            return errors;
        }

        /// <summary>
        /// Validates each non-empty line with CheckStructLine in import mode. Blank lines are still
        /// counted, so reported line numbers match physical lines of the file; progress is the
        /// stream's byte position over its length.
        /// </summary>
        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line;
            int lineCounter = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                lineCounter++;

                // Informations destinées aux messages d'erreurs
                errors.LineNumber = lineCounter;
                errors.LineContent = line;

                // This is the position of the underlying stream, which StreamReader reads ahead in
                // buffered blocks, so progress can run ahead of the line being checked.
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (!string.IsNullOrEmpty(line))
                {
                    errors.AddRange(CheckStructLine(true, line, lineCounter, obs));
                }
            }
            return errors;
        }

        /// <summary>
        /// Turns each non-empty line into an EntryLine, attaches it to an Entry and registers its
        /// account and journal with obs. Consecutive lines with the same first field belong to one
        /// entry; a new value opens a new entry that takes its journal, year and month from that
        /// line. Apart from CheckDues, no field checks run here.
        /// </summary>
        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            int lineCounter = 0;
            string line;

            // The current entry and the first-field value that identifies it; entry is reset to
            // null whenever that value changes, so the next line opens a new entry.
            Entry entry = null;
            string entryIndex = string.Empty;

            while ((line = streamReader.ReadLine()) != null)
            {
                lineCounter++;

                errors.LineNumber = lineCounter;
                errors.LineContent = line;

                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (!string.IsNullOrEmpty(line))
                {
                    List<string> fields = getFields.Split(line, true);

                    // Grouping compares only with the previous line, so a value that reappears
                    // after a different one starts a second entry.
                    if (entryIndex != fields[(int)CheckLabel.LineNumber])
                    {
                        entryIndex = fields[(int)CheckLabel.LineNumber];
                        entry = null;
                    }

                    // Instanciation d'une ligne d'écriture
                    EntryLine entryLine = new EntryLine(lineCounter);
                    entryLine.FormatGuid = Guid;

                    // The account is registered with the label from the AccountPurpose field and
                    // an unknown account type.
                    entryLine.Account = obs.AddAccount(fields[(int)CheckLabel.Account], string.Empty, Guid,
                        fields[(int)CheckLabel.AccountPurpose], EnumAccountTypes.Inconnu);

                    DateTime date;
                    HelperFormat.ParseDate(fields[(int)CheckLabel.Date], new string[] { "yyyyMMdd" }, out date);

                    entryLine.Purpose = fields[(int)CheckLabel.ManuelPurpose];
                    entryLine.VoucherNumber = fields[(int)CheckLabel.VoucherNumber];

                    // Ascii and CapitalLetters apply only to purpose and voucher, as on export.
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

                    // Each line keeps its own day; month and year are stored once on the entry,
                    // taken from its first line.
                    entryLine.Day = date.Day;

                    Amount amount = new Amount();
                    // Only an exact "C" is read as credit; any other sense value becomes a debit.
                    // Leading zeros are stripped before parsing with Nfi, so "0000000125.40"
                    // becomes "125.40".
                    if (fields[(int)CheckLabel.Sens] == "C")
                    {
                        amount.Credit = HelperFormat.ParseDecimal(fields[(int)CheckLabel.Amount].TrimStart(new char[] { '0' }), Nfi);

                    }
                    else
                    {
                        amount.Debit = HelperFormat.ParseDecimal(fields[(int)CheckLabel.Amount].TrimStart(new char[] { '0' }), Nfi);
                    }

                    // Maps the flag to a currency code: N to FRF, O or E to EUR, and anything
                    // else, including empty, to the folder currency.
                    string currency = fields[(int)CheckLabel.Currency].ToUpper();
                    if (currency == "N")
                    {
                        currency = "FRF";
                    }
                    else if (currency == "O")
                    {
                        currency = "EUR";
                    }
                    else if (currency == "E")
                    {
                        currency = "EUR";
                    }
                    else
                    {
                        currency = obs.Folder.Currency;
                    }
                    // The host amount is set only when the line currency equals the folder
                    // currency; otherwise only the voucher amount is filled.
                    if (obs.Folder.Currency == currency)
                    {
                        amount.Currency = currency;
                        entryLine.HostAmount = amount;
                        entryLine.VoucherAmount = amount;
                    }
                    else
                    {
                        amount.Currency = currency;
                        entryLine.VoucherAmount = amount;
                    }

                    // A due is added only for a non-empty due-date field, carrying the line's
                    // amount, and is then checked against the line date with CheckDues.
                    if (!string.IsNullOrEmpty(fields[(int)CheckLabel.DueDate]))
                    {
                        DateTime duedate;
                        HelperFormat.ParseDate(fields[(int)CheckLabel.DueDate], new string[] { "yyyyMMdd" }, out duedate);
                        entryLine.Dues.Add(new Due(duedate, amount));
                        errors.AddRange(CheckDues(date, entryLine, true, lineCounter));
                    }

                    // The journal is registered for every line, but only the first line of an
                    // entry sets entry.Journal.
                    Journal journal = obs.AddJournal(fields[(int)CheckLabel.JournalCode], Guid, string.Empty, EnumJournalTypes.Inconnu);

                    // obs.InNbEntries and obs.InNbEntryLines count the entries and lines created
                    // here.
                    if (entry == null)
                    {
                        entry = new Entry();
                        entry.FormatGuid = Guid;

                        entry.Journal = journal;
                        entry.Month = date.Month;
                        entry.Year = date.Year;

                        obs.AddEntry(entry);
                        obs.InNbEntries++;
                    }
                    entry.EntriesLines.Add(entryLine);
                    obs.InNbEntryLines++;
                }
            }

            return errors;
        }

        /// <summary>
        /// Runs the export without writing: builds each exportable line with GetLineFromDocument,
        /// then splits and checks it with CheckStructLine in export mode, plus CheckDues when dues
        /// are enabled. A first pass counts exportable entries to size the progress bar; the second
        /// also counts entries and lines in obs.OutNbEntries and obs.OutNbEntryLines.
        /// </summary>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            string line = "";

            int lineCounter = 0;
            int entryCounter = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    entryCounter++;
                }
            }

            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, entryCounter);

            entryCounter = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    // Post-increment: progress gets the value before counting, and entryCounter
                    // becomes the 1-based entry number passed to GetLineFromDocument as the first
                    // field, shared by all lines of this entry.
                    HelperProgress.SetValue(ctrl, entryCounter++);
                    obs.OutNbEntries++;

                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            // lineCounter counts exported lines and serves only for error
                            // reporting, unlike entryCounter.
                            lineCounter++;
                            Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, entryCounter, out line);

                            errors.LineNumber = lineCounter;
                            errors.LineContent = line;
                            errors.AddRange(lineErrors);

                            // The built line is checked only when building raised nothing fatal,
                            // since a missing joint leaves it empty.
                            if (lineErrors.Fatal == 0)
                                errors.AddRange(CheckStructLine(false, line, lineCounter, obs));

                            // base.Due is the capability flag the constructor sets to true.
                            if (base.Due && IsDuesExportable(entry.Year, entry.Month, entryLine))
                            {
                                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, lineCounter));
                            }

                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Writes one line per exportable entry line in the same order and with the same entry
        /// numbering as InternalCheckForExport, after a first pass that counts exportable entries
        /// for the progress bar.
        /// </summary>
        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            string line = "";

            int lineCounter = 0;
            int entryCounter = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    entryCounter++;
                }
            }

            HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, entryCounter);

            entryCounter = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, entryCounter++);

                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {

                            lineCounter++;

                            // Same numbering as in the check pass: entryCounter was already
                            // incremented, so the first exported entry is numbered 1 and written
                            // as "00001".
                            GetLineFromDocument(entry, entryLine, obs, entryCounter, out line);

                            errors.LineNumber = lineCounter;
                            errors.LineContent = line;
                            // WriteLine ends each record with the writer's newline, so import's
                            // ReadLine sees one record per line.
                            streamWriter.WriteLine(line);
                        }
                    }
                }
            }

            return errors;
        }
        #endregion
    }
}
