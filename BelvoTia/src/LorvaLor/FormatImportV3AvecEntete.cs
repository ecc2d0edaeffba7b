/*
 * Reads and writes accounting entries as comma-separated text lines for one accounting package
 * format. The file may start with a line beginning with "###" that carries the source product
 * name. Accounting lines begin with a digit and hold up to eleven fields in CheckLabel order.
 * Lines starting with ">" are analytic breakdowns that belong to the accounting line just before
 * them. CheckForImport and CheckForExport run every line through CheckStructLine, Import groups
 * the lines into entries by journal, month and year, and Export writes the header, each accounting
 * line with its analytic lines, and then a Comptes.txt account list. The instance field
 * profitCenterAxisCount carries state from one checked line to the next, so lines must be checked
 * in file order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSResources;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;



namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// The COM Guid here is the same value the constructor assigns to this.Guid. That key is
    /// stamped on imported entries, lines, accounts and journals, and Export uses it to pick which
    /// accounts go into Comptes.txt.
    /// </summary>
    [Guid("B5FC79DE-5596-462a-92F8-DE0FBFB66EFF")]
    public class FormatImportV3AvecEntete : FormatRS
    {
        /// <summary>
        /// Counts the analytic lines checked since the last accounting line. CheckStructLine resets
        /// it to zero on each accounting line, and CheckStructLineAnalytique compares it with
        /// ProfitCenterAxisMax (3) before incrementing it. It is an instance field, so its value
        /// carries over between calls.
        /// </summary>
        private int profitCenterAxisCount = 0;
        /// <summary>
        /// Shared by the check and import paths. The constructor sets it to delimited mode (not
        /// fixed width), splitting on commas, with the double quote registered as a special
        /// character.
        /// </summary>
        private GetFieldsFromLine splitter = null;
        /// <summary>
        /// Import sets this from the first non-empty line of the file. It only decides whether that
        /// line is imported as data.
        /// </summary>
        private bool isHeader;

        /// <summary>
        /// Zero-based field positions in an accounting line. DueDate (9) and Currency (10) may be
        /// absent, so the check and import code test list.Count before reading them. Positions 0 to
        /// 8 are read directly.
        /// </summary>
        private enum CheckLabel
        {
            LineNumber = 0,
            Date = 1,
            JournalCode = 2,
            Account = 3,
            AutoPurpose = 4,
            ManuelPurpose = 5,
            VoucherNumber = 6,
            Amount = 7,
            Sens = 8,
            DueDate = 9,
            Currency = 10,
        }

        /// <summary>
        /// Field positions in an analytic line: the axis with its leading '&gt;' (0), the analytic
        /// key (1) and the amount (2).
        /// </summary>
        private enum CheckAnalytique
        {
            ProfitCenterAxis = 0,
            Key = 1,
            Amount = 2,
        }

        /// <summary>
        /// Debit and credit marker characters. GetLineFromDocument casts them to char to write the
        /// direction field, while check and import compare that field with the literal strings "C"
        /// and "D".
        /// </summary>
        private enum enSens
        {
            Debit = 'D', // 68,
            Credit = 'C' //67,
        }

        private enum enValidFormat
        {
            Account = 0,
            Journal = 1,
        }

        /// <summary>
        /// Sets the format's identity, field size limits and default parameters. Amounts may carry
        /// 2 to 3 decimals. Accounts and journal codes must be digits only, with accounts 1 to 15
        /// characters long and journal codes 2 to 8.
        /// </summary>
        public FormatImportV3AvecEntete()
        {
            this.Guid = new Guid("B5FC79DE-5596-462a-92F8-DE0FBFB66EFF");
            this.FormatVersion = "1.0.0";  //Version du format
            this.FormatName = "PRIVIVAN - Comptabilité Windows"; //Nom d'affichage du format
            this.FormatHelpName = "EBPV3"; //Nom du chm associé au format.
            this.Logiciel = "PRIVIVAN - Comptabilité Windows";
            this.LogicielVersion = "V12.0";


            //Paramétres du format
            this.ProfitCenterAxisMax = 3;


            // Uses the en-US number format, so amounts are parsed and written with '.' as the
            // decimal separator. The "F" format used on export gives two decimals, so 1234.5
            // becomes "1234.50".
            Nfi = new CultureInfo("en-US", false).NumberFormat;

            this.DefaultFileNameExport = "Ecritures.txt";
            // Extension du fichier
            this.FileExtensionImport = "txt";
            this.FileExtensionExport = "txt";

            // Taille max du montant (en caractere)
            this.AmountSizeMax = 12;

            // Taille du numero de piece (en caractere)
            this.VoucherNumberSize = 15;

            // Taille du textes des écritures
            this.ManuelPurposeSize = 60;

            // Nombre max de décimal dans les montants
            this.DecimalNumberMax = 3;

            // Nombre mini de décimal dans les montant
            this.DecimalNumberMin = 2;

            // Nombre de caractères réservés pour l'analytique (max et mini)
            this.ProfitCenterAxisSizeMax = 15;
            this.ProfitCenterAxisSizeMin = 6;

            // Aux min et max (0 pas supportés)
            this.AuxiliarieSizeMax = 0;
            this.AuxiliarieSizeMin = 0;



            // format supportant le centralisateur
            this.IsAuxilaire = false;
            this.IsCentralizator = false;

            //Le format supporte-t-il le multidevises
            this.IsMultiDevise = true;
            //Le format supporte-t-il les compte analytique
            this.IsProfitCenter = true;


            // valeur max et min des comptes généraux (compte auxilaire ajouter)
            this.AccountSizeMax = 15;
            this.AccountSizeMin = 1;
            this.JournalCodeSizeMax = 8;
            this.JournalCodeSizeMin = 2;








            // type de caractere attendu dans les comptes et journaux chiffre seulement
            this.AccountTypeString = HelperCheck.TypeString.NumberOnly;
            this.JournalCodeTypeString = HelperCheck.TypeString.NumberOnly;

            this.IsDecimalSeparator = false;




            // Default user parameters: two decimals, general accounts of 15 characters and journal
            // codes of 8. The purpose is cut on the right and the voucher number on the left.
            this.ParamsFormat.Centralizator = false;
            this.ParamsFormat.Auxiliary = false;
            this.ParamsFormat.AuxiliaryLength = 0;
            this.ParamsFormat.DecimalNumber = 2;
            this.ParamsFormat.FixedProfitCenterAxis = false;
            this.ParamsFormat.FixedGeneral = false;
            this.ParamsFormat.FixedAuxiliary = false;
            this.ParamsFormat.GeneralLength = 15;
            this.ParamsFormat.ProfitCenterAxisLength = 8;
            this.ParamsFormat.JournalCodeLength = 8;
            this.ParamsFormat.CutPurposeRight = true;
            this.ParamsFormat.CutVoucherRight = false;
            this.ParamsFormat.CapitalLetters = false;
            // décimal ou ,
            this.ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Comma;
            this.ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Comma;


            this.splitter = new GetFieldsFromLine();
            this.splitter.IsFixed = false;

            this.splitter.SpecialChars.Add('"');

            this.splitter.SplitChars = ",";
        }

        /// <summary>
        /// Returns true when the line starts with "###" and copies whatever follows the three marks
        /// into Folder.ProductSource. A bare "###" returns true and leaves ProductSource unchanged.
        /// Export writes its first line in this form, so a file it produced gives its product name
        /// back on import. Any other line returns false and is treated as data.
        /// </summary>
        private bool CheckHeader(string sLine, OpenBS documentSource)
        {

            if (sLine.StartsWith("###"))
            {
                if (sLine.Length > 3)
                {
                    documentSource.Folder.ProductSource = sLine.Substring(3);
                }

                return true;
            }
            return false;


        }

        /// <summary>
        /// Checks one analytic line against the running count for the current accounting line. With
        /// ProfitCenterAxisMax at 3, the count is 0 after an accounting line, the first three
        /// '&gt;' lines pass and raise it to 3, and a fourth gets an error and returns early
        /// without counting. The count is raised even when the amount field fails its check.
        /// </summary>
        private Errors CheckStructLineAnalytique(string line, int number)
        {
            Errors errors = new Errors();
            Error error = null;

            if (profitCenterAxisCount >= ProfitCenterAxisMax)
            {
                error = new Error(EnumErrors.ERROR, Resource.TooManyAnalyticalLine);
                error.InfoComp.Add(Resource.LineNumber, number.ToString());
                error.InfoComp.Add(Resource.Line, line);
                errors.Add(error);
                return errors;
            }

            // Only the third field, the amount, is checked here, using ParamsFormat.DecimalNumber
            // (2 by default).
            List<string> list = splitter.Split(line, true);
            if (((error = CheckAmount(list[(int)CheckAnalytique.Amount], ParamsFormat.DecimalNumber)) != null))
            {
                error = new Error(EnumErrors.ERROR, Resource.TooManyAnalyticalLine);
                error.InfoComp.Add(Resource.LineNumber, number.ToString());
                error.InfoComp.Add(Resource.Line, line);
                errors.Add(error);
            }

            profitCenterAxisCount++;

            return errors;
        }

        /// <summary>
        /// Checks one line and returns its errors; isImport is passed on to the date and
        /// closed-journal checks. Lines starting with '&gt;' go to the analytic check, lines
        /// starting with a digit get the field checks, and any other non-empty line returns no
        /// errors. An empty string must not be passed, because the first character is read
        /// directly.
        /// </summary>
        private Errors CheckStructLine(bool isImport, string line, int number, OpenBS documentSource)
        {
            Error error = null;
            Errors errors = new Errors();

            // 4 premiers catactère d'une ligne analytique = ">n°x" ou x = 1,2 ou 3.
            if (line.StartsWith(">"))
            {
                // An analytic line numbered 1 has no accounting line before it to attach to, so it
                // is a fatal error.
                if (number == 1)
                {
                    errors.Add(new Error(EnumErrors.FATAL_ERROR, Resource.LineInvalid));
                    return errors;
                }
                else
                {
                    // Any later analytic line is checked only against the count kept since the
                    // latest accounting line. Whether that accounting line was itself valid is not
                    // looked at here.
                    return CheckStructLineAnalytique(line, number);
                }
            }

            // 1er caractère d'une lignse comptable doit être un chiffre
            if (Char.IsNumber(line, 0))
            {
                // A new accounting line starts a fresh analytic allowance.
                profitCenterAxisCount = 0;

                List<string> list = splitter.Split(line, true);

                // A null split result is fatal for this line and skips every field check.
                if (list == null)
                {
                    error = new Error(EnumErrors.FATAL_ERROR, Resource.LineInvalid);
                    error.InfoComp.Add(Resource.LineNumber, number.ToString());
                    error.InfoComp.Add(Resource.Line, line);
                    errors.Add(error);
                    return errors;
                }

                DateTime dtLine = DateTime.MinValue;

                // The line-number field is checked first, and the later checks depend on it
                // passing.
                errors.Add(CheckLineNumber(list[0]));

                // Each later check runs only while no fatal error has been collected, so the first
                // fatal field hides those after it. Plain errors and warnings do not stop the
                // chain.
                if (errors.Fatal == 0)
                {
                    // The date must be six digits (day, month, two-digit year) or eight digits
                    // with a four-digit year. The closed-journal check at the end runs only if
                    // dtLine is not DateTime.MinValue.
                    errors.Add(HelperCheck.GetDate(list[(int)CheckLabel.Date], new string[] { "ddMMyy", "ddMMyyyy" }, out dtLine));
                }


                Journal journal = new Journal();

                if (errors.Fatal == 0)
                {
                    journal.Code = list[(int)CheckLabel.JournalCode];
                    errors.Add(CheckJournal(journal));
                }

                if (errors.Fatal == 0)
                {
                    // The date is checked against the journal built above, so the journal code has
                    // to be set before this call.
                    errors.Add(CheckDate(isImport, dtLine, journal, documentSource));
                }

                if (errors.Fatal == 0)
                {
                    Account account = new Account();

                    account.General = list[(int)CheckLabel.Account];

                    errors.Add(CheckAccount(account));
                }

                if (errors.Fatal == 0)
                {
                    errors.Add(CheckAutoPurpose(list[(int)CheckLabel.AutoPurpose]));
                }

                if (errors.Fatal == 0)
                {
                    errors.Add(CheckManualPurpose(list[(int)CheckLabel.ManuelPurpose]));
                }

                if (errors.Fatal == 0)
                {
                    errors.Add(CheckVoucherNumber(list[(int)CheckLabel.VoucherNumber]));
                }

                if (errors.Fatal == 0)
                {
                    errors.Add(CheckAmount(list[(int)CheckLabel.Amount], ParamsFormat.DecimalNumber));
                }

                if (errors.Fatal == 0)
                {
                    // The direction field must be "C" or "D".
                    errors.Add(CheckSens(list[(int)CheckLabel.Sens], "C", "D"));
                }

                // The due date is optional. Errors from parsing it are discarded, and CheckDueDate
                // compares it with the line date only when parsing gave a value other than
                // DateTime.MinValue.
                if (errors.Fatal == 0 && list.Count > (int)CheckLabel.DueDate)
                {
                    DateTime dt;
                    HelperCheck.GetDate(list[(int)CheckLabel.DueDate], new string[] { "ddMMyy", "ddMMyyyy" }, out dt);
                    if (errors.Fatal == 0 && DateTime.Compare(dt, DateTime.MinValue) != 0)
                    {
                        errors.Add(CheckDueDate(dt, dtLine));
                    }
                }


                // The optional currency code is checked with a length of 3.
                if (errors.Fatal == 0 && list.Count > (int)CheckLabel.Currency)
                {
                    errors.Add(CheckCurrency(list[(int)CheckLabel.Currency], 3));
                }

                // The closed-journal check needs both a parsed line date and the journal.
                if (errors.Fatal == 0 && dtLine != DateTime.MinValue)
                {
                    errors.Add(CheckClosedJournal(isImport, documentSource, journal, dtLine));
                }

            }

            // Errors that do not already record the line get the line number stored under the Line
            // key. Analytic errors and the null-split error already carry the full line text under
            // that key.
            foreach (Error er in errors)
            {
                if (!er.InfoComp.ContainsKey(Resource.Line))
                {
                    er.InfoComp.Add(Resource.Line, number.ToString());
                }
            }

            return errors;
        }

        /// <summary>
        /// Builds one exported accounting line from an entry line. If the account or journal has no
        /// joint, sLine holds a readable message instead, which the export check reports as an error.
        /// </summary>
        private void GetLineFromDocument(int lineNumber, Entry entry, EntryLine entryline,
        OpenBS documentSource, out string sLine)
        {
            decimal dec = 0;
            string currencyCode = "";
            char sens = '\0';

            // Looks up the account and journal mapped for this document through Folder.Format1To2.
            // The codes written out come from these mapped objects, not from the entry line.
            Account newAccount = documentSource.Data.AccountsJoints.Find(entryline.Account, documentSource.Folder.Format1To2);
            Journal newJournal = documentSource.Data.JournalsJoints.Find(entry.Journal, documentSource.Folder.Format1To2);

            if (newAccount == null)
            {
                sLine = string.Format(Resource.AccountJointNull, entryline.Account);
                return;
            }
            if (newJournal == null)
            {
                sLine = string.Format(Resource.JournalJointNull, entry.Journal.Code);
                return;
            }


            // The date is built from the entry's year and month and the line's day.
            DateTime dt = new DateTime(entry.Year, entry.Month, entryline.Day);


            // Fields are appended in CheckLabel order. The account field is the general code
            // followed directly by the auxiliary code. The extra comma after it leaves one empty
            // field at index 4 (AutoPurpose), so the purpose lands at index 5.
            sLine = lineNumber + ","; //1stchamps -> numero de ligne
            sLine += dt.ToString("ddMMyy") + ",";
            sLine += newJournal.Code + ",";
            sLine += newAccount.General + newAccount.Auxiliary + ",,"; //2 champs Auto inutilisés

            string manuelPurpose;
            string voucherNumber;

            // The purpose is converted according to ParamsFormat and cut to ManuelPurposeSize
            // (60). CutPurposeRight is set in the constructor, so TruncateRight is the default.
            manuelPurpose = entryline.Purpose;
            if (this.ParamsFormat.Ascii)
            {
                manuelPurpose = HelperProposal.ToASCII(manuelPurpose);
            }
            if (this.ParamsFormat.CapitalLetters)
            {
                manuelPurpose = HelperProposal.CapitalLetter(manuelPurpose);
            }
            if (this.ParamsFormat.CutPurposeRight)
            {
                manuelPurpose = HelperProposal.TruncateRight(manuelPurpose, ManuelPurposeSize);
            }
            else
            {
                manuelPurpose = HelperProposal.TruncateLeft(manuelPurpose, ManuelPurposeSize);
            }

            voucherNumber = entryline.VoucherNumber;
            if (this.ParamsFormat.Ascii)
            {
                voucherNumber = HelperProposal.ToASCII(voucherNumber);
            }
            if (this.ParamsFormat.CapitalLetters)
            {
                voucherNumber = HelperProposal.CapitalLetter(voucherNumber);
            }
            // The voucher is cut with TruncateLeft unless CutVoucherRight is set, which the
            // constructor leaves false. Its limit is VoucherNumberSize (15).
            if (!this.ParamsFormat.CutVoucherRight)
            {
                voucherNumber = HelperProposal.TruncateLeft(voucherNumber, VoucherNumberSize);
            }
            else
            {
                voucherNumber = HelperProposal.TruncateRight(voucherNumber, VoucherNumberSize);
            }

            // Purpose and voucher are both written in double quotes. Semicolons and double quotes
            // inside the purpose become spaces; the voucher is written as it is.
            sLine += "\"" + manuelPurpose.Replace(';', ' ').Replace('"', ' ') + "\",";
            sLine += "\"" + voucherNumber + "\",";


            // When a voucher-currency amount exists, it is written with the voucher currency code;
            // otherwise the host amount is written with the host code. A nonzero credit gives "C"
            // and the credit amount, and anything else gives the debit with "D". A line with both
            // sides at zero is therefore written as 0.00 with D.
            if (!entryline.VoucherCurrencyAmount.IsNull())
            {
                if (entryline.VoucherCurrencyAmount.Credit != 0)
                {
                    dec = entryline.VoucherCurrencyAmount.Credit;
                    sens = ((char)enSens.Credit).ToString().ToCharArray()[0];
                }
                else
                {
                    dec = entryline.VoucherCurrencyAmount.Debit;
                    sens = ((char)enSens.Debit).ToString().ToCharArray()[0];
                }
                currencyCode = entryline.VoucherCurrencyCode;
            }
            else
            {
                if (entryline.HostCurrencyAmount.Credit != 0)
                {
                    dec = entryline.HostCurrencyAmount.Credit;
                    sens = ((char)enSens.Credit).ToString().ToCharArray()[0];
                }
                else
                {
                    dec = entryline.HostCurrencyAmount.Debit;
                    sens = ((char)enSens.Debit).ToString().ToCharArray()[0];
                }
                currencyCode = entryline.HostCurrencyCode;
            }

            sLine += dec.ToString("F", Nfi) + ",";
            sLine += sens.ToString();

            // Only the first due date is written. With none, the field stays empty, which keeps
            // the currency at index 10.
            if (entryline.Dues != null && entryline.Dues.Count > 0)
            {
                sLine += "," + entryline.Dues[0].Date.ToString("ddMMyy");
            }
            else
            {
                sLine += ",";
            }

            // For a host-currency credit of 250.5 with no due date, the line ends with
            // ",250.50,C,," followed by the host currency code.
            sLine += "," + currencyCode;

        }

        public override Errors CheckForImport(string fileNameIn, OpenBS documentSource, object ctrl)
        {
            Errors errors = new Errors();

            errors.AddRange(base.CheckForImport(fileNameIn, documentSource, ctrl));

            if (errors.Fatal == 0)
            {
                string sLine;
                int iLigne = 1;
                // Opens the file with Encoding.Default, with byte-order-mark detection turned on.
                StreamReader reader = new StreamReader(fileNameIn, Encoding.Default, true);
                try
                {
                    while ((sLine = reader.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(sLine))
                        {
                            break;
                        }
                    }
                    // A file with no non-empty line gives a plain ERROR, not a fatal one, and
                    // checking stops.
                    if (sLine == null)
                    {
                        errors.Add(new Error(EnumErrors.ERROR, string.Format(Resource.FileEmpty, fileNameIn)));
                        return errors;
                    }

                    // With a header, the next content line is numbered 1. An analytic line there
                    // is therefore fatal, just as at the very top of a file without a header.
                    bool isH = CheckHeader(sLine, documentSource);

                    if (!isH)
                    {
                        errors.AddRange(CheckStructLine(true, sLine, iLigne, documentSource));
                        iLigne++;
                    }


                    // Progress is measured in bytes of the underlying stream. The reader buffers
                    // ahead, so the bar moves per buffer read rather than per line.
                    HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)(reader.BaseStream.Length));
                    while ((sLine = reader.ReadLine()) != null)
                    {
                        HelperProgress.SetValue(ctrl, (int)(reader.BaseStream.Position));
                        if (!String.IsNullOrEmpty(sLine))
                        {
                            errors.AddRange(CheckStructLine(true, sLine, iLigne, documentSource));
                        }
                        iLigne++;
                    }
                }
                finally
                {
                    if (reader != null) reader.Dispose();
                }
            }

            return errors;
        }

        /// <summary>
        /// Turns one accounting line into an EntryLine and appends it to the current Entry held in
        /// writting, switching entries when the journal, month or year changes. It relies on the
        /// line having passed CheckStructLine: fields are read by position without checks, and the
        /// line number goes through Int32.Parse.
        /// </summary>
        private void ImportLineComptable(string sLine, Errors listErrors,
            ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
        {
            List<string> words = this.splitter.Split(sLine, true);

            writtingLine = new EntryLine();
            writtingLine.FormatGuid = this.Guid;

            // The account and, further down, the journal are registered in the document with this
            // format's Guid.
            writtingLine.Account = documentSource.AddAccount(words[(int)CheckLabel.Account], "", this.Guid, "");
            writtingLine.Purpose = words[(int)CheckLabel.ManuelPurpose];
            writtingLine.VoucherNumber = words[(int)CheckLabel.VoucherNumber];


            if (this.ParamsFormat.Ascii)
            {
                writtingLine.Purpose = HelperProposal.ToASCII(writtingLine.Purpose);
                writtingLine.VoucherNumber = HelperProposal.ToASCII(writtingLine.VoucherNumber);
            }
            if (this.ParamsFormat.CapitalLetters)
            {
                writtingLine.Purpose = HelperProposal.CapitalLetter(writtingLine.Purpose);
                writtingLine.VoucherNumber = HelperProposal.CapitalLetter(writtingLine.VoucherNumber);
            }

            DateTime dt;

            HelperCheck.GetDate(words[(int)CheckLabel.Date], new string[] { "ddMMyy", "ddMMyyyy" }, out dt);
            writtingLine.Day = dt.Day;

            Amount mAmount = new Amount();
            // Any direction other than "C" is read as a debit.
            if (words[(int)CheckLabel.Sens] == "C")
            {
                mAmount.Credit = HelperCheck.ParseDecimal(words[(int)CheckLabel.Amount].Trim(), this.Nfi);
            }
            else
            {
                mAmount.Debit = HelperCheck.ParseDecimal(words[(int)CheckLabel.Amount].Trim(), this.Nfi);
            }

            // An empty currency field, or one equal to the folder currency, sets both host and
            // voucher to the same amount with the folder code. Any other code sets only the
            // voucher side and leaves the host amount unset here. Without the field, both sides
            // use the folder currency.
            if (words.Count > (int)CheckLabel.Currency)
            {
                if (words[(int)CheckLabel.Currency].Length == 0 || words[(int)CheckLabel.Currency].CompareTo(documentSource.getFolderCurrency()) == 0)
                {
                    writtingLine.HostCurrencyAmount = mAmount;
                    writtingLine.HostCurrencyCode = documentSource.getFolderCurrency();
                    writtingLine.VoucherCurrencyAmount = mAmount;
                    writtingLine.VoucherCurrencyCode =  documentSource.getFolderCurrency();
                }
                else
                {
                    writtingLine.VoucherCurrencyAmount = mAmount;
                    writtingLine.VoucherCurrencyCode = words[(int)CheckLabel.Currency];
                }
            }
            else
            {
                writtingLine.HostCurrencyAmount = mAmount;
                writtingLine.HostCurrencyCode = documentSource.getFolderCurrency();
                writtingLine.VoucherCurrencyAmount = mAmount;
                writtingLine.VoucherCurrencyCode = documentSource.getFolderCurrency();
            }

            // A due date is stored only when the field is non-empty and GetDate returns no error.
            // It takes the line's full amount.
            if (words.Count > (int)CheckLabel.DueDate)
            {
                if (words[(int)CheckLabel.DueDate].Length != 0)
                {
                    DateTime dueDate;
                    if (HelperCheck.GetDate(words[(int)CheckLabel.DueDate], new string[] { "ddMMyy", "ddMMyyyy" }, out dueDate) == null)
                        writtingLine.Dues.Add(new Due(dueDate, mAmount));

                }
            }


            writtingLine.LineNumber = Int32.Parse(words[(int)CheckLabel.LineNumber]);
            Journal journal = documentSource.AddJournal(words[(int)CheckLabel.JournalCode], this.Guid, "");

            // Consecutive lines for journal 01 in the same month go into one Entry. A line for
            // journal 02 or another month first passes the current Entry to AddEntry. It then
            // reuses the document's Entry for the new journal, month and year if GetEntry finds
            // one, or starts a new Entry. On the first line writting is null, so a new Entry is
            // made without a lookup.
            if (writting == null ||
                writting.Journal.Code.CompareTo(journal.Code) != 0 ||
                writting.Month != dt.Month ||
                writting.Year != dt.Year)
            {
                if (writting != null)
                {
                    documentSource.AddEntry(writting);
                }

                if (writting == null || ((writting = documentSource.GetEntry(dt.Month, dt.Year, journal.Code, this.Guid)) == null))
                {
                    writting = new Entry();
                    writting.FormatGuid = this.Guid;
                    writting.Journal = journal;
                    writting.Month = dt.Month;
                    writting.Year = dt.Year;
                }
            }
            writting.EntriesLines.Add(writtingLine);
        }

        /// <summary>
        /// Attaches one '&gt;' line to the last added line of the last added entry in the document;
        /// ImportLine makes that the accounting line read just before. For example,
        /// "&gt;2,ABC,40.00" after a credit line becomes a ProfitCenterLine on the axis registered
        /// from "2", with key "ABC", the parent's purpose as its name, and 40.00 as a credit.
        /// </summary>
        private void ImportLineAnalytique(string sLine, Errors listErrors,
            ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
        {
            List<string> words = this.splitter.Split(sLine, true);

            EntryLine entryLine = documentSource.Document.Entries.LastEntryAdd.EntriesLines.LastEntryLineAdd;

            ProfitCenterLine pcLine = new ProfitCenterLine()
            {
                ProfitCenterAxis = documentSource.AddProfitCenterAxis(words[0].TrimStart('>'), this.Guid)
            };

            pcLine.Key = words[1];

            pcLine.Name = entryLine.Purpose;

            // The side follows the parent line: its voucher amount when it has a voucher currency
            // code, otherwise its host amount. A nonzero credit there makes this a credit;
            // anything else makes it a debit.
            if (entryLine.VoucherCurrencyCode != String.Empty)
            {
                if (entryLine.VoucherCurrencyAmount.Credit != 0)
                {
                    pcLine.Amount.Credit = HelperCheck.ParseDecimal(words[2], this.Nfi);
                }
                else
                {
                    pcLine.Amount.Debit = HelperCheck.ParseDecimal(words[2], this.Nfi);
                }
            }
            else
            {
                if (entryLine.HostCurrencyAmount.Credit != 0)
                {
                    pcLine.Amount.Credit = HelperCheck.ParseDecimal(words[2], this.Nfi);
                }
                else
                {
                    pcLine.Amount.Debit = HelperCheck.ParseDecimal(words[2], this.Nfi);
                }
            }

            entryLine.ProfitCenterLines.Add(pcLine);
        }

        /// <summary>
        /// Sends '&gt;' lines to ImportLineAnalytique and lines starting with a digit to
        /// ImportLineComptable. After each accounting line it passes the current entry to AddEntry,
        /// so a following analytic line can find its parent through the document. Any other line is
        /// ignored.
        /// </summary>
        private void ImportLine(string sLine, Errors listErrors,
            ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
        {
            if (sLine.StartsWith(">"))
            {
                ImportLineAnalytique(sLine, listErrors, ref writting, ref writtingLine, documentSource);
            }
            // 1er caractère d'une lignse comptable doit être un chiffre
            else if (Char.IsNumber(sLine, 0))
            {
                ImportLineComptable(sLine, listErrors, ref writting, ref writtingLine, documentSource);
                //on importe que les écritures 
                documentSource.AddEntry(writting);
            }


        }

        /// <summary>
        /// Imports the file after the base import succeeds, keeping the current entry and line
        /// across calls to ImportLine. Blank lines are skipped, and the first content line is
        /// either the header or the first data line. After reading, CheckEntries runs on all
        /// entries with Folder.RedatingAN, but only if no fatal error came up.
        /// </summary>
        public override Errors Import(bool withCheck, OpenBS documentSource, string fileNameIn, object ctrl)
        {
            Errors errors = new Errors();

            errors.AddRange(base.Import(withCheck, documentSource, fileNameIn, ctrl));

            if (errors.Fatal == 0)
            {
                string sLine;

                StreamReader reader = new StreamReader(fileNameIn, Encoding.Default, true);
                try
                {
                    //dernière ecriture importer, initialiser à null
                    Entry writting = null;
                    EntryLine writtingLine = null;


                    while ((sLine = reader.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(sLine))
                        {
                            break;
                        }
                    }
                    if (sLine == null)
                    {
                        errors.Add(new Error(EnumErrors.ERROR, string.Format(Resource.FileEmpty, fileNameIn)));
                        return errors;
                    }

                    // The header flag is stored on the instance, but here it only decides whether
                    // the first line is imported.
                    isHeader = CheckHeader(sLine, documentSource);

                    if (!isHeader)
                    {
                        ImportLine(sLine, errors, ref writting, ref writtingLine, documentSource);
                    }

                    int iLigne = 0;
                    HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)(reader.BaseStream.Length));
                    while ((sLine = reader.ReadLine()) != null)
                    {
                        HelperProgress.SetValue(ctrl, (int)(reader.BaseStream.Position));
                        if (!String.IsNullOrEmpty(sLine))
                        {
                            ImportLine(sLine, errors, ref writting, ref writtingLine, documentSource);
                        }
                        iLigne++;
                    }
                }
                finally
                {
                    if (reader != null) reader.Dispose();
                }
            }

            if (errors.Fatal == 0)
            {
                errors.AddRange(CheckEntries(documentSource.Document.Entries, documentSource.Folder.RedatingAN));
            }


            return errors;
        }

        /// <summary>
        /// Builds each export line in memory and checks it with CheckStructLine, as if reading back
        /// the file Export would write. A first pass only counts entry lines, to size the progress
        /// bar.
        /// </summary>
        public override Errors CheckForExport(OpenBS documentSource, object ctrl)
        {
            Errors errors = new Errors();
            errors.AddRange(base.CheckForExport(documentSource, ctrl));
            if (errors.Fatal == 0)
            {
                string sLine = "";
                int iLigne = 1;
                Document document = documentSource.Document;
                int iProgressInit = 0;

                foreach (Entry entry in document.Entries)
                {
                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        ++iProgressInit;
                    }
                }
                BelvoTia.OpenBSBase.OBSTools.HelperProgress.Init(ctrl, BelvoTia.OpenBSResources.Resource.CheckForExportTo + " " + FormatName,
                    0, iProgressInit);
                iProgressInit = 0;

                foreach (Entry entry in document.Entries)
                {
                    foreach (EntryLine entryline in entry.EntriesLines)
                    {
                        // The counter goes from 0 to 1 before GetLineFromDocument, so exported
                        // line numbers start at 1. Analytic lines do not get a number.
                        BelvoTia.OpenBSBase.OBSTools.HelperProgress.SetValue(ctrl, iProgressInit++);

                        GetLineFromDocument(iProgressInit, entry, entryline, documentSource, out sLine);

                        // A line that is empty or does not start with a digit is the joint message
                        // from GetLineFromDocument, and it is reported as fatal with that text.
                        if (sLine.Length == 0 || !Char.IsNumber(sLine, 0))
                        {
                            errors.Add(new Error(EnumErrors.FATAL_ERROR, sLine));
                        }
                        // iLigne counts accounting and analytic lines alike, so it gives the file
                        // position after the header rather than the value of the first field.
                        errors.AddRange(CheckStructLine(false, sLine, iLigne++, documentSource));

                        //chercher les analytiques liés au écritures.

                        for (int ii = 0; ii < entryline.ProfitCenterLines.Count; ii++)
                        {
                            string analytic;

                            //Axe analytique
                            analytic = ">" + entryline.ProfitCenterLines[ii].ProfitCenterAxis;
                            //compte analytique
                            analytic += "," + entryline.ProfitCenterLines[ii].Key;
                            //Montant
                            if (entryline.ProfitCenterLines[ii].Amount.Debit != 0)
                            {
                                analytic += "," + entryline.ProfitCenterLines[ii].Amount.Debit.ToString("F", Nfi);
                            }
                            else
                            {
                                analytic += "," + entryline.ProfitCenterLines[ii].Amount.Credit.ToString("F", Nfi);
                            }

                            // Each analytic line is checked right after its parent. The count
                            // reset by the parent's check therefore limits analytic lines to
                            // ProfitCenterAxisMax per accounting line.
                            errors.AddRange(CheckStructLine(false, analytic, iLigne++, documentSource));

                        }

                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Writes the header, then each accounting line followed by its analytic lines, to
        /// fileNameOut. It then rewrites Comptes.txt beside Folder.OutputFile with this format's
        /// accounts.
        /// </summary>
        public override Errors Export(bool withCheck, OpenBS documentSource, string fileNameOut, object ctrl)
        {
            Errors errors = new Errors();
            errors.AddRange(base.Export(withCheck, documentSource, fileNameOut, ctrl));

            Error error = null;



            if (errors.Fatal == 0)
            {
                string sLine = "";
                Document document = documentSource.Document;
                //on sort la liste de tout les comptes analytique de toutes les écritures.
                using (StreamWriter sw = new StreamWriter(fileNameOut, false, Encoding.Default))
                {
                    // The header is always written, so the exported file starts with "###" even
                    // when ProductSource is empty.
                    sw.WriteLine("###" + documentSource.Folder.ProductSource);

                    int iProgressInit = 0;

                    foreach (Entry entry in document.Entries)
                    {
                        foreach (EntryLine entryLine in entry.EntriesLines)
                        {
                            ++iProgressInit;
                        }
                    }
                    BelvoTia.OpenBSBase.OBSTools.HelperProgress.Init(ctrl, BelvoTia.OpenBSResources.Resource.ExportTo + " " + FormatName,
                        0, iProgressInit);
                    iProgressInit = 0;

                    foreach (Entry entry in document.Entries)
                    {
                        foreach (EntryLine entryline in entry.EntriesLines)
                        {
                            BelvoTia.OpenBSBase.OBSTools.HelperProgress.SetValue(ctrl, iProgressInit++);

                            // Lines are written exactly as returned, including a joint message.
                            // That case is reported as an error by CheckForExport.
                            GetLineFromDocument(iProgressInit, entry, entryline, documentSource, out sLine);

                            sw.WriteLine(sLine);

                            for (int ii = 0; ii < entryline.ProfitCenterLines.Count; ii++)
                            {
                                string analytic;

                                //Axe analytique
                                analytic = ">" + entryline.ProfitCenterLines[ii].ProfitCenterAxis.FullName;
                                //compte analytique
                                analytic += "," + entryline.ProfitCenterLines[ii].Key;
                                //Montant
                                if (entryline.ProfitCenterLines[ii].Amount.Debit != 0)
                                {
                                    // Only the amount's magnitude is written: the debit if it is
                                    // nonzero, otherwise the credit. On import, the side is taken
                                    // from the parent line.
                                    analytic += "," + entryline.ProfitCenterLines[ii].Amount.Debit.ToString("F", Nfi);
                                }
                                else
                                {
                                    analytic += "," + entryline.ProfitCenterLines[ii].Amount.Credit.ToString("F", Nfi);
                                }

                                sw.WriteLine(analytic);
                            }

                        }
                    }
                }


                if (errors.Fatal == 0)
                {


                    FileStream fsTest = null;
                    // The account list goes into the directory of Folder.OutputFile, which need
                    // not be the directory of fileNameOut.
                    string sRep = System.IO.Path.GetDirectoryName(documentSource.Folder.OutputFile);
                    sRep = Path.Combine(sRep, "Comptes.txt");
                    String sLine1 = "";
                    String sLine2 = "";

                    // Opening the file for writing tests access first. On failure, an ERROR naming
                    // the file and the exception message is returned, and the finally block closes
                    // the test stream in either case. OpenOrCreate may create an empty file before
                    // the real write.
                    try
                    {
                        // Try to open file in asked mode
                        fsTest = File.Open(sRep, FileMode.OpenOrCreate, FileAccess.Write);
                    }

                    catch (Exception ex)
                    {

                        error = new Error(EnumErrors.ERROR, Resource.FileWriteAccessError);
                        error.InfoComp.Add(Resource.File, "\"" + sRep + "\"");
                        error.InfoComp.Add(Resource.Error, ex.Message);
                        errors.Add(error);
                        return errors;
                    }

                    finally
                    {
                        if (fsTest != null)
                        {
                            fsTest.Close();
                        }
                    }

                    if (errors.Fatal == 0)
                    {
                        // The second open replaces any existing content, since append is false.
                        using (StreamWriter writer = new StreamWriter(sRep, false, Encoding.Default))
                        {
                            sLine = "";
                            sLine1 = "";
                            sLine2 = "";
                            foreach (Account acc in documentSource.Data.Accounts)
                            {
                                // Only accounts whose FormatGuid matches this format are written.
                                if(acc.FormatGuid == this.Guid)
                                {
                                sLine = acc.General;
                                sLine += ",";

                                // Each row is the general code, then the full name with commas
                                // turned into spaces, then eight more commas for empty fields. For
                                // example, "401000" named "Misc, supplies" gives "401000,Misc
                                // supplies,,,,,,,,".
                                sLine1 = acc.FullName;
                                sLine1 = sLine1.Replace(",", " ");
                                sLine += sLine1;
                                sLine += ",,,,,,,,";

                                writer.WriteLine(sLine);
                                }
                            }
                        }
                    }

                }
            }
            return errors;
        }

        /// <summary>
        /// Adds a WARNING to the base account check when the general code does not start with a
        /// digit; it is returned only if the base check found nothing. As a warning, it does not
        /// stop the fatal-only chain in CheckStructLine.
        /// </summary>
        public override Error CheckAccount(Account account)
        {
            Error error = base.CheckAccount(account);

            if (error == null && account.General.Length > 0)
            {
                if (!HelperProposal.IsNumber(account.General[0]))
                {
                    error = new Error(EnumErrors.WARNING, Resource.AccountInvalid);
                    error.InfoComp.Add(Resource.AccountGeneral, account.General);
                    error.InfoComp.Add(Resource.AccountAuxilaire, account.Auxiliary);
                    return error;
                }

            }
            return error;
        }

        /// <summary>
        /// Factory that returns a fresh instance, each with its own splitter and analytic counter.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatImportV3AvecEntete();
        }
    }
}
