using System;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;
using System.Xml;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// Links an account of format 1 (Ref1) to its account in format 2 (Ref2). CompareTo orders joints by
    /// the first account's General.
    /// </summary>
    public class AccountJoint : ISerializeXMLBS, IComparable
    {
        private Account ref1;
        private Account ref2;
        private bool sens;

        #region propriétés

        /// <summary>
        /// Compte du format 1
        /// </summary>
        [BS(BSXmlType.Object, BSXmlExtended.None, "Account")]
        public Account Ref1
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
        /// Compte du format 2
        /// </summary>
        [BS(BSXmlType.Object, BSXmlExtended.None, "Account")]
        public Account Ref2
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
        /// General of the first reference, empty on a new joint; the XML reader uses it to tell the two
        /// "Account" elements apart.
        /// </summary>
        public string General1
        {
            get
            {
                return ref1.General;
            }
        }
        #endregion

        #region constructeur

        public AccountJoint()
        {
            ref1 = new Account();
            ref2 = new Account();
            sens = false;
        }

        /// <summary>
        /// When sens is false the references are swapped, so Ref1 holds the second argument and
        /// Ref2 the first.
        /// </summary>
        public AccountJoint(Account ref1, Account ref2, bool sens)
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
            // Throws when obj is not a AccountJoint, or when either joint's Ref1 is null.
            return String.Compare(this.Ref1.General, ((AccountJoint)obj).Ref1.General);
        }
        #endregion
    }
}
