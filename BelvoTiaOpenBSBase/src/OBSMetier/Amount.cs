/*
 * Holds a debit, a credit and a currency code for one amount, and hands itself to HelperXMLBS for
 * XML reading and writing. The BS attributes on each property mark how that member is treated
 * there. The Currency setter cleans its input, so stored text never has surrounding spaces or
 * double quotes. IsNull looks only at the two figures and ignores the currency.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.ComponentModel;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	/// <summary>
	/// Summary description for Amount.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Amount : ISerializeXMLBS
	{
		private decimal debit;

		private decimal credit;

		private string currency = string.Empty;


		[BS(BSXmlType.Value)]
		public decimal Debit
		{
			get { return debit; }
			set { debit = value; }
		}

		[BS(BSXmlType.Value)]
		public decimal Credit
		{
			get { return credit; }
			set { credit = value; }
		}

		[BS(BSXmlType.Value)]
		public string Currency
		{
			get { return currency; }
			set 
			{ 
			 	// A null currency becomes empty, so later Trim calls and readers never meet null.
			 	currency = value ?? string.Empty ;
			 	// The three trims peel spaces, then quotes, then the spaces that were inside the
			 	// quotes: "\" USD \"" becomes " USD " after the quote trim, then "USD".
			 	currency = currency.Trim().Trim(new char[]{'\"'}).Trim();
		 	}
		}
		#region CONSTRUCTORS

		//==========================================================================================================
		public Amount()
		{
		}

		#endregion

		/// <summary>
		/// True only when both debit and credit are exactly zero; a set currency does not change
		/// that, so 0/0 in any currency counts as null.
		/// </summary>
		public bool IsNull()
		{
			 
			if (this.credit == 0 && this.debit == 0)
				return true;

			return false;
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
			// Passes the whole object to the shared helper under the given element name; the
			// helper's result is returned unchanged.
			return OBSTools.HelperXMLBS.Serialize(writer, this, name, ctrl);
        }

        public bool Deserialize(XmlReader reader, OpenBS openBS, object ctrl)
        {
			// The openBS argument is not passed on, only the reader, this object and ctrl.
			return OBSTools.HelperXMLBS.Deserialize(reader, this, ctrl);
        }
        #endregion
    }
}
