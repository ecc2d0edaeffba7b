/*
 * Reads and writes a fixed-width accounting exchange file with a "00" header, "10" entry lines and
 * a "90" footer. Each line is cut into columns by one shared StringSplitter whose widths are reset
 * before every split. Import checking sorts each line by its first two characters and runs
 * CheckStructLine, which sends it to the header, content or footer check. InternalImport then
 * turns entry lines into EntryLine objects, grouped into Entry objects by journal, month and year.
 * Export checking and export both build lines through GetLineHeader and GetLineFromDocument, so
 * the check pass sees the same layout that InternalExport writes, and only InternalExport appends
 * the footer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;

namespace BelvoTia.LorvaLor
{
    [System.Runtime.InteropServices.Guid("DE859012-C49C-47b2-9D14-F45F4072BE17")]
    internal class FormatCCMXExp : FormatRS
    {
        /// <summary>
        /// The character values are cast to char and written as the one-character sens column, so
        /// Debit gives 'D' and Credit gives 'C'.
        /// </summary>
        enum enSens
        {
            Debit = 'D',
            Credit = 'C'
        }

        /// <summary>
        /// Positions of the header fields in the list returned by the splitter. Each value must
        /// match the index of its width in fieldsLengthHeader; for example, DateDebEx = 3 selects
        /// the fourth width, which is 6.
        /// </summary>
        enum CheckHeader
        {
            Code = 0,
            FolderID = 1,
            Padding1 = 2,
            DateDebEx = 3,
            DateFinEx = 4,
            Padding2 = 5,
            Today = 6,
            Padding3 = 7
        }

        /// <summary>
        /// Positions of the entry-line fields. Each value indexes both the split list and
        /// fieldsLengthContent; for example, Amount = 8 selects the 11-character amount column.
        /// </summary>
        enum CheckLineContent
        {
            Code = 0,
            FolderID = 1,
            JournalCode = 2,
            Date = 3,
            Account = 4,
            VoucherNumber = 5,
            ManuelPurpose = 6,
            Pad1 = 7,
            Amount = 8,
            Sens = 9,
            Padding = 10
        }

        /// <summary>
        /// Footer field positions, matching the three widths in fieldsLengthFooter.
        /// </summary>
        enum CheckFooter
        {
            Code = 0,
            FolderID = 1,
            LinesCount = 2
        }


        /// <summary>
        /// Selects which width table CheckStructLine loads and which per-type check it calls.
        /// </summary>
        enum enLineType
        {
            Header,
            Content,
            Footer
        }

        /// <summary>
        /// Shared by every check and import method. Its FieldsLength list is cleared and refilled
        /// before each split, so the widths always belong to the line type about to be read.
        /// </summary>
        StringSplitter getFields = new StringSplitter();
        /// <summary>
        /// Header widths, which sum to 115: code 2, folder 6, padding 26, start date 6, end date 6,
        /// a one-character column, export date 6 and trailing padding 62.
        /// </summary>
        int[] fieldsLengthHeader = new int[] { 2, 6, 26, 6, 6, 1, 6, 62 };
        /// <summary>
        /// Entry-line widths, which sum to 120. Journal 8, account 8, voucher 5 and purpose 23
        /// equal the size maxima set in the constructor, which GetLineFromDocument pads to. The
        /// final 49 matches the fixed tail it appends.
        /// </summary>
        int[] fieldsLengthContent = new int[] { 2, 6, 8, 6, 8, 5, 23, 1, 11, 1, 49 };
        /// <summary>
        /// Footer widths: code 2, folder 6 and line count 8.
        /// </summary>
        int[] fieldsLengthFooter = new int[] { 2, 6, 8 };

        /// <summary>
        /// Constructeur de la classe "FormatCCMXExp"
        /// </summary>
        public FormatCCMXExp()
            : base()
        {
            // Same value as the class Guid attribute. Import stamps it on every account, journal,
            // entry and line it creates, and it is part of the key used to find an existing entry.
            base.Guid = new Guid("DE859012-C49C-47b2-9D14-F45F4072BE17");
            base.FormatVersion = "1.0.2";
            base.FormatName = "CCMX - Expert AS400";
            base.FormatShortName = "CCMXEXP";
            base.FormatHelpName = "CCMXExpert400";
            base.Logiciel = "CCMX - Expert AS400";
            base.LogicielVersion = "1.0";
            base.Active = true;
            base.Exportable = true;
            base.Importable = true;

            base.AccountingYear = true;
            base.FolderNumber = true;
            // Culture passed to ParseDecimal on import, so a point is the decimal separator.
            base.Nfi = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
            base.DecimalSeparator = false;
            // Amounts carry exactly two implied decimals with no separator and fit in 11
            // characters, the width of the amount column.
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
            // An account fills the 8-character account column; on export, shorter codes are
            // right-filled with '0'.
            base.AccountSizeMax = 8;
            base.AuxiliarySizeMax = 0;
            base.AuxiliarySizeMin = 0;
            base.AuxiliaryOnLetters = false;
            base.AuxiliaryOnMaxSize = false;
            base.JournalCapitalLetters = false;
            // Journal codes of 2 to 8 characters; on export they are space-padded to 8.
            base.JournalCodeSizeMin = 2;
            base.JournalCodeSizeMax = 8;
            base.ProfitCenter = false;
            base.FixedProfitCenterAxis = false;
            base.ProfitCenterAxisMax = 0;
            base.ProfitCenterAxisSizeMin = 0;
            base.ProfitCenterAxisSizeMax = 0;

            base.VoucherNumberNeeded = false;
            base.VoucherNumberSizeMin = 0;
            // Voucher and purpose maxima of 5 and 23 are the widths of their columns and the
            // lengths GetLineFromDocument truncates and pads to.
            base.VoucherNumberSizeMax = 5;
            base.ManualPurposeNeeded = false;
            base.ManualPurposeSizeMin = 0;
            base.ManualPurposeSizeMax = 23;

            base.MultiCurrency = false;
            base.HostAmountNeeded = false;
            base.Due = false;
            base.MultiDue = false;

            base.FileExtensionImport = "dat";
            base.FileExtensionExport = "dat";
            base.DefaultFileNameImport = string.Empty;
            base.DefaultFileNameExport = string.Empty;

            // The lists are cleared before the defaults are added, so each instance starts with
            // exactly the seven journal pairs and thirteen account pairs below.
            base.ParamsFormat.AccountsParams.Clear();
            base.ParamsFormat.JournalsParams.Clear();

            base.ParamsFormat.Centralizators.Clear();
            base.ParamsFormat.Centralizator = false;
            base.ParamsFormat.Auxiliary = false;
            base.ParamsFormat.AuxiliaryLength = 0;
            base.ParamsFormat.DecimalNumber = 2;
            base.ParamsFormat.FixedProfitCenterAxis = false;
            base.ParamsFormat.FixedGeneral = false;
            base.ParamsFormat.FixedAuxiliary = false;
            base.ParamsFormat.GeneralLength = 8;
            base.ParamsFormat.ProfitCenterAxisLength = 15;
            base.ParamsFormat.JournalCodeLength = 8;
            // On export the purpose is cut with TruncateRight and, because CutVoucherRight is
            // false, the voucher with TruncateLeft. CapitalLetters sends both through
            // HelperFormat.CapitalLetter on import and on export.
            base.ParamsFormat.CutPurposeRight = true;
            base.ParamsFormat.CutVoucherRight = false;
            base.ParamsFormat.CapitalLetters = true;
            base.ParamsFormat.Ascii = false;
            base.ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            base.ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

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

            // Fixed-length mode, so Split relies on the FieldsLength widths loaded before each
            // call.
            getFields.FixedLength = true;
        }

        /// <summary>
        /// Retourne une nouvelle instance de la classe
        /// </summary>
        public override FormatRS Create()
        {
            // Returns a fresh instance with its own splitter and parameter lists.
            return new FormatCCMXExp();
        }

        /// <summary>
        /// Validates one split entry line in column order. After the code check, each later check
        /// runs only while no fatal error has been recorded, so the first fatal problem hides any
        /// later ones.
        /// </summary>
        private Errors CheckStructLineContent(List<string> champs, int lineNumber, bool isImport, OpenBS obs)
        {
            Errors errors = new Errors();

            // Code Operation
            if (champs[(int)CheckLineContent.Code] != "10")
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineNumberInvalid, "", lineNumber, ""));
                return errors;
            }

            // Journal Code
            Journal journal = new Journal();
            journal.Code = champs[(int)CheckLineContent.JournalCode];
            errors.AddRange(CheckJournal(journal, false, lineNumber));

            // Date
            DateTime date = new DateTime();
            if (errors.Fatal == 0)
                errors.Add(HelperFormat.ParseDate(champs[(int)CheckLineContent.Date], new string[] { "yyMMdd" }, out date));

            // Date in Exercise
            if (errors.Fatal == 0 && date != DateTime.MinValue)
                errors.AddRange(CheckDate(isImport, date, obs, lineNumber));

            // Journal Closure
            if (errors.Fatal == 0)
                errors.AddRange(CheckClosedJournal(isImport, obs, journal, date, lineNumber));

            // Account Code
            if (errors.Fatal == 0)
            {
                Account account = new Account();
                account.General = champs[(int)CheckLineContent.Account];
                errors.AddRange(CheckAccount(account, false, lineNumber));
            }

            // Amount
            if (errors.Fatal == 0)
                errors.AddRange(CheckAmount(champs[(int)CheckLineContent.Amount].Trim(new char[] { ' ', '0' }), 0, lineNumber));

            // Debit/Credit
            if (errors.Fatal == 0)
                errors.AddRange(CheckSens(champs[(int)CheckLineContent.Sens], "C", "D", lineNumber));

            // Voucher Number
            if (errors.Fatal == 0)
                errors.AddRange(CheckVoucherNumber(champs[(int)CheckLineContent.VoucherNumber], lineNumber));

            // Manual Purpose
            if (errors.Fatal == 0)
                errors.AddRange(CheckManualPurpose(champs[(int)CheckLineContent.ManuelPurpose], lineNumber));

            return errors;
        }

        /// <summary>
        /// Neither footer problem returns early, and both are added with false as the first Error
        /// argument, so one footer can report both.
        /// </summary>
        private Errors CheckStructLineFooter(List<string> champs, int lineNumber, OpenBS obs)
        {
            Errors errors = new Errors();

            // Code Operation
            if (champs[(int)CheckFooter.Code] != "90")
                errors.Add(new Error(false, EnumErrors.ELine, Resource.LineInvalid, "", lineNumber, ""));

            // Nb Lines
            decimal nbLines;
            // The 8-character count column must parse as a decimal number.
            if (!decimal.TryParse(champs[(int)CheckFooter.LinesCount], out nbLines))
                errors.Add(new Error(false, EnumErrors.ELine, Resource.LinesCount, "", lineNumber, ""));

            return errors;
        }

        /// <summary>
        /// The folder check runs before the code check, so it is reported even for a line that then
        /// fails on its code.
        /// </summary>
        private Errors CheckStructLineHeader(List<string> champs, int lineNumber, bool isImport, OpenBS obs)
        {
            Errors errors = new Errors();

            // Folder ID
            if (obs.Folder.Format1To2 && string.IsNullOrEmpty(champs[(int)CheckHeader.FolderID].Trim(new char[] { '0' })))
                errors.Add(new Error(true, EnumErrors.EFolderID, Resource.FolderIDInvalid, "", lineNumber, ""));

            // Code Operation
            if (champs[(int)CheckHeader.Code] != "00")
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineNumberInvalid, "", lineNumber, ""));
                return errors;
            }

            // Export Starting Date
            DateTime dateStart = new DateTime();
            // The start-date parse result is added even after a fatal folder error. The end and
            // export dates are parsed only while no fatal error exists.
            errors.Add(HelperFormat.ParseDate(champs[(int)CheckHeader.DateDebEx], new string[] { "yyMMdd" }, out dateStart));
            if (errors.Fatal == 0 && dateStart != DateTime.MinValue)
                errors.AddRange(CheckDate(isImport, dateStart, obs, lineNumber));

            // Export Ending Date
            DateTime dateEnd = new DateTime();
            if (errors.Fatal == 0)
                errors.Add(HelperFormat.ParseDate(champs[(int)CheckHeader.DateFinEx], new string[] { "yyMMdd" }, out dateEnd));
            if (errors.Fatal == 0 && dateEnd != DateTime.MinValue)
                errors.AddRange(CheckDate(isImport, dateEnd, obs, lineNumber));

            // Export Date
            DateTime today = new DateTime();
            // The export date is parsed but not range-checked against the exercise.
            if (errors.Fatal == 0)
                errors.Add(HelperFormat.ParseDate(champs[(int)CheckHeader.Today], new string[] { "yyMMdd" }, out today));

            return errors;
        }

        /// <summary>
        /// Loads the widths for the line type into the shared splitter, splits the line and rejects
        /// it if it has too few fields. It then passes the fields to the matching per-type check.
        /// </summary>
        private Errors CheckStructLine(string line, int lineNumber, enLineType linetype, bool isImport, OpenBS obs)
        {
            Errors errors = new Errors();

            int[] fieldsLength = null;
            int maxFields = 0;
            switch (linetype)
            {
                case enLineType.Header:
                    fieldsLength = fieldsLengthHeader;
                    // A header needs only 7 of its 8 fields, so the trailing padding column may be
                    // absent. Entry and footer lines need all of their fields.
                    maxFields = fieldsLengthHeader.Length - 1;
                    break;
                case enLineType.Content:
                    fieldsLength = fieldsLengthContent;
                    maxFields = fieldsLengthContent.Length;
                    break;
                case enLineType.Footer:
                    fieldsLength = fieldsLengthFooter;
                    maxFields = fieldsLengthFooter.Length;
                    break;
            }
            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(fieldsLength);
            List<string> champs = getFields.Split(line, true);

            // Number of Fields
            if (champs.Count < maxFields)
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.FieldsNumberInvalid, "", lineNumber, ""));
                return errors;
            }

            switch (linetype)
            {
                case enLineType.Header:
                    errors.AddRange(CheckStructLineHeader(champs, lineNumber, isImport, obs));
                    break;
                case enLineType.Content:
                    errors.AddRange(CheckStructLineContent(champs, lineNumber, isImport, obs));
                    break;
                case enLineType.Footer:
                    errors.AddRange(CheckStructLineFooter(champs, lineNumber, obs));
                    break;
            }

            return errors;
        }

        /// <summary>
        /// Builds the export header from the folder's number and dates plus today's date. For
        /// example, folder "123" gives a line that starts "00000123E1" followed by 24 spaces.
        /// </summary>
        private Errors GetLineHeader(OpenBS obs, out string line)
        {
            string dateStart = obs.Folder.StartingDate.ToString("yyMMdd") ?? string.Empty.PadRight(fieldsLengthHeader[(int)CheckHeader.DateDebEx]);
            string dateEnd = obs.Folder.EndingDate.ToString("yyMMdd") ?? string.Empty.PadRight(fieldsLengthHeader[(int)CheckHeader.DateFinEx]);
            // Taken from the local clock each time the header is built, so the check pass and the
            // export pass can differ if they run on different days.
            string today = DateTime.Now.ToString("yyMMdd");

            line = "00";
            // The folder number is cut to 6 by TruncateLeft and then zero-filled on the left, so
            // "123" becomes "000123".
            line += HelperFormat.TruncateLeft(obs.Folder.Identity.FolderNumber, 6).PadLeft(6, '0');
            // "E1" and 24 spaces together fill the 26-character padding column.
            line += "E1";
            line = line.PadRight(line.Length + 24);
            line += dateStart;
            line += dateEnd;
            // "1" fills the one-character column between the end date and the export date.
            line += "1";
            line += today;
            // The fixed "12000" and 62 spaces close the line after the export date.
            line += "12000";
            line = line.PadRight(line.Length + 62);

            return null;
        }

        /// <summary>
        /// Turns one entry line into a "10" record laid out like fieldsLengthContent. It resolves
        /// the joint account and journal, formats the purpose and voucher, converts the amount and
        /// pads each column to its width.
        /// </summary>
        private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            // Compte
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            // Journal
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            // A missing account or journal is fatal and returns with line still empty.
            if (account == null)
            {
                errors.Add(new Error(true, EnumErrors.EDocument, string.Format(Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, ""));
                return errors;
            }

            if (journal == null)
            {
                errors.Add(new Error(true, EnumErrors.EJournal, string.Format(Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, ""));
                return errors;
            }
            // Fields
            string compte, journalCode, montant;
            char sens;
            string motif, piece;

            // Purpose
            string strFormat = entryLine.Purpose;
            if (this.ParamsFormat.Ascii)
                strFormat = HelperFormat.ToASCII(strFormat);
            if (this.ParamsFormat.CapitalLetters)
                strFormat = HelperFormat.CapitalLetter(strFormat);
            if (this.ParamsFormat.CutPurposeRight)
                motif = HelperFormat.TruncateRight(strFormat, ManualPurposeSizeMax);
            else
                motif = HelperFormat.TruncateLeft(strFormat, ManualPurposeSizeMax);

            strFormat = entryLine.VoucherNumber;
            if (this.ParamsFormat.Ascii)
                strFormat = HelperFormat.ToASCII(strFormat);
            if (this.ParamsFormat.CapitalLetters)
                strFormat = HelperFormat.CapitalLetter(strFormat);
            // The voucher uses the opposite sense of its flag: with CutVoucherRight false, it is
            // cut to 5 with TruncateLeft.
            if (!this.ParamsFormat.CutVoucherRight)
                piece = HelperFormat.TruncateLeft(strFormat, VoucherNumberSizeMax);
            else
                piece = HelperFormat.TruncateRight(strFormat, VoucherNumberSizeMax);

            compte = account.General;
            journalCode = journal.Code;
            // Amounts are written in hundredths with no separator: a debit of 123.45 becomes
            // "12345", then "00000012345" after padding to 11; a negative amount keeps its sign in
            // front, so -123.45 becomes "-0000012345".
            montant = entryLine.HostAmount.Debit != decimal.Zero ? (entryLine.HostAmount.Debit * 100).ToString("0") : (entryLine.HostAmount.Credit * 100).ToString("0");
            // A zero debit selects Credit, so a line with both sides zero is written as a 'C' line
            // with amount "00000000000".
            sens = entryLine.HostAmount.Debit != decimal.Zero ? (char)enSens.Debit : (char)enSens.Credit;
            // Completer le champs si il est plus petit que le maximum
            piece = piece.PadRight(VoucherNumberSizeMax);
            motif = motif.PadRight(ManualPurposeSizeMax);
            // For example, journal "VE" becomes "VE" followed by six spaces.
            journalCode = journalCode.PadRight(JournalCodeSizeMax);
            montant = montant.StartsWith("-") ? "-" + montant.Substring(1).PadLeft(AmountSizeMax - 1, '0') : montant.PadLeft(AmountSizeMax, '0');
            // Accounts are right-filled with zeros, so "411" becomes "41100000".
            compte = compte.PadRight(AccountSizeMax, '0');

            line = "10";
            line += HelperFormat.TruncateLeft(obs.Folder.Identity.FolderNumber, 6).PadLeft(6, '0');
            line += journalCode;
            // The year is forced to four digits and its last two are kept, and the month and day
            // are two digits each. This gives the yyMMdd date that CheckStructLineContent parses
            // back.
            line += entry.Year.ToString("0000").Substring(2, 2);
            line += entry.Month.ToString("00");
            line += entryLine.Day.ToString("00");
            line += compte;
            line += piece;
            line += motif;
            // One space fills the one-character column between the purpose and the amount.
            line += " ";
            line += montant;
            line += sens.ToString();
            // A fixed tail of 49 characters that fills the final padding column.
            line += "000000000   00000000        00      000000000000F";

            return errors;
        }

        /// <summary>
        /// Applique les procédures pour vérifier les données avant import
        /// </summary>
        protected override Errors InternalCheckForImport(System.IO.StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            string ligne = string.Empty;

            // Progress is measured in bytes of the underlying stream.
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + this.FormatName, 0, (int)streamReader.BaseStream.Length);

            int nbLignes = 0;
            // The first line is checked as a header only when it is non-empty. An empty stream
            // gives null here and skips the header check.
            ligne = streamReader.ReadLine();
            nbLignes++;
            // LineNumber and LineContent are set before each check, so the errors added next refer
            // to the current line.
            errors.LineNumber = nbLignes;
            errors.LineContent = ligne;
            if (!string.IsNullOrEmpty(ligne))
            {
                errors.AddRange(CheckStructLine(ligne, nbLignes, enLineType.Header, true, obs));
            }

            while ((ligne = streamReader.ReadLine()) != null)
            {
                nbLignes++;
                errors.LineNumber = nbLignes;
                errors.LineContent = ligne;
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                // Lines that are empty or all whitespace are skipped.
                if (!string.IsNullOrEmpty(ligne.Trim()))
                {
                    enLineType typeLigne;
                    // A line starting with "90" is a footer, and any other line is an entry line.
                    // A one-character line fails the Length > 1 test and is checked as a footer.
                    if (ligne.Length > 1 && ligne.Substring(0, 2) != "90")
                        typeLigne = enLineType.Content;
                    else
                        typeLigne = enLineType.Footer;
                    errors.AddRange(CheckStructLine(ligne, nbLignes, typeLigne, true, obs));
                }
            }

            return errors;
        }

        /// <summary>
        /// Applique les procédures de lecture de données de type "Import"
        /// </summary>
        protected override Errors InternalImport(System.IO.StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            HelperProgress.Init(ctrl, Resource.ImportFrom + " " + this.FormatName, 0, (int)streamReader.BaseStream.Length);

            int nbLignes = 0;
            string ligne = string.Empty;
            // Header widths are loaded before the first line is split.
            getFields.FieldsLength.Clear();
            getFields.FieldsLength.AddRange(fieldsLengthHeader);

            ligne = streamReader.ReadLine();
            nbLignes++;
            errors.LineNumber = nbLignes;
            errors.LineContent = ligne;
            HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
            if (!string.IsNullOrEmpty(ligne))
            {
                List<string> champs = getFields.Split(ligne, true);
                string dateDeb = champs[(int)CheckHeader.DateDebEx];
                string dateFin = champs[(int)CheckHeader.DateFinEx];
            }

            while ((ligne = streamReader.ReadLine()) != null)
            {
                nbLignes++;
                errors.LineNumber = nbLignes;
                errors.LineContent = ligne;
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                // Only non-blank lines of two or more characters that do not start with "90" are
                // imported; footers and one-character lines are skipped.
                if (!String.IsNullOrEmpty(ligne.Trim()) && ligne.Length > 1 && !ligne.Substring(0, 2).Equals("90"))
                {
                    // Widths are reloaded for every line so that the header widths loaded above
                    // are replaced.
                    getFields.FieldsLength.Clear();
                    getFields.FieldsLength.AddRange(fieldsLengthContent);
                    List<string> champs = getFields.Split(ligne, true);
                    EntryLine entryLine = new EntryLine(nbLignes);
                    entryLine.FormatGuid = this.Guid;
                    // The account is registered with an unknown type.
                    entryLine.Account = obs.AddAccount(champs[(int)CheckLineContent.Account], "", this.Guid, "", EnumAccountTypes.Inconnu);
                    DateTime date = new DateTime();
                    // The line's day comes from this date, and its month and year select the
                    // entry.
                    HelperFormat.ParseDate(champs[(int)CheckLineContent.Date], new string[] { "yyMMdd" }, out date);
                    entryLine.Day = date.Day;
                    entryLine.Purpose = champs[(int)CheckLineContent.ManuelPurpose];
                    entryLine.VoucherNumber = champs[(int)CheckLineContent.VoucherNumber];
                    // Uses the same order as export: ASCII conversion first, then capital letters.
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
                    Amount amount = new Amount();
                    amount.Debit = amount.Credit = 0;
                    // Any sens other than "C" is taken as a debit. Leading zeros are dropped and
                    // the value divided by 100, so "00000012345" with "C" gives a credit of
                    // 123.45.
                    if (champs[(int)CheckLineContent.Sens] == "C")
                        amount.Credit = HelperFormat.ParseDecimal(champs[(int)CheckLineContent.Amount].TrimStart(new char[] { '0' }), this.Nfi) / 100;
                    else
                        amount.Debit = HelperFormat.ParseDecimal(champs[(int)CheckLineContent.Amount].TrimStart(new char[] { '0' }), this.Nfi) / 100;
                    // The host and voucher amounts both receive this amount in the folder
                    // currency.
                    entryLine.HostAmount = amount;
                    entryLine.HostAmount.Currency = obs.Folder.Currency;
                    entryLine.VoucherAmount = amount;
                    entryLine.VoucherAmount.Currency = obs.Folder.Currency;

                    Journal journal = obs.AddJournal(champs[(int)CheckLineContent.JournalCode], this.Guid, "", EnumJournalTypes.Inconnu);
                    // Lines that share a month, year and journal code go into one Entry. A new
                    // entry is created and counted in InNbEntries only on the first such line.
                    Entry entry = obs.GetEntry(date.Month, date.Year, journal.Code, this.Guid);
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
            }
            return errors;
        }

        /// <summary>
        /// Applique les procédures pour vérifier les données avant export
        /// </summary>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            string ligne = string.Empty;
            int nbLignes = 0;
            int nbEntries = 0;

            nbLignes++;

            // The header is built and checked as a header with isImport false and line number 0.
            GetLineHeader(obs, out ligne);
            errors.LineNumber = nbLignes;
            errors.LineContent = ligne;
            errors.AddRange(CheckStructLine(ligne, 0, enLineType.Header, false, obs));

            // The first pass counts exportable entries to set the progress range. The counter is
            // then reset and reused as the progress value.
            foreach (Entry entry in obs.Document.Entries)
                if (IsEntryExportable(entry, obs))
                    nbEntries++;

            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + this.FormatName, 0, nbEntries);
            nbEntries = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, nbEntries++);
                    obs.OutNbEntries++;
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            // nbLignes starts at 1 for the header, so the first entry line is
                            // numbered 2, matching its position in the written file.
                            nbLignes++;

                            // Builder errors are kept. The built line is structure-checked only
                            // when building had no fatal error, since a failed build leaves the
                            // line empty.
                            Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, out ligne);
                            errors.LineNumber = nbLignes;
                            errors.LineContent = ligne;
                            errors.AddRange(lineErrors);
                            if (lineErrors.Fatal == 0)
                                errors.AddRange(CheckStructLine(ligne, nbLignes, enLineType.Content, false, obs));
                            if (this.Due)
                                errors.AddRange(CheckDues(entry.Year, entry.Month, entryLine, false, nbLignes));
                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Applique les procédures de sauvegarde de données de type "Export"
        /// </summary>
        protected override Errors InternalExport(System.IO.StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();
            string ligne = string.Empty;
            int nbLignes = 0;
            int nbEntries = 0;

            nbLignes++;

            GetLineHeader(obs, out ligne);
            errors.LineNumber = nbLignes;
            errors.LineContent = ligne;
            // The header is written first, before any entry line.
            streamWriter.WriteLine(ligne);

            foreach (Entry entry in obs.Document.Entries)
                if (IsEntryExportable(entry, obs))
                    nbEntries++;

            HelperProgress.Init(ctrl, Resource.ExportTo + " " + this.FormatName, 0, nbEntries);
            nbEntries = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, nbEntries++);
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        // Uses the same entry and line filters as InternalCheckForExport, so the
                        // same lines are written in the same order.
                        if (IsEntryLineExportable(entryLine, obs))
                        {
                            nbLignes++;

                            GetLineFromDocument(entry, entryLine, obs, out ligne);
                            errors.LineNumber = nbLignes;
                            errors.LineContent = ligne;
                            streamWriter.WriteLine(ligne);
                        }
                    }
                }
            }

            // The footer is "90", the zero-filled folder number and nbLignes, which counts the
            // header and every written entry line. For example, a header plus three lines gives
            // "90", the folder number and "4", with the count appended as plain digits.
            ligne = "90";
            ligne += HelperFormat.TruncateLeft(obs.Folder.Identity.FolderNumber, 6).PadLeft(6, '0');
            ligne += nbLignes;

            streamWriter.WriteLine(ligne);

            return errors;
        }
    }
}
