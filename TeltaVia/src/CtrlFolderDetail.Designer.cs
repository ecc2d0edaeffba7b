namespace TeltaVia
{
    partial class CtrlFolderDetail
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fileTextBox = new System.Windows.Forms.TextBox();
            this.fileSearch = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.fileLabel = new System.Windows.Forms.Label();
            this.transfertGroupBox = new System.Windows.Forms.GroupBox();
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.zipSearch = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.zipFileName = new System.Windows.Forms.TextBox();
            this.zipPassword = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.sendByMail = new System.Windows.Forms.CheckBox();
            this.zipProtect = new System.Windows.Forms.CheckBox();
            this.zipFile = new System.Windows.Forms.CheckBox();
            this.parametersGroupBox = new System.Windows.Forms.GroupBox();
            this.exportOnlyFolderCurrency = new System.Windows.Forms.CheckBox();
            this.allowUnBalancedExport = new System.Windows.Forms.CheckBox();
            this.genSubByBalancedAmount = new System.Windows.Forms.CheckBox();
            this.genSubByVoucher = new System.Windows.Forms.CheckBox();
            this.redatingAN = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.folderNumber = new System.Windows.Forms.TextBox();
            this.endingDate = new System.Windows.Forms.DateTimePicker();
            this.startingDate = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.currency = new System.Windows.Forms.TextBox();
            this.transfertGroupBox.SuspendLayout();
            this.optionsGroupBox.SuspendLayout();
            this.parametersGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileTextBox
            // 
            this.fileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileTextBox.Location = new System.Drawing.Point(161, 21);
            this.fileTextBox.Name = "fileTextBox";
            this.fileTextBox.Size = new System.Drawing.Size(587, 20);
            this.fileTextBox.TabIndex = 1;
            this.fileTextBox.TextChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // fileSearch
            // 
            this.fileSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.fileSearch.Location = new System.Drawing.Point(754, 19);
            this.fileSearch.Name = "fileSearch";
            this.fileSearch.Size = new System.Drawing.Size(34, 23);
            this.fileSearch.TabIndex = 2;
            this.fileSearch.Text = "...";
            this.fileSearch.UseVisualStyleBackColor = true;
            this.fileSearch.Click += new System.EventHandler(this.fileSearch_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // fileLabel
            // 
            this.fileLabel.AutoSize = true;
            this.fileLabel.Location = new System.Drawing.Point(63, 24);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Size = new System.Drawing.Size(92, 13);
            this.fileLabel.TabIndex = 0;
            this.fileLabel.Text = "Fichier destination";
            // 
            // transfertGroupBox
            // 
            this.transfertGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.transfertGroupBox.Controls.Add(this.fileTextBox);
            this.transfertGroupBox.Controls.Add(this.fileSearch);
            this.transfertGroupBox.Controls.Add(this.fileLabel);
            this.transfertGroupBox.Location = new System.Drawing.Point(0, 3);
            this.transfertGroupBox.Name = "transfertGroupBox";
            this.transfertGroupBox.Size = new System.Drawing.Size(794, 58);
            this.transfertGroupBox.TabIndex = 0;
            this.transfertGroupBox.TabStop = false;
            this.transfertGroupBox.Text = "Paramètres de l\'échange";
            // 
            // optionsGroupBox
            // 
            this.optionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optionsGroupBox.Controls.Add(this.zipSearch);
            this.optionsGroupBox.Controls.Add(this.label7);
            this.optionsGroupBox.Controls.Add(this.zipFileName);
            this.optionsGroupBox.Controls.Add(this.zipPassword);
            this.optionsGroupBox.Controls.Add(this.label6);
            this.optionsGroupBox.Controls.Add(this.sendByMail);
            this.optionsGroupBox.Controls.Add(this.zipProtect);
            this.optionsGroupBox.Controls.Add(this.zipFile);
            this.optionsGroupBox.Location = new System.Drawing.Point(0, 67);
            this.optionsGroupBox.Name = "optionsGroupBox";
            this.optionsGroupBox.Size = new System.Drawing.Size(794, 118);
            this.optionsGroupBox.TabIndex = 1;
            this.optionsGroupBox.TabStop = false;
            this.optionsGroupBox.Text = "Options de l\'échange";
            // 
            // zipSearch
            // 
            this.zipSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.zipSearch.Location = new System.Drawing.Point(754, 40);
            this.zipSearch.Name = "zipSearch";
            this.zipSearch.Size = new System.Drawing.Size(34, 23);
            this.zipSearch.TabIndex = 3;
            this.zipSearch.Text = "...";
            this.zipSearch.UseVisualStyleBackColor = true;
            this.zipSearch.Click += new System.EventHandler(this.zipSearch_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(192, 45);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(93, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Nom du fichier Zip";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // zipFileName
            // 
            this.zipFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zipFileName.Location = new System.Drawing.Point(293, 42);
            this.zipFileName.Name = "zipFileName";
            this.zipFileName.Size = new System.Drawing.Size(455, 20);
            this.zipFileName.TabIndex = 5;
            this.zipFileName.TextChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // zipPassword
            // 
            this.zipPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zipPassword.Location = new System.Drawing.Point(588, 68);
            this.zipPassword.Name = "zipPassword";
            this.zipPassword.Size = new System.Drawing.Size(160, 20);
            this.zipPassword.TabIndex = 4;
            this.zipPassword.TextChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(510, 71);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Mot de Passe";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sendByMail
            // 
            this.sendByMail.AutoSize = true;
            this.sendByMail.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.sendByMail.Location = new System.Drawing.Point(72, 93);
            this.sendByMail.Name = "sendByMail";
            this.sendByMail.Size = new System.Drawing.Size(104, 17);
            this.sendByMail.TabIndex = 2;
            this.sendByMail.Text = "Envoyer par mail";
            this.sendByMail.UseVisualStyleBackColor = true;
            this.sendByMail.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // zipProtect
            // 
            this.zipProtect.AutoSize = true;
            this.zipProtect.Location = new System.Drawing.Point(293, 70);
            this.zipProtect.Name = "zipProtect";
            this.zipProtect.Size = new System.Drawing.Size(194, 17);
            this.zipProtect.TabIndex = 1;
            this.zipProtect.Text = "Protéger le Zip par un mot de passe";
            this.zipProtect.UseVisualStyleBackColor = true;
            this.zipProtect.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // zipFile
            // 
            this.zipFile.AutoSize = true;
            this.zipFile.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.zipFile.Location = new System.Drawing.Point(17, 19);
            this.zipFile.Name = "zipFile";
            this.zipFile.Size = new System.Drawing.Size(159, 17);
            this.zipFile.TabIndex = 0;
            this.zipFile.Text = "Inclure le fichier dans un Zip";
            this.zipFile.UseVisualStyleBackColor = true;
            this.zipFile.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // parametersGroupBox
            // 
            this.parametersGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.parametersGroupBox.Controls.Add(this.currency);
            this.parametersGroupBox.Controls.Add(this.label2);
            this.parametersGroupBox.Controls.Add(this.exportOnlyFolderCurrency);
            this.parametersGroupBox.Controls.Add(this.allowUnBalancedExport);
            this.parametersGroupBox.Controls.Add(this.genSubByBalancedAmount);
            this.parametersGroupBox.Controls.Add(this.genSubByVoucher);
            this.parametersGroupBox.Controls.Add(this.redatingAN);
            this.parametersGroupBox.Controls.Add(this.label4);
            this.parametersGroupBox.Controls.Add(this.label3);
            this.parametersGroupBox.Controls.Add(this.label1);
            this.parametersGroupBox.Controls.Add(this.folderNumber);
            this.parametersGroupBox.Controls.Add(this.endingDate);
            this.parametersGroupBox.Controls.Add(this.startingDate);
            this.parametersGroupBox.Location = new System.Drawing.Point(0, 191);
            this.parametersGroupBox.Name = "parametersGroupBox";
            this.parametersGroupBox.Size = new System.Drawing.Size(794, 162);
            this.parametersGroupBox.TabIndex = 2;
            this.parametersGroupBox.TabStop = false;
            this.parametersGroupBox.Text = "Paramètres du dossier";
            // 
            // exportOnlyFolderCurrency
            // 
            this.exportOnlyFolderCurrency.AutoSize = true;
            this.exportOnlyFolderCurrency.Location = new System.Drawing.Point(453, 76);
            this.exportOnlyFolderCurrency.Name = "exportOnlyFolderCurrency";
            this.exportOnlyFolderCurrency.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.exportOnlyFolderCurrency.Size = new System.Drawing.Size(291, 17);
            this.exportOnlyFolderCurrency.TabIndex = 16;
            this.exportOnlyFolderCurrency.Text = "Transférer uniquement les écritures en devise du dossier";
            this.exportOnlyFolderCurrency.UseVisualStyleBackColor = true;
            this.exportOnlyFolderCurrency.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // allowUnBalancedExport
            // 
            this.allowUnBalancedExport.AutoSize = true;
            this.allowUnBalancedExport.Location = new System.Drawing.Point(453, 99);
            this.allowUnBalancedExport.Name = "allowUnBalancedExport";
            this.allowUnBalancedExport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.allowUnBalancedExport.Size = new System.Drawing.Size(236, 17);
            this.allowUnBalancedExport.TabIndex = 15;
            this.allowUnBalancedExport.Text = "Autoriser l\'export des écritures déséquilibrées";
            this.allowUnBalancedExport.UseVisualStyleBackColor = true;
            this.allowUnBalancedExport.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // genSubByBalancedAmount
            // 
            this.genSubByBalancedAmount.AutoSize = true;
            this.genSubByBalancedAmount.Location = new System.Drawing.Point(161, 99);
            this.genSubByBalancedAmount.Name = "genSubByBalancedAmount";
            this.genSubByBalancedAmount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.genSubByBalancedAmount.Size = new System.Drawing.Size(238, 17);
            this.genSubByBalancedAmount.TabIndex = 14;
            this.genSubByBalancedAmount.Text = "Générer des écritures par solde progressif nul";
            this.genSubByBalancedAmount.UseVisualStyleBackColor = true;
            this.genSubByBalancedAmount.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // genSubByVoucher
            // 
            this.genSubByVoucher.AutoSize = true;
            this.genSubByVoucher.Location = new System.Drawing.Point(161, 76);
            this.genSubByVoucher.Name = "genSubByVoucher";
            this.genSubByVoucher.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.genSubByVoucher.Size = new System.Drawing.Size(227, 17);
            this.genSubByVoucher.TabIndex = 13;
            this.genSubByVoucher.Text = "Générer des écritures par numéro de pièce";
            this.genSubByVoucher.UseVisualStyleBackColor = true;
            this.genSubByVoucher.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // redatingAN
            // 
            this.redatingAN.AutoSize = true;
            this.redatingAN.Location = new System.Drawing.Point(161, 122);
            this.redatingAN.Name = "redatingAN";
            this.redatingAN.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.redatingAN.Size = new System.Drawing.Size(220, 17);
            this.redatingAN.TabIndex = 12;
            this.redatingAN.Text = "Dater les AN au premier jour de l\'exercice";
            this.redatingAN.UseVisualStyleBackColor = true;
            this.redatingAN.CheckedChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(450, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Fin d\'exercice";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(55, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Numéro de dossier";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(63, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Début d\'exercice";
            // 
            // folderNumber
            // 
            this.folderNumber.Location = new System.Drawing.Point(161, 45);
            this.folderNumber.Name = "folderNumber";
            this.folderNumber.Size = new System.Drawing.Size(200, 20);
            this.folderNumber.TabIndex = 4;
            this.folderNumber.TextChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // endingDate
            // 
            this.endingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.endingDate.Location = new System.Drawing.Point(548, 19);
            this.endingDate.Name = "endingDate";
            this.endingDate.Size = new System.Drawing.Size(200, 20);
            this.endingDate.TabIndex = 1;
            this.endingDate.ValueChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // startingDate
            // 
            this.startingDate.Location = new System.Drawing.Point(161, 19);
            this.startingDate.Name = "startingDate";
            this.startingDate.Size = new System.Drawing.Size(200, 20);
            this.startingDate.TabIndex = 0;
            this.startingDate.ValueChanged += new System.EventHandler(this.UpdateMainForm);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(450, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Devise du dossier";
            // 
            // currency
            // 
            this.currency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currency.Location = new System.Drawing.Point(548, 45);
            this.currency.Name = "currency";
            this.currency.ReadOnly = true;
            this.currency.Size = new System.Drawing.Size(200, 20);
            this.currency.TabIndex = 18;
            // 
            // CtrlFolderDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.parametersGroupBox);
            this.Controls.Add(this.optionsGroupBox);
            this.Controls.Add(this.transfertGroupBox);
            this.DoubleBuffered = true;
            this.Name = "CtrlFolderDetail";
            this.Size = new System.Drawing.Size(794, 470);
            this.transfertGroupBox.ResumeLayout(false);
            this.transfertGroupBox.PerformLayout();
            this.optionsGroupBox.ResumeLayout(false);
            this.optionsGroupBox.PerformLayout();
            this.parametersGroupBox.ResumeLayout(false);
            this.parametersGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MainForm mainForm;
        private System.Windows.Forms.TextBox fileTextBox;
        private System.Windows.Forms.Button fileSearch;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label fileLabel;
        private System.Windows.Forms.GroupBox transfertGroupBox;
        private System.Windows.Forms.GroupBox optionsGroupBox;
        private System.Windows.Forms.GroupBox parametersGroupBox;
        private System.Windows.Forms.TextBox folderNumber;
        private System.Windows.Forms.DateTimePicker endingDate;
        private System.Windows.Forms.DateTimePicker startingDate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox zipFileName;
        private System.Windows.Forms.TextBox zipPassword;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox sendByMail;
        private System.Windows.Forms.CheckBox zipProtect;
        private System.Windows.Forms.CheckBox zipFile;
        private System.Windows.Forms.Button zipSearch;
        private System.Windows.Forms.CheckBox redatingAN;
        private System.Windows.Forms.CheckBox genSubByBalancedAmount;
        private System.Windows.Forms.CheckBox genSubByVoucher;
        private System.Windows.Forms.CheckBox allowUnBalancedExport;
        private System.Windows.Forms.CheckBox exportOnlyFolderCurrency;
        private System.Windows.Forms.TextBox currency;
        private System.Windows.Forms.Label label2;
    }
}
