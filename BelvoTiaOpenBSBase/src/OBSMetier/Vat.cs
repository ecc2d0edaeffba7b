using System;
using System.Xml;
using System.ComponentModel;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Données sur la TVA
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class VAT : ISerializeXMLBS
    {
        /// <summary>
        /// Code taxe
        /// </summary>
        public string Code
        {
            // Code, CashInFlowVat, Rate, ZeroRatedRate and Territoriality carry no BS attribute,
            // unlike BasisAmount and TaxAmount. This setter turns null into empty but, unlike the
            // strings in EntryLine, does not trim.
            get { return code; }
            set { code = value ?? string.Empty; }
        }
 
        /// <summary>
        /// Si vrai, alors uniquement en trésorerie seraient générée les écritures de TVA associées à l’entrée
        /// </summary>
        public bool CashInFlowVat
        {
            get { return cashInFlowVat; }
            set { cashInFlowVat = value; }
        }
        
        /// <summary>
        /// Tau réduit
        /// </summary>
        public float Rate
        {
            // Rate and ZeroRatedRate are not set by the constructor and start at 0.
            get { return rate; }
            set { rate = value; }
        }

        /// <summary>
        /// Taux de taxation des écritures du journal
        /// </summary>
        public float ZeroRatedRate
        {
            get { return zeroRatedRate; }
            set { zeroRatedRate = value; }
        }

        /// <summary>
        /// Commune ou hors commune
        /// </summary>
        public string Territoriality
        {
            get { return territoriality; }
            // Same null-to-empty rule as Code. Without trimming, spaces or quotes are kept as
            // given.
            set { territoriality = value ?? string.Empty; }
        }

        /// <summary>
        /// Base de calcul de la TVA
        /// </summary>
        [BS(BSXmlType.Value)]
        public Amount BasisAmount
        {
            get { return basisAmount; }

            // Allocated by the constructor, but a null given here is stored, and the getter then
            // returns null. TaxAmount behaves the same.
            set
            {
                basisAmount = value;
            }
        }

        /// <summary>
        /// Montant des taxes
        /// </summary>
        [BS(BSXmlType.Value)]
        public Amount TaxAmount
        {
            get { return taxAmount; }

            set { taxAmount = value; }
        }

        private string code;
        private bool cashInFlowVat;
        private float rate;
        private float zeroRatedRate;
        private string territoriality;
        private Amount basisAmount;
        private Amount taxAmount;

        public VAT()
        {
            // Strings start empty and both amounts are allocated, so a new VAT can be read without
            // null checks. The rates and CashInFlowVat keep their 0 and false defaults.
            code = string.Empty;
            cashInFlowVat = false;
            territoriality = string.Empty;
            basisAmount = new Amount();
            taxAmount = new Amount();
        }

        #region ISerializeXML Membres

        /// <summary>
        /// Enregistre les données de TVA dans un fichier XMl (non pris en charge)
        /// </summary>
        /// <param name="filename">Nom de fichier</param>
        /// <param name="name">Nom du tag</param>
        /// <param name="ctrl">Données utilisateur</param>
        public bool SaveAsXml(string filename, string name, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Charge les données de TVA d’une base XMl (non pris en charge)
        /// </summary>
        /// <param name="filename">Nom de fichier contenant les données</param>
        /// <param name="openBS">Connexion</param>
        /// <param name="ctrl">Données utilisateur</param>
        public bool LoadAsXml(string filename, OpenBS openBS, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sérialize les données de TVA à plat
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
        #endregion
    }
}
