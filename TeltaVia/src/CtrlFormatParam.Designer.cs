namespace TeltaVia
{
	partial class CtrlFormatParam
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			this.fixedProfitCenter = new System.Windows.Forms.CheckBox();
			this.profitCenterLength = new System.Windows.Forms.NumericUpDown();
			this.profitCenterLengthLabel = new System.Windows.Forms.Label();
			this.auxiliaryLength = new System.Windows.Forms.NumericUpDown();
			this.auxiliary = new System.Windows.Forms.CheckBox();
			this.auxiliaryLengthLabel = new System.Windows.Forms.Label();
			this.fixedAuxiliary = new System.Windows.Forms.CheckBox();
			this.centralizator = new System.Windows.Forms.CheckBox();
			this.auxCollGridLabel = new System.Windows.Forms.Label();
			this.auxCollGrid = new System.Windows.Forms.DataGridView();
			this.AnalyticGroupBox = new System.Windows.Forms.GroupBox();
			this.AuxCollGroupBox = new System.Windows.Forms.GroupBox();
			this.AccountJournalGroupBox = new System.Windows.Forms.GroupBox();
			this.useJournalsAccountsParameters = new System.Windows.Forms.CheckBox();
			this.trimAccount = new System.Windows.Forms.CheckBox();
			this.decimalSeparator = new System.Windows.Forms.ComboBox();
			this.decimalSeparatorLabel = new System.Windows.Forms.Label();
			this.accountType = new System.Windows.Forms.DataGridView();
			this.accountTypeLabel = new System.Windows.Forms.Label();
			this.journalType = new System.Windows.Forms.DataGridView();
			this.journalTypeLabel = new System.Windows.Forms.Label();
			this.decimalNumber = new System.Windows.Forms.NumericUpDown();
			this.decimalNumberLabel = new System.Windows.Forms.Label();
			this.journalLength = new System.Windows.Forms.NumericUpDown();
			this.fixedGeneral = new System.Windows.Forms.CheckBox();
			this.journalLengthLabel = new System.Windows.Forms.Label();
			this.generalLength = new System.Windows.Forms.NumericUpDown();
			this.generalLengthLabel = new System.Windows.Forms.Label();
			this.cutVoucherRight = new System.Windows.Forms.CheckBox();
			this.cutPurposeRight = new System.Windows.Forms.CheckBox();
			this.capitalLetters = new System.Windows.Forms.CheckBox();
			this.purposeVoucherGroupBox = new System.Windows.Forms.GroupBox();
			this.ascii = new System.Windows.Forms.CheckBox();
			this.cutPurposeLeft = new System.Windows.Forms.CheckBox();
			this.cutPurposeLabel = new System.Windows.Forms.Label();
			this.cutVoucherLeft = new System.Windows.Forms.CheckBox();
			this.cutVoucherLabel = new System.Windows.Forms.Label();
			this.SetEuroForOldVersionsCheckBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.profitCenterLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.auxiliaryLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.auxCollGrid)).BeginInit();
			this.AnalyticGroupBox.SuspendLayout();
			this.AuxCollGroupBox.SuspendLayout();
			this.AccountJournalGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.accountType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.journalType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.decimalNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.journalLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.generalLength)).BeginInit();
			this.purposeVoucherGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// fixedProfitCenter
			// 
			this.fixedProfitCenter.AutoSize = true;
			this.fixedProfitCenter.Location = new System.Drawing.Point(97, 45);
			this.fixedProfitCenter.Name = "fixedProfitCenter";
			this.fixedProfitCenter.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.fixedProfitCenter.Size = new System.Drawing.Size(192, 17);
			this.fixedProfitCenter.TabIndex = 2;
			this.fixedProfitCenter.Text = "Postes analytiques de longueur fixe";
			this.fixedProfitCenter.UseVisualStyleBackColor = true;
			this.fixedProfitCenter.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// profitCenterLength
			// 
			this.profitCenterLength.Location = new System.Drawing.Point(281, 16);
			this.profitCenterLength.Name = "profitCenterLength";
			this.profitCenterLength.Size = new System.Drawing.Size(56, 20);
			this.profitCenterLength.TabIndex = 1;
			this.profitCenterLength.ValueChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// profitCenterLengthLabel
			// 
			this.profitCenterLengthLabel.AutoSize = true;
			this.profitCenterLengthLabel.Location = new System.Drawing.Point(67, 18);
			this.profitCenterLengthLabel.Name = "profitCenterLengthLabel";
			this.profitCenterLengthLabel.Size = new System.Drawing.Size(208, 13);
			this.profitCenterLengthLabel.TabIndex = 0;
			this.profitCenterLengthLabel.Text = "Longueur maximale des postes analytiques";
			// 
			// auxiliaryLength
			// 
			this.auxiliaryLength.Location = new System.Drawing.Point(282, 77);
			this.auxiliaryLength.Name = "auxiliaryLength";
			this.auxiliaryLength.Size = new System.Drawing.Size(56, 20);
			this.auxiliaryLength.TabIndex = 3;
			this.auxiliaryLength.ValueChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// auxiliary
			// 
			this.auxiliary.AutoSize = true;
			this.auxiliary.Location = new System.Drawing.Point(181, 53);
			this.auxiliary.Name = "auxiliary";
			this.auxiliary.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.auxiliary.Size = new System.Drawing.Size(115, 17);
			this.auxiliary.TabIndex = 1;
			this.auxiliary.Text = "Comptes auxiliaires";
			this.auxiliary.UseVisualStyleBackColor = true;
			this.auxiliary.CheckedChanged += new System.EventHandler(this.auxiliary_CheckedChanged);
			// 
			// auxiliaryLengthLabel
			// 
			this.auxiliaryLengthLabel.AutoSize = true;
			this.auxiliaryLengthLabel.Location = new System.Drawing.Point(67, 79);
			this.auxiliaryLengthLabel.Name = "auxiliaryLengthLabel";
			this.auxiliaryLengthLabel.Size = new System.Drawing.Size(209, 13);
			this.auxiliaryLengthLabel.TabIndex = 2;
			this.auxiliaryLengthLabel.Text = "Longueur maximale des comptes auxiliaires";
			// 
			// fixedAuxiliary
			// 
			this.fixedAuxiliary.AutoSize = true;
			this.fixedAuxiliary.Location = new System.Drawing.Point(103, 104);
			this.fixedAuxiliary.Name = "fixedAuxiliary";
			this.fixedAuxiliary.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.fixedAuxiliary.Size = new System.Drawing.Size(193, 17);
			this.fixedAuxiliary.TabIndex = 4;
			this.fixedAuxiliary.Text = "Comptes auxiliaires de longueur fixe";
			this.fixedAuxiliary.UseVisualStyleBackColor = true;
			this.fixedAuxiliary.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// centralizator
			// 
			this.centralizator.AutoSize = true;
			this.centralizator.Location = new System.Drawing.Point(148, 28);
			this.centralizator.Name = "centralizator";
			this.centralizator.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.centralizator.Size = new System.Drawing.Size(148, 17);
			this.centralizator.TabIndex = 0;
			this.centralizator.Text = "Centralisateurs / Collectifs";
			this.centralizator.UseVisualStyleBackColor = true;
			this.centralizator.CheckedChanged += new System.EventHandler(this.centralizator_CheckedChanged);
			// 
			// auxCollGridLabel
			// 
			this.auxCollGridLabel.AutoSize = true;
			this.auxCollGridLabel.Location = new System.Drawing.Point(403, 10);
			this.auxCollGridLabel.Name = "auxCollGridLabel";
			this.auxCollGridLabel.Size = new System.Drawing.Size(129, 13);
			this.auxCollGridLabel.TabIndex = 5;
			this.auxCollGridLabel.Text = "Collectifs / Centralisateurs";
			// 
			// auxCollGrid
			// 
			this.auxCollGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.auxCollGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.auxCollGrid.BackgroundColor = System.Drawing.Color.White;
			this.auxCollGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.auxCollGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.auxCollGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.auxCollGrid.DefaultCellStyle = dataGridViewCellStyle2;
			this.auxCollGrid.Location = new System.Drawing.Point(403, 28);
			this.auxCollGrid.Name = "auxCollGrid";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.auxCollGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.auxCollGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.auxCollGrid.Size = new System.Drawing.Size(382, 98);
			this.auxCollGrid.TabIndex = 6;
			this.auxCollGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.centralisatorChangeValue);
			// 
			// AnalyticGroupBox
			// 
			this.AnalyticGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.AnalyticGroupBox.Controls.Add(this.fixedProfitCenter);
			this.AnalyticGroupBox.Controls.Add(this.profitCenterLength);
			this.AnalyticGroupBox.Controls.Add(this.profitCenterLengthLabel);
			this.AnalyticGroupBox.Location = new System.Drawing.Point(397, 151);
			this.AnalyticGroupBox.Name = "AnalyticGroupBox";
			this.AnalyticGroupBox.Size = new System.Drawing.Size(397, 67);
			this.AnalyticGroupBox.TabIndex = 2;
			this.AnalyticGroupBox.TabStop = false;
			this.AnalyticGroupBox.Text = "Postes analytiques";
			this.AnalyticGroupBox.Visible = false;
			// 
			// AuxCollGroupBox
			// 
			this.AuxCollGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.AuxCollGroupBox.Controls.Add(this.auxCollGrid);
			this.AuxCollGroupBox.Controls.Add(this.auxCollGridLabel);
			this.AuxCollGroupBox.Controls.Add(this.auxiliaryLength);
			this.AuxCollGroupBox.Controls.Add(this.auxiliaryLengthLabel);
			this.AuxCollGroupBox.Controls.Add(this.centralizator);
			this.AuxCollGroupBox.Controls.Add(this.auxiliary);
			this.AuxCollGroupBox.Controls.Add(this.fixedAuxiliary);
			this.AuxCollGroupBox.Location = new System.Drawing.Point(0, 247);
			this.AuxCollGroupBox.Name = "AuxCollGroupBox";
			this.AuxCollGroupBox.Size = new System.Drawing.Size(794, 132);
			this.AuxCollGroupBox.TabIndex = 3;
			this.AuxCollGroupBox.TabStop = false;
			this.AuxCollGroupBox.Text = "Comptes collectifs, centralisateurs et auxiliaires";
			this.AuxCollGroupBox.Visible = false;
			// 
			// AccountJournalGroupBox
			// 
			this.AccountJournalGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.AccountJournalGroupBox.Controls.Add(this.useJournalsAccountsParameters);
			this.AccountJournalGroupBox.Controls.Add(this.trimAccount);
			this.AccountJournalGroupBox.Controls.Add(this.decimalSeparator);
			this.AccountJournalGroupBox.Controls.Add(this.decimalSeparatorLabel);
			this.AccountJournalGroupBox.Controls.Add(this.accountType);
			this.AccountJournalGroupBox.Controls.Add(this.accountTypeLabel);
			this.AccountJournalGroupBox.Controls.Add(this.journalType);
			this.AccountJournalGroupBox.Controls.Add(this.journalTypeLabel);
			this.AccountJournalGroupBox.Controls.Add(this.decimalNumber);
			this.AccountJournalGroupBox.Controls.Add(this.decimalNumberLabel);
			this.AccountJournalGroupBox.Controls.Add(this.journalLength);
			this.AccountJournalGroupBox.Controls.Add(this.fixedGeneral);
			this.AccountJournalGroupBox.Controls.Add(this.journalLengthLabel);
			this.AccountJournalGroupBox.Controls.Add(this.generalLength);
			this.AccountJournalGroupBox.Controls.Add(this.generalLengthLabel);
			this.AccountJournalGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.AccountJournalGroupBox.Location = new System.Drawing.Point(0, 0);
			this.AccountJournalGroupBox.Name = "AccountJournalGroupBox";
			this.AccountJournalGroupBox.Size = new System.Drawing.Size(794, 145);
			this.AccountJournalGroupBox.TabIndex = 0;
			this.AccountJournalGroupBox.TabStop = false;
			this.AccountJournalGroupBox.Text = "Montants, journaux et comptes généraux";
			// 
			// useJournalsAccountsParameters
			// 
			this.useJournalsAccountsParameters.AutoSize = true;
			this.useJournalsAccountsParameters.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.useJournalsAccountsParameters.Location = new System.Drawing.Point(403, 122);
			this.useJournalsAccountsParameters.Name = "useJournalsAccountsParameters";
			this.useJournalsAccountsParameters.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.useJournalsAccountsParameters.Size = new System.Drawing.Size(260, 17);
			this.useJournalsAccountsParameters.TabIndex = 14;
			this.useJournalsAccountsParameters.Text = "Répercuter ce paramétrage à la liste des comptes";
			this.useJournalsAccountsParameters.UseVisualStyleBackColor = true;
			this.useJournalsAccountsParameters.CheckedChanged += new System.EventHandler(this.useJournalsAccountsParameters_CheckedChanged);
			// 
			// trimAccount
			// 
			this.trimAccount.AutoSize = true;
			this.trimAccount.Location = new System.Drawing.Point(104, 124);
			this.trimAccount.Name = "trimAccount";
			this.trimAccount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.trimAccount.Size = new System.Drawing.Size(192, 17);
			this.trimAccount.TabIndex = 8;
			this.trimAccount.Text = "Supprimer les zéros non-significatifs";
			this.trimAccount.UseVisualStyleBackColor = true;
			this.trimAccount.CheckedChanged += new System.EventHandler(this.trimAccount_CheckedChanged);
			// 
			// decimalSeparator
			// 
			this.decimalSeparator.FormattingEnabled = true;
			this.decimalSeparator.Location = new System.Drawing.Point(282, 18);
			this.decimalSeparator.Name = "decimalSeparator";
			this.decimalSeparator.Size = new System.Drawing.Size(88, 21);
			this.decimalSeparator.TabIndex = 13;
			this.decimalSeparator.SelectedIndexChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// decimalSeparatorLabel
			// 
			this.decimalSeparatorLabel.AutoSize = true;
			this.decimalSeparatorLabel.Location = new System.Drawing.Point(219, 21);
			this.decimalSeparatorLabel.Name = "decimalSeparatorLabel";
			this.decimalSeparatorLabel.Size = new System.Drawing.Size(59, 13);
			this.decimalSeparatorLabel.TabIndex = 12;
			this.decimalSeparatorLabel.Text = "Séparateur";
			// 
			// accountType
			// 
			this.accountType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.accountType.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.accountType.BackgroundColor = System.Drawing.Color.White;
			this.accountType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.accountType.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.accountType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.accountType.DefaultCellStyle = dataGridViewCellStyle5;
			this.accountType.Location = new System.Drawing.Point(597, 19);
			this.accountType.Name = "accountType";
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.accountType.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
			this.accountType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.accountType.Size = new System.Drawing.Size(188, 97);
			this.accountType.TabIndex = 10;
			this.accountType.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.AccountTypeChangeValue);
			// 
			// accountTypeLabel
			// 
			this.accountTypeLabel.AutoSize = true;
			this.accountTypeLabel.Location = new System.Drawing.Point(597, 0);
			this.accountTypeLabel.Name = "accountTypeLabel";
			this.accountTypeLabel.Size = new System.Drawing.Size(89, 13);
			this.accountTypeLabel.TabIndex = 9;
			this.accountTypeLabel.Text = "Type de comptes";
			// 
			// journalType
			// 
			this.journalType.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.journalType.BackgroundColor = System.Drawing.Color.White;
			this.journalType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.journalType.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.journalType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.journalType.DefaultCellStyle = dataGridViewCellStyle8;
			this.journalType.Location = new System.Drawing.Point(403, 18);
			this.journalType.Name = "journalType";
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.journalType.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
			this.journalType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.journalType.Size = new System.Drawing.Size(179, 98);
			this.journalType.TabIndex = 8;
			this.journalType.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.JournalTypeChangeValue);
			// 
			// journalTypeLabel
			// 
			this.journalTypeLabel.AutoSize = true;
			this.journalTypeLabel.Location = new System.Drawing.Point(402, 0);
			this.journalTypeLabel.Name = "journalTypeLabel";
			this.journalTypeLabel.Size = new System.Drawing.Size(89, 13);
			this.journalTypeLabel.TabIndex = 7;
			this.journalTypeLabel.Text = "Type de journaux";
			// 
			// decimalNumber
			// 
			this.decimalNumber.Location = new System.Drawing.Point(151, 19);
			this.decimalNumber.Name = "decimalNumber";
			this.decimalNumber.Size = new System.Drawing.Size(56, 20);
			this.decimalNumber.TabIndex = 1;
			this.decimalNumber.ValueChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// decimalNumberLabel
			// 
			this.decimalNumberLabel.AutoSize = true;
			this.decimalNumberLabel.Location = new System.Drawing.Point(36, 21);
			this.decimalNumberLabel.Name = "decimalNumberLabel";
			this.decimalNumberLabel.Size = new System.Drawing.Size(109, 13);
			this.decimalNumberLabel.TabIndex = 0;
			this.decimalNumberLabel.Text = "Nombre de décimales";
			// 
			// journalLength
			// 
			this.journalLength.Location = new System.Drawing.Point(282, 45);
			this.journalLength.Name = "journalLength";
			this.journalLength.Size = new System.Drawing.Size(56, 20);
			this.journalLength.TabIndex = 6;
			this.journalLength.ValueChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// fixedGeneral
			// 
			this.fixedGeneral.AutoSize = true;
			this.fixedGeneral.Location = new System.Drawing.Point(104, 99);
			this.fixedGeneral.Name = "fixedGeneral";
			this.fixedGeneral.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.fixedGeneral.Size = new System.Drawing.Size(192, 17);
			this.fixedGeneral.TabIndex = 4;
			this.fixedGeneral.Text = "Comptes généraux de longueur fixe";
			this.fixedGeneral.UseVisualStyleBackColor = true;
			this.fixedGeneral.CheckedChanged += new System.EventHandler(this.fixedGeneral_CheckedChanged);
			// 
			// journalLengthLabel
			// 
			this.journalLengthLabel.AutoSize = true;
			this.journalLengthLabel.Location = new System.Drawing.Point(84, 48);
			this.journalLengthLabel.Name = "journalLengthLabel";
			this.journalLengthLabel.Size = new System.Drawing.Size(193, 13);
			this.journalLengthLabel.TabIndex = 5;
			this.journalLengthLabel.Text = "Longueur maximale des codes journaux";
			// 
			// generalLength
			// 
			this.generalLength.Location = new System.Drawing.Point(282, 72);
			this.generalLength.Name = "generalLength";
			this.generalLength.Size = new System.Drawing.Size(56, 20);
			this.generalLength.TabIndex = 3;
			this.generalLength.ValueChanged += new System.EventHandler(this.UpdateMainForm);
			// 
			// generalLengthLabel
			// 
			this.generalLengthLabel.AutoSize = true;
			this.generalLengthLabel.Location = new System.Drawing.Point(69, 74);
			this.generalLengthLabel.Name = "generalLengthLabel";
			this.generalLengthLabel.Size = new System.Drawing.Size(208, 13);
			this.generalLengthLabel.TabIndex = 2;
			this.generalLengthLabel.Text = "Longueur maximale des comptes généraux";
			// 
			// cutVoucherRight
			// 
			this.cutVoucherRight.AutoSize = true;
			this.cutVoucherRight.Location = new System.Drawing.Point(309, 20);
			this.cutVoucherRight.Name = "cutVoucherRight";
			this.cutVoucherRight.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cutVoucherRight.Size = new System.Drawing.Size(61, 17);
			this.cutVoucherRight.TabIndex = 2;
			this.cutVoucherRight.Text = "à droite";
			this.cutVoucherRight.UseVisualStyleBackColor = true;
			this.cutVoucherRight.CheckedChanged += new System.EventHandler(this.cutVoucherRight_CheckedChanged);
			// 
			// cutPurposeRight
			// 
			this.cutPurposeRight.AutoSize = true;
			this.cutPurposeRight.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cutPurposeRight.Location = new System.Drawing.Point(309, 45);
			this.cutPurposeRight.Name = "cutPurposeRight";
			this.cutPurposeRight.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cutPurposeRight.Size = new System.Drawing.Size(61, 17);
			this.cutPurposeRight.TabIndex = 5;
			this.cutPurposeRight.Text = "à droite";
			this.cutPurposeRight.UseVisualStyleBackColor = true;
			this.cutPurposeRight.CheckedChanged += new System.EventHandler(this.cutPurposeRight_CheckedChanged);
			// 
			// capitalLetters
			// 
			this.capitalLetters.AutoSize = true;
			this.capitalLetters.Location = new System.Drawing.Point(216, 68);
			this.capitalLetters.Name = "capitalLetters";
			this.capitalLetters.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.capitalLetters.Size = new System.Drawing.Size(79, 17);
			this.capitalLetters.TabIndex = 6;
			this.capitalLetters.Text = "Majuscules";
			this.capitalLetters.UseVisualStyleBackColor = true;
			this.capitalLetters.CheckedChanged += new System.EventHandler(this.capitalLetters_CheckedChanged);
			// 
			// purposeVoucherGroupBox
			// 
			this.purposeVoucherGroupBox.Controls.Add(this.ascii);
			this.purposeVoucherGroupBox.Controls.Add(this.cutPurposeLeft);
			this.purposeVoucherGroupBox.Controls.Add(this.cutPurposeLabel);
			this.purposeVoucherGroupBox.Controls.Add(this.cutVoucherLeft);
			this.purposeVoucherGroupBox.Controls.Add(this.cutVoucherLabel);
			this.purposeVoucherGroupBox.Controls.Add(this.cutVoucherRight);
			this.purposeVoucherGroupBox.Controls.Add(this.capitalLetters);
			this.purposeVoucherGroupBox.Controls.Add(this.cutPurposeRight);
			this.purposeVoucherGroupBox.Location = new System.Drawing.Point(0, 151);
			this.purposeVoucherGroupBox.Name = "purposeVoucherGroupBox";
			this.purposeVoucherGroupBox.Size = new System.Drawing.Size(391, 90);
			this.purposeVoucherGroupBox.TabIndex = 1;
			this.purposeVoucherGroupBox.TabStop = false;
			this.purposeVoucherGroupBox.Text = "Numéros de pièces et libellés";
			// 
			// ascii
			// 
			this.ascii.AutoSize = true;
			this.ascii.Location = new System.Drawing.Point(317, 68);
			this.ascii.Name = "ascii";
			this.ascii.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ascii.Size = new System.Drawing.Size(53, 17);
			this.ascii.TabIndex = 7;
			this.ascii.Text = "ASCII";
			this.ascii.UseVisualStyleBackColor = true;
			this.ascii.CheckedChanged += new System.EventHandler(this.ascii_CheckedChanged);
			// 
			// cutPurposeLeft
			// 
			this.cutPurposeLeft.AutoSize = true;
			this.cutPurposeLeft.Location = new System.Drawing.Point(224, 45);
			this.cutPurposeLeft.Name = "cutPurposeLeft";
			this.cutPurposeLeft.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cutPurposeLeft.Size = new System.Drawing.Size(71, 17);
			this.cutPurposeLeft.TabIndex = 4;
			this.cutPurposeLeft.Text = "à gauche";
			this.cutPurposeLeft.UseVisualStyleBackColor = true;
			this.cutPurposeLeft.CheckedChanged += new System.EventHandler(this.cutPurposeLeft_CheckedChanged);
			// 
			// cutPurposeLabel
			// 
			this.cutPurposeLabel.AutoSize = true;
			this.cutPurposeLabel.Location = new System.Drawing.Point(110, 46);
			this.cutPurposeLabel.Name = "cutPurposeLabel";
			this.cutPurposeLabel.Size = new System.Drawing.Size(106, 13);
			this.cutPurposeLabel.TabIndex = 3;
			this.cutPurposeLabel.Text = "Tronquer les libellés :";
			// 
			// cutVoucherLeft
			// 
			this.cutVoucherLeft.AutoSize = true;
			this.cutVoucherLeft.Location = new System.Drawing.Point(224, 20);
			this.cutVoucherLeft.Name = "cutVoucherLeft";
			this.cutVoucherLeft.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cutVoucherLeft.Size = new System.Drawing.Size(71, 17);
			this.cutVoucherLeft.TabIndex = 1;
			this.cutVoucherLeft.Text = "à gauche";
			this.cutVoucherLeft.UseVisualStyleBackColor = true;
			this.cutVoucherLeft.CheckedChanged += new System.EventHandler(this.cutVoucherLeft_CheckedChanged);
			// 
			// cutVoucherLabel
			// 
			this.cutVoucherLabel.AutoSize = true;
			this.cutVoucherLabel.Location = new System.Drawing.Point(57, 21);
			this.cutVoucherLabel.Name = "cutVoucherLabel";
			this.cutVoucherLabel.Size = new System.Drawing.Size(159, 13);
			this.cutVoucherLabel.TabIndex = 0;
			this.cutVoucherLabel.Text = "Tronquer les numéros de pièce :";
			// 
			// SetEuroForOldVersionsCheckBox
			// 
			this.SetEuroForOldVersionsCheckBox.AutoSize = true;
			this.SetEuroForOldVersionsCheckBox.Location = new System.Drawing.Point(463, 224);
			this.SetEuroForOldVersionsCheckBox.Name = "SetEuroForOldVersionsCheckBox";
			this.SetEuroForOldVersionsCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.SetEuroForOldVersionsCheckBox.Size = new System.Drawing.Size(223, 17);
			this.SetEuroForOldVersionsCheckBox.TabIndex = 7;
			this.SetEuroForOldVersionsCheckBox.Text = "Préciser Euro pour les anciennes versions";
			this.SetEuroForOldVersionsCheckBox.UseVisualStyleBackColor = true;
			this.SetEuroForOldVersionsCheckBox.CheckedChanged += new System.EventHandler(this.SetEuroForOldVersionsCheckBox_CheckedChanged);
			// 
			// CtrlFormatParam
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.SetEuroForOldVersionsCheckBox);
			this.Controls.Add(this.AccountJournalGroupBox);
			this.Controls.Add(this.purposeVoucherGroupBox);
			this.Controls.Add(this.AnalyticGroupBox);
			this.Controls.Add(this.AuxCollGroupBox);
			this.Name = "CtrlFormatParam";
			this.Size = new System.Drawing.Size(794, 382);
			((System.ComponentModel.ISupportInitialize)(this.profitCenterLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.auxiliaryLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.auxCollGrid)).EndInit();
			this.AnalyticGroupBox.ResumeLayout(false);
			this.AnalyticGroupBox.PerformLayout();
			this.AuxCollGroupBox.ResumeLayout(false);
			this.AuxCollGroupBox.PerformLayout();
			this.AccountJournalGroupBox.ResumeLayout(false);
			this.AccountJournalGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.accountType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.journalType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.decimalNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.journalLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.generalLength)).EndInit();
			this.purposeVoucherGroupBox.ResumeLayout(false);
			this.purposeVoucherGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.DataGridView auxCollGrid;
		private System.Windows.Forms.CheckBox fixedAuxiliary;
		private System.Windows.Forms.Label profitCenterLengthLabel;
		private System.Windows.Forms.Label auxiliaryLengthLabel;
		private System.Windows.Forms.CheckBox centralizator;
		private System.Windows.Forms.CheckBox auxiliary;
		private System.Windows.Forms.NumericUpDown profitCenterLength;
		private System.Windows.Forms.NumericUpDown auxiliaryLength;
		private System.Windows.Forms.Label auxCollGridLabel;
		private System.Windows.Forms.CheckBox fixedProfitCenter;
		private System.Windows.Forms.GroupBox AuxCollGroupBox;
		private System.Windows.Forms.GroupBox AnalyticGroupBox;
		private System.Windows.Forms.CheckBox cutVoucherRight;
		private System.Windows.Forms.CheckBox cutPurposeRight;
		private System.Windows.Forms.CheckBox capitalLetters;
		private System.Windows.Forms.GroupBox AccountJournalGroupBox;
		private System.Windows.Forms.DataGridView accountType;
		private System.Windows.Forms.Label accountTypeLabel;
		private System.Windows.Forms.DataGridView journalType;
		private System.Windows.Forms.Label journalTypeLabel;
		private System.Windows.Forms.NumericUpDown decimalNumber;
		private System.Windows.Forms.Label decimalNumberLabel;
		private System.Windows.Forms.NumericUpDown journalLength;
		private System.Windows.Forms.CheckBox fixedGeneral;
		private System.Windows.Forms.Label journalLengthLabel;
		private System.Windows.Forms.NumericUpDown generalLength;
		private System.Windows.Forms.Label generalLengthLabel;
		private System.Windows.Forms.GroupBox purposeVoucherGroupBox;
		private System.Windows.Forms.CheckBox cutVoucherLeft;
		private System.Windows.Forms.Label cutVoucherLabel;
		private System.Windows.Forms.CheckBox cutPurposeLeft;
		private System.Windows.Forms.Label cutPurposeLabel;
		private System.Windows.Forms.CheckBox ascii;
		private System.Windows.Forms.Label decimalSeparatorLabel;
		private System.Windows.Forms.ComboBox decimalSeparator;
		private System.Windows.Forms.CheckBox trimAccount;
		private System.Windows.Forms.CheckBox useJournalsAccountsParameters;
		private System.Windows.Forms.CheckBox SetEuroForOldVersionsCheckBox;
	}
}
