using System;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBS;
using System.ComponentModel;

namespace BelvoTia.OpenBSBase.OBSError
{
    /// <summary>
    /// Classe de gestion des erreurs
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Error
    {
        #region champs

        #region paramètres persistants

        #region Attributs propriétés

        /// <summary>
        /// Erreur fatale ?
        /// </summary>
        bool fatal = true;

        /// <summary>
        /// Code de l'erreur
        /// </summary>
        EnumErrors code = EnumErrors.OK;

        /// <summary>
        /// Descriptif de l'erreur
        /// </summary>
        string description = String.Empty;

        /// <summary>
        /// Info complémentaires
        /// </summary>
        string info = String.Empty;
        #endregion

        #region Attributs champs

        /// <summary>
        /// Numéro de ligne fonctionnelle
        /// </summary>
        int lineNumber;

        /// <summary>
        /// Raw text of the line that caused the error, kept with its number.
        /// </summary>
        string lineContent = String.Empty;
        #endregion

        #endregion

        #endregion

        #region Propriétés
        /// <summary>
        /// Erreur fatale ?
        /// </summary>
        [BS(BSXmlType.Value)]
        public bool Fatal
        {
            get { return fatal; }
            set { fatal = value; }
        }
        /// <summary>
        /// code de l'erreur
        /// </summary>
        [BS(BSXmlType.Value)]
        public EnumErrors Code
        {
            get { return code; }
            set { code = value; }
        }
        /// <summary>
        /// description de l'erreur
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Description
        {
            get { return description; }
            // Null becomes an empty string, so Description is never null through this setter.
            set { description = value == null ? string.Empty : value; }
        }
        /// <summary>
        /// information sur erreur
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Info
        {
            get { return info; }
            // Unlike Description, null is stored as given.
            set { info = value; }
        }

        /// <summary>
        /// No de la ligne brute de fichier
        /// </summary>
        [BS(BSXmlType.Value)]
        public int LineNumber
        {
            get { return lineNumber; }
            set { lineNumber = value; }
        }
        /// <summary>
        /// contenu de la ligne de fichier
        /// </summary>
        [BS(BSXmlType.Value)]
        public string LineContent
        {
            get { return lineContent; }
            set { lineContent = value; }
        }
        #endregion

        #region Constructeurs
        /// <summary>
        /// Assigns fields directly, skipping the null guard of the Description setter, so a null
        /// description passed here is kept as null.
        /// </summary>
        public Error(
            bool fatal
            , EnumErrors code
            , string description
            , string info
            , int lineNumber
            , string lineContent
            )
        {
            this.fatal = fatal;
            this.code = code;
            this.description = description;
            this.info = info;
            this.lineContent = lineContent;
            this.lineNumber = lineNumber;
        }
        #endregion
    }
}
