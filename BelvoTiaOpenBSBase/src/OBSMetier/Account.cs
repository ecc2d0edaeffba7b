/*
 * Holds one account: general and auxiliary codes, a full name, a type and the GUID of the format
 * it belongs to. The three text setters map null to empty and strip surrounding whitespace and
 * double quotes. ToString joins general, auxiliary and format GUID into the string that the joint
 * lists use as dictionary keys, and Equals(string, string, Guid) tests the same three parts. XML
 * reading and writing of the tagged properties is passed to HelperXMLBS.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSResources;

using MoneyPrecision = System.Double;


namespace BelvoTia.OpenBSBase.OBSMetier
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class Account : ISerializeXMLBS
    {
        string guid = string.Empty;
        [BS(BSXmlType.Ignore)]
        public string Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        /// <summary>
        /// Part of both the ToString key and Equals, so the same codes under two formats stay
        /// distinct.
        /// </summary>
        Guid formatGuid;
        [BS(BSXmlType.Value)]
        public Guid FormatGuid
        {
            get { return formatGuid; }
            set { formatGuid = value; }
        }

        Errors errors;
        [BS(BSXmlType.Ignore)]
        public Errors Errors
        {
            get { return errors; }
            protected set { errors = value; }
        }

        string fullName = string.Empty;
        [BS(BSXmlType.Value)]
        public string FullName
        {
            get { return fullName; }
            set 
            {
                // Example: ` "401 " ` is trimmed to `"401 "`, unquoted to `401 `, then trimmed
                // again to `401`; the last Trim removes spaces that sat inside the quotes.
                fullName = ((value != null) ? value : string.Empty);
                fullName = fullName.Trim().Trim(new char[] { '"' }).Trim();
            }
        }

        EnumAccountTypes type;
        [BS(BSXmlType.Value)]
        public EnumAccountTypes Type
        {
            get { return type; }
            set { type = value; }
        }

        string general = string.Empty;
        [BS(BSXmlType.Value)]
        public string General
        {
            get { return general; }
            set 
            {
                general = ((value != null) ? value : string.Empty);
                general = general.Trim().Trim(new char[] { '"' }).Trim();            
            }
        }

        string auxiliary = string.Empty;
        [BS(BSXmlType.Value)]
        public string Auxiliary
        {
            get { return auxiliary; }
            set 
            {
                auxiliary = ((value != null) ? value : string.Empty);
                auxiliary = auxiliary.Trim().Trim(new char[] { '"' }).Trim();
            }
        }

        Identity identity;
        [BS(BSXmlType.Ignore)]
        public Identity Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        /// <summary>
        /// A new account starts with empty texts, an empty format GUID, type Inconnu, and non-null
        /// Errors and Identity objects.
        /// </summary>
        public Account()
		{
			errors = new Errors();
            identity = new Identity();
            type = EnumAccountTypes.Inconnu;
		}

        #region ISerializeXMLBS Members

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

        #endregion

        /// <summary>
        /// Example: General 401, Auxiliary ABC and a format GUID give "401.ABC." followed by the
        /// GUID in its hyphenated form; an empty auxiliary gives two adjacent dots. Any change here
        /// changes every key in the joint dictionaries.
        /// </summary>
        public override string ToString()
        {
            // the generation of the key is very important
            return (General + "." + auxiliary + "." + formatGuid);
        }

        /// <summary>
        /// Uses ordinal equality on the stored, already trimmed values, so arguments must be
        /// trimmed the same way to match; name, type and Identity are not compared.
        /// </summary>
        public bool Equals(string general, string auxiliaire, Guid formatGuid)
        {
            if (this.general == general && this.auxiliary == auxiliaire && this.formatGuid == formatGuid)
                return true;
            else
                return false;
        }
	}
}
