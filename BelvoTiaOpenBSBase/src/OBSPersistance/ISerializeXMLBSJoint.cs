/*
 * Adds to ISerializeXMLBS loading from a file or XmlReader against a reference OpenBS document.
 */
using System.Xml;
using BelvoTia.OpenBSBase.OBS;
namespace BelvoTia.OpenBSBase.OBSPersistance
{
    interface ISerializeXMLBSJoint : ISerializeXMLBS
    {
        bool LoadAsXml(string filename, OpenBS documentRef, object ctrl);
        bool Deserialize(XmlReader reader, OpenBS documentRef, object ctrl);
    }
}
