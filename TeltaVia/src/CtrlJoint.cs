using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;

namespace TeltaVia
{
	/// <summary>
	/// Correspondences page: one row per joint, the source and the target it is joined to. Only the
	/// target's codes can be edited. A joint's Ref1 is always the Format1 object and Ref2 the
	/// Format2 object, so the source is Ref1 for an export (Format1To2) and Ref2 for an import.
	/// CtrlJointJournal and CtrlJointAccount give the columns, the joints and the check of a target.
	/// </summary>
	public abstract class CtrlJoint : System.Windows.Forms.UserControl
	{
		protected MainForm mainForm;
		/// <summary>
		/// Set while the grid is filled or a cell is rewritten by code, so that CellValueChanged
		/// does not treat it as a user edit.
		/// </summary>
		private bool loading;
		protected bool format1To2;
		/// <summary>Format that has to accept the targets.</summary>
		protected FormatRS targetFormat;
		private string helpFile;
		private string title;
		private string loadingTitle;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox group;
		private System.Windows.Forms.Label formatsLabel;
		private System.Windows.Forms.DataGridView joints;

		/// <summary>
		/// columns holds, for each visible column, its name, its header and "edit" when the
		/// target's value is edited there; a hidden first column holds the row's joint.
		/// </summary>
		protected CtrlJoint(MainForm main, string helpFile, string title, string loadingTitle, string[,] columns)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			this.mainForm = main;
			this.helpFile = helpFile;
			this.title = title;
			this.loadingTitle = loadingTitle;

			joints.ColumnCount = columns.GetLength(0) + 1;
			joints.EditMode = DataGridViewEditMode.EditOnEnter;
			joints.AllowUserToAddRows = false;
			joints.AllowUserToDeleteRows = false;
			joints.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
			joints.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
			joints.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			joints.GridColor = SystemColors.ActiveBorder;
			joints.RowHeadersVisible = false;
			joints.MultiSelect = false;
			joints.Columns[0].Name = "RefObj";
			joints.Columns[0].Visible = false;
			for (int i = 0; i < columns.GetLength(0); i++)
			{
				joints.Columns[i + 1].Name = columns[i, 0];
				joints.Columns[i + 1].HeaderText = columns[i, 1];
				joints.Columns[i + 1].ReadOnly = columns[i, 2] != "edit";
			}
			joints.DefaultCellStyle.SelectionBackColor = mainForm.BackgroundGridSelectedCellColor;
			joints.DefaultCellStyle.SelectionForeColor = mainForm.ForegroundGridSelectedCellColor;

			this.Load += new EventHandler(this.CtrlJoint_Load);
		}

		/// <summary>The joints shown, from the current document's data.</summary>
		protected abstract IList Joints { get; }

		/// <summary>The visible cells of a joint's row, source first.</summary>
		protected abstract object[] Cells(object joint);

		/// <summary>The target format's check of the joint's target.</summary>
		protected abstract Errors Check(object joint);

		/// <summary>The target's value shown in an editable column.</summary>
		protected abstract string Target(object joint, int column);

		/// <summary>Writes an edited value into the target.</summary>
		protected abstract void SetTarget(object joint, int column, string value);

		private void CtrlJoint_Load(object sender, EventArgs e)
		{
			this.mainForm.LoadHelp(true, this.helpFile);
			this.mainForm.SetTitle(this.title);
			this.mainForm.EnablePrevious();
			this.mainForm.EnableNext();

			this.joints.Rows.Clear();

			if (this.mainForm.CurrentOpenBS != null
				&& this.mainForm.CurrentOpenBS.Folder != null
				&& this.mainForm.CurrentOpenBS.Data != null
				&& this.Joints != null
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

				HelperProgress.Init(this.mainForm.ProgressBar, this.loadingTitle, 0, this.Joints.Count);

				int idx = 0;

				this.loading = true;

				foreach (object joint in this.Joints)
				{
					HelperProgress.SetValue(this.mainForm.ProgressBar, idx++);

					object[] cells = this.Cells(joint);
					object[] values = new object[cells.Length + 1];
					values[0] = joint;
					cells.CopyTo(values, 1);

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
		/// Writes an edited target value into the target, then checks it again.
		/// </summary>
		private void JointsChangeValue(object sender, DataGridViewCellEventArgs e)
		{
			if (this.loading || e.RowIndex < 0 || this.joints.Columns[e.ColumnIndex].ReadOnly)
				return;

			DataGridViewRow row = this.joints.Rows[e.RowIndex];
			object joint = row.Cells[0].Value;

			string value = Convert.ToString(row.Cells[e.ColumnIndex].Value);

			if (this.Target(joint, e.ColumnIndex) != value)
			{
				this.SetTarget(joint, e.ColumnIndex, value);
				this.mainForm.Updated = true;
			}

			// The model trims the value, and the cell shows the stored one.
			this.loading = true;
			row.Cells[e.ColumnIndex].Value = this.Target(joint, e.ColumnIndex);
			this.loading = false;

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
		/// Keeps the target format's errors for the row's target in the row's Tag.
		/// </summary>
		private void CheckRow(DataGridViewRow row)
		{
			Errors errors = new Errors();

			if (this.targetFormat != null)
				errors.AddRange(this.Check(row.Cells[0].Value));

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
			// CtrlJoint
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group);
			this.DoubleBuffered = true;
			this.Name = "CtrlJoint";
			this.Size = new System.Drawing.Size(794, 470);
			((System.ComponentModel.ISupportInitialize)(this.joints)).EndInit();
			this.group.ResumeLayout(false);
			this.group.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
