using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BelvoTia.OpenBSBase;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;

namespace TeltaVia
{
	/// <summary>
	/// Account correspondences: one row per joint, the source account and the target account it
	/// is joined to. Only the target general and auxiliary numbers can be edited. A joint's Ref1
	/// is always the Format1 account and Ref2 the Format2 account, so the source is Ref1 for an
	/// export (Format1To2) and Ref2 for an import.
	/// </summary>
	public class CtrlJointAccount : System.Windows.Forms.UserControl
	{
		private MainForm mainForm;
		/// <summary>
		/// Set while the grid is filled or a cell is rewritten by code, so that CellValueChanged
		/// does not treat it as a user edit.
		/// </summary>
		private bool loading;
		private bool format1To2;
		/// <summary>Format that has to accept the target accounts.</summary>
		private FormatRS targetFormat;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox group;
		private System.Windows.Forms.Label formatsLabel;
		private System.Windows.Forms.DataGridView joints;

		public CtrlJointAccount(MainForm main)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			this.mainForm = main;

			joints.ColumnCount = 7;
			joints.EditMode = DataGridViewEditMode.EditOnEnter;
			joints.AllowUserToAddRows = false;
			joints.AllowUserToDeleteRows = false;
			joints.Name = "AJ1";
			joints.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
			joints.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
			joints.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			joints.GridColor = SystemColors.ActiveBorder;
			joints.RowHeadersVisible = false;
			joints.MultiSelect = false;
			// The hidden column holds the AccountJoint of the row.
			joints.Columns[0].Name = "RefObj";
			joints.Columns[0].Visible = false;
			joints.Columns[1].Name = "SourceGeneral";
			joints.Columns[1].HeaderText = "Général source";
			joints.Columns[1].ReadOnly = true;
			joints.Columns[2].Name = "SourceAuxiliary";
			joints.Columns[2].HeaderText = "Auxiliaire source";
			joints.Columns[2].ReadOnly = true;
			joints.Columns[3].Name = "SourceName";
			joints.Columns[3].HeaderText = "Libellé source";
			joints.Columns[3].ReadOnly = true;
			joints.Columns[4].Name = "TargetGeneral";
			joints.Columns[4].HeaderText = "Général destination";
			joints.Columns[4].ReadOnly = false;
			joints.Columns[5].Name = "TargetAuxiliary";
			joints.Columns[5].HeaderText = "Auxiliaire destination";
			joints.Columns[5].ReadOnly = false;
			joints.Columns[6].Name = "TargetName";
			joints.Columns[6].HeaderText = "Libellé destination";
			joints.Columns[6].ReadOnly = true;
			joints.DefaultCellStyle.SelectionBackColor = mainForm.BackgroundGridSelectedCellColor;
			joints.DefaultCellStyle.SelectionForeColor = mainForm.ForegroundGridSelectedCellColor;

			this.Load += new EventHandler(this.CtrlJointAccount_Load);
		}

		private void CtrlJointAccount_Load(object sender, EventArgs e)
		{
			this.mainForm.LoadHelp(true, "HelpJointAccount.rtf");
			this.mainForm.SetTitle("Correspondance des comptes");
			this.mainForm.EnablePrevious();
			this.mainForm.EnableNext();

			this.joints.Rows.Clear();

			if (this.mainForm.CurrentOpenBS != null
				&& this.mainForm.CurrentOpenBS.Folder != null
				&& this.mainForm.CurrentOpenBS.Data != null
				&& this.mainForm.CurrentOpenBS.Data.AccountsJoints != null
			)
			{
				this.format1To2 = this.mainForm.CurrentOpenBS.Folder.Format1To2;
				this.targetFormat = this.format1To2 ? this.mainForm.CurrentOpenBS.Format2 : this.mainForm.CurrentOpenBS.Format1;

				// Same naming as the entries screen: the host's ProductSource, when given,
				// replaces the name of format 1.
				string format1 = this.mainForm.SelectedFolder.ProductSource;
				if (string.IsNullOrEmpty(format1))
					format1 = this.FormatName(this.mainForm.SelectedFolder.FolderInfo.Format1Guid);
				string format2 = this.FormatName(this.mainForm.SelectedFolder.FolderInfo.Format2Guid);

				if (this.format1To2)
					this.formatsLabel.Text = "Source : " + format1 + "      Destination : " + format2;
				else
					this.formatsLabel.Text = "Source : " + format2 + "      Destination : " + format1;

				HelperProgress.Init(this.mainForm.ProgressBar, "Chargement des comptes", 0, this.mainForm.CurrentOpenBS.Data.AccountsJoints.Count);

				int idx = 0;

				this.loading = true;

				foreach (AccountJoint joint in this.mainForm.CurrentOpenBS.Data.AccountsJoints)
				{
					HelperProgress.SetValue(this.mainForm.ProgressBar, idx++);

					Account source = this.format1To2 ? joint.Ref1 : joint.Ref2;
					Account target = this.format1To2 ? joint.Ref2 : joint.Ref1;

					object[] values =
					{
						joint,
						source.General,
						source.Auxiliary,
						source.FullName,
						target.General,
						target.Auxiliary,
						target.FullName
					};

					int index = this.joints.Rows.Add(values);

					this.CheckRow(this.joints.Rows[index]);
				}

				this.joints.Sort(this.joints.Columns[1], ListSortDirection.Ascending);

				this.loading = false;

				HelperProgress.Init(this.mainForm.ProgressBar, "", 0, 0);

				this.ColorRows();

				// MainForm.Display refreshes the error panel from the RS errors once this page is
				// loaded, so the check errors are shown after it.
				this.BeginInvoke(new MethodInvoker(delegate { this.RefreshCheckErrors(true); }));
			}
		}

