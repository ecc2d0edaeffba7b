/*
 * Reads and writes fixed-width CIEL accounting text files in which each line has nineteen columns
 * totalling 152 characters, and lines sharing the first column form one entry. On import,
 * InternalCheckForImport passes every non-empty line through CheckStructLine, and InternalImport
 * splits each line with the shared getFields splitter, builds an EntryLine and attaches it to the
 * current Entry. Export checking and export writing both walk exportable entries and lines and
 * build text through GetLineFromDocument; the check pass also re-reads that text with
 * CheckStructLine. The CheckLabel order, fieldsLength and the size settings in the constructor
 * must stay aligned or columns shift.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSResources;
using System.Globalization;
using System.Runtime.InteropServices;

#endregion

namespace BelvoTia.OpenBSFormats
{
	/// <summary>
	/// Format CIEL
	/// </summary>
	[GuidAttribute("98593056-74A5-4259-89AA-887599C205E6")]
	public class FormatCielGenerali : FormatRS
	{
        #region Private Declarations
        /// <summary>
        /// Column positions of one line. Each member's value indexes both the list returned by
        /// getFields.Split and fieldsLength, so inserting or reordering a member shifts every later
        /// column. No import step reads the espace members, PaymentMethod or Budget, and export
        /// writes them as spaces.
        /// </summary>
        enum CheckLabel
        {
            LineNumber,
            AccountNumber,
            Label,
            Date,
            VoucherNumber,
            espace,
            DebitAmount,
            espace2,
            CreditAmount,
            PaymentMethod,
            DueDate,
            MatchingNumber,
            Budget,
            espace3,
            Quantity,
            ApplyingCode,
            JournalCode,
            MatchingCode,
            Statut
        };
        /// <summary>
        /// Widths in characters of each CheckLabel column, in the same order; they sum to 152.
        /// Several repeat constructor settings used when writing: account 11 as GeneralLength,
        /// label 25 as ManualPurposeSizeMax, voucher 13 as VoucherNumberSizeMax, amounts 15 as
        /// AmountSizeMax and journal 3 as JournalCodeSizeMax.
        /// </summary>
        private int[] fieldsLength = new int[] {6, 11, 25, 8, 13, 5, 15, 3, 15, 3, 8, 12, 6, 3, 9, 3, 3, 3, 1};
        /// <summary>
        /// Single splitter reused by CheckStructLine and InternalImport. The constructor switches
        /// it to fixed-length mode and loads fieldsLength, so it cuts lines by these widths rather
        /// than by a delimiter.
        /// </summary>
        private BelvoTia.OpenBSBase.OBSTools.StringSplitter getFields = new BelvoTia.OpenBSBase.OBSTools.StringSplitter();
        #endregion

        #region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public FormatCielGenerali()
		{
            // Identity values. The Guid matches the class attribute and is set as FormatGuid on
            // imported entries and lines and passed to AddAccount and AddJournal.
            Guid = new Guid("98593056-74A5-4259-89AA-887599C205E6");
            FormatVersion = "1.0.0";
            Logiciel = "CIEL Comptabilité Version 6.0.2";
            FormatShortName = "CIEL";
            FormatHelpName = "Ciel6.0.2";
            FormatName = "CIEL Comptabilité Version 6.0.2";
            LogicielVersion = "1.0";
            Active = true;
            Importable = true;
            // Import only: export is switched off, although its methods are implemented below.
            Exportable = false;                           

            //Configuration du StringSplitter
            AccountingYear = false;
            FolderNumber = false;
            //Format des montants (point décimal)
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = true;
            
            DecimalNumberMin = 2;
            DecimalNumberMax = 2;
            //Montants obligatoires?
            AmountNeeded = true;
            // Matches the 15-character debit and credit columns; export left-pads amounts to this
            // width.
            AmountSizeMax = 15;

            //Pas de compte en capitale
            AccountCapitalLetters = false;
            Centralizator = false;
            Auxiliary = false;
            FixedGeneral = true;
            FixedAuxiliary = true;
            AccountSizeMin = 1;
            AccountSizeMax = 13;
            AuxiliarySizeMin = 0;
            AuxiliarySizeMax = 0;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;

            //Pas de journaux en capitale
            JournalCapitalLetters = false;
            JournalCodeSizeMin = 2;
            JournalCodeSizeMax = 3;

            //Pas de centre de profit
            ProfitCenter = false;
            FixedProfitCenterAxis = false;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;
                
            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            // Voucher numbers are optional and at most 13 characters, the voucher column width;
            // export truncates and pads to this size.
            VoucherNumberSizeMax = 13;

            ManualPurposeNeeded = true;
            ManualPurposeSizeMin = 0;
            // The label is limited to 25 characters, the label column width; export truncates and
            // pads to it.
            ManualPurposeSizeMax = 25;

            //Pas de multidevise
            MultiCurrency = false;
            HostAmountNeeded = false;
            // Due dates are supported, but only one per line, since the layout has a single
            // due-date column.
            Due = true;
            MultiDue = false;

            //Extensions
            FileExtensionImport = "txt";
            FileExtensionExport = "txt";
            DefaultFileNameImport = String.Empty;
            DefaultFileNameExport = String.Empty;                      

            //Format Params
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
            // Account column width; the journal code length of 3 below likewise matches its
            // column.
            ParamsFormat.GeneralLength = 11;
            ParamsFormat.ProfitCenterAxisLength = 8;
            ParamsFormat.JournalCodeLength = 3;
            // On export, labels longer than 25 characters go through TruncateRight while voucher
            // numbers go through TruncateLeft, as GetLineFromDocument chooses from these two
            // flags.
            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;
            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            // Field initialisers have already filled fieldsLength here. AddRange appends, and each
            // instance creates its own splitter, so each holds exactly one copy of the widths.
            getFields.FixedLength = true;
            getFields.FieldsLength.AddRange(fieldsLength);
		}
								
		/// <summary>
		/// Factory override returning a fresh instance with default settings and its own splitter,
		/// so instances share no state.
		/// </summary>
		public override FormatRS Create()
		{
			return new FormatCielGenerali();
		}

		#endregion

        #region Méthodes pour l'Export

        /// <summary>
        /// Vérification du document à exporter
        /// </summary>
        /// <param name="obs">Document</param>
        /// <param name="ctrl">Control du formulaire à faire évoluer</param>
        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors tErrors = new Errors();
            string txt = "";
            int count = 0;          // nombre de lignes exportées
            int CountLines = 0;		// nombre d'écritures exportables

            // The first pass counts exportable entries only to size the progress bar. The counter
            // is then reused as the entry number passed to GetLineFromDocument.
            foreach (Entry thisEntry in obs.Document.Entries)
            {
                if (IsEntryExportable(thisEntry, obs))
                    CountLines++;
            }
            HelperProgress.Init(ctrl, OpenBSResources.Resource.CheckForExportTo + " " + FormatName, 0, CountLines);
            // Reset so the second pass numbers entries from 1. The post-increment in SetValue
            // shows 0 for the first entry but leaves CountLines at 1 when its lines are built.
            CountLines = 0;	// compteur d'écritures

            foreach (Entry thisEntry in obs.Document.Entries)
            {
                if (IsEntryExportable(thisEntry, obs))
                {
                    HelperProgress.SetValue(ctrl, CountLines++);
                    // The check pass updates the document's output entry count; InternalExport
                    // does not touch these counters.
                    obs.OutNbEntries++;
                    foreach (EntryLine thisEntryLine in thisEntry.EntriesLines)
                    {
                        if (IsEntryLineExportable(thisEntryLine, obs))
                        {
                            // Nombre de lignes exportées
                            count++;
                            // Constitution de la ligne à exporter
                            Errors lineErrors = GetLineFromDocument(thisEntry, thisEntryLine, obs, CountLines, out txt);
                            // The collection's current line number and content are set to the
                            // output line count and the built text before this line's errors are
                            // merged.
                            tErrors.LineNumber = count;
                            tErrors.LineContent = txt;
                            // The structural re-check runs only when building produced no fatal
                            // error. After a missing account or journal link the built text is
                            // empty and would only add a field-count error.
                            tErrors.AddRange(lineErrors);

                            // Contrôle la structure de la ligne à exporter
                            if (lineErrors.Fatal == 0)
                                tErrors.AddRange(CheckStructLine(false, txt, count, obs));

                            // Dues are checked only when the format supports them and the line's
                            // dues are exportable for the entry's period. GetLineFromDocument uses
                            // the same condition for the due-date column, but it also needs
                            // exactly one due.
                            if (Due && IsDuesExportable(thisEntry.Year, thisEntry.Month, thisEntryLine))
                            {
                                tErrors.AddRange(CheckDues(thisEntry.Year, thisEntry.Month, thisEntryLine, false, count));
                            }

                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }
            return tErrors;
        }

        /// <summary>
        /// Exportation du document
        /// </summary>
        /// <param name="streamWriter">Fichier d'export</param>
        /// <param name="obs">Document</param>
        /// <param name="ctrl">control du formulaire à faire évoluer</param>
        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
        {
            Errors tErrors = new Errors();
            string txt = "";
            int count = 0;          // nombre de lignes exportées
            int CountLines = 0;		// nombre d'écritures exportables

            foreach (Entry thisEntry in obs.Document.Entries)
            {
                if (IsEntryExportable(thisEntry, obs))
                    CountLines++;
            }

            HelperProgress.Init(ctrl, OpenBSResources.Resource.ExportTo + " " + FormatName, 0, CountLines);
            // Numbering matches the check pass, so the text written is the same text that was
            // checked.
            CountLines = 0;	// compteur d'écritures

            foreach (Entry thisEntry in obs.Document.Entries)
            {
                if (IsEntryExportable(thisEntry, obs))
                {
                    HelperProgress.SetValue(ctrl, CountLines++);
                    foreach (EntryLine thisEntryLine in thisEntry.EntriesLines)
                    {
                        if (IsEntryLineExportable(thisEntryLine, obs))
                        {
                            // Nombre de lignes exportées
                            count++;
                            // Constitution de la ligne à exporter
                            GetLineFromDocument(thisEntry, thisEntryLine, obs, CountLines, out txt);
                            tErrors.LineNumber = count;
                            tErrors.LineContent = txt;
                            // Writes one output line per exportable entry line, each prefixed with
                            // its entry's six-digit number, so all lines of an entry share that
                            // number.
                            streamWriter.WriteLine(txt);
                        }
                    }
                }
            }
            return tErrors;
        }

        /// <summary>
        /// Contrôle avant l'import du fichier
        /// </summary>
        /// <param name="streamReader">Fichier à importer</param>
        /// <param name="obs">Document à enrichir</param>
        /// <param name="ctrl">Control du formulaire à faire évoluer</param>
        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors tErrors = new Errors();
            // Progress runs over bytes, from 0 to the stream length, and is updated with the
            // stream position after each read.
            HelperProgress.Init(ctrl, OpenBSResources.Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);
            string line = string.Empty;
            int CountLines = 0;
            while ((line = streamReader.ReadLine()) != null)
            {
                // Nombre de lignes verifiées
                CountLines++;
                tErrors.LineNumber = CountLines;
                tErrors.LineContent = line;
                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                // Empty lines are counted, so reported line numbers stay equal to file line
                // numbers, but they are not checked.
                if (string.IsNullOrEmpty(line)) continue;

                // Contrôle la structure de la ligne à importer
                tErrors.AddRange(CheckStructLine(true, line, CountLines, obs));
            }
            return tErrors;
        }

        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
        {
            Errors tErrors = new Errors();
            HelperProgress.Init(ctrl, OpenBSResources.Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);
            int CountLines = 0;
            string line = string.Empty;
            // currentEntry and ecritureNumero carry state across lines. A new Entry starts only
            // when the first column differs from the previous line's, so a number that reappears
            // after another one starts a fresh entry.
            Entry currentEntry = null;
            string ecritureNumero = string.Empty;
            while ((line = streamReader.ReadLine()) != null)
            {
                // Nombre de lignes importées
                CountLines++;
                tErrors.LineNumber = CountLines;
                tErrors.LineContent = line;

                HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);
                if (string.IsNullOrEmpty(line)) continue;
                
                List<string> entryToSplit = getFields.Split(line, true);
                // Example: lines numbered 000001, 000001, 000002 give two entries, holding two
                // lines and one line.
                if ( ecritureNumero != entryToSplit[(int)CheckLabel.LineNumber])
                {
                    ecritureNumero = entryToSplit[(int)CheckLabel.LineNumber];
                    currentEntry = null;
                }

                EntryLine thisEntryLine = new EntryLine(CountLines);
                thisEntryLine.FormatGuid = Guid;

                //Compte
                thisEntryLine.Account = obs.AddAccount(entryToSplit[(int)CheckLabel.AccountNumber], string.Empty, Guid, "", EnumAccountTypes.Inconnu);
                
                //Libellé
                thisEntryLine.Purpose = entryToSplit[(int)CheckLabel.Label];

                //Date
                DateTime currentDate = DateTime.MinValue;
                // Only the day is stored on the line. Month and year come from the entry, which
                // takes them from its first line's date, so later lines of the same entry keep
                // their own day but share the first line's month and year.
                HelperFormat.ParseDate(entryToSplit[(int)CheckLabel.Date], new string[] { "yyyyMMdd" }, out currentDate);
                thisEntryLine.Day = currentDate.Day;

                //Numéro de pièce
                thisEntryLine.VoucherNumber = entryToSplit[(int)CheckLabel.VoucherNumber];
                // ASCII conversion is applied before capitalisation, the same order export uses.
                if (ParamsFormat.Ascii)
                {
                    thisEntryLine.Purpose = HelperFormat.ToASCII(thisEntryLine.Purpose);
                    thisEntryLine.VoucherNumber = HelperFormat.ToASCII(thisEntryLine.VoucherNumber);
                }

                //Majuscule        
                if (ParamsFormat.CapitalLetters)
                {
                    thisEntryLine.Purpose = HelperFormat.CapitalLetter(thisEntryLine.Purpose);
                    thisEntryLine.VoucherNumber = HelperFormat.CapitalLetter(thisEntryLine.VoucherNumber);
                }

                //Montants
                Amount thisAmount = new Amount();
                // Leading zeros are trimmed before parsing with the point-decimal format, so
                // "000000012.50" becomes "12.50".
                thisAmount.Debit = HelperFormat.ParseDecimal(entryToSplit[(int)CheckLabel.DebitAmount].TrimStart('0'), Nfi);
                thisAmount.Credit = HelperFormat.ParseDecimal(entryToSplit[(int)CheckLabel.CreditAmount].TrimStart('0'), Nfi);
                // The folder currency is used because the layout has no currency column. The same
                // amount serves as host and voucher amount.
                thisAmount.Currency = obs.Folder.Currency;
                thisEntryLine.HostAmount = thisAmount;
                thisEntryLine.VoucherAmount = thisAmount;

                // Assigned only after all line fields are read. Below, the pointing column is read
                // first, and the matching-code column fills TickingCode only when that one is
                // empty.
                Journal currentJournal;
                //Echéances 
                if (!String.IsNullOrEmpty(entryToSplit[(int)CheckLabel.DueDate]))
                {
                    DateTime dueDate;
                    HelperFormat.ParseDate(entryToSplit[(int)CheckLabel.DueDate], new string[] { "yyyyMMdd" }, out dueDate);
                    thisEntryLine.Dues.Add(new Due(dueDate, thisAmount));
                    tErrors.AddRange(CheckDues(currentDate, thisEntryLine, true, CountLines));
                }
                //Pointage 
                thisEntryLine.TickingCode = entryToSplit[(int)CheckLabel.MatchingNumber];
                //Quantité
                thisEntryLine.Quantity = (float)HelperFormat.ParseDecimal(entryToSplit[(int)CheckLabel.Quantity].TrimStart('0'), Nfi);
                //Code Analytique
                thisEntryLine.ApplyingCode = entryToSplit[(int)CheckLabel.ApplyingCode];
                //MatchingCode
                if (String.IsNullOrEmpty(thisEntryLine.TickingCode))
                    thisEntryLine.TickingCode = entryToSplit[(int)CheckLabel.MatchingCode];
                //Statut
                if (entryToSplit[(int)CheckLabel.Statut] == "V")
                {
                    // Status "V" marks the line validated and "B" marks it simulated; any other
                    // value sets neither.
                    thisEntryLine.Validated = true;
                }
                else if (entryToSplit[(int)CheckLabel.Statut] == "B")
                {
                    thisEntryLine.Simulation = true;
                }

                //Journal 
                currentJournal = obs.AddJournal(entryToSplit[(int)CheckLabel.JournalCode], Guid, "", EnumJournalTypes.Inconnu);
                
                // The entry takes its journal, month and year only from its first line. A later
                // line with a different journal code still joins it, though AddJournal is still
                // called for that code.
                if(currentEntry == null)
                {
                    currentEntry = new Entry();
                    currentEntry.FormatGuid = Guid;
                    currentEntry.Journal = currentJournal;
                    currentEntry.Month = currentDate.Month;
                    currentEntry.Year = currentDate.Year;
                    obs.AddEntry(currentEntry);
                    // Entry and line counters on the document grow together with the entries and
                    // lines actually added.
                    obs.InNbEntries++;
                }
                currentEntry.EntriesLines.Add(thisEntryLine);
                obs.InNbEntryLines++;
            }

            return tErrors;
        }

        #endregion

        #region CheckFields

        /// <summary>
        /// Vérifie la ligne 
        /// </summary>
        /// <param name="import">True si import sinon False</param>
        /// <param name="line">Ligne à vérifier</param>
        /// <param name="lineNumber">Numero de cette ligne dans le fichier</param>
        /// <param name="obs">Document</param>
        /// <returns>Erreur(s) si il y en a</returns>
        private Errors CheckStructLine(bool import, string line, int lineNumber, OpenBS obs)
        {
            Errors tErrors = new Errors();
            List<string> result = getFields.Split(line, true);
            DateTime date = DateTime.MinValue;
            DateTime dueDate = DateTime.MinValue;
            // Fewer than 19 fields stops checking at once with a fatal error, because the indexed
            // reads below would otherwise go out of range.
            if (result.Count < 19)
            {
                tErrors.Add(new Error(true, EnumErrors.ELine, Resource.FieldsNumberInvalid, "", lineNumber, ""));
                return tErrors;
            }
            //Numéro de ligne
            tErrors.AddRange(CheckLineNumber(result[(int)CheckLabel.LineNumber]));
            //compte
            if (tErrors.Fatal == 0)
            {
                Account thisAccount = new Account();
                thisAccount.General = result[(int)CheckLabel.AccountNumber];
                tErrors.AddRange(CheckAccount(thisAccount, false, lineNumber));
            }                       
            //Date
            if (tErrors.Fatal == 0)
                tErrors.Add(HelperFormat.ParseDate(result[(int)CheckLabel.Date], new string[] { "yyyyMMdd" }, out date));
            // Each later check runs only while no fatal error has been collected, so the first
            // fatal problem ends the line's checks in column order. Non-fatal errors let checking
            // continue.
            if (tErrors.Fatal == 0)
                tErrors.AddRange(CheckDate(import, date, obs, lineNumber));                              

            //Numéro de pièce
            if (tErrors.Fatal == 0)
                tErrors.AddRange(CheckVoucherNumber(result[(int)CheckLabel.VoucherNumber], lineNumber));  

            //Montants
            if (tErrors.Fatal == 0) 
                tErrors.AddRange(CheckAmount(result[(int)CheckLabel.DebitAmount], result[(int)CheckLabel.CreditAmount], 0, lineNumber));
            //Echéances
            if (tErrors.Fatal == 0)
                tErrors.Add(HelperFormat.ParseDate(result[(int)CheckLabel.DueDate], new string[] { "yyyyMMdd" }, out dueDate));
            // The due date is compared with the line date only when dueDate differs from
            // DateTime.MinValue.
            if( tErrors.Fatal == 0 && DateTime.Compare(dueDate, DateTime.MinValue) != 0)
                tErrors.AddRange(CheckDueDate(dueDate, date, lineNumber));
            //TickingCode
            if (tErrors.Fatal == 0)
                tErrors.AddRange(CheckPointingNumber(result[(int)CheckLabel.MatchingNumber]));
            //Quantité
            if (tErrors.Fatal == 0)
                tErrors.AddRange(CheckQuantity(result[(int)CheckLabel.Quantity]));
            //Code analytique
            if (tErrors.Fatal == 0)
                tErrors.AddRange(CheckApplyingCode(result[(int)CheckLabel.ApplyingCode], lineNumber));
            //Journal
            if (tErrors.Fatal == 0)
            {
                // A temporary Journal holding only the code, so CheckJournal and then
                // CheckClosedJournal can test it against the line date.
                Journal thisJournal = new Journal();
                thisJournal.Code = result[(int)CheckLabel.JournalCode];
                tErrors.AddRange(CheckJournal(thisJournal, false, lineNumber));
                if (tErrors.Fatal == 0)
                    tErrors.AddRange(CheckClosedJournal(import, obs, thisJournal, date, lineNumber));
            }  
            //Matching Code
            if (tErrors.Fatal == 0)
                tErrors.AddRange(CheckMatchingCode(result[(int)CheckLabel.MatchingCode]));

            //Check Statut
            if(tErrors.Fatal == 0)
            {
                // Allowed status values. " " means neither validated nor simulated, matching what
                // export writes in that case.
                List<string> listStatus = new List<string>();
                listStatus.Add("V");
                listStatus.Add("B");
                listStatus.Add(" ");
                tErrors.AddRange(CheckStatut(result[(int)CheckLabel.Statut], listStatus, lineNumber));
            } 
            return tErrors;
        }

        /// <summary>
        /// Contrôle le numéro de pointage
        /// </summary>
        /// <param name="pointing">Numéro de pointage</param>
        /// <returns></returns>
        private Errors CheckPointingNumber(string pointing)
        {
            return null;
        }

        /// <summary>
        /// Vérification du matchingCode
        /// </summary>
        /// <param name="matchingcode">Code de comparage</param>
        /// <returns></returns>
        private Errors CheckMatchingCode(string matchingcode)
        {
            return null;
        }

        private Errors CheckQuantity(string quantity)
        {
            return null;
        }
        #endregion

        #region OtherFunctions        
        /// <summary>
        /// Constitution de la ligne à exporter
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="entryLine"></param>
        /// <param name="obs"></param>
        /// <param name="lineCounter"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, int lineCounter, out string line)
        {
            Errors tErrors = new Errors();
            // Appends the 19 columns in CheckLabel order, each padded to its fieldsLength width,
            // giving 152 characters. line is assigned only at the end, so an early return leaves
            // it empty.
            line = string.Empty;
            string thisString;
            StringBuilder sb = new StringBuilder();

            //N° d'écriture
            sb.Append(lineCounter.ToString("000000"));

            // Accounts and journals are mapped through the folder's Format1To2 links. A missing
            // link is fatal and returns immediately with line still empty.
            Account thisAccount = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            if (thisAccount == null)
            {
                tErrors.Add(new Error(true, EnumErrors.EAccount, String.Format(OpenBSResources.Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, ""));
                return tErrors;
            }
            //N° de compte
            sb.Append(thisAccount.General.PadRight(fieldsLength[(int)CheckLabel.AccountNumber], ' '));

            //Libellé
            thisString = entryLine.Purpose;
            // Label steps: ASCII conversion, then capitals, then truncation to 25 characters on
            // the side chosen by CutPurposeRight, then right-padding with spaces.
            if (ParamsFormat.Ascii)
            {
                thisString = HelperFormat.ToASCII(thisString);
            }
            if (ParamsFormat.CapitalLetters)
            {
                thisString = HelperFormat.CapitalLetter(thisString);
            }
            if (ParamsFormat.CutPurposeRight)
            {
                thisString = HelperFormat.TruncateRight(thisString, ManualPurposeSizeMax);
            }
            else
            {
                thisString = HelperFormat.TruncateLeft(thisString, ManualPurposeSizeMax);
            }
            sb.Append(thisString.PadRight(ManualPurposeSizeMax, ' '));

            //Date 
            sb.Append(entry.Year.ToString("0000") + entry.Month.ToString("00") + entryLine.Day.ToString("00"));

            //N° de pièce
            thisString = entryLine.VoucherNumber;
            // The voucher number follows the same steps with CutVoucherRight, which is false by
            // default, so TruncateLeft is used.
            if (ParamsFormat.Ascii)
            {
                thisString = HelperFormat.ToASCII(thisString);
            }
            if (ParamsFormat.CapitalLetters)
            {
                thisString = HelperFormat.CapitalLetter(thisString);
            }
            if (!ParamsFormat.CutVoucherRight)
            {
                thisString = HelperFormat.TruncateLeft(thisString, VoucherNumberSizeMax);
            }
            else
            {
                thisString = HelperFormat.TruncateRight(thisString, VoucherNumberSizeMax);
            }
            sb.Append(thisString.PadRight(VoucherNumberSizeMax, ' '));

            //Autre champ
            sb.Append("     ");

            //Montants
            thisString = entryLine.HostAmount.Debit.ToString("F", Nfi);
            // Example: a debit of 1234.5 formats as "1234.50" and is left-padded to 15 characters
            // with 8 spaces. The three spaces after each amount fill the espace2 and PaymentMethod
            // columns.
            sb.Append(thisString.PadLeft(AmountSizeMax));
            sb.Append("   ");
            thisString = entryLine.HostAmount.Credit.ToString("F", Nfi);
            sb.Append(thisString.PadLeft(AmountSizeMax));
            sb.Append("   ");
            //Echéance
            if (entryLine.Dues.Count == 1 && IsDuesExportable(entry.Year, entry.Month, entryLine))
            {
                sb.Append(entryLine.Dues[0].Date.ToString("yyyyMMdd"));
            }
            //Séparateur 
            else
                sb.Append("        ");

            //Pointage
            thisString = HelperFormat.TruncateLeft(entryLine.TickingCode, 12);
            // TickingCode goes into the 12-character pointing column. The following 6 and 3 spaces
            // fill Budget and espace3.
            sb.Append(thisString.PadRight(12));
            sb.Append("      ");
            sb.Append("   ");

            //Quantité
            thisString = entryLine.Quantity.ToString("F", Nfi);
            // Quantity is left-aligned, unlike amounts: 2 becomes "2.00" followed by five spaces
            // to reach 9 characters.
            sb.Append(thisString.PadRight(9));

            //Analytic Code
            thisString = HelperFormat.TruncateLeft(entryLine.ApplyingCode, 3);
            sb.Append(thisString.PadRight(3));

            // The journal is resolved after most columns but before line is assigned, so a failure
            // here discards the partial text.
            Journal jointJournal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            if (jointJournal == null)
            {
                tErrors.Add(new Error(true, EnumErrors.EJournal, String.Format(OpenBSResources.Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, ""));
                return tErrors;
            }
            //Code Journal
            sb.Append(jointJournal.Code.PadRight(JournalCodeSizeMax, ' '));

            //Matching Code
            thisString = HelperFormat.TruncateLeft(entryLine.TickingCode, 3);
            // TickingCode is written a second time into the 3-character matching-code column,
            // which import reads back only when the pointing column is empty.
            sb.Append(thisString.PadRight(3));

            // Validated takes precedence over Simulation when both are set. This single status
            // character is the 152nd.
            if (entryLine.Validated)
            {
                sb.Append("V");
            }
            else if (entryLine.Simulation)
            {
                sb.Append("B");
            }
            else
            {
                sb.Append(" ");
            }
            line = sb.ToString();
            return tErrors;
        }
        #endregion
    }
}
