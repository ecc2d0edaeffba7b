/*
 * A user control that edits the format parameters of the folder selected in the main form, for
 * either its first or its second format. The constructor builds three editable grids whose hidden
 * first column holds the parameter object of each row. Load picks the parameter object, enables or
 * shows controls according to the format's capabilities in mainForm.CurrentFormats, binds the
 * numeric boxes and fills the grids. The check-box and grid handlers then write each change
 * straight into formatParam, and each handler ends in UpdateMainForm, which flags the main form as
 * modified and recomputes which controls are enabled.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using BelvoTia;
using BelvoTia.OpenBSBase;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSResources;

#endregion

namespace TeltaVia
{
	public partial class CtrlFormatParam : UserControl
	{
		/// <summary>
		/// Key into mainForm.CurrentFormats for the format being edited. Load sets it from the
		/// folder's Format1Guid or Format2Guid.
		/// </summary>
		private Guid formatGuid = Guid.Empty;
		/// <summary>
		/// When true, Load edits the folder's second format (Format2Guid, Format2Params) instead of
		/// its first.
		/// </summary>
		private bool format2;
		private MainForm mainForm;
		/// <summary>
		/// The selected folder's parameter object. The handlers write into it directly, and it is
		/// assigned only in Load when a folder is selected.
		/// </summary>
		private FormatRSParams formatParam;
		private bool busy;
		/// <summary>
		/// Given by the caller and read only in Load, where it chooses between the title and help
		/// branches.
		/// </summary>
		private bool destination;

		public CtrlFormatParam(MainForm main, bool format2, bool destination)
		{
			InitializeComponent();
			mainForm = main;
			this.format2 = format2;
			this.destination = destination;

			// Lists every EnumDecimalSeparators value. Load binds SelectedItem to the import or
			// the export separator property.
			decimalSeparator.DataSource = Enum.GetValues(typeof(EnumDecimalSeparators));

			// création listes modifiables pour les types de comptes et journaux
			journalType.ColumnCount = 0;
			// EditOnEnter opens the editor as soon as a cell gets focus. The new-row line that
			// AllowUserToAddRows provides is how users add entries: JournalTypeChangeValue gives
			// such a row its JournalParams.
			journalType.EditMode = DataGridViewEditMode.EditOnEnter;
			journalType.AllowUserToAddRows = true;
			journalType.Name = "JP1";
			journalType.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
			journalType.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
			journalType.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			journalType.GridColor = SystemColors.ActiveBorder;
			journalType.RowHeadersVisible = false;
			journalType.MultiSelect = false;
			// Because the combo's values are EnumJournalTypes and ValueType matches, the Type cell
			// holds the enum itself, which JournalTypeChangeValue casts directly.
			DataGridViewComboBoxColumn comboColumn1 = new DataGridViewComboBoxColumn();
			comboColumn1.ValueType = typeof(EnumJournalTypes);
			comboColumn1.DataSource = Enum.GetValues(typeof(EnumJournalTypes));
			// Layout the handlers rely on by index: 0 is the hidden JournalParams object, 1 the
			// root code, 2 the type. Reordering these columns breaks the Cells[0], Cells[1] and
			// Cells[2] accesses.
			journalType.Columns.Add("RefObj", "RefObj");
			journalType.Columns.Add("Code1", "Racine");
			journalType.Columns.Add(comboColumn1);
			journalType.Columns[0].Name = "RefObj";
			journalType.Columns[0].Visible = false;
			journalType.Columns[1].Name = "Racine";
			journalType.Columns[2].Name = "Type";
			journalType.DefaultCellStyle.SelectionBackColor = mainForm.BackgroundGridSelectedCellColor;
			journalType.DefaultCellStyle.SelectionForeColor = mainForm.ForegroundGridSelectedCellColor;

			// Same layout as the journal grid: hidden AccountParams object, root code, then an
			// EnumAccountTypes combo.
			accountType.ColumnCount = 0;
			accountType.EditMode = DataGridViewEditMode.EditOnEnter;
			accountType.AllowUserToAddRows = true;
			accountType.Name = "AP1";
			accountType.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
			accountType.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
			accountType.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			accountType.GridColor = SystemColors.ActiveBorder;
			accountType.RowHeadersVisible = false;
			accountType.MultiSelect = false;
			DataGridViewComboBoxColumn comboColumn2 = new DataGridViewComboBoxColumn();
			comboColumn2.ValueType = typeof(EnumAccountTypes);
			comboColumn2.DataSource = Enum.GetValues(typeof(EnumAccountTypes));
			accountType.Columns.Add("RefObj", "RefObj");
			accountType.Columns.Add("Code1", "Racine");
			accountType.Columns.Add(comboColumn2);
			accountType.Columns[0].Name = "RefObj";
			accountType.Columns[0].Visible = false;
			accountType.Columns[1].Name = "Racine";
			accountType.Columns[2].Name = "Type";
			accountType.DefaultCellStyle.SelectionBackColor = mainForm.BackgroundGridSelectedCellColor;
			accountType.DefaultCellStyle.SelectionForeColor = mainForm.ForegroundGridSelectedCellColor;

			// Three plain text columns: 0 is the hidden Centralizator, 1 "Collectif" holds its
			// OpenBS value, 2 "Racine" holds its Format value.
			auxCollGrid.ColumnCount = 3;
			auxCollGrid.EditMode = DataGridViewEditMode.EditOnEnter;
			auxCollGrid.AllowUserToAddRows = true;
			auxCollGrid.Name = "C1";
			auxCollGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
			auxCollGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
			auxCollGrid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			auxCollGrid.GridColor = SystemColors.ActiveBorder;
			auxCollGrid.RowHeadersVisible = false;
			auxCollGrid.MultiSelect = false;
			auxCollGrid.Columns[0].Name = "RefObj";
			auxCollGrid.Columns[0].Visible = false;
			auxCollGrid.Columns[1].Name = "Collectif";
			auxCollGrid.Columns[2].Name = "Racine";
			auxCollGrid.DefaultCellStyle.SelectionBackColor = mainForm.BackgroundGridSelectedCellColor;
			auxCollGrid.DefaultCellStyle.SelectionForeColor = mainForm.ForegroundGridSelectedCellColor;

			// Load rebuilds the whole control from the folder each time it runs.
			this.Load += new EventHandler(this.CtrlFormatParam_Load);
		}

		private void CtrlFormatParam_Load(object sender, EventArgs e)
		{
			// The main form's title and navigation buttons are set before the folder is read.
			mainForm.CopyFolder();
			mainForm.SetTitle("Paramètres");
			mainForm.EnablePrevious();
			mainForm.EnableNext();

			// Rows and bindings are cleared first, so a repeated load does not duplicate rows. It
			// also avoids adding a second binding to a property that is already bound, which
			// WinForms rejects with an exception.
			journalType.Rows.Clear();
			accountType.Rows.Clear();
			auxCollGrid.Rows.Clear();

			journalLength.DataBindings.Clear();
			generalLength.DataBindings.Clear();
			auxiliaryLength.DataBindings.Clear();
			profitCenterLength.DataBindings.Clear();
			decimalNumber.DataBindings.Clear();
			fixedGeneral.DataBindings.Clear();
			fixedAuxiliary.DataBindings.Clear();
			capitalLetters.DataBindings.Clear();
			ascii.DataBindings.Clear();
			fixedProfitCenter.DataBindings.Clear();
			decimalSeparator.DataBindings.Clear();

			if (mainForm.SelectedFolder != null)
			{
				// format2 decides which of the folder's two formats, and its parameters, this
				// control edits.
				if (format2)
				{
					formatGuid = mainForm.SelectedFolder.FolderInfo.Format2Guid;
					formatParam = mainForm.SelectedFolder.Format2Params;
				}
				else
				{
					formatGuid = mainForm.SelectedFolder.FolderInfo.Format1Guid;
					formatParam = mainForm.SelectedFolder.Format1Params;
				}

				if (mainForm.CurrentFormats != null)
				{
					if (destination) // premier booléen indique que c'est le format source ou non
					{
						mainForm.SetTitle("Paramétrage " + mainForm.CurrentFormats[formatGuid].FormatName);
						mainForm.LoadHelp(true, "Help" + mainForm.CurrentFormats[formatGuid].FormatHelpName + ".rtf");
					}
					else
					{
						mainForm.SetTitle("Paramétrage " + mainForm.CurrentFormats[formatGuid].FormatName);
						mainForm.LoadHelp(true, "Help" + mainForm.CurrentFormats[formatGuid].FormatHelpName + ".rtf");
					}

					// Each capability flag of the selected format decides whether the matching
					// control can be used.
					fixedGeneral.Enabled = mainForm.CurrentFormats[formatGuid].FixedGeneral;

					// auxiliary.Checked still holds its value from before this load. If setting it
					// from formatParam below changes it, auxiliary_CheckedChanged runs
					// UpdateMainForm, which recomputes these Enabled states.
					if (mainForm.CurrentFormats[formatGuid].Auxiliary)
					{
						auxiliary.Enabled = true;
						auxiliaryLength.Enabled = auxiliary.Checked;
						auxiliaryLengthLabel.Enabled = auxiliary.Checked;
						fixedAuxiliary.Enabled = mainForm.CurrentFormats[formatGuid].FixedAuxiliary & auxiliary.Checked;
					}
					else
					{
						// If the box was checked, clearing it runs auxiliary_CheckedChanged, which
						// writes false into formatParam.Auxiliary before that flag is copied back
						// below.
						auxiliary.Enabled = false;
						auxiliary.Checked = false;
						auxiliaryLength.Enabled = false;
						auxiliaryLengthLabel.Enabled = false;
						fixedAuxiliary.Enabled = false;
						fixedAuxiliary.Checked = false;
					}

					if (mainForm.CurrentFormats[formatGuid].Centralizator)
					{
						centralizator.Enabled = true;
					}
					else
					{
						centralizator.Enabled = false;	
					}
					// The profit-center controls are disabled and their group hidden whatever the
					// format says.
					profitCenterLength.Enabled = false;
					profitCenterLengthLabel.Enabled = false;
					fixedProfitCenter.Enabled = false;

					// The group holds both the auxiliary and centralizator options, so it is shown
					// when the format supports either one.
					if (mainForm.CurrentFormats[formatGuid].Auxiliary || mainForm.CurrentFormats[formatGuid].Centralizator)
					{
						AuxCollGroupBox.Show();
					}
					else
					{
						AuxCollGroupBox.Hide();			
					}
					AnalyticGroupBox.Hide();

					if (mainForm.CurrentFormats[formatGuid].DecimalSeparator)
					{
						decimalSeparator.Enabled = true;
					}
					else
					{
						decimalSeparator.Enabled = false;
					}
				}
		
				// The range comes from the selected format's limits. NumericUpDown clamps its
				// Value when Minimum or Maximum moves past it. Each Value is written on change, not
				// on validation: under Mono a click on the arrows does not focus the box.
				journalLength.DataBindings.Add("Value", formatParam, "JournalCodeLength", false, DataSourceUpdateMode.OnPropertyChanged);
				// The journal, general and decimal ranges come straight from the format's limits.
				journalLength.Minimum = mainForm.CurrentFormats[formatGuid].JournalCodeSizeMin;
				journalLength.Maximum = mainForm.CurrentFormats[formatGuid].JournalCodeSizeMax;

				generalLength.DataBindings.Add("Value", formatParam, "GeneralLength", false, DataSourceUpdateMode.OnPropertyChanged);
				generalLength.Minimum = mainForm.CurrentFormats[formatGuid].AccountSizeMin;
				generalLength.Maximum = mainForm.CurrentFormats[formatGuid].AccountSizeMax;

				auxiliaryLength.DataBindings.Add("Value", formatParam, "AuxiliaryLength", false, DataSourceUpdateMode.OnPropertyChanged);
				auxiliaryLength.Minimum = mainForm.CurrentFormats[formatGuid].AuxiliarySizeMin;
				// The lower bound is raised to 4 even when the format allows less. For example, a
				// format minimum of 2 gives Minimum 4, and a stored length of 3 becomes 4 in the
				// box.
				if (auxiliaryLength.Minimum < 4) auxiliaryLength.Minimum = 4;
				auxiliaryLength.Maximum = mainForm.CurrentFormats[formatGuid].AuxiliarySizeMax;

				profitCenterLength.DataBindings.Add("Value", formatParam, "ProfitCenterAxisLength", false, DataSourceUpdateMode.OnPropertyChanged);
				profitCenterLength.Minimum = mainForm.CurrentFormats[formatGuid].ProfitCenterAxisSizeMin;
				if (profitCenterLength.Minimum < 4) profitCenterLength.Minimum = 4;
				profitCenterLength.Maximum = mainForm.CurrentFormats[formatGuid].ProfitCenterAxisSizeMax;

				decimalNumber.DataBindings.Add("Value", formatParam, "DecimalNumber", false, DataSourceUpdateMode.OnPropertyChanged);
				decimalNumber.Minimum = mainForm.CurrentFormats[formatGuid].DecimalNumberMin;
				decimalNumber.Maximum = mainForm.CurrentFormats[formatGuid].DecimalNumberMax;

				// Format1To2 chooses which separator property is edited (export or import) and the
				// wording of the propagation check box. This binding uses the default update mode,
				// so it writes back on validation.
				if (mainForm.SelectedFolder.Format1To2)
				{
					decimalSeparator.DataBindings.Add("SelectedItem", formatParam, "DecimalSeparatorExport");
                    useJournalsAccountsParameters.Text = Resource.useJournalsAccountsParameters;
				}
				else
				{
					decimalSeparator.DataBindings.Add("SelectedItem", formatParam, "DecimalSeparatorImport");
                    useJournalsAccountsParameters.Text = Resource.useJournalsAccountsParametersAlways;
				}

				// Only these two check boxes are bound. The others are copied by hand below
				// because their handlers enforce exclusive pairs and write several flags at once.
				fixedAuxiliary.DataBindings.Add("Checked", formatParam, "FixedAuxiliary");

				fixedProfitCenter.DataBindings.Add("Checked", formatParam, "FixedProfitCenterAxis");

				// These values are read before any box is set, because the handlers overwrite
				// them. For example, with Centralizator true stored and the auxiliary box left
				// checked from a previous load, setting auxiliary.Checked to false runs
				// auxiliary_CheckedChanged, which writes the old unchecked centralizator state
				// into formatParam.Centralizator. The saved copy restores it.
				bool savedCentralizator = formatParam.Centralizator;
				bool savedAscii = formatParam.Ascii;
				bool savedTrimAccount = formatParam.TrimAccount;
				auxiliary.Checked = formatParam.Auxiliary;
				centralizator.Checked = savedCentralizator;
				fixedGeneral.Checked = formatParam.FixedGeneral;
				capitalLetters.Checked = formatParam.CapitalLetters;
				ascii.Checked = savedAscii;
				trimAccount.Checked = savedTrimAccount;
				useJournalsAccountsParameters.Checked = formatParam.UseJournalsAccountsParameters;

				// Each pair is set as complements, and the pair handlers only touch the other box
				// when both are equal, so exactly one box of each pair ends up checked.
				cutPurposeRight.Checked = formatParam.CutPurposeRight;
				cutPurposeLeft.Checked = !formatParam.CutPurposeRight;

				cutVoucherRight.Checked = formatParam.CutVoucherRight;
				cutVoucherLeft.Checked = !formatParam.CutVoucherRight;

				// ici vider et charger les tableau Journaux et Comptes
				if (formatParam != null && formatParam.JournalsParams != null)
				{
					// The hidden cell holds the same JournalParams instance that the list holds,
					// so later edits change the list entry in place.
					for (int i = 0; i < formatParam.JournalsParams.Count; i++)
					{
						object[] values =
						{
							formatParam.JournalsParams[i],
							formatParam.JournalsParams[i].Key,
							formatParam.JournalsParams[i].Value
						};

						// The row is filled before it is added, so no CellValueChanged is raised: Mono
						// raises one per value of Rows.Add(values), while the row's other cells are still
						// empty, and JournalTypeChangeValue then removes the row as cleared.
						DataGridViewRow row = new DataGridViewRow();
						row.CreateCells(journalType, values);
						journalType.Rows.Add(row);
					}
					// Sorting by the root column is harmless, because each row carries its own
					// object rather than a list index.
					journalType.Sort(journalType.Columns[1], ListSortDirection.Ascending);
				}

				if (formatParam != null && formatParam.AccountsParams != null)
				{
					for (int i = 0; i < formatParam.AccountsParams.Count; i++)
					{
						object[] values =
						{
							formatParam.AccountsParams[i],
							formatParam.AccountsParams[i].Key,
							formatParam.AccountsParams[i].Value
						};

						// Filled before adding, as for journals, so no CellValueChanged can remove
						// the row while it is still partly empty.
						DataGridViewRow row = new DataGridViewRow();
						row.CreateCells(accountType, values);
						accountType.Rows.Add(row);
					}

					accountType.Sort(accountType.Columns[1], ListSortDirection.Ascending);
				}

				if (formatParam != null && formatParam.Centralizators != null)
				{
					for (int i = 0; i < formatParam.Centralizators.Count; i++)
					{
						// The row carries the Centralizator itself, then its OpenBS value under
						// "Collectif" and its Format value under "Racine".
						object[] values =
						{
							formatParam.Centralizators[i],
							formatParam.Centralizators[i].OpenBS,
							formatParam.Centralizators[i].Format
						};

						DataGridViewRow row = new DataGridViewRow();
						row.CreateCells(auxCollGrid, values);
						auxCollGrid.Rows.Add(row);
					}
					
					auxCollGrid.Sort(auxCollGrid.Columns[1], ListSortDirection.Ascending);
				}
			} // if (mainForm.SelectedFolder != null)

			// Cacher ou montrer la case à cocher Euro pour les anciennes versions selon le format
			if(mainForm.SelectedFolder != null && mainForm.CurrentFormats[formatGuid].SetEuroForOldVersionsVisibility)
			{
				// The checkbox is shown only when a folder is selected and the format asks for it.
				// Setting Checked runs its handler, which writes the same value back into
				// formatParam.
				SetEuroForOldVersionsCheckBox.Show();
				SetEuroForOldVersionsCheckBox.Checked = formatParam.SetEuroForOldVersions;
			}
			else
			{
				SetEuroForOldVersionsCheckBox.Hide();
			}

			// Setting boxes above went through handlers that call UpdateMainForm, which sets
			// Updated to true. It is reset so that loading alone does not count as an edit.
			mainForm.Updated = false;
		}
 
		/// <summary>
		/// Keeps formatParam.JournalsParams in step with the edited row. A row with a non-empty
		/// root is created or updated, and a row whose root is cleared is removed from both the
		/// list and the grid.
		/// </summary>
		private void JournalTypeChangeValue(object sender, DataGridViewCellEventArgs e)
		{
			UpdateMainForm(null, null);
			if (journalType.Rows[e.RowIndex].Cells[1].Value != null)
			{
				// Trims the root code. For example, "  VT " is stored as "VT", and blank text such
				// as "   " becomes null, which sends the row to the removal branch.
				String journalCode = journalType.Rows[e.RowIndex].Cells[1].Value.ToString().Trim();
				if (String.IsNullOrEmpty(journalCode))
				{
					journalType.Rows[e.RowIndex].Cells[1].Value = null;
				}
				else
				{
					journalType.Rows[e.RowIndex].Cells[1].Value = journalCode;
				}
			}

			if (journalType.Rows[e.RowIndex].Cells[1].Value != null)
			{
				JournalParams journalParam = (JournalParams)journalType.Rows[e.RowIndex].Cells[0].Value;

				if (journalParam == null)
				{
					// A row typed on the new-row line has no object yet. It starts with an empty
					// key and Inconnu and joins formatParam.JournalsParams, and the hidden cell
					// keeps a reference to that same instance for later edits.
					journalParam = new JournalParams(string.Empty, EnumJournalTypes.Inconnu);
					journalType.Rows[e.RowIndex].Cells[0].Value = journalParam;
					journalType.Rows[e.RowIndex].Cells[2].Value = journalParam.Value;
					formatParam.JournalsParams.Add(journalParam);
				}

				// Only the edited column is copied, so changing the root leaves the type unchanged
				// and the reverse.
				if (e.ColumnIndex == 1)
				{
					journalParam.Key = journalType.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
				}
				if (e.ColumnIndex == 2)
				{
					journalParam.Value = (EnumJournalTypes)journalType.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
				}
			}
			else
			{
				// A cleared row that never got an object is the unused new-row line and is left in
				// place.
				JournalParams journalParam = (JournalParams)journalType.Rows[e.RowIndex].Cells[0].Value;
			
				if (journalParam != null)
				{
					formatParam.JournalsParams.Remove(journalParam);
					journalType.Rows.Remove(journalType.Rows[e.RowIndex]);
				}
			}
		}

		/// <summary>
		/// Same scheme as JournalTypeChangeValue, applied to formatParam.AccountsParams and
		/// AccountParams.
		/// </summary>
		private void AccountTypeChangeValue(object sender, DataGridViewCellEventArgs e)
		{
			UpdateMainForm(null, null);
			if (accountType.Rows[e.RowIndex].Cells[1].Value != null)
			{
				String accountCode = accountType.Rows[e.RowIndex].Cells[1].Value.ToString().Trim();
				if (String.IsNullOrEmpty(accountCode))
				{
					accountType.Rows[e.RowIndex].Cells[1].Value = null;
				}
				else
				{
					accountType.Rows[e.RowIndex].Cells[1].Value = accountCode;
				}
			}

			if (accountType.Rows[e.RowIndex].Cells[1].Value != null)
			{
				AccountParams accountParam = (AccountParams)accountType.Rows[e.RowIndex].Cells[0].Value;

				if (accountParam == null)
				{
					// A new entry starts with an empty key and Inconnu. The hidden cell keeps the
					// same instance that is added to the list.
					accountParam = new AccountParams(string.Empty, EnumAccountTypes.Inconnu);
					accountType.Rows[e.RowIndex].Cells[0].Value = accountParam;
					accountType.Rows[e.RowIndex].Cells[2].Value = accountParam.Value;
					formatParam.AccountsParams.Add(accountParam);
				}

				if (e.ColumnIndex == 1)
				{
					accountParam.Key = accountType.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
				}
				if (e.ColumnIndex == 2)
				{
					accountParam.Value = (EnumAccountTypes)accountType.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
				}
			}
			else
			{
				AccountParams accountParam = (AccountParams)accountType.Rows[e.RowIndex].Cells[0].Value;
			
				if (accountParam != null)
				{
					formatParam.AccountsParams.Remove(accountParam);
					accountType.Rows.Remove(accountType.Rows[e.RowIndex]);
				}
			}
		}	

		/// <summary>
		/// Unlike the type grids, a row here stays while either side has text. It is removed only
		/// when both Collectif and Racine are empty.
		/// </summary>
		private void centralisatorChangeValue(object sender, DataGridViewCellEventArgs e)
		{
			UpdateMainForm(null, null);

			if (auxCollGrid.Rows[e.RowIndex].Cells[1].Value != null)
			{
				// Each side is trimmed on its own, and blank text becomes null.
				String cellText = auxCollGrid.Rows[e.RowIndex].Cells[1].Value.ToString().Trim();
				if (String.IsNullOrEmpty(cellText))
				{
					auxCollGrid.Rows[e.RowIndex].Cells[1].Value = null;
				}
				else
				{
					auxCollGrid.Rows[e.RowIndex].Cells[1].Value = cellText;
				}
			}

			if (auxCollGrid.Rows[e.RowIndex].Cells[2].Value != null)
			{
				String cellText = auxCollGrid.Rows[e.RowIndex].Cells[2].Value.ToString().Trim();
				if (String.IsNullOrEmpty(cellText))
				{
					auxCollGrid.Rows[e.RowIndex].Cells[2].Value = null;
				}
				else
				{
					auxCollGrid.Rows[e.RowIndex].Cells[2].Value = cellText;
				}
			}

			if (auxCollGrid.Rows[e.RowIndex].Cells[1].Value != null || auxCollGrid.Rows[e.RowIndex].Cells[2].Value != null)
			{
				Centralizator centralizator = (Centralizator)auxCollGrid.Rows[e.RowIndex].Cells[0].Value;

				if (centralizator == null)
				{
					// A new entry starts with both sides empty. Only the edited column is filled
					// in afterwards.
					centralizator = new Centralizator(string.Empty, string.Empty);
					auxCollGrid.Rows[e.RowIndex].Cells[0].Value = centralizator;
					formatParam.Centralizators.Add(centralizator);
				}

				if (e.ColumnIndex == 1)
				{
					// A side cleared while the other still has text is stored as an empty string,
					// not removed. For example, Collectif "401" with an empty Racine keeps an
					// entry whose Format is empty.
					if (auxCollGrid.Rows[e.RowIndex].Cells[1].Value != null)
					{
						centralizator.OpenBS = auxCollGrid.Rows[e.RowIndex].Cells[1].Value.ToString();
					}
					else
					{
						centralizator.OpenBS = string.Empty;	
					}
				}
				else if (e.ColumnIndex == 2)
				{
					if (auxCollGrid.Rows[e.RowIndex].Cells[2].Value != null)
					{
						centralizator.Format = auxCollGrid.Rows[e.RowIndex].Cells[2].Value.ToString();
					}
					else
					{
						centralizator.Format = string.Empty;
					}
				}
			}
			else
			{
				Centralizator centralizator = (Centralizator)auxCollGrid.Rows[e.RowIndex].Cells[0].Value;

				if (centralizator != null)
				{
					formatParam.Centralizators.Remove(centralizator);
					auxCollGrid.Rows.Remove(auxCollGrid.Rows[e.RowIndex]);
				}
			}
		}

		/// <summary>
		/// Recomputes which dependent controls are enabled and marks the main form as updated.
		/// While busy is set, further calls are dropped, so an event raised from inside this method
		/// cannot re-enter it.
		/// </summary>
		private void UpdateMainForm(Object sender, EventArgs e)
		{
			if (!busy)
			{
				busy = true;

				mainForm.Updated = true;

				// The collective grid stays usable while either the centralizator or the auxiliary
				// box is checked. Each property is compared before it is assigned, so only real
				// changes are written.
				if (auxCollGrid.Enabled != (centralizator.Checked | auxiliary.Checked)) auxCollGrid.Enabled = (centralizator.Checked | auxiliary.Checked);
				if (auxCollGridLabel.Enabled != (centralizator.Checked | auxiliary.Checked)) auxCollGridLabel.Enabled = (centralizator.Checked | auxiliary.Checked);
				if (auxiliaryLengthLabel.Enabled != auxiliary.Checked) auxiliaryLengthLabel.Enabled = auxiliary.Checked;
				if (auxiliaryLength.Enabled != auxiliary.Checked) auxiliaryLength.Enabled = auxiliary.Checked;
				if (fixedAuxiliary.Enabled != auxiliary.Checked) fixedAuxiliary.Enabled = auxiliary.Checked;

				// trimAccount is disabled whenever fixedGeneral is checked. Equal values mean the
				// state is the opposite of the wanted one; for example, Enabled true with Checked
				// true leads to Enabled being set to false.
				if (trimAccount.Enabled == fixedGeneral.Checked) trimAccount.Enabled = !fixedGeneral.Checked;
				// When exporting from the first format to the second, the journal and account
				// grids are greyed and locked unless the propagation box is checked.
				if (mainForm.SelectedFolder.Format1To2 && !useJournalsAccountsParameters.Checked)
				{
					journalType.Enabled = false;
					journalType.RowsDefaultCellStyle.ForeColor = SystemColors.GrayText;
					accountType.Enabled = false;
					accountType.RowsDefaultCellStyle.ForeColor = SystemColors.GrayText;
				}
				else
				{
					journalType.Enabled = true;
					journalType.RowsDefaultCellStyle.ForeColor = SystemColors.WindowText;
					accountType.Enabled = true;
					accountType.RowsDefaultCellStyle.ForeColor = SystemColors.WindowText;
				}
			
				busy = false;
			}			
		}

		/// <summary>
		/// Centralizator and auxiliary are mutually exclusive. Unchecking auxiliary runs its
		/// handler as well, so both flags are written here again from the final box states.
		/// </summary>
		private void centralizator_CheckedChanged(object sender, EventArgs e)
		{
			if (centralizator.Checked && auxiliary.Checked)
			{
				auxiliary.Checked = false;
			}
			formatParam.Auxiliary = auxiliary.Checked;
			formatParam.Centralizator = centralizator.Checked;
			UpdateMainForm(null, null);
		}

		private void auxiliary_CheckedChanged(object sender, EventArgs e)
		{
			if (auxiliary.Checked && centralizator.Checked)
			{
				centralizator.Checked = false;
			}	
			formatParam.Auxiliary = auxiliary.Checked;
			formatParam.Centralizator = centralizator.Checked;
			UpdateMainForm(null, null);
		}

		/// <summary>
		/// The left and right boxes act as a radio pair, and only CutVoucherRight is stored; left
		/// is its complement. Unchecking left while right is unchecked makes both equal, so right
		/// is checked and neither box can stay empty.
		/// </summary>
		private void cutVoucherLeft_CheckedChanged(object sender, EventArgs e)
		{
			if(cutVoucherRight.Checked == cutVoucherLeft.Checked)
			{
				cutVoucherRight.Checked = !cutVoucherLeft.Checked;
			}
			formatParam.CutVoucherRight = cutVoucherRight.Checked;
			UpdateMainForm(null, null);
		}

		private void cutVoucherRight_CheckedChanged(object sender, EventArgs e)
		{
			if(cutVoucherLeft.Checked == cutVoucherRight.Checked)
			{
				cutVoucherLeft.Checked = !cutVoucherRight.Checked;
			}
			formatParam.CutVoucherRight = cutVoucherRight.Checked;
			UpdateMainForm(null, null);
		}

		/// <summary>
		/// Same radio-pair rule for purpose truncation, stored only as CutPurposeRight.
		/// </summary>
		private void cutPurposeLeft_CheckedChanged(object sender, EventArgs e)
		{
			if(cutPurposeRight.Checked == cutPurposeLeft.Checked)
			{
				cutPurposeRight.Checked = !cutPurposeLeft.Checked;
			}
			formatParam.CutPurposeRight = cutPurposeRight.Checked;
			UpdateMainForm(null, null);
		}

		private void cutPurposeRight_CheckedChanged(object sender, EventArgs e)
		{
			if (cutPurposeLeft.Checked == cutPurposeRight.Checked)
			{
				cutPurposeLeft.Checked = !cutPurposeRight.Checked;
			}
			formatParam.CutPurposeRight = cutPurposeRight.Checked;
			UpdateMainForm(null, null);
		}

		/// <summary>
		/// Capital letters and ASCII exclude each other. Both flags are written because the other
		/// box may have just been cleared.
		/// </summary>
		private void capitalLetters_CheckedChanged(object sender, EventArgs e)
		{
			if (capitalLetters.Checked && ascii.Checked)
			{
				ascii.Checked = false;
			}
			formatParam.Ascii = ascii.Checked;
			formatParam.CapitalLetters = capitalLetters.Checked;
			UpdateMainForm(null, null);
		}

		private void ascii_CheckedChanged(object sender, EventArgs e)
		{
			if (ascii.Checked && capitalLetters.Checked)
			{
				capitalLetters.Checked = false;
			}
			formatParam.Ascii = ascii.Checked;
			formatParam.CapitalLetters = capitalLetters.Checked;
			UpdateMainForm(null, null);
		}

		private void trimAccount_CheckedChanged(object sender, EventArgs e)
		{
			formatParam.TrimAccount = trimAccount.Checked;
			UpdateMainForm(null, null);
		}

		/// <summary>
		/// Fixed-length general accounts clear trimAccount, and UpdateMainForm then disables that
		/// box.
		/// </summary>
		private void fixedGeneral_CheckedChanged(object sender, EventArgs e)
		{
			if (fixedGeneral.Checked && trimAccount.Checked)
			{
				trimAccount.Checked = false;
			}		
			formatParam.TrimAccount = trimAccount.Checked;
			formatParam.FixedGeneral = fixedGeneral.Checked;
			UpdateMainForm(null, null);
		}

		/// <summary>
		/// UpdateMainForm uses this flag to lock or unlock the journal and account grids.
		/// </summary>
		private void useJournalsAccountsParameters_CheckedChanged(object sender, EventArgs e)
		{
			formatParam.UseJournalsAccountsParameters = useJournalsAccountsParameters.Checked;
			UpdateMainForm(null, null);
		}

		/// <summary>
		/// The value is stored at once, like the other unbound check boxes.
		/// </summary>
		private void SetEuroForOldVersionsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			formatParam.SetEuroForOldVersions = SetEuroForOldVersionsCheckBox.Checked;
			UpdateMainForm(null, null);
		}
    }
}
