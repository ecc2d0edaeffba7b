/*
 * Drives MainForm as a user would. Each test first prepares the host's exchange file through
 * HostExchange or ImportExchange, and where needed an exchange store on disk through Stored. It
 * then starts the form with App.Start, moves between pages with Next and Previous followed by
 * App.Settle, and answers message boxes through App.Answering, which returns the texts that were
 * shown. Outcomes are read from controls found by name through App.Field and from the Folder.Xml
 * and Data.Xml files that Saved reads under Store.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BelvoTia;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSResources;
using Xunit;

namespace TeltaVia.Tests
{
    /// <summary>
    /// The wizard's jobs, each from the program's start: MainForm on the host's exchange file, driven
    /// through its pages as a user would.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// Partner format guids. They are matched against FormatRS.Guid in the new-exchange list,
        /// and used as keys into rs.LorvaLor and form.CurrentFormats.
        /// </summary>
        static readonly Guid Ciel = new Guid("6E5C6791-9C7F-4705-A851-2FF32389C5DD");
        static readonly Guid Ccmx = new Guid("DE859012-C49C-47b2-9D14-F45F4072BE17");
        static readonly Guid Api = new Guid("72C7DDCD-DE8E-4147-932D-0D335B86630A");
        /// <summary>
        /// Root of the exchange store: each exchange gets a subdirectory named by its
        /// FolderInfo.Guid, which holds Folder.Xml and Data.Xml (see Saved and the export test).
        /// </summary>
        static readonly string Store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RSdir", "Dossier");

        /// <summary>
        /// The stand-in host's exchange file, edited.
        /// </summary>
        static string HostExchange(Action<XElement> edit)
        {
            // Edits the file in place, and the same path is returned, so App.Start reads the
            // edited content. If the root has no Folder child, Element returns null and edit
            // receives null.
            string file = App.HostExchange();
            XDocument doc = XDocument.Load(file);
            edit(doc.Root.Element("Folder"));
            doc.Save(file);
            return file;
        }

        /// <summary>
        /// An empty store of exchanges holding one exchange with each given partner, for the host's
        /// identity, with the joints of the stand-in host's data, as a transfer leaves it.
        /// </summary>
        static Folder[] Stored(params Guid[] partners)
        {
            // Deletes the parent of Store, not just Store, so nothing left there by earlier runs
            // survives. The existence check is needed because Directory.Delete throws on a missing
            // directory.
            if (Directory.Exists(Path.GetDirectoryName(Store)))
                Directory.Delete(Path.GetDirectoryName(Store), true);
            // One RS serves every partner, so all the folders land in the same store.
            RS rs = new RS("", "", "", true, false);
            string hostData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "host", "HostData.txt");
            // Select is lazy, so the ToArray at the end is what actually creates and saves the
            // folders. Without it the method would return without writing anything.
            return partners.Select(partner =>
            {
                // The folder is named after the partner's FormatName. Test 185 picks a folder by
                // that name with Single, so two folders for the same partner would make that
                // lookup throw.
                Folder folder = Exchange.NewFolder(rs, partner, true, hostData, "");
                folder.Name = rs.LorvaLor[partner].FormatName;
                // The order matters: the folder is set and saved first, then the import must
                // report zero Fatal errors before SaveData writes the joints. Test 247 checks that
                // these joints are present in Data.Xml.
                Assert.True(rs.SetFolder(folder, false, null));
                Assert.True(rs.SaveFolder(null));
                Assert.Equal(0, rs.Import(true, null).Fatal);
                Assert.True(rs.SaveData(null));
                return folder;
            }).ToArray();
        }

        /// <summary>
        /// The host's exchange file for an import of the partner's file into the host's output file.
        /// </summary>
        static string ImportExchange(string input, string output)
        {
            return HostExchange(f =>
            {
                // Format1To2 set to False is what marks this exchange as an import: the partner's
                // file becomes the input and the host's file becomes the output.
                f.Element("Format1To2").Value = "False";
                // The input is resolved through Exchange.Data, so callers pass a name relative to
                // the test data, such as Wizard/Api.txt.
                f.Element("InputFile").Value = Exchange.Data(input);
                f.Element("OutputFile").Value = output;
            });
        }

        static XElement Saved(MainForm form, string file)
        {
            return XDocument.Load(Path.Combine(Store, form.SelectedFolder.FolderInfo.Guid.ToString(), file)).Root;
        }

        /// <summary>
        /// Clicks into a bound control of the page, changes it and leaves it for the next one, as a
        /// user does; the program writes the value to its source.
        /// </summary>
        static void Type<T>(Control page, string name, Action<T> change) where T : Control
        {
            // Focus must succeed first: the control is only left, and its value pushed to the
            // binding, if it held the focus. If Focus returns false, the Assert stops the test
            // here instead of letting it fail later on a value that was never written.
            T control = App.Field<T>(page, name);
            Assert.True(control.Focus());
            change(control);
            // Moves forward to the next control that is a tab stop, searching nested controls and
            // wrapping around. Leaving the control this way is what makes the binding write the
            // changed value.
            page.SelectNextControl(control, true, true, true, true);
        }

        static EnumPage Page(MainForm form)
        {
            // Reads the form's private currentPage field by name, so renaming that field breaks
            // every test that calls Page.
            return App.Field<EnumPage>(form, "currentPage");
        }

        static void Quit(MainForm form)
        {
            // A successful transfer disposes the form itself, so closing again is skipped.
            // Answering No to any save prompt leaves the store as the test left it.
            if (!form.IsDisposed)
                App.Answering(DialogResult.No, form.Close);
        }

        /// <summary>
        /// The new-exchange page filled and validated: from an empty store, on the host's exchange file.
        /// </summary>
        static MainForm NewExchange(string exchangeFile, Guid partner, string name)
        {
            // Expects the form to open on the new-exchange page. Single throws unless exactly one
            // listed format has the partner's guid.
            MainForm form = App.Start(exchangeFile);
            CtrlFoldersNew page = App.Page<CtrlFoldersNew>(form);
            // The name is set directly, without Type, and is read when add is clicked.
            App.Field<TextBox>(page, "name").Text = name;
            ListBox formats = App.Field<ListBox>(page, "formats");
            formats.SelectedItem = formats.Items.Cast<FormatRS>().Single(f => f.Guid == partner);
            App.Field<Button>(page, "add").PerformClick();
            // After add and Settle, the form is on CtrlFolderDetail for the new folder, which the
            // calling tests rely on.
            App.Settle();
            return form;
        }

        [Fact]
        public void OneStoredExchangeOpensOnItsDetails()
        {
            // With exactly one stored exchange, the form skips the list and opens that exchange.
            // Its input file is the HostData.txt that Stored imported.
            Folder stored = Stored(Ciel)[0];
            MainForm form = App.Start(App.HostExchange(), true);
            Assert.Equal(EnumPage.FolderDetails, Page(form));
            Assert.NotNull(App.Page<CtrlFolderDetail>(form));
            Assert.Equal(stored.FolderInfo.Guid, form.SelectedFolder.FolderInfo.Guid);
            Assert.EndsWith("HostData.txt", form.SelectedFolder.InputFile);
            Quit(form);
        }

        [Fact]
        public void ExportWithAnOutputFileOpensStraightOnTheTransfer()
        {
            Stored(Ciel);
            // Exchange.NewDirectory supplies an existing directory, so the output can be written
            // and the form goes straight to the Go page. The summary names the output path.
            string output = Path.Combine(Exchange.NewDirectory(), "ciel.txt");
            MainForm form = App.Start(HostExchange(f => f.Element("OutputFile").Value = output), true);
            Assert.Equal(EnumPage.Go, Page(form));
            Assert.Contains("Export vers : " + output, App.Field<RichTextBox>(App.Page<CtrlGo>(form), "summary").Text);
            Quit(form);
        }

        [Fact]
        public void ExportWhoseOutputFileCannotBeWrittenOpensOnTheJournalJointsWithWhy()
        {
            Stored(Ciel);
            // The absent subdirectory is never created, so the output file cannot be written. The
            // form then stops on the journal joints page, and the first row of the errors grid has
            // the path in column 3.
            string output = Path.Combine(Exchange.NewDirectory(), "absent", "ciel.txt");
            MainForm form = App.Start(HostExchange(f => f.Element("OutputFile").Value = output), true);
            Assert.Equal(EnumPage.JointsJournals, Page(form));
            Assert.Contains("absent", (string)App.Field<DataGridView>(form, "errors").Rows[0].Cells[3].Value);
            Quit(form);
        }

        [Fact]
        public void NewExchangeTakesAGuidAndThePartnersParametersAndOpensItsDetails()
        {
            // A new exchange gets a fresh non-empty guid and takes the partner as Format2Guid. Its
            // Format2Params match the partner's defaults, compared here by GeneralLength and by
            // the number of journal parameters.
            MainForm form = NewExchange(App.HostExchange(), Ccmx, "Essai CCMX");
            Assert.NotNull(App.Page<CtrlFolderDetail>(form));
            Folder folder = form.SelectedFolder;
            Assert.Equal("Essai CCMX", folder.Name);
            Assert.NotEqual(Guid.Empty, folder.FolderInfo.Guid);
            Assert.Equal(Ccmx, folder.FolderInfo.Format2Guid);
            FormatRSParams defaults = form.CurrentFormats[Ccmx].ParamsFormat;
            Assert.Equal(defaults.GeneralLength, folder.Format2Params.GeneralLength);
            Assert.Equal(defaults.JournalsParams.Count, folder.Format2Params.JournalsParams.Count);
            Quit(form);
        }

        [Fact]
        public void StoredExchangesAreListedOneOpensOnItsDetailsAndNewOpensTheNewExchangePage()
        {
            // With two stored exchanges, the form opens on the list, which shows both.
            Folder[] stored = Stored(Ciel, Api);
            MainForm form = App.Start(App.HostExchange(), true);
            CtrlFoldersList list = App.Page<CtrlFoldersList>(form);
            ListView folders = App.Field<ListView>(list, "folders");
            Assert.Equal(2, folders.Items.Count);

            App.Field<Button>(list, "add").PerformClick();
            App.Settle();
            Assert.NotNull(App.Page<CtrlFoldersNew>(form));
            // Cancel on the new-exchange page brings back the list. The page and the ListView are
            // looked up again after navigation, so the code acts on the controls now shown.
            App.Field<Button>(App.Page<CtrlFoldersNew>(form), "cancel").PerformClick();
            App.Settle();

            list = App.Page<CtrlFoldersList>(form);
            folders = App.Field<ListView>(list, "folders");
            // stored[1] is the second partner's folder, found by the FormatName that Stored gave
            // it.
            folders.Items.Cast<ListViewItem>().Single(i => i.Text == stored[1].Name).Selected = true;
            App.Field<Button>(list, "open").PerformClick();
            App.Settle();
            Assert.NotNull(App.Page<CtrlFolderDetail>(form));
            Assert.Equal(stored[1].FolderInfo.Guid, form.SelectedFolder.FolderInfo.Guid);
            Quit(form);
        }

        [Fact]
        public void FolderDetailsAreSavedInTheStoreOrRestored()
        {
            MainForm form = NewExchange(App.HostExchange(), Ccmx, "Essai CCMX");
            CtrlFolderDetail page = App.Page<CtrlFolderDetail>(form);
            string output = Path.Combine(Exchange.NewDirectory(), "ccmx.dat");
            Type<TextBox>(page, "fileTextBox", c => c.Text = output);
            Type<TextBox>(page, "folderNumber", c => c.Text = "42");
            Type<DateTimePicker>(page, "endingDate", c => c.Value = new DateTime(2024, 6, 30));
            Type<CheckBox>(page, "zipFile", c => c.Checked = true);
            // Leaving changed details asks exactly one question. Yes saves the details, and the
            // form moves on to the format parameters.
            Assert.Single(App.Answering(DialogResult.Yes, form.Next));
            Assert.Equal(EnumPage.FormatParams, Page(form));

            XElement folder = Saved(form, "Folder.Xml").Element("Folder");
            Assert.Equal(output, folder.Element("OutputFile").Value);
            Assert.Equal("42", folder.Element("Identity").Element("FolderNumber").Value);
            // Only the leading date part is compared, since the saved value also carries a time.
            Assert.StartsWith("2024-06-30", folder.Element("EndingDate").Value);
            Assert.Equal("True", folder.Element("ZipFile").Value);
            // The zip file name is derived from the exchange name with a .Zip suffix.
            Assert.EndsWith("Essai CCMX.Zip", folder.Element("ZipFileName").Value);

            // Going back and answering No discards the edit: both the in-memory folder and
            // Folder.Xml keep 42, so No restores the folder and does not just skip the save.
            form.Previous();
            App.Settle();
            page = App.Page<CtrlFolderDetail>(form);
            Type<TextBox>(page, "folderNumber", c => c.Text = "43");
            App.Answering(DialogResult.No, form.Next);
            Assert.Equal("42", form.SelectedFolder.Identity.FolderNumber);
            Assert.Equal("42", Saved(form, "Folder.Xml").Element("Folder").Element("Identity").Element("FolderNumber").Value);
            Quit(form);
        }

        [Fact]
        public void EveryOptionOfTheDetailsAsksToBeSaved()
        {
            MainForm form = NewExchange(App.HostExchange(), Ciel, "Essai Ciel");
            CtrlFolderDetail page = App.Page<CtrlFolderDetail>(form);
            // Each option is changed in its own pass, and each pass must raise exactly one prompt.
            // This shows that a change to either option alone marks the details as changed.
            Type<CheckBox>(page, "allowUnBalancedExport", c => c.Checked = true);
            Assert.Single(App.Answering(DialogResult.Yes, form.Next));
            form.Previous();
            App.Settle();
            page = App.Page<CtrlFolderDetail>(form);
            Type<CheckBox>(page, "exportOnlyFolderCurrency", c => c.Checked = true);
            Assert.Single(App.Answering(DialogResult.Yes, form.Next));

            XElement folder = Saved(form, "Folder.Xml").Element("Folder");
            Assert.Equal("True", folder.Element("AllowUnBalancedExport").Value);
            Assert.Equal("True", folder.Element("ExportOnlyFolderCurrency").Value);
            Quit(form);
        }

        [Fact]
        public void FormatParametersAreSavedAndTheStoredJointsCleared()
        {
            // Stored leaves joints in Data.Xml, and the check at 247 proves they are there before
            // the format parameters are changed. That is what gives the empty check at 281 its
            // meaning.
            Stored(Ciel);
            MainForm form = App.Start(App.HostExchange(), true);
            Assert.NotEmpty(Saved(form, "Data.Xml").Descendants("JournalJoint"));
            // The form opens on the stored exchange's details, so one Next reaches the format
            // parameters.
            form.Next();
            App.Settle();
            CtrlFormatParam page = App.Page<CtrlFormatParam>(form);
            NumericUpDown generalLength = App.Field<NumericUpDown>(page, "generalLength");
            Assert.Equal(10, generalLength.Value);
            // Clicks on the arrows: under Mono they leave the focus where it was.
            generalLength.DownButton();
            // Two steps down from 10 are expected to save as 8, and one step up on decimalNumber
            // is expected to save as 3.
            generalLength.DownButton();
            App.Field<NumericUpDown>(page, "decimalNumber").UpButton();
            Type<ComboBox>(page, "decimalSeparator", c => c.SelectedItem = EnumDecimalSeparators.Virgule);
            App.Field<CheckBox>(page, "centralizator").Checked = true;
            DataGridView centralizators = App.Field<DataGridView>(page, "auxCollGrid");
            // Rows.Add returns the new row's index. In this grid, column 1 holds the account and
            // column 2 the key, while the saved pair at 278 lists the key first: F, then 401.
            DataGridViewRow row = centralizators.Rows[centralizators.Rows.Add()];
            row.Cells[1].Value = "401";
            row.Cells[2].Value = "F";
            DataGridView journals = App.Field<DataGridView>(page, "journalType");
            row = journals.Rows[journals.Rows.Add()];
            row.Cells[1].Value = "Z";
            row.Cells[2].Value = EnumJournalTypes.DI;
            DataGridView accounts = App.Field<DataGridView>(page, "accountType");
            // Edits the existing row for account 41 rather than adding one. First throws if that
            // row is missing.
            row = accounts.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "41");
            row.Cells[2].Value = EnumAccountTypes.Tiers;

            // Changing format parameters asks a single question that warns data will be cleared.
            // Yes saves the parameters and empties every JournalJoint from Data.Xml.
            List<string> asked = App.Answering(DialogResult.Yes, form.Next);
            Assert.Contains(Resource.DataWillBeCleared, Assert.Single(asked));
            XElement saved = Saved(form, "Folder.Xml").Element("Folder").Element("Format2Params");
            Assert.Equal("8", saved.Element("GeneralLength").Value);
            Assert.Equal("3", saved.Element("DecimalNumber").Value);
            Assert.Equal("Virgule", saved.Element("DecimalSeparatorExport").Value);
            Assert.Equal("True", saved.Element("Centralizator").Value);
            Assert.Equal(new[] { "F", "401" }, saved.Element("Centralizators").Elements().Single().Elements().Select(e => e.Value));
            Assert.Contains(saved.Element("JournalsParams").Elements(), p => p.Element("Key").Value == "Z" && p.Element("Value").Value == "DI");
            Assert.Contains(saved.Element("AccountsParams").Elements(), p => p.Element("Key").Value == "41" && p.Element("Value").Value == "Tiers");
            Assert.Empty(Saved(form, "Data.Xml").Descendants("JournalJoint"));
            Quit(form);
        }

        /// <summary>
        /// The stored exchange with Ciel reopened from the program's start and taken to the page.
        /// </summary>
        static T Reopen<T>(out MainForm form, int pages) where T : Control
        {
            // Starts on the stored exchange's details. Two Next calls reach the journal joints,
            // and three reach the account joints. The form is handed back through out so the
            // caller can Quit it.
            form = App.Start(App.HostExchange(), true);
            for (int i = 0; i < pages; i++)
            {
                form.Next();
                App.Settle();
            }
            return App.Page<T>(form);
        }

        static DataGridViewRow Row(Control page, string source)
        {
            // Finds the row by the source code in column 1. Single throws if that code is missing
            // or appears twice.
            return App.Field<DataGridView>(page, "joints").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == source);
        }

        [Fact]
        public void AJournalJointEditedAndSavedIsThereAfterARestart()
        {
            Stored(Ciel);
            CtrlJointJournal page = Reopen<CtrlJointJournal>(out MainForm form, 2);
            // The host data gives two journals. BQ is expected to be mapped to BQ before any edit,
            // in target column 3.
            Assert.Equal(2, App.Field<DataGridView>(page, "joints").Rows.Count);
            Assert.Equal("BQ", Row(page, "BQ").Cells[3].Value);
            // The cell is set directly, and answering Yes to the one prompt saves it. The form
            // then moves on to the account joints.
            Row(page, "VE").Cells[3].Value = "VT";
            Assert.Single(App.Answering(DialogResult.Yes, form.Next));
            Assert.NotNull(App.Page<CtrlJointAccount>(form));
            Assert.Contains(Saved(form, "Data.Xml").Descendants("Code"), c => c.Value == "VT");
            Quit(form);

            // Reopening from a new start shows the value read back from the store, not one kept in
            // memory.
            page = Reopen<CtrlJointJournal>(out form, 2);
            Assert.Equal("VT", Row(page, "VE").Cells[3].Value);
            Quit(form);
        }

        [Fact]
        public void AnAccountJointEditedAndSavedIsThereAfterARestart()
        {
            Stored(Ciel);
            CtrlJointAccount page = Reopen<CtrlJointAccount>(out MainForm form, 3);
            // Three accounts come from the host data. For accounts the target is in column 4, and
            // 512000 maps to itself before any edit.
            Assert.Equal(3, App.Field<DataGridView>(page, "joints").Rows.Count);
            Assert.Equal("512000", Row(page, "512000").Cells[4].Value);
            Row(page, "411000").Cells[4].Value = "411DUP";
            Assert.Single(App.Answering(DialogResult.Yes, form.Next));
            Assert.NotNull(App.Page<CtrlContent>(form));
            Assert.Contains(Saved(form, "Data.Xml").Descendants("General"), c => c.Value == "411DUP");
            Quit(form);

            page = Reopen<CtrlJointAccount>(out form, 3);
            Assert.Equal("411DUP", Row(page, "411000").Cells[4].Value);
            Quit(form);
        }

        [Fact]
        public void PreviewShowsJournalsMonthsEntriesAndTotalsInEitherFormatsCodes()
        {
            // The input is Wizard/Unbalanced.txt, and at least one of its entries is expected to
            // show as unbalanced.
            string exchange = HostExchange(f => f.Element("InputFile").Value = Exchange.Data("Wizard/Unbalanced.txt"));
            MainForm form = NewExchange(exchange, Ccmx, "Essai CCMX");
            form.Next();
            form.Next();
            App.Settle();
            // Maps journal VE to VT and saves it, so that selecting the second code set below
            // shows VT.
            Row(App.Page<CtrlJointJournal>(form), "VE").Cells[3].Value = "VT";
            App.Answering(DialogResult.Yes, form.Next);
            form.Next();
            App.Settle();
            CtrlContent page = App.Page<CtrlContent>(form);
            TreeView tree = App.Field<TreeView>(page, "treeView1");
            // The tree is journal, then month, then entry, then lines. Journals appear in the
            // order VE, then BQ, with a month node under each.
            Assert.Equal(new[] { Resource.Journal + " VE", Resource.Journal + " BQ" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode sale = tree.Nodes[0].Nodes[0].Nodes[0];
            TreeNode[] payments = tree.Nodes[1].Nodes[0].Nodes.Cast<TreeNode>().ToArray();
            Assert.Equal("02/2024", tree.Nodes[1].Nodes[0].Text);
            Assert.Equal(2, payments.Length);
            // Only the first payment entry is shown in red.
            Assert.Equal(new[] { false, true, false }, new[] { sale, payments[0], payments[1] }.Select(e => e.ForeColor == Color.Red));
            // The sale entry has two lines and a total. The first line reads 120.00 debit and 0.00
            // credit, and the total reads 120.00 on both sides, so that total is blue. The first
            // payment's total is red.
            Assert.Equal(3, sale.Nodes.Count);
            Assert.Contains(" 411000 ", sale.Nodes[0].Text);
            Assert.Matches(@"120\.00 +0\.00 EUR$", sale.Nodes[0].Text);
            Assert.Matches(@"120\.00 +120\.00 EUR$", sale.Nodes[2].Text);
            Assert.Equal(Color.Blue, sale.Nodes[2].ForeColor);
            Assert.Equal(Color.Red, payments[0].Nodes[2].ForeColor);

            // Index 1 switches the tree to the partner's codes, so the VE journal shows under its
            // joint VT.
            App.Field<ComboBox>(page, "comboBox1").SelectedIndex = 1;
            Assert.Equal(Resource.Journal + " VT", tree.Nodes[0].Text);
            Quit(form);
        }

        [Fact]
        public void ExportTransferWritesThePartnersFileSavesTheExchangeAndCloses()
        {
            string output = Path.Combine(Exchange.NewDirectory(), "ciel.txt");
            MainForm form = NewExchange(HostExchange(f => f.Element("OutputFile").Value = output), Ciel, "Essai Ciel");
            // From a new exchange's details, five Next calls reach the Go page when the output can
            // be written.
            for (int i = 0; i < 5; i++)
                form.Next();
            App.Settle();
            Guid guid = form.SelectedFolder.FolderInfo.Guid;
            // Launch shows one message, answered OK, and then disposes the form itself.
            List<string> shown = App.Answering(DialogResult.OK, App.Field<Button>(App.Page<CtrlGo>(form), "launch").PerformClick);
            Assert.Contains("L'export s'est correctement effectué vers :", Assert.Single(shown));
            Assert.True(form.IsDisposed);
            string[] lines = File.ReadAllLines(output);
            // Four output lines are expected. The first starts with a fixed prefix carrying
            // journal VE, and it contains account 411000.
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("00001VE20240115", lines[0]);
            Assert.Contains("411000", lines[0]);
            // The transfer also writes Folder.Xml and Data.Xml, with two journal joints, even
            // though no save prompt was answered.
            Assert.Equal("Essai Ciel", XDocument.Load(Path.Combine(Store, guid.ToString(), "Folder.Xml")).Root.Element("Folder").Element("Name").Value);
            Assert.Equal(2, XDocument.Load(Path.Combine(Store, guid.ToString(), "Data.Xml")).Descendants("JournalJoint").Count());
        }

        [Fact]
        public void TheTransferPageCountsWhatTheLastImportReadTheDocumentHoldsAndTheCheckWrites()
        {
            string output = Path.Combine(Exchange.NewDirectory(), "ciel.txt");
            MainForm form = NewExchange(HostExchange(f => f.Element("OutputFile").Value = output), Ciel, "Essai Ciel");
            // Goes forward twice and back once to reach the format parameters. A change there,
            // accepted with Yes, warns that data will be cleared; three more Next calls then reach
            // the Go page.
            form.Next();
            form.Next();
            App.Settle();
            form.Previous();
            App.Settle();
            App.Field<NumericUpDown>(App.Page<CtrlFormatParam>(form), "generalLength").DownButton();
            App.Answering(DialogResult.Yes, form.Next);
            for (int i = 0; i < 3; i++)
                form.Next();
            App.Settle();
            // RichTextBox.Text separates lines with \n. Each stage is expected to show the same
            // counts: 2 entries and 4 lines for the input read, the document and the output.
            Assert.Contains("en entrée : 2\n- Nombre de lignes en entrée : 4\n- Nombre d'écritures du document : 2\n"
                + "- Nombre de lignes du document : 4\n- Nombre d'écritures en sortie : 2\n- Nombre de lignes en sortie : 4",
                App.Field<RichTextBox>(App.Page<CtrlGo>(form), "summary").Text);
            Quit(form);
        }

        [Fact]
        public void TransferDeletesTheExchangeAndInputFilesWhenTheExchangeSaysSo()
        {
            Stored(Ciel);
            string output = Path.Combine(Exchange.NewDirectory(), "ciel.txt");
            string exchange = HostExchange(f =>
            {
                f.Element("OutputFile").Value = output;
                // Both delete flags are set in the exchange file that the form reads at start.
                f.Element("DeleteInputFile").Value = "True";
                f.Element("DeleteFolderFile").Value = "True";
            });
            MainForm form = App.Start(exchange, true);
            // The input path is captured before launch, because the form is disposed afterwards.
            string input = form.SelectedFolder.InputFile;
            App.Answering(DialogResult.OK, App.Field<Button>(App.Page<CtrlGo>(form), "launch").PerformClick);
            Assert.True(form.IsDisposed);
            Assert.True(File.Exists(output));
            Assert.False(File.Exists(input));
            // After the transfer, only the output remains: the input file and the exchange file
            // are both deleted.
            Assert.False(File.Exists(exchange));
        }

        [Fact]
        public void ImportTransferWritesTheHostsFile()
        {
            string output = Path.Combine(Exchange.NewDirectory(), "host.txt");
            MainForm form = NewExchange(ImportExchange("Wizard/Api.txt", output), Api, "Essai API");
            for (int i = 0; i < 5; i++)
                form.Next();
            App.Settle();
            List<string> shown = App.Answering(DialogResult.OK, App.Field<Button>(App.Page<CtrlGo>(form), "launch").PerformClick);
            Assert.Contains("L'import s'est correctement effectué depuis :", Assert.Single(shown));
            string[] lines = File.ReadAllLines(output);
            // Counts the lines starting with L in the host's output, and looks for a line starting
            // with J that carries VT.
            Assert.Equal(4, lines.Count(l => l.StartsWith("L")));
            Assert.Contains(lines, l => l.StartsWith("J") && l.Contains("VT"));
        }

        [Fact]
        public void ATransferThatCannotWriteItsFileShowsWhyOnTheErrorsTab()
        {
            string output = Path.Combine(Exchange.NewDirectory(), "absent", "ciel.txt");
            MainForm form = NewExchange(HostExchange(f => f.Element("OutputFile").Value = output), Ciel, "Essai Ciel");
            for (int i = 0; i < 5; i++)
                form.Next();
            App.Settle();
            // When the output cannot be written, the five Next calls stop on the account joints
            // instead of reaching Go.
            Assert.Equal(EnumPage.JointsAccounts, Page(form));
            TabControl tabs = App.Field<TabControl>(form, "helpErrors");
            // The errors tab title carries the error count in parentheses, and the form selects
            // that tab.
            Assert.Equal(Resource.Errors + " (1)", tabs.TabPages[1].Text);
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Contains("absent", (string)App.Field<DataGridView>(form, "errors").Rows[0].Cells[3].Value);
            Quit(form);
        }

        [Fact]
        public void QuittingWithUnsavedChangesAsksToSave()
        {
            MainForm form = NewExchange(App.HostExchange(), Ccmx, "Essai CCMX");
            CtrlFolderDetail page = App.Page<CtrlFolderDetail>(form);
            Type<TextBox>(page, "folderNumber", c => c.Text = "42");
            // Closing with an unsaved change asks one question. Yes writes the change to
            // Folder.Xml before the form closes, so no Quit follows.
            List<string> asked = App.Answering(DialogResult.Yes, form.Close);
            Assert.Contains(Resource.DoYouWantToSave, Assert.Single(asked));
            Assert.Equal("42", Saved(form, "Folder.Xml").Element("Folder").Element("Identity").Element("FolderNumber").Value);
        }

        [Fact]
        public void ImportPreviewShowsEachFormatsDecimals()
        {
            string exchange = ImportExchange("Wizard/Api.txt", Path.Combine(Exchange.NewDirectory(), "host.txt"));
            XDocument doc = XDocument.Load(exchange);
            // Writes 3 into Format1Params.DecimalNumber before the form starts, so the two formats
            // differ in decimals.
            doc.Root.Element("Folder").Element("Format1Params").Element("DecimalNumber").Value = "3";
            doc.Save(exchange);
            MainForm form = NewExchange(exchange, Api, "Essai API");
            // For this import exchange, four Next calls reach the content preview.
            for (int i = 0; i < 4; i++)
                form.Next();
            App.Settle();
            CtrlContent page = App.Page<CtrlContent>(form);
            TreeView tree = App.Field<TreeView>(page, "treeView1");
            // The first code set shows the total with two decimals, and the second with the three
            // written at 480.
            Assert.EndsWith(" 120.00 EUR", tree.Nodes[0].Nodes[0].Nodes[0].Nodes[2].Text);
            App.Field<ComboBox>(page, "comboBox1").SelectedIndex = 1;
            Assert.EndsWith(" 120.000 EUR", tree.Nodes[0].Nodes[0].Nodes[0].Nodes[2].Text);
            Quit(form);
        }

        [Fact]
        public void TheWorkflowAndNavigationBarsShowOnScreenWhatTheirPanelDraws()
        {
            // Twenty rounds of Settle with a 20 ms pause give the form time to be painted on
            // screen before the capture.
            MainForm form = App.Start(App.HostExchange());
            for (int i = 0; i < 20; i++)
            {
                App.Settle();
                System.Threading.Thread.Sleep(20);
            }
            foreach (string name in new[] { "workFlowSelectFolder", "navigationBarTitle" })
            {
                Control button = App.Field<Control>(form, name);
                // drawn holds what the parent paints into a bitmap, and shot holds what the screen
                // shows over the control.
                using (Bitmap drawn = new Bitmap(button.Parent.Width, button.Parent.Height))
                using (Bitmap shot = new Bitmap(button.Width, button.Height))
                {
                    button.Parent.DrawToBitmap(drawn, button.Parent.ClientRectangle);
                    using (Graphics g = Graphics.FromImage(shot))
                        g.CopyFromScreen(button.PointToScreen(Point.Empty), Point.Empty, button.Size);
                    int dark = 0, differ = 0;
                    for (int x = 0; x < shot.Width; x++)
                        for (int y = 0; y < shot.Height; y++)
                        {
                            float brightness = shot.GetPixel(x, y).GetBrightness();
                            if (brightness < 0.5)
                                dark++;
                            // A screen pixel is compared with the pixel at the same place in the
                            // parent's bitmap, offset by the control's Left and Top. For a 100×30
                            // control (3000 pixels), the test needs 20 to 750 dark pixels and at
                            // most 60 pixels whose brightness differs by more than 0.2.
                            if (Math.Abs(brightness - drawn.GetPixel(button.Left + x, button.Top + y).GetBrightness()) > 0.2)
                                differ++;
                        }
                    // The title's strokes on the panel's light ground, where they are drawn.
                    Assert.InRange(dark, 20, shot.Width * shot.Height / 4);
                    Assert.InRange(differ, 0, shot.Width * shot.Height / 50);
                }
            }
            Quit(form);
        }
    }
}