		/// <summary>
		/// Writes an edited target general or auxiliary number into the target account, then
		/// checks it again.
		/// </summary>
		private void JointsChangeValue(object sender, DataGridViewCellEventArgs e)
		{
			if (this.loading || e.RowIndex < 0 || (e.ColumnIndex != 4 && e.ColumnIndex != 5))
				return;

			DataGridViewRow row = this.joints.Rows[e.RowIndex];
			AccountJoint joint = (AccountJoint)row.Cells[0].Value;
			Account target = this.format1To2 ? joint.Ref2 : joint.Ref1;

			string value = Convert.ToString(row.Cells[e.ColumnIndex].Value);

			// Account.General and Account.Auxiliary trim the value, and the cell shows the stored
			// number.
			if (e.ColumnIndex == 4)
			{
				if (target.General != value)
				{
					target.General = value;
					this.mainForm.Updated = true;
				}

				this.loading = true;
				row.Cells[4].Value = target.General;
				this.loading = false;
			}
			else
			{
				if (target.Auxiliary != value)
				{
					target.Auxiliary = value;
					this.mainForm.Updated = true;
				}

				this.loading = true;
				row.Cells[5].Value = target.Auxiliary;
				this.loading = false;
			}

			this.CheckRow(row);
			this.ColorRows();
			this.RefreshCheckErrors(false);
		}

		private void JointsSorted(object sender, EventArgs e)
		{
			// The alternate colours follow the displayed order.
			this.ColorRows();
		}

		/// <summary>
		/// Keeps the target format's errors for the row's target account in the row's Tag.
		/// </summary>
		private void CheckRow(DataGridViewRow row)
		{
			Errors errors = new Errors();

			if (this.targetFormat != null)
			{
				AccountJoint joint = (AccountJoint)row.Cells[0].Value;
				Account target = this.format1To2 ? joint.Ref2 : joint.Ref1;

				errors.AddRange(this.targetFormat.CheckAccount(target, false, 0));
			}

			row.Tag = errors;
		}

		/// <summary>
		/// Alternates the two row colours; a row whose target is refused takes the error colour.
		/// </summary>
		private void ColorRows()
		{
			for (int i = 0; i < this.joints.Rows.Count; i++)
			{
				DataGridViewRow row = this.joints.Rows[i];
				Errors errors = row.Tag as Errors;

				if (errors != null && errors.Fatal > 0)
					row.DefaultCellStyle.BackColor = this.mainForm.BackgroundGridCellErrorColor;
				else if (i % 2 == 0)
					row.DefaultCellStyle.BackColor = this.mainForm.BackgroundGridCellColor1;
				else
					row.DefaultCellStyle.BackColor = this.mainForm.BackgroundGridCellColor2;
			}
		}

		/// <summary>
		/// Shows the RS errors together with the errors of every row. With show, the error panel
		/// is opened when a row is refused.
		/// </summary>
		private void RefreshCheckErrors(bool show)
		{
			if (this.IsDisposed)
				return;

			Errors errors = new Errors();
			Errors checkErrors = new Errors();

			foreach (DataGridViewRow row in this.joints.Rows)
				checkErrors.AddRange(row.Tag as Errors);

			errors.AddRange(this.mainForm.Rs.Errors);
			errors.AddRange(checkErrors);

			this.mainForm.RefreshErrors(errors);

			if (show && checkErrors.Fatal > 0)
				this.mainForm.ShowErrors();
		}

		/// <summary>
		/// Name of a known format, or an empty string.
		/// </summary>
		private string FormatName(Guid formatGuid)
		{
			if (this.mainForm.CurrentFormats != null && this.mainForm.CurrentFormats[formatGuid] != null)
				return this.mainForm.CurrentFormats[formatGuid].FormatName;

			return string.Empty;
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
			this.formatsLabel = new System.Windows.Forms.Label();
			this.joints = new System.Windows.Forms.DataGridView();
			this.group.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.joints)).BeginInit();
			this.SuspendLayout();
			// 
			// group
			// 
			this.group.Controls.Add(this.formatsLabel);
			this.group.Controls.Add(this.joints);
			this.group.Dock = System.Windows.Forms.DockStyle.Fill;
			this.group.Location = new System.Drawing.Point(0, 0);
			this.group.Name = "group";
			this.group.Size = new System.Drawing.Size(794, 470);
			this.group.TabIndex = 0;
			this.group.TabStop = false;
			// 
			// formatsLabel
			// 
			this.formatsLabel.AutoSize = true;
			this.formatsLabel.Location = new System.Drawing.Point(6, 16);
			this.formatsLabel.Name = "formatsLabel";
			this.formatsLabel.Size = new System.Drawing.Size(0, 13);
			this.formatsLabel.TabIndex = 1;
			// 
			// joints
			// 
			this.joints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.joints.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.joints.BackgroundColor = System.Drawing.Color.White;
			this.joints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.joints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.joints.Location = new System.Drawing.Point(4, 39);
			this.joints.Name = "joints";
			this.joints.Size = new System.Drawing.Size(787, 426);
			this.joints.TabIndex = 0;
			this.joints.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.JointsChangeValue);
			this.joints.Sorted += new System.EventHandler(this.JointsSorted);
			// 
			// CtrlJointAccount
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group);
			this.DoubleBuffered = true;
			this.Name = "CtrlJointAccount";
			this.Size = new System.Drawing.Size(794, 470);
			((System.ComponentModel.ISupportInitialize)(this.joints)).EndInit();
			this.group.ResumeLayout(false);
			this.group.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
