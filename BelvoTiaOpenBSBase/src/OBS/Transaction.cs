/*
 * Tracks a lock identified by a Guid together with the time it was last taken or released, and
 * reads or writes itself as XML through HelperXMLBS. IsLocked is derived from the Guid alone, so
 * BeginTransaction and EndTransaction change the lock state only by setting or clearing that
 * field. A caller begins before its work and ends afterwards; beginning while already locked
 * leaves the existing Guid and Date in place.
 */
using System;
using System.ComponentModel;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSResources;

namespace BelvoTia.OpenBSBase.OBS
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Transaction : ISerializeXMLBS
    {
        #region Properties
        private Guid guid;
        private DateTime date;

        [BS(BSXmlType.Value)]
        public Guid Guid
        {
            get { return this.guid; }
            set { this.guid = value; }
        }

        [BS(BSXmlType.Value, BSXmlExtended.FullDate)]
        public DateTime Date
        {
            get { return this.date; }
            set { this.date = value; }
        }

        [BS(BSXmlType.Value)]
        public Boolean IsLocked
        {
            get
            {
                // Any Guid other than Guid.Empty counts as locked; the protected setter discards
                // what is assigned, so the state cannot be set apart from guid.
                if (this.guid.CompareTo(System.Guid.Empty) == 0)
                {
                    return false;
                }
                return true;
            }
            protected set { }
        }
        #endregion

        #region ctor
        public Transaction()
        {
            this.date = DateTime.Now;
        }
        #endregion

        #region Methods
        public Boolean BeginTransaction()
        {
            return BeginTransaction(System.Guid.NewGuid());
        }
        /// <summary>
        /// Returns true whenever the object is locked after the call, including when another Guid
        /// already held the lock, so true alone doesn't show that this call took it; passing
        /// Guid.Empty leaves it unlocked and returns false.
        /// </summary>
        public Boolean BeginTransaction(Guid value)
        {
            if (!this.IsLocked)
            {
                this.guid = value;
                // Round-tripping through the sortable "s" format drops fractional seconds, e.g.
                // 10:15:30.789 becomes 10:15:30.
                Date = DateTime.Parse(DateTime.Now.ToString("s")); //sortable format
            }
            return IsLocked;
        }
        public Boolean EndTransaction()
        {
            Date = DateTime.Parse(DateTime.Now.ToString("s"));
            guid = System.Guid.Empty;
            return true;
        }
        #endregion

        #region ISerializeXMLBS Membres

        public Boolean SaveAsXml(String filename, String name, Object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public Boolean LoadAsXml(String filename, OpenBS openBS, Object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public Boolean Serialize(System.Xml.XmlWriter writer, String name, Object ctrl)
        {
            return OpenBSBase.OBSTools.HelperXMLBS.Serialize(writer, this, name, ctrl);
        }
        public Boolean Deserialize(System.Xml.XmlReader reader, OpenBS openBS, Object ctrl)
        {
            return OpenBSBase.OBSTools.HelperXMLBS.Deserialize(reader, this, ctrl);
        }

        #endregion

    }
}
