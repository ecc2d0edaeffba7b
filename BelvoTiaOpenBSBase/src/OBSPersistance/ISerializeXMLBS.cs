using System;
using System.Xml;

namespace BelvoTia.OpenBSBase.OBSPersistance
{
    /// <summary>
    /// Objet de persistance
    /// </summary>
    public interface ISerializeXMLBS
    {
        #region Persistance

        /// <summary>
        /// Writes the object to a file; ctrl is the calling control under Windows Forms, or an
        /// XmlWriter already open elsewhere.
        /// </summary>
        bool SaveAsXml(string filename, string name, Object ctrl);
        /// <summary>
        ///  Sérialize l'objet persistant
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        bool Serialize(XmlWriter writer, string name, Object ctrl);

        /// <summary>
        /// Charge l'objet depuis un fichier Xml
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        bool LoadAsXml(string filename, OBS.OpenBS openBS, Object ctrl);

        /// <summary>
        /// Deserialize l'objet depuis un flux d'information Xml
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        bool Deserialize(XmlReader reader, OBS.OpenBS openBS, Object ctrl);
        #endregion
    }
}
