/*
 * Compresses one file into a zip archive holding a single entry, optionally password protected.
 * Callers set source, destination and password through the constructors or properties, then call
 * CompressFile, which reports missing input, an existing output and any exception as Error items
 * in the returned Errors instead of throwing.
 */
using System;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSResources;

namespace BelvoTia.OpenBSBase.OBSTools
{
    public class ZipFile
    {
        #region Properties

        private String fileNameIn;
        public String FileNameIn
        {
            get { return this.fileNameIn; }
            set { this.fileNameIn = value == null ? string.Empty : value; }
        }

        private String fileNameOut;
        public String FileNameOut
        {
            get { return this.fileNameOut; }
            set { this.fileNameOut = value == null ? string.Empty : value; }
        }

        private String password;
        public String Password
        {
            get { return this.password; }
            // Null becomes the empty string, keeping the Length check in IsPassword valid; the two
            // file name setters do the same.
            set { this.password = value == null ? string.Empty : value; }
        }

        public bool IsPassword
        {
            get { return this.password.Length > 0 ? true : false; }
        }
        #endregion

        #region Fields
        private readonly int bufferSize;
        #endregion

        #region ctor
        public ZipFile()
        {
            this.fileNameIn = string.Empty;
            this.fileNameOut = string.Empty;
            this.password = string.Empty;
            this.bufferSize = 4096;
        }

        public ZipFile(String fileNameSrc)
            : this()
        {
            this.FileNameIn = fileNameSrc;
        }


        public ZipFile(String fileNameSrc, String fileNameDst)
            : this(fileNameSrc)
        {
            this.FileNameOut = fileNameDst;
        }
        #endregion


        #region methods

        public Errors CompressFile(Boolean overWrite)
        {
            Errors errors = new Errors();
            int size = this.bufferSize;
            byte[] buffer = new byte[size];

            if ((this.FileNameIn == String.Empty) || (!File.Exists(this.FileNameIn)))
            {
                errors.Add(new Error(true, EnumErrors.EFile, Resource.FileInvalid, Resource.File + " : " + this.fileNameIn, 0, ""));
                return errors;
            }
            // With overWrite an existing output is recorded with false as the first argument and
            // compression goes on, File.Create then truncating it; without overWrite it is
            // recorded with true and nothing is written.
            if (File.Exists(this.FileNameOut))
            {
                if (overWrite)
                {
                    errors.Add(new Error(false, EnumErrors.EFile, Resource.FileAlreadyExist, Resource.OutputFile + " : " + this.FileNameOut, 0, ""));
                }
                else
                {
                    errors.Add(new Error(true, EnumErrors.EFile, Resource.FileAlreadyExist, Resource.OutputFile + " : " + this.FileNameOut, 0, ""));
                    return errors;
                }
            }

            FileStream streamIn = null;
            ZipOutputStream streamOut = null;
            ZipEntry entryStreamOut = null;

            try
            {
                streamIn = new FileStream(this.fileNameIn, FileMode.Open, FileAccess.Read);
                streamOut = new ZipOutputStream(File.Create(this.fileNameOut));
                // The entry is named by the file name only, without its directory.
                entryStreamOut = new ZipEntry(Path.GetFileName(this.fileNameIn));
                if (this.IsPassword)
                {
                    // Set before PutNextEntry so the entry that follows is written with the
                    // password.
                    streamOut.Password = this.Password;
                }
                streamOut.PutNextEntry(entryStreamOut);

                // size starts at the buffer size and is reused for each Read result, so the loop
                // stops at the first Read that returns 0 at end of file.
                while (size > 0)
                {
                    size = streamIn.Read(buffer, 0, size);
                    if (size > 0)
                    {
                        streamOut.Write(buffer, 0, size);
                    }
                }
            }
            catch (Exception e)
            {
                errors.Add(new Error(true, EnumErrors.EException, Resource.Exception, Resource.Exception + " : " + e.Message, 0, ""));
            }
            finally
            {
                if (streamIn != null)
                {
                    streamIn.Close();
                }
                if (streamOut != null)
                {
                    // CloseEntry runs only when an entry was created, and Finish writes the
                    // archive's central directory before Close, so a failure midway still closes
                    // both streams.
                    if (entryStreamOut != null)
                    {
                        streamOut.CloseEntry();
                    }
                    if (!streamOut.IsFinished)
                    {
                        streamOut.Finish();
                    }
                    streamOut.Close();
                }
            }
            return errors;
        }
        #endregion

    }
}
