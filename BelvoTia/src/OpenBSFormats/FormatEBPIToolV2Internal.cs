/*
 * Converts accounting data to and from a tab-separated text file whose lines are tagged by their
 * first character: C for an account, J for a journal, L for an entry line, E for a due of the
 * preceding L line, and A for a profit center. Export writes this format's C and J lines first,
 * then each exportable entry's L and E lines. The export check rebuilds those same lines and runs
 * the import-side checks on them. Import has a check method and a building method, both
 * dispatching on the tag in file order. The building method keeps the current entry, entry line
 * and date in fields, so E lines and consecutive L lines join the right records.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSFormats;
using System.Globalization;
using BelvoTia.OpenBSResources;
using System.IO;
using System.Runtime.InteropServices;

namespace BelvoTia.OpenBSFormats
{
    /// <summary>
    /// The same GUID string is assigned to base.Guid in the constructor. Export compares account
    /// and journal FormatGuid against base.Guid, and import stamps base.Guid on the records it
    /// creates.
    /// </summary>
    [Guid("FA15A820-2ABB-45d0-B411-31F110B1E2FE")]
    public class FormatEBPIToolV2Internal : FormatRS
    {

        //import
        private StringSplitter splitter;
        /// <summary>
        /// Entry line built from the latest L line during import. ImportDueLine adds the due of
        /// each following E line to it. Its dues are checked through CheckDues when the next L line
        /// starts or, for the last one, after the read loop in InternalImport. While it is null
        /// during import, an E line is reported as an invalid line.
        /// </summary>
        private EntryLine currentEntryLine;
        /// <summary>
        /// Entry that L lines are being added to during import. ImportEntryLine keeps it for the
        /// next L line only while that line has the same entry id, the same journal, and the same
        /// year and month. Any difference starts and registers a new Entry.
        /// </summary>
        private Entry currentEntry;
        /// <summary>
        /// Date of the most recent L line, parsed from its yyyyMMdd field. CheckEntryLine sets it
        /// so that CheckDueLine can compare the next E line's due date with it. ImportEntryLine
        /// sets it so that the entry's year, month and day, and the later CheckDues call, all use
        /// it. Both reset it to DateTime.MinValue before parsing.
        /// </summary>
        private DateTime currentEntryLineDate = DateTime.MinValue;


        /// <summary>
        /// Fills in the base class's descriptive data, the limits the base checks apply and the
        /// default ParamsFormat. It then prepares the tab splitter that every check and import
        /// method uses. Nothing here reads a file; the values only configure later calls.
        /// </summary>
        public FormatEBPIToolV2Internal()
            : base()
        {
            //Version Info
            base.Guid = new Guid("FA15A820-2ABB-45d0-B411-31F110B1E2FE");
            base.FormatVersion = "1.0.0";
            base.FormatName = "PRIVIVAN - ITool(i)";
            base.FormatShortName = "EBPITool";
            base.FormatHelpName = "EBPITool";
            base.Logiciel = "PRIVIVAN";
            base.LogicielVersion = "V1.0.0";

            //Format type
            base.Active = false;
            base.Importable = true;
            base.Exportable = true;

            //Params
            base.AccountingYear = false;
            base.FolderNumber = false;
            // Amounts are written with the "F" format and read with HelperFormat.ParseDecimal,
            // both using this en-US number format, so the decimal point is '.' and there is no
            // grouping. For example, a debit of 150 is written as 150.00 and 12.5 as 12.50,
            // because en-US gives "F" two decimal digits.
            base.Nfi = new CultureInfo("en-US", false).NumberFormat;
            base.DecimalSeparator = false;
            base.DecimalNumberMin = 0;
            base.DecimalNumberMax = 5;
            base.AmountNeeded = false;
            base.AmountSizeMax = 20;
            base.AccountCapitalLetters = true;
            base.Centralizator = false;
            base.Auxiliary = true;
            base.FixedGeneral = false;
            base.FixedAuxiliary = false;
            base.AccountSizeMin = 1;
            // General accounts may be 1 to 11 characters and auxiliary accounts 1 to 6, matching
            // GeneralLength and AuxiliaryLength set further down in ParamsFormat.
            base.AccountSizeMax = 11;
            base.AuxiliaryOnLetters = false;
            base.AuxiliaryOnMaxSize = false;
            base.AuxiliarySizeMin = 1;
            base.AuxiliarySizeMax = 6;
            base.JournalCapitalLetters = true;
            base.JournalCodeSizeMin = 1;
            base.JournalCodeSizeMax = 10;
            base.ProfitCenter = false;
            base.FixedProfitCenterAxis = false;
            base.ProfitCenterAxisMax = 0;
            base.ProfitCenterAxisSizeMin = 0;
            base.ProfitCenterAxisSizeMax = 0;
            base.VoucherNumberNeeded = false;
            base.VoucherNumberSizeMin = 0;
            // ManualPurposeSizeMax and VoucherNumberSizeMax are the lengths that
            // GetEntryLinesFromDocument truncates the label and the voucher number to before
            // writing an L line.
            base.VoucherNumberSizeMax = 255;
            base.ManualPurposeNeeded = false;
            base.ManualPurposeSizeMin = 0;
            base.ManualPurposeSizeMax = 255;
            base.MultiCurrency = false;
            base.HostAmountNeeded = false;
            // With MultiDue off, GetEntryLinesFromDocument writes E lines only for entry lines
            // that have exactly one due. Because Due is on, InternalCheckForExport runs CheckDues
            // on exported lines whose dues are exportable.
            base.Due = true;
            base.MultiDue = false;
            base.EventNumberSizeMin = 1;
            base.EventNumberSizeMax = 7;
            base.FileExtensionImport = "txt";
            base.FileExtensionExport = "txt";
            base.DefaultFileNameImport = string.Empty;
            base.DefaultFileNameExport = string.Empty;

            //Params
            base.ParamsFormat.AccountsParams.Clear();
            base.ParamsFormat.JournalsParams.Clear();
            base.ParamsFormat.Centralizators.Clear();
            base.ParamsFormat.Centralizator = false;
            base.ParamsFormat.Auxiliary = true;
            base.ParamsFormat.AuxiliaryLength = 6;
            // DecimalNumber is the precision that CheckEntryLine passes to CheckAmount, which
            // agrees with the two decimals the "F" format writes.
            base.ParamsFormat.DecimalNumber = 2;
            base.ParamsFormat.FixedProfitCenterAxis = false;
            base.ParamsFormat.FixedGeneral = false;
            base.ParamsFormat.FixedAuxiliary = false;
            base.ParamsFormat.GeneralLength = 11;
            base.ParamsFormat.ProfitCenterAxisLength = 20;
            base.ParamsFormat.JournalCodeLength = 10;
            // With CutPurposeRight true, the label goes through TruncateRight. With
            // CutVoucherRight false, the voucher number goes through TruncateLeft, because
            // GetEntryLinesFromDocument tests the two flags with opposite polarity.
            base.ParamsFormat.CutPurposeRight = true;
            base.ParamsFormat.CutVoucherRight = false;
            base.ParamsFormat.CapitalLetters = false;
            base.ParamsFormat.Ascii = false;
            base.ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;
            base.ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Virgule;
            // Default pairs of journal code and journal type, kept in ParamsFormat.
            base.ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            base.ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));
            // Default account-number prefixes with their types. Both one-digit prefixes such as 4
            // and two-digit ones such as 40, 41 and 42 are listed.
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

            //Splitter
            splitter = new StringSplitter();
            // Variable-length fields separated by tabs. Every caller passes the line minus its
            // first character, so the tag never becomes a field and index 0 holds the id that
            // followed it.
            splitter.FixedLength = false;
            splitter.SplitChars = "\t";
        }


        /// <summary>
        /// Field positions of an A line after its tag is removed.
        /// </summary>
        private enum LineProfitCenter
        {
            Key,
            Amount,
            Sens
        }

        /// <summary>
        /// Field positions of a J line after the tag is removed, in the order
        /// GetJournalLineFromDocument writes them: the journal's Guid, code, name and two-letter
        /// type.
        /// </summary>
        private enum LineJournal
        {
            Id,
            Code,
            FullName,
            Type
        }

        /// <summary>
        /// Field positions of an L line after the tag is removed, matching the write order in
        /// GetEntryLinesFromDocument. There are thirteen fields, so IdEntry is 0 and EventNumber is
        /// 12. The check and import code index the split result directly with these values.
        /// </summary>
        private enum LineEntryLine
        {
            IdEntry,
            Id,
            Date,
            JournalCode,
            GeneralAccount,
            AuxiliaryAccount,
            Label,
            VoucherNumber,
            Amount,
            Sens,
            Currency,
            Statut,
            EventNumber
        }

        /// <summary>
        /// Field positions of an E line: due date as yyyyMMdd, then amount, then C or D.
        /// </summary>
        private enum LineDue
        {
            Date,
            Amount,
            Sens
        }

        /// <summary>
        /// Field positions of a C line after the tag is removed: fourteen fields in the order
        /// GetAccountLineFromDocument writes them, with Id holding the account's Guid.
        /// </summary>
        private enum LineAccount
        {
            Id,
            General,
            Auxiliary,
            FullName,
            Type,
            LastName,
            Adress,
            CP,
            City,
            Country,
            Contact,
            Phone,
            Fax,
            Mail
        }


        /// <summary>
        /// Returns a new instance with the constructor's defaults, so its splitter and import state
        /// fields start out fresh rather than being shared with this one.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatEBPIToolV2Internal();
        }


        #region "Export"

        /// <summary>
        /// Builds the single C line for an account: the tag followed directly by the account Guid,
        /// then thirteen more tab-separated fields in LineAccount order. The three-letter type code
        /// is the one that CheckAccountLine and ImportAccountLine map back to a type. Identity
        /// lists contribute only their first item, and an empty list gives an empty field. The
        /// returned Errors is always empty.
        /// </summary>
        private Errors GetAccountLineFromDocument(Account account, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            //Id
            line = line + "C";
            // There is no tab between the tag and the Guid. Readers drop exactly one character
            // before splitting, so the Guid becomes field 0.
            line = line + account.Guid.ToString();
            line = line + "\t";

            //General
            line = line + account.General;
            line = line + "\t";

            //Auxiliary
            line = line + account.Auxiliary;
            line = line + "\t";

            //FullName
            line = line + account.FullName;
            line = line + "\t";

            switch (account.Type)
            {
                case EnumAccountTypes.Autre:
                    line = line + "DIV";
                    break;
                case EnumAccountTypes.Banque:
                    line = line + "BAN";
                    break;
                case EnumAccountTypes.Caisse:
                    line = line + "CAI";
                    break;
                case EnumAccountTypes.Capitaux:
                    line = line + "CAP";
                    break;
                case EnumAccountTypes.Charges:
                    line = line + "CHA";
                    break;
                case EnumAccountTypes.Clients:
                    line = line + "CLI";
                    break;
                case EnumAccountTypes.Financiers:
                    line = line + "FIN";
                    break;
                case EnumAccountTypes.Fournisseurs:
                    line = line + "FOU";
                    break;
                case EnumAccountTypes.Immobilisations:
                    line = line + "IMM";
                    break;
                case EnumAccountTypes.Personnel:
                    line = line + "PER";
                    break;
                case EnumAccountTypes.Produits:
                    line = line + "PRO";
                    break;
                case EnumAccountTypes.Speciaux:
                    line = line + "SPE";
                    break;
                case EnumAccountTypes.Stocks:
                    line = line + "STO";
                    break;
                case EnumAccountTypes.Tiers:
                    line = line + "TIE";
                    break;
                // Types with no code in this format are written as "DIV", which imports back as
                // Autre.
                default:
                    line = line + "DIV";
                    break;
            }
            line = line + "\t";

            //LastName
            line = line + account.Identity.LastName;
            line = line + "\t";

            //Address
            if (account.Identity.Address.Count > 0)
            {
                line = line + account.Identity.Address[0];
            }
            line = line + "\t";

            //PostCode
            line = line + account.Identity.PostCode;
            line = line + "\t";

            //City
            line = line + account.Identity.City;
            line = line + "\t";

            //Country
            line = line + account.Identity.Country;
            line = line + "\t";

            //Contact
            if (account.Identity.Contact.Count > 0)
            {
                line = line + account.Identity.Contact[0];
            }
            line = line + "\t";

            //Phone
            if (account.Identity.Phone.Count > 0)
            {
                line = line + account.Identity.Phone[0];
            }
            line = line + "\t";

            //Fax
            if (account.Identity.Fax.Count > 0)
            {
                line = line + account.Identity.Fax[0];
            }
            line = line + "\t";

            //Email
            if (account.Identity.Email.Count > 0)
            {
                // Email is the last field, so no tab follows it.
                line = line + account.Identity.Email[0];
            }
            return errors;
        }

        /// <summary>
        /// Builds the J line for a journal: the tag plus Guid, then the code, the full name and a
        /// two-letter type code that CheckJournalLine and ImportJournalLine read back. The returned
        /// Errors is always empty.
        /// </summary>
        private Errors GetJournalLineFromDocument(Journal journal, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            //Id
            line = line + "J";
            line = line + journal.Guid.ToString();
            line = line + "\t";

            //Code
            line = line + journal.Code;
            line = line + "\t";

            //Name
            line = line + journal.FullName;
            line = line + "\t";

            //Type
            switch (journal.Type)
            {
                case EnumJournalTypes.AC:
                    line = line + "AC";
                    break;
                case EnumJournalTypes.AN:
                    line = line + "AN";
                    break;
                case EnumJournalTypes.BQ:
                    line = line + "BQ";
                    break;
                case EnumJournalTypes.CA:
                    line = line + "CA";
                    break;
                case EnumJournalTypes.DI:
                    line = line + "DI";
                    break;
                case EnumJournalTypes.OD:
                    line = line + "OD";
                    break;
                case EnumJournalTypes.VE:
                    line = line + "VE";
                    break;
                case EnumJournalTypes.TR:
                    line = line + "TR";
                    break;
                // Unmapped journal types are written as "DI", which imports back as
                // DI.
                default:
                    line = line + "DI";
                    break;
            }
            return errors;
        }

        /// <summary>
        /// Produces the L line for one entry line and, when its dues are exportable, one E line per
        /// due, all collected in lines. entryNumber and lineNumber are 1-based positions among
        /// exportable entries and lines; they are used as ids when the entry or line has no Guid.
        /// If the account or journal cannot be resolved, a single error is returned and lines stays
        /// empty, so callers write and check nothing for that entry line.
        /// </summary>
        private Errors GetEntryLinesFromDocument(int entryNumber, int lineNumber, Entry entry, EntryLine entryLine, OpenBS obs, out List<string> lines)
        {
            Errors errors = new Errors();
            lines = new List<string>();

            // Both are looked up through obs with the folder's Format1To2. The general account,
            // auxiliary account and journal code that get written come from the returned objects,
            // not from the entry line itself.
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);

            if (account == null)
            {
                errors.Add(new Error(true, EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account), string.Empty, lineNumber, string.Empty));
                return errors;
            }

            if (journal == null)
            {
                errors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), string.Empty, lineNumber, string.Empty));
                return errors;
            }

            // The date is built from the entry's year and month and the line's day. The DateTime
            // constructor throws ArgumentOutOfRangeException if that day does not exist in that
            // month.
            DateTime dtEntryLine = new DateTime(entry.Year, entry.Month, entryLine.Day);

            //Redating des à nouveaux
            if (obs.Folder.RedatingAN && journal.Type == EnumJournalTypes.AN)
            {
                // When RedatingAN is set, lines in an AN journal dated before the folder's
                // starting date are moved to that date. Lines on or after it keep their own date.
                if (dtEntryLine.CompareTo(obs.Folder.StartingDate) < 0)
                {
                    dtEntryLine = obs.Folder.StartingDate;
                }
            }

            //Prepare datas
            string voucherNumber;
            string manualPurpose;

            //Purpose
            string temp = entryLine.Purpose;
            // The label is converted to ASCII and to capitals only when those options are on. It
            // is then cut to ManualPurposeSizeMax from the side that CutPurposeRight selects.
            if (ParamsFormat.Ascii)
            {
                temp = HelperFormat.ToASCII(temp);
            }
            if (ParamsFormat.CapitalLetters)
            {
                temp = HelperFormat.CapitalLetter(temp);
            }
            if (ParamsFormat.CutPurposeRight)
            {
                manualPurpose = HelperFormat.TruncateRight(temp, ManualPurposeSizeMax);
            }
            else
            {
                manualPurpose = HelperFormat.TruncateLeft(temp, ManualPurposeSizeMax);
            }

            //VoucherNumber
            temp = entryLine.VoucherNumber;
            if (ParamsFormat.Ascii)
            {
                temp = HelperFormat.ToASCII(temp);
            }
            if (ParamsFormat.CapitalLetters)
            {
                temp = HelperFormat.CapitalLetter(temp);
            }
            // The condition is negated: with CutVoucherRight false, which the constructor sets as
            // the default, the voucher number goes through TruncateLeft.
            if (!ParamsFormat.CutVoucherRight)
            {
                voucherNumber = HelperFormat.TruncateLeft(temp, VoucherNumberSizeMax);
            }
            else
            {
                voucherNumber = HelperFormat.TruncateRight(temp, VoucherNumberSizeMax);
            }

            //Amount, Currency
            decimal amount;
            amount = 0;

            //Sens 
            string sens = string.Empty;
            string currency = string.Empty;
            // The voucher amount is used when present, otherwise the host amount, and the currency
            // of whichever is chosen goes with it. A nonzero credit gives sens C. Otherwise the
            // debit is written with D, so an amount that is zero on both sides comes out as 0.00
            // D. For example, Debit 150 and Credit 0 gives the fields 150.00 and D.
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

            //V = Validé
            //B = Brouillard
            //" " = Aucun
            string statut;
            // Validated takes precedence over Simulation. A line that is neither is written as a
            // single space, which CheckEntryLine accepts as a status.
            if (entryLine.Validated)
            {
                statut = "V";
            }
            else if (entryLine.Simulation)
            {
                statut = "B";
            }
            else
            {
                statut = " ";
            }

            string eventNumber = entryLine.EventNumber;

            string line = string.Empty;

            // Entry and line ids fall back to the positional numbers when no Guid is set. For
            // example, the second exportable line of the third exportable entry, both without a
            // Guid, starts with L3, a tab, then 2. On import, consecutive lines that share an
            // entry id are grouped back into one entry.
            line += "L";

            //Entry Guid
            if (string.IsNullOrEmpty(entry.Guid))
            {
                line += entryNumber.ToString();
            }
            else
            {
                line += entry.Guid;
            }
            line += "\t";

            //EntryLine Guid
            if (string.IsNullOrEmpty(entryLine.Guid))
            {
                line += lineNumber.ToString();
            }
            else
            {
                line += entryLine.Guid;
            }
            line += "\t";

            //Date
            line += dtEntryLine.ToString("yyyyMMdd");
            line += "\t";

            //Journal
            line += journal.Code;
            line += "\t";

            //Account General
            line += account.General;
            line += "\t";

            //Account Auxiliary
            line += account.Auxiliary;
            line += "\t";

            //ManualPurpose
            line += manualPurpose;
            line += "\t";

            //VoucherNumber
            line += voucherNumber;
            line += "\t";

            //Amount
            line += amount.ToString("F", Nfi);
            line += "\t";

            //Sens
            line += sens;
            line += "\t";

            //Currency
            line += currency;
            line += "\t";

            //Statut
            line += statut;
            line += "\t";

            //Event Number
            line += eventNumber;

            //Ajout dans le tableau
            lines.Add(line);


            //Dues            
            if (MultiDue || (!MultiDue && entryLine.Dues.Count == 1))
            {
                // With MultiDue false, this condition admits only entry lines that have exactly
                // one due. Each due becomes an E line: the tag, the date as yyyyMMdd, the amount,
                // then D if the debit is nonzero, otherwise the credit with C.
                if (IsDuesExportable(entry.Year, entry.Month, entryLine))
                {
                    foreach (Due due in entryLine.Dues)
                    {
                        line = string.Empty;

                        //Info
                        line += "E";

                        //DueDate
                        line += due.Date.ToString("yyyyMMdd");
                        line += "\t";

                        //DueAmount
                        if (due.VoucherAmount.Debit != 0)
                        {
                            line += due.VoucherAmount.Debit.ToString("F", Nfi);
                            line += "\t";
                            line += "D";
                        }
                        else
                        {
                            line += due.VoucherAmount.Credit.ToString("F", Nfi);
                            line += "\t";
                            line += "C";
                        }

                        //Ajout dans le tableau
                        lines.Add(line);
                    }
                }
            }

            return errors;
        }

        #endregion

        #region "CheckForImport"

        /// <summary>
        /// Validates one C line by parsing it into a temporary Account and passing that to
        /// CheckAccount; nothing is added to obs. Each step runs only while errors.Fatal is still
        /// 0. A type code outside the fourteen listed leaves the Type that the Account constructor
        /// gave it. It is used both by the import check and, with import false, on lines built
        /// during the export check.
        /// </summary>
        private Errors CheckAccountLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();

            //Checks line
            if (string.IsNullOrEmpty(line))
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            }
            if (errors.Fatal == 0)
            {
                // Reached only for a non-empty line, since an empty one has already raised Fatal
                // above.
                if (line[0] != 'C')
                {
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
                }
            }
            if (errors.Fatal == 0)
            {
                //Split line
                List<string> splittedLine = splitter.Split(line.Substring(1), true);
                Account account = new Account();

                //General
                account.General = splittedLine[(int)LineAccount.General];

                //Auxiliary
                account.Auxiliary = splittedLine[(int)LineAccount.Auxiliary];

                //FullName
                account.FullName = splittedLine[(int)LineAccount.FullName];

                //Type
                if (splittedLine[(int)LineAccount.Type] == "CAP")
                {
                    account.Type = EnumAccountTypes.Capitaux;
                }
                if (splittedLine[(int)LineAccount.Type] == "IMM")
                {
                    account.Type = EnumAccountTypes.Immobilisations;
                }
                if (splittedLine[(int)LineAccount.Type] == "STO")
                {
                    account.Type = EnumAccountTypes.Stocks;
                }
                if (splittedLine[(int)LineAccount.Type] == "TIE")
                {
                    account.Type = EnumAccountTypes.Tiers;
                }
                if (splittedLine[(int)LineAccount.Type] == "CLI")
                {
                    account.Type = EnumAccountTypes.Clients;
                }
                if (splittedLine[(int)LineAccount.Type] == "FOU")
                {
                    account.Type = EnumAccountTypes.Fournisseurs;
                }
                if (splittedLine[(int)LineAccount.Type] == "PER")
                {
                    account.Type = EnumAccountTypes.Personnel;
                }
                if (splittedLine[(int)LineAccount.Type] == "FIN")
                {
                    account.Type = EnumAccountTypes.Financiers;
                }
                if (splittedLine[(int)LineAccount.Type] == "BAN")
                {
                    account.Type = EnumAccountTypes.Banque;
                }
                if (splittedLine[(int)LineAccount.Type] == "CAI")
                {
                    account.Type = EnumAccountTypes.Caisse;
                }
                if (splittedLine[(int)LineAccount.Type] == "CHA")
                {
                    account.Type = EnumAccountTypes.Charges;
                }
                if (splittedLine[(int)LineAccount.Type] == "PRO")
                {
                    account.Type = EnumAccountTypes.Produits;
                }
                if (splittedLine[(int)LineAccount.Type] == "SPE")
                {
                    account.Type = EnumAccountTypes.Speciaux;
                }
                if (splittedLine[(int)LineAccount.Type] == "DIV")
                {
                    account.Type = EnumAccountTypes.Autre;
                }

                //Check
                errors.AddRange(CheckAccount(account, true, lineNumber));
            }
            return errors;
        }

        /// <summary>
        /// Follows the same pattern as CheckAccountLine, for a J line. The code, name and
        /// two-letter type are parsed into a temporary Journal and passed to CheckJournal. Eight
        /// type codes are recognised, including TR. An unknown code leaves the constructor's Type.
        /// </summary>
        private Errors CheckJournalLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();

            //Checks line
            if (string.IsNullOrEmpty(line))
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            }
            if (errors.Fatal == 0)
            {
                if (line[0] != 'J')
                {
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
                }
            }
            if (errors.Fatal == 0)
            {
                //Split line
                List<string> splittedLine = splitter.Split(line.Substring(1), true);
                Journal journal = new Journal();

                //Code
                journal.Code = splittedLine[(int)LineJournal.Code];

                //FullName
                journal.FullName = splittedLine[(int)LineJournal.FullName];

                // Type de journaux
                if (splittedLine[(int)LineJournal.Type] == "AN")
                {
                    journal.Type = EnumJournalTypes.AN;
                }
                if (splittedLine[(int)LineJournal.Type] == "VE")
                {
                    journal.Type = EnumJournalTypes.VE;
                }
                if (splittedLine[(int)LineJournal.Type] == "AC")
                {
                    journal.Type = EnumJournalTypes.AC;
                }
                if (splittedLine[(int)LineJournal.Type] == "TR")
                {
                    journal.Type = EnumJournalTypes.TR;
                }
                if (splittedLine[(int)LineJournal.Type] == "CA")
                {
                    journal.Type = EnumJournalTypes.CA;
                }
                if (splittedLine[(int)LineJournal.Type] == "BQ")
                {
                    journal.Type = EnumJournalTypes.BQ;
                }
                if (splittedLine[(int)LineJournal.Type] == "DI")
                {
                    journal.Type = EnumJournalTypes.DI;
                }
                if (splittedLine[(int)LineJournal.Type] == "OD")
                {
                    journal.Type = EnumJournalTypes.OD;
                }

                //Check
                errors.AddRange(CheckJournal(journal, true, lineNumber));
            }
            return errors;
        }

        /// <summary>
        /// Validates an L line field by field: journal code, accounts, date, label, voucher number,
        /// amount, sens, currency, closed journal, status and event number. Each check runs only
        /// while no fatal error has been recorded. The first fatal error ends the line's checks,
        /// while earlier non-fatal errors are kept. The parsed date is left in currentEntryLineDate
        /// for the E lines that follow.
        /// </summary>
        private Errors CheckEntryLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();
            // Reset first, so that an L line rejected before its date is parsed leaves
            // DateTime.MinValue for CheckDueLine, not the previous line's date.
            currentEntryLineDate = DateTime.MinValue;

            //Checks line
            if (string.IsNullOrEmpty(line))
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            }
            if (errors.Fatal == 0)
            {
                if (line[0] != 'L')
                {
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
                }
            }
            if (errors.Fatal == 0)
            {
                //Split line
                List<string> splittedLine = splitter.Split(line.Substring(1), true);

                //Journal code
                Journal journal = new Journal();
                // Only the code is filled in here, and CheckJournal and CheckAccount receive
                // false, unlike the true passed from the C and J line checks.
                journal.Code = splittedLine[(int)LineEntryLine.JournalCode];

                //Check 
                errors.AddRange(CheckJournal(journal, false, lineNumber));

                //General
                if (errors.Fatal == 0)
                {
                    Account account = new Account();
                    account.General = splittedLine[(int)LineEntryLine.GeneralAccount];
                    account.Auxiliary = splittedLine[(int)LineEntryLine.AuxiliaryAccount];

                    //Check
                    errors.AddRange(CheckAccount(account, false, lineNumber));
                }

                //Date
                if (errors.Fatal == 0)
                {
                    // Parsed with the single pattern yyyyMMdd, the one that
                    // GetEntryLinesFromDocument writes. Whatever ParseDate places in its out
                    // argument becomes currentEntryLineDate.
                    errors.Add(HelperFormat.ParseDate(splittedLine[(int)LineEntryLine.Date], new string[] { "yyyyMMdd" }, out currentEntryLineDate));
                }

                //Date format
                if (errors.Fatal == 0)
                {
                    errors.AddRange(CheckDate(import, currentEntryLineDate, obs, lineNumber));
                }

                //MenualPurpose
                if (errors.Fatal == 0)
                {
                    errors.AddRange(CheckManualPurpose(splittedLine[(int)LineEntryLine.Label], lineNumber));
                }

                //VoucherNumber
                if (errors.Fatal == 0)
                {
                    errors.AddRange(CheckVoucherNumber(splittedLine[(int)LineEntryLine.VoucherNumber], lineNumber));
                }

                //Amount
                if (errors.Fatal == 0)
                {
                    // Checked against ParamsFormat.DecimalNumber, which is 2 by default.
                    errors.AddRange(CheckAmount(splittedLine[(int)LineEntryLine.Amount], ParamsFormat.DecimalNumber, lineNumber));
                }

                //Sens
                if (errors.Fatal == 0)
                {
                    errors.AddRange(CheckSens(splittedLine[(int)LineEntryLine.Sens], "C", "D", lineNumber));
                }

                //Currency
                if (errors.Fatal == 0)
                {
                    errors.AddRange(CheckCurrency(splittedLine[(int)LineEntryLine.Currency], 3, lineNumber));
                }

                //ClosedJournal
                if (errors.Fatal == 0)
                {
                    // CheckClosedJournal receives the import flag and the same parsed date that
                    // CheckDate saw, with the journal that holds only the code from the line.
                    errors.AddRange(CheckClosedJournal(import, obs, journal, currentEntryLineDate, lineNumber));
                }

                //Statut
                if (errors.Fatal == 0)
                {
                    // The accepted status values mirror those that GetEntryLinesFromDocument
                    // writes: B, V or a single space.
                    List<string> statuts = new List<string>();
                    statuts.Add("B"); //Simulation
                    statuts.Add("V"); //Validé
                    statuts.Add(" "); //Aucun            
                    errors.AddRange(CheckStatut(splittedLine[(int)LineEntryLine.Statut], statuts, lineNumber));
                    statuts = null;
                }

                //EventNumber
                if (errors.Fatal == 0)
                {
                    errors.AddRange(CheckEventNumber(splittedLine[(int)LineEntryLine.EventNumber], lineNumber));
                }
            }
            return errors;
        }

        /// <summary>
        /// Validates an E line: its date, the due date compared with currentEntryLineDate, and the
        /// sens. Because that date comes from the last CheckEntryLine call, the result depends on
        /// the E line directly following its own L line in the order checked.
        /// </summary>
        private Errors CheckDueLine(bool import, string line, OpenBS obs, int lineNumber)
        {
            Errors errors = new Errors();

            //Checks line
            if (string.IsNullOrEmpty(line))
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
            }
            if (errors.Fatal == 0)
            {
                if (line[0] != 'E')
                {
                    errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, string.Empty));
                }
            }
            if (errors.Fatal == 0)
            {
                //Split line
                List<string> splittedLine = splitter.Split(line.Substring(1), true);

                DateTime dueDate = DateTime.MinValue;

                //Parse date
                if (errors.Fatal == 0)
                {
                    errors.Add(HelperFormat.ParseDate(splittedLine[(int)LineDue.Date], new string[] { "yyyyMMdd" }, out dueDate));
                }

                //Check it
                if (errors.Fatal == 0)
                {
                    // currentEntryLineDate is DateTime.MinValue here if the preceding L line
                    // failed before its date was parsed.
                    errors.AddRange(CheckDueDate(dueDate, currentEntryLineDate, lineNumber));
                }

                //Sens
                if (errors.Fatal == 0)
                {
                    errors.AddRange(CheckSens(splittedLine[(int)LineDue.Sens], "C", "D", lineNumber));
                }
            }
            return errors;
        }

        /// <summary>
        /// A lines produce no errors.
        /// </summary>
        private Errors CheckProfitCenterLine(bool import, string line, OpenBS obs)
        {
            Errors errors = new Errors();
            return errors;
        }

        #endregion

        #region "Import"

        /// <summary>
        /// Creates an Account from a C line and adds it to obs, with no validation of its own; the
        /// checks live in CheckAccountLine. Type codes map as in CheckAccountLine. Identity fields
        /// are copied only when non-empty, and each list field receives one item.
        /// </summary>
        private Errors ImportAccountLine(bool isImport, string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();

            //Split line
            List<string> splittedLine = splitter.Split(line.Substring(1), true);
            Account account = new Account();
            // Stamping this format's Guid is what lets InternalExport and InternalCheckForExport
            // select this account again, since both filter on FormatGuid being equal to base.Guid.
            account.FormatGuid = Guid;

            //General
            account.General = splittedLine[(int)LineAccount.General];

            //Auxiliary
            account.Auxiliary = splittedLine[(int)LineAccount.Auxiliary];

            //FullName
            account.FullName = splittedLine[(int)LineAccount.FullName];

            //Type
            if (splittedLine[(int)LineAccount.Type] == "CAP")
            {
                account.Type = EnumAccountTypes.Capitaux;
            }
            if (splittedLine[(int)LineAccount.Type] == "IMM")
            {
                account.Type = EnumAccountTypes.Immobilisations;
            }
            if (splittedLine[(int)LineAccount.Type] == "STO")
            {
                account.Type = EnumAccountTypes.Stocks;
            }
            if (splittedLine[(int)LineAccount.Type] == "TIE")
            {
                account.Type = EnumAccountTypes.Tiers;
            }
            if (splittedLine[(int)LineAccount.Type] == "CLI")
            {
                account.Type = EnumAccountTypes.Clients;
            }
            if (splittedLine[(int)LineAccount.Type] == "FOU")
            {
                account.Type = EnumAccountTypes.Fournisseurs;
            }
            if (splittedLine[(int)LineAccount.Type] == "PER")
            {
                account.Type = EnumAccountTypes.Personnel;
            }
            if (splittedLine[(int)LineAccount.Type] == "FIN")
            {
                account.Type = EnumAccountTypes.Financiers;
            }
            if (splittedLine[(int)LineAccount.Type] == "BAN")
            {
                account.Type = EnumAccountTypes.Banque;
            }
            if (splittedLine[(int)LineAccount.Type] == "CAI")
            {
                account.Type = EnumAccountTypes.Caisse;
            }
            if (splittedLine[(int)LineAccount.Type] == "CHA")
            {
                account.Type = EnumAccountTypes.Charges;
            }
            if (splittedLine[(int)LineAccount.Type] == "PRO")
            {
                account.Type = EnumAccountTypes.Produits;
            }
            if (splittedLine[(int)LineAccount.Type] == "SPE")
            {
                account.Type = EnumAccountTypes.Speciaux;
            }
            if (splittedLine[(int)LineAccount.Type] == "DIV")
            {
                account.Type = EnumAccountTypes.Autre;
            }

            //Address
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.Adress]))
            {
                account.Identity.Address.Add(splittedLine[(int)LineAccount.Adress]);
            }

            //City
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.City]))
            {
                account.Identity.City = splittedLine[(int)LineAccount.City];
            }

            //Contact
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.Contact]))
            {
                account.Identity.Contact.Add(splittedLine[(int)LineAccount.Contact]);
            }

            //Country
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.Country]))
            {
                account.Identity.Country = splittedLine[(int)LineAccount.Country];
            }

            //Mail
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.Mail]))
            {
                account.Identity.Email.Add(splittedLine[(int)LineAccount.Mail]);
            }

            //Fax
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.Fax]))
            {
                account.Identity.Fax.Add(splittedLine[(int)LineAccount.Fax]);
            }

            //LastName
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.LastName]))
            {
                account.Identity.LastName = splittedLine[(int)LineAccount.LastName];
            }

            //Phone
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.Phone]))
            {
                account.Identity.Phone.Add(splittedLine[(int)LineAccount.Phone]);
            }

            //PostCode
            if (!string.IsNullOrEmpty(splittedLine[(int)LineAccount.CP]))
            {
                account.Identity.PostCode = splittedLine[(int)LineAccount.CP];
            }

            //Ajout du compte
            obs.AddAccount(account);

            return errors;
        }

        /// <summary>
        /// Creates a Journal from a J line, stamps it with this format's Guid, maps its type as in
        /// CheckJournalLine, and adds it to obs. No validation happens here.
        /// </summary>
        private Errors ImportJournalLine(bool isImport, string line, int number, OpenBS obs)
        {
            Errors errors = new Errors();

            //Split line
            List<string> splittedLine = splitter.Split(line.Substring(1), true);
            Journal journal = new Journal();
            journal.FormatGuid = Guid;

            //Code
            journal.Code = splittedLine[(int)LineJournal.Code];

            //FullName
            journal.FullName = splittedLine[(int)LineJournal.FullName];

            // Type de journaux
            if (splittedLine[(int)LineJournal.Type] == "AN")
            {
                journal.Type = EnumJournalTypes.AN;
            }
            if (splittedLine[(int)LineJournal.Type] == "VE")
            {
                journal.Type = EnumJournalTypes.VE;
            }
            if (splittedLine[(int)LineJournal.Type] == "AC")
            {
                journal.Type = EnumJournalTypes.AC;
            }
            if (splittedLine[(int)LineJournal.Type] == "TR")
            {
                journal.Type = EnumJournalTypes.TR;
            }
            if (splittedLine[(int)LineJournal.Type] == "CA")
            {
                journal.Type = EnumJournalTypes.CA;
            }
            if (splittedLine[(int)LineJournal.Type] == "BQ")
            {
                journal.Type = EnumJournalTypes.BQ;
            }
            if (splittedLine[(int)LineJournal.Type] == "DI")
            {
                journal.Type = EnumJournalTypes.DI;
            }
            if (splittedLine[(int)LineJournal.Type] == "OD")
            {
                journal.Type = EnumJournalTypes.OD;
            }

            //Ajout du journal
            obs.AddJournal(journal);

            return errors;
        }

        /// <summary>
        /// Turns one L line into an EntryLine and files it under currentEntry. The account and
        /// journal are registered in obs by their codes, with unknown type. The amount goes to
        /// credit for sens C and to debit for anything else. The line then becomes
        /// currentEntryLine, so the E lines that follow attach their dues to it.
        /// </summary>
        private Errors ImportEntryLine(bool isImport, string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();

            //Entry
            if (currentEntryLine != null)
            {
                // This runs before currentEntryLine is replaced, so the previous line's dues are
                // checked only once all the E lines that follow it have been read, and before
                // currentEntryLineDate is replaced, so they are checked against that line's date.
                errors.AddRange(CheckDues(currentEntryLineDate, currentEntryLine, true, lineNumber));
            }

            currentEntryLineDate = DateTime.MinValue;

            //Split
            List<string> splittedLine = splitter.Split(line.Substring(1), true);

            //Parse date
            HelperFormat.ParseDate(splittedLine[(int)LineEntryLine.Date], new string[] { "yyyyMMdd" }, out currentEntryLineDate);
            // The file line number is given to the EntryLine, and the line id from the file
            // becomes its Guid. Export writes that Guid back in place of the positional number.
            currentEntryLine = new EntryLine(lineNumber);
            currentEntryLine.Guid = splittedLine[(int)LineEntryLine.Id];

            //===ACCOUNT===
            currentEntryLine.Account = obs.AddAccount(
                splittedLine[(int)LineEntryLine.GeneralAccount],
                splittedLine[(int)LineEntryLine.AuxiliaryAccount],
                base.Guid,
                string.Empty,
                EnumAccountTypes.Inconnu);

            //===DAY===
            currentEntryLine.Day = currentEntryLineDate.Day;

            //===MANUALPURPOSE===
            currentEntryLine.Purpose = splittedLine[(int)LineEntryLine.Label];

            //===VOUCHERNUMBER===
            currentEntryLine.VoucherNumber = splittedLine[(int)LineEntryLine.VoucherNumber];

            //===HOSTAMOUNT/VOUCHERAMOUNT===
            if (ParamsFormat.Ascii)
            {
                // The ASCII and capital-letter options are applied after the raw fields are
                // stored. These are the same transformations that export applies before writing.
                currentEntryLine.Purpose = HelperFormat.ToASCII(currentEntryLine.Purpose);
                currentEntryLine.VoucherNumber = HelperFormat.ToASCII(currentEntryLine.VoucherNumber);
            }
            if (ParamsFormat.CapitalLetters)
            {
                currentEntryLine.Purpose = HelperFormat.CapitalLetter(currentEntryLine.Purpose);
                currentEntryLine.VoucherNumber = HelperFormat.CapitalLetter(currentEntryLine.VoucherNumber);
            }
            Amount amount = new Amount();

            //Sens
            if (splittedLine[(int)LineEntryLine.Sens] == "C")
            {
                amount.Credit = HelperFormat.ParseDecimal(splittedLine[(int)LineEntryLine.Amount], Nfi);
            }
            else
            {
                amount.Debit = HelperFormat.ParseDecimal(splittedLine[(int)LineEntryLine.Amount], Nfi);
            }

            // An empty currency, or one equal to the folder's currency, fills both the host and
            // voucher amounts and labels both with the folder currency. Any other currency fills
            // only the voucher amount, labels it with the code from the file, and leaves
            // HostAmount as the EntryLine had it.
            if (splittedLine[(int)LineEntryLine.Currency].Length == 0 || splittedLine[(int)LineEntryLine.Currency].CompareTo(obs.Folder.Currency) == 0)
            {
                //hostAmount
                currentEntryLine.HostAmount = amount;
                currentEntryLine.HostAmount.Currency = obs.Folder.Currency;
                //voucherAmount
                currentEntryLine.VoucherAmount = amount;
                currentEntryLine.VoucherAmount.Currency = obs.Folder.Currency;
            }
            else
            {
                //voucherAmount
                currentEntryLine.VoucherAmount = amount;
                currentEntryLine.VoucherAmount.Currency = splittedLine[(int)LineEntryLine.Currency];
            }

            //===BROUILLARD===
            if (splittedLine[(int)LineEntryLine.Statut] == "V")
            {
                // V marks the line validated and B marks it as a simulation. Any other value,
                // including the single space that export writes, sets neither.
                currentEntryLine.Validated = true;
            }
            else if (splittedLine[(int)LineEntryLine.Statut] == "B")
            {
                currentEntryLine.Simulation = true;
            }

            //===OPERATIONCODE===
            string eventNumber = splittedLine[(int)LineEntryLine.EventNumber].Trim();
            // The event number is trimmed and kept only if something remains, so an all-blank
            // field leaves EventNumber as constructed.
            if (!string.IsNullOrEmpty(eventNumber))
            {
                currentEntryLine.EventNumber = eventNumber;
            }

            //===ENTRY===
            if (currentEntry == null
                || currentEntry.Guid != splittedLine[(int)LineEntryLine.IdEntry]
                || currentEntry.Journal != obs.GetJournal(splittedLine[(int)LineEntryLine.JournalCode], base.Guid)
                || currentEntry.Year != currentEntryLineDate.Year
                || currentEntry.Month != currentEntryLineDate.Month)
            {
                // A new entry starts when none exists yet, or when the entry id, journal, year or
                // month differs from the current one. For example, L lines with entry ids 7, 7, 8,
                // 7 in one journal and month give three entries. The first holds two lines, and
                // the last is a separate entry that also has Guid 7. A line dated in another month
                // also starts a new entry, even with the same id.
                currentEntry = new Entry();
                currentEntry.Journal = obs.AddJournal(splittedLine[(int)LineEntryLine.JournalCode], base.Guid, string.Empty, EnumJournalTypes.Inconnu);
                currentEntry.Year = currentEntryLineDate.Year;
                currentEntry.Month = currentEntryLineDate.Month;
                currentEntry.FormatGuid = Guid;
                currentEntry.Guid = splittedLine[(int)LineEntryLine.IdEntry];

                //Add
                obs.AddEntry(currentEntry);
                // InNbEntries counts the entries created, and InNbEntryLines below counts every
                // imported L line.
                obs.InNbEntries++;
            }

            //Add
            currentEntry.EntriesLines.Add(currentEntryLine);
            obs.InNbEntryLines++;

            return errors;
        }

        /// <summary>
        /// Adds the due from an E line to currentEntryLine, reading the date and putting the amount
        /// on the credit side for C and the debit side otherwise. An E line that comes before any L
        /// line produces an invalid-line error and is dropped.
        /// </summary>
        private Errors ImportDueLine(bool isImport, string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();

            //Entry
            if (currentEntryLine != null)
            {
                //Split
                List<string> splittedLine = splitter.Split(line.Substring(1), true);

                DateTime dueDate = DateTime.MinValue;
                HelperFormat.ParseDate(splittedLine[(int)LineDue.Date], new string[] { "yyyyMMdd" }, out dueDate);

                Amount dueAmount = new Amount();
                //Sens
                if (splittedLine[(int)LineDue.Sens] == "C")
                {
                    dueAmount.Credit = HelperFormat.ParseDecimal(splittedLine[(int)LineDue.Amount], Nfi);
                }
                else
                {
                    dueAmount.Debit = HelperFormat.ParseDecimal(splittedLine[(int)LineDue.Amount], Nfi);
                }

                Due due = new Due(dueDate, dueAmount);
                currentEntryLine.Dues.Add(due);
            }
            else
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, string.Empty, lineNumber, String.Empty));
            }

            return errors;
        }

        /// <summary>
        /// A lines are read but change nothing.
        /// </summary>
        private Errors ImportProfitCenterLine(bool isImport, string line, int number, OpenBS obs)
        {
            Errors errors = new Errors();
            return errors;
        }

        #endregion

        #region "ImportExport"

        /// <summary>
        /// Runs the check pass over the import file. Lines are numbered from 1, counting blank
        /// ones, so reported line numbers match the file. Each non-blank line is dispatched on its
        /// first character, and lines starting with any other character are skipped without error.
        /// </summary>
        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            HelperProgress.Init(ctrl,
                    Resource.CheckForImportFrom + " " + base.FormatName,
                    0,
                    (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int number = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                // Progress follows the byte position of the underlying stream. Because
                // StreamReader reads ahead in blocks, this value moves in steps and can be ahead
                // of the line being handled.
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                number++;

                errors.LineNumber = number;
                errors.LineContent = line;

                if (!string.IsNullOrEmpty(line))
                {
                    //Check account
                    if (line[0] == 'C')
                    {
                        errors.AddRange(CheckAccountLine(true, line, obs, number));
                    }

                    //Check journal
                    if (line[0] == 'J')
                    {
                        errors.AddRange(CheckJournalLine(true, line, obs, number));
                    }

                    //Check entryline
                    if (line[0] == 'L')
                    {
                        errors.AddRange(CheckEntryLine(true, line, obs, number));
                    }

                    //Check dueline
                    if (line[0] == 'E')
                    {
                        errors.AddRange(CheckDueLine(true, line, obs, number));
                    }

                    //Check profitcenter
                    if (line[0] == 'A')
                    {
                        errors.AddRange(CheckProfitCenterLine(true, line, obs));
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Runs the building pass over the import file, with the same line numbering and dispatch
        /// as InternalCheckForImport. C and J lines add records directly. L and E lines go through
        /// the currentEntry, currentEntryLine and currentEntryLineDate fields, so their order in
        /// the file decides which entry and entry line each one belongs to.
        /// </summary>
        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            HelperProgress.Init(ctrl,
                Resource.CheckForImportFrom + " " + base.FormatName,
                0,
                (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int number = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                number++;

                errors.LineNumber = number;
                errors.LineContent = line;

                if (!string.IsNullOrEmpty(line))
                {
                    //Import account
                    if (line[0] == 'C')
                    {
                        errors.AddRange(ImportAccountLine(true, line, number, obs));
                    }

                    //Import journal
                    if (line[0] == 'J')
                    {
                        errors.AddRange(ImportJournalLine(true, line, number, obs));
                    }

                    //Import entryline
                    if (line[0] == 'L')
                    {
                        errors.AddRange(ImportEntryLine(true, line, number, obs));
                    }

                    //Import dueline
                    if (line[0] == 'E')
                    {
                        errors.AddRange(ImportDueLine(true, line, number, obs));
                    }

                    //Import profitcenter
                    if (line[0] == 'A')
                    {
                        errors.AddRange(ImportProfitCenterLine(true, line, number, obs));
                    }
                }
            }

            //If last dues remains
            if (currentEntryLine != null)
            {
                // The last L line has no following L line to trigger its dues check, so it is
                // checked here, with number holding the count of lines read.
                errors.AddRange(CheckDues(currentEntryLineDate, currentEntryLine, true, number));
            }

            return errors;
        }


        /// <summary>
        /// Runs the export without writing: each line is built with the same calls as in
        /// InternalExport and checked with the import-side checks, with import set to false. count
        /// numbers the lines across accounts, journals, entry lines and dues in the same order and
        /// with the same skips as InternalExport, so reported numbers match the written file. This
        /// method, not InternalExport, advances OutNbEntries and OutNbEntryLines.
        /// </summary>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            //Variables
            int entryCounter = 0;
            int count = 0;
            int entryNumber;

            //Count the exportable entries
            foreach (Entry entry in obs.Document.Entries)
            {
                // This first loop only counts exportable entries to size the progress bar.
                // entryCounter is then reset and reused as the progress value, which is passed
                // before each increment, so the bar runs from 0 to one less than the count.
                if (IsEntryExportable(entry, obs))
                {
                    entryCounter++;
                }
            }

            //Init progress bar
            HelperProgress.Init(ctrl,
                        Resource.CheckForExportTo + " " + base.FormatName,
                        0,
                        entryCounter);

            // Accounts
            entryCounter = 0;
            // Only accounts whose FormatGuid equals this format's Guid are included, which is the
            // value ImportAccountLine stamps on accounts.
            foreach (Account account in obs.Data.Accounts)
            {
                if (account.FormatGuid == base.Guid)
                {
                    count++;

                    string line;
                    errors.AddRange(GetAccountLineFromDocument(account, obs, out line));

                    errors.LineNumber = count;
                    errors.LineContent = line;
                    // The generated C line goes through the same CheckAccountLine as an imported
                    // line, numbered by its position in the output.
                    errors.AddRange(CheckAccountLine(false, line, obs, count));
                }
            }

            // Journals
            foreach (Journal journal in obs.Data.Journals)
            {
                if (journal.FormatGuid == base.Guid)
                {
                    count += 1;

                    string line;
                    errors.AddRange(GetJournalLineFromDocument(journal, obs, out line));

                    errors.LineNumber = count;
                    errors.LineContent = line;
                    errors.AddRange(CheckJournalLine(false, line, obs, count));
                }
            }

            //Entries
            entryNumber = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    //Progress
                    HelperProgress.SetValue(ctrl, entryCounter++);

                    int lineNumber = 0;
                    entryNumber += 1;
                    obs.OutNbEntries++;

                    //Lines
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineNumber += 1;

                            //Prepare lines
                            List<string> lines;

                            // If the account or journal cannot be resolved, lines comes back
                            // empty, so nothing is counted or checked for this entry line.
                            // lineNumber has already advanced, just as it does in InternalExport.
                            errors.AddRange(GetEntryLinesFromDocument(entryNumber, lineNumber, entry, entryLine, obs, out lines));

                            foreach (string line in lines)
                            {
                                if (!string.IsNullOrEmpty(line))
                                {
                                    //Count
                                    count += 1;

                                    errors.LineNumber = count;
                                    errors.LineContent = line;

                                    //Check entryline
                                    if (line[0] == 'L')
                                    {
                                        // CheckEntryLine also sets currentEntryLineDate, and the E
                                        // lines that follow in lines are checked against it.
                                        errors.AddRange(CheckEntryLine(false, line, obs, count));

                                        //Check EntryLine Due
                                        if (base.Due && IsDuesExportable(entry.Year, entry.Month, entryLine))
                                        {
                                            // The dues are also checked through the base
                                            // CheckDues, given the entry's year and month,
                                            // whenever Due is on and they are exportable. This
                                            // check does not apply the one-due limit used by
                                            // GetEntryLinesFromDocument.
                                            errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, count));
                                        }
                                    }

                                    //Check dueline
                                    if (line[0] == 'E')
                                    {
                                        errors.AddRange(CheckDueLine(false, line, obs, count));
                                    }

                                    //Check profitcenter
                                    if (line[0] == 'A')
                                    {
                                        errors.AddRange(CheckProfitCenterLine(false, line, obs));
                                    }
                                }
                            }

                            // Counted for every exportable entry line, including one whose lines
                            // came back empty.
                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Writes this format's accounts, then its journals, then the L and E lines of every
        /// exportable entry, one per WriteLine, in the order InternalCheckForExport checks them.
        /// Errors from building entry lines are collected but do not stop the export; the affected
        /// entry line is left out of the file. count, together with the LineNumber and LineContent
        /// set on errors, tracks the output line being written.
        /// </summary>
        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            //Variables
            int entryCounter = 0;
            int count = 0;
            int entryNumber;

            //Count the exportable entries
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    entryCounter++;
                }
            }

            //Init progress bar
            HelperProgress.Init(ctrl,
                        Resource.ExportTo + " " + base.FormatName,
                        0,
                        entryCounter);

            // Accounts
            entryCounter = 0;
            foreach (Account account in obs.Data.Accounts)
            {
                if (account.FormatGuid == base.Guid)
                {
                    count++;

                    string line;
                    errors.AddRange(GetAccountLineFromDocument(account, obs, out line));

                    errors.LineNumber = count;
                    errors.LineContent = line;

                    // Account and journal lines are written here without being checked; their
                    // checks run in InternalCheckForExport.
                    streamWriter.WriteLine(line);
                }
            }

            // Journals
            foreach (Journal journal in obs.Data.Journals)
            {
                if (journal.FormatGuid == base.Guid)
                {
                    count += 1;

                    string line;
                    errors.AddRange(GetJournalLineFromDocument(journal, obs, out line));

                    errors.LineNumber = count;
                    errors.LineContent = line;

                    streamWriter.WriteLine(line);
                }
            }

            //Entries
            entryNumber = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    //Progress
                    HelperProgress.SetValue(ctrl, entryCounter++);

                    int lineNumber = 0;
                    entryNumber += 1;

                    //Lines
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineNumber += 1;

                            //Prepare lines
                            List<string> lines;

                            // lineNumber advances before the lines are built, so an entry line
                            // that is skipped still uses up its number. For example, if the second
                            // of three lines without a Guid fails, the written ids are 1 and 3.
                            errors.AddRange(GetEntryLinesFromDocument(entryNumber, lineNumber, entry, entryLine, obs, out lines));

                            foreach (string line in lines)
                            {
                                if (!string.IsNullOrEmpty(line))
                                {
                                    //Count
                                    count += 1;

                                    errors.LineNumber = count;
                                    errors.LineContent = line;

                                    streamWriter.WriteLine(line);
                                }
                            }
                        }
                    }
                }
            }
            return errors;
        }

        #endregion


    }
}
