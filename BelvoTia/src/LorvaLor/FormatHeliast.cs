/*
 * Reads CICERON Héliast fixed-width text files into the shared OpenBS model; export is switched
 * off and both export entry points throw. The constructor sets the limits and defaults and
 * configures a single StringSplitter that cuts each line into nine fields, indexed by CheckLabel.
 * InternalCheckForImport passes every non-empty line to CheckStructLine, which runs the shared
 * checks in sequence and stops adding checks after the first fatal error. InternalImport splits
 * the same lines again, registers accounts and journals with OpenBS, builds one entry line per
 * text line and groups those lines into entries.
 */
#region Using directives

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
using System.Runtime.InteropServices;

#endregion

namespace BelvoTia.LorvaLor
{
	/// <summary>
	/// FormatHeliast, implementaiton for CICERON Heliast software.
	/// </summary>
	[Guid("59A60722-C22B-44f0-91E7-EEE3C60F51C9")]
	public class FormatHeliast : FormatRS
	{
		/// <summary>
		/// Position in csv file line.
		/// </summary>
		private enum CheckLabel { VoucherLineNumber = 0, Date = 1, JournalCode = 2, Account = 3, VoucherNumber = 4, 
			ManuelPurpose = 5, Sens = 6, Amount = 7, AccountPurpose = 8 };

		/// <summary>
		/// Direction codes; the check and import code compare the field with the strings "C" and
		/// "D" rather than with this enum.
		/// </summary>
		private enum enSens { Debit = 'D', Credit = 'C' };

		/// <summary>
		/// Configured once in the constructor and reused for every line by both the check pass and
		/// the import pass; each instance made by Create gets its own splitter.
		/// </summary>
		private StringSplitter getFields = new StringSplitter();
		/// <summary>
		/// Field widths in CheckLabel order, 146 characters in total: 3 voucher line number, 8
		/// ddMMyyyy date, 3 journal code, 13 account, 13 voucher number, 40 purpose, 1 direction,
		/// 15 amount, 50 account label.
		/// </summary>
		private int[] fieldsLength = new int[] { 3, 8, 3, 13, 13, 40, 1, 15, 50 };

