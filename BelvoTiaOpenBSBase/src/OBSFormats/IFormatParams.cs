/*
 * Exposes an exchange format's parameters as read-only values. These cover size bounds for
 * accounts, auxiliaries, journal codes, voucher numbers and profit center axes, and decimal limits
 * with the NumberFormatInfo for amounts. They also cover which fields are needed, the import and
 * export file extensions, and flags for import, export, activity and multiple currencies.
 * CheckFormatParams is the only method.
 */
using System.Globalization;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    public interface IFormatParams
    {
        int AmountSizeMax { get; }
        int ProfitCenterAxisMax { get; }
        int DecimalNumberMax { get; }
        int DecimalNumberMin { get; }
        NumberFormatInfo Nfi { get; }
        bool IsAuxilaire { get; }
        bool IsCentralizator { get; }
        bool IsFixedGeneral { get; }
        bool IsFixedAuxiliary { get; }
        int iFixedGeneral { get; }
        int iFixedProfitCenterAxis { get; }
        int iFixedAuxiliary { get; }
        int AuxiliarieSizeMax { get; }
        int AuxiliarieSizeMin { get; }
        int AccountSizeMax { get; }
        int AccountSizeMin { get; }
        int JournalCodeSizeMax { get; }
        int JournalCodeSizeMin { get; }
        int VoucherNumberSize { get; }
        int ManuelPurposeSize { get; }
        int ProfitCenterAxisSizeMin { get; }
        int ProfitCenterAxisSizeMax { get; }
        /// <summary>
        /// HelperCheck.GetTypeString returns this same flags type, where AlphaNumeric is Numeric
        /// and Alpha combined.
        /// </summary>
        HelperCheck.TypeString AccountTypeString { get; }
        HelperCheck.TypeString JournalCodeTypeString { get; }

        bool IsAccountingYear { get; }
        bool IsFolderNumber { get; }
        bool VoucherNumberNeeded { get; }
        bool ManualPurposeNeeded { get; }
        bool AmountNeeded { get; }
        string FileExtensionImport { get; }
        string FileExtensionExport { get; }
        bool IsExportable { get; }
        bool IsImportable { get; }
        bool IsActive { get; }
        bool IsMultiDevise { get; }
        bool ExportOnlyFolderCurrency { get; }
        bool CheckFormatParams();
    }
}
