/*
 * Links two profit-center axes and orders such links by the full name of the first axis. The
 * constructor uses the sens flag to decide which axis goes in Ref1. Serialization goes through the
 * reflection helper, which writes both axes as nested objects and leaves Sens out. On load the
 * helper fills Ref1 first and, once Ref1.FullName is set, the following property.
 */
using System;

using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSTools;
using System.Xml;

namespace BelvoTia.OpenBSBase.OBSMetier
{
    public class ProfitCenterAxisJoint : ISerializeXMLBS, IComparable
    {
        private ProfitCenterAxis ref1;
        private ProfitCenterAxis ref2;
        private bool sens;

        #region propriétés

        /// <summary>
        /// Référence de l'axe 1
        /// </summary>
        [BS(BSXmlType.Object)]
        public ProfitCenterAxis Ref1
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
        /// Référence de l'axe 2
        /// </summary>
        [BS(BSXmlType.Object)]
        public ProfitCenterAxis Ref2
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
        /// Ignore keeps Sens out of the XML, so after a load it keeps whatever the instance held,
        /// false for a new one.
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
        #endregion

        #region constructeur

        public ProfitCenterAxisJoint()
        {
            // Both axes are created here because the helper's Deserialize fails when a nested
            // object property is null.
            ref1 = new ProfitCenterAxis();
            ref2 = new ProfitCenterAxis();
            sens = false;
        }

        public ProfitCenterAxisJoint(ProfitCenterAxis ref1, ProfitCenterAxis ref2, bool sens)
        {
            // When sens is true the axes keep their order, and when false they are swapped: (a, b,
            // false) gives Ref1 = b and Ref2 = a.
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
            // obj must be a ProfitCenterAxisJoint, or the cast throws. Only Ref1.FullName is
            // compared, so joints that share a first axis compare equal.
            return String.Compare(this.Ref1.FullName, ((ProfitCenterAxisJoint)obj).Ref1.FullName);
        }
        #endregion
    }
}
