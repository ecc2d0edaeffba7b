using System;
using System.Collections.Generic;
using System.Text;

using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;

using BelvoTia.OpenBSResources;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// Fixed GUID so COM clients keep resolving this format; changing it makes it a different
    /// format for them.
    /// </summary>
    [Guid("5B067844-6431-4e1b-A931-633CADB04E46")]
    public class FormatSAGEF : FormatRS
    {
        // Les différents labels de chaque case d'une ligne importée ou exportée.
        private enum CheckLabel : int
        {
            LineNumber = 0,
            Date = 1,
            JournalCode = 2,
            Account = 3,
            VoucherNumber = 4,
            ManuelPurpose = 5,
            Amount = 6,
            Sens = 7,
            Currency = 8,
            Analytique = 9,
        }

        private enum enSens
        {
            Debit = 'D',
            Credit = 'C'
        }

        private enum enValidFormat
        {
            Account = 0,
            Journal = 1
        }

        private StringSplitter splitter;

        public FormatSAGEF()
        {
            // Identification du format.
            this.Guid = typeof(FormatSAGEF).GUID;				// Pour COM.
            this.FormatVersion = "1.0.2";							// Version du format.
            this.FormatName = "SAGEF";								// Nom du format.
            this.FormatShortName = "SAGEF";							// Nom court du format.
            this.FormatHelpName = "Sagef";                          // Nom du format utilisé dans l'aide.
            this.Logiciel = "SAGEF";                                // Nom du logiciel.
            this.LogicielVersion = "1.0";                           // Version du logiciel comptable.

            this.Active = false;                                    // Format actif ou inactif : voir OpenBSFormats.IFormatRS pour l'explication.
            this.Importable = false;                                 // Seulement l'exportation.
            this.Exportable = true;

            this.AccountingYear = false;

            this.FolderNumber = false;

            this.Nfi = new CultureInfo("en-US", false).NumberFormat;

            // Propriétés comptables.
            // Montant.
            this.DecimalSeparator = true;                           // Y a t'il une virgule pour les chiffres Ex : 1.000,25.
            this.DecimalNumberMin = 2;                              // Dans le cas où la virgule existe, nb minimal des chiffres après la virgule.
            this.DecimalNumberMax = 3;                              // Dans le cas où la virgule existe, nb maximal des chiffres après la virgule.

            this.AmountNeeded = false;                              // Est-ce-que ce montant est obligatoire ?
            this.AmountSizeMax = 12;                                // 12 chiffres maximum.

            // Compte.
            this.AccountCapitalLetters = true;                      // Capitale obligatoire.

            this.Centralizator = false;								// Le format gère les centralisateurs.
            this.Auxiliary = false;									// Le format gère les comptes auxiliaires.

            this.FixedGeneral = true;								// Longueur fixe des comptes généraux.
            this.FixedAuxiliary = true;								// Longueur fixe des comptes auxiliaires.

            this.AccountSizeMin = 1;								// Nombre minimal de caractères pour le compte général.
            this.AccountSizeMax = 12;								// Nombre maximal de caractères pour le compte général.
            this.AuxiliarySizeMin = 0;								// Nombre minimal de caractères pour le compte auxiliaire.
            this.AuxiliarySizeMax = 0;								// Nombre maximal de caractères pour le compte auxiliaire.

            this.AuxiliaryOnLetters = false;						// Est-ce-que les auxiliaires peuvent avoir des chaînes de caractères mélangées avec des chiffres ?
            this.AuxiliaryOnMaxSize = false;						// Est-ce-que les auxiliaires doivent égaux au codage maximal ?

            // Journal.
            this.JournalCapitalLetters = true;						// Caractère capitale obligatoire.
            this.JournalCodeSizeMin = 2;							// Taille des codes de journaux.
            this.JournalCodeSizeMax = 4;

            // Axe analytique.
            this.ProfitCenter = false;

            this.FixedProfitCenterAxis = false;						// Longueur fixe 
            this.ProfitCenterAxisMax = 0;							// Nb de caractères max AUSTERE
            this.ProfitCenterAxisSizeMax = 0;						// Nb de caractères max pour les axes analytique.
            this.ProfitCenterAxisSizeMin = 0;						// Nb de caractères min pour les axes analytique.

            // Numéro de pièce.
            this.VoucherNumberNeeded = false;						// Est-ce-que le numéro de pièce est obligatoire.
            this.VoucherNumberSizeMin = 0;							// Nombre minimal de caractères d'un numéro de pièce.
            this.VoucherNumberSizeMax = 12;							// Nombre maximal.	

            // Objet d'écriture
            this.ManualPurposeNeeded = false;
            this.ManualPurposeSizeMin = 0;
            this.ManualPurposeSizeMax = 60;

            // Multidevise.
            this.MultiCurrency = true;

            // Montant en devise de tenu.
            this.HostAmountNeeded = false;							// Obligatoire ou facultatif	
                                                                    // Echéances
            this.Due = true;										// Le format supporte-t-il les échéances.
            this.MultiDue = false;									// Est-ce que les échéances sont multiples (AN).

            this.FileExtensionImport = "txt";						// Extension à l'importation.
            this.FileExtensionExport = "txt";						// Extension à l'exportation.

            this.DefaultFileNameImport = String.Empty;				// Nom de fichier d'importation.
            this.DefaultFileNameExport = String.Empty;				// Nom de fichier d'exportation.

            // On supprime d'abord tous les éléments.
            this.ParamsFormat.AccountsParams.Clear();
            this.ParamsFormat.JournalsParams.Clear();
            this.ParamsFormat.Centralizators.Clear();

            // Par défaut, on initialise des paramètres pour le plan comptable.
            this.ParamsFormat.Centralizator = false;
            this.ParamsFormat.Auxiliary = false;
            this.ParamsFormat.AuxiliaryLength = 0;

            this.ParamsFormat.DecimalNumber = 2;

            this.ParamsFormat.FixedProfitCenterAxis = false;		// Axe analytique à longueur fixe.
            this.ParamsFormat.FixedGeneral = false;					// Compte à longueur fixe.
            this.ParamsFormat.FixedAuxiliary = false;		

            this.ParamsFormat.GeneralLength = 10;					// Taille par défaut pour les comptes généraux.
            this.ParamsFormat.ProfitCenterAxisLength = 8;
            this.ParamsFormat.JournalCodeLength = 2;
            this.ParamsFormat.CutPurposeRight = true;				// Couper l'objet d'écriture par la droite.
            this.ParamsFormat.CutVoucherRight = false;				// Non, couper le numéro de pièce par la gauche.
            this.ParamsFormat.CapitalLetters = true;				// Mettre en capitale les libellés.
            this.ParamsFormat.Ascii = false;						// Ne pas convertir les libellés en ASCII.
            this.ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;				// Séparateur décimal à l'importation : la virgule, les deux peuvent être acceptés pour l'importation.
            this.ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Virgule;				// Séparateur décimal à l'exportation.

            // Journaux.
            this.ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));							// A
            this.ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));							// AN A nouveaux
            this.ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));									// B
            this.ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));							// C
            this.ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));								// D
            this.ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));					// O Opérations Diverses
            this.ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));								// V Ventes
            
            // Comptes.
            this.ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.Capitaux));		// 1
            this.ParamsFormat.AccountsParams.Add(new AccountParams("2", EnumAccountTypes.Immobilisations));			// 2 Immobilisations
            this.ParamsFormat.AccountsParams.Add(new AccountParams("3", EnumAccountTypes.Stocks));					// 3 Stocks
            this.ParamsFormat.AccountsParams.Add(new AccountParams("4", EnumAccountTypes.Tiers));				// 4 Comptes auxiliaires	
            this.ParamsFormat.AccountsParams.Add(new AccountParams("40", EnumAccountTypes.Fournisseurs));					// 40 
            this.ParamsFormat.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.Clients));					// 41 
            this.ParamsFormat.AccountsParams.Add(new AccountParams("42", EnumAccountTypes.Personnel));				// 42 
            this.ParamsFormat.AccountsParams.Add(new AccountParams("5", EnumAccountTypes.Financiers));					// 5  Cmptes financiers
            this.ParamsFormat.AccountsParams.Add(new AccountParams("51", EnumAccountTypes.Banque));					// 51 
            this.ParamsFormat.AccountsParams.Add(new AccountParams("53", EnumAccountTypes.Caisse));					// 53 
            this.ParamsFormat.AccountsParams.Add(new AccountParams("6", EnumAccountTypes.Charges));					// 6  Charges
            this.ParamsFormat.AccountsParams.Add(new AccountParams("7", EnumAccountTypes.Produits));					// 7
            this.ParamsFormat.AccountsParams.Add(new AccountParams("8", EnumAccountTypes.Speciaux));				// 8	Compte collectif
            // The shared splitter cuts entry lines on '#' and keeps quoted text together, so the
            // voucher and label can hold separators between their quotes.
            this.splitter = new StringSplitter
            {
                FixedLength = false,
                SpecialChars = { '"' },
                SplitChars = "#"
            };
        }
        
        // retourne une nouvelle instance de cette classe.
        public override FormatRS Create() => new FormatSAGEF();

        // Vérifier l'entête.
        private bool CheckHeader(string line, OpenBS obs)
        {
            // Découper la ligne.
            StringSplitter splitter = new()
            {
                SplitChars = ";",
                SpecialChars = { '"' },
                FixedLength = false,
            };

            // The header row is split on ';' rather than '#': it is the one line written by
            // InternalExport as salutation;name;siret.
            var split = splitter.Split(line, true);
            if (split.Count < 1)
            {
                return false;
            }

            // A valid header holds one to three fields; more than three means the line is not the
            // header written by InternalExport.
            if (3 < split.Count)
            {
                return false;
            }

            return true;
        }

        // Méthode appelée pour vérifier si l'analytique est correcte.
        private Errors CheckStructLineAnalytique(string line, int lineNumber)
        {
            Errors errors = new();

            var split = this.splitter.Split(line, true);
            // Index 9 is the first cost-centre field; the caller only reaches here when that field
            // is present and non-empty.
            if (string.IsNullOrEmpty(split[(int)CheckLabel.Analytique]))
            {
                errors.Add(new Error(true, EnumErrors.EAnalytic, Resource.AnalyticalLineInvalid, "", lineNumber, "")); return errors;
            }
            // The cost-centre fields from index 9 on come in groups of three: axis name, centre
            // name, amount.
            var splits = split.GetRange((int)CheckLabel.Analytique, split.Count - (int)CheckLabel.Analytique);
            for (int i = 0; i < splits.Count; )
            {
                // Stops on an incomplete trailing group, so a group missing its amount is never
                // read past the end of the list.
                if ((i + 1) >= splits.Count)
                {
                    break;
                }
                if ((i + 2) >= splits.Count)
                {
                    break;
                }
                // The axis and centre names are skipped; only each group's amount is checked.
                _ = splits[i++];
                _ = splits[i++];
                string amount = splits[i++];
                // Each pass consumes exactly one group of three.
                errors.AddRange(this.CheckAmount(amount, 0, lineNumber));
            }
            return errors;
        }
        
        // Méthode appelée lors de la vérification du format lors de l'import.
        private Errors CheckStructLine(string line, int lineNumber, OpenBS obs)
        {
            Errors errors = new();

            var split = this.splitter.Split(line, true);
            if (split == null)
            {
                errors.Add(new Error(true, EnumErrors.ELine, Resource.LineInvalid, "", lineNumber, "")); return errors;
            }

            // Check numéro ligne.
            errors.AddRange(this.CheckLineNumber(split[(int)CheckLabel.LineNumber]));

            // Check journal.
            Journal journal = new();
            // Every later check runs only while no fatal error has been found, so the first fatal
            // error on a line is the one reported.
            if (errors.Fatal == 0)
            {
                journal.Code = split[(int)CheckLabel.JournalCode];
                errors.AddRange(this.CheckJournal(journal, false, lineNumber));
            }

            // Check date.
            DateTime date = new();
            if (errors.Fatal == 0)
            {
                // Accepts both two-digit and four-digit years; the export writes ddMMyy, for
                // example 050324 for 5 March 2024.
                errors.Add(HelperFormat.ParseDate(split[(int)CheckLabel.Date], new string[] { "ddMMyy", "ddMMyyyy" }, out date));
            }
            // Check date obligatoire annéxe à l'exercice.

            if (errors.Fatal == 0 && date != DateTime.MinValue)
            {
                errors.AddRange(this.CheckDate(false, date, obs, lineNumber));
            }

            // Check compte.
            if (errors.Fatal == 0)
            {
                Account account = new()
                {
                    General = split[(int)CheckLabel.Account]
                };
                errors.AddRange(this.CheckAccount(account, false, lineNumber));
            }

            // Check num piece.
            if (errors.Fatal == 0)
            {
                errors.AddRange(this.CheckVoucherNumber(split[(int)CheckLabel.VoucherNumber], lineNumber));
            }

            // Check libelle.
            if (errors.Fatal == 0)
            {
                errors.AddRange(this.CheckManualPurpose(split[(int)CheckLabel.ManuelPurpose], lineNumber));
            }

            // Check montant.
            if (errors.Fatal == 0)
            {
                errors.AddRange(this.CheckAmount(split[(int)CheckLabel.Amount], 0, lineNumber));
            }

            // Check sens.
            if (errors.Fatal == 0)
            {
                errors.AddRange(this.CheckSens(split[(int)CheckLabel.Sens], "C", "D", lineNumber));
            }

            // Check devise.
            if (errors.Fatal == 0 && (int)CheckLabel.Currency < split.Count)
            {
                errors.AddRange(this.CheckCurrency(split[(int)CheckLabel.Currency], 3, lineNumber));
            }
            
            // Check journal cloturé.
            if (errors.Fatal == 0)
            {
                errors.AddRange(this.CheckClosedJournal(false, obs, journal, date, lineNumber));
            }

            // Cost centres are checked only when the tenth field exists and is not empty, which
            // matches an export line that has no splits.
            if (errors.Fatal == 0 && split.Count > (int)CheckLabel.Analytique && (split[(int)CheckLabel.Analytique] != string.Empty))
            {
                errors.AddRange(this.CheckStructLineAnalytique(line, lineNumber));
            }

            return errors;
        }
        
        // Méthode appelée pour créer une ligne à partir du document en mémoire.
        // Cette méthode est utilisé à l'exportation.
        private Errors GetLineFromDocument(Entry entry, EntryLine entryLine, OpenBS obs, out string line)
        {
            Errors errors = new();

            line = string.Empty;

            decimal hostAmount = 0;
            string currency = "";
            char sens = '\0';

            // Account and journal are mapped through the folder's Format1To2 mapping; a missing
            // mapping makes the line fatal and leaves it empty.
            Account account = obs.GetAccountJoint(entryLine.Account, obs.Folder.Format1To2);
            Journal journal = obs.GetJournalJoint(entry.Journal, obs.Folder.Format1To2);
            if (account == null)
            {
                errors.Add(new Error(true, EnumErrors.EAccount, String.Format(Resource.AccountJointNull, entryLine.Account), "", entryLine.LineNumber, "")); return errors;
            }
            if (journal == null)
            {
                errors.Add(new Error(true, EnumErrors.EJournal, String.Format(Resource.JournalJointNull, entry.Journal), "", entryLine.LineNumber, "")); return errors;
            }

            // Year and month come from the entry and the day from the line, so an invalid day
            // throws here instead of producing an error.
            DateTime date = new(entry.Year, entry.Month, entryLine.Day);

            string voucherNumber;
            string manualPurpose;

            string objet = entryLine.Purpose;
            if (this.ParamsFormat.Ascii)
            {
                objet = HelperFormat.ToASCII(objet);
            }
            if (this.ParamsFormat.CapitalLetters)
            {
                objet = HelperFormat.CapitalLetter(objet);
            }
            if (this.ParamsFormat.CutPurposeRight)
            {
                manualPurpose = HelperFormat.TruncateRight(objet, this.ManualPurposeSizeMax);
            }
            else
            {
                manualPurpose = HelperFormat.TruncateLeft(objet, this.ManualPurposeSizeMax);
            }

            objet = entryLine.VoucherNumber;
            if (this.ParamsFormat.Ascii)
            {
                objet = HelperFormat.ToASCII(objet);
            }
            if (this.ParamsFormat.CapitalLetters)
            {
                objet = HelperFormat.CapitalLetter(objet);
            }
            // The voucher is cut on the left by default so that its right-hand end is kept when it
            // exceeds twelve characters.
            if (!this.ParamsFormat.CutVoucherRight)
            {
                voucherNumber = HelperFormat.TruncateLeft(objet, this.VoucherNumberSizeMax);
            }
            else
            {
                voucherNumber = HelperFormat.TruncateRight(objet, this.VoucherNumberSizeMax);
            }

            // # doit être remplacé par un espace.
            manualPurpose = manualPurpose.Replace('#', ' ');
            voucherNumber = voucherNumber.Replace('#', ' ');

            // Quotes inside the label become spaces so they cannot close the quoted field early.
            line = $"{entryLine.LineNumber}#{date:ddMMyy}#{journal.Code}#{account.General}#\"{voucherNumber}\"#\"{manualPurpose.Replace('#', ' ').Replace('"', ' ')}\"#";

            currency = entryLine.HostAmount.Currency;

            // A non-zero credit takes priority; otherwise the debit is written with 'D', even when
            // it is zero.
            if (entryLine.HostAmount.Credit != 0)
            {
                hostAmount = entryLine.HostAmount.Credit;
                sens = Convert.ToChar(enSens.Credit);
            }
            else
            {
                hostAmount = entryLine.HostAmount.Debit;
                sens = Convert.ToChar(enSens.Debit);
            }

            // "F" with the en-US number format always writes a '.' decimal point and two decimals,
            // for example 1234.5 becomes 1234.50.
            line += $"{hostAmount.ToString("F", this.Nfi)}#";

            line += sens;

            line += $"#{currency}#";

            // At most three cost-centre splits are written, each as Axe1..Axe3#centre#amount#.
            for (int i = 0; i < entryLine.ProfitCenterLines.Count && i < 3; i++)
            {
                ProfitCenterLine profitLine = entryLine.ProfitCenterLines[i];

                string profitCenter = profitLine.ProfitCenterAxis.FullName;

                string montant = profitLine.HostAmount.Credit != 0 ? profitLine.HostAmount.Credit.ToString("F", this.Nfi) : profitLine.HostAmount.Debit.ToString("F", this.Nfi);
                line += $"Axe{(i + 1)}#{profitCenter}#{montant}#";
            }
            return errors;
        }

        protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl) => throw new Exception("This method is not implemented");

        protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl) => throw new Exception("This method is not implemented");

        protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
        {
            Errors errors = new();
            string line = "";

            // Première ligne.
            int nbLine = 0;
            int nbLineExported = 0;
            // First pass only counts exportable entries to size the progress bar; the second pass
            // does the work.
            foreach (Entry entry in obs.Document.Entries)
            {
                if (this.IsEntryExportable(entry, obs))
                {
                    nbLineExported++;
                }
            }
            HelperProgress.Init(ctrl, $"{Resource.CheckForExportTo} {this.FormatName}", 0, nbLineExported);
            nbLineExported = 0;

            nbLine++;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (this.IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, nbLineExported++);
                    obs.OutNbEntries++;

                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (this.IsEntryLineExportable(entryLine, obs))
                        {
                            nbLine++;

                            // Pour chaque entryLine, on crée une ligne.
                            Errors lineErrors = this.GetLineFromDocument(entry, entryLine, obs, out line);

                            // LineNumber and LineContent are set before the checks so that any
                            // errors added are attached to this line.
                            errors.LineNumber = nbLine;
                            errors.LineContent = line;

                            errors.AddRange(lineErrors);
                            if (lineErrors.Fatal == 0)
                                errors.AddRange(this.CheckStructLine(line, nbLine, obs));

                            if (this.Due)
                                errors.AddRange(this.CheckDues(entry.Year, entry.Month, entryLine, false, nbLine));

                            obs.OutNbEntryLines++;
                        }
                    }
                }
            }
            return errors;
        }

        protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs,  object ctrl)
        {
            Errors errors = new();
            string line = "";

            // Première ligne.
            int nbLine = 0;
            int nbLineExported = 0;
            foreach (Entry entry in obs.Document.Entries)
            {
                if (this.IsEntryExportable(entry, obs) == true)
                {
                    nbLineExported++;
                }
            }
            HelperProgress.Init(ctrl, $"{Resource.ExportTo} {this.FormatName}", 0, nbLineExported);
            nbLineExported = 0;

            // The header is salutation;name;siret separated by ';', unlike the '#' separated entry
            // lines.
            string line1 = $"{obs.Folder.Identity.Salutation};{obs.Folder.Name};{obs.Folder.Identity.Siret}";
            streamWriter.WriteLine(line1);

            nbLine++;

            errors.LineNumber = nbLine;
            errors.LineContent = line1;

            foreach (Entry entry in obs.Document.Entries)
            {
                if (this.IsEntryExportable(entry, obs))
                {
                    HelperProgress.SetValue(ctrl, nbLineExported++);

                    foreach (EntryLine entryLine in entry.EntriesLines)
                    {
                        if (this.IsEntryLineExportable(entryLine, obs))
                        {
                            nbLine++;

                            // Pour chaque entryLine, on crée une ligne.
                            this.GetLineFromDocument(entry, entryLine, obs, out line);

                            errors.LineNumber = nbLine;
                            errors.LineContent = line;

                            streamWriter.WriteLine(line);
                        }
                    }
                }
            }

            return errors;
        }
    }
}
