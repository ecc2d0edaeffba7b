/*
 * Final wizard step that summarises the transfer and runs it. Load writes a read-only summary with
 * the direction and both format names, using ProductSource for format 1 when it is set. The
 * summary also gives the file read or written, the folder name, the zip and mail options for an
 * export, and the statistics of the loaded data. launch_Click asks before overwriting an existing
 * output file, calls Export and reports the result. It may then open a mail with the produced file
 * attached, and it calls Finish.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSResources;

namespace TeltaVia
{
	public class CtrlGo : System.Windows.Forms.UserControl
	{
		private MainForm mainForm;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button launch;
		private System.Windows.Forms.RichTextBox summary;
		private System.Windows.Forms.GroupBox group;

		public CtrlGo(MainForm main)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			this.mainForm = main;
		}

		private void CtrlGo_Load(object sender, EventArgs e)
		{
			this.mainForm.LoadHelp(true, "HelpGo.rtf");
			
            if (this.mainForm.SelectedFolder.Format1To2) {this.mainForm.SetTitle("Exporter");}
			else {this.mainForm.SetTitle("Importer");}

            this.mainForm.EnablePrevious();
			// Next is off because the transfer is started through the launch button.
			this.mainForm.DisableNext();

			string s = "";

			// An export goes from format 1 to format 2 and writes OutputFile; an import goes from
			// format 2 to format 1 and reads InputFile. The ProductSource fallback is the same in
			// both cases.
			if (this.mainForm.SelectedFolder.Format1To2)
			{
				s += "Transfert de ";

				if (string.IsNullOrEmpty(this.mainForm.SelectedFolder.ProductSource))
					s += this.mainForm.CurrentFormats[this.mainForm.SelectedFolder.FolderInfo.Format1Guid].FormatName;
				else
					s += this.mainForm.SelectedFolder.ProductSource;

				s += " vers ";
				s += this.mainForm.CurrentFormats[this.mainForm.SelectedFolder.FolderInfo.Format2Guid].FormatName;
				s += "\n";
				s += "Export vers : " + this.mainForm.SelectedFolder.OutputFile + "\n";
			}
			else
			{
				s += "Transfert de ";
				s += this.mainForm.CurrentFormats[this.mainForm.SelectedFolder.FolderInfo.Format2Guid].FormatName;
				s += " vers ";

                if (string.IsNullOrEmpty(this.mainForm.SelectedFolder.ProductSource))
                    s += this.mainForm.CurrentFormats[this.mainForm.SelectedFolder.FolderInfo.Format1Guid].FormatName;
                else
                    s += this.mainForm.SelectedFolder.ProductSource;
				
				s += "\n";
				s += "Import depuis : " + this.mainForm.SelectedFolder.InputFile + "\n";
			}

			s += "\n";

			s += "- Nom du dossier : " + this.mainForm.SelectedFolder.Name + "\n";


			s += "\n";

			// Zip and mail options apply only to exports, and an extra blank line follows only if
			// one of them was written.
			if (this.mainForm.SelectedFolder.Format1To2)
			{
				if (this.mainForm.SelectedFolder.ZipFile)
				{
					s += "- Fichier Zip : " + this.mainForm.SelectedFolder.ZipFileName;

					if (this.mainForm.SelectedFolder.ZipProtect)
						s += " protégé par un mot de passe.";

					s += "\n";
				}

				if (this.mainForm.SelectedFolder.SendByMail)
				{
					s += "- Fichier envoyé par email.\n";
				}

				if (this.mainForm.SelectedFolder.ZipFile || this.mainForm.SelectedFolder.SendByMail)
					s += "\n";
			}

			// Statistics are added only once both the data and the document are loaded.
			if (this.mainForm.CurrentOpenBS != null
				&& this.mainForm.CurrentOpenBS.Data != null
				&& this.mainForm.CurrentOpenBS.Document != null
			)
			{
				s += this.mainForm.CurrentOpenBS.Statistics;
			}

			this.summary.Text = s;
		}

		private void launch_Click(object sender, EventArgs e)
		{
			// Only exports check for overwriting; answering No returns to the folder page without
			// exporting.
			if (this.mainForm.CurrentOpenBS.Folder.Format1To2 && System.IO.File.Exists(this.mainForm.CurrentOpenBS.Folder.OutputFile))
			{
				if (MessageBox.Show(Resource.FileAlreadyExistDoYouWantToDelete, "Enregistrer", MessageBoxButtons.YesNo) == DialogResult.No)
				{
					this.mainForm.GotoSelectedFolder();
					return;
				}
			}
			
			// When Export returns false, this handler shows nothing more and does not call Finish.
			if (this.mainForm.Export(true))
			{
				string message = "";
				string caption = "";

				if (this.mainForm.SelectedFolder.Format1To2)
				{
					message = "L'export s'est correctement effectué vers :\n\n" + this.mainForm.SelectedFolder.OutputFile;
					// When zipping is on, both the output file and the zip name are reported.
					if (this.mainForm.SelectedFolder.ZipFile)
					{
						message += "\n" + this.mainForm.SelectedFolder.ZipFileName;
					}

					caption = "Résultat de l'export";
				}
				else
				{
					message = "L'import s'est correctement effectué depuis :\n\n" + this.mainForm.SelectedFolder.InputFile;
					caption = "Résultat de l'import";
				}

				MessageBox.Show(message, caption);

				if (this.mainForm.SelectedFolder.Format1To2 && this.mainForm.SelectedFolder.SendByMail)
				{
					MAPI mapi = new MAPI();

					// The attachment is the zip when one was made, and the output file itself
					// otherwise.
					if (this.mainForm.SelectedFolder.ZipFile)
						message = this.mainForm.SelectedFolder.ZipFileName;
					else
						message = this.mainForm.SelectedFolder.OutputFile;

					mapi.AddAttachment(message);

					// On cache la fenetre pour que le client puisse venir s'afficher au premier plan
					this.mainForm.TopMost = false;

					// Envoi du mail
					message = Resource.mailText.Replace("#1#", this.mainForm.SelectedFolder.ProductSource).Replace("#2#", this.mainForm.SelectedFolder.Name);
					// The subject is the Resource.CEE text followed by the folder name; the body
					// built above has #1# replaced by ProductSource and #2# by the folder name.
					mapi.SendMailPopup(Resource.CEE + " : " + this.mainForm.SelectedFolder.Name, message);
				}

				// Finish runs after a successful transfer whether or not a mail was sent.
				this.mainForm.Finish();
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
			this.launch = new System.Windows.Forms.Button();
			this.summary = new System.Windows.Forms.RichTextBox();
			this.group = new System.Windows.Forms.GroupBox();
			this.group.SuspendLayout();
			this.SuspendLayout();
			// 
			// launch
			// 
			this.launch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.launch.Location = new System.Drawing.Point(664, 11);
			this.launch.Name = "launch";
			this.launch.Size = new System.Drawing.Size(125, 23);
			this.launch.TabIndex = 0;
			this.launch.Text = "Lancer le transfert";
			this.launch.UseVisualStyleBackColor = true;
			this.launch.Click += new System.EventHandler(this.launch_Click);
			// 
			// summary
			// 
			this.summary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.summary.BackColor = System.Drawing.Color.White;
			this.summary.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.summary.Location = new System.Drawing.Point(3, 40);
			this.summary.Name = "summary";
			this.summary.ReadOnly = true;
			this.summary.Size = new System.Drawing.Size(788, 427);
			this.summary.TabIndex = 1;
			this.summary.Text = "";
			// 
			// group
			// 
			this.group.Controls.Add(this.launch);
			this.group.Controls.Add(this.summary);
			this.group.Dock = System.Windows.Forms.DockStyle.Fill;
			this.group.Location = new System.Drawing.Point(0, 0);
			this.group.Name = "group";
			this.group.Size = new System.Drawing.Size(794, 470);
			this.group.TabIndex = 0;
			this.group.TabStop = false;
			// 
			// CtrlGo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.group);
			this.DoubleBuffered = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "CtrlGo";
			this.Size = new System.Drawing.Size(794, 470);
			this.Load += new System.EventHandler(this.CtrlGo_Load);
			this.group.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
