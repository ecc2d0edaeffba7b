/*
 * Describes one accounting text-file format that can be imported and exported, built on a
 * pivot-format base class. The constructor first sets the format's identity and the limits used to
 * validate amounts, accounts, journals and vouchers. It then empties the default parameter lists
 * and refills them with journal codes, account-number prefixes and centralizing accounts. Create
 * returns a new instance built by this constructor, so each instance starts from these same
 * defaults.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using BelvoTia.OpenBSBase.OBSFormats;
using System.Globalization;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSFormats
{
    /// <summary>
    /// This attribute value must stay identical to the Guid assigned in the constructor, since both
    /// identify the same format.
    /// </summary>
    [System.Runtime.InteropServices.Guid("b8c82989-939a-41e3-8da0-89bcc0849d06")]
    public class FormatPRIVIVANItoolInternal : LorvaLor.FormatPRIVIVANPivotV1Internal
    {
        public FormatPRIVIVANItoolInternal()
        {
            Guid = new Guid("b8c82989-939a-41e3-8da0-89bcc0849d06");
            FormatVersion = "1.0.0";
            FormatName = "PRIVIVAN - Itool(i)";
            FormatShortName = "EBPITOOL";
            FormatHelpName = "PRIVIVANItool";
            Logiciel = "EBPITOOL";
            LogicielVersion = "V1.0.0";
            Active = false;
            Importable = true;
            Exportable = true;
            AccountingYear = false;
            FolderNumber = false;
            // Passing false ignores user overrides of the culture, so amounts always use '.' as
            // decimal point, matching the Point separators set for import and export below.
            Nfi = new CultureInfo("en-US", false).NumberFormat;
            DecimalSeparator = false;
            DecimalNumberMin = 0;
            DecimalNumberMax = 5;
            AmountNeeded = false;
            AmountSizeMax = 20;
            AccountCapitalLetters = true;
            Centralizator = false;
            Auxiliary = true;
            FixedGeneral = true;
            FixedAuxiliary = true;
            // Min and max are both 6, so a general account number must be exactly six characters,
            // for example 401000.
            AccountSizeMin = 6;
            AccountSizeMax = 6;
            AuxiliaryOnLetters = true;
            AuxiliaryOnMaxSize = true;
            // Auxiliary codes may be 1 to 6 characters, the same upper bound as general accounts.
            AuxiliarySizeMin = 1;
            AuxiliarySizeMax = 6;
            JournalCapitalLetters = true;
            JournalCodeSizeMin = 1;
            JournalCodeSizeMax = 10;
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
            MultiCurrency = false;
            HostAmountNeeded = false;
            Due = true;
            MultiDue = false;
            FileExtensionImport = "txt";
            FileExtensionExport = "txt";
            DefaultFileNameImport = String.Empty;
            DefaultFileNameExport = String.Empty;

            // The base constructor runs before this body, so these lists are cleared first;
            // without this, any entries it added would stay alongside the ones added here.
            ParamsFormat.AccountsParams.Clear();
            ParamsFormat.JournalsParams.Clear();
            ParamsFormat.Centralizators.Clear();

            ParamsFormat.Centralizator = false;
            ParamsFormat.Auxiliary = true;
            ParamsFormat.AuxiliaryLength = 6;
            // Two decimals lies inside the 0 to 5 range allowed by DecimalNumberMin and
            // DecimalNumberMax.
            ParamsFormat.DecimalNumber = 2;
            ParamsFormat.FixedProfitCenterAxis = false;
            ParamsFormat.FixedGeneral = true;
            ParamsFormat.FixedAuxiliary = false;
            ParamsFormat.GeneralLength = 6;
            ParamsFormat.ProfitCenterAxisLength = 6;
            // Ten matches JournalCodeSizeMax, so the default length equals the largest code the
            // format accepts.
            ParamsFormat.JournalCodeLength = 10;
            ParamsFormat.CutPurposeRight = true;
            ParamsFormat.CutVoucherRight = false;
            ParamsFormat.CapitalLetters = false;
            ParamsFormat.Ascii = false;
            ParamsFormat.DecimalSeparatorImport = EnumDecimalSeparators.Point;
            ParamsFormat.DecimalSeparatorExport = EnumDecimalSeparators.Point;

            // Each code is one or two uppercase letters, within the 1 to 10 length limit and the
            // capital-letter rule set above.
            ParamsFormat.JournalsParams.Add(new JournalParams("A", EnumJournalTypes.Purchases));
            ParamsFormat.JournalsParams.Add(new JournalParams("AN", EnumJournalTypes.NewAssets));
            ParamsFormat.JournalsParams.Add(new JournalParams("B", EnumJournalTypes.Bank));
            ParamsFormat.JournalsParams.Add(new JournalParams("C", EnumJournalTypes.Cash));
            ParamsFormat.JournalsParams.Add(new JournalParams("D", EnumJournalTypes.Wages));
            ParamsFormat.JournalsParams.Add(new JournalParams("O", EnumJournalTypes.Miscellaneous));
            ParamsFormat.JournalsParams.Add(new JournalParams("V", EnumJournalTypes.Sales));

            // Entries are keyed by account-number prefix, and broad and narrow prefixes coexist:
            // an account such as 411000 starts with both "4" (Third) and "41" (Customer).
            ParamsFormat.AccountsParams.Add(new AccountParams("1", EnumAccountTypes.Capital));
            ParamsFormat.AccountsParams.Add(new AccountParams("2", EnumAccountTypes.Asset));
            ParamsFormat.AccountsParams.Add(new AccountParams("3", EnumAccountTypes.Stocks));
            ParamsFormat.AccountsParams.Add(new AccountParams("4", EnumAccountTypes.Third));
            ParamsFormat.AccountsParams.Add(new AccountParams("40", EnumAccountTypes.Supplier));
            ParamsFormat.AccountsParams.Add(new AccountParams("41", EnumAccountTypes.Customer));
            ParamsFormat.AccountsParams.Add(new AccountParams("42", EnumAccountTypes.Employee));
            ParamsFormat.AccountsParams.Add(new AccountParams("5", EnumAccountTypes.Financial));
            ParamsFormat.AccountsParams.Add(new AccountParams("51", EnumAccountTypes.Bank));
            ParamsFormat.AccountsParams.Add(new AccountParams("53", EnumAccountTypes.Cash));
            ParamsFormat.AccountsParams.Add(new AccountParams("6", EnumAccountTypes.Expenses));
            ParamsFormat.AccountsParams.Add(new AccountParams("7", EnumAccountTypes.Incoming));
            ParamsFormat.AccountsParams.Add(new AccountParams("8", EnumAccountTypes.Other));

            // The two centralizing accounts, 401 and 411, begin with the supplier prefix "40" and
            // the customer prefix "41" registered above.
            ParamsFormat.Centralizators.Add(new Centralizator("", "401"));
            ParamsFormat.Centralizators.Add(new Centralizator("", "411"));
        }

        /// <summary>
        /// A fresh object is built rather than this one returned, so changes made to this
        /// instance's parameters do not carry over to the result.
        /// </summary>
        public override FormatRS Create()
        {
            return new FormatPRIVIVANItoolInternal();
        }
    }
}
