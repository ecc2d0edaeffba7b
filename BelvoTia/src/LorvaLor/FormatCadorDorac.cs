/*
 * Reads and writes fixed-width CADOR - DORAC accounting lines. Each line is cut into the fields of
 * EntryLineFields, in enEntryLine order, by a StringSplitter. Import takes two passes:
 * InternalCheckForImport validates every line starting with '2' through CheckEntryLine, then
 * InternalImport groups consecutive '2' lines into one Entry, which a '1' or '3' line closes, and
 * converts each line through ImportEntryLine. Export builds each line in GetEntryLineFromDocument,
 * re-checks that text with the same CheckEntryLine, and writes each entry's lines between "199"
 * and "3". GetSens and GetAmount hold the sign convention both directions share: a digit from 0 to
 * 3 carries the side and the sign, and the amount column holds unsigned cents.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;
using System.Runtime.InteropServices;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// The COM Guid in this attribute is the same value the constructor assigns to the Guid
    /// property.
    /// </summary>
    [Guid("D1661C4F-6173-4068-844E-F5E5ADEA0F9E")]
    public class FormatCadorDorac : FormatRS
    {
        #region Internal const, var, enum
        /// <summary>
        /// Set up once in the constructor with fixed lengths. CheckEntryLine and ImportEntryLine
        /// both split through it, so its widths must stay in the order of the enEntryLine members.
        /// </summary>
        StringSplitter splitterImport;

        // format des dates
        string dateFormat = "yyMMdd";

        /// <summary>
        /// Each value is an index into both the Split result and EntryLineFields, so the members
        /// must follow the order of the widths. Import reads none of the Pad fields, though export
        /// writes the voucher into Pad2 and a fixed filler into Pad3.
        /// </summary>
        private enum enEntryLine
        {
            CodeEnregistrement = 0,
            Pad1,
            Date,
            Pad2,
            Libelle,
            Account,
            Sens,
            Amount,
            Pad3,
            AccountLabel,
            JournalCode,
            JournalType,
            Pad4,
            Currency,
            Pad5,
            VoucherNumber,
            Pad6
        };

        /// <summary>
        /// The widths sum to 304. Export writes the first sixteen fields, which makes 180
        /// characters when every value fits, and writes nothing for Pad6. Several widths equal the
        /// constructor's limits: Libelle 32 is ManualPurposeSizeMax, Account 13 is AccountSizeMax,
        /// Amount 12 is AmountSizeMax, JournalCode 4 is JournalCodeSizeMax and VoucherNumber 8 is
        /// VoucherNumberSizeMax.
        /// </summary>
        int[] EntryLineFields = { 1, 2, 6, 5, 32, 13, 1, 12, 22, 30, 4, 1, 25, 1, 17, 8, 124 };
        #endregion

        /// <summary>
        /// Sets the format's description and size limits, fills the default centralizer, journal
        /// and account tables, and configures the fixed-width splitter that the check and import
        /// methods need.
        /// </summary>
        public FormatCadorDorac()
        {
            Guid = new Guid("D1661C4F-6173-4068-844E-F5E5ADEA0F9E");
            FormatVersion = "1.0.3";
            FormatName = "CADOR - DORAC Version 2.14.0.15";
            FormatShortName = "CADOR";
            FormatHelpName = "CadorDorac";
            Logiciel = "CADOR - DORAC Version 2.14.0.15";
            LogicielVersion = "2.14.0.15";

            Active = true;
            Importable = true;
            Exportable = true;
            AccountingYear = false;
            FolderNumber = false;

            // en-US gives '.' as the decimal separator for every ParseDecimal and ToString in this
            // class. The intermediate strings GetAmount returns, such as "123.45", therefore parse
            // back under the same Nfi.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = true;
            DecimalNumberMin = 2;
            DecimalNumberMax = 2;

            AmountNeeded = false;
            // Equals the Amount column width, which is 12 digits of cents once the value is
            // padded.
            AmountSizeMax = 12;

            AccountCapitalLetters = false;
            Centralizator = true;
            Auxiliary = false;
            FixedGeneral = true;
            FixedAuxiliary = true;

            AccountSizeMin = 1;
            AccountSizeMax = 13;
            AuxiliarySizeMin = 0;
            AuxiliarySizeMax = 0;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;

            JournalCapitalLetters = false;
            JournalCodeSizeMin = 1;
            JournalCodeSizeMax = 4;

            ProfitCenter = false;
            FixedProfitCenterAxis = true;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;

            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            // Export cuts the voucher to this length before writing it into the eight-wide
            // VoucherNumber column.
            VoucherNumberSizeMax = 8;

            ManualPurposeNeeded = false;
            ManualPurposeSizeMin = 0;
            // Equals the Libelle width. Export cuts the purpose to this length, so the later
            // PadRight always yields exactly 32 characters.
            ManualPurposeSizeMax = 32;

            MultiCurrency = false;
            HostAmountNeeded = false;

            Due = false;
            MultiDue = false;

            // pas d'extension pour les chemins de fichiers vides
            FileExtensionImport = "";
            FileExtensionExport = "";
            DefaultFileNameImport = "CADORIN";
            DefaultFileNameExport = "CADORIN";

            #region Paramétrage format
            // All three tables are emptied first, so the format's defaults come only from the Add
            // calls below.
            ParamsFormat.AccountsParams.Clear();
            ParamsFormat.JournalsParams.Clear();
            ParamsFormat.Centralizators.Clear();
            ParamsFormat.Centralizator = true;
            ParamsFormat.Auxiliary = false;
            ParamsFormat.AuxiliaryLength = 0;
            ParamsFormat.DecimalNumber = 2;

            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = false;
            ParamsFormat.FixedAuxiliary = false;

            ParamsFormat.GeneralLength = 13;
            ParamsFormat.ProfitCenterAxisLength = 15;
            ParamsFormat.JournalCodeLength = 4;

            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;
            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;

            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Virgule;

            // Each centralizer pairs a code with an account prefix: F with 401, C with 411, and G0
            // to G9 with the single digits 0 to 9.
            ParamsFormat.Centralizators.Add(new Centralizator("F", "401"));
            ParamsFormat.Centralizators.Add(new Centralizator("C", "411"));
            ParamsFormat.Centralizators.Add(new Centralizator("G0", "0"));
            ParamsFormat.Centralizators.Add(new Centralizator("G1", "1"));
            ParamsFormat.Centralizators.Add(new Centralizator("G2", "2"));
            ParamsFormat.Centralizators.Add(new Centralizator("G3", "3"));
            ParamsFormat.Centralizators.Add(new Centralizator("G4", "4"));
            ParamsFormat.Centralizators.Add(new Centralizator("G5", "5"));
            ParamsFormat.Centralizators.Add(new Centralizator("G6", "6"));
            ParamsFormat.Centralizators.Add(new Centralizator("G7", "7"));
            ParamsFormat.Centralizators.Add(new Centralizator("G8", "8"));
            ParamsFormat.Centralizators.Add(new Centralizator("G9", "9"));

            // These default journal codes and their types are separate from the JournalType digit
            // that each file line carries.
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

            // Single-digit prefixes give broad account types. The two-digit prefixes 40, 41, 42,
            // 51 and 53 name narrower ones. The G-prefixed, F and C entries repeat the same types
            // under the centralizer-style codes.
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
            ParamsFormat.AccountsParams.Add(new AccountParams("G1", EnumAccountTypes.Capitaux));
            ParamsFormat.AccountsParams.Add(new AccountParams("G2", EnumAccountTypes.Immobilisations));
            ParamsFormat.AccountsParams.Add(new AccountParams("G3", EnumAccountTypes.Stocks));
            ParamsFormat.AccountsParams.Add(new AccountParams("G4", EnumAccountTypes.Tiers));
            ParamsFormat.AccountsParams.Add(new AccountParams("F", EnumAccountTypes.Fournisseurs));
            ParamsFormat.AccountsParams.Add(new AccountParams("C", EnumAccountTypes.Clients));
            ParamsFormat.AccountsParams.Add(new AccountParams("G42", EnumAccountTypes.Personnel));
            ParamsFormat.AccountsParams.Add(new AccountParams("G5", EnumAccountTypes.Financiers));
            ParamsFormat.AccountsParams.Add(new AccountParams("G51", EnumAccountTypes.Banque));
            ParamsFormat.AccountsParams.Add(new AccountParams("G53", EnumAccountTypes.Caisse));
            ParamsFormat.AccountsParams.Add(new AccountParams("G6", EnumAccountTypes.Charges));
            ParamsFormat.AccountsParams.Add(new AccountParams("G7", EnumAccountTypes.Produits));
            ParamsFormat.AccountsParams.Add(new AccountParams("G8", EnumAccountTypes.Speciaux));
            #endregion

            // This has to be configured before any Split call, because CheckEntryLine and
            // ImportEntryLine both rely on its field list.
            splitterImport = new StringSplitter();
            splitterImport.FixedLength = true;
            splitterImport.FieldsLength.AddRange(EntryLineFields);
        }

        /// <summary>
        /// Returns a fresh instance, which has its own splitter and its own default ParamsFormat
        /// tables.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatCadorDorac();
        }

        #region Check
        /// <summary>
        /// Validates one file-form line, both during import checking and when re-checking a line
        /// built for export. isImport only reaches CheckDate and CheckClosedJournal. Each stage
        /// after the date parse runs only while no fatal error has been collected. The first fatal
        /// error therefore skips every later check, including the closed-journal check that needs
        /// the journal and localDate found earlier.
        /// </summary>
        protected Errors CheckEntryLine(bool isImport, string line, int lineNumber, OpenBS obs)
        {
            Journal journal;
            DateTime localDate;
            Account account;
            Errors errors = new Errors();

            // The fields come back in enEntryLine order, so every lookup below indexes by the enum
            // value.
            List<string> splitted = splitterImport.Split(line, true);

            #region check journal
            journal = new Journal();
            if (errors.Fatal == 0)
            {
                journal.Code = splitted[(int)enEntryLine.JournalCode];
                errors.AddRange(CheckJournal(journal, false, lineNumber));
            }
            #endregion

            #region check date
            // ParseDate reports through the Error it returns and hands back localDate. Both
            // CheckDate and the later closed-journal check use that date.
            errors.Add(HelperFormat.ParseDate(splitted[(int)enEntryLine.Date], new string[] { dateFormat }, out localDate));
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckDate(isImport, localDate, obs, lineNumber));
            }
            #endregion

            #region check account
            if (errors.Fatal == 0)
            {
                account = new Account();
                account.General = splitted[(int)enEntryLine.Account];
                errors.AddRange(CheckAccount(account, false, lineNumber));
            }
            #endregion

            #region check manual purpose
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckManualPurpose(splitted[(int)enEntryLine.Libelle], lineNumber));
            }
            #endregion

            #region Parsing montant + sens
            if (errors.Fatal == 0)
            {
                // Sens and amount are always decoded in file form, with the first argument true,
                // because the text is a file line even during the export check. For example, sens
                // "3" with amount "000000012345" gives "C" here and "-123.45" in the amount check
                // below.
                errors.AddRange(CheckSens(GetSens(true, splitted[(int)enEntryLine.Sens], splitted[(int)enEntryLine.Amount].TrimStart('0')), "C", "D", lineNumber));
            }
            if (errors.Fatal == 0)
            {
                // Leading zeros are stripped first. GetAmount then turns the cents into units and
                // applies the sign from the sens digit.
                errors.AddRange(CheckAmount(GetAmount(true, splitted[(int)enEntryLine.Sens], splitted[(int)enEntryLine.Amount].TrimStart('0')), 0, lineNumber));
            }
            #endregion

            #region Devise
            if (errors.Fatal == 0)
            {
                string currency = splitted[(int)enEntryLine.Currency];
                errors.AddRange(CheckCurrency(currency, 1, lineNumber));
                // Even after CheckCurrency, only E and F are accepted. Any other letter adds
                // MultiCurrencyNotSupported, with the letter in the detail text.
                if (currency != "E" && currency != "F")
                {
                    errors.Add(new Error(true, EnumErrors.ECurrency, Resource.MultiCurrencyNotSupported, Resource.Currency + " : " + currency, lineNumber, ""));
                }
            }
            #endregion

            #region check closed journal
            if (errors.Fatal == 0)
            {
                // Uses the journal and localDate built above, and runs only when every earlier
                // check found no fatal error.
                errors.AddRange(CheckClosedJournal(isImport, obs, journal, localDate, lineNumber));
            }
            #endregion

            #region check voucher number
            if (errors.Fatal == 0)
            {
                // Only the eight-wide VoucherNumber column is checked. The five-character copy
                // that export puts in Pad2 is never read.
                errors.AddRange(CheckVoucherNumber(splitted[(int)enEntryLine.VoucherNumber], lineNumber));
            }
            #endregion

            return errors;
        }

        /// <summary>
        /// With isImport true, a file digit becomes a letter: 1 or 3 gives "C", and anything else,
        /// including 0, 2 or a blank, gives "D". The amount is ignored. With isImport false, a
        /// letter and a cents string become a digit: D above zero gives 0, C above zero gives 1, D
        /// below zero gives 2, and every other case gives 3. That last case covers C below zero and
        /// a zero amount on either side.
        /// </summary>
        private string GetSens(bool isImport, string sens, string amount)
        {
            if (isImport)
            {
                if (sens.Equals("1") || sens.Equals("3"))
                {
                    return "C";
                }
                else
                {
                    return "D";
                }
            }
            else
            {
                // amount is the whole-cents string built on export, such as "-500". Only its sign
                // matters here.
                decimal dAmount = HelperFormat.ParseDecimal(amount, this.Nfi);
                if (sens.Equals("D") && dAmount > 0)
                {
                    return "0";
                }
                else if (sens.Equals("C") && dAmount > 0)
                {
                    return "1";
                }
                else if (sens.Equals("D") && dAmount < 0)
                {
                    return "2";
                }
                else
                {
                    return "3";
                }
            }
        }

        /// <summary>
        /// Every call in this class passes true. In that case the value is divided by 100 and
        /// negated for sens 2 or 3. For example, "12345" with sens "3" gives 123.45, then -123.45,
        /// and returns "-123.45".
        /// </summary>
        private string GetAmount(bool isImport, string cadorSens, string cadorAmount)
        {
            decimal val = HelperFormat.ParseDecimal(cadorAmount, this.Nfi);
            if (isImport)
            {
                val = val / 100;
                if (cadorSens.Equals("2") || cadorSens.Equals("3"))
                {
                    val = -(val);
                }
            }
            // The "F" format uses Nfi's decimal digits, which are two for en-US, and its '.'
            // separator.
            return val.ToString("F", Nfi);
        }

        /// <summary>
        /// Only the export direction is called here, with false. It maps "EUR" to "E" and every
        /// other code to "F". ImportEntryLine does its own mapping instead, which falls back to the
        /// folder currency rather than FRF.
        /// </summary>
        private string GetCurrency(bool isImport, string currency)
        {
            if (isImport)
            {
                if (currency.Equals("E"))
                {
                    return "EUR";
                }
                else
                {
                    return "FRF";
                }
            }
            else
            {
                if (currency.Equals("EUR"))
                {
                    return "E";
                }
                else
                {
                    return "F";
                }
            }
        }
        #endregion

        #region Import
        /// <summary>
        /// Converts one line that has already been checked. It adds no errors of its own and
        /// returns an empty Errors. Every line sets the entry's journal, year and month again, so
        /// the values from the last line of an entry remain. The line is appended to currentEntry
        /// and InNbEntryLines grows by one.
        /// </summary>
        protected Errors ImportEntryLine(Entry currentEntry, string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();
            EntryLine entryLine = new EntryLine(lineNumber);
            List<string> splitted = splitterImport.Split(line, true);

            entryLine.FormatGuid = this.Guid;

            #region account
            Account account = new Account();
            account.General = splitted[(int)enEntryLine.Account];
            account.FormatGuid = this.Guid;
            account.FullName = splitted[(int)enEntryLine.AccountLabel];
            // The entry line keeps the account that obs.AddAccount returns, not the local object
            // built above.
            entryLine.Account = obs.AddAccount(account);
            #endregion

            #region journal
            // This numeric JournalType digit (0 to 3) is the inverse of the export switch. Any
            // other digit, including the 4 that export writes, gives the Inconnu type.
            EnumJournalTypes jt = EnumJournalTypes.Inconnu;
            if (splitted[(int)enEntryLine.JournalType] == "0") jt = EnumJournalTypes.AN;
            if (splitted[(int)enEntryLine.JournalType] == "1") jt = EnumJournalTypes.AC;
            if (splitted[(int)enEntryLine.JournalType] == "2") jt = EnumJournalTypes.VE;
            if (splitted[(int)enEntryLine.JournalType] == "3") jt = EnumJournalTypes.BQ;
            // The journal is registered with the file's code, this format's Guid, an empty label
            // and the type decoded from the digit.
            Journal journal = obs.AddJournal(splitted[(int)enEntryLine.JournalCode], Guid, "", jt);
            #endregion

            #region check date
            DateTime localDate = DateTime.MinValue;
            // The returned Error is not kept here. Date errors are reported only by
            // CheckEntryLine.
            HelperFormat.ParseDate(splitted[(int)enEntryLine.Date], new string[] { dateFormat }, out localDate);
            currentEntry.Journal = journal;
            currentEntry.Year = localDate.Year;
            currentEntry.Month = localDate.Month;
            currentEntry.FormatGuid = Guid;
            #endregion

            #region manual purpose
            entryLine.Purpose = splitted[(int)enEntryLine.Libelle];
            entryLine.VoucherNumber = splitted[(int)enEntryLine.VoucherNumber];
            // Ascii runs before CapitalLetters, the same order export uses.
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
            #endregion

            // date
            entryLine.Day = localDate.Day;

            // amount
            Amount amount = new Amount();
            // The side comes from GetSens and the signed value from GetAmount. A line with sens
            // "2" therefore gives a negative Debit, and one with "3" a negative Credit. The other
            // side keeps the default that Amount gives it.
            if (GetSens(true, splitted[(int)enEntryLine.Sens], splitted[(int)enEntryLine.Amount].TrimStart('0')).Equals("C"))
            {
                amount.Credit = HelperFormat.ParseDecimal(GetAmount(true, splitted[(int)enEntryLine.Sens], splitted[(int)enEntryLine.Amount].TrimStart('0')), Nfi);
            }
            else
            {
                amount.Debit = HelperFormat.ParseDecimal(GetAmount(true, splitted[(int)enEntryLine.Sens], splitted[(int)enEntryLine.Amount].TrimStart('0')), Nfi);
            }
            // The letter is upper-cased, E becomes EUR and F becomes FRF. Any other letter falls
            // back to the folder currency, so it always takes the host-currency branch below.
            string cur = splitted[(int)enEntryLine.Currency].ToUpper();
            if (cur == "E") cur = "EUR";
            else if (cur == "F") cur = "FRF";
            else cur = obs.Folder.Currency;
            // When the currencies match, HostAmount and VoucherAmount refer to the same Amount
            // instance. Otherwise only VoucherAmount is set, while export reads HostAmount.
            if (obs.Folder.Currency == cur)
            {
                amount.Currency = cur;
                entryLine.HostAmount = amount;
                entryLine.VoucherAmount = amount;
            }
            else
            {
                amount.Currency = cur;
                entryLine.VoucherAmount = amount;
            }
            
            currentEntry.EntriesLines.Add(entryLine);
            obs.InNbEntryLines++;

            return errors;
        }
        #endregion

        #region Export

        /// <summary>
        /// Builds one export line. Account and journal are resolved through the Format1To2 joints.
        /// If either is missing, the method returns one error and line stays empty. Otherwise the
        /// fields are concatenated in enEntryLine order, ending after VoucherNumber.
        /// </summary>
        private Errors GetEntryLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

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
            // The date is rebuilt from the entry's year and month and the line's day.
            DateTime localDate = new DateTime(entry.Year, entry.Month, entryLine.Day);

            // The leading '2' is what the import switches match to recognise an entry line.
            line = "2"; // code enregistrement début
            // Pad1 is filled with two '0' characters, not spaces.
            line = line + string.Empty.PadRight(EntryLineFields[(int)enEntryLine.Pad1], '0'); // pad1
            line = line + localDate.ToString(dateFormat); // date
            string voucher = entryLine.VoucherNumber;
            if (ParamsFormat.Ascii)
            {
                voucher = HelperFormat.ToASCII(voucher);
            }
            if (ParamsFormat.CapitalLetters)
            {
                voucher = HelperFormat.CapitalLetter(voucher);
            }
            // coupage n° pièce
            if (ParamsFormat.CutVoucherRight)
            {
                // CutVoucherRight is false by default, so TruncateLeft is the usual path to the
                // eight-character limit.
                voucher = HelperFormat.TruncateRight(voucher, VoucherNumberSizeMax);
            }
            else
            {
                voucher = HelperFormat.TruncateLeft(voucher, VoucherNumberSizeMax);
            }
            // The Pad2 slot receives the voucher cut to five characters and padded to five. Import
            // never reads it back.
            line = line + HelperFormat.TruncateRight(voucher, EntryLineFields[(int)enEntryLine.Pad2]).PadRight(EntryLineFields[(int)enEntryLine.Pad2]); // n° pièce
            string purpose = entryLine.Purpose;
            if (ParamsFormat.Ascii)
            {
                purpose = HelperFormat.ToASCII(purpose);
            }
            if (ParamsFormat.CapitalLetters)
            {
                purpose = HelperFormat.CapitalLetter(purpose);
            }
            // coupage de l'intitulé
            if (ParamsFormat.CutPurposeRight)
            {
                // CutPurposeRight is true by default, so TruncateRight is the usual path.
                purpose = HelperFormat.TruncateRight(purpose, ManualPurposeSizeMax);
            }
            else
            {
                purpose = HelperFormat.TruncateLeft(purpose, ManualPurposeSizeMax);
            }
            line = line + purpose.PadRight(EntryLineFields[(int)enEntryLine.Libelle]);
            // This field is padded but not truncated. It stays 13 wide only while General has at
            // most 13 characters, which is the AccountSizeMax limit.
            line = line + account.General.PadRight(EntryLineFields[(int)enEntryLine.Account]); // compte
            string sens = string.Empty;
            string amount;
            // Credit is used whenever it is nonzero. Otherwise Debit is used, including when both
            // are zero, which GetSens then writes as "3".
            if (entryLine.HostAmount.Credit != 0)
            {
                // The cast drops any fraction of a cent: 12.345 becomes 1234.5 and then 1234. A
                // credit of -5.00 gives "-500".
                amount = ((long)(entryLine.HostAmount.Credit * 100)).ToString();
                sens = GetSens(false, "C", amount);
            }
            else
            {
                amount = ((long)(entryLine.HostAmount.Debit * 100)).ToString();
                sens = GetSens(false, "D", amount);
            }
            string currency = entryLine.HostAmount.Currency;
            line = line + sens; // sens
            // The minus becomes '0' and the value is left-padded to 12, so "-500" gives "0500" and
            // then "000000000500". The sign lives only in the sens digit.
            line = line + amount.Replace('-', '0').PadLeft(EntryLineFields[(int)enEntryLine.Amount], '0'); // montant
            // Pad3 holds a fixed ten-character filler, padded with spaces to 22.
            line = line + "      00 0".PadRight(EntryLineFields[(int)enEntryLine.Pad3]);
            // The account label is cut to 30 characters, then padded to fill the column.
            string label = HelperFormat.TruncateRight(account.FullName, EntryLineFields[(int)enEntryLine.AccountLabel]);
            line = line + label.PadRight(EntryLineFields[(int)enEntryLine.AccountLabel]);
            // The JournalCode width matches JournalCodeSizeMax.
            line = line + journal.Code.PadRight(EntryLineFields[(int)enEntryLine.JournalCode]); // code journal
            // This switch writes the JournalType digit read back by ImportEntryLine. CA shares "3"
            // with BQ, and any other type writes "4".
            switch (journal.Type)
            {
                case EnumJournalTypes.AN:
                    line = line + "0";
                    break;
                case EnumJournalTypes.AC:
                    line = line + "1";
                    break;
                case EnumJournalTypes.VE:
                    line = line + "2";
                    break;
                case EnumJournalTypes.BQ:
                case EnumJournalTypes.CA:
                    line = line + "3";
                    break;
                default:
                    line = line + "4";
                    break;
            }
            // Pad4 is 25 spaces.
            line = line + string.Empty.PadRight(EntryLineFields[(int)enEntryLine.Pad4]); // pad 4
            // The currency letter comes from the host amount's currency, through GetCurrency with
            // false.
            line = line + GetCurrency(false, currency); // currency
            line = line + string.Empty.PadRight(EntryLineFields[(int)enEntryLine.Pad5]); // pad5
            // The voucher is already at most eight characters, so the column ends exactly here. No
            // Pad6 is written.
            line = line + voucher.PadRight(EntryLineFields[(int)enEntryLine.VoucherNumber]); // numero de pièce si existe
            return errors;
        }

        /// <summary>
        /// The first loop counts exportable entries to set the progress range. For each exportable
        /// line, the line is built and, when building raised no fatal error, re-split and validated
        /// by CheckEntryLine with isImport false. nbLine counts only entry lines here.
        /// InternalExport also counts the "199" and "3" lines, so the two numberings differ.
        /// </summary>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            string line = string.Empty;
            int nbLine = 0;
            int j = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    j++;
                }
            }

            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, j);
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
                            nbLine++;

                            Errors lineErrors = GetEntryLineFromDocument(entry, entryLine, obs, out line);
                            // The shared Errors is given this line's number and text before the
                            // line's errors are added.
                            errors.LineNumber = nbLine;
                            errors.LineContent = line;
                            errors.AddRange(lineErrors);

                            if (lineErrors.Fatal == 0)
                            {
                                errors.AddRange(CheckEntryLine(false, line, nbLine, obs));
                            }

                            // Due is false in the constructor, so this branch does not run with
                            // the defaults.
                            if (Due)
                            {
                                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, nbLine));
                            }
                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Writes "199" before and "3" after each exportable entry's lines. nbLine counts those
        /// lines too, so it follows the file's own line numbering.
        /// </summary>
        protected override Errors InternalExport(System.IO.StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            string line = string.Empty;
            int nbLine = 0;
            int j = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    j++;
                }
            }

            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, j);
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, j++);
                    nbLine++;

                    // "199" starts with '1', which InternalImport treats as the start of a new
                    // entry.
                    streamWriter.WriteLine("199"); // début

                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            nbLine++;

                            GetEntryLineFromDocument(entry, entryLine, obs, out line);
                            errors.LineNumber = nbLine;
                            errors.LineContent = line;
                            streamWriter.WriteLine(line);
                        }
                    }

                    nbLine++;
                    // On reading this line, import resets currentEntry, so the next '2' line
                    // starts a new entry.
                    streamWriter.WriteLine("3"); // fin
                }
            }
            return errors;
        }
        #endregion

        #region Check for Import
        /// <summary>
        /// Validates only the lines starting with '2'. Lines starting with '1' or '3', other lines
        /// and empty lines are skipped, though every line still counts toward lineNumber.
        /// </summary>
        protected override Errors InternalCheckForImport(System.IO.StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                lineNumber++;
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                // StreamReader reads ahead in blocks, so the byte position can run ahead of the
                // current line. The progress shown is only approximate.
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                if (!string.IsNullOrEmpty(line))
                {
                    switch (line[0])
                    {
                        case '1': // code entrée début
                            break;
                        case '2': // code écriture
                            errors.AddRange(CheckEntryLine(true, line, lineNumber, obs));
                            break;
                        case '3':   // code entrée fin
                            break;
                        default:
                            break;
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// currentEntry stays null until the first '2' line after the start of the file or after a
        /// '1' or '3' line. That line creates and registers a new Entry, and later '2' lines join
        /// it. For example, "199", "2…", "2…", "3", "2…" gives two entries, and a file with no '1'
        /// or '3' lines gives one entry.
        /// </summary>
        protected override Errors InternalImport(System.IO.StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            Entry currentEntry = null;
            while ((line = streamReader.ReadLine()) != null)
            {
                lineNumber++;
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                if (!string.IsNullOrEmpty(line) && line.Length > 0)
                {
                    switch (line[0])
                    {
                        case '1': // code entrée début
                            // Resetting here makes the next '2' line open a fresh entry.
                            currentEntry = null;
                            break;
                        case '2': // code écriture
                            if (currentEntry == null)
                            {
                                currentEntry = new Entry();
                                obs.AddEntry(currentEntry);
                                obs.InNbEntries++;
                            }
                            errors.AddRange(ImportEntryLine(currentEntry, line, lineNumber, obs));
                            break;
                        case '3':   // code entrée fin
                            currentEntry = null;
                            break;
                        default:
                            break;
                    }
                }
            }
            return errors;
        }
        #endregion
    }
}