		/// <summary>
		/// FormatHeliast, constructor.
		/// </summary>
		public FormatHeliast() : base()
		{
			Guid = new Guid("59A60722-C22B-44f0-91E7-EEE3C60F51C9");
			FormatVersion = "1.0.2";
			FormatName = "CICERON - Héliast";
			FormatShortName = "HELIAST";
			FormatHelpName = "Heliast";
			Logiciel = "CICERON - Héliast";
			LogicielVersion = "1.0";
			Active = true;
			Importable = true;
			// Exportable is false, which matches the export overrides at the end of the class
			// throwing.
			Exportable = false;
			AccountingYear = false;

			// Folder.
			// CheckFolder.
			FolderNumber = false;

			// Account.
			// CheckAmounts.
			Nfi = new CultureInfo("en-US", false).NumberFormat;
			DecimalSeparator = true;
			DecimalNumberMin = 2;
			DecimalNumberMax = 2;
			AmountNeeded = false;
			// The amount cap of 15 equals the width of the amount field, just as the voucher
			// number cap of 13 and the purpose cap of 40 below equal their fields.
			AmountSizeMax = 15;

			// CheckAccount.
			AccountCapitalLetters = false;
			Centralizator = false;
			Auxiliary = false;
			FixedGeneral = true;
			FixedAuxiliary = true;
			AccountSizeMin = 1;
			AccountSizeMax = 15;
			AuxiliarySizeMin = 0;
			AuxiliarySizeMax = 0;
			AuxiliaryOnLetters = false;
			AuxiliaryOnMaxSize = false;

			// Journal.
			// CheckJournal.
			JournalCapitalLetters = false;
			// Journal codes of 2 or 3 characters fit the 3-character journal field.
			JournalCodeSizeMin = 2;
			JournalCodeSizeMax = 3;

			// ProfitCenterAxis.
			// CheckProfitCenterAxis.
			ProfitCenter = false;
			FixedProfitCenterAxis = false;
			ProfitCenterAxisMax = 0;
			ProfitCenterAxisSizeMin = 0;
			ProfitCenterAxisSizeMax = 0;

			// Entry.
			// CheckClosedJournal.

			// EntryLine.
			// CheckIdentifier.
			VoucherNumberNeeded = false;
			VoucherNumberSizeMin = 0;
			VoucherNumberSizeMax = 13;

			// CheckManualPurpose.
			ManualPurposeNeeded = false;
			ManualPurposeSizeMin = 0;
			ManualPurposeSizeMax = 40;

			// CheckMultiCurrency
			MultiCurrency = false;

			HostAmountNeeded = false;

			// CheckDue
			Due = true;

			MultiDue = false;

			FileExtensionImport = "txt";
			FileExtensionExport = "txt";
			DefaultFileNameImport = string.Empty;
			DefaultFileNameExport = string.Empty;

			// The lists are emptied first, so right after construction they hold only the defaults
			// that follow.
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
			ParamsFormat.JournalCodeLength = 3;
			ParamsFormat.CutPurposeRight = true;
			ParamsFormat.CutVoucherRight = false;
			ParamsFormat.CapitalLetters = false;
			ParamsFormat.Ascii = false;
			ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Virgule;
			ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Virgule;

			// Journals.
			ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AC));
			ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.AN));
			ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.BQ));
			ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.CA));
			ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DI));
			ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.OD));
			ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.VE));

			// Accounts.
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

			// Switches the splitter to fixed-width mode and gives it the nine widths, so the
			// CheckLabel values index the list that Split returns.
			getFields.FixedLength = true;
			getFields.FieldsLength.AddRange(fieldsLength);
		}

		/// <summary>
		/// Create a new instance.
		/// </summary>
		/// <returns>A new instance.</returns>
		public override FormatRS Create()
		{
			return new FormatHeliast();
		}

		#region Check

		/// <summary>
		/// Check a line.
		/// </summary>
		/// <param name="line">Line.</param>
		/// <param name="lineNumber">Line number.</param>
		/// <param name="isImport">Is import ?</param>
		/// <param name="obs">OpenBS</param>
		/// <returns>Erros collection.</returns>
		private Errors CheckStructLine(string line, int lineNumber, bool isImport, OpenBS obs)
		{
			// Errors collect across all steps; each step below runs only while Fatal is 0, so the
			// first fatal problem ends the checks for this line, while non-fatal ones let later
			// steps run.
			Errors oeErrors = new Errors();

			List<string> lstLines = getFields.Split(line, true);
			// A line must yield at least eight fields, up to Amount at index 7; a shorter line
			// gets one fatal field-count error and nothing else is checked.
			if (lstLines.Count < (int)CheckLabel.Amount + 1)
			{
				oeErrors.Add(new Error(true, EnumErrors.ELine, Resource.FieldsNumberInvalid, "", lineNumber, ""));
				return oeErrors;
			}

			oeErrors.AddRange(CheckLineNumber(lstLines[(int)CheckLabel.VoucherLineNumber]));

			Journal oeJournal = new Journal();
			if (oeErrors.Fatal == 0)
			{
				// Only the code is set on this Journal; the same object is passed on to
				// CheckClosedJournal below.
				oeJournal.Code = lstLines[(int)CheckLabel.JournalCode];
				oeErrors.AddRange(CheckJournal(oeJournal, false, lineNumber));
			}

			DateTime oeDate = DateTime.MinValue;
			if (oeErrors.Fatal == 0)
			{
                // The date field is parsed against the single pattern ddMMyyyy, and the result of
                // the parse is added to the errors.
                oeErrors.Add(HelperFormat.ParseDate(lstLines[(int)CheckLabel.Date], new string[]{"ddMMyyyy"},
					out oeDate));
			}

			// The date range check runs only when the parse gave back a date other than MinValue.
			if (oeErrors.Fatal == 0 && oeDate != DateTime.MinValue)
			{
				oeErrors.AddRange(CheckDate(isImport, oeDate, obs, lineNumber));
			}

			if (oeErrors.Fatal == 0)
			{
				// This check still runs when oeDate is MinValue, as long as no fatal error has
				// been recorded.
				oeErrors.AddRange(CheckClosedJournal(isImport, obs, oeJournal, oeDate, lineNumber));
			}

			if (oeErrors.Fatal == 0)
			{
				Account oeAccount = new Account();
				// The account label from the last field travels with the account number into the
				// account check.
				oeAccount.General = lstLines[(int)CheckLabel.Account];
				oeAccount.FullName = lstLines[(int)CheckLabel.AccountPurpose];
				oeErrors.AddRange(CheckAccount(oeAccount, true, lineNumber));
			}
			
			if (oeErrors.Fatal == 0)
			{
                // The direction field is checked against the two codes "C" and "D".
                oeErrors.AddRange(CheckSens(lstLines[(int)CheckLabel.Sens], "C", "D", lineNumber));
			}

			if (oeErrors.Fatal == 0)
			{
				oeErrors.AddRange(CheckAmount(lstLines[(int)CheckLabel.Amount], 0, lineNumber));
			}

			return oeErrors;
		}

		#endregion
		#region InternalMethodes

		/// <summary>
		/// InternalCheckForImport.
		/// </summary>
		/// <param name="streamReader">StreamReader</param>
		/// <param name="obs">OpenBS</param>
		/// <param name="ctrl">Progress bar</param>
		/// <returns>Erros collection.</returns>
		protected override Errors InternalCheckForImport(StreamReader streamReader, OpenBS obs, object ctrl)
		{
			Errors oeErrors = new Errors();

			// Init progress bar.
			HelperProgress.Init(ctrl, Resource.CheckForImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

			string strLine = string.Empty;
			int intLineNumber = 0;

			// Progress is measured in bytes of the underlying stream, the same range that Init was
			// given.
			while ((strLine = streamReader.ReadLine()) != null)
			{
				// Progress.
				HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

				// Empty lines are counted too, so reported numbers match the physical lines of the
				// file.
				intLineNumber++;
				oeErrors.LineNumber = intLineNumber;
				oeErrors.LineContent = strLine;
		
				// Empty lines are skipped without any check.
				if (!string.IsNullOrEmpty(strLine))
				{
					oeErrors.AddRange(CheckStructLine(strLine, intLineNumber, true, obs));
				}
			}

			return oeErrors;
		}

		/// <summary>
		/// InternalImport.
		/// </summary>
		/// <param name="streamReader">StreamReader</param>
		/// <param name="obs">OpenBS</param>
		/// <param name="ctrl">Progress bar</param>
		/// <returns>Erros collection.</returns>
		protected override Errors InternalImport(StreamReader streamReader, OpenBS obs, object ctrl)
		{
			Errors oeErrors = new Errors();

			// Init progress bar.
			HelperProgress.Init(ctrl, Resource.ImportFrom + " " + FormatName, 0, (int)streamReader.BaseStream.Length);

			int intLineNumber = 0;
			string strLine = string.Empty;
			// oeEntry is the entry being filled and carries over from one line to the next; it
			// starts null, so the first line always fetches or creates one.
			Entry oeEntry = null;

			EntryLine oeEntryLine = null;

			while ((strLine = streamReader.ReadLine()) != null)
			{
				// Progress
				HelperProgress.SetValue(ctrl, (int)streamReader.BaseStream.Position);

				intLineNumber++;
				oeErrors.LineNumber = intLineNumber;
				oeErrors.LineContent = strLine;

				// Check empty line.
				if (!string.IsNullOrEmpty(strLine))
				{
					// Fields are read by CheckLabel position, just as in CheckStructLine.
					List<string> lstLine = getFields.Split(strLine, true);

					oeEntryLine = new EntryLine(intLineNumber);
					oeEntryLine.FormatGuid = Guid;
					// The account is registered with OpenBS using the label from the last field,
					// with its type left as Inconnu.
					oeEntryLine.Account = obs.AddAccount(lstLine[(int)CheckLabel.Account], string.Empty, Guid, lstLine[(int)CheckLabel.AccountPurpose], EnumAccountTypes.Inconnu);
					DateTime dt;
					// A date parse problem is recorded, but the line is still imported.
					oeErrors.Add(HelperFormat.ParseDate(lstLine[(int)CheckLabel.Date], new string[] { "ddMMyyyy" }, out dt));

					// Pièce.
					oeEntryLine.Purpose = lstLine[(int)CheckLabel.ManuelPurpose];
					oeEntryLine.VoucherNumber = lstLine[(int)CheckLabel.VoucherNumber];

					// ToASCII.
					if (ParamsFormat.Ascii)
					{
						oeEntryLine.Purpose = HelperFormat.ToASCII(oeEntryLine.Purpose);
						oeEntryLine.VoucherNumber = HelperFormat.ToASCII(oeEntryLine.VoucherNumber);
					}

					// Capital letter.
					if (ParamsFormat.CapitalLetters)
					{
						oeEntryLine.Purpose = HelperFormat.CapitalLetter(oeEntryLine.Purpose);
                        oeEntryLine.VoucherNumber = HelperFormat.CapitalLetter(oeEntryLine.VoucherNumber);
					}

					// Only the day is kept on the line; the month and year are stored on the
					// entry.
					oeEntryLine.Day = dt.Day;

					Journal oeJournal = obs.AddJournal(lstLine[(int)CheckLabel.JournalCode], Guid, string.Empty, EnumJournalTypes.Inconnu);

					Amount oeAmount = new Amount();
					oeAmount.Debit = oeAmount.Credit = 0;
					// Any direction other than "C" is booked as a debit. Leading zeros are
					// stripped before parsing with the en-US format held in Nfi, so
					// "000000001234.50" becomes 1234.50.
					if (lstLine[(int)CheckLabel.Sens] == "C")
						oeAmount.Credit = HelperFormat.ParseDecimal(lstLine[(int)CheckLabel.Amount].TrimStart('0'), Nfi);
					else
						oeAmount.Debit = HelperFormat.ParseDecimal(lstLine[(int)CheckLabel.Amount].TrimStart('0'), Nfi);
					// The amount takes the folder's currency and is set as both the host amount
					// and the voucher amount.
					oeAmount.Currency = obs.Folder.Currency;

					oeEntryLine.HostAmount = oeAmount;
					oeEntryLine.VoucherAmount = oeAmount;

					if (oeEntry == null || oeEntry.Journal != oeJournal || oeEntry.Month != dt.Month || oeEntry.Year != dt.Year)
						oeEntry = obs.GetEntry(dt.Month, dt.Year, oeJournal.Code, Guid);
					// Lines are grouped into one entry per journal, month and year. A voucher line
					// number of 1 starts a new entry even when one already exists for that period,
					// so each voucher begins its own entry; later lines stay in the current entry,
					// and GetEntry is asked only when the journal or the period changes.
					if (oeEntry == null || int.Parse(lstLine[(int)CheckLabel.VoucherLineNumber]) == 1)
					{
						oeEntry = new Entry();
						oeEntry.FormatGuid = Guid;
						oeEntry.Journal = oeJournal;
						oeEntry.Month = dt.Month;
						oeEntry.Year = dt.Year;

						// AddEntry and InNbEntries change only when a new entry is created, while
						// InNbEntryLines grows by one for every imported line.
						obs.AddEntry(oeEntry);
						obs.InNbEntries++;
					}

					oeEntry.EntriesLines.Add(oeEntryLine);
					obs.InNbEntryLines++;
				}
			}

			return oeErrors;
		}

		/// <summary>
		/// InternalCheckForExport.
		/// </summary>
		/// <param name="obs">OpenBS</param>
		/// <param name="ctrl">Progress bar</param>
		/// <returns>Erros collection.</returns>
		protected override Errors InternalCheckForExport(OpenBS obs, object ctrl)
		{
			// Not implemented.
			throw new Exception("This method is not implemented.");
		}

		/// <summary>
		/// InternalExport.
		/// </summary>
		/// <param name="streamWriter">StreamWriter</param>
		/// <param name="obs">OpenBS</param>
		/// <param name="ctrl">Progress bar</param>
		/// <returns>Erros collection.</returns>
		protected override Errors InternalExport(StreamWriter streamWriter, OpenBS obs, object ctrl)
		{
			// Not implemented.
			throw new Exception("This method is not implemented.");
		}

		#endregion
	}
}
