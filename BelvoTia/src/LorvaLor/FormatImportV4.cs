/*
 * Reads and writes journal entries as comma-separated text. An optional first line starting with
 * "###" carries the source product name. Each accounting line holds positional fields, and a line
 * starting with ">" holds an analytic split for the accounting line above it. CheckForImport and
 * Import both skip leading blank lines, handle the header, then pass each non-empty line to
 * CheckStructLine or ImportLine, which branch on the ">" prefix. CheckForExport and Export walk
 * every entry line, build its text with GetLineFromDocument and follow it with one ">" line per
 * profit-center line; the splitter and the analytic counter are instance state shared across those
 * calls.
 */
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// The attribute's value is the same one the constructor assigns to Guid, so the type's COM
    /// identity and the format identifier stamped on imported entries and lines agree.
    /// </summary>
    [System.Runtime.InteropServices.Guid("9e6d3351-b14e-4ae1-b6fd-d3070b68e55a")]
    class FormatImportV4 : FormatRS
    {
        /// <summary>
        /// Each value is the zero-based position of a field in an accounting line after splitting,
        /// so reordering or inserting a member shifts every column the checks and the importer
        /// read.
        /// </summary>
        private enum CheckLabel
        {
            LineNumber,
            Date,
            JournalCode,
            Account,
            AccountAuxilaire,
            AutoPurpose,
            ManuelPurpose,
            VoucherNumber,
            Amount,
            Sens,
            DueDate,
            VatType,
            Currency
        }

        /// <summary>
        /// Field positions of an analytic line after splitting: axis at 0, key at 1, amount at 2.
        /// </summary>
        private enum CheckAnalytique
        {
            ProfitCenterAxis,
            Key,
            Amount
        }

        /// <summary>
        /// The underlying values are the literal characters written to the file, so casting back to
        /// char yields 'D' or 'C' for the direction column.
        /// </summary>
        enum enSens { Debit = 'D', Credit = 'C' };
        enum enValidFormat { Account, Journal };
        /// <summary>
        /// One splitter instance is configured once in the constructor and reused for every line in
        /// all passes.
        /// </summary>
        private GetFieldsFromLine splitter;

        /// <summary>
        /// Counts analytic lines seen since the last accounting line during a check pass;
        /// CheckStructLine resets it to zero on each accounting line and CheckStructLineAnalytique
        /// increments it.
        /// </summary>
        int profitCenterAxisCount;

        /// <summary>
        /// Le constructeur de la classe
        /// </summary>
        public FormatImportV4()
        {
            // Must match the class attribute; this value is copied into FormatGuid of every
            // imported entry and entry line and passed to AddAccount, AddJournal and GetEntry.
            Guid = new Guid("9e6d3351-b14e-4ae1-b6fd-d3070b68e55a");
            FormatVersion = "1.0.0";

            FormatName = "PRIVIVAN V4";
            FormatHelpName = "EBPV4";
            Logiciel = "PRIVIVAN V4";
            LogicielVersion = "V10.0";
            IsActive = false;

            /* Les paramêtres de la fenêtre générale */
            AmountSizeMax = 12;

            /* Les paramêtres de la fenêtre analytique */
            ProfitCenterAxisMax = 3;
            // An en-US number format fixes '.' as the decimal separator for both parsing and the
            // "F" formatting of amounts, whatever the machine culture is; 1234.5 is written as
            // 1234.50.
            Nfi = new CultureInfo("en-US", false).NumberFormat;

            /* Les paramêtres du moduleImportExport BS */
            FileExtensionImport = "txt";
            FileExtensionExport = "txt";

            // Limits the base class is expected to validate against: account 1 to 15 characters,
            // journal code 2 to 4, purpose cut to 40 and voucher number to 15 on export.
            DecimalNumberMax = 3;
            DecimalNumberMin = 2;
            ProfitCenterAxisSizeMax = 15;
            ProfitCenterAxisSizeMin = 6;
            AuxiliarieSizeMax = 10;
            AuxiliarieSizeMin = 0;
            IsAuxilaire = true;
            IsCentralizator = true;
            IsFixedAuxiliary = true;
            IsFixedGeneral = true;
            IsFixedProfitCenterAxis = true;
            IsProfitCenter = true;
            IsAccountingYear = true;
            IsFolderNumber = true;
            AccountSizeMax = 15;
            AccountSizeMin = 1;
            JournalCodeSizeMax = 4;
            JournalCodeSizeMin = 2;
            VoucherNumberSize = 15;
            ManuelPurposeSize = 40;
            IsMultiDevise = true;
            AccountTypeString = HelperCheck.TypeString.AlphaNumAlpha;
            JournalCodeTypeString = HelperCheck.TypeString.AlphaNumAlpha;
            IsDecimalSeparator = false;

            /* Les valeurs par défauts dans le paramêtre est réinitialisé */
            ParamsFormat.Centralizator = false;
            // These lines reset user-adjustable parameters to this format's defaults, unlike the
            // fixed capability limits set above.
            ParamsFormat.Auxiliary = false;
            ParamsFormat.AuxiliaryLength = 10;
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
            // Two centralizer mappings are registered by default, each pairing a one-letter code
            // with an account prefix.
            ParamsFormat.Centralizators.Add(new Centralizator("C", "411"));
            ParamsFormat.Centralizators.Add(new Centralizator("F", "401"));
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Dot;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Dot;

            // Fields are split on commas, and '"' is registered as a special character so quoted
            // purpose and voucher text can be handled by the splitter; export strips '"' from the
            // purpose for that reason.
            splitter = new GetFieldsFromLine();
            splitter.IsFixed = false;
            splitter.SpecialChars.Add('"');
            splitter.SplitChars = ",";
        }

        /// <summary>
        /// Returns true for any line starting with "###", so the caller skips it as data; the text
        /// after the marker becomes the product source, and a bare "###" leaves ProductSource
        /// unchanged. Export writes the same marker, so the value round-trips.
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
        /// Only the amount column of an analytic line is validated. The counter check comes first,
        /// so with ProfitCenterAxisMax at 3 the fourth consecutive "&gt;" line gets
        /// TooManyAnalyticalLine and is not split or counted.
        /// </summary>
        private Errors CheckStructLineAnalytique(string line, int number)
        {
            Errors listErrors = new Errors();
            Error error = null;

            if (profitCenterAxisCount >= ProfitCenterAxisMax)
            {
                error = new Error(EnumErrors.TooManyAnalyticalLine, Resource.TooManyAnalyticalLine);
                error.InfoComp.Add(Resource.LineNumber, number.ToString());
                error.InfoComp.Add(Resource.Line, line);
                listErrors.Add(error);
                return listErrors;
            }

            List<string> fldLine = splitter.Split(line, true);

            // The amount must respect the parameterised number of decimals, the same rule applied
            // to accounting-line amounts.
            if ((error = CheckAmount(fldLine[(int)CheckAnalytique.Amount], ParamsFormat.DecimalNumber)) != null)
            {
                error.InfoComp.Add(Resource.LineNumber, number.ToString());
                error.InfoComp.Add(Resource.Line, line);
                listErrors.Add(error);
            }
            // Incremented even when the amount failed, so a bad line still uses up one of the
            // allowed slots.
            profitCenterAxisCount++;
            return listErrors;
        }

        /// <summary>
        /// Validates one line and returns every error found, each tagged with the line. Analytic
        /// lines go to CheckStructLineAnalytique; any other line resets the analytic counter, so
        /// the "&gt;" lines after it are counted afresh. isImport is passed through to the date and
        /// closed-journal checks.
        /// </summary>
        private Errors CheckStructLine(bool isImport, string line, int number, OpenBS documentSource)
        {
            Error error = null;
            Errors listErrors = new Errors();

            if (line.StartsWith(">"))
            {
                // A ">" line numbered zero has no preceding accounting line to attach to and is
                // rejected outright; the callers shown start numbering at 1.
                if (number == 0)
                {
                    listErrors.Add(new Error(EnumErrors.InvalidLine, Resource.LineInvalid));
                    return listErrors;
                }
                else
                    return CheckStructLineAnalytique(line, number);
            }
            profitCenterAxisCount = 0;

            List<string> fldLine = splitter.Split(line, true);
            // A null split result means the line could not be broken into fields; nothing else is
            // checked for it.
            if (fldLine == null)
            {
                error = new Error(EnumErrors.InvalidLine, Resource.LineInvalid);
                error.InfoComp.Add(Resource.LineNumber, number.ToString());
                error.InfoComp.Add(Resource.Line, line);
                listErrors.Add(error);
                return listErrors;
            }
            DateTime dtEcr = DateTime.MinValue;

            // From here each check runs only while no fatal error has been recorded, so the first
            // fatal field stops the chain and later fields are not checked against a broken line.
            listErrors.Add(CheckLineNumber(fldLine[(int)CheckLabel.LineNumber]));

            // The journal is created outside the guarded block because CheckDate and
            // CheckClosedJournal below also need it.
            Journal journalNo = new Journal();
            if (listErrors.Fatal == 0)
            {
                journalNo.Code = fldLine[(int)CheckLabel.JournalCode];
                listErrors.Add(CheckJournal(journalNo));
            }

            // The entry date accepts six or eight digits; dtEcr stays DateTime.MinValue if this
            // block is skipped, and both later date checks depend on it.
            if (listErrors.Fatal == 0)
                listErrors.Add(BelvoTia.OpenBSBase.OBSTools.HelperCheck.GetDate(fldLine[(int)CheckLabel.Date], new string[] { "ddMMyy", "ddMMyyyy" }, out dtEcr));

            if (listErrors.Fatal == 0)
                listErrors.Add(CheckDate(isImport, dtEcr, journalNo, documentSource));

            if (listErrors.Fatal == 0)
            {
                Account Compte = new Account();

                Compte.General = fldLine[(int)CheckLabel.Account];
                listErrors.Add(CheckAccount(Compte));
            }

            if (listErrors.Fatal == 0)
                listErrors.Add(CheckAutoPurpose(fldLine[(int)CheckLabel.AutoPurpose]));

            if (listErrors.Fatal == 0)
                listErrors.Add(CheckManualPurpose(fldLine[(int)CheckLabel.ManuelPurpose]));

            if (listErrors.Fatal == 0)
                listErrors.Add(CheckVoucherNumber(fldLine[(int)CheckLabel.VoucherNumber]));

            if (listErrors.Fatal == 0)
                listErrors.Add(CheckAmount(fldLine[(int)CheckLabel.Amount], ParamsFormat.DecimalNumber));

            if (listErrors.Fatal == 0)
                listErrors.Add(CheckSens(fldLine[(int)CheckLabel.Sens]));

            // The due date column is optional: the check runs only when the split line reaches it.
            // A parse error is reported only for a non-empty field, and CheckDueDate runs only
            // when a date other than DateTime.MinValue came back.
            if (listErrors.Fatal == 0 && (int)CheckLabel.DueDate < fldLine.Count)
            {
                DateTime dtEcheance = DateTime.MinValue;
                Error dueDateError = BelvoTia.OpenBSBase.OBSTools.HelperCheck.GetDate(fldLine[(int)CheckLabel.DueDate], new string[] { "ddMMyy", "ddMMyyyy" }, out dtEcheance);
                if (fldLine[(int)CheckLabel.DueDate].Length != 0)
                    listErrors.Add(dueDateError);

                if (listErrors.Fatal == 0 && DateTime.Compare(dtEcheance, DateTime.MinValue) != 0)
                    listErrors.Add(CheckDueDate(dtEcheance, dtEcr));
            }
            // The currency column is likewise optional and checked only when present.
            if (listErrors.Fatal == 0 && (int)CheckLabel.Currency < fldLine.Count)
                listErrors.Add(CheckCurrency(fldLine[(int)CheckLabel.Currency]));

            if (listErrors.Fatal == 0)
                listErrors.Add(CheckClosedJournal(isImport, documentSource, journalNo, dtEcr));

            // Errors that do not carry the line yet get the line number under the Line key; errors
            // from CheckStructLineAnalytique and the split failure already hold the full text
            // there and are left as they are.
            foreach (Error err in listErrors)
                if (!err.InfoComp.ContainsKey(Resource.Line))
                    err.InfoComp.Add(Resource.Line, number.ToString());

            return listErrors;
        }

        /// <summary>
        /// Builds the text of one accounting line for export or export checking, using the joint
        /// account and journal found for the folder's Format1To2 mapping. If either lookup fails,
        /// sLine holds the formatted resource message instead of a record and the method returns
        /// early.
        /// </summary>
        private void GetLineFromDocument(int lineNumber, Entry entry, EntryLine entryline, OpenBS documentSource, out string sLine)
        {
            decimal montant = 0;
            string devise = "";
            char sens = '\0';

            Account compteJointNo = documentSource.Data.AccountsJoints.Find(entryline.Account, documentSource.Folder.Format1To2);
            Journal journalJointNo = documentSource.Data.JournalsJoints.Find(entry.Journal, documentSource.Folder.Format1To2);
            if (compteJointNo == null)
            {
                sLine = String.Format(Resource.AccountJointNull, entryline.Account);
                return;
            }
            if (journalJointNo == null)
            {
                sLine = String.Format(Resource.JournalJointNull, entry.Journal.Code);
                return;
            }

            // Entry year and month combine with the line's day, and only the last two digits of
            // the year reach the file through "ddMMyy".
            DateTime dtEcr = new DateTime(entry.Year, entry.Month, entryline.Day);
            sLine = lineNumber + ",";
            sLine = sLine + dtEcr.ToString("ddMMyy") + ",";
            sLine = sLine + journalJointNo.Code + ",";
            sLine = sLine + compteJointNo.General + ",";
            // The extra comma leaves the automatic-purpose column empty, so the manual purpose
            // lands at its own column.
            sLine = sLine + compteJointNo.Auxiliary + ",,";

            //Retraitement de la zone pour éliminer les caractères indésirables
            string strMot = entryline.Purpose;
            // The purpose is converted to ASCII and upper case when those options are set, then
            // cut to ManuelPurposeSize (40) from the side CutPurposeRight selects.
            if (ParamsFormat.Ascii)
                strMot = HelperProposal.ToASCII(strMot);
            if (ParamsFormat.CapitalLetters)
                strMot = HelperProposal.CapitalLetter(strMot);
            string strMotSortie;
            if (ParamsFormat.CutPurposeRight)
                strMotSortie = HelperProposal.TruncateRight(strMot, ManuelPurposeSize);
            else
                strMotSortie = HelperProposal.TruncateLeft(strMot, ManuelPurposeSize);

            // The voucher number gets the same treatment but is cut to VoucherNumberSize (15), and
            // with CutVoucherRight false by default TruncateLeft is used.
            string strMot2 = entryline.VoucherNumber;
            if (ParamsFormat.Ascii)
                strMot2 = HelperProposal.ToASCII(strMot2);
            if (ParamsFormat.CapitalLetters)
                strMot2 = HelperProposal.CapitalLetter(strMot2);
            string strMotSortie2;
            if (!ParamsFormat.CutVoucherRight)
                strMotSortie2 = HelperProposal.TruncateLeft(strMot2, VoucherNumberSize);
            else
                strMotSortie2 = HelperProposal.TruncateRight(strMot2, VoucherNumberSize);


            // Semicolons and double quotes in the purpose become spaces, since '"' is the quote
            // character the splitter handles when the file is read back.
            sLine = sLine + "\"" + strMotSortie.Replace(';', ' ').Replace('"', ' ') + "\",";
            sLine = sLine + "\"" + strMotSortie2 + "\",";

            // The voucher-currency amount takes precedence when it is set, otherwise the
            // host-currency one is used. A non-zero credit gives direction C; anything else is
            // written as the debit with D, so a line with both sides zero exports as 0.00 and D.
            if (!entryline.VoucherCurrencyAmount.IsNull())
            {
                if (entryline.VoucherCurrencyAmount.Credit != 0)
                {
                    montant = entryline.VoucherCurrencyAmount.Credit;
                    sens = ((char)enSens.Credit);
                }
                else
                {
                    montant = entryline.VoucherCurrencyAmount.Debit;
                    sens = ((char)enSens.Debit);
                }
                devise = entryline.VoucherCurrencyCode;
            }
            else
            {
                if (entryline.HostCurrencyAmount.Credit != 0)
                {
                    montant = entryline.HostCurrencyAmount.Credit;
                    sens = ((char)enSens.Credit);
                }
                else
                {
                    montant = entryline.HostCurrencyAmount.Debit;
                    sens = ((char)enSens.Debit);
                }
                devise = entryline.HostCurrencyCode;
            }

            sLine = sLine + montant.ToString("F", Nfi) + ",";
            sLine = sLine + sens;
                        
            // Only the first due date is exported; with none the column stays empty but its comma
            // is kept so the currency stays in the last column.
            if (entryline.Dues != null && entryline.Dues.Count > 0)
                sLine = sLine + "," + entryline.Dues[0].Date.ToString("ddMMyy");
            else
                sLine = sLine + ",";

            sLine = sLine + "," + devise;

        }

        /// <summary>
        /// Runs the base checks first and stops there on any fatal error. Leading blank lines are
        /// skipped without being counted, the first non-empty line is treated as header or data,
        /// and every later line, blank or not, advances lineNumber so reported numbers follow the
        /// file from the first data line.
        /// </summary>
        public override Errors CheckForImport(string fileNameIn, OpenBS documentSource, object ctrl)
        {
            Errors listErrorsImp = new Errors();

            listErrorsImp.AddRange(base.CheckForImport(fileNameIn, documentSource, ctrl));
            if (listErrorsImp.Fatal == 0)
            {
                string sLine;
                int lineNumber = 1;
                using (StreamReader fluxIn = new StreamReader(fileNameIn, Encoding.Default, true))
                {
                    while ((sLine = fluxIn.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(sLine))
                            break;
                    }

                    // Reaching end of file while skipping blanks means there is no content at all.
                    if (sLine == null)
                    {
                        listErrorsImp.Add(new Error(EnumErrors.FileWithNoData, String.Format(Resource.FileEmpty, fileNameIn)));
                        return listErrorsImp;
                    }

                    bool hasHeader = CheckHeader(sLine, documentSource);
                    if (!hasHeader)
                    {
                        listErrorsImp.AddRange(CheckStructLine(true, sLine, lineNumber, documentSource));
                        lineNumber++;
                    }

                    // Progress is scaled to the file's byte length and fed from the underlying
                    // stream's position.
                    HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)fluxIn.BaseStream.Length);
                    while ((sLine = fluxIn.ReadLine()) != null)
                    {
                        HelperProgress.SetValue(ctrl, (int)fluxIn.BaseStream.Position);
                        if (!string.IsNullOrEmpty(sLine))
                            listErrorsImp.AddRange(CheckStructLine(true, sLine, lineNumber, documentSource));
                        lineNumber++;
                    }
                }
            }
            return listErrorsImp;
        }

        /// <summary>
        /// Turns one accounting line into a new EntryLine and attaches it to the current Entry,
        /// passed by ref. Lines are grouped by journal, month and year: when any of them changes,
        /// the previous entry is handed to AddEntry and another one is taken or created.
        /// </summary>
        private void ImportLineComptable(string sLine, Errors listErrors, ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
        {
            List<string> fldLine = splitter.Split(sLine, true);

            writtingLine = new EntryLine();
            writtingLine.FormatGuid = Guid;
            // The account is registered or looked up in the document from the general and
            // auxiliary columns, tagged with this format's Guid.
            writtingLine.Account = documentSource.AddAccount(fldLine[(int)CheckLabel.Account], fldLine[(int)CheckLabel.AccountAuxilaire], Guid, "");
            writtingLine.Purpose = fldLine[(int)CheckLabel.ManuelPurpose];
            writtingLine.VoucherNumber = fldLine[(int)CheckLabel.VoucherNumber];
            if (ParamsFormat.Ascii)
            {
                writtingLine.Purpose = HelperProposal.ToASCII(writtingLine.Purpose);
                writtingLine.VoucherNumber = HelperProposal.ToASCII(writtingLine.VoucherNumber);
            }
            if (ParamsFormat.CapitalLetters)
            {
                writtingLine.Purpose = HelperProposal.CapitalLetter(writtingLine.Purpose);
                writtingLine.VoucherNumber = HelperProposal.CapitalLetter(writtingLine.VoucherNumber);
            }
            // The day is the first two characters of the date field, which holds for both the six-
            // and eight-digit forms; "150324" gives day 15.
            writtingLine.Day = Int32.Parse(fldLine[(int)CheckLabel.Date].Substring(0, 2));

            Amount Montant = new Amount();
            // Only an exact "C" makes a credit; any other direction value is taken as a debit.
            if (fldLine[(int)CheckLabel.Sens] == "C")
                Montant.Credit = HelperCheck.ParseDecimal(fldLine[(int)CheckLabel.Amount].Trim(), Nfi);
            else
                Montant.Debit = HelperCheck.ParseDecimal(fldLine[(int)CheckLabel.Amount].Trim(), Nfi);
            // An empty currency column, or one equal to the folder currency, fills both host and
            // voucher amounts with the folder currency. A different code fills only the voucher
            // side and leaves the host amount unset. A line without the column is treated as
            // folder currency.
            if (fldLine.Count > (int)CheckLabel.Currency)
            {
                if (fldLine[(int)CheckLabel.Currency].Length == 0 || fldLine[(int)CheckLabel.Currency].CompareTo(documentSource.getFolderCurrency()) == 0)
                {
                    writtingLine.HostCurrencyAmount = Montant;
                    writtingLine.HostCurrencyCode = documentSource.getFolderCurrency();
                    writtingLine.VoucherCurrencyAmount = Montant;
                    writtingLine.VoucherCurrencyCode = documentSource.getFolderCurrency();
                }
                else
                {
                    writtingLine.VoucherCurrencyAmount = Montant;
                    writtingLine.VoucherCurrencyCode = fldLine[(int)CheckLabel.Currency];
                }
            }
            else
            {
                writtingLine.HostCurrencyAmount = Montant;
                writtingLine.HostCurrencyCode = documentSource.getFolderCurrency();
                writtingLine.VoucherCurrencyAmount = Montant;
                writtingLine.VoucherCurrencyCode = documentSource.getFolderCurrency();
            }

            // The due date field is parsed by position, day then month, with an eight-character
            // value giving the year from positions 4 to 7 and a shorter one giving 2000 plus two
            // digits. "300424" becomes 30 April 2024 and "30042024" the same date; the due amount
            // is the line amount.
            if (fldLine.Count > (int)CheckLabel.DueDate && fldLine[(int)CheckLabel.DueDate].Length != 0)
                writtingLine.Dues.Add(new Due(new DateTime((fldLine[(int)CheckLabel.DueDate].Length == 8 ? Int32.Parse(fldLine[(int)CheckLabel.DueDate].Substring(4, 4)) : 2000 + Int32.Parse(fldLine[(int)CheckLabel.DueDate].Substring(4, 2))), Int32.Parse(fldLine[(int)CheckLabel.DueDate].Substring(2, 2)), Int32.Parse(fldLine[(int)CheckLabel.DueDate].Substring(0, 2))), Montant));

            writtingLine.LineNumber = Int32.Parse(fldLine[(int)CheckLabel.LineNumber]);

            Journal directJournal = documentSource.AddJournal(fldLine[(int)CheckLabel.JournalCode], Guid, "");
            // Year is taken as the last two characters of the date field, so both "150324" and
            // "15032024" give month 3 and year 24, and grouping compares those values.
            if (writting == null || writting.Journal.Code.CompareTo(directJournal.Code) != 0 || writting.Month != Int32.Parse(fldLine[(int)CheckLabel.Date].Substring(2, 2)) || writting.Year != Int32.Parse(fldLine[(int)CheckLabel.Date].Substring(fldLine[(int)CheckLabel.Date].Length - 2)))
            {
                if (writting != null)
                    documentSource.AddEntry(writting);
                // On the very first line writting is null, so the lookup is skipped and a new
                // entry is always created. Later, GetEntry is tried first so lines of a period and
                // journal seen earlier rejoin their existing entry.
                if (writting == null || ((writting = documentSource.GetEntry(Int32.Parse(fldLine[(int)CheckLabel.Date].Substring(2, 2)), Int32.Parse(fldLine[(int)CheckLabel.Date].Substring(fldLine[(int)CheckLabel.Date].Length - 2)), directJournal.Code, Guid)) == null))
                {
                    writting = new Entry();
                    writting.FormatGuid = Guid;
                    writting.Journal = directJournal;
                    writting.Month = Int32.Parse(fldLine[(int)CheckLabel.Date].Substring(2, 2));
                    writting.Year = Int32.Parse(fldLine[(int)CheckLabel.Date].Substring(fldLine[(int)CheckLabel.Date].Length - 2));
                }
            }
            writting.EntriesLines.Add(writtingLine);
        }

        /// <summary>
        /// Adds a profit-center split to the entry line most recently added to the document, so it
        /// relies on the accounting line above having been registered through AddEntry before this
        /// runs.
        /// </summary>
        private void ImportLineAnalytique(string sLine, Errors listErrors, ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
        {
            List<string> fldLine = splitter.Split(sLine, true);

            EntryLine lastWrittingLine = documentSource.Document.Entries.LastEntryAdd.EntriesLines.LastEntryLineAdd;

            ProfitCenterLine pcLine = new ProfitCenterLine();
            pcLine.ProfitCenterAxis = documentSource.AddProfitCenterAxis(fldLine[(int)CheckAnalytique.ProfitCenterAxis], Guid);
            pcLine.Key = fldLine[(int)CheckAnalytique.Key];
            // The split takes the parent line's purpose as its name.
            pcLine.Name = lastWrittingLine.Purpose;
            // The split's direction copies the parent line's: the voucher-currency amount is
            // consulted when the line has a voucher currency code, else the host amount. A
            // non-zero credit there makes the split a credit, otherwise it is a debit.
            if (lastWrittingLine.VoucherCurrencyCode != string.Empty)
            {
                if (lastWrittingLine.VoucherCurrencyAmount.Credit != 0)
                    pcLine.Amount.Credit = HelperCheck.ParseDecimal(fldLine[(int)CheckAnalytique.Amount], Nfi);
                else
                    pcLine.Amount.Debit = HelperCheck.ParseDecimal(fldLine[(int)CheckAnalytique.Amount], Nfi);
            }
            else
            {
                if (lastWrittingLine.HostCurrencyAmount.Credit != 0)
                    pcLine.Amount.Credit = HelperCheck.ParseDecimal(fldLine[(int)CheckAnalytique.Amount], Nfi);
                else
                    pcLine.Amount.Debit = HelperCheck.ParseDecimal(fldLine[(int)CheckAnalytique.Amount], Nfi);
            }
            lastWrittingLine.ProfitCenterLines.Add(pcLine);
        }

        /// <summary>
        /// Dispatches on the "&gt;" prefix. After each accounting line its entry is passed to
        /// AddEntry at once, before any analytic line that follows is read.
        /// </summary>
        private void ImportLine(string sLine, Errors listErrors, ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
        {
            if (sLine.StartsWith(">"))
            {
                ImportLineAnalytique(sLine, listErrors, ref writting, ref writtingLine, documentSource);
                return;
            }

            ImportLineComptable(sLine, listErrors, ref writting, ref writtingLine, documentSource);
            documentSource.AddEntry(writting);
        }

        /// <summary>
        /// Mirrors CheckForImport's reading order: base import, skip leading blanks, optional
        /// header, then every non-empty line. The current entry and line are carried across calls
        /// by ref, and CheckEntries runs on the whole document only when no fatal error occurred.
        /// </summary>
        public override Errors Import(bool withCheck, OpenBS documentSource, string fileNameIn, object ctrl)
        {
            Errors listErrors = new Errors();
            listErrors.AddRange(base.Import(withCheck, documentSource, fileNameIn, ctrl));
            if (listErrors.Fatal == 0)
            {
                string sLine;
                using (StreamReader fluxIn = new StreamReader(fileNameIn, Encoding.Default, true))
                {
                    Entry writting = null;
                    EntryLine writtingLine = null;
                    while ((sLine = fluxIn.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(sLine))
                            break;
                    }

                    if (sLine == null)
                    {
                        listErrors.Add(new Error(EnumErrors.FileWithNoData, String.Format(Resource.FileEmpty, fileNameIn)));
                        return listErrors;
                    }

                    bool hasHeader = CheckHeader(sLine, documentSource);
                    if (!hasHeader)
                        ImportLine(sLine, listErrors, ref writting, ref writtingLine, documentSource);

                    HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)fluxIn.BaseStream.Length);
                    while ((sLine = fluxIn.ReadLine()) != null)
                    {
                        HelperProgress.SetValue(ctrl, (int)fluxIn.BaseStream.Position);
                        if (!string.IsNullOrEmpty(sLine))
                            ImportLine(sLine, listErrors, ref writting, ref writtingLine, documentSource);
                    }
                    // The entry still held when the file ends is registered here as well.
                    documentSource.AddEntry(writting);
                }
            }

            if (listErrors.Fatal == 0)
                listErrors.AddRange(CheckEntries(documentSource.Document.Entries, documentSource.Folder.RedatingAN));
            return listErrors;
        }

        /// <summary>
        /// Rebuilds every line exactly as Export would and validates it with isImport false, so
        /// problems surface before a file is written. Progress is sized by the total number of
        /// entry lines across all entries.
        /// </summary>
        public override Errors CheckForExport(OpenBS documentSource, object ctrl)
        {
            Errors listErrors = new Errors();
            listErrors.AddRange(base.CheckForExport(documentSource, ctrl));

            if (listErrors.Fatal == 0)
            {
                string sLine = "";
                int lineNumber = 1;

                Document document = documentSource.Document;

                int progressCount = 0;
                foreach (Entry entry in document.Entries)
                    progressCount += entry.EntriesLines.Count;

                HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, progressCount);
                progressCount = 0;

                foreach (Entry entry in document.Entries)
                    foreach (EntryLine entryline in entry.EntriesLines)
                    {
                        HelperProgress.SetValue(ctrl, progressCount++);

                        GetLineFromDocument(progressCount, entry, entryline, documentSource, out sLine);
                        listErrors.AddRange(CheckStructLine(false, sLine, lineNumber++, documentSource));

                        // Each split is checked as a ">" line: axis, key, then the debit if
                        // non-zero, else the credit.
                        for (int i = 0; i < entryline.ProfitCenterLines.Count; i++)
                        {
                            string sLine2 = ">" + entryline.ProfitCenterLines[i].ProfitCenterAxis;
                            sLine2 = sLine2 + "," + entryline.ProfitCenterLines[i].Key;
                            if (entryline.ProfitCenterLines[i].Amount.Debit != 0)
                                sLine2 = sLine2 + "," + entryline.ProfitCenterLines[i].Amount.Debit.ToString("F", Nfi);
                            else
                                sLine2 = sLine2 + "," + entryline.ProfitCenterLines[i].Amount.Credit.ToString("F", Nfi);
                            listErrors.AddRange(CheckStructLine(false, sLine2, lineNumber++, documentSource));
                        }
                    }
            }

            return listErrors;
        }

        /// <summary>
        /// Writes the "###" header with the product source first, so CheckHeader reads it back on
        /// import. Each entry line follows, with its analytic lines directly after it in list
        /// order, and the file is overwritten rather than appended.
        /// </summary>
        public override Errors Export(bool withCheck, OpenBS documentSource, string fileNameOut, object ctrl)
        {
            Errors listErrors = new Errors();
            listErrors.AddRange(base.Export(withCheck, documentSource, fileNameOut, ctrl));
            if (listErrors.Fatal == 0)
            {
                string sLine = "";
                Document document = documentSource.Document;

                using (StreamWriter fluxOut = new StreamWriter(fileNameOut, false, Encoding.Default))
                {
                    fluxOut.WriteLine("###" + documentSource.Folder.ProductSource);
                    int progressCount = 0;
                    foreach (Entry entry in document.Entries)
                        progressCount += entry.EntriesLines.Count;

                    HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, progressCount);
                    progressCount = 0;

                    foreach (Entry entry in document.Entries)
                        foreach (EntryLine entryline in entry.EntriesLines)
                        {
                            HelperProgress.SetValue(ctrl, progressCount++);

                            GetLineFromDocument(progressCount, entry, entryline, documentSource, out sLine);
                            fluxOut.WriteLine(sLine);

                            for (int i = 0; i < entryline.ProfitCenterLines.Count; i++)
                            {
                                // The axis is written by its FullName, and the amount is the debit
                                // when non-zero, else the credit, with no direction column; on
                                // import the direction comes from the parent line.
                                string sLine2 = ">" + entryline.ProfitCenterLines[i].ProfitCenterAxis.FullName;
                                sLine2 = sLine2 + "," + entryline.ProfitCenterLines[i].Key;
                                if (entryline.ProfitCenterLines[i].Amount.Debit != 0)
                                    sLine2 = sLine2 + "," + entryline.ProfitCenterLines[i].Amount.Debit.ToString("F", Nfi);
                                else
                                    sLine2 = sLine2 + "," + entryline.ProfitCenterLines[i].Amount.Credit.ToString("F", Nfi);
                                fluxOut.WriteLine(sLine2);
                            }
                        }
                }
            }

            return listErrors;
        }

        // cette fonction permet la vérification de la validiter de la devise
        private Error CheckCurrency(string currency)
        {
            // Valid only for exactly three uppercase ASCII letters: "EUR" passes, while "eur",
            // "EU" and null fail with InvalidData carrying the value.
            Error error = null;
            bool _valid = false;

            if (currency == null || currency.Length != 3)
                _valid = false;
            else if ((currency[0] >= 'A' && currency[0] <= 'Z') && (currency[1] >= 'A' && currency[1] <= 'Z') && (currency[2] >= 'A' && currency[2] <= 'Z'))
                _valid = true;

            if (!_valid)
            {
                error = new Error(EnumErrors.InvalidData, Resource.CurrencyInvalid);
                error.InfoComp.Add(Resource.Currency, currency);
                return error;
            }

            return null;
        }

        // méthode permettant de trouver la validiter du sens
        private Error CheckSens(string sens)
        {
            // The comparison is exact and case-sensitive, so "c", " C" or an empty field fail.
            if (sens != "C" && sens != "D")
            {
                Error error = new Error(EnumErrors.InvalidSens, Resource.SensInvalid);
                error.InfoComp.Add(Resource.Sens, sens);
                return error;
            }

            return null;
        }
        
        /// <summary>
        /// The base account rules apply first; only when they pass, a non-empty general account
        /// must also start with a character HelperProposal.IsNumber accepts. The error carries both
        /// general and auxiliary parts.
        /// </summary>
        public override Error CheckAccount(BelvoTia.OpenBSBase.OBSMetier.Account account)
        {
            Error error = base.CheckAccount(account);
            if (error == null)
            {
                if (account.General.Length > 0 && !HelperProposal.IsNumber(account.General[0]))
                {
                    error = new Error(EnumErrors.AccountInvalid, Resource.AccountInvalid);
                    error.InfoComp.Add(Resource.AccountGeneral, account.General);
                    error.InfoComp.Add(Resource.AccountAuxilaire, account.Auxiliary);
                    return error;
                }
            }
            return error;
        }

        /// <summary>
        /// Factory used through the FormatRS type; each call gives a new instance with its own
        /// splitter and analytic counter.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatImportV4();
        }
    }
}
