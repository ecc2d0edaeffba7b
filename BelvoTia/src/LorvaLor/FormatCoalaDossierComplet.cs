/*
 * Reads and writes a space-separated COALA text file into and out of an OpenBS store. The file has
 * three sections: PLAN COMPTABLE for accounts, JOURNAUX for journals and ECRITURES for entry
 * lines. Import has a check method and an import method that walk the file with the same header
 * state machine and read fields at the positions given by the private enums. Export writes the
 * account and journal sections, then one line per exportable entry line built by
 * GetLineFromDocument; InternalCheckForExport validates those same lines by parsing them back
 * through CheckEcriture. A single StringSplitter, configured in the constructor, is shared by
 * every parse method.
 */
namespace BelvoTia.LorvaLor
{
    using BelvoTia.OpenBSBase.OBS;
    using BelvoTia.OpenBSBase.OBSFormats;
    using BelvoTia.OpenBSBase.OBSError;
    using BelvoTia.OpenBSBase.OBSMetier;
    using BelvoTia.OpenBSBase.OBSTools;
    using BelvoTia.OpenBSResources;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
	using System.Runtime.InteropServices;

    [Guid("4B79BE3C-7A91-4289-9EF1-AF8FE18C9D9A")]
    public class FormatCoalaDossierComplet : FormatRS
    {
        /// <summary>
        /// Configured once in the constructor and reused for every line; each Split result is
        /// indexed with the private position enums.
        /// </summary>
        private StringSplitter splitter;

