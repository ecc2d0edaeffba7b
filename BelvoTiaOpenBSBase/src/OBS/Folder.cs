/*
 * Folder holds one folder's settings (identity, currency, period dates, two format parameter sets
 * with their format Guids, input/output, zip and mail options, and the list of ended journals) and
 * persists them as XML through HelperXMLBS. Each property's BS attribute tells that helper whether
 * it is a plain value, a nested object or to be ignored. The constructor creates every sub-object,
 * so CheckValidFolder and CopyFrom can reach into a freshly built folder without null checks.
 * CheckValidFolder validates the sub-objects in a fixed order and then the folder's own fields
 * through Check, appending each failure to the shared Errors list, which no method here ever
 * clears. CopyFrom overwrites this folder's data from another folder, field by field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSFormats;
using BelvoTia.OpenBSBase.OBSTools;

using BelvoTia.OpenBSResources;

namespace BelvoTia.OpenBSBase.OBS
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Folder : ISerializeXMLBS
    {
        #region Attributes
        // All values are serializable

        // Error - Not save
        Errors errors;

        // Internal parameters
        Info info;
        FolderInfo folderInfo;
        Guid hostGuid;
        Transaction transaction;
        bool hosted;        // Host or Slave (true = host)	
        string productSource;
        string headerSource;
        /// <summary>
        /// When true (the constructor default), Check skips the starting and ending date validation
        /// entirely.
        /// </summary>
        bool format1To2;

        // Folder
        string name;
        string currency;

        // Info
        Identity identity;
        /// <summary>
        /// Both period dates start at the constructor's sentinel date. Check treats that value as
        /// unset, and CopyFrom treats any date not later than it as unset.
        /// </summary>
        DateTime startingDate;
        DateTime endingDate;

        // Format
        FormatRSParams format1Params;
        FormatRSParams format2Params;

        // Input / ouput file
        string inputFile;
        string outputFile;
        string lastInputFile;
        string lastOutputFile;

        bool fullFolder;

        // Selected date (export only)
        DateTime startingDateSel;
        DateTime endingDateSel;

        // Import input file options
        bool deleteInputFile;
        bool deleteFolderFile;

        // Ended Journals
        EndedJournals endedJournals;

        // Tools
        bool zipFile;
        /// <summary>
        /// Unlike the strings guarded by their setters, zipFileName and zipPassword get their empty
        /// default here, and their setters store null unchanged.
        /// </summary>
        string zipFileName = "";
        bool zipProtect;
        string zipPassword = "";
        bool sendByMail;
        bool redatingAN;
        bool generateSubEntryByVoucherNumber;
        bool generateSubEntryByBalancedAmount;
        bool allowUnBalancedExport;

        // Export for this currency only
        bool exportOnlyFolderCurrency;

        // Experimental
        // export only accounts/journals whose types are defined in the parameters of the journals
        bool useAccountsJournalsTypeParameters;
        #endregion

        #region Accessors
        /// <summary>
        /// Errors is the only property marked Ignore. All others carry Value for plain data or
        /// Object for nested types.
        /// </summary>
        [BS(BSXmlType.Ignore)]
        public Errors Errors
        {
            get { return errors; }
            protected set { errors = value; }
        }

        [BS(BSXmlType.Object)]
        public Info Info
        {
            get { return info; }
            protected set { info = value; }
        }

        [BS(BSXmlType.Object)]
        public FolderInfo FolderInfo
        {
            get { return folderInfo; }
            protected set { folderInfo = value; }
        }

        [BS(BSXmlType.Value)]
        public Guid HostGuid
        {
            get { return hostGuid; }
            set { hostGuid = value; }
        }

        [BS(BSXmlType.Object)]
        public Transaction Transaction
        {
            get { return transaction; }
            protected set { transaction = value; }
        }

        [BS(BSXmlType.Value)]
        public bool Hosted
        {
            get { return hosted; }
            set { hosted = value; }
        }

        [BS(BSXmlType.Value)]
        public string ProductSource
        {
            get { return productSource; }
            // Null is stored as an empty string, so ProductSource never returns null once it has
            // been assigned. The field itself stays null after construction until something sets
            // it.
            set { productSource = value != null ? value : ""; }
        }

        [BS(BSXmlType.Value)]
        public string HeaderSource
        {
            get { return headerSource; }
            set { headerSource = value != null ? value : ""; }
        }

        [BS(BSXmlType.Value)]
        public bool Format1To2
        {
            get { return format1To2; }
            set { format1To2 = value; }
        }

        [BS(BSXmlType.Value)]
        public string Name
        {
            get { return name; }
            set { name = value != null ? value : ""; }
        }

        [BS(BSXmlType.Value)]
        public string Currency
        {
            get { return currency; }
            set { currency = value != null ? value : ""; }
        }

        [BS(BSXmlType.Value)]
        public DateTime StartingDate
        {
            get { return startingDate; }
            set { startingDate = value; }
        }

        [BS(BSXmlType.Value)]
        public DateTime EndingDate
        {
            get { return endingDate; }
            set { endingDate = value; }
        }

        [BS(BSXmlType.Object, BSXmlExtended.None, "Format1Params")]
        public FormatRSParams Format1Params
        {
            get { return format1Params; }
            set { format1Params = value; }
        }

        [BS(BSXmlType.Object, BSXmlExtended.None, "Format2Params")]
        public FormatRSParams Format2Params
        {
            get { return format2Params; }
            set { format2Params = value; }
        }

        [BS(BSXmlType.Object)]
        public Identity Identity
        {
            get { return identity; }
            protected set { identity = value; }
        }

        [BS(BSXmlType.Value)]
        public string InputFile
        {
            get { return inputFile; }
            // As with the other guarded string setters, null becomes an empty string.
            // LastInputFile and LastOutputFile below have no such guard.
            set { inputFile = (value != null ? value.ToString() : ""); }
        }

        [BS(BSXmlType.Value)]
        public string OutputFile
        {
            get { return outputFile; }
            set { outputFile = (value != null ? value.ToString() : ""); }
        }

        [BS(BSXmlType.Value)]
        public string LastInputFile
        {
            get { return lastInputFile; }
            set { lastInputFile = value; }
        }

        [BS(BSXmlType.Value)]
        public string LastOutputFile
        {
            get { return lastOutputFile; }
            set { lastOutputFile = value; }
        }

        [BS(BSXmlType.Value)]
        public bool FullFolder
        {
            get { return fullFolder; }
            set { fullFolder = value; }
        }

        [BS(BSXmlType.Value)]
        public DateTime StartingDateSel
        {
            get { return startingDateSel; }
            set { startingDateSel = value; }
        }

        [BS(BSXmlType.Value)]
        public DateTime EndingDateSel
        {
            get { return endingDateSel; }
            set { endingDateSel = value; }
        }

        [BS(BSXmlType.Value)]
        public bool DeleteInputFile
        {
            get { return deleteInputFile; }
            set { deleteInputFile = value; }
        }

        [BS(BSXmlType.Value)]
        public bool DeleteFolderFile
        {
            get { return deleteFolderFile; }
            set { deleteFolderFile = value; }
        }

        [BS(BSXmlType.Object)]
        public EndedJournals EndedJournals
        {
            get { return endedJournals; }
            protected set { endedJournals = value; }
        }

        [BS(BSXmlType.Value)]
        public bool ZipFile
        {
            get { return zipFile; }
            set { zipFile = value; }
        }

        [BS(BSXmlType.Value)]
        public string ZipFileName
        {
            get { return zipFileName; }
            set { zipFileName = value; }
        }

        [BS(BSXmlType.Value)]
        public bool ZipProtect
        {
            get { return zipProtect; }
            set { zipProtect = value; }
        }

        [BS(BSXmlType.Value)]
        public string ZipPassword
        {
            get { return zipPassword; }
            set { zipPassword = value; }
        }

        [BS(BSXmlType.Value)]
        public bool SendByMail
        {
            get { return sendByMail; }
            set { sendByMail = value; }
        }

        [BS(BSXmlType.Value)]
        public bool RedatingAN
        {
            get { return redatingAN; }
            set { redatingAN = value; }
        }

        [BS(BSXmlType.Value)]
        public bool GenerateSubEntryByVoucherNumber
        {
            get { return generateSubEntryByVoucherNumber; }
            set { generateSubEntryByVoucherNumber = value; }
        }

        [BS(BSXmlType.Value)]
        public bool GenerateSubEntryByBalancedAmount
        {
            get { return generateSubEntryByBalancedAmount; }
            set { generateSubEntryByBalancedAmount = value; }
        }

        [BS(BSXmlType.Value)]
        public bool AllowUnBalancedExport
        {
            get { return allowUnBalancedExport; }
            set { allowUnBalancedExport = value; }
        }

        [BS(BSXmlType.Value)]
        public bool ExportOnlyFolderCurrency
        {
            get { return exportOnlyFolderCurrency; }
            set { exportOnlyFolderCurrency = value; }
        }

        [BS(BSXmlType.Value)]
        public bool UseAccountsJournalsTypeParameters
        {
            get { return useAccountsJournalsTypeParameters; }
            set { useAccountsJournalsTypeParameters = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// All four dates get the same sentinel value that Check and CopyFrom compare against. The
        /// folder starts as a host with format1To2 on and currency EUR.
        /// </summary>
        public Folder()
        {
            errors = new Errors();

            startingDate = new DateTime(1900, 1, 1);
            endingDate = new DateTime(1900, 1, 1);

            startingDateSel = new DateTime(1900, 1, 1);
            endingDateSel = new DateTime(1900, 1, 1);

            // Default 
            hosted = true;
            format1To2 = true;

            // Folder
            this.Name = string.Empty;

            // Input / ouput file
            this.inputFile = string.Empty;
            this.outputFile = string.Empty;

            this.currency = "EUR";

            // Sub structure
            Info = new Info();
            FolderInfo = new FolderInfo();
            Identity = new Identity();
            Format1Params = new FormatRSParams();
            Format2Params = new FormatRSParams();
            Transaction = new Transaction();
            endedJournals = new EndedJournals();
        }
        #endregion

        #region Load / Save

        public bool SaveAsXml(string filename, string name, object ctrl)
        {
            // Name not used for save folder - Fixed to "OpenBS"
            return HelperXMLBS.SaveAsXml(filename, "OpenBS", this, ctrl);
        }

        /// <summary>
        /// This instance is handed to HelperXMLBS.LoadAsXml together with the file name and ctrl;
        /// the openBS argument is not passed on.
        /// </summary>
        public bool LoadAsXml(string filename, OpenBS openBS, object ctrl)
        {
            return HelperXMLBS.LoadAsXml(filename, this, ctrl);
        }

        /// <summary>
        /// Unlike SaveAsXml, the caller's name is forwarded to HelperXMLBS here.
        /// </summary>
        public bool Serialize(XmlWriter writer, string name, object ctrl)
        {
            return HelperXMLBS.Serialize(writer, this, name, ctrl);
        }
        /// <summary>
        /// As in LoadAsXml, openBS is accepted but not forwarded.
        /// </summary>
        public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
        {
            return HelperXMLBS.Deserialize(reader, this, ctrl);
        }
        #endregion

        #region Check
        /// <summary>
        /// Validates in a fixed chain: info, folderInfo, format1Params, format2Params, identity,
        /// then Check. It stops at the first failing link, adds one error for it and returns false;
        /// true comes only when every link passes. For example, a valid info with a folderInfo
        /// whose Check fails yields exactly one EFolder error and false, and nothing after
        /// folderInfo is examined.
        /// </summary>
        public bool CheckValidFolder(bool checkFormat)
        {
            // Check info
            if (info != null && info.Check())
            {
                // Check folderInfo
                if (folderInfo != null && folderInfo.Check())
                {
                    // Check format1Params
                    if (format1Params != null && format1Params.Check())
                    {
                        // Check format2Params
                        if (format2Params != null && (!checkFormat || format2Params.Check()))
                        {
                            // Check identity	
                            if (identity != null && identity.Check())
                            {
                                // Reached only after every sub-object has passed. Check adds its
                                // own errors when it fails, so a false result here adds no further
                                // message at this level.
                                if (Check(checkFormat))
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                errors.Add(new Error(true, EnumErrors.EIdentity,
                                    Resource.IdentityInvalid,
                                    "", 0, ""));
                            }
                        }
                        else
                        {
                            errors.Add(new Error(true, EnumErrors.EFormatParam,
                                Resource.Format2ParamsInvalid,
                                "", 0, ""));
                        }
                    }
                    else
                    {
                        errors.Add(new Error(true, EnumErrors.EFormatParam,
                            Resource.Format1ParamsInvalid,
                            "", 0, ""));
                    }
                }
                else
                {
                    errors.Add(new Error(true, EnumErrors.EFolder,
                        Resource.FolderInvalid,
                        "", 0, ""));
                }
            }
            else
            {
                errors.Add(new Error(true, EnumErrors.EInfo,
                    Resource.InfoInvalid,
                    "", 0, ""));
            }

            return false;
        }

        /// <summary>
        /// Runs its tests as a cascade on bRetVal: identity last name, then currency, then dates,
        /// then format Guids, each test running only if every earlier one passed. The last-name
        /// test trims identity.LastName in place, so calling Check changes the stored name.
        /// </summary>
        protected bool Check(bool checkFormat)
        {
            bool bRetVal = false;

            // identity.LastName
            if (identity != null && identity.LastName != null)
            {
                identity.LastName = identity.LastName.Trim();

                // A name made only of spaces trims to empty and fails here, producing an
                // IdentityInvalid error.
                if (identity.LastName.CompareTo(string.Empty) != 0)
                {
                    bRetVal = true;
                }
            }

            if (!bRetVal)
            {
                errors.Add(new Error(true, EnumErrors.EIdentity,
                    Resource.IdentityInvalid,
                    "", 0, ""));
            }

            // Currency
            if (bRetVal == true)
            {
                // The constructor default EUR passes; only a null or empty currency fails.
                if (currency == null || currency.CompareTo(string.Empty) == 0)
                {
                    errors.Add(new Error(true, EnumErrors.ECurrency,
                        Resource.CurrencyInvalid,
                        "", 0, ""));

                    bRetVal = false;
                }
            }

            // Dates (checked only when format1To2 is off)
            if (bRetVal == true && !format1To2)
            {
                // Fails if either date still equals the constructor's sentinel, or if the start is
                // not strictly before the end. For example, equal starting and ending dates are
                // rejected just as reversed ones are.
                if (System.DateTime.Compare(startingDate, new DateTime(1900, 1, 1)) == 0 ||
                    System.DateTime.Compare(endingDate, new DateTime(1900, 1, 1)) == 0 ||
                    (startingDate.CompareTo(endingDate) >= 0))
                {
                    errors.Add(new Error(true, EnumErrors.EDate,
                        Resource.DateInvalid,
                        "", 0, ""));

                    bRetVal = false;
                }
            }

            // check format Guid
            if ((bRetVal == true) && (checkFormat == true))
            {
                // folderInfo has no null check here; when Check is called from CheckValidFolder,
                // folderInfo has already been checked non-null. The two Guids are tested
                // independently, so two empty Guids give two EFormat errors in one call.
                if (this.folderInfo.Format1Guid == Guid.Empty)
                {
                    errors.Add(new Error(true, EnumErrors.EFormat,
                        Resource.Format1Empty,
                        "", 0, ""));
                    bRetVal = false;
                }
                if (this.folderInfo.Format2Guid == Guid.Empty)
                {
                    errors.Add(new Error(true, EnumErrors.EFormat,
                        Resource.Format2Empty,
                        "", 0, ""));
                    bRetVal = false;
                }
            }

            return bRetVal;
        }
        #endregion

        #region Functions
        public override string ToString()
        {
            // Returns the name as stored; after construction this is an empty string.
            return name;
        }

        /// <summary>
        /// Check looks for a non-empty Format1Guid in folderInfo when checkFormat is true, so a
        /// folder validated with formats needs this called first, as SetFormat2 does for
        /// Format2Guid.
        /// </summary>
        public void SetFormat1(Guid format1)
        {
            folderInfo.Format1Guid = format1;
        }

        public void SetFormat2(Guid format2)
        {
            folderInfo.Format2Guid = format2;
        }

        /// <summary>
        /// Copy a folder (all data is copied, errors are appended)
        /// </summary>
        /// <param name="folderIn"></param>
        public void CopyFrom(Folder folderIn)
        {
            // folderIn and its info, folderInfo, transaction, identity, format parameters and
            // ended journals are all dereferenced without checks, so none of them may be null.
            errors.AddRange(folderIn.Errors);

            // Info
            this.info.Checksum = folderIn.info.Checksum;
            this.info.Version = folderIn.info.Version;

            // Folder
            this.folderInfo.Format1Guid = folderIn.FolderInfo.Format1Guid;
            this.folderInfo.Format2Guid = folderIn.FolderInfo.Format2Guid;
            this.folderInfo.Guid = folderIn.FolderInfo.Guid;

            this.hostGuid = folderIn.HostGuid;

            // Only Date and Guid are carried over from the source transaction.
            this.transaction.Date = folderIn.Transaction.Date;
            this.transaction.Guid = folderIn.Transaction.Guid;

            this.hosted = folderIn.hosted;
            this.format1To2 = folderIn.format1To2;
            this.name = folderIn.name;
            this.currency = folderIn.currency;

            // Identity
            this.identity.Address.Clear();
            this.identity.Email.Clear();
            this.identity.Fax.Clear();
            this.identity.Phone.Clear();
            foreach (String str in folderIn.identity.Address)
            {
                this.identity.Address.Add((String)str.Clone());
            }
            foreach (String str in folderIn.identity.Email)
            {
                this.identity.Email.Add((String)str.Clone());
            }
            foreach (String str in folderIn.identity.Fax)
            {
                this.identity.Fax.Add((String)str.Clone());
            }
            foreach (String str in folderIn.identity.Phone)
            {
                this.identity.Phone.Add((String)str.Clone());
            }

            this.identity.City = folderIn.identity.City;
            this.identity.Country = folderIn.identity.Country;
            this.identity.FirstName = folderIn.identity.FirstName;
            this.identity.Guid = folderIn.identity.Guid;
            this.identity.LastName = folderIn.identity.LastName;
            this.identity.PostCode = folderIn.identity.PostCode;
            this.identity.Salutation = folderIn.identity.Salutation;
            this.identity.Siret = folderIn.identity.Siret;
            this.identity.FolderNumber = folderIn.identity.FolderNumber;

            // Dates
            if (DateTime.Compare(folderIn.StartingDate, new DateTime(1900, 1, 1)) > 0)
            {
                this.startingDate = folderIn.StartingDate;
            }
            else
            {
                this.startingDate = folderIn.StartingDateSel;
            }
            if (DateTime.Compare(folderIn.EndingDate, new DateTime(1900, 1, 1)) > 0)
            {
                this.endingDate = folderIn.EndingDate;
            }
            else
            {
                this.endingDate = folderIn.EndingDateSel;
            }

            // Format params
            this.format1Params.CopyFrom(folderIn.format1Params);
            this.format2Params.CopyFrom(folderIn.format2Params);

            // Input/Output file
            this.inputFile = folderIn.inputFile;
            this.outputFile = folderIn.outputFile;
            this.lastInputFile = folderIn.lastInputFile;
            this.lastOutputFile = folderIn.lastOutputFile;

            this.startingDateSel = folderIn.startingDateSel;
            this.endingDateSel = folderIn.endingDateSel;

            this.deleteInputFile = folderIn.deleteInputFile;
            this.deleteFolderFile = folderIn.deleteFolderFile;

            this.productSource = folderIn.productSource;
            this.headerSource = folderIn.headerSource;
            this.fullFolder = folderIn.fullFolder;

            this.zipFile = folderIn.zipFile;
            this.zipFileName = folderIn.zipFileName;
            this.zipProtect = folderIn.zipProtect;
            this.zipPassword = folderIn.zipPassword;
            this.sendByMail = folderIn.sendByMail;

            this.redatingAN = folderIn.redatingAN;
            this.generateSubEntryByBalancedAmount = folderIn.generateSubEntryByBalancedAmount;
            this.generateSubEntryByVoucherNumber = folderIn.generateSubEntryByVoucherNumber;

            this.allowUnBalancedExport = folderIn.allowUnBalancedExport;

            this.exportOnlyFolderCurrency = folderIn.exportOnlyFolderCurrency;
            this.useAccountsJournalsTypeParameters = folderIn.useAccountsJournalsTypeParameters;

            // Journals:
            // This is the end journal (endedJournal)
            this.EndedJournals.Clear();
            foreach (EndedJournal ej in folderIn.EndedJournals)
            {
                this.EndedJournals.Add(ej);
            }
        }
        #endregion
    }
}
