/*
 * Describes an import-only layout for journal-entry files with the TRA extension and French number
 * formatting. The constructor fills the base class's capability flags and size limits, then
 * rebuilds the default parameter lists: centralizing accounts, journal codes and account-prefix
 * types. Create returns a freshly built instance so callers holding only the base type get a
 * correctly initialised copy.
 */
using System;
using System.Text;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;

namespace BelvoTia.LorvaLor
{
    /// <summary>
    /// Import et Export Cegid PGI - Journaux.
    /// Version S5.
    /// </summary>
    [Guid("11b7cb3d-fc9f-4184-a7eb-3ece6d646438")]
    class FormatCEGIDPGIJournal : FormatCEGIDPGI
    {
        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public FormatCEGIDPGIJournal()
            : base()
        {
            // Matches the value in the Guid attribute above; the two must be changed together so
            // the runtime identity and the COM-visible identity agree.
            this.Guid             = new Guid("11b7cb3d-fc9f-4184-a7eb-3ece6d646438");
            this.FormatVersion    = "1.0.2";
            this.FormatName       = "CEGID - PGI Version S5 - Journaux";
            this.FormatShortName  = "CEGIDPGI";                        // SmartImport
            this.FormatHelpName   = "CegidPGI";                        // OpenBS
            this.Logiciel         = "CEGID - PGI Version S5 - Journaux";
            this.LogicielVersion  = "S5";
            this.Active           = true; 
            this.Importable       = true;
            // Import-only: the export extension and file name set below describe the layout but
            // are not offered for writing.
            this.Exportable       = false;
            this.AccountingYear   = true;
            this.FolderNumber     = true;
            // Passing false for useUserOverride fixes the French separators (comma decimal)
            // regardless of the machine's regional settings.
            this.Nfi              = new CultureInfo("fr-FR", false).NumberFormat;
            this.DecimalSeparator = true;
            // Min and max are both 2, so amounts carry exactly two decimals, e.g. 1234,50.
            this.DecimalNumberMin = 2;
            this.DecimalNumberMax = 2;
            this.AmountNeeded     = false;
            this.AmountSizeMax    = 20;
            this.AccountCapitalLetters = false;
            this.Centralizator = true;
            this.Auxiliary     = true;
            this.FixedGeneral   = true;
            // This capability flag is false while ParamsFormat.FixedAuxiliary further down
            // defaults to true; the capability flags and the editable defaults are set
            // independently.
            this.FixedAuxiliary = false;
            this.AccountSizeMin = 1;
            // Account numbers may be 1 to 17 characters; GeneralLength below uses the upper bound
            // of 17 as its default.
            this.AccountSizeMax = 17;
            this.AuxiliarySizeMin = 0;
            this.AuxiliarySizeMax = 17;
            this.AuxiliaryOnLetters = false;
            this.AuxiliaryOnMaxSize = false;
            this.JournalCapitalLetters = false;
            this.JournalCodeSizeMin = 1;
            // Journal codes are 1 to 3 characters, which covers the one- and two-letter codes
            // registered below; JournalCodeLength defaults to the maximum of 3.
            this.JournalCodeSizeMax = 3;
            this.ProfitCenter      = false;
            this.FixedProfitCenterAxis = false;
            this.ProfitCenterAxisMax = 0;
            this.ProfitCenterAxisSizeMin = 0;
            this.ProfitCenterAxisSizeMax = 0;
            this.VoucherNumberNeeded  = false;
            this.VoucherNumberSizeMin = 0;
            this.VoucherNumberSizeMax = 35;
            this.ManualPurposeNeeded  = false;
            this.ManualPurposeSizeMin = 0;
            this.ManualPurposeSizeMax = 35;
            this.MultiCurrency        = false;
            this.HostAmountNeeded = false;
            this.Due = true;
            this.MultiDue = false;
            this.FileExtensionImport  = "TRA";
            this.FileExtensionExport  = "TRA";
            this.DefaultFileNameImport = String.Empty;
            this.DefaultFileNameExport = String.Empty;
 
            // The three lists are emptied before being refilled so only the entries added in this
            // constructor remain, whatever the base constructor may have put there.
            this.ParamsFormat.AccountsParams.Clear();
            this.ParamsFormat.JournalsParams.Clear();
            this.ParamsFormat.Centralizators.Clear();

            // Centralization is supported as a capability (Centralizator = true above) but
            // switched off by default here.
            this.ParamsFormat.Centralizator = false;
            this.ParamsFormat.Auxiliary = true;
            this.ParamsFormat.AuxiliaryLength = 8;
            this.ParamsFormat.DecimalNumber = 2;
            this.ParamsFormat.FixedProfitCenterAxis = false;
            this.ParamsFormat.FixedGeneral = true;
            this.ParamsFormat.FixedAuxiliary = true;
            this.ParamsFormat.GeneralLength = 17;
            this.ParamsFormat.ProfitCenterAxisLength = 8;
            this.ParamsFormat.JournalCodeLength = 3;
            this.ParamsFormat.CutPurposeRight = true;
            this.ParamsFormat.CutVoucherRight = false;
            this.ParamsFormat.CapitalLetters = false;
            this.ParamsFormat.Ascii = false;

            // Letters C and F stand for the collective accounts 411 and 401; the account table
            // below also types C and F as customer and supplier so both views agree.
            this.ParamsFormat.Centralizators.Add(new Centralizator("C", "411"));
            this.ParamsFormat.Centralizators.Add(new Centralizator("F", "401"));
            this.ParamsFormat.DecimalSeparatorImport  = EnumDecimalSeparators.Virgule;
            this.ParamsFormat.DecimalSeparatorExport  = EnumDecimalSeparators.Virgule;

            // Each journal code maps to a journal type, e.g. "AN" to ANO and "V" to VEN; both one-
            // and two-letter codes appear, within the 3-character limit.
            this.ParamsFormat.JournalsParams.Add(new JournalParams("A",  EnumJournalTypes.REA));
            this.ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.ANO));
            this.ParamsFormat.JournalsParams.Add(new JournalParams("B",  EnumJournalTypes.ACH));
            this.ParamsFormat.JournalsParams.Add(new JournalParams("C",  EnumJournalTypes.CAI));
            this.ParamsFormat.JournalsParams.Add(new JournalParams("D",  EnumJournalTypes.DIV));
            this.ParamsFormat.JournalsParams.Add(new JournalParams("O",  EnumJournalTypes.OPE));
            this.ParamsFormat.JournalsParams.Add(new JournalParams("V",  EnumJournalTypes.VEN));

