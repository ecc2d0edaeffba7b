/*
 * Declares the import side of a format: checking an input file against an OpenBS document,
 * importing it, and returning the real account for a given one.
 */
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    public interface IFormatImportableRS
    {
        Errors CheckForImport(string fileNameIn, OpenBS documentSource, object ctrl);
        Errors Import(bool withCheck, OpenBS documentSource, string fileNameIn, object ctrl);
        Account GetRealAccount(Account account, OpenBS documentSource);
    }

}