        /// <summary>
        /// Sets the format's capabilities and limits on the base class, then its editable
        /// ParamsFormat values, then the splitter. GetLineFromDocument reads ManualPurposeSizeMax
        /// (40) and VoucherNumberSizeMax (10) from here to truncate purpose and voucher on export.
        /// </summary>
        public FormatCoalaDossierComplet()
        {
            // The same value as the class attribute. Accounts, journals and entries created on
            // import are tagged with it, and export writes back only the accounts and journals
            // whose FormatGuid equals it.
            base.Guid = new Guid("4B79BE3C-7A91-4289-9EF1-AF8FE18C9D9A");
            base.FormatVersion = "1.0.2";
            base.FormatName = "COALA - Comptabilité - Dossier complet";
            base.FormatShortName = "COALA";
            base.FormatHelpName = "CoalaDossier";
            base.Logiciel = "COALA - Comptabilité - Dossier complet";
            base.LogicielVersion = "1.0";
            base.Active = true;
            base.Importable = true;
            base.Exportable = true;
            base.AccountingYear = false;
            base.FolderNumber = false;
            // French number formatting uses a comma as the decimal separator, so amounts look like
            // "1234,50". This agrees with DecimalSeparatorImport/Export set to Virgule.
            base.Nfi = new CultureInfo("fr-FR", false).NumberFormat;
            // Exactly two decimals matches the "F" format used on export, which writes two digits
            // under fr-FR, for example 1234,50.
            base.DecimalSeparator = true;
            base.DecimalNumberMin = 2;
            base.DecimalNumberMax = 2;
            base.AmountNeeded = false;
            base.AmountSizeMax = 12;
            base.AccountCapitalLetters = false;
            base.Centralizator = true;
            base.Auxiliary = false;
            base.FixedGeneral = true;
            base.FixedAuxiliary = true;
            base.AccountSizeMin = 1;
            base.AccountSizeMax = 11;
            base.AuxiliarySizeMin = 0;
            base.AuxiliarySizeMax = 0;
            base.AuxiliaryOnLetters = false;
            base.AuxiliaryOnMaxSize = false;
            base.JournalCapitalLetters = false;
            base.JournalCodeSizeMin = 2;
            base.JournalCodeSizeMax = 8;
            base.ProfitCenter = false;
            base.FixedProfitCenterAxis = false;
            base.ProfitCenterAxisMax = 0;
            base.ProfitCenterAxisSizeMin = 0;
            base.ProfitCenterAxisSizeMax = 0;
            base.VoucherNumberNeeded = false;
            base.VoucherNumberSizeMin = 0;
            base.VoucherNumberSizeMax = 10;
            base.ManualPurposeNeeded = false;
            base.ManualPurposeSizeMin = 0;
            base.ManualPurposeSizeMax = 40;
            base.MultiCurrency = false;
            base.HostAmountNeeded = false;
            base.Due = false;
            base.MultiDue = false;
            base.FileExtensionImport = "txt";
            base.FileExtensionExport = "txt";
            base.DefaultFileNameImport = string.Empty;
            base.DefaultFileNameExport = string.Empty;

            // The three lists are cleared before being filled, so a new instance holds only the
            // defaults added below, whatever the base constructor put in them.
            base.ParamsFormat.AccountsParams.Clear();
            base.ParamsFormat.JournalsParams.Clear();
            base.ParamsFormat.Centralizators.Clear();
            base.ParamsFormat.Centralizator = true;
            base.ParamsFormat.Auxiliary = false;

            base.ParamsFormat.AuxiliaryLength = 0;
            base.ParamsFormat.DecimalNumber = 2;
            base.ParamsFormat.FixedProfitCenterAxis = false;
            base.ParamsFormat.FixedGeneral = true;
            base.ParamsFormat.FixedAuxiliary = false;
            base.ParamsFormat.GeneralLength = 10;
            base.ParamsFormat.ProfitCenterAxisLength = 8;
            base.ParamsFormat.JournalCodeLength = 2;
            base.ParamsFormat.CutPurposeRight = true;
            base.ParamsFormat.CutVoucherRight = false;
            base.ParamsFormat.CapitalLetters = false;
            base.ParamsFormat.Ascii = false;
            base.ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;
            base.ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Virgule;

            // These default journal codes are separate from the single-letter type column of the
            // JOURNAUX section; ConverType and ExportJournaux handle that column without
            // consulting this list.
            base.ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.Capitaux));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("2", EnumAccountTypes.Immobilisations));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("3", EnumAccountTypes.Stocks));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("4", EnumAccountTypes.Tiers));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("40", EnumAccountTypes.Fournisseurs));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("42", EnumAccountTypes.Personnel));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("5", EnumAccountTypes.Financiers));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("51", EnumAccountTypes.Banque));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("53", EnumAccountTypes.Caisse));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("6", EnumAccountTypes.Charges));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("7", EnumAccountTypes.Produits));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("8", EnumAccountTypes.Speciaux));
            // Fields are separated by single spaces rather than fixed widths. The double quote
            // registered here is the character export wraps around voucher and purpose, after
            // replacing any quote inside them with a space.
            this.splitter = new StringSplitter();
            this.splitter.FixedLength = false;
            this.splitter.SpecialChars.Add('"');
            this.splitter.SplitChars = " ";
        }

        /// <summary>
        /// Returns a fresh instance with the default parameters and its own splitter, not a copy of
        /// this instance's current settings.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatCoalaDossierComplet();
        }

        /// <summary>
        /// Unknown or unexpected codes, including null, fall through to OD instead of
        /// Inconnu.
        /// </summary>
        private EnumJournalTypes ConverType(string stringType)
        {
            // The initial Inconnu is never returned: A and V return from inside the switch, and
            // every other value reaches the final OD. The match is case-sensitive, so "a" gives
            // OD.
            EnumJournalTypes eNULL_TYPE = EnumJournalTypes.Inconnu;
            switch (stringType)
            {
                case "A":
                    eNULL_TYPE = EnumJournalTypes.AC;
                    return eNULL_TYPE;

                case "V":
                    eNULL_TYPE = EnumJournalTypes.VE;
                    return eNULL_TYPE;
            }
            return EnumJournalTypes.OD;
        }

        /// <summary>
        /// Validates the type letter of a JOURNAUX line. Every failure is fatal with code EType,
        /// and success returns null.
        /// </summary>
        private Error CheckType(string type, int lineNumber)
        {
            bool fatal = true;
            EnumErrors errorCode = EnumErrors.EType;
            string textError = Resource.TypeInvalid;
            string lineData = Resource.Type + " : " + type;
            if (string.IsNullOrEmpty(type))
            {
                // With no value to show, the displayed data becomes the Null resource text instead
                // of the empty type.
                lineData = Resource.Type + " : " + Resource.Null;
                return new Error(fatal, errorCode, textError, lineData, lineNumber, "");
            }
            // The length is tested before the letter, so a value such as "AV" fails here. The
            // comparisons below are case-sensitive, so "a" is rejected.
            if (type.Length != 1)
            {
                return new Error(fatal, errorCode, textError, lineData, lineNumber, "");
            }
            // The accepted type letters are A, V, T, O, C, P and B. ConverType maps only A and V
            // specifically; every other accepted letter becomes OD.
            if (((((type != "A") && (type != "V")) && ((type != "T") && (type != "O"))) && (type != "C")) && ((type != "P") && (type != "B")))
            {
                return new Error(fatal, errorCode, textError, lineData, lineNumber, "");
            }
            return null;
        }

        private Error CheckMemo(string memo, int lineNumber)
        {
            // An empty memo or one of up to four characters passes with null. A longer one, for
            // example "ABCDE", only gives a non-fatal EMemo warning, so the account line is still
            // accepted.
            if ((string.IsNullOrEmpty(memo) || (memo.Length <= 4)))
            {
                return null;
            }
            return new Error(false, EnumErrors.EMemo, Resource.MemoNotValid, Resource.Memo + " : " + memo, lineNumber, "");
        }

        /// <summary>
        /// Validates one ECRITURES line, both during import checking (import true) and during
        /// export checking on a line made by GetLineFromDocument. Each step runs only while no
        /// fatal error has been collected, so the first fatal field stops later checks while
        /// warnings keep accumulating. The line must give at least the seven words from Date to
        /// Amount; Currency and Lettrage are read only when present.
        /// </summary>
        private Errors CheckEcriture(string line, bool import, OpenBS obs, int lineNumber)
        {
            // Date;JournalCode;Account;VoucherNumber;Libelle;Sens;Amount;Currency;Lettrage            
            Errors errors = new Errors();
            List<string> words = this.splitter.Split(line, true);
            // The journal is checked before the date because CheckClosedJournal needs both the
            // journal and the parsed date.
            Journal journal = new Journal();
            if (errors.Fatal == 0)
            {
                journal.Code = words[(int)CheckEcritureType.JournalCode];
                errors.AddRange(base.CheckJournal(journal, false, lineNumber));
            }
            if (errors.Fatal == 0)
            {
                DateTime date;
                // Only the dd/MM/yyyy pattern is accepted. The range check and the closed-journal
                // check run only if parsing added no fatal error.
                errors.Add(HelperFormat.ParseDate(words[(int)CheckEcritureType.Date], new string[] { "dd/MM/yyyy" }, out date));
                if (errors.Fatal == 0)
                {
                    errors.AddRange(base.CheckDate(import, date, obs, lineNumber));
                }
                if (errors.Fatal == 0)
                {
                    errors.AddRange(base.CheckClosedJournal(import, obs, journal, date, lineNumber));
                }
            }
            if (errors.Fatal == 0)
            {
                Account account = new Account();
                account.General = words[(int)CheckEcritureType.Account];
                errors.AddRange(base.CheckAccount(account, false, lineNumber));
            }
            if (errors.Fatal == 0)
            {
                errors.AddRange(base.CheckVoucherNumber(words[(int)CheckEcritureType.VoucherNumber], lineNumber));
            }
            if (errors.Fatal == 0)
            {
                errors.AddRange(base.CheckManualPurpose(words[(int)CheckEcritureType.Libelle], lineNumber));
            }
            if (errors.Fatal == 0)
            {
                // C and D are the letters ImportEcriture and GetLineFromDocument use;
                // ImportEcriture treats any value other than C as a debit.
                errors.AddRange(this.CheckSens(words[(int)CheckEcritureType.Sens], "C", "D", lineNumber));
            }
            if (errors.Fatal == 0)
            {
                errors.AddRange(base.CheckAmount(words[(int)CheckEcritureType.Amount], 0, lineNumber));
            }
            // 7 < Count means index 7 (Currency) exists, and 8 < Count below means index 8
            // (Lettrage) exists. Export writes the currency letter on every line but the applying
            // code only when it is set.
            if ((errors.Fatal == 0) && (7 < words.Count))
            {
                errors.AddRange(base.CheckCurrency(words[(int)CheckEcritureType.Currency], 1, lineNumber));
            }
            if ((errors.Fatal == 0) && (8 < words.Count))
            {
                errors.AddRange(base.CheckApplyingCode(words[(int)CheckEcritureType.Lettrage], lineNumber));
            }
            return errors;
        }

        /// <summary>
        /// Validates one PLAN COMPTABLE line of three words. The account number and label go
        /// together through the inherited account check, and the memo is checked only when that
        /// check produced no fatal error.
        /// </summary>
        private Errors CheckPlanComptable(string line, int lineNumber)
        {
            // Account;Memo;Libelle
            Errors errors = new Errors();
            List<string> words = this.splitter.Split(line, true);
            Account account = new Account();
            account.General = words[(int)CheckPlanComptableType.Account];
            account.FullName = words[(int)CheckPlanComptableType.Libelle];
            errors.AddRange(base.CheckAccount(account, true, lineNumber));
            if (errors.Fatal == 0)
            {
                errors.Add(this.CheckMemo(words[(int)CheckPlanComptableType.Memo], lineNumber));
            }
            return errors;
        }

        /// <summary>
        /// This private overload takes the raw line, while base.CheckJournal takes a Journal
        /// object. The type letter is checked only when the code and label passed without a fatal
        /// error.
        /// </summary>
        private Errors CheckJournal(string line, int lineNumber)
        {
            // JournalCode;Libelle;Type
            Errors errors = new Errors();
            List<string> words = this.splitter.Split(line, true);
            Journal journal = new Journal();
            journal.Code = words[(int)CheckJournalType.JournalCode];
            journal.FullName = words[(int)CheckJournalType.Libelle];
            errors.AddRange(base.CheckJournal(journal, true, lineNumber));
            if (errors.Fatal == 0)
            {
                errors.Add(this.CheckType(words[(int)CheckJournalType.Type], lineNumber));
            }
            return errors;
        }

        private Errors ImportAccount(string line, OpenBS obs)
        {
            // Account;Memo;Libelle
            List<string> words = this.splitter.Split(line, true);
            // The account gets this format's Guid and the type Inconnu. The memo word is checked
            // by CheckMemo but not stored, and the method always returns null.
            obs.AddAccount(words[(int)CheckPlanComptableType.Account], "", base.Guid, words[(int)CheckPlanComptableType.Libelle], EnumAccountTypes.Inconnu);
            return null;
        }

        private Errors ImportJournal(string line, OpenBS obs)
        {
            // JournalCode;Libelle;Type
            List<string> words = this.splitter.Split(line, true);
            // The type goes through ConverType, so of the seven letters CheckType accepts, only A
            // and V keep a specific type and the other five become OD.
            obs.AddJournal(words[(int)CheckJournalType.JournalCode], base.Guid, words[(int)CheckJournalType.Libelle], this.ConverType(words[(int)CheckJournalType.Type]));
            return null;
        }

        /// <summary>
        /// Turns one ECRITURES line into an EntryLine and files it under the Entry for its journal,
        /// month and year, creating that Entry on first use. The account and journal come from
        /// AddAccount and AddJournal with empty labels and the Inconnu type. Date errors are
        /// reported by CheckEcriture, not here: the ParseDate result below is discarded.
        /// </summary>
        private Errors ImportEcriture(string line, OpenBS obs, int lineNumber)
        {
            // Date;JournalCode;Account;VoucherNumber;Libelle;Sens;Amount;Currency;Lettrage
            List<string> words = this.splitter.Split(line, true);
            EntryLine entryLine = new EntryLine(lineNumber);
            entryLine.FormatGuid = base.Guid;
            entryLine.Account = obs.AddAccount(words[(int)CheckEcritureType.Account], "", Guid, "", EnumAccountTypes.Inconnu);
            DateTime dateTime = DateTime.MinValue;
            HelperFormat.ParseDate(words[(int)CheckEcritureType.Date], new string[] { "dd/MM/yyyy" }, out dateTime);
            entryLine.Purpose = words[(int)CheckEcritureType.Libelle];
            entryLine.VoucherNumber = words[(int)CheckEcritureType.VoucherNumber];
            // ASCII conversion runs before capitalisation, the same order GetLineFromDocument uses
            // on export.
            if (base.ParamsFormat.Ascii)
            {
                entryLine.Purpose = HelperFormat.ToASCII(entryLine.Purpose);
                entryLine.VoucherNumber = HelperFormat.ToASCII(entryLine.VoucherNumber);
            }
            if (base.ParamsFormat.CapitalLetters)
            {
                entryLine.Purpose = HelperFormat.CapitalLetter(entryLine.Purpose);
                entryLine.VoucherNumber = HelperFormat.CapitalLetter(entryLine.VoucherNumber);
            }
            // Only the day is stored on the line. Month and year belong to the Entry chosen below,
            // and GetLineFromDocument rebuilds the full date from both.
            entryLine.Day = dateTime.Day;
            // The applying code is null rather than empty when there is no ninth word, so
            // GetLineFromDocument later writes no Lettrage field for this line.
            entryLine.ApplyingCode = (8 < words.Count) ? words[(int)CheckEcritureType.Lettrage] : null;
            Amount amount = new Amount();
            // An exact, case-sensitive C puts the amount in Credit; any other value, D included,
            // puts it in Debit. The amount is parsed with the French format, so 1234,50 gives
            // 1234.50.
            if (words[(int)CheckEcritureType.Sens] == "C")
            {
                amount.Credit = HelperFormat.ParseDecimal(words[(int)CheckEcritureType.Amount], Nfi);
            }
            else
            {
                amount.Debit = HelperFormat.ParseDecimal(words[(int)CheckEcritureType.Amount], Nfi);
            }
            // The letter F maps to FRF and E to EUR; any other letter, or no currency word, falls
            // back to the folder currency. With an EUR folder, E gives EUR, so the amount becomes
            // both the host and the voucher amount. F gives FRF, so only the voucher amount is set
            // and HostAmount is left as it was.
            string currency = (7 < words.Count) ? words[(int)CheckEcritureType.Currency] : string.Empty;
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
                entryLine.HostAmount = amount;
                entryLine.VoucherAmount = amount;
            }
            else
            {
                amount.Currency = currency;
                entryLine.VoucherAmount = amount;
            }
            // Lines with the same journal code in the same month and year share one Entry. For
            // example, two V lines dated on different days of one month give one entry with two
            // lines, and InNbEntries grows only for the first.
            Journal journal = obs.AddJournal(words[(int)CheckEcritureType.JournalCode], base.Guid, "", EnumJournalTypes.Inconnu);
            Entry entry = obs.GetEntry(dateTime.Month, dateTime.Year, journal.Code, base.Guid);
            if (entry == null)
            {
                entry = new Entry
                {
                    FormatGuid = base.Guid,
                    Journal = journal,
                    Month = dateTime.Month,
                    Year = dateTime.Year
                };
                obs.AddEntry(entry);
                obs.InNbEntries++;
            }
            entry.EntriesLines.Add(entryLine);
            obs.InNbEntryLines++;
            return null;
        }

        /// <summary>
        /// Builds one ECRITURES line in the word order that CheckEcriture and ImportEcriture read.
        /// The account and journal are replaced by their joints under the folder's Format1To2
        /// mapping; if either joint is missing, the method returns one fatal error and leaves line
        /// empty. Only the host amount is written.
        /// </summary>
        private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;
            decimal amount = new decimal();
            string currency = "EUR";
            char sens = '\0';
            Account accountJoint = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            Journal journalJoint = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            if (accountJoint == null)
            {
                errors.Add(new Error(true, EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, ""));
                return errors;
            }
            if (journalJoint == null)
            {
                errors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, ""));
                return errors;
            }
            // The day comes from the line and the month and year from the entry, matching how
            // ImportEcriture split them. The leading tab matches the tab that export puts before
            // account and journal lines.
            DateTime dateTime = new DateTime(entry.Year, entry.Month, entryLine.Day);
            line = "\t";
            // The year is written with four digits, matching the dd/MM/yyyy pattern read on import.
            line += dateTime.ToString("dd/MM/yyyy");
            line += " ";
            line += journalJoint.Code;
            line += " ";
            line += accountJoint.General;
            line += " ";
            string voucherToExport;
            string stringToExport;
            string text = entryLine.Purpose;
            if (base.ParamsFormat.Ascii)
            {
                text = HelperFormat.ToASCII(text);
            }
            if (base.ParamsFormat.CapitalLetters)
            {
                text = HelperFormat.CapitalLetter(text);
            }
            // The purpose is cut to ManualPurposeSizeMax (40): TruncateRight when CutPurposeRight
            // is set, TruncateLeft otherwise.
            if (base.ParamsFormat.CutPurposeRight)
            {
                stringToExport = HelperFormat.TruncateRight(text, base.ManualPurposeSizeMax);
            }
            else
            {
                stringToExport = HelperFormat.TruncateLeft(text, base.ManualPurposeSizeMax);
            }
            text = entryLine.VoucherNumber;
            if (base.ParamsFormat.Ascii)
            {
                text = HelperFormat.ToASCII(text);
            }
            if (base.ParamsFormat.CapitalLetters)
            {
                text = HelperFormat.CapitalLetter(text);
            }
            // The test here is the reverse of the purpose test: with CutVoucherRight false, which
            // is the default, the voucher goes through TruncateLeft to VoucherNumberSizeMax (10).
            if (!base.ParamsFormat.CutVoucherRight)
            {
                voucherToExport = HelperFormat.TruncateLeft(text, base.VoucherNumberSizeMax);
            }
            else
            {
                voucherToExport = HelperFormat.TruncateRight(text, base.VoucherNumberSizeMax);
            }
            // The voucher and then the purpose are written, each in double quotes, with any inner
            // quote replaced by a space, so the only quotes on the line are the delimiters added
            // here. For example, voucher F"12 is written as "F 12".
            line = line + "\"" + voucherToExport.Replace('"', ' ') + "\"";
            line += " ";
            line = line + "\"" + stringToExport.Replace('"', ' ') + "\"";
            line += " ";
            // A nonzero credit is written as C with that amount; otherwise the debit is written as
            // D. A line whose credit and debit are both zero therefore exports as D 0,00. With
            // fr-FR and "F", a debit of 1234.5 is written 1234,50, with no group separators.
            if (entryLine.HostAmount.Credit != decimal.Zero)
            {
                amount = entryLine.HostAmount.Credit;
                sens = "C".ToCharArray()[0];
            }
            else
            {
                amount = entryLine.HostAmount.Debit;
                sens = "D".ToCharArray()[0];
            }
            currency = entryLine.HostAmount.Currency;
            line = line + sens.ToString();
            line += " ";
            line += amount.ToString("F", Nfi);
            line += " ";
            // Only the first letter of the host currency is written. EUR gives E and FRF gives F,
            // which ImportEcriture maps back. Any other currency, USD for instance, gives U, which
            // reads back as the folder currency.
            line = line + currency[0].ToString();
            if (entryLine.ApplyingCode != null)
            {
                line += " ";
                line += entryLine.ApplyingCode;
            }
            return errors;
        }

        /// <summary>
        /// Writes the title line, the PLAN COMPTABLE header with its blank lines, one line per
        /// account owned by this format and a closing blank line. It returns the number of lines
        /// written: 6 plus the number of such accounts, so 9 for three accounts. Import skips the
        /// title line because no section is active when that line is read.
        /// </summary>
        private int ExportPlanComptable(OpenBS obs, StreamWriter sw)
        {
            int nbLines = 0;
            // The folder identity's last name in quotes, then the starting and ending dates as
            // month/year.
            sw.WriteLine("COMPTABILITE \"" + obs.Folder.Identity.LastName + "\" DU " + obs.Folder.StartingDate.ToString("MM/yyyy") + " AU " + obs.Folder.EndingDate.ToString("MM/yyyy"));
            nbLines++;
            sw.WriteLine("");
            nbLines++;
            sw.WriteLine("PLAN COMPTABLE");
            nbLines++;
            sw.WriteLine("");
            nbLines++;
            sw.WriteLine("");
            nbLines++;
            foreach (Account account in obs.Data.Accounts)
            {
                if (account.FormatGuid == base.Guid)
                {
                    // Only accounts owned by this format's Guid are written, as the three fields
                    // that import reads: account, an empty memo and the label. The label is quoted
                    // but its quotes are not escaped here.
                    sw.WriteLine('\t' + account.General + " \"\" \"" + account.FullName + "\" ");
                    nbLines++;
                }
            }
            sw.WriteLine("");
            nbLines++;
            return nbLines;
        }

        /// <summary>
        /// Writes the JOURNAUX header, a blank line, one line per journal owned by this format as
        /// code, quoted label and type letter, and a closing blank line. It returns 3 plus the
        /// number of those journals. Only the letters V, A, T and O are written, and CheckType
        /// accepts all four.
        /// </summary>
        private int ExportJournaux(OpenBS obs, StreamWriter sw)
        {
            int nbLines = 0;
            sw.WriteLine("JOURNAUX");
            nbLines++;
            sw.WriteLine("");
            nbLines++;
            foreach (Journal journal in obs.Data.Journals)
            {
                if (journal.FormatGuid == base.Guid)
                {
                    // BQ, CA and TR all export as "T". Import reads "T" back as
                    // OD, so these types are not recovered on a round trip.
                    if (journal.Type == EnumJournalTypes.VE)
                    {
                        sw.WriteLine('\t' + journal.Code + " \"" + journal.FullName + "\" V");
                    }
                    else if (journal.Type == EnumJournalTypes.AC)
                    {
                        sw.WriteLine('\t' + journal.Code + " \"" + journal.FullName + "\" A");
                    }
                    else if (journal.Type == EnumJournalTypes.BQ)
                    {
                        sw.WriteLine('\t' + journal.Code + " \"" + journal.FullName + "\" T");
                    }
                    else if (journal.Type == EnumJournalTypes.CA)
                    {
                        sw.WriteLine('\t' + journal.Code + " \"" + journal.FullName + "\" T");
                    }
                    else if (journal.Type == EnumJournalTypes.TR)
                    {
                        sw.WriteLine('\t' + journal.Code + " \"" + journal.FullName + "\" T");
                    }
                    else
                    {
                        sw.WriteLine('\t' + journal.Code + " \"" + journal.FullName + "\" O");
                    }
                    nbLines++;
                }
            }
            sw.WriteLine("");
            nbLines++;
            return nbLines;
        }

        /// <summary>
        /// Validates an export without writing it. Each exportable entry line is built by
        /// GetLineFromDocument and parsed back by CheckEcriture with import false, so exported
        /// lines meet the same rules as imported ones. The method also counts OutNbEntries and
        /// OutNbEntryLines.
        /// </summary>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            string stringLine = "";
            // Error line numbers start at 9 plus the counts of account and journal joints and grow
            // by one before each checked line, so the first checked line is numbered 10 plus those
            // counts.
            int total = 9 + obs.Data.AccountsJoints.Count + obs.Data.JournalsJoints.Count;
            int compter = 0;
            // This first loop only counts exportable entries to size the progress bar; the second
            // loop does the work and advances the bar once per entry.
            foreach (Entry entry in obs.Document.Entries)
            {
                if (base.IsEntryExportable(entry, obs))
                {
                    compter++;
                }
            }
            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + base.FormatName, 0, compter);
            compter = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (base.IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, compter++);
                    obs.OutNbEntries++;
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (base.IsEntryLineExportable(entryLine, obs))
                        {
                            total++;
                            // The returned errors, such as a missing joint, are kept; the line,
                            // then empty, is checked only without them.
                            Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, out stringLine);
                            errors.LineNumber = total;
                            errors.LineContent = stringLine;
                            errors.AddRange(lineErrors);
                            if (lineErrors.Fatal == 0)
                                errors.AddRange(this.CheckEcriture(stringLine, false, obs, total));
                            // The constructor sets base.Due to false, so CheckDues is skipped
                            // unless that setting changes.
                            if (base.Due)
                            {
                                errors.AddRange(base.CheckDues(entry.Year, entry.Month, entryLine, false, total));
                            }
                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Writes the whole file in order: the account section, the journal section, the ECRITURES
        /// header with a blank line, then one line per exportable entry line. lineNumber holds the
        /// number of file lines written so far and is stored on errors before each entry line is
        /// written. Unlike InternalCheckForExport, this method neither checks lines nor updates
        /// OutNbEntries and OutNbEntryLines.
        /// </summary>
        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            int compter = 0;
            int lineNumber = 0;
            lineNumber += this.ExportPlanComptable(obs, streamWriter);
            lineNumber += this.ExportJournaux(obs, streamWriter);
            streamWriter.WriteLine("ECRITURES");
            lineNumber++;
            streamWriter.WriteLine("");
            lineNumber++;
            // Exportable entries are counted first so the progress bar has its maximum before any
            // entry line is written.
            foreach (Entry entry in obs.Document.Entries)
            {
                if (base.IsEntryExportable(entry, obs))
                {
                    compter++;
                }
            }
            HelperProgress.Init(ctrl, Resource.ExportTo + " " + base.FormatName, 0, compter);
            compter = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (base.IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, compter++);
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (base.IsEntryLineExportable(entryLine, obs))
                        {
                            string line;
                            this.GetLineFromDocument(entry, entryLine, obs, out line);
                            errors.LineNumber = lineNumber;
                            errors.LineContent = line;
                            streamWriter.WriteLine(line);
                            lineNumber++;
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Reads the file line by line and routes each non-empty line by the section last seen.
        /// Lines beginning PLAN COMPTABLE, JOURNAUX or ECRITURES switch to that section, a line
        /// beginning with a tab followed by LOT leaves every section, and any other line goes to
        /// the matching Check method. Lines before the first header, such as the COMPTABILITE title
        /// that export writes, are never checked. Progress is the stream's byte position against
        /// its length.
        /// </summary>
        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + base.FormatName, 0, (int)streamReader.BaseStream.Length);

            Errors errors = new Errors();
            string line = "";
            int lineNumber = 0;
            bool totalPC = false;
            bool totalJX = false;
            bool totalEC = false;
            while ((line = streamReader.ReadLine()) != null)
            {
                lineNumber++;
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                if (!string.IsNullOrEmpty(line))
                {
                    HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                    // After a header exactly one flag is true, and after \tLOT none is, so each
                    // data line reaches at most one Check method.
                    if (line.StartsWith("PLAN COMPTABLE"))
                    {
                        totalPC = true;
                        totalJX = false;
                        totalEC = false;
                    }
                    else if (line.StartsWith("JOURNAUX"))
                    {
                        totalPC = false;
                        totalJX = true;
                        totalEC = false;
                    }
                    else if (line.StartsWith("ECRITURES"))
                    {
                        totalPC = false;
                        totalJX = false;
                        totalEC = true;
                    }
                    else if (line.StartsWith("\tLOT"))
                    {
                        totalPC = false;
                        totalJX = false;
                        totalEC = false;
                    }
                    else
                    {
                        if (totalPC)
                        {
                            errors.AddRange(this.CheckPlanComptable(line, lineNumber));
                        }
                        if (totalJX)
                        {
                            errors.AddRange(this.CheckJournal(line, lineNumber));
                        }
                        if (totalEC)
                        {
                            errors.AddRange(this.CheckEcriture(line, true, obs, lineNumber));
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Walks the file with the same header state machine as InternalCheckForImport, but calls
        /// the Import methods, which add accounts, journals and entry lines to obs without
        /// validating them.
        /// </summary>
        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            BelvoTia.OpenBSBase.OBSTools.HelperProgress.Init(ctrl, Resource.ImportFrom + " " + base.FormatName, 0, (int)streamReader.BaseStream.Length);

            Errors errors = new Errors();
            string line = "";
            int lineNumber = 0;
            bool totalPC = false;
            bool totalJX = false;
            bool totalEC = false;
            while ((line = streamReader.ReadLine()) != null)
            {
                lineNumber++;
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                if (!string.IsNullOrEmpty(line))
                {
                    BelvoTia.OpenBSBase.OBSTools.HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                    if (line.StartsWith("PLAN COMPTABLE"))
                    {
                        totalPC = true;
                        totalJX = false;
                        totalEC = false;
                    }
                    else if (line.StartsWith("JOURNAUX"))
                    {
                        totalPC = false;
                        totalJX = true;
                        totalEC = false;
                    }
                    else if (line.StartsWith("ECRITURES"))
                    {
                        totalPC = false;
                        totalJX = false;
                        totalEC = true;
                    }
                    else if (line.StartsWith("\tLOT"))
                    {
                        totalPC = false;
                        totalJX = false;
                        totalEC = false;
                    }
                    else
                    {
                        if (totalPC)
                        {
                            errors.AddRange(this.ImportAccount(line, obs));
                        }
                        if (totalJX)
                        {
                            errors.AddRange(this.ImportJournal(line, obs));
                        }
                        if (totalEC)
                        {
                            // Each entry line is numbered with its line number in the file,
                            // counting empty lines.
                            errors.AddRange(this.ImportEcriture(line, obs, lineNumber));
                        }
                    }
                }
            }
            return errors;
        }

		/// <summary>
		/// Word positions of an ECRITURES line after splitting. GetLineFromDocument writes the
		/// fields in this order, and Currency (7) and Lettrage (8) may be missing.
		/// </summary>
		private enum CheckEcritureType
		{
			Date,
			JournalCode,
			Account,
			VoucherNumber,
			Libelle,
			Sens,
			Amount,
			Currency,
			Lettrage
		}
		/// <summary>
		/// Word positions of a JOURNAUX line: code, quoted label, type letter.
		/// </summary>
		private enum CheckJournalType
		{
			JournalCode,
			Libelle,
			Type
		}
		/// <summary>
		/// Word positions of a PLAN COMPTABLE line. The memo sits between account and label, and
		/// export writes it as an empty quoted field.
		/// </summary>
		private enum CheckPlanComptableType
		{
			Account,
			Memo,
			Libelle
		}
		private enum enSens
		{
			Debit = 68,
			Credit = 67
		}
	}
}
