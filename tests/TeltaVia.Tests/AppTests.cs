using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelvoTia.OpenBSBase.OBSFormats;
using Xunit;

// The program's forms and its default exchange store are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeltaVia.Tests
{
    /// <summary>
    /// Starts MainForm as Program does and drives it as a user would, under Xvfb.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// The stand-in host's exchange file, copied so that a run may change it.
        /// </summary>
        public static string HostExchange()
        {
            string dir = Exchange.NewDirectory();
            string stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "host");
            string data = Path.Combine(dir, "HostData.txt");
            File.Copy(Path.Combine(stubs, "HostData.txt"), data);
            string exchange = File.ReadAllText(Path.Combine(stubs, "Exchange.xml")).Replace("stubs/host/HostData.txt", data);
            File.WriteAllText(Path.Combine(dir, "Exchange.xml"), exchange);
            return Path.Combine(dir, "Exchange.xml");
        }

        /// <summary>
        /// A MainForm on the exchange file, created as Program creates it, shown and settled; the
        /// program's store of exchanges (RSdir beside it) starts empty unless keepStore.
        /// </summary>
        public static MainForm Start(string exchangeFile, bool keepStore = false)
        {
            string store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RSdir");
            if (!keepStore && Directory.Exists(store))
                Directory.Delete(store, true);
            MainForm form = new MainForm(exchangeFile);
            form.AppVersion = "V1.0b0";
            form.Show();
            Settle();
            return form;
        }

        public static void Settle()
        {
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// The page control shown in the form, if it is of type T.
        /// </summary>
        public static T Page<T>(Form form) where T : Control
        {
            return Find<T>(form).FirstOrDefault();
        }

        public static System.Collections.Generic.IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) yield return t;
                foreach (T inner in Find<T>(c)) yield return inner;
            }
        }

        /// <summary>
        /// Runs a user's action and answers every message box it opens; returns their texts.
        /// </summary>
        public static System.Collections.Generic.List<string> Answering(DialogResult answer, Action action)
        {
            var texts = new System.Collections.Generic.List<string>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                        if (open.Modal && !(open is MainForm))
                        {
                            // Mono's message box draws its text itself and keeps it in a field.
                            texts.Add(string.Join(" ", open.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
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
        /// A private field of the object's class or of one of its bases.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
        }
    }

    public class AppTests
    {
        [Fact]
        public void HostExchangeFileOpensTheNewExchangePageWithTheFormatsThatTakeItsDirection()
        {
            MainForm form = App.Start(App.HostExchange());
            CtrlFoldersNew page = App.Page<CtrlFoldersNew>(form);
            Assert.NotNull(page);
            ListBox formats = App.Find<ListBox>(page).First();
            var listed = formats.Items.Cast<FormatRS>().ToList();
            var expected = form.CurrentFormats.Where(f => f.Active && f.Exportable).ToList();
            Assert.Equal(expected.Count, listed.Count);
            Assert.All(listed, f => Assert.True(f.Active && f.Exportable));
            Assert.DoesNotContain(listed, f => f.FormatName == "PRIVIVAN - ITool(i)");
            form.Close();
        }

        [Fact]
        public void MissingExchangeFileIsAnsweredWithParametersInvalidAndCloses()
        {
            MainForm form = null;
            var text = App.Answering(DialogResult.OK, () => form = App.Start(Path.Combine(Path.GetTempPath(), "absent.xml")));
            Assert.Contains(BelvoTia.OpenBSResources.Resource.ParametersInvalid, text[0]);
            Assert.True(form.IsDisposed || !form.Visible);
        }
    }
}
