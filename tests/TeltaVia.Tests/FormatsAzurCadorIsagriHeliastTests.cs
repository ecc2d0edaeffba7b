/*
 * Runs each partner format through a real transfer, one fresh folder per test, and checks the
 * outcome in two places. The first place is the document held by the returned RS, rendered as text
 * by Entries. The second is the file the transfer wrote, which Run reads back before it deletes
 * the directory. Import tests compare entries against the shared TwoEntries text, and export tests
 * compare the whole written file with an expected file through AssertWritten. The theory at the
 * end feeds faulty inputs and requires a fatal error with the format's code and an empty document.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using BelvoTia;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using Xunit;

namespace TeltaVia.Tests
{
    /// <summary>
    /// Azur, Cador, Isagri and Heliast as the partner format of a folder, run through RS as the
    /// wizard does: import into the host's ITool file, export from the host's ITool file.
    /// </summary>
    public class FormatsAzurCadorIsagriHeliastTests
    {
        /// <summary>
        /// These partner identifiers are repeated as string literals in the InlineData rows below,
        /// so a change here must be made there too.
        /// </summary>
        static readonly Guid Azur = new Guid("0ED42784-2475-452C-89FA-CBE38EC8412A");
        static readonly Guid CadorDorac = new Guid("D1661C4F-6173-4068-844E-F5E5ADEA0F9E");
        static readonly Guid Cador6 = new Guid("4670E797-3E56-45ee-9DAF-11E220113BFB");
        static readonly Guid Isagri = new Guid("9B572B63-661B-44a5-835F-D79E41BE97DC");
        static readonly Guid IsagriV2 = new Guid("3B7528F7-BD2A-42FC-85A8-9B30336244AA");
        static readonly Guid Heliast = new Guid("59A60722-C22B-44f0-91E7-EEE3C60F51C9");

        /// <summary>
        /// Transfers the input through a new folder (import when format1To2 is false, export when
        /// true) and gives the written file.
        /// </summary>
        static Errors Run(Guid partner, bool format1To2, string input, out RS rs, out string written, string folderNumber = "")
        {
            // A new directory for each call keeps tests from seeing each other's files; the RS is
            // given this one directory for all three of its path arguments.
            string dir = Exchange.NewDirectory();
            rs = new RS(dir, dir, dir, true, false);
            string output = Path.Combine(dir, "out.txt");
            Folder folder = Exchange.NewFolder(rs, partner, format1To2, Exchange.Data(input), output);
            // Only the Azur export test passes a folder number ("1"), and every other test leaves
            // the default empty string.
            folder.Identity.FolderNumber = folderNumber;
            Errors errors = Exchange.Transfer(rs, folder);
            // When the transfer writes no file, as a refused import may do, written becomes an
            // empty string rather than a read failure.
            written = File.Exists(output) ? File.ReadAllText(output) : string.Empty;
            // The recursive delete also removes out.txt, which is why the file is read on the line
            // before; the tests afterwards use only what rs holds, not files in dir.
            Directory.Delete(dir, true);
            return errors;
        }

        /// <summary>
        /// The document's entries, one a line: journal, month, then each line's day, account and
        /// debit/credit.
        /// </summary>
        static string Entries(RS rs)
        {
            StringBuilder text = new StringBuilder();
            foreach (Entry entry in rs.OpenBS.Document.Entries)
            {
                // For journal VT in year 2024, month 1, this gives "VT 2024-01:".
                text.Append(entry.Journal.Code + " " + entry.Year + "-" + entry.Month.ToString("00") + ":");
                foreach (EntryLine line in entry.EntriesLines)
                    text.Append(" " + line.Day + " " + line.Account.General + " "
                        + line.HostAmount.Debit.ToString("0.00", CultureInfo.InvariantCulture) + "/"
                        + line.HostAmount.Credit.ToString("0.00", CultureInfo.InvariantCulture));
                // A bare "\n" rather than Environment.NewLine keeps the text equal to the
                // constants below on every platform.
                text.Append("\n");
            }
            return text.ToString();
        }

        /// <summary>
        /// The written file must be the expected one, line by line.
        /// </summary>
        static void AssertWritten(string expected, string written)
        {
            // Removing carriage returns and trailing line feeds lets CRLF output, or a final line
            // break, match the expected file's lines; blank lines in the middle still count.
            Assert.Equal(File.ReadAllLines(Exchange.Data(expected)), written.Replace("\r", "").TrimEnd('\n').Split('\n'));
        }

        /// <summary>
        /// Two balanced entries: a 120.00 sale on 15 January and its 120.00 bank settlement on 10
        /// February, which use journals VT and BQ and accounts 411000, 706000 and 512000.
        /// </summary>
        const string TwoEntries =
            "VT 2024-01: 15 411000 120.00/0.00 15 706000 0.00/120.00\n" +
            "BQ 2024-02: 10 512000 120.00/0.00 10 411000 0.00/120.00\n";

        [Fact]
        public void AzurImportKeepsTheJournalLineThatFollowsABlockOfEntryLines()
        {
            RS rs; string written;
            Errors errors = Run(Azur, false, "FormatAzur/Import.txt", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(2, rs.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(3, rs.OpenBS.Data.AccountsJoints.Count);
            Assert.Equal(TwoEntries, Entries(rs));
            // The first sale line must carry a due date of 15 February 2024, a month after its
            // entry date.
            Assert.Equal(new DateTime(2024, 2, 15), rs.OpenBS.Document.Entries[0].EntriesLines[0].Dues[0].Date);
            Assert.Equal("Banque", rs.OpenBS.GetJournal("BQ", Azur).FullName);
            // For an import the written file is the host's ITool file, so the journal is checked
            // in that tab-separated layout.
            Assert.Contains("J\tBQ\tBanque\tBQ", written);
        }

        [Fact]
        public void AzurExportWritesTheHeaderJournalsAccountsAndEntryLines()
        {
            RS rs; string written;
            Errors errors = Run(Azur, true, "ITool.txt", out rs, out written, "1");
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            AssertWritten("FormatAzur/Export.txt", written);
        }

        [Fact]
        public void CadorDoracImportMakesOneEntryPerBlock()
        {
            RS rs; string written;
            Errors errors = Run(CadorDorac, false, "FormatCadorDorac/CADORIN", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // Two journals (VT, BQ) and three accounts (411000, 706000, 512000) are exactly those
            // that TwoEntries uses.
            Assert.Equal(2, rs.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(3, rs.OpenBS.Data.AccountsJoints.Count);
            Assert.Equal(TwoEntries, Entries(rs));
            // This is the settlement's credit line on 411000, dated 20240210 and for 120.00, as
            // written to the ITool file.
            Assert.Contains("L2\t2\t20240210\tBQ\t411000\t\tReglement 1\tR001\t120.00\tC\tEUR", written);
        }

        [Fact]
        public void CadorDoracExportWritesEachEntryBetween199And3()
        {
            RS rs; string written;
            Errors errors = Run(CadorDorac, true, "ITool.txt", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            AssertWritten("FormatCadorDorac/Export", written);
        }

        [Fact]
        public void Cador6ImportSkipsThe200000000Lines()
        {
            RS rs; string written;
            Errors errors = Run(Cador6, false, "FormatCador6/CADORIN", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // Only the entries are compared here; journal and account counts are not checked for
            // this format.
            Assert.Equal(TwoEntries, Entries(rs));
        }

        [Fact]
        public void IsagriImportMakesOneEntryPerECRWithItsMVTLines()
        {
            RS rs; string written;
            Errors errors = Run(Isagri, false, "FormatIsagri/Import.isa", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(2, rs.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(3, rs.OpenBS.Data.AccountsJoints.Count);
            Assert.Equal(TwoEntries, Entries(rs));
            Assert.Equal("Ventes", rs.OpenBS.GetJournal("VT", Isagri).FullName);
            Assert.Contains("J\tVT\tVentes\tVE", written);
        }

        [Fact]
        public void IsagriExportWritesHeadersAccountsThenJournalECRAndMVTLines()
        {
            RS rs; string written;
            Errors errors = Run(Isagri, true, "ITool.txt", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            AssertWritten("FormatIsagri/Export.isa", written);
        }

        [Fact]
        public void IsagriV2ImportLeavesOutTheEntriesFlaggedOne()
        {
            RS rs; string written;
            Errors errors = Run(IsagriV2, false, "FormatIsagriV2/Import.isa", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(TwoEntries, Entries(rs));
        }

        [Fact]
        public void HeliastImportKeepsTheSecondVoucherOfAMonthInItsOwnEntry()
        {
            RS rs; string written;
            Errors errors = Run(Heliast, false, "FormatHeliast/Import.txt", out rs, out written);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(2, rs.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(3, rs.OpenBS.Data.AccountsJoints.Count);
            // The two January vouchers in VT stay separate entries, so the expected text has three
            // lines instead of TwoEntries.
            Assert.Equal(
                "VT 2024-01: 15 411000 120.00/0.00 15 706000 0.00/120.00\n" +
                "VT 2024-01: 20 411000 60.00/0.00 20 706000 0.00/60.00\n" +
                "BQ 2024-02: 10 512000 120.00/0.00 10 411000 0.00/120.00\n", Entries(rs));
            // This is the second voucher's credit of 60.00 on 706000, dated 20240120.
            Assert.Contains("L2\t2\t20240120\tVT\t706000\t\tFacture 2\tF002\t60.00\tC", written);
        }

        /// <summary>
        /// A file with a mistake the format checks for stops the import with the format's own
        /// error, not with an exception.
        /// </summary>
        [Theory]
        [InlineData("0ED42784-2475-452C-89FA-CBE38EC8412A", "FormatAzur/ForeignCurrency.txt", EnumErrors.ECurrency)]
        [InlineData("D1661C4F-6173-4068-844E-F5E5ADEA0F9E", "FormatCadorDorac/OtherCurrency", EnumErrors.ECurrency)]
        [InlineData("4670E797-3E56-45ee-9DAF-11E220113BFB", "FormatCador6/ShortLine", EnumErrors.EDate)]
        [InlineData("9B572B63-661B-44a5-835F-D79E41BE97DC", "FormatIsagri/LongAmount.isa", EnumErrors.EAmount)]
        [InlineData("3B7528F7-BD2A-42FC-85A8-9B30336244AA", "FormatIsagriV2/BadDate.isa", EnumErrors.EDate)]
        [InlineData("59A60722-C22B-44f0-91E7-EEE3C60F51C9", "FormatHeliast/ShortLine.txt", EnumErrors.EJournal)]
        public void AFaultyLineGivesTheFormatsFatalErrorAndNoException(string partner, string input, EnumErrors code)
        {
            RS rs; string written;
            // The partner arrives as a string because attribute arguments must be constants and a
            // Guid cannot be one; every row is run as an import.
            Errors errors = Run(new Guid(partner), false, input, out rs, out written);
            Exchange.AssertRefused(errors, code);
            // The first fatal error must be the format's own code, not some other error raised
            // before it.
            Assert.Equal(code, errors.Fatals[0].Code);
            // A refused file must leave no entries at all, not just those before the faulty line.
            Assert.Empty(rs.OpenBS.Document.Entries);
        }
    }
}
