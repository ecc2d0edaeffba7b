/*
 * Wizard step that names a new exchange and picks the format to exchange with, then either saves
 * the exchange or reuses an existing folder. Load lists the active formats that can receive an
 * export or supply an import, depending on NewFolder's direction, and preselects the one already
 * stored in NewFolder. The Valider button, or a double-click on the list, writes the choice into
 * NewFolder and looks for a folder of the same identity that joins the same two formats. It then
 * selects either that folder or a saved copy of NewFolder before moving on through
 * GotoSelectedFolder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BelvoTia.OpenBSBase;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;
using BelvoTia.OpenBSBase.OBSFormats;


namespace TeltaVia
{
	public class CtrlFoldersNew : System.Windows.Forms.UserControl
	{
		private MainForm mainForm;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox formats;
		private System.Windows.Forms.Button add;
		private System.Windows.Forms.Label format2Label;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox name;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.GroupBox group;

		public CtrlFoldersNew(MainForm main)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			this.mainForm = main;
		}

		private void CtrlFoldersNew_Load(object sender, EventArgs e)
		{
			this.mainForm.LoadHelp(true, "HelpNewFolder.rtf");

			this.mainForm.SetTitle("Nouvel échange");

			// Both navigation buttons are turned off; this step moves on through its own buttons.
			this.mainForm.DisablePrevious();
			this.mainForm.DisableNext();

			if (this.mainForm != null && this.mainForm.CurrentFolders != null && this.mainForm.CurrentFormats != null)
			{
				if (this.mainForm.NewFolder != null)
				{
					// The label names the other side as the destination for an export and as the
					// origin for an import.
					if (this.mainForm.NewFolder.Format1To2)
						this.format2Label.Text = "Echanger avec :\n\n\n(Destination)";
					else
						this.format2Label.Text = "Echanger avec :\n\n\n(Provenance)";
				}

				this.formats.Items.Clear();
				this.formats.DisplayMember = "FormatName";

				foreach (FormatRS format in this.mainForm.CurrentFormats)
				{
					if (format.Active)
					{
						// An export needs a format that can be written and an import one that can
						// be read; inactive formats are never listed.
						if (this.mainForm.NewFolder.Format1To2 && format.Exportable ||
							!this.mainForm.NewFolder.Format1To2 && format.Importable)
						{
							this.formats.Items.Add(format);
						}
					}
				}

				// Sorting is switched on after filling, so the list is reordered by display name
				// before the index lookup below.
				this.formats.Sorted = true;

				if (this.mainForm.NewFolder != null)
				{
					this.name.Text = this.mainForm.NewFolder.Name;

					if (this.formats.Items.Count > 0)
						this.formats.SelectedIndex = 0;

					// Index 0 is the default; a format whose Guid matches the folder's Format2Guid
					// replaces it, so coming back to this step keeps the earlier choice.
					for (int i = 0; i < this.formats.Items.Count; i++)
					{
						if (((FormatRS)(this.formats.Items[i])).Guid == this.mainForm.NewFolder.FolderInfo.Format2Guid)
							this.formats.SelectedIndex = i;
					}
				}


				// Clears any folder picked earlier, so SelectedFolder is set again only by
				// add_Click.
				this.mainForm.SelectedFolder = null;
			}
		}

		private void add_Click(object sender, EventArgs e)
		{
			if (this.formats.SelectedItem != null && this.mainForm != null)
			{
				this.mainForm.NewFolder.Name = this.name.Text;
				this.mainForm.NewFolder.FolderInfo.Guid = Guid.Empty;
				this.mainForm.NewFolder.FolderInfo.Format2Guid = ((FormatRS)this.formats.SelectedItem).Guid;
                // The chosen format's parameters are copied into the folder's own Format2Params.
                this.mainForm.NewFolder.Format2Params.CopyFrom(this.mainForm.CurrentFormats[this.mainForm.NewFolder.FolderInfo.Format2Guid].ParamsFormat);

                Folder compareFolder = null;

				foreach (Folder folder in this.mainForm.CurrentFolders)
				{
					// A folder matches when it has the same LastName and Siret and joins the same
					// two formats in either order, so an A-to-B folder matches an existing B-to-A
					// one. The last match in the list is kept.
					if (
						this.mainForm.NewFolder.Identity.LastName == folder.Identity.LastName
						&&
						this.mainForm.NewFolder.Identity.Siret == folder.Identity.Siret
					   )
					{
						if (
							this.mainForm.NewFolder.FolderInfo.Format1Guid == folder.FolderInfo.Format1Guid
							&&
							this.mainForm.NewFolder.FolderInfo.Format2Guid == folder.FolderInfo.Format2Guid
							||
							this.mainForm.NewFolder.FolderInfo.Format1Guid == folder.FolderInfo.Format2Guid
							&&
							this.mainForm.NewFolder.FolderInfo.Format2Guid == folder.FolderInfo.Format1Guid
						   )
						{
							compareFolder = folder;
						}
					}
				}

				if (compareFolder == null)
				{
					// On success the selection is a copy, so NewFolder stays separate from the
					// folder used by the next steps.
					if (this.mainForm.Rs.SetFolder(this.mainForm.NewFolder, false))
					{
						Folder f = new Folder();
						f.CopyFrom(this.mainForm.NewFolder);
						
                        this.mainForm.SelectedFolder = f;
					}
					else
					{
						// A failed save shows the errors and stays on this step.
						this.mainForm.SelectedFolder = null;
						this.mainForm.RefreshErrors();
						this.mainForm.ShowErrors();

						return;
					}
				}
				else
				{
					// An existing match is reused as it is; the name and parameters just entered
					// are not applied to it.
					this.mainForm.SelectedFolder = compareFolder;
				}
				
                this.mainForm.GotoSelectedFolder();
			}
		}

		private void cancel_Click(object sender, EventArgs e)
		{
			this.mainForm.GotoFoldersList();
		}

		private void previous_Click(object sender, EventArgs e)
		{
			this.mainForm.Previous();
		}

		private void next_Click(object sender, EventArgs e)
		{
			this.mainForm.Next();
		}

		/// <summary>
		/// A double-click on the list acts like Valider.
		/// </summary>
		private void format2_DoubleClick(object sender, EventArgs e)
		{
			this.add_Click(null, null);
		}

		private void format2_SelectedIndexChanged(object sender, EventArgs e)
		{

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
			this.formats = new System.Windows.Forms.ListBox();
			this.add = new System.Windows.Forms.Button();
			this.format2Label = new System.Windows.Forms.Label();
			this.cancel = new System.Windows.Forms.Button();
			this.nameLabel = new System.Windows.Forms.Label();
			this.name = new System.Windows.Forms.TextBox();
			this.group = new System.Windows.Forms.GroupBox();
			this.group.SuspendLayout();
			this.SuspendLayout();
			// 
			// formats
			// 
			this.formats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.formats.FormattingEnabled = true;
			this.formats.Location = new System.Drawing.Point(119, 65);
			this.formats.Name = "formats";
			this.formats.Size = new System.Drawing.Size(672, 290);
			this.formats.TabIndex = 5;
			this.formats.SelectedIndexChanged += new System.EventHandler(this.format2_SelectedIndexChanged);
			this.formats.DoubleClick += new System.EventHandler(this.format2_DoubleClick);
			// 
			// add
			// 
			this.add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.add.Location = new System.Drawing.Point(716, 10);
			this.add.Name = "add";
			this.add.Size = new System.Drawing.Size(75, 23);
			this.add.TabIndex = 1;
			this.add.Text = "Valider";
			this.add.UseVisualStyleBackColor = true;
			this.add.Click += new System.EventHandler(this.add_Click);
			// 
			// format2Label
			// 
			this.format2Label.AutoSize = true;
			this.format2Label.Location = new System.Drawing.Point(17, 67);
			this.format2Label.Name = "format2Label";
			this.format2Label.Size = new System.Drawing.Size(80, 13);
			this.format2Label.TabIndex = 4;
			this.format2Label.Text = "Echanger avec";
			// 
			// cancel
			// 
			this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancel.Location = new System.Drawing.Point(635, 10);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(75, 23);
			this.cancel.TabIndex = 0;
			this.cancel.Text = "Annuler";
			this.cancel.UseVisualStyleBackColor = true;
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(17, 42);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(93, 13);
			this.nameLabel.TabIndex = 2;
			this.nameLabel.Text = "Nom de l\'échange";
			// 
			// name
			// 
			this.name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.name.Location = new System.Drawing.Point(119, 39);
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(672, 20);
			this.name.TabIndex = 3;
			// 
			// group
			// 
			this.group.Controls.Add(this.nameLabel);
			this.group.Controls.Add(this.cancel);
			this.group.Controls.Add(this.formats);
			this.group.Controls.Add(this.name);
			this.group.Controls.Add(this.add);
			this.group.Controls.Add(this.format2Label);
			this.group.Dock = System.Windows.Forms.DockStyle.Fill;
			this.group.Location = new System.Drawing.Point(0, 0);
			this.group.Name = "group";
			this.group.Padding = new System.Windows.Forms.Padding(0);
			this.group.Size = new System.Drawing.Size(794, 362);
			this.group.TabIndex = 0;
			this.group.TabStop = false;
			// 
			// CtrlFoldersNew
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group);
			this.DoubleBuffered = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "CtrlFoldersNew";
			this.Size = new System.Drawing.Size(794, 362);
			this.Load += new System.EventHandler(this.CtrlFoldersNew_Load);
			this.group.ResumeLayout(false);
			this.group.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
