/*
 * Holds one accounting entry: a journal, a year and month, a balanced flag, the GUID of its format
 * and its list of lines. The Year setter widens short years. The constructor creates the journal
 * and the line list, so neither is null on a new entry. XML reading and writing passes the whole
 * object to HelperXMLBS.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSTools;

using MoneyPrecision = System.Double;

namespace BelvoTia.OpenBSBase.OBSMetier
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class Entry : ISerializeXMLBS
    {
        /// <summary>
        /// Tagged Value here, while Account tags its own Guid Ignore.
        /// </summary>
        string guid = string.Empty;
        [BS(BSXmlType.Value)]
        public string Guid
        {
            get { return guid; }
            set { guid = value; }
        }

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


        /// <summary>
        /// Starts false; nothing in this class derives it from the lines, it is only stored.
        /// </summary>
        bool balanced;
        [BS(BSXmlType.Value)]
        public bool Balanced
        {
            get { return balanced; }
            set { balanced = value; }
        }

        /// <summary>
        /// Tagged Object, as is EntriesLines, while the scalar fields are tagged Value.
        /// </summary>
        Journal journal;
        [BS(BSXmlType.Object)]
        public Journal Journal
        {
            get { return journal; }
            set { journal = value; }
        }

        int year;
        [BS(BSXmlType.Value)]
        public int Year
        {
            get { return year; }
            set 
            {
                year = value;

                // Two-digit years are widened, e.g. 24 becomes 2024; four-digit years stay as given.
                if (year < 100)
                    year += 2000;
            }
        }

        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        int month;
        [BS(BSXmlType.Value)]
        public int Month
        {
            get { return month; }
            set { month = value; }
        }

        /// <summary>
        /// The setter is protected, so callers change the lines through the list object instead of
        /// replacing it.
        /// </summary>
        EntriesLines entriesLines;
        [BS(BSXmlType.Object)]
        public EntriesLines EntriesLines
        {
            get { return entriesLines; }
            protected set { entriesLines = value; }
        }

        /// <summary>
        /// Year and month start at 0 and the format GUID is empty until they are set.
        /// </summary>
        public Entry()
		{
			errors = new Errors();
            balanced = false;
            journal = new Journal();
            entriesLines = new EntriesLines();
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
	}
}
