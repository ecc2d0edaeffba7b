/*
 * Pairs a journal key with a journal type for the journal parameter list, and passes XML reading
 * and writing of both to HelperXMLBS.
 */
using System;
using System.Xml;
using System.Drawing.Design;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;

using MoneyPrecision = System.Double;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class JournalParams : ISerializeXMLBS
    {
        /// <summary>
        /// The setter maps null to an empty string. The two-argument constructor stores k directly,
        /// so Key can still be null through that path, which JournalsParamsComparator handles.
        /// </summary>
        string key;
        [BS(BSXmlType.Value)]
        public string Key
        {
            get { return key; }
            set { key = ((value != null) ? value : ""); }
        }

        EnumJournalTypes value;
        [BS(BSXmlType.Value)]
        public EnumJournalTypes Value
        {
            get { return value; }
            set { this.value = value; }
        }



        /// <summary>
        /// Defaults to an empty key and type OD.
        /// </summary>
        public JournalParams()
        {
            key = "";
            value = EnumJournalTypes.OD;
        }

        /// <summary>
        /// Skips the setter's null mapping: a null k stays null.
        /// </summary>
        public JournalParams(string k, EnumJournalTypes v)
        {
            key = k;
            value = v;
        }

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
            return HelperXMLBS.Deserialize(reader, this, ctrl);
        }
    }
}
