/*
 * Runs five partner formats against the host ITool format through RS. Run makes a store in a new
 * directory and a folder numbered 42 through Exchange.NewFolder. With no change it hands the
 * folder to Exchange.Transfer; with one it calls SetFolder, Import, the change on the imported
 * document, then Export, and merges both error lists. With format1To2 false the partner's file is
 * read and the host's written; with true the host ITool file is read and the partner's format
 * written. Import tests compare the document through Lines and AssertImported, export tests
 * compare the whole output file, and refusal tests pass the expected code to
 * Exchange.AssertRefused.
 */
using System;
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
    /// CCMX, API, Apisoft, Apisoft V3 and SAGEF as the partner of the host ITool(i) format, run
    /// through RS: import reads the partner's file and writes the host's, export the other way.
    /// </summary>
    public class FormatsCcmxApiSagefTests
    {
        /// <summary>
        /// Format identifiers handed to Exchange.NewFolder to choose the partner of each test.
        /// </summary>
        static readonly Guid Ccmx = new Guid("DE859012-C49C-47b2-9D14-F45F4072BE17");
        static readonly Guid Api = new Guid("72C7DDCD-DE8E-4147-932D-0D335B86630A");
        static readonly Guid Apisoft = new Guid("A23F5CA5-AE76-4993-B6B8-75FC362FC943");
        static readonly Guid ApisoftV3 = new Guid("27362BCC-A121-4e47-B937-881C06C9B8C4");
        static readonly Guid Sagef = new Guid("5B067844-6431-4e1b-A931-633CADB04E46");

        /// <summary>
        /// One transfer in a new store (folder number 42); change, when given, edits the imported
        /// document before the export.
        /// </summary>
        static Errors Run(Guid partner, bool format1To2, string input, out RS rs, out string output, Action<Document> change = null)
        {
            // Each call gets its own directory, used for all three RS directory arguments, so the
            // stores of different runs do not mix.
            string dir = Exchange.NewDirectory();
            rs = new RS(dir, dir, dir, true, false);
            output = Path.Combine(dir, "out.txt");
            Folder folder = Exchange.NewFolder(rs, partner, format1To2, Exchange.Data(input), output);
            // The folder number reaches the CCMX output, where it shows as 00000042 in the header,
            // movement and trailer records.
            folder.Identity.FolderNumber = "42";
            // Without a change Exchange.Transfer does the whole run; with one the steps are done
            // here so the change can reach the document between import and export.
            if (change == null)
                return Exchange.Transfer(rs, folder);
            // SetFolder must succeed before Import; on failure the assert message lists rs.Errors.
            Assert.True(rs.SetFolder(folder, true, null), Exchange.Describe(rs.Errors));
            Errors errors = rs.Import(true, null);
            change(rs.OpenBS.Document);
            // Export errors are appended to the import's, so a fatal from either step shows in the
            // returned list.
            errors.AddRange(rs.Export(true, null));
            return errors;
        }

        /// <summary>
        /// The document's lines as "journal date account debit credit".
        /// </summary>
        static string[] Lines(RS rs)
        {
            // Walks the entries, then their lines, in document order; the day comes from the line
            // and the month and year from the entry, and both host amounts print with two
            // decimals, so a 120 debit ends in "120.00 0.00".
            return rs.OpenBS.Document.Entries.Cast<Entry>().SelectMany(e => e.EntriesLines.Cast<EntryLine>().Select(l =>
                string.Format("{0} {1:00}/{2:00}/{3} {4} {5:0.00} {6:0.00}", e.Journal.Code, l.Day, e.Month, e.Year, l.Account.General, l.HostAmount.Debit, l.HostAmount.Credit))).ToArray();
        }

        /// <summary>
        /// Shared by the imports of files that hold the same sale and payment: two journals, three
        /// accounts, four lines with the sale in the given journal and the payment in BQ, and four
        /// records beginning with L in the host file written.
        /// </summary>
        static void AssertImported(RS rs, string output, string journal, string[] accounts)
        {
            Assert.Equal(2, rs.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(3, rs.OpenBS.Data.AccountsJoints.Count);
            Assert.Equal(new[] {
                journal + " 15/03/2024 " + accounts[0] + " 120.00 0.00",
                journal + " 15/03/2024 " + accounts[1] + " 0.00 120.00",
                "BQ 10/04/2024 " + accounts[2] + " 120.00 0.00",
                "BQ 10/04/2024 " + accounts[0] + " 0.00 120.00" }, Lines(rs));
            // Only records beginning with L are counted, one per document line.
            Assert.Equal(4, File.ReadAllLines(output).Count(l => l.StartsWith("L")));
        }

        [Fact]
        public void CcmxImportsItsFileAndExportsANegativeAmountWithTheSignInFront()
        {
            Errors errors = Run(Ccmx, false, "CCMXExp/Import.dat", out RS rs, out string output);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            AssertImported(rs, output, "VT", new[] { "41100000", "70600000", "51200000" });

            // The reverse direction: a host ITool file kept beside the CCMX data, with a discount
            // line, exported to CCMX.
            errors = Run(Ccmx, true, "CCMXExp/ITool.txt", out rs, out output);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            string trailer = "000000000   00000000        00      000000000000F";
            // Amounts are in hundredths, eleven characters wide: 120.00 gives 00000012000 and the
            // discount of -20.00 gives -0000002000, the sign in front of ten digits. The header
            // holds today's date as yyMMdd, so this expectation is built at run time.
            Assert.Equal(new[] {
                "00000042E1" + new string(' ', 24) + "2401012412311" + DateTime.Now.ToString("yyMMdd") + "12000" + new string(' ', 62),
                "10000042VE      24011541100000F001 FACTURE 1               00000012000D" + trailer,
                "10000042VE      24011570600000F001 FACTURE 1               00000014000C" + trailer,
                "10000042VE      24011570600000F001 REMISE 1                -0000002000C" + trailer,
                "10000042BQ      24021051200000R001 REGLEMENT 1             00000012000D" + trailer,
                "10000042BQ      24021041100000R001 REGLEMENT 1             00000012000C" + trailer,
                "900000426" }, File.ReadAllLines(output));
        }

        [Fact]
        public void CcmxImportReportsAnUnknownRecordTypeAsALineError()
        {
            // Only the error list is checked: the run must be refused with ELine.
            Exchange.AssertRefused(Run(Ccmx, false, "CCMXExp/UnknownType.dat", out RS rs, out string output), EnumErrors.ELine);
        }

        [Fact]
        public void ApiImportsItsSemicolonLinesIntoTheHostFile()
        {
            // API accounts come back with six digits where CCMX ones have eight.
            Errors errors = Run(Api, false, "API/Import.txt", out RS rs, out string output);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            AssertImported(rs, output, "VT", new[] { "411000", "706000", "512000" });
        }

        [Fact]
        public void ApiImportReportsAnAccountTooLong()
        {
            Exchange.AssertRefused(Run(Api, false, "API/AccountTooLong.txt", out RS rs, out string output), EnumErrors.EAccount);
        }

        [Fact]
        public void ApisoftExportsJournalVoucherAccountDateLabelAmountSign()
        {
            // Each line is ;journal;voucher;account;ddMMyy;label;amount;sign; where the amount
            // stays positive and the sign carries the side: 1 for the 120.00 debit on 411000, -1
            // for the 120.00 credit on 706000.
            Errors errors = Run(Apisoft, true, "ITool.txt", out RS rs, out string output);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(new[] {
                ";VE;F001;411000;150124;Facture 1;120.00;1;",
                ";VE;F001;706000;150124;Facture 1;120.00;-1;",
                ";BQ;R001;512000;100224;Reglement 1;120.00;1;",
                ";BQ;R001;411000;100224;Reglement 1;120.00;-1;" }, File.ReadAllLines(output));
        }

        [Fact]
        public void ApisoftV3ImportsItsLinesAndExportsThemWithoutTheLeadingSeparator()
        {
            // Apisoft V3 reads the same two entries as the other imports.
            Errors errors = Run(ApisoftV3, false, "ApisoftV3/Import.txt", out RS rs, out string output);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            AssertImported(rs, output, "VT", new[] { "411000", "706000", "512000" });

            // Exported lines match Apisoft's except that they start with the journal instead of a
            // semicolon.
            errors = Run(ApisoftV3, true, "ITool.txt", out rs, out output);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(new[] {
                "VE;F001;411000;150124;Facture 1;120.00;1;",
                "VE;F001;706000;150124;Facture 1;120.00;-1;",
                "BQ;R001;512000;100224;Reglement 1;120.00;1;",
                "BQ;R001;411000;100224;Reglement 1;120.00;-1;" }, File.ReadAllLines(output));
        }

        [Fact]
        public void ApisoftV3ImportReportsALineMissingItsSens()
        {
            // A line without its sens column is refused with ESens.
            Exchange.AssertRefused(Run(ApisoftV3, false, "ApisoftV3/MissingSens.txt", out RS rs, out string output), EnumErrors.ESens);
        }

        /// <summary>
        /// Gives the document's first line one cost-centre split per amount.
        /// </summary>
        static Action<Document> CostCentres(params decimal[] amounts)
        {
            // Adds to the first line of the first entry one ProfitCenterLine per amount, each on
            // the axis named VENTES and debited by that amount; it runs between import and export.
            return document =>
            {
                EntryLine line = ((Entry)document.Entries[0]).EntriesLines[0];
                foreach (decimal amount in amounts)
                {
                    ProfitCenterLine split = new ProfitCenterLine();
                    split.ProfitCenterAxis.FullName = "VENTES";
                    split.HostAmount.Debit = amount;
                    line.ProfitCenterLines.Add(split);
                }
            };
        }

        [Fact]
        public void SagefExportsTheHeaderThenOneLinePerEntryLineWithItsCostCentres()
        {
            // One split of 120 on the 411000 debit line: it is written after that line's currency
            // as Axe1#VENTES#120.00#, while lines without splits end right after the currency.
            Errors errors = Run(Sagef, true, "ITool.txt", out RS rs, out string output, CostCentres(120m));
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(new[] {
                ";Essai;12345678900011",
                "6#150124#VE#411000#\"F001\"#\"FACTURE 1\"#120.00#D#EUR#Axe1#VENTES#120.00#",
                "7#150124#VE#706000#\"F001\"#\"FACTURE 1\"#120.00#C#EUR#",
                "8#100224#BQ#512000#\"R001\"#\"REGLEMENT 1\"#120.00#D#EUR#",
                "9#100224#BQ#411000#\"R001\"#\"REGLEMENT 1\"#120.00#C#EUR#" }, File.ReadAllLines(output));
        }

        [Fact]
        public void SagefExportCheckReportsASecondCostCentreAmountTooLong()
        {
            // Two splits on the same line, 100 and 1234567890; the second is the amount named too
            // long, and the run must be refused with EAmount.
            Exchange.AssertRefused(Run(Sagef, true, "ITool.txt", out RS rs, out string output, CostCentres(100m, 1234567890m)), EnumErrors.EAmount);
        }
    }
}
