using System;
using System.Xml;
using BelvoTia.OpenBSBase.OBSPersistance;
using System.ComponentModel;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Représente une ligne d'un mouvement comptable ou d'un devis
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class EntryLine :ISerializeXMLBS
    {
        /// <summary>
        /// Kept as a string, not a System.Guid like FormatGuid. It starts empty, and the setter
        /// stores null as given.
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Guid
        {
            get
            {
return guid;}
            set
            {
                guid = value;
            }
        }

        [BS(BSXmlType.Value)]
        public Guid FormatGuid
        {
            get { return formatGuid; }
            set { formatGuid = value; }
        }

        /// <summary>
        /// Marked Ignore, so the error state is never written to or read back from the flat XML.
        /// </summary>
        [BS(BSXmlType.Ignore)]
        public Errors Errors
        {
            get { return errors; }
            protected set { errors = value; }
        }
         
        /// <summary>
        /// Jours de saisie
        /// </summary>
        [BS(BSXmlType.Value)]
        public int Day
        {
            get { return day; }
            set { day = value; }
        }
 
        /// <summary>
        /// Numéro de ligne
        /// </summary>
        [BS(BSXmlType.Value)]
        public int LineNumber
        {
            get { return lineNumber; }
            set { lineNumber = value; }
        }
 
        /// <summary>
        /// Vraie ligne est verrouillé
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Locked
        {
            get { return locked; }

            set { locked = value; }
        }

        /// <summary>
        /// Ligne validé
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Validated
        {
            get { return validated; }

            set { validated = value; }
        }
 
        /// <summary>
        /// Ligne est peut-être réelle ou prévisionnelle
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Simulation
        {
            get { return simulation; }
            set { simulation = value; }
        }

        /// <summary>
        /// Ligne d'ouverture
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Openning
        {
            get { return openning; }
            set { openning = value; }
        }

        /// <summary>
        /// Compte de mouvement comptable
        /// </summary>
        [BS(BSXmlType.Object)]
        public Account Account
        {
            get { return account; }
            set { account = value; }
        }

        /// <summary>
        /// Tiers de la ligne. S'il vaut Everything alors le
        /// tiers de la ligne est le même que le tiers de l'écriture
        /// </summary>
        [BS(BSXmlType.Object)]
        public ThirdParty ThirdParty
        {
            get { return thirdParty; }
            set { thirdParty = value; }
        }
 
        /// <summary>
        /// Objet de l'écriture comptable, par défaut il vaut le même
        /// que pour le doc d'écriture et peut être modifié pour chaque ligne
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Purpose
        {
            get { return purpose; }
            // Null is stored as empty. Then whitespace, any run of leading or trailing double
            // quotes, and the whitespace they enclosed are stripped, so `  "Rent" ` becomes
            // `Rent`. The getter therefore never returns null. VoucherNumber, ApplyingCode and
            // TickingCode follow the same rule.
            set
            {
                purpose = value ?? string.Empty;
                purpose = purpose.Trim().Trim('\"').Trim();
            }
        }

        /// <summary>
        /// Numéro de pièce comptable, par défaut il vaut le même que celui
        /// de l'écriture mais il peut être modifié pour chaque ligne
        /// </summary>
        [BS(BSXmlType.Value)]
        public string VoucherNumber
        {
            get
            {
                return voucherNumber;
            }
            // Same rule as Purpose, so voucher numbers read back from XML or typed in compare
            // without stray spaces or quotes.
            set
            {
                voucherNumber = value ?? string.Empty;
                voucherNumber = voucherNumber.Trim().Trim('\"').Trim();
            }
        }


        /// <summary>
        /// Hôte montant
        /// </summary>
        [BS(BSXmlType.Object)]
        public Amount HostAmount
        {
            get { return hostAmount; }
            set { hostAmount = value; }
        }
 
        /// <summary>
        /// Montant original de la pièce
        /// </summary>
        [BS(BSXmlType.Object)]
        public Amount VoucherAmount
        {
            get { return voucherAmount; }
            set { voucherAmount = value; }
        }
        
        /// <summary>
        /// Taux de conversion des devises pour la pièce
        /// </summary>
        [BS(BSXmlType.Value)]
        public float CurrencyConversionRate
        {
            get { return currencyConversionRate; }
            set { currencyConversionRate = value; }
        }
 
        /// <summary>
        /// Renvoie l'échéancier de TVA (à fin de collecte)
        /// </summary>
        [BS(BSXmlType.Object)]
        public Dues Dues
        {
            // Created on first read, so callers and the serializer never get null, even after the
            // protected setter stored null.
            get 
            {
                if (dues == null) dues = new Dues();
                return dues;
            }
             protected set { dues = value; }
        }
 
        /// <summary>
        /// Obtient ou définit le code lettrage d' une ligne
        /// </summary>
        [BS(BSXmlType.Value)]
        public string ApplyingCode
        {
            get 
            {
                return applyingCode;
            }
            set
            {
                applyingCode = value ?? string.Empty;
                applyingCode = applyingCode.Trim().Trim('\"').Trim();
            }
      }

        /// <summary>
        /// Code de pointage de la ligne
        /// </summary>
        [BS(BSXmlType.Value)]
        public string TickingCode
        {
            get
            {
                return tickingCode;
            }
            set
            {
                tickingCode = value ?? string.Empty;
                tickingCode = tickingCode.Trim().Trim('\"').Trim();
            }
        }
   
        /// <summary>
        /// Quantité unité
        /// </summary>
        [BS(BSXmlType.Value)]
        public float Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        [BS(BSXmlType.Value)]
        public float QuantityNumber
        {
            get { return quantityNumber; }
            set { quantityNumber = value; }
        }
        
        /// <summary>
        /// Les lignes d'affectation analytique
        /// </summary>
        [BS(BSXmlType.Object)]
        public ProfitCenterLines ProfitCenterLines
        {
            // Unlike Dues, there is no lazy creation here: a null stored through the protected
            // setter is returned as is.
            get 
            {
                return this.profitCenterLines;
            }
            protected set 
            { this.profitCenterLines = value; }
        }

        /// <summary>
        /// Données de TVA
        /// </summary>
        [BS(BSXmlType.Object)]
        public VAT Vat
        {
            get { return vat; }
            set { vat = value; }
        }

        /// <summary>
        /// Utilisateur ayant créé la ligne
        /// </summary>
        [BS(BSXmlType.Object)]
        public Users Users
        {
            get { return users; }
            protected set { users = value; }
        }

        /// <summary>
        /// Event lié à la ligne
        /// </summary>
        [BS(BSXmlType.Value)]
        public string EventNumber
        {
            // The field has no initializer and the constructor does not set it, so this returns
            // null until first assigned. The setter turns null into empty.
            get { return eventNumber; }
            set { eventNumber = value ?? string.Empty; }
        }
        


        //Données
        private string guid = string.Empty;
        private Guid formatGuid;
 
        private Errors errors;
 
        private int day;
        private int lineNumber;
        private bool locked;
        private bool validated;
        private bool simulation;
        private bool openning;
        
        private Account account;
        private ThirdParty thirdParty;
 
        private string purpose = string.Empty;
        private string voucherNumber = string.Empty;
 
        private float quantity;
        private float quantityNumber;

        private Amount hostAmount;
        private Amount voucherAmount;
 
        private float currencyConversionRate;

        private Dues dues;
        private ProfitCenterLines profitCenterLines;
        private VAT vat;

        private Users users;
        private string eventNumber;
 
        private string applyingCode = string.Empty;
        private string tickingCode = string.Empty;




        /// <summary>
        /// Ctor
        /// </summary>
        public EntryLine()
        {
            // Every reference member except eventNumber is allocated here. A new line can be
            // navigated (Account, Vat, Dues, Users…) without null checks.
            errors = new Errors();

            locked = false;
            validated = false;
            simulation = false;
            openning = false;

            account = new Account();
            thirdParty = new ThirdParty();
 
            hostAmount = new Amount();
            voucherAmount = new Amount();
 
            dues = new Dues();
            this.profitCenterLines = new ProfitCenterLines();
            vat = new VAT();

            users = new Users();
 
        }

      

        /// <summary>
        /// Enregistre une ligne d'écriture comptable dans un fichier XMl (non pris en charge)
        /// </summary>
        /// <param name="filename">Nom de fichier</param>
        /// <param name="name">Nom du tag</param>
        /// <param name="ctrl">Données utilisateur</param>
        public bool SaveAsXml(string filename, string name, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Charge une ligne d'écriture comptable de lecture d'un fichier XMl (non pris en charge)
        /// </summary>
        /// <param name="filename">Nom de fichier contenant les données</param>
        /// <param name="openBS">Connexion</param>
        /// <param name="ctrl">Données utilisateur</param>
        public bool LoadAsXml(string filename, OpenBS openBS, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sérialize les données à plat
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="name">Nom du tag</param>
        /// <param name="ctrl">Othern Data</param>
        /// <returns>Résultat de la sérialisation</returns>
        public bool Serialize(XmlWriter writer, string name, object ctrl)
        {
            // Output is produced entirely by the shared helper. ctrl is passed through unchanged.
            return OBSTools.HelperXMLBS.Serialize(writer, this, name, ctrl);
        }

        /// <summary>
        /// Désérialise ne fichier XML
        /// </summary>
        /// <param name="reader">XMLREader</param>
        /// <param name="openBS">OpenBS</param>
        /// <param name="ctrl">Data</param>
        /// <returns>Résultat de la désérialisation</returns>
        public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
        {
            // openBS is not forwarded: the helper receives only the reader, this instance and
            // ctrl.
            return OBSTools.HelperXMLBS.Deserialize(reader, this, ctrl);
        }

        /// <summary>
        /// Chains to the default constructor so all sub-objects exist before the number is set.
        /// </summary>
        public EntryLine(int number)
            : this()
        {
            LineNumber = number;
        }
    }
}
