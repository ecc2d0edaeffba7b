/*
 * Shows and edits the selected folder's exchange settings: the file to read or write, zip and mail
 * options, and folder parameters such as fiscal dates, folder number and currency. On Load it asks
 * the main form to copy the folder, sets help, title and navigation, then rebinds every control to
 * a property of mainForm.SelectedFolder. The direction flag Format1To2 decides whether the path
 * box edits OutputFile or InputFile and which controls are enabled. Every edit raises
 * UpdateMainForm, which keeps the zip options consistent, records the last file path and marks the
 * main form modified. The two browse buttons open file dialogs and write the chosen path to both
 * the text box and the folder.
 */
#region Usings

using System;
using System.Windows.Forms;

#endregion Usings

namespace TeltaVia
{
    public partial class CtrlFolderDetail : UserControl
    {
        #region Constructor

        /// <summary>
        /// The main form must be set before any handler runs, because Load and UpdateMainForm both
        /// read it without further setup.
        /// </summary>
        public CtrlFolderDetail(MainForm main)
        {
            InitializeComponent();
            mainForm = main;
            Load += CtrlFolderDetail_Load;
        }

        #endregion Constructor

        #region Control Events

        private void CtrlFolderDetail_Load(object sender, EventArgs e)
        {
            mainForm.CopyFolder();
            mainForm.LoadHelp(true, "HelpFolderDetails.rtf");

            mainForm.SetTitle(@"Paramétrage PRIVIVAN");
            mainForm.EnablePrevious();
            mainForm.EnableNext();
            startingDate.Visible = true;
            endingDate.Visible = true;

            // Existing bindings are cleared before new ones are added, because adding a second
            // binding for the same control property throws; clearing also unbinds the controls
            // when no folder is selected.
            fileTextBox.DataBindings.Clear();
            startingDate.DataBindings.Clear();
            endingDate.DataBindings.Clear();
            folderNumber.DataBindings.Clear();
            currency.DataBindings.Clear();
            zipFile.DataBindings.Clear();
            zipFileName.DataBindings.Clear();
            zipProtect.DataBindings.Clear();
            zipPassword.DataBindings.Clear();
            sendByMail.DataBindings.Clear();
            redatingAN.DataBindings.Clear();
            genSubByBalancedAmount.DataBindings.Clear();
            genSubByVoucher.DataBindings.Clear();
            allowUnBalancedExport.DataBindings.Clear();
            exportOnlyFolderCurrency.DataBindings.Clear();

            // With no folder selected the controls stay unbound, and only the Updated flag is
            // reset.
            if (mainForm.SelectedFolder != null)
            {
                // Format1To2 binds the box to OutputFile and enables the zip and mail options; the
                // other direction binds it to InputFile and disables them.
                if (mainForm.SelectedFolder.Format1To2)
                {
                    fileLabel.Text = @"Fichier destination";
                    fileTextBox.DataBindings.Add(new Binding(@"Text", mainForm.SelectedFolder, @"OutputFile"));
                    // An empty output path is filled first from the format's default export name,
                    // then from the folder name. For example, OutputPath "C:\Out", Name "Compta"
                    // and extension "txt" give "C:\Out\Compta.txt".
                    if (string.IsNullOrEmpty(mainForm.SelectedFolder.OutputFile))
                    {
                        if (!string.IsNullOrEmpty(mainForm.CurrentOpenBS.Format2.DefaultFileNameExport))
                        {
                            mainForm.SelectedFolder.OutputFile = mainForm.OutputPath + @"\" + mainForm.CurrentOpenBS.Format2.DefaultFileNameExport;
                        }
                        else
                        {
                            // dérivé du nom du Dossier (SelectedFolder.Name)
                            var fileExtension = mainForm.CurrentOpenBS.Format2.FileExtensionExport;
                            if (!string.IsNullOrEmpty(fileExtension))
                            {
                               
                                mainForm.SelectedFolder.OutputFile = mainForm.OutputPath + @"\" + mainForm.SelectedFolder.Name + "." + fileExtension;
                            }
                            else
                            {
                                mainForm.SelectedFolder.OutputFile = mainForm.OutputPath + @"\" + mainForm.SelectedFolder.Name;
                            }
                        }
                    }
                    optionsGroupBox.Enabled = true;
                    allowUnBalancedExport.Visible = true;
                    
                }
                else
                {
                    fileLabel.Text = @"Fichier source";
                    fileTextBox.DataBindings.Add(new Binding(@"Text", mainForm.SelectedFolder, @"InputFile"));
                    optionsGroupBox.Enabled = false;
                    allowUnBalancedExport.Visible = false;
                }
                // The folder number is bound to the Identity sub-object, not to the folder itself.
                folderNumber.DataBindings.Add(new Binding(@"Text", mainForm.SelectedFolder.Identity, @"FolderNumber"));
                startingDate.DataBindings.Add(new Binding(@"Value", mainForm.SelectedFolder, @"StartingDate"));
                endingDate.DataBindings.Add(new Binding(@"Value", mainForm.SelectedFolder, @"EndingDate"));
                currency.DataBindings.Add(new Binding(@"Text", mainForm.SelectedFolder, @"Currency"));
                parametersGroupBox.Visible = true;
                // The target format is looked up in CurrentFormats by FolderInfo.Format2Guid. The
                // dates are editable only when that format has AccountingYear and the direction is
                // Format1To2.
                if (mainForm.CurrentFormats[mainForm.SelectedFolder.FolderInfo.Format2Guid].AccountingYear && mainForm.SelectedFolder.Format1To2)
                {
                    startingDate.Enabled = true;
                    endingDate.Enabled = true;
                }
                else
                {
                    startingDate.Enabled = false;
                    endingDate.Enabled = false;
                }

                genSubByBalancedAmount.Visible = true;
                genSubByVoucher.Visible = true;
                // The redating option is shown only for the InputFile direction.
                if (mainForm.SelectedFolder.Format1To2)
                {
                    redatingAN.Visible = false;
                }
                else
                {
                    redatingAN.Visible = true;
                }
                if (mainForm.SelectedFolder.Format1To2 && mainForm.CurrentFormats[mainForm.SelectedFolder.FolderInfo.Format2Guid].FolderNumber)
                {
                    folderNumber.Enabled = true;
                }
                else
                {
                    folderNumber.Enabled = false;
                }
                // The option bindings are added in both directions, even when optionsGroupBox is
                // disabled.
                zipFile.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"ZipFile"));
                zipFileName.DataBindings.Add(new Binding(@"Text", mainForm.SelectedFolder, @"ZipFileName"));
                zipProtect.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"ZipProtect"));
                zipPassword.DataBindings.Add(new Binding(@"Text", mainForm.SelectedFolder, @"ZipPassword"));
                sendByMail.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"SendByMail"));
                redatingAN.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"RedatingAN"));
                genSubByBalancedAmount.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"GenerateSubEntryByBalancedAmount"));
                genSubByVoucher.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"GenerateSubEntryByVoucherNumber"));
                allowUnBalancedExport.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"AllowUnBalancedExport"));
                exportOnlyFolderCurrency.DataBindings.Add(new Binding(@"Checked", mainForm.SelectedFolder, @"ExportOnlyFolderCurrency"));
                
            }
            // Set last so that change events raised while the new bindings push values into the
            // controls do not leave the form marked as modified.
            mainForm.Updated = false;
        }

        /// <summary>
        /// Shared handler for every editable control. It applies its rules in order and writes each
        /// change to both the control and the folder. Unchecking zip clears the zip name and
        /// protection, and the password check that follows then clears the password in the same
        /// pass. Setting Text or Checked here raises this handler again, but the rule that fired no
        /// longer matches, so the nesting stops.
        /// </summary>
        private void UpdateMainForm(object sender, EventArgs e)
        {
            if (!zipFile.Checked && !string.IsNullOrEmpty(zipFileName.Text))
            {
                zipFileName.Text = string.Empty;
                mainForm.SelectedFolder.ZipFileName = string.Empty;
            }
            if (zipFile.Checked && string.IsNullOrEmpty(zipFileName.Text))
            {
                // This default matches the one zipSearch_Click offers. OutputPath "C:\Out" and
                // Name "Compta" give "C:\Out\Compta.Zip".
                zipFileName.Text = mainForm.OutputPath + @"\" + mainForm.SelectedFolder.Name + @".Zip";
                mainForm.SelectedFolder.ZipFileName = mainForm.OutputPath + @"\" + mainForm.SelectedFolder.Name + @".Zip";
            }
            if (!zipFile.Checked && zipProtect.Checked)
            {
                zipProtect.Checked = false;
                mainForm.SelectedFolder.ZipProtect = false;
            }
            if (!zipProtect.Checked && !string.IsNullOrEmpty(zipPassword.Text))
            {
                zipPassword.Text = string.Empty;
                mainForm.SelectedFolder.ZipPassword = string.Empty;
            }
            // With zip off, all zip controls are disabled. With zip on, the name, browse and
            // protect controls are enabled, and the password and its label are enabled only when
            // protection is checked.
            if (!zipFile.Checked)
            {
                zipSearch.Enabled = false;
                zipFileName.Enabled = false;
                zipProtect.Enabled = false;
                zipPassword.Enabled = false;
                label7.Enabled = false;
                label6.Enabled = false;
            }
            else
            {
                zipSearch.Enabled = true;
                zipFileName.Enabled = true;
                zipProtect.Enabled = true;
                label7.Enabled = true;
                if (zipProtect.Checked)
                {
                    zipPassword.Enabled = true;
                    label6.Enabled = true;
                }
                else
                {
                    zipPassword.Enabled = false;
                    label6.Enabled = false;
                }
            }
            // Runs on every change of any control, not only the path box, and stores the box text
            // as the last input or output file according to the direction.
            if (!mainForm.SelectedFolder.Format1To2)
            {
                mainForm.SelectedFolder.LastInputFile = fileTextBox.Text;
            }
            else
            {
                mainForm.SelectedFolder.LastOutputFile = fileTextBox.Text;
            }

            mainForm.Updated = true;
        }
        #endregion Control Events

        #region Control Methods

        /// <summary>
        /// Does nothing when no folder is selected. The InputFile direction uses the open dialog,
        /// and Format1To2 uses the save dialog.
        /// </summary>
        private void fileSearch_Click(object sender, EventArgs e)
        {
            if (mainForm.SelectedFolder != null)
            {
                if (!mainForm.SelectedFolder.Format1To2)
                {
                    var fileExtension = mainForm.CurrentOpenBS.Format2.FileExtensionImport;
                    if (!string.IsNullOrEmpty(fileExtension))
                    {
                        // Dots are trimmed so that both ".txt" and "txt" give the filter "Fichiers
                        // .txt (*.txt)|*.txt|Tous les fichiers (*.*)|*.*". An empty extension
                        // leaves the dialog's earlier filter in place.
                        fileExtension = fileExtension.Trim(new [] {'.'});
                        var fileFilter = "Fichiers .### (*.###)|*.###|Tous les fichiers (*.*)|*.*";
                        fileFilter = fileFilter.Replace(@"###", fileExtension);
                        openFileDialog1.Filter = fileFilter;
                    }
                    if (!string.IsNullOrEmpty(fileTextBox.Text))
                    {
                        openFileDialog1.FileName = fileTextBox.Text;
                    }
                    else
                    {
                        // FileName is reset because the designer gives it an initial value. The
                        // dialog then starts in OutputPath.
                        openFileDialog1.FileName = "";
                        openFileDialog1.InitialDirectory = mainForm.OutputPath + @"\";
                    }
                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // Setting the text raises UpdateMainForm. The folder's InputFile and
                        // LastInputFile are also set directly.
                        fileTextBox.Text = openFileDialog1.FileName;
                        if (mainForm != null && mainForm.SelectedFolder != null)
                        {
                            mainForm.SelectedFolder.InputFile = openFileDialog1.FileName;
                            mainForm.SelectedFolder.LastInputFile = openFileDialog1.FileName;
                        }
                    }
                }
                else
                {
                    var fileExtension = mainForm.CurrentOpenBS.Format2.FileExtensionExport;
                    if (!string.IsNullOrEmpty(fileExtension))
                    {
                        fileExtension = fileExtension.Trim(new[] { '.' });
                        var fileFilter = "Fichiers .### (*.###)|*.###|Tous les fichiers (*.*)|*.*";
                        fileFilter = fileFilter.Replace(@"###", fileExtension);
                        saveFileDialog1.Filter = fileFilter;
                    }
                    // The initial name follows the same order as the default in Load: the current
                    // text, then the default export name, then the folder name with the trimmed
                    // extension, then the bare folder name.
                    if (!string.IsNullOrEmpty(fileTextBox.Text))
                    {
                        saveFileDialog1.FileName = fileTextBox.Text;
                    }
                    else if (!string.IsNullOrEmpty(mainForm.CurrentOpenBS.Format2.DefaultFileNameExport))
                    {
                        saveFileDialog1.FileName = mainForm.OutputPath + @"\" + mainForm.CurrentOpenBS.Format2.DefaultFileNameExport;
                    }
                    else if (!string.IsNullOrEmpty(fileExtension))
                    {
                        saveFileDialog1.FileName = mainForm.OutputPath + @"\" + mainForm.SelectedFolder.Name + @"." + fileExtension;
                    }
                    else
                    {
                        saveFileDialog1.FileName = mainForm.OutputPath + @"\" + mainForm.SelectedFolder.Name;
                    }

                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        fileTextBox.Text = saveFileDialog1.FileName;
                        if (mainForm != null && mainForm.SelectedFolder != null)
                        {
                            mainForm.SelectedFolder.OutputFile = saveFileDialog1.FileName;
                            mainForm.SelectedFolder.LastOutputFile = saveFileDialog1.FileName;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// The zip filter is set on every call, because saveFileDialog1 is shared with
        /// fileSearch_Click, which sets its own filter.
        /// </summary>
        private void zipSearch_Click(object sender, EventArgs e)
        {
            const string fileFilter = "Fichiers .Zip (*.zip)|*.zip|Tous les fichiers (*.*)|*.*";

             saveFileDialog1.Filter = fileFilter;
            if (!string.IsNullOrEmpty(zipFileName.Text))
            {
                saveFileDialog1.FileName = zipFileName.Text;
            }
            else
            {
                saveFileDialog1.FileName = mainForm.OutputPath + @"\" + mainForm.SelectedFolder.Name + @".Zip";
            }
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Setting the text raises UpdateMainForm, and ZipFileName is also written directly
                // to the folder.
                zipFileName.Text = saveFileDialog1.FileName;
                if (mainForm != null && mainForm.SelectedFolder != null)
                {
                    mainForm.SelectedFolder.ZipFileName = saveFileDialog1.FileName;
                }
            }
        }

        #endregion Control Methods

    }
}
