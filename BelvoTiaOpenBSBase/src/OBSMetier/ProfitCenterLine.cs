/*
 * Links a key and name to a profit-center axis and to host and voucher amounts, as one
 * XML-serializable line. The constructor gives a fresh axis, empty key and name and a new host
 * amount. ToString joins name and key.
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
    /// Summary description for ProfitCenterLine.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ProfitCenterLine : ISerializeXMLBS
    {
        //==========================================================================================================
		#region HOSTAMOUNT

        [BS(BSXmlType.Object)]
        public ProfitCenterAxis ProfitCenterAxis
        {
            get { return profitCenterAxis; }
            set { profitCenterAxis = value; }
        }
		private ProfitCenterAxis profitCenterAxis;

        [BS(BSXmlType.Value)]
        public string Key
        {
            get { return key; }
            // Null becomes empty, but unlike Journal.Code no trimming is done.
            set { key = value ?? string.Empty; }
        }
		private string key;

        [BS(BSXmlType.Value)]
        public string Name
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }
		private string name;

        [BS(BSXmlType.Object)]
        public Amount HostAmount
        {
            get { return hostAmount; }
            set { hostAmount = value; }
        }
		private Amount hostAmount;

        [BS(BSXmlType.Object)]
        public Amount VoucherAmount
        {
            get { return voucherAmount; }
            set { voucherAmount = value; }
        }
		private Amount voucherAmount;
        #endregion

        #region CONSTRUCTORS

        public ProfitCenterLine()
        {
            this.profitCenterAxis = new ProfitCenterAxis();
            this.key = String.Empty;
            this.name = String.Empty;
            // HostAmount starts as a zero Amount, so HostAmount.IsNull() is true on a new line.
            this.hostAmount = new Amount();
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
            // No separator: name "North" and key "01" give "North01".
            return this.Name + this.Key;
        }
	}
}
