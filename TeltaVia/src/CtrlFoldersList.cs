/*
 * Fills a list of stored exchanges from the main form each time the screen loads, showing each
 * exchange's partner format and keeping the exchange already selected highlighted. Each item's Tag
 * carries its Folder. Ouvrir, or a double-click, reads that Folder back into the main form's
 * selection before navigating. The Open button is enabled only while an item is selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BelvoTia.OpenBSBase;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSFormats;


namespace TeltaVia
{
	/// <summary>
	/// Screen that lists the stored exchanges. Opening one selects it and goes to its details;
	/// "Nouvel échange" goes to the new-exchange screen.
	/// </summary>
	public class CtrlFoldersList : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The main form is the shared host: it supplies the folders, formats and current
		/// selection, and it takes the user's choice.
		/// </summary>
		private MainForm mainForm;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView folders;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader formatColumn;
		private System.Windows.Forms.Button open;
		private System.Windows.Forms.Button add;
		private System.Windows.Forms.Label foldersLabel;
		private System.Windows.Forms.GroupBox group;

		public CtrlFoldersList(MainForm main)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			// The Load handler reads the main form, and Load fires only after the constructor has
			// stored it here.
			this.mainForm = main;
		}

		private void CtrlFoldersList_Load(object sender, EventArgs e)
		{
			this.mainForm.LoadHelp(true, "HelpFoldersList.rtf");

			this.mainForm.SetTitle("Vos échanges");

			// Nothing comes before this screen. Next goes back to the exchange already selected,
			// so it is on only when there is one.
			this.mainForm.DisablePrevious();
			if (this.mainForm.SelectedFolder != null)
				this.mainForm.EnableNext();
			else
				this.mainForm.DisableNext();

			// The list is rebuilt on every load, so it is cleared first to avoid duplicate rows.
			this.folders.Items.Clear();

			if (this.mainForm.CurrentFolders != null)
			{
				foreach (Folder folder in this.mainForm.CurrentFolders)
				{
					// The partner format is Format2. An unknown Guid shows an empty name.
					string formatName = string.Empty;
					if (this.mainForm.CurrentFormats != null && this.mainForm.CurrentFormats[folder.FolderInfo.Format2Guid] != null)
						formatName = this.mainForm.CurrentFormats[folder.FolderInfo.Format2Guid].FormatName;

					ListViewItem item = new ListViewItem(folder.Name);
					item.SubItems.Add(formatName);
					// The list sorts its items by name, so the Folder is looked up through its Tag
					// and not through its position in CurrentFolders.
					item.Tag = folder;

					this.folders.Items.Add(item);

					// The exchange already selected, if any, starts selected.
					if (this.mainForm.SelectedFolder != null && this.mainForm.SelectedFolder.FolderInfo.Guid == folder.FolderInfo.Guid)
						item.Selected = true;
				}
			}

			// Preselecting an item does not go through the selection handler reliably here, so the
			// button state is set explicitly.
			this.open.Enabled = this.folders.SelectedItems.Count > 0;
		}

		private void open_Click(object sender, EventArgs e)
		{
			if (this.folders.SelectedItems.Count > 0 && this.mainForm != null)
			{
				// MultiSelect is off, so index 0 is the only selection. Storing it lets a later
				// Load preselect it and enable Next.
				this.mainForm.SelectedFolder = (Folder)this.folders.SelectedItems[0].Tag;
				this.mainForm.GotoSelectedFolder();
			}
		}

		private void add_Click(object sender, EventArgs e)
		{
			this.mainForm.GotoFoldersNew();
		}

		private void folders_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking an exchange acts like Ouvrir.
			this.open_Click(null, null);
		}

		/// <summary>
		/// Keeps Ouvrir usable only while an exchange is selected.
		/// </summary>
		private void folders_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.open.Enabled = this.folders.SelectedItems.Count > 0;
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
			this.folders = new System.Windows.Forms.ListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.formatColumn = new System.Windows.Forms.ColumnHeader();
			this.open = new System.Windows.Forms.Button();
			this.add = new System.Windows.Forms.Button();
			this.foldersLabel = new System.Windows.Forms.Label();
			this.group = new System.Windows.Forms.GroupBox();
			this.group.SuspendLayout();
			this.SuspendLayout();
			// 
			// folders
			// 
			this.folders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.folders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.formatColumn});
			this.folders.FullRowSelect = true;
			this.folders.HideSelection = false;
			this.folders.Location = new System.Drawing.Point(119, 39);
			this.folders.MultiSelect = false;
			this.folders.Name = "folders";
			this.folders.Size = new System.Drawing.Size(672, 316);
			this.folders.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.folders.TabIndex = 3;
			this.folders.UseCompatibleStateImageBehavior = false;
			this.folders.View = System.Windows.Forms.View.Details;
			this.folders.SelectedIndexChanged += new System.EventHandler(this.folders_SelectedIndexChanged);
			this.folders.DoubleClick += new System.EventHandler(this.folders_DoubleClick);
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Nom de l\'échange";
			this.nameColumn.Width = 300;
			// 
			// formatColumn
			// 
			this.formatColumn.Text = "Echanger avec";
			this.formatColumn.Width = 340;
			// 
			// open
			// 
			this.open.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.open.Location = new System.Drawing.Point(716, 10);
			this.open.Name = "open";
			this.open.Size = new System.Drawing.Size(75, 23);
			this.open.TabIndex = 1;
			this.open.Text = "Ouvrir";
			this.open.UseVisualStyleBackColor = true;
			this.open.Click += new System.EventHandler(this.open_Click);
			// 
			// add
			// 
			this.add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.add.Location = new System.Drawing.Point(610, 10);
			this.add.Name = "add";
			this.add.Size = new System.Drawing.Size(100, 23);
			this.add.TabIndex = 0;
			this.add.Text = "Nouvel échange";
			this.add.UseVisualStyleBackColor = true;
			this.add.Click += new System.EventHandler(this.add_Click);
			// 
			// foldersLabel
			// 
			this.foldersLabel.AutoSize = true;
			this.foldersLabel.Location = new System.Drawing.Point(17, 42);
			this.foldersLabel.Name = "foldersLabel";
			this.foldersLabel.Size = new System.Drawing.Size(76, 13);
			this.foldersLabel.TabIndex = 2;
			this.foldersLabel.Text = "Vos échanges";
			// 
			// group
			// 
			this.group.Controls.Add(this.foldersLabel);
			this.group.Controls.Add(this.add);
			this.group.Controls.Add(this.folders);
			this.group.Controls.Add(this.open);
			this.group.Dock = System.Windows.Forms.DockStyle.Fill;
			this.group.Location = new System.Drawing.Point(0, 0);
			this.group.Name = "group";
			this.group.Padding = new System.Windows.Forms.Padding(0);
			this.group.Size = new System.Drawing.Size(794, 362);
			this.group.TabIndex = 0;
			this.group.TabStop = false;
			// 
			// CtrlFoldersList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group);
			this.DoubleBuffered = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "CtrlFoldersList";
			this.Size = new System.Drawing.Size(794, 362);
			this.Load += new System.EventHandler(this.CtrlFoldersList_Load);
			this.group.ResumeLayout(false);
			this.group.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
