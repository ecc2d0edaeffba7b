/*
 * Reads and writes CIEL accounting lines as fixed-width text, one ledger line per text line, and
 * validates them in both directions. The constructor sets the format's limits, its default journal
 * and account mappings, and the column widths the shared splitter uses to cut a line into thirteen
 * fields. Import checking and import both split each file line with that splitter. Checking passes
 * the fields through CheckStructLine, while import turns them into accounts, journals, lines and
 * entries. Export checking and export both build each line with GetLineFromDocument, and export
 * checking then parses that text back through CheckStructLine, so both directions share one set of
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;

using BelvoTia.OpenBSResources;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using System.Runtime.InteropServices;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// Format qui permet d'importer et d'exporter des data aux formats CielV8
    /// </summary>
    [Guid("6E5C6791-9C7F-4705-A851-2FF32389C5DD")]
    public class FormatCielV8 : FormatRS
    {

        #region Variables
        /// <summary>
        /// Cuts a line into fields by column width. The constructor switches it to fixed-length
        /// mode and adds the widths from fieldsLength, which has to be done before any Split call.
        /// </summary>
        private StringSplitter getFields = new StringSplitter();
        /// <summary>
        /// Names the thirteen columns in file order. Each value is also the index into the list
        /// Split returns and into fieldsLength, so reordering members changes which column every
        /// check and import step reads.
        /// </summary>
        private enum CheckLabel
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
            Currency
        }

        /// <summary>
        /// Each value is the character used in the one-character direction column, so a cast to
        /// char yields 'D' or 'C'.
        /// </summary>
        private enum enSens
        {
            Debit = 'D',
            Credit = 'C'
        }

        /// <summary>
        /// AccountPurposeSize, AnalyticCodeSize and PointingNumberSize are set to 34, 6 and 12 in
        /// the constructor, the widths at fieldsLength positions 11, 10 and 9. GetLineFromDocument
        /// truncates and pads to them.
        /// </summary>
        int AccountPurposeSize;
        int AnalyticCodeSize;
        int PointingNumberSize;
        /// <summary>
        /// Column widths in CheckLabel order: line number, journal, date, due date, voucher,
        /// account, label, amount, direction, pointing, analytic, account label, currency. They sum
        /// to 138. Export builds lines from the separate size properties, so a width changed here
        /// has to match there, or export checking will split its own output at the wrong places.
        /// </summary>
        int[] fieldsLength = new int[]{5, 2, 
                                      8, 8, 12, 11,
                                      25, 13, 1,
                                      12, 6, 34, 1};
        #endregion

        #region Constructeur
        /// <summary>
        /// Constructeur
        /// </summary>
        public FormatCielV8()
        {
            #region Format
            // Must equal the class's Guid attribute. It is stamped on imported entries and lines,
            // passed when accounts and journals are added, and used when looking up an existing
            // entry.
            Guid = new Guid("6E5C6791-9C7F-4705-A851-2FF32389C5DD");
            FormatVersion = "1.0.2";
            Logiciel = "CIEL Comptabilité Version 8.00";
            FormatShortName = "CIEL";
            FormatHelpName = "CielV8";
            FormatName = "CIEL Comptabilité Version 8.00";
            LogicielVersion = "8.00";

            Active = true;
            Importable = true;
            Exportable = true;

            AccountingYear = false;
            FolderNumber = false;
            // The en-US number format fixes '.' as the decimal separator for parsing imported
            // amounts and for writing exported ones, whatever the machine culture. With the "F"
            // format it also gives two decimals.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = true;
            DecimalNumberMin = 2;
            DecimalNumberMax = 3;
            AmountNeeded = false;
            // Matches the 13-character amount column. Export left-pads amounts to this width.
            AmountSizeMax = 13;

            AccountCapitalLetters = false;
            Centralizator = true;
            Auxiliary = false;
            FixedGeneral = true;
            FixedAuxiliary = true;
            AccountSizeMin = 1;
            // Matches the 11-character account column. Export right-pads the general account to
            // this width.
            AccountSizeMax = 11;
            AuxiliarySizeMin = 0;
            AuxiliarySizeMax = 0;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;

            JournalCapitalLetters = false;
            JournalCodeSizeMin = 2;
            // Journal codes take exactly the 2-character journal column. Export truncates and pads
            // the code to JournalCodeSizeMax.
            JournalCodeSizeMax = 2;

            ProfitCenter = false;
            FixedProfitCenterAxis = false;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;

            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            // 12 is the width of the voucher column. Export truncates and pads voucher numbers to
            // this maximum.
            VoucherNumberSizeMax = 12;

            ManualPurposeNeeded = false;
            ManualPurposeSizeMin = 0;
            // 25 is the width of the label column. Export truncates and pads labels to this
            // maximum.
            ManualPurposeSizeMax = 25;

            MultiCurrency = false;
            HostAmountNeeded = false;

            // Export checking calls CheckDues only while this is true. A line has a single
            // due-date column, which is why MultiDue stays off.
            Due = true;
            MultiDue = false;

            FileExtensionImport = "txt";
            FileExtensionExport = "txt";
            DefaultFileNameImport = string.Empty;
            DefaultFileNameExport = string.Empty;
            #endregion

            #region Variables
            AccountPurposeSize=34;
            AnalyticCodeSize=6;
            PointingNumberSize=12;
            #endregion

            #region Paramètres des formats

            // The three lists are emptied before being filled, so the mappings added below are the
            // ones this instance starts with.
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
            // Point matches the en-US Nfi used when amounts are parsed and formatted.
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            #region Paramètres Journal
            // Maps journal codes to journal types. Export pads any one-character code with a space
            // to fill the two-character column, so "A" is written as "A ".
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));
            #endregion
            //Paramètres Compte
            ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.Capitaux));
            // Maps account-number prefixes to account types. One-digit classes and two-digit
            // prefixes such as "40", "41" and "42" under "4" are both listed.
            ParamsFormat.AccountsParams.Add(new AccountParams("2", EnumAccountTypes.Immobilisations));
            ParamsFormat.AccountsParams.Add(new AccountParams("3", EnumAccountTypes.Stocks));
            ParamsFormat.AccountsParams.Add(new AccountParams("4", EnumAccountTypes.Tiers));
            ParamsFormat.AccountsParams.Add(new AccountParams("40",EnumAccountTypes.Fournisseurs));
            ParamsFormat.AccountsParams.Add(new AccountParams("41",EnumAccountTypes.Clients));
            ParamsFormat.AccountsParams.Add(new AccountParams("42",EnumAccountTypes.Personnel));
            ParamsFormat.AccountsParams.Add(new AccountParams("5", EnumAccountTypes.Financiers));
            ParamsFormat.AccountsParams.Add(new AccountParams("51",EnumAccountTypes.Banque));
            ParamsFormat.AccountsParams.Add(new AccountParams("53",EnumAccountTypes.Caisse));
            ParamsFormat.AccountsParams.Add(new AccountParams("6", EnumAccountTypes.Charges));
            ParamsFormat.AccountsParams.Add(new AccountParams("7", EnumAccountTypes.Produits));
            ParamsFormat.AccountsParams.Add(new AccountParams("8", EnumAccountTypes.Speciaux));

            #endregion

            #region Check length fields
            // Switches the splitter to cut by column widths. The thirteen widths are added to it
            // once per instance, here.
            getFields.FixedLength = true;
            getFields.FieldsLength.AddRange(fieldsLength);
            #endregion


            // Makes the euro option visible and turns it on by default. While
            // ParamsFormat.SetEuroForOldVersions is true, export appends the 'O' currency flag,
            // which import reads as EUR.
            SetEuroForOldVersionsVisibility = true;
            ParamsFormat.SetEuroForOldVersions = true;
        }
        #endregion

        #region Utilitaire classe

        /// <summary>
        /// Créer un nouvelle instance du format implementant la classe FormatRs
        /// </summary>
        /// <returns>Retourne une instance de format CielV8</returns>
        public override FormatRS Create()
        {
            // Each call gives a fresh instance with its own splitter and the constructor's default
            // settings, so parameters changed on one instance do not carry over.
            return new FormatCielV8();
        }

        #endregion

        #region Check Utilitaires
        /// <summary>
        /// Check du numéro de pointage
        /// </summary>
        /// <param name="pointing">Numéro de pointage</param>
        /// <returns>Retourne un error qui contient les erreurs provoquées</returns>
        private Error CheckPointingNumber(string pointing)
        {
            // The argument is not examined, and null is returned.
            return null;
        }

        /// <summary>
        /// Check du code analytique 
        /// </summary>
        /// <param name="analyticCode">Code analytique</param>
		/// <returns>Retourne un error qui contient les erreurs provoquées</returns>
		private Error CheckAnalyticCode(string analyticCode)
        {
            // The argument is not examined, and null is returned.
            return null;
        }

        /// <summary>
        /// Check de la structure d'une ligne d'écriture
        /// </summary>
        /// <param name="import"> TRUE si l'Import ,FALSE si l'Export</param>
        /// <param name="line">Ligne d'écriture contenant les champs par leur type</param>
        /// <param name="lineNumber">Numéro de la ligne en cours </param>
        /// <param name="obs">Une instance du document OpenBS</param>
        /// <returns>Retourne les erreurs de structure s'il y a </returns>
        private Errors CheckStructLine(bool import, string line, int lineNumber, OpenBS obs)
        {
            // Gathers every error for the line. From the journal check on, each step runs only
            // while Fatal is still 0, so the first fatal error ends the checks for this line.
            Errors errors = new Errors();

            // Split cuts the line at the widths of fieldsLength. The CheckLabel indices below
            // address the resulting list.
            System.Collections.Generic.List<string> fields = getFields.Split(line, true);
            DateTime date = DateTime.MinValue;
            DateTime dueDate = new DateTime();

            #region Check Length
            // Fewer than 11 fields is fatal and is returned before any field is read.
            if (fields.Count < 11)
            {
                errors.Add(new Error(true, EnumErrors.ELine,
                                           Resource.FieldsNumberInvalid, "", lineNumber, line));
                return errors;
            }
            #endregion

            #region Check numéro ligne

            // Runs with no Fatal guard as the first field check. A fatal result here skips every
            // later step.
            errors.AddRange(CheckLineNumber(fields[(int)CheckLabel.LineNumber]));

            #endregion

            #region Check Journal
            // Declared outside the guarded block because CheckClosedJournal needs it near the end.
            // That later call is also skipped whenever this block was skipped.
            Journal journal = new Journal();
            if (errors.Fatal == 0)
            {
                journal.Code = fields[(int)CheckLabel.JournalCode];
                errors.AddRange(CheckJournal(journal, false, lineNumber));
            }
            #endregion

            #region Check Date, DueDate

            if ( errors.Fatal == 0 )
            {
                // The date is read strictly as eight digits: year, month, day. A parse error is
                // added, and if it is fatal the later checks are skipped.
                errors.Add(HelperFormat.ParseDate(fields[(int)CheckLabel.Date],
                                                  new string[] { "yyyyMMdd" }, out date));
            }

            if ( errors.Fatal == 0 )
            {
                // Checks the parsed line date against the document, using the import flag.
                errors.AddRange(CheckDate(import, date, obs, lineNumber));
            }

            // Whatever this parse reports is dropped, so the due-date column raises no parse
            // error. Only a result other than DateTime.MinValue goes on to CheckDueDate, together
            // with the line date.
            HelperFormat.ParseDate(fields[(int)CheckLabel.DueDate], new string[] { "yyyyMMdd" }, out dueDate);
            if ( errors.Fatal == 0 && DateTime.Compare(dueDate, DateTime.MinValue) != 0 )
            {
                errors.AddRange(CheckDueDate(dueDate, date, lineNumber));
            }
            #endregion

            #region Check Account
            if (errors.Fatal == 0)
            {
                Account account = new Account();
                // The account-label column goes in as FullName, so CheckAccount sees it along with
                // the account number.
                account.General = fields[(int)CheckLabel.Account];
                account.FullName = fields[(int)CheckLabel.AccountPurpose];
                errors.AddRange(CheckAccount(account, true, lineNumber));
            }
            #endregion

            #region Check Amount
            if (errors.Fatal == 0)
            {
                // Checks the amount column as text. Import later parses the same column after
                // stripping leading zeros.
                errors.AddRange(CheckAmount(fields[(int)CheckLabel.Amount], 0, lineNumber));
            }
            #endregion

            #region Check Sens

            if ( errors.Fatal == 0 )
            {
                // Passes 'C' for credit and 'D' for debit as the accepted values, the same
                // characters export writes.
                errors.AddRange(CheckSens(fields[(int)CheckLabel.Sens],
                                          ((char)enSens.Credit).ToString(),
                                          ((char)enSens.Debit).ToString(),
                                          lineNumber));
            }
            #endregion

            #region Check Pointing

            if (errors.Fatal == 0)
            {
                errors.Add(CheckPointingNumber(fields[(int)CheckLabel.PointingNumber]));
            }
            #endregion

            #region Check Analytic

            if (errors.Fatal == 0)
            {
                errors.Add(CheckAnalyticCode(fields[(int)CheckLabel.AnalyticCode]));
            }
            #endregion

            #region Check Currency
            if (errors.Fatal == 0)
            {
                string currency = fields[(int)CheckLabel.Currency];
                // Blank, or O, N or E in either case, is accepted. Import maps O and E to EUR and
                // N to FRF. Any other value is fatal and returns at once, before the
                // closed-journal, voucher and label checks.
                if ( currency != string.Empty 
                     && currency.ToUpper() != "O" && currency.ToUpper() != "N" && currency.ToUpper() != "E" )
                {
                    errors.Add(new Error(true, EnumErrors.ECurrency, 
                                         Resource.CurrencyInvalid, 
                                         Resource.Currency + " : " + currency.ToUpper(), lineNumber, line));
                    return errors;
                }
            }
            #endregion


            #region CheckClosed Journal

            if ( errors.Fatal == 0 )
            {
                // Uses the journal and date that have already passed their own checks, together
                // with the import flag.
                errors.AddRange( CheckClosedJournal( import, obs, journal,
                                                     date, lineNumber ) );
            }

            #endregion

            #region Check VoucherNumber, ManualPurpose


            if (errors.Fatal == 0)
            {
                // Voucher number and label are checked last, only after date, account, amount,
                // direction and currency have passed.
                errors.AddRange(CheckVoucherNumber(fields[(int)CheckLabel.VoucherNumber], lineNumber));
            }


            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckManualPurpose(fields[(int)CheckLabel.ManuelPurpose], lineNumber));
            }

            #endregion

            return errors;
        }

        #endregion

        #region Format
        /// <summary>
        /// Permet de définir une ligne pour ce format à partir d'une ligne d'écriture Open BS
        /// </summary>
        /// <param name="entry">Entête d'écriture ou devra se trouver la ligne </param>
        /// <param name="entryLine">Ligne d'écriture contenant les infos</param>
        /// <param name="obs">Instance du document OBS</param>
        /// <param name="lineCounter">Compteur de la ligne</param>
        /// <param name="line">Ligne aux format Ciel</param>
        /// <returns>Retourne les erreurs provoquées lors de la transformation de la ligne</returns>
        private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, int lineCounter,
                                             out string line)
        {
            Errors errors = new Errors();
            line = string.Empty;

            // The account and journal are written through their joint counterparts from
            // obs.Folder.Format1To2, not as stored on the line. A missing joint is a fatal error,
            // and the method returns with line still empty.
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



            #region Préparation Purpose, VoucherNumber

            // The label may be converted to ASCII and capitalized, then it is cut to 25
            // characters. CutPurposeRight picks the helper and is true by default, so
            // TruncateRight is used unless it is changed.
            string purpose = entryLine.Purpose;
            if (ParamsFormat.Ascii)
            {
                purpose = HelperFormat.ToASCII(purpose);
            }
            if (ParamsFormat.CapitalLetters)
            {
                purpose = HelperFormat.CapitalLetter(purpose);
            }
            if (ParamsFormat.CutPurposeRight)
            {
                purpose = HelperFormat.TruncateRight(purpose, ManualPurposeSizeMax);
            }
            else
            {
                purpose = HelperFormat.TruncateLeft(purpose, ManualPurposeSizeMax);
            }

            // The voucher number goes through the same steps but is cut to 12. Here the flag is
            // CutVoucherRight, false by default, so TruncateLeft is the default.
            string voucherNumber = entryLine.VoucherNumber;
            if (ParamsFormat.Ascii)
            {
                voucherNumber = HelperFormat.ToASCII(voucherNumber);
            }
            if (ParamsFormat.CapitalLetters)
            {
                voucherNumber = HelperFormat.CapitalLetter(voucherNumber);
            }
            if (!ParamsFormat.CutVoucherRight)
            {
                voucherNumber = HelperFormat.TruncateLeft(voucherNumber, VoucherNumberSizeMax);

            }
            else
            {
                voucherNumber = HelperFormat.TruncateRight(voucherNumber, VoucherNumberSizeMax);
            }
            #endregion

            #region Variables intermédiaires
            string account_ = account.General;
            // The journal code is cut to 2 characters so it fits its fixed-width slot; the joint
            // journal itself is left as it is.
            string journal_ = HelperFormat.TruncateRight(journal.Code, JournalCodeSizeMax);
            // A non-zero debit is written with direction 'D'; otherwise the credit is written with
            // 'C'. For example, debit 0 and credit 150 gives amount 150.00 and 'C'. A line with
            // both at zero comes out as a zero credit.
            decimal mntPrint=entryLine.HostAmount.Debit != decimal.Zero ? entryLine.HostAmount.Debit : entryLine.HostAmount.Credit;
            char sens = entryLine.HostAmount.Debit != decimal.Zero ? (char)enSens.Debit
                                : (char)enSens.Credit;
            // The currency flag appended at the end of the line when SetEuroForOldVersions is set.
            // Import reads 'O' as EUR.
            char euro = 'O';
            string accountPurpose = account.FullName;
            // "F" with the en-US format gives a point and two decimals, so 1234.5 becomes
            // "1234.50".
            string amount = mntPrint.ToString("F", Nfi);
            #endregion

            #region Format des champs

            

            // The account label is cut to 34 characters, then right-padded to 34, so every later
            // column keeps its position.
            accountPurpose = HelperFormat.TruncateRight(accountPurpose, AccountPurposeSize);
            accountPurpose = accountPurpose.PadRight(AccountPurposeSize, ' ');

            // Text columns are left-aligned with trailing spaces. The amount alone is
            // right-aligned: "1234.50" gets six leading spaces to fill 13.
            voucherNumber = voucherNumber.PadRight(VoucherNumberSizeMax, ' ');
            purpose = purpose.PadRight(ManualPurposeSizeMax, ' ');
            journal_ = journal_.PadRight(JournalCodeSizeMax, ' ');
            amount = amount.PadLeft(AmountSizeMax);
            account_ = account_.PadRight(AccountSizeMax, ' ');
            // No analytic code is exported. The column is six spaces.
            string analyticCode = string.Empty.PadRight(AnalyticCodeSize);
            // The ticking code is cut and padded to 12 characters.
            string pointingNumber = HelperFormat.TruncateRight(entryLine.TickingCode, PointingNumberSize).PadRight(PointingNumberSize);
            // Eight spaces leave the due-date column blank unless the line has exactly one due and
            // IsDuesExportable accepts it. A single column cannot hold several dues.
            string dueDate = "        ";
            if ( entryLine.Dues.Count == 1 && IsDuesExportable( entry.Year, entry.Month, entryLine ) )
            {
                dueDate = entryLine.Dues[0].Date.ToString( "yyyyMMdd" );
            }

            #endregion

            #region Constitution de la ligne

            // The first column is the number passed in, zero-padded to five digits. Both callers
            // pass their entry ordinal, so every line of one entry carries the same value.
            line = lineCounter.ToString("00000");
            line += journal_;
            // The date column is built from the entry's year and month and the line's day, giving
            // the yyyyMMdd text that CheckStructLine and import parse.
            line += entry.Year.ToString("0000");
            line += entry.Month.ToString("00");
            line += entryLine.Day.ToString("00");
            line += dueDate;
            line += voucherNumber;
            line += account_;
            line += purpose;
            line += amount;
            line += sens.ToString();
            line += pointingNumber;
            line += analyticCode;
            line += accountPurpose;
            // Without this flag, the line ends after the account label, at 137 characters, with no
            // currency column.
            if (ParamsFormat.SetEuroForOldVersions) line += euro.ToString();

            #endregion

            // Only the joint lookups above add errors, so a line that gets this far returns an
            // empty collection.
            return errors;
        }
        #endregion

        #region Méthodes public

        #region Check
        /// <summary>
        /// Check du format avant l'importation
        /// </summary>
        /// <param name="streamReader">StreamReader du fichier à importer</param>
        /// <param name="obs">Classe OpenBS</param>
        /// <param name="ctrl">Barre de progression</param>
        /// <returns>Résultat du check</returns>
        protected override Errors InternalCheckForImport(StreamReader streamReader,
                                                         OpenBS obs,
                                                         object ctrl)
        {
            Errors errors = new Errors();

            // Progress runs over the stream's byte length and is moved to the stream position
            // after each read.
            HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            string line = string.Empty;
            int lineCounter = 0;

            while ((line = streamReader.ReadLine()) != null)
            {
                // Counted before the empty-line skip, so reported numbers match the physical lines
                // of the file. LineNumber and LineContent are updated before the line is checked.
                lineCounter++;
                errors.LineNumber = lineCounter;
                errors.LineContent = line;

                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (line == string.Empty) continue;

                // Each non-empty line is checked on its own. Errors from all lines gather in one
                // collection.
                errors.AddRange(CheckStructLine(true, line, lineCounter, obs));
            }
            return errors;
        }

        /// <summary>
        /// Check du format avant l'exportation
        /// </summary>
        /// <param name="obs">Classe OpenBS</param>
        /// <param name="ctrl">Barre de progression</param>
        /// <returns>Résultat du check</returns>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            string line = "";
            int lineCounter = 0;
            int entryCounter = 0;

            #region Calcul Barre de progression
            // This first pass counts exportable entries only to size the progress bar. The counter
            // is then reset to 0 and reused as the entry ordinal.
            foreach ( Entry entry in obs.Document.Entries )
            {
                if ( IsEntryExportable( entry, obs ) )
                {
                    entryCounter++;
                }
            }

            HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, 
                                entryCounter );

            entryCounter = 0;
            #endregion

            //On parcours les entêtes
            foreach (Entry entry in obs.Document.Entries)
            {
                if (!IsEntryExportable(entry, obs)) continue;

                // Post-increment: the first exportable entry shows progress 0 and leaves
                // entryCounter at 1, the number GetLineFromDocument then writes into that entry's
                // lines.
                HelperProgress.SetValue(ctrl, entryCounter++);

                // Output totals are counted during checking. OutNbEntryLines rises for each
                // exportable line, whether or not it has errors.
                obs.OutNbEntries++;

                //On parcours les lignes
                foreach (EntryLine entryLine in entry.EntriesLines)
                {

                    if (!IsEntryLineExportable(entryLine, obs)) continue;
                    // Numbers exportable lines across all entries and is the number errors report.
                    // It differs from the entry ordinal written into the line itself.
                    lineCounter++;

                    // The line is built before it is validated, so export checking goes through
                    // the same parser that import uses. Errors from the conversion itself, such as
                    // a missing joint, are reported instead, since line is then empty.
                    Errors lineErrors = GetLineFromDocument(entry, entryLine, obs, entryCounter, out line);

                    errors.LineNumber = lineCounter;
                    errors.LineContent = line;
                    errors.AddRange(lineErrors);

                    if (lineErrors.Fatal == 0)
                        errors.AddRange(CheckStructLine(false, line, lineCounter, obs));

                    // Dues are checked apart from the line text, using the entry's year and month,
                    // whenever Due is set and IsDuesExportable accepts the line.
                    if ( Due && IsDuesExportable( entry.Year, entry.Month, entryLine ) )
                    {
                        errors.AddRange( CheckDues( entry.Year,
                                                    entry.Month,
                                                    entryLine,
                                                    false, lineCounter ) );
                    }

                    obs.OutNbEntryLines++;
                }
            }

            return errors;
        }
        #endregion

        #region Import et Export

        /// <summary>
        /// Importe un document au format Ciel
        /// </summary>
        /// <param name="streamReader">Accès du fichier à importer</param>
        /// <param name="obs">Instance du document Open BS</param>
        /// <param name="ctrl">Barre de progression</param>
        /// <returns>Retourne les erreurs éventuel liés à l'importation</returns>
        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            HelperProgress.Init(ctrl,
                                Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

            int lineCounter = 0;
            string line = string.Empty;
            Entry entry = null;
            EntryLine entryLine= null;

            while ((line = streamReader.ReadLine()) != null)
            {
                lineCounter++;
                errors.LineNumber = lineCounter;
                errors.LineContent = line;

                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

                if (line == string.Empty) continue;
                // Uses the same split and indices as CheckStructLine, but reads the fields as they
                // are.
                System.Collections.Generic.List<string> data = getFields.Split(line, true);

                entryLine = new EntryLine(lineCounter);
                entryLine.FormatGuid = Guid;
                // Passes the number column, this format's Guid and the account-label column as the
                // name, with type Inconnu. The account returned becomes the line's account.
                entryLine.Account = obs.AddAccount(data[(int)CheckLabel.Account], string.Empty, Guid, data[(int)CheckLabel.AccountPurpose], EnumAccountTypes.Inconnu);

                DateTime date;
                // The parse result is not checked. The parsed day, month and year place the line
                // and pick its entry.
                HelperFormat.ParseDate(data[(int)CheckLabel.Date], new string[] { "yyyyMMdd" }, out date);

                entryLine.Purpose = data[(int)CheckLabel.ManuelPurpose];
                entryLine.VoucherNumber = data[(int)CheckLabel.VoucherNumber];


                // Ascii and CapitalLetters apply on the way in as well, so imported labels and
                // voucher numbers follow the same settings as exported ones. No truncation is done
                // on import.
                if ( ParamsFormat.Ascii )
                {
                    entryLine.Purpose = HelperFormat.ToASCII( entryLine.Purpose );
                    entryLine.VoucherNumber = HelperFormat.ToASCII( entryLine.VoucherNumber );
                }
                if ( ParamsFormat.CapitalLetters )
                {
                    entryLine.Purpose = HelperFormat.CapitalLetter( entryLine.Purpose );
                    entryLine.VoucherNumber = HelperFormat.CapitalLetter( entryLine.VoucherNumber );
                }
                
                entryLine.Day = date.Day;

                Amount amount = new Amount();
                // Only an exact "C" makes a credit. Any other direction value, lowercase "c"
                // included, is read as a debit.
                if ( data[(int)CheckLabel.Sens] == ((char)enSens.Credit).ToString() )
                {
                    // Leading zeros are stripped before parsing, so "0000001234.50" becomes
                    // "1234.50".
                    amount.Credit = HelperFormat.ParseDecimal( data[(int)CheckLabel.Amount].TrimStart( '0' ), Nfi );

                }
                else
                {
                    amount.Debit = HelperFormat.ParseDecimal( data[(int)CheckLabel.Amount].TrimStart( '0' ), Nfi );
                }

                // N maps to FRF, O and E to EUR, and anything else, blank included, to the folder
                // currency.
                string currency = data[(int)CheckLabel.Currency].ToUpper();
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

                // When the line's currency equals the folder currency, the amount becomes both the
                // host and the voucher amount. Otherwise only the voucher amount is set. For
                // example, with folder EUR, flag O sets both, while flag N gives FRF and sets only
                // VoucherAmount.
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

                // A non-empty due-date column adds one Due carrying the line's whole amount, then
                // checks the dues against the line date. These are the only errors this method
                // reports.
                if ( !string.IsNullOrEmpty( data[( int )CheckLabel.DueDate] ) )
                {
                    DateTime dueDate;
                    HelperFormat.ParseDate( data[( int )CheckLabel.DueDate], new string[] { "yyyyMMdd" }, out dueDate );
                    entryLine.Dues.Add( new Due( dueDate, amount ) );
                    errors.AddRange( CheckDues( date, entryLine, true, lineCounter ) );
                }

                // The journal is taken from the code column, with this format's Guid and type
                // Inconnu.
                Journal journal = obs.AddJournal(data[(int)CheckLabel.JournalCode], Guid, string.Empty, EnumJournalTypes.Inconnu);

                // Asks for an entry with this month, year, journal code and Guid. Only when none
                // is returned is a new entry created, added to obs and counted once in
                // InNbEntries.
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

                // Each imported line is appended in file order and counted in InNbEntryLines.
                entry.EntriesLines.Add(entryLine);
                obs.InNbEntryLines++;

            }
            return errors;
        }


        /// <summary>
        /// Exporte un document au format Ciel
        /// </summary>
        /// <param name="streamWriter">Accès au fichier qui va recevoir le document</param>
        /// <param name="obs">Instance du document Open BS</param>
        /// <param name="ctrl">Barre de progression</param>
        /// <returns>Retourne les erreurs liés à l'exportation</returns>
        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors errors = new Errors();

            string line = "";
            int lineCounter = 0;
            int entryCounter = 0;

            // Counts and resets entryCounter exactly as InternalCheckForExport does, so both
            // passes give the same entry ordinals and line numbers.
            foreach ( Entry entry in obs.Document.Entries )
            {
                if ( IsEntryExportable( entry, obs ) )
                {
                    entryCounter++;
                }
            }

            HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, 
                                entryCounter );

            entryCounter = 0;

            //On parcours les entêtes
            foreach ( Entry entry in obs.Document.Entries )
            {
                if ( !IsEntryExportable( entry, obs ) ) continue;

                HelperProgress.SetValue(ctrl, entryCounter++);

                //On parcours les lignes
                foreach ( EntryLine entryLine in entry.EntriesLines )
                {
                    if ( !IsEntryLineExportable( entryLine, obs ) ) continue;
                    lineCounter++;

                    // Calls the same builder with the same entry ordinal as export checking, so
                    // the text written matches the text that was checked. The errors it returns
                    // are not added here.
                    GetLineFromDocument( entry, entryLine, obs, entryCounter, out line );

                    errors.LineNumber = lineCounter;
                    errors.LineContent = line;

                    // Each record ends with the writer's newline, so import reads it back as one
                    // ReadLine.
                    streamWriter.WriteLine( line );
                }
            }

            // No error is added in this method. The collection carries only the last LineNumber
            // and LineContent.
            return errors;
        }

        #endregion

        #endregion
    }
}
