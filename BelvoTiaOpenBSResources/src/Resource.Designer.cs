namespace BelvoTia.OpenBSResources {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelvoTia.OpenBSResources.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classen de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        internal static string AccountAuxilaire {
            get {
                return ResourceManager.GetString("AccountAuxilaire", resourceCulture);
            }
        }
        
        internal static string AccountAuxiliaryNotAllowed {
            get {
                return ResourceManager.GetString("AccountAuxiliaryNotAllowed", resourceCulture);
            }
        }
        
        internal static string AccountDeclarativeLengthInvalid {
            get {
                return ResourceManager.GetString("AccountDeclarativeLengthInvalid", resourceCulture);
            }
        }
        
        internal static string AccountFullName {
            get {
                return ResourceManager.GetString("AccountFullName", resourceCulture);
            }
        }
        
        internal static string AccountFullNameInvalid {
            get {
                return ResourceManager.GetString("AccountFullNameInvalid", resourceCulture);
            }
        }
        
        internal static string AccountGeneral {
            get {
                return ResourceManager.GetString("AccountGeneral", resourceCulture);
            }
        }
        
        internal static string AccountInvalid {
            get {
                return ResourceManager.GetString("AccountInvalid", resourceCulture);
            }
        }
        
        internal static string AccountJointImpossible {
            get {
                return ResourceManager.GetString("AccountJointImpossible", resourceCulture);
            }
        }
        
        internal static string AccountJointNotEditable {
            get {
                return ResourceManager.GetString("AccountJointNotEditable", resourceCulture);
            }
        }
        
        internal static string AccountJointNull {
            get {
                return ResourceManager.GetString("AccountJointNull", resourceCulture);
            }
        }
        
        internal static string AccountLength {
            get {
                return ResourceManager.GetString("AccountLength", resourceCulture);
            }
        }
        
        internal static string AccountNotExist {
            get {
                return ResourceManager.GetString("AccountNotExist", resourceCulture);
            }
        }
        
        internal static string AccountNull {
            get {
                return ResourceManager.GetString("AccountNull", resourceCulture);
            }
        }
        
        internal static string AccountOrJournalInvalid {
            get {
                return ResourceManager.GetString("AccountOrJournalInvalid", resourceCulture);
            }
        }
        
        internal static string AccountRisked {
            get {
                return ResourceManager.GetString("AccountRisked", resourceCulture);
            }
        }
        
        internal static string Accounts {
            get {
                return ResourceManager.GetString("Accounts", resourceCulture);
            }
        }
        
        internal static string AccountsJoints {
            get {
                return ResourceManager.GetString("AccountsJoints", resourceCulture);
            }
        }
        
        internal static string AccountsJointsInvalid {
            get {
                return ResourceManager.GetString("AccountsJointsInvalid", resourceCulture);
            }
        }
        
        internal static string AccountType {
            get {
                return ResourceManager.GetString("AccountType", resourceCulture);
            }
        }
        
        internal static string AccountTypeInvalid {
            get {
                return ResourceManager.GetString("AccountTypeInvalid", resourceCulture);
            }
        }
        
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        internal static string AmountInvalid {
            get {
                return ResourceManager.GetString("AmountInvalid", resourceCulture);
            }
        }
        
        internal static string AnalyticalCode {
            get {
                return ResourceManager.GetString("AnalyticalCode", resourceCulture);
            }
        }
        
        internal static string AnalyticalCodeInvalid {
            get {
                return ResourceManager.GetString("AnalyticalCodeInvalid", resourceCulture);
            }
        }
        
        internal static string AnalyticalLineInvalid {
            get {
                return ResourceManager.GetString("AnalyticalLineInvalid", resourceCulture);
            }
        }
        
        internal static string ApplyingCode {
            get {
                return ResourceManager.GetString("ApplyingCode", resourceCulture);
            }
        }
        
        internal static string ApplyingCodeInvalid {
            get {
                return ResourceManager.GetString("ApplyingCodeInvalid", resourceCulture);
            }
        }
        
        internal static string AutoPurposeInvalide {
            get {
                return ResourceManager.GetString("AutoPurposeInvalide", resourceCulture);
            }
        }
        
        internal static string BillCode {
            get {
                return ResourceManager.GetString("BillCode", resourceCulture);
            }
        }
        
        internal static string BillCodeInvalid {
            get {
                return ResourceManager.GetString("BillCodeInvalid", resourceCulture);
            }
        }
        
        internal static string Blockables {
            get {
                return ResourceManager.GetString("Blockables", resourceCulture);
            }
        }
        
        internal static string CEE {
            get {
                return ResourceManager.GetString("CEE", resourceCulture);
            }
        }
        
        internal static string CheckForExportTo {
            get {
                return ResourceManager.GetString("CheckForExportTo", resourceCulture);
            }
        }
        
        internal static string CheckForImportFrom {
            get {
                return ResourceManager.GetString("CheckForImportFrom", resourceCulture);
            }
        }
        
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        internal static string ComplementaryInfo {
            get {
                return ResourceManager.GetString("ComplementaryInfo", resourceCulture);
            }
        }
        
        internal static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        internal static string CurrencyInvalid {
            get {
                return ResourceManager.GetString("CurrencyInvalid", resourceCulture);
            }
        }
        
        internal static string DataInvalid {
            get {
                return ResourceManager.GetString("DataInvalid", resourceCulture);
            }
        }
        
        internal static string DataWillBeCleared {
            get {
                return ResourceManager.GetString("DataWillBeCleared", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string DateHour {
            get {
                return ResourceManager.GetString("DateHour", resourceCulture);
            }
        }
        
        internal static string DateIntervalInvalid {
            get {
                return ResourceManager.GetString("DateIntervalInvalid", resourceCulture);
            }
        }
        
        internal static string DateInvalid {
            get {
                return ResourceManager.GetString("DateInvalid", resourceCulture);
            }
        }
        
        internal static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        internal static string DecimalPrecisionInvalid {
            get {
                return ResourceManager.GetString("DecimalPrecisionInvalid", resourceCulture);
            }
        }
        
        internal static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        internal static string DocumentInvalid {
            get {
                return ResourceManager.GetString("DocumentInvalid", resourceCulture);
            }
        }
        
        internal static string DontExist {
            get {
                return ResourceManager.GetString("DontExist", resourceCulture);
            }
        }
        
        internal static string DoYouWantToSave {
            get {
                return ResourceManager.GetString("DoYouWantToSave", resourceCulture);
            }
        }
        
        internal static string DueAmountInvalid {
            get {
                return ResourceManager.GetString("DueAmountInvalid", resourceCulture);
            }
        }
        
        internal static string DueAmounts {
            get {
                return ResourceManager.GetString("DueAmounts", resourceCulture);
            }
        }
        
        internal static string DueDate {
            get {
                return ResourceManager.GetString("DueDate", resourceCulture);
            }
        }
        
        internal static string DueDateInvalid {
            get {
                return ResourceManager.GetString("DueDateInvalid", resourceCulture);
            }
        }
        
        internal static string DueNotSupportedWarning {
            get {
                return ResourceManager.GetString("DueNotSupportedWarning", resourceCulture);
            }
        }
        
        internal static string DuesNotExportable {
            get {
                return ResourceManager.GetString("DuesNotExportable", resourceCulture);
            }
        }
        
        internal static string EndingDate {
            get {
                return ResourceManager.GetString("EndingDate", resourceCulture);
            }
        }
        
        internal static string EndingDateMax {
            get {
                return ResourceManager.GetString("EndingDateMax", resourceCulture);
            }
        }
        
        internal static string EndingDateSel {
            get {
                return ResourceManager.GetString("EndingDateSel", resourceCulture);
            }
        }
        
        internal static string Entries {
            get {
                return ResourceManager.GetString("Entries", resourceCulture);
            }
        }
        
        internal static string EntriesInvalid {
            get {
                return ResourceManager.GetString("EntriesInvalid", resourceCulture);
            }
        }
        
        internal static string EntriesNotBalanced {
            get {
                return ResourceManager.GetString("EntriesNotBalanced", resourceCulture);
            }
        }
        
        internal static string Entry {
            get {
                return ResourceManager.GetString("Entry", resourceCulture);
            }
        }
        
        internal static string EntryInvalid {
            get {
                return ResourceManager.GetString("EntryInvalid", resourceCulture);
            }
        }
        
        internal static string EntryLines {
            get {
                return ResourceManager.GetString("EntryLines", resourceCulture);
            }
        }
        
        internal static string EntryNotBalanced {
            get {
                return ResourceManager.GetString("EntryNotBalanced", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string Errors {
            get {
                return ResourceManager.GetString("Errors", resourceCulture);
            }
        }
        
        internal static string Exception {
            get {
                return ResourceManager.GetString("Exception", resourceCulture);
            }
        }
        
        internal static string ExchangeParameters {
            get {
                return ResourceManager.GetString("ExchangeParameters", resourceCulture);
            }
        }
        
        internal static string Exchanging {
            get {
                return ResourceManager.GetString("Exchanging", resourceCulture);
            }
        }
        
        internal static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        internal static string Exporting {
            get {
                return ResourceManager.GetString("Exporting", resourceCulture);
            }
        }
        
        internal static string ExportTo {
            get {
                return ResourceManager.GetString("ExportTo", resourceCulture);
            }
        }
        
        internal static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        internal static string FieldInvalid {
            get {
                return ResourceManager.GetString("FieldInvalid", resourceCulture);
            }
        }
        
        internal static string FieldsInvalid {
            get {
                return ResourceManager.GetString("FieldsInvalid", resourceCulture);
            }
        }
        
        internal static string FieldsNumberInvalid {
            get {
                return ResourceManager.GetString("FieldsNumberInvalid", resourceCulture);
            }
        }
        
        internal static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        internal static string FileAlreadyExist {
            get {
                return ResourceManager.GetString("FileAlreadyExist", resourceCulture);
            }
        }
        
        internal static string FileAlreadyExistDoYouWantToDelete {
            get {
                return ResourceManager.GetString("FileAlreadyExistDoYouWantToDelete", resourceCulture);
            }
        }
        
        internal static string FileEmpty {
            get {
                return ResourceManager.GetString("FileEmpty", resourceCulture);
            }
        }
        
        internal static string FileHeaderInvalid {
            get {
                return ResourceManager.GetString("FileHeaderInvalid", resourceCulture);
            }
        }
        
        internal static string FileInvalid {
            get {
                return ResourceManager.GetString("FileInvalid", resourceCulture);
            }
        }
        
        internal static string FileReadAccessError {
            get {
                return ResourceManager.GetString("FileReadAccessError", resourceCulture);
            }
        }
        
        internal static string FileReadAccessErrorFormat {
            get {
                return ResourceManager.GetString("FileReadAccessErrorFormat", resourceCulture);
            }
        }
        
        internal static string FileWriteAccessError {
            get {
                return ResourceManager.GetString("FileWriteAccessError", resourceCulture);
            }
        }
        
        internal static string FileWriteAccessErrorFormat {
            get {
                return ResourceManager.GetString("FileWriteAccessErrorFormat", resourceCulture);
            }
        }
        
        internal static string FixedSize {
            get {
                return ResourceManager.GetString("FixedSize", resourceCulture);
            }
        }
        
        internal static string FolderID {
            get {
                return ResourceManager.GetString("FolderID", resourceCulture);
            }
        }
        
        internal static string FolderIDInvalid {
            get {
                return ResourceManager.GetString("FolderIDInvalid", resourceCulture);
            }
        }
        
        internal static string FolderInvalid {
            get {
                return ResourceManager.GetString("FolderInvalid", resourceCulture);
            }
        }
        
        internal static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        internal static string Format1Empty {
            get {
                return ResourceManager.GetString("Format1Empty", resourceCulture);
            }
        }
        
        internal static string Format1ParamsInvalid {
            get {
                return ResourceManager.GetString("Format1ParamsInvalid", resourceCulture);
            }
        }
        
        internal static string Format2Empty {
            get {
                return ResourceManager.GetString("Format2Empty", resourceCulture);
            }
        }
        
        internal static string Format2ParamsInvalid {
            get {
                return ResourceManager.GetString("Format2ParamsInvalid", resourceCulture);
            }
        }
        
        internal static string FormatInvalid {
            get {
                return ResourceManager.GetString("FormatInvalid", resourceCulture);
            }
        }
        
        internal static string IdentityInvalid {
            get {
                return ResourceManager.GetString("IdentityInvalid", resourceCulture);
            }
        }
        
        internal static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        internal static string ImportFrom {
            get {
                return ResourceManager.GetString("ImportFrom", resourceCulture);
            }
        }
        
        internal static string Importing {
            get {
                return ResourceManager.GetString("Importing", resourceCulture);
            }
        }
        
        internal static string InfoInvalid {
            get {
                return ResourceManager.GetString("InfoInvalid", resourceCulture);
            }
        }
        
        internal static string InputFile {
            get {
                return ResourceManager.GetString("InputFile", resourceCulture);
            }
        }
        
        internal static string InputFileInvalid {
            get {
                return ResourceManager.GetString("InputFileInvalid", resourceCulture);
            }
        }
        
        internal static string IToolV2AccountInvalid {
            get {
                return ResourceManager.GetString("IToolV2AccountInvalid", resourceCulture);
            }
        }
        
        internal static string ItoolV2AccountNotBetween1and7 {
            get {
                return ResourceManager.GetString("ItoolV2AccountNotBetween1and7", resourceCulture);
            }
        }
        
        internal static string IToolV2Format2ParamsAccountLenghtInvalid {
            get {
                return ResourceManager.GetString("IToolV2Format2ParamsAccountLenghtInvalid", resourceCulture);
            }
        }
        
        internal static string Journal {
            get {
                return ResourceManager.GetString("Journal", resourceCulture);
            }
        }
        
        internal static string JournalANNotBalanced {
            get {
                return ResourceManager.GetString("JournalANNotBalanced", resourceCulture);
            }
        }
        
        internal static string JournalClosed {
            get {
                return ResourceManager.GetString("JournalClosed", resourceCulture);
            }
        }
        
        internal static string JournalCode {
            get {
                return ResourceManager.GetString("JournalCode", resourceCulture);
            }
        }
        
        internal static string JournalFullName {
            get {
                return ResourceManager.GetString("JournalFullName", resourceCulture);
            }
        }
        
        internal static string JournalFullNameInvalid {
            get {
                return ResourceManager.GetString("JournalFullNameInvalid", resourceCulture);
            }
        }
        
        internal static string JournalInvalid {
            get {
                return ResourceManager.GetString("JournalInvalid", resourceCulture);
            }
        }
        
        internal static string JournalJointImpossible {
            get {
                return ResourceManager.GetString("JournalJointImpossible", resourceCulture);
            }
        }
        
        internal static string JournalJointNotEditable {
            get {
                return ResourceManager.GetString("JournalJointNotEditable", resourceCulture);
            }
        }
        
        internal static string JournalJointNull {
            get {
                return ResourceManager.GetString("JournalJointNull", resourceCulture);
            }
        }
        
        internal static string JournalNotExist {
            get {
                return ResourceManager.GetString("JournalNotExist", resourceCulture);
            }
        }
        
        internal static string Journals {
            get {
                return ResourceManager.GetString("Journals", resourceCulture);
            }
        }
        
        internal static string JournalsInvalid {
            get {
                return ResourceManager.GetString("JournalsInvalid", resourceCulture);
            }
        }
        
        internal static string JournalsJoints {
            get {
                return ResourceManager.GetString("JournalsJoints", resourceCulture);
            }
        }
        
        internal static string JournalsJointsInvalid {
            get {
                return ResourceManager.GetString("JournalsJointsInvalid", resourceCulture);
            }
        }
        
        internal static string JournalType {
            get {
                return ResourceManager.GetString("JournalType", resourceCulture);
            }
        }
        
        internal static string JournalTypeInvalid {
            get {
                return ResourceManager.GetString("JournalTypeInvalid", resourceCulture);
            }
        }
        
        internal static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        internal static string LineContent {
            get {
                return ResourceManager.GetString("LineContent", resourceCulture);
            }
        }
        
        internal static string LineInvalid {
            get {
                return ResourceManager.GetString("LineInvalid", resourceCulture);
            }
        }
        
        internal static string LineNull {
            get {
                return ResourceManager.GetString("LineNull", resourceCulture);
            }
        }
        
        internal static string LineNumber {
            get {
                return ResourceManager.GetString("LineNumber", resourceCulture);
            }
        }
        
        internal static string LineNumberInvalid {
            get {
                return ResourceManager.GetString("LineNumberInvalid", resourceCulture);
            }
        }
        
        internal static string LinesCount {
            get {
                return ResourceManager.GetString("LinesCount", resourceCulture);
            }
        }
        
        internal static string LinesNull {
            get {
                return ResourceManager.GetString("LinesNull", resourceCulture);
            }
        }
        
        internal static string LoadFormatsError {
            get {
                return ResourceManager.GetString("LoadFormatsError", resourceCulture);
            }
        }
        
        internal static string LoadFormatsError1 {
            get {
                return ResourceManager.GetString("LoadFormatsError1", resourceCulture);
            }
        }
        
        internal static string LoadingOfData {
            get {
                return ResourceManager.GetString("LoadingOfData", resourceCulture);
            }
        }
        
        internal static string mailText {
            get {
                return ResourceManager.GetString("mailText", resourceCulture);
            }
        }
        
        internal static string ManualPurposeInvalid {
            get {
                return ResourceManager.GetString("ManualPurposeInvalid", resourceCulture);
            }
        }
        
        internal static string ManuelPurpose {
            get {
                return ResourceManager.GetString("ManuelPurpose", resourceCulture);
            }
        }
        
        internal static string MaximumSize {
            get {
                return ResourceManager.GetString("MaximumSize", resourceCulture);
            }
        }
        
        internal static string Memo {
            get {
                return ResourceManager.GetString("Memo", resourceCulture);
            }
        }
        
        internal static string MemoNotValid {
            get {
                return ResourceManager.GetString("MemoNotValid", resourceCulture);
            }
        }
        
        internal static string MinimumSize {
            get {
                return ResourceManager.GetString("MinimumSize", resourceCulture);
            }
        }
        
        internal static string MultiCurrencyDisabled {
            get {
                return ResourceManager.GetString("MultiCurrencyDisabled", resourceCulture);
            }
        }
        
        internal static string MultiCurrencyHostAmountInvalid {
            get {
                return ResourceManager.GetString("MultiCurrencyHostAmountInvalid", resourceCulture);
            }
        }
        
        internal static string MultiCurrencyNotSupported {
            get {
                return ResourceManager.GetString("MultiCurrencyNotSupported", resourceCulture);
            }
        }
        
        internal static string MultiCurrencyNotSupportedWarning {
            get {
                return ResourceManager.GetString("MultiCurrencyNotSupportedWarning", resourceCulture);
            }
        }
        
        internal static string MultiDueNotSupportedWarning {
            get {
                return ResourceManager.GetString("MultiDueNotSupportedWarning", resourceCulture);
            }
        }
        
        internal static string NoEntete {
            get {
                return ResourceManager.GetString("NoEntete", resourceCulture);
            }
        }
        
        internal static string NoEntries {
            get {
                return ResourceManager.GetString("NoEntries", resourceCulture);
            }
        }
        
        internal static string Null {
            get {
                return ResourceManager.GetString("Null", resourceCulture);
            }
        }
        
        internal static string OutputFile {
            get {
                return ResourceManager.GetString("OutputFile", resourceCulture);
            }
        }
        
        internal static string OutputFileInvalid {
            get {
                return ResourceManager.GetString("OutputFileInvalid", resourceCulture);
            }
        }
        
        internal static string Padding {
            get {
                return ResourceManager.GetString("Padding", resourceCulture);
            }
        }
        
        internal static string Parameters {
            get {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }
        
        internal static string ParametersInvalid {
            get {
                return ResourceManager.GetString("ParametersInvalid", resourceCulture);
            }
        }
        
        internal static string PeriodInvalid {
            get {
                return ResourceManager.GetString("PeriodInvalid", resourceCulture);
            }
        }
        
        internal static string PointingNumber {
            get {
                return ResourceManager.GetString("PointingNumber", resourceCulture);
            }
        }
        
        internal static string PointingNumberInvalid {
            get {
                return ResourceManager.GetString("PointingNumberInvalid", resourceCulture);
            }
        }
        
        internal static string ProfitCenterAxisBadSize {
            get {
                return ResourceManager.GetString("ProfitCenterAxisBadSize", resourceCulture);
            }
        }
        
        internal static string ProfitCenterLinesInvalid {
            get {
                return ResourceManager.GetString("ProfitCenterLinesInvalid", resourceCulture);
            }
        }
        
        internal static string ProfitCenterNotSupported {
            get {
                return ResourceManager.GetString("ProfitCenterNotSupported", resourceCulture);
            }
        }
        
        internal static string ProfitCentersAxisNull {
            get {
                return ResourceManager.GetString("ProfitCentersAxisNull", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string SavingOfData {
            get {
                return ResourceManager.GetString("SavingOfData", resourceCulture);
            }
        }
        
        internal static string Sens {
            get {
                return ResourceManager.GetString("Sens", resourceCulture);
            }
        }
        
        internal static string SensInvalid {
            get {
                return ResourceManager.GetString("SensInvalid", resourceCulture);
            }
        }
        
        internal static string ShowEntries {
            get {
                return ResourceManager.GetString("ShowEntries", resourceCulture);
            }
        }
        
        internal static string StartingDate {
            get {
                return ResourceManager.GetString("StartingDate", resourceCulture);
            }
        }
        
        internal static string StartingDateSel {
            get {
                return ResourceManager.GetString("StartingDateSel", resourceCulture);
            }
        }
        
        internal static string TooManyAnalyticalLine {
            get {
                return ResourceManager.GetString("TooManyAnalyticalLine", resourceCulture);
            }
        }
        
        internal static string TooManyAnalyticalLines {
            get {
                return ResourceManager.GetString("TooManyAnalyticalLines", resourceCulture);
            }
        }
        
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        internal static string TypeInvalid {
            get {
                return ResourceManager.GetString("TypeInvalid", resourceCulture);
            }
        }
        
        internal static string Unblocables {
            get {
                return ResourceManager.GetString("Unblocables", resourceCulture);
            }
        }
        
        internal static string UnknownLine {
            get {
                return ResourceManager.GetString("UnknownLine", resourceCulture);
            }
        }
        
        internal static string useJournalsAccountsParameters {
            get {
                return ResourceManager.GetString("useJournalsAccountsParameters", resourceCulture);
            }
        }
        
        internal static string useJournalsAccountsParametersAlways {
            get {
                return ResourceManager.GetString("useJournalsAccountsParametersAlways", resourceCulture);
            }
        }
        
        internal static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        internal static string VoucherInvalid {
            get {
                return ResourceManager.GetString("VoucherInvalid", resourceCulture);
            }
        }
        
        internal static string VoucherNumber {
            get {
                return ResourceManager.GetString("VoucherNumber", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        internal static string Warnings {
            get {
                return ResourceManager.GetString("Warnings", resourceCulture);
            }
        }
        
        internal static string YourExchanges {
            get {
                return ResourceManager.GetString("YourExchanges", resourceCulture);
            }
        }
    }
}
