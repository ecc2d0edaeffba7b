using System;
using System.Xml;
using System.ComponentModel;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBS;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Axe analytique d'un dossier
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ProfitCenterAxis : ISerializeXMLBS
    {

        /// <summary>
        /// Kept as a string, starting empty. The setter stores null as given, unlike FullName.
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
        /// Nom complet de l'axe
        /// </summary>
        [BS(BSXmlType.Value)]
        public string FullName
        {
            get { return fullName; }
            // Null is stored as empty. Whitespace and surrounding double quotes are stripped, so
            // ToString() keys never differ only by them.
            set
            {
                fullName = value ?? string.Empty;
                fullName = fullName.Trim().Trim('\"').Trim();
            }
        }

        private string guid = string.Empty;
        private Guid formatGuid;
        private string fullName = string.Empty;

        #region Ctor

        public ProfitCenterAxis()
        {
            fullName = string.Empty;
        }

        #endregion

        #region ISerializeXML Membres

        /// <summary>
        /// Enregistre un axe d’analyse dans un fichier XMl (non pris en charge)
        /// </summary>
        /// <param name="filename">Nom de fichier</param>
        /// <param name="name">Nom du tag</param>
        /// <param name="ctrl">Données utilisateur</param>
        public bool SaveAsXml(string filename, string name, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Charge un axe d’analyse d’une base XMl (non pris en charge)
        /// </summary>
        /// <param name="filename">Nom de fichier contenant les données</param>
        /// <param name="openBS">Connexion</param>
        /// <param name="ctrl">Données utilisateur</param>
        public bool LoadAsXml(string filename, OpenBS openBS, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sérialize les données de l'axe à plat
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="name">Nom du tag</param>
        /// <param name="ctrl">Othern Data</param>
        /// <returns>Résultat de la sérialisation</returns>
        public bool Serialize(XmlWriter writer, string name, object ctrl)
        {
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

        /// <summary>
        /// Key form is "FullName.FormatGuid", e.g. "Sites." followed by the Guid's default
        /// hyphenated 36-character text. Two axes with the same name but different FormatGuid give
        /// different keys.
        /// </summary>
        public override string ToString()
        {
            return fullName
                + "." + formatGuid;
        }
    }
}
