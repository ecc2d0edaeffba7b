using System;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;

using System.Xml;


namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Pairs the root of an account in the format ("Racine", e.g. "C") with the centralizing general
    /// account of the document ("Collectif", e.g. "411"). Save and load go through HelperXMLBS; the
    /// file-based methods throw.
    /// </summary>
    public class Centralizator : ISerializeXMLBS
    {
        private string format;
        private string openBS;


        #region propriétés

        [BS(BSXmlType.Value)]
        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value ?? "";
            }
        }

        [BS(BSXmlType.Value)]
        public string OpenBS
        {
            get
            {
                return openBS;
            }
            set
            {
                openBS = value ?? "";
            }
        }
        #endregion


        #region constructeurs

        public Centralizator()
        {
            format = string.Empty;
            openBS = string.Empty;
        }

        public Centralizator(string format, string openBS)
        {
            Format = format;
            OpenBS = openBS;
        }

        #endregion

        /// <summary>
        /// A reference that starts with the root is split into the centralizing general account and
        /// the auxiliary account that follows the root; any other reference gives two empty strings.
        /// </summary>
        public void Split(string reference, out string generale, out string auxiliaire)
        {
            generale = string.Empty;
            auxiliaire = string.Empty;
            if (reference != null && format != string.Empty && reference.StartsWith(format))
            {
                generale = openBS;
                auxiliaire = reference.Substring(format.Length);
            }
        }

        #region Save Load Serialize Deserialize

        public bool SaveAsXml(string filename, string name, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool LoadAsXml(string filename, OBS.OpenBS openBS, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool Serialize(XmlWriter writer, string name, object ctrl)
        {
            return HelperXMLBS.Serialize(writer, this, name, ctrl);
        }

        public bool Deserialize(XmlReader reader, OBS.OpenBS openBS, object ctrl)
        {
            return HelperXMLBS.Deserialize(reader, this, ctrl);
        }
        #endregion
    }
}
