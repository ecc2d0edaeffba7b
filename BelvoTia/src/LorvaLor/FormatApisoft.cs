/*
 * Describes the APISOFT accounting format purely as settings. The constructor sets the format's
 * identity, the size and character limits, the number format and the file extensions, and fills
 * the default journal and account tables in ParamsFormat. No reading or writing code sits in this
 * class, so import and export behave as FormatAPI defines them, driven by these values. Create
 * hands out a fresh instance, so each use starts from the same defaults.
 */
#region Using directives

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSFormats;
using BelvoTia.OpenBSResources;
using System;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;

#endregion

namespace BelvoTia.LorvaLor
{
	/// <summary>
	/// FormatApisoft, implementation for APISOFT.
	/// </summary>
	[Guid("A23F5CA5-AE76-4993-B6B8-75FC362FC943")]
	public class FormatApisoft : FormatAPI
	{
		/// <summary>
		/// FormatApisoft, constructor.
		/// </summary>
		public FormatApisoft() : base()
		{
			// Same value as the Guid attribute on the class; the two must stay equal for the
			// format to be identified the same way from either place.
			Guid = new Guid("A23F5CA5-AE76-4993-B6B8-75FC362FC943");
			FormatVersion = "1.0.2";
			FormatName = "APISOFT - Comptabilité Expert Version 2.00";
			FormatShortName = "APISOFT";
			FormatHelpName = "Apisoft";
			Logiciel = "APISOFT - Comptabilité Expert Version 2.00";
			LogicielVersion = "2.0";
			Active = true;
			Importable = true;
			Exportable = true;
			AccountingYear = false;

			// Folder.
			// CheckFolder.
			FolderNumber = false;

			// Account.
			// CheckAmounts.
			Nfi = new CultureInfo("en-US", false).NumberFormat;
			// Amounts take exactly two decimals, since minimum and maximum are both 2, and
			// AmountSizeMax caps their size at 12.
			DecimalSeparator = true;
			DecimalNumberMin = 2;
			DecimalNumberMax = 2;
			AmountNeeded = false;
			AmountSizeMax = 12;

			// CheckAccount.
			AccountCapitalLetters = false;
			Centralizator = false;
			Auxiliary = false;
			FixedGeneral = true;
			FixedAuxiliary = true;
			// General accounts are 1 to 9 long, the same width as ParamsFormat.GeneralLength
			// below; the auxiliary sizes are 0 because Auxiliary is off.
			AccountSizeMin = 1;
			AccountSizeMax = 9;
			AuxiliarySizeMin = 0;
			AuxiliarySizeMax = 0;
			AuxiliaryOnLetters = false;
			AuxiliaryOnMaxSize = false;

			// Journal.
			// CheckJournal.
			JournalCapitalLetters = false;
			// Journal codes run from 1 to 5, the same width as ParamsFormat.JournalCodeLength, so
			// both one-letter defaults such as "A" and two-letter ones such as "AN" fit.
			JournalCodeSizeMin = 1;
			JournalCodeSizeMax = 5;

			// ProfitCenterAxis.
			// CheckProfitCenterAxis.
			ProfitCenter = false;
			FixedProfitCenterAxis = true;
			ProfitCenterAxisMax = 0;
			ProfitCenterAxisSizeMin = 0;
			ProfitCenterAxisSizeMax = 0;

			// Entry.
			// CheckClosedJournal.

			// EntryLine.
			// CheckIdentifier.
			VoucherNumberNeeded = false;
			// Voucher numbers are optional with a maximum of 8; the manual purpose below is also
			// optional, with a maximum of 60.
			VoucherNumberSizeMin = 0;
			VoucherNumberSizeMax = 8;
        
			// CheckManualPurpose.
			ManualPurposeNeeded = false;
			ManualPurposeSizeMin = 0;
			ManualPurposeSizeMax = 60;

			// CheckMultiCurrency
			MultiCurrency = false;

			HostAmountNeeded = false;

			// CheckDue
			Due = false;

			MultiDue = false;

			// Import and export both use the txt extension, and neither has a default file name.
			FileExtensionImport = "txt";
			FileExtensionExport = "txt";
			DefaultFileNameImport = string.Empty;
			DefaultFileNameExport = string.Empty;

			// The three lists are emptied before the defaults are added, so right after
			// construction they hold only the entries listed below.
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
			// The two-digit prefixes 40, 41 and 42 sit beside the one-digit class 4, giving
			// suppliers, clients and staff their own types inside the third-party class.
			ParamsFormat.AccountsParams.Add(new AccountParams("40", EnumAccountTypes.Fournisseurs));
			ParamsFormat.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.Clients));
			ParamsFormat.AccountsParams.Add(new AccountParams("42", EnumAccountTypes.Personnel));
			ParamsFormat.AccountsParams.Add(new AccountParams("5", EnumAccountTypes.Financiers));
			ParamsFormat.AccountsParams.Add(new AccountParams("51", EnumAccountTypes.Banque));
			ParamsFormat.AccountsParams.Add(new AccountParams("53", EnumAccountTypes.Caisse));
			ParamsFormat.AccountsParams.Add(new AccountParams("6", EnumAccountTypes.Charges));
			ParamsFormat.AccountsParams.Add(new AccountParams("7", EnumAccountTypes.Produits));
			ParamsFormat.AccountsParams.Add(new AccountParams("8", EnumAccountTypes.Speciaux));
		}

		/// <summary>
		/// Create a new instance.
		/// </summary>
		/// <returns>A new instance.</returns>
		public override FormatRS Create()
		{
			// Each call runs the constructor again, so the new object carries the defaults above
			// and none of the settings changed on this instance.
			return new FormatApisoft();
		}
	}
}
