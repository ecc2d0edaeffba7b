/*
 * Shows the loaded document's entries as a tree of journal, month, entry, then the entry's lines
 * and a total, in either of the folder's two formats. On Load the combo is filled with the two
 * format names, and selecting index 0 raises SelectedIndexChanged, which runs LoadTree. Every
 * later change of the combo rebuilds the tree the same way. Index 0 shows entries with their own
 * journals and accounts, while index 1 maps each one through the data's joint tables to the other
 * format. Colours and fonts flag entries and lines that Format2 reports as not exportable, as well
 * as unbalanced entries and totals.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using BelvoTia.OpenBSBase;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSResources;
using BelvoTia.OpenBSBase.OBSTools;

namespace TeltaVia
{
	public class CtrlContent : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Host form that supplies the loaded data, the format catalogue, the progress bar and the
		/// wizard navigation used by this step.
		/// </summary>
		private MainForm mainForm;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox group;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ComboBox comboBox1;

		public CtrlContent(MainForm main)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			this.mainForm = main;

			// Work that needs mainForm is left to Load; mainForm is assigned first so the handler
			// can use it.
			this.Load+=new EventHandler(CtrlContent_Load);
		}

		/// <summary>
		/// Any change of selection, including the first one made at the end of CtrlContent_Load,
		/// rebuilds the whole tree.
		/// </summary>
		private void ChangeCombo(object sender, EventArgs e)
		{
			this.LoadTree();
		}

		private void CtrlContent_Load(object sender, EventArgs e)
		{
			this.mainForm.LoadHelp(true, "HelpContent.rtf");
			this.mainForm.SetTitle("Détail des écritures");
			this.mainForm.EnablePrevious();
			this.mainForm.EnableNext();

			if (this.mainForm != null && this.mainForm.CurrentOpenBS != null && this.mainForm.CurrentOpenBS.Folder != null)
			{
				string format1 = "";

				// The format 1 label prefers the folder's ProductSource; only when that is null or
				// empty is the name of the format under Format1Guid used.
				if (string.IsNullOrEmpty(this.mainForm.SelectedFolder.ProductSource))
					format1 = this.mainForm.CurrentFormats[this.mainForm.SelectedFolder.FolderInfo.Format1Guid].FormatName;
				else
					format1 = this.mainForm.SelectedFolder.ProductSource;

				string format2 = this.mainForm.CurrentFormats[this.mainForm.SelectedFolder.FolderInfo.Format2Guid].FormatName;

				// Index 0 always holds the side the data is read from and index 1 the other side;
				// LoadTree depends on this order when it treats index 1 as the mapped view.
				if (this.mainForm.CurrentOpenBS.Folder.Format1To2)
				{
					this.comboBox1.Items.Add(format1);
					this.comboBox1.Items.Add(format2);
				}
				else
				{
					this.comboBox1.Items.Add(format2);
					this.comboBox1.Items.Add(format1);
				}

				this.comboBox1.Update();
			}
	
			// Setting the index raises SelectedIndexChanged and so builds the tree; with no items
			// the tree stays empty.
			if (this.comboBox1.Items.Count > 0)
				this.comboBox1.SelectedIndex = 0;
		}

		/// <summary>
		/// Rebuilds the tree from scratch on each call. Journal and month nodes are opened only
		/// when the key differs from the previous entry's, so grouping follows the order of
		/// Entries: a journal that comes back after another one gets a second node.
		/// </summary>
		private void LoadTree()
		{
			if (this.mainForm.CurrentOpenBS != null
				&& this.mainForm.CurrentOpenBS.Document != null 
				&& this.mainForm.CurrentOpenBS.Document.Entries != null
			)
			{
				// The progress range is the entry count; it advances once per entry and is reset
				// at the end.
				HelperProgress.Init(this.mainForm.ProgressBar, "Chargement des écritures", 0, this.mainForm.CurrentOpenBS.Document.Entries.Count);

				int idx = 0;

				this.treeView1.Nodes.Clear();

				string nodeJournal = "";
				string nodeMonth = "";
				TreeNode nodeJ = null;
				TreeNode nodeM = null;
				TreeNode nodeE = null;

				// Regular font for lines, italic for lines that are not exportable, bold
				// underlined for totals.
				Font fontLine = new Font("Courier New", 8);
				Font fontLineJoint = new Font("Courier New", 8, FontStyle.Italic);
				Font fontLineTotal = new Font("Courier New", 8, FontStyle.Bold | FontStyle.Underline);

				foreach (Entry entry in this.mainForm.CurrentOpenBS.Document.Entries)
				{
					HelperProgress.SetValue(this.mainForm.ProgressBar, idx++);

					Journal journal = entry.Journal;

					// Amount pattern from the side's decimal count, the side following the combo's
					// order: the source is format 1 for an export and format 2 for an import. For
					// example, 2 decimals gives "0.00", so 1234.5 shows as "1234.50". With 0
					// decimals, "0" shows whole numbers.
					string format = "0";
					// Trace: an import (Format1To2 false) shown at index 0 compares true with
					// false, giving false, so it takes Format2Params; at index 1 it takes
					// Format1Params.
					FormatRSParams side = (this.comboBox1.SelectedIndex == 0) == this.mainForm.CurrentOpenBS.Folder.Format1To2 ? this.mainForm.CurrentOpenBS.Folder.Format1Params : this.mainForm.CurrentOpenBS.Folder.Format2Params;
					// Only the target view swaps the journal for its joint counterpart; the
					// decimal pattern is built the same way in both branches.
					if (this.comboBox1.SelectedIndex == 0)
					{
						// Source format
						if (side.DecimalNumber > 0)
							format += "." + "".PadRight(side.DecimalNumber, '0');
					}
					else
					{
						// Target format
						journal = this.mainForm.CurrentOpenBS.Data.JournalsJoints.Find(entry.Journal, this.mainForm.CurrentOpenBS.Folder.Format1To2);

						if (side.DecimalNumber > 0)
							format += "." + "".PadRight(side.DecimalNumber, '0');
					}

					// Journal
					if (nodeJournal != journal.Code)
					{
						nodeJournal = journal.Code;

						int n = this.treeView1.Nodes.Add(new TreeNode(Resource.Journal + " " + nodeJournal));
						nodeJ = this.treeView1.Nodes[n];
						// Clearing the month key forces a fresh month node under the new journal
						// even when the month has not changed.
						nodeMonth = "";
					}

					// Mois
					if (nodeMonth != entry.Month.ToString("00") + "/" + entry.Year.ToString("00"))
					{
						nodeMonth = entry.Month.ToString("00") + "/" + entry.Year.ToString("00");

						int n = nodeJ.Nodes.Add(new TreeNode(nodeMonth));
						nodeM = nodeJ.Nodes[n];

						TreeNode entryNode = new TreeNode(Resource.Entry);

						// As for the month's other entries: the test also sets entry.Balanced,
						// which the formats leave unset.
						if (!this.mainForm.CurrentOpenBS.Format2.IsEntryExportable(entry, this.mainForm.CurrentOpenBS))
							entryNode.ForeColor = Color.Green;

						// Red is set after green, so an unbalanced entry shows red even when it is
						// also not exportable.
						if (!entry.Balanced)
							entryNode.ForeColor = Color.Red;

						n = nodeM.Nodes.Add(entryNode);
						nodeE = nodeM.Nodes[n];
					}
					else
					{
						TreeNode entryNode = new TreeNode(Resource.Entry);

						if (!this.mainForm.CurrentOpenBS.Format2.IsEntryExportable(entry, this.mainForm.CurrentOpenBS))
							entryNode.ForeColor = Color.Green;

						if (!entry.Balanced)
							entryNode.ForeColor = Color.Red;


						int n = nodeM.Nodes.Add(entryNode);
						nodeE = nodeM.Nodes[n];
					}

					string line = "";
					string currencyCode = "";

					decimal totalDebit = 0;
					decimal totalCredit = 0;

					foreach (EntryLine entryLine in entry.EntriesLines)
					{
						Account account = entryLine.Account;

						// In the target view each account is replaced by its joint for the
						// folder's direction, as the journal is above.
						if (this.comboBox1.SelectedIndex == 1)
							account = this.mainForm.CurrentOpenBS.Data.AccountsJoints.Find(entryLine.Account, this.mainForm.CurrentOpenBS.Folder.Format1To2);

						// Line text is the day/month/year, then the general and auxiliary account,
						// voucher number, purpose, debit, credit and currency, in fixed-width
						// columns.
						line = entryLine.Day.ToString("00");
						line += "/";
						line += nodeMonth;
						line += " ";
						line += HelperFormat.MakeTrimPadMore(account.General, 10);
						line += " ";
						line += HelperFormat.MakeTrimPadMore(account.Auxiliary, 10);
						line += " ";
						line += HelperFormat.MakeTrimPadMore(entryLine.VoucherNumber, 10);
						line += " ";
						line += HelperFormat.MakeTrimPadMore(entryLine.Purpose, 20);
						line += " ";

						// HostAmount is used when set and VoucherAmount otherwise; the totals add
						// whichever amount is shown, so they match the displayed columns.
						if (entryLine.HostAmount.IsNull())
						{
							totalDebit += entryLine.VoucherAmount.Debit;
							totalCredit += entryLine.VoucherAmount.Credit;

							// The total line shows the currency of the last line read, and stays
							// empty when the entry has no lines.
							currencyCode = entryLine.VoucherAmount.Currency;


							// Amounts are right-aligned in 13 characters; for example, 12 with two
							// decimals becomes "12.00" preceded by eight spaces.
							line += entryLine.VoucherAmount.Debit.ToString(format).PadLeft(13);
							line += " ";
							line += entryLine.VoucherAmount.Credit.ToString(format).PadLeft(13);
							line += " ";
							line += entryLine.VoucherAmount.Currency;
						}
						else
						{
							totalDebit += entryLine.HostAmount.Debit;
							totalCredit += entryLine.HostAmount.Credit;

							currencyCode = entryLine.HostAmount.Currency;

							line += entryLine.HostAmount.Debit.ToString(format).PadLeft(13);
							line += " ";
							line += entryLine.HostAmount.Credit.ToString(format).PadLeft(13);
							line += " ";
							line += entryLine.HostAmount.Currency;
						}

						TreeNode nodeL = nodeE.Nodes.Add(line);
						nodeL.BackColor = Color.WhiteSmoke;

						// Lines that Format2 reports as not exportable are shown in italics.
						if (!this.mainForm.CurrentOpenBS.Format2.IsEntryLineExportable(entryLine, this.mainForm.CurrentOpenBS))
							nodeL.NodeFont = fontLineJoint;
						else
							nodeL.NodeFont = fontLine;
					}

					// The total label is right-aligned in 64 characters so that the two totals
					// follow it in the amount columns.
					line = (Resource.Total + " :").PadLeft(64);
					line += " ";
					line += totalDebit.ToString(format).PadLeft(13);
					line += " ";
					line += totalCredit.ToString(format).PadLeft(13);
					line += " ";
					line += currencyCode;

					TreeNode nodeT = nodeE.Nodes.Add(line);
					nodeT.BackColor = Color.WhiteSmoke;
					nodeT.NodeFont = fontLineTotal;

					// Red flags an entry whose shown debit and credit totals differ, and blue one
					// that balances; the comparison is exact on the decimal sums.
					if (totalDebit != totalCredit)
						nodeT.ForeColor = Color.Red;
					else
						nodeT.ForeColor = Color.Blue;
				}

				// A zero range resets the progress bar once all entries are done.
				HelperProgress.Init(this.mainForm.ProgressBar, "", 0, 0);
			}
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.group = new System.Windows.Forms.GroupBox();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.group.SuspendLayout();
			this.SuspendLayout();
			// 
			// group
			// 
			this.group.Controls.Add(this.comboBox1);
			this.group.Controls.Add(this.treeView1);
			this.group.Dock = System.Windows.Forms.DockStyle.Fill;
			this.group.Location = new System.Drawing.Point(0, 0);
			this.group.Name = "group";
			this.group.Size = new System.Drawing.Size(794, 470);
			this.group.TabIndex = 0;
			this.group.TabStop = false;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new System.Drawing.Point(6, 13);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(383, 21);
			this.comboBox1.TabIndex = 1;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.ChangeCombo);
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView1.FullRowSelect = true;
			this.treeView1.ItemHeight = 16;
			this.treeView1.Location = new System.Drawing.Point(4, 39);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(787, 426);
			this.treeView1.TabIndex = 0;
			// 
			// CtrlContent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group);
			this.DoubleBuffered = true;
			this.Name = "CtrlContent";
			this.Size = new System.Drawing.Size(794, 470);
			this.group.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
