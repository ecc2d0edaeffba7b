/*
 * Holds one key paired with an account type and reads and writes itself as XML through the
 * reflection helper. Both properties are marked as plain values, so Serialize writes an element
 * with Key and Value children and Deserialize fills the same instance back from them.
 */
using System;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSTools;

using System.Xml;


namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class AccountParams : ISerializeXMLBS
    {
        private string key;
        private EnumAccountTypes value;

        
        #region propriétés

        [BS(BSXmlType.Value)]
        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                // A null key is stored as an empty string, so readers of Key never see null.
                key = value ?? "";
            }
        }

        [BS(BSXmlType.Value)]
        public EnumAccountTypes Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
        #endregion


        #region constructeurs

        public AccountParams()
        {
            key = string.Empty;
            // Autre is the account type until another is set or read from XML.
            value = EnumAccountTypes.Autre;
        }

        public AccountParams(string k, EnumAccountTypes v)
        {
            // The fields are set directly, so the null-to-empty rule of the Key setter does not
            // apply to k.
            key = k;
            value = v;
        }


        #endregion

        #region Save Load Serialize Deserialize

        public bool SaveAsXml(string filename, string name, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool LoadAsXml(string filename, OpenBS openBS, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        public bool Serialize(XmlWriter writer, string name, object ctrl)
        {
            return HelperXMLBS.Serialize(writer, this, name, ctrl);
        }

        public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
        {
            // Deserialize here needs no OpenBS context, so openBS is not passed on.
            return HelperXMLBS.Deserialize(reader, this, ctrl);            
        }
        #endregion
    }
}
