using System;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;
using System.Xml;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Links a journal of format 1 (Ref1) to its journal in format 2 (Ref2). CompareTo orders joints by
    /// the first journal's Code.
    /// </summary>
    public class JournalJoint : ISerializeXMLBS, IComparable
    {
        private Journal ref1;
        private Journal ref2;
        private bool sens;

        #region propriétés

        /// <summary>
        /// Journal du format 1
        /// </summary>
        [BS(BSXmlType.Object, BSXmlExtended.None, "Journal")]
        public Journal Ref1
        {
            get
            {
                return ref1;
            }
            set
            {
                ref1 = value;
            }
        }

        /// <summary>
        /// Journal du format 2
        /// </summary>
        [BS(BSXmlType.Object, BSXmlExtended.None, "Journal")]
        public Journal Ref2
        {
            get
            {
                return ref2;
            }
            set
            {
                ref2 = value;
            }
        }

        /// <summary>
        /// Excluded from XML, so after a load Sens keeps its default of false whatever order the
        /// joint was built in.
        /// </summary>
        [BS(BSXmlType.Ignore)]
        public bool Sens
        {
            get
            {
                return sens;
            }
            set
            {
                sens = value;
            }
        }

        /// <summary>
        /// Code of the first reference, empty on a new joint; the XML reader uses it to tell the two
        /// "Journal" elements apart.
        /// </summary>
        public string Code1
        {
            get
            {
                return ref1.Code;
            }
        }
        #endregion

        #region constructeur

        public JournalJoint()
        {
            ref1 = new Journal();
            ref2 = new Journal();
            sens = false;
        }

        /// <summary>
        /// When sens is false the references are swapped, so Ref1 holds the second argument and
        /// Ref2 the first.
        /// </summary>
        public JournalJoint(Journal ref1, Journal ref2, bool sens)
        {
            if (sens)
            {
                this.ref1 = ref1;
                this.ref2 = ref2;
            }
            else
            {
                this.ref1 = ref2;
                this.ref2 = ref1;
            }
            this.sens = sens;
        }

        #endregion

        #region Save Load Serialize Deserialize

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

        #region interfaces

        public int CompareTo(object obj)
        {
            // Throws when obj is not a JournalJoint, or when either joint's Ref1 is null.
            return String.Compare(this.Ref1.Code, ((JournalJoint)obj).Ref1.Code);
        }
        #endregion
    }
}
