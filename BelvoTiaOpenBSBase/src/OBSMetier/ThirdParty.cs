/*
 * Describes a third party through an identity, its accounts, a string Guid and a format Guid, plus
 * an error list left out of XML. The constructor builds each part so none starts null, and turns
 * off Progress on the accounts list. XML reading and writing go through HelperXMLBS, which is
 * given the whole object.
 */
using System;
using System.Xml;
using System.ComponentModel;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	/// <summary>
	/// Summary description for ThirdParty.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ThirdParty: ISerializeXMLBS
	{
        private string guid = string.Empty;
        private Guid formatGuid;
		private Errors errors;
		private Identity identity;
		private Accounts accounts;

		//==========================================================================================================
        [BS(BSXmlType.Value)]
        public string Guid
		{
			get { return guid; }
			set { guid = value; }
		}
		[BS(BSXmlType.Value)]
        public Guid FormatGuid
		{
			get { return formatGuid; }
			set { formatGuid = value; }
		}
		[BS(BSXmlType.Ignore)]
		public Errors Errors
		{
			get { return errors; }
			protected set { errors = value; }
		}
		[BS(BSXmlType.Object)]	
		public Identity Identity
		{
			get { return identity; }
			set { identity = value; }
		}		
		[BS(BSXmlType.Object)]
		public Accounts Accounts
		{
			get { return accounts; }
			// Callers cannot swap the accounts list from outside; they work on the instance made
			// in the constructor.
			protected set { accounts = value; }
		}
		#region CONSTRUCTORS
		//==========================================================================================================
		public ThirdParty()
		{
			identity = new Identity();
			accounts = new Accounts();
            // The accounts list is made with Progress off, unlike EntriesLines, which turns it on.
            accounts.Progress = false;

			errors = new Errors();
		}

		#endregion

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
			return OBSTools.HelperXMLBS.Serialize(writer, this, name, ctrl);
		}

		public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
		{
			return OBSTools.HelperXMLBS.Deserialize(reader, this, ctrl);
		}
		#endregion
	}
}
