/*
 * Reads and writes a tab-separated text format of accounting data in which the first character of
 * each line gives its kind: C for an account, J for a journal, L for an entry line and E for a due
 * attached to the L line above it. On import, InternalCheckForImport validates each line and
 * InternalImport builds accounts, journals, entries and dues in the OpenBS model. The L and E
 * handlers share the current entry, entry line and date fields, so an E line must follow its L
 * line. On export, accounts and journals tagged with this format's Guid are written first, then
 * each exportable entry line with its dues. InternalCheckForExport builds the same lines and runs
 * them back through the import checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSResources;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSFormats
{
    /// <summary>
    /// The attribute's GUID is the same value the constructor assigns to Guid. That Guid tags the
    /// accounts, journals and entries created on import and selects which accounts and journals are
    /// written on export.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FB218B2E-2A39-493b-9965-D16C6C2C9A7E")]
    public class FormatEBPIToolV2 : FormatRS
    {
        #region File definition
        /// <summary>
        /// Field positions in a C line once its tag character is removed. The Id follows the tag
        /// with no separator, so it becomes field 0 and General field 1. The order must match the
        /// order in which GetAccountLineFromDocument writes the fields.
        /// </summary>
        private enum LineAccount : int
        {
            Id = 0,
            General = 1,
            Auxiliary = 2,
            FullName = 3,
            Type = 4,
            LastName = 5,
            Adress = 6,
            CP = 7,
            City = 8,
            Country = 9,
            Contact = 10,
            Phone = 11,
            Fax = 12,
            Mail = 13,
        }
        /// <summary>
        /// Field positions in a J line after its tag character. The Id field is passed over and
        /// never stored on import.
        /// </summary>
        private enum LineJournal : int
        {
            Id = 0,
            Code = 1,
            FullName = 2,
            Type = 3,
        }
        /// <summary>
        /// Field positions in an L line after the tag. GetEntryLinesFromDocument writes these
        /// thirteen fields in this order, and CheckEntryLine and ImportEntryLine both read them by
        /// these indexes.
        /// </summary>
        private enum LineEntryLine : int
        {
            IdEntry = 0,
            Id = 1,
            Date = 2,
            JournalCode = 3,
            GeneralAccount = 4,
            AuxiliaryAccount = 5,
            Label = 6,
            VoucherNumber = 7,
            Amount = 8,
            Sens = 9,
            Currency = 10,
            Statut = 11,
            EventNumber = 12,
        }
        /// <summary>
        /// Field positions in an E line after the tag: the date, which sits right against the tag,
        /// then the amount, then C or D.
        /// </summary>
        private enum LineDue : int
        {
            Date = 0,
            Amount = 1,
            Sens = 2,
        }
        private enum LineProfitCenter : int
        {
            Key = 0,
            Amount = 1,
            Sens = 2,
        }
        #endregion

        #region Variables
        /// <summary>
        /// Tab-separated, not fixed-width, splitter shared by every parse method and configured
        /// once in the constructor.
        /// </summary>
        private StringSplitter splitter;
        /// <summary>
        /// Entry line most recently created by ImportEntryLine. ImportDueLine attaches E lines to
        /// it, and its dues are checked when the next L line arrives or at the end of
        /// InternalImport.
        /// </summary>
        private EntryLine currentEntryLine;
        /// <summary>
        /// Entry that the current L line belongs to. Consecutive L lines with the same entry id,
        /// journal, year and month are appended to it instead of starting a new one.
        /// </summary>
        private Entry currentEntry;
        /// <summary>
        /// Date of the last L line parsed, set by both CheckEntryLine and ImportEntryLine.
        /// CheckDueLine compares due dates against it, and CheckDues receives it for the pending
        /// entry line.
        /// </summary>
        private DateTime currentEntryLineDate = DateTime.MinValue;
        #endregion

        #region Constructors
        /// <summary>
        /// Sets the format's identity, capabilities, size limits, default parameters and the
        /// splitter. GetEntryLinesFromDocument truncates the purpose to ManualPurposeSizeMax and
        /// the voucher to VoucherNumberSizeMax, both 255 here.
        /// </summary>
        public FormatEBPIToolV2()
        {
            Guid = new Guid("FB218B2E-2A39-493b-9965-D16C6C2C9A7E");
            FormatVersion = "1.0.0";
            FormatName = "PRIVIVAN - ITool V1";
            FormatShortName = "EBPIToolV1";
            FormatHelpName = "EBPITool";

            Logiciel = "PRIVIVAN";
            LogicielVersion = "V1.0.0";

            Active = true;
            Importable = true;
            Exportable = true;

            AccountingYear = false;
            FolderNumber = false;

            // An en-US number format uses a point as decimal separator. ToString("F", Nfi) writes
            // an amount of 2000 as 2000.00, with two decimals, and ParseDecimal reads it back with
            // the same format.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = false;
            DecimalNumberMin = 0;
            DecimalNumberMax = 5;

            AmountNeeded = false;
            AmountSizeMax = 20;

            AccountCapitalLetters = true;
            Centralizator = false;
            Auxiliary = true;
            FixedGeneral = true;
            FixedAuxiliary = true;
            AccountSizeMin = 1;
            AccountSizeMax = 11;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;
            AuxiliarySizeMin = 1;
            AuxiliarySizeMax = 6;

            JournalCapitalLetters = true;
            JournalCodeSizeMin = 1;
            JournalCodeSizeMax = 10;

            ProfitCenter = false;
            FixedProfitCenterAxis = false;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;

            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            VoucherNumberSizeMax = 255;

            ManualPurposeNeeded = false;
            ManualPurposeSizeMin = 0;
            ManualPurposeSizeMax = 255;

            MultiCurrency = false;
            HostAmountNeeded = false;

            // Dues are enabled but MultiDue is off, which limits export to entry lines that have
            // exactly one due.
            Due = true;
            MultiDue = false;
            EventNumberSizeMin = 1;
            EventNumberSizeMax = 7;


            FileExtensionImport = "txt";
            FileExtensionExport = "txt";

            DefaultFileNameImport = string.Empty;
            DefaultFileNameExport = string.Empty;

            // The parameter lists are cleared before being filled, so every new instance starts
            // from these default journal and account mappings.
            ParamsFormat.AccountsParams.Clear();
            ParamsFormat.JournalsParams.Clear();
            ParamsFormat.Centralizators.Clear();

            ParamsFormat.Centralizator = false;
            ParamsFormat.Auxiliary = true;
            ParamsFormat.AuxiliaryLength = 6;
            ParamsFormat.DecimalNumber = 2;
            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = false;
            ParamsFormat.FixedAuxiliary = false;
            ParamsFormat.GeneralLength = 11;
            ParamsFormat.ProfitCenterAxisLength = 6;
            ParamsFormat.JournalCodeLength = 10;
            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;
            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            // Default journal parameters pair a journal code with a journal type.
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

            // Default account parameters pair an account number string, of one or two digits, with
            // an account type.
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

            // A single tab separates fields, the same separator every line builder below writes.
            splitter = new StringSplitter();
            splitter.FixedLength = false;
            splitter.SplitChars = "\t";
        }
        #endregion

        #region Override methods and properties
        /// <summary>
        /// Returns a new instance, so each caller gets its own splitter and empty current-entry
        /// state rather than sharing this one's.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatEBPIToolV2();
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Builds one C line for an account: the tag and Guid joined together, then the other
        /// thirteen fields, each preceded by a tab, in LineAccount order. Only the first item of
        /// each identity list (address, contact, phone, fax, email) is written. An empty list
        /// leaves its field empty but keeps the tab, so later fields stay in place. The returned
        /// Errors is always empty, and obs is not used.
        /// </summary>
        private Errors GetAccountLineFromDocument(Account account, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            //Id
            line += "C";line += account.Guid.ToString();line += "\t";
            //General
            line += account.General;line += "\t";
            //Auxiliary
            line += account.Auxiliary;line += "\t";
            //FullName
            line += account.FullName;line += "\t";
            //Type
            switch (account.Type)
            {
                // Codes here must match those parsed in CheckAccountLine and ImportAccountLine;
                // unmapped types fall back to "DIV", which reads back as Autre.
                case EnumAccountTypes.Autre:
                    line += "DIV";
                    break;
                case EnumAccountTypes.Clients:
                    line += "CLI";
                    break;
                case EnumAccountTypes.Fournisseurs:
                    line += "FOU";
                    break;
                case EnumAccountTypes.Personnel:
                    line += "PER";
                    break;
                case EnumAccountTypes.Produits:
                    line += "PRO";
                    break;
                case EnumAccountTypes.Charges:
                    line += "CHA";
                    break;
                case EnumAccountTypes.Banque:
                    line += "BAN";
                    break;
                case EnumAccountTypes.Caisse:
                    line += "CAI";
                    break;
                case EnumAccountTypes.Stocks:
                    line += "STO";
                    break;
                case EnumAccountTypes.Immobilisations:
                    line += "IMM";
                    break;
                case EnumAccountTypes.Capitaux:
                    line += "CAP";
                    break;
                case EnumAccountTypes.Speciaux:
                    line += "SPE";
                    break;
                case EnumAccountTypes.Tiers:
                    line += "TIE";
                    break;
                case EnumAccountTypes.Financiers:
                    line += "FIN";
                    break;
                default:
                    line += "DIV";
                    break;
            }
            line += "\t";
            //LastName
            line += account.Identity.LastName;line += "\t";
            //Adress
            if (account.Identity.Address.Count > 0)
                line += account.Identity.Address[0];
            line += "\t";
            //CP
            line += account.Identity.PostCode;line += "\t";
            //City
            line += account.Identity.City;line += "\t";
            //Country
            line += account.Identity.Country;line += "\t";
            //Contact
            if (account.Identity.Contact.Count > 0)
                line += account.Identity.Contact[0];
            line += "\t";
            //Phone
            if (account.Identity.Phone.Count > 0)
                line += account.Identity.Phone[0];
            line += "\t";
            //Fax
            if (account.Identity.Fax.Count > 0)
                line += account.Identity.Fax[0];
            line += "\t";
            //Mail
            if (account.Identity.Email.Count > 0)
                line += account.Identity.Email[0];
            return errors;
        }
        /// <summary>
        /// Builds one J line: the tag and Guid, then the code, the full name and a two-letter type
        /// code. The returned Errors is always empty.
        /// </summary>
        private Errors GetJournalLineFromDocument(Journal journal, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            //Id                J0004TR           J
            line += "J"; line += journal.Guid.ToString(); line += "\t";
            //Code              TR                OD
            line += journal.Code; line += "\t";
            //FullName          TR                OD
            line += journal.FullName; line += "\t";
            //Type              TR                OD
            switch (journal.Type)
            {
                // Codes here must stay in step with CheckJournalLine and ImportJournalLine; types
                // without a code are written as "DI" and come back as DI.
                case EnumJournalTypes.AN:
                    line += "AN";
                    break;
                case EnumJournalTypes.CA:
                    line += "CA";
                    break;
                case EnumJournalTypes.AC:
                    line += "AC";
                    break;
                case EnumJournalTypes.OD:
                    line += "OD";
                    break;
                case EnumJournalTypes.VE:
                    line += "VE";
                    break;
                case EnumJournalTypes.BQ:
                    line += "BQ";
                    break;
                case EnumJournalTypes.DI:
                    line += "DI";
                    break;
                case EnumJournalTypes.TR:
                    line += "TR";
                    break;
                default:
                    line += "DI";
                    break;
            }
            return errors;
        }
        /// <summary>
        /// Builds the text lines for one entry line: one L line, then E lines for its dues when
        /// they qualify. It returns a fatal error and no lines when the account or the journal
        /// cannot be found through the folder's Format1To2 mapping. entryNumber and lineNumber are
        /// written as ids only when the entry or the entry line has no Guid of its own. lineNumber
        /// also labels the errors.
        /// </summary>
        private Errors GetEntryLinesFromDocument(int entryNumber, int lineNumber, Entry entry, EntryLine entryLine, OpenBS obs, out List<string> lines)
        {
            Errors errors = new Errors();
            lines = new List<string>();

            //Get Account
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            if (account == null)
            {
                errors.Add(new Error(true, EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account), string.Empty, lineNumber, string.Empty));
                return errors;
            }
            //Get Journal
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            if (journal == null)
            {
                errors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), string.Empty, lineNumber, string.Empty));
                return errors;
            }
            //Get Date (for AN suprior to StartingDate
            DateTime date = new DateTime(entry.Year, entry.Month, entryLine.Day);
            if (obs.Folder.RedatingAN)
            {
                if (journal.Type == EnumJournalTypes.AN)
                {
                    if (date.CompareTo(obs.Folder.StartingDate) < 0)
                        date = obs.Folder.StartingDate;
                }
            }
            string voucher;
            string purpose;
            // Purpose and voucher number go through the same steps: optional ASCII conversion,
            // optional capitals, then truncation to the format's 255-character maximum.
            // CutPurposeRight and CutVoucherRight choose between TruncateRight and TruncateLeft.
            // With the constructor defaults, the purpose uses TruncateRight and the voucher uses
            // TruncateLeft.
            string text = entryLine.Purpose;

            if (ParamsFormat.Ascii)
                text = HelperFormat.ToASCII(text);
            if (ParamsFormat.CapitalLetters)
                text = HelperFormat.CapitalLetter(text);
            if (ParamsFormat.CutPurposeRight)
                purpose = HelperFormat.TruncateRight(text, ManualPurposeSizeMax);
            else
                purpose = HelperFormat.TruncateLeft(text, ManualPurposeSizeMax);

            text = entryLine.VoucherNumber;
            if (ParamsFormat.Ascii)
                text = HelperFormat.ToASCII(text);
            if (ParamsFormat.CapitalLetters)
                text = HelperFormat.CapitalLetter(text);
            if (ParamsFormat.CutVoucherRight)
                voucher = HelperFormat.TruncateRight(text, VoucherNumberSizeMax);
            else
                voucher = HelperFormat.TruncateLeft(text, VoucherNumberSizeMax);

            // The voucher amount is written when it is set, otherwise the host amount. A non-zero
            // credit is written with C; otherwise the debit is written with D. A line whose credit
            // and debit are both zero therefore goes out as 0.00 with D.
            decimal amount = 0;
            string sens = string.Empty;
            string currency = string.Empty;
            if (!entryLine.VoucherAmount.IsNull())
            {
                if (entryLine.VoucherAmount.Credit != 0)
                {
                    amount = entryLine.VoucherAmount.Credit;
                    sens = "C";
                }
                else
                {
                    amount = entryLine.VoucherAmount.Debit;
                    sens = "D";
                }
                currency = entryLine.VoucherAmount.Currency;
            }
            else
            {
                if (entryLine.HostAmount.Credit != 0)
                {
                    amount = entryLine.HostAmount.Credit;
                    sens = "C";
                }
                else
                {
                    amount = entryLine.HostAmount.Debit;
                    sens = "D";
                }
                currency = entryLine.HostAmount.Currency;
            }
            
            // Validated takes precedence over Simulation, so a line with both flags set is written
            // as V. With neither flag, the status is a single space.
            string statut;
            if (entryLine.Validated)
                statut = "V";
            else if (entryLine.Simulation)
                statut = "B";
            else
                statut = " ";
            string eventNumber = entryLine.EventNumber;

            // The field order here must match LineEntryLine. For example, if the third exportable
            // entry has no Guid and neither has its first exportable line, the L line starts with
            // L3, a tab, then 1.
            string line = string.Empty;
            line += "L";
            if (string.IsNullOrEmpty(entry.Guid))
                line += entryNumber.ToString();
            else
                line += entry.Guid;
            line += "\t";
            if (string.IsNullOrEmpty(entryLine.Guid))
                line += lineNumber.ToString();
            else
                line += entryLine.Guid;
            line += "\t";
            line += date.ToString("yyyyMMdd");
            line += "\t";
            line += journal.Code;
            line += "\t";
            line += account.General;
            line += "\t";
            line += account.Auxiliary;
            line += "\t";
            line += purpose;
            line += "\t";
            line += voucher;
            line += "\t";
            line += amount.ToString("F", Nfi);
            line += "\t";
            line += sens;
            line += "\t";
            line += currency;
            line += "\t";
            line += statut;
            line += "\t";
            line += eventNumber;
            lines.Add(line);
            //Due
            if (MultiDue || (!MultiDue && entryLine.Dues.Count==1))
                if (IsDuesExportable(entry.Year, entry.Month, entryLine))
                    foreach (Due due in entryLine.Dues)
                    {
                        string line2 = string.Empty;
                        line2 += "E";
                        line2 += due.Date.ToString("yyyyMMdd");
                        line2 += "\t";
                        // A non-zero debit is written with D; otherwise the credit is written with
                        // C. This is the reverse of the L line, where the credit is tested first.
                        if (due.VoucherAmount.Debit != 0)
                        {
                            line2 += due.VoucherAmount.Debit.ToString("F", Nfi);
                            line2 += "\t";
                            line2 += "D";
                        }
                        else
                        {
                            line2 += due.VoucherAmount.Credit.ToString("F", Nfi);
                            line2 += "\t";
                            line2 += "C";
                        }
                        lines.Add(line2);
                    }
            return errors;
        }
        #endregion

        #region Check methods
        /// <summary>
        /// Validates a C line by parsing it into a temporary Account and passing that to
        /// CheckAccount; nothing is added to obs. An empty line, or one whose tag is not C, gives a
        /// fatal LineInvalid error and skips the parse.
        /// </summary>
        private Errors CheckAccountLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();

            if (string.IsNullOrEmpty(line))
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            // Tested only when the line is non-empty, since line[0] cannot be read from an empty
            // string.
            if(errors.Fatal==0)
                if (line[0] != 'C')
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));

            if(errors.Fatal==0)
            {
                //Id;General;Auxiliary;FullName;Type;LastName;Adress;CP;City;Country;Contact;Phone;Fax;Mail;
                // 0    1       2       3        4     5        6     7  8     9        10     11     12  13

                List<string> datas = splitter.Split(line.Substring(1),true);

                Account account = new Account();
                account.General = datas[(int)LineAccount.General];
                account.Auxiliary = datas[(int)LineAccount.Auxiliary];
                account.FullName = datas[(int)LineAccount.FullName];
                // Each code is tested on its own and none matches another, so at most one
                // assignment runs. An unknown code leaves Type at whatever a new Account starts
                // with.
                if (datas[(int)LineAccount.Type] == "CAP")
                    account.Type = EnumAccountTypes.Capitaux;
                if (datas[(int)LineAccount.Type] == "IMM")
                    account.Type = EnumAccountTypes.Immobilisations;
                if (datas[(int)LineAccount.Type] == "STO")
                    account.Type = EnumAccountTypes.Stocks;
                if (datas[(int)LineAccount.Type] == "TIE")
                    account.Type = EnumAccountTypes.Tiers;
                if (datas[(int)LineAccount.Type] == "CLI")
                    account.Type = EnumAccountTypes.Clients;
                if (datas[(int)LineAccount.Type] == "FOU")
                    account.Type = EnumAccountTypes.Fournisseurs;
                if (datas[(int)LineAccount.Type] == "PER")
                    account.Type = EnumAccountTypes.Personnel;
                if (datas[(int)LineAccount.Type] == "FIN")
                    account.Type = EnumAccountTypes.Financiers;
                if (datas[(int)LineAccount.Type] == "BAN")
                    account.Type = EnumAccountTypes.Banque;
                if (datas[(int)LineAccount.Type] == "CAI")
                    account.Type = EnumAccountTypes.Caisse;
                if (datas[(int)LineAccount.Type] == "CHA")
                    account.Type = EnumAccountTypes.Charges;
                if (datas[(int)LineAccount.Type] == "PRO")
                    account.Type = EnumAccountTypes.Produits;
                if (datas[(int)LineAccount.Type] == "SPE")
                    account.Type = EnumAccountTypes.Speciaux;
                if (datas[(int)LineAccount.Type] == "DIV")
                    account.Type = EnumAccountTypes.Autre;

                errors.AddRange(CheckAccount(account, true, lineNumber));
            }
            return errors;
        }
        /// <summary>
        /// Validates a J line the same way: a temporary Journal holding the code, full name and
        /// type goes to CheckJournal. An unrecognised type code leaves the journal's starting type.
        /// </summary>
        private Errors CheckJournalLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();

            if (string.IsNullOrEmpty(line))
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            if (errors.Fatal == 0)
                if (line[0] != 'J')
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));

            if (errors.Fatal == 0)
            {
                //J0004TR	TR                OD
                //Id;Code;FullName;Type;
                // 0    1       2    3

                List<string> datas = splitter.Split(line.Substring(1),true);

                Journal journal = new Journal();
                journal.Code = datas[(int)LineJournal.Code];
                journal.FullName = datas[(int)LineJournal.FullName];
                if (datas[(int)LineJournal.Type] == "AN")
                    journal.Type = EnumJournalTypes.AN;
                if (datas[(int)LineJournal.Type] == "VE")
                    journal.Type = EnumJournalTypes.VE;
                if (datas[(int)LineJournal.Type] == "AC")
                    journal.Type = EnumJournalTypes.AC;
                if (datas[(int)LineJournal.Type] == "TR")
                    journal.Type = EnumJournalTypes.TR;
                if (datas[(int)LineJournal.Type] == "CA")
                    journal.Type = EnumJournalTypes.CA;
                if (datas[(int)LineJournal.Type] == "BQ")
                    journal.Type = EnumJournalTypes.BQ;
                if (datas[(int)LineJournal.Type] == "DI")
                    journal.Type = EnumJournalTypes.DI;
                if (datas[(int)LineJournal.Type] == "OD")
                    journal.Type = EnumJournalTypes.OD;

                errors.AddRange(CheckJournal(journal, true, lineNumber));
            }
            return errors;
        }
        /// <summary>
        /// Validates an L line field by field and stops at the first fatal error. The order is:
        /// journal code, account, date format, date against the folder, purpose, voucher number,
        /// amount with the configured decimal count, C or D, currency with length 3, closed journal
        /// for that date, status, then event number.
        /// </summary>
        private Errors CheckEntryLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();

            // Reset first so that, if this line fails before its date is parsed, the E lines that
            // follow are compared against DateTime.MinValue rather than the previous line's date.
            currentEntryLineDate = DateTime.MinValue;

            if (string.IsNullOrEmpty(line))
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            if (errors.Fatal == 0)
                if (line[0] != 'L')
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));

            if(errors.Fatal==0)
            {
                //L21153AC552716111028CAISSE Fact my_DOC1 - CLI001					2000     C           3
                //Id;EntryLinesId;Date;JournalCode;GeneralAccount;AuxiliaryAccount;Label;VoucherNumber;Amount;Sens;Currency;Statut
                //0       1      2        3       4                      5           6       7          8   9    10        11

                List<string> datas = splitter.Split(line.Substring(1), true);
                
                // Only the journal code and the account numbers are known here, so partial Journal
                // and Account objects are checked.
                Journal journal = new Journal();
                journal.Code = datas[(int)LineEntryLine.JournalCode];
                errors.AddRange(CheckJournal(journal, false, lineNumber));

                if (errors.Fatal == 0)
                {
                    Account account = new Account();
                    account.General = datas[(int)LineEntryLine.GeneralAccount];
                    account.Auxiliary = datas[(int)LineEntryLine.AuxiliaryAccount];
                    errors.AddRange(CheckAccount(account, false, lineNumber));
                }
                // The parsed date goes into currentEntryLineDate because CheckDate and
                // CheckClosedJournal below use it, and so does CheckDueLine for the E lines that
                // follow.
                if (errors.Fatal == 0)
                    errors.Add(HelperFormat.ParseDate(datas[(int)LineEntryLine.Date], new string[]{"yyyyMMdd"}, out currentEntryLineDate));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckDate(import, currentEntryLineDate, obs, lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckManualPurpose(datas[(int)LineEntryLine.Label], lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckVoucherNumber(datas[(int)LineEntryLine.VoucherNumber], lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckAmount(datas[(int)LineEntryLine.Amount], ParamsFormat.DecimalNumber, lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckSens(datas[(int)LineEntryLine.Sens], "C", "D", lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckCurrency(datas[(int)LineEntryLine.Currency], 3, lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckClosedJournal(import, obs, journal, currentEntryLineDate, lineNumber));
                if (errors.Fatal == 0)
                {
                    List<string> statuts = new List<string>();
                    // The split trims the space status to an empty string; CheckStatut compares
                    // trimmed values, so it still matches " ".
                    statuts.Add("B"); statuts.Add("V"); statuts.Add(" ");
                    errors.AddRange(CheckStatut(datas[(int)LineEntryLine.Statut], statuts, lineNumber));
                    statuts = null;
                }
                if (errors.Fatal == 0)
                    errors.AddRange(CheckEventNumber(datas[(int)LineEntryLine.EventNumber], lineNumber));
            }
            return errors;
        }
        /// <summary>
        /// Validates an E line. Its date must parse as yyyyMMdd and pass CheckDueDate against the
        /// date of the L line above it, and its direction must be C or D.
        /// </summary>
        private Errors CheckDueLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();

            if (string.IsNullOrEmpty(line))
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            if (errors.Fatal == 0)
                if (line[0] != 'E')
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));

            if(errors.Fatal==0)
            {
                //E2008053010,40,D
                //Date;Amount;Sens;
                //0    1     2

                List<string> datas = splitter.Split(line.Substring(1),true);
                
                DateTime date = DateTime.MinValue;
                if (errors.Fatal == 0)
                    errors.Add(HelperFormat.ParseDate(datas[(int)LineDue.Date], new string[]{"yyyyMMdd"}, out date));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckDueDate(date, currentEntryLineDate, lineNumber));
                if (errors.Fatal == 0)
                    errors.AddRange(CheckSens(datas[(int)LineDue.Sens], "C", "D", lineNumber));
            }
            return errors;
        }
        private Errors CheckProfitCenterLine(bool import, string line, OpenBS obs)
        {
            Errors errors = new Errors();
            return errors;
        }
        #endregion

        #region Import methods
        /// <summary>
        /// Creates an Account from a C line and adds it to obs, tagged with this format's Guid so
        /// that export writes it back. The Id field is not read. Identity fields are set only when
        /// non-empty, and each list field receives one item. No errors are produced.
        /// </summary>
        private Errors ImportAccountLine(bool isImport, string line, int number, OpenBS obs)
        {
            Errors errors = new Errors();

            //Id;General;Auxiliary;FullName;Type;LastName;Adress;CP;City;Country;Contact;Phone;Fax;Mail;

            List<string> datas = splitter.Split(line.Substring(1),true);

            Account account = new Account();

            account.FormatGuid = Guid;

            account.General = datas[(int)LineAccount.General];
            account.Auxiliary = datas[(int)LineAccount.Auxiliary];
            account.FullName = datas[(int)LineAccount.FullName];
            if (datas[(int)LineAccount.Type] == "CAP")
                account.Type = EnumAccountTypes.Capitaux;
            if (datas[(int)LineAccount.Type] == "IMM")
                account.Type = EnumAccountTypes.Immobilisations;
            if (datas[(int)LineAccount.Type] == "STO")
                account.Type = EnumAccountTypes.Stocks;
            if (datas[(int)LineAccount.Type] == "TIE")
                account.Type = EnumAccountTypes.Tiers;
            if (datas[(int)LineAccount.Type] == "CLI")
                account.Type = EnumAccountTypes.Clients;
            if (datas[(int)LineAccount.Type] == "FOU")
                account.Type = EnumAccountTypes.Fournisseurs;
            if (datas[(int)LineAccount.Type] == "PER")
                account.Type = EnumAccountTypes.Personnel;
            if (datas[(int)LineAccount.Type] == "FIN")
                account.Type = EnumAccountTypes.Financiers;
            if (datas[(int)LineAccount.Type] == "BAN")
                account.Type = EnumAccountTypes.Banque;
            if (datas[(int)LineAccount.Type] == "CAI")
                account.Type = EnumAccountTypes.Caisse;
            if (datas[(int)LineAccount.Type] == "CHA")
                account.Type = EnumAccountTypes.Charges;
            if (datas[(int)LineAccount.Type] == "PRO")
                account.Type = EnumAccountTypes.Produits;
            if (datas[(int)LineAccount.Type] == "SPE")
                account.Type = EnumAccountTypes.Speciaux;
            if (datas[(int)LineAccount.Type] == "DIV")
                account.Type = EnumAccountTypes.Autre;
            // Empty fields are skipped, so an account with no address gets an empty Address list
            // rather than one empty item, and the exporter then writes an empty field.
            if(!string.IsNullOrEmpty(datas[(int)LineAccount.Adress]))
                account.Identity.Address.Add(datas[(int)LineAccount.Adress]);
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.City]))
                account.Identity.City = datas[(int)LineAccount.City];
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.Contact]))
                account.Identity.Contact.Add(datas[(int)LineAccount.Contact]);
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.Country]))
                account.Identity.Country = datas[(int)LineAccount.Country];
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.Mail]))
                account.Identity.Email.Add(datas[(int)LineAccount.Mail]);
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.Fax]))
                account.Identity.Fax.Add(datas[(int)LineAccount.Fax]);
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.LastName]))
                account.Identity.LastName = datas[(int)LineAccount.LastName];
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.Phone]))
                account.Identity.Phone.Add(datas[(int)LineAccount.Phone]);
            if (!string.IsNullOrEmpty(datas[(int)LineAccount.CP]))
                account.Identity.PostCode = datas[(int)LineAccount.CP];

            obs.AddAccount(account);

            return errors;
        }
        /// <summary>
        /// Creates a Journal from a J line with its code, full name and type, and adds it to obs
        /// tagged with this format's Guid. An unrecognised type code leaves the starting type.
        /// </summary>
        private Errors ImportJournalLine(bool isImport, string line, int number, OpenBS obs)
        {
            Errors errors = new Errors();

            //[J0004TR]	[TR]	[OD]
            //J0004TR   Id
            //TR        Code
            //OD        FullName
            //OD        Type

            List<string> datas = splitter.Split(line.Substring(1),true);

            Journal journal = new Journal();

            journal.FormatGuid = Guid;

            journal.Code = datas[(int)LineJournal.Code];
            journal.FullName = datas[(int)LineJournal.FullName];
            if (datas[(int)LineJournal.Type] == "AN")
                journal.Type = EnumJournalTypes.AN;
            if (datas[(int)LineJournal.Type] == "VE")
                journal.Type = EnumJournalTypes.VE;
            if (datas[(int)LineJournal.Type] == "AC")
                journal.Type = EnumJournalTypes.AC;
            if (datas[(int)LineJournal.Type] == "TR")
                journal.Type = EnumJournalTypes.TR;
            if (datas[(int)LineJournal.Type] == "CA")
                journal.Type = EnumJournalTypes.CA;
            if (datas[(int)LineJournal.Type] == "BQ")
                journal.Type = EnumJournalTypes.BQ;
            if (datas[(int)LineJournal.Type] == "DI")
                journal.Type = EnumJournalTypes.DI;
            if (datas[(int)LineJournal.Type] == "OD")
                journal.Type = EnumJournalTypes.OD;

            obs.AddJournal(journal);
            return errors;
        }
        /// <summary>
        /// Turns an L line into an EntryLine and files it under the current Entry, creating and
        /// adding a new Entry when needed. The account comes from obs.AddAccount by general and
        /// auxiliary number with type Inconnu. The line keeps only the day of its date; the year
        /// and month live on the Entry.
        /// </summary>
        private Errors ImportEntryLine(bool isImport, string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();

            // The dues of the previous entry line are checked only now, when the next L line
            // starts, because its E lines follow it in the file and are complete only once another
            // L line or the end of file is reached; they are checked against that line's own date,
            // before this line's date replaces it.
            if (currentEntryLine != null)
                errors.AddRange(CheckDues(currentEntryLineDate, currentEntryLine, true, lineNumber));
            currentEntryLineDate = DateTime.MinValue;

            List<string> datas = splitter.Split(line.Substring(1),true);

            // The Errors returned by ParseDate is discarded here, unlike in CheckEntryLine.
            HelperFormat.ParseDate(datas[(int)LineEntryLine.Date], new string[] { "yyyyMMdd" }, out currentEntryLineDate);

            currentEntryLine = new EntryLine(lineNumber);
            currentEntryLine.Guid = datas[(int)LineEntryLine.Id];
            currentEntryLine.Account = obs.AddAccount(datas[(int)LineEntryLine.GeneralAccount], datas[(int)LineEntryLine.AuxiliaryAccount], Guid, string.Empty, EnumAccountTypes.Inconnu);
            currentEntryLine.Day = currentEntryLineDate.Day;
            currentEntryLine.Purpose = datas[(int)LineEntryLine.Label];
            currentEntryLine.VoucherNumber = datas[(int)LineEntryLine.VoucherNumber];
            if (ParamsFormat.Ascii == true)
            {
                currentEntryLine.Purpose = HelperFormat.ToASCII(currentEntryLine.Purpose);
                currentEntryLine.VoucherNumber = HelperFormat.ToASCII(currentEntryLine.VoucherNumber);
            }
            if (ParamsFormat.CapitalLetters == true)
            {
                currentEntryLine.Purpose = HelperFormat.CapitalLetter(currentEntryLine.Purpose);
                currentEntryLine.VoucherNumber = HelperFormat.CapitalLetter(currentEntryLine.VoucherNumber);
            }

            Amount amount = new Amount();
            // Only C makes a credit; any other value, including an empty field, is read as a
            // debit.
            if (datas[(int)LineEntryLine.Sens] == "C")
                amount.Credit = HelperFormat.ParseDecimal(datas[(int)LineEntryLine.Amount], Nfi);
            else
                amount.Debit = HelperFormat.ParseDecimal(datas[(int)LineEntryLine.Amount], Nfi);
            // An empty currency, or the folder's own currency, fills both the host and the voucher
            // amount and labels them with the folder currency. Any other currency sets only the
            // voucher amount, labelled with that currency, and leaves the host amount as it was.
            if (datas[(int)LineEntryLine.Currency].Length == 0 || datas[(int)LineEntryLine.Currency].CompareTo(obs.Folder.Currency) == 0)
            {
                currentEntryLine.HostAmount = amount;
                currentEntryLine.HostAmount.Currency = obs.Folder.Currency;
                currentEntryLine.VoucherAmount = amount;
                currentEntryLine.VoucherAmount.Currency = obs.Folder.Currency;
            }
            else
            {
                currentEntryLine.VoucherAmount = amount;
                currentEntryLine.VoucherAmount.Currency = datas[(int)LineEntryLine.Currency];
            }
            // V sets Validated and B sets Simulation. Any other status leaves both unset, matching
            // the export side, where neither flag produces a space.
            if (datas[(int)LineEntryLine.Statut] == "V")
                currentEntryLine.Validated = true;
            else if (datas[(int)LineEntryLine.Statut] == "B")
                currentEntryLine.Simulation = true;
            // A blank event number is not assigned, so the entry line keeps its starting value.
            string eventNumber = datas[(int)LineEntryLine.EventNumber].Trim();
            if (!string.IsNullOrEmpty(eventNumber))
                currentEntryLine.EventNumber = eventNumber;
            // A new Entry starts when there is none yet, or when the entry id, journal, year or
            // month differs from the current one. For example, two consecutive L lines with id
            // 21153 on journal AC in the same month join one entry. A third line with that id in
            // the next month starts another. So does a same-id line that appears after a different
            // entry.
            if (currentEntry == null ||
                currentEntry.Guid!=datas[(int)LineEntryLine.IdEntry] ||
                currentEntry.Journal != obs.GetJournal(datas[(int)LineEntryLine.JournalCode], Guid) ||
                currentEntry.Year != currentEntryLineDate.Year ||
                currentEntry.Month != currentEntryLineDate.Month)
            {
                currentEntry = new Entry();
                currentEntry.Journal = obs.AddJournal(datas[(int)LineEntryLine.JournalCode], Guid, string.Empty, EnumJournalTypes.Inconnu);
                currentEntry.Year = currentEntryLineDate.Year;
                currentEntry.Month = currentEntryLineDate.Month;
                currentEntry.FormatGuid = Guid;
                currentEntry.Guid = datas[(int)LineEntryLine.IdEntry];
                obs.AddEntry(currentEntry);
                // InNbEntries counts each new Entry, and InNbEntryLines below counts each imported
                // line.
                obs.InNbEntries++;
            }
            
            currentEntry.EntriesLines.Add(currentEntryLine);
            obs.InNbEntryLines++;

            return errors;
        }
        /// <summary>
        /// Attaches a due, with its date and C or D amount, to the most recent entry line. An E
        /// line before any L line has no line to attach to and gives a fatal LineInvalid error. The
        /// due is checked later, by CheckDues in ImportEntryLine or at the end of InternalImport.
        /// </summary>
        private Errors ImportDueLine(bool isImport, string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();

            //[E2008053010]	[40]	[D]
            //Date;Amount;Sens;
            //0    1     2
            if (currentEntryLine != null)
            {
                List<string> datas = splitter.Split(line.Substring(1),true);
                DateTime date=DateTime.MinValue;
                HelperFormat.ParseDate(datas[(int)LineDue.Date], new string[] { "yyyyMMdd" }, out date);
                Amount amount = new Amount();
                // As on the L line, only C makes a credit and anything else a debit.
                if (datas[(int)LineDue.Sens] == "C")
                    amount.Credit = HelperFormat.ParseDecimal(datas[(int)LineDue.Amount], Nfi);
                else
                    amount.Debit = HelperFormat.ParseDecimal(datas[(int)LineDue.Amount], Nfi);

                Due due = new Due(date, amount);
                currentEntryLine.Dues.Add(due);
            }
            else
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            return errors;
        }
        private Errors ImportProfitCenterLine(bool isImport, string line, int number, OpenBS obs)
        {
            Errors errors = new Errors();
            return errors;
        }
        #endregion

        #region Base methods
        /// <summary>
        /// Validates every line of the file without changing obs, reporting progress as the
        /// stream's byte position. Lines are dispatched on their first character. Empty lines and
        /// lines with any other first character are skipped without error. Lines must be read in
        /// order because CheckDueLine relies on the date CheckEntryLine stored for the L line
        /// above.
        /// </summary>
        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                HelperProgress.SetValue(ctrl,(int)streamReader.BaseStream.Position);
                lineNumber++;
                // LineNumber and LineContent on the shared Errors record which line is being
                // handled when errors are added.
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                if (!string.IsNullOrEmpty(line))
                {
                    if (line[0] == 'C')
                        errors.AddRange(CheckAccountLine(true, line, obs, lineNumber));
                    if (line[0] == 'J')
                        errors.AddRange(CheckJournalLine(true, line, obs, lineNumber));
                    if (line[0] == 'L')
                        errors.AddRange(CheckEntryLine(true, line, obs, lineNumber));
                    if (line[0] == 'E')
                        errors.AddRange(CheckDueLine(true, line, obs, lineNumber));
                    if (line[0] == 'A')
                        errors.AddRange(CheckProfitCenterLine(true, line, obs));
                }
            }
            return errors;
        }
        /// <summary>
        /// Builds the model from the file in one pass, dispatching on the first character as the
        /// check pass does. The current-entry fields carry state from line to line, so each E line
        /// is attached to whichever L line came last.
        /// </summary>
        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            HelperProgress.Init(ctrl,Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineNumber = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                HelperProgress.SetValue(ctrl,(int)streamReader.BaseStream.Position);
                lineNumber++;
                errors.LineNumber = lineNumber;
                errors.LineContent = line;
                if (!string.IsNullOrEmpty(line))
                {
                    if (line[0] == 'C')
                        errors.AddRange(ImportAccountLine(true, line, lineNumber, obs));
                    if (line[0] == 'J')
                        errors.AddRange(ImportJournalLine(true, line, lineNumber, obs));
                    if (line[0] == 'L')
                        errors.AddRange(ImportEntryLine(true, line, lineNumber, obs));
                    if (line[0] == 'E')
                        errors.AddRange(ImportDueLine(true, line, lineNumber, obs));
                    if (line[0] == 'A')
                        errors.AddRange(ImportProfitCenterLine(true, line, lineNumber, obs));
                }
            }

            // The last entry line's dues are checked here because no following L line will trigger
            // the check in ImportEntryLine. lineNumber holds the total line count at this point.
            if(currentEntryLine!=null)
                errors.AddRange(CheckDues(currentEntryLineDate, currentEntryLine, true, lineNumber));
            
            return errors;
        }
        /// <summary>
        /// Dry run of InternalExport: it builds the lines the export would write, in the same order
        /// and with the same numbering, and runs each back through the import checks with import
        /// set to false. It also adds to OutNbEntries and OutNbEntryLines, which InternalExport
        /// does not.
        /// </summary>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            string line;
            int totalLine = 0;
            int lineNumber = 0;

            //Count Entry
            int totalEntry = 0;
            // Exportable entries are counted first only to size the progress bar. totalEntry is
            // then reset and reused as the progress value.
            foreach (Entry entry in obs.Document.Entries)
                if (IsEntryExportable(entry, obs))
                    totalEntry++;

            HelperProgress.Init(ctrl,Resource.CheckForExportTo + " " + FormatName, 0, totalEntry);
            totalEntry = 0;
            foreach (Account account in obs.Data.Accounts)
                if (account.FormatGuid == Guid)
                {
                    lineNumber++;
                    errors.AddRange(GetAccountLineFromDocument(account,obs,out line));
                    errors.LineNumber = lineNumber;
                    errors.LineContent = line;
                    errors.AddRange(CheckAccountLine(false, line, obs, lineNumber));
                }
            foreach (Journal journal in obs.Data.Journals)
                if (journal.FormatGuid == Guid)
                {
                    lineNumber++;
                    errors.AddRange(GetJournalLineFromDocument(journal, obs, out line));
                    errors.LineNumber = lineNumber;
                    errors.LineContent = line;
                    errors.AddRange(CheckJournalLine(false, line, obs, lineNumber));
                }

            // entryNumber counts exportable entries from 1, and lineCount counts exportable lines
            // within each entry from 1. They must advance exactly as in InternalExport, because
            // GetEntryLinesFromDocument writes them as ids when Guids are empty.
            int entryNumber = 0;
            foreach (Entry entry in obs.Document.Entries)
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl,totalEntry++);
                    int lineCount = 0;
                    entryNumber++;
                    obs.OutNbEntries++;
                    foreach (EntryLine entryLine in entry.EntriesLines)
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineCount++;

                            List<string> lines;
                            errors.AddRange(GetEntryLinesFromDocument(entryNumber, lineCount, entry, entryLine, obs, out lines));
                            foreach (string buffer in lines)
                                if (!string.IsNullOrEmpty(buffer))
                                {
                                    lineNumber++;
                                    errors.LineNumber = lineNumber;
                                    errors.LineContent = buffer;
                                    // For an L line, the entry line's dues are also checked as a
                                    // whole by CheckDues when dues are enabled, besides each E
                                    // line going through CheckDueLine. The L line is checked
                                    // before its E lines because CheckEntryLine sets the date that
                                    // CheckDueLine compares against.
                                    if (buffer[0] == 'L')
                                    {
                                        errors.AddRange(CheckEntryLine(false, buffer, obs, lineNumber));
                                        if (Due)
                                             if(IsDuesExportable(entry.Year, entry.Month, entryLine))
                                                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, lineNumber));
                                    }
                                    if (buffer[0] == 'E')
                                        errors.AddRange(CheckDueLine(false, buffer, obs, lineNumber));
                                    if (buffer[0] == 'A')
                                        errors.AddRange(CheckProfitCenterLine(false, buffer, obs));
                                }
                            obs.OutNbEntryLines++;
                        }
                }
            return errors;
        }
        /// <summary>
        /// Writes accounts, then journals, each filtered to those tagged with this format's Guid,
        /// then every exportable line of every exportable entry with its E lines. Errors from
        /// GetEntryLinesFromDocument are collected but do not stop the write. An entry line whose
        /// account or journal cannot be found yields no text, so nothing is written for it.
        /// </summary>
        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            string buffer;
            int lineNumber = 0;

            //Count Entry
            int totalEntry = 0;
            foreach (Entry entry in obs.Document.Entries)
                if (IsEntryExportable(entry, obs))
                    totalEntry++;

            HelperProgress.Init(ctrl,Resource.ExportTo + " " + FormatName, 0, totalEntry);
            totalEntry = 0;
            // Accounts and journals are written before entries, so a reader processing the file in
            // order meets them before the L lines that use their codes.
            foreach (Account account in obs.Data.Accounts)
                if (account.FormatGuid == Guid)
                {
                    lineNumber++;
                    errors.AddRange(GetAccountLineFromDocument(account, obs, out buffer));
                    errors.LineNumber = lineNumber;
                    errors.LineContent = buffer;
                    streamWriter.WriteLine(buffer);
                }

            foreach (Journal journal in obs.Data.Journals)
                if (journal.FormatGuid == Guid)
                {
                    lineNumber++;
                    errors.AddRange(GetJournalLineFromDocument(journal, obs, out buffer));
                    errors.LineNumber = lineNumber;
                    errors.LineContent = buffer;
                    streamWriter.WriteLine(buffer);
                }
            int entryNumber = 0;
            foreach (Entry entry in obs.Document.Entries)
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl,totalEntry++);
                    int lineCount = 0;
                    entryNumber++;
                    foreach (EntryLine entryLine in entry.EntriesLines)
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineCount++;

                            List<string> lines;
                            errors.AddRange(GetEntryLinesFromDocument(entryNumber, lineCount, entry, entryLine, obs, out lines));
                            // Only non-empty lines are written and numbered, keeping lineNumber
                            // equal to the count of lines in the file.
                            foreach (string line in lines)
                                if (!string.IsNullOrEmpty(line))
                                {
                                    lineNumber++;
                                    errors.LineNumber = lineNumber;
                                    errors.LineContent = line;
                                    streamWriter.WriteLine(line);
                                }
                        }
                }
            return errors;
        }
        #endregion
    }
}
