/*
 * Reads and writes a semicolon-separated accounting text format, checking and importing journal
 * entries and writing them back out. The constructor sets the format's limits, its default
 * journal-code and account-prefix tables, and one splitter that all the parsing methods share. On
 * import, InternalCheckForImport validates each line with CheckStructLineImport, and
 * InternalImport turns lines into entry lines grouped into one entry per journal code, month and
 * year. On export, GetLineFromDocument builds each line; InternalCheckForExport re-splits that
 * text and validates it, and InternalExport writes it. The import and export column orders differ,
 * so each direction has its own index enum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSResources;
using System.Runtime.InteropServices;

namespace BelvoTia.OpenBSFormats
{
    [Guid("72C7DDCD-DE8E-4147-932D-0D335B86630A")]
    public class FormatAPI : FormatRS
    {
        /// <summary>
        /// Column positions of an import line after splitting: index 0 is an empty leading field,
        /// then date, journal code, account, free text, voucher number, amount and a sign field.
        /// The numeric values index directly into the split list, so reordering members changes
        /// which column is read.
        /// </summary>
        private enum CheckLabelImport
        {
            Empty = 0,
            Date = 1,
            JournalCode = 2,
            Account = 3,
            ManuelPurpose = 4,
            VoucherNumber = 5,
            Amount = 6,
            Sens = 7,
        }

        /// <summary>
        /// Column positions of an export line, matching the order in which GetLineFromDocument
        /// appends its fields after the leading ";". Journal code and voucher number come before
        /// the account and date here, unlike the import layout.
        /// </summary>
        private enum CheckLabelExport
        {
            Empty = 0,
            JournalCode = 1,
            VoucherNumber = 2,
            Account = 3,
            Date = 4,
            ManuelPurpose = 5,
            Amount = 6,
            Sens = 7,
        }

        #region Attributs
      

        /// <summary>
        /// Shared by every method that parses a line; it is configured once in the constructor to
        /// split on ";" in variable-length mode.
        /// </summary>
        private StringSplitter splitter;
        #endregion

        public FormatAPI()
        {
            Guid = new Guid(@"72C7DDCD-DE8E-4147-932D-0D335B86630A");
            FormatVersion = "1.0.2";
            FormatName = "API - Comptabilité Gamme 8";
            FormatShortName = "APISOFT";
            FormatHelpName = "API";
            Logiciel = "API - Comptabilité Gamme 8";
            LogicielVersion = "8.0";

            Active = true;
            Importable = true;
            Exportable = true;
            AccountingYear = false;
            FolderNumber = false;
            // A fresh en-US culture without user overrides keeps "." as the decimal separator
            // whatever the machine's settings, so amounts are parsed and written the same way
            // everywhere.
            Nfi = (new CultureInfo("en-US", false)).NumberFormat;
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

            // The parameter lists are emptied before the defaults below are added, so each new
            // instance starts from exactly this set of journals and account prefixes.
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
            ParamsFormat.GeneralLength = 9;
            ParamsFormat.ProfitCenterAxisLength = 15;
            ParamsFormat.JournalCodeLength = 5;
            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;
            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            // Default mapping from this format's journal codes to journal types; for example code
            // "B" is a bank journal and "O" a miscellaneous-operations journal.
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

            // Account classes are keyed by prefix, with longer two-digit prefixes such as "40",
            // "41" and "51" listed beside their one-digit class.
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

            // Field splitting is not fixed-length; the double quote is registered as a special
            // character and ";" is the only separator.
            splitter = new StringSplitter();
            splitter.FixedLength = false;
            splitter.SpecialChars.Add('"');
            splitter.SplitChars = ";";
        }

        /// <summary>
        /// Returns a new instance rather than this one, so the caller gets the constructor's
        /// default parameters and its own splitter.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatAPI();

        }

        /// <summary>
        /// Validates one import line field by field and returns every error found. Each check runs
        /// only while no fatal error has been recorded, so the first fatal error stops the rest and
        /// non-fatal errors accumulate. A null split result yields a single fatal ELine error.
        /// </summary>
        private Errors CheckStructLineImport(string line, OpenBS obs, int lineNumber)
        {
            Errors lstErrors = new Errors();

            List<string> listLine = splitter.Split(line, true);

            if (listLine == null)
            {
                lstErrors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, "", lineNumber, ""));
                return lstErrors;
            }

            Journal journal = new Journal();

            // The journal is checked first even though the date column comes before it, and the
            // same Journal object is reused by the closed-journal check at the end.
            if (lstErrors.Fatal == 0)
            {
                journal.Code = listLine[(int)CheckLabelImport.JournalCode];
                lstErrors.AddRange(CheckJournal(journal, false, lineNumber));
            }

            DateTime date = DateTime.MinValue;
            if (lstErrors.Fatal == 0)
            {
                // The date must be two-digit day, month and year; if parsing records a fatal
                // error, the next check is skipped and the MinValue placeholder is never
                // validated.
                lstErrors.Add(HelperFormat.ParseDate(listLine[(int)CheckLabelImport.Date], new string[] { "ddMMyy" }, out date));
            }
            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckDate(true, date, obs, lineNumber));
            }

            if (lstErrors.Fatal == 0)
            {
                Account account = new Account();
                account.General = listLine[(int)CheckLabelImport.Account];
                lstErrors.AddRange(CheckAccount(account, false, lineNumber));
            }

            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckManualPurpose(listLine[(int)CheckLabelImport.ManuelPurpose], lineNumber));
            }

            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckVoucherNumber(listLine[(int)CheckLabelImport.VoucherNumber], lineNumber));
            }
            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckAmount(listLine[(int)CheckLabelImport.Amount], 0, lineNumber));
            }

            if (lstErrors.Fatal == 0)
            {
                // Only "-1" and "1" are passed as the credit and debit markers, matching what
                // InternalImport and GetLineFromDocument read and write.
                lstErrors.AddRange(CheckSens(listLine[(int)CheckLabelImport.Sens], "-1", "1", lineNumber));
            }

            if (lstErrors.Fatal == 0)
            {
                // Runs last because it needs both the parsed journal and date from the earlier
                // steps.
                lstErrors.AddRange(CheckClosedJournal(true, obs, journal, date, lineNumber));
            }

            return lstErrors;
        }

        /// <summary>
        /// Validates a line produced by GetLineFromDocument, using the export column layout. The
        /// checks follow the same first-fatal-stops rule as the import check, except that the
        /// journal check always runs because it is first.
        /// </summary>
        private Errors CheckStructLineExport(string line, OpenBS obs, int lineNumber)
        {
            Errors lstErrors = new Errors();

            List<string> listLine = splitter.Split(line, true);

            if (listLine == null)
            {
                lstErrors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, "", lineNumber, ""));
                return lstErrors;
            }

            DateTime date = DateTime.MinValue;

            Journal journal = new Journal();
            journal.Code = listLine[(int)CheckLabelExport.JournalCode];
            lstErrors.AddRange(CheckJournal(journal, false, lineNumber));

            if (lstErrors.Fatal == 0)
            {
                Account account = new Account();
                account.General = listLine[(int)CheckLabelExport.Account];
                lstErrors.AddRange(CheckAccount(account, false, lineNumber));
            }
            if (lstErrors.Fatal == 0)
            {
                lstErrors.Add(HelperFormat.ParseDate(listLine[(int)CheckLabelExport.Date], new string[] { "ddMMyy" }, out date));
            }

            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckDate(false, date, obs, lineNumber));
            }
            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckManualPurpose(listLine[(int)CheckLabelExport.ManuelPurpose], lineNumber));
            }
            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckVoucherNumber(listLine[(int)CheckLabelExport.VoucherNumber], lineNumber));
            }
            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckAmount(listLine[(int)CheckLabelExport.Amount], 0, lineNumber));
            }

            if (lstErrors.Fatal == 0)
            {
                lstErrors.AddRange(CheckSens(listLine[(int)CheckLabelExport.Sens], "-1", "1", lineNumber));
            }

            return lstErrors;
        }

        /// <summary>
        /// Builds the export text for one entry line and returns errors only when the account or
        /// journal has no match through obs.Folder.Format1To2; in that case the out line stays
        /// empty. The output has a leading empty field and a trailing ";". For example, journal
        /// "V", voucher "F12", account "411000", text "Sale" and a credit of 150.5 give
        /// ";V;F12;411000;&lt;ddMMyy&gt;;Sale;150.50;-1;".
        /// </summary>
        private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            //obtenir la ligne a partir du document selectionner pour l'export

            Errors lstErrors = new Errors();
            line = string.Empty;
            decimal amount = 0;
            string sens = "";

            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);

            if (account == null)
            {
                lstErrors.Add(new Error(true, EnumErrors.EAccount, string.Format(Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, ""));
                return lstErrors;
            }
            if (journal == null)
            {
                lstErrors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, ""));
                return lstErrors;
            }

            string VoucherNumber;
            string ManualPurpose;

            // The free text is converted to ASCII and then upper-cased, each step only when its
            // parameter is set, before being cut to ManualPurposeSizeMax (60).
            string purpose = entryLine.Purpose;
            if (this.ParamsFormat.Ascii)
            {
                purpose = HelperFormat.ToASCII(purpose);
            }
            if (this.ParamsFormat.CapitalLetters)
            {
                purpose = HelperFormat.CapitalLetter(purpose);
            }

            if (this.ParamsFormat.CutPurposeRight)
            {
                ManualPurpose = HelperFormat.TruncateRight(purpose, ManualPurposeSizeMax);
            }
            else
            {
                ManualPurpose = HelperFormat.TruncateLeft(purpose, ManualPurposeSizeMax);
            }

            // The voucher number gets the same ASCII and capital-letter handling. CutVoucherRight
            // works the other way round from CutPurposeRight: false selects TruncateLeft, up to
            // VoucherNumberSizeMax (8).
            purpose = entryLine.VoucherNumber;
            if (this.ParamsFormat.Ascii)
            {
                purpose = HelperFormat.ToASCII(purpose);
            }
            if (this.ParamsFormat.CapitalLetters)
            {
                purpose = HelperFormat.CapitalLetter(purpose);
            }

            if (!this.ParamsFormat.CutVoucherRight)
            {
                VoucherNumber = HelperFormat.TruncateLeft(purpose, VoucherNumberSizeMax);
            }
            else
            {
                VoucherNumber = HelperFormat.TruncateRight(purpose, VoucherNumberSizeMax);
            }

            // The entry holds the year and month and each line holds only its day, so the full
            // date is rebuilt here; that is the reverse of how InternalImport splits it.
            DateTime Date = (new DateTime(entry.Year, entry.Month, entryLine.Day));

            // A nonzero credit takes precedence: a line with both a credit and a debit is written
            // as the credit with sign "-1". A line with both at zero is written as 0.00 with sign
            // "1".
            if (entryLine.HostAmount.Credit != decimal.Zero)
            {
                amount = entryLine.HostAmount.Credit;
                sens = "-1";
            }
            else
            {
                amount = entryLine.HostAmount.Debit;
                sens = "1";
            }

            line = ";";
            line += journal.Code;
            line += ";";
            // Semicolons inside the voucher or free text become spaces, so that splitting the line
            // again in CheckStructLineExport gives the same number of fields.
            line += VoucherNumber.Replace(';', ' ');
            line += ";";
            line += account.General;
            line += ";";
            line += Date.ToString("ddMMyy");
            line += ";";
            line += ManualPurpose.Replace(';', ' ');
            line += ";";
            // "F" with the en-US number format writes a "." decimal separator and no group
            // separators, for example 1234.5 becomes "1234.50".
            line += amount.ToString("F", Nfi);
            line += ";";
            line += sens.ToString();
            line += ";";

            return lstErrors;
        }


        /// <summary>
        /// Checks every line of the import file without changing obs. Empty lines are skipped but
        /// still counted, so reported line numbers match the file's physical lines. Progress is
        /// measured in bytes using the underlying stream's position.
        /// </summary>
        protected override BelvoTia.OpenBSBase.OBSError.Errors InternalCheckForImport(System.IO.StreamReader streamReader, OpenBSBase.OBS.OpenBS obs, object ctrl)
        {
            //verifier si l'import peut se derouler dans de bonne comdition

            Errors lstErrors = new Errors();

            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string readedLine = string.Empty;
            int lineNumber = 0;

            while ((readedLine = streamReader.ReadLine()) != null)
            {
                lineNumber++;
                // LineNumber and LineContent are set before the line's errors are added, so errors
                // added next are tied to the current line.
                lstErrors.LineNumber = lineNumber;
                lstErrors.LineContent = readedLine;
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (!string.IsNullOrEmpty(readedLine))
                {
                    lstErrors.AddRange(CheckStructLineImport(readedLine, obs, lineNumber));
                }


            }
            return lstErrors;

        }

        /// <summary>
        /// Creates entry lines from each non-empty file line, adding accounts and journals to obs
        /// as unknown types. It does not re-run the structural checks and indexes the split fields
        /// directly, so it expects lines that have passed InternalCheckForImport.
        /// </summary>
        protected override BelvoTia.OpenBSBase.OBSError.Errors InternalImport(System.IO.StreamReader streamReader, OpenBSBase.OBS.OpenBS obs, object ctrl)
        {
            //importer les ecritures contenu dans le fichier

            Errors lstErrors = new Errors();

            Entry entry = null;
            EntryLine entryLine = null;

            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            int lineNumber = 0;

            string readedLine = string.Empty;
            while ((readedLine = streamReader.ReadLine()) != null)
            {
                lineNumber++;
                lstErrors.LineNumber = lineNumber;
                lstErrors.LineContent = readedLine;
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (!string.IsNullOrEmpty(readedLine))
                {
                    List<string> listLine = splitter.Split(readedLine, true);

                    DateTime date = DateTime.MinValue;


                    entryLine = new EntryLine(lineNumber);
                    entryLine.FormatGuid = Guid;
                    entryLine.Account = obs.AddAccount(listLine[(int)CheckLabelImport.Account], "", Guid, "", EnumAccountTypes.Inconnu);

                    // The parse result is not examined here; only the parsed date's day, month and
                    // year are used below.
                    HelperFormat.ParseDate(listLine[(int)CheckLabelImport.Date], new string[] { "ddMMyy" }, out date);

                    entryLine.Purpose = listLine[(int)CheckLabelImport.ManuelPurpose];

                    entryLine.VoucherNumber = listLine[(int)CheckLabelImport.VoucherNumber];

                    if (this.ParamsFormat.Ascii)
                    {
                        entryLine.Purpose = HelperFormat.ToASCII(entryLine.Purpose);
                        entryLine.VoucherNumber = HelperFormat.ToASCII(entryLine.VoucherNumber);
                    }
                    if (this.ParamsFormat.CapitalLetters)
                    {
                        entryLine.Purpose = HelperFormat.CapitalLetter(entryLine.Purpose);
                        entryLine.VoucherNumber = HelperFormat.CapitalLetter(entryLine.VoucherNumber);
                    }

                    entryLine.Day = date.Day;

                    Amount amount = new Amount();

                    // Sign "-1" puts the amount in Credit; any other value puts it in Debit.
                    if (listLine[(int)CheckLabelImport.Sens] == "-1")
                    {
                        amount.Credit = HelperFormat.ParseDecimal(listLine[(int)CheckLabelImport.Amount], Nfi);
                    }
                    else
                    {
                        amount.Debit = HelperFormat.ParseDecimal(listLine[(int)CheckLabelImport.Amount], Nfi);
                    }

                    amount.Currency = obs.Folder.Currency;

                    // The same Amount object is assigned as both the host amount and the voucher
                    // amount, in the folder's currency.
                    entryLine.HostAmount = amount;
                    entryLine.VoucherAmount = amount;

                    Journal journal = obs.AddJournal(listLine[(int)CheckLabelImport.JournalCode], Guid, "", EnumJournalTypes.Inconnu);

                    // Lines sharing a journal code, month and year go into one entry, and
                    // InNbEntries rises only when a new entry has to be created. InNbEntryLines
                    // rises for every line.
                    entry = obs.GetEntry(date.Month, date.Year, journal.Code, Guid);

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
            return lstErrors;
        }


        /// <summary>
        /// Builds every exportable line in memory, validates it and updates the export counters,
        /// without writing anything. The first pass over the entries only counts the exportable
        /// ones to size the progress bar, so progress advances once per entry, not once per line.
        /// </summary>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            //verifier si l'export peut se derouler dans de bonne conditions
            Errors lstErrors = new Errors();
            string line = "";

            int lineCount = 0;
            int lineNumber = 0;

            Document document = obs.Document;

            foreach (Entry entry in document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    lineCount++;
                }
            }


            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, lineCount);
            lineCount = 0;
            foreach (Entry entry in document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, lineCount++);
                    // OutNbEntries and OutNbEntryLines are increased here in the check pass;
                    // InternalExport does not change them.
                    obs.OutNbEntries++;
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            // lineNumber runs across all entries, starting at 1, so it matches the
                            // position of the line in the file InternalExport writes.
                            lineNumber++;

                            Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, out line);

                            lstErrors.LineNumber = lineNumber;
                            lstErrors.LineContent = line;

                            lstErrors.AddRange(lineErrors);
                            // The structural check runs only when the line could be built, because
                            // after a fatal joint-lookup error the line is empty.
                            if (lineErrors.Fatal == 0)
                            {
                                lstErrors.AddRange(CheckStructLineExport(line, obs, lineNumber));
                            }


                            // Due is set to false in the constructor, so due checks run only if
                            // that setting is changed later.
                            if (Due)
                            {
                                lstErrors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, lineNumber));
                            }
                            obs.OutNbEntryLines++;
                        }

                    }
                }
            }
            return lstErrors;
        }

        /// <summary>
        /// Writes one text line per exportable entry line, in the same order and numbering as
        /// InternalCheckForExport. The errors returned by GetLineFromDocument are not collected
        /// here, so problems with a line are reported only by the check pass.
        /// </summary>
        protected override Errors InternalExport(System.IO.StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            //export des ecritures selectionner

            Errors lstErrors = new Errors();

            string line = "";

            int lineCount = 0;
            int lineNumber = 0;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    lineCount++;
                }
            }


            HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, lineCount);
            lineCount = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, lineCount++);
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            lineNumber++;
                            GetLineFromDocument(entry, entryLine, obs, out line);
                            lstErrors.LineNumber = lineNumber;
                            lstErrors.LineContent = line;

                            streamWriter.WriteLine(line);

                        }
                    }
                }
            }
            return lstErrors;
        }
    }
}
