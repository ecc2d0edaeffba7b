using System;
using System.Text;
using System.Xml;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSFormats
{
    /// <summary>
    /// Valeurs des options d'import propres ŕ un format. Elles viendront écraser les valeurs des options globales
    /// </summary>
    public class FormatRSParams : ISerializeXMLBS
    {
        #region Variables de travail

        /// <summary>
        /// Longueur du code Journal
        /// </summary>
        private int journalCodeLength;

        /// <summary>
        /// Longueur du compte général
        /// </summary>
        private int generalLength;

        /// <summary>
        /// Longueur du compte auxiliaire
        /// </summary>
        private int auxiliaryLength;

        /// <summary>
        /// Compte de type Auxiliaire (true = Auxiliaire, false = Général)
        /// </summary>
        private bool auxiliary;

        /// <summary>
        /// Comptes Généraux à longueur fixe ?
        /// </summary>
        private bool fixedGeneral;

        /// <summary>
        /// Comptes Auxiliaires à longueur fixe ?
        /// </summary>
        private bool fixedAuxiliary;

        /// <summary>
        /// Axes Analytiques à longueur fixe ?
        /// </summary>
        private bool fixedProfitCenterAxis;

        /// <summary>
        /// Utiliser avec centralisateur ?
        /// </summary>
        private bool centralizator;

        /// <summary>
        /// Nb de chiffres aprčs la virgule
        /// </summary>
        private int decimalNumber;

        /// <summary>
        /// Séparateur de décimal utilisé sur la ligne des montants en import
        /// </summary>
        private EnumDecimalSeparators decimalSeparatorImport;

        /// <summary>
        /// Séparateur de décimal utilisé sur la ligne des montants en export
        /// </summary>
        private EnumDecimalSeparators decimalSeparatorExport;

        /// <summary>
        /// Couper Ö droite le libellé s'il dépasse 30 signes
        /// </summary>
        private bool cutVoucherRight;

        /// <summary>
        /// Libellé En Majuscules
        /// </summary>
        private bool capitalLetters;

        /// <summary>
        /// Forcer les caractčres accentués en format Ascii
        /// </summary>
        private bool ascii;

        /// <summary>
        /// Retirer les blanc eventuels lus dans les numéros de comptes généraux
        /// </summary>
        private bool trimAccount;

        /// <summary>
        /// Retirer les blanc eventuels lus dans les numéros de comptes auxiliaires
        /// </summary>
        private bool trimAuxiliaryAccount;

        /// <summary>
        /// Utiliser les parametres des journaux et comptes
        /// </summary>
        private bool useJournalsAccountsParameters;

        /// <summary>
        /// Longueur de l'axe analytique
        /// </summary>
        private int profitCenterAxisLength;

        /// <summary>
        /// Liste des centralisateurs
        /// </summary>
        private Centralizators centralizators;

        /// <summary>
        /// Liste des journaux déclarés
        /// </summary>
        private JournalsParams journalsParams;

        /// <summary>
        /// Liste des comptes déclarés
        /// </summary>
        private AccountsParams accountsParams;

        /// <summary>
        /// Créer les données de balances en Euro
        /// </summary>
        private bool setEuroForOldVersions;

        #endregion

        #region IPersistanceObject Members

        /// <summary>
        /// Longueur des codes Journal
        /// </summary>
        [BS(BSXmlType.Value)]
        public int JournalCodeLength
        {
            get { return this.journalCodeLength; }
            set { this.journalCodeLength = value; }
        }

        /// <summary>
        /// Longueur générale des comptes
        /// </summary>
        [BS(BSXmlType.Value)]
        public int GeneralLength
        {
            get { return this.generalLength; }
            set { this.generalLength = value; }
        }

        /// <summary>
        /// Longueur maximale des comptes auxiliaires
        /// </summary>
        [BS(BSXmlType.Value)]
        public int AuxiliaryLength
        {
            get { return this.auxiliaryLength; }
            set { this.auxiliaryLength = value; }
        }

        /// <summary>
        /// Comptes généraux à longueur fixe ?
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool FixedGeneral
        {
            get { return this.fixedGeneral; }
            set { this.fixedGeneral = value; }
        }

        /// <summary>
        /// Comptes auxiliaires à longueur fixe ?
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool FixedAuxiliary
        {
            get { return this.fixedAuxiliary; }
            set { this.fixedAuxiliary = value; }
        }

        /// <summary>
        /// Axes analytiques à longueur fixe ?
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool FixedProfitCenterAxis
        {
            get { return this.fixedProfitCenterAxis; }
            set { this.fixedProfitCenterAxis = value; }
        }

        /// <summary>
        /// Comptes auxiliaires ?
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Auxiliary
        {
            get { return this.auxiliary; }
            set { this.auxiliary = value; }
        }

        /// <summary>
        /// Utilisation des comptes centralisateur ?
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Centralizator
        {
            get { return this.centralizator; }
            set { this.centralizator = value; }
        }

        /// <summary>
        /// Nb de chiffres aprčs la virgule pour les montants
        /// </summary>
        [BS(BSXmlType.Value)]
        public int DecimalNumber
        {
            get { return this.decimalNumber; }
            set { this.decimalNumber = value; }
        }

        /// <summary>
        /// Séparateur de décimal utilisé sur la ligne des montants en import
        /// </summary>
        [BS(BSXmlType.Value)]
        public EnumDecimalSeparators DecimalSeparatorImport
        {
            get { return this.decimalSeparatorImport; }
            set { this.decimalSeparatorImport = value; }
        }

        /// <summary>
        /// Séparateur de décimal utilisé sur la ligne des montants en export
        /// </summary>
        [BS(BSXmlType.Value)]
        public EnumDecimalSeparators DecimalSeparatorExport
        {
            get { return this.decimalSeparatorExport; }
            set { this.decimalSeparatorExport = value; }
        }

        /// <summary>
        /// Couper Ö droite le libellé de mouvement s'il dépasse 40 signes
        /// </summary>
        private bool cutPurposeRight = true;
        [BS(BSXmlType.Value)]
        public bool CutPurposeRight
        {
            get { return this.cutPurposeRight; }
            set { this.cutPurposeRight = value; }
        }

        /// <summary>
        /// Couper Ö droite le libellé de mouvement s'il dépasse 30 signes
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool CutVoucherRight
        {
            get { return this.cutVoucherRight; }
            set { this.cutVoucherRight = value; }
        }

        /// <summary>
        /// Libellé en majuscules
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool CapitalLetters
        {
            get { return this.capitalLetters; }
            set { this.capitalLetters = value; }
        }

        /// <summary>
        /// Forcer les caractčres accentués en format Ascii
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Ascii
        {
            get { return this.ascii; }
            set { this.ascii = value; }
        }

        /// <summary>
        /// Retirer les blanc eventuels lus dans les numéros de comptes généraux
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool TrimAccount
        {
            get { return this.trimAccount; }
            set { this.trimAccount = value; }
        }

        /// <summary>
        /// Retirer les blanc eventuels lus dans les numéros de comptes auxiliaires
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool TrimAuxiliaryAccount
        {
            get { return this.trimAuxiliaryAccount; }
            set { this.trimAuxiliaryAccount = value; }
        }


        /// <summary>
        /// Utilisation des paramčtres journaux et comptes ?
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool UseJournalsAccountsParameters
        {
            get { return this.useJournalsAccountsParameters; }
            set { this.useJournalsAccountsParameters = value; }
        }

        /// <summary>
        /// Longueur d'axe analytique
        /// </summary>
        [BS(BSXmlType.Value)]
        public int ProfitCenterAxisLength
        {
            get { return this.profitCenterAxisLength; }
            set { this.profitCenterAxisLength = value; }
        }

        /// <summary>
        /// Liste des centralisateurs
        /// </summary>
        [BS(BSXmlType.Object)]
        public Centralizators Centralizators
        {
            get { return centralizators; }
            protected set { centralizators = value; }
        }

        /// <summary>
        /// Liste des journaux
        /// </summary>
        [BS(BSXmlType.Object)]
        public JournalsParams JournalsParams
        {
            get { return this.journalsParams; }
            set { this.journalsParams = value; }
        }

        /// <summary>
        /// Liste des comptes
        /// </summary>
        [BS(BSXmlType.Object)]
        public AccountsParams AccountsParams
        {
            get { return this.accountsParams; }
            set { this.accountsParams = value; }
        }

        /// <summary>
        /// Créer les données de balances en Euro
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool SetEuroForOldVersions
        {
            get { return this.setEuroForOldVersions; }
            set { this.setEuroForOldVersions = value; }
        }
        #endregion

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public FormatRSParams()
        {
            // Defaults are all off except two decimals, an analytic axis length of 10 and the
            // point as separator both ways; the three lists start empty, never null.
            this.fixedGeneral = false;
            this.fixedAuxiliary = false;
            this.centralizator = false;
            this.auxiliary = false;
            this.decimalNumber = 2;
            this.profitCenterAxisLength = 10;
            // The lists are created here because CopyFrom and the XML reader clear and fill the
            // existing instances rather than replacing them.
            centralizators = new Centralizators();
            this.accountsParams = new AccountsParams();
            this.journalsParams = new JournalsParams();
            this.decimalSeparatorImport = EnumDecimalSeparators.Point;
            this.decimalSeparatorExport = EnumDecimalSeparators.Point;
        }

        /// <summary>
        /// Vérifie ss les valeurs sont correctes
        /// </summary>
        /// <returns></returns>
        public bool Check()
        {
            // The result starts false, so a general account length of zero or less fails the check
            // whatever the other options say.
            bool blIsOK = false;

            if (this.generalLength > 0)
                blIsOK = true;

            // Auxiliary, journal and analytic lengths may be zero but not negative; each test only
            // runs while the result is still true, so the first failure stands.
            if (blIsOK && this.auxiliaryLength < 0)
                blIsOK = false;

            if (blIsOK && this.journalCodeLength < 0)
                blIsOK = false;

            if (blIsOK && profitCenterAxisLength < 0)
                blIsOK = false;

            // Auxiliary accounts and centralizators exclude each other: a format with both
            // switched on is rejected.
            if (blIsOK && auxiliary && centralizator)
                blIsOK = false;

            // Choosing auxiliary accounts requires a positive auxiliary length, tighter than the
            // zero allowed above.
            if (blIsOK && auxiliary && auxiliaryLength <= 0)
                blIsOK = false;

            // A fixed length general account cannot also be trimmed, since removing blanks would
            // change its length; the same rule holds for auxiliary accounts below.
            if (blIsOK && fixedGeneral && trimAccount)
                blIsOK = false;

            if (blIsOK && fixedAuxiliary && trimAuxiliaryAccount)
                blIsOK = false;

            return blIsOK;
        }


        #region Persistance
        /// <summary>
        /// Suvegarde les informations du format sous forme de fichier Xml
        /// </summary>
        /// <param name="filename">Nom du fichier</param>
        /// <param name="name">Nom du noeud racine</param>
        /// <param name="ctrl">Pour windows forms : le control hate appelant pour la présentation du OpenFile, pour les autres ce peut ętre le XmlWriter dejŕ ouvert</param>
        /// <returns></returns>
        public bool SaveAsXml(string filename, string name, Object ctrl)
        {
            // Both file methods throw on every call; only Serialize and Deserialize work for this
            // class.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Charge tous les éléments dans l'objet contenu dans le fichier
        /// </summary>
        /// <param name="filename">Nom du fichier</param>
        /// <returns></returns>
        public bool LoadAsXml(string filename, OBS.OpenBS openBS, Object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Serialize le format RS dans un objet Xml
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public bool Serialize(XmlWriter writer, string name, Object ctrl)
        {
            // Which properties are written depends on their BS attributes: Value properties become
            // plain fields, the three lists are written as nested objects.
            return HelperXMLBS.Serialize(writer, this, name, ctrl);
        }
        /// <summary>
        /// Deserialize des informations Xml
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public bool Deserialize(XmlReader reader, OBS.OpenBS openBS, Object ctrl)
        {
            // The openBS argument is not passed on to the helper, only the reader and ctrl.
            return HelperXMLBS.Deserialize(reader, this, ctrl);
        }
        #endregion

        /// <summary>
        /// Copie complčte les propriétés d'un autre objet
        /// </summary>
        /// <param name="paramsIn"></param>
        public void CopyFrom(FormatRSParams paramsIn)
        {
            // Récup les parametres de Format
            Centralizator = paramsIn.Centralizator;
            // paramsIn must not be null; its first member access throws otherwise.
            Auxiliary = paramsIn.Auxiliary;
            AuxiliaryLength = paramsIn.AuxiliaryLength;

            // The lists are emptied before filling, so the target ends with exactly the source
            // entries, not a merge of both.
            Centralizators.Clear();
            AccountsParams.Clear();
            JournalsParams.Clear();

            foreach (Centralizator c in paramsIn.Centralizators)
            {
                // Each entry is rebuilt from its parts so the copy holds its own list entries and
                // the two objects' lists can change independently.
                Centralizators.Add(new Centralizator(c.Format, c.OpenBS));
            }
            foreach (AccountParams l in paramsIn.AccountsParams)
            {
                AccountsParams.Add(new AccountParams(l.Key, l.Value));
            }
            foreach (JournalParams l in paramsIn.JournalsParams)
            {
                JournalsParams.Add(new JournalParams(l.Key, l.Value));
            }

            // DecimalNumber is set here and again through the field below; both carry the same
            // value, so removing one changes nothing.
            DecimalNumber = paramsIn.DecimalNumber;
            // Some values go through properties and others straight to fields; the setters only
            // store the value, so the result is the same.
            fixedProfitCenterAxis = paramsIn.FixedProfitCenterAxis;
            FixedGeneral = paramsIn.FixedGeneral;
            FixedAuxiliary = paramsIn.FixedAuxiliary;
            GeneralLength = paramsIn.GeneralLength;
            profitCenterAxisLength = paramsIn.profitCenterAxisLength;
            JournalCodeLength = paramsIn.JournalCodeLength;

            decimalNumber = paramsIn.decimalNumber;
            cutPurposeRight = paramsIn.cutPurposeRight;
            cutVoucherRight = paramsIn.CutVoucherRight;
            capitalLetters = paramsIn.CapitalLetters;
            ascii = paramsIn.Ascii;

            trimAccount = paramsIn.TrimAccount;
            trimAuxiliaryAccount = paramsIn.TrimAuxiliaryAccount;
            useJournalsAccountsParameters = paramsIn.useJournalsAccountsParameters;

            decimalSeparatorImport = paramsIn.decimalSeparatorImport;
            decimalSeparatorExport = paramsIn.decimalSeparatorExport;
            // Every persisted option is copied; a new option added to this class must also be
            // added here or copies will keep its default.
            setEuroForOldVersions = paramsIn.setEuroForOldVersions;
        }

    }
}
