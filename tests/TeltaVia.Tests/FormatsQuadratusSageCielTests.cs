/*
 * Tests that convert files between the host format and the Quadratus, Sage 100 and Ciel formats
 * through RS. Open builds an RS on a fresh temporary directory and sets a folder that pairs the
 * host with one partner format, picked by Guid. Run imports and then exports. Import tests read a
 * partner sample, check what the host wrote and the joints that were created, and then compare the
 * document's lines as Lines renders them. Export tests convert the host's ITool sample and compare
 * the result line by line with an expected file. Rejection tests expect one fatal error code and
 * an empty document. Dispose deletes every directory Open made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelvoTia;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using Xunit;

namespace TeltaVia.Tests
{
    /// <summary>
    /// Quadratus, Sage 100 and the Ciel formats as the partner of the host's ITool file, run through RS.
    /// </summary>
    public class FormatsQuadratusSageCielTests : IDisposable
    {
        /// <summary>
        /// These Guids only reach NewFolder, which looks each one up in rs.LorvaLor to copy that
        /// format's default parameters into the folder.
        /// </summary>
        static readonly Guid Quadratus = new Guid("860AF6C8-AD28-447f-99C5-8000ADC34440");
        static readonly Guid Sage100 = new Guid("93A86133-F853-49ce-B571-A9E72A58FAD2");
        static readonly Guid CielV8 = new Guid("6E5C6791-9C7F-4705-A851-2FF32389C5DD");
        static readonly Guid CielV11 = new Guid("1DABF973-52EE-43da-A039-78986C3E07A6");
        static readonly Guid CielGenerali = new Guid("98593056-74A5-4259-89AA-887599C205E6");

        /// <summary>
        /// Filled only by Open. Dispose deletes each of these directories with its contents.
        /// </summary>
        readonly List<string> directories = new List<string>();

        public void Dispose()
        {
            // A Delete that throws stops the loop, so the directories after it are left on disk.
            foreach (string dir in directories)
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// An RS on a folder between the host and the partner, opened but not yet run.
        /// </summary>
        RS Open(Guid partner, bool format1To2, string input, out string output)
        {
            // One directory serves as all three RS paths and also holds the output file.
            string dir = Exchange.NewDirectory();
            directories.Add(dir);
            output = Path.Combine(dir, "out.txt");
            RS rs = new RS(dir, dir, dir, true, false);
            // The folder must be set before Import or Export can run. On failure the message lists
            // the fatals in rs.Errors.
            Assert.True(rs.SetFolder(Exchange.NewFolder(rs, partner, format1To2, input, output), true, null), Exchange.Describe(rs.Errors));
            return rs;
        }

        /// <summary>
        /// Imports the folder's input file and exports its output file, as the wizard does.
        /// </summary>
        static void Run(RS rs)
        {
            // Import loads the folder's input file into the document, and Export writes the output
            // file from that document. Checking Fatal after the import keeps a failed read from
            // reaching the export.
            Errors errors = rs.Import(true, null);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            errors = rs.Export(true, null);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
        }

        /// <summary>
        /// Reads the partner's sample into the document and has the host write its ITool file.
        /// </summary>
        RS Import(Guid partner, string sample)
        {
            string output;
            // With format1To2 false the partner file is the input and the host's ITool file is the
            // output.
            RS rs = Open(partner, false, Exchange.Data(sample), out output);
            Run(rs);
            // Records starting with "L" are counted in the host's output. Each sample holds four
            // lines in two entries.
            Assert.Equal(4, File.ReadAllLines(output).Count(l => l.StartsWith("L")));
            // The joints match the two journals (VE, BQ) and the three accounts that the expected
            // lines of every import test use.
            Assert.Equal(2, rs.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(3, rs.OpenBS.Data.AccountsJoints.Count);
            return rs;
        }

        /// <summary>
        /// The document's lines as "journal date account debit credit [due date]".
        /// </summary>
        static string[] Lines(RS rs)
        {
            // Walks the entries in document order and then the lines within each entry.
            // "{1:0000}{2:00}{3:00}" joins the entry's year and month with the line's day, so a
            // month of 1 and a day of 5 give "01" and "05". The invariant culture keeps amounts as
            // "120.00" rather than "120,00". The due suffix is written only when a line has
            // exactly one due; none or several give nothing.
            List<string> lines = new List<string>();
            foreach (Entry entry in rs.OpenBS.Document.Entries)
                foreach (EntryLine line in entry.EntriesLines)
                    lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:0000}{2:00}{3:00} {4} {5:0.00} {6:0.00}{7}",
                        entry.Journal.Code, entry.Year, entry.Month, line.Day, line.Account.General,
                        line.HostAmount.Debit, line.HostAmount.Credit,
                        line.Dues.Count == 1 ? " due " + line.Dues[0].Date.ToString("yyyyMMdd") : string.Empty));
            return lines.ToArray();
        }

        /// <summary>
        /// Writes the host's ITool sample in the partner's layout and compares it with the expected file.
        /// </summary>
        void AssertExport(Guid partner, string expected)
        {
            string output;
            // With format1To2 true the host's ITool sample is read and the partner layout is
            // written. The expected file is compared as whole lines, so any difference in a line
            // fails.
            Run(Open(partner, true, Exchange.Data("ITool.txt"), out output));
            Assert.Equal(File.ReadAllLines(Exchange.Data(expected)), File.ReadAllLines(output));
        }

        /// <summary>
        /// The Ciel exports write the joint journal's code cut to its 2-character slot, and leave the
        /// stored joint as the user set it.
        /// </summary>
        void AssertCielExport(Guid ciel, string expected)
        {
            string output;
            RS rs = Open(ciel, true, Exchange.Data("ITool.txt"), out output);
            // The import and the export run separately here so the joint can be changed between
            // them.
            Errors errors = rs.Import(true, null);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // Finds the partner joint of the host's VE journal. The expected export files hold the
            // code cut from the "VEN" set below.
            Journal joint = rs.OpenBS.Data.JournalsJoints.Find(rs.OpenBS.GetJournal("VE", Exchange.Host), true);
            // A joint code longer than Ciel's 2-character slot, as a user may type it.
            joint.Code = "VEN";
            // The export reads the changed joint; the expected file holds its code cut to the
            // 2-character slot.
            errors = rs.Export(true, null);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(File.ReadAllLines(Exchange.Data(expected)), File.ReadAllLines(output));
            // The same joint object still holds the full code after the export, so the cut is made
            // only in the written line.
            Assert.Equal("VEN", joint.Code);
        }

        /// <summary>
        /// A sample with one line the format checks for gives the format's fatal error, no exception and no entry.
        /// </summary>
        void AssertRejected(Guid partner, string sample, EnumErrors code)
        {
            string output;
            // Only the import runs, because a refused file leaves nothing to export.
            RS rs = Open(partner, false, Exchange.Data(sample), out output);
            Errors errors = rs.Import(true, null);
            // Requires a fatal error with the given code and no fatal EException.
            Exchange.AssertRefused(errors, code);
            // An empty document shows the refused file added no entry, not even one from its valid
            // lines.
            Assert.Empty(rs.OpenBS.Document.Entries);
        }

        [Fact]
        public void QuadratusImportReadsAccountsEntriesAndTheDueDateField()
        {
            // Quadratus account numbers have 8 digits. Every line carries one due, and the credit
            // and bank lines get a due equal to their own date.
            RS rs = Import(Quadratus, "Quadratus/Import.txt");
            Assert.Equal(new[] {
                "VE 20240115 41100000 120.00 0.00 due 20240215",
                "VE 20240115 70600000 0.00 120.00 due 20240115",
                "BQ 20240210 51200000 120.00 0.00 due 20240210",
                "BQ 20240210 41100000 0.00 120.00 due 20240210" }, Lines(rs));
            // The account is looked up under the Quadratus Guid, and its name comes from the
            // sample's account record.
            Assert.Equal("Clients", rs.OpenBS.GetAccount("41100000", string.Empty, Quadratus).FullName);
        }

        [Fact]
        public void QuadratusExportWritesAccountAndEntryRecords()
        {
            AssertExport(Quadratus, "Quadratus/Export.txt");
        }

        [Fact]
        public void QuadratusAccountRecordCutBeforeItsTypeGivesTheTypeError()
        {
            // The account record ends before its type field.
            AssertRejected(Quadratus, "Quadratus/ShortAccount.txt", EnumErrors.EType);
        }

        [Fact]
        public void QuadratusEntryRecordCutInsideItsAmountGivesTheAmountError()
        {
            // The entry record ends partway through its amount field.
            AssertRejected(Quadratus, "Quadratus/ShortEntry.txt", EnumErrors.EAmount);
        }

        [Fact]
        public void Sage100ImportReadsTheEntriesAfterTheHeader()
        {
            // Unlike Quadratus, only the first Sage 100 line carries a due; the other three have
            // none.
            RS rs = Import(Sage100, "Sage100/Import.pnm");
            Assert.Equal(new[] {
                "VE 20240115 411000 120.00 0.00 due 20240215",
                "VE 20240115 706000 0.00 120.00",
                "BQ 20240210 512000 120.00 0.00",
                "BQ 20240210 411000 0.00 120.00" }, Lines(rs));
        }

        [Fact]
        public void Sage100ExportWritesTheFolderNameThenTheEntryLines()
        {
            AssertExport(Sage100, "Sage100/Export.pnm");
        }

        [Fact]
        public void Sage100UnknownLineFlagGivesTheLineError()
        {
            // The sample holds a line flag that the Sage 100 reader does not accept.
            AssertRejected(Sage100, "Sage100/UnknownFlag.pnm", EnumErrors.ELine);
        }

        [Fact]
        public void CielV8ImportReadsTheEntriesAndAccountNames()
        {
            RS rs = Import(CielV8, "CielV8/Import.txt");
            Assert.Equal(new[] {
                "VE 20240115 411000 120.00 0.00 due 20240215",
                "VE 20240115 706000 0.00 120.00",
                "BQ 20240210 512000 120.00 0.00",
                "BQ 20240210 411000 0.00 120.00" }, Lines(rs));
            // The account name comes from the Ciel V8 sample and is looked up under the Ciel V8
            // Guid.
            Assert.Equal("Banque", rs.OpenBS.GetAccount("512000", string.Empty, CielV8).FullName);
        }

        [Fact]
        public void CielV8ExportCutsTheJournalCodeInTheLineOnly()
        {
            AssertCielExport(CielV8, "CielV8/Export.txt");
        }

        [Fact]
        public void CielV8UnknownCurrencyFlagGivesTheCurrencyError()
        {
            // The sample holds a currency flag that the Ciel V8 reader does not accept.
            AssertRejected(CielV8, "CielV8/UnknownCurrency.txt", EnumErrors.ECurrency);
        }

        [Fact]
        public void CielV11ImportGroupsLinesByTheirCounter()
        {
            RS rs = Import(CielV11, "CielV11/Import.txt");
            // The four lines become two entries, one for each counter value in the sample.
            Assert.Equal(2, rs.OpenBS.Document.Entries.Count);
            Assert.Equal(new[] {
                "VE 20240115 411000 120.00 0.00 due 20240215",
                "VE 20240115 706000 0.00 120.00",
                "BQ 20240210 512000 120.00 0.00",
                "BQ 20240210 411000 0.00 120.00" }, Lines(rs));
        }

        [Fact]
        public void CielV11ExportCutsTheJournalCodeInTheLineOnly()
        {
            AssertCielExport(CielV11, "CielV11/Export.txt");
        }

        [Fact]
        public void CielV11LineShiftedByOneCharacterGivesTheLineNumberError()
        {
            // Moving one line by a character puts other text where the line number is read.
            AssertRejected(CielV11, "CielV11/ShiftedLine.txt", EnumErrors.ELineNumber);
        }

        [Fact]
        public void CielGeneraliImportReadsDebitAndCreditColumns()
        {
            // The amounts come from separate debit and credit columns and land in the same
            // debit/credit pairs as the other formats.
            RS rs = Import(CielGenerali, "CielGenerali/Import.txt");
            Assert.Equal(new[] {
                "VE 20240115 411000 120.00 0.00 due 20240215",
                "VE 20240115 706000 0.00 120.00",
                "BQ 20240210 512000 120.00 0.00",
                "BQ 20240210 411000 0.00 120.00" }, Lines(rs));
            // The first line has both a pointing number and a matching code: the pointing number stays.
            Assert.Equal("P0001", rs.OpenBS.Document.Entries[0].EntriesLines[0].TickingCode);
        }

        [Fact]
        public void CielGeneraliUnknownStatusGivesTheTypeError()
        {
            // The sample holds a status value that the Ciel Generali reader does not accept.
            AssertRejected(CielGenerali, "CielGenerali/UnknownStatus.txt", EnumErrors.EType);
        }
    }
}
