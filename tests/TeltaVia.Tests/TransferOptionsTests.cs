using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelvoTia.OpenBSBase.OBSFormats;
using Xunit;

namespace TeltaVia.Tests
{
    /// <summary>
    /// The transfer's options set on the folder page (zip, password, mail) as the transfer page
    /// runs them, and the installer's registry key.
    /// </summary>
    public class TransferOptionsTests
    {
        static readonly Guid Ciel = new Guid("6E5C6791-9C7F-4705-A851-2FF32389C5DD");

        /// <summary>
        /// Starts the wizard on the host's exchange file, makes a new exchange with Ciel and shows
        /// its folder page with the output file typed in.
        /// </summary>
        static CtrlFolderDetail FolderPage(out MainForm form, string output)
        {
            form = App.Start(App.HostExchange());
            CtrlFoldersNew page = App.Page<CtrlFoldersNew>(form);
            ListBox formats = App.Field<ListBox>(page, "formats");
            formats.SelectedItem = formats.Items.Cast<FormatRS>().First(f => f.Guid == Ciel);
            App.Field<Button>(page, "add").PerformClick();
            App.Settle();
            CtrlFolderDetail details = App.Page<CtrlFolderDetail>(form);
            Edit(App.Field<TextBox>(details, "fileTextBox"), output);
            return details;
        }

        /// <summary>
        /// Goes into the field and types in it or ticks it; going into the next one, as a user
        /// does, hands the value to the folder.
        /// </summary>
        static void Edit(Control field, object value)
        {
            field.Select();
            if (field is CheckBox box)
                box.Checked = (bool)value;
            else
                field.Text = (string)value;
        }

        /// <summary>
        /// Leaves the folder page for the transfer page through the workflow bar, saving the folder,
        /// and clicks "Lancer le transfert"; every message box is answered Yes, and only by this.
        /// </summary>
        static void Launch(MainForm form)
        {
            App.Answering(DialogResult.Yes, () =>
            {
                Control export = App.Field<Control>(form, "workFlowExport");
                export.Select();
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(export, new object[] { EventArgs.Empty });
                App.Settle();
                CtrlGo go = App.Page<CtrlGo>(form);
                Assert.NotNull(go);
                App.Field<Button>(go, "launch").PerformClick();
            });
        }

        [Fact]
        public void ProtectedZipHoldsTheOutputFileAndAsksForThePassword()
        {
            string dir = Exchange.NewDirectory();
            string output = Path.Combine(dir, "out.txt"), zip = Path.Combine(dir, "out.zip");
            CtrlFolderDetail page = FolderPage(out MainForm form, output);
            Edit(App.Field<CheckBox>(page, "zipFile"), true);
            Edit(App.Field<TextBox>(page, "zipFileName"), zip);
            Edit(App.Field<CheckBox>(page, "zipProtect"), true);
            Edit(App.Field<TextBox>(page, "zipPassword"), "secret");
            Launch(form);

            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(zip))
            {
                var entry = archive.GetEntry("out.txt");
                Assert.True(entry.IsCrypted);
                Assert.ThrowsAny<Exception>(() => new StreamReader(archive.GetInputStream(entry)).ReadToEnd());
                archive.Password = "secret";
                Assert.Equal(File.ReadAllText(output), new StreamReader(archive.GetInputStream(entry)).ReadToEnd());
            }
        }

        [Fact]
        public void SendByMailHandsTheOutputFileToTheMailClient()
        {
            string dir = Exchange.NewDirectory(), outbox = Exchange.NewDirectory();
            string output = Path.Combine(dir, "out.txt");
            CtrlFolderDetail page = FolderPage(out MainForm form, output);
            Edit(App.Field<CheckBox>(page, "sendByMail"), true);
            Environment.SetEnvironmentVariable("TELTAVIA_MAPI_OUTBOX", outbox);
            try
            {
                Launch(form);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TELTAVIA_MAPI_OUTBOX", null);
            }

            string text = BelvoTia.OpenBSResources.Resource.mailText.Replace("#1#", "Hôte de démonstration").Replace("#2#", "Dossier DUPONT");
            Assert.Equal("Subject: TeltaVia : Dossier DUPONT\nAttachment: " + output + "\n\n" + text + "\n",
                File.ReadAllText(Directory.GetFiles(outbox).Single()));
        }

        /// <summary>
        /// A registry of its own for the test (Mono's registry is files under MONO_REGISTRY_PATH),
        /// and the folder the product's key is written into there.
        /// </summary>
        static string NewRegistry(out string key)
        {
            string registry = Exchange.NewDirectory();
            key = Path.Combine(registry, "LocalMachine", "software", "teltavia");
            return registry;
        }

        [Fact]
        public void InstallWritesTheProgramsPathAndVersionAndUninstallRemovesThem()
        {
            string registry = NewRegistry(out string key);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            try
            {
                new InstallerClass().Install(new Hashtable());
                Assert.True(File.Exists(Path.Combine(key, "values.xml")));
                using (var product = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\TeltaVia"))
                {
                    Assembly program = typeof(MainForm).Assembly;
                    Assert.Equal(program.Location, product.GetValue("Path"));
                    Assert.Equal(program.GetName().Version.ToString(), product.GetValue("Version"));
                }

                new InstallerClass().Uninstall(new Hashtable());
                Assert.False(Directory.Exists(key));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
            }
        }

        static void InstallUtil(string registry, string arguments)
        {
            string tool = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "installutil.exe");
            var start = new System.Diagnostics.ProcessStartInfo("mono", tool + " " + arguments)
            {
                // Mono's installutil takes a path beginning with "/" for an option.
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (var run = System.Diagnostics.Process.Start(start))
            {
                run.StandardOutput.ReadToEnd();
                run.WaitForExit();
            }
        }

        [Fact]
        public void MonosInstallUtilInstallsAndUninstallsTheKey()
        {
            string registry = NewRegistry(out string key);
            InstallUtil(registry, "TeltaVia.exe");
            Assert.Contains("<value name=\"Version\"", File.ReadAllText(Path.Combine(key, "values.xml")));
            InstallUtil(registry, "/u TeltaVia.exe");
            Assert.False(Directory.Exists(key));
        }
    }
}
