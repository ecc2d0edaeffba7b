/*
 * Runs the ITool family and the three Coala formats as a folder's partner through RS, as the
 * wizard does. Run builds a store in a new directory, can move the host folder's fiscal year,
 * transfers, reads back the lines written and removes the directory. Imports are checked through
 * Imported (no fatal, no warning, joint counts) and by comparing entry records with EntryLines;
 * exports from the host's Data/ITool.txt are compared with IToolFromHost or with whole expected
 * files. Saved writes lines to a temporary file so an export can be read back as input, and
 * Refused checks that a bad file is stopped with one code and writes nothing.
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
    /// The ITool family (FormatEBPIToolV2, V2Internal, V3, V3Internal) and the Coala formats as the
    /// partner of a folder, run through RS as the wizard does.
    /// </summary>
    public class FormatsIToolCoalaTests
    {
        // FormatEBPIToolV2 is "ITool V1", FormatEBPIToolV3 "ITool V2" and FormatEBPIToolV3Internal
        // its internal twin; the host format FormatEBPIToolV2Internal is Exchange.Host.
        static readonly Guid IToolV1 = new Guid("FB218B2E-2A39-493b-9965-D16C6C2C9A7E");
        /// <summary>
        /// Format identifiers passed to Exchange.NewFolder; the comment above gives the display
        /// names of the ITool ones.
        /// </summary>
        static readonly Guid IToolV2 = new Guid("2236A7FE-2F14-42AE-81D8-83B638819C31");
        static readonly Guid IToolV2Internal = new Guid("6B5A0CC2-7CF7-4D4A-8618-2B3015C9049F");
        static readonly Guid CoalaDossier = new Guid("4B79BE3C-7A91-4289-9EF1-AF8FE18C9D9A");
        static readonly Guid CoalaEcritures = new Guid("D2416CFA-0B2E-4857-B637-6627F79B73F9");
        static readonly Guid CoalaJournal = new Guid("bb574a1e-3e77-4971-8f6b-ae54249b4009");

        /// <summary>
        /// Data/ITool.txt as any ITool format writes it: the accounts and journals proposed for the
        /// partner, then the host's entry lines unchanged.
        /// </summary>
        static readonly string[] IToolFromHost =
        {
            "C\t411000\t\tClients\tCLI\t\t\t\t\t\t\t\t\t",
            "C\t706000\t\tVentes\tPRO\t\t\t\t\t\t\t\t\t",
            "C\t512000\t\tBanque\tBAN\t\t\t\t\t\t\t\t\t",
            "J\tVE\tVentes\tVE",
            "J\tBQ\tBanque\tBQ",
            "L1\t1\t20240115\tVE\t411000\t\tFacture 1\tF001\t120.00\tD\tEUR\tV\t",
            "L1\t2\t20240115\tVE\t706000\t\tFacture 1\tF001\t120.00\tC\tEUR\tV\t",
            "L2\t3\t20240210\tBQ\t512000\t\tReglement 1\tR001\t120.00\tD\tEUR\tV\t",
            "L2\t4\t20240210\tBQ\t411000\t\tReglement 1\tR001\t120.00\tC\tEUR\tV\t",
        };

        /// <summary>
        /// Runs one transfer in a fresh store and returns its errors and the lines written; year,
        /// when given, is the host folder's fiscal year in place of 2024.
        /// </summary>
        static Errors Run(Guid partner, bool format1To2, string input, out RS rs, out string[] output, int year = 0)
        {
            // Each run gets its own directory, used for all three RS directory arguments.
            string dir = Exchange.NewDirectory();
            rs = new RS(dir, dir, dir, true, false);
            string file = Path.Combine(dir, "out.txt");
            Folder folder = Exchange.NewFolder(rs, partner, format1To2, input, file);
            // Zero keeps the period Exchange.NewFolder sets; any other year spans the whole of
            // that year.
            if (year != 0)
            {
                folder.StartingDate = new DateTime(year, 1, 1);
                folder.EndingDate = new DateTime(year, 12, 31);
            }
            Errors errors = Exchange.Transfer(rs, folder);
            // A refused run may write no file; the output is then an empty array, which Refused
            // relies on.
            output = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            // The directory is gone once Run returns, so callers only read what rs holds in
            // memory, such as the document and the joints.
            Directory.Delete(dir, true);
            return errors;
        }

        static string Saved(string[] lines)
        {
            // A unique temporary file; each caller deletes it after use.
            string file = Path.Combine(Path.GetTempPath(), "teltavia-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, lines);
            return file;
        }

        static string[] EntryLines(string[] lines)
        {
            // Keeps records beginning with L or E and drops the C and J records, so comparisons
            // cover only the entries and not the proposed accounts and journals.
            return lines.Where(l => l.StartsWith("L") || l.StartsWith("E")).ToArray();
        }

        static void Imported(Errors errors, RS rs, int journals, int accounts)
        {
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // Warnings must be zero too, not only fatals.
            Assert.Equal(0, errors.Warning);
            Assert.Equal(journals, rs.OpenBS.Data.JournalsJoints.Count);
            Assert.Equal(accounts, rs.OpenBS.Data.AccountsJoints.Count);
        }

        static void Refused(string input, Guid partner, EnumErrors code)
        {
            RS rs;
            string[] output;
            Errors errors = Run(partner, false, input, out rs, out output);
            Exchange.AssertRefused(errors, code);
            // Besides AssertRefused, the first fatal must carry the code, so a different earlier
            // fatal fails the test.
            Assert.Equal(code, errors.Fatals[0].Code);
            // A refused import writes no host file.
            Assert.Empty(output);
        }

        [Fact]
        public void IToolV1ImportKeepsEntryLinesAndDuesAndItsExportWritesTheHostEntries()
        {
            RS rs;
            string[] host;
            string input = Exchange.Data("FormatEBPIToolV2/Import.txt");
            // No warning: the due of 31/03 follows its own line's date, not the next line's.
            Imported(Run(IToolV1, false, input, out rs, out host), rs, 2, 3);
            Entries entries = rs.OpenBS.Document.Entries;
            Assert.Equal(new[] { "VE", "BQ" }, entries.Select(e => e.Journal.Code));
            // The second line of the first entry, the customer line whose due is meant in the
            // comment above.
            EntryLine customer = entries[0].EntriesLines[1];
            Assert.Equal("411000", customer.Account.General);
            Assert.Equal(120.00m, customer.HostAmount.Debit);
            Assert.Equal(new DateTime(2024, 3, 31), customer.Dues[0].Date);
            // The host file keeps the partner's L and E records unchanged.
            Assert.Equal(EntryLines(File.ReadAllLines(input)), EntryLines(host));

            string[] partner;
            Errors errors = Run(IToolV1, true, Exchange.Data("ITool.txt"), out rs, out partner);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // The partner file lists the proposed accounts and journals, then the host's entry
            // lines as they were.
            Assert.Equal(IToolFromHost, partner);
        }

        [Fact]
        public void HostIToolFormatReadsAndWritesAsFormat2AgainstItself()
        {
            RS rs;
            string[] lines;
            string input = Exchange.Data("FormatEBPIToolV2/Import.txt");
            // The host format as partner of itself reads and writes the same records as ITool V1.
            Imported(Run(Exchange.Host, false, input, out rs, out lines), rs, 2, 3);
            Assert.Equal(EntryLines(File.ReadAllLines(input)), EntryLines(lines));

            Errors errors = Run(Exchange.Host, true, Exchange.Data("ITool.txt"), out rs, out lines);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(IToolFromHost, lines);
        }

        [Fact]
        public void IToolV2ImportsSimulatedLinesWithEventNumbersAndExportsTheHostEntries()
        {
            RS rs;
            string[] lines;
            string input = Exchange.Data("FormatEBPIToolV3/Import.txt");
            Imported(Run(IToolV2, false, input, out rs, out lines), rs, 2, 3);
            // The first line of the second entry is the simulated payment, with event number 7 and
            // 250.50 in debit.
            EntryLine payment = rs.OpenBS.Document.Entries[1].EntriesLines[0];
            Assert.True(payment.Simulation);
            Assert.Equal("7", payment.EventNumber);
            Assert.Equal(250.50m, payment.HostAmount.Debit);
            Assert.Equal(EntryLines(File.ReadAllLines(input)), EntryLines(lines));

            Errors errors = Run(IToolV2, true, Exchange.Data("ITool.txt"), out rs, out lines);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(IToolFromHost, lines);
        }

        [Fact]
        public void IToolV2InternalTakesSixDigitAccountsSuchAs401000BothWays()
        {
            RS rs;
            string[] lines;
            string input = Exchange.Data("FormatEBPIToolV3/Import.txt");
            // The internal twin reads the same file with the same result as ITool V2.
            Imported(Run(IToolV2Internal, false, input, out rs, out lines), rs, 2, 3);
            Assert.Equal(EntryLines(File.ReadAllLines(input)), EntryLines(lines));

            Errors errors = Run(IToolV2Internal, true, Exchange.Data("ITool.txt"), out rs, out lines);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(IToolFromHost, lines);
        }

        [Fact]
        public void IToolFileExportedByTheProgramImportsBackEqual()
        {
            RS rs;
            string[] exported;
            // An ITool file with a due and blank statuses, written out by the program...
            Errors errors = Run(IToolV1, true, Exchange.Data("FormatEBPIToolV2/Import.txt"), out rs, out exported);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // Exporting the V1 import file to V1 gives back its entry records.
            Assert.Equal(EntryLines(File.ReadAllLines(Exchange.Data("FormatEBPIToolV2/Import.txt"))), EntryLines(exported));

            // ...reads back without a warning and the host writes it out the same.
            string file = Saved(exported);
            string[] readBack;
            // The exported file is read back with the same counts and no warning.
            Imported(Run(IToolV1, false, file, out rs, out readBack), rs, 2, 3);
            // The whole second output, account and journal records included, equals the first
            // export.
            Assert.Equal(exported, readBack);
            File.Delete(file);
        }

        [Fact]
        public void IToolLineCutShortGivesTheSensError()
        {
            Refused(Exchange.Data("FormatEBPIToolV2/ShortLine.txt"), IToolV1, EnumErrors.ESens);
        }

        [Fact]
        public void IToolAccountLongerThanElevenGivesTheAccountError()
        {
            Refused(Exchange.Data("FormatEBPIToolV2/AccountTooLong.txt"), IToolV1, EnumErrors.EAccount);
        }

        [Fact]
        public void IToolDueBeforeAnyEntryLineGivesTheLineError()
        {
            Refused(Exchange.Data("FormatEBPIToolV2/DueBeforeLine.txt"), IToolV1, EnumErrors.ELine);
        }

        [Fact]
        public void IToolV2AccountOutsideClasses1To7GivesTheAccountError()
        {
            // An account in class 8 is refused with EAccount.
            Refused(Exchange.Data("FormatEBPIToolV3/AccountClass8.txt"), IToolV2, EnumErrors.EAccount);
        }

        [Fact]
        public void CoalaDossierImportReadsChartJournalsAndEntriesAndItsExportReadsBack()
        {
            RS rs;
            string[] lines;
            // In the host file written, accounts have ten digits, the bank account is named
            // "Compte 5120000000", the BQ journal has type OD, the status column holds a space
            // where ITool.txt has V, and each entry numbers its lines from 1.
            Imported(Run(CoalaDossier, false, Exchange.Data("FormatCoalaDossierComplet/Import.txt"), out rs, out lines), rs, 2, 3);
            Assert.Equal(new[]
            {
                "C\t4110000000\t\tClients\tCLI\t\t\t\t\t\t\t\t\t",
                "C\t7060000000\t\tVentes\tPRO\t\t\t\t\t\t\t\t\t",
                "C\t5120000000\t\tCompte 5120000000\tBAN\t\t\t\t\t\t\t\t\t",
                "J\tVE\tVentes\tVE",
                "J\tBQ\tBanque\tOD",
                "L1\t1\t20240315\tVE\t4110000000\t\tFacture 1\tF001\t120.00\tD\tEUR\t \t",
                "L1\t2\t20240315\tVE\t7060000000\t\tFacture 1\tF001\t120.00\tC\tEUR\t \t",
                "L2\t1\t20240410\tBQ\t5120000000\t\tReglement 1\tR001\t120.00\tD\tEUR\t \t",
                "L2\t2\t20240410\tBQ\t4110000000\t\tReglement 1\tR001\t120.00\tC\tEUR\t \t",
            }, lines);

            // The Coala export writes a header with the folder's name and period as MM/yyyy, then
            // the chart with ten-digit accounts (411000 becomes 4110000000), the journals with a
            // one-letter type (V for VE, T for BQ), then the entries with dd/MM/yyyy dates, comma
            // decimals and a trailing E.
            Errors errors = Run(CoalaDossier, true, Exchange.Data("ITool.txt"), out rs, out lines);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(new[]
            {
                "COMPTABILITE \"DUPONT SA\" DU 01/2024 AU 12/2024",
                "",
                "PLAN COMPTABLE",
                "",
                "",
                "\t4110000000 \"\" \"Clients\" ",
                "\t7060000000 \"\" \"Ventes\" ",
                "\t5120000000 \"\" \"Banque\" ",
                "",
                "JOURNAUX",
                "",
                "\tVE \"Ventes\" V",
                "\tBQ \"Banque\" T",
                "",
                "ECRITURES",
                "",
                "\t15/01/2024 VE 4110000000 \"F001\" \"Facture 1\" D 120,00 E ",
                "\t15/01/2024 VE 7060000000 \"F001\" \"Facture 1\" C 120,00 E ",
                "\t10/02/2024 BQ 5120000000 \"R001\" \"Reglement 1\" D 120,00 E ",
                "\t10/02/2024 BQ 4110000000 \"R001\" \"Reglement 1\" C 120,00 E ",
            }, lines);

            // The chart written reads back with its names, without a memo warning.
            string coala = Saved(lines);
            // The chart read back keeps its names: the first record is again Clients.
            Imported(Run(CoalaDossier, false, coala, out rs, out lines), rs, 2, 3);
            Assert.Equal("C\t4110000000\t\tClients\tCLI\t\t\t\t\t\t\t\t\t", lines[0]);
            File.Delete(coala);
        }

        [Fact]
        public void CoalaDossierJournalOfUnknownTypeGivesTheTypeError()
        {
            Refused(Exchange.Data("FormatCoalaDossierComplet/BadJournalType.txt"), CoalaDossier, EnumErrors.EType);
        }

        [Fact]
        public void CoalaEcrituresImportGroupsLinesByJournalAndMonthAndItsExportWritesTheEntries()
        {
            RS rs;
            string[] lines;
            // Two journals, three accounts; each line of the BQ entry keeps its own side.
            Imported(Run(CoalaEcritures, false, Exchange.Data("FormatCoalaEcritures/Import.txt"), out rs, out lines), rs, 2, 3);
            Entries entries = rs.OpenBS.Document.Entries;
            Assert.Equal(new[] { "VE", "BQ" }, entries.Select(e => e.Journal.Code));
            Assert.Equal(120.00m, entries[1].EntriesLines[0].HostAmount.Debit);
            Assert.Equal(120.00m, entries[1].EntriesLines[1].HostAmount.Credit);
            // The last record is the 4110000000 credit, numbered 2 within its entry.
            Assert.Equal("L2\t2\t20240410\tBQ\t4110000000\t\tReglement 1\tR001\t120.00\tC\tEUR\t \t", lines.Last());

            // The Ecritures export is the ECRITURES section of the dossier file alone.
            Errors errors = Run(CoalaEcritures, true, Exchange.Data("ITool.txt"), out rs, out lines);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            Assert.Equal(new[]
            {
                "ECRITURES",
                "",
                "\t15/01/2024 VE 4110000000 \"F001\" \"Facture 1\" D 120,00 E ",
                "\t15/01/2024 VE 7060000000 \"F001\" \"Facture 1\" C 120,00 E ",
                "\t10/02/2024 BQ 5120000000 \"R001\" \"Reglement 1\" D 120,00 E ",
                "\t10/02/2024 BQ 4110000000 \"R001\" \"Reglement 1\" C 120,00 E ",
            }, lines);

            // A host folder of another century: its entries keep their year.
            string input = Saved(File.ReadAllLines(Exchange.Data("ITool.txt")).Select(l => l.Replace("\t2024", "\t1999")).ToArray());
            // Every tab-prefixed 2024 in ITool.txt, dates included, becomes 1999, and the folder's
            // fiscal year is moved to match.
            errors = Run(CoalaEcritures, true, input, out rs, out lines, 1999);
            File.Delete(input);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // After the ECRITURES title and the blank line, the third line is the first entry,
            // dated in 1999.
            Assert.Equal("\t15/01/1999 VE 4110000000 \"F001\" \"Facture 1\" D 120,00 E ", lines[2]);
        }

        [Fact]
        public void CoalaEcrituresLineCutShortGivesTheSensError()
        {
            // A cut Coala Ecritures line is refused with ESens.
            Refused(Exchange.Data("FormatCoalaEcritures/ShortLine.txt"), CoalaEcritures, EnumErrors.ESens);
        }

        [Fact]
        public void CoalaJournalExportWritesDebitAndCreditColumns()
        {
            RS rs;
            string[] lines;
            Errors errors = Run(CoalaJournal, true, Exchange.Data("ITool.txt"), out rs, out lines);
            Assert.True(errors.Fatal == 0, Exchange.Describe(errors));
            // Debit and credit have their own columns with comma decimals, the debit preceded by a
            // space, a zero written as 0,00, and each line ending with E and a tab.
            Assert.Equal(new[]
            {
                "15/01/2024\tVE\t4110000000\tF001\tFacture 1\t 120,00\t0,00\tE\t",
                "15/01/2024\tVE\t7060000000\tF001\tFacture 1\t 0,00\t120,00\tE\t",
                "10/02/2024\tBQ\t5120000000\tR001\tReglement 1\t 120,00\t0,00\tE\t",
                "10/02/2024\tBQ\t4110000000\tR001\tReglement 1\t 0,00\t120,00\tE\t",
            }, lines);
        }
    }
}
