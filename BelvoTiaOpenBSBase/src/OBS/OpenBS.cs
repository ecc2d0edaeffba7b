/*
 * Runs one conversion session between two accounting formats. It holds a folder of settings,
 * master data (accounts, journals and profit-center axes, each paired with a joint record in the
 * other format) and a document of entries and third parties. SetFolder must succeed first: it
 * copies the folder, builds empty Data and Document, and takes both FormatRS instances from the
 * shared Formats catalog. Folder.Format1To2 sets the direction: when true, format1 reads input and
 * format2 writes output, otherwise the roles swap. Import and Export hand this object to the
 * active format, and every Add method creates a record plus its counterpart proposed by the other
 * format. One Errors list, created in the constructor and not cleared here, collects problems
 * across calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;

namespace BelvoTia.OpenBSBase.OBS
{
    /// <summary>
    /// ExpandableObjectConverter lets a PropertyGrid expand this object into its nested properties.
    /// Serialization is delegated in full to HelperXMLBS, with the BS attribute on each property
    /// giving its kind: Object, Value or Ignore.
    /// </summary>
    [TypeConverter( typeof( ExpandableObjectConverter ) )]
    public class OpenBS : ISerializeXMLBS
    {
        #region Members
        //Errors
        private Errors errors;
        //folder
        private Folder folder;
        //Datas
        private Data data;
        //Document
        private Document document;
        //Formats
        private FormatRS format1;
        /// <summary>
        /// format1 and format2 are the per-session instances built by SetFormats from the catalog.
        /// Which one reads and which one writes depends on Folder.Format1To2, so most methods
        /// choose between them with the same ternary, inverted for the output side.
        /// </summary>
        private FormatRS format2;
        /// <summary>
        /// Catalog of available formats, looked up by Guid in SetFormats. It is set by the
        /// constructor or by setFormats, and SetFormats refuses to configure anything while it is
        /// null.
        /// </summary>
        private Formats allFormats;
        //Hosted
        bool hosted;
        //Service
        bool service;
        //Statistiques
        private int inNbEntries;
        /// <summary>
        /// The six counters are only changed through their public setters and are only read by
        /// Statistics. The In pair, the Obs pair and the Out pair are each reported as entries and
        /// lines.
        /// </summary>
        private int inNbEntryLines;
        private int obsNbEntries;
        private int obsNbEntryLines;
        private int outNbEntries;
        private int outNbEntryLines;
        #endregion

        #region Properties
        /// <summary>
        /// Marked Ignore, so the error list is not part of the serialized form. The protected
        /// setter keeps callers from replacing the shared list.
        /// </summary>
        [BS( BSXmlType.Ignore )]
        public Errors Errors
        {
            get { return errors; }
            protected set { errors = value; }
        }

        [BS( BSXmlType.Object )]
        public Folder Folder
        {
            get { return folder; }
            protected set { folder = value; }
        }

        [BS( BSXmlType.Object )]
        public Data Data
        {
            get { return data; }
            protected set { data = value; }
        }

        [BS( BSXmlType.Object )]
        public Document Document
        {
            get { return document; }
            protected set { document = value; }
        }

        [BS( BSXmlType.Object )]
        public FormatRS Format1
        {
            get { return format1; }
            protected set { format1 = value; }
        }

        [BS( BSXmlType.Object )]
        public FormatRS Format2
        {
            get { return format2; }
            protected set { format2 = value; }
        }

        /// <summary>
        /// Fixed by the constructor and exposed without a setter. Hosted and Service are the only
        /// two BS Value properties here.
        /// </summary>
        [BS( BSXmlType.Value )]
        public bool Hosted
        {
            get { return hosted; }
        }

        [BS( BSXmlType.Value )]
        public bool Service
        {
            get { return service; }
        }

        [BS( BSXmlType.Ignore )]
        public int InNbEntries
        {
            get { return inNbEntries; }
            set { inNbEntries = value; }
        }

        [BS( BSXmlType.Ignore )]
        public int InNbEntryLines
        {
            get { return inNbEntryLines; }
            set { inNbEntryLines = value; }
        }

        [BS( BSXmlType.Ignore )]
        public int ObsNbEntries
        {
            get { return obsNbEntries; }
            set { obsNbEntries = value; }
        }

        [BS( BSXmlType.Ignore )]
        public int ObsNbEntryLines
        {
            get { return obsNbEntryLines; }
            set { obsNbEntryLines = value; }
        }

        [BS( BSXmlType.Ignore )]
        public int OutNbEntries
        {
            get { return outNbEntries; }
            set { outNbEntries = value; }
        }

        [BS( BSXmlType.Ignore )]
        public int OutNbEntryLines
        {
            get { return outNbEntryLines; }
            set { outNbEntryLines = value; }
        }

        [BS( BSXmlType.Ignore )]
        public string Statistics
        {
            get
            {
                // Builds one labelled line per count, each ending in "\n". Journal and account
                // counts come from the joint lists, which hold one item per pair, rather than from
                // Data.Journals or Data.Accounts, which hold both sides: three account pairs give
                // 3 here but 6 in Data.Accounts. The getter dereferences data, so it needs a prior
                // successful SetFolder.
                return string.Empty
                    + "- Nombre de journaux : " + data.JournalsJoints.Count.ToString() + "\n"
                    + "- Nombre de comptes : " + data.AccountsJoints.Count.ToString() + "\n"
                    + "- Nombre d'écritures en entrée : " + inNbEntries.ToString() + "\n"
                    + "- Nombre de lignes en entrée : " + inNbEntryLines.ToString() + "\n"
                    + "- Nombre d'écritures du document : " + obsNbEntries.ToString() + "\n"
                    + "- Nombre de lignes du document : " + obsNbEntryLines.ToString() + "\n"
                    + "- Nombre d'écritures en sortie : " + outNbEntries.ToString() + "\n"
                    + "- Nombre de lignes en sortie : " + outNbEntryLines.ToString() + "\n";
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set by SetFolder to foldersPath combined with the folder Guid. LoadData, SaveData and
        /// DeleteData build the data file path from it. Before SetFolder it is empty, and
        /// Path.Combine then yields just the data file name, relative to the current directory.
        /// </summary>
        private string folderPath = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates only the error list and an empty Folder. Data, Document and the two format
        /// instances stay null, so Import and Export return false until SetFolder has run.
        /// </summary>
        public OpenBS( Formats formats, bool hosted, bool service )
        {
            errors = new Errors();
            folder = new Folder();
            allFormats = formats;
            this.service = service;
            this.hosted = hosted;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills the document from the input file through the source format: format1 when
        /// Format1To2 is true, otherwise format2. It needs a valid folder, non-null Data and
        /// Document, and a format that passes both CheckFormatParams overloads. The overload taking
        /// Errors receives the shared list.
        /// </summary>
        public bool Import( bool withCheck, object ctrl )
        {
            // Valid folder
            if( !CheckFolder() ||
                this.Data == null ||
                this.Document == null )
                return false;

            // First test
            FormatRS format = folder.Format1To2 ? format1 : format2;

            // Valid format
            if( format==null || format.ParamsFormat==null
                || !format.CheckFormatParams()
                || !format.CheckFormatParams( Errors ) )
            {
                // An invalid source format is recorded as one fatal EFormat error with no detail,
                // and Import returns false before anything has been cleared.
                Errors.Add( new Error(
                    true,
                    EnumErrors.EFormat,
                    Resource.FormatInvalid,
                    string.Empty, 0, string.Empty ) );
                // Returning here leaves the document and data exactly as they were.
                return false;
            }

            // Get dictionaries
            if( data != null && data.Accounts != null ) data.Accounts.RefreshDico();
            // Rebuilds each collection's dictionary before the format runs, so lookups made during
            // import see the current contents. Each call is guarded by null checks, so a missing
            // collection is skipped instead of throwing.
            if( data != null && data.AccountsJoints != null ) data.AccountsJoints.RefreshDico();
            if( data != null && data.Journals != null ) data.Journals.RefreshDico();
            if( data != null && data.JournalsJoints != null ) data.JournalsJoints.RefreshDico();
            if( data != null && data.ProfitCentersAxis != null ) data.ProfitCentersAxis.RefreshDico();
            if( data != null && data.ProfitCentersAxisJoints != null ) data.ProfitCentersAxisJoints.RefreshDico();

            // Clear of document
            document.Accounts.Clear();
            // Only the document is emptied. Accounts, journals, axes and their joints in Data
            // survive, so mappings built by earlier imports are reused and extended.
            document.Entries.Clear();
            document.Journals.Clear();
            document.ThirdsParties.Clear();

            // Import
            try
            {
                // The format receives this object, so it can reach the Add and Get methods below
                // to register accounts, journals, entries and third parties as it reads.
                Errors errs = format.Import(
                    withCheck,
                    this,
                    ctrl );

                // Errors process
                if( errs != null )
                {
                    // Every error the format reports is appended to the shared list, warnings
                    // included.
                    Errors.AddRange( errs );
                    // Only fatal errors from this call fail the import. A result holding only
                    // non-fatal errors still returns true.
                    if( errs.Fatal > 0 )
                        return false;
                }
            }
            catch( Exception )
            {
                // Any exception thrown by the format becomes one fatal EException error naming the
                // input file. Entries added before the exception stay in the document.
                Errors.Add( new Error(
                    true,
                    EnumErrors.EException,
                    Resource.Exception,
                    Resource.Import + " : " + string.Format( Resource.FileReadAccessErrorFormat, folder.InputFile ),
                    0, string.Empty ) );
                // The exception is not rethrown; callers learn of it only through the false result
                // and the Errors list.
                return false;
            }

            // Finish OK
            return true;
        }

        /// <summary>
        /// Export from openBS document to output file
        /// </summary>
        /// <returns></returns>
        public bool Export( bool withCheck, object ctrl )
        {
            // Valid folder
            if( !CheckFolder() ||
                this.Data == null ||
                this.Document == null )
                return false;

            // First test
            FormatRS format = folder.Format1To2 ? format2 : format1;

            // Valid format
            if( format == null || format.ParamsFormat == null ||
                !format.CheckFormatParams() ||
                !format.CheckFormatParams( Errors ) )
            {
                // Export uses the opposite format from Import: format2 when Format1To2 is true.
                // The error detail names the format through ToString, or Resource.Null when no
                // format is set.
                if( format!=null )
                {
                    // The message is built from format.ToString(), which is safe here only because
                    // this branch has already checked that format is not null.
                    errors.Add( new Error(
                        true,
                        EnumErrors.EFormat,
                        Resource.FormatInvalid,
                        Resource.Format + " : " + format.ToString(),
                        0, string.Empty ) );
                }
                else
                {
                    // This branch covers a null format, so the detail falls back to Resource.Null
                    // instead of calling ToString.
                    errors.Add( new Error(
                        true,
                        EnumErrors.EFormat,
                        Resource.FormatInvalid,
                        Resource.Format + " : " + Resource.Null,
                        0, string.Empty ) );
                }
                // Validation failure returns false without running the format, so no output is
                // produced.
                return false;
            }

            // Get dictionaries
            if( data != null && data.Accounts != null ) data.Accounts.RefreshDico();
            // The same dictionary refresh as in Import, so lookups during export work against
            // up-to-date dictionaries.
            if( data != null && data.AccountsJoints != null ) data.AccountsJoints.RefreshDico();
            if( data != null && data.Journals != null ) data.Journals.RefreshDico();
            if( data != null && data.JournalsJoints != null ) data.JournalsJoints.RefreshDico();
            if( data != null && data.ProfitCentersAxis != null ) data.ProfitCentersAxis.RefreshDico();
            if( data != null && data.ProfitCentersAxisJoints != null ) data.ProfitCentersAxisJoints.RefreshDico();

            // Export to output file
            try
            {
                // The format writes the output file from this object's document and data. Its
                // errors go straight into the shared list.
                errors.AddRange( format.Export(
                    withCheck,
                    this,
                    ctrl ) );
                // Unlike Import, this tests the shared list's total. Any fatal error already in
                // the list, from this call or an earlier one, makes Export return false.
                if( errors.Fatal > 0 )
                    return false;
            }
            catch( Exception )
            {
                // Exceptions thrown by the format are turned into a single fatal EException error,
                // and the method returns false.
                errors.Add( new Error(
                    true,
                    EnumErrors.EException,
                    Resource.Exception,
                    Resource.Export + " : " + string.Format( Resource.FileReadAccessErrorFormat, folder.InputFile ),
                    0, string.Empty ) );
                // As in Import, the exception is swallowed after being recorded.
                return false;
            }

            // Finish OK
            return true;
        }

        /// <summary>
        /// Runs a pre-flight check for an import and returns a list instead of a bool. Early
        /// failures append one fatal error to the shared list and return that list. On success, the
        /// format's own CheckForImport result is returned as is, without being added to the shared
        /// list here.
        /// </summary>
        public Errors CheckForImport( object ctrl )
        {
            // Valid folder
            if( !CheckFolder() )
            {
                // Unlike Import, Data and Document are not required here; the dictionary refresh
                // below is guarded by null checks instead.
                errors.Add( new Error(
                    true,
                    EnumErrors.EFolder,
                    Resource.FolderInvalid,
                    string.Empty, 0, string.Empty ) );
                return errors;
            }

            // Format
            FormatRS format = folder.Format1To2 ? format1 : format2;

            // Valid format
            if( format == null || format.ParamsFormat == null ||
                !format.CheckFormatParams() ||
                !format.CheckFormatParams( Errors ) )
            {
                // An invalid source format stops the check before the file test.
                errors.Add( new Error(
                    true,
                    EnumErrors.EFormat,
                    Resource.FormatInvalid,
                    string.Empty, 0, string.Empty ) );
                return errors;
            }

            // Valid input file
            if( !File.Exists( folder.InputFile ) )
            {
                // File.Exists also returns false for an empty path or an unreadable location, so
                // each of those cases is reported here as an invalid file.
                errors.Add( new Error(
                    true,
                    EnumErrors.EFile,
                    Resource.FileInvalid,
                    Resource.File + " : " + folder.InputFile,
                    0, string.Empty ) );
                return errors;
            }

            // Get dictionaries
            if( data != null && data.Accounts != null ) data.Accounts.RefreshDico();
            // Dictionaries are refreshed so the format's check can look up existing accounts and
            // journals.
            if( data != null && data.AccountsJoints != null ) data.AccountsJoints.RefreshDico();
            if( data != null && data.Journals != null ) data.Journals.RefreshDico();
            if( data != null && data.JournalsJoints != null ) data.JournalsJoints.RefreshDico();
            if( data != null && data.ProfitCentersAxis != null ) data.ProfitCentersAxis.RefreshDico();
            if( data != null && data.ProfitCentersAxisJoints != null ) data.ProfitCentersAxisJoints.RefreshDico();

            // Check format
            try
            {
                // The format receives this object and the caller's ctrl. Its returned list is what
                // the caller sees.
                return format.CheckForImport(
                    this,
                    ctrl );
            }
            catch( Exception )
            {
                // An exception from the format's check is recorded as a fatal error, and the
                // shared list is returned.
                errors.Add( new Error(
                    true,
                    EnumErrors.EException,
                    Resource.Exception,
                    Resource.Import + " : " + string.Format( Resource.FileReadAccessErrorFormat, folder.InputFile ),
                    0, string.Empty ) );
                return errors;
            }
        }

        /// <summary>
        /// Pre-flight check for an export. It validates the folder and the output format, proves
        /// the output file can be opened for writing, then defers to the format's CheckForExport.
        /// </summary>
        public Errors CheckForExport( object ctrl )
        {
            // Valid folder
            if( !CheckFolder() )
            {
                // Folder failure is reported as a fatal EFolder error, and the shared list is
                // returned at once.
                errors.Add( new Error(
                    true,
                    EnumErrors.EFolder,
                    Resource.FolderInvalid,
                    string.Empty, 0, string.Empty ) );
                return errors;
            }

            // Format
            FormatRS format = folder.Format1To2 ? format2 : format1;

            // Valid format
            if( format == null || format.ParamsFormat == null ||
                !format.CheckFormatParams() ||
                !format.CheckFormatParams( Errors ) )
            {
                // The output format is format2 when Format1To2 is true, and it must pass both
                // parameter checks.
                errors.Add( new Error(
                    true,
                    EnumErrors.EFormat,
                    Resource.Format2Empty,
                    string.Empty, 0, string.Empty ) );
                return errors;
            }

            // Test if output file is creatable
            bool newForTest = true;
            // Remembers whether the output file already existed, so the probe below deletes only a
            // file it created itself.
            if( File.Exists( folder.OutputFile ) ) newForTest = false;
            // Kept outside the try so the finally block can close whatever was opened.
            FileStream fsTest = null;
            try
            {
                // OpenOrCreate with write access proves the path is writable without truncating an
                // existing file.
                fsTest = File.Open( folder.OutputFile, FileMode.OpenOrCreate, FileAccess.Write );
            }
            catch( Exception e )
            {
                // Any open failure, such as a missing directory or no permission, is reported with
                // the exception message and ends the check.
                errors.Add( new Error(
                     true,
                     EnumErrors.EException,
                     Resource.Exception,
                     Resource.Exception + " : " + e.Message,
                     0, string.Empty ) );
                return errors;
            }
            finally
            {
                // The probe handle is closed before the cleanup step, so the delete below does not
                // hit the open handle.
                if( fsTest != null )
                    fsTest.Close();
                // Deletes only files the probe created. If the file was absent and got created, it
                // is removed; an existing file is left untouched. If the open failed on a missing
                // file, nothing exists to delete.
                if( File.Exists( folder.OutputFile ) && newForTest )
                    File.Delete( folder.OutputFile );
            }

            // Get dictionaries
            if( data != null && data.Accounts != null ) data.Accounts.RefreshDico();
            // Refreshes dictionaries as the other entry points do before the format runs.
            if( data != null && data.AccountsJoints != null ) data.AccountsJoints.RefreshDico();
            if( data != null && data.Journals != null ) data.Journals.RefreshDico();
            if( data != null && data.JournalsJoints != null ) data.JournalsJoints.RefreshDico();
            if( data != null && data.ProfitCentersAxis != null ) data.ProfitCentersAxis.RefreshDico();
            if( data != null && data.ProfitCentersAxisJoints != null ) data.ProfitCentersAxisJoints.RefreshDico();

            // Check format
            try
            {
                // The format's own export check result is returned as is.
                return format.CheckForExport(
                    this,
                    ctrl );
            }
            catch( Exception )
            {
                // Exceptions from the format's check become a fatal error in the shared list,
                // which is returned.
                errors.Add( new Error(
                    true,
                    EnumErrors.EException,
                    Resource.Exception,
                    Resource.Import + " : " + string.Format( Resource.FileReadAccessErrorFormat, folder.InputFile ),
                    0, string.Empty ) );
                return errors;
            }
        }

        /// <summary>
        /// Replaces the current folder with a new one loaded from XML. Data, Document and the
        /// format instances are not rebuilt; SetFolder does that. The previous folder is discarded
        /// even when loading returns false.
        /// </summary>
        public bool LoadFolder( string filename, object ctrl )
        {
            // The old folder is dropped before loading, so a failed load leaves no way back to the
            // previous one.
            folder = null;
            folder = new Folder();
            // LoadAsXml gets null for its OpenBS argument, so the folder loads without a reference
            // to this object.
            return folder.LoadAsXml(
                filename,
                null,
                ctrl );
        }

        /// <summary>
        /// Saves the folder under a directory named by its Guid, the same layout SetFolder uses for
        /// folderPath. An empty path or an invalid folder returns false without touching the disk.
        /// </summary>
        public bool SaveFolder( string foldersPath, object ctrl )
        {
            // Valids arguments
            if( string.IsNullOrEmpty( foldersPath ) || !CheckFolder() )
                return false;

            // Valids of folder
            if( folder.FolderInfo.Guid.CompareTo( Guid.Empty ) == 0 )
                return false;

            // Valids of folderPath
            string savePath = Path.Combine( foldersPath, folder.FolderInfo.Guid.ToString() );
            // An empty Guid has been rejected above, so the directory name is always a real Guid.
            // The directory is created on first save.
            if( !Directory.Exists( savePath ) )
                Directory.CreateDirectory( savePath );

            // Save folder
            return folder.SaveAsXml(
                Path.Combine( savePath, Includes.FolderFileName ),
                null,
                ctrl );
        }

        /// <summary>
        /// Adopts a folder for the session. The checks short-circuit in order: validity first, then
        /// BeginTransaction, then FolderInfo not null, so a transaction is started only on a valid
        /// folder. An empty Guid gets a new one on the caller's folderIn itself before copying.
        /// </summary>
        public bool SetFolder( Folder folderIn, string foldersPath, bool loadData, object ctrl )
        {
            // Valids folder
            if( folderIn != null && folderIn.CheckValidFolder( true ) && folderIn.Transaction.BeginTransaction() &&
                folderIn.FolderInfo != null )
            {
                // Valids guid of folder
                if( folderIn.FolderInfo.Guid.CompareTo( Guid.Empty ) == 0 )
                    folderIn.FolderInfo.Guid = Guid.NewGuid();

                // Folder create or load
                folder = null;
                // Old data and document are dropped before the copy, so nothing from a previous
                // folder survives into the new session.
                data = null;
                document = null;
                folder = new Folder();
                // The session keeps its own Folder built through CopyFrom rather than holding
                // folderIn.
                folder.CopyFrom( folderIn );

                // Valid folderPath
                folderPath = Path.Combine( foldersPath, folder.FolderInfo.Guid.ToString() );

                // Create new data
                data = new Data( folder.Info, folder.FolderInfo );
                // Both are created empty from the copied folder's information. The document also
                // receives the folder's transaction.
                document = new Document( folder.Info, folder.FolderInfo, folder.Transaction );

                // Set formats to this folder
                if( SetFormats( folder.Format1Params, folder.Format2Params ) )
                {
                    // Try to load data if asked
                    if( loadData )
                        LoadData( ctrl );

                    // OK
                    return true;
                }
                else
                {
                    // On a format failure the folder is cleared, so CheckFolder fails and Import
                    // and Export refuse to run. The new empty data and document, and folderPath,
                    // stay as set.
                    folder = null;
                }
            }

            // Bad folder
            return false;
        }

        /// <summary>
        /// Gate used by every entry point.
        /// </summary>
        public bool CheckFolder()
        {
            // Before SetFolder succeeds, or after it fails, folder can be null, and that counts as
            // invalid.
            if( folder == null ) return false;
            // The argument true is the same one SetFolder passes when it first accepts the folder.
            return folder.CheckValidFolder( true );
        }

        /// <summary>
        /// Reloads data from the data file under folderPath, and only if that file exists. A
        /// missing file returns false and keeps the current data untouched.
        /// </summary>
        public bool LoadData( object ctrl )
        {
            // Load data from saved folders
            if( File.Exists( Path.Combine( folderPath, Includes.DataFileName ) ) )
            {
                // A fresh Data is built from the folder's information before loading, so nothing
                // from the previous data is mixed in.
                data = null;
                data = new Data( folder.Info, folder.FolderInfo );
                // This object is passed to LoadAsXml, unlike SaveAsXml in SaveData, which passes
                // null.
                return data.LoadAsXml(
                    Path.Combine( folderPath, Includes.DataFileName ),
                    this,
                    ctrl );
            }

            return false;
        }

        /// <summary>
        /// Writes data to the data file under folderPath, creating the directory on first save. It
        /// returns false only when there is no data; otherwise it returns the result of SaveAsXml.
        /// </summary>
        public bool SaveData( object ctrl )
        {
            // Save data to folder
            if( data != null )
            {
                // As SaveFolder, a folder saved for the first time gets its directory here
                if( !Directory.Exists( folderPath ) )
                    Directory.CreateDirectory( folderPath );
                // The file name is the same one LoadData and DeleteData use, so these three
                // methods work on one file.
                return data.SaveAsXml(
                    Path.Combine( folderPath, Includes.DataFileName ),
                    null,
                    ctrl );
            }

            // With no data there is nothing to write, so no file or directory is created.
            return false;
        }

        /// <summary>
        /// Removes the saved data file if present. The in-memory data is not touched; use ClearData
        /// for that.
        /// </summary>
        public bool DeleteData( object ctrl )
        {
            // Delete saved data of folder
            if( File.Exists( Path.Combine( folderPath, Includes.DataFileName ) ) )
            {
                // Only the data file is deleted. The folder's directory and the folder file stay.
                File.Delete( Path.Combine( folderPath, Includes.DataFileName ) );
            }

            // Returns true whether or not a file existed.
            return true;
        }

        /// <summary>
        /// Empties the in-memory data through Data.ClearData and returns its result, or false when
        /// there is no data. The saved file is not affected.
        /// </summary>
        public bool ClearData( object ctrl )
        {
            // Clear all datas
            if( data != null )
            {
                // The result of Data.ClearData is passed straight back to the caller.
                return data.ClearData();
            }

            return false;
        }

        /// <summary>
        /// Takes no arguments and returns false.
        /// </summary>
        public bool LoadDocument()
        {
            // Load document
            return false;
        }

        /// <summary>
        /// Ignores ctrl and returns false.
        /// </summary>
        public bool SaveDocument( object ctrl )
        {
            // Save document
            return false;
        }

        /// <summary>
        /// Switches the folder's first format. A null argument is ignored, and the same Guid as the
        /// current one changes nothing. Otherwise the folder gets a new Guid, which sends later
        /// SaveFolder and SetFolder paths to a different directory.
        /// </summary>
        private void SetFormat1( FormatRS format )
        {
            if( format != null )
            {
                // Re-selecting the current format returns early, so the folder keeps its Guid and
                // storage directory.
                if( Folder.FolderInfo.Format1Guid == format.Guid ) return;
                folder.FolderInfo.Format1Guid = format.Guid;
                format1 = format;
                // Changing the format also changes the folder's identity.
                folder.FolderInfo.Guid = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Same rules as SetFormat1, applied to the second format's Guid and instance.
        /// </summary>
        private void SetFormat2( FormatRS format )
        {
            if( format != null )
            {
                if( Folder.FolderInfo.Format2Guid == format.Guid ) return;
                folder.FolderInfo.Format2Guid = format.Guid;
                // Goes through the protected property setter; the effect on format2 is the same as
                // assigning the field.
                Format2 = format;
                folder.FolderInfo.Guid = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Takes both format instances from the catalog by the folder's format Guids, then gives
        /// each the folder's stored parameters. It returns false if the catalog is missing, either
        /// Guid is not found, or either instance fails its parameter checks; each check failure
        /// also adds a fatal EFormatParam error.
        /// </summary>
        private bool SetFormats( FormatRSParams f1, FormatRSParams f2 )
        {
            if( allFormats != null )
            {
                // Find innitial prototype from plugins
                format1 = allFormats[folder.FolderInfo.Format1Guid];
                if( format1 == null ) return false;
                format2 = allFormats[folder.FolderInfo.Format2Guid];
                if( format2 == null ) return false;

                // Create a clone
                format1 = format1.Create();
                format2 = format2.Create();

                // Set parameters in the clone
                format1.CopyFrom( f1 );
                format2.CopyFrom( f2 );

                // Check new parameters
                if( !format1.CheckFormatParams() || !format1.CheckFormatParams( errors ) )
                {
                    errors.Add( new Error(
                        true,
                        EnumErrors.EFormatParam,
                        Resource.Format1ParamsInvalid,
                        string.Empty, 0, string.Empty ) );
                    // format1 is checked first, so a bad format1 stops setup before format2 is
                    // checked.
                    return false;
                }
                if( !format2.CheckFormatParams() || !format2.CheckFormatParams( errors ) )
                {
                    errors.Add( new Error(
                        true,
                        EnumErrors.EFormatParam,
                        Resource.Format2ParamsInvalid,
                        string.Empty, 0, string.Empty ) );
                    return false;
                }
                return true;
            }
            // Without a catalog no format can be found.
            return false;
        }

        /// <summary>
        /// Replaces only the catalog. The current format1 and format2 instances keep running until
        /// the next SetFolder.
        /// </summary>
        public void setFormats( Formats formats )
        {
            allFormats = formats;
        }

        //called by AccountAdd
        private void ApplyAccountType( Account account )
        {
            // Picks the format from the account's FormatGuid. If both formats share a Guid,
            // format2 wins because it is tested second. An account of neither format keeps its
            // type. format1 and format2 must be set, so SetFolder must have succeeded.
            FormatRS format = null;
            if( account.FormatGuid == format1.Guid )
                format = format1;
            if( account.FormatGuid == format2.Guid )
                format = format2;

            // Error no format
            if( format == null )
                return;

            // Apply
            string general = account.General.ToUpper();
            // Sorts the format's own parameter list in place on every call. The first key in
            // sorted order that prefixes the account code decides the type, so which of two
            // matching keys wins depends on that sort order.
            format.ParamsFormat.AccountsParams.Sort();
            // Autre is the default when no key prefixes the code.
            account.Type = EnumAccountTypes.Autre;
            foreach( AccountParams param in format.ParamsFormat.AccountsParams )
                if( general.StartsWith( param.Key.ToUpper() ) )
                {
                    // Stops at the first match: with keys "4" and "411" both matching "411ABC",
                    // only the earlier one in sorted order applies.
                    account.Type = param.Value;
                    break;
                }
        }

        /// <summary>
        /// Registers an account and, when it is new, a counterpart in the other format plus the
        /// joint linking them. An existing account only gets its type, name and identity updated.
        /// It returns a blank Account rather than null when data or folder is missing, or when an
        /// existing account has no joint.
        /// </summary>
        public Account AddAccount( Account account )
        {
            // Both data and folder are needed. Without them the method returns a blank Account
            // instead of null.
            if( data != null && folder != null )
            {
                // Format of account and his joint
                FormatRS format = folder.Format1To2 ? format1 : format2;
                FormatRS formatJoint = folder.Format1To2 ? format2 : format1;

                // The lookup uses the caller's FormatGuid and normalizes the codes the same way
                // the creation branch does.
                Account accountExisting = GetAccount(
                    account.General,
                    account.Auxiliary,
                    account.FormatGuid );

                // Filled either by the target format's proposal or by the joint lookup.
                Account accountJoint = null;

                // Valid Account
                if( accountExisting == null )
                {
                    // Create Account
                    accountExisting = new Account();
                    // A new account always takes the source format's Guid, whatever FormatGuid the
                    // caller passed.
                    accountExisting.FormatGuid = format.Guid;
                    accountExisting.General = account.General;
                    accountExisting.Auxiliary = account.Auxiliary;
                    accountExisting.Type = account.Type;
                    accountExisting.Identity.CopyFrom( account.Identity );

                    // With an empty name, the default joins the resource word, the general code
                    // and the auxiliary code with spaces: general "401" and auxiliary "DUP" give
                    // Resource.Account + " 401 DUP".
                    if( account.FullName != string.Empty )
                    {
                        accountExisting.FullName = account.FullName;
                    }
                    else
                    {
                        accountExisting.FullName = Resource.Account + " " +
                            accountExisting.General + " " +
                            accountExisting.Auxiliary;
                    }

                    // Normalization runs in the order GetAccount uses (capitals, ASCII, trimming
                    // zeros), so later lookups with raw codes find this record. The name is
                    // capitalized only under ParamsFormat.CapitalLetters, not
                    // AccountCapitalLetters.
                    if( format.AccountCapitalLetters || format.ParamsFormat.CapitalLetters )
                    {
                        accountExisting.General = HelperFormat.CapitalLetter( accountExisting.General );
                        accountExisting.Auxiliary = HelperFormat.CapitalLetter( accountExisting.Auxiliary );
                    }
                    if( format.ParamsFormat.Ascii )
                    {
                        accountExisting.FullName = HelperFormat.ToASCII( accountExisting.FullName );
                        accountExisting.General = HelperFormat.ToASCII( accountExisting.General );
                        accountExisting.Auxiliary = HelperFormat.ToASCII( accountExisting.Auxiliary );
                    }
                    if( format.ParamsFormat.TrimAccount )
                    {
                        // Zero trimming applies to the general code only under TrimAccount.
                        accountExisting.General = HelperFormat.TrimNonSignifiantZero( accountExisting.General );
                    }
                    if( format.ParamsFormat.TrimAuxiliaryAccount )
                    {
                        accountExisting.Auxiliary = HelperFormat.TrimNonSignifiantZero( accountExisting.Auxiliary );
                    }
                    if( format.ParamsFormat.CapitalLetters )
                    {
                        accountExisting.FullName = HelperFormat.CapitalLetter( accountExisting.FullName );
                    }

                    // The type is derived from the format's prefix rules when it is unknown, or
                    // always when UseJournalsAccountsParameters is set.
                    if( accountExisting.Type == EnumAccountTypes.Inconnu ||
                        format.ParamsFormat.UseJournalsAccountsParameters )
                        ApplyAccountType( accountExisting );

                    // Propose account existing
                    accountJoint = formatJoint.ProposalAccount( accountExisting, this );

                    // Valids and/or prepare account to accountExisting joint
                    if( accountJoint.Type == EnumAccountTypes.Inconnu ||
                        formatJoint.ParamsFormat.UseJournalsAccountsParameters )
                        ApplyAccountType( accountJoint );

                    // Add accounts in the lists
                    this.Data.Accounts.Add( accountExisting );
                    // Both sides go into one Accounts list, so it holds two records per pair. The
                    // joint added next records which side came first through Format1To2.
                    this.Data.Accounts.Add( accountJoint );

                    // Add link in the joints
                    data.AccountsJoints.Add( new AccountJoint(
                        accountExisting,
                        accountJoint,
                        folder.Format1To2 ) );
                }
                else
                {
                    // Valids and/or prepare account to accountExisting joint
                    accountJoint = data.AccountsJoints.Find(
                        accountExisting,
                        folder.Format1To2 );

                    // Error proposal or joint
                    if( accountJoint == null ) return new Account();

                    // New 3B Account type
                    if( account.Type != EnumAccountTypes.Inconnu )
                    {
                        // An existing account changes type only when the caller supplies a known
                        // type, so Inconnu never overwrites a derived type. If no joint is found,
                        // a blank Account is returned instead.
                        accountExisting.Type = account.Type;
                    }
                    // New Account fullname
                    if( !string.IsNullOrEmpty( account.FullName ) )
                    {
                        // A new name gets only ASCII and capital normalization; codes are left as
                        // stored. The identity is then copied onto both the account and its joint.
                        accountExisting.FullName = account.FullName;
                        if( format.ParamsFormat.Ascii )
                        {
                            accountExisting.FullName = HelperFormat.ToASCII( accountExisting.FullName );
                        }
                        if( format.ParamsFormat.CapitalLetters )
                        {
                            accountExisting.FullName = HelperFormat.CapitalLetter( accountExisting.FullName );
                        }
                    }
                    // New identity in Account
                    accountExisting.Identity.CopyFrom( account.Identity );
                    // New identity in AccountJoint
                    accountJoint.Identity.CopyFrom( account.Identity );
                }

                // OK
                return accountExisting;
            }

            // Not a real account
            return new Account();
        }

        /// <summary>
        /// Builds an account from its parts and goes through the same path as AddAccount(Account).
        /// The identity stays at the Account default.
        /// </summary>
        public Account AddAccount( string general, string auxilliaire, Guid format, string fullName, EnumAccountTypes type )
        {
            Account account = new Account();
            account.General = general;
            account.Auxiliary = auxilliaire;
            account.FormatGuid = format;
            account.FullName = fullName;
            account.Type = type;
            return AddAccount( account );
        }

        /// <summary>
        /// Finds an account by codes and format after normalizing the codes the way that format
        /// stores them. It returns null when there is no data. Both codes must be non-null, because
        /// Trim is called on them first.
        /// </summary>
        public Account GetAccount( string general, string auxilliaire, Guid format )
        {
            // Strips whitespace, then surrounding double quotes, then whitespace again: an input
            // of space, quote, 401, quote, space becomes 401.
            general = general.Trim().Trim( new char[] { '\"' } ).Trim();
            auxilliaire = auxilliaire.Trim().Trim( new char[] { '\"' } ).Trim();

            if( data != null )
            {
                // Same caps if for format1
                if( format == format1.Guid )
                {
                    // format1's normalization applies only when the requested Guid is format1's.
                    if( format1.AccountCapitalLetters || format1.ParamsFormat.CapitalLetters )
                    {
                        general = HelperFormat.CapitalLetter( general );
                        auxilliaire = HelperFormat.CapitalLetter( auxilliaire );
                    }
                    if( format1.ParamsFormat.Ascii )
                    {
                        general = HelperFormat.ToASCII( general );
                        auxilliaire = HelperFormat.ToASCII( auxilliaire );
                    }
                    if( format1.ParamsFormat.TrimAccount )
                    {
                        general = HelperFormat.TrimNonSignifiantZero( general );
                    }
                    if( format1.ParamsFormat.TrimAuxiliaryAccount )
                    {
                        auxilliaire = HelperFormat.TrimNonSignifiantZero( auxilliaire );
                    }
                }

                // Same caps if for format2
                if( format == format2.Guid )
                {
                    // Both blocks are plain ifs, so if the two formats share a Guid, both sets of
                    // rules run in turn.
                    if( format2.AccountCapitalLetters || format2.ParamsFormat.CapitalLetters )
                    {
                        general = HelperFormat.CapitalLetter( general );
                        auxilliaire = HelperFormat.CapitalLetter( auxilliaire );
                    }
                    if( format2.ParamsFormat.Ascii )
                    {
                        general = HelperFormat.ToASCII( general );
                        auxilliaire = HelperFormat.ToASCII( auxilliaire );
                    }
                    if( format2.ParamsFormat.TrimAccount )
                    {
                        general = HelperFormat.TrimNonSignifiantZero( general );
                    }
                    if( format2.ParamsFormat.TrimAuxiliaryAccount )
                    {
                        auxilliaire = HelperFormat.TrimNonSignifiantZero( auxilliaire );
                    }
                }

                // Get account of the same format and OK
                return data.Accounts.GetAccount(
                    general,
                    auxilliaire,
                    format );
            }
            // Without data there is nowhere to look, so null is returned.
            return null;
        }

        /// <summary>
        /// Same normalization and lookup as GetAccount, reduced to a bool.
        /// </summary>
        public bool IsExistAccount( string general, string auxilliaire, Guid format )
        {
            return GetAccount( general, auxilliaire, format ) != null;
        }

        /// <summary>
        /// Returns the other side of the pair in the direction given. data must not be null.
        /// </summary>
        public Account GetAccountJoint( Account account, bool format1to2 )
        {
            return data.AccountsJoints.Find( account, format1to2 );
        }

        //called by JournalAdd
        private void ApplyJournalType( Journal journal )
        {
            // Same selection as ApplyAccountType: format2 wins when both formats share a Guid, and
            // an unmatched journal keeps its type.
            FormatRS format = null;
            if( journal.FormatGuid == format1.Guid )
                format = format1;
            if( journal.FormatGuid == format2.Guid )
                format = format2;

            // Valid format
            if( format == null )
                return;

            // Apply
            string code = journal.Code.ToUpper();
            // Sorts the journal rules in place. The first key in sorted order that prefixes the
            // upper-cased code decides the type.
            format.ParamsFormat.JournalsParams.Sort();
            // DI is the default when no key prefixes the code.
            journal.Type = EnumJournalTypes.DI;
            foreach( JournalParams param in format.ParamsFormat.JournalsParams )
                if( code.StartsWith( param.Key.ToUpper() ) )
                {
                    // The first matching rule wins; later rules are not examined.
                    journal.Type = param.Value;
                    break;
                }
        }

        /// <summary>
        /// Registers a journal the same way AddAccount registers accounts: a new code gets a
        /// counterpart from the target format and a joint, while an existing one only gets its type
        /// and name updated.
        /// </summary>
        public Journal AddJournal( Journal journal )
        {
            if( data != null && folder != null )
            {
                // Format of journal, his joint and config of translation
                FormatRS format = folder.Format1To2 ? format1 : format2;
                FormatRS formatJoint = folder.Format1To2 ? format2 : format1;

                // Codes are only capitalized, not trimmed or converted to ASCII, matching what
                // GetJournal does.
                Journal journalExisting = GetJournal(
                    journal.Code,
                    journal.FormatGuid );

                Journal journalJoint = null;

                // Valid journalExisting
                if( journalExisting == null )
                {
                    // Create journalExisting
                    journalExisting = new Journal();

                    // FormatGuid of journalExisting
                    journalExisting.Code = journal.Code;
                    // A new journal always takes the source format's Guid.
                    journalExisting.FormatGuid = format.Guid;
                    journalExisting.Type = journal.Type;

                    // FullName of journalExisting
                    if( journal.FullName != string.Empty )
                    {
                        // A non-empty name is taken as given, before the formatting rules below.
                        journalExisting.FullName = journal.FullName;
                    }
                    else
                    {
                        // The default name is the resource word, a space and the code.
                        journalExisting.FullName = Resource.Journal + " " + journalExisting.Code;
                    }

                    // Apply formatting
                    if( format.JournalCapitalLetters || format.ParamsFormat.CapitalLetters )
                    {
                        // Only the code's capitals are adjusted. ASCII conversion below applies to
                        // the name, not the code.
                        journalExisting.Code = HelperFormat.CapitalLetter( journalExisting.Code );
                    }
                    if( format.ParamsFormat.Ascii )
                    {
                        // ASCII conversion touches the name only.
                        journalExisting.FullName = HelperFormat.ToASCII( journalExisting.FullName );
                    }
                    if( format.ParamsFormat.CapitalLetters )
                    {
                        // The name is capitalized only under ParamsFormat.CapitalLetters, not
                        // JournalCapitalLetters.
                        journalExisting.FullName = HelperFormat.CapitalLetter( journalExisting.FullName );
                    }

                    // Apply special rules of format to journal Type
                    if( journalExisting.Type == EnumJournalTypes.Inconnu )
                        ApplyJournalType( journalExisting );

                    // Propose journalExisting existing
                    journalJoint = formatJoint.ProposalJournal( journalExisting, this );

                    // Add journals in the lists
                    this.Data.Journals.Add( journalExisting );
                    // Both sides go into the Journals list. Unlike accounts, the proposed
                    // counterpart's type is not re-derived here, and the source type is derived
                    // only when it is Inconnu.
                    this.Data.Journals.Add( journalJoint );

                    // Add link in the joints
                    data.JournalsJoints.Add( new JournalJoint(
                        journalExisting,
                        journalJoint,
                        folder.Format1To2 ) );
                }
                else
                {
                    // Valids and/or prepare journal to journal joint
                    journalJoint = data.JournalsJoints.Find(
                        journalExisting,
                        folder.Format1To2 );

                    // Error proposal or joint
                    if( journalJoint == null ) return new Journal();

                    // Valid and/or prepare journal to journal joint
                    if( journal.Type != EnumJournalTypes.Inconnu )
                    {
                        // A known incoming type overwrites the stored one; Inconnu leaves it. A
                        // missing joint makes the method return a blank Journal.
                        journalExisting.Type = journal.Type;
                    }

                    // New Journal fullname
                    if( !string.IsNullOrEmpty( journal.FullName ) )
                    {
                        // A renamed journal gets the same ASCII and capital rules as at creation.
                        // The counterpart's name is not changed.
                        journalExisting.FullName = journal.FullName;
                        if( format.ParamsFormat.Ascii )
                        {
                            journalExisting.FullName = HelperFormat.ToASCII( journalExisting.FullName );
                        }
                        if( format.ParamsFormat.CapitalLetters )
                        {
                            journalExisting.FullName = HelperFormat.CapitalLetter( journalExisting.FullName );
                        }
                    }
                }

                // OK
                return journalExisting;
            }
            return new Journal();
        }

        /// <summary>
        /// Builds a journal from its parts and goes through the same path as AddJournal(Journal).
        /// </summary>
        public Journal AddJournal( string code, Guid formatGuid, string fullName, EnumJournalTypes type )
        {
            Journal journal = new Journal();
            journal.Code = code;
            journal.FormatGuid = formatGuid;
            journal.FullName = fullName;
            journal.Type = type;
            return AddJournal( journal );
        }

        /// <summary>
        /// Finds a journal by code and format. The code only gets the matching format's
        /// capitalization, with no trimming or quote stripping, unlike GetAccount.
        /// </summary>
        public Journal GetJournal( string code, Guid format )
        {
            if( data != null )
            {
                // Same caps if for format1
                if( format == format1.Guid )
                {
                    // Capitals apply under either the journal-specific flag or the general one.
                    if( format1.JournalCapitalLetters || format1.ParamsFormat.CapitalLetters )
                    {
                        code = HelperFormat.CapitalLetter( code );
                    }
                }

                // Same caps if for format2
                if( format == format2.Guid )
                {
                    if( format2.JournalCapitalLetters || format2.ParamsFormat.CapitalLetters )
                    {
                        code = HelperFormat.CapitalLetter( code );
                    }
                }

                // Get journal of the same format and OK
                return data.Journals.GetJournal(
                    code,
                    format );
            }
            // Returns null when there is no data.
            return null;
        }

        /// <summary>
        /// Same lookup as GetJournal, reduced to a bool.
        /// </summary>
        public bool IsExistJournal( string code, Guid format )
        {
            return GetJournal( code, format ) != null;
        }

        /// <summary>
        /// Returns the counterpart in the given direction. data must not be null.
        /// </summary>
        public Journal GetJournalJoint( Journal journal, bool format1to2 )
        {
            return data.JournalsJoints.Find( journal, format1to2 );
        }

        //called by ProfitCenterAxisAdd and From Formats (for ProfitCenterAxis)
        public ProfitCenterAxis AddProfitCenterAxis( ProfitCenterAxis profitCenterAxis )
        {
            // Only the name and format Guid are carried over; any other field of the given axis is
            // not used.
            return AddProfitCenterAxis(
                profitCenterAxis.FullName,
                profitCenterAxis.FormatGuid );
        }

        //called by AddProfitCenterAxis(ProfitCenterAxis) and From Formats (for CommentLines)
        public ProfitCenterAxis AddProfitCenterAxis( string fullname, Guid format )
        {
            // Looks up the axis by exact name and format, and on a miss creates it together with a
            // joint to the target format's proposal. folder must be set whenever data is.
            if( data != null )
            {
                // Axis profit of the format
                ProfitCenterAxis profitCenterAxis = GetProfitCenterAxis( fullname, format );

                // Create axis profit if it does not exist and associated joint
                if( profitCenterAxis == null )
                {
                    // The new axis keeps the caller's format Guid, unlike accounts and journals,
                    // which take the source format's Guid.
                    profitCenterAxis = new ProfitCenterAxis();
                    profitCenterAxis.FullName = fullname;
                    profitCenterAxis.FormatGuid = format;
                    this.Data.ProfitCentersAxis.Add( profitCenterAxis );
                    // The counterpart comes from the format opposite the source, and only the new
                    // axis is added to ProfitCentersAxis; the proposal sits only in the joint.
                    data.ProfitCentersAxisJoints.Add( new ProfitCenterAxisJoint(
                        profitCenterAxis,
                        ( folder.Format1To2 ? format2 : format1 ).ProposalProfitCenterAxis( profitCenterAxis, this ),
                        folder.Format1To2 ) );
                }

                // OK
                return profitCenterAxis;
            }

            // Error !
            return new ProfitCenterAxis();
        }

        //called by ProfitCenterAxisAdd
        public ProfitCenterAxis GetProfitCenterAxis( string fullname, Guid format )
        {
            // The name is matched without the trimming or case rules used for accounts and
            // journals.
            if( data != null )
            {
                // Axis profit of the codeXY
                return data.ProfitCentersAxis.GetProfitCenterAxis(
                    fullname,
                    format );
            }
            // Returns null when there is no data.
            return null;
        }

        /// <summary>
        /// Same lookup as GetProfitCenterAxis, reduced to a bool.
        /// </summary>
        public bool IsExistProfitCenterAxis( string fullname, Guid format )
        {
            return GetProfitCenterAxis( fullname, format ) != null;
        }

        //called by DocumentAdd
        public void AddEntry( Entry anEntry )
        {
            // Without a document the entry is dropped silently. No duplicate check is made.
            if( document != null )
            {
                this.Document.Entries.Add( anEntry );
            }
        }

        //called by OBSFormats
        public Entry GetEntry( int month, int year, string journalCode, Guid format )
        {
            // A null journal code, or a month or year that is not positive, returns null without
            // searching.
            if( document != null &&
                document.Entries != null &&
                journalCode != null && month > 0 && year > 0 )
            {
                // The search uses only month, year and journal code.
                return document.Entries.GetEntry( month, year, journalCode );
            }
            return null;
        }

        //called by DocumentAdd
        public void AddThirdParty( ThirdParty thirdParty )
        {
            // Without a document the third party is dropped silently. No duplicate check is made.
            if( document != null )
            {
                this.Document.ThirdsParties.Add( thirdParty );
            }
        }
        #endregion

        #region Interface ISerializeXMLBS
        public bool SaveAsXml( string filename, string name, object ctrl )
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        public bool LoadAsXml( string filename, OpenBS openBS, object ctrl )
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        public bool Serialize( XmlWriter writer, string name, object ctrl )
        {
            // Writes this whole object through HelperXMLBS under the given element name.
            return HelperXMLBS.Serialize( writer, this, name, ctrl );
        }

        public bool Deserialize( XmlReader reader, OpenBS openBS, object ctrl )
        {
            // Reads into this instance through HelperXMLBS.
            return HelperXMLBS.Deserialize( reader, this, ctrl );
        }
        #endregion
    }
}
