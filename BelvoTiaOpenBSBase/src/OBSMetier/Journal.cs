/*
 * Describes one journal by code, full name, type and format Guid, with its own error list. Code
 * and FullName clean their input in the setters. ToString joins code and format Guid, and Journals
 * uses that text as its lookup key. XML work goes through HelperXMLBS, and the BS attributes leave
 * Guid and Errors out.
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
	/// Summary description for Journal.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Journal: ISerializeXMLBS
	{
		/// <summary>
		/// String Guid, separate from FormatGuid; marked Ignore, so it is not written to XML.
		/// </summary>
		private string guid = string.Empty;
		private Guid formatGuid;
		private Errors errors;
		private string code = string.Empty;
		private string fullName = string.Empty;
		private EnumJournalTypes type;

		//==========================================================================================================
        [BS(BSXmlType.Ignore)]				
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
			// Only this class or subclasses can replace the error list; the constructor makes sure
			// it is never null at start.
			protected set { errors = value; }
		}
		[BS(BSXmlType.Value)]						
		public string Code
		{
			get { return code; }
			set 
			{ 
			 	code = value ?? string.Empty ;
			 	// Same cleaning as Amount.Currency: "\" VT \"" is stored as "VT".
			 	code = code.Trim().Trim(new char[]{'\"'}).Trim();
		 	}
		}
		[BS(BSXmlType.Value)]						
		public string FullName
		{
			get { return fullName; }
			set 
			{
			 	fullName = value ?? string.Empty ;
			 	fullName = fullName.Trim().Trim(new char[]{'\"'}).Trim();
			 }
		}
		[BS(BSXmlType.Value)]		
		public EnumJournalTypes Type
		{
			get { return type; }
			set { type = value; }
		}
		#region CONSTRUCTORS
		//==========================================================================================================
		public Journal()
		{
			errors = new Errors();
			// A new journal starts with type Inconnu until a caller or deserialization sets it.
			type = EnumJournalTypes.Inconnu;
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

		public override string ToString()
		{
			// With code "VT" this gives "VT." followed by the Guid text; Journals stores and finds
			// journals by this string, so changing Code or FormatGuid after adding leaves its
			// dictionary stale until RefreshDico.
			return code + "." + formatGuid;
		}
	}
}
