using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    /// <summary>
    /// Base of every file format. A format is a prototype: OpenBS clones it with Create and gives the
    /// clone the folder's parameters with CopyFrom. The constructor of each format sets its identity
    /// and capabilities; the Internal* methods read or write its file.
    /// </summary>
    public abstract class FormatRS
    {
        #region Properties
        // Identity
        public Guid Guid { get; set; }
        public string FormatVersion { get; set; }
        public string FormatName { get; set; }
        public string FormatShortName { get; set; }
        public string FormatHelpName { get; set; }
        public string Logiciel { get; set; }
        public string LogicielVersion { get; set; }

        // Availability
        public bool Active { get; set; }
        public bool Importable { get; set; }
        public bool Exportable { get; set; }

        // Folder
        public bool AccountingYear { get; set; }
        public bool FolderNumber { get; set; }

        // Amounts
        public NumberFormatInfo Nfi { get; set; }
        public bool DecimalSeparator { get; set; }
        public int DecimalNumberMin { get; set; }
        public int DecimalNumberMax { get; set; }
        public bool AmountNeeded { get; set; }
        public int AmountSizeMax { get; set; }

        // Accounts
        public bool AccountCapitalLetters { get; set; }
        public bool Centralizator { get; set; }
        public bool Auxiliary { get; set; }
        public bool FixedGeneral { get; set; }
        public bool FixedAuxiliary { get; set; }
        public int AccountSizeMin { get; set; }
        public int AccountSizeMax { get; set; }
        public int AuxiliarySizeMin { get; set; }
        public int AuxiliarySizeMax { get; set; }
        public bool AuxiliaryOnLetters { get; set; }
        public bool AuxiliaryOnMaxSize { get; set; }

        // Journals
        public bool JournalCapitalLetters { get; set; }
        public int JournalCodeSizeMin { get; set; }
        public int JournalCodeSizeMax { get; set; }

        // Analytics
        public bool ProfitCenter { get; set; }
        public bool FixedProfitCenterAxis { get; set; }
        public int ProfitCenterAxisMax { get; set; }
        public int ProfitCenterAxisSizeMin { get; set; }
        public int ProfitCenterAxisSizeMax { get; set; }

        // Voucher and purpose
        public bool VoucherNumberNeeded { get; set; }
        public int VoucherNumberSizeMin { get; set; }
        public int VoucherNumberSizeMax { get; set; }
        public bool ManualPurposeNeeded { get; set; }
        public int ManualPurposeSizeMin { get; set; }
        public int ManualPurposeSizeMax { get; set; }

        // Currency, dues and event number
        public bool MultiCurrency { get; set; }
        public bool HostAmountNeeded { get; set; }
        public bool Due { get; set; }
        public bool MultiDue { get; set; }
        public int EventNumberSizeMin { get; set; }
        public int EventNumberSizeMax { get; set; }

        // Files
        public string FileExtensionImport { get; set; }
        public string FileExtensionExport { get; set; }
        public string DefaultFileNameImport { get; set; }
        public string DefaultFileNameExport { get; set; }

        /// <summary>
        /// Shows the "Euro for old versions" option on the format parameters page.
        /// </summary>
        public bool SetEuroForOldVersionsVisibility { get; set; }

        public FormatRSParams ParamsFormat { get; private set; }

        /// <summary>
        /// The imposed length of a general account, or 0 when general accounts are not fixed.
        /// </summary>
        public int iFixedGeneral
        {
            get { return ParamsFormat.FixedGeneral ? ParamsFormat.GeneralLength : 0; }
        }

        /// <summary>
        /// The imposed length of an auxiliary account, or 0 when auxiliary accounts are not fixed.
        /// </summary>
        public int iFixedAuxiliary
        {
            get { return ParamsFormat.FixedAuxiliary ? ParamsFormat.AuxiliaryLength : 0; }
        }
        #endregion

        #region Constructors
        protected FormatRS()
        {
            ParamsFormat = new FormatRSParams();
            Nfi = CultureInfo.InvariantCulture.NumberFormat;
            FormatName = string.Empty;
            FormatHelpName = string.Empty;
            FileExtensionImport = string.Empty;
            FileExtensionExport = string.Empty;
            DefaultFileNameImport = string.Empty;
            DefaultFileNameExport = string.Empty;
        }

        public abstract FormatRS Create();
        #endregion

        #region Parameters
        public void CopyFrom( FormatRSParams paramsIn )
        {
            ParamsFormat.CopyFrom( paramsIn );
        }

        public bool CheckFormatParams()
        {
            return ParamsFormat.Check();
        }

        /// <summary>
        /// The folder's lengths and decimals must lie within what the format accepts.
        /// </summary>
        public virtual bool CheckFormatParams( Errors errors )
        {
            bool ok = ParamsFormat.GeneralLength >= AccountSizeMin && ParamsFormat.GeneralLength <= AccountSizeMax
                && ( !ParamsFormat.Auxiliary || ( ParamsFormat.AuxiliaryLength >= AuxiliarySizeMin && ParamsFormat.AuxiliaryLength <= AuxiliarySizeMax ) )
                && ParamsFormat.JournalCodeLength >= JournalCodeSizeMin && ParamsFormat.JournalCodeLength <= JournalCodeSizeMax
                && ParamsFormat.DecimalNumber >= DecimalNumberMin && ParamsFormat.DecimalNumber <= DecimalNumberMax;
            if( !ok )
                errors.Add( new Error( true, EnumErrors.EFormatParam, Resource.Parameters, Resource.Format + " : " + FormatName, 0, string.Empty ) );
            return ok;
        }
        #endregion

        #region Import / Export
        /// <summary>
        /// Reads the folder's input file into the document, after the check when asked; counts
        /// from zero the entries and lines read, then those the document holds.
        /// </summary>
        public virtual Errors Import( bool withCheck, OpenBS documentSource, object ctrl )
        {
            Errors errors = new Errors();
            if( withCheck )
            {
                errors.AddRange( CheckForImport( documentSource, ctrl ) );
                if( errors.Fatal > 0 )
                    return errors;
            }
            documentSource.InNbEntries = documentSource.InNbEntryLines = 0;
            using( StreamReader reader = new StreamReader( documentSource.Folder.InputFile, Encoding.Default, true ) )
                errors.AddRange( InternalImport( reader, documentSource, ctrl ) );
            documentSource.ObsNbEntries = documentSource.Document.Entries.Count;
            documentSource.ObsNbEntryLines = 0;
            foreach( Entry entry in documentSource.Document.Entries )
                documentSource.ObsNbEntryLines += entry.EntriesLines.Count;
            return errors;
        }

        public virtual Errors CheckForImport( OpenBS documentSource, object ctrl )
        {
            using( StreamReader reader = new StreamReader( documentSource.Folder.InputFile, Encoding.Default, true ) )
                return InternalCheckForImport( reader, documentSource, ctrl );
        }

        /// <summary>
        /// Writes the document to the folder's output file, after the check when asked.
        /// </summary>
        public virtual Errors Export( bool withCheck, OpenBS documentSource, object ctrl )
        {
            Errors errors = new Errors();
            if( withCheck )
            {
                errors.AddRange( CheckForExport( documentSource, ctrl ) );
                if( errors.Fatal > 0 )
                    return errors;
            }
            using( StreamWriter writer = new StreamWriter( documentSource.Folder.OutputFile, false, Encoding.Default ) )
                errors.AddRange( InternalExport( writer, documentSource, ctrl ) );
            return errors;
        }

        /// <summary>
        /// The formats count the entries and lines to write while they check them: from zero.
        /// </summary>
        public virtual Errors CheckForExport( OpenBS documentSource, object ctrl )
        {
            documentSource.OutNbEntries = documentSource.OutNbEntryLines = 0;
            return InternalCheckForExport( documentSource, ctrl );
        }

        protected virtual Errors InternalCheckForImport( StreamReader streamReader, OpenBS obs, object ctrl )
        {
            return new Errors();
        }

        protected virtual Errors InternalImport( StreamReader streamReader, OpenBS obs, object ctrl )
        {
            return new Errors();
        }

        protected virtual Errors InternalCheckForExport( OpenBS obs, object ctrl )
        {
            return new Errors();
        }

        protected virtual Errors InternalExport( StreamWriter streamWriter, OpenBS obs, object ctrl )
        {
            return new Errors();
        }
        #endregion

        #region Proposals
        /// <summary>
        /// A new account of this format for the given one: the same number, cut or padded to this
        /// format's lengths and made unique.
        /// </summary>
        public virtual Account ProposalAccount( Account account, OpenBS documentSource )
        {
            Account proposal = new Account();
            proposal.FormatGuid = Guid;
            proposal.General = account.General;
            proposal.Auxiliary = ParamsFormat.Auxiliary ? account.Auxiliary : string.Empty;
            proposal.FullName = account.FullName;
            proposal.Type = account.Type;
            proposal.Identity.CopyFrom( account.Identity );
            if( AccountCapitalLetters || ParamsFormat.CapitalLetters )
            {
                proposal.General = HelperFormat.CapitalLetter( proposal.General );
                proposal.Auxiliary = HelperFormat.CapitalLetter( proposal.Auxiliary );
            }
            // Cut and made unique first: an account at the maximum length counts as too big there,
            // which padding first would make every short account of a fixed-length format.
            HelperProposal.UniqueAccount( false, proposal, documentSource, this );
            if( HelperProposal.IsAccountSizeTooSmall( proposal, this ) )
                HelperProposal.AccountSizeTooSmall( proposal, this );
            return proposal;
        }

        public virtual Journal ProposalJournal( Journal journal, OpenBS documentSource )
        {
            Journal proposal = new Journal();
            proposal.FormatGuid = Guid;
            proposal.Code = journal.Code;
            proposal.FullName = journal.FullName;
            proposal.Type = journal.Type;
            if( JournalCapitalLetters || ParamsFormat.CapitalLetters )
                proposal.Code = HelperFormat.CapitalLetter( proposal.Code );
            if( HelperProposal.IsJournalSizeTooSmall( proposal, this ) )
                HelperProposal.JournalSizeTooSmall( proposal, this );
            HelperProposal.UniqueJournal( false, proposal, documentSource, this );
            return proposal;
        }

        public virtual ProfitCenterAxis ProposalProfitCenterAxis( ProfitCenterAxis profitCenterAxis, OpenBS documentSource )
        {
            ProfitCenterAxis proposal = new ProfitCenterAxis();
            proposal.FormatGuid = Guid;
            proposal.FullName = profitCenterAxis.FullName;
            if( HelperProposal.IsProfitCenterAxisSizeTooSmall( proposal, this ) )
                HelperProposal.ProfitCenterAxisSizeTooSmall( proposal, this );
            HelperProposal.UniqueProfitCenterAxis( proposal, documentSource, this );
            return proposal;
        }
        #endregion

        #region Checks
        /// <summary>
        /// One error of this format, fatal or not, for the given line.
        /// </summary>
        static Errors Fault( bool fatal, EnumErrors code, string description, string info, int lineNumber )
        {
            Errors errors = new Errors();
            errors.Add( new Error( fatal, code, description, info, lineNumber, string.Empty ) );
            return errors;
        }

        public virtual Errors CheckJournal( Journal journal, bool fullName, int lineNumber )
        {
            if( !HelperFormat.CheckSize( false, journal.Code, JournalCodeSizeMin, JournalCodeSizeMax ) )
                return Fault( true, EnumErrors.EJournal, Resource.JournalInvalid, Resource.JournalCode + " : " + journal.Code, lineNumber );
            if( fullName && journal.FullName == string.Empty )
                return Fault( false, EnumErrors.EJournal, Resource.JournalFullNameInvalid, Resource.JournalCode + " : " + journal.Code, lineNumber );
            return new Errors();
        }

        public virtual Errors CheckAccount( Account account, bool fullName, int lineNumber )
        {
            string info = Resource.AccountGeneral + " : " + account.General + " " + account.Auxiliary;
            if( !HelperFormat.CheckSize( iFixedGeneral > 0, account.General, AccountSizeMin, iFixedGeneral > 0 ? iFixedGeneral : AccountSizeMax ) )
                return Fault( true, EnumErrors.EAccount, Resource.AccountInvalid, info, lineNumber );
            if( account.Auxiliary != string.Empty )
            {
                if( !Auxiliary )
                    return Fault( true, EnumErrors.EAccount, Resource.AccountAuxiliaryNotAllowed, info, lineNumber );
                if( !HelperFormat.CheckSize( iFixedAuxiliary > 0, account.Auxiliary, AuxiliarySizeMin, iFixedAuxiliary > 0 ? iFixedAuxiliary : AuxiliarySizeMax ) )
                    return Fault( true, EnumErrors.EAccount, Resource.AccountInvalid, info, lineNumber );
            }
            if( fullName && account.FullName == string.Empty )
                return Fault( false, EnumErrors.EAccount, Resource.AccountFullNameInvalid, info, lineNumber );
            return new Errors();
        }

        /// <summary>
        /// The date must be a real date inside the folder's fiscal year, when the folder has one (the
        /// folder's dates default to 1900-01-01).
        /// </summary>
        public virtual Errors CheckDate( bool isImport, DateTime date, OpenBS obs, int lineNumber )
        {
            Folder folder = obs.Folder;
            if( date == DateTime.MinValue )
                return Fault( true, EnumErrors.EDate, Resource.DateInvalid, string.Empty, lineNumber );
            if( folder.StartingDate.Year > 1900 && folder.EndingDate >= folder.StartingDate
                && ( date.Date < folder.StartingDate.Date || date.Date > folder.EndingDate.Date ) )
                return Fault( true, EnumErrors.EDate, Resource.PeriodInvalid, Resource.Date + " : " + date.ToShortDateString(), lineNumber );
            return new Errors();
        }

        /// <summary>
        /// A journal closed at a date takes no entry dated on or before it.
        /// </summary>
        public virtual Errors CheckClosedJournal( bool isImport, OpenBS obs, Journal journal, DateTime date, int lineNumber )
        {
            DateTime ended = obs.Folder.EndedJournals.DEndedJournal( journal.Code );
            if( ended != DateTime.MinValue && date.Date <= ended.Date )
                return Fault( true, EnumErrors.EJournal, Resource.JournalClosed, Resource.JournalCode + " : " + journal.Code, lineNumber );
            return new Errors();
        }

        /// <summary>
        /// An amount must read as a number in this format's culture, fit AmountSizeMax and, when
        /// decimals is given, carry no more decimals than that.
        /// </summary>
        public virtual Errors CheckAmount( string amount, int decimals, int lineNumber )
        {
            string value = amount == null ? string.Empty : amount.Trim();
            decimal parsed;
            if( value == string.Empty )
                return AmountNeeded ? Fault( true, EnumErrors.EAmount, Resource.AmountInvalid, string.Empty, lineNumber ) : new Errors();
            if( !decimal.TryParse( value, NumberStyles.Number, Nfi, out parsed ) || ( AmountSizeMax > 0 && value.Length > AmountSizeMax ) )
                return Fault( true, EnumErrors.EAmount, Resource.AmountInvalid, Resource.Amount + " : " + value, lineNumber );
            int separator = value.IndexOf( Nfi.NumberDecimalSeparator );
            if( decimals > 0 && separator >= 0 && value.Length - separator - Nfi.NumberDecimalSeparator.Length > decimals )
                return Fault( true, EnumErrors.EAmount, Resource.DecimalPrecisionInvalid, Resource.Amount + " : " + value, lineNumber );
            return new Errors();
        }

        public virtual Errors CheckAmount( string debit, string credit, int decimals, int lineNumber )
        {
            Errors errors = CheckAmount( debit, decimals, lineNumber );
            errors.AddRange( CheckAmount( credit, decimals, lineNumber ) );
            return errors;
        }

        public virtual Errors CheckSens( string sens, string credit, string debit, int lineNumber )
        {
            string value = sens == null ? string.Empty : sens.Trim();
            if( value != credit && value != debit )
                return Fault( true, EnumErrors.ESens, Resource.SensInvalid, Resource.Sens + " : " + value, lineNumber );
            return new Errors();
        }

        public virtual Errors CheckDueDate( DateTime dueDate, DateTime date, int lineNumber )
        {
            if( dueDate != DateTime.MinValue && date != DateTime.MinValue && dueDate.Date < date.Date )
                return Fault( false, EnumErrors.EDue, Resource.DueDateInvalid, Resource.DueDate + " : " + dueDate.ToShortDateString(), lineNumber );
            return new Errors();
        }

        /// <summary>
        /// The line's dues must be of a kind this format takes, none of them before the date.
        /// </summary>
        public virtual Errors CheckDues( DateTime date, EntryLine entryLine, bool isImport, int lineNumber )
        {
            Errors errors = new Errors();
            if( entryLine.Dues.Count > 0 && !Due )
                errors.Add( new Error( false, EnumErrors.EDue, Resource.DueNotSupportedWarning, string.Empty, lineNumber, string.Empty ) );
            else if( entryLine.Dues.Count > 1 && !MultiDue )
                errors.Add( new Error( false, EnumErrors.EDue, Resource.MultiDueNotSupportedWarning, string.Empty, lineNumber, string.Empty ) );
            foreach( Due due in entryLine.Dues )
                errors.AddRange( CheckDueDate( due.Date, date, lineNumber ) );
            return errors;
        }

        public virtual Errors CheckDues( int year, int month, EntryLine entryLine, bool isImport, int lineNumber )
        {
            return CheckDues( new DateTime( year, month, 1 ), entryLine, isImport, lineNumber );
        }

        public virtual Errors CheckVoucherNumber( string voucherNumber, int lineNumber )
        {
            return CheckText( voucherNumber, VoucherNumberNeeded, VoucherNumberSizeMin, VoucherNumberSizeMax, EnumErrors.EVoucher, Resource.VoucherInvalid, lineNumber );
        }

        public virtual Errors CheckManualPurpose( string purpose, int lineNumber )
        {
            return CheckText( purpose, ManualPurposeNeeded, ManualPurposeSizeMin, ManualPurposeSizeMax, EnumErrors.EPurpose, Resource.ManualPurposeInvalid, lineNumber );
        }

        /// <summary>
        /// An empty text passes unless it is needed; any other must fit between min and max.
        /// </summary>
        Errors CheckText( string text, bool needed, int min, int max, EnumErrors code, string description, int lineNumber )
        {
            string value = text ?? string.Empty;
            if( value == string.Empty ? needed : !HelperFormat.CheckSize( false, value, min, max ) )
                return Fault( true, code, description, value, lineNumber );
            return new Errors();
        }

        /// <summary>
        /// An empty currency is the folder's; any other must be a code of the given length in letters.
        /// </summary>
        public virtual Errors CheckCurrency( string currency, int length, int lineNumber )
        {
            string value = currency == null ? string.Empty : currency.Trim();
            if( value != string.Empty && ( value.Length != length || HelperFormat.HaveSpecialChar( value ) ) )
                return Fault( true, EnumErrors.ECurrency, Resource.CurrencyInvalid, Resource.Currency + " : " + value, lineNumber );
            return new Errors();
        }

        public virtual Errors CheckLineNumber( string lineNumber )
        {
            int number;
            if( !int.TryParse( lineNumber == null ? string.Empty : lineNumber.Trim(), out number ) )
                return Fault( true, EnumErrors.ELineNumber, Resource.LineNumberInvalid, Resource.LineNumber + " : " + lineNumber, 0 );
            return new Errors();
        }

        public virtual Errors CheckApplyingCode( string applyingCode, int lineNumber )
        {
            if( applyingCode != null && HelperFormat.HaveSpecialChar( applyingCode.Trim() ) )
                return Fault( true, EnumErrors.EApplyingCode, Resource.ApplyingCodeInvalid, Resource.ApplyingCode + " : " + applyingCode, lineNumber );
            return new Errors();
        }

        /// <summary>
        /// The status must be one of the allowed ones, blanks aside.
        /// </summary>
        public virtual Errors CheckStatut( string statut, List<string> allowed, int lineNumber )
        {
            string value = statut == null ? string.Empty : statut.Trim();
            if( !allowed.Exists( a => a.Trim() == value ) )
                return Fault( true, EnumErrors.EType, Resource.FieldInvalid, value, lineNumber );
            return new Errors();
        }

        public virtual Errors CheckEventNumber( string eventNumber, int lineNumber )
        {
            string value = eventNumber == null ? string.Empty : eventNumber.Trim();
            if( value != string.Empty && !HelperFormat.CheckSize( false, value, EventNumberSizeMin, EventNumberSizeMax ) )
                return Fault( true, EnumErrors.EInfo, Resource.FieldInvalid, value, lineNumber );
            return new Errors();
        }
        #endregion

        #region Export filters
        /// <summary>
        /// An entry is exported when it has lines, falls in the folder's selected period when one is
        /// set, and balances unless the folder allows unbalanced entries. The balance found is kept in
        /// entry.Balanced.
        /// </summary>
        public virtual bool IsEntryExportable( Entry entry, OpenBS obs )
        {
            Folder folder = obs.Folder;
            decimal balance = 0;
            foreach( EntryLine line in entry.EntriesLines )
                balance += line.HostAmount.Debit - line.HostAmount.Credit;
            entry.Balanced = balance == 0;

            DateTime month = new DateTime( entry.Year, Math.Max( entry.Month, 1 ), 1 );
            if( folder.StartingDateSel.Year > 1900 && month < new DateTime( folder.StartingDateSel.Year, folder.StartingDateSel.Month, 1 ) )
                return false;
            if( folder.EndingDateSel.Year > 1900 && month > folder.EndingDateSel )
                return false;
            return entry.EntriesLines.Count > 0 && ( entry.Balanced || folder.AllowUnBalancedExport );
        }

        /// <summary>
        /// A line in another currency than the folder's is left out when the folder exports only its
        /// own currency.
        /// </summary>
        public virtual bool IsEntryLineExportable( EntryLine entryLine, OpenBS obs )
        {
            string currency = entryLine.VoucherAmount.Currency;
            return !obs.Folder.ExportOnlyFolderCurrency || currency == string.Empty || currency == obs.Folder.Currency;
        }

        /// <summary>
        /// Dues are written when the format takes them, as many as it takes, none before the entry's
        /// month.
        /// </summary>
        public virtual bool IsDuesExportable( int year, int month, EntryLine entryLine )
        {
            if( !Due || entryLine.Dues.Count == 0 || ( entryLine.Dues.Count > 1 && !MultiDue ) )
                return false;
            foreach( Due due in entryLine.Dues )
                if( due.Date < new DateTime( year, month, 1 ) )
                    return false;
            return true;
        }
        #endregion

        public override string ToString()
        {
            return FormatName;
        }
    }
}
