using System;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Win32;

namespace TeltaVia
{
	/// <summary>
	/// Point d'entrée de l'application, et inscription dans le registre faite par l'installeur.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Clé du produit sous HKEY_LOCAL_MACHINE, où un logiciel hôte trouve le programme à lancer.
		/// </summary>
		const string RegistryKeyName = @"SOFTWARE\TeltaVia";

		/// <summary>Chemin complet de TeltaVia.exe</summary>
		const string RegistryPathValue = "Path";

		/// <summary>Version de TeltaVia.exe</summary>
		const string RegistryVersionValue = "Version";

		/// <summary>
		/// Le logiciel hôte lance le programme avec le chemin du fichier d'échange comme premier
		/// argument. Sans argument, le chemin est vide et MainForm affiche ParametersInvalid puis
		/// se ferme.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			string xmlFile = string.Empty;
			if (args != null && args.Length > 0)
				xmlFile = args[0];

			MainForm mainForm = new MainForm(xmlFile);

			// Même présentation que le texte du designer, par exemple "V0.1b0".
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			mainForm.AppVersion = string.Format("V{0}.{1}b{2}", version.Major, version.Minor, version.Build);

			Application.Run(mainForm);
		}

		/// <summary>
		/// Écrit sous HKEY_LOCAL_MACHINE\SOFTWARE\TeltaVia le chemin et la version de TeltaVia.exe.
		/// Les exceptions sont laissées à l'appelant (InstallerClass).
		/// </summary>
		public static void WriteRegistryInfo()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();

			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryKeyName))
			{
				key.SetValue(RegistryPathValue, assembly.Location);
				key.SetValue(RegistryVersionValue, assembly.GetName().Version.ToString());
			}
		}

		/// <summary>
		/// Supprime la clé du produit et ses valeurs ; une clé absente n'est pas une erreur.
		/// </summary>
		public static void RemoveRegistryInfo()
		{
			Registry.LocalMachine.DeleteSubKeyTree(RegistryKeyName, false);
		}
	}
}
