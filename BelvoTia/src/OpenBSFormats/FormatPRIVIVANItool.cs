/*
 * Describes the "PRIVIVAN - Itool" accounting exchange format by filling inherited settings in the
 * constructor: identification, labels, amount, account, journal, voucher and due-date limits, then
 * a ParamsFormat block of default parameters with journal, account and centralizator tables. The
 * format is marked active but neither importable nor exportable. Create is an override that builds
 * a new instance, so every copy obtained through it runs this same constructor and starts from
 * identical settings.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace BelvoTia.OpenBSFormats
{
	/// <summary>
	/// Format PRIVIVAN - Itool.
	/// </summary>
	[Guid("dcfc6e33-7fd9-4c7e-a712-ea39a653a737")]
	internal class FormatPRIVIVANItool : FormatPRIVIVANItoolInternal
	{
		/// <summary>
		/// Construction
		/// </summary>
		public FormatPRIVIVANItool()
		{
			// Identification
			this.Guid = new Guid("dcfc6e33-7fd9-4c7e-a712-ea39a653a737");
			// The Guid is the same value as the Guid attribute on the class, so the two must be
			// kept identical if either changes.
			this.FormatVersion = "1.0.0";
			
			// Intitulés
			this.FormatName = "PRIVIVAN - Itool";
			this.FormatShortName = "PRIVIVANItool";
			this.FormatHelpName = "PRIVIVANItool";
			this.Logiciel = "EBPITOOL";
			this.LogicielVersion = "V1.0.0";
			this.Active = true;
			this.Importable = false;
			this.Exportable = false;
			
			// Exercices comptables
			this.AccountingYear = false;
			
			// Dossiers comptables
			this.FolderNumber = false;

			// Format des montants
			this.Nfi = new CultureInfo("en-US", false).NumberFormat;
			// The number format comes from en-US with user overrides turned off, so machine-level
			// regional settings cannot change it and the decimal separator stays a dot.
			this.DecimalSeparator = false;
			this.DecimalNumberMin = 0;
			// Amounts may carry from 0 to 5 decimals and take at most 20 characters.
			this.DecimalNumberMax = 5;
			this.AmountNeeded = false;
			this.AmountSizeMax = 20;
			
			// Format des comptes
			this.AccountCapitalLetters = true;
			this.Centralizator = false;
			this.Auxiliary = true;
			this.FixedGeneral = true;
			this.FixedAuxiliary = true;
			// Minimum and maximum are both 6, so a general account must be exactly 6 characters,
			// for example "401000", while auxiliary codes may run from 1 to 6 characters.
			this.AccountSizeMin = 6;
			this.AccountSizeMax = 6;
			this.AuxiliaryOnLetters = true;
			this.AuxiliaryOnMaxSize = true;
			this.AuxiliarySizeMin = 1;
			this.AuxiliarySizeMax = 6;
			
			// Format des journaux
			this.JournalCapitalLetters = true;
			// Journal codes run from 1 to 10 characters, which matches JournalCodeLength of 10 in
			// the parameter defaults further down.
			this.JournalCodeSizeMin = 1;
			this.JournalCodeSizeMax = 10;
			
			// Format des axes de centre de profit
			this.ProfitCenter = false;
			this.FixedProfitCenterAxis = false;
			this.ProfitCenterAxisMax = 0;
			this.ProfitCenterAxisSizeMin = 0;
			this.ProfitCenterAxisSizeMax = 0;

			// Format des numéros de pièces
			this.VoucherNumberNeeded = false;
			// Voucher numbers are optional, with a length from 0 to 255 characters.
			this.VoucherNumberSizeMin = 0;
			this.VoucherNumberSizeMax = 255;
			
			// Format des objets des écritures
			this.ManualPurposeNeeded = false;
			// Entry purposes are likewise optional, from 0 to 255 characters.
			this.ManualPurposeSizeMin = 0;
			this.ManualPurposeSizeMax = 255;
			
			// Format des devises
			this.MultiCurrency = false;
			this.HostAmountNeeded = false;
			
			// Format des échéance
			this.Due = true;
			this.MultiDue = false;
			
			// Extension des fichiers
			this.FileExtensionImport = "txt";
			this.FileExtensionExport = "txt";
			this.DefaultFileNameImport = String.Empty;
			this.DefaultFileNameExport = String.Empty;

			// Format des Params
			this.ParamsFormat.AccountsParams.Clear();
			this.ParamsFormat.JournalsParams.Clear();
			this.ParamsFormat.Centralizators.Clear();
			this.ParamsFormat.Centralizator = false;
			this.ParamsFormat.Auxiliary = true;
			this.ParamsFormat.AuxiliaryLength = 6;
			// Two decimals by default, inside the 0 to 5 range allowed above.
			this.ParamsFormat.DecimalNumber = 2;
			this.ParamsFormat.FixedProfitCenterAxis = false;
			this.ParamsFormat.FixedGeneral = true;
			this.ParamsFormat.FixedAuxiliary = false;
			this.ParamsFormat.GeneralLength = 6;
			this.ParamsFormat.ProfitCenterAxisLength = 6;
			this.ParamsFormat.JournalCodeLength = 10;
			this.ParamsFormat.CutPurposeRight = true;
			this.ParamsFormat.CutVoucherRight = false;
			this.ParamsFormat.CapitalLetters = false;
			this.ParamsFormat.Ascii = false;
			// The dotnet decimal separator setting is chosen for both directions.
			this.ParamsFormat.DecimalSeparatorImport = BelvoTia.OpenBSBase.OBSFormats.EnumDecimalSeparators.dotnet;
			this.ParamsFormat.DecimalSeparatorExport = BelvoTia.OpenBSBase.OBSFormats.EnumDecimalSeparators.dotnet;
			
			// Descriptions des Journaux
			this.ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("A", BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.Achat));
			this.ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("AN", BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.AN));
			this.ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("B", BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.Banque));
			this.ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("C", BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.Caisse));
			this.ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("D", BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.OD));
			this.ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("O", BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.Operations));
			this.ParamsFormat.JournalsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.JournalParams("V", BelvoTia.OpenBSBase.OBSMetier.EnumJournalTypes.Vente));
			
			// Description des comptes
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("1", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe1));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("2", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe2));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("3", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe3));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("4", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe4));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("40", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.c40));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("41", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.c41));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("42", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.c42));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("5", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe5));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("51", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.c51));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("53", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.c53));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("6", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe6));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("7", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe7));
			this.ParamsFormat.AccountsParams.Add(new BelvoTia.OpenBSBase.OBSMetier.AccountParams("8", BelvoTia.OpenBSBase.OBSMetier.EnumAccountTypes.Classe8));

			// Description des centralisateurs
			this.ParamsFormat.Centralizators.Add(new BelvoTia.OpenBSBase.OBSMetier.Centralizator("","401"));
			this.ParamsFormat.Centralizators.Add(new BelvoTia.OpenBSBase.OBSMetier.Centralizator("","411"));
		}

		/// <summary>
		/// Crée un objet du type.
		/// </summary>
		/// <returns>Référence sur l'objet.</returns>
		public override OpenBSBase.OBSFormats.FormatRS Create()
		{
			// A fresh object is returned on each call, so it shares no state with the instance
			// Create was called on.
			return new FormatPRIVIVANItool();
		}
	}
}
