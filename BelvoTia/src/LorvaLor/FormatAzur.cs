/*
 * Reads, validates and writes a fixed-width accounting text format in which each line starts with
 * a two-character tag: ID for the folder header, JR for a journal, PC for an account and MV for
 * one entry line. Export builds each line by padding and truncating values to the widths in the
 * four field-length arrays. Check-for-export builds the same lines and parses them again through
 * CheckStructLine, so generated output goes through the same field checks as an imported file.
 * Import and check-for-import read the stream line by line and dispatch on the tag, and MV lines
 * are grouped into entries by month, year and journal code. One StringSplitter instance is shared
 * by all these paths, so its FieldsLength list is reset to the right width array before every
 * split.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSResources;
using BelvoTia.LorvaLor;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// Format AZUR
    /// </summary>
    [Guid("0ED42784-2475-452C-89FA-CBE38EC8412A")]
    public class FormatAzur : FormatRS
    {
        /// <summary>
        /// Indexes into the fields split from a PC line. Each member is cast to int and used as a
        /// list index, so member order must match fieldsLengthCompte; Padding is the blank
        /// 11-character gap before the label.
        /// </summary>
        private enum enAccountLine
        {
            Header,
            Account,
            AccountType,
            Padding,
            AccountPurpose
        }
        /// <summary>
        /// Indexes into ID line fields, in the same order as fieldsLengthHeader. Padding1 (165
        /// characters) and Padding2 (269 characters) are blank gaps that GetHeaderLine folds into
        /// the PadLeft and PadRight of the two dates.
        /// </summary>
        private enum enHeaderLine
        {
            Header,
            FolderID,
            ReasonSocial,
            Padding1,
            StartingDate,
            EndingDate,
            Padding2,
            Currency
        }

        /// <summary>
        /// Indexes into JR line fields, in the order of fieldsLengthJournal. Type is the
        /// one-character code written by GetJournalLine; ImportLineJournal does not read it back.
        /// </summary>
        private enum enJournalLine
        {
            Header,
            JournalCode,
            JournalPurpose,
            Type
        }

        /// <summary>
        /// Line kinds that CheckStructLine recognises from the ID, JR, PC and MV tags respectively.
        /// </summary>
        private enum enLineType
        {
            Header,
            Journal,
            Compte,
            Ecriture
        }

        /// <summary>
        /// Indexes into MV line fields, in the order of fieldsLengthEcriture. Date is read with
        /// dateFormat, Sens is compared with C on import, and Amount holds the value in hundredths,
        /// zero-padded to 15 characters.
        /// </summary>
        private enum enentryLine
        {
            Header,
            Account,
            Date,
            Journal,
            Padding1,
            VoucherNumber,
            Padding2,
            ManuelPurpose,
            Sens,
            Amount,
            Padding3,
            DueDate
        }

        /// <summary>
        /// Shared by every check and import method. Its FieldsLength is replaced before each Split,
        /// so two splits with different layouts cannot run at the same time on one format object.
        /// </summary>
        private StringSplitter splitter;
        /// <summary>
        /// Widths of the ID line fields. They sum to 495 characters, and GetHeaderLine produces
        /// exactly that length when the currency has three characters.
        /// </summary>
        private readonly int[] fieldsLengthHeader = new int[] { 2, 10, 30, 165, 8, 8, 269, 3 };
        /// <summary>
        /// PC fields sum to 64 characters: tag 2, account 10, type 1, gap 11, label 40.
        /// </summary>
        private readonly int[] fieldsLengthCompte = new int[] { 2, 10, 1, 11, 40 };
        /// <summary>
        /// JR fields sum to 36 characters: tag 2, code 3, label 30, type 1.
        /// </summary>
        private readonly int[] fieldsLengthJournal = new int[] { 2, 3, 30, 1 };
        /// <summary>
        /// MV fields sum to 207 characters. GetEntryLine writes the same sequence: the 8-character
        /// date is built from year, month and day (4+2+2), and the 1, 32 and 61 character gaps are
        /// left blank.
        /// </summary>
        private readonly int[] fieldsLengthEcriture = new int[] { 2, 10, 8, 3, 1, 16, 32, 50, 1, 15, 61, 8 };

        /// <summary>
        /// Used for every date field, read and written: eight digits, year then month then day,
        /// with no separators.
        /// </summary>
        private static string dateFormat = "yyyyMMdd";

        /// <summary>
        /// Constructor
        /// </summary>
        public FormatAzur()
        {
            // Equals the value in the class Guid attribute. Records created by this format are
            // tagged with it through FormatGuid, and both export passes write only journals and
            // accounts that carry the same value.
            Guid = new Guid("0ED42784-2475-452C-89FA-CBE38EC8412A");
            FormatVersion = "1.0.2";
            FormatName = "AZUR - Dia-Compta Expert 4.2.0";
            FormatShortName = "AZUR";
            FormatHelpName = "Azur";
            Logiciel = "AZUR - Dia-Compta Expert 4.2.0";
            LogicielVersion = "4.2.0";
            Active = true;
            Importable = true;
            Exportable = true;
            AccountingYear = true;
            FolderNumber = true;
            // In this class Nfi is passed only to ParseDecimal when amounts are imported; en-US
            // uses a period as the decimal separator.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = true;
            DecimalNumberMin = 2;
            DecimalNumberMax = 2;
            AmountNeeded = false;
            // Thirteen integer digits plus the two decimals set by DecimalNumberMax make 15
            // characters, the width of the MV amount field.
            AmountSizeMax = 13;
            AccountCapitalLetters = false;
            Centralizator = true;
            Auxiliary = false;
            FixedAuxiliary = false;
            FixedGeneral = true;
            AccountSizeMin = 1;
            // AccountSizeMax, JournalCodeSizeMax, VoucherNumberSizeMax and ManualPurposeSizeMax
            // are used as pad widths in the Get*Line methods. They equal the account (10), journal
            // code (3), voucher (16) and label (50) field widths, so changing one of them shifts
            // every later column and breaks the re-split in CheckStructLine.
            AccountSizeMax = 10;
            AuxiliarySizeMin = 0;
            AuxiliarySizeMax = 10;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;
            JournalCapitalLetters = false;
            JournalCodeSizeMin = 2;
            // Pad width for the journal code in both JR and MV lines.
            JournalCodeSizeMax = 3;
            ProfitCenter = false;
            FixedProfitCenterAxis = true;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;
            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            VoucherNumberSizeMax = 16;
            ManualPurposeNeeded = false;
            ManualPurposeSizeMin = 0;
            ManualPurposeSizeMax = 50;
            MultiCurrency = false;
            HostAmountNeeded = true;
            // Due enables the CheckDues pass in InternalCheckForExport. MultiDue false matches the
            // single 8-character due date field, which GetEntryLine fills only when a line has
            // exactly one due.
            Due = true;
            MultiDue = false;
            FileExtensionImport = "txt";
            FileExtensionExport = "txt";
            DefaultFileNameImport = string.Empty;
            DefaultFileNameExport = string.Empty;

            // The lists are cleared before they are filled, so the entries added below are the
            // complete default set for a new instance.
            ParamsFormat.AccountsParams.Clear();
            ParamsFormat.JournalsParams.Clear();
            ParamsFormat.Centralizators.Clear();
            ParamsFormat.Centralizator = true;
            ParamsFormat.Auxiliary = false;
            ParamsFormat.AuxiliaryLength = 10;
            ParamsFormat.DecimalNumber = 2;
            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = false;
            ParamsFormat.FixedAuxiliary = false;
            ParamsFormat.GeneralLength = 10;
            ParamsFormat.ProfitCenterAxisLength = 8;
            ParamsFormat.JournalCodeLength = 3;
            // With these defaults, GetEntryLine uses TruncateRight for labels and TruncateLeft for
            // voucher numbers that are longer than their field.
            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;
            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            ParamsFormat.Centralizators.Add(new Centralizator("08","401"));
            ParamsFormat.Centralizators.Add(new Centralizator("01","411"));

            //Journaux
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            // Default mapping from journal codes to journal types. GetJournalLine derives its
            // one-letter type code from the journal type, not from these codes.
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

            //Comptes
            ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.Capitaux));
            // Default account-number prefixes and their types. GetAccountLine writes F only for
            // Fournisseurs, C only for Clients, and G for every other type.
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
            ParamsFormat.AccountsParams.Add(new AccountParams("08", EnumAccountTypes.Fournisseurs));
            ParamsFormat.AccountsParams.Add(new AccountParams("01", EnumAccountTypes.Clients));

            //Initialisation du Splitter
            splitter = new StringSplitter();
            // Fixed-length mode. The widths are supplied for each line type just before each Split
            // call.
            splitter.FixedLength = true;
            splitter.SpecialChars.Add('"');
        }

        /// <summary>
        /// Create a new format object
        /// </summary>
        /// <returns></returns>
        public override FormatRS Create()
        {
            // Each instance builds its own splitter in the constructor, so separate instances do
            // not share FieldsLength state.
            return new FormatAzur();
        }

        #region Check Struct

        /// <summary>
        /// Check exportability of the HeaderLine
        /// </summary>
        /// <param name="champs"></param>
        /// <param name="lineNumber"></param>
        /// <param name="isImport"></param>
        /// <param name="obs"></param>
        /// <returns></returns>
        private Errors CheckHeaderStructLine(List<string> champs, int lineNumber, bool isImport, OpenBS obs)
        {
            // Each block below runs only while no fatal error has been recorded, so the first
            // fatal error stops the remaining header checks.
            Errors errors = new Errors();

            //FolderNumber
            if (obs.Folder.Format1To2 && string.IsNullOrEmpty(champs[(int)enHeaderLine.FolderID].Trim(new char[] { '0' })))
            {
                // Checked only when Format1To2 is set. Trimming zeros means an ID made only of
                // zeros, such as 0000000000, becomes empty and is rejected as fatal.
                errors.Add(new Error(true, EnumErrors.EFolderID, Resource.FolderIDInvalid, "", lineNumber, ""));
            }

            //Starting date
            if (errors.Fatal == 0)
            {
                DateTime dateStoped = new DateTime();
                // Any parse error is added first. CheckDate is skipped when that error is fatal or
                // when the parsed value is still DateTime.MinValue, which is the value of new
                // DateTime().
                errors.Add(HelperFormat.ParseDate(champs[(int)enHeaderLine.StartingDate], new string[] { dateFormat }, out dateStoped));
                if (errors.Fatal == 0 && dateStoped != DateTime.MinValue)
                {
                    errors.AddRange(
                        CheckDate(isImport, dateStoped, obs, lineNumber)
                    );
                }
            }

            //Ending date
            if (errors.Fatal == 0)
            {
                DateTime dateStoped = new DateTime();
                // The ending date goes through the same parse and CheckDate steps on its own; the
                // two dates are not compared with each other here.
                errors.Add(HelperFormat.ParseDate(champs[(int)enHeaderLine.EndingDate], new string[] { dateFormat }, out dateStoped));
                if (errors.Fatal == 0 && dateStoped != DateTime.MinValue)
                {
                    errors.AddRange(
                        CheckDate(isImport, dateStoped, obs, lineNumber)
                    );
                }
            }

            //Currency
            if (errors.Fatal == 0)
            {
                // A currency that differs from the folder currency is a fatal error. CheckCurrency
                // still runs in the same block, so both errors can be reported for one line.
                string devise = champs[(int)enHeaderLine.Currency];
                if (devise != obs.Folder.Currency)
                {
                    errors.Add(new Error(true, EnumErrors.ECurrency, Resource.MultiCurrencyNotSupported, Resource.Currency + " : " + devise, lineNumber, ""));
                }
                errors.AddRange(
                    CheckCurrency(devise, 3, lineNumber)
                );
            }

            return errors;
        }

        /// <summary>
        /// Check exportability of the AccountLine
        /// </summary>
        /// <param name="champs"></param>
        /// <param name="lineNumber"></param>
        /// <returns></returns>
        private Errors CheckAccountStructLine(List<string> champs, int lineNumber)
        {
            Errors errors = new Errors();

            // Builds a temporary Account only so that CheckAccount can be reused. The type letter
            // and the gap are not checked; definition lines pass true, while entry lines pass
            // false.
            Account account = new Account();
            account.FormatGuid = Guid;
            account.General = champs[(int)enAccountLine.Account];
            account.FullName = champs[(int)enAccountLine.AccountPurpose];

            errors.AddRange(
                CheckAccount(account, true, lineNumber)
            );

            return errors;
        }

        /// <summary>
        /// Check exportability of the JournalLine
        /// </summary>
        /// <param name="champs"></param>
        /// <param name="lineNumber"></param>
        /// <returns></returns>
        private Errors CheckJournalStructLine(List<string> champs, int lineNumber)
        {
            Errors errors = new Errors();

            // PC and JR lines follow the same pattern: the code and label go through CheckJournal,
            // and the one-letter type field is not checked.
            Journal journal = new Journal();
            journal.Code = champs[(int)enJournalLine.JournalCode];
            journal.FullName = champs[(int)enJournalLine.JournalPurpose];
            journal.FormatGuid = Guid;

            errors.AddRange(
                CheckJournal(journal, true, lineNumber)
            );

            return errors;
        }

        /// <summary>
        /// Check exportability of the EntryStructLine
        /// </summary>
        /// <param name="champs"></param>
        /// <param name="lineNumber"></param>
        /// <param name="isImport"></param>
        /// <param name="obs"></param>
        /// <returns></returns>
        private Errors CheckentryStructLine(List<string> champs, int lineNumber, bool isImport, OpenBS obs)
        {
            // Checks run in a fixed order (journal, account, entry date, due date, amount, closed
            // journal, voucher, label). Each check runs only if no fatal error has been recorded
            // so far.
            Errors errors = new Errors();

            //Journal
            Journal journal = new Journal();
            // journal is created before this block so that CheckClosedJournal below receives the
            // same object with its Code set.
            if (errors.Fatal == 0)
            {
                journal.Code = champs[(int)enentryLine.Journal];
                journal.FormatGuid = Guid;
                errors.AddRange(
                    CheckJournal(journal, false, lineNumber)
                );
            }

            //Account
            if (errors.Fatal == 0)
            {
                Account account = new Account();
                account.FormatGuid = Guid;
                account.General = champs[(int)enentryLine.Account];
                errors.AddRange(
                    CheckAccount(account, false, lineNumber)
                );
            }

            //mutualisation des tests (dateEntry entre autre)
            DateTime dateEntry = new DateTime();
            if (errors.Fatal == 0)
            {
                // If this step is skipped, dateEntry keeps the DateTime.MinValue of new
                // DateTime(), and the CheckDate step below is skipped as well.
                errors.Add(HelperFormat.ParseDate(champs[(int)enentryLine.Date], new string[] { dateFormat }, out dateEntry));
            }
            if (errors.Fatal == 0 && dateEntry != DateTime.MinValue)
            {
                errors.AddRange(
                    CheckDate(isImport, dateEntry, obs, lineNumber)
                );
            }

            //Check Due Date
            DateTime dueDate = DateTime.MinValue;
            if (errors.Fatal == 0)
            {
                // dueDate starts as MinValue. CheckDueDate, which also receives dateEntry, runs
                // only when parsing produced another value.
                errors.Add(HelperFormat.ParseDate(champs[(int)enentryLine.DueDate], new string[] { dateFormat }, out dueDate));
            }
            if (errors.Fatal == 0 && dueDate != DateTime.MinValue)
            {
                errors.AddRange(
                    CheckDueDate(dueDate, dateEntry, lineNumber)
                );
            }

            //Amount
            if (errors.Fatal == 0)
            {
                // Leading zeros are removed first: 000000000012345 becomes 12345, and an all-zero
                // field becomes an empty string.
                errors.AddRange(
                    CheckAmount(champs[(int)enentryLine.Amount].TrimStart(new char[] { '0' }), 0, lineNumber)
                );
            }

            //JournalClosed
            if (errors.Fatal == 0)
            {
                // Uses the journal code and entry date gathered in the steps above.
                errors.AddRange(
                    CheckClosedJournal(isImport, obs, journal, dateEntry, lineNumber)
                );
            }
            // Check VoucherNumber
            if (errors.Fatal == 0)
            {
                // The voucher number and label are checked last, so their problems are reported
                // only for lines whose earlier fields passed.
                errors.AddRange(
                    CheckVoucherNumber(champs[(int)enentryLine.VoucherNumber], lineNumber)
                );
            }
            //Manual Purpose
            if (errors.Fatal == 0)
            {
                errors.AddRange(
                    CheckManualPurpose(champs[(int)enentryLine.ManuelPurpose], lineNumber)
                );
            }

            return errors;
        }

        /// <summary>
        /// Check exportability of the Current struct line
        /// </summary>
        /// <param name="line"></param>
        /// <param name="number"></param>
        /// <param name="isImport"></param>
        /// <param name="obs"></param>
        /// <returns></returns>
        private Errors CheckStructLine(string line, int number, bool isImport, OpenBS obs)
        {
            // The first two characters alone choose the layout. A line shorter than two
            // characters, or one with another tag, returns null and gets no checks; this covers
            // the DEBUT and FIN markers written by InternalExport.
            enLineType lineType;

            //Identify LineType
            if (line.Length > 1 && line.Substring(0, 2).Equals("ID"))
            {
                lineType = enLineType.Header;
            }
            else if (line.Length > 1 && line.Substring(0, 2).Equals("JR"))
            {
                lineType = enLineType.Journal;
            }
            else if (line.Length > 1 && line.Substring(0, 2).Equals("PC"))
            {
                lineType = enLineType.Compte;
            }
            else if (line.Length > 1 && line.Substring(0, 2).Equals("MV"))
            {
                lineType = enLineType.Ecriture;
            }
            else
            {
                return null;
            }

            int[] fieldsLength = null;

            switch (lineType)
            {
                case enLineType.Header:
                    fieldsLength = fieldsLengthHeader;
                    break;

                case enLineType.Compte:
                    fieldsLength = fieldsLengthCompte;
                    break;

                case enLineType.Journal:
                    fieldsLength = fieldsLengthJournal;
                    break;

                case enLineType.Ecriture:
                    fieldsLength = fieldsLengthEcriture;
                    break;
            }

            // The shared splitter is loaded with this layout's widths before splitting. Without
            // the Clear, the widths of the previous line would stay in front of the new ones.
            splitter.FieldsLength.Clear();
            splitter.FieldsLength.AddRange(fieldsLength);

            //Split data
            List<string> _champs = splitter.Split(line, true);

            Errors errors = new Errors();

            // Sends the split fields to the matching check. Only the header and entry checks
            // receive isImport and obs, which they pass on to the date, currency and
            // closed-journal checks.
            switch (lineType)
            {
                case enLineType.Header:
                    errors.AddRange(
                        CheckHeaderStructLine(_champs, number, isImport, obs)
                    );
                    break;

                case enLineType.Compte:
                    errors.AddRange(
                        CheckAccountStructLine(_champs, number)
                    );
                    break;

                case enLineType.Journal:
                    errors.AddRange(
                        CheckJournalStructLine(_champs, number)
                    );
                    break;

                case enLineType.Ecriture:
                    errors.AddRange(
                        CheckentryStructLine(_champs, number, isImport, obs)
                    );
                    break;
            }

            return errors;
        }

        #endregion

        #region Get Struct

        /// <summary>
        /// Header
        /// </summary>
        /// <param name="obs"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private Errors GetHeaderLine(OpenBS obs, out string line)
        {
            // The folder number is truncated and then padded to the 10-character FolderID width.
            string folderNumber = HelperFormat.TruncateRight(obs.Folder.Identity.FolderNumber, fieldsLengthHeader[(int)enHeaderLine.FolderID]);
            string dateDebut = obs.Folder.StartingDate.ToString(dateFormat);
            string dateFin = obs.Folder.EndingDate.ToString(dateFormat);

            line = "ID";

            line += folderNumber.PadRight(fieldsLengthHeader[(int)enHeaderLine.FolderID]);
            line += HelperFormat.TruncateRight(obs.Folder.Name, fieldsLengthHeader[(int)enHeaderLine.ReasonSocial]).PadRight(fieldsLengthHeader[(int)enHeaderLine.ReasonSocial]);
            // PadLeft(173) covers the 165-character gap plus the 8-digit start date, which places
            // the date at the end of that span. PadRight(277) then writes the end date first,
            // followed by the 269-character gap.
            line += dateDebut.PadLeft(173);
            line += dateFin.PadRight(277);
            line += obs.Folder.Currency.PadRight(3);

            // Always returns null: building the header records no error.
            return null;
        }

        /// <summary>
        /// journal
        /// </summary>
        /// <param name="journal"></param>
        /// <param name="obs"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private Errors GetJournalLine(Journal journal, OpenBS obs, out string line)
        {
            line = "JR";

            line += journal.Code.PadRight(JournalCodeSizeMax);
            // The label is truncated and then padded to 30 characters. With a code of at most
            // three characters, the type letter is the 36th character.
            line += HelperFormat.TruncateRight(journal.FullName, fieldsLengthJournal[(int)enJournalLine.JournalPurpose]).PadRight(fieldsLengthJournal[(int)enJournalLine.JournalPurpose]);

            // AN is written as "N", not as its parameter code "AN", because the Type
            // field is one character wide. Every type not listed here, including CA and
            // OD, is written as "D".
            if (journal.Type == EnumJournalTypes.AC)
            {
                line += "A";
            }
            else if (journal.Type == EnumJournalTypes.AN)
            {
                line += "N";
            }
            else if (journal.Type == EnumJournalTypes.VE)
            {
                line += "V";
            }
            else if (journal.Type == EnumJournalTypes.BQ)
            {
                line += "B";
            }
            else
            {
                line += "D";
            }

            return null;
        }

        /// <summary>
        /// Account
        /// </summary>
        /// <param name="account"></param>
        /// <param name="obs"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private Errors GetAccountLine(Account account, OpenBS obs, out string line)
        {
            line = "PC";

            // General is padded to 10 characters, so the type letter that follows is the 13th
            // character.
            line += account.General.PadRight(AccountSizeMax);

            // For example, an account of type Banque or Tiers is written as G.
            if (account.Type.Equals(EnumAccountTypes.Fournisseurs))
            {
                line += "F";
            }
            else if (account.Type.Equals(EnumAccountTypes.Clients))
            {
                line += "C";
            }
            else
            {
                line += "G";
            }

            // Eleven blanks fill the Padding field before the 40-character label.
            line += String.Empty.PadRight(fieldsLengthCompte[(int)enAccountLine.Padding]);
            line += HelperFormat.TruncateRight(account.FullName, fieldsLengthCompte[(int)enAccountLine.AccountPurpose]).PadRight(fieldsLengthCompte[(int)enAccountLine.AccountPurpose]);

            return null;
        }

        /// <summary>
        /// Entry
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="entryLine"></param>
        /// <param name="obs"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private Errors GetEntryLine(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            //Account joint
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            // A missing joint account or journal ends the method with a fatal error and leaves
            // line as an empty string. The account is checked first, so when both are missing only
            // the account is reported.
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

            // Label steps: optional ASCII conversion, optional capitals, then truncation to 50
            // characters using the method chosen by CutPurposeRight.
            string _purpose = entryLine.Purpose;

            if (ParamsFormat.Ascii)
            {
                _purpose = HelperFormat.ToASCII(_purpose);
            }

            if (ParamsFormat.CapitalLetters)
            {
                _purpose = HelperFormat.CapitalLetter(_purpose);
            }

            string purpose;
            if (ParamsFormat.CutPurposeRight)
            {
                purpose = HelperFormat.TruncateRight(_purpose, ManualPurposeSizeMax);
            }
            else
            {
                purpose = HelperFormat.TruncateLeft(_purpose, ManualPurposeSizeMax);
            }

            // Voucher number
            _purpose = entryLine.VoucherNumber;

            // _purpose is reused for the voucher number, which goes through the same ASCII and
            // capital steps and is cut to 16 characters according to CutVoucherRight.
            if (ParamsFormat.Ascii)
            {
                _purpose = HelperFormat.ToASCII(_purpose);
            }

            if (ParamsFormat.CapitalLetters)
            {
                _purpose = HelperFormat.CapitalLetter(_purpose);
            }

            string voucherNumber;
            if (ParamsFormat.CutVoucherRight)
            {
                voucherNumber = HelperFormat.TruncateRight(_purpose, VoucherNumberSizeMax);
            }
            else
            {
                voucherNumber = HelperFormat.TruncateLeft(_purpose, VoucherNumberSizeMax);
            }

            // Sens
            string montant;
            string montantSens;
            // A non-zero credit is written as C; otherwise the debit is written as D, even when it
            // is zero. The value is multiplied by 100 and cast to long, which drops further
            // decimals: 123.456 becomes 12345, written as 000000000012345.
            if (entryLine.HostAmount.Credit != 0)
            {
                montant = ((long)(entryLine.HostAmount.Credit * 100)).ToString();
                montantSens = "C";
            }
            else
            {
                montant = ((long)(entryLine.HostAmount.Debit * 100)).ToString();
                montantSens = "D";
            }

            //Check due, a couple of due is not possible
            string dueDateStr = string.Empty.PadRight(8);
            // Eight blanks are kept unless the line has exactly one due and IsDuesExportable
            // accepts it, because the format has only one due date field.
            if (entryLine.Dues.Count == 1 && IsDuesExportable(entry.Year, entry.Month, entryLine))
            {
                dueDateStr = entryLine.Dues[0].Date.ToString(dateFormat);
            }

            // Column order must follow fieldsLengthEcriture. The three date parts fill the
            // 8-character Date field, and the blank strings of 1, 32 and 61 characters are
            // Padding1, Padding2 and Padding3.
            line = "MV";

            line += account.General.PadRight(AccountSizeMax);
            line += entry.Year.ToString("0000");
            line += entry.Month.ToString("00");
            line += entryLine.Day.ToString("00");
            line += journal.Code.PadRight(JournalCodeSizeMax);
            line += string.Empty.PadRight(1);
            line += voucherNumber.PadRight(VoucherNumberSizeMax);
            line += string.Empty.PadRight(32);
            line += purpose.PadRight(ManualPurposeSizeMax);

            line += montantSens;
            // Zero-padded on the left to the 15-character Amount field.
            line += montant.PadLeft(15, '0');
            line += string.Empty.PadRight(61);
            line += dueDateStr;

            // errors is empty unless a joint lookup failed above.
            return errors;
        }

        #endregion

        #region Import Struct

        /// <summary>
        /// Account
        /// </summary>
        /// <param name="obs"></param>
        /// <param name="line"></param>
        private Errors ImportLineCompte(OpenBS obs, string line)
        {
            splitter.FieldsLength.Clear();
            // The splitter is loaded with the PC widths because the previous line may have used
            // another layout.
            splitter.FieldsLength.AddRange(fieldsLengthCompte);

            List<string> _champs = splitter.Split(line, true);

            Account account = new Account();
            account.FormatGuid = Guid;
            // Only the number and label are taken; the type letter in the file is not read, and
            // Auxiliary is set to an empty string.
            account.General = _champs[(int)enAccountLine.Account];
            account.Auxiliary = string.Empty;
            account.FullName = _champs[(int)enAccountLine.AccountPurpose];

            obs.AddAccount(account);
            // No field is checked here and the method returns null. Field checks for PC lines are
            // in CheckAccountStructLine, which the check-for-import pass uses.
            return null;
        }

        /// <summary>
        /// Journal
        /// </summary>
        /// <param name="obs"></param>
        /// <param name="line"></param>
        private Errors ImportLineJournal(OpenBS obs, string line)
        {
            splitter.FieldsLength.Clear();
            splitter.FieldsLength.AddRange(fieldsLengthJournal);

            List<string> _champs = splitter.Split(line, true);

            Journal journal = new Journal();
            journal.FormatGuid = Guid;
            // The code and label are taken; the one-letter type field is not read.
            journal.Code = _champs[(int)enJournalLine.JournalCode];
            journal.FullName = _champs[(int)enJournalLine.JournalPurpose];

            obs.AddJournal(journal);
            return null;
        }

        /// <summary>
        /// Entry lines
        /// </summary>
        /// <param name="obs"></param>
        /// <param name="sr"></param>
        /// <param name="line"></param>
        /// <param name="lineNumber"></param>
        /// <param name="ctrl"></param>
        private Errors ImportLinesEcriture(OpenBS obs, StreamReader sr, string line, int lineNumber, object ctrl)
        {
            Errors errors = new Errors();

            // One MV line is imported per call; the caller reads the next line, whatever its prefix.
            if (!string.IsNullOrEmpty(line) && line.Substring(0, 2) == "MV")
            {
                splitter.FieldsLength.Clear();
                // The splitter is loaded with the MV widths before the line is cut.
                splitter.FieldsLength.AddRange(fieldsLengthEcriture);

                List<string> _champs = splitter.Split(line, true);

                errors.LineNumber = lineNumber;
                errors.LineContent = line;

                EntryLine entryLine = new EntryLine(lineNumber);
                entryLine.FormatGuid = Guid;
                // The journal and account are registered by code with an unknown type through the
                // AddJournal and AddAccount overloads. The returned journal supplies the code used
                // for grouping, and the returned account is stored on the line.
                Journal journal = obs.AddJournal(_champs[(int)enentryLine.Journal], Guid, "", EnumJournalTypes.Inconnu);
                entryLine.Account = obs.AddAccount(_champs[(int)enentryLine.Account], "", Guid, "", EnumAccountTypes.Inconnu);
                DateTime dateEntry = new DateTime();
                // A date parse error is recorded, but the line is still imported using whatever
                // value dateEntry holds.
                errors.Add(HelperFormat.ParseDate(_champs[(int)enentryLine.Date], new string[] { dateFormat }, out dateEntry));

                // The label and voucher number are stored as split, then optionally converted to
                // ASCII and capitals, as on export but without truncation.
                entryLine.Purpose = _champs[(int)enentryLine.ManuelPurpose];
                entryLine.VoucherNumber = _champs[(int)enentryLine.VoucherNumber];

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

                // Only the day is stored on the line; the year and month are kept on the Entry
                // chosen below.
                entryLine.Day = dateEntry.Day;

                Amount amount = new Amount();
                amount.Debit = amount.Credit = 0;
                // Any Sens other than exactly C, including a blank, is read as a debit. The digits
                // are in hundredths: 000000000012345 trims to 12345 and becomes 123.45.
                if (_champs[(int)enentryLine.Sens].Equals("C"))
                {
                    amount.Credit = HelperFormat.ParseDecimal(_champs[(int)enentryLine.Amount].TrimStart(new char[] { '0' }), Nfi) / 100;
                }
                else
                {
                    amount.Debit = HelperFormat.ParseDecimal(_champs[(int)enentryLine.Amount].TrimStart(new char[] { '0' }), Nfi) / 100;
                }
                amount.Currency = obs.Folder.Currency;
                // The same amount is used as both the host amount and the voucher amount, in the
                // folder currency.
                entryLine.HostAmount = entryLine.VoucherAmount = amount;
                // The due date field, blank when the line has none, gives the line's single due.
                DateTime dueDate;
                // A due is added only when parsing returned no error and gave a value other than
                // MinValue; its amount is the line's amount.
                if (HelperFormat.ParseDate(_champs[(int)enentryLine.DueDate], new string[] { dateFormat }, out dueDate) == null && dueDate != DateTime.MinValue)
                    entryLine.Dues.Add(new Due(dueDate, amount));
                // Lines are grouped into one Entry per month, year and journal code. A new Entry
                // is created and counted in InNbEntries only when GetEntry finds none.
                Entry entry = obs.GetEntry(dateEntry.Month, dateEntry.Year, journal.Code, Guid);
                if (entry == null)
                {
                    entry = new Entry();
                    entry.FormatGuid = Guid;
                    entry.Journal = journal;
                    entry.Month = dateEntry.Month;
                    entry.Year = dateEntry.Year;
                    obs.AddEntry(entry);
                    obs.InNbEntries++;
                }

                // Every imported MV line is added to its entry and counted in InNbEntryLines.
                entry.EntriesLines.Add(entryLine);
                obs.InNbEntryLines++;
            }

            return errors;
        }

        #endregion

        #region Check an Export

        /// <summary>
        /// Check Export Validity
        /// </summary>
        /// <param name="streamReader"></param>
        /// <param name="obs"></param>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            // Progress is measured in bytes: the maximum is the stream length, and each step
            // reports BaseStream.Position, which follows the reader's buffered reads rather than
            // the exact end of the current line.
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                // Line numbers start at 1 and count empty lines too, so reported numbers match the
                // file.
                lineNumber++;

                errors.LineNumber = lineNumber;
                errors.LineContent = line;

                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (!string.IsNullOrEmpty(line))
                {
                    // Empty lines are skipped. Every other line goes to CheckStructLine with
                    // isImport true, and lines with unknown tags are ignored there.
                    errors.AddRange(CheckStructLine(line, lineNumber, true, obs));
                }
            }

            return errors;
        }

        /// <summary>
        /// Export file imports
        /// </summary>
        /// <param name="streamReader"></param>
        /// <param name="obs"></param>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                lineNumber++;

                errors.LineNumber = lineNumber;
                errors.LineContent = line;

                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (!string.IsNullOrEmpty(line))
                {
                    // ID header lines and unrecognised tags are skipped, so import creates only
                    // journals, accounts and entries and does not read the header's folder data.
                    if (line.Length > 1 && line.Substring(0, 2).Equals("JR"))
                    {
                        errors.AddRange(ImportLineJournal(obs, line));
                    }
                    else if (line.Length > 1 && line.Substring(0, 2).Equals("PC"))
                    {
                        errors.AddRange(ImportLineCompte(obs, line));
                    }
                    else if (line.Length > 1 && line.Substring(0, 2) == "MV")
                    {
                        errors.AddRange(ImportLinesEcriture(obs, streamReader, line, lineNumber, ctrl));
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Check Export Validity
        /// </summary>
        /// <param name="obs"></param>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            string line = "";
            int lineNumber = 0;

            //Compte les écritures à exporter pour la barre de progression
            long total = 0;
            // A first pass counts the exportable entries so that the progress maximum is known.
            // The same IsEntryExportable test is applied again in the entry loop.
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    total++;
                }
            }

            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, (int)total);
            long n = 0;

            //Entête
            lineNumber++;
            // The header is generated and then split again by CheckStructLine with isImport false,
            // so export validation uses the same field checks as import.
            GetHeaderLine(obs, out line);
            errors.LineNumber = lineNumber;
            errors.LineContent = line;
            errors.AddRange(CheckStructLine(line, 0, false, obs));

            //Comptes
            foreach (Account account in obs.Data.Accounts)
            {
                // Only accounts tagged with this format's Guid are generated and checked; the
                // journal loop below uses the same filter.
                if (account.FormatGuid == Guid)
                {
                    lineNumber++;
                    GetAccountLine(account, obs, out line);
                    errors.LineNumber = lineNumber;
                    errors.LineContent = line;
                    errors.AddRange(CheckStructLine(line, lineNumber, false, obs));
                }
            }

            //Supports
            foreach (Journal journal in obs.Data.Journals)
            {
                if (journal.FormatGuid == Guid)
                {
                    lineNumber++;
                    GetJournalLine(journal, obs, out line);
                    errors.LineNumber = lineNumber;
                    errors.LineContent = line;
                    errors.AddRange(CheckStructLine(line, lineNumber, false, obs));
                }
            }

            // Entry lines are generated only when the header, accounts and journals produced no
            // fatal error.
            if (errors.Fatal == 0)
            {
                //Ecritures
                foreach (Entry entry in obs.Document.Entries)
                {
                    if (IsEntryExportable(entry, obs))
                    {
                        HelperProgress.SetValue(ctrl, (int)n++);

                        // OutNbEntries and OutNbEntryLines are incremented in this check pass;
                        // InternalExport does not change them.
                        obs.OutNbEntries++;
                        foreach (EntryLine entryLine in entry.EntriesLines)
                        {
                            if (IsEntryLineExportable(entryLine, obs))
                            {
                                lineNumber++;
                                GetEntryLine(entry, entryLine, obs, out line);
                                errors.LineNumber = lineNumber;
                                errors.LineContent = line;
                                errors.AddRange(CheckStructLine(line, lineNumber, false, obs));
                                if (Due)
                                {
                                    // Due is set to true in the constructor, so CheckDues runs for
                                    // each exported line, in addition to writing the single due
                                    // date field in GetEntryLine.
                                    errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, lineNumber));
                                }
                                obs.OutNbEntryLines++;
                            }
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Export
        /// </summary>
        /// <param name="streamWriter"></param>
        /// <param name="obs"></param>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            int lineNumber = 0;
            string line = "";

            //Compte les écritures à exporter pour la barre de progression
            long total = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                // Same counting pass as in InternalCheckForExport, used only for the progress
                // maximum.
                if (IsEntryExportable(entry, obs))
                {
                    total++;
                }
            }

            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, (int)total);
            long n = 0;

            // The file is framed by DEBUT and FIN lines. CheckStructLine and InternalImport ignore
            // both because neither starts with a known tag.
            streamWriter.WriteLine("DEBUT");

            //header
            lineNumber++;
            // Lines are written in this order: the header, then journals, then accounts, then
            // entry lines.
            GetHeaderLine(obs, out line);
            errors.LineNumber = lineNumber;
            errors.LineContent = line;
            lineNumber++;
            streamWriter.WriteLine(line);

            //Supports
            foreach (Journal journal in obs.Data.Journals)
            {
                // Uses the same Guid filter as the check pass, so the written lines match the
                // validated ones.
                if (journal.FormatGuid == Guid)
                {
                    lineNumber++;
                    GetJournalLine(journal, obs, out line);
                    errors.LineNumber = lineNumber;
                    errors.LineContent = line;
                    streamWriter.WriteLine(line);
                }
            }

            //Comptes
            foreach (Account account in obs.Data.Accounts)
            {
                if (account.FormatGuid == Guid)
                {
                    lineNumber++;
                    GetAccountLine(account, obs, out line);
                    errors.LineNumber = lineNumber;
                    errors.LineContent = line;
                    streamWriter.WriteLine(line);
                }
            }

            //Ecritures
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, (int)n++);

                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineNumber++;
                            // Each exportable line of each exportable entry becomes one MV line
                            // laid out as in GetEntryLine.
                            GetEntryLine(entry, entryLine, obs, out line);
                            errors.LineNumber = lineNumber;
                            errors.LineContent = line;
                            streamWriter.WriteLine(line);
                        }
                    }
                }
            }

            // Written after all entries, closing the frame opened by DEBUT.
            streamWriter.WriteLine("FIN");

            // errors carries only the LineNumber and LineContent of the last line written; this
            // method adds no error to it.
            return errors;
        }
        #endregion
    }
}
