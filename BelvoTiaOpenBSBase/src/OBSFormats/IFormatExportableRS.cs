/*
 * Declares the export side of a format: checking and writing an OpenBS document to an output file,
 * and proposals that return an account, journal or profit center axis for the target format.
 */
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    public interface IFormatExportableRS
    {
        Errors CheckForExport(OpenBS documentSource, object ctrl);
        Errors Export(bool withCheck, OpenBS documentSource, string fileNameOut, object ctrl);
        Account ProposalAccount(Account account, OpenBS documentSource);
        Journal ProposalJournal(Journal journal, OpenBS documentSource);
        ProfitCenterAxis ProposalProfitCenterAxis(ProfitCenterAxis profitCenterAxis, OpenBS documentSource);
    }
}
