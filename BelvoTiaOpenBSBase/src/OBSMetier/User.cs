/*
 * Holds a user's parameters as a list of strings and gives it the ISerializeXMLBS form used by the
 * lists. Stream reading and writing are passed to HelperXMLBS together with this instance.
 */
using System;
using System.Collections.Generic;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using System.ComponentModel;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class User : ISerializeXMLBS
    {
        #region Attributs propriétés
        /// <summary>
        /// Starts empty from the constructor, but the public setter can replace it with any list,
        /// including null.
        /// </summary>
        List<string> paramsUser;
        [BS(BSXmlType.Value)]
        public List<string> ParamsUser
        {
            get { return paramsUser; }
            set { paramsUser = value; }
        }
        #endregion Attributs propriétés

        #region Constructeurs
        public User()
        {
            paramsUser  = new List<string>();
        }
        #endregion Constructeurs

        #region ISerializeXMLBS Membres

        public bool SaveAsXml(string filename, string name, Object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public bool LoadAsXml(string filename, OpenBS openBS, Object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public bool Serialize(System.Xml.XmlWriter writer, string name, Object ctrl)
        {
            // The name and ctrl arguments are passed to HelperXMLBS as received.
            return BelvoTia.OpenBSBase.OBSTools.HelperXMLBS.Serialize(writer, this, name, ctrl);
        }
        public bool Deserialize(System.Xml.XmlReader reader, OpenBS openBS, Object ctrl)
        {
            // The OpenBS argument is not passed to the helper; only the reader, this instance and
            // ctrl are.
            return BelvoTia.OpenBSBase.OBSTools.HelperXMLBS.Deserialize(reader, this, ctrl);
        }

        #endregion
    }
}