            // Account types are keyed by prefix; some keys overlap, such as "4" (TVA) with "40",
            // "41" and "42", and "5" with "51" and "53", so the more specific entries exist
            // alongside their one-digit parents.
            this.ParamsFormat.AccountsParams.Add(new AccountParams("1",  EnumAccountTypes.REA));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("2",  EnumAccountTypes.IMMO));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("3",  EnumAccountTypes.STO));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("4",  EnumAccountTypes.TVA));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("40", EnumAccountTypes.FOU));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.CLI));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("42", EnumAccountTypes.SAL));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("5",  EnumAccountTypes.TRE));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("51", EnumAccountTypes.BAN));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("53", EnumAccountTypes.CAI));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("6",  EnumAccountTypes.CHA));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("7",  EnumAccountTypes.PRO));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("8",  EnumAccountTypes.AUT));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("C",  EnumAccountTypes.CLI));
            this.ParamsFormat.AccountsParams.Add(new AccountParams("F",  EnumAccountTypes.FOU));
        }
        /// <summary>
        /// Create.
        /// Permet de faire du polymorphisme à posteriori.
        /// </summary>
        /// <returns>Une nouvelle instance</returns>
        public override FormatRS Create()
        {
            // Going through the constructor rebuilds every parameter list, so the new instance
            // does not share lists with the one Create was called on.
            return new FormatCEGIDPGIJournal();
        }
    }
}
