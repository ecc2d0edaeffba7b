/*
 * Reads and writes an accounting exchange format made of fixed-width text lines, each starting
 * with a three-letter tag. The tags are VER, DOS and EXO for headers, CPT for accounts, JOU for
 * journals, ECR for entry headers and MVT for entry lines. Export walks the OpenBS accounts and
 * exportable entries and turns each into text through the GetLine methods. InternalCheckForExport
 * validates those lines and InternalExport writes them. Import reads a stream line by line and
 * dispatches on the tag, either to the CheckStructLine methods or to the Import methods that add
 * accounts, journals and entries to OpenBS. All parsing shares one StringSplitter, and each caller
 * reloads its field widths before splitting.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;
using System.Runtime.InteropServices;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// Description of FormatIsagri.
    /// </summary>
    [Guid("9B572B63-661B-44a5-835F-D79E41BE97DC")]
    public class FormatIsagri : FormatRS
    {
        /// <summary>
        /// Shared fixed-width splitter that keeps the widths of the last layout loaded. Every user
        /// must clear FieldsLength and add its own layout right before each Split, or the line is
        /// cut with another record's widths.
        /// </summary>
        private StringSplitter getFields = new StringSplitter();
        /// <summary>
        /// CPT layout: tag, three spaces, 10-character account number and 30-character label, 46
        /// characters in all, matching the indexes in enAccount.
        /// </summary>
        private int[] accountFieldsLength = new int[] { 3, 3, 10, 30 };
        /// <summary>
        /// JOU layout: tag, three spaces, 2-character journal code and 30-character label, indexed
        /// by enJournal.
        /// </summary>
        private int[] journalFieldsLength = new int[] { 3, 3, 2, 30 };
        /// <summary>
        /// ECR layout: tag, three spaces, journal code (2), date (8), voucher number (8) and label
        /// (30), 54 characters, indexed by enEntry.
        /// </summary>
        private int[] entryFieldsLength = new int[] { 3, 3, 2, 8, 8, 30 };
        /// <summary>
        /// MVT layout: tag, three spaces, account (10), label (30), debit (13) and credit (13), 72
        /// characters, indexed by enEntryLine.
        /// </summary>
        private int[] entryLineFieldsLength = new int[] { 3, 3, 10, 30, 13, 13 };

        /// <summary>
        /// Returns the array itself, so changing one of its elements changes the widths used by
        /// every later split of this record type.
        /// </summary>
        public int[] AccountFieldsLength
        {
            get { return accountFieldsLength; }
        }

        public int[] JournalFieldsLength
        {
            get { return journalFieldsLength; }
        }

        // 3 : date : "ddmmyyyy"
        public virtual int[] EntryFieldsLength
        {
            // Virtual, so a derived format can supply another ECR layout; CheckStructLineECR and
            // ImportECR read the widths through this property, not the field.
            get { return entryFieldsLength; }
        }

        //4 : montant débit
        //5 : montant crédit
        public int[] EntryLineFieldsLength
        {
            get { return entryLineFieldsLength; }
        }

		/// <summary>
		/// Returns a fresh instance, which gets its own splitter instead of sharing this one's
		/// field widths.
		/// </summary>
		public override FormatRS Create()
		{
            return new FormatIsagri();
		}

        public FormatIsagri()
		{
            // Sets the fixed description and limits of the format: 2-character journal codes,
            // accounts of 1 to 10 characters, and amounts with exactly two decimals and a point
            // separator.
            this.Guid = new Guid("9B572B63-661B-44a5-835F-D79E41BE97DC");
            this.FormatVersion = "1.0.2";
            this.FormatName = "ISAGRI - ISACOMPTA Version 6.10010";
            this.FormatShortName = "ISAGRI";
            this.FormatHelpName = "Isagri";

            this.Logiciel = "ISAGRI - ISACOMPTA Version 6.10010";
            this.LogicielVersion = "6.10010";

            this.Active = true;
            this.Importable = true;
            this.Exportable = true;

            this.AccountingYear = true;
            this.FolderNumber = false;

            // The en-US number format gives a point separator. With the "F" format used in
            // GetLineMVT it also gives two decimals, so 1234.5 is written as "1234.50".
            this.Nfi = new CultureInfo("en-US", false).NumberFormat;
            this.DecimalSeparator = true;
            this.DecimalNumberMin = 2;
            this.DecimalNumberMax = 2;
            this.AmountNeeded = false;
            this.AmountSizeMax = 10;

            this.AccountCapitalLetters = false;
            this.Centralizator = false;
            this.Auxiliary = false;
            this.FixedGeneral = true;
            this.FixedAuxiliary = true;
            this.AccountSizeMin = 1;
            this.AccountSizeMax = 10;
            this.AuxiliarySizeMin = 0;
            this.AuxiliarySizeMax = 0;
            this.AuxiliaryOnLetters = false;
            this.AuxiliaryOnMaxSize = false;

            this.JournalCapitalLetters = false;
            this.JournalCodeSizeMin = 2;
            this.JournalCodeSizeMax = 2;

            this.ProfitCenter = false;
            this.FixedProfitCenterAxis = false;
            this.ProfitCenterAxisMax = 0;
            this.ProfitCenterAxisSizeMin = 0;
            this.ProfitCenterAxisSizeMax = 0;

            this.VoucherNumberNeeded = false;
            this.VoucherNumberSizeMin = 0;
            this.VoucherNumberSizeMax = 8;

            this.ManualPurposeNeeded = false;
            this.ManualPurposeSizeMin = 0;
            this.ManualPurposeSizeMax = 20;

            this.MultiCurrency = false;
            this.HostAmountNeeded = false;

            this.Due = true;
            this.MultiDue = false;

            this.FileExtensionImport = "isa";
            this.FileExtensionExport = "isa";
            this.DefaultFileNameImport = String.Empty;
            this.DefaultFileNameExport = String.Empty;

            #region ParamsFormat

            // Cleared first so that only the defaults added below remain, even if ParamsFormat
            // already held journals, accounts or centralizators.
            ParamsFormat.AccountsParams.Clear();
            ParamsFormat.JournalsParams.Clear();
            ParamsFormat.Centralizators.Clear();

            //General Section
            ParamsFormat.Centralizator = false;
            ParamsFormat.Auxiliary = false;
            ParamsFormat.AuxiliaryLength = 0;
            ParamsFormat.DecimalNumber = 2;

            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = false;
            ParamsFormat.FixedAuxiliary = false;
            
            ParamsFormat.GeneralLength = 10;
            ParamsFormat.ProfitCenterAxisLength = 15;
            ParamsFormat.JournalCodeLength = 2;

            //Import / Export Section
            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = true;
            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            // Journals
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

            //Accounts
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

            // Switches the splitter to fixed-length cutting, which the width arrays above are
            // written for.
            getFields.FixedLength = true;
		}

		/// <summary>
		/// Builds the three lines written before any account: a version line and a folder line of
		/// constant text, and an EXO line holding the folder's starting and ending dates, each as
		/// ddMMyyyy, 16 digits back to back.
		/// </summary>
		private List<StringBuilder> GetHeaderLines(OpenBS obs)
        {
            List<StringBuilder> lines = new List<StringBuilder>()
                { 
                    new StringBuilder("VER   02000008550"),
                    new StringBuilder("DOS   0"),
                    new StringBuilder(String.Format("EXO   {0}{1}", obs.Folder.StartingDate.ToString("ddMMyyyy"), obs.Folder.EndingDate.ToString("ddMMyyyy")))
                };

            return lines;
        }

		/// <summary>
		/// Compte
		/// </summary>
		private Errors GetLineAccount(Account account, out string line)
		{
            // Builds a CPT line. The account number is cut to 10 characters and right-aligned, and
            // the full name is cut to 30 characters and also padded on the left, giving 46
            // characters; account 401 becomes seven spaces followed by 401. It always returns
            // null, and callers ignore the result.
            line = "CPT   ";
            line += HelperFormat.TruncateRight(account.General, 10).PadLeft(10); // Compte comptable (10 caractères)
            line += HelperFormat.TruncateRight(account.FullName, 30).PadLeft(30); // Libellé (30 caractères)

            return null;
        }

        /// <summary>
		/// Journal
		/// </summary>
        private Errors GetLineJournal(Journal journal, out string line)
        {
            line = "JOU   ";
            // The code is padded on the left without truncation, so journal A is written as " A";
            // the label is then padded on the right, unlike the CPT label.
            line += journal.Code.PadLeft(2); // Code journal (2 caractères)
            line += HelperFormat.TruncateRight(journal.FullName, 30).PadRight(30); // Libellé (30 caractères)

            return null;
        }

        /// <summary>
		/// Entrée
		/// </summary>
        private Errors GetLineECR(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            // Builds the single ECR header of an entry. The journal is looked up through the
            // folder's Format1To2 mapping; when none is found, a fatal EJournal error is returned
            // and line stays empty.
            Errors errors = new Errors();
            line = String.Empty;

            Journal j = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            if (j == null)
            {
                errors.Add(new Error(true, EnumErrors.EJournal, String.Format(Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, "")); // Journal joint null
                return errors;
            }

            StringBuilder l = new StringBuilder("ECR   ");
            l.Append(j.Code.PadLeft(2)); // Code journal (2 caractères)
            // The day, voucher number and label all come from the entry's first line, whichever
            // entryLine is passed in, so EntriesLines must not be empty.
            DateTime d = new DateTime(entry.Year, entry.Month, entry.EntriesLines[0].Day);
            l.Append(d.ToString("ddMMyyyy")); // Date (8 caractères)

            string voucherNumber, purpose;
            string p = entry.EntriesLines[0].Purpose;
            // The label goes through optional ASCII conversion and upper-casing, then is cut to 30
            // characters from the side chosen by CutPurposeRight. The voucher below follows the
            // same steps with 8 characters and CutVoucherRight.
            if (ParamsFormat.Ascii)
                p = HelperFormat.ToASCII(p);
            if (ParamsFormat.CapitalLetters)
                p = HelperFormat.CapitalLetter(p);
            if (ParamsFormat.CutPurposeRight)
                purpose = HelperFormat.TruncateRight(p, 30);
            else
                purpose = HelperFormat.TruncateLeft(p, 30);

            string v = entry.EntriesLines[0].VoucherNumber;
            if (ParamsFormat.Ascii)
                v = HelperFormat.ToASCII(v);
            if (ParamsFormat.CapitalLetters)
                v = HelperFormat.CapitalLetter(v);
            if (!ParamsFormat.CutVoucherRight)
                voucherNumber = HelperFormat.TruncateLeft(v, 8);
            else
                voucherNumber = HelperFormat.TruncateRight(v, 8);

            // The voucher is appended before the label, although the label was prepared first;
            // this order matches enEntry.
            l.Append(voucherNumber.PadRight(8)); // Numéro de pièce (8 caractères)
            l.Append(purpose.PadRight(30)); // Libellé de l'écriture (30 caractères)

            line = l.ToString();

            return errors;
        }

        /// <summary>
		/// Ligne d'écriture
		/// </summary>
        private Errors GetLineMVT(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            line = String.Empty;
            Errors errors = new Errors();
            
            // Builds one MVT line for an entry line using the target account found through
            // Format1To2. A missing account gives a fatal EAccount error and an empty line.
            StringBuilder l = new StringBuilder("MVT   ");
            Account a = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            if (a == null)
            {
                errors.Add(new Error(true, EnumErrors.EAccount, String.Format(Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, "")); // Compte joint null
                return errors;
            }
            l.Append(HelperFormat.TruncateRight(a.General, 10).PadLeft(10)); // Compte comptable (10 caractères)
            // The label is taken from this entry line as is, with no ASCII, capital-letter or
            // cut-side options, unlike the ECR label.
            l.Append(HelperFormat.TruncateRight(entryLine.Purpose, 30).PadRight(30)); // Libellé (30 caractères)
            // A zero amount is written as 13 spaces rather than "0.00", so a line normally shows
            // only its debit or only its credit. A debit of 1234.5 becomes six spaces followed by
            // "1234.50".
            l.Append(entryLine.HostAmount.Debit.Equals(decimal.Zero) ? String.Empty.PadLeft(13) : entryLine.HostAmount.Debit.ToString("F", Nfi).PadLeft(13));
            l.Append(entryLine.HostAmount.Credit.Equals(decimal.Zero) ? String.Empty.PadLeft(13) : entryLine.HostAmount.Credit.ToString("F", Nfi).PadLeft(13));

            line = l.ToString();

            return errors;
        }

		/// <summary>
		/// Check compte
		/// </summary>
		private Errors CheckStructLineCPT(OpenBS obs, string line, int lineNumber)
        {
            // Re-reads a CPT line with the account widths and passes the resulting temporary
            // Account to CheckAccount. It serves both for imported lines and for lines generated
            // during the export check.
            Errors errors = new Errors();

            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(AccountFieldsLength);
            List<string> _fields = getFields.Split(line, true);

            Account account = new Account();
            account.General = _fields[(int)enAccount.Number];
            account.FullName = _fields[(int)enAccount.Purpose];

            errors.AddRange(CheckAccount(account, true, lineNumber));

            return errors;
        }

        /// <summary>
		/// Check journal
		/// </summary>
        private Errors CheckStructLineJOU(OpenBS obs, string line, int lineNumber)
        {
            // Same as the CPT check, for JOU lines through CheckJournal.
            Errors errors = new Errors();

            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(JournalFieldsLength);
            List<string> _fields = getFields.Split(line, true);

            Journal journal = new Journal();
            journal.Code = _fields[(int)enJournal.Code];
            journal.FullName = _fields[(int)enJournal.Purpose];

            errors.AddRange(CheckJournal(journal, true, lineNumber));
            
            return errors;
        }

		/// <summary>
		/// Check entry
		/// </summary>
        protected virtual Errors CheckStructLineECR(OpenBS obs, string line, bool import, int lineNumber)
        {
            // Checks an ECR line in stages: journal code, date parsing, date range, closed
            // journal, then voucher number. Each stage runs only while no fatal error has been
            // recorded, so the first fatal problem stops the rest. Nothing is checked when
            // CheckECRLine returns true.
            Errors errors = new Errors();

            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(EntryFieldsLength);
            List<string> _fields = getFields.Split(line, true);

            if (!CheckECRLine(_fields))
            {
                Journal journal = new Journal();
                journal.Code = _fields[(int)enEntry.JournalCode];
                errors.AddRange(CheckJournal(journal, false, lineNumber));

                DateTime dt = new DateTime();
                if (errors.Fatal == 0)
                    errors.Add(HelperFormat.ParseDate(_fields[(int)enEntry.Date], new string[] { "ddMMyyyy" }, out dt));
                // The date-range check runs only when ParseDate produced a value other than
                // DateTime.MinValue.
                if (errors.Fatal == 0 && dt != DateTime.MinValue)
                    errors.AddRange(CheckDate(import, dt, obs, lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckClosedJournal(import, obs, journal, dt, lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckVoucherNumber(_fields[(int)enEntry.VoucherNumber], lineNumber));
            }

            return errors;
		}

        /// <summary>
        /// Hook that returns false here, so every ECR line is checked and imported. A derived
        /// format can return true for a split line to make both CheckStructLineECR and ImportECR
        /// pass over it.
        /// </summary>
        protected virtual  bool CheckECRLine(List<string> Line)
        {
            return false;
        }

        /// <summary>
		/// Check ligne d'écritures
		/// </summary>
        private Errors CheckStructLineMVT(OpenBS obs, string line, bool import, int lineNumber)
        {
            // Checks an MVT line. The account is checked first, and the amount and label are
            // checked only if the account gave no fatal error.
            Errors errors = new Errors();

            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(EntryLineFieldsLength);
            List<string> _fields = getFields.Split(line, true);

            Account account = new Account();
            account.General = _fields[(int)enEntryLine.Account];
            errors.AddRange(CheckAccount(account, false, lineNumber));

            // Only one amount is checked: the credit field when it is non-empty, otherwise the
            // debit field.
            if (errors.Fatal == 0)
                errors.AddRange(CheckAmount(String.IsNullOrEmpty(_fields[(int)enEntryLine.Credit]) ? _fields[(int)enEntryLine.Debit] : _fields[(int)enEntryLine.Credit], 0, lineNumber));
            if (errors.Fatal == 0)
                errors.AddRange(CheckManualPurpose(_fields[(int)enEntryLine.Purpose], lineNumber));

            return errors;
		}
		
		/// <summary>
		/// Import compte
		/// </summary>
        private Errors ImportCPT(OpenBS obs, string line)
        {
            // Adds the account from a CPT line to OpenBS under this format's Guid, with type
            // Inconnu. It always returns null.
            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(AccountFieldsLength);
            List<string> _fields = getFields.Split(line, true);

            obs.AddAccount(_fields[(int)enAccount.Number], String.Empty, Guid, _fields[(int)enAccount.Purpose], EnumAccountTypes.Inconnu);

            return null;
        }

        /// <summary>
		/// Import journal
		/// </summary>
        private Errors ImportJOU(OpenBS obs, string line)
        {
            // Adds the journal from a JOU line to OpenBS under this format's Guid, with type
            // Inconnu. It always returns null.
            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(JournalFieldsLength);
            List<string> _fields = getFields.Split(line, true);

            obs.AddJournal(_fields[(int)enJournal.Code], Guid, _fields[(int)enJournal.Purpose], EnumJournalTypes.Inconnu);

            return null;
        }

        /// <summary>
        /// Adds one entry line to entry from an MVT line, re-reading the stored ECR line each time.
        /// Every MVT line under the same ECR header sets the same month, year and journal on the
        /// entry again. The returned Errors list is always empty.
        /// </summary>
        private Errors ImportECR(Entry entry, OpenBS obs, string lineECR, string lineMVT, object ctrl, int lineNumber)
		{
            EntryLine entryLine = null;
            Amount amount = null;

            Errors errors = new Errors();

            List<string> _fields = null;

            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(EntryFieldsLength);
            _fields = getFields.Split(lineECR, true);

            if (!CheckECRLine(_fields))
            {
                // ParseExact throws a FormatException when the field is not a valid ddMMyyyy date.
                DateTime dateTime = DateTime.ParseExact(_fields[(int)enEntry.Date], "ddMMyyyy", new CultureInfo("en-US"));

                entry.FormatGuid = Guid;
                entry.Month = dateTime.Month;
                entry.Year = dateTime.Year;
                // The journal named by the ECR line is passed to AddJournal with an empty label
                // and type Inconnu.
                entry.Journal = obs.AddJournal(_fields[(int)enEntry.JournalCode], Guid, "", EnumJournalTypes.Inconnu);
                string voucherNumber = _fields[(int)enEntry.VoucherNumber];

                getFields.FieldsLength.Clear();
                getFields.FieldsLength.AddRange(EntryLineFieldsLength);
                _fields = getFields.Split(lineMVT, true);

                // ligne d'écriture
                entryLine = new EntryLine(lineNumber);
                entryLine.FormatGuid = Guid;
                entryLine.VoucherNumber = voucherNumber;
                entryLine.Purpose = _fields[(int)enEntryLine.Purpose];
                // The day comes from the ECR date, so all lines imported under one header share
                // that day.
                entryLine.Day = dateTime.Day;
                entryLine.Account = obs.AddAccount(_fields[(int)enEntryLine.Account], "", Guid, "", EnumAccountTypes.Inconnu);

                // montants
                amount = new Amount();
                // An empty debit field means a credit line. Otherwise the line is read as a debit
                // and the credit field is ignored, so a line holding both amounts keeps only the
                // debit.
                if (String.IsNullOrEmpty(_fields[(int)enEntryLine.Debit]))
                {
                    amount.Credit = HelperFormat.ParseDecimal(_fields[(int)enEntryLine.Credit], Nfi);
                    amount.Debit = decimal.Zero;
                }
                else
                {
                    amount.Credit = decimal.Zero;
                    amount.Debit = HelperFormat.ParseDecimal(_fields[(int)enEntryLine.Debit], Nfi);
                }
                amount.Currency = obs.Folder.Currency;
                entryLine.HostAmount = amount;
                // The host amount and the voucher amount are set to the same Amount object.
                entryLine.VoucherAmount = amount;

                entry.EntriesLines.Add(entryLine);
                obs.InNbEntryLines++;
            }

            return errors;
		}

        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            // Performs the export checks without writing anything. It regenerates the lines the
            // export produces and validates each through the matching CheckStructLine method. id
            // counts the checked lines so that errors can point to them.
            Errors errors = new Errors();
            string lineOut = String.Empty;
            int id = 0;
            int m = 0;

            // The first pass only counts exportable entries, to size the progress bar.
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                    m++;
            }

            HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, m);
            m = 0;

            foreach (Account account in obs.Data.Accounts)
            {
                if (account.FormatGuid == Guid)
                {
                    GetLineAccount(account, out lineOut);
                    id++;
                    errors.LineNumber = id;
                    errors.LineContent = lineOut;
                    errors.AddRange(CheckStructLineCPT(obs, lineOut, id));
                }
            }
            // Besides the accounts, this also checks a JOU line for every journal carrying this
            // format's Guid.
            foreach (Journal journal in obs.Data.Journals)
            {
                if (journal.FormatGuid == Guid)
                {
                    GetLineJournal(journal, out lineOut);
                    id++;
                    errors.LineNumber = id;
                    errors.LineContent = lineOut; 
                    errors.AddRange(CheckStructLineJOU(obs, lineOut, id));
                }
            }

            Journal j = null;
            foreach (Entry e in obs.Document.Entries)
            {
                if (IsEntryExportable(e, obs))
                {
                    HelperProgress.SetValue(ctrl, m++);
                    obs.OutNbEntries++;
                    //Journal
                    if (j != e.Journal)
                    {
                        GetLineJournal(obs.GetJournalJoint(e.Journal, obs.Folder.Format1To2), out lineOut);
                        id++;
                        errors.LineNumber = id;
                        errors.LineContent = lineOut;
                        errors.AddRange(CheckStructLineJOU(obs, lineOut, id));
                        j = e.Journal;
                    }
                    foreach (EntryLine entryLine in e.EntriesLines)
                    {
                        //EntryLine
                        GetLineECR(e, entryLine, obs, out lineOut);
                        id++;
                        errors.LineNumber = id;
                        errors.LineContent = lineOut;
                        errors.AddRange(CheckStructLineECR(obs, lineOut, false, id));

                        GetLineMVT(e, entryLine, obs, out lineOut);
                        id++;
                        errors.LineNumber = id;
                        errors.LineContent = lineOut;
                        errors.AddRange(CheckStructLineMVT(obs, lineOut, false, id));
                        // Due dates are checked per entry line only when Due is set, which the
                        // constructor does.
                        if (Due)
                        {
                            errors.AddRange(CheckDues(e.Year, e.Month, entryLine, false, id));
                        }
                        obs.OutNbEntryLines++;
                    }
                }
            }

            return errors;
        }

        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            // Writes the file in order: header lines, accounts with this format's Guid, then for
            // each exportable entry a JOU line when the journal changes, one ECR line and one MVT
            // line per entry line. errors only tracks the current line number and content.
            Errors errors = new Errors();
            int id = 0;
            int m = 0;
            string lineOut = String.Empty;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                    m++;
            }

            HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, m);
            m = 0;

            foreach (StringBuilder header in GetHeaderLines(obs))
            {
                id++;
                errors.LineNumber = id;
                streamWriter.WriteLine(header);
            }
            foreach (Account account in obs.Data.Accounts)
            {
                if (account.FormatGuid == Guid)
                {
                    GetLineAccount(account, out lineOut);
                    id++;
                    errors.LineNumber = id;
                    errors.LineContent = lineOut;
                    streamWriter.WriteLine(lineOut);
                }
            }
            
            Journal j = null;
            foreach (Entry e in obs.Document.Entries)
            {
                if (IsEntryExportable(e, obs))
                {
                    // The progress value advances once per exportable entry, matching the count
                    // taken by the first loop.
                    HelperProgress.SetValue(ctrl, m++);
                    //Journal
                    if (j != e.Journal)
                    {
                        GetLineJournal(obs.GetJournalJoint(e.Journal, obs.Folder.Format1To2), out lineOut);
                        id++;
                        errors.LineNumber = id;
                        errors.LineContent = lineOut;
                        streamWriter.WriteLine(lineOut);
                        j = e.Journal;
                    }

                    // Reset for each entry so that its ECR header is written once, just before its
                    // first MVT line.
                    bool _createECR = false;
                    foreach (EntryLine entryLine in e.EntriesLines)
                    {
                        //EntryLine
                        if (!_createECR)
                        {   
                            GetLineECR(e, entryLine, obs, out lineOut);
                            id++;
                            errors.LineNumber = id;
                            errors.LineContent = lineOut;
                            streamWriter.WriteLine(lineOut);
                            _createECR = true;
                        }

                        GetLineMVT(e, entryLine, obs, out lineOut);
                        id++;
                        errors.LineNumber = id;
                        errors.LineContent = lineOut;
                        streamWriter.WriteLine(lineOut);
                    }
                }
            }

            return errors;
        }

        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            // Checks a file before import. Each line longer than three characters is dispatched on
            // its uppercased tag, and header lines and unknown tags are passed over. Progress is
            // measured in bytes of the underlying stream.
            Errors errors = new Errors();
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length); 

            string lineIn = String.Empty;
            int id = 0;

            while ((lineIn = streamReader.ReadLine()) != null)
            {
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                id++;
                errors.LineNumber = id;
                errors.LineContent = lineIn;
                // A line of three characters or fewer, such as a bare tag, is skipped.
                if (!String.IsNullOrEmpty(lineIn) && lineIn.Length > 3)
                {
                    switch (lineIn.Substring(0, 3).ToUpper())
                    {
                        case "CPT" :
                            errors.AddRange(CheckStructLineCPT(obs, lineIn, id));
                            break;
                        case "JOU" :
                            errors.AddRange(CheckStructLineJOU(obs, lineIn, id));
                            break;
                        case "ECR" :
                            errors.AddRange(CheckStructLineECR(obs, lineIn, true, id));
                            break;
                        case "MVT" :
                            errors.AddRange(CheckStructLineMVT(obs, lineIn, true, id));
                            break;
                        default :
                            break;
                    }
                }
            }

            return errors;
        }

        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            // Imports a file in one pass. CPT and JOU lines add accounts and journals at once. An
            // ECR line stores its text and starts a new Entry, and each following MVT line is
            // added to that entry by ImportECR, which re-reads the stored text. MVT lines
            // therefore depend on en and ecrLine set by an earlier ECR line.
            Errors errors = new Errors();
            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);
       
            string lineIn = String.Empty;
            string ecrLine = String.Empty;
            int id = 0;

            Entry en = null;

            while ((lineIn = streamReader.ReadLine()) != null)
            {
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                id++;
                errors.LineNumber = id;
                errors.LineContent = lineIn;
                if (!String.IsNullOrEmpty(lineIn) && lineIn.Length > 3)
                {
                    string lineType = lineIn.Substring(0, 3).ToUpper();
                    switch (lineType)
                    {
                        case "CPT":
                            errors.AddRange(ImportCPT(obs, lineIn));
                            // Clearing ecrLine drops the stored header text; en still refers to
                            // the last Entry created.
                            ecrLine = String.Empty;
                            break;
                        case "JOU":
                            errors.AddRange(ImportJOU(obs, lineIn));
                            ecrLine = String.Empty;
                            break;
                        case "ECR":
                            ecrLine = lineIn;
                            en = new Entry();
                            // The new entry is registered with OpenBS and counted only when the
                            // line is shorter than 120 characters or its character at index 119 is
                            // '0'. Otherwise its MVT lines still fill the Entry object, but that
                            // object is not added.
                            if (!(lineIn.Length >= 120 && lineIn[119] != '0'))
                            {
                                obs.AddEntry(en);
                                obs.InNbEntries++;
                            }
                            break;
                        case "MVT":
                            errors.AddRange(ImportECR(en, obs, ecrLine, lineIn, ctrl, id));
                            break;
                        default:
                            break;
                    }

                    
                }
            }

            return errors;
        }

        /// <summary>
        /// Index of each CPT field in the split result, in the order of AccountFieldsLength.
        /// </summary>
        private enum enAccount
        {
            Constante = 0,
            Spaces = 1,
            Number = 2,
            Purpose = 3
        }

        /// <summary>
        /// Index of each ECR field in the split result, in the order of EntryFieldsLength.
        /// </summary>
        private enum enEntry
        {
            Constante = 0,
            Spaces = 1,
            JournalCode = 2,
            Date = 3,
            VoucherNumber = 4,
            Purpose = 5
        }

        /// <summary>
        /// Index of each MVT field in the split result, in the order of EntryLineFieldsLength.
        /// </summary>
        private enum enEntryLine
        {
            Constante = 0,
            Spaces = 1,
            Account = 2,
            Purpose = 3,
            Debit = 4,
            Credit = 5
        }

        /// <summary>
        /// Index of each JOU field in the split result, in the order of JournalFieldsLength.
        /// </summary>
        private enum enJournal
        {
            Constante = 0,
            Spaces = 1,
            Code = 2,
            Purpose = 3
        }

        private enum enLineType
        {
            Account = 0,
            Journal = 1,
            Entry = 2,
            EntryLine = 3
        }

        private enum enSens
        {
            Debit = 68,
            Credit = 67
        }
	}

    
}
