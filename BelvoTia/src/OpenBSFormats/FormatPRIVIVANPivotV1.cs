/*
 * Pivot text format whose constructor sets the inherited format properties and then rebuilds the
 * ParamsFormat defaults. The base FormatPRIVIVANPivotV1Internal constructor runs first, so every
 * value assigned here overwrites what it set. The account, journal and centralizator lists are
 * cleared before journal-code and account-prefix mappings are added, so only the entries listed
 * here remain. Create returns a fresh instance, so each created format starts from these defaults.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using BelvoTia.LorvaLor;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSResources;

namespace BelvoTia.OpenBSFormats
{
	/// <summary>
	/// The constructor assigns this same GUID string to the Guid property, so the two values must
	/// be changed together.
	/// </summary>
	[Guid("42423905-eb26-4bd1-b515-1199e1a7d659")]
	class FormatPRIVIVANPivotV1 : FormatPRIVIVANPivotV1Internal
	{
		public FormatPRIVIVANPivotV1()
		{
		    Guid = new Guid("42423905-eb26-4bd1-b515-1199e1a7d659");
			FormatVersion = "1.0.0";
            FormatName = "PRIVIVAN - PivotV1";
            FormatShortName = "PRIVIVANPivotV1";
            FormatHelpName = "PRIVIVANPivotV1";
            Logiciel = "EBPPIVOTV1";
            LogicielVersion = "V1.0.0";
            // The format is marked inactive, while Importable and Exportable are both set to true.
            Active = false;
            Importable = true;
            Exportable = true;

            AccountingYear = false;
            FolderNumber = false;
            // The en-US number format uses "." as its decimal separator, which matches the Dot
            // separators set for import and export below; passing false ignores user overrides of
            // that culture.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = false;
            DecimalNumberMin = 0;
            DecimalNumberMax = 5;
            AmountNeeded = false;
            AmountSizeMax = 20;
            AccountCapitalLetters = true;
		    Centralizator = true;
		    Auxiliary = true;
            // These are format-level flags, separate from the ParamsFormat values set below; for
            // example, FixedGeneral is true here but ParamsFormat.FixedGeneral is false.
            FixedGeneral = true;
            FixedAuxiliary = true;
            AccountSizeMin = 1;
            // Sizes for accounts, auxiliaries, journal codes, vouchers and purposes all allow up
            // to 255 characters.
            AccountSizeMax = 255;
            AuxiliaryOnLetters = false;
            AuxiliaryOnMaxSize = false;
            AuxiliarySizeMin = 0;
            AuxiliarySizeMax = 255;
            JournalCapitalLetters = false;
            JournalCodeSizeMin = 1;
            JournalCodeSizeMax = 255;
            ProfitCenter = false;
            FixedProfitCenterAxis = false;
            ProfitCenterAxisMax = 0;
            ProfitCenterAxisSizeMin = 0;
            ProfitCenterAxisSizeMax = 0;
            VoucherNumberNeeded = false;
            VoucherNumberSizeMin = 0;
            VoucherNumberSizeMax = 255;
            ManualPurposeNeeded = false;
            ManualPurposeSizeMin = 0;
            ManualPurposeSizeMax = 255;
            MultiCurrency = true;
            HostAmountNeeded = false;
            Due = true;
            MultiDue = true;
            FileExtensionImport = "txt";
            FileExtensionExport = "txt";
            DefaultFileNameImport = string.Empty;
            DefaultFileNameExport = string.Empty;

		    // Clearing these lists first means they hold exactly the entries added below, whatever
		    // the base constructor put in them.
		    ParamsFormat.AccountsParams.Clear();
		    ParamsFormat.JournalsParams.Clear();
		    ParamsFormat.Centralizators.Clear();

            // Centralizator is true at the format level, but the default parameter is false and
            // the Centralizators list is left empty.
            ParamsFormat.Centralizator = false;

            ParamsFormat.Auxiliary = true;
            ParamsFormat.AuxiliaryLength = 255;

            // The default of 2 decimals lies within the range DecimalNumberMin 0 to
            // DecimalNumberMax 5 set above.
            ParamsFormat.DecimalNumber = 2;

            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = false;
            ParamsFormat.FixedAuxiliary = false;

            ParamsFormat.GeneralLength = 255;
            ParamsFormat.ProfitCenterAxisLength = 255;
            ParamsFormat.JournalCodeLength = 255;

            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;

            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Dot;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Dot;

            // Seven journal codes are mapped; "AN" and "O" both map to EnumJournalTypes.ON, so one
            // type has two codes.
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.AN));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.ON));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.AC));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.VT));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.DA));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.ON));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.AV));

		    // Thirteen account prefixes are mapped, and some overlap: "4" sits alongside "40",
		    // "41" and "42", and "5" alongside "51" and "53".
		    ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.ACCOUNT8));
            ParamsFormat.AccountsParams.Add(new AccountParams("2", EnumAccountTypes.ACCOUNT9));
            ParamsFormat.AccountsParams.Add(new AccountParams("3", EnumAccountTypes.ACCOUNT10));
            ParamsFormat.AccountsParams.Add(new AccountParams("4", EnumAccountTypes.ACCOUNT13));
            ParamsFormat.AccountsParams.Add(new AccountParams("40", EnumAccountTypes.ACCOUNT3));
            ParamsFormat.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.ACCOUNT2));
            ParamsFormat.AccountsParams.Add(new AccountParams("42", EnumAccountTypes.ACCOUNT11));
            ParamsFormat.AccountsParams.Add(new AccountParams("5", EnumAccountTypes.ACCOUNT14));
            ParamsFormat.AccountsParams.Add(new AccountParams("51", EnumAccountTypes.ACCOUNT4));
            ParamsFormat.AccountsParams.Add(new AccountParams("53", EnumAccountTypes.ACCOUNT5));
            ParamsFormat.AccountsParams.Add(new AccountParams("6", EnumAccountTypes.ACCOUNT6));
            ParamsFormat.AccountsParams.Add(new AccountParams("7", EnumAccountTypes.ACCOUNT7));
            ParamsFormat.AccountsParams.Add(new AccountParams("8", EnumAccountTypes.ACCOUNT12));

		}

		/// <summary>
		/// Returns a new instance, so the journal and account lists are rebuilt from the
		/// constructor rather than shared with this object.
		/// </summary>
		public override FormatRS Create()
		{
			return new FormatPRIVIVANPivotV1();
		}
    }
}
