using System;
using System.Collections.Generic;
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
        static readonly Guid Ciel = new Guid("6E5C6791-9C7F-4705-A851-2FF32389C5DD");
        static readonly Guid Ccmx = new Guid("DE859012-C49C-47b2-9D14-F45F4072BE17");
        static readonly Guid Api = new Guid("72C7DDCD-DE8E-4147-932D-0D335B86630A");
        static readonly string Store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RSdir", "Dossier");

        /// <summary>
        /// The stand-in host's exchange file, edited.
        /// </summary>
        static string HostExchange(Action<XElement> edit)
        {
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
            if (Directory.Exists(Path.GetDirectoryName(Store)))
                Directory.Delete(Path.GetDirectoryName(Store), true);
            RS rs = new RS("", "", "", true, false);
            string hostData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "host", "HostData.txt");
            return partners.Select(partner =>
            {
                Folder folder = Exchange.NewFolder(rs, partner, true, hostData, "");
                folder.Name = rs.LorvaLor[partner].FormatName;
                Assert.True(rs.SetFolder(folder, false, null));
                Assert.True(rs.SaveFolder(null));
                Assert.Equal(0, rs.Import(true, null).Fatal);
                Assert.True(rs.SaveData(null));
                return folder;
            }).ToArray();
        }

        static XElement Saved(MainForm form, string file)
        {
            return XDocument.Load(Path.Combine(Store, form.SelectedFolder.FolderInfo.Guid.ToString(), file)).Root;
        }

        /// <summary>
        /// Runs a user's action and answers every message box it opens; returns their texts.
        /// </summary>
        static List<string> Answering(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                        if (open.Modal && !(open is MainForm))
                        {
                            texts.Add(string.Join(" ", open.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(open))));
                            open.DialogResult = answer;
                            open.Close();
                        }
                };
                timer.Start();
                action();
                App.Settle();
            }
            return texts;
        }

        /// <summary>
        /// Types into a bound control and leaves it, which writes the value to its source.
        /// </summary>
        static void Type(Control control, Action change)
        {
            change();
            foreach (Binding binding in control.DataBindings)
                binding.WriteValue();
        }

        static EnumPage Page(MainForm form)
        {
            return App.Field<EnumPage>(form, "currentPage");
        }

        static void Quit(MainForm form)
        {
            if (!form.IsDisposed)
                Answering(DialogResult.No, form.Close);
        }

        /// <summary>
        /// The new-exchange page filled and validated: from an empty store, on the host's exchange file.
        /// </summary>
        static MainForm NewExchange(string exchangeFile, Guid partner, string name)
        {
            MainForm form = App.Start(exchangeFile);
            CtrlFoldersNew page = App.Page<CtrlFoldersNew>(form);
            App.Field<TextBox>(page, "name").Text = name;
            ListBox formats = App.Field<ListBox>(page, "formats");
            formats.SelectedItem = formats.Items.Cast<FormatRS>().Single(f => f.Guid == partner);
            App.Field<Button>(page, "add").PerformClick();
            App.Settle();
            return form;
        }

        [Fact]
        public void OneStoredExchangeOpensOnItsDetails()
        {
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
            string output = Path.Combine(Exchange.NewDirectory(), "ciel.txt");
            MainForm form = App.Start(HostExchange(f => f.Element("OutputFile").Value = output), true);
            Assert.Equal(EnumPage.Go, Page(form));
            Assert.Contains("Export vers : " + output, App.Field<RichTextBox>(App.Page<CtrlGo>(form), "summary").Text);
            Quit(form);
        }

        [Fact]
        public void NewExchangeTakesAGuidAndThePartnersParametersAndOpensItsDetails()
        {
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
            Folder[] stored = Stored(Ciel, Api);
            MainForm form = App.Start(App.HostExchange(), true);
            CtrlFoldersList list = App.Page<CtrlFoldersList>(form);
            ListView folders = App.Field<ListView>(list, "folders");
            Assert.Equal(2, folders.Items.Count);

            App.Field<Button>(list, "add").PerformClick();
            App.Settle();
            Assert.NotNull(App.Page<CtrlFoldersNew>(form));
            App.Field<Button>(App.Page<CtrlFoldersNew>(form), "cancel").PerformClick();
            App.Settle();

            list = App.Page<CtrlFoldersList>(form);
            folders = App.Field<ListView>(list, "folders");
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
            Type(App.Field<TextBox>(page, "fileTextBox"), () => App.Field<TextBox>(page, "fileTextBox").Text = output);
            Type(App.Field<TextBox>(page, "folderNumber"), () => App.Field<TextBox>(page, "folderNumber").Text = "42");
            Type(App.Field<DateTimePicker>(page, "endingDate"), () => App.Field<DateTimePicker>(page, "endingDate").Value = new DateTime(2024, 6, 30));
            Type(App.Field<CheckBox>(page, "zipFile"), () => App.Field<CheckBox>(page, "zipFile").Checked = true);
            List<string> asked = Answering(DialogResult.Yes, form.Next);
            Assert.Single(asked);
            Assert.Equal(EnumPage.FormatParams, Page(form));

            string saved = Path.Combine(Store, form.SelectedFolder.FolderInfo.Guid.ToString(), "Folder.Xml");
            XElement folder = XDocument.Load(saved).Root.Element("Folder");
            Assert.Equal(output, folder.Element("OutputFile").Value);
            Assert.Equal("42", folder.Element("Identity").Element("FolderNumber").Value);
            Assert.StartsWith("2024-06-30", folder.Element("EndingDate").Value);
            Assert.Equal("True", folder.Element("ZipFile").Value);
            Assert.EndsWith("Essai CCMX.Zip", folder.Element("ZipFileName").Value);

            form.Previous();
            App.Settle();
            page = App.Page<CtrlFolderDetail>(form);
            Type(App.Field<TextBox>(page, "folderNumber"), () => App.Field<TextBox>(page, "folderNumber").Text = "43");
            Answering(DialogResult.No, form.Next);
            Assert.Equal("42", form.SelectedFolder.Identity.FolderNumber);
            Assert.Equal("42", XDocument.Load(saved).Root.Element("Folder").Element("Identity").Element("FolderNumber").Value);
            Quit(form);
        }
            [Fact]
        public void EveryOptionOfTheDetailsAsksToBeSaved()
        {
            MainForm form = NewExchange(App.HostExchange(), Ciel, "Essai Ciel");
            CtrlFolderDetail page = App.Page<CtrlFolderDetail>(form);
            Type(App.Field<CheckBox>(page, "allowUnBalancedExport"), () => App.Field<CheckBox>(page, "allowUnBalancedExport").Checked = true);
            Assert.Single(Answering(DialogResult.Yes, form.Next));
            form.Previous();
            App.Settle();
            page = App.Page<CtrlFolderDetail>(form);
            Type(App.Field<CheckBox>(page, "exportOnlyFolderCurrency"), () => App.Field<CheckBox>(page, "exportOnlyFolderCurrency").Checked = true);
            Assert.Single(Answering(DialogResult.Yes, form.Next));

            XElement folder = XDocument.Load(Path.Combine(Store, form.SelectedFolder.FolderInfo.Guid.ToString(), "Folder.Xml")).Root.Element("Folder");
            Assert.Equal("True", folder.Element("AllowUnBalancedExport").Value);
            Assert.Equal("True", folder.Element("ExportOnlyFolderCurrency").Value);
            Quit(form);
        }
            [Fact]
        public void FormatParametersAreSavedAndTheStoredJointsCleared()
        {
            Stored(Ciel);
            MainForm form = App.Start(App.HostExchange(), true);
            Assert.NotEmpty(Saved(form, "Data.Xml").Descendants("JournalJoint"));
            form.Next();
            App.Settle();
            CtrlFormatParam page = App.Page<CtrlFormatParam>(form);
            Type(App.Field<NumericUpDown>(page, "generalLength"), () => App.Field<NumericUpDown>(page, "generalLength").Value = 8);
            Type(App.Field<NumericUpDown>(page, "decimalNumber"), () => App.Field<NumericUpDown>(page, "decimalNumber").Value = 3);
            Type(App.Field<ComboBox>(page, "decimalSeparator"), () => App.Field<ComboBox>(page, "decimalSeparator").SelectedItem = EnumDecimalSeparators.Virgule);
            App.Field<CheckBox>(page, "centralizator").Checked = true;
            DataGridView centralizators = App.Field<DataGridView>(page, "auxCollGrid");
            DataGridViewRow row = centralizators.Rows[centralizators.Rows.Add()];
            row.Cells[1].Value = "401";
            row.Cells[2].Value = "F";
            DataGridView journals = App.Field<DataGridView>(page, "journalType");
            row = journals.Rows[journals.Rows.Add()];
            row.Cells[1].Value = "Z";
            row.Cells[2].Value = EnumJournalTypes.DI;
            DataGridView accounts = App.Field<DataGridView>(page, "accountType");
            row = accounts.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "41");
            row.Cells[2].Value = EnumAccountTypes.Tiers;

            List<string> asked = Answering(DialogResult.Yes, form.Next);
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
    }
}
