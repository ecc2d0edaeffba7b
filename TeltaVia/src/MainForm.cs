/*
 * Runs the wizard-style main window that takes one exchange folder through a fixed series of
 * steps: choose the folder, its parameters, its format parameters, journal joints, account joints,
 * entry details and the final exchange. The value of currentPage drives everything. Display swaps
 * a new step control into panelAction and restyles the workflow buttons through RefreshWorkFlow,
 * and Previous, Next and the workflow button handlers change currentPage before calling Display.
 * On startup the Shown handler loads the exchange file whose path the constructor received, and it
 * picks the first page from how many folders match. The flags imported and checkedForExport cache
 * the results of Import and CheckForExport. The updated flag makes CheckUpdated ask whether to
 * save before the current page is left, and the error and warning grids are rebuilt from rs.Errors
 * after each page change.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using BelvoTia;
using BelvoTia.OpenBSResources;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;

using PRIVIVAN.Navigator.Painters;

namespace TeltaVia
{
	/// <summary>Fenêtre principale de l'application</summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Attributes
		/// <summary>
		/// The step control that is docked in panelAction right now. LoadControl, SaveFolder,
		/// RestoreFolder, SaveData and RestoreData remove and dispose it before it is replaced or
		/// dropped.
		/// </summary>
		Control currentControl;
		/// <summary>
		/// Shared by every step, and reachable through the Rs property. Its Errors collection is
		/// the source for the parameterless RefreshErrors.
		/// </summary>
		RS rs;
		Folders currentFolders;
		/// <summary>
		/// copyFolder holds the snapshot that CopyFolder takes and RestoreFolder copies back.
		/// selectedFolder is the folder the wizard works on. newFolder is loaded from the exchange
		/// file, and the SelectedFolder setter merges its settings into the chosen folder.
		/// </summary>
		Folder copyFolder, selectedFolder, newFolder;
		Formats currentFormats;
		OpenBS currentOpenBS;
		/// <summary>
		/// Chooses which control Display loads, and which handler Previous and Next call.
		/// </summary>
		EnumPage currentPage;

		/// <summary><c>True</c> si le dossier courant a été mis à jour mais n'a pas été enregistré</summary>
		bool updated, selectedIndexChanged; 
		/// <summary>
		/// imported is set by a successful Import, so that later Import calls return at once. It is
		/// cleared when Updated turns true, when SelectedFolder is assigned, and by CheckForExport.
		/// checkedForExport caches CheckForExport in the same way, and a successful Import resets
		/// it.
		/// </summary>
		bool imported, checkedForExport;
		
		/// <summary>
		/// Path given to the constructor. Shown and GotoFoldersNew load newFolder from it, and
		/// Finish may delete the file.
		/// </summary>
		string currentFolderFile = string.Empty;
		string appName = string.Empty;
		string appVersion = string.Empty;
		/// <summary>
		/// Last tab index seen by helpErrors_SelectedIndexChanged. The handler compares against it
		/// to decide whether a click on the tab strip switched tabs.
		/// </summary>
		int selectedIndex = -1;

		/// <summary>
		/// Bound to statusDo and statusProgress in the constructor, and passed to the rs calls that
		/// take a progress argument.
		/// </summary>
		Progress progress;

		/// <summary>
		/// Grid colours read by step controls through the properties below. Only the constructor
		/// sets the first two.
		/// </summary>
		System.Drawing.Color backgroundGridCellColor1;
		System.Drawing.Color backgroundGridCellColor2;
		System.Drawing.Color backgroundGridCellErrorColor;
		System.Drawing.Color foregroundGridSelectedCellColor;
		System.Drawing.Color backgroundGridSelectedCellColor;

		/// <summary>
		/// Gradient pairs for the workflow buttons. WorkFlowSelect uses the Selected pair,
		/// WorkFlowEnable the Enabled pair and WorkFlowDisable the Disabled pair.
		/// </summary>
		System.Drawing.Color backgroundSelectedWFColor1;
		System.Drawing.Color backgroundSelectedWFColor2;
		System.Drawing.Color backgroundEnabledWFColor1;
		System.Drawing.Color backgroundEnabledWFColor2;
		System.Drawing.Color backgroundDisabledWFColor1;
		System.Drawing.Color backgroundDisabledWFColor2;
		/// <summary>
		/// Gradient pairs that EnableNext, DisableNext, EnablePrevious and DisablePrevious apply to
		/// the navigation bar buttons. The constructor sets the disabled pair to transparent.
		/// </summary>
		System.Drawing.Color backgroundEnabledButtonColor1;
		System.Drawing.Color backgroundEnabledButtonColor2;
		System.Drawing.Color backgroundDisabledButtonColor1;
		System.Drawing.Color backgroundDisabledButtonColor2;
		System.Drawing.Color backgroundWFColor1;
		System.Drawing.Color backgroundWFColor2;
		/// <summary>
		/// Applied to helpRTF and to the default row styles of the errors and warnings grids.
		/// </summary>
		System.Drawing.Color backgroundHelpColor;
		System.Drawing.Color backgroundErrorColor;
		System.Drawing.Color backgroundErrorSelectColor;
		System.Drawing.Color backgroundWarningColor;
		System.Drawing.Color backgroundWarningSelectColor;
		#endregion

		#region Form designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelAction;
		/// <summary>
		/// Holds the seven step buttons and three arrow shapes. Each button's Click is wired in
		/// InitializeComponent to one of the handlers in the menu region.
		/// </summary>
		private PRIVIVAN.Navigator.Controls.NavigatorPanel workFlow;
		private PRIVIVAN.Navigator.Controls.NavigatorButton workFlowSelectFolder;
		private PRIVIVAN.Navigator.Controls.NavigatorShape workFlowShape1;
		private PRIVIVAN.Navigator.Controls.NavigatorButton workFlowFolderParams;
		private PRIVIVAN.Navigator.Controls.NavigatorButton workFlowFormatParams;
		private PRIVIVAN.Navigator.Controls.NavigatorShape workFlowShape2;
		private PRIVIVAN.Navigator.Controls.NavigatorButton workFlowJournalsJoints;
		private PRIVIVAN.Navigator.Controls.NavigatorButton workFlowAccountsJoints;
		private PRIVIVAN.Navigator.Controls.NavigatorButton workFlowEntriesDetails;
		private PRIVIVAN.Navigator.Controls.NavigatorShape workFlowShape3;
		private PRIVIVAN.Navigator.Controls.NavigatorButton workFlowExport;
		/// <summary>
		/// Previous and next buttons. Click and DoubleClick both route to Previous or Next.
		/// </summary>
		private PRIVIVAN.Navigator.Controls.NavigatorButton navigationBarPrevious;
		private PRIVIVAN.Navigator.Controls.NavigatorButton navigationBarNext;
		private PRIVIVAN.Navigator.Controls.NavigatorPanel navigationBar;
		private PRIVIVAN.Navigator.Controls.NavigatorButton navigationBarTitle;
		/// <summary>
		/// The top panel holds panelAction and the bottom panel holds helpErrors. Its tab pages sit
		/// at indexes 0 (help), 1 (errors) and 2 (warnings), and the code relies on those indexes.
		/// </summary>
		private System.Windows.Forms.SplitContainer splitHelpErrors;
		private System.Windows.Forms.TabControl helpErrors;
		private System.Windows.Forms.TabPage helpTab;
		private System.Windows.Forms.TabPage errorsTab;
		private System.Windows.Forms.TabPage warningsTab;
		private System.Windows.Forms.RichTextBox helpRTF;
		/// <summary>
		/// Both grids get five columns in MainForm_Load, and both RefreshErrors overloads fill rows
		/// in that column order.
		/// </summary>
		private System.Windows.Forms.DataGridView errors;
		private System.Windows.Forms.DataGridView warnings;
		private System.Windows.Forms.StatusStrip status;
		/// <summary>
		/// statusDo and statusProgress are driven through progress, statusInfo shows the counts
		/// built by RefreshWorkFlow, and statusVersion shows appVersion.
		/// </summary>
		private System.Windows.Forms.ToolStripStatusLabel statusDo;
		private System.Windows.Forms.ToolStripProgressBar statusProgress;
		private System.Windows.Forms.ToolStripStatusLabel statusInfo;
		private System.Windows.Forms.ToolStripStatusLabel statusVersion;
		#endregion		
		#region Properties
		/// <summary>Chemin d'enregistrement par défaut des fichiers de sorties (temporaires et de sortie)</summary>
		/// <value>La propriété OutputPath de RS</value>
		/// <seealso cref="RS"/>
		public string OutputPath
		{
			get
			{
				// Checked on every read. An empty rs.OutputPath, or one naming a directory that no
				// longer exists, yields the desktop path instead. For example, a path to a deleted
				// directory returns the desktop.
				if(string.IsNullOrEmpty(rs.OutputPath) || !System.IO.Directory.Exists(rs.OutputPath))
					return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				else
					return rs.OutputPath;
			}
		}

		/// <summary>Version de l'application</summary>
		public string AppVersion
		{
			get
			{
				return (appVersion);
			}
			set
			{
				appVersion = value;
			}
		}

		/// <summary>Couleur 1 du dégradé des boutons actifs</summary>
		public System.Drawing.Color BackgroundEnabledButtonColor1
		{
			get
			{
				return (backgroundEnabledButtonColor1);
			}
			set
			{
				backgroundEnabledButtonColor1 = value;
			}
		}
		/// <summary>Couleur 2 du dégradé des boutons actifs</summary>
		public System.Drawing.Color BackgroundEnabledButtonColor2
		{
			get
			{
				return (backgroundEnabledButtonColor2);
			}
			set
			{
				backgroundEnabledButtonColor2 = value;
			}
		}
		/// <summary>Couleur 1 du dégradé des boutons inactifs</summary>
		public System.Drawing.Color BackgroundDisabledButtonColor1
		{
			get
			{
				return (backgroundDisabledButtonColor1);
			}
			set
			{
				backgroundDisabledButtonColor1 = value;
			}
		}
		/// <summary>Couleur 2 du dégradé des boutons inactifs</summary>
		public System.Drawing.Color BackgroundDisabledButtonColor2
		{
			get
			{
				return (backgroundDisabledButtonColor2);
			}
			set
			{
				backgroundDisabledButtonColor2 = value;
			}
		}

		/// <summary>Couleur 1 du fond des cellules de tableaux</summary>
		public System.Drawing.Color BackgroundGridCellColor1
		{
			// Read-only. The constructor fixes the value to White, and the second cell colour to
			// PowderBlue.
			get
			{
				return (backgroundGridCellColor1);
			}
		}
		/// <summary>Couleur 2 du fond des cellules de tableaux</summary>
		public System.Drawing.Color BackgroundGridCellColor2
		{
			get
			{
				return (backgroundGridCellColor2);
			}
		}
		/// <summary>Couleur du fond des cellules de tableaux contenant une information erronée</summary>
		public System.Drawing.Color BackgroundGridCellErrorColor
		{
			get
			{
				return (backgroundGridCellErrorColor);
			}
			set
			{
				backgroundGridCellErrorColor = value;
			}
		}
		/// <summary>Couleur du texte de la donnée sélectionnée dans les tableaux</summary>
		public System.Drawing.Color ForegroundGridSelectedCellColor
		{
			get
			{
				return (foregroundGridSelectedCellColor);
			}
			set
			{
				foregroundGridSelectedCellColor = value;
			}
		}
		/// <summary>Couleur du fond de la donnée sélectionnée dans les tableaux</summary>
		public System.Drawing.Color BackgroundGridSelectedCellColor
		{
			get
			{
				return (backgroundGridSelectedCellColor);
			}
			set
			{
				backgroundGridSelectedCellColor = value;
			}
		}

		/// <summary>Définit si le dossier a été mis à jour ou pas</summary>
		public bool Updated
		{
			get
			{
				return (updated);
			}
			set
			{
				// Acts only when the value really changes, so setting the same value does not
				// refresh the workflow. Turning it true clears imported, so the next Import call
				// runs rs.Import again instead of returning early.
				if(updated != value)
				{
					updated = value;
					if(updated)
						imported = false;
					RefreshWorkFlow();
				}
			}
		}

		/// <summary>Classe de représentation du logiciel inclus dans la bibliothèque de fonctions</summary>
		public RS Rs
		{
			get
			{
				return (rs);
			}
			set
			{
				rs = value;
			}
		}

		/// <summary>Chemin d'accès au dossier d'échanges</summary>
		public string CurrentFolderFile
		{
			get
			{
				return (currentFolderFile);
			}
			set
			{
				currentFolderFile = value;
			}
		}

		/// <summary>Formats supportés, informations donnneés dans un fichier XML</summary>
		public Formats CurrentFormats
		{
			get
			{
				return currentFormats;
			}
			set
			{
				currentFormats = value;
			}
		}	

		/// <summary>Liste des dossiers ayant les paramètres passés en argument</summary>
		public Folders CurrentFolders
		{
			get
			{
				return (currentFolders);
			}
			set
			{
				currentFolders = value;
			}
		}

		/// <summary>Dossier sélectionnée dans la liste des dossiers</summary>
		///  <seealso cref="Folder"/>
		public Folder SelectedFolder
		{
			get
			{
				return (selectedFolder);
			}
			set
			{
				// Assigning always resets imported. When both the new folder and newFolder are
				// non-null, newFolder's settings are merged into the folder and the folder is
				// passed to rs.SetFolder. A null assignment skips the merge but still refreshes
				// the workflow.
				selectedFolder = value;
				this.imported = false;
				if(selectedFolder != null && newFolder != null)
				{
					// Records whether any Format1Params field or the centralizator list differed.
					// Only such changes trigger the data reset after rs.SetFolder; file, date and
					// identity changes do not.
					bool bUpdate = false;
							
					// The direction flag is copied first because it decides which path is always
					// taken from newFolder and which one may fall back to the folder's last-used
					// path.
					selectedFolder.Format1To2 = newFolder.Format1To2;
					// Exporting direction: the input file always comes from newFolder, and the
					// output file comes from newFolder unless it is empty, in which case
					// LastOutputFile is used. The other direction mirrors this with the input file
					// and LastInputFile.
					if(newFolder.Format1To2)
					{
						selectedFolder.InputFile = newFolder.InputFile;
						if(!string.IsNullOrEmpty(newFolder.OutputFile))
							selectedFolder.OutputFile = newFolder.OutputFile;
						else
							selectedFolder.OutputFile = selectedFolder.LastOutputFile;
					}
					else
					{
						selectedFolder.OutputFile = newFolder.OutputFile;
						if(!string.IsNullOrEmpty(newFolder.InputFile))
							selectedFolder.InputFile  = newFolder.InputFile;
						else
							selectedFolder.InputFile  = selectedFolder.LastInputFile;
					}
					// Each parameter is compared before it is assigned, so bUpdate only turns true
					// on a real difference.
					if(selectedFolder.Format1Params.GeneralLength != newFolder.Format1Params.GeneralLength)
					{
						selectedFolder.Format1Params.GeneralLength = newFolder.Format1Params.GeneralLength;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.AuxiliaryLength != newFolder.Format1Params.AuxiliaryLength)
					{
						selectedFolder.Format1Params.AuxiliaryLength = newFolder.Format1Params.AuxiliaryLength;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.JournalCodeLength != newFolder.Format1Params.JournalCodeLength)
					{
						selectedFolder.Format1Params.JournalCodeLength = newFolder.Format1Params.JournalCodeLength;
						bUpdate = true;
					}
					if (selectedFolder.Format1Params.ProfitCenterAxisLength != newFolder.Format1Params.ProfitCenterAxisLength)
					{
						selectedFolder.Format1Params.ProfitCenterAxisLength = newFolder.Format1Params.ProfitCenterAxisLength;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.Ascii != newFolder.Format1Params.Ascii)
					{
						selectedFolder.Format1Params.Ascii = newFolder.Format1Params.Ascii;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.TrimAccount != newFolder.Format1Params.TrimAccount)
					{
						selectedFolder.Format1Params.TrimAccount = newFolder.Format1Params.TrimAccount;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.TrimAuxiliaryAccount != newFolder.Format1Params.TrimAuxiliaryAccount)
					{
						selectedFolder.Format1Params.TrimAuxiliaryAccount = newFolder.Format1Params.TrimAuxiliaryAccount;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.UseJournalsAccountsParameters != newFolder.Format1Params.UseJournalsAccountsParameters)
					{
						selectedFolder.Format1Params.UseJournalsAccountsParameters = newFolder.Format1Params.UseJournalsAccountsParameters;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.Centralizator != newFolder.Format1Params.Centralizator)
					{
						selectedFolder.Format1Params.Centralizator = newFolder.Format1Params.Centralizator;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.Auxiliary != newFolder.Format1Params.Auxiliary)
					{
						selectedFolder.Format1Params.Auxiliary = newFolder.Format1Params.Auxiliary;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.CapitalLetters != newFolder.Format1Params.CapitalLetters)
					{
						selectedFolder.Format1Params.CapitalLetters = newFolder.Format1Params.CapitalLetters;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.CutPurposeRight != newFolder.Format1Params.CutPurposeRight)
					{
						selectedFolder.Format1Params.CutPurposeRight = newFolder.Format1Params.CutPurposeRight;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.CutVoucherRight != newFolder.Format1Params.CutVoucherRight)
					{
						selectedFolder.Format1Params.CutVoucherRight = newFolder.Format1Params.CutVoucherRight;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.DecimalNumber != newFolder.Format1Params.DecimalNumber)
					{
						selectedFolder.Format1Params.DecimalNumber = newFolder.Format1Params.DecimalNumber;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.FixedAuxiliary != newFolder.Format1Params.FixedAuxiliary)
					{
						selectedFolder.Format1Params.FixedAuxiliary = newFolder.Format1Params.FixedAuxiliary;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.FixedGeneral != newFolder.Format1Params.FixedGeneral)
					{
						selectedFolder.Format1Params.FixedGeneral = newFolder.Format1Params.FixedGeneral;
						bUpdate = true;
					}
					if (selectedFolder.Format1Params.FixedProfitCenterAxis != newFolder.Format1Params.FixedProfitCenterAxis)
					{
						selectedFolder.Format1Params.FixedProfitCenterAxis = newFolder.Format1Params.FixedProfitCenterAxis;
						bUpdate = true;
					}
					if(selectedFolder.Format1Params.SetEuroForOldVersions != newFolder.Format1Params.SetEuroForOldVersions)
					{
						selectedFolder.Format1Params.SetEuroForOldVersions = newFolder.Format1Params.SetEuroForOldVersions;
						bUpdate = true;
					}
					bool bFind;
					// A different count replaces the whole list with new Centralizator objects
					// built from newFolder's Format and OpenBS values.
					if(selectedFolder.Format1Params.Centralizators.Count != newFolder.Format1Params.Centralizators.Count)
					{
						selectedFolder.Format1Params.Centralizators.Clear();
						foreach(Centralizator c in newFolder.Format1Params.Centralizators)
							selectedFolder.Format1Params.Centralizators.Add(new Centralizator(c.Format, c.OpenBS));
						bUpdate = true;
					}
					else
					{
						// With equal counts, each existing entry is searched in the new list by
						// Format and OpenBS, and the first one missing stops the scan and forces a
						// replacement. Order is ignored. For example, existing [A,B] against new
						// [B,A] keeps the list, while [A,B] against [A,C] replaces it.
						bool bCentAdd = false;

						foreach(Centralizator c in selectedFolder.Format1Params.Centralizators)
						{
							bFind = false;
							foreach(Centralizator cc in newFolder.Format1Params.Centralizators)
							{
								if(c.Format == cc.Format && c.OpenBS == cc.OpenBS)
								{
									bFind = true;
								}
							}
							if(!bFind)
							{
								bCentAdd = true;
								break;
							}
						}
						if(bCentAdd)
						{
							selectedFolder.Format1Params.Centralizators.Clear();
							foreach(Centralizator c in newFolder.Format1Params.Centralizators)
								selectedFolder.Format1Params.Centralizators.Add(new Centralizator(c.Format, c.OpenBS));
							bUpdate = true;
						}
					}
					// A date from newFolder is used only when it is later than 1 January 1900;
					// otherwise the matching ...Sel value is used. For example, an unset
					// StartingDate (DateTime.MinValue) falls back to StartingDateSel. The same
					// rule applies to EndingDate on the line after next.
					selectedFolder.StartingDate = DateTime.Compare(newFolder.StartingDate, new DateTime(1900, 1, 1)) > 0 ? newFolder.StartingDate : newFolder.StartingDateSel;
					selectedFolder.StartingDateSel = newFolder.StartingDateSel;
					selectedFolder.EndingDate = DateTime.Compare(newFolder.EndingDate, new DateTime(1900, 1, 1)) > 0 ? newFolder.EndingDate : newFolder.EndingDateSel;
					selectedFolder.EndingDateSel = newFolder.EndingDateSel;
					selectedFolder.Currency = newFolder.Currency;
					selectedFolder.DeleteFolderFile = newFolder.DeleteFolderFile;
					selectedFolder.DeleteInputFile = newFolder.DeleteInputFile;
					selectedFolder.FullFolder = newFolder.FullFolder;
					selectedFolder.Hosted = newFolder.Hosted;
					selectedFolder.HostGuid = newFolder.HostGuid;
					selectedFolder.ProductSource = newFolder.ProductSource;
					// The address, email, fax and phone lists are replaced only when newFolder's
					// list has entries. An empty list in newFolder leaves the folder's existing
					// entries in place.
					if(newFolder.Identity.Address.Count > 0)
					{
						selectedFolder.Identity.Address.Clear();
						foreach(string s in newFolder.Identity.Address)
							selectedFolder.Identity.Address.Add(s.Clone() as string);
					}
					if(newFolder.Identity.Email.Count > 0)
					{
						selectedFolder.Identity.Email.Clear();
						foreach(string s in newFolder.Identity.Email)
							selectedFolder.Identity.Email.Add(s.Clone() as string);
					}
					if(newFolder.Identity.Fax.Count > 0)
					{
						selectedFolder.Identity.Fax.Clear();
						foreach(string s in newFolder.Identity.Fax)
							selectedFolder.Identity.Fax.Add(s.Clone() as string);
					}
					if(newFolder.Identity.Phone.Count > 0)
					{
						selectedFolder.Identity.Phone.Clear();
						foreach(string s in newFolder.Identity.Phone)
							selectedFolder.Identity.Phone.Add(s.Clone() as string);
					}
					// Unlike the identity lists, EndedJournals is always rebuilt, so an empty list
					// in newFolder empties it.
					selectedFolder.EndedJournals.Clear();
					foreach(EndedJournal ej in newFolder.EndedJournals)
						selectedFolder.EndedJournals.Add(new EndedJournal(ej.Code, ej.EndingDate));

					// Guid, LastName and Siret are copied unconditionally. The remaining identity
					// fields below are copied only when newFolder's value is non-empty.
					selectedFolder.Identity.Guid = newFolder.Identity.Guid;
					selectedFolder.Identity.LastName = newFolder.Identity.LastName;
					selectedFolder.Identity.Siret = newFolder.Identity.Siret;
					if(!string.IsNullOrEmpty(newFolder.Identity.City))
						selectedFolder.Identity.City = newFolder.Identity.City;
					if(!string.IsNullOrEmpty(newFolder.Identity.Country))
						selectedFolder.Identity.Country = newFolder.Identity.Country;
					if(!string.IsNullOrEmpty(newFolder.Identity.FirstName))
						selectedFolder.Identity.FirstName = newFolder.Identity.FirstName;
					if(!string.IsNullOrEmpty(newFolder.Identity.PostCode))
						selectedFolder.Identity.PostCode = newFolder.Identity.PostCode;
					if(!string.IsNullOrEmpty(newFolder.Identity.Salutation))
						selectedFolder.Identity.Salutation = newFolder.Identity.Salutation;
					if(!string.IsNullOrEmpty(newFolder.Identity.FolderNumber))
						selectedFolder.Identity.FolderNumber = newFolder.Identity.FolderNumber;
					// If rs.SetFolder succeeds and a format parameter changed,
					// rs.OpenBS.DeleteData, rs.ClearData and rs.SaveData run in that order. If
					// rs.SetFolder fails, the error grid is rebuilt from rs.Errors instead.
					if(rs.SetFolder(selectedFolder, false, this.progress))
					{
						if(bUpdate)
						{
							rs.OpenBS.DeleteData(null);
							rs.ClearData(null);
							rs.SaveData(this.progress);
						}
					}
					else
						this.RefreshErrors();

				}
				// Runs for every assignment, including null, so window title and step buttons
				// match the new selection.
				RefreshWorkFlow();
			}
		}

		/// <summary>Nouveau dossier sélectionné dans la liste des formats supportés</summary>
		///  <seealso cref="Folder"/>
		public Folder NewFolder
		{
			get
			{
				return (newFolder);
			}
			set
			{
				newFolder = value;
			}
		}

		/// <summary>Contenu du dossier d'échanges</summary>
		public OpenBS CurrentOpenBS
		{
			get
			{
				return (currentOpenBS);
			}
			set
			{
				currentOpenBS = value;
			}
		}

		public Progress ProgressBar
		{
			get
			{
				return this.progress;
			}
		}
		#endregion
		#region Constructors
		/// <summary>Constructeur de la fenêtre principale de l'application</summary>
		public MainForm(string XMLFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// currentPage starts at Init because MainForm_Shown runs its startup logic only while
			// the page is still Init.
			this.appName = BelvoTia.OpenBSResources.Resource.CEE;
			this.currentControl = null;
			this.currentPage = EnumPage.Init;
			this.updated = false;
			// Index 0 matches the tab the layout selects at start, so the first tab click is not
			// mistaken for a tab switch.
			this.selectedIndex = 0;
			this.selectedIndexChanged = false;
			this.currentFolderFile = XMLFile;
			this.imported = false;
			this.checkedForExport = false;

			//
			//Objets RS de base
			//
			this.copyFolder = new Folder();
			// rs must exist before the next two lines, which read the formats and the exchange
			// content from it. progress is bound to status strip items that InitializeComponent
			// has already created.
			this.rs = new RS(string.Empty, string.Empty, string.Empty, true, false);
			this.CurrentFormats = this.rs.LorvaLor;
			this.CurrentOpenBS = this.rs.OpenBS;
			this.progress = new Progress();
			this.progress.Label = this.statusDo;
			this.progress.ProgressBar = this.statusProgress;
			//
			// Couleurs par défaut
			//
			this.backgroundGridCellColor1 = System.Drawing.Color.White;
			this.backgroundGridCellColor2 = System.Drawing.Color.PowderBlue;
			this.backgroundGridCellErrorColor = System.Drawing.Color.OrangeRed;
			this.backgroundGridSelectedCellColor = System.Drawing.SystemColors.Highlight;
			this.foregroundGridSelectedCellColor = System.Drawing.SystemColors.HighlightText;

			this.backgroundSelectedWFColor1 = System.Drawing.Color.LightSteelBlue;
			this.backgroundSelectedWFColor2 = System.Drawing.Color.AliceBlue;
			this.backgroundEnabledWFColor1 = System.Drawing.Color.Gainsboro;
			this.backgroundEnabledWFColor2 = System.Drawing.Color.Snow;
			this.backgroundDisabledWFColor1 = System.Drawing.Color.White;
			this.backgroundDisabledWFColor2 = System.Drawing.Color.WhiteSmoke;
			this.backgroundEnabledButtonColor1 = System.Drawing.Color.LightSteelBlue;
			this.backgroundEnabledButtonColor2 = System.Drawing.Color.AliceBlue;
			this.backgroundDisabledButtonColor1 = System.Drawing.Color.Transparent;
			this.backgroundDisabledButtonColor2 = System.Drawing.Color.Transparent;
			this.backgroundWFColor1 = System.Drawing.Color.White;
			this.backgroundWFColor2 = System.Drawing.Color.WhiteSmoke;
			this.backgroundHelpColor = System.Drawing.Color.LightYellow;
			this.backgroundErrorColor = System.Drawing.Color.Bisque;
			this.backgroundErrorSelectColor = System.Drawing.Color.OrangeRed;
			this.backgroundWarningColor = System.Drawing.Color.WhiteSmoke;
			this.backgroundWarningSelectColor = System.Drawing.Color.Orange;

			//
			// Définition du dégradé du work flow
			this.workFlow.BackgroundPainterInfo.Color1 = this.backgroundWFColor1;
			this.workFlow.BackgroundPainterInfo.Color2 = this.backgroundWFColor2;
			this.workFlow.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A80R100G100B100;

			this.helpRTF.BackColor = this.backgroundHelpColor;
			// Sets up the help and error panel once at construction. ShowErrors leaves the
			// splitter unlocked and resets selectedIndexChanged.
			this.ShowHelp();
			this.ShowErrors();

			//
			// Evénements des classes dérivées
			//
			this.helpErrors.Click += new System.EventHandler(this.helpErrors_Click);
		}
		#endregion

		/// <summary>Chargement de la fenêtre principale</summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			//
			//Tableau des erreurs
			//
			this.errors.BackgroundColor = Color.White;
			// Both grids get the same setup and differ only in colours. The five columns are code,
			// type, message, complementary info and line number, and RefreshErrors puts the line
			// content in the tooltip of column 4.
			this.errors.DefaultCellStyle.BackColor = this.backgroundErrorColor;
			this.errors.DefaultCellStyle.SelectionBackColor = this.backgroundErrorSelectColor;
			// Creates the columns indexed below, so this must come before any Columns[n] access.
			this.errors.ColumnCount = 5;
			// Programmatic edit mode together with read-only columns keeps users from editing the
			// messages.
			this.errors.EditMode = DataGridViewEditMode.EditProgrammatically;
			this.errors.AllowUserToAddRows = false;
			this.errors.Name = "C1";
			this.errors.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.errors.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.errors.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
			this.errors.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			this.errors.GridColor = SystemColors.ActiveBorder;
			this.errors.RowHeadersVisible = false;
			this.errors.MultiSelect = false;
			this.errors.AllowUserToResizeColumns = true;
			this.errors.AllowUserToResizeRows = true;
			this.errors.DataSource = null;
			this.errors.DataBindings.Clear();
			this.errors.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			//
			//Colonnes de la grille des erreurs et avertissements
			//
			this.errors.Columns[0].Name = BelvoTia.OpenBSResources.Resource.Code;
			this.errors.Columns[0].ReadOnly = true;
			this.errors.Columns[0].Width = 50;
			this.errors.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.errors.Columns[1].Name = BelvoTia.OpenBSResources.Resource.Type;
			this.errors.Columns[1].ReadOnly = true;
			this.errors.Columns[1].Width = 80;
			this.errors.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.errors.Columns[2].Name = BelvoTia.OpenBSResources.Resource.Error + " / " + BelvoTia.OpenBSResources.Resource.Warning;
			this.errors.Columns[2].ReadOnly = true;
			this.errors.Columns[2].Width = 200;
			// Message and info columns wrap, and rows auto-size to all cells, so long messages
			// show in full.
			this.errors.Columns[2].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			this.errors.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.errors.Columns[3].Name = BelvoTia.OpenBSResources.Resource.ComplementaryInfo;
			this.errors.Columns[3].ReadOnly = true;
			this.errors.Columns[3].Width = 320;
			this.errors.Columns[3].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			this.errors.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.errors.Columns[4].Name = BelvoTia.OpenBSResources.Resource.Line;
			this.errors.Columns[4].ReadOnly = true;
			this.errors.Columns[4].Width = 50;
			this.errors.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

			this.warnings.BackgroundColor = Color.White;
			this.warnings.DefaultCellStyle.BackColor = this.backgroundWarningColor;
			this.warnings.DefaultCellStyle.SelectionBackColor = this.backgroundWarningSelectColor;
			this.warnings.ColumnCount = 5;
			this.warnings.EditMode = DataGridViewEditMode.EditProgrammatically;
			this.warnings.AllowUserToAddRows = false;
			this.warnings.Name = "C1";
			this.warnings.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.warnings.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.warnings.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
			this.warnings.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			this.warnings.GridColor = SystemColors.ActiveBorder;
			this.warnings.RowHeadersVisible = false;
			this.warnings.MultiSelect = false;
			this.warnings.AllowUserToResizeColumns = true;
			this.warnings.AllowUserToResizeRows = true;
			this.warnings.DataSource = null;
			this.warnings.DataBindings.Clear();
			this.warnings.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			//
			//Colonnes de la grille des erreurs et avertissements
			//
			this.warnings.Columns[0].Name = BelvoTia.OpenBSResources.Resource.Code;
			this.warnings.Columns[0].ReadOnly = true;
			this.warnings.Columns[0].Width = 50;
			this.warnings.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.warnings.Columns[1].Name = BelvoTia.OpenBSResources.Resource.Type;
			this.warnings.Columns[1].ReadOnly = true;
			this.warnings.Columns[1].Width = 80;
			this.warnings.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.warnings.Columns[2].Name = BelvoTia.OpenBSResources.Resource.Error + " / " + BelvoTia.OpenBSResources.Resource.Warning;
			this.warnings.Columns[2].ReadOnly = true;
			this.warnings.Columns[2].Width = 200;
			this.warnings.Columns[2].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			this.warnings.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.warnings.Columns[3].Name = BelvoTia.OpenBSResources.Resource.ComplementaryInfo;
			this.warnings.Columns[3].ReadOnly = true;
			this.warnings.Columns[3].Width = 320;
			this.warnings.Columns[3].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			this.warnings.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			this.warnings.Columns[4].Name = BelvoTia.OpenBSResources.Resource.Line;
			this.warnings.Columns[4].ReadOnly = true;
			this.warnings.Columns[4].Width = 50;
			this.warnings.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

			// The help/error layout is applied again now that the grids exist. Display then runs
			// with currentPage still Init, which no switch case matches, so it only refreshes the
			// workflow and the errors.
			this.ShowHelp();
			this.ShowErrors();

			this.Display();
		}

		/// <summary>
		/// Vérifie que le constructeur a bien reçu le chemin du fichier d'échange
		/// Listes des dossiers avec les paramètres du fichier d'échange
		/// </summary>
		private void MainForm_Shown(object sender, System.EventArgs e)
		{
			// Runs the startup logic only on the first show, while the page is still Init. The
			// exchange file is loaded and matching folders are fetched. Zero matches open
			// FoldersNew, one match selects that folder, and several matches open FoldersList.
			if(currentPage == EnumPage.Init)
			{
				//Pas d'aide ni d'affichage des erreurs et Rafraichissement du work flow
				this.HideHelp();
				// Update forces pending repaints before the potentially long load below.
				this.workFlow.Update();
				this.navigationBar.Update();

				bool bErr = false;

				if(!string.IsNullOrEmpty(currentFolderFile))
				{
					if (System.IO.File.Exists(currentFolderFile))
					{
						newFolder = rs.LoadFolder(true, currentFolderFile, true, this.progress);
						if (newFolder != null)
						{
							CurrentFolders = rs.GetFolders(newFolder, this.progress);
							if(CurrentFolders.Count == 0)
								currentPage = EnumPage.FoldersNew;
							if(CurrentFolders.Count == 1)
							{
								// Assigning through the property merges newFolder's settings into
								// the single match.
								SelectedFolder = currentFolders[0];
								// When exporting with an output file set, import and export check
								// run straight away. Success lands on Go, a failed check on
								// JointsJournals, and a failed import on FolderDetails.
								if(selectedFolder.Format1To2 && selectedFolder.OutputFile != string.Empty)
								{
									// Import(true) clears earlier errors first.
									// CheckForExport(true) clears them again, and Display
									// refreshes the grids afterwards.
									if(this.Import(true))
									{
										this.RefreshErrors();
										if(this.CheckForExport(true))
											this.currentPage = EnumPage.Go;
										else
											currentPage = EnumPage.JointsJournals;
									}
									else
										currentPage = EnumPage.FolderDetails;
								}
								else
									currentPage = EnumPage.FolderDetails;
							}
							if(CurrentFolders.Count > 1)
								currentPage = EnumPage.FoldersList;
						}
						else
							bErr = true;
					}
					else
						bErr = true;
				}
				else
					bErr = true;
				// An empty path, a missing file or a null load shows the invalid-parameters
				// message and closes the window. The return keeps Display from running on a
				// closing form.
				if(bErr)
				{
					MessageBox.Show(BelvoTia.OpenBSResources.Resource.ParametersInvalid);
					this.Close();
					return;
				}
				Display();
			}
		}

		/// <summary>Evènement de la fermeture de la fenêtre principale</summary>
		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Gives the user a chance to save pending changes. The close itself is never cancelled
			// here.
			if(selectedFolder != null)
				this.CheckUpdated();
		}

		/// <summary>Aide contextuelle</summary>
		private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Shows the help tab, then reuses the tab-click logic to resize the panel.
			this.helpErrors.SelectedIndex = 0;//Affichage de l'aide
			helpErrors_Click(null, null);
		}

		/// <summary>Fermeture de la fenêtre principale</summary>
		public void Finish()
		{
			// Holding Control when Finish is called skips both the file deletions and the close.
			// Otherwise the exchange file and the input file are deleted when the folder's flags
			// ask for it, and only if they exist. Close then raises FormClosing, which runs
			// CheckUpdated.
			if((Control.ModifierKeys & Keys.Control) == 0)
			{
				if(selectedFolder != null)
				{
					if(selectedFolder.DeleteFolderFile && System.IO.File.Exists(currentFolderFile))
						System.IO.File.Delete(currentFolderFile);
					if(selectedFolder.DeleteInputFile && System.IO.File.Exists(selectedFolder.InputFile))
						System.IO.File.Delete(selectedFolder.InputFile);
				}
				Close();
			}
		}

		/// <summary>Affichage du tableau de saisie</summary>
		/// <param name="ctrl">Tableau à afficher</param>
		private void LoadControl(Control ctrl)
		{
			//On efface le contenu du tableau de l'écran
			if(this.currentControl != null)
			{
				// The old control is removed and disposed, so the form owns each control it loads.
				// ctrl must not be null, or setting Dock throws.
				this.panelAction.Controls.Remove(this.currentControl);
				this.currentControl.Dispose();
				this.currentControl = null;
			}
			//Chargement du contrôle
			this.currentControl = ctrl;
			this.currentControl.Dock = DockStyle.Fill;
			this.panelAction.Controls.Add(this.currentControl);
		}

		/// <summary>Afficher l'aide</summary>
		public void ShowHelp()
		{
			// The splitter is moved only when it sits beyond Panel1MinSize. The help tab is then
			// selected and the splitter locked, which makes helpErrors_Click ignore clicks.
			if(splitHelpErrors.SplitterDistance > splitHelpErrors.Panel1MinSize)
				splitHelpErrors.SplitterDistance = 0;//Contenant aide/erreurs en taille minimum
			helpErrors.SelectedIndex = 0;//Affichage de l'aide
			splitHelpErrors.IsSplitterFixed = true;//Clic souris sur le contenant aide/erreurs pas possible
		}

		/// <summary>Afficher les erreurs</summary>
		public void ShowErrors()
		{
			// When above Panel1MinSize, the splitter moves to half the container height. The
			// warnings tab is chosen only when there are no errors and at least one warning;
			// otherwise the errors tab is chosen, even when both grids are empty. For example, 0
			// errors and 3 warnings select tab 2.
			if(splitHelpErrors.SplitterDistance > splitHelpErrors.Panel1MinSize)
				splitHelpErrors.SplitterDistance = splitHelpErrors.Size.Height / 2;//Contenant aide/erreurs en taille minimum
			if(this.errors.Rows.Count == 0 && this.warnings.Rows.Count > 0)
				helpErrors.SelectedIndex = 2;//Affichage des avertissements
			else
				helpErrors.SelectedIndex = 1;//Affichage des erreurs
			splitHelpErrors.IsSplitterFixed = false;//Clic souris sur le contenant aide/erreurs possible
			// Resetting the flag makes the next click on the same tab toggle the panel size.
			this.selectedIndexChanged = false;
		}

		/// <summary>Masquer l'aide</summary>
		public void HideHelp()
		{
			// Moves the splitter to the container height, which pushes the help/errors panel to
			// its smallest size, and leaves the splitter movable.
			this.splitHelpErrors.SplitterDistance = this.splitHelpErrors.Height;//Contenant aide/erreurs en taille maximum
			this.helpErrors.SelectedIndex = 0;//Affichage de l'aide
			this.splitHelpErrors.IsSplitterFixed = false;//Clic souris sur le contenant aide/erreurs possible
		}

		/// <summary>Ajouter un titre à la barre de navigation</summary>
		public void SetTitle(string text)
		{
			this.navigationBarTitle.ButtonPainterInfo.Title = text;
		}

		/// <summary>Active le bouton suivant</summary>
		public void EnableNext()
		{
			// Enabled state and gradient are changed together so the look of the button matches
			// its state. The Disable methods use the transparent pair.
			this.navigationBarNext.Enabled = true;
			this.navigationBarNext.BackgroundPainterInfo.Color1 = this.backgroundEnabledButtonColor1;
			this.navigationBarNext.BackgroundPainterInfo.Color2 = this.backgroundEnabledButtonColor2;
		}

		/// <summary>Désactive le bouton suivant</summary>
		public void DisableNext()
		{
			this.navigationBarNext.Enabled = false;
			this.navigationBarNext.BackgroundPainterInfo.Color1 = this.backgroundDisabledButtonColor1;
			this.navigationBarNext.BackgroundPainterInfo.Color2 = this.backgroundDisabledButtonColor2;
		}

		/// <summary>Active le bouton précédent</summary>
		public void EnablePrevious()
		{
			this.navigationBarPrevious.Enabled = true;
			this.navigationBarPrevious.BackgroundPainterInfo.Color1 = this.backgroundEnabledButtonColor1;
			this.navigationBarPrevious.BackgroundPainterInfo.Color2 = this.backgroundEnabledButtonColor2;
		}

		/// <summary>Désactive le bouton précédent</summary>
		public void DisablePrevious()
		{
			this.navigationBarPrevious.Enabled = false;
			this.navigationBarPrevious.BackgroundPainterInfo.Color1 = this.backgroundDisabledButtonColor1;
			this.navigationBarPrevious.BackgroundPainterInfo.Color2 = this.backgroundDisabledButtonColor2;
		}

		/// <summary>Changement du tableau présenté à l'utilisateur selon l'action à effectuer</summary>
		private void Display()
		{
			// Every page hides the help, highlights its workflow button and loads a new control
			// built around this form. Init has no case, so no control changes for it.
			switch(currentPage)
			{
				case EnumPage.FoldersNew:
					HideHelp();
					WorkFlowSelect(this.workFlowSelectFolder);
					LoadControl(new CtrlFoldersNew(this));
					break;

				case EnumPage.FoldersList:
					HideHelp();
					WorkFlowSelect(this.workFlowSelectFolder);
					LoadControl(new CtrlFoldersList(this));
					break;

				case EnumPage.FolderDetails:
					HideHelp();
					WorkFlowSelect(this.workFlowFolderParams);
					LoadControl(new CtrlFolderDetail(this));
					break;

				case EnumPage.FormatParams:
					HideHelp();
					WorkFlowSelect(this.workFlowFormatParams);
					// Reads selectedFolder.Format1To2, so this page needs a selected folder;
					// format_Click only switches to it when one exists.
					LoadControl(new CtrlFormatParam(this, true, selectedFolder.Format1To2));
					break;

				case EnumPage.JointsJournals:
					HideHelp();
					WorkFlowSelect(this.workFlowJournalsJoints);
					LoadControl(new CtrlJointJournal(this));
					break;

				// This page highlights the journals button first. RefreshWorkFlow then re-enables
				// that button and selects the accounts button, because the page is JointsAccounts.
				case EnumPage.JointsAccounts:
					HideHelp();
					WorkFlowSelect(this.workFlowJournalsJoints);
					LoadControl(new CtrlJointAccount(this));
					break;

				case EnumPage.EntriesDetail:
					HideHelp();
					WorkFlowSelect(this.workFlowEntriesDetails);
					LoadControl(new CtrlContent(this));
					break;

				case EnumPage.Go:
					HideHelp();
					WorkFlowSelect(this.workFlowExport);
					LoadControl(new CtrlGo(this));
					break;
			}
			// Rafraichissement du work flow
			RefreshWorkFlow();
			// Rafraichissement du panneau des erreurs
			this.RefreshErrors();
			// Affichage des erreurs si existantes
			if(this.errors.Rows.Count > 0)
				this.ShowErrors();
		}

		/// <summary>Sélection d'un objet WorkFlow</summary>
		private void WorkFlowSelect(PRIVIVAN.Navigator.Controls.NavigatorBackground info)
		{
			// The three styling helpers differ only in visibility, enabled state, hover effect and
			// which gradient pair they apply.
			info.Show();
			info.Enabled = true;
			info.HoverEffect.Enable = true;
			info.BackgroundPainterInfo.Color1 = this.backgroundSelectedWFColor1;
			info.BackgroundPainterInfo.Color2 = this.backgroundSelectedWFColor2;
		}

		/// <summary>Désactivation d'un objet WorkFlow</summary>
		private void WorkFlowDisable(PRIVIVAN.Navigator.Controls.NavigatorBackground info)
		{
			info.Hide();
			info.Enabled = false;
			info.HoverEffect.Enable = false;
			info.BackgroundPainterInfo.Color1 = this.backgroundDisabledWFColor1;
			info.BackgroundPainterInfo.Color2 = this.backgroundDisabledWFColor2;
		}

		/// <summary>Activation d'un objet WorkFlow</summary>
		private void WorkFlowEnable(PRIVIVAN.Navigator.Controls.NavigatorBackground info)
		{
			info.Show();
			info.Enabled = true;
			info.HoverEffect.Enable = true;
			info.BackgroundPainterInfo.Color1 = this.backgroundEnabledWFColor1;
			info.BackgroundPainterInfo.Color2 = this.backgroundEnabledWFColor2;
		}

		/// <summary>Rafraichissement du workflow</summary>
		private void RefreshWorkFlow()
		{
			// Builds the status strip text from joint and entry-line counts. For example, 3
			// journal joints, 12 account joints and two entries with 2 and 5 lines give "3
			// <Journals> / 12 <Accounts> / 7 <EntryLines>".
			string str = string.Empty;

			HelperProgress.Init(this.progress, "", 0, 0);

			// The progress helper is reset and the action label emptied before each refresh.
			this.statusDo.Text = "";
			if(this.rs.OpenBS != null && this.rs.OpenBS.Data != null)
			{
				str = this.rs.OpenBS.Data.JournalsJoints.Count.ToString() + " " + BelvoTia.OpenBSResources.Resource.Journals + " / ";
				str += this.rs.OpenBS.Data.AccountsJoints.Count.ToString() + " " + BelvoTia.OpenBSResources.Resource.Accounts;
			}
			if(this.rs.OpenBS != null && this.rs.OpenBS.Document != null)
			{
				str += " / ";
				int linesCount = 0;
				foreach(BelvoTia.OpenBSBase.OBSMetier.Entry e in this.rs.OpenBS.Document.Entries)
					linesCount += e.EntriesLines.Count;
				str += linesCount.ToString() + " " + BelvoTia.OpenBSResources.Resource.EntryLines;
			}
			this.statusInfo.Text = str;
			this.statusVersion.Text = appVersion;

			// With a folder selected, all arrows are shown and each step button is set to selected
			// on the current page and enabled elsewhere. The method returns early, so the reset
			// further down only runs without a selection.
			if(selectedFolder != null)
			{
				workFlowShape1.Show();
				workFlowShape2.Show();
				workFlowShape3.Show();

				// The window title names the folder and the target format, found in currentFormats
				// by Format2Guid, prefixed by the export or import wording according to the
				// direction.
				if(selectedFolder.Format1To2)
					this.Text = BelvoTia.OpenBSResources.Resource.CEE + " - " + selectedFolder.Name + " (" + BelvoTia.OpenBSResources.Resource.ExportTo + " " + this.currentFormats[selectedFolder.FolderInfo.Format2Guid].FormatName + ")";
				else
					this.Text = BelvoTia.OpenBSResources.Resource.CEE + " - " + selectedFolder.Name + " (" + BelvoTia.OpenBSResources.Resource.ImportFrom + " " + this.currentFormats[selectedFolder.FolderInfo.Format2Guid].FormatName + ")";

				str = string.Empty;
				if(currentPage == EnumPage.FoldersList || currentPage == EnumPage.FoldersNew)
				{
					WorkFlowSelect(workFlowSelectFolder);
					if(updated == true)
						str = "*";
				}
				else
					WorkFlowEnable(workFlowSelectFolder);
				workFlowSelectFolder.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.YourExchanges;

				str = string.Empty;
				// The button of the current page gets " *" appended while updated is true, for
				// example "<ExchangeParameters> *".
				if(currentPage == EnumPage.FolderDetails)
				{
					WorkFlowSelect(workFlowFolderParams);
					if(updated == true)
						str = " *";
				}
				else
					WorkFlowEnable(workFlowFolderParams);
				if(selectedFolder != null)
					workFlowFolderParams.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.ExchangeParameters + str;
				else
					workFlowFolderParams.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.ExchangeParameters + str;

				str = string.Empty;
				if(currentPage == EnumPage.JointsJournals)
				{
					WorkFlowSelect(this.workFlowJournalsJoints);
					if(updated == true)
						str = " *";
				}
				else
					WorkFlowEnable(this.workFlowJournalsJoints);
				if(selectedFolder != null)
					workFlowJournalsJoints.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.JournalsJoints + str;
				else
					workFlowJournalsJoints.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.JournalsJoints + str;

				str = string.Empty;
				if(currentPage == EnumPage.JointsAccounts)
				{
					WorkFlowSelect(this.workFlowAccountsJoints);
					if(updated == true)
						str = " *";
				}
				else
					WorkFlowEnable(this.workFlowAccountsJoints);
				if(selectedFolder != null)
					workFlowAccountsJoints.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.AccountsJoints + str;
				else
					workFlowAccountsJoints.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.AccountsJoints + str;

				str = string.Empty;
				if(currentPage == EnumPage.EntriesDetail)
				{
					WorkFlowSelect(this.workFlowEntriesDetails);
					if(updated == true)
						str = " *";
				}
				else
					WorkFlowEnable(this.workFlowEntriesDetails);
				if(selectedFolder != null)
					workFlowEntriesDetails.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.ShowEntries + str;
				else
					workFlowEntriesDetails.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.ShowEntries + str;

				str = string.Empty;
				if(currentPage == EnumPage.FormatParams)
				{
					WorkFlowSelect(this.workFlowFormatParams);
					if(updated == true)
						str = " *";
					else
						str = string.Empty;
				}
				else
					this.WorkFlowEnable(this.workFlowFormatParams);
				if(selectedFolder != null)
				{
					// The format button title becomes the parameters label, a line break, then the
					// name of the format whose Guid matches. If nothing matches, the previous
					// title stays.
					foreach (FormatRS f in this.currentFormats)
					{
						if (f.Guid == selectedFolder.FolderInfo.Format2Guid)
						{
							workFlowFormatParams.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.Parameters + "\n" + f.FormatName + str;
						}
					}
				}
				else
					workFlowFormatParams.ButtonPainterInfo.Title = "";

				if(currentPage == EnumPage.Go)
					WorkFlowSelect(this.workFlowExport);
				else
					this.WorkFlowEnable(this.workFlowExport);
				// The last button reads exporting or importing according to the direction, and the
				// generic exchange wording without a folder.
				if(selectedFolder != null)
				{
					if(selectedFolder.Format1To2)
						workFlowExport.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.Exporting;
					else
						workFlowExport.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.Importing;
				}
				else
					workFlowExport.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.Exchanging;
				return;
			}
			else if(this.newFolder != null)
			{

				// Without a selected folder, the window title uses newFolder's name and direction,
				// or just the application name when newFolder is null too.
				if (this.newFolder.Format1To2)
					this.Text = BelvoTia.OpenBSResources.Resource.CEE + " - " + this.newFolder.Name + " (" + BelvoTia.OpenBSResources.Resource.Export + ")";
				else
					this.Text = BelvoTia.OpenBSResources.Resource.CEE + " - " + this.newFolder.Name + " (" + BelvoTia.OpenBSResources.Resource.Import + ")";
			}
			else
			{
				this.Text = BelvoTia.OpenBSResources.Resource.CEE;
			}
			//Pas de barres de workflow
			workFlowShape1.Hide();
			workFlowShape2.Hide();
			workFlowShape3.Hide();
			//Affichage des boutons d'options du workflow
			this.WorkFlowSelect(this.workFlowSelectFolder);
			this.WorkFlowDisable(this.workFlowFolderParams);
			this.WorkFlowDisable(this.workFlowFormatParams);
			this.WorkFlowDisable(this.workFlowJournalsJoints);
			this.WorkFlowDisable(this.workFlowAccountsJoints);
			this.WorkFlowDisable(this.workFlowEntriesDetails);
			this.WorkFlowDisable(this.workFlowExport);
			//Initialisation des titres
			workFlowSelectFolder.ButtonPainterInfo.Title = BelvoTia.OpenBSResources.Resource.YourExchanges;
			workFlowFolderParams.ButtonPainterInfo.Title = "";
			workFlowFormatParams.ButtonPainterInfo.Title = "";
			workFlowJournalsJoints.ButtonPainterInfo.Title = "";
			workFlowAccountsJoints.ButtonPainterInfo.Title = "";
			this.workFlowExport.ButtonPainterInfo.Title = "";
		}

		/// <summary>Charger l'aide contextuelle</summary>
		/// <param name="file">Si true, le texte est lu dans un fichier du répertoire d'aide</param>
		/// <param name="txtFileName">Nom du fichier à lire, ou texte à afficher</param>
		public void LoadHelp(bool file, string txtFileName)
		{
			// When file is true, the name is resolved under a Help folder next to the executable;
			// for example "a.rtf" becomes <startup>\Help\a.rtf. A missing file puts a message with
			// that full path in the box instead. When file is false, the text is shown as it is.
			helpRTF.Clear();
			if(file)
			{
				string txtFilePath;
				txtFilePath = Path.Combine(Application.StartupPath, "Help");
				txtFilePath = Path.Combine(txtFilePath, txtFileName);
				if(System.IO.File.Exists(txtFilePath))
					helpRTF.LoadFile(txtFilePath);
				else
					helpRTF.Text = BelvoTia.OpenBSResources.Resource.File + " \"" + txtFilePath + "\" " + BelvoTia.OpenBSResources.Resource.DontExist;
			}
			else
				helpRTF.Text = txtFileName;
		}

		/// <summary>Vider la console d'affichage des erreurs</summary>
		public void ClearErrors()
		{
			// Clears both rs.Errors and rs.OpenBS.Errors, then empties the grids and resets both
			// tab captions to "(0)".
			this.rs.Errors.Clear();
			this.rs.OpenBS.Errors.Clear();
			this.helpErrors.TabPages[1].Text = BelvoTia.OpenBSResources.Resource.Errors + " (0)";
			this.helpErrors.TabPages[2].Text = BelvoTia.OpenBSResources.Resource.Warnings + " (0)";
			this.errors.Rows.Clear();
			this.warnings.Rows.Clear();
		}

		/// <summary>Affichage des erreurs</summary>
		/// <param name="error">Liste des erreurs</param>
		public void RefreshErrors(Errors error)
		{
			//Réinitialisation des compteurs d'erreurs
			this.errors.Rows.Clear();
			// Both grids are rebuilt from the list passed in. A null list leaves them empty, and
			// the captions then show 0.
			this.warnings.Rows.Clear();
			//Mise à jour du handler avec la valeur en cours du compteur d'erreurs
			if(error != null)
			{
				foreach(Error e in error.Fatals)
				{
					string strType = string.Empty;
					strType = BelvoTia.OpenBSResources.Resource.Error;
					int index = 0;
					// A LineNumber of 0 means the message has no source line, so the line cell is
					// left empty. The full line content always goes into the tooltip of that cell.
					if(e.LineNumber == 0)
						index = this.errors.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, string.Empty);
					else
						index = this.errors.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, e.LineNumber.ToString());
					this.errors.Rows[index].DefaultCellStyle.BackColor = this.backgroundErrorColor;
					this.errors.Rows[index].Cells[4].ToolTipText = e.LineContent;
				}
				foreach(Error e in error.Warnings)
				{
					string strType = string.Empty;
					strType = BelvoTia.OpenBSResources.Resource.Warning;
					int index = 0;
					if(e.LineNumber == 0)
						index = this.warnings.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, string.Empty);
					else
						index = this.warnings.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, e.LineNumber.ToString());
					this.warnings.Rows[index].DefaultCellStyle.BackColor = this.backgroundWarningColor;
					this.warnings.Rows[index].Cells[4].ToolTipText = e.LineContent;
				}
			}
			// Captions carry the row counts; for example, 2 fatals and 1 warning give "<Errors>
			// (2)" and "<Warnings> (1)".
			this.helpErrors.TabPages[1].Text = BelvoTia.OpenBSResources.Resource.Errors + " (" + this.errors.Rows.Count.ToString() + ")";
			this.helpErrors.TabPages[2].Text = BelvoTia.OpenBSResources.Resource.Warnings + " (" + this.warnings.Rows.Count.ToString() + ")";
		}

		/// <summary>Affichage des erreurs</summary>
		public void RefreshErrors()
		{
			//Réinitialisation des compteurs d'erreurs
			this.errors.Rows.Clear();
			// Same rebuild as the overload above, but read from rs.Errors. Entries held only in
			// rs.OpenBS.Errors are not shown.
			this.warnings.Rows.Clear();
			//Mise à jour du handler avec la valeur en cours du compteur d'erreurs
			foreach(Error e in this.rs.Errors.Fatals)
			{
				string strType = string.Empty;
				strType = BelvoTia.OpenBSResources.Resource.Error;
				int index = 0;
				if(e.LineNumber == 0)
					index = this.errors.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, string.Empty);
				else
					index = this.errors.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, e.LineNumber.ToString());
				this.errors.Rows[index].DefaultCellStyle.BackColor = this.backgroundErrorColor;
				this.errors.Rows[index].Cells[4].ToolTipText = e.LineContent;
			}
			foreach(Error e in this.rs.Errors.Warnings)
			{
				string strType = string.Empty;
				strType = BelvoTia.OpenBSResources.Resource.Warning;
				int index = 0;
				if(e.LineNumber == 0)
					index = this.warnings.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, string.Empty);
				else
					index = this.warnings.Rows.Add(((int)e.Code).ToString(), strType, e.Description, e.Info, e.LineNumber.ToString());
				this.warnings.Rows[index].DefaultCellStyle.BackColor = this.backgroundWarningColor;
				this.warnings.Rows[index].Cells[4].ToolTipText = e.LineContent;
			}
			this.helpErrors.TabPages[1].Text = BelvoTia.OpenBSResources.Resource.Errors + " (" + this.errors.Rows.Count.ToString() + ")";
			this.helpErrors.TabPages[2].Text = BelvoTia.OpenBSResources.Resource.Warnings + " (" + this.warnings.Rows.Count.ToString() + ")";
		}

		/// <summary>Chargement de la liste des dossiers</summary>
		/// <returns>true si le chargement est réussi</returns>        
		public bool LoadListFolders()
		{
			// Clears the errors and empties newFolder's Guid and Format2Guid so that GetFolders is
			// not filtered by them. These changes stay on newFolder afterwards. The method always
			// returns true, and it needs newFolder to be non-null.
			this.ClearErrors();
			// Ne pas filtrer sur format & GUID des dossiers
			this.newFolder.FolderInfo.Guid			= System.Guid.Empty;
			this.newFolder.FolderInfo.Format2Guid	= System.Guid.Empty;
			// Récupérer la liste complète des dossiers + dossier courant
			this.CurrentFolders = rs.GetFolders(newFolder, this.progress);

			return true;
		}

		/// <summary>Import</summary>
		/// <returns>true si l'import est réussi</returns>
		public bool Import(bool clearErrors)
		{
			// Returns true at once once a previous import succeeded. Otherwise any locked
			// transaction is ended and a new one begun. Success then needs both rs.SetFolder and
			// an rs.Import with zero fatals; it sets imported and clears checkedForExport. A
			// failure leaves both flags unchanged.
			if(imported) 
				return true;

			if(clearErrors)
				this.ClearErrors();
			if(this.rs.IsTransactionLocked())
				this.rs.EndTransaction();
			this.rs.BeginTransaction();
			if(rs.SetFolder(selectedFolder, true, this.progress) && rs.Import(true, this.progress).Fatal == 0)
			{
				imported = true;
				checkedForExport = false;
				return true;
			}
			return false;
		}

		/// <summary>Vérification de l'export</summary>
		/// <returns>true si la vérification est réussie</returns>
		public bool CheckForExport(bool clearErrors)
		{
			// The result is cached like Import's. Both outcomes clear imported, so after a check
			// the next Import call runs rs.Import again. For example, after go_Click a click on
			// the journal joints button imports afresh.
			if(checkedForExport)
				return true;

			if(clearErrors)
				this.ClearErrors();
			if(this.rs.CheckForExport(this.progress).Fatal == 0)
			{
				imported = false;
				checkedForExport = true;
				return true;
			}
			imported = false;
			checkedForExport = false;
			return false;
		}

		/// <summary>Export</summary>
		/// <returns>true si l'export est réussi</returns>
		public bool Export(bool clearErrors)
		{
			// rs.SaveData must succeed and rs.Export must report zero fatals before anything else
			// happens. Only exporting folders with ZipFile set get OutputFile compressed into
			// ZipFileName, and a password is set only when ZipProtect is on and the password is
			// non-empty. Then the transaction is ended if locked and the folder saved. Any failure
			// returns false before those steps.
			if(clearErrors)
				this.ClearErrors();
			if(rs.SaveData(this.progress))
			{
				if(rs.Export(false, this.progress).Fatal == 0)
				{
					if (selectedFolder.Format1To2 && selectedFolder.ZipFile)
					{
						BelvoTia.OpenBSBase.OBSTools.ZipFile zf = new BelvoTia.OpenBSBase.OBSTools.ZipFile();
						zf.FileNameIn = selectedFolder.OutputFile;
						zf.FileNameOut = selectedFolder.ZipFileName;
						if(selectedFolder.ZipProtect && !string.IsNullOrEmpty(selectedFolder.ZipPassword))
							zf.Password = selectedFolder.ZipPassword;
						zf.CompressFile(true);
					}

					if (this.rs.IsTransactionLocked())
						this.rs.EndTransaction();
					this.rs.SaveFolder(this.progress);
					return true;
				}
			}
			return false;
		}

		/// <summary>Aller à l'écran précédent</summary>
		public void Previous()
		{
			// Each page maps to the handler of the step before it. Init, FoldersList and
			// FoldersNew have no case, so Previous does nothing there.
			switch(currentPage)
			{
				case EnumPage.FolderDetails:
					this.select_Click(null, null);
					break;
				case EnumPage.FormatParams:
					this.dossier_Click(null, null);
					break;
				case EnumPage.JointsJournals:
					this.format_Click(null, null);
					break;
				case EnumPage.JointsAccounts:
					this.jointuresJournal_Click(null, null);
					break;
				case EnumPage.EntriesDetail:
					this.jointuresCompte_Click(null, null);
					break;
				case EnumPage.Go:
					this.detailEcritures_Click(null, null);
					break;
			}
		}

		/// <summary>Aller à l'écran suivant</summary>
		public void Next()
		{
			// Each page maps to the handler of the step after it. The last step, Go, and the
			// new-folder page do nothing.
			switch(currentPage)
			{
				case EnumPage.Init:
					this.select_Click(null, null);
					break;
				case EnumPage.FoldersList:
					this.dossier_Click(null, null);
					break;
				case EnumPage.FolderDetails:
					this.format_Click(null, null);
					break;
				case EnumPage.FormatParams:
					this.jointuresJournal_Click(null, null);
					break;
				case EnumPage.JointsJournals:
					this.jointuresCompte_Click(null, null);
					break;
				case EnumPage.JointsAccounts:
					this.detailEcritures_Click(null, null);
					break;
				case EnumPage.EntriesDetail:
					this.go_Click(null, null);
					break;
				case EnumPage.FoldersNew:
				case EnumPage.Go:
					break;
			}
		}

		/// <summary>Vérfication des changements</summary>
		public void CheckUpdated()
		{
			// Acts only while updated is true. On FolderDetails, Yes saves and No restores the
			// snapshot. On FormatParams the prompt warns that data will be cleared, and Yes saves
			// with clearData. On either joint page, Yes calls SaveData and No calls RestoreData.
			// On any other page nothing happens, and updated stays true.
			if(updated)
			{ 
				if(currentPage == EnumPage.FolderDetails)
				{
					if(MessageBox.Show(BelvoTia.OpenBSResources.Resource.DoYouWantToSave, "Enregistrer", MessageBoxButtons.YesNo) == DialogResult.Yes)
						this.SaveFolder(false);
					else
						this.RestoreFolder();
				}
				if(currentPage == EnumPage.FormatParams)
				{
					if(MessageBox.Show(BelvoTia.OpenBSResources.Resource.DoYouWantToSave + "\n\n" + BelvoTia.OpenBSResources.Resource.DataWillBeCleared, BelvoTia.OpenBSResources.Resource.Save, MessageBoxButtons.YesNo) == DialogResult.Yes)
						this.SaveFolder(true);
					else
						this.RestoreFolder();
				}
				if(currentPage == EnumPage.JointsAccounts || currentPage == EnumPage.JointsJournals)
				{
					if(MessageBox.Show(BelvoTia.OpenBSResources.Resource.DoYouWantToSave, BelvoTia.OpenBSResources.Resource.Save, MessageBoxButtons.YesNo) == DialogResult.Yes)
						this.SaveData();
					else
						this.RestoreData();
				}
			}
		}

		/// <summary>Sauvegarde des modifications en mémoire</summary>
		public void CopyFolder()
		{
			// RestoreFolder depends on this snapshot. Without an earlier call it restores from the
			// empty Folder created in the constructor.
			copyFolder.CopyFrom(selectedFolder);
		}

		/// <summary>Sauvegarde des modifications dans le fichier</summary>
		/// <param name="clearData">Si true, l'ensemble des données et liens de correspondances sont effacés</param>
		public void SaveFolder(bool clearData)
		{
			//Effacement du contrôle
			if(currentControl != null)
			{
				// The current control is disposed first, so the page must be reloaded through
				// Display; the navigation handlers that call CheckUpdated do this afterwards.
				this.panelAction.Controls.Remove(currentControl);
				currentControl.Dispose();
				currentControl = null;
			}
			//Enregistrement des dossiers dans le fichier
			rs.SetFolder(selectedFolder, false, this.progress);
			// The result of rs.SetFolder is not checked before rs.SaveFolder. clearData calls
			// DeleteData on rs itself, where the SelectedFolder setter calls it on rs.OpenBS.
			rs.SaveFolder(this.progress);
			if(clearData)
			{
				rs.DeleteData(null);
				rs.ClearData(null);
				rs.SaveData(this.progress);
			}
			// The field is set directly, bypassing the Updated setter, so imported is left alone
			// and the workflow is refreshed explicitly.
			updated = false;
			RefreshWorkFlow();
		}

		/// <summary>Restauer les modifications en mémoire</summary>
		public void RestoreFolder()
		{
			//Effacement du contrôle
			if(currentControl != null)
			{
				this.panelAction.Controls.Remove(currentControl);
				currentControl.Dispose();
				currentControl = null;
			}
			//Restauration du contenu du fichier dans le dossier sélectionné
			selectedFolder.CopyFrom(copyFolder);
			rs.SetFolder(selectedFolder, false, this.progress);
			updated = false;
			RefreshWorkFlow();
		}

		/// <summary>Sauvegarde des modifications de jointures</summary>
		public void SaveData()
		{
			//Effacement du contrôle
			if(currentControl != null)
			{
				this.panelAction.Controls.Remove(currentControl);
				currentControl.Dispose();
				currentControl = null;
			}
			//Enregistrement des dossiers dans le fichier
			rs.SaveData(this.progress);
			// Only rs.SaveData is called here; the folder file is not rewritten.
			updated = false;
			RefreshWorkFlow();
		}

		/// <summary>Restauration des modifications de jointures</summary>
		public void RestoreData()
		{
			//Effacement du contrôle
			if(currentControl != null)
			{
				this.panelAction.Controls.Remove(currentControl);
				currentControl.Dispose();
				currentControl = null;
			}
			//Restauration du contenu du fichier dans le dossier sélectionné
			rs.SetFolder(selectedFolder, true, this.progress);
			currentOpenBS = rs.OpenBS;
			rs.Import(false, this.progress);
			updated = false;
			RefreshWorkFlow();
		}

		/// <summary>Aller à la page de sélection du format cible</summary>
		public void GotoFoldersNew()
		{
			// Reloads newFolder from the exchange file with the same arguments as the startup
			// load. LoadListFolders needs it to be non-null.
			this.newFolder = rs.LoadFolder(true, this.currentFolderFile, true, this.progress);

			if (this.LoadListFolders())
			{
				this.currentPage = EnumPage.FoldersNew;
				this.Display();
			}
		}

		/// <summary>Aller à la page sélection du dossier</summary>
		public void GotoSelectedFolder()
		{
			// Does nothing when no folder is selected.
			if(selectedFolder != null)
			{
				currentPage = EnumPage.FolderDetails;
				this.Display();
			}
		}

		/// <summary>Aller à la page sélection du dossier</summary>
		public void GotoFoldersList()
		{
			// Because LoadListFolders always returns true, this always shows the folder list.
			if (this.LoadListFolders())
			{
				currentPage = EnumPage.FoldersList;
				this.Display();
			}
		}

		#region Evenement menu
		/// <summary>Evénement clic du bouton de sélection de dossier</summary>
		private void select_Click(object sender, System.EventArgs e)
		{
			this.ClearErrors();

			// CheckUpdated runs before the page changes, so pending edits on the page being left
			// are offered for saving.
			this.CheckUpdated();
			if (this.LoadListFolders())
			{
				this.currentPage = EnumPage.FoldersList;
			}
			this.Display();
		}
		/// <summary>Evénement clic du bouton de détail du dossier</summary>
		private void dossier_Click(object sender, System.EventArgs e)
		{
			this.ClearErrors();
			this.CheckUpdated();
			// Without a selected folder the page stays the same, and Display reloads the current
			// control.
			if(selectedFolder != null)
				currentPage = EnumPage.FolderDetails;
			this.Display();
			}
		/// <summary>Evénement clic du bouton de paramétrage du format d'échange</summary>
		private void format_Click(object sender, System.EventArgs e)
		{
			this.ClearErrors();
			this.CheckUpdated();
			if(selectedFolder != null)
				currentPage = EnumPage.FormatParams;
			this.Display();
		}
		/// <summary>Evénement clic du bouton de jointures de journaux</summary>
		private void jointuresJournal_Click(object sender, System.EventArgs e)
		{
			// These handlers do not clear errors themselves. Import(true) clears them only when it
			// actually imports, so after a cached import the old messages stay.
			this.CheckUpdated();
			if(selectedFolder != null && this.Import(true))
				currentPage = EnumPage.JointsJournals;
			this.Display();
		}
		/// <summary>Evénement clic du bouton de jointures de comptes</summary>
		private void jointuresCompte_Click(object sender, System.EventArgs e)
		{
			this.CheckUpdated();
			if(selectedFolder != null && this.Import(true))
				currentPage = EnumPage.JointsAccounts;
			this.Display();
		}
		/// <summary>Evénement clic du bouton de visualisation des écritures</summary>
		private void detailEcritures_Click(object sender, System.EventArgs e)
		{
			this.CheckUpdated();
			// Display runs whatever the outcome; the page changes only when a folder is selected
			// and the import succeeds.
			if(selectedFolder != null && this.Import(true))
                currentPage = EnumPage.EntriesDetail;
				this.Display();
			}
		/// <summary>Evénement clic du bouton d'exportation</summary>
		private void go_Click(object sender, System.EventArgs e)
		{
			this.CheckUpdated();
			// Import failure sends the user back to FormatParams. After a successful import the
			// errors are cleared and CheckForExport decides: pass leads to Go, fail leads to
			// JointsAccounts so joints can be corrected.
			if(selectedFolder != null)
			{
				if(this.Import(true))
				{
					this.rs.Errors.Clear();
					this.rs.OpenBS.Errors.Clear();
					if(this.CheckForExport(true))
						currentPage = EnumPage.Go;
					else
						currentPage = EnumPage.JointsAccounts;
				}
				else
					currentPage = EnumPage.FormatParams;
			}
			this.Display();
		}
		/// <summary>Evénement clic du bouton précédent</summary>
		private void previous_Click(object sender, System.EventArgs e)
		{
			// Click and DoubleClick on each navigation button both call the same method.
			this.Previous();
		}
		/// <summary>Evénement clic du bouton suivant</summary>
		private void next_Click(object sender, System.EventArgs e)
		{
			this.Next();
		}
		/// <summary>Evénement double clic du bouton suivant</summary>
		private void next_DoubleClick(object sender, System.EventArgs e)
		{
			this.Next();
		}
		/// <summary>Evénement double clic du bouton précédent</summary>
		private void previous_DoubleClick(object sender, System.EventArgs e)
		{
			this.Previous();
		}
		#endregion

		#region Evenements onglets
		/// <summary>Evénement sélection d'un onglet</summary>
		private void helpErrors_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Records whether the selection really changed, so that the Click that follows can
			// tell a tab switch from a click on the current tab.
			if(this.selectedIndex != this.helpErrors.SelectedIndex)
			{
				this.selectedIndexChanged = true;
				this.selectedIndex = helpErrors.SelectedIndex;
			}
			else
				this.selectedIndexChanged = false;
		}

		/// <summary>Evénement clic souris du tableau des onglets</summary>
		private void helpErrors_Click(object sender, System.EventArgs e)
		{
			// Clicks are ignored while the splitter is locked by ShowHelp. The threshold is Height
			// - Panel2MinSize - SplitterWidth, which is 390 with the layout values 415, 23 and 2.
			// Clicking the current tab at distance 400 opens to 207, half of 415, and clicking it
			// at 207 collapses to 415. After a tab switch the panel is only opened, never
			// collapsed.
			if(this.splitHelpErrors.IsSplitterFixed == false)
			{
				if(this.selectedIndexChanged == false)
				{
					if(this.splitHelpErrors.SplitterDistance >= this.splitHelpErrors.Height - this.splitHelpErrors.Panel2MinSize - this.splitHelpErrors.SplitterWidth)
						this.splitHelpErrors.SplitterDistance = this.splitHelpErrors.Size.Height / 2;//Contenant aide/erreurs en taille minimum
					else
						this.splitHelpErrors.SplitterDistance = this.splitHelpErrors.Height;//Contenant aide/erreurs en taille maximum
				}
				else
				{
					if(this.splitHelpErrors.SplitterDistance >= this.splitHelpErrors.Height - this.splitHelpErrors.Panel2MinSize - this.splitHelpErrors.SplitterWidth)
						this.splitHelpErrors.SplitterDistance = this.splitHelpErrors.Size.Height / 2;//Contenant aide/erreurs en taille minimum
				}
				this.selectedIndexChanged = false;
			}
		}
		#endregion

		#region Dispose & Component Designer
		/// <summary>Destructeur de la classe</summary>
		protected override void Dispose(bool disposing)
		{
			// On disposing the components container is released; base.Dispose disposes the child
			// controls.
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Méthode nécessaire au Concepteur. 
		/// Ne pas modifier le contenu de cette méthode avec l'éditeur de code.</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.panelAction = new System.Windows.Forms.Panel();
			this.splitHelpErrors = new System.Windows.Forms.SplitContainer();
			this.helpErrors = new System.Windows.Forms.TabControl();
			this.helpTab = new System.Windows.Forms.TabPage();
			this.helpRTF = new System.Windows.Forms.RichTextBox();
			this.errorsTab = new System.Windows.Forms.TabPage();
			this.errors = new System.Windows.Forms.DataGridView();
			this.warningsTab = new System.Windows.Forms.TabPage();
			this.warnings = new System.Windows.Forms.DataGridView();
			this.workFlow = new PRIVIVAN.Navigator.Controls.NavigatorPanel();
			this.workFlowEntriesDetails = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.workFlowAccountsJoints = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.workFlowShape3 = new PRIVIVAN.Navigator.Controls.NavigatorShape();
			this.workFlowShape2 = new PRIVIVAN.Navigator.Controls.NavigatorShape();
			this.workFlowShape1 = new PRIVIVAN.Navigator.Controls.NavigatorShape();
			this.workFlowJournalsJoints = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.workFlowFolderParams = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.workFlowExport = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.workFlowSelectFolder = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.workFlowFormatParams = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.navigationBarPrevious = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.navigationBarNext = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.navigationBar = new PRIVIVAN.Navigator.Controls.NavigatorPanel();
			this.navigationBarTitle = new PRIVIVAN.Navigator.Controls.NavigatorButton();
			this.status = new System.Windows.Forms.StatusStrip();
			this.statusProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.statusDo = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusInfo = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusVersion = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitHelpErrors.Panel1.SuspendLayout();
			this.splitHelpErrors.Panel2.SuspendLayout();
			this.splitHelpErrors.SuspendLayout();
			this.helpErrors.SuspendLayout();
			this.helpTab.SuspendLayout();
			this.errorsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errors)).BeginInit();
			this.warningsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.warnings)).BeginInit();
			this.workFlow.SuspendLayout();
			this.navigationBar.SuspendLayout();
			this.status.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelAction
			// 
			this.panelAction.BackColor = System.Drawing.Color.White;
			this.panelAction.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelAction.Location = new System.Drawing.Point(0, 0);
			this.panelAction.Margin = new System.Windows.Forms.Padding(0);
			this.panelAction.Name = "panelAction";
			this.panelAction.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.panelAction.Size = new System.Drawing.Size(794, 306);
			this.panelAction.TabIndex = 0;
			// 
			// splitHelpErrors
			// 
			this.splitHelpErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitHelpErrors.BackColor = System.Drawing.Color.White;
			this.splitHelpErrors.Location = new System.Drawing.Point(-1, 128);
			this.splitHelpErrors.Name = "splitHelpErrors";
			this.splitHelpErrors.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitHelpErrors.Panel1
			// 
			this.splitHelpErrors.Panel1.Controls.Add(this.panelAction);
			this.splitHelpErrors.Panel1MinSize = 32;
			// 
			// splitHelpErrors.Panel2
			// 
			this.splitHelpErrors.Panel2.Controls.Add(this.helpErrors);
			this.splitHelpErrors.Panel2MinSize = 23;
			this.splitHelpErrors.Size = new System.Drawing.Size(794, 415);
			this.splitHelpErrors.SplitterDistance = 306;
			this.splitHelpErrors.SplitterWidth = 2;
			this.splitHelpErrors.TabIndex = 6;
			// 
			// helpErrors
			// 
			this.helpErrors.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.helpErrors.Controls.Add(this.helpTab);
			this.helpErrors.Controls.Add(this.errorsTab);
			this.helpErrors.Controls.Add(this.warningsTab);
			this.helpErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpErrors.HotTrack = true;
			this.helpErrors.Location = new System.Drawing.Point(0, 0);
			this.helpErrors.Margin = new System.Windows.Forms.Padding(0);
			this.helpErrors.Name = "helpErrors";
			this.helpErrors.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.helpErrors.SelectedIndex = 0;
			this.helpErrors.Size = new System.Drawing.Size(794, 107);
			this.helpErrors.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			this.helpErrors.TabIndex = 0;
			this.helpErrors.TabStop = false;
			this.helpErrors.SelectedIndexChanged += new System.EventHandler(this.helpErrors_SelectedIndexChanged);
			// 
			// helpTab
			// 
			this.helpTab.BackColor = System.Drawing.SystemColors.Info;
			this.helpTab.Controls.Add(this.helpRTF);
			this.helpTab.Location = new System.Drawing.Point(4, 4);
			this.helpTab.Margin = new System.Windows.Forms.Padding(0);
			this.helpTab.Name = "helpTab";
			this.helpTab.Size = new System.Drawing.Size(786, 81);
			this.helpTab.TabIndex = 0;
			this.helpTab.Text = "Aide";
			// 
			// helpRTF
			// 
			this.helpRTF.BackColor = System.Drawing.Color.White;
			this.helpRTF.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.helpRTF.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpRTF.Location = new System.Drawing.Point(0, 0);
			this.helpRTF.Margin = new System.Windows.Forms.Padding(0);
			this.helpRTF.Name = "helpRTF";
			this.helpRTF.ReadOnly = true;
			this.helpRTF.Size = new System.Drawing.Size(786, 81);
			this.helpRTF.TabIndex = 0;
			this.helpRTF.TabStop = false;
			this.helpRTF.Text = resources.GetString("helpRTF.Text");
			// 
			// errorsTab
			// 
			this.errorsTab.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.errorsTab.Controls.Add(this.errors);
			this.errorsTab.Location = new System.Drawing.Point(4, 4);
			this.errorsTab.Margin = new System.Windows.Forms.Padding(0);
			this.errorsTab.Name = "errorsTab";
			this.errorsTab.Size = new System.Drawing.Size(786, 81);
			this.errorsTab.TabIndex = 1;
			this.errorsTab.Text = "Erreurs";
			// 
			// errors
			// 
			this.errors.AllowUserToAddRows = false;
			this.errors.AllowUserToDeleteRows = false;
			this.errors.AllowUserToResizeRows = false;
			this.errors.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.errors.BackgroundColor = System.Drawing.Color.White;
			this.errors.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.errors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.errors.Location = new System.Drawing.Point(0, 0);
			this.errors.MultiSelect = false;
			this.errors.Name = "errors";
			this.errors.ReadOnly = true;
			this.errors.Size = new System.Drawing.Size(786, 81);
			this.errors.TabIndex = 0;
			this.errors.TabStop = false;
			// 
			// warningsTab
			// 
			this.warningsTab.Controls.Add(this.warnings);
			this.warningsTab.Location = new System.Drawing.Point(4, 4);
			this.warningsTab.Name = "warningsTab";
			this.warningsTab.Size = new System.Drawing.Size(786, 81);
			this.warningsTab.TabIndex = 2;
			this.warningsTab.Text = "Avertissements";
			this.warningsTab.UseVisualStyleBackColor = true;
			// 
			// warnings
			// 
			this.warnings.AllowUserToAddRows = false;
			this.warnings.AllowUserToDeleteRows = false;
			this.warnings.AllowUserToResizeRows = false;
			this.warnings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.warnings.BackgroundColor = System.Drawing.Color.White;
			this.warnings.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.warnings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.warnings.Location = new System.Drawing.Point(0, 0);
			this.warnings.MultiSelect = false;
			this.warnings.Name = "warnings";
			this.warnings.ReadOnly = true;
			this.warnings.Size = new System.Drawing.Size(786, 81);
			this.warnings.TabIndex = 1;
			this.warnings.TabStop = false;
			// 
			// workFlow
			// 
			this.workFlow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.workFlow.BackColor = System.Drawing.Color.Black;
			this.workFlow.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A80R100G100B100;
			this.workFlow.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.workFlow.BackgroundPainterInfo.BorderSize = 0;
			this.workFlow.BackgroundPainterInfo.Color1 = System.Drawing.Color.White;
			this.workFlow.BackgroundPainterInfo.Color2 = System.Drawing.Color.WhiteSmoke;
			this.workFlow.BackgroundPainterInfo.Enable = true;
			this.workFlow.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlow.BackgroundPainterInfo.Margin = 0;
			this.workFlow.BackgroundPainterInfo.Rounding = 1;
			this.workFlow.BackgroundPainterInfo.Shadow = false;
			this.workFlow.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlow.BackgroundPainterInfo.ShadowOffset = 5;
			this.workFlow.BackgroundPainterInfo.ShadowWeight = 3;
			this.workFlow.Controls.Add(this.workFlowEntriesDetails);
			this.workFlow.Controls.Add(this.workFlowAccountsJoints);
			this.workFlow.Controls.Add(this.workFlowShape3);
			this.workFlow.Controls.Add(this.workFlowShape2);
			this.workFlow.Controls.Add(this.workFlowShape1);
			this.workFlow.Controls.Add(this.workFlowJournalsJoints);
			this.workFlow.Controls.Add(this.workFlowFolderParams);
			this.workFlow.Controls.Add(this.workFlowExport);
			this.workFlow.Controls.Add(this.workFlowSelectFolder);
			this.workFlow.Controls.Add(this.workFlowFormatParams);
			this.workFlow.Location = new System.Drawing.Point(-1, -2);
			this.workFlow.Name = "workFlow";
			this.workFlow.Padding = new System.Windows.Forms.Padding(1);
			this.workFlow.Painter = null;
			this.workFlow.Size = new System.Drawing.Size(794, 101);
			this.workFlow.TabIndex = 0;
			// 
			// workFlowEntriesDetails
			// 
			this.workFlowEntriesDetails.BackColor = System.Drawing.Color.Transparent;
			this.workFlowEntriesDetails.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.workFlowEntriesDetails.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowEntriesDetails.BackgroundPainterInfo.BorderSize = 1;
			this.workFlowEntriesDetails.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.workFlowEntriesDetails.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.workFlowEntriesDetails.BackgroundPainterInfo.Enable = true;
			this.workFlowEntriesDetails.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlowEntriesDetails.BackgroundPainterInfo.Margin = 3;
			this.workFlowEntriesDetails.BackgroundPainterInfo.Rounding = 5;
			this.workFlowEntriesDetails.BackgroundPainterInfo.Shadow = true;
			this.workFlowEntriesDetails.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowEntriesDetails.BackgroundPainterInfo.ShadowOffset = 2;
			this.workFlowEntriesDetails.BackgroundPainterInfo.ShadowWeight = 2;
			this.workFlowEntriesDetails.BringToFrontEffect.Enable = false;
			this.workFlowEntriesDetails.ButtonPainterInfo.Bitmap = null;
			this.workFlowEntriesDetails.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.workFlowEntriesDetails.ButtonPainterInfo.Icon = null;
			this.workFlowEntriesDetails.ButtonPainterInfo.ImageList = null;
			this.workFlowEntriesDetails.ButtonPainterInfo.ImageListIndex = 0;
			this.workFlowEntriesDetails.ButtonPainterInfo.Margin = 5;
			this.workFlowEntriesDetails.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowEntriesDetails.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.workFlowEntriesDetails.ButtonPainterInfo.Title = "";
			this.workFlowEntriesDetails.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowEntriesDetails.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.workFlowEntriesDetails.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.workFlowEntriesDetails.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.workFlowEntriesDetails.ButtonPainterInfo.TitleShadow = false;
			this.workFlowEntriesDetails.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowEntriesDetails.FocusEffect.Enable = true;
			this.workFlowEntriesDetails.FocusEffect.FocusColor = System.Drawing.Color.DimGray;
			this.workFlowEntriesDetails.FocusEffect.FocusMargin = 6;
			this.workFlowEntriesDetails.HoverEffect.Enable = true;
			this.workFlowEntriesDetails.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.workFlowEntriesDetails.HoverEffect.HoverLuminosity = 105;
			this.workFlowEntriesDetails.Location = new System.Drawing.Point(525, 5);
			this.workFlowEntriesDetails.Margin = new System.Windows.Forms.Padding(1);
			this.workFlowEntriesDetails.MoveResizeEffect.EnableMove = false;
			this.workFlowEntriesDetails.MoveResizeEffect.EnableResize = false;
			this.workFlowEntriesDetails.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowEntriesDetails.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowEntriesDetails.Name = "workFlowEntriesDetails";
			this.workFlowEntriesDetails.Padding = new System.Windows.Forms.Padding(8);
			this.workFlowEntriesDetails.Painter = null;
			this.workFlowEntriesDetails.Size = new System.Drawing.Size(108, 90);
			this.workFlowEntriesDetails.TabIndex = 10;
			this.workFlowEntriesDetails.Click += new System.EventHandler(this.detailEcritures_Click);
			// 
			// workFlowAccountsJoints
			// 
			this.workFlowAccountsJoints.BackColor = System.Drawing.Color.Transparent;
			this.workFlowAccountsJoints.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.workFlowAccountsJoints.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowAccountsJoints.BackgroundPainterInfo.BorderSize = 1;
			this.workFlowAccountsJoints.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.workFlowAccountsJoints.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.workFlowAccountsJoints.BackgroundPainterInfo.Enable = true;
			this.workFlowAccountsJoints.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlowAccountsJoints.BackgroundPainterInfo.Margin = 3;
			this.workFlowAccountsJoints.BackgroundPainterInfo.Rounding = 5;
			this.workFlowAccountsJoints.BackgroundPainterInfo.Shadow = true;
			this.workFlowAccountsJoints.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowAccountsJoints.BackgroundPainterInfo.ShadowOffset = 2;
			this.workFlowAccountsJoints.BackgroundPainterInfo.ShadowWeight = 2;
			this.workFlowAccountsJoints.BringToFrontEffect.Enable = false;
			this.workFlowAccountsJoints.ButtonPainterInfo.Bitmap = null;
			this.workFlowAccountsJoints.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.workFlowAccountsJoints.ButtonPainterInfo.Icon = null;
			this.workFlowAccountsJoints.ButtonPainterInfo.ImageList = null;
			this.workFlowAccountsJoints.ButtonPainterInfo.ImageListIndex = 0;
			this.workFlowAccountsJoints.ButtonPainterInfo.Margin = 5;
			this.workFlowAccountsJoints.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowAccountsJoints.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.workFlowAccountsJoints.ButtonPainterInfo.Title = "";
			this.workFlowAccountsJoints.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowAccountsJoints.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.workFlowAccountsJoints.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.workFlowAccountsJoints.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.workFlowAccountsJoints.ButtonPainterInfo.TitleShadow = false;
			this.workFlowAccountsJoints.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowAccountsJoints.FocusEffect.Enable = true;
			this.workFlowAccountsJoints.FocusEffect.FocusColor = System.Drawing.Color.DimGray;
			this.workFlowAccountsJoints.FocusEffect.FocusMargin = 6;
			this.workFlowAccountsJoints.HoverEffect.Enable = true;
			this.workFlowAccountsJoints.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.workFlowAccountsJoints.HoverEffect.HoverLuminosity = 105;
			this.workFlowAccountsJoints.Location = new System.Drawing.Point(416, 50);
			this.workFlowAccountsJoints.Margin = new System.Windows.Forms.Padding(1);
			this.workFlowAccountsJoints.MoveResizeEffect.EnableMove = false;
			this.workFlowAccountsJoints.MoveResizeEffect.EnableResize = false;
			this.workFlowAccountsJoints.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowAccountsJoints.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowAccountsJoints.Name = "workFlowAccountsJoints";
			this.workFlowAccountsJoints.Padding = new System.Windows.Forms.Padding(8);
			this.workFlowAccountsJoints.Painter = null;
			this.workFlowAccountsJoints.Size = new System.Drawing.Size(107, 45);
			this.workFlowAccountsJoints.TabIndex = 7;
			this.workFlowAccountsJoints.Click += new System.EventHandler(this.jointuresCompte_Click);
			// 
			// workFlowShape3
			// 
			this.workFlowShape3.BringToFrontEffect.Enable = false;
			this.workFlowShape3.FocusEffect.Enable = false;
			this.workFlowShape3.FocusEffect.FocusColor = System.Drawing.Color.Black;
			this.workFlowShape3.FocusEffect.FocusMargin = 1;
			this.workFlowShape3.HoverEffect.Enable = false;
			this.workFlowShape3.HoverEffect.HoverBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
			this.workFlowShape3.HoverEffect.HoverLuminosity = 80;
			this.workFlowShape3.Location = new System.Drawing.Point(128, 35);
			this.workFlowShape3.MoveResizeEffect.EnableMove = false;
			this.workFlowShape3.MoveResizeEffect.EnableResize = false;
			this.workFlowShape3.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowShape3.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowShape3.Name = "workFlowShape3";
			this.workFlowShape3.Painter = null;
			this.workFlowShape3.ShapePainterInfo.Begin = PRIVIVAN.Navigator.Utils.ShapeKind.LineStart;
			this.workFlowShape3.ShapePainterInfo.Color = System.Drawing.Color.DimGray;
			this.workFlowShape3.ShapePainterInfo.End = PRIVIVAN.Navigator.Utils.ShapeKind.ArrowEnd;
			this.workFlowShape3.ShapePainterInfo.Shadow = true;
			this.workFlowShape3.ShapePainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowShape3.ShapePainterInfo.ShadowOffset = 2;
			this.workFlowShape3.ShapePainterInfo.ShadowWeight = 2;
			this.workFlowShape3.ShapePainterInfo.Type = PRIVIVAN.Navigator.Utils.ShapeType.Plain;
			this.workFlowShape3.ShapePainterInfo.Weight = 5;
			this.workFlowShape3.Size = new System.Drawing.Size(30, 32);
			this.workFlowShape3.TabIndex = 1;
			this.workFlowShape3.TabStop = false;
			// 
			// workFlowShape2
			// 
			this.workFlowShape2.BringToFrontEffect.Enable = false;
			this.workFlowShape2.FocusEffect.Enable = false;
			this.workFlowShape2.FocusEffect.FocusColor = System.Drawing.Color.Black;
			this.workFlowShape2.FocusEffect.FocusMargin = 1;
			this.workFlowShape2.HoverEffect.Enable = false;
			this.workFlowShape2.HoverEffect.HoverBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
			this.workFlowShape2.HoverEffect.HoverLuminosity = 80;
			this.workFlowShape2.Location = new System.Drawing.Point(639, 35);
			this.workFlowShape2.MoveResizeEffect.EnableMove = false;
			this.workFlowShape2.MoveResizeEffect.EnableResize = false;
			this.workFlowShape2.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowShape2.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowShape2.Name = "workFlowShape2";
			this.workFlowShape2.Painter = null;
			this.workFlowShape2.ShapePainterInfo.Begin = PRIVIVAN.Navigator.Utils.ShapeKind.LineStart;
			this.workFlowShape2.ShapePainterInfo.Color = System.Drawing.Color.DimGray;
			this.workFlowShape2.ShapePainterInfo.End = PRIVIVAN.Navigator.Utils.ShapeKind.ArrowEnd;
			this.workFlowShape2.ShapePainterInfo.Shadow = true;
			this.workFlowShape2.ShapePainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowShape2.ShapePainterInfo.ShadowOffset = 2;
			this.workFlowShape2.ShapePainterInfo.ShadowWeight = 2;
			this.workFlowShape2.ShapePainterInfo.Type = PRIVIVAN.Navigator.Utils.ShapeType.Plain;
			this.workFlowShape2.ShapePainterInfo.Weight = 5;
			this.workFlowShape2.Size = new System.Drawing.Size(30, 32);
			this.workFlowShape2.TabIndex = 8;
			this.workFlowShape2.TabStop = false;
			// 
			// workFlowShape1
			// 
			this.workFlowShape1.BringToFrontEffect.Enable = false;
			this.workFlowShape1.FocusEffect.Enable = false;
			this.workFlowShape1.FocusEffect.FocusColor = System.Drawing.Color.Black;
			this.workFlowShape1.FocusEffect.FocusMargin = 1;
			this.workFlowShape1.HoverEffect.Enable = false;
			this.workFlowShape1.HoverEffect.HoverBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
			this.workFlowShape1.HoverEffect.HoverLuminosity = 80;
			this.workFlowShape1.Location = new System.Drawing.Point(384, 35);
			this.workFlowShape1.MoveResizeEffect.EnableMove = false;
			this.workFlowShape1.MoveResizeEffect.EnableResize = false;
			this.workFlowShape1.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowShape1.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowShape1.Name = "workFlowShape1";
			this.workFlowShape1.Painter = null;
			this.workFlowShape1.ShapePainterInfo.Begin = PRIVIVAN.Navigator.Utils.ShapeKind.LineStart;
			this.workFlowShape1.ShapePainterInfo.Color = System.Drawing.Color.DimGray;
			this.workFlowShape1.ShapePainterInfo.End = PRIVIVAN.Navigator.Utils.ShapeKind.ArrowEnd;
			this.workFlowShape1.ShapePainterInfo.Shadow = true;
			this.workFlowShape1.ShapePainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowShape1.ShapePainterInfo.ShadowOffset = 2;
			this.workFlowShape1.ShapePainterInfo.ShadowWeight = 2;
			this.workFlowShape1.ShapePainterInfo.Type = PRIVIVAN.Navigator.Utils.ShapeType.Plain;
			this.workFlowShape1.ShapePainterInfo.Weight = 5;
			this.workFlowShape1.Size = new System.Drawing.Size(30, 32);
			this.workFlowShape1.TabIndex = 5;
			this.workFlowShape1.TabStop = false;
			// 
			// workFlowJournalsJoints
			// 
			this.workFlowJournalsJoints.BackColor = System.Drawing.Color.Transparent;
			this.workFlowJournalsJoints.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.workFlowJournalsJoints.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowJournalsJoints.BackgroundPainterInfo.BorderSize = 1;
			this.workFlowJournalsJoints.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.workFlowJournalsJoints.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.workFlowJournalsJoints.BackgroundPainterInfo.Enable = true;
			this.workFlowJournalsJoints.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlowJournalsJoints.BackgroundPainterInfo.Margin = 3;
			this.workFlowJournalsJoints.BackgroundPainterInfo.Rounding = 5;
			this.workFlowJournalsJoints.BackgroundPainterInfo.Shadow = true;
			this.workFlowJournalsJoints.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowJournalsJoints.BackgroundPainterInfo.ShadowOffset = 2;
			this.workFlowJournalsJoints.BackgroundPainterInfo.ShadowWeight = 2;
			this.workFlowJournalsJoints.BringToFrontEffect.Enable = false;
			this.workFlowJournalsJoints.ButtonPainterInfo.Bitmap = null;
			this.workFlowJournalsJoints.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.workFlowJournalsJoints.ButtonPainterInfo.Icon = null;
			this.workFlowJournalsJoints.ButtonPainterInfo.ImageList = null;
			this.workFlowJournalsJoints.ButtonPainterInfo.ImageListIndex = 0;
			this.workFlowJournalsJoints.ButtonPainterInfo.Margin = 5;
			this.workFlowJournalsJoints.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowJournalsJoints.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.workFlowJournalsJoints.ButtonPainterInfo.Title = "";
			this.workFlowJournalsJoints.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowJournalsJoints.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.workFlowJournalsJoints.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.workFlowJournalsJoints.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.workFlowJournalsJoints.ButtonPainterInfo.TitleShadow = false;
			this.workFlowJournalsJoints.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowJournalsJoints.FocusEffect.Enable = true;
			this.workFlowJournalsJoints.FocusEffect.FocusColor = System.Drawing.Color.DimGray;
			this.workFlowJournalsJoints.FocusEffect.FocusMargin = 6;
			this.workFlowJournalsJoints.HoverEffect.Enable = true;
			this.workFlowJournalsJoints.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.workFlowJournalsJoints.HoverEffect.HoverLuminosity = 105;
			this.workFlowJournalsJoints.Location = new System.Drawing.Point(416, 5);
            this.workFlowJournalsJoints.Margin = new System.Windows.Forms.Padding(1);
			this.workFlowJournalsJoints.MoveResizeEffect.EnableMove = false;
			this.workFlowJournalsJoints.MoveResizeEffect.EnableResize = false;
			this.workFlowJournalsJoints.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowJournalsJoints.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowJournalsJoints.Name = "workFlowJournalsJoints";
			this.workFlowJournalsJoints.Padding = new System.Windows.Forms.Padding(8);
			this.workFlowJournalsJoints.Painter = null;
			this.workFlowJournalsJoints.Size = new System.Drawing.Size(107, 45);
			this.workFlowJournalsJoints.TabIndex = 6;
			this.workFlowJournalsJoints.Click += new System.EventHandler(this.jointuresJournal_Click);
			// 
			// workFlowFolderParams
			// 
			this.workFlowFolderParams.BackColor = System.Drawing.Color.Transparent;
			this.workFlowFolderParams.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.workFlowFolderParams.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowFolderParams.BackgroundPainterInfo.BorderSize = 1;
			this.workFlowFolderParams.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.workFlowFolderParams.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.workFlowFolderParams.BackgroundPainterInfo.Enable = true;
			this.workFlowFolderParams.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlowFolderParams.BackgroundPainterInfo.Margin = 3;
			this.workFlowFolderParams.BackgroundPainterInfo.Rounding = 5;
			this.workFlowFolderParams.BackgroundPainterInfo.Shadow = true;
			this.workFlowFolderParams.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowFolderParams.BackgroundPainterInfo.ShadowOffset = 2;
			this.workFlowFolderParams.BackgroundPainterInfo.ShadowWeight = 2;
			this.workFlowFolderParams.BringToFrontEffect.Enable = false;
			this.workFlowFolderParams.ButtonPainterInfo.Bitmap = null;
			this.workFlowFolderParams.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.workFlowFolderParams.ButtonPainterInfo.Icon = null;
			this.workFlowFolderParams.ButtonPainterInfo.ImageList = null;
			this.workFlowFolderParams.ButtonPainterInfo.ImageListIndex = 0;
			this.workFlowFolderParams.ButtonPainterInfo.Margin = 5;
			this.workFlowFolderParams.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowFolderParams.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.workFlowFolderParams.ButtonPainterInfo.Title = "";
			this.workFlowFolderParams.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowFolderParams.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.workFlowFolderParams.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.workFlowFolderParams.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.workFlowFolderParams.ButtonPainterInfo.TitleShadow = false;
			this.workFlowFolderParams.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowFolderParams.FocusEffect.Enable = true;
			this.workFlowFolderParams.FocusEffect.FocusColor = System.Drawing.Color.DimGray;
			this.workFlowFolderParams.FocusEffect.FocusMargin = 6;
			this.workFlowFolderParams.HoverEffect.Enable = true;
			this.workFlowFolderParams.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.workFlowFolderParams.HoverEffect.HoverLuminosity = 105;
			this.workFlowFolderParams.Location = new System.Drawing.Point(160, 5);
            this.workFlowFolderParams.Margin = new System.Windows.Forms.Padding(1);
			this.workFlowFolderParams.MoveResizeEffect.EnableMove = false;
			this.workFlowFolderParams.MoveResizeEffect.EnableResize = false;
			this.workFlowFolderParams.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowFolderParams.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowFolderParams.Name = "workFlowFolderParams";
			this.workFlowFolderParams.Padding = new System.Windows.Forms.Padding(8);
			this.workFlowFolderParams.Painter = null;
			this.workFlowFolderParams.Size = new System.Drawing.Size(108, 90);
			this.workFlowFolderParams.TabIndex = 2;
			this.workFlowFolderParams.Click += new System.EventHandler(this.dossier_Click);
			// 
			// workFlowExport
			// 
			this.workFlowExport.BackColor = System.Drawing.Color.Transparent;
			this.workFlowExport.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.workFlowExport.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowExport.BackgroundPainterInfo.BorderSize = 1;
			this.workFlowExport.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.workFlowExport.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.workFlowExport.BackgroundPainterInfo.Enable = true;
			this.workFlowExport.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlowExport.BackgroundPainterInfo.Margin = 3;
			this.workFlowExport.BackgroundPainterInfo.Rounding = 5;
			this.workFlowExport.BackgroundPainterInfo.Shadow = true;
			this.workFlowExport.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowExport.BackgroundPainterInfo.ShadowOffset = 2;
			this.workFlowExport.BackgroundPainterInfo.ShadowWeight = 2;
			this.workFlowExport.BringToFrontEffect.Enable = false;
			this.workFlowExport.ButtonPainterInfo.Bitmap = null;
			this.workFlowExport.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.workFlowExport.ButtonPainterInfo.Icon = null;
			this.workFlowExport.ButtonPainterInfo.ImageList = null;
			this.workFlowExport.ButtonPainterInfo.ImageListIndex = 0;
			this.workFlowExport.ButtonPainterInfo.Margin = 5;
			this.workFlowExport.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowExport.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.workFlowExport.ButtonPainterInfo.Title = "";
			this.workFlowExport.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowExport.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.workFlowExport.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.workFlowExport.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.workFlowExport.ButtonPainterInfo.TitleShadow = false;
			this.workFlowExport.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowExport.FocusEffect.Enable = true;
			this.workFlowExport.FocusEffect.FocusColor = System.Drawing.Color.DimGray;
			this.workFlowExport.FocusEffect.FocusMargin = 6;
			this.workFlowExport.HoverEffect.Enable = true;
			this.workFlowExport.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.workFlowExport.HoverEffect.HoverLuminosity = 105;
			this.workFlowExport.Location = new System.Drawing.Point(673, 5);
			this.workFlowExport.MoveResizeEffect.EnableMove = false;
			this.workFlowExport.MoveResizeEffect.EnableResize = false;
			this.workFlowExport.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowExport.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowExport.Name = "workFlowExport";
			this.workFlowExport.Padding = new System.Windows.Forms.Padding(8);
			this.workFlowExport.Painter = null;
			this.workFlowExport.Size = new System.Drawing.Size(108, 90);
			this.workFlowExport.TabIndex = 9;
			this.workFlowExport.Click += new System.EventHandler(this.go_Click);
			// 
			// workFlowSelectFolder
			// 
			this.workFlowSelectFolder.BackColor = System.Drawing.Color.Transparent;
			this.workFlowSelectFolder.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.workFlowSelectFolder.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowSelectFolder.BackgroundPainterInfo.BorderSize = 1;
			this.workFlowSelectFolder.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.workFlowSelectFolder.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.workFlowSelectFolder.BackgroundPainterInfo.Enable = true;
			this.workFlowSelectFolder.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlowSelectFolder.BackgroundPainterInfo.Margin = 3;
			this.workFlowSelectFolder.BackgroundPainterInfo.Rounding = 5;
			this.workFlowSelectFolder.BackgroundPainterInfo.Shadow = true;
			this.workFlowSelectFolder.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowSelectFolder.BackgroundPainterInfo.ShadowOffset = 2;
			this.workFlowSelectFolder.BackgroundPainterInfo.ShadowWeight = 2;
			this.workFlowSelectFolder.BringToFrontEffect.Enable = false;
			this.workFlowSelectFolder.ButtonPainterInfo.Bitmap = null;
			this.workFlowSelectFolder.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.workFlowSelectFolder.ButtonPainterInfo.Icon = null;
			this.workFlowSelectFolder.ButtonPainterInfo.ImageList = null;
			this.workFlowSelectFolder.ButtonPainterInfo.ImageListIndex = 0;
			this.workFlowSelectFolder.ButtonPainterInfo.Margin = 5;
			this.workFlowSelectFolder.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowSelectFolder.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.workFlowSelectFolder.ButtonPainterInfo.Title = "";
			this.workFlowSelectFolder.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowSelectFolder.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.workFlowSelectFolder.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.workFlowSelectFolder.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.workFlowSelectFolder.ButtonPainterInfo.TitleShadow = false;
			this.workFlowSelectFolder.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowSelectFolder.FocusEffect.Enable = true;
			this.workFlowSelectFolder.FocusEffect.FocusColor = System.Drawing.Color.DimGray;
			this.workFlowSelectFolder.FocusEffect.FocusMargin = 6;
			this.workFlowSelectFolder.HoverEffect.Enable = true;
			this.workFlowSelectFolder.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.workFlowSelectFolder.HoverEffect.HoverLuminosity = 105;
			this.workFlowSelectFolder.Location = new System.Drawing.Point(14, 5);
            this.workFlowSelectFolder.Margin = new System.Windows.Forms.Padding(1);
			this.workFlowSelectFolder.MoveResizeEffect.EnableMove = false;
			this.workFlowSelectFolder.MoveResizeEffect.EnableResize = false;
			this.workFlowSelectFolder.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowSelectFolder.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowSelectFolder.Name = "workFlowSelectFolder";
			this.workFlowSelectFolder.Padding = new System.Windows.Forms.Padding(8);
			this.workFlowSelectFolder.Painter = null;
			this.workFlowSelectFolder.Size = new System.Drawing.Size(108, 90);
			this.workFlowSelectFolder.TabIndex = 0;
			this.workFlowSelectFolder.Click += new System.EventHandler(this.select_Click);
			// 
			// workFlowFormatParams
			// 
			this.workFlowFormatParams.BackColor = System.Drawing.Color.Transparent;
			this.workFlowFormatParams.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.workFlowFormatParams.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowFormatParams.BackgroundPainterInfo.BorderSize = 1;
			this.workFlowFormatParams.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.workFlowFormatParams.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.workFlowFormatParams.BackgroundPainterInfo.Enable = true;
			this.workFlowFormatParams.BackgroundPainterInfo.GradientDirection = 90;
			this.workFlowFormatParams.BackgroundPainterInfo.Margin = 3;
			this.workFlowFormatParams.BackgroundPainterInfo.Rounding = 5;
			this.workFlowFormatParams.BackgroundPainterInfo.Shadow = true;
			this.workFlowFormatParams.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowFormatParams.BackgroundPainterInfo.ShadowOffset = 2;
			this.workFlowFormatParams.BackgroundPainterInfo.ShadowWeight = 2;
			this.workFlowFormatParams.BringToFrontEffect.Enable = false;
			this.workFlowFormatParams.ButtonPainterInfo.Bitmap = null;
			this.workFlowFormatParams.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.workFlowFormatParams.ButtonPainterInfo.Icon = null;
			this.workFlowFormatParams.ButtonPainterInfo.ImageList = null;
			this.workFlowFormatParams.ButtonPainterInfo.ImageListIndex = 0;
			this.workFlowFormatParams.ButtonPainterInfo.Margin = 5;
			this.workFlowFormatParams.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowFormatParams.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.workFlowFormatParams.ButtonPainterInfo.Title = "";
			this.workFlowFormatParams.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.workFlowFormatParams.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.workFlowFormatParams.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.workFlowFormatParams.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.workFlowFormatParams.ButtonPainterInfo.TitleShadow = false;
			this.workFlowFormatParams.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.workFlowFormatParams.FocusEffect.Enable = true;
			this.workFlowFormatParams.FocusEffect.FocusColor = System.Drawing.Color.DimGray;
			this.workFlowFormatParams.FocusEffect.FocusMargin = 6;
			this.workFlowFormatParams.HoverEffect.Enable = true;
			this.workFlowFormatParams.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.workFlowFormatParams.HoverEffect.HoverLuminosity = 105;
			this.workFlowFormatParams.Location = new System.Drawing.Point(270, 5);
            this.workFlowFormatParams.Margin = new System.Windows.Forms.Padding(1);
			this.workFlowFormatParams.MoveResizeEffect.EnableMove = false;
			this.workFlowFormatParams.MoveResizeEffect.EnableResize = false;
			this.workFlowFormatParams.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.workFlowFormatParams.MoveResizeEffect.ResizeMargin = 1;
			this.workFlowFormatParams.Name = "workFlowFormatParams";
			this.workFlowFormatParams.Padding = new System.Windows.Forms.Padding(8);
			this.workFlowFormatParams.Painter = null;
			this.workFlowFormatParams.Size = new System.Drawing.Size(108, 90);
			this.workFlowFormatParams.TabIndex = 4;
			this.workFlowFormatParams.Click += new System.EventHandler(this.format_Click);
			// 
			// navigationBarPrevious
			// 
			this.navigationBarPrevious.BackColor = System.Drawing.Color.Transparent;
			this.navigationBarPrevious.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.navigationBarPrevious.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarPrevious.BackgroundPainterInfo.BorderSize = 1;
			this.navigationBarPrevious.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.navigationBarPrevious.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.navigationBarPrevious.BackgroundPainterInfo.Enable = true;
			this.navigationBarPrevious.BackgroundPainterInfo.GradientDirection = 90;
			this.navigationBarPrevious.BackgroundPainterInfo.Margin = 0;
			this.navigationBarPrevious.BackgroundPainterInfo.Rounding = 5;
			this.navigationBarPrevious.BackgroundPainterInfo.Shadow = false;
			this.navigationBarPrevious.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarPrevious.BackgroundPainterInfo.ShadowOffset = 5;
			this.navigationBarPrevious.BackgroundPainterInfo.ShadowWeight = 3;
			this.navigationBarPrevious.BringToFrontEffect.Enable = false;
			this.navigationBarPrevious.ButtonPainterInfo.Bitmap = null;
			this.navigationBarPrevious.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.navigationBarPrevious.ButtonPainterInfo.Icon = null;
			this.navigationBarPrevious.ButtonPainterInfo.ImageList = null;
			this.navigationBarPrevious.ButtonPainterInfo.ImageListIndex = 0;
			this.navigationBarPrevious.ButtonPainterInfo.Margin = 2;
			this.navigationBarPrevious.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.navigationBarPrevious.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.navigationBarPrevious.ButtonPainterInfo.Title = "<";
			this.navigationBarPrevious.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.navigationBarPrevious.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.navigationBarPrevious.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.navigationBarPrevious.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.navigationBarPrevious.ButtonPainterInfo.TitleShadow = false;
			this.navigationBarPrevious.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarPrevious.FocusEffect.Enable = false;
			this.navigationBarPrevious.FocusEffect.FocusColor = System.Drawing.Color.Black;
			this.navigationBarPrevious.FocusEffect.FocusMargin = 1;
			this.navigationBarPrevious.HoverEffect.Enable = true;
			this.navigationBarPrevious.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.navigationBarPrevious.HoverEffect.HoverLuminosity = 105;
			this.navigationBarPrevious.Location = new System.Drawing.Point(4, 4);
			this.navigationBarPrevious.MoveResizeEffect.EnableMove = false;
			this.navigationBarPrevious.MoveResizeEffect.EnableResize = false;
			this.navigationBarPrevious.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.navigationBarPrevious.MoveResizeEffect.ResizeMargin = 1;
			this.navigationBarPrevious.Name = "navigationBarPrevious";
			this.navigationBarPrevious.Padding = new System.Windows.Forms.Padding(5);
			this.navigationBarPrevious.Painter = null;
			this.navigationBarPrevious.Size = new System.Drawing.Size(26, 23);
			this.navigationBarPrevious.TabIndex = 0;
			this.navigationBarPrevious.TabStop = false;
			this.navigationBarPrevious.DoubleClick += new System.EventHandler(this.previous_DoubleClick);
			this.navigationBarPrevious.Click += new System.EventHandler(this.previous_Click);
			// 
			// navigationBarNext
			// 
			this.navigationBarNext.BackColor = System.Drawing.Color.Transparent;
			this.navigationBarNext.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.navigationBarNext.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarNext.BackgroundPainterInfo.BorderSize = 1;
			this.navigationBarNext.BackgroundPainterInfo.Color1 = System.Drawing.Color.Gainsboro;
			this.navigationBarNext.BackgroundPainterInfo.Color2 = System.Drawing.Color.Snow;
			this.navigationBarNext.BackgroundPainterInfo.Enable = true;
			this.navigationBarNext.BackgroundPainterInfo.GradientDirection = 90;
			this.navigationBarNext.BackgroundPainterInfo.Margin = 0;
			this.navigationBarNext.BackgroundPainterInfo.Rounding = 5;
			this.navigationBarNext.BackgroundPainterInfo.Shadow = false;
			this.navigationBarNext.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarNext.BackgroundPainterInfo.ShadowOffset = 5;
			this.navigationBarNext.BackgroundPainterInfo.ShadowWeight = 3;
			this.navigationBarNext.BringToFrontEffect.Enable = false;
			this.navigationBarNext.ButtonPainterInfo.Bitmap = null;
			this.navigationBarNext.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.navigationBarNext.ButtonPainterInfo.Icon = null;
			this.navigationBarNext.ButtonPainterInfo.ImageList = null;
			this.navigationBarNext.ButtonPainterInfo.ImageListIndex = 0;
			this.navigationBarNext.ButtonPainterInfo.Margin = 2;
			this.navigationBarNext.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.navigationBarNext.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.navigationBarNext.ButtonPainterInfo.Title = ">";
			this.navigationBarNext.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.navigationBarNext.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.navigationBarNext.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.navigationBarNext.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.navigationBarNext.ButtonPainterInfo.TitleShadow = false;
			this.navigationBarNext.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarNext.FocusEffect.Enable = false;
			this.navigationBarNext.FocusEffect.FocusColor = System.Drawing.Color.Black;
			this.navigationBarNext.FocusEffect.FocusMargin = 1;
			this.navigationBarNext.HoverEffect.Enable = true;
			this.navigationBarNext.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.navigationBarNext.HoverEffect.HoverLuminosity = 105;
			this.navigationBarNext.Location = new System.Drawing.Point(35, 4);
			this.navigationBarNext.MoveResizeEffect.EnableMove = false;
			this.navigationBarNext.MoveResizeEffect.EnableResize = false;
			this.navigationBarNext.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.navigationBarNext.MoveResizeEffect.ResizeMargin = 1;
			this.navigationBarNext.Name = "navigationBarNext";
			this.navigationBarNext.Padding = new System.Windows.Forms.Padding(5);
			this.navigationBarNext.Painter = null;
			this.navigationBarNext.Size = new System.Drawing.Size(26, 23);
			this.navigationBarNext.TabIndex = 1;
			this.navigationBarNext.TabStop = false;
			this.navigationBarNext.DoubleClick += new System.EventHandler(this.next_DoubleClick);
			this.navigationBarNext.Click += new System.EventHandler(this.next_Click);
			// 
			// navigationBar
			// 
			this.navigationBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.navigationBar.BackColor = System.Drawing.Color.Transparent;
			this.navigationBar.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A80R100G100B100;
			this.navigationBar.BackgroundPainterInfo.BorderColor = System.Drawing.Color.Gainsboro;
			this.navigationBar.BackgroundPainterInfo.BorderSize = 3;
			this.navigationBar.BackgroundPainterInfo.Color1 = System.Drawing.Color.FromArgb(230, 230, 230);
			this.navigationBar.BackgroundPainterInfo.Color2 = System.Drawing.Color.White;
			this.navigationBar.BackgroundPainterInfo.Enable = true;
			this.navigationBar.BackgroundPainterInfo.GradientDirection = 90;
			this.navigationBar.BackgroundPainterInfo.Margin = -1;
			this.navigationBar.BackgroundPainterInfo.Rounding = 1;
			this.navigationBar.BackgroundPainterInfo.Shadow = false;
			this.navigationBar.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBar.BackgroundPainterInfo.ShadowOffset = 5;
			this.navigationBar.BackgroundPainterInfo.ShadowWeight = 3;
			this.navigationBar.Controls.Add(this.navigationBarTitle);
			this.navigationBar.Controls.Add(this.navigationBarPrevious);
			this.navigationBar.Controls.Add(this.navigationBarNext);
			this.navigationBar.Location = new System.Drawing.Point(-1, 97);
			this.navigationBar.Name = "navigationBar";
			this.navigationBar.Painter = null;
			this.navigationBar.Size = new System.Drawing.Size(794, 31);
			this.navigationBar.TabIndex = 1;
			// 
			// navigationBarTitle
			// 
			this.navigationBarTitle.BackColor = System.Drawing.Color.Transparent;
			this.navigationBarTitle.BackgroundPainterInfo.BlendFactor = PRIVIVAN.Navigator.Utils.BlendFactor.A100R100G100B100;
			this.navigationBarTitle.BackgroundPainterInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.navigationBarTitle.BackgroundPainterInfo.BorderSize = 0;
			this.navigationBarTitle.BackgroundPainterInfo.Color1 = System.Drawing.Color.Crimson;
			this.navigationBarTitle.BackgroundPainterInfo.Color2 = System.Drawing.Color.WhiteSmoke;
			this.navigationBarTitle.BackgroundPainterInfo.Enable = false;
			this.navigationBarTitle.BackgroundPainterInfo.GradientDirection = 90;
			this.navigationBarTitle.BackgroundPainterInfo.Margin = 0;
			this.navigationBarTitle.BackgroundPainterInfo.Rounding = 1;
			this.navigationBarTitle.BackgroundPainterInfo.Shadow = false;
			this.navigationBarTitle.BackgroundPainterInfo.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarTitle.BackgroundPainterInfo.ShadowOffset = 5;
			this.navigationBarTitle.BackgroundPainterInfo.ShadowWeight = 3;
			this.navigationBarTitle.BringToFrontEffect.Enable = false;
			this.navigationBarTitle.ButtonPainterInfo.Bitmap = null;
			this.navigationBarTitle.ButtonPainterInfo.BitmapTransKey = System.Drawing.Color.Transparent;
			this.navigationBarTitle.ButtonPainterInfo.Icon = null;
			this.navigationBarTitle.ButtonPainterInfo.ImageList = null;
			this.navigationBarTitle.ButtonPainterInfo.ImageListIndex = 0;
			this.navigationBarTitle.ButtonPainterInfo.Margin = 0;
			this.navigationBarTitle.ButtonPainterInfo.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.navigationBarTitle.ButtonPainterInfo.PictureSize = new System.Drawing.Size(0, 0);
			this.navigationBarTitle.ButtonPainterInfo.Title = "";
			this.navigationBarTitle.ButtonPainterInfo.TitleAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.navigationBarTitle.ButtonPainterInfo.TitleColor = System.Drawing.Color.Black;
			this.navigationBarTitle.ButtonPainterInfo.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.navigationBarTitle.ButtonPainterInfo.TitlePictureRelation = System.Windows.Forms.TextImageRelation.Overlay;
			this.navigationBarTitle.ButtonPainterInfo.TitleShadow = false;
			this.navigationBarTitle.ButtonPainterInfo.TitleShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.navigationBarTitle.FocusEffect.Enable = false;
			this.navigationBarTitle.FocusEffect.FocusColor = System.Drawing.Color.Black;
			this.navigationBarTitle.FocusEffect.FocusMargin = 1;
			this.navigationBarTitle.HoverEffect.Enable = true;
			this.navigationBarTitle.HoverEffect.HoverBackgroundColor = System.Drawing.Color.Transparent;
			this.navigationBarTitle.HoverEffect.HoverLuminosity = 80;
			this.navigationBarTitle.Location = new System.Drawing.Point(74, 5);
			this.navigationBarTitle.MoveResizeEffect.EnableMove = false;
			this.navigationBarTitle.MoveResizeEffect.EnableResize = false;
			this.navigationBarTitle.MoveResizeEffect.ResizeColor = System.Drawing.Color.Black;
			this.navigationBarTitle.MoveResizeEffect.ResizeMargin = 1;
			this.navigationBarTitle.Name = "navigationBarTitle";
			this.navigationBarTitle.Padding = new System.Windows.Forms.Padding(1);
			this.navigationBarTitle.Painter = null;
			this.navigationBarTitle.Size = new System.Drawing.Size(515, 23);
			this.navigationBarTitle.TabIndex = 2;
			this.navigationBarTitle.TabStop = false;
			// 
			// status
			// 
			this.status.BackColor = System.Drawing.SystemColors.Control;
			this.status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusProgress,
            this.statusDo,
            this.statusInfo,
            this.statusVersion});
			this.status.Location = new System.Drawing.Point(0, 542);
			this.status.Name = "status";
			this.status.Size = new System.Drawing.Size(792, 25);
			this.status.TabIndex = 2;
			this.status.Text = "statusStrip1";
			// 
			// statusProgress
			// 
			this.statusProgress.Name = "statusProgress";
			this.statusProgress.Size = new System.Drawing.Size(100, 19);
			// 
			// statusDo
			// 
			this.statusDo.AutoSize = false;
			this.statusDo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.statusDo.Name = "statusDo";
			this.statusDo.Size = new System.Drawing.Size(300, 20);
			this.statusDo.Text = "Text";
			this.statusDo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// statusInfo
			// 
			this.statusInfo.AutoSize = false;
			this.statusInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statusInfo.Name = "statusInfo";
			this.statusInfo.Size = new System.Drawing.Size(300, 20);
			this.statusInfo.Text = "Text";
			this.statusInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// statusVersion
			// 
			this.statusVersion.Name = "statusVersion";
			this.statusVersion.Size = new System.Drawing.Size(42, 20);
			this.statusVersion.Text = "V0.1b0";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(792, 567);
			this.Controls.Add(this.status);
			this.Controls.Add(this.navigationBar);
			this.Controls.Add(this.splitHelpErrors);
			this.Controls.Add(this.workFlow);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.MinimumSize = new System.Drawing.Size(800, 300);
			this.Name = "MainForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.splitHelpErrors.Panel1.ResumeLayout(false);
			this.splitHelpErrors.Panel2.ResumeLayout(false);
			this.splitHelpErrors.ResumeLayout(false);
			this.helpErrors.ResumeLayout(false);
			this.helpTab.ResumeLayout(false);
			this.errorsTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errors)).EndInit();
			this.warningsTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.warnings)).EndInit();
			this.workFlow.ResumeLayout(false);
			this.navigationBar.ResumeLayout(false);
			this.status.ResumeLayout(false);
			this.status.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
