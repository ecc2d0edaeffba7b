/*
 * Reads and writes a comma-separated accounting text file whose lines are typed by their first
 * character: a "###" header naming the source product, "#" account lines, lines starting with a
 * digit for accounting lines, and ">" lines for profit-center splits of the accounting line before
 * them. Checking and importing both skip leading blank lines, treat only the first non-empty line
 * as a possible header, then send each line to a dispatcher that picks a handler by prefix. Import
 * groups accounting lines into entries by journal, month and year, and attaches ">" lines to the
 * last entry line added to the document. Export writes the header, then this format's accounts,
 * then each entry line followed by its profit-center lines. Export checking rebuilds the same
 * lines and runs them through the import checks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Linq;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSAdmin;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;

namespace BelvoTia.LorvaLor
{
	using BelvoTia.OpenBSBase.OBSTools;
	/// <summary>
	/// The attribute GUID is the same value that the constructor assigns to the Guid property,
	/// which tags the accounts, entries and lines this format creates.
	/// </summary>
	[Guid("4F1521C5-07DB-4f41-92F6-9AE3B0A90D10")]
	public class FormatImportV3 : FormatRS
	{
		#region enum

		/// <summary>
		/// Field positions of a digit-prefixed accounting line after splitting on commas, from 0 to
		/// 10; "#" account lines reuse Account (3) and ManuelPurpose (5).
		/// </summary>
		private enum CheckLabel : int
		{
			LineNumber = 0,
			Date,
			JournalCode,
			Account,
			AutoPurpose,
			ManuelPurpose,
			VoucherNumber,
			Amount,
			Sens,
			DueDate,
			Currency
		}

		/// <summary>
		/// Field positions of a "&gt;" profit-center line: axis (with its leading '&gt;'), key,
		/// then amount.
		/// </summary>
		private enum CheckAnalytique
		{
			ProfitCenterAxis = 0,
			Key,
			Amount
		}

		private enum enValidFormat
		{
			Account = 0,
			Journal = 1
		}
		#endregion
		#region Vars
		/// <summary>
		/// Number of "&gt;" lines checked since the last accounting line; CheckStructLine resets it
		/// and CheckStructLineAnalytique increments it, so lines must be checked in file order.
		/// </summary>
		private int profitCenterAxisCount;
		/// <summary>
		/// Shared by every check and import method to split a line into fields.
		/// </summary>
		private BelvoTia.OpenBSBase.OBSTools.GetFieldsFromLine splitter;
		/// <summary>
		/// Set only by Import, to whether the first non-empty line was a "###" header.
		/// </summary>
		private bool isHeader;

		#endregion

		/// <summary>
		/// The values are the character codes 'D' and 'C', but export takes the first letter of the
		/// member name instead, which yields the same letter.
		/// </summary>
		enum enSens : int
		{
			Debit = 'D',
			Credit = 'C'
		}

		public FormatImportV3()
			: base()
		{
			Guid = new Guid("4F1521C5-07DB-4f41-92F6-9AE3B0A90D10");
			FormatVersion = "1.0.0";
			FormatName = "PRIVIVAN V3 Interne";
			FormatHelpName = "EBPV3Internal";
			Logiciel = "PRIVIVAN";
			LogicielVersion = "V1.0.0";

			ProfitCenterAxisMax = 3;
			// A culture-invariant en-US number format is used so that amounts are read and written
			// with '.' as the decimal separator whatever the machine culture.
			Nfi = new CultureInfo("en-US", false).NumberFormat;

			FileExtensionImport = "txt";
			FileExtensionExport = "txt";

			// Size limits and type rules used by the inherited checks; the purpose and voucher
			// sizes also drive truncation on export.
			AmountSizeMax = 12;
			VoucherNumberSize = 15;
			ManuelPurposeSize = 60;
			DecimalNumberMax = 3;
			DecimalNumberMin = 2;
			ProfitCenterAxisSizeMax = 15;
			ProfitCenterAxisSizeMin = 6;


			AuxiliarieSizeMax = 0;
			AuxiliarieSizeMin = 0;

			IsActive = false;
			IsAuxilaire = false;
			IsCentralizator = false;
			IsProfitCenter = true;
			AccountSizeMax = 15;
			AccountSizeMin = 1;
			JournalCodeSizeMax = 8;
			JournalCodeSizeMin = 2;

			// Multi-currency is enabled because accounting lines may carry a currency code in
			// field 10.
			IsMultiDevise = true;

			AccountTypeString = HelperCheck.TypeString.AlphaNumeric;
			JournalCodeTypeString = HelperCheck.TypeString.AlphaNumeric;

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
			ParamsFormat.CapitalLetters = true;
			ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
			ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;
			IsDecimalSeparator = false;


			// Fields are comma-separated rather than fixed-width, and the double quote is
			// registered because export wraps purpose and voucher in quotes.
			splitter = new GetFieldsFromLine();
			splitter.IsFixed = false;
			splitter.SpecialChars.Add('"');
			splitter.SplitChars = ",";
		}

		/// <summary>
		/// Returns true for a "###" line and stores any text after the three hashes as the folder's
		/// source product; a bare "###" is still a header but leaves ProductSource unchanged.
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

		#region Checks
		/// <summary>
		/// Checks one "&gt;" line. After three of them (ProfitCenterAxisMax) under the same
		/// accounting line, the fourth is rejected before its fields are read, and the counter is
		/// not increased for a rejected line.
		/// </summary>
		private Errors CheckStructLineAnalytique(string line, int number)
		{
			Errors listErrors = new Errors();
			BelvoTia.OpenBSBase.OBSError.Error error;
			if (this.profitCenterAxisCount >= ProfitCenterAxisMax)
			{
				error = new BelvoTia.OpenBSBase.OBSError.Error(
				EnumErrors.TooManyAnalyticalLine,
					Resource.TooManyAnalyticalLine);
				error.InfoComp.Add(Resource.LineNumber,
					number.ToString());
				error.InfoComp.Add(Resource.Line, line);
				listErrors.Add(error);
				return listErrors;
			}
			List<string> fields = splitter.Split(line, true);
			// Only the amount field is validated here, against ParamsFormat.DecimalNumber decimals
			// (2 by default); axis and key are not checked.
			if ((error = CheckAmount(fields[(int)CheckAnalytique.Amount], ParamsFormat.DecimalNumber)) != null)
			{
				error.InfoComp.Add(Resource.LineNumber,
					number.ToString());
				error.InfoComp.Add(Resource.Line, line);

				listErrors.Add(error);
			}
			profitCenterAxisCount++;

			return listErrors;
		}

		/// <summary>
		/// Checks a "#" account line: a line that cannot be split gives LineInvalid, otherwise the
		/// account code is checked, and the name in field 5 only if the code produced no fatal
		/// error.
		/// </summary>
		private Errors CheckStructLinePCG(string line, int number)
		{
			Error error = null;

			Errors listErrors = new Errors();
			List<string> fields = splitter.Split(line, true);
			if (fields == null)
			{
				error = new Error(EnumErrors.Line, Resource.LineInvalid);
				error.InfoComp.Add(Resource.LineNumber, number.ToString());
				error.InfoComp.Add(Resource.Line, line);
				listErrors.Add(error);
				return listErrors;
			}
			Account account = new Account();
			account.General = fields[(int)CheckLabel.Account];

			listErrors.Add(CheckAccount(account));

			if (listErrors.Fatal == 0)
			{
				listErrors.Add(CheckManualPurpose(fields[(int)CheckLabel.ManuelPurpose]));

			}
			return listErrors;

		}

		/// <summary>
		/// Validates one line by its first character and returns its errors; isImport is false when
		/// export lines are checked, and its negation is passed to CheckDate. A line that starts
		/// with none of '&gt;', '#' or a digit yields no errors.
		/// </summary>
		private Errors CheckStructLine(bool isImport, string line, int number, OpenBS documentSource)
		{
			Error error = null;
			Errors listErrors = new Errors();
			if (line.StartsWith(">"))
			{
				// A ">" line given number 0 is rejected as invalid without checking its fields.
				if (number == 0)
				{
					listErrors.Add(new Error(EnumErrors.Line, Resource.LineInvalid));
					return listErrors;
				}
				return CheckStructLineAnalytique(line, number);

			}
			if (line.StartsWith("#"))
			{

				return CheckStructLinePCG(line, number);

			}
			if (char.IsNumber(line, 0))
			{
				// Each accounting line starts a new group of ">" lines, so the three-line limit
				// applies per accounting line.
				profitCenterAxisCount = 0;
				List<string> fields = splitter.Split(line, true);
				if (fields == null)
				{
					error = new Error(EnumErrors.Line, Resource.LineInvalid);
					error.InfoComp.Add(Resource.LineNumber, number.ToString());
					error.InfoComp.Add(Resource.Line, line);
					listErrors.Add(error);
					return listErrors;
				}
				DateTime date = DateTime.MinValue;
				listErrors.Add(CheckLineNumber(fields[(int)CheckLabel.LineNumber]));
				DateTime dueDate;
				Journal journal = new Journal();
				// Each later check runs only while no fatal error has been found, so only the
				// first fatal problem in a line is reported and later fields are not read.
				if (listErrors.Fatal == 0)
				{
					journal.Code = fields[(int)CheckLabel.JournalCode];
					listErrors.Add(CheckJournal(journal));
				}

				Account account;
				if (listErrors.Fatal == 0)
				{
					// The date may have a two- or four-digit year; date keeps DateTime.MinValue if
					// it is never parsed, which later disables the closed-journal check.
					listErrors.Add(HelperCheck.GetDate(fields[(int)CheckLabel.Date],
						new string[] { "ddMMyy", "ddMMyyyy" }, out date));
				}
				if (listErrors.Fatal == 0)
				{
					listErrors.Add(CheckDate(!isImport, date, null, documentSource));
				}
				if (listErrors.Fatal == 0)
				{
					account = new Account();
					account.General = fields[(int)CheckLabel.Account];

					listErrors.Add(CheckAccount(account));



				}
				if (listErrors.Fatal == 0)
				{
					listErrors.Add(CheckAutoPurpose(fields[(int)CheckLabel.AutoPurpose]));

				}
				if (listErrors.Fatal == 0)
				{
					listErrors.Add(CheckManualPurpose(fields[(int)CheckLabel.ManuelPurpose]));

				}
				if (listErrors.Fatal == 0)
				{
					listErrors.Add(CheckVoucherNumber(fields[(int)CheckLabel.VoucherNumber]));

				}
				if (listErrors.Fatal == 0)
				{
					listErrors.Add(CheckAmount(fields[(int)CheckLabel.Amount], ParamsFormat.DecimalNumber));

				}

				if (listErrors.Fatal == 0)
				{
					listErrors.Add(CheckSens(fields[(int)CheckLabel.Sens],
						"C", "D"));

				}
				// The due date and currency fields are optional, so their indexes are compared
				// with the field count first.
				if (listErrors.Fatal == 0 && (int)CheckLabel.DueDate < fields.Count)
				{

					// An error returned by this parse is discarded; only a due date that parsed to
					// a value other than DateTime.MinValue is compared with the entry date.
					HelperCheck.GetDate(fields[(int)CheckLabel.DueDate],
											new string[] { "ddMMyy", "ddMMyyyy" }, out dueDate);
					if (listErrors.Fatal == 0 &&
						DateTime.Compare(dueDate, DateTime.MinValue) != 0)
					{
						listErrors.Add(CheckDueDate(dueDate, date));
					}
				}
				if (listErrors.Fatal == 0 && (int)CheckLabel.Currency < fields.Count)
				{
					listErrors.Add(CheckCurrency(fields[(int)CheckLabel.Currency],
					  3));
				}
				if (listErrors.Fatal == 0 && date != DateTime.MinValue)
				{
					listErrors.Add(CheckClosedJournal(isImport, documentSource, journal, date));
				}
			}
			// Errors that do not already have a Line entry receive the line number under that key,
			// so every returned error can be traced to its position.
			foreach (Error err in listErrors)
			{
				if (!err.InfoComp.ContainsKey(Resource.Line))
				{
					err.InfoComp.Add(Resource.Line, number.ToString());
				}
			}
			return listErrors;
		}
		//EXPORT
		#endregion
		#region Check/Export

		private void GetLineFromDocument(int lineNumber, Entry entry,
			EntryLine entryline, OpenBS documentSource, out string sLine)
		{
			// Builds one export line for an entry line. If the account or journal has no joint
			// counterpart, sLine receives the formatted AccountJointNull or JournalJointNull
			// message instead of a line, and CheckForExport recognises it by comparing the text.
			decimal amount = new decimal(0);
			string currencyCode = "";
			char sens = '\0';
			Account account;
			Journal journal;

			account = documentSource.Data.AccountsJoints.Find(
				entryline.Account, documentSource.Folder.Format1To2);
			journal = documentSource.Data.JournalsJoints.Find(entry.Journal, documentSource.Folder.Format1To2);
			if (account == null)
			{
				sLine = string.Format(Resource.AccountJointNull, entryline.Account);
				return;
			}
			if (journal == null)
			{
				sLine = string.Format(Resource.JournalJointNull, entry.Journal.Code);
				return;
			}
			// The line's date is made from the entry's year and month and the line's own day.
			DateTime dt = new DateTime(entry.Year, entry.Month, entryline.Day);

			//Si on redate à la création des AN
			if (documentSource.Folder.RedatingAN && journal.Type == EnumJournalTypes.AN)
			{
				if (DateTime.Compare(dt, documentSource.Folder.StartingDate) < 0)
				{
					//On redate manuellement au début
					dt = documentSource.Folder.StartingDate;
				}
			}
			// The output order follows CheckLabel: line number, ddMMyy date, journal, account plus
			// auxiliary code, and an empty auto-purpose field.
			sLine = lineNumber + ",";
			sLine = sLine + dt.ToString("ddMMyy") + "," +
			  journal.Code + "," + account.General + account.Auxiliary + ",,";
			string voucher, purpose;

			string str = entryline.Purpose;
			if (ParamsFormat.Ascii)
			{
				str = HelperProposal.ToASCII(str);
			}

			if (ParamsFormat.CapitalLetters)
			{
				str = HelperProposal.CapitalLetter(str);
			}

			// The purpose is cut to ManuelPurposeSize (60) characters from the side chosen by
			// CutPurposeRight.
			if (ParamsFormat.CutPurposeRight)
			{
				purpose = HelperProposal.TruncateRight(str, ManuelPurposeSize);
			}
			else
			{
				purpose = HelperProposal.TruncateLeft(str, ManuelPurposeSize);
			}
			str = entryline.VoucherNumber;
			if (ParamsFormat.Ascii)
			{
				str = HelperProposal.ToASCII(str);
			}

			if (ParamsFormat.CapitalLetters)
			{
				str = HelperProposal.CapitalLetter(str);
			}

			// The voucher is cut to VoucherNumberSize (15); the flag is negated, so the default
			// CutVoucherRight = false selects TruncateLeft.
			if (!ParamsFormat.CutVoucherRight)
			{
				voucher = HelperProposal.TruncateLeft(str, VoucherNumberSize);
			}
			else
			{
				voucher = HelperProposal.TruncateRight(str, VoucherNumberSize);
			}
			// Semicolons and double quotes in the purpose become spaces, so the text cannot close
			// the quotes that wrap it.
			sLine = sLine + "\"" + purpose.Replace(';', ' ').Replace('"', ' ') + "\",";
			sLine = sLine + "\"" + voucher + "\",";
			// When a voucher-currency amount is present it is written with the voucher currency
			// code; otherwise the host amount and code are used.
			if (!entryline.VoucherCurrencyAmount.IsNull())
			{
				// A non-zero credit gives sens 'C' and the credit amount; any other case writes
				// the debit with 'D', even when the debit is zero.
				if (entryline.VoucherCurrencyAmount.Credit != new decimal(0))
				{
					amount = entryline.VoucherCurrencyAmount.Credit;
					sens = enSens.Credit.ToString().ToCharArray()[0];
				}
				else
				{
					amount = entryline.VoucherCurrencyAmount.Debit;
					sens = enSens.Debit.ToString().ToCharArray()[0];
				}
				currencyCode = entryline.VoucherCurrencyCode;
			}
			else
			{
				if (entryline.HostCurrencyAmount.Credit != new decimal(0))
				{
					amount = entryline.HostCurrencyAmount.Credit;
					sens = enSens.Credit.ToString().ToCharArray()[0];
				}
				else
				{
					amount = entryline.HostCurrencyAmount.Debit;
					sens = enSens.Debit.ToString().ToCharArray()[0];
				}
				currencyCode = entryline.HostCurrencyCode;
			}


			// "F" with the en-US format uses two decimals and no grouping, so 1234.5 is written as
			// 1234.50.
			sLine = sLine + amount.ToString("F", Nfi) + ",";
			sLine = sLine + sens;

			// Only the first due date is written. For AN journals with redating enabled, a date
			// earlier than the folder start date is replaced by the start date; without dues the
			// field is left empty.
			if (entryline.Dues != null && entryline.Dues.Count > 0)
			{
				//On change la date d'echeance si demandé
				if (documentSource.Folder.RedatingAN && journal.Type == EnumJournalTypes.AN)
				{
					DateTime anEntryDate = ((Due)entryline.Dues[0]).Date;
					if (DateTime.Compare(anEntryDate, documentSource.Folder.StartingDate) < 0)
					{
						sLine = sLine + "," + documentSource.Folder.StartingDate.ToString("ddMMyy");
					}
					else
					{
						sLine = sLine + "," + ((Due)entryline.Dues[0]).Date.ToString("ddMMyy");
					}
				}
				else
				{
					sLine = sLine + "," + ((Due)entryline.Dues[0]).Date.ToString("ddMMyy");
				}
			}
			else
			{
				sLine = sLine + ",";
			}
			// The currency code is the eleventh field (index 10).
			sLine = sLine + "," + currencyCode;
		}


		#endregion Check/Export
		#region Public methods

		#region Checks
		/// <summary>
		/// Checks a file before import using the same line numbering and blank-line rules as
		/// Import, but without building anything except the folder's ProductSource from a header.
		/// </summary>
		public override Errors CheckForImport(string fileNameIn, OpenBS documentSource, object ctrl)
		{
			Errors listErrors = new Errors();
			string sLine = "";
			int number = 1;

			listErrors.AddRange(base.CheckForImport(fileNameIn, documentSource, ctrl));
			if (listErrors.Fatal == 0)
			{
				// Encoding.Default is used, with byte-order-mark detection enabled by the last
				// argument.
				using (StreamReader fStream = new StreamReader(fileNameIn,
					Encoding.Default, true))
				{
					while ((sLine = fStream.ReadLine()) != null)
					{
						if (!string.IsNullOrEmpty(sLine))
						{
							break;
						}
					}
					// A file containing only blank lines is reported as FileEmpty and not checked
					// further.
					if (sLine == null)
					{
						listErrors.Add(new Error(EnumErrors.FileEmpty,
							string.Format(Resource.FileEmpty, fileNameIn)));
						return listErrors;
					}
					// A header line is not counted, so the first data line after it is number 1.
					if (!CheckHeader(sLine, documentSource))
					{

						listErrors.AddRange(CheckStructLine(true, sLine, number, documentSource));
						number++;
					}
					// Progress runs over byte positions; StreamReader buffers its input, so
					// Position can move ahead of the line being read.
					HelperProgress.Init(ctrl, Resource.CheckForImportFrom
						+ " " + FormatName, 0,
						(int)fStream.BaseStream.Length);
					while ((sLine = fStream.ReadLine()) != null)
					{
						HelperProgress.SetValue(ctrl, (int)fStream.BaseStream.Position);
						if (!string.IsNullOrEmpty(sLine))
						{
							listErrors.AddRange(CheckStructLine(true, sLine, number, documentSource));

						}
						// Blank lines inside the file are skipped but still counted, so the
						// numbers match their positions after the first non-empty line.
						number++;
					}
				}
			}
			return listErrors;
		}

		/// <summary>
		/// Adds the account from a "#" line, named from field 5 and tagged with this format's Guid;
		/// the other parameters are not used.
		/// </summary>
		private void ImportCompte(string sLine, Errors listErrors, ref Entry writting,
		 ref EntryLine writtingLine, OpenBS documentSource)
		{
			List<string> fields = splitter.Split(sLine, true);
			Account account = new Account();
			account.General = fields[(int)CheckLabel.Account];
			account.FormatGuid = Guid;
			account.FullName = fields[(int)CheckLabel.ManuelPurpose];
			documentSource.AddAccount(account);

		}

		/// <summary>
		/// Builds an entry line from an accounting line and adds it to the current entry, switching
		/// writting when the journal, month or year changes.
		/// </summary>
		private void ImportLineComptable(string sLine, Errors listErrors,
			ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
		{
			List<string> fields = splitter.Split(sLine, true);

			writtingLine = new EntryLine();
			writtingLine.FormatGuid = Guid;

			writtingLine.Account = documentSource.AddAccount(fields[(int)CheckLabel.Account],
				"", Guid, "");
			writtingLine.Purpose = fields[(int)CheckLabel.ManuelPurpose];
			writtingLine.VoucherNumber = fields[(int)CheckLabel.VoucherNumber];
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

			DateTime date;
			HelperCheck.GetDate(fields[(int)CheckLabel.Date],
				new string[] { "ddMMyy", "ddMMyyyy" }, out date);
			writtingLine.Day = date.Day;
			Amount amount = new Amount();
			// Only the exact text "C" is treated as credit; any other sens value goes to debit.
			if (fields[(int)CheckLabel.Sens] == "C")
			{
				amount.Credit =
					HelperCheck.ParseDecimal(fields[(int)CheckLabel.Amount].Trim(), Nfi);
			}
			else
			{
				amount.Debit =
					HelperCheck.ParseDecimal(fields[(int)CheckLabel.Amount].Trim(), Nfi);
			}
			// With a currency field present, an empty code or the folder currency fills both host
			// and voucher amounts in the folder currency, and any other code sets only the voucher
			// amount and code.
			if (fields.Count > 10)
			{
				if (fields[10].Length == 0
				  || fields[10].CompareTo(documentSource.getFolderCurrency()) == 0)
				{
					writtingLine.HostCurrencyAmount = amount;
					writtingLine.HostCurrencyCode = documentSource.getFolderCurrency();
					writtingLine.VoucherCurrencyAmount = amount;
					writtingLine.VoucherCurrencyCode = documentSource.getFolderCurrency();
				}
				else
				{
					writtingLine.VoucherCurrencyAmount = amount;
					writtingLine.VoucherCurrencyCode = fields[(int)CheckLabel.Currency];
				}
			}
			else
			{
				//... on met tout en devise interne (à l'ancienne, quand on ne savait pas recuperer
				//les codes devises dans les filtres)
				writtingLine.HostCurrencyAmount = amount;
				writtingLine.HostCurrencyCode = documentSource.getFolderCurrency();
				writtingLine.VoucherCurrencyAmount = amount;
				writtingLine.VoucherCurrencyCode = documentSource.getFolderCurrency();
			}
			// The due date takes the line's full amount and is added only when it parses without
			// error.
			if (fields.Count > 9 && fields[(int)CheckLabel.DueDate].Length > 0)
			{
				DateTime dateDue;
				if (HelperCheck.GetDate(fields[(int)CheckLabel.DueDate],
					new string[] { "ddMMyy", "ddMMyyyy" }, out dateDue) == null)
				{
					writtingLine.Dues.Add(new Due(dateDue, amount));
				}
			}
			// int.Parse throws if the line number field is not an integer.
			writtingLine.LineNumber = int.Parse(fields[(int)CheckLabel.LineNumber]);
			Journal journal;
			journal = documentSource.AddJournal(fields[(int)CheckLabel.JournalCode],
				Guid, "");
			// A new entry is needed for the first line or when the journal code, month or year
			// differs from the current one; the previous entry is handed to the document first.
			if (writting == null || writting.Journal.Code.CompareTo(journal.Code) != 0
				|| writting.Month != date.Month || writting.Year != date.Year)
			{
				if (writting != null)
				{
					documentSource.AddEntry(writting);
				}
				// The first entry is always created new; later switches first look for an existing
				// entry with the same month, year, journal and Guid, and reuse it when found.
				if (writting == null || (writting = documentSource.GetEntry(date.Month, date.Year,
					journal.Code, Guid)) == null
				)
				{
					writting = new Entry();
					writting.FormatGuid = Guid;
					writting.Journal = journal;
					writting.Month = date.Month;
					writting.Year = date.Year;
				}
			}
			writting.EntriesLines.Add(writtingLine);
		}

		/// <summary>
		/// Attaches a "&gt;" line to the last entry line added to the last entry in the document,
		/// so it must come after its accounting line.
		/// </summary>
		private void ImportLineAnalytique(string sLine, Errors listErrors, ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
		{
			List<string> fields = splitter.Split(sLine, true);
			EntryLine line = documentSource.Document.Entries.LastEntryAdd.EntriesLines.LastEntryLineAdd;

			ProfitCenterLine profitCenterLine = new ProfitCenterLine();

			profitCenterLine.ProfitCenterAxis =
				documentSource.AddProfitCenterAxis(fields[(int)CheckAnalytique.ProfitCenterAxis].TrimStart('>'), Guid);
			profitCenterLine.Key = fields[(int)CheckAnalytique.Key];
			profitCenterLine.Name = line.Purpose;
			// The split is put on the same side as its parent line: a line with a voucher currency
			// code is judged by its voucher credit, and otherwise by its host credit.
			if (line.VoucherCurrencyCode != string.Empty)
			{
				if (line.VoucherCurrencyAmount.Credit != new decimal(0))
				{
					profitCenterLine.Amount.Credit =
						  HelperCheck.ParseDecimal(fields[(int)CheckAnalytique.Amount], Nfi);
				}
				else
				{
					profitCenterLine.Amount.Debit =
						  HelperCheck.ParseDecimal(fields[(int)CheckAnalytique.Amount], Nfi);
				}
			}
			else
			{
				if (line.HostCurrencyAmount.Credit != new decimal(0))
				{
					profitCenterLine.Amount.Credit =
						   HelperCheck.ParseDecimal(fields[(int)CheckAnalytique.Amount], Nfi);
				}
				else
				{
					profitCenterLine.Amount.Debit =
							HelperCheck.ParseDecimal(fields[(int)CheckAnalytique.Amount], Nfi);
				}
			}
			line.ProfitCenterLines.Add(profitCenterLine);
		}

		/// <summary>
		/// Lines with any other first character, including a "###" after the first line's position,
		/// are matched by the '#' test or ignored.
		/// </summary>
		private void ImportLine(string sLine, Errors listErrors, ref Entry writting, ref EntryLine writtingLine, OpenBS documentSource)
		{
			if (sLine.StartsWith(">"))
			{
				ImportLineAnalytique(sLine, listErrors, ref writting, ref writtingLine, documentSource);
				return;
			}
			if (sLine.StartsWith("#"))
			{
				ImportCompte(sLine, listErrors, ref writting, ref writtingLine, documentSource);
				return;
			}
			if (char.IsNumber(sLine, 0))
			{
				ImportLineComptable(sLine, listErrors, ref writting, ref writtingLine, documentSource);
				// The current entry is passed to AddEntry after every accounting line, so the last
				// entry in the file reaches the document even though no later line triggers the
				// switch in ImportLineComptable.
				documentSource.AddEntry(writting);
			}
		}
		#endregion Checks
		#region Import/Export
		/// <summary>
		/// Imports the file into documentSource in file order, then checks all entries once the
		/// import has no fatal error.
		/// </summary>
		public override Errors Import(bool withCheck, OpenBS documentSource, string fileNameIn, object ctrl)
		{
			Errors listErrors = new Errors();
			listErrors.AddRange(base.Import(withCheck, documentSource, fileNameIn, ctrl));
			if (listErrors.Fatal == 0)
			{
				using (StreamReader fStream = new StreamReader(fileNameIn,
					Encoding.Default, true))
				{
					string sLine;
					Entry writting = null;
					EntryLine writtingLine = null;
					while ((sLine = fStream.ReadLine()) != null)
					{
						if (!string.IsNullOrEmpty(sLine))
						{
							break;
						}
					}
					if (sLine == null)
					{
						listErrors.Add(new Error(EnumErrors.FileEmpty,
							string.Format(Resource.FileEmpty, fileNameIn)));
						return listErrors;
					}
					// The header result is kept in isHeader, and only a non-header first line is
					// imported as data.
					isHeader = CheckHeader(sLine, documentSource);
					if (!isHeader)
					{
						ImportLine(sLine, listErrors, ref writting, ref writtingLine, documentSource);
					}
					HelperProgress.Init(ctrl, Resource.ImportFrom
						+ " " + FormatName, 0,
						(int)fStream.BaseStream.Length);

					while ((sLine = fStream.ReadLine()) != null)
					{
						HelperProgress.SetValue(ctrl, (int)fStream.BaseStream.Position);

						if (!string.IsNullOrEmpty(sLine))
						{
							ImportLine(sLine, listErrors, ref writting, ref writtingLine, documentSource);
						}
					}
				}
			}
			// CheckEntries runs on the whole document after all lines are read, taking account of
			// the folder's AN redating setting.
			if (listErrors.Fatal == 0)
			{
				listErrors.AddRange(CheckEntries(documentSource.Document.Entries,
					documentSource.Folder.RedatingAN));
			}
			return listErrors;
		}

		/// <summary>
		/// Rebuilds each export line in memory and validates it with the import checks instead of
		/// writing it.
		/// </summary>
		public override Errors CheckForExport(OpenBS documentSource, object ctrl)
		{
			Errors listErrors = new Errors();
			listErrors.AddRange(base.CheckForExport(documentSource, ctrl));
			if (listErrors.Fatal == 0)
			{
				string sLine = "";
				int number = 1;
				Document doc = documentSource.Document;
				int progress = 0;
				// The progress total is all entry lines plus the accounts tagged with this
				// format's Guid.
				foreach (Entry entry in doc.Entries)
				{
					progress += entry.EntriesLines.Count;
				}
				foreach (Account account in documentSource.Data.Accounts)
				{
					if (account.FormatGuid == Guid)
					{
						progress++;
					}
				}
				HelperProgress.Init(ctrl, Resource.CheckForExportTo + " " + FormatName, 0, progress);
				progress = 0;
				foreach (Account account in documentSource.Data.Accounts)
				{
					if (account.FormatGuid == Guid)
					{
						HelperProgress.SetValue(ctrl, progress++);
						sLine = "#,,,";
						sLine = sLine + account.General;
						sLine = sLine + ",,\"";
						sLine = sLine + account.FullName;
						sLine = sLine + "\",\"\",,,,";
						// The account line is checked with the progress value after it was
						// incremented, so the first account is number 1.
						listErrors.AddRange(CheckStructLinePCG(sLine, progress));
					}
				}
				foreach (Entry entry in doc.Entries)
				{
					foreach (EntryLine line in entry.EntriesLines)
					{
						HelperProgress.SetValue(ctrl, progress++);
						// The progress counter is already incremented, so with two own-format
						// accounts the first entry line is numbered 3.
						GetLineFromDocument(progress, entry, line, documentSource, out sLine);
						// A joint-lookup failure is recognised by matching the message text that
						// GetLineFromDocument put in sLine.
						if (sLine == string.Format(Resource.AccountJointNull, line.Account)
							|| sLine == string.Format(Resource.JournalJointNull, entry.Journal.Code))
						{
							Error joinError = new Error(EnumErrors.Line, sLine);
							joinError.InfoComp.Add(Resource.LineNumber, number.ToString());
							joinError.InfoComp.Add(Resource.Line, sLine);
							listErrors.Add(joinError);
						}
						// The accounting line is checked before its ">" lines, which resets the
						// three-line counter for them.
						listErrors.AddRange(CheckStructLine(false, sLine, number++, documentSource));
						for (int i = 0; i < line.ProfitCenterLines.Count; i++)
						{
							// The axis is concatenated as an object here, whereas Export writes
							// its FullName.
							sLine = ">" + line.ProfitCenterLines[i].ProfitCenterAxis;
							sLine = sLine + "," + line.ProfitCenterLines[i].Key;
							if (line.ProfitCenterLines[i].Amount.Debit != new decimal(0))
							{
								sLine = sLine + "," + line.ProfitCenterLines[i].Amount.Debit.ToString("F", Nfi);
							}
							else
							{
								sLine = sLine + "," + line.ProfitCenterLines[i].Amount.Credit.ToString("F", Nfi);
							}

							listErrors.AddRange(CheckStructLine(false, sLine, number++, documentSource));
						}
					}
				}
			}
			return listErrors;
		}

		/// <summary>
		/// Writes the header, this format's accounts, then every entry line followed by its
		/// profit-center lines, overwriting fileNameOut.
		/// </summary>
		public override Errors Export(bool withCheck, OpenBS documentSource, string fileNameOut, object ctrl)
		{
			Errors listErrors = new Errors();
			listErrors.AddRange(base.Export(withCheck, documentSource, fileNameOut, ctrl));
			if (listErrors.Fatal == 0)
			{
				string sLine = "";
				Document doc = documentSource.Document;
				using (StreamWriter fStream = new StreamWriter(fileNameOut, false, Encoding.Default))
				{
					// The header carries the folder's source product when Format1To2 is set, and
					// otherwise the target format's name.
					if (documentSource.Folder.Format1To2)
					{
						fStream.WriteLine("###" + documentSource.Folder.ProductSource);
					}
					else
					{
						fStream.WriteLine("###" + documentSource.Format2.FormatName);
					}
					int progress = 0;
					foreach (Entry entry in doc.Entries)
					{
						progress += entry.EntriesLines.Count;
					}
					foreach (Account account in documentSource.Data.Accounts)
					{
						if (account.FormatGuid == Guid)
						{
							progress++;
						}
					}
					HelperProgress.Init(ctrl, Resource.ExportTo + " " + FormatName, 0, progress);
					progress = 0;
					foreach (Account account in documentSource.Data.Accounts)
					{
						if (account.FormatGuid == Guid)
						{
							HelperProgress.SetValue(ctrl, progress++);
							sLine = "#,,,";
							sLine = sLine + account.General;
							sLine = sLine + ",,\"";
							sLine = sLine + account.FullName;
							sLine = sLine + "\",\"\",,,,";
							fStream.WriteLine(sLine);
						}
					}
					foreach (Entry entry in doc.Entries)
					{
						foreach (EntryLine line in entry.EntriesLines)
						{
							HelperProgress.SetValue(ctrl, progress++);
							GetLineFromDocument(progress, entry, line, documentSource, out sLine);
							fStream.WriteLine(sLine);
							for (int i = 0; i < line.ProfitCenterLines.Count; i++)
							{
								// Profit-center lines give the axis full name, the key, and the
								// debit if it is non-zero, or else the credit.
								sLine = ">" + line.ProfitCenterLines[i].ProfitCenterAxis.FullName;
								sLine = sLine + "," + line.ProfitCenterLines[i].Key;
								if (line.ProfitCenterLines[i].Amount.Debit != new decimal(0))
								{
									sLine = sLine + "," + line.ProfitCenterLines[i].Amount.Debit.ToString("F", Nfi);
								}
								else
								{
									sLine = sLine + "," + line.ProfitCenterLines[i].Amount.Credit.ToString("F", Nfi);
								}
								fStream.WriteLine(sLine);
							}
						}
					}
				}
			}
			return listErrors;

		}
		#endregion Import/Export
		#endregion Public methods

		#region Check-View
		/// <summary>
		/// Adds to the base account check that the general code must begin with a digit: "411000"
		/// passes, "C411" gives AccountInvalid with both codes attached.
		/// </summary>
		public override Error CheckAccount(Account account)
		{
			Error error = base.CheckAccount(account);
			if (error == null && account.General.Length > 0)
			{
				if (!BelvoTia.OpenBSBase.OBSTools.HelperProposal.IsNumber(account.General[0]))
				{
					error = new Error(EnumErrors.AccountInvalid,
						Resource.AccountInvalid);
					error.InfoComp.Add(Resource.AccountGeneral, account.General);
					error.InfoComp.Add(Resource.AccountAuxilaire, account.Auxiliary);
					return error;
				}
			}
			return error;
		}
		#endregion Check-View
		#region Virtual methods
		/// <summary>
		/// Returns a fresh instance, so each caller gets its own splitter and "&gt;" line counter.
		/// </summary>
		public override FormatRS Create()
		{
			return new FormatImportV3();
		}
		#endregion Virtual methods

	}
}
