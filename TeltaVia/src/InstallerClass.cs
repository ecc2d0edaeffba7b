/*
 * Installer that installutil discovers through the RunInstaller attribute. After the base step,
 * install calls Program.WriteRegistryInfo, and uninstall calls Program.RemoveRegistryInfo from
 * both Uninstall and OnAfterUninstall. Any exception from those calls is printed to the console
 * with its stack trace and not rethrown, so the installer's own step is not undone by a registry
 * error.
 */
#region Usings

using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;

#endregion Usings

namespace TeltaVia
{
    [RunInstaller(true)]
    public class InstallerClass : Installer
    {
        #region Fields

        private IContainer components;

        #endregion Fields

        #region Constructor / Destructor

        public InstallerClass()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Constructor / Destructor

        #region Control Methods

        public override void Install(IDictionary stateSaver)
        {
            // The base step runs first, so registry work happens only after it completes without
            // throwing.
            base.Install(stateSaver);
            try
            {
                Program.WriteRegistryInfo();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            try
            {
                Program.RemoveRegistryInfo();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Mono's installutil runs /u as OnBeforeUninstall, Install, OnAfterUninstall and never
        /// calls Uninstall, so the key is removed here as well; under .NET, Uninstall comes here
        /// too, and removing a key already gone is no error.
        /// </summary>
        protected override void OnAfterUninstall(IDictionary savedState)
        {
            base.OnAfterUninstall(savedState);
            try
            {
                Program.RemoveRegistryInfo();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }

        #endregion Control Methods

        #region Designer

        /// <summary>
        /// The container exists only so that Dispose has components to release.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion Designer
    }
}
