/*
 * Declares validation of business objects for a format. Each single-object check returns one Error
 * and each collection check returns Errors. Both entry checks also take the redatingAN flag.
 */
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    public interface IValidateFormat
    {
        Error CheckVoucherNumber(string voucherNumber);
        Error CheckLine(EntryLine line);
        Error CheckEntry(Entry entry, bool redatingAN);
        Error CheckThird(ThirdParty third);
        Error CheckAccount(Account account);
        Error CheckJournal(Journal journal);
        Error CheckProfitCenterAxis(ProfitCenterAxis profitCenterAxis);
        Errors CheckLines(EntriesLines lines);
        Errors CheckEntries(Entries entries, bool redatingAN);
        Errors CheckThirds(ThirdsParties thirds);
        Errors CheckAccounts(Accounts accounts);
        Errors CheckJournals(Journals journals);
        Errors CheckProfitCentersAxis(ProfitCentersAxis ProfitCentersAxis);
    }
}
