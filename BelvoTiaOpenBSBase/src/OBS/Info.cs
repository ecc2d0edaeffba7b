/*
 * Info holds a folder's version and checksum strings and reads and writes them as XML through
 * HelperXMLBS; Folder serializes it as a nested object. The setters turn null into an empty
 * string, and the constructor starts both values empty, so they never hold null. DoChecksum can
 * fill checksum with a SHA-1 digest of a file's contents.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Security.Cryptography;

using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSPersistance;

namespace BelvoTia.OpenBSBase.OBS
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Info : ISerializeXMLBS
    {
        #region Attributes
        string version;
        string checksum;
        #endregion

        #region Accessors
        [BS(BSXmlType.Value)]
        public string Version
        {
            get { return version; }
            set { version = (value != null) ? value : ""; }
        }

        [BS(BSXmlType.Value)]
        public string Checksum
        {
            get { return checksum; }
            set { checksum = (value != null) ? value : ""; }
        }
        #endregion

        #region Constructor / Destructor
        public Info()
        {
            version = string.Empty;
            checksum = string.Empty;
        }
        #endregion

        #region Check
        private void binToHex(Byte[] bin)
        {
            string chk = "";

            for (int i = 0; i < bin.Length; i++)
            {
                chk += Convert.ToString(bin[i], 16).ToString();
            }
        }

        /// <summary>
        /// Returns without touching checksum when the file does not exist. Otherwise it reads the
        /// whole file as ASCII text, re-encodes it to ASCII bytes and hashes it with SHA-1, so the
        /// 20-byte digest ends up as a 28-character base64 string.
        /// </summary>
        private void DoChecksum(string filename)
        {
            if (File.Exists(filename) == false)
            {
                return;
            }

            StreamReader sr = new StreamReader(filename, System.Text.Encoding.ASCII);
            SHA1Managed sha1 = new SHA1Managed();
            Byte[] bin = System.Text.Encoding.ASCII.GetBytes(sr.ReadToEnd());
            Byte[] bout = sha1.ComputeHash(bin);

            // Debug
            binToHex(bout);

            // Checksum is stored in base64 string
            checksum = Convert.ToBase64String(bout);
        }
        #endregion

        #region Info Check
        public bool Check()
        {
            return true;
        }
        #endregion

        #region Save
        public bool SaveAsXml(String filename, String name, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Load
        public bool LoadAsXml(String filename, OpenBS openBS, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Serialize
        public bool Serialize(XmlWriter writer, String name, object ctrl)
        {
            // Serialize
            return HelperXMLBS.Serialize(writer, this, name, ctrl);
        }
        #endregion

        #region Deserialize
        /// <summary>
        /// Restores version and checksum from the reader through HelperXMLBS; the openBS argument
        /// is not passed on.
        /// </summary>
        public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
        {
            // Deserialize
            return HelperXMLBS.Deserialize(reader, this, ctrl);
        }
        #endregion
    }
}
