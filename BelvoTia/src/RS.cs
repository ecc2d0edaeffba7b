using System;
using System.IO;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;

namespace BelvoTia
{
    /// <summary>
    /// Classe de représentation du logiciel inclus dans la bibliothèque de fonctions: the formats it
    /// knows, the OpenBS document, and the store of the exchanges (one folder per exchange, holding
    /// Folder.Xml and Data.Xml). Every error met on the way is collected in Errors.
    /// </summary>
    public class RS
    {
        #region Members
        private Errors errors = new Errors();
        private Formats lorvaLor = new Formats();
        private OpenBS openBS;
        private string foldersPath;
        #endregion

        #region Properties
        public Errors Errors
        {
            get { return errors; }
        }

        /// <summary>
        /// One prototype of every format of this library.
        /// </summary>
        public Formats LorvaLor
        {
            get { return lorvaLor; }
        }

        public OpenBS OpenBS
        {
            get { return openBS; }
        }

        /// <summary>
        /// The directory of the current exchange's output file, else of its input file.
        /// </summary>
        public string OutputPath
        {
            get
            {
                string file = openBS.Folder.OutputFile != string.Empty ? openBS.Folder.OutputFile : openBS.Folder.InputFile;
                return file == string.Empty ? string.Empty : Path.GetDirectoryName( Path.GetFullPath( file ) );
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// An empty folders path takes its default under the program's directory. The root and
        /// formats paths are not read: the formats are the classes of this library.
        /// </summary>
        public RS( string rootPath, string formatsPath, string foldersPath, bool hosted, bool service )
        {
            this.foldersPath = foldersPath != string.Empty ? foldersPath : Path.Combine( AppDomain.CurrentDomain.BaseDirectory, FolderInfo.PathFolders );

            foreach( Type type in typeof( RS ).Assembly.GetTypes() )
                if( type.IsSubclassOf( typeof( FormatRS ) ) && !type.IsAbstract )
                    lorvaLor.Add( (FormatRS)Activator.CreateInstance( type, true ) );

            openBS = new OpenBS( lorvaLor, hosted, service );
        }
        #endregion

        #region Methods
        /// <summary>
        /// Moves the errors OpenBS and the folder gathered into Errors, and returns those of this call
        /// together with the given ones.
        /// </summary>
        private Errors Collect( Errors result )
        {
            Errors collected = new Errors();
            collected.AddRange( openBS.Errors );
            openBS.Errors.Clear();
            if( openBS.Folder != null )
            {
                collected.AddRange( openBS.Folder.Errors );
                openBS.Folder.Errors.Clear();
            }
            if( result != null && result != openBS.Errors )
                collected.AddRange( result );
            errors.AddRange( collected );
            return collected;
        }

        /// <summary>
        /// Reads an exchange file; null when it cannot be read or, with check, is not a valid folder.
        /// </summary>
        public Folder LoadFolder( bool check, string fileName, bool checkFormat, object ctrl )
        {
            Folder folder = new Folder();
            if( !folder.LoadAsXml( fileName, null, ctrl ) )
                return null;
            if( check && !folder.CheckValidFolder( checkFormat && folder.FolderInfo.Format2Guid != Guid.Empty ) )
            {
                errors.AddRange( folder.Errors );
                return null;
            }
            return folder;
        }

        /// <summary>
        /// The stored exchanges that match every non-empty identifying field of the given folder:
        /// its Guid, both format Guids, the identity's last name and Siret.
        /// </summary>
        public Folders GetFolders( Folder filter, object ctrl )
        {
            Folders folders = new Folders();
            if( !Directory.Exists( foldersPath ) )
                return folders;
            foreach( string directory in Directory.GetDirectories( foldersPath ) )
            {
                string file = Path.Combine( directory, Includes.FolderFileName );
                Folder folder = new Folder();
                if( !File.Exists( file ) || !folder.LoadAsXml( file, null, ctrl ) )
                    continue;
                if( Matches( filter.FolderInfo.Guid, folder.FolderInfo.Guid )
                    && Matches( filter.FolderInfo.Format1Guid, folder.FolderInfo.Format1Guid )
                    && Matches( filter.FolderInfo.Format2Guid, folder.FolderInfo.Format2Guid )
                    && ( string.IsNullOrEmpty( filter.Identity.LastName ) || filter.Identity.LastName == folder.Identity.LastName )
                    && ( string.IsNullOrEmpty( filter.Identity.Siret ) || filter.Identity.Siret == folder.Identity.Siret ) )
                    folders.Add( folder );
            }
            return folders;
        }

        private static bool Matches( Guid filter, Guid value )
        {
            return filter == Guid.Empty || filter == value;
        }

        public bool SetFolder( Folder folder, bool loadData )
        {
            return SetFolder( folder, loadData, null );
        }

        /// <summary>
        /// Opens the given folder in OpenBS; a folder without Guid gets one, written on the caller's
        /// object.
        /// </summary>
        public bool SetFolder( Folder folder, bool loadData, object ctrl )
        {
            bool result = openBS.SetFolder( folder, foldersPath, loadData, ctrl );
            errors.AddRange( folder.Errors );
            folder.Errors.Clear();
            Collect( null );
            return result;
        }

        public bool SaveFolder( object ctrl )
        {
            return openBS.SaveFolder( foldersPath, ctrl );
        }

        public bool SaveData( object ctrl )
        {
            return openBS.SaveData( ctrl );
        }

        public bool DeleteData( object ctrl )
        {
            return openBS.DeleteData( ctrl );
        }

        public bool ClearData( object ctrl )
        {
            return openBS.ClearData( ctrl );
        }

        public Errors Import( bool withCheck, object ctrl )
        {
            Errors result = new Errors();
            if( !openBS.Import( withCheck, ctrl ) && openBS.Errors.Fatal == 0 )
                result.Add( new Error( true, EnumErrors.EFolder, BelvoTia.OpenBSResources.Resource.FolderInvalid, string.Empty, 0, string.Empty ) );
            return Collect( result );
        }

        public Errors CheckForExport( object ctrl )
        {
            return Collect( openBS.CheckForExport( ctrl ) );
        }

        public Errors Export( bool withCheck, object ctrl )
        {
            Errors result = new Errors();
            if( !openBS.Export( withCheck, ctrl ) && openBS.Errors.Fatal == 0 )
                result.Add( new Error( true, EnumErrors.EFolder, BelvoTia.OpenBSResources.Resource.FolderInvalid, string.Empty, 0, string.Empty ) );
            return Collect( result );
        }

        public bool IsTransactionLocked()
        {
            return openBS.Folder != null && openBS.Folder.Transaction.IsLocked;
        }

        public bool BeginTransaction()
        {
            return openBS.Folder != null && openBS.Folder.Transaction.BeginTransaction();
        }

        public bool EndTransaction()
        {
            return openBS.Folder != null && openBS.Folder.Transaction.EndTransaction();
        }
        #endregion
    }
}
