/*
 * Reads and writes a fixed-width text format made of account lines, which start with C, and entry
 * lines, which start with M, converting them to and from the OpenBS document model. The
 * constructor sets the format's limits and the prefix tables for centralizers, journals and
 * account types. A single shared StringSplitter cuts each line into fields using
 * accountFieldsLength or accountingEntryFieldsLength, and the enAccount and enEntry enums index
 * the resulting list. Import has a check pass and an import pass, each reading lines from a
 * StreamReader and dispatching on the first character. Export writes the accounts tagged with this
 * format's Guid before the exportable entry lines. The export check builds the same lines and
 * re-parses them with the import checks, so writer and reader must keep identical field widths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using System.Globalization;
using BelvoTia.OpenBSBase.OBS;
using System.Runtime.InteropServices;
using BelvoTia.OpenBSResources;
using System.IO;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// Format Quadratus Compta v1.55.4
    /// </summary>
    [Guid("860AF6C8-AD28-447f-99C5-8000ADC34440")]
    public class FormatQuadratus : FormatRS
    {
        /// <summary>
        /// Exposes the widths used to split a C line; ImportAccount reads them through this
        /// property while CheckStructLineAccount uses the field, so both split with the same array.
        /// </summary>
        public int[] AccountFieldsLength
        {
            get
            {
                return accountFieldsLength;
            }
        }

        /// <summary>
        /// Widths of the 22 fields of an M line, in enEntry order; they add up to 168 characters.
        /// </summary>
        public int[] AccountingEntryFieldsLength
        {
            get
            {
                return accountingEntryFieldsLength;
            }
        }

        /// <summary>
        /// Shared by every parse method. Account and entry lines use different widths, so each
        /// caller clears FieldsLength and loads its own array right before calling Split.
        /// </summary>
        private StringSplitter getFields = new StringSplitter();

        /// <summary>
        /// Ten widths in enAccount order, totalling 288: marker, account, 30-char name, 7-char
        /// short name, 52-char balance block, 8-char centralizer field, 111 blanks, the type
        /// letter, a 63-char field and a 7-char tail. GetAccountLineFromDocument writes exactly
        /// these widths.
        /// </summary>
        private int[] accountFieldsLength = new int[] {
                1, 8, 30, 7, 52, 8, 111, 1, 63, 7};

        /// <summary>
        /// Twenty-two widths in enEntry order. The marker is at 0, the account at 1-8, the short
        /// journal at 9-10, the date at 14-19 and the amount at 43-54. The due date is at 63-68,
        /// the currency at 107-109, the long journal at 110-112 and the 30-char label at 116-145.
        /// </summary>
        private int[] accountingEntryFieldsLength = new int[] {
                1, 8, 2, 3, 6, 1, 20, 1, 1, 12, 8, 6, 5, 5, 20, 8, 3, 3, 3, 30, 2, 20};

        /// <summary>
        /// Returns a new instance with its own splitter and parameter lists, not this one.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatQuadratus();
        }

        /// <summary>
        /// Sets the format's fixed limits, then rebuilds the ParamsFormat prefix tables from empty;
        /// the sizes set here must agree with the field width arrays above.
        /// </summary>
        public FormatQuadratus() : base()
        {

            // Same value as the Guid attribute on the class. Imported accounts, journals, entries
            // and lines are tagged with it, GetEntry matches on it, and export writes only
            // accounts whose FormatGuid equals it.
            base.Guid = new Guid("860AF6C8-AD28-447f-99C5-8000ADC34440");

            base.FormatVersion = "1.0.2";
            base.FormatName = "QUADRATUS - Quadra Compta Version 1.55.4";
            base.FormatShortName = "QUADRATUS";
            base.FormatHelpName = "Quadratus";

            base.Logiciel = "QUADRATUS - Quadra Compta Version 1.55.4";
            base.LogicielVersion = "1.55.4";

            base.Active = true;
            base.Importable = true;
            base.Exportable = true;

            base.AccountingYear = false;
            base.FolderNumber = false;

            // The en-US number format gives '.' as CurrencyDecimalSeparator, which getAmount and
            // the entry check insert into the 12-digit amount; this agrees with
            // DecimalSeparatorImport/Export being set to Point below.
            base.Nfi = new CultureInfo("en-US", false).NumberFormat;
            base.DecimalSeparator = true;
            // Exactly two decimals, matching an amount field that stores cents: 25.51 is written
            // as 000000002551.
            base.DecimalNumberMin = 2;
            base.DecimalNumberMax = 2;

            base.AmountNeeded = false;
            base.AmountSizeMax = 11;

            base.AccountCapitalLetters = false;

            base.Centralizator = true;
            base.Auxiliary = false;

            base.FixedGeneral = true;
            base.FixedAuxiliary = true;

            base.AccountSizeMin = 1;
            // Eight matches the 8-character account field of both line types. When written, a
            // longer number is padded but not cut, so it would push every following field.
            base.AccountSizeMax = 8;

            base.AuxiliarySizeMin = 0;
            base.AuxiliarySizeMax = 0;
            base.AuxiliaryOnLetters = false;
            base.AuxiliaryOnMaxSize = false;

            base.JournalCapitalLetters = false;
            base.JournalCodeSizeMin = 2;
            // Two to three characters, because codes are read from the 2-character short journal
            // field or the 3-character long one.
            base.JournalCodeSizeMax = 3;

            base.ProfitCenter = false;
            base.FixedProfitCenterAxis = false;
            base.ProfitCenterAxisMax = 0;
            base.ProfitCenterAxisSizeMin = 0;
            base.ProfitCenterAxisSizeMax = 0;

            base.VoucherNumberNeeded = false;
            base.VoucherNumberSizeMin = 0;
            // On export the voucher number goes into 5-, 8- and 20-character fields; the
            // 8-character one is what import reads and the check validates.
            base.VoucherNumberSizeMax = 8;

            base.ManualPurposeNeeded = false;
            base.ManualPurposeSizeMin = 0;
            // ManualPurposeSizeMax is also the width used for the 30-character label field in
            // GetAccountingEntryLineFromDocument, so changing it moves every field after the
            // label.
            base.ManualPurposeSizeMax = 30;

            base.MultiCurrency = false;
            base.HostAmountNeeded = false;

            // Dues are supported with a single date per line; export writes a due date only when a
            // line has exactly one due.
            base.Due = true;
            base.MultiDue = false;

            base.FileExtensionImport = "txt";
            base.FileExtensionExport = "txt";

            base.DefaultFileNameImport = string.Empty;
            base.DefaultFileNameExport = string.Empty;

            // Clearing first means the three tables hold only the entries added below.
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

            base.ParamsFormat.GeneralLength = 8;
            base.ParamsFormat.ProfitCenterAxisLength = 15;
            base.ParamsFormat.JournalCodeLength = 2;

            // With both flags true, purposes and voucher numbers longer than their field are cut
            // with TruncateRight; with false, TruncateLeft is used instead.
            base.ParamsFormat.CutPurposeRight = true;
            base.ParamsFormat.CutVoucherRight = true;

            base.ParamsFormat.CapitalLetters = false;
            base.ParamsFormat.Ascii = false;

            base.ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            base.ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            /// les centralisateurs déduis des chapitres

            base.ParamsFormat.Centralizators.Add(new Centralizator("0", "411"));

            // Prefixes 0 and 00-07 pair with 411 and 4110-4117; prefixes 9, 08 and 09 pair with
            // 401, 4019 and 4018.
            base.ParamsFormat.Centralizators.Add(new Centralizator("00", "4110"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("01", "4111"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("02", "4112"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("03", "4113"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("04", "4114"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("05", "4115"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("06", "4116"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("07", "4117"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("9", "401"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("09", "4019"));
            base.ParamsFormat.Centralizators.Add(new Centralizator("08", "4018"));

            /// les journaux déduis des chapitres

            base.ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            // Journal code prefixes mapped to journal types, all single letters except AN.
            base.ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

            /// les comptes déduis des chapitres

            base.ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.Capitaux));
            // Prefixes by class digit 1-8, with finer two-digit prefixes for suppliers (40),
            // customers (41), staff (42), bank (51) and cash (53).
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
            // Numbers beginning with 0 or 00-07 are typed as Clients, and those beginning with 9,
            // 08 or 09 as Fournisseurs, the same split as the 411 and 401 centralizer pairs above.
            base.ParamsFormat.AccountsParams.Add(new AccountParams("0", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("00", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("01", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("02", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("03", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("04", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("05", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("06", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("07", EnumAccountTypes.Clients));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("9", EnumAccountTypes.Fournisseurs));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("08", EnumAccountTypes.Fournisseurs));
            base.ParamsFormat.AccountsParams.Add(new AccountParams("09", EnumAccountTypes.Fournisseurs));

            // Every line of this format is cut by position, using the widths loaded into
            // FieldsLength.
            getFields.FixedLength = true;
        }

        /// <summary>
        /// Turns the 12-digit cents field into a decimal string. 000000002551 becomes 0000000025.51
        /// once the separator goes in before the last two digits, then 25.51 after leading zeros
        /// are trimmed; an all-zero field gives .00. Insert(10) needs at least ten characters,
        /// which the entry check enforces by requiring exactly twelve.
        /// </summary>
        private string getAmount(List<string> champs)
        {
            string amount = champs[(int)enEntry.Amount].Insert(10, Nfi.CurrencyDecimalSeparator).TrimStart(new char[] { '0' });
         
            // Only '-' in the sign field makes the amount negative; '+' or any other character
            // leaves it positive.
            if (champs[(int)enEntry.Sign] == "-")
            {
                amount = "-" + amount;
            }

            return amount;
        }

        /// <summary>
        /// Construit une ligne d’écriture comptable dans le format
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="entryLine"></param>
        /// <param name="obs"></param>
        /// <param name="stbLine"></param>
        /// <returns></returns>
        private Errors GetAccountingEntryLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, ref StringBuilder stbLine)
        {
            // Builds one 168-character M line by appending fields in enEntry order. Each Append
            // must keep its width for CheckStructLineAccountingEntry and the importer to find the
            // later fields. The currency code is appended unpadded, so it must be three
            // characters. Nothing is added to the returned Errors.
            Errors errors = new Errors();

            // The account and journal written are the ones returned by obs for Folder.Format1To2,
            // not the objects held by the line and entry.
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);

            stbLine.Append("M");
            stbLine.Append(account.General.PadRight(8));
            // Short journal field: the code is cut to two characters but not padded, so the
            // two-character width holds only for codes of at least two characters.
            stbLine.Append(HelperFormat.TruncateRight(journal.Code, 2));
            // Fixed filler for the three-character field at positions 11-13.
            stbLine.Append("000");

            // The day comes from the line, the month and year from its entry; an impossible
            // combination such as day 31 in month 4 throws ArgumentOutOfRangeException.
            DateTime date = new DateTime(entry.Year, entry.Month, entryLine.Day);

            // Two-digit year: 23 June 2015 is written as 230615.
            stbLine.Append(date.ToString("ddMMyy"));
            stbLine.Append(" ");

            string purpose = entryLine.Purpose;
            string amount = String.Empty;
            string voucherNumber = entryLine.VoucherNumber;

            // The ASCII conversion runs first, then capitals, and only then is the purpose cut, so
            // the lengths counted are those of the converted text.
            if (this.ParamsFormat.Ascii)
            {
                purpose = HelperFormat.ToASCII(purpose);
            }

            if (this.ParamsFormat.CapitalLetters)
            {
                purpose = HelperFormat.CapitalLetter(purpose);
            }

            // 20-character purpose field; the same converted purpose is written again later at
            // ManualPurposeSizeMax width.
            if (this.ParamsFormat.CutPurposeRight)
            {
                stbLine.Append(HelperFormat.TruncateRight(purpose, 20).PadRight(20));
            }
            else
            {
                stbLine.Append(HelperFormat.TruncateLeft(purpose, 20).PadRight(20));
            }

            /// sens 
            if (entryLine.HostAmount.Credit == 0)
            {
                stbLine.Append("D");

                // A negative amount is written as its absolute value with '-' in the sign field.
                // The cast to long drops anything below a cent, so 12.349 gives 1234, and 25.51
                // gives 2551, later left-padded to 000000002551.
                if (entryLine.HostAmount.Debit >= 0)
                {
                    amount = ((long)(entryLine.HostAmount.Debit * 100)).ToString();
                    stbLine.Append("+");
                }
                else
                {
                    amount = ((long)(entryLine.HostAmount.Debit * -100)).ToString();
                    stbLine.Append("-");
                }
            }
            else
            {
                stbLine.Append("C");

                if (entryLine.HostAmount.Credit >= 0)
                {
                    amount = ((long)(entryLine.HostAmount.Credit * 100)).ToString();
                    stbLine.Append("+");
                }
                else
                {
                    amount = ((long)(entryLine.HostAmount.Credit * -100)).ToString();
                    stbLine.Append("-");
                }
            }

            ///(montant 12)
            stbLine.Append(amount.PadLeft(12, '0'));

            /// (espaces 8)
            stbLine.AppendFormat(String.Empty.PadRight(8));

            /// date d’échéance ( Si seulement une échéance)
            if ((entryLine.Dues.Count == 1) && IsDuesExportable(entry.Year, entry.Month, entryLine))
            {
                // The due date is written only for a single due that IsDuesExportable accepts.
                // With none, several or a refused one, the entry date fills the field, so the
                // field is filled in every case.
                stbLine.Append(entryLine.Dues[0].Date.ToString("ddMMyy"));
            }
            else
            {
                stbLine.Append(date.ToString("ddMMyy"));
            }

            /// (espaces 5)
            stbLine.Append(String.Empty.PadRight(5));

            // The voucher conversions mirror those applied to the purpose above.
            if (this.ParamsFormat.Ascii)
            {
                voucherNumber = HelperFormat.ToASCII(voucherNumber);
            }

            if (this.ParamsFormat.CapitalLetters)
            {
                voucherNumber = HelperFormat.CapitalLetter(voucherNumber);
            }

            /// pièce courte (5)
            if (this.ParamsFormat.CutVoucherRight)
            {
                // The same voucher number is written three times, cut to 5, 8 and 20 characters;
                // the importer reads only the 8-character copy at enEntry.VoucherNumber.
                stbLine.Append(HelperFormat.TruncateRight(voucherNumber, 5).PadRight(5));
            }
            else
            {
                stbLine.Append(HelperFormat.TruncateLeft(voucherNumber, 5).PadRight(5));
            }

            /// (espaces 20)
            stbLine.Append(String.Empty.PadRight(20));

            /// pièce longue (8)
            if (this.ParamsFormat.CutVoucherRight)
            {
                stbLine.Append(HelperFormat.TruncateRight(voucherNumber, 8).PadRight(8));
            }
            else
            {
                stbLine.Append(HelperFormat.TruncateLeft(voucherNumber, 8).PadRight(8));
            }

            /// devise (3)
            stbLine.Append(String.IsNullOrEmpty(entryLine.VoucherAmount.Currency) ? obs.Folder.Currency : entryLine.VoucherAmount.Currency);

            /// Code journal (3)
            stbLine.Append(HelperFormat.TruncateRight(journal.Code, 3).PadRight(3));

            /// (espaces 3)
            stbLine.Append(String.Empty.PadRight(3));

            /// libellé auxiliaire (30)
            if (this.ParamsFormat.CutPurposeRight)
            {
                // The label field reuses the converted purpose at ManualPurposeSizeMax (30)
                // characters; on import this field is taken over the 20-character purpose whenever
                // it is not empty.
                stbLine.Append(HelperFormat.TruncateRight(purpose, this.ManualPurposeSizeMax).PadRight(this.ManualPurposeSizeMax));
            }
            else
            {
                stbLine.Append(HelperFormat.TruncateLeft(purpose, this.ManualPurposeSizeMax).PadRight(this.ManualPurposeSizeMax));
            }

            /// (espaces 2)
            stbLine.Append(String.Empty.PadLeft(2));

            /// pièce (20)
            if (this.ParamsFormat.CutVoucherRight)
            {
                // Final 20-character field; with it the line reaches 168 characters, the sum of
                // accountingEntryFieldsLength.
                stbLine.Append(HelperFormat.TruncateRight(voucherNumber, 20).PadRight(20));
            }
            else
            {
                stbLine.Append(HelperFormat.TruncateLeft(voucherNumber, 20).PadRight(20));
            }

            return errors;
        }

        /// <summary>
        /// Construit une ligne de compte dans le format
        /// </summary>
        /// <param name="account"> compte</param>
        /// <param name="obs"></param>
        /// <returns></returns>
        private Errors GetAccountLineFromDocument(Account account, OpenBS obs, ref StringBuilder stbLine)
        {
            // Builds a 288-character C line matching accountFieldsLength, with the layout chosen
            // by the account's Type. Clients get centralizer 41100000 and type letter C,
            // Fournisseurs get 40100000 and F, and any other type gets eight blanks and G. The
            // method returns null, and both export methods ignore the result.
            stbLine.Append('C');
            // Padded to eight characters but not cut, so a longer account number would shift the
            // later fields.
            stbLine.Append(account.General.PadRight(8));
            stbLine.Append(HelperFormat.TruncateRight(account.FullName, 30).PadRight(30));

            // Seven-character short name taken from the start of FullName: 'Banque' becomes
            // 'Banque ' and 'Fournisseur X' becomes 'Fournis'.
            if (account.FullName.Length < 7)
            {
                stbLine.Append(account.FullName.PadRight(7));
            }
            else
            {
                stbLine.Append(account.FullName.Substring(0, 7));
            }

            // Four '+' signs, each followed by twelve zeros, fill the 52-character block at
            // enAccount.ZeroPlus.
            stbLine.Append("+000000000000+000000000000+000000000000+000000000000");

            if (account.Type == EnumAccountTypes.Clients)
            {
                stbLine.Append("41100000");
                // The 111 blanks come before the type letter, which the check reads at
                // enAccount.AccountType. The letter plus 62 blanks fill the 63-character field,
                // and '0 0 0 0' fills the last seven.
                stbLine.AppendFormat(String.Empty.PadLeft(111));
                stbLine.Append("CN");
                stbLine.AppendFormat(String.Empty.PadLeft(62));
                stbLine.Append("0 0 0 0");
            }
            else if (account.Type == EnumAccountTypes.Fournisseurs)
            {
                stbLine.Append("40100000");
                stbLine.AppendFormat(String.Empty.PadLeft(111));
                stbLine.Append("FN");
                stbLine.AppendFormat(String.Empty.PadLeft(62));
                stbLine.Append("0 0 0 0");
            }
            else
            {
                // Eight blanks for the empty centralizer field plus the 111-blank field; after
                // 'GN', 68 blanks and '0' fill the 63- and 7-character fields together.
                stbLine.AppendFormat(String.Empty.PadLeft(119));
                stbLine.Append("GN");
                stbLine.AppendFormat(String.Empty.PadLeft(68));
                stbLine.Append("0");
            }

            return null;
        }

        /// <summary>
        /// vérifie la structure physique ligne de compte
        /// </summary>
        /// <param name="line"> ligne</param>
        /// <param name="isImport"> import</param>
        /// <param name="obs"></param>
        /// <returns></returns>
        private Errors CheckStructLineAccount(string line, bool isImport, OpenBS obs, int lineNumber)
        {
            // Validates a C line: the type letter must be G, C or F, otherwise a single fatal
            // error is returned at once. Then only the account number and the 30-character name
            // are passed to CheckAccount, with true as its flag.
            Errors errors = new Errors();
            List<string> fields = null;

            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(accountFieldsLength);

            fields = getFields.Split(line, true);

            if (!fields[(int)enAccount.AccountType].Equals("G") &&
                !fields[(int)enAccount.AccountType].Equals("C") &&
                !fields[(int)enAccount.AccountType].Equals("F"))
            {
                /// type de compte incorrect
                errors.Add(new Error(true, EnumErrors.EType,
                    Resource.AccountTypeInvalid,
                    Resource.Account + " : " + fields[(int)enAccount.Account], lineNumber, ""));
                return errors;
            }

            Account account = new Account();

            account.General = fields[(int)enAccount.Account];
            account.FullName = fields[(int)enAccount.Purpose];

            errors.AddRange(CheckAccount(account, true, lineNumber));

            return errors;
        }


        /// <summary>
        /// verifie la structure physique ligne ecriture comptable
        /// </summary>
        /// <param name="line"> ligne</param>
        /// <param name="isImport"> import</param>
        /// <returns></returns>
        private Errors CheckStructLineAccountingEntry(string line, bool isImport, OpenBS obs, int lineNumber)
        {
            // Validates an M line in a fixed order. Every step after the journal check runs only
            // while errors.Fatal is still 0, so the first fatal problem stops the rest. It runs on
            // file lines during import and, with isImport false, on lines built by the exporter.
            Errors errors = new Errors();
            List<string> fields = null;

            /// M  0E945120 VT20150623clientA             D  +000000002551    20150723    2015      FT001S     2015VE0000010001   AC301                                001                                                               

            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(accountingEntryFieldsLength);

            fields = getFields.Split(line, true);

            Journal journal = new Journal();

            // The 3-character long journal field takes priority, and the 2-character short field
            // is used only when it is empty; ImportAccountingEntry makes the same choice, so check
            // and import see the same journal.
            if (String.IsNullOrEmpty(fields[(int)enEntry.LongJournalCode]))
            {
                journal.Code = fields[(int)enEntry.JournalCode];
            }
            else
            {
                journal.Code = fields[(int)enEntry.LongJournalCode];
            }

            errors.AddRange(CheckJournal(journal, false, lineNumber));

            DateTime date = DateTime.MinValue;

            if (errors.Fatal == 0)
            {
                // ParseDate's result is added as returned; if date is still MinValue afterwards,
                // the date check below is skipped.
                errors.Add((HelperFormat.ParseDate(fields[(int)enEntry.Date],
                    new string[] { "ddMMyy" }, out date)));
            }

            if (errors.Fatal == 0 && date != DateTime.MinValue)
            {
                errors.AddRange(CheckDate(isImport, date, obs, lineNumber));
            }

            /// On vérifie le journal est fermé
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckClosedJournal(isImport, obs, journal, date, lineNumber));
            }

            /// On vérifie le numero de compte
            if (errors.Fatal == 0)
            {
                // Only the account number is checked here, with false as CheckAccount's flag,
                // whereas account lines pass true.
                Account account = new Account();
                account.General = fields[(int)enEntry.Account];

                errors.AddRange(CheckAccount(account, false, lineNumber));
            }

            /// On vérifie le montant
            // A record cut inside its 12-digit amount cannot be read as cents.
            if (errors.Fatal == 0 && fields[(int)enEntry.Amount].Length != 12)
            {
                errors.Add(new Error(true, EnumErrors.EAmount, Resource.AmountInvalid, Resource.Amount + " : " + fields[(int)enEntry.Amount], lineNumber, ""));
            }
            // The separator goes in before the last two digits and leading zeros are trimmed, as
            // in getAmount, but the sign field is not applied: 000000002551 is checked as 25.51
            // whatever the sign.
            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckAmount(fields[(int)enEntry.Amount].Insert(10, Nfi.CurrencyDecimalSeparator).TrimStart(new char[] { '0' }), 0, lineNumber));
            }
            /// on vérifie le sens
            if (errors.Fatal == 0)
            {
                // Sens must be C or D; any other letter is reported by CheckSens.
                errors.AddRange(CheckSens(fields[(int)enEntry.Sens], "C", "D", lineNumber));
            }

            /// on vérifie la date d’échéance
            if (errors.Fatal == 0 && (int)enEntry.DueDate < fields.Count)
            {
                // The due date is examined only when the split produced field 11. ParseDate's
                // return value is not added here, so only a parsed, non-MinValue due date reaches
                // CheckDueDate, which receives it together with the entry date.
                DateTime dueDate = DateTime.MinValue;

                HelperFormat.ParseDate(fields[(int)enEntry.DueDate], new string[] { "ddMMyy" }, out dueDate);

                if (errors.Fatal == 0 && DateTime.Compare(dueDate, DateTime.MinValue) != 0)
                {
                    errors.AddRange(CheckDueDate(dueDate, date, lineNumber));
                }
            }

            /// on vérifie le numéro de pièce
            if (errors.Fatal == 0)
            {
                // Checks the 8-character voucher field, the one that import stores.
                errors.AddRange(CheckVoucherNumber(fields[(int)enEntry.VoucherNumber], lineNumber));
            }

            /// On vérifie le libellé d’écriture
            if (errors.Fatal == 0)
            {
                // The 30-character label is preferred; the 20-character purpose is checked only
                // when the label is empty, matching ImportAccountingEntry.
                if (!String.IsNullOrEmpty(fields[(int)enEntry.Label]))
                {
                    errors.AddRange(CheckManualPurpose(fields[(int)enEntry.Label], lineNumber));
                }
                else
                {
                    errors.AddRange(CheckManualPurpose(fields[(int)enEntry.Purpose], lineNumber));
                }
            }

            return errors;
        }

        /// <summary>
        /// Importe un compte dans OpenBS
        /// </summary>
        /// <param name="obs">OpenBS</param>
        /// <param name="Line"> ligne</param>
        /// <returns></returns>
        private Errors ImportAccount(OpenBS obs, string line)
        {
            // Adds the account from a C line using only its number and name; the type letter and
            // centralizer field are not read, and the type is stored as Inconnu. Returns null
            // rather than an Errors object.
            List<string> fields = null;

            getFields.FieldsLength.Clear();
            // Reads the widths through the AccountFieldsLength property, which is the same array
            // the check uses.
            getFields.FieldsLength.AddRange(AccountFieldsLength);

            fields = getFields.Split(line, true);

            obs.AddAccount(fields[(int)enAccount.Account], string.Empty, this.Guid, fields[(int)enAccount.Purpose], EnumAccountTypes.Inconnu);

            return null;
        }

        /// <summary>
        /// importe une écriture comptable dans OpenBS
        /// </summary>
        /// <param name="obs"> OpenBS</param>
        /// <param name="line"> ligne </param>
        /// <returns></returns>
        private Errors ImportAccountingEntry(OpenBS obs, string line, int lineNumber)
        {
            // Turns one M line into an EntryLine and appends it to the Entry of the same journal,
            // month and year for this format, creating and counting that Entry on first use. An
            // empty line adds nothing and returns an empty Errors.
            Errors errors = new Errors();
            EntryLine entryLine = null;

            if (!String.IsNullOrEmpty(line))
            {

                List<string> fields = null;

                getFields.FieldsLength.Clear();
                getFields.FieldsLength.AddRange(accountingEntryFieldsLength);

                fields = getFields.Split(line, true);

                // ParseExact throws FormatException for a date that is not six digits in ddMMyy
                // order, where CheckStructLineAccountingEntry reports it as an error instead. The
                // two-digit year is resolved by the en-US calendar's century rule.
                DateTime date = DateTime.ParseExact(fields[(int)enEntry.Date], "ddMMyy", new CultureInfo("en-US"), DateTimeStyles.None);

                entryLine = new EntryLine(lineNumber);

                /// guid format
                entryLine.FormatGuid = this.Guid;

                /// libellé manuel
                if (!string.IsNullOrEmpty(fields[(int)enEntry.Label]))
                {
                    // The label field wins when it is not empty, as in the check.
                    entryLine.Purpose = fields[(int)enEntry.Label];
                }
                else
                {
                    entryLine.Purpose = fields[(int)enEntry.Purpose];
                }

                /// numero de piece
                entryLine.VoucherNumber = fields[(int)enEntry.VoucherNumber];

                /// Caractères sur ASCII (32 à 255) seulement
                if (ParamsFormat.Ascii)
                {
                    entryLine.Purpose = HelperFormat.ToASCII(entryLine.Purpose);
                    entryLine.VoucherNumber = HelperFormat.ToASCII(entryLine.VoucherNumber);
                }

                /// Majuscules uniquement
                if (ParamsFormat.CapitalLetters)
                {
                    entryLine.Purpose = HelperFormat.CapitalLetter(entryLine.Purpose);
                    entryLine.VoucherNumber = HelperFormat.CapitalLetter(entryLine.VoucherNumber);
                }

                // Only the day is kept on the line; the month and year live on the Entry chosen
                // below from the same date.
                entryLine.Day = date.Day;

                // The line's due date is read from the due date field; a blank one adds no due.
                DateTime dueDate;
                // A due is added only when ParseDate returns null and the date is not MinValue;
                // CheckDues then validates the line's dues against the entry date.
                if (HelperFormat.ParseDate(fields[(int)enEntry.DueDate], new string[] { "ddMMyy" }, out dueDate) == null && dueDate != DateTime.MinValue)
                    entryLine.Dues.Add(new Due(dueDate));
                errors.AddRange(CheckDues(date, entryLine, true, lineNumber));
            
                // The value returned by AddAccount becomes the line's account, created with an
                // empty name and type Inconnu.
                entryLine.Account = obs.AddAccount(fields[(int)enEntry.Account], "", this.Guid, "", EnumAccountTypes.Inconnu);

                Journal journal;

                // Same long-over-short journal choice as in CheckStructLineAccountingEntry.
                if (String.IsNullOrEmpty(fields[(int)enEntry.LongJournalCode]))
                {
                    journal = obs.AddJournal(fields[(int)enEntry.JournalCode], this.Guid, "", EnumJournalTypes.Inconnu);
                }
                else
                {
                    journal = obs.AddJournal(fields[(int)enEntry.LongJournalCode], this.Guid, "", EnumJournalTypes.Inconnu);
                }

                /// On traite le sens qui doit être positif
                Amount amount = new Amount();

                // getAmount already returns a string, so ToString(Nfi) gives it back unchanged
                // before ParseDecimal reads it with the en-US separator: sign '-' with
                // 000000002551 gives -25.51.
                decimal amnt = HelperFormat.ParseDecimal(getAmount(fields).ToString(this.Nfi), this.Nfi);

                // C puts the amount on the credit side, and any other Sens, not only D, is taken
                // as debit. The sign is kept, so a negative credit stays a negative credit.
                if (fields[(int)enEntry.Sens].Equals(((char)enSens.Credit).ToString()))
                {
                    amount.Credit = amnt;
                    amount.Debit = 0;
                }
                else
                {
                    amount.Credit = 0;
                    amount.Debit = amnt;
                }

                string currency = fields[(int)enEntry.Currency];

                /// Si devise non renseignée on prend celle de la base
                if (String.IsNullOrEmpty(currency))
                {
                    currency = obs.Folder.Currency;
                }

                /// Si la pièce est de devise base
                if (currency == obs.Folder.Currency)
                {
                    // In the folder currency the amount serves as both host and voucher amount;
                    // otherwise only VoucherAmount is set and HostAmount keeps whatever EntryLine
                    // started with.
                    amount.Currency = obs.Folder.Currency;
                    entryLine.HostAmount = amount;
                    entryLine.VoucherAmount = amount;
                }

                else
                {
                    amount.Currency = currency;
                    entryLine.VoucherAmount = amount;
                }

                /// On récupère une écriture
                Entry entry = obs.GetEntry(date.Month, date.Year, journal.Code, this.Guid);

                // The lookup key is month, year, journal code and this Guid, so all lines of one
                // journal in one month collect into one Entry. InNbEntries counts only newly
                // created entries, while InNbEntryLines counts every imported line.
                if (entry == null)
                {
                    entry = new Entry();
                    entry.FormatGuid = this.Guid;
                    entry.Journal = journal;
                    entry.Month = date.Month;
                    entry.Year = date.Year;
                    obs.AddEntry(entry);
                    obs.InNbEntries++;

                }

                entry.EntriesLines.Add(entryLine);
                obs.InNbEntryLines++;
            }

            return errors;
        }

        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            // Checks a whole file line by line: lines starting with M go to the entry check and
            // lines starting with C to the account check. Empty lines and lines with any other
            // first character are skipped. errors.LineNumber and LineContent are set before each
            // check as context for what it adds.
            Errors errors = new Errors();

            // Progress runs over the stream's byte length and is moved with BaseStream.Position;
            // because StreamReader reads ahead in blocks, the value advances in buffer-sized jumps
            // rather than per line.
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + base.FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                // Numbering starts at 1 and counts empty and skipped lines too, so reported
                // numbers match positions in the file.
                lineNumber++;

                errors.LineNumber = lineNumber;
                errors.LineContent = line;

                if (!String.IsNullOrEmpty(line))
                {

                    if (line.StartsWith("M"))
                    {
                        errors.AddRange(CheckStructLineAccountingEntry(line, true, obs, lineNumber));
                    }

                    if (line.StartsWith("C"))
                    {
                        errors.AddRange(CheckStructLineAccount(line, true, obs, lineNumber));
                    }
                }
            }

            return errors;


        }

        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            // Same reading loop as InternalCheckForImport, dispatching M lines to
            // ImportAccountingEntry and C lines to ImportAccount; it runs no structure checks of
            // its own.
            Errors errors = new Errors();

            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + base.FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                lineNumber++;

                errors.LineNumber = lineNumber;
                errors.LineContent = line;

                if (!String.IsNullOrEmpty(line))
                {
                    if (line.StartsWith("M"))
                    {
                        errors.AddRange(ImportAccountingEntry(obs, line, lineNumber));
                    }

                    if (line.StartsWith("C"))
                    {
                        errors.AddRange(ImportAccount(obs, line));
                    }
                }
            }

            return errors;

        }

        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            // Builds every line the export would write and re-parses it with the import checks
            // using isImport false, so a built line the reader could not split back correctly is
            // reported here. It also increments OutNbEntries and OutNbEntryLines, which
            // InternalExport does not touch.
            Errors errors = new Errors();

            int lineNumber = 0;
            int ctrlMax = 0;

            // This first pass only counts exportable entries to size the progress bar; accounts do
            // not move it.
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    ctrlMax++;
                }

            }

            HelperProgress.Init(ctrl, Resource.ExportTo + " " + base.FormatName, 0, ctrlMax);

            // Reset so the same variable serves as the progress value in the second entry loop.
            ctrlMax = 0;

            StringBuilder stbLine = null;

            /// les comptes
            foreach (Account account in obs.Data.Accounts)
            {
                // Only accounts tagged with this format's Guid are built, and all of them come
                // before any entry line.
                if (account.FormatGuid == this.Guid)
                {
                    lineNumber++;
                    stbLine = new StringBuilder();
                    GetAccountLineFromDocument(account, obs, ref stbLine);

                    errors.LineNumber = lineNumber;
                    errors.LineContent = stbLine.ToString();

                    errors.AddRange(CheckStructLineAccount(stbLine.ToString(), false, obs, lineNumber));

                }
            }


            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, ctrlMax++);

                    obs.OutNbEntries++;

                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineNumber++;

                            stbLine = new StringBuilder();

                            GetAccountingEntryLineFromDocument(entry, entryLine, obs, ref stbLine);

                            errors.LineNumber = lineNumber;
                            errors.LineContent = stbLine.ToString();

                            errors.AddRange(CheckStructLineAccountingEntry(stbLine.ToString(), false, obs, lineNumber));

                            // Dues are checked only when the format supports them and
                            // IsDuesExportable accepts the line.
                            if (this.Due && IsDuesExportable(entry.Year, entry.Month, entryLine))
                            {
                                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, lineNumber));
                            }

                            obs.OutNbEntryLines++;
                        }
                    }
                }

            }

            return errors;

        }

        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            // Writes the same lines in the same order as InternalCheckForExport, accounts first
            // and then entry lines, one WriteLine each. It adds no error, so problems surface only
            // in the check pass.
            Errors errors = new Errors();
            StringBuilder stbLine = null;

            int lineNumber = 0;
            int ctrlMax = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    ctrlMax++;
                }

            }

            HelperProgress.Init(ctrl, Resource.ExportTo + " " + base.FormatName, 0, ctrlMax);

            ctrlMax = 0;

            /// les comptes
            foreach (Account account in obs.Data.Accounts)
            {
                if (account.FormatGuid == this.Guid)
                {
                    lineNumber++;
                    stbLine = new StringBuilder();
                    GetAccountLineFromDocument(account, obs, ref stbLine);

                    errors.LineNumber = lineNumber;
                    errors.LineContent = stbLine.ToString();

                    // WriteLine on a StringBuilder writes its current text followed by the
                    // writer's newline.
                    streamWriter.WriteLine(stbLine);
                }
            }

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    // Progress advances once per exportable entry, not once per line.
                    HelperProgress.SetValue(ctrl, ctrlMax++);

                    foreach (EntryLine line in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(line, obs))
                        {
                            lineNumber++;

                            stbLine = new StringBuilder();

                            GetAccountingEntryLineFromDocument(entry, line, obs, ref stbLine);

                            errors.LineNumber = lineNumber;
                            errors.LineContent = stbLine.ToString();

                            streamWriter.WriteLine(stbLine);
                        }
                    }
                }
            }

            return errors;

        }

        #region enum

        private enum enLineType
        {
            Account,
            AccountingEntry
        }

        /// <summary>
        /// Indices into the list that Split returns for a C line, one per width in
        /// accountFieldsLength; Type is the 8-character centralizer field, while AccountType is the
        /// one-letter G, C or F.
        /// </summary>
        private enum enAccount
        {
            Char = 0,
            Account = 1,
            Purpose = 2,
            ShortPurpose = 3,
            ZeroPlus = 4,
            Type = 5,
            Spaces111 = 6,
            AccountType = 7,
            Spaces62 = 8,
            Zero4 = 9
        }

        /// <summary>
        /// Découpage des champs
        /// </summary>
        private enum enEntry
        {
            /// <summary>
            /// Indices into the split M-line list, one per width in accountingEntryFieldsLength, so
            /// adding or removing a width means renumbering every later member.
            /// </summary>
            Char = 0,
            Account = 1,
            JournalCode = 2,
            Zero3 = 3,
            Date = 4,
            Spaces1 = 5,
            Purpose = 6,
            Sens = 7,
            Sign = 8,
            /// <summary>
            /// Twelve digits of cents with no separator; the field at Sign holds its sign.
            /// </summary>
            Amount = 9,
            Spaces8 = 10,
            DueDate = 11,
            Spaces5 = 12,
            ShortVoucherNumber = 13,
            Spaces20 = 14,
            /// <summary>
            /// The 8-character voucher field that import reads; ShortVoucherNumber and Piece20 hold
            /// the same number cut to 5 and 20 characters.
            /// </summary>
            VoucherNumber = 15,
            Currency = 16,
            LongJournalCode = 17,
            Spaces3 = 18,
            /// <summary>
            /// 30-character label, preferred over Purpose when it is not empty.
            /// </summary>
            Label = 19,
            Spaces2 = 20,
            Piece20 = 21

        }

        /// <summary>
        /// Sens
        /// </summary>
        private enum enSens
        {
            /// <summary>
            /// Char values, so that ((char)enSens.Credit).ToString() yields the "C" that import
            /// compares with the Sens field.
            /// </summary>
            Debit = 'D',
            Credit = 'C'
        }

        #endregion

    }
}
